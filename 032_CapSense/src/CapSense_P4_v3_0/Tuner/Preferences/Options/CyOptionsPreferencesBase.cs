/*
 * Base for option sets: setters call SetIfChanged, which stores a differing value and sets
 * IsDirty, then NotifyPropertyChanged to raise the event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using System.Xml.Serialization;

namespace CapSense_P4_v3_0.Tuner.Preferences.Options
{
    [Serializable]
    public class CyOptionsPreferencesBase : INotifyPropertyChanged, ICyDirty
    {
        /// <summary>
        /// The event field is kept out of binary serialization and IsDirty out of XML, so neither
        /// is saved.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        
        [XmlIgnore]
        public bool IsDirty 
        { 
            get; 
            // Nothing here clears IsDirty once set.
            protected set; 
        }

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

        protected void NotifyPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
