/*
 * Builds and runs the tuner's main window. LoadNewData reads device properties through m_comm and
 * hands the settings to the property grids. It then fills the schematic panel with one
 * CyWidgetFrameControl per main widget part and adds a matching tree of graphing nodes. Frames are
 * dragged through a separate CyMoveControl overlay that snaps to a 10-pixel grid, and drag mode
 * can start only while communication is stopped and validation mode is off. On each tick, the GUI
 * timer moves the schematic between the tuning and validation tabs, copies the latest m_comm
 * buffers into scan slots and widgets, then refreshes the signal bar, SNR box, charts and log.
 */
using System.Collections.Generic;
using System;
using System.Drawing;
using System.Windows.Forms;
using CapSense_CSD_v3_40;
using System.Reflection;
using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Common;


namespace CapSense_CSD_Tuner_v3_40
{
    /// <summary>
    /// Главная форма tuner'а
    /// </summary>
    public partial class CyMainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Строит схему
        /// </summary>
        private void LoadNewData()
        {
            // Becomes true if any main widget has no saved location (X equal to int.MaxValue).
            // PerformeLayout then re-flows every frame, not just the unplaced ones.
            bool schematicChanged = false;

            // The generator must be filled from the device first, because every later step reads
            // widgets, scan slots and the instance name from m_packParams.m_generator.
            m_comm.GetProperties(m_packParams.m_generator);

            m_sensorPropertiesObj.m_settings = m_packParams.m_settings;
            m_generalPropertiesObj.m_settings = m_packParams.m_settings;
            m_relationsControl.m_tunProps = m_packParams.m_tunProps;
            // Validation data can be acquired only when some touch sensors are not ClearTrx
            // sensors. For example, 4 touch sensors and 4 ClearTrx sensors give 0 and disable the
            // button, while 4 and 1 give 3 and enable it.
            tsbAcquireValidationData.Enabled = (m_packParams.m_generator.GetWidgetCount(CyWidgetAPITypes.TouchSensor)
                                              - m_packParams.m_generator.GetWidgetCount(CyWidgetAPITypes.ClearTrxSensor)) > 0;
            tbLogFile.Text = m_packParams.m_tunProps.m_logFileName;
            cbAppendLogData.Checked = m_packParams.m_tunProps.m_logFileAppend;
            m_nudLogDuration.Value = m_packParams.m_tunProps.m_logDuration;
            // Sensor properties are editable only with the Manual tuning method. Other methods
            // leave the grid disabled.
            propertiesSensor.Enabled = m_packParams.m_settings.TuningMethod == CyTuningMethodOptions.Manual;
            //Init Chart
            InitChart();
            //Refresh general templates
            propertiesGeneral.Refresh();

            // The title combines the instance name and the tuning method's description. The
            // read-only suffix is added only when the method is None.
            this.Text = string.Format(QuameRaResources.TunerHead, m_packParams.m_generator.m_instanceName,
                CyCsEnumConverter.GetDescription(m_packParams.m_settings.TuningMethod)
               ,m_packParams.m_settings.TuningMethod != CyTuningMethodOptions.None ? string.Empty : QuameRaResources.TunerHeadRO);

            // The packet size is shown in decimal and hexadecimal, so a size of 64 reads "64
            // (0x40)".
            tssDesiredPacketSize.Text = string.Format("{0} (0x{1})", m_comm.m_desiredPacketSize, m_comm.m_desiredPacketSize.ToString("X"));
            
            //Set new properties
            m_frmAdvanced.GetProperties(m_packParams.m_tunProps,m_packParams.m_generator.m_instanceName);
            m_frmValReport.GetProperties(m_packParams);
            tsbSNRs.Checked         = m_packParams.m_tunProps.m_showSensorsSNR;
            tsbCrossTalks.Checked   = m_packParams.m_tunProps.m_showFlashinglineWarnings;
            // enable communication thread
            m_comm.m_isRunning = true;
            ChangeStatus(null, null);

            List<CyWidget> list_widget = m_packParams.m_generator.m_listWidget;
            List<CyScanSlot> list_ss = m_packParams.m_generator.m_listSS;

            //Clear schematic
            m_pSchematic.Controls.Clear();
            // Both collections are rebuilt from scratch, so a reload keeps no sensor controls or
            // position nodes from the previous schematic.
            m_sensorsControls.Clear();
            m_widgetPosNodes = new List<TreeNode>();

            // The panel was just cleared, which also removed any earlier overlay. A fresh one is
            // added here, before the frames, and each later drag brings it back to the front.
            CreateMoveControl();
            
            //Fill schematic
            bool select_first = true;
            // Only main parts create a frame. GetBothParts pulls in the paired part, so a two-part
            // widget appears once, with the scan slots of both parts.
            for (int i_widget = 0; i_widget < list_widget.Count; i_widget++)
            {
                if (!CyCsConst.IsMainPartOfWidget(list_widget[i_widget].m_type))
                    continue;

                CyWidget widget = (list_widget[i_widget]);
                List<CyWidget> widget_parts = m_packParams.m_widgets.GetBothParts(list_widget[i_widget]);
                List<CyScanSlot> ss_by_widget = new List<CyScanSlot>();
                for (int iSS = 0; iSS < list_ss.Count; iSS++)
                {
                    // Collects the slots whose widget is either part, keeping their order from
                    // list_ss. The first part is always present in widget_parts, and the second is
                    // checked only if it exists.
                    if (list_ss[iSS].m_widget == widget_parts[0] || (widget_parts.Count > 1 && list_ss[iSS].m_widget == widget_parts[1]))
                        ss_by_widget.Add(list_ss[iSS]);
                }
                // Any single widget without a saved position is enough to force a full re-layout.
                schematicChanged = schematicChanged || widget.m_location.X == int.MaxValue;
                // Layout is suspended while the frame is created, wired and added. ResumeLayout
                // below applies it once per widget.
                SuspendLayout();
                //принимает сразу widget и циклически вывод сенсоров
                CyWidgetFrameControl graphicalWidget = new CyWidgetFrameControl(widget_parts, ss_by_widget);
                graphicalWidget.m_tunProps = m_packParams.m_tunProps;
                for (int i = 0; i < graphicalWidget.m_widget.m_segmentList.Count; i++)
                {
                    // Every sensor segment reports selection to the same handler, which deselects
                    // all other sensors across all frames.
                    graphicalWidget.m_widget.m_segmentList[i].SensorSelected += new EventHandler<CySensorEventArgs>(CyMainForm_OnSensorSelected);
                    graphicalWidget.m_widget.m_segmentList[i].m_tunProps = m_packParams.m_tunProps;
                }
                // m_sensorsControls keeps a flat list of every sensor control from every frame, in
                // widget order.
                m_sensorsControls.AddRange(graphicalWidget.m_widget.m_segmentList);
                graphicalWidget.ContextMenuStrip = m_cmsWidgetControl;
                graphicalWidget.MouseDown += new MouseEventHandler(wiControl_MouseDown);
                graphicalWidget.MouseMove += new MouseEventHandler(wiControl_MouseMove);
                // The frame is added to the panel before its Location is set, so the saved
                // position is applied to a control that already belongs to the panel.
                m_pSchematic.Controls.Add(graphicalWidget);//recreate handle
                // Frames with a saved position are restored here and are left alone by
                // PerformeLayout unless a reset is needed. The bottom edge is tracked, so a frame
                // at Y=40 with height 60 gives 100.
                if (graphicalWidget.m_widget.SavedLocation.X != int.MaxValue)
                {
                    graphicalWidget.Location = graphicalWidget.m_widget.SavedLocation;
                    int lineHeight = graphicalWidget.Location.Y + graphicalWidget.Height;
                    m_max_lineHeight = m_max_lineHeight < lineHeight ? lineHeight : m_max_lineHeight;
                }

                // Only the first frame that has at least one sensor selects its first sensor. This
                // gives the signal chart and property grid a scan slot right after loading.
                if (select_first && graphicalWidget.m_widget.m_segmentList.Count > 0)
                {
                    select_first = false;
                    //выбираем первый сенсор, чтобы отображался график
                    CySensorControl first_sensor = graphicalWidget.m_widget.m_segmentList[0];
                    CyMainForm_OnSensorSelected(first_sensor, new CySensorEventArgs(first_sensor.ScanSlot));
                }
                ResumeLayout();

                m_treeViewGraphing.BeginUpdate();
                //закладка с графиками
                if (widget is CyButton)
                {
                    // A button gets a single top-level node, keyed by its first scan slot and
                    // labelled with the widget name, and no Touch Position node. This needs at
                    // least one scan slot for the button.
                    TreeNode node_widget = m_treeViewGraphing.Nodes.Add(ss_by_widget[0].ToString(), ss_by_widget[0].m_widget.m_name.ToString());
                    // The index passed is the slot's position in the full scan-slot list, not
                    // within this widget.
                    AddSensorNode(node_widget, ss_by_widget[0],list_ss.IndexOf(ss_by_widget[0]));
                }
                else
                {
	                // Non-button widgets get a widget node with a Touch Position child, followed
	                // by one child per scan slot.
	                TreeNode node_widget = m_treeViewGraphing.Nodes.Add(widget.ToString(), widget.m_name);
	
	                TreeNode node_widget_pos = node_widget.Nodes.Add("Touch Position");
	                // The Tag holds both widget parts, and the node is also kept in
	                // m_widgetPosNodes, so position nodes can be found without walking the tree.
	                node_widget_pos.Tag = widget_parts;
	                m_widgetPosNodes.Add(node_widget_pos);
	
	                for (int iSS = 0; iSS < ss_by_widget.Count; iSS++)
	                {
	                    TreeNode node_ss = node_widget.Nodes.Add(ss_by_widget[iSS].ToString(), ss_by_widget[iSS].ToString());
	                    AddSensorNode(node_ss, ss_by_widget[iSS], list_ss.IndexOf(ss_by_widget[iSS]));
	                }
                }
                // The tree is expanded after each widget. BeginUpdate and EndUpdate keep it from
                // repainting at every node added.
                m_treeViewGraphing.ExpandAll();
                m_treeViewGraphing.EndUpdate();
            }
            // The queue's initial capacity matches the number of chart nodes gathered so far.
            m_queueFreeBitmaps = new Queue<int>(m_chartsNodesList.Count);
            // Frames with no saved position, or all frames when schematicChanged is set, are
            // flowed into rows here.
            PerformeLayout(schematicChanged);
        }

