/*
 * A base UserControl for GAP editor pages, reading the GAP, advertisement and scan settings
 * through the shared CyParameters and offering empty virtual Title, UpdateUI and ResetDefaults
 * hooks. Validation errors go to the error provider passed in by the caller, which other controls
 * share. Warnings go to a provider created here that shows a warning icon and does not blink. The
 * min/max check adds an error only when neither box already has one. The timeout check clears its
 * own warning and adds a new one only when the timeout box has no error.
 */
using BLE_v3_64.Profiles;
using System.Windows.Forms;
using System;

namespace BLE_v3_64.Controls
{
    public class CyGapEditorBase : UserControl
    {
        protected const double NEUTRAL_MULTIPLIER = 1.0;

        /// <summary>
        /// Set only by the two-argument constructor; the designer constructor leaves this and both
        /// providers null, so the config properties and validators need the other constructor.
        /// </summary>
        protected CyParameters m_parameters;
        /// <summary>
        /// Supplied by the caller and not created here, so errors set through it appear alongside
        /// those of other controls using the same provider.
        /// </summary>
        protected ErrorProvider m_errorProvider;
        /// <summary>
        /// Created per control; kept apart from m_errorProvider so a warning never counts as an
        /// error in the GetError checks.
        /// </summary>
        protected ErrorProvider m_warningProvider;

        protected CyGapConfiguration GapConfig
        {
            get { return m_parameters.BleConfiguration.GapConfiguration; }
        }

        protected CyAdvertisementConfiguration AdvertisementConfig
        {
            get { return GapConfig.AdvertisementConfig; }
        }

        protected CyScanConfiguration ScanConfig
        {
            get { return GapConfig.ScanConfig; }
        }

        public virtual string Title
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Default constructor for Visual Studio designer. Never use. Do not remove.
        /// </summary>
        public CyGapEditorBase()
        {
        }

        /// <summary>
        /// Default constructor. Initializes the control to use the specified
        /// error provider to display error icons on invalid controls.
        /// </summary>
        /// <param name="errorProvider">Error provider.</param>
        public CyGapEditorBase(CyParameters parameters, ErrorProvider errorProvider)
        {
            m_parameters = parameters;
            m_errorProvider = errorProvider;
            m_warningProvider = new ErrorProvider();
            m_warningProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            m_warningProvider.Icon = ResourceGen.WarningIcon;
        }

        public virtual void UpdateUI()
        {
        }

        /// <summary>
        /// Snaps the value to the nearest multiple of multiplier: 7.6 with multiplier 1.25 gives
        /// 7.6/1.25 = 6.08, rounded to 6, times 1.25 = 7.5. Math.Round rounds exact midpoints to
        /// even. NEUTRAL_MULTIPLIER rounds to a whole number.
        /// </summary>
        protected void RoundNumericValue(NumericUpDown num, double multiplier)
        {
            num.Value = (decimal)(Math.Round((double)num.Value / multiplier) * multiplier);
        }

        protected void ValidateMinMaxNumericPair(NumericUpDown numMin, NumericUpDown numMax)
        {
            bool bNoErrors = true;
            // An existing error on either box, such as an out-of-range value, blocks the
            // comparison so only one message is shown.
            if (!string.IsNullOrEmpty(m_errorProvider.GetError(numMin)))
                bNoErrors = false;
            if (!string.IsNullOrEmpty(m_errorProvider.GetError(numMax)))
                bNoErrors = false;
            if (bNoErrors == true)
            {
                double dMinValue;
                double dMaxValue;
                bool bConverted = true;

                // Parses Text rather than Value, so the check uses what is typed even before the
                // control commits it.
                bConverted &= double.TryParse(numMin.Text, out dMinValue);
                bConverted &= double.TryParse(numMax.Text, out dMaxValue);

                // The 1e-05 margin lets equal values that differ only by floating noise pass; min
                // 50 and max 40 marks both boxes.
                if (bConverted && (dMinValue > dMaxValue + 1e-05))
                {
                    //If one or more values have invalid values don't show this error
                    CyUtils.SetError(m_errorProvider, numMin, ResourceGen.ErrorMinGreaterMax);
                    CyUtils.SetError(m_errorProvider, numMax, ResourceGen.ErrorMinGreaterMax);
                }
            }
        }

        public virtual void ResetDefaults()
        {
        }

        protected void ValidateTimeoutVsInterval(NumericUpDown numTimeout, NumericUpDown numInterval)
        {
            // Clearing first lets a corrected pair drop the warning; m_errorProvider is not
            // touched here.
            m_warningProvider.SetError(numTimeout, string.Empty);

            int iTimeout;
            double dInterval;
            bool bConverted = true;

            // Timeout is parsed as whole seconds, so fractional text fails and skips the check;
            // interval is compared in milliseconds.
            bConverted &= Int32.TryParse(numTimeout.Text, out iTimeout);
            bConverted &= double.TryParse(numInterval.Text, out dInterval);
            if (bConverted)
            {
                //If timeout is 0, that means indefinitely so we don't need to check
                //  and no further evaluation is necessary
                if (iTimeout != 0)
                {
                    double dTimeoutValueMs = ConvertSecToMs(iTimeout);
                    // Timeout 1 s becomes 1000 ms; with interval 1280 the warning is set, with
                    // interval 1000 it is not.
                    if (dTimeoutValueMs + 1e-05 < dInterval)
                    {
                        //If one or more values have invalid values don't show this error
                        if (string.IsNullOrEmpty(m_errorProvider.GetError(numTimeout)))
                            CyUtils.SetError(m_warningProvider, numTimeout, string.Format(ResourceGen.MsgTimeoutLowerThanInterval), false);
                    }
                }
            }
        }

        private static double ConvertSecToMs(double inputValue)
        {
            return inputValue * (double)1000;
        }
    }
}
