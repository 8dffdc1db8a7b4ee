using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using CapSense_CSD_v3_40;

namespace CapSense_CSD_Tuner_v3_40
{
    /// <summary>
    /// This control draws a representation of a widget sensor, colors it according to counter values
    /// and can be selected.
    /// </summary>
    public class CySensorControl : UserControl
    {
        #region Widget size

        /// <summary>
        /// The arc outer radius for creating the arc button
        /// </summary>
        public const int RAD_OUT = 100;

        /// <summary>
        /// The arc inner radius for creating the arc button
        /// </summary>
        public const int RAD_IN = 50;

        /// <summary>
        /// The arc middle radius for creating the arc button
        /// </summary>
        private const int RAD_MID = RAD_IN + (RAD_OUT - RAD_IN) / 2;

        /// <summary>
        /// The length of the signal bar
        /// </summary>
        public const int BAR_LENGTH = 25;

        /// <summary>
        /// The width of the signal bar
        /// </summary>
        private const int BAR_WIDTH = 6;
        #endregion

        #region Fields
        private Font m_fSnrText;
        private Font m_fErrorText;

        /// <summary>
        /// The event to raise when the sensor selection changes
        /// </summary>
        public event EventHandler<CySensorEventArgs> SensorSelected;

        /// <summary>
        /// Whether this sensor is selected, causing re-paint
        /// </summary>
        private Boolean m_isSelected = false;

        /// <summary>
        /// Gets or sets whether the sensor is selected
        /// </summary>
        public Boolean IsSensorSelected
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
        /// Gets whether the sensor is touched
        /// </summary>
        private Boolean IsSensorHighlighted
        {
            get
            {
                // The getter stores the touch state it returns, so UpdateState can tell whether
                // the scan slot changed since the last drawing. Every read counts as a sample.
                m_lastSensorHighlighted = m_scanSlot.m_isTouched;
                return m_scanSlot.m_isTouched;
            }
        }

        /// <summary>
        /// Gets the signal value of the sensor
        /// </summary>
        private Int32 DebounceCounter
        {
            get
            {
                // The getter stores the signal value it returns, so UpdateState can compare the
                // current value with the one last drawn.
                m_lastDebounceCounter = m_scanSlot.m_signalValue;
                return m_scanSlot.m_signalValue;
            }
        }

        /// <summary>
        /// Gets or sets the sensor scale
        /// </summary>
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

        private CySensorType SensorType
        {
            get
            {
                return m_scanSlot.WidgetType;
            }
        }
        /// <summary>
        /// Gets the control path. This is used by other function like for drawing border lines or to hit test
        /// if the cursor is above the sensor clicking if mouse down.
        /// </summary>
        public GraphicsPath Path
        {
            get
            {
                return m_graphicsPath;
            }
        }

        /// <summary>
        /// Gets or sets the offset of the sensor path caused by the signal bar.
        /// </summary>
        public Point Shift
        {
            get { return m_shift; }
            set { m_shift = value; }
        }

        /// <summary>
        /// Gets the index of the first terminal of the sensor
        /// </summary>
        public Int32 SensorIndex
        {
            get
            {
                if (m_scanSlot == null)
                    return 0;
                // A slot without terminals reports index 0, as does a missing slot.
                return m_scanSlot.GetTerminals().Count > 0 ? m_scanSlot.GetTerminals()[0].m_nameIndex : 0;
            }
        }

        /// <summary>
        /// The fill color depending on whether the sensor is touched
        /// </summary>
        private Color HighlightedColor
        {
            get
            {
                return (IsSensorHighlighted ? QuameRaConst.SNS_TOUCHED_COLOR : QuameRaConst.SNS_UNTOUCHED_COLOR);
            }
        }

        ///<summary> Gets the sensor Center Location</summary> 
        public PointF SensorCenterLocation
        {
            get { return m_sensorCenterLocation; }
        }

        /// <summary>
        /// Gets or sets the lower layer scan slot
        /// </summary>
        public CyScanSlot ScanSlot
        {
            get
            {
                return m_scanSlot;
            }
            set
            {
                m_scanSlot = value;
                // The setter formats a tooltip from the new slot straight away, so a null slot
                // cannot be assigned.
                toolTip1.SetToolTip(pBox, string.Format("Sensor: {0}\r\nWidget: {1}", m_scanSlot.GenHeader(), 
                    m_scanSlot.WidgetName));
                Invalidate();
            }
        }
        #endregion

        #region Privates
        #region General

        private Pen m_pen = new Pen(QuameRaConst.SNS_OUTLINE_COLOR, 2);

        #endregion

        #region Arc

