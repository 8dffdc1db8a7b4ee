/*
 * Builds and maintains one GATT characteristic node in a profile tree, starting from a base
 * characteristic definition and the matching entry that its parent service reads from its base
 * XML. The main constructor copies the name and type and picks a UUID. It then builds the field
 * list, properties and permission, and creates a descriptor child for each descriptor type the
 * service entry declares. Last, it runs the static per-type settings and then the dynamic ones.
 * Three pieces of state drive all later work: the shared m_bleObjects dictionary, keyed by type
 * string; Parent, which lookups cast to CyServiceExt; and the Nodes, FieldList and Properties
 * collections. ApplyDynamicSpecificSettings switches fields on or off from flag bits, and the AIOS
 * aggregate sizes are recomputed from sibling characteristics.
 */
namespace BLE_PDL_v2_10.Profiles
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
            // The base type string is stored in m_stringID. Every later special case compares
            // StringID against these type strings, and AssignBaseObject and ResetToDefault use it
            // as the key into the m_bleObjects dictionary.
            m_name = baseCharacteristic.name;
            m_stringID = baseCharacteristic.type;

            // A custom characteristic has no fixed UUID, so each one built this way gets a newly
            // generated random 128-bit UUID. Two custom characteristics, or a reset of one,
            // therefore never share the value.
            if (m_stringID == "org.bluetooth.characteristic.custom")
            {
                //Custom GATT Characteristic String ID.
                SetUUID(CyUtils.GenerateRandomUuid128());
            }
            else
            {
                // Every non-custom type takes the UUID given in its base definition unchanged.
                SetUUID(baseCharacteristic.uuid);
            }

            // The display name is numbered before any fields, properties or children are created.
            // The steps below do not depend on it.
            this.SetNumberedDisplayName();
            // FieldList is built from the base definition's Value. ApplySpecificSettings and
            // ApplyDynamicSpecificSettings reach into it by fixed positions, so it must exist
            // before either runs.
            this.FieldList = FillFieldList(baseCharacteristic.Value);
            
            // Properties must be filled before the permission is built, because
            // CyAttributePermission is constructed from the current Properties collection.
            FillProperties();
            Permission = new CyAttributePermission(Properties);

            // The declared child types come from the parent service's base entry for this type. If
            // Parent is null or no entry matches, the list is empty and the characteristic gets no
            // descriptors here.
            List<string> allChildren = GetAllDeclaredChildren();

            // Now populate the profile lists
            for (int i = 0; i < allChildren.Count; i++)
            {
                // Child types with no entry in m_bleObjects make AddNewDescriptor return null.
                // Those types are skipped, so Nodes can end up shorter than the declared list.
                AddNewDescriptor(allChildren[i]);
            }

            // The static settings run only after the descriptors exist, because several branches
            // remove or edit descriptor nodes. The dynamic pass then sets each field's Active flag
            // from the current flag-bit values.
            ApplySpecificSettings();
            ApplyDynamicSpecificSettings();
        }

        /// <summary>
        /// Copy constructor of CyCharacteristicExt.
        /// </summary>
        /// <param name="copyNode">Node to copy from.</param>
        public CyCharacteristicExt(CyCharacteristicExt copyNode) :
            base(copyNode)
        {
        }

        /// <summary>
        /// Gets characteristic properties fo read and write operations according to StringID.
        /// StringID can specify two different characteristics.
        /// </summary>
        /// <returns>Base service characteristic type.</returns>
        protected override BLE_PDL_v2_10.CyServiceCharacteristicPropertiesBase GetBaseProperties()
        {
            // The HID report characteristic has a separate set of properties for each report type,
            // so it takes its own lookup path.
            if (StringID == "org.bluetooth.characteristic.report")
            {
                return GetBaseHidReportProperties();
            }
            else
            {
                // For every other type the first properties set of the matching base entry is
                // used.
                CyServiceCharacteristicsCharacteristic baseChar = GetBaseServiceCharacteristic();
                // Null is returned when no base entry matches, when it has no Properties array, or
                // when that array is empty. Callers such as the current_time branch check for null
                // before using the result.
                if (baseChar != null && baseChar.Properties != null && baseChar.Properties.Length > 0)
                {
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
            // props stays null unless the base entry carries exactly three properties sets. Any
            // other count returns null.
            CyServiceCharacteristicPropertiesBase props = null;
            CyServiceCharacteristicsCharacteristic baseChar = GetBaseServiceCharacteristic();

            // Exactly three sets are required, and the lookup below maps each report type onto one
            // of them.
            if (baseChar != null && baseChar.Properties != null && baseChar.Properties.Length == 3)
            {
                // The first set is the default when no report reference descriptor exists or its
                // report type is out of range.
                props = baseChar.Properties[0];

                // Only the first report reference descriptor among the children is consulted; the
                // break after it ends the search.
                for (int descriptorCounter = 0; descriptorCounter < Nodes.Count; descriptorCounter++)
                {
                    if (Nodes[descriptorCounter].StringID == "org.bluetooth.descriptor.report_reference")
                    {
                        CyDescriptorExt hidDescriptor = (CyDescriptorExt)Nodes[descriptorCounter];
                        // The report type is read as the enum value of the descriptor's second
                        // field. This assumes the descriptor has at least two fields.
                        int reportType = hidDescriptor.FieldList[1].EnumValue;

                        // The index used is reportType minus one. For example, a report type of 2
                        // that lies within INPUT..FEATURE selects Properties[1].
                        if (reportType >= (int)CyEHidReportType.INPUT && reportType <= (int)CyEHidReportType.FEATURE)
                        {
                            props = baseChar.Properties[(int)reportType - 1];
                        }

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
            // Stays null when Parent is null, when the service returns no base list, or when no
            // entry's type equals StringID.
            CyServiceCharacteristicsCharacteristic result = null;
            // Parent is cast straight to CyServiceExt, so this lookup assumes a characteristic's
            // parent is always a service node.
            if (Parent != null)
            {
                // Get the service that this char belongs to
                CyServiceExt profService = (CyServiceExt)Parent;
                // Returns the whole CyServiceBaseCharacteristic list from the XML
                CyServiceCharacteristicsCharacteristic[] baseCharacteristics = profService.GetServiceBaseCharacteristics();
                if (baseCharacteristics != null)
                {
                    // The loop does not stop at the first match. If several base entries share the
                    // type, the last one in the array is returned.
                    for (int i = 0; i < baseCharacteristics.Length; i++)
                    {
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
            // Holds descriptor type strings in the order the base entry lists them. Duplicates are
            // kept, so the constructor would create one descriptor per listed entry.
            List<string> allChildren = new List<string>();

            CyServiceCharacteristicsCharacteristic baseChar = GetBaseServiceCharacteristic();
            // A missing base entry or a null Descriptors array yields an empty list rather than
            // null.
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
            // Optional is the fallback requirement when this characteristic has no matching base
            // entry in its parent service.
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
            // An unknown type creates nothing and returns null. Callers such as the constructor
            // can therefore pass every declared type without checking first.
            if (!this.m_bleObjects.ContainsKey(descriptorStringID))
            {
                return null;
            }

            // Create a new descriptor from the base number of services
            CyDescriptorExt newDescriptor = new CyDescriptorExt((CyDescriptor)this.m_bleObjects[descriptorStringID], this.m_bleObjects, this);
            // The new descriptor is built with this characteristic as its parent and is appended
            // after any existing children.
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
            // Linear scan over Properties. It returns true when any entry of the requested type
            // has Present set, so an entry that exists but is not present does not count.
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
            // When the type has no entry in the dictionary, the enum and additional values are
            // left as they are. The cast to CyCharacteristic assumes that any entry under a
            // characteristic type is a characteristic.
            if (bleObject.ContainsKey(StringID))
            {
                CyCharacteristic val = (CyCharacteristic)bleObject[StringID];
                // Enum and additional values are taken from the base definition's Value before the
                // base class does its own assignment.
                AssignEnumAndAdditionalValues(val.Value, bleObject);
            }

            // The base assignment runs whether or not the type was found in the dictionary.
            base.AssignBaseObject(bleObject);
        }

        /// <summary>
        /// Synchronize properties with permission access field value.
        /// </summary>
        public override void SynchronizePermissionVsProperties()
        {
            // Without a permission object nothing is synchronized. Otherwise the access value is
            // overwritten from the current Properties, so earlier manual changes to it do not
            // survive.
            if (Permission != null)
            {
                Permission.AccessPermission = CyAttributePermission.GetAccessByProperties(Properties);
            }
        }

        /// <summary>
        /// Gets value indicating whether the permission access is readonly.
        /// </summary>
        public override bool PermissionAccessReadonly
        {
            // Always reports the access as read-only. For characteristics the access value is
            // instead recomputed from Properties by SynchronizePermissionVsProperties.
            get { return true; }
        }

        /// <summary>
        /// Sets custom settings for each characteristic depending of their declared or required child
        /// nodes (descriptors).
        /// </summary>
        protected override void ApplySpecificSettings()
        {
            // Both boot keyboard report types get a fixed 8-byte first field. This only happens
            // when the field list is not empty.
            if (StringID == "org.bluetooth.characteristic.boot_keyboard_input_report" || StringID == "org.bluetooth.characteristic.boot_keyboard_output_report")
            {
                if (FieldList.Count > 0)
                {
                    FieldList[0].ByteLength = 8;
                }
            }
            else if (StringID == "org.bluetooth.characteristic.boot_mouse_input_report")
            {
                // The boot mouse input report gets a fixed 3-byte first field, again only when at
                // least one field exists.
                if (FieldList.Count > 0)
                {
                    FieldList[0].ByteLength = 3;
                }
            }
            else if (StringID == "org.bluetooth.characteristic.cycling_power_measurement")
            {
                // The cycling power measurement adjustments apply only under the cycling power
                // service. They branch on that service's role tag, which is read through a cast to
                // CyServiceExt.
                if (Parent.StringID == "org.bluetooth.service.cycling_power")
                {
                    string tag = ((CyServiceExt)Parent).ProfileRoleTag;
                    // For the plain sensor role, every server characteristic configuration
                    // descriptor is removed from the children.
                    if (tag == "CP Sensor")
                    {
                        for (int i = 0; i < Nodes.Count; i++)
                        {
                            if (Nodes[i].StringID == "org.bluetooth.descriptor.gatt.server_characteristic_configuration")
                            {
                                Nodes.RemoveAt(i);
                                // The index is stepped back after each removal so the element that
                                // shifted into slot i is also checked. This is how adjacent
                                // duplicates get removed too.
                                i--;
                            }
                        }
                    }
                    else if (tag == "CP Sensor and Broadcaster")
                    {
                        // For the sensor-and-broadcaster role, each BROADCAST property entry is
                        // marked present; no descriptors are removed.
                        for (int i = 0; i < Properties.Count; i++)
                        {
                            if (Properties[i].PropertyType == CyECharacteristicProperties.BROADCAST)
                            {
                                Properties[i].Present = true;
                            }
                        }
                    }
                }
            }
            else if (StringID == "org.bluetooth.characteristic.bond_management_control_point")
            {
                for (int i = 0; i < Nodes.Count; i++)
                {
                    // Each child is cast to CyDescriptorExt, which assumes every child of a
                    // characteristic is a descriptor.
                    CyDescriptorExt desc = (CyDescriptorExt)Nodes[i];
                    if (desc.StringID == "org.bluetooth.descriptor.gatt.characteristic_extended_properties")
                    {
                        // Every extended properties descriptor is removed from the bond management
                        // control point. The index step-back keeps the scan from skipping the next
                        // child.
                        Nodes.RemoveAt(i);
                        i--;
                    }
                }
            }
            else if (StringID == "org.bluetooth.characteristic.cgm_feature")
            {
                // Needs more than three fields because the fourth field (index 3) is the one
                // written.
                if (FieldList.Count > 3)
                {
                    // CGM E2E-CRC default value is 0xFFFF.
                    FieldList[3].GeneralValue = "0xFFFF";
                }
            }
            else if (StringID == "org.bluetooth.characteristic.bootloader_command")
            {
                // The write to index 3 is guarded by a check for at least four fields, so shorter
                // lists are left untouched.
                if (FieldList.Count > 3)
                {
                    // CY_BLE_BOOTLOADER_MAX_SIZE - Max size in bytes.
                    FieldList[3].ByteLength = 265;
                }
            }
            else if (StringID == "org.bluetooth.characteristic.gap.peripheral_preferred_connection_parameters")
            {
                // A freshly constructed connection config supplies the default values, so this
                // characteristic starts with that class's defaults rather than any values
                // configured elsewhere.
                CyConnectionConfig cfgConn = new CyConnectionConfig();
                // Requires exactly four fields, written in order: minimum interval, maximum
                // interval, slave latency and timeout.
                if (FieldList.Count == 4)
                {
                    // The interval limits and the timeout are formatted by HexUshortStr, while the
                    // slave latency on the following line uses plain ToString.
                    FieldList[0].GeneralValue = CyUtils.HexUshortStr(cfgConn.ConnectionIntervalApi.Minimum);
                    FieldList[1].GeneralValue = CyUtils.HexUshortStr(cfgConn.ConnectionIntervalApi.Maximum);
                    FieldList[2].GeneralValue = cfgConn.ConnectionSlaveLatencyApi.ToString();
                    FieldList[3].GeneralValue = CyUtils.HexUshortStr(cfgConn.ConnectionTimeoutApi);
                }
            }
            else if (StringID == "org.bluetooth.characteristic.digital")
            {
                // For a digital characteristic, each presentation format descriptor among its
                // children gets default values.
                for (int nodeCounter = 0; nodeCounter < Nodes.Count; nodeCounter++)
                {
                    CyBaseCharDescExt cpfCharacterictic = (CyBaseCharDescExt)Nodes[nodeCounter];
                    if (cpfCharacterictic.StringID == "org.bluetooth.descriptor.gatt.characteristic_presentation_format")
                    {
                        // Counts the parent's children whose type is digital at the moment this
                        // runs. Adding one gives the instance number; for example, two digital
                        // siblings give instance 3.
                        int count = this.Parent.Nodes.Count(x => x.StringID == "org.bluetooth.characteristic.digital");
                        int instance = count + 1;

                        // Set the default values
                        if (cpfCharacterictic.FieldList[0].EnumDictionary.ContainsKey((int)CyEFormat.STRUCT))
                        {
                            cpfCharacterictic.FieldList[0].EnumValue = (int)CyEFormat.STRUCT;
                        }

                        // The second field is set to "0" without any check, unlike the enum fields
                        // around it.
                        cpfCharacterictic.FieldList[1].GeneralValue = "0";
                        if (cpfCharacterictic.FieldList[2].EnumDictionary.ContainsKey((int)CyEExponent.e_0))
                        {
                            cpfCharacterictic.FieldList[2].EnumValue = (int)CyEExponent.e_0;
                        }

                        // The instance number goes into the fifth field only when its enum
                        // dictionary has that number as a key. For example, instance 3 is written
                        // only if key 3 exists.
                        if (cpfCharacterictic.FieldList[4].EnumDictionary.ContainsKey(instance))
                        {
                            cpfCharacterictic.FieldList[4].EnumValue = instance;
                        }
                    }
                }
            }
            else if (StringID == "org.bluetooth.characteristic.analog")
            {
                // The analog type is handled like the digital one but with fewer defaults. Only
                // the format, set to UINT8, and the instance number are written; fields 1 and 2
                // keep their values.
                for (int nodeCounter = 0; nodeCounter < Nodes.Count; nodeCounter++)
                {
                    CyBaseCharDescExt cpfCharacterictic = (CyBaseCharDescExt)Nodes[nodeCounter];
                    if (cpfCharacterictic.StringID == "org.bluetooth.descriptor.gatt.characteristic_presentation_format")
                    {
                        // The instance number is the count of analog-type siblings under the
                        // parent plus one, counted at the time this runs.
                        int count = this.Parent.Nodes.Count(x => x.StringID == "org.bluetooth.characteristic.analog");
                        int instance = count + 1;

                        // Set the default values
                        if (cpfCharacterictic.FieldList[0].EnumDictionary.ContainsKey((int)CyEFormat.UINT8))
                        {
                            cpfCharacterictic.FieldList[0].EnumValue = (int)CyEFormat.UINT8;
                        }

                        if (cpfCharacterictic.FieldList[4].EnumDictionary.ContainsKey(instance))
                        {
                            cpfCharacterictic.FieldList[4].EnumValue = instance;
                        }
                    }
                }
            }

            // This pruning is separate from the type branches above. It runs for every
            // characteristic type under the environmental sensing service.
            if (this.Parent != null && this.Parent.StringID == "org.bluetooth.service.environmental_sensing")
            {
                // Counts trigger-setting descriptors already passed. The removal check runs before
                // the increment, so the first one is kept and later ones are removed. For example,
                // with three trigger settings the counter is 0, 1 and 2 at each check, so only the
                // first survives.
                int isTriggerSettingDesc = 0;
                for (int descriptorCounter = 0; descriptorCounter < Nodes.Count; descriptorCounter++)
                {
                    // Each child is cast to CyDescriptorExt, again assuming all children are
                    // descriptors.
                    CyDescriptorExt descriptor = (CyDescriptorExt)Nodes[descriptorCounter];

                    // && binds tighter than ||, so the requirement check applies only to the
                    // client characteristic configuration descriptor, which is removed unless
                    // mandatory. Extended properties and ES configuration descriptors are always
                    // removed.
                    if (descriptor.StringID == "org.bluetooth.descriptor.gatt.client_characteristic_configuration" && descriptor.GetRequirement() != CyERequirement.Mandatory ||
                        descriptor.StringID == "org.bluetooth.descriptor.gatt.characteristic_extended_properties" ||
                        (descriptor.StringID == "org.bluetooth.descriptor.es_trigger_setting" && isTriggerSettingDesc > 0) ||
                        descriptor.StringID == "org.bluetooth.descriptor.es_configuration")
                    {
                        Nodes.RemoveAt(descriptorCounter);
                        // The index steps back after a removal so the next child, now at the same
                        // slot, is not skipped.
                        descriptorCounter--;
                    }

                    if (descriptor.StringID == "org.bluetooth.descriptor.es_trigger_setting")
                    {
                        // The counter is still incremented for a trigger setting that was just
                        // removed, because the local reference still holds it. The count therefore
                        // covers every trigger setting seen so far.
                        isTriggerSettingDesc++;
                    }
                }
            }
        }

        /// <summary>
        /// Calls when any of properties changed to update dynamic dependencies between properties
        /// in case of mandatory requirement and/or profile is dynamic.
        /// </summary>
        public override void ApplyDynamicSpecificSettings()
        {
            // Each case reads flag bits from the characteristic's flags field and sets other
            // fields' Active state. Types with no case fall to default and change nothing before
            // the base call.
            switch (StringID)
            {
                case "org.bluetooth.characteristic.heart_rate_measurement":
                    {
                        // The guard needs at least as many fields as the fields enum has members,
                        // and at least as many bits as the bits enum has members. Otherwise the
                        // fields are left as they are. The same guard pattern protects most cases
                        // below.
                        if (FieldList.Count >= Enum.GetValues(typeof(CyEHrmCharFields)).Length &&
                            FieldList[(int)CyEHrmCharFields.Flag].BitFieldValue.Count >= Enum.GetValues(typeof(CyEHrmCharBits)).Length)
                        {
                            // A format bit of 0 activates the 8-bit value field and deactivates
                            // the 16-bit one; a bit of 1 does the reverse. Exactly one of the two
                            // is active.
                            bool isFormat8bit = FieldList[(int)CyEHrmCharFields.Flag].BitFieldValue[(int)CyEHrmCharBits.HrmFormat].Value == 0;
                            // The energy-expended and RR-interval fields each become active only
                            // when their own flag bit is exactly 1.
                            bool isEnergyPresent = FieldList[(int)CyEHrmCharFields.Flag].BitFieldValue[(int)CyEHrmCharBits.EnergyExpended].Value == 1;
                            bool isRrPresent = FieldList[(int)CyEHrmCharFields.Flag].BitFieldValue[(int)CyEHrmCharBits.RrInterval].Value == 1;
                            FieldList[(int)CyEHrmCharFields.HrmValue8].Active = isFormat8bit;
                            FieldList[(int)CyEHrmCharFields.HrmValue16].Active = !isFormat8bit;
                            FieldList[(int)CyEHrmCharFields.EnergyExpended].Active = isEnergyPresent;
                            FieldList[(int)CyEHrmCharFields.RrInterval].Active = isRrPresent;
                        }
                    }

                    break;
                case "org.bluetooth.characteristic.temperature_measurement":
                case "org.bluetooth.characteristic.intermediate_temperature":
                    {
                        if (FieldList.Count >= Enum.GetValues(typeof(CyEHtmCharFields)).Length &&
                            FieldList[(int)CyEHtmCharFields.Flag].BitFieldValue.Count >= Enum.GetValues(typeof(CyEHtmCharBits)).Length)
                        {
                            // A units bit of 0 activates the field indexed as
                            // TemperatureFahrenheit and deactivates TemperatureCelsius; a bit of 1
                            // does the reverse.
                            bool isFahrenheit = FieldList[(int)CyEHtmCharFields.Flag].BitFieldValue[(int)CyEHtmCharBits.Units].Value == 0;
                            bool isTimestampPresent = FieldList[(int)CyEHtmCharFields.Flag].BitFieldValue[(int)CyEHtmCharBits.TimestampPresent].Value == 1;
                            bool isTypePresent = FieldList[(int)CyEHtmCharFields.Flag].BitFieldValue[(int)CyEHtmCharBits.TypePresent].Value == 1;
                            FieldList[(int)CyEHtmCharFields.TemperatureFahrenheit].Active = isFahrenheit;
                            FieldList[(int)CyEHtmCharFields.TemperatureCelsius].Active = !isFahrenheit;
                            FieldList[(int)CyEHtmCharFields.Type].Active = isTypePresent;
                            // The timestamp fields are switched as an inclusive index range from
                            // year to second. This relies on those enum members being consecutive
                            // positions in FieldList.
                            for (int i = (int)CyEHtmCharFields.TimestampYear; i <= (int)CyEHtmCharFields.TimestampSecond; i++)
                            {
                                FieldList[i].Active = isTimestampPresent;
                            }
                        }
                    }

                    break;
                case "org.bluetooth.characteristic.blood_pressure_measurement":
                case "org.bluetooth.characteristic.intermediate_cuff_pressure":
                    {
                        if (FieldList.Count >= Enum.GetValues(typeof(CyEBlmCharFields)).Length &&
                            FieldList[(int)CyEBlmCharFields.Flag].BitFieldValue.Count >= Enum.GetValues(typeof(CyEBlmCharBits)).Length)
                        {
                            // A units bit of 0 activates the three kPa fields and deactivates the
                            // three mmHg fields; a bit of 1 swaps them.
                            bool isKpa = FieldList[(int)CyEBlmCharFields.Flag].BitFieldValue[(int)CyEBlmCharBits.Units].Value == 0;
                            bool isTimestampPresent = FieldList[(int)CyEBlmCharFields.Flag].BitFieldValue[(int)CyEBlmCharBits.TimestampPresent].Value == 1;
                            bool isPulseRatePresent = FieldList[(int)CyEBlmCharFields.Flag].BitFieldValue[(int)CyEBlmCharBits.PulseRatePresent].Value == 1;
                            bool isUserIdPresent = FieldList[(int)CyEBlmCharFields.Flag].BitFieldValue[(int)CyEBlmCharBits.UserIdPresent].Value == 1;
                            bool isMeasureStatusPresent = FieldList[(int)CyEBlmCharFields.Flag].BitFieldValue[(int)CyEBlmCharBits.MeasurementStatus].Value == 1;
                            FieldList[(int)CyEBlmCharFields.CuffPressureKpa].Active = isKpa;
                            FieldList[(int)CyEBlmCharFields.ClinicalSystemKpa].Active = isKpa;
                            FieldList[(int)CyEBlmCharFields.ClinicalDiastolicKpa].Active = isKpa;
                            FieldList[(int)CyEBlmCharFields.CuffPressureMmhg].Active = !isKpa;
                            FieldList[(int)CyEBlmCharFields.ClinicalSystemMmhg].Active = !isKpa;
                            FieldList[(int)CyEBlmCharFields.ClinicalDiastolicMmhg].Active = !isKpa;
                            FieldList[(int)CyEBlmCharFields.PulseRate].Active = isPulseRatePresent;
                            FieldList[(int)CyEBlmCharFields.UserId].Active = isUserIdPresent;
                            FieldList[(int)CyEBlmCharFields.MeasurementStatus].Active = isMeasureStatusPresent;
                            // The timestamp fields are toggled as one inclusive index range, so
                            // they must sit at consecutive positions in FieldList.
                            for (int i = (int)CyEBlmCharFields.TimestampYear; i <= (int)CyEBlmCharFields.TimestampSecond; i++)
                            {
                                FieldList[i].Active = isTimestampPresent;
                            }
                        }
                    }

                    break;
                case "org.bluetooth.characteristic.glucose_measurement":
                    {
                        if (FieldList.Count >= Enum.GetValues(typeof(CyEGlmCharFields)).Length &&
                            FieldList[(int)CyEGlmCharFields.Flags].BitFieldValue.Count >= Enum.GetValues(typeof(CyEGlmCharBits)).Length)
                        {
                            // The glucose case reads four flag bits. Note that the concentration
                            // units bit is treated as selecting mol/L when it is 0.
                            bool isMeasurementPresent = FieldList[(int)CyEGlmCharFields.Flags].BitFieldValue[(int)CyEGlmCharBits.MeasurementPresent].Value == 1;
                            bool isTypeAndLocationPresent = FieldList[(int)CyEGlmCharFields.Flags].BitFieldValue[(int)CyEGlmCharBits.TypeAndLocationPresent].Value == 1;
                            bool isMmolpl = FieldList[(int)CyEGlmCharFields.Flags].BitFieldValue[(int)CyEGlmCharBits.ConcentrationUnits].Value == 0;
                            bool isSensorStatusPresent = FieldList[(int)CyEGlmCharFields.Flags].BitFieldValue[(int)CyEGlmCharBits.SensorStatusPresent].Value == 1;

                            // The sequence field follows the measurement-present bit.
                            FieldList[(int)CyEGlmCharFields.Sequence].Active = isMeasurementPresent;

                            // With the type-and-location bit set, the first concentration field is
                            // active only when the units bit is 0. With the type-and-location bit
                            // clear it is inactive whatever the units bit is.
                            if (isTypeAndLocationPresent)
                            {
                                FieldList[(int)CyEGlmCharFields.ConcentrationForFirst].Active = isMmolpl;
                            }
                            else
                            {
                                FieldList[(int)CyEGlmCharFields.ConcentrationForFirst].Active = false;
                            }

                            // The second concentration field needs the type-and-location bit set
                            // and a units bit of 1. For example, type-and-location 1 with units 1
                            // gives first false and second true; type-and-location 0 turns both
                            // off.
                            FieldList[(int)CyEGlmCharFields.ConcentrationForSecond].Active = isTypeAndLocationPresent && !isMmolpl;
                            FieldList[(int)CyEGlmCharFields.TypeAndLocation].Active = isTypeAndLocationPresent;
                            FieldList[(int)CyEGlmCharFields.SampleLocation].Active = isTypeAndLocationPresent;
                            FieldList[(int)CyEGlmCharFields.SensorStatus].Active = isSensorStatusPresent;
                        }
                    }

                    break;
                case "org.bluetooth.characteristic.glucose_measurement_context":
                    {
                        if (FieldList.Count >= Enum.GetValues(typeof(CyEGlcCharFields)).Length &&
                            FieldList[(int)CyEGlcCharFields.Flags].BitFieldValue.Count >= Enum.GetValues(typeof(CyEGlcCharBits)).Length)
                        {
                            // The glucose context case reads eight flag bits, each gating one or
                            // two related fields.
                            bool isCarbohydratePresent = FieldList[(int)CyEGlcCharFields.Flags].BitFieldValue[(int)CyEGlcCharBits.CarbohydratePresent].Value == 1;
                            bool isMealPresent = FieldList[(int)CyEGlcCharFields.Flags].BitFieldValue[(int)CyEGlcCharBits.MealPresent].Value == 1;
                            bool isTesterHealthPresent = FieldList[(int)CyEGlcCharFields.Flags].BitFieldValue[(int)CyEGlcCharBits.TesterHealthPresent].Value == 1;
                            bool isExerciseInfoPresent = FieldList[(int)CyEGlcCharFields.Flags].BitFieldValue[(int)CyEGlcCharBits.ExerciseInfoPresent].Value == 1;
                            bool isMedicinePresent = FieldList[(int)CyEGlcCharFields.Flags].BitFieldValue[(int)CyEGlcCharBits.MedicinePresent].Value == 1;
                            // A medicine units bit of 0 is taken here as mol/L.
                            bool isMmolpl = FieldList[(int)CyEGlcCharFields.Flags].BitFieldValue[(int)CyEGlcCharBits.MedicineUnits].Value == 0;
                            bool isHbA1cPresent = FieldList[(int)CyEGlcCharFields.Flags].BitFieldValue[(int)CyEGlcCharBits.HbA1cPresent].Value == 1;
                            bool isExtendedFlagPresent = FieldList[(int)CyEGlcCharFields.Flags].BitFieldValue[(int)CyEGlcCharBits.ExtendedFlagBit].Value == 1;

                            FieldList[(int)CyEGlcCharFields.CarbohydrateId].Active = isCarbohydratePresent;
                            FieldList[(int)CyEGlcCharFields.CarbohydrateKg].Active = isCarbohydratePresent;
                            FieldList[(int)CyEGlcCharFields.Meal].Active = isMealPresent;
                            FieldList[(int)CyEGlcCharFields.TesterHeath].Active = isTesterHealthPresent;
                            FieldList[(int)CyEGlcCharFields.Health].Active = isTesterHealthPresent;
                            FieldList[(int)CyEGlcCharFields.ExerciseDuration].Active = isExerciseInfoPresent;
                            FieldList[(int)CyEGlcCharFields.ExerciseIntensity].Active = isExerciseInfoPresent;
                            FieldList[(int)CyEGlcCharFields.MedicineId].Active = isMedicinePresent;
                            // The medicine field indexed as MedicineKg is active only when
                            // medicine is present and the units bit is 0. MedicineLitres needs
                            // medicine present and a units bit of 1. For example, medicine present
                            // with units 1 gives MedicineKg false and MedicineLitres true.
                            FieldList[(int)CyEGlcCharFields.MedicineKg].Active = isMedicinePresent ? isMmolpl : false;
                            FieldList[(int)CyEGlcCharFields.MedicineLitres].Active = isMedicinePresent && !isMmolpl;
                            FieldList[(int)CyEGlcCharFields.HbA1C].Active = isHbA1cPresent;
                            FieldList[(int)CyEGlcCharFields.ExtendedFlag].Active = isExtendedFlagPresent;
                        }
                    }

                    break;
                case "org.bluetooth.characteristic.rsc_measurement":
                    {
                        if (FieldList.Count >= Enum.GetValues(typeof(CyERscCharFields)).Length &&
                            FieldList[(int)CyERscCharFields.Flags].BitFieldValue.Count >= Enum.GetValues(typeof(CyERscCharBits)).Length)
                        {
                            // Stride length and total distance each follow their own presence bit.
                            bool isStrideLengthPresent = FieldList[(int)CyERscCharFields.Flags].BitFieldValue[(int)CyERscCharBits.StrideLengthPresent].Value == 1;
                            bool isTotalDistancePresent = FieldList[(int)CyERscCharFields.Flags].BitFieldValue[(int)CyERscCharBits.TotalDistancePresent].Value == 1;

                            FieldList[(int)CyERscCharFields.StrideLength].Active = isStrideLengthPresent;
                            FieldList[(int)CyERscCharFields.TotalDistance].Active = isTotalDistancePresent;
                        }
                    }

                    break;
                case "org.bluetooth.characteristic.cycling_power_vector":
                    {
                        if (FieldList.Count >= Enum.GetValues(typeof(CyECpvCharFields)).Length &&
                            FieldList[(int)CyECpvCharFields.Flags].BitFieldValue.Count >= Enum.GetValues(typeof(CyECpvCharBits)).Length)
                        {
                            // The cycling power vector case reads four bits.
                            bool isCsCurrent = FieldList[(int)CyECpvCharFields.Flags].BitFieldValue[(int)CyECpvCharBits.CrankRotation].Value == 1;
                            bool isForceMagPresent = FieldList[(int)CyECpvCharFields.Flags].BitFieldValue[(int)CyECpvCharBits.ForceMagnitudeOfCrankTorqueVector].Value == 1;
                            bool isStartingAnglePresent = FieldList[(int)CyECpvCharFields.Flags].BitFieldValue[(int)CyECpvCharBits.TorqueMagnitudeOfCrankTorqueVector].Value == 1;
                            bool isTopDeadSpotPresent = FieldList[(int)CyECpvCharFields.Flags].BitFieldValue[(int)CyECpvCharBits.TopDeadSpotAngle].Value == 1;

                            // Both the cumulative and the last-angle fields follow the crank
                            // rotation bit.
                            FieldList[(int)CyECpvCharFields.Cumulative].Active = isCsCurrent;
                            FieldList[(int)CyECpvCharFields.LastAngle].Active = isCsCurrent;
                            FieldList[(int)CyECpvCharFields.Force].Active = isForceMagPresent;
                            // The torque field follows the bit named
                            // TorqueMagnitudeOfCrankTorqueVector, and the next line drives
                            // BotDeadAngle from the TopDeadSpotAngle bit.
                            FieldList[(int)CyECpvCharFields.Torque].Active = isStartingAnglePresent;
                            FieldList[(int)CyECpvCharFields.BotDeadAngle].Active = isTopDeadSpotPresent;
                        }
                    }

                    break;
                case "org.bluetooth.characteristic.cycling_power_measurement":
                    {
                        if (FieldList.Count >= Enum.GetValues(typeof(CyECpmCharFields)).Length &&
                            FieldList[(int)CyECpmCharFields.Flags].BitFieldValue.Count >= Enum.GetValues(typeof(CyECpmCharBits)).Length)
                        {
                            // The cycling power measurement case reads ten flag bits.
                            bool isPedalPowerBalancePresent = FieldList[(int)CyECpmCharFields.Flags].BitFieldValue[(int)CyECpmCharBits.PedalPowerBalancePresent].Value == 1;
                            bool isAccumulatedTorquePresent = FieldList[(int)CyECpmCharFields.Flags].BitFieldValue[(int)CyECpmCharBits.AccumulatedTorquePresent].Value == 1;
                            bool isWheelRevolutionPresent = FieldList[(int)CyECpmCharFields.Flags].BitFieldValue[(int)CyECpmCharBits.WheelRevolutionDataPresent].Value == 1;
                            bool isCrankRevolutionPresent = FieldList[(int)CyECpmCharFields.Flags].BitFieldValue[(int)CyECpmCharBits.CrankRevolutionDataPresent].Value == 1;
                            bool isExtremeForcePresent = FieldList[(int)CyECpmCharFields.Flags].BitFieldValue[(int)CyECpmCharBits.ExtremeForceMagnitudesPresent].Value == 1;
                            bool isExtremeTorquePresent = FieldList[(int)CyECpmCharFields.Flags].BitFieldValue[(int)CyECpmCharBits.ExtremeTorqueMagnitudesPresent].Value == 1;
                            bool isExtremeAnglesPresent = FieldList[(int)CyECpmCharFields.Flags].BitFieldValue[(int)CyECpmCharBits.ExtremeAnglesPresent].Value == 1;
                            bool isTopDeadSpotPresent = FieldList[(int)CyECpmCharFields.Flags].BitFieldValue[(int)CyECpmCharBits.TopDeadSpotAnglePresent].Value == 1;
                            bool isBottomDeadSpotPresent = FieldList[(int)CyECpmCharFields.Flags].BitFieldValue[(int)CyECpmCharBits.BottomDeadSpotAnglePresent].Value == 1;
                            bool isAccumulatedEnergyPresent = FieldList[(int)CyECpmCharFields.Flags].BitFieldValue[(int)CyECpmCharBits.AccumulatedEnergyPresent].Value == 1;

                            FieldList[(int)CyECpmCharFields.PedalPowerBalance].Active = isPedalPowerBalancePresent;
                            FieldList[(int)CyECpmCharFields.AccumulatedTorque].Active = isAccumulatedTorquePresent;
                            // Wheel and crank data each switch a pair of fields together, as do
                            // the extreme force, torque and angle bits. Top and bottom dead spot
                            // angles and accumulated energy have one field each.
                            FieldList[(int)CyECpmCharFields.CumulativeWheelRevolutions].Active = isWheelRevolutionPresent;
                            FieldList[(int)CyECpmCharFields.LastWheelEventTime].Active = isWheelRevolutionPresent;
                            FieldList[(int)CyECpmCharFields.CumulativeCrankRevolutions].Active = isCrankRevolutionPresent;
                            FieldList[(int)CyECpmCharFields.LastCrankEventTime].Active = isCrankRevolutionPresent;
                            FieldList[(int)CyECpmCharFields.MaxForce].Active = isExtremeForcePresent;
                            FieldList[(int)CyECpmCharFields.MinForce].Active = isExtremeForcePresent;
                            FieldList[(int)CyECpmCharFields.MaxTorque].Active = isExtremeTorquePresent;
                            FieldList[(int)CyECpmCharFields.MinTorque].Active = isExtremeTorquePresent;
                            FieldList[(int)CyECpmCharFields.MaxAngle].Active = isExtremeAnglesPresent;
                            FieldList[(int)CyECpmCharFields.MinAngle].Active = isExtremeAnglesPresent;
                            FieldList[(int)CyECpmCharFields.TopAngle].Active = isTopDeadSpotPresent;
                            FieldList[(int)CyECpmCharFields.BottomAngle].Active = isBottomDeadSpotPresent;
                            FieldList[(int)CyECpmCharFields.AccumulatedEnergy].Active = isAccumulatedEnergyPresent;
                        }
                    }

                    break;
                case "org.bluetooth.characteristic.csc_measurement":
                    {
                        if (FieldList.Count >= Enum.GetValues(typeof(CyECscmCharFields)).Length &&
                            FieldList[(int)CyECscmCharFields.Flags].BitFieldValue.Count >= Enum.GetValues(typeof(CyECscmCharBits)).Length)
                        {
                            // Wheel and crank revolution bits each control a cumulative-count
                            // field and a last-event-time field together.
                            bool isWheelRevolutionPresent = FieldList[(int)CyECscmCharFields.Flags].BitFieldValue[(int)CyECscmCharBits.WheelRevolution].Value == 1;
                            bool isCrankRevolutionPresent = FieldList[(int)CyECscmCharFields.Flags].BitFieldValue[(int)CyECscmCharBits.CrankRevolution].Value == 1;

                            FieldList[(int)CyECscmCharFields.CumulativeWheel].Active = isWheelRevolutionPresent;
                            FieldList[(int)CyECscmCharFields.LastWheelTime].Active = isWheelRevolutionPresent;
                            FieldList[(int)CyECscmCharFields.CumulativeCrank].Active = isCrankRevolutionPresent;
                            FieldList[(int)CyECscmCharFields.LastCrankTime].Active = isCrankRevolutionPresent;
                        }
                    }

                    break;
                case "org.bluetooth.characteristic.location_and_speed":
                    {
                        // The field count is checked against a fixed 13 rather than the fields
                        // enum length. Every CyELsCharFields index used below, including the UTC
                        // range, must therefore be below 13 for this guard to cover the accesses.
                        if (FieldList.Count >= 13 && FieldList[(int)CyELsCharFields.Flags].BitFieldValue.Count >= Enum.GetValues(typeof(CyELsCharBits)).Length)
                        {
                            bool isSpeedPresent = FieldList[(int)CyELsCharFields.Flags].BitFieldValue[(int)CyELsCharBits.InstSpeed].Value == 1;
                            bool isDistancePresent = FieldList[(int)CyELsCharFields.Flags].BitFieldValue[(int)CyELsCharBits.TotalDistance].Value == 1;
                            bool isLocationPresent = FieldList[(int)CyELsCharFields.Flags].BitFieldValue[(int)CyELsCharBits.Location].Value == 1;
                            bool isElevationPresent = FieldList[(int)CyELsCharFields.Flags].BitFieldValue[(int)CyELsCharBits.Elevation].Value == 1;
                            bool isHeadingPresent = FieldList[(int)CyELsCharFields.Flags].BitFieldValue[(int)CyELsCharBits.Heading].Value == 1;
                            bool isRollingTimePresent = FieldList[(int)CyELsCharFields.Flags].BitFieldValue[(int)CyELsCharBits.RollingTime].Value == 1;
                            bool isUtcTimePresent = FieldList[(int)CyELsCharFields.Flags].BitFieldValue[(int)CyELsCharBits.Utctime].Value == 1;

                            FieldList[(int)CyELsCharFields.Speed].Active = isSpeedPresent;
                            FieldList[(int)CyELsCharFields.Distance].Active = isDistancePresent;
                            // Latitude and longitude share the location bit.
                            FieldList[(int)CyELsCharFields.Latitude].Active = isLocationPresent;
                            FieldList[(int)CyELsCharFields.Longitude].Active = isLocationPresent;
                            FieldList[(int)CyELsCharFields.Elevation].Active = isElevationPresent;
                            FieldList[(int)CyELsCharFields.Heading].Active = isHeadingPresent;
                            FieldList[(int)CyELsCharFields.RollingTime].Active = isRollingTimePresent;

                            // The UTC date and time fields are toggled as an inclusive index
                            // range, so they must be consecutive in FieldList.
                            for (int i = (int)CyELsCharFields.YearUtc; i <= (int)CyELsCharFields.SecondUtc; i++)
                            {
                                FieldList[i].Active = isUtcTimePresent;
                            }
                        }
                    }

                    break;
                case "org.bluetooth.characteristic.position_quality":
                    {
                        if (FieldList.Count >= Enum.GetValues(typeof(CyEPqCharFields)).Length &&
                            FieldList[(int)CyEPqCharFields.Flags].BitFieldValue.Count >= Enum.GetValues(typeof(CyEPqCharBits)).Length)
                        {
                            // Each of the seven position quality fields follows its own presence
                            // bit, one to one.
                            bool isNumInSolutionPres = FieldList[(int)CyEPqCharFields.Flags].BitFieldValue[(int)CyEPqCharBits.NumBeaconsInSolutionPresent].Value == 1;
                            bool isNumInViewPres = FieldList[(int)CyEPqCharFields.Flags].BitFieldValue[(int)CyEPqCharBits.NumBeaconsInViewPresent].Value == 1;
                            bool isTimeToFixPres = FieldList[(int)CyEPqCharFields.Flags].BitFieldValue[(int)CyEPqCharBits.TimeToFirstFixPresent].Value == 1;
                            bool isEhpePres = FieldList[(int)CyEPqCharFields.Flags].BitFieldValue[(int)CyEPqCharBits.EhpePresent].Value == 1;
                            bool isEvpePres = FieldList[(int)CyEPqCharFields.Flags].BitFieldValue[(int)CyEPqCharBits.EvpePresent].Value == 1;
                            bool isHdopPres = FieldList[(int)CyEPqCharFields.Flags].BitFieldValue[(int)CyEPqCharBits.HdopPresent].Value == 1;
                            bool isVdopPres = FieldList[(int)CyEPqCharFields.Flags].BitFieldValue[(int)CyEPqCharBits.VdopPresent].Value == 1;

                            FieldList[(int)CyEPqCharFields.NumBeaconsInSolution].Active = isNumInSolutionPres;
                            FieldList[(int)CyEPqCharFields.NumBeaconsInView].Active = isNumInViewPres;
                            FieldList[(int)CyEPqCharFields.TimeToFirstFix].Active = isTimeToFixPres;
                            FieldList[(int)CyEPqCharFields.Ehpe].Active = isEhpePres;
                            FieldList[(int)CyEPqCharFields.Evpe].Active = isEvpePres;
                            FieldList[(int)CyEPqCharFields.Hdop].Active = isHdopPres;
                            FieldList[(int)CyEPqCharFields.Vdop].Active = isVdopPres;
                        }
                    }

                    break;
                case "org.bluetooth.characteristic.navigation":
                    {
                        // The field count is checked against a fixed 10 rather than an enum
                        // length, so the indices used below, including the UTC range, must stay
                        // under 10 to be covered.
                        if (FieldList.Count >= 10 &&
                            FieldList[(int)CyENvgCharFields.Flags].BitFieldValue.Count >= Enum.GetValues(typeof(CyENvgCharBits)).Length)
                        {
                            // The remaining-distance and remaining-vertical-distance fields follow
                            // the bits of the same names. The UTC range follows the
                            // EstTimeOfArrival_present bit.
                            bool isBearingPresent = FieldList[(int)CyENvgCharFields.Flags].BitFieldValue[(int)CyENvgCharBits.RemainDistance].Value == 1;
                            bool isTimeToDestPresent = FieldList[(int)CyENvgCharFields.Flags].BitFieldValue[(int)CyENvgCharBits.RemainVertDistance].Value == 1;
                            bool isUtcTimePresent = FieldList[(int)CyENvgCharFields.Flags].BitFieldValue[(int)CyENvgCharBits.EstTimeOfArrival_present].Value == 1;

                            FieldList[(int)CyENvgCharFields.RemainDistance].Active = isBearingPresent;
                            FieldList[(int)CyENvgCharFields.RemainVertDistance].Active = isTimeToDestPresent;

                            for (int i = (int)CyENvgCharFields.YearUtc; i <= (int)CyENvgCharFields.SecondUtc; i++)
                            {
                                FieldList[i].Active = isUtcTimePresent;
                            }
                        }
                    }

                    break;
                case "org.bluetooth.characteristic.ancs.control_point":

                    // only one field selection depending only on enum into the first field
                    // should be processed
                    if (FieldList.Count >= Enum.GetValues(typeof(CyEAncsCtrlPtCharFields)).Length)
                    {
                        // The command ID enum value decides which two of the four parameter fields
                        // are active. GetAppAttributes enables attribute data and attribute ID;
                        // PerformNotificationAction enables notification UID and action ID.
                        if (FieldList[(int)CyEAncsCtrlPtCharFields.CommandId].EnumValue == (int)CyEAncsCtrlPtCharId.GetAppAttributes)
                        {
                            FieldList[(int)CyEAncsCtrlPtCharFields.AttributeData].Active = true;
                            FieldList[(int)CyEAncsCtrlPtCharFields.AttributeId].Active = true;

                            FieldList[(int)CyEAncsCtrlPtCharFields.NotificationUid].Active = false;
                            FieldList[(int)CyEAncsCtrlPtCharFields.ActionId].Active = false;
                        }
                        else if (FieldList[(int)CyEAncsCtrlPtCharFields.CommandId].EnumValue == (int)CyEAncsCtrlPtCharId.PerformNotificationAction)
                        {
                            FieldList[(int)CyEAncsCtrlPtCharFields.NotificationUid].Active = true;
                            FieldList[(int)CyEAncsCtrlPtCharFields.ActionId].Active = true;

                            FieldList[(int)CyEAncsCtrlPtCharFields.AttributeData].Active = false;
                            FieldList[(int)CyEAncsCtrlPtCharFields.AttributeId].Active = false;
                        }
                        else
                        {
                            // Any other command ID enables notification UID and attribute ID, so
                            // every branch leaves exactly two of the four fields active.
                            FieldList[(int)CyEAncsCtrlPtCharFields.NotificationUid].Active = true;
                            FieldList[(int)CyEAncsCtrlPtCharFields.AttributeId].Active = true;

                            FieldList[(int)CyEAncsCtrlPtCharFields.AttributeData].Active = false;
                            FieldList[(int)CyEAncsCtrlPtCharFields.ActionId].Active = false;
                        }
                    }

                    break;
                case "org.bluetooth.characteristic.pru_alert":
                    {
                        // The guard only ensures one field exists and that the alert field has
                        // enough bits. It does not compare the field count against the
                        // DeviceAddress index.
                        if (FieldList.Count >= 1 && FieldList[(int)CyEWcPruAlertCharFields.PruAlert].BitFieldValue.Count >= Enum.GetValues(typeof(CyEWcPruAlertCharBits)).Length)
                        {
                            // Any nonzero value in the removal-button-state bit, not only 1,
                            // activates the device address field.
                            bool isDeviceAddressPresent = FieldList[(int)CyEWcPruAlertCharFields.PruAlert].BitFieldValue[(int)CyEWcPruAlertCharBits.RemovalButtonState].Value != 0;

                            FieldList[(int)CyEWcPruAlertCharFields.DeviceAddress].Active = isDeviceAddressPresent;
                        }
                    }

                    break;
                case "org.bluetooth.characteristic.current_time":
                case "org.bluetooth.characteristic.local_time_information":
                    {
                        // Find Write property
                        bool isWriteProperty = false;
                        // Looks for any WRITE entry in Properties, whether or not it is marked
                        // present.
                        for (int propCount = 0; propCount < Properties.Count; propCount++)
                        {
                            if (Properties[propCount].PropertyType == CyECharacteristicProperties.WRITE)
                            {
                                isWriteProperty = true;
                                break;
                            }
                        }

                        // No Write property => set the required properties
                        if (!isWriteProperty)
                        {
                            CyServiceCharacteristicPropertiesBase props = GetBaseProperties();
                            if (props != null)
                            {
                                FillProperty(props.Write, CyECharacteristicProperties.WRITE);
                            }
                        }
                    }

                    break;
                case "org.bluetooth.characteristic.cgm_measurement":
                case "org.bluetooth.characteristic.cgm_status":
                case "org.bluetooth.characteristic.cgm_session_start_time":
                case "org.bluetooth.characteristic.cgm_session_run_time":
                    {
                        // CRC presence stays false when the parent is not a CyServiceExt; the
                        // as-cast gives null in that case. Otherwise the service decides it.
                        bool isCrcPresent = false;

                        CyServiceExt service = this.Parent as CyServiceExt;
                        if (service != null)
                        {
                            isCrcPresent = service.CgmCrcPresent();
                        }

                        // The four case labels match the four branches below one to one, so the
                        // starting value of 0 is always replaced.
                        int crcFieldIndex = 0;
                        if (StringID == "org.bluetooth.characteristic.cgm_measurement")
                        {
                            crcFieldIndex = (int)CyECgmsMeasurementCharFields.Crc;
                        }
                        else if (StringID == "org.bluetooth.characteristic.cgm_status")
                        {
                            crcFieldIndex = (int)CyECgmsStatusCharFields.Crc;
                        }
                        else if (StringID == "org.bluetooth.characteristic.cgm_session_start_time")
                        {
                            crcFieldIndex = (int)CyECgmsSesstartCharFields.Crc;
                        }
                        else if (StringID == "org.bluetooth.characteristic.cgm_session_run_time")
                        {
                            crcFieldIndex = (int)CyECgmsSesrunCharFields.Crc;
                        }

                        // Sets CRC filed activity, because these fields are mandatory fields for all CGM characterstics.
                        if (FieldList.Count > crcFieldIndex)
                        {
                            FieldList[crcFieldIndex].Active = isCrcPresent;
                        }

                        // Only the measurement type also switches its five optional fields from
                        // flag bits. The other three CGM types stop after the CRC field.
                        if (StringID == "org.bluetooth.characteristic.cgm_measurement" &&
                            FieldList.Count >= Enum.GetValues(typeof(CyECgmsMeasurementCharFields)).Length &&
                            FieldList[(int)CyECgmsMeasurementCharFields.Flags].BitFieldValue.Count >= Enum.GetValues(typeof(CyECgmsMeasurementBits)).Length)
                        {
                            bool isWarningOctetPresent = FieldList[(int)CyECgmsMeasurementCharFields.Flags].BitFieldValue[(int)CyECgmsMeasurementBits.CgmWarningOctetPresent].Value == 1;
                            bool isCalTempOctetPresent = FieldList[(int)CyECgmsMeasurementCharFields.Flags].BitFieldValue[(int)CyECgmsMeasurementBits.CgmCalTempOctePresent].Value == 1;
                            bool isSensorStatusAnunciationPresent = FieldList[(int)CyECgmsMeasurementCharFields.Flags].BitFieldValue[(int)CyECgmsMeasurementBits.SensorStatusAnnunciationPresent].Value == 1;
                            bool isTrendInformationPresent = FieldList[(int)CyECgmsMeasurementCharFields.Flags].BitFieldValue[(int)CyECgmsMeasurementBits.TrendInformationPresent].Value == 1;
                            bool isQualityInformationPresent = FieldList[(int)CyECgmsMeasurementCharFields.Flags].BitFieldValue[(int)CyECgmsMeasurementBits.QualityPresent].Value == 1;

                            FieldList[(int)CyECgmsMeasurementCharFields.CgmWarningOctet].Active = isWarningOctetPresent;
                            FieldList[(int)CyECgmsMeasurementCharFields.CgmCalTempOctet].Active = isCalTempOctetPresent;
                            FieldList[(int)CyECgmsMeasurementCharFields.SensorStatusAnnunciation].Active = isSensorStatusAnunciationPresent;
                            FieldList[(int)CyECgmsMeasurementCharFields.TrendInformation].Active = isTrendInformationPresent;
                            FieldList[(int)CyECgmsMeasurementCharFields.Quality].Active = isQualityInformationPresent;
                        }
                    }

                    break;
                case "org.bluetooth.characteristic.cgm_feature":
                    {
                        // A change to the CGM feature re-runs the dynamic settings of every
                        // sibling except this one. This lets the CGM characteristics above
                        // recompute their CRC field from the service. Skipping this node avoids
                        // calling back into itself.
                        if (this.Parent != null)
                        {
                            for (int index = 0; index < this.Parent.Nodes.Count; index++)
                            {
                                if (this.Parent.Nodes[index] != this)
                                {
                                    this.Parent.Nodes[index].ApplyDynamicSpecificSettings();
                                }
                            }
                        }
                    }
                    
                    break;
                case "org.bluetooth.characteristic.digital":
                case "org.bluetooth.characteristic.analog":
                case "org.bluetooth.characteristic.aggregate":
                    // Digital, analog and aggregate characteristics all recompute the AIOS
                    // aggregate sizes whenever their own settings change.
                    UpdateAiosAggregateChar();
                    break;
                case "org.bluetooth.characteristic.plx_continuous_measurement":
                    {
                        if (FieldList.Count >= Enum.GetValues(typeof(CyEPlxContMeasureCharFields)).Length &&
                            FieldList[(int)CyEPlxContMeasureCharFields.Flags].BitFieldValue.Count >= Enum.GetValues(typeof(CyEPlxContMeasureCharBits)).Length)
                        {
                            // The fast and slow flag bits each gate a SpO2 field and a pulse rate
                            // field together. Measurement status, sensor status and pulse
                            // amplitude index each gate one field.
                            bool isFastPresent = FieldList[(int)CyEPlxContMeasureCharFields.Flags].BitFieldValue[(int)CyEPlxContMeasureCharBits.FastPresent].Value == 1;
                            bool isSlowPresent = FieldList[(int)CyEPlxContMeasureCharFields.Flags].BitFieldValue[(int)CyEPlxContMeasureCharBits.SlowPresent].Value == 1;
                            bool isMeasurementStatusPresent = FieldList[(int)CyEPlxContMeasureCharFields.Flags].BitFieldValue[(int)CyEPlxContMeasureCharBits.MeasurementStatusPresent].Value == 1;
                            bool isSensorStatusPresent = FieldList[(int)CyEPlxContMeasureCharFields.Flags].BitFieldValue[(int)CyEPlxContMeasureCharBits.SensorStatusPresent].Value == 1;
                            bool isPulseAmplitudeIndexPresent = FieldList[(int)CyEPlxContMeasureCharFields.Flags].BitFieldValue[(int)CyEPlxContMeasureCharBits.PulseAmplitudeIndexPresent].Value == 1;

                            FieldList[(int)CyEPlxContMeasureCharFields.SpO2cFast].Active = isFastPresent;
                            FieldList[(int)CyEPlxContMeasureCharFields.PulseRateFast].Active = isFastPresent;
                            FieldList[(int)CyEPlxContMeasureCharFields.SpO2cSlow].Active = isSlowPresent;
                            FieldList[(int)CyEPlxContMeasureCharFields.PulseRateSlow].Active = isSlowPresent;
                            FieldList[(int)CyEPlxContMeasureCharFields.MeasurementStatus].Active = isMeasurementStatusPresent;
                            FieldList[(int)CyEPlxContMeasureCharFields.SensorStatus].Active = isSensorStatusPresent;
                            FieldList[(int)CyEPlxContMeasureCharFields.PulseAmplitudeIndex].Active = isPulseAmplitudeIndexPresent;
                        }
                    }

                    break;
                case "org.bluetooth.characteristic.plx_spot_check_measurement":
                    {
                        if (FieldList.Count >= Enum.GetValues(typeof(CyEPlxSpotMeasureCharFields)).Length &&
                            FieldList[(int)CyEPlxSpotMeasureCharFields.Flags].BitFieldValue.Count >= Enum.GetValues(typeof(CyEPlxSpotMeasureCharBits)).Length)
                        {
                            // The timestamp bit gates all six timestamp fields, which are listed
                            // one by one here rather than as an index range.
                            bool isTimestampPresent = FieldList[(int)CyEPlxSpotMeasureCharFields.Flags].BitFieldValue[(int)CyEPlxSpotMeasureCharBits.TimestampPresent].Value == 1;
                            bool isMeasurementStatusPresent = FieldList[(int)CyEPlxSpotMeasureCharFields.Flags].BitFieldValue[(int)CyEPlxSpotMeasureCharBits.MeasurementStatusPresent].Value == 1;
                            bool isDeviceAndSensorStatusPresent = FieldList[(int)CyEPlxSpotMeasureCharFields.Flags].BitFieldValue[(int)CyEPlxSpotMeasureCharBits.DeviceAndSensorStatusPresent].Value == 1;
                            bool isPulseAmplitudeIndexPresent = FieldList[(int)CyEPlxSpotMeasureCharFields.Flags].BitFieldValue[(int)CyEPlxSpotMeasureCharBits.PulseAmplitudePresent].Value == 1;

                            FieldList[(int)CyEPlxSpotMeasureCharFields.SpO2fTimestampYear].Active = isTimestampPresent;
                            FieldList[(int)CyEPlxSpotMeasureCharFields.SpO2fTimestampMonth].Active = isTimestampPresent;
                            FieldList[(int)CyEPlxSpotMeasureCharFields.SpO2fTimestampDay].Active = isTimestampPresent;
                            FieldList[(int)CyEPlxSpotMeasureCharFields.SpO2fTimestampHours].Active = isTimestampPresent;
                            FieldList[(int)CyEPlxSpotMeasureCharFields.SpO2fTimestampMinutes].Active = isTimestampPresent;
                            FieldList[(int)CyEPlxSpotMeasureCharFields.SpO2fTimestampSeconds].Active = isTimestampPresent;
                            FieldList[(int)CyEPlxSpotMeasureCharFields.SpO2fMeasurementStatus].Active = isMeasurementStatusPresent;
                            FieldList[(int)CyEPlxSpotMeasureCharFields.SpO2fDeviceAndSensorStatus].Active = isDeviceAndSensorStatusPresent;
                            FieldList[(int)CyEPlxSpotMeasureCharFields.SpO2fPulseAmplitudeIndex].Active = isPulseAmplitudeIndexPresent;
                        }
                    }

                    break;
                default:
                    break;
            }

            // The base class's dynamic settings run after every case, including the default.
            base.ApplyDynamicSpecificSettings();
        }

        /// <summary>
        /// Returns default object (initial state right after dragging onto tree view).
        /// </summary>
        /// <returns>New default object.</returns>
        public override CyProfileTreeItem ResetToDefault()
        {
            // Builds a brand-new characteristic from the dictionary entry for this type, with the
            // same parent. That means fresh fields, descriptors and settings, and a new random
            // UUID for the custom type. This object is not modified, and the dictionary indexer
            // throws KeyNotFoundException if the type is missing.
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
            // The base update runs first, and this node's own permission is updated afterward.
            base.SynchronizeSecurityPermission(securityMode, securityLevel);
            if (Permission != null)
            {
                // update permissions
                bool isNotGapGattNode = !CyProfileData.IsGapGattNode(this);
                Permission.SynchronizeSecurityPermission(securityMode, securityLevel, isNotGapGattNode);
            }
        }

        /// <summary>
        /// Clones object (deep copy).
        /// </summary>
        /// <returns>Cloned copy of the current object.</returns>
        public override object Clone()
        {
            // The copy is made through the copy constructor, which simply hands the node to the
            // base copy constructor.
            return new CyCharacteristicExt(this);
        }

        /// <summary>
        /// Updates AIOS-specific Aggregate characteristic fields upon 
        /// changes of the Properties of the Digital and Analog characteristics.
        /// Expected to be called by Digital and Analog characteristics.
        /// </summary>
        public void UpdateAiosAggregateChar()
        {
            CyCharacteristicExt aggregateChar = null;

            // Takes the first aggregate-type child of the parent. The as-cast yields null if that
            // node is not a CyCharacteristicExt.
            aggregateChar = this.Parent.Nodes.FirstOrDefault(x => x.StringID == "org.bluetooth.characteristic.aggregate") as CyCharacteristicExt;
            // When the parent has no aggregate child but this node is itself an aggregate, it
            // manages its own fields.
            if (aggregateChar == null && this.StringID == "org.bluetooth.characteristic.aggregate")
            {
                aggregateChar = this;
            }

            // Only continue if we were able to determine the "parent" Aggregate char.
            // This is also true for Aggregate char - manage its own FieldList
            if (aggregateChar == null || aggregateChar.FieldList.Count != Enum.GetValues(typeof(CyEAiosAggregateCharFields)).Length)
            {
                // The update stops if no aggregate is found or its field count differs from the
                // aggregate fields enum length. An exact match is required.
                return;
            }

            // Selects digital-type siblings whose READ property is present. The cast assumes every
            // such sibling is a CyCharacteristicExt.
            List<CyProfileTreeItem> digitalCharsWithReadEnabled = this.Parent.Nodes.Where
                (
                    x =>
                    x.StringID == "org.bluetooth.characteristic.digital" &&
                    ((CyCharacteristicExt)x).IsPropertyPresent(CyECharacteristicProperties.READ)
                ).ToList();

            CyFieldExt fieldDigital = aggregateChar.FieldList[(int)CyEAiosAggregateCharFields.NumOfDigitals];
            // The digital size is reset to zero before summing, so repeated calls do not
            // accumulate.
            fieldDigital.ByteLength = 0;

            for (int i = 0; i < digitalCharsWithReadEnabled.Count; i++)
            {
                // Adds each readable digital's first-field byte length. For example, first fields
                // of 1 and 2 bytes give a total of 3.
                fieldDigital.ByteLength += ((CyCharacteristicExt)digitalCharsWithReadEnabled[i]).FieldList[0].ByteLength;
            }

            // Find Analog chars with READ property enabled (they are used in Aggregate char)
            List<CyProfileTreeItem> analogCharsWithReadEnabled = this.Parent.Nodes.Where
                (
                    x =>
                    x.StringID == "org.bluetooth.characteristic.analog" &&
                    ((CyCharacteristicExt)x).IsPropertyPresent(CyECharacteristicProperties.READ)
                ).ToList();

            CyFieldExt fieldAnalog = aggregateChar.FieldList[(int)CyEAiosAggregateCharFields.NumOfAnalogs];
            // Unlike the digital size, the analog field's byte length is set to the number of
            // readable analog characteristics, not a sum of their sizes. For example, three
            // readable analogs give 3.
            fieldAnalog.ByteLength = analogCharsWithReadEnabled.Count;
        }
    }
}
