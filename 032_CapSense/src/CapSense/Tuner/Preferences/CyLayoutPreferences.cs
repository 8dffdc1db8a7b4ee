/*
 * Window layout kept between sessions as XML: splitter position, form location, size and window
 * state. Only the splitter distance gets a set default; the others start as an empty point, an
 * empty size and Normal.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Serialization;

namespace CapSense.Tuner.Preferences
{
    [Serializable]
    public class CyLayoutPreferences
    {
        public CyLayoutPreferences()
        {
            WidgetViewSplitterDistance = CyTunerConst.WIDGET_VIEW_PANEL_SPLITTER_DISTANCE;
        }

        [XmlElement("WidgetViewSplitterDistance")]
        public int WidgetViewSplitterDistance { get; set; }
        [XmlElement("FormLocation")]
        public Point FormLocation { get; set; }
        [XmlElement("FormSize")]
        public Size FormSize { get; set; }
        [XmlElement("WindowState")]
        public FormWindowState WindowState { get; set; }
    }
}
