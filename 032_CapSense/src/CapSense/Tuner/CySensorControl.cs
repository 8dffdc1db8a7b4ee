using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using CapSense.Tuner.Preferences;

namespace CapSense.Tuner
{
    /// <summary>
    /// Draws one sensor into a picture box that fills the control, using two bitmaps: the back one
    /// holds the static fill, outline and name, and the fore one holds the touch highlight and
    /// selection outline. The control's Region is clipped to the sensor shape, so clicks outside
    /// the shape never reach it.
    /// </summary>
    public class CySensorControl : UserControl
    {
        #region Public constants

        public const int MIN_SENSOR_SIZE = 25;
        public const int MAX_SENSOR_SIZE = 175;
        public const int RAD_OUT = 100; // Outer radius
        public const int RAD_IN = 50;   // Inner radius
        private const int RAD_MID = 75;   // Middle radius

        #endregion Public constants

        #region Private variables

        private bool m_isSelected = false;
        private float m_sweepAngle = 60;
        private float m_startAngle;
        private float m_scale = 1f;
        private int m_angle = 0;
        private ushort m_sensorWidth = 50;
        private PointF m_snsNameIndexLocation = new PointF();
        private PointF m_sensorCenterLocation = new PointF();
        private CySensor m_sensor = null;
        private CyPreferences m_tunerSettings;
        private bool m_lastSensorHighlighted = false;

        private Bitmap m_backBitmap;
        private Bitmap m_foreBitmap;

        GraphicsPath m_barBounds = new GraphicsPath();
        GraphicsPath m_sensorBounds = new GraphicsPath();
        GraphicsPath m_signalValueBounds = new GraphicsPath();
        Point m_shift = new Point();

        private bool m_isDisposing = false;

        private System.ComponentModel.IContainer components = null;
        private PictureBox m_pBox;
        private ToolTip m_toolTip;

        #endregion Private variables

        #region Constructors

        /// <summary>
        /// Private so that a sensor is always assigned through the public constructor; most members
        /// dereference m_sensor without a null check.
        /// </summary>
        private CySensorControl()
        {
            InitializeComponent();

            this.Font = new System.Drawing.Font(this.Font.FontFamily, 8F, FontStyle.Regular);

            this.m_pBox.MinimumSize = new System.Drawing.Size(MIN_SENSOR_SIZE, MIN_SENSOR_SIZE);

            // Set drawing properties
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);

            // Only the picture box is a child at this point, and it covers the whole control, so
            // clicks arrive through it and not through the control's own mouse events.
            foreach (Control ctrl in this.Controls)
            {
                ctrl.MouseDown += new MouseEventHandler(SensorMouseDown);
            }
        }

        public CySensorControl(CySensor sensor)
            : this()
        {
            Sensor = sensor;
        }

        #endregion Constructors

        #region Public properties

        public CyPreferences TunerSettings
        {
            get
            {
                return m_tunerSettings;
            }
            set
            {
                m_tunerSettings = value;
            }
        }

        public ushort SensorWidth
        {
            get { return m_sensorWidth; }
            set
            {
                m_sensorWidth = value;
            }
        }

        /// <summary>
        /// Selection is refused only for CSD and CSX widgets that are not of the NormalSensing
        /// type; any other sensing mode is always selectable.
        /// </summary>
        public bool IsSelectable
        {
            get
            {
                return (
                    Widget.Mode != CyESensingMode.CSD &&
                    Widget.Mode != CyESensingMode.CSX ||
                    WidgetType == CyEWidgetType.Button);
            }
        }

        public bool IsSensorSelected
        {
            get { return m_isSelected; }
            set
            {
                // The bitmaps are rebuilt only on a real change, so setting the same value again
                // costs nothing.
                bool selectedStateChanged = (m_isSelected != value);
                if (selectedStateChanged)
                {
                    m_isSelected = value;
                    UpdateBackBmp();
                    UpdateForeBmp();
                }
            }
        }

        public float SensorScale
        {
            get
            {
                return m_scale;
            }
            set
            {
                m_scale = value;
            }
        }

        public GraphicsPath SensorBounds
        {
            get
            {
                return m_sensorBounds;
            }
        }

        public System.Drawing.Point Shift
        {
            get { return m_shift; }
            set { m_shift = value; }
        }

        public String SensorName
        {
            get
            {
                return m_sensor.ShortName;
            }
        }

