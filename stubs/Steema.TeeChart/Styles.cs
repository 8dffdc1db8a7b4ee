// Stand-in for TeeChart's series (not served by any registry): values, colours and labels of
// the points, and the drawing of lines, points, bars and colour grids with System.Drawing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Steema.TeeChart.Drawing;

namespace Steema.TeeChart.Styles
{
    public enum ValueListOrder { None, Ascending, Descending }
    public enum TreatNullsStyle { Skip, DoNotPaint, Ignore }
    public enum PointerStyles { Rectangle, Circle, Triangle, DownTriangle, Cross, DiagCross, Star, Diamond, SmallDot, Nothing }
    public enum ArrowHeadStyles { None, Line, Solid }
    public enum PaletteStyles { Strong, Pale, GrayScale, Inverted, Rainbow }
    public enum MarksStyles { Value, Label, LabelValue, XValue, XY }
    public enum VerticalAxis { Left, Right, Both, Custom }

    public class ValueList
    {
        private readonly List<double> m_values = new List<double>();
        public ValueListOrder Order { get; set; }
        public string DataMember { get; set; }
        public int Count { get { return m_values.Count; } }
        public double this[int index] { get { return m_values[index]; } set { m_values[index] = value; } }
        public double Maximum { get { double m = double.MinValue; foreach (double v in m_values) m = Math.Max(m, v); return m; } }
        public double Minimum { get { double m = double.MaxValue; foreach (double v in m_values) m = Math.Min(m, v); return m; } }
        public double[] Value { get { return m_values.ToArray(); } }
        public double Last { get { return m_values[m_values.Count - 1]; } }
        internal void Add(double v) { m_values.Add(v); }
        internal void RemoveRange(int start, int count) { m_values.RemoveRange(start, count); }
        internal void Clear() { m_values.Clear(); }
    }

    public class SeriesXYPoint
    {
        private readonly Series m_series;
        private readonly int m_index;
        internal SeriesXYPoint(Series series, int index) { m_series = series; m_index = index; }
        public double X { get { return m_series.XValues[m_index]; } set { m_series.XValues[m_index] = value; } }
        public double Y { get { return m_series.YValues[m_index]; } set { m_series.YValues[m_index] = value; } }
    }

    public class StringList : List<string>
    {
    }

    public class Callout
    {
        public Callout() { Brush = new ChartBrush(); Pen = new ChartPen(); }
        public ArrowHeadStyles ArrowHead { get; set; }
        public int ArrowHeadSize { get; set; }
        public ChartBrush Brush { get; private set; }
        public ChartPen Pen { get; private set; }
        public int Distance { get; set; }
        public bool Draw3D { get; set; }
        public int Length { get; set; }
        public PointerStyles Style { get; set; }
        public bool Visible { get; set; }
    }

    public class MarksSymbol
    {
        public MarksSymbol() { Pen = new ChartPen(); Shadow = new Shadow(); }
        public ChartPen Pen { get; private set; }
        public Shadow Shadow { get; private set; }
    }

    /// <summary>The text shown beside each point (its label, else its value).</summary>
    public class SeriesMarks : TextElement
    {
        public SeriesMarks() { Callout = new Callout(); Symbol = new MarksSymbol(); Visible = false; }
        public int ArrowLength { get; set; }
        public Callout Callout { get; private set; }
        public MarksSymbol Symbol { get; private set; }
        public MarksStyles Style { get; set; }
    }

    public class SeriesPointer
    {
        public SeriesPointer() { Brush = new ChartBrush(); Pen = new ChartPen(); HorizSize = 4; VertSize = 4; Visible = true; Gradient = new Gradient(); }
        public ChartBrush Brush { get; private set; }
        public ChartPen Pen { get; private set; }
        public Gradient Gradient { get; private set; }
        public int HorizSize { get; set; }
        public int VertSize { get; set; }
        public PointerStyles Style { get; set; }
        public bool Visible { get; set; }
        public bool InflateMargins { get; set; }
    }

