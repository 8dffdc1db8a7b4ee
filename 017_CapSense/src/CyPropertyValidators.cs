/*
 * Supplies property-grid support and value helpers for the CapSense parameters. CyListConverter
 * finds a list provider on the edited object, offers its per-property list as standard values and
 * parses typed text as a non-negative double. CyFormat maps enum settings to Resources display
 * strings and lists the selectable tuning modes and clock sources in display order. CyRange holds
 * a default with inclusive bounds for checking, clamping and enumerating integers. CyRefGen snaps
 * a requested or proposed reference voltage to a gain index in a fixed table, bounded by VDDA, and
 * derives millivolts, gains and a default ADC IDAC code from it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

namespace CapSense
{
    #region Converters

    /// <summary>
    /// Keeps DoubleConverter's parsing but draws its drop-down values from an
    /// ICyListProvider&lt;T&gt;, keyed by the CyEPropertyId attribute on the edited property.
    /// </summary>
    internal class CyListConverter<T> : DoubleConverter
    {
        /// <summary>
        /// Accepts a single provider or an array of providers as the context instance. For an array
        /// only the first element is used; an empty array or any other instance type yields null.
        /// </summary>
        private static ICyListProvider<T> GetInst(ITypeDescriptorContext context)
        {
            if (context == null) return null;
            ICyListProvider<T> listProv = context.Instance as ICyListProvider<T>;
            if (listProv == null)
            {
                ICyListProvider<T>[] cyEeControlBases = context.Instance as ICyListProvider<T>[];
                if (cyEeControlBases != null && cyEeControlBases.Length > 0)
                {
                    listProv = cyEeControlBases[0];
                }
            }
            return listProv;
        }

        /// <summary>
        /// Returns null when there is no provider or the descriptor carries no property ID, which
        /// makes GetStandardValues fall back to the base collection.
        /// </summary>
        private static List<T> GetValueList(ITypeDescriptorContext context)
        {
            var inst = GetInst(context);
            if (inst == null) return null;

            CyEPropertyId propId = CyPropertyIdAttribute.GetPropertyId(context.PropertyDescriptor);
            if (propId == CyEPropertyId.None) return null;

            var valueList = inst.GetValueList(propId);
            return valueList;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            // Always reports a list so the grid shows a drop-down, even when GetStandardValues
            // ends up returning the base collection.
            return true;
        }

        /// <summary>
        /// The list is exclusive only when both a provider and a property ID are found and that
        /// provider forbids custom values for the ID; in every other case free text is accepted.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            var inst = GetInst(context);
            if (inst == null) return false;

            CyEPropertyId propId = CyPropertyIdAttribute.GetPropertyId(context.PropertyDescriptor);
            if (propId == CyEPropertyId.None) return false;

            return !inst.AllowsCustomValues(propId);
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // The provider's list is wrapped as-is; when there is no list the grid receives
            // DoubleConverter's own standard values.
            var list = GetValueList(context);
            if (list == null)
            {
                return base.GetStandardValues(context);
            }
            return new TypeConverter.StandardValuesCollection(list);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // Conversion is advertised only toward T.
            return destinationType == typeof(T);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // Ignores the culture and destination type and returns the value's string form.
            return value.ToString();
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            double abs;

            // Double.TryParse here uses the current culture, not the culture argument. Parsed text
            // comes back as its absolute value, so "-5" becomes 5.0; unparsable text is handed to
            // DoubleConverter's conversion.
            if (Double.TryParse(value.ToString(), out abs))
            {
                return Math.Abs(abs);
            }
            return base.ConvertFrom(context, culture, value);
        }
    }

    #endregion

    #region Formatters

    /// <summary>
    /// Generates property values in human readable format
    /// </summary>
    public static class CyFormat
    {
        /// <summary>
        /// Sensing mode format
        /// </summary>
        /// <param name="mode">sensing mode</param>
        public static string SensingModeFormat(CyESensingMode mode)
        {
            // Each formatter returns a Resources string for the enum members it lists and throws
            // ArgumentException for any other value, such as an undefined integer cast to the
            // enum.
            switch (mode)
            {
                case CyESensingMode.CSD:
                    return Resources.CsdSensingMode;
                case CyESensingMode.CSX:
                    return Resources.CsxSensingMode;
                case CyESensingMode.ISX:
                    return Resources.IsxSensingMode;
            }
            throw new ArgumentException("SensingModeFormat mode");
        }

        /// <summary>
        /// Tuning mode format
        /// </summary>
        /// <param name="tuningMode">tuning mode</param>
        public static string CsdTuningModeFormat(CyECsdTuningMode tuningMode)
        {
            switch (tuningMode)
            {
                case CyECsdTuningMode.Manual:
                    return Resources.CsdTuningModeManual;
                case CyECsdTuningMode.SmartSenseManual:
                    return Resources.CsdTuningModeSmartSenseManual;
                case CyECsdTuningMode.SmartSenseAuto:
                    return Resources.CsdTuningModeSmartSenseAuto;
            }
            throw new ArgumentException("tuningMode");
        }

        /// <summary>
        /// Returns all tuning modes
        /// </summary>
        public static IEnumerable<CyECsdTuningMode> GetCsdTuningModes()
        {
            // Yield order is the order the choices are offered in, with SmartSenseAuto first.
            yield return CyECsdTuningMode.SmartSenseAuto;
            yield return CyECsdTuningMode.SmartSenseManual;
            yield return CyECsdTuningMode.Manual;
        }

        /// <summary>
        /// Clock source format
        /// </summary>
        /// <param name="clockSource">clock source</param>
        public static string ClockSourceFormat(CyEClockSource clockSource)
        {
            switch (clockSource)
            {
                case CyEClockSource.Direct:
                    return Resources.ClockSourceDirect;
                case CyEClockSource.PrsAuto:
                    return Resources.ClockSourceAuto;
                case CyEClockSource.Ssc2:
                    return Resources.ClockSourceSsc2;
                case CyEClockSource.Ssc3:
                    return Resources.ClockSourceSsc3;
                case CyEClockSource.Ssc4:
                    return Resources.ClockSourceSsc4;
                case CyEClockSource.Ssc5:
                    return Resources.ClockSourceSsc5;
                case CyEClockSource.Ssc6:
                    return Resources.ClockSourceSsc6;
                case CyEClockSource.Ssc7:
                    return Resources.ClockSourceSsc7;
                case CyEClockSource.Ssc9:
                    return Resources.ClockSourceSsc9;
                case CyEClockSource.Ssc10:
                    return Resources.ClockSourceSsc10;
                case CyEClockSource.Prs8:
                    return Resources.ClockSourcePrs8;
                case CyEClockSource.Prs12:
                    return Resources.ClockSourcePrs12;
            }
            throw new ArgumentException("clockSource");
        }

        /// <summary>
        /// Returns all clock sources
        /// </summary>
        public static IEnumerable<CyEClockSource> GetClockSources()
        {
            // PrsAuto is yielded first, ahead of Direct, so the offered order differs from the
            // case order in ClockSourceFormat.
            yield return CyEClockSource.PrsAuto;
            yield return CyEClockSource.Direct;
            yield return CyEClockSource.Ssc2;
            yield return CyEClockSource.Ssc3;
            yield return CyEClockSource.Ssc4;
            yield return CyEClockSource.Ssc5;
            yield return CyEClockSource.Ssc6;
            yield return CyEClockSource.Ssc7;
            yield return CyEClockSource.Ssc9;
            yield return CyEClockSource.Ssc10;
            yield return CyEClockSource.Prs8;
            yield return CyEClockSource.Prs12;
        }

        /// <summary>
        /// Sensor connection format
        /// </summary>
        /// <param name="sensorConnection">sensor connection</param>
        public static string SensorConnectionFormat(CyESensorConnection sensorConnection)
        {
            switch (sensorConnection)
            {
                case CyESensorConnection.Ground:
                    return Resources.SensorConnectionGround;
                case CyESensorConnection.HighZ:
                    return Resources.SensorConnectionHighZ;
                case CyESensorConnection.Shield:
                    return Resources.SensorConnectionShield;
            }
            throw new ArgumentException("sensorConnection");
        }

        /// <summary>
        /// Csx element idle connection format
        /// </summary>
        /// <param name="sensorConnection">element idle connection</param>
        public static string SensorConnectionFormat(CyCsxEltdConnection sensorConnection)
        {
            // Unlike the CyESensorConnection overload there is no Shield case, so only Ground and
            // HighZ format and every other value throws.
            switch (sensorConnection)
            {
                case CyCsxEltdConnection.Ground:
                    return Resources.SensorConnectionGround;
                case CyCsxEltdConnection.HighZ:
                    return Resources.SensorConnectionHighZ;
            }
            throw new ArgumentException("sensorConnectionCsx");
        }

        /// <summary>
        /// Idac config format
        /// </summary>
        /// <param name="config">idac mode</param>
        public static string CsdIdacConfigFormat(CyEIdacConfig config)
        {
            switch (config)
            {
                case CyEIdacConfig.IdacSourcing:
                    return Resources.IdacSourcing;
                case CyEIdacConfig.IdacSinking:
                    return Resources.IdacSinking;
            }
            throw new ArgumentException("config");
        }

        /// <summary>
        /// Shield precharge source format
        /// </summary>
        /// <param name="source">shield precharge source</param>
        public static string ShieldPrechargeSourceFormat(CyEShieldPrechargeSource source)
        {
            switch (source)
            {
                case CyEShieldPrechargeSource.Vref:
                    return Resources.ShieldPrechargeVref;
                case CyEShieldPrechargeSource.IoBuffer:
                    return Resources.ShieldPrechargeIoBuffer;
            }
            throw new ArgumentException("source");
        }

        /// <summary>
        /// Shield delay format for psoc4m
        /// </summary>
        /// <param name="shieldDelay">shield delay</param>
        public static string ShieldDelayV1Format(CyEShieldDelayV1 shieldDelay)
        {
            switch (shieldDelay)
            {
                case CyEShieldDelayV1.NoDelay:
                    return Resources.ShieldElectrodeNoDelay;
                case CyEShieldDelayV1.Delay10ns:
                    return Resources.ShieldElectrodeDelay10ns;
                case CyEShieldDelayV1.Delay50ns:
                    return Resources.ShieldElectrodeDelay50ns;
            }
            throw new ArgumentException("shieldDelay");
        }

        /// <summary>
        /// Shield delay format for psoc4m version 1.0
        /// </summary>
        /// <param name="shieldDelay">shield delay</param>
        public static string ShieldDelayV1Ver1Format(CyEShieldDelayV1Ver1 shieldDelay)
        {
            switch (shieldDelay)
            {
                case CyEShieldDelayV1Ver1.NoDelayVer1:
                    return Resources.ShieldElectrodeNoDelay;
                case CyEShieldDelayV1Ver1.Delay1CyclesV1:
                    return Resources.ShieldElectrodeDelay1Cycles;
                case CyEShieldDelayV1Ver1.Delay2CyclesV1:
                    return Resources.ShieldElectrodeDelay2Cycles;
            }
            throw new ArgumentException("shieldDelay");
        }

        /// <summary>
        /// Shield delay format
        /// </summary>
        /// <param name="shieldDelay">shield delay</param>
        public static string ShieldDelayV2Format(CyEShieldDelayV2 shieldDelay)
        {
            switch (shieldDelay)
            {
                case CyEShieldDelayV2.NoDelayV2:
                    return Resources.ShieldElectrodeNoDelay;
                case CyEShieldDelayV2.Delay5nsV2:
                    return Resources.ShieldElectrodeDelay5ns;
                case CyEShieldDelayV2.Delay10nsV2:
                    return Resources.ShieldElectrodeDelay10ns;
                case CyEShieldDelayV2.Delay20nsV2:
                    return Resources.ShieldElectrodeDelay20ns;
            }
            throw new ArgumentException("shieldDelay");
        }

        /// <summary>
        /// Shield switch resistance
        /// </summary>
        /// <param name="res">shield switch resistance</param>
        public static string ShieldSwitchResFormat(CyEShieldSwitchRes res)
        {
            switch (res)
            {
                case CyEShieldSwitchRes.ShieldSwitchLowEMI:
                    return Resources.ShieldSwitchLowEMI;
                case CyEShieldSwitchRes.ShieldSwitchLow:
                    return Resources.ShieldSwitchLow;
                case CyEShieldSwitchRes.ShieldSwitchMedium:
                    return Resources.ShieldSwitchMedium;
                case CyEShieldSwitchRes.ShieldSwitchHigh:
                    return Resources.ShieldSwitchHigh;
            }
            throw new ArgumentException("res");
        }

        /// <summary>
        /// Adc resolution format
        /// </summary>
        /// <param name="resolution">resolution</param>
        public static string AdcResolutionFormat(CyEAdcResolution resolution)
        {
            switch (resolution)
            {
                // Returns the bit count alone, with no unit.
                case CyEAdcResolution.AdcResolution_8bits:
                    return "8";
                case CyEAdcResolution.AdcResolution_10bits:
                    return "10";
            }
            throw new ArgumentException("resolution");
        }

        /// <summary>
        /// Adc measure mode format
        /// </summary>
        /// <param name="mode">adc measure mode</param>
        public static string AdcMeasureModeFormat(CyEAdcMeasureModeType mode)
        {
            switch (mode)
            {
                // These labels are fixed English text naming the measured input span rather than
                // Resources strings.
                case CyEAdcMeasureModeType.FullRangeMode:
                    return "VSSA to VDDA";
                case CyEAdcMeasureModeType.VrefMode:
                    return "VSSA to VREF";
            }
            throw new ArgumentException("AdcMeasureModeFormat mode");
        }

        /// <summary>
        /// Returns finger capacitance in pF. Between 0 and 100 pF.
        /// </summary>
        /// <param name="fingerCap">finger capacitance constant</param>
        public static string FingerCapFormat(double fingerCap)
        {
            // Invariant culture keeps the decimal separator a period. At most three decimals are
            // shown, so 1 prints as "1 pF" and 0.12345 as "0.123 pF". The value is not
            // range-checked here.
            return String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.###} pF", fingerCap);
        }
    }

    #endregion

    /// <summary>
    /// Describes range of integer value
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Default={Default} Min={Min} Max={Max}")]
    public class CyRange : IEnumerable<int>
    {
        /// <summary>
        /// The constructor stores the three values as given, without ordering them or checking the
        /// default against the bounds.
        /// </summary>
        private readonly int m_default;
        private readonly int m_min, m_max;

        /// <summary>
        /// Constructor
        /// </summary>
        public CyRange(int defaultValue, int min, int max)
        {
            m_default = defaultValue;
            m_min = min;
            m_max = max;
        }

        /// <summary>
        /// Default value within range
        /// </summary>
        public int Default { get { return m_default; } }

        /// <summary>
        /// Minimal allowed range value
        /// </summary>
        public int Min { get { return m_min; } }

        /// <summary>
        /// Maximum allowed range value
        /// </summary>
        public int Max { get { return m_max; } }

        /// <summary>
        /// Checks if val is within the range
        /// </summary>
        /// <param name="val">value to check</param>
        public bool CheckRange(object val)
        {
            int value = 0;
            try
            {
                // Convert.ToInt32 accepts numbers and numeric strings and rounds fractions, so 3.7
                // becomes 4. If it throws, the string form is parsed as an integer and a parse
                // failure counts as out of range.
                value = Convert.ToInt32(val);
            }
            catch
            {
                if (!Int32.TryParse(val.ToString(), out value))
                    return false; 
            }

            // Both bounds are inclusive: with Min 1 and Max 10, the values 1 and 10 pass while 0
            // and 11 fail.
            if (m_min > value || m_max < value)
                return false;

            return true;
        }

        /// <summary>
        /// Returns an error message using range value
        /// </summary>
        /// <param name="propertyDisplayName">css property display name</param>
        public string GetErrorMessage(string propertyDisplayName)
        {
            // RangeErrorFmt receives the display name as argument 0 and the bounds as arguments 1
            // and 2.
            return String.Format(Resources.RangeErrorFmt, propertyDisplayName, m_min, m_max);
        }

        /// <summary>
        /// Makes value valid
        /// </summary>
        /// <param name="value">value</param>
        public void MakeValidValue(ref int value)
        {
            MakeValidValue(ref value, m_min, m_max);
        }

        /// <summary>
        /// Makes value valid
        /// </summary>
        /// <param name="value">value</param>
        /// <param name="min">min value</param>
        /// <param name="max">max value</param>
        public static void MakeValidValue(ref int value, int min, int max)
        {
            // Clamps in place: with min 0 and max 255, -3 becomes 0, 300 becomes 255 and 42 is
            // left unchanged.
            if (value < min)
                value = min;
            else if (value > max)
                value = max;
        }

        public IEnumerator<int> GetEnumerator()
        {
            // Yields every integer from Min to Max inclusive: a 2..4 range gives 2, 3, 4, and a
            // range with Min above Max yields nothing.
            for (int value = m_min; value <= m_max; ++value)
            {
                yield return value;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// Refgen parameters
    /// </summary>
    public static class CyRefGen
    {
        #region Const fields

        // PSoCCreator/Components/psoc4_102/dsvX.X.X/PSoC4A/Lib_V2_20/C_Files/CapSense.c
        // v_s = round(((cnt / dither) * vrefGain * refGenVref) * 1000,0);
        private static readonly double[] VREF_GAIN_TABLE = { 38.4, 19.2, 12.8, 9.6, 7.68, 6.4,
	        5.4857, 4.8, 4.2667, 3.84, 3.4909, 3.2, 2.9538, 2.7429, 2.56, 2.4, 2.2588, 2.1333,
	        2.0211, 1.92, 1.8286, 1.7455, 1.6696, 1.6, 1.536, 1.4769, 1.4222, 1.3714, 1.3241,
	        1.28, 1.2387, 1.2};

        private const double VDDA_VREF_DIFF = 0.6; // recommended value for VDDA - VREF
        private const double VREF_FALLBACK = 1.2; // default value when the one from TopDesign cannot be used
        private const double VREF_FACTOR = 2.0 / 3.0; // myth: programmings vref value cannnot exceed 2/3 of VDDA
        private const double VDDA_BYPASS_MAX = 2.7;
        private const double VREF_BYPASS = 1.2;
        private const int CSDV1_VREF_MV = 1200;
        private const int CSDV1_GAIN = 31;

        #endregion

        #region Private methods

        /// <summary>
        /// Snaps the requested voltage to the nearest table index whose voltage does not exceed the
        /// VDDA-based ceiling from GetMaxVref.
        /// </summary>
        static public int GetGain(double vref, double vdda, bool srss)
        {
            double maxVref = GetMaxVref(vdda);
            return GetGainByVref(vref, maxVref, srss);
        }

        static private int GetVrefMillivolts(double vref, double vdda, bool srss)
        {
            // Converts the snapped index back to volts and rounds to millivolts. Example: vref 1.2
            // and vdda 3.3 give a ceiling of 2.7. Without SRSS, index 31 matches exactly and the
            // result is 1200 mV. With SRSS the scaled entries give index 20 (about 1.2191 V) and
            // 1219 mV.
            return (int)Math.Round(GetVrefByGain(GetGain(vref, vdda, srss), srss) * 1000);
        }

        private static double GetMaxVref(double vdda)
        {
            // The ceiling is VDDA minus the 0.6 V margin, but never below the last table entry. So
            // vdda 3.3 gives 2.7, vdda 1.7 gives 1.2, and index 31 always fits.
            return Math.Max(VREF_GAIN_TABLE[VREF_GAIN_TABLE.Length - 1], vdda - VDDA_VREF_DIFF);
        }

        private static double GetProposedCsdVrefP4(double vdda)
        {
            // Maps VDDA bands to table indexes, with lower VDDA giving a higher index. For vdda
            // 3.3 the first two tests fail and index 18 is returned.
            if (vdda < 2.6)
                return VREF_GAIN_TABLE[31];
            if (vdda < 3.2)
                return VREF_GAIN_TABLE[25];
            if (vdda < 4.7)
                return VREF_GAIN_TABLE[18];
            return VREF_GAIN_TABLE[13];
        }

        private static double GetProposedPassVrefP6(double vdda)
        {
            // Banding for the non-SRSS case: below 2.2 V index 31, below 2.75 V index 23,
            // otherwise index 17.
            if (vdda < 2.2)
                return VREF_GAIN_TABLE[31];
            if (vdda < 2.75)
                return VREF_GAIN_TABLE[23];
            return VREF_GAIN_TABLE[17];
        }

        private static double GetProposedSrssVrefP6(double vdda)
        {
            // These values are already scaled by VREF_FACTOR. GetGainByVref scales entries the
            // same way when srss is true, so it lands on the chosen index with zero difference
            // whenever that entry is under the ceiling.
            if (vdda < 2.2)
                return VREF_GAIN_TABLE[21] * VREF_FACTOR;
            if (vdda < 2.75)
                return VREF_GAIN_TABLE[15] * VREF_FACTOR;
            return VREF_GAIN_TABLE[11] * VREF_FACTOR;
        }

        private static double GetProposedCsdVref(double vdda, bool srss, CyEIdacConfig csdIdacConfig)
        {
            // On P4 the SRSS flag and IDAC config are not consulted and only VDDA matters.
            if (CyParameters.IsP4)
            {
                return GetProposedCsdVrefP4(vdda);
            }

            // A sinking IDAC always proposes index 31 (scaled for SRSS) whatever VDDA is; a
            // sourcing IDAC uses the VDDA bands.
            if (csdIdacConfig == CyEIdacConfig.IdacSinking)
            {
                if (srss)
                    return VREF_GAIN_TABLE[31] * VREF_FACTOR;
                return VREF_GAIN_TABLE[31];
            }

            if (srss)
                return GetProposedSrssVrefP6(vdda);
            return GetProposedPassVrefP6(vdda);
        }

        private static double GetProposedAdcVrefP4(double vdda)
        {
            // The first band edge is the index 17 entry plus the 0.6 V margin, about 2.7333 V.
            // Below it index 31 is proposed, below 4.5 V index 17, and from 4.5 V up index 9.
            if (vdda < VREF_GAIN_TABLE[17] + VDDA_VREF_DIFF)
                return VREF_GAIN_TABLE[31];
            if (vdda < 4.5)
                return VREF_GAIN_TABLE[17];
         
            return VREF_GAIN_TABLE[9];
        }

        private static double GetProposedAdcVref(double vdda)
        {
            if (CyParameters.IsP4)
            {
                return GetProposedAdcVrefP4(vdda);
            }
            // Parts other than P4 reuse the SRSS-scaled proposal for the ADC.
            return GetProposedSrssVrefP6(vdda);
        }

        #endregion

        #region Public methods

        static public int GetCsdVrefMv(double vref, double vdda, bool isCsdV2, bool isSrss, CyEIdacConfig csdIdacConfig)
        {
            // Only CSD v2 goes through the table, and a non-positive vref means the proposal is
            // used instead. CSD v1 always reports 1200 mV whatever the inputs.
            if (isCsdV2)
            {
                if (vref <= 0)
                    vref = GetProposedCsdVref(vdda, isSrss, csdIdacConfig);

                return GetVrefMillivolts(vref, vdda, isSrss);
            }

            return CSDV1_VREF_MV;
        }

        static public int GetAdcVrefMv(double vref, double vdda)
        {
            // On P4 with VDDA below 2.7 V the refgen is bypassed and 1.2 V is forced, even over a
            // user value. Otherwise a non-positive vref is replaced by the proposed ADC value.
            if (ShouldBypassRefGen(vdda))
            {
                vref = VREF_BYPASS;
            }
            else if (vref <= 0)
            {
                vref = GetProposedAdcVref(vdda);
            }

            // SRSS scaling follows the device family here, not a caller flag: every family except
            // P4 is scaled.
            bool isSrss = !CyParameters.IsP4;
            return GetVrefMillivolts(vref, vdda, isSrss);
        }

        static public int GetSnsCapVrefMv(double vref, double vdda)
        {
            // Sensor-capacitance measurement never proposes a VDDA-based value: both the bypass
            // case and a non-positive vref fall back to 1.2 V.
            if (ShouldBypassRefGen(vdda))
            {
                vref = VREF_BYPASS;
            }
            else if (vref <= 0)
            {
                vref = VREF_BYPASS;
            }

            bool isSrss = !CyParameters.IsP4;
            return GetVrefMillivolts(vref, vdda, isSrss);
        }

        static public int GetSnsCapGain(double vref, double vdda)
        {
            // Uses the same input rules as GetSnsCapVrefMv but returns the table index instead of
            // millivolts.
            if (ShouldBypassRefGen(vdda))
            {
                vref = VREF_BYPASS;
            }
            else if (vref <= 0)
            {
                vref = VREF_BYPASS;
            }

            bool isSrss = !CyParameters.IsP4;
            return GetGain(vref, vdda, isSrss);
        }

        static public int GetCsdGain(double vref, double vdda, bool isCsdV2, bool isSrss, CyEIdacConfig csdIdacConfig)
        {
            // Mirrors GetCsdVrefMv but returns the table index; CSD v1 always gives 31.
            if (isCsdV2)
            {
                if (vref <= 0)
                    vref = GetProposedCsdVref(vdda, isSrss, csdIdacConfig);


                return GetGain(vref, vdda, isSrss);
            }

            return CSDV1_GAIN;
        }

        static public int GetAdcGain(double vref, double vdda)
        {
            // Applies GetAdcVrefMv's input rules and returns the snapped table index.
            if (ShouldBypassRefGen(vdda))
            {
                vref = VREF_BYPASS;
            }
            else if (vref <= 0)
            {
                vref = GetProposedAdcVref(vdda);
            }

            bool isSrss = !CyParameters.IsP4;
            return GetGain(vref, vdda, isSrss);
        }

        private static bool ShouldBypassRefGen(double vdda)
        {
            // Only P4 devices can bypass; every other family always uses the refgen.
            return CyParameters.IsP4 && vdda < VDDA_BYPASS_MAX;
        }

        static public int GetAdcIdacDefault(double vref, double vdda, double fclkKhz, CyEAdcResolution resolution,
            CyEAdcMeasureModeType measureMode, bool isP4AS3)
        {
            // maxCode is the full-scale code for (int)resolution + 1 bits, so the enum's
            // underlying value sets the bit count.
            double maxCode = Math.Pow(2, (int)resolution + 1) - 1;
            double vrefVolts = GetAdcVrefMv(vref, vdda) / 1000.0;
            if (measureMode == CyEAdcMeasureModeType.FullRangeMode)
            {
                // Full-range mode uses the larger of VREF and VDDA minus VREF, so vdda 3.3 with
                // 1.2 V gives 2.1 V.
                vrefVolts = Math.Max(vrefVolts, vdda - vrefVolts);
            }

            // Example: fclk 48000 kHz, 1.2 V and maxCode 1023 give 48000 × 21750 × 1.2 / 1023 /
            // 37500 ≈ 32.66.
            double idac = fclkKhz * 21750 * vrefVolts / maxCode / 37500;
            if (isP4AS3)
            {
                // P4AS3 parts raise the estimate by 30% before clamping.
                idac *= 1.3;
            }
            // The estimate is clamped to 1..127 before rounding up, so 32.66 becomes 33 and
            // anything above 126 becomes 127.
            return (int)Math.Ceiling(Math.Max(1, Math.Min(127, idac)));
        }

        #endregion

        #region Constants

        /// <summary>
        /// Scans all 32 entries, skipping any whose voltage (scaled for SRSS) exceeds the ceiling,
        /// and keeps the nearest. The strict comparison keeps the lower index on ties. -1 comes
        /// back only if every entry is skipped.
        /// </summary>
        private static int GetGainByVref(double vref, double max, bool srss)
        {
            int gain = -1;
            double diff = double.MaxValue;
            for (int i = 0; i < VREF_GAIN_TABLE.Length; ++i)
            {
                double curVref = GetVrefByGain(i, srss);
                if (curVref > max)
                    continue;
                double curDiff = Math.Abs(vref - curVref);
                if (curDiff < diff)
                {
                    diff = curDiff;
                    gain = i;
                }
            }
            return gain;
        }

        private static double GetVrefByGain(int gain, bool srss)
        {
            // An index outside the table falls back to 1.2 V. With SRSS any result is then scaled
            // by two thirds, so index 31 gives 0.8 V.
            double vRef = VREF_FALLBACK;
            if (gain >= 0 && gain < VREF_GAIN_TABLE.Length)
            {
                vRef = VREF_GAIN_TABLE[gain];
            }
            if (srss)
            {
                vRef *= VREF_FACTOR;
            }
            return vRef;
        }

        #endregion
    }
}
