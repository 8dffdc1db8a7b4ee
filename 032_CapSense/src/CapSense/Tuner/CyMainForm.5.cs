/*
 * Takes the tuner packets gathered on each timer tick and feeds them into the trend, status,
 * position, bar, touchpad and gesture views. It also runs the status bar and property grid ticks,
 * answers form, tab, chart and communication events, and saves layout and view preferences. The
 * timer handlers all read one CyChartPacketContainer per tick. UpdatePacketRate keeps
 * m_packetRateStartTime and m_prevPacketsCount between calls to smooth the packet rate. On
 * closing, the widget data and preferences are saved before the tuner changes are merged, and the
 * timers and communication are stopped only after the merge result is known.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Dock;
using ActiproSoftware.UIStudio.TabStrip;
using CapSense.Tuner.Communication;
using CapSense.Tuner.Controls;
using CapSense.Tuner.Controls.Charts;
using CapSense.Tuner.Utils;
using CapSense.Tuner.Utils.DataStructures;
using CapSense.RegisterMap;
using Steema.TeeChart.Styles;
using System.Runtime.InteropServices;

namespace CapSense.Tuner
{
    /// <summary>
    /// CyMainForm is the main UI form for CapSense Tuner
    /// </summary>
    public partial class CyMainForm : Form, ICyMessageHost
    {
        #region Handling tuner packets

        /// <summary>
        /// Updates Graph View Tab.
        /// This method is for online tuning.
        /// </summary>
        /// <param name="packetContainer"></param>
        void OnTimerUpdateGraphViewTab(CyChartPacketContainer packetContainer)
        {
            // Nothing is drawn and the charts are not invalidated when the tick brought neither
            // widget nor sensor packets; a tick with only widget packets still reaches the
            // position chart.
            if (packetContainer.WidgetPacketList.Count == 0 && packetContainer.SensorPacketList.Count == 0)
            {
                return;
            }

            #region Raw/Baseline/Difference counts and signal
 
            //Update graph pane for each sensor
            List<string> sourceSensors = packetContainer.GetAllSensors();
            // Each sensor's ordered packet arrays are flattened into one batch per series, so
            // every series gets a single Add call per tick instead of one per packet.
            foreach (string sensorName in sourceSensors)
            {
                // Check if chart series focused
                // This value used for performance purposes in case sensor data chart don't focused.
                bool isSelected = IsSensorChecked(sensorName);

                // ordered chart packets 
                List<CyChartSensorPacketArray> arrayList = CyChartSensorPacket.GetChartPacketArrayForSensor(sensorName, false, packetContainer, isSelected);
                
                // raw counts
                FastLine rawcount_series = m_snsDataChart.GetRawCountsSeries(sensorName);
                // SelectMany keeps packet order, so two arrays of 3 raw samples each append 6
                // points in arrival order.
                rawcount_series.Add(arrayList.SelectMany(p => p.Raw).ToArray());

                // baselines
                FastLine baseline_series = m_snsDataChart.GetBaselineSeries(sensorName);
                baseline_series.Add(arrayList.SelectMany(p => p.Bsln).ToArray());

                // signals
                FastLine signal_series = m_snsSignalChart.GetSeries(sensorName);
                signal_series.Add(arrayList.SelectMany(p => p.Diff).ToArray());

                // statuses
                FastLine status_series = m_snsStatusChart.GetSeries(sensorName);
                // The status chart may have no series for a sensor, so it is checked for null here
                // and again before trimming; the raw, baseline and signal series are used without
                // a check.
                if (status_series != null)
                {
                    status_series.Add(arrayList.SelectMany(p => p.Status).ToArray());
                }

                // Trimming runs after the new batch is appended, and each series is trimmed by the
                // chart that owns it, so the limit is applied to old and new points together.
                m_snsDataChart.RemoveExtraPoints(rawcount_series);
                m_snsDataChart.RemoveExtraPoints(baseline_series);
                m_snsSignalChart.RemoveExtraPoints(signal_series);
                if (status_series != null)
                {
                    m_snsStatusChart.RemoveExtraPoints(status_series);
                }
            }

            #endregion

            #region Touchpad position

            //Update graph pane for each widget
            var widgetNames = packetContainer.GetAllWidgets().Where(IsWidgetChecked).ToList();

            // The position chart receives the whole container but only the names of widgets that
            // are checked in the explorer, so unchecked widgets' position packets are not plotted.
            m_positionChart.ProcessPositionPackets(packetContainer, widgetNames);

            // Charts are invalidated once after every series and the position chart have been
            // updated, not once per sensor.
            InvalidateCharts();

            #endregion
        }

        /// <summary>
        /// Updates Touchpad View Tab.
        /// This method is for online tuning.
        /// </summary>
        /// <param name="packetContainer"></param>
        void OnTimerUpdateTouchpadViewTab(CyChartPacketContainer packetContainer)
        {
            // Sensor-only ticks never reach the touchpad view: it needs a view control, at least
            // one widget packet and a touchpad in the current parameters.
            if (m_touchpadViewControl == null || packetContainer.WidgetPacketList.Count == 0 || !m_tuner.CurrentParameters.Widgets.HasTouchpads)
            {
                return;
            }

            m_touchpadViewControl.ProcessNewPackets(packetContainer);
        }

        /// <summary>
        /// Gets slider X,Y position
        /// </summary>
        /// <param name="regWidget"></param>
        /// <param name="posPacket"></param>
        private void GetSliderPositionPacket(CyRegRamWidget regWidget, CyChartPositionPacket posPacket)
        {
            if (posPacket == null)
            {
                posPacket = new CyChartPositionPacket(regWidget.Widget.Name, DateTime.Now);
            }

            // Only slider widgets contribute a position; for any other widget the packet is left
            // unchanged.
            if (!regWidget.Widget.IsSlider)
            {
                return;
            }

            ushort pos = regWidget.Position[0].GetValue<ushort>(ushort.MaxValue); //the slider widgets contain positions in the 0 index element
            posPacket.AddSliderPacket(pos);
        }

        /// <summary>
        /// Gets touchpad X,Y position
        /// </summary>
        /// <param name="regWidget"></param>
        /// <param name="touchpadPosPacket"></param>
        private void GetTouchpadPositionPacket(CyRegRamWidget regWidget, CyChartPositionPacket touchpadPosPacket)
        {
            if (touchpadPosPacket == null)
            {
                touchpadPosPacket = new CyChartPositionPacket(regWidget.Widget.Name, DateTime.Now);
            }

            CyWidget widget = regWidget.Widget;
            if (!widget.IsTouchpad)
            {
                return;
            }

            // CSD touchpads are split by centroid type: Csd5x5 reads the multi-finger advanced
            // position block, any other CSD centroid reads the single PosX/PosY pair; CSX
            // touchpads read every CsxTouch entry.
            if (regWidget.Widget.IsCsdTouchpad)
            {
                if (regWidget.Widget.Properties.CentroidType == CyECentroidType.Csd5x5)
                {
                    // The touch count read from the device defaults to 0, in which case the loop
                    // adds no finger.
                    int numFingers = regWidget.AdvPosition.TouchNum.GetValue(0);

                    // The reported touch count is clamped to the number of position entries, so a
                    // count of 3 with 2 entries reads only fingers 0 and 1 and never indexes past
                    // the list.
                    numFingers = Math.Min(numFingers, regWidget.AdvPosition.Pos.Count);

                    for (int i = 0; i < numFingers; i++)
                    {
                        CyRegCentroidPos csdContent = regWidget.AdvPosition.Pos[i];

                        ushort x = csdContent.X.GetValue<ushort>(ushort.MaxValue);
                        ushort y = csdContent.Y.GetValue<ushort>(ushort.MaxValue);

                        // The loop index is passed as the finger number, so fingers are numbered
                        // from 0 in register order.
                        touchpadPosPacket.AddCsdAdvancedTouchpadPacket(x, y, i);
                    }
                }
                else
                {
                    // according to the DS, PosX, PosY, Z registers are multiplex bw csd and csx touchpad widgets,
                    // but anyway it's worth  while to check which touchpad type is and the usual way
                    ushort x = regWidget.PosX.GetValue<ushort>(ushort.MaxValue);
                    ushort y = regWidget.PosY.GetValue<ushort>(ushort.MaxValue);

                    touchpadPosPacket.AddCsdTouchpadPacket(x, y);
                }
            }
            else if (widget.IsCsxTouchpad)
            {
                // Every CsxTouch entry is added on each call, whatever the values in it; no
                // touch-count register is consulted for CSX.
                for (int idx = 0; idx < regWidget.CsxTouch.Count; ++idx)
                {
                    ushort x = regWidget.CsxTouch[idx].X.GetValue<ushort>(ushort.MaxValue);
                    ushort y = regWidget.CsxTouch[idx].Y.GetValue<ushort>(ushort.MaxValue);
                    ushort z = regWidget.CsxTouch[idx].Z.GetValue<ushort>((ushort)255);
                    ushort id = regWidget.CsxTouch[idx].Id.GetValue<ushort>((ushort)40);
                    touchpadPosPacket.AddCsxTouchpadPacket(x, y, z, id);
                }
            }
        }

        /// <summary>
        /// Gets gesture Id
        /// </summary>
        /// <param name="regWidget"></param>
        private CyEGestureId GetGestureId(CyRegRamWidget regWidget)
        {
            // Any exception raised while reading or converting the gesture register is swallowed
            // and reported as NoGesture, so a bad value never escapes to the caller.
            try
            {
                return regWidget.GestureId.GetValue<CyEGestureId>(CyEGestureId.NoGesture);
            }
            catch (Exception)
            {
                return CyEGestureId.NoGesture;
            }
        }

        /// <summary>
        /// Updates Gestures View Tab.
        /// This method is for online tuning.
        /// </summary>
        /// <param name="packetContainer"></param>
        void OnTimerUpdateGestures(CyChartPacketContainer packetContainer)
        {
            if (packetContainer.WidgetPacketList.Count == 0)
            {
                return;
            }

            // Only the first widget in the current parameters with gestures enabled is used; any
            // other gesture-enabled widget is ignored.
            CyWidget gestsWidget = m_tuner.CurrentParameters.Widgets.FirstOrDefault(w => w.Gestures.Enabled);
            if (gestsWidget == null)
            {
                return;
            }

            List<CyChartPositionPacket> packetsToProcess = packetContainer.GetWidgetPacketList(gestsWidget.Name);
            // Each packet's gesture is forwarded in arrival order to both views; either view may
            // be absent, and the gesture view also receives that widget's scroll count.
            for (int idx = 0; idx < packetsToProcess.Count; ++idx)
            {
                CyEGestureId gestId = packetsToProcess[idx].GestureId;
                if (m_gestureViewControl != null)
                {
                    m_gestureViewControl.ProcessGesture(gestId, gestsWidget.Properties.ScrollCnt);
                }

                if (m_touchpadViewControl != null)
                {
                    m_touchpadViewControl.ProcessGesture(gestId);
                }
            }

            // The history records the widget's whole packet list once per tick, even when neither
            // view exists.
            m_gestureEventHistory.AddGestureEvent(gestsWidget, packetsToProcess);
        }

        #endregion Handling tuner packets
        #region Status bar ticks and refresh rate

        /// <summary>
        /// Updates status bar
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void UpdateStatusBarTick(object sender, EventArgs e)
        {
            // Status bar elements
            m_fwk.Communication.RequestSummaryInfo = true;
            // The summary-info request flag is set first; the status bar then shows whatever
            // ProtocolInfo currently holds, which may still be from an earlier request.
            UpdatePacketRate();
            UpdateStatusBarInfo();
        }

        /// <summary>
        /// Calculates and updates packet rate
        /// </summary>
        void UpdatePacketRate()
        {
            // The empty default is replaced in both branches, so the label always shows a number
            // or "0".
            string rateStr = "";
            if (m_fwk.Communication.IsRunning)
            {
                // Elapsed time is measured from the previous tick and the start time is reset
                // straight away, so each rate covers one tick interval.
                uint packetCount = m_fwk.Communication.GetPacketCount();
                int ms = (int)DateTime.Now.Subtract(m_packetRateStartTime).TotalMilliseconds;
                m_packetRateStartTime = DateTime.Now;

                // The previous count is weighted twice to smooth the rate: previous 30 and current
                // 60 give (60 + 30 + 30) / 3 = 40; with no history the raw count is used.
                double packetCountModify = m_prevPacketsCount == 0 ? packetCount : (packetCount + m_prevPacketsCount + m_prevPacketsCount) / 3.0;
                m_prevPacketsCount = packetCount;

                // Packets per second from the smoothed count: 40 packets over 500 ms give 40 *
                // 1000 / 500 = 80.
                double rate = (packetCountModify * 1000) / ms;
                // Rates above 5 are truncated to an integer in invariant culture, so 80.9 shows
                // "80"; lower rates keep one significant digit with "g1", so 3.7 shows "4" and
                // 0.26 shows "0.3".
                rateStr = rate > 5 ? Math.Truncate(rate).ToString(CultureInfo.InvariantCulture) : rate.ToString("g1");
            }
            else
            {
                // While stopped the count is read and dropped, and the history and start time are
                // reset, so the first running tick uses the unsmoothed count over a fresh
                // interval.
                m_fwk.Communication.GetPacketCount();
                m_prevPacketsCount = 0;
                rateStr = "0";
                m_packetRateStartTime = DateTime.Now;
            }
            // Refresh rate
            m_tsslRefreshRate.Text = string.Format("{0}{1}", rateStr, "pkts/s");
        }

        #endregion Status bar ticks and refresh rate
        #region Property grid tick

        /// <summary>
        /// Scan times are recomputed and the grid refreshed unless focus sits in the property grid
        /// (as a child or grandchild) on an item the user can edit in the current mode; this keeps
        /// a refresh from overwriting an edit in progress.
        /// </summary>
        void UpdatePropertyGridTick(object sender, EventArgs e)
        {
            Control focusedCtrl = CyGuiExtensions.FindFocusedControl(this);
            if (focusedCtrl == null ||
                (focusedCtrl.Parent != m_propertyGrid && focusedCtrl.Parent.Parent != m_propertyGrid)
                || (m_propertyGrid.SelectedGridItem == null || !IsPropertyGridItemEditedByUser(m_propertyGrid.SelectedGridItem.Label)))
            {
                // Both device and current parameters get fresh scan times before Refresh, so the
                // grid shows the recomputed values.
                m_tuner.DeviceParameters.UpdateWidgetsScanTimes();
                m_tuner.CurrentParameters.UpdateWidgetsScanTimes();
                m_propertyGrid.Refresh();
            }

            // refresh auto line positions related to auto scan time calculations
            if (m_tuner.CurrentParameters.Widgets.HasCsdWidgets && m_tuner.Settings.IsSmartSenseAutoEnabled)
            {
                // Auto threshold lines on the bar and signal charts follow the auto scan time
                // calculations, so they are moved every tick, but only for CSD widgets with
                // SmartSense auto enabled.
                m_barChart.UpdateAutoLinePositions();
                m_snsSignalChart.UpdateAutoLinePositions();
            }
        }

        /// <summary>
        /// Takes into account what type of sensor is selected ( in overview tab, compact tab, graphs
        /// tab )
        /// </summary>
        /// <param name="label"></param>
        /// <returns></returns>
        bool IsPropertyGridItemEditedByUser(string label)
        {
            // The selected widget takes precedence; otherwise the widget owning the selected
            // sensor is used; with neither, false is returned and the tick refreshes the grid.
            CyWidget widget = m_selectedWidget ?? (m_selectedSensor != null ? m_selectedSensor.Widget : null);
            if (widget == null)
            {
                return false;
            }

            CyESensingMode widgetMode = widget.Mode;

            // The answer depends on the widget's sensing mode and, for CSD, on the tuning mode; an
            // unknown mode or tuning mode throws ArgumentException out of the timer tick.
            switch (widgetMode)
            {                
                case CyESensingMode.CSD:
                    switch (m_tuner.Settings.CsdTuningMode)
                    {
                        case CyECsdTuningMode.Manual:
                            switch (label)
                            {
                                // In CSD manual mode the IDAC labels count as user-edited only
                                // while the current parameters' CsxIdacAutoCalibrateEnable setting
                                // is off.
                                case "Modulator IDAC":
                                case "Compensation IDAC":
                                case "IDAC value":
                                    return !m_tuner.CurrentParameters.Settings.CsxIdacAutoCalibrateEnable;
                                // These labels return false, so the grid keeps refreshing them
                                // even while focused; any other label in manual mode counts as
                                // user-edited.
                                case "Diplexing":
                                case "Maximum position":
                                case "Maximum X-Axis position":
                                case "Maximum Y-Axis position":
                                case "Position filter":
                                case "Multiphase Tx":
                                case "Scan time (ms)":
                                    return false;
                                default:
                                    return true;
                            }
                        // In SmartSense auto mode only the threshold, baseline, hysteresis and
                        // debounce labels count as user-edited; every other label keeps
                        // refreshing.
                        case CyECsdTuningMode.SmartSenseAuto:
                            switch (label)
                            {
                                case "Finger threshold":
                                case "Proximity threshold":
                                case "Touch threshold":
                                case "Noise threshold":
                                case "Negative noise threshold":
                                case "Low baseline reset":
                                case "Baseline reset":
                                case "Baseline update threshold":
                                case "Hysteresis":
                                case "ON debounce":
                                case "OFF debounce":
                                    return true;
                                default:
                                    return false;
                            }
                        // In SmartSense manual mode the finger capacitance is the only label
                        // treated as user-edited.
                        case CyECsdTuningMode.SmartSenseManual:
                            switch (label)
                            {
                                case "Finger capacitance (pF)":
                                    return true;
                                default:
                                    return false;
                            }
                        default:
                            throw new ArgumentException("CsdTuningMode");
                    }
                case CyESensingMode.ISX:
                    switch (label)
                    {
                        // For ISX widgets the IDAC value counts as user-edited only while ISX IDAC
                        // auto-calibration is off in the tuner settings.
                        case "IDAC value":
                            {
                                return !m_tuner.Settings.IsxIdacAutoCalibrateEnable;
                            }
                        case "Diplexing":
                        case "Maximum position":
                        case "Maximum X-Axis position":
                        case "Maximum Y-Axis position":
                        case "Position filter":
                        case "Multiphase Tx":
                        case "Scan time (ms)":
                            return false;
                        default:
                            return true;
                    }
                case CyESensingMode.CSX:
                    switch (label)
                    {
                        // For CSX widgets the IDAC value counts as user-edited only while CSX IDAC
                        // auto-calibration is off in the tuner settings.
                        case "IDAC value":
                            {
                                if (widgetMode == CyESensingMode.CSX)
                                {
                                    return !m_tuner.Settings.CsxIdacAutoCalibrateEnable;
                                }

                                return !m_tuner.Settings.IsxIdacAutoCalibrateEnable;
                            }
                        case "Diplexing":
                        case "Maximum position":
                        case "Maximum X-Axis position":
                        case "Maximum Y-Axis position":
                        case "Position filter":
                        case "Multiphase Tx":
                        case "Scan time (ms)":
                            return false;
                        default:
                            return true;
                    }
                default:
                    throw new ArgumentException("mode");
            }
        }
        #endregion Property grid tick
        #region Update overview tab, graph pane

        /// <summary>
        /// Returns the signal status value of the sensor
        /// </summary>
        /// <param name="sensor"></param>
        double GetSignalStatusValue(CySensor sensor)
        {
            // Proximity widgets map to three levels: 1 when the sensor is active, 0.5 when only
            // proximity is active, 0 otherwise; other widgets map to 1 or 0.
            if (sensor.Widget.IsProximity)
            {
                if (!sensor.IsActive) //OFF
                {
                    if (!sensor.IsProxActive)//inactive or not proximity
                        return 0;
                    return 0.5;//active proximity
                }
                return 1;//ON
            }
            return sensor.IsActive ? 1 : 0;
        }

        void UpdateGraphPane(List<CySensor> sensors)
        {
            var barItems = new List<CyBarItem>();

            for (int i = 0; i < sensors.Count; i++)
            {
                CySensor sensor = sensors[i];
                // Bars are placed at X = index + 1, so three sensors sit at 1, 2 and 3, each with
                // its current signal value as height.
                barItems.Add(new CyBarItem(sensor.Name, new Point(i+1, sensor.SignalValue)));
            }

            m_barChart.UpdateChart(barItems);
        }
        #endregion
        
        #region Status bar
        /// <summary>
        /// Every value label is reset to a dash placeholder and the status text is cleared.
        /// </summary>
        void ResetStatusBarItems()
        {
            UpdateStatus(String.Empty);
            m_tsslSlaveAddressValue.Text = "-";
            m_tsslI2cClockValue.Text = "-";
            m_tsslSupplyVoltageValue.Text = "-";
            m_tsslRefreshRate.Text = "-";
        }

        /// <summary>
        /// Each label and its value are toggled together, so an I2C field is never shown without
        /// its caption.
        /// </summary>
        void SetI2CStatusBarItemsVisibility(bool visible)
        {
            m_tsslSlaveAddressLabel.Visible = visible;
            m_tsslSlaveAddressValue.Visible = visible;

            m_tsslI2cClockLabel.Visible = visible;
            m_tsslI2cClockValue.Visible = visible;

            m_tsslSupplyVoltageLabel.Visible = visible;
            m_tsslSupplyVoltageValue.Visible = visible;
            
        }

        void UpdateStatusBarInfo()
        {
            // Without protocol info the method returns before touching any label, so the values
            // from the previous tick stay on screen.
            if (m_fwk.Communication.ProtocolInfo == null)
                return;

            // I2C status bar
            CyI2cProtocolInfo sum_i2c = m_fwk.Communication.ProtocolInfo.I2cProtocolInfo;
            // Only I2C summaries update the bar; a null I2C block leaves the labels as they are.
            if (sum_i2c != null)
            {
                m_tsslSlaveAddressValue.Text = CyTunerHelper.ToHex(sum_i2c.Address);
                m_tsslI2cClockValue.Text = CyClockUtils.FormatClockFrequency(sum_i2c.FrequencyKHz);
                // The ADC voltage is divided by 1000 and rounded to two decimals, so 3300 shows
                // "3.3 V"; zero or a negative value shows a dash.
                m_tsslSupplyVoltageValue.Text = sum_i2c.VoltageADC > 0 ? string.Format("{0} V", Math.Round(sum_i2c.VoltageADC / 1000.0, 2)) : "-";
            }
        }
        #endregion Status bar

        #region Handling events

        /// <summary>
        /// Implements CyMainForm_FormClosing event handler (Commit changes)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CyMainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // In automation mode we must return proper "Cancel" status
            if (m_fwk.IsAutomationMode)
            {
                // In automation mode the handler returns at once: nothing is serialized, saved or
                // merged, and the timers and communication are not stopped here.
                DialogResult = DialogResult.Cancel;
                return;
            }

            // The initial widgets are serialized and their line breaks replaced with spaces, so
            // the widget data is stored as a single line in the settings.
            m_tuner.InitialParameters.Settings.WidgetData = CySerializer.Serialize<CyWidgetData>(m_tuner.InitialParameters.Widgets).Replace(Environment.NewLine, " ");

            // Preferences are saved before the merge; the result decides the dialog result later
            // when the merge finds no differences.
            bool pref_saved = SaveTunerPreferences();

            //Go through the current widget's display properties and compare with the ones in the settings
            for (int i = 0; i < m_tuner.CurrentParameters.Widgets.Count; i++)
            {
                // Current and initial widgets are paired by index, so both lists must hold the
                // same widgets in the same order.
                CyWidget widget = m_tuner.CurrentParameters.Widgets[i];
                CyWidget widgetInSettings = m_tuner.InitialParameters.Widgets[i];

                // Any widget whose display properties are merged into the initial widget sets
                // m_appliedToProject.
                if (widgetInSettings.MergeDisplayProperties(widget))
                    m_appliedToProject = true;
            }

            // OK is the default result; the merge cases below can overwrite it with Cancel.
            DialogResult = DialogResult.OK;

            //Commit changes.
            CyEMergeStatus mergeStatus = m_tuner.MergeTunerChanges(this);
            // A cancelled merge keeps the form open and returns before the timers stop, so the
            // tuner stays connected; every other status lets the close continue.
            switch (mergeStatus)
            {
                case CyEMergeStatus.MergeCancelled:
                    e.Cancel = true;
                    return;
                case CyEMergeStatus.MergeDone:
                    m_tuner.InitialParameters.SetCommitParams();
                    break;
                case CyEMergeStatus.NoDiff:
                    // With no differences, settings are still committed when display properties
                    // were applied; otherwise the result becomes Cancel only if the preferences
                    // failed to save.
                    if (m_appliedToProject)
                        m_tuner.InitialParameters.SetCommitParams();
                    else if (!pref_saved)
                        DialogResult = DialogResult.Cancel;
                    break;
                // A merge error reports Cancel but still lets the form close and shut down
                // communication below.
                case CyEMergeStatus.MergeError:
                    DialogResult = DialogResult.Cancel;
                    break;
            }

            // Disconnect and stop the update timers
            m_guiUpdateTimer.Stop();
            // The timers stop and the host is cleared before communication is closed, so no tick
            // or callback uses the form after shutdown starts.
            m_statusBarUpdateTimer.Stop();
            m_propertyGridUpdateTimer.Stop();
            m_fwk.Host = null;
            m_fwk.CloseCommunication();
        }

        /// <summary>
        /// Connects to the last connected port when the form is shown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CyMainForm_Shown(object sender, EventArgs e)
        {
            // SelectPort is called only for a non-empty saved port, and a connection is attempted
            // only when it returns SUCCESS.
            if (!String.IsNullOrEmpty(m_tuner.Preferences.View.LastConnectedPort) && (m_fwk.Communication.SelectPort(m_tuner.Preferences.View.LastConnectedPort) == CyECommError.SUCCESS))
            {
                Connect(new[] { m_tuner.Preferences.View.LastConnectedPort });
            }
            // The automation command handler is subscribed after the reconnect attempt.
            m_fwk.AutoCmdSent += ProcessAutoCmd;
        }

        /// <summary>
        /// Stores the active tab and reopens custom widget views when the widget view tab is selected.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void tabStripPage_VisibleChanged(object sender, EventArgs e)
        {
            var tabStripPage = sender as TabStripPage;

            // Only the newly selected page is processed; its Tag must hold a CyEGuiTabs value for
            // the cast to work.
            if (tabStripPage.IsSelected)
            {
                m_activeTab = (CyEGuiTabs)tabStripPage.Tag;
                switch (m_activeTab)
                {
                    case CyEGuiTabs.WidgetView:
                    {
                        // reopen custom widget view
                        foreach (CyWidgetFrameControl frameControl in m_frameControls)
                        {
                            // Frames showing no widget type take back their custom control when
                            // the widget view tab is selected again.
                            if (frameControl.WidgetControl.WidgetType == CyEWidgetType.None)
                            {
                                frameControl.WidgetControl.OwnCustomControl();
                            }
                        }
                        break;
                    }
                }
                // The graph setup state is refreshed on every tab selection, not only for the
                // widget view.
                UpdateGraphSetupState();
            }
        }

        /// <summary>
        /// Handles CommunicationError event. Stops bridge in case of communication failure
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void m_communication_CommunicationError(object sender, CyCommunicationErrorEventArgs e)
        {
            // A SUCCESS code is ignored; other codes stop or disconnect before the error is
            // described, recorded and shown.
            if (e.ErrorCode != CyECommError.SUCCESS)
            {
                // If there was some critical connection error, but it is still resolvable - then just stop the communication thread, do not disconnect from the device.
                // Though, if error is non-resolvable then just disconnect from the device
                
                if (e.ErrorCode == CyECommError.ERR_NOT_CONNECTED || e.ErrorCode == CyECommError.ERR_READ_DATA || e.ErrorCode == CyECommError.ERR_WRITE_DATA)
                {
                    Disconnect(null);
                }
                else
                {
                    StopCommunication(null);
                }

                // The description is taken from the error code, and the code is recorded for
                // automation before the message is shown.
                string descr = CyEnumUtils.GetCommErrorDescription(e.ErrorCode);

                m_fwk.Auto.CommunicationError = e.ErrorCode;

                // The automation flag is passed so that ShowErrorMessage can handle automation
                // mode differently from interactive use.
                CyTunerGuiHelper.ShowErrorMessage(m_fwk.IsAutomationMode, this, descr);
            }
        }

        /// <summary>
        /// Resets to Async mode, disable Sync Read command
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_communication_SyncReadError(object sender, EventArgs e)
        {
            // A failing sync read turns off the sync-read option through
            // ToggleSyncModeAvailability(false).
            ToggleSyncModeAvailability(false);
        }

        /// <summary>
        /// Transport-level situation when data bytes read from the device mismatch the Register Map
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void m_communication_DataMismatch(object sender, EventArgs e)
        {
            // A data mismatch always disconnects, then the status text is updated with null.
            Disconnect(null);
            UpdateStatus(null);
        }

        // function handles CheckedChanged event for Display Touchpad graph
        private void m_display_graph_CheckedChanged(object sender, EventArgs e)
        {
            // show / hide target signal chart 
            m_split_container.Panel2Collapsed = !m_chbDisplayTouchSignalGraph.Checked;
            // Panel2 holds the touch signal chart, so unchecking collapses it before the graph
            // setup state is updated.
            UpdateGraphSetupState();
        }

        /// <summary>
        /// Updates chart x-axis range
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void m_numSamples_TextChanged(object sender, EventArgs e)
        {
            // Validation reports range errors through the error provider, using the label text
            // with its colon and spaces trimmed as the field name.
            bool isValid = CyTunerGuiHelper.ValidateNumeric((NumericUpDown)sender, (int)m_numSamples.Minimum, (int)m_numSamples.Maximum, m_lblNumSamples.Text.Trim(':', ' '), m_errorProvider);
            uint value;
            // The chart limit changes only when the text parses, is within range and differs from
            // the current X-axis maximum; text that does not parse changes nothing.
            if (uint.TryParse(m_numSamples.Text, out value))
            {
                if (isValid && (value != m_snsDataChart.XAxisMaximum))
                {
                    UpdateChartsMaxPointsValue((int)value);
                }
            }
        }

        private void m_rbReadMode_CheckedChanged(object sender, EventArgs e)
        {
            // A call from a button that has just been unchecked returns here; the mode is taken
            // from m_rbSyncRead alone.
            if (!((RadioButton)sender).Checked)
            {
                return;
            }
            
            CyEReadMode readMode = m_rbSyncRead.Checked ? CyEReadMode.SyncRead : CyEReadMode.Async;
            SetSyncRead(readMode);
            // The grid is refreshed so properties that depend on the read mode show the new
            // values.
            m_propertyGrid.Refresh();
        }

        /// <summary>
        /// Sets read mode: async or sync read
        /// </summary>
        /// <param name="readMode"></param>
        void SetSyncRead(CyEReadMode readMode)
        {
            // Communication behavior
            m_fwk.Communication.ReadMode = readMode;

            // Parameters
            switch (readMode)
            {                
                // SyncScan is cleared for both read modes; only SyncRead differs between them.
                case CyEReadMode.Async:
                    m_tuner.CurrentParameters.SyncRead = false;
                    m_tuner.CurrentParameters.SyncScan = false;
                    break;
                case CyEReadMode.SyncRead:
                    m_tuner.CurrentParameters.SyncRead = true;
                    m_tuner.CurrentParameters.SyncScan = false;
                    break;
            }
            // Changing the read mode alters the current parameters, so the dirty state is
            // recalculated.
            UpdateGuiDirtyState();
        }

        void m_clear_button_Click(object sender, EventArgs e)
        {
            // Only the trend and position charts are cleared; the bar chart keeps its values.
            m_snsDataChart.ClearData();
            m_snsSignalChart.ClearData();
            m_snsStatusChart.ClearData();
            m_positionChart.ClearData();
        }

        /// <summary>
        /// Click event handler to dispay Trend Legends
        /// </summary>
        void m_chbShowLegend_CheckedChanged(object sender, EventArgs e)
        {
            // The new visibility is the inverse of the data chart's legend state, not the checkbox
            // value, and every chart and the bar chart's sensor names follow it.
            bool show_legend = m_snsDataChart.Chart.Legend.Visible;
            m_snsDataChart.Chart.Legend.Visible = !show_legend;
            m_snsSignalChart.Chart.Legend.Visible = !show_legend;
            m_snsStatusChart.Chart.Legend.Visible = !show_legend;
            m_positionChart.Chart.Legend.Visible = !show_legend;
            m_barChart.ShowSensorNames = !show_legend;

            UpdateSnsDataChartCheckBoxVisibility();
            UpdatePositionChartCheckBoxVisibility();

            UpdateGraphSetupState();
            RefreshCharts();
        }

        /// <summary>
        /// Click event handler to dispay Chart marks
        /// </summary>
        void m_chbShowMarks_CheckedChanged(object sender, EventArgs e)
        {
            // Marks are toggled only on the first bar series and only when one exists.
            if (m_barChart.Series.Count > 0)
            {
                m_barChart.Series[0].Marks.Visible = m_chbShowMarks.Checked;
            }
        }

        void m_snrView_SnrTestStarted(object sender, EventArgs e)
        {
            // Graph and widget pages and the widget explorer are disabled while an SNR test runs;
            // the finished handler enables the same three.
            m_graphViewPage.Enabled = false;
            m_widgetViewPage.Enabled = false;
            m_dockWidgetExplorer.Enabled = false;
        }

        void m_snrView_SnrTestFinished(object sender, EventArgs e)
        {
            m_graphViewPage.Enabled = true;
            m_widgetViewPage.Enabled = true;
            m_dockWidgetExplorer.Enabled = true;
        }
        #endregion

        #region Saving tuner preferences

        /// <summary>
        /// Saves the tuner preferences
        /// </summary>
        /// <returns></returns>
        private bool SaveTunerPreferences()
        {
            //Store the trend graphs' options
            m_tuner.Preferences.Layout.WidgetViewSplitterDistance = m_split_container.SplitterDistance;

            // A minimized window state is never stored, so the last normal or maximized state is
            // kept.
            if (WindowState != FormWindowState.Minimized)
                m_tuner.Preferences.Layout.WindowState = WindowState;

            Rectangle bounds = Bounds;
            // When maximized, the restore bounds are used and clipped to the screen's working
            // area, and the stored form size is left unchanged; only the location is updated.
            if (WindowState == FormWindowState.Maximized)
            {
                //when the window state is maximized, the window's position and size are wrong - they don't reflect the size and position upon restore
                //thus, in such situation we need to use RestoreBounds, which reports the size and
                //location of the form in the Normal window state.
                //thus, the size and the positon of the window becomes reliable and can be persisted

                bounds = RestoreBounds;

                Rectangle workingArea = Screen.GetWorkingArea(this);
                if (!workingArea.Contains(bounds))
                    bounds = Rectangle.Intersect(bounds, workingArea);
            }
            else
                m_tuner.Preferences.Layout.FormSize = bounds.Size;

            // The location is stored in every window state; the size only outside the maximized
            // case.
            m_tuner.Preferences.Layout.FormLocation = bounds.Location;

            // Unchecked widgets, checked sensors and collapsed widgets are read from the explorer
            // tree so the tree can be rebuilt later.
            m_tuner.Preferences.View.WidgetExplorer.SetUncheckedWidgets(m_treeWidgetExplorer.TreeView);
            m_tuner.Preferences.View.WidgetExplorer.SetCheckedSensors(m_treeWidgetExplorer.TreeView);
            m_tuner.Preferences.View.WidgetExplorer.SetCollapsedWidgets(m_treeWidgetExplorer.TreeView);

            m_tuner.Preferences.View.GraphSetup.DisplayTouchSignalGraph = m_chbDisplayTouchSignalGraph.Checked;
            m_tuner.Preferences.View.GraphSetup.ShowLegend = m_chbShowLegend.Checked;
            m_tuner.Preferences.View.GraphSetup.ShowMarks = m_chbShowMarks.Checked;
            m_tuner.Preferences.View.GraphSetup.SyncedRead = m_rbSyncRead.Checked;

            m_tuner.Preferences.View.GraphSetup.SetCheckedThresholds(m_ccbox.CheckedItems);

            // Gesture monitor preferences are saved only when the gesture view exists.
            if (m_gestureViewControl != null)
            {
                m_tuner.Preferences.View.GestureMonitor = m_gestureViewControl.GetPreferences();
            }

            // The save result is returned to FormClosing, where it decides the dialog result when
            // the merge finds no differences.
            return m_tuner.Preferences.Save();
        }
        #endregion Saving tuner preferences
    }
}
