/*
 * Holds the user's filter parameters: pass type, shape, primary and secondary frequencies, gain,
 * sample rate and source, order and mod bit. It persists them as a string map under fixed keys
 * through DumpSettings and LoadSettings. Most setters raise the m_notify flag only when the value
 * really changes. SendInterfaceNotifier later calls the registered callback once and clears the
 * flag, so several edits lead to a single refresh. LoadSettings writes fields directly and so
 * never raises the flag. The static SerializeList and the instance DeSerializeList convert a list
 * of doubles to and from a slash-separated string.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using NorleNo.Extensions.Gde;

namespace SwitchedCapFilter_v1_10
{
    public class CyFILTBiquadSettings
    {
        CyFilterPass m_passType = CyFilterPass.LOW_PASS;
        CyFilterShape m_shape = CyFilterShape.BUTTERWORTH;
        CyFilterSampleSource m_sampleSource = CyFilterSampleSource.AUTO;

        /// <summary>
        /// The rate the user asked for is kept apart from the achieved rate, which SampleRate
        /// exposes; both start at 1000.
        /// </summary>
        double m_userSampleRate = 1000;
        double m_achievedSampleRate = 1000;


        CyFilterGainScale m_gainScale = CyFilterGainScale.DB;
        /// <summary>
        /// Gain is stored in both dB and linear form, and nothing in this class converts one into
        /// the other when either is set.
        /// </summary>
        double m_filterGainDb = 0.0;
        double m_filterGainLinear = 1.0;
        double m_primaryFrequency = 10;
        double m_secondaryFrequency = 50;
        bool m_notchEnabled = true;

        int m_order = 2;
        bool m_modBitEnabled = false;

        // For refreshing the UI when a parameter changes
        public bool m_notify = true;
        /// <summary>
        /// The default is a no-op, so SendInterfaceNotifier can run before SetInterfaceNotifier has
        /// been called.
        /// </summary>
        Notifier m_interfaceNotifier = dummyNotify;

        // For saving and loading user settings to and from the schematic file
        string m_passTypeStr = "pass_type";
        /// <summary>
        /// These key names are shared by LoadSettings and DumpSettings; renaming one means
        /// previously saved text under the old name is no longer read.
        /// </summary>
        string m_shapeStr = "shape";
        string m_primaryFreqStr = "primary_freq";
        string m_secondaryFreqStr = "secondary_freq";
        string m_notchEnabledStr = "notchEnabled";
        string m_modBitEnabledStr = "modBitEnabled";
        string m_sampleRateSourceStr = "sampleRateSource";
        string m_uabClockDividerStr = "uabClockDivider";
        string m_sampleRateStr = "sampleRate";
        string m_userSampleRateStr = "userSampleRate";
        string m_filterGainDbStr = "filterGain_dB";
        string m_filterGainLinearStr = "filterGain_Linear";
        string m_gainScaleStr = "gainScale";

        // Settings for clock type and Uab divider
        // Stored for saving settings when complex clockdata class would make
        // string stream messy.
        [XmlIgnore]
        public CyClockData ExternalClockData { get; set; }
        /// <summary>
        /// Neither clock data property is written by DumpSettings or by XML serialization. Of the
        /// clock settings, only UabClockDivider goes into the string map.
        /// </summary>
        [XmlIgnore]
        public CyClockData InternalClockData { get; set; }
        public int UabClockDivider { get; set; }

        ///////////////////////////////////////////////////////
        // Properties
        ///////////////////////////////////////////////////////
        #region Properties
        public CyFilterPass PassType
        {
            get { return m_passType; }
            // The flag is raised only on a real change, so assigning the current value again
            // causes no refresh.
            set { if (m_passType != value) { m_passType = value; m_notify = true; } }
        }

        public CyFilterSampleSource SampleRateSource
        {
            get { return m_sampleSource; }
            set { if (m_sampleSource != value) { m_sampleSource = value; m_notify = true; } }
        }

        public bool SampleRateSourceIsExternal
        {
            get { return m_sampleSource == CyFilterSampleSource.EXTERNAL; }
        }

        public double SampleRate
        {
            get { return m_achievedSampleRate; }
            set { if (m_achievedSampleRate != value) { m_achievedSampleRate = value; m_notify = true; } }
        }

        // Userspecified sample rate.
        public double UserSampleRate
        {
            get { return m_userSampleRate; }
            // This setter, like those of FilterGainLinear and GainScale, does not raise m_notify.
            // Changing only these values leaves SendInterfaceNotifier silent.
            set { if (m_userSampleRate != value) { m_userSampleRate = value; } }
        }

        public double FilterGaindB
        {
            get { return m_filterGainDb; }
            set { if (m_filterGainDb != value) { m_filterGainDb = value; m_notify = true; } }
        }
        public double FilterGainLinear
        {
            get { return m_filterGainLinear; }
            set { if (m_filterGainLinear != value) { m_filterGainLinear = value; } }
        }
        public CyFilterGainScale GainScale
        {
            get { return m_gainScale; }
            set { if (m_gainScale != value) { m_gainScale = value; } }
        }

        public double PrimaryFrequency
        {
            get { return m_primaryFrequency; }
            set { if (m_primaryFrequency != value) { m_primaryFrequency = value; m_notify = true; } }
        }

        public double SecondaryFrequency
        {
            get { return m_secondaryFrequency; }
            set { if (m_secondaryFrequency != value) { m_secondaryFrequency = value; m_notify = true; } }
        }

        public bool NotchEnabled
        {
            get { return m_notchEnabled; }
            set { if (m_notchEnabled != value) { m_notchEnabled = value; m_notify = true; } }
        }
        public int Order
        {
            get { return m_order; }
            set { if (m_order != value) { m_order = value; m_notify = true; } }
        }

        public bool ModBitEnabled
        {
            get { return m_modBitEnabled; }
            set { if (m_modBitEnabled != value) { m_modBitEnabled = value; m_notify = true; } }
        }

        public CyFilterShape Shape
        {
            get { return m_shape; }
            set { if (m_shape != value) { m_shape = value; m_notify = true; } }
        }

        // For backwards compatibility.
        public double CenterFrequency
        {
            // These read-only aliases report the two stored frequencies under other names: Center
            // and Corner read the primary value, Notch and Bandwidth read the secondary one.
            get { return m_primaryFrequency; }
        }

        public double CornerFrequency
        {
            get { return m_primaryFrequency; }
        }

        public double NotchFrequency
        {
            get { return m_secondaryFrequency; }
        }

        public double Bandwidth
        {
            get { return m_secondaryFrequency; }
        }

        public int FilterTaps
        {
            // FilterTaps simply returns Order.
            get { return Order; }
        }

        public CyFilterPass FilterPassType
        {
            get { return PassType; }
        }

        public CyFilterShape FilterShape
        {
            get { return Shape; }
        }

        public double LowFrequency
        {
            get
            {

                // Secondary is subtracted from primary and the result is clamped at zero. With the
                // defaults 10 and 50 this gives -40, which becomes 0.
                double lo = m_primaryFrequency - m_secondaryFrequency;
                if ( lo < 0)
                {
                    lo = 0;
                }
                return lo;
            }
        }

        public double HighFrequency
        {
            get
            {
                // No clamp here: the defaults give 10 + 50 = 60, and the result is not checked
                // against the sample rate.
                return m_primaryFrequency + m_secondaryFrequency;
            }
        }
        #endregion


        /// <summary>
        /// Each key is optional, and a missing key leaves the current value in place. Enum fields
        /// fall back to AUTO, DB, LOW_PASS or BUTTERWORTH when Enum.Parse rejects the text. Numeric
        /// and boolean parse failures are not caught and propagate to the caller. Order is not read
        /// here.
        /// </summary>
        public void LoadSettings( Dictionary<string, string> settingsMap )
        {
            string tmpStr;

            if (settingsMap.ContainsKey(m_sampleRateStr))
            {
                tmpStr = settingsMap[m_sampleRateStr];
                m_achievedSampleRate = Convert.ToDouble(tmpStr);
            }
            if (settingsMap.ContainsKey(m_userSampleRateStr))
            {
                tmpStr = settingsMap[m_userSampleRateStr];
                m_userSampleRate = Convert.ToDouble(tmpStr);
            }
            if (settingsMap.ContainsKey( m_uabClockDividerStr ) )
            {
                tmpStr = settingsMap[m_uabClockDividerStr];
                // Convert.ToInt16 throws OverflowException for text above 32767 or below -32768,
                // even though the property is an int.
                this.UabClockDivider = Convert.ToInt16(tmpStr);
            }
            if (settingsMap.ContainsKey(m_sampleRateSourceStr))
            {
                tmpStr = settingsMap[m_sampleRateSourceStr];
                try
                {
                    // Enum.Parse accepts the names written by DumpSettings' ToString. It also
                    // accepts a plain number, even one that matches no member, without throwing.
                    m_sampleSource = (CyFilterSampleSource)Enum.Parse(typeof(CyFilterSampleSource), tmpStr);

                }
                catch (System.ArgumentException)
                {
                    m_sampleSource = CyFilterSampleSource.AUTO;
                }
            }

            if (settingsMap.ContainsKey(m_filterGainDbStr))
            {
                tmpStr = settingsMap[m_filterGainDbStr];
                m_filterGainDb = Convert.ToDouble(tmpStr);
            }
            if (settingsMap.ContainsKey(m_filterGainLinearStr))
            {
                tmpStr = settingsMap[m_filterGainLinearStr];
                m_filterGainLinear = Convert.ToDouble(tmpStr);
            }
            if (settingsMap.ContainsKey(m_gainScaleStr))
            {
                tmpStr = settingsMap[m_gainScaleStr];
                try
                {
                    m_gainScale = (CyFilterGainScale)Enum.Parse(typeof(CyFilterGainScale), tmpStr);

                }
                catch (System.ArgumentException)
                {
                    m_gainScale = CyFilterGainScale.DB;
                }
            }
            if (settingsMap.ContainsKey(m_passTypeStr))
            {
                tmpStr = settingsMap[m_passTypeStr];
                try
                {
                    m_passType = (CyFilterPass)Enum.Parse(typeof(CyFilterPass), tmpStr);

                }
                catch (System.ArgumentException)
                {
                    m_passType = CyFilterPass.LOW_PASS;
                }
            }
            if (settingsMap.ContainsKey(m_shapeStr))
            {
                tmpStr = settingsMap[m_shapeStr];
                try
                {
                    m_shape = (CyFilterShape)Enum.Parse(typeof(CyFilterShape), tmpStr);

                }
                catch (System.ArgumentException)
                {
                    m_shape = CyFilterShape.BUTTERWORTH;
                }
            }
            if (settingsMap.ContainsKey(m_primaryFreqStr))
            {
                tmpStr = settingsMap[m_primaryFreqStr];
                m_primaryFrequency = Convert.ToDouble(tmpStr);
            }
            if (settingsMap.ContainsKey(m_secondaryFreqStr))
            {
                tmpStr = settingsMap[m_secondaryFreqStr];
                m_secondaryFrequency = Convert.ToDouble(tmpStr);
            }
            if (settingsMap.ContainsKey(m_notchEnabledStr))
            {
                tmpStr = settingsMap[m_notchEnabledStr];
                // Convert.ToBoolean accepts "True" and "False" in any letter case, which matches
                // what bool.ToString writes.
                m_notchEnabled = Convert.ToBoolean(tmpStr);
            }
            if (settingsMap.ContainsKey(m_modBitEnabledStr))
            {
                tmpStr = settingsMap[m_modBitEnabledStr];
                m_modBitEnabled = Convert.ToBoolean(tmpStr);
            }
        }

        /// <summary>
        /// Thirteen keys are written, one for each name field. Order is not among them, so it keeps
        /// whatever value the object already holds across a dump and load.
        /// </summary>
        public Dictionary<string, string> DumpSettings()
        {
            Dictionary<string, string> settingsMap = new Dictionary<string, string>();

            settingsMap[m_passTypeStr] = m_passType.ToString();
            settingsMap[m_shapeStr] = m_shape.ToString();
            settingsMap[m_primaryFreqStr] = m_primaryFrequency.ToString();
            settingsMap[m_secondaryFreqStr] = m_secondaryFrequency.ToString();
            settingsMap[m_notchEnabledStr] = m_notchEnabled.ToString();
            settingsMap[m_modBitEnabledStr] = m_modBitEnabled.ToString();
            settingsMap[m_sampleRateStr] = m_achievedSampleRate.ToString();
            settingsMap[m_userSampleRateStr] = m_userSampleRate.ToString();
            settingsMap[m_uabClockDividerStr] = UabClockDivider.ToString();
            settingsMap[m_sampleRateSourceStr] = m_sampleSource.ToString();
            settingsMap[m_filterGainDbStr] = m_filterGainDb.ToString();
            settingsMap[m_filterGainLinearStr] = m_filterGainLinear.ToString();
            settingsMap[m_gainScaleStr] = m_gainScale.ToString();
            
            return settingsMap;
        }


        /// <summary>
        /// Every value is followed by a slash, including the last, so [1.5, 2] becomes "1.5/2/". An
        /// empty list gives an empty string.
        /// </summary>
        public static string SerializeList(List<double> BiquadUserCoefficients)
        {
            string strValue = "";
            foreach (double value in BiquadUserCoefficients)
            {
                strValue = strValue + value.ToString() + "/";
            }
            return strValue;
        }

        /// <summary>
        /// Splitting "1.5/2/" yields "1.5", "2" and "". Empty pieces are skipped, so a trailing or
        /// doubled slash adds no entries, and an empty input gives an empty list.
        /// </summary>
        public List<double> DeSerializeList(string value)
        {
            List<double> lst = new List<double>();
            string[] strarr = value.Split(new char[] { '/' });
            foreach (string str in strarr)
                if (str != "") lst.Add(Convert.ToDouble(str));
            return lst;
        }

        public void SetInterfaceNotifier( Notifier n )
        {
            m_interfaceNotifier = n;
        }

        private static void dummyNotify()
        { }

        /// <summary>
        /// The callback fires only while the flag is set, and the flag is cleared afterwards.
        /// m_notify starts true, so the first call always fires. If the callback throws, the flag
        /// stays set and the next call tries again.
        /// </summary>
        public void SendInterfaceNotifier()
        {
            if ( m_notify )
            {
                m_interfaceNotifier();
                m_notify = false;
            }
        }
    }
}
