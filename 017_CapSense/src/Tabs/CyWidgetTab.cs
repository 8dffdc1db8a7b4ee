/*
 * Shows every widget as a tree node and edits the properties of the selected nodes in a property
 * grid. Non-ISX widgets get child nodes for their electrodes, and ISX encoder dials get child
 * nodes for their sensors. The tree is rebuilt on UpdateUI and on widget layout changes. Selecting
 * nodes loads their property objects into the grid. A grid edit is mapped by property id to
 * parameter events, the parameters are marked for commit, and the clock query may then adjust
 * derived values. Several clock and configuration events refresh the grid while global edit mode
 * is on.
 */
using CapSense.Controls;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CapSense.Tabs
{
	public partial class CyWidgetTab : CyTabBase
	{
		#region Member Fields

		/// <summary>
		/// The image-list index used for electrode and sensor nodes; it is one past the last widget
		/// icon, so no image occupies it.
		/// </summary>
		private int m_noIcon;
		private Dictionary<CyEWidgetType, int> m_widgetIconIndex;

		/// <summary>
		/// These match the value CyMultiTreeView.SelectedLevel reports: root nodes are widgets and
		/// their children are electrodes or sensors.
		/// </summary>
		private const int WIDGET_LEVEL = 0;
		private const int SENSOR_LEVEL = 1;

		private static readonly Dictionary<CyESensingMode, string> SensingModes = new Dictionary<CyESensingMode, string>()
		{
			{ CyESensingMode.CSD, "CSD" },
			{ CyESensingMode.CSX, "CSX" },
			{ CyESensingMode.ISX, "ISX" }
		};
		
		#endregion


		#region Construction

		public CyWidgetTab(CyParameters parameters)
			: base(parameters)
		{
			InitializeComponent();

			SetWidgetIcons();

			m_propertyGrid.Site = new CyPropertySite();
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
			m_parameters.IsxCommonTxClockChanged += m_parameters_WidgetParamChanged;
		}

		#endregion


		#region Icons

		/// <summary>
		/// Images are added in enum order, skipping Unknown. With seven such values, for example,
		/// indices run 0–6 and m_noIcon becomes 7. EncoderDial and RadialSlider share a bitmap but
		/// each gets its own entry.
		/// </summary>
		private void SetWidgetIcons()
		{
			m_widgetIconIndex = new Dictionary<CyEWidgetType, int>();

			// fill the tree view node image list
			m_treeView.ImageList = new ImageList();

			int index = 0;
			foreach (CyEWidgetType type in Enum.GetValues(typeof(CyEWidgetType)))
			{
				if (type != CyEWidgetType.Unknown)
				{
					var image = GetWidgetIcon(type);
					m_treeView.ImageList.Images.Add(image);
					m_widgetIconIndex.Add(type, index++);
				}
			}

			m_noIcon = index;
		}

		/// <summary>
		/// This throws for Unknown and for any type without a case. Because SetWidgetIcons calls it
		/// for every non-Unknown value, adding a new enum value without a case here makes the
		/// constructor throw.
		/// </summary>
		public static System.Drawing.Bitmap GetWidgetIcon(CyEWidgetType type)
		{
			switch (type)
			{
				case CyEWidgetType.Button: return Images.Button;
				case CyEWidgetType.LinearSlider: return Images.LinearSlider;
				case CyEWidgetType.EncoderDial:
				case CyEWidgetType.RadialSlider: return Images.RadialSlider;
				case CyEWidgetType.MatrixButtons: return Images.MatrixButtons;
				case CyEWidgetType.Touchpad: return Images.Touchpad;
				case CyEWidgetType.Proximity: return Images.Proximity;
			}

			throw new ArgumentException("type");
		}

		#endregion


		#region Updaters

		public override void UpdateUI()
		{
			UpdateTreeView();
		}

		/// <summary>
		/// This is a full rebuild, so the previous selection and expansion state are discarded.
		/// BeginUpdate/EndUpdate suppress repainting while nodes are added.
		/// </summary>
		private void UpdateTreeView()
		{
			m_treeView.BeginUpdate();

			m_treeView.Nodes.Clear();

			foreach (var w in m_widgets)
			{
				// A widget named W in CSX mode, for example, is shown as "W (CSX)". A mode outside
				// the three in SensingModes throws KeyNotFoundException.
				string txt = String.Format("{0} ({1})", w.Name, SensingModes[w.Mode]);
				int icon = m_widgetIconIndex[w.Type];

				// widget
				TreeNode nw = new TreeNode(txt, icon, icon);
				nw.Tag = w;

				// ISX widgets other than EncoderDial get no child nodes.
				if (w.Mode != CyESensingMode.ISX)
				{
					// electrodes
					foreach (var e in w.Electrodes)
					{
						TreeNode ne = new TreeNode(e.Name, m_noIcon, m_noIcon);
						ne.Tag = e;

						nw.Nodes.Add(ne);
					}
				}
				else
				{
					if (w.Type == CyEWidgetType.EncoderDial)
					{
						// sensors
						foreach (var s in w.Sensors)
						{
							TreeNode ns = new TreeNode(s.Name, m_noIcon, m_noIcon);
							ns.Tag = s as CyIsxSensor;

							nw.Nodes.Add(ns);
						}
					}
				}

				m_treeView.Nodes.Add(nw);
			}

			m_treeView.ExpandAll();
			m_treeView.EndUpdate();

			// Selecting after EndUpdate fires AfterSelect, which loads the first widget into the
			// grid.
			if (m_treeView.Nodes.Count > 0)
			{
				m_treeView.SelectedNode = m_treeView.Nodes[0];
			}
		}

		#endregion


		#region Event Handlers

		/// <summary>
		/// A null selection is replaced by the first node; that re-fires AfterSelect, which handles
		/// the new selection.
		/// </summary>
		private void m_treeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			var nodes = m_treeView.SelectedNodes;
			if (nodes == null)
			{
				if (m_treeView.Nodes.Count > 0)
				{
					m_treeView.SelectedNode = m_treeView.Nodes[0];
				}

				return;
			}

			switch (m_treeView.SelectedLevel)
			{
				case WIDGET_LEVEL:
					// Array slots for nodes whose Tag is not of the expected type stay null.
					var wp = new CyWidgetProperties[nodes.Count];
					for (int i = 0; i < nodes.Count; ++i)
					{
						var widget = nodes[i].Tag as CyWidget;
						if (widget != null)
						{
							wp[i] = widget.Properties;
						}
					}
					m_propertyGrid.SelectedObjects = wp;
					break;


				case SENSOR_LEVEL:
					var sp = new CyProperties[nodes.Count];
					for (int i = 0; i < nodes.Count; ++i)
					{
						// Electrodes are tested before sensors, so a Tag that is both uses its
						// electrode properties.
						if (nodes[i].Tag is CyElectrode)
						{
							var electrode = nodes[i].Tag as CyElectrode;
							if (electrode != null)
							{
								sp[i] = electrode.Properties;
							}
						}
						else if (nodes[i].Tag is CySensor)
						{
							var sensor = nodes[i].Tag as CySensor;
							if (sensor != null)
							{
								sp[i] = sensor.Properties;
							}
						}
					}
					m_propertyGrid.SelectedObjects = sp;
					break;

			}

			// The grid is refreshed and every category expanded after each selection change.
			m_propertyGrid.Refresh();
			m_propertyGrid.ExpandAllCategories();
		}

		private void m_propertyGrid_PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
		{
			// The changed property's id comes from its descriptor attribute. The id drives both
			// the event notifications and the clock query.
			var id = CyPropertyIdAttribute.GetPropertyId(e.ChangedItem.PropertyDescriptor);

			NotifyPropertyUpdated(id);

			var wp = m_propertyGrid.SelectedObject as CyWidgetProperties;
			var sp = m_propertyGrid.SelectedObject as CySensorProperties;

			// The grid is repainted only when the clock query reports that it updated a derived
			// value.
			if (wp != null && m_clockQuery.UpdateActualWidgetProperty(wp, id))
			{
				m_propertyGrid.Refresh();
			}
			if (sp != null && m_clockQuery.UpdateActualSensorProperty(sp, id))
			{
				m_propertyGrid.Refresh();
			}
		}

		/// <summary>
		/// Once no widgets remain, no node is selected, so the grid is cleared explicitly instead
		/// of keeping the stale object.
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
		/// Outside global edit mode these events leave the grid untouched.
		/// </summary>
		private void m_parameters_WidgetParamChanged(object sender, EventArgs e)
		{
			if (m_settings.GlobalEditMode)
			{
				m_propertyGrid.Refresh();
			}
		}

		#endregion


		#region Updaters

		/// <summary>
		/// SetCommitParams runs for every id, including ones no case handles.
		/// </summary>
		private void NotifyPropertyUpdated(CyEPropertyId propId)
		{
			switch (propId)
			{
				// property changes which can affect clock registers
				case CyEPropertyId.SenseClockFreq:
				// Clock-related edits raise both the widget clock event and the slot event,
				// because both depend on these values.
				case CyEPropertyId.RowSenseClockFreq:
				case CyEPropertyId.CsxTxClockFreq:
				case CyEPropertyId.IsxTxClockFreq:
				case CyEPropertyId.ScanResolution:
				case CyEPropertyId.NumConversions:
				case CyEPropertyId.IsxSnsLxClockFreq:
					m_parameters.OnWidgetClockParamChanged();
					m_parameters.OnSlotParamChanged();
					break;

				// property changes which can affect pin layout
				case CyEPropertyId.MultiphaseTx:
				case CyEPropertyId.SelectedPins:
					m_parameters.OnPinLayoutChanged();
					break;

				// property changes which can affect visibility of other properties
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
			}

			m_parameters.SetCommitParams();
		}

		#endregion


		#region IDisposable Members

		/// <summary>
		/// Every subscription made in the constructor is removed here.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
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
				m_parameters.IsxCommonTxClockChanged -= m_parameters_WidgetParamChanged;

				if (components != null) 
				{
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		#endregion
	}
}