        public PointF SensorCenterLocation
        {
            get
            {
                return m_sensorCenterLocation;
            }
        }

        public CySensor Sensor
        {
            get { return m_sensor; }

            set
            {
                m_sensor = value;
                // Sensor must not be null here, because its Name and Widget.Name feed the tooltip
                // text.
                m_toolTip.SetToolTip(m_pBox, String.Format(TunerResources.SensorToolTipText, m_sensor.Name, m_sensor.Widget.Name));
                Invalidate();
            }
        }

        #endregion Public properties

        private CyEWidgetType WidgetType
        {
            get
            {
                return m_sensor.Widget.Type;
            }
        }

        private CyWidget Widget
        {
            get
            {
                return m_sensor.Widget;
            }
        }

        #region Private properties

        Color HighlightedColor
        {
            get
            {
                return (IsSensorHighlighted) ? CyTunerConst.TouchedSensorColor : CyTunerConst.UntouchedSensorColor;
            }
        }

        /// <summary>
        /// The getter also records the result in m_lastSensorHighlighted, so every read refreshes
        /// that field.
        /// </summary>
        bool IsSensorHighlighted
        {
            get
            {
#if CAPSENSE_P4_V3_0
                m_lastSensorHighlighted = m_sensor.IsTouched;
#else
                m_lastSensorHighlighted = (m_sensor.IsActive || m_sensor.IsProxActive);
#endif
                return m_lastSensorHighlighted;
            }
        }

        #endregion Private properties

        #region Private methods

        /// <summary>
        /// Positions the name so that its text box is centred on a point that depends on the widget
        /// type. The point is stored as the sensor centre, and the text origin is shifted by half
        /// the measured text size. For example, a button at scale 2 gives a centre of 50 x 2 / 2 =
        /// 50.
        /// </summary>
        void SetSensorNameIndexLocation()
        {
            m_snsNameIndexLocation = new PointF();
            PointF location = new PointF();
            SizeF textSize;
            using (Graphics gr = CreateGraphics())
            {
                textSize = gr.MeasureString(SensorName, this.Font);
            }

            switch (WidgetType)
            {
                case CyEWidgetType.Button:
                case CyEWidgetType.Proximity:
                    location.X = 50 * m_scale / 2.0f;
                    location.Y = 50 * m_scale / 2.0f;
                    break;
                case CyEWidgetType.Touchpad:
                case CyEWidgetType.RadialSlider:
                    location.X = 75 * m_scale;
                    // Touchpad points are given before rotation, 75 x scale out along the x axis,
                    // which lies midway between RAD_IN and RAD_OUT. The rotation below then
                    // carries this point to the middle of the segment.
                    location.Y = 4; // to handle the angle = 0 the name and index have to be above the rect
                    break;
                case CyEWidgetType.LinearSlider:
                case CyEWidgetType.MatrixButtons:
                    location.X = SensorWidth * m_scale / 2.0f;
                    location.Y = 50 * m_scale / 2.0f;
                    // At angle 0 or 270 the arrow shape's body lies off the geometric centre, so
                    // the text is pushed a third of the scaled width along the arrow.
                    int shft = (int)(SensorWidth * m_scale / 3f);
                    if (m_angle == 0)
                        location.X += shft;
                    if (m_angle == 270)
                        location.Y += shft;
                    break;
            }
            // Shift must already have been set by SetControlRegion, so that the text follows the
            // sensor when it is moved clear of the bar.
            location.X += Shift.X;
            location.Y += Shift.Y;

            // Depending on the control bounds, name and index are adjusted to be centered inside the control
            if (WidgetType == CyEWidgetType.Touchpad || WidgetType == CyEWidgetType.RadialSlider)
            {
                using (Matrix wMatrix = new Matrix())
                {
                    // Rotates about the control centre by the middle of the segment's angles. For
                    // example, start 30 and sweep 60 give a rotation of 60 degrees.
                    wMatrix.Translate(this.Width / 2, this.Height / 2);
                    wMatrix.Rotate(m_startAngle + m_sweepAngle / 2.0f);
                    PointF[] arPointF = new PointF[1] { location };
                    wMatrix.TransformPoints(arPointF);
                    location = arPointF[0];
                }
            }
            m_snsNameIndexLocation.X = (location.X - textSize.Width / 2.0f);
            m_snsNameIndexLocation.Y = (location.Y - textSize.Height / 2.0f);
            m_sensorCenterLocation = location;
        }

