using System;
using System.ComponentModel;
using System.Windows.Forms;
using CapSense.Tuner.Preferences.Options;
using System.Linq;

namespace CapSense.Tuner.Controls.Options
{
    public partial class CySnrOptionsControl : CyOptionsControl
    {
        private CySnrPreferences m_preferences;

        /// <summary>
        /// Initializes a new instance of the CySnrOptionsControl class
        /// </summary>
        public CySnrOptionsControl()
        {
            InitializeComponent();

            m_preferences = new CySnrPreferences();

            m_numNoiseCount.Minimum = 1;
            // Raising Maximum to Int32.MaxValue replaces the designer's 500, and keeps the (Int32)
            // casts in the ValueChanged handlers in range.
            m_numNoiseCount.Maximum = Int32.MaxValue;
            m_numSignalCount.Minimum = 1;
            m_numSignalCount.Maximum = Int32.MaxValue;
            // Every CyESnrNoiseMethod value is listed, and the Format handler supplies the display
            // text.
            m_cbNoiseMethod.DataSource = Enum.GetValues(typeof(CyESnrNoiseMethod));

            m_numSnrPass.Increment = 1;
            // Steps by 1 and shows three decimals, so 60 appears as 60.000.
            m_numSnrPass.DecimalPlaces = 3;

            // The values of a fresh CySnrPreferences replace the designer's initial values.
            UpdateUI();
        }

        #region CyOptionsControl Implementation

        /// <summary>
        /// The base Preferences object.
        /// </summary>
        public override CyOptionsPreferencesBase Preferences
        {
            get
            {
                return m_preferences;
            }
            set
            {
                m_preferences = value as CySnrPreferences;
                UpdateUI();
            }
        }

        /// <summary>
        /// Restores the default preferences and updates the UI.
        /// </summary>
        public override void RestoreDefaults()
        {
            // Defaults are copied field by field into the existing object, so the instance the
            // form holds and its PropertyChanged subscription stay the same.
            CySnrPreferences defaults = new CySnrPreferences();

            m_preferences.NoiseCount = defaults.NoiseCount;
            m_preferences.SignalCount = defaults.SignalCount;
            m_preferences.SpikeLimit = defaults.SpikeLimit;
            m_preferences.NoiseMethod = defaults.NoiseMethod;
            m_preferences.SnrPass = defaults.SnrPass;

            UpdateUI();
        }

        #endregion CyOptionsControl Implementation

        #region UI Event Handlers

        /// <summary>
        /// The noise count has changed.
        /// </summary>
        /// <param name="sender">The noise count numericupdown</param>
        /// <param name="e">Additional event arguments</param>
        private void m_numNoiseCount_ValueChanged(object sender, EventArgs e)
        {
            m_preferences.NoiseCount = (Int32)m_numNoiseCount.Value;
        }

        /// <summary>
        /// The signal count has changed.
        /// </summary>
        /// <param name="sender">The signal count numericupdown</param>
        /// <param name="e">Additional event arguments</param>
        private void m_numSignalCount_ValueChanged(object sender, EventArgs e)
        {
            m_preferences.SignalCount = (Int32)m_numSignalCount.Value;
        }

        /// <summary>
        /// The noise calculation method has changed.
        /// </summary>
        /// <param name="sender">The noise method combobox</param>
        /// <param name="e">Additional event arguments</param>
        private void m_cbCalcMethod_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_preferences.NoiseMethod = (CyESnrNoiseMethod)m_cbNoiseMethod.SelectedItem;
        }

        /// <summary>
        /// SNR pass value has changed.
        /// </summary>
        /// <param name="sender">The SNR pass numericupdown</param>
        /// <param name="e">Additional event arguments</param>
        private void m_numPass_ValueChanged(object sender, EventArgs e)
        {
            m_preferences.SnrPass = (double)m_numSnrPass.Value;
        }

        private void m_numSpikeLimit_ValueChanged(object sender, EventArgs e)
        {
            m_preferences.SpikeLimit = (Int32)m_numSpikeLimit.Value;
        }