        /// <summary>
        /// Places frames in three passes: plain widget controls first, then linear and radial
        /// sliders, then 2D controls. Each group therefore starts after the previous one in the row
        /// flow, beginning at the panel's top-left corner.
        /// </summary>
        private void PerformeLayout(bool resetLayout)
        {
            //Buttons
            m_lastLoc = new Point();
            m_max_lineHeight = 0;
            m_lastLoc = new Point(0, m_max_lineHeight);
            foreach (Control cnt in m_pSchematic.Controls)
            {
                // The exact type comparison means only frames whose widget is exactly
                // CyWidgetControl, not a derived type, are placed in this first pass.
                if (cnt is CyWidgetFrameControl && (cnt as CyWidgetFrameControl).m_widget.GetType() == typeof(CyWidgetControl))
                    AddNextControlToSchematic(cnt as CyWidgetFrameControl,resetLayout);
            }
            //slider
            foreach (Control cnt in m_pSchematic.Controls)
            {
                // Linear and radial sliders share the second pass, in the panel's control order.
                if (cnt is CyWidgetFrameControl && ((cnt as CyWidgetFrameControl).m_widget is CySliderLinearControl || (cnt as CyWidgetFrameControl).m_widget is CySliderRadialControl))
                    AddNextControlToSchematic(cnt as CyWidgetFrameControl, resetLayout);
            }
            //slider touchpad
            foreach (Control cnt in m_pSchematic.Controls)
            {
                // 2D controls go last, so they flow after every button and slider.
                if (cnt is CyWidgetFrameControl && (cnt as CyWidgetFrameControl).m_widget is Cy2DControl)
                    AddNextControlToSchematic(cnt as CyWidgetFrameControl, resetLayout);
            }
        }