        /// <summary>
        /// Gets the size of control depending on rotation angle and width.
        /// </summary>
        /// <returns>Size of control based on rotation angle and width.</returns>
        Size GetSensorSize()
        {
            // Only 0, 90, 180 and 270 are recognised. Any other angle leaves both sides at RAD_IN.
            bool widgetHasAngle = (m_angle == 0 || m_angle == 180);
            int width = widgetHasAngle ? SensorWidth : RAD_IN;
            int height = (m_angle == 90 || m_angle == 270) ? SensorWidth : RAD_IN;
            return new Size(width, height);
        }

        #endregion Private methods

        #region Public methods

        /// <summary>
        /// Sets control's region depending on its type
        /// </summary>
        public void SetControlRegion(float startAngle, float sweepAngle)
        {
            m_startAngle = startAngle;
            m_sweepAngle = sweepAngle;
            SetControlRegion();
        }

        /// <summary>
        /// Sets control's region depending on its type
        /// </summary>
        public void SetControlRegion()
        {
            // The path is rebuilt in unscaled units and scaled afterwards. The CircleTouchpad and
            // Touchpad figures use a fixed 200-unit frame centred at (100, 100).
            m_sensorBounds.Reset();
            m_sensorBounds.StartFigure();

            switch (WidgetType)
            {
                case CyEWidgetType.Proximity:
                    m_sensorBounds.AddRectangle(new System.Drawing.Rectangle(0, 0, (int)(50 * m_scale), (int)(50 * m_scale)));
                    break;

                case CyEWidgetType.Button:
                    m_sensorBounds.AddEllipse(0, 0, 50 * m_scale, 50 * m_scale);
                    break;

                case CyEWidgetType.LinearSlider:
                case CyEWidgetType.MatrixButtons:
                    {
                        // Builds an arrow-shaped hexagon. For example, SensorWidth 50 gives dW 75,
                        // a notch at cX 25 and a shoulder at cY 50, with dH 50.
                        int dW = (int)(SensorWidth * 3) / 2; //Deltawidth
                        int dH = (int)RAD_IN; //Deltahight
                        int cX = dW / 3; // Centre X
                        int cY = dW * 2 / 3; // Centre Y
                        m_sensorBounds.AddPolygon(new Point[]
                        {
                            new Point(0,0),
                            new Point((int)cY,0),
                            new Point((int)dW,dH/2),
                            new Point((int)cY,dH),
                            new Point(0,dH),
                            new Point((int)cX,dH/2)
                        });
                    }
                    break;

                case CyEWidgetType.RadialSlider:
                    {
                        m_sensorBounds.AddEllipse((int)(0), (int)(0), (int)(200), (int)(200));
                        m_sensorBounds.AddEllipse((int)(RAD_IN), (int)(RAD_IN), (int)(RAD_OUT), (int)(RAD_OUT));
                        this.Height = (int)(200 * SensorScale);
                        this.Width = (int)(200 * SensorScale);
                    }
                    break;

                case CyEWidgetType.Touchpad:
                    {
                        float sA = (float)(m_startAngle * Math.PI / 180.0);
                        float wA = (float)(m_sweepAngle * Math.PI / 180.0);
                        float eA = wA + sA;
                        float dA;
                        float mA;
                        int rO = RAD_OUT;

                        // The arrow tip swings at most 0.1 radian, and never more than a third of
                        // the sweep, so narrow segments stay well formed.
                        dA = Math.Min((float)0.1, (wA / 3));
                        float sA_dA, eA_dA;
                        sA_dA = dA + sA;
                        eA_dA = eA + Math.Min((float)0.1, (wA / 3));
                        mA = sA + wA;
                        // The first arc runs along the inner circle: its bounding square of side
                        // RAD_OUT starts at RAD_IN, giving a radius of 50 around the centre (100,
                        // 100).
                        m_sensorBounds.AddArc((int)(RAD_IN), (int)(RAD_IN), (int)(RAD_OUT), (int)(RAD_OUT), (float)m_startAngle, (float)((mA - sA)) * 180 / (float)Math.PI);
                        m_sensorBounds.AddLine((float)(rO + RAD_IN * (float)Math.Cos(mA)), (float)(rO + RAD_IN * (float)Math.Sin(mA)), (float)(rO + RAD_MID * (float)Math.Cos(eA_dA)), (float)(rO + RAD_MID * (float)Math.Sin(eA_dA)));
                        m_sensorBounds.AddLine((float)(rO + RAD_MID * (float)Math.Cos(eA_dA)), (float)(rO + RAD_MID * (float)Math.Sin(eA_dA)), (float)(rO + RAD_OUT * (float)Math.Cos(mA)), (float)(rO + RAD_OUT * (float)Math.Sin(mA)));
                        // The negative sweep walks the outer circle back to the start angle, which
                        // closes the ring segment.
                        m_sensorBounds.AddArc((int)(0), (int)(0), (int)(200), (int)(200), (float)(mA) * 180 / (float)Math.PI, ((float)((sA - mA)) * 180 / (float)Math.PI));
                        m_sensorBounds.AddLine((float)(rO + RAD_OUT * (float)Math.Cos(sA)), (float)(rO + RAD_OUT * (float)Math.Sin(sA)), (float)(rO + RAD_MID * (float)Math.Cos(sA_dA)), (float)(rO + RAD_MID * (float)Math.Sin(sA_dA)));
                        m_sensorBounds.AddLine((float)(rO + RAD_MID * (float)Math.Cos(sA_dA)), (float)(rO + RAD_MID * (float)Math.Sin(sA_dA)), (float)(rO + RAD_IN * (float)Math.Cos(sA)), (float)(rO + RAD_IN * (float)Math.Sin(sA)));

                        // Touchpad sizes are fixed at 200 x scale here. They are skipped when the
                        // control is later fitted to its bounds.
                        this.Height = (int)(200 * SensorScale);
                        this.Width = (int)(200 * SensorScale);
                    }
                    break;

                    m_sensorBounds.AddRectangle(new System.Drawing.Rectangle(0, 0, (int)(SensorWidth), RAD_IN));
                    break;
            }
            m_sensorBounds.CloseFigure();

            // setting the Sensor bounds.
            MatrixScale(ref m_sensorBounds, m_scale);
            if (WidgetType == CyEWidgetType.Button || WidgetType == CyEWidgetType.LinearSlider || WidgetType == CyEWidgetType.MatrixButtons)
            {
                // Do nothing for 0 degree.
                if (m_angle != 0)
                {
                    MatrixScaleRotate(ref m_sensorBounds, m_angle, 1f);
                }
            }

            if ((WidgetType != CyEWidgetType.Touchpad) && (WidgetType != CyEWidgetType.RadialSlider))
            {
                // Where the bar sits at the left or top edge, the sensor is moved past it. The
                // same offset is kept in Shift, which the text position uses.
                RectangleF barRect = m_barBounds.GetBounds();
                if (barRect.X == 0)
                {
                    m_sensorBounds.Transform(new Matrix(1, 0, 0, 1, barRect.Width, 0));
                    m_shift.X = (int)barRect.Width;
                }
                else
                {
                    m_shift.X = 0;
                }
                if (barRect.Y == 0)
                {
                    m_sensorBounds.Transform(new Matrix(1, 0, 0, 1, 0, barRect.Height));
                    m_shift.Y = (int)barRect.Height;
                }
                else
                {
                    m_shift.Y = 0;
                }
            }
            // Has to run after Shift is set, because the text position depends on it.
            SetSensorNameIndexLocation();
            // set the control region
            Region r = new Region(m_sensorBounds);
            try

            {
                if (m_barBounds.PointCount > 0)
                    r.Union(new Region(m_barBounds));
                if (m_signalValueBounds.PointCount > 0)
                    r.Union(new Region(m_signalValueBounds));

                // The region is rebuilt from the region data so that it stays valid after r is
                // disposed below.
                this.Region = new Region(r.GetRegionData());
            }
            finally
            {
                if (r != null)
                {
                    r.Dispose();
                }
            }

            if ((WidgetType != CyEWidgetType.Touchpad) && (WidgetType != CyEWidgetType.RadialSlider))
            {
                RectangleF senBounds = m_sensorBounds.GetBounds();
                RectangleF barBounds = m_barBounds.GetBounds();
                // Sizes the control to the union of the sensor and bar bounds. The sensor extent
                // is rounded so that the scaled edges are not cut off.
                int width = (int)(Math.Max(senBounds.X + Math.Round(senBounds.Width), barBounds.X + barBounds.Width));
                int height = (int)(Math.Max(senBounds.Y + Math.Round(senBounds.Height), barBounds.Y + barBounds.Height));

                this.Width = width;
                this.Height = height;
            }
            // The back bitmap has to be rebuilt first: it allocates the fore bitmap that
            // UpdateForeBmp draws into.
            UpdateBackBmp();
            UpdateForeBmp();
            Invalidate();
        }