    public class SeriesCollection : IEnumerable
    {
        private readonly Chart m_chart;
        private readonly List<Series> m_list = new List<Series>();

        public SeriesCollection(Chart chart) { m_chart = chart; }
        public int Count { get { return m_list.Count; } }
        public Series this[int index] { get { return m_list[index]; } }

        public Series Add(Series s)
        {
            m_list.Add(s);
            if (m_chart != null && s.Chart == null) s.Chart = m_chart;
            return s;
        }

        public void Remove(Series s) { m_list.Remove(s); }
        public void Clear() { m_list.Clear(); }
        public bool Contains(Series s) { return m_list.Contains(s); }
        public int IndexOf(Series s) { return m_list.IndexOf(s); }
        public IEnumerator GetEnumerator() { return m_list.GetEnumerator(); }
    }

    /// <summary>A series: points (x, y, colour, label, null flag) and how to show them.</summary>
    public class Series
    {
        private readonly List<Color> m_colors = new List<Color>();
        private readonly List<bool> m_nulls = new List<bool>();
        private bool m_visible = true;

        public Series() : this(null) { }

        public Series(Chart chart)
        {
            Chart = chart;
            XValues = new ValueList();
            YValues = new ValueList();
            Labels = new StringList();
            Marks = new SeriesMarks();
            ShowInLegend = true;
            AutoRepaint = true;
            Color = Color.Red;
        }

        public Chart Chart { get; set; }
        public string Title { get; set; }
        public Color Color { get; set; }
        public bool ColorEach { get; set; }
        public bool ShowInLegend { get; set; }
        public bool AutoRepaint { get; set; }
        public bool Active { get { return Visible; } set { Visible = value; } }
        public bool Visible { get { return m_visible; } set { m_visible = value; Repaint(); } }
        public ValueList XValues { get; private set; }
        public ValueList YValues { get; private set; }
        public StringList Labels { get; private set; }
        public SeriesMarks Marks { get; private set; }
        public TreatNullsStyle TreatNulls { get; set; }
        public int Count { get { return YValues.Count; } }
        public object Tag { get; set; }

        public event PaintChartEventHandler BeforeDrawValues;
        public event PaintChartEventHandler AfterDrawValues;

        public VerticalAxis VertAxis { get; set; }
        /// <summary>The vertical axis the series is drawn against, when not a built-in one.</summary>
        public Axis CustomVertAxis { get; set; }
        public Axis GetVertAxis
        {
            get { return CustomVertAxis ?? (VertAxis == VerticalAxis.Right ? Chart.Axes.Right : Chart.Axes.Left); }
        }
        public Axis GetHorizAxis { get { return Chart.Axes.Bottom; } }

        protected void Repaint()
        {
            if (Chart != null && AutoRepaint) Chart.Invalidate();
        }

        public bool IsNull(int index) { return m_nulls[index]; }

        internal double XValue(int index) { return XValues[index]; }

        /// <summary>
        /// Points are appended in call order whatever XValues.Order says, and Order starts as None
        /// here. TeeChart's XValues default to Ascending and keep the points sorted by x.
        /// </summary>
        protected virtual int AddPoint(double x, double y, string text, Color color, bool isNull)
        {
            XValues.Add(x);
            YValues.Add(y);
            Labels.Add(text ?? "");
            m_colors.Add(color);
            m_nulls.Add(isNull);
            Repaint();
            return Count - 1;
        }

        /// <summary>Each value of the array, a null one as a null point.</summary>
        public void Add(Array values)
        {
            foreach (object v in values)
            {
                if (v == null) AddPoint(Count, 0, "", Color.Empty, true);
                else AddPoint(Count, Convert.ToDouble(v), "", Color.Empty, false);
            }
        }

        public int Add(double? y) { return y.HasValue ? Add(y.Value) : AddPoint(Count, 0, "", Color.Empty, true); }

