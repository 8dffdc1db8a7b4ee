/*
 * Holds the tuner settings, writes the two semicolon-separated logs the tuner produces and
 * computes per-sensor SNR from buffered scan data. GetParams loads the serialized tuner properties
 * and the base parameters, then builds the API generator; its scan-slot list gives the index space
 * used by the logs and the SNR calculation. StartStopTuningLogWriter opens the tuning log, records
 * which series and positions were chosen and writes the header. MakeLog then appends one row per
 * buffered packet in the same column order until the duration runs out or a write fails. The
 * validation log follows the same pattern through StartStopValidationLogWriter and
 * MakeValidationLog, and each starter also serves as the stopper.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Forms;
using CapSense_CSD_v3_40;

namespace CapSense_CSD_Tuner_v3_40
{
    public class CyCSTunerParameters : CyCSParameters
    {
        /// <summary>
        /// Not serialized; built in GetParams after the parameters load, and the order of its
        /// m_listSS defines the scan-slot indexes used throughout this class.
        /// </summary>
        [XmlIgnore]
        public CyAPIGenerator m_generator = null;

        /// <summary>
        /// Open writers for the two logs; null means that log is stopped, and the start methods use
        /// this to refuse a second open.
        /// </summary>
        [XmlIgnore]
        public TextWriter m_validationLog;
        [XmlIgnore]
        public TextWriter m_tuningLog;
        /// <summary>
        /// Raised after a log is started or stopped so the owner can refresh its status display.
        /// </summary>
        [XmlIgnore]
        public EventHandler m_updateStatusEvent;

        /// <summary>
        /// Upper bound on how many buffered packets CalcSNRValue averages over.
        /// </summary>
        private const int TRANSACTION_WIDTH = 100;
        /// <summary>
        /// Time the tuning log was opened; MakeLog compares it with m_logDuration, in minutes, to
        /// close the log.
        /// </summary>
        private DateTime m_lastStart;
        /// <summary>
        /// Row number written as the first tuning-log column; reset to zero when a new log starts.
        /// </summary>
        private ulong m_tungLogIndex = 0;

        /// <summary>
        /// One entry per logged series, packed as (scan-slot index &lt;&lt; 8) + series kind and
        /// sorted, so the header and the rows use the same column order.
        /// </summary>
        private List<UInt16> m_listLogedScanSlots;

        /// <summary>
        /// One flag per position value of each centroid or 2D widget (two for 2D), in tree order.
        /// Its index lines up with each packet's m_cenPositions followed by m_mbPositions, and true
        /// means that position is logged.
        /// </summary>
        private List<bool> m_listLogedWidgetsPos;

        /// <summary>
        /// Not part of the XML; it travels as the serialized "TunerProperties" parameter instead.
        /// </summary>
        [XmlIgnore]
        public CyTunerProperties m_tunProps;

        public CyCSTunerParameters() {
            m_tunProps = new CyTunerProperties();
        }

        /// <summary>
        /// The tuner properties are read first, and the generator is created only after
        /// base.GetParams so it sees the loaded parameters.
        /// </summary>
        public override void GetParams(CyCSInstParameters inst)
        {
            string val = inst.GetCommittedParam("TunerProperties").Value;
            m_tunProps = (CyTunerProperties)Deserialize(val, typeof(CyTunerProperties));

            base.GetParams(inst);

            m_generator = new CyAPIGenerator(this, m_edit);
        }

        public override void SetParams(CyCSInstParameters inst)
        {
            // Line breaks are replaced with spaces so the serialized XML is stored as a
            // single-line parameter expression.
            string val = this.Serialize(m_tunProps).Replace("\r\n", " ");
            inst.SetParamExpr("TunerProperties", val);
            base.SetParams(inst);
        }

        /// <summary>
        /// Starts logging when start is true, a log file name is set and a tree is given; any other
        /// call stops it. A stop throws the sentinel exc, which reaches the catch that closes the
        /// writer without a message. A real exception, such as a failed file open, shows the
        /// write-file error and also closes the writer.
        /// </summary>
        public void StartStopTuningLogWriter(bool start, TreeView treeViewGraphing, List<TreeNode> chartsNodesList)
        {
            Exception exc = new Exception();

            try
            {
                if (start && m_tunProps.m_logFileName != string.Empty && treeViewGraphing != null)
                {
                    // An already open log is left as is; this return also skips the status event
                    // at the end.
                    if (m_tuningLog != null)
                        return;

                    m_lastStart = DateTime.Now;
                    // m_logFileAppend chooses between appending to an existing file and
                    // overwriting it.
                    m_tuningLog = new StreamWriter(m_tunProps.m_logFileName, m_tunProps.m_logFileAppend);

                    StringBuilder str = new StringBuilder();

                    // Without a generator the file is opened, but no header is written.
                    if (m_generator != null)
                    {
                        str.Append("Index; ");
                        str.Append("Time-stamp; ");

                        m_listLogedScanSlots = new List<ushort>();
                        m_tungLogIndex = 0;

                        for (int scanSlotIndex = 0; scanSlotIndex < chartsNodesList.Count; scanSlotIndex++)
                        {
                            if (chartsNodesList[scanSlotIndex].Checked && chartsNodesList[scanSlotIndex].Parent != null
                                && chartsNodesList[scanSlotIndex].Parent.Tag is CyScanSlot)
                            {
                                // Example: a checked series under scan slot 3 whose Tag is a kind
                                // with value 2 is stored as (3 << 8) + 2 = 770; the ushort cast
                                // leaves 8 bits for the kind.
                                ushort val = (ushort)m_generator.m_listSS.IndexOf((CyScanSlot)chartsNodesList[scanSlotIndex].Parent.Tag);
                                if (chartsNodesList[scanSlotIndex].Tag is CySeriesKind)
                                    val = (ushort)((val << 8) + (int)chartsNodesList[scanSlotIndex].Tag);
                                m_listLogedScanSlots.Add(val);
                            }
                        }

                        // Sorting orders the columns by scan slot and then by kind, and MakeLog
                        // walks this same list for its values.
                        m_listLogedScanSlots.Sort();
                        for (int index = 0; index < m_listLogedScanSlots.Count; index++)
                        {
                            int si;
                            CySeriesKind sk;
                            if (ParseSSIndexAndType(m_listLogedScanSlots[index], out si, out sk))
                                str.Append(string.Format("{0}_{1}{2}", m_generator.m_listSS[si].GenHeader(), CyMainForm.GetSeriesKindName(sk), "; "));
                        }

                        m_listLogedWidgetsPos = new List<bool>();

                        for (int widgetIndex = 0; widgetIndex < treeViewGraphing.Nodes.Count; widgetIndex++)
                        {
                            // Only the first child of each top-level node is examined; its Tag
                            // holds the widget list.
                            if (treeViewGraphing.Nodes[widgetIndex].Nodes.Count > 0 && treeViewGraphing.Nodes[widgetIndex].Nodes[0].Tag != null
                                && treeViewGraphing.Nodes[widgetIndex].Nodes[0].Tag is List<CyWidget>)
                            {
                                List<CyWidget> cenList = (List<CyWidget>)treeViewGraphing.Nodes[widgetIndex].Nodes[0].Tag;
                                bool curNodeChecked = treeViewGraphing.Nodes[widgetIndex].Nodes[0].Checked;
                                // A two-widget list counts as a 2D widget with two position
                                // values; any other list is skipped unless its first widget is a
                                // centroid type.
                                bool is2DWidget = cenList.Count == 2;
                                if (!is2DWidget &&
                                    !(CyCsConst.IsCentroid(cenList[0].m_type)))
                                    continue;
                                // The flag is added even for unchecked widgets, so later indexes
                                // still match the packet position arrays.
                                m_listLogedWidgetsPos.Add(curNodeChecked);
                                if (is2DWidget)
                                    m_listLogedWidgetsPos.Add(curNodeChecked);
                                if (curNodeChecked)
                                {
                                    // The Column or Row label for each axis depends on whether RX
                                    // or TX is the main part of the widget.
                                    String dimensionX = (CyCsConst.IsMainPartOfWidget(CySensorType.RX) ? "Column" : "Row");
                                    String dimensionY = (CyCsConst.IsMainPartOfWidget(CySensorType.TX) ? "Column" : "Row");
                                    str.Append(string.Format("{0}_{1}{2}{3}", cenList[0].m_name, "Position", (is2DWidget ? "_" + dimensionX : string.Empty), "; "));
                                    if (is2DWidget)
                                    {
                                        str.Append(string.Format("{0}_{1}{2}{3}", cenList[0].m_name, "Position", (is2DWidget ? "_" + dimensionY : string.Empty), "; "));
                                    }
                                }
                            }
                        }

                        m_tuningLog.WriteLine(str);
                    }

                }
                else
                    throw exc;
            }
            catch (Exception ee)
            {
                if (exc != ee)
                    MessageBox.Show(string.Format(QuameRaResources.WriteFileError, m_tunProps.m_logFileName));
                if (m_tuningLog != null)
                {
                    m_tuningLog.Close();
                    m_tuningLog = null;
                }
            }

            ExecuteEvent(m_updateStatusEvent);
        }

        /// <summary>
        /// Drains queueLogData and builds one row per packet: index, time, the value of each series
        /// in m_listLogedScanSlots order, then the checked widget positions. The whole batch is
        /// written in one call. Relies on the lists built by StartStopTuningLogWriter, and does
        /// nothing when the log is stopped or the queue is null.
        /// </summary>
        public void MakeLog(CyCSBuffer<CyCSMailboxOutbox> queueLogData)
        {
            if (m_tuningLog != null && queueLogData != null)
            {
                StringBuilder str;

                str = new StringBuilder();

                for (int indexElem = 0; indexElem < queueLogData.GetCount(); indexElem++)
                {
                    CyCSMailboxOutbox element;

                    if (!queueLogData.Dequeue(out element))
                        break;

                    m_tungLogIndex++;
                    str.Append(m_tungLogIndex.ToString() + "; ");
                    // Hours, minutes, seconds and four fractional digits, e.g. 14:03:07.1234.
                    str.Append(element.m_createdTime.ToString("HH':'mm':'ss.ffff"));
                    str.Append("; ");
                    int si;
                    CySeriesKind sk;

                    for (int index = 0; index < m_listLogedScanSlots.Count; index++)
                    {
                        if (ParseSSIndexAndType(m_listLogedScanSlots[index], out si, out sk))
                        {
                            switch (sk)
                            {
                                case CySeriesKind.RAW:
                                    str.Append(element.m_rawData[si].ToString());
                                    break;
                                case CySeriesKind.BASELINE:
                                    str.Append(element.m_baseLine[si].ToString());
                                    break;
                                case CySeriesKind.SIGNAL:
                                    str.Append(element.m_signal[si].ToString());
                                    break;
                                case CySeriesKind.ON_OFF:
                                    str.Append(Convert.ToByte(element.m_onState[si]).ToString());
                                    break;
                            }
                            str.Append("; ");
                        }
                    }

                    for (int index = 0; index < m_listLogedWidgetsPos.Count; index++)
                    {
                        // Flags index the centroid positions first and then continue into
                        // m_mbPositions; with 2 centroid values, flag 3 reads m_mbPositions[1].
                        if (m_listLogedWidgetsPos[index])
                            if (index < element.m_cenPositions.Length)
                                str.Append(element.m_cenPositions[index] + "; ");
                            else
                                str.Append(element.m_mbPositions[index - element.m_cenPositions.Length] + "; ");
                    }

                    str.AppendLine();
                }

                try {
                    m_tuningLog.Write(str);
                }
                catch (Exception ee)
                {
                    // A failed write closes the log before the error is shown, and the duration
                    // check below is skipped.
                    StartStopTuningLogWriter(false, null, null);
                    MessageBox.Show(string.Format(QuameRaResources.WriteFileError, m_tunProps.m_logFileName, ee.ToString()));
                    return;
                }


                // Example: with m_logDuration 5, the first batch written more than five minutes
                // after the start closes the log.
                if ((decimal)DateTime.Now.Subtract(m_lastStart).TotalMinutes > m_tunProps.m_logDuration)
                {
                    StartStopTuningLogWriter(false, null, null);
                }
            }
        }

        /// <summary>
        /// Reverses the packing from StartStopTuningLogWriter: the high byte is the scan-slot index
        /// and the low byte the series kind, so 770 gives index 3 and kind 2.
        /// </summary>
        private bool ParseSSIndexAndType(ushort val, out int index, out CySeriesKind kind)
        {
            index = val >> 8;
            try
            {
                kind = (CySeriesKind)(val & 0xFF);
            }
            catch
            {
                kind = CySeriesKind.BASELINE;
                return false;
            }

            return true;
        }
        /// <summary>
        /// Uses the same start/stop and sentinel scheme as the tuning log; starting also needs
        /// validation logging enabled, and the file is opened for appending.
        /// </summary>
        public void StartStopValidationLogWriter(bool start)
        {
            string fileName = m_tunProps.m_logValFileName;
            Exception exc = new Exception();

            try
            {
                if (start && fileName != string.Empty && m_tunProps.m_logValEnabled)
                {
                    if (m_validationLog != null)
                        return;

                    // With auto-append, existing files are skipped by trying numbered .csv names
                    // beside the original, e.g. "val_007.csv" then "val_008.csv" for index 7. The
                    // index stays in m_tunProps, so later runs continue from it.
                    if (m_tunProps.m_logValFileAutoAppend)
                        while ((File.Exists(fileName)) && m_tunProps.m_logValFileIndex < uint.MaxValue)
                        {
                            fileName = string.Format("{0}_{1}.csv", Path.GetFileNameWithoutExtension(m_tunProps.m_logValFileName), m_tunProps.m_logValFileIndex.ToString().PadLeft(3, '0'));
                            fileName = Path.Combine(Path.GetDirectoryName(m_tunProps.m_logValFileName), fileName);
                            m_tunProps.m_logValFileIndex++;
                        }

                    m_validationLog = new StreamWriter(fileName, true);
                    StringBuilder str = new StringBuilder();

                    if (m_generator != null)
                    {
                        str.Append("Index; ");
                        str.Append("Time-stamp; ");
                        str.Append("Sensor; ");
                        str.Append("SNR; ");
                        // BUTTON_CAP scan slots get no column; MakeValidationLog applies the same
                        // filter, so its values line up with these headers.
                        for (int index = 0; index < m_generator.m_listSS.Count; index++)
                            if (m_generator.m_listSS[index].WidgetType != CySensorType.BUTTON_CAP)
                                str.Append(m_generator.m_listSS[index].GenHeader() + "; ");
                        m_validationLog.WriteLine(str);
                    }
                }
                else
                    throw exc;
            }
            catch (Exception ee)
            {
                if (exc != ee)
                    MessageBox.Show(string.Format(QuameRaResources.WriteFileError, fileName));
                if (m_validationLog != null)
                {
                    m_validationLog.Close();
                    m_validationLog = null;
                }
            }

            ExecuteEvent(m_updateStatusEvent);
        }

        /// <summary>
        /// Writes one row per call for the sensor under validation: the caller's step counter
        /// (advanced here through ref), the packet time, the sensor name and its SNR, then the
        /// signal of every non-BUTTON_CAP slot. Signals are matched to m_listSS by index.
        /// </summary>
        public void MakeValidationLog(ref int step, CyCSMailboxOutbox element)
        {
            if (m_validationLog != null && element != null && m_tunProps.m_logValEnabled)
            {
                StringBuilder str;

                str = new StringBuilder();

                str.Append(step.ToString());
                str.Append("; ");
                step++;

                str.Append(element.m_createdTime.ToString("HH':'mm':'ss.ffff"));
                str.Append("; ");

                str.Append(m_tunProps.m_sensorValidated.ScanSlot.GenHeader());
                str.Append("; ");

                str.Append(m_tunProps.m_sensorValidated.ScanSlot.m_snr);
                str.Append("; ");

                for (int index = 0; index < element.m_signal.Length; index++)
                    if (m_generator.m_listSS[index].WidgetType != CySensorType.BUTTON_CAP)
                    {
                        str.Append(element.m_signal[index].ToString());
                        str.Append("; ");
                    }
                str.AppendLine();

                try
                {
                    m_validationLog.Write(str);
                }
                catch (Exception ee)
                {
                    // A write failure closes the validation log before the error is reported.
                    StartStopValidationLogWriter(false);
                    MessageBox.Show(string.Format(QuameRaResources.WriteFileError, m_tunProps.m_logValFileName, ee.ToString()));
                }
            }
        }

        /// <summary>
        /// Estimates one scan slot's SNR from recent buffered packets as the mean signal divided by
        /// three times the RMS noise of the raw counts, with the noise floored at 1. Returns 0 for
        /// a null slot, a null queue or no non-null packets.
        /// </summary>
        public double CalcSNRValue(CyScanSlot scanSlot, CyCSBuffer<CyCSMailboxOutbox> queueChartData, uint packetsCount_rec)
        {
            if (scanSlot == null || queueChartData == null)
                return 0;

            double rAvg = 0;
            double sAvg = 0;
            double sum = 0;
            int counter = 0;
            int ssIndex = m_generator.m_listSS.IndexOf(scanSlot);
            // The sample count is 2.5 times the received packet count, capped at
            // TRANSACTION_WIDTH: 20 packets give 50, while 60 give 150 and are capped at 100.
            // Convert.ToUInt16 throws OverflowException when the product exceeds 65535.
            packetsCount_rec = Convert.ToUInt16(packetsCount_rec * 2.5);
            int elementsCount = Convert.ToInt32(Math.Min(TRANSACTION_WIDTH, packetsCount_rec));

            CyCSMailboxOutbox[] all;

            queueChartData.GetElements(out all, elementsCount);

            int count = all.Length;

            for (int index = 0; index < count; index++)
            {
                if (all[index] != null)
                {
                    // Only non-null entries are summed and counted, so gaps in the buffer do not
                    // pull the means toward zero.
                    rAvg += all[index].m_rawData[ssIndex];
                    sAvg += all[index].m_signal[ssIndex];
                    counter++;
                }
            }

            if (counter == 0)
                return 0;

            rAvg /= counter;
            sAvg /= counter;

            double varN;

            for (int index = 0; index < count; index++)
            {
                if (all[index] != null)
                {
                    // Accumulates the population variance of the raw counts around their mean.
                    varN = all[index].m_rawData[ssIndex] - rAvg;
                    sum += varN * varN;
                }
            }

            sum /= counter;

            // Example: mean signal 300 and raw RMS 10 give 300 / (10 * 3) = 10; an RMS of 0.5 is
            // raised to 1, giving 100.
            sum = Math.Max(Math.Sqrt(sum), 1); //RMS.
            return sAvg / (sum * 3);
        }

        /// <summary>
        /// Returns the namespace that declares CyCSParameters.
        /// </summary>
        public static string GetComponentName()
        {
            return typeof(CyCSParameters).Namespace.ToString();
        }
    }
}
