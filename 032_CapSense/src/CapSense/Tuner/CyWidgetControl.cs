using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using CapSense.Tuner.Controls;

namespace CapSense.Tuner
{
    /// <summary>
    /// Draws one widget as one sensor control per sensor, plus an optional position marker and
    /// position text. Angle, scale and flip state are kept on the CyWidget, and this control only
    /// forwards them.
    /// </summary>
    public class CyWidgetControl : UserControl
    {
        #region Constants
        public const short SLIDERRADIAL_WIDTH = 200;
        public const byte SLIDER_LINEAR_DEFAULT_WIDTH = 50;
        public const byte SLIDERLINEAR_HEIGHT = 50;
        public const byte BUTTON_WIDTH = 50;
        public const byte BUTTON_HEIGHT = 50;
        #endregion

        #region Private members

        private CyWidget m_widget = null;
        private CyPosMarker m_positionMarker = null;
        private bool m_showPosition = true;
        // Holds all Sensors for a widget
        protected List<CySensor> m_sensors = null;
        // Holds all GUI Sensors for a widget
        protected readonly List<CySensorControl> m_segmentList = new List<CySensorControl>();
        // Position value text font
        private Font m_positionTextFont;
        // position of the position text
        private PointF m_positionTextCoord;
        // Position text brush
        private SolidBrush m_positionTextSolidBrush;

        #endregion

        #region Constructors
        public CyWidgetControl()
        {
            InitializeComponent();
            int positionTextSize = 9;
            // The size is in pixels, so the position text does not follow the control's font
            // scaling.
            this.m_positionTextFont = new Font(this.Font.FontFamily, positionTextSize, FontStyle.Bold, GraphicsUnit.Pixel);

            // With GrowAndShrink the control fits itself around its sensor controls. The 30x30
            // size is only a starting point.
            this.AutoSize = true;
            this.BackColor = Color.Transparent;
            this.Size = new Size(30, 30);
            this.Margin = Padding.Empty;

            AutoSizeMode = AutoSizeMode.GrowAndShrink;
        }

        /// <summary>
        /// Constructor to create widget control.
        /// </summary>
        /// <param name="widget">The corresponding Cy Widget.</param>
        public CyWidgetControl(CyWidget widget) : this(widget, null)
        {
            
        }

        /// <summary>
        /// Constructor to create widget control with 1 sensor.
        /// </summary>
        /// <param name="widget">The corresponding Cy Widget.</param>
        /// <param name="sensor">The corresponding Cy Sensor to add to segment list</param>
        /// <remarks>This constructor use if you need to add only one sensor into WidgetControl</remarks>
        public CyWidgetControl(CyWidget widget, CySensor sensor)
            : this()
        {
            this.m_widget = widget;
            m_sensors = widget.Sensors; 
            // A non-null sensor replaces the widget's list, so only that one segment is drawn.
            if (sensor != null)
            {
                m_sensors = new List<CySensor>(); 
                m_sensors.Add(sensor);
            }

            // Segments are created once here, which needs m_sensors and m_widget to be set first.
            AddSegmentsToPanel();
        }
        #endregion

        #region Properties
        public List<CySensor> Sensors
        {
            get { return m_sensors; }
            set { m_sensors = value; }
        }

        public List<CySensorControl> Segments
        {
            get { return m_segmentList; }
        }

        protected bool ShowPosition
        {
            get { return m_showPosition; }
            set { m_showPosition = value; }
        }

        /// <summary>
        /// Gets or sets the PositionMarker.
        /// </summary>
        protected CyPosMarker PositionMarker
        {
            get { return m_positionMarker; }
            set { m_positionMarker = value; }
        }

        /// <summary>
        /// Gets the resolution.
        /// </summary>
        protected int Resolution
        {
            get
            {
                // Types not handled below give 0. For example, MatrixButtons with 3 targets gives
                // 3 * 4 = 12.
                int resolution = 0;
                // Get the resolution for ButtonsWidget
                if ((Widget.Type == CyEWidgetType.Button) || (Widget.Type == CyEWidgetType.Proximity))
                {
                    resolution = Widget.Properties.MaxPosition;
                }
#if !CAPSENSE_P4_V3_0
                // Get the resolution for MatrixButtonsWidget
                if (Widget.Type == CyEWidgetType.MatrixButtons)
                {
                    resolution = Widget.Properties.NumberOfTargets * 4;
                }
#endif
                // This reads the first sensor, so the widget must have at least one sensor. For a
                // CSD SensorTuner, the first sensor's electrode kind picks the X or the Y maximum.
                switch (Widget.Sensors[0].Mode)
                {
                    case CyESensingMode.CSD:
                        // Get the resolution for SensorTuner widget
                        if (Widget.Type == CyEWidgetType.Button)
                        {
                            CyCsdSensor sensor = Widget.Sensors[0] as CyCsdSensor;
                            resolution = (sensor.Electrode.Kind == CyEElectrodeKind.Column ? 
                                Widget.Properties.MaxXPosition : Widget.Properties.MaxYPosition);
                        }
                        break;
                    case CyESensingMode.CSX:
                        break;
#if !CAPSENSE_P4_V3_0
                    case CyESensingMode.ISX:
                        break;
#endif
                }
                return resolution;
            }
        }
        
