/*
 * Draws and drives a horizontal slider hosted inside a tool strip or status strip: a line with a
 * round pointer, and optional triangle arrows at the left and right ends. RecalculateOffsetts
 * splits the item's bounds into the left arrow, right arrow and main area rectangles, and it runs
 * whenever the size, padding or arrow visibility changes. OnPaint draws copies of three shape
 * templates, moved into those rectangles with one shared matrix. Mouse handlers turn clicks and
 * drags into writes to Value, whose setter ignores out-of-range or unchanged values and otherwise
 * raises ValueChanged and repaints.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Drawing2D;

namespace LIN_v1_30.ToolStrip
{
    /// <summary>
    /// The designer attributes let the item be added in the designer to ToolStrip and StatusStrip
    /// only, with the standard TrackBar toolbox icon.
    /// </summary>
    [
        ToolStripItemDesignerAvailability(
            ToolStripItemDesignerAvailability.ToolStrip | ToolStripItemDesignerAvailability.StatusStrip),
        ToolboxBitmap(typeof(TrackBar)),
        DesignerCategory("code")
    ]
    public class JalvaLortripTrackBar : ToolStripItem
    {
        #region Events

        /// <summary>
        /// Each of these is raised by its setter only after the new value is stored, so handlers
        /// read the updated property.
        /// </summary>
        public event EventHandler ValueChanged;
        public event EventHandler MinimumChanged;
        public event EventHandler MaximumChanged;

        #endregion

        #region Private members and properties

        private int m_minimum;
        private int m_maximum;
        private int m_value;

        private bool m_showLeftArea;
        private bool m_showRightArea;

        /// <summary>
        /// Widths in pixels reserved at each end for the arrow areas; the constructor sets both to
        /// 10 and nothing else changes them.
        /// </summary>
        private int m_leftAreaWidth;
        private int m_rightAreaWidth;

        /// <summary>
        /// Shape templates built once at origin-based coordinates; drawing always clones them
        /// before moving the clone, so the templates keep their original position.
        /// </summary>
        private GraphicsPath m_pointerDefaultPath;
        private GraphicsPath m_leftAreaPath;
        private GraphicsPath m_rightAreaPath;

        /// <summary>
        /// Layout rectangles computed by RecalculateOffsetts and also used by the mouse handlers
        /// for hit testing.
        /// </summary>
        private Rectangle _LeftAreaRect;
        private Rectangle _RightAreaRect;
        private Rectangle _MainAreaRec;

        private Point _MainLineStart;
        private Point _MainLineEnd;

        private Pen _MainLinePen;

        private Pen _PointerBorderPen;
        /// <summary>
        /// Pointer shape and bounds as placed by the last paint; until the first paint the bounds
        /// are an empty rectangle at the origin.
        /// </summary>
        private GraphicsPath _PointerPath;
        private RectangleF _PointerBounds;

        /// <summary>
        /// Shared by every draw routine, each of which resets it before translating, so no offset
        /// carries over from one shape to the next.
        /// </summary>
        private Matrix _DrawingMatrix;

        private bool _IsPointerDragged;

        /// <summary>
        /// Cursor position at the last drag update; it starts at (0, 0) and is not reset when a
        /// drag begins.
        /// </summary>
        Point _MouseLocation = new Point(0, 0);

        #endregion

        #region Public members and properties

        [
            DefaultValue(0),
        ]
        public int Minimum
        {
            get
            {
                return m_minimum;
            }
            set
            {
                // A new minimum is accepted only if it differs and does not exceed Maximum;
                // m_value is left as it is.
                if (value != m_minimum && value <= m_maximum)
                {
                    m_minimum = value;
                    CallMinimumChanged();
                    Invalidate();
                }
            }
        }

        [
            DefaultValue(100),
        ]
        public int Maximum
        {
            get
            {
                return m_maximum;
            }
            set
            {
                // A new maximum is accepted only if it differs and is not below Minimum; m_value
                // is left as it is.
                if (value != m_maximum && value >= m_minimum)
                {
                    m_maximum = value;
                    CallMaximumChanged();
                    Invalidate();
                }
            }
        }

        [
            DefaultValue(50),
        ]
        public int Value
        {
            get
            {
                return m_value;
            }
            set
            {
                // Out-of-range values are dropped, not clamped: with range 0..100 and Value 5,
                // subtracting a LargeChange of 10 gives -5, which is ignored, so Value stays 5.
                if (value != m_value && value >= m_minimum && value <= m_maximum)
                {
                    m_value = value;
                    CallValueChanged();
                    Invalidate();
                }
            }
        }

        [
            DefaultValue(1),
        ]
        public int SmallChange
        {
            get;
            set;
        }     

        [
            DefaultValue(10),
        ]
        public int LargeChange
        {
            get;
            set;
        }     

        [
            DefaultValue(true),
        ]
        public bool ShowLeftArea 
        {
            get
            {
                return m_showLeftArea;
            }
            set
            {
                if (value != m_showLeftArea)
                {
                    m_showLeftArea = value;
                    RecalculateOffsetts();
                }
            }
        }

        [
            DefaultValue(true),
        ]
        public bool ShowRightArea 
        {
            get
            {
                return m_showRightArea;
            }
            set
            {
                if (value != m_showRightArea)
                {
                    m_showRightArea = value;
                    RecalculateOffsetts();
                }
            }
        }

        /// <summary>
        /// Returns the template object itself, so changing it alters how every later paint draws
        /// the pointer.
        /// </summary>
        public GraphicsPath PointerPath
        {
            get
            {
                return m_pointerDefaultPath;
            }
        }

        public GraphicsPath LeftAreaPath
        {
            get
            {
                return m_leftAreaPath;
            }
        }

        public GraphicsPath RightAreaPath
        {
            get
            {
                return m_rightAreaPath;
            }
        }

        #endregion

        #region Constructors and desctructor
        /// <summary>
        /// Size and Padding are assigned before the area widths and flags, so layout computed
        /// during those assignments lacks them; the explicit RecalculateOffsetts call below yields
        /// the real layout.
        /// </summary>
        public JalvaLortripTrackBar()
        {
            AutoSize = false;
            this.Size = new System.Drawing.Size(100, 20);
            Padding = new Padding(1);

            m_minimum = 0;
            m_maximum = 100;
            m_value = 50;
            
            SmallChange = 1;
            LargeChange = 10;

            m_showLeftArea = true;
            m_showRightArea = true;

            m_leftAreaWidth = 10;
            m_rightAreaWidth = 10;

            m_pointerDefaultPath = CreatePointerPath();
            m_leftAreaPath = CreateLeftAreaPath();
            m_rightAreaPath = CreateRightAreaPath();

            _DrawingMatrix = new Matrix();

            _LeftAreaRect = Rectangle.Empty;
            _RightAreaRect = Rectangle.Empty;
            _MainAreaRec = Rectangle.Empty;
            _MainLineStart = Point.Empty;
            _MainLineEnd = Point.Empty;

            _MainLinePen = new Pen(Color.DarkGray);

            _PointerBorderPen = new Pen(Color.DimGray);

            RecalculateOffsetts();

            MouseDown += new MouseEventHandler(On_MouseDown);
            MouseUp += new MouseEventHandler(On_MouseUp);
            MouseMove += new MouseEventHandler(On_MouseMove);
            MouseLeave += new EventHandler(On_MouseLeave);
        }

        #endregion

        #region Overriden members

        /// <summary>
        /// With Size 100x20, Padding 1 and both areas shown: left is (1,1,10,18), right starts at
        /// 100-1-10=89 giving (89,1,10,18), main is (11,1,78,18), and the main line runs from x 11
        /// to 89 at y 1+18/2=10. A hidden area gets an empty rectangle, so its width of zero goes
        /// to the main area.
        /// </summary>
        void RecalculateOffsetts()
        {
            if (m_showLeftArea)
            {
                _LeftAreaRect = new Rectangle(
                    Padding.Left,
                    Padding.Top,
                    m_leftAreaWidth,
                    Height - Padding.Top - Padding.Bottom);
            }
            else
            {
                _LeftAreaRect = Rectangle.Empty;
            }

            if (m_showRightArea)
            {
                _RightAreaRect = new Rectangle(
                    Width - Padding.Right - m_rightAreaWidth,
                    Padding.Top,
                    m_rightAreaWidth,
                    Height - Padding.Top - Padding.Bottom);
            }
            else
            {
                _RightAreaRect = Rectangle.Empty;
            }

            _MainAreaRec = new Rectangle(
                Padding.Left + _LeftAreaRect.Width,
                Padding.Top,
                Width - Padding.Left - Padding.Right - _LeftAreaRect.Width - _RightAreaRect.Width,
                Height - Padding.Top - Padding.Bottom);

            _MainLineStart.X = _MainAreaRec.Left;
            _MainLineStart.Y = _MainAreaRec.Top + _MainAreaRec.Height / 2;
            _MainLineEnd.X = _MainAreaRec.Right;
            _MainLineEnd.Y = _MainLineStart.Y;

            // The layout changed, so the item is repainted with the new rectangles.
            Invalidate();
        }

        /// <summary>
        /// Moving or resizing the item changes Width and Height, which every layout rectangle
        /// depends on.
        /// </summary>
        protected override void OnBoundsChanged()
        {
            base.OnBoundsChanged();
            RecalculateOffsetts();
        }

        public override Padding Padding
        {
            get
            {
                return base.Padding;
            }
            set
            {
                // The base value is stored first because RecalculateOffsetts reads Padding.
                base.Padding = value;
                RecalculateOffsetts();
            }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            // Anti-aliasing smooths the ellipse and triangle edges.
            pe.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            Draw(pe.Graphics);
        }

        #endregion

        #region Private helper methods

        private void Draw(Graphics g)
        {
            // The arrows are painted first and the main area after, so the pointer lands on top of
            // the line.
            DrawLeftAndRightAreas(g);
            DrawMainArea(g);
        }

        private void DrawLeftAndRightAreas(Graphics g)
        {
            if (m_showLeftArea)
            {
                _DrawingMatrix.Reset();
                // Centres the 5x10 triangle in its area: with area (1,1,10,18) the shift is x
                // 1+5-2.5=3.5 and y 1+9-5=5, so the triangle spans x 3.5..8.5 and y 5..15.
                GraphicsPath leftAreaPath = m_leftAreaPath.Clone() as GraphicsPath;
                RectangleF leftAreaRect = leftAreaPath.GetBounds();
                PointF dx = new PointF(
                    _LeftAreaRect.Left + (_LeftAreaRect.Width / 2) - (leftAreaRect.Width / 2),
                    _LeftAreaRect.Top + (_LeftAreaRect.Height / 2) - (leftAreaRect.Height / 2));
                _DrawingMatrix.Translate(dx.X, dx.Y);

                leftAreaPath.Transform(_DrawingMatrix);
                // Bounds are taken again after the move so the gradient brush covers the shape
                // where it is drawn.
                leftAreaRect = leftAreaPath.GetBounds();

                using (Brush brush = new LinearGradientBrush(leftAreaRect, Color.RoyalBlue, Color.White, LinearGradientMode.ForwardDiagonal))
                {
                    g.FillPath(brush, leftAreaPath);
                }
                g.DrawPath(_PointerBorderPen, leftAreaPath);
            }

            if (m_showRightArea)
            {
                _DrawingMatrix.Reset();
                GraphicsPath rightAreaPath = m_rightAreaPath.Clone() as GraphicsPath;
                RectangleF rightAreaRect = rightAreaPath.GetBounds();
                PointF dx = new PointF(
                    _RightAreaRect.Left + (_RightAreaRect.Width / 2) - (rightAreaRect.Width / 2),
                    _RightAreaRect.Top + (_RightAreaRect.Height / 2) - (rightAreaRect.Height / 2));
                _DrawingMatrix.Translate(dx.X, dx.Y);

                rightAreaPath.Transform(_DrawingMatrix);
                rightAreaRect = rightAreaPath.GetBounds();

                using (Brush brush = new LinearGradientBrush(rightAreaRect, Color.RoyalBlue, Color.White, LinearGradientMode.ForwardDiagonal))
                {
                    g.FillPath(brush, rightAreaPath);
                }

                g.DrawPath(_PointerBorderPen, rightAreaPath);
            }
        }

        private void DrawMainArea(Graphics g)
        {
            DrawMainLine(g);
            DrawTicks(g);
            DrawPointer(g);
        }

        private void DrawMainLine(Graphics g)
        {
            g.DrawLine(_MainLinePen, _MainLineStart, _MainLineEnd);
        }

        private void DrawTicks(Graphics g)
        {
        }

        private void DrawPointer(Graphics g)
        {
            _DrawingMatrix.Reset();
            // The bounds are read before GetXFromValue so the pointer width is known when placing
            // it.
            _PointerPath = m_pointerDefaultPath.Clone() as GraphicsPath;
            _PointerBounds = _PointerPath.GetBounds();
            // The Y shift centres the 8-pixel ellipse on the line: with the line at y 10 the
            // pointer spans y 6..14.
            PointF dx = new PointF(
                GetXFromValue(m_value),
                _MainLineStart.Y - (_PointerBounds.Height / 2));
            _DrawingMatrix.Translate(dx.X, dx.Y);

            _PointerPath.Transform(_DrawingMatrix);

            // The stored bounds now give the pointer's on-screen position, which On_MouseDown
            // compares the click against.
            _PointerBounds = _PointerPath.GetBounds();
            using (Brush brush = new LinearGradientBrush(_PointerBounds, Color.RoyalBlue, Color.White, LinearGradientMode.ForwardDiagonal))
            {
                g.FillPath(brush, _PointerPath);
            }            
            
            g.DrawPath(_PointerBorderPen, _PointerPath);
        }

        /// <summary>
        /// Leaves room for the pointer so it stays inside the main area: with main area
        /// (11,1,78,18), pointer width 8 and range 0..100, value 50 gives 11+50*(78-8)/100=46.
        /// </summary>
        private float GetXFromValue(int value)
        {
            return _MainAreaRec.Left + (value - m_minimum) * (_MainAreaRec.Width - _PointerBounds.Width) / (m_maximum - m_minimum);
        }

        /// <summary>
        /// Clicks left of the main area give Minimum and right of it give Maximum; between them the
        /// offset is scaled over the full main width, so with main area starting at 11 and width
        /// 78, x 50 gives (50-11)*100/78 = 50.
        /// </summary>
        private int GetValueFromX(float x)
        {
            int value;
            if (x <= _MainAreaRec.Left)
            {
                value = m_minimum;
            }
            else
            {
                if (x >= _MainAreaRec.Right)
                {
                    value = m_maximum;
                }
                else
                {
                    x -= _MainAreaRec.Left;
                    // The arithmetic is in float because x is float, and the cast truncates toward
                    // zero.
                    value = (int)(m_minimum + x * (m_maximum - m_minimum) / _MainAreaRec.Width);
                }
            }

            return value;
        }

        private static GraphicsPath CreatePointerPath()
        {
            GraphicsPath path = new GraphicsPath();
            // An 8x8 circle whose bounds start at the origin.
            path.AddEllipse(0, 0, 8, 8);
            return path;
        }

        private static GraphicsPath CreateLeftAreaPath()
        {
            GraphicsPath path = new GraphicsPath();
            // Triangles 5 wide and 10 high; this one points left, the right one points right.
            path.AddPolygon(new Point[] { new Point(0, 5), new Point(5, 0), new Point(5, 10) });
            path.CloseAllFigures();
            return path;
        }

        private static GraphicsPath CreateRightAreaPath()
        {
            GraphicsPath path = new GraphicsPath();
            path.AddPolygon(new Point[] { new Point(0, 0), new Point(5, 5), new Point(0, 10) });
            path.CloseAllFigures();
            return path;
        }

        /// <summary>
        /// Any left press starts a drag, even on an arrow, so a following move sets Value from the
        /// cursor's x. An arrow press steps by SmallChange and a main-area press beside the pointer
        /// steps by LargeChange toward the click; a press on the pointer itself only starts the
        /// drag.
        /// </summary>
        void On_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                _IsPointerDragged = true;

                if (_LeftAreaRect.Contains(e.Location))
                {
                    Value -= SmallChange;
                    return;
                }

                if (_RightAreaRect.Contains(e.Location))
                {
                    Value += SmallChange;
                    return;
                }

                if (_MainAreaRec.Contains(e.Location))
                {
                    if (e.X < _PointerBounds.Left)
                    {
                        Value -= LargeChange;
                        return;
                    }

                    if (e.X > _PointerBounds.Right)
                    {
                        Value += LargeChange;
                        return;
                    }
                }
            }
        }

        void On_MouseMove(object sender, MouseEventArgs e)
        {
            // The value is updated only when the cursor has moved more than one pixel along either
            // axis since the last update, which filters out jitter.
            if (_IsPointerDragged &&
                !IsPointsAreNeighbours(e.Location, _MouseLocation, 1, 1))
            {
                Value = GetValueFromX(e.X);
                _MouseLocation = e.Location;
            }
        }

        /// <summary>
        /// Releasing the button or leaving the item ends the drag, so later moves no longer change
        /// Value.
        /// </summary>
        void On_MouseUp(object sender, MouseEventArgs e)
        {
            _IsPointerDragged = false;
        }

        void On_MouseLeave(object sender, EventArgs e)
        {
            _IsPointerDragged = false;
        }

        private static bool IsPointsAreNeighbours(Point point1, Point point2, Size delta)
        {
            return IsPointsAreNeighbours(point1, point2, delta.Width, delta.Height);
        }

        /// <summary>
        /// True when each coordinate lies within its delta inclusive: (5,5) and (6,4) with delta 1
        /// are neighbours, (5,5) and (7,5) are not.
        /// </summary>
        private static bool IsPointsAreNeighbours(Point point1, Point point2, int deltaX, int deltaY)
        {
            if (point1.X > point2.X + deltaX || point1.X < point2.X - deltaX ||
                point1.Y > point2.Y + deltaY || point1.Y < point2.Y - deltaY)
            {
                return false;
            }
            return true; 
        }

        #endregion

        #region Private methods that raise events
        /// <summary>
        /// Raisers check for subscribers first, since an event with no handlers is null and
        /// invoking it would throw.
        /// </summary>
        private void CallValueChanged()
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, new EventArgs());
            }
        }

        private void CallMinimumChanged()
        {
            if (MinimumChanged != null)
            {
                MinimumChanged(this, new EventArgs());
            }
        }

        private void CallMaximumChanged()
        {
            if (MaximumChanged != null)
            {
                MaximumChanged(this, new EventArgs());
            }
        }
        #endregion
    }
}