        /// <summary>
        /// Rotates and scales the path, then translates it so that its rotated bounding box starts
        /// at (0, 0). The bounds are measured through the same matrix before the transform is
        /// applied.
        /// </summary>
        public static void MatrixScaleRotate(ref GraphicsPath path, float angle, float scaleFactor)
        {
            using (Matrix currMatrix = new Matrix())
            {
                currMatrix.Rotate(angle);
                currMatrix.Scale(scaleFactor, scaleFactor);
                RectangleF rotatedBounds = path.GetBounds(currMatrix);
                path.Transform(currMatrix);
                currMatrix.Reset();
                currMatrix.Translate(-(rotatedBounds.X), -(rotatedBounds.Y));
                path.Transform(currMatrix);
            }
        }

        public static void MatrixScale(ref GraphicsPath path, float scaleFactor)
        {
            using (Matrix currMatrix = new Matrix())
            {
                currMatrix.Scale(scaleFactor, scaleFactor);
                path.Transform(currMatrix);
            }
        }

        public void RotateSensor(int angle)
        {
            m_angle = angle;
            SetControlRegion();
        }

        /// <summary>
        /// mustUpdate has no effect; the fore bitmap is always redrawn.
        /// </summary>
        public void UpdateState(bool mustUpdate)
        {
            UpdateForeBmp();
        }

