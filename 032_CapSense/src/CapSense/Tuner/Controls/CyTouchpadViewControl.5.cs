/*
 * Turns incoming heatmap packets into per-sensor values for a touchpad chart and handles this
 * control's settings, widget selection, flip, zoom and clear events. ProcessHeatmapPackets takes
 * raw, difference or baseline counts from each packet and passes them to UpdateStatistics.
 * UpdateStatistics keeps a sliding window of samples and derives min hold, max hold, max minus min
 * and average, and ProcessHeatmapPackets then copies the chosen series into the heatmap series.
 * The statistics fields persist across calls. ResetStatistics sets them to null when the data
 * type, value type, heatmap visibility or a valid color range changes, or when the clear button is
 * used, so the next packet starts a new window. Widget selection handlers rebuild the chart. Flip
 * handlers change the selected widget's flags, rebuild axes and heatmap, and raise
 * PropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Steema.TeeChart;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;
using CapSense.Tuner.Preferences;
using CapSense.Tuner.Utils;
using CapSense.Tuner.Utils.DataStructures;

namespace CapSense.Tuner.Controls
{
    public partial class CyTouchpadViewControl : UserControl
    {
        #region Handle heatmap data

        /// <summary>
        /// Handles one batch of packets. It stores them in the history, updates the statistics once
        /// per packet in arrival order, and then writes the series picked by
        /// DisplaySettings.ValueType into the heatmap's Y values. Nothing happens when the batch is
        /// null or empty, when the first packet has no raw counts, or when the heatmap is hidden.
        /// </summary>
        private void ProcessHeatmapPackets(List<CyChartSensorPacketArray> heatMapPackets)
        {
            if (null != heatMapPackets && heatMapPackets.Any() &&
                heatMapPackets[0].Raw.Any() &&
                DisplaySettings.ShowHeatMap)
            {
                // The history keeps only the newest NumberOfSamples packets. For example, with a
                // limit of 100, a history of 98 and a batch of 5, the count reaches 103 and the
                // three oldest packets are removed from the front.
                m_heatmapHistory.AddRange(heatMapPackets);
                if (m_heatmapHistory.Count > DisplaySettings.NumberOfSamples)
                {
                    m_heatmapHistory.RemoveRange(0, m_heatmapHistory.Count - DisplaySettings.NumberOfSamples);
                }

                List<int> values = null;
                // Min hold, max hold and max minus min are recomputed from the whole sample window
                // on every batch. Their lists are therefore emptied first, so UpdateStatistics
                // re-seeds them from the window's first row. The average list is not cleared,
                // because it is overwritten index by index.
                if (DisplaySettings.ValueType != CyETouchpadValueType.AVERAGE &&
                    DisplaySettings.ValueType != CyETouchpadValueType.CURRENT)
                {
                    //Clear data for statistics(minHold, maxHold, Max-Min)
                    m_sensorValuesMax = new List<int>();
                    m_sensorValuesMin = new List<int>();
                    m_sensorValuesMaxMin = new List<int>();
                }

                // After this loop, values holds only the last packet's converted counts. The
                // CURRENT mode displays those counts.
                for (int i = 0; i < heatMapPackets.Count; i++)
                {
                    var heatMapPacket = heatMapPackets[i];
                    switch (DisplaySettings.DataType)
                    {
                        case CyETouchpadDataType.RAW_COUNT:
                            // Missing readings become 0 so that every list keeps the packet's
                            // length and sensor order.
                            values = ConvertNullableToList(heatMapPacket.Raw);
                            break;
                        case CyETouchpadDataType.DIFF_COUNT:
                            values = ConvertNullableToList(heatMapPacket.Diff);
                            break;
                        case CyETouchpadDataType.BASELINE:
                            values = ConvertNullableToList(heatMapPacket.Bsln);
                            break;
                        default:
                            // Any data type other than raw, difference or baseline stops
                            // processing with an exception before any statistics change.
                            throw new ArgumentOutOfRangeException("data type");
                    }
                    // Save Statistics
                    UpdateStatistics(values, ref m_sensorValuesMin, ref m_sensorValuesMax, ref m_sensorValuesAve, ref m_sensorValuesMaxMin, ref m_sensorValuesAveSamp);
                }

                // Show All, Max-Min values instead of selected (rest are show last samples)
                List<int> newDataSetHeatMap = null;
                // CURRENT shows the last packet as it is. The other modes show the statistic lists
                // that UpdateStatistics filled through its ref parameters.
                switch (DisplaySettings.ValueType)
                {
                    case CyETouchpadValueType.CURRENT:
                        newDataSetHeatMap = values;
                        break;
                    case CyETouchpadValueType.MAX_HOLD:
                        newDataSetHeatMap = m_sensorValuesMax;
                        break;
                    case CyETouchpadValueType.MIN_HOLD:
                        newDataSetHeatMap = m_sensorValuesMin;
                        break;
                    case CyETouchpadValueType.MAX_MIN:
                        newDataSetHeatMap = m_sensorValuesMaxMin;
                        break;
                    case CyETouchpadValueType.AVERAGE:
                        newDataSetHeatMap = m_sensorValuesAve;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                // The chosen list can be null, for example after ResetStatistics when the selected
                // packet field was null and UpdateStatistics returned early. In that case the
                // heatmap keeps its previous values.
                if (null == newDataSetHeatMap)
                    return;

                // Heatmap cells exist only for a selected CSX touchpad, so without one there is
                // nothing to write into.
                if (null == SelectedCsxWidget || !m_hasCsxTouchpads)
                    return;

                //Assign values to the heatmap
                for (int i = 0; i < newDataSetHeatMap.Count; i++)
                {
                    // Values are copied by position. Writing stops at the first index beyond the
                    // series size, so cells already written keep the new values and the rest of
                    // the list is dropped.
                    if (i < m_heatMapSeries.YValues.Count)
                        m_heatMapSeries.YValues[i] = newDataSetHeatMap[i];
                    else
                    {
                        //If the size of the collection dont matched do nothing
                        //In some cases (all CSD + heat map widgets) the heat map is showing also
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Adds one sample row to the window and, for each sensor index, recomputes only the
        /// statistic that the current ValueType needs. The ref parameters let this method replace
        /// fields that ResetStatistics set to null, so the caller's fields point at the new lists.
        /// Empty or null input returns without changes.
        /// </summary>
        private void UpdateStatistics(List<int> newDataSet, ref List<int> statsDataSetMin, ref List<int> statsDataSetMax, ref List<int> statsDataSetAve, ref List<int> statsDataSetMaxMin, ref List<List<int>> sensorValuesAveSamp)
        {
            if (null == newDataSet || newDataSet.Count == 0)
                return;

            // Init sensor values CollecitonList
            if (null == statsDataSetMin) statsDataSetMin = new List<int>();
            // Lists are created lazily, so the first sample after a reset rebuilds every statistic
            // from scratch.
            if (null == statsDataSetMax) statsDataSetMax = new List<int>();
            if (null == statsDataSetMaxMin) statsDataSetMaxMin = new List<int>();
            if (null == statsDataSetAve) statsDataSetAve = new List<int>();
            if (null == sensorValuesAveSamp) sensorValuesAveSamp = new List<List<int>>();

            // Step 1: Add a new entry and if it needs, remove the oldest entry.
            if(DisplaySettings.ValueType != CyETouchpadValueType.CURRENT)
            {
                // The window holds at most NumberOfSamples rows, and the oldest row is dropped
                // before the new one is added. The row is stored by reference, not copied. In
                // CURRENT mode the window does not grow, because only the last packet is
                // displayed.
                if (DisplaySettings.NumberOfSamples > 0 && sensorValuesAveSamp.Count == DisplaySettings.NumberOfSamples)
                    sensorValuesAveSamp.RemoveAt(0);
                sensorValuesAveSamp.Add(newDataSet);
            }

            // Step 2: Calculate MinHold, MaxHold, and Max-Min
            for (int curr = 0; curr < newDataSet.Count; curr++)
            {
                // A hold that is not computed for the current mode stays 0 here. The max minus min
                // result below then uses 0 in its place.
                int minHoldValue = 0;
                int maxHoldValue = 0;
                if (DisplaySettings.ValueType == CyETouchpadValueType.MIN_HOLD || DisplaySettings.ValueType == CyETouchpadValueType.MAX_MIN)
                {
                    // Scans every window row for this sensor. With values 5, 3 and 7, the first
                    // row adds 5, the second lowers it to 3, and the third keeps 3, so
                    // minHoldValue ends as the window minimum, 3. The list grows by one entry per
                    // index because curr rises in order.
                    for (int row = 0; row < sensorValuesAveSamp.Count; row++)
                    {
                        if (statsDataSetMin.Count < curr + 1)
                        {
                            // Init MinHold(If the collection havn't )
                            statsDataSetMin.Add(sensorValuesAveSamp[row][curr]);
                            minHoldValue = sensorValuesAveSamp[row][curr];
                        }
                        else if (statsDataSetMin[curr] > sensorValuesAveSamp[row][curr])
                        {
                            // Compare MinHold and current value
                            statsDataSetMin[curr] = sensorValuesAveSamp[row][curr];
                            minHoldValue = sensorValuesAveSamp[row][curr];
                        }
                        else
                        {
                            // Else, return current MinHold
                            minHoldValue = statsDataSetMin[curr];
                        }
                    }
                }

                if (DisplaySettings.ValueType == CyETouchpadValueType.MAX_HOLD || DisplaySettings.ValueType == CyETouchpadValueType.MAX_MIN)
                {
                    // This is the same scan as the min hold, with the comparison reversed. With
                    // values 5, 3 and 7 it ends at 7.
                    for (int row = 0; row < sensorValuesAveSamp.Count; row++)
                    {
                        if (statsDataSetMax.Count < curr + 1)
                        {
                            // Init MaxHold(If the collection havn't )
                            statsDataSetMax.Add(sensorValuesAveSamp[row][curr]);
                            maxHoldValue = sensorValuesAveSamp[row][curr];
                        }
                        else if (statsDataSetMax[curr] < sensorValuesAveSamp[row][curr])
                        {
                            // Compare MaxHold and current value
                            statsDataSetMax[curr] = sensorValuesAveSamp[row][curr];
                            maxHoldValue = sensorValuesAveSamp[row][curr];
                        }
                        else
                        {
                            // Else, return current MaxHold
                            maxHoldValue = statsDataSetMax[curr];
                        }
                    }
                }

                // The difference is stored in every mode, but it is meaningful only in MAX_MIN,
                // where both holds were computed. With the example rows it gives 7 - 3 = 4.
                if (statsDataSetMaxMin.Count < curr + 1)
                {
                    // Init Max-Min
                    statsDataSetMaxMin.Add(maxHoldValue - minHoldValue);
                }
                else
                {
                    // Calculate Max-Min
                    statsDataSetMaxMin[curr] = maxHoldValue - minHoldValue;
                }

                // The average uses integer division, which truncates toward zero. For example, 10,
                // 11 and 13 sum to 34, and 34 / 3 gives 11. The window is never empty here,
                // because in AVERAGE mode a row was just added.
                if (DisplaySettings.ValueType == CyETouchpadValueType.AVERAGE)
                {
                    int sum = 0;
                    for (int row = 0; row < sensorValuesAveSamp.Count; row++)
                    {
                        sum += sensorValuesAveSamp[row][curr];
                    }

                    if (statsDataSetAve.Count < curr + 1)
                    {
                        // Init Average(If the collection havn't )
                        statsDataSetAve.Add(sum / sensorValuesAveSamp.Count);
                    }
                    else
                    {
                        // Calculate Average
                        statsDataSetAve[curr] = sum / sensorValuesAveSamp.Count;
                    }
                }
            }
        }

        /// <summary>
        /// Drops all statistics and the sample window. UpdateStatistics recreates them on the next
        /// packet, so the displayed statistic restarts from a single sample.
        /// </summary>
        public void ResetStatistics()
        {
            m_sensorValuesMin = null;
            m_sensorValuesMax = null;
            m_sensorValuesAve = null;
            m_sensorValuesMaxMin = null;
            m_sensorValuesAveSamp = null;
        }

        /// <summary>
        /// Maps a touch point into chart coordinates for the selected CSX widget. The axes are
        /// swapped first, then each axis is mirrored against the CSX counts, and finally both
        /// values are shifted by one. For example, (2, 5) with FlippedXY and FlippedX and an
        /// XCsxCount of 8 becomes (5, 2), then (3, 2), then (4, 3). PointF is a value type, so the
        /// caller's point is not changed.
        /// </summary>
        public PointF ApplyTransform(PointF point)
        {
            if (SelectedCsxWidget.FlippedXY)
            {
                float tmp = point.X;
                point.X = point.Y;
                point.Y = tmp;
            }
            if (SelectedCsxWidget.FlippedX)
            {
                point.X = XCsxCount - point.X;
            }
            if (SelectedCsxWidget.FlippedY)
            {
                point.Y = YCsxCount - point.Y;
            }

            point.X += 1;
            point.Y += 1;

            return point;
        }

        /// <summary>
        /// For example, id 3 at (10, 20) gives "ID_3 (10; 20)".
        /// </summary>
        public string GetTouchPointLabel(int id, int xCoord, int yCoord)
        {
            return string.Format("ID_{0} ({1}; {2})", id, xCoord, yCoord);
        }
        #endregion

        #region Utils
        /// <summary>
        /// Returns null for null input. Otherwise it returns a new list of the same length and
        /// order, with each missing entry replaced by 0 through GetValue.
        /// </summary>
        public List<int> ConvertNullableToList(List<int?> inputList)
        {
            if (null == inputList)
                return null;

            List<int> list = new List<int>(inputList.Count);
            for (int i = 0; i < inputList.Count; i++)
            {
                list.Add(GetValue(inputList[i]));
            }

            return list;
        }

        /// <summary>
        /// Missing readings count as 0 so that statistics and heatmap cells always have a number.
        /// </summary>
        public int GetValue(int? value)
        {
            if (!value.HasValue)
                return 0;
            return value.Value;
        }

        #endregion

        #region Gesture Monitor events
        /// <summary>
        /// Both preference calls pass straight through to the embedded gesture monitor.
        /// </summary>
        public CyGestureMonitorPreferences GetPreferences()
        {
            return m_gestureMonitor.GetPreferences();
        }

        public void SetPreferences(CyGestureMonitorPreferences preferences)
        {
            m_gestureMonitor.SetPreferences(preferences);
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Empties every touch trace, touch table and heatmap, and then drops the statistics so the
        /// next packet starts a new window.
        /// </summary>
        public void m_btnClear_Click(object sender, EventArgs e)
        {
            ClearTouchSeries();
            ClearTouchTrackingCollections();
            ClearHeatmapSeries();
            ClearCsxTouches();
            ClearCSDTouches();
            ResetStatistics();
        }

        private void m_chart_SizeChanged(object sender, EventArgs e)
        {
            SetChartAspectRatio();
        }

        /// <summary>
        /// Existing touch traces are cleared because they were drawn under the previous display
        /// mode. The check skips this before the series exists.
        /// </summary>
        private void m_cmbbDisplayMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            DisplaySettings.DisplayMode = (CyETouchpadDisplayMode)m_cmbbDisplayMode.SelectedItem;

            if (null != m_touchLineSeries)
            {
                ClearTouchSeries();
            }
        }

        private void m_cmbbDisplayMode_Format(object sender, ListControlConvertEventArgs e)
        {
            e.Value = CyTunerFormat.DisplayModeFormat((CyETouchpadDisplayMode)e.ListItem);
        }

        /// <summary>
        /// The statistics are reset because the window would otherwise mix counts of the old and
        /// new data types.
        /// </summary>
        private void m_cmbbDataType_SelectedIndexChanged(object sender, EventArgs e)
        {
            DisplaySettings.DataType = (CyETouchpadDataType)m_cmbbDataType.SelectedItem;
            ResetStatistics();

            if (null != m_touchLineSeries)
            {
                ClearTouchSeries();
            }
        }

        private void m_cmbbDataType_Format(object sender, ListControlConvertEventArgs e)
        {
            e.Value = CyTunerFormat.DataTypeFormat((CyETouchpadDataType)e.ListItem);
        }

        /// <summary>
        /// The statistics are reset because each mode fills different lists, and in CURRENT mode
        /// the window is not filled at all.
        /// </summary>
        private void m_cmbbValueType_SelectedIndexChanged(object sender, EventArgs e)
        {
            DisplaySettings.ValueType = (CyETouchpadValueType)m_cmbbValueType.SelectedItem;
            ResetStatistics();
        }

        private void m_cmbbValueType_Format(object sender, ListControlConvertEventArgs e)
        {
            e.Value = CyTunerFormat.ValueTypeFormat((CyETouchpadValueType)e.ListItem);
        }

        /// <summary>
        /// This selector is ignored in the widget-view variant of the control. Otherwise every
        /// touch and heatmap display is cleared so that only positions in the new format are shown.
        /// </summary>
        private void m_cmbbTouchPositionDisplaying_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_isWidgetViewControl)
                return;

            // The selected index is cast directly to the enum, so the list's item order must match
            // the enum's numeric values.
            DisplaySettings.TouchpadPositionDisplaying = (CyETouchPositionDisplaying)m_cmbbTouchPositionDisplaying.SelectedIndex;
            ClearTouchSeries();
            ClearHeatmapSeries();
            m_csdPosPacket = null;
            ClearCsxTouches();
            ClearCSDTouches();
        }

        private void m_cmbbTouchPositionDisplaying_Format(object sender, ListControlConvertEventArgs e)
        {
            e.Value = CyTunerFormat.TouchPositionDisplayingFormat((CyETouchPositionDisplaying)e.ListItem);
        }

        /// <summary>
        /// Only a whole number inside NUMBER_OF_SAMPLES_RANGE is applied. Existing touch points are
        /// cleared before the new limit is stored. Invalid text leaves the previous setting in
        /// place and shows the range as an error.
        /// </summary>
        private void m_txtbNumberOfSamples_TextChanged(object sender, EventArgs e)
        {
            int samples;
            string errorMessage = string.Empty;
            var samplesRange = CyTunerConst.NUMBER_OF_SAMPLES_RANGE;
            if (Int32.TryParse(m_txtbNumberOfSamples.Text, out samples) && samplesRange.CheckRange(samples))
            {
                ClearAllTouchPoints();
                DisplaySettings.NumberOfSamples = samples;
            }
            else
                errorMessage = string.Format(TunerResources.NumberOfSamplesValueErrorFmt, samplesRange.Min, samplesRange.Max);

            // An empty message clears any error that an earlier invalid entry showed.
            m_errorProvider.SetError(m_txtbNumberOfSamples, errorMessage);
        }

        /// <summary>
        /// Keeps the setting, the series visibility and the heatmap settings group in step with the
        /// checkbox, and restarts the statistics.
        /// </summary>
        private void m_chbShowHeatMap_CheckedChanged(object sender, EventArgs e)
        {
            DisplaySettings.ShowHeatMap = m_chbShowHeatMapSignal.Checked;
            m_heatMapSeries.Visible = DisplaySettings.ShowHeatMap;
            m_gbHeatMapSettings.Enabled = m_chbShowHeatMapSignal.Checked;
            ResetStatistics();
        }

        private void m_chbMulticolor_CheckedChanged(object sender, EventArgs e)
        {
            DisplaySettings.Multicolor = m_chbMulticolor.Checked;
            UpdateHeatmapPalette();
        }

        /// <summary>
        /// Accepts a new minimum only if it lies in HEATMAP_COLOR_RANGE and is below the maximum.
        /// The maximum used is the pending m_tempMaxValue when one is set, and the stored maximum
        /// otherwise.
        /// </summary>
        private void m_numColorRangeMin_ValueChanged(object sender, EventArgs e)
        {
            decimal minRangeValue;
            string errorMessage = string.Empty;
            var colorRange = CyTunerConst.HEATMAP_COLOR_RANGE;
            // Convert.ToInt32 rounds a fractional control value to the nearest integer, with
            // halves going to the even neighbour, before the check.
            minRangeValue = Convert.ToInt32(m_numColorRangeMin.Value);
            if (colorRange.CheckRange(minRangeValue) && ((minRangeValue < DisplaySettings.ColorRangeMaxValue && !m_tempMaxValue.HasValue) || (m_tempMaxValue.HasValue && minRangeValue < m_tempMaxValue)))
            {
                // The minimum setting is stored only when a CSX touchpad is selected. The pending
                // maximum below is applied in either case.
                if (null != SelectedCsxWidget && m_hasCsxTouchpads)
                    DisplaySettings.ColorRangeMinValue = Convert.ToInt32(m_numColorRangeMin.Value);

                if (m_tempMaxValue.HasValue)
                {
                    // Assigning the max control's Value can raise its ValueChanged handler, and
                    // that handler runs before the pending values are cleared below.
                    m_numColorRangeMax.Value = m_tempMaxValue.Value;
                    DisplaySettings.ColorRangeMaxValue = (int)m_tempMaxValue.Value;
                }

                UpdateHeatmapPalette();
                ResetStatistics();

                m_tempMinValue = null;
                m_tempMaxValue = null;
            }
            else
                errorMessage = TunerResources.ColorRangeErrorMsgFormat;

            // The error is set on both controls because a bad pair involves both ends. On success
            // the empty message clears both.
            m_errorProvider.SetError(m_numColorRangeMin, errorMessage);
            m_errorProvider.SetError(m_numColorRangeMax, errorMessage);
        }

        /// <summary>
        /// This mirrors the minimum handler. The new maximum must lie in range and be above the
        /// pending m_tempMinValue, or above the stored minimum when nothing is pending. Unlike the
        /// minimum, it is stored whether or not a CSX widget is selected.
        /// </summary>
        private void m_numColorRangeMax_ValueChanged(object sender, EventArgs e)
        {
            decimal maxRangeValue;
            string errorMessage = string.Empty;
            var colorRange = CyTunerConst.HEATMAP_COLOR_RANGE;
            maxRangeValue = Convert.ToInt32(m_numColorRangeMax.Value);
            if (colorRange.CheckRange(maxRangeValue) && ((!m_tempMinValue.HasValue && maxRangeValue > DisplaySettings.ColorRangeMinValue) || (m_tempMinValue.HasValue && maxRangeValue > m_tempMinValue.Value)))
            {
                DisplaySettings.ColorRangeMaxValue = Convert.ToInt32(m_numColorRangeMax.Value);
                if (m_tempMinValue.HasValue)
                {
                    m_numColorRangeMin.Value = m_tempMinValue.Value;
                    DisplaySettings.ColorRangeMinValue = (int)m_tempMinValue.Value;
                }

                UpdateHeatmapPalette();
                ResetStatistics();

                m_tempMinValue = null;
                m_tempMaxValue = null;
            }
            else
                errorMessage = TunerResources.ColorRangeErrorMsgFormat;

            m_errorProvider.SetError(m_numColorRangeMin, errorMessage);
            m_errorProvider.SetError(m_numColorRangeMax, errorMessage);
        }

        //Checkboxes events handlers
        private void m_chbFlipXCSD_CheckedChanged(object sender, EventArgs e)
        {
            // The handler acts only when the checkbox differs from the widget's flag.
            // RefreshFlipCheckboxes setting a matching value therefore causes no rebuild. The axes
            // are rebuilt before the heatmap cells and the chart size that depend on them.
            if (SelectedCsdWidget != null)
            {
                if (SelectedCsdWidget.FlippedX != m_chbFlipXCSD.Checked)
                {
                    SelectedCsdWidget.FlippedX = m_chbFlipXCSD.Checked;
                    UpdateAxis();
                    InitHeatmapSeries();
                    SetChartAspectRatio();
                    NotifyPropertyChanged("FlippedX");
                }
            }
        }

        private void m_chbFlipYCSD_CheckedChanged(object sender, EventArgs e)
        {
            if (SelectedCsdWidget != null)
            {
                if (SelectedCsdWidget.FlippedY != m_chbFlipYCSD.Checked)
                {
                    SelectedCsdWidget.FlippedY = m_chbFlipYCSD.Checked;
                    UpdateAxis();
                    InitHeatmapSeries();
                    SetChartAspectRatio();
                    NotifyPropertyChanged("FlippedY");
                }
            }
        }

        private void m_chbFlipXYCSD_CheckedChanged(object sender, EventArgs e)
        {
            if (SelectedCsdWidget != null)
            {
                if (SelectedCsdWidget.FlippedXY != m_chbFlipXYCSD.Checked)
                {
                    SelectedCsdWidget.FlippedXY = m_chbFlipXYCSD.Checked;
                    UpdateAxis();
                    InitHeatmapSeries();
                    SetChartAspectRatio();
                    NotifyPropertyChanged("FlippedXY");
                }
            }
        }

        /// <summary>
        /// CSX flips also drop existing touch traces first, because those points were placed under
        /// the previous orientation.
        /// </summary>
        private void m_chbFlipXCSX_CheckedChanged(object sender, EventArgs e)
        {
            if (SelectedCsxWidget != null)
            {
                if (SelectedCsxWidget.FlippedX != m_chbFlipXCSX.Checked)
                {
                    SelectedCsxWidget.FlippedX = m_chbFlipXCSX.Checked;
                    ClearTouchSeries();
                    UpdateAxis();
                    InitHeatmapSeries();
                    SetChartAspectRatio();
                    NotifyPropertyChanged("FlippedX");
                }
            }
        }

        private void m_chbFlipYCSX_CheckedChanged(object sender, EventArgs e)
        {
            if (SelectedCsxWidget != null)
            {
                if (SelectedCsxWidget.FlippedY != m_chbFlipYCSX.Checked)
                {
                    SelectedCsxWidget.FlippedY = m_chbFlipYCSX.Checked;
                    ClearTouchSeries();
                    UpdateAxis();
                    InitHeatmapSeries();
                    SetChartAspectRatio();
                    NotifyPropertyChanged("FlippedY");
                }
            }
        }

        /// <summary>
        /// Swapping X and Y changes the chart's shape, so this is the one flip that also re-centres
        /// the chart.
        /// </summary>
        private void m_chbFlipXYCSX_CheckedChanged(object sender, EventArgs e)
        {
            if (SelectedCsxWidget != null)
            {
                if (SelectedCsxWidget.FlippedXY != m_chbFlipXYCSX.Checked)
                {
                    SelectedCsxWidget.FlippedXY = m_chbFlipXYCSX.Checked;
                    ClearTouchSeries();
                    UpdateAxis();
                    InitHeatmapSeries();
                    SetChartAspectRatio();
                    LocateChartInTheMiddle();
                    NotifyPropertyChanged("FlippedXY");
                }
            }
        }

        /// <summary>
        /// Only CSD and CSX have checkboxes. Any other mode changes nothing.
        /// </summary>
        public void RefreshFlipCheckboxes(CyESensingMode mode)
        {
            if (mode == CyESensingMode.CSD)
                RefreshFlipCheckboxes(SelectedCsdWidget, mode);
            else if (mode == CyESensingMode.CSX)
                RefreshFlipCheckboxes(SelectedCsxWidget, mode);
        }

        /// <summary>
        /// Shows the widget's flip flags, or unchecks all three when no widget or None is selected.
        /// Setting Checked can raise the flip handlers, but those do nothing when the value already
        /// matches the widget's flag or when no widget is selected.
        /// </summary>
        public void RefreshFlipCheckboxes(CyWidget widget, CyESensingMode mode)
        {
            if (mode == CyESensingMode.CSD)
            {
                if (widget != null && widget.Name != CyTunerConst.NONE)
                {
                    m_chbFlipXCSD.Checked = widget.FlippedX;
                    m_chbFlipYCSD.Checked = widget.FlippedY;
                    m_chbFlipXYCSD.Checked = widget.FlippedXY;
                }
                else//None is chosen
                {
                    m_chbFlipXCSD.Checked = false;
                    m_chbFlipYCSD.Checked = false;
                    m_chbFlipXYCSD.Checked = false;
                }
            }
            else if (mode == CyESensingMode.CSX)
            {
                if (widget != null && widget.Name != CyTunerConst.NONE)
                {
                    m_chbFlipXCSX.Checked = widget.FlippedX;
                    m_chbFlipYCSX.Checked = widget.FlippedY;
                    m_chbFlipXYCSX.Checked = widget.FlippedXY;
                }
                else//None is chosen
                {
                    m_chbFlipXCSX.Checked = false;
                    m_chbFlipYCSX.Checked = false;
                    m_chbFlipXYCSX.Checked = false;
                }
            }
        }

        public void SetCSXFlipCheckboxesState(bool enabled)
        {
            m_chbFlipXCSX.Enabled = enabled;
            m_chbFlipYCSX.Enabled = enabled;
            m_chbFlipXYCSX.Enabled = enabled;
        }

        public void SetCSDFlipCheckboxesState(bool enabled)
        {
            m_chbFlipXCSD.Enabled = enabled;
            m_chbFlipYCSD.Enabled = enabled;
            m_chbFlipXYCSD.Enabled = enabled;
        }

        /// <summary>
        /// The selected entry's text is used as the widget name, and None is one of the entries.
        /// </summary>
        private void m_cmbbxCsdWidgets_SelectedIndexChanged(object sender, EventArgs e)
        {
            var widgetName = m_cmbbxCsdWidgets.SelectedItem.ToString();
            SetSelectedCsdWidget(widgetName);
        }

        /// <summary>
        /// Switches the CSD widget, clears its touches, and rebuilds the chart for the new
        /// selection. The new widget is looked up by name in m_csdTouchpads.
        /// </summary>
        private void SetSelectedCsdWidget(string widgetName)
        {
            ClearCSDTouches();

            // Before None replaces a real widget, its column and row counts are saved so the axes
            // keep their last size.
            if (widgetName.Equals(CyTunerConst.NONE))
            {
                //if "None" is selected save the old values of maxXAxis and maxYAxis
                if (SelectedCsdWidget != null)
                {
                    m_xAxisCount = SelectedCsdWidget.ColumnCount;
                    m_yAxisCount = SelectedCsdWidget.RowCount;
                }
            }

            // List.Find returns null when no touchpad has this name, which is the case for None.
            SelectedCsdWidget = m_csdTouchpads.Find(x => x.Name.Equals(widgetName));

            if (!widgetName.Equals(CyTunerConst.NONE))
            {
                // The clicked state saved when None was chosen is restored here, and cleared below
                // when None is chosen again.
                m_rectClicked = m_rectClickedPreviousValue;
                SetCSDFlipCheckboxesState(true);
                RefreshFlipCheckboxes(CyESensingMode.CSD);
            }
            else
            {
                m_rectClickedPreviousValue = m_rectClicked;
                m_rectClicked = false;
                SetCSDFlipCheckboxesState(false);
                // Positions from the previous widget are removed so they are not drawn with no
                // widget selected.
                if (null != m_csdPosPacket)
                    m_csdPosPacket.Positions.Clear();
                RefreshFlipCheckboxes(CyESensingMode.CSD);
            }

            // The axis limits become 0 when no CSD widget is selected.
            DisplaySettings.CsdMaxXAxisPos = SelectedCsdWidget != null ? SelectedCsdWidget.Properties.MaxXPosition : 0;
            DisplaySettings.CsdMaxYAxisPos = SelectedCsdWidget != null ? SelectedCsdWidget.Properties.MaxYPosition : 0;

            if (null == SelectedCsdWidget)
            {
                DisplaySettings.SelectedCsdWidgetName = string.Empty;
                m_dgvCsdTouches.Enabled = false;
            }
            else
            {
                DisplaySettings.SelectedCsdWidgetName = SelectedCsdWidget.Name;
                m_dgvCsdTouches.Enabled = true;
            }

            // The chart is rebuilt only after the settings above, because it reads them.
            InitChart();
            SetChartAspectRatio();
            m_chart.Refresh();

            SetGestureMonitorVisibility();
        }

        /// <summary>
        /// The gesture monitor stays visible while either selected widget supports gestures.
        /// </summary>
        private void SetGestureMonitorVisibility()
        {
            if (null == m_gestureMonitor)
                return;

            var hasGestures = 
                (SelectedCsdWidget != null && SelectedCsdWidget.Properties.HasGestures) ||
                (SelectedCsxWidget != null && SelectedCsxWidget.Properties.HasGestures);
            m_gestureMonitor.Visible = hasGestures;
        }

        private void m_cmbbxCsxWidgets_SelectedIndexChanged(object sender, EventArgs e)
        {
            var widgetName = m_cmbbxCsxWidgets.SelectedItem.ToString();
            SetSelectedCsxWidget(widgetName);
        }

        /// <summary>
        /// Switches the CSX widget. The history is always emptied, because packets from the
        /// previous widget describe a different set of sensors.
        /// </summary>
        private void SetSelectedCsxWidget(string widgetName)
        {
            //if "None" is selected save the old values of maxXAxis and maxYAxis
            if (widgetName.Equals(CyTunerConst.NONE) && SelectedCsxWidget != null)
            {
                m_xAxisCount = SelectedCsxWidget.ColumnCount;
                m_yAxisCount = SelectedCsxWidget.RowCount;
            }

            // As with CSD, a name with no matching touchpad, including None, leaves the selection
            // null.
            SelectedCsxWidget = m_csxTouchpads.Find(x => x.Name.Equals(widgetName));

            RefreshFlipCheckboxes(CyESensingMode.CSX);
            m_heatmapHistory.Clear();
            // With None selected, the heatmap controls are disabled and hidden and touch points
            // are removed.
            if (widgetName.Equals(CyTunerConst.NONE))
            {
                SetCSXFlipCheckboxesState(false);
                m_gbHeatMapSettings.Enabled = false;
                m_chbShowHeatMapSignal.Enabled = false;
                m_touchPointSeries.Clear();
                m_touchPoint.Clear();
                m_heatMapSeries.Visible = false;
            }
            else
            {
                SetCSXFlipCheckboxesState(true);
                if (null != SelectedCsxWidget)
                {
                    m_gbHeatMapSettings.Enabled = true;
                    m_chbShowHeatMapSignal.Enabled = true;
                }

                DisplaySettings.CsxMaxXAxisPos = SelectedCsxWidget != null ? SelectedCsxWidget.Properties.MaxXPosition : 0;
                DisplaySettings.CsxMaxYAxisPos = SelectedCsxWidget != null ? SelectedCsxWidget.Properties.MaxYPosition : 0;

                // Setting Checked can raise the show-heatmap handler, which also resets the
                // statistics.
                m_chbShowHeatMapSignal.Checked = DisplaySettings.ShowHeatMap;
                m_heatMapSeries.Visible = DisplaySettings.ShowHeatMap;
            }

            if (null == SelectedCsxWidget)
            {
                DisplaySettings.SelectedCsxWidgetName = string.Empty;
                m_dgvCsxTouches.Enabled = false;
            }
            else
            {
                DisplaySettings.SelectedCsxWidgetName = widgetName;
                m_dgvCsxTouches.Enabled = true;
            }

            ClearTouchSeries();

            //Only CSD widget is selected, so only init axis
            if (null != SelectedCsxWidget)
            {
                // With a CSX widget the whole chart is rebuilt. Without one, only the axes are
                // rebuilt, for the remaining CSD display.
                InitChart();
            }
            else
            {
                InitAxis();
            }

            SetChartAspectRatio();
            m_chart.Refresh();
            ClearCsxTouches();

            SetGestureMonitorVisibility();
        }

        /// <summary>
        /// Zoom runs in steps from 0 to 10, and each button is disabled at its limit. Scrolling the
        /// toolbar into view keeps it reachable after the chart is resized.
        /// </summary>
        private void m_btnZoomOut_Click(object sender, EventArgs e)
        {
            if (m_zoomCount > 0)
            {
                m_zoomCount--;
                // Dividing by 1.2 reverses one zoom-in step. For example, 60 becomes 50 and 40
                // becomes 33.
                m_sensorWidth = (int)Math.Round((m_sensorWidth / 1.2));
                m_sensorHeight = (int)Math.Round((m_sensorHeight / 1.2));

                SetChartAspectRatio();
                LocateChartInTheMiddle();
                m_splitContainerLeft.Panel1.ScrollControlIntoView(m_toolStrip);
                if (m_zoomCount < 10)
                {
                    m_btnZoomIn.Enabled = true;
                }
                if (m_zoomCount == 0)
                {
                    m_btnZoomOut.Enabled = false;
                }
            }
        }

        private void m_btnZoomIn_Click(object sender, EventArgs e)
        {
            if (m_zoomCount < 10)
            {
                m_zoomCount++;
                // The added 0.4 makes small sizes still grow. For example, 2 * 1.2 = 2.4 would
                // round back to 2, but 2.8 rounds to 3. For a width of 50, the result is 60.4,
                // which rounds to 60.
                m_sensorWidth = (int)Math.Round((m_sensorWidth * 1.2 + 0.4));
                m_sensorHeight = (int)Math.Round((m_sensorHeight * 1.2 + 0.4));

                SetChartAspectRatio();
                LocateChartInTheMiddle();
                m_splitContainerLeft.Panel1.ScrollControlIntoView(m_toolStrip);
                if (m_zoomCount > 0)
                {
                    m_btnZoomOut.Enabled = true;
                }
                if (m_zoomCount == 10)
                {
                    m_btnZoomIn.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Selection is cleared as soon as it happens, so no touch-table rows stay highlighted.
        /// </summary>
        private void m_dgvCsxTouches_SelectionChanged(object sender, EventArgs e)
        {
            m_dgvCsxTouches.ClearSelection();
        }

        private void m_dgvCsdTouches_SelectionChanged(object sender, EventArgs e)
        {
            m_dgvCsdTouches.ClearSelection();
        }

        /// <summary>
        /// Re-raises the gesture monitor's property changes from this control under the same
        /// property name.
        /// </summary>
        private void m_gestureMonitor_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyPropertyChanged(e.PropertyName);
        }

        protected void OnSensorSelected(object sender, CySensorEventArgs args)
        {
            // The handler is copied into a local before the null check so that an unsubscribe
            // between the check and the call cannot make it null.
            EventHandler<CySensorEventArgs> eventHandler = SensorSelected;
            if (null != eventHandler)
                eventHandler(sender, args);
        }

        protected void NotifyPropertyChanged(String propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// Disposes the components container when called from Dispose, and then lets the base class
        /// release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && null != components)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
