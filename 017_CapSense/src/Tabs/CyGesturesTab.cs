/*
 * Builds the gestures settings tab: a list of widgets that have gestures, a checkable list of the
 * selected widget's gestures, a picture panel and a property grid for the selected gesture.
 * Control flows from widget selection to UpdateGestureTreeView, which refills the gesture list;
 * selecting a gesture then feeds the property grid, the description label and the picture
 * controls. Checking a gesture or editing the grid writes into the gesture object and calls
 * SetCommitParams, while the enable checkbox and settling-time box write into m_settings. UpdateUI
 * rebuilds everything from the settings, and the parameter events rebuild only the affected lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NorleNo.Extensions.Common;
using NorleNo.Toolkit;
using NorleNo.Toolkit.TableView_v1;

namespace CapSense.Tabs
{
    public partial class CyGesturesTab : CyTabWrapper
    {
        /// <summary>
        /// Image index in m_tvWidgets.ImageList for each widget type except None; filled once by
        /// SetWidgetIcons and used whenever a widget node's icon is set or reset.
        /// </summary>
        private Dictionary<CyEWidgetType, int> m_widgetIconIndex;
        /// <summary>
        /// Index of the error icon, which SetWidgetIcons appends after all widget-type icons.
        /// </summary>
        private int m_errIconIndex;

        /// <summary>
        /// Fixed pool of picture controls created once by InitImages; UpdateGestureImages reuses
        /// them by index, showing or hiding each one instead of creating new controls.
        /// </summary>
        private List<Controls.CyGestureControl> m_gestureImageControlsList = new List<Controls.CyGestureControl>();

        public CyGesturesTab(CyParameters parameters)
            : base(parameters, "Gestures", Resources.GesturesTabDisplayName)
        {
            // Controls must exist before anything below touches them, and the icon list must be
            // ready before any widget node is added.
            InitializeComponent();
            SetWidgetIcons();

            // The range from CyConst replaces the 1..255 limits set in the designer.
            m_nudTwoFingerSettlingTime.UserMinimum = (decimal)CyConst.R_GES_F2_SETTLING_TIME.Min;
            m_nudTwoFingerSettlingTime.UserMaximum = (decimal)CyConst.R_GES_F2_SETTLING_TIME.Max;
            SetErrorIconAlignment(m_nudTwoFingerSettlingTime, ErrorIconAlignment.MiddleLeft);
            m_nudTwoFingerSettlingTime.TextChanged += m_nudTwoFingerSettlingTime_TextChanged;

            m_propertyGrid.Dock = DockStyle.Fill;
            m_infoPanel.LabelText = Resources.GestureSupportedDrc;
            // With empty text, UpdatePropDescPanel hides the description panel until a gesture is
            // selected.
            m_lblPropDesc.Text = string.Empty;
            UpdatePropDescPanel();

            CyPropertySite site = new CyPropertySite();
            m_propertyGrid.Site = site;
            m_propertyGrid.PropertySort = PropertySort.Categorized;

            InitImages();

            // These subscriptions keep the lists in step with changes made on other tabs.
            m_parameters.WidgetLayoutChanged += m_parameters_WidgetLayoutChanged;
            m_parameters.CsxMaxFingersChanged += m_parameters_CsxMaxFingersChanged;
            m_parameters.CentroidTypeChanged += m_parameters_CentroidTypeChanged;
            m_parameters.TwoFingerDetectionChanged += m_parameters_TwoFingerDetectionChanged;
        }

        /// <summary>
        /// Order matters: the gesture list reads the selected widget node, the pictures read the
        /// selected gesture node, and validation runs last so it sets the final icon and tooltip of
        /// each widget node.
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
        /// Lazy iterator that yields nothing while gestures are disabled; enumerating it also
        /// refreshes the widget-node error icons through ValidateWidgetListView. Errors come in
        /// three groups: widget-list errors, base-class errors, then one error per gesture problem,
        /// prefixed with the tab, widget and gesture names.
        /// </summary>
        public override IEnumerable<CyCustErr> CheckControlsForErrors(string errMsgPrefix)
        {
            if (m_settings.GestureEnable)
            {
                foreach (CyCustErr err in ValidateWidgetListView())
                {
                    yield return err;
                }

                foreach (CyCustErr err in base.CheckControlsForErrors(errMsgPrefix))
                {
                    yield return err;
                }

                foreach (CyWidget widget in GetGestureEnabledWidgets())
                {
                    foreach (CyGestureProperties gesture in widget.Gestures.Properties)
                    {
                        foreach (string error in gesture.GetErrors())
                        {
                            yield return new CyCustErr("{0} tab, {1} widget, {2} gesture: {3}",
                                new object[] { errMsgPrefix, widget.Name, gesture.Name, error });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Splitter positions depend on real control sizes, so they are set at load time rather
        /// than in the constructor; e.g. a grid 291 pixels wide gets its column splitter at 291*3/4
        /// = 218.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            CyGuiExtensions.SetSplitterRatio(m_splitContainerMain, 1, 2);
            CyGuiExtensions.SetSplitterRatio(m_splitContainerLeftTop, 1, 2);
            CyGuiExtensions.SetSplitterPosition(m_propertyGrid, m_propertyGrid.Width * 3 / 4);
            UpdatePropertyGroupDescription();
        }

        /// <summary>
        /// Icons are added in enum order, skipping None, so indices run 0, 1, 2, …; e.g. with four
        /// non-None types they take 0..3 and the error icon gets 4.
        /// </summary>
        private void SetWidgetIcons()
        {
            m_widgetIconIndex = new Dictionary<CyEWidgetType, int>();
            m_tvWidgets.ImageList = new ImageList();
            int index = 0;
            foreach (CyEWidgetType type in Enum.GetValues(typeof(CyEWidgetType)))
            {
                if (type != CyEWidgetType.None)
                {
                    Image icon = CyWidgetTab.GetWidgetIcon(type);
                    m_tvWidgets.ImageList.Images.Add(icon);
                    m_widgetIconIndex.Add(type, index++);
                }
            }
            m_tvWidgets.ImageList.Images.Add(Images.ErrorProvider);
            m_errIconIndex = index;
        }

        /// <summary>
        /// Creates eight 180x100 controls, the most pictures one gesture can show, since
        /// UpdateGestureImages indexes this list directly.
        /// </summary>
        private void InitImages()
        {
            for (int i = 0; i < 8; i++)
            {
                Controls.CyGestureControl control = new Controls.CyGestureControl();
                control.Size = new Size(180, 100);
                control.TabStop = false;
                m_flpImages.Controls.Add(control);
                m_gestureImageControlsList.Add(control);
            }
        }

        /// <summary>
        /// The splitter area and settling time are shown only when gestures are both supported and
        /// enabled. The checkbox is enabled only when supported, except when it is checked but
        /// unsupported: then it stays enabled so it can be cleared, and it shows the
        /// unsupported-gesture error.
        /// </summary>
        private void UpdateEnabledState()
        {
            bool supported = m_toolQuery.IsGestureSupported;
            bool visible = supported && m_settings.GestureEnable;

            m_splitContainerMain.Visible = visible;
            m_lblTwoFingerSettlingTime.Visible = visible;
            m_nudTwoFingerSettlingTime.Visible = visible;
            m_infoPanel.Visible = !supported;

            bool enableCheckBox = supported;
            string errorMsg = string.Empty;
            if (m_chbGestureEnable.Checked && !supported)
            {
                enableCheckBox = true;
                errorMsg = Resources.GestureSupportedDrc;
            }
            m_chbGestureEnable.Enabled = enableCheckBox;
            SetError(m_chbGestureEnable, errorMsg);
        }

        /// <summary>
        /// Lists only widgets that have at least one gesture property, labelled "Name (Mode)" with
        /// the widget in Tag. Selecting the first node fires AfterSelect, which refills the gesture
        /// list; with no nodes the selection is cleared.
        /// </summary>
        private void UpdateWidgetListView()
        {
            m_tvWidgets.BeginUpdate();
            m_tvWidgets.Nodes.Clear();
            foreach (CyWidget widget in m_widgets)
            {
                if (widget.Gestures.Properties.Any())
                {
                    int imageIndex = m_widgetIconIndex[widget.Type];
                    TreeNode node = new TreeNode(string.Format("{0} ({1})", widget.Name, widget.Mode),
                        imageIndex, imageIndex);
                    node.Tag = widget;
                    m_tvWidgets.Nodes.Add(node);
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

        /// <summary>
        /// Deferred query, so each enumeration re-reads the current Enabled flags.
        /// </summary>
        private IEnumerable<CyWidget> GetGestureEnabledWidgets()
        {
            return m_widgets.Where(w => w.Gestures.Enabled);
        }

        /// <summary>
        /// More than one gesture-enabled widget creates one multi-widget error, added to the list
        /// once. For each node, the widget's own error wins and is collected; otherwise an enabled
        /// widget shows the multi-widget error without adding it again. E.g. two enabled widgets
        /// with no own errors give a one-item list, yet both nodes get the error icon and tooltip.
        /// </summary>
        private List<CyCustErr> ValidateWidgetListView()
        {
            List<CyCustErr> errors = new List<CyCustErr>();
            IEnumerable<CyWidget> enabledWidgets = GetGestureEnabledWidgets();

            CyCustErr multiWidgetErr = enabledWidgets.Count() > 1
                ? new CyCustErr(Resources.MultiWidgetGesturesError)
                : CyCustErr.Ok;
            if (multiWidgetErr.IsNotOK)
            {
                errors.Add(multiWidgetErr);
            }

            foreach (TreeNode node in m_tvWidgets.Nodes)
            {
                CyWidget widget = node.Tag as CyWidget;
                CyCustErr err = widget.Gestures.GetError();
                if (err.IsOk)
                {
                    if (multiWidgetErr.IsNotOk && enabledWidgets.Contains(widget))
                    {
                        err = multiWidgetErr;
                    }
                }
                else
                {
                    errors.Add(err);
                }

                if (err.IsOk)
                {
                    node.ImageIndex = m_widgetIconIndex[widget.Type];
                    node.SelectedImageIndex = m_widgetIconIndex[widget.Type];
                    node.ToolTipText = string.Empty;
                }
                else
                {
                    node.ImageIndex = m_errIconIndex;
                    node.SelectedImageIndex = m_errIconIndex;
                    node.ToolTipText = err.Message;
                }
            }
            return errors;
        }

        /// <summary>
        /// The selected gesture's name is kept so the same gesture can be reselected after the list
        /// is rebuilt.
        /// </summary>
        private void UpdateGestureTreeView()
        {
            string selectedName = null;
            if (m_tvGestures.SelectedNode != null)
            {
                selectedName = m_tvGestures.SelectedNode.Name;
            }

            m_tvGestures.BeginUpdate();
            m_tvGestures.Nodes.Clear();

            if (m_tvWidgets.SelectedNode != null)
            {
                CyWidget widget = m_tvWidgets.SelectedNode.Tag as CyWidget;
                if (widget != null)
                {
                    CyCustErr err = CyCustErr.Ok;
                    foreach (CyGestureProperties gesture in widget.Gestures.Properties)
                    {
                        // Unsupported gestures are hidden unless already enabled; an enabled
                        // unsupported gesture is still listed so it can be unchecked, and the
                        // widget node is flagged.
                        if (!gesture.Supported)
                        {
                            if (!gesture.Enabled)
                            {
                                continue;
                            }
                            err = new CyCustErr(Resources.UnsupportedGestureFmt, new object[] { gesture.Name });
                        }

                        TreeNode node = m_tvGestures.Nodes.Add(gesture.Name);
                        node.Name = gesture.Name;
                        node.Tag = gesture;
                        // New nodes start unchecked, so only enabled gestures set Checked, which
                        // raises AfterCheck and writes the same value back.
                        if (node.Checked != gesture.Enabled)
                        {
                            node.Checked = gesture.Enabled;
                        }
                    }

                    if (err.IsNotOk)
                    {
                        m_tvWidgets.SelectedNode.ImageIndex = m_errIconIndex;
                        m_tvWidgets.SelectedNode.ToolTipText = err.Message;
                    }
                }
            }

            // A null or missing name gives -1, which falls back to the first node.
            int index = m_tvGestures.Nodes.IndexOfKey(selectedName);
            if (index < 0)
            {
                index = 0;
            }

            // The else branch can only be reached with an empty list; no AfterSelect fires then,
            // so the grid and description are cleared here.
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

        /// <summary>
        /// Shows the selected gesture's description, or hides the panel when nothing is selected.
        /// </summary>
        private void UpdatePropertyGroupDescription()
        {
            string description = string.Empty;
            if (m_tvGestures.SelectedNode != null)
            {
                CyGestureProperties gesture = m_tvGestures.SelectedNode.Tag as CyGestureProperties;
                description = gesture.Description;
            }
            m_lblPropDesc.Text = description;
            UpdatePropDescPanel();
        }

        /// <summary>
        /// The panel height follows the bottom of the auto-sized label, which wraps at its
        /// MaximumSize width.
        /// </summary>
        private void UpdatePropDescPanel()
        {
            int height = m_lblPropDesc.Bottom;
            if (m_pnlImagesDesc.Height != height)
            {
                m_pnlImagesDesc.Height = height;
            }
            m_pnlImagesDesc.Visible = !string.IsNullOrEmpty(m_lblPropDesc.Text);
        }

        /// <summary>
        /// With no gesture selected, every picture is hidden and the generic title is restored.
        /// </summary>
        private void UpdateGestureImages()
        {
            CyGestureProperties gesture = m_tvGestures.SelectedNode == null
                ? null
                : m_tvGestures.SelectedNode.Tag as CyGestureProperties;

            if (gesture == null)
            {
                for (int i = 0; i < m_gestureImageControlsList.Count; i++)
                {
                    m_gestureImageControlsList[i].Visible = false;
                }
                m_lblGestureImagesTitle.Text = "Gestures";
                return;
            }

            int index = 0;
            // Each view fills the next pooled control in order; the controls after the last view
            // are hidden below.
            foreach (CyGestureView view in gesture.GetViews())
            {
                m_gestureImageControlsList[index].Visible = true;
                m_gestureImageControlsList[index].SetImage(view.Image);
                m_gestureImageControlsList[index].SetLabel(view.Name);
                index++;
            }
            for (int i = index; i < m_gestureImageControlsList.Count; i++)
            {
                m_gestureImageControlsList[i].Visible = false;
            }
            // E.g. a gesture named "Click" gives the title "Click gestures".
            m_lblGestureImagesTitle.Text = gesture.Name + " gestures";
        }

        /// <summary>
        /// A layout change can add or remove widgets, so all three views are rebuilt in dependency
        /// order.
        /// </summary>
        private void m_parameters_WidgetLayoutChanged(object sender, EventArgs e)
        {
            UpdateWidgetListView();
            UpdateGestureTreeView();
            UpdateGestureImages();
        }

        private void m_parameters_CsxMaxFingersChanged(object sender, EventArgs e)
        {
            // Rebuilds only when the widgets include CSX touchpads; otherwise the event is
            // ignored.
            if (m_widgets.HasCsxTouchpads)
            {
                UpdateGestureTreeView();
            }
        }

        private void m_parameters_CentroidTypeChanged(object sender, EventArgs e)
        {
            // Rebuilds only when the widgets include CSD touchpads.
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
            // Saves the setting and commits before refreshing visibility and the checkbox error.
            m_settings.GestureEnable = m_chbGestureEnable.Checked;
            m_parameters.SetCommitParams();
            UpdateEnabledState();
        }

        /// <summary>
        /// The label text with ':' and spaces trimmed, "Two-finger settling time (ms)", names the
        /// field in the validation message.
        /// </summary>
        private void m_nudTwoFingerSettlingTime_TextChanged(object sender, EventArgs e)
        {
            CyRange range = CyConst.R_GES_F2_SETTLING_TIME;
            bool valid = ValidateNumeric(m_nudTwoFingerSettlingTime, range.Min, range.Max,
                m_lblTwoFingerSettlingTime.Text.Trim(new char[] { ':', ' ' }));
            byte value;
            // The value is stored only if the text parses as a byte and lies within the range;
            // otherwise the last valid setting is kept.
            if (byte.TryParse(m_nudTwoFingerSettlingTime.Text, out value) & valid)
            {
                m_settings.TwoFingerSettlingTime = value;
            }
        }

        private void m_tvWidgets_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Only widget nodes refresh the gesture list.
            if (e.Node.Tag is CyWidget)
            {
                UpdateGestureTreeView();
            }
        }

        /// <summary>
        /// Points the grid, description and pictures at the newly selected gesture.
        /// </summary>
        private void m_tvGestures_AfterSelect(object sender, TreeViewEventArgs e)
        {
            CyGestureProperties gesture = e.Node.Tag as CyGestureProperties;
            m_propertyGrid.SelectedObject = gesture;
            UpdatePropertyGroupDescription();
            UpdateGestureImages();
        }

        /// <summary>
        /// Also fires while UpdateGestureTreeView checks enabled nodes, so each rebuild can commit
        /// and revalidate.
        /// </summary>
        private void m_tvGestures_AfterCheck(object sender, TreeViewEventArgs e)
        {
            (e.Node.Tag as CyGestureProperties).Enabled = e.Node.Checked;
            m_parameters.SetCommitParams();
            ValidateWidgetListView();
        }

        /// <summary>
        /// AfterSelect does not fire when the selected node is clicked again, so the description is
        /// refreshed here too.
        /// </summary>
        private void m_tvGestures_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            UpdatePropertyGroupDescription();
        }

        private void m_propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            m_parameters.SetCommitParams();
        }

        /// <summary>
        /// Wraps the label to the panel width minus its left offset, e.g. 304 - 2 = 302, then
        /// refits the panel height.
        /// </summary>
        private void m_pnlImagesDesc_Resize(object sender, EventArgs e)
        {
            int width = m_pnlImagesDesc.Width - m_lblPropDesc.Left;
            m_lblPropDesc.MaximumSize = new Size(width, 0);
            UpdatePropDescPanel();
        }

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases designer-created components before the base control is disposed.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
