/*
 * Shows finger positions of a touchpad or matrix-button widget inside a PictureBox that stacks two
 * bitmaps. The background bitmap holds the grid or button cells and the accumulated trace; the
 * foreground bitmap is cleared and redrawn on every paint. m_widget supplies the X axis from entry
 * 0 and the Y axis from entry 1, and their flip and swap flags map raw positions to screen cells.
 * ReCreateBmp rebuilds the bitmaps and scales on construction, on resize and when traces are
 * cleared. OnPaint calls DrawPoints, which either draws the current fingers with labels and ghost
 * points, or, in trace mode, takes the touchpad's queued samples and paints dots and joining lines
 * onto the background bitmap.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using CapSense_CSD_P4_v2_50;

namespace CapSense_CSD_P4_Tuner_v2_50
{
    public class CyTouchField : UserControl
    {
        /// <summary>
        /// The edge of each point bitmap is this value times the trace width; for example, trace
        /// width 4 gives 12 pixels.
        /// </summary>
        private const int POINT_DIAMETER = 3;
        /// <summary>
        /// Inset of each matrix-button circle inside its cell, applied on every side.
        /// </summary>
        private const int BUTTON_MARGIN = 3;
        /// <summary>
        /// Extra leftward move for a finger label that is placed to the left of its point.
        /// </summary>
        private const int XY_LABEL_OFFSET = 15;

        /// <summary>
        /// Background layer: grid or button cells plus trace dots and lines, which persist until
        /// ReCreateBmp replaces it.
        /// </summary>
        private Bitmap m_backBmp = null;
        private Bitmap m_foreBmp = null;
        private Bitmap m_point1Bmp = null;
        private Bitmap m_point2Bmp = null;
        /// <summary>
        /// Ghost bitmaps use the same colours as the finger bitmaps and are drawn at the crossed
        /// coordinates of two fingers.
        /// </summary>
        private Bitmap m_point1GhostBmp = null;
        private Bitmap m_point2GhostBmp = null;
        private Bitmap m_traceBmp = null;

        /// <summary>
        /// Insets in pixels that the touchpad scale and grid lines leave free; the matrix-button
        /// layout ignores them.
        /// </summary>
        private int m_leftShift = 0;
        private int m_rightShift = 0;
        private int m_topShift = 0;
        private int m_bottomShift = 0;

        /// <summary>
        /// Pixels per position unit on each axis; set in ReCreateBmp.
        /// </summary>
        private float m_scaleX = 0;
        private float m_scaleY = 0;

        private bool m_showTrace = false;
        private CyETracingMode m_tracingMode = CyETracingMode.Discontinuous;

        private Color m_traceColor = CyCsConst.DEFAULT_TRACE_COLOR;

        private int m_traceWidth = 4;

        /// <summary>
        /// X of the last traced sample; 0xFFFF there marks a lift-off, which in discontinuous mode
        /// lets the next touch start a new trace.
        /// </summary>
        private Point m_previousPos1 = new Point();

        /// <summary>
        /// Previous trace point in position units; an empty point means no line is drawn to the
        /// next sample.
        /// </summary>
        private Point m_traceLineStart = new Point();
        private Pen m_traceLinePen = null;

        /// <summary>
        /// Entry 0 gives the X axis and entry 1 the Y axis, so the position and flip members need
        /// at least two widgets.
        /// </summary>
        private List<CyWidget> m_widget = null;
        
        public CyTouchField(List<CyWidget> widget, List<CyScanSlot> listX, List<CyScanSlot> listY)
        {
            m_widget = widget;
            InitializeComponent();
            // This resize raises the SizeChanged handler wired up in InitializeComponent, and
            // later resizes rebuild the bitmaps through the same handler.
            Width = 10;
            Height = 10;
            
            // The pen is built before the bitmaps and is rebuilt whenever the trace colour or
            // width changes.
            InitializeTraceLinePen();
            ReCreateBmp();
        }

        public bool ShowTrace
        {
            get
            {
                return m_showTrace;
            }
            set
            {
                
                // Switching trace mode empties the touchpad's queued positions so drawing
                // continues only from new samples; widgets that are not touchpads are left
                // unchanged.
                if (((m_widget[0] as CyTouchPad) != null) && ((CyTouchPad)m_widget[0]).m_positions != null)
                {
                    ((m_widget[0] as CyTouchPad)).m_positions.Clear();
                }
                m_showTrace = value;
            }
        }

        public CyETracingMode TracingMode
        {
            get
            {
                return m_tracingMode;
            }
            set
            {
                m_tracingMode = value;
            }
        }

        public Color TraceColor
        {
            get
            {
                return m_traceColor;
            }
            set
            {
                m_traceColor = value;
                InitializeTraceLinePen();
                // Repaints the existing trace and finger-1 bitmaps at their current size instead
                // of reallocating them.
                CreatePoint(m_traceBmp, new SolidBrush(value));
                CreatePoint(m_point1Bmp, Brushes.OrangeRed);
            }
        }

        public int TraceWidth
        {
            get
            {
                return m_traceWidth;
            }
            set
            {
                // Only the finger-1 and trace bitmaps are reallocated at the new size; the
                // finger-2 and ghost bitmaps keep their old size until the next ReCreateBmp.
                m_traceWidth = value;
                //Recreate bitmaps
                m_point1Bmp = new Bitmap(POINT_DIAMETER * m_traceWidth, POINT_DIAMETER * m_traceWidth);
                m_traceBmp = new Bitmap(POINT_DIAMETER * m_traceWidth, POINT_DIAMETER * m_traceWidth);
                InitializeTraceLinePen();
                CreatePoint(m_traceBmp, new SolidBrush(TraceColor));
                CreatePoint(m_point1Bmp, Brushes.OrangeRed);
            }
        }
        /// <summary>
        /// Position range per axis: column and row API resolution for a touchpad, column and row
        /// counts for a matrix button, otherwise 100 by 100. It is swapped when FlipXY is set, so
        /// it matches swapped points.
        /// </summary>
        private Point Resolution
        {
            get
            {
                Point pt = new Point(100, 100);
                if (m_widget[0] as CyTouchPad != null)
                {
                    pt.Y = ((m_widget[0] as CyTouchPad).m_propsRows).ApiResolution;
                    pt.X = ((m_widget[0] as CyTouchPad).m_propsCols).ApiResolution;
                }
                else if (m_widget[0] as CyMatrixButton != null)
                {
                    pt.Y = (m_widget[0] as CyMatrixButton).m_rowCount;
                    pt.X = (m_widget[0] as CyMatrixButton).m_colCount;
                }
                return this.SwitchFlip(pt);
            }
        }

        /// <summary>
        /// True for touchpad and button-array types; every other type takes the matrix-cell drawing
        /// path.
        /// </summary>
        public bool IsTouchPad
        {
            get
            {
                return (m_widget[0].m_type == CySensorType.T_PAD || m_widget[0].m_type == CySensorType.BUTTON_ARRAY);
            }
        }

        private Point Pos1Actual
        {
            get
            {
                // First-finger position in raw units, with X from widget 0 and Y from widget 1.
                return new Point((int)m_widget[0].m_position, (int)m_widget[1].m_position);
            }
        }

        private Point Pos1Flipped
        {
            get
            {
                return GetFlippedPoint(Pos1Actual);
            }
        }

        private Point Pos2Actual
        {
            get
            {
                // Stays 0xFFFF on both axes unless widget 0 is a touchpad in trackpad-gesture
                // mode.
                Point pt = new Point(0xFFFF, 0xFFFF); ;
                if (m_widget[0] as CyTouchPad != null)
                {
                    CyTouchPad trPad = m_widget[0] as CyTouchPad;
                    CyTouchPad trPad2 = m_widget[1] as CyTouchPad;
                    if (trPad.IsTrackpadGesture)
                    {
                        pt = new Point(trPad.Finger2Position, trPad2.Finger2Position);
                    }
                }
                return pt;
            }
        }

        private Point Pos2Flipped
        {
            get
            {
                return GetFlippedPoint(Pos2Actual);
            }
        }

        public int LeftShift
        {
            get
            {
                return m_leftShift;
            }
            set
            {
                m_leftShift = value;
            }
        }

        public int RightShift
        {
            get
            {
                return m_rightShift;
            }
            set
            {
                m_rightShift = value;
            }
        }

        public int TopShift
        {
            get
            {
                return m_topShift;
            }
            set
            {
                m_topShift = value;
            }
        }

        public int BottomShift
        {
            get
            {
                return m_bottomShift;
            }
            set
            {
                m_bottomShift = value;
            }
        }


        /// <summary>
        /// Each axis takes its mirror flag from its own widget, while the X/Y swap flag comes only
        /// from widget 0.
        /// </summary>
        public bool FlipX
        {
            get { return m_widget[0].m_fliped; }
        }

        public bool FlipY
        {
            get { return m_widget[1].m_fliped; }
        }

        public bool FlipXY
        {
            get { return m_widget[0].m_flipedXY; }
        }


        /// <summary>
        /// Resetting the line start stops the next dot from being joined to the old trace; the new
        /// background bitmap wipes the drawn trace and redraws the grid.
        /// </summary>
        public void ClearTraces()
        {
            m_traceLineStart = new Point();
            ReCreateBmp();
        }

        public void ReCreateBmp()
        {
            m_foreBmp = new Bitmap(Width, Height);
            m_backBmp = new Bitmap(Width, Height);

            // Usable pixels divided by the position range; for example, width 380, no shifts and
            // Resolution.X 100 give 3.8 pixels per unit.
            m_scaleX = (float)(Width - LeftShift - RightShift) / (Resolution.X);
            m_scaleY = (float)(Height - TopShift - BottomShift) / (Resolution.Y);

            m_point1Bmp = new Bitmap(POINT_DIAMETER * m_traceWidth, POINT_DIAMETER * m_traceWidth);
            m_point2Bmp = new Bitmap(POINT_DIAMETER * m_traceWidth, POINT_DIAMETER * m_traceWidth);
            m_point1GhostBmp = new Bitmap(POINT_DIAMETER * m_traceWidth, POINT_DIAMETER * m_traceWidth);
            m_point2GhostBmp = new Bitmap(POINT_DIAMETER * m_traceWidth, POINT_DIAMETER * m_traceWidth);
            m_traceBmp = new Bitmap(POINT_DIAMETER * m_traceWidth, POINT_DIAMETER * m_traceWidth);

            CreatePoint(m_point1Bmp, Brushes.OrangeRed);
            CreatePoint(m_point1GhostBmp, Brushes.OrangeRed);
            CreatePoint(m_point2Bmp, Brushes.Blue);
            CreatePoint(m_point2GhostBmp, Brushes.Blue);
            CreatePoint(m_traceBmp, new SolidBrush(TraceColor));

            // The foreground bitmap is shown over the background bitmap, and both are stretched to
            // the picture box.
            pictureBoxMain.Image = m_foreBmp;
            pictureBoxMain.BackgroundImage = m_backBmp;

            using (Graphics g = Graphics.FromImage(m_backBmp))
            {
                g.Clear(Color.Transparent);

                if (IsTouchPad)
                {
                    // Grid lines fall every 30 pixels from 30 onward; vertical lines span between
                    // the top and bottom shifts, and horizontal lines between the left and right
                    // shifts.
                    for (int i = 30; i < m_backBmp.Width; i += 30)
                    {
                        g.DrawLine(Pens.Gray, i, TopShift, i, m_backBmp.Height - BottomShift);
                    }

                    for (int j = 30; j < m_backBmp.Height; j += 30)
                    {
                        g.DrawLine(Pens.Gray, LeftShift, j, m_backBmp.Width - RightShift, j);
                    } 
                }
                else
                {
                    // For matrix buttons one cell per row or column fills the whole control, with
                    // no shifts.
                    m_scaleX = (float)Width / (Resolution.X);
                    m_scaleY = (float)Height / (Resolution.Y);

                    for (int i = 0; i <= Resolution.X; i++)
                    {
                        for (int j = 0; j <= Resolution.Y; j++)
                        {
                            g.FillEllipse(Brushes.LightGreen, i * m_scaleX + BUTTON_MARGIN, j * m_scaleY + BUTTON_MARGIN, m_scaleX - BUTTON_MARGIN * 2, m_scaleY - BUTTON_MARGIN * 2);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Paints a filled disc only for touchpads; for matrix buttons the bitmaps stay blank
        /// because DrawPoint fills cells directly.
        /// </summary>
        private void CreatePoint(Bitmap bitmap, Brush brush)
        {
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                if (IsTouchPad)
                {
                    g.TextRenderingHint = TextRenderingHint.AntiAlias;
                    g.FillEllipse(brush, 0, 0, bitmap.Width, bitmap.Height);
                }
            }
        }

        /// <summary>
        /// Points carrying 0xFFFF on either axis pass through unchanged. Others are swapped first
        /// and then mirrored into 0 to Resolution-1; for example, X 30 with range 100 and FlipX
        /// becomes 69.
        /// </summary>
        private Point GetFlippedPoint(Point point)
        {
            if (point.X != 0xFFFF && point.Y != 0xFFFF)
            {
                point = SwitchFlip(point);
                if (FlipX)
                {
                    point.X = Resolution.X - point.X - 1;
                }
                if (FlipY)
                {
                    point.Y = Resolution.Y - point.Y - 1;
                }
            }
            return point;
        }

        private void DrawPoints()
        {
            using (Graphics g = Graphics.FromImage(m_foreBmp))
            {
                g.Clear(Color.Transparent);
                g.TextRenderingHint = TextRenderingHint.AntiAlias;
                if (IsTouchPad)
                {
                    if(!m_showTrace)
                    {
                        // One finger draws only finger 1. Two fingers draw both fingers plus two
                        // ghosts that pair each finger's X with the other finger's Y.
                        if (Pos1Actual.X != 0xFFFF && Pos2Actual.X == 0xFFFF)
                        {
                            DrawPoint(g, Pos1Flipped, Pos1Actual, m_point1Bmp, 1);
                        }
                        else if (Pos2Actual.X != 0xFFFF)
                        {
                            DrawPoint(g, Pos1Flipped, Pos1Actual, m_point1Bmp, 1);
                            DrawPoint(g, Pos2Flipped, Pos2Actual, m_point2Bmp, 2);

                            Point pt1 = new Point(Pos1Actual.X, Pos2Actual.Y);
                            Point pt1r = new Point(Pos1Flipped.X, Pos2Flipped.Y);
                            DrawPoint(g, pt1r, pt1, m_point1GhostBmp, 1);

                            Point pt2 = new Point(Pos2Actual.X, Pos1Actual.Y);
                            Point pt2r = new Point(Pos2Flipped.X, Pos1Flipped.Y);
                            DrawPoint(g, pt2r, pt2, m_point2GhostBmp, 2);
                        }
                    }
                    else if(m_widget[0] as CyTouchPad != null)
                    {
                        CyTouchPad trPad = m_widget[0] as CyTouchPad;
                        // Each queued sample holds four values: finger-1 X and Y, then finger-2 X
                        // and Y.
                        List<List<UInt16>> currentPos = new List<List<UInt16>>();
                        if (trPad.m_positions != null)
                            trPad.m_positions.Dequeue(ref currentPos);
                        for (int i = 0; i < currentPos.Count; i++)
                        {
                            Point pos1 = new Point((int)currentPos[i][0], (int)currentPos[i][1]);
                            Point pos2 = new Point((int)currentPos[i][2], (int)currentPos[i][3]);
                            if (pos1.X != 0xFFFF)
                            {
                                pos1 = this.GetFlippedPoint(pos1);
                             }
                            // In discontinuous mode, a single-finger sample that follows a
                            // lift-off clears the old trace before the new touch is drawn.
                            if (pos2.X == 0xFFFF)
                            {
                                if (m_tracingMode == CyETracingMode.Discontinuous && m_previousPos1.X == 0xFFFF && pos1.X != 0xFFFF)
                                {
                                    ClearTraces();
                                }
                            }
                            else
                            {
                                // Two-finger samples are not traced. Discontinuous mode clears the
                                // trace, and the reset line start keeps the next single-finger dot
                                // from being joined across; continue leaves m_previousPos1
                                // unchanged.
                                if(m_tracingMode == CyETracingMode.Discontinuous)
                                {
                                    ClearTraces();
                                }
                                m_traceLineStart = new Point();
                                continue;
                            }
                            float x = pos1.X * m_scaleX;
                            float y = pos1.Y * m_scaleY;

                            // Drawn on the background bitmap so the trace survives the foreground
                            // clear on each paint.
                            using (Graphics gr = Graphics.FromImage(m_backBmp))
                            {
                                gr.DrawImage(m_traceBmp, x, y);
                                if (!m_traceLineStart.IsEmpty )
                                {
                                    if (m_traceLineStart.X != pos1.X || m_traceLineStart.Y != pos1.Y)
                                    {
                                        // No line is drawn from or to a lift-off sample that
                                        // carries 0xFFFF.
                                        if (m_traceLineStart.X != 0xFFFF || m_traceLineStart.Y != 0xFFFF)
                                        {
                                            if (pos1.X != 0xFFFF || pos1.Y != 0xFFFF)
                                            {
                                                // Line ends are moved by 3*width/2, the centre of
                                                // the dot bitmap whose edge is 3*width; with width 4
                                                // the offset is 6 pixels.
                                                Point pos1base = new Point((int)(m_traceLineStart.X*m_scaleX + 3*m_traceWidth/2),
                                                                            (int)(m_traceLineStart.Y*m_scaleY + 3*m_traceWidth/2));
                                                Point pos2base = new Point((int)(pos1.X * m_scaleX + 3 * m_traceWidth / 2),
                                                                            (int)(pos1.Y * m_scaleY + 3 * m_traceWidth / 2));
                                                gr.DrawLine(m_traceLinePen, pos1base, pos2base);
                                            }
                                        }
                                    }
                                }
                                m_traceLineStart = pos1;
                            }
                            // Only X is kept, since a lift-off is detected from X alone.
                            m_previousPos1.X = pos1.X;
                        }
                    }
                }
                else
                {
                    if (Pos1Actual.X != 0xFFFF)
                    {
                        DrawPoint(g, Pos1Flipped, Pos1Actual, m_point1Bmp, 1);
                    }
                }
            }
        }
        
        /// <summary>
        /// Draws at the flipped screen cell but labels the point with its raw position, so the text
        /// shows the values the sensor reports.
        /// </summary>
        private void DrawPoint(Graphics g, Point drawPosition, Point actualPosition, Bitmap pointBmp, int fingerNumber)
        {
            if (IsTouchPad)
            {
                float x = drawPosition.X * m_scaleX;
                float y = drawPosition.Y * m_scaleY;
                g.DrawImage(pointBmp, x, y);

                string text = String.Format("Finger {0}: ({1:0}, {2:0})", fingerNumber, actualPosition.X, actualPosition.Y);
                Size textSize = TextRenderer.MeasureText(text, SystemFonts.StatusFont);

                float textX = x + 3 * m_traceWidth;
                float textY = y - 3 * m_traceWidth;
                // When the label would run past the right edge, it moves to the left of the point,
                // past the point's width and the label offset.
                if (textX > m_foreBmp.Width - (textSize.Width))
                {
                    textX = textX - (textSize.Width) - 3 * m_traceWidth - XY_LABEL_OFFSET;
                }
                g.DrawString(text, SystemFonts.StatusFont,
                                        Brushes.Black, textX, textY);
            }
            else
            {
                // Matrix buttons fill the whole touched cell, inset by the margin, instead of
                // drawing a bitmap.
                g.FillEllipse(Brushes.Salmon, drawPosition.X * m_scaleX + BUTTON_MARGIN, drawPosition.Y * m_scaleY + BUTTON_MARGIN, m_scaleX - BUTTON_MARGIN * 2, m_scaleY - BUTTON_MARGIN * 2);
            }
        }

        private Point SwitchFlip(Point p)
        {
            Point pNew = p;
            if (FlipXY)
            {
                pNew.X = p.Y;
                pNew.Y = p.X;
            }
            return pNew;
        }

        private void InitializeTraceLinePen()
        {
            // The trace line is twice as wide as the trace width setting.
            float penWidth = m_traceWidth * 2;
            
            m_traceLinePen = new Pen(m_traceColor, penWidth);
        }

        private void CyTouchField_SizeChanged(object sender, EventArgs e)
        {

            ReCreateBmp();
        }
        /// <summary>
        /// The points are redrawn on every paint, after the base paint.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            DrawPoints();
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.PictureBox pictureBoxMain;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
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
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.pictureBoxMain);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "CyTouchField";
            this.Size = new System.Drawing.Size(380, 346);
            this.SizeChanged += new System.EventHandler(this.CyTouchField_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMain)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
