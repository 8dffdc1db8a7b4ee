// Stand-in for the TeeChart chart (not served by any registry): the chart model (axes, legend,
// panel, walls, series, tools) and the WinForms control TChart that draws it with System.Drawing,
// with the members the tuners call.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;
using Steema.TeeChart.Tools;

namespace Steema.TeeChart
{
    /// <summary>
    /// Draws a chart model with System.Drawing. Chart holds the series, axes, legend, panel, walls
    /// and tools, and TChart is a WinForms control that owns one Chart and calls its Draw from
    /// OnPaint. Draw builds the axes rectangle from the panel margins, the header and a right-hand
    /// legend, then lets GetAxesChartRect change it and fits automatic axes to the visible series.
    /// It then paints the back wall, the axes, the series clipped to that rectangle, the active
    /// tools and the legend, raising BeforeDrawAxes, BeforeDrawSeries and AfterDraw on the way.
    /// Axis converts between values and pixels using the Rect set by the last Draw, and Exports and
    /// TChart.Draw paint into an off-screen bitmap.
    /// </summary>
    public enum PositionUnits { Pixels, Percent }
    public enum PanelMarginUnits { Percent, Pixels }
    public enum LegendStyles { Auto, Series, Values, LastValues, Palette }
    public enum AxisLabelAlign { Default, Opposite }
    public enum ScrollModes { None, Horizontal, Vertical, Both }
    public enum ZoomDirections { None, Horizontal, Vertical, Both }
    public enum LegendAlignments { Left, Right, Top, Bottom }
    public enum LegendSymbolSize { Percent, Pixels }
    public enum LegendTextStyles { Plain, LeftValue, RightValue, LeftPercent, RightPercent, XValue, Value, Percent, XAndValue, XAndPercent }
    public enum AxisLabelStyle { Auto, None, Value, Mark, Text, PointValue }

    public delegate void PaintChartEventHandler(object sender, Graphics3D g);
    public delegate void GetAxesChartRectEventHandler(object sender, GetAxesChartRectEventArgs e);

    public class GetAxesChartRectEventArgs : EventArgs
    {
        public GetAxesChartRectEventArgs(Rectangle rect) { AxesChartRect = rect; }
        public Rectangle AxesChartRect { get; set; }
    }

    public class TextElement
    {
        public TextElement() { Font = new ChartFont(); Pen = new ChartPen(); Brush = new ChartBrush(); Shadow = new Shadow(); Visible = true; }
        public bool Visible { get; set; }
        public string Text { get; set; }
        public string Caption { get { return Text; } set { Text = value; } }
        public string[] Lines { get { return new[] { Text ?? "" }; } set { Text = value == null ? "" : string.Join(Environment.NewLine, value); } }
        public ChartFont Font { get; private set; }
        public ChartPen Pen { get; private set; }
        public ChartBrush Brush { get; private set; }
        public Shadow Shadow { get; private set; }
        public bool Transparent { get; set; }
        public int Angle { get; set; }
    }

    /// <summary>Custom labels of an axis: text at a value.</summary>
    public class AxisLabelsItems : List<KeyValuePair<double, string>>
    {
        public void Add(double value, string text) { Add(new KeyValuePair<double, string>(value, text)); }
        /// <summary>A label showing the value itself.</summary>
        public void Add(double value) { Add(value, value.ToString("0.###")); }
    }

    public class AxisLabels : TextElement
    {
        public AxisLabels() { Items = new AxisLabelsItems(); }
        public AxisLabelsItems Items { get; private set; }
        public int CustomSize { get; set; }
        public int Separation { get; set; }
        public AxisLabelAlign Align { get; set; }
        public string ValueFormat { get; set; }
        public AxisLabelStyle Style { get; set; }
        public bool OnAxis { get; set; }
        public bool MultiLine { get; set; }
    }

    public class Axis
    {
        private double m_minimum, m_maximum;
        internal Rectangle Rect;

        /// <summary>A custom axis (vertical unless told otherwise), added to a chart's Axes.Custom.</summary>
        public Axis(System.ComponentModel.IContainer container) : this(false, false) { }

