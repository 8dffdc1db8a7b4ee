/*
 * Builds the tuner's main window from the loaded parameters: property grids, communication
 * settings, chart, title, and a schematic panel with one frame control per main widget, plus
 * matching tree view entries. LoadToolConfiguration wires sensor-selection and drag handlers to
 * each frame, then PerformLayout arranges frames in rows: buttons first, then sliders, then
 * trackpads. Dragging uses one shared overlay control. A frame's MouseDown records the widget and
 * the press point. Its MouseMove turns on move mode while communication is stopped. The overlay
 * then follows the mouse on a 10-pixel grid, and releasing or leaving it copies its location back
 * to the widget.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CapSense_CSD_P4_v2_50;
using CapSense_CSD_P4_Tuner_v2_50.Properties;
using TeeChart.Styles;


namespace CapSense_CSD_P4_Tuner_v2_50
{
    public partial class CyMainForm : Form
    {
        /// <summary>
        /// Loads Tool Configuration
        /// </summary>
        public void LoadToolConfiguration()
        {
            // Becomes true when any main widget has no saved location (X or Y equal to
            // Int32.MaxValue); it is then passed to PerformLayout so every frame is laid out
            // afresh instead of only the unsaved ones.
            Boolean isReset = false;

            CyCSSettings settings = m_packParams.m_settings;

            // The relations control works on the same tuner properties object as the logging grid
            // below, so edits in one are seen by the other.
            m_relationsControl.m_tunProps = m_packParams.m_tunProps;

            //Loading all the logic/properties sections section
            m_sensorPropertiesObj = new CySensorProperiesWrapper(m_packParams);
            m_generalPropertiesObj = new CyGeneralProperiesWrapper(m_packParams);
            m_gestureProperiesObj = new CyGesturePropertiesWrapper(m_packParams);
            // The gestures grid edits the enabled gestures' properties together as a multi-object
            // selection.
            m_gestureProperiesObj.SelectedObjects = settings.Gestures.GetEnabledGestureProperties().ToArray();
            m_filterPropertiesObj = new CyFilterProperiesWrapper(m_packParams);

            //Property Tabs
            propertiesSensor.SelectedObject = m_sensorPropertiesObj;
            propertiesGeneral.SelectedObject = m_generalPropertiesObj;
            // Without a trackpad the gestures grid is given no object here.
            if (m_packParams.IsTrackpadAvailable)
            {
                propertiesGestures.SelectedObject = m_gestureProperiesObj;
            }
            propertiesFilters.SelectedObject = m_filterPropertiesObj;

            // General settings are editable only with HW tuning; gestures and filters are editable
            // for every method except CPU_API.
            propertiesGeneral.Enabled = (m_packParams.m_settings.TuningMethod == CyTuningMethodOptions.HW) ;
            propertiesGestures.Enabled = !(m_packParams.m_settings.TuningMethod == CyTuningMethodOptions.CPU_API);
            propertiesFilters.Enabled = !(m_packParams.m_settings.TuningMethod == CyTuningMethodOptions.CPU_API);
            //Data Logging
            propertyGridLogging.SelectedObject = m_packParams.m_tunProps;
            propertyGridLogging.Refresh();
        
            //get gestures for CapSense 2.0
            m_touchpadGestureList = m_packParams.m_widgets.GetTrackpadsGesture();
            // Only the first trackpad gesture set is used; it is null when the list is empty.
            m_touchpadGesture = m_touchpadGestureList.Count > 0 ? m_touchpadGestureList[0] : null;
           

            CyGestures gestures = null;
            CyTouchpadGestureFilterProperties filterProps = null;
            // With no trackpad both gesture arguments passed to the communication object stay
            // null.
            if (m_touchpadGesture != null)
            {
                gestures = m_packParams.m_settings.Gestures;
                filterProps = m_touchpadGesture.FilterProperties;
            }
            
            m_comm.GetProperties(m_packParams.m_generator ,filterProps, gestures);
            

            //Connect Treeview to selection manager
            treeViewGraphing.SetTunerParameters(m_packParams);
            treeViewLogging.SetTunerParameters(m_packParams);

            //Chart support, before drawing controls because it constructs move control.
            cySignalDisplay.SetTunerParameters(m_packParams, m_sensorPropertiesObj);
            // The display is disabled only for manual scanning while the selection combobox has no
            // selected sensor.
            cySignalDisplay.Enabled = (settings.TuningMethod != CyTuningMethodOptions.ManualScanning || cbSelectedSensor.SelectedIndex >= 0);

            //Actions Buttons
            tsbAcquireValidationData.Enabled = m_packParams.m_generator.GetWidgetCount(CyWidgetAPITypes.Widget_t) - m_packParams.m_generator.GetWidgetCount(CyWidgetAPITypes.Ganged_Sns_Widget_t) > 0;
            // Sensor properties are editable only with HW tuning.
            propertiesSensor.Enabled = settings.TuningMethod == CyTuningMethodOptions.HW;

            //Timer to support chart
            InitChart();

            propertiesGeneral.Refresh();
            propertiesGestures.Refresh();
            propertiesFilters.Refresh();

            //Title
            Text = string.Format(QuameRaResources.TunerHead, QuameRaResources.TunerHeadName, CyCSParameters.GetVersion(),
                                                        m_packParams.m_generator.m_instanceName,
                                                        CyCsEnumConverter.GetDescription(settings.TuningMethod), (settings.TuningMethod != CyTuningMethodOptions.CPU_API) ? string.Empty : QuameRaResources.TunerHeadRO);

            // Shows the packet size in decimal and hex, e.g. 64 is shown as "64 (0x40)".
            tssDesiredPacketSize.Text = string.Format("{0} (0x{1})", m_comm.DesiredPacketSize, m_comm.DesiredPacketSize.ToString("X"));
            
            m_frmValReport.GetProperties(m_packParams);

            tsbSNRs.Checked = m_packParams.m_tunProps.m_showSensorsSNR;
            tsbCrossTalks.Checked = m_packParams.m_tunProps.m_showFlashinglineWarnings;

            //Deavtivate supend mode
            m_comm.m_isRunning = true;
            // The running flag is set before ChangeStatus is called with null arguments; while it
            // stays true, wiControl_MouseMove will not start a drag.
            ChangeStatus(null, null);

            //Declaration and initialization of local variables related to widgets and allocation
            List<CyWidget> widgets = m_packParams.m_generator.m_listWidget;
            List<CyScanSlot> ScanslotList = m_packParams.m_generator.m_listSS;
            CyWidget wi;
            List<CyWidget> widgetCollection;
            List<CyScanSlot> sensors;
            CyWidgetFrameControl wiControl;

            //Clean logical and UI screen
            m_pSchematic.Controls.Clear();
            // The move overlay must be created after the panel is cleared, otherwise the Clear
            // call would remove it.
            m_sensorsControls.Clear();
            CreateMoveControl();
            treeViewGraphing.Nodes.Clear();
            treeViewLogging.Nodes.Clear();

            //iterate all unique widgets and create controls (only from available on the device)
            for (int indexWidget = 0; indexWidget < widgets.Count; indexWidget++)
            {
                // Only main parts get a frame; GetBothParts returns the widget, possibly followed
                // by its second part, and the frame shows the sensors of both.
                if (CyCsConst.IsMainPartOfWidget(widgets[indexWidget].m_type))
                {
                    wi = widgets[indexWidget];
                    widgetCollection = m_packParams.m_widgets.GetBothParts(widgets[indexWidget]);
                    sensors = new List<CyScanSlot>();
                    //iterate via sensors and compose list of sensors for current widget (current control)
                    for (int indexSensor = 0; indexSensor < ScanslotList.Count; indexSensor++)
                    {
                        // A scan slot belongs to the frame if it points at the first part, or at
                        // the second part when one exists.
                        if (ScanslotList[indexSensor].m_widget == widgetCollection[0]
                            || (widgetCollection.Count > 1 && ScanslotList[indexSensor].m_widget == widgetCollection[1]))
                        {
                            sensors.Add(ScanslotList[indexSensor]);
                        }
                    }
                    // Int32.MaxValue in either coordinate marks a widget that has never been
                    // placed.
                    isReset |= ((wi.m_location.X == Int32.MaxValue) || (wi.m_location.Y == Int32.MaxValue));

                    //For speed increase in the forms constructor
                    SuspendLayout();
                    //create new schematic control
                    wiControl = new CyWidgetFrameControl(widgetCollection, sensors);

                    //loop via sensors and aggregate events from all of them
                    wiControl.TunerProperties = m_packParams.m_tunProps;
                    // Every segment reports selection to CyMainForm_OnSensorSelected and shares
                    // the tuner properties object.
                    for (int i = 0; i < wiControl.Widget.SegmentList.Count; i++)
                    {
                        wiControl.Widget.SegmentList[i].SensorSelected += CyMainForm_OnSensorSelected;
                        wiControl.Widget.SegmentList[i].m_tunProps = m_packParams.m_tunProps;
                    }

                    // Collects all segments in widget order; this list later fills the selection
                    // combobox.
                    m_sensorsControls.AddRange(wiControl.Widget.SegmentList);

                    //Add controls to screen - do not move the order of this two lines
                    wiControl.ContextMenuStrip = m_cmsWidgetControl;
                    wiControl.MouseDown += new MouseEventHandler(wiControl_MouseDown);
                    wiControl.MouseMove += new MouseEventHandler(wiControl_MouseMove);
                    m_pSchematic.Controls.Add(wiControl);

                    Point location = wiControl.Widget.SavedLocation;
                    // Frames with a saved X are moved to their saved location, and
                    // m_max_lineHeight tracks the lowest bottom edge among them.
                    if (location.X != Int32.MaxValue)
                    {
                        wiControl.Location = wiControl.Widget.SavedLocation;
                        int newMax = wiControl.Location.Y + wiControl.Height;
                        m_max_lineHeight = m_max_lineHeight < newMax ? newMax : m_max_lineHeight;
                    }
                    ResumeLayout();


                    //Create treeview widgets
                    treeViewGraphing.AddWidget(wi, widgetCollection, sensors, ScanslotList);
                    // The logging tree gets the same widget, parts and sensors as the graphing
                    // tree.
                    treeViewLogging.AddWidget(wi, widgetCollection, sensors, ScanslotList);
                }
            }

           

            //Fill selection combobox
            cbSelectedSensor.FormattingEnabled = false;
            foreach (CySensorControl slot in m_sensorsControls)
                cbSelectedSensor.Items.Add(slot);

            // The first sensor is selected by calling the handler directly, which fills the sensor
            // and filter grids; with no sensors nothing is selected.
            if (m_sensorsControls.Count > 0)
            {
                cbSelectedSensor.SelectedItem = m_sensorsControls[0];
                CyMainForm_OnSensorSelected(m_sensorsControls[0], new CySensorEventArgs(m_sensorsControls[0].ScanSlot));
            }

            //Overlay content
            treeViewGraphing.InitializeQueueFreeBitmaps();
            treeViewLogging.InitializeQueueFreeBitmaps();
            ToggleTouchPadGestureControls(m_packParams.IsTrackpadAvailable);


            tsslComunicationAddress.Text = m_comm.GetSummaryInfo();

            // Runs after all frames are in the panel, since it positions them by walking the
            // panel's controls.
            PerformLayout(isReset);

        }

        /// <summary>
        /// Places frames in three passes so that buttons come first, then linear and radial
        /// sliders, then Cy2DControl trackpads. The first pass compares the exact type, so a
        /// subclass of CyWidgetControl is not picked up there. Controls matched by no pass, such as
        /// the move overlay, are not positioned.
        /// </summary>
        private void PerformLayout(Boolean resetLayout)
        {
            // The placement cursor starts at the panel's top-left corner with an empty row.
            m_lastLoc = new Point();
            m_max_lineHeight = 0;
            m_lastLoc = new Point(0, m_max_lineHeight);

            //First Layout child buttons
            foreach (Control ctrl in m_pSchematic.Controls)
            {
                if (ctrl is CyWidgetFrameControl && (ctrl as CyWidgetFrameControl).Widget.GetType() == typeof(CyWidgetControl))
                {
                    AddNextControlToSchematic(ctrl as CyWidgetFrameControl, resetLayout);
                }
            }
            //Then Layout the sliders
            foreach (Control ctrl in m_pSchematic.Controls)
            {
                if (ctrl is CyWidgetFrameControl)
                {
                    if ((ctrl as CyWidgetFrameControl).Widget is CySliderLinearControl || (ctrl as CyWidgetFrameControl).Widget is CySliderRadialControl)
                    {
                        AddNextControlToSchematic(ctrl as CyWidgetFrameControl, resetLayout);
                    }
                }
            }

            //Lastly Layout the TPs
            foreach (Control ctrl in m_pSchematic.Controls)
            {
                if (ctrl is CyWidgetFrameControl)
                {
                    if ((ctrl as CyWidgetFrameControl).Widget is Cy2DControl)
                    {
                        AddNextControlToSchematic(ctrl as CyWidgetFrameControl, resetLayout);
                    }
                }
            }
        }

        /// <summary>
        /// Without a reset, a frame with a saved X keeps its place and does not advance the cursor.
        /// Otherwise the frame is put at the cursor, the cursor moves right by its width plus a
        /// 5-pixel gap, and the row height keeps the tallest frame. The cursor wraps when another
        /// frame of this width would pass the panel's right edge. Example: in a 300-wide panel with
        /// 120x120 frames, the first goes at X=0 and the cursor moves to 125 (245 fits). The second
        /// goes at 125 and the cursor moves to 250; 370 exceeds 300, so the next row starts at X=0,
        /// Y=125.
        /// </summary>
        private void AddNextControlToSchematic(CyWidgetFrameControl cnt, Boolean resetLayout)
        {
            if (!resetLayout)
            {
                if (cnt.Widget.SavedLocation.X != Int32.MaxValue)
                    return;
            }

            cnt.Location = m_lastLoc;
            m_lastLoc.X += cnt.Width + 5;
            m_max_lineHeight = m_max_lineHeight < cnt.Height ? cnt.Height : m_max_lineHeight;
            if (m_lastLoc.X + cnt.Width > m_pSchematic.Width && m_lastLoc.X != 0)
            {
                m_lastLoc.X = 0;
                m_lastLoc.Y += m_max_lineHeight + 5;
                m_max_lineHeight = 0;
            }
        }

 

        /// <summary>
        /// The overlay starts hidden and in front of the frames; its mouse events drive and end a
        /// drag.
        /// </summary>
        private void CreateMoveControl()
        {
            m_moveControl = new CyMoveControl();
            m_pSchematic.Controls.Add(m_moveControl);
            m_moveControl.BringToFront();
            m_moveControl.Visible = false;
            m_moveControl.MouseMove += new MouseEventHandler(m_moveControl_MouseMove);
            m_moveControl.MouseUp += new MouseEventHandler(m_moveControl_MouseUp);
            m_moveControl.MouseLeave += new EventHandler(m_moveControl_Leave);
        }


        /// <summary>
        /// Leaving the overlay ends move mode; through the IsMoveMode setter this commits the
        /// overlay's location to the dragged widget.
        /// </summary>
        private void m_moveControl_Leave(object sender, EventArgs e)
        {
            IsMoveMode = false;
        }
        private void m_moveControl_MouseUp(object sender, MouseEventArgs e)
        {
            // Releasing the button ends the drag the same way and clears the coordinate text.
            IsMoveMode = false;
            tsslOperationStatus.Text = String.Empty;
        }

        private void m_moveControl_MouseMove(object sender, MouseEventArgs e)
        {
            // Snap step in pixels for drags without Shift.
            int gridSize = 10;

            if (e.Button == MouseButtons.Left)
            {

                // The overlay was placed exactly over the widget, so the mouse offset from the
                // press point recorded in wiControl_MouseDown gives the overlay's new top-left
                // corner.
                Point newLocate = new Point(m_moveControl.Left + (e.X - m_mousePos.X), m_moveControl.Top + (e.Y - m_mousePos.Y));

                // Without movement the handler returns early, also skipping the status update.
                if (newLocate.X - m_moveControl.Left == 0 && newLocate.Y - m_moveControl.Top == 0)
                    return;

                // Drags are clamped so the overlay never goes past the panel's left or top edge.
                if (newLocate.X < 0)
                    newLocate.X = 0;
                if (newLocate.Y < 0)
                    newLocate.Y = 0;

                // Integer division snaps down to the grid, e.g. 37 becomes 30 and 129 becomes 120.
                // Only Shift pressed alone turns snapping off.
                if (ModifierKeys != Keys.Shift)
                {
                    newLocate.X = (newLocate.X / gridSize) * gridSize;
                    newLocate.Y = (newLocate.Y / gridSize) * gridSize;
                }


                if (System.Math.Abs(newLocate.X - m_moveControl.Left) > 0 || System.Math.Abs(newLocate.Y - m_moveControl.Top) > 0)
                    m_moveControl.Location = newLocate;

            }

            // AutoScrollPosition is negative when the panel is scrolled, so subtracting it gives
            // content coordinates: location Y=50 with scroll -200 shows Y=250.
            Point aaa = m_moveControl.Location;
            aaa.X -= m_pSchematic.AutoScrollPosition.X;
            aaa.Y -= m_pSchematic.AutoScrollPosition.Y;
            tsslOperationStatus.Text = String.Format("{{X={0};Y={1}}}", aaa.X, aaa.Y);
        }

        /// <summary>
        /// The setter acts only when the value changes, and it forces false when no widget was
        /// pressed. Entering move mode sizes the overlay to the widget, shows it over the widget,
        /// captures the mouse and clears the relations screen. Leaving moves the widget to the
        /// overlay's location and hides the overlay.
        /// </summary>
        public bool IsMoveMode
        {

            get { return m_isDragMode; }
            set
            {
                if (m_isDragMode != value)
                {
                    m_isDragMode = value;
                    if (m_moveWidget == null)
                    {
                        m_isDragMode = false;
                        return;
                    }
                    if (m_isDragMode)
                    {
                        m_moveControl.UpdateSizePos(m_moveWidget);
                        m_moveControl.Invalidate();
                        m_moveControl.Visible = true;
                        m_moveControl.BringToFront();
                        m_moveControl.Capture = true;
                        m_moveControl.Location = m_moveWidget.Location;
                        m_relationsControl.ClearScreen();
                    }
                    else
                    {
                        m_moveWidget.Location = m_moveControl.Location;
                        m_moveControl.Visible = false;
                    }

                }
            }
        }

        private void wiControl_MouseDown(object sender, MouseEventArgs e)
        {
            // In validation mode frames can be neither selected nor dragged.
            if (m_packParams.m_tunProps.m_isValidationMode)
                return;
            if (sender is CyWidgetFrameControl)
            {
                // The press point is kept for the drag offset, and only the pressed frame stays
                // selected.
                m_mousePos = e.Location;
                m_moveWidget = (CyWidgetFrameControl)sender;
                foreach (Control ctrl in m_pSchematic.Controls)
                {
                    if (ctrl is CyWidgetFrameControl)
                    {
                        (ctrl as CyWidgetFrameControl).Selected = false;
                    }
                }
                (sender as CyWidgetFrameControl).Selected = true;
            }
        }

        private void wiControl_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_packParams.m_tunProps.m_isValidationMode)
                return;

            if ((e.Button == MouseButtons.Left) && sender is CyWidgetFrameControl && !m_comm.m_isRunning)
            {
                // A drag starts only when both X and Y differ from the press point, so a purely
                // horizontal or vertical move does not start one.
                if (!IsMoveMode && m_mousePos.X != e.X && m_mousePos.Y != e.Y)
                    IsMoveMode = true;
            }
        }

        private void cySignalDisplay_LinePositionChanged(object sender, EventArgs e)
        {
            // After a line moves on the signal display, Revert is enabled, the parameters are
            // committed and sent to the device, and the grid and lines are redrawn.
            m_bRevert.Enabled = true;
            m_packParams.SetCommitParams(null, null);
            SendSensorDataToDevice();
            propertiesSensor.Refresh();
            cySignalDisplay.UpdateLines();
        }

        /// <summary>
        /// handler for the On Sensor selected and event
        /// </summary>
        private void CyMainForm_OnSensorSelected(object sender, CySensorEventArgs e)
        {
            // Non-sensor senders are ignored, and a sensor that is already selected returns at
            // once.
            if (!(sender is CySensorControl))
                return;
            CySensorControl sensor = (CySensorControl)sender;

            if (sensor.IsSensorSelected)
                return;

            //Deselect all other sensors
            foreach (Control ctrl in m_pSchematic.Controls)
            {
                // Each frame deselects its own sensors except the newly selected one.
                if (ctrl is CyWidgetFrameControl)
                {
                    (ctrl as CyWidgetFrameControl).Widget.DeselectAllSensors(sensor);
                }
            }

            if (sender is CySensorControl)
                (sender as CySensorControl).IsSensorSelected = true;

            // The combobox and both property grids follow the new sensor's scan slot.
            cbSelectedSensor.SelectedItem = sender;
            SetSensorPropeties(e.ScanSlot);
            SetFilterProperties(e.ScanSlot);
        }

    }
}
