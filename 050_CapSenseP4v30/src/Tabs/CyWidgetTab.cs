/*
 * Shows the widgets and their sensors in a tree on the left and edits the selected items'
 * properties in a property grid on the right. Selecting tree nodes feeds their property objects to
 * the grid. Edits in the grid raise notifications on m_parameters according to the property ID,
 * and events from m_parameters rebuild the tree or refresh the grid. The constructor subscribes to
 * those events and Dispose unsubscribes the same list, so a handler added in one place must be
 * removed in the other.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CapSense_P4_v3_0.Controls;
using CapSense_P4_v3_0.Properties;

namespace CapSense_P4_v3_0.Tabs
{
    public class CyWidgetTab : CyTabBase
    {
        /// <summary>
        /// Maps each widget type to the position of its image in the tree's image list, as filled
        /// by SetWidgetIcons.
        /// </summary>
        private Dictionary<CyEWidgetType, int> m_widgetIconIndex;
        /// <summary>
        /// Set to the number of icons, one past the last image, and used as the image index of
        /// sensor nodes.
        /// </summary>
        private int m_noIcon;

        /// <summary>
        /// Tree depth of widget nodes; their sensor nodes sit one level below.
        /// </summary>
        private const int WIDGET_LEVEL = 0;
        private const int SENSOR_LEVEL = 1;

        /// <summary>
        /// Every widget's sensing mode needs an entry here, or UpdateTreeView throws
        /// KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<CyESensingMode, String> SensingModes = new Dictionary<CyESensingMode,string>
        {
            {CyESensingMode.CSD, "CSD"},
            {CyESensingMode.CSX, "CSX"},
        };

        public CyWidgetTab(CyParameters parameters)
            :base(parameters)
        {
            InitializeComponent();
            // The icon map must exist before UpdateTreeView looks up icon indexes, so this call
            // comes before any tree update.
            SetWidgetIcons();

            CyPropertySite site = new CyPropertySite();
            m_propertyGrid.Site = site;
            m_propertyGrid.PropertySort = PropertySort.Categorized;
            m_propertyGrid.PropertyValueChanged += m_propertyGrid_PropertyValueChanged;
            m_parameters.WidgetLayoutChanged += m_parameters_WidgetLayoutChanged;
            m_parameters.ClockUpdated += m_parameters_WidgetParamChanged;
            m_parameters.CsdTuningModeChanged += m_parameters_WidgetParamChanged;
            m_parameters.MultiFreqScanEnableChanged += m_parameters_WidgetParamChanged;
            m_parameters.CsdClockConfigChanged += m_parameters_WidgetParamChanged;
            m_parameters.CsdCommonSenseClockChanged += m_parameters_WidgetParamChanged;
            m_parameters.CsdIdacCompEnableChanged += m_parameters_WidgetParamChanged;
            m_parameters.IdacAutoCalibrateEnableChanged += m_parameters_WidgetParamChanged;
            m_parameters.CsxCommonTxClockChanged += m_parameters_WidgetParamChanged;
        }

        /// <summary>
        /// Upates UI elements
        /// </summary>
        public override void UpdateUI()
        {
            UpdateTreeView();
        }

        private void SetWidgetIcons()
        {
            m_widgetIconIndex = new Dictionary<CyEWidgetType, Int32>();
            m_treeView.ImageList = new ImageList();

            Int32 index = 0;

            // Images are added in enum order, skipping None, so each stored index matches the
            // position of its image.
            foreach (CyEWidgetType type in Enum.GetValues(typeof(CyEWidgetType)))
            {
                if (type != CyEWidgetType.None)
                {
                    Image icon = GetWidgetIcon(type);
                    m_treeView.ImageList.Images.Add(icon);
                    m_widgetIconIndex.Add(type, index++);
                }
            }

            m_noIcon = index;
        }

        private static Bitmap GetWidgetIcon(CyEWidgetType type)
        {
            switch (type)
            {
                case CyEWidgetType.Button:
                    return ResourceGen.ButtonIcon;
                case CyEWidgetType.LinearSlider:
                    return ResourceGen.LinearSliderIcon;
                case CyEWidgetType.RadialSlider:
                    return ResourceGen.RadialSliderIcon;
                case CyEWidgetType.MatrixButtons:
                    return ResourceGen.MatrixButtonsIcon;
                case CyEWidgetType.Touchpad:
                    return ResourceGen.TouchpadIcon;
                case CyEWidgetType.Proximity:
                    return ResourceGen.ProximityIcon;
            }

            // Any new widget type other than None needs a case above, or building the icon list
            // throws.
            throw new ArgumentException("type");
        }

        private void UpdateTreeView()
        {
            // The tree is rebuilt from scratch each time; BeginUpdate and EndUpdate hold back
            // repainting until all nodes are added.
            m_treeView.BeginUpdate();
            m_treeView.Nodes.Clear();

            foreach (CyWidget widget in m_widgets)
            {
                String widgetText = String.Format("{0} ({1})", widget.Name, SensingModes[widget.Mode]);
                // A widget of type None has no icon entry, so this lookup throws for it.
                Int32 index = m_widgetIconIndex[widget.Type];

                TreeNode widgetNode = new TreeNode(widgetText, index, index);
                widgetNode.Tag = widget;

                foreach (CyElectrode electrode in widget.Electrodes)
                {
                    TreeNode sensorNode = new TreeNode(electrode.Name, m_noIcon, m_noIcon);
                    sensorNode.Tag = electrode;
                    widgetNode.Nodes.Add(sensorNode);
                }

                m_treeView.Nodes.Add(widgetNode);
            }

            m_treeView.ExpandAll();
            m_treeView.EndUpdate();

            if (m_treeView.Nodes.Count > 0)
                m_treeView.SelectedNode = m_treeView.Nodes[0];
        }

        private void NotifyPropertyUpdated(CyEPropertyId propId)
        {
            switch (propId)
            {
                case CyEPropertyId.SenseClockFreq:
                case CyEPropertyId.RowSenseClockFreq:
                case CyEPropertyId.TxClockFreq:
                case CyEPropertyId.ScanResolution:
                case CyEPropertyId.NumConversions:
                    // Clock, resolution and conversion count edits go out as slot changes,
                    // pin-related edits as pin layout changes, and threshold edits only redraw the
                    // grid.
                    m_parameters.OnSlotParamChanged();
                    break;
                case CyEPropertyId.MultiphaseTx:
                case CyEPropertyId.SelectedPins:
                    m_parameters.OnPinLayoutChanged();
                    break;
                case CyEPropertyId.FingerThreshold:
                case CyEPropertyId.NoiseThreshold:
                case CyEPropertyId.Hysteresis:
                    m_propertyGrid.Refresh();
                    break;
            }

            // Runs for every property, including IDs not listed above.
            m_parameters.SetCommitParams();
        }

        private void m_treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            List<TreeNode> selectedNodes = m_treeView.SelectedNodes;
            // With no selection, the first widget is selected, which raises AfterSelect again and
            // fills the grid.
            if (selectedNodes == null)
            {
                // select the widget node
                if (m_treeView.Nodes.Count > 0)
                {
                    m_treeView.SelectedNode = m_treeView.Nodes[0];
                }
            }
            else
            {
                if (m_treeView.SelectedLevel == WIDGET_LEVEL)
                {
                    // The arrays are sized to the selection, and a node whose Tag is not of the
                    // expected type leaves a null slot.
                    CyWidgetProperties[] widgets = new CyWidgetProperties[selectedNodes.Count];
                    for (int i = 0; i < selectedNodes.Count; i++)
                    {
                        CyWidget widget = selectedNodes[i].Tag as CyWidget;
                        if (widget != null)
                            widgets[i] = widget.Properties;
                    }
                    // Passing several objects lets the grid edit the values they share all at
                    // once.
                    m_propertyGrid.SelectedObjects = widgets;
                }
                else if (m_treeView.SelectedLevel == SENSOR_LEVEL)
                {
                    CyElectrodeProperties[] sensors = new CyElectrodeProperties[selectedNodes.Count];
                    for (int i = 0; i < selectedNodes.Count; i++)
                    {
                        CyElectrode sensor = selectedNodes[i].Tag as CyElectrode;
                        if (sensor != null)
                            sensors[i] = sensor.Properties;
                    }
                    m_propertyGrid.SelectedObjects = sensors;
                }

                m_propertyGrid.Refresh();
                m_propertyGrid.ExpandAllCategories();
            }
        }

        private void m_propertyGrid_PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
            // The grid reports only the one changed descriptor, so its ID alone decides which
            // notification NotifyPropertyUpdated sends.
            CyEPropertyId propId = CyPropertyIdAttribute.GetPropertyId(e.ChangedItem.PropertyDescriptor);

            NotifyPropertyUpdated(propId);

            CyWidgetProperties widget = m_propertyGrid.SelectedObject as CyWidgetProperties;
            if (widget != null)
            {
                // When m_clockQuery.UpdateActualWidgetProperty returns true, the grid is refreshed
                // to show the values it changed.
                if (m_clockQuery.UpdateActualWidgetProperty(widget, propId))
                    m_propertyGrid.Refresh();
            }
        }

        private void m_parameters_WidgetLayoutChanged(object sender, EventArgs e)
        {
            UpdateTreeView();
            // With no widgets no node gets selected, so without this the grid would keep showing a
            // removed widget's properties.
            if (m_widgets.Count == 0)
                m_propertyGrid.SelectedObject = null;
        }

        private void m_parameters_WidgetParamChanged(object sender, EventArgs e)
        {
            // The clock, tuning mode, multi-frequency scan, IDAC and Tx clock events all land
            // here, but they only redraw values while global edit mode is on.
            if (m_settings.GlobalEditMode)
                m_propertyGrid.Refresh();
        }

        #region Windows Forms Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removing every handler added in the constructor keeps m_parameters from holding
                // and calling into this disposed tab.
                m_propertyGrid.PropertyValueChanged -= m_propertyGrid_PropertyValueChanged;
                m_parameters.WidgetLayoutChanged -= m_parameters_WidgetLayoutChanged;
                m_parameters.ClockUpdated -= m_parameters_WidgetParamChanged;
                m_parameters.CsdTuningModeChanged -= m_parameters_WidgetParamChanged;
                m_parameters.MultiFreqScanEnableChanged -= m_parameters_WidgetParamChanged;
                m_parameters.CsdClockConfigChanged -= m_parameters_WidgetParamChanged;
                m_parameters.CsdCommonSenseClockChanged -= m_parameters_WidgetParamChanged;
                m_parameters.CsdIdacCompEnableChanged -= m_parameters_WidgetParamChanged;
                m_parameters.IdacAutoCalibrateEnableChanged -= m_parameters_WidgetParamChanged;
                m_parameters.CsxCommonTxClockChanged -= m_parameters_WidgetParamChanged;

                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private CapSense_P4_v3_0.Controls.CyTreeView m_treeView;
        private System.Windows.Forms.Panel m_panelLeft;
        private System.Windows.Forms.Label m_lblWidgetSensorList;
        private System.Windows.Forms.PropertyGrid m_propertyGrid;
        private System.Windows.Forms.Panel m_panelRight;
        private System.Windows.Forms.Label m_lblWidgetSensorParameters;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyWidgetTab));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.m_treeView = new CapSense_P4_v3_0.Controls.CyTreeView();
            this.m_panelLeft = new System.Windows.Forms.Panel();
            this.m_lblWidgetSensorList = new System.Windows.Forms.Label();
            this.m_propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.m_panelRight = new System.Windows.Forms.Panel();
            this.m_lblWidgetSensorParameters = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.m_panelLeft.SuspendLayout();
            this.m_panelRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.m_treeView);
            this.splitContainer1.Panel1.Controls.Add(this.m_panelLeft);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.m_propertyGrid);
            this.splitContainer1.Panel2.Controls.Add(this.m_panelRight);
            // 
            // m_treeView
            // 
            resources.ApplyResources(this.m_treeView, "m_treeView");
            this.m_treeView.HideSelection = false;
            this.m_treeView.Name = "m_treeView";
            this.m_treeView.SelectedNodes = ((System.Collections.Generic.List<System.Windows.Forms.TreeNode>)(resources.GetObject("m_treeView.SelectedNodes")));
            this.m_treeView.Tag = "WidgetList";
            this.m_treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.m_treeView_AfterSelect);
            // 
            // m_panelLeft
            // 
            this.m_panelLeft.Controls.Add(this.m_lblWidgetSensorList);
            resources.ApplyResources(this.m_panelLeft, "m_panelLeft");
            this.m_panelLeft.Name = "m_panelLeft";
            // 
            // m_lblWidgetSensorList
            // 
            resources.ApplyResources(this.m_lblWidgetSensorList, "m_lblWidgetSensorList");
            this.m_lblWidgetSensorList.Name = "m_lblWidgetSensorList";
            // 
            // m_propertyGrid
            // 
            resources.ApplyResources(this.m_propertyGrid, "m_propertyGrid");
            this.m_propertyGrid.Name = "m_propertyGrid";
            this.m_propertyGrid.Tag = "WidgetParameters";
            this.m_propertyGrid.ToolbarVisible = false;
            // 
            // m_panelRight
            // 
            this.m_panelRight.Controls.Add(this.m_lblWidgetSensorParameters);
            resources.ApplyResources(this.m_panelRight, "m_panelRight");
            this.m_panelRight.Name = "m_panelRight";
            // 
            // m_lblWidgetSensorParameters
            // 
            resources.ApplyResources(this.m_lblWidgetSensorParameters, "m_lblWidgetSensorParameters");
            this.m_lblWidgetSensorParameters.Name = "m_lblWidgetSensorParameters";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.DoubleBuffered = true;
            this.Name = "CyWidgetTab";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.m_panelLeft.ResumeLayout(false);
            this.m_panelLeft.PerformLayout();
            this.m_panelRight.ResumeLayout(false);
            this.m_panelRight.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
