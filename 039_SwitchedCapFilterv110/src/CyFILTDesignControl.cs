/*
 * Hosts the filter design UI, with a biquad settings panel beside a response graph panel, and
 * forwards most calls from its owner to one of the two. The terminal query kept from construction
 * is used to look up the external and internal clocks, which are pushed into the biquad control's
 * settings on each design update. Display options from both panels are packed into one integer and
 * stored with the custom axes entries under the "Display" key. Errors from both panels are merged
 * for the caller.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

namespace SwitchedCapFilter_v1_10
{
    public partial class CyFILTDesignControl : UserControl
    {
        #region Constants

        public const string EXTERNAL_CLOCK_TERM = "clock";
        public const string INTERNAL_CLOCK_GATE = "or_1";
        public const string INTERNAL_CLOCK_TERM = "term1";

        #endregion

        #region Fields

        public ICyInstQuery_v1 m_inst;
        public ICyTerminalQuery_v1 m_term;

        #endregion

        #region Constructor

        public CyFILTDesignControl(ICyInstQuery_v1 instQuery, ICyTerminalQuery_v1 termQuery)
        {
            m_inst = instQuery;
            m_term = termQuery;

            InitializeComponent();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Clocks are read through m_term, not through the arguments. Nothing happens while the
        /// biquad control returns no settings. Otherwise both clocks are stored before the biquad
        /// control refreshes its clock display.
        /// </summary>
        public void DesignUpdated(ICyInstQuery_v1 instQuery, ICyTerminalQuery_v1 termQuery)
        {
            CyFILTBiquadSettings settings = biquadControl.GetSettings();

            if (settings != null)
            {
                settings.ExternalClockData = GetExternalClockData(m_term);
                settings.InternalClockData = GetInternalClockData(m_term);

                biquadControl.UpdateClockInformation();
            }
        }

        public static CyClockData GetExternalClockData(ICyTerminalQuery_v1 termQuery)
        {
            // Only the first entry is used, and only when its frequency is known; an empty list or
            // an unknown frequency gives null, so callers must handle a missing clock.
            List<CyClockData> clockData = termQuery.GetClockData(EXTERNAL_CLOCK_TERM, 0);
            if (clockData.Count > 0 && clockData[0].IsFrequencyKnown)
            {
                return clockData[0];
            }
            else
            {
                return null;
            }
        }

        public static CyClockData GetInternalClockData(ICyTerminalQuery_v1 termQuery)
        {
            // Same rule as the external clock, but looked up by instance name plus terminal name.
            List<CyClockData> clockData = termQuery.GetClockData(INTERNAL_CLOCK_GATE, INTERNAL_CLOCK_TERM, 0);
            if (clockData.Count > 0 && clockData[0].IsFrequencyKnown)
            {
                return clockData[0];
            }
            else
            {
                return null;
            }
        }

        public void ConnectToSettings(CyFILTBiquadSettings settings)
        {
            biquadControl.ConnectToSettings(settings);
        }

        internal void UpdateResponseGraphs(CyFILTFilterNetwork filter, double sampleRate, double centerFrequency,
            double filterWidth, double filterGain, bool updateCoeff)
        {
            responseDisplayControl.UpdateResponseGraphs(filter, biquadControl.GetSettings(), sampleRate, centerFrequency, filterWidth, filterGain, updateCoeff);
        }

        internal void ShowWarning(string message)
        {
            responseDisplayControl.ShowWarning(message);
        }

        internal void UpdateToolTip(string message)
        {
            responseDisplayControl.UpdateToolTip(message);
        }

        internal void RefreshDisplayEnables(bool enabled)
        {
            responseDisplayControl.RefreshDisplayEnables(enabled);
        }

        internal void LoadDisplaySettings(Dictionary<string, string> settings)
        {
            // -1 sets every bit, so a missing or unparsable "Display" value turns on all options,
            // and the response control then gets 0xFFFFFF.
            int bits = -1;
            if (settings.ContainsKey("Display"))
            {
                int val;
                if (int.TryParse(settings["Display"], out val))
                {
                    bits = val;
                }
            }
            // The low 24 bits go to the response control and bits 24 to 31 to the biquad control;
            // for example 0x01000005 gives 5 and 1. The right shift is arithmetic, so when bit 31
            // is set the biquad value comes out negative.
            responseDisplayControl.LoadDisplaySettings(bits & ((int)Math.Pow(2, 24) - 1));
            biquadControl.LoadDisplaySettings(((bits & (((int)Math.Pow(2, 8) - 1) << 24)) >> 24));
            responseDisplayControl.LoadCustomAxesSettings(settings);
        }

        internal Dictionary<string, string> DisplaySettings()
        {
            int respons = responseDisplayControl.DisplaySettings();
            int biquad = biquadControl.DisplaySettings();
            // This is the inverse of LoadDisplaySettings, and the response bits must fit in 24
            // bits to stay separable.
            int display = respons + (biquad << 24);
            Dictionary<string, string> customAxesSettings = responseDisplayControl.GetCustomAxesSettings();
            // Dictionary.Add throws if the custom axes settings already hold a "Display" key.
            customAxesSettings.Add("Display", display.ToString());
            return customAxesSettings;
        }

        public void SetDisplayNotifier(Notifier n)
        {
            responseDisplayControl.SetDisplayNotifier(n);
            biquadControl.SetDisplayNotifier(n);
        }

        public CyFILTBiquadControl getChannelControl()
        {
            return biquadControl;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Enter sends a Tab to move focus and is reported as handled, unless the response
            // control says a button has focus, in which case it takes the default path.
            if (keyData == Keys.Enter)
            {
                bool isButtonFocused = CheckFocusOnButton();
                if (!isButtonFocused)
                {
                    SendKeys.Send("{TAB}");
                    return true;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        private bool CheckFocusOnButton()
        {
            return responseDisplayControl.CheckFocusOnButton();
        }

        public void WriteFinalCoefficientsToTextBox(string coefficients)
        {
            biquadControl.WriteFinalCoefficientsToTextBox(coefficients);
        }

        public void ShowGain(double gain)
        {
            biquadControl.ShowGain(gain);
        }

        public void ShowPrimaryFrequency(double frequency)
        {
            biquadControl.ShowPrimaryFrequency(frequency);
        }

        public List<CyCustErr> GetErrors()
        {
            List<CyCustErr> errors = new List<CyCustErr>();

            errors.AddRange(biquadControl.GetErrors());
            errors.AddRange(responseDisplayControl.GetErrors());

            return errors;
        }

        #endregion

        #region Events

        private void responseDisplayControl_Load(object sender, EventArgs e)
        {

        }

        #endregion
    }
}
