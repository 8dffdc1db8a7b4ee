/*
 * Stores the tuner's settings alongside the base CapSense parameters and writes CSV logs of live
 * scan data and validation runs. GetParams and SetParams move the tuner properties to and from the
 * instance parameter "TunerProperties" as serialized XML. StartStopTuningLogWriter reads the
 * checked nodes of the chart tree, encodes them into the column lists and writes the header row;
 * MakeLog then drains queued mailbox packets into rows that follow the same column order, so the
 * header and the rows must come from the same start. The validation log follows the same
 * start/write pattern, and CalcSNRValue derives a scan slot's SNR from buffered packets.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using CapSense_CSD_P4_v2_50;

namespace CapSense_CSD_P4_Tuner_v2_50
{
    public class CyCSTunerParameters : CyCSParameters
    {
        #region Class members

        /// <summary>
        /// The width of the data transaction: 100.
        /// </summary>
        private const int TRANSACTION_WIDTH = 100;

        /// <summary>
        /// Open tuning log writer; null means logging is stopped, and the start routine uses that
        /// to ignore a second start request.
        /// </summary>
        [XmlIgnore]
        public TextWriter m_tuningLog;

        /// <summary>
        /// Raised at the end of every start or stop attempt on either log, whether it succeeded or
        /// not.
        /// </summary>
        [XmlIgnore]
        public EventHandler m_updateStatusEvent;

        [XmlIgnore]
        public CyTunerProperties m_tunProps;

        private TextWriter m_validationLog;

        private DateTime m_lastStart;

        /// <summary>
        /// Columns of the tuning log: each entry packs a scan slot index in the high byte and a
        /// CySeriesKind value in the low byte, e.g. slot 3 with kind value 2 is 0x0302 = 770.
        /// </summary>
        private List<UInt16> m_listLogedScanSlots;

        /// <summary>
        /// One flag per position value in a packet (centroid positions first, then MbPositions);
        /// MakeLog writes the value at index k only when flag k is true.
        /// </summary>
        private List<bool> m_listLogedWidgetsPos;

        /// <summary>
        /// Row number written in the first log column; reset to 0 on each start.
        /// </summary>
        private UInt64 m_tungLogIndex;

        /// <summary>
        /// Both flags are shared between the header code and MakeLog so the optional trackpad
        /// columns appear in both or neither.
        /// </summary>
        private bool m_isNumberOfFingersChecked;
        private bool m_isGestureChecked;

        private string m_currentTunerPropertiesConfiguration;

        [XmlIgnore]
        public string CurrentTunerPropertiesConfiguration
        {
            get
            {
                return m_currentTunerPropertiesConfiguration;
            }
            set
            {
                m_currentTunerPropertiesConfiguration = value;
            }
        }

        #endregion

        #region Constructor / Destructor
        public CyCSTunerParameters()
        {
            m_tunProps = new CyTunerProperties();
        }
        #endregion

        #region General methods

        /// <summary>
        /// The tuner properties are deserialized before base.GetParams, and the generator is built
        /// only after it, so the instance name copied into m_tunProps comes from the freshly loaded
        /// parameters.
        /// </summary>
        public override void GetParams(CyCSInstParameters inst)
        {
            string tunerProps = inst.GetCommittedParam("TunerProperties").Value;

            CurrentTunerPropertiesConfiguration = tunerProps;
            m_tunProps = Deserialize(tunerProps, typeof(CyTunerProperties)) as CyTunerProperties;

            //copy the data into member
            base.GetParams(inst);

            m_generator = new CyAPIGenerator(this, Edit);
            m_tunProps.m_instanceName = m_generator.m_instanceName;
        }

        public override void SetParams(CyCSInstParameters inst)
        {
            // The serialized XML is flattened onto one line by replacing line breaks with spaces
            // before it is stored as the parameter expression.
            string tunConfString = Serialize(m_tunProps).Replace(Environment.NewLine, " ");

            inst.SetParamExpr("TunerProperties", tunConfString);

            base.SetParams(inst);
        }

        #endregion

        #region Log methods
        public void StartStopTuningLogWriter(bool start, CyTreeView treeView)
        {
            List<TreeNode> tvNodes = null;

            if (treeView != null)
            {
                tvNodes = treeView.m_chartsNodesList;
            }

            // Sentinel exception: any call that is not a valid start throws this exact object, and
            // the catch block tells it apart by reference, so a plain stop closes the log without
            // an error message.
            Exception ex = new Exception();

            try
            {
                // Starting needs a log file name and a tree view; a call with start false or
                // treeView null falls through to the stop path.
                if (start == true && !string.IsNullOrEmpty(m_tunProps.LogFileName) && treeView != null)
                {
                    //The log has been started already
                    if (m_tuningLog != null)
                        return;

                    m_lastStart = DateTime.Now;
                    // AppendNewData decides whether an existing file is appended to or
                    // overwritten.
                    m_tuningLog = new StreamWriter(m_tunProps.LogFileName, m_tunProps.AppendNewData);
                    StringBuilder headers = new StringBuilder();

                    // Without a generator the file is opened but no header is written and no
                    // columns are recorded.
                    if (m_generator != null)
                    {
                        headers.Append("Index, ");
                        headers.Append("Time-stamp, ");

                        m_listLogedScanSlots = new List<UInt16>();
                        m_tungLogIndex = 0;

                        for (int i = 0; i < tvNodes.Count; i++)
                        {
                            if (tvNodes[i].Checked)
                            {
                                // Only series nodes directly under a scan slot node become
                                // columns; the slot's position in m_listSS gives the column's slot
                                // index.
                                if (tvNodes[i].Parent != null && tvNodes[i].Parent.Tag is CyScanSlot)
                                {
                                    UInt16 ssIndex = (UInt16)m_generator.m_listSS.IndexOf(tvNodes[i].Parent.Tag as CyScanSlot);

                                    if (tvNodes[i].Tag is CySeriesKind)
                                    {
                                        ssIndex = (UInt16)((ssIndex << 8) + (int) tvNodes[i].Tag);
                                    }

                                    m_listLogedScanSlots.Add(ssIndex);
                                }
                            }
                        }

                        // Sorting the packed values orders columns by scan slot first and series
                        // kind second, because the slot sits in the high byte.
                        m_listLogedScanSlots.Sort();

                        for (int i = 0; i < m_listLogedScanSlots.Count; i++)
                        {
                            // The name of the column is: "SliderWidget_CS0_Raw"
                            int index;
                            CySeriesKind kind;

                            if (ParseSSIndexAndType(m_listLogedScanSlots[i], out index, out kind))
                            {
                                headers.Append(string.Format("{0}_{1}{2}", m_generator.m_listSS[index].GenHeader(),
                                    CyTreeView.GetSeriesKindName(kind), ", "));
                            }
                        }

                        m_listLogedWidgetsPos = new List<bool>();

                        // A widget group counts only if its first child node carries the widget
                        // list; a list of two widgets is treated as a row/column pair.
                        for (int i = 0; i < treeView.Nodes.Count; i++)
                        {
                            if (treeView.Nodes[i].Nodes.Count > 0 && treeView.Nodes[i].Nodes[0].Tag != null && treeView.Nodes[i].Nodes[0].Tag is List<CyWidget>)
                            {
                                List<CyWidget> widget = treeView.Nodes[i].Nodes[0].Tag as List<CyWidget>;
                                bool isChecked = treeView.Nodes[i].Nodes[0].Checked;

                                bool isTuple = widget.Count == 2;

                                // Add a widget to log
                                if (isTuple || CyCsConst.IsCentroid(widget[0].m_type))
                                {
                                    // One flag is added per position value the widget produces
                                    // (two for a pair), using the checked state of the group's
                                    // first child so unchecked widgets keep their slot in the
                                    // index sequence.
                                    m_listLogedWidgetsPos.Add(isChecked);
                                    if (isTuple) { m_listLogedWidgetsPos.Add(isChecked); }

                                    // For a trackpad with gestures, two more flags are added only
                                    // when checked, and four finger-coordinate headers are
                                    // written; child nodes 1 and 2 choose the finger-count and
                                    // gesture columns.
                                    if ((widget[0] as CyTouchPad) is CyTouchPad && (widget[0] as CyTouchPad).IsTrackpadGesture)
                                    {
                                        if (isChecked)
                                        {
                                            m_listLogedWidgetsPos.Add(isChecked);
                                            m_listLogedWidgetsPos.Add(isChecked);

                                            headers.Append(string.Format("{0}_{1}{2}", widget[0].m_name, "Finger1X", ", "));
                                            headers.Append(string.Format("{0}_{1}{2}", widget[0].m_name, "Finger1Y", ", "));
                                            headers.Append(string.Format("{0}_{1}{2}", widget[0].m_name, "Finger2X", ", "));
                                            headers.Append(string.Format("{0}_{1}{2}", widget[0].m_name, "Finger2Y", ", "));
                                        }

                                        m_isNumberOfFingersChecked = treeView.Nodes[i].Nodes[1].Checked;

                                        if (m_isNumberOfFingersChecked)
                                        {
                                            headers.Append(string.Format("{0}_{1}{2}", widget[0].m_name, "NumberOfFingers", ", "));
                                        }

                                        m_isGestureChecked = treeView.Nodes[i].Nodes[2].Checked;

                                        if (m_isGestureChecked)
                                        {
                                            headers.Append(string.Format("{0}_{1}{2}", widget[0].m_name, "Gesture", ", "));
                                        }
                                    }
                                    else
                                    {
                                        // The suffix of each pair's position column comes from
                                        // which sensor type CyCsConst reports as the main part of
                                        // a widget.
                                        string firstPart = CyCsConst.IsMainPartOfWidget(CySensorType.ROW_CSD) ? "Column" : "Row";
                                        string secondPart = CyCsConst.IsMainPartOfWidget(CySensorType.COLUMN_CSD) ? "Column" : "Row";

                                        headers.Append(string.Format("{0}_{1}{2}{3}", widget[0].m_name, "Position", isTuple ? "_" + firstPart : string.Empty, ", "));

                                        if (isTuple)
                                        {
                                            headers.Append(string.Format("{0}_{1}{2}{3}", widget[0].m_name, "Position", isTuple ? "_" + secondPart : string.Empty, ", "));
                                        }
                                    }
                                }
                            }
                        }

                        m_tuningLog.WriteLine(headers);
                    }
                }
                else
                    throw ex;
            }
            catch (Exception e)
            {
                // Only a real failure, such as the file being unopenable, shows the error box; the
                // sentinel from a stop request does not.
                if (ex != e)
                {
                    MessageBox.Show(string.Format(QuameRaResources.WriteLogFileError, m_tunProps.LogFileName), GetNamespace(),  MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                // Both a stop request and a failed start close and clear the writer here, which is
                // what makes m_tuningLog null the "stopped" state.
                if (m_tuningLog != null)
                {
                    m_tuningLog.Close();
                    m_tuningLog = null;
                }
            }

            ExecuteEvent(m_updateStatusEvent);
        }

        /// <summary>
        /// Drains every queued packet into one text block, one row per packet, and writes it in a
        /// single call; nothing is written if logging is stopped or the queue is null.
        /// </summary>
        public void MakeLog(CyCSBuffer<CyMailboxOutbox> queueLogData)
        {
            if (m_tuningLog != null && queueLogData != null)
            {
                StringBuilder str = new StringBuilder();
                CyMailboxOutbox element = null;

                for (int i = 0; i < queueLogData.GetCount(); i++)
                {
                    // Dequeue returning false ends the loop early if the buffer runs out before
                    // the count.
                    if (queueLogData.Dequeue(ref element) == false)
                    {
                        // No more elements: exit
                        break;
                    }

                    // Index
                    str.Append(m_tungLogIndex.ToString() + ", ");
                    m_tungLogIndex++;

                    // Time-stamp
                    str.Append(element.CreatedTime.ToString("HH':'mm':'ss.ffff"));
                    str.Append(", ");

                    // Fill SS
                    for (int k = 0; k < m_listLogedScanSlots.Count; k++)
                    {
                        int index;
                        CySeriesKind kind;

                        // The packed column value is split back into the slot index used to pick
                        // the array element and the series kind used to pick the array.
                        if (ParseSSIndexAndType(m_listLogedScanSlots[k], out index, out kind))
                        {
                            switch(kind)
                            {
                                case CySeriesKind.Raw:
                                    str.Append(element.RawData[index].ToString());
                                    break;
                                case CySeriesKind.Baseline:
                                     str.Append(element.BaseLine[index].ToString());
                                    break;
                                case CySeriesKind.Signal:
                                     str.Append(element.Signal[index].ToString());
                                    break;
                                case CySeriesKind.On_Off:
                                    // The on/off state is written as 0 or 1.
                                    str.Append(Convert.ToByte(element.OnState[index]).ToString());
                                    break;
                                default:
                                    break;
                            }
                            str.Append(", ");
                        }
                    }

                    // Fill centroids
                    for (int k = 0; k < m_listLogedWidgetsPos.Count; k++)
                    {
                        if (m_listLogedWidgetsPos[k] == true)
                        {
                            // Flag indices past the centroid array continue into MbPositions; e.g.
                            // with 3 centroid values, flag 4 reads MbPositions[1].
                            if (k < element.CentroidPosition.Length)
                            {
                                str.Append(element.CentroidPosition[k] + ", ");
                            }
                            else
                            {
                                str.Append(element.MbPositions[k - element.CentroidPosition.Length] + ", ");
                            }
                        }
                    }

                    if (m_isNumberOfFingersChecked)
                    {
                        str.Append(element.TouchedFingersCount[0] + ", ");
                    }

                    if (m_isGestureChecked)
                    {
                        // The gesture id is written as its CyEGestures name; a count above one
                        // adds a step count using the resource format.
                        str.Append((CyEGestures)element.GestureId[0]);

                        if (element.GestureCount[0] > 1)
                        {
                            str.AppendFormat(QuameRaResources.ScrollStepCountLabel, element.GestureCount[0]);
                        }

                        str.Append(", ");
                    }

                    // Wrap to the next line
                    str.AppendLine();

                }   // End of 'for' cycle

                try
                {
                    m_tuningLog.Write(str);
                }
                catch (Exception e)
                {
                    // A write failure stops the log before reporting, so later calls skip writing
                    // because the writer is null.
                    StartStopTuningLogWriter(false, null);
                    MessageBox.Show(string.Format(QuameRaResources.WriteLogFileError, m_tunProps.LogFileName, e.ToString()), GetNamespace(),  MessageBoxButtons.OK, MessageBoxIcon.Error);

                    return;
                }

                // Stops the log once it has run longer than LogDuration minutes since start, e.g.
                // with LogDuration 5 the first batch written after 5 minutes closes it.
                if ((decimal)DateTime.Now.Subtract(m_lastStart).TotalMinutes > m_tunProps.LogDuration)
                    StartStopTuningLogWriter(false, null);
            }
        }

        /// <summary>
        /// Reverses the packing from StartStopTuningLogWriter: 770 (0x0302) gives index 3 and kind
        /// value 2. A false return makes the caller skip that column.
        /// </summary>
        private bool ParseSSIndexAndType(UInt16 val, out int index, out CySeriesKind kind)
        {
            index = val >> 8;
            
            try
            {
                kind = (CySeriesKind)(val & 0xff);
            }
            catch
            {
                kind = CySeriesKind.Baseline;
                return false;
            }

            return true;
        }

        public void StartStopValidationLogWriter(bool start)
        {
            string logFileName = m_tunProps.m_logValFileName;
            Exception ex = new Exception();

            try
            {
                // Starting needs a non-empty file name and validation logging enabled; any other
                // call goes to the stop path through the sentinel exception.
                if (start == true && logFileName != string.Empty && m_tunProps.m_logValEnabled == true)
                {
                    //The log has been started already
                    if (m_validationLog != null)
                        return;

                    // With auto-append, the first unused name is searched in the configured
                    // directory as name_000.csv, name_001.csv and so on; the counter is kept in
                    // m_tunProps, so a later start continues from the last number tried.
                    if (m_tunProps.m_logValFileAutoAppend)
                    {
                        // Search the free log file index
                        while (File.Exists(logFileName) && m_tunProps.m_logValFileIndex < UInt32.MaxValue)
                        {
                            logFileName = string.Format("{0}_{1}.csv", Path.GetFileNameWithoutExtension(m_tunProps.m_logValFileName), m_tunProps.m_logValFileIndex.ToString().PadLeft(3, '0'));
                            logFileName = Path.Combine(Path.GetDirectoryName(m_tunProps.m_logValFileName), logFileName);

                            m_tunProps.m_logValFileIndex++;
                        }
                    }

                    // The chosen file is always opened for appending.
                    m_validationLog = new StreamWriter(logFileName, true);
                    StringBuilder headers = new StringBuilder();

                    if (m_generator != null)
                    {
                        headers.Append("Index, ");
                        headers.Append("Time-stamp, ");
                        headers.Append("Sensor, ");
                        headers.Append("SNR, ");

                        // Button scan slots get no column; MakeValidationLog skips them the same
                        // way so rows line up with this header.
                        for (int i = 0; i < m_generator.m_listSS.Count; i++)
                        {
                            if (m_generator.m_listSS[i].WidgetType != CySensorType.BUTTON_CSD)
                            {
                                headers.Append(m_generator.m_listSS[i].GenHeader() + ", ");
                            }
                        }

                        m_validationLog.WriteLine(headers);
                    }
                }
                else
                    throw ex;
            }
            catch (Exception e)
            {
                if (ex != e)
                    MessageBox.Show(string.Format(QuameRaResources.WriteLogFileError, logFileName),GetNamespace(),MessageBoxButtons.OK, MessageBoxIcon.Error );

                if (m_validationLog != null)
                {
                    m_validationLog.Close();
                    m_validationLog = null;
                }
            }

            ExecuteEvent(m_updateStatusEvent);
        }

        /// <summary>
        /// Writes one row for the packet: the caller's step counter (incremented through the ref
        /// parameter), time, the validated sensor's header and SNR, then the signal of every
        /// non-button scan slot.
        /// </summary>
        public void MakeValidationLog(ref int step, CyMailboxOutbox element)
        {
            if (m_validationLog != null &&
                element != null && m_tunProps.m_logValEnabled)
            {
                StringBuilder str = new StringBuilder();

                // Index
                str.Append(step.ToString());
                str.Append(", ");        
                ++step;

                // Time-stamp
                str.Append(element.CreatedTime.ToString("HH':'mm':'ss.ffff"));
                str.Append(", ");

                // Sensor
                str.Append(m_tunProps.m_sensorValidated.ScanSlot.GenHeader());
                str.Append(", ");

                //SNR
                str.Append(m_tunProps.m_sensorValidated.ScanSlot.m_snr.ToString());
                str.Append(", ");

                // Fill SS
                for (int i = 0; i < element.Signal.Length; i++)
                {
                    // Signal index i is matched to m_listSS[i], so signal arrays are expected to
                    // follow the generator's scan slot order.
                    if (m_generator.m_listSS[i].WidgetType != CySensorType.BUTTON_CSD)
                    {
                        str.Append(element.Signal[i].ToString());
                        str.Append(", ");
                    }
                }

                // Wrap to the next line
                str.AppendLine();

                try
                {
                     m_validationLog.Write(str);
                }
                catch (Exception e)
                {
                    // A failed write stops the validation log before the error is shown.
                    StartStopValidationLogWriter(false);
                    MessageBox.Show(string.Format(QuameRaResources.WriteLogFileError, m_tunProps.m_logValFileName, e.ToString()), GetNamespace(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        #endregion

        #region Auto-tuning methods

        /// <summary>
        /// Estimates SNR as the mean signal divided by three times the standard deviation of the
        /// raw counts, with the deviation floored at 1. Returns 0 for null inputs or when no packet
        /// was read.
        /// </summary>
        public double CalcSNRValue(CyScanSlot scanSlot, CyCSBuffer<CyMailboxOutbox> queueSNRData, UInt32 packetsCount_rec)
        {
            // Wrong input parameters
            if (scanSlot == null || queueSNRData == null)
            {
                return 0;
            }

            double rawMean = 0;
            double sigMean = 0;
            Int32 SNR_Count = 0;
            // Index of the checked scansot in the array of Raw data
            int indexScanslot =  m_generator.m_listSS.IndexOf(scanSlot);
            // Asks for 2.5 times the received packet count, capped at TRANSACTION_WIDTH: 20
            // received gives 50 packets, 60 received gives 100.
            packetsCount_rec = Convert.ToUInt16(packetsCount_rec*2.5);
            
            CyMailboxOutbox[] mailBoxOutboxArray;
           
            int snrpacksCount = Convert.ToInt32 (Math.Min((UInt32)TRANSACTION_WIDTH,packetsCount_rec));
                        
            // Read all the queue. Count - is the actual number of read items
            queueSNRData.GetElements(out mailBoxOutboxArray, snrpacksCount);

            int count = mailBoxOutboxArray.Length;
            for (int i = 0; i < count; ++i)
            {
                // Null entries are skipped, so averages use only the packets actually present.
                if (mailBoxOutboxArray[i] != null)
                {
                    rawMean += mailBoxOutboxArray[i].RawData[indexScanslot];

                    sigMean += mailBoxOutboxArray[i].Signal[indexScanslot];

                    SNR_Count++;
                }
            }

            // May happen in case if 'Mailbox position' do not have data in the queue
            if (SNR_Count == 0)
            {
                return 0;
            }

            //Averaged raw_data
            rawMean /= (double)SNR_Count;
            sigMean /= (double)SNR_Count;
            double var, signalRawMax = 0;

            for (int i = 0; i < count; ++i)
            {
                if (mailBoxOutboxArray[i] != null)
                {
                    var = mailBoxOutboxArray[i].RawData[indexScanslot] - rawMean;
                    signalRawMax += var * var;

                }
            }

            signalRawMax /= SNR_Count;
            // Example: raw counts 100 and 102 give mean 101 and deviation 1; with mean signal 30
            // the result is 30 / (1 * 3) = 10. The floor of 1 keeps a perfectly steady raw count
            // from dividing by zero.
            signalRawMax = Math.Max(Math.Sqrt(signalRawMax), 1);
            return (sigMean / (signalRawMax * 3));
        }

        #endregion
    }
}
