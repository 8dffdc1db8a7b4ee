using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.XPath;
 
namespace CapSense.Tuner

{
    public class CyTouchField : System.Windows.Forms.UserControl
    {
        private const int POINT_DEFAULT_DIAMETER = 3;
        private const int MATRIX_BUTTON_MARGIN = 3;

        #region Class Variables
        private System.Drawing.Bitmap m_backBmp;
        private System.Drawing.Bitmap m_foreBmp;
        private System.Drawing.Bitmap m_point1Bmp;
        private System.Drawing.Bitmap m_point2Bmp;
        private System.Drawing.Bitmap m_point1GhostBmp;
        private System.Drawing.Bitmap m_point2GhostBmp;
        private System.Drawing.Bitmap m_traceBmp;
        private CyETracingMode m_tracingMode = CyETracingMode.Discontinuous;
        private System.Drawing.Color m_traceColor = CyTunerConst.DefaultTraceColor;
        private float m_scaleX;
        private float m_scaleY;
        private bool m_showTrace;
        private int m_traceWidth = 4;
        private System.Drawing.Point m_previousPos1;
        private System.Drawing.Point m_traceLineStart;
        private System.Drawing.Pen m_traceLinePen;
        private Dictionary<System.Drawing.Point,CyCsxNode> m_matrixButtonsMap= new Dictionary<System.Drawing.Point, CyCsxNode>();
        private Point m_mbSelectedXY=new Point(-1,-1);
        private Point m_mbSelectedNode=new Point(-1,-1);
        #endregion
        #region Constructor
        public CyTouchField(CyWidget widget)
        {
            InitializeComponent();
            m_widget = widget;
            // The point diameter is 3 times the trace width. The default of 4 gives 12 px, half of
            // which is 6.
            m_pointWidth = POINT_DEFAULT_DIAMETER * m_traceWidth;
            m_halfPointWidth = m_pointWidth / 2;
            this.Width = 10;
            this.Height = 10;
            InitializeTraceLinePen();
            // Builds the bitmaps at the provisional 10 x 10 size. SizeChanged rebuilds them once
            // the real size is known.
            ReCreateBmp(true);
            this.SizeChanged += CyTouchField_SizeChanged;
            // The picture box fills the whole control and receives the mouse events, so clicks are
            // hooked on the child controls.
            foreach (Control c in Controls)
            {
                c.MouseDown += CyTouchField_MouseDown;
            }
        }
        #endregion
        #region private properties
        private Point Resolution
        {
            get
            {
                // Other widget types fall back to a 100 x 100 grid. The result is swapped when
                // FlipXY is set, so X and Y are screen axes.
                var resol = new Point(100, 100);
                if (IsTouchPad)
                {
                    resol.Y = m_widget.Properties.MaxYPosition;
                    resol.X = m_widget.Properties.MaxXPosition;
                } else if (IsMatrixButtons)
                {
                    resol.Y = m_widget.RowCount;
                    resol.X = m_widget.ColumnCount;
                }
                return SwitchFlip(resol);
            }
        }
        private bool IsTouchPad
        {
            get { return m_widget.Type == CyEWidgetType.Touchpad; }
        }
        private bool IsMatrixButtons
        {
            get { return m_widget.Type == CyEWidgetType.MatrixButtons; }
        }        
        private Point Pos1Actual
        {
            get
            {
                if (m_widget.Type == CyEWidgetType.MatrixButtons)
                {
                    return new Point(m_widget.Properties.PosColumn, m_widget.Properties.PosRow);
                }
                return new Point(m_widget.Properties.PosX, m_widget.Properties.PosY);
            }
        }
        private System.Collections.Generic.List<Point> GetCsxMatrixButtonPositions()
        {
            var positions=new List<Point>();
            // Only sensors reporting IsActive are drawn as touched. Every entry is expected to be
            // a CyCsxSensor.
            for (int i = 0; i < m_widget.Sensors.Count; i++)
            {
                var node= m_widget.Sensors[i] as CyCsxSensor;
#if CAPSENSE_P4_V3_0
                if (node.IsTouched)
#else
                if (node.IsActive)
#endif
                {
                    positions.Add(new Point(node.IndexRx, node.IndexTx));
                }
            }
            return positions;
        }
        private Point Pos1Flipped
        {
            get { return GetFlippedPoint(Pos1Actual); }
        }
     
