/*
 * A service node of the profile tree. The constructor copies name, type and UUID from a CyService
 * definition and adds one characteristic child for each declared characteristic type that exists
 * in the shared object dictionary. It takes its declaration and requirement from its parent
 * profile role, then ApplySpecificSettings trims HID characteristics according to that role's
 * index. After XML loading, AssignBaseObject rebinds the definition and every characteristic to
 * the shared dictionary, and PostDeserialization drops any included-service indexes. CgmCrcPresent
 * reads a single bit of the CGM Feature characteristic.
 */
using NorleNo.Extensions.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BLE_v3_64.Profiles
{
    [Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName = "CyService")]
    public class CyServiceExt : CyProfileTreeItem
    {
        public const string GAP_SERVICE_STRINGID = CyProfileData.GAP_SERVICE_ID;
        public const string GATT_SERVICE_STRINGID = CyProfileData.GATT_SERVICE_ID;
        public const string HID_SERVICE_STRINGID = CyProfileData.HID_SERVICE_ID;
        public const string WPT_SERVICE_STRINGID = CyProfileData.WPTS_SERVICE_ID;

        private CyService m_serviceBase;
        private CyEServiceDeclaration m_declaration;
        private List<int> m_includedServices;
        /// <summary>
        /// Active is marked XmlIgnore, so it is not saved; a deserialized service gets true from
        /// this initializer.
        /// </summary>
        private bool m_active = true;

        [System.Xml.Serialization.XmlIgnore]
        public bool Active
        {
            get { return m_active; }
            set { m_active = value; }
        }

        public CyEServiceDeclaration Declaration
        {
            get { return m_declaration; }
            set { m_declaration = value; }
        }

        /// <summary>
        /// Indices of included services comming from component cyparams
        /// Used for project migration since three CY GUID service has been removed from server structure
        /// Get, Set -> Not used
        /// </summary>
        public List<int> IncludedServices
        {
            get { return m_includedServices; }
            set { m_includedServices = value; }
        }

        public CyServiceExt()
            : base()
        {
        }

        public CyServiceExt(CyService baseService, Dictionary<string, ICyBaseBleObject> bleObjects, CyProfileTreeItem parent)
            : base(bleObjects, parent)
        {
            m_name = baseService.name;
            m_stringID = baseService.type;
            SetUUID(baseService.uuid);

            SetNumberedDisplayName();
            // Parent must already be a CyProfileRoleExt when this runs, otherwise the cast throws
            // InvalidCastException.
            m_declaration = ((CyProfileRoleExt)Parent).GetServiceDeclaration(StringID);

            m_serviceBase = baseService;

            // AddNewCharacteristic returns null for a type missing from m_bleObjects, so such
            // characteristics are skipped and no child is added for them.
            for (int i = 0; i < m_serviceBase.Characteristics.Length; i++)
            {
                AddNewCharacteristic(m_serviceBase.Characteristics[i].type);
            }

            // This runs last because it removes children, so every characteristic has to exist
            // before it is called.
            ApplySpecificSettings();
        }

       

        public override void AssignBaseObject(Dictionary<string, ICyBaseBleObject> bleObject)
        {
            // The definition and characteristics are rebound only when StringID is a key in the
            // dictionary; the base call below runs in either case.
            if (bleObject.ContainsKey(StringID))
            {
                CyService service = (CyService)bleObject[StringID];
                m_serviceBase = service;

                // Every child is cast to CyCharacteristicExt, so a service node may hold only
                // characteristics.
                for (int i = 0; i < Nodes.Count; i++)
                {
                    CyCharacteristicExt characteristic = (CyCharacteristicExt)Nodes[i];
                    characteristic.AssignBaseObject(bleObject);
                }
            }
            base.AssignBaseObject(bleObject);
        }

        public CyERequirement GetRequirement()
        {
            return ((CyProfileRoleExt)Parent).GetServiceRequirement(StringID);
        }

        public static List<string> GetDefaultCharacteristicsID(CyService serviceBase)
        {
            List<string> characteristicsID = new List<string>();
            for (int i = 0; i < serviceBase.Characteristics.Length; i++)
            {
                string charID = serviceBase.Characteristics[i].type;
                characteristicsID.Add(charID);
            }

            return characteristicsID;
        }

        /// <summary>
        /// Returns null while no definition is assigned, for example after the parameterless
        /// constructor and before AssignBaseObject.
        /// </summary>
        public CyServiceCharacteristicsCharacteristic[] GetServiceBaseCharacteristics()
        {
            CyServiceCharacteristicsCharacteristic[] chars = null;

            if (m_serviceBase != null)
            {
                chars = m_serviceBase.Characteristics;
            }

            return chars;
        }

        public CyCharacteristicExt AddNewCharacteristic(string characteristicStringID)
        {
            // An unknown ID yields null and leaves Nodes unchanged, so callers must check the
            // result.
            if (!m_bleObjects.ContainsKey(characteristicStringID))
            {
                return null;
            }

            CyCharacteristicExt characteristic = new CyCharacteristicExt((CyCharacteristic)m_bleObjects[characteristicStringID], m_bleObjects, this);
            Nodes.Add(characteristic);
            return characteristic;
        }

        public override List<string> GetAllDeclaredChildren()
        {
            // This needs m_serviceBase to be set, since GetDefaultCharacteristicsID reads its
            // Characteristics array directly.
            return GetDefaultCharacteristicsID(m_serviceBase);
        }

        public override CyProfileTreeItem ResetToDefault()
        {
            // Builds a new node from the same definition and parent, so the constructor's defaults
            // and the HID trimming apply again; the caller must put the returned node in place of
            // this one.
            return new CyServiceExt(m_serviceBase, m_bleObjects, this.Parent);
        }

        protected override void ApplySpecificSettings()
        {
            // The root of the tree must be a CyProfileExt for this cast to succeed.
            CyProfileExt parentProfile = (CyProfileExt)GetRootTreeItem();

            //Remove characteristics from HID corresponding to Report Host role and Report device role
            if (StringID == "org.bluetooth.service.human_interface_device" && parentProfile.StringID == "org.bluetooth.profile.hid_over_gatt")
            {
                // Only role index 1 or 2 changes the children; any other index keeps the full
                // characteristic set.
                int bondingRoleIndex = ((CyProfileRoleExt)Parent).ProfileRoleIndex;
                const int hostIndex = 1;
                const int deviceIndex = 2;

                if (bondingRoleIndex == hostIndex)
                {
                    for (int i = 0; i < Nodes.Count; i++)
                    {
                        if (Nodes[i].StringID == "org.bluetooth.characteristic.hid_information" ||
                            Nodes[i].StringID == "org.bluetooth.characteristic.hid_control_point" ||
                            Nodes[i].StringID == "org.bluetooth.characteristic.report" ||
                            Nodes[i].StringID == "org.bluetooth.characteristic.report_map")
                        {
                            Nodes.RemoveAt(i);
                            // The index is stepped back because RemoveAt shifts later items down.
                            // For example, removing item 2 moves the old item 3 into slot 2, and
                            // that item must still be checked.
                            i--;
                        }
                    }
                }
                else if (bondingRoleIndex == deviceIndex)
                {
                    for (int i = 0; i < Nodes.Count; i++)
                    {
                        if (Nodes[i].StringID == "org.bluetooth.characteristic.boot_keyboard_input_report" ||
                            Nodes[i].StringID == "org.bluetooth.characteristic.boot_keyboard_output_report" ||
                            Nodes[i].StringID == "org.bluetooth.characteristic.boot_mouse_input_report")
                        {
                            Nodes.RemoveAt(i);
                            i--;
                        }
                    }
                }
            }
        }


        public override void PostDeserialization(Dictionary<string, ICyBaseBleObject> bleObjects)
        {
            base.PostDeserialization(bleObjects);
            // This is cleared after the base processing, so any included-service indexes read from
            // XML are discarded.
            IncludedServices = null;
        }

        /// <summary>
        /// This method is made for CGMS services only.
        /// It should be called prior to component's GenerateStart method.
        /// It returns true if at CGM Feature value byte1 and byte2 the from-least-significant bit [12] exists, false otherwise.
        /// </summary>
        /// <returns></returns>
        public bool CgmCrcPresent()
        {
            bool result = false;
            if (StringID == "org.bluetooth.service.continuous_glucose_monitoring")
            {
                for (int i = 0; i < Nodes.Count; i++)
                {
                    // Only the first cgm_feature characteristic is checked, because of the break
                    // below.
                    if (Nodes[i].StringID == "org.bluetooth.characteristic.cgm_feature")
                    {
                        CyCharacteristicExt characteristic = (CyCharacteristicExt)Nodes[i];
                        // Bit 12 is read only when the first field holds at least as many bits as
                        // CyECgmsFeatureBits has values; otherwise the result stays false.
                        if (characteristic.FieldList.Count > 0 && characteristic.FieldList[0].BitFieldValue.Count >= Enum.GetValues(typeof(CyECgmsFeatureBits)).Length)
                        {
                            // The result is true only when that bit's value is exactly 1.
                            result = (characteristic.FieldList[0].BitFieldValue[12].Value == 1);
                        }
                        break;
                    }
                }
            }

            return result;
        }
    }
}
