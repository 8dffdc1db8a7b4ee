/*
 * Holds the root of a GATT profile tree: role nodes for server and client sit under it, and
 * service nodes sit under those. One counter here hands out IDs to every node whose root is this
 * profile. Nodes reach that counter by walking their Parent links upward, so parent links must be
 * set before IDs are assigned. After XML loading, PostDeserialization rebuilds parents, renumbers
 * IDs and adds any missing roles and GAP/GATT services. Service queries filter roles by instance
 * count, with the server fixed at one and the client taken from ClientInstCount. The GAP accessors
 * read and write the first field of the matching characteristic.
 */
using System;
using System.Collections.Generic;
using NorleNo.Extensions.Common;

namespace BLE_PDL_v2_10.Profiles
{
    [Serializable, System.Xml.Serialization.XmlTypeAttribute(TypeName="Profile")]
    public class CyProfileExt : CyProfileTreeItem
    {
        /// <summary>
        /// This is the only value ServerInstCount returns, so GetRoleInstCount always reports one
        /// server instance and server services always pass the count filter in GetAllServices.
        /// </summary>
        private const int SERVER_INST_COUNT_DEFAULT = 1;
        /// <summary>
        /// New profiles start with zero client instances, so client services stay out of
        /// GetAllServices and CreateExportProfile until ClientInstCount is raised.
        /// </summary>
        private const int CLIENT_INST_COUNT_DEFAULT = 0;
        public const int CLIENT_INST_COUNT_MIN = 0;
        public const int CLIENT_INST_COUNT_MAX = 4;

        /// <summary>
        /// Used to generate ID starting from the root service node.
        /// Designim should start generating ID from 1 as zero will be the GAP ID.
        /// </summary>
        private int m_idCounter = 1;

        /// <summary>
        /// Returns the current counter and then increments it, so the first call yields 1 and the
        /// next yields 2. The field initializer runs before the base constructor, so the root's own
        /// AssignID already sees 1.
        /// </summary>
        public int GetNextID()
        {
            return m_idCounter++;
        }

        /// <summary>
        /// The base parameterless constructor only creates GattInfo, so this leaves Nodes and the
        /// BLE object table unset. PostDeserialization supplies the object table and parent links
        /// afterwards.
        /// </summary>
        private CyProfileExt()
        {
        }

