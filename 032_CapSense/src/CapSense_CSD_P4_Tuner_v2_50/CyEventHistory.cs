/*
 * Keeps a read-only text log of touch gestures while recording is switched on, and lets the user
 * clear it or save it as text or CSV. AppendLine adds one formatted row per gesture other than
 * None. Once the box holds too many lines it drops the oldest ones. Active is toggled by the Start
 * button, gates all appending and raises StateChanged on each change. The Save button runs the box
 * text through ConvertToCsvFormat when CSV is chosen, then hands it to SaveFile, which writes it
 * over the chosen file.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;


namespace CapSense_CSD_P4_Tuner_v2_50
{
    public partial class CyEventHistory : UserControl
    {
        private const char CSV_DELIMITER = ',';
        /// <summary>
        /// With 2000 and 500, a box holding more than 2000 lines loses its oldest 500 before the
        /// next row is added.
        /// </summary>
        private const int MAX_LINES = 2000;
        private const int CUT_LINES_NUMBER = 500;

        /// <summary>
        /// This counter is raised before trimming and lowered by CUT_LINES_NUMBER when rows are
        /// cut, so it is tracked apart from TextBox.Lines.
        /// </summary>
        private int m_linesCount;
        private bool m_showHistory;
        private StringBuilder m_sb;

        public event EventHandler StateChanged;


        public CyEventHistory()
        {
            InitializeComponent();
            m_tbEventHistory.Font = new Font("Lucida Console", 9.0F);
            m_sb = new StringBuilder();
        }

        public bool Active
        {
            get
            {
                return m_showHistory;
            }
            set
            {
                // The icon, the label and StateChanged change only on a real transition, so
                // setting the same value twice does nothing.
                if (m_showHistory != value)
                {
                    m_showHistory = value;
                    m_tsbStart.Image = value ? QuameRaResources.StopHS : QuameRaResources.PlayHS;
                    m_tsbStart.Text = m_showHistory ? QuameRaResources.StopLabel : QuameRaResources.StartLabel;
                    RaiseOnStateChanged(this);
                }
            }
        }

        public int LinesCount
        {
            get { return m_linesCount; }
            set { m_linesCount = value; }
        }

        /// <summary>
        /// Hides the inherited Control.Text, so readers get the log contents.
        /// </summary>
        public string Text
        {
            get { return m_tbEventHistory.Text; }
        }

        public void AppendLine(DateTime timestamp, Byte numFingers,
            CapSense_CSD_P4_v2_50.CyEGestures gesture, Byte gestureCount, 
            int finger1X, int finger1Y, int finger2X, int finger2Y)
        {
            if (Active && gesture != CapSense_CSD_P4_v2_50.CyEGestures.None)
            {
                LinesCount++;
                m_tbEventHistory.SuspendLayout();
                if (m_tbEventHistory.Lines.Length > MAX_LINES)
                {
                    List<string> lines = new List<string>(m_tbEventHistory.Lines);
                    lines.RemoveRange(0, CUT_LINES_NUMBER);
                    m_tbEventHistory.Lines = lines.ToArray();
                    LinesCount -= CUT_LINES_NUMBER;
                }

                // For a repeated gesture, the step-count label formatted with gestureCount is
                // glued onto the gesture name. A count of 0 or 1 logs the bare name.
                if (gestureCount > 1)
                {
                    m_sb.AppendFormat(QuameRaResources.EventHistoryLine,
                        timestamp.ToString("HH':'mm':'ss.fff"), 
                        numFingers,
                        gesture + string.Format(QuameRaResources.ScrollStepCountLabel, 
                            gestureCount),
                        finger1X, finger1Y, finger2X, finger2Y);
                    m_sb.AppendLine();
                }
                else
                {
                    m_sb.AppendFormat(QuameRaResources.EventHistoryLine,
                        timestamp.ToString("HH':'mm':'ss.fff"), 
                        numFingers,
                        gesture,
                        finger1X, finger1Y, finger2X, finger2Y);
                    m_sb.AppendLine();
                }

                m_tbEventHistory.AppendText(m_sb.ToString());
                // Setting Length to 0 empties the shared builder for the next row.
                m_sb.Length = 0;
                m_tbEventHistory.ResumeLayout();
            }
        }

        public void Clear()
        {
            m_tbEventHistory.Text = string.Empty;
            LinesCount = 0;
        }

        // Saves data in file
        public static void SaveFile(string path, string contents)
        {
            // The cursor is restored on both the success path and the error path, because the
            // catch shows the message instead of rethrowing.
            Cursor temp = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // false overwrites an existing file instead of appending, and WriteLine adds one
                // newline after the contents.
                using (System.IO.StreamWriter sr = new System.IO.StreamWriter(path, false))
                {
                    sr.WriteLine(contents);
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, CapSense_CSD_P4_v2_50.CyCSParameters.GetNamespace(), 
                    MessageBoxButtons.OK);
            }
            Cursor.Current = temp;
        }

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
            // Display save file dialog
            SaveFileDialog sd = new SaveFileDialog();
            sd.Filter = "Text File (*.txt)|*.txt" +
                        "|Comma Delimited File (*.csv)|*.csv" +
                        "|All Files (*.*)|*.*";
            sd.FileName = "TouchEventHistory";
            sd.DefaultExt = "txt";
            sd.Title = "Save Event History Entries";
            sd.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            if (sd.ShowDialog() == DialogResult.OK)
            {
                // FilterIndex is 1-based, so 2 is the Comma Delimited entry.
                if (sd.FilterIndex == 2)
                {
                    SaveFile(sd.FileName, ConvertToCsvFormat(m_tbEventHistory.Text));
                }
                else
                {
                    SaveFile(sd.FileName, m_tbEventHistory.Text);
                }
            }
        }

        private void RaiseOnStateChanged(object sender)
        {
            if (StateChanged != null) StateChanged(sender, new EventArgs());
        }

        /// <summary>
        /// Splits the text into lines and each line on commas. It drops the first field, which has
        /// no header column, and keeps only the text after ": " in each other field, so " X: 15"
        /// becomes "15,". Each value ends in a comma, and every line, including an empty last one,
        /// gets a line break.
        /// </summary>
        public static string ConvertToCsvFormat(string contents)
        {
            StringBuilder retValue = new StringBuilder();
            string[] lines = contents.Split(new string[] { Environment.NewLine },
                StringSplitOptions.None);
            retValue.AppendLine("Number of fingers,Gesture,Finger1 X,Finger1 Y,Finger2 X,Finger2 Y");
            for (int i = 0; i < lines.Length; i++)
            {
                string[] words = lines[i].Split(new char[] { CSV_DELIMITER });
                for (int j = 1; j < words.Length; j++)
                {
                    // If a field has no ": ", IndexOf returns -1, so index becomes 1 and only the
                    // first character is removed.
                    int index = words[j].IndexOf(": ") + ": ".Length;
                    retValue.Append(words[j].Substring(index) + CSV_DELIMITER);
                }
                retValue.AppendLine();
            }
            return retValue.ToString();
        }
    }
}
