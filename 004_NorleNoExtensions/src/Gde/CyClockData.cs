/*
 * Holds a clock's frequency and unit plus an optional id, display name, divider and accuracy, with
 * a flag set recording which of these were actually supplied. Each constructor sets the flags that
 * match its arguments, and IsAvailable and ToString consult them. ToBytes and FromBytes write and
 * read all fields in a fixed order behind a type header and version number, so version-1 streams
 * can still be read.
 */
using System;
using System.Diagnostics;
using System.Linq;
using NorleNo.Extensions.Common;

namespace NorleNo.Extensions.Gde
{
    [DebuggerDisplay("{ToString()}")]
    public sealed class CyClockData : ICyStorable
    {
        /// <summary>
        /// FromBytes must know how to read every version up to this one; streams carrying a higher
        /// number are rejected.
        /// </summary>
        private const int VERSION = 2; // Current version serialized by "ToBytes".
        /// <summary>
        /// Marks the frequency of a clock built without one; the FREQ flag, not this value, decides
        /// IsFrequencyKnown.
        /// </summary>
        private const double UNKNOWN_FREQ = -1; // This constant is used only internally.

        /// <summary>
        /// Produces an unknown clock with no flags set, so IsFrequencyKnown is false and ToString
        /// returns "&lt;unknown frequency&gt;".
        /// </summary>
        public CyClockData()
        {
            m_freq = UNKNOWN_FREQ;
            m_unit = CyClockUnit.Hz;
            m_plusAccuracyPct = 0;
            m_minusAccuracyPct = 0;
            m_divider = 0;
            m_displayName = String.Empty;
            m_infoSet = CyClockDataInfo.NONE;
        }

        public CyClockData(double freq, CyClockUnit unit)
        {
            m_freq = freq;
            m_unit = unit;
            m_plusAccuracyPct = 0;
            m_minusAccuracyPct = 0;
            m_divider = 0;
            m_displayName = String.Empty;
            m_infoSet = CyClockDataInfo.FREQ;
        }

        /// <summary>
        /// The byte is cast directly to CyClockUnit, so UnitAsExponent hands the same byte back.
        /// </summary>
        public CyClockData(double freq, Byte exp)
        {
            m_freq = freq;
            m_unit = (CyClockUnit)exp;
            m_plusAccuracyPct = 0;
            m_minusAccuracyPct = 0;
            m_divider = 0;
            m_displayName = String.Empty;
            m_infoSet = CyClockDataInfo.FREQ;
        }

        internal CyClockData(string id)
            : this()
        {
            m_id = id;
        }

        internal CyClockData(string id, double freq, CyClockUnit unit)
            : this(freq, unit)
        {
            m_id = id;
        }

        /// <summary>
        /// The chained constructor sets the FREQ flag, and this one adds the four detail flags, so
        /// ToString uses its long form.
        /// </summary>
        internal CyClockData(string id, string displayName, double freq, CyClockUnit unit, UInt32 divider,
                             double plusAccuracyPct, double minusAccuracyPct)
            : this(freq, unit)
        {
            m_id = id;
            m_displayName = displayName;
            m_divider = divider;
            m_plusAccuracyPct = plusAccuracyPct;
            m_minusAccuracyPct = minusAccuracyPct;
            m_infoSet |= CyClockDataInfo.DISPLAY_NAME;
            m_infoSet |= CyClockDataInfo.DIVIDER;
            m_infoSet |= CyClockDataInfo.PLUS_ACCURACY;
            m_infoSet |= CyClockDataInfo.MINUS_ACCURACY;
        }

        internal CyClockData(string id, string displayName, double freq, Byte exp, UInt32 divider,
                             double plusAccuracyPct, double minusAccuracyPct)
            : this(freq, exp)
        {
            m_id = id;
            m_displayName = displayName;
            m_divider = divider;
            m_plusAccuracyPct = plusAccuracyPct;
            m_minusAccuracyPct = minusAccuracyPct;
            m_infoSet |= CyClockDataInfo.DISPLAY_NAME;
            m_infoSet |= CyClockDataInfo.DIVIDER;
            m_infoSet |= CyClockDataInfo.PLUS_ACCURACY;
            m_infoSet |= CyClockDataInfo.MINUS_ACCURACY;
        }

        /// <summary>
        /// True only when every bit in info is also set in the stored flags. For example, FREQ |
        /// DIVIDER gives false for a clock built from just a frequency and unit.
        /// </summary>
        public Boolean IsAvailable(CyClockDataInfo info)
        {
            return (m_infoSet & info) == info;
        }

        public double PlusAccuracyPct
        {
            get { return m_plusAccuracyPct; }
        }

        public double MinusAccuracyPct
        {
            get { return m_minusAccuracyPct; }
        }

        public UInt32 Divider
        {
            get { return m_divider; }
        }

        public String DisplayName
        {
            get { return m_displayName; }
        }

        internal String Id
        {
            get { return m_id; }
        }

        public double Frequency
        {
            get { return m_freq; }
        }

        public CyClockUnit Unit
        {
            get { return m_unit; }
        }

        public Byte UnitAsExponent
        {
            get { return (Byte)m_unit; }
        }

        public Boolean IsFrequencyKnown
        {
            get { return IsAvailable(CyClockDataInfo.FREQ); }
        }

        public static CyClockData GetUnknownClock()
        {
            return new CyClockData();
        }

