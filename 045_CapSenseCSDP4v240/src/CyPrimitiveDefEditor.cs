/*
 * Shows a gesture settings tab: a checkbox tree of gesture categories on the left and a property
 * grid on the right, both bound to the gesture settings held by the shared parameters object.
 * Checking or unchecking a node writes the matching enabled flag into those settings. Selecting a
 * node points the property wrapper at that category's property object and refreshes the grid. When
 * the parameters raise UpdateAllEvent, the check states are reloaded from the settings and Clicks
 * is selected. Flicks and one-finger scrolls exclude each other: user-driven checks ask for
 * confirmation, and enabling one unchecks the other.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Windows.Forms.VisualStyles;
using System.Drawing;
using System.Drawing.Imaging;

namespace CapSense_CSD_P4_v2_40
{
    public class CyGesturesTab : CyTabWrapper
    {
        private CyGesturePropertiesWrapper m_gestureProperties = null;
        private System.ComponentModel.IContainer components;

        //singleton-like wrappers which do not change during app lifetime
        TreeNode m_tnGeneral = new TreeNode(CyCsResource.GesturesGeneral);
        /// <summary>
        /// Each node is compared by reference in ShowProperties and the check handlers, so these
        /// instances must be the ones added to the tree.
        /// </summary>
        TreeNode m_tnClicks = new TreeNode(CyCsResource.GesturesClicks);
        TreeNode m_tnZoom = new TreeNode(CyCsResource.GesturesZoom);
        TreeNode m_tnOneFingerScrolls = new TreeNode(CyCsResource.GesturesOneFingerScrolls);
        TreeNode m_tnTwoFingerScrolls = new TreeNode(CyCsResource.GesturesTwoFingerScrolls);
        TreeNode m_tnFlicks = new TreeNode(CyCsResource.GesturesFlicks);
        TreeNode m_tnRotate = new TreeNode(CyCsResource.GesturesRotate);
        TreeNode m_tnEdgeSwipes = new TreeNode(CyCsResource.GesturesEdgeSwipes);

        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.PropertyGrid pgGestureParameters;
        private CyGesturesTreeView m_treeViewGestures;

        #region construct/destruct

        public CyGesturesTab(CyCSParameters packParams) : base(packParams)
        {
            InitializeComponent();

            // Checkbox states on the nodes are the on-screen form of the per-gesture enabled
            // flags.
            m_treeViewGestures.CheckBoxes = true;
            m_treeViewGestures.FullRowSelect = true;

            m_treeViewGestures.HideSelection = false;
            m_treeViewGestures.ShowLines = false;
            m_treeViewGestures.ShowPlusMinus = false;
            m_treeViewGestures.ShowRootLines = false;
            
            //add available gestures
            m_treeViewGestures.Nodes.Add(m_tnGeneral);
            m_treeViewGestures.Nodes.Add(m_tnClicks);
            m_treeViewGestures.Nodes.Add(m_tnZoom);
            m_treeViewGestures.Nodes.Add(m_tnOneFingerScrolls);
            m_treeViewGestures.Nodes.Add(m_tnTwoFingerScrolls);
            m_treeViewGestures.Nodes.Add(m_tnFlicks);
            m_treeViewGestures.Nodes.Add(m_tnRotate);
            m_treeViewGestures.Nodes.Add(m_tnEdgeSwipes);

            // The general category stays checked, because BeforeCheck cancels every check change
            // raised for this node.
            m_tnGeneral.Checked = true;

            // work with general properties is trivial
            // Since the m_gestureProperties belogs to this, it is OK to delete them just as other controls

            CyPropertySite site = new CyPropertySite();
            this.pgGestureParameters.Site = site;
            // The grid always shows this one wrapper object. Switching categories changes the
            // wrapper's SelectedObject rather than the grid's.
            this.m_gestureProperties = new CyGesturePropertiesWrapper(packParams);
            this.pgGestureParameters.SelectedObject = this.m_gestureProperties;

            // pack params updates
            packParams.UpdateAllEvent += new EventHandler(UpdateUI);
            // BeforeCheck is attached before AfterCheck, so the conflict prompt can cancel a
            // change before any setting is written.
            this.m_treeViewGestures.BeforeCheck += new TreeViewCancelEventHandler(m_treeViewGestures_BeforeCheck);
            this.m_treeViewGestures.AfterSelect += new TreeViewEventHandler(m_listBoxGestures_AfterSelect);
            this.m_treeViewGestures.AfterCheck += new TreeViewEventHandler(m_treeViewGestures_AfterCheck);
        }

        public override string TabName
        {
            get
            {
                return "Gestures";
            }
        }

        #endregion construct/destruct

       
        #region main UI maintanace

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            //set spliter within the control
            CyGuiHelper.SetPropertyGridSplitterPosition(this.pgGestureParameters, 300);
        }

        /// <summary>
        /// Setting Checked here raises the tree's check events with an unknown action once its
        /// handle exists. No conflict dialog appears, and AfterCheck writes each value back to the
        /// settings. If both flicks and one-finger scrolls are enabled in the settings, Flicks is
        /// assigned second, so AfterCheck unchecks one-finger scrolls and clears its setting.
        /// </summary>
        public void UpdateUI(Object sender, EventArgs e)
        {
            // update checked boxes
            m_tnClicks.Checked = m_packParams.m_settings.Gestures.ClicksEnabled;
            m_tnZoom.Checked = m_packParams.m_settings.Gestures.ZoomEnabled;
            m_tnOneFingerScrolls.Checked = m_packParams.m_settings.Gestures.OneFingerScrollsEnabled;
            m_tnTwoFingerScrolls.Checked = m_packParams.m_settings.Gestures.TwoFingerScrollsEnabled;
            m_tnFlicks.Checked = m_packParams.m_settings.Gestures.FlicksEnabled;
            m_tnRotate.Checked = m_packParams.m_settings.Gestures.RotateEnabled;
            m_tnEdgeSwipes.Checked = m_packParams.m_settings.Gestures.EdgeSwipesEnabled;
            
            //set selection
            m_treeViewGestures.SelectedNode = m_tnClicks;
            ShowProperties(m_tnClicks);
        }

        /// <summary>
        /// A node that matches no category, including a null SelectedNode, leaves the wrapper on
        /// its previous object, but the grid is still refreshed.
        /// </summary>
        public void ShowProperties(TreeNode treeNode)
        {
            if (treeNode == m_tnGeneral)
            {
                this.m_gestureProperties.SelectedObject = m_packParams.m_settings.Gestures.GeneralGesturesProperties;
            }
            else if (treeNode == m_tnClicks)
            {
                this.m_gestureProperties.SelectedObject = m_packParams.m_settings.Gestures.ClickGesturesProperties;
            }
            else if (treeNode == m_tnZoom)
            {
                this.m_gestureProperties.SelectedObject = m_packParams.m_settings.Gestures.ZoomGesturesProperties;
            }
            else if (treeNode == m_tnOneFingerScrolls)
            {
                this.m_gestureProperties.SelectedObject = m_packParams.m_settings.Gestures.OneFingerScrollProperties;
            }
            else if (treeNode == m_tnTwoFingerScrolls)
            {
                this.m_gestureProperties.SelectedObject = m_packParams.m_settings.Gestures.TwoFingersScrollProperties;
            }
            else if (treeNode == m_tnFlicks)
            {
                this.m_gestureProperties.SelectedObject = m_packParams.m_settings.Gestures.FlickGesturesProperties;
            }
            else if (treeNode == m_tnRotate)
            {
                this.m_gestureProperties.SelectedObject = m_packParams.m_settings.Gestures.RotateGesturesProperties;
            }
            else if (treeNode == m_tnEdgeSwipes)
            {
                this.m_gestureProperties.SelectedObject = m_packParams.m_settings.Gestures.EdgeSwipeGesturesProperties;
            }
            // The wrapper's object changed without the grid seeing a new SelectedObject, so it is
            // redrawn explicitly.
            this.pgGestureParameters.Refresh();
        }

        private void m_listBoxGestures_AfterSelect(object sender, EventArgs e)
        {
            ShowProperties(m_treeViewGestures.SelectedNode);
        }

        /// <summary>
        /// AfterCheck copies check states into the settings only while this is true.
        /// </summary>
        bool m_treeNodeStateChangeAllowed = true;

        /// <summary>
        /// Runs before any check state changes. Cancelling here keeps both the node and the
        /// settings unchanged.
        /// </summary>
        private void m_treeViewGestures_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {

            //general node is always enabled
            if (e.Node == m_tnGeneral)
            {
                e.Cancel = true;
                return;
            }
           
            //check conflicting flickscrool
            if ((this.m_tnFlicks.Checked && e.Node == m_tnOneFingerScrolls)
              ||(this.m_tnOneFingerScrolls.Checked && e.Node == m_tnFlicks))
            {
                string toNode;
                string fromNode;
                if (e.Node == m_tnOneFingerScrolls)
                {
                    toNode = CyCsResource.GesturesOneFingerScrolls;
                    fromNode = CyCsResource.GesturesFlicks;
                }
                else
                {
                    toNode = CyCsResource.GesturesFlicks;
                    fromNode = CyCsResource.GesturesOneFingerScrolls;
                }
                // TreeViewAction.Unknown marks a programmatic change, such as from UpdateUI or
                // AfterCheck, so those changes never prompt and are never cancelled.
                if (e.Action != TreeViewAction.Unknown)
                {
                    DialogResult res = MessageBox.Show(
                        string.Format(CyCsResource.GesturesConflictMessage, toNode.ToLower(), fromNode.ToLower()),
                        CyCSParameters.GetNamespace(),
                        MessageBoxButtons.OKCancel,
                        MessageBoxIcon.Asterisk);
                    // OK lets the check go ahead, and AfterCheck then unchecks the other node.
                    if (res == DialogResult.Cancel)
                    {
                        e.Cancel = true;
                    }
                }
            }
        }

        /// <summary>
        /// Runs after the node's state changes, so each node's Checked already holds the new value.
        /// </summary>
        private void m_treeViewGestures_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (m_treeNodeStateChangeAllowed)
            {
                // This test stands alone, and the chain below begins again at Zoom, so a Clicks
                // node also goes through the remaining else-if tests.
                if (e.Node == m_tnClicks)
                {
                    this.m_packParams.m_settings.Gestures.ClicksEnabled = m_tnClicks.Checked;
                }
                if (e.Node == m_tnZoom)
                {
                    this.m_packParams.m_settings.Gestures.ZoomEnabled = m_tnZoom.Checked;
                }
                else if (e.Node == m_tnOneFingerScrolls)
                {
                    this.m_packParams.m_settings.Gestures.OneFingerScrollsEnabled = m_tnOneFingerScrolls.Checked;
                    // Unchecking Flicks re-enters this handler, which stores FlicksEnabled as
                    // false. The nested BeforeCheck sees an unknown action and shows no dialog.
                    if (m_tnOneFingerScrolls.Checked && m_tnFlicks.Checked)
                    {
                        m_tnFlicks.Checked = false;
                    }
                }
                else if (e.Node == m_tnTwoFingerScrolls)
                {
                    this.m_packParams.m_settings.Gestures.TwoFingerScrollsEnabled = m_tnTwoFingerScrolls.Checked;
                }
                else if (e.Node == m_tnFlicks)
                {
                    this.m_packParams.m_settings.Gestures.FlicksEnabled = m_tnFlicks.Checked;
                    // Mirror of the one-finger-scrolls case: enabling flicks clears one-finger
                    // scrolls in both the tree and the settings.
                    if (m_tnFlicks.Checked && m_tnOneFingerScrolls.Checked)
                    {
                        m_tnOneFingerScrolls.Checked = false;
                    }
                }
                else if (e.Node == m_tnRotate)
                {
                    this.m_packParams.m_settings.Gestures.RotateEnabled = m_tnRotate.Checked;
                }
                else if (e.Node == m_tnEdgeSwipes)
                {
                    this.m_packParams.m_settings.Gestures.EdgeSwipesEnabled = m_tnEdgeSwipes.Checked;
                }
            }

        }

        #endregion main UI maintenance

        #region Component Designer generated code

        /// <summary>
        /// Disposes designer components; child controls are released by base.Dispose. The wrapper
        /// needs no separate disposal, as the constructor notes.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the split layout, with the tree in Panel1 and the grid in Panel2, each docked to
        /// fill. Layout is suspended while controls are added and resumed afterwards.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.m_treeViewGestures = new CyGesturesTreeView();
            this.pgGestureParameters = new System.Windows.Forms.PropertyGrid();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.m_treeViewGestures);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.pgGestureParameters);
            this.splitContainer.Size = new System.Drawing.Size(509, 416);
            this.splitContainer.SplitterDistance = 169;
            this.splitContainer.TabIndex = 0;
            // 
            // m_treeViewGestures
            // 
            this.m_treeViewGestures.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_treeViewGestures.Location = new System.Drawing.Point(0, 0);
            this.m_treeViewGestures.Name = "m_treeViewGestures";
            this.m_treeViewGestures.Size = new System.Drawing.Size(169, 416);
            this.m_treeViewGestures.TabIndex = 0;
            // 
            // pgGestureParameters
            // 
            this.pgGestureParameters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pgGestureParameters.Location = new System.Drawing.Point(0, 0);
            this.pgGestureParameters.Name = "pgGestureParameters";
            this.pgGestureParameters.Size = new System.Drawing.Size(336, 416);
            this.pgGestureParameters.TabIndex = 0;
            this.pgGestureParameters.ToolbarVisible = false;
            // 
            // CyGesturesTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.Name = "CyGesturesTab";
            this.Size = new System.Drawing.Size(509, 416);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion Component Designer generated code
    }

    /// <summary>
    /// TreeView used for the gestures list; it differs only in how double clicks are handled.
    /// </summary>
    public class CyGesturesTreeView : TreeView
    {
        /// <summary>
        /// Win32 message for a left-button double click.
        /// </summary>
        const int WM_LBUTTONDBLCLK = 0x0203;

        protected override void WndProc(ref Message m)
        {
            // Suppress WM_LBUTTONDBLCLK
            if (m.Msg == WM_LBUTTONDBLCLK)
            {
                // The message is not passed to base.WndProc, so TreeView's default double-click
                // handling never runs; the result reports it as handled.
                m.Result = IntPtr.Zero;
            }
            else
            {
                base.WndProc(ref m);
            }
        }
    }

}