        public void UpdateBack()
        {
            UpdateBackBmp();
        }

        #endregion Public methods

        #region Events

        public event EventHandler<CySensorEventArgs> SensorSelected;
        protected virtual void OnSensorSelected(CySensorEventArgs e)
        {
            EventHandler<CySensorEventArgs> handler = SensorSelected;
            if (handler != null)
                handler(this, e);
        }

        protected void SensorMouseDown(object sender, MouseEventArgs e)
        {
            // The selection event is raised on every click, even when the sensor cannot be
            // selected.
            CySensorEventArgs args = new CySensorEventArgs(m_sensor, CyESensorSelectAction.WidgetControl);
            OnSensorSelected(args);
            if (IsSelectable)
                IsSensorSelected = true;

            Invalidate();
            base.OnMouseDown(e);
        }

        #endregion Events

        void UpdateBackBmp()
        {
            // Both bitmaps are sized to the picture box, so a resize only takes effect after the
            // next rebuild. Until this method runs, m_foreBitmap is null and UpdateForeBmp draws
            // nothing.
            m_backBitmap = new Bitmap(m_pBox.Width, m_pBox.Height);
            m_foreBitmap = new Bitmap(m_backBitmap.Width, m_backBitmap.Height);
            m_pBox.BackgroundImage = m_backBitmap;
            m_pBox.Image = m_foreBitmap;

            using (Graphics gr = Graphics.FromImage(m_backBitmap))
            {
                gr.Clear(Color.Transparent);
                gr.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                // Creating the rectangle regardless of the Sensor type just to create Brush
                Size sensorSize = GetSensorSize();
                Rectangle rect = new Rectangle(new Point(0, 0), new Size((int)(sensorSize.Width * m_scale), (int)(sensorSize.Height * m_scale)));
                Brush brush;
                if (WidgetType == CyEWidgetType.Touchpad || WidgetType == CyEWidgetType.RadialSlider)
                {
                    brush = new LinearGradientBrush(
                        new Point(0, 0),
                        new Point(this.Width, this.Height),
                        CyTunerConst.UntouchedSensorColor,
                        Color.Transparent);
                }
                else
                {
                    // CSX matrix-button widgets are drawn in the disabled colour.
                    Color color = Widget.IsCsxMatrixButtons ? CyTunerConst.DisabledSensorColor : CyTunerConst.UntouchedSensorColor;
                    brush = new LinearGradientBrush(
                        rect.Location,
                        new Point(rect.X + rect.Width + 20, rect.Y + rect.Height + 20),
                        color,
                        Color.Transparent);
                }

                gr.FillPath(brush, m_sensorBounds);
                brush.Dispose();

                using (Pen pen = new Pen(CyTunerConst.SensorOutlineColor, 2f))
                {
                    gr.DrawPath(pen, m_sensorBounds);
                }

                if (WidgetType == CyEWidgetType.Proximity)
                {
                    gr.DrawImage(TunerImages.ProxAntenna, rect);
                }

                if (WidgetType != CyEWidgetType.Button && WidgetType != CyEWidgetType.Proximity && WidgetType != CyEWidgetType.RadialSlider)
                {
                    using (Brush txtBrush = new SolidBrush(CyTunerConst.SensorTextColor))
                    {
                        gr.DrawString(this.SensorName, this.Font, txtBrush, m_snsNameIndexLocation);
                    }
                }
            }
        }

