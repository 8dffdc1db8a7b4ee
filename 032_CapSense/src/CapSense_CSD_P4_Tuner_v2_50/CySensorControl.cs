/*
 * A Windows Forms control that draws one CapSense sensor from a scan slot and repaints it as that
 * slot's touched flag and signal value change. SetControlRegion builds the outline for the widget
 * type: square, circle, chevron, rectangle or ring sector. It then calls SetBar to place the
 * signal bar, offsets the outline so the bar fits inside, and calls SetIndexLocation to place the
 * index and SNR text. These paths become the control's Region and size. Painting uses two bitmaps
 * on the inner PictureBox: a static background and a foreground redrawn by UpdateForeBmp. ScanSlot
 * must be set before any geometry call, and m_tunProps before clicks or state updates.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using CapSense_CSD_P4_v2_50;

namespace CapSense_CSD_P4_Tuner_v2_50
{
    public class CySensorControl : UserControl
    {
        /// <summary>
        /// Raised from MouseDownEvent outside validation mode; the args carry this control's scan
        /// slot.
        /// </summary>
        public event EventHandler<CySensorEventArgs> SensorSelected;
        /// <summary>
        /// Applied in the constructor as the picture box's minimum width and height.
        /// </summary>
        public const int MIN_SENSOR_SIZE = 25;
        public const int MAX_SENSOR_SIZE = 175;
        /// <summary>
        /// RAD_OUT is the outer radius of a radial sector and also the offset of its centre, so a
        /// radial control spans 2 * RAD_OUT; RAD_IN is the inner radius and the base side and
        /// thickness of the other shapes.
        /// </summary>
        public const int RAD_OUT = 100;
        public const int RAD_IN = 50;
        /// <summary>
        /// Radius of the notch points on radial sector edges; the radial bar anchor is also derived
        /// from it.
        /// </summary>
        private const int RAD_MID = 75;
        private const int BAR_WIDTH = 6;
        /// <summary>
        /// Letter drawn over the index when this sensor's crosstalk exceeds the allowed threshold.
        /// </summary>
        private const string SNS_ERROR_TXT = "C";

        /// <summary>
        /// Fixed once in the constructor from the screen DPI, so the bar length does not follow
        /// m_scale.
        /// </summary>
        private readonly int BAR_LENGTH;
        /// <summary>
        /// Shared outline pen; every drawing branch sets its Color and Width before use.
        /// </summary>
        private readonly Pen m_pen = new Pen(QuameRaConst.SNS_OUTLINE_COLOR, 2F);
        private readonly Font m_fSnrText;
        private readonly Font m_fErrorText;
        private readonly Font m_fSignalValueText;
        /// <summary>
        /// Sector angles in degrees, used only by radial sensors.
        /// </summary>
        private float m_sweepAngle = 60f;
        /// <summary>
        /// Multiplier for all geometry; changing it takes effect only at the next SetControlRegion.
        /// </summary>
        private float m_scale = 1f;
        /// <summary>
        /// Length of the sensor along its long axis; it becomes the height once the sensor is
        /// rotated by 90 or 270 degrees.
        /// </summary>
        private ushort m_sensorWidth = RAD_IN;
        private bool m_isSelected = false;
        private float m_startAngle;

        /// <summary>
        /// Rotation in degrees; SetBar and UpdateForeBmp only position things for 0, 90, 180 and
        /// 270.
        /// </summary>
        private int m_angle = 0;

        /// <summary>
        /// Layout results computed by SetBar and SetIndexLocation and reused on every repaint.
        /// </summary>
        private Point m_barLocation;
        private PointF m_indexLocation;
        private PointF m_sensorCenterLocation;
        private PointF m_snrLocation;
        private PointF m_signalValueLocation;
        private SizeF m_sizeErrorText;

        /// <summary>
        /// All three paths are in control coordinates; m_sensorBounds also forms the base of the
        /// control Region.
        /// </summary>
        private GraphicsPath m_sensorBounds = new GraphicsPath();
        private GraphicsPath m_barBounds = new GraphicsPath();
        private GraphicsPath m_signalValueBounds = new GraphicsPath();
        private CyScanSlot m_scanSlot = null;
        public CyTunerProperties m_tunProps;
        /// <summary>
        /// Values last read through DebounceCounter and IsSensorHighlighted, compared in
        /// UpdateState to skip needless redraws.
        /// </summary>
        private int m_lastDebounceCounter = 0;
        private bool m_lastSensorHighlighted = false;
        /// <summary>
        /// Offset applied to the sensor outline when the bar would otherwise start at the control's
        /// left or top edge.
        /// </summary>
        private Point m_shift = new Point();

        private Bitmap m_backBitmap;
        private Bitmap m_foreBitmap;
        /// <summary>
        /// Static brush shared by every instance for the filled part of the signal bar.
        /// </summary>
        private static SolidBrush SIGNAL_BAR_BRUSH = new SolidBrush(Color.FromArgb(250, QuameRaConst.SNS_TOUCHED_COLOR));

        /// <summary>
        /// Setting this does not rebuild geometry; call SetControlRegion afterwards.
        /// </summary>
        public ushort SensorWidth
        {
            get { return m_sensorWidth;  }
            set { m_sensorWidth = value; }
        }

        /// <summary>
        /// Repaints both bitmaps only when the value actually changes.
        /// </summary>
        public bool IsSensorSelected
        {
            get { return m_isSelected; }
            set 
            {
                if (m_isSelected != value)
                {
                    m_isSelected = value;
                    UpdateBackBmp();
                    UpdateForeBmp();
                }
            }
        }

        /// <summary>
        /// Reading this also records the flag in m_lastSensorHighlighted, so each draw updates the
        /// baseline UpdateState compares against.
        /// </summary>
        private bool IsSensorHighlighted
        {
            get {
                m_lastSensorHighlighted = m_scanSlot.m_isTouched;
                return m_scanSlot.m_isTouched; 
            }
        }

        /// <summary>
        /// Returns the slot's signal value and, like IsSensorHighlighted, records it for
        /// UpdateState.
        /// </summary>
        private int DebounceCounter
        {
            get 
            {
                m_lastDebounceCounter = m_scanSlot.m_signalValue;
                return m_scanSlot.m_signalValue; 
            }
        }

        /// <summary>
        /// Setting this does not rebuild geometry; call SetControlRegion afterwards.
        /// </summary>
        public float SensorScale
        {
            get { return m_scale; }
            set { m_scale = value; }
        }

        private CySensorType SensorType
        {
            get { return m_scanSlot.WidgetType;  }
        }

        private CyWidget Widget
        {
            get { return m_scanSlot.m_widget; }
        }

        /// <summary>
        /// Returns the live path instance, which SetControlRegion resets and rebuilds in place.
        /// </summary>
        public GraphicsPath SensorBounds
        {
            get { return m_sensorBounds; }
        }

        /// <summary>
        /// For non-radial sensors SetControlRegion overwrites this value each time it runs.
        /// </summary>
        public Point Shift
        {
            get { return m_shift; }
            set
            {
                m_shift = value;
            }
        }

        /// <summary>
        /// Returns 0 when there is no slot or the slot has no terminals; otherwise returns the
        /// first terminal's m_nameIndex.
        /// </summary>
        public int SensorIndex
        {
            get
            {
                if (m_scanSlot == null)
                {
                    return 0;
                }
                if (m_scanSlot.GetTerminals().Count <= 0)
                {
                    return 0;
                }
                return m_scanSlot.GetTerminals()[0].m_nameIndex;
            }
        }

        private Color HighlightedColor
        {
            get 
            {
                if (!IsSensorHighlighted)
                {
                    return QuameRaConst.SNS_UNTOUCHED_COLOR;
                }
                return QuameRaConst.SNS_TOUCHED_COLOR;
            }
        }

        /// <summary>
        /// Set by SetIndexLocation in control coordinates, after the shift and, for radial sensors,
        /// after rotation.
        /// </summary>
        public PointF SensorCenterLocation
        {
            get 
            {
                return m_sensorCenterLocation;
            }
        }

        /// <summary>
        /// Updates the tooltip and invalidates, but does not rebuild the region; setting a null
        /// slot would throw inside the tooltip call.
        /// </summary>
        public CyScanSlot ScanSlot
        {
            get { return m_scanSlot; }
            set {
                m_scanSlot = value;
                toolTip1.SetToolTip(pBox, string.Format("Sensor: {0}\r\nWidget: {1}", m_scanSlot.GenHeader(), m_scanSlot.WidgetName));
                this.Invalidate(); 
            }
        }

        /// <summary>
        /// Builds the child controls, turns on double-buffered user painting and measures DPI for
        /// the bar length. Above 96 DPI BAR_LENGTH is (int)(50 / 1.2) = 41; otherwise it is
        /// (int)(50 / 1.5) = 33.
        /// </summary>
        public CySensorControl()
        {
            InitializeComponent();

            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);

            // The picture box fills the control, so clicks land on it rather than on the control;
            // hooking child MouseDown routes them here.
            foreach (Control c in this.Controls)
            {
                c.MouseDown += new MouseEventHandler(MouseDownEvent);
            }

            using (Graphics g = CreateGraphics())
            {
                double screenScale = g.DpiX > 96 ? 1.2 : 1.5;
                BAR_LENGTH = (int)(50d / screenScale);
            }

            m_fSnrText = new Font(this.Font.FontFamily, 8F);
            m_fErrorText = new Font(this.Font.FontFamily, 10F, FontStyle.Bold);
            m_fSignalValueText = new Font(this.Font.FontFamily, 7F);

            pBox.MinimumSize = new Size(MIN_SENSOR_SIZE, MIN_SENSOR_SIZE);
            // Lets code holding only the picture box find its owning sensor control.
            pBox.Tag = this;
        }

        /// <summary>
        /// Runs the default constructor first, so the tooltip control exists before the ScanSlot
        /// setter uses it.
        /// </summary>
        public CySensorControl(CyScanSlot scanSlot) : this()
        {
            ScanSlot = scanSlot;
        }

        #region Functions

        /// <summary>
        /// Builds m_barBounds, and for non-radial sensors m_signalValueBounds, in control
        /// coordinates. It must run after m_sensorBounds is built, because touchpad and matrix
        /// placement read that path's points. Generic sensors return with an empty bar, so every
        /// bar-drawing branch later skips them.
        /// </summary>
        private void SetBar()
        {
            m_barBounds.Reset();

            if (SensorType == CySensorType.GENERIC) return;
            
            // The bar starts vertical at the origin: BAR_WIDTH * scale wide and BAR_LENGTH tall.
            m_barBounds.AddRectangle(new Rectangle(0, 0, (int)((float)(BAR_WIDTH) * m_scale), BAR_LENGTH));

            if (SensorType == CySensorType.RADIAL)
            {
                // Radial: uses the sector's mid angle minus 2 degrees. A further +90 degree
                // rotation turns the vertical bar to lie along the radius.
                float bstAngle = m_startAngle + m_sweepAngle / 2F - 2;

                using (Matrix m = new Matrix())
                {
                    m.Rotate(bstAngle + 90);
                    m_barBounds.Transform(m);
                }
                bstAngle = (float)(bstAngle * Math.PI / 180);
                // Anchor at radius RAD_MID - RAD_IN / 2 = 50 around centre (100, 100), then
                // scaled. For example, angle 0 at scale 1 gives (150, 100).
                m_barLocation = new Point((int)((((float)RAD_MID - (float)RAD_IN / 2) * Math.Cos((float)bstAngle) + (float)RAD_OUT) * m_scale),
                                          (int)((((float)RAD_MID - (float)RAD_IN / 2) * Math.Sin((float)bstAngle) + (float)RAD_OUT) * m_scale));
            }
            else
            {
                // Non-radial: a white strip for the value text, as long as the scaled sensor width
                // and BAR_LENGTH deep.
                m_signalValueBounds.Reset();
                Size sensorSize = GetSensorSize();
                m_signalValueBounds.AddRectangle(new Rectangle(0, 0, (int)((float)sensorSize.Width * m_scale), BAR_LENGTH));

                // For 90 and 270, both paths are turned so they run along the rotated sensor;
                // MatrixScaleRotate moves each back to start at the origin.
                if (m_angle % 180 != 0)
                {
                    MatrixScaleRotate(ref m_barBounds, m_angle, 1F);
                    MatrixScaleRotate(ref m_signalValueBounds, m_angle, 1F);
                }

                // Touchpads and matrix buttons anchor the bar at the midpoint of two outline
                // points. For a rectangle, points 2 and 3 are the (w,h) to (0,h) edge before
                // rotation; for the chevron, points 3 and 4 are its bottom edge.
                switch (SensorType)
                {
                    case CySensorType.TOUCHPAD:
                    case CySensorType.CSD_TOUCHPAD:
                    case CySensorType.CSX_TOUCHPAD:
                        CyTouchPad tp = Widget as CyTouchPad;
                        if (tp != null && tp.IsTrackpadGesture)
                        {
                            m_barLocation = new Point((int)(m_sensorBounds.PathPoints[2].X + m_sensorBounds.PathPoints[3].X) / 2,
                                                      (int)(m_sensorBounds.PathPoints[2].Y + m_sensorBounds.PathPoints[3].Y) / 2);
                        }
                        else
                        {
                            m_barLocation = new Point((int)(m_sensorBounds.PathPoints[3].X + m_sensorBounds.PathPoints[4].X) / 2,
                                                      (int)(m_sensorBounds.PathPoints[3].Y + m_sensorBounds.PathPoints[4].Y) / 2);
                        }
                        break;
                    case CySensorType.CSD_MATRIX_BUTTONS:
                    case CySensorType.CSX_MATRIX_BUTTONS:
                        m_barLocation = new Point((int)(m_sensorBounds.PathPoints[2].X + m_sensorBounds.PathPoints[3].X) / 2,
                                                  (int)(m_sensorBounds.PathPoints[2].Y + m_sensorBounds.PathPoints[3].Y) / 2);
                        break;
                    
                    // Square or circular sensors put the bar centred under the RAD_IN box: at
                    // scale 1 this is (25 - 3, 50) = (22, 50).
                    default:
                        m_barLocation = new Point((int)((float)RAD_IN / 2 * m_scale - (float)BAR_WIDTH / 2 * m_scale),
                                                  (int)((float)RAD_IN * m_scale));
                        break;
                }
                
                // Places the value strip relative to the bar for each supported angle; other
                // angles leave the previous location in place.
                switch (m_angle)
                {
                    case 0:
                        m_signalValueLocation = new PointF(0f, m_barLocation.Y + m_barBounds.PathPoints[3].Y - m_signalValueBounds.PathPoints[2].Y);
                        break;
                    case 90:
                        m_signalValueLocation = new PointF(0f, m_barBounds.PathPoints[3].Y);
                        break;
                    case 180:
                        m_signalValueLocation = new PointF((int)(m_barLocation.X / 2), 0f);
                        break;
                    case 270:
                        m_signalValueLocation = new PointF(m_barLocation.X, (int)(m_barLocation.Y / 2));
                        break;
                }
                m_signalValueBounds.Transform(new Matrix(1, 0, 0, 1, m_signalValueLocation.X, m_signalValueLocation.Y));
            }

            // Moves the bar from the origin to its anchor; this is the final step for radial
            // sensors as well.
            m_barBounds.Transform(new Matrix(1, 0, 0, 1, m_barLocation.X, m_barLocation.Y));
        }

        /// <summary>
        /// Computes where the index number and SNR text are drawn, and the sensor centre, from the
        /// type, scale, angle and m_shift. It also measures the error letter, whose size sizes the
        /// white box drawn behind it.
        /// </summary>
        private void SetIndexLocation()
        {
            m_indexLocation = new PointF();
            PointF location = new PointF();

            SizeF indexRectSz;
            using (Graphics g = CreateGraphics())
            {
                indexRectSz = g.MeasureString(SensorIndex.ToString(), this.Font);
                m_sizeErrorText = g.MeasureString(SNS_ERROR_TXT, this.Font);
            }
            {
                switch (SensorType)
                {
                    case CySensorType.GENERIC:
                    case CySensorType.CSD_MATRIX_BUTTONS:
                    case CySensorType.CSX_MATRIX_BUTTONS:
                    case CySensorType.PROX:
                    case CySensorType.GENERAL_SLIDER:
                        // Centre of the RAD_IN box. The SNR text sits slightly right of and below
                        // it: at scale 1 the index is at (25, 25) and the SNR at (30, 27.5).
                        location.X = 50F * m_scale / 2;
                        location.Y = 50F * m_scale / 2;
                        m_snrLocation.X = (float)(location.X * 1.2);
                        m_snrLocation.Y = (float)(location.Y * 1.1);
                        break;
                    case CySensorType.RADIAL:
                        // Radial positions are local to the sector: x runs along its middle
                        // direction at RAD_MID, and they are rotated into place further down.
                        location.X = RAD_MID * m_scale;
                        location.Y = 4;
                        m_snrLocation.X = (float)(location.X + Math.Max(indexRectSz.Height, indexRectSz.Width) * 0.8F);
                        m_snrLocation.Y = 2;
                        break;
                    case CySensorType.CSD_TOUCHPAD:
                    case CySensorType.CSX_TOUCHPAD:
                    case CySensorType.TOUCHPAD:
                        CyTouchPad tp = Widget as CyTouchPad;
                        if (tp != null && tp.IsTrackpadGesture)
                        {
                            Size sensorSz = GetSensorSize();

                            location.X = sensorSz.Width * m_scale / 2;
                            location.Y = sensorSz.Height * m_scale / 2;
                            m_snrLocation.X = (float)(location.X * 1.2);
                            m_snrLocation.Y = (float)(location.Y * 1.1);
                        }
                        else
                        {
                            // Chevron centre, moved a third of the scaled width along the long
                            // axis for angles 0 and 90. For example, width 60 at angle 0 and scale
                            // 1 gives (30 + 20, 25) = (50, 25).
                            location.X = SensorWidth * m_scale / 2;
                            location.Y = RAD_IN * m_scale / 2;
                            int sliderShift = (int)(SensorWidth * m_scale / 3);
                            if (m_angle == 0)
                            {
                                location.X += sliderShift;
                            }
                            else if (m_angle == 90)
                            {
                                location.Y += sliderShift;
                            }
                            m_snrLocation.X = (float)(location.X + 0.5F * indexRectSz.Width);
                            m_snrLocation.Y = location.Y;
                        }
                        break;
                }

                //Here is where we need to move the index dependeing on the shift values.
                location.X += m_shift.X;
                location.Y += m_shift.Y;
                m_snrLocation.X += m_shift.X;
                m_snrLocation.Y += m_shift.Y;
                {
                    // The rotation matches the radial outline, so the text follows the sector's
                    // middle direction.
                    if (SensorType == CySensorType.RADIAL)
                    {
                        using (Matrix m = new Matrix()) // Translate from local to world coordinates using the same transformation as in SetControlRegion
                        {
                            m.Translate((float)(this.Width / 2), (float)(this.Height / 2));
                            m.Rotate(m_startAngle + m_sweepAngle / 2F);
                            PointF[] pts = new PointF[2] { location, m_snrLocation };
                            m.TransformPoints(pts);
                            location = pts[0];
                            m_snrLocation = pts[1];
                        }

                        // Only radial SNR text is centred on its point; the other types keep it
                        // anchored at its top-left.
                        m_snrLocation.X = m_snrLocation.X - indexRectSz.Width / 2;
                        m_snrLocation.Y = m_snrLocation.Y - indexRectSz.Height / 2;
                    }

                    // Centres the index text on the computed location.
                    m_indexLocation.X = location.X - indexRectSz.Width / 2;
                    m_indexLocation.Y = location.Y - indexRectSz.Height / 2;
                    m_sensorCenterLocation = location;
                }
            }
        }

        /// <summary>
        /// Returns a new path, which the caller must dispose, showing the bar filled in proportion
        /// to the signal. The fraction is signal / (2^res - 1). At 8 bits a signal of 51 gives 51 /
        /// 255 = 0.2. res comes from the numeric enum value when the system resolution is C10BITS,
        /// otherwise from the widget's scan resolution; res &lt;= 0 falls back to 8.
        /// </summary>
        private GraphicsPath ScaleBar()
        {
            GraphicsPath path = (GraphicsPath)m_barBounds.Clone();

            try
            {
                CyWidgetResolution tunerResolution = ((CyCSPostSerialization)Widget.GetWidgetProperties()).GetSytemWidgetResolution();
                int res = tunerResolution == CyWidgetResolution.C10BITS ? (int)tunerResolution :
                               CyCsConst.GetResolutionBitsValue(Widget.GetWidgetProperties().ScanResolution);

                if (res <= 0)
                {
                    res = 8;
                }
                float chx = (float)DebounceCounter / (float)((1 << res) - 1);

                // Pivot for scaling, so the filled part grows from the bar's anchor side.
                Point pt = new Point(Math.Max(m_barLocation.X, m_shift.X), Math.Max(m_barLocation.Y, m_shift.Y));

                // Keeps at least about one pixel visible: if the third point's Y is 40 and chx is
                // 0.01, then 0.4 < 1, so chx becomes 1 / 40.
                if (chx * path.PathPoints[2].Y < 1)
                {
                    chx = 1 / path.PathPoints[2].Y;
                }

                // Move the pivot to the origin, scale, then move back; scaling without this would
                // also move the path.
                path.Transform(new Matrix(1, 0, 0, 1, -pt.X, -pt.Y));

                // Radial scales both axes. Vertical bars (0 or 180) scale only Y, and horizontal
                // bars only X.
                if (SensorType == CySensorType.RADIAL)
                {
                    path.Transform(new Matrix(chx, 0, 0, chx, 0, 0));
                }
                else if (m_angle % 180 == 0)
                {
                    path.Transform(new Matrix(1, 0, 0, chx, 0, 0));
                }
                else
                {
                    path.Transform(new Matrix(chx, 0, 0, 1, 0, 0));
                }

                path.Transform(new Matrix(1, 0, 0, 1, pt.X, pt.Y));

                return path;
            }
            catch (Exception)
            {
                // Disposes the clone before rethrowing so a failing cast or resolution lookup does
                // not leak the path.
                if (path != null) path.Dispose();

                throw;
            }
        }

        /// <summary>
        /// Unscaled sensor size with width and height swapped for 90 and 270 degrees. For example,
        /// SensorWidth 120 at angle 90 gives (50, 120).
        /// </summary>
        private Size GetSensorSize()
        {
            ushort width = (m_angle == 0 || m_angle == 180) ? SensorWidth : (ushort)RAD_IN;
            ushort hight = (m_angle == 90 || m_angle == 270) ? SensorWidth : (ushort)RAD_IN;
            return new Size(width, hight);
        }

        /// <summary>
        /// Stores the sector angles, then rebuilds everything; only radial outlines read them.
        /// </summary>
        public void SetControlRegion(float startAngle, float sweepAngle)
        {
            m_startAngle = startAngle;
            m_sweepAngle = sweepAngle;
            SetControlRegion();
        }

        /// <summary>
        /// Rebuilds geometry in this order: outline, scale and rotate, bar, shift, text positions,
        /// Region, size, then both bitmaps. The order matters: SetBar reads the outline points, the
        /// shift needs the bar bounds, and SetIndexLocation adds m_shift.
        /// </summary>
        public void SetControlRegion()
        {
            m_sensorBounds.Reset();

            m_sensorBounds.StartFigure();
            switch (SensorType)
            {
                case CySensorType.PROX:
                    m_sensorBounds.AddRectangle(new Rectangle(0, 0, (int)((float)RAD_IN * m_scale), (int)((float)RAD_IN * m_scale)));
                    break;
                case CySensorType.GENERIC:
                case CySensorType.GENERAL_SLIDER:
                    m_sensorBounds.AddEllipse(0, 0, (float)RAD_IN * m_scale, (float)RAD_IN * m_scale);
                    break;

                case CySensorType.CSD_TOUCHPAD:
                case CySensorType.CSX_TOUCHPAD:
                case CySensorType.TOUCHPAD:
                    {
                        CyTouchPad tp = Widget as CyTouchPad;
                        if (tp != null && tp.IsTrackpadGesture)
                        {
                            // Trackpad-gesture touchpads are a plain SensorWidth by RAD_IN
                            // rectangle.
                            m_sensorBounds.AddRectangle(new Rectangle(0, 0, SensorWidth, RAD_IN));
                        }
                        else
                        {
                            // Chevron segment 1.5 times SensorWidth long, with a notch a third in
                            // and a tip at the end. SensorWidth 60 gives the points (0,0) (60,0)
                            // (90,25) (60,50) (0,50) (30,25).
                            int slWidth = (int)(SensorWidth * 1.5F);
                            int slHeigth = RAD_IN;
                            int xMin = slWidth / 3;
                            int xMax = slWidth * 2 / 3;
                            m_sensorBounds.AddPolygon(new Point[] { new Point(0, 0), new Point(xMax, 0), new Point(slWidth, (int)(slHeigth / 2)),
                                                                    new Point(xMax, slHeigth), new Point(0, slHeigth), new Point(xMin, (int)(slHeigth / 2)) });
                        }
                        break;
                    }
                case CySensorType.RADIAL:
                    {
                        // Ring sector between radius RAD_IN and RAD_OUT around (100, 100). Each
                        // straight edge bends through a point at RAD_MID, shifted forward by
                        // min(0.1 rad, sweep / 3). A 60 degree sweep, about 1.05 rad, gets the
                        // full 0.1 rad bend.
                        float curStartAngle = (float)((float)m_startAngle * Math.PI / 180); // conversion to radians
                        float curSweepAngle = (float)((float)m_sweepAngle * Math.PI / 180);
                        float curEndAngle = curSweepAngle + curStartAngle + Math.Min(0.1F, curSweepAngle / 3);
                        float curStartAngle2 = Math.Min(0.1F, curSweepAngle / 3) + curStartAngle;
                        float curEndAngle2 = curStartAngle + curSweepAngle;

                        int shift = RAD_OUT;
                        // Traces the inner arc forward, then out through the end notch. It returns
                        // along the outer arc and comes back in through the start notch.
                        m_sensorBounds.AddArc(RAD_IN, RAD_IN, RAD_OUT, RAD_OUT, m_startAngle, (curEndAngle2 - curStartAngle) * 180 / (float)Math.PI);
                        m_sensorBounds.AddLine((float)(shift + ((float)RAD_IN) * Math.Cos(curEndAngle2)), (float)(shift + ((float)RAD_IN) * Math.Sin(curEndAngle2)),
                                               (float)(shift + ((float)RAD_MID) * Math.Cos(curEndAngle)), (float)(shift + ((float)RAD_MID) * Math.Sin(curEndAngle)));
                        m_sensorBounds.AddLine((float)(shift + ((float)RAD_MID) * Math.Cos(curEndAngle)), (float)(shift + ((float)RAD_MID) * Math.Sin(curEndAngle)),
                                               (float)(shift + ((float)RAD_OUT) * Math.Cos(curEndAngle2)), (float)(shift + ((float)RAD_OUT) * Math.Sin(curEndAngle2)));
                        m_sensorBounds.AddArc(0, 0, RAD_OUT * 2, RAD_OUT * 2, curEndAngle2 * 180 / (float)Math.PI, (curStartAngle - curEndAngle2) * 180 / (float)Math.PI);
                        m_sensorBounds.AddLine((float)(shift + ((float)RAD_OUT) * Math.Cos(curStartAngle)), (float)(shift + ((float)RAD_OUT) * Math.Sin(curStartAngle)),
                                               (float)(shift + ((float)RAD_MID) * Math.Cos(curStartAngle2)), (float)(shift + ((float)RAD_MID) * Math.Sin(curStartAngle2)));
                        m_sensorBounds.AddLine((float)(shift + ((float)RAD_MID) * Math.Cos(curStartAngle2)), (float)(shift + ((float)RAD_MID) * Math.Sin(curStartAngle2)),
                                               (float)(shift + ((float)RAD_IN) * Math.Cos(curStartAngle)), (float)(shift + ((float)RAD_IN) * Math.Sin(curStartAngle)));

                        // Radial controls are sized to the full 200 by 200 circle box times the
                        // scale, not to the sector's bounds.
                        Height = (int)(200 * SensorScale);
                        Width = (int)(200 * SensorScale);
                    }
                    break;
                case CySensorType.CSD_MATRIX_BUTTONS:
                case CySensorType.CSX_MATRIX_BUTTONS:
                    m_sensorBounds.AddRectangle(new Rectangle(0, 0, SensorWidth, RAD_IN));
                    break;
            }
            m_sensorBounds.CloseFigure();
          
            MatrixScale(ref m_sensorBounds, m_scale);
            // Only touchpads and matrix buttons are rotated; their rotation also moves them back
            // to start at the origin.
            if (SensorType == CySensorType.TOUCHPAD || SensorType == CySensorType.CSD_TOUCHPAD ||
                SensorType == CySensorType.CSX_TOUCHPAD || SensorType == CySensorType.CSX_MATRIX_BUTTONS ||
                SensorType == CySensorType.CSD_MATRIX_BUTTONS)
            {
                if (m_angle != 0)
                {
                    MatrixScaleRotate(ref m_sensorBounds, m_angle, 1F);
                }
            }
            
            SetBar();
            
            // Make sure zero is inside the control
            if (SensorType != CySensorType.RADIAL)
            {
                // If the bar starts at x or y = 0, the outline moves right or down by the bar's
                // width or height. The offset is recorded in m_shift, which text placement and
                // ScaleBar use.
                RectangleF tmpBounds = m_barBounds.GetBounds();
                if (tmpBounds.X == 0)
                {
                    m_sensorBounds.Transform(new Matrix(1, 0, 0, 1, tmpBounds.Width, 0));
                    m_shift.X = (int)tmpBounds.Width;
                }
                else
                {
                    m_shift.X = 0;
                }

                if (tmpBounds.Y == 0)
                {
                    m_sensorBounds.Transform(new Matrix(1, 0, 0, 1, 0, tmpBounds.Height));
                    m_shift.Y = (int)tmpBounds.Height;
                }
                else
                {
                    m_shift.Y = 0;
                }
            }
            SetIndexLocation();

            // Clicks and painting are limited to the union of outline, bar and value strip. The
            // region is copied through its data so the temporary one can be disposed.
            using (Region r = new Region(m_sensorBounds))
            {
                if (m_barBounds.PointCount > 0)
                {
                    r.Union(new Region(m_barBounds));
                }
                if (m_signalValueBounds.PointCount > 0)
                {
                    r.Union(new Region(m_signalValueBounds));
                }
                this.Region = new Region(r.GetRegionData());
            }
             
            // Resize
            if (SensorType != CySensorType.RADIAL)
            {
                RectangleF senRect = m_sensorBounds.GetBounds();
                RectangleF barRect = m_barBounds.GetBounds();

                // The control grows to the farthest right and bottom edge of the outline or bar.
                // For example, an outline ending at 80 and a bar ending at 86 give width 86.
                int maxW = (int)Math.Max(senRect.X + Math.Round(senRect.Width), barRect.X + barRect.Width);
                int maxH = (int)Math.Max(senRect.Y + Math.Round(senRect.Height), barRect.Y + barRect.Height);
 
                this.Width = maxW;
                this.Height = maxH;
            }

            // Bitmaps are recreated after the resize so they match the new picture box size.
            UpdateBackBmp();
            UpdateForeBmp();
            Invalidate();
        }

        /// <summary>
        /// Rotates and scales about the origin, then moves the result so its bounding box starts at
        /// (0,0). For example, a 120 by 50 rectangle turned 90 degrees spans x from -50 to 0 and is
        /// shifted right by 50.
        /// </summary>
        public static void MatrixScaleRotate(ref GraphicsPath path, float angle, float scaleFactor)
        {
            using (Matrix m = new Matrix())
            {
                m.Rotate(angle);
                m.Scale(scaleFactor, scaleFactor);

                RectangleF r = path.GetBounds(m);
                path.Transform(m);
                m.Reset();
                m.Translate(-r.X, -r.Y);
                path.Transform(m);
            }
        }

        /// <summary>
        /// Scales about the origin, so a path not at the origin also moves.
        /// </summary>
        public static void MatrixScale(ref GraphicsPath path, float scaleFactor)
        {
            using (Matrix m = new Matrix())
            {
                m.Scale(scaleFactor, scaleFactor);
                path.Transform(m);
            }
        }

        /// <summary>
        /// Stores the angle and rebuilds; the shift and size are recomputed for the new
        /// orientation.
        /// </summary>
        public void RotateSensor(int angle)
        {
            m_angle = angle;
            SetControlRegion();
        }

        /// <summary>
        /// Redraws only the foreground. It skips the redraw when not forced, not in validation
        /// mode, and neither the touched flag nor the signal value changed since the last read.
        /// m_tunProps must be set, since it is read first.
        /// </summary>
        public void UpdateState(bool mustUpdate)
        {
            if (!m_tunProps.m_isValidationMode &&
                !mustUpdate &&
                m_lastSensorHighlighted == m_scanSlot.m_isTouched &&
                m_lastDebounceCounter == m_scanSlot.m_signalValue)
            {
                return;
            }

            UpdateForeBmp();
        }

        public void UpdateBack()
        {
            UpdateBackBmp();
        }
        #endregion

        #region Events

        /// <summary>
        /// Copying the delegate first means a handler removed on another thread between the check
        /// and the call is not invoked through null.
        /// </summary>
        protected virtual void OnSensorSelected(CySensorEventArgs e)
        {
            EventHandler<CySensorEventArgs> handler = SensorSelected;
            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// Ignored in validation mode. Otherwise it raises SensorSelected, then marks this sensor
        /// selected, which repaints both bitmaps. Deselecting other sensors is left to the event's
        /// handlers.
        /// </summary>
        protected void MouseDownEvent(object sender, MouseEventArgs e)
        {
            if (m_tunProps.m_isValidationMode) { return; }

            CySensorEventArgs s = new CySensorEventArgs();
            s.ScanSlot = m_scanSlot;
            OnSensorSelected(s);
            IsSensorSelected = true;
            Invalidate();

            //We are going to forward all mouse down events
            base.OnMouseDown(e);
        }
        #endregion

        #region Drawing


        /// <summary>
        /// Replaces both bitmaps at picture box size. It paints the static layer: a base fill, a
        /// 2-pixel outline, the proximity image, and the index unless the widget is a CyButton.
        /// Radial fills fade across the whole control; generic sensors get a solid fill; other
        /// types fade over the scaled sensor size plus 20 pixels.
        /// </summary>
        private void UpdateBackBmp()
        {
            m_backBitmap = new Bitmap(pBox.Width, pBox.Height);
            m_foreBitmap = new Bitmap(m_backBitmap.Width, m_backBitmap.Height);

            pBox.BackgroundImage = m_backBitmap;
            pBox.Image = m_foreBitmap;

            using (Graphics g2 = Graphics.FromImage(m_backBitmap))
            {
                g2.Clear(Color.Transparent);

                g2.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                Size sensorSize = GetSensorSize();
                Rectangle roundedIndexRect = new Rectangle(new Point(0, 0), new Size((int)(sensorSize.Width * m_scale), (int)(sensorSize.Height * m_scale)));

                Brush defaultBrush;

                if (SensorType == CySensorType.RADIAL)
                {
                    defaultBrush = new LinearGradientBrush(new Point(0, 0), new Point(this.Width, this.Height), QuameRaConst.SNS_UNTOUCHED_COLOR, Color.Transparent);
                }
                else if (SensorType == CySensorType.GENERIC)
                {
                    defaultBrush = new SolidBrush(QuameRaConst.SNS_UNTOUCHED_COLOR);
                }
                else
                {
                    defaultBrush = new LinearGradientBrush(roundedIndexRect.Location, new Point(roundedIndexRect.X + roundedIndexRect.Width + 20, roundedIndexRect.Y + roundedIndexRect.Height + 20), QuameRaConst.SNS_UNTOUCHED_COLOR, Color.Transparent);
                }

                g2.FillPath(defaultBrush, m_sensorBounds);

                using (Pen p = new Pen(QuameRaConst.SNS_OUTLINE_COLOR, 2))
                {
                    g2.DrawPath(p, m_sensorBounds);
                }

                if (SensorType == CySensorType.PROX)
                {
                    g2.DrawImage(QuameRaResources.prox, roundedIndexRect);
                }

                if (!(m_scanSlot.m_widget is CyButton))
                {
                    g2.DrawString(SensorIndex.ToString(), this.Font, new SolidBrush(QuameRaConst.SNS_TEXT_COLOR), m_indexLocation);
                }
            }
        }
    
        /// <summary>
        /// Redraws the dynamic layer in this order: touched fill, selection outline, validation
        /// outlines, text, bar, then value text, so later items cover earlier ones. If m_tunProps
        /// is null it returns before clearing, and the old content stays. Generic sensors stop
        /// after the selection outline.
        /// </summary>
        public void UpdateForeBmp()
        {
            using (Graphics g = Graphics.FromImage(m_foreBitmap))
            {
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

                if (m_tunProps == null)
                {
                    return;
                }

                g.Clear(Color.Transparent);

                Color indexColor = QuameRaConst.SNS_TEXT_COLOR;
                Color hightColor = HighlightedColor;

                // Gradient reference box, the scaled RAD_IN square, used for every non-radial,
                // non-generic fill.
                Rectangle roundedIndexRect = new Rectangle(new Point(0, 0), new Size((int)((float)RAD_IN * m_scale), (int)((float)RAD_IN * m_scale)));
                Brush defaultBrush;
                if (IsSensorHighlighted)
                {
                    if (SensorType == CySensorType.RADIAL)
                    {
                        defaultBrush = new LinearGradientBrush(new Point(0, 0), new Point(this.Width, this.Height), hightColor, Color.Transparent);
                    }
                    else if (SensorType == CySensorType.GENERIC)
                    {
                        defaultBrush = new SolidBrush(hightColor);
                    }
                    else
                    {
                        defaultBrush = new LinearGradientBrush(roundedIndexRect.Location, new Point(roundedIndexRect.X + roundedIndexRect.Width + 20, roundedIndexRect.Y + roundedIndexRect.Height + 20), hightColor, Color.Transparent);
                    }
                    g.FillPath(defaultBrush, m_sensorBounds);
                    defaultBrush.Dispose();

                    if (SensorType == CySensorType.PROX)
                    {
                        g.DrawImage(QuameRaResources.prox, roundedIndexRect);
                    }
                }

                if (IsSensorSelected && !m_tunProps.m_isValidationMode)
                {
                    indexColor = QuameRaConst.CNT_SELECTED_COLOR;
                    m_pen.Color = QuameRaConst.CNT_SELECTED_COLOR;
                    m_pen.Width = 4f;
                    g.DrawPath(m_pen, m_sensorBounds);
                }

                if (SensorType == CySensorType.GENERIC)
                {
                    return;
                }

                if (m_tunProps.m_isValidationMode)
                {
                    // Draw SNR deduction
                    if (m_tunProps.m_showSensorsSNRWarnings && !m_scanSlot.m_freshValidation)
                        if (m_scanSlot.m_snr > m_tunProps.m_optimalSnrValue || m_tunProps.m_isFlashed)
                        {
                            if (m_scanSlot.m_snr < m_tunProps.m_sufficientSnrValue)
                                m_pen.Color = Color.Red;
                            else if (m_scanSlot.m_snr < m_tunProps.m_optimalSnrValue)
                                m_pen.Color = Color.Yellow;
                            else
                                m_pen.Color = Color.Green;

                            m_pen.Width = 4f;
                            g.DrawPath(m_pen, m_sensorBounds);
                        }

                    // worst case crosstalk and SNR highlighter
                    if (m_tunProps.m_sensorValidated == this)
                    {
                        m_pen.Color = QuameRaConst.CNT_SELECTED_COLOR;  // Only for highlight
                        m_pen.Width = 12F;
                        g.DrawPath(m_pen, m_sensorBounds);
                        m_pen.DashStyle = DashStyle.Solid;
                    }
                }

                // Draw SNR value
                if (IsSensorSelected || IsSensorHighlighted || m_tunProps.m_isValidationMode)
                {
                    // Redraws the index over the touched fill, in the selected colour when this
                    // sensor is selected.
                    if (IsSensorHighlighted && !(m_scanSlot.m_widget is CyButton))
                    {
                        g.DrawString(SensorIndex.ToString(), this.Font, new SolidBrush(indexColor), m_indexLocation);
                    }

                    // Draw an error letter over the index if this sensor is having more crosstalk than the one determined by worst case CSXMatrix
                    if (m_tunProps.m_worstCaseCrosstalk != double.MaxValue && m_tunProps.m_isValidationMode && m_tunProps.m_showCrosstalkWarnings &&
                            m_tunProps.m_isFlashed && m_scanSlot.m_worthCrosstalk > m_tunProps.m_worstCaseCrosstalk * m_tunProps.m_worstCaseCrosstalkThresholdPercentage / 100 && 
                            !m_scanSlot.m_freshValidation)
                    {
                        g.FillRectangle(Brushes.White, new RectangleF(m_indexLocation, m_sizeErrorText));
                        g.DrawString(SNS_ERROR_TXT, m_fErrorText, Brushes.Red, m_indexLocation);
                    }

                    if (m_tunProps.m_isValidationMode && m_tunProps.m_showSensorsSNR && !m_scanSlot.m_freshValidation)
                    {
                        double snr = m_scanSlot.m_snr;

                        // SNR of 10 or more is shown truncated to an integer, lower values with
                        // one decimal: 23.7 shows "23" and 7.46 shows "7.5".
                        int snrIntValue = (int)snr;
                        string snrStr = snrIntValue.ToString();

                        if (snr < 10)
                        {
                            snrStr = snr.ToString("f1");
                        }

                        g.DrawString(snrStr, m_fSnrText, new SolidBrush(QuameRaConst.SNS_SNR_COLOR), m_snrLocation);
                    }
                }

                // A white background marks the full bar length, then the scaled path fills the
                // part matching the signal.
                if (m_barBounds.PointCount > 0)
                {
                    if (m_signalValueBounds.PointCount > 0)
                    {
                        g.FillPath(Brushes.White, m_signalValueBounds);
                    }
                    // Draw signal bounds.
                    g.FillPath(Brushes.White, m_barBounds);
                    if (DebounceCounter > 0)
                    {
                        using (GraphicsPath bounds = ScaleBar())
                        {
                            g.FillPath(SIGNAL_BAR_BRUSH, bounds);
                        }
                    }
                }

                // Draw signal value
                if (SensorType != CySensorType.RADIAL && DebounceCounter > 0)
                {
                    string sigStr = DebounceCounter.ToString();
                    Size size = TextRenderer.MeasureText(sigStr, m_fSignalValueText);
                    using (Bitmap rotateBmp = new Bitmap(size.Width, size.Height))
                    {
                        using (Graphics gTmp = Graphics.FromImage(rotateBmp))
                        {
                            gTmp.Clear(Color.Transparent);
                            gTmp.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                            gTmp.DrawString(sigStr, m_fSignalValueText, Brushes.Blue, new PointF(0, 0));
                        }
                        switch (m_angle)
                        {
                            case 0:
                                rotateBmp.RotateFlip(RotateFlipType.Rotate270FlipNone);
                                g.DrawImage(rotateBmp, new Point(m_barLocation.X - size.Height, (int)m_signalValueBounds.PathPoints[3].Y - size.Width));
                                break;
                            case 90:
                                g.DrawImage(rotateBmp, new Point(0, m_barLocation.Y - size.Height));
                                break;
                            case 180:
                                rotateBmp.RotateFlip(RotateFlipType.Rotate270FlipNone);
                                g.DrawImage(rotateBmp, new Point(m_barLocation.X - size.Height, (int)m_signalValueBounds.PathPoints[3].Y - size.Width));
                                break;
                            case 270:
                                g.DrawImage(rotateBmp, new Point(m_barLocation.X, m_barLocation.Y - size.Height));
                                break;
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Uses the scan slot's text, so a control without a slot cannot be converted to text.
        /// </summary>
        public override string ToString()
        {
            return m_scanSlot.ToString();
        }

        #region constructors
        /// <summary>
        /// Releases the pens, fonts, paths and bitmaps this control created; the bitmaps exist only
        /// after the first UpdateBackBmp.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_pen.Dispose();
                m_fSnrText.Dispose();
                m_fErrorText.Dispose();
                m_fSignalValueText.Dispose();
                m_sensorBounds.Dispose();
                m_barBounds.Dispose();
                m_signalValueBounds.Dispose();
                
                if (m_backBitmap != null)
                {
                    m_backBitmap.Dispose();
                }
                if (m_foreBitmap != null)
                {
                    m_foreBitmap.Dispose();
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Fills the whole control, holds the background and foreground bitmaps, and receives the
        /// clicks handled by MouseDownEvent.
        /// </summary>
        private System.Windows.Forms.PictureBox pBox;
        private System.Windows.Forms.ToolTip toolTip1;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pBox = new System.Windows.Forms.PictureBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pBox)).BeginInit();
            this.SuspendLayout();
            // 
            // pBox
            // 
            this.pBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pBox.Location = new System.Drawing.Point(0, 0);
            this.pBox.Name = "pBox";
            this.pBox.Size = new System.Drawing.Size(200, 185);
            this.pBox.TabIndex = 0;
            this.pBox.TabStop = false;
            // 
            // CySensorControl
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.pBox);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "CySensorControl";
            this.Size = new System.Drawing.Size(200, 185);
            ((System.ComponentModel.ISupportInitialize)(this.pBox)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
