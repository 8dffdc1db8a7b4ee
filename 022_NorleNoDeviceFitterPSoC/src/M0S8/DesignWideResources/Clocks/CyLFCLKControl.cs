/*
 * A WinForms editor panel for a low-frequency clock that lets the user pick its source from a
 * combo box of candidate mux inputs and shows that source's accuracy range. Candidates are
 * registered through AddPossibleInputClk. PutModelDataInEditor rebuilds the list from the model,
 * selects the model's current source, and derives the enabled state from whether any candidate is
 * enabled, writing back through PutEditorDataInModel when the model disagrees. A selection change
 * stores the chosen signal id and raises the editor-changed event, and m_isUpdating stops the
 * refresh from re-entering itself while it runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NorleNo.Common.Base.Controls;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    internal class CyLFCLKControl : CyClkSourceControl<CyM0S8ClockModel>
    {
        #region Properties

        protected override string DisabledText
        {
            get { return cyp3fit.LFCLKDisabledText; }
        }

        public override string SignalId
        {
            get { return "9A908CA6-5BB3-4db0-B098-959E5D90882B"; }
        }

        public override string SignalName
        {
            // Falls back to "?LFCLK?" when no model is attached or the model does not recognise
            // this id.
            get { return Model != null && Model.IsKnownClockID(SignalId) ? Model.GetClockDisplayName(SignalId) : "?LFCLK?"; }
        }

        public override bool Disablable
        {
            get { return false; }
        }

        public override Color EnabledColor
        {
            get { return Color.BurlyWood; }
        }

        #endregion

        #region Methods

        protected override void PutEditorDataInModel()
        {
            // The selected source id and enabled flag go to the model before the base class stores
            // its own data.
            Model.ConfigureLFCLK(SrcId, ClockEnabled);
            base.PutEditorDataInModel();
        }

        protected override void PutModelDataInEditor()
        {
            if (!m_isUpdating)
            {
                m_isUpdating = true;
                // Becomes true if at least one candidate is enabled in the model; with two
                // candidates and only one enabled, this clock is still enabled.
                bool keepEnabled = false;

                // The list is rebuilt from m_possibleSrcClks, so the old selection is dropped
                // before SrcId selects the model's source.
                m_srcComboBox.Items.Clear();

                foreach (var clk in m_possibleSrcClks)
                {
                    m_srcComboBox.Items.Add(clk);
                    var srcInfo = Model.GetClockInfoQueryByID(clk.SignalId);
                    if (srcInfo != null && srcInfo.Enabled)
                    {
                        keepEnabled = true;
                    }
                }

                SrcId = Model.GetSourceClockId(SignalId);

                // The box stays usable when there is a real choice, or when the model's source
                // matched no item so a valid one can be picked; a single matched item locks it.
                m_srcComboBox.Enabled = ((m_srcComboBox.Items.Count > 1) || (m_srcComboBox.SelectedIndex < 0));

                var src = Model.GetClockInfoQueryByID(SrcId);
                if (src != null)
                {
                    // The accuracy is shown as a minus/plus percent range with up to three
                    // decimals.
                    m_accuracyValueLabel.Text = CyPercentTextBoxHelper.GetPercentRangeDisplay(src.MinusAccuracyPercent, src.PlusAccuracyPercent, "0.###") + "%";
                }
                else
                {
                    m_accuracyValueLabel.Text = "? %";
                }

                base.PutModelDataInEditor();

                // Applied after the base refresh, so the derived value is the one the control ends
                // with.
                ClockEnabled = keepEnabled;

                var self = Model.GetClockInfoQueryByID(SignalId);

                // Writes back only when the model's own flag differs, keeping model and editor in
                // step.
                if (self.Enabled != keepEnabled)
                {
                    PutEditorDataInModel();
                }

                m_isUpdating = false;
            }
        }

        public CyLFCLKControl()
        {
            InitializeComponent();
            m_possibleSrcClks = new List<ICyClkMuxInputControl>();
            m_srcComboBox.DisplayMember = "PrettyString";
            m_srcComboBox.Sorted = true;
            m_srcComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            m_srcComboBox.DropDownWidth = 200;
            m_srcComboBox.SelectedIndexChanged += m_srcComboBox_SelectedIndexChanged;
        }

        private void PreformDispose()
        {
            m_srcComboBox.SelectedIndexChanged -= m_srcComboBox_SelectedIndexChanged;
            m_possibleSrcClks.Clear();
        }

        private void m_srcComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With no selection, m_srcId keeps its last value, which SrcId then returns.
            if (m_srcComboBox.SelectedItem != null)
            {
                m_srcId = ((ICyClkMuxInputControl)m_srcComboBox.SelectedItem).SignalId;
            }

            OnEditorDataChanged(EventArgs.Empty);
        }

        public void AddPossibleInputClk(ICyClkMuxInputControl clk)
        {
            // Duplicates are skipped by checking the combo items, which the refresh rebuilds from
            // m_possibleSrcClks.
            if (!m_srcComboBox.Items.Contains(clk))
            {
                m_possibleSrcClks.Add(clk);
                m_srcComboBox.Items.Add(clk);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// The getter prefers the current selection; the setter stores the id even when no item
        /// matches and clears the selection, so the getter then returns the stored id.
        /// </summary>
        private string SrcId
        {
            get
            {
                if (m_srcComboBox.SelectedItem != null)
                {
                    return ((ICyClkMuxInputControl)m_srcComboBox.SelectedItem).SignalId;
                }

                return m_srcId;
            }
            set
            {
                m_srcId = value;
                // Items are matched by SignalId and the first match wins.
                for (int i = 0; i < m_srcComboBox.Items.Count; i++)
                {
                    var item = m_srcComboBox.Items[i];
                    
                    if (item != null && ((ICyClkMuxInputControl)item).SignalId == value)
                    {
                        m_srcComboBox.SelectedItem = item;
                        return;
                    }
                }

                m_srcComboBox.SelectedItem = null;
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The selection handler is unhooked and the candidate list emptied before designer
                // components and the base are disposed.
                PreformDispose();
            }

            if (disposing && (components != null)) 
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private string m_srcId;
        private List<ICyClkMuxInputControl> m_possibleSrcClks;
        private bool m_isUpdating;

        private IContainer components;

        private ComboBox m_srcComboBox;

        private Label m_lblAccuracy;

        private Label m_accuracyValueLabel;

        private void InitializeComponent()
        {
            this.m_srcComboBox = new System.Windows.Forms.ComboBox();
            this.m_lblAccuracy = new System.Windows.Forms.Label();
            this.m_accuracyValueLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_srcComboBox
            // 
            this.m_srcComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_srcComboBox.FormattingEnabled = true;
            this.m_srcComboBox.Location = new System.Drawing.Point(5, 31);
            this.m_srcComboBox.Name = "m_srcComboBox";
            this.m_srcComboBox.Size = new System.Drawing.Size(166, 24);
            this.m_srcComboBox.TabIndex = 3;
            // 
            // m_lblAccuracy
            // 
            this.m_lblAccuracy.AutoSize = true;
            this.m_lblAccuracy.BackColor = System.Drawing.Color.Transparent;
            this.m_lblAccuracy.ForeColor = System.Drawing.Color.Black;
            this.m_lblAccuracy.Location = new System.Drawing.Point(5, 59);
            this.m_lblAccuracy.Name = "m_lblAccuracy";
            this.m_lblAccuracy.Size = new System.Drawing.Size(70, 17);
            this.m_lblAccuracy.TabIndex = 4;
            this.m_lblAccuracy.Text = "Accuracy:";
            // 
            // m_accuracyValueLabel
            // 
            this.m_accuracyValueLabel.AutoSize = true;
            this.m_accuracyValueLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_accuracyValueLabel.ForeColor = System.Drawing.Color.Black;
            this.m_accuracyValueLabel.Location = new System.Drawing.Point(91, 59);
            this.m_accuracyValueLabel.Name = "m_accuracyValueLabel";
            this.m_accuracyValueLabel.Size = new System.Drawing.Size(42, 17);
            this.m_accuracyValueLabel.TabIndex = 5;
            this.m_accuracyValueLabel.Text = "value";
            // 
            // CyLFCLKControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.m_accuracyValueLabel);
            this.Controls.Add(this.m_lblAccuracy);
            this.Controls.Add(this.m_srcComboBox);
            this.Name = "CyLFCLKControl";
            this.Size = new System.Drawing.Size(181, 93);
            this.Controls.SetChildIndex(this.m_srcComboBox, 0);
            this.Controls.SetChildIndex(this.m_lblAccuracy, 0);
            this.Controls.SetChildIndex(this.m_accuracyValueLabel, 0);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
