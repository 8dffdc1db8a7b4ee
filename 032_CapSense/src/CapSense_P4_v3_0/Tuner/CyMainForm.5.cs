/*
 * Saves and restores the tuner window's layout, widget tree state and graph options through
 * m_preferences, and keeps the visible time charts' plot areas lined up whenever TeeChart asks for
 * axis rectangles. Threshold lines are kept in step between the bar chart and the signal chart.
 * When a line is dragged, its new value is also written into the widget properties. Edits
 * recompute two dirty flags by previewing a merge of the current parameters against the initial
 * and device sets, and those flags then drive which commands are available. Device updates and
 * sync-mode toggles are re-posted to the UI thread with BeginInvoke before they touch parameters
 * or controls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;

using Steema.TeeChart;
using Steema.TeeChart.Drawing;

using CapSense_P4_v3_0.Tuner.Controls;
using CapSense_P4_v3_0.Tuner.Controls.Charts;
using CapSense_P4_v3_0.Tuner.Preferences;
using CapSense_P4_v3_0.Tuner.Utils;
using CapSense_P4_v3_0.Tuner.Utils.DataStructures;

namespace CapSense_P4_v3_0.Tuner
{
	public partial class CyMainForm : Form
	{
		/// <summary>
		/// Copies the splitter, window state and bounds, tree state and graph checkboxes into
		/// m_preferences, and returns whatever m_preferences.Save reports.
		/// </summary>
		private bool SaveTunerPreferences()
		{
            m_preferences.Layout.WidgetViewSplitterDistance = m_split_container.SplitterDistance;

			// A minimized state is never stored, so the last normal or maximized state is kept and
			// restoring never reopens the window minimized.
			if (WindowState != FormWindowState.Minimized)
			{
				m_preferences.Layout.WindowState = WindowState;
			}

			Rectangle containerBounds = Bounds;
			// While maximized, Bounds fills the screen, so RestoreBounds is saved instead and
			// clipped to the screen's working area if it sticks out. For example, restore bounds
			// (1800,100,400,300) in a 1920x1040 working area at the origin become
			// (1800,100,120,300).
			if (WindowState == FormWindowState.Maximized)
			{
				containerBounds = RestoreBounds;
				Rectangle workingArea = Screen.GetWorkingArea(this);

				if (!workingArea.Contains(containerBounds))
				{
					containerBounds = Rectangle.Intersect(containerBounds, workingArea);
				}
			}
			m_preferences.Layout.FormSize = containerBounds.Size;
			m_preferences.Layout.FormLocation = containerBounds.Location;

			// These lists are matched back against node Text in RestoreTunerPreferences, so nodes
			// with the same text share one saved state.
			m_preferences.View.WidgetExplorer.SetUncheckedWidgets(m_treeWidgetExplorer.TreeView);
			m_preferences.View.WidgetExplorer.SetCheckedSensors(m_treeWidgetExplorer.TreeView);
			m_preferences.View.WidgetExplorer.SetCollapsedWidgets(m_treeWidgetExplorer.TreeView);

			m_preferences.View.GraphSetup.DisplayTouchSignalGraph = m_chbDisplayTouchSignalGraph.Checked;
			m_preferences.View.GraphSetup.ShowLegend = m_chbShowLegend.Checked;
			m_preferences.View.GraphSetup.ShowMarks = m_chbShowMarks.Checked;
			m_preferences.View.GraphSetup.SyncedRead = m_chbSyncRead.Checked;
            m_preferences.View.GraphSetup.SetCheckedThresholds(m_ccbox.CheckedItems);

			return m_preferences.Save();
		}

		private void RestoreTunerPreferences()
		{
			// The saved rectangle is applied only when FindScreenForBounds returns a screen for
			// it; otherwise the form is centred on its parent.
			var state = m_preferences.Layout.WindowState;
			var location = m_preferences.Layout.FormLocation;
			var size = m_preferences.Layout.FormSize;
			var rect = new Rectangle(location, size);
			var scrn = CyTunerGuiHelper.FindScreenForBounds(rect);
			if (scrn != null)
			{
				Bounds = rect;
			}
			else
			{
				CenterToParent();
			}
			// The state is set after Bounds, so the stored rectangle is already in place before
			// the form is maximized or restored.
			WindowState = state;
            m_split_container.SplitterDistance = m_preferences.Layout.WidgetViewSplitterDistance;

			// Every top-level node is set explicitly: it is checked unless its Text is in the
			// unchecked list, and expanded unless its Text is in the collapsed list. Names missing
			// from the lists therefore default to checked and expanded.
			foreach (TreeNode groupWidgetNode in m_treeWidgetExplorer.TreeView.Nodes)
			{
				if (m_preferences.View.WidgetExplorer.UncheckedWidgets.Contains(groupWidgetNode.Text))
				{
					groupWidgetNode.Checked = false;
				}
				else
				{
					groupWidgetNode.Checked = true;
				}

				if (m_preferences.View.WidgetExplorer.CollapsedWidgets.Contains(groupWidgetNode.Text))
				{
					groupWidgetNode.Collapse();
				}
				else
				{
					groupWidgetNode.Expand();
				}
			}

			// Child nodes are only ever checked here, never unchecked; a child whose Text is not
			// in the list keeps its current state.
			foreach (TreeNode groupWidgetNode in m_treeWidgetExplorer.TreeView.Nodes)
				foreach (TreeNode sensorNode in groupWidgetNode.Nodes)
					if (m_preferences.View.WidgetExplorer.CheckedSensors.Contains(sensorNode.Text))
						sensorNode.Checked = true;

            // Scrolls the tree back to its first node after the expand and collapse changes. The
            // guard is there because an empty tree has no Nodes[0].
            if (m_treeWidgetExplorer.TreeView.Nodes.Count > 0)
            {
                m_treeWidgetExplorer.TreeView.Nodes[0].EnsureVisible();
            }

			m_chbDisplayTouchSignalGraph.Checked = m_preferences.View.GraphSetup.DisplayTouchSignalGraph;
			m_chbShowLegend.Checked = m_preferences.View.GraphSetup.ShowLegend;
			m_chbShowMarks.Checked = m_preferences.View.GraphSetup.ShowMarks;
			m_chbSyncRead.Checked = m_preferences.View.GraphSetup.SyncedRead;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
            // Fixed 160-pixel split between the property grid's name and value columns.
            m_propertyGrid.SetSplitterPosition(160);

			// Drawing each chart first gives it a laid-out ChartRect, which Chart_GetAxesChartRect
			// reads from every visible chart.
			m_snsDataChart.Chart.Draw();
			m_snsSignalChart.Chart.Draw();
			m_snsStatusChart.Chart.Draw();
            m_positionChart.Chart.Draw();

			RestoreTunerPreferences();
		}
        
		/// <summary>
		/// Aligns the X axes of the visible charts by changing e.AxesChartRect, the rectangle of
		/// the sending chart. It takes the largest left edge and the smallest width among the
		/// visible charts. For example, a data chart at X=40 W=600 and a signal chart at X=55 W=580
		/// give maxX 55 and minWidth 580.
		/// </summary>
		private void Chart_GetAxesChartRect(object sender, GetAxesChartRectEventArgs e)
		{
            var activeCharts = new List<CyChart>();
            if (m_snsDataChart.Visible) activeCharts.Add(m_snsDataChart);
            if (m_snsSignalChart.Visible) activeCharts.Add(m_snsSignalChart);
            if (m_snsStatusChart.Visible) activeCharts.Add(m_snsStatusChart);
            if (m_positionChart.Visible) activeCharts.Add(m_positionChart);

            // With no visible chart there is nothing to align, and the requested rectangle is left
            // unchanged.
            if (activeCharts.Count == 0) return;

            int maxXPosition = 0;
            int minWidthValue = Int32.MaxValue;
            for (int i = 0; i < activeCharts.Count; i++)
            {
                Rectangle chartRect = activeCharts[i].Chart.Chart.ChartRect;
                maxXPosition = Math.Max(maxXPosition, chartRect.X);
                minWidthValue = Math.Min(minWidthValue, chartRect.Width);
            }

            CyChart fixedChart = activeCharts[0];
            // The reference chart is the first visible one. The position chart takes that role
            // instead when no sensors are checked and it is both visible and showing widgets.
            if (m_checkedSensors.Count == 0 && activeCharts.Contains(m_positionChart)
                && m_positionChart.VisibleWidgets.Count > 0)
                fixedChart = m_positionChart;
            int fixedChartIndex = activeCharts.IndexOf(fixedChart);
            for (int i = 0; i < activeCharts.Count; i++)
            {
                bool needMove = i != fixedChartIndex;
                // Every visible chart except the reference chart switches to custom legend
                // placement, so the Top and Left values set below take effect.
                activeCharts[i].Chart.Legend.CustomPosition = needMove;
                Rectangle newChartRect = new Rectangle();

                if (needMove)
                {
                    Steema.TeeChart.Chart chart = activeCharts[i].Chart.Chart;
                    // A non-reference sender that is not already at maxX with the minimum width
                    // gets maxX and the reference chart's width. Its legend moves to the plot top
                    // and to the reference legend's left edge.
                    if (sender == chart && (e.AxesChartRect.X != maxXPosition || e.AxesChartRect.Width != minWidthValue))
                    {
                        Rectangle fixedChartRect = fixedChart.Chart.Chart.ChartRect;
                        newChartRect.X = maxXPosition;
                        newChartRect.Y = e.AxesChartRect.Y;
                        newChartRect.Width = fixedChartRect.Width;
                        newChartRect.Height = e.AxesChartRect.Height;
                        e.AxesChartRect = newChartRect;

                        int newLegendTop = newChartRect.Y;
                        int newLegendLeft = fixedChart.Chart.Chart.Legend.Left;

                        // While the position chart shows its checkboxes, its legend starts 20 px
                        // below the plot top.
                        if (sender == m_positionChart.Chart.Chart && m_positionChart.CheckBoxesVisible) newLegendTop += 20;

                        if (chart.Legend.Top != newLegendTop)
                        {
                            chart.Legend.Top = newLegendTop;
                        }
                        if (chart.Legend.Left != newLegendLeft)
                        {
                            chart.Legend.Left = newLegendLeft;
                        }
                    }
                }
                else
                {
                    // On the reference chart's pass the rectangle is moved to maxX and narrowed by
                    // 20 px, whichever chart sent the event.
                    newChartRect.X = maxXPosition;
                    newChartRect.Y = e.AxesChartRect.Y;
                    newChartRect.Width = e.AxesChartRect.Width - 20;
                    newChartRect.Height = e.AxesChartRect.Height;
                    e.AxesChartRect = newChartRect;
                }
            }

            // Once the rectangle is settled, the data and position charts move their checkboxes to
            // match the new layout.
            if (sender == m_snsDataChart.Chart.Chart)
            {
                m_snsDataChart.UpdateCheckboxPosition();
            }
            else if (sender == m_positionChart.Chart.Chart)
            {
                m_positionChart.UpdateCheckboxPosition();
            }
		}

		private void Chart_CheckBoxChecked(object sender, EventArgs e)
		{
			RefreshCharts();
		}

		/// <summary>
		/// Adjust chart's X axis maximum value.
		/// </summary>
		private void UpdateChartsMaxPointsValue(int maxPoints)
		{
			// The same maxPoints becomes the X-axis maximum of all four time charts, so they cover
			// the same sample range.
			m_snsDataChart.XAxisMaximum = maxPoints;
			m_snsDataChart.XAxisMaximum = maxPoints;
			m_snsSignalChart.XAxisMaximum = maxPoints;
			m_snsStatusChart.XAxisMaximum = maxPoints;
            m_positionChart.XAxisMaximum = maxPoints;
		}

		/// <summary>
		/// Writes a dragged line's value into every widget whose Name matches. Both hysteresis line
		/// types set the single Hysteresis property. The value is then copied only between the bar
		/// chart and the signal chart; a drag on any other chart updates neither of them.
		/// </summary>
		private void ThresholdLinePositionChanged(object sender, CyThresholdChart.CyColorLineEventArgs e)
		{
            foreach (CyWidget widget in m_parameters.Widgets)
            {
				if (widget.Name == e.WidgetName)
				{
					switch (e.ThresholdType)
					{
						case CyEThresholdLineType.FingerThreshold:
							widget.Properties.FingerThreshold = e.ThresholdValue;
							break;
						case CyEThresholdLineType.NoiseThreshold:
							widget.Properties.NoiseThreshold = e.ThresholdValue;
							break;
						case CyEThresholdLineType.PlusHysteresis:
						case CyEThresholdLineType.MinusHysteresis:
							widget.Properties.Hysteresis = e.ThresholdValue;
							break;
					}

					if (e.Chart == m_barChart)
					{
						m_snsSignalChart.SetThresholdValue(e.WidgetName, e.ThresholdType, e.ThresholdValue);
					}
					else if (e.Chart == m_snsSignalChart)
					{
						m_barChart.SetThresholdValue(e.WidgetName, e.ThresholdType, e.ThresholdValue);
					}

					m_propertyGrid.Refresh();

					// Recomputed for each matching widget, so command states follow the edit at
					// once.
					UpdateGuiDirtyState();

				}
            }
		}

		/// <summary>
		/// Adds threshold lines to both the bar chart and the signal chart when an item is checked,
		/// and removes them when it is unchecked. Current values come from m_parameters and initial
		/// values from m_initialParameters, and both are passed to each Add call.
		/// </summary>
		private void m_ccbox_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			CyCheckedComboBoxItem item = m_ccbox.Items[e.Index] as CyCheckedComboBoxItem;
			CyWidget cyWidget = m_parameters.Widgets.FindWidgetByName(item.WidgetName);
			CyWidget cyWidget2 = m_initialParameters.Widgets.FindWidgetByName(item.WidgetName);
			Color color = m_ccbox.ItemsColors[item.Name];

			// ItemCheck fires before the item changes, so NewValue is the state it is about to
			// take.
			if (e.NewValue == CheckState.Checked)
			{
				int fParam;
				int hParam;
				int fParamInitial;
				int hParamInitial;

				switch (item.ThresholdType)
				{
					case CyEThresholdLineType.FingerThreshold:
						fParam = cyWidget.Properties.FingerThreshold;
						hParam = cyWidget.Properties.Hysteresis;

						fParamInitial = cyWidget2.Properties.FingerThreshold;
						hParamInitial = cyWidget2.Properties.Hysteresis;

						m_barChart.AddFingerThresholdLine(item.WidgetName, fParam, fParamInitial, color, hParam, hParamInitial);
						m_snsSignalChart.AddFingerThresholdLine(item.WidgetName, fParam, fParamInitial, color, hParam, hParamInitial);
						break;
					case CyEThresholdLineType.NoiseThreshold:
						int nParam = cyWidget.Properties.NoiseThreshold;
						int nParamInitial = cyWidget2.Properties.NoiseThreshold;

						m_barChart.AddNoiseThresholdLine(item.WidgetName, nParam, nParamInitial, color);
						m_snsSignalChart.AddNoiseThresholdLine(item.WidgetName, nParam, nParamInitial, color);
						break;
					case CyEThresholdLineType.PlusHysteresis:
					case CyEThresholdLineType.MinusHysteresis:
						fParam = cyWidget.Properties.FingerThreshold;
						hParam = cyWidget.Properties.Hysteresis;

						fParamInitial = cyWidget2.Properties.FingerThreshold;
						hParamInitial = cyWidget2.Properties.Hysteresis;

						m_barChart.AddHysteresisLines(item.WidgetName, color, hParam, hParamInitial, fParam, fParamInitial);
						m_snsSignalChart.AddHysteresisLines(item.WidgetName, color, hParam, hParamInitial, fParam, fParamInitial);
						break;
				}
			}
			else
			{
				// Plus and minus hysteresis items both remove the widget's hysteresis lines by
				// widget name. Other thresholds are removed by the item's Name.
				if (item.ThresholdType == CyEThresholdLineType.MinusHysteresis
					|| item.ThresholdType == CyEThresholdLineType.PlusHysteresis)
				{
					m_barChart.RemoveHysteresisLines(item.WidgetName);
					m_snsSignalChart.RemoveHysteresisLines(item.WidgetName);
				}
				else
				{
					m_barChart.RemoveThresholdLine(item.Name);
					m_snsSignalChart.RemoveThresholdLine(item.Name);
				}
			}
		}

		private void UpdateGuiConnected()
		{
			m_tsslBridgeStatusValue.Text = TunerResources.ConnectedStatus;
			m_tsslBridgeStatusValue.ForeColor = Color.Green;
			// Clears the status text and recomputes which commands are enabled for the connected
			// state.
			UpdateStatus(string.Empty);
			UpdateCommandsForStates();
		}

		private void UpdateGuiDisconnected()
		{
			m_tsslBridgeStatusValue.Text = TunerResources.DisconnectedStatus;
			m_tsslBridgeStatusValue.ForeColor = Color.Red;
			ResetStatusBarItems();
			UpdateCommandsForStates();
		}

		/// <summary>
		/// Updates the status.
		/// </summary>
		/// <param name="status">The status.</param>
		private void UpdateStatus(string status)
		{
			// A null status is shown as empty text.
			m_tsslStatusLabel.Text = status ?? string.Empty;
		}

		/// <summary>
		/// Return the status.
		/// </summary>
		/// <returns></returns>
		private string GetStatus()
		{
			return m_tsslStatusLabel.Text;
		}

		/// <summary>
		/// Updates the state of the graph setup. As show legend is common for all graphs 
		/// we left this setting enabled.
		/// </summary>
		private void UpdateGraphSetupState()
		{
			// In WidgetView, marks and thresholds are enabled only while the second split panel is
			// shown. In GraphView, marks and touch-signal options are disabled and thresholds are
			// enabled. SnrView leaves all of these controls as they are.
			switch (m_activeTab)
			{
				case CyEGuiTabs.WidgetView:
					bool isEnabled = !m_split_container.Panel2Collapsed;
					m_chbShowMarks.Enabled = isEnabled;
					m_panelThresholds.Enabled = isEnabled;

					m_chbDisplayTouchSignalGraph.Enabled = true;
					break;
				case CyEGuiTabs.GraphView:					
					m_chbShowMarks.Enabled = false;
					m_chbDisplayTouchSignalGraph.Enabled = false;
					m_panelThresholds.Enabled = true;
					break;
				case CyEGuiTabs.SnrView:
					break;
			}
		}

		private void UpdateSnsDataChartSensors()
		{
			// Rebuilds the data chart's sensor list from m_checkedSensors, so it must run after
			// that list changes.
			m_snsDataChart.VisibleSensors.Clear();
			foreach (var sensor in m_checkedSensors)
			{
				m_snsDataChart.VisibleSensors.Add(sensor.Name);
			}
		}

		private void UpdateSnsDataChartCheckBoxVisibility()
		{
			// Checkboxes appear only while the legend is visible and at least one sensor is
			// checked.
			m_snsDataChart.CheckBoxesVisible = m_snsDataChart.Chart.Legend.Visible && m_checkedSensors.Count > 0;
		}

        private void UpdatePositionChartWidgets()
        {
            m_positionChart.VisibleWidgets.Clear();
            foreach (CyWidget widget in m_checkedWidgets)
            {
                // Only widgets with HasPosition are plotted on the position chart.
                if (widget.HasPosition)
                {
                    m_positionChart.VisibleWidgets.Add(widget.Name);
                }
            }
        }

        private void UpdatePositionChartCheckBoxVisibility()
        {
            // Needs a visible legend and at least one checked widget with IsCsdTouchpad; Refresh
            // redraws the chart with the new setting.
            m_positionChart.CheckBoxesVisible = m_positionChart.Chart.Legend.Visible && m_checkedWidgets.Find(widget => widget.IsCsdTouchpad == true) != null;
            m_positionChart.Refresh();
		}

		/// <summary>
		/// Updates form parameters dirty flag based on current Form parameters and initial parameters
		/// </summary>
		private void UpdateParametersDirtyFlag()
		{
			// To avoid possible visual artifacts we are updating 
			// both parameters sets to be equal with merge option 
			// "Add only new devices, update value of existing devices"
			m_parametersDirty = false;
			// The flag is cleared first, so any status other than MergePending leaves the
			// parameters marked clean. A pending merge means the current widgets differ from the
			// initial ones.
			var status = CyTunerDiff.MergeTunerConfig(m_parameters.Widgets, m_initialParameters.Widgets,
				CyEMergeMode.Preview, CyEMergeStrategy.UserOnly);

			if (status == CyEMergeStatus.MergePending)
			{
					m_parametersDirty = true;
			}
		}

		/// <summary>
		/// Updates form dut parameters dirty flag based on current Form parameters and initial parameters
		/// </summary>	
		private void UpdateDutParametersDirtyFlag()
		{
			m_dutParametersDirty = false;
			// Same preview merge, this time comparing the current widgets against the parameters
			// last taken from the device.
			var status  = CyTunerDiff.MergeTunerConfig(m_parameters.Widgets, m_dutParameters.Widgets,
				CyEMergeMode.Preview, CyEMergeStrategy.UserOnly);

			if (status == CyEMergeStatus.MergePending)
			{
				m_dutParametersDirty = true;
			}
		}

		private void UpdateGuiDirtyState()
		{
			// Both flags are refreshed before UpdateCommandsForStates, so command availability is
			// computed from up-to-date values.
			UpdateParametersDirtyFlag();
			UpdateDutParametersDirtyFlag();

			UpdateCommandsForStates();
		}

		private void OnDeviceUpdated(CyDeviceEventArgs e)
		{
			// Calls from another thread re-post themselves to the UI thread and return. All four
			// parameter sets are then updated, so later comparisons between them stay consistent.
			if (InvokeRequired)
			{
				BeginInvoke((Action)(() => OnDeviceUpdated(e)));
				return;
			}
			m_parameters.OnDeviceUpdated(e);
			m_initialParameters.OnDeviceUpdated(e);
			m_chartParams.OnDeviceUpdated(e);
			m_dutParameters.OnDeviceUpdated(e);

			m_propertyGrid.Refresh();
		}

		/// <summary>
		/// Updates application options.
		/// </summary>
		/// <param name="preferences">The preferences.</param>
		private void UpdateOptionsPreferences(CyOptionsPreferences preferences)
		{
			// The four time charts and the SNR view share the same series thickness. The SNR view
			// also gets the noise and signal counts, the noise method and the SNR pass value.
			m_snsDataChart.SeriesThickness = preferences.Graph.SeriesThickness;
			m_snsSignalChart.SeriesThickness = preferences.Graph.SeriesThickness;
			m_snsStatusChart.SeriesThickness = preferences.Graph.SeriesThickness;
			m_positionChart.SeriesThickness = preferences.Graph.SeriesThickness;

			m_snrView.UpdateSeriesThickness(preferences.Graph.SeriesThickness);
			m_snrView.UpdateNoiseCount(preferences.Snr.NoiseCount);
			m_snrView.UpdateSignalCount(preferences.Snr.SignalCount);
			m_snrView.UpdateNoiseMethod(preferences.Snr.NoiseMethod);
			m_snrView.UpdateSnrPass(preferences.Snr.SnrPass);			
		}

		private void ToggleSyncModeAvailability(bool isAvailable)
		{
			// Re-posts itself to the UI thread, since it can be called from another thread.
			if (InvokeRequired)
			{
				BeginInvoke((Action)(() => ToggleSyncModeAvailability(isAvailable)));
				return;
			}

			if (isAvailable)
			{
				m_chbSyncRead.Enabled = true;
			}
			else
			{
				// Disabling sync read also unchecks it, so a disabled option is never left
				// selected, and a later save stores SyncedRead as false.
				m_chbSyncRead.Checked = false;
				m_chbSyncRead.Enabled = false;
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// Disposes the designer's component container only when called from Dispose() and not
			// from a finalizer.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
