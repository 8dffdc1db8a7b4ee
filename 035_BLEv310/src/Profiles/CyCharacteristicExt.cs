namespace BLE_v3_10.Profiles
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;

    /// <summary>
    /// This class represents logical calss CyCharacteristic.
    /// </summary>
    [Serializable]
    [XmlType("CyCharacteristic")]
    public class CyCharacteristicExt : CyBaseCharDescExt
    {
        /// <summary>
        /// Private constructor to avoid CyProfileTreeItem first be created and own valid parent link.
        /// </summary>
        private CyCharacteristicExt()
            : base()
        {
        }

        /// <summary>
        /// Constructor to create this object from the base CyCharacteristic.
        /// </summary>
        /// <param name="baseCharacteristic">This object is the base type for the current objct, this means that
        /// inside of the base there are field contained which are the basic ones. The fields will be than converted to
        /// the current type.</param>
        /// <param name="bleObjects">List of all the base profile obejcts, indexed by uuid.</param>
        /// <param name="parent">Refers to parent of this Element.</param>
        public CyCharacteristicExt(CyCharacteristic baseCharacteristic, Dictionary<string, ICyBaseBleObject> bleObjects, CyProfileTreeItem parent) :
            base(bleObjects, parent)
        {
            m_name = baseCharacteristic.name;
            m_stringID = baseCharacteristic.type;

            SetUUID(baseCharacteristic.uuid);

            this.SetNumberedDisplayName();
            this.FieldList = FillFieldList(baseCharacteristic.Value);
            
            // Descriptors are not added until later in the constructor, so Nodes is still empty
            // here. A HID report characteristic therefore always gets its first property set at
            // creation, whatever its Report Reference descriptor says.
            FillProperties();
            // The permission is derived from Properties, so FillProperties must run first.
            // Swapping these two lines would build the permission from an empty property list.
            Permission = new CyAttributePermission(Properties);

            List<string> allChildren = GetAllDeclaredChildren();

            // Now populate the profile lists
            for (int i = 0; i < allChildren.Count; i++)
            {
                AddNewDescriptor(allChildren[i]);
            }

            // This must run after every declared descriptor has been added. It removes some
            // descriptors by StringID, and any descriptor added later would escape that removal.
            ApplySpecificSettings();
            // The field visibility rules are applied once here so a new characteristic starts in a
            // state that matches its default flag bits.
            ApplyDynamicSpecificSettings();
        }


        /// <summary>
        /// Gets characteristic properties fo read and write operations according to StringID.
        /// StringID can specify two different characteristics.
        /// </summary>
        /// <returns>Base service characteristic type.</returns>
        protected override BLE_v3_10.CyServiceCharacteristicPropertiesBase GetBaseProperties()
        {
            // A HID Report can use different property sets depending on its report type, so it
            // takes a separate lookup.
            if (StringID == "org.bluetooth.characteristic.report")
            {
                return GetBaseHidReportProperties();
            }
            else
            {
                CyServiceCharacteristicsCharacteristic baseChar = GetBaseServiceCharacteristic();
                if (baseChar != null && baseChar.Properties != null && baseChar.Properties.Length > 0)
                {
                    // Only the first property set is used for every other characteristic.
                    return baseChar.Properties[0];
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets specific Report value properties fo read and write operations.
        /// </summary>
        /// <returns>Base service characteristic report property type.</returns>
        protected CyServiceCharacteristicPropertiesBase GetBaseHidReportProperties()
        {
            CyServiceCharacteristicPropertiesBase props = null;
            CyServiceCharacteristicsCharacteristic baseChar = GetBaseServiceCharacteristic();

            // The report-specific lookup applies only when the base definition lists exactly three
            // property sets. With any other count the result is null.
            if (baseChar != null && baseChar.Properties != null && baseChar.Properties.Length == 3)
            {
                props = baseChar.Properties[0];

                for (int descriptorCounter = 0; descriptorCounter < Nodes.Count; descriptorCounter++)
                {
                    if (Nodes[descriptorCounter].StringID == "org.bluetooth.descriptor.report_reference")
                    {
                        CyDescriptorExt hidDescriptor = (CyDescriptorExt)Nodes[descriptorCounter];
                        // The second field of the Report Reference descriptor is taken as the
                        // report type. The descriptor must be a CyDescriptorExt with at least two
                        // fields, or the cast or the index throws.
                        int reportType = hidDescriptor.FieldList[1].EnumValue;

                        if (reportType >= (int)CyEHidReportType.INPUT && reportType <= (int)CyEHidReportType.FEATURE)
                        {
                            // Subtracting one turns the report type into an index into the three
                            // property sets. The range check above and the length check of three
                            // are what keep that index inside the array, so INPUT through FEATURE
                            // must stay three consecutive enum values.
                            props = baseChar.Properties[(int)reportType - 1];
                        }

                        // Only the first Report Reference descriptor is considered. A report type
                        // outside INPUT..FEATURE leaves the first property set in place.
                        break;
                    }
                }
            }

            return props;
        }

        /// <summary>
        /// Determines service characteristic (CyServiceCharacteristicsCharacteristic) object from
        /// base service XML configuration file that is matching by uuid for the current characteristic.
        /// </summary>
        /// <returns>Base service characteristic type.</returns>
        private CyServiceCharacteristicsCharacteristic GetBaseServiceCharacteristic()
        {
            CyServiceCharacteristicsCharacteristic result = null;
            // Without a parent there is no service to search, so every caller falls back to its
            // own default: no properties, no children, or Optional.
            if (Parent != null)
            {
                // Get the service that this char belongs to
                CyServiceExt profService = (CyServiceExt)Parent;
                // Returns the whole CyServiceBaseCharacteristic list from the XML
                CyServiceCharacteristicsCharacteristic[] baseCharacteristics = profService.GetServiceBaseCharacteristics();
                if (baseCharacteristics != null)
                {
                    for (int i = 0; i < baseCharacteristics.Length; i++)
                    {
                        // The loop does not stop at a match, so if several base characteristics
                        // share this StringID, the last one wins.
                        if (baseCharacteristics[i].type == StringID)
                        {
                            result = baseCharacteristics[i];
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Get all the possible children of this characteristic.
        /// </summary>
        /// <returns>List with all possible children.</returns>
        public override List<string> GetAllDeclaredChildren()
        {
            List<string> allChildren = new List<string>();

            CyServiceCharacteristicsCharacteristic baseChar = GetBaseServiceCharacteristic();
            if (baseChar != null && baseChar.Descriptors != null)
            {
                // Now populate the profile lists
                for (int i = 0; i < baseChar.Descriptors.Length; i++)
                {
                    allChildren.Add(baseChar.Descriptors[i].type);
                }
            }

            return allChildren;
        }

        /// <summary>
        /// Gets requirement from the base xml.
        /// </summary>
        /// <returns>Requirement.</returns>
        public override CyERequirement GetRequirement()
        {
            // Optional is returned when no base definition is found.
            CyERequirement req = CyERequirement.Optional;
            CyServiceCharacteristicsCharacteristic baseChar = GetBaseServiceCharacteristic();
            if (baseChar != null)
            {
                req = baseChar.Requirement;
            }
            return req;
        }

        /// <summary>
        /// Adds a new descriptor.
        /// </summary>
        /// <param name="descriptorStringID">The descriptor to add.</param>
        /// <returns>The new node.</returns>
        public CyDescriptorExt AddNewDescriptor(string descriptorStringID)
        {
            // StringIDs missing from the object dictionary are skipped and null is returned. The
            // constructor ignores that result, so such descriptors are silently left out.
            if (!this.m_bleObjects.ContainsKey(descriptorStringID))
            {
                return null;
            }

            // Create a new descriptor from the base number of services
            CyDescriptorExt newDescriptor = new CyDescriptorExt((CyDescriptor)this.m_bleObjects[descriptorStringID], this.m_bleObjects, this);
            // The descriptor is appended to this node's children, so the descriptors keep their
            // order of addition.
            this.Nodes.Add(newDescriptor);

            return newDescriptor;
        }

        /// <summary>
        /// Checks is property present.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>True if present false otherwise.</returns>
        public bool IsPropertyPresent(CyECharacteristicProperties propertyName)
        {
            // Only entries that exist and are marked Present count; a listed but unchecked
            // property returns false.
            for (int i = 0; i < Properties.Count; i++)
            {
                if (Properties[i].PropertyType == propertyName && Properties[i].Present)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Assign the base object to a existing logical object.
        /// </summary>
        /// <param name="bleObject">Xml GATT database object.</param>
        public override void AssignBaseObject(Dictionary<string, ICyBaseBleObject> bleObject)
        {
            // Enum and extra values are reassigned only when the StringID is known. The base
            // assignment runs in every case.
            if (bleObject.ContainsKey(StringID))
            {
                CyCharacteristic val = (CyCharacteristic)bleObject[StringID];
                AssignEnumAndAdditionalValues(val.Value, bleObject);
            }

            base.AssignBaseObject(bleObject);
        }

        /// <summary>
        /// Synchronize properties with permission access field value.
        /// </summary>
        public override void SynchronizePermissionVsProperties()
        {
            if (Permission != null)
            {
                // Access is always recomputed from Properties, so edits made directly on the
                // permission access are overwritten on the next sync.
                Permission.AccessPermission = CyAttributePermission.GetAccessByProperties(Properties);
            }
        }

        /// <summary>
        /// Gets value indicating whether the permission access is readonly.
        /// </summary>
        public override bool PermissionAccessReadonly
        {
            // This is always read-only because access is derived from Properties in
            // SynchronizePermissionVsProperties.
            get { return true; }
        }

        /// <summary>
        /// Returns default object (initial state right after dragging onto tree view).
        /// </summary>
        /// <returns>New default object.</returns>
        public override CyProfileTreeItem ResetToDefault()
        {
            // The dictionary indexer throws KeyNotFoundException if StringID is missing. A custom
            // characteristic gets a new random UUID here.
            return new CyCharacteristicExt((CyCharacteristic)m_bleObjects[StringID], m_bleObjects, Parent);
        }

        /// <summary>
        /// Updates permission access flags by specified security mode and
        /// recursive calls the same function for all subnodes.
        /// </summary>
        /// <param name="securityMode">Security mode: no security, legacy or secure connection.</param>
        /// <param name="securityLevel">Real pairing method for legacy pairing, or low/medium/high for secure connection.</param>
        public override void SynchronizeSecurityPermission(CyESecurityMode securityMode, CyESecurityLevel securityLevel)
        {
            // Descriptors and other subnodes are synchronized first, then this characteristic's
            // own permission.
            base.SynchronizeSecurityPermission(securityMode, securityLevel);
            if (Permission != null)
            {
                // update permissions
                bool isNotGapGattNode = !CyProfileData.IsGapGattNode(this);
                Permission.SynchronizeSecurityPermission(securityMode, securityLevel, isNotGapGattNode);
            }
        }


    }
}
