/*
 * Models the crystal oscillator clock in the design-wide clock set. Its fourteen settings are
 * keyed property objects: the main constructor creates them with defaults, the copy constructor
 * clones them, and GetDerivedConfigProperties hands them to the base class. Before base loading,
 * stored v0 data is rewritten into the current accuracy keys. The Actual* properties pick either
 * the stored custom value or a value derived from the desired frequency and capacitances.
 * CheckDRCs runs the checks in a fixed order and stops after the first one that records an error
 * with SetError.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
    [DebuggerDisplay("{ToString()}")]
    internal class CyClockInfoXTAL : CyP35ClockInfo, ICyXTALQuery
    {
        #region Constants

        // NOTE: This value must be unique across all clock types.
        //       Only one instance of this value can be created per clock.
        // STRING - not localizable
        private new const string NAME = "XTAL";
        /// <summary>
        /// Internal alias of NAME. It is passed as both name arguments of the defaults and to the
        /// base constructor.
        /// </summary>
        internal new const string pvt_NAME = NAME;

        // NOTE: This value must be unique across all clock types.
        //       Only one instance of this value can be created per clock.
        // STRING - not localizable
        public new const string GUID = "46B167E3-1786-4598-8688-AACCF18668D4";

        /// <summary>
        /// Public default; no member of this class reads it.
        /// </summary>
        public const uint DEFAULT_VREFOUT = 3;

        // Defaults
        const int DEFAULT_FREQ = 24;
        const bool DEFAULT_ENABLE_FAULT_RECOVERY = false;
        const bool DEFAULT_USE_CUSTOM_TIMEOUT = false;
        const bool DEFAULT_ENABLE_AUTOMATIC_GAIN_CONTROL = false;
        const int DEFAULT_CL = 12;
        const int DEFAULT_C0 = 7;
        const bool DEFAULT_USE_OSC_VOLT_PUMPS = false;
        const bool DEFAULT_HALT_ON_ECO_STARTUP_ERROR = true;
        const CyUnit DEFAULT_ACCURACY_UNIT = CyUnit.PPM;
        /// <summary>
        /// Frequencies at or above this value get reference level 3, and lower frequencies get
        /// level 5. The comparison goes through CyBasic.CompareDoubles, so exactly 16 MHz counts as
        /// above.
        /// </summary>
        const double FREQ_THRESHOLD_FOR_REF_LEVEL_MHZ = 16;
        const byte DEFAULT_REF_LEVEL_BELOW_THRESHOLD = 5;
        const byte DEFAULT_REF_LEVEL_ABOVE_THRESHOLD = 3;
        const bool DEFAULT_USE_CUSTOM_REF_LEVELS = false;
        const bool DEFAULT_USE_CUSTOM_AMPIADJ = false;

        /// <summary>
        /// Builds the base-class defaults for this clock: system scope, derived from frequency, and
        /// DEFAULT_FREQ paired with the MHz unit. The clock's placement cannot be selected. It is
        /// static because it is evaluated in the base constructor call, before any instance field
        /// exists.
        /// </summary>
        private static CyP35ClockInfoDefaults CreateDefaults()
        {
            return new CyP35ClockInfoDefaults(
                    pvt_NAME,
                    pvt_NAME,
                    false,
                    CyClockScope.SYSTEM_CLOCK,
                    CyClockDeriveType.DerivedFromFrequency,
                    0,
                    DEFAULT_FREQ,
                    (byte)CyUnit.MHz,
                    String.Empty,
                    String.Empty,
                    0,
                    0,
                    false,
                    false,
                    CyClockPlacement.NotSelectable
                    );
        }
        #endregion

        #region Config Property Keys

        /// <summary>
        /// The obsolete keys are only read while v0 data is fixed up. They are never written back
        /// or enumerated as current properties.
        /// </summary>
        private new const string OBSOLETE_CLK_KEY_PLUS_ACCURACY = "xtal_plus_crystal_acuracy_name";
        private new const string OBSOLETE_CLK_KEY_MINUS_ACCURACY = "xtal_minus_Crystal_acuracy_name";
        private const string OBSOLETE_CLK_KEY_CRYSTAL_CAPACITANCES = "xtal_crystal_capacitances";
        private const string CLK_KEY_CRYSTAL_ACCURACY_UNIT = "xtal_crystal_accuracy_unit";
        private const string CLK_KEY_ENABLE_FAULT_RECOVERY = "xtal_enable_fault_recovery";
        private const string CLK_KEY_USE_OSC_VOLT_PUMPS = "xtal_use_osc_volt_pumps";
        private const string CLK_KEY_USE_CUSTOM_TIMEOUT = "xtal_use_custom_timeout";
        private const string CLK_KEY_HALT_ON_ECO_STARTUP_ERROR = "xtal_halt_on_eco_startup_error";
        private const string CLK_KEY_CUSTOM_TIMEOUT = "xtal_custom_timeout";
        private const string CLK_KEY_REF_LEVEL_CUSTOMIZED = "xtal_ref_level_customized";
        private const string CLK_KEY_AUTOMATIC_GAIN_CONTROL = "xtal_automatic_gain_control";
        private const string CLK_KEY_FEEDBACK_REF_LEVEL = "xtal_feedback_ref_level";
        private const string CLK_KEY_WATCHDOG_REF_LEVEL = "xtal_watchdog_ref_level";
        private const string CLK_KEY_LOAD_CAPACITANCE = "xtal_load_capacitance";
        private const string CLK_KEY_SHUNT_CAPACITANCE = "xtal_shunt_capacitance";
        private const string CLK_KEY_AMPIADJ_CUSTOMIZED = "xtal_ampiadj_customized";
        private const string CLK_KEY_AMPIADJ = "xtal_ampiadj";

        #endregion

        #region Fields

        /// <summary>
        /// Each field pairs a persisted config key with its default value.
        /// InstantiateConfigProperties creates them, or the copy constructor clones them. The
        /// public properties below only forward to their Value.
        /// </summary>
        private CyClockInfoEnumProperty<CyUnit> m_accuracyUnitProp;
        private CyClockInfoBoolProperty m_enableFaultRecoveryProp;
        private CyClockInfoBoolProperty m_useCustomTimeoutProp;
        private CyClockInfoUIntProperty m_customTimeoutUsProp;
        private CyClockInfoBoolProperty m_enableAutomaticGainControlProp;
        private CyClockInfoByteProperty m_feedbackRefLevelProp;
        private CyClockInfoByteProperty m_watchdogRefLevelProp;
        private CyClockInfoBoolProperty m_refLevelCustomizedProp;
        private CyClockInfoDoubleProperty m_loadCapacitanceProp;
        private CyClockInfoDoubleProperty m_shuntCapacitanceProp;
        private CyClockInfoBoolProperty m_useOscillatorVoltPumpsProp;
        private CyClockInfoBoolProperty m_haltOnEcoStartErrorProp;
        private CyClockInfoBoolProperty m_useCustomAMPIADJProp;
        private CyClockInfoByteProperty m_customAMPIADJProp;

        #endregion

        #region Properties

        /// <summary>
        /// 
        /// </summary>
        public CyFrequency MinFrequency
        {
            // Lower bound used by CheckFrequency; a new object is returned on each read.
            get
            {
                return new CyFrequency(4, (byte)CyUnit.MHz);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public CyFrequency MaxFrequency
        {
            // Upper bound used by CheckFrequency. The higher frequency has the shorter period, so
            // in period terms it is the lower limit.
            get
            {
                return new CyFrequency(25, (byte)CyUnit.MHz);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="onlyPersistedProperties"></param>
        /// <returns></returns>
        protected override IEnumerable<ICyClockInfoProperty> GetDerivedConfigProperties(bool onlyPersistedProperties)
        {
            // onlyPersistedProperties is ignored, so all fourteen properties are yielded in both
            // cases. A new property field is only seen by the base class's config handling if it
            // is added to this list.
            yield return m_accuracyUnitProp;
            yield return m_enableFaultRecoveryProp;
            yield return m_useCustomTimeoutProp;
            yield return m_customTimeoutUsProp;
            yield return m_enableAutomaticGainControlProp;
            yield return m_feedbackRefLevelProp;
            yield return m_watchdogRefLevelProp;
            yield return m_refLevelCustomizedProp;
            yield return m_loadCapacitanceProp;
            yield return m_shuntCapacitanceProp;
            yield return m_useOscillatorVoltPumpsProp;
            yield return m_haltOnEcoStartErrorProp;
            yield return m_useCustomAMPIADJProp;
            yield return m_customAMPIADJProp;
        }

        public override bool IsSyncWithMasterClockSettable
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region Construction

        /// <summary>
        /// 
        /// </summary>
        /// <param name="defaultTimeoutUs"></param>
        public CyClockInfoXTAL(uint defaultTimeoutUs) :
            base(GUID, NAME, pvt_NAME, CreateDefaults())
        {
            // InstantiateConfigProperties runs before the timeout argument is applied. At that
            // point DefaultStabilizationTimeUs still returns the 130000 µs field initializer
            // value.
            InstantiateConfigProperties();
            // A zero argument keeps the 130000 µs initializer as the default stabilization
            // timeout.
            if (defaultTimeoutUs > 0) m_defaultStabilizationTimeoutUs = defaultTimeoutUs;
        }

        /// <summary>
        /// Field initializers run before the base constructor, so this value is already set when
        /// InstantiateConfigProperties reads it.
        /// </summary>
        private readonly UInt32 m_defaultStabilizationTimeoutUs = 130000;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="src"></param>
        public CyClockInfoXTAL(CyClockInfoXTAL src) :
            base(src)
        {
            // Each property is rebuilt from the source's property, so edits made through the copy
            // go to new property objects and not to the source's.
            m_accuracyUnitProp = new CyClockInfoEnumProperty<CyUnit>(src.m_accuracyUnitProp);
            m_enableFaultRecoveryProp = new CyClockInfoBoolProperty(src.m_enableFaultRecoveryProp);
            m_useCustomTimeoutProp = new CyClockInfoBoolProperty(src.m_useCustomTimeoutProp);
            m_customTimeoutUsProp = new CyClockInfoUIntProperty(src.m_customTimeoutUsProp);
            m_enableAutomaticGainControlProp = new CyClockInfoBoolProperty(src.m_enableAutomaticGainControlProp);
            m_feedbackRefLevelProp = new CyClockInfoByteProperty(src.m_feedbackRefLevelProp);
            m_watchdogRefLevelProp = new CyClockInfoByteProperty(src.m_watchdogRefLevelProp);
            m_refLevelCustomizedProp = new CyClockInfoBoolProperty(src.m_refLevelCustomizedProp);
            m_loadCapacitanceProp = new CyClockInfoDoubleProperty(src.m_loadCapacitanceProp);
            m_shuntCapacitanceProp = new CyClockInfoDoubleProperty(src.m_shuntCapacitanceProp);
            m_useOscillatorVoltPumpsProp = new CyClockInfoBoolProperty(src.m_useOscillatorVoltPumpsProp);
            m_haltOnEcoStartErrorProp = new CyClockInfoBoolProperty(src.m_haltOnEcoStartErrorProp);
            m_useCustomAMPIADJProp = new CyClockInfoBoolProperty(src.m_useCustomAMPIADJProp);
            m_customAMPIADJProp = new CyClockInfoByteProperty(src.m_customAMPIADJProp);
        }

        /// <summary>
        /// Initializes the CyClockInfoXTAL configuration properties.
        /// </summary>
        private void InstantiateConfigProperties()
        {
            // INT - not localizable due to its use as a hashtable key
            m_accuracyUnitProp = new CyClockInfoEnumProperty<CyUnit>(CLK_KEY_CRYSTAL_ACCURACY_UNIT, DEFAULT_ACCURACY_UNIT);
            // Every key passed here must match the key used when data is stored and in the v0
            // fixup. Otherwise a saved value will not be found on load.
            m_enableFaultRecoveryProp = new CyClockInfoBoolProperty(CLK_KEY_ENABLE_FAULT_RECOVERY, DEFAULT_ENABLE_FAULT_RECOVERY);
            m_useCustomTimeoutProp = new CyClockInfoBoolProperty(CLK_KEY_USE_CUSTOM_TIMEOUT, DEFAULT_USE_CUSTOM_TIMEOUT);
            m_customTimeoutUsProp = new CyClockInfoUIntProperty(CLK_KEY_CUSTOM_TIMEOUT, DefaultStabilizationTimeUs);
            m_enableAutomaticGainControlProp = new CyClockInfoBoolProperty(CLK_KEY_AUTOMATIC_GAIN_CONTROL, DEFAULT_ENABLE_AUTOMATIC_GAIN_CONTROL);
            // Both reference levels start at the level for DEFAULT_FREQ. 24 MHz is at least 16, so
            // both start at 3.
            m_feedbackRefLevelProp = new CyClockInfoByteProperty(CLK_KEY_FEEDBACK_REF_LEVEL, GetRefLevelForFrequencyMHz(DEFAULT_FREQ));
            m_watchdogRefLevelProp = new CyClockInfoByteProperty(CLK_KEY_WATCHDOG_REF_LEVEL, GetRefLevelForFrequencyMHz(DEFAULT_FREQ));
            m_refLevelCustomizedProp = new CyClockInfoBoolProperty(CLK_KEY_REF_LEVEL_CUSTOMIZED, DEFAULT_USE_CUSTOM_REF_LEVELS);
            m_loadCapacitanceProp = new CyClockInfoDoubleProperty(CLK_KEY_LOAD_CAPACITANCE, DEFAULT_CL);
            m_shuntCapacitanceProp = new CyClockInfoDoubleProperty(CLK_KEY_SHUNT_CAPACITANCE, DEFAULT_C0);
            m_useOscillatorVoltPumpsProp = new CyClockInfoBoolProperty(CLK_KEY_USE_OSC_VOLT_PUMPS, DEFAULT_USE_OSC_VOLT_PUMPS);
            m_haltOnEcoStartErrorProp = new CyClockInfoBoolProperty(CLK_KEY_HALT_ON_ECO_STARTUP_ERROR, DEFAULT_HALT_ON_ECO_STARTUP_ERROR);
            m_useCustomAMPIADJProp = new CyClockInfoBoolProperty(CLK_KEY_AMPIADJ_CUSTOMIZED, DEFAULT_USE_CUSTOM_AMPIADJ);
            // Traced: load 12 pF is below 15, and 24 MHz is above 12.9, so the default AMPIADJ is
            // 19.
            m_customAMPIADJProp = new CyClockInfoByteProperty(CLK_KEY_AMPIADJ, GetDefaultAMPIADJ(DEFAULT_FREQ, DEFAULT_C0, DEFAULT_CL)); 
        }

        #endregion

        #region Fixup

        /// <summary>
        /// Fixup dwr data before loading.
        /// </summary>
        /// <param name="dwrVersion">The dwr version.</param>
        /// <param name="model">The model.</param>
        /// <param name="clockConfig">The clock config.</param>
        protected override void FixupDWRDataBeforeLoading(CyClockInfoDWRVersion dwrVersion, CyP35ClockModel model, CyDictionary<string, CyResourceEntry> clockConfig)
        {
            // Only v0 data needs rewriting. Every other version falls through to the base fixup
            // unchanged.
            switch (dwrVersion)
            {
                case CyClockInfoDWRVersion.v0:
                    {
                        // The old plus and minus accuracy values are read through temporary
                        // properties that have 0 as their default.
                        CyClockInfoDoubleProperty plusAccuracyProp = new CyClockInfoDoubleProperty(OBSOLETE_CLK_KEY_PLUS_ACCURACY, 0);
                        plusAccuracyProp.InitValueFromStoredValue(clockConfig);
                        double plusAccuracy = plusAccuracyProp.Value;

                        CyClockInfoDoubleProperty minusAccuracyProp = new CyClockInfoDoubleProperty(OBSOLETE_CLK_KEY_MINUS_ACCURACY, 0);
                        minusAccuracyProp.InitValueFromStoredValue(clockConfig);
                        double minusAccuracy = minusAccuracyProp.Value;

                        CyClockInfoEnumProperty<CyUnit> accuracyUnitProp = new CyClockInfoEnumProperty<CyUnit>(CLK_KEY_CRYSTAL_ACCURACY_UNIT, DEFAULT_ACCURACY_UNIT);
                        accuracyUnitProp.InitValueFromStoredValue(clockConfig);
                        // When the stored unit is PPM, the values are converted to percent,
                        // because the base keys written next hold percent. For example, 50 PPM
                        // becomes 0.005 percent.
                        if (accuracyUnitProp.Value == CyUnit.PPM)
                        {
                            plusAccuracy = CyMath.ConvertPPMToPercent(plusAccuracy);
                            minusAccuracy = CyMath.ConvertPPMToPercent(minusAccuracy);
                        }
                        // The converted values overwrite the base class's current accuracy keys,
                        // which the base loading then reads.
                        clockConfig[CLK_KEY_PLUS_ACC] = new CyResourceEntry(plusAccuracy.ToString());
                        clockConfig[CLK_KEY_MINUS_ACC] = new CyResourceEntry(minusAccuracy.ToString());

                        // Remove the capacitance entries if they were not explicitly sized.
                        CyClockInfoBoolProperty accurateScalingFactorsProp = new CyClockInfoBoolProperty(OBSOLETE_CLK_KEY_CRYSTAL_CAPACITANCES, true);
                        accurateScalingFactorsProp.InitValueFromStoredValue(clockConfig);
                        bool removeCapacitanceEntries = !accurateScalingFactorsProp.Value;
                        if (!removeCapacitanceEntries)
                        {
                            accurateScalingFactorsProp = new CyClockInfoBoolProperty(CLK_KEY_REF_LEVEL_CUSTOMIZED, DEFAULT_USE_CUSTOM_REF_LEVELS);
                            accurateScalingFactorsProp.InitValueFromStoredValue(clockConfig);
                            removeCapacitanceEntries = accurateScalingFactorsProp.Value;
                        }
                        if (removeCapacitanceEntries)
                        {
                            // After removal, the load and shunt capacitance properties are left
                            // with their defaults of 12 and 7 pF.
                            clockConfig.Remove(CLK_KEY_SHUNT_CAPACITANCE);
                            clockConfig.Remove(CLK_KEY_LOAD_CAPACITANCE);
                        }
                    }
                    break;
            }

            // The base fixup always runs after this class's rewrite, for every version.
            base.FixupDWRDataBeforeLoading(dwrVersion, model, clockConfig);
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// For example, 24 MHz gives 3 and 12 MHz gives 5. This is used both for the initial
        /// defaults and for the Actual reference levels.
        /// </summary>
        internal static byte GetRefLevelForFrequencyMHz(double frequencyMHz)
        {
            return (CyBasic.CompareDoubles(frequencyMHz, FREQ_THRESHOLD_FOR_REF_LEVEL_MHZ) >= 0) ?
                DEFAULT_REF_LEVEL_ABOVE_THRESHOLD :
                DEFAULT_REF_LEVEL_BELOW_THRESHOLD;
        }

        /// <summary>
        /// Picks the default AMPIADJ from a table keyed on load capacitance, shunt capacitance and
        /// frequency. Below 15 pF load: up to 7.3 MHz gives 10, up to 12.9 MHz gives 14, and above
        /// that gives 19. At 15 pF or more with a shunt below 3.5 pF: up to 6.9 MHz gives 19,
        /// otherwise 23. With a larger shunt: up to 7.3 MHz gives 14, up to 13.2 MHz gives 19,
        /// otherwise 25. For example, 20 MHz with a 7 pF shunt and an 18 pF load gives 25.
        /// </summary>
        private static byte GetDefaultAMPIADJ(double frequencyMHz, double shuntPF, double loadPF)
        {
            if (CyBasic.CompareDoubles(loadPF, 15.0) < 0)
            {
                if (CyBasic.CompareDoubles(frequencyMHz, 7.3) <= 0)
                    return 10;
                if (CyBasic.CompareDoubles(frequencyMHz, 12.9) <= 0)
                    return 14;
                else
                    return 19;
            }
            else // CL = 15, 18
            {
                if (CyBasic.CompareDoubles(shuntPF, 3.5) < 0)
                    return (byte)(CyBasic.CompareDoubles(frequencyMHz, 6.9) <= 0 ? 19 : 23);
                if (CyBasic.CompareDoubles(frequencyMHz, 7.3) <= 0)
                    return 14;
                if (CyBasic.CompareDoubles(frequencyMHz, 13.2) <= 0)
                    return 19;
                return 25;
            }
        }

        #endregion

        #region Design-wide Resource Parameters
        /// <summary>
        /// These four flags only forward to their persisted properties. No check in this class
        /// reads them, apart from fault recovery and halt-on-error.
        /// </summary>
        public bool EnableFaultRecovery
        {
            get { return m_enableFaultRecoveryProp.Value; }
            set { m_enableFaultRecoveryProp.Value = value; }
        }

        public bool EnableAutomaticGainControl
        {
            get { return m_enableAutomaticGainControlProp.Value; }
            set { m_enableAutomaticGainControlProp.Value = value; }
        }

        public bool EnableOscillatorVoltagePumps
        {
            get { return m_useOscillatorVoltPumpsProp.Value; }
            set { m_useOscillatorVoltPumpsProp.Value = value; }
        }

        public bool HaltOnXTALStartupError
        {
            get { return m_haltOnEcoStartErrorProp.Value; }
            set { m_haltOnEcoStartErrorProp.Value = value; }
        }

        #endregion

        /// <summary>
        /// Capability flags the base clock logic and editor query. This clock can be disabled,
        /// cannot be driven by source-only clocks, and has no configurable placement.
        /// </summary>
        public override bool CanBeDisabled
        {
            get { return true; }
        }

        public override bool CanBeDrivenBySourceOnlyClocks
        {
            get { return false; }
        }

        public override bool CanConfigurePlacement
        {
            get { return false; }
        }

        #region Reference Validation
        public override bool IsValidDesignWideReferenceSelection()
        {
            return true;
        }

        public override bool IsValidNewLocalReferenceSelection()
        {
            return true;
        }

        /// <summary>
        /// Design-wide and new local references are accepted, but selecting an existing local
        /// reference is always rejected.
        /// </summary>
        public override bool IsValidExistingLocalReferenceSelection()
        {
            return false;
        }
        #endregion

        public override bool IsToleranceUsed
        {
            get { return false; }
        }

        /// <summary>
        /// Accuracy is not recalculated. The value the user entered (or the v0 fixup wrote) is kept
        /// and persisted as is.
        /// </summary>
        protected override void UpdateCalculatedAccuracy(CyP35ClockModel model) { }
        protected override bool AccuracyShouldBePersisted { get { return true; } }

        /// <summary>
        /// Clears every solution part, not only the derived ones.
        /// </summary>
        public override void ResetSolution()
        {
            ClearSolution(true, CyClkSolutionParts.All);
        }

        protected override void PerformSolve_v1(CyP35ClockModel model, IEnumerable<CyP35ClockInfo> sortedClocks)
        {
            // The crystal is a source with nothing to divide. The solution is its own
            // DesiredPeriod with a square waveform, and empty strings and 0 fill the other
            // solution fields.
            SetSolution(
                String.Empty,
                String.Empty,
                0,
                DesiredPeriod,
                CyClockWaveform.Square
            );
        }

        protected override void PerformSolve_v2(CyP35ClockModel model, IEnumerable<CyP35ClockInfo> sortedClocks)
        {
            // Both solver versions give the same result.
            PerformSolve_v1(model, sortedClocks);
        }

        /// <summary>
        /// A disabled clock gets no checks. Each check in this file returns true once it has
        /// recorded an error, and the chain stops at the first true, so at most one of them
        /// reports. The watchdog range check runs before the feedback check because, with gain
        /// control on, the feedback minimum is the actual watchdog level.
        /// </summary>
        public override void CheckDRCs(CyP35ClockModel model, CyElabInfo info)
        {
            if (!this.Enabled)
                return;

            if (DRC_XTALLegalFrequency())
                return;

            if (DRC_NotFasterThanDevice(model))
                return;

            if (DRC_IsAutoStartedSrcAutoStarted(model))
                return;

            if (DRC_XTALFaultRecoveryLegal(model))
                return;

            if (DRC_XTALRefLevelsWithinRange(model))
                return;

            DRC_XTALRefLevelsFbGreaterThanWd(model);
        }

        /// <summary>
        /// Goes through the copy constructor, so the editor works on separate property objects.
        /// </summary>
        public override NorleNo.Device.FitLib.DesignWideResources.Clocks.CyClockInfo CloneForEditor()
        {
            CyClockInfoXTAL c = new CyClockInfoXTAL(this);
            return c;
        }

        /// <summary>
        /// The feedback check records its error against the Derived_Source solution part and
        /// returns whether it failed. The list of valid entries is discarded.
        /// </summary>
        private bool DRC_XTALRefLevelsFbGreaterThanWd(CyP35ClockModel model)
        {
            CyDisplayValueErr<byte> err;
            this.GetValidFeedbackEntries(model, out err);
            if (err.IsNotOk)
            {
                this.SetError(err, CyClkSolutionParts.Derived_Source);
            }
            return err.IsNotOk;
        }

        /// <summary>
        /// The same pattern as the feedback check, but for the watchdog level.
        /// </summary>
        private bool DRC_XTALRefLevelsWithinRange(CyP35ClockModel model)
        {
            CyDisplayValueErr<byte> err;
            this.GetValidWatchdogEntries(model, out err);
            if (err.IsNotOk)
            {
                this.SetError(err, CyClkSolutionParts.Derived_Source);
            }
            return err.IsNotOk;
        }

        /// <summary>
        /// Frequency errors are recorded against the frequency, accuracy and period part rather
        /// than the source part.
        /// </summary>
        private bool DRC_XTALLegalFrequency()
        {
            CyErr err = this.CheckFrequency();
            if (err.IsNotOk)
            {
                this.SetError(err, CyClkSolutionParts.Derived_FrequencyAccuracyPeriod);
            }
            return err.IsNotOk;
        }

        /// <summary>
        /// Returns true and records an error only when fault recovery is enabled in a way that
        /// CheckFaultRecoveryValid rejects.
        /// </summary>
        private bool DRC_XTALFaultRecoveryLegal(CyP35ClockModel model)
        {
            CyErr err = this.CheckFaultRecoveryValid(model);
            if (err.IsNotOk)
            {
                this.SetError(err, CyClkSolutionParts.Derived_Source);
            }
            return err.IsNotOk;
        }
        #region Properties
        /// <summary>
        /// The accuracy unit is stored, but in this class only the v0 fixup acts on it.
        /// </summary>
        public CyUnit AccuracyUnit
        {
            get { return m_accuracyUnitProp.Value; }
            set { m_accuracyUnitProp.Value = value; }
        }

        /// <summary>
        /// The flag selects whether ActualStabilizationTimeUs uses CustomStabilizationTimeUs or the
        /// default.
        /// </summary>
        public bool UseCustomStabilizationTimeout
        {
            get { return m_useCustomTimeoutProp.Value; }
            set
            {
                m_useCustomTimeoutProp.Value = value;
            }
        }

        public UInt32 CustomStabilizationTimeUs
        {
            get { return m_customTimeoutUsProp.Value; }
            set { m_customTimeoutUsProp.Value = value; }
        }

        /// <summary>
        /// Set once during construction; not persisted, and not carried over by the copy
        /// constructor.
        /// </summary>
        public UInt32 DefaultStabilizationTimeUs
        {
            get { return m_defaultStabilizationTimeoutUs; }
        }

        /// <summary>
        /// When this is false, the custom feedback and watchdog levels stay stored but are ignored
        /// by the Actual properties.
        /// </summary>
        public bool UseCustomReferenceLevels
        {
            get { return m_refLevelCustomizedProp.Value; }
            set { m_refLevelCustomizedProp.Value = value; }
        }

        public byte CustomFeedbackReferenceLevel
        {
            get { return m_feedbackRefLevelProp.Value; }
            set { m_feedbackRefLevelProp.Value = value; }
        }

        public byte CustomWatchdogReferenceLevel
        {
            get { return m_watchdogRefLevelProp.Value; }
            set { m_watchdogRefLevelProp.Value = value; }
        }

        public double LoadCapacitancePF
        {
            get { return m_loadCapacitanceProp.Value; }
            set { m_loadCapacitanceProp.Value = value; }
        }

        public double ShuntCapacitancePF
        {
            get { return m_shuntCapacitanceProp.Value; }
            set { m_shuntCapacitanceProp.Value = value; }
        }

        /// <summary>
        /// When this is false, CustomAMPIADJ is ignored and ActualAMPIADJ uses the table default.
        /// </summary>
        public bool UseCustomAMPIADJ
        {
            get { return m_useCustomAMPIADJProp.Value; }
            set { m_useCustomAMPIADJProp.Value = value; }
        }

        public byte CustomAMPIADJ
        {
            get { return m_customAMPIADJProp.Value; }
            set { m_customAMPIADJProp.Value = value; }
        }

        #endregion

        /// <summary>
        /// Lazily yields one entry per value of the named register field. The byte is parsed from
        /// the value's name with the prefix removed, and the text is its description with "mV"
        /// removed. For example, a name made of the prefix followed by 3 gives 3. A null lookup, or
        /// a register or field that is not found, yields nothing. A name that is not numeric after
        /// the prefix is removed makes byte.Parse throw while enumerating.
        /// </summary>
        private IEnumerable<CyDisplayValue<byte>> GetAllReferenceLevelEntries(ICyBlockContainer registerLookup,
            string registerName, string registerFieldName, string registerFieldValuePrefix)
        {
            if (registerLookup != null)
            {
                CyRegister reg = registerLookup.GetElementByFullName(registerName) as CyRegister;
                if (reg != null)
                {
                    CyRegField field = reg.GetFieldByName(registerFieldName);
                    if (field != null)
                    {
                        foreach (var fieldValue in field.RegFieldValues)
                        {
                            byte val = byte.Parse(fieldValue.Name.Replace(registerFieldValuePrefix, string.Empty).Trim());
                            string desc = fieldValue.Desc.Replace("mV", string.Empty).Trim();
                            yield return new CyDisplayValue<byte>(val, desc);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every register entry of at least 3 is valid. err checks the actual watchdog level in
        /// three steps: a level with no matching entry is reported as not a register value, a
        /// matching entry below 3 is reported with the minimum, and otherwise it is valid. The list
        /// is returned whatever err holds.
        /// </summary>
        public IEnumerable<CyDisplayValue<byte>> GetValidWatchdogEntries(CyP35ClockModel model, out CyDisplayValueErr<byte> err)
        {
            byte minVal = DEFAULT_REF_LEVEL_ABOVE_THRESHOLD;
            CyDisplayValue<byte> desiredEntry = null;
            List<CyDisplayValue<byte>> validEntries = new List<CyDisplayValue<byte>>();
            foreach (var entry in GetAllReferenceLevelEntries(model.DeviceQuery.SelectedDevice.RegisterMap,
                "FASTCLK_XMHZ_CFG1", "vref_sel_wd", "VREF_SEL_WD_"))
            {
                // An entry can be both skipped as below minimum and still matched as the desired
                // one. That is why the minimum is checked again on desiredEntry afterwards.
                if (entry.Value >= minVal)
                    validEntries.Add(entry);
                if (entry.Value == this.ActualWatchdogReferenceLevel)
                    desiredEntry = entry;
            }
            if (desiredEntry == null)
                err = CyDisplayValueErr<byte>.InvalidValueEntry(null, string.Format(
                    cyp3fit.XtalError_ReferenceLevelNotValidRegistryEntry,
                    "Watchdog", this.ActualWatchdogReferenceLevel));
            else if (desiredEntry.Value >= minVal)
                err = CyDisplayValueErr<byte>.ValidValueEntry(desiredEntry);
            else
                err = CyDisplayValueErr<byte>.InvalidValueEntry(desiredEntry, string.Format(
                    cyp3fit.XtalError_MinWatchdog, minVal));
            return validEntries;
        }

        public IEnumerable<CyDisplayValue<byte>> GetValidFeedbackEntries(CyP35ClockModel model, out CyDisplayValueErr<byte> err)
        {
            // With automatic gain control on, the feedback level may not be below the actual
            // watchdog level. With it off, the minimum is 0, so every entry is valid. For example,
            // with gain control on, watchdog 5 and feedback 3, the feedback check fails with
            // minimum 5.
            byte minVal = this.EnableAutomaticGainControl ? this.ActualWatchdogReferenceLevel : (byte)0;
            CyDisplayValue<byte> desiredEntry = null;
            List<CyDisplayValue<byte>> validEntries = new List<CyDisplayValue<byte>>();
            foreach (var entry in GetAllReferenceLevelEntries(model.DeviceQuery.SelectedDevice.RegisterMap,
                "FASTCLK_XMHZ_CFG1", "vref_sel_fb", "VREF_SEL_FB_"))
            {
                if (entry.Value >= minVal)
                    validEntries.Add(entry);
                if (entry.Value == this.ActualFeedbackReferenceLevel)
                    desiredEntry = entry;
            }
            if (desiredEntry == null)
                err = CyDisplayValueErr<byte>.InvalidValueEntry(null, string.Format(
                    cyp3fit.XtalError_ReferenceLevelNotValidRegistryEntry,
                    "Feedback", this.ActualFeedbackReferenceLevel));
            else if (desiredEntry.Value >= minVal)
                err = CyDisplayValueErr<byte>.ValidValueEntry(desiredEntry);
            else
            {
                // The feedback level is below the watchdog level, so the watchdog result decides
                // the error. If the watchdog level has no register entry, feedback is accepted
                // here. In CheckDRCs, the watchdog check runs first and already stops on that
                // case.
                CyDisplayValueErr<byte> wderr;
                GetValidWatchdogEntries(model, out wderr);
                if (wderr.Entry == null)
                {
                    err = CyDisplayValueErr<byte>.ValidValueEntry(desiredEntry);
                }
                else
                {
                    err = CyDisplayValueErr<byte>.InvalidValueEntry(desiredEntry, string.Format(
                        cyp3fit.XtalError_ReferenceNotHighEnoughForWatchdog, minVal, wderr.Entry.Value));
                }
            }
            return validEntries;
        }

        public CyErr CheckFrequency()
        {
            // Both bounds become periods, so 25 MHz gives the smaller period and 4 MHz the larger.
            // A desired period above the 4 MHz period or below the 25 MHz period is out of range.
            double maxFreqPeriod = this.MaxFrequency.ToPeriodfs();
            double minFreqPeriod = this.MinFrequency.ToPeriodfs();
            //  fs = 1/fp
            //  fp = 1/fs

            // Is this frequency within the absolute bounds?
            if (((minFreqPeriod < this.DesiredPeriod) || (this.DesiredPeriod < maxFreqPeriod)))
            {
                return new CyErr(String.Format(cyp3fit.DWR_Error_XTALIllegalFreqRange, this.MinFrequency, this.MaxFrequency));
            }

            // Add +- 5% ECO accuracy to subrange
            maxFreqPeriod *= 0.95;
            // Traced with P25 and P4 as the bound periods: the limits become 0.95·P25 and 1.05·P4.
            // The desired period is then widened by the minus accuracy and shrunk by the plus
            // accuracy before being compared. For example, at exactly 25 MHz with a plus accuracy
            // of 10 percent, 0.9·P25 is below 0.95·P25, so the tolerance error is returned.
            minFreqPeriod *= 1.05;

            // Account for other clocks
            if (((minFreqPeriod * (1.0 + (this.MinusAccuracyPercent / 100.0))) < this.DesiredPeriod)
                || ((this.DesiredPeriod * (1.0 - (this.PlusAccuracyPercent / 100.0))) < maxFreqPeriod))
            {
                // The message shows the adjusted limits converted back to frequencies, not the 4
                // and 25 MHz bounds.
                return new CyErr(String.Format(cyp3fit.DWR_Error_XTALIllegalFreqTolerance,
                        CyFrequency.PeriodToFreq(minFreqPeriod), CyFrequency.PeriodToFreq(maxFreqPeriod)));
            }

            return CyErr.Ok;
        }

        /// <summary>
        /// Only applies when fault recovery is on. It is an error when the model reports this
        /// crystal's GUID as the source of the clock with the GUID passed here.
        /// </summary>
        public CyErr CheckFaultRecoveryValid(CyP35ClockModel model)
        {
            if (this.EnableFaultRecovery)
            {
                String faultRecoveryClkId = model.GetSourceClockId("CEF43CFB-0213-49b9-B980-2FFAB81C5B47");
                if (faultRecoveryClkId == CyClockInfoXTAL.GUID)
                {
                    return new CyErr(cyp3fit.DWR_Error_XTALIllegalUseOfFaultRecovery);
                }
            }

            return CyErr.Ok;
        }

        /// <summary>
        /// Only applies when halting on startup error is on. It returns a warning when the clock
        /// with the given GUID exists and is not derived from this crystal. If that clock is not
        /// found, the result is Ok. CheckDRCs does not call this method.
        /// </summary>
        public CyErr CheckHaltOnErrorValid(CyP35ClockModel model)
        {
            if (this.HaltOnXTALStartupError)
            {
                CyP35ClockInfo busClock = model.pvt_GetClockById("75C2148C-3656-4d8a-846D-0CAE99AB6FF7");
                if (busClock != null && !busClock.IsDerivedFrom(model, this))
                {
                    return new CyErr(cyp3fit.XtalWarning_HaltOnErrorNotSourcingBusClock);
                }
            }
            return CyErr.Ok;
        }

        /// <summary>
        /// For example, with the custom flag off this is the default (130000 µs unless the
        /// constructor got a non-zero value), whatever is stored as the custom time.
        /// </summary>
        public UInt32 ActualStabilizationTimeUs
        {
            get
            {
                return m_useCustomTimeoutProp.Value ? m_customTimeoutUsProp.Value : DefaultStabilizationTimeUs;
            }
        }

        /// <summary>
        /// Without custom levels, both Actual reference levels come from the desired frequency and
        /// so are always equal. For example, 12 MHz gives 5 for both. These values, not the stored
        /// ones, are what the DRCs check.
        /// </summary>
        public byte ActualWatchdogReferenceLevel
        {
            get
            {
                return m_refLevelCustomizedProp.Value ? m_watchdogRefLevelProp.Value :
                    GetRefLevelForFrequencyMHz(DesiredFrequency.GetFrequencyIn((byte)CyUnit.MHz));
            }
        }

        public byte ActualFeedbackReferenceLevel
        {
            get
            {
                return m_refLevelCustomizedProp.Value ? m_feedbackRefLevelProp.Value :
                    GetRefLevelForFrequencyMHz(DesiredFrequency.GetFrequencyIn((byte)CyUnit.MHz));
            }
        }

        /// <summary>
        /// Without a custom value, the table default follows the current desired frequency and the
        /// stored load and shunt capacitances. So changing any of them changes the result.
        /// </summary>
        public byte ActualAMPIADJ
        {
            get
            {
                return (m_useCustomAMPIADJProp.Value ?
                    m_customAMPIADJProp.Value :
                    GetDefaultAMPIADJ(DesiredFrequency.GetFrequencyIn((byte)CyUnit.MHz), this.ShuntCapacitancePF, this.LoadCapacitancePF));
            }
        }
    }
}
