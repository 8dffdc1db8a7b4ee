/*
 * Runs the GAP settings page of the BLE parameter editor. A category tree on the left lists a
 * general node, one top node per peripheral, central, broadcaster and observer configuration, and
 * security nodes. The panel on the right shows one shared editor per kind, pointed at the selected
 * node's configuration through its Tag. Adding, deleting or restoring defaults changes
 * m_parameters.BleConfiguration.GapConfiguration, rebuilds the tree from it and persists it
 * through SaveGapConfig. The constructor registers the tab in m_parameters, so other code can call
 * its public Update methods to push name, appearance, role and service changes into every
 * advertisement and scan response packet.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using BLE_PDL_v2_10.Controls;
using BLE_PDL_v2_10.Profiles;

namespace BLE_PDL_v2_10.Tabs
{
    public class CyGAPSettingsTab : CyEditingWrapperControl
    {
        /// <summary>
        /// Tag of the Add menu's security item. The click handler tells it apart from the role
        /// items, which carry CyEGapRole tags, by comparing ToString with this value.
        /// </summary>
        private const string SECURITY_CONFIG_TAG = "Security";

        /// <summary>
        /// One editor instance per category, shared by every configuration of that kind. Which
        /// configuration it edits is set through its Tag, followed by ChangeConfig.
        /// </summary>
        private CyDeviceAddressEditor m_generalEditor;
        private CyPeripheralEditor m_peripheralEditor;
        private CyAdvPacketEditor m_advPacketEditor;
        private CyAdvPacketEditor m_scanResponceEditor;
        private CyCentralEditor m_centralEditor;
        private CyConnectionEditor m_connectionCentralEditor;
        private CySecurityEditor m_securityEditor;

        /// <summary>
        /// The order here gives each editor its index, which becomes the Name of its tree nodes. In
        /// m_treeCategory_AfterSelect, when several Titles prefix a node's text, the later editor
        /// in this order wins.
        /// </summary>
        private List<CyGapEditorBase> m_editors;

        /// <summary>
        /// Never shown. Used only by UpdateServiceList to refresh the packets of configurations
        /// that are not bound to the visible advertisement editor.
        /// </summary>
        private CyAdvPacketEditor m_tmpAdvPacketEditor;
        private CyAdvPacketEditor m_tmpScanResponceEditor;

        /// <summary>
        /// The general node survives every rebuild. The security node is removed and re-added only
        /// while a connectable role exists.
        /// </summary>
        private TreeNode m_generalNode;
        private TreeNode m_securityNode;

        /// <summary>
        /// Created once, then re-added to the Add drop-down each time it opens, so the Click
        /// handlers wired in InitAddToolButton stay attached.
        /// </summary>
        private ToolStripItem m_peripheralToolStripItem;
        private ToolStripItem m_broadcasterToolStripItem;
        private ToolStripItem m_centralToolStripItem;
        private ToolStripItem m_observerToolStripItem;
        private ToolStripItem m_securityToolStripItem;

        private System.ComponentModel.IContainer components;
        private SplitContainer m_splitContainerGap;
        private TreeView m_treeCategory;
        private Panel m_editorPanel;
        private Panel m_pnlBottom;
        private Button m_btnRestoreDefaults;
        private ToolStrip m_toolStripGap;
        private ToolStripDropDownButton m_toolBtnAdd;
        private ToolStripButton m_toolBtnDelete;
        private ToolStripSeparator toolStripSeparator1;

        /// <summary>
        /// Only builds the control layout. The editors, nodes and menu items stay unset.
        /// </summary>
        private CyGAPSettingsTab()
            :base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// InitializeComponent must run first because the later steps fill m_treeCategory and
        /// m_toolBtnAdd. InitEditingControls must precede InitCategoryTree, which reads editor
        /// indexes and titles from m_editors.
        /// </summary>
        public CyGAPSettingsTab(CyParameters parameters)
            :base(parameters)
        {
            InitializeComponent();

            // Registers this tab in the shared parameters so other code can reach its Update
            // methods.
            m_parameters.GapSettingsTab = this;

            InitEditingControls();
            InitCategoryTree();
            InitAddToolButton();
        }

        public override string TabName
        {
            get { return "GAPSettings"; }
        }

        /// <summary>
        /// The two temp editors are deliberately left out of m_editors, so they get no tree nodes,
        /// no UpdateUI pass and no Dispose call here.
        /// </summary>
        private void InitEditingControls()
        {
            m_generalEditor = new CyDeviceAddressEditor(m_parameters, m_errorProvider);
            m_peripheralEditor = new CyPeripheralEditor(m_parameters, m_errorProvider);
            m_advPacketEditor = new CyAdvPacketEditor("m_advPacketEditor", m_parameters, CyEAdvertisementPacketType.ADVERTISEMENT, m_errorProvider);
            m_scanResponceEditor = new CyAdvPacketEditor("m_scanResponceEditor", m_parameters, CyEAdvertisementPacketType.SCAN_RESPONSE, m_errorProvider);
            m_centralEditor = new CyCentralEditor(m_parameters, m_errorProvider);
            m_connectionCentralEditor = new CyConnectionEditor(m_parameters, m_errorProvider);
            m_securityEditor = new CySecurityEditor(m_parameters, m_errorProvider);

            m_tmpAdvPacketEditor = new CyAdvPacketEditor("m_tmpAdvPacketEditor", m_parameters, CyEAdvertisementPacketType.ADVERTISEMENT, m_errorProvider);
            m_tmpScanResponceEditor = new CyAdvPacketEditor("m_tmpScanResponceEditor", m_parameters, CyEAdvertisementPacketType.SCAN_RESPONSE, m_errorProvider);

            m_editors = new List<CyGapEditorBase>();
            m_editors.Add(m_generalEditor);
            m_editors.Add(m_peripheralEditor);
            m_editors.Add(m_advPacketEditor);
            m_editors.Add(m_scanResponceEditor);
            m_editors.Add(m_centralEditor);
            m_editors.Add(m_connectionCentralEditor);
            m_editors.Add(m_securityEditor);

            for (int i = 0; i < m_editors.Count; i++)
            {
                m_editors[i].Dock = DockStyle.Fill;
            }
        }

        /// <summary>
        /// Starts the tree with only the general and default security nodes. Each node's Name is
        /// its editor's index as a string: the general editor is at 0 and the security editor at 6.
        /// The default security node takes display index 0.
        /// </summary>
        private void InitCategoryTree()
        {
            m_treeCategory.Nodes.Clear();
			
            m_generalNode = m_treeCategory.Nodes.Add(
                m_editors.IndexOf(m_generalEditor).ToString(),
                m_generalEditor.Title);

            m_securityNode = m_treeCategory.Nodes.Add(
                m_editors.IndexOf(m_securityEditor).ToString(),
                CyGapConfiguration.GetSecurityConfigDisplayName(0));

            m_treeCategory.ExpandAll();
        }

        private void InitAddToolButton()
        {
            m_toolBtnAdd.DropDownItems.Clear();
            m_peripheralToolStripItem = m_toolBtnAdd.DropDownItems.Add(ResourceGen.TreeNodeLabelPeripheralRole);
            m_peripheralToolStripItem.Tag = CyEGapRole.PERIPHERAL;

            m_centralToolStripItem = m_toolBtnAdd.DropDownItems.Add(ResourceGen.TreeNodeLabelCentralRole);
            m_centralToolStripItem.Tag = CyEGapRole.CENTRAL;

            m_broadcasterToolStripItem = m_toolBtnAdd.DropDownItems.Add(ResourceGen.TreeNodeLabelBroadcasterRole);
            m_broadcasterToolStripItem.Tag = CyEGapRole.BROADCASTER;

            m_observerToolStripItem = m_toolBtnAdd.DropDownItems.Add(ResourceGen.TreeNodeLabelObserverRole);
            m_observerToolStripItem.Tag = CyEGapRole.OBSERVER;
            
            m_securityToolStripItem = m_toolBtnAdd.DropDownItems.Add(ResourceGen.MenuItemSecurityConfig);
            m_securityToolStripItem.Tag = SECURITY_CONFIG_TAG;

            for (int i = 0; i < m_toolBtnAdd.DropDownItems.Count; i++)
            {
                m_toolBtnAdd.DropDownItems[i].Click += m_toolBtnAdd_Click;
            }
        }

        /// <summary>
        /// Rebuilds the tree, refreshes every editor, then selects the general node, which always
        /// sits at index 0. That selection raises AfterSelect, which loads its editor into the
        /// panel.
        /// </summary>
        public override void UpdateUI()
        {
            UpdateCategoryTree();

            for (int i = 0; i < m_editors.Count; i++)
            {
                m_editors[i].UpdateUI();
            }

            m_treeCategory.SelectedNode = m_treeCategory.Nodes[0];
        }

        /// <summary>
        /// Clears everything but the general node, then adds nodes in a fixed order: peripherals,
        /// centrals, broadcasters, observers, then security. Broadcasters reuse the peripheral node
        /// layout and observers the central one.
        /// </summary>
        private void UpdateCategoryTree()
        {
            m_treeCategory.SuspendLayout();
            
            for (int i = 0; i < m_treeCategory.Nodes.Count; i++)
            {
                if (m_treeCategory.Nodes[i] != m_generalNode)
                {
                    // The i-- keeps the index on the slot that just shifted down. With [general,
                    // A, B], A is removed at 1, i returns to 1 and B, now at 1, is removed too.
                    m_treeCategory.Nodes.RemoveAt(i--);
                }
            }

            CyGapConfiguration gapConfig = m_parameters.BleConfiguration.GapConfiguration;
            for (int i = 0; i < gapConfig.PeripheralConfigList.Count; i++)
            {
                AddPeripheralConfigTreeNodes(gapConfig.PeripheralConfigList[i]);
            }

            for (int i = 0; i < gapConfig.CentralConfigList.Count; i++)
            {
                AddCentralConfigTreeNodes(gapConfig.CentralConfigList[i]);
            }

            for (int i = 0; i < gapConfig.BroadcasterConfigList.Count; i++)
            {
                AddPeripheralConfigTreeNodes(gapConfig.BroadcasterConfigList[i]);
            }

            for (int i = 0; i < gapConfig.ObserverConfigList.Count; i++)
            {
                AddCentralConfigTreeNodes(gapConfig.ObserverConfigList[i]);
            }

            // Security nodes appear only when some connectable role is present. Additional configs
            // get display indexes starting at 1, because 0 belongs to the default node.
            if (m_parameters.BleConfiguration.GapConfiguration.IsGapRoleConnectable)
            {
                m_treeCategory.Nodes.Add(m_securityNode);

                for (int i = 0; i < gapConfig.AdditionalSecurityConfigList.Count; i++)
                {
                    // The non-empty Name lets AfterSelect accept the node. The editor it opens
                    // depends on whether the display text starts with an editor's Title.
                    TreeNode node = m_treeCategory.Nodes.Add(
                        i.ToString(),
                        CyGapConfiguration.GetSecurityConfigDisplayName(i + 1));
                    node.Tag = gapConfig.AdditionalSecurityConfigList[i];
                }
            }

            m_treeCategory.ExpandAll();
            // The selection may have been removed with the old nodes, so the Delete button state
            // is re-evaluated.
            UpdateToolBtnEnabledState();

            m_treeCategory.ResumeLayout();
        }

        /// <summary>
        /// Refreshes the service lists of the two visible packet editors. For every peripheral and
        /// broadcaster configuration not bound to m_advPacketEditor, it rebinds the temp editors
        /// and refreshes both of its packets. Finally it reapplies the name, appearance and
        /// connection-interval AD types and saves.
        /// </summary>
        public void UpdateServiceList()
        {
            m_advPacketEditor.UpdateServiceList();
            m_scanResponceEditor.UpdateServiceList();

            // Copied into a new list so that AddRange does not grow the configuration's own
            // peripheral list.
            List<CyPeripheralConfiguration> peripheralConfigs = new List<CyPeripheralConfiguration>(m_parameters.BleConfiguration.GapConfiguration.PeripheralConfigList);
            peripheralConfigs.AddRange(m_parameters.BleConfiguration.GapConfiguration.BroadcasterConfigList);

            for (int i = 0; i < peripheralConfigs.Count; i++)
            {
                CyPeripheralConfiguration config = peripheralConfigs[i];
                // Pass 0 uses the temp advertisement editor and pass 1 the temp scan response
                // editor.
                for (int j = 0; j < 2; j++)
                {
                    if (m_advPacketEditor.Tag != config)
                    {
                        CyAdvPacketEditor editor = j == 0
                            ? m_tmpAdvPacketEditor
                            : m_tmpScanResponceEditor;

                        // A failure on one configuration is swallowed, so the remaining
                        // configurations and the final save still run.
                        try
                        {
                            editor.Tag = config;
                            editor.ChangeConfig();
                            editor.UpdateServiceList();
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }

            UpdateDeviceName();
            UpdateAppearance();
            UpdateSlaveConnInt();
            m_parameters.SaveGapConfig();
        }

        /// <summary>
        /// Rewrites one AD type in both packets of every peripheral and broadcaster configuration,
        /// saves, then refreshes that type in the visible editors' parameter tables.
        /// </summary>
        public void UpdateStaticADType(CyEADType adType)
        {
            List<CyPeripheralConfiguration> peripheralConfigs = new List<CyPeripheralConfiguration>(m_parameters.BleConfiguration.GapConfiguration.PeripheralConfigList);
            peripheralConfigs.AddRange(m_parameters.BleConfiguration.GapConfiguration.BroadcasterConfigList);

            for (int i = 0; i < peripheralConfigs.Count; i++)
            {
                CyPeripheralConfiguration config = peripheralConfigs[i];

                CyAdvPacketEditor.UpdatePacketADType(
                    adType,
                    config.AdvertisementPacket,
                    m_parameters.BleConfiguration,
                    config);

                CyAdvPacketEditor.UpdatePacketADType(
                    adType,
                    config.ScanResponsePacket,
                    m_parameters.BleConfiguration,
                    config);
            }

            m_parameters.SaveGapConfig();

            m_advPacketEditor.UpdateParamTableADType(adType);
            m_scanResponceEditor.UpdateParamTableADType(adType);
        }

        /// <summary>
        /// Each call saves separately, so this saves once per static AD type.
        /// </summary>
        private void UpdateAllADTypes()
        {
            foreach (CyEADType adType in CyAdvPacketEditor.STATIC_AD_TYPES)
            {
                UpdateStaticADType(adType);
            }
        }

        /// <summary>
        /// The general editor is updated first, then the LOCAL_NAME entry in every packet is
        /// refreshed.
        /// </summary>
        public void UpdateDeviceName()
        {
            m_generalEditor.UpdateDeviceName();
            UpdateStaticADType(CyEADType.LOCAL_NAME);
        }

        public void UpdateAppearance()
        {
            m_generalEditor.UpdateAppearance();
            UpdateStaticADType(CyEADType.APPEARANCE);
        }

        public void UpdateSlaveConnInt()
        {
            UpdateStaticADType(CyEADType.SLAVE_CONN_INTERVAL);
        }

        /// <summary>
        /// Rebuilds the tree first so nodes match the new role set, then refreshes the ROLE AD
        /// type, then notifies the general editor.
        /// </summary>
        public void ChangeGapRole()
        {
            UpdateCategoryTree();
            UpdateStaticADType(CyEADType.ROLE);
            m_generalEditor.OnGapRoleChanged();
        }

        public void UpdateWpHandle()
        {
            m_advPacketEditor.UpdateWpHandle();
            m_scanResponceEditor.UpdateWpHandle();
        }

        private void UpdateToolBtnEnabledState()
        {
            m_toolBtnDelete.Enabled = CanDeleteNode(m_treeCategory.SelectedNode);
        }

        /// <summary>
        /// The role node is created from text alone, so its Name is empty and selecting it shows no
        /// editor. Its three children carry editor indexes as Names and the configuration as Tag.
        /// </summary>
        private void AddPeripheralConfigTreeNodes(CyPeripheralConfiguration config)
        {
            TreeNode gapRoleNode = m_treeCategory.Nodes.Add(config.Name);
            gapRoleNode.Tag = config;

            TreeNode node = gapRoleNode.Nodes.Add(
                m_editors.IndexOf(m_peripheralEditor).ToString(),
                m_peripheralEditor.Title);
            node.Tag = config;

            node = gapRoleNode.Nodes.Add(
                m_editors.IndexOf(m_advPacketEditor).ToString(),
                m_advPacketEditor.Title);
            node.Tag = config;

            node = gapRoleNode.Nodes.Add(
                m_editors.IndexOf(m_scanResponceEditor).ToString(),
                m_scanResponceEditor.Title);
            node.Tag = config;
        }

        private void AddCentralConfigTreeNodes(CyCentralConfiguration config)
        {
            TreeNode gapRoleNode = m_treeCategory.Nodes.Add(config.Name);
            gapRoleNode.Tag = config;

            TreeNode node = gapRoleNode.Nodes.Add(
                m_editors.IndexOf(m_centralEditor).ToString(),
                m_centralEditor.Title);
            node.Tag = config;

            // Observers get only the central editor child. The connection editor child is added
            // only for the CENTRAL role.
            if (config.GapRole == CyEGapRole.CENTRAL)
            {
                node = gapRoleNode.Nodes.Add(
                   m_editors.IndexOf(m_connectionCentralEditor).ToString(),
                   m_connectionCentralEditor.Title);
                node.Tag = config;
            }
        }

        /// <summary>
        /// The new configuration is selected through its tag after the rebuild. SelectTreeNodeByTag
        /// checks children first, so the first child editor node gets selected, not the role node.
        /// </summary>
        private void AddNewGapRoleConfig(CyEGapRole gapRole)
        {
            object config = m_parameters.BleConfiguration.GapConfiguration.AddNewGapRoleConfig(gapRole);
            UpdateCategoryTree();
            m_parameters.SaveGapConfig();
            SelectTreeNodeByTag(config);
        }

        /// <summary>
        /// Untagged nodes, such as the general and default security nodes, are ignored. Broadcaster
        /// configs fall under the peripheral branch because they are CyPeripheralConfiguration.
        /// Afterwards the tree is rebuilt, the change saved and the general node selected.
        /// </summary>
        private void DeleteConfig(TreeNode node)
        {
            if (node == null || node.Tag == null)
            {
                return;
            }
            if (node.Tag is CyPeripheralConfiguration)
            {
                m_parameters.BleConfiguration.GapConfiguration.DeleteGapRoleConfig((CyPeripheralConfiguration)node.Tag);
            }
            else if (node.Tag is CyCentralConfiguration)
            {
                m_parameters.BleConfiguration.GapConfiguration.DeleteGapRoleConfig((CyCentralConfiguration)node.Tag);
            }
            else if (node.Tag is CySecurityConfiguration)
            {
                m_parameters.BleConfiguration.GapConfiguration.DeleteSecurityConfig((CySecurityConfiguration)node.Tag);
            }
            UpdateCategoryTree();
            m_parameters.SaveGapConfig();
            m_treeCategory.SelectedNode = m_treeCategory.Nodes[0];
        }

        private void AddNewSecurityConfig()
        {
            CySecurityConfiguration config = m_parameters.BleConfiguration.GapConfiguration.AddNewSecurityConfig();
            UpdateCategoryTree();
            m_parameters.SaveGapConfig();
            SelectTreeNodeByTag(config);
        }

        /// <summary>
        /// Only top-level nodes tagged with a configuration qualify. Editor child nodes are level 1
        /// and excluded even though tagged. The general and default security nodes have no Tag and
        /// are excluded too.
        /// </summary>
        private bool CanDeleteNode(TreeNode node)
        {
            return node != null
                && node.Level == 0
                && (node.Tag is CyPeripheralConfiguration
                    || node.Tag is CyCentralConfiguration
                    || node.Tag is CySecurityConfiguration);
        }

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

            // The prompt names the node's text. The configuration is deleted only when the user
            // answers Yes.
            DialogResult result = MessageBox.Show(
                string.Format(ResourceGen.MsgDeleteConfirmation, node.Text),
                ResourceGen.ConfirmDialogHeader,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question);

            if (result == DialogResult.Yes)
            {
                DeleteConfig(node);
            }
        }

        /// <summary>
        /// Checks each top node's children before the node itself and stops at the first match. A
        /// tagged child wins over its tagged parent, while a security node, which has no children,
        /// is matched directly.
        /// </summary>
        private void SelectTreeNodeByTag(object tag)
        {
            for (int i = 0; i < m_treeCategory.Nodes.Count; i++)
            {
                for (int j = 0; j < m_treeCategory.Nodes[i].Nodes.Count; j++)
                {
                    if (m_treeCategory.Nodes[i].Nodes[j].Tag == tag)
                    {
                        m_treeCategory.SelectedNode = m_treeCategory.Nodes[i].Nodes[j];
                        break;
                    }
                }

                if (m_treeCategory.SelectedNode != null
                    && m_treeCategory.SelectedNode.Tag == tag)
                {
                    return;
                }

                if (m_treeCategory.Nodes[i].Tag == tag)
                {
                    m_treeCategory.SelectedNode = m_treeCategory.Nodes[i];
                    return;
                }
            }
        }

        /// <summary>
        /// Rebuilds the Add menu from the current roles each time it opens, so only items for
        /// enabled role kinds appear.
        /// </summary>
        private void ShowToolbarAddItems()
        {
            CyGapConfiguration gapConfiguration = m_parameters.BleConfiguration.GapConfiguration;
            m_toolBtnAdd.DropDownItems.Clear();

            if (gapConfiguration.IsGapRolePeripheral)
            {
                m_toolBtnAdd.DropDownItems.Add(m_peripheralToolStripItem);
            }

            if (gapConfiguration.IsGapRoleBroadcaster)
            {
                m_toolBtnAdd.DropDownItems.Add(m_broadcasterToolStripItem);
            }

            if (gapConfiguration.IsGapRoleCentral)
            {
                m_toolBtnAdd.DropDownItems.Add(m_centralToolStripItem);
            }

            if (gapConfiguration.IsGapRoleObserver)
            {
                m_toolBtnAdd.DropDownItems.Add(m_observerToolStripItem);
            }

            // The "-" entry sets the security item apart from the role items. It is offered only
            // for connectable roles, matching when UpdateCategoryTree shows security nodes.
            if (m_parameters.BleConfiguration.GapConfiguration.IsGapRoleConnectable)
            {
                m_toolBtnAdd.DropDownItems.Add("-");
                m_toolBtnAdd.DropDownItems.Add(m_securityToolStripItem);
            }
        }

        #region Event handlers
        private void m_treeCategory_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // The panel is cleared first. A node with an empty Name, such as a role header,
            // therefore leaves it blank and disables Restore Defaults.
            m_editorPanel.Controls.Clear();
            if (e.Node != null && !string.IsNullOrEmpty(e.Node.Name))
            {
                CyGapEditorBase editor = null;
                for (int i = 0; i < m_editors.Count; i++)
                {
                    // The loop has no break, so the last editor in m_editors whose Title prefixes
                    // the node text is chosen.
                    if (e.Node.Text.StartsWith(m_editors[i].Title))
                    {
                        editor = m_editors[i];
                    }
                }

                if (editor != null)
                {
                    // Tag must be set before ChangeConfig so the editor loads the selected
                    // configuration. The general node passes a null Tag.
                    editor.Tag = e.Node.Tag;
                    editor.ChangeConfig();
                    m_editorPanel.Controls.Add(editor);
                    m_btnRestoreDefaults.Enabled = true;
                }
            }
            else
            {
                m_btnRestoreDefaults.Enabled = false;
            }

            UpdateToolBtnEnabledState();
        }

        private void m_btnRestoreDefaults_Click(object sender, EventArgs e)
        {
            // Acts only when exactly one editor is shown.
            if (m_editorPanel.Controls.Count == 1
                && m_editorPanel.Controls[0] is CyGapEditorBase)
            {

                string nodeDesc = m_treeCategory.SelectedNode != null
                    ? m_treeCategory.SelectedNode.Text
                    : "";

                DialogResult res = MessageBox.Show(
                    string.Format(ResourceGen.MsgGapRestoreDefaultsConfirm, nodeDesc),
                    ResourceGen.InfoTitle,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Information);

                if (res == DialogResult.Yes)
                {
                    CyGapEditorBase editor = (CyGapEditorBase)m_editorPanel.Controls[0];
                    // Edit mode is switched off while the editor resets and redraws, and back on
                    // before the AD types are rebuilt and saved.
                    m_parameters.GlobalEditMode = false;
                    editor.ResetDefaults();
                    editor.UpdateUI();

                    m_parameters.GlobalEditMode = true;

                    // Defaults may change the name, appearance or other static values, so every
                    // static AD type is reapplied to all packets before the three saves.
                    UpdateAllADTypes();

                    m_parameters.SaveGapConfig();
                    m_parameters.SaveGapSeparateParams();
                    m_parameters.SaveProfilesConfig();
                }
            }
        }

        private void m_toolBtnAdd_DropDownOpening(object sender, EventArgs e)
        {
            ShowToolbarAddItems();
        }

        private void m_toolBtnAdd_Click(object sender, EventArgs e)
        {
            // A CyEGapRole tag adds a role configuration. A tag whose text equals
            // SECURITY_CONFIG_TAG adds a security configuration. Anything else is ignored.
            ToolStripItem mi = sender as ToolStripItem;
            if (mi != null && mi.Tag != null)
            {
                if (mi.Tag is CyEGapRole)
                {
                    AddNewGapRoleConfig((CyEGapRole)mi.Tag);
                }
                else if (mi.Tag.ToString() == SECURITY_CONFIG_TAG)
                {
                    AddNewSecurityConfig();
                }
            }
        }

        private void m_toolBtnDelete_Click(object sender, EventArgs e)
        {
            DeleteNodeWithConfirmation(m_treeCategory.SelectedNode);
        }

        /// <summary>
        /// The Delete key follows the same confirmed path as the toolbar button.
        /// </summary>
        private void m_treeCategory_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                DeleteNodeWithConfirmation(m_treeCategory.SelectedNode);
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the editor currently shown in m_editorPanel belongs to the control tree, so
                // every editor in the list is disposed here explicitly.
                for (int i = 0; i < m_editors.Count; i++)
                {
                    m_editors[i].Dispose();
                }

                m_treeCategory.AfterSelect -= m_treeCategory_AfterSelect;
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Builds the layout. Panel1 holds the tree, toolbar and Restore Defaults panel and keeps a
        /// fixed width, while Panel2 holds the editor panel. Sizes and texts come from the resource
        /// file, and the tree, toolbar and button handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyGAPSettingsTab));
            this.m_splitContainerGap = new System.Windows.Forms.SplitContainer();
            this.m_treeCategory = new System.Windows.Forms.TreeView();
            this.m_toolStripGap = new System.Windows.Forms.ToolStrip();
            this.m_toolBtnAdd = new System.Windows.Forms.ToolStripDropDownButton();
            this.m_toolBtnDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_pnlBottom = new System.Windows.Forms.Panel();
            this.m_btnRestoreDefaults = new System.Windows.Forms.Button();
            this.m_editorPanel = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.m_splitContainerGap)).BeginInit();
            this.m_splitContainerGap.Panel1.SuspendLayout();
            this.m_splitContainerGap.Panel2.SuspendLayout();
            this.m_splitContainerGap.SuspendLayout();
            this.m_toolStripGap.SuspendLayout();
            this.m_pnlBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_splitContainerGap
            // 
            this.m_splitContainerGap.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.m_splitContainerGap, "m_splitContainerGap");
            this.m_splitContainerGap.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.m_splitContainerGap.Name = "m_splitContainerGap";
            // 
            // m_splitContainerGap.Panel1
            // 
            this.m_splitContainerGap.Panel1.Controls.Add(this.m_treeCategory);
            this.m_splitContainerGap.Panel1.Controls.Add(this.m_toolStripGap);
            this.m_splitContainerGap.Panel1.Controls.Add(this.m_pnlBottom);
            // 
            // m_splitContainerGap.Panel2
            // 
            this.m_splitContainerGap.Panel2.Controls.Add(this.m_editorPanel);
            // 
            // m_treeCategory
            // 
            resources.ApplyResources(this.m_treeCategory, "m_treeCategory");
            this.m_treeCategory.HideSelection = false;
            this.m_treeCategory.Name = "m_treeCategory";
            this.m_treeCategory.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.m_treeCategory_AfterSelect);
            this.m_treeCategory.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_treeCategory_KeyDown);
            // 
            // m_toolStripGap
            // 
            this.m_toolStripGap.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_toolStripGap.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_toolBtnAdd,
            this.m_toolBtnDelete,
            this.toolStripSeparator1});
            resources.ApplyResources(this.m_toolStripGap, "m_toolStripGap");
            this.m_toolStripGap.Name = "m_toolStripGap";
            this.m_toolStripGap.TabStop = true;
            // 
            // m_toolBtnAdd
            // 
            this.m_toolBtnAdd.Image = ResourceGen.Add;
            resources.ApplyResources(this.m_toolBtnAdd, "m_toolBtnAdd");
            this.m_toolBtnAdd.Name = "m_toolBtnAdd";
            this.m_toolBtnAdd.DropDownOpening += new System.EventHandler(this.m_toolBtnAdd_DropDownOpening);
            // 
            // m_toolBtnDelete
            // 
            this.m_toolBtnDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_toolBtnDelete.Image = ResourceGen.Delete;
            resources.ApplyResources(this.m_toolBtnDelete, "m_toolBtnDelete");
            this.m_toolBtnDelete.Name = "m_toolBtnDelete";
            this.m_toolBtnDelete.Click += new System.EventHandler(this.m_toolBtnDelete_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // m_pnlBottom
            // 
            this.m_pnlBottom.Controls.Add(this.m_btnRestoreDefaults);
            resources.ApplyResources(this.m_pnlBottom, "m_pnlBottom");
            this.m_pnlBottom.Name = "m_pnlBottom";
            // 
            // m_btnRestoreDefaults
            // 
            resources.ApplyResources(this.m_btnRestoreDefaults, "m_btnRestoreDefaults");
            this.m_btnRestoreDefaults.Name = "m_btnRestoreDefaults";
            this.m_btnRestoreDefaults.UseVisualStyleBackColor = true;
            this.m_btnRestoreDefaults.Click += new System.EventHandler(this.m_btnRestoreDefaults_Click);
            // 
            // m_editorPanel
            // 
            resources.ApplyResources(this.m_editorPanel, "m_editorPanel");
            this.m_editorPanel.Name = "m_editorPanel";
            // 
            // CyGAPSettingsTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_splitContainerGap);
            this.Name = "CyGAPSettingsTab";
            this.m_splitContainerGap.Panel1.ResumeLayout(false);
            this.m_splitContainerGap.Panel1.PerformLayout();
            this.m_splitContainerGap.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_splitContainerGap)).EndInit();
            this.m_splitContainerGap.ResumeLayout(false);
            this.m_toolStripGap.ResumeLayout(false);
            this.m_toolStripGap.PerformLayout();
            this.m_pnlBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
