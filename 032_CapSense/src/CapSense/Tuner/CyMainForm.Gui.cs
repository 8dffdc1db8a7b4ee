using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CapSense.Tuner.Controls.Charts;
using CapSense.Tuner.Preferences;
using CapSense.Tuner.Utils.DataStructures;
using Steema.TeeChart;

namespace CapSense.Tuner
{
    /// <summary>
    /// The form's state updates its other parts call (written from those calls): status bar,
    /// connected/disconnected state, dirty state, graph setup and the chart handlers.
    /// </summary>
    public partial class CyMainForm
    {
        /// <summary>Left edge of the plot area shared by the stacked graph-view charts.</summary>
        private const int CHART_AXES_LEFT = 60;

        private void UpdateStatus(string status)
        {
            m_tsslStatusLabel.Text = status ?? String.Empty;
        }

        private string GetStatus()
        {
            return m_tsslStatusLabel.Text;
        }

        private void UpdateGuiConnected()
        {
            m_tsslBridgeStatusValue.Text = TunerResources.ConnectedStatus;
            m_cbSelectPort.Enabled = false;
            m_snrView.UpdateConnectedState(true);
            UpdateCommandsForStates();
        }

        private void UpdateGuiDisconnected()
        {
            m_tsslBridgeStatusValue.Text = TunerResources.DisconnectedStatus;
            m_cbSelectPort.Enabled = true;
            m_snrView.UpdateConnectedState(false);
            UpdateCommandsForStates();
        }

        /// <summary>The read mode can be changed only while no data is read.</summary>
        private void ToggleSyncModeAvailability(bool available)
        {
            m_gbReadMode.Enabled = available;
        }

        /// <summary>The graph setup applies to the Graph View only.</summary>
        private void UpdateGraphSetupState()
        {
            m_pnlGraphSettings.Enabled = m_activeTab == CapSense.Tuner.Utils.DataStructures.CyEGuiTabs.GraphView;
        }

        private void UpdateChartsMaxPointsValue(int count)
        {
            foreach (CyChart chart in new CyChart[] { m_snsDataChart, m_snsSignalChart, m_snsStatusChart, m_positionChart })
            {
                chart.XAxisMaximum = count;
            }
            if (m_numSamples.Value != count)
            {
                m_numSamples.Value = count;
            }
        }

        /// <summary>Compares the edited, device and project parameters and updates the commands.</summary>
        private void UpdateGuiDirtyState()
        {
            m_tuner.UpdateParametersDirtyFlag();
            m_tuner.UpdateDutParametersDirtyFlag();
            m_parametersDirty = m_tuner.ParametersDirty;
            m_dutParametersDirty = m_tuner.DutParametersDirty;
            UpdateCommandsForStates();
        }

        private void UpdateOptionsPreferences(CyOptionsPreferences options)
        {
            foreach (CyChart chart in new CyChart[] { m_barChart, m_snsDataChart, m_snsSignalChart, m_snsStatusChart, m_positionChart })
            {
                chart.SeriesThickness = options.Graph.SeriesThickness;
            }
            m_snrView.UpdateNoiseCount(options.Snr.NoiseCount);
            m_snrView.UpdateSignalCount(options.Snr.SignalCount);
            ApplyLogOptions(options.Logging);
        }

        /// <summary>A threshold line was dragged: the widget's threshold changed in the parameters.</summary>
        private void ThresholdLinePositionChanged(object sender, CyColorLineEventArgs e)
        {
            m_barChart.UpdateLinePositions(e.WidgetName);
            m_snsSignalChart.UpdateLinePositions(e.WidgetName);
            m_propertyGrid.Refresh();
            UpdateGuiDirtyState();
        }

        /// <summary>The stacked charts share one left edge, so their time axes line up.</summary>
        private void Chart_GetAxesChartRect(object sender, GetAxesChartRectEventArgs e)
        {
            Rectangle rect = e.AxesChartRect;
            e.AxesChartRect = Rectangle.FromLTRB(Math.Max(rect.Left, CHART_AXES_LEFT), rect.Top, rect.Right, rect.Bottom);
        }

        /// <summary>A chart's series check box was clicked: the series shown follow it.</summary>
        private void Chart_CheckBoxChecked(object sender, EventArgs e)
        {
            if (sender == m_snsDataChart)
            {
                UpdateSnsDataChartSensors();
            }
            else if (sender == m_positionChart)
            {
                UpdatePositionChartWidgets();
            }
            InvalidateCharts();
        }

        private void m_tuner_DeviceUpdated(object sender, EventArgs e)
        {
            m_propertyGrid.Refresh();
            UpdateGuiDirtyState();
        }

        /// <summary>The raw count and baseline series shown are those of the checked sensors.</summary>
        private void UpdateSnsDataChartSensors()
        {
            m_snsDataChart.VisibleSensors = m_checkedSensors.Select(s => s.Name).ToList();
            foreach (CySensor sensor in m_checkedSensors)
            {
                m_snsDataChart.UpdateRawCountsSeriesVisibility(sensor.Name);
                m_snsDataChart.UpdateBaselineSeriesVisibility(sensor.Name);
            }
        }

        private void UpdateSnsDataChartCheckBoxVisibility()
        {
            m_snsDataChart.CheckBoxesVisible = m_checkedSensors.Count > 0;
        }

        /// <summary>The position series shown are those of the checked widgets.</summary>
        private void UpdatePositionChartWidgets()
        {
            m_positionChart.VisibleWidgets = m_checkedWidgets.Select(w => w.Name).ToList();
            foreach (CyWidget widget in m_checkedWidgets)
            {
                m_positionChart.UpdateXPosSeriesVisibility(widget.Name);
                m_positionChart.UpdateYPosSeriesVisibility(widget.Name);
                m_positionChart.UpdateZPosSeriesVisibility(widget.Name);
            }
        }

        /// <summary>X and Y show for any checked widget with a position; Z for touchpads only.</summary>
        private void UpdatePositionChartCheckBoxVisibility()
        {
            bool any = m_checkedWidgets.Any(w => w.Type != CyEWidgetType.Button && w.Type != CyEWidgetType.Proximity &&
                                                 w.Type != CyEWidgetType.MatrixButtons);
            m_positionChart.XCheckboxVisible = any;
            m_positionChart.YCheckboxVisible = m_checkedWidgets.Any(w => w.Type == CyEWidgetType.Touchpad);
            m_positionChart.ZCheckboxVisible = m_checkedWidgets.Any(w => w.Type == CyEWidgetType.Touchpad);
        }

        /// <summary>A threshold item of the combo box was (un)checked: its line is shown or hidden.</summary>
        private void m_ccbox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            var item = m_ccbox.Items[e.Index] as CyCheckedComboBoxItem;
            if (item == null)
            {
                return;
            }
            foreach (CyThresholdChart chart in new CyThresholdChart[] { m_barChart, m_snsSignalChart })
            {
                if (e.NewValue == CheckState.Checked)
                {
                    Color color;
                    if (!m_ccbox.ItemsColors.TryGetValue(item.Name, out color))
                    {
                        color = Color.Black;
                    }
                    chart.ActivateLine(item.WidgetName, item.ThresholdType, color);
                }
                else
                {
                    chart.DeactivateLine(item.WidgetName, item.ThresholdType);
                }
            }
            InvalidateCharts();
        }
    }
}
