/*
 * Edits a BLE profile shown as a five-level tree (profile, role, service, characteristic,
 * descriptor) built from m_parameters.BleConfiguration.Profile, and keeps that model and the
 * TreeView in step. Each TreeNode's Tag holds its CyProfileTreeItem, and node Level is read as a
 * CyETreeLevel throughout. Most edits (add from the generated Add menu, delete, rename, move,
 * reset, paste from the clipboard or load from file) change the model item first, mirror the
 * change on tree nodes, notify m_parameters through calls such as OnHandleChanged and
 * OnServiceListChanged, and call SaveProfilesConfig. Selecting a node drives UpdateToolbarMenu and
 * UpdateHeaderPanel and picks the characteristic or service viewer on the right. Events from those
 * viewers flow back to regenerate HID Report characteristics, add or drop property-dependent
 * descriptors, refresh icons and save, and most of those handlers act only while GlobalEditMode is
 * set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using BLE_v3_64.Profiles;
using System.Drawing;
using System.Collections.Specialized;
using BLE_v3_64.Controls;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using System.Collections;
using BLE_v3_64.Utils;

namespace BLE_v3_64.Tabs
{
    /// <summary>
    /// Tab control whose tree mirrors the profile model; the constructor that takes parameters
    /// registers the instance as m_parameters.ProfilesTab and wires the viewer and UUID editor
    /// events.
    /// </summary>
    public class CyProfilesTab : CyEditingWrapperCbControl
    {       
        /// <summary>
        /// Indices into imageList. Indices 0 to 4 are used directly as the image for a plain item
        /// at each tree level, and these constants pick the optional, included-service and
        /// validation-error variants, so they must stay matched to the order in which
        /// InitializeComponent fills the image list.
        /// </summary>
        private const int OPTIONAL_SERVICE_IMAGE_INDEX              = 5;
        private const int OPTIONAL_CHARACTERISTIC_IMAGE_INDEX       = 6;
        private const int OPTIONAL_DESCRIPTOR_IMAGE_INDEX           = 7;
        private const int PRIMARY_SERVICE_INCLUDE_IMAGE_INDEX       = 8;
        private const int OPTIONAL_SERVICE_INCLUDE_IMAGE_INDEX      = 9;
        private const int MANDATORY_CHARACTERISTIC_ERROR_IMAGE_INDEX= 10;
        private const int OPTIONAL_CHARACTERISTIC_ERROR_IMAGE_INDEX = 11;
        private const int MANDATORY_DESCRIPTOR_ERROR_IMAGE_INDEX    = 12;
        private const int OPTIONAL_DESCRIPTOR_ERROR_IMAGE_INDEX     = 13;
        /// <summary>
        /// Tag values for special Add menu entries; menuItemAdd_Click switches on these before
        /// treating any other tag as the string ID of a BLE object to create.
        /// </summary>
        private const string ADD_ALL_SERVICES_KEY                   = "$All";
        private const string ADD_FROM_FILE_KEY                      = "$FromFile";
        private const string ADD_SEPARATOR_KEY                      = "$Separator";
        /// <summary>
        /// Clipboard format name: CopyNode stores the selected item under it and
        /// OnClipboardContentsChanged reads it back.
        /// </summary>
        public const string BLE_CLIPBOARD_FORMAT                    = "BELMERIX";

        /// <summary>
        /// Depth of a node in m_tree. The values equal TreeNode.Level, so the code casts between
        /// the two directly, and level + 1 names the kind of child a node takes.
        /// </summary>
        private enum CyETreeLevel
        {
            TREE_LEVEL_PROFILE = 0,
            TREE_LEVEL_ROLE = 1,
            TREE_LEVEL_SERVICE = 2,
            TREE_LEVEL_CHARACTERISTIC = 3,
            TREE_LEVEL_DESCRIPTOR = 4,
        }

        #region Properties

        /// <summary>
        /// Last profile tree item found on the clipboard in the BLE format, or null. It is static,
        /// so every instance of this tab shares it, and only OnClipboardContentsChanged assigns it.
        /// </summary>
        public static CyProfileTreeItem ClipboardObject
        { get; set; }

        /// <summary>
        /// True only when sharing mode is on and set to export; UpdateToolbarMenu then disables the
        /// top toolbar and the tree context menu.
        /// </summary>
        private bool IsSharingModeExport
        {
            get { return this.m_parameters.BleConfiguration.IsSharingMode && this.m_parameters.BleConfiguration.SharingMode == CyESharingMode.ExportSharing; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Builds only the designer layout: no viewer events are wired and the tab doesn't register
        /// itself with the parameters object.
        /// </summary>
        public CyProfilesTab()
        {
            InitializeComponent();
        }

        public CyProfilesTab(CyParameters parameters)
            : base(parameters)
        {
            InitializeComponent();

            // Registers this tab with the shared parameters object, so code that reaches
            // m_parameters.ProfilesTab gets this instance.
            this.m_parameters.ProfilesTab = this;

            // m_sizePanel is created in code, not by the designer. It sits at the top-left of the
            // right-hand panel, and its width follows the UUID editor (see UpdateSizePanelWidth).
            this.m_splitContainer.Panel2.Controls.Add(this.m_sizePanel);
            this.m_sizePanel.Location = new Point(0, 0);
            this.m_sizePanel.Width = this.m_uuidEditor.Width + 3;

            // Viewer and editor events carry user edits back into this tab, which then saves the
            // profile and updates dependent items; the handlers are in the Events region.
            m_characteristicViewer.DataChanged += m_characteristicViewer_DataChanged;
            m_characteristicViewer.DeviceNameChanged += m_characteristicViewer_DeviceNameChanged;
            m_characteristicViewer.AppearanceChanged += new EventHandler(m_characteristicViewer_AppearanceChanged);
            m_characteristicViewer.IpsCharChanged += new EventHandler(m_characteristicViewer_IpsCharChanged);
            m_characteristicViewer.ReportUpdateRequested += new EventHandler(m_characteristicViewer_ReportUpdateRequested);
            m_characteristicViewer.CharPropertyChanged += new EventHandler(m_characteristicViewer_CharPropertyChanged);
            m_uuidEditor.DataChanged += new EventHandler(m_uuidEditor_DataChanged);
            m_serviceViewer.IncludedServicesChanged += new EventHandler(m_serviceViewer_IncludedServicesChanged);
        }

        #endregion

        #region Properties

        public override string TabName
        { get { return "Profile"; } }

        #endregion
      
        #region Event handlers

        /// <summary>
        /// The cached ClipboardObject is cleared first, so it stays null when the data is missing,
        /// is of another type, or reading it throws; the paste buttons are re-evaluated in every
        /// case.
        /// </summary>
        protected override void OnClipboardContentsChanged(EventArgs e)
        {
            ClipboardObject = null;
            try
            {
                IDataObject iData = Clipboard.GetDataObject();
                if (iData != null && iData.GetDataPresent(BLE_CLIPBOARD_FORMAT))
                {
                    // The as-cast yields null when the stored object isn't a CyProfileTreeItem.
                    ClipboardObject = iData.GetData(BLE_CLIPBOARD_FORMAT) as CyProfileTreeItem;
                }
            }
            catch (Exception) { ClipboardObject = null; }
            UpdatePasteToolBtns();
        }

        #endregion

        #region Other methods

        /// <summary>
        /// Full refresh. The order matters: the toolbar and header read m_tree.SelectedNode, which
        /// BuildTree sets to the root node.
        /// </summary>
        public void UpdateUI()
        {
            this.BuildTree();
            this.UpdateToolbarMenu();
            this.UpdateHeaderPanel();
        }

        private void BuildTree()
        {
            // Every node is dropped, so the tree is rebuilt wholly from the model, with the
            // profile item as the single root.
            this.m_tree.Nodes.Clear();
            
            CyProfileExt profile = this.m_parameters.BleConfiguration.Profile;

            // An insert index of -1 means append; AddTreeNode recurses through every descendant of
            // the profile.
            this.AddTreeNode(null, -1, profile, true);
            
            this.m_tree.ExpandAll();

            // An empty tree leaves the selection unset.
            if (this.m_tree.Nodes.Count > 0)
            {
                this.m_tree.SelectedNode = this.m_tree.Nodes[0];
            }
        }

        /// <summary>
        /// Creates a TreeNode for obj under parentNode, or at the root when parentNode is null, and
        /// recursively adds its whole subtree in model order. An insertIndex inside 0..Count-1
        /// inserts at that position; any other value, such as -1 or Count, appends. The node key is
        /// obj.ID as a string, its text is DisplayName and its Tag is obj itself. Returns the node
        /// for obj, not one of its children.
        /// </summary>
        private TreeNode AddTreeNode(TreeNode parentNode, int insertIndex, CyProfileTreeItem obj, bool active)
        {
            // Root nodes are level 0 and each child is one deeper than its parent; for example, a
            // characteristic under a service at level 2 gets level 3, which selects its image.
            int level = parentNode == null ? 0 : parentNode.Level + 1;

            TreeNodeCollection parentCollection = parentNode == null ? this.m_tree.Nodes : parentNode.Nodes;
            TreeNode node = insertIndex >= 0 && insertIndex < parentCollection.Count ?
                parentCollection.Insert(insertIndex, obj.ID.ToString(), obj.DisplayName) : parentCollection.Add(obj.ID.ToString(), obj.DisplayName);
            node.Tag = obj;
            node.ImageIndex = GetNodeImageIndex(level, obj);
            node.SelectedImageIndex = node.ImageIndex;
            // The active flag only changes the text colour, and every recursive call passes true.
            SetNodeActive(node, active);

            for (int i = 0; i < obj.Nodes.Count; i++)
            {
                AddTreeNode(node, -1, obj.Nodes[i], true);
            }

            return node;
        }

        /// <summary>
        /// Chooses the imageList index for an item at a tree level. The default is the level
        /// itself. Services with at least one included service get 8 when mandatory or 9 otherwise,
        /// and other non-mandatory services get 5. Characteristics and descriptors are validated on
        /// every call: with errors they get 10/12 when mandatory or 11/13 otherwise; without errors
        /// a non-mandatory one gets 6/7 and a mandatory one keeps its level image. Profile and role
        /// items always keep their level image.
        /// </summary>
        private static int GetNodeImageIndex(int level, CyProfileTreeItem obj)
        {
            int index = level;
            if (obj is CyServiceExt)
            {
                CyServiceExt service = (CyServiceExt)obj;
                bool mandatoryService = service.GetRequirement() == CyERequirement.Mandatory;
                
                // A null IncludedServices list counts as having no included services.
                if (service.IncludedServices != null && service.IncludedServices.Count > 0)
                {
                    index = mandatoryService ? PRIMARY_SERVICE_INCLUDE_IMAGE_INDEX : OPTIONAL_SERVICE_INCLUDE_IMAGE_INDEX;
                }
                else
                {
                    if (!mandatoryService)
                    {
                        index = OPTIONAL_SERVICE_IMAGE_INDEX;
                    }
                }                
            }
            else if (obj is CyBaseCharDescExt)
            {
                CyBaseCharDescExt cd = (CyBaseCharDescExt)obj;
                // validation
                List<CyCustErr> errors = cd.ValidateFields();
                // Worked case: a mandatory characteristic at level 3 with one validation error
                // gets 10, and with no errors it keeps 3.
                if (cd.GetRequirement() == CyERequirement.Mandatory)
                {               
                    if (errors.Count > 0)
                    {
                        // Any item here that isn't a CyCharacteristicExt is given the descriptor
                        // variant.
                        index = cd is CyCharacteristicExt ? MANDATORY_CHARACTERISTIC_ERROR_IMAGE_INDEX : MANDATORY_DESCRIPTOR_ERROR_IMAGE_INDEX;
                    }
                }
                else
                {
                    if (errors.Count > 0)
                    {
                        index = cd is CyCharacteristicExt ? OPTIONAL_CHARACTERISTIC_ERROR_IMAGE_INDEX : OPTIONAL_DESCRIPTOR_ERROR_IMAGE_INDEX;
                    }
                    else
                    {
                        index = cd is CyCharacteristicExt ? OPTIONAL_CHARACTERISTIC_IMAGE_INDEX : OPTIONAL_DESCRIPTOR_IMAGE_INDEX;
                    }
                }
                
            }

            return index;
        }

        /// <summary>
        /// Inactive nodes are drawn in the system grey text colour; active ones use the tree's own
        /// fore colour.
        /// </summary>
        private void SetNodeActive(TreeNode node, bool active)
        {
            node.ForeColor = active ? this.m_tree.ForeColor : SystemColors.GrayText;
        }
        
        /// <summary>
        /// Rebuilds the toolbar Add drop-down for the selected node, then mirrors it into the
        /// context menu. The entries are objects of the next level down: services under a role,
        /// characteristics under a service, descriptors under a characteristic. The profile and
        /// descriptor levels get no entries and a disabled button. Each entry's Tag holds the
        /// string ID or special key that menuItemAdd_Click acts on. Custom mode widens the choice;
        /// at service level it offers characteristics grouped by service.
        /// </summary>
        private void UpdateAddBtn()
        {
            // With no selection both Add buttons are disabled, and the existing drop-down entries
            // are left as they are.
            if (this.m_tree.SelectedNode == null)
            {
                this.m_toolBtnAdd.Enabled = false;
                this.m_contextBtnAdd.Enabled = false;
                return;
            }

            // customMode starts from the configuration flag and is also switched on when the
            // selected item itself is custom, so such a node gets the widened menu even outside
            // custom mode.
            bool customMode = this.m_parameters.BleConfiguration.IsCustomMode;
            if (this.m_tree.SelectedNode.Tag != null)
            {
                customMode |= CyProfileData.IsCustomBleObject((CyProfileTreeItem)this.m_tree.SelectedNode.Tag);
            }

            // The node level is cast straight to the enum: level 1 is a role, 2 a service and 3 a
            // characteristic.
            CyETreeLevel btnLevel = (CyETreeLevel)this.m_tree.SelectedNode.Level;
            bool enabled = (btnLevel != CyETreeLevel.TREE_LEVEL_PROFILE) && 
                           (btnLevel != CyETreeLevel.TREE_LEVEL_DESCRIPTOR);
            
            // Handlers are detached before the items are cleared; every rebuilt entry attaches
            // menuItemAdd_Click afresh.
            UnsubscribeAddMenuFromEvents(this.m_toolBtnAdd.DropDownItems);
            this.m_toolBtnAdd.DropDownItems.Clear();

            if (enabled)
            {
                // Starts from every known object of the child type as an ordered dictionary keyed
                // by string ID with the display name as its value, so entries keep their order and
                // can be removed by key.
                OrderedDictionary dropDownList = CyUtils.ConvertDictionaryToOrderedDict(
                                                 CyProfileData.GetBleObjectsIDList(GetBleTypeToAddByNodeLevel(btnLevel)));

                // At a custom service the menu holds one submenu per known service that has
                // default characteristics, each listing those characteristics, then a separator
                // and the single custom characteristic.
                if (customMode && btnLevel == CyETreeLevel.TREE_LEVEL_SERVICE)
                {
                    // Build sub menu for Characterstics
                    OrderedDictionary serDictionary = CyUtils.ConvertDictionaryToOrderedDict(CyProfileData.GetBleObjectsIDList(
                        CyEBleOblectType.SERVICE));

                    foreach (DictionaryEntry ser in serDictionary)
                    {
                        // The generic custom service is not offered as a submenu.
                        if (ser.Key.ToString() == "org.bluetooth.service.custom")
                        {
                            continue;
                        }

                        List<string> charList = CyServiceExt.GetDefaultCharacteristicsID(
                            (CyService)CyProfileData.BleObjects[ser.Key.ToString()]);
                        // A service with no default characteristics gets no submenu.
                        if (charList.Count > 0)
                        {
                            ToolStripMenuItem serMenuItem = new ToolStripMenuItem(ser.Value.ToString());
                            // The submenu header gets a Tag but no Click handler; only its
                            // children create items.
                            serMenuItem.Tag = ser.Key;
                            this.m_toolBtnAdd.DropDownItems.Add(serMenuItem);

                            for (int i = 0; i < charList.Count; i++)
                            {
                                CyCharacteristic target = (CyCharacteristic)CyProfileData.BleObjects[charList[i]];
                                ToolStripItem charItem = serMenuItem.DropDownItems.Add(target.name);
                                charItem.Tag = charList[i];
                                charItem.Click += new EventHandler(menuItemAdd_Click);
                            }
                        }
                    }
                    this.m_toolBtnAdd.DropDownItems.Add("-");

                    // The custom characteristic always appears as a top-level entry after the
                    // separator.
                    CyCharacteristic customChar = (CyCharacteristic)CyProfileData.BleObjects[CyCharacteristicExt.CUSTOM_STRINGID];
                    ToolStripItem charItem2 = this.m_toolBtnAdd.DropDownItems.Add(customChar.name);
                    charItem2.Tag = CyCharacteristicExt.CUSTOM_STRINGID;
                    charItem2.Click += new EventHandler(menuItemAdd_Click);
                }
                else
                {
                    CyProfileTreeItem currObj = (CyProfileTreeItem)this.m_tree.SelectedNode.Tag;

                    // At role level a client role also gets an All Services entry, and the GAP and
                    // GATT services are never offered.
                    if (btnLevel == CyETreeLevel.TREE_LEVEL_ROLE)
                    {
                        if (currObj.GetGattRoleType() == CyEGattRole.CLIENT)
                        {
                            dropDownList.Add(ADD_ALL_SERVICES_KEY, ResourceGen.MenuItemAllServicesText);
                        }

                        // Removing a key that isn't present leaves the dictionary unchanged.
                        dropDownList.Remove(CyServiceExt.GAP_SERVICE_STRINGID);
                        dropDownList.Remove(CyServiceExt.GATT_SERVICE_STRINGID);
                    }

                    // Outside custom mode and below the role level the menu is cut down to the
                    // children the selected item declares. The filtered list follows the declared
                    // order, not the catalogue order, and a child declared twice appears once.
                    if (!customMode && btnLevel != CyETreeLevel.TREE_LEVEL_ROLE)
                    {
                        // Be sure there is only declared children in menu
                        List<string> allDeclaredCildren = currObj.GetAllDeclaredChildren();
                        
                        // When the profile contains the HID service, a characteristic may also
                        // take a Report Reference descriptor even if it doesn't declare one.
                        if (btnLevel == CyETreeLevel.TREE_LEVEL_CHARACTERISTIC && CyProfileData.ServicePresentInProfile(
                            this.m_parameters.BleConfiguration.Profile, CyServiceExt.HID_SERVICE_STRINGID))
                        {
                            if (!allDeclaredCildren.Contains(CyDescriptorExt.REPORT_REFERENCE_STRINGID))
                            {
                                allDeclaredCildren.Add(CyDescriptorExt.REPORT_REFERENCE_STRINGID);
                            }
                        }

                        // Example: declared children [A, B, A, X], where X is not in the
                        // catalogue, give the menu [A, B] in that order.
                        OrderedDictionary filtDropDownList = new OrderedDictionary();

                        for (int i = 0; i < allDeclaredCildren.Count; i++)
                        {
                            if (dropDownList.Contains(allDeclaredCildren[i]) && !filtDropDownList.Contains(allDeclaredCildren[i]))
                            {
                                filtDropDownList.Add(allDeclaredCildren[i], dropDownList[allDeclaredCildren[i]]);
                            }
                        }

                        dropDownList = filtDropDownList;
                    }

                    // Show from dictionaries
                    foreach (DictionaryEntry de in dropDownList)
                    {
                        // Each entry whose ID counts as custom is preceded by a separator, which
                        // sets custom entries apart from standard ones.
                        if (CyProfileData.IsCustomBleObjectStringID(de.Key.ToString()))
                        {
                            this.m_toolBtnAdd.DropDownItems.Add("-");
                        }
                        ToolStripItem item = this.m_toolBtnAdd.DropDownItems.Add(de.Value.ToString());
                        item.Tag = de.Key.ToString();
                        item.Click += new EventHandler(menuItemAdd_Click);
                    }
                }

                // Show menu 'From File'
                if (customMode || btnLevel == CyETreeLevel.TREE_LEVEL_ROLE)
                {
                    this.m_toolBtnAdd.DropDownItems.Add("-");
                    ToolStripItem itemFromFile = this.m_toolBtnAdd.DropDownItems.Add(ResourceGen.MenuItemFromFileText);
                    itemFromFile.Tag = ADD_FROM_FILE_KEY;
                    itemFromFile.Image = ResourceGen.OpenFolder;
                    itemFromFile.Click += new EventHandler(menuItemAdd_Click);
                }
            }

            // The caption names the child kind; for example, a selected service (level 2) shows
            // the Add text followed by the level-3 characteristic label. A disabled button shows
            // the bare Add text.
            this.m_toolBtnAdd.Text = enabled ? String.Format("{0} {1}", ResourceGen.BtnTextAdd, GetNodeTypeText((CyETreeLevel)(btnLevel + 1))) : ResourceGen.BtnTextAdd;
            // The button is also disabled when filtering left nothing to add.
            this.m_toolBtnAdd.Enabled = enabled && this.m_toolBtnAdd.DropDownItems.Count > 0;
            UpdateContextAddBtn();
        }

        /// <summary>
        /// Copies the toolbar Add button's caption, enabled state and entries into the context
        /// menu's Add item, one submenu deep. It builds new items rather than reusing the
        /// toolbar's, because adding an existing ToolStripItem to another collection moves it out
        /// of the first.
        /// </summary>
        private void UpdateContextAddBtn()
        {
            this.m_contextBtnAdd.Text = m_toolBtnAdd.Text;
            this.m_contextBtnAdd.Enabled = m_toolBtnAdd.Enabled;
            
            UnsubscribeAddMenuFromEvents(this.m_contextBtnAdd.DropDownItems);
            this.m_contextBtnAdd.DropDownItems.Clear();

            for (int i = 0; i < this.m_toolBtnAdd.DropDownItems.Count; i++)
            {
                // Separators become new separators in the copy.
                if (this.m_toolBtnAdd.DropDownItems[i] is ToolStripSeparator)
                {
                    this.m_contextBtnAdd.DropDownItems.Add("-");
                }
                else if (this.m_toolBtnAdd.DropDownItems[i] is ToolStripMenuItem)
                {
                    ToolStripMenuItem currentMenuItem = (ToolStripMenuItem)this.m_toolBtnAdd.DropDownItems[i];
                    
                    // Leaf entries are copied directly; an entry with a submenu gets a new header
                    // item, without Tag or handler, plus a copy of each child.
                    if (currentMenuItem.DropDownItems.Count == 0)
                    {
                        CopyToolStripItemToAddContextMenu(this.m_toolBtnAdd.DropDownItems[i], this.m_contextBtnAdd.DropDownItems);
                        continue;
                    }

                    ToolStripMenuItem newMenu = new ToolStripMenuItem(this.m_toolBtnAdd.DropDownItems[i].Text);
                    this.m_contextBtnAdd.DropDownItems.Add(newMenu);

                    for (int j = 0; j < currentMenuItem.DropDownItems.Count; j++)
                    {
                        CopyToolStripItemToAddContextMenu(currentMenuItem.DropDownItems[j], newMenu.DropDownItems);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a copy of one Add entry to destinationCollection, carrying over its text, Tag and
        /// image and attaching menuItemAdd_Click, so the copy acts the same as the toolbar entry.
        /// </summary>
        private void CopyToolStripItemToAddContextMenu(ToolStripItem originalItem, ToolStripItemCollection destinationCollection)
        {
            if (originalItem is ToolStripSeparator)
            {
                destinationCollection.Add("-");
                return;
            }

            ToolStripItem newItem = destinationCollection.Add(originalItem.Text);
            newItem.Tag = originalItem.Tag;
            newItem.Image = originalItem.Image;
            newItem.Click += new EventHandler(menuItemAdd_Click);
        }

        /// <summary>
        /// Detaches menuItemAdd_Click from every item in the collection and from the items of each
        /// one-level submenu, without removing any item. Removing a handler that was never attached
        /// has no effect, so headers and separators need no special case.
        /// </summary>
        private void UnsubscribeAddMenuFromEvents(ToolStripItemCollection menuItems)
        {
            for (int i = 0; i < menuItems.Count; i++)
            {
                menuItems[i].Click -= new EventHandler(menuItemAdd_Click);

                if (menuItems[i] is ToolStripMenuItem)
                {
                    ToolStripMenuItem currentMenuItem = (ToolStripMenuItem)menuItems[i];
                    for (int j = 0; j < currentMenuItem.DropDownItems.Count; j++)
                    {
                        currentMenuItem.DropDownItems[j].Click -= new EventHandler(menuItemAdd_Click);
                    }
                }
            }
        }
        
        /// <summary>
        /// Maps a parent level to the type of child it takes: role to service, service to
        /// characteristic, characteristic to descriptor. The profile and descriptor levels fall
        /// through to the SERVICE default.
        /// </summary>
        private CyEBleOblectType GetBleTypeToAddByNodeLevel(CyETreeLevel nodeLevel)
        {
            CyEBleOblectType bleType = CyEBleOblectType.SERVICE;

            switch (nodeLevel)
            {
                case CyETreeLevel.TREE_LEVEL_ROLE:
                    bleType = CyEBleOblectType.SERVICE;
                    break;
                case CyETreeLevel.TREE_LEVEL_SERVICE:
                    bleType = CyEBleOblectType.CHARACTERISTIC;
                    break;
                case CyETreeLevel.TREE_LEVEL_CHARACTERISTIC:
                    bleType = CyEBleOblectType.DESCRIPTOR;
                    break;
            }

            return bleType;
        }

        /// <summary>
        /// Creates a child item with the given string ID under the item on parentNode, builds its
        /// tree node, expands it and returns it. The model call depends on the parent's level; at
        /// any other level nothing is created and null is returned. Afterwards the new item's
        /// permissions are aligned with the GAP security mode and level, and the profile is saved
        /// before the node is built.
        /// </summary>
        private TreeNode AddNode(TreeNode parentNode, string newNodeStringID)
        {
            CyProfileTreeItem newNode = null;
            TreeNode addedNode = null;
            switch ((CyETreeLevel)parentNode.Level)
            {
                case CyETreeLevel.TREE_LEVEL_ROLE:
                    newNode = ((CyProfileRoleExt)parentNode.Tag).AddNewService(newNodeStringID);
                    // The notification runs right after the model changes. It refreshes the icons
                    // of existing nodes; the new service's node doesn't exist yet and gets its
                    // icon when AddTreeNode builds it.
                    OnServiceListChanged();
                    break;
                case CyETreeLevel.TREE_LEVEL_SERVICE:
                    newNode = ((CyServiceExt)parentNode.Tag).AddNewCharacteristic(newNodeStringID);

                    // Adding one of these three GAP characteristics triggers its own notification
                    // on the parameters object.
                    if (newNode.StringID == CyCharacteristicExt.GAP_PPCP_STRINGID)
                    {
                        this.m_parameters.OnGapPPCPCharChanged();
                    }
                    else if (newNode.StringID == CyCharacteristicExt.GAP_DEVICE_NAME_STRINGID)
                    {
                        this.m_parameters.OnDeviceNameChanged(false);
                    }
                    else if (newNode.StringID == CyCharacteristicExt.GAP_APPEARANCE_STRINGID)
                    {
                        this.m_parameters.OnAppearanceChanged(false);
                    }

                    break;
                case CyETreeLevel.TREE_LEVEL_CHARACTERISTIC:
                    newNode = ((CyCharacteristicExt)parentNode.Tag).AddNewDescriptor(newNodeStringID);
                    break;
            }

            // The handle-change notification runs even when no item was created.
            this.m_parameters.OnHandleChanged();

            if (newNode != null)
            {
                // The new item's permissions follow the current GAP security mode and level.
                newNode.SynchronizeSecurityPermission(
                    this.m_parameters.BleConfiguration.GapConfiguration.SecurityConfig.SecurityMode,
                    this.m_parameters.BleConfiguration.GapConfiguration.SecurityConfig.SecurityLevel);
                this.m_parameters.SaveProfilesConfig();
                addedNode = this.AddTreeNode(parentNode, -1, newNode, true);
                addedNode.ExpandAll();
            }

            return addedNode;
        }

        /// <summary>
        /// Deletes an item from the model and its node from the tree without asking, and does
        /// nothing for a null node or for anything CanDeleteNode refuses. The model is changed
        /// first, the node is removed after the notifications, and the profile is saved last.
        /// </summary>
        private void DeleteNode(TreeNode node)
        {
            if (node == null)
            {
                return;
            }

            if (!CanDeleteNode(node))
            {
                return;
            }

            CyProfileTreeItem currentObj = (CyProfileTreeItem)node.Tag;

            currentObj.Delete();
            // Deleting a service refreshes the service list; otherwise the appearance or device
            // name characteristic gets its own notification. The checks are exclusive, so at most
            // one runs.
            if (node.Level == (int)CyETreeLevel.TREE_LEVEL_SERVICE)
            {
                OnServiceListChanged();
            }
            else if (currentObj.StringID == CyCharacteristicExt.GAP_APPEARANCE_STRINGID)
            {
                this.m_parameters.OnAppearanceChanged(false);
            }
            else if (currentObj.StringID == CyCharacteristicExt.GAP_DEVICE_NAME_STRINGID)
            {
                this.m_parameters.OnDeviceNameChanged(false);
            }
            this.m_parameters.OnHandleChanged();
            // node.Parent exists here because CanDeleteNode refuses profile and role nodes,
            // leaving only nodes at level 2 or deeper.
            node.Parent.Nodes.Remove(node);
            this.m_parameters.SaveProfilesConfig();
        }

        /// <summary>
        /// User-facing delete: it makes the same checks as DeleteNode, then shows a Yes/No prompt,
        /// and any answer but Yes leaves the profile untouched.
        /// </summary>
        private void DeleteNodeWithConfirmation(TreeNode node)
        {
            if (node == null)
            {
                return;
            }

            if (!CanDeleteNode(node))
            {
                return;
            }

            DialogResult result = MessageBox.Show(this.GetDeleteConfirmationMessage(node), ResourceGen.ConfirmDialogHeader, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (result == DialogResult.Yes)
            {
                this.DeleteNode(node);
            }
        }

        /// <summary>
        /// Mandatory characteristics and descriptors get a stronger prompt that also names the
        /// lower-cased node type; every other item gets the plain message with the node text.
        /// </summary>
        private string GetDeleteConfirmationMessage(TreeNode node)
        {
            CyProfileTreeItem currentObj = (CyProfileTreeItem)node.Tag;
            string deleteMessage = "";

            if (currentObj is CyBaseCharDescExt && ((CyBaseCharDescExt)currentObj).GetRequirement() == CyERequirement.Mandatory)
            {
                deleteMessage = String.Format(ResourceGen.MsgDeleteMandatoryConfirmation, node.Text, GetNodeTypeText((CyETreeLevel)node.Level).ToLower());
            }
            else
            {
                deleteMessage = String.Format(ResourceGen.MsgDeleteConfirmation, node.Text);
            }

            return deleteMessage;
        }

        /// <summary>
        /// Profile and role nodes can never be deleted. A mandatory service can be deleted only
        /// while a sibling holding a different item with the same string ID exists, so at least one
        /// instance remains. Every other node, including mandatory characteristics and descriptors,
        /// can be deleted.
        /// </summary>
        private static bool CanDeleteNode(TreeNode node)
        {
            if (node == null)
            {
                return false;
            }

            if (node.Level == (int)CyETreeLevel.TREE_LEVEL_PROFILE || node.Level == (int)CyETreeLevel.TREE_LEVEL_ROLE)
            {
                return false;
            }

            CyProfileTreeItem currobj = (CyProfileTreeItem)node.Tag;

            if (currobj is CyServiceExt && ((CyServiceExt)currobj).GetRequirement() == CyERequirement.Mandatory)
            {
                TreeNode parentOfSelected = node.Parent;
                // Example: with two copies of the same mandatory service under one role, either
                // may go, but the one left then returns false.
                for (int i = 0; i < parentOfSelected.Nodes.Count; i++)
                {
                    CyProfileTreeItem peerTmp = (CyProfileTreeItem)parentOfSelected.Nodes[i].Tag;
                    // Comparing references skips the node's own item.
                    if (peerTmp != currobj && peerTmp.StringID == currobj.StringID)
                    {
                        return true;
                    }
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// A node moves one step within its parent. The answer is false for a null node, for
        /// profile and role nodes, for the first node when moving up and for the last when moving
        /// down. Characteristics of the WPT service, and descriptors whose characteristic sits in
        /// it, stay fixed in place.
        /// </summary>
        private static bool CanMoveNode(TreeNode node, bool moveUp)
        {
            if (node == null)
            {
                return false;
            }

            if (node.Level == (int)CyETreeLevel.TREE_LEVEL_PROFILE || node.Level == (int)CyETreeLevel.TREE_LEVEL_ROLE)
            {
                return false;
            }

            if (moveUp && node.Index == 0)
            {
                return false;
            }

            if (!moveUp && node.Index == node.Parent.Nodes.Count - 1)
            {
                return false;
            }

            CyProfileTreeItem currobj = (CyProfileTreeItem)node.Tag;

            if ((currobj.Parent != null && currobj.Parent.StringID == CyServiceExt.WPT_SERVICE_STRINGID) ||
                (currobj.Parent != null && currobj.Parent.Parent != null && currobj.Parent.Parent.StringID == CyServiceExt.WPT_SERVICE_STRINGID))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only service, characteristic and descriptor nodes can be copied or exported; a null node
        /// and profile and role nodes can't.
        /// </summary>
        private static bool CanCopyExportNode(TreeNode node)
        {
            if (node == null)
            {
                return false;
            }

            if (node.Level == (int)CyETreeLevel.TREE_LEVEL_PROFILE || node.Level == (int)CyETreeLevel.TREE_LEVEL_ROLE)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Decides whether loadedItem may go under parentTreeNode. The loaded item's level comes
        /// from the object type of its string ID. It fits one level below the target, such as a
        /// service onto a role, or at the same level as a copyable target, in which case
        /// LoadProfileTreeItem adds it as a sibling. A null target, a null item or parent item, or
        /// an empty string ID gives false.
        /// </summary>
        private bool CanPasteImportNode(CyProfileTreeItem loadedItem, TreeNode parentTreeNode)
        {
            if (parentTreeNode != null)
            {
                CyProfileTreeItem parentItem = (CyProfileTreeItem)parentTreeNode.Tag;
                if (loadedItem != null && parentItem != null && !String.IsNullOrEmpty(loadedItem.StringID))
                {
                    CyETreeLevel loadedTreeLevel = GetTreeLevelByType(CyProfileData.GetBleObjectType(loadedItem.StringID));

                    // Example: a characteristic (level 3) pasted on a service (level 2) passes the
                    // first test, and pasted on another characteristic it passes the second.
                    if (loadedTreeLevel == (CyETreeLevel)parentTreeNode.Level + 1 ||
                        (loadedTreeLevel == (CyETreeLevel)parentTreeNode.Level && CanCopyExportNode(parentTreeNode)))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Fills the header labels and the UUID editor from the selected node, or blanks them when
        /// nothing is selected, then resizes m_sizePanel to fit the editor.
        /// </summary>
        private void UpdateHeaderPanel()
        {
            if (this.m_tree.SelectedNode == null)
            {
                this.m_lblName.Text = "";
                this.m_lblType.Text = "";
                this.m_lblInfo.Text = "";
                this.m_uuidEditor.ChangeNode(null, false);
            }
            else
            {
                CyProfileTreeItem obj = (CyProfileTreeItem)this.m_tree.SelectedNode.Tag;
                this.m_lblName.Text = obj.Name;
                this.m_lblType.Text = GetNodeTypeText((CyETreeLevel)this.m_tree.SelectedNode.Level) + ":";
                this.m_lblInfo.Text = GetInfoText(this.m_tree.SelectedNode);
                // The editor receives the custom-mode flag along with the item.
                this.m_uuidEditor.ChangeNode((CyProfileTreeItem)this.m_tree.SelectedNode.Tag, this.m_parameters.BleConfiguration.IsCustomMode);
            }
            UpdateSizePanelWidth();
        }

        /// <summary>
        /// Returns the item's info text with surrounding carriage returns, line feeds, tabs and
        /// spaces removed, or an empty string for a null node or empty text. An empty result hides
        /// m_lblInfo through its TextChanged handler.
        /// </summary>
        private string GetInfoText(TreeNode treeNode)
        { 
            string infoText = "";

            if (treeNode != null)
            {
                CyProfileTreeItem currObj = (CyProfileTreeItem)treeNode.Tag;
                if (!String.IsNullOrEmpty(currObj.InfoText))
                {
                    infoText = currObj.InfoText.Trim(new char[] { '\r', '\n', '\t', ' ' });
                }
            }
            return infoText;
        }

        /// <summary>
        /// Maps a tree level to its resource label; a value outside the five levels gives an empty
        /// string.
        /// </summary>
        private static string GetNodeTypeText(CyETreeLevel level)
        {
            string typeText = "";
            switch (level)
            {
                case CyETreeLevel.TREE_LEVEL_PROFILE: typeText = ResourceGen.TreeNodeLabelProfile;
                    break;
                case CyETreeLevel.TREE_LEVEL_ROLE: typeText = ResourceGen.TreeNodeLabelProfileRole;
                    break;
                case CyETreeLevel.TREE_LEVEL_SERVICE: typeText = ResourceGen.TreeNodeLabelService;
                    break;
                case CyETreeLevel.TREE_LEVEL_CHARACTERISTIC: typeText = ResourceGen.TreeNodeLabelCharacteristic;
                    break;
                case CyETreeLevel.TREE_LEVEL_DESCRIPTOR: typeText = ResourceGen.TreeNodeLabelDescriptor;
                    break;
            }
            return typeText;
        }

        /// <summary>
        /// Maps an object type to the tree level its items occupy. No object type maps to the role
        /// level, and unmatched types give the profile level.
        /// </summary>
        private static CyETreeLevel GetTreeLevelByType(CyEBleOblectType objType)
        {
            CyETreeLevel level = CyETreeLevel.TREE_LEVEL_PROFILE;
            switch (objType)
            {
                case CyEBleOblectType.PROFILE: level = CyETreeLevel.TREE_LEVEL_PROFILE;
                    break;
                case CyEBleOblectType.SERVICE: level = CyETreeLevel.TREE_LEVEL_SERVICE;
                    break;
                case CyEBleOblectType.CHARACTERISTIC: level = CyETreeLevel.TREE_LEVEL_CHARACTERISTIC;
                    break;
                case CyEBleOblectType.DESCRIPTOR: level = CyETreeLevel.TREE_LEVEL_DESCRIPTOR;
                    break;
            }
            return level;
        }

        /// <summary>
        /// Sets the enabled state of every action from the selected node. UpdateAddBtn runs inside
        /// a try block, so an exception while building the Add menu doesn't stop the remaining
        /// buttons from updating. The context menu items copy the toolbar states.
        /// </summary>
        private void UpdateToolbarMenu()
        {
            try
            {
                this.UpdateAddBtn();
            }
            catch (Exception) { }
            this.m_toolBtnDelete.Enabled = CanDeleteNode(this.m_tree.SelectedNode);
            this.m_toolBtnRename.Enabled = this.m_tree.SelectedNode != null;
            this.m_toolBtnUp.Enabled = CanMoveNode(this.m_tree.SelectedNode, true);
            this.m_toolBtnDown.Enabled = CanMoveNode(this.m_tree.SelectedNode, false);
            this.m_toolBtnCopy.Enabled = CanCopyExportNode(this.m_tree.SelectedNode);
            this.m_menuItemSaveSelected.Visible = CanCopyExportNode(this.m_tree.SelectedNode);
            if (this.m_tree.SelectedNode != null)
            {
                // The Save Selected caption includes the selected node's type label.
                this.m_menuItemSaveSelected.Text = string.Format(ResourceGen.MenuItemSaveSelectedItemText, CyProfilesTab.GetNodeTypeText((CyProfilesTab.CyETreeLevel)this.m_tree.SelectedNode.Level));
            }

            this.deleteToolStripMenuItem.Enabled = this.m_toolBtnDelete.Enabled;
            this.renameToolStripMenuItem.Enabled = this.m_toolBtnRename.Enabled;
            this.moveUpToolStripMenuItem.Enabled = this.m_toolBtnUp.Enabled;
            this.moveDownToolStripMenuItem.Enabled = this.m_toolBtnDown.Enabled;
            this.saveToolStripMenuItem.Enabled = CanCopyExportNode(this.m_tree.SelectedNode);
            // In export sharing mode the whole top toolbar and the tree's context menu are
            // disabled, on top of the states set above.
            this.toolStripContainer1.TopToolStripPanel.Enabled = !IsSharingModeExport;
            this.m_contextMenuTree.Enabled = !IsSharingModeExport;

            UpdatePasteToolBtns();
        }

        private void UpdatePasteToolBtns()
        {
            // Nothing is updated until both paste controls exist.
            if (this.m_toolBtnPaste != null && this.pasteToolStripMenuItem != null)
            {
                bool enabled = CanPasteFromClipboard();
                this.m_toolBtnPaste.Enabled = enabled;
                this.pasteToolStripMenuItem.Enabled = enabled;
            }
        }

        /// <summary>
        /// Collapses every service node under node while leaving profile and role nodes expanded,
        /// so services stay visible but their contents are hidden. Recursion stops at service
        /// level, and deeper nodes keep their own expanded state.
        /// </summary>
        private void CollapseServices(TreeNode node)
        {
            if (node.Level == (int)CyETreeLevel.TREE_LEVEL_SERVICE)
            {
                node.Collapse();
                return;
            }

            if (node.Level < (int)CyETreeLevel.TREE_LEVEL_SERVICE)
            {
                for (int i = 0; i < node.Nodes.Count; i++)
                {
                    CollapseServices(node.Nodes[i]);
                }
            }
        }

        /// <summary>
        /// Label editing is switched on only for this edit; m_tree_AfterLabelEdit switches it off
        /// after it accepts a non-empty label.
        /// </summary>
        private void RenameNode()
        {
            if (this.m_tree.SelectedNode != null)
            {
                this.m_tree.LabelEdit = true;
                this.m_tree.SelectedNode.BeginEdit();
            }
        }

        /// <summary>
        /// Puts the selected item on the clipboard under the BLE format. ClipboardObject is not set
        /// here; only OnClipboardContentsChanged assigns it.
        /// </summary>
        private void CopyNode()
        {
            if (CanCopyExportNode(m_tree.SelectedNode))
            {
                DataFormats.Format format = DataFormats.GetFormat(BLE_CLIPBOARD_FORMAT);
                CyProfileTreeItem item = (CyProfileTreeItem)this.m_tree.SelectedNode.Tag;
                Clipboard.SetData(format.Name, item);
            }
        }

        /// <summary>
        /// Pastes a clone, so the cached ClipboardObject stays unchanged and can be pasted again;
        /// LoadProfileTreeItem decides whether the clone becomes a child or a sibling of the
        /// selection.
        /// </summary>
        private void PasteNode()
        {
            if (ClipboardObject != null && CanPasteFromClipboard())
            {
                this.LoadProfileTreeItem((CyProfileTreeItem)ClipboardObject.Clone(), this.m_tree.SelectedNode);
            }
        }

        /// <summary>
        /// Checks if an element in the clipboard can be pasted
        /// </summary>
        /// <returns>true, if paste is possible, otherwise false</returns>
        private bool CanPasteFromClipboard()
        {
            if (ClipboardObject != null && this.CanPasteImportNode(ClipboardObject, this.m_tree.SelectedNode))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rebuilds the Report characteristics of a HID service from the selected Report Map
        /// characteristic. All existing Report siblings are deleted first. Then, for each report ID
        /// parsed from the Report Map's first field, one Report is added per report kind with a
        /// non-zero size. Each Report is placed just before the Report Map in both tree and model,
        /// given that size, and its Report Reference descriptor is set to the ID and kind.
        /// </summary>
        private void AutoGenerateHidReportCharacteristics()
        {
            this.m_tree.BeginUpdate();

            TreeNode selectedReportMapTreeNode = this.m_tree.SelectedNode;
            // The selection is taken to be a characteristic: its parent node is the service, and
            // its item's parent is cast to CyServiceExt.
            TreeNode parentCharTreeNode = selectedReportMapTreeNode.Parent;
            CyBaseCharDescExt selectedReportMapChar = (CyBaseCharDescExt)selectedReportMapTreeNode.Tag;
            CyServiceExt hidService = (CyServiceExt)selectedReportMapChar.Parent;

            // delete all the old report characteristics
            for (int i = parentCharTreeNode.Nodes.Count - 1; i >= 0; i--)
            {
                TreeNode treeNode = parentCharTreeNode.Nodes[i];
                // The loop walks backwards, so the indices of nodes not yet visited stay valid as
                // DeleteNode removes nodes.
                if (((CyProfileTreeItem)treeNode.Tag).StringID == CyCharacteristicExt.REPORT_STRINGID)
                {
                    DeleteNode(treeNode);
                }
            }

            // Generation runs only when the selection is a Report Map with at least one field;
            // otherwise the method ends with the old Reports removed.
            if (CyProfileData.IsReportMapCharacteristic(selectedReportMapChar) &&
                selectedReportMapChar.FieldList.Count > 0)
            {
                // from Report Map characteristic generate necessary Report characteristics
                List<CyHidReportID> reportIDList =
                    CyHidReportID.GetReportIDList(new CyHidReportDescriptor(selectedReportMapChar.FieldList[0].ArrayValue));

                for (int i = 0; i < reportIDList.Count; i++)
                {
                    CyHidReportID reportId = reportIDList[i];
                    // Each report ID starts inserting at the Report Map's current index, which has
                    // moved down by one for every Report already inserted.
                    int newIndex = selectedReportMapTreeNode.Index;

                    foreach (KeyValuePair<CyEReportItem, ushort> kvp in reportId.SizeDictionary)
                    {
                        ushort itemSize = kvp.Value;
                        // Zero-size kinds get no characteristic; for example, an ID with input
                        // size 8, output size 0 and feature size 2 yields two Reports.
                        if (itemSize > 0)
                        {
                            // add new node and Report characteristic structure
                            TreeNode reportCharNode = AddNode(parentCharTreeNode, CyCharacteristicExt.REPORT_STRINGID);

                            // move Report characteristic at right location
                            reportCharNode.Remove();
                            // AddNode appends, so the node and its model item are both moved to
                            // newIndex. The tree index doubles as the model index, and newIndex
                            // advances so the next Report follows this one.
                            parentCharTreeNode.Nodes.Insert(newIndex, reportCharNode);
                            CyCharacteristicExt reportChar = (CyCharacteristicExt)reportCharNode.Tag;
                            hidService.Nodes.Remove(reportChar);
                            hidService.Nodes.Insert(newIndex++, reportChar);

                            // set initial values
                            reportChar.FieldList[0].ByteLength = itemSize;
                            // Only Report Reference descriptors are filled: field 0 receives the
                            // report ID as text and field 1 the kind, 1 for input, 2 for output, 3
                            // for feature and 0 for anything else.
                            for (int descIndex = 0; descIndex < reportChar.Nodes.Count; descIndex++)
                            {
                                if (reportChar.Nodes[descIndex].StringID == CyDescriptorExt.REPORT_REFERENCE_STRINGID)
                                {
                                    CyDescriptorExt desc = (CyDescriptorExt)reportChar.Nodes[descIndex];
                                    desc.FieldList[0].GeneralValue = reportId.ID.ToString();
                                    int enumValue = 0;
                                    switch (kvp.Key)
                                    {
                                        case CyEReportItem.INPUT:
                                            enumValue = 1;
                                            // The display name joins a prefix with the report ID;
                                            // for example, input ID 3 becomes "ReportIn3".
                                            reportChar.DisplayName = "ReportIn" + reportId.ID;
                                            break;
                                        case CyEReportItem.OUTPUT:
                                            enumValue = 2;
                                            reportChar.DisplayName = "ReportOut" + reportId.ID;
                                            break;
                                        case CyEReportItem.FEATURE:
                                            enumValue = 3;
                                            reportChar.DisplayName = "ReportFeature" + reportId.ID;
                                            break;
                                        default:
                                            break;
                                    }
                                    desc.FieldList[1].EnumValue = enumValue;
                                    // The tree text follows the new display name.
                                    reportCharNode.Text = reportChar.DisplayName;
                                }
                            }
                        }
                    }
                }
            }

            this.m_tree.EndUpdate();
        }

        /// <summary>
        /// Adds or removes three descriptors on the selected characteristic to match its
        /// properties: CCC when notify or indicate is set, SCC when broadcast is set, and CEP when
        /// writable auxiliaries or reliable write is set. Tree painting is suspended meanwhile.
        /// </summary>
        private void ConfigureCharPropertiesDescriptors()
        {
            this.m_tree.BeginUpdate();

            TreeNode charTreeNode = this.m_tree.SelectedNode;
            CyCharacteristicExt charExt = (CyCharacteristicExt)charTreeNode.Tag;

            //CCCD
            bool needPresent = charExt.IsPropertyPresent(CyECharacteristicProperties.NOTIFY) ||
                charExt.IsPropertyPresent(CyECharacteristicProperties.INDICATE);

            ConfigureDescriptorNodePresence(charTreeNode, CyDescriptorExt.CCC_STRINGID, needPresent);

            //SCCD
            needPresent = charExt.IsPropertyPresent(CyECharacteristicProperties.BROADCAST);

            ConfigureDescriptorNodePresence(charTreeNode, CyDescriptorExt.SCC_STRINGID, needPresent);

            //CEPD
            needPresent = charExt.IsPropertyPresent(CyECharacteristicProperties.WRITABLE_AUXILIARIES) ||
                            charExt.IsPropertyPresent(CyECharacteristicProperties.RELIABLE_WRITE);

            ConfigureDescriptorNodePresence(charTreeNode, CyDescriptorExt.CEP_STRINGID, needPresent);

            this.m_tree.EndUpdate();
        }

        /// <summary>
        /// Brings one descriptor kind in line with needPresent. It adds one through AddNode when
        /// the descriptor is missing, removes every node with that ID when it is present but not
        /// needed, and does nothing when the state already matches.
        /// </summary>
        private void ConfigureDescriptorNodePresence(TreeNode charTreeNode, string descriptorStringID, bool needPresent)
        {
            CyCharacteristicExt charExt = (CyCharacteristicExt)charTreeNode.Tag;

            if (needPresent && !charExt.HasChild(descriptorStringID))
            {
                AddNode(charTreeNode, descriptorStringID);
            }
            else if (!needPresent && charExt.HasChild(descriptorStringID))
            {
                // The loop walks backwards because DeleteNode removes nodes from this collection.
                for (int i = charTreeNode.Nodes.Count - 1; i >= 0; i--)
                {
                    TreeNode treeNode = charTreeNode.Nodes[i];
                    if (((CyProfileTreeItem)treeNode.Tag).StringID == descriptorStringID)
                    {
                        DeleteNode(treeNode);
                    }
                }
            }
        }

        /// <summary>
        /// Asks for a file of the file type that matches typeToAdd and loads its item under the
        /// selected node through LoadProfileTreeItem; a null result changes nothing.
        /// </summary>
        private void LoadProfileTreeItemFromFile(CyEBleOblectType typeToAdd)
        {
            CyEConfigFileType fileType = CyEConfigFileType.NONE;

            switch (typeToAdd)
            {
                case CyEBleOblectType.PROFILE:
                    fileType = CyEConfigFileType.PROFILE;
                    break;
                case CyEBleOblectType.SERVICE:
                    fileType = CyEConfigFileType.SERVICE;
                    break;
                case CyEBleOblectType.CHARACTERISTIC:
                    fileType = CyEConfigFileType.CHARACTERISTIC;
                    break;
                case CyEBleOblectType.DESCRIPTOR:
                    fileType = CyEConfigFileType.DESCRIPTOR;
                    break;
            }


            CyProfileTreeItem item = CyImportExport.LoadXmlObject<CyProfileTreeItem>(fileType);

            if (item != null)
            {
                this.LoadProfileTreeItem(item, this.m_tree.SelectedNode);
            }
            
        }

        /// <summary>
        /// Attaches loadedItem to the model and the tree. When the target is of the same object
        /// type as the item, the item goes under the target's parent instead and becomes a sibling;
        /// at level 0 that case adds nothing. The item is appended to the parent's Nodes, and
        /// PostDeserialization receives the BleObjects catalogue. The new node is then built and
        /// selected, and the service list, handles and saved config are updated.
        /// </summary>
        private void LoadProfileTreeItem(CyProfileTreeItem loadedItem, TreeNode parentTreeNode)
        {
            if (parentTreeNode == null)
            {
                return;
            }

            // Nothing is added unless CanPasteImportNode accepts the item.
            if (this.CanPasteImportNode(loadedItem, parentTreeNode))
            {
                CyProfileTreeItem parentItem = (CyProfileTreeItem)parentTreeNode.Tag;
                if (!String.IsNullOrEmpty(parentItem.StringID) &&
                    CyProfileData.GetBleObjectType(parentItem.StringID) == CyProfileData.GetBleObjectType(loadedItem.StringID))
                {
                    if (parentTreeNode.Level == 0)
                    {
                        return;
                    }

                    // Example: pasting a characteristic onto a characteristic adds it to that
                    // characteristic's service, after the existing children.
                    parentTreeNode = parentTreeNode.Parent;
                    parentItem = parentItem.Parent;
                }

                parentItem.Nodes.Add(loadedItem);
                // AssignParents runs on the parent before PostDeserialization and before the node
                // is built, so the new item already has its parent set.
                parentItem.AssignParents();
                loadedItem.PostDeserialization(CyProfileData.BleObjects);

                TreeNode newNode = this.AddTreeNode(parentTreeNode, -1, loadedItem, true);
                // Selecting the new node raises AfterSelect, which refreshes the toolbar, header
                // and viewers.
                this.m_tree.SelectedNode = newNode;
                if (newNode.Level == (int)CyETreeLevel.TREE_LEVEL_SERVICE)
                {
                    this.OnServiceListChanged();
                }
                this.m_parameters.OnHandleChanged();
                this.m_parameters.SaveProfilesConfig();
            }
        }

        /// <summary>
        /// Notifies the parameters object, recomputes the included services across the profile,
        /// then recomputes the icons from the root, because included services decide service icons.
        /// The root node must exist.
        /// </summary>
        private void OnServiceListChanged()
        {
            this.m_parameters.OnServiceListChanged();
            this.m_parameters.BleConfiguration.Profile.RefreshIncludedServices();
            this.RefreshTreeNodeIcons(this.m_tree.Nodes[0]);
        }

        /// <summary>
        /// Recomputes the icons of node and all its descendants at service level and below; profile
        /// and role nodes keep their icons, and a null node is ignored.
        /// </summary>
        private void RefreshTreeNodeIcons(TreeNode node)
        {
            if (node == null)
            {
                return;
            }

            if (node.Level >= (int)CyETreeLevel.TREE_LEVEL_SERVICE)
            {
                node.ImageIndex = GetNodeImageIndex(node.Level, (CyProfileTreeItem)node.Tag);
                node.SelectedImageIndex = node.ImageIndex;
            }

            for (int i = 0; i < node.Nodes.Count; i++)
            {
                this.RefreshTreeNodeIcons(node.Nodes[i]);
            }
        }

        /// <summary>
        /// Moves the item in the model first, saves, then moves the node one slot in the tree and
        /// selects it again after the remove and insert.
        /// </summary>
        private void MoveNode(TreeNode treeNode, bool moveUp)
        {
            if (CanMoveNode(treeNode, moveUp))
            {
                ((CyProfileTreeItem)treeNode.Tag).MoveNode(moveUp);
                this.m_parameters.SaveProfilesConfig();
                TreeNode parent = treeNode.Parent;
                int currIndex = parent.Nodes.IndexOf(treeNode);
                parent.Nodes.RemoveAt(currIndex);
                // Example: moving down from index 1 among 4 siblings leaves 3 after the removal,
                // so the new index is min(3, 2) = 2; moving up from 2 gives max(0, 1) = 1.
                int newIndex = moveUp ? Math.Max(0, currIndex - 1) : Math.Min(parent.Nodes.Count, currIndex + 1);
                parent.Nodes.Insert(newIndex, treeNode);
                this.m_tree.SelectedNode = treeNode;
                this.m_parameters.OnHandleChanged();
            }
        }

        /// <summary>
        /// m_sizePanel is 3 pixels wider than the editor's preferred width while the editor is
        /// visible, and 1 pixel wide otherwise.
        /// </summary>
        private void UpdateSizePanelWidth()
        {
            this.m_sizePanel.Width = this.m_uuidEditor.Visible ? this.m_uuidEditor.PreferredWidth + 3 : 1;
        }

        /// <summary>
        /// Clears and restores the selection so AfterSelect runs again for the same node and
        /// reloads the header and viewers with current data.
        /// </summary>
        public void RefreshSelectedNodeData()
        {
            TreeNode currentNode = this.m_tree.SelectedNode;
            this.m_tree.SelectedNode = null;
            this.m_tree.SelectedNode = currentNode;
        }

        /// <summary>
        /// Adds or removes the PPCP characteristic in every GAP service to match the profile's GAP
        /// role. GAP services are looked for at depth 2, under each role. For the peripheral and
        /// peripheral-and-central roles, each GAP service without PPCP gets one; with
        /// peripheral-and-central, PPCP is then removed from the GAP services of client roles. For
        /// any other role PPCP is removed from every GAP service. The previous selection is
        /// restored at the end.
        /// </summary>
        public void AddRemovePPCPCharacteristic()
        {
            List<TreeNode> gapServiceNodes = new List<TreeNode>();

            // An empty tree means no profile has been built yet, so there is nothing to adjust.
            if (this.m_tree.Nodes.Count == 0)
            {
                //profile is not loaded
                return;
            }

            TreeNode oldSelectedNode = this.m_tree.SelectedNode;

            //find GAP services
            for (int i = 0; i < this.m_tree.Nodes[0].Nodes.Count; i++)
            {
                for (int j = 0; j < this.m_tree.Nodes[0].Nodes[i].Nodes.Count; j++)
                {
                    if (((CyProfileTreeItem)this.m_tree.Nodes[0].Nodes[i].Nodes[j].Tag).StringID == CyServiceExt.GAP_SERVICE_STRINGID)
                    {
                        gapServiceNodes.Add(this.m_tree.Nodes[0].Nodes[i].Nodes[j]);
                    }
                }
            }

            if (this.m_parameters.BleConfiguration.Profile.GapRole == CyEGapRole.PERIPHERAL ||
                this.m_parameters.BleConfiguration.Profile.GapRole == CyEGapRole.PERIPHERAL_AND_CENTRAL)
            {
                for (int i = 0; i < gapServiceNodes.Count; i++)
                {
                    //found nodes
                    bool foundPPCP = false;
                    for (int j = 0; j < gapServiceNodes[i].Nodes.Count; j++)
                    {
                        if (((CyProfileTreeItem)gapServiceNodes[i].Nodes[j].Tag).StringID == CyCharacteristicExt.GAP_PPCP_STRINGID)
                        {
                            foundPPCP = true;
                        }
                    }

                    //if PPCP char is not exist then need to add 
                    if (!foundPPCP)
                    {
                        TreeNode newNode = AddNode(gapServiceNodes[i], CyCharacteristicExt.GAP_PPCP_STRINGID);
                        // A PPCP characteristic appended beyond index 2 is moved up once; for
                        // example, at index 3 it ends at 2, and at index 2 or lower it stays put.
                        if (newNode.Index > 2)
                        {
                            this.MoveNode(newNode, true);
                        }
                    }

                    //remove PPCP char for Central if Service Role is "Client"
                    if (this.m_parameters.BleConfiguration.Profile.GapRole == CyEGapRole.PERIPHERAL_AND_CENTRAL &&
                        ((CyProfileTreeItem)gapServiceNodes[i].Tag).GetGattRoleType() == CyEGattRole.CLIENT)
                    {
                        for (int j = 0; j < gapServiceNodes[i].Nodes.Count; j++)
                        {
                            if (((CyProfileTreeItem)gapServiceNodes[i].Nodes[j].Tag).StringID == CyCharacteristicExt.GAP_PPCP_STRINGID)
                            {
                                this.DeleteNode(gapServiceNodes[i].Nodes[j]);
                            }
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < gapServiceNodes.Count; i++)
                {
                    for (int j = 0; j < gapServiceNodes[i].Nodes.Count; j++)
                    {
                        if (((CyProfileTreeItem)gapServiceNodes[i].Nodes[j].Tag).StringID == CyCharacteristicExt.GAP_PPCP_STRINGID)
                        {
                            this.DeleteNode(gapServiceNodes[i].Nodes[j]);
                        }
                    }
                }
            }

            if (oldSelectedNode != null)
            {
                this.m_tree.SelectedNode = oldSelectedNode;
            }
        }


        #endregion
        #region Events

        /// <summary>
        /// Main selection handler: refreshes the toolbar and header, then chooses the right-hand
        /// viewer. Characteristics and descriptors are shown in the characteristic viewer only for
        /// server roles. Services are shown in the service viewer only for server services that
        /// aren't GAP or GATT. Profile and role nodes hide both viewers and clear their content.
        /// </summary>
        private void m_tree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            this.UpdateToolbarMenu();
            this.UpdateHeaderPanel();

            if (this.m_tree.SelectedNode == null)
            {
                this.m_characteristicViewer.ChangeCharacteristic(null, this.m_parameters);
            }
            else if (this.m_tree.SelectedNode.Level == (int)CyETreeLevel.TREE_LEVEL_CHARACTERISTIC ||
                this.m_tree.SelectedNode.Level == (int)CyETreeLevel.TREE_LEVEL_DESCRIPTOR)
            {
                CyBaseCharDescExt obj = (CyBaseCharDescExt)this.m_tree.SelectedNode.Tag;

                // An external report descriptor's first field gets its choices refreshed from the
                // external characteristics of the HID services before it is shown.
                if (obj.StringID == CyDescriptorExt.EXT_REPORT_STRINGID)
                {
                    obj.FieldList[0].UpdateEnumDictionaryWithCharacteristics(
                        this.m_parameters.BleConfiguration.Profile.GetAllExternalCharacteristics(CyServiceExt.HID_SERVICE_STRINGID));
                }

                // Client-side items pass null, so the viewer holds nothing while hidden.
                this.m_characteristicViewer.ChangeCharacteristic(obj.GetGattRoleType() == CyEGattRole.SERVER ? obj : null, this.m_parameters);
                this.m_characteristicViewer.Visible = obj.GetGattRoleType() == CyEGattRole.SERVER;
                this.m_serviceViewer.Visible = false;
            }
            else if (this.m_tree.SelectedNode.Level == (int)CyETreeLevel.TREE_LEVEL_SERVICE)
            {
                CyServiceExt service = (CyServiceExt)this.m_tree.SelectedNode.Tag;
                this.m_serviceViewer.ChangeService(service, this.m_parameters);
                this.m_characteristicViewer.Visible = false;
                this.m_serviceViewer.Visible = !CyProfileData.IsGapGattService(service.StringID) && service.GetGattRoleType() == CyEGattRole.SERVER;
            }
            else
            {
                this.m_characteristicViewer.ChangeCharacteristic(null, this.m_parameters);
                this.m_serviceViewer.ChangeService(null, this.m_parameters);
                this.m_characteristicViewer.Visible = false;
                this.m_serviceViewer.Visible = false;
            }
        }

        /// <summary>
        /// Data edits are saved and the icons of the selected node and its children are refreshed,
        /// since validation errors change the icon. Outside GlobalEditMode nothing happens.
        /// </summary>
        void m_characteristicViewer_DataChanged(object sender, EventArgs e)
        {
            if (this.m_parameters.GlobalEditMode)
            {
                this.m_parameters.SaveProfilesConfig();
 
                this.RefreshTreeNodeIcons(this.m_tree.SelectedNode);
            }
        }

        /// <summary>
        /// The device name notification runs only in GlobalEditMode.
        /// </summary>
        void m_characteristicViewer_DeviceNameChanged(object sender, EventArgs e)
        {
            if (this.m_parameters.GlobalEditMode)
            {
                this.m_parameters.OnDeviceNameChanged(false);
            } 
        }
        /// <summary>
        /// The appearance notification runs only in GlobalEditMode.
        /// </summary>
        void m_characteristicViewer_AppearanceChanged(object sender, EventArgs e)
        {
            if (this.m_parameters.GlobalEditMode)
            {
                this.m_parameters.OnAppearanceChanged(false);
            }
        }
        /// <summary>
        /// The IPS characteristic notification runs only in GlobalEditMode.
        /// </summary>
        void m_characteristicViewer_IpsCharChanged(object sender, EventArgs e)
        {
            if (this.m_parameters.GlobalEditMode)
            {
                this.m_parameters.OnIpsCharChanged();
            }
        }

        /// <summary>
        /// Report Map changes regenerate the Reports only in GlobalEditMode, but the config is
        /// saved either way.
        /// </summary>
        void m_characteristicViewer_ReportUpdateRequested(object sender, EventArgs e)
        {
            if (this.m_parameters.GlobalEditMode)
            {
                this.AutoGenerateHidReportCharacteristics();
            } 
            this.m_parameters.SaveProfilesConfig();
        }

        /// <summary>
        /// Property changes add or drop descriptors only in GlobalEditMode, but the config is saved
        /// either way.
        /// </summary>
        void m_characteristicViewer_CharPropertyChanged(object sender, EventArgs e)
        {
            if (this.m_parameters.GlobalEditMode)
            {
                this.ConfigureCharPropertiesDescriptors();
            }
            this.m_parameters.SaveProfilesConfig();
        }

        /// <summary>
        /// Included services change the selected service's icon, and the profile's secondary
        /// service includes are then validated; this handler doesn't check GlobalEditMode.
        /// </summary>
        void m_serviceViewer_IncludedServicesChanged(object sender, EventArgs e)
        {
            this.RefreshTreeNodeIcons(this.m_tree.SelectedNode);
            CyConfigValidation.ValidateSecondaryServiceInclude(this.m_parameters.BleConfiguration.Profile);
        }

        /// <summary>
        /// In GlobalEditMode a UUID edit on a service also notifies the service list, and any UUID
        /// edit is saved.
        /// </summary>
        void m_uuidEditor_DataChanged(object sender, EventArgs e)
        {
            if (this.m_parameters.GlobalEditMode)
            {
                if (this.m_tree.SelectedNode != null && this.m_tree.SelectedNode.Level == (int)CyETreeLevel.TREE_LEVEL_SERVICE)
                {
                    this.m_parameters.OnServiceListChanged();
                }
                this.m_parameters.SaveProfilesConfig();
            } 
        }

        /// <summary>
        /// An empty label, or a null one when the user made no change, cancels the edit and keeps
        /// the old text. Otherwise the text becomes the item's DisplayName, a renamed service
        /// refreshes the service list, OnHandleChanged runs and the profile is saved.
        /// </summary>
        private void m_tree_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (String.IsNullOrEmpty(e.Label))
            {
                e.CancelEdit = true;
                return;
            }

            string newValue = e.Label;
            ((CyProfileTreeItem)e.Node.Tag).DisplayName = newValue;

            if (e.Node.Level == (int)CyETreeLevel.TREE_LEVEL_SERVICE)
            {
                this.OnServiceListChanged();
            }
            this.m_parameters.OnHandleChanged();
            this.m_parameters.SaveProfilesConfig();
            this.m_tree.LabelEdit = false;
        }       

        /// <summary>
        /// Delete asks for confirmation before removing the selection, and F2 starts a rename.
        /// </summary>
        private void m_tree_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                this.DeleteNodeWithConfirmation(this.m_tree.SelectedNode);
            }
            else if (e.KeyCode == Keys.F2)
            {
                this.RenameNode();
            }
        }

        private void m_toolBtnRemove_Click(object sender, EventArgs e)
        {
            this.DeleteNodeWithConfirmation(this.m_tree.SelectedNode);
        }

        private void m_toolBtnExpand_Click(object sender, EventArgs e)
        {
            this.m_tree.ExpandAll();
        }

        /// <summary>
        /// Collapses down to service level from each root node.
        /// </summary>
        private void m_toolBtnCollapse_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < this.m_tree.Nodes.Count; i++)
            {
                this.CollapseServices(this.m_tree.Nodes[i]);
            }
        }

        private void m_toolBtnRename_Click(object sender, EventArgs e)
        {
            this.RenameNode();
        }

        /// <summary>
        /// One handler serves both toolbar arrows and both context menu items; the sender gives the
        /// direction, and any sender other than the two Up items moves the node down.
        /// </summary>
        private void m_toolBtnMove_Click(object sender, EventArgs e)
        {
            TreeNode selected = this.m_tree.SelectedNode;
            bool moveUp = sender == this.m_toolBtnUp || sender == this.moveUpToolStripMenuItem;

            this.MoveNode(selected, moveUp);
        }

        /// <summary>
        /// Shared by the three Save menu items and the context Save item: the whole profile as XML,
        /// the whole profile in BDS form, or, for any other sender, the selected item as XML.
        /// </summary>
        private void m_toolButtonSave_Click(object sender, EventArgs e)
        {
            if (sender == this.m_menuItemSaveProfile)
            {
                CyImportExport.SaveXmlObject<CyProfileExt>(this.m_parameters.BleConfiguration.Profile); 
                return;
            }

            if (sender == this.m_menuItemSaveProfileBds)
            {
                CyBdsExport.Save(this.m_parameters.BleConfiguration.Profile);
                return;
            }

            if (this.m_tree.SelectedNode != null)
            {
                CyImportExport.SaveXmlObject<CyProfileTreeItem>((CyProfileTreeItem)this.m_tree.SelectedNode.Tag);
            }
        }

        /// <summary>
        /// A loaded profile is handed to m_parameters.ImportProfile rather than placed in the tree
        /// here.
        /// </summary>
        private void m_menuItemLoadProfile_Click(object sender, EventArgs e)
        {
            CyProfileExt item = CyImportExport.LoadXmlObject<CyProfileExt>(CyEConfigFileType.PROFILE);
            if (item != null)
            {
                this.m_parameters.ImportProfile(item);
            }
        }

        /// <summary>
        /// Loads a service from file onto a role: the only role when there is one, otherwise the
        /// last server role, or the first role when no role is a server.
        /// </summary>
        private void loadServiceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CyProfileTreeItem item = CyImportExport.LoadXmlObject<CyProfileTreeItem>(CyEConfigFileType.SERVICE);

            if (item != null && m_tree.Nodes.Count > 0 && m_tree.Nodes[0].Nodes.Count > 0)
            {
                TreeNode target = m_tree.Nodes[0].Nodes[0];
                if (m_tree.Nodes[0].Nodes.Count > 1)
                {
                    for (int i = 0; i < m_tree.Nodes[0].Nodes.Count; i++)
                    {
                        if (((CyProfileTreeItem)m_tree.Nodes[0].Nodes[i].Tag).GetGattRoleType() == CyEGattRole.SERVER)
                            target = m_tree.Nodes[0].Nodes[i];
                    }
                }
                LoadProfileTreeItem(item, target);
            }

        }

        /// <summary>
        /// An imported BDS profile is handed to m_parameters.ImportProfile; a null result changes
        /// nothing.
        /// </summary>
        private void loadBDSProfileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CyProfileExt item = CyBdsImport.ImportProfile();

            if (item != null)
            {
                this.m_parameters.ImportProfile(item);
            }
        }

        private void m_toolBtnCopy_Click(object sender, EventArgs e)
        {
            this.CopyNode();
        }

        private void m_toolBtnPaste_Click(object sender, EventArgs e)
        {
            this.PasteNode();
        }

        /// <summary>
        /// Common Click handler for every generated Add entry; the entry's Tag decides what
        /// happens, and an entry without a Tag does nothing.
        /// </summary>
        private void menuItemAdd_Click(object sender, EventArgs e)
        {
            if (this.m_tree.SelectedNode != null && sender is ToolStripItem)
            {
                ToolStripItem selectedMenuItem = (ToolStripItem)sender;
                if (selectedMenuItem.Tag == null)
                {
                    return;
                }

                string selectedTag = selectedMenuItem.Tag.ToString();

                // Handle all option
                switch (selectedTag)
                {
                    case ADD_SEPARATOR_KEY:
                        break;
                    // All Services adds under the selected role every known service whose string
                    // ID isn't already among the role's children, in catalogue order, each through
                    // AddNode.
                    case ADD_ALL_SERVICES_KEY:
                        {
                            CyProfileTreeItem roleItem = ((CyProfileTreeItem)this.m_tree.SelectedNode.Tag);
                        
                            Dictionary<string, string> availableServices = CyProfileData.GetBleObjectsIDList(CyEBleOblectType.SERVICE);

                            // don't insert all services that are already inserted for the selected role
                            for (int serviceIndex = 0; serviceIndex < roleItem.Nodes.Count; serviceIndex++)
                            {
                                // Removing an ID that is absent or already removed returns false
                                // and changes nothing.
                                availableServices.Remove(roleItem.Nodes[serviceIndex].StringID);
                            }

                            foreach (KeyValuePair<string, string> dicEntry in availableServices)
                            {
                                AddNode(this.m_tree.SelectedNode, dicEntry.Key);
                            }
                        }
                        break;
                    case ADD_FROM_FILE_KEY:
                        {
                            // The child type of the selected level decides which kind of file is
                            // requested.
                            CyEBleOblectType typeToAdd = GetBleTypeToAddByNodeLevel((CyETreeLevel)this.m_tree.SelectedNode.Level);
                            this.LoadProfileTreeItemFromFile(typeToAdd);
                        }
                        return;
                    default:
                        {
                            // Any other tag is taken as a BLE object string ID, and the new node
                            // becomes the selection.
                            TreeNode node = this.AddNode(this.m_tree.SelectedNode, selectedTag);
                            this.m_tree.SelectedNode = node;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// The info label is hidden whenever it has no text.
        /// </summary>
        private void m_lblInfo_TextChanged(object sender, EventArgs e)
        {
            this.m_lblInfo.Visible = !String.IsNullOrEmpty(this.m_lblInfo.Text);
        }

        private void m_uuidEditor_SizeChanged(object sender, EventArgs e)
        {
            UpdateSizePanelWidth();
        }

        private void m_uuidEditor_VisibleChanged(object sender, EventArgs e)
        {
            UpdateSizePanelWidth();
        }

        /// <summary>
        /// Asks for confirmation, then resets either every role under the profile, when the profile
        /// node is selected, or the selected node alone. It then refreshes the service list,
        /// handles and the PPCP notification.
        /// </summary>
        private void resetToDefaultToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TreeNode node = this.m_tree.SelectedNode;
            if (node != null)
            {
                DialogResult result = MessageBox.Show(String.Format(ResourceGen.MsgResetConfirmation, node.Text), ResourceGen.ConfirmDialogHeader, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                if (result == DialogResult.Yes)
                {
                    if (node.Level == (int)CyETreeLevel.TREE_LEVEL_PROFILE)
                    {
                        for (int i = 0; i < node.Nodes.Count; i++)
                        {
                            this.ResetToDefault(node.Nodes[i]);
                        }
                        // The profile node is selected again because each ResetToDefault call
                        // selects the node it rebuilt.
                        this.m_tree.SelectedNode = node;
                    }
                    else
                    {
                        this.ResetToDefault(this.m_tree.SelectedNode);
                    }
                    this.OnServiceListChanged();
                    this.m_parameters.OnHandleChanged();
                    this.m_parameters.OnGapPPCPCharChanged();
                }
            }
        }

        /// <summary>
        /// Replaces an item with its default form while keeping its display name. The new item
        /// takes the old one's slot in the parent's Nodes, gets the current security permissions
        /// and is saved. A new tree node is then inserted at the old node's index and the old node
        /// is removed.
        /// </summary>
        private void ResetToDefault(TreeNode treeNodeReset)
        {
            CyProfileTreeItem curObj = (CyProfileTreeItem)treeNodeReset.Tag;
            CyProfileTreeItem newItem = curObj.ResetToDefault();

            newItem.DisplayName = curObj.DisplayName;
            newItem.SynchronizeSecurityPermission(
                this.m_parameters.BleConfiguration.GapConfiguration.SecurityConfig.SecurityMode,
                this.m_parameters.BleConfiguration.GapConfiguration.SecurityConfig.SecurityLevel);
            // The item must have a parent; the profile root never reaches here because the click
            // handler resets its roles instead.
            curObj.Parent.Nodes[curObj.Parent.Nodes.IndexOf(curObj)] = newItem;
            this.m_parameters.SaveProfilesConfig();

            this.m_tree.BeginUpdate();
            // Inserting at the old index puts the new node just ahead of the old one, so after the
            // removal it holds the same position.
            TreeNode newNode = AddTreeNode(treeNodeReset.Parent, treeNodeReset.Index, newItem, true);
            treeNodeReset.Parent.Nodes.Remove(treeNodeReset);
            newNode.ExpandAll();
            this.m_tree.SelectedNode = newNode;
            this.m_tree.EndUpdate();
        }

        /// <summary>
        /// Remembers the node under the mouse for the context menu; it is null after a click on
        /// empty space.
        /// </summary>
        private void m_tree_MouseDown(object sender, MouseEventArgs e)
        {
            this.m_mouseSelectedNode = this.m_tree.GetNodeAt(e.X, e.Y);
        }

        /// <summary>
        /// The context menu opens only over a node, and selects that node first so every action
        /// applies to it.
        /// </summary>
        void m_contextMenuTree_Opening(object sender, CancelEventArgs e)
        {
            if (m_mouseSelectedNode == null)
            {
                e.Cancel = true;
                return;
            }
            this.m_tree.SelectedNode = this.m_mouseSelectedNode;
        }

        /// <summary>
        /// Ctrl+C and Ctrl+V copy and paste only while the tree has focus and report the key as
        /// handled; all other keys go to the base class.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool retVal = true;
            if (keyData == (Keys.C | Keys.Control) && this.m_tree.Focused)
            {
                this.CopyNode();
            }
            else if (keyData == (Keys.V | Keys.Control) && this.m_tree.Focused)
            {
                this.PasteNode();
            }
            else
            {
                retVal = base.ProcessCmdKey(ref msg, keyData);
            }
            return retVal;
        }

        #endregion

        /// <summary>
        /// The generated Add entries are detached from menuItemAdd_Click before the designer
        /// components are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.UnsubscribeAddMenuFromEvents(this.m_toolBtnAdd.DropDownItems);
                this.UnsubscribeAddMenuFromEvents(this.m_contextBtnAdd.DropDownItems);
            }
            
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyProfilesTab));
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
            this.m_characteristicViewer = new BLE_v3_64.Controls.CyCharacteristicViewer();
            this.m_serviceViewer = new BLE_v3_64.Controls.CyServiceViewer();
            this.m_pnlUuid = new System.Windows.Forms.Panel();
            this.m_uuidEditor = new BLE_v3_64.Controls.CyUuidEditor();
            this.m_separator = new System.Windows.Forms.Label();
            this.m_tlpHeader = new System.Windows.Forms.TableLayoutPanel();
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
            this.m_pnlUuid.SuspendLayout();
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
            this.m_tree.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.m_tree_AfterLabelEdit);
            this.m_tree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.m_tree_AfterSelect);
            this.m_tree.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_tree_KeyDown);
            this.m_tree.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_tree_MouseDown);
            // 
            // m_contextMenuTree
            // 
            this.m_contextMenuTree.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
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
            this.m_contextMenuTree.Opening += new System.ComponentModel.CancelEventHandler(this.m_contextMenuTree_Opening);
            // 
            // m_contextBtnAdd
            // 
            this.m_contextBtnAdd.Image = global::BLE_v3_64.ResourceGen.Add;
            this.m_contextBtnAdd.Name = "m_contextBtnAdd";
            resources.ApplyResources(this.m_contextBtnAdd, "m_contextBtnAdd");
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Image = global::BLE_v3_64.ResourceGen.Delete;
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.m_toolBtnRemove_Click);
            // 
            // resetToDefaultToolStripMenuItem
            // 
            this.resetToDefaultToolStripMenuItem.Image = global::BLE_v3_64.ResourceGen.Edit_Undo;
            this.resetToDefaultToolStripMenuItem.Name = "resetToDefaultToolStripMenuItem";
            resources.ApplyResources(this.resetToDefaultToolStripMenuItem, "resetToDefaultToolStripMenuItem");
            this.resetToDefaultToolStripMenuItem.Click += new System.EventHandler(this.resetToDefaultToolStripMenuItem_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            resources.ApplyResources(this.toolStripMenuItem3, "toolStripMenuItem3");
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Image = global::BLE_v3_64.ResourceGen.Copy;
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            resources.ApplyResources(this.copyToolStripMenuItem, "copyToolStripMenuItem");
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.m_toolBtnCopy_Click);
            // 
            // pasteToolStripMenuItem
            // 
            this.pasteToolStripMenuItem.Image = global::BLE_v3_64.ResourceGen.Paste;
            this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
            resources.ApplyResources(this.pasteToolStripMenuItem, "pasteToolStripMenuItem");
            this.pasteToolStripMenuItem.Click += new System.EventHandler(this.m_toolBtnPaste_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Image = global::BLE_v3_64.ResourceGen.Save;
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            resources.ApplyResources(this.saveToolStripMenuItem, "saveToolStripMenuItem");
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.m_toolButtonSave_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            // 
            // renameToolStripMenuItem
            // 
            this.renameToolStripMenuItem.Image = global::BLE_v3_64.ResourceGen.Rename;
            this.renameToolStripMenuItem.Name = "renameToolStripMenuItem";
            resources.ApplyResources(this.renameToolStripMenuItem, "renameToolStripMenuItem");
            this.renameToolStripMenuItem.Click += new System.EventHandler(this.m_toolBtnRename_Click);
            // 
            // moveUpToolStripMenuItem
            // 
            this.moveUpToolStripMenuItem.Image = global::BLE_v3_64.ResourceGen.ArrowUp;
            this.moveUpToolStripMenuItem.Name = "moveUpToolStripMenuItem";
            resources.ApplyResources(this.moveUpToolStripMenuItem, "moveUpToolStripMenuItem");
            this.moveUpToolStripMenuItem.Click += new System.EventHandler(this.m_toolBtnMove_Click);
            // 
            // moveDownToolStripMenuItem
            // 
            this.moveDownToolStripMenuItem.Image = global::BLE_v3_64.ResourceGen.ArrowDown;
            this.moveDownToolStripMenuItem.Name = "moveDownToolStripMenuItem";
            resources.ApplyResources(this.moveDownToolStripMenuItem, "moveDownToolStripMenuItem");
            this.moveDownToolStripMenuItem.Click += new System.EventHandler(this.m_toolBtnMove_Click);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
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
            this.m_toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_toolBtnAdd,
            this.m_toolBtnDelete,
            this.toolStripSeparator1,
            this.m_toolDropBtnLoad,
            this.m_toolDropBtnSave});
            this.m_toolStrip1.Name = "m_toolStrip1";
            // 
            // m_toolBtnAdd
            // 
            this.m_toolBtnAdd.Image = global::BLE_v3_64.ResourceGen.Add;
            resources.ApplyResources(this.m_toolBtnAdd, "m_toolBtnAdd");
            this.m_toolBtnAdd.Name = "m_toolBtnAdd";
            // 
            // m_toolBtnDelete
            // 
            this.m_toolBtnDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_toolBtnDelete.Image = global::BLE_v3_64.ResourceGen.Delete;
            resources.ApplyResources(this.m_toolBtnDelete, "m_toolBtnDelete");
            this.m_toolBtnDelete.Name = "m_toolBtnDelete";
            this.m_toolBtnDelete.Click += new System.EventHandler(this.m_toolBtnRemove_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // m_toolDropBtnLoad
            // 
            this.m_toolDropBtnLoad.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_toolDropBtnLoad.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_menuItemLoadProfile,
            this.loadServiceToolStripMenuItem,
            this.loadBDSProfileToolStripMenuItem});
            this.m_toolDropBtnLoad.Image = global::BLE_v3_64.ResourceGen.OpenFolder;
            resources.ApplyResources(this.m_toolDropBtnLoad, "m_toolDropBtnLoad");
            this.m_toolDropBtnLoad.Name = "m_toolDropBtnLoad";
            // 
            // m_menuItemLoadProfile
            // 
            this.m_menuItemLoadProfile.Name = "m_menuItemLoadProfile";
            resources.ApplyResources(this.m_menuItemLoadProfile, "m_menuItemLoadProfile");
            this.m_menuItemLoadProfile.Click += new System.EventHandler(this.m_menuItemLoadProfile_Click);
            // 
            // loadServiceToolStripMenuItem
            // 
            this.loadServiceToolStripMenuItem.Name = "loadServiceToolStripMenuItem";
            resources.ApplyResources(this.loadServiceToolStripMenuItem, "loadServiceToolStripMenuItem");
            this.loadServiceToolStripMenuItem.Click += new System.EventHandler(this.loadServiceToolStripMenuItem_Click);
            // 
            // loadBDSProfileToolStripMenuItem
            // 
            this.loadBDSProfileToolStripMenuItem.Name = "loadBDSProfileToolStripMenuItem";
            resources.ApplyResources(this.loadBDSProfileToolStripMenuItem, "loadBDSProfileToolStripMenuItem");
            this.loadBDSProfileToolStripMenuItem.Click += new System.EventHandler(this.loadBDSProfileToolStripMenuItem_Click);
            // 
            // m_toolDropBtnSave
            // 
            this.m_toolDropBtnSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_toolDropBtnSave.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_menuItemSaveProfile,
            this.m_menuItemSaveProfileBds,
            this.m_menuItemSaveSelected});
            this.m_toolDropBtnSave.Image = global::BLE_v3_64.ResourceGen.Save;
            resources.ApplyResources(this.m_toolDropBtnSave, "m_toolDropBtnSave");
            this.m_toolDropBtnSave.Name = "m_toolDropBtnSave";
            // 
            // m_menuItemSaveProfile
            // 
            this.m_menuItemSaveProfile.Name = "m_menuItemSaveProfile";
            resources.ApplyResources(this.m_menuItemSaveProfile, "m_menuItemSaveProfile");
            this.m_menuItemSaveProfile.Click += new System.EventHandler(this.m_toolButtonSave_Click);
            // 
            // m_menuItemSaveProfileBds
            // 
            this.m_menuItemSaveProfileBds.Name = "m_menuItemSaveProfileBds";
            resources.ApplyResources(this.m_menuItemSaveProfileBds, "m_menuItemSaveProfileBds");
            this.m_menuItemSaveProfileBds.Click += new System.EventHandler(this.m_toolButtonSave_Click);
            // 
            // m_menuItemSaveSelected
            // 
            this.m_menuItemSaveSelected.Name = "m_menuItemSaveSelected";
            resources.ApplyResources(this.m_menuItemSaveSelected, "m_menuItemSaveSelected");
            this.m_menuItemSaveSelected.Click += new System.EventHandler(this.m_toolButtonSave_Click);
            // 
            // m_toolStrip2
            // 
            resources.ApplyResources(this.m_toolStrip2, "m_toolStrip2");
            this.m_toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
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
            this.m_toolBtnRename.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_toolBtnRename.Image = global::BLE_v3_64.ResourceGen.Rename;
            resources.ApplyResources(this.m_toolBtnRename, "m_toolBtnRename");
            this.m_toolBtnRename.Name = "m_toolBtnRename";
            this.m_toolBtnRename.Click += new System.EventHandler(this.m_toolBtnRename_Click);
            // 
            // m_toolBtnUp
            // 
            this.m_toolBtnUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_toolBtnUp.Image = global::BLE_v3_64.ResourceGen.ArrowUp;
            resources.ApplyResources(this.m_toolBtnUp, "m_toolBtnUp");
            this.m_toolBtnUp.Name = "m_toolBtnUp";
            this.m_toolBtnUp.Click += new System.EventHandler(this.m_toolBtnMove_Click);
            // 
            // m_toolBtnDown
            // 
            this.m_toolBtnDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_toolBtnDown.Image = global::BLE_v3_64.ResourceGen.ArrowDown;
            resources.ApplyResources(this.m_toolBtnDown, "m_toolBtnDown");
            this.m_toolBtnDown.Name = "m_toolBtnDown";
            this.m_toolBtnDown.Click += new System.EventHandler(this.m_toolBtnMove_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // m_toolBtnCopy
            // 
            this.m_toolBtnCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_toolBtnCopy.Image = global::BLE_v3_64.ResourceGen.Copy;
            resources.ApplyResources(this.m_toolBtnCopy, "m_toolBtnCopy");
            this.m_toolBtnCopy.Name = "m_toolBtnCopy";
            this.m_toolBtnCopy.Click += new System.EventHandler(this.m_toolBtnCopy_Click);
            // 
            // m_toolBtnPaste
            // 
            this.m_toolBtnPaste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_toolBtnPaste.Image = global::BLE_v3_64.ResourceGen.Paste;
            resources.ApplyResources(this.m_toolBtnPaste, "m_toolBtnPaste");
            this.m_toolBtnPaste.Name = "m_toolBtnPaste";
            this.m_toolBtnPaste.Click += new System.EventHandler(this.m_toolBtnPaste_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // m_toolBtnExpand
            // 
            this.m_toolBtnExpand.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_toolBtnExpand.Image = global::BLE_v3_64.ResourceGen.Expand;
            resources.ApplyResources(this.m_toolBtnExpand, "m_toolBtnExpand");
            this.m_toolBtnExpand.Name = "m_toolBtnExpand";
            this.m_toolBtnExpand.Click += new System.EventHandler(this.m_toolBtnExpand_Click);
            // 
            // m_toolBtnCollapse
            // 
            this.m_toolBtnCollapse.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_toolBtnCollapse.Image = global::BLE_v3_64.ResourceGen.Collapse;
            resources.ApplyResources(this.m_toolBtnCollapse, "m_toolBtnCollapse");
            this.m_toolBtnCollapse.Name = "m_toolBtnCollapse";
            this.m_toolBtnCollapse.Click += new System.EventHandler(this.m_toolBtnCollapse_Click);
            // 
            // m_splitContainer
            // 
            this.m_splitContainer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.m_splitContainer, "m_splitContainer");
            this.m_splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.m_splitContainer.Name = "m_splitContainer";
            // 
            // m_splitContainer.Panel1
            // 
            this.m_splitContainer.Panel1.Controls.Add(this.toolStripContainer1);
            // 
            // m_splitContainer.Panel2
            // 
            resources.ApplyResources(this.m_splitContainer.Panel2, "m_splitContainer.Panel2");
            this.m_splitContainer.Panel2.Controls.Add(this.m_characteristicViewer);
            this.m_splitContainer.Panel2.Controls.Add(this.m_serviceViewer);
            this.m_splitContainer.Panel2.Controls.Add(this.m_pnlUuid);
            this.m_splitContainer.Panel2.Controls.Add(this.m_separator);
            this.m_splitContainer.Panel2.Controls.Add(this.m_tlpHeader);
            // 
            // m_characteristicViewer
            // 
            resources.ApplyResources(this.m_characteristicViewer, "m_characteristicViewer");
            this.m_characteristicViewer.Name = "m_characteristicViewer";
            // 
            // m_serviceViewer
            // 
            resources.ApplyResources(this.m_serviceViewer, "m_serviceViewer");
            this.m_serviceViewer.Name = "m_serviceViewer";
            this.m_serviceViewer.Parameters = null;
            // 
            // m_pnlUuid
            // 
            this.m_pnlUuid.Controls.Add(this.m_uuidEditor);
            resources.ApplyResources(this.m_pnlUuid, "m_pnlUuid");
            this.m_pnlUuid.Name = "m_pnlUuid";
            // 
            // m_uuidEditor
            // 
            resources.ApplyResources(this.m_uuidEditor, "m_uuidEditor");
            this.m_uuidEditor.Name = "m_uuidEditor";
            this.m_uuidEditor.SizeChanged += new System.EventHandler(this.m_uuidEditor_SizeChanged);
            this.m_uuidEditor.VisibleChanged += new System.EventHandler(this.m_uuidEditor_VisibleChanged);
            // 
            // m_separator
            // 
            this.m_separator.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.m_separator, "m_separator");
            this.m_separator.Name = "m_separator";
            // 
            // m_tlpHeader
            // 
            resources.ApplyResources(this.m_tlpHeader, "m_tlpHeader");
            this.m_tlpHeader.Controls.Add(this.m_lblInfo, 0, 1);
            this.m_tlpHeader.Controls.Add(this.m_flpHeaderName, 0, 0);
            this.m_tlpHeader.Name = "m_tlpHeader";
            // 
            // m_lblInfo
            // 
            resources.ApplyResources(this.m_lblInfo, "m_lblInfo");
            this.m_lblInfo.Name = "m_lblInfo";
            this.m_lblInfo.TextChanged += new System.EventHandler(this.m_lblInfo_TextChanged);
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
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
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
            this.m_pnlUuid.ResumeLayout(false);
            this.m_pnlUuid.PerformLayout();
            this.m_tlpHeader.ResumeLayout(false);
            this.m_tlpHeader.PerformLayout();
            this.m_flpHeaderName.ResumeLayout(false);
            this.m_flpHeaderName.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Node under the last mouse press in m_tree, read when the context menu opens.
        /// </summary>
        private TreeNode m_mouseSelectedNode;
        private IContainer components;
        private SplitContainer m_splitContainer;
        private TreeView m_tree;
        private ToolStrip m_toolStrip1;
        private CyCharacteristicViewer m_characteristicViewer;
        private ToolStripDropDownButton m_toolBtnAdd;
        private ToolStripButton m_toolBtnDelete;
        private Label m_lblName;
        private CyUuidEditor m_uuidEditor;
        private CyServiceViewer m_serviceViewer;
        private ImageList imageList;
        private Label m_separator;
        private Label m_lblType;
        private Label m_lblInfo;
        private ContextMenuStrip m_contextMenuTree;
        private ToolStripMenuItem resetToDefaultToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem renameToolStripMenuItem;
        private ToolStripMenuItem moveUpToolStripMenuItem;
        private ToolStripMenuItem moveDownToolStripMenuItem;
        private ToolStripMenuItem deleteToolStripMenuItem;
        private ToolStripMenuItem m_contextBtnAdd;
        private TableLayoutPanel m_tlpHeader;
        private FlowLayoutPanel m_flpHeaderName;
        private ToolStripContainer toolStripContainer1;
        private ToolStrip m_toolStrip2;
        private ToolStripButton m_toolBtnRename;
        private ToolStripButton m_toolBtnUp;
        private ToolStripButton m_toolBtnDown;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton m_toolBtnExpand;
        private ToolStripButton m_toolBtnCollapse;
        private ToolStripMenuItem saveToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripDropDownButton m_toolDropBtnLoad;
        private ToolStripDropDownButton m_toolDropBtnSave;
        private ToolStripMenuItem m_menuItemSaveProfile;
        private ToolStripMenuItem m_menuItemSaveSelected;
        private ToolStripMenuItem m_menuItemLoadProfile;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton m_toolBtnCopy;
        private ToolStripButton m_toolBtnPaste;
        private ToolStripMenuItem copyToolStripMenuItem;
        private ToolStripMenuItem pasteToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem loadServiceToolStripMenuItem;
        private ToolStripMenuItem m_menuItemSaveProfileBds;
        private ToolStripMenuItem loadBDSProfileToolStripMenuItem;
        private Panel m_pnlUuid;

        /// <summary>
        /// Created here rather than in InitializeComponent; the constructor adds it to the
        /// right-hand panel of the split container.
        /// </summary>
        private Panel m_sizePanel = new Panel();

    }
}