        private float m_startAngle = 0;

        private float m_sweepAngle = 60;

        #endregion

        #region Painting
        private Bitmap m_backBitmap;
        private Bitmap m_foreBitmap;

        /// <summary>
        /// Size multiplier
        /// </summary>
        private float m_scale = 1.0f;

        /// <summary>
        /// The path of the control
        /// </summary>
        private GraphicsPath m_graphicsPath = new GraphicsPath();

        /// <summary>
        /// The path of the signal bar corresponding to a widget
        /// </summary>
        private GraphicsPath m_barPath = new GraphicsPath();

        /// <summary>
        /// For signal bar location
        /// </summary>
        private Point m_barLocation = new Point();

        private PointF m_indexLocation;

        private PointF m_sensorCenterLocation;

        private PointF m_snrLocation;

        private SizeF m_sizeErrorText;

        /// <summary>
        /// Offset of the sensor path caused by the signal bar
        /// </summary>
        private Point m_shift = new Point();

        #endregion

        #region ScanSlot Management

        private CyScanSlot m_scanSlot;

        /// <summary>
        /// A pointer to the tuner properties
        /// </summary>
        public CyTunerProperties m_tunProps = null;

        #endregion
        #endregion


        #region Constructor
        /// <summary>
        /// The constructor
        /// </summary>
        public CySensorControl()
        {
            // Call required function to initialize the components
            InitializeComponent();

            // Adding a user-defined paint
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);

            foreach (Control ctrl in this.Controls)
            {
                // The picture box fills the whole control and receives the clicks, so its
                // MouseDown is routed here.
                ctrl.MouseDown += new MouseEventHandler(MouseDownEvent);
            }

            // The SNR and warning fonts follow the control's font family and use their own sizes.
            m_fSnrText = new Font(this.Font.FontFamily, 8.0f);
            m_fErrorText = new Font(this.Font.FontFamily, 10.0f, FontStyle.Bold);
        }

        /// <summary>
        /// A Constructor
        /// </summary>
        /// <param name="scanSlot"></param>
        public CySensorControl(CyScanSlot scanSlot)
            :this() //The default constructor of this class always runs
        {
            ScanSlot = scanSlot;
        }
        #endregion

        #region Methods

        #region Region/View Generation
        /// <summary>
        /// Sets the arc angles and creates the control region.
        /// </summary>
        /// <param name="startAngle">Start angle in degrees</param>
        /// <param name="sweepAngle">Sweep angle in degrees</param>
        public void SetControlRegion(float startAngle, float sweepAngle)
        {
            m_startAngle = startAngle;
            m_sweepAngle = sweepAngle;

            SetControlRegion();
        }

