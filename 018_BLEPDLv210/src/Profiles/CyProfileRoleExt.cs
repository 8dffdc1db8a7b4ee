/*
 * Represents one GATT role under the profile root and holds service nodes built from the shared
 * BLE object table. A new role starts with GAP and GATT services when the table holds both.
 */
using System.Collections.Generic;
using NorleNo.Extensions.Common;

namespace BLE_PDL_v2_10.Profiles
{
    [System.Serializable, System.Xml.Serialization.XmlType(TypeName = "CyProfileRole")]
    public class CyProfileRoleExt : CyProfileTreeItem
    {
        private CyEGattRole m_roleType;
        public CyEGattRole RoleType
        {
            get { return m_roleType; }
            set { m_roleType = value; }
        }

        private CyProfileRoleExt()
            : base()
        { }

        public CyProfileRoleExt(CyEGattRole gattRole, Dictionary<string, ICyBaseBleObject> bleObjects, CyProfileTreeItem parent)
            : base(bleObjects, parent)
        {
            // Any role other than SERVER, including CLIENT_SERVER, is named Client.
            m_name = (gattRole == CyEGattRole.SERVER) ? "Server" : "Client";
            m_roleType = gattRole;

            if (bleObjects.ContainsKey(CyCustomizer.GAP_CUSTOM_SERVICE_ID) &&
                bleObjects.ContainsKey(CyCustomizer.GATT_CUSTOM_SERVICE_ID))
            {
                AddNewService(CyCustomizer.GAP_CUSTOM_SERVICE_ID);
                AddNewService(CyCustomizer.GATT_CUSTOM_SERVICE_ID);
            }
        }

        public CyProfileRoleExt(CyProfileRoleExt copyNode)
            : base(copyNode)
        {
            RoleType = copyNode.RoleType;
        }

        public CyServiceExt AddNewService(string serviceStringID, object profileRoleTag = null)
        {
            // The ID must be a key in the object table that maps to a CyService; a missing key
            // throws KeyNotFoundException. The new service is appended last.
            CyServiceExt existingService = new CyServiceExt((CyService)m_bleObjects[serviceStringID], m_bleObjects, this, profileRoleTag);
            Nodes.Add(existingService);

            return existingService;
        }

        /// <summary>
        /// Service and Client both set gives CLIENT_SERVER, only Service set gives SERVER, and
        /// anything else, including both null, gives CLIENT.
        /// </summary>
        public static CyEGattRole GetRoleType(CyProfileRole role)
        {
            CyEGattRole roleType = CyEGattRole.CLIENT;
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
            // Returns a new role of the same type and parent, but does not insert it into the
            // parent.
            return new CyProfileRoleExt(RoleType, m_bleObjects, Parent);
        }

        public override CyEGattRole GetGattRoleType()
        {
            return RoleType;
        }

        public override object Clone()
        {
            return new CyProfileRoleExt(this);
        }
    }
}
