using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    /// <summary>
    /// External crystal oscillator whose frequency is entered directly. Its drive level, ESR and
    /// load capacitance must produce a valid set of oscillator trim values.
    /// </summary>
    internal class CyM0S8ClockInfoSrssECO : CyM0S8ClockInfoECO
    {
        #region const data

        private const string CLK_KEY_C_LOAD = "c_load";
        private const string CLK_KEY_ESR = "esr";
        private const string CLK_KEY_DRIVE_LEVEL = "drive_level";

        /// <summary>
        /// Min value for external oscillator frequency in 4 to 33.3 Mhz
        /// </summary>
        public const double MIN_FREQUENCY = 4;
        /// <summary>
        /// Max value for external oscillator frequency in 4 to 33.3 Mhz
        /// </summary>
        public const double MAX_FREQUENCY = 33.33;

        #endregion const data

        #region members
        
        /// <summary>
        /// The defaults (18 load, 50 ESR, 100 drive) yield valid trims at the 24 MHz default. See
        /// the example at ComputeTrimValues.
        /// </summary>
        private CyClockInfoIntProperty m_cLoad = new CyClockInfoIntProperty(CLK_KEY_C_LOAD, 18);
        private CyClockInfoIntProperty m_esr = new CyClockInfoIntProperty(CLK_KEY_ESR, 50);
        private CyClockInfoIntProperty m_driveLevel = new CyClockInfoIntProperty(CLK_KEY_DRIVE_LEVEL, 100);

        #region defaults

        private static readonly CyClockInfoDefaults DEFAULTS = new CyClockInfoDefaults(
            NAME, NAME, false, CyClockScope.GLOBAL, CyClockDeriveType.DISCRETE, 
            0u, 24, 6, string.Empty, string.Empty, 0, 0, false);

        #endregion defaults

        #endregion members

        #region constructors

        /// <summary>
        /// Constructor. Initial config is empty - use default values
        /// </summary>
        public CyM0S8ClockInfoSrssECO(bool isAvailableAsRoutedClock) : 
            base(isAvailableAsRoutedClock , DEFAULTS)
        {
        }

        /// <summary>
        /// Constructor. Initialize from the stored values
        /// </summary>
        /// <param name="config">The dictionary of config parameters</param>
        public CyM0S8ClockInfoSrssECO(bool isAvailableAsRoutedClock, CyDictionary<string, CyResourceEntry> config)
            : base(isAvailableAsRoutedClock , config , DEFAULTS)
        {
            // Reads the crystal parameters after the base has loaded the shared values; missing
            // keys keep the defaults.
            m_cLoad.InitValueFromStoredValue(config);
            m_esr.InitValueFromStoredValue(config);
            m_driveLevel.InitValueFromStoredValue(config);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        private CyM0S8ClockInfoSrssECO(CyM0S8ClockInfoSrssECO src)
            : base(src)
        {
            // Fresh property objects, so the editor copy is independent of the source clock.
            m_cLoad = new CyClockInfoIntProperty( src.m_cLoad );
            m_esr = new CyClockInfoIntProperty( src.m_esr );
            m_driveLevel = new CyClockInfoIntProperty( src.m_driveLevel );
        }

        #endregion constructors

        #region properties

        
        /// <summary>
        /// Returns a list of properties associated with the clock info model.
        /// </summary>
        protected override IEnumerable<ICyClockInfoProperty> ConfigProperties
        {
            get
            {
                 return new List<ICyClockInfoProperty>(base.ConfigProperties)
                {
                    m_accuracyDisplayUnit, m_cLoad, m_esr, m_driveLevel
                };
            }
        }


        /// <summary>
        /// Read/write property.
        /// </summary>
        public int DriveLevel { get { return m_driveLevel.Value; } protected set { m_driveLevel.Value = value; } }


        /// <summary>
        /// Read/write property.
        /// </summary>
        public int ESR { get { return m_esr.Value; } protected set { m_esr.Value = value; } }

        /// <summary>
        /// Read/write property.
        /// </summary>
        public int LoadCapacitance { get { return m_cLoad.Value; } protected set { m_cLoad.Value = value; } }

        #endregion properties

        #region methods

        /// <summary>
        /// Tests whether a candidate setting is feasible without keeping the trims, so the settings
        /// can be checked before they are applied.
        /// </summary>
        internal static bool IsValid(CyFrequency freq, int driveLevel, int esr, int cLoad)
        {
            uint agcEn, wdTrim, aTrim, fTrim, rTrim, gTrim;
            return ComputeTrimValues(freq, driveLevel, esr, cLoad, out agcEn, out wdTrim, out aTrim,
                                     out fTrim, out rTrim, out gTrim);
        }

        internal bool ComputeTrimValues(out UInt32 agcEn, out UInt32 wdTrim, out UInt32 aTrim,
            out  UInt32 fTrim, out UInt32 rTrim, out UInt32 gTrim)
        {
            // Uses the solved (actual) period, not the desired one, to get the frequency.
            return ComputeTrimValues(CyFrequency.PeriodToFreq(ActualPeriod), DriveLevel, ESR,
                                     LoadCapacitance, out agcEn, out wdTrim, out aTrim, out fTrim, out rTrim, out gTrim);
        }

        /// <summary>
        /// Derives the trim registers from the frequency in MHz and the crystal data. It returns
        /// false when the drive margin Bld is below 0.5 or the gain step d is above 3. In that case
        /// every output stays 0.
        /// </summary>
        internal static bool ComputeTrimValues(CyFrequency frequency, int driveLevel, int esr, int cLoad, 
            out UInt32 agcEn, out UInt32 wdTrim, out UInt32 aTrim, out  UInt32 fTrim, out UInt32 rTrim, out UInt32 gTrim)
        {
            double freq = frequency.GetFrequencyIn(CyFrequencyUnits.MHZ);
            uint d;
            double Ald, Bld;
            gTrim = aTrim = fTrim = rTrim = agcEn = wdTrim = 0;

            // Bld is the drive margin. With the defaults (100, 50, 24 MHz, 18) this is
            // 1000/(3.14·24·18) ≈ 0.737.
            Bld  = Math.Sqrt((double) driveLevel / (2.0*esr)) * 1000 / (3.14 * freq * cLoad);
            // Ald scales with f²·C²·ESR. With the defaults it is ≈ 7.36, and d = (uint)(7.36/4.5)
            // = 1.
            Ald = 197.192 * freq * freq * cLoad * cLoad * 4 * esr/1000000000.0;
            d = (uint)(Ald/4.5);


            // A zero ESR or load capacitance makes Bld infinite or undefined, and that case is not
            // rejected here.
            if (Bld < .5 || d > 3)
            {
                return false;
            }

            // Steps of about 0.1 up to 0.9, then 0.125, capped at 7. A Bld of 0.737 gives 2.
            aTrim = (uint)((Bld < .6) ? 0 : (Bld < .7) ? 1 : (Bld < .8) ? 2 : (Bld < .9) ? 3 : (Bld < 1.025) ? 4 : (Bld < 1.150) ? 5 : (Bld < 1.275) ? 6 : 7);
            agcEn = (uint) ((Bld < 2) ? 1 : 0);
            // Bld·5 − 2 over 0.5..1.2 gives 0..3, capped at 3 above that. A Bld of 0.737 gives 1.
            wdTrim = (uint)((Bld < 1.2) ? (uint) ((Bld*5) - 2) : 3);
            // The mapping is d=0→1, d=1→0, and d=2 or 3 stay as they are.
            gTrim = (uint) ((d > 1) ? d : ((d == 1) ? 0u : 1u));
            // Bands are above 30, above 24, above 17, and the rest. 24 MHz falls in band 2,
            // because the comparison is strict.
            rTrim = (uint)((freq > 30) ? 0 : ((freq > 24) ? 1 : (freq > 17) ? 2 : 3));
            fTrim = rTrim;
            return true;
        }

        #endregion methods

        #region Clock Check Methods


        /// <summary>
        /// Checks if the config of this clock represented is OK.  If the checks fail, adds a clock level
        /// DRC to the hobtor clock model.
        /// </summary>
        /// <param name="model">The clock model to check DRCs for.</param>
        /// <param name="info">Elaboration information</param>
        protected override void CheckDRCs(CyHobtoClockModel model, CyElabInfo info)
        {
            // A disabled ECO raises no errors. Trims are only checked once the frequency is in
            // range.
            if (Enabled)
            {
                if (DRC_LegalDesiredFreq(model))
                {
                    return;
                }
                DRC_TrimValuesLegal(model);
            }

        }

        /// <summary>
        /// Checks that trim parameters are within legal ranges
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private bool DRC_TrimValuesLegal(CyHobtoClockModel model)
        {
            UInt32 agcEn, wdTrim, aTrim, fTrim, rTrim, gTrim;
            if (!ComputeTrimValues(out agcEn, out wdTrim, out aTrim, out fTrim, out rTrim, out gTrim))
            {
                model.AddClockLevelError(this, cyp3fit.DRC_ECOIllegalParameters);
                ClearSolution(CyClkSolutionParts.All);
                return true;
            }
            return false;
        }


        /// <summary>
        /// Checks that the Desired external oscillator frequency is in 4 to 33.3
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private bool DRC_LegalDesiredFreq(CyHobtoClockModel model)
        {
            // The check uses the desired period because PerformSolve copies it unchanged into the
            // solution.
            CyFrequency freq = CyFrequency.PeriodToFreq(DesiredPeriod);
            double freqinMHz = freq.GetFrequencyIn(CyFrequencyUnits.MHZ);

            // Both bounds are inclusive: 4 MHz and 33.33 MHz both pass.
            if (freqinMHz < MIN_FREQUENCY ||  MAX_FREQUENCY < freqinMHz)
            {
                model.AddClockLevelError(this, string.Format(cyp3fit.DRC_ECOIllegalFreq, MIN_FREQUENCY, MAX_FREQUENCY));
                ClearSolution(CyClkSolutionParts.All);
                return true;
            }
            return false;
        }


        #endregion Clock Check Methods

        protected override void PerformSolve(ICyClockModel model)
        {
            // The solution has no source and no divider; the period is exactly the one entered.
            SetSolution(string.Empty, string.Empty, 0, DesiredPeriod, CyClockWaveform.DutyCycle);
        }

        /// <summary>
        /// Configure the ECO clock
        /// </summary>
        /// <param name="freq"></param>
        /// <param name="accuracy"></param>
        /// <param name="driveLevel"></param>
        /// <param name="esr"></param>
        /// <param name="cLoad"></param>
        /// <param name="enabled"></param>
        public void Configure(CyFrequency freq, CyAccuracyData accuracy, int driveLevel, int esr, int cLoad, bool enabled)
        {
            Enabled = enabled;
            // The period is derived in Hz so that fractional MHz entries are kept.
            DesiredPeriod = CyFrequency.FreqToPeriod(freq.GetFrequencyIn(CyFrequencyUnits.HZ), (byte) CyFrequencyUnits.HZ);
            PlusAccuracyPercent = accuracy.PlusAccuracyPercent;
            MinusAccuracyPercent = accuracy.MinusAccuracyPercent;
            AccuracyDisplayUnit = accuracy.DisplayUnit;
            DriveLevel = driveLevel;
            ESR = esr;
            LoadCapacitance = cLoad;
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
            CyM0S8ClockInfoSrssECO ecoClock = (CyM0S8ClockInfoSrssECO)clk;

            bool result = CyBasic.DoubleEquals(DesiredPeriod, ecoClock.DesiredPeriod) &&
                CyBasic.DoubleEquals(PlusAccuracyPercent, ecoClock.PlusAccuracyPercent) &&
                CyBasic.DoubleEquals(MinusAccuracyPercent, ecoClock.MinusAccuracyPercent) &&
                AccuracyDisplayUnit == ecoClock.AccuracyDisplayUnit &&
                DriveLevel == ecoClock.DriveLevel &&
                ESR == ecoClock.ESR &&
                LoadCapacitance == ecoClock.LoadCapacitance &&
                Enabled == ecoClock.Enabled;

            return !result;
        }

        /// <summary>
        /// Clones this object for the PSoC4 clock editor
        /// </summary>
        public override CyClockInfo CloneForEditor()
        {
            return new CyM0S8ClockInfoSrssECO(this);
        }

    }
}
