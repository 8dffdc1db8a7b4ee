using System;
using System.Xml.Serialization;

namespace NorleNo.Device.FitterPSoC.P35.DMAWizard
{
	/// <summary>
	/// Direction for bulk mode - flexed mode assumes both for now.
	/// </summary>
	[XmlType("Direction")]
	[Serializable]
    public enum CyDMADirection
	{
		/// <summary>
		/// The XmlEnum names are lower case, so serialized files keep these strings even if the
		/// members are renamed.
		/// </summary>
		[XmlEnum("source")]
		Source = 0,
		[XmlEnum("destination")]
		Destination = 1,
		[XmlEnum("both")]
		Both = 2
	}

}