        /// <summary>
        /// Format the calculation method to show the correct calculation method.
        /// </summary>
        /// <param name="sender">The noise method combobox</param>
        /// <param name="e">Additional event arguments</param>
        private void m_cbCalcMethod_Format(object sender, ListControlConvertEventArgs e)
        {
            CyESnrNoiseMethod method = (CyESnrNoiseMethod)e.ListItem;
            // Values without a case keep their default text.
            switch (method)
            {
                case CyESnrNoiseMethod.PeakToPeak:
                    e.Value = TunerResources.SnrCalcMethodPeakToPeak;
                    break;
                case CyESnrNoiseMethod.RMS:
                    e.Value = TunerResources.SnrCalcMethodRMS;
                    break;
            }
        }

        /// <summary>
        /// Validate the noise count.
        /// </summary>
        /// <param name="sender">The noise count numericupdown</param>
        /// <param name="e">Additional event arguments</param>
        private void m_numNoiseCount_Validating(object sender, CancelEventArgs e)
        {
            int value;

            // Typed text that does not parse as an integer clears the error and is let through.
            if (Int32.TryParse(m_numNoiseCount.Text, out value))
            {
                // Each count must be at least twice the spike limit; a spike limit of 3 needs a
                // count of at least 6.
                int minimumValue = m_preferences.SpikeLimit * 2;
                if (value < minimumValue)
                {
                    m_errProvider.SetError(m_numNoiseCount, String.Format("Noise count should be at least {0}", minimumValue));
                    // Cancelling keeps focus in the box until the value is corrected.
                    e.Cancel = true;
                    return;
                }
            }

            m_errProvider.SetError(m_numNoiseCount, String.Empty);
        }

        /// <summary>
        /// Validate the sample count.
        /// </summary>
        /// <param name="sender">The signal count numericupdown</param>
        /// <param name="e">Additional event arguments</param>
        private void m_numSignalCount_Validating(object sender, CancelEventArgs e)
        {
            int value;

            if (Int32.TryParse(m_numSignalCount.Text, out value))
            {
                int minimumValue = m_preferences.SpikeLimit * 2;
                if (value < minimumValue)
                {
                    m_errProvider.SetError(m_numSignalCount, String.Format("Signal count should be at least {0}", minimumValue));
                    e.Cancel = true;
                    return;
                }
            }

            m_errProvider.SetError(m_numSignalCount, String.Empty);
        }

        private void m_numSpikeLimit_Validating(object sender, CancelEventArgs e)
        {
            int value;

            if (m_preferences != null && Int32.TryParse(m_numSpikeLimit.Text, out value))
            {
                // The spike limit may be at most half the smaller count, rounded down; noise 21
                // and signal 250 allow at most 10.
                int maxValue = Math.Min(m_preferences.NoiseCount, m_preferences.SignalCount) / 2;
                if (value > maxValue)
                {
                    m_errProvider.SetError(m_numSpikeLimit, String.Format("Ignored spike count should not exceed {0}", maxValue));
                    e.Cancel = true;
                    return;
                }
            }

            m_errProvider.SetError(m_numSpikeLimit, String.Empty);
        }

        #endregion UI Event Handlers

        /// <summary>
        /// Update the control to reflect current member values.
        /// </summary>
        private void UpdateUI()
        {
            // Setting Value outside a box's Minimum or Maximum throws, so stored values must stay
            // in range: counts 1 to Int32.MaxValue, spike limit and SNR pass 0 to 500.
            m_numNoiseCount.Value = m_preferences.NoiseCount;
            m_numSignalCount.Value = m_preferences.SignalCount;
            m_numSpikeLimit.Value = m_preferences.SpikeLimit;
            m_cbNoiseMethod.SelectedItem = m_preferences.NoiseMethod;
            m_numSnrPass.Value = (decimal)m_preferences.SnrPass;
        }
    }
}
