/*
 * Sends script results to the controls handed over by the setters and to an optional capture file.
 * Report is called once per script pass. It moves to the form's thread, writes the pass's lines
 * according to the mode, and passes any variable bytes to AddValues. AddValues adds a table row,
 * chart points and flag states. Apart from sync, actions, blForm and flagsLabel, each sink is used
 * without a null check, so its setter must be called before it is used. addRecords builds the
 * table columns that later rows are trimmed to.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Chart;

namespace USBtoI2C
{
    /// <summary>
    /// Where results go: the status (output) window, the data table, the chart and its flags, and
    /// in To File mode the data window and the capture file. Safe to call from the script thread.
    /// </summary>
    public class Log
    {
        /// <summary>
        /// NONE and SINGLE both fall to the default branch in Report, which appends lines to the
        /// output window.
        /// </summary>
        public enum LogMode { NONE, SINGLE, REPEAT, TOFILE }

        /// <summary>The output window's text before a repeated run; each pass is shown after it.</summary>
        public class OutputLog
        {
            public string[] Lines = new string[0];
            /// <summary>
            /// Cloning the array means later changes to the caller's array do not alter the saved
            /// lines.
            /// </summary>
            public void InitLog(string[] lines) { Lines = (string[])lines.Clone(); }
            public void ClearLog() { Lines = new string[0]; }
        }

        public OutputLog clOutput = new OutputLog();
        LogMode mode = LogMode.NONE;
        Control sync;
        RichTextBox text, file;
        DataGridView table;
        ChartFlag chart;
        StatusStrip status;
        ConfigData vars;
        Label flagsLabel;
        IActions actions;
        I2CBLForm blForm;
        int samples;

        public void SetSyncObject(Control c) { sync = c; }
        public void SetTextLog(RichTextBox rtb) { text = rtb; }
        public void SetFileLog(RichTextBox rtb) { file = rtb; }
        public void SetTableLog(DataGridView dgv) { table = dgv; }
        public void SetChartLog(ChartFlag c) { chart = c; }
        public void SetStatusInfo(StatusStrip s) { status = s; }
        public void SetGVarStruct(ConfigData d) { vars = d; }
        public void SetLFlags(Label l) { flagsLabel = l; }
        public void SetIActions(IActions a) { actions = a; }
        public void SetBLForm(I2CBLForm f) { blForm = f; }
        public void SetMode(LogMode m) { mode = m; }
        public LogMode Mode { get { return mode; } }
        public DataGridView Table { get { return table; } }

        /// <summary>Runs on the form's thread; with wait, the caller (a running script) waits for it, so a run never gets ahead of the window.</summary>
        void OnUI(Action a, bool wait = false)
        {
            // With no sync control, or when already on its thread, the action runs at once. Invoke
            // blocks until the action has run, while BeginInvoke only queues it and returns.
            if (sync != null && sync.InvokeRequired) { if (wait) sync.Invoke(a); else sync.BeginInvoke(a); }
            else a();
        }

        public void AppendTextToLog(string message)
        {
            OnUI(() =>
            {
                text.AppendText(message + "\r\n");
                MoveCaret();
                // Each message is also copied to the bootloader dialog's status list while that
                // dialog is visible.
                if (blForm != null && blForm.Visible) blForm.AppendStatus(message);
            });
        }

        public void MoveCaret()
        {
            text.SelectionStart = text.TextLength;
            text.ScrollToCaret();
        }

        public void UpdateStatusStripInfo(string info)
        {
            OnUI(() =>
            {
                // The item is looked up by name; if no item has that name, the text stays as it
                // was.
                ToolStripItem item = status.Items["toolStripStatusLabelInfo"];
                if (item != null) item.Text = info;
                status.Refresh();
            });
        }

        public void ClearTableLog() { table.Rows.Clear(); samples = 0; }
        public void ClearChartLog() { chart.ClearPoints(); }
        public void ClearFlagsChartLog() { chart.Flag_ClearAllSeries(); }
        public void ClearFileLog() { file.Clear(); }

        /// <summary>Starts a new capture: the capture file is emptied.</summary>
        public void ClearCollectedData()
        {
            samples = 0;
            string f = actions == null ? "" : actions.GetSaveBustFileNamePath();
            // With no file name nothing is written. A failed write is ignored, so clearing still
            // resets the sample count.
            try { if (!string.IsNullOrEmpty(f)) File.WriteAllText(f, ""); } catch (Exception) { }
        }

        /// <summary>Table columns: the sample (count or ms), then one per active variable.</summary>
        public void addRecords()
        {
            table.Columns.Clear();
            // The header of the first column depends on the axis setting: "Count" for counts,
            // otherwise "Time, ms".
            table.Columns.Add("x", vars.ChartSettingsStruct.AxisX_Type == I2C_ScriptEngine.enumAxisXUnits.Counts_enum ? "Count" : "Time, ms");
            foreach (VariableSettings v in ActiveVars()) table.Columns.Add(v.VariableName, v.VariableName);
            samples = 0;
        }

        List<VariableSettings> ActiveVars()
        {
            int[] t = null;
            vars.GetIndexTable(ref t);
            // GetIndexTable fills t with variable indexes, and the list stops at the first -1. For
            // example, {2, 0, -1, 5} gives VarSettings[2], then VarSettings[0].
            return t.TakeWhile(i => i != -1).Select(i => vars.VarSettings[i]).ToList();
        }

        /// <summary>One pass of a script: its result lines, the variable bytes read, and the sample x.</summary>
        public void Report(List<string> lines, Dictionary<string, byte[]> values, double x)
        {
            OnUI(() =>
            {
                switch (mode)
                {
                    case LogMode.REPEAT:
                        // REPEAT replaces the whole window with the saved lines plus this pass, so
                        // only the latest pass is shown after that baseline.
                        text.Lines = clOutput.Lines.Concat(lines).ToArray();
                        MoveCaret();
                        break;
                    case LogMode.TOFILE:
                        // TOFILE writes to the data window and appends to the capture file; the
                        // output window is not touched.
                        foreach (string l in lines) file.AppendText(l + "\n");
                        string f = actions == null ? "" : actions.GetSaveBustFileNamePath();
                        try { if (!string.IsNullOrEmpty(f)) File.AppendAllLines(f, lines); } catch (Exception) { }
                        break;
                    default:
                        foreach (string l in lines) text.AppendText(l + "\r\n");
                        MoveCaret();
                        break;
                }
                // A pass that read no variables adds no table row and no chart point.
                if (values.Count > 0) AddValues(values, x);
            }, true);
        }

        void AddValues(Dictionary<string, byte[]> values, double x)
        {
            List<VariableSettings> active = ActiveVars();
            var row = new List<object> { x };
            for (int i = 0; i < active.Count; i++)
            {
                byte[] b;
                // A variable missing from this pass gets an empty cell, no chart point and no flag
                // update. The chart series number is the variable's position in the active list.
                if (!values.TryGetValue(active[i].VariableName, out b)) { row.Add(""); continue; }
                double v = active[i].Value(b);
                row.Add(v);
                chart.AddPoint(i, x, v);
                foreach (int j in active[i].f_indexes)
                {
                    // The value is cut to a whole number before the bit is tested. For example,
                    // 13.7 becomes 13 (binary 1101), and bit 2 of that is 1, so the flag is on.
                    bool on = (((long)v >> vars.FlagsSettings[j].Bit) & 1) != 0;
                    vars.SetFlagValue(j, on);
                    // The flag series is chosen by the flag's position in aux_flags_indexes, and x
                    // is cut to an int for the flag point.
                    chart.Flag_Add(Array.IndexOf(vars.aux_flags_indexes, j), new[] { (int)x }, on);
                }
            }
            // The row is cut to the column count, so values beyond the columns are dropped, and no
            // row is added before addRecords has built columns.
            if (table.ColumnCount > 0) table.Rows.Add(row.Take(table.ColumnCount).ToArray());
            samples++;
            // Each flag is shown as "1" or "0", padded to three characters and joined by two
            // spaces, in FlagsSettings order.
            if (flagsLabel != null)
                flagsLabel.Text = string.Join("  ", vars.FlagsSettings.Select(f => (f.Value ? "1" : "0").PadRight(3)).ToArray());
        }
    }
}
