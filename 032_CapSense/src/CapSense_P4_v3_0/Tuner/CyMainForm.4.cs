/*
 * Runs the tuner main form's periodic refresh and its user-interface event handlers. On each GUI
 * timer tick, the latest real-time packet is decoded into m_currentRegRam, and also into
 * m_dutRegRam when a full read is pending; then the checked widget controls and the bar chart are
 * refreshed. Queued chart packets are then drained into per-sensor and per-widget batches, which
 * go to the FastLine series and the touchpad heat-map controls. Separate timers update the status
 * bar (packet rate, I2C data, supply voltage) and the property grid. Closing merges tuner changes
 * before communication is shut down.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CapSense_P4_v3_0.RegisterMap;
using CapSense_P4_v3_0.Tuner;
using CapSense_P4_v3_0.Tuner.Communication;
using CapSense_P4_v3_0.Tuner.Controls;
using CapSense_P4_v3_0.Tuner.Controls.Charts;
using CapSense_P4_v3_0.Tuner.Forms;
using CapSense_P4_v3_0.Tuner.Preferences;
using CapSense_P4_v3_0.Tuner.Utils;
using CapSense_P4_v3_0.Tuner.Utils.DataStructures;
using CapSense_P4_v3_0.Tuner.Utils.Performance;
using Steema.TeeChart;
using Steema.TeeChart.Styles;

namespace CapSense_P4_v3_0.Tuner
{
    /// <summary>
    /// Provide the interaction of the GUI project with the end user.
    /// </summary>
    public partial class CyMainForm : Form
    {
        #region Constructors and Destructors

        #endregion

        #region Events
        #endregion

        #region Methods
        #region Event handlers
        /// <summary>
        /// It fires when main refresh timer is Elapsed.
        /// </summary>
        private void UpdateGuiTick(object sender, EventArgs e)
        {
            // Check new packet availability.
            if (!m_communication.RealTimeReadMailbox.IsEmpty)
            {
                // The status text is set before parsing, so it shows even when the packet then
                // fails to decode.
                UpdateStatus(TunerResources.ReadingStatus);
                try
                {
                    // The bytes must be loaded with SetByteArray before GetRuntimeValues decodes
                    // them; a malformed packet throws CyRegisterValueException, which is handled
                    // below.
                    byte[] runTimeRegisters = m_communication.RealTimeReadMailbox.Data;
                    m_currentRegRam.SetByteArray(runTimeRegisters);
                    m_currentRegRam.GetRuntimeValues();

                    // A full read decodes every value, not just runtime ones, into both register
                    // copies from the same bytes, then recomputes the dirty state. The flag is
                    // cleared afterwards, so this heavier path runs once per request.
                    if (m_communication.ReadAllRequired)
                    {
                        // The device copy is loaded from the same packet, so it and the current
                        // copy start from identical bytes before UpdateGuiDirtyState compares the
                        // GUI state.
                        m_dutRegRam.SetByteArray(runTimeRegisters);
                        m_dutRegRam.GetValues();

                        m_currentRegRam.GetValues();

                        UpdateGuiDirtyState();

                        m_propertyGrid.Refresh();

                        m_communication.ReadAllRequired = false;
                    }
                }
                catch (CyRegisterValueException)
                {
                    // Read values have incorrect format.
                    // It can be wrong packet size (due to errors during communication)
                    //   or wrong index for group list (due to some errors in device firmware).
                    if (!m_ignoreInvalidPackets)
                    {
                        { // Display message and stop communication.
                            // The timer is stopped while the modal dialog is open, so the tick
                            // cannot run again and raise a second dialog for the next bad packet.
                            m_guiUpdateTimer.Stop();
                            using (CyIgnoreDialog dlg = new CyIgnoreDialog())
                            {
                                dlg.Text = CyParameters.GetComponentName();
                                dlg.ShowDialog();
                                // Ignore sets a flag that suppresses this dialog for all later bad
                                // packets. Abort stops communication and returns, skipping the
                                // widget, bar-chart and chart-queue updates. Any other result just
                                // restarts the timer.
                                if (dlg.DialogResult == DialogResult.Ignore)
                                    m_ignoreInvalidPackets = true;
                                else if (dlg.DialogResult == DialogResult.Abort)
                                {
                                    StopCommunication(null);
                                    return;
                                }
                            }
                            m_guiUpdateTimer.Start();
                        }
                    }
                }

                { // Update widget controls.


                    // This runs even after an ignored decode error, so controls show whatever
                    // values were decoded before the exception.
                    for (int i = 0; i < m_frameControls.Count; i++)
                    {
                        // Only widgets the user has checked are redrawn; unchecked widget controls
                        // keep their last state.
                        if (m_checkedWidgets.Contains(m_frameControls[i].WidgetControl.Widget))
                        {
                            m_frameControls[i].WidgetControl.UpdateState(false);
                        }
                    }
                }
                { // Update graph pane.
                    // The bar chart is rebuilt from the full sensor list on every packet;
                    // unchecked sensors are filtered inside UpdateGraphPane.
                    UpdateGraphPane(m_parameters.Sensors);
                }
            }

            { // Update chart portion.
                // The queue length is read once, so this tick handles at most that many packets;
                // packets that arrive meanwhile wait for the next tick. An empty queue returns
                // here and also skips the timer-stop check at the end.
                int iterCount = m_communication.ChartQueue.GetCount();
                if (iterCount < 1)
                    return;

                int cnt = 0;
                CyMailbox rtRead = null;
                // These dictionaries gather data from all packets handled in this tick, keyed by
                // sensor or widget name, so each chart series gets one batched Add per tick.
                var chartItemList = new Dictionary<string, CyChartPacket>();
                var positionPoints = new Dictionary<string, CyPositionPacket>();
                var widgetsTouches = new Dictionary<string, List<CyChartPacket>>();
                var widgetsPositions = new Dictionary<string, List<CyPositionPacket>>();
                if(m_hasHeatMap)
                {
                    // Lists are created only for checked touchpad widgets of a heat-mapped kind
                    // (CSD or CSX). The sensor loop indexes widgetsTouches by widget name under
                    // the same conditions, so it relies on these entries existing.
                    List<CyWidget> csdCsxWidgets = m_checkedWidgets.FindAll((w) => w.IsTouchpad);
                    foreach (var w in csdCsxWidgets)
                    {
                        if((w.IsCsd && m_hasCsdHeatMap) || (w.IsCsx && m_hasCsxHeatMap))
                        {
                            widgetsTouches.Add(w.Name, new List<CyChartPacket>());
                            widgetsPositions.Add(w.Name, new List<CyPositionPacket>());
                        }
                    }
                }

                do
                {
                    // Both are reset for each packet. item is created on the first qualifying
                    // heat-map sensor of the packet and added to that sensor's widget list; later
                    // qualifying sensors of the same packet append into that same item.
                    CyChartPacket item = null;
                    CyPositionPacket points = null;

                // If mailbox is empty it will return false.
                if (!m_communication.ChartQueue.Dequeue(out rtRead))
                    break;

                m_communication.ChartQueue.GetCount();

                // Each dequeued packet reuses the single m_chartRegRam, so its values must be read
                // out before the next iteration overwrites them.
                m_chartRegRam.SetByteArray(rtRead.Data);

                try
                {
                    // Decode errors are swallowed here, so one bad chart packet does not stop the
                    // batch; the lists below then hold whatever values were decoded.
                    m_chartRegRam.GetValues();
                }
                catch (CyRegisterValueException)
                {
                }

                

                for (int i = 0; i < m_chartRegRam.SnsList.Count; ++i)
                {
                    CyRegRamSensor regSnsRam = m_chartRegRam.SnsList[i];
                    CyChartPacket chartItem;
                    // A sensor's packet is shared across all packets of the tick. With three
                    // queued packets, each list of that sensor grows by three entries.
                    if (chartItemList.ContainsKey(regSnsRam.Sensor.Name))
                        chartItem = chartItemList[regSnsRam.Sensor.Name];
                    else
                    {
                        chartItem = new CyChartPacket();
                        chartItemList.Add(regSnsRam.Sensor.Name, chartItem);
                    }

                    // Unchecked sensors still get one null entry per packet, so every series
                    // advances by the same number of points and the x positions stay aligned.
                    if (IsSensorChecked(regSnsRam.Sensor))
                    {
                        chartItem.Raw.Add((int)regSnsRam.Raw[0].Value);
                        chartItem.Bsln.Add((int)regSnsRam.Bsln[0].Value);
                        chartItem.Diff.Add((int)regSnsRam.Diff.Value);
                        chartItem.Status.Add(regSnsRam.Sensor.IsTouched ? 1 : 0);
                    }
                    else
                    {
                        chartItem.Raw.Add(null);
                        chartItem.Bsln.Add(null);
                        chartItem.Diff.Add(null);
                        chartItem.Status.Add(null);
                    }

                    if(m_hasHeatMap)
                    {
                        var sns = regSnsRam.Sensor;
                        var w = sns.Widget;
                        // Sensor values go to the heat map only when the owning widget is checked
                        // and its kind has a heat map, matching how the lists were created above.
                        if(IsWidgetChecked(w) && ((w.IsCsd && m_hasCsdHeatMap) || (w.IsCsx && m_hasCsxHeatMap)))
                        {
                            if (item == null)
                            {
                                item = new CyChartPacket();
                                widgetsTouches[sns.Widget.Name].Add(item);
                            }
                            item.Raw.Add((int)regSnsRam.Raw[0].Value);
                            item.Bsln.Add((int)regSnsRam.Bsln[0].Value);
                            item.Diff.Add((int)regSnsRam.Diff.Value);
                            item.Status.Add(regSnsRam.Sensor.IsTouched ? 1 : 0);
                        }
                    }

                }

                for (int i = 0; i < m_chartRegRam.WdgtList.Count; ++i)
                {
                    CyRegRamWidget regWdgtRam = m_chartRegRam.WdgtList[i];

                    // Widgets with a position feed the position chart. Otherwise, checked CSX
                    // widgets with touch data feed the heat map when a CSX heat map exists.
                    if (regWdgtRam.Widget.HasPosition)
                    {
                        // One position packet per widget gathers points from every packet of this
                        // tick, like chartItemList does for sensors.
                        if (positionPoints.ContainsKey(regWdgtRam.Widget.Name))
                            points = positionPoints[regWdgtRam.Widget.Name];
                        else
                        {
                            points = new CyPositionPacket();
                            positionPoints.Add(regWdgtRam.Widget.Name, points);
                        }

                        // Test for correspondence to "undefined" position.
                        ushort? xValue = null;
                        // X comes from PosX when present, else from the first Position entry; Y
                        // comes only from PosY. A value left null means that axis has no register,
                        // and nothing is added for it.
                        ushort? yValue = null;
                        if (regWdgtRam.HasPosX)
                            xValue = regWdgtRam.PosX.GetValue<ushort>(0xFFFF);
                        else if (regWdgtRam.HasPosition)
                            xValue = regWdgtRam.Position[0].GetValue<ushort>(0xFFFF);
                        if (regWdgtRam.HasPosY)
                            yValue = regWdgtRam.PosY.GetValue<ushort>(0xFFFF);

                        // A read of 0xFFFF is the undefined position and is stored as a null
                        // point. For example, 0xFFFF becomes a gap, while 120 becomes 120.
                        if (xValue != null)
                        {
                            if (xValue == 0xFFFF)
                                xValue = null;
                            points.PosX.Add((int?)xValue);
                        }
                        if (yValue != null)
                        {
                            if (yValue == 0xFFFF)
                                yValue = null;
                            points.PosY.Add((int?)yValue);
                        }
                    }
                    else if (m_hasCsxHeatMap && regWdgtRam.HasTouch && IsWidgetChecked(regWdgtRam.Widget))
                    {
                        ushort? tmpX = null;
                        ushort? tmpY = null;
                        // The status value is indexed by the widget's index i in WdgtList; a value
                        // of zero means no touch, and nothing is added for the widget in this
                        // packet.
                        var snsStatus = m_chartRegRam.SnsStatus.GetValue(i);
                        if (snsStatus > 0)
                        {
                            // Iterate through touch tracks and collect points
                            points = new CyPositionPacket();
                            // Each touched packet adds a new position packet holding one X/Y pair
                            // per touch track. Unlike the position chart, 0xFFFF values are kept
                            // as they are here.
                            widgetsPositions[regWdgtRam.Widget.Name].Add(points);

                            for (int j = 0; j < regWdgtRam.Touch.Count; j++)
                            {
                                tmpX = regWdgtRam.Touch[j].X.GetValue<ushort>(0xFFFF);
                                tmpY = regWdgtRam.Touch[j].Y.GetValue<ushort>(0xFFFF);

                                points.PosX.Add((int?)tmpX);
                                points.PosY.Add((int?)tmpY);
                            }
                        }
                    }
                }
                } while (rtRead != null && iterCount > ++cnt);

                // Each sensor's batch is appended to its four series at once; RemoveExtraPoints
                // then trims each series after the append.
                foreach (KeyValuePair<string, CyChartPacket> kvp in chartItemList)
                {
                    FastLine snsRawCnt = m_snsDataChart.GetRawCountsSeries(kvp.Key);
                    FastLine snsBsCnt = m_snsDataChart.GetBaselineSeries(kvp.Key);
                    FastLine snsDiff = m_snsSignalChart.GetSeries(kvp.Key);
                    FastLine snsStatus = m_snsStatusChart.GetSeries(kvp.Key);
                    snsRawCnt.Add(kvp.Value.Raw.ToArray());
                    snsBsCnt.Add(kvp.Value.Bsln.ToArray());
                    snsDiff.Add(kvp.Value.Diff.ToArray());
                    snsStatus.Add(kvp.Value.Status.ToArray());
                    m_snsDataChart.RemoveExtraPoints(snsRawCnt);
                    m_snsDataChart.RemoveExtraPoints(snsBsCnt);
                    m_snsSignalChart.RemoveExtraPoints(snsDiff);
                    m_snsStatusChart.RemoveExtraPoints(snsStatus);
                }

                foreach (KeyValuePair<string, CyPositionPacket> kvp in positionPoints)
                {
                    // The X and Y series are fed only when points were collected for that axis;
                    // the Y series may not exist for a widget, so it is null-checked.
                    if (kvp.Value.HasPosX)
                    {
                        FastLine widgetXPosSeries = m_positionChart.GetXPosSeries(kvp.Key);
                        widgetXPosSeries.Add(kvp.Value.PosX.ToArray());
                        m_positionChart.RemoveExtraPoints(widgetXPosSeries);
                    }
                    if (kvp.Value.HasPosY)
                    {
                        FastLine widgetYPosSeries = m_positionChart.GetYPosSeries(kvp.Key);
                        if (widgetYPosSeries != null)
                        {
                            widgetYPosSeries.Add(kvp.Value.PosY.ToArray());
                            m_positionChart.RemoveExtraPoints(widgetYPosSeries);
                        }
                    }
                }

                // Each touchpad view gets the touch and position lists gathered for its widget.
                // Both dictionaries are filled together, so a widget is either in both or in
                // neither.
                if (m_hasHeatMap)
                {
                    for (int i = 0; i < m_touchpadViewControlList.Count; ++i)
                    {
                        var name = m_touchpadViewControlList[i].TouchpadWidget.Name;
                        if (widgetsPositions.ContainsKey(name) && widgetsTouches.ContainsKey(name))
                        {
                            m_touchpadViewControlList[i].ProcessNewPackets(widgetsPositions[name], widgetsTouches[name]);
                        }
                    }
                }

                // Once communication has stopped, both refresh timers stop. This is reached only
                // on a tick that found queued chart data.
                if (!m_communication.IsRunning)
                {
                    m_guiUpdateTimer.Stop();
                    m_propertyGridUpdateTimer.Stop();
                }
            }
        }

        /// <summary>
        /// Displays the refresh rate and the status bar information.
        /// This method is invoked by the status bar update timer.
        /// </summary>
        private void UpdateStatusBarTick(object sender, EventArgs e)
        {
            // Summary info is requested on every status-bar tick.
            m_communication.RequestSummaryInfo = true;

            // Get the number of processed packets.
            uint newPacketsCount = (uint)m_communication.GetPacketCount();
            // The rate is a weighted average in which the previous count counts twice. All terms
            // are integers, so the division truncates: new 30, previous 24, interval 1000 ms gives
            // (30+24+24)/3 = 26, times 1000/1000 = 26 pkts/s.
            const int k = 3;
            // Get the timer interval.
            int timerInterval = m_statusBarUpdateTimer.Interval;

            // Calculate refresh rate.
            double newValue = ((newPacketsCount + m_prevPacketsCount + m_prevPacketsCount) / k) * 1000 / timerInterval;

            // Round the calculated value.
            string newText = newValue > 5 ? Math.Truncate(newValue).ToString() : newValue.ToString("g1");

            // The current count is kept for the weighting on the next tick.
            m_prevPacketsCount = newPacketsCount;

            // Display refresh rate.
            m_tsslRefreshRate.Text = string.Format("{0}{1}", newText, "pkts/s");
            // Static I2C info is filled once after a reset, while the voltage is refreshed on
            // every tick.
            UpdateStatusBarStaticInfo();
            UpdateSupplyVoltage();
        }

        /// <summary>
        /// Update the property grid view if the user is not changing the Finger Capacitance value.
        /// </summary>
        private void UpdatePropertyGridTick(object sender, EventArgs e)
        {
            // Check if the Finger Capacitance item is available
            if ((m_selectedWidget != null && m_selectedWidget.IsCsd) ||
                (m_selectedSensor != null && m_selectedSensor.Widget.IsCsd &&
                m_parameters.Settings.IsSmartSenseAutoEnabled))
            {
                // The property grid is refreshed unless the focus is inside the grid, as the
                // grid's child or grandchild, and the selected row is the finger-capacitance row.
                // This way, a periodic refresh does not overwrite a value the user is typing.
                Control focusedControl = CyGuiExtensions.FindFocusedControl(this);

                // The label must match the grid row text exactly; if it differs, the grid
                // refreshes even while the user is editing that row.
                const string fingerCapacitanceLabel = "Finger capacitance (pF)";

                // Check if the focus is moved from the Finger Capacitance item
                if (focusedControl == null || (focusedControl.Parent != m_propertyGrid && focusedControl.Parent.Parent != m_propertyGrid) ||
                    (m_propertyGrid.SelectedGridItem == null || m_propertyGrid.SelectedGridItem.Label != fingerCapacitanceLabel))
                {
                    // Update the Finger Capacitance value on the form
                    m_propertyGrid.Refresh();
                }
            }
        }

        /// <summary>
        /// Updates data on chart pane.
        /// </summary>
        private void UpdateGraphPane(List<CySensor> sensors)
        {
            List<CyBarChart.CyBarItem> items = new List<CyBarChart.CyBarItem>();
            for (int i = 0; i < sensors.Count; ++i)
            {
                CySensor item = sensors[i];
                if (IsSensorChecked(item))
                {
                    // X is the sensor's 1-based index in the full list, so unchecked sensors leave
                    // gaps. With A, B and C where B is unchecked, A is at 1 and C is at 3.
                    items.Add(new CyBarChart.CyBarItem(item.Name, new Point(i + 1, item.SignalValue)));
                }
            }
            m_barChart.UpdateChart(items);
        }

        /// <summary>
        /// Resets the content of status bar elements.
        /// </summary>
        private void ResetStatusBarItems()
        {
            UpdateStatus(string.Empty);

            // "-" also serves as a marker: UpdateStatusBarStaticInfo fills the address and clock
            // only while the address text is "-", so resetting here makes them reload on the next
            // connection.
            m_tsslSlaveAddressValue.Text = "-";
            m_tsslI2cClockValue.Text = "-";
            m_tsslSupplyVoltageValue.Text = "-";
            m_tsslRefreshRate.Text = "-";
        }

        /// <summary>
        /// Updates the status bar items with "Slave Address" and "I²C Clock" values.
        /// </summary>
        private void UpdateStatusBarStaticInfo()
        {
            // Check if these status bar items are already display the actual values.
            if (m_tsslSlaveAddressValue.Text != "-")
                return;

            // Without I2C protocol info (for example, before it is received), the items stay "-"
            // and are tried again on the next tick.
            if (m_communication.ProtocolInfo == null || m_communication.ProtocolInfo.I2cProtocolInfo == null)
                return;

            m_tsslSlaveAddressValue.Text = m_communication.ProtocolInfo.I2cProtocolInfo.Address.ToHex();
            m_tsslI2cClockValue.Text = string.Format("{0} KHz", m_communication.ProtocolInfo.I2cProtocolInfo.FrequencyKHz);
        }

        /// <summary>
        /// Updates the "Supply Voltage" status bar item with actual value.
        /// </summary>
        private void UpdateSupplyVoltage()
        {
            if (m_communication.ProtocolInfo == null || m_communication.ProtocolInfo.I2cProtocolInfo == null)
                return;

            CyI2cProtocolInfo i2cProtocolInfo = m_communication.ProtocolInfo.I2cProtocolInfo;

            if (i2cProtocolInfo.VoltageADC > 0)
            {
                // VoltageADC is divided by 1000 and shown in volts, rounded to two places: 3300 is
                // shown as 3.3 V. Zero or a negative value shows "-".
                m_tsslSupplyVoltageValue.Text = string.Format("{0} V",
                                                              Math.Round((double)i2cProtocolInfo.VoltageADC / 1000, 2));
            }
            else
                m_tsslSupplyVoltageValue.Text = "-";
        }

        /// <summary>
        /// Close communication.
        /// </summary>
        private void CloseCommunication()
        {
            if (m_communication.IsRunning)
            {
                // IsAppClosing is set before Stop, so the stop runs with the closing flag already
                // on. Disconnect follows only if a connection is still open.
                m_communication.IsAppClosing = true;
                m_communication.Stop();
            }

            if (m_communication.IsConnected)
                m_communication.Disconnect();
        }

        /// <summary>
        /// Do some actions before closing the form: save tuner preferences, merge sensors, close com port.
        /// </summary>
        private void CyMainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // In automation mode the form closes with Cancel, without saving preferences, merging
            // changes or closing communication here.
            if (m_initialParameters.IsAutomationMode)
            {
                DialogResult = DialogResult.Cancel;
                return;
            }

            // Save all changes in tuner preferences.
            bool preferencesSaved = SaveTunerPreferences();

            // OK is the default result; the merge outcome below may change it to Cancel or block
            // the close entirely.
            DialogResult = DialogResult.OK;

            // Changes made to tuner parameters in the GUI must be saved if the GUI closed because project opened in Seq/Sel editor,
            //   or if user clicked OK or Apply button, discarded in other cases.
            CyEMergeStatus mergeResult = m_initialParameters.MergeTunerChanges(m_parameters, true);
            switch (mergeResult)
            {
                // Validation error - abort close operation:
                case CyEMergeStatus.MergeCancelled:
                    // A validation failure keeps the form open: e.Cancel is set and the method
                    // returns before CloseCommunication, so the connection stays active.
                    e.Cancel = true;
                    return;

                case CyEMergeStatus.MergeDone:    // Merged successfully. Have changes been applied earlier?
                    // If changes were applied earlier, the merged parameters are committed.
                    // Otherwise, a failed preference save makes the result Cancel, but the form
                    // still closes because e.Cancel is not set.
                    if (m_appliedToProject)
                    {
                        m_initialParameters.SetCommitParams();
                    }
                    else if (!preferencesSaved)
                    {
                        // Preferences were not saved correctly, so let's cancel the GUI close.
                        DialogResult = DialogResult.Cancel;
                    }
                    break;

                case CyEMergeStatus.NoDiff:
                    break;

                case CyEMergeStatus.MergeError:
                    DialogResult = DialogResult.Cancel;
                    break;


            }
            // Every path that lets the form close reaches this point, so communication is stopped
            // and disconnected after the merge.
            CloseCommunication();
        }

        /// <summary>
        /// When the form is first shown, it closes the splash screen and reconnects to the last
        /// used port only if that port can be selected. It then subscribes to automation commands
        /// and runs the performance test.
        /// </summary>
        private void CyMainForm_Shown(object sender, EventArgs e)
        {
            CySplashScreen.CloseSplashScreen();
            if (!String.IsNullOrEmpty(m_preferences.View.LastConnectedPort) &&
                m_communication.SelectPort(m_preferences.View.LastConnectedPort) == CyECommError.SUCCESS)
            {
                Connect(m_preferences.View.LastConnectedPort);
            }

            m_initialParameters.AutoCmdSent += ProcessAutoCmd;
            CyPerformance.ProcessPerformanceTest(m_parameters, this, m_preferences.View.LastConnectedPort);
        }

        /// <summary>
        /// Handles the VisibleChanged event of the tabStripPage.
        /// </summary>
        private void tabStripPage_VisibleChanged(object sender, EventArgs e)
        {
            // VisibleChanged fires for pages being hidden as well, so only the page that is now
            // selected is acted on; its Tag must hold a CyEGuiTabs value.
            var tabStripPage = sender as ActiproSoftware.UIStudio.TabStrip.TabStripPage;
            if (tabStripPage.IsSelected)
            {
                m_activeTab = (CyEGuiTabs)tabStripPage.Tag;
                // These calls run each time the tab is selected: CSX touchpad widget controls call
                // OwnCustomControl for the widget view, and the touchpad view's first child
                // control calls OwnChartControl.
                if (m_activeTab == CyEGuiTabs.WidgetView)
                {
                    foreach (CyWidgetFrameControl w in m_frameControls)
                    {
                        if (w.WidgetControl.Widget.IsCsxTouchpad)
                        {
                            w.WidgetControl.OwnCustomControl();
                        }
                    }
                }
                else if (m_hasHeatMap && (m_activeTab == CyEGuiTabs.TouchpadView))
                {
                    CyTouchpadViewControl control = tabStripPage.Controls[0] as CyTouchpadViewControl;
                    control.OwnChartControl();
                }
                UpdateGraphSetupState();
            }
        }

        /// <summary>
        /// Handles the CommunicationError event of the m_communication.
        /// </summary>
        private void m_communication_CommunicationError(object sender, CyCommunicationErrorEventArgs e)
        {
            // SUCCESS is ignored. A lost connection triggers a full disconnect, while other errors
            // only stop communication. The error code is recorded for automation before the
            // message is shown.
            if (e.ErrorCode != CyECommError.SUCCESS)
            {
                if (e.ErrorCode == CyECommError.ERR_NOT_CONNECTED)
                {
                    Disconnect(null);
                }
                else
                {
                    StopCommunication(null);
                }

                m_automation.CommunicationError = e.ErrorCode;

                string message = CyEnumUtils.GetCommErrorDescription(e.ErrorCode);
                CyTunerGuiHelper.ShowErrorMessage(m_initialParameters.IsAutomationMode, message);
            }
        }

        /// <summary>
        /// Turn off SyncRead.
        /// </summary>
        private void m_communication_SyncReadError(object sender, EventArgs e)
        {
            // A sync-read failure turns off the availability of sync mode rather than stopping
            // communication.
            ToggleSyncModeAvailability(false);
        }

        private void m_display_graph_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking the option collapses the graph panel; the graph setup state is then
            // updated to match.
            m_split_container.Panel2Collapsed = !m_chbDisplayTouchSignalGraph.Checked;
            UpdateGraphSetupState();
        }

        /// <summary>
        /// When number of displayed samples was changed, perform chart update.
        /// </summary>
        private void m_numSamples_TextChanged(object sender, EventArgs e)
        {
            // val starts at the current maximum, and the charts are updated only when the parsed
            // value differs from it, so retyping the same number does nothing.
            int val = m_snsDataChart.XAxisMaximum;
            int.TryParse(m_numSamples.Text, out val);
            if (val != m_snsDataChart.XAxisMaximum)
            {
                UpdateChartsMaxPointsValue(val);
            }
        }

        private void m_sync_read_on_CheckedChanged(object sender, EventArgs e)
        {
            SetSyncRead(m_chbSyncRead.Checked);
            m_propertyGrid.Refresh();
        }

        private void SetSyncRead(bool isOn)
        {
            // The setting goes to both the communication layer and the parameters, so the
            // dirty-state check sees the parameter change.
            m_communication.SyncRead = isOn;
            m_parameters.SyncRead = isOn;
            UpdateGuiDirtyState();
        }

        /// <summary>
        /// Clears the data of all charts.
        /// </summary>
        private void m_clear_button_Click(object sender, EventArgs e)
        {
            // This clears the four time-series charts; the bar chart is not cleared here.
            m_snsDataChart.ClearData();
            m_snsSignalChart.ClearData();
            m_snsStatusChart.ClearData();
            m_positionChart.ClearData();
        }

        /// <summary>
        /// Show hide charts legend.
        /// </summary>
        private void m_chbShowLegend_CheckedChanged(object sender, EventArgs e)
        {
            // The new state is the opposite of the data chart's current legend, not the checkbox
            // value, and every chart and the bar chart's sensor names follow that one state.
            bool showLgnd = m_snsDataChart.Chart.Legend.Visible;
            m_snsDataChart.Chart.Legend.Visible = !showLgnd;
            m_snsSignalChart.Chart.Legend.Visible = !showLgnd;
            m_snsStatusChart.Chart.Legend.Visible = !showLgnd;
            m_positionChart.Chart.Legend.Visible = !showLgnd;
            m_barChart.ShowSensorNames = !showLgnd;
            UpdateSnsDataChartCheckBoxVisibility();
            UpdatePositionChartCheckBoxVisibility();
            UpdateGraphSetupState();
            RefreshCharts();
        }

        private void m_chbShowMarks_CheckedChanged(object sender, EventArgs e)
        {
            // Only the first bar series gets the marks setting; with no series this does nothing.
            if (m_barChart.Series.Count > 0)
                m_barChart.Series[0].Marks.Visible = m_chbShowMarks.Checked;
        }

        /// <summary>
        /// Start snr test
        /// </summary>
        private void m_snrView_SnrTestStarted(object sender, EventArgs e)
        {
            // The graph view, widget view and widget explorer are disabled while the SNR test
            // runs, and re-enabled when it finishes.
            this.m_graphViewPage.Enabled = false;
            this.m_widgetViewPage.Enabled = false;
            this.m_dockWidgetExplorer.Enabled = false;
        }

        /// <summary>
        /// Stop snr test
        /// </summary>
        private void m_snrView_SnrTestFinished(object sender, EventArgs e)
        {
            this.m_graphViewPage.Enabled = true;
            this.m_widgetViewPage.Enabled = true;
            this.m_dockWidgetExplorer.Enabled = true;
        }
        #endregion
        #endregion
    }
}
