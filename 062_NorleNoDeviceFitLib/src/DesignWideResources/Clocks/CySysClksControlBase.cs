// Written from its callers (part 022's clock editors): the panel that holds a family's clock panels and draws the
// clock lines between them: each source's line down or across to the clocks it feeds, and the "fat line" (the bus
// that the system clocks leave the panel on, with their names). Only the members the callers use.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace NorleNo.Device.FitLib.DesignWideResources.Clocks
{
    public abstract class CySysClksControlBase : CyClkSourceControlBase
    {
        /// <summary>The directions a line's arrow may point in (the names the callers use).</summary>
        public enum CyDirection
        {
            RIGHT, LEFT, UP, DOWN,
            dRight = RIGHT, dLeft = LEFT, dUp = UP, dDown = DOWN,
        }

        public static readonly Color TEXT_COLOR = Color.Black;
        public static readonly Color BUS_COLOR = Color.SteelBlue;
        public static readonly Font FONT = new Font(FontFamily.GenericSansSerif, 8.25f, FontStyle.Bold);
        protected const int LINE_WIDTH = 2;
        protected const int FAT_LINE_WIDTH = 6;
        protected const int ARROW_SIZE = 5;

        protected CySysClksControlBase()
        {
            PaddingForDrawing = 20;
        }

        /// <summary>The height of the horizontal bus the system clocks leave on; 0: none.</summary>
        protected virtual int FatLineY
        {
            get { return 0; }
        }

        /// <summary>The place of the vertical bus the clocks leave on to the right; 0: none.</summary>
        protected virtual int FatLineX
        {
            get { return 0; }
        }

        /// <summary>The room left around the panels for the lines.</summary>
        protected int PaddingForDrawing { get; set; }

        /// <summary>The smallest size that shows every panel and line.</summary>
        public virtual Size RequiredMinimumSize
        {
            get { return MinimumSize; }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);
        }

        /// <summary>The lines are the family's panel's: this draws the buses on them.</summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            using (var pen = new Pen(BUS_COLOR, FAT_LINE_WIDTH))
            {
                if (FatLineY > 0)
                {
                    e.Graphics.DrawLine(pen, 0, FatLineY, Width, FatLineY);
                }
                if (FatLineX > 0)
                {
                    e.Graphics.DrawLine(pen, FatLineX, 0, FatLineX, Height);
                }
            }
        }

        public static Point GetBottomCenter(Rectangle bounds)
        {
            return new Point(bounds.Left + bounds.Width / 2, bounds.Bottom);
        }

        /// <summary>Just left of a panel's title: where a line into the panel ends.</summary>
        public static Point GetTitleLeft(Rectangle bounds)
        {
            return new Point(bounds.Left, bounds.Top + TITLE_HEIGHT / 2);
        }

        /// <summary>Just right of a panel's title: where a line out of the panel starts.</summary>
        public static Point GetTitleRight(Rectangle bounds)
        {
            return new Point(bounds.Right, bounds.Top + TITLE_HEIGHT / 2);
        }

        /// <summary>The middle of a panel's left edge.</summary>
        public static Point GetLeftCenter(Rectangle bounds)
        {
            return new Point(bounds.Left, bounds.Top + bounds.Height / 2);
        }

        public static void DrawLineSegment(Point from, Point to, Graphics g, Color color)
        {
            DrawLineSegment(from, to, g, color, false);
        }

        /// <summary>A line, with an arrow at its end when <paramref name="arrow"/>.</summary>
        public static void DrawLineSegment(Point from, Point to, Graphics g, Color color, bool arrow)
        {
            using (var pen = new Pen(color, LINE_WIDTH))
            {
                g.DrawLine(pen, from, to);
            }
            if (arrow)
            {
                CyDirection dir = to.X > from.X ? CyDirection.RIGHT : to.X < from.X ? CyDirection.LEFT
                    : to.Y < from.Y ? CyDirection.UP : CyDirection.DOWN;
                DrawArrow(g, to, color, dir, ARROW_SIZE);
            }
        }

        /// <summary>A filled arrow head whose point is <paramref name="tip"/>.</summary>
        public static void DrawArrow(Graphics g, Point tip, Color color, CyDirection dir, int size)
        {
            Point[] head;
            switch (dir)
            {
                case CyDirection.RIGHT: head = new[] { tip, new Point(tip.X - size, tip.Y - size), new Point(tip.X - size, tip.Y + size) }; break;
                case CyDirection.LEFT: head = new[] { tip, new Point(tip.X + size, tip.Y - size), new Point(tip.X + size, tip.Y + size) }; break;
                case CyDirection.UP: head = new[] { tip, new Point(tip.X - size, tip.Y + size), new Point(tip.X + size, tip.Y + size) }; break;
                default: head = new[] { tip, new Point(tip.X - size, tip.Y - size), new Point(tip.X + size, tip.Y - size) }; break;
            }
            using (var brush = new SolidBrush(color))
            {
                g.FillPolygon(brush, head);
            }
        }

        /// <summary>A junction of lines.</summary>
        public static void DrawDot(Point p, Graphics g, Color color)
        {
            using (var brush = new SolidBrush(color))
            {
                g.FillEllipse(brush, p.X - 3, p.Y - 3, 7, 7);
            }
        }

        /// <summary>Down at <paramref name="x"/> from <paramref name="topY"/> into a panel whose top is <paramref name="bottomY"/>.</summary>
        public static void DrawLineTopToBottom(int topY, int bottomY, Color color, int x, Graphics g, bool arrow = true)
        {
            DrawLineSegment(new Point(x, topY), new Point(x, bottomY), g, color, arrow);
        }

        /// <summary>Down from one panel into the one below it, at <paramref name="x"/>.</summary>
        public static void DrawLineTopToBottom(Control upper, Control lower, Color color, int x, Graphics g)
        {
            DrawLineTopToBottom(upper.Bottom, lower.Top, color, x, g);
        }

        /// <summary>Across from one panel into the one on its right, at <paramref name="y"/>.</summary>
        public static void DrawLineLeftToRight(Control left, Control right, Color color, int y, Graphics g)
        {
            DrawLineLeftToRight(left.Right, right.Left, color, y, g);
        }

        public static void DrawLineLeftToRight(int fromX, int toX, Color color, int y, Graphics g, bool arrow = true)
        {
            DrawLineSegment(new Point(fromX, y), new Point(toX, y), g, color, arrow);
        }

        public static void DrawLineRightToLeft(int fromX, int toX, Color color, int y, Graphics g)
        {
            DrawLineSegment(new Point(fromX, y), new Point(toX, y), g, color, true);
        }

        /// <summary>A line with its source's name over its start, and its arrow pointing <paramref name="dir"/>.</summary>
        public static void DrawLineLeftToRightWithText(int fromX, int toX, Color color, int y, string text, CyDirection dir, Graphics g,
            bool arrow = true)
        {
            using (var pen = new Pen(color, LINE_WIDTH))
            {
                g.DrawLine(pen, fromX, y, toX, y);
            }
            if (arrow)
            {
                DrawArrow(g, new Point(dir == CyDirection.LEFT ? fromX : toX, y), color, dir, ARROW_SIZE);
            }
            using (var brush = new SolidBrush(TEXT_COLOR))
            {
                g.DrawString(text, FONT, brush, fromX, y - FONT.Height - 1);
            }
        }

        /// <summary>
        /// From the bottom of one panel to the top of another: down, across half way, down into it, entering it
        /// <paramref name="xOffset"/> right of its centre.
        /// </summary>
        public static void DrawFromBottomClockToTopClock(Graphics g, Color color, Control from, Control to, int xOffset = 0,
            string label = null)
        {
            Point start = GetBottomCenter(from.Bounds);
            int endX = to.Left + to.Width / 2 + xOffset;
            int midY = (start.Y + to.Top) / 2;
            DrawLineSegment(start, new Point(start.X, midY), g, color, false);
            DrawLineSegment(new Point(start.X, midY), new Point(endX, midY), g, color, false);
            DrawLineTopToBottom(midY, to.Top, color, endX, g);
            if (!string.IsNullOrEmpty(label))
            {
                using (var brush = new SolidBrush(TEXT_COLOR))
                {
                    g.DrawString(label, FONT, brush, endX + 3, midY + 2);
                }
            }
        }

        /// <summary>Down from a panel's bottom, <paramref name="xOffset"/> right of its left side, to a line at <paramref name="lineY"/>.</summary>
        public static void DrawFromClockToLine(Graphics g, Color color, Rectangle clk, int lineY, int xOffset)
        {
            int x = clk.Left + xOffset;
            DrawLineSegment(new Point(x, clk.Bottom), new Point(x, lineY), g, color, false);
            DrawDot(new Point(x, lineY), g, color);
        }

        public static void DrawFromLineToTopCenter(Graphics g, Color color, Rectangle clk, int lineY, int xOffset)
        {
            DrawFromLineToTopCenter(g, color, clk, lineY, xOffset, true);
        }

        /// <summary>From a line at <paramref name="lineY"/> down into a panel's top, <paramref name="xOffset"/> right of its centre.</summary>
        public static void DrawFromLineToTopCenter(Graphics g, Color color, Rectangle clk, int lineY, int xOffset, bool dot)
        {
            int x = clk.Left + clk.Width / 2 + xOffset;
            if (dot)
            {
                DrawDot(new Point(x, lineY), g, color);
            }
            DrawLineTopToBottom(lineY, clk.Top, color, x, g);
        }

        /// <summary>A source's line across the whole panel from its right side; its colour, the source's on or off.</summary>
        public Color DrawFullHorizontalLine(Graphics g, CyClkSourceControlBase src, int y)
        {
            Color color = src.ClockEnabled ? src.EnabledColor : src.DisabledColor;
            DrawLineSegment(new Point(src.Right, y), new Point(Width, y), g, color, false);
            return color;
        }

        public void DrawToFatLine(Point start, Graphics g, Font font, Color color, Color textColor, string label)
        {
            DrawToFatLine(start, g, font, color, textColor, label, true);
        }

        /// <summary>From a panel's bottom centre down to the fat line.</summary>
        public void DrawToFatLine(Rectangle clk, Graphics g, Font font, Color color, Color textColor, string label)
        {
            DrawToFatLine(GetBottomCenter(clk), g, font, color, textColor, label, true);
        }

        /// <summary>Down from <paramref name="start"/> to the fat line, the clock's name beside it (a dot where it joins).</summary>
        public void DrawToFatLine(Point start, Graphics g, Font font, Color color, Color textColor, string label, bool dot)
        {
            DrawLineSegment(start, new Point(start.X, FatLineY), g, color, false);
            if (dot)
            {
                DrawDot(new Point(start.X, FatLineY), g, color);
            }
            using (var brush = new SolidBrush(textColor))
            {
                g.DrawString(label, font, brush, start.X + 3, FatLineY - font.Height - 3);
            }
        }

        /// <summary>From a line at <paramref name="lineY"/> down to the fat line at <paramref name="x"/>, named.</summary>
        public void DrawFromLineToFatLine(Graphics g, Color color, Color textColor, int x, int lineY, string label)
        {
            DrawDot(new Point(x, lineY), g, color);
            DrawToFatLine(new Point(x, lineY), g, FONT, color, textColor, label, true);
        }

        /// <summary>Across from <paramref name="start"/> to the vertical fat line, named.</summary>
        public void DrawToFatLineX(Point start, Graphics g, Color color, string label)
        {
            DrawLineSegment(start, new Point(FatLineX, start.Y), g, color, false);
            DrawDot(new Point(FatLineX, start.Y), g, color);
            using (var brush = new SolidBrush(TEXT_COLOR))
            {
                g.DrawString(label, FONT, brush, FatLineX + 4, start.Y - FONT.Height / 2);
            }
        }

        /// <summary>
        /// The clocks that come from the previous tab: each name (in its colour) at <paramref name="textX"/>, its
        /// arrow to the bus at <paramref name="busX"/>, and the bus into the left of each target panel.
        /// </summary>
        public static void DrawFromPreviousTab(Graphics g, IList<Tuple<string[], Color>> sources, int textX, int arrowStartX,
            int busX, int topY, Color busColor, Control[] targets)
        {
            int y = topY;
            foreach (Tuple<string[], Color> source in sources)
            {
                using (var brush = new SolidBrush(source.Item2))
                {
                    foreach (string text in source.Item1)
                    {
                        SizeF size = g.MeasureString(text, FONT);
                        g.DrawString(text, FONT, brush, textX - size.Width, y - size.Height / 2);
                        DrawLineLeftToRight(arrowStartX, busX, source.Item2, y, g);
                        y += FONT.Height + 4;
                    }
                }
            }
            int bottom = y;
            foreach (Control target in targets)
            {
                int ty = GetTitleLeft(target.Bounds).Y;
                DrawLineLeftToRight(busX, target.Left, busColor, ty, g);
                bottom = Math.Max(bottom, ty);
            }
            using (var pen = new Pen(busColor, FAT_LINE_WIDTH))
            {
                g.DrawLine(pen, busX, topY - FONT.Height, busX, bottom);
            }
        }
    }
}
