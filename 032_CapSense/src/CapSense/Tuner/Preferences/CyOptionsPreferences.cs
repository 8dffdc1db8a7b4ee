/*
 * Groups the SNR, graph and logging option sets under one XML element named Options, and each
 * starts with its own defaults. GetPreferences picks the set that belongs to an options control,
 * and SetPreferences puts one back according to its runtime type. An options page can therefore
 * edit a set and hand it back.
 */
using System;
using System.Xml.Serialization;
using CapSense.Tuner.Controls.Options;
using CapSense.Tuner.Preferences.Options;

namespace CapSense.Tuner.Preferences
{
    [Serializable]
    [XmlType("Options")]
    public class CyOptionsPreferences
    {
        private CySnrPreferences m_snr;
        private CyGraphPreferences m_graph;
        private CyLoggingPreferences m_logging;

        public CyOptionsPreferences()
        {
            m_snr = new CySnrPreferences();
            m_graph = new CyGraphPreferences();
            m_logging = new CyLoggingPreferences();
        }

        [XmlElement("SNR")]
        public CySnrPreferences Snr
        {
            get { return m_snr; }
            set
            {
                m_snr = value;
            }
        }

        [XmlElement("Graph")]
        public CyGraphPreferences Graph
        {
            get { return m_graph; }
            set
            {
                m_graph = value;
            }
        }

        [XmlElement("Logging")]
        public CyLoggingPreferences Logging
        {
            get { return m_logging; }
            set
            {
                m_logging = value;
            }
        }

        /// <summary>
        /// Returns the stored instance itself, so changes made through it take effect without
        /// SetPreferences. Any other control type yields null.
        /// </summary>
        public CyOptionsPreferencesBase GetPreferences(CyOptionsControl control)
        {
            if (control is CySnrOptionsControl)
                return Snr;
            if (control is CyGraphOptionsControl)
                return Graph;
            if (control is CyLoggingOptionsControl)
                return Logging;

            return null;
        }

        /// <summary>
        /// A null or unrecognised argument matches no branch and changes nothing.
        /// </summary>
        public void SetPreferences(CyOptionsPreferencesBase preferences)
        {
            if (preferences is CySnrPreferences)
            {
                Snr = preferences as CySnrPreferences;
                return;
            }

            if (preferences is CyGraphPreferences)
            {
                Graph = preferences as CyGraphPreferences;
                return;
            }

            if (preferences is CyLoggingPreferences)
            {
                Logging = preferences as CyLoggingPreferences;
                return;
            }
        }
    }
}
