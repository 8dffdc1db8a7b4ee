/*
 * Draws a white chart of value series and on/off flag strips, on screen through OnPaint or into a
 * bitmap, both through Draw. Callers set the series once and then append points; each change calls
 * Invalidate so the control repaints. Value points share one X and Y range inside an inset plot
 * rectangle, while flag points use their own X range and sit at a height given as a percentage of
 * the plot.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace Chart
{
    public enum enumChartView { cvLine, cvBar }

    /// <summary>A value series: one per active variable.</summary>
    public class CSeries
    {
        public string Name;
        public Color Cl;
        public List<PointF> Points = new List<PointF>();
    }

    /// <summary>A flag series: an on/off strip drawn at Position (percent of the height).</summary>
    public class CFlagSeries
    {
        public string Name;
        public Color cl;
        public double Position;
        public bool Visible = true;
        public List<KeyValuePair<int, bool>> Points = new List<KeyValuePair<int, bool>>();
    }

    /// <summary>The data chart: value series as lines or bars, with flag strips under them.</summary>
    public class ChartFlag : UserControl
    {
        List<CSeries> series = new List<CSeries>();
        List<CFlagSeries> flags = new List<CFlagSeries>();

        public string AxisXUnits = "cnts";
        public bool AxisYAutoRange = true;
        /// <summary>True: linear Y axis; false: logarithmic.</summary>
        public bool AxisYScale = true;
        public double Min = 0, Max = 255;
        /// <summary>
        /// Pen width of the flag strips, and how many pixels an on state rises above a strip's base
        /// line.
        /// </summary>
        public int Flag_Thickness = 2, Flag_Amplitude = 10;
        bool smoothing;
        enumChartView view = enumChartView.cvLine;

        public ChartFlag()
        {
            DoubleBuffered = true;
            BackColor = Color.White;
        }

        public bool Smoothing { get { return smoothing; } set { smoothing = value; Invalidate(); } }
        public enumChartView ChartView { get { return view; } set { view = value; Invalidate(); } }

        /// <summary>
        /// The array is copied into a new list, but the CSeries objects are shared, so added points
        /// land in the caller's objects too.
        /// </summary>
        public void CreateSeries(CSeries[] s) { series = s.ToList(); Invalidate(); }
        public void RemoveAllSeries() { series.Clear(); Invalidate(); }
        public int SeriesCount { get { return series.Count; } }

        public void AddPoint(int index, double x, double y)
        {
            // An index past the last series is ignored but still repaints; a negative index
            // throws.
            if (index < series.Count) series[index].Points.Add(new PointF((float)x, (float)y));
            Invalidate();
        }

        public void ClearPoints()
        {
            foreach (var s in series) s.Points.Clear();
            Invalidate();
        }

        public int GetPointCountMax()
        {
            return series.Select(s => s.Points.Count).DefaultIfEmpty(0).Max();
        }

        public void Flag_CreateSerie(CFlagSeries[] f) { flags = f.ToList(); Invalidate(); }
        public void Flag_RemoveAllSeries() { flags.Clear(); Invalidate(); }

        public void Flag_ClearAllSeries()
        {
            foreach (var f in flags) f.Points.Clear();
            Invalidate();
        }

        public void Flag_SetVisible(int index, bool visible) { if (index < flags.Count) flags[index].Visible = visible; }
        public void Flag_SetPosition(int index, double position) { if (index < flags.Count) flags[index].Position = position; }

        /// <summary>Adds the point V[0] to flag series index with the state on.</summary>
        public void Flag_Add(int index, int[] V, bool on)
        {
            if (index < flags.Count) flags[index].Points.Add(new KeyValuePair<int, bool>(V[0], on));
            Invalidate();
        }

        public void DrawToBitmap(int width, int height, out Bitmap bitmap)
        {
            // Bitmap needs positive sizes, so zero or negative ones become 1.
            bitmap = new Bitmap(Math.Max(width, 1), Math.Max(height, 1));
            using (Graphics g = Graphics.FromImage(bitmap))
                Draw(g, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Draw(e.Graphics, ClientRectangle);
        }

        /// <summary>
        /// Log mode clamps values to at least 0.001, so zero or negative values map to -3 instead
        /// of failing; 100 maps to 2.
        /// </summary>
        double Y(double v) { return AxisYScale ? v : Math.Log10(Math.Max(v, 1e-3)); }

        public void Draw(Graphics g, Rectangle r)
        {
            g.Clear(Color.White);
            if (smoothing) g.SmoothingMode = SmoothingMode.AntiAlias;
            // Margins: 40 px on the left for the Y labels, 10 on top, 10 on the right and 20 below
            // for the X unit label.
            Rectangle plot = new Rectangle(r.Left + 40, r.Top + 10, Math.Max(r.Width - 50, 1), Math.Max(r.Height - 30, 1));
            g.DrawRectangle(Pens.Gray, plot);

            var all = series.SelectMany(s => s.Points).ToList();
            double min = Min, max = Max;
            if (AxisYAutoRange && all.Count > 0) { min = all.Min(p => p.Y); max = all.Max(p => p.Y); }
            double y0 = Y(min), y1 = Y(max);
            // An empty range is widened by one so the scale never divides by zero: a single point
            // at y 5 gives the range 5 to 6.
            if (y1 <= y0) y1 = y0 + 1;
            double x0 = all.Count > 0 ? all.Min(p => p.X) : 0, x1 = all.Count > 0 ? all.Max(p => p.X) : 1;
            if (x1 <= x0) x1 = x0 + 1;
            using (Font f = new Font(FontFamily.GenericSansSerif, 7))
            {
                g.DrawString(max.ToString("G4"), f, Brushes.Black, r.Left, plot.Top);
                g.DrawString(min.ToString("G4"), f, Brushes.Black, r.Left, plot.Bottom - 10);
                g.DrawString(AxisXUnits, f, Brushes.Black, plot.Right - 20, plot.Bottom + 2);
            }
            // Example: plot left 40, width 200, X range 0 to 10; x 5 lands at 40 + 0.5 × 200 =
            // 140. Y is measured up from plot.Bottom.
            Func<PointF, PointF> map = p => new PointF(
                plot.Left + (float)((p.X - x0) / (x1 - x0) * plot.Width),
                plot.Bottom - (float)((Y(p.Y) - y0) / (y1 - y0) * plot.Height));

            foreach (var s in series)
                using (Pen pen = new Pen(s.Cl, 2))
                using (Brush b = new SolidBrush(s.Cl))
                {
                    var pts = s.Points.Select(map).ToArray();
                    // A single point in line mode, and every point in bar mode, becomes a 4 px bar
                    // from the point down to the plot bottom, at least 1 px high.
                    if (view == enumChartView.cvLine && pts.Length > 1) g.DrawLines(pen, pts);
                    else foreach (var p in pts) g.FillRectangle(b, p.X - 2, p.Y, 4, Math.Max(plot.Bottom - p.Y, 1));
                }

            // One X range covers all flag series, hidden ones included, so the strips line up; it
            // is separate from the value range.
            float fx0 = flags.SelectMany(f => f.Points).Select(p => (float)p.Key).DefaultIfEmpty(0).Min();
            float fx1 = flags.SelectMany(f => f.Points).Select(p => (float)p.Key).DefaultIfEmpty(1).Max();
            if (fx1 <= fx0) fx1 = fx0 + 1;
            foreach (var fl in flags.Where(f => f.Visible))
                using (Pen pen = new Pen(fl.cl, Flag_Thickness))
                {
                    float baseY = plot.Bottom - (float)(fl.Position / 100.0 * plot.Height);
                    var pts = fl.Points.Select(p => new PointF(plot.Left + (p.Key - fx0) / (fx1 - fx0) * plot.Width,
                                                              baseY - (p.Value ? Flag_Amplitude : 0))).ToArray();
                    // A flag series with fewer than two points is not drawn.
                    if (pts.Length > 1) g.DrawLines(pen, pts);
                }
        }
    }
}
