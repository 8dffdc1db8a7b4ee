/*
 * A WinForms control edits one high-frequency clock: the source is picked in the mux combo and the
 * divider in the divider combo, and an optional button opens a supervisor (CSV) dialog. Initialize
 * must be called first with the clock index and layout flags. After that, the caller loads the
 * editor through the PutModelDataInEditor overload that takes the list of source items, because
 * the parameterless override does nothing. A change to either combo raises the editor-changed
 * event, and PutEditorDataInModel writes the source, divider and enable state back with
 * ConfigureHfClk. The CSV button commits its own changes straight to the model.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    internal class CyMxS40HfClkControl : CyClkSourceControl<CyMxS40ClockModel>
    {
        /// <summary>
        /// Picks this control's entry in CyMxS40ClockInfoHFCLK.GUIDS and is the index passed to
        /// both ConfigureHfClk overloads.
        /// </summary>
        private int m_hfclkIndex;

        /// <summary>
        /// When false, the CSV label and button are hidden and the control is shortened to end
        /// below the frequency label.
        /// </summary>
        private bool m_csvPresent;
        private bool m_disablable;

        private System.ComponentModel.IContainer components;
        private Label m_lblSlash;
        protected ComboBox m_cboDiv;
        private Label m_freqLabel;
        protected ComboBox m_cboMux;
        private Label m_lblCSV;
        private Button m_btn;

        public CyMxS40HfClkControl()
        {
            InitializeComponent();

            // Both combos share one handler, so any selection change, including one made while
            // loading from the model, raises the editor-changed event.
            m_cboMux.SelectedIndexChanged += new EventHandler(EditorDataChangeHandler);
            m_cboDiv.SelectedIndexChanged += new EventHandler(EditorDataChangeHandler);
            m_btn.Click += new EventHandler(m_csvBtn_Click);
        }

        /// <summary>
        /// Removes the constructor's subscriptions and is called only from Dispose(true).
        /// </summary>
        private void PreformDispose()
        {
            m_cboDiv.SelectedIndexChanged -= EditorDataChangeHandler;
            m_cboMux.SelectedIndexChanged -= EditorDataChangeHandler;
            m_btn.Click -= new EventHandler(m_csvBtn_Click);
        }
        /// <summary>
        /// Sets the index and flags and fills the divider list before base.Initialize runs. Divider
        /// items are appended without clearing, so the list gets one copy of the legal dividers for
        /// each call.
        /// </summary>
        internal void Initialize(CyMxS40ClockModel modelClone, ICyResourceEditorMgr dwrMgr, int clkIndex, bool disablable, bool csvPresent)
        {
            m_hfclkIndex = clkIndex;
            m_disablable = disablable;
            foreach (uint divider in CyMxS40ClockInfoHFCLK.LegalDividers)
            {
                m_cboDiv.Items.Add(divider);
            }
            m_csvPresent = csvPresent;
            if (m_csvPresent)
            {
                // With the designer values, the button bottom is 91 + 27 = 118, so the height
                // becomes 125.
                Size = new System.Drawing.Size(Size.Width, m_btn.Bottom + 7);
            }
            else
            {
                m_lblCSV.Visible = false;
                m_btn.Visible = false;
                // With the designer values, the label bottom is 58 + 17 = 75, so the height
                // becomes 85.
                Size = new System.Drawing.Size(Size.Width, m_freqLabel.Bottom + 10); // 10 = space from bottom of label
            }

            base.Initialize(modelClone, dwrMgr);
        }

        public override string SignalId
        {
            get
            {
                // An index outside GUIDS throws when the ID is read.
                return CyMxS40ClockInfoHFCLK.GUIDS[m_hfclkIndex];
            }
        }

        public override string SignalName
        {
            get
            {
                // Falls back to "?HFClk?" when there is no model yet or the model does not know
                // this clock ID.
                return (Model != null) && Model.IsKnownClockID(SignalId) ? Model.GetClockDisplayName(SignalId) : "?HFClk?";
            }
        }

        public override bool Disablable
        {
            get
            {
                return m_disablable;
            }
        }

        public override System.Drawing.Color EnabledColor
        {
            get
            {
                return System.Drawing.Color.FromArgb(110, 141, 204);
            }
        }

        /// <summary>
        /// Left empty: this control is filled only by the overload below, which needs the source
        /// items from the caller.
        /// </summary>
        protected override void PutModelDataInEditor()
        {
        }

        /// <summary>
        /// UpdatingFromModel stays true for the whole load and is cleared only at the end. The mux
        /// list is replaced by comboItems, and the item whose ID equals the clock's source is
        /// selected. If no item matches, the combo is left with no selection after Clear.
        /// </summary>
        internal void PutModelDataInEditor(CyComboItem<ICyClockInfoQuery>[] comboItems)
        {
            UpdatingFromModel = true;

            var hfclk = (CyMxS40ClockInfoHFCLK)Model.GetClockInfoQueryByID(SignalId);
            ClockEnabled = hfclk.Enabled;

            m_cboMux.Items.Clear();
            m_cboMux.Items.AddRange(comboItems);
            foreach (CyComboItem<ICyClockInfoQuery> item in m_cboMux.Items)
            {
                if (item.Item.Id == hfclk.SrcClkID)
                {
                    m_cboMux.SelectedItem = item;
                    break;
                }
            }
            var handle = m_cboMux.Handle;  // Make sure handle is created
            // The setter selects the matching legal divider. A value missing from the list leaves
            // the earlier selection in place.
            Divider = (uint)hfclk.Divider;
            // Frequency and accuracy are shown with at most three decimals each.
            m_freqLabel.Text = string.Format("Freq: {0}", CyClockInfo.GetFreqAccuracyStr(Model.GetClockInfoQueryByID(SignalId), "0.###", "0.###"));
            if (m_csvPresent)
            {
                m_lblCSV.Text = GetCsvText(hfclk.CsvConfigProp);
            }
            base.PutModelDataInEditor();
            UpdatingFromModel = false;
        }

        /// <summary>
        /// Builds the CSV summary. It returns "CSV: Disabled" when both range and loss detection
        /// are off. Otherwise it gives the supervisor name plus one combined action, and the action
        /// of a disabled detection is ignored. For example, range enabled with FAULT and loss
        /// enabled with RESET gives the FAULT_THEN_RESET string.
        /// </summary>
        private string GetCsvText(CyMxS40ClockInfoHFCLK.CsvConfig csvConfig)
        {
            string result = "CSV: ";
            if (!csvConfig.RangeDetectionEnabled && !csvConfig.LossDetectionEnabled)
            {
                return result + "Disabled";
            }

            result += CyMxS40ClockCSV.GetString(csvConfig.Supervisor);

            var faultAction = string.Empty;
            bool actionFault = (csvConfig.RangeDetectionEnabled && csvConfig.RangeFaultAction.HasFlag(CyMxS40ClockCSV.FaultAction.FAULT)) ||
                               (csvConfig.LossDetectionEnabled && csvConfig.LossAction.HasFlag(CyMxS40ClockCSV.FaultAction.FAULT));
            bool actionReset = (csvConfig.RangeDetectionEnabled && csvConfig.RangeFaultAction.HasFlag(CyMxS40ClockCSV.FaultAction.RESET)) ||
                               (csvConfig.LossDetectionEnabled && csvConfig.LossAction.HasFlag(CyMxS40ClockCSV.FaultAction.RESET));

            if (actionFault)
            {
                faultAction = actionReset ? CyMxS40ClockCSV.GetString(CyMxS40ClockCSV.FaultAction.FAULT_THEN_RESET, false) :
                                            CyMxS40ClockCSV.GetString(CyMxS40ClockCSV.FaultAction.FAULT, false);
            }
            else if (actionReset)
            {
                faultAction = CyMxS40ClockCSV.GetString(CyMxS40ClockCSV.FaultAction.RESET, false);
            }

            // When no enabled detection asks for a fault or a reset, only the supervisor name
            // follows "CSV: ".
            if (faultAction != string.Empty)
            {
                result += " " + faultAction;
            }

            return result;
        }

        /// <summary>
        /// Writes back only when a source is selected and the model knows its ID. The base call
        /// runs in every case.
        /// </summary>
        protected override void PutEditorDataInModel()
        {
            CyComboItem<ICyClockInfoQuery> item = (CyComboItem<ICyClockInfoQuery>)m_cboMux.SelectedItem;
            if (item != null)
            {
                ICyClockInfoQuery clkInfo = item.Item;
                //Make sure model knows about source, in the case of unknown source
                if (this.Model.IsKnownClockID(clkInfo.Id) == true)
                {
                    Model.ConfigureHfClk(m_hfclkIndex, clkInfo.Id, clkInfo.DisplayName, Divider, ClockEnabled);
                }
            }
             base.PutEditorDataInModel();

        }

        private void EditorDataChangeHandler(object sender, EventArgs e)
        {
            OnEditorDataChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Opens the dialog on the current CSV settings. Only OK commits them through
        /// ConfigureHfClk, and cancelling leaves the model unchanged.
        /// </summary>
        private void m_csvBtn_Click(object sender, EventArgs e)
        {
            var hfclk = (CyMxS40ClockInfoHFCLK)Model.GetClockInfoQueryByID(SignalId);
            using (CyHfClkCsvDialog dlg = new CyHfClkCsvDialog(Model, hfclk))
            {
                dlg.CsvConfig = hfclk.CsvConfigProp;
                DialogResult result = dlg.ShowDialog(this);
                if (result == DialogResult.OK)
                {
                    Model.ConfigureHfClk(m_hfclkIndex, dlg.CsvConfig);
                }
            }
        }
        /// <summary>
        /// The getter unboxes the selected item as uint. The setter searches the items in order for
        /// an equal value.
        /// </summary>
        private uint Divider
        {
            get
            {
                return (uint)m_cboDiv.SelectedItem;
            }
            set
            {
                foreach (uint i in m_cboDiv.Items)
                {
                    if (i == value)
                    {
                        m_cboDiv.SelectedItem = i;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Unsubscribes the handlers first, then disposes the designer container, then the base.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PreformDispose();
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_lblSlash = new System.Windows.Forms.Label();
            this.m_cboDiv = new System.Windows.Forms.ComboBox();
            this.m_freqLabel = new System.Windows.Forms.Label();
            this.m_cboMux = new System.Windows.Forms.ComboBox();
            this.m_lblCSV = new System.Windows.Forms.Label();
            this.m_btn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_lblSlash
            // 
            this.m_lblSlash.AutoSize = true;
            this.m_lblSlash.BackColor = System.Drawing.Color.Transparent;
            this.m_lblSlash.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_lblSlash.ForeColor = System.Drawing.Color.Black;
            this.m_lblSlash.Location = new System.Drawing.Point(134, 34);
            this.m_lblSlash.Name = "m_lblSlash";
            this.m_lblSlash.Size = new System.Drawing.Size(14, 20);
            this.m_lblSlash.TabIndex = 2;
            this.m_lblSlash.Text = "/";
            this.m_lblSlash.TextAlign = System.Drawing.ContentAlignment.MiddleCenter; 
            // 
            // m_cboDiv
            // 
            this.m_cboDiv.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cboDiv.FormattingEnabled = true;
            this.m_cboDiv.Location = new System.Drawing.Point(152, 31);
            this.m_cboDiv.Name = "m_cboDiv";
            this.m_cboDiv.Size = new System.Drawing.Size(40, 24);
            this.m_cboDiv.TabIndex = 3;
            // 
            // m_freqLabel
            // 
            this.m_freqLabel.AutoSize = true;
            this.m_freqLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_freqLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_freqLabel.ForeColor = System.Drawing.Color.Black;
            this.m_freqLabel.Location = new System.Drawing.Point(6, 58);
            this.m_freqLabel.Name = "m_freqLabel";
            this.m_freqLabel.Size = new System.Drawing.Size(145, 17);
            this.m_freqLabel.TabIndex = 4;
            this.m_freqLabel.Text = "Freq: 100 MHz +0.1%";
            this.m_freqLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // m_cboMux
            // 
            this.m_cboMux.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cboMux.FormattingEnabled = true;
            this.m_cboMux.Location = new System.Drawing.Point(6, 31);
            this.m_cboMux.Name = "m_cboMux";
            this.m_cboMux.Size = new System.Drawing.Size(122, 24);
            this.m_cboMux.TabIndex = 3;
            // 
            // m_lblCSV
            // 
            this.m_lblCSV.AutoSize = true;
            this.m_lblCSV.BackColor = System.Drawing.Color.Transparent;
            this.m_lblCSV.Location = new System.Drawing.Point(6, 75);
            this.m_lblCSV.Name = "m_lblCSV";
            this.m_lblCSV.Size = new System.Drawing.Size(158, 17);
            this.m_lblCSV.TabIndex = 5;
            this.m_lblCSV.Text = "CSV: ExtClk Fault-Reset";
            // 
            // m_btn
            // 
            this.m_btn.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this.m_btn.AutoSize = true;
            this.m_btn.Location = new System.Drawing.Point(148, 91);
            this.m_btn.Name = "m_btn";
            this.m_btn.Size = new System.Drawing.Size(45, 27);
            this.m_btn.TabIndex = 6;
            this.m_btn.Text = "CSV";
            this.m_btn.UseVisualStyleBackColor = true;
            // 
            // CyMxS40HfClkControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.m_btn);
            this.Controls.Add(this.m_lblCSV);
            this.Controls.Add(this.m_freqLabel);
            this.Controls.Add(this.m_cboMux);
            this.Controls.Add(this.m_cboDiv);
            this.Controls.Add(this.m_lblSlash);
            this.Name = "CyMxS40HfClkControl";
            this.Size = new System.Drawing.Size(202, 125);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
