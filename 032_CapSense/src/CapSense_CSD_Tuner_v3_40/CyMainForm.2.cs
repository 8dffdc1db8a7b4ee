/*
 * Moves queued chart packets from the communication object into per-sensor chart series, trims
 * each line to its newest 500 points, and refreshes tree node captions with widget positions. The
 * graphing tree's check handlers keep parent and child checkboxes consistent, and the
 * m_updatingCheckBoxes flag stops their own changes from starting the cascade again. AfterCheck
 * then adds or removes a chart series and a colored legend icon for series-kind nodes. Icon slots
 * in iconsList are reused through a queue of freed indices, and slot 0 stays the blank image.
 * Other handlers pick a CSV log file, start or stop the tuning log writer, and read or write
 * device memory from the debug panel while showing the shared message buffer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Security.Cryptography.X509Certificates;
using CapSense_CSD_v3_40;
using Steema.TeeChart.Styles;
using NorleNo.Extensions.Tuner;
using ActiproSoftware.UIStudio.TabStrip;
using ActiproSoftware.UIStudio.Bar;
using System.Windows.Forms;

namespace CapSense_CSD_Tuner_v3_40
{
    public partial class CyMainForm : Form
    {

        #region GRAPHING

        /// <summary>
        /// Consumes only the packets that are queued when the call starts, because the count is
        /// taken once up front; packets that arrive during the loop wait for the next call.
        /// </summary>
        private void GraphData()
        {
            if (m_comm.m_queueChartData.GetCount() == 0)
                return;
            int cnt = m_comm.m_queueChartData.GetCount();
            int surfCnt = 0;
            CyCSMailboxOutbox pack = null;
            do
            {
                // A failed dequeue ends the loop early, so fewer than cnt packets may be drained.
                if (!m_comm.m_queueChartData.Dequeue(out pack))
                {
                    break;
                }

                // Each dictionary key is a sensor index used directly into the packet arrays, so
                // every key must be within the length of those arrays.
                foreach (int key in m_rawDataSeries.Keys)
                {
                    m_rawDataSeries[key].Add(pack.m_rawData[key]);
                }
                foreach (int key in m_baselineDataSeries.Keys)
                {
                    m_baselineDataSeries[key].Add(pack.m_baseLine[key]);
                }
                foreach (int key in m_signalDataSeries.Keys)
                {
                    m_signalDataSeries[key].Add(pack.m_signal[key]);
                }
                surfCnt++;
            }
            while (pack != null && cnt > surfCnt);

            // Keeps each line at its newest 500 points: a line holding 620 points loses indices 0
            // through 119, which leaves 500.
            for (int i = 0; i < m_chartSeries.Count; i++)
            {
                FastLine line = m_chartSeries[i];
                if (line.Count > 500)
                    line.Delete(0, line.Count - 500, true);
            }
            tChartGraphing.Invalidate();


            #region Update Tree Nodes String

            // Layout is suspended so that many caption changes cause a single relayout.
            m_treeViewGraphing.SuspendLayout();
            for (int i = 0; i < m_widgetPosNodes.Count; i++)
            {
                // Only nodes whose Tag is a widget list carry position data; all other nodes are
                // skipped.
                if (m_widgetPosNodes[i].Tag == null || !(m_widgetPosNodes[i].Tag is List<CyWidget>))
                    continue;
                var list = (List<CyWidget>)m_widgetPosNodes[i].Tag;
                var str = list[0].m_name;
                // The position is appended only while the node is checked. For example, a name
                // "Btn" at position 3 gives "Btn (3)". A two-part widget gives "name
                // (prefix0:pos0; prefix1:pos1)".
                if (m_widgetPosNodes[i].Parent != null && m_widgetPosNodes[i].Checked)
                {
                    str = string.Format("{0} ({1})", list[0].m_name, GetPosition(list[0].m_position));
                    if (list.Count == 2)
                    {
                        str = string.Format("{0} ({1}:{2}; {3}:{4})", list[0].m_name,
                            CyCsConst.GetDWidgetPrefix(list[0].m_type), GetPosition(list[0].m_position),
                            CyCsConst.GetDWidgetPrefix(list[1].m_type), GetPosition(list[1].m_position));
                    }
                }
                // The text is assigned only when it differs, which avoids a repaint on every
                // refresh.
                if (str != m_widgetPosNodes[i].Parent.Text)
                    m_widgetPosNodes[i].Parent.Text = str;
            }
            m_treeViewGraphing.ResumeLayout();
            #endregion
        }

        private string GetPosition(ushort pos)
        {
            return pos.ToString();
        }

        /// <summary>
        /// Empties every series but leaves each one attached to the chart, so later data goes on
        /// plotting into the same lines.
        /// </summary>
        public void ClearCharts()
        {
            foreach (Series item in tChartGraphing.Series)
            {
                item.Clear();
            }
            tChartGraphing.Invalidate();
        }

        /// <summary>
        /// In BeforeCheck, e.Node.Checked still holds the old state, so !e.Node.Checked is the
        /// state the node is about to take.
        /// </summary>
        private void m_treeViewGraphing_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            if (m_updatingCheckBoxes)
                return;

            #region Handle the inability to update charts
            // While a tuning log is being written, every check change is cancelled, so the set of
            // logged series stays fixed.
            if (m_packParams.m_tuningLog != null)
            {
                e.Cancel = true;
                return;
            }
            #endregion

            // Setting the flag makes the nested Checked assignments below, which raise BeforeCheck
            // again, return at once instead of cascading recursively.
            m_updatingCheckBoxes = true;

            #region Check/uncjeck child
            // Children and grandchildren are set to the new state; deeper levels are not visited
            // here.
            if (e.Node.Nodes.Count > 0)
            {
                foreach (TreeNode item in e.Node.Nodes)
                {
                    item.Checked = !e.Node.Checked;
                    if (item.Nodes.Count > 0)
                    {
                        foreach (TreeNode subItem in item.Nodes)
                        {
                            subItem.Checked = !e.Node.Checked;
                        }
                    }
                }
            }
            #endregion

            #region Check/Uncheck the chield's parent
            // A node that is becoming checked checks all of its ancestors. A node that is becoming
            // unchecked passes up the tree to EraceParentEmptyNodes.
            if (!e.Node.Checked)
            {
                TreeNode parent = e.Node.Parent;
                while (parent != null)
                {
                    parent.Checked = true;
                    parent = parent.Parent;
                }
            }
            else
                EraceParentEmptyNodes(e.Node); // Process cleaning of Parron
            #endregion
            m_updatingCheckBoxes = false;
        }

        /// <summary>
        /// The recursive function who check
        /// </summary>
        private void EraceParentEmptyNodes(TreeNode node)
        {
            // Unchecks the parent when no sibling other than node is checked, then repeats from
            // the parent. It stops at the root or at the first ancestor that still has another
            // checked child.
            var parent = node.Parent;
            if (parent != null)
            {
                bool checkForOther = true;
                foreach (TreeNode item in parent.Nodes)
                {
                    if (item.Checked && item != node)// Check wherther siblings are chacked
                        checkForOther = false;
                }

                if (checkForOther)// If the node is last who live pass these action to the parent.
                {
                    parent.Checked = false;
                    EraceParentEmptyNodes(parent);
                }
            }
        }



        #region Graph part

        /// <summary>
        /// No flag check is made here, so check changes made by BeforeCheck cascades and by Check
        /// All or Clear All also add or remove series.
        /// </summary>
        private void m_treeViewGraphing_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (m_chartsNodesList.IndexOf(e.Node) > -1)
            {
                // Only series-kind nodes whose parent holds a CyScanSlot map to a chart series.
                if (!(e.Node.Tag is CySeriesKind) || e.Node.Parent == null || !(e.Node.Parent.Tag is CyScanSlot))
                    return;
                // The series is identified by the slot's position in m_listSS together with the
                // series kind.
                int index = this.m_packParams.m_generator.m_listSS.IndexOf(e.Node.Parent.Tag as CyScanSlot);
                if (e.Node.Checked)
                {
                    Color color;
                    // The legend icon is updated only when AddSeries reports success and returns
                    // the color it used.
                    if (AddSeries((CySeriesKind)e.Node.Tag, index,
                        string.Format("{0}: {1}", e.Node.Parent.Text, e.Node.Text), out color))
                    {
                        e.Node.ImageIndex = AddBitmap(color);
                        e.Node.SelectedImageIndex = e.Node.ImageIndex;
                    }
                }
                else
                {
                    // The icon slot is released for reuse, and the node goes back to blank image
                    // 0.
                    RemoveSeries((CySeriesKind)e.Node.Tag, index);
                    RemoveBitmap(e.Node.ImageIndex);
                    e.Node.ImageIndex = 0;
                    e.Node.SelectedImageIndex = 0;
                }
                tChartGraphing.Invalidate();
            }
        }

        /// <summary>
        /// While the flag is set, BeforeCheck does not cascade; CheckRecursive sets every node
        /// directly, and AfterCheck still runs for each one.
        /// </summary>
        private void tsbGraphingCheckAll_Click(object sender, EventArgs e)
        {
            if (m_updatingCheckBoxes)
                return;
            m_updatingCheckBoxes = true;
            CheckRecursive(m_treeViewGraphing.Nodes, true);
            m_updatingCheckBoxes = false;
        }

        private void tsbGraphingClearAll_Click(object sender, EventArgs e)
        {
            if (m_updatingCheckBoxes)
                return;
            m_updatingCheckBoxes = true;
            CheckRecursive(m_treeViewGraphing.Nodes, false);
            m_updatingCheckBoxes = false;
        }

        /// <summary>
        /// Depth-first walk that assigns val to every node at every level.
        /// </summary>
        private void CheckRecursive(TreeNodeCollection nodes, bool val)
        {
            for (int j = 0; j < nodes.Count; j++)
            {
                nodes[j].Checked = val;
                CheckRecursive(nodes[j].Nodes, val);
            }
        }

        /// <summary>
        /// Add child nodes for parent - sensor node
        /// </summary>
        private void AddSensorNode(TreeNode node, CyScanSlot ss, int index)
        {
            TreeNode childNode = null;
            string name = string.Empty;

            // The slot is stored in Tag so that AfterCheck can find the series index from the
            // parent node.
            node.Tag = ss;


            // Enum values are cast from 0 to count-1, so CySeriesKind values must be contiguous
            // from zero. Composite buttons get only a Raw child, because the other kinds leave
            // name empty.
            for (int i = 0; i < Enum.GetNames(typeof(CySeriesKind)).Length; i++)
            {
                CySeriesKind series = (CySeriesKind)i;
                name = string.Empty;
                switch (series)
                {
                    case CySeriesKind.RAW:
                        name = "Raw";
                        break;
                    case CySeriesKind.BASELINE:
                        if (ss.WidgetType != CySensorType.COMPOSITE_BUTTON)
                            name = "Baseline";
                        break;
                    case CySeriesKind.SIGNAL:
                        if (ss.WidgetType != CySensorType.COMPOSITE_BUTTON)
                            name = "Signal";
                        break;
                    case CySeriesKind.ON_OFF:
                        if (ss.WidgetType != CySensorType.COMPOSITE_BUTTON)
                            name = "On/Off Status";
                        break;
                    default:
                        System.Diagnostics.Debug.Assert(false);
                        break;
                }
                node.Collapse();

                if (name != string.Empty)
                {
                    // The node key joins the kind name and the slot's string form, for example
                    // "Status@..." for ON_OFF, while the visible text is the display name.
                    childNode = node.Nodes.Add(string.Format("{0}@{1}", GetSeriesKindName(series), ss), name);
                    childNode.Tag = series;
                    m_chartsNodesList.Add(childNode);
                }
            }
        }

        /// <summary>
        /// Returns an empty string for any value outside the four handled kinds.
        /// </summary>
        public static string GetSeriesKindName(CySeriesKind kind)
        {
            switch (kind)
            {
                case CySeriesKind.RAW:
                    return "Raw";
                case CySeriesKind.BASELINE:
                    return "Baseline";
                case CySeriesKind.SIGNAL:
                    return "Signal";
                case CySeriesKind.ON_OFF: 
                    return "Status";
            }
            return string.Empty;
        }


        #region Graph controller

        /// <summary>
        /// Draws a 5-pixel horizontal line in the given color across the middle of an icon-sized
        /// bitmap. It reuses a freed slot if one is queued, otherwise it appends to iconsList, and
        /// it returns the slot index.
        /// </summary>
        private int AddBitmap(Color color)
        {
            using (Pen pen = new Pen(color))
            {
                pen.Width = 5f;
                Bitmap bmp = new Bitmap(iconsList.ImageSize.Width, iconsList.ImageSize.Height);
                Graphics graph = null;
                graph = Graphics.FromImage(bmp);
                graph.DrawLine(pen, new Point(0, bmp.Height / 2), new Point(bmp.Width, bmp.Height / 2));
                int index;
                if (m_queueFreeBitmaps.Count == 0)
                {
                    iconsList.Images.Add(bmp);
                    index = iconsList.Images.Count - 1;
                }
                else
                {
                    index = m_queueFreeBitmaps.Dequeue();
                    iconsList.Images[index] = bmp;
                }
                return index;
            }
        }
        private void RemoveBitmap(int index)
        {
            // Index 0 is the blank image added in the constructor, so it is never queued for
            // reuse.
            if (index > 0)
                m_queueFreeBitmaps.Enqueue(index);
        }
        /// <summary>
        /// Holds iconsList indices released by RemoveBitmap, in the order they were freed.
        /// </summary>
        private Queue<int> m_queueFreeBitmaps = new Queue<int>();
        #endregion


        #endregion
        #endregion

        #region Logging

        private void tsbEnableLogging_Click(object sender, EventArgs e)
        {
            // With no file name set, the file dialog opens first. If the user cancels, the name
            // stays empty and the writer call still runs.
            if (m_packParams.m_tunProps.m_logFileName == string.Empty)
            {
                btnDefineLogFileName_Click(null, null);
            }
            // The Checked state is read before the button toggles, so an unchecked button starts
            // the writer and a checked one stops it.
            m_packParams.StartStopTuningLogWriter(!tsbEnableLogging.Checked, m_treeViewGraphing, m_chartsNodesList);

        }

        private void btnDefineLogFileName_Click(object sender, EventArgs e)
        {
            SaveFileDialog save = new SaveFileDialog();
            save.Filter = QuameRaResources.CSVFileFilter;
            save.AddExtension = true;
            // The default name is the instance name, "_log_", and a timestamp in the pattern
            // yyyy-MM-ddTimeHH-mm-ss, which uses hyphens and no colons.
            save.FileName = m_packParams.m_tunProps.m_logFileName == string.Empty ? 
                string.Format("{0}_log_{1}", m_packParams.m_generator.m_instanceName, DateTime.Now.ToString("yyyy'-'MM'-'dd'Time'HH'-'mm'-'ss"))
                : m_packParams.m_tunProps.m_logFileName;
            if (save.ShowDialog() == DialogResult.OK)
            {
                m_packParams.m_tunProps.m_logFileName = save.FileName;
                tbLogFile.Text = m_packParams.m_tunProps.m_logFileName;
            }
        }

        private void m_nudLogDuration_ValueChanged(object sender, EventArgs e)
        {
            m_packParams.m_tunProps.m_logDuration = m_nudLogDuration.Value;
        }
        #endregion

        #region Debug panel
        private void m_connect_Click(object sender, EventArgs e)
        {
            m_comm.Connect();
            PrintMessages();
        }

        private void m_disconnect_Click(object sender, EventArgs e)
        {
            m_comm.Disconnect();
            PrintMessages();
        }

        /// <summary>
        /// Address and byte count are both parsed as decimal; the read buffer is sized from the
        /// data box.
        /// </summary>
        private void m_read_Click(object sender, EventArgs e)
        {
            bool valid = true;
            int addr;
            valid &= int.TryParse(m_txtAddr.Text, out addr);
            int dataSize;
            valid &= int.TryParse(m_txtData.Text, out dataSize);
            if (valid)
            {
                byte[] data = new byte[dataSize];
                m_comm.ReadData(addr, ref data);
            }
            else
                CyComunication.MESSAGES_BUFFER.Enqueue(QuameRaResources.BadAddressErr);
            PrintMessages();
        }

        /// <summary>
        /// The data box is split on single spaces and each token is parsed as hex, so "0A FF 3"
        /// gives 0x0A, 0xFF, 0x03. A double space makes an empty token, which fails and rejects the
        /// whole write.
        /// </summary>
        private void m_write_Click(object sender, EventArgs e)
        {
            bool valid = true;
            int addr;
            valid &= int.TryParse(m_txtAddr.Text, out addr);
            string[] data = m_txtData.Text.Split(' ');
            byte v;
            var byteData = new byte[data.Length];
            for (int i = 0; i < byteData.Length; i++)
            {
                valid &= byte.TryParse(data[i], NumberStyles.HexNumber, null, out v);
                byteData[i] = v;
            }
            if (valid)
            {
                m_comm.WriteData(addr, byteData);
            }
            else
                CyComunication.MESSAGES_BUFFER.Enqueue(QuameRaResources.BadAddressErr);
            PrintMessages();
        }

        /// <summary>
        /// Capacity is twice the message buffer's size. PrintMessages fills the list only up to
        /// this capacity, so the list never grows past it.
        /// </summary>
        private List<string> m_debuggingStrings = new List<string>(CyComunication.MESSAGES_BUFFER.Capasity * 2); // 2 strings for one message from Extension

        /// <summary>
        /// Drains buffered messages into the list, keeps only the newest MESSAGES_BUFFER.Capasity
        /// entries, and rewrites the whole debug text box.
        /// </summary>
        private void PrintMessages()
        {

            string str = default(string);

            #region Take all from Comunication and add to the List
            bool isChanged = false;
            while (m_debuggingStrings.Capacity > m_debuggingStrings.Count && CyComunication.MESSAGES_BUFFER.Dequeue(out str))
            {
                m_debuggingStrings.Add(str);
                isChanged = true;
            }
            // With no new messages the text box is left untouched.
            if (!isChanged)
                return;
            #endregion

            #region Remove all rudiment from tail in List
            // The oldest entries are removed from the front until the count fits the buffer
            // capacity.
            while (m_debuggingStrings.Count > CyComunication.MESSAGES_BUFFER.Capasity)
            {
                m_debuggingStrings.RemoveAt(0);
            }
            #endregion

            #region Apply neat and fixes Debugging output
            str = string.Empty;
            for (int i = 0; i < m_debuggingStrings.Count; i++)
            {
                str += m_debuggingStrings[i] + Environment.NewLine;
            }
            #endregion

            #region Set Debugging form empty once
            rtbDebuggingOutput.SuspendLayout();
            rtbDebuggingOutput.Text = str;
            // The caret is placed after the last line and the box is focused, which brings the
            // newest messages into view.
            rtbDebuggingOutput.SelectionStart = str.Length;
            rtbDebuggingOutput.Focus();
            rtbDebuggingOutput.ResumeLayout();
            #endregion

        }

        #endregion

    }
}
