/*
 * Hosts the profile editor tab: a TreeView of profile, roles, services, characteristics and
 * descriptors built from m_parameters.BleConfiguration.Profile. Toolbar and context-menu commands
 * add, delete, move, rename, copy, paste, reset, load and save items. Edits usually change the
 * profile model first and then mirror the change in the tree, whose node Tag holds the model item
 * and whose Level (0–4) equals the CyETreeLevel value. Most edits end with
 * m_parameters.OnHandleChanged and SaveProfilesConfig. Service-level changes also pass through
 * OnServiceListChanged. Selecting a node rebuilds the Add menus, the header and the right-side
 * viewers, whose events feed edits back into the model.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Common;
using BLE_v3_10.Profiles;
using BLE_v3_10.Controls;
using BLE_v3_10.Dlg;
using System.Collections.Specialized;

namespace BLE_v3_10.Tabs
{
    /// <summary>
    /// Editing tab bound to a CyParameters instance. The parameterless constructor only builds the
    /// controls. The other constructor also registers the tab with the parameters and subscribes to
    /// the viewer and editor events.
    /// </summary>
    public class CyProfilesTab : CyEditingWrapperControl
    {
        #region Constants

        /// <summary>
        /// Indexes into imageList, whose slots 0–13 are keyed in InitializeComponent. Plain nodes
        /// use their tree level (0–4) directly as the index, so these constants and the image
        /// stream order must stay in step.
        /// </summary>
        private const int OPTIONAL_SERVICE_IMAGE_INDEX = 5;
        private const int OPTIONAL_CHARACTERISTIC_IMAGE_INDEX = 6;
        private const int OPTIONAL_DESCRIPTOR_IMAGE_INDEX = 7;
        private const int PRIMARY_SERVICE_INCLUDE_IMAGE_INDEX = 8;
        private const int OPTIONAL_SERVICE_INCLUDE_IMAGE_INDEX = 9;
        private const int MANDATORY_CHARACTERISTIC_ERROR_IMAGE_INDEX = 10;
        private const int OPTIONAL_CHARACTERISTIC_ERROR_IMAGE_INDEX = 11;
        private const int MANDATORY_DESCRIPTOR_ERROR_IMAGE_INDEX = 12;
        private const int OPTIONAL_DESCRIPTOR_ERROR_IMAGE_INDEX = 13;
        /// <summary>
        /// Tags for Add-menu entries that are not BLE object IDs. They start with $, unlike the
        /// dotted org.bluetooth IDs used as other tags, and menuItemAdd_Click switches on them
        /// before treating a tag as an object ID.
        /// </summary>
        private const string ADD_ALL_SERVICES_KEY = "$All";
        private const string ADD_FROM_FILE_KEY = "$FromFile";
        private const string ADD_SEPARATOR_KEY = "$Separator";
        /// <summary>
        /// Clipboard format name shared by CopyNode and PasteNode. The whole CyProfileTreeItem is
        /// stored under it, so paste only picks up data stored under this same name.
        /// </summary>
        private const string BLE_CLIPBOARD_FORMAT = "BELMERIX";

        #endregion

        #region Private instance fields

        /// <summary>
        /// Node under the pointer at the last mouse press, set by m_tree_MouseDown.
        /// m_contextMenuTree_Opening selects it, or cancels the menu when it is null.
        /// </summary>
        TreeNode m_mouseSelectedNode;

        #endregion

        #region Constructors

        /// <summary>
        /// Builds the controls only. It does not link to parameters or subscribe to viewer events,
        /// so the editing commands rely on the other constructor.
        /// </summary>
        public CyProfilesTab()
        {
            InitializeComponent();
        }
        public CyProfilesTab(CyParameters parameters)
            : base(parameters)
        {
            InitializeComponent();

            // Registers this tab with the shared parameters, so code holding m_parameters can
            // reach it.
            m_parameters.ProfilesTab = this;
            // Most handlers wired here act only while m_parameters.GlobalEditMode is set; the
            // service viewer's handler does not check that flag.
            m_characteristicViewer.DataChanged += new EventHandler(m_characteristicViewer_DataChanged);
            m_characteristicViewer.DeviceNameChanged += new EventHandler(m_characteristicViewer_DeviceNameChanged);
            m_characteristicViewer.AppearanceChanged += new EventHandler(m_characteristicViewer_AppearanceChanged);
            m_characteristicViewer.ReportUpdateRequested += new EventHandler(m_characteristicViewer_ReportUpdateRequested);
            m_characteristicViewer.CharPropertyChanged += new EventHandler(m_characteristicViewer_CharPropertyChanged);
            m_uuidEditor.DataChanged += new EventHandler(m_uuidEditor_DataChanged);
            m_serviceViewer.IncludedServicesChanged += new EventHandler(m_serviceViewer_IncludedServicesChanged);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Caption of this tab, as requested by the base editing wrapper.
        /// </summary>
        public override string TabName
        {
            get { return "Profile"; }
        }

        /// <summary>
        /// Full refresh from the model. BuildTree must run first, because the toolbar and header
        /// read m_tree.SelectedNode, which BuildTree resets to the root.
        /// </summary>
        public void UpdateUI()
        {
            //Rebuild tree-view
            BuildTree();

            //Refresh toolbar and context menu
            UpdateToolbarMenu();

            //Refresh header panel
            UpdateHeaderPanel();
        }

        #endregion

        #region Private Methods

        #region Tree building methods

        /// <summary>
        /// Discards all tree nodes and rebuilds the hierarchy recursively from the current profile,
        /// then expands everything. Selecting the root at the end raises AfterSelect, which
        /// refreshes the menus and viewers for it.
        /// </summary>
        void BuildTree()
        {
            m_tree.Nodes.Clear();

            CyProfileExt profile = m_parameters.BleConfiguration.Profile;
            // A null parent with index -1 appends the profile as the single root at level 0.
            AddTreeNode(null, -1, profile, true);
            m_tree.ExpandAll();

            // Select the first node always
            if (m_tree.Nodes.Count > 0)
                m_tree.SelectedNode = m_tree.Nodes[0];
        }

        /// <summary>
        /// Creates a tree node for obj and, recursively, for all its descendants, and returns the
        /// top node. An insertIndex inside 0..Count-1 inserts at that position; any other value,
        /// such as -1, appends. The node key is the item ID as text, the label is DisplayName, and
        /// Tag holds the model item that the rest of the tab casts back.
        /// </summary>
        TreeNode AddTreeNode(TreeNode parentNode, int insertIndex, CyProfileTreeItem obj, bool active)
        {
            // Depth counts from 0 at the root and matches CyETreeLevel. For example, a child of a
            // service node (level 2) gets level 3.
            int level = (parentNode == null) ? 0 : parentNode.Level + 1;
            TreeNodeCollection nodeCollection = (parentNode == null) ? m_tree.Nodes : parentNode.Nodes;

            TreeNode addedNode = (insertIndex >= 0 && insertIndex < nodeCollection.Count) ?
                            nodeCollection.Insert(insertIndex, obj.ID.ToString(), obj.DisplayName) :
                            nodeCollection.Add(obj.ID.ToString(), obj.DisplayName);
            addedNode.Tag = obj;
            // The icon is chosen before children are added, from the computed level and the item's
            // own state.
            addedNode.ImageIndex = GetNodeImageIndex(level, obj);
            // The selected image is set to the same index, so the icon does not switch to the
            // tree's default selected image when the node is clicked.
            addedNode.SelectedImageIndex = addedNode.ImageIndex;
            // Every AddTreeNode call in this tab passes true, so nodes get the tree's normal text
            // colour.
            SetNodeActive(addedNode, active);

            //Recursive calls to add descendants to the added node
            for (int i = 0; i < obj.Nodes.Count; i++)
                AddTreeNode(addedNode, -1, obj.Nodes[i], true);

            return addedNode;
        }

        /// <summary>
        /// Picks the imageList slot for a node. The default is the level itself, so profile is 0,
        /// role 1, a mandatory service without includes 2, and an error-free mandatory
        /// characteristic or descriptor 3 or 4. Services switch on their included services and
        /// requirement. Characteristics and descriptors switch on requirement and on the
        /// ValidateFields error count. Example: an optional descriptor at level 4 with one error
        /// returns OPTIONAL_DESCRIPTOR_ERROR_IMAGE_INDEX (13).
        /// </summary>
        private static int GetNodeImageIndex(int level, CyProfileTreeItem obj)
        {
            int nodeImageIndex = level;

            if (obj is CyServiceExt)
            {
                //If service profile contain included services we must show the icons with sub-services.
                bool isMandatoryService = ((CyServiceExt)obj).GetRequirement() == CyERequirement.Mandatory;
                // A null IncludedServices list is treated the same as an empty one.
                bool containIncludedService = ((CyServiceExt)obj).IncludedServices != null &&
                                               ((CyServiceExt)obj).IncludedServices.Count > 0;

                if (containIncludedService)
                {
                    //If the service contain included services most see the appropriate icon for primary or secondary service.
                    nodeImageIndex = isMandatoryService ? PRIMARY_SERVICE_INCLUDE_IMAGE_INDEX : OPTIONAL_SERVICE_INCLUDE_IMAGE_INDEX;
                }
                else if (!isMandatoryService)
                {
                    //An optional service without included services gets the optional service icon
                    nodeImageIndex = OPTIONAL_SERVICE_IMAGE_INDEX;
                }
            }
            else if (obj is CyBaseCharDescExt)
            {
                // ValidateFields runs on every call, so each icon refresh re-validates every
                // characteristic and descriptor it visits.
                CyBaseCharDescExt charDescExt = obj as CyBaseCharDescExt;
                List<CyCustErr> nodeErrors = charDescExt.ValidateFields();

                // With no errors, a mandatory characteristic or descriptor keeps the level-based
                // index.
                if (charDescExt.GetRequirement() == CyERequirement.Mandatory)
                {
                    if (nodeErrors.Count > 0)
                        nodeImageIndex = ((obj as CyCharacteristicExt != null) ? MANDATORY_CHARACTERISTIC_ERROR_IMAGE_INDEX : MANDATORY_DESCRIPTOR_ERROR_IMAGE_INDEX);
                }
                else
                {
                    // Characteristics and descriptors share CyBaseCharDescExt, so the ternaries
                    // use a type test to tell them apart.
                    if (nodeErrors.Count > 0)
                        nodeImageIndex = ((obj as CyCharacteristicExt != null) ? OPTIONAL_CHARACTERISTIC_ERROR_IMAGE_INDEX : OPTIONAL_DESCRIPTOR_ERROR_IMAGE_INDEX);
                    else
                        nodeImageIndex = ((obj as CyCharacteristicExt != null) ? OPTIONAL_CHARACTERISTIC_IMAGE_INDEX : OPTIONAL_DESCRIPTOR_IMAGE_INDEX);
                }
            }

            return nodeImageIndex;
        }

        /// <summary>
        /// Inactive nodes are drawn in the system gray text colour; active nodes use the tree's own
        /// ForeColor.
        /// </summary>
        private void SetNodeActive(TreeNode node, bool active)
        {
            node.ForeColor = (active) ? m_tree.ForeColor : SystemColors.GrayText;
        }
        #endregion

        /// <summary>
        /// Rebuilds the toolbar Add drop-down for the selected node, then mirrors it into the
        /// context menu. Profile and descriptor nodes cannot have children, so their button gets no
        /// entries and stays disabled. For other levels, entries come from the known BLE objects of
        /// the child type, narrowed by custom mode and node level.
        /// </summary>
        void UpdateAddBtn()
        {
            // With nothing selected, both Add buttons are disabled and the method returns before
            // the existing drop-down items are touched.
            if (m_tree.SelectedNode == null)
            {
                m_toolBtnAdd.Enabled = false;
                m_contextBtnAdd.Enabled = false;
                return;
            }

            // Custom services can be added only to profile in custom mode 
            bool customMode = m_parameters.BleConfiguration.IsCustomMode;

            // A selected custom object also counts as custom mode, even when the configuration
            // itself is not in custom mode.
            if (m_tree.SelectedNode.Tag != null)
                customMode |= CyProfileData.IsCustomBleObject((CyProfileTreeItem)m_tree.SelectedNode.Tag);

            // Casting Level works because tree depth and CyETreeLevel use the same 0–4 numbering.
            CyETreeLevel nodeLevel = (CyETreeLevel)m_tree.SelectedNode.Level;
            bool element_can_have_children = (nodeLevel != CyETreeLevel.TREE_LEVEL_PROFILE && nodeLevel != CyETreeLevel.TREE_LEVEL_DESCRIPTOR);

            // Handlers are detached before Clear, so the discarded items no longer reference
            // menuItemAdd_Click on this tab.
            UnsubscribeAddMenuFromEvents(m_toolBtnAdd.DropDownItems);
            m_toolBtnAdd.DropDownItems.Clear();

            if (element_can_have_children)
            {
                CyEBleOblectType typeToAdd = GetBleTypeToAddByNodeLevel(nodeLevel);
                // Starts from every known object ID of the child type. The list is converted to an
                // OrderedDictionary so entries can be removed, added and looked up by key below.
                OrderedDictionary bleObjList = CyUtils.ConvertDictionaryToOrderedDict(m_parameters.ProfileData.GetBleObjectsIDList(typeToAdd));

                #region Add custom services

                // Add custom services when in custom mode
                if (customMode && nodeLevel == CyETreeLevel.TREE_LEVEL_SERVICE)
                {
                    // In custom mode at service level, the menu lists each known service except
                    // the custom one as a submenu. Each submenu holds that service's default
                    // characteristic IDs, and picking one adds that characteristic to the selected
                    // service.
                    OrderedDictionary serviceList = CyUtils.ConvertDictionaryToOrderedDict(m_parameters.ProfileData.GetBleObjectsIDList(CyEBleOblectType.SERVICE));
                    foreach (DictionaryEntry service in serviceList)
                    {
                        // The custom service is skipped; the single Custom Characteristic entry
                        // added after the loop covers it.
                        if (service.Key.ToString() == "org.bluetooth.service.custom")
                            continue;
                        // The submenu parent carries the service ID as Tag but no Click handler,
                        // so only its characteristic children add nodes.
                        ToolStripMenuItem serviceMenuItem = new ToolStripMenuItem(service.Value.ToString());
                        serviceMenuItem.Tag = service.Key;
                        m_toolBtnAdd.DropDownItems.Add(serviceMenuItem);

                        // The cast expects each listed service ID to be present in
                        // CyProfileData.BleObjects as a CyService.
                        List<string> mandatoryDefaultCharacteristics = CyServiceExt.GetDefaultCharacteristicsID((CyService)CyProfileData.BleObjects[service.Key.ToString()]);

                        for (int i = 0; i < mandatoryDefaultCharacteristics.Count; i++)
                        {
                            CyCharacteristic defaultChar = (CyCharacteristic)CyProfileData.BleObjects[mandatoryDefaultCharacteristics[i]];
                            ToolStripItem charMenuItem = serviceMenuItem.DropDownItems.Add(defaultChar.name);
                            charMenuItem.Tag = mandatoryDefaultCharacteristics[i];
                            charMenuItem.Click += new EventHandler(menuItemAdd_Click);
                        }
                    }

                    // Add "Custom Characteristic" only
                    m_toolBtnAdd.DropDownItems.Add("-");
                    // The cast throws if the custom characteristic entry is missing;
                    // UpdateToolbarMenu catches such exceptions.
                    CyCharacteristic customChar = (CyCharacteristic)CyProfileData.BleObjects["org.bluetooth.characteristic.custom"];
                    ToolStripItem customCharMenuItem = m_toolBtnAdd.DropDownItems.Add(customChar.name);
                    customCharMenuItem.Tag = "org.bluetooth.characteristic.custom";
                    customCharMenuItem.Click += new EventHandler(menuItemAdd_Click);
                }
                else
                {
                    CyProfileTreeItem selectedItem = (CyProfileTreeItem)m_tree.SelectedNode.Tag;
                    // At role level, client roles get an extra All services entry. Generic Access
                    // and Generic Attribute are removed from the menu for every role.
                    if (nodeLevel == CyETreeLevel.TREE_LEVEL_ROLE)
                    {
                        // Add 'All services' entry for Client role
                        if (selectedItem.GetGattRoleType() == CyEGattRole.CLIENT)
                            bleObjList.Add(ADD_ALL_SERVICES_KEY, ResourceGen.MenuItemAllServicesText);

                        // OrderedDictionary.Remove leaves the collection unchanged when the key is
                        // absent.
                        bleObjList.Remove("org.bluetooth.service.generic_access");
                        bleObjList.Remove("org.bluetooth.service.generic_attribute");
                    }

                    // filter descendants
                    if (!customMode && (nodeLevel != CyETreeLevel.TREE_LEVEL_ROLE))
                    {
                        // Outside custom mode and below role level, the menu is narrowed to the
                        // IDs the selected item declares as children. The declared order is kept,
                        // and duplicates and IDs unknown for the child type are dropped. Example:
                        // a characteristic declaring 3 descriptor IDs, one of them unknown, yields
                        // a 2-entry menu.
                        List<String> descendantIDs = selectedItem.GetAllDeclaredChildren();

                        // support HID special cases
                        if (nodeLevel == CyETreeLevel.TREE_LEVEL_CHARACTERISTIC)
                        {
                            // When the profile contains the HID service, every characteristic also
                            // offers Report Reference, even when that descriptor is not declared.
                            if (CyProfileData.ServicePresentInProfile(m_parameters.BleConfiguration.Profile, "org.bluetooth.service.human_interface_device"))
                            {
                                if (!descendantIDs.Contains("org.bluetooth.descriptor.report_reference"))
                                    descendantIDs.Add("org.bluetooth.descriptor.report_reference");
                            }
                        }
                        OrderedDictionary descendantBleObjList = new OrderedDictionary();
                        for (int i = 0; i < descendantIDs.Count; i++)
                        {
                            // The resulting order follows descendantIDs, not the order of
                            // bleObjList.
                            if (bleObjList.Contains(descendantIDs[i]) && !descendantBleObjList.Contains(descendantIDs[i]))
                                descendantBleObjList.Add(descendantIDs[i], bleObjList[descendantIDs[i]]);
                        }
                        bleObjList = descendantBleObjList;
                    }

                    // Add predefined bleObjList
                    foreach (DictionaryEntry item in bleObjList)
                    {
                        // A separator goes before each custom object entry, setting it apart from
                        // the entries above it.
                        if (CyProfileData.IsCustomBleObjectStringID(item.Key.ToString()))
                            m_toolBtnAdd.DropDownItems.Add("-");

                        // The Tag is the object string ID (or the $All key) that menuItemAdd_Click
                        // acts on.
                        ToolStripItem addedMenuItem = m_toolBtnAdd.DropDownItems.Add(item.Value.ToString());
                        addedMenuItem.Tag = item.Key.ToString();
                        addedMenuItem.Click += new EventHandler(menuItemAdd_Click);
                    }
                }
                #endregion 

                #region Add 'load from file' menu entry
                // Add 'Load from file' entry
                if (customMode || nodeLevel == CyETreeLevel.TREE_LEVEL_ROLE)
                {
                    // Load from file appears in custom mode or at role level. Its Tag makes
                    // menuItemAdd_Click load an object of the child type from a file.
                    m_toolBtnAdd.DropDownItems.Add("-");
                    ToolStripItem loadFromFileMenuItem = m_toolBtnAdd.DropDownItems.Add(ResourceGen.MenuItemFromFileText);
                    loadFromFileMenuItem.Tag = ADD_FROM_FILE_KEY;
                    loadFromFileMenuItem.Image = ResourceGen.OpenFolder;
                    loadFromFileMenuItem.Click += new EventHandler(menuItemAdd_Click);
                }

                #endregion
            }

            // Update text and state of toolbar button
            m_toolBtnAdd.Text = element_can_have_children ?
                string.Format("{0} {1}", ResourceGen.BtnTextAdd, GetNodeTypeText((CyETreeLevel)(nodeLevel + 1))) :
                ResourceGen.BtnTextAdd;
            // The text names the child type from the next level; for example, a service node (2)
            // shows Add plus the characteristic label (3). The button is enabled only when
            // children are allowed and at least one entry exists.
            m_toolBtnAdd.Enabled = element_can_have_children && m_toolBtnAdd.DropDownItems.Count > 0;

            // The context copy is built from the finished toolbar menu, so it must run last.
            UpdateContextAddBtn();
        }

        /// <summary>
        /// Mirrors m_toolBtnAdd into the context-menu Add item. A ToolStripItem can belong to only
        /// one owner, so new items are created rather than moving the existing ones. Copies go one
        /// submenu level deep, which matches the depth UpdateAddBtn builds.
        /// </summary>
        void UpdateContextAddBtn()
        {
            // Update text and state of toolbar button
            m_contextBtnAdd.Text = m_toolBtnAdd.Text;
            m_contextBtnAdd.Enabled = m_toolBtnAdd.Enabled;

            UnsubscribeAddMenuFromEvents(m_contextBtnAdd.DropDownItems);
            m_contextBtnAdd.DropDownItems.Clear();
            for (int i = 0; i < m_toolBtnAdd.DropDownItems.Count; i++)
            {
                // Add("-") creates ToolStripSeparator objects, so separators are recreated as
                // separators here.
                if (m_toolBtnAdd.DropDownItems[i] is ToolStripSeparator)
                    m_contextBtnAdd.DropDownItems.Add("-");
                else if (m_toolBtnAdd.DropDownItems[i] is ToolStripMenuItem)
                {
                    //If there is the sub-item, then add items as submenu if not sub-menu.
                    ToolStripMenuItem childMenuItem = (ToolStripMenuItem)m_toolBtnAdd.DropDownItems[i];
                    if (childMenuItem.DropDownItems.Count == 0)
                    {
                        CopyToolStripItemToAddContextMenu(m_toolBtnAdd.DropDownItems[i],
                                                          m_contextBtnAdd.DropDownItems);
                    }
                    else
                    {
                        // A parent with children is recreated without Tag or Click, matching the
                        // toolbar version where only the leaf items act.
                        ToolStripMenuItem addedMenuItem = new ToolStripMenuItem(m_toolBtnAdd.DropDownItems[i].Text);

                        m_contextBtnAdd.DropDownItems.Add(addedMenuItem);

                        for (int j = 0; j < childMenuItem.DropDownItems.Count; j++)
                        {
                            CopyToolStripItemToAddContextMenu(childMenuItem.DropDownItems[j],
                                                          addedMenuItem.DropDownItems);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates a new item with the same text, tag and image, wired to menuItemAdd_Click; a
        /// separator source becomes a new separator.
        /// </summary>
        void CopyToolStripItemToAddContextMenu(ToolStripItem originalItem, ToolStripItemCollection destinationCollection)
        {
            if (originalItem is ToolStripSeparator)
            {
                destinationCollection.Add("-");
                return;
            }

            ToolStripItem copiedItem = destinationCollection.Add(originalItem.Text);
            copiedItem.Tag = originalItem.Tag;
            copiedItem.Image = originalItem.Image;
            copiedItem.Click += new EventHandler(menuItemAdd_Click);
        }

        /// <summary>
        /// Detaches menuItemAdd_Click from the items and their direct children, the two levels the
        /// Add menus use. Removing a handler that was never attached, as on submenu parents, has no
        /// effect.
        /// </summary>
        void UnsubscribeAddMenuFromEvents(ToolStripItemCollection menuItems)
        {
            for (int i = 0; i < menuItems.Count; i++)
            {
                menuItems[i].Click -= menuItemAdd_Click;
                if (menuItems[i] is ToolStripMenuItem)
                {
                    ToolStripMenuItem childMenuItem = (ToolStripMenuItem)menuItems[i];
                    for (int j = 0; j < childMenuItem.DropDownItems.Count; j++)
                        childMenuItem.DropDownItems[j].Click -= menuItemAdd_Click;
                }
            }
        }

        /// <summary>
        /// Maps a parent level to the object type of its children. Unlisted levels (profile and
        /// descriptor) fall back to SERVICE.
        /// </summary>
        CyEBleOblectType GetBleTypeToAddByNodeLevel(CyETreeLevel nodeLevel)
        {
            CyEBleOblectType profileType = CyEBleOblectType.SERVICE;
            switch (nodeLevel)
            {
                case CyETreeLevel.TREE_LEVEL_ROLE: profileType = CyEBleOblectType.SERVICE; break;
                case CyETreeLevel.TREE_LEVEL_SERVICE: profileType = CyEBleOblectType.CHARACTERISTIC; break;
                case CyETreeLevel.TREE_LEVEL_CHARACTERISTIC: profileType = CyEBleOblectType.DESCRIPTOR; break;
            }
            return profileType;
        }


        /// <summary>
        /// Adds a new child, by string ID, to the model item of parentNode and appends a matching
        /// tree node, which it returns. It returns null when the parent level has no child type
        /// (profile or descriptor). A new service triggers OnServiceListChanged, and a new
        /// Peripheral Preferred Connection Parameters characteristic triggers OnGapPPCPCharChanged.
        /// </summary>
        TreeNode AddNode(TreeNode parentNode, string newNodeStringID)
        {
            CyProfileTreeItem profileData = null;
            TreeNode addedNode = null;
            switch ((CyETreeLevel)parentNode.Level)
            {
                case CyETreeLevel.TREE_LEVEL_ROLE:
                    CyProfileRoleExt targetRole = (CyProfileRoleExt)parentNode.Tag;
                    profileData = targetRole.AddNewService(newNodeStringID);
                    OnServiceListChanged();
                    break;
                case CyETreeLevel.TREE_LEVEL_SERVICE:
                    CyServiceExt targetService = (CyServiceExt)parentNode.Tag;
                    profileData = targetService.AddNewCharacteristic(newNodeStringID);

                    if (profileData.StringID == "org.bluetooth.characteristic.gap.peripheral_preferred_connection_parameters")
                        m_parameters.OnGapPPCPCharChanged();
                    break;
                case CyETreeLevel.TREE_LEVEL_CHARACTERISTIC:
                    CyCharacteristicExt targetCharacteristic = (CyCharacteristicExt)parentNode.Tag;
                    profileData = targetCharacteristic.AddNewDescriptor(newNodeStringID);
                    break;
            }

            // The handle change notice is raised even when nothing was added.
            m_parameters.OnHandleChanged();

            // Before it is saved and shown, the new item takes the security mode and level from
            // the GAP security settings.
            if (profileData != null)
            {
                // Pick up the security and permissions from the GAP Security Tab config settings
                profileData.SynchronizeSecurityPermission(m_parameters.BleConfiguration.GapConfiguration.SecurityConfig.SecurityMode,
                                                          m_parameters.BleConfiguration.GapConfiguration.SecurityConfig.SecurityLevel);

                // The config is saved before the subtree is built, so the stored profile already
                // includes the new item and its default children.
                m_parameters.SaveProfilesConfig();
                addedNode = AddTreeNode(parentNode, -1, profileData, true);
                // The new subtree is expanded so its default children are visible.
                addedNode.ExpandAll();
            }
            return addedNode;


        }

        /// <summary>
        /// Removes a node from the model and the tree when CanDeleteNode allows it; a null node is
        /// ignored. The order is: model Delete, then the service-list and handle notices, then
        /// removal from the tree, then the save.
        /// </summary>
        void DeleteNode(TreeNode node)
        {
            if (node == null) return;

            if (!CanDeleteNode(node)) return;

            CyProfileTreeItem dataToRemove = node.Tag as CyProfileTreeItem;
            dataToRemove.Delete();

            // Level 2 is the service level, so deleting a service refreshes the included-service
            // data and icons.
            if (node.Level == 2)
                OnServiceListChanged();

            m_parameters.OnHandleChanged();
            // node.Parent exists here because CanDeleteNode rejects levels 0 and 1.
            node.Parent.Nodes.Remove(node);
            m_parameters.SaveProfilesConfig();
        }

        /// <summary>
        /// Profile and role nodes are never deletable. A mandatory service, characteristic or
        /// descriptor can be deleted only while another sibling with the same StringID exists, so
        /// at least one copy remains. Example: with two mandatory siblings sharing one ID, either
        /// may be deleted, and the remaining one is then locked.
        /// </summary>
        private static bool CanDeleteNode(TreeNode node)
        {
            if (node == null) return false;

            // do not delete profile and role
            if (node.Level == 0 || node.Level == 1) return false;

            // In the test below, && binds tighter than ||, so it reads: (mandatory service) or
            // (mandatory characteristic or descriptor).
            CyProfileTreeItem profileItem = node.Tag as CyProfileTreeItem;

            // mandatory services and charaterictics can not be deleted
            if (profileItem is CyServiceExt && ((CyServiceExt)profileItem).GetRequirement() == CyERequirement.Mandatory ||
                profileItem is CyBaseCharDescExt && ((CyBaseCharDescExt)profileItem).GetRequirement() == CyERequirement.Mandatory)
            {
                TreeNode parentNode = node.Parent;
                for (int i = 0; i < parentNode.Nodes.Count; i++)
                {
                    //Ignore the current node that is being removed.
                    CyProfileTreeItem siblingProfileItem = parentNode.Nodes[i].Tag as CyProfileTreeItem;
                    // Reference inequality skips the node itself, so only another sibling with the
                    // same StringID unlocks deletion.
                    if (siblingProfileItem != profileItem && siblingProfileItem.StringID == profileItem.StringID)
                        return true; // can be deleted if there is a sibling with the same ID
                }
                return false;
            }
            return true;
        }


        /// <summary>
        /// Profile and role nodes never move. No node can move past either end of its sibling list.
        /// Characteristics of the Wireless Power Transfer service, and their descriptors, stay in
        /// place.
        /// </summary>
        private static bool CanMoveNode(TreeNode node, bool moveUp)
        {
            if (node == null) return false;

            // can not move profile and role
            if (node.Level == 0 || node.Level == 1) return false;

            // The first child cannot move up and the last child cannot move down.
            if (moveUp && node.Index == 0) return false;

            if (!moveUp && node.Index == node.Parent.Nodes.Count - 1) return false;

            CyProfileTreeItem profileItem = node.Tag as CyProfileTreeItem;

            if (profileItem.Parent != null)
            {
                // can not move descendants of the Wireless Power Transfer service
                if (profileItem.Parent.StringID == "org.bluetooth.service.wireless_power_transfer")
                    return false;

                if (profileItem.Parent.Parent != null && profileItem.Parent.Parent.StringID == "org.bluetooth.service.wireless_power_transfer")
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Services, characteristics and descriptors (levels 2–4) may be copied or saved alone;
        /// profile and role may not.
        /// </summary>
        private static bool CanCopyExportNode(TreeNode node)
        {
            if (node == null) return false;

            // do not copy profile and role
            if (node.Level == 0 || node.Level == 1) return false;

            return true;
        }

        /// <summary>
        /// Decides whether loadedItem may go under parentTreeNode; the item's level comes from its
        /// StringID type. It is accepted when the parent is one level above the item, or when both
        /// are at the same copyable level, in which case LoadProfileTreeItem adds it beside the
        /// target. Example: a characteristic dropped on a characteristic node (both level 3) is
        /// accepted. A profile-type item never passes.
        /// </summary>
        bool CanPasteImportNode(CyProfileTreeItem loadedItem, TreeNode parentTreeNode)
        {
            if (parentTreeNode != null)
            {
                CyProfileTreeItem parentItem = (CyProfileTreeItem)parentTreeNode.Tag;
                if (loadedItem != null && parentItem != null && !string.IsNullOrEmpty(loadedItem.StringID))
                {
                    // Unknown object types map to profile level and are therefore rejected.
                    CyEBleOblectType loadedItemType = CyProfileData.GetBleObjectType(loadedItem.StringID);
                    CyETreeLevel loadedItemTreeLevel = GetTreeLevelByType(loadedItemType);

                    // check loaded item can be placed on accepting level
                    if (loadedItemTreeLevel == (CyETreeLevel)parentTreeNode.Level + 1)
                        return true; // can place item if parent node is parent of loaded item

                    if (loadedItemTreeLevel == (CyETreeLevel)parentTreeNode.Level)
                        // can place item if parent node and loaded item is the same type (i.e. char to char1, or service to service)
                        if (CanCopyExportNode(parentTreeNode))
                            return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Fills the header with the type label plus a colon, the item Name and the trimmed info
        /// text. It also passes the item and the custom-mode flag to the UUID editor. With no
        /// selection, the labels are cleared and the editor gets null.
        /// </summary>
        void UpdateHeaderPanel()
        {
            if (m_tree.SelectedNode == null)
            {
                m_lblName.Text = "";
                m_lblType.Text = "";
                m_lblInfo.Text = "";
                m_uuidEditor.ChangeNode(null, false);

                return;
            }

            // Update the UUID panel
            CyProfileTreeItem item = (CyProfileTreeItem)m_tree.SelectedNode.Tag;
            m_lblName.Text = item.Name;
            m_lblType.Text = GetNodeTypeText((CyETreeLevel)m_tree.SelectedNode.Level) + ":";
            m_lblInfo.Text = GetInfoText(m_tree.SelectedNode);
            m_uuidEditor.ChangeNode((CyProfileTreeItem)m_tree.SelectedNode.Tag, m_parameters.BleConfiguration.IsCustomMode);
        }

        /// <summary>
        /// Returns the item's InfoText with surrounding line breaks, tabs and spaces trimmed, or an
        /// empty string for a null node or empty text.
        /// </summary>
        string GetInfoText(TreeNode treeNode)
        {
            string strInfo = "";
            if (treeNode != null)
            {
                CyProfileTreeItem profileItem = (CyProfileTreeItem)treeNode.Tag;
                if (!String.IsNullOrEmpty(profileItem.InfoText))
                {
                    strInfo = profileItem.InfoText.Trim(new char[] { '\r', '\n', '\t', ' ' });
                }
            }
            return strInfo;
        }

        /// <summary>
        /// Resource label for each level; unlisted values give an empty string.
        /// </summary>
        static string GetNodeTypeText(CyETreeLevel level)
        {
            string strText = "";
            switch (level)
            {
                case CyETreeLevel.TREE_LEVEL_PROFILE: strText = ResourceGen.TreeNodeLabelProfile; break;
                case CyETreeLevel.TREE_LEVEL_ROLE: strText = ResourceGen.TreeNodeLabelProfileRole; break;
                case CyETreeLevel.TREE_LEVEL_SERVICE: strText = ResourceGen.TreeNodeLabelService; break;
                case CyETreeLevel.TREE_LEVEL_CHARACTERISTIC: strText = ResourceGen.TreeNodeLabelCharacteristic; break;
                case CyETreeLevel.TREE_LEVEL_DESCRIPTOR: strText = ResourceGen.TreeNodeLabelDescriptor; break;
            }
            return strText;
        }

        /// <summary>
        /// Maps an object type to the tree depth where it sits; unknown types fall back to profile
        /// level.
        /// </summary>
        static CyETreeLevel GetTreeLevelByType(CyEBleOblectType objType)
        {
            CyETreeLevel level = CyETreeLevel.TREE_LEVEL_PROFILE;
            switch (objType)
            {
                case CyEBleOblectType.PROFILE: level = CyETreeLevel.TREE_LEVEL_PROFILE; break;
                case CyEBleOblectType.SERVICE: level = CyETreeLevel.TREE_LEVEL_SERVICE; break;
                case CyEBleOblectType.CHARACTERISTIC: level = CyETreeLevel.TREE_LEVEL_CHARACTERISTIC; break;
                case CyEBleOblectType.DESCRIPTOR: level = CyETreeLevel.TREE_LEVEL_DESCRIPTOR; break;
            }
            return level;
        }

        /// <summary>
        /// Recomputes the enabled state of every tree command for the current selection. Errors
        /// raised while building the Add menu are caught, so the remaining buttons are still
        /// updated.
        /// </summary>
        void UpdateToolbarMenu()
        {
            // Update add button and menu
            try
            {
                UpdateAddBtn();
            }
            catch (Exception)
            {
            }
            // Update remove button and menu
            m_toolBtnDelete.Enabled = CanDeleteNode(m_tree.SelectedNode);
            // Rename needs only a selection; the other commands go through the Can* checks.
            m_toolBtnRename.Enabled = (m_tree.SelectedNode != null);
            m_toolBtnUp.Enabled = CanMoveNode(m_tree.SelectedNode, true);
            m_toolBtnDown.Enabled = CanMoveNode(m_tree.SelectedNode, false);
            m_toolBtnCopy.Enabled = CanCopyExportNode(m_tree.SelectedNode);
            // Save Selected is hidden, not just disabled, for profile and role nodes.
            m_menuItemSaveSelected.Visible = CanCopyExportNode(m_tree.SelectedNode);

            // The caption fills the resource format string with the selected node's type label.
            if (m_tree.SelectedNode != null)
                m_menuItemSaveSelected.Text = string.Format(ResourceGen.MenuItemSaveSelectedItemText, GetNodeTypeText((CyETreeLevel)m_tree.SelectedNode.Level));

            // Update context menu
            deleteToolStripMenuItem.Enabled = m_toolBtnDelete.Enabled;
            renameToolStripMenuItem.Enabled = m_toolBtnRename.Enabled;
            moveUpToolStripMenuItem.Enabled = m_toolBtnUp.Enabled;
            moveDownToolStripMenuItem.Enabled = m_toolBtnDown.Enabled;
            saveToolStripMenuItem.Enabled = CanCopyExportNode(m_tree.SelectedNode);
            // Export sharing mode disables the whole top toolbar panel and the context menu, on
            // top of the per-command states.
            toolStripContainer1.TopToolStripPanel.Enabled = !IsSharingModeExport;
            m_contextMenuTree.Enabled = !IsSharingModeExport;
        }

        /// <summary>
        /// Collapses service nodes while leaving the profile and role nodes above them open.
        /// Recursion stops at service depth. Levels are compared through the enum's integer value,
        /// which GetHashCode returns.
        /// </summary>
        void CollapseServices(TreeNode node)
        {
            if (node.Level == CyETreeLevel.TREE_LEVEL_SERVICE.GetHashCode())
                node.Collapse();
            else if (node.Level < CyETreeLevel.TREE_LEVEL_SERVICE.GetHashCode())
                for (int i = 0; i < node.Nodes.Count; i++)
                    CollapseServices(node.Nodes[i]);
        }

        /// <summary>
        /// LabelEdit is turned on just for this edit; m_tree_AfterLabelEdit turns it off again
        /// after an accepted rename.
        /// </summary>
        void RenameNode()
        {
            if (m_tree.SelectedNode != null)
            {
                m_tree.LabelEdit = true;
                m_tree.SelectedNode.BeginEdit();
            }
        }

        /// <summary>
        /// Puts the selected service, characteristic or descriptor object on the clipboard under
        /// the BLE format. DataFormats.GetFormat registers the format name if it is new.
        /// </summary>
        void CopyNode()
        {
            if (CanCopyExportNode(m_tree.SelectedNode))
            {
                DataFormats.Format bleClipboardFormat = DataFormats.GetFormat(BLE_CLIPBOARD_FORMAT);
                CyProfileTreeItem copiedItem = (CyProfileTreeItem)m_tree.SelectedNode.Tag;
                Clipboard.SetData(bleClipboardFormat.Name, copiedItem);
            }
        }

        /// <summary>
        /// Pastes clipboard data in the BLE format onto the selected node through the same path as
        /// file loading, if CanPasteImportNode accepts it. Other clipboard contents are ignored.
        /// </summary>
        void PasteNode()
        {
            IDataObject dataFormat = Clipboard.GetDataObject();
            if (dataFormat.GetDataPresent(BLE_CLIPBOARD_FORMAT))
            {
                // The as cast yields null for an unexpected type, and CanPasteImportNode then
                // rejects it.
                CyProfileTreeItem pastedItem = (dataFormat.GetData(BLE_CLIPBOARD_FORMAT)) as CyProfileTreeItem;

                if (CanPasteImportNode(pastedItem, m_tree.SelectedNode))
                    LoadProfileTreeItem(pastedItem, m_tree.SelectedNode);
            }
        }

        /// <summary>
        /// Regenerates the HID Report characteristics of the selected node's service from the
        /// selected Report Map value. Existing Report characteristics are deleted first. Then each
        /// report ID and report kind with a nonzero size gets a new Report characteristic, placed
        /// just before the Report Map in both the tree and the model, sized, and named, with its
        /// Report Reference filled in.
        /// </summary>
        void AutoGenerateHidReportCharacteristics()
        {
            m_tree.BeginUpdate();

            // The selected node is expected to be a characteristic inside a service, so both
            // Parent links exist.
            TreeNode charTreeNode = m_tree.SelectedNode;
            TreeNode parentTreeNode = charTreeNode.Parent;
            CyBaseCharDescExt charExt = (CyBaseCharDescExt)charTreeNode.Tag;
            CyServiceExt serviceExt = (CyServiceExt)charExt.Parent;

            // Remove existing Report and Report Reference characteristics
            for (int i = parentTreeNode.Nodes.Count - 1; i >= 0; i--)
            {
                // The loop walks backwards so indexes stay valid while nodes are removed.
                // DeleteNode still applies CanDeleteNode, so a mandatory Report is kept once no
                // same-ID sibling is left.
                TreeNode node = parentTreeNode.Nodes[i];
                if (((CyProfileTreeItem)node.Tag).StringID == "org.bluetooth.characteristic.report")
                {
                    DeleteNode(node);
                }
            }

            // Only a Report Map with at least one field is parsed. Its first field's byte array is
            // read as a HID report descriptor and split into report IDs.
            if (CyProfileData.IsReportMapCharacteristic(charExt) && charExt.FieldList.Count > 0)
            {
                CyFieldExt field = charExt.FieldList[0];
                CyHidReportDescriptor hidDescriptor = new CyHidReportDescriptor(field.ArrayValue);
                List<CyHidReportID> reportIdList = CyHidReportID.GetReportIDList(hidDescriptor);

                for (int k = 0; k < reportIdList.Count; k++)
                {
                    CyHidReportID reportId = reportIdList[k];
                    // The insert position is re-read for each report ID. Every insert lands before
                    // the Report Map, so its index has grown by the number of nodes added so far.
                    int tmpIndex = charTreeNode.Index;

                    foreach (KeyValuePair<CyEReportItem, ushort> reportInfoPair in reportId.SizeDictionary)
                    {
                        // Input, output and feature each get their own characteristic when their
                        // size is nonzero. Example: report ID 2 with input size 8 and feature size
                        // 0 yields one node, ReportIn2, whose field 0 has byte length 8.
                        if (reportInfoPair.Value > 0)
                        {
                            // Add report characteristic node
                            TreeNode reportCharTreeNode = AddNode(parentTreeNode, "org.bluetooth.characteristic.report");
                            // AddNode appends at the end, so the node is moved to tmpIndex in the
                            // tree and the model item to the same index in the service's Nodes.
                            // This relies on tree and model child lists being in the same order.
                            reportCharTreeNode.Remove();
                            parentTreeNode.Nodes.Insert(tmpIndex, reportCharTreeNode);
                            CyCharacteristicExt reportChar = (CyCharacteristicExt)reportCharTreeNode.Tag;
                            serviceExt.Nodes.Remove(reportChar);
                            serviceExt.Nodes.Insert(tmpIndex++, reportChar);

                            reportChar.FieldList[0].ByteLength = reportInfoPair.Value;

                            for (int j = 0; j < reportChar.Nodes.Count; j++)
                            {
                                // Set report value for report reference descriptor
                                if (reportChar.Nodes[j].StringID == "org.bluetooth.descriptor.report_reference")
                                {
                                    CyDescriptorExt descriptor = (CyDescriptorExt)reportChar.Nodes[j];

                                    // Report Reference field 0 takes the report ID as text. Field
                                    // 1 takes an enum index: 1 for input, 2 for output, 3 for
                                    // feature, and 0 for any other kind.
                                    descriptor.FieldList[0].GeneralValue = reportId.ID.ToString();

                                    int enumIndex = 0;

                                    switch (reportInfoPair.Key)
                                    {
                                        case CyEReportItem.INPUT:
                                            enumIndex = 1;
                                            reportChar.DisplayName = "ReportIn" + reportId.ID.ToString();
                                            break;
                                        case CyEReportItem.OUTPUT:
                                            enumIndex = 2;
                                            reportChar.DisplayName = "ReportOut" + reportId.ID.ToString();
                                            break;
                                        case CyEReportItem.FEATURE:
                                            enumIndex = 3;
                                            reportChar.DisplayName = "ReportFeature" + reportId.ID.ToString();
                                            break;
                                    }
                                    descriptor.FieldList[1].EnumValue = enumIndex;

                                    // Only characteristics with a Report Reference descriptor get
                                    // the new tree label; others keep the default name.
                                    reportCharTreeNode.Text = reportChar.DisplayName;
                                }
                            }
                        }
                    }

                }

            }

            m_tree.EndUpdate();
        }

        /// <summary>
        /// Adds or removes the three GATT descriptors tied to the selected characteristic's
        /// properties: Client Characteristic Configuration for Notify or Indicate, Server
        /// Characteristic Configuration for Broadcast, and Extended Properties for Writable
        /// Auxiliaries or Reliable Write.
        /// </summary>
        void ConfigureCharPropertiesDescriptors()
        {
            m_tree.BeginUpdate();
            TreeNode charTreeNode = m_tree.SelectedNode;
            CyCharacteristicExt charExt = (CyCharacteristicExt)charTreeNode.Tag;

            bool neededPresent = charExt.IsPropertyPresent(CyECharacteristicProperties.NOTIFY) || charExt.IsPropertyPresent(CyECharacteristicProperties.INDICATE);
            ConfigureDescriptorNodePresence(charTreeNode, "org.bluetooth.descriptor.gatt.client_characteristic_configuration", neededPresent);

            neededPresent = charExt.IsPropertyPresent(CyECharacteristicProperties.BROADCAST);
            ConfigureDescriptorNodePresence(charTreeNode, "org.bluetooth.descriptor.gatt.server_characteristic_configuration", neededPresent);

            neededPresent = charExt.IsPropertyPresent(CyECharacteristicProperties.WRITABLE_AUXILIARIES) || charExt.IsPropertyPresent(CyECharacteristicProperties.RELIABLE_WRITE);
            ConfigureDescriptorNodePresence(charTreeNode, "org.bluetooth.descriptor.gatt.characteristic_extended_properties", neededPresent);

            m_tree.EndUpdate();
        }

        /// <summary>
        /// Adds the descriptor when it is needed and missing, or deletes every node with that ID
        /// when it is not needed; otherwise nothing changes. Deletion goes through DeleteNode, so
        /// its mandatory-item rule still applies.
        /// </summary>
        void ConfigureDescriptorNodePresence(TreeNode charTreeNode, string descriptorStringID, bool needPresent)
        {
            CyCharacteristicExt charExt = (CyCharacteristicExt)charTreeNode.Tag;

            if (needPresent && !charExt.HasChild(descriptorStringID))
                AddNode(charTreeNode, descriptorStringID);
            else if (!needPresent && charExt.HasChild(descriptorStringID))
            {
                // The loop walks backwards so removals do not shift the nodes still to be visited.
                for (int i = charTreeNode.Nodes.Count - 1; i >= 0; i--)
                {
                    TreeNode node = charTreeNode.Nodes[i];
                    if (((CyProfileTreeItem)node.Tag).StringID == descriptorStringID)
                    {
                        DeleteNode(node);
                    }
                }
            }
        }

        /// <summary>
        /// Maps the child object type to a config file type and loads one object of that type. A
        /// null result does nothing; otherwise the object is placed under the selected node.
        /// </summary>
        void LoadProfileTreeItemFromFile(CyEBleOblectType typeToAdd)
        {
            CyEConfigFileType fileType = CyEConfigFileType.NONE;
            switch (typeToAdd)
            {
                case CyEBleOblectType.PROFILE: fileType = CyEConfigFileType.PROFILE; break;
                case CyEBleOblectType.SERVICE: fileType = CyEConfigFileType.SERVICE; break;
                case CyEBleOblectType.CHARACTERISTIC: fileType = CyEConfigFileType.CHARACTERISTIC; break;
                case CyEBleOblectType.DESCRIPTOR: fileType = CyEConfigFileType.DESCRIPTOR; break;
            }

            CyProfileTreeItem loadedItem = CyImportExport.LoadXmlObject<CyProfileTreeItem>(fileType);
            if (loadedItem != null)
                LoadProfileTreeItem(loadedItem, m_tree.SelectedNode);
        }

        /// <summary>
        /// Inserts a loaded or pasted item into the model and the tree after CanPasteImportNode
        /// accepts it. When the target has the same object type as the item, the item is appended
        /// under the target's parent, beside the target. The item is added to the parent's Nodes,
        /// parents are reassigned and PostDeserialization resolves it against the known BLE
        /// objects. A subtree is then built, selected and saved.
        /// </summary>
        void LoadProfileTreeItem(CyProfileTreeItem loadedItem, TreeNode parentTreeNode)
        {
            if (parentTreeNode == null)
                return;

            if (CanPasteImportNode(loadedItem, parentTreeNode))
            {
                CyProfileTreeItem parentItem = (CyProfileTreeItem)parentTreeNode.Tag;

                // The same-type check retargets the insertion one level up; a profile-level target
                // stops here instead.
                if (!string.IsNullOrEmpty(parentItem.StringID) && (CyProfileData.GetBleObjectType(parentItem.StringID) == CyProfileData.GetBleObjectType(loadedItem.StringID))) // check if loaded item is the same type
                {
                    if (parentTreeNode.Level == 0) return; // Can not replace for profile

                    parentTreeNode = parentTreeNode.Parent; // Replace parent item
                    parentItem = parentItem.Parent;
                }

                parentItem.Nodes.Add(loadedItem);
                parentItem.AssignParents();
                loadedItem.PostDeserialization(CyProfileData.BleObjects);

                TreeNode addedNode = AddTreeNode(parentTreeNode, -1, loadedItem, true);
                // Selecting the new node raises AfterSelect, which shows it in the viewers.
                m_tree.SelectedNode = addedNode;
                if (addedNode.Level == CyETreeLevel.TREE_LEVEL_SERVICE.GetHashCode())
                    OnServiceListChanged();

                m_parameters.OnHandleChanged();
                m_parameters.SaveProfilesConfig();
            }
        }

        /// <summary>
        /// Shared follow-up when the set of services or a service's name changes. It notifies the
        /// parameters, refreshes included services on the profile, then redraws icons from the
        /// root, because include status changes service icons. The tree must have a root node.
        /// </summary>
        void OnServiceListChanged()
        {
            m_parameters.OnServiceListChanged();
            m_parameters.BleConfiguration.Profile.RefreshIncludedServices();
            RefreshTreeNodeIcons(m_tree.Nodes[0]);
        }

        /// <summary>
        /// Recomputes icons for this node and its subtree; nodes above service level keep the fixed
        /// profile and role icons. A null node, as with no selection, is ignored.
        /// </summary>
        void RefreshTreeNodeIcons(TreeNode node)
        {
       
            if (node == null)
                return;

            if (node.Level >= CyETreeLevel.TREE_LEVEL_SERVICE.GetHashCode())
            {
                node.ImageIndex = GetNodeImageIndex(node.Level, (CyProfileTreeItem)node.Tag);
                node.SelectedImageIndex = node.ImageIndex;
            }

            for (int i = 0; i < node.Nodes.Count; i++)
                RefreshTreeNodeIcons(node.Nodes[i]);
        }

        /// <summary>
        /// Moves a node one step within its parent: first the model through profileItem.MoveNode,
        /// then the tree by removing and re-inserting. Example, moving down from index 1 of 4:
        /// after removal there are 3 nodes, the target is min(3, 2) = 2, and the node lands in the
        /// third slot. The node is selected again afterwards.
        /// </summary>
        void MoveNode(TreeNode treeNode, bool moveUp)
        {
            if (CanMoveNode(treeNode, moveUp))
            {
                CyProfileTreeItem profileItem = (CyProfileTreeItem)treeNode.Tag;
                profileItem.MoveNode(moveUp);
                m_parameters.SaveProfilesConfig();

                TreeNode parentNode = treeNode.Parent;
                int column = parentNode.Nodes.IndexOf(treeNode);
                parentNode.Nodes.RemoveAt(column);

                int targetIndex = (moveUp) ? Math.Max(0, column - 1) : Math.Min(parentNode.Nodes.Count, column + 1);
                parentNode.Nodes.Insert(targetIndex, treeNode);
                m_tree.SelectedNode = treeNode;

                m_parameters.OnHandleChanged();
            }
        }
        #region Public methods

        /// <summary>
        /// Setting the selection to null and back makes AfterSelect run again for the same node,
        /// reloading the header and viewers.
        /// </summary>
        public void RefreshSelectedNodeData()
        {
            TreeNode selectedNode = m_tree.SelectedNode;
            m_tree.SelectedNode = null;
            m_tree.SelectedNode = selectedNode;
        }

        /// <summary>
        /// Aligns the PPCP characteristic of each Generic Access service with the GAP role. For
        /// Peripheral or Peripheral-and-Central, a missing PPCP is added. In Peripheral-and-Central
        /// mode it is then deleted again from client-role services. Any other role deletes every
        /// PPCP.
        /// </summary>
        public void AddRemovePPCPCharacteristic()
        {
            List<TreeNode> gapTreeNodeList = new List<TreeNode>();
            if (m_tree.Nodes.Count == 0)
                return;

            TreeNode currentFocusedNode = m_tree.SelectedNode;

            // Roles are children of the root and services are children of roles, so Generic Access
            // nodes are looked for at depth 2.
            for (int i = 0; i < m_tree.Nodes[0].Nodes.Count; i++)
                for (int j = 0; j < m_tree.Nodes[0].Nodes[i].Nodes.Count; j++)
                    if (((CyProfileTreeItem)m_tree.Nodes[0].Nodes[i].Nodes[j].Tag).StringID == "org.bluetooth.service.generic_access")
                        gapTreeNodeList.Add(m_tree.Nodes[0].Nodes[i].Nodes[j]);

            bool containPeripheralTag = (m_parameters.BleConfiguration.Profile.GapRole == CyEGapRole.PERIPHERAL ||
                                        m_parameters.BleConfiguration.Profile.GapRole == CyEGapRole.PERIPHERAL_AND_CENTRAL);

            if (containPeripheralTag == true)
            {
                for (int i = 0; i < gapTreeNodeList.Count; i++) //genericAccessTN[i] can be sub-dev service node also if any
                {
                    bool isContainPPCPChar = false;
                    for (int j = 0; j < gapTreeNodeList[i].Nodes.Count; j++)
                        if (((CyProfileTreeItem)gapTreeNodeList[i].Nodes[j].Tag).StringID == "org.bluetooth.characteristic.gap.peripheral_preferred_connection_parameters")
                            isContainPPCPChar = true;

                    if (isContainPPCPChar == false)
                    {
                        TreeNode ppcpTreeNode = AddNode(gapTreeNodeList[i], "org.bluetooth.characteristic.gap.peripheral_preferred_connection_parameters");
                        // A new node past index 2 is moved up once, not to a fixed slot; for
                        // example, from index 4 it goes to 3.
                        if (ppcpTreeNode.Index > 2)
                            MoveNode(ppcpTreeNode, true);
                    }

                    if (m_parameters.BleConfiguration.Profile.GapRole == CyEGapRole.PERIPHERAL_AND_CENTRAL)
                        if (((CyProfileTreeItem)gapTreeNodeList[i].Tag).GetGattRoleType() == CyEGattRole.CLIENT)
                            for (int j = 0; j < gapTreeNodeList[i].Nodes.Count; j++)
                                if (((CyProfileTreeItem)gapTreeNodeList[i].Nodes[j].Tag).StringID == "org.bluetooth.characteristic.gap.peripheral_preferred_connection_parameters")
                                    DeleteNode(gapTreeNodeList[i].Nodes[j]);
                }
            }
            else
            {
                for (int i = 0; i < gapTreeNodeList.Count; i++)
                    for (int j = 0; j < gapTreeNodeList[i].Nodes.Count; j++)
                        if (((CyProfileTreeItem)gapTreeNodeList[i].Nodes[j].Tag).StringID == "org.bluetooth.characteristic.gap.peripheral_preferred_connection_parameters")
                            DeleteNode(gapTreeNodeList[i].Nodes[j]);
            }
            // MoveNode selects the node it moves, so the earlier selection is put back here.
            if (currentFocusedNode != null)
                m_tree.SelectedNode = currentFocusedNode;
        }

        #endregion


        #endregion

        #region Events

        #region UI events

        /// <summary>
        /// Main selection handler: it refreshes commands and the header, then chooses the
        /// right-side panel. Characteristic and descriptor nodes show the characteristic viewer
        /// only for server-role items outside export sharing; client items pass null to it. Service
        /// nodes use the service viewer, and other levels clear and hide both viewers.
        /// </summary>
        private void m_tree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            //Refresh toolbar and context menu
            UpdateToolbarMenu();
            // Refresh header panel
            UpdateHeaderPanel();

            if (m_tree.SelectedNode == null)
            {
                m_characteristicViewer.ChangeCharacteristic(null, m_parameters); //hide the right-side panel if no node is selected
            }
            else if (m_tree.SelectedNode.Level == CyETreeLevel.TREE_LEVEL_CHARACTERISTIC.GetHashCode() ||
                     m_tree.SelectedNode.Level == CyETreeLevel.TREE_LEVEL_DESCRIPTOR.GetHashCode())
            {
                // update referenced characteristics names
                CyBaseCharDescExt charDescExt = (CyBaseCharDescExt)m_tree.SelectedNode.Tag;
                // Before display, an External Report Reference descriptor refreshes its enum
                // choices from GetAllExternalCharacteristics for the HID service ID, so the list
                // follows the current profile.
                if (charDescExt.StringID == "org.bluetooth.descriptor.external_report_reference")
                {
                    charDescExt.FieldList[0].UpdateEnumDictionaryWithCharacteristics(m_parameters.BleConfiguration.Profile.GetAllExternalCharacteristics("org.bluetooth.service.human_interface_device"));
                }

                m_characteristicViewer.ChangeCharacteristic(charDescExt.GetGattRoleType() == CyEGattRole.SERVER ? charDescExt : null, m_parameters); //Supply child node that has server role
                m_characteristicViewer.Visible = (charDescExt.GetGattRoleType() == CyEGattRole.SERVER && !IsSharingModeExport);

                // The service viewer is hidden here but not cleared.
                m_serviceViewer.Visible = false;
            }
            else
            {
                if (m_tree.SelectedNode.Level == CyETreeLevel.TREE_LEVEL_SERVICE.GetHashCode())
                {
                    // Display service viewer and help window
                    CyServiceExt selectedService = (CyServiceExt)m_tree.SelectedNode.Tag;
                    m_serviceViewer.ChangeService(selectedService, m_parameters);
                    m_characteristicViewer.Visible = false;

                    // The service viewer is shown for server-role services other than GAP and
                    // GATT, and only outside export sharing.
                    m_serviceViewer.Visible = (!CyProfileData.IsGapGattService(selectedService.StringID) && selectedService.GetGattRoleType() == CyEGattRole.SERVER && !IsSharingModeExport); //need to hide for parent role service                   

                }
                else
                {
                    m_characteristicViewer.ChangeCharacteristic(null, m_parameters); //hide the right-side panel if another type of node is selected
                    m_serviceViewer.ChangeService(null, m_parameters);

                    m_characteristicViewer.Visible = false;
                    m_serviceViewer.Visible = false;
                }
            }
        }

        /// <summary>
        /// In global edit mode, a value change is saved and the selected subtree's icons are
        /// redrawn, since edits can add or clear validation errors.
        /// </summary>
        private void m_characteristicViewer_DataChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                m_parameters.SaveProfilesConfig();
                RefreshTreeNodeIcons(m_tree.SelectedNode);
            }
        }

        /// <summary>
        /// Device name edits are forwarded to the parameters only in global edit mode.
        /// </summary>
        private void m_characteristicViewer_DeviceNameChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                m_parameters.OnDeviceNameChanged(false);
            }
        }
        /// <summary>
        /// Appearance edits are forwarded to the parameters only in global edit mode.
        /// </summary>
        private void m_characteristicViewer_AppearanceChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                m_parameters.OnAppearanceChanged(false);
            }
        }
        /// <summary>
        /// Report regeneration runs only in global edit mode, but the config is saved either way.
        /// </summary>
        void m_characteristicViewer_ReportUpdateRequested(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
                AutoGenerateHidReportCharacteristics();
            m_parameters.SaveProfilesConfig();
        }

        /// <summary>
        /// Descriptor add and remove runs only in global edit mode, but the config is saved either
        /// way.
        /// </summary>
        private void m_characteristicViewer_CharPropertyChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
                ConfigureCharPropertiesDescriptors();
            m_parameters.SaveProfilesConfig();
        }

        /// <summary>
        /// Included-service edits change the service icon, so the selected subtree is redrawn and
        /// the secondary-service include rules are checked on the whole profile.
        /// </summary>
        private void m_serviceViewer_IncludedServicesChanged(object sender, EventArgs e)
        {
            RefreshTreeNodeIcons(m_tree.SelectedNode);
            CyConfigValidation.ValidateSecondaryServiceInclude(m_parameters.BleConfiguration.Profile);
        }

        /// <summary>
        /// A UUID change on a service node also alters the service list, so the parameters are told
        /// before the save.
        /// </summary>
        private void m_uuidEditor_DataChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                if (m_tree.SelectedNode != null && m_tree.SelectedNode.Level == CyETreeLevel.TREE_LEVEL_SERVICE.GetHashCode())
                    m_parameters.OnServiceListChanged();
                m_parameters.SaveProfilesConfig();
            }
        }

        /// <summary>
        /// A null or empty label, which is also what a cancelled edit reports, is rejected and the
        /// old text stays. Otherwise the label becomes the item's DisplayName, a service rename
        /// refreshes the service list, the handle notice is raised and the config is saved.
        /// </summary>
        private void m_tree_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (string.IsNullOrEmpty(e.Label))
            {
                e.CancelEdit = true;
                return;
            }

            string newName = e.Label;

            CyProfileTreeItem pd = e.Node.Tag as CyProfileTreeItem;
            pd.DisplayName = newName;

            if (e.Node.Level == CyETreeLevel.TREE_LEVEL_SERVICE.GetHashCode())
                OnServiceListChanged();

            m_parameters.OnHandleChanged();
            m_parameters.SaveProfilesConfig();

            m_tree.LabelEdit = false;
        }

        /// <summary>
        /// Delete and F2 run the same checks as the toolbar Delete and Rename commands.
        /// </summary>
        private void m_tree_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                DeleteNode(m_tree.SelectedNode);
            }
            else if (e.KeyCode == Keys.F2)
            {
                RenameNode();
            }

        }

        private void m_toolBtnRemove_Click(object sender, EventArgs e)
        {
            DeleteNode(m_tree.SelectedNode);
        }

        private void m_toolBtnExpand_Click(object sender, EventArgs e)
        {
            m_tree.ExpandAll();
        }

        /// <summary>
        /// Collapse is applied from each root down to service depth.
        /// </summary>
        private void m_toolBtnCollapse_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < m_tree.Nodes.Count; i++)
                CollapseServices(m_tree.Nodes[i]);
        }

        private void m_toolBtnRename_Click(object sender, EventArgs e)
        {
            RenameNode();
        }


        /// <summary>
        /// One handler serves the four move controls. The sender sets the direction, and anything
        /// other than the two up controls moves down.
        /// </summary>
        private void m_toolBtnMove_Click(object sender, EventArgs e)
        {
            TreeNode treeNode = m_tree.SelectedNode;
            bool moveUp = (sender == m_toolBtnUp) || (sender == moveUpToolStripMenuItem);
            MoveNode(treeNode, moveUp);
        }

        /// <summary>
        /// Shared Save handler: the whole profile to XML, the whole profile in BDS form, or
        /// otherwise the selected node's item to XML. The last case does nothing without a
        /// selection.
        /// </summary>
        private void m_toolButtonSave_Click(object sender, EventArgs e)
        {
            if (sender == m_menuItemSaveProfile)
            {
                CyImportExport.SaveXmlObject<CyProfileExt>(m_parameters.BleConfiguration.Profile);
            }
            else if (sender== m_menuItemSaveProfileBds)
            {
                Utils.CyBdsExport.Save(m_parameters.BleConfiguration.Profile);
            }
            else if (m_tree.SelectedNode != null)
            {
                CyProfileTreeItem item = (CyProfileTreeItem)m_tree.SelectedNode.Tag;

                CyImportExport.SaveXmlObject<CyProfileTreeItem>(item);
            }
        }

        //Used to load profile from XML file
        private void m_menuItemLoadProfile_Click(object sender, EventArgs e)
        {
            // A loaded profile is passed to m_parameters.ImportProfile; this handler does not
            // rebuild the tree itself.
            CyProfileExt loadedItem = CyImportExport.LoadXmlObject<CyProfileExt>(CyEConfigFileType.PROFILE);
            if (loadedItem != null)
            {
                //Use the above local variable
                m_parameters.ImportProfile(loadedItem);
            }
        }

        // Used to load service from XMl file and append to the primary service
        private void loadServiceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A loaded service goes under a role node: the first role by default, or, when there
            // are several roles, the last one whose GATT role is server. Example: roles [client,
            // server] pick the second.
            CyProfileTreeItem loadedItem = CyImportExport.LoadXmlObject<CyProfileTreeItem>(CyEConfigFileType.SERVICE);

            if (loadedItem != null && m_tree.Nodes.Count > 0 && m_tree.Nodes[0].Nodes.Count > 0)
            {
                //Finding out primary service tree node
                TreeNode targetnode = m_tree.Nodes[0].Nodes[0];
                if (m_tree.Nodes[0].Nodes.Count > 1)
                {
                    for (int i = 0; i < m_tree.Nodes[0].Nodes.Count; i++)
                    {
                        if (((CyProfileTreeItem)m_tree.Nodes[0].Nodes[i].Tag).GetGattRoleType() == CyEGattRole.SERVER)
                        {
                            targetnode = m_tree.Nodes[0].Nodes[i];
                        }
                    }
                }

                LoadProfileTreeItem(loadedItem, targetnode);
            }
        }

        private void loadBDSProfileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A profile imported from BDS takes the same ImportProfile path as an XML profile.
            CyProfileExt loadedItem = Utils.CyBdsImport.ImportProfile();

            if (loadedItem != null)
            {
                //Use the above local variable
                m_parameters.ImportProfile(loadedItem);
            }
        }

        private void m_toolBtnCopy_Click(object sender, EventArgs e)
        {
            CopyNode();
        }

        private void m_toolBtnPaste_Click(object sender, EventArgs e)
        {
            PasteNode();
        }

        /// <summary>
        /// Handles every generated Add entry. The separator key does nothing. $All adds each known
        /// service not yet under the selected node. $FromFile loads a child from file. Any other
        /// tag is an object string ID passed to AddNode, and the new node is then selected. Items
        /// with a null Tag, such as submenu parents, are ignored.
        /// </summary>
        private void menuItemAdd_Click(object sender, EventArgs e)
        {
            if (m_tree.SelectedNode != null && sender is ToolStripItem)
            {
                ToolStripItem menuItem = (ToolStripItem)sender;
                if (menuItem.Tag == null)
                    return;

                string addedNodeStringID = menuItem.Tag.ToString();

                switch (addedNodeStringID)
                {
                    case ADD_SEPARATOR_KEY: break;
                    case ADD_ALL_SERVICES_KEY:
                        {
                            CyProfileTreeItem treeItem = (CyProfileTreeItem)m_tree.SelectedNode.Tag;
                            Dictionary<string, string> serviceList = m_parameters.ProfileData.GetBleObjectsIDList(CyEBleOblectType.SERVICE);
                            // Removing the IDs of existing children leaves only missing services.
                            // Each is added in turn, so each runs its own service-list refresh and
                            // save.
                            for (int i = 0; i < treeItem.Nodes.Count; i++)
                                serviceList.Remove(treeItem.Nodes[i].StringID);

                            // Add remained services
                            foreach (KeyValuePair<string, string> service in serviceList)
                                AddNode(m_tree.SelectedNode, service.Key);
                        }
                        break;
                    case ADD_FROM_FILE_KEY:
                        CyEBleOblectType typeToAdd = GetBleTypeToAddByNodeLevel((CyETreeLevel)m_tree.SelectedNode.Level);
                        LoadProfileTreeItemFromFile(typeToAdd);
                        break;

                    default:
                        TreeNode addedNode = AddNode(m_tree.SelectedNode, addedNodeStringID);
                        m_tree.SelectedNode = addedNode;
                        break;
                }
            }
        }

        /// <summary>
        /// The info label is shown only while it has text.
        /// </summary>
        private void m_lblInfo_TextChanged(object sender, EventArgs e)
        {
            m_lblInfo.Visible = !string.IsNullOrEmpty(m_lblInfo.Text);
        }

        /// <summary>
        /// Reset to default: on the root, each child of the profile (the role nodes) is reset;
        /// otherwise only the selected node is. Service-list, handle and PPCP notices follow.
        /// </summary>
        private void resetToDefaultToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TreeNode treeNodeReset = m_tree.SelectedNode;
            if (treeNodeReset != null)
            {
                if (treeNodeReset.Level == 0) // check all services
                {
                    for (int i = 0; i < treeNodeReset.Nodes.Count; i++)
                        ResetToDefault(treeNodeReset.Nodes[i]);

                    // ResetToDefault selects each rebuilt node, so the root is selected again
                    // afterwards.
                    m_tree.SelectedNode = treeNodeReset;
                }
                else
                    ResetToDefault(m_tree.SelectedNode);

                OnServiceListChanged();
                m_parameters.OnHandleChanged();
                m_parameters.OnGapPPCPCharChanged();
            }
        }

        /// <summary>
        /// Replaces one item with its default in the model, keeping its display name and
        /// re-applying GAP security. It then builds a new subtree at the old node's index and
        /// removes the old node. The new node is inserted first, so it takes the old index while
        /// the old node shifts one place down until it is removed.
        /// </summary>
        private void ResetToDefault(TreeNode treeNodeReset)
        {
            CyProfileTreeItem treeNodeItem = (CyProfileTreeItem)treeNodeReset.Tag;
            CyProfileTreeItem defItem = treeNodeItem.ResetToDefault();
            defItem.DisplayName = treeNodeItem.DisplayName;
            defItem.SynchronizeSecurityPermission(m_parameters.BleConfiguration.GapConfiguration.SecurityConfig.SecurityMode,
                                                  m_parameters.BleConfiguration.GapConfiguration.SecurityConfig.SecurityLevel);

            // Replacing by index keeps the item's position in the parent's model list.
            treeNodeItem.Parent.Nodes[treeNodeItem.Parent.Nodes.IndexOf(treeNodeItem)] = defItem;

            m_parameters.SaveProfilesConfig();

            m_tree.BeginUpdate();

            TreeNode resetedNode = AddTreeNode(treeNodeReset.Parent, treeNodeReset.Index, defItem, true);
            treeNodeReset.Parent.Nodes.Remove(treeNodeReset);
            resetedNode.ExpandAll();
            m_tree.SelectedNode = resetedNode;
            m_tree.EndUpdate();
        }
        #endregion

        #region Context menu events

        /// <summary>
        /// Records the node under the pointer for any mouse button, or null when the press misses
        /// every node.
        /// </summary>
        private void m_tree_MouseDown(object sender, MouseEventArgs e)
        {
            m_mouseSelectedNode = m_tree.GetNodeAt(e.X, e.Y);
        }

        /// <summary>
        /// Cancels the menu when the last press hit no node. Otherwise it selects that node first,
        /// which raises AfterSelect and sets the menu items' enabled states before the menu shows.
        /// </summary>
        private void m_contextMenuTree_Opening(object sender, CancelEventArgs e)
        {
            if (m_mouseSelectedNode == null)
            {
                e.Cancel = true;
                return;
            }
            m_tree.SelectedNode = m_mouseSelectedNode;
        }

        #endregion

        /// <summary>
        /// Ctrl+C and Ctrl+V while the tree has focus copy and paste nodes and return true, marking
        /// the key as handled. Other keys go to the base handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool isKeyNeedFurtherProcess = true;
            if (keyData == (Keys.C | Keys.Control) && m_tree.Focused)
            {
                CopyNode();
            }
            else if (keyData == (Keys.V | Keys.Control) && m_tree.Focused)
            {
                PasteNode();
            }
            else
            {
                isKeyNeedFurtherProcess = base.ProcessCmdKey(ref msg, keyData);
            }

            return isKeyNeedFurtherProcess;

        }

        /// <summary>
        /// Detaches the Add-menu handlers from both menus before the owned components are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                UnsubscribeAddMenuFromEvents(m_toolBtnAdd.DropDownItems);
                UnsubscribeAddMenuFromEvents(m_contextBtnAdd.DropDownItems);
            }
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Code GUI

        /// <summary>
        /// Tree depth names; each member's integer value equals TreeNode.Level, which code here
        /// compares through casts and GetHashCode.
        /// </summary>
        private enum CyETreeLevel { TREE_LEVEL_PROFILE, TREE_LEVEL_ROLE, TREE_LEVEL_SERVICE, TREE_LEVEL_CHARACTERISTIC, TREE_LEVEL_DESCRIPTOR }

        /// <summary>
        /// Owns the context menu and image list, so Dispose can release them.
        /// </summary>
        IContainer components;
        SplitContainer m_splitContainer;
        TreeView m_tree;
        ToolStrip m_toolStrip1;
        /// <summary>
        /// Right-side panel for server-role characteristic and descriptor values; its events are
        /// handled above.
        /// </summary>
        CyCharacteristicViewer m_characteristicViewer;
        /// <summary>
        /// Toolbar Add drop-down, rebuilt on each selection; m_contextBtnAdd holds a copy of its
        /// entries.
        /// </summary>
        ToolStripDropDownButton m_toolBtnAdd;
        ToolStripButton m_toolBtnDelete;
        Label m_lblName;
        CyUuidEditor m_uuidEditor;
        CyServiceViewer m_serviceViewer;
        /// <summary>
        /// Image order in this list fixes the meaning of the image index constants and of
        /// level-based icons.
        /// </summary>
        ImageList imageList;
        Label m_separator;
        Label m_lblType;
        Label m_lblInfo;
        ContextMenuStrip m_contextMenuTree;
        ToolStripMenuItem resetToDefaultToolStripMenuItem;
        ToolStripSeparator toolStripMenuItem1;
        ToolStripMenuItem renameToolStripMenuItem;
        ToolStripMenuItem moveUpToolStripMenuItem;
        ToolStripMenuItem moveDownToolStripMenuItem;
        ToolStripMenuItem deleteToolStripMenuItem;
        ToolStripMenuItem m_contextBtnAdd;
        TableLayoutPanel m_tlpHeader;
        FlowLayoutPanel m_flpHeaderName;
        ToolStripContainer toolStripContainer1;
        ToolStrip m_toolStrip2;
        ToolStripButton m_toolBtnRename;
        ToolStripButton m_toolBtnUp;
        ToolStripButton m_toolBtnDown;
        ToolStripSeparator toolStripSeparator2;
        ToolStripButton m_toolBtnExpand;
        ToolStripButton m_toolBtnCollapse;
        ToolStripMenuItem saveToolStripMenuItem;
        ToolStripSeparator toolStripMenuItem2;
        ToolStripDropDownButton m_toolDropBtnLoad;
        ToolStripDropDownButton m_toolDropBtnSave;
        ToolStripMenuItem m_menuItemSaveProfile;
        ToolStripMenuItem m_menuItemSaveSelected;
        ToolStripMenuItem m_menuItemLoadProfile;
        ToolStripSeparator toolStripSeparator1;
        ToolStripButton m_toolBtnCopy;
        ToolStripButton m_toolBtnPaste;
        ToolStripMenuItem copyToolStripMenuItem;
        ToolStripMenuItem pasteToolStripMenuItem;
        ToolStripSeparator toolStripMenuItem3;
        ToolStripSeparator toolStripSeparator3;
        ToolStripMenuItem loadServiceToolStripMenuItem;
        ToolStripMenuItem m_menuItemSaveProfileBds;
        ToolStripMenuItem loadBDSProfileToolStripMenuItem;

        #region Properties
        /// <summary>
        /// True only in sharing mode with export sharing. In that state the toolbar panel and
        /// context menu are disabled and the viewers stay hidden.
        /// </summary>
        bool IsSharingModeExport
        {
            get
            {
                return m_parameters.BleConfiguration.IsSharingMode && m_parameters.BleConfiguration.SharingMode == CyESharingMode.ExportSharing;
            }
        }
        #endregion

        /// <summary>
        /// Creates and lays out the controls, applies texts and layout from resources, sets the
        /// imageList keys 0–13 in the order the icon constants expect, and wires the tree, toolbar
        /// and menu handlers. Viewer and UUID editor events are wired in the parameter constructor
        /// instead.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CyProfilesTab));
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.m_tree = new System.Windows.Forms.TreeView();
            this.m_contextMenuTree = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.m_contextBtnAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resetToDefaultToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.renameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveUpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveDownToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.m_toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.m_toolBtnAdd = new System.Windows.Forms.ToolStripDropDownButton();
            this.m_toolBtnDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_toolDropBtnLoad = new System.Windows.Forms.ToolStripDropDownButton();
            this.m_menuItemLoadProfile = new System.Windows.Forms.ToolStripMenuItem();
            this.loadServiceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.loadBDSProfileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_toolDropBtnSave = new System.Windows.Forms.ToolStripDropDownButton();
            this.m_menuItemSaveProfile = new System.Windows.Forms.ToolStripMenuItem();
            this.m_menuItemSaveProfileBds = new System.Windows.Forms.ToolStripMenuItem();
            this.m_menuItemSaveSelected = new System.Windows.Forms.ToolStripMenuItem();
            this.m_toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.m_toolBtnRename = new System.Windows.Forms.ToolStripButton();
            this.m_toolBtnUp = new System.Windows.Forms.ToolStripButton();
            this.m_toolBtnDown = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.m_toolBtnCopy = new System.Windows.Forms.ToolStripButton();
            this.m_toolBtnPaste = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.m_toolBtnExpand = new System.Windows.Forms.ToolStripButton();
            this.m_toolBtnCollapse = new System.Windows.Forms.ToolStripButton();
            this.m_splitContainer = new System.Windows.Forms.SplitContainer();
            this.m_characteristicViewer = new BLE_v3_10.Controls.CyCharacteristicViewer();
            this.m_separator = new System.Windows.Forms.Label();
            this.m_serviceViewer = new BLE_v3_10.Controls.CyServiceViewer();
            this.m_tlpHeader = new System.Windows.Forms.TableLayoutPanel();
            this.m_uuidEditor = new BLE_v3_10.Controls.CyUuidEditor();
            this.m_lblInfo = new System.Windows.Forms.Label();
            this.m_flpHeaderName = new System.Windows.Forms.FlowLayoutPanel();
            this.m_lblType = new System.Windows.Forms.Label();
            this.m_lblName = new System.Windows.Forms.Label();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.m_contextMenuTree.SuspendLayout();
            this.m_toolStrip1.SuspendLayout();
            this.m_toolStrip2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_splitContainer)).BeginInit();
            this.m_splitContainer.Panel1.SuspendLayout();
            this.m_splitContainer.Panel2.SuspendLayout();
            this.m_splitContainer.SuspendLayout();
            this.m_tlpHeader.SuspendLayout();
            this.m_flpHeaderName.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer1
            // 
            this.toolStripContainer1.BottomToolStripPanelVisible = false;
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.m_tree);
            resources.ApplyResources(this.toolStripContainer1.ContentPanel, "toolStripContainer1.ContentPanel");
            resources.ApplyResources(this.toolStripContainer1, "toolStripContainer1");
            this.toolStripContainer1.LeftToolStripPanelVisible = false;
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.RightToolStripPanelVisible = false;
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.m_toolStrip1);
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.m_toolStrip2);
            // 
            // m_tree
            // 
            this.m_tree.ContextMenuStrip = this.m_contextMenuTree;
            resources.ApplyResources(this.m_tree, "m_tree");
            this.m_tree.HideSelection = false;
            this.m_tree.ImageList = this.imageList;
            this.m_tree.Name = "m_tree";
            this.m_tree.ShowNodeToolTips = true;
            this.m_tree.AfterLabelEdit += new NodeLabelEditEventHandler(this.m_tree_AfterLabelEdit);
            this.m_tree.AfterSelect += new TreeViewEventHandler(this.m_tree_AfterSelect);
            this.m_tree.KeyDown += new KeyEventHandler(this.m_tree_KeyDown);
            this.m_tree.MouseDown += new MouseEventHandler(this.m_tree_MouseDown);
            // 
            // m_contextMenuTree
            // 
            this.m_contextMenuTree.Items.AddRange(new ToolStripItem[] {
            this.m_contextBtnAdd,
            this.deleteToolStripMenuItem,
            this.resetToDefaultToolStripMenuItem,
            this.toolStripMenuItem3,
            this.copyToolStripMenuItem,
            this.pasteToolStripMenuItem,
            this.toolStripMenuItem1,
            this.saveToolStripMenuItem,
            this.toolStripMenuItem2,
            this.renameToolStripMenuItem,
            this.moveUpToolStripMenuItem,
            this.moveDownToolStripMenuItem});
            this.m_contextMenuTree.Name = "m_contextMenuTree";
            resources.ApplyResources(this.m_contextMenuTree, "m_contextMenuTree");
            this.m_contextMenuTree.Opening += new CancelEventHandler(this.m_contextMenuTree_Opening);
            // 
            // m_contextBtnAdd
            // 
            this.m_contextBtnAdd.Image = ResourceGen.Add;
            this.m_contextBtnAdd.Name = "m_contextBtnAdd";
            resources.ApplyResources(this.m_contextBtnAdd, "m_contextBtnAdd");
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Image = ResourceGen.Delete;
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
            this.deleteToolStripMenuItem.Click += new EventHandler(this.m_toolBtnRemove_Click);
            // 
            // resetToDefaultToolStripMenuItem
            // 
            this.resetToDefaultToolStripMenuItem.Image = ResourceGen.Edit_Undo;
            this.resetToDefaultToolStripMenuItem.Name = "resetToDefaultToolStripMenuItem";
            resources.ApplyResources(this.resetToDefaultToolStripMenuItem, "resetToDefaultToolStripMenuItem");
            this.resetToDefaultToolStripMenuItem.Click += new EventHandler(this.resetToDefaultToolStripMenuItem_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            resources.ApplyResources(this.toolStripMenuItem3, "toolStripMenuItem3");
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Image = ResourceGen.Copy;
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            resources.ApplyResources(this.copyToolStripMenuItem, "copyToolStripMenuItem");
            this.copyToolStripMenuItem.Click += new EventHandler(this.m_toolBtnCopy_Click);
            // 
            // pasteToolStripMenuItem
            // 
            this.pasteToolStripMenuItem.Image = ResourceGen.Paste;
            this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
            resources.ApplyResources(this.pasteToolStripMenuItem, "pasteToolStripMenuItem");
            this.pasteToolStripMenuItem.Click += new EventHandler(this.m_toolBtnPaste_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Image = ResourceGen.Save;
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            resources.ApplyResources(this.saveToolStripMenuItem, "saveToolStripMenuItem");
            this.saveToolStripMenuItem.Click += new EventHandler(this.m_toolButtonSave_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            // 
            // renameToolStripMenuItem
            // 
            this.renameToolStripMenuItem.Image = ResourceGen.Rename;
            this.renameToolStripMenuItem.Name = "renameToolStripMenuItem";
            resources.ApplyResources(this.renameToolStripMenuItem, "renameToolStripMenuItem");
            this.renameToolStripMenuItem.Click += new EventHandler(this.m_toolBtnRename_Click);
            // 
            // moveUpToolStripMenuItem
            // 
            this.moveUpToolStripMenuItem.Image = ResourceGen.ArrowUp;
            this.moveUpToolStripMenuItem.Name = "moveUpToolStripMenuItem";
            resources.ApplyResources(this.moveUpToolStripMenuItem, "moveUpToolStripMenuItem");
            this.moveUpToolStripMenuItem.Click += new EventHandler(this.m_toolBtnMove_Click);
            // 
            // moveDownToolStripMenuItem
            // 
            this.moveDownToolStripMenuItem.Image = ResourceGen.ArrowDown;
            this.moveDownToolStripMenuItem.Name = "moveDownToolStripMenuItem";
            resources.ApplyResources(this.moveDownToolStripMenuItem, "moveDownToolStripMenuItem");
            this.moveDownToolStripMenuItem.Click += new EventHandler(this.m_toolBtnMove_Click);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = Color.Transparent;
            this.imageList.Images.SetKeyName(0, "P.png");
            this.imageList.Images.SetKeyName(1, "R.png");
            this.imageList.Images.SetKeyName(2, "S.png");
            this.imageList.Images.SetKeyName(3, "C.png");
            this.imageList.Images.SetKeyName(4, "D.png");
            this.imageList.Images.SetKeyName(5, "S2.png");
            this.imageList.Images.SetKeyName(6, "C2.png");
            this.imageList.Images.SetKeyName(7, "D2.png");
            this.imageList.Images.SetKeyName(8, "Si.png");
            this.imageList.Images.SetKeyName(9, "S2i.png");
            this.imageList.Images.SetKeyName(10, "Ce.png");
            this.imageList.Images.SetKeyName(11, "C2e.png");
            this.imageList.Images.SetKeyName(12, "De.png");
            this.imageList.Images.SetKeyName(13, "D2e.png");
            // 
            // m_toolStrip1
            // 
            resources.ApplyResources(this.m_toolStrip1, "m_toolStrip1");
            this.m_toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
            this.m_toolStrip1.Items.AddRange(new ToolStripItem[] {
            this.m_toolBtnAdd,
            this.m_toolBtnDelete,
            this.toolStripSeparator1,
            this.m_toolDropBtnLoad,
            this.m_toolDropBtnSave});
            this.m_toolStrip1.Name = "m_toolStrip1";
            // 
            // m_toolBtnAdd
            // 
            this.m_toolBtnAdd.Image = ResourceGen.Add;
            resources.ApplyResources(this.m_toolBtnAdd, "m_toolBtnAdd");
            this.m_toolBtnAdd.Name = "m_toolBtnAdd";
            // 
            // m_toolBtnDelete
            // 
            this.m_toolBtnDelete.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_toolBtnDelete.Image = ResourceGen.Delete;
            resources.ApplyResources(this.m_toolBtnDelete, "m_toolBtnDelete");
            this.m_toolBtnDelete.Name = "m_toolBtnDelete";
            this.m_toolBtnDelete.Click += new EventHandler(this.m_toolBtnRemove_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // m_toolDropBtnLoad
            // 
            this.m_toolDropBtnLoad.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_toolDropBtnLoad.DropDownItems.AddRange(new ToolStripItem[] {
            this.m_menuItemLoadProfile,
            this.loadServiceToolStripMenuItem,
            this.loadBDSProfileToolStripMenuItem});
            this.m_toolDropBtnLoad.Image = ResourceGen.OpenFolder;
            resources.ApplyResources(this.m_toolDropBtnLoad, "m_toolDropBtnLoad");
            this.m_toolDropBtnLoad.Name = "m_toolDropBtnLoad";
            // 
            // m_menuItemLoadProfile
            // 
            this.m_menuItemLoadProfile.Name = "m_menuItemLoadProfile";
            resources.ApplyResources(this.m_menuItemLoadProfile, "m_menuItemLoadProfile");
            this.m_menuItemLoadProfile.Click += new EventHandler(this.m_menuItemLoadProfile_Click);
            // 
            // loadServiceToolStripMenuItem
            // 
            this.loadServiceToolStripMenuItem.Name = "loadServiceToolStripMenuItem";
            resources.ApplyResources(this.loadServiceToolStripMenuItem, "loadServiceToolStripMenuItem");
            this.loadServiceToolStripMenuItem.Click += new EventHandler(this.loadServiceToolStripMenuItem_Click);
            // 
            // loadBDSProfileToolStripMenuItem
            // 
            this.loadBDSProfileToolStripMenuItem.Name = "loadBDSProfileToolStripMenuItem";
            resources.ApplyResources(this.loadBDSProfileToolStripMenuItem, "loadBDSProfileToolStripMenuItem");
            this.loadBDSProfileToolStripMenuItem.Click += new EventHandler(this.loadBDSProfileToolStripMenuItem_Click);
            // 
            // m_toolDropBtnSave
            // 
            this.m_toolDropBtnSave.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_toolDropBtnSave.DropDownItems.AddRange(new ToolStripItem[] {
            this.m_menuItemSaveProfile,
            this.m_menuItemSaveProfileBds,
            this.m_menuItemSaveSelected});
            this.m_toolDropBtnSave.Image = ResourceGen.Save;
            resources.ApplyResources(this.m_toolDropBtnSave, "m_toolDropBtnSave");
            this.m_toolDropBtnSave.Name = "m_toolDropBtnSave";
            // 
            // m_menuItemSaveProfile
            // 
            this.m_menuItemSaveProfile.Name = "m_menuItemSaveProfile";
            resources.ApplyResources(this.m_menuItemSaveProfile, "m_menuItemSaveProfile");
            this.m_menuItemSaveProfile.Click += new EventHandler(this.m_toolButtonSave_Click);
            // 
            // m_menuItemSaveProfileBds
            // 
            this.m_menuItemSaveProfileBds.Name = "m_menuItemSaveProfileBds";
            resources.ApplyResources(this.m_menuItemSaveProfileBds, "m_menuItemSaveProfileBds");
            this.m_menuItemSaveProfileBds.Click += new EventHandler(this.m_toolButtonSave_Click);
            // 
            // m_menuItemSaveSelected
            // 
            this.m_menuItemSaveSelected.Name = "m_menuItemSaveSelected";
            resources.ApplyResources(this.m_menuItemSaveSelected, "m_menuItemSaveSelected");
            this.m_menuItemSaveSelected.Click += new EventHandler(this.m_toolButtonSave_Click);
            // 
            // m_toolStrip2
            // 
            resources.ApplyResources(this.m_toolStrip2, "m_toolStrip2");
            this.m_toolStrip2.GripStyle = ToolStripGripStyle.Hidden;
            this.m_toolStrip2.Items.AddRange(new ToolStripItem[] {
            this.m_toolBtnRename,
            this.m_toolBtnUp,
            this.m_toolBtnDown,
            this.toolStripSeparator3,
            this.m_toolBtnCopy,
            this.m_toolBtnPaste,
            this.toolStripSeparator2,
            this.m_toolBtnExpand,
            this.m_toolBtnCollapse});
            this.m_toolStrip2.Name = "m_toolStrip2";
            // 
            // m_toolBtnRename
            // 
            this.m_toolBtnRename.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_toolBtnRename.Image = ResourceGen.Rename;
            resources.ApplyResources(this.m_toolBtnRename, "m_toolBtnRename");
            this.m_toolBtnRename.Name = "m_toolBtnRename";
            this.m_toolBtnRename.Click += new EventHandler(this.m_toolBtnRename_Click);
            // 
            // m_toolBtnUp
            // 
            this.m_toolBtnUp.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_toolBtnUp.Image = ResourceGen.ArrowUp;
            resources.ApplyResources(this.m_toolBtnUp, "m_toolBtnUp");
            this.m_toolBtnUp.Name = "m_toolBtnUp";
            this.m_toolBtnUp.Click += new EventHandler(this.m_toolBtnMove_Click);
            // 
            // m_toolBtnDown
            // 
            this.m_toolBtnDown.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_toolBtnDown.Image = ResourceGen.ArrowDown;
            resources.ApplyResources(this.m_toolBtnDown, "m_toolBtnDown");
            this.m_toolBtnDown.Name = "m_toolBtnDown";
            this.m_toolBtnDown.Click += new EventHandler(this.m_toolBtnMove_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // m_toolBtnCopy
            // 
            this.m_toolBtnCopy.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_toolBtnCopy.Image = ResourceGen.Copy;
            resources.ApplyResources(this.m_toolBtnCopy, "m_toolBtnCopy");
            this.m_toolBtnCopy.Name = "m_toolBtnCopy";
            this.m_toolBtnCopy.Click += new EventHandler(this.m_toolBtnCopy_Click);
            // 
            // m_toolBtnPaste
            // 
            this.m_toolBtnPaste.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_toolBtnPaste.Image = ResourceGen.Paste;
            resources.ApplyResources(this.m_toolBtnPaste, "m_toolBtnPaste");
            this.m_toolBtnPaste.Name = "m_toolBtnPaste";
            this.m_toolBtnPaste.Click += new EventHandler(this.m_toolBtnPaste_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // m_toolBtnExpand
            // 
            this.m_toolBtnExpand.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_toolBtnExpand.Image = ResourceGen.Expand;
            resources.ApplyResources(this.m_toolBtnExpand, "m_toolBtnExpand");
            this.m_toolBtnExpand.Name = "m_toolBtnExpand";
            this.m_toolBtnExpand.Click += new EventHandler(this.m_toolBtnExpand_Click);
            // 
            // m_toolBtnCollapse
            // 
            this.m_toolBtnCollapse.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_toolBtnCollapse.Image = ResourceGen.Collapse;
            resources.ApplyResources(this.m_toolBtnCollapse, "m_toolBtnCollapse");
            this.m_toolBtnCollapse.Name = "m_toolBtnCollapse";
            this.m_toolBtnCollapse.Click += new EventHandler(this.m_toolBtnCollapse_Click);
            // 
            // m_splitContainer
            // 
            this.m_splitContainer.BorderStyle = BorderStyle.Fixed3D;
            resources.ApplyResources(this.m_splitContainer, "m_splitContainer");
            this.m_splitContainer.FixedPanel = FixedPanel.Panel1;
            this.m_splitContainer.Name = "m_splitContainer";
            // 
            // m_splitContainer.Panel1
            // 
            this.m_splitContainer.Panel1.Controls.Add(this.toolStripContainer1);
            // 
            // m_splitContainer.Panel2
            // 
            this.m_splitContainer.Panel2.Controls.Add(this.m_characteristicViewer);
            this.m_splitContainer.Panel2.Controls.Add(this.m_separator);
            this.m_splitContainer.Panel2.Controls.Add(this.m_serviceViewer);
            this.m_splitContainer.Panel2.Controls.Add(this.m_tlpHeader);
            // 
            // m_characteristicViewer
            // 
            resources.ApplyResources(this.m_characteristicViewer, "m_characteristicViewer");
            this.m_characteristicViewer.Name = "m_characteristicViewer";
            // 
            // m_separator
            // 
            this.m_separator.BorderStyle = BorderStyle.Fixed3D;
            resources.ApplyResources(this.m_separator, "m_separator");
            this.m_separator.Name = "m_separator";
            // 
            // m_serviceViewer
            // 
            resources.ApplyResources(this.m_serviceViewer, "m_serviceViewer");
            this.m_serviceViewer.Name = "m_serviceViewer";
            this.m_serviceViewer.Parameters = null;
            // 
            // m_tlpHeader
            // 
            resources.ApplyResources(this.m_tlpHeader, "m_tlpHeader");
            this.m_tlpHeader.Controls.Add(this.m_uuidEditor, 0, 2);
            this.m_tlpHeader.Controls.Add(this.m_lblInfo, 0, 1);
            this.m_tlpHeader.Controls.Add(this.m_flpHeaderName, 0, 0);
            this.m_tlpHeader.Name = "m_tlpHeader";
            // 
            // m_uuidEditor
            // 
            resources.ApplyResources(this.m_uuidEditor, "m_uuidEditor");
            this.m_uuidEditor.Name = "m_uuidEditor";
            // 
            // m_lblInfo
            // 
            resources.ApplyResources(this.m_lblInfo, "m_lblInfo");
            this.m_lblInfo.Name = "m_lblInfo";
            this.m_lblInfo.TextChanged += new EventHandler(this.m_lblInfo_TextChanged);
            // 
            // m_flpHeaderName
            // 
            resources.ApplyResources(this.m_flpHeaderName, "m_flpHeaderName");
            this.m_flpHeaderName.Controls.Add(this.m_lblType);
            this.m_flpHeaderName.Controls.Add(this.m_lblName);
            this.m_flpHeaderName.Name = "m_flpHeaderName";
            // 
            // m_lblType
            // 
            resources.ApplyResources(this.m_lblType, "m_lblType");
            this.m_lblType.Name = "m_lblType";
            // 
            // m_lblName
            // 
            resources.ApplyResources(this.m_lblName, "m_lblName");
            this.m_flpHeaderName.SetFlowBreak(this.m_lblName, true);
            this.m_lblName.Name = "m_lblName";
            // 
            // CyProfilesTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.m_splitContainer);
            this.Name = "CyProfilesTab";
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.m_contextMenuTree.ResumeLayout(false);
            this.m_toolStrip1.ResumeLayout(false);
            this.m_toolStrip1.PerformLayout();
            this.m_toolStrip2.ResumeLayout(false);
            this.m_toolStrip2.PerformLayout();
            this.m_splitContainer.Panel1.ResumeLayout(false);
            this.m_splitContainer.Panel2.ResumeLayout(false);
            this.m_splitContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_splitContainer)).EndInit();
            this.m_splitContainer.ResumeLayout(false);
            this.m_tlpHeader.ResumeLayout(false);
            this.m_tlpHeader.PerformLayout();
            this.m_flpHeaderName.ResumeLayout(false);
            this.m_flpHeaderName.PerformLayout();
            this.ResumeLayout(false);
        }



        #endregion
    }
}
