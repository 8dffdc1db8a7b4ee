/*
 * Clock-source panel for the RCOSC signal in the M0S8 clock editor. It identifies its signal by a
 * fixed GUID and titles itself with the signal name and desired frequency in kHz. It can be
 * disabled. It writes only the enable state back to the model, and shows the model's accuracy as a
 * PPM range.
 */
using System.Drawing;

using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    internal partial class CyRcoscControl : CyClkSourceControl<CyM0S8ClockModel>
    {
        /// <summary>
        /// The same ID serves as SignalId and as the key for every clock-model query in this class.
        /// </summary>
        private const string RCOSC_ID = "A988FB7B-1255-4A40-B5F5-04A4C5EA66AE";

        public CyRcoscControl()
        {
            InitializeComponent();
        }

        public override string SignalId
        {
            get { return RCOSC_ID; }
        }

        public override string SignalName
        {
            get
            {
                // The placeholder name is used when no model is attached yet or the model does not
                // know this clock ID.
                if (Model == null || !Model.IsKnownClockID(SignalId))
                {
                    return "?RCOSC?";
                }
                return Model.GetClockDisplayName(SignalId);
            }
        }

        protected override string Title
        {
            get
            {
                ICyClockInfoQuery info = Model.GetClockInfoQueryByID(RCOSC_ID);
                // The title shows the desired frequency converted to kHz, not any achieved value.
                return string.Format("{0} ({1} kHz)", SignalName, info.DesiredFrequency.GetFrequencyIn(CyFrequency.KHZ_UNIT));
            }
        }

        public override bool Disablable
        {
            get { return true; }
        }

        public override Color EnabledColor
        {
            get { return Color.FromArgb(113, 196, 237); }
        }

        protected override void PutEditorDataInModel()
        {
            // The enable state reaches the model before the base class does its own transfer.
            Model.ConfigureRCOSC(ClockEnabled);
            base.PutEditorDataInModel();
        }

        protected override void PutModelDataInEditor()
        {
            ICyClockInfoQuery info = Model.GetClockInfoQueryByID(RCOSC_ID);
            // The model reports accuracy in percent. Wrapping it as CyAccuracyData lets it be read
            // back in PPM, where 1% equals 10000 PPM. The constructor takes the minus bound first.
            CyAccuracyData accuracy = new CyAccuracyData(info.MinusAccuracyPercent, info.PlusAccuracyPercent, CyUnit.Percent);
            string display = CyPercentTextBoxHelper.GetPercentRangeDisplay(accuracy.MinusAccuracyPPM, accuracy.PlusAccuracyPPM, "0.###") + "PPM";
            m_accuracyValueLabel.Text = display;
            base.PutModelDataInEditor();
        }
    }
}
