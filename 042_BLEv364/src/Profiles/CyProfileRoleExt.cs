/*
 * Wraps a profile role record as a tree node, builds its child service nodes, and answers queries
 * about the role's services and GAP roles from that record. The constructor copies the record's
 * name and sets the GATT role type from which service lists the record carries. It then adds GAP
 * and GATT service nodes, followed by one node per server service type, or per client type when no
 * server list exists. Service lookups scan the server list before the client list and match on the
 * type string. Most query methods read the base record without a null check, so it must be set
 * before they run.
 */
using System.Collections.Generic;
using System;

namespace BLE_v3_64.Profiles
{
    /// <summary>
    /// Serialized under the XML type name CyProfileRole rather than the class name.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName = "CyProfileRole")]
    public class CyProfileRoleExt : CyProfileTreeItem
    {
        /// <summary>
        /// Source record for names, service lists and GAP roles. Only the full constructor and
        /// AssignBaseObject set it.
        /// </summary>
        private CyProfileRole m_profileRoleBase;
        private int m_profileRoleIndex; //for access purpose

        /// <summary>
        /// Computed once by the full constructor. The setter can later change it, and
        /// GetGattRoleType returns this stored value rather than recomputing it.
        /// </summary>
        private CyEGattRole m_roleType;

        public int ProfileRoleIndex
        {
            get { return m_profileRoleIndex; }
            set { m_profileRoleIndex = value; }
        }

        public CyEGattRole RoleType
        {
            get { return m_roleType; }
            set { m_roleType = value; }
        }

        /// <summary>
        /// Leaves the base record, index and role type unset. AssignBaseObject must supply the
        /// record before service or role queries are made, or they dereference null.
        /// </summary>
        public CyProfileRoleExt()
            : base()
        { }

        public CyProfileRoleExt(CyProfileRole baseProfileRole, int roleIndex, Dictionary<string, ICyBaseBleObject> bleObjects, CyProfileTreeItem parent)
            : base(bleObjects, parent)
        {
            m_name = baseProfileRole.name;
            m_profileRoleBase = baseProfileRole;
            m_profileRoleIndex = roleIndex;
            // Computed from the record before any service nodes are added.
            m_roleType = GetRoleType(m_profileRoleBase);

            //All profile roles should have these two services
            AddNewService("org.bluetooth.service.generic_access");
            AddNewService("org.bluetooth.service.generic_attribute");

            // Example: a record with server types A and B and client type C yields children GAP,
            // GATT, A, B. C is skipped because a server list is present.
            List<string> servicesID = GetDefaultServicesID();
            for (int i = 0; i < servicesID.Count; i++)
            {
                AddNewService(servicesID[i]);
            }
        }

        public void AssignBaseObject(CyProfileRole profileRole)
        {
            m_profileRoleBase = profileRole;
        }

        /// <summary>
        /// Server services take precedence; client services are used only when the role declares no
        /// server services. Neither yields an empty list.
        /// </summary>
        private List<string> GetDefaultServicesID()
        {
            List<string> servicesID = new List<string>();
            if (m_profileRoleBase.Service != null)
            {
                for (int i = 0; i < m_profileRoleBase.Service.Length; i++)
                {
                    servicesID.Add(m_profileRoleBase.Service[i].type);
                }
            }
            else if (m_profileRoleBase.Client != null)
            {
                for (int i = 0; i < m_profileRoleBase.Client.Length; i++)
                {
                    servicesID.Add(m_profileRoleBase.Client[i].type);
                }
            }
            return servicesID;
        }

        public CyEServiceDeclaration GetServiceDeclaration(string serviceID)
        {
            CyProfileRoleServiceBase baseService = GetServerRoleService(serviceID);
            // Primary is the fallback when the ID has no server entry. Client entries are not
            // consulted for declarations.
            CyEServiceDeclaration declaration = CyEServiceDeclaration.Primary;
            if (baseService != null)
            {
                declaration = baseService.Declaration;
            }

            return declaration;
        }

        public CyERequirement GetServiceRequirement(string serviceID)
        {
            // GAP and GATT services are always mandatory, whatever the role data says. Otherwise a
            // server entry is checked before a client entry, and the default is Optional.
            if (CyProfileData.IsGapGattService(serviceID))
            {
                return CyERequirement.Mandatory;
            }

            // Example: an ID found only in the client list with requirement Mandatory returns
            // Mandatory. An ID found in neither list returns Optional.
            CyERequirement requirement = CyERequirement.Optional;
            CyProfileRoleServiceBase serverBaseService = GetServerRoleService(serviceID);
            if (serverBaseService != null)
            {
                requirement = serverBaseService.Requirement;
            }
            else
            {
                CyProfileRoleClientBase clientBaseService = GetClientRoleService(serviceID);
                if (clientBaseService != null)
                {
                    requirement = clientBaseService.Requirement;
                }
            }

            return requirement;


        }