        /// <summary>
        /// Creates the clickable region and the overall bounding box of the control
        /// depending on the sensor type.
        /// </summary>
        public void SetControlRegion()
        {
            m_graphicsPath.Reset();
            m_graphicsPath.StartFigure();

            switch (SensorType)
            {
                case CySensorType.Proximity:
                {
                    m_graphicsPath.AddRectangle(new Rectangle(0, 0, (int)(RAD_IN * m_scale), (int)(RAD_IN * m_scale)));
                    break;
                }
                case CySensorType.Ctrl_Button:
                case CySensorType.Ctrk_Button:
                {
                    m_graphicsPath.AddEllipse(0, 0, RAD_IN * m_scale, RAD_IN * m_scale);
                    break;
                }
                case CySensorType.Ctrl_Scroll:
                case CySensorType.Ctrl_Scroll3:
                case CySensorType.Ctrl_Scroll4:
                {
                    // Chevron-shaped scroll sensor. With RAD_MID 75 and RAD_IN 50, the points are
                    // (0,0), (50,0), (75,25), (50,50), (0,50) and (25,25). Points 3 and 4 form the
                    // bottom edge that SetBar uses.
                    int ctrlButtonSideLength = RAD_MID;
                    int ctrkButtonLength = RAD_IN;
                    int ctrlButtonLeftBordLength = ctrlButtonSideLength / 3;
                    int ctrlButtonRightBordLength = ctrlButtonSideLength * 2 / 3;
                    m_graphicsPath.AddPolygon(new Point[]{	new Point(0, 0), 
															new Point(ctrlButtonRightBordLength, 0), 
															new Point(ctrlButtonSideLength, ctrkButtonLength / 2),
															new Point(ctrlButtonRightBordLength, ctrkButtonLength), 
															new Point(0, ctrkButtonLength),
															new Point(ctrlButtonLeftBordLength, ctrkButtonLength / 2)});
					break;
				}
                case CySensorType.Ctrl_RadialSlider:
                {
                    float startRAD = (float)((m_startAngle * Math.PI) / 180),
                        sweepRAD = (float)((m_sweepAngle * Math.PI) / 180);
                    // The outer and inner edges of the segment get a pointed tip that is offset by
                    // at most 0.1 rad, or a third of the sweep for small sweeps. A 60 degree sweep
                    // is about 1.05 rad, so 0.1 is used.
                    float outR = startRAD + sweepRAD + Math.Min(0.1f, sweepRAD / 3);  //Radians
                    float inR = (Math.Min(0.1f, sweepRAD / 3)) + startRAD;
                    float startThreshold = startRAD + sweepRAD;
                    int zero = CySensorControl.RAD_OUT;
                    // Inner arc: the bounding box at (RAD_IN, RAD_IN) with size RAD_OUT gives a
                    // radius of 50 around the centre (100,100).
                    m_graphicsPath.AddArc(CySensorControl.RAD_IN, CySensorControl.RAD_IN, zero, zero, m_startAngle,
                                          (float)(((startThreshold - startRAD)*180)/Math.PI));
                    m_graphicsPath.AddLine((float)(zero+((CySensorControl.RAD_IN)*Math.Cos(startThreshold))),
                                           (float)(zero+((CySensorControl.RAD_IN)*Math.Sin(startThreshold))),
                                           (float)(zero + ((CySensorControl.RAD_MID) * Math.Cos(outR))),
                                           (float)(zero + ((CySensorControl.RAD_MID) * Math.Sin(outR))));
                    m_graphicsPath.AddLine((float)(zero + ((CySensorControl.RAD_MID) * Math.Cos(outR))),
                                           (float)(zero + ((CySensorControl.RAD_MID) * Math.Sin(outR))),
                                           (float)(zero + ((CySensorControl.RAD_OUT) * Math.Cos(startThreshold))),
                                           (float)(zero +
                                                   ((CySensorControl.RAD_OUT)*Math.Sin(startThreshold))));
                    // Outer arc: the box (0,0) to (200,200) gives a radius of 100 around the same
                    // centre. It is swept backwards, so the outline stays one continuous loop.
                    m_graphicsPath.AddArc(0, 0, 2*zero, 2*zero, (float)((startThreshold*180)/Math.PI),
                                          (float)(((startRAD - startThreshold)*180)/Math.PI));
                    m_graphicsPath.AddLine((float) (zero + ((CySensorControl.RAD_OUT)*Math.Cos(startRAD))),
                                           (float)(zero + ((CySensorControl.RAD_OUT)*Math.Sin(startRAD))),
                                           (float)(zero + ((CySensorControl.RAD_MID)*Math.Cos(inR))),
                                           (float)(zero + ((CySensorControl.RAD_MID)*Math.Sin(inR))));
                    m_graphicsPath.AddLine((float) (zero + ((CySensorControl.RAD_MID)*Math.Cos(inR))),
                                           (float)(zero + ((CySensorControl.RAD_MID)*Math.Sin(inR))),
                                           (float) (zero + ((CySensorControl.RAD_IN)*Math.Cos(startRAD))),
                                           (float) (zero + ((CySensorControl.RAD_IN)*Math.Sin(startRAD))));

                    // A radial slider segment is drawn around a centre at (RAD_OUT, RAD_OUT), so
                    // the control is a square of twice the outer radius: 200 by 200 at scale 1.
                    Height = (int) (RAD_OUT*2*SensorScale);
                    Width = (int) (RAD_OUT*2*SensorScale);
                    break;
                }
                case CySensorType.Ctrl_LinearSlider:
                case CySensorType.Ctrl_LinearSlider2:
                {
                    m_graphicsPath.AddRectangle(new Rectangle(0, 0, RAD_IN, RAD_IN));
                    break;
                }
            }
            m_graphicsPath.CloseFigure();

			// Only the path is scaled here. The radial coordinates above are in unscaled units
			// until this step.
			MatrixScale(ref m_graphicsPath, m_scale);

            if (SensorType == CySensorType.Ctrl_Scroll ||
                SensorType == CySensorType.Ctrl_Scroll3 ||
                SensorType == CySensorType.Ctrl_Scroll4 ||
                SensorType == CySensorType.Ctrl_LinearSlider2 ||
                SensorType == CySensorType.Ctrl_LinearSlider)
            {
				// Rotation applies only to scroll and linear shapes. MatrixScaleRotate moves the
				// result back to the origin, which the bar-edge shift test relies on.
				if (m_angle != 0)
				{
					MatrixScaleRotate(ref m_graphicsPath,  m_angle, 1.0f);
				}
			}
            
			// The bar must be built after the sensor path is scaled and rotated, because SetBar
			// reads PathPoints of the final path to place the bar.
			SetBar();

            if (SensorType != CySensorType.Ctrl_RadialSlider)
            {
                RectangleF bounds = m_barPath.GetBounds();

                // Bar bounds starting at X 0 mean the bar lies on the left edge. The sensor path
                // is moved right by the bar width so they do not overlap, and m_shift records the
                // move for the text positions. At scale 1 that is 6 pixels.
                if (bounds.X == 0)
                {
                    m_graphicsPath.Transform(new Matrix(1, 0, 0, 1, bounds.Width, 0));
                    m_shift.X = (int)bounds.Width;
                }
                else m_shift.X = 0;

                // In the same way, a bar starting at Y 0 lies on the top edge, so the sensor is
                // moved down by the bar height.
                if (bounds.Y == 0)
                {
                    m_graphicsPath.Transform(new Matrix(1, 0, 0, 1, 0, bounds.Height));
                    m_shift.Y = (int) bounds.Height;
                }
                else m_shift.Y = 0;
            }

            // Has to be done after the shift
			SetIndexLocation();

			// Must incorporate the path of the widget's signal bar, if it exists. 
			Region myRegion = new Region(m_graphicsPath);
            // A Ctrk_Button has no bar, so its bar path is empty and only the sensor shape forms
            // the region.
            if (m_barPath.PointCount > 0)
            {
                myRegion.Union(new Region(m_barPath));
            }

            // Copy the region to the control
            Region = new Region(myRegion.GetRegionData());

            if (SensorType != CySensorType.Ctrl_RadialSlider)
            {
                RectangleF rectC = m_graphicsPath.GetBounds();
                RectangleF rectBar = m_barPath.GetBounds();
                // The control is sized to the far edge of the sensor or the bar, whichever reaches
                // further. The shapes start at or near the origin, so no left or top margin is
                // added.
                int maxX = Math.Max((int) (rectC.X + rectC.Width), (int) (rectBar.X + rectBar.Width));
                int maxY = Math.Max((int) (rectC.Y + rectC.Height), (int) (rectBar.Y + rectBar.Height));
                Width = maxX;
                Height = maxY;
            }
            UpdateBackBmp();
            UpdateForeBmp();
            Invalidate();
        }

