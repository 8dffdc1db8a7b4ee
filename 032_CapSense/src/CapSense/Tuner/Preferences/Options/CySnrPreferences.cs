/*
 * Holds the SNR option settings for XML storage, and raises a property-change notification through
 * the base class whenever a setter stores a new value.
 */
using System;
using System.Xml.Serialization;

namespace CapSense.Tuner.Preferences.Options
{
    [Serializable]
    public class CySnrPreferences : CyOptionsPreferencesBase
    {
        /// <summary>
        /// Defaults: noise and signal counts of 500 each, spike limit 0, the peak-to-peak noise
        /// method and a pass level of 5.
        /// </summary>
        public CySnrPreferences()
            : base()
        {
            NoiseCount = 500;
            SignalCount = 500;
            SpikeLimit = 0;
            NoiseMethod = CyESnrNoiseMethod.PeakToPeak;
            SnrPass = 5d;
        }

        #region Properties
        private int m_noiseCount;
        [XmlElement("NoiseCount")]
        public int NoiseCount
        {
            get
            {
                return m_noiseCount;
            }
            set
            {
                // NotifyPropertyChanged runs only when SetIfChanged returns true, so assigning the
                // current value raises nothing. The string passed must match the property name for
                // anything bound to it by name. Every setter below repeats this pattern with its
                // own field and name.
                if (SetIfChanged<int>(ref m_noiseCount, value) == true)
                {
                    NotifyPropertyChanged("NoiseCount");
                }
            }
        }

        private int m_signalCount;
        [XmlElement("SignalCount")]
        public int SignalCount
        {
            get
            {
                return m_signalCount;
            }
            set
            {
                if (SetIfChanged<int>(ref m_signalCount, value) == true)
                {
                    NotifyPropertyChanged("SignalCount");
                }
            }
        }

        private int m_spikeLimit;
        [XmlElement("SpikeLimit")]
        public int SpikeLimit
        {
            get
            {
                return m_spikeLimit;
            }
            set
            {
                if (SetIfChanged<int>(ref m_spikeLimit, value) == true)
                {
                    NotifyPropertyChanged("SpikeLimit");
                }
            }
        }

        private CyESnrNoiseMethod m_noiseMethod;
        [XmlElement("NoiseMethod")]
        public CyESnrNoiseMethod NoiseMethod
        {
            get
            {
                return m_noiseMethod;
            }
            set
            {
                if (SetIfChanged<CyESnrNoiseMethod>(ref m_noiseMethod, value) == true)
                {
                    NotifyPropertyChanged("NoiseMethod");
                }
            }
        }

        /// <summary>
        /// The field name differs from the property's. Only the public property is serialized,
        /// under the element name SnrPass.
        /// </summary>
        private double m_pass;
        [XmlElement("SnrPass")]
        public double SnrPass
        {
            get
            {
                return m_pass;
            }
            set
            {
                if (SetIfChanged<double>(ref m_pass, value) == true)
                {
                    NotifyPropertyChanged("SnrPass");
                }
            }
        }
        #endregion
    }
}
