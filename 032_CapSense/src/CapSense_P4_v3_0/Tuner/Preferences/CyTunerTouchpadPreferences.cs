/*
 * Lists per-widget touchpad display settings and finds entries by exact, case-sensitive
 * WidgetName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace CapSense_P4_v3_0.Tuner.Preferences
{
    [XmlType("TunerTouchpadPreferences")]
    [Serializable]
    public class CyTunerTouchpadPreferences : List<CyTouchpadDisplaySettings>
    {
        /// <summary>
        /// Returns specific settings
        /// </summary>
        public CyTouchpadDisplaySettings GetSetting(string widgetName)
        {
            // An unknown name gives a fresh default object that is not added, so changes to it
            // persist only through SetSettings.
            return this.FirstOrDefault(x => x.WidgetName.Equals(widgetName)) ?? new CyTouchpadDisplaySettings();
        }

        /// <summary>
        /// Sets settings
        /// </summary>
        public void SetSettings(string widgetName, CyTouchpadDisplaySettings settings)
        {
            // Only the first match is replaced, keeping its position; a new entry is appended as
            // passed, with its WidgetName left untouched.
            CyTouchpadDisplaySettings displaySettings = this.FirstOrDefault(x => x.WidgetName.Equals(widgetName));
            if (displaySettings == null)
            {
                this.Add(settings);
                return;
            }

            this[this.IndexOf(displaySettings)] = settings;
        }
    }
}
