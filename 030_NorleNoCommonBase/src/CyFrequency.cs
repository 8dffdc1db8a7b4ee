using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace NorleNo.Common.Base {
    /// <summary> 
    /// Holds a real number <seealso cref="CyFrequency.m_freq"/> and an exponent of 10 <seealso cref="CyFrequency.m_unit"/>.
    /// The number and the expo disgnate the pretty unit of the frequency. For example
    ///     24.0	  MHz
    ///     1000.0    kHz
    ///     36.6      GHz
    /// Common CyFrequency objects are stored in fields like <seealso cref="UndefinedFreq"/>.
    /// Examples for creation:
    /// var freq = new CyFrequency(36.6, CyFrequency.GHZ_UNIT);
    /// var freq = CyFrequency.CreateMHz(36.6);
    /// var err = CyFrequency.TryParse("36.6 GHz", out freq);
    /// var undefinedFreq = CyFrequency.UndefinedFreq;
    /// </summary>
    public class CyFrequency : IEquatable<CyFrequency>, IComparable<CyFrequency>, IComparer<CyFrequency>, IComparer, IComparable {
        // exponent of 10 units supported
        public const byte PHZ_UNIT = 15;
        public const byte THZ_UNIT = 12;
        public const byte GHZ_UNIT = 9;
        public const byte MHZ_UNIT = 6;
        public const byte KHZ_UNIT = 3;
        public const byte HZ_UNIT = 0;

        // only used for display
        public const string PHZ_STRING = "PHz";
        public const string THZ_STRING = "THz";
        public const string GHZ_STRING = "GHz";
        public const string MHZ_STRING = "MHz";
        public const string KHZ_STRING = "kHz";
        public const string HZ_STRING = "Hz";
        public const string PERCENTAGE_STRING = "%";

        /// <summary>The unit exponents under the names the clock solvers use.</summary>
        public static class UnitConstants
        {
            public const byte UNIT_HZ = HZ_UNIT;
            public const byte UNIT_KHZ = KHZ_UNIT;
            public const byte UNIT_MHZ = MHZ_UNIT;
        }

        // The unit exponents under the other names the fitter's clock models use.
        public const byte MHZ = MHZ_UNIT, UNIT_MHZ = MHZ_UNIT, UNIT_HZ = HZ_UNIT, DEFAULT_UNIT = MHZ_UNIT;
        public static class Units { public const byte HZ = HZ_UNIT, KHZ = KHZ_UNIT, MHZ = MHZ_UNIT; }
        public static class FreqUnit { public const byte Hz = HZ_UNIT, kHz = KHZ_UNIT, MHz = MHZ_UNIT; }
        public static class BaseUnits { public const byte Hz = HZ_UNIT, kHz = KHZ_UNIT, MHz = MHZ_UNIT; }
        public static class UnitType { public const byte HZ = HZ_UNIT, KILO_HZ = KHZ_UNIT, MEGA_HZ = MHZ_UNIT; }
        public static class Cy_Unit { public const byte HZ = HZ_UNIT, KHZ = KHZ_UNIT, MEGA = MHZ_UNIT; }
        public static class CyFreqUnits { public const byte HZ = HZ_UNIT, KHZ = KHZ_UNIT, MHZ = MHZ_UNIT; }

        public const int UNIT_CONVERSION_FACTOR = 1000;
        public const int UNIT_DIFFERENCE = 3;

        private double m_freq;
        private byte m_unit;
        private bool m_undefined;
        private double m_accuracyPercent;

        /* Undefined frequency which cannot be used in calculation. You *MUST* check for this value
         * when using CyFrequency */
        public static readonly CyFrequency UndefinedFreq = new CyFrequency(0, 0, true);

        /// <summary>
        /// ctor taking a frequency value and its unit.
        /// </summary>
        /// <param name="freqValue"></param>
        public CyFrequency(double freqValue, byte unit) : this(freqValue, unit, false) { }

        /// <summary>
        /// Ctor to hold the freqfency.
        /// </summary>
        /// <param name="freqValue"></param>
        /// <param name="unit"></param>
        /// <param name="undefined">is frequency undefined?</param>
        public CyFrequency(double freqValue, byte unit, bool undefined) {
            m_freq = freqValue;
            m_unit = unit;
            m_undefined = undefined;
            m_accuracyPercent = 0;
        }

        public CyFrequency(double freqValue, byte unit, double accuracyPercent)
            : this(freqValue, unit, false)
        {
            m_accuracyPercent = accuracyPercent;
        }

        /// static creator with pretty format
        public static CyFrequency CreateMHz(double freq) {
            return new CyFrequency(freq, MHZ_UNIT);
        }

        /// static creator taking a raw frequency (frequency in Hz), automatically determining the
        /// best unit.
        public static CyFrequency Create(double freqInHz) {
            Tuple<double, byte> freqWithUnit = HzToUnit(freqInHz);
            return new CyFrequency(freqWithUnit.Item1, freqWithUnit.Item2);
        }

        /// <summary>
        /// Reads the string and trys to return a valid CyFrequency object.
        /// </summary>
        /// <param name="freqString"></param>
        /// <param name="frequency"></param>
        /// <returns></returns>
        public static CyErr TryParse(string freqString, out CyFrequency frequency) {
            string s = freqString.Trim();
            double accuracy = 0;
            var parsedAccuracy = true;
            
            // remove accuracy
            if(s.EndsWith(PERCENTAGE_STRING, StringComparison.OrdinalIgnoreCase)) {
                // look for "±" in the case accuracy is the prefix (legacy), or treat as suffix
                var idxOfAccStart = s.LastIndexOf("±");
                parsedAccuracy = false;
                if(idxOfAccStart == -1) {
                    idxOfAccStart = s.LastIndexOf(' ');
                }
                if(idxOfAccStart >= 0) {
                    var accuracyString = s.Substring(idxOfAccStart+"±".Length, s.Length - PERCENTAGE_STRING.Length - (idxOfAccStart+"±".Length)).Trim();
                    // drop accuracy from the raw frequency, so it can be used as before
                    s = s.Substring(0, idxOfAccStart).Trim();
                    if(CyBasic.TryParseResonableDouble(accuracyString,out accuracy)) {
                        parsedAccuracy = true;
                    };
                }
                
            }
            
            if (!parsedAccuracy) {
                frequency = UndefinedFreq;
                return new CyErr("Invalid frequency accuracy. Not a valid number. Accuracies should be entered as a numeric value followed by a percentage (Example: {0} 1%).", new object[]{"+/-"});
            }
            
            
            byte unit;
            string freqStringnoUnit;
            // line below is needed to handle KHz and kHz, default is kHz
            if (s.EndsWith(KHZ_STRING, StringComparison.OrdinalIgnoreCase)) {
                unit = KHZ_UNIT;
                freqStringnoUnit = s.Substring(0, s.Length - KHZ_STRING.Length).Trim();
            } else if (s.EndsWith(MHZ_STRING, StringComparison.OrdinalIgnoreCase)) {
                unit = MHZ_UNIT;
                freqStringnoUnit = s.Substring(0, s.Length - MHZ_STRING.Length).Trim();
            } else if (s.EndsWith(GHZ_STRING, StringComparison.OrdinalIgnoreCase)) {
                unit = GHZ_UNIT;
                freqStringnoUnit = s.Substring(0, s.Length - GHZ_STRING.Length).Trim();
            } else if (s.EndsWith(THZ_STRING, StringComparison.OrdinalIgnoreCase)) {
                unit = THZ_UNIT;
                freqStringnoUnit = s.Substring(0, s.Length - THZ_STRING.Length).Trim();
            } else if (s.EndsWith(PHZ_STRING, StringComparison.OrdinalIgnoreCase)) {
                unit = PHZ_UNIT;
                freqStringnoUnit = s.Substring(0, s.Length - PHZ_STRING.Length).Trim();
            } else if (s.EndsWith(HZ_STRING, StringComparison.OrdinalIgnoreCase)) {
                unit = HZ_UNIT;
                freqStringnoUnit = s.Substring(0, s.Length - HZ_STRING.Length).Trim();
            } else {
                frequency = UndefinedFreq;
                return new CyErr("Invalid frequency. Missing units. Frequencies should be entered as a numeric value followed by a unit (Example: 24.0 MHz).");
            }

            double freqValue;
            if (CyBasic.TryParseResonableDouble(freqStringnoUnit, CultureInfo.InvariantCulture, out freqValue) && freqValue > 0) {
                frequency = new CyFrequency(freqValue, unit, accuracy);
                return CyErr.Ok;
            }

            frequency = UndefinedFreq;
            return new CyErr("Invalid frequency. Not a valid number. Frequencies should be entered as a positive numeric value followed by a unit (Example: 24.0 MHz).");
        }

        /// <summary>
        /// Is frequency defined?
        /// </summary>
        public bool Undefined {
            get { return m_undefined; }
        }

        /// <summary>
        /// The value in the given unit. To determine scale relative to hertz multiply it
        /// by 10 raised to <seealso cref="Unit"/>. For example: the frequency 4'000'000'000 Hz would be represented
        /// by the pair (4, 9), for 4 GHz.
        /// </summary>
        public double FreqValue {
            get { return m_freq; }
        }

        public double AccuracyPercent {
            get { return m_accuracyPercent; }
        }

        /// <summary>
        /// Which unit the frequency is in (tens of order native to hertz).
        /// </summary>
        public byte Unit {
            get { return m_unit; }
        }

        /// <summary>
        /// Converts the given frequency into a pretty format string for display.
        /// </summary>
        /// <returns></returns>
        public override string ToString() {
            if (Undefined) {
                return "? MHz";
            }
            var unit = ConvertUnitToString(Unit, true);
            string freq;
            string accuracy;
            var accuracyVal = AccuracyPercent;
            freq = FreqValue.ToString("0.###");
            if (Math.Abs(accuracyVal) > 0.000001) {
                accuracy = string.Format("{0}{1:D}{2}", "±", accuracyVal.ToString("0.##"), PERCENTAGE_STRING);
                return string.Format("{0} {1,3}   {2}", freq, unit, accuracy);
            }
            return string.Format("{0} {1,3}", freq, unit);
        }

        /// <summary>
        /// Representing this frequency as a period in femtoseconds.
        /// </summary>
        /// <returns></returns>
        public double ToPeriodfs() {
            return FreqToPeriod(FreqValue, Unit);
        }

        public double GetFrequencyIn(byte units) {
            double freq = FreqValue*Math.Pow(10, (Unit - units));
            return freq;
        }

        public static bool TryConvertUnitToString(byte freqUnit, out string unit) {
            unit = ConvertUnitToString(freqUnit, false);
            return unit != String.Empty;
        }

        private static string ConvertUnitToString(byte freqUnit, bool assertIfFails) {
            var unit = string.Empty;
            switch (freqUnit) {
                case HZ_UNIT:
                    unit = HZ_STRING;
                    break;
                case KHZ_UNIT:
                    unit = KHZ_STRING;
                    break;
                case MHZ_UNIT:
                    unit = MHZ_STRING;
                    break;
                case GHZ_UNIT:
                    unit = GHZ_STRING;
                    break;
                case THZ_UNIT:
                    unit = THZ_STRING;
                    break;
                case PHZ_UNIT:
                    unit = PHZ_STRING;
                    break;
            }
            return unit;
        }

        /// <summary>
        /// given a string representation of a frequency unit, convert it to the CyFrequency unit,
        /// return an error on failure.
        /// </summary>
        /// <param name="freqUnit"></param>
        /// <returns></returns>
        public static CyErr TryConvertStringToUnit(string freqUnit, out byte unit) {
            unit = HZ_UNIT;

            string uString = freqUnit.Trim();
            uString = uString.ToLower();
            if(uString == HZ_STRING.ToLower()){
                unit = HZ_UNIT;
            } else if(uString == KHZ_STRING.ToLower()){
                unit = KHZ_UNIT;
            } else if(uString == MHZ_STRING.ToLower()){
                unit = MHZ_UNIT;
            } else if(uString == GHZ_STRING.ToLower()){
                unit = GHZ_UNIT;
            } else if(uString == THZ_STRING.ToLower()){
                unit = THZ_UNIT;
            } else if(uString == PHZ_STRING.ToLower()){
                unit = PHZ_UNIT;
            } else {
                return new CyErr("Invalid frequency.");
            }

            return CyErr.OK;
        }

        /// <summary>
        /// given a period (in fs), produce the nearest freq and unit
        /// i.e. the nearest freq to the period, that is greater than 1 in that unit
        /// </summary>
        /// <param name="period"></param>
        /// <param name="freq"></param>
        /// <param name="unit"></param>
        public static void PeriodToFreq(double period, out double freq, out byte unit) {
            if(double.IsInfinity(period) || double.IsNaN(period)) {
                freq = 0;
                unit = 0;
                return;
            }
            if(period == 0) {
                freq = 0;
                unit = PHZ_UNIT;
                return;
            }
            unit = PHZ_UNIT;
            double freqppq = 1.0/period;
            long multi = 1;
            while(freqppq < 1 && unit != 0) {
                unit -= UNIT_DIFFERENCE;
                freqppq *= UNIT_CONVERSION_FACTOR;
                multi *= UNIT_CONVERSION_FACTOR;
            }

            freq = ((1.0/period)*multi);
        }

        /// <summary>
        /// Convert clock frequency to period in femtoseconds.
        /// To get period frequency value expressed in <code>freqExp</code>,
        /// divide the result by (<code>freqVal</code> * pow(10, <code>freqExp</code>)).
        /// </summary>
        /// <param name="freqVal">frequency mantisse</param>
        /// <param name="freqExp">frequency exponent</param>
        /// <returns>raw period</returns>
        public static double FreqToPeriod(double freqVal, byte freqExp) {
            /// @remarks
            /// 1 femtosecond=1e-15 seconds
            /// 1 petahertz=1e15 hertz
            /// 1 second=1 hertz
            if(freqVal == 0) {
                return 0;
            }

            long multi = 1;
            for(int i = 0; i < freqExp; i++) {
                multi *= 10;
            }
            double fixedMhz = freqVal*multi;
            double period = (1e+15)/fixedMhz;

            return period;
        }

        /// <summary>
        /// Convert period in femtoseconds to a pretty CyFrequency equivalent
        /// </summary>
        /// <param name="period"></param>
        /// <returns></returns>
        public static CyFrequency PeriodToFreq(double period) {
            double freq;
            byte unit;
            PeriodToFreq(period, out freq, out unit);
            return new CyFrequency(freq, unit, freq == 0);
        }
        
        /// <summary>
        /// only a subset of all possible units might be used in PSoCDesigner.
        /// </summary>
        /// <param name="unit"></param>
        /// <returns></returns>
        public static bool IsValidUnit(byte unit) {
            switch (unit) {
                case PHZ_UNIT:
                case THZ_UNIT:
                case GHZ_UNIT:
                case MHZ_UNIT:
                case KHZ_UNIT:
                case HZ_UNIT:
                    return true;
            }
            return false;
        }

        private static Tuple<double, byte> HzToUnit(double freqInHz) {
            double cleanedFreq, freq;
            byte cleanUnit, unit;
            cleanedFreq = freq = freqInHz;
            cleanUnit = unit = 0;

            while (true) {
                freq = freq/1000;
                unit = (byte) (unit + 3);
                if (freq < 1 || unit > PHZ_UNIT) {
                    break;
                }
                cleanedFreq = freq;
                cleanUnit = unit;
            }

            return new Tuple<double, byte>(cleanedFreq, cleanUnit);
        }

        /// <summary>
        /// Allow comparing of two frequencies.  E.g. 2 Hz < 1 kHz.
        /// Even deals will be crappy inputs such as by implicitly inclusion handling of nulls.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static int CompareFreqs( CyFrequency x, CyFrequency y ) {
            if ( x == null ) {
                if ( y == null ) {
                    return 0;
                }
                return -1;
            }
            if ( y == null ) {
                return 1;
            }

            double xPer = FreqToPeriod(x.FreqValue, x.Unit);
            double yPer = FreqToPeriod(y.FreqValue, y.Unit);

            if (xPer == 0) {
                if (yPer == 0) {
                    return 0;
                }
                return -1;
            }
            if (yPer == 0) {
                return 1;
            }

            if ( xPer < yPer )
                return 1;
            if ( xPer > yPer )
                return -1;
                
            return 0;
        }
        
        #region IComparer<CyFrequency> Members

        /// <summary>
        /// Allow comparing of two frequencies.  E.g. 2 Hz < 1 kHz.
        /// Even deals will be crappy inputs such as by implicitly inclusion handling of nulls.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int Compare(CyFrequency x, CyFrequency y) {
            return CompareFreqs(x, y);
        }

        #endregion

        #region IComparer Members

        int IComparer.Compare( object x, object y ) {
            CyFrequency left = x as CyFrequency;
            CyFrequency right = y as CyFrequency;
            if ( left == null || right == null ) {
                return Comparer.DefaultInvariant.Compare(x, y);
            }
            return Compare(left, right);
        }

        #endregion

        #region IEquatable<CyFrequency> Members

        public override bool Equals(Object obj) {
            return (obj is CyFrequency) && Equals((CyFrequency) obj);
        }

        public override int GetHashCode() {
            return m_freq.GetHashCode()^m_unit.GetHashCode()^m_undefined.GetHashCode();
        }

        public bool Equals(CyFrequency other) {
            if(other == null) {
                return false;
            }

            if(m_freq == other.m_freq && m_unit == other.m_unit && m_undefined == other.m_undefined) {
                return true;
            }
            return false;
        }

        #endregion

        #region IComparable<CyFrequency> Members

        /// <summary>
        /// Same as <seealso cref="CompareFreqs"/>.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public int CompareTo(CyFrequency other) {
            return Compare(this, other);
        }

        #endregion

        #region IComparable Members

        /// <summary>
        /// Same as <seealso cref="CompareFreqs"/>.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int CompareTo(Object obj) {
            return ((IComparer)this).Compare(this, obj);
        }

        #endregion
    }

    /// <summary>The units of a frequency by the names the fitter's chips and clocks give them (the power of ten of hertz).</summary>
    public static class CyFrequencyUnits
    {
        public const byte HZ = CyFrequency.HZ_UNIT;
        public const byte KHZ = CyFrequency.KHZ_UNIT;
        public const byte MHZ = CyFrequency.MHZ_UNIT;
    }
}
