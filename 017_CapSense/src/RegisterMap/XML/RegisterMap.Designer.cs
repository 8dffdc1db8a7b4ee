#pragma warning disable 1591

namespace CapSense.RegisterMap.XML {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://galdenia.com/xsd/cycapsenseregmap")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://galdenia.com/xsd/cycapsenseregmap", IsNullable=false)]
    public class RegMap {
        
        private RegItem regFlashField;
		private RegItem regRamField;
        
        /// <remarks/>
        public RegItem RegFlash {
            get {
                return this.regFlashField;
            }
            set {
                this.regFlashField = value;
            }
        }

		/// <remarks/>
		public RegItem RegRam {
			get {
				return this.regRamField;
			}
			set {
				this.regRamField = value;
			}
		}
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://galdenia.com/xsd/cycapsenseregmap")]
    public class RegItem {
        
        private string nameField;
        
        private string descriptionField;
        
        private RegType typeField;
        
        private int offsetField;
        
        private int sizeField;
        
        private string apiTypeField;
        
        private string fieldNameField;
        
        private RegAccess accessField;
        
        private bool accessFieldSpecified;
        
        private bool reInitRequiredField;
        
        private bool reInitRequiredFieldSpecified;
        
        private string paramIDField;

        private RegItem[] regItemsField;

        private RegField[] regFieldsField;
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }

        /// <remarks/>
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <remarks/>
        public RegType Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        /// <remarks/>
        public int Offset {
            get {
                return this.offsetField;
            }
            set {
                this.offsetField = value;
            }
        }
        
        /// <remarks/>
        public int Size {
            get {
                return this.sizeField;
            }
            set {
                this.sizeField = value;
            }
        }
        
        /// <remarks/>
        public string ApiType {
            get {
                return this.apiTypeField;
            }
            set {
                this.apiTypeField = value;
            }
        }
        
        /// <remarks/>
        public string FieldName {
            get {
                return this.fieldNameField;
            }
            set {
                this.fieldNameField = value;
            }
        }
        
        /// <remarks/>
        public RegAccess Access {
            get {
                return this.accessField;
            }
            set {
                this.accessField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AccessSpecified {
            get {
                return this.accessFieldSpecified;
            }
            set {
                this.accessFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public bool ReInitRequired {
            get {
                return this.reInitRequiredField;
            }
            set {
                this.reInitRequiredField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReInitRequiredSpecified {
            get {
                return this.reInitRequiredFieldSpecified;
            }
            set {
                this.reInitRequiredFieldSpecified = value;
            }
        }

        /// <remarks/>
        public string ParamID {
            get {
                return this.paramIDField;
            }
            set {
                this.paramIDField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public RegItem[] RegItems {
            get {
                return this.regItemsField;
            }
            set {
                this.regItemsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public RegField[] RegFields {
            get {
                return this.regFieldsField;
            }
            set {
                this.regFieldsField = value;
            }
        }

        /// <remarks/>
        public bool DescriptionSpecified
        {
            get { return !string.IsNullOrEmpty(this.Description); }
        }

        /// <remarks/>
        public bool ParamIDSpecified
        {
            get { return this.Type == RegType.Register; }
        }

        /// <remarks/>
        public bool RegItemsSpecified
        {
            get { return this.RegItems != null && this.RegItems.Length != 0; }
        }
        
        /// <remarks/>
        public bool RegFieldsSpecified
        {
            get { return this.RegFields != null && this.RegFields.Length != 0; }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://galdenia.com/xsd/cycapsenseregmap")]
	public class RegField {
        
        private string nameField;
        
        private string descriptionField;
        
        private int bitOffsetField;
        
        private int bitWidthField;
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }

        /// <remarks/>
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <remarks/>
        public int BitOffset {
            get {
                return this.bitOffsetField;
            }
            set {
                this.bitOffsetField = value;
            }
        }
        
        /// <remarks/>
        public int BitWidth {
            get {
                return this.bitWidthField;
            }
            set {
                this.bitWidthField = value;
            }
        }
        
        /// <remarks/>
        public bool DescriptionSpecified
        {
            get { return !string.IsNullOrEmpty(this.Description); }
        }
    }
}

#pragma warning restore 1591
