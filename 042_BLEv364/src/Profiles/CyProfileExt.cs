using System.Collections.Generic;
using BLE_v3_64.API_Generation;
using NorleNo.Extensions.Common;
using System;

namespace BLE_v3_64.Profiles
{
    /// <summary>
    /// Implements the Profile node of the CyProfileTreeItem tree 
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlType(TypeName = "Profile")]
    public class CyProfileExt : CyProfileTreeItem
    {
        #region internal fields

        /// <summary>
        /// private profile variable
        /// </summary>
        private CyProfile m_profileBase;

        /// <summary>
        /// Starts at 1; PostDeserialization resets it to one more than the highest ID in the tree,
        /// so new IDs never clash with loaded ones.
        /// </summary>
        private int m_idCounter = 1;

        private CyEGapRole m_gapRole;
        #endregion internal fields

        /// <summary>
        /// Gets the next ID
        /// </summary>
        public int GetNextID()
        {
            return m_idCounter++;
        }

        /// <summary>
        /// GapRole property
        /// </summary>
        public CyEGapRole GapRole
        {
            get { return m_gapRole; }
            set { m_gapRole = value; }
        }

        /// <summary>
        /// Methods for checking GAP role types
        /// </summary>
        /// <returns>bool</returns>
        public bool IsGapRolePeripheral()
        {
            return GapRole == CyEGapRole.PERIPHERAL || GapRole == CyEGapRole.PERIPHERAL_AND_CENTRAL || GapRole == CyEGapRole.BROADCASTER;
        }
        
        /// <summary>
        /// Methods for checking GAP role types
        /// </summary>
        /// <returns>bool</returns>
        public bool IsGapRoleCentral()
        {
            return GapRole == CyEGapRole.CENTRAL || GapRole == CyEGapRole.PERIPHERAL_AND_CENTRAL || GapRole == CyEGapRole.OBSERVER;
        }

        /// <summary>
        /// Methods for checking GAP role types
        /// </summary>
        /// <returns>bool</returns>
        public bool IsGapRoleNonconnectable()
        {
            return GapRole == CyEGapRole.BROADCASTER || GapRole == CyEGapRole.OBSERVER;
        }
        
        /// <summary>
        /// Default constructor CyProfileExt. Used for serialization.
        /// </summary>
        public CyProfileExt()
        {
        }
    
        /// <summary>
        /// Constructor CyProfileExt
        /// </summary>
        /// <param name="baseProfile">CyProfile base</param>
        /// <param name="bleObjects">Dictionary bleObjects</param>
        public CyProfileExt(CyProfile baseProfile, Dictionary<string, ICyBaseBleObject> bleObjects)
            : base(bleObjects, null)
        {
            m_name = baseProfile.name;
            m_stringID = baseProfile.type;
            SetUUID(baseProfile.uuid);
            m_profileBase = baseProfile;
            m_gapRole = CyEGapRole.PERIPHERAL;

            // Only the first role declared in the base profile is created here. The GAP role
            // defaults to peripheral unless that role declares its own.
            if (m_profileBase.Role.Length > 0)
            {
                int idx = 0;

                CyProfileRoleExt profileRole = new CyProfileRoleExt(m_profileBase.Role[idx], idx, bleObjects, this);
                Nodes.Add(profileRole);

                CyEGapRole[] gapRole = profileRole.GetDeclaredGapRoles();
                if (gapRole.Length > 0)
                {
                    m_gapRole = gapRole[0];
                }
            }

            // Called after the roles and their services exist, so the services it looks at are
            // already in the tree.
            ApplySpecificSettings();
        }

        #region public methods

        /// <summary>
        /// Assign the shared BLE objects
        /// </summary>
        /// <param name="bleObjects"></param>
        public override void AssignBaseObject(Dictionary<string, ICyBaseBleObject> bleObject)
        {
            if (bleObject.ContainsKey(StringID))
            {
                CyProfile profile = (CyProfile)bleObject[StringID];

                m_profileBase = profile;

                for (int i = 0; i < Nodes.Count; i++)
                {
                    var item = (CyProfileRoleExt)Nodes[i];
                    // An index of -1 marks the empty placeholder client role, which has no entry
                    // in the base profile's role array and gets a fresh default role instead.
                    if (item.ProfileRoleIndex == -1)
                    {
                        item.AssignBaseObject(CyProfileData.CreateDefaultProfileRole());
                    }
                    else
                    {
                        item.AssignBaseObject(m_profileBase.Role[item.ProfileRoleIndex]);
                    }
                }
            }
            base.AssignBaseObject(bleObject);
        }

        /// <summary>
        /// Gets the profile role index values of the selected profile roles
        /// </summary>
        /// <returns>List of indexes into the base profile role array (empty list if no selected profile role)</returns>
        public List<int> GetSelectedRoleIndex()
        {
            List<int> profileRoleIndexList = new List<int>();
            for (int i = 0; i < Nodes.Count; ++i)
            {
                var roleIdx = ((CyProfileRoleExt) Nodes[i]).ProfileRoleIndex;
                if (roleIdx != -1)
                {
                    profileRoleIndexList.Add(roleIdx);
                }
            }
            return profileRoleIndexList;
        }

        /// <summary>
        /// Sets the profile role indexes of the profile roles as indicated
        /// </summary>
        /// <param name="indexList">List of indexes into the base profile to create profile role objects</param>
        public void SetSelectedRoleIndex(List<int> indexList)
        {
            List<int> originalList = GetSelectedRoleIndex();
            // Saved before the roles change, so the old GAP characteristic values can be copied
            // into the new GAP service afterwards.
            CyProfileTreeItem oldGapService = GetGapService();

            // edit the existing profile roles if necessary 
            if (originalList.Count != indexList.Count)
            {
                if (originalList.Count < indexList.Count)
                {
                    for (int i = 0; i < indexList.Count; ++i)
                    {
                        if (!originalList.Contains(indexList[i]))
                        {
                            var idx = indexList[i];
                            var role = new CyProfileRoleExt(m_profileBase.Role[idx], idx, m_bleObjects, this);

                            //remove empty service client if it is there (will add it back later)
                            if (Nodes.Count > 1 && Nodes[0].GetGattRoleType() == CyEGattRole.CLIENT)
                            {
                                // Removes the empty placeholder client that sits next to a single
                                // client role; the check at the end of this method adds it back if
                                // it is still needed.
                                Nodes.RemoveAt(1);
                            }

                            // New roles are inserted at their position in indexList so the order
                            // of the children follows the selection order.
                            if (i < Nodes.Count)
                            {
                                Nodes.Insert(i, role);
                            }
                            else
                            {
                                Nodes.Add(role);
                            }
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < originalList.Count; ++i)
                    {
                        if (!indexList.Contains(originalList[i]))
                        {
                            var idx = originalList[i];
                            for (int j = 0; j < Nodes.Count; ++j)
                            {
                                CyProfileRoleExt role = Nodes[j] as CyProfileRoleExt;
                                if (role.ProfileRoleIndex == idx)
                                {
                                    Nodes.RemoveAt(j);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            else if (indexList.Count > 0 && originalList.Count > 0 && indexList[0] != originalList[0])  // only one item.  There is an empty client which needs to be removed
            {
                Nodes.Clear();

                for (int i = 0; i < indexList.Count; ++i)
                {
                    Nodes.Add(new CyProfileRoleExt(m_profileBase.Role[indexList[i]], indexList[i], m_bleObjects, this));
                }
            }

            // add the empty service client to the nodes if necessary
            if (Nodes.Count == 1 && Nodes[0].GetGattRoleType() == CyEGattRole.CLIENT)
            {
                CyProfileRole empty = CyProfileData.CreateDefaultProfileRole();
                CyProfileRoleExt emptyTree = new CyProfileRoleExt(empty, -1, m_bleObjects, this);
                Nodes.Add(emptyTree);
            }

            AssignGapServiceCharValues(oldGapService);
        }

        /// <summary>
        /// Hook up the objects not persisted and misc cleanup 
        /// </summary>
        public override void PostDeserialization(Dictionary<string, ICyBaseBleObject> bleObjects)
        {
            AssignParents();
            AssignBaseObject(bleObjects);

            // IDs from the loaded XML are kept, and only new nodes take numbers above the largest
            // one. If the largest ID is 0 or less, the loaded IDs were never set, so the whole
            // tree is renumbered starting at 1.
            m_idCounter = GetMaxID(this) + 1;

            if (m_idCounter <= 1)
            {
                m_idCounter = 1;
                ReassignID();
            }

            ApplyDynamicSpecificSettings();
        }

        /// <summary>
        /// Find the services with the specified gatt role, or return all found services 
        /// </summary>
        /// <param name="gattRole">Gatt role with which to filter services</param>
        /// <returns>All services of the specified role types</returns>
        public List<CyProfileTreeItem> GetAllServices(CyEGattRole gattRole, bool excludeGapGatt)
        {
            // Broadcaster and observer roles never expose services, so they return an empty list.
            if (IsGapRoleNonconnectable()) 
            {
                return new List<CyProfileTreeItem>();
            }

            List<CyProfileTreeItem> nodeList = new List<CyProfileTreeItem>();

            for (int i = 0; i < Nodes.Count; i++)
            {
                if (Nodes[i].GetGattRoleType() == gattRole)
                {
                    nodeList.AddRange(Nodes[i].Nodes);
                }
            }

            if (excludeGapGatt)
            {
                for (int i = 0; i < nodeList.Count; i++)
                {
                    if (CyProfileData.IsGapGattService(nodeList[i].StringID))
                    {
                        // Steps the index back after removing an item so the element that slides
                        // into this slot is not skipped.
                        nodeList.RemoveAt(i);
                        i--;
                    }
                }
            }

            return nodeList;
        }

        /// <summary>
        /// Find the services with the specified gatt role, or return all found services 
        /// </summary>
        /// <param name="gattRole">Gatt role with which to filter services</param>
        /// <returns>All services of the specified role types</returns>
        public List<CyProfileTreeItem> GetAllServices(CyEGattRole gattRole)
        {
            return GetAllServices(gattRole, true);
        }

        /// <summary>
        /// Find all the services
        /// </summary>
        /// <returns>Returns all services</returns>
        public List<CyProfileTreeItem> GetAllServices()
        {
            List<CyProfileTreeItem> list = new List<CyProfileTreeItem>();
            list.AddRange(GetAllServices(CyEGattRole.CLIENT));
            list.AddRange(GetAllServices(CyEGattRole.SERVER));
            return list;
        }

        /// <summary>
        /// Find the specific gap or gatt service
        /// </summary>
        /// <param name="serviceID">String service ID</param>
        /// <returns>CyProfileTreeItem</returns>
        private CyProfileTreeItem GetGapGattService(string serviceID)
        {
            CyProfileTreeItem gapNode = null;
            for (int i = 0; i < Nodes.Count; i++)
            {
                CyProfileTreeItem node = Nodes[i];

                // For a profile that is both client and server, only the server role is searched
                // for GAP/GATT services; in every other case all roles are searched.
                if (GetGattRoleType() != CyEGattRole.CLIENT_SERVER || node.GetGattRoleType() == CyEGattRole.SERVER)
                {
                    for (int j = 0; j < node.Nodes.Count; j++)
                    {
                        if (node.Nodes[j].StringID == serviceID)
                        {
                            gapNode = node.Nodes[j];
                            break;
                        }
                    }
                }

                if (gapNode != null)
                {
                    break;
                }
            }

            return gapNode;
        }

        /// <summary>
        /// Methods to get Gap service
        /// </summary>
        /// <returns>CyProfileTreeItem</returns>
        public CyProfileTreeItem GetGapService()
        {
            return GetGapGattService("org.bluetooth.service.generic_access");
        }

        /// <summary>
        /// Methods to get Gatt service
        /// </summary>
        /// <returns>CyProfileTreeItem</returns>
        public CyProfileTreeItem GetGattService()
        {
            return GetGapGattService("org.bluetooth.service.generic_attribute");
        }

        /// <summary>
        /// After modifiyng profiles, detects those characteristics previously used for GAP/GATT and remaps them to the new
        ///   GAP/GATT external services if necessary.
        /// </summary>
        /// <param name="oldGapService">Former GAP service used to determine old GAP/GATT characteristics</param>
        public void AssignGapServiceCharValues(CyProfileTreeItem oldGapService)
        {
            // A profile that is only a client has no local GAP service whose values need carrying
            // over.
            if (oldGapService == null || GetGattRoleType() == CyEGattRole.CLIENT)
            {
                return;
            }

            // ofr each former GAP/GATT characteristic, find the new GAP/GATT characteristic equivalent and ensure the values are the same
            for (int i = 0; i < oldGapService.Nodes.Count; i++)
            {
                var oldChar = (CyCharacteristicExt)oldGapService.Nodes[i];
                var newChar = CyProfileData.GetGapCharacteristic(this, oldChar.StringID);
                if (newChar != null)
                {
                    // Copies the field list into a new list, so the old and new characteristics no
                    // longer share one list object.
                    newChar.FieldList = new List<CyFieldExt>(oldChar.FieldList);
                }
            }
        }

        /// <summary>
        /// Gets the device name from the GAP characteristic; an error when the profile has no
        /// Device Name characteristic.
        /// </summary>
        public CyCustErr GetDeviceName(out string deviceName)
        {
            deviceName = string.Empty;
            var deviceNameChar = CyProfileData.GetGapCharacteristic(this, "org.bluetooth.characteristic.gap.device_name");
            if (deviceNameChar == null || deviceNameChar.FieldList.Count == 0)
            {
                return new CyCustErr("The profile has no Device Name characteristic.");
            }
            deviceName = deviceNameChar.FieldList[0].GeneralValue;
            return CyCustErr.OK;
        }

        /// <summary>
        /// Sets the device name (characteristic value in GAP characteristic)
        /// </summary>
        /// <param name="deviceName">device name to set</param>
        public void SetDeviceName(string deviceName)
        {
            var deviceNameChar = CyProfileData.GetGapCharacteristic(this, "org.bluetooth.characteristic.gap.device_name");
            if (deviceNameChar != null && deviceNameChar.FieldList.Count > 0)
            {
                deviceNameChar.FieldList[0].GeneralValue = deviceName;
                // The byte length is set to the number of characters in the name.
                deviceNameChar.FieldList[0].ByteLength = deviceName.Length;
            }
        }

        /// <summary>
        /// Gets the appearance value from the GAP characteristic; an error when the profile has no
        /// Appearance characteristic.
        /// </summary>
        public CyCustErr GetAppearance(out int appearance)
        {
            appearance = 0;
            var appearanceChar = CyProfileData.GetGapCharacteristic(this, "org.bluetooth.characteristic.gap.appearance");
            if (appearanceChar == null || appearanceChar.FieldList.Count == 0)
            {
                return new CyCustErr("The profile has no Appearance characteristic.");
            }
            appearance = appearanceChar.FieldList[0].EnumValue;
            return CyCustErr.OK;
        }

        /// <summary>
        /// Sets the appearance value (characteristic value in GAP characteristic)
        /// </summary>
        /// <param name="appearance">appearance value to set</param>
        public void SetAppearance(int appearance)
        {
            var appearanceChar = CyProfileData.GetGapCharacteristic(this, "org.bluetooth.characteristic.gap.appearance");
            if (appearanceChar != null && appearanceChar.FieldList.Count > 0)
            {
                appearanceChar.FieldList[0].EnumValue = appearance;
            }
        }

        /// <summary>
        /// Sets the PPCP characteristic with the data from the built advertisement
        /// </summary>
        /// <param name="advConfig">advertisement data configuration</param>
        public void SetPpcp(CyAdvertisementConfiguration advConfig)
        {
            var ppcp = CyProfileData.GetGapCharacteristic(this, "org.bluetooth.characteristic.gap.peripheral_preferred_connection_parameters");
            // Only filled in when the characteristic has exactly four fields, in this order:
            // minimum interval, maximum interval, slave latency, timeout.
            if (ppcp != null && ppcp.FieldList.Count == 4)
            {
                ppcp.FieldList[0].GeneralValue = CyUtils.HexUshortStr(advConfig.ConnectionIntervalApi.Minimum);
                ppcp.FieldList[1].GeneralValue = CyUtils.HexUshortStr(advConfig.ConnectionIntervalApi.Maximum);
                ppcp.FieldList[2].GeneralValue = advConfig.ConnectionSlaveLatency.ToString();
                ppcp.FieldList[3].GeneralValue = CyUtils.HexUshortStr(advConfig.ConnectionTimeoutApi);
            }
        }

        /// <summary>
        /// Finds all nodes that are a child of the tree item server service
        /// </summary>
        public List<CyProfileTreeItem> GetAllExternalCharacteristics(string serviceIdToExclude)
        {
            List<CyProfileTreeItem> nodeList = new List<CyProfileTreeItem>();
            List<CyProfileTreeItem> allServiceNodes = GetAllServices(CyEGattRole.SERVER, false);
            for (int i = 0; i < allServiceNodes.Count; i++)
            {
                if (allServiceNodes[i].StringID != serviceIdToExclude)
                {
                    nodeList.AddRange(allServiceNodes[i].Nodes);
                }
            }
            return nodeList;
        }
        #endregion public methods

        #region protected methods

        /// <summary>
        /// <see cref="CyProfileTreeItem"/>
        /// </summary>
        public override CyEGattRole GetGattRoleType()
        {
            CyEGattRole roleType = CyEGattRole.SERVER;

            // More than one role child means the profile is both client and server; no children
            // means server.
            if (Nodes.Count > 1)
            {
                roleType = CyEGattRole.CLIENT_SERVER;
            }
            else if (Nodes.Count == 1)
            {
                roleType = ((CyProfileRoleExt)Nodes[0]).RoleType;
            }
            return roleType;
        }

        /// <summary>
        /// Determines if the associated profile is configured for advertising.
        /// </summary>
        public bool IsBroadcasting()
        {
            //if not a peripheral then we can't broadcast
            if (!IsGapRolePeripheral())
            {
                return false;
            }

            bool isBroadcasting = false;
            // GAP/GATT services are included in this check. The cast assumes every child of a
            // server service is a characteristic.
            List<CyProfileTreeItem> servicesToCheck = GetAllExternalCharacteristics(string.Empty);
            for (int i = 0; i < servicesToCheck.Count; i++)
            {
                CyCharacteristicExt characteristic = (CyCharacteristicExt)servicesToCheck[i];
                if (characteristic.IsPropertyPresent(CyECharacteristicProperties.BROADCAST))
                {
                    isBroadcasting = true;
                    break;
                }
            }

            return isBroadcasting;
        }

        #endregion protected methods

        #region private methods

        /// <summary>
        /// Get max of ID
        /// </summary>
        /// <param name="node">CyProfileTreeItem</param>
        /// <returns>int ID</returns>
        private int GetMaxID(CyProfileTreeItem node)
        {
            int id = node.ID;

            for (int i = 0; i < node.Nodes.Count; i++)
            {
                id = Math.Max(id, GetMaxID(node.Nodes[i]));
            }

            return id;
        }

        /// <summary>
        /// Methods to get profile role title 
        /// </summary>
        /// <returns>String title</returns>
        public string GetProfileRoleTitle()
        {
            string title = Nodes.Count == 1 ? Nodes[0].Name : ResourceGen.GattRoleClientServerName;
            return title;
        }

        /// <summary>
        /// Sets all values to their default values, as if a profile had just been added from the profile view
        /// </summary>
        public override CyProfileTreeItem ResetToDefault()
        {
            // Builds a new profile from the same base, so the caller has to put it in place of
            // this one.
            return new CyProfileExt(m_profileBase, m_bleObjects);
        }

        public CyCustErr VerifyCircularServiceIncludeAll()
        {
            CyCustErr err = CyCustErr.OK;
            for (int i = 0; i < Nodes.Count; i++)
            {
                for (int j = 0; j < Nodes[i].Nodes.Count; j++)
                {
                    // Every child of a role is assumed to be a service.
                    err = VerifyCircularServiceInclude((CyServiceExt)Nodes[i].Nodes[j]);
                    if (err.IsNotOK)
                    {
                        return err;
                    }
                }
            }
            return err;
        }

        /// <summary>
        /// Ensures there are no circular dependencies within service includes
        /// </summary>
        /// <param name="service">the service associated with this profile item</param>
        public CyCustErr VerifyCircularServiceInclude(CyServiceExt service)
        {
            if (service.IncludedServices != null && service.IncludedServices.Count > 0)
            {
                List<CyProfileTreeItem> includedServicesSeries = new List<CyProfileTreeItem>();

                var err = BuildIncludedServiceSeries(service, includedServicesSeries);
                if (err.IsNotOK)
                {
                    return err;
                }
            }
            return CyCustErr.OK;
        }

        /// <summary>
        /// Recursively builds a list checking for circular included service dependencies
        /// </summary>
        /// <param name="service"></param>
        /// <param name="includedServicesSeries"></param>
        private CyCustErr BuildIncludedServiceSeries(CyServiceExt service, List<CyProfileTreeItem> includedServicesSeries)
        {
            // detected circular dependency
            if (includedServicesSeries.Contains(service))
            {
                return new CyCustErr(service.DisplayName);
            }
            else if (service.IncludedServices == null || service.IncludedServices.Count == 0) // nothing more to follow
            {
                return CyCustErr.OK;
            }

            CyCustErr err = CyCustErr.OK;

            // The list is never trimmed after a branch has been checked. A service that two
            // sibling branches both include is therefore reported as circular even when there is
            // no real loop.
            includedServicesSeries.Add(service);

            for (int i = 0; i < service.IncludedServices.Count; i++)
            {
                // An included ID that no longer matches any service is skipped here;
                // RefreshIncludedServices removes such IDs.
                var item = GetNodeByID(service.IncludedServices[i]);
                if (item is CyServiceExt)
                {
                    CyServiceExt nextService = item as CyServiceExt;
                    err = BuildIncludedServiceSeries(nextService, includedServicesSeries);
                    if (err.IsNotOK)
                    {
                        return err;
                    }
                }
            }
            return err;
        }

        public void RefreshIncludedServices()
        {
            var services = GetAllServices(CyEGattRole.SERVER);
            for (int i = 0; i < services.Count; i++)
            {
                var service = (CyServiceExt)services[i];

                if (service.IncludedServices != null)
                {
                    // Walks backwards so that removing an entry does not shift the entries still
                    // to be checked.
                    for (int j = service.IncludedServices.Count - 1; j >= 0; j--)
                    {
                        var node = GetNodeByID(service.IncludedServices[j]);
                        if (node == null)
                        {
                            service.IncludedServices.RemoveAt(j);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Apply specific services to profile
        /// </summary>
        protected override void ApplySpecificSettings()
        {
            var allServices = GetAllServices(CyEGattRole.SERVER);
            CyServiceExt bwsService = null;
            CyServiceExt bcsService = null;
            for (int i = 0; i < allServices.Count; i++)
            {
                var service = (CyServiceExt)allServices[i];
                if (service.StringID == "org.bluetooth.service.weight_scale")
                {
                    bwsService = service;
                }
                else if (service.StringID == "org.bluetooth.service.body_composition")
                {
                    bcsService = service;
                }
            }

            // When both weight scale and body composition services are present, the weight scale
            // service is set to include only the body composition service, and any earlier
            // includes it had are replaced.
            if (bwsService != null && bcsService != null)
            {
                bwsService.IncludedServices = new List<int>();
                bwsService.IncludedServices.Add(bcsService.ID);
            }
        }

        #endregion private methods
    }
}
