using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    /// <summary>
    /// Capacitance for new clock in FF
    /// </summary>
    internal class CyM0S8ClockInfoBle2ECO : CyM0S8ClockInfoECO
    {
        #region const data
        /// <summary>
        /// Keys under which the trim and the undivided frequency are stored in the clock config
        /// dictionary.
        /// </summary>
        private const string CLK_KEY_CAPTRIM = "captrim";
        private const string CLK_KEY_UNDIVIDED_FREQ_MHZ = "undivided_freq_mhz";

        /// <summary>
        /// Capacitance TrimMin
        /// </summary>
        public const int MIN_CAPTRIM = 7500; // fF
        /// <summary>
        /// Capacitance TrimMax
        /// </summary>
        public const int MAX_CAPTRIM = 26625; // fF

        /// <summary>
        /// The static list of frequencies (in MHz) currently supported. And only these frequencies
        /// can be derived from the main clock
        /// </summary>
        private readonly uint[] LegalFrequenciesBLE2 = { 16u, 32u };

        #endregion const data

        #region members

        /// <summary>
        /// Default trim of 17025 fF lies inside MIN_CAPTRIM..MAX_CAPTRIM, so a fresh clock passes
        /// DRC_CapRange.
        /// </summary>
        private CyClockInfoUIntProperty m_capTrim = new CyClockInfoUIntProperty(CLK_KEY_CAPTRIM, 17025u);

        /// <summary>
        /// Default of 16 MHz is one of LegalFrequenciesBLE2, so a fresh clock passes
        /// DRC_LegalDesiredFreq.
        /// </summary>
        private CyClockInfoUIntProperty m_undividedFrequencyMhz =
            new CyClockInfoUIntProperty(CLK_KEY_UNDIVIDED_FREQ_MHZ, 16);

        private static readonly CyClockInfoDefaults DEFAULTS = new CyClockInfoDefaults(
            NAME, NAME, true, CyClockScope.GLOBAL, CyClockDeriveType.DISCRETE,
            1u, 16, 6, string.Empty, string.Empty, 0, 0, false);

        #endregion members

        /// <summary>
        /// Constructor. Initial config is empty - use default values
        /// </summary>
        public CyM0S8ClockInfoBle2ECO(bool isAvailableAsRoutedClock) :
            base(isAvailableAsRoutedClock, DEFAULTS)
        {
        }

        /// <summary>
        /// Constructor. Initialize from the stored values
        /// </summary>
        /// <param name="config">The dictionary of config parameters</param>
        public CyM0S8ClockInfoBle2ECO(bool isAvailableAsRoutedClock, CyDictionary<string, CyResourceEntry> config)
            : base(isAvailableAsRoutedClock, config, DEFAULTS)
        {
            // A stored divider of 0 is raised to 1 so the solved period is the undivided frequency
            // and DRC_LegalDesiredDividers sees a real divider.
            if (Divider == 0)
            {
                Divider = 1;
            }
            // Reads the BLE-specific values after the base has loaded the shared ones; a key
            // absent from config keeps the default.
            m_undividedFrequencyMhz.InitValueFromStoredValue(config);
            m_capTrim.InitValueFromStoredValue(config);
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        private CyM0S8ClockInfoBle2ECO(CyM0S8ClockInfoBle2ECO src)
            : base(src)
        {
            // The same divider floor of 1 applies to copies for the editor.
            if (Divider == 0)
            {
                Divider = 1;
            }
            // Fresh property objects, so edits to the copy do not write back into the source
            // clock.
            m_undividedFrequencyMhz = new CyClockInfoUIntProperty(src.m_undividedFrequencyMhz);
            m_capTrim = new CyClockInfoUIntProperty(src.m_capTrim);
        }

        #region properties


        /// <summary>
        /// Returns a list of properties associated with the clock info model.
        /// </summary>
        protected override IEnumerable<ICyClockInfoProperty> ConfigProperties
        {
            get
            {
                // The base properties come first, then the BLE-specific ones, so all of them are
                // saved and restored together.
                return new List<ICyClockInfoProperty>(base.ConfigProperties)
                {
                    m_undividedFrequencyMhz,
                    m_accuracyDisplayUnit,
                    m_capTrim
                };
            }
        }

        /// <summary>
        /// Returns a list of frequencies that are legal for this clock.  This does not take into account
        /// other clock configurations and supported solutions.
        ///
        /// This is used by the Design Wide Resources editor to display this list in UI.
        /// </summary>
        public IList<uint> LegalFrequencies { get { return LegalFrequenciesBLE2;} }

        /// <summary>
        /// Returns a list of dividers that are legal for this clock.  This does not take into account
        /// other clock configurations and supported solutions.
        ///
        /// This is used by the Design Wide Resources editor to display this list in UI.
        /// </summary>
        public IList<uint> LegalDividers { get { return LegalDividersBLE; } }

        /// <summary>
        /// The ECO frequency in MHz
        /// </summary>
        public uint UndividedFrequencyMhz { get { return m_undividedFrequencyMhz.Value; } set { m_undividedFrequencyMhz.Value = value; } }

        /// <summary>
        /// Capacitance trim in fF
        /// </summary>
        public uint CapacitanceTrim { get { return m_capTrim.Value; } protected set { m_capTrim.Value = value; } }

        #endregion properties

        #region Clock Check Methods

        /// <summary>
        /// Checks if the config of this clock represented is OK.  If the checks fail, adds a clock level
        /// DRC to the hobtor clock model.
        /// </summary>
        /// <param name="model">The clock model to check DRCs for.</param>
        /// <param name="info">Elaboration information</param>
        protected override void CheckDRCs(CyHobtoClockModel model, CyElabInfo info)
        {
            if (Enabled)
            {
                // The frequency is checked first and stops the checks on failure. The divider is
                // only checked when the frequency is legal. The capacitance range is only checked
                // when both are legal, so at most one error is reported.
                if (DRC_LegalDesiredFreq(model) || DRC_LegalDesiredDividers(model))
                {
                    return;
                }
                DRC_CapRange(model);
            }
            else
            {
                // A disabled ECO still raises an error if the BLE block needs it.
                DRC_DisabledClockNeededForBlockUse(model, info, NAME, CySystemComponents.Set.BLE, "BLE");
            }
        }


        /// <summary>
        /// Reports an error and clears the whole solution when the trim is outside 7500..26625 fF.
        /// The message shows the limits in pF, for example 7.5 and 26.625.
        /// </summary>
        private bool DRC_CapRange(CyHobtoClockModel model)
        {
            bool result = false;
            if ((CapacitanceTrim < MIN_CAPTRIM) || (CapacitanceTrim > MAX_CAPTRIM))
            {
                model.AddClockLevelError(this, string.Format(cyp3fit.DRC_EcoCapTrimRange,
                    ((double)MIN_CAPTRIM)/1000, ((double)MAX_CAPTRIM)/1000));
                ClearSolution(CyClkSolutionParts.All);
                result |= true;
            }
            return result;
        }

        /// <summary>
        /// Checks that the ECO frequency is legal
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private bool DRC_LegalDesiredFreq(CyHobtoClockModel model)
        {
            string freqsString;
            // Only the exact values in LegalFrequenciesBLE2 (16 or 32 MHz) pass.
            if (!LegalFrequencies.Contains(UndividedFrequencyMhz))
            {
                //  Frequency isn't in the list of supported values - error!
                freqsString = string.Join(",", LegalFrequencies);
                model.AddClockLevelError(this, string.Format(cyp3fit.DRC_ECOIllegalFreqBLE, freqsString));
                ClearSolution(CyClkSolutionParts.All);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks that the Divider is legal
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private bool DRC_LegalDesiredDividers(CyHobtoClockModel model)
        {
            if (!LegalDividers.Contains(Divider))
            {
                //  Divider isn't in the list of supported values - error!
                model.AddClockLevelError(this, string.Format(cyp3fit.DRC_IllegalClockDivider,
                    DisplayName, Divider, 1));
                // Only the divider part of the solution is cleared here, unlike the frequency and
                // capacitance checks, which clear everything.
                ClearSolution(CyClkSolutionParts.Divider);
                return true;
            }
            return false;
        }

        #endregion Clock Check Methods

        protected override void PerformSolve(ICyClockModel model)
        {
            // The frequency is divided in whole MHz before it is turned into a period. For
            // example, 32 MHz with divider 2 gives 16 MHz, or 62.5 ns. A divider of 0 uses the
            // undivided frequency.
            double period = Divider != 0
                ? CyFrequency.FreqToPeriod((double)(UndividedFrequencyMhz / Divider), (byte) CyFrequencyUnits.MHZ)
                : CyFrequency.FreqToPeriod(UndividedFrequencyMhz, (byte) CyFrequencyUnits.MHZ);
            // The desired period follows the solved one, so this clock always reports what it
            // derives rather than a user-entered period.
            SetSolution(SrcClkID, SrcClkName, Divider, period, CyClockWaveform.DutyCycle);
            DesiredPeriod = period;

        }

        /// <summary>
        /// Configure the ECO clock
        /// </summary>
        /// <param name="freq"></param>
        /// <param name="divider"></param>
        /// <param name="capTrim"></param>
        /// <param name="enabled"></param>
        public void Configure(uint freq, uint divider, uint capTrim, bool enabled)
        {
            // Sets the fields in order without validating them; range errors only show up at the
            // next DRC pass.
            Enabled = enabled;
            UndividedFrequencyMhz = freq;
            Divider = divider;
            CapacitanceTrim = capTrim;
        }

        /// <summary>
        /// Compares this clock to the specified clock to see if any properties are
        /// different.  This is used in Clock DWR to determine if settings have changed
        /// and that we need to allow the user to apply their changes.
        /// </summary>
        /// <param name="clk">The clock to compare properties to</param>
        /// <returns>true if there was a property change; otherwise false.</returns>
        public override bool DidDWREditorChange(CyClockInfo clk)
        {
            // The cast requires the other clock to be of the same type.
            CyM0S8ClockInfoBle2ECO ecoClock = (CyM0S8ClockInfoBle2ECO)clk;

            bool result = CyBasic.DoubleEquals(DesiredPeriod, ecoClock.DesiredPeriod) &&
                UndividedFrequencyMhz == ecoClock.UndividedFrequencyMhz &&
                Divider == ecoClock.Divider &&
                CapacitanceTrim == ecoClock.CapacitanceTrim &&
                Enabled == ecoClock.Enabled;

            // Returns true when any compared field differs.
            return !result;
        }

        /// <summary>
        /// Clones this object for the PSoC4 clock editor
        /// </summary>
        public override CyClockInfo CloneForEditor()
        {
            return new CyM0S8ClockInfoBle2ECO(this);
        }

        /// <summary>
        /// Converts a capacitance in fF into the trim register value as capFf/75 − 100. For
        /// example, 17025 fF gives 227 − 100 = 127. The legal range of 7500..26625 fF maps exactly
        /// onto 0..255.
        /// </summary>
        public static byte GetCapTrimRegValue(uint capFf)
        {
            return (byte)((capFf/75) - 100);
        }

    }
}
