namespace CapSense.RegisterMap.XML {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://galdenia.com/xsd/cycapsenseregmap")]
    public enum RegAccess {
        
        /// <remarks/>
        RO,
        
        /// <remarks/>
        RW,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://galdenia.com/xsd/cycapsenseregmap")]
    public enum RegType {
        
        /// <remarks/>
        Register,
        
        /// <remarks/>
        RegArray,
        
        /// <remarks/>
        RegGroup,
    }
}