        private bool FlipX {get { return m_widget.FlippedX; }}
        private bool FlipY { get { return m_widget.FlippedY; } }
        private bool FlipXY { get { return m_widget.FlippedXY; } }
        private bool IsCsx
        {
            get { return m_widget.Mode == CyESensingMode.CSX; }
        }
        #endregion
        #region Public Members
        /// <summary> Clear Tracing Info
        /// 
        /// </summary>
        public void ClearTraces()
        {
            // Resets the line start to the "no start" value so the first point after clearing is
            // not joined to an old one.
            m_traceLineStart = new Point();
            ReCreateBmp(true);
        }
        public void ReCreateBmp(bool reinitMbCoordinates)
        {
            m_foreBmp = new Bitmap(Width, Height);
            m_backBmp = new Bitmap(Width, Height);
            // Pixels per sensor unit. For example, a width of 300 with Resolution.X = 10 gives 30
            // px per column.
            m_scaleX = (float)this.Width / Resolution.X;
            m_scaleY = (float)Height / Resolution.Y;
            m_point1Bmp = new Bitmap(m_pointWidth, m_pointWidth);
            m_point2Bmp = new Bitmap(m_pointWidth, m_pointWidth);
            m_point1GhostBmp = new Bitmap(m_pointWidth, m_pointWidth);
            m_point2GhostBmp = new Bitmap(m_pointWidth, m_pointWidth);
            m_traceBmp = new Bitmap(m_pointWidth, m_pointWidth);
            CreatePoint(m_point1Bmp, Brushes.OrangeRed);
            CreatePoint(m_point1GhostBmp, Brushes.OrangeRed);
            CreatePoint(m_point2Bmp, Brushes.Blue);
            CreatePoint(m_point2GhostBmp, Brushes.Blue);
            CreatePoint(m_traceBmp, new SolidBrush(TraceColor));
            pictureBoxMain.Image = m_foreBmp;
            pictureBoxMain.BackgroundImage = m_backBmp;

            using (Graphics g = System.Drawing.Graphics.FromImage(m_backBmp))
            {
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                g.Clear(Color.Transparent);
                if (IsTouchPad)
                {
                    // Draws a fixed 30 px grid, independent of sensor resolution.
                    for (int i = 30; i < m_backBmp.Width; i += 30)
                    {
                        g.DrawLine(Pens.Gray, i, 0, i, m_backBmp.Height);
                    }
                    for (int i = 30; i < m_backBmp.Height; i += 30)
                    {
                        g.DrawLine(Pens.Gray, 0, i, m_backBmp.Width, i);
                    }
                }
                else
                {
                    m_scaleX = (float)Width/Resolution.X;
                    m_scaleY = (float)Height/Resolution.Y;
                    // The hit-test map is rebuilt only on request. Otherwise the existing map is
                    // kept, and Add would throw on duplicate cells if it were not cleared first.
                    if (reinitMbCoordinates)
                    {
                        m_matrixButtonsMap.Clear();
                    }
                    var drawColor = IsCsx ? CyTunerConst.UntouchedSensorColor : CyTunerConst.DisabledSensorColor;
                    using (var brush = new SolidBrush(drawColor))
                    {
                        // Each button fills its cell minus a margin on both sides. With 30 px
                        // cells and a 3 px margin, the button is 24 px wide.
                        var width = m_scaleX - 2 * MATRIX_BUTTON_MARGIN;
                        var height = m_scaleY - 2 * MATRIX_BUTTON_MARGIN;
                        for (int ix = 0; ix < Resolution.X; ix++)
                        {
                            for (int iy = 0; iy < Resolution.Y; iy++)
                            {
                                var x = (float)ix * m_scaleX+MATRIX_BUTTON_MARGIN;
                                var y = (float)iy * m_scaleY + MATRIX_BUTTON_MARGIN;
                                g.FillEllipse(brush, x,y, width, height);
                                if (reinitMbCoordinates)
                                {
                                    // Stores the button centre and radius in control pixels. These
                                    // are used for hit-testing clicks and for drawing outlines.
                                    var mbnode = new CyCsxNode(new Point((int) (x + (width/2)), (int) (y + (height/2))),
                                                               (int)(width/2));
                                    m_matrixButtonsMap.Add(new Point(ix,iy), mbnode);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Passing null clears the selection. The node is stored as sensor indices and flipped when
        /// drawn.
        /// </summary>
        public void SelectCsxMatrixButtonNode(CyCsxSensor node)
        {
           if (node == null)
           {
               m_mbSelectedNode.X = -1;
               m_mbSelectedNode.Y = -1;
           }
           else
           {
               m_mbSelectedNode.X = node.IndexRx;
               m_mbSelectedNode.Y = node.IndexTx;
           }
           pictureBoxMain.Invalidate();
        }
        #endregion
        #region Events
        public event EventHandler<CySensorEventArgs> MatrixButtonCsxNodeSelected;

        #endregion
        #region Private Helpers

        private void CreatePoint(System.Drawing.Bitmap bitmap, Brush brush)
        {
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap))
            {
               g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
               // Only touchpad point bitmaps get a dot. For matrix buttons they stay blank, and
               // DrawPoint fills ellipses directly instead.
               if (IsTouchPad)
               {
                 g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                   g.FillEllipse(brush, 0, 0, bitmap.Width, bitmap.Height);   
               }
            }
        }
        
        /// <summary>
        /// Maps a sensor coordinate to a grid cell on screen. A coordinate equal to ushort.MaxValue
        /// means "no touch" and is returned unchanged, so callers can still test for it afterwards.
        /// The axes are swapped first, then mirrored against the swapped Resolution, so the mirror
        /// conditions refer to screen axes.
        /// </summary>
        private Point GetFlippedPoint(Point point)
        {
            if (point.X != ushort.MaxValue && point.Y != ushort.MaxValue)
            {
                point = SwitchFlip(point);
                // When FlipXY is set, the axes have already been swapped, so the other flag
                // decides the X mirror.
                if ((!FlipXY && FlipX) || (FlipXY && FlipY))
                {
                    var resol = Resolution;
                    point.X = resol.X - point.X - 1;
                }
                // Y is mirrored by default and left as is only when the matching flip flag is set.
                // For example, with Resolution.Y = 100, Y = 10 becomes 89.
                if (!(!FlipXY && FlipY || FlipXY && FlipX))
                {
                    point.Y = Resolution.Y - point.Y - 1;
                }
            }
            return point;
        }

        private void DrawPoints()
        {
            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(m_foreBmp))
            {
                // The foreground is rebuilt from scratch on every paint. Only the background keeps
                // history.
                g.Clear(Color.Transparent);
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                if (IsTouchPad)
                {
                    if (!m_showTrace)
                    {
                        if (Pos1Actual.X != ushort.MaxValue)
                        {
                            DrawPoint(g, Pos1Flipped, Pos1Actual, m_point1Bmp, 1);
                        }
                    }
                    // Draw trace path
                    else
                    {
                        var positions = new List<List<ushort>>();
                        // Dequeue fills the list with every position buffered since the last
                        // paint, so all samples are traced, not just the latest one. Each entry
                        // holds x1, y1, x2, y2.
                        if (m_widget.Positions != null) m_widget.Positions.Dequeue(out positions);  
                        for (int i = 0; i < positions.Count; i++)
                        {
                            var pos1 = new Point(positions[i][0], positions[i][1]);
                            var pos2 = new Point(positions[i][2], positions[i][3]);
                            if (pos1.X != ushort.MaxValue)
                            {
                                pos1 = GetFlippedPoint(pos1);
                            }

                            // A second finger (pos2 present) is not traced. It ends the current
                            // line segment so the next point does not join across the gap, and in
                            // Discontinuous mode it also wipes the traces.
                            if (pos2.X == ushort.MaxValue)
                            {
                                // In Discontinuous mode, a finger landing after a lift (previous X
                                // was "no touch") starts a fresh trace.
                                if (m_tracingMode == CyETracingMode.Discontinuous && m_previousPos1.X == ushort.MaxValue &&
                                    pos1.X != ushort.MaxValue)
                                {
                                   ClearTraces(); 
                                }   
                            }
                            else
                            {
                                if (m_tracingMode == CyETracingMode.Discontinuous)
                                {
                                     ClearTraces();
                                }
                                m_traceLineStart = new Point();
                                continue;
                            }

                            //Calc position
                            var pointPosition = new PointF(pos1.X*m_scaleX, pos1.Y*m_scaleY);

                            //Draw trace
                            using (System.Drawing.Graphics gb = Graphics.FromImage(m_backBmp))
                            {
                                gb.DrawImage(m_traceBmp, pointPosition.X, pointPosition.Y);

                                //Connect traces
                                if (!m_traceLineStart.IsEmpty
                                    && (m_traceLineStart.X != pos1.X || m_traceLineStart.Y != pos1.Y)
                                    && (m_traceLineStart.X != ushort.MaxValue || m_traceLineStart.Y != ushort.MaxValue)
                                    && (pos1.X != ushort.MaxValue || pos1.Y != ushort.MaxValue))
                                {
                                    // Both ends are shifted by half the point width so the line
                                    // runs through the centres of the trace dots, which are drawn
                                    // from their top-left corner.
                                    var startPoint = new Point((int)(m_traceLineStart.X * m_scaleX + m_pointWidth / 2), (int)(m_traceLineStart.Y * m_scaleY + m_pointWidth / 2));
                                    var endPoint = new Point((int)(pos1.X * m_scaleX + m_pointWidth / 2), (int)(pos1.Y * m_scaleY + m_pointWidth / 2));
                                    gb.DrawLine(m_traceLinePen, startPoint, endPoint);

                                }
                            }
                            // Remember this point so the next sample is joined to it, even when it
                            // is a "no touch" marker. The check above keeps such markers from
                            // being joined.
                            m_traceLineStart = pos1;

                            m_previousPos1.X = pos1.X;
                        }
                    }
                }
                else if (IsCsx)
                {
                    var allPoints=GetCsxMatrixButtonPositions();
                    for (int i = 0; i < allPoints.Count; i++)
                    {
                        DrawPoint(g,GetFlippedPoint(allPoints[i]), allPoints[i], m_point1Bmp, 1);
                    }
                    // An unselected node (-1,-1) maps outside the grid after flipping, so no
                    // button gets the selection ring.
                    DrawMatrixButtonOutline(GetFlippedPoint(m_mbSelectedNode));
                }
                else
                {
                    if (Pos1Actual.X != ushort.MaxValue)
                    {
                        DrawPoint(g, Pos1Flipped, Pos1Actual, m_point1Bmp, 1);
                    }
                }
            }
        }

        private void DrawPoint(System.Drawing.Graphics g, System.Drawing.Point drawPosition, Point actualPosition, System.Drawing.Bitmap pointBmp, int fingerNumber)
        {
            if (IsTouchPad)
            {
                float xPos = drawPosition.X;
                float yPos = drawPosition.Y;
                // Clamps to the touchpad maximum so a point at the edge stays on the surface.
                if (xPos > m_widget.Properties.MaxXPosition)
                {
                    xPos = m_widget.Properties.MaxXPosition;
                }
                if (yPos > m_widget.Properties.MaxYPosition)
                {
                    yPos = m_widget.Properties.MaxYPosition;
                }
                // Offsets by half the point size so the dot is centred on the position.
                xPos = (float)(xPos * m_scaleX) - m_halfPointWidth;
                yPos = (float)(yPos * m_scaleY) - m_halfPointWidth;
                g.DrawImage(pointBmp, xPos, yPos);
                // Draw Text
                var text = string.Format("{0:0}, {1:0}", actualPosition.X, actualPosition.Y);
                var size = TextRenderer.MeasureText(text, SystemFonts.StatusFont);
                var left = xPos + m_pointWidth;
                var top = yPos - m_pointWidth;
                // Moves the label to the left of the dot when it would run off the right edge, and
                // below the dot when it would run off the top.
                if (left > m_foreBmp.Width - size.Width)
                {
                    left = left - size.Width - m_pointWidth;
                }
                if (top < 0)
                {
                    top = top + size.Height + m_pointWidth;
                }
                g.DrawString(text, SystemFonts.StatusFont, Brushes.Black, left, top);
            }
            else
            {
                g.FillEllipse(Brushes.Salmon,drawPosition.X * m_scaleX + MATRIX_BUTTON_MARGIN, drawPosition.Y * m_scaleY+MATRIX_BUTTON_MARGIN, m_scaleX - 2 * MATRIX_BUTTON_MARGIN, m_scaleY - 2 * MATRIX_BUTTON_MARGIN);    
            }
        }

        private void DrawMatrixButtonOutline(Point point)
        {
            using (var g = System.Drawing.Graphics.FromImage(m_foreBmp))
            {
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                using (var pen=new Pen(CyTunerConst.SensorOutlineColor))
                {
                    foreach (var mbm in m_matrixButtonsMap)
                    {
                        var left = mbm.Value.Center.X - mbm.Value.Radius;
                        var top = mbm.Value.Center.Y  - mbm.Value.Radius;
                        

                        // d is the diameter of the outline circle.
                        var d = mbm.Value.Radius + mbm.Value.Radius;
                        g.DrawEllipse(pen, left, top, d, d);
                        if (mbm.Key.X == point.X && mbm.Key.Y == point.Y)
                        {
                            using (var p1 = new Pen(CyTunerConst.SensorSelectedColor))    
                            {
                                p1.Width = 2;
                                g.DrawEllipse(p1, left, top, d, d);    
                            }
                        }
                    }
                }
            }
        }

        private System.Drawing.Point SwitchFlip(System.Drawing.Point p)
        {
            Point tp = p;
            if (FlipXY)
            {
                tp.X = p.Y;
                tp.Y = p.X;
            }
            return tp;
        }

        private void InitializeTraceLinePen()
        {
            // The connecting line is twice the trace width, so it is as thick as the trace dots
            // are wide relative to the width setting.
            float penWidth = m_traceWidth * 2;
            m_traceLinePen = new System.Drawing.Pen(m_traceColor, penWidth);
        }

        private void OnMatrixButtonCsxNodeSelected(object sender, CySensorEventArgs e)
        {
            var handler = MatrixButtonCsxNodeSelected;
            if (handler != null) handler(sender, e);
        }
        #endregion
        #region Event Handlers
        private void CyTouchField_SizeChanged(object sender, EventArgs e)
        {
            ReCreateBmp(true);
        }

        private void CyTouchField_MouseDown(object sender, MouseEventArgs e)
        {
            if (IsCsx && e.Button == MouseButtons.Left)
            {
                // Only the first button whose box contains the click is taken. If the click hits
                // no button, m_mbSelectedXY keeps its previous cell.
                foreach (var mbm in m_matrixButtonsMap)
                {
                    if (mbm.Value.IsInCircle(e.X, e.Y))
                    {
                        m_mbSelectedXY.X = mbm.Key.X;
                        m_mbSelectedXY.Y = mbm.Key.Y;
                        break;
                    }
                }
                pictureBoxMain.Invalidate();
                foreach (CyCsxSensor sensor in m_widget.Sensors)
                {
                   // Turns the clicked grid cell back into sensor Rx/Tx indices. GetFlippedPoint
                   // swaps when FlipXY is set, so the cell is swapped before and after to cancel
                   // that swap and undo only the mirroring.
                   var point= FlipXY? SwitchFlip(GetFlippedPoint(SwitchFlip(m_mbSelectedXY))): GetFlippedPoint(m_mbSelectedXY);
                    if (sensor.IndexRx == point.X && sensor.IndexTx == point.Y)
                    {
                        m_mbSelectedNode.X = sensor.IndexRx;
                        m_mbSelectedNode.Y = sensor.IndexTx;
                        var args = new CySensorEventArgs(sensor, CyESensorSelectAction.WidgetControl);
                        // Listeners receive a control built on the first sensor as sender. The
                        // sensor that was actually clicked is carried in args.
                        OnMatrixButtonCsxNodeSelected(new CySensorControl(m_widget.Sensors[0]), args);
                        break;
                    }
                }
            }
        }
        #endregion
        #region Overwritten Members

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            DrawPoints();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_backBmp != null) m_backBmp.Dispose();
                if (m_foreBmp != null) m_foreBmp.Dispose();
                if (m_point1Bmp != null) m_point1Bmp.Dispose();
                if (m_point2Bmp != null) m_point2Bmp.Dispose();
                if (m_point1GhostBmp != null) m_point1GhostBmp.Dispose();
                if (m_point2GhostBmp != null) m_point2GhostBmp.Dispose();
                if (m_traceBmp != null) m_traceBmp.Dispose();
                if (m_traceLinePen != null) m_traceLinePen.Dispose();
                if (components != null) components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Designer Members for read/write

        #region Designer Generated Code

        private void InitializeComponent()
        {
            this.pictureBoxMain = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMain)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBoxMain
            // 
            this.pictureBoxMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBoxMain.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxMain.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBoxMain.Name = "pictureBoxMain";
            this.pictureBoxMain.Size = new System.Drawing.Size(380, 346);
            this.pictureBoxMain.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxMain.TabIndex = 0;
            this.pictureBoxMain.TabStop = false;
            // 
            // CyTouchField
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.pictureBoxMain);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "CyTouchField";
            this.Size = new System.Drawing.Size(380, 346);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMain)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    #endregion
        public bool ShowTrace
        {
            get { return m_showTrace; }
            set {
                // Clears buffered positions so switching modes does not replay stale samples.
                if (IsTouchPad && m_widget.Positions!=null)
                {
                    m_widget.Positions.Clear();
                }
                m_showTrace = value;
            }
        }

        public CyETracingMode TracingMode
        {
            get { return m_tracingMode; }
            set { m_tracingMode = value; }
        }

        public System.Drawing.Color TraceColor
        {
            get { return m_traceColor; }
            set
            {
                m_traceColor = value;
                InitializeTraceLinePen();                
                // Redraws the existing bitmaps in place. Their size follows TraceWidth, not the
                // colour.
                CreatePoint(m_traceBmp, new SolidBrush(value));
                CreatePoint(m_point1Bmp, Brushes.OrangeRed);
            }
        }

        public int TraceWidth
        {
            get { return m_traceWidth; }
            set
            {
                m_traceWidth = value;
                m_pointWidth = POINT_DEFAULT_DIAMETER * m_traceWidth;
                m_halfPointWidth = m_pointWidth / 2;
                // New bitmaps are needed because their size depends on the width. Only point 1 and
                // the trace bitmap are rebuilt here.
                m_point1Bmp = new Bitmap(m_pointWidth, m_pointWidth);
                m_traceBmp = new Bitmap(m_pointWidth, m_pointWidth);
                InitializeTraceLinePen();
                CreatePoint(m_traceBmp, new SolidBrush(TraceColor));
                CreatePoint(m_point1Bmp, Brushes.OrangeRed);
            }
        }

        #region controls variables
        private PictureBox pictureBoxMain;
        #endregion
        #region designer variables
        private System.ComponentModel.IContainer components;
        private CyWidget m_widget;
        private int m_pointWidth;
        private int m_halfPointWidth;
        #endregion

        /// <summary>
        /// A matrix button's centre and radius in control pixels, keyed in the map by its grid
        /// cell.
        /// </summary>
        class CyCsxNode
        {
            public CyCsxNode(Point center, int radius)
            {
                Center = center;
                Radius = radius;
            }
            public Point Center { get; set; }
            public int Radius { get; set; }

            /// <summary>
            /// This tests the bounding square, not the circle, so clicks in the corners around a
            /// button still count as hits.
            /// </summary>
            public bool IsInCircle(int x, int y)
            {
                return x <= Center.X + Radius && x >= Center.X - Radius && y <= Center.Y + Radius &&
                       y >= Center.Y - Radius;
            }
            public override string ToString()
            {
                return string.Format("Center = {0} Radius = {1}", Center, Radius);
            }
        }
    }
}