        /// <summary>
        /// Делает расположение при загрузке
        /// </summary>
        /// <param name="cnt"></param>
        /// <param name="resetLayout"></param>
        private void AddNextControlToSchematic(CyWidgetFrameControl cnt,bool resetLayout)
        {
            // Without a reset, a frame that already has a saved position keeps it and does not
            // move the cursor. Only unplaced frames take the next slot.
            if (!(resetLayout || cnt.m_widget.SavedLocation.X == int.MaxValue))
                return;

            // Flow layout: the frame goes at the cursor, the cursor moves right by the width plus
            // a 5-pixel gap, and the tallest height in the row is tracked.
            cnt.Location = m_lastLoc;
            m_lastLoc.X += cnt.Width + 5;
            m_max_lineHeight = m_max_lineHeight < cnt.Height ? cnt.Height : m_max_lineHeight;

            // Wrapping uses the width of the frame just placed as the guess for the next one. With
            // a 300-pixel panel and 120-pixel frames, frames go at X=0 and X=125. The cursor then
            // reaches 250, 250+120 exceeds 300, so the next row starts at X=0, lower by the
            // tallest height plus 5.
            if ((m_lastLoc.X + cnt.Width > m_pSchematic.Width) && (m_lastLoc.X != 0))
            {
                m_lastLoc.X = 0;
                m_lastLoc.Y += m_max_lineHeight + 5;
                m_max_lineHeight = 0;
            }
        }
        /// <summary>
        /// The overlay starts hidden and on top of the panel. Its mouse-up and mouse-leave handlers
        /// end drag mode, and the IsMoveMode setter copies its final position back to the dragged
        /// frame.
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
        /// Leaving the overlay ends drag mode at once. The frame is placed wherever the overlay was
        /// last moved to.
        /// </summary>
        void m_moveControl_Leave(object sender, EventArgs e)
        {
            //если мышка вышла за границу схемы, немедленно выключаем.
            IsMoveMode = false;
        }
        void m_moveControl_MouseUp(object sender, MouseEventArgs e)
        {
            IsMoveMode = false;
            // Clears the coordinate read-out that the overlay's MouseMove handler shows while
            // dragging.
            tsslDebug.Text = string.Empty;
        }