        /// <summary>
        /// Rotates and scales the path and moves it to the origin.
        /// </summary>
        public static void MatrixScaleRotate(ref GraphicsPath path, float angle, float scaleFactor)
        {
            Matrix matrix = new Matrix();
            matrix.Rotate(angle);
            matrix.Scale(scaleFactor, scaleFactor);
            // The bounds are taken with the matrix before the transform, so the following
            // translation puts the rotated path's top-left corner at (0,0).
            RectangleF bounds = path.GetBounds(matrix);
            path.Transform(matrix);
            matrix.Reset();
            matrix.Translate(-bounds.X, -bounds.Y);
            path.Transform(matrix);
        }

        /// <summary>
        /// Scales the path.
        /// </summary>
        public static void MatrixScale(ref GraphicsPath path, float scaleFactor)
        {
            Matrix matrix = new Matrix();
            matrix.Scale(scaleFactor, scaleFactor);
            path.Transform(matrix);
        }

        /// <summary>
        /// Rotates the control.
        /// </summary>
        /// <param name="angle"></param>
        public void RotateSensor(Int32 angle)
        {
            m_angle = angle;
            SetControlRegion();
        }

        Int32 m_angle = 0;

        /// <summary>
        /// Creates the signal bar on the edge of the control and sets its location.
        /// </summary>
        public void SetBar()
        {
            m_barPath.Reset();
            // A Ctrk_Button gets no signal bar. Its bar path stays empty, which later code checks
            // through PointCount.
            if (SensorType == CySensorType.Ctrk_Button)
                return;
            m_barPath.AddRectangle(new Rectangle(0, 0, (int)(BAR_WIDTH * m_scale), (int)(BAR_LENGTH * m_scale)));
            if (SensorType == CySensorType.Ctrl_RadialSlider)
            {
                // The bar sits near the middle of the arc, 2 degrees before the exact midpoint.
                // The extra 90 degrees turns the upright bar rectangle so its length lies along
                // the radius.
                float average = m_startAngle + m_sweepAngle / 2 - 2;

                Matrix rotator = new Matrix();
                rotator.Rotate(average+90);
                m_barPath.Transform(rotator);

                average = ((average * (float)Math.PI) / 180);
                // The bar is anchored on the inner radius at that angle, measured from the centre
                // (RAD_OUT, RAD_OUT) and then scaled.
                m_barLocation =
                    new Point(
                        (int)
                        (((CySensorControl.RAD_IN*Math.Cos(average)) + (CySensorControl.RAD_OUT))
                         * m_scale),
                        (int) ((((CySensorControl.RAD_IN*Math.Sin(average)) + (CySensorControl.RAD_OUT))
                                *m_scale)));
            }
            else
            {
                // At 0 or 180 degrees the bar keeps its upright rectangle. Other angles rotate it
                // and move it back to the origin.
                if (m_angle%180 != 0)
                {
                    MatrixScaleRotate(ref m_barPath, m_angle, 1.0f);
                }
                if (SensorType == CySensorType.Ctrl_LinearSlider ||
                    SensorType == CySensorType.Ctrl_LinearSlider2)
                    m_barLocation = new Point((int)((m_graphicsPath.PathPoints[2].X + m_graphicsPath.PathPoints[3].X) / 2),
                                                (int)((m_graphicsPath.PathPoints[2].Y + m_graphicsPath.PathPoints[3].Y) / 2));
                else if (SensorType == CySensorType.Ctrl_Scroll4 ||
                    SensorType == CySensorType.Ctrl_Scroll3 ||
                    SensorType == CySensorType.Ctrl_Scroll)
                    m_barLocation = new Point((int)((m_graphicsPath.PathPoints[3].X+m_graphicsPath.PathPoints[4].X)/2), 
                                                (int)((m_graphicsPath.PathPoints[3].Y + m_graphicsPath.PathPoints[4].Y) / 2));
                else
                    m_barLocation = new Point((int) (RAD_IN*m_scale/2 - (BAR_WIDTH*m_scale)/2), (int) (RAD_IN*m_scale));
            }
            m_barPath.Transform(new Matrix(1, 0, 0, 1, m_barLocation.X, m_barLocation.Y));
        }

