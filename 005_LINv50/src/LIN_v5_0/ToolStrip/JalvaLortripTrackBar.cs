/*
 * Draws and drives a horizontal slider hosted in a ToolStrip or StatusStrip: a line with a round
 * pointer, plus optional triangle buttons at both ends. RecalculateOffsetts splits the item's
 * bounds into left, main and right rectangles whenever size, padding or area visibility changes,
 * and OnPaint draws template paths translated into those rectangles. Mouse handlers turn clicks
 * and drags into writes to Value, whose setter range-checks, raises ValueChanged and repaints.
 * Clicks in the main area are tested against the pointer bounds stored by the last paint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace LIN_v5_0.ToolStrip
{
    [DesignerCategory("code")]
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip | ToolStripItemDesignerAvailability.StatusStrip)]
    [ToolboxBitmap(typeof(TrackBar))]
    public class JalvaLortripTrackBar : ToolStripItem
    {
        /// <summary>
        /// Raised from the property setters after the stored value changes and before the repaint
        /// request; assigning the current value raises nothing.
        /// </summary>
        public event EventHandler ValueChanged;
        public event EventHandler MinimumChanged;
        public event EventHandler MaximumChanged;

        private int m_minimum;
        private int m_maximum;
        private int m_value;

        private bool m_showLeftArea;
        private bool m_showRightArea;

        [DefaultValue(0)]
        public int Minimum
        {
            get { return m_minimum; }
            set 
            {
                // A minimum above the current maximum, or equal to the current minimum, is ignored
                // without error.
                if (value != m_minimum && value <= m_maximum)
                {
                    m_minimum = value;
                    CallMinimumChanged();
                    Invalidate();
                }
            }
        }

        [DefaultValue(100)]
        public int Maximum
        {
            get { return m_maximum; }
            set 
            {
                // Mirrors Minimum: a maximum below the current minimum is ignored.
                if (value != m_maximum && value >= m_minimum)
                {
                    m_maximum = value;
                    CallMaximumChanged();
                    Invalidate();
                }
            }
        }

        [DefaultValue(50)]
        public int Value
        {
            get { return m_value; }
            set 
            {
                // Out-of-range writes are dropped, not clamped: at Value 0 with Minimum 0, Value
                // -= 1 asks for -1 and Value stays 0, so the arrow buttons simply stop at the
                // ends.
                if (value != m_value && value >= m_minimum && value <= m_maximum)
                {
                    m_value = value;
                    CallValueChanged();
                    Invalidate();
                }
            }
        }
        
        /// <summary>
        /// Step applied by the left and right arrow areas on mouse down.
        /// </summary>
        [DefaultValue(1)]
        public int SmallChange { get; set; }
        
        /// <summary>
        /// Step applied by a click in the main area beside the pointer.
        /// </summary>
        [DefaultValue(10)]
        public int LargeChange { get; set; }

        [DefaultValue(true)]
        public bool ShowLeftArea
        {
            get { return m_showLeftArea; }
            set 
            {
                // Showing or hiding an area changes the main area's width, so the layout is
                // rebuilt.
                if (value != m_showLeftArea)
                {
                    m_showLeftArea = value;
                    RecalculateOffsetts();
                }
            }
        }

        [DefaultValue(true)]
        public bool ShowRightArea
        {
            get { return m_showRightArea; }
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
        /// Widths in pixels of the arrow areas, reserved only while the matching area is shown.
        /// </summary>
        private int m_leftAreaWidth;
        private int m_rightAreaWidth;


        #region Paths

        /// <summary>
        /// Template shapes built at the origin in the constructor; drawing works on clones, so
        /// these stay untransformed.
        /// </summary>
        private GraphicsPath m_pointerDefaultPath;
        private GraphicsPath m_leftAreaPath;
        private GraphicsPath m_rightAreaPath;

        public GraphicsPath PointerPath
        {
            get { return m_pointerDefaultPath; }
        }
        public GraphicsPath LeftAreaPath
        {
            get { return m_leftAreaPath; }
        }
        public GraphicsPath RightAreaPath
        {
            get { return m_rightAreaPath; }
        }

        #endregion


        #region Offsets

        /// <summary>
        /// Layout rectangles in item coordinates, rebuilt by RecalculateOffsetts; a hidden area is
        /// Rectangle.Empty, so its width of 0 drops out of the main-area math.
        /// </summary>
        private Rectangle _LeftAreaRect = Rectangle.Empty;
        private Rectangle _RightAreaRect = Rectangle.Empty;
        private Rectangle _MainAreaRec = Rectangle.Empty;

        private Point _MainLineStart = Point.Empty;
        private Point _MainLineEnd = Point.Empty;
        private Pen _MainLinePen = new Pen(Color.DarkGray);

        private Pen _PointerBorderPen = new Pen(Color.DimGray);
        /// <summary>
        /// Pointer path and bounds as last drawn; the mouse-down handler compares clicks with
        /// _PointerBounds.
        /// </summary>
        private GraphicsPath _PointerPath;
        private RectangleF _PointerBounds;

        /// <summary>
        /// Scratch matrix shared by all draw methods, each of which resets it before translating.
        /// </summary>
        private Matrix _DrawingMatrix = new Matrix();

        #endregion

        /// <summary>
        /// True from a left mouse down until the next mouse up or mouse leave; while set, mouse
        /// moves drag the value.
        /// </summary>
        private bool _IsPointerDragged;

        public JalvaLortripTrackBar()
        {
            // The Padding override already runs RecalculateOffsetts here while the area flags are
            // still false, so the explicit call below is what produces the real layout.
            AutoSize = false;
            this.Size = new Size(100, 20);
            this.Padding = new Padding(1);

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

            RecalculateOffsetts();

            this.MouseDown += new MouseEventHandler(On_MouseDown);
            this.MouseUp += new MouseEventHandler(On_MouseUp);
            this.MouseMove += new MouseEventHandler(On_MouseMove);
            this.MouseLeave += new EventHandler(On_MouseLeave);
        }

        private void RecalculateOffsetts()
        {
            if(m_showLeftArea)
            {
                // With the defaults (100x20, padding 1, areas 10 wide) the left area is
                // (1,1,10,18) and the right one starts at x = 100 - 1 - 10 = 89.
                _LeftAreaRect = new Rectangle(Padding.Left, Padding.Top, m_leftAreaWidth, Height - Padding.Top - Padding.Bottom);
            }
            else
            {
                _LeftAreaRect = Rectangle.Empty;
            }

            if(m_showRightArea)
            {
                _RightAreaRect = new Rectangle(Width - Padding.Right - m_rightAreaWidth , Padding.Top, m_rightAreaWidth,
                                            Height - Padding.Top - Padding.Bottom);
            }
            else
            {
                _RightAreaRect = Rectangle.Empty;
            }

            // For the same defaults the main area is (11,1,78,18) and the line runs at y = 1 +
            // 18/2 = 10 from x 11 to 89.
            _MainAreaRec = new Rectangle(Padding.Left + _LeftAreaRect.Width, Padding.Top,
                                        Width - Padding.Left - Padding.Right - _LeftAreaRect.Width - _RightAreaRect.Width,
                                        Height - Padding.Top - Padding.Bottom);

            _MainLineStart.X = _MainAreaRec.Left;
            _MainLineStart.Y = _MainAreaRec.Top + _MainAreaRec.Height / 2;
            _MainLineEnd.X = _MainAreaRec.Right;
            _MainLineEnd.Y = _MainLineStart.Y;

            Invalidate();
        }
        /// <summary>
        /// Any move or resize makes the cached rectangles stale.
        /// </summary>
        protected override void OnBoundsChanged()
        {
            base.OnBoundsChanged();
            RecalculateOffsetts();

        }
        /// <summary>
        /// Overridden only so that a padding change rebuilds the layout.
        /// </summary>
        public override Padding Padding
        {
            get
            {
                return base.Padding;
            }
            set
            {
                base.Padding = value;
                RecalculateOffsetts();
            }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            pe.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            Draw(pe.Graphics);
        }
        private void Draw(Graphics g)
        {
            // Arrow areas are painted first; the pointer is drawn last so it lies on top of the
            // line.
            DrawLeftAndRightAreas(g);
            DrawMainArea(g);
        }
        private void DrawLeftAndRightAreas(Graphics g)
        {
            GraphicsPath leftPath;
            SizeF leftPathSize;
            PointF leftPathTrans;

            GraphicsPath rightPath;
            SizeF rightPathSize;
            PointF rightPathTrans;

            if(m_showLeftArea)
            {
                _DrawingMatrix.Reset();

                // Cloned so the translation leaves m_leftAreaPath at the origin; the offset
                // centers the 5x10 triangle, e.g. x = 1 + 10/2 - 2.5 = 3.5 and y = 1 + 18/2 - 5 =
                // 5 for the defaults.
                leftPath = m_leftAreaPath.Clone() as GraphicsPath;
                leftPathSize = leftPath.GetBounds().Size;
                leftPathTrans = new PointF(_LeftAreaRect.Left + _LeftAreaRect.Width / 2 - leftPathSize.Width / 2f,
                    _LeftAreaRect.Top + _LeftAreaRect.Height / 2 - leftPathSize.Height / 2f);


                _DrawingMatrix.Translate(leftPathTrans.X, leftPathTrans.Y);
                leftPath.Transform(_DrawingMatrix);
                leftPathSize = leftPath.GetBounds().Size;               

                // The gradient spans the translated bounds so the shading follows the shape where
                // it lands.
                using (LinearGradientBrush brush = new LinearGradientBrush(leftPath.GetBounds(), Color.RoyalBlue,
                        Color.White, LinearGradientMode.ForwardDiagonal))
                {
                    g.FillPath(brush, leftPath);
                }
                g.DrawPath(this._PointerBorderPen, leftPath);
            }

            if(m_showRightArea)
            {
                // Same centering as the left area, using the right rectangle and its own template.
                _DrawingMatrix.Reset();

                rightPath = m_rightAreaPath.Clone() as GraphicsPath;
                rightPathSize = rightPath.GetBounds().Size;
                rightPathTrans = new PointF(_RightAreaRect.Left + _RightAreaRect.Width / 2 - rightPathSize.Width / 2f,
                    _RightAreaRect.Top + _RightAreaRect.Height / 2 - rightPathSize.Height / 2f);


                _DrawingMatrix.Translate(rightPathTrans.X, rightPathTrans.Y);
                rightPath.Transform(_DrawingMatrix);
                rightPathSize = rightPath.GetBounds().Size;

                using (LinearGradientBrush brush = new LinearGradientBrush(rightPath.GetBounds(), Color.RoyalBlue,
                        Color.White, LinearGradientMode.ForwardDiagonal))
                {
                    g.FillPath(brush, rightPath);
                }
                g.DrawPath(this._PointerBorderPen, rightPath);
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
            g.DrawLine(this._MainLinePen, this._MainLineStart, this._MainLineEnd);
        }
        private void DrawTicks(Graphics g)
        {
        }
        private void DrawPointer(Graphics g)
        {            
            _DrawingMatrix.Reset();

            // Bounds are read from the untransformed clone first because GetXFromValue needs the
            // pointer width; the 8x8 ellipse's top-left is placed 4 pixels above the line so the
            // circle is centered on it.
            _PointerPath = m_pointerDefaultPath.Clone() as GraphicsPath;
            _PointerBounds = _PointerPath.GetBounds();

            PointF center = new PointF(GetXFromValue(m_value), _MainLineStart.Y - _PointerBounds.Height / 2f);
            _DrawingMatrix.Translate(center.X, center.Y);

            _PointerPath.Transform(_DrawingMatrix);
            // Taken again after translation, giving the on-screen rectangle that later clicks are
            // compared with.
            _PointerBounds = _PointerPath.GetBounds();

            using (LinearGradientBrush brush = new LinearGradientBrush(_PointerBounds,
            Color.RoyalBlue, Color.White, LinearGradientMode.ForwardDiagonal))
            {
                g.FillPath(brush, _PointerPath);
            }

            g.DrawPath(_PointerBorderPen, _PointerPath);
        }


        #region Value Calculations
        private float GetXFromValue(int value)
        {
            // Maps a value to the pointer's left edge over the main width minus the pointer width,
            // so the maximum keeps the pointer inside; with the defaults and value 50: 11 + 50 *
            // (78 - 8) / 100 = 46, so the circle spans 46 to 54.
            return _MainAreaRec.Left + (value - m_minimum) * (_MainAreaRec.Width - _PointerBounds.Width) /
                (m_maximum - m_minimum);
        }
        /// <summary>
        /// Inverse mapping for dragging, clamped at both edges and truncated by the int cast; it
        /// uses the full main width, so x = 50 gives 0 + (50 - 11) * 100 / 78 = 50.
        /// </summary>
        private int GetValueFromX(float x)
        {
            int value;
            if (x <= _MainAreaRec.Left)
            {
                value = m_minimum;
            }
            else if (x >= _MainAreaRec.Right)
            {
                value = m_maximum;
            }
            else
            {
                x -= _MainAreaRec.Left;
                value = (int)(m_minimum + x * (m_maximum - m_minimum) / _MainAreaRec.Width);
            }

            return value;
        }
        #endregion



        #region Paths Creating
        /// <summary>
        /// An 8x8 circle with its top-left at the origin, the reference point DrawPointer
        /// translates.
        /// </summary>
        private static GraphicsPath CreatePointerPath()
        {
            GraphicsPath path = new GraphicsPath();
            
            path.AddEllipse(0, 0, 8, 8);

            return path;
        }
        private static GraphicsPath CreateLeftAreaPath()
        {
            GraphicsPath path = new GraphicsPath();

            path.AddPolygon(new Point[] 
                    {
                        new Point(0,5),
                        new Point(5,0),
                        new Point(5,10)
                    });
            path.CloseAllFigures();

            return path;
        }
        private static GraphicsPath CreateRightAreaPath()
        {
            GraphicsPath path = new GraphicsPath();

            path.AddPolygon(new Point[] 
                    {
                        new Point(0,0),
                        new Point(5,5),
                        new Point(0,10)
                    });
            path.CloseAllFigures();

            return path;
        }

        #endregion


        #region Mouse
        /// <summary>
        /// Location at which a drag last updated the value.
        /// </summary>
        private Point _MouseLocation = Point.Empty;
        private void On_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Set on every left press, including presses on the arrows, so moving afterwards
                // still drags.
                _IsPointerDragged = true;


                // Arrow areas step by SmallChange; a press in the main area steps by LargeChange
                // toward the side of the pointer it hit, and a press on the pointer itself changes
                // nothing until the mouse moves.
                if (_LeftAreaRect.Contains(e.Location))
                    Value -= SmallChange;
                else if (_RightAreaRect.Contains(e.Location))
                    Value += SmallChange;
                else if (_MainAreaRec.Contains(e.Location))
                {
                    if (e.X < _PointerBounds.Left)
                        Value -= LargeChange;
                    else if (e.X > _PointerBounds.Right)
                        Value += LargeChange;
                }
            }
        }
        private void On_MouseMove(object sender, MouseEventArgs e)
        {
            // Moves within one pixel of the last handled location on both axes are ignored;
            // otherwise the value jumps to the one under the cursor.
            if (_IsPointerDragged && !IsPointsAreNeighbours(e.Location, _MouseLocation, 1, 1))
            {
                Value = GetValueFromX(e.X);
                _MouseLocation = e.Location;
            }
        }
        private void On_MouseUp(object sender, MouseEventArgs e)
        {
            _IsPointerDragged = false;
        }
        private void On_MouseLeave(object sender, EventArgs e)
        {
            _IsPointerDragged = false;
        }
        private static bool IsPointsAreNeighbours(Point point1, Point point2, Size delta)
        {
            return IsPointsAreNeighbours(point1, point2, delta.Width, delta.Height);
        }
        /// <summary>
        /// True when point1 lies within deltaX horizontally and deltaY vertically of point2, bounds
        /// included; e.g. (11,9) is a neighbour of (10,10) with deltas of 1, while (12,10) is not.
        /// </summary>
        private static bool IsPointsAreNeighbours(Point point1, Point point2, int deltaX, int deltaY)
        {
            return (!(((point1.X > (point2.X + deltaX)) || (point1.X < (point2.X - deltaX))) || ((point1.Y > (point2.Y + deltaY)) || (point1.Y < (point2.Y - deltaY)))));
        }
        #endregion


        #region Calling Events

        private void CallValueChanged()
        {
            // Raising an event with no handlers attached would throw NullReferenceException, so
            // each raise checks for subscribers first.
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
