/*
 * These handlers of the main tuner form respond to user actions and timers: property-grid edits
 * that push tuning data to the device, tab and timer ticks that refresh the GUI, the packet-rate
 * label and debug output, context-menu commands on widgets placed on the schematic panel, help,
 * revert, load, close, logging and monitoring toggles, raw debug reads and writes, and touch-field
 * trace settings. Most of them share the parameter object m_packParams and the communication
 * object m_comm. Revert suspends m_comm writes while it copies values from the initial XML
 * snapshot back into the live parameters, then switches m_comm to writing all sensors. Trace
 * settings are applied by walking every CyWidgetFrameControl on m_pSchematic that has a
 * TouchField. Debug text flows from CyComunication.MessageBuffer into m_debuggingStrings and then
 * into the debugging text box.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using System.Threading;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using ActiproSoftware.UIStudio.Bars;
using ActiproSoftware.UIStudio.Bars.Schemas;
using ActiproSoftware.UIStudio.Dock;
using ActiproSoftware.UIStudio.TabStrip;
using Steema.TeeChart.Styles;
using Steema.TeeChart.Export.Image;
using CapSense_CSD_P4_v2_50;
using Microsoft.Win32;

namespace CapSense_CSD_P4_Tuner_v2_50
{
    public partial class CyMainForm: Form
    {
        #region Events

        /// <summary>
        /// Handles when one or more properties, for a particular PropertyGrid are changed, by sending the new properties to the device
        /// </summary>
        /// <param name="s">Sender object</param>
        /// <param name="e">Handled event arguments</param>
        private void propertiesGestures_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
           // Edits are committed and sent only when the tuning method is anything other than
           // CONFIG_SETTING; in that mode the change stays in the grid and Revert is not enabled.
           if (m_packParams.m_settings.TuningMethod != CyTuningMethodOptions.CONFIG_SETTING)
            {
                // Save current state
                m_bRevert.Enabled = true;
                // Revert becomes available as soon as an edit is committed, and the commit runs
                // before the data is sent below.
                m_packParams.SetCommitParams(null, null);
                // The gestures and filters grids share this handler and are told apart by
                // reference; any other sender leaves the status text empty.
                string statusBarMessage = string.Empty;
                if (s == propertiesGestures){
                    statusBarMessage = "Gesture data sent";
                }
                else if (s == propertiesFilters){
                    statusBarMessage = "Filter data sent";
                }
                SendTMGDataToDevice(statusBarMessage);
            }
        }
        #endregion

        private void tabsMain_SelectionChanged(object sender, TabStripPageEventArgs e)
        {
            // Calls the GUI timer's tick handler directly, with null event arguments, so a newly
            // selected tab is refreshed at once instead of on the next tick.
            timerUpdateGUI_Tick(sender, null);
        }

        private void tabValidation_VisibleChanged(object sender, EventArgs e)
        {
            // Flips the menu item rather than deriving its state from Visible, so the item's state
            // alternates on each show or hide of the validation tab.
            tsmiResetWidgetsLayout.Enabled = !tsmiResetWidgetsLayout.Enabled;
        }

        /// <summary>
        /// Timer to print debugging messages.
        /// </summary>
        private void timerPrintMessage_Tick(object sender, EventArgs e)
        {
            // Messages are printed only while the debugging tab is selected; otherwise they remain
            // in CyComunication.MessageBuffer until the tab is shown.
            if (tabsMain.SelectedIndex == tabsMain.Pages.IndexOf(tabDebugging))
            {
                PrintMessages();
            }
        }

        /// <summary>
        /// Update communication speed lable
        /// </summary>
        /// <param name="sender">
        /// Sender object
        /// </param>
        /// <param name="e">
        /// Handled event arguments
        /// </param>
        private void timerSpeedUpdate_Tick(object sender, System.EventArgs e)
        {
            // Get current packets count
            uint packets_count = m_comm.GetPacketsCount();

            // Update packets count
            m_packetsIndex += packets_count;

            // Calculate packets per second.
            double packets_per_second = (double)(packets_count + m_prev_packets_count1 + m_prev_packets_count2) / 3.0 * 1000.0 / (double)timerSpeedUpdate.Interval;

            // Update speed lable
            string packets_speed_text;
            // The rate averages the counts of the last three ticks and scales one interval to one
            // second. Example: Interval 500 ms and counts 14, 12, 10 give 36 / 3 = 12 per
            // interval, times 1000 / 500 = 24 packets per second. Rates above 5 are shown
            // truncated to a whole number, and lower rates with one significant digit, so 2.7 is
            // shown as "3".
            if (packets_per_second > 5.0) {
                packets_speed_text = System.Math.Truncate(packets_per_second).ToString();
            }
            else {
                packets_speed_text = packets_per_second.ToString("g1");
            }

            // The label is the rate text followed directly by the packets unit string from the
            // resources.
            tssbSpeedValue.Text = string.Format("{0}{1}", packets_speed_text, QuameRaResources.strPkts);

            // Convert.ToUInt16 rounds to the nearest integer instead of truncating, so 24.6 is
            // stored as 25 while the label shows 24.
            m_packetsPerSecond = Convert.ToUInt16(packets_per_second);

            // Set prev variable values
            m_prev_packets_count2 = m_prev_packets_count1;
            // Shifts the history by one tick: the oldest count is dropped, and the next tick
            // averages its own count with this one and the one before.
            m_prev_packets_count1 = packets_count;
        }

        /// <summary>
        /// Shared click handler for the widget context-menu items. The sender identifies the item,
        /// and SourceControl is the frame the menu was opened on; nothing happens if the menu was
        /// opened elsewhere.
        /// </summary>
        private void m_miOperation_Click(object sender, EventArgs e)
        {
            if(m_cmsWidgetControl.SourceControl != null && m_cmsWidgetControl.SourceControl is CyWidgetFrameControl)
            {
                // Get current control
                CyWidgetFrameControl widgetFrameControl = m_cmsWidgetControl.SourceControl as CyWidgetFrameControl;

                // Execute context menu commands
                if (sender == m_miSendToBack) {
                    widgetFrameControl.SendToBack();
                }
                else if (sender == m_miBringToFront) {
                    widgetFrameControl.BringToFront();
                }
                else if (sender == m_miZoomIn) {
                    // The return value of Zoom becomes the item's Enabled state, so once it
                    // returns false zoom-in stays disabled until a zoom-out enables it again, and
                    // the opposite holds for zoom-out.
                    m_miZoomIn.Enabled = widgetFrameControl.Zoom(0.1f);
                    m_miZoomOut.Enabled = true;
                }
                else if (sender == m_miZoomOut)
                {
                    m_miZoomOut.Enabled = widgetFrameControl.Zoom(-0.1f);
                    m_miZoomIn.Enabled = true;
                }

                // 2D controls offer only axis flips, and every other widget offers only rotation
                // and flip. The region is reset after any command, including bring-to-front and
                // zoom.
                if (widgetFrameControl.Widget is Cy2DControl)
                {
                    if (sender == m_miFlipColsAxes) {
                        (widgetFrameControl.Widget as Cy2DControl).FlipPart(true, false);
                    }
                    else if (sender == m_miFlipRowsAxes) {
                        (widgetFrameControl.Widget as Cy2DControl).FlipPart(false, false);
                    }
                    else if (sender == m_miFlipColsRowsAxes) {
                        (widgetFrameControl.Widget as Cy2DControl).MakeFlipXY();
                    }
                    widgetFrameControl.SetRegion();
                }
                else
                {
                    if (sender == m_miRotateClockwise) {
                        // Rotation adds plus or minus 90 degrees to the widget's current angle
                        // rather than setting an absolute angle.
                        widgetFrameControl.Widget.RotateWidgetAddToAngle(90);
                    }
                    else if (sender == m_miRotateCounterclockwise) {
                        widgetFrameControl.Widget.RotateWidgetAddToAngle(-90);
                    }
                    else if (sender == m_miFlip) {
                        widgetFrameControl.Widget.Flip(false);
                    }
                    widgetFrameControl.SetRegion();
                }

                // Redraw widget
                widgetFrameControl.Invalidate();
            }
        }

        /// <summary>
        /// In validation mode the menu is cancelled, but the visibility setup below still runs.
        /// </summary>
        private void m_cmsWidgetControl_Opening(object sender, CancelEventArgs e)
        {
            if (m_packParams.m_tunProps != null && m_packParams.m_tunProps.m_isValidationMode) {
                e.Cancel = true;
            }

            // Show all items
            for (int i = 0; i < m_cmsWidgetControl.Items.Count; i++){
                // Every item is made visible first, so items not handled below, such as
                // send-to-back and bring-to-front, always show; the type-specific items are then
                // shown or hidden.
                m_cmsWidgetControl.Items[i].Visible = true;
            }

            // Check source control
            if (m_cmsWidgetControl.SourceControl != null && m_cmsWidgetControl.SourceControl is CyWidgetFrameControl)
            {
                CyWidget widget = (m_cmsWidgetControl.SourceControl as CyWidgetFrameControl).Widget;
                // Rotation is offered only for linear sliders, flip for linear and radial sliders,
                // the axis flips for any 2D control, and zoom only when the 2D control wraps a
                // CyTouchPad flagged as a trackpad gesture.
                bool isSliderWidget = widget is CySliderLinearControl || widget is CySliderRadialControl;
                bool isSliderLinearWidget = widget is CySliderLinearControl;
                bool isTouchPad = widget is Cy2DControl;
                bool isTrackpadGesture = false;

                if (isTouchPad && (widget as Cy2DControl).Widget is CyTouchPad) {
                    isTrackpadGesture = ((widget as Cy2DControl).Widget as CyTouchPad).IsTrackpadGesture;
                }

                m_miRotateClockwise.Visible = isSliderLinearWidget;
                m_miRotateCounterclockwise.Visible = isSliderLinearWidget;
                m_miFlip.Visible = isSliderWidget;
                m_miFlipColsAxes.Visible = isTouchPad;
                m_miFlipRowsAxes.Visible = isTouchPad;
                m_miFlipColsRowsAxes.Visible = isTouchPad;
                m_miZoomIn.Visible = isTrackpadGesture;
                m_miZoomOut.Visible = isTrackpadGesture;
            }
        }

        /// <summary>
        ///Stop packet receiding
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Handled event arguments</param>
        private void tsbStop_Click(object sender, System.EventArgs e)
        {
            // Only clears the running flag on m_comm; the handler does not wait for reception to
            // stop.
            m_comm.m_isRunning = false;
        }

        /// <summary>
        /// Open communication configuration dialog
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Handled event arguments</param>
        private void tsbConfiguration_Click(object sender, System.EventArgs e)
        {
            m_comm.LaunchConfig(this);
            // The status bar summary is refreshed after the dialog closes, whether or not the
            // configuration changed.
            tsslComunicationAddress.Text = m_comm.GetSummaryInfo();
        }

        /// <summary>
        /// Content help from PDF file
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Handled event arguments</param>
        private void tsbHelp_Click(object sender, System.EventArgs e)
        {
            //locate PDF file for capsense component
            string pdfFileName = "psoc4_capsense_tuner_guide.pdf";

            // The guide is looked for in the directory of the assembly that contains CyCsTuner.
            string fullPDFFLilePath = System.Reflection.Assembly.GetAssembly(typeof(CyCsTuner)).Location;
            fullPDFFLilePath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(fullPDFFLilePath), pdfFileName);

            //check if PDF file exists
            if (!System.IO.File.Exists(fullPDFFLilePath))
            {
                // When the file is missing an error box is shown, and the method returns before
                // any registry lookup.
                string strMsg = string.Format(QuameRaResources.MSG_FILE_NOT_EXISTS, "\"" + pdfFileName + "\"");
                MessageBox.Show(strMsg, CyCSParameters.GetNamespace(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Try get PDF readre from registry
            string pageNamedDest = "pagemode=bookmarks&nameddest=tuner";

            // see: http://partners.adobe.com/public/developer/en/acrobat/sdk/AcroJSGuide.pdf
            //      http://partners.adobe.com/public/developer/en/acrobat/sdk/AcroJSGuide.pdf#nameddest_name
            try
            {
                String pdfPath;
                // Reads the default value of the .pdf key under HKEY_CLASSES_ROOT to get the file
                // class name, then that class's shell\open\command default value. Any missing key
                // produces a null dereference, which the empty catch swallows, so help then does
                // nothing.
                String extKeyName = Registry.ClassesRoot.OpenSubKey(".pdf").GetValue(String.Empty).ToString();
                string regValue = Registry.ClassesRoot.OpenSubKey(extKeyName).OpenSubKey("shell").OpenSubKey("open").OpenSubKey("command").GetValue("").ToString();
                pdfPath = GetApplicationPath(regValue); // HKEY_CLASSES_ROOT/.pdf/AcroExch.Document/shell/open/command/(Default) -->  "C:\Program Files\Adobe\Acrobat 7.0\Acrobat\Acrobat.exe" /A "%1"
                // Start PDF file
                Process process = new Process();
                // The executable taken from the registry command is started only on the branch
                // below that matches the class name; the other branch replaces FileName.
                process.StartInfo.FileName = pdfPath;

                //check if KeyName is AcroExch.Document in such case pass
                //page named destination to Acrobat Readre
                if( extKeyName == "AcroExch.Document" )
                {
                    //replace "%1" with full path to PDF file
                    process.StartInfo.Arguments = string.Format("/A {0}{1}{0} {0}{2}{0}", "\"", pageNamedDest, fullPDFFLilePath);
                    // For that one class name the reader is started with /A, the quoted open
                    // parameters and the quoted file path, for example: /A
                    // "pagemode=bookmarks&nameddest=tuner" "<guide path>".
                    process.Start();
                }
                else
                {
                    // For any other handler the PDF path itself is started, without the named
                    // destination.
                    process.StartInfo.FileName = fullPDFFLilePath;
                    process.Start();
                }
            }
            catch
            {
                // cannot convert application path = can not fount PDF reader
                // Do not display error box. Instead just do nothing.
            }
        }

        /// <summary>
        /// Revert Tuner GUI changes
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Handled event arguments</param>
        private void bRevert_Click(object sender, System.EventArgs e)
        {
            // Revert works only in global edit mode; otherwise the click has no effect.
            if (m_packParams.GlobalEditMode)
            {
                // Update property grids
                m_bRevert.Enabled = false;
                // Writes to the device are suspended for the whole copy and set to write all
                // sensors only after the grids are refreshed.
                m_comm.MakeWrite = CyMakeWrite.Suspend;

                // Create and deserialize tunner parameters and properties
                CyCSTunerParameters tmpParams = m_packParams.Deserialize(m_initialPackParamsXml, typeof(CyCSTunerParameters)) as CyCSTunerParameters;
                CyWidgetsList widgetsProperies = tmpParams.m_widgets;
                CyCSSettings settings = tmpParams.m_settings;
                // Live and snapshot touchpads are matched by list index. Null entries are skipped,
                // and only touchpads that are trackpad gestures and the main part of their widget
                // get their filter settings restored.
                for (int i = 0; i < m_packParams.m_widgets.m_listTouchPads.Count; i++)
                {
                    if (m_packParams.m_widgets.m_listTouchPads[i] != null)
                    {
                        CyTouchPad tp = m_packParams.m_widgets.m_listTouchPads[i];
                        if (tp.IsTrackpadGesture && CyCsConst.IsMainPartOfWidget(tp.m_type)) 
                        {
                            CyTouchPad tpTemp = tmpParams.m_widgets.m_listTouchPads[i];
                            tp.FilterProperties.AdaptiveIIRFilter = tpTemp.FilterProperties.AdaptiveIIRFilter;
                            tp.FilterProperties.FirstOrderIIRFilter = tpTemp.FilterProperties.FirstOrderIIRFilter;
                            tp.FilterProperties.XYJitterFilter = tpTemp.FilterProperties.XYJitterFilter;
                            tp.FilterProperties.AdaptiveFilterCoeffMax = tpTemp.FilterProperties.AdaptiveFilterCoeffMax;
                            tp.FilterProperties.AdaptiveFilterCoeffMin = tpTemp.FilterProperties.AdaptiveFilterCoeffMin;
                            tp.FilterProperties.AdaptiveFilterDivisor = tpTemp.FilterProperties.AdaptiveFilterDivisor;
                            tp.FilterProperties.AdaptiveFilterLargeMove = tpTemp.FilterProperties.AdaptiveFilterLargeMove;
                            tp.FilterProperties.AdaptiveFilterLittleMove = tpTemp.FilterProperties.AdaptiveFilterLittleMove;
                            tp.FilterProperties.AdaptiveFilterNoMove = tpTemp.FilterProperties.AdaptiveFilterNoMove;
                        }
                    }
                }

                // Each gesture property group is copied from the snapshot settings into the live
                // settings, one call per group.
                CyCSPostSerialization.UpdateProperties<CyGeneralGesturesProperties>(m_packParams.m_settings.Gestures.GeneralGesturesProperties, settings.Gestures.GeneralGesturesProperties, false);
                CyCSPostSerialization.UpdateProperties<CyClickGesturesProperties>(m_packParams.m_settings.Gestures.ClickGesturesProperties, settings.Gestures.ClickGesturesProperties, false);
                CyCSPostSerialization.UpdateProperties<CyZoomGesturesProperties>(m_packParams.m_settings.Gestures.ZoomGesturesProperties, settings.Gestures.ZoomGesturesProperties, false);
                CyCSPostSerialization.UpdateProperties<CyOneFingerScrollGesturesProperties>(m_packParams.m_settings.Gestures.OneFingerScrollProperties, settings.Gestures.OneFingerScrollProperties, false);
                CyCSPostSerialization.UpdateProperties<CyTwoFingerScrollGesturesProperties>(m_packParams.m_settings.Gestures.TwoFingersScrollProperties, settings.Gestures.TwoFingersScrollProperties, false);
                CyCSPostSerialization.UpdateProperties<CyFlickGesturesProperties>(m_packParams.m_settings.Gestures.FlickGesturesProperties, settings.Gestures.FlickGesturesProperties, false);
                CyCSPostSerialization.UpdateProperties<CyEdgeSwipeGesturesProperties>(m_packParams.m_settings.Gestures.EdgeSwipeGesturesProperties, settings.Gestures.EdgeSwipeGesturesProperties, false);
                CyCSPostSerialization.UpdateProperties<CyRotateGesturesProperties>(m_packParams.m_settings.Gestures.RotateGesturesProperties, settings.Gestures.RotateGesturesProperties, false);

                // Scan slots are matched by index, and the loop runs over the snapshot's slot
                // count. Each slot gets back its IDAC settings, clock dividers and the tuning
                // properties of its widget.
                for (int i = 0; i < widgetsProperies.m_scanSlots.m_listScanSlots.Count; i++)
                {
                    CyScanSlot source = widgetsProperies.m_scanSlots.m_listScanSlots[i];
                    CyScanSlot destin = m_packParams.m_widgets.m_scanSlots.m_listScanSlots[i];
                    destin.m_idac1Settings = source.m_idac1Settings;
                    destin.m_idac2Settings = source.m_idac2Settings;
                    destin.m_senseClockDivider = source.m_senseClockDivider;
                    destin.m_modulatorDivider = source.m_modulatorDivider;
                    CyTuningProperties destWidgetProp = destin.m_widget.GetWidgetProperties();
                    CyTuningProperties sourceWidgetProp = source.m_widget.GetWidgetProperties();
                    destWidgetProp.ApiResolution = sourceWidgetProp.ApiResolution;
                    destWidgetProp.m_debounce = sourceWidgetProp.m_debounce;
                    destWidgetProp.m_fingerThreshold = sourceWidgetProp.m_fingerThreshold;
                    destWidgetProp.m_hysteresis = sourceWidgetProp.m_hysteresis;
                    destWidgetProp.m_noiseThreshold = sourceWidgetProp.m_noiseThreshold;
                    destWidgetProp.m_scanResolution = sourceWidgetProp.m_scanResolution;
                }
                // The global divider settings are restored last, outside the per-slot loop.
                m_packParams.m_settings.AnalogSwitchDivider = settings.AnalogSwitchDivider;
                m_packParams.m_settings.ModulatorDivider = settings.ModulatorDivider;

                // Refresh sensor properties
                if (m_sensorPropertiesObj.GetScanSlot() != null) {
                    // Re-binds the sensor properties panel to its current slot so it shows the
                    // reverted values; nothing happens if no slot is selected.
                    SetSensorPropeties(m_sensorPropertiesObj.GetScanSlot());
                }

                // Update all widgets on Schematic
                Update2DWidgetsSize();
                // The grids are refreshed so they read the restored values from the same live
                // objects.
                propertiesGeneral.Refresh();
                propertiesGestures.Refresh();
                propertiesFilters.Refresh();

                // Writing all sensors is enabled only after every value is restored, so the device
                // receives the complete reverted set.
                m_comm.MakeWrite = CyMakeWrite.Write_All_Sensors;
            }
        }

        /// <summary>
        /// Load setting from file
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Handled event arguments</param>
        private void tsbLoadSettings_Click(object sender, EventArgs e)
        {
            // Nothing changes when loading fails. On success the API generator is rebuilt from the
            // loaded parameters, the mode is set, and the tool configuration is reloaded in that
            // order.
            if (m_packParams.LoadConfigurationFromFile())
            {
                m_packParams.m_generator = new CyAPIGenerator(m_packParams, null);
                m_packParams.m_settings.m_mode = JalvaLortate.FILE_DESIGN_MODE;
                LoadToolConfiguration();
            }
        }

        /// <summary>
        /// Save chart in JPEG file
        /// </summary>
        private void toolStripMenuChartExport_Click(object sender, System.EventArgs e)
        {
            // The chart is saved as JPEG only when the user confirms the dialog; AddExtension
            // appends the filter's extension when the name has none.
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = QuameRaResources.JPGFileFilter;
            saveFileDialog.AddExtension = true;
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                tChartGraphing.Export.Image.JPEG.Save(saveFileDialog.FileName);
            }
        }

        /// <summary>
        /// Save data from GUI to the tuner_parameters.xml file
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Handled event arguments</param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Save locations of user widgets
            foreach (Control widget in m_pSchematic.Controls)
            {
                // Each widget frame records its location before the form closes, so positions are
                // kept with the OK result; Cancel skips this step.
                if (widget is CyWidgetFrameControl) {
                    (widget as CyWidgetFrameControl).SaveLocation();
                }
            }
            // The result is set before Close so the caller sees OK.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Close an application
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Handled event arguments</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Close application without save
            DialogResult = DialogResult.Cancel;
            // Closes without saving widget locations, which is the only difference from the OK
            // handler besides the result.
            Close();
        }

        private void tslValidationStatus_BackColorChanged(object sender, EventArgs e)
        {
            // Keeps the header label's background the same as the validation status label's.
            tslValStatusHeader.BackColor = tslValidationStatus.BackColor;
        }

        private void lValidationMessages_VisibleChanged(object sender, EventArgs e)
        {
            // The warning label is shown exactly when the messages label is hidden.
            lValidationWarning.Visible = !lValidationMessages.Visible;
        }


        #region IDE Menu hanlders
        /// <summary>
        /// Each of these menu handlers activates the matching tool window.
        /// </summary>
        private void sensorPropertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            twSensorProperties.Activate();
        }

        private void graphingPropertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            twGraphingProperties.Activate();
        }

        private void loggingPropertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            twLoggingProperties.Activate();
        }

        private void eventHistoryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_twEventHistory.Activate();
        }

        private void dataMonitorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_twDataMonitor.Activate();
        }

        private void gesturePropertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_twGestureProperties.Activate();
        }

        private void filterPropertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_twFilterProperties.Activate();
        }
        #endregion

        private void tsbEnableLogging_Click(object sender, EventArgs e)
        {
            // When no log file name is set, one is derived from the current name and the instance
            // name before logging starts.
            if (m_packParams.m_tunProps.LogFileName == string.Empty){
                m_packParams.m_tunProps.LogFileName = CyFileNameEditor.DefineLogFile(m_packParams.m_tunProps.LogFileName, m_packParams.m_tunProps.m_instanceName);
            }
            // The negation of the button's Checked state is passed as the start or stop flag, and
            // the label is then updated from the same Checked state.
            m_packParams.StartStopTuningLogWriter(!tsbEnableLogging.Checked, treeViewLogging);
            UpdateLoggingLabel();
        }

        private void UpdateLoggingLabel()
        {
            // The On or Off resource text is inserted into the logging format string.
            tsslLogging.Text = string.Format(QuameRaResources.LoggingOnOff, tsbEnableLogging.Checked ? QuameRaResources.On : QuameRaResources.Off);
        }

        /// <summary>
        /// Handles when the the tool strip box that holds the bar max value is changed
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Handled event arguments</param>
        private void tbBarMaxValue_Validated(object sender, EventArgs e){
            try{
                // At 8-bit resolution the text must parse as 0 to 255, and otherwise as 0 to
                // 65535. Non-numeric or out-of-range text throws, and the catch restores the box
                // to the current axis maximum; for example "300" at 8-bit reverts the box.
                int max = m_packParams.m_settings.m_widgetResolution == CyWidgetResolution.Res_8bit ? Convert.ToByte(tbBarMaxValue.Text)
                                                                                                     : Convert.ToUInt16(tbBarMaxValue.Text);
                cySignalDisplay.AxesRightMaximum = max;
                // The flag is cleared only after a manual maximum has been accepted.
                updateChartScanReslution = false;
            }
            catch {
                tbBarMaxValue.Text = cySignalDisplay.AxesRightMaximum.ToString();
            }
        }

        /// <summary>
        /// Handles when the the tool strip box that holds the bar max value is changed
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Handled event arguments</param>
        private void tbBarMaxValue_KeyDown(object sender, KeyEventArgs e){
            // Return applies the value at once, through the same path as leaving the box.
            if (e.KeyData == Keys.Return) {
                tbBarMaxValue_Validated(sender, e);
            }
        }

        /// <summary>
        /// Handles when the user enables (disables) event history monitoring
        /// </summary>
        private void m_eventHistoryControl_StateChanged(object sender, EventArgs e)
        {
            // Acts only on a real change. Gesture monitoring stays on while either the event
            // history or the data monitor is active, so turning one off does not stop the other.
            if (m_packParams.m_tunProps.EventHistoryActive != m_eventHistoryControl.Active) {
                // Set value
                m_packParams.m_tunProps.EventHistoryActive = m_eventHistoryControl.Active;
                m_packParams.SetCommitParams(null, null);

                // Enable (disable) gesture monitoring
                m_comm.GestureMonitoringActive = m_packParams.m_tunProps.EventHistoryActive || 
                                                 m_packParams.m_tunProps.DataMonitorActive;
            }
        }

        /// <summary>
        /// Handles when the user enables (disables) data monitoring
        /// </summary>
        private void m_dataMonitor_StateChanged(object sender, EventArgs e)
        {
            // Mirrors the event history handler, with the same combined rule for gesture
            // monitoring.
            if (m_packParams.m_tunProps.DataMonitorActive != m_dataMonitor.Active){
                // Set value
                m_packParams.m_tunProps.DataMonitorActive = m_dataMonitor.Active;
                m_packParams.SetCommitParams(null, null);

                // Enable (disable) gesture monitoring
                m_comm.GestureMonitoringActive = m_packParams.m_tunProps.EventHistoryActive ||
                                                 m_packParams.m_tunProps.DataMonitorActive;
            }
        }

#region Debugging
        /// <summary>
        /// Messages are printed right after connecting so that any messages queued by the call
        /// appear.
        /// </summary>
        private void m_connect_Click(object sender, EventArgs e) {
            m_comm.Connect();
            PrintMessages();
        }

        private void m_disconnect_Click(object sender, EventArgs e) {
            m_comm.Disconnect();
            PrintMessages();
        }

        private void m_read_Click(object sender, EventArgs e) {
            bool parseSuccess = true;
            int addr;
            // Both the address and the length are parsed as decimal; the data box holds the length
            // for a read but hex bytes for a write.
            parseSuccess &= int.TryParse(m_txtAddr.Text, out addr);

            int bufLen;
            parseSuccess &= int.TryParse(m_txtData.Text, out bufLen);

            // The read is issued only when both values parse; otherwise an error message is
            // queued. Messages are printed in either case.
            if (parseSuccess) {
                byte[] readRes = new byte[bufLen];
                m_comm.ReadData(addr, ref readRes);
            }
            else {
                CyComunication.MessageBuffer.Enqueue(QuameRaResources.BadAddressErr);
            }
            PrintMessages();
        }

        private void m_write_Click(object sender, EventArgs e) {
            bool parseSuccess = true;
            int addr;
            parseSuccess &= int.TryParse(m_txtAddr.Text, out addr);

            // The data box holds space-separated hex bytes: "0A ff 10" gives 0x0A, 0xFF, 0x10. An
            // empty token from a double space fails to parse.
            string[] myWriteData = m_txtData.Text.Split(' ');

            byte[] writeData = new byte[myWriteData.Length];
            for (int i = 0; i < writeData.Length; i++) {
                byte data;
                // A failed token leaves that byte at 0 and clears parseSuccess, so the whole write
                // is skipped rather than sent in part.
                parseSuccess &= byte.TryParse(myWriteData[i], System.Globalization.NumberStyles.HexNumber, null, out data);
                writeData[i] = data;
            }

            if (parseSuccess) {
                m_comm.WriteData(addr, writeData);
            }
            else {
                CyComunication.MessageBuffer.Enqueue(QuameRaResources.BadAddressErr);
            }
            PrintMessages();
        }

        /// <summary>
        /// Print all messages
        /// </summary>
        private void PrintMessages() {
            string msg;
            bool changesNeeded = false;
            // Messages are moved only while the list has spare capacity and the buffer still
            // yields one, so one call takes a bounded batch.
            while (m_debuggingStrings.Capacity > m_debuggingStrings.Count && CyComunication.MessageBuffer.Dequeue(out msg)) {
                //append
                m_debuggingStrings.Add(msg);
                changesNeeded = true;
            } // while
            // When nothing new arrived the text box is left untouched, so frequent timer calls
            // avoid rebuilding the text.
            if (!changesNeeded) {
                return;
            }
            // The oldest lines are removed from the front until the list holds no more entries
            // than the buffer's capacity.
            while (m_debuggingStrings.Count > CyComunication.MessageBuffer.Capacity) {
                m_debuggingStrings.RemoveAt(0);
            }

            // clear previous
            msg = string.Empty;

            // The whole text is rebuilt on each change, with every line ending in a newline.
            for (int i = 0; i < m_debuggingStrings.Count; i++) {
                msg += m_debuggingStrings[i] + Environment.NewLine;
            }

            rtbDebuggingOutput.SuspendLayout();
            rtbDebuggingOutput.Text = msg;
            // Placing the caret at the end and focusing the box keeps the newest messages in view.
            rtbDebuggingOutput.SelectionStart = msg.Length; //caret position
            rtbDebuggingOutput.Focus(); // for caret positioning
            rtbDebuggingOutput.ResumeLayout();
        } // function
#endregion

        /// <summary>
        /// Process command keys
        /// </summary>
        /// <param name="msg">Message object</param>
        /// <param name="keyData">Keys enum data</param>
        /// <returns>Process state flag</returns>
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
        {
            // Every command key sets the flag before normal processing, and nothing here clears
            // it.
            m_keyWasPressed = true;
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Handels Draw Traces button click.
        /// <param name="sender">Sender object</param>
        /// <param name="e">Handled event arguments</param>
        /// </summary>
        private void m_tsbDrawTraces_Click(object sender, System.EventArgs e){
            // The button's Checked state is applied as the tracing flag to all touch fields.
            SetTouchFieldTracing(m_tsbDrawTraces.Checked);
        }

        /// <summary>
        /// Handels Clear Traces button click.
        /// <param name="sender">Sender object</param>
        /// <param name="e">Handled event arguments</param>
        /// </summary>
        private void tsbClearTraces_Click(object sender, System.EventArgs e){
            // Only frames that have a TouchField are cleared; other controls on the panel are
            // skipped.
            foreach (Control ctrl in m_pSchematic.Controls){
                if(ctrl is CyWidgetFrameControl && (ctrl as CyWidgetFrameControl).TouchField != null){
                    (ctrl as CyWidgetFrameControl).TouchField.ClearTraces();
                }
            }
        }

        /// <summary>
        /// Handels Continious Traces menu change.
        /// <param name="sender">Sender object</param>
        /// <param name="e">Handled event arguments</param>
        /// </summary>
        private void m_tsmiTracingMode_Click(object sender, System.EventArgs e){
            // The tracing-mode button takes the chosen item's image, and any sender other than the
            // Continuous item selects Decay.
            m_tsbTracingMode.Image = (sender as ToolStripMenuItem).Image;
            CyETracingMode tracingMode = CyETracingMode.Continuous; // sender == m_tsmiContinuous
            if (sender != m_tsmiContinuous) {
                tracingMode = CyETracingMode.Decay;
            }
            SetTouchFieldTracingMode(tracingMode);
        }

        /// <summary>
        /// Handels Traces Color menu change.
        /// <param name="sender">Sender object</param>
        /// <param name="e">Handled event arguments</param>
        /// </summary>
        private void m_tsbTraceColor_Click(object sender, System.EventArgs e){
            ColorDialog colorDialod = new ColorDialog();
            // The dialog opens at the current trace colour, and a cancelled dialog changes
            // nothing.
            colorDialod.Color = m_traceColor;
            if(colorDialod.ShowDialog() == DialogResult.OK){
                SetTouchFieldTraceColor(colorDialod.Color);
            }
        }

        /// <summary>
        /// Handels Traces Width menu change.
        /// <param name="sender">Sender object</param>
        /// <param name="e">Handled event arguments</param>
        /// </summary>
        private void m_tsnTraceWidth_ValueChanged(object sender, System.EventArgs e){
            // Convert.ToInt32 rounds the decimal value to the nearest integer, with halves going
            // to the even neighbour.
            SetTouchFieldTraceWidth(Convert.ToInt32(m_tsnTraceWidth.NumericUpDownControl.Value));
        }

        /// <summary>
        /// Set tracing enabling/disabling for all TouchFields.
        /// <param name="enabled">Tracing will be enabled or disabled.</param>
        /// </summary>
        public void SetTouchFieldTracing(bool enabled){
            foreach (Control ctrl in m_pSchematic.Controls){
                if (ctrl is CyWidgetFrameControl && (ctrl as CyWidgetFrameControl).TouchField != null){
                    // Traces are cleared only when tracing goes from on to off; enabling, or
                    // disabling again, leaves existing traces.
                    bool lastTracingState = (ctrl as CyWidgetFrameControl).TouchField.ShowTrace;
                    (ctrl as CyWidgetFrameControl).TouchField.ShowTrace = enabled;
                    if (lastTracingState && !enabled){
                        (ctrl as CyWidgetFrameControl).TouchField.ClearTraces();
                    }
                }
            }
        }

        /// <summary>
        /// Set Tracing Mode for all TouchFields.
        /// <param name="tracingMode">Tracing Mode (Continuous, Decay)</param>
        /// </summary>
        public void SetTouchFieldTracingMode(CyETracingMode tracingMode){
            foreach (Control ctrl in m_pSchematic.Controls){
                if (ctrl is CyWidgetFrameControl && (ctrl as CyWidgetFrameControl).TouchField != null){
                    (ctrl as CyWidgetFrameControl).TouchField.TracingMode = tracingMode;
                }
            }
        }

        /// <summary>
        /// Set Tracing Color for all TouchFields.
        /// <param name="tracingMode">Tracing Color</param>
        /// </summary>
        public void SetTouchFieldTraceColor(Color color){
            foreach (Control ctrl in m_pSchematic.Controls){
                if (ctrl is CyWidgetFrameControl && (ctrl as CyWidgetFrameControl).TouchField != null){
                    (ctrl as CyWidgetFrameControl).TouchField.TraceColor = color;
                }
            }
            // The colour is stored after it is applied, so the next colour dialog opens with it.
            m_traceColor = color;
        }

        /// <summary>
        /// Set Tracing Width for all TouchFields.
        /// <param name="tracingMode">Tracing Width</param>
        /// </summary>
        public void SetTouchFieldTraceWidth(int width){
            // The same width is applied to every frame that has a TouchField.
            foreach (Control ctrl in m_pSchematic.Controls){
                if (ctrl is CyWidgetFrameControl && (ctrl as CyWidgetFrameControl).TouchField != null){
                    (ctrl as CyWidgetFrameControl).TouchField.TraceWidth = width;
                }
            }
        }
        #region Helper functions

        private string GetApplicationPath(string regValue)
        {
            string executable = string.Empty;
            // Splits on double quotes and returns the first segment that is not blank, untrimmed.
            // "\"C:\Tools\viewer.exe\" \"%1\"" splits into "", "C:\Tools\viewer.exe", " ", "%1",
            // "" and returns C:\Tools\viewer.exe. An unquoted value such as "viewer.exe %1" is
            // returned whole, arguments included, and an empty or blank value gives string.Empty.
            string[] rv = regValue.Split("\"".ToCharArray());
            for (int i = 0; i < rv.Length; ++i)
            {
                if (rv[i].Trim().Length > 0)
                {
                    executable = rv[i];
                    break;
                }
            }
            return executable;
        }
        #endregion
    }
}