        internal Axis(bool horizontal, bool otherSide)
        {
            Horizontal = horizontal;
            OtherSide = otherSide;
            Visible = true;
            Automatic = true;
            AutomaticMaximum = true;
            AutomaticMinimum = true;
            Grid = new ChartPen(Color.Gray);
            MinorGrid = new ChartPen(Color.LightGray) { Visible = false };
            AxisPen = new ChartPen(Color.Black);
            MinorTicks = new ChartPen(Color.Black);
            Ticks = new ChartPen(Color.Black);
            Labels = new AxisLabels();
            Title = new TextElement();
            m_maximum = 1;
            EndPosition = 100;
        }

        public bool Horizontal { get; set; }
        public bool OtherSide { get; set; }
        /// <summary>Values placed on a base-10 logarithmic scale (values above 0 only).</summary>
        public bool Logarithmic { get; set; }
        public int MinorTickCount { get; set; }
        /// <summary>Where the axis starts and ends along the chart, in percent of its length.</summary>
        public double StartPosition { get; set; }
        public double EndPosition { get; set; }
        public double RelativePosition { get; set; }
        public bool MinimumRound { get; set; }

        public bool Visible { get; set; }
        /// <summary>Both ends follow the data: setting it sets AutomaticMaximum and AutomaticMinimum too.</summary>
        public bool Automatic { get { return m_automatic; } set { m_automatic = value; AutomaticMaximum = value; AutomaticMinimum = value; } }
        private bool m_automatic;
        public bool AutomaticMaximum { get; set; }
        public bool AutomaticMinimum { get; set; }
        public double Minimum { get { return m_minimum; } set { m_minimum = value; } }
        public double Maximum { get { return m_maximum; } set { m_maximum = value; } }
        public int MinimumOffset { get; set; }
        public int MaximumOffset { get; set; }
        public double Increment { get; set; }
        public PositionUnits PositionUnits { get; set; }
        public ChartPen Grid { get; private set; }
        public ChartPen MinorGrid { get; private set; }
        public ChartPen AxisPen { get; private set; }
        public ChartPen MinorTicks { get; private set; }
        public ChartPen Ticks { get; private set; }
        public AxisLabels Labels { get; private set; }
        public TextElement Title { get; private set; }
        public bool Inverted { get; set; }

        public Rectangle AxisRect() { return Rect; }

        /// <summary>Start and end pixel of the axis on screen.</summary>
        public int IStartPos { get { return Horizontal ? Rect.Left : Rect.Top; } }
        public int IEndPos { get { return Horizontal ? Rect.Right : Rect.Bottom; } }

        public void SetMinMax(double min, double max)
        {
            m_minimum = min;
            m_maximum = max;
            Automatic = false;
        }

        internal void Range(out double min, out double max)
        {
            min = m_minimum;
            max = m_maximum;
            if (max <= min) max = min + 1;
            if (Logarithmic)
            {
                min = Math.Log10(Math.Max(min, 1e-12));
                max = Math.Log10(Math.Max(max, min + 1e-12));
                if (max <= min) max = min + 1;
            }
        }

        private double Scaled(double value)
        {
            return Logarithmic ? Math.Log10(Math.Max(value, 1e-12)) : value;
        }

        private double Unscaled(double value)
        {
            return Logarithmic ? Math.Pow(10, value) : value;
        }

        public int CalcPosValue(double value)
        {
            return Horizontal ? CalcXPosValue(value) : CalcYPosValue(value);
        }

        public int CalcXPosValue(double value)
        {
            double min, max;
            Range(out min, out max);
            int left = Rect.Left + MinimumOffset, right = Rect.Right - MaximumOffset;
            double f = (Scaled(value) - min) / (max - min);
            if (Inverted) f = 1 - f;
            return (int)Math.Round(left + f * (right - left));
        }

        public int CalcYPosValue(double value)
        {
            double min, max;
            Range(out min, out max);
            int top = Rect.Top + MaximumOffset, bottom = Rect.Bottom - MinimumOffset;
            double f = (Scaled(value) - min) / (max - min);
            if (Inverted) f = 1 - f;
            return (int)Math.Round(bottom - f * (bottom - top));
        }

