/*
 * Maps a GATT service definition document to objects through XmlSerializer. CyService is the root
 * Service element and holds characteristic entries, each with a requirement, one or more
 * property-requirement sets and descriptor entries. Characteristic and descriptor entries are
 * matched to tree nodes by comparing their type attribute with a node's StringID. Every child
 * element uses unqualified form, so the elements are read without a namespace prefix.
 */
namespace BLE_v3_10
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    /// <summary>
    /// Root element Service of a GATT service document: its characteristics, each with the
    /// property requirements and descriptors the service sets for it.
    /// </summary>
    [Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlRoot(Namespace = "", IsNullable = false, DataType = "Service", ElementName = "Service"), XmlType(AnonymousType = true, TypeName = "Service"), GeneratedCode("xsd", "4.0.30319.17929")]
    public class CyService : ICyBaseBleObject
    {
        /// <summary>
        /// Several InformativeText elements sit directly under Service with no wrapper element. If
        /// none are present, the array stays null.
        /// </summary>
        [XmlElement("InformativeText", Form = XmlSchemaForm.Unqualified)]
        public CyInformativeText[] InformativeText { get; set; }

        /// <summary>
        /// Read from a Characteristics wrapper element whose Characteristic children fill the
        /// array. A document without the wrapper leaves this null, and callers check for that.
        /// </summary>
        [XmlArrayItem("Characteristic", Form = XmlSchemaForm.Unqualified, IsNullable = false), XmlArray(Form = XmlSchemaForm.Unqualified)]
        public CyServiceCharacteristicsCharacteristic[] Characteristics { get; set; }

        [XmlAttribute]
        public string name { get; set; }

        [XmlAttribute]
        public string type { get; set; }

        /// <summary>
        /// Like name and type, uuid is an XML attribute of Service, not a child element.
        /// </summary>
        [XmlAttribute]
        public string uuid { get; set; }
    }

    /// <summary>
    /// One characteristic of a service: its requirement, property requirements (one set, or one
    /// per report type for a HID report) and descriptors.
    /// </summary>
    [Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(AnonymousType = true, TypeName = "ServiceCharacteristicsCharacteristic"), GeneratedCode("xsd", "4.0.30319.17929")]
    public class CyServiceCharacteristicsCharacteristic
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public CyInformativeText InformativeText { get; set; }

        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public CyERequirement Requirement { get; set; }

        /// <summary>
        /// Properties elements repeat with no wrapper. A HID report characteristic lists three
        /// sets, one for each report type. Other characteristics use only the first set.
        /// </summary>
        [XmlElement("Properties", Form = XmlSchemaForm.Unqualified)]
        public CyServiceCharacteristicPropertiesBase[] Properties { get; set; }

        /// <summary>
        /// Descriptor children of a Descriptors wrapper element. Each descriptor's type is what a
        /// descriptor node's StringID is compared against.
        /// </summary>
        [XmlArrayItem("Descriptor", Form = XmlSchemaForm.Unqualified, IsNullable = false), XmlArray(Form = XmlSchemaForm.Unqualified)]
        public CyServiceCharacteristicDescriptorBase[] Descriptors { get; set; }

        [XmlAttribute]
        public string name { get; set; }

        /// <summary>
        /// This type attribute is compared with a characteristic node's StringID. If several
        /// entries share it, the node lookups keep the last one.
        /// </summary>
        [XmlAttribute]
        public string type { get; set; }
    }

    /// <summary>
    /// Holds one requirement for each of nine characteristic properties. A property whose element
    /// is missing keeps the enum's default value, because the serializer assigns nothing for an
    /// absent element.
    /// </summary>
    [Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(AnonymousType = true, TypeName = "ServiceCharacteristicProperties"), GeneratedCode("xsd", "4.0.30319.17929")]
    public class CyServiceCharacteristicPropertiesBase
    {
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
    /// Descriptor entry under a characteristic entry. Its requirement uses a separate enum, and a
    /// descriptor node reads it as Mandatory or Optional.
    /// </summary>
    [Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(AnonymousType = true, TypeName = "ServiceCharacteristicDescriptor"), GeneratedCode("xsd", "4.0.30319.17929")]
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

    /// <summary>
    /// Descriptor properties declare only Read and Write. A descriptor node copies these two and
    /// marks every other property Excluded.
    /// </summary>
    [Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(AnonymousType = true, TypeName = "CharacteristicDescriptorProperties"), GeneratedCode("xsd", "4.0.30319.17929")]
    public class CyCharacteristicDescriptorPropertiesBase
    {
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public CyEPropertyRequirements Read { get; set; }
        [XmlElement(Form = XmlSchemaForm.Unqualified)]
        public CyEPropertyRequirements Write { get; set; }
    }

    /// <summary>
    /// A field's BitField element: the bits (or bit groups) of the field, each with its own
    /// enumerations.
    /// </summary>
    [Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(AnonymousType = true, TypeName = "BitField"), GeneratedCode("xsd", "4.0.30319.17929")]
    public class CyBitfieldBase
    {
        /// <summary>
        /// Bit elements repeat directly under BitField with no wrapper element.
        /// </summary>
        [XmlElement("Bit", Form = XmlSchemaForm.Unqualified)]
        public CyBitfieldBitBase[] Bit { get; set; }
    }
}
