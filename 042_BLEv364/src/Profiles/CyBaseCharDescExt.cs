/*
 * Models a characteristic or descriptor node in the profile tree, holding an active flag, a
 * flattened field list, a property list and a permission. The node's fields are built from CyField
 * definitions by following Reference items through the shared GUID-keyed object dictionary into
 * other characteristics' fields. Properties come from the GetBaseProperties hook; when it yields
 * null, every possible property is added as optional and then given defaults. Value encoding picks
 * a byte layout by StringID, and validation returns only the failing field results.
 */
using System;
using System.Collections.Generic;

using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Common;


namespace BLE_v3_64.Profiles
{
    /// <summary>
    /// XML-serializable tree item; subclasses customize it through the virtual property, permission
    /// and requirement hooks.
    /// </summary>
    [Serializable]
    public class CyBaseCharDescExt : CyProfileTreeItem
    {
        /// <summary>
        /// Not serialized, so a deserialized node gets the field initializer value true.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool Active
        {
            get { return m_active; }
            set { m_active = value; }
        } private bool m_active = true;

        /// <summary>
        /// XmlElement on a list writes each field as a sibling "Field" element with no wrapping
        /// element; the list stays null until assigned.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Field")]
        public List<CyFieldExt> FieldList
        {
            get { return m_fieldList; }
            set { m_fieldList = value; }
        } private List<CyFieldExt> m_fieldList;

        /// <summary>
        /// XmlArrayItem keeps a wrapping element for the list, with one "Property" element per
        /// entry.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItem("Property")]
        public List<CyCharacteristicPropertyExt> Properties
        {
            get { return m_properties; }
            set { m_properties = value; }
        } private List<CyCharacteristicPropertyExt> m_properties; 

        [System.Xml.Serialization.XmlElement("Permission")]
        public CyAttributePermission Permission
        {
            get { return m_permission; }
            set { m_permission = value; }
        } private CyAttributePermission m_permission;

        //---------------------------------------------------------
        // CONSTRUCTORS
        //---------------------------------------------------------

        public CyBaseCharDescExt() : base() { }

        /// <summary>
        /// The dictionary passed here is the one FillFieldList and the enum helpers use to resolve
        /// Reference GUIDs.
        /// </summary>
        public CyBaseCharDescExt(Dictionary<string, ICyBaseBleObject> bleObjects, CyProfileTreeItem parent)
            : base(bleObjects, parent) { }

        /// <summary>
        /// Deep copy: the permission and each property and field are cloned, so edits to the copy
        /// do not reach the source; the source's Permission, Properties and FieldList must be
        /// non-null.
        /// </summary>
        public CyBaseCharDescExt(CyBaseCharDescExt copyNode)
            : base(copyNode)
        {
            Active = copyNode.Active;
            Permission = (CyAttributePermission)copyNode.Permission.Clone();
            Properties = new List<CyCharacteristicPropertyExt>();
            for (int i = 0; i < copyNode.Properties.Count; i++)
                Properties.Add((CyCharacteristicPropertyExt)copyNode.Properties[i].Clone());

            FieldList = new List<CyFieldExt>();
            for (int i = 0; i < copyNode.FieldList.Count; i++)
                FieldList.Add((CyFieldExt)copyNode.FieldList[i].Clone());
        }

        /// <summary>
        /// Returning null sends FillProperties down the generic path that offers every property as
        /// optional.
        /// </summary>
        protected virtual CyServiceCharacteristicPropertiesBase GetBaseProperties() { return null; }

        //---------------------------------------------------------
        // INITIALIZATION FUNCTIONS
        //---------------------------------------------------------

        protected List<CyFieldExt> FillFieldList(CyField[] fields)
        {
            // Flattens definitions: a field carrying Reference items is replaced by the fields of
            // each referenced characteristic, expanded recursively, while a plain field is wrapped
            // as-is; e.g. fields A (plain) and B (reference to X holding x1, x2) yield A, x1, x2.
            List<CyFieldExt> fieldList = new List<CyFieldExt>();

            // A null input yields an empty list rather than null.
            if (fields == null) return fieldList;
            
            for (int i = 0; i < fields.Length; i++)
            {
                CyField field = fields[i];
                bool bReference = false;

                for (int j = 0; j < field.ItemsElementName.Length; j++)
                {
                    if (field.ItemsElementName[j] == CyEItemsChoiceType.Reference)
                    {
                        bReference = true;

                        // Trimming keeps surrounding whitespace in the item text from missing the
                        // dictionary key.
                        string guid = field.Items[j].ToString().Trim();
                        if (m_bleObjects.ContainsKey(guid))
                        {
                            CyCharacteristic bleObject = (CyCharacteristic)m_bleObjects[guid];
                            fieldList.AddRange(FillFieldList(bleObject.Value));
                        }
                    }
                }

                // A referencing field is never added itself, even when its GUID is not in the
                // dictionary, in which case it contributes nothing.
                if (!bReference)
                    fieldList.Add(new CyFieldExt(field));
            }

            return fieldList;
        }

