/*
 * Models a watch crystal oscillator clock with no source clock. Its editor-set values are
 * accuracy, accuracy display unit, enabled state, power mode and bypass, and all except accuracy
 * and enabled are stored as config properties. An instance internal to the BLE block uses a
 * separate set of defaults. On parts without low-power support, high power is forced on at
 * construction, and the HighPower setter ignores changes afterwards. Solving publishes the desired
 * period unchanged; accuracy comes only from Configure or the constructor, because
 * UpdateCalculatedAccuracy does nothing.
 */
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    internal class CyM0S8ClockInfoWCO : CyHobtoClockInfo
    {
        public const string GUID = "238B4C77-851C-44d4-8040-C396F09E3440";
        internal const string NAME = "WCO";
        private const string CLK_KEY_ACCURACY_DISP_UNIT = "accuracy_display_unit";
        private const string CLK_KEY_POWER_MODE = "power_mode";
        private const string CLK_KEY_CLOCK_PORT = "single_ended";

        private static readonly CyClockInfoDefaults DEFAULTS = new CyClockInfoDefaults(
            NAME,
            NAME,
            false,
            CyClockScope.Global,

            // Default power up frequency
            CyClockDeriveType.PredefinedFrequencyInMhz,

            0U, 32768,

            0,

            string.Empty,
            string.Empty,
            0.0,
            0.0,
            false
            );

        /// <summary>
        /// Differs from DEFAULTS only in the third argument, true instead of false.
        /// </summary>
        private static readonly CyClockInfoDefaults DEFAULTS_BLE = new CyClockInfoDefaults(
            NAME,
            NAME,
            true,
            CyClockScope.Global,

            // Default power up frequency
            CyClockDeriveType.PredefinedFrequencyInMhz,

            0U, 32768,

            0,

            string.Empty,
            string.Empty,
            0.0,
            0.0,
            false
            );

        private readonly bool m_supportsLowPower;
        /// <summary>
        /// Not readonly, but it is assigned only in the constructors.
        /// </summary>
        private bool m_isInternalToBleBlock;

        /// <summary>
        /// The bypass flag is stored under the key "single_ended", so saved configs use that key
        /// for Bypass.
        /// </summary>
        private CyClockInfoIntProperty m_accuracyDisplayUnit = new CyClockInfoIntProperty(CLK_KEY_ACCURACY_DISP_UNIT, 0);
        private CyClockInfoBoolProperty m_bypass = new CyClockInfoBoolProperty(CLK_KEY_CLOCK_PORT, false);
        private CyClockInfoBoolProperty m_highPower = new CyClockInfoBoolProperty(CLK_KEY_POWER_MODE, false);

        /// <summary>
        /// Both accuracy sides start at 0.015. The BLE flag selects which defaults the base
        /// receives.
        /// </summary>
        public CyM0S8ClockInfoWCO(bool isInternalToBleBlock, bool supportsLowPower)
            : base(GUID, NAME, NAME, 0.015, 0.015, isInternalToBleBlock ? DEFAULTS_BLE : DEFAULTS)
        {
            m_isInternalToBleBlock = isInternalToBleBlock;
            m_supportsLowPower = supportsLowPower;

            // Without low-power support, high power is set here directly, because the HighPower
            // setter would ignore the assignment.
            if (!m_supportsLowPower)
            {
                m_highPower.Value = true;
            }
        }

        public CyM0S8ClockInfoWCO(bool isInternalToBleBlock, bool supportsLowPower, CyDictionary<string, CyResourceEntry> config)
            : base(GUID, config, isInternalToBleBlock ? DEFAULTS_BLE : DEFAULTS)
        {
            m_isInternalToBleBlock = isInternalToBleBlock;

            // The stored power mode is read only when low power is supported. Otherwise any stored
            // value is ignored and high power is forced true.
            if (supportsLowPower)
            {
                m_highPower.InitValueFromStoredValue(config);
            }
            else
            {
                m_highPower.Value = true;
            }
            
            m_bypass.InitValueFromStoredValue(config);
            m_accuracyDisplayUnit.InitValueFromStoredValue(config);
            m_supportsLowPower = supportsLowPower;
        }

        /// <summary>
        /// Has no access modifier, so it is private; CloneForEditor uses it to create editor copies
        /// with their own property objects.
        /// </summary>
        CyM0S8ClockInfoWCO(CyM0S8ClockInfoWCO src)
            : base(src)
        {
            m_isInternalToBleBlock = src.m_isInternalToBleBlock;
            m_highPower = new CyClockInfoBoolProperty(src.m_highPower);
            m_bypass = new CyClockInfoBoolProperty(src.m_bypass);
            m_accuracyDisplayUnit = new CyClockInfoIntProperty(src.m_accuracyDisplayUnit);
            m_supportsLowPower = src.m_supportsLowPower;
        }

		internal bool IsInternalToBleBlock
		{
			get { return m_isInternalToBleBlock; }
		}

        /// <summary>
        /// Stored as an int property and cast to and from CyUnit on each access.
        /// </summary>
        public CyUnit AccuracyDisplayUnit
        {
            get { return (CyUnit)m_accuracyDisplayUnit.Value; }
            protected set { m_accuracyDisplayUnit.Value = (int)value; }
        }

        public bool HighPower
        {
            get { return m_highPower.Value; }
            // On parts without low-power support, assignments are silently dropped, so HighPower
            // stays true.
            private set
            {
                if (m_supportsLowPower)
                {
                    m_highPower.Value = value;
                }
            }
        }

        public bool Bypass
        {
            get { return m_bypass.Value; }
            protected set { m_bypass.Value = value; }
        }

        public bool SupportsLowPowerMode
        {
            get { return m_supportsLowPower; }
        }

        protected override void CheckDRCs(CyHobtoClockModel model, CyElabInfo info)
        {
        }

        #region Solving

        public override void ResetSolution()
        {
            ClearSolution(CyClkSolutionParts.Source);
        }

        protected override void PerformSolve(ICyClockModel model)
        {
            SetSolution(string.Empty, string.Empty, 0, DesiredPeriod, CyClockWaveform.SquareWave);
        }

        protected override void UpdateCalculatedAccuracy(ICyClockModel model)
        {
            //internal clock script doesn't calculate accuracy due to WCO/ECO bypass logic, tiering up accuracy to DWR - keep the clock code
            // independant of this so it can eventually be generated as a conf file. (not being genned currently, needs collateral updates)
        }
        #endregion

        #region Configuration

        /// <summary>
        /// HighPower is assigned like the others but may be ignored by its setter, so the value
        /// passed in does not always take effect.
        /// </summary>
        internal void Configure(CyAccuracyData accuracy, bool enabled, bool highPower, bool bypass)
        {
            Enabled = enabled;
            PlusAccuracyPercent = accuracy.PlusAccuracyPercent;
            MinusAccuracyPercent = accuracy.MinusAccuracyPercent;
            AccuracyDisplayUnit = accuracy.DisplayUnit;
            HighPower = highPower;
            Bypass = bypass;
        }

        /// <summary>
        /// The cast throws InvalidCastException if clk is not a WCO. All six editor-set values are
        /// compared, with DoubleEquals used for the accuracy percentages.
        /// </summary>
        public override bool DidDWREditorChange(CyClockInfo clk)
        {
            CyM0S8ClockInfoWCO clkInfo = (CyM0S8ClockInfoWCO)clk;
            bool equal = CyBasic.DoubleEquals(PlusAccuracyPercent, clkInfo.PlusAccuracyPercent)
                        && CyBasic.DoubleEquals(MinusAccuracyPercent, clkInfo.MinusAccuracyPercent)
                        && AccuracyDisplayUnit == clkInfo.AccuracyDisplayUnit
                        && Enabled == clkInfo.Enabled
                        && HighPower == clkInfo.HighPower
                        && Bypass == clkInfo.Bypass;

            return !equal;
        }

        public override CyClockInfo CloneForEditor()
        {
            return new CyM0S8ClockInfoWCO(this);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Unlike the PLL, the WCO's own three properties come before the base properties.
        /// </summary>
        protected override IEnumerable<ICyClockInfoProperty> ConfigProperties
        {
            get
            {
                yield return m_highPower;
                yield return m_bypass;
                yield return m_accuracyDisplayUnit;
                foreach (ICyClockInfoProperty prop in GetBaseConfigProperties())
                {
                    yield return prop;
                }
            }
        }

        /// <summary>
        /// Wraps base.ConfigProperties in an ordinary method so the iterator above can reach the
        /// base implementation through a plain call.
        /// </summary>
        private IEnumerable<ICyClockInfoProperty> GetBaseConfigProperties()
        {
            return base.ConfigProperties;
        }

        #endregion
    }
}