        /// <summary>
        /// This sets the index location.
        /// </summary>
        private void SetIndexLocation()
        {
            m_indexLocation = new PointF();
            PointF indexLocation = new PointF();
            SizeF indexTextSize;
            using (Graphics g = this.CreateGraphics())
            {
                indexTextSize = g.MeasureString(SensorIndex.ToString(), this.Font);
                m_sizeErrorText = g.MeasureString(QuameRaConst.SNS_ERROR_TXT, this.Font);
            }

            switch (SensorType)
            {
                case CySensorType.Ctrl_Button:
                case CySensorType.Ctrl_LinearSlider:
                case CySensorType.Ctrl_LinearSlider2:
                case CySensorType.Proximity:
                case CySensorType.Ctrk_Button:
                {
                    // The index is drawn at the centre of the RAD_IN square. SNR text is placed a
                    // little right of and below it.
                    indexLocation.X = RAD_IN * m_scale / 2;
                    indexLocation.Y = RAD_IN * m_scale / 2;

                    m_snrLocation.X = (float)(indexLocation.X * 1.2);
                    m_snrLocation.Y = (float)(indexLocation.Y * 1.1);
                    break;
                }
                case CySensorType.Ctrl_RadialSlider:
                {
                    // The radial text is laid out in an unrotated frame and turned into place
                    // below. It is laid out on the middle radius, near the top.
                    indexLocation.X = RAD_MID * m_scale;
                    indexLocation.Y = 4;

                    m_snrLocation.X = (float)(indexLocation.X + (Math.Max(indexTextSize.Height, indexTextSize.Width) * 0.8));
                    m_snrLocation.Y = 2;
                    break;
                }
                case CySensorType.Ctrl_Scroll:
				case CySensorType.Ctrl_Scroll3:
				case CySensorType.Ctrl_Scroll4:
                {

                    indexLocation.X = RAD_IN * m_scale / 2;
                    indexLocation.Y = RAD_IN * m_scale / 2;

                    int off = (int)(RAD_IN * m_scale / 3);
					
                    // Only the unrotated and 90 degree chevrons move the index a third of RAD_IN
                    // toward the wide part of the shape.
                    if (m_angle == 0) indexLocation.X += off; 
                    else if (m_angle == 90) indexLocation.Y += off;

                    m_snrLocation.X = (float)(indexLocation.X + (0.5 * indexTextSize.Width));
                    m_snrLocation.Y = (float)(indexLocation.Y);

                    break;
                }
            }

            indexLocation.X += m_shift.X;
            indexLocation.Y += m_shift.Y;

            m_snrLocation.X += m_shift.X;
            m_snrLocation.Y += m_shift.Y;

            if (SensorType == CySensorType.Ctrl_RadialSlider)
            {
                // The rotation pivots on the control centre, which is the arc centre, by the
                // segment's middle angle. This places the text inside the segment.
                Matrix myMatrix = new Matrix();
                myMatrix.Translate(Width / 2, Height / 2);
                myMatrix.Rotate(m_startAngle + m_sweepAngle / 2);

                PointF[] points = { indexLocation, m_snrLocation };
                myMatrix.TransformPoints(points);
                
                indexLocation = points[0];
                m_snrLocation = points[1];
                m_snrLocation.X = m_snrLocation.X - indexTextSize.Width / 2;
                m_snrLocation.Y = m_snrLocation.Y - indexTextSize.Height / 2;
            }

            // The stored point is the text's top-left corner, so the text appears centred on
            // indexLocation.
            m_indexLocation.X = indexLocation.X - indexTextSize.Width / 2;
            m_indexLocation.Y = indexLocation.Y - indexTextSize.Height / 2;

            m_sensorCenterLocation = indexLocation;
        }