        /// <summary>
        /// The base constructor gives this profile ID 1 from its own counter. Each role is built
        /// with this profile as parent, so it draws the next IDs from the same counter. Roles get
        /// GAP and GATT services only when both IDs are in bleObjects.
        /// </summary>
        public CyProfileExt(Dictionary<string, ICyBaseBleObject> bleObjects) :
            base(bleObjects, null)
        {
            m_name = "GATT";
            m_stringID = "org.bluetooth.profile.custom";
            // A null UUID is stored as is and leaves the UUID length at its 16-bit default.
            SetUUID(null);
            CyProfileRoleExt serverNode = new CyProfileRoleExt(CyEGattRole.SERVER, bleObjects, this);
            Nodes.Add(serverNode);
            CyProfileRoleExt clientNode = new CyProfileRoleExt(CyEGattRole.CLIENT, bleObjects, this);
            Nodes.Add(clientNode);

            ClientInstCount = CLIENT_INST_COUNT_DEFAULT;
            // The version in the base class is empty, so this step changes nothing unless a
            // subclass overrides it.
            ApplySpecificSettings();
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="copyNode"></param>
        public CyProfileExt(CyProfileExt copyNode) :
            base(copyNode)
        {
            // The base copy constructor gave this copy ID 1 from a fresh counter. Copying the
            // counter afterwards makes later IDs continue from the source's counter instead of
            // restarting at 2.
            m_idCounter = copyNode.m_idCounter;
            ClientInstCount = copyNode.ClientInstCount;
        }

        /// <summary>
        /// Builds a fresh profile with an empty object table, so its two roles start with no
        /// services. For each role of the source, it moves that role's service nodes into the role
        /// of the same type in the new profile. A null source yields the empty two-role profile.
        /// Example: a source with a single client role leaves the new server role empty, fills the
        /// client role and sets ClientInstCount to 1.
        /// </summary>
        public static CyProfileExt ConvertP4Profile(CyProfileExt profileP4)
        {
            CyProfileExt profileP5 = new CyProfileExt(new Dictionary<string, ICyBaseBleObject>());
            if (profileP4 == null)
                return profileP5;

            for (int i = 0; i < profileP4.Nodes.Count; i++)
            {
                CyProfileTreeItem treeItem = profileP4.Nodes[i];
                CyEGattRole gattRole = treeItem.GetGattRoleType();
                for (int j = 0; j < profileP5.Nodes.Count; j++)
                {
                    CyProfileTreeItem treeItemP5 = profileP5.Nodes[j];
                    if (treeItemP5.GetGattRoleType() == gattRole)
                    {
                        treeItemP5.Nodes.Clear();
                        for (int k = 0; k < treeItem.Nodes.Count; k++)
                        {
                            // Both nodes have to share the same service reference due 
                            // to the cross linking between the characteristic and descriptor tree
                            treeItemP5.Nodes.Add(treeItem.Nodes[k]);
                        }
                    }
                }

                // Any source role other than server turns on one client instance, so the copied
                // client services show up in GetAllServices.
                if (gattRole != CyEGattRole.SERVER)
                {
                    profileP5.ClientInstCount = 1;
                }
            }

            return profileP5;
        }

        public int ServerInstCount
        {
            get
            {
                // Hardcoded to 1 server because PSOC doesn't support more.
                return SERVER_INST_COUNT_DEFAULT;
            }
        }

        /// <summary>
        /// A value of 0 hides the client role from GetAllServices, ContainsService and
        /// CreateExportProfile.
        /// </summary>
        public int ClientInstCount { get; set; }

        /// <summary>
        /// Appends a role after the existing ones and returns it. Its ID comes from this profile's
        /// counter, and it gets GAP/GATT services only if the object table holds both.
        /// </summary>
        public CyProfileRoleExt AddNewRole(CyEGattRole gattRole)
        {
            CyProfileRoleExt role = new CyProfileRoleExt(gattRole, m_bleObjects, this);
            Nodes.Add(role);
            return role;
        }

        public override void PostDeserialization(Dictionary<string, ICyBaseBleObject> bleObjects)
        {
            // Parents must come first, because AssignID on a child reaches this profile's counter
            // only through Parent links; without them, child IDs would stay unchanged.
            AssignParents();
            AssignBaseObject(bleObjects);
            // Example: a highest ID of 7 gives counter 8, and each node still holding 0 then gets
            // 8, 9 and so on in pre-order. A highest ID of 0 gives counter 1, and then the whole
            // tree is renumbered from 1, starting with this profile.
            m_idCounter = GetMaxID(this) + 1;
            if (m_idCounter <= 1)
            {
                m_idCounter = 1;
                ReassignID();
            }
            else
            {
                // Since GAP and GATT service has 0 assigned to it, we should
                // generate a new ID for them when validator detects 0 ID.
                ReassignZeroID();
            }

            // Single role is present and Customizer enables to add a new role
            if (GetGattRoleType() != CyEGattRole.CLIENT_SERVER)
            {
                // GetGattRoleType reports SERVER for an empty profile, so that case reaches this
                // point and both roles are added. With one role present, the other role is added
                // after it.
                if (Nodes.Count == 0)
                {
                    AddNewRole(CyEGattRole.SERVER);
                    AddNewRole(CyEGattRole.CLIENT);
                }
                else if (GetGattRoleType() == CyEGattRole.SERVER)
                    AddNewRole(CyEGattRole.CLIENT);
                else if (GetGattRoleType() == CyEGattRole.CLIENT)
                    AddNewRole(CyEGattRole.SERVER);
            }

            // Every role with no services gets GAP and then GATT, including roles just added. Both
            // IDs must be keys in the object table assigned above, and each child here is cast to
            // a role node.
            for (int i = 0; i < Nodes.Count; i++)
            {
                CyProfileRoleExt roleNode = Nodes[i] as CyProfileRoleExt;
                if (roleNode.Nodes.Count == 0)
                {
                    roleNode.AddNewService(CyCustomizer.GAP_CUSTOM_SERVICE_ID);
                    roleNode.AddNewService(CyCustomizer.GATT_CUSTOM_SERVICE_ID);
                }
            }

            // This runs after roles and services are added, so the new nodes are included in the
            // recursive pass.
            ApplyDynamicSpecificSettings();
        }

        /// <summary>
        /// Gets all ServerClient services of the selected role
        /// </summary>
        /// <param name="gattRole"></param>
        /// <returns></returns>
        public List<CyProfileTreeItem> GetAllServices(CyEGattRole gattRole, bool excludeGapGatt)
        {
            List<CyProfileTreeItem> services = new List<CyProfileTreeItem>();
            for (int i = 0; i < Nodes.Count; i++)
            {
                // A role with zero instances contributes nothing, so client services vanish while
                // ClientInstCount is 0. GetRoleInstCount returns 0 for any role other than SERVER
                // and CLIENT.
                if (Nodes[i].GetGattRoleType() == gattRole && GetRoleInstCount(gattRole) > 0)
                {
                    services.AddRange(Nodes[i].Nodes);
                }
            }
            if (excludeGapGatt)
            {
                // Exclude GAP and GATT Services.
                for (int i = 0; i < services.Count; i++)
                {
                    if (CyProfileData.IsGapGattService(services[i].StringID))
                    {
                        services.RemoveAt(i);
                        // Stepping back after RemoveAt makes the element that shifted into slot i
                        // get checked too.
                        i--;
                    }
                }
            }
            return services;
        }

        /// <summary>
        /// Excludes GAP and GATT
        /// </summary>
        /// <param name="gattRole"></param>
        /// <returns></returns>
        public List<CyProfileTreeItem> GetAllServices(CyEGattRole gattRole)
        {
            return GetAllServices(gattRole, true);
        }

        /// <summary>
        /// Returns all services
        /// </summary>
        /// <returns></returns>
        public List<CyProfileTreeItem> GetAllServices()
        {
            // Client services come first and server services second, each with GAP and GATT
            // removed.
            List<CyProfileTreeItem> list = new List<CyProfileTreeItem>();
            list.AddRange(GetAllServices(CyEGattRole.CLIENT));
            list.AddRange(GetAllServices(CyEGattRole.SERVER));
            return list;
        }

        /// <summary>
        /// Searches role children in order and returns the first service whose StringID matches, or
        /// null. In a two-role profile only the server role is searched; in a single-role profile
        /// that role is searched whatever its type.
        /// </summary>
        private CyProfileTreeItem GetGapGattService(string serviceID)
        {
            CyProfileTreeItem service = null;
            for (int i = 0; i < Nodes.Count; i++)
            {
                CyProfileTreeItem tree = Nodes[i];
                if (GetGattRoleType() != CyEGattRole.CLIENT_SERVER ||
                    tree.GetGattRoleType() == CyEGattRole.SERVER)
                {
                    for (int j = 0; j < tree.Nodes.Count; j++)
                    {
                        if (tree.Nodes[j].StringID == serviceID)
                        {
                            service = tree.Nodes[j];
                            break;
                        }
                    }
                }

                if (service != null)
                    break;
            }
            return service;
        }

        public CyProfileTreeItem GetGapService()
        {
            return GetGapGattService(CyCustomizer.GAP_CUSTOM_SERVICE_ID);
        }

        public CyProfileTreeItem GetGattService()
        {
            return GetGapGattService(CyCustomizer.GATT_CUSTOM_SERVICE_ID);
        }

        /// <summary>
        /// Returns OK with the first field's GeneralValue. If the GAP characteristic is missing or
        /// has no fields, it returns an error naming the characteristic and leaves the name empty.
        /// </summary>
        public CyCustErr GetDeviceName(out string deviceName)
        {
            CyCustErr status = CyCustErr.OK;
            deviceName = string.Empty;
            CyCharacteristicExt ch = CyProfileData.GetGapCharacteristic(this, CyCustomizer.DEVICE_NAME_CUSTOM_CHARACTERISTIC_ID);
            if (ch != null && ch.FieldList.Count > 0)
            {
                deviceName = ch.FieldList[0].GeneralValue;
            }
            else
            {
                status = new CyCustErr(ResourceGen.MsgNoChararacteristic, CyProfileData.DEVICE_NAME_CHARACTERISTIC_DISPLAYNAME);
            }

            return status;
        }

        /// <summary>
        /// Does nothing when the characteristic or its first field is missing. ByteLength is set to
        /// the character count of the string, so "Sensor" gives 6.
        /// </summary>
        public void SetDeviceName(string deviceName)
        {
            CyCharacteristicExt ch = CyProfileData.GetGapCharacteristic(this, CyCustomizer.DEVICE_NAME_CUSTOM_CHARACTERISTIC_ID);
            if (ch != null && ch.FieldList.Count > 0)
            {
                ch.FieldList[0].GeneralValue = deviceName;
                ch.FieldList[0].ByteLength = deviceName.Length;
            }
        }

        /// <summary>
        /// Follows the same pattern as GetDeviceName: it returns the first field's EnumValue, or 0
        /// with an error status.
        /// </summary>
        public CyCustErr GetAppearance(out int appearance)
        {
            CyCustErr status = CyCustErr.OK;
            appearance = 0;
            CyCharacteristicExt ch = CyProfileData.GetGapCharacteristic(this, CyCustomizer.APPEARANCE_CUSTOM_CHARACTERISTIC_ID);
            if (ch != null && ch.FieldList.Count > 0)
            {
                appearance = ch.FieldList[0].EnumValue;
            }
            else
            {
                status = new CyCustErr(ResourceGen.MsgNoChararacteristic, CyProfileData.APPEARANCE_CHARACTERISTIC_DISPLAYNAME);
            }

            return status;
        }

        /// <summary>
        /// Skipped without any status when the characteristic or its first field is absent.
        /// </summary>
        public void SetAppearance(int appearance)
        {
            CyCharacteristicExt ch = CyProfileData.GetGapCharacteristic(this, CyCustomizer.APPEARANCE_CUSTOM_CHARACTERISTIC_ID);
            if (ch != null && ch.FieldList.Count > 0)
            {
                ch.FieldList[0].EnumValue = appearance;
            }
        }

        public CyConnectionConfig GetPpcp()
        {
            // When the profile has no such GAP characteristic, null is passed on, which yields a
            // default config.
            CyBaseCharDescExt ppcpCh = CyProfileData.GetGapCharacteristic(this, CyCustomizer.PPCP_CUSTOM_CHARACTERISTIC_ID);            
            return GetPpcpConfig(ppcpCh);
        }

        /// <summary>
        /// Fills the config only when the characteristic has exactly four fields. They are read in
        /// order as interval minimum, interval maximum, slave latency and supervision timeout. Any
        /// other field count, or null, returns the config as its constructor left it.
        /// </summary>
        public static CyConnectionConfig GetPpcpConfig(CyBaseCharDescExt ppcpCharacteristic)
        {
            CyConnectionConfig config = new CyConnectionConfig();
            if (ppcpCharacteristic != null && ppcpCharacteristic.FieldList.Count == 4)
            {
                // Connection Interval Min
                List<byte> data = ppcpCharacteristic.FieldList[0].ConvertFieldValueToByteList();
                // Each field's bytes are turned into an unsigned value and then cast; the ushort
                // casts keep only the low 16 bits.
                config.ConnectionIntervalApi.Minimum = (ushort)CyHidReportItem.ConvertByteListToUInt(data);

                // Connection Interval Max
                data = ppcpCharacteristic.FieldList[1].ConvertFieldValueToByteList();
                config.ConnectionIntervalApi.Maximum = (ushort)CyHidReportItem.ConvertByteListToUInt(data);

                // Slave Latency
                data = ppcpCharacteristic.FieldList[2].ConvertFieldValueToByteList();
                config.ConnectionSlaveLatencyApi = (int)CyHidReportItem.ConvertByteListToUInt(data);

                // Supervision Timeout
                data = ppcpCharacteristic.FieldList[3].ConvertFieldValueToByteList();
                config.ConnectionTimeoutApi = (ushort)CyHidReportItem.ConvertByteListToUInt(data);
            }

            return config;
        }

        /// <summary>
        /// Gathers the children of every server-role service, GAP and GATT included, skipping
        /// services whose StringID equals serviceIdToExclude. The list holds references to the
        /// tree's own characteristic nodes.
        /// </summary>
        public List<CyProfileTreeItem> GetAllExternalCharacteristics(string serviceIdToExclude)
        {
            List<CyProfileTreeItem> charList = new List<CyProfileTreeItem>();
            List<CyProfileTreeItem> servList = GetAllServices(CyEGattRole.SERVER, false);
            for (int i = 0; i < servList.Count; i++)
            {
                if (servList[i].StringID != serviceIdToExclude)
                {
                    charList.AddRange(servList[i].Nodes);
                }
            }

            return charList;
        }

        /// <summary>
        /// Two or more roles count as CLIENT_SERVER, a single role reports its own RoleType, and an
        /// empty profile reports SERVER. The single-role case casts the child to a role node.
        /// </summary>
        public override CyEGattRole GetGattRoleType()
        {
            CyEGattRole gattRole = CyEGattRole.SERVER;
            if (Nodes.Count > 1)
            {
                gattRole = CyEGattRole.CLIENT_SERVER;
            }
            else if (Nodes.Count == 1)
            {
                gattRole = (Nodes[0] as CyProfileRoleExt).RoleType;
            }
            return gattRole;
        }

        /// <summary>
        /// Stops at the first server characteristic that has the BROADCAST property. Each child of
        /// a server service is cast to CyCharacteristicExt, so any other node type there throws
        /// InvalidCastException.
        /// </summary>
        public bool HasBroadcastingChars()
        {
            bool hasBroadcasting = false;
            List<CyProfileTreeItem> list = GetAllExternalCharacteristics(string.Empty);
            for (int i = 0; i < list.Count; i++)
            {
                CyCharacteristicExt charExt = (CyCharacteristicExt)list[i];
                if (charExt.IsPropertyPresent(CyECharacteristicProperties.BROADCAST))
                {
                    hasBroadcasting = true;
                    break;
                }
            }

            return hasBroadcasting;
        }

        public bool ContainsService(string serviceStringID, CyEGattRole gattRole)
        {
            // This overload drops GAP and GATT, so asking for either of those IDs returns false; a
            // role with zero instances also gives false.
            List<CyProfileTreeItem> services = GetAllServices(gattRole);
            for (int i = 0; i < services.Count; i++)
            {
                if (services[i].StringID == serviceStringID)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Any service ID and Gatt Role
        /// </summary>
        /// <param name="serviceStringID"></param>
        /// <returns></returns>
        public bool ContainsService(string serviceStringID)
        {
            // Checks the server role first and stops there on a match.
            return ContainsService(serviceStringID, CyEGattRole.SERVER) ||
                ContainsService(serviceStringID, CyEGattRole.CLIENT);
        }

        /// <summary>
        /// Returns a new default profile that shares the same object table; this instance is not
        /// changed.
        /// </summary>
        public override CyProfileTreeItem ResetToDefault()
        {
            return new CyProfileExt(m_bleObjects);
        }

        /// <summary>
        /// Any role other than SERVER or CLIENT, such as CLIENT_SERVER, counts as 0.
        /// </summary>
        public int GetRoleInstCount(CyEGattRole gattRole)
        {
            int count = 0;
            if (gattRole == CyEGattRole.SERVER)
            {
                count = ServerInstCount;
            }
            else if (gattRole == CyEGattRole.CLIENT)
            {
                count = ClientInstCount;
            }
            return count;
        }

        /// <summary>
        /// Copies the profile, then replaces its role list with the source's own role nodes whose
        /// instance count is above 0, not their clones. Example: with ClientInstCount 0 only the
        /// server role is exported, so the export reports a single SERVER role.
        /// </summary>
        public static CyProfileExt CreateExportProfile(CyProfileExt profile)
        {
            CyProfileExt exportProfile = new CyProfileExt(profile);
            // Wipe out all known profile roles under profile
            exportProfile.Nodes = new List<CyProfileTreeItem>();
            // Look at untreated profile and determine which roles should be exported
            // For single role profiles lets extract that role and add to profile
            for (int i = 0; i < profile.Nodes.Count; i++)
            {
                int roleCount = profile.GetRoleInstCount(profile.Nodes[i].GetGattRoleType());
                if (roleCount > 0)
                    exportProfile.Nodes.Add(profile.Nodes[i]);                
            }

            return exportProfile;
        }

        /// <summary>
        /// Used to verify circular rule for all included services
        /// </summary>
        /// <returns></returns>
        public CyCustErr VerifyCircularServiceIncludeAll()
        {
            CyCustErr status = CyCustErr.OK;
            for (int roleCount = 0; roleCount < Nodes.Count; roleCount++)
            {
                for (int serviceCount = 0; serviceCount < Nodes[roleCount].Nodes.Count; serviceCount++)
                {
                    // Each service child is cast to CyServiceExt. The first failing check stops
                    // the scan, and its error is returned.
                    status = VerifyCircularServiceInclude((CyServiceExt)Nodes[roleCount].Nodes[serviceCount]);
                    if (status.IsNotOK) { return status; }
                }
            }
            return status;
        }

        /// <summary>
        /// Services with no included services pass at once. Otherwise a fresh visit list is used,
        /// so separate top-level checks do not affect each other.
        /// </summary>
        public CyCustErr VerifyCircularServiceInclude(CyServiceExt service)
        {
            if (service.IncludedServices != null && service.IncludedServices.Count > 0)
            {
                List<CyProfileTreeItem> includedServiceSeriesList = new List<CyProfileTreeItem>();
                CyCustErr status = BuildIncludedServiceSeries(service, includedServiceSeriesList);
                if (status.IsNotOK) { return status; }
            }
            return CyCustErr.OK;
        }

        /// <summary>
        /// Used to create a list of services that references each other
        /// </summary>
        /// <param name="service"></param>
        /// <param name="includedServicesSeries">Output</param>
        /// <returns></returns>
        private CyCustErr BuildIncludedServiceSeries(CyServiceExt service, List<CyProfileTreeItem> includedServicesSeries)
        {
            // Verify circular rule
            if (includedServicesSeries.Contains(service))
            {
                // Reaching a service that is already in the list ends the walk with an error
                // carrying that service's display name.
                return new CyCustErr(service.DisplayName);
            }
            if (service.IncludedServices == null || service.IncludedServices.Count == 0)
            {
                return CyCustErr.OK;
            }
            CyCustErr status = CyCustErr.OK;
            // The list is only ever added to, so it holds every service visited in this walk.
            // Services with no includes return before this line and are never added, so reaching
            // one of them twice is not an error. Example: A includes B and B includes A, so the
            // walk A, B, A fails with A's name.
            includedServicesSeries.Add(service);
            // Grab child nodes
            for (int i = 0; i < service.IncludedServices.Count; i++)
            {
                // IDs are resolved from this profile root, so an include may point into either
                // role. IDs that resolve to nothing, or to a node that is not a service, are
                // skipped.
                CyProfileTreeItem childNode = GetNodeByID(service.IncludedServices[i]);
                if (childNode is CyServiceExt)
                {
                    CyServiceExt childService = childNode as CyServiceExt;
                    status = BuildIncludedServiceSeries(childService, includedServicesSeries);
                    if (status.IsNotOK) { return status; }
                }
            }

            return status;
        }

        public void RefreshIncludedServices()
        {
            // Covers server services other than GAP and GATT. Included IDs that no longer match
            // any node in the tree are removed.
            List<CyProfileTreeItem> allServices = this.GetAllServices(CyEGattRole.SERVER);
            for (int i = 0; i < allServices.Count; i++)
            {
                CyServiceExt service = (CyServiceExt)allServices[i];
                if (service.IncludedServices != null)
                {
                    // Walks backwards so that RemoveAt does not shift entries that are still to be
                    // checked.
                    for (int j = service.IncludedServices.Count - 1; j >= 0; j--)
                    {
                        CyProfileTreeItem item = GetNodeByID(service.IncludedServices[j]);
                        if (item == null)
                        {
                            service.IncludedServices.RemoveAt(j);
                        }
                    }
                }
            }
        }

        public override object Clone()
        {
            // Deep copy through the copy constructor, carrying over the ID counter and
            // ClientInstCount.
            return new CyProfileExt(this);
        }
    }

}