        public void SetNull(int index) { m_nulls[index] = true; Repaint(); }

        public double MaxYValue() { return YValues.Maximum; }

        /// <summary>The point at index; its X and Y write through to the series.</summary>
        public SeriesXYPoint this[int index] { get { return new SeriesXYPoint(this, index); } }

        public int Add(double y) { return AddPoint(Count, y, "", Color.Empty, false); }
        public int Add(double y, Color color) { return AddPoint(Count, y, "", color, false); }
        public int Add(double y, string text) { return AddPoint(Count, y, text, Color.Empty, false); }
        public int Add(double x, double y) { return AddPoint(x, y, "", Color.Empty, false); }
        public int Add(double x, double y, Color color) { return AddPoint(x, y, "", color, false); }
        public int Add(double x, double y, string text) { return AddPoint(x, y, text, Color.Empty, false); }
        public int Add(double x, double y, string text, Color color) { return AddPoint(x, y, text, color, false); }

        /// <summary>A null coordinate adds a null point (a gap).</summary>
        public int Add(double? x, double? y)
        {
            return AddPoint(x ?? Count, y ?? 0, "", Color.Empty, !x.HasValue || !y.HasValue);
        }

        public void Delete(int index) { Delete(index, 1, true); }

        public virtual void Delete(int start, int count, bool removeGap)
        {
            count = Math.Min(count, Count - start);
            if (count <= 0) return;
            // Closing the gap moves the later points back by the x distance the deleted ones spanned.
            double gap = removeGap && start + count < Count ? XValues[start + count] - XValues[start] : 0;
            for (int i = start + count; i < Count; i++) XValues[i] -= gap;
            XValues.RemoveRange(start, count);
            YValues.RemoveRange(start, count);
            Labels.RemoveRange(start, count);
            m_colors.RemoveRange(start, count);
            m_nulls.RemoveRange(start, count);
            Repaint();
        }

        public virtual void Clear()
        {
            XValues.Clear();
            YValues.Clear();
            Labels.Clear();
            m_colors.Clear();
            m_nulls.Clear();
            Repaint();
        }

        public Color ValueColor(int index)
        {
            Color c = m_colors[index];
            return c.IsEmpty || !ColorEach && c != Color.Transparent ? Color : c;
        }

        public int CalcXPos(int index) { return GetHorizAxis.CalcXPosValue(XValues[index]); }
        public int CalcYPos(int index) { return GetVertAxis.CalcYPosValue(YValues[index]); }
        public int CalcXPosValue(double value) { return GetHorizAxis.CalcXPosValue(value); }
        public int CalcYPosValue(double value) { return GetVertAxis.CalcYPosValue(value); }

        internal void Draw(Graphics3D g)
        {
            if (BeforeDrawValues != null) BeforeDrawValues(this, g);
            if (g.Graphics != null && Chart != null) DrawValues(g);
            if (AfterDrawValues != null) AfterDrawValues(this, g);
        }

        protected virtual void DrawValues(Graphics3D g)
        {
        }

        /// <summary>
        /// Marks.Style and Callout are ignored. The text is the point's label, or if that is empty
        /// its y value formatted as 0.##, centred 2 pixels above (x, y). TeeChart picks the text by
        /// Style and draws the callout arrow.
        /// </summary>
        protected void DrawMark(Graphics3D g, int index, int x, int y)
        {
            if (!Marks.Visible) return;
            string text = Labels[index];
            if (string.IsNullOrEmpty(text)) text = YValues[index].ToString("0.##");
            using (Font f = Marks.Font.DrawingFont)
            using (var b = new SolidBrush(Marks.Font.Color))
            {
                SizeF size = g.Graphics.MeasureString(text, f);
                g.Graphics.DrawString(text, f, b, x - size.Width / 2, y - size.Height - 2);
            }
        }

        public override string ToString() { return Title ?? base.ToString(); }
    }

