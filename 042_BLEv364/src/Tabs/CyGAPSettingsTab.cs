/*
 * A settings tab that shows a category tree on the left and puts the matching editor control into
 * the right panel. The constructor builds eight editors into a list. Each tree node's Name holds
 * that editor's list index as a string, which the selection handler parses back to choose the
 * editor. A GAP role change puts the role group nodes back in order, renames them, and then hides
 * or shows the security and connection nodes depending on whether the role is nonconnectable.
 * Restore Defaults resets only the editor on display, refreshes the advertisement data and saves
 * the configuration through the shared parameters object.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using BLE_v3_64.Controls;
using BLE_v3_64.Profiles;

namespace BLE_v3_64.Tabs
{
    public class CyGAPSettingsTab : CyEditingWrapperControl
    {
        #region Private Members

        CyDeviceAddressEditor m_generalEditor;
        CyPeripheralEditor m_peripheralEditor;
        CyAdvPacketEditor m_advPacketEditor;
        CyAdvPacketEditor m_scanResponceEditor;
        CyConnectionEditor m_connectionPeripheralEditor;
        CyCentralEditor m_centralEditor;
        CyConnectionEditor m_connectionCentralEditor;
        CySecurityEditor m_securityEditor;

        /// <summary>
        /// A node's key is its editor's position in this list, so the list must be filled before
        /// InitCategoryTree runs; otherwise IndexOf returns -1 and selecting that node would index
        /// out of range.
        /// </summary>
        List<CyGapEditorBase> m_editors;

        /// <summary>
        /// These nodes are kept in fields so role and connectability changes can detach and
        /// reattach the same node objects. The two role group nodes have no Name, so selecting one
        /// shows no editor.
        /// </summary>
        TreeNode m_peripheralNode;
        TreeNode m_centralNode;
        TreeNode m_securityNode;
        TreeNode m_connectionPeripheralNode;
        TreeNode m_connectionCentralNode;

        #endregion Private Members

        #region Designer Members

        private IContainer components = null;
        private SplitContainer m_splitContainer;
        private TreeView m_treeCategory;
        private Panel m_editorPanel;
        private Panel m_pnlBottom;
        private Button m_btnRestoreDefaults;

        #endregion Designer Members

        #region Ctors

        /// <summary>
        /// Builds only the designer controls; no editors or category nodes are created on this
        /// path.
        /// </summary>
        CyGAPSettingsTab()
        {
            InitializeComponent();
        }

        public CyGAPSettingsTab(CyParameters parameters)
            : base(parameters)
        {
            InitializeComponent();

            // Stores this instance on the shared parameters object, which every editor built below
            // also receives.
            m_parameters.GapSettingsTab = this;

            // The editors must exist before the tree is built, because each node's key is taken
            // from its editor's index in m_editors.
            InitEditingControls();
            InitCategoryTree();
        }

        #endregion Ctors

        public override string TabName
        {
            get { return "GAPSettings"; }
        }

        void InitEditingControls()
        {
            // Every editor reports validation errors through the one m_errorProvider inherited
            // from the base control.
            m_generalEditor = new CyDeviceAddressEditor(m_parameters, m_errorProvider);
            m_peripheralEditor = new CyPeripheralEditor(m_parameters, m_errorProvider);
            m_advPacketEditor = new CyAdvPacketEditor(m_parameters, CyEAdvertisementPacketType.ADVERTISEMENT, m_errorProvider);
            m_scanResponceEditor = new CyAdvPacketEditor(m_parameters, CyEAdvertisementPacketType.SCAN_RESPONSE, m_errorProvider);
            // The flag selects the peripheral variant (true) or the central variant (false) of the
            // same editor type.
            m_connectionPeripheralEditor = new CyConnectionEditor(m_parameters, m_errorProvider, true);
            m_centralEditor = new CyCentralEditor(m_parameters, m_errorProvider);
            m_connectionCentralEditor = new CyConnectionEditor(m_parameters, m_errorProvider, false);
            m_securityEditor = new CySecurityEditor(m_parameters, m_errorProvider);

            m_editors = new List<CyGapEditorBase>();
            m_editors.Add(m_generalEditor);
            m_editors.Add(m_peripheralEditor);
            m_editors.Add(m_advPacketEditor);
            m_editors.Add(m_scanResponceEditor);
            m_editors.Add(m_connectionPeripheralEditor);
            m_editors.Add(m_centralEditor);
            m_editors.Add(m_connectionCentralEditor);
            m_editors.Add(m_securityEditor);

            for (int i = 0; i < m_editors.Count; i++)
            {
                // Fill lets whichever editor sits in m_editorPanel take the panel's whole area.
                m_editors[i].Dock = DockStyle.Fill;
            }
        }

        void InitCategoryTree()
        {
            m_treeCategory.Nodes.Clear();
            // The key is the index string, so the general editor, added first, gets Name "0".
            // Group nodes added below with only a label get an empty Name.
            m_treeCategory.Nodes.Add(m_editors.IndexOf(m_generalEditor).ToString(), m_generalEditor.Title);

            m_peripheralNode = m_treeCategory.Nodes.Add(ResourceGen.TreeNodeLabelPeripheralRole);
            m_peripheralNode.Nodes.Add(m_editors.IndexOf(m_peripheralEditor).ToString(), m_peripheralEditor.Title);
            m_peripheralNode.Nodes.Add(m_editors.IndexOf(m_advPacketEditor).ToString(), m_advPacketEditor.Title);
            m_peripheralNode.Nodes.Add(m_editors.IndexOf(m_scanResponceEditor).ToString(), m_scanResponceEditor.Title);
            // Kept so UpdateSecurityAndConnectionVisibility can remove this node and later re-add
            // it under the peripheral group.
            m_connectionPeripheralNode = m_peripheralNode.Nodes.Add(m_editors.IndexOf(m_connectionPeripheralEditor).ToString(), m_connectionPeripheralEditor.Title);

            m_centralNode = m_treeCategory.Nodes.Add(ResourceGen.TreeNodeLabelCentralRole);
            m_centralNode.Nodes.Add(m_editors.IndexOf(m_centralEditor).ToString(), m_centralEditor.Title);
            m_connectionCentralNode = m_centralNode.Nodes.Add(m_editors.IndexOf(m_connectionCentralEditor).ToString(), m_connectionCentralEditor.Title);

            // security
            m_securityNode = m_treeCategory.Nodes.Add(m_editors.IndexOf(m_securityEditor).ToString(), m_securityEditor.Title);

            m_treeCategory.ExpandAll();
        }

        /// <summary>
        /// Refreshes every editor from the parameters. It then rearranges the tree for the current
        /// role, which also reapplies the security and connection visibility.
        /// </summary>
        public void UpdateUI()
        {
            for (int i = 0; i < m_editors.Count; i++)
                m_editors[i].UpdateUI();

            ChangeGapRole();
        }

        /// <summary>
        /// A service list change also refreshes the device name and appearance, each of which
        /// pushes its AD type into both packet editors.
        /// </summary>
        public void UpdateServiceList()
        {
            m_advPacketEditor.UpdateServiceList();
            m_scanResponceEditor.UpdateServiceList();
            UpdateDeviceName();
            UpdateAppearance();
        }

        public void UpdateADType(CyEADType adType)
        {
            m_advPacketEditor.UpdateADType(adType);
            m_scanResponceEditor.UpdateADType(adType);
        }

        public void UpdateDeviceName()
        {
            m_generalEditor.UpdateDeviceName();
            UpdateADType(CyEADType.LOCAL_NAME);
        }

        public void UpdateAppearance()
        {
            m_generalEditor.UpdateAppearance();
            UpdateADType(CyEADType.APPEARANCE);
        }

        public void UpdateSecurityAndConnectionVisibility()
        {
            // The Contains checks make both branches safe to repeat, so calling this twice neither
            // duplicates nor double-removes a node. A node that is re-added goes to the end of its
            // parent's collection.
            bool isNonconnectable = m_parameters.BleConfiguration.Profile.IsGapRoleNonconnectable();
            if (isNonconnectable)
            {
                if (m_treeCategory.Nodes.Contains(m_securityNode))
                    m_treeCategory.Nodes.Remove(m_securityNode);

                if (m_peripheralNode.Nodes.Contains(m_connectionPeripheralNode))
                    m_peripheralNode.Nodes.Remove(m_connectionPeripheralNode);

                if (m_centralNode.Nodes.Contains(m_connectionCentralNode))
                    m_centralNode.Nodes.Remove(m_connectionCentralNode);
            }
            else
            {
                if (!m_treeCategory.Nodes.Contains(m_securityNode))
                    m_treeCategory.Nodes.Add(m_securityNode);

                if (!m_peripheralNode.Nodes.Contains(m_connectionPeripheralNode))
                    m_peripheralNode.Nodes.Add(m_connectionPeripheralNode);

                if (!m_centralNode.Nodes.Contains(m_connectionCentralNode))
                    m_centralNode.Nodes.Add(m_connectionCentralNode);
            }
        }

        /// <summary>
        /// Both role groups are detached and then inserted at index 1, just after the general node.
        /// Central goes in first, and peripheral then takes index 1 and pushes central to 2. When
        /// both roles apply, the order is General, Peripheral, Central, then Security.
        /// </summary>
        public void ChangeGapRole()
        {
            m_treeCategory.SuspendLayout();

            m_treeCategory.Nodes.Remove(m_peripheralNode);
            m_treeCategory.Nodes.Remove(m_centralNode);

            if (m_parameters.BleConfiguration.Profile.IsGapRoleCentral())
            {
                m_treeCategory.Nodes.Insert(1, m_centralNode);
                // The observer role relabels the central group. Any other central role keeps the
                // central label.
                m_centralNode.Text = m_parameters.BleConfiguration.Profile.GapRole == CyEGapRole.OBSERVER ? ResourceGen.TreeNodeLabelObserverRole :
                                                                                                            ResourceGen.TreeNodeLabelCentralRole;
            }

            if (m_parameters.BleConfiguration.Profile.IsGapRolePeripheral())
            {
                m_treeCategory.Nodes.Insert(1, m_peripheralNode);
                // The broadcaster role relabels the peripheral group. Any other peripheral role
                // keeps the peripheral label.
                m_peripheralNode.Text = m_parameters.BleConfiguration.Profile.GapRole == CyEGapRole.BROADCASTER ? ResourceGen.TreeNodeLabelBroadcasterRole :
                                                                                                                  ResourceGen.TreeNodeLabelPeripheralRole;
            }

            // Moves the selection to the first top-level node, the general editor, so a selection
            // inside a group that may have just been detached is not left in place.
            m_treeCategory.SelectedNode = m_treeCategory.Nodes[0];
            
            m_treeCategory.ResumeLayout();

            // The editors are told about the role change only after the tree is rebuilt. The
            // connection and security editors are not notified here.
            m_advPacketEditor.OnGapRoleChanged();
            m_scanResponceEditor.OnGapRoleChanged();
            m_peripheralEditor.OnGapRoleChanged();
            m_centralEditor.OnGapRoleChanged();
            m_generalEditor.OnGapRoleChanged();

            // Runs last so the connectable check applies to the group nodes just reinserted.
            UpdateSecurityAndConnectionVisibility();
        }

        public void UpdateWpHandle()
        {
            m_advPacketEditor.UpdateWpHandle();
            m_scanResponceEditor.UpdateWpHandle();
        }

        private void m_treeCategory_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // The panel holds at most one editor at a time. It is cleared even when a group node
            // is selected.
            m_editorPanel.Controls.Clear();

            if (e.Node != null && !String.IsNullOrEmpty(e.Node.Name))
            {
                // The node's Name is parsed back into an index into m_editors; Name "2", for
                // example, is the advertisement packet editor.
                m_editorPanel.Controls.Add(m_editors[Convert.ToInt32(e.Node.Name)]);
                m_btnRestoreDefaults.Enabled = true;
            }
            else
            {
                m_btnRestoreDefaults.Enabled = false;
            }
        }

        private void m_btnRestoreDefaults_Click(object sender, EventArgs e)
        {
            // Acts only when exactly one GAP editor is on display, which is the state AfterSelect
            // leaves after a keyed node is chosen.
            if (m_editorPanel.Controls.Count == 1 && m_editorPanel.Controls[0] is CyGapEditorBase)
            {
                string caption = m_treeCategory.SelectedNode != null ? m_treeCategory.SelectedNode.Text : "";
                DialogResult result = MessageBox.Show(string.Format(ResourceGen.MsgGapRestoreDefaultsConfirm, caption),
                                                      ResourceGen.InfoTitle,
                                                      MessageBoxButtons.YesNo,
                                                      MessageBoxIcon.Asterisk);
                if (DialogResult.Yes == result)
                {
                    CyGapEditorBase editor = (m_editorPanel.Controls[0]) as CyGapEditorBase;

                    m_parameters.GlobalEditMode = false; //workaround to force update control' UI without adding addtional changes to component UpdateParamExpr

                    editor.ResetDefaults();
                    editor.UpdateUI();

                    m_parameters.GlobalEditMode = true;

                    // The reset can change values that feed the advertisement data, so both packet
                    // editors rebuild all AD types before the three saves persist the new state.
                    m_advPacketEditor.UpdateAllADTypes();
                    m_scanResponceEditor.UpdateAllADTypes();
                    m_parameters.SaveGapConfig();
                    m_parameters.SaveGAPSeparateParams();
                    m_parameters.SaveProfilesConfig();
                }
            }
        }


        /// <summary>
        /// The editors are disposed here one by one because only the editor on display is parented
        /// to m_editorPanel. Detached editors would not be reached through the control tree.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                for (int i = 0; i < m_editors.Count; i++)
                    m_editors[i].Dispose();

                m_treeCategory.AfterSelect -= m_treeCategory_AfterSelect;
            }
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// The tree and the Restore Defaults panel sit in the fixed-size left pane and the editor
        /// panel in the right pane. Sizes and docking come from the resource file.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CyGAPSettingsTab));
            this.m_splitContainer = new SplitContainer();
            this.m_treeCategory = new TreeView();
            this.m_pnlBottom = new Panel();
            this.m_btnRestoreDefaults = new Button();
            this.m_editorPanel = new Panel();
            this.m_splitContainer.Panel1.SuspendLayout();
            this.m_splitContainer.Panel2.SuspendLayout();
            this.m_splitContainer.SuspendLayout();
            this.m_pnlBottom.SuspendLayout();
            this.SuspendLayout();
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
            this.m_splitContainer.Panel1.Controls.Add(this.m_treeCategory);
            this.m_splitContainer.Panel1.Controls.Add(this.m_pnlBottom);
            // 
            // m_splitContainer.Panel2
            // 
            this.m_splitContainer.Panel2.Controls.Add(this.m_editorPanel);
            // 
            // m_treeCategory
            // 
            resources.ApplyResources(this.m_treeCategory, "m_treeCategory");
            this.m_treeCategory.HideSelection = false;
            this.m_treeCategory.Name = "m_treeCategory";
            this.m_treeCategory.AfterSelect += new TreeViewEventHandler(this.m_treeCategory_AfterSelect);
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
            this.m_btnRestoreDefaults.Click += new EventHandler(this.m_btnRestoreDefaults_Click);
            // 
            // m_editorPanel
            // 
            resources.ApplyResources(this.m_editorPanel, "m_editorPanel");
            this.m_editorPanel.Name = "m_editorPanel";
            // 
            // CyGAPSettingsTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.m_splitContainer);
            this.Name = "CyGAPSettingsTab";
            this.m_splitContainer.Panel1.ResumeLayout(false);
            this.m_splitContainer.Panel2.ResumeLayout(false);
            this.m_splitContainer.ResumeLayout(false);
            this.m_pnlBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
