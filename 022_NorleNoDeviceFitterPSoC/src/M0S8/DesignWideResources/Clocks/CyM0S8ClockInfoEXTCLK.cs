/*
 * Models an external clock input for the M0S8 clock tree. It records the port and pin that carry
 * the signal, the desired frequency with its plus and minus accuracy, and the unit used to display
 * that accuracy. Construction starts from the given default pad, or from a stored configuration
 * that can override the pad. The editor works on a copy made by CloneForEditor, fills it through
 * Configure and compares it with DidDWREditorChange. When the clock is enabled, CheckDRCs checks
 * the frequency range and the pin assignment; solving takes the desired period as the actual one,
 * and accuracy stays as the user set it.
 */
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Common.Db.GarreTec;
using System.Collections.Generic;
using NorleNo.Common.Base;
using System.Globalization;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    class CyM0S8ClockInfoEXTCLK : CyHobtoClockInfo
    {
        public const string GUID = "1EB9C57A-B1AC-449a-92B8-1EB82F7A8FE5";
        internal const string NAME = "ExtClk";
        public const string CLK_KEY_PORT_NUMBER = "port_number";
        public const string CLK_KEY_PORT_OFFSET = "port_offset";
        public const string CLK_KEY_ACCURACY_DISP_UNIT = "accuracy_display_unit";

        // SRSS only parameters
        private const uint MIN_FREQUENCY = 1;         // 1 MHz

        /// <summary>
        /// Maximum supported frequency expressed in MHz
        /// </summary>
        private const uint MAX_FREQUENCY_SRSS = 48;    

        /// <summary>
        /// Reported through IsValidExistingLocalClkSrc; each constructor sets it once, and the copy
        /// constructor takes it from the source.
        /// </summary>
        readonly bool IsAvailableAsRoutedClock;

        private CyClockInfoIntProperty m_portNumber;
        private CyClockInfoIntProperty m_portOffset;

        /// <summary>
        /// The default frequency depends on the SRSS variant: 48 / 3 = 16 MHz for SRSS-Lite and 48
        /// / 2 = 24 MHz otherwise. Both divisions are exact in integer arithmetic before the result
        /// becomes a double.
        /// </summary>
        private static CyClockInfoDefaults CreateDefaults(bool isSrssLite)
        {
            double defaultFreq = isSrssLite ? MAX_FREQUENCY_SRSS / 3 : MAX_FREQUENCY_SRSS / 2;
            return new CyClockInfoDefaults(NAME, NAME,
                false,
                CyClockScope.CY_CLK_SCOPE_GLOBAL,
                CyClockDeriveType.SYSTEM,
                0, defaultFreq, 6, string.Empty, string.Empty, 0, 0, false);
        }

        /// <summary>
        /// Starts as kHz. The field initializer creates it, so it already exists when either
        /// constructor body runs, and the config constructor can then overwrite it.
        /// </summary>
        private CyClockInfoIntProperty m_accuracyDisplayUnit = new CyClockInfoIntProperty(CLK_KEY_ACCURACY_DISP_UNIT, (int)CyUnit.KHZ);

        public CyM0S8ClockInfoEXTCLK(CyPad defaultPad, bool isSRSSLite, bool isAvailableAsRoutedClock)
            : base(GUID, NAME, NAME, 0, 0, CreateDefaults(isSRSSLite))
        {
            IsAvailableAsRoutedClock = isAvailableAsRoutedClock;

            Init(defaultPad);
        }

        public CyM0S8ClockInfoEXTCLK(CyPad defaultPad, bool isSRSSLite, bool isAvailableAsRoutedClock, CyDictionary<string, CyResourceEntry> config)
            : base(GUID, config, CreateDefaults(isSRSSLite))
        {
            IsAvailableAsRoutedClock = isAvailableAsRoutedClock;

            // Init must run before the stored values are read, because Init creates the port
            // property objects that InitValueFromStoredValue fills.
            Init(defaultPad);

            // This is critical because the model may change the assignment of the EXTCLK
            // port/pin from the default (which is the EXTCLK in the device)
            m_portNumber.InitValueFromStoredValue(config);
            m_portOffset.InitValueFromStoredValue(config);
            m_accuracyDisplayUnit.InitValueFromStoredValue(config);
        }

        /// <summary>
        /// Copy constructor used by CloneForEditor. Each property gets a new object, so edits made
        /// on the copy do not reach the source's property objects.
        /// </summary>
        CyM0S8ClockInfoEXTCLK(CyM0S8ClockInfoEXTCLK src)
            : base(src)
        {
            IsAvailableAsRoutedClock = src.IsAvailableAsRoutedClock;
            m_portNumber = new CyClockInfoIntProperty(src.m_portNumber);
            m_portOffset = new CyClockInfoIntProperty(src.m_portOffset);
            m_accuracyDisplayUnit = new CyClockInfoIntProperty(src.m_accuracyDisplayUnit);
        }

        /// <summary>
        /// Uses the pad's port and pin as defaults. A null pad gives -1 for both, and that value
        /// reaches the pin-assignment DRC unless stored config or Configure replaces it.
        /// </summary>
        private void Init(CyPad defaultPad)
        {
            if (defaultPad != null)
            {
                m_portNumber = new CyClockInfoIntProperty(CLK_KEY_PORT_NUMBER, defaultPad.Port);
                m_portOffset = new CyClockInfoIntProperty(CLK_KEY_PORT_OFFSET, defaultPad.PortPin);
            }
            else
            {
                m_portNumber = new CyClockInfoIntProperty(CLK_KEY_PORT_NUMBER, -1);
                m_portOffset = new CyClockInfoIntProperty(CLK_KEY_PORT_OFFSET, -1);
            }
        }

        public override bool IsValidExistingLocalClkSrc
        {
            get { return IsAvailableAsRoutedClock; }
        }

        protected override IEnumerable<ICyClockInfoProperty> ConfigProperties
        {
            // Appends the three EXTCLK properties to the base list. A new property field has to be
            // added here and in the copy constructor to be handled alongside the base properties.
            get { return new List<ICyClockInfoProperty>(base.ConfigProperties) { m_portNumber, m_portOffset, m_accuracyDisplayUnit }; }
        }

        public int PortNumber
        {
            get { return m_portNumber.Value; }
            set { m_portNumber.Value = value; }
        }

        public int PortOffset
        {
            get { return m_portOffset.Value; }
            set { m_portOffset.Value = value; }
        }

        protected override void CheckDRCs(CyHobtoClockModel model, CyElabInfo info)
        {
            // A disabled external clock skips all checks.
            if (Enabled)
            {
                // Both checks run, so a frequency error does not stop the pin check. The cast
                // requires the model to be the M0S8 clock model.
                DRC_LegalDesiredFreq((CyM0S8ClockModel)model);
                DRC_LegalPinAssignment(model);
            }
        }

        /// <summary>
        /// Returns true after reporting an error and clearing the source solution, when the desired
        /// period range widened by the accuracy percentages falls outside the allowed band.
        /// </summary>
        private bool DRC_LegalDesiredFreq(CyM0S8ClockModel model)
        {
            double pllMax = MAX_FREQUENCY_SRSS;
            const double minAccuracyPercent = 0.96;
            const double maxAccuracyPercent = 1.04;

            // SRSS-Lite parts may cap the limit at 16 MHz. The cap is read from the CPU subsystem
            // IP block: version 2 if the device has it, otherwise version 3.
            bool useSRSSLite = model.IsSRSSLite;
            if (useSRSSLite)
            {
                // pick up special 16-MHz max freq
                var ipInfo = model.DeviceQuery.SelectedDevice.IpBlocks;

                // small risk: ipInfo could be either version before or after SF2
                var cpuussInfo = ipInfo.GetIPBlockInfo("m0s8cpussv2");
                if (cpuussInfo.HwCount == 0)
                {
                    cpuussInfo = ipInfo.GetIPBlockInfo("m0s8cpussv3");
                }

                var sMax16 = cpuussInfo.GetParameterValueDie(0, "MAX_16_MHZ") ?? "";
                int iMax16;
                // NumberStyles.None accepts digits only, so a missing value, a sign or whitespace
                // fails to parse and leaves the limit at 48 MHz. Any non-zero integer lowers it to
                // 16 MHz.
                if (int.TryParse(sMax16, NumberStyles.None, CultureInfo.InvariantCulture, out iMax16) && 0 != iMax16)
                {
                    pllMax = 16;
                }
            }

            // The shortest allowed period is that of the limit plus 4%: 48 * 1.04 = 49.92 MHz, or
            // 16.64 MHz under the 16 MHz cap. The longest allowed period is that of 0.96 MHz,
            // which is the 1 MHz minimum less 4%.
            double maxPeriodNs = CyFrequency.FreqToPeriod(pllMax * maxAccuracyPercent, CyFrequency.MHZ_UNIT);
            double minPeriodNs_Observed = CyFrequency.FreqToPeriod(minAccuracyPercent, CyFrequency.MHZ_UNIT);
            var range = new CyClkRange(DesiredPeriod, MinusAccuracyPercent, PlusAccuracyPercent);
            // Fails if the shortest period in the accuracy range is below the shortest allowed
            // period, or if its longest period is above the longest allowed one.
            if ((CyBasic.CompareDoubles(range.MinPeriod, maxPeriodNs) < 0)
                || (CyBasic.CompareDoubles(range.MaxPeriod, minPeriodNs_Observed) > 0))
            {
                model.AddClockLevelError(this, string.Format(cyp3fit.DRC_EXTCLKIllegalFreq, range, MIN_FREQUENCY, pllMax, 4.0));
                ClearSolution(CyClkSolutionParts.SOURCEDATA);
                return true;
            }

            return false;
        }

        private bool DRC_LegalPinAssignment(CyHobtoClockModel model)
        {
            return CyHobtoEXTCLK.DRC_LegalPinAssignment(model, this, this.PortNumber, this.PortOffset);
        }

        public override void ResetSolution()
        {
            ClearSolution(CyClkSolutionParts.SOURCEDATA);
        }

        protected override void PerformSolve(ICyClockModel model)
        {
            // There is no source or divider to search for: the actual period is the desired
            // period, with a rising waveform.
            SetSolution(string.Empty, string.Empty, 0, DesiredPeriod, CyClockWaveform.Rising);
        }

        protected override void UpdateCalculatedAccuracy(ICyClockModel model)
        {
            // Always updated to user's value, by design.
        }

        public CyUnit AccuracyDisplayUnit
        {
            get { return (CyUnit)m_accuracyDisplayUnit.Value; }
            protected set { m_accuracyDisplayUnit.Value = (int)value; }
        }

        public void Configure(CyFrequency freq, int portNumber, int portOffset, CyAccuracyData accuracy, bool enabled)
        {
            // The frequency is normalized to Hz before conversion, so the stored period does not
            // depend on the unit freq was given in.
            DesiredPeriod = CyFrequency.FreqToPeriod(freq.GetFrequencyIn(CyFrequency.HZ_UNIT), CyFrequency.HZ_UNIT);
            PortNumber = portNumber;
            PortOffset = portOffset;
            PlusAccuracyPercent = accuracy.PlusAccuracyPercent;
            MinusAccuracyPercent = accuracy.MinusAccuracyPercent;
            AccuracyDisplayUnit = accuracy.DisplayUnit;
            Enabled = enabled;
        }

        /// <summary>
        /// Returns true if any edited value differs. Doubles are compared through DoubleEquals
        /// rather than ==. The cast throws if clk is another clock type.
        /// </summary>
        public override bool DidDWREditorChange(CyClockInfo clk)
        {
            var extclk = (CyM0S8ClockInfoEXTCLK)clk;
            bool ret = CyBasic.DoubleEquals(DesiredPeriod, extclk.DesiredPeriod)
                && PortNumber == extclk.PortNumber
                && PortOffset == extclk.PortOffset
                && CyBasic.DoubleEquals(PlusAccuracyPercent, extclk.PlusAccuracyPercent)
                && CyBasic.DoubleEquals(MinusAccuracyPercent, extclk.MinusAccuracyPercent)
                && AccuracyDisplayUnit == extclk.AccuracyDisplayUnit
                && Enabled == extclk.Enabled;
            return !ret;
        }

        public override CyClockInfo CloneForEditor()
        {
            return new CyM0S8ClockInfoEXTCLK(this);
        }
    }
}
