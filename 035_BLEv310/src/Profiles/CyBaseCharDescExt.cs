/*
 * Holds the editable state that characteristic and descriptor nodes in the profile tree share: a
 * flattened list of value fields, the property entries, a permission and an Active flag.
 * FillFieldList expands any field that references another characteristic into that
 * characteristic's fields, recursively. AssignEnumAndAdditionalValues later follows the same
 * references to attach enum dictionaries and additional values by field name. FillProperties
 * builds Properties from the subclass's GetBaseProperties table, or from GetPossibleProperties
 * when that returns null. ConvertValueToByteList turns the active fields into bytes, and
 * ValidateFields reports only the fields that fail.
 */
using NorleNo.Extensions.Common;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace BLE_v3_10.Profiles
{
    [Serializable]
    public class CyBaseCharDescExt : CyProfileTreeItem
    {
        private List<CyFieldExt> m_fieldList;
        private List<CyCharacteristicPropertyExt> m_properties;
        private CyAttributePermission m_permission;
        /// <summary>
        /// The Active property is XmlIgnore, so it is never written to XML and a deserialized
        /// object keeps the initializer value true.
        /// </summary>
        private bool m_active = true;

        [System.Xml.Serialization.XmlIgnore]
        public bool Active
        {
            get { return m_active; }
            set { m_active = value; }
        }

        [System.Xml.Serialization.XmlElement("Field")]
        public List<CyFieldExt> FieldList
        {
            get { return m_fieldList; }
            set { m_fieldList = value; }
        }

        [System.Xml.Serialization.XmlArrayItem("Property")]
        public List<CyCharacteristicPropertyExt> Properties
        {
            get { return m_properties; }
            set { m_properties = value; }
        }

        [System.Xml.Serialization.XmlElement("Permission")]
        public CyAttributePermission Permission
        {
            get { return m_permission; }
            set { m_permission = value; }
        }


        public CyBaseCharDescExt()
            : base()
        {            
        }

        public CyBaseCharDescExt(Dictionary<string, ICyBaseBleObject> bleObjects, CyProfileTreeItem parent)
            : base(bleObjects, parent)
        {
        }

        /// <summary>
        /// Returning null sends FillProperties down the branch that offers every possible property
        /// as Optional; overrides supply a per-property requirement table instead.
        /// </summary>
        protected virtual CyServiceCharacteristicPropertiesBase GetBaseProperties()
        {
            return null;
        }

        /// <summary>
        /// Never returns null; a null input gives an empty list. A field whose items include a
        /// Reference is replaced by the fields of the referenced characteristic, expanded
        /// recursively, so nested references flatten into one list. A referencing field whose ID is
        /// not in m_bleObjects adds nothing. The cast assumes every referenced ID maps to a
        /// CyCharacteristic.
        /// </summary>
        protected List<CyFieldExt> FillFieldList(CyField[] fields)
        {
            List<CyFieldExt> newFieldList = new List<CyFieldExt>();
            if (fields == null)
            {
                return newFieldList;
            }

            for (int i = 0; i < fields.Length; i++)
            {
                CyField field = fields[i];
                bool hasReference = false;
                for (int j = 0; j < field.ItemsElementName.Length; j++)
                {
                    if (field.ItemsElementName[j] == CyEItemsChoiceType.Reference)
                    {
                        hasReference = true;
                        // Items[j] is read according to ItemsElementName[j]; for a Reference it
                        // holds the string ID of the referenced characteristic, trimmed before
                        // lookup.
                        string stringID = field.Items[j].ToString().Trim();

                        if (m_bleObjects.ContainsKey(stringID))
                        {
                            CyCharacteristic referencedChar = (CyCharacteristic)m_bleObjects[stringID];
                            newFieldList.AddRange(FillFieldList(referencedChar.Value));
                        }
                    }
                }
                if (!hasReference)
                {
                    newFieldList.Add(new CyFieldExt(field));
                }
            }

            return newFieldList;
        }

        /// <summary>
        /// Replaces Properties on every call, so earlier Present values are lost. With a base
        /// table, each of the nine properties is added in this fixed order unless it is Excluded;
        /// without one, every value from GetPossibleProperties except EXTENDED_PROPERTIES is added
        /// as Optional and then SetDefaultPropertiesValues marks the defaults.
        /// </summary>
        public void FillProperties()
        {
            CyServiceCharacteristicPropertiesBase baseProperties = GetBaseProperties();
            Properties = new List<CyCharacteristicPropertyExt>();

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
                CyECharacteristicProperties[] possibleProperties = GetPossibleProperties();
                for (int i = 0; i < possibleProperties.Length; i++)
                {
                    if (possibleProperties[i] != CyECharacteristicProperties.EXTENDED_PROPERTIES)
                    {
                        FillProperty(CyEPropertyRequirements.Optional, possibleProperties[i]);
                    }
                }

                SetDefaultPropertiesValues();
            }
        }

        protected virtual CyECharacteristicProperties[] GetPossibleProperties()
        {
            return (CyECharacteristicProperties[])Enum.GetValues(typeof(CyECharacteristicProperties));
        }

        /// <summary>
        /// READ is always marked present; WRITE is marked only for the client and server
        /// characteristic configuration descriptors. Every other entry keeps the Present value it
        /// was created with.
        /// </summary>
        protected virtual void SetDefaultPropertiesValues()
        {
            for (int i = 0; i < Properties.Count; i++)
            {
                if (Properties[i].PropertyType == CyECharacteristicProperties.READ)
                {
                    Properties[i].Present = true;
                }
                else if (Properties[i].PropertyType == CyECharacteristicProperties.WRITE)
                {
                    if (StringID == "org.bluetooth.descriptor.gatt.client_characteristic_configuration" ||
                        StringID == "org.bluetooth.descriptor.gatt.server_characteristic_configuration")
                    {
                        Properties[i].Present = true;
                    }
                }
            }
        }

        /// <summary>
        /// Any requirement other than Excluded gets an entry; an excluded property gets none at
        /// all.
        /// </summary>
        protected void FillProperty(CyEPropertyRequirements baseProperty, CyECharacteristicProperties propType)
        {
            if (baseProperty != CyEPropertyRequirements.Excluded)
            {
                Properties.Add(new CyCharacteristicPropertyExt(propType, baseProperty));
            }
        }
        public virtual void SynchronizePermissionVsProperties()
        {
            
        }

        public virtual bool PermissionAccessReadonly
        {
            get
            {
                return false;
            }
        }

        public virtual CyERequirement GetRequirement()
        {
            return CyERequirement.Optional;
        }

        /// <summary>
        /// The external report reference descriptor is encoded as the referenced UUID, not as its
        /// field values. Otherwise only active fields are written, in list order. If every active
        /// field is a whole number of bytes wide, their bytes are simply concatenated; if any one
        /// is not, the bit-packing loop is used.
        /// </summary>
        public List<byte> ConvertValueToByteList()
        {
            if (StringID == "org.bluetooth.descriptor.external_report_reference")
            {
                return ConvertExternalReportReferenceToByteList();
            }

            List<byte> list = new List<byte>();
            //Check if there are any non byte size field
            bool anyNonByteSizeField = false;
            // Bits already used in the last byte of list; 0 means the next field starts on a fresh
            // byte.
            int prevBits = 0;
            for (int i = 0; i < FieldList.Count; i++)
            {
                if (FieldList[i].Active && CyUtils.GetNumBitsInType(FieldList[i].DataFormat) % 8 != 0)
                {
                    anyNonByteSizeField = true;
                    break;
                }
            }

            if (anyNonByteSizeField)
            {
                for (int i = 0; i < FieldList.Count; i++)
                {
                    if (FieldList[i].Active)
                    {
                        int currBits = CyUtils.GetNumBitsInType(FieldList[i].DataFormat);
                        List<byte> fieldList = FieldList[i].ConvertFieldValueToByteList();

                        //If starting or advanced current field will belong to the next byte
                        if (currBits % 8 == 0 || prevBits == 0)
                        {
                            list.AddRange(fieldList);
                            prevBits = currBits % 8;
                        }
                        else
                        {
                            byte currByte = list[list.Count - 1];
                            // The field fits in the bits left in the last byte, so only its first
                            // byte is merged into it.
                            if (currBits <= 8 - prevBits)
                            {
                                list[list.Count - 1] = (byte)CyUtils.SetBits(currByte, prevBits, currBits, fieldList[0]);
                            }
                            else
                            {
                                // The field straddles a byte boundary. Example: with prevBits 6
                                // and a 4-bit field, the 8 - 6 = 2 bits selected by the mask go
                                // into the current byte. The value shifted right by 2 starts a new
                                // byte, and prevBits becomes (6 + 4) % 8 = 2.
                                uint maskNoOverlap = CyUtils.GetMask(0, 8 - prevBits); //Removed UInt32.MaxValue, so to always return only 8 bits.
                                byte fieldNoOverlap = (byte)(maskNoOverlap & fieldList[0]);

                                list[list.Count - 1] = (byte)CyUtils.SetBits(currByte, prevBits, currBits, fieldNoOverlap);

                                byte newByte = (byte)(fieldList[0] >> (8 - prevBits));
                                // For a field longer than one byte, its second byte is merged into
                                // the new byte at offset prevBits.
                                if (fieldList.Count > 1)
                                {
                                    newByte = (byte)CyUtils.SetBits(newByte, prevBits, 8 - prevBits, fieldList[1]);
                                }
                                list.Add(newByte);
                            }

                            prevBits = (prevBits + currBits) % 8;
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
                        list.AddRange(FieldList[i].ConvertFieldValueToByteList());
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Reads the first field's EnumValue as a node ID in the parent profile and returns that
        /// node's UUID as bytes, sized by its UUIDLength. Returns an empty list when no node has
        /// that ID. FieldList must have at least one entry.
        /// </summary>
        public List<byte> ConvertExternalReportReferenceToByteList()
        {
            List<byte> data = new List<byte>();
            int RReport_UUID = FieldList[0].EnumValue;
            CyProfileTreeItem parent = GetParentProfile();
            CyProfileTreeItem pNode = parent.GetNodeByID(RReport_UUID);
            if (pNode != null)
            {
                data = CyUtils.UUIDToHexByteList(pNode.UUID, (int)pNode.UUIDLength);
            }

            return data;
        }

        /// <summary>
        /// This method is applied to User Description and Manufacturer Name characteristic typically.
        /// Both characteristic may contain only one field with data format utf8s. 
        /// This field will always return string ID type, since its value displayed in Value text box.
        /// </summary>
        /// <returns></returns>
        public bool ValueIsString()
        {
            return FieldList.Count == 1 && FieldList[0].DataFormat == CyEFormats.utf8s; ;
        }

        /// <summary>
        /// The order matters: dictionaries and additional values are attached first. Afterwards,
        /// any field still typed ENUM but lacking a dictionary is downgraded to BASIC.
        /// </summary>
        protected void AssignEnumAndAdditionalValues(CyField[] baseFields, Dictionary<string, ICyBaseBleObject> bleObject)
        {
            AssignEnumDictionary(baseFields, bleObject);
            AssignAdditionalValues(baseFields, bleObject);

            VerifyEnumDictionaryPresent();
        }

        /// <summary>
        /// Base fields are matched to FieldList entries by name. FieldList was flattened by
        /// FillFieldList, so fields that came from a referenced characteristic are reached by
        /// recursing into that characteristic's own fields. Only ENUM fields with no dictionary yet
        /// are filled.
        /// </summary>
        protected void AssignEnumDictionary(CyField[] baseFields, Dictionary<string, ICyBaseBleObject> bleObject)
        {
            for (int i = 0; i < FieldList.Count; i++)
            {
                CyFieldExt field = FieldList[i];
                if (field.ValueType == CyEFieldValueType.ENUM && field.EnumDictionary == null)
                {
                    for (int j = 0; j < baseFields.Length; j++)
                    {
                        CyField baseField = baseFields[j];
                        if (field.Name == baseField.name)
                        {
                            field.EnumDictionary = field.GetEnumDictionary(baseField);
                        }

                        for (int k = 0; k < baseField.ItemsElementName.Length; k++)
                        {
                            if (baseField.ItemsElementName[k] == CyEItemsChoiceType.Reference)
                            {
                                string stringID = baseField.Items[k].ToString().Trim();

                                if (bleObject.ContainsKey(stringID))
                                {
                                    CyCharacteristic referencedChar = (CyCharacteristic)bleObject[stringID];
                                    AssignEnumDictionary(referencedChar.Value, bleObject);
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
                if (field.ValueType == CyEFieldValueType.ENUM && field.EnumDictionary == null)
                {
                    field.ValueType = CyEFieldValueType.BASIC;
                }
            }
        }

        /// <summary>
        /// Walks the base fields, and recursively those of referenced characteristics. It sets
        /// AdditionalValues on every FieldList entry whose name matches a base field that declares
        /// AdditionalValues, whatever that entry's value type.
        /// </summary>
        protected void AssignAdditionalValues(CyField[] baseFields, Dictionary<string, ICyBaseBleObject> bleObject)
        {
            for (int i = 0; i < baseFields.Length; i++)
            {
                CyField baseField = baseFields[i];
                for (int j = 0; j < baseField.ItemsElementName.Length; j++)
                {
                    if (baseField.ItemsElementName[j] == CyEItemsChoiceType.AdditionalValues)
                    {
                        for (int k = 0; k < FieldList.Count; k++)
                        {
                            CyFieldExt field = FieldList[k];
                            if (field.Name == baseField.name)
                            {
                                field.AdditionalValues = field.GetAdditionalValues(baseField);
                            }
                        }
                    }
                    else if (baseField.ItemsElementName[j] == CyEItemsChoiceType.Reference)
                    {
                        string stringID = baseField.Items[j].ToString().Trim();
                        if (bleObject.ContainsKey(stringID))
                        {
                            CyCharacteristic referencedChar = (CyCharacteristic)bleObject[stringID];
                            AssignAdditionalValues(referencedChar.Value, bleObject);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns only the failed results; an empty list means every field passed. The second loop
        /// runs backwards so that RemoveAt never shifts entries that have not been checked yet.
        /// </summary>
        public List<CyCustErr> ValidateFields()
        {
            List<CyCustErr> validityList = new List<CyCustErr>();
            for (int i = 0; i < FieldList.Count; i++)
            {
                validityList.Add(CyUtils.ValidateFieldValue(FieldList[i]));
            }
            for (int i = validityList.Count - 1; i >= 0; i--)
            {
                if (validityList[i].IsOK)
                {
                    validityList.RemoveAt(i);
                }
            }

            return validityList;
        }
    }
}
