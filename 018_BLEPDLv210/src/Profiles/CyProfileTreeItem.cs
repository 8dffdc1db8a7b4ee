/*
 * Serves as the base node of the profile tree for profile, role, service, characteristic and
 * descriptor nodes. It keeps the child list, parent link, ID, names, UUID and GATT database info,
 * and its XML attributes let XmlSerializer write and read the tree. Parent links are not
 * serialized, so after loading PostDeserialization must rebuild them before IDs are assigned.
 * AssignID reaches the profile's counter only by walking Parent up to the root. Most operations
 * recurse over Nodes, and derived nodes override role lookup, reset, settings and cloning.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using NorleNo.Extensions.Common;
using BLE_PDL_v2_10.API_Generation;

namespace BLE_PDL_v2_10.Profiles
{
    [System.Serializable]
    [XmlInclude(typeof(CyDescriptorExt))]
    [XmlInclude(typeof(CyServiceExt))]
    [XmlInclude(typeof(CyProfileExt))]
    [XmlInclude(typeof(CyProfileRoleExt))]
    [XmlInclude(typeof(CyCharacteristicExt))]
    public class CyProfileTreeItem : ICloneable
    {
        private int m_id;
        [XmlAttribute("ID")]
        public int ID
        {
            get { return m_id; }
            set { m_id = value; }
        }

        private string m_displayName;
        [XmlAttribute("DisplayName")]
        public string DisplayName
        {
            get 
            {
                // A null or empty stored name falls back to Name. Setting the property stores the
                // value exactly as given.
                if (String.IsNullOrEmpty(m_displayName))
                    return Name;

                return m_displayName;
            }
            set { m_displayName = value; }
        }

        /// <summary>
        /// Marked XmlIgnore and has no setter; only the constructors and AssignParents set it.
        /// </summary>
        private CyProfileTreeItem m_parent;
        [XmlIgnore]
        public CyProfileTreeItem Parent
        {
            get { return m_parent; }
        }

        /// <summary>
        /// Not serialized; AssignBaseObject fills it after loading.
        /// </summary>
        protected Dictionary<string, ICyBaseBleObject> m_bleObjects;

        [XmlIgnore]
        public string InfoText
        {
            get
            {
                // Looks StringID up in the static CyProfileData.BleObjects, not in this node's
                // table. Profiles and services use their first informative text, characteristics
                // and descriptors use their single one, and Abstract is preferred over Summary. A
                // null or empty ID, or one not in the table, gives an empty string.
                string info = string.Empty;
                if (string.IsNullOrEmpty(StringID))
                    return info;
                else
                {
                    if (CyProfileData.BleObjects.ContainsKey(StringID))
                    {
                        ICyBaseBleObject obj = CyProfileData.BleObjects[StringID];
                        CyEBleOblectType type = CyProfileData.GetBleObjectType(StringID);
                        CyInformativeText text = null;
                        switch (type)
                        {
                            case CyEBleOblectType.PROFILE:
                                CyProfile profile = (CyProfile)obj;
                                if (profile.InformativeText != null && profile.InformativeText.Length > 0)
                                    text = profile.InformativeText[0];
                                break;
                            case CyEBleOblectType.SERVICE:
                                CyService service = (CyService)obj;
                                if (service.InformativeText != null && service.InformativeText.Length > 0)
                                    text = service.InformativeText[0];
                                break;
                            case CyEBleOblectType.CHARACTERISTIC:
                                CyCharacteristic charc = (CyCharacteristic)obj;
                                text = charc.InformativeText;
                                break;
                            case CyEBleOblectType.DESCRIPTOR:
                                CyDescriptor desc = (CyDescriptor)obj;
                                text = desc.InformativeText;
                                break;
                        }
                        if (text != null)
                            info = text.Abstract ?? text.Summary;
                    }
                }
                return info;
            }
        }

        private List<CyProfileTreeItem> m_nodes;
        /// <summary>
        /// One XmlElement per node type lets each child be written with its type's element and read
        /// back as that type.
        /// </summary>
        [XmlElement(typeof(CyProfileExt))]
        [XmlElement(typeof(CyProfileRoleExt))]
        [XmlElement(typeof(CyServiceExt))]
        [XmlElement(typeof(CyCharacteristicExt))]
        [XmlElement(typeof(CyDescriptorExt))]
        public List<CyProfileTreeItem> Nodes
        {
            get { return m_nodes; }
            set { m_nodes = value; }
        }

        /// <summary>
        /// Defaults to 16-bit. Only SetUUID with a non-empty value changes it, and the UUID getter
        /// shortens the stored value according to it.
        /// </summary>
        private CyEUuidLength m_uuidLength = CyEUuidLength.BIT_16;
        protected string m_name;
        [XmlAttribute("Name")]
        public virtual string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        protected string m_stringID;
        [XmlAttribute("Type")]
        public virtual string StringID
        {
            get { return m_stringID; }
            set { m_stringID = value; }
        }
        protected string m_uuid;
        [XmlAttribute("UUID")]
        public virtual string UUID
        {
            get { return GetUUID(m_uuidLength); }
            set { SetUUID(value); }
        }

        public CyEUuidLength UUIDLength
        {
            get { return m_uuidLength; }
        }

        private CyGattDbInfo m_gattInfo;
        [XmlIgnore]
        public CyGattDbInfo GattInfo
        {
            get { return m_gattInfo; }
            set { m_gattInfo = value; }
        }

        /// <summary>
        /// Leaves Nodes, Parent and the object table unset and assigns no ID, so a node built this
        /// way needs PostDeserialization before tree operations that read Nodes.
        /// </summary>
        public CyProfileTreeItem()
        {
            GattInfo = new CyGattDbInfo();
        }

        /// <summary>
        /// Parent is set before AssignID so that the new node can reach the root profile's counter.
        /// With a null parent, only a CyProfileExt gets an ID.
        /// </summary>
        public CyProfileTreeItem(Dictionary<string, ICyBaseBleObject> bleObjects, CyProfileTreeItem parent)
        {
            m_bleObjects = bleObjects;
            Nodes = new List<CyProfileTreeItem>();
            m_parent = parent;
            GattInfo = new CyGattDbInfo();
            AssignID();
        }

        /// <summary>
        /// Copies names, type, UUID and GATT info, then clones every child through its own Clone.
        /// The copy takes the source's parent but is not added to that parent's Nodes. Its ID comes
        /// from AssignID in the chained constructor, not from the source.
        /// </summary>
        public CyProfileTreeItem(CyProfileTreeItem copyNode)
            : this(copyNode.m_bleObjects, copyNode.Parent)
        {
            Name = copyNode.Name;
            // Reading DisplayName may return Name, so a copy of an unnamed node stores Name as its
            // display name.
            DisplayName = copyNode.DisplayName;
            StringID = copyNode.StringID;
            UUID = copyNode.UUID;
            if (copyNode.GattInfo != null)
                GattInfo = (CyGattDbInfo)copyNode.GattInfo.Clone();
            for (int i = 0; i < copyNode.Nodes.Count; i++)
            {
                Nodes.Add((CyProfileTreeItem)copyNode.Nodes[i].Clone());
            }
        }

        protected void SetUUID(string input)
        {
            // Null or empty input is stored as is and keeps the current length. Any other input is
            // passed by ref to the conversion helper, and both its rewritten string and returned
            // length are kept.
            if (String.IsNullOrEmpty(input))
            {
                m_uuid = input;
                return;
            }
            m_uuidLength = CyProfileData.ConvertUuidStrTo128bitFormat(ref input);
            m_uuid = input;
        }

        public string GetUUID(CyEUuidLength length)
        {
            // Only a 32-character value is shortened: BIT_16 takes characters 4 to 7, BIT_32 takes
            // characters 0 to 7, and any other length returns all 32. Example: "AAAABBBB" followed
            // by 24 more characters gives "BBBB" for 16-bit and "AAAABBBB" for 32-bit. Null, empty
            // and other stored lengths come back unchanged.
            if (String.IsNullOrEmpty(m_uuid) || m_uuid.Length != 32)
                return m_uuid;

            string returnUuid = m_uuid;
            switch (length)
            {
                case CyEUuidLength.BIT_16:
                    returnUuid = returnUuid.Substring(4, 4);
                    break;
                case CyEUuidLength.BIT_32:
                    returnUuid = returnUuid.Substring(0, 8);
                    break;
            }
            return returnUuid;
        }

        public virtual void PostDeserialization(Dictionary<string, ICyBaseBleObject> bleObjects)
        {
            // Parents come before IDs because AssignID walks Parent up to the root, and before
            // display names because numbering compares against siblings.
            AssignParents();
            AssignBaseObject(bleObjects);
            ReassignID();
            SetNumberedDisplayName();
            ApplyDynamicSpecificSettings();
        }

        public void AssignParents()
        {
            // Sets each child's parent to this node and recurses, depth-first.
            for (int i = 0; i < Nodes.Count; i++)
            {
                Nodes[i].m_parent = this;
                Nodes[i].AssignParents();
            }
        }

        public virtual void AssignBaseObject(Dictionary<string, ICyBaseBleObject> bleObjects)
        {
            m_bleObjects = bleObjects;
            for (int i = 0; i < Nodes.Count; i++)
            {
                Nodes[i].AssignBaseObject(bleObjects);
            }
        }

        public virtual void ApplyDynamicSpecificSettings()
        {
            for (int i = 0; i < Nodes.Count; i++)
            {
                Nodes[i].ApplyDynamicSpecificSettings();
            }
        }

        protected void ReassignID()
        {
            // Works in pre-order: this node takes the next ID before its children, so a parent's
            // new ID is smaller than those of its descendants.
            AssignID();
            for (int i = 0; i < Nodes.Count; i++)
            {
                Nodes[i].ReassignID();
            }
        }

        protected void ReassignZeroID()
        {
            // Keeps nonzero IDs and gives each node with ID 0 the next counter value, in
            // pre-order.
            if (ID == 0)
                AssignID();

            for (int i = 0; i < Nodes.Count; i++)
            {
                Nodes[i].ReassignZeroID();
            }
        }

        protected int GetMaxID(CyProfileTreeItem node)
        {
            // Returns the largest ID in the subtree rooted at node, counting node itself.
            int maxID = node.ID;
            for (int i = 0; i < node.Nodes.Count; i++)
            {
                maxID = Math.Max(maxID, GetMaxID(node.Nodes[i]));
            }
            return maxID;
        }

        protected virtual void ApplySpecificSettings()
        { }

        /// <summary>
        /// CyProfileExt counter generator requires valid parents to all nodes
        /// See GetNextID()
        /// </summary>
        public void AssignID()
        {
            if (this is CyProfileExt)
            {
                ID = ((CyProfileExt)this).GetNextID();
            }
            else
            {
                // A node whose root is not a CyProfileExt, such as one whose parents are not yet
                // linked, keeps its current ID.
                CyProfileTreeItem rootTreeItem = GetRootTreeItem();
                if (rootTreeItem != null && rootTreeItem is CyProfileExt)
                {
                    ID = ((CyProfileExt)rootTreeItem).GetNextID();
                }
            }
        }

        public CyProfileTreeItem GetRootTreeItem()
        {
            // Follows Parent links to the top; a node with no parent is its own root.
            CyProfileTreeItem item = this;
            while (item.Parent != null)
            {
                item = item.Parent;
            }
            return item;
        }

        public void MoveNode(bool moveUp)
        {
            //find the index of the desired node and remove it
            int indexOfNode = Parent.Nodes.IndexOf(this);
            // Requires a parent. Example: with siblings [A, B, C], moving B down removes it from
            // index 1, leaving [A, C], and inserts it at min(2, 2), giving [A, C, B]. Moving A up
            // clamps to index 0 and leaves the order unchanged.
            Parent.Nodes.Remove(this);

            //The new location for the node either one position closer to the start of the list, or 
            //one position closer towards to the end
            //The end of the list/ start of the list are confirmed not be violated by the GUI buttons
            int insertedNodeLocation = (moveUp) ? Math.Max(0, indexOfNode - 1) : Math.Min(Parent.Nodes.Count, indexOfNode + 1);
            Parent.Nodes.Insert(insertedNodeLocation, this);
        }


        /// <summary>
        /// Override to return valid list
        /// </summary>
        /// <returns></returns>
        public virtual List<string> GetAllDeclaredChildren()
        {
            return new List<string>();
        }

        /// <summary>
        /// This searches the tree for the node with an ID that matches the
        /// function input returns null if none found
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public CyProfileTreeItem GetNodeByID(int id)
        {
            //check if we found it first, return it
            if (ID == id)
            {
                return this;
            }

            //iterate through the tree under this node looking for the target ID
            for (int i = 0; i < Nodes.Count; i++)
            {
                // Searches depth-first in pre-order, so if IDs repeat, the first match in tree
                // order wins.
                CyProfileTreeItem returnedNode = Nodes[i].GetNodeByID(id);
                if (returnedNode != null)
                {
                    return returnedNode;
                }
            }

            return null;
        }

        /// <summary>
        /// Override to return valid profile tree item copy
        /// </summary>
        /// <returns></returns>
        public virtual CyProfileTreeItem ResetToDefault()
        {
            // The base version returns this same node rather than a new default.
            return this;
        }

        public virtual CyEGattRole GetGattRoleType()
        {
            // A non-root node takes its role from the nearest ancestor that overrides this method;
            // a parentless node reports SERVER.
            if (Parent != null)
                return Parent.GetGattRoleType();
            else
                return CyEGattRole.SERVER;
        }

        /// <summary>
        /// Makes DisplayName unique among siblings by appending the smallest free number from 2
        /// upward. A name ending in a space and digits is stripped first and checked again, even if
        /// no sibling shares it, so "Heart Rate 5" becomes "Heart Rate". Example: with siblings
        /// "Heart Rate" and "Heart Rate 2", this node's "Heart Rate" becomes "Heart Rate 3".
        /// </summary>
        protected void SetNumberedDisplayName()
        {
            if (Parent == null) { return; }

            bool name_exist = false;
            int i;
            for (i = 0; i < Parent.Nodes.Count; i++)
            {
                if (Parent.Nodes[i].DisplayName == DisplayName && Parent.Nodes[i] != this)
                {
                    name_exist = true;
                    break;
                }
            }
            // Remove number at end of DisplayName
            if (Regex.IsMatch(DisplayName, "^.* \\d+$"))
            {
                // The duplicate flag found above is dropped here, and the recursive call checks
                // again with the shorter name.
                DisplayName = DisplayName.Substring(0, DisplayName.LastIndexOf(" "));
                SetNumberedDisplayName(); // Reevaluate DisplayName
                return;
            }

            int n = 2;
            while (name_exist)
            {
                name_exist = false;
                string newName = string.Format("{0} {1}", DisplayName, n);
                for (int j = 0; j < Parent.Nodes.Count; j++)
                {
                    if (Parent.Nodes[j].DisplayName == newName)
                    {
                        name_exist = true;
                        n++;
                        break;
                    }
                }
                if (!name_exist)
                    DisplayName = newName;
            }
        }

        public void Delete()
        {
            if (Parent != null)
            {
                // Removes this node from its parent's list; a root node is left as is.
                Parent.Nodes.Remove(this);
            }
        }

        public virtual void SynchronizeSecurityPermission(CyESecurityMode securityMode, CyESecurityLevel securityLevel)
        {
            // The base version only forwards the mode and level to each child.
            for (int i = 0; i < Nodes.Count; i++)
            {
                Nodes[i].SynchronizeSecurityPermission(securityMode, securityLevel);
            }
        }

        public bool HasChild(string childStringID)
        {
            // Checks direct children only, matching on StringID.
            for (int i = 0; i < Nodes.Count; i++)
            {
                if (Nodes[i].StringID == childStringID)
                {
                    return true;
                }
            }
            return false;
        }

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

        public override string ToString()
        {
            // String conversion yields DisplayName, which falls back to Name.
            return DisplayName;
        }

        #region ICloneable Members

        public virtual object Clone()
        {
            // Deep copy of this node and its children through the copy constructor; derived types
            // override this so the copy keeps their own type.
            return new CyProfileTreeItem(this);
        }

        #endregion
    }
}