        public CyEGapRole[] GetDeclaredGapRoles()
        {
            // Returns an empty array rather than null, so callers can iterate the result without a
            // check.
            if (m_profileRoleBase == null || m_profileRoleBase.GapRole == null)
            {
                return new CyEGapRole[0];
            }

            // The array has one slot per declared role; an unrecognized base value leaves its slot
            // at the enum's default value.
            CyEGapRole[] declaredRoles = new CyEGapRole[m_profileRoleBase.GapRole.Length];
            for (int i = 0; i < m_profileRoleBase.GapRole.Length; i++)
            {
                switch (m_profileRoleBase.GapRole[i])
                {
                    case CyEGapRoleBase.Peripheral:
                        declaredRoles[i] = CyEGapRole.PERIPHERAL;
                        break;
                    case CyEGapRoleBase.Central:
                        declaredRoles[i] = CyEGapRole.CENTRAL;
                        break;
                    case CyEGapRoleBase.PeripheralAndCentral:
                        declaredRoles[i] = CyEGapRole.PERIPHERAL_AND_CENTRAL;
                        break;
                    case CyEGapRoleBase.Broadcaster:
                        declaredRoles[i] = CyEGapRole.BROADCASTER;
                        break;
                    case CyEGapRoleBase.Observer:
                        declaredRoles[i] = CyEGapRole.OBSERVER;
                        break;
                    default:
                        break;
                }
            }

            return declaredRoles;
        }

        /// <summary>
        /// Linear scan using string ==, which is an ordinal, case-sensitive comparison. Returns the
        /// first match, or null when there is no server list or no entry matches.
        /// </summary>
        private CyProfileRoleServiceBase GetServerRoleService(string serviceID)
        {
            CyProfileRoleServiceBase serverBaseService = null;
            if (m_profileRoleBase.Service != null)
            {
                for (int i = 0; i < m_profileRoleBase.Service.Length; i++)
                {
                    if (m_profileRoleBase.Service[i].type == serviceID)
                    {
                        serverBaseService = m_profileRoleBase.Service[i];
                        break;
                    }
                }
            }

            return serverBaseService;
        }

        /// <summary>
        /// Same scan as GetServerRoleService but over the client list. It is reached only when no
        /// server entry matched.
        /// </summary>
        private CyProfileRoleClientBase GetClientRoleService(string serviceID)
        {
            CyProfileRoleClientBase clientBaseService = null;
            if (m_profileRoleBase.Client != null)
            {
                for (int i = 0; i < m_profileRoleBase.Client.Length; i++)
                {
                    if (m_profileRoleBase.Client[i].type == serviceID)
                    {
                        clientBaseService = m_profileRoleBase.Client[i];
                        break;
                    }
                }
            }

            return clientBaseService;
        }

        public CyServiceExt AddNewService(string serviceStringID)
        {
            // The ID must exist in m_bleObjects and refer to a CyService; otherwise the lookup or
            // the cast throws.
            CyServiceExt service = new CyServiceExt((CyService)m_bleObjects[serviceStringID], m_bleObjects, this);
            // Nodes are appended in call order, so the constructor's sequence fixes the child
            // order.
            Nodes.Add(service);
            return service;
        }

        /// <summary>
        /// Returns only the IDs taken from the record. GAP and GATT appear here only if the record
        /// lists them itself.
        /// </summary>
        public override List<string> GetAllDeclaredChildren()
        {
            return GetDefaultServicesID();
        }

        public static CyEGattRole GetRoleType(CyProfileRole role)
        {
            // Both lists present means CLIENT_SERVER, only services means SERVER, and everything
            // else, including neither list, means CLIENT.
            CyEGattRole roleType = CyEGattRole.CLIENT;
            // Example: a record with a server list and no client list is SERVER. One with only a
            // client list is CLIENT.
            if (role.Service != null && role.Client != null)
            {
                roleType = CyEGattRole.CLIENT_SERVER;
            }
            else if (role.Service != null)
            {
                roleType = CyEGattRole.SERVER;
            }

            return roleType;
        }

        public override CyProfileTreeItem ResetToDefault()
        {
            // Builds a new role from the same base data and index, so the default services are
            // re-added. The current node is not modified.
            return new CyProfileRoleExt(m_profileRoleBase, m_profileRoleIndex, m_bleObjects, Parent);
        }

        /// <summary>
        /// Returns the stored field, which reflects any value assigned through RoleType after
        /// construction.
        /// </summary>
        public override CyEGattRole GetGattRoleType()
        {
            return RoleType;
        }
    }
}
