/*
 * One option set holding graph series thickness, 1 by default.
 */
using System;

using System.Xml.Serialization;

namespace CapSense_P4_v3_0.Tuner.Preferences.Options
{
    [Serializable]
    public class CyGraphPreferences : CyOptionsPreferencesBase
    {
        public CyGraphPreferences()
        {
            m_seriesThickness = 1;
        }

        int m_seriesThickness;

        [XmlElement("SeriesThickness")]
        public int SeriesThickness
        {
            get { return m_seriesThickness; }
            // Assigning the current value, e.g. 1 on a new object, neither marks it dirty nor
            // raises PropertyChanged.
            set { if (SetIfChanged(ref m_seriesThickness, value)) NotifyPropertyChanged("SeriesThickness"); }
        }
    }
}
