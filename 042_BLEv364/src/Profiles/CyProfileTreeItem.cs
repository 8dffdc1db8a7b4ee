/*
 * Base node of the profile tree; profiles, roles, services, characteristics and descriptors all
 * derive from it and are serialized to XML through the Nodes list. The parent link and the
 * base-object dictionary are not stored. After loading, PostDeserialization must therefore rebuild
 * parents first, then base objects, IDs, numbered names and dynamic settings, in that order. IDs
 * come from the root CyProfileExt's counter, which is why a node needs its parent chain before
 * AssignID runs. UUIDs are stored in the form returned by ConvertUuidStrTo128bitFormat and cut
 * back to the remembered length on read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Text.RegularExpressions;
using BLE_v3_64.API_Generation;

namespace BLE_v3_64.Profiles
{
    [Serializable]
    [XmlInclude(typeof(CyProfileExt))]
    [XmlInclude(typeof(CyProfileRoleExt))]
    [XmlInclude(typeof(CyServiceExt))]
    [XmlInclude(typeof(CyCharacteristicExt))]
    [XmlInclude(typeof(CyDescriptorExt))]
    public class CyProfileTreeItem : ICloneable
    {
        #region PUBLIC_FIELDS

        /// <summary>
        /// Taken from the root profile's GetNextID; stays 0 when there is no CyProfileExt root.
        /// </summary>
        private int m_id;

        /// <summary>
        /// An empty value makes the node fall back to Name for display.
        /// </summary>
        private string m_displayName;

        /// <summary>
        /// Reference to parent tree item
        /// </summary>
        private CyProfileTreeItem m_parent;

        private List<CyProfileTreeItem> m_nodes;

        protected String m_name;

        protected String m_stringID;

        protected String m_uuid;
        /// <summary>
        /// Length the UUID had when it was set; the UUID getter returns the stored form cut to this
        /// length.
        /// </summary>
        private CyEUuidLength m_uuidLength = CyEUuidLength.BIT_16;

        private CyGattDbInfo m_gattInfo;

        /// <summary>
        /// Definitions keyed by StringID, shared by the nodes of a tree and used to rebuild or
        /// reset nodes.
        /// </summary>
        protected Dictionary<string, ICyBaseBleObject> m_bleObjects;
        #endregion

        #region GETTERS_SETTERS

        [XmlAttribute("ID")]
        public int ID
        {
            get { return m_id; }
            set { m_id = value; }
        }

        [XmlAttribute("DisplayName")]
        public string DisplayName
        {
            get
            {
                if (string.IsNullOrEmpty(m_displayName))
                {
                    return this.Name;
                }
                else
                {
                    return m_displayName;
                }
            }
            set { m_displayName = value; }
        }

        /// <summary>
        /// Read-only from outside; set by the constructors and by AssignParents.
        /// </summary>
        [XmlIgnore]
        public CyProfileTreeItem Parent
        {
            get { return m_parent; }
        }

        /// <summary>
        /// Text comes from the global CyProfileData.BleObjects, not this node's m_bleObjects.
        /// Profiles and services use their first informative text, and characteristics and
        /// descriptors their single one, preferring Abstract over Summary. An empty or unknown
        /// StringID gives an empty string.
        /// </summary>
        [XmlIgnore]
        public string InfoText
        {
            get
            {
                string infoText = String.Empty;
                if (!String.IsNullOrEmpty(this.StringID))
                {
                    if (CyProfileData.BleObjects.ContainsKey(this.StringID))
                    {
                        ICyBaseBleObject baseObject = CyProfileData.BleObjects[this.StringID];
                        CyEBleOblectType objType = CyProfileData.GetBleObjectType(this.StringID);
                        CyInformativeText temp = null;
                        switch (objType)
                        {
                            case CyEBleOblectType.PROFILE:
                                var profileObj = (CyProfile)baseObject;
                                if (profileObj.InformativeText != null && profileObj.InformativeText.Length > 0)
                                {
                                    temp = profileObj.InformativeText[0];
                                }
                                break;
                            case CyEBleOblectType.SERVICE:
                                var serviceObj = (CyService)baseObject;
                                if (serviceObj.InformativeText != null && serviceObj.InformativeText.Length > 0)
                                {
                                    temp = serviceObj.InformativeText[0];
                                }
                                break;
                            case CyEBleOblectType.CHARACTERISTIC:
                                temp = ((CyCharacteristic)baseObject).InformativeText;
                                break;
                            case CyEBleOblectType.DESCRIPTOR:
                                temp = ((CyDescriptor)baseObject).InformativeText;
                                break;
                        }
                        if (temp != null)
                        {
                            infoText = temp.Abstract ?? temp.Summary;
                        }
                    }
                }
                return infoText;
            }
        }

        [XmlElement(typeof(CyProfileExt))]
        [XmlElement(typeof(CyProfileRoleExt))]
        [XmlElement(typeof(CyServiceExt))]
        [XmlElement(typeof(CyCharacteristicExt))]
        [XmlElement(typeof(CyDescriptorExt))]
        public List<CyProfileTreeItem> Nodes
        {
            get { return this.m_nodes; }
            set { this.m_nodes = value; }
        }

        [XmlAttribute("Name")]
        public virtual string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        [XmlAttribute("Type")]
        public virtual String StringID
        {
            get { return this.m_stringID; }
            set { this.m_stringID = value; }
        }

        /// <summary>
        /// Setting normalizes the value through SetUUID; reading returns the form matching the
        /// original length.
        /// </summary>
        [XmlAttribute("UUID")]
        public virtual String UUID
        {
            get { return GetUUID(m_uuidLength); }
            set { SetUUID(value); }
        }

        public CyEUuidLength UUIDLength
        {
            get { return m_uuidLength; }
        }

        [XmlIgnore]
        public CyGattDbInfo GattInfo
        {
            get { return this.m_gattInfo; }
            set { this.m_gattInfo = value; }
        }

        #endregion

        #region PUBLIC_METHODS

        /// <summary>
        /// Default Constructor of CyProfileTreeItem
        /// </summary>
        public CyProfileTreeItem()
        {
            // Used by XML deserialization; parent, base objects and ID are set later by
            // PostDeserialization.
            GattInfo = new CyGattDbInfo();
        }

        /// <summary>
        /// Constructor of CyProfileTreeItem
        /// </summary>
        public CyProfileTreeItem(Dictionary<string, ICyBaseBleObject> bleObjects, CyProfileTreeItem parent)
        {
            this.m_bleObjects = bleObjects;
            this.m_nodes = new List<CyProfileTreeItem>();
            this.m_parent = parent;
            this.GattInfo = new CyGattDbInfo();
            // AssignID runs last because it walks up through the parent just set to reach the root
            // profile.
            AssignID();
        }

        /// <summary>
        /// Copy Constructor of CyProfileTreeItem
        /// </summary>
        /// <param name="copyNode"></param>
        public CyProfileTreeItem(CyProfileTreeItem copyNode)
            : this(copyNode.m_bleObjects, copyNode.Parent)
        {
            // The chained constructor gives the copy a new ID under the same parent. Children are
            // copied through their own Clone overrides, so their subclasses are kept.
            this.Name = copyNode.Name;
            this.DisplayName = copyNode.DisplayName;
            this.StringID = copyNode.StringID;
            this.UUID = copyNode.UUID;
            if (copyNode.GattInfo != null)
            {
                this.GattInfo = (CyGattDbInfo)copyNode.GattInfo.Clone();
            }
            for (int i = 0; i < copyNode.Nodes.Count; ++i)
            {
                Nodes.Add((CyProfileTreeItem)copyNode.Nodes[i].Clone());
            }
        }

        /// <summary>
        /// Null or empty input is stored as is and keeps the previous length. Otherwise the string
        /// is converted in place to 128-bit form and its original length is remembered.
        /// </summary>
        protected void SetUUID(string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                m_uuid = input;
            }
            else
            {
                m_uuidLength = CyProfileData.ConvertUuidStrTo128bitFormat(ref input);
                m_uuid = input;
            }
        }

        /// <summary>
        /// Only a 32-character stored value is shortened: 16-bit takes characters 4 to 7 and 32-bit
        /// the first 8, so "0000180D0000..." gives "180D" or "0000180D". Any other length is
        /// returned unchanged.
        /// </summary>
        public string GetUUID(CyEUuidLength length)
        {
            if (string.IsNullOrEmpty(m_uuid) || m_uuid.Length != 32)
            {
                return m_uuid;
            }
            string resUuid = m_uuid;
            switch (length)
            {
                case CyEUuidLength.BIT_16:
                    resUuid = resUuid.Substring(4, 4);
                    break;
                case CyEUuidLength.BIT_32:
                    resUuid = resUuid.Substring(0, 8);
                    break;
                case CyEUuidLength.BIT_128:
                default:
                    break;
            }
            return resUuid;
        }

        #region UPDATE_METHODS
        public virtual void PostDeserialization(Dictionary<string, ICyBaseBleObject> bleObjects)
        {
            // Parents must be set first, because ID assignment and name numbering walk up the tree
            // and descriptor settings read their parent characteristic.
            this.AssignParents();
            this.AssignBaseObject(bleObjects);
            this.ReassignID();
            this.SetNumberedDisplayName();
            this.ApplyDynamicSpecificSettings();
        }

        public void AssignParents()
        {
            for (int i = 0; i < this.Nodes.Count; ++i)
            {
                // m_parent is set directly because Parent has no setter.
                this.Nodes[i].m_parent = this;
                this.Nodes[i].AssignParents();
            }
        }
        public virtual void AssignBaseObject(Dictionary<string, ICyBaseBleObject> bleObjects)
        {
            this.m_bleObjects = bleObjects;
            for (int i = 0; i < this.Nodes.Count; ++i)
            {
                this.Nodes[i].AssignBaseObject(bleObjects);
            }
        }

        public virtual void ApplyDynamicSpecificSettings()
        {
            for (int i = 0; i < this.Nodes.Count; ++i)
            {
                this.Nodes[i].ApplyDynamicSpecificSettings();
            }
        }

        /// <summary>
        /// Each node in the subtree draws a new ID, parent before children.
        /// </summary>
        protected void ReassignID()
        {
            AssignID();
            for (int i = 0; i < this.Nodes.Count; ++i)
            {
                this.Nodes[i].ReassignID();
            }
        }

        /// <summary>
        /// Returns the largest ID in the subtree rooted at node, searched depth first.
        /// </summary>
        protected int GetMaxID(CyProfileTreeItem node)
        {
            int maxID = node.ID;
            for (int i = 0; i < node.Nodes.Count; ++i)
            {
                maxID = Math.Max(maxID, GetMaxID(node.Nodes[i]));
            }
            return maxID;
        }

        protected virtual void  ApplySpecificSettings()
        {
        }

        /// <summary>
        /// A profile draws from its own counter. Any other node asks its root, and keeps its
        /// current ID when the root is not a profile.
        /// </summary>
        public void AssignID()
        {
            if (this is CyProfileExt)
            {
                ID = ((CyProfileExt)this).GetNextID();
            }
            else
            {
                CyProfileTreeItem root = GetRootTreeItem();
                if (root != null && root is CyProfileExt)
                {
                    this.ID = ((CyProfileExt)root).GetNextID();
                }
            }
        }

        public CyProfileTreeItem GetRootTreeItem()
        {
            CyProfileTreeItem parent = this;
            while (parent.Parent != null)
            {
                parent = parent.Parent;
            }
            return parent;
        }

        /// <summary>
        /// Moves the node one place by removing and reinserting it, with the new index clamped so
        /// that moving the first node up or the last node down leaves it in place. With three
        /// nodes, moving index 2 down leaves Count at 2 after removal, and min(2, 3) puts it back
        /// at 2. Requires a parent.
        /// </summary>
        public void MoveNode(bool moveUp)
        {
            int numInParent = Parent.Nodes.IndexOf(this);
            Parent.Nodes.Remove(this);
            int newIndex = (moveUp == true)
                ? Math.Max(0, numInParent - 1)
                : Math.Min(Parent.Nodes.Count, numInParent + 1);

            Parent.Nodes.Insert(newIndex, this);
        }

        public virtual List<string> GetAllDeclaredChildren()
        {
            return new List<string>();
        }

        /// <summary>
        /// Depth-first pre-order search; returns the first node whose ID matches, or null.
        /// </summary>
        public CyProfileTreeItem GetNodeByID(int id)
        {
            if (this.ID == id)
            {
                return this;
            }
            for (int i = 0; i < Nodes.Count; ++i)
            {
                CyProfileTreeItem restNode = Nodes[i].GetNodeByID(id);
                if (restNode != null)
                {
                    return restNode;
                }
            }
            return null;
        }

        /// <summary>
        /// Base nodes have no defaults, so they return themselves.
        /// </summary>
        public virtual CyProfileTreeItem ResetToDefault()
        {
            return this;
        }

        /// <summary>
        /// Asks each ancestor in turn; a root that does not override this reports SERVER.
        /// </summary>
        public virtual CyEGattRole GetGattRoleType()
        {
            if (this.Parent != null)
            {
                return Parent.GetGattRoleType();
            }
            return CyEGattRole.SERVER;
        }

        /// <summary>
        /// Appends the lowest free number, starting at 2, when a sibling shows the same name. A
        /// name already ending in a space and digits is first cut back and the method restarts, so
        /// "Battery 3" becomes "Battery" and is renumbered only on a clash. With siblings "Battery"
        /// and "Battery 2", this node becomes "Battery 3". Nodes without a parent keep their name.
        /// </summary>
        protected void SetNumberedDisplayName()
        {
            if (Parent == null)
            {
                return;
            }
            bool haveSimilar = false;
            for (int i = 0; i < Parent.Nodes.Count; ++i)
            {
                if (Parent.Nodes[i].DisplayName == this.DisplayName && Parent.Nodes[i] != this)
                {
                    haveSimilar = true;
                    break;
                }
            }
            //reset numbering
            if (Regex.IsMatch(this.DisplayName, "^.* \\d+$"))
            {
                this.DisplayName = DisplayName.Substring(0, DisplayName.LastIndexOf(" "));
                SetNumberedDisplayName();
                return;
            }

            // Numbering starts at 2, leaving the first node with a given name unnumbered.
            int num = 2; //first name would be as default
            while (haveSimilar)
            {
                haveSimilar = false;
                string newName = String.Format("{0} {1}", this.DisplayName, num);
                for (int i = 0; i < Parent.Nodes.Count; ++i)
                {
                    if (Parent.Nodes[i].DisplayName == newName)
                    {
                        haveSimilar = true;
                        num++;
                        break;
                    }
                }
                if (!haveSimilar)
                {
                    this.DisplayName = newName;
                }
            }
        }

        /// <summary>
        /// Only detaches this node from its parent's list; its own Parent link stays set.
        /// </summary>
        public void Delete()
        {
            if (Parent != null)
            {
                Parent.Nodes.Remove(this);
            }
        }

        /// <summary>
        /// Pushes the security settings down to every child; descriptors override this to act on
        /// their own permission instead.
        /// </summary>
        public virtual void SynchronizeSecurityPermission(CyESecurityMode securityMode, CyESecurityLevel securityLevel)
        {
            for (int i = 0; i < Nodes.Count; ++i)
            {
                Nodes[i].SynchronizeSecurityPermission(securityMode, securityLevel);
            }
        }

        #endregion

        /// <summary>
        /// Checks direct children only, by StringID.
        /// </summary>
        public bool HasChild(string childStringID)
        {
            for (int i = 0; i < this.Nodes.Count; ++i)
            {
                if (this.Nodes[i].StringID == childStringID)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Counts only direct children with the given StringID.
        /// </summary>
        public int ChildCount(string childStringID)
        {
            int res = 0;
            for (int i = 0; i < this.Nodes.Count; ++i)
            {
                if (this.Nodes[i].StringID == childStringID)
                {
                    ++res;
                }
            }
            return res;
        }
        #region OVERRIDED_BASE_METHODS
        public override string ToString()
        {
            return DisplayName;
        }

        #endregion
        #endregion

        #region ICLONABLE
        /// <summary>
        /// Subclasses override this to call their own copy constructors; this version copies only
        /// base state.
        /// </summary>
        public virtual object Clone()
        {
            return new CyProfileTreeItem(this);
        }
        #endregion
    }
}
