/*
 * Edits a clock node whose source is picked from a list of candidate mux-input controls and whose
 * divider is picked from a fixed table, then writes both back through Model.ConfigureHFCLK.
 * Callers register candidates with AddPossibleInputClk. Initialize fills the divider list before
 * the base initialization runs. PutModelDataInEditor rebuilds the source list, selects the model's
 * source and divider, and shows the actual frequency with its accuracy range. Each combo change
 * caches the new value in m_srcId or m_divider and raises OnEditorDataChanged. SrcId and Divider
 * fall back to those cached values whenever their combo has no selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    internal class CyHFCLKControl : CyClkSourceControl<CyM0S8ClockModel>
    {
        #region Constructor

        public CyHFCLKControl()
        {
            InitializeComponent();

            // Starts empty and is filled only through AddPossibleInputClk. New entries reach the
            // combo on the next PutModelDataInEditor.
            m_possibleSrcClks = new List<ICyClkMuxInputControl>();

            // DropDownList lets the user pick only listed entries. Every entry is a CyComboItem,
            // so the cast in the selection handler holds.
            m_srcComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            m_srcComboBox.DropDownWidth = 200;
            // Both handlers are removed again in PreformDispose.
            m_srcComboBox.SelectedIndexChanged += new EventHandler(m_srcComboBox_SelectedIndexChanged);
            m_dividersComboBox.SelectedIndexChanged += new EventHandler(m_dividersComboBox_SelectedIndexChanged);
        }

        #endregion

        #region Events Methods

        #region PreformDispose

        private void PreformDispose()
        {
            // Removing through a new delegate works because delegates compare equal when their
            // target and method match.
            m_srcComboBox.SelectedIndexChanged -= new EventHandler(m_srcComboBox_SelectedIndexChanged);
            m_dividersComboBox.SelectedIndexChanged -= new EventHandler(m_dividersComboBox_SelectedIndexChanged);
            m_possibleSrcClks.Clear();
        }

        #endregion

        #region m_srcComboBox_SelectedIndexChanged

        void m_srcComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A null selection leaves the cached m_srcId untouched, but the change is still
            // reported.
            if (m_srcComboBox.SelectedItem != null)
            {
                CyComboItem<ICyClkMuxInputControl> comboItem = (CyComboItem<ICyClkMuxInputControl>)m_srcComboBox.SelectedItem;
                m_srcId = comboItem.Item.SignalId;
            }

            this.OnEditorDataChanged(EventArgs.Empty);
        }

        #endregion

        #region m_dividersComboBox_SelectedIndexChanged

        void m_dividersComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_dividersComboBox.SelectedItem != null)
            {
                // Entries were added as boxed uint values in Initialize, so unboxing to uint
                // matches.
                m_divider = (uint)m_dividersComboBox.SelectedItem;
            }            
            
            this.OnEditorDataChanged(EventArgs.Empty);
        }

        #endregion        

        #endregion

        #region Methods

        #region AddPossibleInputClk

        public void AddPossibleInputClk(ICyClkMuxInputControl clk)
        {
            // Registering the same control twice has no effect, which keeps the combo free of
            // duplicate entries.
            if (!m_possibleSrcClks.Contains(clk))
            {
                m_possibleSrcClks.Add(clk);
            }
        }

        #endregion

        #region GetSrcClkDisplayText

        /// <summary>
        /// Uses the control's ToString text by default. For two specific source ids, when a paired
        /// clock is enabled in the model, it shows the signal name with the undefined frequency
        /// instead.
        /// </summary>
        private string GetSrcClkDisplayText(ICyClkMuxInputControl clk)
        {
            string text = clk.ToString();
            if( (clk.SignalId == "BA1FF31D-570B-4ee4-8086-5A1087FF2AD2" && Model.GetClockEnabled("3CF048D2-8DE2-48ce-836E-C46FE3B10287")) ||
                (clk.SignalId == "25052E45-97E1-4618-A621-47712D88CDFB" && Model.GetClockEnabled("4A9DE5A6-9EF0-42af-BC8C-37DA5E390898"))
              )
            {
                text = String.Format("{0} ({1})", clk.SignalName, CyFrequency.UndefinedFreq.ToString());
            }
            return text;
        }

        #endregion

        #region Initialize

        public override void Initialize(CyM0S8ClockModel modelClone, ICyResourceEditorMgr dwrMgr)
        {
            m_dividersComboBox.Items.Clear();
            // IsSRSSLite decides which legal-divider table is offered.
            foreach (uint divider in modelClone.IsSRSSLite ? CyM0S8ClockInfoHFCLK.LegalDividersSRSSLite : CyM0S8ClockInfoHFCLK.LegalDividers)
            {
                m_dividersComboBox.Items.Add(divider);
            }
            // With one divider or none there is nothing to choose, so the divider combo and its
            // label are hidden.
            m_dividersComboBox.Visible = m_dividersComboBox.Items.Count > 1;
            m_dividerLabel.Visible = m_dividersComboBox.Items.Count > 1;


            base.Initialize(modelClone, dwrMgr);
        }

        #endregion

        #endregion

        #region Properties

        private string m_srcId;

        /// <summary>
        /// Prefers the live combo selection and falls back to the last cached id when nothing is
        /// selected.
        /// </summary>
        private string SrcId
        {
            get
            {
                if (m_srcComboBox.SelectedItem != null)
                {
                    CyComboItem<ICyClkMuxInputControl> comboItem = (CyComboItem<ICyClkMuxInputControl>)m_srcComboBox.SelectedItem;
                    return comboItem.Item.SignalId;
                }
                else
                {
                    return m_srcId;
                }
            }
            set
            {
                // The id is cached even when no entry matches, so the getter can still return it.
                m_srcId = value;
                CyComboItem<ICyClkMuxInputControl> cSelectComboItem = null;
                foreach (CyComboItem<ICyClkMuxInputControl> comboItem in m_srcComboBox.Items)
                {
                    ICyClkMuxInputControl control = comboItem.Item;
                    if (control.SignalId == value)
                    {
                        cSelectComboItem = comboItem;
                        break;
                    }
                }

                // If no entry has a matching SignalId, this clears the selection.
                m_srcComboBox.SelectedItem = cSelectComboItem;
                // Enabled when there is a real choice or when nothing is selected. A single
                // preselected source is locked.
                m_srcComboBox.Enabled = (m_srcComboBox.Items.Count > 1) || (null == m_srcComboBox.SelectedItem);
            }
        }

        private uint m_divider;

        private uint Divider
        {
            get
            {
                if (m_dividersComboBox.SelectedItem != null)
                {
                    return (uint)m_dividersComboBox.SelectedItem;
                }
                else
                {
                    return m_divider;
                }
            }
            set
            {
                m_divider = value;
                uint item = 0;
                // Selects the first entry equal to the value and returns. For example, a model
                // divider missing from the table falls through to a null selection, and the getter
                // then returns the cached m_divider.
                foreach (object o in m_dividersComboBox.Items)
                {
                    item = (uint)o;
                    if (item == value)
                    {
                        m_dividersComboBox.SelectedItem = item;
                        return;
                    }
                }

                m_dividersComboBox.SelectedItem = null;
            }
        }
        #endregion

        #region CyClkSourceControl<CyM0S8ClockModel> Members

        #region PutEditorDataInModel

        protected override void PutEditorDataInModel()
        {
            // If a combo has no selection, the value sent is the cached one rather than nothing.
            Model.ConfigureHFCLK(SrcId, Divider);
            base.PutEditorDataInModel();
        }

        #endregion

        #region PutModelDataInEditor

        protected override void PutModelDataInEditor()
        {
            // store divider, in case user switches to a clock without dividers
            Divider = Model.GetClockDivider(SignalId);


            // The list is rebuilt on every refresh because display texts depend on which other
            // clocks are enabled.
            m_srcComboBox.Items.Clear();
            string displayText;
            CyComboItem<ICyClkMuxInputControl> comboItem;
            foreach(ICyClkMuxInputControl clk in m_possibleSrcClks)
            {
                displayText = GetSrcClkDisplayText(clk);
                comboItem = new CyComboItem<ICyClkMuxInputControl>(clk, displayText);
                m_srcComboBox.Items.Add(comboItem);
            }

            // The SrcId setter below recomputes this flag once the model's source has been
            // selected.
            m_srcComboBox.Enabled = (m_srcComboBox.Items.Count > 1) || (null == m_srcComboBox.SelectedItem);

            // update src combo
            SrcId = Model.GetSourceClockId(SignalId);
            //update divider combo
            Divider = Model.GetClockDivider(SignalId);

            // The accuracy range is formatted to at most three decimals, suffixed with "%", and
            // appended to the frequency text.
            double plus = Model.GetClockPlusAccuracyPercent(SignalId);
            double minus = Model.GetClockMinusAccuracyPercent(SignalId);
            string percentString = CyPercentTextBoxHelper.GetPercentRangeDisplay(minus, plus, "0.###") + "%";

            // update freq label
            CyFrequency clkFreq = Model.GetClockActualFreq(SignalId);
            m_freqLabel.Text = clkFreq.ToString() + " " + percentString;
            base.PutModelDataInEditor();
        }

        #endregion

        #endregion

        #region CyResourceEditorControl<CyM0S8ClockModel> Members

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Handlers and candidate references are released only on explicit disposal.
                PreformDispose();
            }

            if (disposing && (components != null))
            {
                components.Dispose(); 
            }

            base.Dispose(disposing);
        }

        #endregion

        #endregion

        #region CyClkSrcControlBase<CyM0S8ClockModel> Members

        /// <summary>
        /// A fixed id used for every model query this control makes.
        /// </summary>
        public override string SignalId
        {
            get { return "413DE2EF-D9F2-4233-A808-DFAF137FD877"; }
        }

        public override string SignalName
        {
            get
            {
                // Falls back to a placeholder when no model is set or the model does not know the
                // id.
                if (Model != null && Model.IsKnownClockID(SignalId))
                {
                    return Model.GetClockDisplayName(SignalId);
                }

                return "?HFCLK?";
            }
        }

        /// <summary>
        /// This clock cannot be turned off from the editor.
        /// </summary>
        public override bool Disablable
        {
            get
            {
                return false;
            }
        }

        public override Color EnabledColor
        {
            get { return Color.BurlyWood; }
        }

        #endregion

        #region InitializeComponent

        /// <summary>
        /// Designer layout. The frequency label shares the divider row and is right-aligned.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_srcComboBox = new System.Windows.Forms.ComboBox();
            this.m_dividersComboBox = new System.Windows.Forms.ComboBox();
            this.m_dividerLabel = new System.Windows.Forms.Label();
            this.m_freqLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_srcComboBox
            // 
            this.m_srcComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_srcComboBox.FormattingEnabled = true;
            this.m_srcComboBox.Location = new System.Drawing.Point(5, 31);
            this.m_srcComboBox.Name = "m_srcComboBox";
            this.m_srcComboBox.Size = new System.Drawing.Size(206, 21);
            this.m_srcComboBox.TabIndex = 3;
            // 
            // m_dividersComboBox
            // 
            this.m_dividersComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_dividersComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_dividersComboBox.FormattingEnabled = true;
            this.m_dividersComboBox.Location = new System.Drawing.Point(64, 56);
            this.m_dividersComboBox.Name = "m_dividersComboBox";
            this.m_dividersComboBox.Size = new System.Drawing.Size(49, 21);
            this.m_dividersComboBox.TabIndex = 5;
            // 
            // m_dividerLabel
            // 
            this.m_dividerLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_dividerLabel.AutoSize = true;
            this.m_dividerLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_dividerLabel.ForeColor = System.Drawing.Color.Black;
            this.m_dividerLabel.Location = new System.Drawing.Point(8, 59);
            this.m_dividerLabel.Name = "m_dividerLabel";
            this.m_dividerLabel.Size = new System.Drawing.Size(43, 13);
            this.m_dividerLabel.TabIndex = 4;
            this.m_dividerLabel.Text = "Divider:";
            // 
            // m_freqLabel
            // 
            this.m_freqLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_freqLabel.AutoSize = false;
            this.m_freqLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_freqLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_freqLabel.ForeColor = System.Drawing.Color.Black;
            this.m_freqLabel.Location = new System.Drawing.Point(5, 59);
            this.m_freqLabel.Name = "m_freqLabel";
            this.m_freqLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.m_freqLabel.Size = new System.Drawing.Size(210, 15);
            this.m_freqLabel.TabIndex = 6;
            this.m_freqLabel.Text = "? MHz";
            // 
            // CyHFCLKControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.m_dividersComboBox);
            this.Controls.Add(this.m_dividerLabel);
            this.Controls.Add(this.m_freqLabel);
            this.Controls.Add(this.m_srcComboBox);
            this.Name = "CyHFCLKControl";
            this.Size = new System.Drawing.Size(221, 87);

            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private IContainer components;
        private ComboBox m_srcComboBox;
        private ComboBox m_dividersComboBox;
        private Label m_dividerLabel;
        private Label m_freqLabel;
        /// <summary>
        /// Holds references to other editors' controls, and PreformDispose clears them.
        /// </summary>
        private List<ICyClkMuxInputControl> m_possibleSrcClks;
    }
}
