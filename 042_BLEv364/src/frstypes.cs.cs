namespace BLE_v3_64
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, TypeName="characteristic_security")]
    public enum CyECharacteristicSecurity {
        [System.Xml.Serialization.XmlEnumAttribute("Unauthenticated Read")]
        UnauthenticatedRead,

        Authentication,
        
        [System.Xml.Serialization.XmlEnumAttribute("Writable With Authentication")]
        WritableWithAuthentication,
        
        Encryption,
        
        EncryptionWrite,
        
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, TypeName="Conditions")]
    public enum CyEConditions {
        
        [System.Xml.Serialization.XmlEnumAttribute("N/A")]
        NA,

        C1,
        
        C2,
        
        C3,
        
        C4,
        
        C5,
        
        C6,
        
        C7,
        
        C8,
        
        C9,
        
        C10,
        
        C11,
        
        C12,
        
        C13,
        
        C14,
        
        C15,
        
        C16,
        
        C17,
        
        C18,
        
        C19,
        
        C20,

    }

    public enum CyEConfigFileType
    {
        NONE,
        FULL_CONFIG,
        PROFILE,
        SERVICE,
        CHARACTERISTIC,
        DESCRIPTOR,
        HID
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, TypeName="configuration_type")]
    public enum CyEConfigurationType {
        
        must_support_one_of,
        
        if_any_supported_all_must_be_supported,
        
        must_support_target_if_supported,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, TypeName="descriptor_requirements")]
    public enum CyEDescriptorRequirements {
        
        if_multiple_service_instances,
        
        if_notify_or_indicate_supported,
        
        if_notify_supported,
        
        if_indicate_supported,
        
        if_characteristic_write_supported,
        
        if_multiple_instances_of_same_characteristic_optional_otherwise,
        
        if_multiple_instances_of_same_characteristic,
        
        if_broadcast_supported,
        
        if_multiple_characteristics_implemented,
        
        if_characteristic_supported,
        
        Mandatory,

        Optional,
        
        Conditional,

        C1,
        
        C2,
        
        C3,
        
        C4,
        
        C5,
        
        C6,
        
        C7,
        
        C8,
        
        C9,
        
        C10,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, TypeName="Formats")]
    public enum CyEFormats {
        
        boolean,
        
        [System.Xml.Serialization.XmlEnumAttribute("2bit")]
        Item2bit,
        
        [System.Xml.Serialization.XmlEnumAttribute("4bit")]
        Item4bit,
        
        nibble,
        
        [System.Xml.Serialization.XmlEnumAttribute("8bit")]
        Item8bit,
        
        [System.Xml.Serialization.XmlEnumAttribute("16bit")]
        Item16bit,
        
        [System.Xml.Serialization.XmlEnumAttribute("24bit")]
        Item24bit,
        
        [System.Xml.Serialization.XmlEnumAttribute("32bit")]
        Item32bit,
        
        uint8,
        
        [System.Xml.Serialization.XmlEnumAttribute("uint8[]")]
        uint8_array_sig,
        
        uint12,
        
        uint16,
        
        uint24,
        
        uint32,
        
        uint40,
        
        uint48,
        
        uint64,
        
        uint128,
        
        sint8,
        
        sint12,
        
        sint16,
        
        sint24,
        
        sint32,
        
        sint48,
        
        sint64,
        
        sint128,
        
        float32,
        
        float64,
        
        SFLOAT,
        
        FLOAT,
        
        duint16,
        
        utf8s,
        
        utf16s,
        
        characteristic,
        
        [System.Xml.Serialization.XmlEnumAttribute("struct")]
        struct_t,
        
        [System.Xml.Serialization.XmlEnumAttribute("reg-cert-data-list")]
        regcertdatalist,
        
        gatt_uuid,
        
        variable,
        
        [System.Xml.Serialization.XmlEnumAttribute("sint16 Array[]")]
        sint16_array,
        
        uint8_array,
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, TypeName="gap_role")]
    public enum CyEGapRoleBase {
        
        Peripheral = 0x01,
        
        Central = 0x02,
        
        PeripheralAndCentral = 0x03,
        
        Broadcaster = 0x04,

        Observer = 0x08,
    }

    public enum CyEHciInterface
    {
        HciUart = 0,
        HciSoftTransport = 1
    }

    [XmlTypeAttribute("HIDReportItemKind")]
    public enum CyEHidReportItemKind
    {
        BITS,
        LIST,
        INT,
        UNIT,
        NONE,
        CUSTOM
    }

    #region Schema definitions

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(IncludeInSchema=false, AnonymousType=true, TypeName="ItemsChoiceType")]
    public enum CyEItemsChoiceType {
        
        AdditionalValues,

        AdditionalEnumerations,

        Field,
        
        BinaryExponent,
        
        BitField,
        
        DecimalExponent,
        
        Description,
        
        Enumerations,
        
        Format,
        
        Maximum,
        
        Minimum,
        
        Multiplier,
        
        Reference,
        
        Unit,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, TypeName="PropertyRequirements")]
    public enum CyEPropertyRequirements {
        
        Mandatory,
        
        Optional,
        
        Excluded,
        
        C1,
        
        C2,
        
        C3,
        
        C4,
        
        C5,
        
        C6,
        
        C7,
        
        C8,
        
        C9,
        
        C10,
    }
    #endregion
}
