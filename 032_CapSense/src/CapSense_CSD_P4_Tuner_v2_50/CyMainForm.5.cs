/*
 * Runs the tuner window's periodic GUI refresh and a few selection, layout and disposal handlers.
 * Each timer tick first moves the shared schematic control between the tuning and validation tabs
 * when needed. It then copies what the communication object has buffered into the parameter model:
 * thresholds, first-read calibration values, scan-slot signals, centroid and matrix positions, and
 * gesture records. After that it updates the status bar, SNR box, property grids and graphs, and
 * finally flushes queued log lines. The sensor and filter helpers point the property grids at the
 * selected scan slot, and Dispose unhooks the sensor-selection events wired to this form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CapSense_CSD_P4_v2_50;

namespace CapSense_CSD_P4_Tuner_v2_50
{
    public partial class CyMainForm : Form
    {
        /// <summary>
        /// Cast to int and passed to UpdateFlashing; with default enum numbering Visible is 0 and
        /// Invisible is 1.
        /// </summary>
        private enum CyEnumVisibility
        {
            Visible, Invisible
        }

        /// <summary>
        /// Does nothing until m_packParams exists. Every later step reads the generator lists and
        /// settings from it.
        /// </summary>
        private void timerUpdateGUI_Tick(object sender, EventArgs e)
        {
            // Filled through the ref argument of m_comm.m_queuePositions.Dequeue; it holds one
            // list of channel values per finger.
            List<List<ushort>> listPos = null;
            if (m_packParams == null)
            {
                return;
            }
            bool isWidgetsParametersChanged = false;
            CyMailboxOutbox outData = null;
            List<CyMailboxOutbox> listGestures = null;

            // Captured before the schematic is moved, so the widget-state update at the end of the
            // tick uses the tab that was selected when the tick began.
            bool isValidationModeSelected = tabsMain.SelectedIndex == tabsMain.Pages.IndexOf(tabTuning) || tabsMain.SelectedIndex == tabsMain.Pages.IndexOf(tabValidation);
            if (m_pSchematic != null)
            {
                // The schematic is a single control shared by two tabs. It is moved only when the
                // selected tab does not already contain it, so the move runs once per tab switch
                // and not on every tick.
                if (tabsMain.SelectedIndex == tabsMain.Pages.IndexOf(tabTuning) &&
                    !tabTuning.Controls.Contains(m_pSchematic))
                {
                    m_packParams.m_tunProps.m_isValidationMode = false;
                    m_relationsControl.UpdateFlashing((int)CyEnumVisibility.Visible);
                    // Layout is suspended while the control is removed and re-added.
                    // ResumeLayout(true) then does the pending layout in one pass.
                    SuspendLayout();
                    if (tabValidation.Controls.Contains(m_pSchematic))
                    {
                        tabValidation.Controls.Remove(m_pSchematic);
                    }
                    tabTuning.Controls.Add(m_pSchematic);
                    m_pSchematic.BringToFront();
                    // On the tuning tab every widget frame is made visible again, which restores
                    // the SmartSense frames hidden in validation mode.
                    foreach (Control ctrl in m_pSchematic.Controls)
                    {
                        if (ctrl is CyWidgetFrameControl)
                        {
                            (ctrl as CyWidgetFrameControl).UpdateSelected();
                            (ctrl as CyWidgetFrameControl).Visible = true;
                        }
                    }
                    ResumeLayout(true);
                }
                else if (tabsMain.SelectedIndex == tabsMain.Pages.IndexOf(tabValidation) &&
                    !tabValidation.Controls.Contains(m_pSchematic))
                {
                    SuspendLayout();
                    m_packParams.m_tunProps.m_isValidationMode = true;
                    if (tabTuning.Controls.Contains(m_pSchematic))
                    {
                        tabTuning.Controls.Remove(m_pSchematic);
                    }
                    tabValidation.Controls.Add(m_pSchematic);
                    m_pSchematic.BringToFront();
                    foreach (Control ctrl in m_pSchematic.Controls)
                    {
                        if (ctrl is CyWidgetFrameControl)
                        {
                            (ctrl as CyWidgetFrameControl).UpdateSelected();
                            // In validation mode only SmartSense widget frames are hidden; all
                            // others keep their current visibility.
                            if ((ctrl as CyWidgetFrameControl).Widget.WidgetType == CySensorType.SmartSense)
                            {
                                (ctrl as CyWidgetFrameControl).Visible = false;

                            }
                        }

                    }
                    m_relationsControl.UpdateFlashing((int)CyEnumVisibility.Visible);
                    ResumeLayout(true);
                }
                // Copied on every tick while the schematic exists, so the schematic always follows
                // the mode flag set above.
                m_pSchematic.m_isValidationMode = m_packParams.m_tunProps.m_isValidationMode;
            }

            // The latest widget data packet buffered by the communication object; null until one
            // has been received.
            outData = m_comm.m_bufferWidgetData;
            if (outData != null)
            {
                //Update widget thresholds only for trackpad.
                if (m_packParams.m_settings.TuningMethod == CyTuningMethodOptions.TrackpadOnly)
                {
                    // Index wdgtIndex is used both into m_listWidgetCSHL and into the Settings
                    // arrays, so those arrays must follow the same widget order. An incoming value
                    // is accepted only if it lies inside the range allowed for the current widget
                    // resolution. Out-of-range values are ignored and the old setting is kept.
                    for(int wdgtIndex=0; wdgtIndex<m_packParams.m_generator.m_listWidgetCSHL.Count; ++wdgtIndex)
                    {
                        CyTuningProperties twProp = m_packParams.m_generator.m_listWidgetCSHL[wdgtIndex].GetWidgetProperties();

                        // The change flag is set only when a value really differs, so the property
                        // grids are refreshed later only when something changed.
                        if (CyCsConst.C_FINGER_THRESHOLD(m_packParams.m_settings.m_widgetResolution).CheckRange(outData.Settings.FingerThreshold[wdgtIndex]))
                        {
                            if (twProp.m_fingerThreshold != outData.Settings.FingerThreshold[wdgtIndex])
                            {
                                isWidgetsParametersChanged = true;
                                twProp.m_fingerThreshold = outData.Settings.FingerThreshold[wdgtIndex];
                            }
                        }
                        if (CyCsConst.C_NOISE_THRESHOLD(m_packParams.m_settings.m_widgetResolution).CheckRange(outData.Settings.NoiseThreshold[wdgtIndex]))
                        {
                            if (twProp.m_noiseThreshold != outData.Settings.NoiseThreshold[wdgtIndex])
                            {
                                isWidgetsParametersChanged = true;
                                twProp.m_noiseThreshold = outData.Settings.NoiseThreshold[wdgtIndex];
                            }
                        }
                        // The range check here is done on the coefficient worked out from the
                        // incoming finger threshold. When it passes, the incoming Hysteresis entry
                        // for the same widget is copied if it differs.
                        int hysteresisCoeff = QuameRaConst.GetHisteresisCoefficient(outData.Settings.FingerThreshold[wdgtIndex]);
                        if (CyCsConst.C_HYSTERESIS(m_packParams.m_settings.m_widgetResolution).CheckRange(hysteresisCoeff))
                        {
                            if (twProp.m_hysteresis != outData.Settings.Hysteresis[wdgtIndex])
                            {
                                isWidgetsParametersChanged = true;
                                twProp.m_hysteresis = outData.Settings.Hysteresis[wdgtIndex];
                            }
                        }
                    }
                }

                // Unpack FirstRead prototol data
                CyMailboxOutboxSettingsFirstRead outDataFirstRead = m_comm.m_bufferWidgetDataFistRead;
                // First-read data is applied once per arrival: the Updated flag is cleared after
                // use, so later ticks skip this block until the communication side sets it again.
                if (outDataFirstRead != null)
                {
                    if (outDataFirstRead.Updated)
                    {
                        if (m_packParams.m_settings.TuningMethod == CyTuningMethodOptions.TrackpadOnly ||
                            m_packParams.m_settings.EnableAutoCalibration)
                        {
                            // IDAC values are indexed per scan slot. IDAC2 is copied only when
                            // more than one IDAC is configured or the method is trackpad-only;
                            // otherwise the existing IDAC2 setting stays.
                            for (int layerIndex = 0; layerIndex < m_packParams.m_generator.m_listSS.Count; ++layerIndex)
                            {
                                m_packParams.m_generator.m_listSS[layerIndex].m_idac1Settings = outDataFirstRead.Idac1Value[layerIndex];
                                if (m_packParams.m_settings.IdacCount > 1 || 
                                    m_packParams.m_settings.TuningMethod == CyTuningMethodOptions.TrackpadOnly)
                                {
                                    m_packParams.m_generator.m_listSS[layerIndex].m_idac2Settings = outDataFirstRead.Idac2Value[layerIndex];
                                }
                            }
                        }

                        // Scan resolution is set per widget, while the clock dividers are set per
                        // scan slot layer up to m_totalScanSlotLayers.
                        if (m_packParams.m_settings.TuningMethod == CyTuningMethodOptions.TrackpadOnly)
                        {
                            // scans from csa component only for pure trackpad
                            for (int layerIndex = 0; layerIndex < m_packParams.m_generator.m_listWidget.Count; ++layerIndex)
                            {
                                CyTuningProperties twProp = m_packParams.m_generator.m_listWidget[layerIndex].GetWidgetProperties();
                                twProp.SetCustomScanResolution(outDataFirstRead.ScanResolution[layerIndex]);
                            }

                            for (int layerIndex = 0; layerIndex < m_packParams.m_generator.m_totalScanSlotLayers; ++layerIndex)
                            {
                                // A modulator divider outside the range for the detected CSD IP
                                // block version is dropped and the current divider is kept.
                                byte modClk = outDataFirstRead.ModulatorDivider[layerIndex];
                                if (CyCsConst.C_MODULATOR_DIVIDER(m_packParams.m_settings.IsCsdIpBlockVer0()).CheckRange(modClk))
                                {
                                    m_packParams.m_generator.m_listSS[layerIndex].m_modulatorDivider = modClk;
                                }

                                // The sense clock divider is worked out from both the analog
                                // switch divider and the modulator divider of the same layer. The
                                // result is range-checked against the limits for the IP block
                                // version.
                                byte senseClk = m_packParams.m_settings.CalculateAnalogSwitchDividerValue(outDataFirstRead.AnalogSwitchDivider[layerIndex],
                                    outDataFirstRead.ModulatorDivider[layerIndex]);
                                if (CyCsConst.C_SENSE_CLOCK_DIVIDER(m_packParams.m_settings.IsCsdIpBlockVer0()).CheckRange(senseClk))
                                {
                                    m_packParams.m_generator.m_listSS[layerIndex].m_senseClockDivider = senseClk;
                                }
                            }
                        }

                        outDataFirstRead.Updated = false;
                        // Set even when none of the copied values differed, so the grids always
                        // redraw after a first-read packet.
                        isWidgetsParametersChanged = true;
                    }
                }
            }

            // A separate pass over the same buffer, reading live per-scan-slot state no matter
            // which tuning method is chosen.
            if (m_comm.m_bufferWidgetData != null)
            {
                List<CyScanSlot> ssList = m_packParams.m_generator.m_listSS;
                outData = m_comm.m_bufferWidgetData;
                // Update scan slots
                int totalCount = ssList.Count;
                // OnState and Signal are indexed by scan slot position, so they must hold at least
                // as many entries as m_listSS.
                for (int index = 0; index < totalCount; ++index)
                {
                    ssList[index].m_isTouched = outData.OnState[index];
                    ssList[index].m_signalValue = outData.Signal[index];
                }

                // centroidsIndex walks CentroidPosition over the centroid widgets. centroidsCount
                // counts gesture trackpad halves until a pair is complete. gestureIndex counts
                // centroid widgets whose position was read and picks the first channel for each
                // finger list.
                int centroidsIndex = 0, centroidsCount = 0, gestureIndex=0;
                // Number of consecutive channel values copied into each finger's list.
                const int TrackpadSignalsCount = 4;
                for (int scanSlotIndex = 0; scanSlotIndex < m_packParams.m_generator.m_listWidget.Count; ++scanSlotIndex)
                {
                    //Update centroids
                    if (CyCsConst.IsCentroid(m_packParams.m_generator.m_listWidget[scanSlotIndex].m_type))
                    {
                        // Centroid widgets beyond the length of CentroidPosition are left
                        // unchanged and do not advance gestureIndex.
                        if (centroidsIndex < outData.CentroidPosition.Length)
                        {
                            m_packParams.m_generator.m_listWidget[scanSlotIndex].m_position = outData.CentroidPosition[centroidsIndex];
                            ++centroidsIndex;
                            CyTouchPad twProperties = m_packParams.m_generator.m_listWidget[scanSlotIndex] as CyTouchPad;
                            if (twProperties != null)
                            {
                                if (twProperties.IsTrackpadGesture)
                                {
                                    if (CyCsConst.IsMainPartOfWidget(twProperties.m_type))
                                    {
                                        // Only the main part of a gesture trackpad dequeues
                                        // position history, so one dequeue feeds one widget. Each
                                        // finger list is queued into that widget's m_positions.
                                        m_comm.m_queuePositions.Dequeue(ref listPos);
                                        for (int fingerIndex = 0; fingerIndex < listPos.Count; ++fingerIndex)
                                        {
                                            List<ushort> fingerList = new List<ushort>();
                                            // Copies four channels starting at gestureIndex. For
                                            // example, gestureIndex 0 takes channels 0 to 3 and
                                            // gestureIndex 1 takes channels 1 to 4.
                                            for (int channelEnd = TrackpadSignalsCount + gestureIndex, indexChannel = gestureIndex; indexChannel < channelEnd; ++indexChannel)
                                            {
                                                fingerList.Add(listPos[fingerIndex][indexChannel]);
                                            }
                                            twProperties.m_positions.Enqueue(fingerList);
                                        }
                                    }

                                    // Taken from the frame's first TouchedFingersCount entry; 0xFF
                                    // is treated as no second finger.
                                    byte fingersCount = outData.TouchedFingersCount[0];

                                    // centroidsIndex has already been advanced for this widget, so
                                    // +1 reads the entry after the next one. For an X/Y pair at
                                    // widgets 0 and 1, X reads [0] with its second finger at [2],
                                    // and Y reads [1] with its second finger at [3].
                                    twProperties.Finger2Position = (fingersCount == 0xFF) ? (ushort)0xFFFF : outData.CentroidPosition[centroidsIndex + 1];
                                    centroidsCount++;

                                    // The second half of a pair completes the two-finger picture.
                                    // X comes from the previous widget and Y from the current one,
                                    // which assumes the two halves are next to each other in
                                    // m_listWidget.
                                    if (centroidsCount == 2)
                                    {
                                        Point finger1 = new Point(
                                        (int)m_packParams.m_generator.m_listWidget[scanSlotIndex - 1].m_position,
                                        (int)m_packParams.m_generator.m_listWidget[scanSlotIndex].m_position);
                                        Point finger2 = new Point(
                                            (int)(m_packParams.m_generator.m_listWidget[scanSlotIndex - 1] as CyTouchPad).Finger2Position,
                                            (int)(m_packParams.m_generator.m_listWidget[scanSlotIndex] as CyTouchPad).Finger2Position);

                                        // An X of 0xFFFF marks an absent finger; it is shown as
                                        // the origin.
                                        if (finger1.X == 0xFFFF)
                                        {
                                            finger1.X = finger1.Y = 0;
                                        }
                                        if (finger2.X == 0xFFFF)
                                        {
                                            finger2.X = finger2.Y = 0;
                                        }

                                        // Gesture records queued since the last tick; each gives
                                        // two touch points in CentroidPosition[0..3] plus a
                                        // gesture id and count.
                                        m_comm.m_queueGesturesData.Dequeue(ref listGestures);
                                        if (listGestures != null)
                                        {
                                            for (int index = 0; index < listGestures.Count; ++index)
                                            {
                                                DateTime time = listGestures[index].CreatedTime;
                                                Point t1 = new Point((int)listGestures[index].CentroidPosition[0], (int)listGestures[index].CentroidPosition[1]);
                                                Point t2 = new Point((int)listGestures[index].CentroidPosition[2], (int)listGestures[index].CentroidPosition[3]);
                                                byte fingersCnt = listGestures[index].TouchedFingersCount[0];
                                                CyEGestures eGesture = (CyEGestures)listGestures[index].GestureId[0];
                                                byte eGestureCnt = listGestures[index].GestureCount[0];

                                                // For zoom and pinch gestures, a missing first touch
                                                // point is replaced by the last stored point.
                                                // Point.IsEmpty is true for (0,0), so a stored
                                                // origin counts as no previous point. Any point
                                                // still missing becomes the origin.
                                                if (t1.X == 0xFFFF)
                                                {
                                                    switch (eGesture)
                                                    {
                                                        case CyEGestures.ZoomDistance:
                                                        case CyEGestures.ZoomIn:
                                                        case CyEGestures.ZoomOut:
                                                        case CyEGestures.PinchHe:
                                                            {
                                                                if (!m_prevFinger1.IsEmpty)
                                                                {
                                                                    t1.X = m_prevFinger1.X;
                                                                    t1.Y = m_prevFinger1.Y;
                                                                }
                                                            }
                                                            break;
                                                    }
                                                    if (t1.X == 0xFFFF)
                                                    {
                                                        t1.X = 0;
                                                        t1.Y = 0;
                                                    }
                                                }
                                                // Same substitution for the second touch point,
                                                // using m_prevFinger2.
                                                if (t2.X == 0xFFFF)
                                                {
                                                    switch (eGesture)
                                                    {
                                                        case CyEGestures.ZoomDistance:
                                                        case CyEGestures.ZoomIn:
                                                        case CyEGestures.ZoomOut:
                                                        case CyEGestures.PinchHe:
                                                            {
                                                                if (!m_prevFinger2.IsEmpty)
                                                                {
                                                                    t2.X = m_prevFinger2.X;
                                                                    t2.Y = m_prevFinger2.Y;
                                                                }
                                                            }
                                                            break;
                                                    }
                                                    if (t2.X == 0xFFFF)
                                                    {
                                                        t2.X = 0;
                                                        t2.Y = 0;
                                                    }
                                                }
                                                //Store previous touch point
                                                switch (eGesture)
                                                {
                                                    case CyEGestures.NoGesture:
                                                    case CyEGestures.ZoomDistance:
                                                    case CyEGestures.ZoomIn:
                                                    case CyEGestures.ZoomOut:
                                                    case CyEGestures.PinchHe:
                                                        break;
                                                    default:
                                                        m_prevFinger1 = t1;
                                                        m_prevFinger2 = t2;
                                                        break;
                                                }

                                                // The data monitor gets the current frame's finger
                                                // count and widget positions. The history line
                                                // instead gets each record's own time, finger count
                                                // and corrected points.
                                                m_dataMonitor.UpdateData(fingersCount, finger1, finger2, eGesture);
                                                m_eventHistoryControl.AppendLine(time, fingersCnt, eGesture, eGestureCnt, t1.X, t1.Y, t2.X, t2.Y);

                                                // Gestures drive the image viewer only while the
                                                // gesture testing tab is selected.
                                                if (tabGestureTesting.IsSelected)
                                                {
                                                    m_imagePdfViewer.ProcessGesture(eGesture);
                                                }
                                            }
                                        }

                                        // Skips the pair's second-finger entries. In the example
                                        // above, index 2 after the Y widget becomes 4, so layout
                                        // X1,Y1,X2,Y2 is consumed per pair.
                                        centroidsIndex += centroidsCount;
                                        centroidsCount = 0;
                                    }
                                }
                            }
                            ++gestureIndex;
                        }
                    }
                }


                // Matrix and button-matrix positions use their own MbPositions array, filled in
                // widget order from index 0.
                centroidsIndex = 0;
                for (int i = 0; i < m_packParams.m_generator.m_listWidget.Count; i++)
                {
                    if (m_packParams.m_generator.m_listWidget[i].m_type == CySensorType.Matrix ||
                        m_packParams.m_generator.m_listWidget[i].m_type == CySensorType.ButtonMatrix)
                    {
                        if (centroidsIndex < outData.MbPositions.Length)
                        {
                            m_packParams.m_generator.m_listWidget[i].m_position = outData.MbPositions[centroidsIndex];
                            ++centroidsIndex;
                        }
                    }
                }
            }
            {

                // Counts as running when no parameter write is pending. While a write is in
                // progress, the sensor panel and schematic are disabled and the status shows the
                // sending text on yellow.
                bool isRunningMode = m_comm.MakeWrite == CyMakeWrite.None;
                if (twSensorProperties.Visible)
                {
                    // The controls and status are updated only when the running state flips, not
                    // on every tick.
                    if (isRunningMode != splitCSide.Enabled)
                    {
                        splitCSide.Enabled = isRunningMode;
                        m_pSchematic.Enabled = isRunningMode;
                        tsbStatus.Text = (isRunningMode) ? QuameRaResources.strRunning : QuameRaResources.strSendingParameters;
                        tsbStatus.BackColor = (isRunningMode) ? Color.LightGreen : Color.Yellow;
                        tsbStatus.Invalidate();
                    }

                    if(m_sensorPropertiesObj.GetScanSlot() != null)
                     cySignalDisplay.UpdateValue(m_sensorPropertiesObj.GetScanSlot().m_signalValue);

                    // SNR is calculated on each tick from the queued SNR samples and the packet
                    // rate but shown only while communication runs. Below 5 is salmon, above 10
                    // green, anything between (for example 7.5) yellow.
                    double snrValue = m_packParams.CalcSNRValue
                        (m_sensorPropertiesObj.GetScanSlot(), m_comm.m_queueSNRData, m_packetsPerSecond);
                    if (m_comm.m_isRunning)
                    {
                        tbSNR.Text = snrValue.ToString("f2");
                        tbSNR.BackColor = (snrValue < 5) ? Color.LightSalmon : ((snrValue > 10) ? Color.LightGreen : Color.Yellow);
                    }

                    // Set by threshold or first-read updates earlier in this tick.
                    if (isWidgetsParametersChanged)
                    {
                        propertiesGeneral.Refresh();
                        propertiesSensor.Refresh();
                    }
                }

                // Graph data is pushed only while the graphing tab is shown; its properties panel
                // is updated whenever it is visible.
                if (tabsMain.SelectedIndex == tabsMain.Pages.IndexOf(tabGraphing))
                {
                    UpdateGraphingDataTick();
                }
                if (twGraphingProperties.Visible)
                {
                    UpdateGraphingPropertiesTick();
                }
                // Refreshes every widget frame's state while the tuning or validation tab was
                // selected at the start of the tick.
                if (isValidationModeSelected)
                {
                    foreach (Control ctrl in m_pSchematic.Controls)
                    {
                        if (ctrl is CyWidgetFrameControl)
                        {
                            (ctrl as CyWidgetFrameControl).Widget.UpdateState(false);
                        }
                    }
                }
            }
            //Store log strings
            m_packParams.MakeLog(m_comm.m_queueLogData);

            // While communication is stopped, the status change handler runs on every tick with
            // null arguments.
            if (!m_comm.m_isRunning)
            {
                ChangeStatus(null,null);
            }
        }

        /// <summary>
        /// The sensor grid shows the scan slot and its widget's properties together. The signal
        /// panel is collapsed for SmartSense slots. The max-value validation handler is then called
        /// directly so the display limits and lines match the new sensor before the grid redraws.
        /// </summary>
        public void SetSensorPropeties(CyScanSlot ss)
        {
            m_sensorPropertiesObj.SelectedObjects = new ICyPropertiesWrapper[2]
            {
                ss,
                ss.m_widget.GetWidgetProperties()
            };

            splitCSide.Panel1Collapsed = ss.WidgetType == CySensorType.SmartSense;
            UpdateMaxValue();
            tbBarMaxValue_Validated(tbBarMaxValue, null);
            cySignalDisplay.UpdateLines();
            propertiesSensor.Refresh();
        }
        
        /// <summary>
        /// Filter properties exist only for gesture trackpads; for any other widget the grid is
        /// cleared.
        /// </summary>
        private void SetFilterProperties(CyScanSlot ss)
        {
            if ((ss.m_widget as CyTouchPad)?.IsTrackpadGesture == true)
            {
                m_filterPropertiesObj.SelectedObjects = new ICyPropertiesWrapper[] { ss.m_widget, (ss.m_widget as CyTouchPad).FilterProperties };
            }
            else
            {
                m_filterPropertiesObj.SelectedObjects = null;
            }
            propertiesFilters.Refresh();
        }

        /// <summary>
        /// Items that are not sensor controls are ignored. A chosen sensor goes through the same
        /// handler as a click on the schematic.
        /// </summary>
        private void cbSelectedSensor_SelectedIndexChanged(object sender, EventArgs e)
        {
            if( !(cbSelectedSensor.SelectedItem is CySensorControl))
            {
                return;
            }
            CySensorControl sens = cbSelectedSensor.SelectedItem as CySensorControl;
            CyMainForm_OnSensorSelected(sens, new CySensorEventArgs(sens.ScanSlot));
        }

        /// <summary>
        /// Every widget's X location is set to int.MaxValue before a forced layout pass, which is
        /// left to place the widgets again.
        /// </summary>
        private void tsmiResetWidgetsLayout_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < m_packParams.m_generator.m_listWidget.Count; i++)
            {
                m_packParams.m_generator.m_listWidget[i].m_location.X = int.MaxValue;
            }
            PerformLayout(true);
        }

        /// <summary>
        /// Detaches this form's SensorSelected handler from every sensor of every widget frame on
        /// the schematic, then disposes the designer components before the base form cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
			    foreach (Control ctrl in m_pSchematic.Controls)
			    {
			        if (ctrl is CyWidgetFrameControl)
			        {
			            foreach (CySensorControl sens in (ctrl as CyWidgetFrameControl).Widget.SegmentList)
			            {
			                sens.SensorSelected -= CyMainForm_OnSensorSelected;
			            }
			        }
			    }
				if (components != null)
					components.Dispose();
			}

			base.Dispose(disposing);
		}
    }
}