        public double CalcPosPoint(int pos)
        {
            double min, max;
            Range(out min, out max);
            if (Horizontal)
            {
                int left = Rect.Left + MinimumOffset, right = Rect.Right - MaximumOffset;
                return Unscaled(min + (pos - left) * (max - min) / Math.Max(1, right - left));
            }
            int top = Rect.Top + MaximumOffset, bottom = Rect.Bottom - MinimumOffset;
            return Unscaled(min + (bottom - pos) * (max - min) / Math.Max(1, bottom - top));
        }
    }

    public class Axes
    {
        internal Axes()
        {
            Left = new Axis(false, false);
            Right = new Axis(false, true);
            Bottom = new Axis(true, false);
            Top = new Axis(true, true);
            Depth = new Axis(true, false) { Visible = false };
            DepthTop = new Axis(true, true) { Visible = false };
            Custom = new List<Axis>();
            Visible = true;
        }
        public Axis Depth { get; private set; }
        public Axis DepthTop { get; private set; }
        /// <summary>Axes added beside the built-in ones; Axes[6] is the first of them.</summary>
        public List<Axis> Custom { get; private set; }
        public bool DrawBehind { get; set; }
        public int Count { get { return 6 + Custom.Count; } }
        /// <summary>Left, Top, Right, Bottom, Depth, DepthTop, then the custom axes.</summary>
        public Axis this[int index]
        {
            get
            {
                Axis[] builtIn = { Left, Top, Right, Bottom, Depth, DepthTop };
                return index < 6 ? builtIn[index] : Custom[index - 6];
            }
        }
        internal IEnumerable<Axis> Vertical()
        {
            for (int i = 0; i < Count; i++)
                if (!this[i].Horizontal && this[i] != Right) yield return this[i];
        }
        public Axis Left { get; private set; }
        public Axis Right { get; private set; }
        public Axis Bottom { get; private set; }
        public Axis Top { get; private set; }
        public bool Visible { get; set; }
    }

    public class LegendItems
    {
        private readonly Chart m_chart;
        internal LegendItems(Chart chart) { m_chart = chart; }
        public int Count { get { return m_chart.LegendSeries().Count; } }
    }

    public class Legend : TextElement
    {
        private readonly Chart m_chart;
        internal Rectangle Rect;

        internal Legend(Chart chart)
        {
            m_chart = chart;
            Items = new LegendItems(chart);
            MaxNumRows = 10;
            Symbol = new LegendSymbol();
        }
        /// <summary>
        /// Draw ignores this and always lists the visible series; TeeChart in Auto style with a
        /// single series lists that series' points instead.
        /// </summary>
        public LegendStyles LegendStyle { get; set; }
        public int Top { get; set; }
        /// <summary>
        /// The setter ignores its value, and Left reads the left edge from the last Draw; in
        /// TeeChart, setting Left moves a legend that has CustomPosition set.
        /// </summary>
        public int Left { get { return Rect.Left; } set { } }
        public int TopLeftPos { get; set; }
        public int FirstValue { get; set; }
        public int MaxNumRows { get; set; }
        public LegendItems Items { get; private set; }
        /// <summary>
        /// Stored only: DrawLegend draws no check boxes, unlike TeeChart, which shows one beside
        /// each series when this is set.
        /// </summary>
        public bool CheckBoxes { get; set; }
        public bool CustomPosition { get; set; }
        public ChartPen DividingLines { get; private set; } = new ChartPen { Visible = false };
        public LegendSymbol Symbol { get; private set; }
        /// <summary>
        /// Draw ignores this and always puts the legend at the right of the axes area, while
        /// TeeChart places it on the side this names.
        /// </summary>
        public LegendAlignments Alignment { get; set; }
        public int VertMargin { get; set; }
        public LegendTextStyles TextStyle { get; set; }
        public int Width { get { return Rect.Width; } }
        public int Height { get { return Rect.Height; } }
        public void Invalidate() { m_chart.Invalidate(); }
    }

