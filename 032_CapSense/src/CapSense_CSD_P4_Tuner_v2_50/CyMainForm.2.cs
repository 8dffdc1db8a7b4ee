/*
 * Holds the chart, startup, status and shutdown logic of the main tuning form. Chart series are
 * kept in three index-keyed dictionaries (raw, baseline, signal) plus one combined list, and a
 * timer tick drains samples queued by the communication object into them, trimming each to the
 * newest 500 points. The constructor wires designer controls, property grids, trees and timers to
 * handlers, and ChangeStatus flips the whole UI between running and stopped from
 * m_comm.m_isRunning. Property edits mark parameters for commit and set m_comm.MakeWrite so the
 * device gets the change. On closing, serialized snapshots taken at construction are compared with
 * the current ones to decide whether to prompt for saving, and the dock layout is persisted.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.ComponentModel;
using System.Windows;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using CapSense_CSD_P4_Tuner_v2_50.MRU_FileList;
using ActiproSoftware.UIStudio.Dock;
using ActiproSoftware.UIStudio.TabStrip;
using ActiproSoftware.Drawing;
using Steema.TeeChart.Styles;
using ActiproSoftware.UIStudio;
using CapSense_CSD_P4_v2_50;

namespace CapSense_CSD_P4_Tuner_v2_50
{
    public partial class CyMainForm : Form
    {
        #region Graphing

        /// <summary>
        /// Adds a chart series of the given kind for the given index.
        /// </summary>
        /// <returns>True if a new series was added.</returns>
        private bool AddSeries( CySeriesKind kind, int index, string name, out Color lineColor )
        {
            // A fresh series is built before the lookup; when the index already has one, this
            // object is never added to the chart, and lineColor is read from it rather than from
            // the stored series.
            FastLine series = new FastLine();
            // Starts true, so a kind that matches no case adds nothing and the method returns
            // false.
            bool alreadyExists = true;
            switch( kind )
            {
                case CySeriesKind.Raw:
                    // Raw and baseline series reuse the vertical axis of the designer template
                    // series of the same kind.
                    series.VertAxis = fastLineRaw.VertAxis;
                    if( !m_rawDataSeries.ContainsKey( index ) )
                    {
                        m_rawDataSeries.Add( index, series );
                        alreadyExists = false;
                    }
                    break;
                case CySeriesKind.Baseline:
                    series.VertAxis = fastLineBaseline.VertAxis;
                    if( !m_baselineDataSeries.ContainsKey( index ) )
                    {
                        m_baselineDataSeries.Add( index, series );
                        alreadyExists = false;
                    }
                    break;
                case CySeriesKind.Signal:
                    // Signal series go on the custom vertical axis of fastLineSignal, which the
                    // constructor adds to the chart, so all signal traces share one scale.
                    series.CustomVertAxis = fastLineSignal.CustomVertAxis;
                    if( !m_signalDataSeries.ContainsKey( index ) )
                    {
                        m_signalDataSeries.Add( index, series );
                        alreadyExists = false;
                    }
                    break;
            }

            if( !alreadyExists )
            {
                series.Title = name;
                // Automatic repaint is off; UpdateGraphingDataTick and ClearCharts call
                // tChartGraphing.Invalidate after changing the data.
                series.DrawAllPoints = false;
                series.AutoRepaint = false;
                // No ordering, so points are appended as received without re-sorting the X values.
                series.XValues.Order = ValueListOrder.None;
                series.TreatNulls = TreatNullsStyle.DoNotPaint;
                // m_chartSeries[0] is the reference length; if it holds 300 points, the new series
                // gets 300 transparent zeros, so its first real sample lands at index 300 next to
                // the samples of the other series.
                if( m_chartSeries.Count > 0 )
                {
                    // Pad the new series so it lines up with the existing ones
                    int pointCount = m_chartSeries[0].Count;
                    for( int i = 0; i < pointCount; i++ )
                    {
                        series.Add( 0d, Color.Transparent );
                    }
                    series.DrawAllPoints = true;
                }
                // The series is added both to the chart and to m_chartSeries; RemoveSeries takes
                // it out of both so the padding reference and trimming loop see the same set the
                // chart shows.
                tChartGraphing.Series.Add( series );
                m_chartSeries.Add( series );
            }
            lineColor = series.Color;
            // True only when this call created and registered a series for the index.
            return !alreadyExists;
        }

        /// <summary>
        /// Removes the chart series of the given kind for the given index.
        /// </summary>
        private void RemoveSeries( CySeriesKind kind, int index )
        {
            // Stays null when no series exists for the index, in which case nothing is removed
            // from the chart.
            FastLine series = null;
            switch( kind )
            {
                case CySeriesKind.Raw:
                    if( m_rawDataSeries.ContainsKey( index ) )
                    {
                        series = m_rawDataSeries[index];
                        m_rawDataSeries.Remove( index );
                    }
                    break;
                case CySeriesKind.Baseline:
                    if( m_baselineDataSeries.ContainsKey( index ) )
                    {
                        series = m_baselineDataSeries[index];
                        m_baselineDataSeries.Remove( index );
                    }
                    break;
                case CySeriesKind.Signal:
                    if( m_signalDataSeries.ContainsKey( index ) )
                    {
                        series = m_signalDataSeries[index];
                        m_signalDataSeries.Remove( index );
                    }
                    break;
            }

            if( series != null )
            {
                tChartGraphing.Series.Remove( series );
                m_chartSeries.Remove( series );
            }
        }

        /// <summary>
        /// Moves queued device data into the chart series.
        /// </summary>
        private void UpdateGraphingDataTick()
        {
            // Nothing to draw when the queue is empty, so the chart is not invalidated.
            if( m_comm.m_queueChartData.GetCount() == 0 )
            {
                return;
            }

            // The count is taken once, so samples enqueued while this loop runs are left for the
            // next tick.
            int queuedCount = m_comm.m_queueChartData.GetCount();
            int processedCount = 0;
            CyMailboxOutbox data = null;
            do
            {
                // A failed dequeue ends the drain early even if fewer than queuedCount items were
                // taken.
                if( !m_comm.m_queueChartData.Dequeue( ref data ) )
                {
                    break;
                }
                // Each dequeued sample adds one point to every enabled series, using the series
                // key as the element index into the sample arrays, so all series grow in step.
                foreach( int index in m_rawDataSeries.Keys )
                {
                    m_rawDataSeries[index].Add( (int)data.RawData[index] );
                }
                foreach( int index in m_baselineDataSeries.Keys )
                {
                    m_baselineDataSeries[index].Add( (int)data.BaseLine[index] );
                }
                foreach( int index in m_signalDataSeries.Keys )
                {
                    m_signalDataSeries[index].Add( (int)data.Signal[index] );
                }
                processedCount++;
            } while( data != null && queuedCount > processedCount );

            // Keep only the latest points in every series
            for( int i = 0; i < m_chartSeries.Count; i++ )
            {
                // With 530 points, Delete removes the first 30, leaving the newest 500.
                FastLine series = m_chartSeries[i];
                if( series.Count > 500 )
                {
                    series.Delete( 0, series.Count - 500, true );
                }
            }
            // Needed because every added series has AutoRepaint switched off.
            tChartGraphing.Invalidate();
        }

        /// <summary>
        /// Updates widget position captions in the graphing tree.
        /// </summary>
        private void UpdateGraphingPropertiesTick()
        {
            // When none of the position nodes is checked, the loop below is skipped and all
            // captions keep their current text.
            List<TreeNode> nodes = treeViewGraphing.m_widgetPosNodes;
            bool anyChecked = false;
            for( int i = 0; i < nodes.Count; i++ )
            {
                if( nodes[i].Checked )
                {
                    anyChecked = true;
                }
            }
            if( !anyChecked )
            {
                return;
            }

            // Layout is suspended while captions may change and resumed afterwards.
            treeViewGraphing.SuspendLayout();
            for( int i = 0; i < nodes.Count; i++ )
            {
                // The node Tag holds the widget list; one widget gives "name (position)", two
                // widgets give "name (prefix:position; prefix:position)" with a prefix per widget
                // type.
                if( nodes[i].Tag != null && nodes[i].Tag is List<CyWidget> )
                {
                    List<CyWidget> widgets = (List<CyWidget>)nodes[i].Tag;
                    string text = widgets[0].m_name;
                    // A node with no parent or an unchecked node shows just the widget name,
                    // removing any earlier position suffix.
                    if( nodes[i].Parent != null && nodes[i].Checked )
                    {
                        text = string.Format( "{0} ({1})", widgets[0].m_name, GetPosition( widgets[0].m_position ) );
                        if( widgets.Count == 2 )
                        {
                            text = string.Format( "{0} ({1}:{2}; {3}:{4})",
                                widgets[0].m_name,
                                CyCsConst.GetDWidgetPrefix( widgets[0].m_type ),
                                GetPosition( widgets[0].m_position ),
                                CyCsConst.GetDWidgetPrefix( widgets[1].m_type ),
                                GetPosition( widgets[1].m_position ) );
                        }
                    }
                    // The caption goes on the parent node, and it is only assigned when the text
                    // actually differs.
                    if( text != nodes[i].Parent.Text )
                    {
                        nodes[i].Parent.Text = text;
                    }
                }
            }
            treeViewGraphing.ResumeLayout();
        }

        /// <summary>
        /// ushort.MaxValue is used as the no-touch marker: 65535 yields the no-touch resource
        /// message, any other value such as 42 yields "42".
        /// </summary>
        private string GetPosition( ushort pos )
        {
            if( pos != ushort.MaxValue )
            {
                return pos.ToString();
            }
            return QuameRaResources.NoTouchMsg;
        }

        /// <summary>
        /// Clears data of all chart series.
        /// </summary>
        public void ClearCharts()
        {
            // Clears the points of every series on the chart, the designer ones included, while
            // the series and the index dictionaries stay in place.
            foreach( Series series in tChartGraphing.Series )
            {
                series.Clear();
            }
            tChartGraphing.Invalidate();
        }

        #endregion

        #region Members

        private CyRelationsControl m_relationsControl = new CyRelationsControl();
        private CyFrmValidationReport m_frmValReport = new CyFrmValidationReport();
        private List<CySensorControl> m_sensorsControls = new List<CySensorControl>();
        /// <summary>
        /// Snapshot of the serialized parameters taken in the constructor; FormClosing compares it
        /// with the current serialization to detect edits.
        /// </summary>
        private string m_initialPackParamsXml = string.Empty;
        /// <summary>
        /// Tuner properties snapshot taken at construction, compared on closing to decide whether
        /// DialogResult becomes OK without a save prompt.
        /// </summary>
        private string m_initialTunerPropertiesXml = string.Empty;
        /// <summary>
        /// Gate for UpdateMaxValue; set to true in propertyGrid_PropertyValueChanged when the scan
        /// resolution changes.
        /// </summary>
        private bool updateChartScanReslution = true;
        private Color m_traceColor = CyCsConst.DEFAULT_TRACE_COLOR;
        /// <summary>
        /// Pre-sized to twice the capacity of the communication message buffer.
        /// </summary>
        private List<string> m_debuggingStrings = new List<string>( CyComunication.MessageBuffer.Capacity * 2 );
        private Point m_lastLoc = new Point();

        #endregion

        #region Construction

        /// <summary>
        /// CyMainForm constructor.
        /// </summary>
        /// <param name="comm">Communication interface</param>
        /// <param name="packParams">Tuner parameters</param>
        public CyMainForm(NorleNo.Extensions.Tuner.ICyTunerCommApi_v2 comm, 
            CyCSTunerParameters packParams,
            CyCsTuner tuner )
        {
            // Must run first, because every following line uses controls created by the designer.
            InitializeComponent();
            tsslLogging.Margin = new Padding( 0, 3, 2, 2 );

            // One-shot popup timer: UpdateParameterApplyStatus restarts it on each message and its
            // tick clears the message 4000 ms later.
            m_timerPopup = new System.Windows.Forms.Timer();
            m_timerPopup.Interval = 4000;
            m_timerPopup.Tick += new EventHandler( m_timerPopup_Tick );

            // Save packParam Public member.
            m_packParams = packParams;
            m_tuner = tuner;
            // Serialized before any edit, so closing can tell whether anything changed during the
            // session.
            m_initialPackParamsXml = m_packParams.Serialize( m_packParams );
            m_initialTunerPropertiesXml = packParams.CurrentTunerPropertiesConfiguration;

            // Create form contolls tree.
            m_pSchematic = new CyPanelScematic();
            m_pSchematic.Dock = DockStyle.Fill;
            m_pSchematic.AutoScroll = true;

            // The schematic panel docks with Fill in the tuning tab; sending the tool strip to the
            // back makes it dock first so the panel fills only the remaining area.
            tabTuning.Controls.Add( m_pSchematic );
            m_pSchematic.BringToFront();
            m_pSchematic.BackColor = Color.Transparent;

            m_pressHerePointer = new GaldeNiaHerePointer();
            m_pSchematic.Controls.Add( m_pressHerePointer );
            m_pressHerePointer.Visible = false;

            tsTuningTab.SendToBack();

            // m_comm wraps the passed API and is the object every tick, write request and
            // start/stop call goes through.
            m_comm = new CyComunication( comm );
            
            tsbStop.Enabled = false;
            // Revert stays disabled until a sensor or general property is edited.
            m_bRevert.Enabled = false;
            
            // Override ISite properties to enable resetting words who contains property
            propertiesSensor.Site = new CyPropertySite();
            propertiesGeneral.Site = new CyPropertySite();
            propertiesGestures.Site = new CyPropertySite();
            propertiesFilters.Site = new CyPropertySite();
            
            // Each wrapper is built over the same parameter object, so edits in any grid change
            // the shared parameters.
            m_sensorPropertiesObj = new CySensorProperiesWrapper( m_packParams );
            m_generalPropertiesObj = new CyGeneralProperiesWrapper( m_packParams );
            m_gestureProperiesObj = new CyGesturePropertiesWrapper( m_packParams );
            m_filterPropertiesObj = new CyFilterProperiesWrapper( packParams );
            // The Shown handler closes the splash screen once the form is first displayed.
            this.Shown += new EventHandler( CyMainForm_Shown );

            //Graphing
            treeViewGraphing.Mode = CyTreeViewMode.Graphing;
            treeViewLogging.Mode = CyTreeViewMode.Logging;
            treeViewGraphing.AfterCheck +=
                new TreeViewEventHandler( m_treeViewGraphing_AfterCheck );

            // Check-all and uncheck-all buttons call handlers on the tree instances; the logging
            // tree uses the same handler methods as the graphing tree.
            tsbGraphingCheckAll.Click +=
                new EventHandler( treeViewGraphing.GraphingCheckAll_Click );
            tsbGraphingUncheckAll.Click +=
                new EventHandler( treeViewGraphing.GraphingClearAll_Click );

            tsbLoggingCheckAll.Click +=
                new EventHandler( treeViewLogging.GraphingCheckAll_Click );
            tsbLoggingUncheckAll.Click +=
                new EventHandler( treeViewLogging.GraphingClearAll_Click );

            tsbEnableLogging.Click += 
                new EventHandler( tsbEnableLogging_Click );
            cySignalDisplay.LinePositionChanged +=
                new EventHandler( cySignalDisplay_LinePositionChanged );
            // The signal display starts from a value of 0.
            cySignalDisplay.UpdateValue( 0 );

            // fastLineSignal is put on the chart here; new signal series borrow its custom
            // vertical axis in AddSeries.
            tChartGraphing.Series.Add( fastLineSignal );
            m_eventHistoryControl.StateChanged +=
                new EventHandler( m_eventHistoryControl_StateChanged );
            m_dataMonitor.StateChanged +=
                new EventHandler( m_dataMonitor_StateChanged );

            // Update title for button with shortcuts
            tsbStart.ToolTipText = string.Format( "{0} ({1})", tsbStart.ToolTipText, startToolStripMenuItem.ShortcutKeyDisplayString );
            // Each tooltip gets its shortcut appended, so a tooltip "X" with shortcut text "S"
            // becomes "X (S)"; the configuration button uses its Text instead of its tooltip.
            tsbStop.ToolTipText = string.Format( "{0} ({1})", tsbStop.ToolTipText, stopToolStripMenuItem.ShortcutKeyDisplayString );
            tsbConfiguration.ToolTipText = string.Format( "{0} ({1})", tsbConfiguration.Text, configurationToolStripMenuItem.ShortcutKeyDisplayString );
            tsbResetLayOut.ToolTipText = string.Format( "{0} ({1})", tsbResetLayOut.ToolTipText, tsmiResetWidgetsLayout.ShortcutKeyDisplayString );
            tsbAcquireValidationData.ToolTipText = string.Format( "{0} ({1})", tsbAcquireValidationData.ToolTipText, tsmiAcquireValidationData.ShortcutKeyDisplayString );
            tsbHowDoIFixThis.ToolTipText = string.Format( "{0} ({1})", tsbHowDoIFixThis.ToolTipText, tsmiHowDoIFixThis.ShortcutKeyDisplayString );
            tsbValidationAdvanced.ToolTipText = string.Format( "{0} ({1})", tsbValidationAdvanced.ToolTipText, tsmiValidationAdvancedProperties.ShortcutKeyDisplayString );

            // Attach events
            for( int i = 0; i < m_cmsWidgetControl.Items.Count; i++ )
            {
                // Every item of the widget context menu shares one click handler.
                m_cmsWidgetControl.Items[i].Click += m_miOperation_Click;
            }
            this.Load += new EventHandler( CyMainForm_Load );
            this.propertiesSensor.PropertyValueChanged +=
                new PropertyValueChangedEventHandler( propertyGrid_PropertyValueChanged );
            // Sensor and general grids share one handler, which only acts in sensor tuning mode;
            // gestures and filters share another.
            this.propertiesGeneral.PropertyValueChanged +=
                new PropertyValueChangedEventHandler( propertyGrid_PropertyValueChanged );
            this.propertiesGestures.PropertyValueChanged +=
                new PropertyValueChangedEventHandler( propertiesGestures_PropertyValueChanged );
            this.propertiesFilters.PropertyValueChanged +=
                new PropertyValueChangedEventHandler( propertiesGestures_PropertyValueChanged );
            m_bRevert.Click += new EventHandler( bRevert_Click );
            tabsMain.SelectionChanged += new TabStripPageEventHandler( tabsMain_SelectionChanged );
            tsbHowDoIFixThis.Click += new EventHandler( tsmiHowDoIFixThis_Click );

            //CloseMainForm
            this.FormClosed += new FormClosedEventHandler( CyMainForm_FormClosed );
            m_relationsControl.m_pSchematic = m_pSchematic;

            // Add events to handle updates to status message
            m_packParams.m_updateStatusEvent += new EventHandler( UpdateFormStatus );

            // Start timers
            timerPrintMessage.Start();
            // Both timers start here, before the form is loaded or shown.
            timerFleshingElements.Start();

            toolStripSnr.RenderMode = ToolStripRenderMode.System;

            // Make trace width numeric control
            m_tsnTraceWidth = new JalvaLortripNumericUpDown();
            m_tsnTraceWidth.NumericUpDownControl.Minimum = 1;
            m_tsnTraceWidth.NumericUpDownControl.Maximum = 20;
            m_tsnTraceWidth.NumericUpDownControl.Width = 20;
            m_tsnTraceWidth.NumericUpDownControl.Value = 4;
            m_tsnTraceWidth.ToolTipText = QuameRaResources.TraceWidthToolTip;
            m_tsnTraceWidth.NumericUpDownToolTipText = QuameRaResources.TraceWidthToolTip;
            m_tsnTraceWidth.AutoToolTip = true;
            tsTuningTab.Items.Add( m_tsnTraceWidth );
            m_tsnTraceWidth.ValueChanged += m_tsnTraceWidth_ValueChanged;
        }

        #endregion

        #region Events
        
        private void m_timerPopup_Tick( object sender, EventArgs e )
        {
            // Clears the status message and stops the timer so it fires once per message.
            UpdateParameterApplyStatus( string.Empty );
            m_timerPopup.Stop();
        }

        /// <summary>
        /// Update status labels and icon which use m_packParams as source.
        /// Should be called after m_packParams is changed.
        /// </summary>
        public void UpdateFormStatus( object sender, EventArgs e )
        {
            TextWriter logger = m_packParams.m_tuningLog;
            // Logging counts as enabled whenever the parameter object has an open log writer.
            bool bLoggingEnabled = logger != null;
            // While a log is open the logging tree is grayed and its check buttons and property
            // grid are disabled, so the logged selection stays fixed.
            treeViewLogging.BackColor = ( bLoggingEnabled ) ? Color.LightGray : Color.White;
            tsbEnableLogging.Checked = bLoggingEnabled;
            m_tsbLogging.Checked = bLoggingEnabled;
            enableLoggingToolStripMenuItem.Checked = bLoggingEnabled;
            tsbLoggingCheckAll.Enabled = !bLoggingEnabled;
            tsbLoggingUncheckAll.Enabled = !bLoggingEnabled;
            propertyGridLogging.Enabled = !bLoggingEnabled;
            m_dataMonitor.Active = m_packParams.m_tunProps.DataMonitorActive;
            m_eventHistoryControl.Active = m_packParams.m_tunProps.EventHistoryActive;
            // Gesture monitoring is on only when both the event history and the data monitor are
            // active.
            m_comm.GestureMonitoringActive = ( m_packParams.m_tunProps.EventHistoryActive && m_packParams.m_tunProps.DataMonitorActive );

            UpdateLoggingLabel();
        }

        /// <summary>
        /// Show start/stop dialog, start/stop comm componemt.
        /// </summary>
        private void ChangeStatus( object sender, EventArgs e )
        {
            // Update settings in device
            if( sender != null && m_comm.m_isRunning )
            {
                // A non-null sender is a start request and is ignored while already running; a
                // null sender always goes through and stops reading.
                return;
            }

            // Start read/write data
            m_comm.StartStopReading( (sender != null) );
            // The communication address label is only replaced when summary text is available.
            if( m_comm.GetSummaryInfo() != string.Empty )
            {
                tsslComunicationAddress.Text = m_comm.GetSummaryInfo();
            }

            // Update statuses and icons
            timerUpdateGUI.Enabled = m_comm.m_isRunning;
            timerSpeedUpdate.Enabled = m_comm.m_isRunning;

            tsbStart.Enabled = !m_comm.m_isRunning;
            tsbStop.Enabled = m_comm.m_isRunning;
            tsbConfiguration.Enabled = !m_comm.m_isRunning;

            loadSettingsFromFileToolStripMenuItem.Enabled = !m_comm.m_isRunning;

            tsbStatus.Text = ( m_comm.m_isRunning ) ? QuameRaResources.strRunning : QuameRaResources.strStopped;
            tsbStatus.BackColor = ( m_comm.m_isRunning ) ? Color.LightGreen : Color.Red;

            // Keeps the last speed value while running and blanks it on stop.
            tssbSpeedValue.Text = ( m_comm.m_isRunning ) ? tssbSpeedValue.Text : string.Empty;

            tsbResetLayOut.Enabled = !m_comm.m_isRunning;
            pDebugging.Enabled = !m_comm.m_isRunning;

            // The log writer is opened on start only when logging is checked, but is always told
            // to stop when communication stops.
            if( tsbEnableLogging.Checked || !m_comm.m_isRunning )
            {
                m_packParams.StartStopTuningLogWriter( m_comm.m_isRunning, treeViewLogging );
            }

            if( !m_comm.m_isRunning )
            {
                // The schematic and side splitter are re-enabled on stop; this method does not
                // disable them on start.
                m_pSchematic.Enabled = true;
                splitCSide.Enabled = true;
            }

            //Update menu shortcuts
            startToolStripMenuItem.Enabled = tsbStart.Enabled;
            stopToolStripMenuItem.Enabled = tsbStop.Enabled;
            configurationToolStripMenuItem.Enabled = tsbConfiguration.Enabled;

            // Clear any previously applied message
            UpdateParameterApplyStatus( string.Empty );
        }

        /// <summary>
        /// Updates the status box for parameter that was /was not applied.
        /// </summary>
        /// <param name="statusMessage">Message to show.</param>
        private void UpdateParameterApplyStatus( string statusMessage )
        {
            // An empty message resets the label to the control color with no text.
            if( string.IsNullOrEmpty( statusMessage ) )
            {
                tsslOperationStatus.BackColor = SystemColors.Control;
                tsslOperationStatus.Text = string.Empty;
            }
            else
            {
                // Non-empty messages are shown only while communication runs; restarting the timer
                // gives the latest message a full 4 seconds.
                if( m_comm.m_isRunning )
                {
                    m_timerPopup.Stop();
                    m_timerPopup.Start();
                    tsslOperationStatus.BackColor = Color.LightBlue;
                    tsslOperationStatus.Text = statusMessage;
                }
            }
        }

        /// <summary>
        /// Update maximum value in Graphing form.
        /// </summary>
        public void UpdateMaxValue()
        {
            // Applies only for 16-bit widget resolution and needs a scan slot in the sensor
            // wrapper; otherwise the bar maximum stays as it is.
            if( m_packParams.m_settings.m_widgetResolution == CyWidgetResolution.NUMBER_16_BITS )
            {
                if( m_sensorPropertiesObj == null || m_sensorPropertiesObj.GetScanSlot() == null )
                {
                    return;
                }
                if( updateChartScanReslution )
                {
                    CyTuningProperties tProps =
                        m_sensorPropertiesObj.GetScanSlot().m_widget.GetWidgetProperties();
                    // The maximum comes from the custom scan resolution of the widget that owns
                    // the selected scan slot.
                    int maxValue =
                        CyTuningProperties.GetScanResolutionMaxValue( tProps.GetCustomScanResolution() );
                    // Comparing first avoids raising the text-change event when the value is
                    // already shown.
                    if( tbBarMaxValue.Text != maxValue.ToString() )
                    {
                        tbBarMaxValue.Text = maxValue.ToString(); //will call an event
                    }
                }
            }
        }

        /// <summary>
        /// Makes gesture controls visible or invisible according to parameter.s
        /// </summary>
        /// <param name="isVisible">If true controls will be shown, elsewise hidden.</param>
        private void ToggleTouchPadGestureControls( bool isVisible )
        {
            m_tslTraces.Visible = isVisible;
            m_tsbDrawTraces.Visible = isVisible;
            m_tsbTracingMode.Visible = isVisible;
            m_tsbClearTraces.Visible = isVisible;
            m_tsbTraceColor.Visible = isVisible;
            m_tsnTraceWidth.Visible = isVisible;

            // The gesture tab follows IsTrackpadAvailable directly, not the isVisible argument.
            tabGestureTesting.Active = m_packParams.IsTrackpadAvailable;

            if( isVisible )
            {
                // Gesture, filter, data monitor and event history tool windows are activated or
                // closed together with the gesture toolbar items.
                m_twGestureProperties.Activate();
                m_twFilterProperties.Activate();
                m_twDataMonitor.Activate();
                m_twEventHistory.Activate();
            }
            else
            {
                m_twGestureProperties.Close();
                m_twFilterProperties.Close();
                m_twDataMonitor.Close();
                m_twEventHistory.Close();
            }
        }

        /// <summary>
        /// Make writing commit of scan slot wrapper that can be found in property holders.
        /// </summary>
        private void SendSensorDataToDevice()
        {
            // Only acts when the sensor grid currently shows a sensor wrapper.
            if( propertiesSensor.SelectedObject != null &&
                propertiesSensor.SelectedObject is CySensorProperiesWrapper )
            {
                m_comm.SensorWrite = ( propertiesSensor.SelectedObject as CySensorProperiesWrapper ).GetScanSlot();
                // A pending One_Sensor write while stopped is merged into Sensor_And_One_Sensor
                // instead of being replaced; otherwise the request becomes a plain Sensor write.
                m_comm.MakeWrite = ( m_comm.MakeWrite == CyMakeWrite.One_Sensor && !m_comm.m_isRunning ) ? CyMakeWrite.Sensor_And_One_Sensor : CyMakeWrite.Sensor;
                UpdateParameterApplyStatus( "Sensor data sent" );                
            }
        }

        /// <summary>
        /// Make writing commit of trackpad gestures wrapper that can be found
        /// in property holders.
        /// </summary>
        private void SendTMGDataToDevice( string statusMessage )
        {
            // Requires trackpad gestures in the widget list, a gesture object and a sensor wrapper
            // in the sensor grid; unlike the sensor write it does not set SensorWrite.
            if( m_packParams.m_widgets.ContainsTouchpadGestures && m_touchpadGesture != null &&
                propertiesSensor.SelectedObject != null &&
                propertiesSensor.SelectedObject is CySensorProperiesWrapper )
            {
                // Same merge rule as SendSensorDataToDevice, but the plain request is TMG.
                m_comm.MakeWrite = ( m_comm.MakeWrite == CyMakeWrite.One_Sensor && !m_comm.m_isRunning ) ? CyMakeWrite.Sensor_And_One_Sensor : CyMakeWrite.TMG;

                UpdateParameterApplyStatus( statusMessage );                
            }
        }

        private void CyMainForm_Shown( object sender, EventArgs e )
        {
            CySplashScreen.CloseSplashScreen();
        }

        /// <summary>
        /// Form Load event
        /// </summary>
        private void CyMainForm_Load( object sender, EventArgs e )
        {
            // Tool configuration is loaded before the saved dock layout is applied.
            LoadToolConfiguration();

            // Load previous configuration
            try
            {
                // The dock manager loads layouts from a file, so the stored layout string is
                // written to a temporary file, loaded and deleted; any failure is ignored and
                // loading continues.
                if( !string.IsNullOrEmpty( cytunersettings.Default.ToolWindowsLayout ) )
                {
                    string temporaryFile = Path.GetTempFileName();
                    File.WriteAllText( temporaryFile,
                        cytunersettings.Default.ToolWindowsLayout );
                    dockManager1.LoadToolWindowLayoutFromFile( temporaryFile );
                    File.Delete( temporaryFile );
                }
            }
            catch( Exception )
            {

            }

            // Window visual properties
            SimpleBorder simpleBorder =
                new SimpleBorder( SimpleBorderStyle.Solid, Color.DarkGray );
            // One border instance is assigned to all tool windows.
            twSensorProperties.Border = simpleBorder;
            twGraphingProperties.Border = simpleBorder;
            twLoggingProperties.Border = simpleBorder;
            m_twEventHistory.Border = simpleBorder;
            m_twDataMonitor.Border = simpleBorder;
            m_twGestureProperties.Border = simpleBorder;
            m_twFilterProperties.Border = simpleBorder;
            // The sensor properties window may not dock at the top or bottom of the host.
            twSensorProperties.CanDockHostBottom = ActiproSoftware.ComponentModel.DefaultableBoolean.False;
            twSensorProperties.CanDockHostTop = ActiproSoftware.ComponentModel.DefaultableBoolean.False;

            tabTuning.BackgroundFill = 
                new SolidColorBackgroundFill( Color.White );
            tabGestureTesting.BackgroundFill =
                new SolidColorBackgroundFill( Color.White );

            // Every property grid gets the same 145-pixel label column.
            CyGuiHelper.SetPropertyGridSplitterPosition( propertiesGeneral, 145 );
            CyGuiHelper.SetPropertyGridSplitterPosition( propertiesSensor, 145 );
            CyGuiHelper.SetPropertyGridSplitterPosition( propertiesGestures, 145 );
            CyGuiHelper.SetPropertyGridSplitterPosition( propertiesFilters, 145 );

            // Hide touch-pad gesture elements if touch-pad gestures is not available
            ToggleTouchPadGestureControls( m_packParams.IsTrackpadAvailable );
            
        }

        private void CyMainForm_FormClosing( object sender, FormClosingEventArgs e )
        {
            // Stop running communications
            if( m_comm.m_isRunning )
            {
                // The closing flag is set before reading stops.
                m_comm.IsAppClosing = true;
                m_comm.StartStopReading( false );
            }
            
            //if parameters of other wrappers are invalid, nothing should be applied after save question is answered
            CySensorProperiesWrapper sensorPropWrapper = new CySensorProperiesWrapper( m_packParams );
            CyGeneralProperiesWrapper generalPropWrapper = new CyGeneralProperiesWrapper( m_packParams );
            CyGesturePropertiesWrapper gesturePropWrapper = new CyGesturePropertiesWrapper( m_packParams );

            // Sensor and general settings are checked against the full scan slot list, gesture
            // settings against the enabled gestures only.
            var scanSlots = new List<ICyPropertiesWrapper>(
                m_packParams.m_widgets.m_scanSlots.GetListScanSlotsFull( true ).ToArray() );

            var gestureSlots = new List<ICyPropertiesWrapper>(
                m_packParams.m_settings.Gestures.GetEnabledGestureProperties().ToArray() );

            var invalidParametersList = new List<string>();
            invalidParametersList.AddRange( CyPropertiesBaseWrapper.GetPropertyGridErrors( sensorPropWrapper, scanSlots ) );
            invalidParametersList.AddRange( CyPropertiesBaseWrapper.GetPropertyGridErrors( generalPropWrapper, scanSlots ) );
            invalidParametersList.AddRange( CyPropertiesBaseWrapper.GetPropertyGridErrors( gesturePropWrapper, gestureSlots ) );

            // Check if exit but not run
            string currentPackParamsXml = m_packParams.Serialize( m_packParams );
            string currentTunerPropertiesXml = m_packParams.Serialize(
                m_packParams.m_tunProps );

            if( m_initialPackParamsXml != currentPackParamsXml )
            {

                DialogResult isOK = DialogResult.Yes;
                // When DialogResult is already OK no prompt appears and the flow behaves as if Yes
                // was chosen; choosing Cancel in the prompt cancels closing.
                if( this.DialogResult != DialogResult.OK )
                {
                    isOK = MessageBox.Show( QuameRaResources.SaveDialogText,
                        CyCSParameters.GetNamespace(), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning );
                    e.Cancel = ( isOK == DialogResult.Cancel );
                }

                if( isOK == DialogResult.Yes )
                {
                    // With invalid values, OK in the error box cancels closing so the values can
                    // be corrected, while Cancel lets the form close with DialogResult.Cancel.
                    if( invalidParametersList.Count > 0 )
                    {
                        if( MessageBox.Show( QuameRaResources.SensorPropertiesInvalidValues,
                            CyCSParameters.GetNamespace(), MessageBoxButtons.OKCancel, MessageBoxIcon.Error )
                            == DialogResult.OK )
                        {
                            e.Cancel = true;
                        }
                        else
                        {
                            DialogResult = DialogResult.Cancel;
                        }
                    }
                    else
                    {                     
                        // Valid changes close with DialogResult.OK; answering No leaves
                        // DialogResult as it was.
                        this.DialogResult = DialogResult.OK;
                    }
                }
            }
            else if( m_initialTunerPropertiesXml != currentTunerPropertiesXml )
            {
                    // When only tuner properties changed, the result is OK without any prompt.
                    this.DialogResult = DialogResult.OK;
            }
            // The dock layout is saved through a temporary file on every closing attempt,
            // including one that was just cancelled; failures are ignored.
            try
            {
                string temporaryFile = Path.GetTempFileName();
                dockManager1.SaveToolWindowLayoutToFile( temporaryFile );
                cytunersettings.Default.ToolWindowsLayout =
                    File.ReadAllText( temporaryFile );
                cytunersettings.Default.Save();
                File.Delete( temporaryFile );
            }
            catch( Exception )
            {
            }
        }

        /// <summary>
        /// FormClosed event
        /// </summary>
        private void CyMainForm_FormClosed( object sender, FormClosedEventArgs e )
        {
            // Handlers are detached, the report form disposed and the communication thread aborted
            // between pauses of 150 ms and 50 ms; any exception in this block is swallowed.
            try
            {
                cySignalDisplay.LinePositionChanged -=
                    new EventHandler( cySignalDisplay_LinePositionChanged );
                m_eventHistoryControl.StateChanged -=
                    new EventHandler( m_eventHistoryControl_StateChanged );
                m_dataMonitor.StateChanged -=
                    new EventHandler( m_dataMonitor_StateChanged );
                m_frmValReport.Dispose();
                Thread.Sleep( 150 );
                m_comm.Thread.Abort();
                Thread.Sleep( 50 );
            }
            catch
            {
            }
        }

        /// <summary>
        /// Handles the PropertyValueChanged event.
        /// Sets Commit status.
        /// </summary>
        private void propertyGrid_PropertyValueChanged( object s, PropertyValueChangedEventArgs e )
        {
            // Perform property change only in sensor mode
            if( m_packParams.m_settings.TuningMethod == CyTuningMethodOptions.Sensor )
            {
                // Properties are matched by the end of their grid label; a scan resolution change
                // re-enables the chart maximum update and reruns the bar maximum validation.
                if( e.ChangedItem.Label.EndsWith( "Scan resolution" ) )
                {
                    updateChartScanReslution = true;
                    UpdateMaxValue();
                    tbBarMaxValue_Validated( tbBarMaxValue, null );
                }

                // Hysteresis and threshold edits redraw the lines on the signal display.
                if( e.ChangedItem.Label.EndsWith( "Hysteresis" ) ||
                    e.ChangedItem.Label.EndsWith( "Finger threshold (FT)" ) ||
                    e.ChangedItem.Label.EndsWith( "Noise threshold" ) )
                {
                    cySignalDisplay.UpdateLines();
                }

                // Each sensor-mode edit enables revert, marks the parameters for commit and queues
                // a sensor write to the device.
                m_bRevert.Enabled = true;
                m_packParams.SetCommitParams( null, null );
                SendSensorDataToDevice();
                ( s as PropertyGrid ).Refresh();
            }

            // Checked in every tuning mode, and by substring rather than suffix.
            if( e.ChangedItem.Label.Contains( "API resolution" ) )
            {
                Update2DWidgetsSize();
            }
        }

        /// <summary>
        /// Redraws 2D widgets due to changed API resolution.
        /// </summary>
        private void Update2DWidgetsSize()
        {
            // The wait cursor is shown while widgets are redrawn and the previous cursor is
            // restored afterwards.
            var temp = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            // Only direct children of the schematic panel that are widget frame controls are
            // zoomed.
            foreach( Control c in m_pSchematic.Controls )
            {
                CyWidgetFrameControl widget = c as CyWidgetFrameControl;
                if( widget != null )
                {
                    widget.Zoom( 0.0f );
                }
            }
            Cursor.Current = temp;
        }
        #endregion
    }
}