        //---------------------------------------------------------
        // PROPERTY FUNCTIONS
        //---------------------------------------------------------

        public void FillProperties()
        {
            // Rebuilds Properties from scratch on each call, in the fixed order below;
            // FillProperty drops any entry marked Excluded.
            CyServiceCharacteristicPropertiesBase baseProp = GetBaseProperties();

            Properties = new List<CyCharacteristicPropertyExt>();
            if (baseProp != null)
            {
                FillProperty(baseProp.Broadcast, CyECharacteristicProperties.BROADCAST);
                FillProperty(baseProp.Read, CyECharacteristicProperties.READ);
                FillProperty(baseProp.Write, CyECharacteristicProperties.WRITE);
                FillProperty(baseProp.WriteWithoutResponse, CyECharacteristicProperties.WRITE_WITHOUT_RESPONSE);
                FillProperty(baseProp.Notify, CyECharacteristicProperties.NOTIFY);
                FillProperty(baseProp.Indicate, CyECharacteristicProperties.INDICATE);
                FillProperty(baseProp.SignedWrite, CyECharacteristicProperties.AUTHENTICATED_SIGNED_WRITES);
                FillProperty(baseProp.ReliableWrite, CyECharacteristicProperties.RELIABLE_WRITE);
                FillProperty(baseProp.WritableAuxiliaries, CyECharacteristicProperties.WRITABLE_AUXILIARIES);
            }
            else
            {
                // Generic path: each possible property except EXTENDED_PROPERTIES is added as
                // Optional, then the defaults pass marks some as present.
                CyECharacteristicProperties[] values = GetPossibleProperties();
                for (int i = 0; i < values.Length; i++)
                {
                    if (values[i] != CyECharacteristicProperties.EXTENDED_PROPERTIES) // Descriptor does not have extended properties
                        FillProperty(CyEPropertyRequirements.Optional, values[i]);
                }
                SetDefaultPropertiesValues();
            }
        }

        protected virtual CyECharacteristicProperties[] GetPossibleProperties()
        {
            // Enum.GetValues returns every member of the enum, sorted by underlying value.
            return (CyECharacteristicProperties[])Enum.GetValues(typeof(CyECharacteristicProperties));
        }

        protected virtual void SetDefaultPropertiesValues()
        {
            // READ is always marked present; WRITE only for the client and server characteristic
            // configuration descriptors; every other property keeps its constructed state.
            for (int i = 0; i < Properties.Count; i++)
            {
                if (Properties[i].PropertyType == CyECharacteristicProperties.READ)
                    Properties[i].Present = true;
                else if (Properties[i].PropertyType == CyECharacteristicProperties.WRITE)
                {
                    if (StringID == "org.bluetooth.descriptor.gatt.client_characteristic_configuration" ||
                        StringID == "org.bluetooth.descriptor.gatt.server_characteristic_configuration")
                        Properties[i].Present = true;
                }
            }
        }   

        protected void FillProperty(CyEPropertyRequirements baseProperty, CyECharacteristicProperties propType)
        {
            // Any requirement other than Excluded, such as Optional, is stored on the new property
            // entry.
            if (baseProperty != CyEPropertyRequirements.Excluded)
                Properties.Add(new CyCharacteristicPropertyExt(propType, baseProperty));
        }

        /// <summary>
        /// No-op by default; subclasses override it to align permission and properties.
        /// </summary>
        public virtual void SynchronizePermissionVsProperties()
        {
        }

        /// <summary>
        /// Defaults for the base node: access is editable and the node's requirement is Optional.
        /// </summary>
        public virtual bool PermissionAccessReadonly { get { return false; } }
        public virtual CyERequirement GetRequirement() { return CyERequirement.Optional; }
        //---------------------------------------------------------
        // METHODS
        //---------------------------------------------------------

        /// <summary>
        /// Convert value to list of 1-byte values. Use for value with bits present
        /// </summary>
        /// <returns>List of byte values</returns>
        public List<byte> ConvertValueToByteList()
        {
            // Two special encodings are chosen by StringID; every other descriptor uses the
            // standard field concatenation.
            if (StringID == "org.bluetooth.descriptor.external_report_reference")
                return ConvertExternalReportReferenceToByteList();

            if (StringID == "org.bluetooth.descriptor.time_trigger_setting" ||
                StringID == "org.bluetooth.descriptor.value_trigger_setting")
                return ConvertAiosTriggersToByteList();

            return ConvertStandardValueToByteList();
        }