    /// <summary>A line through the points, one pen; null points break it.</summary>
    public class FastLine : Series
    {
        public FastLine() : this(null) { }
        public FastLine(Chart chart) : base(chart) { LinePen = new ChartPen(Color); DrawAllPoints = true; }
        public ChartPen LinePen { get; private set; }
        public bool DrawAllPoints { get; set; }
        public bool IgnoreNulls { get; set; }

        protected override void DrawValues(Graphics3D g)
        {
            using (var pen = new Pen(Color, Math.Max(1, LinePen.Width)) { DashStyle = LinePen.Style })
            {
                Point? last = null;
                for (int i = 0; i < Count; i++)
                {
                    if (IsNull(i) || ValueColor(i) == Color.Transparent) { last = null; continue; }
                    var p = new Point(CalcXPos(i), CalcYPos(i));
                    if (last.HasValue) g.Graphics.DrawLine(pen, last.Value, p);
                    last = p;
                    DrawMark(g, i, p.X, p.Y);
                }
            }
        }
    }

    /// <summary>Points drawn with the pointer's shape.</summary>
    public class Points : Series
    {
        public Points() : this(null) { }
        public Points(Chart chart) : base(chart) { Pointer = new SeriesPointer(); }
        public SeriesPointer Pointer { get; private set; }
        public ChartPen LinePen { get; private set; } = new ChartPen();

        protected void DrawPointer(Graphics3D g, int i, int x, int y)
        {
            // Only Circle gets its own shape. Every other PointerStyles value, Nothing included,
            // fills a rectangle in ValueColor without the pointer's pen, brush or gradient.
            // TeeChart draws each style, and Nothing draws no pointer.
            var r = new Rectangle(x - Pointer.HorizSize, y - Pointer.VertSize, 2 * Pointer.HorizSize, 2 * Pointer.VertSize);
            using (var b = new SolidBrush(ValueColor(i)))
            {
                if (Pointer.Style == PointerStyles.Circle) g.Graphics.FillEllipse(b, r);
                else g.Graphics.FillRectangle(b, r);
            }
        }

        protected override void DrawValues(Graphics3D g)
        {
            if (!Pointer.Visible) return;
            for (int i = 0; i < Count; i++)
            {
                if (IsNull(i)) continue;
                int x = CalcXPos(i), y = CalcYPos(i);
                DrawPointer(g, i, x, y);
                DrawMark(g, i, x, y - Pointer.VertSize);
            }
        }
    }

    /// <summary>A line with pointers at the points.</summary>
    public class Line : Points
    {
        public Line() : this(null) { }
        public Line(Chart chart) : base(chart) { LinePen.Color = Color; Pointer.Visible = false; Brush = new ChartBrush(); }
        public ChartBrush Brush { get; private set; }
        public Gradient Gradient { get { return Brush.Gradient; } }
        /// <summary>Steps: level to the next point's x, then up or down to it.</summary>
        public bool Stairs { get; set; }

        protected override void DrawValues(Graphics3D g)
        {
            using (var pen = new Pen(Color, Math.Max(1, LinePen.Width)) { DashStyle = LinePen.Style })
            {
                Point? last = null;
                for (int i = 0; i < Count; i++)
                {
                    if (IsNull(i)) { last = null; continue; }
                    var p = new Point(CalcXPos(i), CalcYPos(i));
                    if (last.HasValue && Stairs) g.Graphics.DrawLines(pen, new[] { last.Value, new Point(p.X, last.Value.Y), p });
                    else if (last.HasValue) g.Graphics.DrawLine(pen, last.Value, p);
                    last = p;
                }
            }
            base.DrawValues(g);
        }
    }

    /// <summary>Bars at an angle (x, degrees) and a radius (y) around the chart's centre.</summary>
    public class PolarBar : Points
    {
        public PolarBar() : this(null) { }
        public PolarBar(Chart chart) : base(chart) { Pen = new ChartPen(); Brush = new ChartBrush(); }
        public ChartPen Pen { get; private set; }
        public ChartBrush Brush { get; private set; }
        public bool Circled { get; set; }