        #region Scale and drag properties
        /// <summary>
        /// Gets or sets a ScaleFactor.
        /// </summary>
        public virtual float ScaleFactor
        {
            get
            {
                return m_widget.ScaleFactor;
            }
            set
            {
                // The scale is stored on the widget and pushed to every segment. Segments added
                // later read it in AddSegmentsToPanel.
                m_widget.ScaleFactor = value;
                for (int i = 0; i < m_segmentList.Count; i++)
                {
                    m_segmentList[i].SensorScale = m_widget.ScaleFactor;
                }
                Invalidate();
            }
        }

        /// <summary>
        /// Gets an SensorCount.
        /// </summary>
        protected int SensorCount
        {
            get
            {
                return m_widget.SensorCount;
            }
        }
        /// <summary>
        /// Gets or sets a FlippedX.
        /// </summary>
        public bool FlippedX
        {
            get
            {
                return m_widget.FlippedX;
            }
            protected set
            {
                m_widget.FlippedX = value;
            }
        }
        /// <summary>
        /// Gets or sets a FlippedY.
        /// </summary>
        public bool FlippedY
        {
            get
            {
                return m_widget.FlippedY;
            }
            protected set
            {
                m_widget.FlippedY = value;
            }
        }
        #endregion
        /// <summary>
        /// Gets or sets an Angle.
        /// </summary>
        public virtual int Angle
        {
            get
            {
                return m_widget.Angle;
            }
            set
            {
                m_widget.Angle = value;
            }
        }
        /// <summary>
        /// Gets a WidgetType.
        /// </summary>
        public CyEWidgetType WidgetType { get { return m_widget.Type; } }
        /// <summary>
        /// Gets a Widget.
        /// </summary>
        public CyWidget Widget
        {
            get { return m_widget; }
            protected set { m_widget = value; }
        }
        /// <summary>
        /// Gets or sets a WidgetControl.
        /// </summary>
        public CyCustomWidgetControl CustomWidgetControl { get; set; }

        #endregion

        #region Virtual functions to be overriden in derived classes
        /// <summary>
        /// Handles the control's Paint event.
        /// </summary>
        /// <param name="e">The event argument.</param>
        /// <remarks>Draws the position text when a valid position is available.</remarks>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // These widget types never draw position text.
            if ((WidgetType == CyEWidgetType.Button) || (WidgetType == CyEWidgetType.Button))
            {
                return;
            }
            // draw text
            int position = GetPosition(CyEElectrodeKind.None);
            // 65535 means there is no valid position. GetPosition also returns it when
            // ShowPosition is false.
            if (position != 65535)
            {
                // The brush is created in SetPositionTextCoord, which RotateWidget calls, so a
                // rotation must have run before text is drawn.
                e.Graphics.DrawString(GetPositionString(), m_positionTextFont, m_positionTextSolidBrush, m_positionTextCoord);
            }
        }

        /// <summary>
        /// Set the Control region.
        /// </summary>
        public virtual void SetRegion()
        {
            if (m_segmentList.Count > 0) // may be it's unnecessary condition, because rotation always performed when segments are already created
            {
                Region = m_segmentList[0].Region;
            }
        }