        /// <summary>
        /// For simple standard descriptors, convert each field to list of bytes and concatenate
        /// </summary>
        /// <returns>List of byte values</returns>
        public List<byte> ConvertStandardValueToByteList()
        {
            // Inactive fields are skipped. If any active field's bit width is not a multiple of 8,
            // all active fields go through CyUtils.AddFieldValueToList with their bit widths and a
            // running bit total; otherwise their bytes are simply appended.
            List<byte> byteList = new List<byte>();

            bool bIncludesBits = false;
            int totalNumBits = 0;

            for (int i = 0; i < FieldList.Count; i++)
            {
                // The first sub-byte field is enough to switch the whole value to the bitwise
                // path.
                if (FieldList[i].Active && CyUtils.GetNumBitsInType(FieldList[i].DataFormat) % 8 != 0)
                {
                    bIncludesBits = true;
                    break;
                }
            }

            if (bIncludesBits)
            {
                for (int i = 0; i < FieldList.Count; i++)
                {
                    CyFieldExt field = FieldList[i];

                    if (FieldList[i].Active)
                    {
                        int numBits = CyUtils.GetNumBitsInType(field.DataFormat);
                        // For array formats the per-element width is multiplied by ByteLength to
                        // give the field's full width.
                        if (CyUtils.IsFormatArray(field.DataFormat))
                            numBits *= field.ByteLength;

                        List<byte> fieldInBytes = field.ConvertFieldValueToByteList();
                        CyUtils.AddFieldValueToList(byteList, fieldInBytes, numBits, ref totalNumBits);
                    }
                }
            }
            else
            {
                for (int i = 0; i < FieldList.Count; i++)
                {
                    if (FieldList[i].Active)
                        byteList.AddRange(FieldList[i].ConvertFieldValueToByteList());
                }
            }

            return byteList;
        }

        public List<byte> ConvertExternalReportReferenceToByteList()
        {
            List<byte> byteList = new List<byte>();
            // The first field's enum value is a tree node ID, looked up from the root; at least
            // one field must exist, and an unknown ID gives an empty list.
            int index = FieldList[0].EnumValue;

            CyProfileTreeItem item = GetRootTreeItem().GetNodeByID(index);
            if (item != null)
                byteList = CyUtils.UUIDToHexByteList(item.UUID, (int)item.UUIDLength);

            return byteList;
        }

        /// <summary>
        /// Include trailing zeros up to the maximum size of the fields
        /// </summary>
        public List<byte> ConvertValueToByteListMaxLen()
        {
            // The padding target adds ByteLength for every field, active or not, and is compared
            // with the byte count; e.g. an active 2-byte field producing 2 bytes plus an inactive
            // 4-byte field gives 2 bytes followed by 4 zeros, 6 in all.
            List<byte> byteList = new List<byte>();

            int totalNumBits = 0;

            // Iterate over fields and add to list. Include total numbits
            // Note that if fields are "bit size", this method probably invalid
            for (int i = 0; i < FieldList.Count; i++)
            {
                // Output already longer than the target is neither padded nor truncated.
                if (FieldList[i].Active)                
                    byteList.AddRange(FieldList[i].ConvertFieldValueToByteList());
                
                totalNumBits += FieldList[i].ByteLength;
            }

            // Pad with zeros up to maximum size
            for (int j = byteList.Count; j < totalNumBits; j++)
                byteList.Add(0);

            return byteList;
        }


        public List<byte> ConvertAiosTriggersToByteList()
        {
            // Active fields are concatenated without bit packing, then zero-padded to 4 bytes for
            // a time trigger or 5 for a value trigger; e.g. a value trigger producing 1 byte gets
            // 4 zeros. Any other StringID, or longer output, is returned unpadded.
            List<byte> vals = new List<byte>();
            for (int i = 0; i < FieldList.Count; i++)
            {
                if (FieldList[i].Active)
                    vals.AddRange(FieldList[i].ConvertFieldValueToByteList());
            }

            int numEntries = 0;
            if (StringID == "org.bluetooth.descriptor.time_trigger_setting")
                numEntries = 4;
            else if (StringID == "org.bluetooth.descriptor.value_trigger_setting")
                numEntries = 5;

            for (int j = vals.Count; j < numEntries; j++)
                vals.Add(0);

            return vals;
        }


