/*
 * Edits the GATT profile as a TreeView that mirrors the CyProfileExt held in
 * m_parameters.BleConfiguration, five levels deep (profile, role, service, characteristic,
 * descriptor), with each TreeNode.Tag holding its model item. Most editing actions (add, delete,
 * move, rename, reset, paste, load) change the model first, then patch the matching tree node,
 * then notify m_parameters and call SaveProfilesConfig. Selecting a node drives UpdateToolbarMenu,
 * UpdateHeaderPanel and the service or characteristic viewer on the right, and the viewers' change
 * events flow back into handlers here. The static ClipboardObject is refreshed from the system
 * clipboard and gates the paste commands. m_clientTreeNode keeps the client role node so it can be
 * detached and re-attached as the client instance count moves between 0 and a nonzero value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NorleNo.Extensions.Common;
using BLE_PDL_v2_10.Controls;
using BLE_PDL_v2_10.Profiles;
using BLE_PDL_v2_10.Utils;
using NorleNo.Extensions.Gde;
using System.Runtime.CompilerServices;

namespace BLE_PDL_v2_10.Tabs
{
    /// <summary>
    /// Tab control for the profile tree; the constructor taking CyParameters registers the tab as
    /// m_parameters.ProfilesTab, and all model state is read from and written to m_parameters.
    /// </summary>
    public class CyProfilesTab : CyEditingWrapperCbControl
    {
        /// <summary>
        /// Last CyProfileTreeItem read from the clipboard in BLE_CLIPBOARD_FORMAT, or null. Being
        /// static, every instance of the tab sees the same value; UpdatePasteToolBtns enables paste
        /// from it and PasteNode pastes a clone of it.
        /// </summary>
        public static CyProfileTreeItem ClipboardObject { get; set; }

        /// <summary>
        /// Client role node found while building the tree. The reference is kept even while
        /// HideClientNode has detached the node, so ShowClientNode and menuItemAdd_Click can
        /// re-attach or use it.
        /// </summary>
        private TreeNode m_clientTreeNode = null;
        /// <summary>
        /// Node under the cursor at the last mouse press, or null over empty space;
        /// m_contextMenuTree_Opening uses it to decide whether the menu opens and which node it
        /// acts on.
        /// </summary>
        private TreeNode m_mouseSelectedNode = null;
        /// <summary>
        /// Display names for each CyEGattRole, filled from ResourceGen.EnumGattRole in the
        /// constructor and used to label the roles offered in the profile-level Add menu.
        /// </summary>
        private Dictionary<CyEGattRole, string> m_gattRoleDictionary = new Dictionary<CyEGattRole, string>();
        /// <summary>
        /// Panel placed at the top left of the right-hand split panel; its width follows the UUID
        /// editor plus 3 pixels, first from Width in the constructor and later from PreferredWidth
        /// in m_uuidEditor_SizeChanged.
        /// </summary>
        private Panel m_sizePanel = new Panel();

        private IContainer components;
        private SplitContainer m_splitContainerProfiles;
        private TreeView m_tree;
        private ToolStrip m_toolStripAdd;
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
        private ToolStrip m_toolStripMisc;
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
        private ToolStrip m_toolStripInstCount;
        private ToolStripLabel toolStripLabel1;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripLabel toolStripLabel2;
        private ToolStripTextBox m_ttbClientInst;
        private Panel m_pnlUuid;
        private Panel m_pnlBottomLeft;
        private Label m_lblMtuSize;
        private NumericUpDown m_numMtuSize;

        /// <summary>
        /// Tree depth of each kind of node. The values 0 to 4 equal TreeNode.Level, so the code
        /// casts Level straight to this enum and back; keep the order in step with the tree
        /// structure.
        /// </summary>
        private enum CyETreeLevel 
        {
            TREE_LEVEL_PROFILE,
            TREE_LEVEL_ROLE,
            TREE_LEVEL_SERVICE,
            TREE_LEVEL_CHARACTERISTIC,
            TREE_LEVEL_DESCRIPTOR
        }

        /// <summary>
        /// Image list indices for icon variants. Plain nodes use their tree level (0 to 4) as the
        /// index; these constants pick the optional, included-service and error variants in
        /// GetNodeImageIndex and must match the key order set on imageList.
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

        #region Strings

        /// <summary>
        /// The ID to paste data in the clipboard.
        /// </summary>
        public const string BLE_CLIPBOARD_FORMAT = "BELMERIX";

        /// <summary>
        /// Sentinel tags on Add menu items; menuItemAdd_Click switches on them before treating any
        /// other tag string as a BLE object ID to add.
        /// </summary>
        private const string ADD_ALL_SERVICES_KEY = "$All";
        private const string ADD_FROM_FILE_KEY = "$FromFile";
        private const string ADD_SEPARATOR_KEY = "$Separator";

        #endregion

        #region Constructors

        /// <summary>
        /// Builds the controls only; no parameters are attached and none of the viewer or UUID
        /// editor events are subscribed.
        /// </summary>
        public CyProfilesTab()
        {
            InitializeComponent();
        }

        public CyProfilesTab(CyParameters parameters)
            : base(parameters)
        {
            InitializeComponent();

            m_parameters.ProfilesTab = this;

            m_gattRoleDictionary = CyUtils.GetEnumDictionary<CyEGattRole>(ResourceGen.EnumGattRole);

            // The size panel is added after InitializeComponent so it sits in Panel2 next to the
            // laid-out controls at the origin.
            this.m_splitContainerProfiles.Panel2.Controls.Add(m_sizePanel);
            this.m_sizePanel.Location = new Point(0, 0);
            this.m_sizePanel.Width = m_uuidEditor.Width + 3;

            InitNumeric();

            // Stacks the three toolstrips: the instance count row at Y 0, the Add row below it and
            // the misc row below that, each placed at the previous row's Y plus its height.
            m_toolStripInstCount.Location = new Point(0, 0);
            m_toolStripAdd.Location = new Point(0, m_toolStripInstCount.Height + m_toolStripInstCount.Location.Y);
            m_toolStripMisc.Location = new Point(0, m_toolStripAdd.Height + m_toolStripAdd.Location.Y);

            // Viewer events feed edits back into the tree and parameters; most of these handlers
            // act only while m_parameters.GlobalEditMode is set.
            m_characteristicViewer.DataChanged += new EventHandler(m_characteristicViewer_DataChanged);
            m_characteristicViewer.DeviceNameChanged += new EventHandler(m_characteristicViewer_DeviceNameChanged);
            m_characteristicViewer.AppearanceChanged += new EventHandler(m_characteristicViewer_AppearanceChanged);
            m_characteristicViewer.PpcpChanged += new EventHandler(m_characteristicViewer_PpcpChanged);
            m_characteristicViewer.IpsCharChanged += new EventHandler(m_characteristicViewer_IpsCharChanged);
            m_characteristicViewer.ReportUpdateRequested += new EventHandler(m_characteristicViewer_ReportUpdateRequested);
            m_characteristicViewer.CharPropertyChanged += new EventHandler(m_characteristicViewer_CharPropertyChanged);

            m_uuidEditor.DataChanged += new EventHandler(m_uuidEditor_DataChanged);
            m_serviceViewer.IncludedServicesChanged += new EventHandler(m_serviceViewer_IncludedServicesChanged);
        }
        
        #endregion

        /// <summary>
        /// Gets the name of this tab.
        /// </summary>
        public override string TabName
        {
            get
            {
                return "Profile";
            }
        }

        /// <summary>
        /// Runs when the base class reports a clipboard change. ClipboardObject is reset first so
        /// stale data never survives; if the clipboard holds BLE_CLIPBOARD_FORMAT data it is read
        /// as a CyProfileTreeItem (null for any other type), and any exception while reading also
        /// leaves it null. The paste buttons are then re-checked against the current selection.
        /// </summary>
        protected override void OnClipboardContentsChanged(EventArgs e)
        {
            ClipboardObject = null;

            try
            {
                IDataObject dataObj = Clipboard.GetDataObject();

                if (dataObj != null && dataObj.GetDataPresent(BLE_CLIPBOARD_FORMAT))
                {
                    ClipboardObject = dataObj.GetData(BLE_CLIPBOARD_FORMAT) as CyProfileTreeItem;
                }
            }
            catch (Exception)
            {
                ClipboardObject = null;
            }

            UpdatePasteToolBtns();
        }

        /// <summary>
        /// Limits the MTU size box to 23 through 512; m_num_TextChanged validates and stores it,
        /// and the Tag carries the bytes unit text.
        /// </summary>
        private void InitNumeric()
        {
            CyUtils.SetNumericMinMax(m_numMtuSize, 23, 512);
            m_numMtuSize.TextChanged += new EventHandler(m_num_TextChanged);
            m_numMtuSize.Tag = ResourceGen.UnitBytes;
        }

        #region Functions

        /// <summary>
        /// Updates the UI. When overriding this function call base as part of the implementation.
        /// </summary>
        public override void UpdateUI()
        {
            // The tree is rebuilt first because the toolbar and header read m_tree.SelectedNode,
            // which BuildTree sets to the root.
            BuildTree();
            UpdateToolbarMenu();
            UpdateHeaderPanel();

            // Setting the text raises m_ttbClientInst_TextChanged, which validates only in edit
            // mode, so the explicit ValidateClientInstCount below refreshes the error display in
            // every mode.
            m_ttbClientInst.Text = m_parameters.BleConfiguration.Profile.ClientInstCount.ToString();

            ValidateClientInstCount();

            // Shows the stored MTU size in the numeric box.
            CyUtils.SetNudValue(m_numMtuSize, m_parameters.BleConfiguration.GapConfiguration.MtuSize);
        }

        /// <summary>
        /// Re-runs the client instance check, whose configuration part comes from
        /// CyConfigValidation over the whole configuration, when the connection count changes
        /// elsewhere.
        /// </summary>
        public void OnConnectionCountChanged()
        {
            ValidateClientInstCount();
        }

        /// <summary>
        /// Acts only when the sharing mode is ExportSharing. Every role loses all services except
        /// Generic Access, Generic Attribute and a bootloader service under a non-client role; the
        /// tree is rebuilt, and if the server role has no bootloader one is added under the first
        /// server role node. The service list change is then broadcast and the profile saved.
        /// </summary>
        public void OnSharingModeChanged()
        {
            if (m_parameters.BleConfiguration.SharingMode == CyESharingMode.ExportSharing)
            {
                for (int i = 0; i < m_parameters.BleConfiguration.Profile.Nodes.Count; i++)
                {
                    CyProfileTreeItem role = m_parameters.BleConfiguration.Profile.Nodes[i];
                    for (int j = 0; j < role.Nodes.Count; j++)
                    {
                        CyProfileTreeItem serviceTreeItem = role.Nodes[j];
                        // Keeps GAP and GATT services in every role and the bootloader only where
                        // the role is not the client. Example: a client role holding
                        // generic_access, bootloader and one other service keeps only
                        // generic_access.
                        if (serviceTreeItem.StringID != "org.bluetooth.service.generic_access" &&
                            serviceTreeItem.StringID != "org.bluetooth.service.generic_attribute" &&
                            (serviceTreeItem.StringID != "org.bluetooth.service.bootloader" || serviceTreeItem.GetGattRoleType() == CyEGattRole.CLIENT))
                        {

                            role.Nodes.Remove(serviceTreeItem);
                            // Steps back one so the next pass re-reads index j, which now holds
                            // the service that followed the removed one.
                            j--;
                        }
                    }
                }

                // The tree is rebuilt from the trimmed model before the search below, because that
                // search walks tree nodes rather than the model.
                UpdateUI();

                bool serverHasBootloader = m_parameters.BleConfiguration.Profile.ContainsService("org.bluetooth.service.bootloader", CyEGattRole.SERVER);

                if (!serverHasBootloader)
                {
                    TreeNode bootloaderParent = null;
                    // Takes the first role node whose item is a server role; with no server role
                    // nothing is added.
                    for (int i = 0; i < m_tree.Nodes[0].Nodes.Count; i++)
                    {
                        TreeNode treeNode = m_tree.Nodes[0].Nodes[i];
                        CyProfileTreeItem treeItem = (CyProfileTreeItem)treeNode.Tag;

                        if (treeItem.GetGattRoleType() == CyEGattRole.SERVER)
                        {
                            bootloaderParent = treeNode;
                            break;
                        }
                    }

                    if (bootloaderParent != null)
                    {
                        // AddNode creates the service in the model under that role, saves, and
                        // appends its tree node.
                        AddNode(bootloaderParent, "org.bluetooth.service.bootloader");
                    }
                }

                OnServiceListChanged();
                m_parameters.SaveProfilesConfig();
            }
        }

        /// <summary>
        /// Recreates all tree nodes from the profile model. Everything is expanded, then the root
        /// is selected and service nodes collapsed, leaving roles and services visible with
        /// characteristics hidden. Selecting the root raises AfterSelect, which refreshes the
        /// toolbar and right-hand panels; m_clientTreeNode is reassigned during the build.
        /// </summary>
        private void BuildTree()
        {
            m_tree.Nodes.Clear();

            CyProfileExt profile = m_parameters.BleConfiguration.Profile;
            AddTreeNode(null, -1, profile, true);
            m_tree.ExpandAll();

            if (m_tree.Nodes.Count > 0)
            {
                m_tree.SelectedNode = m_tree.Nodes[0];
                CollapseServices(m_tree.Nodes[0]);
            }
        }

        /// <summary>
        /// Creates the tree node for obj and, recursively, for all its children. It inserts at
        /// insertIndex when that lies within the parent's child count and appends otherwise, so -1
        /// appends. The key is obj.ID, the text is DisplayName except on the root, which gets the
        /// GATT label, and Tag holds obj. While adding the root's children it records the client
        /// role node and, if the client instance count is 0, expands and then detaches it so it
        /// starts hidden.
        /// </summary>
        private TreeNode AddTreeNode(TreeNode parentNode, int insertIndex, CyProfileTreeItem obj, bool active)
        {
            int level = parentNode == null ? 0 : parentNode.Level + 1;
            TreeNodeCollection childNodeCollection = parentNode == null ? m_tree.Nodes : parentNode.Nodes;

            // Example: with 3 existing children, insertIndex 1 places the node between the first
            // and second; insertIndex 3 or -1 appends it.
            TreeNode node = insertIndex >= 0 && insertIndex < childNodeCollection.Count ?
                            childNodeCollection.Insert(insertIndex, obj.ID.ToString(), obj.DisplayName) :
                            childNodeCollection.Add(obj.ID.ToString(), obj.DisplayName);

            if (node.Level == (int)CyETreeLevel.TREE_LEVEL_PROFILE)
            {
                node.Text = ResourceGen.TreeNodeLabelGatt;
            }

            node.Tag = obj;
            node.ImageIndex = GetNodeImageIndex(level, obj);
            node.SelectedImageIndex = node.ImageIndex;

            SetNodeActive(node, active);

            for (int i = 0; i < obj.Nodes.Count; i++)
            {
                TreeNode childNode = AddTreeNode(node, -1, obj.Nodes[i], true);

                // Only a role-level child can be the client role, so this matches only while the
                // parent being built is the root.
                if (childNode.Level == (int)CyETreeLevel.TREE_LEVEL_ROLE && obj.Nodes[i].GetGattRoleType() == CyEGattRole.CLIENT)
                {
                    m_clientTreeNode = childNode;

                    if (m_parameters.BleConfiguration.Profile.ClientInstCount == 0)
                    {
                        m_clientTreeNode.Expand();
                        HideClientNode();
                    }
                }
            }

            return node;
        }

        /// <summary>
        /// Picks the icon index, starting from the tree level. Services with included services get
        /// 8 when mandatory or 9 otherwise; without them optional gets 5 and mandatory keeps 2.
        /// Characteristics and descriptors with ValidateFields errors get 10 or 12 when mandatory
        /// and 11 or 13 when optional; optional ones without errors get 6 or 7, mandatory ones keep
        /// 3 or 4. Example: an optional characteristic with one field error gets 11.
        /// </summary>
        private static int GetNodeImageIndex(int level, CyProfileTreeItem obj)
        {
            int imageIndex = level;

            if (obj is CyServiceExt)
            {
                CyServiceExt servTreeItem = (CyServiceExt)obj;
                bool mandatory = servTreeItem.Requirement == CyERequirement.Mandatory;
                bool includeServices = servTreeItem.IncludedServices != null && servTreeItem.IncludedServices.Count > 0;

                if (includeServices)
                {
                    imageIndex = mandatory ? PRIMARY_SERVICE_INCLUDE_IMAGE_INDEX : OPTIONAL_SERVICE_INCLUDE_IMAGE_INDEX;
                }
                else if (!mandatory)
                {
                    imageIndex = OPTIONAL_SERVICE_IMAGE_INDEX;
                }
            }
            else if (obj is CyBaseCharDescExt)
            {
                CyBaseCharDescExt charDescTreeItem = (CyBaseCharDescExt)obj;
                // Field validation runs on every icon computation, so icons follow field errors
                // whenever RefreshTreeNodeIcons is called.
                List<CyCustErr> error = charDescTreeItem.ValidateFields();
                bool mandatory = charDescTreeItem.GetRequirement() == CyERequirement.Mandatory;

                if (mandatory)
                {
                    if (error.Count > 0)
                    {
                        imageIndex = charDescTreeItem is CyCharacteristicExt ? MANDATORY_CHARACTERISTIC_ERROR_IMAGE_INDEX : MANDATORY_DESCRIPTOR_ERROR_IMAGE_INDEX;
                    }
                }
                else
                {
                    if (error.Count > 0)
                    {
                        imageIndex = charDescTreeItem is CyCharacteristicExt ? OPTIONAL_CHARACTERISTIC_ERROR_IMAGE_INDEX : OPTIONAL_DESCRIPTOR_ERROR_IMAGE_INDEX;
                    }
                    else
                    {
                        imageIndex = charDescTreeItem is CyCharacteristicExt ? OPTIONAL_CHARACTERISTIC_IMAGE_INDEX : OPTIONAL_DESCRIPTOR_IMAGE_INDEX;
                    }
                }
            }

            return imageIndex;
        }

        /// <summary>
        /// Inactive nodes are drawn in the system gray text colour; every caller in this class
        /// passes true.
        /// </summary>
        private void SetNodeActive(TreeNode node, bool active)
        {
            node.ForeColor = active ? m_tree.ForeColor : SystemColors.GrayText;
        }

        /// <summary>
        /// Rebuilds the Add drop-down for the selected node. Items are tagged with what to add: a
        /// CyProfileRole for profile roles, a BLE object ID string, or one of the ADD_ keys, and
        /// every clickable item gets menuItemAdd_Click. With no selection both Add buttons are
        /// disabled and left unchanged; at descriptor level nothing can be added; the context menu
        /// copy is rebuilt at the end.
        /// </summary>
        private void UpdateAddBtn()
        {
            if (m_tree.SelectedNode == null)
            {
                m_toolBtnAdd.Enabled = false;
                m_contextBtnAdd.Enabled = false;
                return;
            }
            bool customBleObjSelected = false;
            if (m_tree.SelectedNode.Tag != null)
                customBleObjSelected = CyProfileData.IsCustomBleObject((CyProfileTreeItem)m_tree.SelectedNode.Tag);

            CyETreeLevel nodeLevel = (CyETreeLevel)m_tree.SelectedNode.Level;

            bool allowAdd = nodeLevel != CyETreeLevel.TREE_LEVEL_DESCRIPTOR;

            // Handlers are detached before Clear so the discarded items no longer reference this
            // tab through menuItemAdd_Click.
            UnsubscribeAddMenuFromEvents(m_toolBtnAdd.DropDownItems);
            m_toolBtnAdd.DropDownItems.Clear();

            if (allowAdd)
            {
                CyEBleOblectType bleType = GetBleTypeToAddByNodeLevel(nodeLevel);
                // Starts from every catalogue object of the child type, as ID to display name in
                // insertion order; the branches below narrow or reshape this list.
                OrderedDictionary customBleObjDictionary = CyUtils.ConvertDictionaryToOrderedDict<string, string>(CyProfileData.GetBleObjectsIDList(bleType));

                // Profile level: one submenu per predefined profile, skipping the custom profile,
                // whose entries are its roles labelled with the role name and GATT role display
                // name. The role object is the Tag, so a click adds that role's default services.
                if (nodeLevel == CyETreeLevel.TREE_LEVEL_PROFILE)
                {
                    foreach (DictionaryEntry o in customBleObjDictionary)
                    {
                        if (o.Key.ToString() == "org.bluetooth.profile.custom")
                            continue;

                        ToolStripMenuItem menu = new ToolStripMenuItem(o.Value.ToString());
                        menu.Tag = o.Key;
                        m_toolBtnAdd.DropDownItems.Add(menu);

                        CyProfile prof = (CyProfile)CyProfileData.BleObjects[o.Key.ToString()];
                        for (int i = 0; i < prof.Role.Length; i++)
                        {
                            CyProfileRole role = prof.Role[i];
                            CyEGattRole gattRole = CyProfileRoleExt.GetRoleType(role);
                            string roleName = string.Format("{0} (GATT {1})", role.name, m_gattRoleDictionary[gattRole]);
                            ToolStripItem item = menu.DropDownItems.Add(roleName);
                            item.Tag = role;
                            item.Click += new EventHandler(menuItemAdd_Click);
                        }
                    }
                }
                else if (customBleObjSelected && nodeLevel == CyETreeLevel.TREE_LEVEL_SERVICE)
                {
                    //Fill all services under Custom Service
                    OrderedDictionary customSvcDictionary = CyUtils.ConvertDictionaryToOrderedDict(CyProfileData.GetBleObjectsIDList(CyEBleOblectType.SERVICE));
                    // A custom service is selected: each non-custom service becomes a submenu
                    // listing its default characteristics, each tagged with the characteristic ID,
                    // so standard characteristics can be added to the custom service.
                    foreach (DictionaryEntry customSvcPair in customSvcDictionary)
                    {
                        if (customSvcPair.Key.ToString() == "org.bluetooth.service.custom")
                            continue;

                        ToolStripMenuItem cyCustomSvcMenuItem = new ToolStripMenuItem(customSvcPair.Value.ToString());
                        cyCustomSvcMenuItem.Tag = customSvcPair.Key;
                        m_toolBtnAdd.DropDownItems.Add(cyCustomSvcMenuItem);

                        List<String> defaultCharList = CyServiceExt.GetDefaultCharacteristicsID((CyService)CyProfileData.BleObjects[customSvcPair.Key.ToString()]);
                        for (int i = 0; i < defaultCharList.Count; i++)
                        {
                            CyCharacteristic charItem = (CyCharacteristic)CyProfileData.BleObjects[defaultCharList[i]];
                            ToolStripItem subItem = cyCustomSvcMenuItem.DropDownItems.Add(charItem.name);
                            subItem.Tag = defaultCharList[i];
                            subItem.Click += new EventHandler(menuItemAdd_Click);
                        }
                    }
                    // Adding the text "-" creates a separator; the custom characteristic entry
                    // follows it, ahead of the From File entry added below.
                    m_toolBtnAdd.DropDownItems.Add("-");
                    //Fill Custom characteristic after all other default services
                    CyCharacteristic customCharItem = (CyCharacteristic)CyProfileData.BleObjects["org.bluetooth.characteristic.custom"];
                    ToolStripItem customItem = m_toolBtnAdd.DropDownItems.Add(customCharItem.name);
                    customItem.Tag = "org.bluetooth.characteristic.custom";
                    customItem.Click += new EventHandler(menuItemAdd_Click);
                }
                else
                {
                    // Remaining cases are the role level, a non-custom service, and any
                    // characteristic.
                    CyProfileTreeItem selectedItem = (CyProfileTreeItem)m_tree.SelectedNode.Tag;

                    // Role level offers every service except GAP, GATT and the two sm services; a
                    // client role also gets the all-services entry, appended at the end of the
                    // ordered list.
                    if (nodeLevel == CyETreeLevel.TREE_LEVEL_ROLE)
                    {
                        if (selectedItem.GetGattRoleType() == CyEGattRole.CLIENT)
                        {
                            customBleObjDictionary.Add(ADD_ALL_SERVICES_KEY, ResourceGen.MenuItemAllServicesText);
                        }

                        customBleObjDictionary.Remove("org.bluetooth.service.generic_access");
                        customBleObjDictionary.Remove("org.bluetooth.service.generic_attribute");
                        customBleObjDictionary.Remove("org.bluetooth.service.sm.provisioning");
                        customBleObjDictionary.Remove("org.bluetooth.service.sm.proxy");
                    }

                    // For a standard service or characteristic only the children its definition
                    // declares are offered, in declared order; a custom characteristic skips this
                    // filter and offers every descriptor.
                    if (!customBleObjSelected && nodeLevel != CyETreeLevel.TREE_LEVEL_ROLE)
                    {
                        List<string> availableToAdd = selectedItem.GetAllDeclaredChildren();

                        // While the profile contains a HID service, a Report Reference descriptor
                        // is offered under any characteristic even when its definition does not
                        // declare one.
                        if (nodeLevel == CyETreeLevel.TREE_LEVEL_CHARACTERISTIC &&
                            CyProfileData.ServicePresentInProfile(m_parameters.BleConfiguration.Profile, "org.bluetooth.service.human_interface_device") &&
                            !availableToAdd.Contains("org.bluetooth.descriptor.report_reference"))
                        {
                            availableToAdd.Add("org.bluetooth.descriptor.report_reference");
                        }

                        // Rebuilds the list in availableToAdd order, dropping IDs missing from the
                        // catalogue list and duplicates. Example: declared [A, B, A] with A and B
                        // known gives A then B.
                        OrderedDictionary tmp = new OrderedDictionary();
                        for (int i = 0; i < availableToAdd.Count; i++)
                        {
                            if (customBleObjDictionary.Contains(availableToAdd[i]) && !tmp.Contains(availableToAdd[i]))
                            {
                                tmp.Add(availableToAdd[i], customBleObjDictionary[availableToAdd[i]]);
                            }
                        }

                        customBleObjDictionary = tmp;
                    }

                    foreach (DictionaryEntry o in customBleObjDictionary)
                    {
                        // Custom object IDs get a separator above them so they stand apart from
                        // the standard entries.
                        if (CyProfileData.IsCustomBleObjectStringID(o.Key.ToString()))
                        {
                            m_toolBtnAdd.DropDownItems.Add("-");
                        }

                        ToolStripItem item = m_toolBtnAdd.DropDownItems.Add(o.Value.ToString());
                        item.Tag = o.Key.ToString();
                        item.Click += new EventHandler(menuItemAdd_Click);
                    }
                }

                // The From File entry appears under a custom object or at role level, after a
                // separator; its tag makes menuItemAdd_Click load a file of the child type.
                if (customBleObjSelected || nodeLevel == CyETreeLevel.TREE_LEVEL_ROLE)
                {
                    m_toolBtnAdd.DropDownItems.Add("-");

                    ToolStripItem item = m_toolBtnAdd.DropDownItems.Add(ResourceGen.MenuItemFromFileText);
                    item.Tag = ADD_FROM_FILE_KEY;
                    item.Image = ResourceGen.OpenFolder;
                    item.Click += new EventHandler(menuItemAdd_Click);
                }
            }

            // The button text names what will be added, the Add text plus the label from
            // GetAddBtnText, e.g. the service label when a role is selected; at descriptor level
            // it is the Add text alone.
            m_toolBtnAdd.Text = allowAdd ? string.Format("{0} {1}", ResourceGen.BtnTextAdd, GetAddBtnText(nodeLevel)) :
                                           ResourceGen.BtnTextAdd;

            // Enabled only when adding is allowed and at least one item was produced.
            m_toolBtnAdd.Enabled = allowAdd && m_toolBtnAdd.DropDownItems.Count > 0;

            UpdateContextAddBtn();
        }

        /// <summary>
        /// Mirrors the toolbar Add menu into the context menu: same text and enabled state,
        /// separators copied, and one level of submenus rebuilt with new items carrying the same
        /// Tag and Image and their own menuItemAdd_Click subscription. Items are recreated, since
        /// adding a ToolStripItem to a second collection would take it out of the first.
        /// </summary>
        private void UpdateContextAddBtn()
        {
            m_contextBtnAdd.Text = m_toolBtnAdd.Text;
            m_contextBtnAdd.Enabled = m_toolBtnAdd.Enabled;

            UnsubscribeAddMenuFromEvents(m_contextBtnAdd.DropDownItems);
            m_contextBtnAdd.DropDownItems.Clear();

            for (int i = 0; i < m_toolBtnAdd.DropDownItems.Count; i++)
            {
                if (m_toolBtnAdd.DropDownItems[i] is ToolStripSeparator)
                {
                    m_contextBtnAdd.DropDownItems.Add("-");
                }
                else if (m_toolBtnAdd.DropDownItems[i] is ToolStripMenuItem)
                {
                    ToolStripMenuItem originalItem = (ToolStripMenuItem)m_toolBtnAdd.DropDownItems[i];

                    if (originalItem.DropDownItems.Count == 0)
                    {
                        //Copy item
                        CopyToolStripItemToAddContextMenu(m_toolBtnAdd.DropDownItems[i], m_contextBtnAdd.DropDownItems);
                    }
                    else
                    {
                        ToolStripMenuItem menu = new ToolStripMenuItem(m_toolBtnAdd.DropDownItems[i].Text);
                        m_contextBtnAdd.DropDownItems.Add(menu);

                        for (int j = 0; j < originalItem.DropDownItems.Count; j++)
                        {
                            //Copy subitem
                            CopyToolStripItemToAddContextMenu(originalItem.DropDownItems[j], menu.DropDownItems);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Separators become new separators; other items keep text, tag and image and get their own
        /// click handler.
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
        /// Detaches menuItemAdd_Click from each item and its direct sub-items, matching the two
        /// levels the Add menus use. Removing a handler that was never attached, as on separators
        /// and submenu parents, has no effect.
        /// </summary>
        private void UnsubscribeAddMenuFromEvents(ToolStripItemCollection menuItems)
        {
            for (int i = 0; i < menuItems.Count; i++)
            {
                menuItems[i].Click -= menuItemAdd_Click;

                if (menuItems[i] is ToolStripMenuItem)
                {
                    ToolStripMenuItem menuItem = (ToolStripMenuItem)menuItems[i];

                    for (int j = 0; j < menuItem.DropDownItems.Count; j++)
                    {
                        menuItem.DropDownItems[j].Click -= menuItemAdd_Click;
                    }
                }
            }
        }

        /// <summary>
        /// Shows or clears the error next to the client instance box. Text that is not a byte, or
        /// is above 4, gives the range message with bounds 0 and 4; otherwise CyConfigValidation
        /// checks the stored configuration and its message is shown, or an empty string clears the
        /// error. Example: "5" or "-1" fails the first test; "2" goes on to the configuration
        /// check.
        /// </summary>
        private void ValidateClientInstCount()
        {
            byte value;
            if (!byte.TryParse(m_ttbClientInst.Text, out value) || value > 4)
            {
                CyUtils.SetError(m_errorProvider, m_ttbClientInst.Control, string.Format(ResourceGen.ErrorClientInst, 0, 4));
            }
            else
            {
                CyCustErr err = CyConfigValidation.ValidateClientInstCount(m_parameters.BleConfiguration);

                if (err.IsNotOK)
                {
                    CyUtils.SetError(m_errorProvider, m_ttbClientInst.Control, err.Message);
                }
                else
                {
                    CyUtils.SetError(m_errorProvider, m_ttbClientInst.Control, "");
                }
            }
        }

        /// <summary>
        /// Maps a selected node's level to the kind of object added under it: profiles at the root,
        /// services under roles, characteristics under services, descriptors under characteristics.
        /// Descriptor level falls back to SERVICE, though the Add menu is disabled there.
        /// </summary>
        private CyEBleOblectType GetBleTypeToAddByNodeLevel(CyETreeLevel nodeLevel)
        {
            CyEBleOblectType bleTypeToAdd = CyEBleOblectType.SERVICE;

            switch (nodeLevel)
            {
                case CyETreeLevel.TREE_LEVEL_PROFILE:
                    bleTypeToAdd = CyEBleOblectType.PROFILE;
                    break;
                case CyETreeLevel.TREE_LEVEL_ROLE:
                    bleTypeToAdd = CyEBleOblectType.SERVICE;
                    break;
                case CyETreeLevel.TREE_LEVEL_SERVICE:
                    bleTypeToAdd = CyEBleOblectType.CHARACTERISTIC;
                    break;
                case CyETreeLevel.TREE_LEVEL_CHARACTERISTIC:
                    bleTypeToAdd = CyEBleOblectType.DESCRIPTOR;
                    break;
                case CyETreeLevel.TREE_LEVEL_DESCRIPTOR:
                    break;
            }

            return bleTypeToAdd;
        }

        /// <summary>
        /// Adds a new object with the given ID under parentNode: a service under a role (tag goes
        /// to AddNewService, e.g. the profile role chosen in the menu), a characteristic under a
        /// service, or a descriptor under a characteristic. Profile and descriptor parents add
        /// nothing and null is returned. A created item gets the current GAP security mode and
        /// level, the profile is saved, and its tree node is appended and fully expanded.
        /// </summary>
        private TreeNode AddNode(TreeNode parentNode, string newNodeStringID, object tag = null)
        {
            CyProfileTreeItem newNode = null;
            TreeNode childNode = null;

            switch ((CyETreeLevel)parentNode.Level)
            {
                case CyETreeLevel.TREE_LEVEL_ROLE:
                    CyProfileRoleExt profile = (CyProfileRoleExt)parentNode.Tag;
                    newNode = profile.AddNewService(newNodeStringID, tag);
                    // Adding a service notifies the rest of the configuration through
                    // OnServiceListChanged.
                    OnServiceListChanged();
                    break;

                case CyETreeLevel.TREE_LEVEL_SERVICE:
                    CyServiceExt service = (CyServiceExt)parentNode.Tag;
                    newNode = service.AddNewCharacteristic(newNodeStringID);

                    // Adding the PPCP, Device Name or Appearance characteristic raises the
                    // matching m_parameters notification, as the characteristic viewer handlers
                    // below do for edits to them.
                    if (newNode.StringID == "org.bluetooth.characteristic.gap.peripheral_preferred_connection_parameters")
                    {
                        m_parameters.OnGapPPCPCharChanged();
                    }

                    if (newNode.StringID == "org.bluetooth.characteristic.gap.device_name")
                    {
                        m_parameters.OnDeviceNameChanged(false);
                    }

                    if (newNode.StringID == "org.bluetooth.characteristic.gap.appearance")
                    {
                        m_parameters.OnAppearanceChanged(false);
                    }

                    break;

                case CyETreeLevel.TREE_LEVEL_CHARACTERISTIC:
                    CyCharacteristicExt characteristic = (CyCharacteristicExt)parentNode.Tag;
                    newNode = characteristic.AddNewDescriptor(newNodeStringID);
                    break;

                case CyETreeLevel.TREE_LEVEL_PROFILE:
                    break;

                case CyETreeLevel.TREE_LEVEL_DESCRIPTOR:
                    break;
            }

            // Raised whether or not an item was created.
            m_parameters.OnHandleChanged();

            if (newNode != null)
            {
                newNode.SynchronizeSecurityPermission(m_parameters.BleConfiguration.GapConfiguration.SecurityConfig.SecurityMode,
                    m_parameters.BleConfiguration.GapConfiguration.SecurityConfig.SecurityLevel);
                m_parameters.SaveProfilesConfig();
                childNode = AddTreeNode(parentNode, -1, newNode, true);
                childNode.ExpandAll();
            }

            return childNode;
        }

        /// <summary>
        /// Deletes a node without asking; null or a node CanDeleteNode refuses is ignored. The
        /// model item is deleted first, then one notification is chosen (service list for
        /// service-level nodes, otherwise Appearance or Device Name by ID), then handles are
        /// refreshed, the tree node removed and the profile saved.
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

            CyProfileTreeItem item = node.Tag as CyProfileTreeItem;
            item.Delete();

            if (node.Level == (int)CyETreeLevel.TREE_LEVEL_SERVICE)
            {
                OnServiceListChanged();
            }
            else if (item.StringID == "org.bluetooth.characteristic.gap.appearance")
            {
                m_parameters.OnAppearanceChanged(false);
            }
            else if (item.StringID == "org.bluetooth.characteristic.gap.device_name")
            {
                m_parameters.OnDeviceNameChanged(false);
            }

            m_parameters.OnHandleChanged();
            node.Parent.Nodes.Remove(node);
            m_parameters.SaveProfilesConfig();
        }

        /// <summary>
        /// Entry point for the Delete key, toolbar and context menu: applies the same checks, then
        /// asks Yes/No with the node text before calling DeleteNode.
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

            DialogResult result = MessageBox.Show(string.Format(ResourceGen.MsgDeleteConfirmation, node.Text),
                                                  ResourceGen.ConfirmDialogHeader,
                                                  MessageBoxButtons.YesNo,
                                                  MessageBoxIcon.Question);

            if (result == DialogResult.Yes)
            {
                DeleteNode(node);
            }
        }

        /// <summary>
        /// Profile and role nodes are never deletable. A mandatory service, characteristic or
        /// descriptor is deletable only while a sibling with the same StringID exists, so one
        /// instance always remains. Example: of two mandatory siblings with the same ID either may
        /// go, but the last one may not. Optional items are always deletable.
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

            CyProfileTreeItem item = node.Tag as CyProfileTreeItem;

            bool isMandatory = (item is CyServiceExt && ((CyServiceExt)item).Requirement == CyERequirement.Mandatory ||
                                item is CyBaseCharDescExt && ((CyBaseCharDescExt)item).GetRequirement() == CyERequirement.Mandatory);

            if (isMandatory)
            {
                // Find if we have more than one mandatory service
                TreeNode parent = node.Parent;

                for (int i = 0; i < parent.Nodes.Count; i++)
                {
                    CyProfileTreeItem siblingItem = parent.Nodes[i].Tag as CyProfileTreeItem;

                    if (siblingItem != item && siblingItem.StringID == item.StringID)
                    {
                        return true;
                    }
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// A node moves only within its parent, never past the first or last position and never at
        /// profile or role level. Items whose parent or grandparent is the wireless_power_transfer
        /// service cannot move at all.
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

            if ((moveUp && node.Index == 0) || (!moveUp && node.Index == node.Parent.Nodes.Count - 1))
            {
                return false;
            }

            CyProfileTreeItem item = node.Tag as CyProfileTreeItem;

            if ((item.Parent != null && item.Parent.StringID == "org.bluetooth.service.wireless_power_transfer") ||
                (item.Parent != null && item.Parent.Parent != null && item.Parent.Parent.StringID == "org.bluetooth.service.wireless_power_transfer"))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Copy, Save Selected and the context Save are offered for services, characteristics and
        /// descriptors, not for the profile root or role nodes.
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
        /// Decides whether a loaded or copied item may be placed relative to the selected node. Its
        /// level comes from its BLE type via GetTreeLevelByType; it may sit one level below the
        /// selected node (as a child) or at the same level as a copyable selected node (as a
        /// sibling). Example: a characteristic (level 3) is accepted with a service (2) or
        /// characteristic (3) selected, not with a role (1). Null items, null tags or an empty
        /// StringID give false.
        /// </summary>
        private bool CanPasteImportNode(CyProfileTreeItem loadedItem, TreeNode parentTreeNode)
        {
            if (parentTreeNode != null)
            {
                CyProfileTreeItem item = (CyProfileTreeItem)parentTreeNode.Tag;

                if (loadedItem != null && item != null && !string.IsNullOrEmpty(loadedItem.StringID))
                {
                    CyEBleOblectType loadedItemType = CyProfileData.GetBleObjectType(loadedItem.StringID);
                    CyETreeLevel loadedItemLevel = GetTreeLevelByType(loadedItemType);

                    if (loadedItemLevel == (CyETreeLevel)parentTreeNode.Level + 1 || (loadedItemLevel == (CyETreeLevel)parentTreeNode.Level && CanCopyExportNode(parentTreeNode)))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Fills the header labels and UUID editor from the selected item; with nothing or the
        /// profile root selected all labels are cleared and the UUID editor gets null.
        /// </summary>
        private void UpdateHeaderPanel()
        {
            if (m_tree.SelectedNode == null || m_tree.SelectedNode.Tag is CyProfileExt)
            {
                m_lblName.Text = "";
                m_lblType.Text = "";
                m_lblInfo.Text = "";
                m_uuidEditor.ChangeNode(null);
                return;
            }

            CyProfileTreeItem item = (CyProfileTreeItem)m_tree.SelectedNode.Tag;
            m_lblName.Text = item.Name;
            m_lblType.Text = GetNodeTypeText((CyETreeLevel)m_tree.SelectedNode.Level) + ":";
            m_lblInfo.Text = GetInfoText(m_tree.SelectedNode);
            m_uuidEditor.ChangeNode((CyProfileTreeItem)m_tree.SelectedNode.Tag);
        }

        /// <summary>
        /// Returns the item's InfoText with surrounding line breaks, tabs and spaces trimmed, or an
        /// empty string when there is no node or no text.
        /// </summary>
        private string GetInfoText(TreeNode treeNode)
        {
            string infoText = "";

            if (treeNode != null)
            {
                CyProfileTreeItem item = (CyProfileTreeItem)treeNode.Tag;

                if (!string.IsNullOrEmpty(item.InfoText))
                {
                    infoText = item.InfoText.Trim(new char[] { '\r', '\n', '\t', ' ' });
                }
            }

            return infoText;
        }

        /// <summary>
        /// The profile level names itself because profiles are added at the root; every other level
        /// names the level below. Example: ROLE gives the service label.
        /// </summary>
        private static string GetAddBtnText(CyETreeLevel level)
        {
            return level == CyETreeLevel.TREE_LEVEL_PROFILE ?
                GetNodeTypeText(level) : GetNodeTypeText((CyETreeLevel)(level + 1));
        }

        private static string GetNodeTypeText(CyETreeLevel level)
        {
            string text = "";

            switch (level)
            {
                case CyETreeLevel.TREE_LEVEL_PROFILE:
                    text = ResourceGen.TreeNodeLabelProfile;
                    break;
                case CyETreeLevel.TREE_LEVEL_ROLE:
                    text = ResourceGen.TreeNodeLabelProfileRole;
                    break;
                case CyETreeLevel.TREE_LEVEL_SERVICE:
                    text = ResourceGen.TreeNodeLabelService;
                    break;
                case CyETreeLevel.TREE_LEVEL_CHARACTERISTIC:
                    text = ResourceGen.TreeNodeLabelCharacteristic;
                    break;
                case CyETreeLevel.TREE_LEVEL_DESCRIPTOR:
                    text = ResourceGen.TreeNodeLabelDescriptor;
                    break;
            }

            return text;
        }

        /// <summary>
        /// Maps a loaded item's BLE type to the tree level it belongs at; a SERVICE lands at
        /// service level 2, skipping the role level, and any unlisted type falls back to the
        /// profile level.
        /// </summary>
        private static CyETreeLevel GetTreeLevelByType(CyEBleOblectType objType)
        {
            CyETreeLevel objectLevel = CyETreeLevel.TREE_LEVEL_PROFILE;

            switch (objType)
            {
                case CyEBleOblectType.PROFILE:
                    objectLevel = CyETreeLevel.TREE_LEVEL_PROFILE;
                    break;
                case CyEBleOblectType.SERVICE:
                    objectLevel = CyETreeLevel.TREE_LEVEL_SERVICE;
                    break;
                case CyEBleOblectType.CHARACTERISTIC:
                    objectLevel = CyETreeLevel.TREE_LEVEL_CHARACTERISTIC;
                    break;
                case CyEBleOblectType.DESCRIPTOR:
                    objectLevel = CyETreeLevel.TREE_LEVEL_DESCRIPTOR;
                    break;
            }

            return objectLevel;
        }

        /// <summary>
        /// Recomputes the enabled state of every toolbar and context command for the selected node.
        /// Any exception while rebuilding the Add menu is caught and ignored so the remaining
        /// buttons are still updated; context items copy the toolbar state, and paste is checked
        /// last against ClipboardObject.
        /// </summary>
        private void UpdateToolbarMenu()
        {
            try
            {
                UpdateAddBtn();
            }
            catch (Exception)
            {
            }

            m_toolBtnDelete.Enabled = CanDeleteNode(m_tree.SelectedNode);
            m_toolBtnRename.Enabled = m_tree.SelectedNode != null;
            m_toolBtnUp.Enabled = CanMoveNode(m_tree.SelectedNode, true);
            m_toolBtnDown.Enabled = CanMoveNode(m_tree.SelectedNode, false);
            m_toolBtnCopy.Enabled = CanCopyExportNode(m_tree.SelectedNode);
            // Save Selected is hidden, not just disabled, at profile and role level.
            m_menuItemSaveSelected.Visible = CanCopyExportNode(m_tree.SelectedNode);

            if (m_tree.SelectedNode != null)
            {
                // Names the selected node's type in the Save Selected text; this runs even where
                // the item is hidden.
                m_menuItemSaveSelected.Text = string.Format(ResourceGen.MenuItemSaveSelectedItemText,
                    GetNodeTypeText((CyETreeLevel)m_tree.SelectedNode.Level));
            }

            deleteToolStripMenuItem.Enabled = m_toolBtnDelete.Enabled;
            renameToolStripMenuItem.Enabled = m_toolBtnRename.Enabled;
            moveUpToolStripMenuItem.Enabled = m_toolBtnUp.Enabled;
            moveDownToolStripMenuItem.Enabled = m_toolBtnDown.Enabled;
            saveToolStripMenuItem.Enabled = CanCopyExportNode(m_tree.SelectedNode);

            UpdatePasteToolBtns();
        }

        private void UpdatePasteToolBtns()
        {
            // Skips the update while either paste control is still null.
            if (m_toolBtnPaste != null && pasteToolStripMenuItem != null)
            {
                bool canPaste = CanPasteFromClipboard();

                m_toolBtnPaste.Enabled = canPaste;
                pasteToolStripMenuItem.Enabled = canPaste;
            }
        }

        /// <summary>
        /// Collapses each service node found below the given node; profile and role nodes keep
        /// their state and the recursion stops at service level.
        /// </summary>
        private void CollapseServices(TreeNode node)
        {
            if (node.Level == (int)CyETreeLevel.TREE_LEVEL_SERVICE)
            {
                node.Collapse();
            }
            else if (node.Level < (int)CyETreeLevel.TREE_LEVEL_SERVICE)
            {
                for (int i = 0; i < node.Nodes.Count; i++)
                {
                    CollapseServices(node.Nodes[i]);
                }
            }
        }

        /// <summary>
        /// Label editing is switched on only for this edit and m_tree_AfterLabelEdit switches it
        /// off again, so labels cannot be edited by clicking on them.
        /// </summary>
        private void RenameNode()
        {
            if (m_tree.SelectedNode != null)
            {
                m_tree.LabelEdit = true;
                m_tree.SelectedNode.BeginEdit();
            }
        }

        /// <summary>
        /// Puts the selected item on the clipboard under the name of the BLE_CLIPBOARD_FORMAT
        /// format registered through DataFormats.GetFormat; the profile root and role nodes cannot
        /// be copied.
        /// </summary>
        private void CopyNode()
        {
            if (CanCopyExportNode(m_tree.SelectedNode))
            {
                DataFormats.Format belmeRixClipboardFormat = DataFormats.GetFormat(BLE_CLIPBOARD_FORMAT);
                CyProfileTreeItem selectedItem = (CyProfileTreeItem)m_tree.SelectedNode.Tag;
                Clipboard.SetData(belmeRixClipboardFormat.Name, selectedItem);
            }
        }

        /// <summary>
        /// Pastes a clone of ClipboardObject rather than the object itself, leaving ClipboardObject
        /// for further pastes; LoadProfileTreeItem decides whether it goes under or beside the
        /// selected node.
        /// </summary>
        private void PasteNode()
        {
            if (ClipboardObject != null && CanPasteFromClipboard())
            {
                LoadProfileTreeItem((CyProfileTreeItem)ClipboardObject.Clone(), m_tree.SelectedNode);
            }
        }

        private bool CanPasteFromClipboard()
        {
            if (ClipboardObject != null && CanPasteImportNode(ClipboardObject, m_tree.SelectedNode))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Regenerates the HID Report characteristics from the Report Map selected in the tree, so
        /// the selection must be a characteristic under a service. Existing Report characteristics
        /// are deleted, the Report Map's first field is parsed as a HID report descriptor, and for
        /// each report ID one Report characteristic is added per input, output or feature item with
        /// a nonzero size. Each new one is placed before the Report Map in tree and model, gets
        /// that size, and has its Report Reference descriptor filled with the ID and type.
        /// </summary>
        private void AutoGenerateHidReportCharacteristics()
        {
            m_tree.BeginUpdate();
            TreeNode reportMapNode = m_tree.SelectedNode;
            TreeNode serviceNode = reportMapNode.Parent;
            CyBaseCharDescExt reportMap = (CyBaseCharDescExt)reportMapNode.Tag;
            CyServiceExt service = (CyServiceExt)reportMap.Parent;

            // delete all current report nodes
            for (int i = serviceNode.Nodes.Count - 1; i >= 0; i--)
            {
                // Walking backwards keeps the unvisited indices valid while DeleteNode removes
                // nodes.
                TreeNode node = serviceNode.Nodes[i];

                if (((CyProfileTreeItem)node.Tag).StringID == "org.bluetooth.characteristic.report")
                {
                    DeleteNode(node);
                }
            }

            if (CyProfileData.IsReportMapCharacteristic(reportMap) && reportMap.FieldList.Count > 0)
            {
                CyFieldExt field = reportMap.FieldList[0];
                CyHidReportDescriptor report = new CyHidReportDescriptor(field.ArrayValue);
                List<CyHidReportID> reportIdList = CyHidReportID.GetReportIDList(report);

                for (int k = 0; k < reportIdList.Count; k++)
                {
                    CyHidReportID reportID = reportIdList[k];
                    // Reset per report ID to the Report Map's current index; each insert pushes
                    // the map down, so reports stack in order just before it. Example: map at 2,
                    // ID 1 with input and output: ReportIn1 goes to 2, ReportOut1 to 3, the map
                    // moves to 4, and ID 2 then starts at 4.
                    int reportNodeIndex = reportMapNode.Index;

                    foreach (KeyValuePair<CyEReportItem, ushort> pair in reportID.SizeDictionary)
                    {
                        if (pair.Value > 0)
                        {
                            // AddNode appends both the tree node and the model item; both are then
                            // moved to reportNodeIndex so tree and model get the same position.
                            TreeNode reportNode = AddNode(serviceNode, "org.bluetooth.characteristic.report");
                            reportNode.Remove();
                            serviceNode.Nodes.Insert(reportNodeIndex, reportNode);

                            CyCharacteristicExt reportItem = (CyCharacteristicExt)reportNode.Tag;
                            service.Nodes.Remove(reportItem);
                            service.Nodes.Insert(reportNodeIndex++, reportItem);
                            // The report's byte length is the size counted for this report item
                            // type.
                            reportItem.FieldList[0].ByteLength = pair.Value;

                            for (int i = 0; i < reportItem.Nodes.Count; i++)
                            {
                                if (reportItem.Nodes[i].StringID == "org.bluetooth.descriptor.report_reference")
                                {
                                    CyDescriptorExt child = (CyDescriptorExt)reportItem.Nodes[i];
                                    child.FieldList[0].GeneralValue = reportID.ID.ToString();
                                    int reportType = 0;

                                    // Report type written to the descriptor's second field is 1
                                    // for input, 2 for output and 3 for feature; the display name
                                    // and node text follow, e.g. ID 2 output becomes ReportOut2.
                                    switch (pair.Key)
                                    {
                                        case CyEReportItem.INPUT:
                                            reportType = 1;
                                            reportItem.DisplayName = "ReportIn" + reportID.ID;
                                            break;
                                        case CyEReportItem.OUTPUT:
                                            reportType = 2;
                                            reportItem.DisplayName = "ReportOut" + reportID.ID;
                                            break;
                                        case CyEReportItem.FEATURE:
                                            reportType = 3;
                                            reportItem.DisplayName = "ReportFeature" + reportID.ID;
                                            break;
                                    }

                                    child.FieldList[1].EnumValue = reportType;
                                    reportNode.Text = reportItem.DisplayName;
                                }
                            }
                        }
                    }
                }
            }

            m_tree.EndUpdate();
        }

        /// <summary>
        /// Keeps the property-linked descriptors of the selected characteristic in step with its
        /// properties: Client Characteristic Configuration while Notify or Indicate is set, Server
        /// Characteristic Configuration while Broadcast is set, and Characteristic Extended
        /// Properties while Writable Auxiliaries or Reliable Write is set.
        /// </summary>
        private void ConfigureCharPropertiesDescriptors()
        {
            m_tree.BeginUpdate();

            TreeNode charTreeNode = m_tree.SelectedNode;
            CyCharacteristicExt charItem = (CyCharacteristicExt)charTreeNode.Tag;

            bool needPresent = charItem.IsPropertyPresent(CyECharacteristicProperties.NOTIFY) || charItem.IsPropertyPresent(CyECharacteristicProperties.INDICATE);
            ConfigureDescriptorNodePresence(charTreeNode, "org.bluetooth.descriptor.gatt.client_characteristic_configuration", needPresent);

            needPresent = charItem.IsPropertyPresent(CyECharacteristicProperties.BROADCAST);
            ConfigureDescriptorNodePresence(charTreeNode, "org.bluetooth.descriptor.gatt.server_characteristic_configuration", needPresent);

            needPresent = charItem.IsPropertyPresent(CyECharacteristicProperties.WRITABLE_AUXILIARIES) || charItem.IsPropertyPresent(CyECharacteristicProperties.RELIABLE_WRITE);
            ConfigureDescriptorNodePresence(charTreeNode, "org.bluetooth.descriptor.gatt.characteristic_extended_properties", needPresent);

            m_tree.EndUpdate();
        }

        /// <summary>
        /// Adds one descriptor with the given ID when it is needed and absent, or deletes every one
        /// with that ID when it is not needed and present; otherwise nothing changes. The deletion
        /// loop runs backwards so removals do not shift unvisited nodes.
        /// </summary>
        private void ConfigureDescriptorNodePresence(TreeNode charTreeNode, string descriptorStringID, bool needPresent)
        {
            CyCharacteristicExt parent = (CyCharacteristicExt)charTreeNode.Tag;

            if (needPresent && !parent.HasChild(descriptorStringID))
            {
                TreeNode node = AddNode(charTreeNode, descriptorStringID);
                return;
            }

            if (!needPresent && parent.HasChild(descriptorStringID))
            {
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
        /// Loads a file of the given type. A profile replaces the configuration through
        /// m_parameters.ImportProfile; other types go through LoadProfileTreeItem relative to the
        /// selected node. A null load result does nothing.
        /// </summary>
        private void LoadProfileTreeItemFromFile(CyEBleOblectType typeToAdd)
        {
            CyEConfigFileType configType = CyEConfigFileType.NONE;

            switch (typeToAdd)
            {
                case CyEBleOblectType.PROFILE:
                    configType = CyEConfigFileType.PROFILE;
                    break;
                case CyEBleOblectType.SERVICE:
                    configType = CyEConfigFileType.SERVICE;
                    break;
                case CyEBleOblectType.CHARACTERISTIC:
                    configType = CyEConfigFileType.CHARACTERISTIC;
                    break;
                case CyEBleOblectType.DESCRIPTOR:
                    configType = CyEConfigFileType.DESCRIPTOR;
                    break;
            }

            if (typeToAdd == CyEBleOblectType.PROFILE)
            {
                CyProfileExt prof = CyImportExport.LoadXmlObject<CyProfileExt>(CyEConfigFileType.PROFILE);

                if (prof != null)
                {
                    m_parameters.ImportProfile(prof);
                }
            }
            else
            {
                CyProfileTreeItem service = CyImportExport.LoadXmlObject<CyProfileTreeItem>(configType);

                if (service != null)
                {
                    LoadProfileTreeItem(service, m_tree.SelectedNode);
                }
            }
        }

        /// <summary>
        /// Attaches a loaded or pasted item to the model and tree after CanPasteImportNode
        /// approves. If the selected item has the same BLE type as the loaded one, the item goes
        /// beside it under its parent instead, and nothing happens at profile level. The item is
        /// appended to the parent's Nodes, parents reassigned, PostDeserialization run against
        /// CyProfileData.BleObjects, its tree nodes built and selected, and services trigger a
        /// service list update before handles are refreshed and the profile saved.
        /// </summary>
        private void LoadProfileTreeItem(CyProfileTreeItem loadedItem, TreeNode parentTreeNode)
        {
            if (parentTreeNode == null)
            {
                return;
            }

            if (!CanPasteImportNode(loadedItem, parentTreeNode))
            {
                return;
            }

            CyProfileTreeItem parentItem = (CyProfileTreeItem)parentTreeNode.Tag;

            if (!string.IsNullOrEmpty(parentItem.StringID) &&
                CyProfileData.GetBleObjectType(parentItem.StringID) == CyProfileData.GetBleObjectType(loadedItem.StringID))
            {
                if (parentTreeNode.Level == (int)CyETreeLevel.TREE_LEVEL_PROFILE)
                {
                    return;
                }

                parentTreeNode = parentTreeNode.Parent;
                parentItem = parentItem.Parent;
            }

            parentItem.Nodes.Add(loadedItem);
            parentItem.AssignParents();
            loadedItem.PostDeserialization(CyProfileData.BleObjects);

            TreeNode taggedNode = AddTreeNode(parentTreeNode, -1, loadedItem, true);
            m_tree.SelectedNode = taggedNode;

            if (taggedNode.Level == (int)CyETreeLevel.TREE_LEVEL_SERVICE)
            {
                OnServiceListChanged();
            }

            m_parameters.OnHandleChanged();
            m_parameters.SaveProfilesConfig();
        }

        /// <summary>
        /// Broadcasts a service list change, recomputes included services across the profile, then
        /// refreshes icons from the root because the include icons depend on that result; the tree
        /// must have a root node.
        /// </summary>
        private void OnServiceListChanged()
        {
            m_parameters.OnServiceListChanged();
            m_parameters.BleConfiguration.Profile.RefreshIncludedServices();
            RefreshTreeNodeIcons(m_tree.Nodes[0]);
        }

        /// <summary>
        /// Recomputes icons for service-level and deeper nodes in the subtree; profile and role
        /// icons never change here. Null does nothing.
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
                RefreshTreeNodeIcons(node.Nodes[i]);
            }
        }

        /// <summary>
        /// Moves the item within its parent's model list and saves, then repeats the move on the
        /// tree. After removal the new index is clamped to the list; e.g. moving down from index 1
        /// of 4 leaves 3 nodes and reinserts at 2. The node is reselected and OnHandleChanged
        /// raised.
        /// </summary>
        private void MoveNode(TreeNode treeNode, bool moveUp)
        {
            if (CanMoveNode(treeNode, moveUp))
            {
                CyProfileTreeItem item = (CyProfileTreeItem)treeNode.Tag;

                item.MoveNode(moveUp);
                m_parameters.SaveProfilesConfig();

                // Move on tree
                TreeNode parentNode = treeNode.Parent;
                int curIndex = parentNode.Nodes.IndexOf(treeNode);
                parentNode.Nodes.RemoveAt(curIndex);

                int newIndex = moveUp ? Math.Max(0, curIndex - 1) : Math.Min(parentNode.Nodes.Count, curIndex + 1);
                parentNode.Nodes.Insert(newIndex, treeNode);
                m_tree.SelectedNode = treeNode;

                m_parameters.OnHandleChanged();
            }
        }

        /// <summary>
        /// Finds the attached role node for a GATT role; a detached client node is not found, so
        /// this returns null while the client is hidden or the tree is empty.
        /// </summary>
        private TreeNode GetProfileRoleTreeNode(CyEGattRole gattRole)
        {
            if (m_tree.Nodes.Count == 0)
            {
                return null;
            }

            for (int i = 0; i < m_tree.Nodes[0].Nodes.Count; i++)
            {
                TreeNode node = m_tree.Nodes[0].Nodes[i];
                CyProfileRoleExt profileItem = node.Tag as CyProfileRoleExt;

                if (profileItem != null && profileItem.GetGattRoleType() == gattRole)
                {
                    return node;
                }
            }

            return null;
        }

        /// <summary>
        /// Re-attaches the stored client node as the last role node when it is not already under
        /// the root.
        /// </summary>
        private void ShowClientNode()
        {
            if (m_clientTreeNode == null)
            {
                return;
            }

            if (!m_tree.Nodes[0].Nodes.Contains(m_clientTreeNode))
            {
                m_tree.Nodes[0].Nodes.Add(m_clientTreeNode);
            }
        }

        /// <summary>
        /// Detaches the client node from the tree but keeps it in m_clientTreeNode so
        /// ShowClientNode can restore it.
        /// </summary>
        private void HideClientNode()
        {
            if (m_clientTreeNode == null)
            {
                return;
            }

            m_clientTreeNode.Remove();
        }

        /// <summary>
        /// Clearing and restoring the selection makes the tree raise AfterSelect for the node
        /// again, so m_tree_AfterSelect reloads the header and viewer after data changed elsewhere.
        /// </summary>
        public void RefreshSelectedNodeData()
        {
            TreeNode node = m_tree.SelectedNode;
            m_tree.SelectedNode = null;
            m_tree.SelectedNode = node;
        }

        /// <summary>
        /// Keeps the Peripheral Preferred Connection Parameters characteristic in line with the GAP
        /// role. Generic Access services are collected from every attached role. As peripheral,
        /// each one lacking PPCP gets it added; if the device is also central, PPCP is deleted
        /// again from the client role's Generic Access. Otherwise PPCP is deleted from all of them,
        /// and the prior selection is restored at the end.
        /// </summary>
        public void AddRemovePPCPCharacteristic()
        {
            List<TreeNode> genericAccessServices = new List<TreeNode>();

            // get the Generic Access Service from all roles
            if (m_tree.Nodes.Count == 0)
            {
                return;
            }

            TreeNode selectedNode = m_tree.SelectedNode;

            for (int i = 0; i < m_tree.Nodes[0].Nodes.Count; i++)
            {
                for (int j = 0; j < m_tree.Nodes[0].Nodes[i].Nodes.Count; j++)
                {
                    if (((CyProfileTreeItem)m_tree.Nodes[0].Nodes[i].Nodes[j].Tag).StringID == "org.bluetooth.service.generic_access")
                    {
                        genericAccessServices.Add(m_tree.Nodes[0].Nodes[i].Nodes[j]);
                    }
                }
            }

            bool isPeripheral = m_parameters.BleConfiguration.GapConfiguration.IsGapRolePeripheral;

            if (isPeripheral)
            {
                // if peripheral, add PPCP characteristic to Generic Access service
                for (int i = 0; i < genericAccessServices.Count; i++)
                {
                    bool alreadPresent = false;

                    for (int j = 0; j < genericAccessServices[i].Nodes.Count; j++)
                    {
                        if (((CyProfileTreeItem)genericAccessServices[i].Nodes[j].Tag).StringID == "org.bluetooth.characteristic.gap.peripheral_preferred_connection_parameters")
                        {
                            alreadPresent = true;
                        }
                    }

                    if (!alreadPresent)
                    {
                        TreeNode ppcpTreeNode = AddNode(genericAccessServices[i], "org.bluetooth.characteristic.gap.peripheral_preferred_connection_parameters");

                        // A PPCP appended at index 3 or later is moved up one place; e.g. after
                        // three existing characteristics it goes from 3 to 2.
                        if (ppcpTreeNode.Index > 2)
                        {
                            MoveNode(ppcpTreeNode, true);
                        }
                    }

                    // if device is peripheral and central, remove PPCP characteristic from Profile Role 'Client'
                    if (m_parameters.BleConfiguration.GapConfiguration.IsGapRoleCentral && ((CyProfileTreeItem)genericAccessServices[i].Tag).GetGattRoleType() == CyEGattRole.CLIENT)
                    {
                        for (int j = 0; j < genericAccessServices[i].Nodes.Count; j++)
                        {
                            if (((CyProfileTreeItem)genericAccessServices[i].Nodes[j].Tag).StringID == "org.bluetooth.characteristic.gap.peripheral_preferred_connection_parameters")
                            {
                                DeleteNode(genericAccessServices[i].Nodes[j]);
                            }
                        }
                    }
                }
            }
            else
            {
                // if not peripheral , remove PPCP characteristic from Generic Access service
                for (int i = 0; i < genericAccessServices.Count; i++)
                {
                    for (int j = 0; j < genericAccessServices[i].Nodes.Count; j++)
                    {
                        if (((CyProfileTreeItem)genericAccessServices[i].Nodes[j].Tag).StringID == "org.bluetooth.characteristic.gap.peripheral_preferred_connection_parameters")
                        {
                            DeleteNode(genericAccessServices[i].Nodes[j]);
                        }
                    }
                }
            }

            if (selectedNode != null)
            {
                m_tree.SelectedNode = selectedNode;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Refreshes toolbar and header, then picks the right-hand editor. Characteristics and
        /// descriptors open in the characteristic viewer only under a server role; services always
        /// go to the service viewer, visible only for server services other than GAP and GATT;
        /// profile and role nodes hide both viewers. An External Report Reference descriptor first
        /// has its first field's choices refreshed with the profile's external characteristics for
        /// the HID service.
        /// </summary>
        private void m_tree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            UpdateToolbarMenu();
            UpdateHeaderPanel();

            if (m_tree.SelectedNode == null)
            {
                m_characteristicViewer.ChangeCharacteristic(null, m_parameters);
                return;
            }

            if (m_tree.SelectedNode.Level == (int)CyETreeLevel.TREE_LEVEL_CHARACTERISTIC ||
                m_tree.SelectedNode.Level == (int)CyETreeLevel.TREE_LEVEL_DESCRIPTOR)
            {
                CyBaseCharDescExt charDescExt = (CyBaseCharDescExt)m_tree.SelectedNode.Tag;

                if (charDescExt.StringID == "org.bluetooth.descriptor.external_report_reference")
                {
                    charDescExt.FieldList[0].UpdateEnumDictionaryWithCharacteristics(m_parameters.BleConfiguration.Profile.GetAllExternalCharacteristics("org.bluetooth.service.human_interface_device"));
                }

                m_characteristicViewer.ChangeCharacteristic(charDescExt.GetGattRoleType() == CyEGattRole.SERVER ? charDescExt : null,
                                                            m_parameters);
                m_characteristicViewer.Visible = (charDescExt.GetGattRoleType() == CyEGattRole.SERVER);
                m_serviceViewer.Visible = false;
            }
            else if (m_tree.SelectedNode.Level == (int)CyETreeLevel.TREE_LEVEL_SERVICE)
            {
                CyServiceExt serviceExt = (CyServiceExt)m_tree.SelectedNode.Tag;

                m_serviceViewer.ChangeService(serviceExt, m_parameters);
                m_characteristicViewer.Visible = false;
                m_serviceViewer.Visible = !CyProfileData.IsGapGattService(serviceExt.StringID) && serviceExt.GetGattRoleType() == CyEGattRole.SERVER;
            }
            else
            {
                m_characteristicViewer.ChangeCharacteristic(null, m_parameters);
                m_serviceViewer.ChangeService(null, m_parameters);
                m_characteristicViewer.Visible = false;
                m_serviceViewer.Visible = false;
            }            
        }

        /// <summary>
        /// In edit mode, viewer edits save the profile and refresh icons in the selected subtree,
        /// because field errors decide the characteristic and descriptor icons.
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
        /// This and the next three handlers pass viewer changes on to the matching m_parameters
        /// notification, only in edit mode.
        /// </summary>
        private void m_characteristicViewer_DeviceNameChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                m_parameters.OnDeviceNameChanged(false);
            }
        }

        private void m_characteristicViewer_AppearanceChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                m_parameters.OnAppearanceChanged(false);
            }
        }

        private void m_characteristicViewer_PpcpChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                m_parameters.OnGapPPCPCharChanged();
            }
        }

        private void m_characteristicViewer_IpsCharChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                m_parameters.OnIpsCharChanged();
            }
        }

        /// <summary>
        /// Rebuilds HID reports only in edit mode, but saves the profile either way.
        /// </summary>
        private void m_characteristicViewer_ReportUpdateRequested(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                AutoGenerateHidReportCharacteristics();
            }

            m_parameters.SaveProfilesConfig();
        }

        /// <summary>
        /// Updates property-linked descriptors only in edit mode, but saves the profile either way.
        /// </summary>
        private void m_characteristicViewer_CharPropertyChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                ConfigureCharPropertiesDescriptors();
            }

            m_parameters.SaveProfilesConfig();
        }

        /// <summary>
        /// Included-service changes alter service icons, so the selected subtree is refreshed
        /// before secondary service includes are validated across the profile.
        /// </summary>
        private void m_serviceViewer_IncludedServicesChanged(object sender, EventArgs e)
        {
            RefreshTreeNodeIcons(m_tree.SelectedNode);
            CyConfigValidation.ValidateSecondaryServiceInclude(m_parameters.BleConfiguration.Profile);
        }

        /// <summary>
        /// In edit mode a UUID change on a service counts as a service list change, and any UUID
        /// edit saves the profile.
        /// </summary>
        private void m_uuidEditor_DataChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                if (m_tree.SelectedNode != null && m_tree.SelectedNode.Level == (int)CyETreeLevel.TREE_LEVEL_SERVICE)
                {
                    m_parameters.OnServiceListChanged();
                }

                m_parameters.SaveProfilesConfig();
            }
        }

        /// <summary>
        /// Applies a finished label edit. A null or empty label, which the TreeView reports when
        /// the text was not changed, cancels the edit. Otherwise the item's DisplayName is set,
        /// service renames notify the service list, handles are refreshed, the profile saved and
        /// label editing switched off again.
        /// </summary>
        private void m_tree_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (string.IsNullOrEmpty(e.Label))
            {
                e.CancelEdit = true;
                return;
            }

            string newName = e.Label;

            CyProfileTreeItem item = e.Node.Tag as CyProfileTreeItem;
            item.DisplayName = newName;

            if (e.Node.Level == (int)CyETreeLevel.TREE_LEVEL_SERVICE)
            {
                OnServiceListChanged();
            }

            m_parameters.OnHandleChanged();
            m_parameters.SaveProfilesConfig();

            m_tree.LabelEdit = false;
        }

        /// <summary>
        /// Delete asks before deleting; F2 starts renaming the selected node.
        /// </summary>
        private void m_tree_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                DeleteNodeWithConfirmation(m_tree.SelectedNode);
            }
            else if (e.KeyCode == Keys.F2)
            {
                RenameNode();
            }
        }

        private void m_toolBtnRemove_Click(object sender, EventArgs e)
        {
            DeleteNodeWithConfirmation(m_tree.SelectedNode);
        }

        private void m_toolBtnExpand_Click(object sender, EventArgs e)
        {
            m_tree.ExpandAll();

        }

        /// <summary>
        /// Collapses service nodes under each root; the root and role nodes stay as they are.
        /// </summary>
        private void m_toolBtnCollapse_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < m_tree.Nodes.Count; i++)
            {
                CollapseServices(m_tree.Nodes[i]);
            }
        }

        private void m_toolBtnRename_Click(object sender, EventArgs e)
        {
            RenameNode();
        }

        /// <summary>
        /// Shared by the toolbar and context move entries; the direction comes from which control
        /// sent the event.
        /// </summary>
        private void m_toolBtnMove_Click(object sender, EventArgs e)
        {
            TreeNode treeNode = m_tree.SelectedNode;
            bool moveUp = sender == m_toolBtnUp || sender == moveUpToolStripMenuItem;
            MoveNode(treeNode, moveUp);

        }

        /// <summary>
        /// Shared by the save entries: the whole profile as an XML export profile, the whole
        /// profile through CyBdsExport, or, for Save Selected and the context Save, the selected
        /// item alone.
        /// </summary>
        private void m_toolButtonSave_Click(object sender, EventArgs e)
        {
            if (sender == m_menuItemSaveProfile)
            {
                CyImportExport.SaveXmlObject(CyProfileExt.CreateExportProfile(m_parameters.BleConfiguration.Profile));
                return;
            }

            if (sender == m_menuItemSaveProfileBds)
            {
                CyBdsExport.Save(m_parameters.BleConfiguration.Profile);
                return;
            }

            if (m_tree.SelectedNode != null)
            {
                CyProfileTreeItem item = (CyProfileTreeItem)m_tree.SelectedNode.Tag;
                CyImportExport.SaveXmlObject(item);
            }
        }

        private void m_menuItemLoadProfile_Click(object sender, EventArgs e)
        {
            CyProfileExt prof = CyImportExport.LoadXmlObject<CyProfileExt>(CyEConfigFileType.PROFILE);

            if (prof != null)
            {
                m_parameters.ImportProfile(prof);
            }
        }

        /// <summary>
        /// Loads a service file into a role: the first role by default or, with several roles, the
        /// last server role found, since the loop does not stop at the first match. Nothing happens
        /// on a null result or with no role nodes.
        /// </summary>
        private void loadServiceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CyProfileTreeItem service = CyImportExport.LoadXmlObject<CyProfileTreeItem>(CyEConfigFileType.SERVICE);

            if (service != null && m_tree.Nodes.Count > 0 && m_tree.Nodes[0].Nodes.Count > 0)
            {
                TreeNode parentNode = m_tree.Nodes[0].Nodes[0];

                // if there is more than one Profile Role node (i.e. multi-role profile), select the
                // server role node
                if (m_tree.Nodes[0].Nodes.Count > 1)
                {
                    for (int i = 0; i < m_tree.Nodes[0].Nodes.Count; i++)
                    {
                        CyProfileTreeItem treeItem = (CyProfileTreeItem)m_tree.Nodes[0].Nodes[i].Tag;
                        if (treeItem.GetGattRoleType() == CyEGattRole.SERVER)
                        {
                            parentNode = m_tree.Nodes[0].Nodes[i];
                        }
                    }
                }

                LoadProfileTreeItem(service, parentNode);
            }
        }

        private void loadBDSProfileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CyProfileExt prof = CyBdsImport.ImportProfile();

            if (prof != null)
            {
                m_parameters.ImportProfile(prof);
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
        /// Handles every generated Add item. A CyProfileRole tag adds that role's default services,
        /// into both the server and client roles for a client-server role. String tags do nothing
        /// for the separator key, add every service not yet in the selected role, load from a file,
        /// or add the object with that ID and select it.
        /// </summary>
        private void menuItemAdd_Click(object sender, EventArgs e)
        {
            if (m_tree.SelectedNode != null && sender is ToolStripItem)
            {
                ToolStripItem menu = (ToolStripItem)sender;

                if (menu.Tag == null)
                {
                    return;
                }

                if (menu.Tag is CyProfileRole)
                {
                    // Profile was selected
                    CyProfileRole role = menu.Tag as CyProfileRole;
                    CyEGattRole gattRole = CyProfileRoleExt.GetRoleType(role);
                    List<CyEGattRole> gattRolesToAdd = new List<CyEGattRole>();

                    if (gattRole == CyEGattRole.CLIENT_SERVER)
                    {
                        gattRolesToAdd.Add(CyEGattRole.SERVER);
                        gattRolesToAdd.Add(CyEGattRole.CLIENT);
                    }
                    else
                    {
                        gattRolesToAdd.Add(gattRole);
                    }

                    for (int i = 0; i < gattRolesToAdd.Count; i++)
                    {
                        gattRole = gattRolesToAdd[i];
                        string[] svcIDArray = role.GetDefaultServicesID(gattRole);
                        TreeNode profileRoleNode = GetProfileRoleTreeNode(gattRole);

                        // No attached node for this role: setting the text to 1 raises
                        // m_ttbClientInst_TextChanged, which in edit mode stores the count and
                        // re-attaches the client node, and the stored client node is used as the
                        // parent.
                        if (profileRoleNode == null)
                        {
                            m_ttbClientInst.Text = "1";
                            profileRoleNode = m_clientTreeNode;
                        }

                        for (int j = 0; j < svcIDArray.Length; j++)
                        {
                            // The profile role is passed as the tag of each new service.
                            AddNode(profileRoleNode, svcIDArray[j], role);
                        }
                    }
                }
                else
                {
                    string tag = menu.Tag.ToString();
                    switch (tag)
                    {
                        case ADD_SEPARATOR_KEY:
                            break;

                        case ADD_ALL_SERVICES_KEY:
                            CyProfileTreeItem role = (CyProfileTreeItem)m_tree.SelectedNode.Tag;
                            Dictionary<string, string> serviceList = CyProfileData.GetBleObjectsIDList(CyEBleOblectType.SERVICE);

                            // Removes services the role already has by ID, so each remaining
                            // catalogue service is added once.
                            for (int i = 0; i < role.Nodes.Count; i++)
                            {
                                serviceList.Remove(role.Nodes[i].StringID);
                            }

                            foreach (KeyValuePair<string, string> pair in serviceList)
                            {
                                AddNode(m_tree.SelectedNode, pair.Key);
                            }
                            break;

                        case ADD_FROM_FILE_KEY:
                            {
                                CyEBleOblectType typeToAdd = GetBleTypeToAddByNodeLevel((CyETreeLevel)m_tree.SelectedNode.Level);
                                LoadProfileTreeItemFromFile(typeToAdd);
                            }
                            break;

                        default:
                            TreeNode childNode = AddNode(m_tree.SelectedNode, tag);
                            m_tree.SelectedNode = childNode;
                            break;
                    }
                }
            }
        }

        private void m_lblInfo_TextChanged(object sender, EventArgs e)
        {
            m_lblInfo.Visible = !string.IsNullOrEmpty(m_lblInfo.Text);
        }

        /// <summary>
        /// Asks before resetting. At profile level each role is reset and the root reselected;
        /// otherwise only the selected node is. Service list and handle notifications follow in
        /// both cases.
        /// </summary>
        private void resetToDefaultToolStripMenuItem_Click(object sender, EventArgs e)
        {
            TreeNode node = m_tree.SelectedNode;

            if (node != null &&
                MessageBox.Show(string.Format(ResourceGen.MsgResetConfirmation, node.Text),
                    ResourceGen.ConfirmDialogHeader,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.Yes)
            {
                if (node.Level == (int)CyETreeLevel.TREE_LEVEL_PROFILE)
                {
                    for (int i = 0; i < node.Nodes.Count; i++)
                    {
                        ResetToDefault(node.Nodes[i]);
                    }

                    m_tree.SelectedNode = node;
                }
                else
                {
                    ResetToDefault(m_tree.SelectedNode);
                }

                OnServiceListChanged();
                m_parameters.OnHandleChanged();
            }
        }

        /// <summary>
        /// Replaces the node's item with a fresh default one at the same index in its parent's
        /// model list, keeping the display name and applying the current security settings, then
        /// saves. The new tree node is inserted at the old node's index, pushing the old one down
        /// by one, and the old node is then removed, so the position is kept; drawing is suspended
        /// meanwhile.
        /// </summary>
        private void ResetToDefault(TreeNode treeNodeReset)
        {
            CyProfileTreeItem oldItem = (CyProfileTreeItem)treeNodeReset.Tag;
            CyProfileTreeItem newItem = oldItem.ResetToDefault();

            newItem.DisplayName = oldItem.DisplayName;
            newItem.SynchronizeSecurityPermission(m_parameters.BleConfiguration.GapConfiguration.SecurityConfig.SecurityMode,
                m_parameters.BleConfiguration.GapConfiguration.SecurityConfig.SecurityLevel);

            oldItem.Parent.Nodes[oldItem.Parent.Nodes.IndexOf(oldItem)] = newItem;

            m_parameters.SaveProfilesConfig();

            m_tree.BeginUpdate();
            TreeNode newTreeNode = AddTreeNode(treeNodeReset.Parent, treeNodeReset.Index, newItem, true);

            treeNodeReset.Parent.Nodes.Remove(treeNodeReset);

            newTreeNode.ExpandAll();
            m_tree.SelectedNode = newTreeNode;
            m_tree.EndUpdate();
        }

        /// <summary>
        /// Records the node under the cursor for any button, so a right-click makes that node the
        /// context menu target.
        /// </summary>
        private void m_tree_MouseDown(object sender, MouseEventArgs e)
        {
            m_mouseSelectedNode = m_tree.GetNodeAt(e.X, e.Y);
        }

        /// <summary>
        /// Cancels the menu over empty space; otherwise selects the clicked node first so the menu
        /// acts on it, and AfterSelect updates the menu state when the selection changes.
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

        /// <summary>
        /// In edit mode a value from 0 to 4 is stored and saved; at 0 a visible client node is
        /// hidden and above 0 a hidden one is shown. Invalid text is not stored, but the error
        /// display is refreshed in edit mode either way.
        /// </summary>
        private void m_ttbClientInst_TextChanged(object sender, EventArgs e)
        {
            if (m_parameters.GlobalEditMode)
            {
                byte value;

                if (byte.TryParse(m_ttbClientInst.Text, out value) && value <= 4)
                {
                    m_parameters.BleConfiguration.Profile.ClientInstCount = value;
                    m_parameters.SaveProfilesConfig();

                    bool clientRolePresent = GetProfileRoleTreeNode(CyEGattRole.CLIENT) != null;

                    if (value == 0 && clientRolePresent)
                    {
                        HideClientNode();
                    }
                    else if (value > 0 && !clientRolePresent)
                    {
                        ShowClientNode();
                    }
                }

                ValidateClientInstCount();
            }
        }

        /// <summary>
        /// Keeps the size panel 3 pixels wider than the UUID editor's preferred width.
        /// </summary>
        private void m_uuidEditor_SizeChanged(object sender, EventArgs e)
        {
            m_sizePanel.Width = m_uuidEditor.PreferredWidth + 3;
        }

        /// <summary>
        /// Validates the box against its own range and shows any error. In edit mode a whole number
        /// within range is stored as the MTU size when it comes from the MTU box, and the GAP
        /// configuration saved. Example: 247 is stored; 20 and 600 are rejected.
        /// </summary>
        private void m_num_TextChanged(object sender, EventArgs e)
        {
            NumericUpDown nud = sender as NumericUpDown;
            CyUtils.ValidateNumeric(nud, nud.Minimum, nud.Maximum, m_errorProvider);

            if (m_parameters.GlobalEditMode)
            {
                string text = nud.Text;
                ushort value;

                if (ushort.TryParse(text, out value) && CyUtils.ValidateDoubleString(text, (double)nud.Minimum, (double)nud.Maximum))
                {
                    if (sender == m_numMtuSize)
                    {
                        m_parameters.BleConfiguration.GapConfiguration.MtuSize = value;
                    }

                    m_parameters.SaveGapConfig();
                }
            }
        }

        /// <summary>
        /// Ctrl+C and Ctrl+V copy and paste nodes only while the tree has focus and are then marked
        /// handled; every other key goes to the base handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool handled = true;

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
                handled = base.ProcessCmdKey(ref msg, keyData);
            }

            return handled;
        }

        /// <summary>
        /// Detaches menuItemAdd_Click from the generated items of both Add menus before disposing
        /// the components and the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                UnsubscribeAddMenuFromEvents(m_toolBtnAdd.DropDownItems);
                UnsubscribeAddMenuFromEvents(m_contextBtnAdd.DropDownItems);
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Creates and lays out the controls: the tree, the MTU panel and three toolstrips on the
        /// left, and the header, UUID editor and two viewers on the right, plus the tree's context
        /// menu. The image list keys 0 to 13 follow the order the level-based and constant icon
        /// indices expect, and the events of the fixed buttons, menu items and tree are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CyProfilesTab));
            this.toolStripContainer1 = new ToolStripContainer();
            this.m_tree = new TreeView();
            this.m_contextMenuTree = new ContextMenuStrip(this.components);
            this.m_contextBtnAdd = new ToolStripMenuItem();
            this.deleteToolStripMenuItem = new ToolStripMenuItem();
            this.resetToDefaultToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem3 = new ToolStripSeparator();
            this.copyToolStripMenuItem = new ToolStripMenuItem();
            this.pasteToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem1 = new ToolStripSeparator();
            this.saveToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem2 = new ToolStripSeparator();
            this.renameToolStripMenuItem = new ToolStripMenuItem();
            this.moveUpToolStripMenuItem = new ToolStripMenuItem();
            this.moveDownToolStripMenuItem = new ToolStripMenuItem();
            this.imageList = new ImageList(this.components);
            this.m_toolStripInstCount = new ToolStrip();
            this.toolStripLabel1 = new ToolStripLabel();
            this.toolStripSeparator4 = new ToolStripSeparator();
            this.toolStripLabel2 = new ToolStripLabel();
            this.m_ttbClientInst = new ToolStripTextBox();
            this.m_toolStripAdd = new ToolStrip();
            this.m_toolBtnAdd = new ToolStripDropDownButton();
            this.m_toolBtnDelete = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.m_toolDropBtnLoad = new ToolStripDropDownButton();
            this.m_menuItemLoadProfile = new ToolStripMenuItem();
            this.loadServiceToolStripMenuItem = new ToolStripMenuItem();
            this.loadBDSProfileToolStripMenuItem = new ToolStripMenuItem();
            this.m_toolDropBtnSave = new ToolStripDropDownButton();
            this.m_menuItemSaveProfile = new ToolStripMenuItem();
            this.m_menuItemSaveProfileBds = new ToolStripMenuItem();
            this.m_menuItemSaveSelected = new ToolStripMenuItem();
            this.m_toolStripMisc = new ToolStrip();
            this.m_toolBtnRename = new ToolStripButton();
            this.m_toolBtnUp = new ToolStripButton();
            this.m_toolBtnDown = new ToolStripButton();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.m_toolBtnCopy = new ToolStripButton();
            this.m_toolBtnPaste = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.m_toolBtnExpand = new ToolStripButton();
            this.m_toolBtnCollapse = new ToolStripButton();
            this.m_splitContainerProfiles = new SplitContainer();
            this.m_serviceViewer = new CyServiceViewer();
            this.m_characteristicViewer = new CyCharacteristicViewer();
            this.m_pnlUuid = new Panel();
            this.m_uuidEditor = new CyUuidEditor();
            this.m_separator = new Label();
            this.m_tlpHeader = new TableLayoutPanel();
            this.m_lblInfo = new Label();
            this.m_flpHeaderName = new FlowLayoutPanel();
            this.m_lblType = new Label();
            this.m_lblName = new Label();
            this.m_pnlBottomLeft = new Panel();
            this.m_lblMtuSize = new Label();
            this.m_numMtuSize = new NumericUpDown();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.m_contextMenuTree.SuspendLayout();
            this.m_toolStripInstCount.SuspendLayout();
            this.m_toolStripAdd.SuspendLayout();
            this.m_toolStripMisc.SuspendLayout();
            ((ISupportInitialize)(this.m_splitContainerProfiles)).BeginInit();
            this.m_splitContainerProfiles.Panel1.SuspendLayout();
            this.m_splitContainerProfiles.Panel2.SuspendLayout();
            this.m_splitContainerProfiles.SuspendLayout();
            this.m_pnlUuid.SuspendLayout();
            this.m_tlpHeader.SuspendLayout();
            this.m_flpHeaderName.SuspendLayout();
            this.m_pnlBottomLeft.SuspendLayout();
            ((ISupportInitialize)(this.m_numMtuSize)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStripContainer1
            // 
            this.toolStripContainer1.BottomToolStripPanelVisible = false;
            this.toolStripContainer1.ContentPanel.Controls.Add(this.m_tree);
            this.toolStripContainer1.ContentPanel.Controls.Add(this.m_pnlBottomLeft);
            resources.ApplyResources(this.toolStripContainer1.ContentPanel, "toolStripContainer1.ContentPanel");
            resources.ApplyResources(this.toolStripContainer1, "toolStripContainer1");
            this.toolStripContainer1.LeftToolStripPanelVisible = false;
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.RightToolStripPanelVisible = false;
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.m_toolStripInstCount);
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.m_toolStripAdd);
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.m_toolStripMisc);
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
            // m_toolStripInstCount
            // 
            resources.ApplyResources(this.m_toolStripInstCount, "m_toolStripInstCount");
            this.m_toolStripInstCount.GripStyle = ToolStripGripStyle.Hidden;
            this.m_toolStripInstCount.Items.AddRange(new ToolStripItem[] {
            this.toolStripLabel1,
            this.toolStripSeparator4,
            this.toolStripLabel2,
            this.m_ttbClientInst});
            this.m_toolStripInstCount.Name = "m_toolStripInstCount";
            this.m_toolStripInstCount.Stretch = true;
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            resources.ApplyResources(this.toolStripLabel2, "toolStripLabel2");
            // 
            // m_ttbClientInst
            // 
            this.m_ttbClientInst.Margin = new Padding(1, 0, 17, 0);
            resources.ApplyResources(this.m_ttbClientInst, "m_ttbClientInst");
            this.m_ttbClientInst.Name = "m_ttbClientInst";
            this.m_ttbClientInst.TextChanged += new EventHandler(this.m_ttbClientInst_TextChanged);
            // 
            // m_toolStripAdd
            // 
            resources.ApplyResources(this.m_toolStripAdd, "m_toolStripAdd");
            this.m_toolStripAdd.GripStyle = ToolStripGripStyle.Hidden;
            this.m_toolStripAdd.Items.AddRange(new ToolStripItem[] {
            this.m_toolBtnAdd,
            this.m_toolBtnDelete,
            this.toolStripSeparator1,
            this.m_toolDropBtnLoad,
            this.m_toolDropBtnSave});
            this.m_toolStripAdd.Name = "m_toolStripAdd";
            this.m_toolStripAdd.Stretch = true;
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
            // m_toolStripMisc
            // 
            resources.ApplyResources(this.m_toolStripMisc, "m_toolStripMisc");
            this.m_toolStripMisc.GripStyle = ToolStripGripStyle.Hidden;
            this.m_toolStripMisc.Items.AddRange(new ToolStripItem[] {
            this.m_toolBtnRename,
            this.m_toolBtnUp,
            this.m_toolBtnDown,
            this.toolStripSeparator3,
            this.m_toolBtnCopy,
            this.m_toolBtnPaste,
            this.toolStripSeparator2,
            this.m_toolBtnExpand,
            this.m_toolBtnCollapse});
            this.m_toolStripMisc.Name = "m_toolStripMisc";
            this.m_toolStripMisc.Stretch = true;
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
            // m_splitContainerProfiles
            // 
            this.m_splitContainerProfiles.BorderStyle = BorderStyle.Fixed3D;
            resources.ApplyResources(this.m_splitContainerProfiles, "m_splitContainerProfiles");
            this.m_splitContainerProfiles.FixedPanel = FixedPanel.Panel1;
            this.m_splitContainerProfiles.Name = "m_splitContainerProfiles";
            // 
            // m_splitContainerProfiles.Panel1
            // 
            this.m_splitContainerProfiles.Panel1.Controls.Add(this.toolStripContainer1);
            // 
            // m_splitContainerProfiles.Panel2
            // 
            resources.ApplyResources(this.m_splitContainerProfiles.Panel2, "m_splitContainerProfiles.Panel2");
            this.m_splitContainerProfiles.Panel2.Controls.Add(this.m_serviceViewer);
            this.m_splitContainerProfiles.Panel2.Controls.Add(this.m_characteristicViewer);
            this.m_splitContainerProfiles.Panel2.Controls.Add(this.m_pnlUuid);
            this.m_splitContainerProfiles.Panel2.Controls.Add(this.m_separator);
            this.m_splitContainerProfiles.Panel2.Controls.Add(this.m_tlpHeader);
            // 
            // m_serviceViewer
            // 
            resources.ApplyResources(this.m_serviceViewer, "m_serviceViewer");
            this.m_serviceViewer.Name = "m_serviceViewer";
            this.m_serviceViewer.Parameters = null;
            // 
            // m_characteristicViewer
            // 
            resources.ApplyResources(this.m_characteristicViewer, "m_characteristicViewer");
            this.m_characteristicViewer.Name = "m_characteristicViewer";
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
            this.m_uuidEditor.SizeChanged += new EventHandler(this.m_uuidEditor_SizeChanged);
            // 
            // m_separator
            // 
            this.m_separator.BorderStyle = BorderStyle.Fixed3D;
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
            // m_pnlBottomLeft
            // 
            this.m_pnlBottomLeft.Controls.Add(this.m_lblMtuSize);
            this.m_pnlBottomLeft.Controls.Add(this.m_numMtuSize);
            resources.ApplyResources(this.m_pnlBottomLeft, "m_pnlBottomLeft");
            this.m_pnlBottomLeft.Name = "m_pnlBottomLeft";
            // 
            // m_lblMtuSize
            // 
            resources.ApplyResources(this.m_lblMtuSize, "m_lblMtuSize");
            this.m_lblMtuSize.Name = "m_lblMtuSize";
            // 
            // m_numMtuSize
            // 
            resources.ApplyResources(this.m_numMtuSize, "m_numMtuSize");
            this.m_numMtuSize.Name = "m_numMtuSize";
            // 
            // CyProfilesTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.m_splitContainerProfiles);
            this.Name = "CyProfilesTab";
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.m_contextMenuTree.ResumeLayout(false);
            this.m_toolStripInstCount.ResumeLayout(false);
            this.m_toolStripInstCount.PerformLayout();
            this.m_toolStripAdd.ResumeLayout(false);
            this.m_toolStripAdd.PerformLayout();
            this.m_toolStripMisc.ResumeLayout(false);
            this.m_toolStripMisc.PerformLayout();
            this.m_splitContainerProfiles.Panel1.ResumeLayout(false);
            this.m_splitContainerProfiles.Panel2.ResumeLayout(false);
            this.m_splitContainerProfiles.Panel2.PerformLayout();
            ((ISupportInitialize)(this.m_splitContainerProfiles)).EndInit();
            this.m_splitContainerProfiles.ResumeLayout(false);
            this.m_pnlUuid.ResumeLayout(false);
            this.m_pnlUuid.PerformLayout();
            this.m_tlpHeader.ResumeLayout(false);
            this.m_tlpHeader.PerformLayout();
            this.m_flpHeaderName.ResumeLayout(false);
            this.m_flpHeaderName.PerformLayout();
            this.m_pnlBottomLeft.ResumeLayout(false);
            this.m_pnlBottomLeft.PerformLayout();
            ((ISupportInitialize)(this.m_numMtuSize)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
