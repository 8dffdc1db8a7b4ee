using System.Xml;
using System.Xml.Serialization;

namespace CapSense
{
    /** Widget Signals Logging Common Properties */
    [XmlType(TypeName = "WidgetLog")]
    public class CyWidgetLogProperties
    {
        /** Widget Name */
        [XmlElement("Name")]
        public string Name { get; set; }
        /** Save Widget Status Flag*/
        [XmlElement("WdgtStatus")]
        public bool WdgtStatus { get; set; }
        /** Save Widget Touch Location Flag*/
        [XmlElement("Position")]
        public bool Position { get; set; }

        /** Restore defaults*/
        public void RestoreDefaults()
        {
            // Only the two logging flags are reset; Name is left as it is, so the entry stays tied
            // to its widget.
            WdgtStatus = false;
            Position = false;
        }
    }
}
