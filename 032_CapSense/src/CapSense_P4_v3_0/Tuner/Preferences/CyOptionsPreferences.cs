/*
 * Groups the SNR and graph option sets under an "Options" XML element and maps an options control,
 * or a preferences object, to the matching set by runtime type.
 */
using System;

using System.Xml;
using System.Xml.Serialization;

namespace CapSense_P4_v3_0.Tuner.Preferences
{
    using Controls = Tuner.Controls.Options;

    [Serializable]
    [XmlType("Options")]
    public class CyOptionsPreferences
    {
        public CyOptionsPreferences()
        {
            // Both sets exist from construction, so GetPreferences returns an object before any
            // load unless a setter later assigns null.
            m_snr = new Options.CySnrPreferences();
            m_graph = new Options.CyGraphPreferences();
        }

        Options.CySnrPreferences m_snr;
        Options.CyGraphPreferences m_graph;

        [XmlElement("SNR")]
        public CapSense_P4_v3_0.Tuner.Preferences.Options.CySnrPreferences Snr
        {
            get { return m_snr; }
            set { m_snr = value; }
        }

        [XmlElement("Graph")]
        public CapSense_P4_v3_0.Tuner.Preferences.Options.CyGraphPreferences Graph
        {
            get { return m_graph; }
            set { m_graph = value; }
        }

        /// <summary>
        /// A null control or any other control type yields null.
        /// </summary>
        public Options.CyOptionsPreferencesBase GetPreferences(CyOptionsControl control)
        {
            if (control is Controls.CySnrOptionsControl)
            {
                return this.Snr;
            }
            if (control is CyGraphOptionsControl)
            {
                return this.Graph;
            }
            return null;
        }

        /// <summary>
        /// The passed object itself is stored, not copied, so later edits to it show here; any
        /// other type is ignored.
        /// </summary>
        public void SetPreferences(Options.CyOptionsPreferencesBase preferences)
        {
            if (preferences is Options.CySnrPreferences)
            {
                this.Snr = preferences as Options.CySnrPreferences;
                return;
            }
            if (preferences is Options.CyGraphPreferences)
            {
                this.Graph = preferences as Options.CyGraphPreferences;
                return;
            }
        }
    }
}
