/*
 * Drives the tuner form's validation run. The run walks the non-gesture scan slots one at a time
 * and prompts the user to touch each sensor. While a sensor is touched, it samples the signals of
 * the other sensors to find crosstalk, and at the end it sums the largest crosstalk values and
 * shows a pass or fail status. The acquire handler resets per-slot state, starts communication if
 * needed and starts timerValidationProcess. Each tick of that timer moves m_validationStage
 * through preWaiting, scanning and postWaiting, and its stop branch undoes what the handler
 * disabled. The same partial class flashes the pointer and crosstalk lines while the validation
 * tab is shown, and links graphing tree check boxes to chart series.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Galdenia.CapSense_CSD_P4_v2_50.Tuner.Data;
using Galdenia.CapSense_CSD_P4_v2_50.Tuner;

using System.Threading;

using CapSense_CSD_P4_v2_50;
using Galdenia.CapSense_CSD_P4_v2_50.Tuner.Extensions;

namespace CapSense_CSD_P4_Tuner_v2_50
{
    public partial class CyMainForm : Form
    {
        #region const area
        /// <summary>
        /// Post-stage limit compared against m_postWaited, which starts at 0 and is only
        /// decremented, so a value of 0 makes the post stage last exactly one extra tick before the
        /// next sensor is chosen.
        /// </summary>
        private const int WAIT_POST_INFO = 0;
        /// <summary>
        /// Lower bound on scan time per sensor in ms: scanning never ends before m_waited reaches
        /// this value, whatever the packet count.
        /// </summary>
        private const int MIN_WAIT_SCAN_MS = 1000;
        /// <summary>
        /// Upper bound in ms: scanning of a sensor ends here even if too few packets have been
        /// counted.
        /// </summary>
        private const int MAX_WAIT_SCAN_MS = 6000; // capsense scan usually doen`t take more than 2000 + 2000 = 4000 ms
        /// <summary>
        /// Packets above m_prev_packets_count1 that must be counted before a scan may end ahead of
        /// MAX_WAIT_SCAN_MS.
        /// </summary>
        private const int MIN_SNR_PACKETS = 80;
        #endregion

        private const byte PROPERTY_GRID_SPLITTER_POSITION = 145;

        #region variable area
        private int m_waited = 0;       // how long time was others widgets checking
        private int m_postWaited = 0;   // how long time worst crosstalk is calculation
        private uint m_packetsIndex = 0;
        /// <summary>
        /// Current step of the validation state machine: the acquire handler sets preWaiting, the
        /// tick moves it to scanning and postWaiting and back to preWaiting for each following
        /// sensor, and sets stoped when the run ends.
        /// </summary>
        CyValidationStage m_validationStage = CyValidationStage.stoped;
        /// <summary>
        /// Running position passed by ref to MakeValidationLog on each scanning tick; reset to 0
        /// when a new sensor starts scanning.
        /// </summary>
        private int m_valLogIndex = 0;
        /// <summary>
        /// Cleared when the touch prompt is shown; once it is true during preWaiting, the tick
        /// starts scanning the current sensor.
        /// </summary>
        private bool m_keyWasPressed = false;

        int m_max_lineHeight = 0;

        private List<Steema.TeeChart.Styles.FastLine> m_chartSeries;

        Dictionary<int, Steema.TeeChart.Styles.FastLine> m_rawDataSeries;
        Dictionary<int, Steema.TeeChart.Styles.FastLine> m_baselineDataSeries;
        Dictionary<int, Steema.TeeChart.Styles.FastLine> m_signalDataSeries;


        CySensorProperiesWrapper m_sensorPropertiesObj = null;
        CyGeneralProperiesWrapper m_generalPropertiesObj = null;
        CyGesturePropertiesWrapper m_gestureProperiesObj = null;
        CyFilterProperiesWrapper m_filterPropertiesObj = null;
        CyCsTuner m_tuner = null;
        /// <summary>
        /// Holds the tuner properties, the generator's scan-slot list and the validation log writer
        /// used throughout the validation run.
        /// </summary>
        CyCSTunerParameters m_packParams = null;
        /// <summary>
        /// Its m_isRunning flag gates starting and continuing validation, and its queues feed the
        /// SNR calculation and the validation log.
        /// </summary>
        CyComunication m_comm = null;

        System.Windows.Forms.Timer m_timerPopup = new System.Windows.Forms.Timer();

        CyPanelScematic m_pSchematic;

        Point m_mousePos;
        bool m_isDragMode;
        CyMoveControl m_moveControl = null;
        CyWidgetFrameControl m_moveWidget = null;

        private GaldeNiaHerePointer m_pressHerePointer;
        Point m_prevFinger1, m_prevFinger2;

        JalvaLortripNumericUpDown m_tsnTraceWidth;

        /// <summary>
        /// Baseline that m_packetsIndex must exceed by MIN_SNR_PACKETS before a scan may end early.
        /// </summary>
        volatile uint m_prev_packets_count1 = 0;
        uint m_prev_packets_count2 = 0;
        /// <summary>
        /// Packet rate passed to CalcSNRValue on every validation tick.
        /// </summary>
        volatile uint m_packetsPerSecond;

        List<CyTouchPad> m_touchpadGestureList;
        CyTouchPad m_touchpadGesture;

        #endregion

        #region controls area
        private IContainer components;
        private StatusStrip statusStrip1;
        private ToolStrip toolStrip1;
        private ToolStripButton tsbStart;
        private ToolStripButton tsbStop;
        private ToolStripSeparator toolStripSeparator1;
        private Steema.TeeChart.TChart tChartGraphing;
        private System.Windows.Forms.Timer timerUpdateGUI;
        private Steema.TeeChart.Axis axis1;
        private Steema.TeeChart.Axis axis2;
        private Steema.TeeChart.Styles.FastLine fastLineEmpty;
        private ToolStripStatusLabel tsbStatus;
        private ToolStripStatusLabel tsblSpeed;
        private ToolStripStatusLabel tssbSpeedValue;
        private System.Windows.Forms.Timer timerSpeedUpdate;
        private ContextMenuStrip m_cmsWidgetControl;
        private ToolStripMenuItem m_miSendToBack;
        private ToolStripMenuItem m_miBringToFront;
        private ToolStripMenuItem m_miRotateClockwise;
        private ToolStripMenuItem m_miRotateCounterclockwise;
        private ToolStripMenuItem m_miFlip;
        private ToolStripMenuItem m_miFlipColsAxes;
        private ToolStripMenuItem m_miFlipRowsAxes;
        private ToolStripMenuItem m_miFlipColsRowsAxes;
        private ToolStripButton tsbConfiguration;
        private SplitContainer splitCSide;
        private SplitContainer splitContainerProperties;
        public PropertyGrid propertiesSensor;
        public PropertyGrid propertiesGeneral;
        private Steema.TeeChart.Styles.FastLine fastLineRaw;
        private Steema.TeeChart.Styles.FastLine fastLineSignal;
        private Steema.TeeChart.Styles.FastLine fastLineBaseline;
        private ToolStrip tsGraphingTab;
        private ToolStripButton tsbGraphingCheckAll;
        private ToolStripButton tsbGraphingUncheckAll;
        private ToolStrip tsTuningTab;
        private ToolStripButton tsbResetLayOut;
        private ToolStripMenuItem m_miZoomIn;
        private ToolStripMenuItem m_miZoomOut;
        private System.Windows.Forms.Timer timerPrintMessage;
        private RichTextBox rtbDebuggingOutput;
        private Panel pDebugging;
        private TextBox m_txtData;
        private Label m_lblData;
        private Label m_lblAddr;
        private TextBox m_txtAddr;
        private Button m_disconnect;
        private Button m_connect;
        private Button m_read;
        private Button m_write;
        private ContextMenuStrip contextMenuStripChartExport;
        private ToolStripMenuItem toolStripMenuChartExport;
        private ToolStripStatusLabel tssLabelDesiredPacketSize;
        private ToolStripStatusLabel tssDesiredPacketSize;
        private Label lValidationWarning;
        private ToolStrip toolStrip2;
        private ToolStripButton tsbAcquireValidationData;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripButton tsbValidationAdvanced;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripButton tsbHowDoIFixThis;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripLabel tslValStatusHeader;
        private ToolStripLabel tslValidationStatus;
        private ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.Timer timerValidationProcess;
        private Label lValidationMessages;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem toolStripMenuItem1;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripMenuItem oKSaveSettingsAndCloseToolStripMenuItem;
        private ToolStripMenuItem cancelToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem operationsToolStripMenuItem;
        private ToolStripMenuItem configurationToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripMenuItem startToolStripMenuItem;
        private ToolStripMenuItem stopToolStripMenuItem;
        private ToolStripMenuItem toolsToolStripMenuItem;
        private ToolStripMenuItem enableLoggingToolStripMenuItem;
        private ToolStripMenuItem settingsToolStripMenuItem;
        private ToolStripMenuItem loadSettingsFromFileToolStripMenuItem;
        private ToolStripStatusLabel tsslLogging;
        private ToolStripStatusLabel tsslOperationStatus;
        private System.Windows.Forms.Timer timerFleshingElements;
        private ToolStripButton tsbSNRs;
        private ToolStripButton tsbCrossTalks;
        private ActiproSoftware.UIStudio.TabStrip.TabStrip tabsMain;
        private ActiproSoftware.UIStudio.TabStrip.TabStripPage tabTuning;
        private ActiproSoftware.UIStudio.TabStrip.TabStripPage tabGraphing;
        private ActiproSoftware.UIStudio.TabStrip.TabStripPage tabValidation;
        private ActiproSoftware.UIStudio.TabStrip.TabStripPage tabDebugging;
        private ToolStripMenuItem validationToolStripMenuItem;
        private ToolStripMenuItem tsmiAcquireValidationData;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem tsmiValidationAdvancedProperties;
        private ToolTip toolTip1;
        private Panel panel2;
        private Panel panel3;
        private Panel panel4;
        private ActiproSoftware.UIStudio.Dock.DockManager dockManager1;
        private ActiproSoftware.UIStudio.Dock.ToolWindowContainer toolWindowContainer1;
        private ActiproSoftware.UIStudio.Dock.ToolWindow twSensorProperties;
        private ActiproSoftware.UIStudio.Dock.ToolWindow twGraphingProperties;
        private ComboBox cbSelectedSensor;
        private Panel panel6;
        private ActiproSoftware.UIStudio.Dock.ToolWindow twLoggingProperties;
        private ToolStrip toolStrip3;
        private ToolStripButton tsbLoggingCheckAll;
        private ToolStripButton tsbLoggingUncheckAll;
        private ToolStripButton tsbEnableLogging;
        private ToolStripSeparator toolStripSeparator4;
        private PropertyGrid propertyGridLogging;
        private CyTreeView treeViewGraphing;
        private CyTreeView treeViewLogging;
        private ToolStripMenuItem viewToolStripMenuItem;
        private ToolStripMenuItem sensorPropertiesToolStripMenuItem;
        private ToolStripMenuItem graphingPropertiesToolStripMenuItem;
        private ToolStripMenuItem loggingPropertiesToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem tsmiResetWidgetsLayout;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripMenuItem tsmiHowDoIFixThis;
        private CySignalDisplay cySignalDisplay;
        private ToolStripSeparator toolStripSeparator12;
        private ToolStripButton m_bRevert;
        private ToolStrip toolStripSnr;
        private ToolStripLabel tbSNR;
        private ToolStripSeparator toolStripSeparator13;
        private ToolStripLabel toolStripLabel1;
        private ToolStripTextBox tbBarMaxValue;
        private ToolStripLabel toolStripLabel2;
        private ToolStripSeparator toolStripSeparator14;
        private ToolStripButton m_tsbDrawTraces;
        private ToolStripLabel m_tslTraces;
        private ToolStripButton m_tsbClearTraces;
        private ToolStripSplitButton m_tsbTracingMode;
        private ToolStripMenuItem m_tsmiContinuous;
        private ToolStripMenuItem m_tsmiDiscontinuous;
        private ToolStripButton m_tsbTraceColor;
        private ActiproSoftware.UIStudio.Dock.ToolWindow m_twEventHistory;
        private ToolStripMenuItem eventHistoryToolStripMenuItem;
        private CyEventHistory m_eventHistoryControl;
        private ActiproSoftware.UIStudio.Dock.ToolWindow m_twDataMonitor;
        private GarbeRiaMonitor m_dataMonitor;
        private ToolStripMenuItem dataMonitorToolStripMenuItem;
        private ActiproSoftware.UIStudio.Dock.ToolWindowContainer toolWindowContainer2;
        private ActiproSoftware.UIStudio.Dock.DockContainerContainer dockContainerContainer1;
        private ActiproSoftware.UIStudio.Dock.ToolWindowContainer toolWindowContainer4;
        private ActiproSoftware.UIStudio.Dock.ToolWindow m_twGestureProperties;
        private ActiproSoftware.UIStudio.Dock.ToolWindowContainer toolWindowContainer3;
        private PropertyGrid propertiesGestures;
        private ToolStripMenuItem gesturePropertiesToolStripMenuItem;
        private ActiproSoftware.UIStudio.Dock.ToolWindow m_twFilterProperties;
        private PropertyGrid propertiesFilters;
        private ToolStripMenuItem filterPropertiesToolStripMenuItem;
        private ActiproSoftware.UIStudio.TabStrip.TabStripPage tabGestureTesting;
        private SplitContainer splitContainer1;
        private CyImagePdfViewer m_imagePdfViewer;
        private ToolStripButton m_tsbLogging;
        private ToolStripSeparator toolStripSeparator15;
        private ToolStripStatusLabel tsslComunicationAddress;
        private ToolStripStatusLabel tsslCenterSeparator;
        #endregion

        /// <summary>
        /// Opens the advanced validation settings for the current m_tunProps and instance name as a
        /// modal dialog; the using block disposes the dialog once ShowDialog returns.
        /// </summary>
        private void tsmiValidationAdvancedProperties_Click(object sender, EventArgs e)
        {
            using (CyFrmAdvanced frmAdv = new CyFrmAdvanced(m_packParams.m_tunProps, m_packParams.m_generator.m_instanceName))
            {
                frmAdv.ShowDialog(this);
            }
        } // tsmiValidationAdvancedProperties_Click

        /// <summary>
        /// One button sets both the SNR display and the SNR warnings, so they are always switched
        /// together; the click does nothing while m_tunProps is null.
        /// </summary>
        private void tsbSNRs_Click(object sender, EventArgs e)
        {
            if (m_packParams.m_tunProps != null)
            {
                m_packParams.m_tunProps.m_showSensorsSNR = tsbSNRs.Checked;
                m_packParams.m_tunProps.m_showSensorsSNRWarnings = tsbSNRs.Checked;
            }
        }

        /// <summary>
        /// The button's checked state sets both the crosstalk warnings and the flashing-line
        /// warnings, again only when m_tunProps exists.
        /// </summary>
        private void tsbCrossTalks_Click(object sender, EventArgs e)
        {
            if (m_packParams.m_tunProps != null)
            {
                m_packParams.m_tunProps.m_showCrosstalkWarnings = tsbCrossTalks.Checked;
                m_packParams.m_tunProps.m_showFlashinglineWarnings = tsbCrossTalks.Checked;
            }
        }

        /// <summary>
        /// Starts a validation run; with an empty scan-slot list the click does nothing.
        /// </summary>
        private void tsmiAcquireValidationData_Click(object sender, EventArgs e)
        {
            if (m_packParams.m_generator.m_listSS.Count > 0)
            {
                // Tries to start communication through the same path as the Start button.
                if (!m_comm.m_isRunning)
                {
                    ChangeStatus(tsbStart, null);
                }
                // Checked again because the start attempt may fail; if communication still is not
                // running, nothing else changes.
                if (m_comm.m_isRunning)
                {
                    if (tabsMain.SelectedIndex != tabsMain.Pages.IndexOf(tabValidation))
                    {
                        tabsMain.SelectedIndex = tabsMain.Pages.IndexOf(tabValidation);
                    }
                    // The pointer and the relations overlay are added to the schematic only when
                    // missing, so repeated runs do not add them twice.
                    if (m_pSchematic.Controls.IndexOf(m_pressHerePointer) == -1)
                    {
                        m_pSchematic.Controls.Add(m_pressHerePointer);
                    }
                    if (m_pSchematic.Controls.IndexOf(m_relationsControl) == -1)
                    {
                        m_pSchematic.Controls.Add(m_relationsControl);
                    }

                    lValidationMessages.Text = string.Empty;
                    // Clears the results of any previous run (crosstalk peaks, per-run worst value
                    // and recorded crosstalk pairs) and marks each slot as freshly validated.
                    for (int iCntr = 0; iCntr < m_packParams.m_generator.m_listSS.Count; iCntr++)
                    {
                        m_packParams.m_generator.m_listSS[iCntr].m_freshValidation = true;
                        m_packParams.m_generator.m_listSS[iCntr].m_crosstalk = 0;
                        m_packParams.m_generator.m_listSS[iCntr].m_worthCrosstalk = 0;
                        m_packParams.m_generator.m_listSS[iCntr].m_crosstalkSensors = new List<CyScanSlot>();
                    }
                    // Placeholder until the run completes and the tick replaces it with the sum of
                    // the largest crosstalk values.
                    m_packParams.m_tunProps.m_worstCaseCrosstalk = Double.MaxValue;

                    // m_relationsControl
                    m_relationsControl.ClearScreen();
                    // The overlay fills the schematic above the widgets so crosstalk lines drawn
                    // during scanning are visible; the pointer is raised above it afterwards.
                    m_relationsControl.Visible = true;
                    m_relationsControl.BringToFront();
                    m_relationsControl.Dock = DockStyle.Fill;
                    m_relationsControl.ClearScreen();

                    m_pressHerePointer.BringToFront();
                    // First non-gesture sensor; if none is found this is null, and the first tick
                    // ends the run.
                    m_packParams.m_tunProps.m_sensorValidated = GetNextSensorForValidation(null);

                    // Disabled so a second run cannot start while this one is active; the tick's
                    // stop branch enables both buttons again.
                    tsbValidationAdvanced.Enabled = false;
                    tsbAcquireValidationData.Enabled = false;

                    // Each tick adds the timer interval to m_waited, so it must start at 0 for the
                    // stage timing to hold.
                    m_waited = 0;
                    m_validationStage = CyValidationStage.preWaiting;
                    tslValidationStatus.Text = QuameRaResources.strValidationStatusInProgress;
                    tslValidationStatus.BackColor = Color.PeachPuff;
                    // The log writer opened here is closed in the tick's stop branch.
                    m_packParams.StartStopValidationLogWriter(true);
                    timerValidationProcess.Start();
                }
            }
        } // tsmiAcquireValidationData_Click

        /// <summary>
        /// Returns the control of the scan slot after sns's slot, or of the first slot when sns is
        /// null, skipping GESTURES slots. A null result means no slot remains or no control on the
        /// schematic matches the slot. For slots [button A, gesture G, button B], null gives A, A
        /// gives B (G is skipped), and B gives null.
        /// </summary>
        private CySensorControl GetNextSensorForValidation(CySensorControl sns)
        {
            int iSelGenIndex = 0;
            if (sns != null)
            {
                // If sns's slot is not in the list, IndexOf gives -1 and the search starts again
                // at index 0.
                iSelGenIndex = m_packParams.m_generator.m_listSS.IndexOf(sns.ScanSlot) + 1;
            }

            while (iSelGenIndex < m_packParams.m_generator.m_listSS.Count && 
                     m_packParams.m_generator.m_listSS[iSelGenIndex].WidgetType == CySensorType.GESTURES)
            {
                iSelGenIndex++;
            }

            if (iSelGenIndex < m_packParams.m_generator.m_listSS.Count)
            {
                return GetSensorControl(m_packParams.m_generator.m_listSS[iSelGenIndex]);
            }

            return null;
        } // GetNextSensorForValidation

        /// <summary>
        /// Runs one step of the validation state machine per timer interval. The preWaiting,
        /// scanning and postWaiting blocks are separate ifs, so a stage change made in one block is
        /// acted on by the next block in the same tick.
        /// </summary>
        private void timerValidationProcess_Tick(object sender, EventArgs e)
        {
            CyTunerProperties tunProps = m_packParams.m_tunProps;
            List<CyScanSlot> widgets = m_packParams.m_generator.m_listSS;

            // Stays true only when no sensor is being validated, which sends the tick into the
            // stop branch below.
            bool needStop = true;
            if (tunProps.m_sensorValidated != null && tunProps.m_sensorValidated.ScanSlot != null)
            {
                // Used as the elapsed milliseconds per tick for both m_waited and m_postWaited.
                int iTicks = timerValidationProcess.Interval;
                needStop = false;
                // The SNR is recomputed on every tick of the run, not only while scanning, from
                // the queued chart data and the measured packet rate.
                tunProps.m_sensorValidated.ScanSlot.m_snr = m_packParams.CalcSNRValue(
                    tunProps.m_sensorValidated.ScanSlot,
                    m_comm.m_queueChartData, m_packetsPerSecond);

                // Puts the pointer under the sensor's bottom edge, shifted by the arrow cap width
                // from the horizontal centre. For a sensor at (100, 50) on the schematic, 40 wide
                // and 20 high, with a cap of 8, the pointer goes to (112, 70).
                Point locPointer = QuameRaConst.GetLocationOnBase(new Point(0, 0), tunProps.m_sensorValidated, m_pSchematic);
                m_pressHerePointer.Location = new Point(locPointer.X - m_pressHerePointer.m_arrowCapWindth + tunProps.m_sensorValidated.Width / 2,
                                                        locPointer.Y + tunProps.m_sensorValidated.Height);
                if (!m_pressHerePointer.Visible)
                {
                    m_pressHerePointer.Visible = true;
                    m_pressHerePointer.BringToFront();
                }

                m_pSchematic.ScrollControlIntoView(tunProps.m_sensorValidated);

                // The first preWaiting tick for a sensor finds the message empty and shows the
                // touch prompt; later ticks only wait for m_keyWasPressed.
                if (m_validationStage == CyValidationStage.preWaiting)
                {
                    if (lValidationMessages.Text == string.Empty)
                    {
                        m_keyWasPressed = false;
                        m_keyWasPressed = false;
                        lValidationMessages.Text = String.Format(QuameRaResources.strValidationApplyFinger,
                                        tunProps.m_sensorValidated.ScanSlot.GenHeader());
                        lValidationMessages.BackColor = QuameRaConst.PN_VALIDATION_PRE_COLOR;
                        if (!lValidationMessages.Visible)
                            lValidationMessages.Visible = true;
                        lValidationMessages.Refresh();
                    }
                    else if (m_keyWasPressed)
                    {
                        lValidationMessages.Text = String.Format(QuameRaResources.strValidationScanning,
                                        tunProps.m_sensorValidated.ScanSlot.GenHeader());
                        lValidationMessages.BackColor = QuameRaConst.PN_VALIDATION_SCANING_COLOR;
                        lValidationMessages.Refresh();
                        m_packetsIndex = 0;
                        m_validationStage = CyValidationStage.scanning;
                        m_valLogIndex = 0;
                        m_waited = 0;
                    }
                }

                // Sampling continues while fewer than MIN_SNR_PACKETS packets above the baseline
                // are counted and under MAX_WAIT_SCAN_MS has passed, and always while under
                // MIN_WAIT_SCAN_MS. With a 100 ms interval, sampling runs on 10 to 60 ticks
                // (m_waited 0 to 900 at least, up to 5900).
                if (m_validationStage == CyValidationStage.scanning)
                {
                    long new_packetsIndex = m_packetsIndex;
                    if (((new_packetsIndex < MIN_SNR_PACKETS + m_prev_packets_count1) && m_waited < MAX_WAIT_SCAN_MS) ||
                            m_waited < MIN_WAIT_SCAN_MS)
                    {
                        // Centre of the touched sensor, used as the start point of every crosstalk
                        // line.
                        PointF pntfrom = QuameRaConst.GetLocationOnBase(tunProps.m_sensorValidated.SensorCenterLocation,
                                     tunProps.m_sensorValidated, m_pSchematic);
                        for (int iCntr = 0; iCntr < m_sensorsControls.Count; iCntr++)
                        {
                            if (tunProps.m_sensorValidated.ScanSlot != m_sensorsControls[iCntr].ScanSlot)
                            {
                                // Every other sensor is a candidate, except other segments of the
                                // same widget when that widget is a slider or touchpad type.
                                if (tunProps.m_sensorValidated.ScanSlot.m_widget != m_sensorsControls[iCntr].ScanSlot.m_widget
                                    || !CyWidgetsList.IsSliderOrTouchpadType(tunProps.m_sensorValidated.ScanSlot.m_widget))
                                {
                                    CyScanSlot ssCrosstalk = m_sensorsControls[iCntr].ScanSlot;
                                    // m_crosstalk keeps the highest signal seen on this sensor
                                    // while the current one is touched; the post stage resets it
                                    // for the next sensor.
                                    if (ssCrosstalk.m_crosstalk < ssCrosstalk.m_signalValue)
                                    {
                                        ssCrosstalk.m_crosstalk = ssCrosstalk.m_signalValue;
                                    }

                                    // A pair over the threshold limit is linked only once, because
                                    // both directions are checked; the line is drawn and the pair
                                    // is recorded only on the crosstalk sensor's list.
                                    if (ssCrosstalk.m_crosstalk > ssCrosstalk.GetCrossTalkLimit((int)tunProps.m_crosstalkThresholdPercentage))
                                        if (!ssCrosstalk.m_crosstalkSensors.Contains(tunProps.m_sensorValidated.ScanSlot) && !tunProps.m_sensorValidated.ScanSlot.m_crosstalkSensors.Contains(ssCrosstalk))
                                        {
                                            PointF pntTo = QuameRaConst.GetLocationOnBase(m_sensorsControls[iCntr].SensorCenterLocation,
                                                                 m_sensorsControls[iCntr], m_pSchematic);
                                            m_relationsControl.AddLine(pntfrom, pntTo);
                                            ssCrosstalk.m_crosstalkSensors.Add(tunProps.m_sensorValidated.ScanSlot);
                                        }
                                }
                            }
                        }

                        // The validation log receives the current widget data once per sampling
                        // tick.
                        m_packParams.MakeValidationLog(ref m_valLogIndex, m_comm.m_bufferWidgetData);
                    }
                    else
                    {
                        // Post stage always starts with m_postWaited at 0.
                        m_postWaited = 0;
                        m_validationStage = CyValidationStage.postWaiting;
                    }
                }
                // Added after the stage checks, so the scan comparisons on this tick see the time
                // from before it.
                m_waited += iTicks;

                // With WAIT_POST_INFO at 0, this block runs on the tick after scanning ends, once
                // m_postWaited has been decremented below 0.
                if (m_validationStage == CyValidationStage.postWaiting && m_postWaited < WAIT_POST_INFO)
                {
                    // Folds this sensor's crosstalk peaks into each slot's worst value for the
                    // whole run and clears the peaks for the next touched sensor.
                    for (int i = 0; i < widgets.Count; i++)
                    {
                        if (widgets[i].m_worthCrosstalk < widgets[i].m_crosstalk)
                            widgets[i].m_worthCrosstalk = widgets[i].m_crosstalk;
                        widgets[i].m_crosstalk = 0;
                    }

                    // Advances to the next sensor; a null result ends the run, and the crosstalk
                    // summary follows.
                    m_packParams.m_tunProps.m_sensorValidated = GetNextSensorForValidation(m_packParams.m_tunProps.m_sensorValidated);
                    if (m_packParams.m_tunProps.m_sensorValidated != null)
                    {
                        m_waited = 0;
                        m_validationStage = CyValidationStage.preWaiting;
                        lValidationMessages.Text = string.Empty;
                    }
                    else
                    {
                        needStop = true;
                        // Keeps the m_worstCaseCrosstalkSensorCount largest worst values, with
                        // wcIndex pointing at the smallest kept entry; the count must be at least
                        // one because wc_values[wcIndex] is read. With a count of 2 and values 5,
                        // 3, 8, [0,0] becomes [5,0], then [5,3], then 8 replaces the 3 to give
                        // [5,8], and the total below is 13.
                        double[] wc_values = new double[tunProps.m_worstCaseCrosstalkSensorCount];
                        int wcIndex = 0;

                        for (int i = 0; i < widgets.Count; i++)
                        {
                            if (widgets[i].m_worthCrosstalk > wc_values[wcIndex])
                            {
                                wc_values[wcIndex] = widgets[i].m_worthCrosstalk;
                                wcIndex = 0;
                                for (int k = 1; k < wc_values.Length; k++)
                                {
                                    if (wc_values[k] < wc_values[wcIndex])
                                        wcIndex = k;
                                }
                            }
                        }
                        tunProps.m_worstCaseCrosstalk = 0;
                        for (int k = 0; k < wc_values.Length; k++)
                            tunProps.m_worstCaseCrosstalk += wc_values[k];

                        if (m_frmValReport.GenerateErrorsReport())
                        {
                            tslValidationStatus.Text = QuameRaResources.strValidationStatusFail;
                            tslValidationStatus.BackColor = Color.Red;
                            tsmiHowDoIFixThis.Enabled = true;
                            tsbHowDoIFixThis.Enabled = true;
                            m_frmValReport.ShowDialog(this);
                        }
                        else
                        {
                            tslValidationStatus.Text = QuameRaResources.strValidationStatusPass;
                            tslValidationStatus.BackColor = Color.LightGreen;
                            tsmiHowDoIFixThis.Enabled = false;
                            tsbHowDoIFixThis.Enabled = false;
                        }
                    }
                }
                // Counts down while in the post stage, which is what lets the check above pass on
                // the following tick.
                if (m_validationStage == CyValidationStage.postWaiting)
                {
                    m_postWaited -= iTicks;
                }
                // Cleared after the first tick that handles this sensor; the acquire handler sets
                // it for every slot at the start of a run.
                if (tunProps.m_sensorValidated != null)
                {
                    tunProps.m_sensorValidated.ScanSlot.m_freshValidation = false;
                }
            }
            // The run also ends as soon as communication stops. In that case the status returns to
            // not started, while after a completed run the pass or fail text set above stays.
            if (needStop || !m_comm.m_isRunning)
            {
                m_packParams.StartStopValidationLogWriter(false);
                m_packParams.m_tunProps.m_sensorValidated = null;
                timerValidationProcess.Stop();
                m_pressHerePointer.Visible = false;
                lValidationMessages.Visible = false;
                tsbAcquireValidationData.Enabled = true;
                tsbValidationAdvanced.Enabled = true;
                if (!needStop)
                {
                    tslValidationStatus.Text = QuameRaResources.strValidationStatusNotStarted;
                    tslValidationStatus.BackColor = Color.Gainsboro;
                }
                m_validationStage = CyValidationStage.stoped;
                lValidationMessages.Visible = false;
            }
        }

        /// <summary>
        /// Linear search over the widget frames placed directly on the schematic for the sensor
        /// control bound to ss by reference; returns null if no frame holds it.
        /// </summary>
        private CySensorControl GetSensorControl(CyScanSlot ss)
        {
            foreach (Control ctrl in m_pSchematic.Controls)
            {
                if ((ctrl is CyWidgetFrameControl))
                {
                    CyWidgetFrameControl frm = ctrl as CyWidgetFrameControl;
                    foreach (CySensorControl sns in frm.Widget.SegmentList)
                    {
                        if (sns.ScanSlot == ss)
                            return sns;
                    }
                }
            }
            return null;
        } // GetSensorControl

        /// <summary>
        /// Works only while the validation tab is selected: it advances the flash animations of the
        /// pointer and the crosstalk lines and flips m_isFlashed on every tick.
        /// </summary>
        private void timerFleshingElements_Tick(object sender, EventArgs e)
        {
            if (tabsMain.SelectedIndex != tabsMain.Pages.IndexOf(tabValidation))
                return;
            m_pressHerePointer.UpdateFlashing(timerFleshingElements.Interval);
            m_packParams.m_tunProps.m_isFlashed = !m_packParams.m_tunProps.m_isFlashed;
            m_relationsControl.UpdateFlashing(timerFleshingElements.Interval);

            // While communication is stopped, every widget frame on the schematic is refreshed
            // with UpdateState(true) on each tick.
            if (!m_comm.m_isRunning)
            {
                foreach (Control ctrl in m_pSchematic.Controls)
                {
                    if ((ctrl is CyWidgetFrameControl) && ctrl != null)
                        (ctrl as CyWidgetFrameControl).Widget.UpdateState(true);
                }
            }
        } // timerFleshingElements_Tick

        /// <summary>
        /// Reopens the validation report; the commands that reach it are enabled only after a
        /// failed run.
        /// </summary>
        private void tsmiHowDoIFixThis_Click(object sender, EventArgs e)
        {
            m_frmValReport.ShowDialog(this);
        }

        /// <summary>
        /// Reacts only to chart nodes whose tag is a CySeriesKind and whose parent is tagged with a
        /// scan slot; the slot's index in the generator list identifies the series for AddSeries
        /// and RemoveSeries.
        /// </summary>
        private void m_treeViewGraphing_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (sender is CyTreeView)
            {
                CyTreeView tview = sender as CyTreeView;

                if (tview.m_chartsNodesList.IndexOf(e.Node) > -1)
                {
                    if ((e.Node.Tag is CySeriesKind) && e.Node.Parent != null && e.Node.Parent.Tag is CyScanSlot)
                    {
                        int index = m_packParams.m_generator.m_listSS.IndexOf(e.Node.Parent.Tag as CyScanSlot);

                        if (e.Node.Checked)
                        {
                            Color treeColor;
                            // The series title joins parent and node text, so a parent "S1" and
                            // node "Raw" give "S1: Raw"; the node gets a colour icon only when
                            // AddSeries reports success, using the colour it returns.
                            if (AddSeries((CySeriesKind)e.Node.Tag, index, string.Format("{0}: {1}", e.Node.Parent.Text, e.Node.Text), out treeColor))
                            {
                                e.Node.ImageIndex = tview.AddBitmap(treeColor);
                                e.Node.SelectedImageIndex = e.Node.ImageIndex;
                            }
                        }
                        else
                        {
                            // Unchecking removes the series, frees the node's icon and falls back
                            // to image 0.
                            RemoveSeries((CySeriesKind)e.Node.Tag, index);
                            tview.RemoveBitmap(e.Node.ImageIndex);
                            e.Node.ImageIndex = 0;
                            e.Node.SelectedImageIndex = 0;
                        }
                        // InitChart turns AutoRepaint off, so the chart is invalidated explicitly
                        // to show the added or removed series.
                        tChartGraphing.Invalidate();

                    } // if
                }
            }
        }

        #region Methods
        /// <summary>
        /// Creates the empty series list and the three per-kind dictionaries, fixes the bottom axis
        /// maximum at 500 and applies the palette constant defined on CyTreeView.
        /// </summary>
        private void InitChart()
        {
            m_chartSeries = new List<Steema.TeeChart.Styles.FastLine>();

            m_rawDataSeries = new Dictionary<int, Steema.TeeChart.Styles.FastLine>();
            m_baselineDataSeries = new Dictionary<int, Steema.TeeChart.Styles.FastLine>();
            m_signalDataSeries = new Dictionary<int, Steema.TeeChart.Styles.FastLine>();

            tChartGraphing.Axes.Bottom.Maximum = 500;
            // Repainting is left to explicit Invalidate calls, such as the one in
            // m_treeViewGraphing_AfterCheck.
            tChartGraphing.AutoRepaint = false;
            Steema.TeeChart.Themes.ColorPalettes.ApplyPalette(tChartGraphing.Chart, CyTreeView.CY_CUSTOM_PALETTE);
        } // InitChart
        #endregion
    }    
} //namespace CapSense_CSD_P4_Tuner_v2_50