        /// <summary>
        /// Rotates the boundary of the widget and the sensors according to the supplied angle
        /// </summary>
        /// <param name="angle">The input angle</param>
        /// <remarks>
        /// This method will call for the derived class which would rotate the background with the help of GDI+.
        /// The derived class need to specify the logic of rotating the background.
        /// </remarks>
        public virtual void RotateWidget(int angle)
        {
            // The angle is stored even when there are no segments to rotate.
            this.Angle = angle;           

            if (m_segmentList.Count == 0)
            {
                return;
            }

            // rotate sensors and set region for them
            for (int i = 0; i < m_segmentList.Count; i++)
            {
                // Segment regions must be set before SetRegion, which copies the first segment's
                // region.
                m_segmentList[i].SetControlRegion();
            }

            m_positionTextCoord = SetPositionTextCoord();
            
            // rotate widget
            this.SetRegion();

            // Do not show position marker for Touchpad in 2D Tuner.
            if (!(this is Cy2DControl))
            {
                // The marker is created on the first rotation and starts hidden. Its placement is
                // left to SetMarkerPosition.
                if (m_positionMarker == null)
                {                    
                    m_positionMarker = new CyPosMarker(m_widget.Type);
                    this.Controls.Add(m_positionMarker);
                    m_positionMarker.BringToFront();
                    m_positionMarker.Visible = false;
                }

                m_positionMarker.SetControlRegion(this.ScaleFactor, this.Angle);
                // The marker is aligned to the first segment's shift offset.
                m_positionMarker.Left = m_segmentList[0].Shift.X;
                m_positionMarker.Top = m_segmentList[0].Shift.Y;
                SetMarkerPosition();
            }
        }

        /// <summary>
        /// Flip sensors
        /// </summary>
        /// <param name="onlyUpdate">if updatee is true - only updates sensors background, else - changes FlipX and updates sensors background</param>
        /// <returns>new value of FlipX</returns>
        public virtual bool Flip(bool onlyUpdate)
        {
            // With fewer than two sensors there is nothing to reorder. FlippedX is returned
            // unchanged even when onlyUpdate is false.
            if (m_sensors.Count < 2) // don't need to Flip
            {
                return FlippedX;
            }

            // When onlyUpdate is false, the list is reversed and the flag toggled. When onlyUpdate
            // is true, the list is reversed only if FlippedX is already set, which reapplies the
            // stored flip without changing the flag.
            if (!onlyUpdate || FlippedX)
            {
                m_sensors.Reverse();
            }

            if (!onlyUpdate)
            {
                FlippedX = !FlippedX;
            }

            // reverse all background matrix because if flip radial slider over Y all sensors got to another place and 
            // gets different background
            if (m_sensors.Count == m_segmentList.Count)
            {
                for (int i = 0; i < m_sensors.Count; i++)
                {
                    m_segmentList[i].Sensor = m_sensors[i];
                }        
            }
            
            for (int i = 0; i < m_segmentList.Count; i++)
            {
                // update background
                m_segmentList[i].UpdateBack();
            }
            
            // update colors
            this.UpdateState(true);
            Invalidate();
            return FlippedX;
        }

        #endregion

        #region Protected methods
        /// <summary>
        /// Rotates the widget by the supplied angle
        /// </summary>
        /// <param name="angle">The angle to add</param>
        /// <remarks>
        /// This method adds the input angle to the current angle and rotates the widget.
        /// It calls the RotateWidget(angle) method to rotate the widget.
        /// </remarks>
        public virtual void RotateWidgetAddToAngle(int angle)
        {
            // Adding 360 keeps the angle in 0..359 for sums down to -360. For example, 270 + 180 +
            // 360 = 810, and 810 % 360 = 90. Likewise 0 - 90 + 360 = 270.
            this.RotateWidget((this.Angle + angle + 360) % 360);
        }

        /// <summary>
        /// Updates the state of all sensors, sets the position marker
        /// and refreshes the widget.
        /// </summary>
        public virtual void UpdateState(bool mustUpdate)
        {
            for (int i = 0; i < m_segmentList.Count; i++)
            {
                m_segmentList[i].UpdateState(mustUpdate);
            }
            SetMarkerPosition();
            // Refresh repaints at once, unlike Invalidate, so the new state shows before this
            // returns.
            Refresh();
        }
        
        /// <summary>
        /// Returns the position of the widget as text
        /// </summary>
        /// <returns>The position of the widget, or an empty string if the position is invalid</returns>
        public virtual string GetPositionString()
        {
            int position = GetPosition(CyEElectrodeKind.None);
            if (position != 65535)
            {
                return position.ToString();
            }
            return String.Empty;
        }

        /// <summary> 
        /// Set the position of the position marker.
        /// </summary>
        protected virtual void SetMarkerPosition()
        {

        }

        /// <summary> 
        /// Set the position text coordinate.
        /// </summary>
        /// <returns>The PointF of the position text coordinate.</returns>
        protected virtual PointF SetPositionTextCoord()
        {
            // Besides returning the text origin, this creates the brush that OnPaint draws with.
            m_positionTextSolidBrush = new SolidBrush(CyTunerConst.WI_POSITION_TEXT_COLOR);
            return new PointF();
        }

        #endregion

        #region Support Methods (Add segments, make notes)

