/*
 * Implements the validation pass and the graphing chart's series handling for the tuner's main
 * window. Clicking the acquire-validation button clears every scan slot's crosstalk state, picks
 * the first sensor that is not a matrix button and starts timerValidationProcess. Each tick of
 * that timer moves the current sensor through preWaiting, scanning and postWaiting until
 * GetNextSensorForValidation returns null. The worst per-slot crosstalk values are then summed and
 * a pass or fail report is produced. InitChart must run before AddSeries and RemoveSeries, which
 * keep each FastLine both in m_chartSeries and in one per-kind dictionary keyed by index.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using System.Drawing.Drawing2D;
using Steema.TeeChart.Containers;
using Steema.TeeChart;
using Steema.TeeChart.Styles;
using CapSense_CSD_v3_40;
using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Common;
using System.Collections.Generic;
using ActiproSoftware.UIStudio.Dock;
using ActiproSoftware.UIStudio.TabStrip;

namespace CapSense_CSD_Tuner_v3_40
{
    /// <summary>
    /// The main Tuner form class.
    /// </summary>
    public partial class CyMainForm : Form
    {
        #region Properties

        /// <summary>
        /// Start value for m_postWaited and reset value for m_waited. The post-wait branch runs
        /// only once m_postWaited drops below this value, so 0 delays moving on to the next sensor
        /// by exactly one timer tick.
        /// </summary>
        private const int WAIT_POST_INFO = 0;

        /// <summary>
        /// Every series added by AddSeries, in insertion order; the point count of the first entry
        /// is used to pad each new series.
        /// </summary>
        private List<FastLine> m_chartSeries;
        /// <summary>
        /// Series keyed by index, one map per kind; each added FastLine sits in exactly one of
        /// these maps and in m_chartSeries, and RemoveSeries drops it from both.
        /// </summary>
        private Dictionary<int, FastLine> m_rawDataSeries;
        private Dictionary<int, FastLine> m_baselineDataSeries;
        private Dictionary<int, FastLine> m_signalDataSeries;

        /// <summary>
        /// Device link; its m_isRunning flag gates validation and widget state updates, and its
        /// chart-data queue and widget buffer feed the SNR, crosstalk and log calculations.
        /// </summary>
        private CyComunication m_comm = new CyComunication();

        private Point m_mousePos = new Point(0, 0);

        private CyMoveControl m_moveControl;

        private CyWidgetFrameControl m_moveWidget;

        private CyPanelScematic m_pSchematic;

        /// <summary>
        /// Arrow placed under the sensor being validated; it is added to the schematic panel on
        /// demand and hidden when validation stops.
        /// </summary>
        private GaldeNiaHerePointer m_pressHerePointer;

        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tsbStart;
        private System.Windows.Forms.ToolStripButton tsbStop;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private Steema.TeeChart.TChart tChartGraphing;
        private System.Windows.Forms.Timer timerUpdateGUI;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.TreeView m_treeViewGraphing;
        private Steema.TeeChart.Axis axis1;
        private Steema.TeeChart.Axis axis2;
        private Steema.TeeChart.Styles.FastLine fastLineEmpty;
        private System.Windows.Forms.ToolStripStatusLabel tsbStatus;
        private System.Windows.Forms.ToolStripStatusLabel tsblSpeed;
        private System.Windows.Forms.ToolStripStatusLabel tssbSpeedValue;
        private System.Windows.Forms.Timer timerSpeedUpdate;
        private System.Windows.Forms.ContextMenuStrip m_cmsWidgetControl;
        private System.Windows.Forms.ToolStripButton tsbEnableLogging;
        private System.Windows.Forms.Button btnDefineLogFileName;
        private System.Windows.Forms.CheckBox cbAppendLogData;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown m_nudLogDuration;
        private System.Windows.Forms.ToolStripMenuItem m_miSendToBack;
        private System.Windows.Forms.ToolStripMenuItem m_miBringToFront;
        private System.Windows.Forms.ToolStripMenuItem m_miRotateClockwise;
        private System.Windows.Forms.ToolStripMenuItem m_miRotateCounterclockwise;
        private System.Windows.Forms.ToolStripMenuItem m_miFlip;
        private System.Windows.Forms.ToolStripMenuItem m_miFlipColsAxes;
        private System.Windows.Forms.ToolStripMenuItem m_miFlipRowsAxes;
        private System.Windows.Forms.ToolStripMenuItem m_miFlipColsRowsAxes;
        private System.Windows.Forms.ToolStripButton tsbConfiguration;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.SplitContainer splitCSide;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.SplitContainer splitContainerProperties;
        public System.Windows.Forms.PropertyGrid propertiesSensor;
        public System.Windows.Forms.PropertyGrid propertiesGeneral;
        private Steema.TeeChart.Styles.Points m_signalPoints;
        private Steema.TeeChart.Styles.Bar m_signalBar;
        public Steema.TeeChart.TChart tChartBar;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private Steema.TeeChart.Styles.FastLine fastLineRaw;
        private Steema.TeeChart.Styles.FastLine fastLineSignal;
        private Steema.TeeChart.Styles.FastLine fastLineBaseline;
        private System.Windows.Forms.ImageList iconsList;
        private System.Windows.Forms.ToolStrip tsGraphingTab;
        private System.Windows.Forms.ToolStripButton tsbGraphingCheckAll;
        private System.Windows.Forms.ToolStripButton tsbGraphingClearAll;
        private System.Windows.Forms.ToolStrip tsTuningTab;
        private System.Windows.Forms.ToolStripButton tsbResetLayOut;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbLogFile;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ToolStripMenuItem m_miZoomIn;
        private System.Windows.Forms.ToolStripMenuItem m_miZoomOut;
        private System.Windows.Forms.Timer timerPrintMessage;
        private System.Windows.Forms.GroupBox gbDebugging;
        private System.Windows.Forms.RichTextBox rtbDebuggingOutput;
        private System.Windows.Forms.Panel pDebugging;
        private System.Windows.Forms.TextBox m_txtData;
        private System.Windows.Forms.Label m_lblData;
        private System.Windows.Forms.Label m_lblAddr;
        private System.Windows.Forms.TextBox m_txtAddr;
        private System.Windows.Forms.Button m_disconnect;
        private System.Windows.Forms.Button m_connect;
        private System.Windows.Forms.Button m_read;
        private System.Windows.Forms.Button m_write;
        private Steema.TeeChart.Tools.Annotation annotationMax;
        private Steema.TeeChart.Tools.Annotation annotationMaxLabel;
        private System.Windows.Forms.TextBox tbSNR;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripChartExport;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuChartExport;
        private System.Windows.Forms.ToolStripStatusLabel tssLabelDesiredPacketSize;
        private System.Windows.Forms.ToolStripStatusLabel tssDesiredPacketSize;
        private System.Windows.Forms.Label lValidationWarning;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripButton tsbAcquireValidationData;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton tsbValidationAdvanced;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripButton tsbHowDoIFixThis;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripLabel tslValStatusHeader;
        private System.Windows.Forms.ToolStripLabel tslValidationStatus;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.Timer timerValidationProcess;
        private System.Windows.Forms.Label lValidationMessages;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem tsmiFile;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        private System.Windows.Forms.ToolStripMenuItem tsmiApplyChangesAndClose;
        private System.Windows.Forms.ToolStripMenuItem tsmiExit;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tsmiDebug;
        private System.Windows.Forms.ToolStripMenuItem tsmiConfiguration;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.ToolStripMenuItem tsmiStart;
        private System.Windows.Forms.ToolStripMenuItem tsmiStop;
        private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tsmiEnableLogging;
        private System.Windows.Forms.ToolStripMenuItem tsmiSettings;
        private System.Windows.Forms.ToolStripMenuItem tsmiLoadSettingsFromFile;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripStatusLabel tsslDebug;
        private System.Windows.Forms.Timer timerFleshingElements;
        private System.Windows.Forms.ToolStripButton tsbSNRs;
        private System.Windows.Forms.ToolStripButton tsbCrossTalks;
        private System.Windows.Forms.Label lSensorName;
        private ActiproSoftware.UIStudio.TabStrip.TabStrip tabsMain;
        private ActiproSoftware.UIStudio.TabStrip.TabStripPage tabTuning;
        private ActiproSoftware.UIStudio.TabStrip.TabStripPage tabGraphing;
        private ActiproSoftware.UIStudio.TabStrip.TabStripPage tabValidation;
        private ActiproSoftware.UIStudio.TabStrip.TabStripPage tabLogging;
        private System.Windows.Forms.ToolStripMenuItem validationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tsmiAcquireValidationData;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem tsmiValidationAdvancedProperties;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.ToolStripButton tsbRevertParameters;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem tsmiHowDoIFixThis;

        #endregion Properties

        #region Validation

        /// <summary>
        /// Opens the advanced validation settings as a modal dialog.
        /// </summary>
        private void tsbValidationAdvanced_Click(object sender, EventArgs e)
        {
            m_frmAdvanced.ShowDialog();
        }

        /// <summary>
        /// Switches sensor SNR display and SNR warnings on or off together, following the button's
        /// checked state; does nothing while no tuner properties exist.
        /// </summary>
        private void tsbSNRs_Click(object sender, EventArgs e)
        {
            if (m_packParams.m_tunProps != null)
                m_packParams.m_tunProps.m_showSensorsSNR = m_packParams.m_tunProps.m_showSensorsSNRWarnings = tsbSNRs.Checked;
        }

        /// <summary>
        /// Couples crosstalk warnings and flashing-line warnings to the button's checked state in
        /// the same way.
        /// </summary>
        private void tsbCrossTalks_Click(object sender, EventArgs e)
        {
            if (m_packParams.m_tunProps != null)
                m_packParams.m_tunProps.m_showCrosstalkWarnings = m_packParams.m_tunProps.m_showFlashinglineWarnings = tsbCrossTalks.Checked;
        }

        private void tsbAcquireValidationData_Click(object sender, EventArgs e)
        {
            // Validation needs at least one scan slot. If slots exist but communication is not
            // running, the start button's handler is called first.
            bool noScan = m_packParams.m_generator.m_listSS.Count <= 0;

            if (!noScan) noScan = m_comm.m_isRunning;

            if (!noScan)
                ChangeStatus(tsbStart, null);

            // Both conditions are checked again, so validation begins only when slots exist and
            // communication reports running at this point.
            if (m_packParams.m_generator.m_listSS.Count > 0 && m_comm.m_isRunning)
            {
                if (tabsMain.SelectedIndex != tabsMain.Pages.IndexOf(tabValidation))
                    tabsMain.SelectedIndex = tabsMain.Pages.IndexOf(tabValidation);

                // The overlay controls are added only once; IndexOf returns -1 while they are not
                // yet children of the schematic panel.
                if ((m_pSchematic.Controls.IndexOf(m_pressHerePointer) == -1)) 
                    m_pSchematic.Controls.Add(m_pressHerePointer);

                if ((m_pSchematic.Controls.IndexOf(m_relationsControl) == -1)) 
                    m_pSchematic.Controls.Add(m_relationsControl);

                // An empty message is what makes the first tick show the apply-finger prompt.
                lValidationMessages.Text = string.Empty;
                



                // Clears the results of any earlier pass: the per-slot peak crosstalk, the worst
                // value kept across sensors and the list of slots already linked by a crosstalk
                // line.
                for (int i = 0; i < m_packParams.m_generator.m_listSS.Count; ++i)
                {
                    m_packParams.m_generator.m_listSS[i].m_freshValidation = true;
                    m_packParams.m_generator.m_listSS[i].m_crosstalk = 0;
                    m_packParams.m_generator.m_listSS[i].m_worthCrosstalk = 0;
                    m_packParams.m_generator.m_listSS[i].m_crosstalkSensors = new List<CyScanSlot>();
                }
                // Placeholder until the final tick replaces it with the sum of the worst values.
                m_packParams.m_tunProps.m_worstCaseCrosstalk = double.MaxValue;

                m_relationsControl.ClearScreen();
                m_relationsControl.Visible = true;
                m_relationsControl.BringToFront();
                m_relationsControl.Dock = DockStyle.Fill;
                m_relationsControl.ClearScreen();
                m_pressHerePointer.BringToFront();

                // First sensor to test. It is null when every slot is a matrix button, and then
                // the first tick stops the timer.
                m_packParams.m_tunProps.m_sensorValidated = GetNextSensorForValidation(null);

                // These buttons stay disabled until the tick handler's stop branch enables them
                // again.
                tsbValidationAdvanced.Enabled = false;
                tsbAcquireValidationData.Enabled = false;

                m_waited = 0;

                m_validationStage = CyValidationStage.preWaiting;

                tslValidationStatus.Text = QuameRaResources.strValidationStatusInProgress;
                tslValidationStatus.BackColor = Color.PeachPuff;

                // The log writer is opened here and closed in the tick handler's stop branch.
                this.m_packParams.StartStopValidationLogWriter(true);

                timerValidationProcess.Start();
            }
        }

        /// <summary>
        /// Returns the control of the first slot after sns's slot that is not a matrix button, or
        /// null once the list is exhausted; a null sns starts the search at index 0. Example: with
        /// slots [Button, MatrixButton, MatrixButton, Slider], passing the Button's control skips
        /// indices 1 and 2 and returns the Slider's control. Passing the Slider's control returns
        /// null.
        /// </summary>
        private CySensorControl GetNextSensorForValidation(CySensorControl sns)
        {
            int num = 0;
            if (sns != null)
            {
                // If the slot is not in the list, IndexOf gives -1, so the search starts again
                // from index 0.
                num = m_packParams.m_generator.m_listSS.IndexOf(sns.ScanSlot) + 1;
            }
            
            while (num < m_packParams.m_generator.m_listSS.Count && m_packParams.m_generator.m_listSS[num].WidgetType == CySensorType.MatrixButton)
            {
                num++;
            }

            if (num < m_packParams.m_generator.m_listSS.Count)
                return GetSensorControl(m_packParams.m_generator.m_listSS[num]);
            else
                return null;
        }

        /// <summary>
        /// Scanning of one sensor lasts at least this many milliseconds, even when enough packets
        /// have already arrived.
        /// </summary>
        private const int MIN_WAIT_SCAN_MS = 1000;

        /// <summary>
        /// Upper bound in milliseconds on scanning one sensor when the packet count is never
        /// reached.
        /// </summary>
        private const int MAX_WAIT_SCAN_MS = 6000;

        /// <summary>
        /// Packets required beyond m_prev_packets_count1 before scanning may end after the minimum
        /// time.
        /// </summary>
        private const int MIN_SNR_PACKETS = 80;

        /// <summary>
        /// Validation state machine, run once per timer interval. preWaiting prompts for a finger
        /// and waits for m_keyWasPressed. scanning records crosstalk on the other sensors and
        /// writes the log. postWaiting waits one more tick, then folds crosstalk into worst values
        /// and moves to the next sensor or finishes with a report. Elapsed time is counted by
        /// adding the timer interval.
        /// </summary>
        private void timerValidationProcess_Tick(object sender, EventArgs e)
        {
            CyTunerProperties tunProps = m_packParams.m_tunProps;
            List<CyScanSlot> listSS = m_packParams.m_generator.m_listSS;

            // Remains true only when no sensor is set or the pass has just finished. Either case,
            // or communication stopping, runs the shutdown block at the end.
            bool needStop = true;

            if (tunProps.m_sensorValidated != null && tunProps.m_sensorValidated.ScanSlot != null)
            {
                int interval = timerValidationProcess.Interval;
                needStop = false;

                // The SNR of the current sensor is recomputed on every tick, in every stage, from
                // the chart data queue and the current packet rate.
                tunProps.m_sensorValidated.ScanSlot.m_snr = m_packParams.CalcSNRValue(tunProps.m_sensorValidated.ScanSlot, m_comm.m_queueChartData, m_packetsPerSecond);


                Point pLocBase = QuameRaConst.GetLocationOnBase(new Point(0, 0), tunProps.m_sensorValidated, m_pSchematic);
                // Places the arrow just under the sensor's bottom edge, centred horizontally by
                // shifting it left by the arrow cap width.
                m_pressHerePointer.Location = new Point(pLocBase.X - m_pressHerePointer.m_arrowCapWindth + tunProps.m_sensorValidated.Width / 2, pLocBase.Y + tunProps.m_sensorValidated.Height);

                if (!m_pressHerePointer.Visible)
                {
                    m_pressHerePointer.Visible = true;
                    m_pressHerePointer.BringToFront();
                }

                m_pSchematic.ScrollControlIntoView(tunProps.m_sensorValidated);


                if (m_validationStage == CyValidationStage.preWaiting)
                {
                    // Empty text marks a freshly selected sensor: the key flag is reset and the
                    // prompt is shown. On later ticks only a pressed key moves the stage on.
                    if (lValidationMessages.Text == string.Empty)
                    {
                        m_keyWasPressed = false;
                        m_keyWasPressed = false;

                        lValidationMessages.Text = string.Format(QuameRaResources.strValidationApplyFinger, tunProps.m_sensorValidated.ScanSlot.GenHeader());
                        lValidationMessages.BackColor = QuameRaConst.PN_VALIDATION_PRE_COLOR;

                        if (!lValidationMessages.Visible)
                        {
                            lValidationMessages.Visible = true;
                        }
                        lValidationMessages.Refresh();
                    }
                    else if (m_keyWasPressed)
                    {
                        lValidationMessages.Text = string.Format(QuameRaResources.strValidationScanning, tunProps.m_sensorValidated.ScanSlot.GenHeader());
                        lValidationMessages.BackColor = QuameRaConst.PN_VALIDATION_SCANING_COLOR;
                        lValidationMessages.Refresh();
                        
                        // Resets the packet counter, log index and elapsed time, so the scan
                        // limits count from this moment.
                        m_packetsIndex = 0;
                        m_validationStage = CyValidationStage.scanning;
                        m_valLogIndex = 0;
                        m_waited = 0;
                    }
                }


                if (m_validationStage == CyValidationStage.scanning)
                {
                    // Keeps scanning while fewer than the required packets have arrived and less
                    // than 6000 ms have passed, or while less than 1000 ms have passed. Example
                    // with a 100 ms interval: if the packets are in after 400 ms, scanning still
                    // lasts 1000 ms; if they never arrive, scanning ends once m_waited reaches
                    // 6000 ms.
                    if (((m_packetsIndex < unchecked(MIN_SNR_PACKETS + m_prev_packets_count1)) && (m_waited < MAX_WAIT_SCAN_MS)) || (m_waited < MIN_WAIT_SCAN_MS))
                    {
                        PointF pointTunSensLoc = QuameRaConst.GetLocationOnBase(tunProps.m_sensorValidated.SensorCenterLocation, tunProps.m_sensorValidated, m_pSchematic);

                        // Every other sensor is checked. Sensors of the same widget are skipped
                        // only when that widget is of slider or touchpad type.
                        for (int q = 0; q < m_sensorsControls.Count; ++q)
                            if (tunProps.m_sensorValidated.ScanSlot != m_sensorsControls[q].ScanSlot
                                && (tunProps.m_sensorValidated.ScanSlot.m_widget != m_sensorsControls[q].ScanSlot.m_widget
                                     || !CyWidgetsList.IsSliderOrTouchpadType(tunProps.m_sensorValidated.ScanSlot.m_widget)))
                            {
                                CyScanSlot ss = m_sensorsControls[q].ScanSlot;

                                // m_crosstalk holds the peak signal seen on this sensor during the
                                // current scan.
                                if (ss.m_crosstalk < ss.m_signalValue)
                                    ss.m_crosstalk = ss.m_signalValue;

                                // A relation line is drawn once per pair: when the peak passes the
                                // limit derived from the threshold percentage and neither sensor
                                // already lists the other.
                                if (((ss.m_crosstalk > ss.GetCrossTalkLimit(tunProps.m_crosstalkThresholdPercentage))
                                        && (!ss.m_crosstalkSensors.Contains(tunProps.m_sensorValidated.ScanSlot)))
                                            && !tunProps.m_sensorValidated.ScanSlot.m_crosstalkSensors.Contains(ss))
                                {
                                    PointF pointRelationSens = QuameRaConst.GetLocationOnBase(m_sensorsControls[q].SensorCenterLocation, m_sensorsControls[q], m_pSchematic);
                                    m_relationsControl.AddLine(pointTunSensLoc, pointRelationSens);
                                    ss.m_crosstalkSensors.Add(tunProps.m_sensorValidated.ScanSlot);
                                }
                            }

                        // Appends the current widget data to the validation log; m_valLogIndex
                        // advances through the ref parameter.
                        m_packParams.MakeValidationLog(ref m_valLogIndex, m_comm.m_bufferWidgetData);
                    }
                    else
                    {
                        // m_postWaited starts at WAIT_POST_INFO and is decreased at the end of
                        // this tick, so the post-wait branch below fires on the next tick.
                        m_postWaited = WAIT_POST_INFO;
                        m_validationStage = CyValidationStage.postWaiting;
                    }
                }

                // Elapsed time grows in every stage, including preWaiting.
                m_waited += interval;


                // Runs on the tick after scanning ended, once m_postWaited has fallen below
                // WAIT_POST_INFO.
                if ((this.m_validationStage == CyValidationStage.postWaiting) && (this.m_postWaited < WAIT_POST_INFO))
                {
                    // Calculate crosstalk between sensors SNR and save the worst case crosstalk measurements
                    for (int q = 0; q < listSS.Count; ++q)
                    {
                        // Keeps the highest crosstalk each slot showed across all validated
                        // sensors, then clears the per-scan peak for the next sensor.
                        if (listSS[q].m_worthCrosstalk < listSS[q].m_crosstalk)
                        {
                            listSS[q].m_worthCrosstalk = listSS[q].m_crosstalk;
                        }
                        listSS[q].m_crosstalk = 0;
                    }
                    
                    // Check if the validation for all the sensors was completed. If not, then go to the next sersor
                    tunProps.m_sensorValidated = GetNextSensorForValidation(tunProps.m_sensorValidated);

                    // Returning to preWaiting with empty text makes the next tick prompt for the
                    // new sensor.
                    if (tunProps.m_sensorValidated != null)
                    {
                        m_waited = WAIT_POST_INFO;
                        m_validationStage = CyValidationStage.preWaiting;
                        lValidationMessages.Text = string.Empty;
                    }
                    else
                    {
                        needStop = true;
                        // The array size is the configured number of worst sensors to keep, and
                        // its entries start at 0.
                        double[] worstSens = new double[tunProps.m_worstCaseCrosstalkSensorCount];
                        // Find the sensors which has the worst case crosstalk values
                        int mi = 0;
                        double temp = 0;
                        for (int q = 0; q < listSS.Count; q++)
                        {
                            // mi always points at the smallest kept value; a larger value replaces
                            // it, and the minimum is searched again. Example keeping two slots
                            // with values 5, 3, 8: [5,0], then [5,3], then 8 replaces 3 giving
                            // [5,8], and the sum below is 13.
                            if (listSS[q].m_worthCrosstalk > worstSens[mi])
                            {
                                worstSens[mi] = listSS[q].m_worthCrosstalk;
                                mi = 0;
                                for (int i = 1; i < worstSens.Length; ++i)
                                    if (worstSens[i] < worstSens[mi])
                                        mi = i;
                            }
                        }

                        // Sum up the worst case crosstalk of the sensors
                        tunProps.m_worstCaseCrosstalk = 0;
                        for (int q = 0; q < worstSens.Length; q++)
                            tunProps.m_worstCaseCrosstalk += worstSens[q];

                        // Result generation
                        if (m_frmValReport.GenerateErrorsReport())
                        {
                            // A true result from GenerateErrorsReport is treated as failure: the
                            // status turns red, the fix-it commands are enabled and the report is
                            // shown modally.
                            tslValidationStatus.Text = QuameRaResources.strValidationStatusFail;
                            tslValidationStatus.BackColor = Color.Red;
                            tsmiHowDoIFixThis.Enabled = true;
                            tsbHowDoIFixThis.Enabled = true;
                            m_frmValReport.ShowDialog();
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
                // Counts down the post-wait time. This runs after the branch above, which is why
                // that branch waits one tick.
                if (m_validationStage == CyValidationStage.postWaiting)
                    m_postWaited -= interval;
                // Clears the fresh flag of the current sensor at the end of every tick that has
                // one, including the tick on which it was just chosen as the next sensor.
                if (tunProps.m_sensorValidated != null)
                    tunProps.m_sensorValidated.ScanSlot.m_freshValidation = false;
            }
            // Shutdown runs when the pass finished, when there was no sensor, or when
            // communication stopped mid-pass. It closes the log writer, clears the current sensor,
            // stops the timer and enables the buttons again.
            if (needStop || !m_comm.m_isRunning)
            {
                this.m_packParams.StartStopValidationLogWriter(false);
                this.m_packParams.m_tunProps.m_sensorValidated = null;
                timerValidationProcess.Stop();

                m_pressHerePointer.Visible = false;
                lValidationMessages.Visible = false;

                tsbAcquireValidationData.Enabled = true;
                tsbValidationAdvanced.Enabled = true;

                // Only an interrupted pass resets the status text; a finished pass keeps its pass
                // or fail result.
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
        /// Finds a scan slot's sensor control by walking each widget frame on the schematic and its
        /// segment list. Returns the first match, or null when no frame holds the slot.
        /// </summary>
        private CySensorControl GetSensorControl(CyScanSlot ss)
        {
            foreach (Control ctrl in m_pSchematic.Controls)
            {
                if (ctrl is CyWidgetFrameControl)
                {
                    foreach (CySensorControl sCtrl in ((CyWidgetFrameControl)ctrl).m_widget.m_segmentList)
                        if (sCtrl.ScanSlot == ss)
                            return sCtrl;
                }
            }
            return null;
        }
#endregion Validation


#region Tick Events

        /// <summary>
        /// Drives the flashing of the arrow and the relation lines only while the validation tab is
        /// selected, toggling the shared m_isFlashed flag on each tick. While communication is not
        /// running, each widget frame's widget is also told to update its state.
        /// </summary>
        private void timerFleshingElements_Tick(object sender, EventArgs e)
        {
            if (tabsMain.SelectedIndex != tabsMain.Pages.IndexOf(tabValidation))
                return;

            m_pressHerePointer.UpdateFlashing(timerFleshingElements.Interval);
            m_packParams.m_tunProps.m_isFlashed = !m_packParams.m_tunProps.m_isFlashed;
            this.m_relationsControl.UpdateFlashing(this.timerFleshingElements.Interval);

            if (!m_comm.m_isRunning)
            {
                // Updates the state of all widgets
                foreach (Control ctrl in m_pSchematic.Controls)
                    if ((ctrl is CyWidgetFrameControl && ctrl != null))
                        (ctrl as CyWidgetFrameControl).m_widget.UpdateState(true);
            }
        }

        /// <summary>
        /// Shows the validation report form modally.
        /// </summary>
        private void tsmiHowDoIFixThis_Click(object sender, EventArgs e)
        {
            m_frmValReport.ShowDialog();
        }
#endregion Tick Events


        #region Chart

        /// <summary>
        /// Recreates the series list, the three per-kind maps and the tree node list, and clears
        /// the tree. It must run before AddSeries or RemoveSeries, which use these collections.
        /// </summary>
        private void InitChart()
        {
            m_chartSeries = new List<FastLine>();

            m_rawDataSeries = new Dictionary<int, FastLine>();
            m_baselineDataSeries = new Dictionary<int, FastLine>();
            m_signalDataSeries = new Dictionary<int, FastLine>();

            m_chartsNodesList = new List<TreeNode>();

            m_treeViewGraphing.Nodes.Clear();

            tChartGraphing.Axes.Bottom.Maximum = 500;

            tChartGraphing.AutoRepaint = false;

            Steema.TeeChart.Themes.ColorPalettes.ApplyPalette(tChartGraphing.Chart, CY_CUSTOM_PALETTE);
        }

        /// <summary>
        /// Adds a line for the given kind and index and returns true. It returns false without
        /// touching the chart when that index already has a line of that kind, or when the kind is
        /// none of the three handled. The local result is inverted: false means the new line was
        /// registered. lineColor is read from the newly created FastLine even when that line was
        /// not added.
        /// </summary>
        private bool AddSeries(CySeriesKind kind, int index, string name, out Color lineColor)
        {
            FastLine fastLine = new FastLine();
            bool result = true;

            switch (kind)
            {
                case CySeriesKind.RAW:
                    // Raw and baseline lines share the vertical axis of their template series;
                    // signal lines share the template's custom vertical axis.
                    fastLine.VertAxis = fastLineRaw.VertAxis;
                    if (!m_rawDataSeries.ContainsKey(index))
                    {
                        m_rawDataSeries.Add(index, fastLine);

                        result = false;
                    }
                    break;
                case CySeriesKind.BASELINE:
                    fastLine.VertAxis = fastLineBaseline.VertAxis;
                    if (!m_baselineDataSeries.ContainsKey(index))
                    {
                        m_baselineDataSeries.Add(index, fastLine);

                        result = false;
                    }
                    break;
                case CySeriesKind.SIGNAL:
                    fastLine.CustomVertAxis = fastLineSignal.CustomVertAxis;
                    if (!m_signalDataSeries.ContainsKey(index))
                    {
                        m_signalDataSeries.Add(index, fastLine);

                        result = false;
                    }
                    break;
            }

            if (!result)
            {
                fastLine.Title = name;
                fastLine.DrawAllPoints = false;
                fastLine.AutoRepaint = false;
                fastLine.XValues.Order = ValueListOrder.None;
                fastLine.TreatNulls = TreatNullsStyle.DoNotPaint;

                if (m_chartSeries.Count > 0)
                {
                    // A new line is padded with transparent zero points up to the first line's
                    // point count, so all lines hold the same number of points. Example: if the
                    // first line holds 250 points, 250 transparent points are added before any
                    // real data.
                    int pCount = m_chartSeries[0].Count;

                    for (int pi = 0; pi < pCount; pi++)
                        fastLine.Add(0, Color.Transparent);

                    fastLine.DrawAllPoints = true;
                }

                tChartGraphing.Series.Add(fastLine);
                m_chartSeries.Add(fastLine);
            }

            lineColor = fastLine.Color;

            return !result;
        }

        /// <summary>
        /// Removes the line registered for this kind and index from its map, from the chart and
        /// from m_chartSeries. An unknown index or kind leaves everything unchanged.
        /// </summary>
        private void RemoveSeries(CySeriesKind kind, int index)
        {
            FastLine series = null;

            switch (kind)
            {
                case CySeriesKind.RAW:
                    if (m_rawDataSeries.ContainsKey(index))
                    {
                        series = m_rawDataSeries[index];
                        m_rawDataSeries.Remove(index);
                    }
                    break;
                case CySeriesKind.BASELINE:
                    if (m_baselineDataSeries.ContainsKey(index))
                    {
                        series = m_baselineDataSeries[index];
                        m_baselineDataSeries.Remove(index);
                    }
                    break;
                case CySeriesKind.SIGNAL:
                    if (m_signalDataSeries.ContainsKey(index))
                    {
                        series = m_signalDataSeries[index];
                        m_signalDataSeries.Remove(index);
                    }
                    break;
            }

            if (series != null)
            {
                tChartGraphing.Series.Remove(series);
                m_chartSeries.Remove(series);
            }
        }

        #endregion Chart
    }
}