    public class LegendSymbol
    {
        public int Width { get; set; }
        public bool Visible { get; set; }
        public LegendSymbolSize WidthUnits { get; set; }
    }

    public class Bevel
    {
        public BevelStyles Outer { get; set; }
        public BevelStyles Inner { get; set; }
        public int Width { get; set; }
    }

    public class ChartPanel
    {
        /// <summary>
        /// Draw uses only the brush colour, Transparent and the margins; the bevel, gradient and
        /// pen are never painted, unlike TeeChart.
        /// </summary>
        public ChartPanel() { Bevel = new Bevel(); Brush = new ChartBrush(Color.White); Pen = new ChartPen(); Gradient = new Gradient(); }
        public Bevel Bevel { get; private set; }
        public ChartBrush Brush { get; private set; }
        public ChartPen Pen { get; private set; }
        public Gradient Gradient { get; private set; }
        public Color Color { get { return Brush.Color; } set { Brush.Color = value; } }
        public double MarginBottom { get; set; }
        public double MarginLeft { get; set; }
        public double MarginRight { get; set; }
        public double MarginTop { get; set; }
        public PanelMarginUnits MarginUnits { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public bool Transparent { get; set; }
    }

    public class Wall
    {
        public Wall() { Brush = new ChartBrush(Color.White); Pen = new ChartPen(Color.Black); Visible = true; }
        public ChartBrush Brush { get; private set; }
        public ChartPen Pen { get; private set; }
        public Gradient Gradient { get { return Brush.Gradient; } }
        public Color Color { get { return Brush.Color; } set { Brush.Color = value; } }
        public bool Visible { get; set; }
        public bool Transparent { get; set; }
    }

    public class Walls
    {
        public Walls() { Back = new Wall(); Left = new Wall(); Bottom = new Wall(); Right = new Wall(); Visible = true; }
        public Wall Back { get; private set; }
        public Wall Left { get; private set; }
        public Wall Bottom { get; private set; }
        public Wall Right { get; private set; }
        public bool Visible { get; set; }
    }

    /// <summary>
    /// Draw reads none of these settings and always paints a flat chart, whereas TeeChart draws a
    /// 3D view when View3D is true.
    /// </summary>
    public class Aspect
    {
        public bool View3D { get; set; }
        public double ZOffset { get; set; }
        public int Chart3DPercent { get; set; }
        public int Zoom { get; set; }
        public double ZoomFloat { get; set; }
        public bool ClipPoints { get; set; }
        public SmoothingMode SmoothingMode { get; set; }
        public System.Drawing.Text.TextRenderingHint TextSmooth { get; set; }
        public int Elevation { get; set; }
        public double ElevationFloat { get; set; }
        public bool Orthogonal { get; set; }
        public int Perspective { get; set; }
        public int Rotation { get; set; }
        public double RotationFloat { get; set; }
    }

    public class Zoom
    {
        public bool Allow { get; set; }
        public ZoomDirections Direction { get; set; }
        public bool Zoomed { get; set; }
        /// <summary>
        /// Only clears Zoomed: the axis ranges stay as they are and no UndoneZoom event is raised,
        /// whereas TeeChart's Undo restores the axes to their unzoomed range.
        /// </summary>
        public void Undo() { Zoomed = false; }
    }

    public class Scroll
    {
        public ScrollModes Allow { get; set; }
    }

    /// <summary>One image format of the export: a size and a writer.</summary>
    public class ImageExportFormat
    {
        private readonly Chart m_chart;
        private readonly ImageFormat m_format;
        internal ImageExportFormat(Chart chart, ImageFormat format) { m_chart = chart; m_format = format; Width = 640; Height = 480; }
        public int Width { get; set; }
        public int Height { get; set; }

        public void Save(string fileName)
        {
            using (Bitmap bmp = m_chart.Bitmap(Width, Height)) bmp.Save(fileName, m_format);
        }

        public void Save(Stream stream)
        {
            using (Bitmap bmp = m_chart.Bitmap(Width, Height)) bmp.Save(stream, m_format);
        }

