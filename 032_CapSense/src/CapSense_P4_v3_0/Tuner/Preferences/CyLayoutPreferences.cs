/*
 * Holds the main window's location, size, state and widget-view splitter position as
 * XML-serializable values, each written under an element of its own name.
 */
using System;

using System.Windows.Forms;
using System.Drawing;

using System.Xml.Serialization;

namespace CapSense_P4_v3_0.Tuner.Preferences
{
    [Serializable]
    public class CyLayoutPreferences
    {
        public CyLayoutPreferences()
        {
            // Only the splitter gets a start value; location and size stay empty and WindowState
            // stays Normal until set.
            WidgetViewSplitterDistance = CyTunerConst.WIDGET_VIEW_PANEL_SPLITTER_DISTANCE;
        }
        [XmlElementAttribute("WidgetViewSplitterDistance")]
        public Int32 WidgetViewSplitterDistance
        {
            get;
            set;
        }

        [XmlElementAttribute("FormLocation")]
        public Point FormLocation
        {
            get;
            set;
        }

        [XmlElementAttribute("FormSize")]
        public Size FormSize
        {
            get;
            set;
        }

        [XmlElementAttribute("WindowState")]
        public FormWindowState WindowState
        {
            get;
            set;
        }
    }
}