        /// <summary>
        /// Scales the signal bar depending on its DebounceCounter value which is the signal
        /// value.
        /// </summary>
        /// <returns>
        /// A GraphicsPath filled representing the signal
        /// </returns>
        private GraphicsPath ScaleBar()
        {
            // Clone the defined path for the bar
            GraphicsPath scaledPath = (GraphicsPath)m_barPath.Clone();

            // The signal is read on a 0..255 scale, so the bar is shrunk in proportion to it. For
            // example, 255 draws the full bar, and 128 draws about 0.50 of its width and length.
            float multiplier = DebounceCounter / 255f;
            
            // This is the scaling anchor. The bar is moved so this corner sits at the origin,
            // scaled, then moved back, so the bar shrinks toward the anchor instead of toward
            // (0,0) of the control.
            Point minLoc = new Point(Math.Max(m_barLocation.X, m_shift.X), Math.Max(m_barLocation.Y,m_shift.Y));
            scaledPath.Transform(new Matrix(1, 0, 0, 1, -minLoc.X, -minLoc.Y));
            scaledPath.Transform(new Matrix(multiplier, 0, 0, multiplier, 0, 0));
            scaledPath.Transform(new Matrix(1, 0, 0, 1, minLoc.X, minLoc.Y));

            // Return the cloned and transformed path to be filled
            return scaledPath;
        }
        #endregion

        #region Update
        /// <summary>
        /// Updates the control.
        /// </summary>
        public void UpdateState(Boolean mustUpdate)
        {
            // The foreground is redrawn unless nothing could have changed: not validating, no
            // forced update, and the same touch state and signal as last drawn.
            if (!(m_tunProps.m_isValidationMode == false
                && mustUpdate == false
                && m_lastSensorHighlighted == m_scanSlot.m_isTouched
                && m_lastDebounceCounter == m_scanSlot.m_signalValue))
                UpdateForeBmp();
        }

        /// <summary>
        /// Updates the background image of the control.
        /// </summary>
        public void UpdateBack()
        {
            UpdateBackBmp();
        }
        #endregion

        #endregion
        
