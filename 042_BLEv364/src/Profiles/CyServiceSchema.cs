/*
 * XML serialization types for a GATT service definition. CyService is the root Service element and
 * holds its characteristics, and each characteristic holds a requirement, one or more property
 * sets and a list of descriptors, each with its own requirement and read/write properties.
 * Unqualified forms mean child elements carry no namespace prefix. A bitfield wrapper and a UART
 * polarity enum sit alongside.
 */
namespace BLE_v3_64
{
    using System;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    /// <summary>
    /// Root element Service of a GATT service definition: its characteristics, each with the
    /// requirement, the property sets and the descriptors the service asks of it.
    /// </summary>
    [Serializable, XmlRoot(Namespace = "", IsNullable = false, ElementName = "Service"), XmlType(AnonymousType = true, TypeName = "Service")]
    public class CyService : ICyBaseBleObject
    {
        /// <summary>
        /// Named XmlElement on an array writes each entry as a repeated InformativeText element
        /// straight under Service, with no wrapping element.
        /// </summary>
        [XmlElement("InformativeText", Form = XmlSchemaForm.Unqualified)]
        public CyInformativeText[] InformativeText { get; set; }

        /// <summary>
        /// Entries sit inside a Characteristics wrapper, one Characteristic element each; the empty
        /// default stays when the wrapper is absent, so loops over Length run zero times instead of
        /// hitting null.
        /// </summary>
        [XmlArrayItem("Characteristic", Form = XmlSchemaForm.Unqualified, IsNullable = false), XmlArray(Form = XmlSchemaForm.Unqualified)]
        public CyServiceCharacteristicsCharacteristic[] Characteristics { get; set; } = new CyServiceCharacteristicsCharacteristic[0];

        [XmlAttribute]
        public string name { get; set; }

        /// <summary>
        /// type is the string ID under which the service is looked up among the BLE objects.
        /// </summary>
        [XmlAttribute]
        public string type { get; set; }

        [XmlAttribute]
        public string uuid { get; set; }
    }

    /// <summary>
    /// One characteristic as a service lists it, with the rules that service places on it rather
    /// than the characteristic's own definition.
    /// </summary>
    [Serializable, XmlType(AnonymousType = true, TypeName = "ServiceCharacteristicsCharacteristic")]
    public class CyServiceCharacteristicsCharacteristic
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public CyERequirement Requirement { get; set; }

        /// <summary>
        /// One set for most characteristics; a HID Report has three, one per report type
        /// (input, output, feature).
        /// </summary>
        [XmlElement("Properties", Form = XmlSchemaForm.Unqualified)]
        public CyServiceCharacteristicPropertiesBase[] Properties { get; set; }

        /// <summary>
        /// Unlike Characteristics this has no default, so a characteristic without a Descriptors
        /// wrapper leaves the property null.
        /// </summary>
        [XmlArrayItem("Descriptor", Form = XmlSchemaForm.Unqualified, IsNullable = false), XmlArray(Form = XmlSchemaForm.Unqualified)]
        public CyServiceCharacteristicDescriptorBase[] Descriptors { get; set; }

        [XmlAttribute]
        public string name { get; set; }

        [XmlAttribute]
        public string type { get; set; }
    }

    [Serializable, XmlType(AnonymousType = true, TypeName = "ServiceCharacteristicProperties")]
    public class CyServiceCharacteristicPropertiesBase
    {
        /// <summary>
        /// Each property is an optional element; when it is absent the enum keeps its default value
        /// rather than null.
        /// </summary>
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public CyEPropertyRequirements Read { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public CyEPropertyRequirements Write { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public CyEPropertyRequirements WriteWithoutResponse { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public CyEPropertyRequirements SignedWrite { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public CyEPropertyRequirements ReliableWrite { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public CyEPropertyRequirements Notify { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public CyEPropertyRequirements Indicate { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public CyEPropertyRequirements WritableAuxiliaries { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public CyEPropertyRequirements Broadcast { get; set; }
    }

    /// <summary>
    /// A descriptor entry under a service characteristic, with its requirement and optional
    /// read/write properties.
    /// </summary>
    [Serializable, XmlType(AnonymousType = true, TypeName = "ServiceCharacteristicDescriptor")]
    public class CyServiceCharacteristicDescriptorBase
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public CyEDescriptorRequirements Requirement { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public CyCharacteristicDescriptorPropertiesBase Properties { get; set; }

        [XmlAttribute]
        public string name { get; set; }

        [XmlAttribute]
        public string type { get; set; }
    }

    [Serializable, XmlType(AnonymousType = true, TypeName = "DescriptorProperties")]
    public class CyCharacteristicDescriptorPropertiesBase
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public CyEPropertyRequirements Read { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public CyEPropertyRequirements Write { get; set; }
    }

    /// <summary>The BitField element of a field: its bits.</summary>
    [Serializable, XmlType(AnonymousType = true, TypeName = "Bitfield")]
    public class CyBitfieldBase
    {
        /// <summary>
        /// Bit entries repeat directly under the BitField element without a wrapper; with none
        /// present the array stays null.
        /// </summary>
        [XmlElement("Bit", Form = XmlSchemaForm.Unqualified)]
        public CyBitfieldBitBase[] Bit { get; set; }
    }

    /// <summary>
    /// Member names are written and read as they stand, double underscore included.
    /// </summary>
    public enum CyEUartPolarityType
    {
        SCB_P4__ACTIVE_LOW,
        SCB_P4__ACTIVE_HIGH
    }
}
