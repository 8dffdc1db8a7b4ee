// Stand-in for TeeChart's drawing classes (not served by any registry): pens, brushes, fonts,
// shadows and the chart's canvas, Graphics3D, over System.Drawing.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace Steema.TeeChart.Drawing
{
    public enum BevelStyles { None, Lowered, Raised }

    public class Gradient
    {
        public bool Visible { get; set; }
        public Color StartColor { get; set; }
        public Color MiddleColor { get; set; }
        public Color EndColor { get; set; }
        public bool UseMiddle { get; set; }
        public int Transparency { get; set; }
        public LinearGradientMode Direction { get; set; }
    }

    public class ChartPen
    {
        public ChartPen() : this(Color.Black) { }
        public ChartPen(Color color) { Color = color; Visible = true; Width = 1; }
        public Color Color { get; set; }
        public int Width { get; set; }
        public bool Visible { get; set; }
        public DashStyle Style { get; set; }
        public int Transparency { get; set; }
        /// <summary>Grid lines drawn between the labels rather than at them.</summary>
        public bool Centered { get; set; }
        /// <summary>Length of the ticks the pen draws, in pixels.</summary>
        public int Length { get; set; }

        public Pen CreatePen()
        {
            // The pen's Transparency is not applied here, whereas TeeChart's pens honour it.
            return new Pen(Color, Math.Max(1, Width)) { DashStyle = Style };
        }
    }

    public class ChartBrush
    {
        public ChartBrush() : this(Color.White) { }
        public ChartBrush(Color color) { Color = color; Visible = true; Gradient = new Gradient(); }
        public Color Color { get; set; }
        public Color ForegroundColor { get; set; }
        public bool Visible { get; set; }
        public bool Solid { get; set; }
        public int Transparency { get; set; }
        public Gradient Gradient { get; private set; }
        public Image Image { get; set; }
    }

    public class Shadow
    {
        public Shadow() { Brush = new ChartBrush(Color.DarkGray); }
        public bool Visible { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int Size { get; set; }
        public Color Color { get; set; }
        public ChartBrush Brush { get; private set; }
        public int Transparency { get; set; }
    }

    /// <summary>A font of a chart element.</summary>
    public class ChartFont : IDisposable
    {
        public ChartFont() : this(null) { }
        public ChartFont(Chart chart)
        {
            Name = "Tahoma";
            Size = 8;
            Color = Color.Black;
            Brush = new ChartBrush(Color.Black);
            Shadow = new Shadow();
        }
        public string Name { get; set; }
        public int Size { get; set; }
        public double SizeFloat { get { return Size; } set { Size = (int)Math.Round(value); } }
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public Color Color { get { return Brush == null ? Color.Black : Brush.Color; } set { if (Brush == null) Brush = new ChartBrush(); Brush.Color = value; } }
        public ChartBrush Brush { get; private set; }
        public Shadow Shadow { get; private set; }

        public Font DrawingFont
        {
            get
            {
                FontStyle style = (Bold ? FontStyle.Bold : FontStyle.Regular) | (Italic ? FontStyle.Italic : FontStyle.Regular);
                return new Font(Name, Math.Max(1, Size), style);
            }
        }

        public void Dispose()
        {
        }
    }

    public struct Point3D
    {
        public Point3D(Point p, int z) { X = p.X; Y = p.Y; Z = z; }
        public int X, Y, Z;
    }

    public struct Triangle3D
    {
        public Point3D p0, p1, p2;
    }

    /// <summary>The canvas a chart draws on: a System.Drawing graphics with the current pen, brush and font.</summary>
    public class Graphics3D
    {
        private Graphics m_graphics;

        public Graphics3D(Chart chart)
        {
            Pen = new ChartPen();
            Brush = new ChartBrush();
            Font = new ChartFont(chart);
        }

        public Graphics Graphics { get { return m_graphics; } }
        internal void SetGraphics(Graphics g) { m_graphics = g; }

        /// <summary>Limits drawing to the rectangle until ClearClipRegions.</summary>
        public void ClipRectangle(int left, int top, int right, int bottom)
        {
            if (m_graphics != null) m_graphics.SetClip(System.Drawing.Rectangle.FromLTRB(left, top, right, bottom));
        }

        public void ClearClipRegions()
        {
            if (m_graphics != null) m_graphics.ResetClip();
        }

        public ChartPen Pen { get; set; }
        public ChartBrush Brush { get; set; }
        public ChartFont Font { get; set; }

        public SmoothingMode SmoothingMode
        {
            get { return m_graphics != null ? m_graphics.SmoothingMode : SmoothingMode.Default; }
            set { if (m_graphics != null) m_graphics.SmoothingMode = value; }
        }

        public TextRenderingHint TextRenderingHint
        {
            get { return m_graphics != null ? m_graphics.TextRenderingHint : TextRenderingHint.SystemDefault; }
            set { if (m_graphics != null) m_graphics.TextRenderingHint = value; }
        }

        public SizeF MeasureString(ChartFont font, string text)
        {
            using (Font f = font.DrawingFont)
            {
                if (m_graphics != null)
                {
                    return m_graphics.MeasureString(text, f);
                }
                using (var bmp = new Bitmap(1, 1))
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    return g.MeasureString(text, f);
                }
            }
        }

        public void Line(Point p0, Point p1)
        {
            Line(p0.X, p0.Y, p1.X, p1.Y);
        }

        public void Line(int x0, int y0, int x1, int y1)
        {
            if (m_graphics == null || !Pen.Visible) return;
            using (Pen pen = Pen.CreatePen())
            {
                m_graphics.DrawLine(pen, x0, y0, x1, y1);
            }
        }

        public void Rectangle(Rectangle r)
        {
            if (m_graphics == null) return;
            // Only the brush's plain colour is filled. Its Gradient, Image and Transparency are
            // not drawn, whereas TeeChart's canvas paints them.
            if (Brush.Visible)
                using (var b = new SolidBrush(Brush.Color)) m_graphics.FillRectangle(b, r);
            if (Pen.Visible)
                using (Pen pen = Pen.CreatePen()) m_graphics.DrawRectangle(pen, r);
        }

        public void Ellipse(Rectangle r)
        {
            if (m_graphics == null) return;
            if (Brush.Visible)
                using (var b = new SolidBrush(Brush.Color)) m_graphics.FillEllipse(b, r);
            if (Pen.Visible)
                using (Pen pen = Pen.CreatePen()) m_graphics.DrawEllipse(pen, r);
        }

        public void Polygon(params Point[] points)
        {
            if (m_graphics == null || points.Length < 2) return;
            if (Brush.Visible)
                using (var b = new SolidBrush(Brush.Color)) m_graphics.FillPolygon(b, points);
            if (Pen.Visible)
                using (Pen pen = Pen.CreatePen()) m_graphics.DrawPolygon(pen, points);
        }

        public void TextOut(ChartFont font, int x, int y, string text)
        {
            ChartFont old = Font;
            Font = font;
            TextOut(x, y, text);
            Font = old;
        }

        /// <summary>Text turned by angle degrees (counter-clockwise) about its top-left corner.</summary>
        public void RotateLabel(int x, int y, string text, double angle)
        {
            if (m_graphics == null) return;
            var state = m_graphics.Save();
            m_graphics.TranslateTransform(x, y);
            m_graphics.RotateTransform((float)-angle);
            TextOut(0, 0, text);
            m_graphics.Restore(state);
        }

        public void FillRegion(System.Drawing.Brush brush, Region region)
        {
            if (m_graphics != null) m_graphics.FillRegion(brush, region);
        }

        public void FillRectangle(System.Drawing.Brush brush, int x, int y, int width, int height)
        {
            if (m_graphics != null) m_graphics.FillRectangle(brush, x, y, width, height);
        }

        public void Triangle(Triangle3D t)
        {
            Polygon(new Point(t.p0.X, t.p0.Y), new Point(t.p1.X, t.p1.Y), new Point(t.p2.X, t.p2.Y));
        }

        public void TextOut(int x, int y, string text)
        {
            if (m_graphics == null) return;
            using (Font f = Font.DrawingFont)
            using (var b = new SolidBrush(Font.Color))
            {
                m_graphics.DrawString(text, f, b, x, y);
            }
        }

        public void Draw(int x, int y, Image image)
        {
            if (m_graphics != null && image != null) m_graphics.DrawImage(image, x, y);
        }
    }
}