        /// <summary>
        /// Adds the segments to the corresponding panel.
        /// </summary>
        /// <remarks>
        /// This method creates a sensor control for each sensor of the widget and adds it to the panel.
		/// </remarks>
        protected virtual void AddSegmentsToPanel()
        {
            // Layout is suspended so adding each segment does not trigger a relayout.
            // ResumeLayout(false) then skips an immediate layout pass.
            this.SuspendLayout();
            for (int i = 0; i < m_sensors.Count; i++)
            {
                // create segments
                CySensorControl segment = new CySensorControl(m_sensors[i]);
                // ScaleFactor reads m_widget, so the widget must be set before segments are added.
                segment.SensorScale = ScaleFactor;
                m_segmentList.Add(segment);
                // top block
                segment.Size = new Size(30, 30);
                // Add control
                this.Controls.Add(segment);
            }
            this.ResumeLayout(false);
        }

        #endregion

        #region Public methods
        public virtual void OwnCustomControl()
        {
            if (CustomWidgetControl != null)
            {
                CustomWidgetControl.OwnCustomControl();
            }
        }

        /// <summary>
        /// Resets position properties for widget - sets 65535
        /// </summary>
        public void ResetPosition()
        {
            // 65535 is the no-position value that GetPosition and OnPaint test for.
            m_widget.Properties.Position[0] = 65535;
            m_widget.Properties.PosColumn = 65535;
            m_widget.Properties.PosRow = 65535;
            m_widget.Properties.PosX = 65535;
            m_widget.Properties.PosY = 65535;
        }

        /// <summary>
        /// Gets the position of widget for particular electrode kind
        /// </summary>
        /// <param name="kind">electrode kind</param>
        /// <returns>position</returns>
        public int GetPosition(CyEElectrodeKind kind)
        {
            // show position?
            if (!m_showPosition)
            {
                // While ShowPosition is false, no position is reported whatever is stored. A kind
                // not listed below also yields 65535.
                return 65535;
            }
            
            int pos = 65535;
            switch (kind)
            {
                case CyEElectrodeKind.None:
                    pos = m_widget.Properties.Position[0];
                    break;
                
                case CyEElectrodeKind.Column:
                    // Touchpads report X/Y, and other widgets report column/row.
                    pos = (m_widget.IsTouchpad ? m_widget.Properties.PosX : m_widget.Properties.PosColumn);
                    break;

                case CyEElectrodeKind.Row:
                    pos = (m_widget.IsTouchpad ? m_widget.Properties.PosY : m_widget.Properties.PosRow);
                    break;
            }

            // check for valid position
            if (pos == 65535)
            {
                return 65535;
            }

            // MatrixButtons positions are read as signed 16-bit values. For example, 65534 becomes
            // 65534 - 65536 = -2.
            if (Widget.Type == CyEWidgetType.MatrixButtons)
            {
                // convert position from unsigned 16 bit word
                int newPos = (int)pos;
                    
                // this is 2's complemented value
                if (newPos > 0x8000)
                {
                    newPos -= 0x10000;
                }
                return newPos;
            }
            else
            {
                // positions counted from top
                return (FlippedX ? Resolution - pos : pos); 
            }
        }

        /// <summary>
        /// Deselects all selected sensors except the one that was selected by user.
        /// </summary>
        /// <param name="sender">Sensor that was selected.</param>
        public void DeselectAllSensors(CySensorControl sender)
        {
            for (int i = 0; i < m_segmentList.Count; i++)
            {
                // The sender keeps its selection, and only segments that were selected are
                // repainted.
                if (m_segmentList[i] != sender && m_segmentList[i].IsSensorSelected)
                {
                    m_segmentList[i].IsSensorSelected = false;
                    m_segmentList[i].Invalidate();
                }
            }
        }

        /// <summary>
        /// Deselects all sensors
        /// </summary>
        public void DeselectAllSensors()
        {
            for (int i = 0; i < m_segmentList.Count; i++)
            {
                m_segmentList[i].IsSensorSelected = false;
                m_segmentList[i].Invalidate();
            }
        }

        #endregion

        #region Desinger code

        protected override void Dispose(bool disposing)
        {
            if (disposing) 
            {
                // The marker, font and brush are owned by this control and are released here.
                if (m_positionMarker != null)
                {
                    m_positionMarker.Dispose();
                }

                if (m_positionTextFont != null)
                {
                    m_positionTextFont.Dispose();
                }

                if (m_positionTextSolidBrush != null)
                {
                    m_positionTextSolidBrush.Dispose();
                }

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CyWidgetControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.DoubleBuffered = true;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "CyWidgetControl";
            this.Size = new System.Drawing.Size(219, 194);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