        protected override void DrawValues(Graphics3D g)
        {
            Rectangle r = Chart.ChartRect;
            double radius = Math.Min(r.Width, r.Height) / 2.0, max = Math.Max(YValues.Maximum, 1e-12);
            var centre = new Point(r.Left + r.Width / 2, r.Top + r.Height / 2);
            using (Pen p = Pen.CreatePen())
                for (int i = 0; i < Count; i++)
                {
                    if (IsNull(i)) continue;
                    double a = XValues[i] * Math.PI / 180, len = radius * YValues[i] / max;
                    var end = new Point(centre.X + (int)(len * Math.Cos(a)), centre.Y - (int)(len * Math.Sin(a)));
                    if (Pen.Visible) g.Graphics.DrawLine(p, centre, end);
                    DrawPointer(g, i, end.X, end.Y);
                }
        }
    }

    /// <summary>Vertical bars from zero to each value, labelled on the bottom axis.</summary>
    public class Bar : Series
    {
        public Bar() : this(null) { }
        public Bar(Chart chart) : base(chart) { Pen = new ChartPen(); Brush = new ChartBrush(); BarWidthPercent = 70; }
        public ChartPen Pen { get; private set; }
        public ChartBrush Brush { get; private set; }
        public int BarWidthPercent { get; set; }

        protected override void DrawValues(Graphics3D g)
        {
            if (Count == 0) return;
            int slot = Math.Max(2, Chart.ChartRect.Width / Math.Max(1, Count + 1));
            int width = Math.Max(1, slot * BarWidthPercent / 100);
            int zero = CalcYPosValue(Math.Max(0, Chart.Axes.Left.Minimum));
            for (int i = 0; i < Count; i++)
            {
                int x = CalcXPos(i), y = CalcYPos(i);
                var r = Rectangle.FromLTRB(x - width / 2, Math.Min(y, zero), x + width / 2, Math.Max(y, zero));
                using (var b = new SolidBrush(ValueColor(i))) g.Graphics.FillRectangle(b, r);
                if (Pen.Visible) using (Pen p = Pen.CreatePen()) g.Graphics.DrawRectangle(p, r);
                DrawMark(g, i, x, r.Top);
            }
        }
    }

    /// <summary>A grid of cells at (x, z), each coloured by its y value on the palette's range.</summary>
    public class ColorGrid : Series
    {
        public ColorGrid() : this(null) { }
        public ColorGrid(Chart chart) : base(chart)
        {
            ZValues = new ValueList();
            Pen = new ChartPen();
            StartColor = Color.White;
            EndColor = Color.Red;
        }

        public ValueList ZValues { get; private set; }
        public ChartPen Pen { get; private set; }
        public ChartBrush Brush { get; private set; } = new ChartBrush();
        public int NumXValues { get; set; }
        public int NumZValues { get; set; }
        public int XStep { get; set; }
        public int ZStep { get; set; }
        public int TimesZOrder { get; set; }
        private readonly List<KeyValuePair<double, Color>> m_palette = new List<KeyValuePair<double, Color>>();

        public void ClearPalette() { m_palette.Clear(); }

        /// <summary>Values from upTo (to the next entry) take the colour.</summary>
        public void AddPalette(double upTo, Color color) { m_palette.Add(new KeyValuePair<double, Color>(upTo, color)); }

        private Rectangle CellRect(int i)
        {
            int x0 = Chart.Axes.Bottom.CalcXPosValue(XValues[i] - 0.5), x1 = Chart.Axes.Bottom.CalcXPosValue(XValues[i] + 0.5);
            int y0 = Chart.Axes.Left.CalcYPosValue(ZValues[i] - 0.5), y1 = Chart.Axes.Left.CalcYPosValue(ZValues[i] + 0.5);
            return Rectangle.FromLTRB(Math.Min(x0, x1), Math.Min(y0, y1), Math.Max(x0, x1), Math.Max(y0, y1));
        }