        /// <summary>
        /// Moves the overlay by the mouse offset from the press point recorded in
        /// wiControl_MouseDown. Negative coordinates are clamped to 0, and the position is snapped
        /// down to a 10-pixel grid unless Shift alone is held.
        /// </summary>
        void m_moveControl_MouseMove(object sender, MouseEventArgs e)
        {
            //размер для округления шага.
            int step = 10;
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                //двигаем
                Point new_loc = new Point(m_moveControl.Left + e.X - m_mousePos.X, m_moveControl.Top + e.Y - m_mousePos.Y);

                // If the mouse has not moved relative to the press point, the handler returns
                // here, before the coordinate read-out below.
                if (new_loc.X - m_moveControl.Left == 0 && new_loc.Y - m_moveControl.Top == 0)
                    return;

                if (new_loc.X < 0)
                    new_loc.X = 0;

                if (new_loc.Y < 0)
                    new_loc.Y = 0;

                // The check compares against Shift alone, so Shift combined with Ctrl or Alt still
                // snaps. Integer division rounds down, so a computed 37,84 becomes 30,80.
                if (System.Windows.Forms.Control.ModifierKeys != Keys.Shift)
                {   //если шифт не зажат
                    new_loc.X = (new_loc.X / step) * step;
                    new_loc.Y = (new_loc.Y / step) * step;
                }
                //зажат шифт или двигаем за пределы округления
                if (Math.Abs(new_loc.X - m_moveControl.Left) > 0 || Math.Abs(new_loc.Y - m_moveControl.Top) > 0)
                {
                    m_moveControl.Location = new_loc;
                }

            }
            Point dbgLoc = m_moveControl.Location;
            // AutoScrollPosition is negative once the panel is scrolled, so subtracting it gives
            // the position within the scrolled content. An overlay at Y=20 with the panel scrolled
            // down 100 shows Y=120.
            dbgLoc.X = dbgLoc.X - m_pSchematic.AutoScrollPosition.X;
            dbgLoc.Y = dbgLoc.Y - m_pSchematic.AutoScrollPosition.Y;
            tsslDebug.Text = "{X=" + dbgLoc.X + ";Y=" + dbgLoc.Y + "}";

        }
        /// <summary>
        /// Определяет, перетаскиваем ли в данный момент колесо
        /// </summary>
        public bool IsMoveMode { get { return m_isDragMode; }
            // The setter acts only on a real change of state. With no frame pressed (m_moveWidget
            // null), the state falls back to false, so drag mode cannot start.
            set
            {
                if (m_isDragMode != value)
                {
                    m_isDragMode = value;
                    if (m_moveWidget == null)
                    {
                        m_isDragMode = false;  //не переходим в режим  m_isDragMode если перетаскиваемый  сенсор не выбран
                    }
                    else
                    {

                        if (m_isDragMode)
                        {   //режим перетаскивания вкл.
                            // Entering drag mode sizes the overlay to the pressed frame, shows it
                            // on top and places it over the frame. It also clears the relation
                            // lines drawn on the schematic.
                            m_moveControl.UpdateSizePos(m_moveWidget);
                            m_moveControl.Invalidate();
                            m_moveControl.Visible = true;
                            m_moveControl.BringToFront();
                            // Capturing the mouse keeps MouseMove and MouseUp going to the overlay
                            // even when the pointer is over other controls.
                            m_moveControl.Capture = true;
                            m_moveControl.Location = m_moveWidget.Location;
                            m_relationsControl.ClearScreen();
                        }
                        else
                        {   //режим перетаскивания выкл.
                            // Leaving drag mode commits the drag by moving the real frame to where
                            // the overlay ended, then hides the overlay.
                            m_moveWidget.Location = m_moveControl.Location;
                            m_moveControl.Visible = false;
                        }
                    }
                }
            }
        }

        void wiControl_MouseDown(object sender, MouseEventArgs e)
        {
            // In validation mode, pressing a frame neither selects it nor prepares a drag.
            if (m_packParams.m_tunProps.m_isValidationMode)
                return;

            if (sender is CyWidgetFrameControl)
            {
                // The press point is in the frame's own client coordinates. The overlay starts at
                // the frame's location, so this point acts as the grab offset while dragging.
                m_mousePos = e.Location;
                m_moveWidget = (CyWidgetFrameControl)sender;
                // Clears the selection on every frame, so exactly one frame is selected after a
                // press.
                foreach (Control control in m_pSchematic.Controls)
                {
                    if (control is CyWidgetFrameControl)
                        (control as CyWidgetFrameControl).Selected = false;
                }

                (sender as CyWidgetFrameControl).Selected = true;

            }
        }

        void wiControl_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_packParams.m_tunProps.m_isValidationMode)
                return;
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {

                // Dragging can start only while communication is stopped (m_isRunning false),
                // which LoadNewData never leaves it in.
                if (sender is CyWidgetFrameControl && !m_comm.m_isRunning)
                {
                    // Drag mode starts only when the pointer has moved on both axes from the press
                    // point. A purely horizontal or purely vertical move does not start it.
                    if (!IsMoveMode && m_mousePos.X != e.X && m_mousePos.Y != e.Y)
                        IsMoveMode = true;

                }
            }
        }

        /// <summary>
        /// Отображает оторбражаемые параметры для выбранного сенсора
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void CyMainForm_OnSensorSelected(object sender, CySensorEventArgs e)
        {            
            // In validation mode, clicking a sensor does not change the selection or the property
            // grid.
            if (m_packParams.m_tunProps.m_isValidationMode)
                return;

            if (!(sender is CySensorControl))
                return;

            CySensorControl sensor = (CySensorControl)sender;
            // Every frame is told to deselect all sensors except the clicked one, which includes
            // the sensors inside buttons.
            foreach (Control c in m_pSchematic.Controls)
            {
                //не забываем сенсоры из кнопок
                if (c is CyWidgetFrameControl)
                    (c as CyWidgetFrameControl).m_widget.DeselectAllSensors(sensor);
            }

            if (sender is CySensorControl)
                (sender as CySensorControl).IsSensorSelected = true;

            // The property grid, signal-bar lines and chart maximum all follow the newly selected
            // scan slot.
            SetSensorPropeties(e.m_scanSlot);
        }
        
        //пришла пора всех убивать...(опрашивать)
        private void timerUpdateGUI_Tick(object sender, EventArgs e)
        {    
            CyCSMailboxOutbox _currData = null;
            // Widget states are updated at the end of the tick only when the tuning or validation
            // tab is showing.
            bool bProcessValues = tabsMain.SelectedIndex == tabsMain.Pages.IndexOf(tabTuning) || tabsMain.SelectedIndex == tabsMain.Pages.IndexOf(tabValidation);

            if (m_packParams == null)
                return;

            //Управление режимами
            if (m_pSchematic != null)
            {
                // The schematic panel moves into the tuning split container only when the tuning
                // tab is selected and the panel is not already there, so this runs once per tab
                // switch.
                if (tabsMain.SelectedIndex == tabsMain.Pages.IndexOf(tabTuning) && !splitContainer.Panel1.Controls.Contains(m_pSchematic))
                {
                    //Переходим в режим обычного приема данных
                    m_packParams.m_tunProps.m_isValidationMode = false;
                    // Both tab transitions reset flashing with UpdateFlashing(0), so no highlight
                    // from the other mode remains.
                    m_relationsControl.UpdateFlashing(0);

                    this.SuspendLayout();
                    if (tabValidation.Controls.Contains(m_pSchematic))
                        tabValidation.Controls.Remove(m_pSchematic);
                    splitContainer.Panel1.Controls.Add(m_pSchematic);
                    m_pSchematic.BringToFront();
                    foreach (Control control in m_pSchematic.Controls)
                    {
                        if (control is CyWidgetFrameControl)
                        {
                            (control as CyWidgetFrameControl).UpdateSelected();
                            (control as CyWidgetFrameControl).Visible = true;
                        }
                    }
                    this.ResumeLayout(true);
                }
                else if (tabsMain.SelectedIndex == tabsMain.Pages.IndexOf(tabValidation) && !tabValidation.Controls.Contains(m_pSchematic))
                {
                    //Переходим в режим валидации
                    SuspendLayout();
                    m_packParams.m_tunProps.m_isValidationMode = true;
                    if (splitContainer.Panel1.Controls.Contains(m_pSchematic))
                        splitContainer.Panel1.Controls.Remove(m_pSchematic);
                    tabValidation.Controls.Add(m_pSchematic);
                    m_pSchematic.BringToFront();
                    foreach (Control control in m_pSchematic.Controls)
                    {
                        // In validation mode, button frames are hidden, while sliders and other
                        // widgets stay on the schematic.
                        if (control is CyWidgetFrameControl)
                        {
                            (control as CyWidgetFrameControl).UpdateSelected();
                            //для кнопок устанавливаем фигу в кармане
                            if ((control as CyWidgetFrameControl).m_widget.WidgetType == CySensorType.Button)
                                (control as CyWidgetFrameControl).Visible = false;
                        }
                    }
                    m_relationsControl.UpdateFlashing(0);
                    ResumeLayout(true);
                }
                // The panel's own validation flag mirrors the tuning properties after any switch.
                m_pSchematic.m_isValidationMode = m_packParams.m_tunProps.m_isValidationMode;
            }

            //Получение порогов с устройства в CSHL 
            if (m_packParams.m_settings.TuningMethod == CyTuningMethodOptions.CSHL && m_comm.m_bufferWidgetData != null)
            {
                _currData = m_comm.m_bufferWidgetData;
                if (_currData == null)
                    return;

                for (int i = 0; i < m_packParams.m_generator.m_listWidgetCSHL.Count; i++)
                {
                    CyTuningProperties wp = m_packParams.m_generator.m_listWidgetCSHL[i].GetWidgetProperties();

                    if (CyCsConst.C_FINGER_THRESHOLD((CyWidgetResolution)m_packParams.m_settings.m_widgetResolution).CheckRange(_currData.m_settings.m_fingerThreshold[i]))
                        wp.FingerThreshold = _currData.m_settings.m_fingerThreshold[i];
                    if (CyCsConst.C_NOISE_THRESHOLD((CyWidgetResolution)m_packParams.m_settings.m_widgetResolution).CheckRange(_currData.m_settings.m_noiseThreshold[i]))
                        wp.NoiseThreshold = _currData.m_settings.m_noiseThreshold[i];
                    
                    //костыль - захардкод
                    int hysteresis = (int)(_currData.m_settings.m_fingerThreshold[i] * 0.15);  
                    if( CyCsConst.C_HYSTERESIS((CyWidgetResolution)m_packParams.m_settings.m_widgetResolution).CheckRange(hysteresis) )
                        wp.Hysteresis = hysteresis;
                }

                // The first-read buffer is applied only when its m_updated flag is set. The flag
                // is cleared afterwards, so these values are not reapplied on later ticks.
                if (m_comm.m_bufferWidgetDataFistRead.m_updated)
                {
                    for (int i = 0; i < m_packParams.m_generator.m_listWidget.Count; i++)
                    {
                        CyTuningProperties wp = m_packParams.m_generator.m_listWidget[i].GetWidgetProperties();
                        // A device scan-resolution byte replaces the widget's value only if it
                        // matches a defined CyScanResolutionType.
                        if (CyCsEnumConverter.TryValue<CyScanResolutionType>(m_comm.m_bufferWidgetDataFistRead.m_scanResolution[i]))
                            wp.m_scanResolution = (CyScanResolutionType)m_comm.m_bufferWidgetDataFistRead.m_scanResolution[i];
                    }

                    for (int i = 0; i < m_packParams.m_generator.m_totalScanSlotLayers; i++)
                    {
                        byte asd = m_comm.m_bufferWidgetDataFistRead.m_analogSwitchDivider[i];
                        if (CyCsConst.C_ANALOG_SWITCH_DIVIDER.CheckRange(asd))
                        {
                            // With SeparateRx, layer i's divider is written to the scan slot at
                            // index i in both channel lists, and each list is bounded by its own
                            // count. Otherwise it goes to the shared scan-slot list.
                            if (m_packParams.m_settings.Configuration == CyChannelConfig.SeparateRx)
                            {
                                if (m_packParams.m_generator.m_listSSCh0.Count > i)
                                    m_packParams.m_generator.m_listSSCh0[i].m_analogSwitchDivider = asd;
                                if (m_packParams.m_generator.m_listSSCh1.Count > i)
                                    m_packParams.m_generator.m_listSSCh1[i].m_analogSwitchDivider = asd;
                            }
                            else
                                m_packParams.m_generator.m_listSS[i].m_analogSwitchDivider = asd;
                        }
                    }

                    for (int i = 0; i < m_packParams.m_generator.m_listSS.Count; i++)
                    {
                        // The IDAC settings are copied for every scan slot, with no range check.
                        m_packParams.m_generator.m_listSS[i].m_idacSettings = m_comm.m_bufferWidgetDataFistRead.m_idacValue[i];
                    }
                    m_comm.m_bufferWidgetDataFistRead.m_updated = false;
                }
            }

            //Управление данными
            if (m_comm.m_bufferWidgetData != null)
            {
                // On each tick, the on-state, signal and raw value are copied into each scan slot
                // by index from the mailbox.
                List<CyScanSlot> list_ss = m_packParams.m_generator.m_listSS;
                _currData = m_comm.m_bufferWidgetData;
                for (int i = 0; i < list_ss.Count; i++)
                {
                    list_ss[i].m_isTouched = _currData.m_onState[i];
                    list_ss[i].m_signalValue = _currData.m_signal[i];
                    list_ss[i].m_rawValue = _currData.m_rawData[i];
                }

                // Centroid positions are used in widget order. The k-th centroid widget takes the
                // k-th entry of m_cenPositions, and a widget beyond the array's end keeps its old
                // position.
                int iCenIndex = 0;
                for (int i = 0; i < m_packParams.m_generator.m_listWidget.Count; i++)
                {
                    if (CyCsConst.IsCentroid(m_packParams.m_generator.m_listWidget[i].m_type))
                    {
                        if (iCenIndex < _currData.m_cenPositions.Length)
                        {
                            m_packParams.m_generator.m_listWidget[i].m_position = _currData.m_cenPositions[iCenIndex];
                            iCenIndex++;
                        }
                        else
                            System.Diagnostics.Debug.Assert(false);
                    }
                }

                // The counter is reset because Matrix and Touchpad widgets read their own array,
                // m_mbPositions, in the same widget order.
                iCenIndex = 0;
                for (int i = 0; i < m_packParams.m_generator.m_listWidget.Count; i++)
                {
                    if (m_packParams.m_generator.m_listWidget[i].m_type == CySensorType.Matrix ||
                        m_packParams.m_generator.m_listWidget[i].m_type == CySensorType.Touchpad)
                    {
                        if (iCenIndex < _currData.m_mbPositions.Length)
                        {
                            m_packParams.m_generator.m_listWidget[i].m_position = _currData.m_mbPositions[iCenIndex];
                            iCenIndex++;
                        }
                        else
                            System.Diagnostics.Debug.Assert(false);
                    }
                }
            }
            
            //Обновление графических объектов

            //на схеме
            if (tabsMain.SelectedIndex == tabsMain.Pages.IndexOf(tabTuning))
            {
                //неактивна схема
                bool bGuiUpdated = m_comm.MakeWrite == CyMakeWrite.None;
                // The schematic and side panel are disabled while m_comm has parameters to write.
                // They are touched only when that state changes, which also switches the status
                // text and colour between running and sending.
                if (bGuiUpdated != splitCSide.Enabled)
                {
                    splitCSide.Enabled = bGuiUpdated;
                    m_pSchematic.Enabled = bGuiUpdated;
                    tsbStatus.Text = bGuiUpdated ? QuameRaResources.strRunning : QuameRaResources.strSendingParameters;
                    tsbStatus.BackColor = bGuiUpdated ? System.Drawing.Color.LightGreen : System.Drawing.Color.Yellow;
                    tsbStatus.Invalidate();
                }
                
                // The signal bar shows the selected slot's current signal and is redrawn with its
                // threshold lines.
                if (m_sensorPropertiesObj.m_scanSlot != null)
                    UpdateValue(m_sensorPropertiesObj.m_scanSlot.m_signalValue);

                // SNR is computed on every tuning tick but shown only while running. Values below
                // 5 are red, above 10 green, and from 5 to 10 inclusive yellow.
                double snrValue = m_packParams.CalcSNRValue(m_sensorPropertiesObj.m_scanSlot, m_comm.m_queueChartData, m_packetsPerSecond);
                if( m_comm.m_isRunning )
				{                
	                tbSNR.Text = snrValue.ToString();
	                tbSNR.BackColor = (snrValue < 5) ? System.Drawing.Color.Red : (snrValue > 10 ? System.Drawing.Color.Green : System.Drawing.Color.Yellow);
				}
                if (m_packParams.m_settings.TuningMethod == CyTuningMethodOptions.CSHL)
                {
                    // Under CSHL, the grids are refreshed each tick because the thresholds above
                    // may have been changed by the device.
                    propertiesGeneral.Refresh();
                    propertiesSensor.Refresh();
                }
            }
            else if (tabsMain.SelectedIndex == tabsMain.Pages.IndexOf(tabGraphing)) //графики
            {
                // Charts are fed only while the graphing tab is showing.
                GraphData();
            }

            if (bProcessValues)
            {
                // Each frame redraws its widget state from the values copied above.
                foreach (Control control in m_pSchematic.Controls)
                {
                    if (control is CyWidgetFrameControl)
                        (control as CyWidgetFrameControl).m_widget.UpdateState(false);
                }
            }
            //Формирует лог
            m_packParams.MakeLog(m_comm.m_queueLogData);

            // While communication is stopped, the status is refreshed on every tick.
            if (!m_comm.m_isRunning)
                ChangeStatus(null,null);
        }

        /// <summary>
        /// The threshold lines are rebuilt first, then the bar's single point at x=0 is replaced
        /// with the new value.
        /// </summary>
        private void UpdateValue(int val)
        {
            UpdateLines();
            m_signalBar.Clear();
            m_signalBar.Add(0, val);
            m_signalBar.Invalidate();
        }
        /// <summary>
        /// Redraws the threshold lines for the selected slot's widget. Centroid widgets show the
        /// noise and finger thresholds, while others show the noise threshold and the finger
        /// threshold minus and plus hysteresis, so 100 and 15 give lines at 85 and 115.
        /// </summary>
        private void UpdateLines()
        {   
            if (m_sensorPropertiesObj == null || m_sensorPropertiesObj.m_scanSlot == null)
                return;
            CyTuningProperties wp = m_sensorPropertiesObj.m_scanSlot.m_widget.GetWidgetProperties();
            m_signalPoints.Clear();
            // The bar chart is hidden for buttons.
            tChartBar.Visible = m_sensorPropertiesObj.m_scanSlot.WidgetType != CySensorType.Button;
            if (CyCsConst.IsCentroid(m_sensorPropertiesObj.m_scanSlot.WidgetType))
            {
                m_signalPoints.Add(0, wp.NoiseThreshold, "Noise Threshold", System.Drawing.Color.Yellow);
                m_signalPoints.Add(0, wp.FingerThreshold, "Finger Threshold", System.Drawing.Color.Red);
            }
            else
            {
                m_signalPoints.Add(0, wp.NoiseThreshold, "Noise Threshold", System.Drawing.Color.Yellow);
                m_signalPoints.Add(0, wp.FingerThreshold - wp.Hysteresis, "FT - Hysteresis", System.Drawing.Color.Red);
                m_signalPoints.Add(0, wp.FingerThreshold + wp.Hysteresis, "FT + Hysteresis", System.Drawing.Color.Green);

            }
        }

        public void SetSensorPropeties(CyScanSlot ss)
        {
            m_sensorPropertiesObj.m_scanSlot = ss;
            // The side panel collapses for buttons. The slot is stored first because
            // UpdateMaxValue and UpdateLines both read m_sensorPropertiesObj.m_scanSlot.
            splitCSide.Panel1Collapsed = ss.WidgetType == CySensorType.Button;
            lSensorName.Text = ss.GenHeader();
            UpdateMaxValue();
            UpdateLines();
            propertiesSensor.Refresh();
        }

        private void annotationMax_Click(object sender, MouseEventArgs e)
        {
            // A click opens the chart's maximum-value annotation for typing.
            annotationMax.StartEdit();
            annotationMax.AllowEdit = true;
        }

        private void annotationMax_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter commits the typed maximum through EndEditMaxValue.
            if (e.KeyCode == Keys.Return)
            {
                annotationMax.EndEdit();
                annotationMax.AllowEdit = false;
                EndEditMaxValue();
            }
        }

        private void EndEditMaxValue()
        {
            annotationMax.EndEdit();
            annotationMax.AllowEdit = false;
            try
            {
                // The typed text is parsed as a byte at 8-bit resolution and as a ushort
                // otherwise. Text such as "300" at 8-bit, or empty text, throws and is caught
                // below.
                int resulut = m_packParams.m_settings.m_widgetResolution == 8 ? Convert.ToByte(annotationMax.Text) : Convert.ToUInt16(annotationMax.Text);
                tChartBar.Axes.Right.Maximum = resulut;
                // A successful commit clears updateChartScanReslution, so UpdateMaxValue stops
                // replacing the axis maximum.
                updateChartScanReslution = false;
            }
            catch
            {
                // On a bad or out-of-range entry, the text reverts to the axis's current maximum.
                annotationMax.Text = tChartBar.Axes.Right.Maximum.ToString();
            }
        }
        private void UpdateMaxValue()
        {
            // Automatic axis scaling applies only at 16-bit widget resolution and only while
            // updateChartScanReslution is still set.
            if (m_packParams.m_settings.m_widgetResolution == 16)
            {
                if (m_sensorPropertiesObj == null || m_sensorPropertiesObj.m_scanSlot == null)
                    return;

                if (updateChartScanReslution)
                {
                    CyTuningProperties tp = m_sensorPropertiesObj.m_scanSlot.m_widget.GetWidgetProperties();
                    // The maximum comes from the widget's scan resolution. It is committed through
                    // EndEditMaxValue, which then clears the flag, so this runs once until the
                    // flag is set again.
                    int maxValue = CyTuningProperties.GetScanResolutionMaxValue((byte)tp.m_scanResolution);
                    if (annotationMax.Text != maxValue.ToString())
                    {
                        annotationMax.Text = maxValue.ToString();
                        EndEditMaxValue();
                           
                    }
                }
            }
        }

        private void tChartBar_Leave(object sender, EventArgs e)
        {
            // Leaving the chart commits any maximum-value edit still open.
            EndEditMaxValue();
        }

    }
}