        public void UpdateForeBmp()
        {
            if (m_foreBitmap == null || m_isDisposing)
                return;

            using (Graphics gr = Graphics.FromImage(m_foreBitmap))
            {
                gr.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                gr.Clear(Color.Transparent);
                // Creating the rectangle regardless of the Sensor type just to create Brush
                Rectangle rect = new Rectangle(new Point(0, 0), new Size((int)(50 * m_scale), (int)(50 * m_scale)));

                // Touched or proximity-active sensors get the highlight. An idle circle touchpad
                // still gets its base fill on the fore layer.
                if (IsSensorHighlighted)
                {
                    Brush brush;

                    if (WidgetType == CyEWidgetType.Touchpad || WidgetType == CyEWidgetType.RadialSlider)
                    {
                        brush = new LinearGradientBrush(
                            new Point(0, 0),
                            new Point(this.Width, this.Height),
                            HighlightedColor,
                            Color.Transparent);
                    }
                    else
                    {
                        brush = new LinearGradientBrush(
                            rect.Location,
                            new Point(rect.X + rect.Width + 20, rect.Y + rect.Height + 20),
                            HighlightedColor,
                            Color.Transparent);
                    }

                    gr.FillPath(brush, m_sensorBounds);
                    brush.Dispose();
                }
                else
                {
                    if (WidgetType == CyEWidgetType.RadialSlider)
                    {
                        Brush brush = new LinearGradientBrush(
                            new Point(0, 0),
                            new Point(this.Width, this.Height),
                            CyTunerConst.UntouchedSensorColor,
                            Color.Transparent);
                        gr.FillPath(brush, m_sensorBounds);
                        brush.Dispose();
                    }
                }

                if (WidgetType == CyEWidgetType.Proximity)
                {
                    // Touch takes precedence over proximity when choosing the antenna image.
#if CAPSENSE_P4_V3_0
                    if (m_sensor.IsTouched)
#else
                    if (m_sensor.IsActive)
#endif
                    {
                        gr.DrawImage(TunerImages.ProxTouchAntenna, rect);
                    }
#if !CAPSENSE_P4_V3_0
                    else if (m_sensor.IsProxActive)
                    {
                        gr.DrawImage(TunerImages.ProxAntenna, rect);
                    }
#endif
                }

                if (IsSensorSelected)
                {
                    using (Pen pen = new Pen(CyTunerConst.SensorOutlineColor, 2.0f))
                    {
                        // The pen is reset to a wider stroke in the selection colour, so the
                        // selection outline is drawn over the 2-pixel outline on the back layer.
                        pen.Width = 4f;
                        pen.Color = CyTunerConst.SensorSelectedColor;
                        gr.DrawPath(pen, m_sensorBounds);
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                // Set after base disposal so that late UpdateForeBmp calls return instead of
                // drawing into disposed bitmaps.
                m_isDisposing = true;
                if (m_sensorBounds != null)
                    m_sensorBounds.Dispose();
                if (m_barBounds != null)
                    m_barBounds.Dispose();
                if (m_signalValueBounds != null)
                    m_signalValueBounds.Dispose();
                if (m_backBitmap != null)
                    m_backBitmap.Dispose();
                if (m_foreBitmap != null)
                    m_foreBitmap.Dispose();
                if (components != null)
                    components.Dispose();
            }
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_pBox = new System.Windows.Forms.PictureBox();
            this.m_toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.m_pBox)).BeginInit();
            this.SuspendLayout();
            // 
            // m_pBox
            // 
            this.m_pBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pBox.Location = new System.Drawing.Point(0, 0);
            this.m_pBox.Name = "pBox";
            this.m_pBox.Size = new System.Drawing.Size(200, 185);
            this.m_pBox.TabIndex = 0;
            this.m_pBox.TabStop = false;
            // 
            // CySensorControl
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.m_pBox);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "CySensorControl";
            this.Size = new System.Drawing.Size(200, 185);
            ((System.ComponentModel.ISupportInitialize)(this.m_pBox)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
