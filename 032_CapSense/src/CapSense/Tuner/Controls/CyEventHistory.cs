/*
 * Logs touch gestures as text lines in a read-only text box, with toolbar buttons to start or stop
 * logging, clear the log, and save it as text or CSV. AddGestureEvent writes only while Active. It
 * first trims the oldest block if the box is over its cap, then formats one line per packet that
 * carries a gesture into the shared StringBuilder and appends them all in one call. LinesCount is
 * kept in step with the lines it adds and removes. On save, the dialog's filter index picks either
 * the raw text or a CSV rebuilt by ConvertToCsvFormat.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CapSense.Tuner.Utils.DataStructures;

namespace CapSense.Tuner.Controls
{
    public class CyEventHistory : UserControl
    {
        #region Constants

        private const char CSV_DELIMITER = ',';
        /// <summary>
        /// The check runs before new lines are appended, so at 2001 lines the first 500 go, leaving
        /// 1501, and trimming happens once per block instead of on every event.
        /// </summary>
        private const int MAX_LINES = 2000;       
        private const int CUT_LINES_NUMBER = 500;
        /// <summary>
        /// Gesture names are left-padded to this width so the columns after them line up in the
        /// monospaced font set in the constructor.
        /// </summary>
        private const int GESTURE_NAME_WIDTH = 20;
        /// <summary>
        /// ConvertToCsvFormat strips the fingers, gesture and position prefixes, so those strings
        /// must match exactly between writing and converting.
        /// </summary>
        private const string COL_FINGERS_COUNT_PREFIX = "Fingers: ";
        private const string COL_GESTURE_PREFIX = "Gesture: ";
        private const string COL_POSITION_PREFIX = "Position: ";
        private const string COL_SCROLL_CNT_PREFIX = "ScrollCnt: ";
        private const string COL_DECAY_CNT_PREFIX = "DecayCnt: ";
        #endregion

        #region Constructors

        public CyEventHistory()
        {
            InitializeComponent();
            m_tbEventHistory.Font = new Font("Lucida Console", 9);
            m_sb = new StringBuilder();
        }

        #endregion
        
        #region Events
        
        public event EventHandler StateChanged;

        #endregion
            
        #region Properties
        
        /// <summary>
        /// The button image and text change and StateChanged fires only when the value actually
        /// changes.
        /// </summary>
        public bool Active
        {
            get { return m_showHistory; }
            set
            {
                if (m_showHistory != value)
                {
                    m_showHistory = value;
                    m_tsbStart.Image = value ? TunerImages.Stop : TunerImages.Start;
                    m_tsbStart.Text = value ? "Stop" : "Start";
                    RaiseOnStateChanged(this);
                }
            }
        }

        public int LinesCount { get; private set; }

        public string History { get { return m_tbEventHistory.Text; } }

        #endregion 

        #region Public methods

        /// <summary>
        /// Ignores the call entirely while inactive. Layout is suspended while the text is trimmed
        /// and appended.
        /// </summary>
        public void AddGestureEvent(CyWidget widget, IEnumerable<CyChartPositionPacket> posPackets)
        {
            if (Active)
            {
                m_tbEventHistory.SuspendLayout();

                // cut one text block from beginning to prevent too long messages
                if (m_tbEventHistory.Lines.Length > MAX_LINES)
                {
                    List<string> linesList = new List<string>(m_tbEventHistory.Lines);
                    linesList.RemoveRange(0, CUT_LINES_NUMBER);
                    m_tbEventHistory.Lines = linesList.ToArray();
                    // Keeps the counter matched to the block just removed from the box.
                    LinesCount -= CUT_LINES_NUMBER;
                }

               foreach (CyChartPositionPacket posPacket in posPackets)
                {
                    // Ignore GID_NO_GESTURE
                    if (posPacket.GestureId != CyEGestureId.NoGesture)
                    {
                        // A finger counts only when its position passes HasNotNullPos.
                        int fingerCount = posPacket.Positions.Count(p => p.HasNotNullPos);

                        // write event time
                        m_sb.AppendFormat("{0}, ", posPacket.TimeStamp.ToString("HH':'mm':'ss.fff"));

                        // write finger count
                        m_sb.AppendFormat("{0}{1}, ", COL_FINGERS_COUNT_PREFIX, fingerCount);

                        // write gesture
                        m_sb.AppendFormat("{0}{1}, ", COL_GESTURE_PREFIX, CyGestureViewControl.GetGestureDisplayName(posPacket.GestureId).PadLeft(GESTURE_NAME_WIDTH));

                        // write position
                        m_sb.Append(COL_POSITION_PREFIX);
                        // A touchpad writes (x, y) and any other widget writes (x), and a missing
                        // coordinate prints as empty. Two touchpad fingers give "(120, 45), (300,
                        // 80), ".
                        foreach (CyPosition pos in posPacket.Positions)
                        {
                            if (pos.HasNotNullPos)
                            {
                                if (widget.IsTouchpad)
                                {
                                    m_sb.AppendFormat("({0}, {1}), ", pos.PosX.HasValue ? pos.PosX.Value.ToString() : "", pos.PosY.HasValue ? pos.PosY.Value.ToString() : "");
                                }
                                else
                                {
                                    m_sb.AppendFormat("({0}), ", pos.PosX.HasValue ? pos.PosX.Value.ToString() : "");
                                }
                            }
                        }

                        // write scroll count
                        if (CyGestureViewControl.IsScrollGesture(posPacket.GestureId))
                        {
                            m_sb.AppendFormat("{0}{1}, ", COL_SCROLL_CNT_PREFIX, widget.Properties.ScrollCnt);
                        }
                        else if (CyGestureViewControl.IsInertialScrollGesture(posPacket.GestureId))
                        {
                            m_sb.AppendFormat("{0}{1}, ", COL_DECAY_CNT_PREFIX, widget.Properties.ScrollCnt);
                        }

                        // Each packet yields one line, and every field on it ends with ", ".
                        m_sb.AppendLine();
                        ++LinesCount;
                    }
                }

                // All of this call's lines go in with a single append. Setting Length to 0 then
                // empties the shared buffer for the next call.
                m_tbEventHistory.AppendText(m_sb.ToString());
                m_sb.Length = 0;
                m_tbEventHistory.ResumeLayout();
            }
        }

        /// <summary>
        /// Does not change Active, so logging continues if it was running.
        /// </summary>
        public void Clear()
        {
            m_tbEventHistory.Text = string.Empty;
            LinesCount = 0;
        }

        #endregion

        #region Private methods

        private void SaveLog()
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "Text File (*.txt)|*.txt|Comma Delimited File (*.csv)|*.csv|All Files (*.*)|*.*";
                dialog.FileName = "TouchEventHistory";
                dialog.DefaultExt = "txt";
                dialog.Title = TunerResources.SaveEventHistoryDialogTitle;
                dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // FilterIndex is 1-based, so 2 selects the CSV filter entry.
                    if (dialog.FilterIndex == 2)
                    {
                        SaveFile(dialog.FileName, ConvertToCsvFormat(m_tbEventHistory.Text));
                    }
                    else
                    {
                        SaveFile(dialog.FileName, m_tbEventHistory.Text);
                    }
                }
            }
        }
        
                #endregion
        
        #region Event raise methods
        
        private void RaiseOnStateChanged(object sender)
        {
            if (StateChanged != null)
            {
                StateChanged(sender, EventArgs.Empty);
            }
        }

        #endregion

        #region Private static methods

        /// <summary>
        /// Traces a line like "14:03:07.250, Fingers: 1, Gesture:   Click, Position: (120, 45), ".
        /// Removing the prefixes and parentheses leaves comma-separated pieces. Each piece is
        /// trimmed, blank ones (such as the one after the trailing ", ") are dropped, and the rest
        /// are written followed by a comma, giving "14:03:07.250,1,Click,120,45,". The header has
        /// room for three positions.
        /// </summary>
        private static string ConvertToCsvFormat(string contents)
        {
            StringBuilder result = new StringBuilder(contents);

            result = result.Replace(COL_FINGERS_COUNT_PREFIX, "").Replace(COL_GESTURE_PREFIX, "")
                .Replace(COL_POSITION_PREFIX, "").Replace("(", "").Replace(")", "");

            StringBuilder sb = new StringBuilder();
            // Splits on Environment.NewLine to match the AppendLine calls that ended each line, so
            // the empty piece after the last newline becomes an empty CSV row.
            string[] rows = result.ToString().Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
            sb.AppendLine("Time,Number of fingers,Gesture,Pos1X,Pos1Y,Pos2X,Pos2Y,Pos3X,Pos3Y");

            for (int i = 0; i < rows.Length; i++)
            {
                string[] parts = rows[i].Split(new char[] { ',' });
                for (int j = 0; j < parts.Length; j++)
                {
                    parts[j] = parts[j].Trim();
                    if (!string.IsNullOrEmpty(parts[j]))
                    {
                        sb.Append(parts[j] + CSV_DELIMITER);
                    }
                }
                sb.AppendLine();
            }
            return sb.ToString();
        }

        /// <summary>
        /// Overwrites any existing file and adds a trailing newline. Any write error is shown in a
        /// message box instead of being thrown, and since the catch takes every exception, the
        /// saved cursor is restored on both paths.
        /// </summary>
        public static void SaveFile(string path, string contents)
        {
            Cursor currentCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                using (StreamWriter sw = new StreamWriter(path, false))
                {
                    sw.WriteLine(contents);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, CyParameters.GetComponentName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            Cursor.Current = currentCursor;
        }

        #endregion

        #region UI event handlers

        private void m_tsbStart_Click(object sender, EventArgs e)
        {
            Active = !Active;
        }

        private void m_tsbClearEventHistory_Click(object sender, EventArgs e)
        {
            Clear();
        }

        private void m_tsbSaveEventHistory_Click(object sender, EventArgs e)
        {            
            SaveLog();
        }

        #endregion

        #region Fields

        /// <summary>
        /// Backing field for Active.
        /// </summary>
        bool m_showHistory;
        /// <summary>
        /// Reused across AddGestureEvent calls and emptied after each one.
        /// </summary>
        StringBuilder m_sb;

        #endregion

        #region Designer

        private IContainer components = null;
        private ToolStrip m_tsEventHistory;
        private ToolStripButton m_tsbStart;
        private ToolStripButton m_tsbClearEventHistory;
        private ToolStripButton m_tsbSaveEventHistory;
        private TextBox m_tbEventHistory;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the toolbar's Start, Clear and Save As buttons wired to the handlers above, and
        /// fills the rest with the read-only, vertically scrolling text box.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_tsEventHistory = new ToolStrip();
            this.m_tsbStart = new ToolStripButton();
            this.m_tsbClearEventHistory = new ToolStripButton();
            this.m_tsbSaveEventHistory = new ToolStripButton();
            this.m_tbEventHistory = new TextBox();
            this.m_tsEventHistory.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_tsEventHistory
            // 
            this.m_tsEventHistory.GripStyle = ToolStripGripStyle.Hidden;
            this.m_tsEventHistory.Items.AddRange(new ToolStripItem[] {
                this.m_tsbStart,
                this.m_tsbClearEventHistory,
                this.m_tsbSaveEventHistory});
            this.m_tsEventHistory.Location = new Point(0, 0);
            this.m_tsEventHistory.Name = "m_tsEventHistory";
            this.m_tsEventHistory.Size = new Size(525, 25);
            this.m_tsEventHistory.TabIndex = 0;
            // 
            // m_tsbStart
            // 
            this.m_tsbStart.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_tsbStart.Image = TunerImages.Start;
            this.m_tsbStart.ImageTransparentColor = Color.Magenta;
            this.m_tsbStart.Name = "m_tsbStart";
            this.m_tsbStart.Size = new Size(23, 22);
            this.m_tsbStart.Text = "Start";
            this.m_tsbStart.Click += new EventHandler(this.m_tsbStart_Click);
            // 
            // m_tsbClearEventHistory
            // 
            this.m_tsbClearEventHistory.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_tsbClearEventHistory.Image = TunerImages.Delete;
            this.m_tsbClearEventHistory.ImageTransparentColor = Color.Magenta;
            this.m_tsbClearEventHistory.Name = "m_tsbClearEventHistory";
            this.m_tsbClearEventHistory.Size = new Size(23, 22);
            this.m_tsbClearEventHistory.Text = "Clear";
            this.m_tsbClearEventHistory.Click += new EventHandler(this.m_tsbClearEventHistory_Click);
            // 
            // m_tsbSaveEventHistory
            // 
            this.m_tsbSaveEventHistory.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.m_tsbSaveEventHistory.Image = TunerImages.Save;
            this.m_tsbSaveEventHistory.ImageTransparentColor = Color.Magenta;
            this.m_tsbSaveEventHistory.Name = "m_tsbSaveEventHistory";
            this.m_tsbSaveEventHistory.Size = new Size(23, 22);
            this.m_tsbSaveEventHistory.Text = "Save As";
            this.m_tsbSaveEventHistory.Click += new EventHandler(this.m_tsbSaveEventHistory_Click);
            // 
            // m_tbEventHistory
            // 
            this.m_tbEventHistory.Dock = DockStyle.Fill;
            this.m_tbEventHistory.Location = new Point(0, 25);
            this.m_tbEventHistory.Margin = new Padding(2);
            this.m_tbEventHistory.Multiline = true;
            this.m_tbEventHistory.Name = "m_tbEventHistory";
            this.m_tbEventHistory.ReadOnly = true;
            this.m_tbEventHistory.ScrollBars = ScrollBars.Vertical;
            this.m_tbEventHistory.Size = new Size(525, 261);
            this.m_tbEventHistory.TabIndex = 1;
            // 
            // CyEventHistory
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.m_tbEventHistory);
            this.Controls.Add(this.m_tsEventHistory);
            this.Margin = new Padding(2);
            this.Name = "CyEventHistory";
            this.Size = new Size(525, 286);
            this.m_tsEventHistory.ResumeLayout(false);
            this.m_tsEventHistory.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