        public void CopyToClipboard()
        {
            using (Bitmap bmp = m_chart.Bitmap(Width, Height)) Clipboard.SetImage(bmp);
        }
    }

    public class ImageExport
    {
        internal ImageExport(Chart chart)
        {
            PNG = new ImageExportFormat(chart, ImageFormat.Png);
            JPEG = new ImageExportFormat(chart, ImageFormat.Jpeg);
            GIF = new ImageExportFormat(chart, ImageFormat.Gif);
            Bitmap = new ImageExportFormat(chart, ImageFormat.Bmp);
        }
        public ImageExportFormat PNG { get; private set; }
        public ImageExportFormat JPEG { get; private set; }
        public ImageExportFormat GIF { get; private set; }
        public ImageExportFormat Bitmap { get; private set; }
    }

    public class Exports
    {
        internal Exports(Chart chart) { Image = new ImageExport(chart); }
        public ImageExport Image { get; private set; }
    }

    /// <summary>What chart elements share: the chart they belong to.</summary>
    public class TeeBase
    {
        internal Chart chart;
        public Chart Chart { get { return chart; } }
    }

    /// <summary>The chart model; TChart shows it. Draw paints it into a rectangle.</summary>
    public class Chart : TeeBase
    {
        internal TChart Parent;

        public Chart()
        {
            Series = new SeriesCollection(this);
            Axes = new Axes();
            Legend = new Legend(this);
            Header = new TextElement();
            // Draw never paints the footer, even when it is made visible, unlike TeeChart.
            Footer = new TextElement { Visible = false };
            Panel = new ChartPanel();
            Walls = new Walls();
            Aspect = new Aspect();
            Tools = new ToolsCollection(this);
            Graphics3D = new Graphics3D(this);
            Export = new Exports(this);
            Zoom = new Zoom();
            Panning = new Scroll();
            AutoRepaint = true;
            chart = this;
        }

        public SeriesCollection Series { get; private set; }
        public Axes Axes { get; private set; }
        public Legend Legend { get; private set; }
        public TextElement Header { get; private set; }
        public TextElement Footer { get; private set; }
        public ChartPanel Panel { get; private set; }
        public Walls Walls { get; private set; }
        public Aspect Aspect { get; private set; }
        public ToolsCollection Tools { get; private set; }
        public Graphics3D Graphics3D { get; private set; }
        public Exports Export { get; private set; }
        public Zoom Zoom { get; private set; }
        public Scroll Panning { get; private set; }
        public bool AutoRepaint { get; set; }
        public Rectangle ChartRect { get; private set; }

        public event PaintChartEventHandler BeforeDrawAxes;
        public event PaintChartEventHandler BeforeDrawSeries;
        public event PaintChartEventHandler AfterDraw;
        public event GetAxesChartRectEventHandler GetAxesChartRect;

        public void Invalidate()
        {
            if (Parent != null && AutoRepaint) Parent.Invalidate();
        }

        /// <summary>Who raises the chart's events: the TChart showing it, else the chart itself.</summary>
        private object Sender { get { return (object)Parent ?? this; } }

        internal List<Series> LegendSeries()
        {
            var list = new List<Series>();
            foreach (Series s in Series)
                if (s.Visible && s.ShowInLegend) list.Add(s);
            return list;
        }

        public Bitmap Bitmap(int width, int height)
        {
            var bmp = new Bitmap(Math.Max(1, width), Math.Max(1, height));
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                Draw(g, new Rectangle(0, 0, bmp.Width, bmp.Height));
            }
            return bmp;
        }

        private static int Margin(double margin, int size) { return (int)(margin * size / 100.0); }