        /// <summary>
        /// Serializes this clock data into the specified binary writer.
        /// </summary>
        public CyCustErr ToBytes(CyBinaryWriter bWriter)
        {
            // The order written is type header, version, flags, id, plus and minus accuracy,
            // divider, display name, frequency, unit. FromBytes reads in exactly this order, so
            // the two methods must change together.
            CyCustErr err = bWriter.WriteTypeHeader(GetType());
            if (err.IsNotOK)
            {
                return err;
            }
            err = bWriter.Write(VERSION);
            if (err.IsNotOK)
            {
                return err;
            }
            err = bWriter.Write((Int32)m_infoSet);
            if (err.IsNotOK)
            {
                return err;
            }
            // A null id is written as an empty string, so after a round trip Id is empty rather
            // than null.
            err = bWriter.Write(m_id ?? string.Empty);
            if (err.IsNotOK)
            {
                return err;
            }
            err = bWriter.Write(m_plusAccuracyPct);
            if (err.IsNotOK)
            {
                return err;
            }
            err = bWriter.Write(m_minusAccuracyPct);
            if (err.IsNotOK)
            {
                return err;
            }
            err = bWriter.Write(m_divider);
            if (err.IsNotOK)
            {
                return err;
            }
            err = bWriter.Write(m_displayName);
            if (err.IsNotOK)
            {
                return err;
            }
            err = bWriter.Write(m_freq);
            if (err.IsNotOK)
            {
                return err;
            }
            err = bWriter.Write((Int32)m_unit);
            if (err.IsNotOK)
            {
                return err;
            }
            return CyCustErr.Ok;
        }

        /// <summary>
        /// Deserializes this clock data from the specified binary reader.
        /// </summary>
        public CyCustErr FromBytes(CyBinaryReader bReader)
        {
            // Fields are assigned as they are read, so an error partway through leaves this object
            // with a mix of old and new values.
            CyCustErr err = bReader.CheckTypeHeader(GetType());
            if (err.IsNotOK)
            {
                return err;
            }

            {
                Int32 ver;
                err = bReader.ReadInt32(out ver);
                if (err.IsNotOK)
                {
                    return err;
                }

                // A stream written with version 3 fails here, while versions 1 and 2 are accepted.
                if (ver > VERSION)
                {
                    return new CyCustErr("Unknown '{0}' version: {1}", GetType().Name, ver);
                }

                // Version-2 streams carry the flags and detail fields before the frequency. A
                // version-1 stream holds only frequency and unit, leaving flags, id, accuracy,
                // divider and name as they were.
                if (ver >= 2)
                {
                    {
                        Int32 flags;
                        err = bReader.ReadInt32(out flags);
                        if (err.IsNotOK)
                        {
                            return err;
                        }
                        m_infoSet = (CyClockDataInfo)flags;
                    }

                    err = bReader.ReadString(out m_id);
                    if (err.IsNotOK)
                    {
                        return err;
                    }

                    err = bReader.ReadDouble(out m_plusAccuracyPct);
                    if (err.IsNotOK)
                    {
                        return err;
                    }

                    err = bReader.ReadDouble(out m_minusAccuracyPct);
                    if (err.IsNotOK)
                    {
                        return err;
                    }

                    err = bReader.ReadUInt32(out m_divider);
                    if (err.IsNotOK)
                    {
                        return err;
                    }

                    err = bReader.ReadString(out m_displayName);
                    if (err.IsNotOK)
                    {
                        return err;
                    }
                }

                // Read for both versions 1 and 2, since both end with frequency and unit.
                if (ver >= 1)
                {
                    err = bReader.ReadDouble(out m_freq);
                    if (err.IsNotOK)
                    {
                        return err;
                    }

                    {
                        Int32 unit;
                        err = bReader.ReadInt32(out unit);
                        if (err.IsNotOK)
                        {
                            return err;
                        }
                        m_unit = (CyClockUnit)unit;
                    }
                }
            }

            return CyCustErr.Ok;
        }

        public override string ToString()
        {
            if (!IsFrequencyKnown)
            {
                return "<unknown frequency>";
            }
            // All four detail flags must be set for the long form. For example, id "c1", name
            // "Clk", 24 Hz, +1%, -2% and divider 4 give "c1 Clk 24 Hz +1% -2% /4"; a null id
            // prints "<no id>".
            if(IsAvailable(
                CyClockDataInfo.PLUS_ACCURACY |
                CyClockDataInfo.MINUS_ACCURACY |
                CyClockDataInfo.DIVIDER |
                CyClockDataInfo.DISPLAY_NAME))
            {
                return string.Format("{0} {1} {2} {3} +{4}% -{5}% /{6}", Id ?? "<no id>", DisplayName,
                    Frequency.ToString(), Unit.ToString(), PlusAccuracyPct, MinusAccuracyPct, Divider);
            }

            // When only the frequency is known, just the number is shown, without its unit.
            return string.Format("{0}", Frequency.ToString());
        }

        private double m_freq;

        private CyClockUnit m_unit;

        private double m_plusAccuracyPct;

        private double m_minusAccuracyPct;

        private UInt32 m_divider;

        private String m_displayName;

        private String m_id;

        /// <summary>
        /// Bit set of CyClockDataInfo values telling which fields hold real data.
        /// </summary>
        private CyClockDataInfo m_infoSet;
    }
}