        /// <summary>
        /// Calculate the length of the parsed value
        /// </summary>
        public ushort GetApiActualValueLength()
        {
            // Always measures the standard encoding, not the special cases that
            // ConvertValueToByteList selects by StringID.
            return (ushort)ConvertStandardValueToByteList().Count;
        }

        public bool ValueIsString()
        {
            // True only when there is exactly one field and its format is utf8s.
            return FieldList.Count == 1 && FieldList[0].DataFormat == CyEFormats.utf8s;
        }

        protected void AssignEnumAndAdditionalValues(CyField[] baseFields, Dictionary<string, ICyBaseBleObject> bleObject)
        {
            // Order matters: the verify step downgrades enum fields that are still missing a
            // dictionary, so it must run after both assignment passes.
            AssignEnumDictionary(baseFields, bleObject);
            AssignAdditionalValues(baseFields, bleObject);
            VerifyEnumDictionaryPresent();
        }

        protected void AssignEnumDictionary(CyField[] baseFields, Dictionary<string, ICyBaseBleObject> bleObject)
        {
            for (int i = 0; i < FieldList.Count; i++)
            {
                CyFieldExt field = FieldList[i];

                // Only enum fields that still lack a dictionary are matched by name against the
                // definitions. Reference items recurse into the referenced characteristic's
                // fields, which matches the flattening done by FillFieldList.
                if (field.ValueType == CyEFieldValueType.ENUM && field.EnumDictionary == null)
                {
                    for (int j = 0; j < baseFields.Length; j++)
                    {
                        CyField baseField = baseFields[j];

                        if (field.Name == baseField.name)
                            field.EnumDictionary = field.GetEnumDictionary(baseField);

                        for (int k = 0; k < baseField.ItemsElementName.Length; k++)
                        {
                            if (baseField.ItemsElementName[k] == CyEItemsChoiceType.Reference)
                            {
                                string guid = baseField.Items[k].ToString().Trim();
                                if (bleObject.ContainsKey(guid))
                                {
                                    CyCharacteristic bleObj = (CyCharacteristic)bleObject[guid];
                                    AssignEnumDictionary(bleObj.Value, bleObject);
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
                CyFieldExt field = FieldList[i];

                // An enum field left without a dictionary is treated as a plain value.
                if (field.ValueType == CyEFieldValueType.ENUM && field.EnumDictionary == null)
                    field.ValueType = CyEFieldValueType.BASIC;
            }
        }

        protected void AssignAdditionalValues(CyField[] baseFields, Dictionary<string, ICyBaseBleObject> bleObject)
        {
            for (int i = 0; i < baseFields.Length; i++)
            {
                CyField baseField = baseFields[i];

                // Copy Additional Value stuff
                for (int j = 0; j < baseField.ItemsElementName.Length; j++)
                {
                    // Each Field item on a definition assigns additional values to same-named
                    // fields in FieldList; References recurse as in the enum pass.
                    if (baseField.ItemsElementName[j] == CyEItemsChoiceType.Field)
                    {
                        for (int k = 0; k < FieldList.Count; k++)
                        {
                            CyFieldExt field = FieldList[k];
                            if (field.Name == baseField.name)
                                field.AdditionalValues = field.GetAdditionalValues(baseField);
                        }
                    }
                    else if (baseField.ItemsElementName[j] == CyEItemsChoiceType.Reference)
                    {
                        string guid = baseField.Items[j].ToString().Trim();
                        if (bleObject.ContainsKey(guid))
                        {
                            CyCharacteristic bleObj = (CyCharacteristic)bleObject[guid];
                            AssignAdditionalValues(bleObj.Value, bleObject);
                        }
                    }
                }
            }
        }
        //---------------------------------------------------------
        // VALIDATION
        //---------------------------------------------------------

        /// <summary>
        /// Validate fields of this component
        /// </summary>
        public List<CyCustErr> ValidateFields()
        {
            // Collects one result per field, then removes the OK ones walking backwards so that
            // RemoveAt does not shift entries still to be checked; an empty list means all fields
            // passed.
            List<CyCustErr> errorList = new List<CyCustErr>();

            for (int i = 0; i < FieldList.Count; i++)
                errorList.Add(CyUtils.ValidateFieldValue(FieldList[i]));

            for (int i = errorList.Count - 1; i >= 0; i--)
            {
                if (errorList[i].IsOK)
                    errorList.RemoveAt(i);
            }

            return errorList;
        }

        //---------------------------------------------------------
        // CLONING
        //---------------------------------------------------------

        public override object Clone()
        {
            // Always creates a CyBaseCharDescExt, so a derived type must override this method to
            // keep its own type in the clone.
            return new CyBaseCharDescExt(this);
        }
    }
}
