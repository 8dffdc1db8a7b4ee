using System.Xml.Serialization;

namespace CapSense
{
    /// <summary>
    /// Every sensor selects which values will be displayed on the terminal.
    /// </summary>
    [XmlType("SensorLog")]
    public class CySensorLogProperties
    {
        /// <summary>
        /// Toggle <c>true</c> to include raw data for this sensor. Default value <c>false</c>.
        /// </summary>
        [XmlElement("Raw")]
        public bool Raw;
        
        /// <summary>
        /// Toggle <c>true</c> to include baseline data for this sensor. Default value <c>false</c>.
        /// </summary>
        [XmlElement("Bsln")]
        public bool Bsln;

        /// <summary>
        /// Toggle <c>true</c> to include diff data for this sensor. Default value <c>false</c>.
        /// </summary>
        [XmlElement("Diff")]
        public bool Diff;

        /// <summary>
        /// Toggle <c>true</c> to include sensor status for this sensor. Default value <c>false</c>.
        /// </summary>
        [XmlElement("SnsStatus")]
        public bool SnsStatus;

        /// <summary>
        /// Sensor name.
        /// </summary>
        [XmlElement("Name")]
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Restores all <see cref="CySensorLogProperties"/> to their default values.
        /// </summary>
        public void RestoreDefaults()
        {
            // Name is kept. Only the four logging flags go back to false.
            Raw = false;
            Bsln = false;
            Diff = false;
            SnsStatus = false;
        }
    }
}
