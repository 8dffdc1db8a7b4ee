/*
 * Holds the SNR test settings as XML-serializable properties with change notification from the
 * base class. Each setter passes its backing field by reference to SetIfChanged and raises
 * NotifyPropertyChanged with the property's name only when that call returns true, so assigning an
 * unchanged value raises nothing. The constructor sets its defaults through the same setters.
 */
namespace CapSense_P4_v3_0.Tuner.Preferences.Options
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// SNR Settings
    /// </summary>
    [Serializable]
    public class CySnrPreferences : CyOptionsPreferencesBase
    {
        #region fields

        #region backend fields

        /// <summary>
        /// Number of data changes while acquiring Noise data
        /// </summary>
        private int m_noiseCount;

        /// <summary>
        /// Number of data changes while acquiring Signal data
        /// </summary>
        private int m_signalCount;

        /// <summary>
        /// Method of calculating noise
        /// </summary>
        private CyESnrNoiseMethod m_noiseMethod;

        /// <summary>
        /// Minimum SNR value to pass test
        /// </summary>
        private double m_pass;

        #endregion

        #endregion

        #region ctors

        /// <summary>
        /// Initializes new instance of CySnrPreferences class with default values
        /// </summary>
        public CySnrPreferences()
        {
            // XmlSerializer calls this constructor before applying stored elements, so these
            // defaults remain for any element missing from the file.
            this.NoiseCount = 500;
            this.SignalCount = 500;
            this.NoiseMethod = CyESnrNoiseMethod.PeakToPeak;
            this.SnrPass = 5.0;
        }

        #endregion

        #region properties

        [XmlElement("NoiseCount")]
        public Int32 NoiseCount
        {
            get
            {
                return this.m_noiseCount;
            }

            set
            {
                if (this.SetIfChanged<Int32>(ref this.m_noiseCount, value))
                {
                    // The name passed must match the property name exactly, or listeners matching
                    // by name will miss the change.
                    this.NotifyPropertyChanged("NoiseCount");
                }
            }
        }

        [XmlElement("SignalCount")]
        public Int32 SignalCount
        {
            get
            {
                return this.m_signalCount;
            }

            set
            {
                if (this.SetIfChanged<Int32>(ref this.m_signalCount, value))
                {
                    this.NotifyPropertyChanged("SignalCount");
                }
            }
        }

        [XmlElement("NoiseMethod")]
        public CyESnrNoiseMethod NoiseMethod
        {
            get
            {
                return this.m_noiseMethod;
            }

            set
            {
                if (this.SetIfChanged<CyESnrNoiseMethod>(ref this.m_noiseMethod, value))
                {
                    this.NotifyPropertyChanged("NoiseMethod");
                }
            }
        }

        /// <summary>
        /// The element and property are named SnrPass, though the backing field is m_pass.
        /// </summary>
        [XmlElement("SnrPass")]
        public double SnrPass
        {
            get
            {
                return this.m_pass;
            }

            set
            {
                // The pass threshold is a double; for example, with the default 5.0, assigning 5.0
                // again raises no notification.
                if (this.SetIfChanged<double>(ref this.m_pass, value))
                {
                    this.NotifyPropertyChanged("SnrPass");
                }
            }
        }
        #endregion
    }
}