        /// <summary>Paints panel, walls, grid, axes, series, tools and legend.</summary>
        public void Draw(Graphics g, Rectangle bounds)
        {
            Graphics3D.SetGraphics(g);
            if (!Panel.Transparent && Panel.Brush.Color.A > 0)
                using (var b = new SolidBrush(Panel.Brush.Color)) g.FillRectangle(b, bounds);

            // Fixed pixel offsets are used here (40 left, 4 right, 24 bottom, and 20 or 4 at the
            // top), not the label and title sizes that TeeChart measures to fit its axes.
            var rect = Rectangle.FromLTRB(bounds.Left + Margin(Panel.MarginLeft, bounds.Width) + 40,
                bounds.Top + Margin(Panel.MarginTop, bounds.Height) + (Header.Visible && !string.IsNullOrEmpty(Header.Text) ? 20 : 4),
                bounds.Right - Margin(Panel.MarginRight, bounds.Width) - 4,
                bounds.Bottom - Margin(Panel.MarginBottom, bounds.Height) - 24);
            List<Series> legend = LegendSeries();
            if (Legend.Visible && legend.Count > 0)
            {
                int width = 0;
                using (Font f = Legend.Font.DrawingFont)
                    foreach (Series s in legend) width = Math.Max(width, (int)g.MeasureString(s.Title ?? "", f).Width + 24);
                Legend.Rect = new Rectangle(rect.Right - width, rect.Top + Legend.Top, width, 0);
                rect.Width -= width + 4;
            }
            if (rect.Width < 1 || rect.Height < 1) { Graphics3D.SetGraphics(null); return; }
            if (GetAxesChartRect != null)
            {
                var e = new GetAxesChartRectEventArgs(rect);
                GetAxesChartRect(Sender, e);
                rect = e.AxesChartRect;
            }
            ChartRect = rect;
            foreach (Axis a in new[] { Axes.Left, Axes.Right, Axes.Bottom, Axes.Top }) a.Rect = rect;
            foreach (Axis a in Axes.Vertical())
                a.Rect = Rectangle.FromLTRB(rect.Left, rect.Top + (int)(a.StartPosition * rect.Height / 100),
                    rect.Right, rect.Top + (int)(a.EndPosition * rect.Height / 100));
            AdjustAutomaticAxes();

            if (Header.Visible && !string.IsNullOrEmpty(Header.Text))
                using (Font f = Header.Font.DrawingFont) g.DrawString(Header.Text, f, Brushes.Black, rect.Left, bounds.Top + 2);
            if (Walls.Visible && Walls.Back.Visible && !Walls.Back.Transparent)
                using (var b = new SolidBrush(Walls.Back.Brush.Color)) g.FillRectangle(b, rect);
            if (BeforeDrawAxes != null) BeforeDrawAxes(Sender, Graphics3D);
            // Only the vertical axes other than Right, plus the bottom axis, are drawn, with no
            // ticks, minor ticks or minor grid; TeeChart also draws the Top and Right axes when
            // series use them.
            if (Axes.Visible)
            {
                foreach (Axis a in Axes.Vertical()) DrawAxis(g, a);
                DrawAxis(g, Axes.Bottom);
            }
            if (Walls.Back.Pen.Visible)
                using (Pen p = Walls.Back.Pen.CreatePen()) g.DrawRectangle(p, rect);
            if (BeforeDrawSeries != null) BeforeDrawSeries(Sender, Graphics3D);
            Region clip = g.Clip;
            g.SetClip(rect);
            foreach (Series s in Series)
                if (s.Visible) s.Draw(Graphics3D);
            g.Clip = clip;
            foreach (Tool t in Tools)
                if (t.Active) t.Draw(Graphics3D);
            if (Legend.Visible && legend.Count > 0) DrawLegend(g, legend);
            if (AfterDraw != null) AfterDraw(Sender, Graphics3D);
            Graphics3D.SetGraphics(null);
        }

        private void AdjustAutomaticAxes()
        {
            var axes = new List<Axis>(Axes.Vertical());
            axes.Add(Axes.Bottom);
            foreach (Axis axis in axes)
            {
                if (!axis.Automatic) continue;
                double min = double.MaxValue, max = double.MinValue;
                foreach (Series s in Series)
                {
                    if (!s.Visible || (axis.Horizontal ? s.GetHorizAxis : s.GetVertAxis) != axis) continue;
                    ValueList values = axis.Horizontal ? s.XValues : s.YValues;
                    for (int i = 0; i < s.Count; i++)
                    {
                        double v = axis.Horizontal ? s.XValue(i) : values[i];
                        if (s.IsNull(i) || (axis.Logarithmic && v <= 0)) continue;
                        min = Math.Min(min, v);
                        max = Math.Max(max, v);
                    }
                }
                if (min > max) continue;
                if (axis.AutomaticMinimum) axis.Minimum = min;
                if (axis.AutomaticMaximum) axis.Maximum = max == min ? min + 1 : max;
            }
        }

