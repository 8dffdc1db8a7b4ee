/*
 * Base node of the profile tree: each node holds an ID, names, a UUID, a parent link and a list of
 * child nodes, and the tree is saved to XML. The parent link and the shared BLE object dictionary
 * are not saved, so after loading, PostDeserialization must restore them before anything uses
 * them. AssignID walks up through Parent to the root and draws a number from the CyProfileExt
 * counter, so parents must be linked before IDs are assigned. UUIDs are stored in 128-bit form and
 * cut down to their detected length when read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BLE_v3_10.API_Generation;
using NorleNo.Common.Address.Constants;
using NorleNo.Extensions.Common;
using System.Text.RegularExpressions;

namespace BLE_v3_10.Profiles
{
    /// <summary>
    /// Base class for all tree item which will appear in the Profile Tabular Editor
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlInclude(typeof(CyProfileRoleExt))]
    [System.Xml.Serialization.XmlInclude(typeof(CyProfileExt))]
    [System.Xml.Serialization.XmlInclude(typeof(CyDescriptorExt))]
    [System.Xml.Serialization.XmlInclude(typeof(CyServiceExt))]
    [System.Xml.Serialization.XmlInclude(typeof(CyCharacteristicExt))]
    public class CyProfileTreeItem
    {
        #region private fields

        /// <summary>
        /// Numbered from the root profile's counter by AssignID; GetNodeByID and included-service
        /// lists refer to nodes by this value, so it should be unique within one profile tree.
        /// </summary>
        private int m_id;
        private string m_displayName;
        /// <summary>
        /// Not serialized (Parent has the XmlIgnore attribute and no setter), so it is set only by
        /// the constructor or by AssignParents.
        /// </summary>
        private CyProfileTreeItem m_parent;
        /// <summary>
        /// Only the constructor that takes arguments creates this list; the parameterless
        /// constructor leaves it null until the XML serializer fills Nodes, and every loop over
        /// Nodes assumes it is set.
        /// </summary>
        private List<CyProfileTreeItem> m_nodes;

        /// <summary>
        /// UUID length
        /// </summary>
        private CyEUuidLength m_uuidLength = CyEUuidLength.BIT_16;

        #endregion private fields

        #region public properties

        /// <summary>
        /// ID property
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("ID")]
        public int ID
        {
            get { return m_id; }
            set { m_id = value; }
        }

        /// <summary>
        /// DisplayName property
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("DisplayName")]
        public string DisplayName
        {
            get
            {
                // A null or empty display name falls back to Name, so setting DisplayName to an
                // empty string shows the plain name again.
                if (string.IsNullOrEmpty(m_displayName))
                {
                    return Name;
                }
                else
                {
                    return m_displayName;
                }
            }
            set
            {
                m_displayName = value;
            }
        }

        /// <summary>
        /// Parent property
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public CyProfileTreeItem Parent
        {
            get { return m_parent; }
        }

        /// <summary>
        /// Gets the information text for this profile tree item.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string InfoText
        {
            get
            {
                string infoText = string.Empty;
                // Nodes without a StringID have no info text.
                if (string.IsNullOrEmpty(StringID))
                {
                    return infoText;
                }

                // retrieve the info text
                if (CyProfileData.BleObjects.ContainsKey(StringID))
                {
                    // The lookup uses the static CyProfileData.BleObjects, not this node's
                    // m_bleObjects.
                    ICyBaseBleObject bleObj = CyProfileData.BleObjects[StringID];
                    CyEBleOblectType type = CyProfileData.GetBleObjectType(StringID);
                    CyInformativeText infoTextObj = null;

                    // Profiles and services carry an array and only its first entry is used;
                    // characteristics and descriptors carry one object; any other type leaves
                    // infoTextObj null, and the result is an empty string.
                    switch (type)
                    {
                        case CyEBleOblectType.PROFILE:
                            CyProfile profile = (CyProfile)bleObj;
                            if ((profile.InformativeText != null) &&
                                (profile.InformativeText.Length > 0))
                            {
                                infoTextObj = profile.InformativeText[0];
                            }
                            break;

                        case CyEBleOblectType.SERVICE:
                            CyService service = (CyService)bleObj;
                            if ((service.InformativeText != null) &&
                                (service.InformativeText.Length > 0))
                            {
                                infoTextObj = service.InformativeText[0];
                            }
                            break;

                        case CyEBleOblectType.CHARACTERISTIC:
                            infoTextObj = ((CyCharacteristic)bleObj).InformativeText;
                            break;

                        case CyEBleOblectType.DESCRIPTOR:
                            infoTextObj = ((CyDescriptor)bleObj).InformativeText;
                            break;
                    }

                    // Abstract is preferred; Summary is used only when Abstract is null.
                    if (infoTextObj != null)
                    {
                        //show abstract if it exists, otherwise show summary
                        infoText = (infoTextObj.Abstract != null) ? infoTextObj.Abstract : infoTextObj.Summary;
                    }
                }
                return infoText;
            }
        }
        /// <summary>
        /// Nodes property
        /// </summary>
        [System.Xml.Serialization.XmlElement(typeof(CyProfileRoleExt))]
        [System.Xml.Serialization.XmlElement(typeof(CyDescriptorExt))]
        [System.Xml.Serialization.XmlElement(typeof(CyProfileExt))]
        [System.Xml.Serialization.XmlElement(typeof(CyServiceExt))]
        [System.Xml.Serialization.XmlElement(typeof(CyCharacteristicExt))]
        public List<CyProfileTreeItem> Nodes
        {
            // The setter is used by the XML serializer; replacing the list does not set the parent
            // links of the new children.
            get { return m_nodes; }
            set { m_nodes = value; }
        }

        /// <summary>
        /// Name property
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("Name")]
        public virtual string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }
        /// <summary>
        /// StringID property
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("Type")]
        public virtual string StringID
        {
            get { return m_stringID; }
            set { m_stringID = value; }
        }
        /// <summary>
        /// UUID property
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("UUID")]
        public virtual string UUID
        {
            // Returns the UUID in the length found when it was last set, so a short UUID set here
            // reads back in its short form.
            get { return GetUUID(m_uuidLength); }
            set { SetUUID(value); }
        }

        /// <summary>
        /// UUIDLength property
        /// </summary>
        public CyEUuidLength UUIDLength
        {
            // Read-only; it changes only through SetUUID, and an empty input keeps the previous
            // length.
            get { return m_uuidLength; }
        }

        /// <summary>
        /// GattInfo property
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public CyGattDbInfo GattInfo
        {
            get { return m_gattInfo; }
            set { m_gattInfo = value; }
        }
        #endregion public properties

        #region protected properties

        /// <summary>
        /// Name field
        /// </summary>
        protected string m_name;
        /// <summary>
        /// StringID field
        /// </summary>
        protected string m_stringID;
        /// <summary>
        /// UUID field
        /// </summary>
        protected string m_uuid;
        private CyGattDbInfo m_gattInfo;

        /// <summary>
        /// BLE objects to lookup
        /// </summary>
        protected Dictionary<string, ICyBaseBleObject> m_bleObjects;
        #endregion protected properties

        #region constructors

        /// <summary>
        /// Constructor CyProfileTreeItem
        /// </summary>
        public CyProfileTreeItem()
        {
            // Used for XML loading: no child list, BLE objects or ID are set here, and
            // PostDeserialization supplies them later.
            GattInfo = new CyGattDbInfo();
        }

        /// <summary>
        /// Constructor CyProfileTreeItem
        /// </summary>
        public CyProfileTreeItem(Dictionary<string, ICyBaseBleObject> bleObjects, CyProfileTreeItem parent)
        {
            m_bleObjects = bleObjects;
            Nodes = new List<CyProfileTreeItem>();
            m_parent = parent;
            GattInfo = new CyGattDbInfo();
            // Runs after m_parent is set so that GetParentProfile can reach the root. For a
            // CyProfileExt, the derived field initializer m_idCounter = 1 runs before this base
            // constructor, so the profile itself takes ID 1. A node whose top ancestor is not a
            // CyProfileExt keeps ID 0.
            AssignID();
        }
        #endregion constructors

        #region public Methods

        /// <summary>
        /// Sets the UUID property.
        /// </summary>
        /// <param name="input">String UUID</param>
        protected void SetUUID(string input)
        {
            // Null or empty input is stored as it is, and the UUID length is not changed.
            if (string.IsNullOrEmpty(input))
            {
                m_uuid = input;
                return;
            }
            
            // The helper rewrites input through ref into 128-bit form and returns the length it
            // detected, which GetUUID later uses to cut the string.
            m_uuidLength = CyProfileData.ConvertUuidStrTo128bitFormat(ref input);
            m_uuid = input;
        }

        /// <summary>
        /// Methods to get UUID by length
        /// </summary>
        /// <param name="length">UUID length</param>
        /// <returns>String UUID</returns>
        public string GetUUID(CyEUuidLength length)
        {
            // Any stored value that is not exactly 32 characters is returned whole, whatever
            // length is asked for.
            if (string.IsNullOrEmpty(m_uuid) || m_uuid.Length != 32)
            {
                return m_uuid;
            }

            string uuid = m_uuid;

            switch (length)
            {
                // 16-bit
                case CyEUuidLength.BIT_16:
                    // A 16-bit UUID sits in characters 4 to 7 of the 32-character form; for
                    // example, "0000ABCD" followed by 24 more characters yields "ABCD".
                    uuid = uuid.Substring(4, 4);
                    break;

                // 32-bit
                case CyEUuidLength.BIT_32:
                    // A 32-bit UUID is the first eight characters.
                    uuid = uuid.Substring(0, 8);
                    break;

                case CyEUuidLength.BIT_128:
                default:
                    break;
            }

            return uuid;
        }

        /// <summary>
        /// Hook up the objects not persisted and misc cleanup 
        /// </summary>
        public virtual void PostDeserialization(Dictionary<string, ICyBaseBleObject> bleObjects)
        {
            // Parents are linked first because ReassignID relies on Parent to find the root
            // counter. CyProfileExt overrides this method to keep the saved IDs where it can.
            AssignParents();
            AssignBaseObject(bleObjects);

            ReassignID();

            // Applies only to this node and not to its children.
            SetNumberedDisplayName();
            ApplyDynamicSpecificSettings();
        }

        /// <summary>
        /// Assign the  object not persisted 
        /// </summary>
        public void AssignParents()
        {
            for (int i = 0; i < Nodes.Count; i++)
            {
                // Writes the field directly because Parent has no setter, then recurses so every
                // descendant is linked.
                Nodes[i].m_parent = this;
                Nodes[i].AssignParents();
            }
        }

        /// <summary>
        /// Assign the shared BLE objects
        /// </summary>
        /// <param name="bleObjects"></param>
        public virtual void AssignBaseObject(Dictionary<string, ICyBaseBleObject> bleObjects)
        {
            m_bleObjects = bleObjects;
            for (int i = 0; i < Nodes.Count; i++)
            {
                Nodes[i].AssignBaseObject(bleObjects);
            }
        }

        /// <summary>
        /// Apply dynamic specific settings
        /// </summary>
        public virtual void ApplyDynamicSpecificSettings()
        {
            for (int i = 0; i < Nodes.Count; i++)
            {
                Nodes[i].ApplyDynamicSpecificSettings();
            }
        }

        /// <summary>
        /// Recursively reasign the ID
        /// </summary>
        protected void ReassignID()
        {
            // Numbers are given in pre-order, so a parent always gets a smaller ID than its
            // children in the same pass.
            AssignID();
            for (int i = 0; i < Nodes.Count; i++)
            {
                Nodes[i].ReassignID();
            }
        }

        /// <summary>
        /// Apply Specific settings
        /// </summary>
        protected virtual void ApplySpecificSettings()
        {
        }

        /// <summary>
        /// Methods to assign ID
        /// </summary>
        public void AssignID()
        {
            // The profile draws from its own counter; any other node draws from the counter of the
            // root that GetParentProfile finds. If that root is not a CyProfileExt, the ID is left
            // unchanged.
            if (this is CyProfileExt)
            {
                ID = ((CyProfileExt)this).GetNextID();
            }
            else
            {
                CyProfileTreeItem profile = GetParentProfile();
                if (profile != null && profile is CyProfileExt)
                {
                    ID = ((CyProfileExt)profile).GetNextID();
                }
            }
        }

        /// <summary>
        /// Finds the parent Profile of this node.
        /// </summary>
        public CyProfileTreeItem GetParentProfile()
        {
            // Returns this node when it has no parent; the result is the top ancestor, which need
            // not be a CyProfileExt.
            CyProfileTreeItem child = this;
            CyProfileTreeItem parent = child.Parent;
            while (parent != null)
            {
                child = parent;
                parent = child.Parent;
            }
            return child;
        }

        /// <summary>
        /// Move node
        /// </summary>
        public void MoveNode(bool moveUp)
        {
            // Requires a parent. The index is clamped after removal; for example, with three
            // siblings, moving index 2 down gives Min(2, 3) = 2, so the node stays last, and
            // moving index 0 up stays at 0.
            int index = Parent.Nodes.IndexOf(this);
            Parent.Nodes.Remove(this);

            int insertIndex = moveUp ? Math.Max(0, index - 1) : Math.Min(Parent.Nodes.Count, index + 1);
            Parent.Nodes.Insert(insertIndex, this);
        }

        /// <summary>
        /// Get all defined child services
        /// </summary>
        /// <returns></returns>
        public virtual List<string> GetAllDeclaredChildren()
        {
            return new List<string>();
        }

        /// <summary>
        /// Get Node by ID
        /// </summary>
        /// <param name="id">int ID</param>
        /// <returns>Node</returns>
        public CyProfileTreeItem GetNodeByID(int id)
        {
            // A depth-first search that checks this node before its children and returns the first
            // match, or null.
            if (ID == id)
            {
                return this;
            }

            for (int i = 0; i < Nodes.Count; i++)
            {
                CyProfileTreeItem node = Nodes[i].GetNodeByID(id);
                if (node != null)
                {
                    return node;
                }
            }

            return null;
        }

        /// <summary>
        /// The base version returns the same instance; CyProfileExt returns a newly built profile
        /// instead.
        /// </summary>
        public virtual CyProfileTreeItem ResetToDefault()
        {
            return this;
        }

        public virtual CyEGattRole GetGattRoleType()
        {
            // Non-root nodes take their role from the root; the CyProfileExt override works it out
            // from its role nodes, and a node with no parent defaults to SERVER.
            if (Parent != null)
            {
                return Parent.GetGattRoleType();
            }

            return CyEGattRole.SERVER;
        }

        protected void SetNumberedDisplayName()
        {
            // Root nodes have no siblings to clash with.
            if (Parent == null)
            {
                return;
            }

            var isDuplicateName = false;
            for (int i = 0; i < Parent.Nodes.Count; i++)
            {
                var node = Parent.Nodes[i];
                if (node.DisplayName == DisplayName && node != this)
                {
                    isDuplicateName = true;
                    break;
                }
            }

            // check to see if the name loosely maches something with a number at the end
            if (Regex.IsMatch(DisplayName, @"^.* \d+$"))
            {
                DisplayName = DisplayName.Substring(0, DisplayName.LastIndexOf(" "));
                SetNumberedDisplayName();
                return;
            }

            // Numbering starts at 2: a second "Battery" becomes "Battery 2", or "Battery 3" if
            // "Battery 2" is already taken, and so on until a free name is found.
            int nextIndex = 2;
            while (isDuplicateName)
            {
                isDuplicateName = false;

                var nextName = string.Format("{0} {1}", DisplayName, nextIndex);
                for (int i = 0; i < Parent.Nodes.Count; i++)
                {
                    var node = Parent.Nodes[i];
                    if (node.DisplayName == nextName)
                    {
                        isDuplicateName = true;
                        nextIndex++;
                        break;
                    }
                }

                if (!isDuplicateName)
                {
                    DisplayName = nextName;
                }
            }
        }

        /// <summary>
        /// Only unlinks the node from its parent; CyProfileExt.RefreshIncludedServices removes
        /// included-service IDs that GetNodeByID can no longer find.
        /// </summary>
        public void Delete()
        {
            if (Parent != null)
            {
                Parent.Nodes.Remove(this);
            }
        }

        /// <summary>
        /// The base version only passes the settings down to every child.
        /// </summary>
        public virtual void SynchronizeSecurityPermission(CyESecurityMode securityMode, CyESecurityLevel securityLevel)
        {
            for (int i = 0; i < Nodes.Count; i++)
            {
                Nodes[i].SynchronizeSecurityPermission(securityMode, securityLevel);
            }
        }

        /// <summary>
        /// Checks direct children only, not deeper descendants.
        /// </summary>
        public bool HasChild(string childStringID)
        {
            for (int i = 0; i < Nodes.Count; i++)
            {
                if (Nodes[i].StringID == childStringID)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Counts direct children with this StringID; deeper descendants are not included.
        /// </summary>
        public int ChildCount(string childStringID)
        {
            int count = 0;
            for (int i = 0; i < Nodes.Count; i++)
            {
                if (Nodes[i].StringID == childStringID)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Returns DisplayName, so it shows the numbered or fallback name.
        /// </summary>
        public override string ToString()
        {
            return DisplayName;
        }

        #endregion public Methods
    }
}
