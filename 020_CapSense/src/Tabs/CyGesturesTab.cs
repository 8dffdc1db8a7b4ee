/*
 * Edits per-widget gesture settings in a Windows Forms tab: the widgets that have gesture
 * properties go into a left tree, the selected widget's gestures go into a checkbox tree, and the
 * selected gesture drives a property grid, a description label and a strip of preview images. Data
 * flows one way through the selections: UpdateWidgetListView picks a widget node,
 * UpdateGestureTreeView reads that node's tag, and UpdateGestureImages reads the selected gesture
 * node, so the calls must run in that order. Edits to checkboxes, the settling-time box and the
 * grid write straight into the shared settings or gesture objects and then call SetCommitParams.
 * Parameter events rebuild the trees when widget layout or related options change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using CapSense.Controls;
using NorleNo.Extensions.Common;

namespace CapSense.Tabs
{
    public class CyGesturesTab : CyTabWrapper
    {
        /// <summary>
        /// Filled by SetWidgetIcons for every widget type except INVALID; the lookups by w.Type
        /// throw KeyNotFoundException for a type that has no entry.
        /// </summary>
        private Dictionary<CyEWidgetType, int> m_widgetIconIndex;
        /// <summary>
        /// The error icon is appended after all widget icons, so its index equals the number of
        /// widget icons.
        /// </summary>
        private int m_errIconIndex;

        /// <summary>
        /// Created once in InitImages and reused by position in UpdateGestureImages; no controls
        /// are added or removed later.
        /// </summary>
        List<CyGestureControl> m_gestureImageControlsList = new List<CyGestureControl>();

        public CyGesturesTab(CyParameters parameters)
            : base(parameters, "Gestures", Resources.GesturesTabDisplayName)
        {
            // Must run first, because every following statement touches controls that the designer
            // code creates.
            InitializeComponent();

            SetWidgetIcons();

            // Replaces the designer's 1 to 255 user limits with the settling-time range constant.
            m_nudTwoFingerSettlingTime.UserMinimum = CyConst.R_GES_F2_SETTLING_TIME.Min;
            m_nudTwoFingerSettlingTime.UserMaximum = CyConst.R_GES_F2_SETTLING_TIME.Max;
            SetErrorIconAlignment(m_nudTwoFingerSettlingTime, ErrorIconAlignment.MiddleLeft);
 
            m_nudTwoFingerSettlingTime.TextChanged += new EventHandler(m_nudTwoFingerSettlingTime_TextChanged);
            m_propertyGrid.Dock = DockStyle.Fill;

            m_infoPanel.LabelText = Resources.GestureSupportedDrc;

            // Clearing the designer placeholder text makes UpdatePropDescPanel hide the
            // description panel until a gesture is selected.
            m_lblPropDesc.Text = string.Empty;
            UpdatePropDescPanel();

            CyPropertySite propSite = new CyPropertySite();
            m_propertyGrid.Site = propSite;
            m_propertyGrid.PropertySort = PropertySort.Categorized;

            InitImages();

            // These handlers only rebuild views; none of them calls SetCommitParams.
            m_parameters.WidgetLayoutChanged += new EventHandler(m_parameters_WidgetLayoutChanged);
            m_parameters.CsxMaxFingersChanged += new EventHandler(m_parameters_CsxMaxFingersChanged);
            m_parameters.CentroidTypeChanged += new EventHandler(m_parameters_CentroidTypeChanged);
            m_parameters.TwoFingerDetectionChanged += new EventHandler(m_parameters_TwoFingerDetectionChanged);
        }

        /// <summary>
        /// Widget list before gesture tree before images, because each step reads the selection
        /// made by the previous one; validation runs last so it repaints icons on the freshly built
        /// widget nodes.
        /// </summary>
        public override void UpdateUI()
        {
            m_chbGestureEnable.Checked = m_settings.GestureEnable;
            m_nudTwoFingerSettlingTime.SetValue(m_settings.TwoFingerSettlingTime);

            UpdateEnabledState();

            UpdateWidgetListView();
            UpdateGestureTreeView();
            UpdateGestureImages();
            ValidateWidgetListView();

            m_propertyGrid.Refresh();
        }

        /// <summary>
        /// Lazy iterator that yields nothing while gestures are disabled; otherwise the order is
        /// widget-list errors, base errors, then per-gesture errors. Enumerating it also repaints
        /// the widget icons through ValidateWidgetListView.
        /// </summary>
        public override IEnumerable<CyCustErr> CheckControlsForErrors(string errMsgPrefix)
        {
            if (m_settings.GestureEnable)
            {
                foreach (CyCustErr widgetError in ValidateWidgetListView())
                {
                    yield return widgetError;
                }

                foreach (CyCustErr err in base.CheckControlsForErrors(errMsgPrefix))
                {
                    yield return err;
                }

                // Gesture widget error message
                foreach (CyWidget w in GetGestureEnabledWidgets())
                {
                    // Visits every gesture property of each gesture-enabled widget, checked or
                    // not; GetErrors decides which ones report. With prefix "Gestures", widget "W"
                    // and gesture "G", a message reads "Gestures tab, W widget, G gesture: ...".
                    foreach (CyGestureProperties g in w.Gestures.Properties)
                    {
                        foreach (string error in g.GetErrors())
                        {
                            yield return new CyCustErr("{0} tab, {1} widget, {2} gesture: {3}", errMsgPrefix, w.Name, g.Name, error);
                        }
                    }
                }
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Done on load rather than in the constructor so that the ratios apply to the real
            // control sizes.
            m_splitContainerMain.SetSplitterRatio(1, 2);
            m_splitContainerLeftTop.SetSplitterRatio(1, 2);

            // Property grid columns are 3:1
            m_propertyGrid.SetSplitterPosition(m_propertyGrid.Width * 3 / 4);             

            UpdatePropertyGroupDescription();
        }

        /// <summary>
        /// Indices follow enum order with INVALID skipped; an enum of INVALID plus five types gives
        /// icons 0 to 4 and puts the error icon at 5.
        /// </summary>
        private void SetWidgetIcons()
        {
            m_widgetIconIndex = new Dictionary<CyEWidgetType, int>();

            // Add the widget icons to the m_tvWidgets list
            m_tvWidgets.ImageList = new ImageList();
            int iconIndex = 0;
            foreach (CyEWidgetType widget in Enum.GetValues(typeof(CyEWidgetType)))
            {
                if (widget != CyEWidgetType.INVALID)
                {
                    Image i = CyWidgetTab.GetWidgetIcon(widget);
                    m_tvWidgets.ImageList.Images.Add(i);
                    m_widgetIconIndex.Add(widget, iconIndex++);
                }
            }
            m_tvWidgets.ImageList.Images.Add(Images.ErrorProvider);
            m_errIconIndex = iconIndex;
        }

        private void InitImages()
        {
            // Eight fixed slots cap the number of views a gesture can show; a ninth view would
            // index past the list in UpdateGestureImages.
            for (int i = 0; i < 8; i++)
            {
                CyGestureControl gestureControl = new CyGestureControl();
                gestureControl.Size = new Size(180, 100);
                gestureControl.TabStop = false;
                m_flpImages.Controls.Add(gestureControl);
                m_gestureImageControlsList.Add(gestureControl);
            }
        }

        /// <summary>
        /// The editor panes and the settling-time controls are shown only when the tool supports
        /// gestures and the setting is on; the info panel is shown only when support is missing.
        /// </summary>
        private void UpdateEnabledState()
        {
            bool supported = m_toolQuery.IsGestureSupported;
            bool enabled = supported && m_settings.GestureEnable;

            m_splitContainerMain.Visible = enabled;

            m_lblTwoFingerSettlingTime.Visible = enabled;
            m_nudTwoFingerSettlingTime.Visible = enabled;

            m_infoPanel.Visible = !supported;

            bool chbGestureEnableEnabled = supported;
            string gestureEnableChbError = string.Empty;
            // An unsupported tool normally disables the checkbox, but if gestures are already
            // checked it stays enabled with an error so the user can clear it.
            if (m_chbGestureEnable.Checked && !supported)
            {
                chbGestureEnableEnabled = true;
                gestureEnableChbError = Resources.GestureSupportedDrc;
            }
            m_chbGestureEnable.Enabled = chbGestureEnableEnabled;
            SetError(m_chbGestureEnable, gestureEnableChbError);
        }

        /// <summary>
        /// Rebuilds from scratch and always selects the first node, so the previously selected
        /// widget is not kept.
        /// </summary>
        private void UpdateWidgetListView()
        {
            m_tvWidgets.BeginUpdate();
            m_tvWidgets.Nodes.Clear();

            foreach (CyWidget w in m_widgets)
            {
                // If widget has gestures then add it to the tree view
                if (w.Gestures.Properties.Any())
                {
                    int iconIndex = m_widgetIconIndex[w.Type];
                    string s = string.Format("{0} ({1})", w.Name, w.Mode);
                    TreeNode treeNode = new TreeNode(s, iconIndex, iconIndex);
                    treeNode.Tag = w;
                    m_tvWidgets.Nodes.Add(treeNode);
                }
            }
            if (m_tvWidgets.Nodes.Count > 0)
            {
                m_tvWidgets.SelectedNode = m_tvWidgets.Nodes[0];
            }
            else
            {
                m_tvWidgets.SelectedNode = null;
            }

            m_tvWidgets.EndUpdate();
        }

        private IEnumerable<CyWidget> GetGestureEnabledWidgets()
        {
            return m_widgets.Where(w => w.Gestures.Enabled);
        }

        /// <summary>
        /// Returns the errors and, as a side effect, sets each widget node's icon and tooltip. If
        /// widgets A and B have gestures enabled and C does not, one multi-widget error is added; A
        /// and B show it unless their own error takes priority, and C is untouched.
        /// </summary>
        private List<CyCustErr> ValidateWidgetListView()
        {
            List<CyCustErr> errors = new List<CyCustErr>();
            // Deferred query, re-evaluated by both Count and Contains.
            IEnumerable<CyWidget> gestureEnabledWidgets = GetGestureEnabledWidgets();
            CyCustErr multiWidgetGesturesError = gestureEnabledWidgets.Count() > 1 ?
                new CyCustErr(Resources.MultiWidgetGesturesError) :
                CyCustErr.Ok;
            if (multiWidgetGesturesError.IsNotOK)
            {
                errors.Add(multiWidgetGesturesError);
            }

            foreach (TreeNode treeNode in m_tvWidgets.Nodes)
            {
                CyWidget w = treeNode.Tag as CyWidget;
                CyCustErr error = w.Gestures.GetError();
                if (error.IsOk)
                {
                    if (multiWidgetGesturesError.IsNotOk && gestureEnabledWidgets.Contains(w))
                    {
                        error = multiWidgetGesturesError;
                    }
                }
                else
                {
                    errors.Add(error);
                }

                if (error.IsOk)
                {
                    treeNode.ImageIndex = m_widgetIconIndex[w.Type];
                    treeNode.SelectedImageIndex = m_widgetIconIndex[w.Type];
                    treeNode.ToolTipText = string.Empty;
                }
                else
                {
                    treeNode.ImageIndex = m_errIconIndex;
                    treeNode.SelectedImageIndex = m_errIconIndex;

                    treeNode.ToolTipText = error.Message;
                }
            }

            return errors;
        }

        /// <summary>
        /// The selected gesture is remembered by name, because the nodes are recreated and old node
        /// references go stale.
        /// </summary>
        private void UpdateGestureTreeView()
        {
            // Save the selected node
            string selectedNode = null;
            if (m_tvGestures.SelectedNode != null)
            {
                selectedNode = m_tvGestures.SelectedNode.Name;
            }

            m_tvGestures.BeginUpdate();
            m_tvGestures.Nodes.Clear();

            if (m_tvWidgets.SelectedNode != null)
            {
                CyWidget w = m_tvWidgets.SelectedNode.Tag as CyWidget;
                if (w != null)
                {
                    // Update the gesture tree
                    CyCustErr gestureError = CyCustErr.Ok;
                    foreach (CyGestureProperties g in w.Gestures.Properties)
                    {
                        // An unsupported gesture is hidden while unchecked; if it is checked it
                        // stays visible and marks the widget with an error, so the user can
                        // uncheck it.
                        if (!g.Supported)
                        {
                            if (!g.Enabled)
                            {
                                continue;
                            }

                            gestureError = new CyCustErr(Resources.UnsupportedGestureFmt, g.Name);
                        }

                        // Add tree node for gesture
                        TreeNode node = m_tvGestures.Nodes.Add(g.Name);
                        node.Name = g.Name;
                        node.Tag = g;
                        // New nodes start unchecked, so assigning true still raises AfterCheck,
                        // which writes the same value back and commits; the guard skips the
                        // assignment when it would change nothing.
                        if (node.Checked != g.Enabled)
                        {
                            node.Checked = g.Enabled;
                        }
                    }

                    // Only the last unsupported gesture's message survives, and only ImageIndex is
                    // switched to the error icon.
                    if (gestureError.IsNotOk)
                    {
                        m_tvWidgets.SelectedNode.ImageIndex = m_errIconIndex;
                        m_tvWidgets.SelectedNode.ToolTipText = gestureError.Message;
                    }
                }
            }

            // Restore the selected node
            int index = m_tvGestures.Nodes.IndexOfKey(selectedNode);
            if (index < 0)
            {
                // The selected gesture didn't exist; select the first one
                index = 0;
            }
            // On an empty tree index 0 is not below the count of 0, so the grid and description
            // are cleared instead.
            if (index < m_tvGestures.Nodes.Count)
            {
                m_tvGestures.SelectedNode = m_tvGestures.Nodes[index];
            }
            else if (m_tvGestures.Nodes.Count == 0)
            {
                m_tvGestures.SelectedNode = null;
                m_propertyGrid.SelectedObject = null;

                UpdatePropertyGroupDescription();
            }

            m_tvGestures.EndUpdate();
        }

        private void UpdatePropertyGroupDescription()
        {
            string description = string.Empty;
            if (m_tvGestures.SelectedNode != null)
            {
                CyGestureProperties g = m_tvGestures.SelectedNode.Tag as CyGestureProperties;
                // The description comes from the gesture object stored in the node's Tag.
                description = g.Description;
            }

            m_lblPropDesc.Text = description;

            UpdatePropDescPanel();
        }

        private void UpdatePropDescPanel()
        {
            // Size the description panel to fit the label
            int requiredPanelHeight = m_lblPropDesc.Bottom;
            if (m_pnlImagesDesc.Height != requiredPanelHeight)
            {
                m_pnlImagesDesc.Height = requiredPanelHeight;
            }

            // We hide the description if it is empty to save estate
            m_pnlImagesDesc.Visible = !string.IsNullOrEmpty(m_lblPropDesc.Text);
        }

        private void UpdateGestureImages()
        {
            // A null selection or a node whose tag is not a gesture hides all image slots.
            CyGestureProperties g = m_tvGestures.SelectedNode == null ? null : m_tvGestures.SelectedNode.Tag as CyGestureProperties;
            if (g == null)
            {
                for (int i = 0; i < m_gestureImageControlsList.Count; ++i)
                {
                    m_gestureImageControlsList[i].Visible = false;
                }

                m_lblGestureImagesTitle.Text = "Gestures";

                return;
            }

            int imageIndex = 0;
            // Views fill the slots in the order GetViews yields them; the remaining slots are
            // hidden below.
            foreach (CyGestureView view in g.GetViews())
            {
                m_gestureImageControlsList[imageIndex].Visible = true;
                m_gestureImageControlsList[imageIndex].SetImage(view.Image);
                m_gestureImageControlsList[imageIndex].SetLabel(view.Name);
                imageIndex++;
            }

            // shutdown extra panels
            for (int i = imageIndex; i < m_gestureImageControlsList.Count; ++i)
            {
                m_gestureImageControlsList[i].Visible = false;
            }

            m_lblGestureImagesTitle.Text = string.Format("{0} gestures", g.Name);
        }

        #region Event Handlers

        private void m_parameters_WidgetLayoutChanged(object sender, EventArgs e)
        {
            UpdateWidgetListView();
            UpdateGestureTreeView();
            UpdateGestureImages();
        }

        private void m_parameters_CsxMaxFingersChanged(object sender, EventArgs e)
        {
            // Max-finger changes only affect CSX touchpads, so the rebuild is skipped when none
            // exist.
            if (m_widgets.HasCsxTouchpads)
            {
                UpdateGestureTreeView();
            }
        }

        private void m_parameters_CentroidTypeChanged(object sender, EventArgs e)
        {
            // Centroid type only matters for CSD touchpads, so the rebuild is skipped when none
            // exist.
            if (m_widgets.HasCsdTouchpads)
            {
                UpdateGestureTreeView();
            }
        }

        private void m_parameters_TwoFingerDetectionChanged(object sender, EventArgs e)
        {
            UpdateGestureTreeView();
        }

        private void m_chbGestureEnable_CheckedChanged(object sender, EventArgs e)
        {
            // Writes the setting before UpdateEnabledState, which reads m_settings.GestureEnable
            // to decide visibility.
            m_settings.GestureEnable = m_chbGestureEnable.Checked;

            m_parameters.SetCommitParams();

            UpdateEnabledState();
        }

        private void m_nudTwoFingerSettlingTime_TextChanged(object sender, EventArgs e)
        {
            CyRange range = CyConst.R_GES_F2_SETTLING_TIME;
            // The trimmed label text names the field in the message; Trim removes colons and
            // spaces at both ends, so "Two-finger settling time (ms):" becomes "Two-finger
            // settling time (ms)".
            bool succeeded = ValidateNumeric(m_nudTwoFingerSettlingTime, range.Min, range.Max,
                m_lblTwoFingerSettlingTime.Text.Trim(new char[] {':', ' '}));

            string text = m_nudTwoFingerSettlingTime.Text;
            byte value;
            // The setting changes only when the text parses as a byte (0 to 255) and is in range;
            // otherwise the previous value is kept.
            if (byte.TryParse(text, out value))
            {
                if (succeeded)
                {
                    m_settings.TwoFingerSettlingTime = value;
                }
            }
        }

        private void m_tvWidgets_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Nodes without a widget tag do not rebuild the gesture tree.
            CyWidget w = e.Node.Tag as CyWidget;
            if (w != null)
            {
                UpdateGestureTreeView();
            }
        }

        private void m_tvGestures_AfterSelect(object sender, TreeViewEventArgs e)
        {
            CyGestureProperties g = e.Node.Tag as CyGestureProperties;
            m_propertyGrid.SelectedObject = g;
            UpdatePropertyGroupDescription();

            UpdateGestureImages();
        }

        private void m_tvGestures_AfterCheck(object sender, TreeViewEventArgs e)
        {
            CyGestureProperties g = e.Node.Tag as CyGestureProperties;
            // Enabling a gesture can change which widgets count as gesture-enabled, so the widget
            // icons are revalidated after the commit.
            g.Enabled = e.Node.Checked;

            m_parameters.SetCommitParams();
            ValidateWidgetListView();
        }

        private void m_tvGestures_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Also refreshes the description when the already-selected node is clicked, which
            // raises no AfterSelect.
            UpdatePropertyGroupDescription();
        }

        private void m_propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            m_parameters.SetCommitParams();
        }

        private void m_pnlImagesDesc_Resize(object sender, EventArgs e)
        {
            // Caps the auto-sized label at the panel width minus its left offset so it wraps; a
            // 304-pixel panel with the label at x 2 allows 302 pixels.
            int maxLabelWidth = m_pnlImagesDesc.Width - m_lblPropDesc.Left;
            m_lblPropDesc.MaximumSize = new Size(maxLabelWidth, 0);

            UpdatePropDescPanel();
        }

        #endregion

        #region Dispose of global resources

        protected override void Dispose(bool disposing)
        {
            // Disposes the container of designer components before the base class disposes the
            // control itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Designer Code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.SplitContainer m_splitContainerMain;
        private System.Windows.Forms.Panel m_topPanel;
        private System.Windows.Forms.CheckBox m_chbGestureEnable;
        private CapSense.Controls.CyInfoPanel m_infoPanel;
        private NorleNo.Toolkit.TableView_v1.CyNumericUpDown m_nudTwoFingerSettlingTime;
        private System.Windows.Forms.Label m_lblTwoFingerSettlingTime;
        private CapSense.Controls.CyTreeView m_tvWidgets;
        private CapSense.Controls.CyTreeView m_tvGestures;
        private System.Windows.Forms.SplitContainer m_splitContainerLeft;
        private System.Windows.Forms.SplitContainer m_splitContainerLeftTop;
        private System.Windows.Forms.Panel m_pnlImagesTitle;
        private System.Windows.Forms.Label m_lblGestureImagesTitle;
        private System.Windows.Forms.FlowLayoutPanel m_flpImages;
        private System.Windows.Forms.Panel m_pnlImages;
        private System.Windows.Forms.GroupBox m_gbSplit;
        private System.Windows.Forms.PropertyGrid m_propertyGrid;
        private System.Windows.Forms.Panel m_pnlImagesDesc;
        private System.Windows.Forms.Label m_lblPropDesc;

        /// <summary>
        /// Layout: the info panel and the top panel dock to the top; the main split holds, on the
        /// left, the widget and gesture trees above the image panel and, on the right, the property
        /// grid.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyGesturesTab));
            this.m_splitContainerMain = new System.Windows.Forms.SplitContainer();
            this.m_splitContainerLeft = new System.Windows.Forms.SplitContainer();
            this.m_splitContainerLeftTop = new System.Windows.Forms.SplitContainer();
            this.m_tvWidgets = new CapSense.Controls.CyTreeView();
            this.m_tvGestures = new CapSense.Controls.CyTreeView();
            this.m_pnlImages = new System.Windows.Forms.Panel();
            this.m_flpImages = new System.Windows.Forms.FlowLayoutPanel();
            this.m_gbSplit = new System.Windows.Forms.GroupBox();
            this.m_pnlImagesDesc = new System.Windows.Forms.Panel();
            this.m_lblPropDesc = new System.Windows.Forms.Label();
            this.m_pnlImagesTitle = new System.Windows.Forms.Panel();
            this.m_lblGestureImagesTitle = new System.Windows.Forms.Label();
            this.m_propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.m_topPanel = new System.Windows.Forms.Panel();
            this.m_nudTwoFingerSettlingTime = new NorleNo.Toolkit.TableView_v1.CyNumericUpDown();
            this.m_lblTwoFingerSettlingTime = new System.Windows.Forms.Label();
            this.m_chbGestureEnable = new System.Windows.Forms.CheckBox();
            this.m_infoPanel = new CapSense.Controls.CyInfoPanel();
            ((System.ComponentModel.ISupportInitialize)(this.m_splitContainerMain)).BeginInit();
            this.m_splitContainerMain.Panel1.SuspendLayout();
            this.m_splitContainerMain.Panel2.SuspendLayout();
            this.m_splitContainerMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_splitContainerLeft)).BeginInit();
            this.m_splitContainerLeft.Panel1.SuspendLayout();
            this.m_splitContainerLeft.Panel2.SuspendLayout();
            this.m_splitContainerLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_splitContainerLeftTop)).BeginInit();
            this.m_splitContainerLeftTop.Panel1.SuspendLayout();
            this.m_splitContainerLeftTop.Panel2.SuspendLayout();
            this.m_splitContainerLeftTop.SuspendLayout();
            this.m_pnlImages.SuspendLayout();
            this.m_pnlImagesDesc.SuspendLayout();
            this.m_pnlImagesTitle.SuspendLayout();
            this.m_topPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_nudTwoFingerSettlingTime)).BeginInit();
            this.SuspendLayout();
            // 
            // m_splitContainerMain
            // 
            this.m_splitContainerMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_splitContainerMain.Location = new System.Drawing.Point(0, 55);
            this.m_splitContainerMain.Margin = new System.Windows.Forms.Padding(2);
            this.m_splitContainerMain.Name = "m_splitContainerMain";
            // 
            // m_splitContainerMain.Panel1
            // 
            this.m_splitContainerMain.Panel1.Controls.Add(this.m_splitContainerLeft);
            // 
            // m_splitContainerMain.Panel2
            // 
            this.m_splitContainerMain.Panel2.Controls.Add(this.m_propertyGrid);
            this.m_splitContainerMain.Size = new System.Drawing.Size(600, 433);
            this.m_splitContainerMain.SplitterDistance = 306;
            this.m_splitContainerMain.SplitterWidth = 3;
            this.m_splitContainerMain.TabIndex = 3;
            // 
            // m_splitContainerLeft
            // 
            this.m_splitContainerLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_splitContainerLeft.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.m_splitContainerLeft.Location = new System.Drawing.Point(0, 0);
            this.m_splitContainerLeft.Name = "m_splitContainerLeft";
            this.m_splitContainerLeft.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // m_splitContainerLeft.Panel1
            // 
            this.m_splitContainerLeft.Panel1.Controls.Add(this.m_splitContainerLeftTop);
            // 
            // m_splitContainerLeft.Panel2
            // 
            this.m_splitContainerLeft.Panel2.Controls.Add(this.m_pnlImages);
            this.m_splitContainerLeft.Size = new System.Drawing.Size(306, 433);
            this.m_splitContainerLeft.SplitterDistance = 172;
            this.m_splitContainerLeft.TabIndex = 1;
            this.m_splitContainerLeft.TabStop = false;
            // 
            // m_splitContainerLeftTop
            // 
            this.m_splitContainerLeftTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_splitContainerLeftTop.Location = new System.Drawing.Point(0, 0);
            this.m_splitContainerLeftTop.Name = "m_splitContainerLeftTop";
            // 
            // m_splitContainerLeftTop.Panel1
            // 
            this.m_splitContainerLeftTop.Panel1.Controls.Add(this.m_tvWidgets);
            // 
            // m_splitContainerLeftTop.Panel2
            // 
            this.m_splitContainerLeftTop.Panel2.Controls.Add(this.m_tvGestures);
            this.m_splitContainerLeftTop.Size = new System.Drawing.Size(306, 172);
            this.m_splitContainerLeftTop.SplitterDistance = 161;
            this.m_splitContainerLeftTop.TabIndex = 1;
            this.m_splitContainerLeftTop.TabStop = false;
            // 
            // m_tvWidgets
            // 
            this.m_tvWidgets.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_tvWidgets.HideSelection = false;
            this.m_tvWidgets.Location = new System.Drawing.Point(0, 0);
            this.m_tvWidgets.Margin = new System.Windows.Forms.Padding(2);
            this.m_tvWidgets.Name = "m_tvWidgets";
            this.m_tvWidgets.ShowLines = false;
            this.m_tvWidgets.ShowNodeToolTips = true;
            this.m_tvWidgets.ShowPlusMinus = false;
            this.m_tvWidgets.ShowRootLines = false;
            this.m_tvWidgets.Size = new System.Drawing.Size(161, 172);
            this.m_tvWidgets.TabIndex = 0;
            this.m_tvWidgets.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.m_tvWidgets_AfterSelect);
            // 
            // m_tvGestures
            // 
            this.m_tvGestures.CheckBoxes = true;
            this.m_tvGestures.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_tvGestures.HideSelection = false;
            this.m_tvGestures.Location = new System.Drawing.Point(0, 0);
            this.m_tvGestures.Margin = new System.Windows.Forms.Padding(2);
            this.m_tvGestures.Name = "m_tvGestures";
            this.m_tvGestures.ShowRootLines = false;
            this.m_tvGestures.Size = new System.Drawing.Size(141, 172);
            this.m_tvGestures.TabIndex = 0;
            this.m_tvGestures.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.m_tvGestures_AfterCheck);
            this.m_tvGestures.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.m_tvGestures_AfterSelect);
            this.m_tvGestures.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.m_tvGestures_NodeMouseClick);
            // 
            // m_pnlImages
            // 
            this.m_pnlImages.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_pnlImages.Controls.Add(this.m_flpImages);
            this.m_pnlImages.Controls.Add(this.m_gbSplit);
            this.m_pnlImages.Controls.Add(this.m_pnlImagesDesc);
            this.m_pnlImages.Controls.Add(this.m_pnlImagesTitle);
            this.m_pnlImages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlImages.Location = new System.Drawing.Point(0, 0);
            this.m_pnlImages.Name = "m_pnlImages";
            this.m_pnlImages.Size = new System.Drawing.Size(306, 257);
            this.m_pnlImages.TabIndex = 2;
            // 
            // m_flpImages
            // 
            this.m_flpImages.AutoScroll = true;
            this.m_flpImages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_flpImages.Location = new System.Drawing.Point(0, 68);
            this.m_flpImages.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.m_flpImages.Name = "m_flpImages";
            this.m_flpImages.Size = new System.Drawing.Size(304, 187);
            this.m_flpImages.TabIndex = 1;
            // 
            // m_gbSplit
            // 
            this.m_gbSplit.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_gbSplit.Location = new System.Drawing.Point(0, 63);
            this.m_gbSplit.Name = "m_gbSplit";
            this.m_gbSplit.Size = new System.Drawing.Size(304, 5);
            this.m_gbSplit.TabIndex = 4;
            this.m_gbSplit.TabStop = false;
            // 
            // m_pnlImagesDesc
            // 
            this.m_pnlImagesDesc.Controls.Add(this.m_lblPropDesc);
            this.m_pnlImagesDesc.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_pnlImagesDesc.Location = new System.Drawing.Point(0, 18);
            this.m_pnlImagesDesc.Name = "m_pnlImagesDesc";
            this.m_pnlImagesDesc.Size = new System.Drawing.Size(304, 45);
            this.m_pnlImagesDesc.TabIndex = 2;
            this.m_pnlImagesDesc.Resize += new System.EventHandler(this.m_pnlImagesDesc_Resize);
            // 
            // m_lblPropDesc
            // 
            this.m_lblPropDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.m_lblPropDesc.AutoSize = true;
            this.m_lblPropDesc.Location = new System.Drawing.Point(2, 2);
            this.m_lblPropDesc.MaximumSize = new System.Drawing.Size(300, 0);
            this.m_lblPropDesc.Name = "m_lblPropDesc";
            this.m_lblPropDesc.Size = new System.Drawing.Size(98, 13);
            this.m_lblPropDesc.TabIndex = 0;
            this.m_lblPropDesc.Text = "Gesture description";
            // 
            // m_pnlImagesTitle
            // 
            this.m_pnlImagesTitle.Controls.Add(this.m_lblGestureImagesTitle);
            this.m_pnlImagesTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_pnlImagesTitle.Location = new System.Drawing.Point(0, 0);
            this.m_pnlImagesTitle.Name = "m_pnlImagesTitle";
            this.m_pnlImagesTitle.Size = new System.Drawing.Size(304, 18);
            this.m_pnlImagesTitle.TabIndex = 0;
            // 
            // m_lblGestureImagesTitle
            // 
            this.m_lblGestureImagesTitle.AutoSize = true;
            this.m_lblGestureImagesTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.m_lblGestureImagesTitle.Location = new System.Drawing.Point(2, 3);
            this.m_lblGestureImagesTitle.Name = "m_lblGestureImagesTitle";
            this.m_lblGestureImagesTitle.Size = new System.Drawing.Size(57, 13);
            this.m_lblGestureImagesTitle.TabIndex = 0;
            this.m_lblGestureImagesTitle.Text = "Gestures";
            // 
            // m_propertyGrid
            // 
            this.m_propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_propertyGrid.Location = new System.Drawing.Point(0, 0);
            this.m_propertyGrid.Margin = new System.Windows.Forms.Padding(2);
            this.m_propertyGrid.Name = "m_propertyGrid";
            this.m_propertyGrid.Size = new System.Drawing.Size(291, 433);
            this.m_propertyGrid.TabIndex = 1;
            this.m_propertyGrid.ToolbarVisible = false;
            this.m_propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.m_propertyGrid_PropertyValueChanged);
            // 
            // m_topPanel
            // 
            this.m_topPanel.Controls.Add(this.m_nudTwoFingerSettlingTime);
            this.m_topPanel.Controls.Add(this.m_lblTwoFingerSettlingTime);
            this.m_topPanel.Controls.Add(this.m_chbGestureEnable);
            this.m_topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_topPanel.Location = new System.Drawing.Point(0, 32);
            this.m_topPanel.Margin = new System.Windows.Forms.Padding(2);
            this.m_topPanel.Name = "m_topPanel";
            this.m_topPanel.Size = new System.Drawing.Size(600, 23);
            this.m_topPanel.TabIndex = 1;
            // 
            // m_nudTwoFingerSettlingTime
            // 
            this.m_nudTwoFingerSettlingTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_nudTwoFingerSettlingTime.Location = new System.Drawing.Point(556, 2);
            this.m_nudTwoFingerSettlingTime.Margin = new System.Windows.Forms.Padding(2);
            this.m_nudTwoFingerSettlingTime.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.m_nudTwoFingerSettlingTime.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_nudTwoFingerSettlingTime.Name = "m_nudTwoFingerSettlingTime";
            this.m_nudTwoFingerSettlingTime.Size = new System.Drawing.Size(41, 20);
            this.m_nudTwoFingerSettlingTime.TabIndex = 2;
            this.m_nudTwoFingerSettlingTime.Tag = "DTSettlingTime";
            this.m_nudTwoFingerSettlingTime.UserMaximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.m_nudTwoFingerSettlingTime.UserMinimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_nudTwoFingerSettlingTime.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            // 
            // m_lblTwoFingerSettlingTime
            // 
            this.m_lblTwoFingerSettlingTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_lblTwoFingerSettlingTime.AutoSize = true;
            this.m_lblTwoFingerSettlingTime.Location = new System.Drawing.Point(411, 3);
            this.m_lblTwoFingerSettlingTime.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.m_lblTwoFingerSettlingTime.Name = "m_lblTwoFingerSettlingTime";
            this.m_lblTwoFingerSettlingTime.Size = new System.Drawing.Size(140, 13);
            this.m_lblTwoFingerSettlingTime.TabIndex = 1;
            this.m_lblTwoFingerSettlingTime.Tag = "DTSettlingTime";
            this.m_lblTwoFingerSettlingTime.Text = "Two-finger settling time (ms):";
            // 
            // m_chbGestureEnable
            // 
            this.m_chbGestureEnable.AutoSize = true;
            this.m_chbGestureEnable.Location = new System.Drawing.Point(2, 2);
            this.m_chbGestureEnable.Margin = new System.Windows.Forms.Padding(2);
            this.m_chbGestureEnable.Name = "m_chbGestureEnable";
            this.m_chbGestureEnable.Size = new System.Drawing.Size(102, 17);
            this.m_chbGestureEnable.TabIndex = 0;
            this.m_chbGestureEnable.Text = "Enable gestures";
            this.m_chbGestureEnable.UseVisualStyleBackColor = true;
            this.m_chbGestureEnable.CheckedChanged += new System.EventHandler(this.m_chbGestureEnable_CheckedChanged);
            // 
            // m_infoPanel
            // 
            this.m_infoPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_infoPanel.Image = ((System.Drawing.Image)(resources.GetObject("m_infoPanel.Image")));
            this.m_infoPanel.ImageX = 5;
            this.m_infoPanel.LabelText = "";
            this.m_infoPanel.Location = new System.Drawing.Point(0, 0);
            this.m_infoPanel.Margin = new System.Windows.Forms.Padding(2);
            this.m_infoPanel.MaxLabelHeight = 80;
            this.m_infoPanel.MinHeight = 32;
            this.m_infoPanel.Name = "m_infoPanel";
            this.m_infoPanel.Size = new System.Drawing.Size(600, 32);
            this.m_infoPanel.TabIndex = 0;
            this.m_infoPanel.Visible = false;
            // 
            // CyGesturesTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_splitContainerMain);
            this.Controls.Add(this.m_topPanel);
            this.Controls.Add(this.m_infoPanel);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "CyGesturesTab";
            this.Size = new System.Drawing.Size(600, 488);
            this.m_splitContainerMain.Panel1.ResumeLayout(false);
            this.m_splitContainerMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_splitContainerMain)).EndInit();
            this.m_splitContainerMain.ResumeLayout(false);
            this.m_splitContainerLeft.Panel1.ResumeLayout(false);
            this.m_splitContainerLeft.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_splitContainerLeft)).EndInit();
            this.m_splitContainerLeft.ResumeLayout(false);
            this.m_splitContainerLeftTop.Panel1.ResumeLayout(false);
            this.m_splitContainerLeftTop.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_splitContainerLeftTop)).EndInit();
            this.m_splitContainerLeftTop.ResumeLayout(false);
            this.m_pnlImages.ResumeLayout(false);
            this.m_pnlImagesDesc.ResumeLayout(false);
            this.m_pnlImagesDesc.PerformLayout();
            this.m_pnlImagesTitle.ResumeLayout(false);
            this.m_pnlImagesTitle.PerformLayout();
            this.m_topPanel.ResumeLayout(false);
            this.m_topPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_nudTwoFingerSettlingTime)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
