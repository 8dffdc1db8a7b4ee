/*
 * Edits a clock that can be switched on or off and has no other settings. Its title shows the
 * default frequency in kHz, and a label shows the accuracy range from the model's clock info.
 * PutEditorDataInModel sends only the enabled state, through Model.ConfigureILO, and then defers
 * to the base class.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    internal class CyILOControl : CyClkSourceControl<CyM0S8ClockModel>
    {
        #region Constructor

        public CyILOControl()
        {
            InitializeComponent();
        }
        #endregion

        #region Event Methods

        #region PreformDispose

        private void PreformDispose()
        {
        }

        #endregion

        #region Dispose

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

        #endregion

        #endregion

        #region Properties

        public override string SignalId
        {
            get { return "D231CDB6-1E83-48bf-9FBA-0584D07512BE"; }
        }

        public override string SignalName
        {
            get
            {
                if (Model != null && Model.IsKnownClockID(SignalId))
                {
                    return Model.GetClockDisplayName(SignalId);
                }

                return "?ILO?";
            }
        }

        protected override string Title
        {
            get
            {
                // A missing model is treated like an IsSRSSLite model, so the title can be built
                // before a model is assigned.
                int freqkHz = CyM0S8ClockInfoILO.GetDefaultFrequency(Model == null || Model.IsSRSSLite);
                return string.Format("{0} ({1} kHz)", SignalName, freqkHz);                
            }
        }

        /// <summary>
        /// Allows disabling. The ClockEnabled value passed to ConfigureILO comes from the base
        /// class.
        /// </summary>
        public override bool Disablable
        {
            get
            {
                return true;
            }
        }

        public override Color EnabledColor
        {
            get { return Color.FromArgb(157, 204, 88); }
        }
        #endregion

        #region CyClkSourceControl<CyM0S8ClockModel> Members

        #region PutEditorDataInModel

        protected override void PutEditorDataInModel()
        {
            Model.ConfigureILO(ClockEnabled);
            base.PutEditorDataInModel();
        }

        #endregion

        #region PutModelDataInEditor

        protected override void PutModelDataInEditor()
        {
            // The same id that SignalId returns. The accuracy comes from the clock info's fixed
            // percentages, not from a computed frequency.
            ICyClockInfoQuery iloInfo = Model.GetClockInfoQueryByID("D231CDB6-1E83-48bf-9FBA-0584D07512BE");
            // The minus bound is passed first and the plus bound second.
            string percentString = CyPercentTextBoxHelper.GetPercentRangeDisplay(iloInfo.MinusAccuracyPercent, iloInfo.PlusAccuracyPercent, "0.###") + "%";
            m_accuracyValueLabel.Text = percentString;
            base.PutModelDataInEditor();
        }

        #endregion

        #endregion

        #region InitializeComponent

        private void InitializeComponent()
        {
            this.m_lblAccuracy = new System.Windows.Forms.Label();
            this.m_accuracyValueLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_lblAccuracy
            // 
            this.m_lblAccuracy.AutoSize = true;
            this.m_lblAccuracy.BackColor = System.Drawing.Color.Transparent;
            this.m_lblAccuracy.ForeColor = System.Drawing.Color.Black;
            this.m_lblAccuracy.Location = new System.Drawing.Point(5, 32);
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
            this.m_accuracyValueLabel.Location = new System.Drawing.Point(91, 32);
            this.m_accuracyValueLabel.Name = "m_accuracyValueLabel";
            this.m_accuracyValueLabel.Size = new System.Drawing.Size(42, 17);
            this.m_accuracyValueLabel.TabIndex = 5;
            this.m_accuracyValueLabel.Text = "value";
            // 
            // CyILOControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.m_accuracyValueLabel);
            this.Controls.Add(this.m_lblAccuracy);
            this.Name = "CyILOControl";
            this.Size = new System.Drawing.Size(214, 60);

            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private IContainer components;
        private Label m_lblAccuracy;
        private Label m_accuracyValueLabel;
    }
}