        private static double Step(double range, int pixels)
        {
            int count = Math.Max(1, pixels / 40);
            double raw = range / count;
            double mag = Math.Pow(10, Math.Floor(Math.Log10(raw)));
            foreach (double m in new[] { 1.0, 2.0, 5.0, 10.0 })
                if (m * mag >= raw) return m * mag;
            return 10 * mag;
        }

        private void DrawAxis(Graphics g, Axis axis)
        {
            if (!axis.Visible) return;
            double min, max;
            axis.Range(out min, out max);
            int pixels = axis.Horizontal ? ChartRect.Width : axis.Rect.Height;
            Rectangle area = axis.Horizontal ? ChartRect : axis.Rect;
            double step = axis.Increment > 0 ? Math.Max(axis.Increment, Step(max - min, pixels)) : Step(max - min, pixels);
            using (Font f = axis.Labels.Font.DrawingFont)
            using (Pen grid = axis.Grid.CreatePen())
            {
                if (axis.Labels.Items.Count > 0)
                {
                    foreach (var item in axis.Labels.Items)
                    {
                        if (!axis.Labels.Visible) break;
                        if (axis.Horizontal)
                        {
                            int x = axis.CalcXPosValue(item.Key);
                            if (axis.Grid.Visible) g.DrawLine(grid, x, ChartRect.Top, x, ChartRect.Bottom);
                            g.DrawString(item.Value, f, Brushes.Black, x - g.MeasureString(item.Value, f).Width / 2, ChartRect.Bottom + 2);
                        }
                        else g.DrawString(item.Value, f, Brushes.Black, ChartRect.Left - g.MeasureString(item.Value, f).Width - 2, axis.CalcYPosValue(item.Key));
                    }
                    DrawTitle(g, axis, f, area);
                    return;
                }
                if (axis.Logarithmic) step = 1;
                for (double v = Math.Ceiling(min / step) * step; v <= max + step / 1000 && (max - min) / step < 1000; v += step)
                {
                    string text = (axis.Logarithmic ? Math.Pow(10, v) : v).ToString(axis.Labels.ValueFormat ?? "0.##");
                    if (axis.Horizontal)
                    {
                        int x = axis.CalcXPosValue(axis.Logarithmic ? Math.Pow(10, v) : v);
                        if (axis.Grid.Visible) g.DrawLine(grid, x, ChartRect.Top, x, ChartRect.Bottom);
                        if (axis.Labels.Visible) g.DrawString(text, f, Brushes.Black, x - g.MeasureString(text, f).Width / 2, ChartRect.Bottom + 2);
                    }
                    else
                    {
                        int y = axis.CalcYPosValue(v);
                        if (axis.Grid.Visible) g.DrawLine(grid, ChartRect.Left, y, ChartRect.Right, y);
                        if (axis.Labels.Visible) g.DrawString(text, f, Brushes.Black, ChartRect.Left - g.MeasureString(text, f).Width - 2, y - f.Height / 2);
                    }
                }
                if (!axis.Horizontal && axis != Axes.Left)
                    using (Pen p = axis.AxisPen.CreatePen()) g.DrawLine(p, ChartRect.Left, area.Top, ChartRect.Left, area.Bottom);
                DrawTitle(g, axis, f, area);
            }
        }

        private void DrawTitle(Graphics g, Axis axis, Font f, Rectangle area)
        {
            if (string.IsNullOrEmpty(axis.Title.Text)) return;
            if (axis.Horizontal)
                g.DrawString(axis.Title.Text, f, Brushes.Black, ChartRect.Left + ChartRect.Width / 2, ChartRect.Bottom + 2 + f.Height);
            else
                g.DrawString(axis.Title.Text, f, Brushes.Black, area.Left + 2, area.Top + 2);
        }

