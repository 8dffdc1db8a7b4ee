/*
 * Serves as the base user control for a widget on the tuner canvas, built from one sensor control
 * per scan slot. Flip, angle, scale and location are not held here; the properties read and write
 * them on the CyWidget model. RotateWidget sets the segment regions, the position text point and
 * the region, and creates a hidden position marker when needed. UpdateState passes the live state
 * to every segment, then moves the marker and repaints. OnPaint draws the numeric position, but
 * not for touchpads or matrix buttons.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CapSense_CSD_P4_v2_50;
using System.Collections.Generic;

namespace CapSense_CSD_P4_Tuner_v2_50
{
    public class CyWidgetControl : UserControl
    {

        #region members
        public const byte SLIDERRADIAL_WIDTH = 200;
        public const byte SLIDER_LINEAR_DEFAULT_WIDTH = 50;
        public const byte SLIDERLINEAR_HEIGHT = 50;
        public const byte BUTTON_WIDTH = 50;
        public const byte BUTTON_HEIGHT = 50;
        public const float ZOOM_DEF = 1.0f;
        public const float ZOOM_MAX = 3.0f;
        public const float ZOOM_MIN = 0.2f;
        public const float ZOOM_STEP = 0.2f;

        /// <summary>
        /// Marks a missing position, both in the widget model and as the value Position returns.
        /// </summary>
        private const int NO_POSITION = 65535;

        #region VARIABLES

        protected CyWidget m_widget;
        protected List<CyScanSlot> m_listScanSlots;
        protected PointF m_positionTextCoord;
        protected SolidBrush m_positionTextSolidBrush;
        private Font m_positionTextFont;
        protected CyPosMarker m_positionMarker;
        private System.ComponentModel.IContainer components;

        #endregion
        #region PROPERTIES
        public List<CySensorControl> SegmentList
        {
            get { return m_segmentList; }
        }
        /// <summary>
        /// Gives NO_POSITION when display is off or the model has no position. When the widget is
        /// flipped, the value is mirrored across the resolution: resolution 100 and raw position 30
        /// give 70.
        /// </summary>
        public int Position
        {
            get
            {
                if (!m_showPosition)
                    return NO_POSITION;

                if (m_widget.m_position == NO_POSITION)
                    return NO_POSITION;

                if (!this.Fliped)
                    return m_widget.m_position;
                else
                    return this.Resolution - m_widget.m_position;
            }
        }
        /// <summary>
        /// Gives 0 for widget types that are neither sliders nor touchpads.
        /// </summary>
        protected int Resolution
        {
            get
            {
                int res = 0;
                // CSD Slider
                if (this.m_widget is CySlider)
                    res = (this.m_widget as CySlider).m_resolution;
                // Trackpad
                if (this.m_widget is CyTouchPad)
                    res = (this.m_widget as CyTouchPad).GetResolution();
                return res;
            }
        }
        /// <summary>
        /// Pushes the new scale to every segment before repainting, so the segments and the model
        /// stay in step.
        /// </summary>
        public virtual float ScaleFactor
        {
            set
            {
                this.m_widget.m_scaleFactor = value;
                for (int i = 0; i < this.m_segmentList.Count; i++)
                {
                    this.m_segmentList[i].SensorScale = m_widget.m_scaleFactor;
                }
                this.Invalidate();
            }
            get { return m_widget.m_scaleFactor; }
        }
        protected int SensorCount
        {
            get { return m_widget.m_count; }
        }
        public bool Fliped
        {
            get { return m_widget.m_fliped; }
            protected set { m_widget.m_fliped = value; }
        }
        protected int Angle
        {
            set { m_widget.m_angle = value; }
            get { return m_widget.m_angle; }
        }
        public virtual Point SavedLocation
        {
            set { m_widget.m_location = value; }
            get { return m_widget.m_location; }
        }
        protected bool m_showPosition = true;

        public CySensorType WidgetType
        {
            get { return m_widget.m_type; }
        }
        private readonly List<CySensorControl> m_segmentList = new List<CySensorControl>();

        public CyWidget Widget
        {
            get { return m_widget; }
        }

        #endregion
        #endregion

        #region CONSTRUCTORS
        public CyWidgetControl()
        {
            InitializeComponent();

            // Pixel units keep the position text the same size whatever the display DPI.
            m_positionTextFont = new Font(this.Font.FontFamily, 9.0f, FontStyle.Bold, GraphicsUnit.Pixel);
            
            this.BackColor = Color.Transparent;
            
            this.AutoSize = true; 
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            Margin = new Padding(0);

            this.Size = new Size(30, 30);
        }

        /// <summary>
        /// The parameterless constructor runs first. The widget must be set before
        /// AddSegmentsToPanel, because that reads ScaleFactor from the model.
        /// </summary>
        public CyWidgetControl(CyWidget widget, List<CyScanSlot> listScanSlots)
            : this()
        {
            m_widget = widget;
            m_listScanSlots = listScanSlots;

            AddSegmentsToPanel();
        }

        #endregion

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if ((Widget is CyTouchPad) || (Widget is CyMatrixButton))
                return;

            // The brush comes from SetPositionTextCoord, which RotateWidget calls.
            if (Position != NO_POSITION)
                e.Graphics.DrawString(Position.ToString(), m_positionTextFont, m_positionTextSolidBrush, m_positionTextCoord);

        }

        #region PUBLIC METHODS
        /// <summary>
        /// Clips the control to the first segment's region. With no segments the current region
        /// stays.
        /// </summary>
        public virtual void SetRegion()
        {
            if (this.m_segmentList.Count > 0)
            {
                this.Region = this.m_segmentList[0].Region;
            }
        }

        /// <summary>
        /// With no segments only the angle is stored. Otherwise the order matters: segment regions
        /// first, then the text point, then the control region, then the marker placed at the first
        /// segment's shift.
        /// </summary>
        public virtual void RotateWidget(int angle)
        {
            Angle = angle;

            if (this.m_segmentList.Count == 0)
            {
                return;
            }
            for (int i = 0; i < this.m_segmentList.Count; i++)
            {
                this.m_segmentList[i].SetControlRegion();
            }
            m_positionTextCoord = SetPositionTextCoord();
            this.SetRegion();
            
            if (!(this is Cy2DControl))
            {
                // The marker is made only once, brought to the front and left hidden until it is
                // used.
                if (m_positionMarker == null)
                {
                    m_positionMarker = new CyPosMarker(m_widget.m_type);
                    this.Controls.Add(m_positionMarker);
                    m_positionMarker.BringToFront();
                    m_positionMarker.Visible = false;
                }

                m_positionMarker.SetControlRegion(this.ScaleFactor, this.Angle);
                m_positionMarker.Left = m_segmentList[0].Shift.X;
                m_positionMarker.Top = m_segmentList[0].Shift.Y;
                SetMarkerPosition();
            }
        }
        /// <summary>
        /// Returns the flip state unchanged when there are fewer than two slots. A real flip
        /// reverses the slot order and toggles the flag. An update-only call reverses the slots
        /// only when already flipped. Either way the slots are then reassigned to segments by
        /// index, so there must be at least as many segments as slots.
        /// </summary>
        public virtual bool Flip(bool onlyUpdate)
        {
            if (m_listScanSlots.Count < 2)
                return Fliped;

            if (!onlyUpdate || Fliped)
                m_listScanSlots.Reverse();

            if (!onlyUpdate)
                Fliped = !Fliped;

            for (int i = 0; i < m_listScanSlots.Count; i++)
            {
                m_segmentList[i].ScanSlot = m_listScanSlots[i];
            }

            for (int i = 0; i < m_segmentList.Count; i++)
            {
                m_segmentList[i].UpdateBack();
            }

            this.UpdateState(true);
            Invalidate();
            return Fliped;
        }

        /// <summary>
        /// Keeps the angle in 0–359: 270 + 180 gives (810) % 360 = 90, and 0 − 90 gives 270.
        /// </summary>
        public virtual void RotateWidgetAddToAngle(int angle)
        {
            RotateWidget((this.Angle + angle + 360) % 360);
        }

        public virtual void UpdateState(bool mustUpdate)
        {
            for (int i = 0; i < m_segmentList.Count; i++)
                m_segmentList[i].UpdateState(mustUpdate);
            SetMarkerPosition();
            Refresh();
        }
        #endregion

        #region PROTECTED METHODS

        /// <summary>
        /// An empty hook that subclasses override to move the marker. It runs on every rotation and
        /// state update.
        /// </summary>
        protected virtual void SetMarkerPosition()
        {
            
        }

        /// <summary>
        /// Creates the position text brush each time it is called and places the text at the origin
        /// by default. Subclasses override it to pick their own point.
        /// </summary>
        protected virtual PointF SetPositionTextCoord()
        {
            m_positionTextSolidBrush = new SolidBrush(QuameRaConst.WI_POSITION_TEXT_COLOR);
            return new PointF(0, 0);
        }

        /// <summary>
        /// Adds one 30×30 segment per scan slot in slot order, so segment i matches slot i. Flip
        /// depends on this.
        /// </summary>
        protected void AddSegmentsToPanel()
        {
            SuspendLayout();
            for (int i = 0; i < m_listScanSlots.Count; i++)
            {
                var segment = new CySensorControl(m_listScanSlots[i]);
                segment.SensorScale = this.ScaleFactor;
                m_segmentList.Add(segment);
                segment.Size = new Size(30, 30);
                Controls.Add(segment);
            }
            ResumeLayout(false);
        }

        /// <summary>
        /// Clears the selection on every segment except the sender, and repaints only the segments
        /// it changed.
        /// </summary>
        public void DeselectAllSensors(CySensorControl sender)
        {
            for (var i = 0; i < m_segmentList.Count; i++)
            {
                if (m_segmentList[i] != sender && m_segmentList[i].IsSensorSelected)
                {
                    m_segmentList[i].IsSensorSelected = false;
                    m_segmentList[i].Invalidate();
                }
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.DoubleBuffered = true;
            this.Margin = new Padding(0);
            this.Name = "CyWidgetControl";
            this.Size = new Size(219, 194);
            this.ResumeLayout(false);
        }
    }
}
