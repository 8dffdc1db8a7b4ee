/*
 * Windows Forms editor for the PCLK0 divider, bound to CyFmClockModel. PutModelDataInEditor fills
 * the combo box with each allowed divider, labels it with the resulting frequency of the source
 * clock, and selects the current divider. A change of selection raises OnEditorDataChanged, and
 * PutEditorDataInModel writes the chosen divider back through ConfigureAPB0. The handler attached
 * in the constructor is removed in Dispose.
 */
using System;
using System.Windows.Forms;

using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterFM.DesignWideResources.Clocks
{
    /// <summary>
    /// This is the user control to specify the divider of PCLK0.
    /// </summary>
    partial class CyClkApb0Control : CyClkSourceControl<CyFmClockModel>
    {
        protected override string DisabledText
        {
            get { return "Click header to enable PCLK0"; }
        }

        #region Constructor

        public CyClkApb0Control()
        {
            this.InitializeComponent();

            // attach events
            this.m_divComboBox.SelectedIndexChanged += m_divComboBox_SelectedIndexChanged;
        }

        #endregion

        #region CyClkSourceControlBase Members

        public override string SignalId
        {
            get
            {
                // The same ID string is passed to GetClockInfo in PutModelDataInEditor; both must
                // stay equal.
                return "601747CC-D77E-46E3-BF88-5F4E79456602";
            }
        }
        public override string SignalName
        {
            get
            {
                // Placeholder text when there is no model or the model does not know this clock.
                if (Model == null || !Model.IsKnownClockID(SignalId))
                {
                    return "?PCLK0?";
                }

                return Model.GetClockDisplayName(SignalId);
            }
        }

        public override bool Disablable
        {
            // This clock cannot be switched off from the header.
            get { return false; }
        }


        public override System.Drawing.Color EnabledColor
        {
            get
            {
                return System.Drawing.Color.Orange;
            }
        }

        #endregion
        
        private void PreformDispose()
        {
            m_divComboBox.SelectedIndexChanged -= m_divComboBox_SelectedIndexChanged;
        }

        #region Events

        private void m_divComboBox_SelectedIndexChanged(Object sender, EventArgs e)
        {
            this.OnEditorDataChanged(EventArgs.Empty);
        }

        #endregion

        protected override void PutEditorDataInModel()
        {
            // The divider is the value stored in the selected combo item, not its display text.
            Model.ConfigureAPB0(((CyComboItem<uint>)m_divComboBox.SelectedItem).Item);

            base.PutEditorDataInModel();
        }

        protected override void PutModelDataInEditor()
        {
            CyFMClockInfoCLKAPB0 apb0Info = Model.GetClockInfo<CyFMClockInfoCLKAPB0>("601747CC-D77E-46E3-BF88-5F4E79456602");
            CyClockInfo sourceInfo = Model.GetClockInfo<CyClockInfo>(apb0Info.SrcClkID);

            // Clearing first keeps repeated loads from adding duplicate entries.
            m_divComboBox.Items.Clear();

            m_divComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            m_divComboBox.DropDownWidth = 100;

            foreach (uint value in CyFMClockInfoCLKAPB0.DIVIDERS)
            {
                // Each label divides the source frequency by the divider, then converts through
                // the femtosecond period and back.
                CyFrequency freq = CyFrequency.PeriodToFreq(sourceInfo.ActualPeriod);
                freq = new CyFrequency(freq.FreqValue / value, freq.Unit);
                freq = CyFrequency.PeriodToFreq(freq.ToPeriodfs());
                m_divComboBox.Items.Add(new CyComboItem<uint>(value, String.Format("/{0} = {1}", value, freq)));

                // If the current divider is not in DIVIDERS, no entry is selected.
                if (apb0Info.Divider == value)
                {
                    m_divComboBox.SelectedIndex = m_divComboBox.Items.Count - 1;
                }
            }
            base.PutModelDataInEditor();
        }
    }


    partial class CyClkApb0Control
    {
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removes the selection handler attached in the constructor.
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
            this.m_divComboBox = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // m_divComboBox
            // 
            this.m_divComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.m_divComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_divComboBox.FormattingEnabled = true;
            this.m_divComboBox.Location = new System.Drawing.Point(3, 37);
            this.m_divComboBox.Name = "m_divComboBox";
            this.m_divComboBox.Size = new System.Drawing.Size(114, 24);
            this.m_divComboBox.TabIndex = 2;
            // 
            // CyClkApb0Control
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.m_divComboBox);
            this.Name = "CyClkApb0Control";
            this.Size = new System.Drawing.Size(125, 74);
            this.Controls.SetChildIndex(this.m_divComboBox, 0);
            this.ResumeLayout(false);
        }

        #endregion
        private System.ComponentModel.IContainer components;

        #region Windows Designer Generated Members

        private System.Windows.Forms.ComboBox m_divComboBox;

        #endregion
    }
}
