/*
 * Shows every widget in a multi-select tree, with its sensors as children, and edits the selected
 * items' properties in a categorized property grid. UpdateUI and widget layout changes rebuild the
 * tree from scratch and then select the first node, which fills the grid through the selection
 * handler. When a grid value changes, the edited property's id decides which parameter
 * notifications are raised, the change is committed, and actual widget values may be recomputed
 * and redrawn. Several clock and tuning events from the parameters only refresh the grid, and only
 * while global edit mode is on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CapSense.Controls;

namespace CapSense.Tabs
{
    public partial class CyWidgetTab : CyTabBase
    {
        #region Constructor & Destructor

        public CyWidgetTab(CyParameters parameters)
            : base(parameters)
        {
            // Icons must be registered before any tree rebuild, since UpdateTreeView looks up each
            // widget's type in m_widgetIconIndex.
            InitializeComponent();

            SetWidgetIcons();

            CyPropertySite propertySite = new CyPropertySite();
            m_propertyGrid.Site = propertySite;
            m_propertyGrid.PropertySort = PropertySort.Categorized;
            // This handler drives every notification and commit for grid edits; Dispose detaches
            // it again.
            m_propertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(m_propertyGrid_PropertyValueChanged);

            // All the clock, tuning and IDAC events below share one handler that only refreshes
            // the grid, so values that depend on global settings redraw without a tree rebuild.
            m_parameters.WidgetLayoutChanged += new EventHandler(m_parameters_WidgetLayoutChanged);
            m_parameters.ClockUpdated += new EventHandler(m_parameters_WidgetParamChanged);
            m_parameters.CsdTuningModeChanged += new EventHandler(m_parameters_WidgetParamChanged);
            m_parameters.MultiFreqScanEnableChanged += new EventHandler(m_parameters_WidgetParamChanged);
            m_parameters.CsdClockConfigChanged += new EventHandler(m_parameters_WidgetParamChanged);
            m_parameters.CsdCommonSenseClockChanged += new EventHandler(m_parameters_WidgetParamChanged);
            m_parameters.CsdIdacCompEnableChanged += new EventHandler(m_parameters_WidgetParamChanged);
            m_parameters.IdacAutoCalibrateEnableChanged += new EventHandler(m_parameters_WidgetParamChanged);
            m_parameters.CsxCommonTxClockChanged += new EventHandler(m_parameters_WidgetParamChanged);
            m_parameters.IsxCommonTxClockChanged += new EventHandler(m_parameters_WidgetParamChanged);
        }

        #endregion


        #region Override Methods

        public override void UpdateUI()
        {
            UpdateTreeView();
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// Adds one image per widget type in enum declaration order, skipping UNDEFINED, and
        /// records each image's index. With six defined types the indexes run 0 to 5 and m_noIcon
        /// ends at 6, one past the last image, so sensor nodes that use it get none of the widget
        /// icons. Any non-UNDEFINED type without a case in GetWidgetIcon would throw here.
        /// </summary>
        private void SetWidgetIcons()
        {
            m_widgetIconIndex = new Dictionary<CyEWidgetType, int>();

            m_treeView.ImageList = new ImageList();
            int index = 0;

            foreach (CyEWidgetType type in Enum.GetValues(typeof(CyEWidgetType)))
            {
                if (type == CyEWidgetType.UNDEFINED)
                {
                    continue;
                }

                Bitmap image = CyWidgetTab.GetWidgetIcon(type);
                m_treeView.ImageList.Images.Add(image);
                m_widgetIconIndex.Add(type, index++);
            }

            m_noIcon = index;
        }

        /// <summary>
        /// Suffix shown after each widget name in the tree; a mode missing from this map would make
        /// the lookup in UpdateTreeView throw KeyNotFoundException.
        /// </summary>
        static readonly Dictionary<CyESensingMode, string> SensingModes = new Dictionary<CyESensingMode, string>()
        {
            {CyESensingMode.CSD, "CSD"},
            {CyESensingMode.CSX, "CSX"},
            {CyESensingMode.ISX, "ISX"}
        };

        /// <summary>
        /// Returns the bitmap for each supported widget type and throws ArgumentException for any
        /// other value, including UNDEFINED.
        /// </summary>
        public static Bitmap GetWidgetIcon(CyEWidgetType type)
        {
            switch (type)
            {
                case CyEWidgetType.Button: return CapSense.Images.Button;
                case CyEWidgetType.LinearSlider: return CapSense.Images.LinearSlider;
                case CyEWidgetType.RadialSlider: return CapSense.Images.RadialSlider;
                case CyEWidgetType.MatrixButtons: return CapSense.Images.MatrixButtons;
                case CyEWidgetType.Touchpad: return CapSense.Images.Touchpad;
                case CyEWidgetType.Proximity: return CapSense.Images.Proximity;
                default: throw new ArgumentException("type");
            }
        }

        /// <summary>
        /// Rebuilds the whole tree on each call, so the previous selection is lost; BeginUpdate and
        /// EndUpdate keep the control from repainting once per node.
        /// </summary>
        private void UpdateTreeView()
        {
            m_treeView.BeginUpdate();
            m_treeView.Nodes.Clear();

            foreach (CyWidget widget in m_widgets)
            {
                // Node text is the name plus the mode, so a CSD widget named Button0 shows as
                // 'Button0 (CSD)'. Tag holds the widget or sensor so the selection handler can
                // reach its properties.
                string modeName = SensingModes[widget.Mode];
                string name = string.Format("{0} ({1})", widget.Name, modeName);
                int imageIndex = m_widgetIconIndex[widget.Type];
                TreeNode widgetNode = new TreeNode(name, imageIndex, imageIndex);
                widgetNode.Tag = widget;

                // ISX widgets get no sensor children, so their electrodes cannot be selected here.
                if (widget.Mode != CyESensingMode.ISX)
                {
                    foreach (CyElectrode electrode in widget.Electrodes)
                    {
                        TreeNode sensorNode = new TreeNode(electrode.Name, m_noIcon, m_noIcon);
                        sensorNode.Tag = electrode;
                        widgetNode.Nodes.Add(sensorNode);
                    }
                }

                m_treeView.Nodes.Add(widgetNode);
            }

            m_treeView.ExpandAll();
            m_treeView.EndUpdate();

            // Selecting the first node raises AfterSelect, which loads that widget into the grid.
            // With no widgets nothing is selected, and the grid keeps its old object unless the
            // layout handler clears it.
            if (m_treeView.Nodes.Count > 0)
            {
                m_treeView.SelectedNode = m_treeView.Nodes[0];
            }
        }

        /// <summary>
        /// Raises the parameter notification that matches the kind of property edited, then calls
        /// SetCommitParams in every case, including ids that have no case.
        /// </summary>
        private void NotifyPropertyUpdated(CyEPropertyId propId)
        {
            switch (propId)
            {
                // Clock, resolution and conversion edits affect both clock-derived values and scan
                // slots, so both notifications are raised, the clock one first.
                case CyEPropertyId.SenseClockFreq:
                case CyEPropertyId.RowSenseClockFreq:
                case CyEPropertyId.CsxTxClockFreq:
                case CyEPropertyId.IsxTxClockFreq:
                case CyEPropertyId.ScanResolution:
                case CyEPropertyId.NumConversions:
                    m_parameters.OnWidgetClockParamChanged();
                    m_parameters.OnSlotParamChanged();
                    break;

                case CyEPropertyId.MultiphaseTx:
                case CyEPropertyId.SelectedPins:
                    m_parameters.OnPinLayoutChanged();
                    break;

                // Threshold and filter edits only redraw the grid; no parameter event is raised
                // for them.
                case CyEPropertyId.FingerThreshold:
                case CyEPropertyId.NoiseThreshold:
                case CyEPropertyId.Hysteresis:
                case CyEPropertyId.AlpOnThreshold:
                case CyEPropertyId.AlpOffThreshold:
                case CyEPropertyId.IirFilter:
                case CyEPropertyId.AIirFilter:
                case CyEPropertyId.BallisticMultiplier:
                case CyEPropertyId.AIirPositionMoveTh:
                case CyEPropertyId.AIirPositionSlowMoveTh:
                case CyEPropertyId.AIirPositionFastMoveTh:
                case CyEPropertyId.AIirCoeffMaxLimit:
                case CyEPropertyId.AIirCoeffMinLimit:
                case CyEPropertyId.AIirCoeffDivisor:
                case CyEPropertyId.EdgeCorrectionEnable:
                    m_propertyGrid.Refresh();
                    break;

                case CyEPropertyId.Diplexing:
                case CyEPropertyId.CentroidType:
                    m_propertyGrid.Refresh();
                    m_parameters.OnCentroidTypeChanged();
                    break;

                case CyEPropertyId.TwoFingerDetection:
                    m_parameters.OnTwoFingerDetectionChanged();
                    break;

                #region Query everywhere

                // Properties in this group need nothing beyond the commit that follows the switch.
                case CyEPropertyId.ActualSenseClockFreq:
                case CyEPropertyId.ActualAvgPrsSenseClockFreq:
                case CyEPropertyId.ActualRowSenseClockFreq:
                case CyEPropertyId.ActualCsxTxClockFreq:
                case CyEPropertyId.ActualIsxTxClockFreq:
                case CyEPropertyId.IdacMod:
                case CyEPropertyId.RowIdacMod:
                case CyEPropertyId.WidgetScanTime:

                case CyEPropertyId.ProxTouchThreshold:
                case CyEPropertyId.NegNoiseThreshold:
                case CyEPropertyId.LowBaselineReset:
                case CyEPropertyId.BaselineReset:
                case CyEPropertyId.BaselineUpdateThreshold:

                case CyEPropertyId.OnDebounce:
                case CyEPropertyId.OffDebounce:

                case CyEPropertyId.Velocity:
                case CyEPropertyId.MedianFilter:
                case CyEPropertyId.IirFilterCoeff:
                case CyEPropertyId.AverageFilter:
                case CyEPropertyId.JitterFilter:

                case CyEPropertyId.CrossCouplingPosTh:
                case CyEPropertyId.EdgeVirtualSensorTh:
                case CyEPropertyId.EdgePenultimateTh:

                    break;

                #endregion
            }

            m_parameters.SetCommitParams();
        }

        #endregion


        #region Widget Tree Event Handlers

        /// <summary>
        /// Fills the grid from all selected nodes at one tree level; with several objects the
        /// property grid shows only the properties they share.
        /// </summary>
        private void m_treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            List<TreeNode> nodes = m_treeView.SelectedNodes;

            // With no selection, the first node is reselected, which raises this handler again
            // with a valid selection; an empty tree leaves the grid unchanged.
            if (nodes == null)
            {
                if (m_treeView.Nodes.Count > 0)
                {
                    m_treeView.SelectedNode = m_treeView.Nodes[0];
                }

                return;
            }

            if (m_treeView.SelectedLevel == WIDGET_LEVEL)
            {
                // A node whose Tag is not a widget leaves its slot in the array null.
                CyWidgetProperties[] props = new CyWidgetProperties[nodes.Count];

                for (int i = 0; i < nodes.Count; i++)
                {
                    CyWidget widget = nodes[i].Tag as CyWidget;

                    if (widget != null)
                    {
                        props[i] = widget.Properties;
                    }
                }

                m_propertyGrid.SelectedObjects = props;
            }
            else if (m_treeView.SelectedLevel == SENSOR_LEVEL)
            {
                CyElectrodeProperties[] props = new CyElectrodeProperties[nodes.Count];

                for (int i = 0; i < nodes.Count; i++)
                {
                    CyElectrode sensor = nodes[i].Tag as CyElectrode;

                    if (sensor != null)
                    {
                        props[i] = sensor.Properties;
                    }
                }

                m_propertyGrid.SelectedObjects = props;
            }

            // The refresh and category expansion run for both levels, and also when SelectedLevel
            // matches neither constant.
            m_propertyGrid.Refresh();
            CyGuiExtensions.ExpandAllCategories(m_propertyGrid);
        }

        private void m_propertyGrid_PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
            // The changed descriptor is mapped to a property id, which drives both the
            // notifications and the recalculation below.
            CyEPropertyId propId = CyPropertyIdAttribute.GetPropertyId(e.ChangedItem.PropertyDescriptor);
            NotifyPropertyUpdated(propId);

            // Only widget properties have actual values recalculated; when sensors are selected
            // the cast gives null and this step is skipped. The grid is refreshed again only if
            // the clock query reports a change.
            CyWidgetProperties props = m_propertyGrid.SelectedObject as CyWidgetProperties;

            if (props != null)
            {
                if (m_clockQuery.UpdateActualWidgetProperty(props, propId))
                {
                    m_propertyGrid.Refresh();
                }
            }
        }

        #endregion


        #region Parameters Event Handlers

        /// <summary>
        /// Rebuilds the tree. With no widgets left nothing gets selected, so the grid is cleared
        /// here rather than keep a removed widget's properties.
        /// </summary>
        private void m_parameters_WidgetLayoutChanged(object sender, EventArgs e)
        {
            UpdateTreeView();

            if (m_widgets.Count == 0)
            {
                m_propertyGrid.SelectedObject = null;
            }
        }

        /// <summary>
        /// Outside global edit mode these events leave the grid as it is.
        /// </summary>
        private void m_parameters_WidgetParamChanged(object sender, EventArgs e)
        {
            if (m_settings.GlobalEditMode)
            {
                m_propertyGrid.Refresh();
            }
        }

        #endregion
    }
}
