/*
 * Holds one widget's logging choices, read and written as a WidgetLog XML element. RestoreDefaults
 * clears both flags but keeps Name.
 */
using System.Xml.Serialization;

namespace CapSense
{
	[XmlType("WidgetLog")]
	public class CyWidgetLogProperties
	{
		[XmlElement("Name")]
		public string Name
		{
			get;
			set;
		}

		[XmlElement("WdgtStatus")]
		public bool WdgtStatus
		{
			get;
			set;
		}

		[XmlElement("Position")]
		public bool Position
		{
			get;
			set;
		}

		public void RestoreDefaults()
		{
			WdgtStatus = false;
			Position = false;
		}
	}
}
