/*
 * Represents one GATT descriptor node that sits under a characteristic in the profile tree. The
 * constructor copies the name, type, UUID and field values from a base CyDescriptor definition,
 * then fills properties and an access permission and applies per-type defaults. Its base
 * definition is found in two steps: first the grandparent service's characteristic whose type
 * matches the parent's StringID, then that characteristic's descriptor whose type matches this
 * StringID. Properties are limited to read and write. Whether permission access is editable or
 * synchronized depends on which properties are present and whether any of them is optional.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using BLE_v3_10.API_Generation;

namespace BLE_v3_10.Profiles
{
    /// <summary>
    /// The XmlType name makes the serialized element use "CyDescriptor" instead of the class name.
    /// </summary>
    [Serializable]
    [XmlType(TypeName = "CyDescriptor")]
    public class CyDescriptorExt : CyBaseCharDescExt
    {
        #region PUBLIC_METHODS
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create instances when reading
        /// saved profiles.
        /// </summary>
        public CyDescriptorExt()
            : base()
        {

        }

        /// <summary>
        /// The order matters: FillProperties reads the base definition through Parent, the
        /// permission is built from the filled Properties, and ApplySpecificSettings runs last
        /// because it overwrites field values and the permission access.
        /// </summary>
        public CyDescriptorExt(CyDescriptor baseDescriptor, Dictionary<String, ICyBaseBleObject> bleObjects, CyProfileTreeItem parent)
            : base(bleObjects, parent)
        {
            this.m_name = baseDescriptor.name;
            this.m_stringID = baseDescriptor.type;
            this.SetUUID(baseDescriptor.uuid);
            this.SetNumberedDisplayName();
            this.FieldList = FillFieldList(baseDescriptor.Value);
            this.FillProperties();
            this.Permission = new CyAttributePermission(this.Properties);
            this.ApplySpecificSettings();
            this.ApplyDynamicSpecificSettings();
        }


        #endregion

        #region PRIVATE_METHODS

        /// <summary>
        /// Returns null if there is no parent or grandparent, or if nothing matches. The loops do
        /// not stop at a match, so when several entries share a type, the last one wins.
        /// </summary>
        private CyServiceCharacteristicDescriptorBase GetBaseServiceDescriptor()
        {
            CyServiceCharacteristicDescriptorBase res = null;
            if (this.Parent != null && this.Parent.Parent != null)
            {
                // The grandparent must be a CyServiceExt; the cast throws if it is any other tree
                // item.
                CyServiceCharacteristicsCharacteristic[] charaList = ((CyServiceExt)this.Parent.Parent).GetServiceBaseCharacteristics();
                if (charaList != null)
                {
                    for (int i = 0; i < charaList.Length; ++i)
                    {
                        if (charaList[i].type == this.Parent.StringID)
                        {
                            CyServiceCharacteristicDescriptorBase[] descrList = charaList[i].Descriptors;
                            if (descrList != null)
                            {
                                for (int j = 0; j < descrList.Length; ++j)
                                {
                                    if (descrList[j].type == this.StringID)
                                    {
                                        res = descrList[j];
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Only Read and Write are taken from the descriptor definition; every other property is
        /// forced to Excluded. Returns null when no definition or no properties are declared.
        /// </summary>
        protected override CyServiceCharacteristicPropertiesBase GetBaseProperties()
        {
            CyServiceCharacteristicDescriptorBase baseServiceDescr = this.GetBaseServiceDescriptor();
            if (baseServiceDescr != null && baseServiceDescr.Properties != null)
            {
                CyCharacteristicDescriptorPropertiesBase descrProp = baseServiceDescr.Properties;
                CyServiceCharacteristicPropertiesBase props = new CyServiceCharacteristicPropertiesBase()
                {
                    Read = descrProp.Read,
                    Write = descrProp.Write,
                    Broadcast = CyEPropertyRequirements.Excluded,
                    Notify = CyEPropertyRequirements.Excluded,
                    Indicate = CyEPropertyRequirements.Excluded,
                    ReliableWrite = CyEPropertyRequirements.Excluded,
                    SignedWrite = CyEPropertyRequirements.Excluded,
                    WritableAuxiliaries = CyEPropertyRequirements.Excluded,
                    WriteWithoutResponse = CyEPropertyRequirements.Excluded
                };
                return props;
            }
            else
            {
                return null;
            }
        }

        protected override CyECharacteristicProperties[] GetPossibleProperties()
        {
            // Descriptors can only ever offer these two properties, matching GetBaseProperties.
            return new CyECharacteristicProperties[] { CyECharacteristicProperties.READ, CyECharacteristicProperties.WRITE };
        }

        #endregion

        #region UPDATE_METHODS

        public override CyERequirement GetRequirement()
        {
            // Only an explicit Mandatory in the descriptor definition gives Mandatory; any other
            // value, or a missing definition, gives Optional.
            CyERequirement attrReq = CyERequirement.Optional;
            CyServiceCharacteristicDescriptorBase baseServiceDescr = this.GetBaseServiceDescriptor();
            if (baseServiceDescr != null && baseServiceDescr.Requirement == CyEDescriptorRequirements.Mandatory)
            {
                attrReq = CyERequirement.Mandatory;
            }
            return attrReq;
        }

        public override void AssignBaseObject(Dictionary<string, ICyBaseBleObject> bleObject)
        {
            // Enum and additional values are restored from the base descriptor only when its type
            // is in the dictionary; the base call runs either way.
            if (bleObject.ContainsKey(this.StringID))
            {
                CyDescriptor baseDescriptor = (CyDescriptor)bleObject[this.StringID];
                this.AssignEnumAndAdditionalValues(baseDescriptor.Value, bleObject);
            }
            base.AssignBaseObject(bleObject);
        }

        protected override void ApplySpecificSettings()
        {
            // The parent is assumed to be a characteristic. The CyCharacteristicExt constructor
            // fills its own FieldList and Properties before it creates descriptors, so they are
            // ready here.
            CyCharacteristicExt charParent = (CyCharacteristicExt)this.Parent;
            // This loop runs before the valid-range step, so a valid-range field typed
            // "characteristic" already carries the parent's format when it is checked for an
            // integer type.
            for (int i = 0; i < this.FieldList.Count; ++i)
            {
                //inherit characteristic's format
                if (this.FieldList[i].DataFormat == CyEFormats.characteristic && charParent.FieldList.Count >= 1)
                {
                    this.FieldList[i].ChangeDataFormat(charParent.FieldList[0].DataFormat);
                }
            }
            // For integer formats, the minimum and maximum fields are seeded from the parent's
            // first field. For example, if that field declares a range of 10..20, field 0 gets
            // "10" and field 1 gets "20". Without a declared range, the full range of the integer
            // type is used.
            if (this.StringID == "org.bluetooth.descriptor.valid_range" && this.FieldList.Count > 0 && charParent.FieldList.Count > 0)
            {
                CyFieldExt charField = charParent.FieldList[0];
                CyEFormats charInternalFormat = this.FieldList[0].DataFormat;
                if (CyUtils.IsIntegerType(charInternalFormat))
                {
                    CyInterval initRange = (charField.Range != null && charField.Range.IsDeclared)
                        ? new CyInterval(charField.Range.Minimum, charField.Range.Maximum)
                        : CyUtils.GetIntegerTypeRange(charInternalFormat);
                    this.FieldList[0].GeneralValue = initRange.Minimum.ToString();
                    this.FieldList[1].GeneralValue = initRange.Maximum.ToString();
                }
            }
            if (this.StringID == "org.bluetooth.descriptor.custom")
            {
                // A custom descriptor's access is reset to READ, which overrides the access
                // derived from properties in the constructor.
                this.Permission.AccessPermission = CyEAccessPermission.READ;
            }
            if (this.StringID == "org.bluetooth.descriptor.gatt.characteristic_extended_properties")
            {
                //Reliable Write
                if (this.FieldList.Count == Enum.GetValues(typeof(CyEExtPropDescFields)).Length
                    && this.FieldList[0].BitFieldValue.Count >= Enum.GetValues(typeof(CyEExtPropDescBits)).Length
                    && charParent.IsPropertyPresent(CyECharacteristicProperties.RELIABLE_WRITE))
                {
                    // Bit 0 marks Reliable Write. It is set only when the field and bit counts
                    // match the expected enum sizes and the parent characteristic has
                    // RELIABLE_WRITE present.
                    this.FieldList[0].BitFieldValue[0].Value = 1;
                }
                //Writable Auxiliaries
                if (charParent.IsPropertyPresent(CyECharacteristicProperties.WRITABLE_AUXILIARIES))
                {
                    // Bit 1 marks Writable Auxiliaries and follows the parent's
                    // WRITABLE_AUXILIARIES property. Unlike bit 0, it has no count guard.
                    this.FieldList[0].BitFieldValue[1].Value = 1;
                }
            }
        }


        public override bool PermissionAccessReadonly
        {
            get
            {
                // Returns true only when at least one property is present and every property is
                // mandatory. For example, if READ and WRITE are both mandatory and READ is
                // present, the result is true. If either property is optional, the result is
                // false, and with no Permission it is always false.
                bool permissionReadonly = false;
                if (this.Permission != null)
                {
                    bool presentProperties = false;
                    bool optionalProperties = false;
                    for (int j = 0; j < this.Properties.Count; ++j)
                    {
                        if (this.Properties[j].Present)
                        {
                            presentProperties = true;
                        }
                        if (!this.Properties[j].Mandatory)
                        {
                            optionalProperties = true;
                        }
                    }
                    // if there is at least one PRESENT properties and no OPTIONAL properties (permission FALSE for all left)
                    if (presentProperties && !optionalProperties)
                    {
                        permissionReadonly = true;
                    }
                }
                return permissionReadonly;
            }
        }

        //Sync attribute permission with added properties
        public override void SynchronizePermissionVsProperties()
        {
            // The condition is the same as in PermissionAccessReadonly. When any property is
            // optional, the access already on the permission is left unchanged.
            if (this.Permission != null)
            {
                bool presentProperties = false;
                bool optionalProperties = false;
                for (int j = 0; j < this.Properties.Count; ++j)
                {
                    if (this.Properties[j].Present)
                    {
                        presentProperties = true;
                    }
                    if (!this.Properties[j].Mandatory)
                    {
                        optionalProperties = true;
                    }
                }
                // if there is at least one PRESENT properties and no OPTIONAL properties 
                // (for not FALSE OPTIONAL properties permission will no be synchronized)
                if (presentProperties && !optionalProperties)
                {
                    this.Permission.AccessPermission = CyAttributePermission.GetAccessByProperties(this.Properties);
                }
            }
        }

        //Change requirement according to security mode and level
        public override void SynchronizeSecurityPermission(CyESecurityMode securityMode, CyESecurityLevel securityLevel)
        {
            if (this.Permission != null)
            {
                // Unlike the characteristic version, this makes no base call and always passes
                // false as the third argument.
                this.Permission.SynchronizeSecurityPermission(securityMode, securityLevel, false);
            }
        }

        public override CyProfileTreeItem ResetToDefault()
        {
            // Builds a fresh descriptor from the dictionary entry under StringID with the same
            // dictionary and parent. The indexer throws if that key is missing.
            return new CyDescriptorExt((CyDescriptor)this.m_bleObjects[this.StringID], this.m_bleObjects, this.Parent);
        }

        #endregion
    }
}
