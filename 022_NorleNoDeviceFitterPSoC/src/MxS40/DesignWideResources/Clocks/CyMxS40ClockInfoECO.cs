/*
 * Models the ECO clock for the MxS40 fitter: it stores the crystal's load capacitance, shunt
 * capacitance, ESR, drive level and accuracy display unit alongside the base clock settings, and
 * checks them with design rules. The stored-config constructor fills the five properties from the
 * config dictionary, and ConfigProperties hands the same objects back to the base class. When the
 * clock is enabled, CheckDRCs first checks that the desired frequency is in range and then checks
 * that trim values can be computed. ComputeTrimValues derives the register trims from the
 * frequency and crystal parameters. PerformSolve sets the solution period to the desired period
 * with no routing.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    class CyMxS40ClockInfoECO : CyMxS40ClockInfo
    {
        /// <summary>
        /// Base defaults for the clock: a 24.0 MHz internal fixed-function clock with empty routing
        /// strings.
        /// </summary>
        static readonly CyClockInfoDefaults DEFAULTS = new CyClockInfoDefaults(
            NAME,
            NAME,
            false,
            CyClockScope.INTERNAL,
            CyClockDeriveType.FIXED_FUNCTION,
            0, 24.0, CyFrequency.UNIT_MHZ,
            string.Empty,
            string.Empty,
            0, 0, false
        );

        public const string GUID = "E7D3001A-7972-446E-BD84-625E3AAB61E9";
        public const string ID = GUID; // the name the model gives it
        protected internal const string NAME = "ECO";
        /// <summary>
        /// This constant is not read by any code in this class.
        /// </summary>
        internal const byte c_defaultFrequencyUnit = CyFrequency.MHZ_UNIT; // the ECO's frequency is given in MHz
        public const double MIN_FREQUENCY = 4.0;
        /// <summary>
        /// DRC_LegalDesiredFreq reports an error for desired frequencies outside MIN_FREQUENCY to
        /// MAX_FREQUENCY.
        /// </summary>
        public const double MAX_FREQUENCY = 33.33;

        private const string CLK_KEY_ACCURACY_DISP_UNIT = "accuracy_display_unit";
        private const string CLK_KEY_C_LOAD = "c_load";
        private const string CLK_KEY_C0 = "c0";
        private const string CLK_KEY_ESR = "esr";
        private const string CLK_KEY_DRIVE_LEVEL = "drive_level";

        /// <summary>
        /// Each property has a storage key and a default: the accuracy display unit is 0, load
        /// capacitance 18, shunt capacitance 0, ESR 50 and drive level 100. These are the values a
        /// new clock gets before a stored config is read.
        /// </summary>
        protected readonly CyClockInfoIntProperty m_accuracyDisplayUnit = new CyClockInfoIntProperty(CLK_KEY_ACCURACY_DISP_UNIT, 0);
        protected readonly CyClockInfoIntProperty m_cLoad = new CyClockInfoIntProperty(CLK_KEY_C_LOAD, 18);
        protected readonly CyClockInfoIntProperty m_c0 = new CyClockInfoIntProperty(CLK_KEY_C0, 0);
        protected readonly CyClockInfoIntProperty m_esr = new CyClockInfoIntProperty(CLK_KEY_ESR, 50);
        protected readonly CyClockInfoIntProperty m_driveLevel = new CyClockInfoIntProperty(CLK_KEY_DRIVE_LEVEL, 100);

        public CyMxS40ClockInfoECO()
            : base(GUID, NAME, NAME, 0, 0, DEFAULTS)
        {
        }

        public CyMxS40ClockInfoECO(CyDictionary<string, CyResourceEntry> config)
            : base(GUID, config, DEFAULTS)
        {
            // The base constructor reads the base settings from the same config, and each property
            // then reads its own key.
            m_accuracyDisplayUnit.InitValueFromStoredValue(config);
            m_cLoad.InitValueFromStoredValue(config);
            m_c0.InitValueFromStoredValue(config);
            m_esr.InitValueFromStoredValue(config);
            m_driveLevel.InitValueFromStoredValue(config);
        }

        protected CyMxS40ClockInfoECO(CyMxS40ClockInfoECO src) : base(src)
        {
            // Each property is rebuilt from the source's property object instead of reusing the
            // source instance, so the copy made by CloneForEditor holds its own property objects.
            m_accuracyDisplayUnit = new CyClockInfoIntProperty(src.m_accuracyDisplayUnit);
            m_cLoad = new CyClockInfoIntProperty(src.m_cLoad);
            m_c0 = new CyClockInfoIntProperty(src.m_c0);
            m_esr = new CyClockInfoIntProperty(src.m_esr);
            m_driveLevel = new CyClockInfoIntProperty(src.m_driveLevel);
        }

        public CyUnit AccuracyDisplayUnit
        {
            get { return (CyUnit)m_accuracyDisplayUnit.Value; }
            // The setter is protected, so outside code sets the unit only through Configure.
            protected set { m_accuracyDisplayUnit.Value = (int)value; }
        }

        public int Cload
        {
            get { return m_cLoad.Value; }
            set { m_cLoad.Value = value; }
        }

        public int C0
        {
            get { return m_c0.Value; }
            set { m_c0.Value = value; }
        }

        public int Esr
        {
            get { return m_esr.Value; }
            set { m_esr.Value = value; }
        }

        public int DriveLevel
        {
            get { return m_driveLevel.Value; }
            set { m_driveLevel.Value = value; }
        }

        /// <summary>
        /// Returns true iff trim values can be computed for the given values
        /// </summary>
        /// <returns></returns>
        public static bool IsValid(CyFrequency freq, int driveLevel, int esr, int cLoad, int c0)
        {
            // These outputs are discarded; only the validity result is used.
            uint agcEn, wdTrim, aTrim, fTrim, rTrim, gTrim;
            return ComputeTrimValues(freq, driveLevel, esr, cLoad, c0, out agcEn, out wdTrim, out aTrim, out fTrim, out rTrim, out gTrim);
        }

        /// <summary>
        /// Computes trim values and returns true iff trim values are legal using the current member vars
        /// </summary>
        /// <returns></returns>
        private bool ComputeTrimValues(out uint agcEn, out uint wdTrim, out uint aTrim, out uint fTrim, out uint rTrim, out uint gTrim)
        {
            // Uses ActualPeriod, the solved period, and not DesiredPeriod, together with the
            // current crystal properties.
            return ComputeTrimValues(CyFrequency.PeriodToFreq(ActualPeriod), DriveLevel, Esr, Cload, C0, out agcEn, out wdTrim, out aTrim, out fTrim, out rTrim, out gTrim);
        }

        /// <summary>
        /// Computes trim values and returns true iff trim values are legal
        /// </summary>
        /// <returns></returns>
        internal static bool ComputeTrimValues(CyFrequency frequency, int driveLevel, int esr, int cLoad, int c0, out uint agcEn, out uint wdTrim,
                                              out uint aTrim, out uint fTrim, out uint rTrim, out uint gTrim)
        {
            Func<double, double> square = x => x * x;
            // Every output starts at uint.MaxValue, so each early false return leaves all six
            // outputs at that value.
            aTrim = uint.MaxValue;

            //Set default values for trim regs
            agcEn = uint.MaxValue;
            wdTrim = uint.MaxValue;
            rTrim = uint.MaxValue;
            fTrim = uint.MaxValue;
            gTrim = uint.MaxValue;
            // A zero ESR or zero total capacitance would be a divisor in the GMth formula, so
            // these are rejected here first.
            if (driveLevel < 0 || esr <= 0 || cLoad <= 0 || c0 < 0)
            {
                return false;
            }

            double freqMhz = frequency.GetFrequencyIn(CyFrequency.UNIT_MHZ);

            // Only 16 to 35 MHz is accepted here, a narrower band than the editor range checked by
            // DRC_LegalDesiredFreq. CompareDoubles is used for both ends.
            if (Double.IsInfinity(freqMhz) || Double.IsNaN(freqMhz) || CyBasic.CompareDoubles(freqMhz, 16) < 0 || CyBasic.CompareDoubles(freqMhz, 35) > 0)
            {
                return false;
            }

            // Calculating GM_thresh
            // GMth = Vth/[Rs*(2*pi*f0*Cl)^2]
            // For our purposes, Vth = Sqrt(Drivelevel)/Sqrt(2)
            double GMth = Math.Sqrt(driveLevel * 0.5 / esr) / (freqMhz) / ((double)(cLoad + c0)) * 318.4713375796178;

            // Guards the result of the divisions in case it is infinite or NaN.
            if (Double.IsInfinity(GMth) || Double.IsNaN(GMth))
            {
                return false;
            }

            double ACerr = 2.0 * GMth;

            // The trims are rejected when twice GMth falls below ACCURACY_ABOVE_100MHZ.
            if (ACerr < ACCURACY_ABOVE_100MHZ)
            {
                return false;
            }

            //Calculating choice of WD Trim values
            //Formula taken from Datasheet

            double dGMn = 7.88768e-7 * square(freqMhz * (cLoad + c0)) * esr;

            // The value is truncated toward zero. For example, 24 MHz with cLoad 18, c0 0 and ESR
            // 50 gives 432 squared times 7.88768e-7 times 50, about 7.36. Divided by 9 that is
            // 0.82, so the value is 0 and gTrim is 0x1.
            uint value = (uint)(dGMn / 9.0);
            uint rangeValue = (value);

            // Only values 0 to 3, meaning dGMn below 36, map to a gTrim code. The mapping is not
            // in numeric order: 0 gives 0x1 and 1 gives 0x0. Any larger value fails, and aTrim is
            // still uint.MaxValue at that point.
            switch (rangeValue)
            {
                case 0:
                    gTrim = 0x1;
                    break;
                case 1:
                    gTrim = 0x0;
                    break;
                case 2:
                    gTrim = 0x2;
                    break;
                case 3:
                    gTrim = 0x3;
                    break;
                default:
                    return false;
            }

            // The remaining trims do not depend on the inputs; they are fixed once the gTrim range
            // check passes.
            aTrim = 15;
            //Enable AGC by default
            agcEn = 1;

            //Set the other trim regs to core defaults
            wdTrim = 7;
            rTrim = 0;
            fTrim = 3;
            return true;
        }

        public int StabilizationTimeUs
        {
            get
            {
                // Uses the desired frequency, not the solved one.
                return CalculateStabilizationTimeUs(DesiredFrequency.GetFrequencyIn(CyFrequency.UNIT_MHZ));
            }
        }

        internal static int CalculateStabilizationTimeUs(double freqMhz)
        {
            // Frequencies above 33 MHz are clamped so the result never falls below 1000.
            // Frequencies below MIN_FREQUENCY are not clamped and give more than 10000.
            if (freqMhz > 33)
            {
                freqMhz = 33;
            }

            // Trim the frequency
            double max = 33;
            double min = MIN_FREQUENCY;

            // Check for calculated recomended starupt time in:
            // System Trace Specification - PSoC 4- Rev 0.22 Draft
            // offers 10ms for min freq and 1ms for max freq
            double data = (freqMhz - min) * (1 - 10) / (max - min) + 10;

            // The cast applies before the multiply, so 5.5 becomes 5 and the result is 5000, not
            // 5500.
            return (int)data * 1000;
        }
        
        protected override void CheckDRCs(CyHobtoClockModel model, CyElabInfo info)
        {
            // A disabled ECO gets no DRC checks.
            if (Enabled)
            {
                // An out-of-range frequency has already reported an error and cleared the
                // frequency solution, so the remaining checks are skipped to avoid further errors.
                if (DRC_LegalDesiredFreq(model))
                    return;

                DRC_LegalDesiredFreqForPowerMode(model);
                DRC_TrimValuesLegal(model);
            }
        }

        private bool DRC_LegalDesiredFreq(CyHobtoClockModel model)
        {
            CyFrequency freq = CyFrequency.PeriodToFreq(DesiredPeriod);
            double f = freq.GetFrequencyIn(CyFrequency.UNIT_MHZ);
            if ((f < MIN_FREQUENCY) || (MAX_FREQUENCY < f))
            {
                model.AddClockLevelError(this, String.Format(cyp3fit.DRC_ECOIllegalFreq, MIN_FREQUENCY, MAX_FREQUENCY));
                // Clears the frequency part of the solution so no solved period remains for a
                // clock that failed this check.
                ClearSolution(CyClockInfo.CyClkSolutionParts.FREQ);
                return true;
            }
            return false;
        }

        private bool DRC_TrimValuesLegal(CyHobtoClockModel model)
        {
            uint CyECO_NOT_USED;
            uint CyECO_DONT_SET_WD_TRIM;
            uint CyECO_DONT_SET_A_TRIM;
            uint CyECO_DONT_SET_F_TRIM;
            uint CyECO_DONT_SET_R_TRIM;
            uint CyECO_DONT_SET_G_TRIM;

            // Only the success flag matters here; the computed trims are thrown away.
            if (!ComputeTrimValues(out CyECO_NOT_USED, out CyECO_DONT_SET_WD_TRIM, out CyECO_DONT_SET_A_TRIM,
                out CyECO_DONT_SET_F_TRIM, out CyECO_DONT_SET_R_TRIM, out CyECO_DONT_SET_G_TRIM))
            {
                model.AddClockLevelError(this, cyp3fit.DRC_ECOIllegalParameters);
                ClearSolution(CyClockInfo.CyClkSolutionParts.FREQ);
                return true;
            }
            return false;
        }

        protected override void PerformSolve(ICyClockModel model)
        {
            // The clock is not routed, so both routing strings are empty and the solved period is
            // simply the desired period.
            SetSolution(
                String.Empty, // No routing.
                String.Empty, // No routing.
                0,    // First Instance
                DesiredPeriod,
                CyClockWaveform.SYMMETRIC);
        }

        public override void ResetSolution()
        {
            ClearSolution(CyClockInfo.CyClkSolutionParts.FREQ);
        }

        protected override void UpdateCalculatedAccuracy(ICyClockModel model)
        {
            // Intentionally empty: the accuracy stays as the user set it in Configure instead of
            // being recalculated.
            return;
        }

        /// <summary>
        /// Initializes the clock using the given values
        /// </summary>
        /// <param name="freq"></param>
        /// <param name="accuracy"></param>
        /// <param name="cLoad"></param>
        /// <param name="c0"></param>
        /// <param name="esr"></param>
        /// <param name="driveLevel"></param>
        public void Configure(CyFrequency freq, CyAccuracyData accuracy, int cLoad, int c0, int esr, int driveLevel, bool enabled)
        {
            Enabled = enabled;
            // The frequency is converted to Hz before the period is derived, so a frequency given
            // in any unit produces the same period.
            DesiredPeriod = CyFrequency.FreqToPeriod(freq.GetFrequencyIn(CyFrequency.UNIT_HZ), CyFrequency.UNIT_HZ);
            PlusAccuracyPercent = accuracy.PlusAccuracyPercent;
            MinusAccuracyPercent = accuracy.MinusAccuracyPercent;
            AccuracyDisplayUnit = accuracy.DisplayUnit;
            Cload = cLoad;
            C0 = c0;
            Esr = esr;
            DriveLevel = driveLevel;
        }

        /// <summary>
        /// Returns true if the user changed any of the clock parameters from the given clock info
        /// </summary>
        /// <param name="clk"></param>
        /// <returns></returns>
        public override bool DidDWREditorChange(CyClockInfo clk)
        {
            // The cast throws InvalidCastException if clk is not an ECO clock.
            CyMxS40ClockInfoECO eco = (CyMxS40ClockInfoECO)clk;
            // The double values are compared with DoubleEquals rather than ==, while the integer
            // and enum fields are compared exactly. Any one difference makes the result true.
            bool isLikeEachother = CyBasic.DoubleEquals(DesiredPeriod, eco.DesiredPeriod) &&
                                   CyBasic.DoubleEquals(PlusAccuracyPercent, eco.PlusAccuracyPercent) &&
                                   CyBasic.DoubleEquals(MinusAccuracyPercent, eco.MinusAccuracyPercent) &&
                                   AccuracyDisplayUnit == eco.AccuracyDisplayUnit &&
                                   Cload == eco.Cload &&
                                   C0 == eco.C0 &&
                                   Esr == eco.Esr &&
                                   DriveLevel == eco.DriveLevel &&
                                   Enabled == eco.Enabled;
            return !isLikeEachother;
        }

        public override NorleNo.Device.FitLib.DesignWideResources.Clocks.CyClockInfo CloneForEditor()
        {
            // Uses the copy constructor, so the editor works on its own property objects.
            return new CyMxS40ClockInfoECO(this);
        }

        protected override IEnumerable<ICyClockInfoProperty> ConfigProperties
        {
            get
            {
                // The five ECO properties are added after the base properties, so they are saved
                // and loaded along with the base settings.
                return new List<ICyClockInfoProperty>(base.ConfigProperties)
                {
                    m_accuracyDisplayUnit,
                    m_cLoad,
                    m_c0,
                    m_esr,
                    m_driveLevel
                };
            }
        }

        /// <summary>
        /// Returns the tool tip of this clock
        /// </summary>
        /// <returns></returns>
        public override String GetToolTip()
        {
            return cyp3fit.MxS40ClockToolTipECO;
        }
    }
}
