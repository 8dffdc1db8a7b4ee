namespace BLE_PDL_v2_10.Profiles
{
    using System;
    using System.Xml;
    using System.Collections.Generic;
    using NorleNo.Extensions.Gde;
    using NorleNo.Extensions.Common;
    using System.ComponentModel;
    using System.Xml.Serialization;

    [Serializable()]
    [XmlType(TypeName = "CyService")]
    public class CyServiceExt : CyProfileTreeItem
    {        
        /// <summary>
        /// This attribute is used to identify services when the profile is loaded.  Profiles
        /// are designed with tags that are used to choose what services are downloaded
        /// to the bluetooth parts.
        /// 
        /// This value is used as a role tag.  When service gets assigned as a child of
        /// the profile global service list the tag is passed to the service.  Services
        /// use these tags to configure their TYPES for CENTRAL and PERIPHERAL.
        /// </summary>
        private string m_profileRoleTag;

        public string ProfileRoleTag
        {
            get
            {
                return m_profileRoleTag;
            }
        }

        private bool m_active = true;

        /// <summary>
        /// A flag used by the project editor to show an item in the tree.
        /// </summary>
        [XmlIgnore]
        public bool Active
        {
            get
            {
                return m_active;
            }
            set
            {
                m_active = value;
            }
        }

        /// <summary>
        /// A declaration tag.  This is constant for pre-defined services and customer
        /// for Vendor services.
        /// </summary>
        private CyEServiceDeclaration m_declaration;

        public CyEServiceDeclaration Declaration
        {
            get
            {
                return m_declaration;
            }
            set
            {
                m_declaration = value;
            }
        }

        /// <summary>
        /// The PPCP service, for example, has an array of included services that
        /// are created during BONDING directives.  This array is for those directives.
        /// </summary>
        private List<int> m_includedServices;

        public List<int> IncludedServices
        {
            get
            {
                return m_includedServices;
            }
            set
            {
                m_includedServices = value;
            }
        }

        /// <summary>
        /// GAP and GATT services are mandatory, all others are optional.
        /// </summary>
        public CyERequirement Requirement
        {
            get
            {
                if (!CyProfileData.IsGapGattService(m_stringID))
                {
                    return CyERequirement.Optional;
                }
                return CyERequirement.Mandatory;
            }
        }
                
        /// <summary>
        /// A link to the base service from the definition.
        /// </summary>
        private CyService m_serviceBase;

        /// <summary>
        /// Constructors
        /// </summary>
        private CyServiceExt()
        {
        }

        public CyServiceExt(CyService baseService, Dictionary<string, ICyBaseBleObject> bleObjects, CyProfileTreeItem parent, object profileRole)
            : base(bleObjects, parent)
        {
            m_name = baseService.name;
            m_stringID = baseService.type;
            //Custom services and characteristics shall have a random ID generated 
            SetUUID(m_stringID == "org.bluetooth.service.custom" ? 
                CyUtils.GenerateRandomUuid128() : baseService.uuid);
            
            SetNumberedDisplayName();
            m_serviceBase = baseService;

            // When the parent role is not a CyProfileRole, the role tag stays null; GAP/GATT
            // services then default to a single-instance primary declaration and all others to
            // primary.
            CyProfileRole role = profileRole as CyProfileRole;
            if (role != null)
            {
                m_profileRoleTag = role.name;
                m_declaration = role.GetServiceDeclaration(m_stringID);
            }
            else if (CyProfileData.IsGapGattService(m_stringID))
            {
                m_declaration = CyEServiceDeclaration.PrimarySingleInstance;
            }
            else
            {
                m_declaration = CyEServiceDeclaration.Primary;
            }

            // Load up the characteristics in the definition.
            for (int i = 0; i < m_serviceBase.Characteristics.Length; i++)
            {
                // Create the node as we go along.
                AddNewCharacteristic(m_serviceBase.Characteristics[i].type);
            }
            // Runs after all characteristics are added, because the HID rules remove child nodes
            // by StringID.
            ApplySpecificSettings();
        }

        /// <summary>
        /// Copy constructor, used when cloning
        /// </summary>
        /// <param name="copyNode"></param>
        public CyServiceExt(CyServiceExt copyNode):base(copyNode)
        {
            // Don't create children, that way the Clone() method can easily do non-strict
            // copies if we need it to later. Clone will attach children though.
            m_serviceBase = copyNode.m_serviceBase;
            m_profileRoleTag = copyNode.m_profileRoleTag;
            Active = copyNode.Active;
            Declaration = copyNode.Declaration;
            // Copy the IncludedServices list only when the source has one.
            if (copyNode.IncludedServices != null)
            {
                IncludedServices = new List<int>(copyNode.IncludedServices);
            }
        }

        /// <summary>
        /// When a profile is read from a file we'll enter our services from
        /// XML first.  There are a series of steps for following up.
        /// 
        /// 1. Assigning the base definition.
        ///
        /// 2. Translating references to defaulted properties into real Bluetooth 
        ///     specification properties.
        /// </summary>
        public override void AssignBaseObject(Dictionary<string, ICyBaseBleObject> bleObject)
        {
            // An unknown StringID leaves m_serviceBase unset and skips the children, which is why
            // GetServiceBaseCharacteristics can return null.
            if (bleObject.ContainsKey(StringID))
            {
                CyService serviceBase = (CyService)bleObject[StringID];
                m_serviceBase = serviceBase;
                for (int i = 0; i < Nodes.Count; i++)
                {
                    CyCharacteristicExt charNode = (CyCharacteristicExt)Nodes[i];
                    charNode.AssignBaseObject(bleObject);
                }
            }
            base.AssignBaseObject(bleObject);
        }

        /// <summary>
        /// This method returns a list of all the string IDs of the characteristics in
        /// the service provided.
        /// </summary>
        /// <param name="serviceBase"></param>
        /// <returns></returns>
        public static List<string> GetDefaultCharacteristicsID(CyService serviceBase)
        {
            List<string> idList = new List<string>();

            for (int i = 0; i < serviceBase.Characteristics.Length; i++)
            {
                string charId = serviceBase.Characteristics[i].type;
                idList.Add(charId);
            }

            return idList;
        }

        /// <summary>
        /// With the profile initialization sequence related to calling AssignBaseObject, it 
        /// is possible for this object NOT to find the service referenced in this item and
        /// return null.  Callers should always check for null after calling this.
        /// </summary>
        /// <returns></returns>
        public CyServiceCharacteristicsCharacteristic[] GetServiceBaseCharacteristics()
        {
            CyServiceCharacteristicsCharacteristic[] charList = null;
            if (m_serviceBase != null)
            {
                charList = m_serviceBase.Characteristics;
            }
            return charList;
        }

        /// <summary>
        /// Add a new characteristic to this child-tree, using the string id from the
        /// character definition.
        /// </summary>
        /// <param name="characteristicStringID"></param>
        /// <returns></returns>
        public CyCharacteristicExt AddNewCharacteristic(string characteristicStringID)
        {
            // Characteristic IDs missing from the definition dictionary are skipped; the caller
            // gets null and no node is added.
            if (m_bleObjects.ContainsKey(characteristicStringID) == false)
            {
                return null;
            }

            CyCharacteristicExt charObject = new CyCharacteristicExt((CyCharacteristic)m_bleObjects[characteristicStringID],
                m_bleObjects, this);
            
            Nodes.Add(charObject);
            return charObject;
        }

        public override List<string> GetAllDeclaredChildren()
        {
            // Throws if m_serviceBase was never assigned, because the static helper dereferences
            // it.
            return GetDefaultCharacteristicsID(m_serviceBase);
        }

        public override CyProfileTreeItem ResetToDefault()
        {
            // Passes the role tag string, not a CyProfileRole, so the new instance takes the
            // non-role declaration path and its role tag is null.
            return new CyServiceExt(m_serviceBase, m_bleObjects, Parent, ProfileRoleTag);
        }

        /// <summary>
        /// Boot hosts and report hosts have different service requirements.  This method eliminates
        /// the characteristics for HIDs when they don't apply.
        /// </summary>
        protected override void ApplySpecificSettings()
        {
            if (StringID == "org.bluetooth.service.human_interface_device")
            {
                if (ProfileRoleTag == "Boot Host")
                {
                    // RemoveAt shifts the later nodes down, so i is stepped back to recheck the
                    // same index.
                    for (int i = 0; i < Nodes.Count; i++)
                    {
                        if (Nodes[i].StringID == "org.bluetooth.characteristic.hid_information"
                            || Nodes[i].StringID == "org.bluetooth.characteristic.hid_control_point"
                            || Nodes[i].StringID == "org.bluetooth.characteristic.report"
                            || Nodes[i].StringID == "org.bluetooth.characteristic.report_map")
                        {
                            Nodes.RemoveAt(i);
                            i--;
                        }
                    }
                }
                else if (ProfileRoleTag == "Report Host")
                {
                    for (int i = 0; i < Nodes.Count; i++)
                    {
                        if (Nodes[i].StringID == "org.bluetooth.characteristic.boot_keyboard_input_report"
                            || Nodes[i].StringID == "org.bluetooth.characteristic.boot_keyboard_output_report"
                            || Nodes[i].StringID == "org.bluetooth.characteristic.boot_mouse_input_report")
                        {
                            Nodes.RemoveAt(i);
                            i--;
                        }
                    }
                }                
            }
            //Define the included services value table
            if (StringID == "org.bluetooth.service.body_composition"
                && (GetGattRoleType() == CyEGattRole.SERVER)
                && !string.IsNullOrEmpty(ProfileRoleTag))
            {
                CyServiceExt weightScale = null;
                // Searches siblings from the end, so the last weight scale service in the parent
                // list receives the include.
                for (int i = (Parent.Nodes.Count - 1); i >= 0 ; i--)
                {
                    CyServiceExt loopSvc = (CyServiceExt)Parent.Nodes[i];
                    if (loopSvc.StringID == "org.bluetooth.service.weight_scale")
                    {
                        weightScale = loopSvc;
                        break;
                    }
                }
                if (weightScale != null)
                {
                    // The list is replaced rather than appended, so the weight scale service keeps
                    // only this body composition service ID.
                    weightScale.IncludedServices = new List<int>();
                    weightScale.IncludedServices.Add(ID);
                }
            }
        }

        public override void PostDeserialization(Dictionary<string, ICyBaseBleObject> bleObjects)
        {
            base.PostDeserialization(bleObjects);
            // Included services are rebuilt by ApplySpecificSettings, so any deserialized list is
            // discarded.
            IncludedServices = null;
        }

        /// <summary>
        /// This method will check if the CGM CRC is present when the CGM Feature
        /// read only CRC bit is checked. 
        /// </summary>
        /// <returns></returns>
        public bool CgmCrcPresent()
        {
            bool returnValue = false;
            if (StringID == "org.bluetooth.service.continuous_glucose_monitoring")
            {
                for (int i = 0; i < Nodes.Count; i++)
                {
                    if (Nodes[i].StringID == "org.bluetooth.characteristic.cgm_feature")
                    {
                        CyCharacteristicExt cgmFeatureChar = (CyCharacteristicExt)Nodes[i];
                        // Bail out if the feature field or its bit list is shorter than the enum,
                        // so the index 12 below cannot go out of range.
                        if (cgmFeatureChar.FieldList.Count < 1
                            || cgmFeatureChar.FieldList[0].BitFieldValue.Count < Enum.GetValues(typeof(CyECgmsFeatureBits)).Length)
                        {
                            break;
                        }

                        // Bit 12 of the CGM feature bitfield is read as the CRC-present flag.
                        returnValue = cgmFeatureChar.FieldList[0].BitFieldValue[12].Value == 1;
                        break;
                    }
                }
            }
            return returnValue;
        }
                
        public override object Clone()
        {
            return new CyServiceExt(this);
        }
    }

    [Serializable()]
    public class CyBaseCharDescExt : CyProfileTreeItem
    {
        private bool m_active = true;
        /// <summary>
        /// A flag used by the project editor to show an item in the tree.
        /// </summary>
        [XmlIgnore]
        public bool Active 
        { 
            get
            {
                return m_active;
            }
            set
            {
                m_active = value;
            }
        }

        /// <summary>
        /// List of fields in a characteristic or targeted by a descriptor.
        /// </summary>
        private List<CyFieldExt> m_fieldList;

        /// <summary>
        /// Properties are common for descriptors and characteristics
        /// </summary>
        private List<CyCharacteristicPropertyExt> m_properties;        

        /// <summary>
        /// This object has a permission list.
        /// </summary>
        private CyAttributePermission m_permission;

        [XmlElement("Field")]
        public List<CyFieldExt> FieldList
        {
            get
            {
                return m_fieldList;
            }
            set
            {
                m_fieldList = value;
            }
        }

        [XmlArrayItem("Property")]
        public List<CyCharacteristicPropertyExt> Properties
        {
            get
            {
                return m_properties;
            }
            set
            {
                m_properties = value;
            }
        }

        [XmlElement("Permission")]
        public CyAttributePermission Permission
        {
            get
            {
                return m_permission;
            }
            set
            {
                m_permission = value;
            }
        }

        #region Initialization Methods
        /// <summary>
        /// Constructors required for de-serialization
        /// </summary>
        public CyBaseCharDescExt() { }

        /// <summary>
        /// Constructors required for de-serialization
        /// </summary>
        public CyBaseCharDescExt(Dictionary<string, ICyBaseBleObject> bleObjects, CyProfileTreeItem parent)
            : base(bleObjects, parent) { }

        /// <summary>
        /// Copy constructor, used when cloning
        /// </summary>
        /// <param name="copyNode"></param>
        public CyBaseCharDescExt(CyBaseCharDescExt copyNode)
            : base(copyNode)
        {
            Active = copyNode.Active;
            // Permissions, properties and fields are cloned one item at a time, so edits to the
            // copy never reach the source; all three must be non-null on the source.
            Permission = (CyAttributePermission)copyNode.Permission.Clone();
            Properties = new List<CyCharacteristicPropertyExt>();
            for (int i = 0; i < copyNode.Properties.Count; i++)
            {
                Properties.Add((CyCharacteristicPropertyExt)copyNode.Properties[i].Clone());
            }
            FieldList = new List<CyFieldExt>();
            for (int i = 0; i < copyNode.FieldList.Count; i++)
            {
                FieldList.Add((CyFieldExt)copyNode.FieldList[i].Clone());
            }
        }

        protected virtual CyServiceCharacteristicPropertiesBase GetBaseProperties()
        {
            return null;
        }

        /// <summary>
        /// As we assign base objects we check to see if they are references to
        /// other characteristics.  Selecting (i.e. reference=org.bluetooth.characteristic.device_name)
        /// in the field values causes a copy of that char.'s field values to assign down.
        /// </summary>
        /// <param name="fields"></param>
        /// <returns></returns>
        protected List<CyFieldExt> FillFieldList(CyField[] fields)
        {
            List<CyFieldExt> fieldList = new List<CyFieldExt>();
            if (fields == null)
            {
                return fieldList;
            }

            for (int i = 0; i < fields.Length; i++)
            {
                CyField baseField = fields[i];
                bool referenceFound = false;
                // A field that holds a Reference item is replaced by the referenced
                // characteristic's fields, expanded recursively. Unknown references add nothing,
                // and the field itself is dropped.
                for (int j = 0; j < baseField.ItemsElementName.Length; j++)
                {
                    if (baseField.ItemsElementName[j] == CyEItemsChoiceType.Reference)
                    {
                        referenceFound = true;
                        string referenceStringID = baseField.Items[j].ToString().Trim();
                        if (m_bleObjects.ContainsKey(referenceStringID))
                        {
                            CyCharacteristic referenceChar = (CyCharacteristic)m_bleObjects[referenceStringID];
                            fieldList.AddRange(FillFieldList(referenceChar.Value));
                        }
                    }
                }
                if (!referenceFound)
                {
                    fieldList.Add(new CyFieldExt(baseField));
                }
            }

            return fieldList;
        }

        /// <summary>
        /// In cases where the defaults haven't returned Servers can override the 
        /// behavior of these properties for special cases.  Users can use this to
        /// alter property lists to match their needs.
        /// </summary>
        public void FillProperties()
        {
            CyServiceCharacteristicPropertiesBase baseProperties = GetBaseProperties();
            // Properties is replaced on every call, so earlier Present selections are lost.
            Properties = new List<CyCharacteristicPropertyExt>();

            //Descriptors don't always pick up the expected settings based on the way that the
            //initial layout is defined.
            if (baseProperties != null)
            {
                FillProperty(baseProperties.Broadcast, CyECharacteristicProperties.BROADCAST);
                FillProperty(baseProperties.Read, CyECharacteristicProperties.READ);
                FillProperty(baseProperties.Write, CyECharacteristicProperties.WRITE);
                FillProperty(baseProperties.WriteWithoutResponse, CyECharacteristicProperties.WRITE_WITHOUT_RESPONSE);
                FillProperty(baseProperties.Notify, CyECharacteristicProperties.NOTIFY);
                FillProperty(baseProperties.Indicate, CyECharacteristicProperties.INDICATE);
                FillProperty(baseProperties.SignedWrite, CyECharacteristicProperties.AUTHENTICATED_SIGNED_WRITES);
                FillProperty(baseProperties.ReliableWrite, CyECharacteristicProperties.RELIABLE_WRITE);
                FillProperty(baseProperties.WritableAuxiliaries, CyECharacteristicProperties.WRITABLE_AUXILIARIES);
            }
            else
            {
                CyECharacteristicProperties[] allProperties = GetPossibleProperties();
                for (int i = 0; i < allProperties.Length; i++)
                {
                    //Exclude some properties for descriptors because they don't have this property in their enum defined values.
                    if (allProperties[i] != CyECharacteristicProperties.EXTENDED_PROPERTIES)
                    {
                        FillProperty(CyEPropertyRequirements.Optional, allProperties[i]);
                    }
                }
                // Defaults run only when there are no base properties: READ is always set present,
                // and WRITE is set present only for client and server characteristic configuration
                // descriptors.
                SetDefaultPropertiesValues();
            }
        }

        protected virtual CyECharacteristicProperties[] GetPossibleProperties()
        {
            return (CyECharacteristicProperties[])Enum.GetValues(typeof(CyECharacteristicProperties));
        }

        protected virtual void SetDefaultPropertiesValues()
        {
            for (int i = 0; i < Properties.Count; i++)
            {
                // The Characteristic User Description is a read only characteristic that allows the end user to assign a description to the characteristic. The mandatory property is read.
                if (Properties[i].PropertyType == CyECharacteristicProperties.READ)
                {
                    Properties[i].Present = true;
                }
                //The BR/EDR Features descriptor is a read only descriptor describing the Bluetooth Basic Rate and Enhanced Data Rate features of the remote device. Property Mandatory: Read
                //The CPF exists with only the READ property. 
                //Client Characteristic Configuration Descriptor  The Client Characteristic Configuration descriptor is a descriptor which is unique to the Characteristic, does not have a uniform value over every instantiation of a client Characteristic Configuration , and can be modified by the client.  Both the Characteristic Properties and permissions are MANDATORY to READ and WRITE
                //Server Characteristic Configuration Descriptor The Server Characteristic Configuration descriptor is a descriptor which is unique to the Characteristic, has the same value on every instantiation of a Server Characteristic Configuration, and cannot be modified by the client.  Both the Characteristic Properties to READ and the permissions to WRITE are MANDATORY 
                else if (Properties[i].PropertyType == CyECharacteristicProperties.WRITE)
                {
                    if (StringID == "org.bluetooth.descriptor.gatt.client_characteristic_configuration"
                        || StringID == "org.bluetooth.descriptor.gatt.server_characteristic_configuration")
                    {
                        Properties[i].Present = true;
                    }
                }
            }
        }

        protected void FillProperty(CyEPropertyRequirements baseProperty, CyECharacteristicProperties propType)
        {
            // Excluded properties are left out of the list entirely rather than added as not
            // present.
            if (baseProperty != CyEPropertyRequirements.Excluded)
            {
                Properties.Add(new CyCharacteristicPropertyExt(propType, baseProperty));
            }
        }

        /// <summary>
        /// Permissions and properties are related.  Derived items can override this method
        /// to loop through the permissions and set values to keep them in sync with the
        /// selected properties.
        /// </summary>
        public virtual void SynchronizePermissionVsProperties()
        {           
        }

        /// <summary>
        /// In cases where permissions on an attribute are discouraged downstream APIs
        /// will just ignore the values.  This is used in components and for off-line
        /// invalid attribute operations.
        /// </summary>
        public virtual bool PermissionAccessReadonly
        {
            get { return false; }
        }

        /// <summary>
        /// This method determines in a service what the requirements are for this:
        /// characteristic or descriptor, by examining the properties that are selected
        /// found in this item.
        /// </summary>
        /// <returns></returns>
        public virtual CyERequirement GetRequirement()
        {
            return CyERequirement.Optional;
        }

        /// <summary>
        /// This method will convert a service value into a list of bytes.  For some special 
        /// characteristics it will redirect to a byte list call for those special formats.
        /// </summary>
        /// <returns></returns>
        public List<byte> ConvertValueToByteList()
        {
            if (StringID == "org.bluetooth.descriptor.external_report_reference")
            {
                return ConvertExternalReportReferenceToByteList();
            }
            else if (StringID == "org.bluetooth.descriptor.time_trigger_setting"
                || StringID == "org.bluetooth.descriptor.value_trigger_setting")
            {
                return ConvertAiosTriggersToByteList();
            }
            else
            {
                return ConvertStandardValueToByteList();
            }
        }

        /// <summary>
        /// Redirect from ConvertValueToByteList if we recognize a special case here.
        /// </summary>
        /// <returns></returns>
        public List<byte> ConvertStandardValueToByteList()
        {
            // This repeats the external report reference check, so a direct call also gets the
            // UUID layout.
            if (StringID == "org.bluetooth.descriptor.external_report_reference")
            {
                return ConvertExternalReportReferenceToByteList();
            }

            List<byte> charValue = new List<byte>();
            
            // Bit packing is used only if at least one active field is not a multiple of 8 bits;
            // otherwise each field's bytes are simply concatenated.
            bool bitRequired = false;
            for (int i = 0; i < FieldList.Count; i++)
            {
                if (FieldList[i].Active)
                {
                    if ((CyUtils.GetNumBitsInType(FieldList[i].DataFormat) % 8) != 0)
                    {
                        bitRequired = true;
                        break;
                    }
                }
            }

            int partialBitSizeFilled = 0;
            if (bitRequired)
            {
                for (int i = 0; i < FieldList.Count; i++)
                {
                    if (FieldList[i].Active)
                    {
                        int numBits = CyUtils.GetNumBitsInType(FieldList[i].DataFormat);
                        List<byte> baseList = FieldList[i].ConvertFieldValueToByteList();
                        // Byte-aligned fields, and any field that follows a completely filled
                        // byte, are appended as whole bytes. The offset then becomes the field's
                        // own bit count modulo 8.
                        if (numBits % 8 == 0 || partialBitSizeFilled == 0)
                        {
                            charValue.AddRange(baseList);
                            partialBitSizeFilled = (numBits % 8);
                        }
                        else
                        {
                            // A partial field is merged into the last byte already written, so
                            // earlier fields must have produced at least one byte.
                            byte targetByte = charValue[charValue.Count - 1];
                            if (numBits <= (8 - partialBitSizeFilled))
                            {
                                // The field fits in the free high bits of the last byte, so it is
                                // OR-ed in at the current bit offset without adding a byte.
                                // Example: 3 bits filled, 4-bit field, written at bits 3..6 and
                                // the offset becomes 7.
                                charValue[charValue.Count - 1] = (byte)CyUtils.SetBits(targetByte, partialBitSizeFilled, numBits, baseList[0]);
                            }
                            else
                            {
                                // The field straddles a byte boundary: only the low (8 - filled)
                                // bits of its first byte fit in the last byte. Example: 6 bits
                                // filled, 4-bit field, 2 bits go into bits 6..7 and the remaining
                                // 2 bits start a new byte.
                                uint mask = CyUtils.GetMask(0, 8 - partialBitSizeFilled);
                                byte partialByte = (byte)(mask & baseList[0]);
                                charValue[charValue.Count - 1] = (byte)CyUtils.SetBits(targetByte, partialBitSizeFilled, numBits, partialByte);

                                // The bits that did not fit are shifted down to start the new
                                // byte; any second source byte is merged above them.
                                byte partialByte2 = (byte)(baseList[0] >> (8 - partialBitSizeFilled));
                                if(baseList.Count > 1)
                                {
                                    partialByte2 = (byte)CyUtils.SetBits(partialByte2, partialBitSizeFilled, 8 -
                                        partialBitSizeFilled, baseList[1]);
                                }  
                                charValue.Add(partialByte2);
                            }
                            // Track the bit offset inside the last byte modulo 8, so a whole
                            // number of bytes resets it to 0 and the next field starts a fresh
                            // byte. Example: 6 filled plus 4 bits gives 2.
                            partialBitSizeFilled = (partialBitSizeFilled + numBits) % 8;
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < FieldList.Count; i++)
                {
                    if (FieldList[i].Active)
                    {
                        charValue.AddRange(FieldList[i].ConvertFieldValueToByteList());
                    }
                }
            }
            return charValue;
        }

        /// <summary>
        /// Redirect from ConvertValueToByteList if we recognize a special case here.
        /// An external report reference descriptor contains a single 16 bit UUID that is
        /// the string id of a report map characteristic on a remote device.  The enumeration is
        /// the full 16 bit (or extended 128 uuid) of that characteristic.
        /// </summary>
        /// <returns></returns>
        public List<byte> ConvertExternalReportReferenceToByteList()
        {
            List<byte> revList = new List<byte>();

            // The first field's enum value is used as the node ID of the referenced item; if no
            // node has that ID, the result is an empty list.
            int referenceAliasId = FieldList[0].EnumValue;
            CyProfileTreeItem rootTree = GetRootTreeItem();

            CyProfileTreeItem referencedItem = rootTree.GetNodeByID(referenceAliasId);
            if (referencedItem != null)
            {
                revList = CyUtils.UUIDToHexByteList(referencedItem.UUID, 
                    (int)referencedItem.UUIDLength);
            }

            return revList;
        }

        /// <summary>
        /// Redirect from ConvertValueToByteList because the trigger settings are special cases
        /// that are mostly bitfields that are between 1 and 4/5 octets worth of bits, even though 
        /// we want to show exceptions.  Those octets need to be filled
        /// regardless to hit 4/5 bytes that are expected by APIs.
        /// </summary>
        /// <returns></returns>
        public List<byte> ConvertAiosTriggersToByteList()
        {
            List<byte> charValue = new List<byte>();
            for (int i = 0; i < FieldList.Count; i++)
            {
                if (FieldList[i].Active)
                {                    
                    charValue.AddRange(FieldList[i].ConvertFieldValueToByteList());
                }
            }
            // Any other StringID keeps requiredOctets at 0, which adds no padding.
            int requiredOctets = 0;
            if (StringID == "org.bluetooth.descriptor.time_trigger_setting")
            {
                requiredOctets = 4;
            }
            else if (StringID == "org.bluetooth.descriptor.value_trigger_setting")
            {
                requiredOctets = 5;
            }

            // Zero padding up to the fixed octet count: 4 for the time trigger and 5 for the value
            // trigger. Longer values are left as they are and never truncated.
            for (int i = charValue.Count; i < requiredOctets; i++)
            {
                charValue.Add(0x00);
            }
            return charValue;
        }

        /// <summary>
        /// This method returns the octet value of the bytes that will be returned
        /// in a GATT read event.
        /// </summary>
        /// <returns></returns>
        public UInt16 GetApiActualValueLength()
        {
            // The length always comes from the standard packing, even for trigger descriptors that
            // ConvertValueToByteList pads.
            List<byte> charValue = ConvertStandardValueToByteList();
            return (UInt16)charValue.Count;
        }

        /// <summary>
        /// The value is considered a string when it consists of a single UTF-8 string field.
        /// </summary>
        /// <returns></returns>
        public bool ValueIsString()
        {
            return (FieldList.Count == 1 && FieldList[0].DataFormat == CyEFormats.utf8s);
        }

        /// <summary>
        /// This code assigns base objects that are found in the descriptor
        ///  definitions out in the control file.  These define enum dictionaries
        ///  or additional values for the user to select.
        /// </summary>
        /// <param name="baseFields"></param>
        /// <param name="bleObject"></param>
        protected void AssignEnumAndAdditionalValues(CyField[] baseFields,
            Dictionary<string, ICyBaseBleObject> bleObject)
        {
            AssignEnumDictionary(baseFields, bleObject);
            AssignAdditionalValues(baseFields, bleObject);
            // Must run after the dictionary assignment: ENUM fields left without a dictionary fall
            // back to BASIC.
            VerifyEnumDictionaryPresent();
        }

        protected void AssignEnumDictionary(CyField[] baseFields, Dictionary<string, ICyBaseBleObject> bleObject)
        {
            for (int i = 0; i < FieldList.Count; i++)
            {
                CyFieldExt myField = FieldList[i];
                if (myField.ValueType == CyEFieldValueType.ENUM
                    && myField.EnumDictionary == null)
                {
                    for (int j = 0; j < baseFields.Length; j++)
                    {
                        CyField loopField = baseFields[j];
                        if (myField.Name == loopField.name)
                        {
                            // If several base fields share a name, the last match wins.
                            myField.EnumDictionary = myField.GetEnumDictionary(loopField);
                        }
                        //the loadscheme method does not always have ref's pull in the actual object
                        for (int k = 0; k < loopField.ItemsElementName.Length; k++)
                        {
                            if (loopField.ItemsElementName[k] == CyEItemsChoiceType.Reference)
                            {
                                string referenceStringID = loopField.Items[k].ToString().Trim();
                                if (bleObject.ContainsKey(referenceStringID))
                                {
                                    CyCharacteristic simpleChar = (CyCharacteristic)bleObject[referenceStringID];
                                    // The recursive call matches this item's own FieldList against
                                    // the referenced characteristic's fields, because references
                                    // were expanded in FillFieldList.
                                    AssignEnumDictionary(simpleChar.Value, bleObject);
                                }
                            }
                        }
                    }
                }
            }
        }
        
        protected void VerifyEnumDictionaryPresent()
        {
            for (int i = 0; i < FieldList.Count; i++)
            {
                CyFieldExt myField = FieldList[i];
                if (myField.ValueType == CyEFieldValueType.ENUM
                    && myField.EnumDictionary == null)
                {
                    myField.ValueType = CyEFieldValueType.BASIC;
                }
            }
        }

        /// <summary>
        /// A similar process as when assigning base enumeration dictionaries, this assigns
        /// in cases of exceptions the values that are allowed for exceptions when they are present.
        /// </summary>
        /// <param name="baseFields"></param>
        /// <param name="bleObject"></param>
        protected void AssignAdditionalValues(CyField[] baseFields, 
            Dictionary<string, ICyBaseBleObject> bleObject)
        {
            for (int i = 0; i < baseFields.Length; i++)
            {
                CyField loopField = baseFields[i];
                for (int j = 0; j < loopField.ItemsElementName.Length; j++)
                {
                    if (loopField.ItemsElementName[j] == CyEItemsChoiceType.Exceptions)
                    {
                        for (int k = 0; k < FieldList.Count; k++)
                        {
                            CyFieldExt fieldExt = FieldList[k];
                            if (fieldExt.Name == loopField.name)
                            {
                                fieldExt.AdditionalValues
                                    = fieldExt.GetAdditionalValues(loopField);
                                
                            }
                        }
                    }
                    else if (loopField.ItemsElementName[j] == CyEItemsChoiceType.Reference)
                    {
                        string referenceStringID = loopField.Items[j].ToString().Trim();
                        if (bleObject.ContainsKey(referenceStringID))
                        {
                            CyCharacteristic simpleChar = (CyCharacteristic)bleObject[referenceStringID];
                            AssignAdditionalValues(simpleChar.Value, bleObject);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When saved fields can have errors which can be probibitive for saving.  This method
        /// tests for those errors and returns a list of them so that callers can present
        /// them to the customer.  An empty list means save is OK.
        /// </summary>
        /// <returns></returns>
        public List<CyCustErr> ValidateFields()
        {
            List<CyCustErr> errorList = new List<CyCustErr>();
            for (int i = 0; i < FieldList.Count; i++)
            {
                // Every field adds a result, and OK results are pruned at the end, so an empty
                // list means the save can go ahead.
                errorList.Add(CyUtils.ValidateFieldValue(FieldList[i]));
            }

            if (StringID == "org.bluetooth.characteristic.gap.peripheral_preferred_connection_parameters")
            {
                //There is a connection conflict detection system that operates
                //on all connections so we use the service to find them.
                CyConnectionConfig configLink = CyProfileExt.GetPpcpConfig(this);
                errorList.AddRange(configLink.Validate());
            }

            // Walks backward so RemoveAt does not skip entries.
            for (int i = errorList.Count - 1; i >= 0; i--)
            {
                if (errorList[i].IsOK)
                {
                    errorList.RemoveAt(i);
                }
            }

            return errorList;
        }

        public override object Clone()
        {
            return new CyBaseCharDescExt(this);
        }
        #endregion
    }
}
