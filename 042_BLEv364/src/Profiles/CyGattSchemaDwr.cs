namespace BLE_v3_64
{
	using System.Xml.Serialization;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, TypeName="bitAttributes")]
	public class CyBitAttributesBase
	{
		
		private string indexField;
		
		private string sizeField;

		private string conditionField;
		
		[System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
		public string index
		{
			get {
				return this.indexField;
			}
			set {
				this.indexField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
		public string size
		{
			get {
				return this.sizeField;
			}
			set {
				this.sizeField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string condition
		{
			get {
				return this.conditionField;
			}
			set {
				this.conditionField = value;
			}
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, TypeName="Characteristic")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false, DataType="Characteristic", ElementName="Characteristic")]
	public class CyCharacteristic : ICyBaseBleObject
	{
		
		private CyInformativeText informativeTextField;
		
		private CyField[] valueField;
		
		private string[] noteField;
		
		private string typeField;
		
		private string uuidField;
		
		private string nameField;
		
		private System.DateTime lastmodifiedField;

        private bool lastmodifiedFieldSpecified;

		private string approvedField;

		private string revisionField;
		
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public CyInformativeText InformativeText
		{
			get {
				return this.informativeTextField;
			}
			set {
				this.informativeTextField = value;
			}
		}
		
		[System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		[System.Xml.Serialization.XmlArrayItemAttribute("Field", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
		public CyField[] Value
		{
			get {
				return this.valueField;
			}
			set {
				this.valueField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute("Note", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string[] Note
		{
			get {
				return this.noteField;
			}
			set {
				this.noteField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string type
		{
			get {
				return this.typeField;
			}
			set {
				this.typeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string uuid
		{
			get {
				return this.uuidField;
			}
			set {
				this.uuidField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string name
		{
			get {
				return this.nameField;
			}
			set {
				this.nameField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute("last-modified", DataType="date")]
		public System.DateTime lastmodified
		{
			get {
				return this.lastmodifiedField;
			}
			set {
				this.lastmodifiedField = value;
			}
		}

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool lastmodifiedSpecified
        {
            get
            {
                return this.lastmodifiedFieldSpecified;
            }
            set
            {
                this.lastmodifiedFieldSpecified = value;
            }
        }

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string approved
		{
			get {
				return this.approvedField;
			}
			set {
				this.approvedField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string revision
		{
			get {
				return this.revisionField;
			}
			set {
				this.revisionField = value;
			}
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, TypeName="Attribute")]
	[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false, DataType="Attribute", ElementName="Attribute")]
	public class CyAttribute : ICyBaseBleObject
	{

		private CyInformativeText informativeTextField;

		private CyField[] valueField;

		private string typeField;

		private string nameField;

		private string uuidField;

		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public CyInformativeText InformativeText
		{
			get {
				return this.informativeTextField;
			}
			set {
				this.informativeTextField = value;
			}
		}

		[System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		[System.Xml.Serialization.XmlArrayItemAttribute("Field", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
		public CyField[] Value
		{
			get {
				return this.valueField;
			}
			set {
				this.valueField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string type
		{
			get {
				return this.typeField;
			}
			set {
				this.typeField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string name
		{
			get {
				return this.nameField;
			}
			set {
				this.nameField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string uuid
		{
			get {
				return this.uuidField;
			}
			set {
				this.uuidField = value;
			}
		}
	}
}
