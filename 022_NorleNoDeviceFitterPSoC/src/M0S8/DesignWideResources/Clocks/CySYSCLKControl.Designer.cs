using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    class CySYSCLKControl : CyClkSourceControl<CyM0S8ClockModel>
    {
        System.ComponentModel.IContainer components = null;

        public override string SignalId
        {
            get
            {
                return "5A84F528-323D-4eda-8141-58D504D70A4B";
            }
        }

        public override string SignalName
        {
            get
            {
                if (Model == null || !Model.IsKnownClockID(SignalId))
                    return "?SYSCLK?";

                return Model.GetClockDisplayName(SignalId);
            }
        }

        public override bool Disablable
        {
            get
            {
                return false;
            }
        }

        public override System.Drawing.Color EnabledColor
        {
            get
            {
                return System.Drawing.Color.FromArgb(255, 213, 87);
            }
        }

        protected override void PutEditorDataInModel()
        {
            Model.ConfigureSYSCLK(Divider);
            base.PutEditorDataInModel();
        }

        protected override void PutModelDataInEditor()
        {
            Divider = Model.GetClockDivider(SignalId);
            CyFrequency actualFreq =  Model.GetClockActualFreq(SignalId);
            double plusPercent = Model.GetClockPlusAccuracyPercent(SignalId);
            double minusPercent = Model.GetClockMinusAccuracyPercent(SignalId);
            string accuracyDisplay = CyPercentTextBoxHelper.GetPercentRangeDisplay(minusPercent, plusPercent, "0.###");
            m_freqLabel.Text = actualFreq.ToString() + " " + accuracyDisplay + "%";
            base.PutModelDataInEditor();
        }

        public CySYSCLKControl()
        {
            InitializeComponent();
            m_dividersComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            m_dividersComboBox.DropDownWidth = 200;
            m_dividersComboBox.SelectedIndexChanged += m_srcComboBox_SelectedIndexChanged;
        }

        private void PreformDispose()
        {
            m_dividersComboBox.SelectedIndexChanged -= m_srcComboBox_SelectedIndexChanged;
        }

        public override void Initialize(CyM0S8ClockModel modelClone, ICyResourceEditorMgr dwrMgr)
        {
            CyM0S8ClockInfoSYSCLK myInfo = modelClone.GetClockInfo<CyM0S8ClockInfoSYSCLK>(SignalId);
            foreach (uint item in myInfo.LegalDividers)
            {
                m_dividersComboBox.Items.Add(item);
            }
            base.Initialize(modelClone, dwrMgr);
        }

        void m_srcComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (m_dividersComboBox.SelectedItem != null)
            {
                m_divider = (uint)m_dividersComboBox.SelectedItem;
            }
            OnEditorDataChanged(System.EventArgs.Empty);
        }

        uint m_divider;
        uint Divider
        {
            get
            {                
                    if (m_dividersComboBox.SelectedItem != null)
                        return (uint)m_dividersComboBox.SelectedItem;
                    return m_divider;                                
            }

            set
            {
                m_divider = value;
                foreach (var item in m_dividersComboBox.Items)
                {
                    if ((uint)item == value)
                    {
                        m_dividersComboBox.SelectedItem = item;
                        return;
                    }
                }

                m_dividersComboBox.SelectedItem = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) PreformDispose();
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.m_dividersComboBox = new System.Windows.Forms.ComboBox();
            this.m_freqLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(3, 36);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(43, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Divider:";
            // 
            // m_dividersComboBox
            // 
            this.m_dividersComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_dividersComboBox.FormattingEnabled = true;
            this.m_dividersComboBox.Location = new System.Drawing.Point(65, 31);
            this.m_dividersComboBox.Name = "m_dividersComboBox";
            this.m_dividersComboBox.Size = new System.Drawing.Size(65, 21);
            this.m_dividersComboBox.TabIndex = 3;
            // 
            // m_freqLabel
            // 
            this.m_freqLabel.AutoSize = false;
            this.m_freqLabel.BackColor = System.Drawing.Color.Transparent;
            this.m_freqLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_freqLabel.ForeColor = System.Drawing.Color.Black;
            this.m_freqLabel.Location = new System.Drawing.Point(3, 59);
            this.m_freqLabel.Name = "m_freqLabel";
            this.m_freqLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.m_freqLabel.Size = new System.Drawing.Size(129, 15);
            this.m_freqLabel.TabIndex = 4;
            this.m_freqLabel.Text = "? MHz";
            // 
            // CySYSCLKControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.m_freqLabel);
            this.Controls.Add(this.m_dividersComboBox);
            this.Controls.Add(this.label1);
            this.Name = "CySYSCLKControl";
            this.Size = new System.Drawing.Size(140, 87);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox m_dividersComboBox;
        private System.Windows.Forms.Label m_freqLabel;
    }
}