        private void DrawLegend(Graphics g, List<Series> items)
        {
            using (Font f = Legend.Font.DrawingFont)
            {
                int y = Legend.Rect.Top;
                int first = Math.Max(0, Math.Min(Legend.FirstValue, items.Count - 1));
                for (int i = first; i < items.Count && i - first < Legend.MaxNumRows; i++)
                {
                    using (var b = new SolidBrush(items[i].Color)) g.FillRectangle(b, Legend.Rect.Left, y + 3, 14, f.Height - 6);
                    g.DrawString(items[i].Title ?? "", f, Brushes.Black, Legend.Rect.Left + 18, y);
                    y += f.Height + 2;
                }
                Legend.Rect.Height = y - Legend.Rect.Top;
            }
        }
    }

    /// <summary>The chart control: shows its Chart, repainting it on demand.</summary>
    public class TChart : Control
    {
        private readonly Chart m_chart;

        /// <summary>
        /// The control handles no mouse input, so Zoom.Allow and Panning.Allow change nothing on
        /// screen, unlike TeeChart, where dragging with the mouse zooms or scrolls the chart.
        /// </summary>
        public TChart()
        {
            m_chart = new Chart { Parent = this };
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
        }

        /// <summary>Made for an owner object (the owner is not kept).</summary>
        public TChart(object owner) : this()
        {
        }

        public Chart Chart { get { return m_chart; } }
        public SeriesCollection Series { get { return m_chart.Series; } }
        public Axes Axes { get { return m_chart.Axes; } }
        public Legend Legend { get { return m_chart.Legend; } }
        public TextElement Header { get { return m_chart.Header; } }
        public ChartPanel Panel { get { return m_chart.Panel; } }
        public Walls Walls { get { return m_chart.Walls; } }
        public Aspect Aspect { get { return m_chart.Aspect; } }
        public ToolsCollection Tools { get { return m_chart.Tools; } }
        public Graphics3D Graphics3D { get { return m_chart.Graphics3D; } }
        public Exports Export { get { return m_chart.Export; } }
        public Zoom Zoom { get { return m_chart.Zoom; } }
        public Scroll Panning { get { return m_chart.Panning; } }
        public bool AutoRepaint { get { return m_chart.AutoRepaint; } set { m_chart.AutoRepaint = value; } }
        /// <summary>The chart as it is drawn at the control's size.</summary>
        public Bitmap Bitmap { get { return m_chart.Bitmap(Math.Max(1, Width), Math.Max(1, Height)); } }

        public event PaintChartEventHandler BeforeDrawAxes { add { m_chart.BeforeDrawAxes += value; } remove { m_chart.BeforeDrawAxes -= value; } }
        public event PaintChartEventHandler AfterDraw { add { m_chart.AfterDraw += value; } remove { m_chart.AfterDraw -= value; } }
        public event GetAxesChartRectEventHandler GetAxesChartRect { add { m_chart.GetAxesChartRect += value; } remove { m_chart.GetAxesChartRect -= value; } }
        public event EventHandler Zoomed;
        public event EventHandler UndoneZoom;

        /// <summary>Lays the chart out now (axis positions) by painting it off screen.</summary>
        public void Draw()
        {
            using (Bitmap bmp = m_chart.Bitmap(Math.Max(1, Width), Math.Max(1, Height))) { }
        }

        private bool m_painting;

        /// <summary>Repaints later; asked while the chart draws, it is the drawing under way.</summary>
        public new void Invalidate()
        {
            if (!m_painting) base.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            m_painting = true;
            try { m_chart.Draw(e.Graphics, ClientRectangle); }
            finally { m_painting = false; }
        }

        internal void RaiseZoomed(bool zoomed)
        {
            EventHandler handler = zoomed ? Zoomed : UndoneZoom;
            if (handler != null) handler(this, EventArgs.Empty);
        }
    }
}