        public Rectangle CellBounds(int index) { return CellRect(index); }

        /// <summary>The index of the cell at the point, -1 for none.</summary>
        public int Clicked(Point p)
        {
            for (int i = 0; i < Count; i++)
                if (CellRect(i).Contains(p)) return i;
            return -1;
        }
        public PaletteStyles PaletteStyle { get; set; }
        public bool UsePalette { get; set; }
        public bool UseColorRange { get; set; }
        public Color StartColor { get; set; }
        public Color MidColor { get; set; }
        public Color EndColor { get; set; }
        public bool UsePaletteMin { get; set; }
        public double PaletteMin { get; set; }
        public double PaletteStep { get; set; }
        public bool CenteredPoints { get; set; }
        public bool IrregularGrid { get; set; }

        /// <summary>The y value of the cell at (x, z); -1 when there is none.</summary>
        public double this[int x, int z]
        {
            get
            {
                for (int i = 0; i < Count; i++)
                    if ((int)XValues[i] == x && (int)ZValues[i] == z) return IsNull(i) ? -1 : YValues[i];
                return -1;
            }
        }

        public int Add(double x, double? y, double z)
        {
            ZValues.Add(z);
            return AddPoint(x, y ?? 0, "", Color.Empty, !y.HasValue);
        }

        public override void Delete(int start, int count, bool removeGap)
        {
            count = Math.Min(count, Count - start);
            if (count > 0) ZValues.RemoveRange(start, count);
            base.Delete(start, count, removeGap);
        }

        public override void Clear()
        {
            ZValues.Clear();
            base.Clear();
        }

        /// <summary>
        /// UsePalette, UseColorRange, PaletteStyle and MidColor are not read here. Each cell first
        /// takes a blend from StartColor to EndColor, then the last palette entry whose bound its
        /// value reaches replaces that blend, regardless of UsePalette. TeeChart uses those flags
        /// to choose between the palette and the colour range.
        /// </summary>
        protected override void DrawValues(Graphics3D g)
        {
            if (Count == 0) return;
            double min = double.MaxValue, max = double.MinValue;
            for (int i = 0; i < Count; i++)
                if (!IsNull(i)) { min = Math.Min(min, YValues[i]); max = Math.Max(max, YValues[i]); }
            if (UsePaletteMin) min = PaletteMin;
            for (int i = 0; i < Count; i++)
            {
                if (IsNull(i)) continue;
                int x0 = Chart.Axes.Bottom.CalcXPosValue(XValues[i] - 0.5), x1 = Chart.Axes.Bottom.CalcXPosValue(XValues[i] + 0.5);
                int y0 = Chart.Axes.Left.CalcYPosValue(ZValues[i] - 0.5), y1 = Chart.Axes.Left.CalcYPosValue(ZValues[i] + 0.5);
                double f = max > min ? (YValues[i] - min) / (max - min) : 0;
                f = Math.Max(0, Math.Min(1, f));
                Color c = Color.FromArgb((int)(StartColor.R + f * (EndColor.R - StartColor.R)),
                    (int)(StartColor.G + f * (EndColor.G - StartColor.G)), (int)(StartColor.B + f * (EndColor.B - StartColor.B)));
                foreach (var entry in m_palette)
                    if (YValues[i] >= entry.Key) c = entry.Value;
                var r = Rectangle.FromLTRB(Math.Min(x0, x1), Math.Min(y0, y1), Math.Max(x0, x1), Math.Max(y0, y1));
                using (var b = new SolidBrush(c)) g.Graphics.FillRectangle(b, r);
                DrawMark(g, i, r.Left + r.Width / 2, r.Top + r.Height / 2 + 6);
            }
        }
    }
}
