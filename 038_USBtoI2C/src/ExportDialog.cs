/*
 * Exports what a session collected: the log table as CSV, limited to the variables ticked in a
 * list, and the chart as a bitmap or a metafile. The chart, log and ConfigData come in through
 * setters, and InitSeriesData must run after SetGVarStruct to fill the list that SaveCsv filters
 * by.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Chart;

namespace USBtoI2C
{
    /// <summary>Exports the collected data table (CSV, chosen variables) and the chart picture.</summary>
    public class ExportDialog : Form
    {
        CheckedListBox series = new CheckedListBox { Location = new Point(10, 10), Size = new Size(200, 150) };
        ChartFlag chart;
        Log log;
        ConfigData data;
        /// <summary>
        /// The bitmap export size is 640 by 480 unless SetWidthHeight changes it.
        /// </summary>
        int width = 640, height = 480;

        public ExportDialog()
        {
            DialogLayout.Init(this, "Export collected data", 330, 200);
            Controls.Add(series);
            var csv = new Button { Text = "Table to CSV...", Location = new Point(220, 10), Width = 100 };
            var bmp = new Button { Text = "Chart to BMP...", Location = new Point(220, 45), Width = 100 };
            var close = new Button { Text = "Close", DialogResult = DialogResult.Cancel, Location = new Point(220, 165), Width = 100 };
            csv.Click += (s, e) => { var d = new SaveFileDialog { Filter = "CSV (*.csv)|*.csv" }; if (d.ShowDialog() == DialogResult.OK) SaveCsv(d.FileName); };
            bmp.Click += (s, e) =>
            {
                var d = new SaveFileDialog { Filter = "Bitmap (*.bmp)|*.bmp" };
                if (d.ShowDialog() != DialogResult.OK) return;
                Bitmap b;
                chart.DrawToBitmap(width, height, out b);
                b.Save(d.FileName, ImageFormat.Bmp);
            };
            Controls.AddRange(new Control[] { csv, bmp, close });
            CancelButton = close;
        }

        public void SetChart(ChartFlag c) { chart = c; }
        public void SetLog(Log l) { log = l; }
        public void SetGVarStruct(ConfigData d) { data = d; }
        public void SetWidthHeight(int w, int h) { width = w; height = h; }

        /// <summary>Lists the active variables, all chosen.</summary>
        public void InitSeriesData()
        {
            series.Items.Clear();
            int[] t = null;
            data.GetIndexTable(ref t);
            // The index table lists the positions of active variables and ends with -1. For {2, 0,
            // -1}, the names of settings 2 and 0 are added, both ticked.
            foreach (int i in t.TakeWhile(i => i != -1)) series.Items.Add(data.VarSettings[i].VariableName, true);
        }

        /// <summary>The table's x column and the chosen variables, comma-separated.</summary>
        public void SaveCsv(string fileName)
        {
            DataGridView table = log.Table;
            var cols = table.Columns.Cast<DataGridViewColumn>()
                .Where(c => c.Index == 0 || series.CheckedItems.Contains(c.Name)).ToList();
            var lines = new[] { string.Join(",", cols.Select(c => c.HeaderText)) }
                .Concat(table.Rows.Cast<DataGridViewRow>().Select(r => string.Join(",", cols.Select(c => Convert.ToString(r.Cells[c.Index].Value, System.Globalization.CultureInfo.InvariantCulture)))));
            File.WriteAllLines(fileName, lines.ToArray());
        }

        public void SaveEmfToFile(string fileName, EmfType type, int w, int h)
        {
            try
            {
                using (Bitmap b = new Bitmap(1, 1))
                using (Graphics g = Graphics.FromImage(b))
                {
                    // The metafile needs a reference device context, taken here from a 1x1 bitmap.
                    // The context is released before anything is drawn into the metafile, because
                    // a Graphics cannot draw while its HDC is held.
                    IntPtr hdc = g.GetHdc();
                    using (Metafile m = new Metafile(fileName, hdc, new Rectangle(0, 0, w, h), MetafileFrameUnit.Pixel, type))
                    {
                        g.ReleaseHdc(hdc);
                        using (Graphics mg = Graphics.FromImage(m)) chart.Draw(mg, new Rectangle(0, 0, w, h));
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are shown in a message box instead of being thrown to the caller.
                MessageBox.Show("Cannot save '" + fileName + "': " + ex.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
