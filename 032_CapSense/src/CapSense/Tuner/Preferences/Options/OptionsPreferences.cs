/*
 * Option sets for the tuner's options pages, built on a base that tracks changes. Each property
 * setter goes through SetIfChanged, which stores the value and marks the object dirty only when
 * the value differs. PropertyChanged is raised only in that case, after the field already holds
 * the new value. The logging set adds per-widget and per-sensor lists. These are replaced whole
 * through their setters, or edited in place and announced with NotifyWidgetChanged and
 * NotifySensorChanged.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CapSense.Tuner.Preferences.Options
{
    [Serializable]
    public class CyOptionsPreferencesBase : System.ComponentModel.INotifyPropertyChanged, ICyDirty
    {
        /// <summary>
        /// NonSerialized keeps handlers out of binary serialization, and XmlIgnore keeps IsDirty
        /// out of XML.
        /// </summary>
        [field: NonSerialized]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        [XmlIgnore]
        public bool IsDirty { get; protected set; }

        /// <summary>
        /// Uses the type's default equality, so strings compare by content and null equals null.
        /// Example: setting LogDuration to its current 100000 returns false and raises nothing;
        /// setting 50000 stores it, sets IsDirty and returns true. Within these classes IsDirty is
        /// only ever set to true.
        /// </summary>
        protected bool SetIfChanged<T>(ref T member, T value)
        {
            if (!EqualityComparer<T>.Default.Equals(value, member))
            {
                member = value;
                IsDirty = true;

                return true;
            }

            return false;
        }

        protected void NotifyPropertyChanged(string propertyName)
        {
            // If event not null - call it
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [Serializable]
    public class CyLoggingPreferences : CyOptionsPreferencesBase
    {
        private const int LOG_SAMPLES_DEF = 100000;

        private string m_logFile;
        private bool m_logAppend;
        private int m_logDuration;

        public CyLoggingPreferences()
        {
            m_logFile = null;
            m_logAppend = false;
            m_logDuration = LOG_SAMPLES_DEF;

            // The lists start empty rather than null. Their setters bypass SetIfChanged, so
            // replacing or editing a list does not set IsDirty.
            WidgetLogProps = new List<CyWidgetLogProperties>();
            SensorLogProps = new List<CySensorLogProperties>();
        }

        [XmlElement("LogFile")]
        public string LogFile
        {
            get { return m_logFile; }
            set
            {
                if (SetIfChanged(ref m_logFile, value))
                    NotifyPropertyChanged("LogFile");
            }
        }

        [XmlElement("LogAppend")]
        public bool LogAppend
        {
            get { return m_logAppend; }
            set
            {
                if (SetIfChanged(ref m_logAppend, value))
                    NotifyPropertyChanged("LogAppend");
            }

        }

        [XmlElement("LogDuration")]
        public int LogDuration
        {
            get { return m_logDuration; }
            set
            {
                if (SetIfChanged(ref m_logDuration, value))
                    NotifyPropertyChanged("LogDuration");
            }
        }


        [XmlElement("WidgetLogProps")]
        public List<CyWidgetLogProperties> WidgetLogProps { get; set; }

        [XmlElement("SensorLogProps")]
        public List<CySensorLogProperties> SensorLogProps { get; set; }

        /// <summary>
        /// Runtime-only widget collection, left out of XML.
        /// </summary>
        [XmlIgnore]
        public IEnumerable<CyWidget> Widgets { get; set; }
       
        /// <summary>
        /// Raises PropertyChanged under the list property's name for changes made inside the list,
        /// which no setter sees; IsDirty is left as it is.
        /// </summary>
        public void NotifyWidgetChanged()
        {
            NotifyPropertyChanged("WidgetLogProps");
        }

        public void NotifySensorChanged()
        {
            NotifyPropertyChanged("SensorLogProps");
        }
    }

    [Serializable]
    public class CyGraphPreferences : CyOptionsPreferencesBase
    {
        private int m_seriesThickness;

        public CyGraphPreferences()
        {
            m_seriesThickness = 1;
        }

        [XmlElement("SeriesThickness")]
        public int SeriesThickness
        {
            get { return m_seriesThickness; }

            set
            { 
                if (SetIfChanged(ref m_seriesThickness, value))
                    NotifyPropertyChanged("SeriesThickness");
            }
        }
    }
}