        #region Events
        /// <summary>
        /// Raises the sensor selected event.
        /// </summary>
        protected virtual void OnSensorSelected(CySensorEventArgs e)
        {
            var handler = SensorSelected;

            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Selects the sensor on a mouse click and raises the sensor selected event.
        /// </summary>
        /// <param name="e">The Mouse Event arguments</param>
        protected void MouseDownEvent(object sender, MouseEventArgs e)
        {
            // Selection is ignored while validation runs.
            if (m_tunProps.m_isValidationMode) // no point in clicking if we're running
                return;
            IsSensorSelected = true;

            // Call the event which is subscribed to for this sensor.
            CySensorEventArgs ev = new CySensorEventArgs();
            ev.m_scanSlot = m_scanSlot;
            OnSensorSelected(ev);
            Invalidate();

            base.OnMouseDown(e);
        }
        #endregion

        #region Painting implementation
        private void UpdateBackBmp()
        {
            // Both bitmaps are recreated to match the picture box, so the foreground must be
            // redrawn after every call. The IsSensorSelected setter calls UpdateForeBmp for this
            // reason.
            m_backBitmap = new Bitmap(pBox.Width, pBox.Height);
            m_foreBitmap = new Bitmap(m_backBitmap.Width, m_backBitmap.Height);
            
            pBox.BackgroundImage = m_backBitmap;
            pBox.Image = m_foreBitmap;

            using (Graphics back = Graphics.FromImage(m_backBitmap))
            {
                back.Clear(Color.Transparent);
                back.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

                // Required variables
                Pen linePen = new Pen(QuameRaConst.SNS_OUTLINE_COLOR, 2);
                Rectangle fillableRect =
                    new Rectangle(new Point(0,0), new Size((int)(RAD_IN*m_scale), (int)(RAD_IN*m_scale)));
                Brush b;
                if (SensorType == CySensorType.Ctrl_RadialSlider)
                {
                    b = new LinearGradientBrush(new Point(0, 0), new Point(Width, Height),
                                                QuameRaConst.SNS_UNTOUCHED_COLOR, Color.Transparent);
                }
                else if (SensorType == CySensorType.Ctrk_Button)
                {
                    b = new SolidBrush(QuameRaConst.SNS_UNTOUCHED_COLOR);
                }
                else
                {
                    b = new LinearGradientBrush(fillableRect.Location,
                                                new Point(fillableRect.X + fillableRect.Width + 20,
                                                          fillableRect.Y + fillableRect.Height + 20),
                                                QuameRaConst.SNS_UNTOUCHED_COLOR, Color.Transparent); //metal style
                }
                back.FillPath(b, m_graphicsPath);
                back.DrawPath(linePen, m_graphicsPath);

                if(SensorType == CySensorType.Proximity)
                    back.DrawImage(QuameRaResources.prox, fillableRect);
                // Button widgets never show the sensor index.
                if (!(m_scanSlot.m_widget is CyButton)) // Only button widgets do not show index on presence (TruTouch)
                    back.DrawString(SensorIndex.ToString(), Font, new SolidBrush(QuameRaConst.SNS_TEXT_COLOR), m_indexLocation);
            }
        }

        /// <summary>
        /// Functions update the states of the controls. The functions determines the color depending on whether or not
        /// the control is selected, is highlighted or both.
        /// </summary>
        public void UpdateForeBmp()
        {
            using (Graphics fore = Graphics.FromImage(m_foreBitmap))
            {
                fore.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                // Without tuner properties, the foreground keeps its previous content and is not
                // cleared.
                if (m_tunProps == null) return;
                fore.Clear(Color.Transparent);

                Color colorText = QuameRaConst.SNS_TEXT_COLOR;
                Color highlightColor = HighlightedColor;

                Rectangle fillableRect =
                    new Rectangle(new Point(0, 0), new Size((int) (RAD_IN*m_scale), (int) (RAD_IN*m_scale)));

                // Set the highlighted coordinates on the screen
                // IsSensorHighlighted must be called in order (can't be short circuited, must call
                // both IsSensorHighlighted and DebounceCounter
                if (IsSensorHighlighted)
                {
                    Brush b;

                    if (SensorType == CySensorType.Ctrl_RadialSlider)
                    {
                        b = new LinearGradientBrush(new Point(0, 0), new Point(Width, Height),
                                                    highlightColor, Color.Transparent);
                    }
                    else if (SensorType == CySensorType.Ctrk_Button)
                    {
                        b = new SolidBrush(highlightColor);
                    }
                    else
                    {
                        b = new LinearGradientBrush(fillableRect.Location,
                                                    new Point(fillableRect.X + fillableRect.Width + 20,
                                                              fillableRect.Y + fillableRect.Height + 20),
                                                    highlightColor, Color.Transparent);
                        //metal style
                    }

                    fore.FillPath(b, m_graphicsPath);
                    if (SensorType == CySensorType.Proximity)
                        fore.DrawImage(QuameRaResources.prox, fillableRect);
                }

                // Selection is outlined only outside validation mode. The shared pen keeps this
                // colour and width until the next assignment.
                if (IsSensorSelected && !m_tunProps.m_isValidationMode)
                {
                    colorText = QuameRaConst.CNT_SELECTED_COLOR;
                    m_pen.Color = QuameRaConst.CNT_SELECTED_COLOR;
                    m_pen.Width = 4;
                    fore.DrawPath(m_pen, m_graphicsPath);
                }

                if (SensorType == CySensorType.Ctrk_Button)
                    return;

                if (m_tunProps.m_isValidationMode)
                {
                    if (m_tunProps.m_showSensorsSNRWarnings && m_scanSlot.m_freshValidation == false)
                    {
                        // SNR colours appear once the SNR beats the optimal value, or always when
                        // m_isFlashed is set. Below the sufficient value the outline is red, below
                        // the optimal value yellow, otherwise green.
                        if (m_scanSlot.m_snr > m_tunProps.m_optimalSnrValue || m_tunProps.m_isFlashed)
                        {
                            if (m_scanSlot.m_snr < m_tunProps.m_sufficientSnrValue)
                                m_pen.Color = Color.Red;
                            else if (m_scanSlot.m_snr < m_tunProps.m_optimalSnrValue)
                                m_pen.Color = Color.Yellow;
                            else m_pen.Color = Color.Green;
                            m_pen.Width = 4;
                            fore.DrawPath(m_pen, m_graphicsPath);
                        }
                    }
                    // The sensor being validated gets a wide outline. The pen's dash style is
                    // reset afterwards, because the same pen is reused for every drawing.
                    if (m_tunProps.m_sensorValidated == this)
                    {
                        m_pen.Color = QuameRaConst.CNT_SELECTED_COLOR;
                        m_pen.Width = 12;
                        fore.DrawPath(m_pen, m_graphicsPath);
                        m_pen.DashStyle = DashStyle.Solid;
                    }
                }

                // The index, warnings and SNR are only drawn if the sensor shows any info
                if (IsSensorSelected || IsSensorHighlighted ||
                     m_tunProps.m_isValidationMode)
                {
                    if (IsSensorHighlighted && !(m_scanSlot.m_widget is CyButton)) // Only button widgets do not show index on presence (TruTouch)
                    {
                        fore.DrawString(SensorIndex.ToString(), Font, new SolidBrush(colorText), m_indexLocation);
                    }

                    // Draw crosstalk warning if it is time
                    if (m_tunProps.m_worstCaseCrosstalk != Double.MaxValue
                        && m_tunProps.m_isValidationMode
                        && m_tunProps.m_showCrosstalkWarnings
                        && m_tunProps.m_isFlashed
                        && m_scanSlot.m_worthCrosstalk >
                        m_tunProps.m_worstCaseCrosstalk*m_tunProps.m_worstCaseCrosstalkThresholdPercentage/100
                        && m_scanSlot.m_freshValidation == false)
                    {
                        // A white box is drawn behind the warning so it stays readable over the
                        // sensor fill.
                        fore.FillRectangle(Brushes.White, new RectangleF(m_indexLocation, m_sizeErrorText));
                        fore.DrawString(QuameRaConst.SNS_ERROR_TXT, m_fErrorText, Brushes.Red, m_indexLocation);
                    }

                    // Draw the SNR on tuner
                    if (m_tunProps.m_isValidationMode 
                        && m_tunProps.m_showSensorsSNR
                        && m_scanSlot.m_freshValidation == false)
                    {
                        double textVal = m_scanSlot.m_snr;
                        // Values of 10 or more are truncated to whole numbers, such as 23.9 giving
                        // "23". Smaller values show one decimal, such as 7.46 giving "7.5".
                        string snrStr = ((int)textVal).ToString();
                        
                        if (textVal < 10)
                            snrStr = textVal.ToString("f1");
                        fore.DrawString(snrStr, m_fSnrText, new SolidBrush(QuameRaConst.SNS_SNR_COLOR), m_snrLocation);
                    }
                }

                // Draw the signal bar
                if (m_barPath.PointCount > 0)
                {
                    // The white fill is the empty bar. The coloured part, scaled by the signal, is
                    // drawn over it.
                    fore.FillPath(Brushes.White, m_barPath);
                    if (DebounceCounter > 0)
                    {
                        GraphicsPath barPath = ScaleBar();
                        fore.FillPath(SIGNAL_BAR_BRUSH, barPath);
                    }
                }
            }
        }
        #endregion

        #region Non-generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
        #endregion

        #region Designer generated code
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

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private PictureBox pBox;
        private ToolTip toolTip1;
        #endregion

        /// <summary>
        /// This brush uses the touched colour with alpha 250, so the bar is almost opaque.
        /// </summary>
        static private SolidBrush SIGNAL_BAR_BRUSH = new SolidBrush(Color.FromArgb(250, QuameRaConst.SNS_TOUCHED_COLOR));
        private int m_lastDebounceCounter = 0; //keeps track of whether or not the sensors need to be updated
        private bool m_lastSensorHighlighted = false;
    }

    #region Custom Events

    /// <summary>
    /// A set of event arguments to tell the subscriber what has happened (who deselected who selected, etc)
    /// </summary>
    public class CySensorEventArgs : EventArgs
    {
        /// <summary>
        /// The default constructor
        /// </summary>
        public CySensorEventArgs() { }

        /// <summary>
        /// A constructor
        /// </summary>
        public CySensorEventArgs(CyScanSlot scanSlot)
        {
            m_scanSlot = scanSlot;
        }

        /// <summary>
        /// The scan slot of the selected sensor
        /// </summary>
        public CyScanSlot m_scanSlot;
    }
    #endregion
}
