/*
 * Maps XML definitions of descriptors, fields, bitfields, enumerations and profiles onto classes
 * that System.Xml.Serialization.XmlSerializer reads and writes. Each class keeps its data in
 * private fields behind plain get/set properties, and the Xml attributes on each property set the
 * element or attribute name its value uses. CyDescriptor, CyField, CyProfile and CyProfileRole
 * carry XmlRoot and can be the top of a document; the other classes are reached by nesting. A
 * descriptor holds a list of fields, a field holds a mixed Items list of formats, limits,
 * bitfields and enumerations, and a profile holds roles whose services can include further
 * services in turn. Numbers typed as xs:integer are kept as strings, so numeric use needs a parse
 * first.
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
    /// One bit or bit group of a bitfield with its enumerations and reserved markers.
    /// AnonymousType=true keeps the type unnamed in a schema built from these classes, while
    /// TypeName still gives the XML type name the serializer uses. DebuggerStepThrough here, as on
    /// every class in this file, makes the debugger step over the accessors instead of into them.
    /// </summary>
    [Serializable, GeneratedCode("xsd", "4.0.30319.17929"), DebuggerStepThrough, DesignerCategory("code"), XmlType(AnonymousType=true, TypeName="BitfieldBit")]
    public class CyBitfieldBitBase
    {
        /// <summary>
        /// A new instance holds null in every reference field here until a setter or the serializer
        /// assigns one.
        /// </summary>
        private CyEnumerationWithReserved[] enumerationsField;
        private CyBitfieldBitReservedForFutureUse[] reservedForFutureUseField;
        private CyBitAttributesBase vendorSpecificField;
        private CyBitfieldBitReserved reservedField;
        private string indexField;
        private string sizeField;
        private string nameField;

        /// <summary>
        /// XmlElement on an array writes each item as a repeated &lt;Enumerations&gt; element
        /// directly under the bit, with no wrapping element; every array in this file marked with
        /// XmlElement behaves the same way.
        /// </summary>
        [XmlElement("Enumerations")]
        public CyEnumerationWithReserved[] Enumerations
        {
            get
            {
                return this.enumerationsField;
            }
            set
            {
                // The setter stores the array reference it is given, so later changes to that
                // array's items show through this property.
                this.enumerationsField = value;
            }
        }

        [XmlElement("ReservedForFutureUse")]
        public CyBitfieldBitReservedForFutureUse[] ReservedForFutureUse
        {
            get
            {
                return this.reservedForFutureUseField;
            }
            set
            {
                this.reservedForFutureUseField = value;
            }
        }

        /// <summary>
        /// VendorSpecific and Reserved have no Xml attribute, so each maps to at most one child
        /// element named after the property itself.
        /// </summary>
        public CyBitAttributesBase VendorSpecific
        {
            get
            {
                return this.vendorSpecificField;
            }
            set
            {
                this.vendorSpecificField = value;
            }
        }

        public CyBitfieldBitReserved Reserved
        {
            get
            {
                return this.reservedField;
            }
            set
            {
                this.reservedField = value;
            }
        }

        /// <summary>
        /// DataType "integer" marks the text as xs:integer, which has no size limit; that is why
        /// the value stays a string here rather than a fixed-width number type.
        /// </summary>
        [XmlAttribute(DataType="integer")]
        public string index
        {
            get
            {
                return this.indexField;
            }
            set
            {
                this.indexField = value;
            }
        }

        /// <summary>
        /// size follows the same rule as index: an xs:integer kept as text, which callers parse
        /// before using it as a count.
        /// </summary>
        [XmlAttribute(DataType="integer")]
        public string size
        {
            get
            {
                return this.sizeField;
            }
            set
            {
                this.sizeField = value;
            }
        }

        /// <summary>
        /// A plain XmlAttribute with no name takes the property name, so this reads and writes the
        /// attribute "name".
        /// </summary>
        [XmlAttribute]
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }
    }

    /// <summary>
    /// Lists the values a field or bit may take: single values in Enumeration and named ranges in
    /// the other arrays. ReservedForFutureUse and ReservedForFutureUse1 read different child
    /// elements into different types, the first with start/end/name/condition attributes and the
    /// second with start1/end1/name1/condition1.
    /// </summary>
    [Serializable, XmlType(AnonymousType=true, TypeName="enumeration_with_reserved"), DesignerCategory("code"), GeneratedCode("xsd", "4.0.30319.17929"), DebuggerStepThrough]
    public class CyEnumerationWithReserved
    {
        private string informativeTextField;
        private CyEnumeration[] enumerationField;
        private CyEnumerationRangeBase[] enumeration_RangeField;
        private CyEnumerationRangeBase[] reservedForFutureUseField;
        private CyEnumerationRange1Base[] reservedForFutureUse1Field;
        private CyEnumerationRangeBase[] vendorSpecificField;
        private CyEnumerationRangeBase[] definedByServiceSpecificationField;
        private CyEnumerationRangeBase[] reservedField;

        /// <summary>
        /// InformativeText has no Xml attribute, so it maps to one child element of that name
        /// holding plain text.
        /// </summary>
        public string InformativeText
        {
            get
            {
                return this.informativeTextField;
            }
            set
            {
                this.informativeTextField = value;
            }
        }

        [XmlElement("Enumeration")]
        public CyEnumeration[] Enumeration
        {
            get
            {
                return this.enumerationField;
            }
            set
            {
                this.enumerationField = value;
            }
        }

        /// <summary>
        /// The range arrays below share CyEnumerationRangeBase, so a range reads the same way
        /// whether it is listed as a plain range, vendor specific, reserved or defined by the
        /// service specification; only the element name tells them apart.
        /// </summary>
        [XmlElement("Enumeration_Range")]
        public CyEnumerationRangeBase[] Enumeration_Range
        {
            get
            {
                return this.enumeration_RangeField;
            }
            set
            {
                this.enumeration_RangeField = value;
            }
        }

        [XmlElement("ReservedForFutureUse")]
        public CyEnumerationRangeBase[] ReservedForFutureUse
        {
            get
            {
                return this.reservedForFutureUseField;
            }
            set
            {
                this.reservedForFutureUseField = value;
            }
        }

        /// <summary>
        /// This is the one array in the file typed CyEnumerationRange1Base, so its items expose
        /// start1, end1, name1 and condition1 instead of start, end, name and condition.
        /// </summary>
        [XmlElement("ReservedForFutureUse1")]
        public CyEnumerationRange1Base[] ReservedForFutureUse1
        {
            get
            {
                return this.reservedForFutureUse1Field;
            }
            set
            {
                this.reservedForFutureUse1Field = value;
            }
        }

        [XmlElement("VendorSpecific")]
        public CyEnumerationRangeBase[] VendorSpecific
        {
            get
            {
                return this.vendorSpecificField;
            }
            set
            {
                this.vendorSpecificField = value;
            }
        }

        [XmlElement("DefinedByServiceSpecification")]
        public CyEnumerationRangeBase[] DefinedByServiceSpecification
        {
            get
            {
                return this.definedByServiceSpecificationField;
            }
            set
            {
                this.definedByServiceSpecificationField = value;
            }
        }

        [XmlElement("Reserved")]
        public CyEnumerationRangeBase[] Reserved
        {
            get
            {
                return this.reservedField;
            }
            set
            {
                this.reservedField = value;
            }
        }
    }

    /// <summary>
    /// One key and its value as attributes of an Enumeration element, with an optional condition in
    /// requires and free description text.
    /// </summary>
    [Serializable, DesignerCategory("code"), XmlType("Enumeration"), GeneratedCode("xsd", "4.0.30319.17929"), DebuggerStepThrough]
    public class CyEnumeration
    {
        private string keyField;
        private string valueField;
        private CyEConditions requiresField;
        private bool requiresFieldSpecified;
        private string descriptionField;

        /// <summary>
        /// key is an xs:integer kept as a string, the same as the range bounds in
        /// CyEnumerationRangeBase.
        /// </summary>
        [XmlAttribute(DataType="integer")]
        public string key
        {
            get
            {
                return this.keyField;
            }
            set
            {
                this.keyField = value;
            }
        }

        [XmlAttribute]
        public string value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }

        /// <summary>
        /// The serializer pairs a member X with a bool XSpecified: on write, requires is emitted
        /// only while requiresSpecified is true, and on read it sets the flag when the attribute is
        /// present. Without the flag an absent attribute could not be told apart from the enum's
        /// zero value.
        /// </summary>
        [XmlAttribute]
        public CyEConditions requires
        {
            get
            {
                return this.requiresField;
            }
            set
            {
                this.requiresField = value;
            }
        }

        /// <summary>
        /// XmlIgnore keeps the flag itself out of the XML; code that sets requires by hand must
        /// also set this to true, or the value is not written.
        /// </summary>
        [XmlIgnore]
        public bool requiresSpecified
        {
            get
            {
                return this.requiresFieldSpecified;
            }
            set
            {
                this.requiresFieldSpecified = value;
            }
        }

        [XmlAttribute]
        public string description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
            }
        }
    }

    /// <summary>
    /// A named span of values from start to end. Both bounds are xs:integer kept as strings, and
    /// condition here is free text, unlike CyEnumeration.requires, which is an enum.
    /// </summary>
    [Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(AnonymousType=true, TypeName="enumeration_range"), GeneratedCode("xsd", "4.0.30319.17929")]
    public class CyEnumerationRangeBase
    {
        private string startField;
        private string endField;
        private string nameField;
        private string conditionField;

        [XmlAttribute(DataType="integer")]
        public string start
        {
            get
            {
                return this.startField;
            }
            set
            {
                this.startField = value;
            }
        }

        [XmlAttribute(DataType="integer")]
        public string end
        {
            get
            {
                return this.endField;
            }
            set
            {
                this.endField = value;
            }
        }

        [XmlAttribute]
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        [XmlAttribute]
        public string condition
        {
            get
            {
                return this.conditionField;
            }
            set
            {
                this.conditionField = value;
            }
        }
    }

    /// <summary>
    /// Same shape as CyEnumerationRangeBase but with attribute names ending in 1, so the XML it
    /// reads must use start1, end1, name1 and condition1.
    /// </summary>
    [Serializable, XmlType(AnonymousType=true, TypeName="enumeration_range1"), DebuggerStepThrough, DesignerCategory("code"), GeneratedCode("xsd", "4.0.30319.17929")]
    public class CyEnumerationRange1Base
    {
        private string start1Field;
        private string name1Field;
        private string end1Field;
        private string condition1Field;

        [XmlAttribute(DataType="integer")]
        public string start1
        {
            get
            {
                return this.start1Field;
            }
            set
            {
                this.start1Field = value;
            }
        }

        [XmlAttribute]
        public string name1
        {
            get
            {
                return this.name1Field;
            }
            set
            {
                this.name1Field = value;
            }
        }

        [XmlAttribute(DataType="integer")]
        public string end1
        {
            get
            {
                return this.end1Field;
            }
            set
            {
                this.end1Field = value;
            }
        }

        [XmlAttribute]
        public string condition1
        {
            get
            {
                return this.condition1Field;
            }
            set
            {
                this.condition1Field = value;
            }
        }
    }

    /// <summary>
    /// These four classes add no members; each exists so that its own XML type name maps to a
    /// separate class while it shares all of CyBitAttributesBase's members.
    /// </summary>
    [Serializable, GeneratedCode("xsd", "4.0.30319.17929"), DebuggerStepThrough, DesignerCategory("code"), XmlType(AnonymousType=true, TypeName="bitfieldBitReservedForFutureUse")]
    public class CyBitfieldBitReservedForFutureUse : CyBitAttributesBase
    {
    }

    [Serializable, DesignerCategory("code"), GeneratedCode("xsd", "4.0.30319.17929"), XmlType(AnonymousType=true, TypeName="bitfieldBitReserved"), DebuggerStepThrough]
    public class CyBitfieldBitReserved : CyBitAttributesBase
    {
    }

    [Serializable, GeneratedCode("xsd", "4.0.30319.17929"), XmlType(AnonymousType=true, TypeName="bitfieldReservedForFutureUse"), DesignerCategory("code"), DebuggerStepThrough]
    public class CyBitfieldReservedForFutureUse : CyBitAttributesBase
    {
    }

    [Serializable, XmlType(AnonymousType=true, TypeName="bitfieldReserved"), GeneratedCode("xsd", "4.0.30319.17929"), DebuggerStepThrough, DesignerCategory("code")]
    public class CyBitfieldReserved : CyBitAttributesBase
    {
    }

    /// <summary>
    /// One field of a descriptor value, readable on its own through XmlRoot("Field") or as an item
    /// of CyDescriptor.Value.
    /// </summary>
    [Serializable, DesignerCategory("code"), GeneratedCode("xsd", "4.0.30319.17929"), XmlType(TypeName="Field"), DebuggerStepThrough, XmlRoot("Field")]
    public class CyField
    {
        /// <summary>
        /// Repeated InformativeText elements, each read as one string, in document order.
        /// </summary>
        private string[] informativeTextField;
        private CyERequirement[] requirementField;
        private object[] itemsField;
        private CyEItemsChoiceType[] itemsElementNameField;
        private bool repeatedField;
        private bool repeatedFieldSpecified;
        private string nameField;
        private CyERequirement fillRequirementField;

        [XmlElement("InformativeText")]
        public string[] InformativeText
        {
            get
            {
                return this.informativeTextField;
            }
            set
            {
                this.informativeTextField = value;
            }
        }

        /// <summary>
        /// Requirement is an array, so a field may list several requirement elements in a row.
        /// </summary>
        [XmlElement("Requirement")]
        public CyERequirement[] Requirement
        {
            get
            {
                return this.requirementField;
            }
            set
            {
                this.requirementField = value;
            }
        }

        /// <summary>
        /// Items holds the field's optional children in document order, each as the type its
        /// element name lists: Format as CyEFormats, Unit as CyEUnitUri, BitField as
        /// CyBitfieldBase, Enumerations and AdditionalValues as their classes, and strings for
        /// Minimum, Maximum, Multiplier, DecimalExponent, BinaryExponent, Reference and
        /// Description. Because many of these share the type string, the value alone cannot say
        /// which element it came from; XmlChoiceIdentifier names ItemsElementName as the array that
        /// records it.
        /// </summary>
        [XmlElement("Maximum", typeof(string), DataType="integer"), XmlChoiceIdentifier("ItemsElementName"), XmlElement("DecimalExponent", typeof(string), DataType="integer"), XmlElement("Unit", typeof(CyEUnitUri)), XmlElement("AdditionalValues", typeof(CyFieldAdditionalValues)), XmlElement("BinaryExponent", typeof(string), DataType="integer"), XmlElement("BitField", typeof(CyBitfieldBase)), XmlElement("Format", typeof(CyEFormats)), XmlElement("Reference", typeof(string)), XmlElement("Enumerations", typeof(CyEnumerationWithReserved)), XmlElement("Description", typeof(string)), XmlElement("Minimum", typeof(string), DataType="integer"), XmlElement("Multiplier", typeof(string), DataType="integer")]
        public object[] Items
        {
            get
            {
                return this.itemsField;
            }
            set
            {
                this.itemsField = value;
            }
        }

        /// <summary>
        /// Entry i gives the element name of Items[i], so both arrays must stay the same length and
        /// in step. For example, two strings "0" and "255" whose entries name Minimum then Maximum
        /// are written as a Minimum element holding 0 followed by a Maximum element holding 255.
        /// XmlIgnore keeps this array from being written as elements of its own.
        /// </summary>
        [XmlIgnore, XmlElement("ItemsElementName")]
        public CyEItemsChoiceType[] ItemsElementName
        {
            get
            {
                return this.itemsElementNameField;
            }
            set
            {
                this.itemsElementNameField = value;
            }
        }

        /// <summary>
        /// Repeated is a bool element; like requires, it is written only while RepeatedSpecified is
        /// true.
        /// </summary>
        public bool Repeated
        {
            get
            {
                return this.repeatedField;
            }
            set
            {
                this.repeatedField = value;
            }
        }

        [XmlIgnore]
        public bool RepeatedSpecified
        {
            get
            {
                return this.repeatedFieldSpecified;
            }
            set
            {
                this.repeatedFieldSpecified = value;
            }
        }

        [XmlAttribute]
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        /// <summary>
        /// DefaultValue makes the serializer leave the FillRequirement element out when the value
        /// equals Mandatory. The attribute does not assign the field, so an object read from XML
        /// without the element keeps the enum's default value.
        /// </summary>
        [DefaultValue(CyERequirement.Mandatory), XmlElement("FillRequirement")]
        public CyERequirement FillRequirement
        {
            get
            {
                return this.fillRequirementField;
            }
            set
            {
                this.fillRequirementField = value;
            }
        }
    }

    /// <summary>
    /// Extra values a field accepts, read from an AdditionalValues element inside Items: single
    /// enumerations plus reserved ranges.
    /// </summary>
    [Serializable, GeneratedCode("xsd", "4.0.30319.17929"), XmlType(AnonymousType=true, TypeName="fieldAdditionalValues"), DesignerCategory("code"), DebuggerStepThrough]
    public class CyFieldAdditionalValues
    {
        private string informativeTextField;
        private CyEnumeration[] enumerationField;
        private CyEnumerationRangeBase[] reservedForFutureUseField;

        public string InformativeText
        {
            get
            {
                return this.informativeTextField;
            }
            set
            {
                this.informativeTextField = value;
            }
        }

        [XmlElement("Enumeration")]
        public CyEnumeration[] Enumeration
        {
            get
            {
                return this.enumerationField;
            }
            set
            {
                this.enumerationField = value;
            }
        }

        [XmlElement("ReservedForFutureUse")]
        public CyEnumerationRangeBase[] ReservedForFutureUse
        {
            get
            {
                return this.reservedForFutureUseField;
            }
            set
            {
                this.reservedForFutureUseField = value;
            }
        }
    }

    /// <summary>
    /// A descriptor definition read from a top-level Descriptor element with no namespace
    /// (Namespace=""). It implements ICyBaseBleObject, as CyProfile does.
    /// </summary>
    [Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlRoot(Namespace="", IsNullable=false, DataType="Descriptor", ElementName="Descriptor"), XmlType(AnonymousType=true, TypeName="Descriptor"), GeneratedCode("xsd", "4.0.30319.17929")]
    public class CyDescriptor : ICyBaseBleObject
    {
        private CyInformativeText informativeTextField;
        private CyField[] valueField;
        private string typeField;
        private string uuidField;
        private string nameField;
        private string lastmodifiedField;
        private string approvedField;

        /// <summary>
        /// Form=Unqualified writes the child element without a namespace, matching the empty
        /// namespace of the root.
        /// </summary>
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public CyInformativeText InformativeText
        {
            get
            {
                return this.informativeTextField;
            }
            set
            {
                this.informativeTextField = value;
            }
        }

        /// <summary>
        /// XmlArray wraps the list in a single Value element with one Field child per item;
        /// IsNullable=false means null items are left out rather than written as nil elements.
        /// </summary>
        [XmlArrayItem("Field", Form=XmlSchemaForm.Unqualified, IsNullable=false), XmlArray(Form=XmlSchemaForm.Unqualified)]
        public CyField[] Value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }

        /// <summary>
        /// type, uuid and name are kept as plain text; nothing here checks their format.
        /// </summary>
        [XmlAttribute]
        public string type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }

        [XmlAttribute]
        public string uuid
        {
            get
            {
                return this.uuidField;
            }
            set
            {
                this.uuidField = value;
            }
        }

        [XmlAttribute]
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        /// <summary>
        /// A hyphen is not allowed in a C# identifier, so the attribute name "last-modified" is
        /// given explicitly and the property drops the hyphen.
        /// </summary>
        [XmlAttribute("last-modified")]
        public string lastmodified
        {
            get
            {
                return this.lastmodifiedField;
            }
            set
            {
                this.lastmodifiedField = value;
            }
        }

        /// <summary>
        /// approved is kept as a string, so any yes/no reading of it is up to the caller.
        /// </summary>
        [XmlAttribute]
        public string approved
        {
            get
            {
                return this.approvedField;
            }
            set
            {
                this.approvedField = value;
            }
        }
    }

    /// <summary>
    /// A profile definition read from a top-level Profile element with no namespace, holding its
    /// informative texts and roles.
    /// </summary>
    [Serializable, GeneratedCode("xsd", "4.0.30319.17929"), DesignerCategory("code"), DebuggerStepThrough, XmlRoot(Namespace="", IsNullable=false, DataType="Profile", ElementName="Profile"), XmlType(AnonymousType=true, TypeName="Profile")]
    public class CyProfile : ICyBaseBleObject
    {
        private CyInformativeText[] informativeTextField;
        private CyProfileRole[] roleField;
        private string nameField;
        private string typeField;
        private string uuidField;

        /// <summary>
        /// Unlike CyDescriptor, a profile may carry several InformativeText elements, so this is an
        /// array of repeated elements.
        /// </summary>
        [XmlElement("InformativeText", Form=XmlSchemaForm.Unqualified)]
        public CyInformativeText[] InformativeText
        {
            get
            {
                return this.informativeTextField;
            }
            set
            {
                this.informativeTextField = value;
            }
        }

        /// <summary>
        /// Each Role element is read as a CyProfileRole; inside a profile the element name comes
        /// from this property, not from CyProfileRole's own XmlRoot.
        /// </summary>
        [XmlElement("Role", Form=XmlSchemaForm.Unqualified)]
        public CyProfileRole[] Role
        {
            get
            {
                return this.roleField;
            }
            set
            {
                this.roleField = value;
            }
        }

        [XmlAttribute]
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        [XmlAttribute]
        public string type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }

        [XmlAttribute]
        public string uuid
        {
            get
            {
                return this.uuidField;
            }
            set
            {
                this.uuidField = value;
            }
        }
    }

    /// <summary>
    /// Text blocks for a descriptor or profile. With no XmlType, the XML type name is the class
    /// name, and the element name comes from the property that holds it.
    /// </summary>
    [Serializable, DesignerCategory("code"), GeneratedCode("xsd", "4.0.30319.17929"), DebuggerStepThrough]
    public class CyInformativeText
    {
        private string abstractField;
        private string informativeDisclaimerField;
        private string summaryField;
        private string[] examplesField;

        public string Abstract
        {
            get
            {
                return this.abstractField;
            }
            set
            {
                this.abstractField = value;
            }
        }

        public string InformativeDisclaimer
        {
            get
            {
                return this.informativeDisclaimerField;
            }
            set
            {
                this.informativeDisclaimerField = value;
            }
        }

        public string Summary
        {
            get
            {
                return this.summaryField;
            }
            set
            {
                this.summaryField = value;
            }
        }

        /// <summary>
        /// Examples is written as one Examples element wrapping an Example element per string.
        /// </summary>
        [XmlArrayItem("Example", IsNullable=false)]
        public string[] Examples
        {
            get
            {
                return this.examplesField;
            }
            set
            {
                this.examplesField = value;
            }
        }
    }

    /// <summary>
    /// A client entry of a role holding only a requirement; CyProfileRoleClientBase adds its type
    /// attribute.
    /// </summary>
    [Serializable, XmlType(AnonymousType=true, TypeName="profile_client"), GeneratedCode("xsd", "4.0.30319.17929"), DebuggerStepThrough, DesignerCategory("code")]
    public class CyProfileClientBase
    {
        private CyERequirement requirementField;

        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public CyERequirement Requirement
        {
            get
            {
                return this.requirementField;
            }
            set
            {
                this.requirementField = value;
            }
        }
    }

    /// <summary>
    /// A conditional block of a role: lists of Type and Target elements and an optional condition
    /// attribute.
    /// </summary>
    [Serializable, XmlType(AnonymousType=true, TypeName="profile_configuration"), GeneratedCode("xsd", "4.0.30319.17929"), DebuggerStepThrough, DesignerCategory("code")]
    public class CyProfileConfigBase
    {
        private string[] typeField;
        private string[] targetField;
        private CyEConfigurationType conditionField;
        private bool conditionFieldSpecified;

        [XmlElement("Type", Form=XmlSchemaForm.Unqualified)]
        public string[] Type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }

        [XmlElement("Target", Form=XmlSchemaForm.Unqualified)]
        public string[] Target
        {
            get
            {
                return this.targetField;
            }
            set
            {
                this.targetField = value;
            }
        }

        /// <summary>
        /// condition uses the same Specified pairing as requires: it is written only while
        /// conditionSpecified is true, and read XML sets that flag when the attribute is present.
        /// </summary>
        [XmlAttribute]
        public CyEConfigurationType condition
        {
            get
            {
                return this.conditionField;
            }
            set
            {
                this.conditionField = value;
            }
        }

        [XmlIgnore]
        public bool conditionSpecified
        {
            get
            {
                return this.conditionFieldSpecified;
            }
            set
            {
                this.conditionFieldSpecified = value;
            }
        }
    }

    /// <summary>
    /// Holds a characteristic's list of requirements; CyProfileServiceCharacteristicBase adds the
    /// type attribute that names which characteristic it is.
    /// </summary>
    [Serializable, DebuggerStepThrough, DesignerCategory("code"), GeneratedCode("xsd", "4.0.30319.17929"), XmlType(AnonymousType=true, TypeName="profile_characteristic")]
    public class CyProfileCharacteristicBase
    {
        private CyERequirement[] requirementField;

        [XmlElement("Requirement", Form=XmlSchemaForm.Unqualified)]
        public CyERequirement[] Requirement
        {
            get
            {
                return this.requirementField;
            }
            set
            {
                this.requirementField = value;
            }
        }
    }

    /// <summary>
    /// An include entry of a service: its requirement and the service it pulls in.
    /// </summary>
    [Serializable, XmlType(AnonymousType=true, TypeName="profile_include"), DesignerCategory("code"), DebuggerStepThrough, GeneratedCode("xsd", "4.0.30319.17929")]
    public class CyProfileIncludeBase
    {
        private CyERequirement requirementField;
        private CyProfileServiceBase serviceField;

        /// <summary>
        /// With no name in XmlElement the element takes the property name, so this class reads
        /// lowercase requirement and service elements, unlike the capitalised names elsewhere.
        /// </summary>
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public CyERequirement requirement
        {
            get
            {
                return this.requirementField;
            }
            set
            {
                this.requirementField = value;
            }
        }

        /// <summary>
        /// service holds a CyProfileServiceBase, which can itself hold Include entries, so reading
        /// follows nested includes to whatever depth the XML has.
        /// </summary>
        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public CyProfileServiceBase service
        {
            get
            {
                return this.serviceField;
            }
            set
            {
                this.serviceField = value;
            }
        }
    }

    /// <summary>
    /// A service entry: its declaration kind, requirement, included services and characteristics.
    /// </summary>
    [Serializable, DesignerCategory("code"), XmlType(AnonymousType=true, TypeName="profile_service"), GeneratedCode("xsd", "4.0.30319.17929"), DebuggerStepThrough]
    public class CyProfileServiceBase
    {
        private CyEServiceDeclaration declarationField;
        private CyERequirement requirementField;
        private CyProfileIncludeBase[] includeField;
        private CyProfileServiceCharacteristicBase[] characteristicField;

        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public CyEServiceDeclaration Declaration
        {
            get
            {
                return this.declarationField;
            }
            set
            {
                this.declarationField = value;
            }
        }

        [XmlElement(Form=XmlSchemaForm.Unqualified)]
        public CyERequirement Requirement
        {
            get
            {
                return this.requirementField;
            }
            set
            {
                this.requirementField = value;
            }
        }

        /// <summary>
        /// Include and Characteristic are repeated elements directly under the service, in document
        /// order.
        /// </summary>
        [XmlElement("Include", Form=XmlSchemaForm.Unqualified)]
        public CyProfileIncludeBase[] Include
        {
            get
            {
                return this.includeField;
            }
            set
            {
                this.includeField = value;
            }
        }

        [XmlElement("Characteristic", Form=XmlSchemaForm.Unqualified)]
        public CyProfileServiceCharacteristicBase[] Characteristic
        {
            get
            {
                return this.characteristicField;
            }
            set
            {
                this.characteristicField = value;
            }
        }
    }

    /// <summary>
    /// A service's characteristic entry: the inherited Requirement list plus a type attribute.
    /// </summary>
    [Serializable, DesignerCategory("code"), XmlType(AnonymousType=true, TypeName="profile_serviceCharacteristic"), DebuggerStepThrough, GeneratedCode("xsd", "4.0.30319.17929")]
    public class CyProfileServiceCharacteristicBase : CyProfileCharacteristicBase
    {
        private string typeField;

        [XmlAttribute]
        public string type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }
    }

    /// <summary>
    /// A role's contents: the services it uses, conditional blocks, client entries and GAP roles,
    /// each as repeated elements.
    /// </summary>
    [Serializable, XmlType(AnonymousType=true, TypeName="profile_role"), DesignerCategory("code"), DebuggerStepThrough, GeneratedCode("xsd", "4.0.30319.17929")]
    public class CyProfileRoleBase
    {
        private CyProfileRoleServiceBase[] serviceField;
        private CyProfileConfigBase[] conditionalField;
        private CyProfileRoleClientBase[] clientField;
        private CyEGapRoleBase[] gapRoleField;

        [XmlElement("Service", Form=XmlSchemaForm.Unqualified)]
        public CyProfileRoleServiceBase[] Service
        {
            get
            {
                return this.serviceField;
            }
            set
            {
                this.serviceField = value;
            }
        }

        [XmlElement("Conditional", Form=XmlSchemaForm.Unqualified)]
        public CyProfileConfigBase[] Conditional
        {
            get
            {
                return this.conditionalField;
            }
            set
            {
                this.conditionalField = value;
            }
        }

        [XmlElement("Client", Form=XmlSchemaForm.Unqualified)]
        public CyProfileRoleClientBase[] Client
        {
            get
            {
                return this.clientField;
            }
            set
            {
                this.clientField = value;
            }
        }

        /// <summary>
        /// GapRole is an array, so one role may name several GAP roles.
        /// </summary>
        [XmlElement("GapRole", Form=XmlSchemaForm.Unqualified)]
        public CyEGapRoleBase[] GapRole
        {
            get
            {
                return this.gapRoleField;
            }
            set
            {
                this.gapRoleField = value;
            }
        }
    }

    /// <summary>
    /// A service as listed under a role: all members of CyProfileServiceBase plus a type attribute
    /// naming the service.
    /// </summary>
    [Serializable, GeneratedCode("xsd", "4.0.30319.17929"), DesignerCategory("code"), DebuggerStepThrough, XmlType(AnonymousType=true, TypeName="profile_roleService")]
    public class CyProfileRoleServiceBase : CyProfileServiceBase
    {
        private string typeField;

        [XmlAttribute]
        public string type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }
    }

    /// <summary>
    /// A client entry as listed under a role: the inherited Requirement plus a type attribute.
    /// </summary>
    [Serializable, DesignerCategory("code"), XmlType(AnonymousType=true, TypeName="profile_roleClient"), DebuggerStepThrough, GeneratedCode("xsd", "4.0.30319.17929")]
    public class CyProfileRoleClientBase : CyProfileClientBase
    {
        private string typeField;

        [XmlAttribute]
        public string type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }
    }

    /// <summary>
    /// A named role; XmlRoot lets it be read alone from a ProfileRole element, and the name
    /// attribute is the only member it adds to CyProfileRoleBase.
    /// </summary>
    [Serializable, GeneratedCode("xsd", "4.0.30319.17929"), DebuggerStepThrough, DesignerCategory("code"), XmlRoot(Namespace="", IsNullable=false, DataType="ProfileRole", ElementName="ProfileRole"), XmlType(AnonymousType=true, TypeName="ProfileRole")]
    public class CyProfileRole : CyProfileRoleBase
    {
        private string nameField;

        [XmlAttribute]
        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }
    }
}
