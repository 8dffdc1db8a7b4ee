/*
 * Base user control for the GAP editor pages. It reaches the GAP, advertisement and scan settings
 * through the shared parameters object, and it offers helpers that round numeric fields and flag
 * bad value pairs. Errors go to the provider the caller passes in. Warnings go to a second,
 * non-blinking provider that this control owns, so a warning never blocks the error checks.
 * Derived pages override Title, UpdateUI and ResetDefaults.
 */
using System;
using System.Windows.Forms;
using BLE_v2_20.Profiles;

namespace BLE_v2_20.Controls
{
    public class CyGapEditorBase : UserControl
    {
        #region Properties

        /// <summary>
        /// Read through m_parameters on every access, so a replaced configuration object is picked
        /// up. It throws if the parameterless constructor was used.
        /// </summary>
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
            get { return string.Empty; }
        }

        #endregion

        #region Constants

        /// <summary>
        /// Passing this to RoundNumericValue rounds a field to whole units.
        /// </summary>
        protected const double NEUTRAL_MULTIPLIER = 1;
        #endregion

        #region Methods

        /// <summary>
        /// Leaves m_parameters and both providers null, so only the two-argument constructor makes
        /// the helpers usable.
        /// </summary>
        public CyGapEditorBase() : base()
        { }

        public CyGapEditorBase(CyParameters parameters, ErrorProvider errorProvider) : base()
        {
            m_parameters = parameters;
            m_errorProvider = errorProvider;
            m_warningProvider = new ErrorProvider();
            m_warningProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            m_warningProvider.Icon = ResourceGen.WarningIcon;
        }

        public virtual void UpdateUI()
        { }

        protected void RoundNumericValue(NumericUpDown num, double multiplier)
        {
            // Snaps the value to the nearest multiple of multiplier: 7.3 with 1.25 gives 5.84
            // steps, which rounds to 6, so 7.5. Math.Round sends halves to even, so 3.125 with
            // 1.25 (2.5 steps) gives 2.5, not 3.75.
            num.Value = (decimal)((double)(Math.Round((double)num.Value / multiplier) * multiplier));
        }

        //Min cannot be greater than Max field
        protected void ValidateMinMaxNumericPair(NumericUpDown numMin, NumericUpDown numMax)
        {
            // Skips the check when either field already shows an error, so an earlier error
            // message is not overwritten.
            if (string.IsNullOrEmpty(m_errorProvider.GetError(numMin)) && string.IsNullOrEmpty(m_errorProvider.GetError(numMax)))
            {
                double valueMin;
                double valueMax;
                bool res = true;
                res &= Double.TryParse(numMin.Text, out valueMin);
                res &= Double.TryParse(numMax.Text, out valueMax);
                if (res)
                {
                    // With this tolerance, min 20.000005 and max 20 pass, while min 30 and max 20
                    // flag both fields.
                    if (valueMin > (valueMax + 0.00001)) //ignore rounding errors
                    {
                        CyUtils.SetError(m_errorProvider, numMin, ResourceGen.ErrorMinGreaterMax);
                        CyUtils.SetError(m_errorProvider, numMax, ResourceGen.ErrorMinGreaterMax);
                    }
                }
            }
        }

        public virtual void ResetDefaults()
        { }

        protected void ValidateTimeoutVsInterval(NumericUpDown numTimeout, NumericUpDown numInterval)
        {
            // Clears the previous warning first, so the warning goes away once the pair is valid
            // or a field fails to parse.
            m_warningProvider.SetError(numTimeout, "");
            int valueTimeout;
            double valueInterval;
            bool res = true;
            res &= Int32.TryParse(numTimeout.Text, out valueTimeout);
            res &= Double.TryParse(numInterval.Text, out valueInterval);
            if (res)
            {
                // Timeout is whole seconds and interval is milliseconds. Timeout 1 becomes 1000
                // ms, so an interval of 1280 warns, and a timeout of 0 never warns.
                if (valueTimeout != 0 && ((ConvertSecToMs(valueTimeout) + 0.00001) < valueInterval) && string.IsNullOrEmpty(m_errorProvider.GetError(numTimeout)))
                {
                    CyUtils.SetError(m_warningProvider, numTimeout, string.Format(ResourceGen.MsgTimeoutLowerThanInterval), false);
                }
            }
        }
        private static double ConvertSecToMs(double inputValue)
        {
            return inputValue * 1000;
        }

        #endregion

        #region Variables

        protected CyParameters m_parameters;
        protected ErrorProvider m_errorProvider;
        protected ErrorProvider m_warningProvider;

        #endregion

    }
}
