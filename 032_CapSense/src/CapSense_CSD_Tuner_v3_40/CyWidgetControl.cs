/*
 * Base user control for one widget view. It keeps the CyWidget model, one CySensorControl per scan
 * slot, a position text and a position marker. Its properties read and write fields on the widget,
 * so scale, flip, angle and location are kept on the model rather than the control. Rotating
 * resets each segment region, the text coordinate and the control region, and creates the marker
 * for controls other than Cy2DControl. Flip reverses the scan slot order and hands the slots back
 * to the segments. Subclasses override SetMarkerPosition and SetPositionTextCoord.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using CapSense_CSD_v3_40;

namespace CapSense_CSD_Tuner_v3_40
{
    public class CyWidgetControl : UserControl
    {
        #region Constants

        public const int SLIDERRADIAL_WIDTH = 200;
        public const int SLIDERLINEAR_WIDTH = 50;
        public const int SLIDERLINEAR_HEIGHT = 50;

        public const int BUTTON_WIDTH = 50;
        public const int BUTTON_HEIGHT = 50;

        /// <summary>
        /// Sentinel 65535, compared with the widget's raw position and returned by Position when
        /// there is nothing to show.
        /// </summary>
        public const int NO_TOUCH = UInt16.MaxValue;
        public const float ZOOM_DEF = 1.0f;
        public const float ZOOM_MAX = 3.0f;
        public const float ZOOM_MIN = 0.2f;
        public const float ZOOM_STEP = 0.2f;
        #endregion

        #region Variables
        protected CyWidget m_widget;
        /// <summary>
        /// Public and readonly; subclasses such as Cy2DControl fill it with the segments of their
        /// child controls.
        /// </summary>
        public readonly List<CySensorControl> m_segmentList = new List<CySensorControl>();
        protected List<CyScanSlot> m_listScanSlots = null;
        protected bool m_showPosition = true;

        // position text field
        protected PointF m_positionTextCoord;
        protected SolidBrush m_positionTextSolidBrush;
        private Font m_positionTextFont;
        
        // position marker
        protected CyPosMarker m_positionMarker;

        private IContainer components = null;
        #endregion

        #region Propeties
        public int Position
        {
            get
            {
                // Hidden position and an untouched widget both yield NO_TOUCH, and OnPaint then
                // draws no text.
                if( !m_showPosition ) return CyWidgetControl.NO_TOUCH;
                if( CyWidgetControl.NO_TOUCH == m_widget.m_position ) return CyWidgetControl.NO_TOUCH;
                // Flipped widgets report the mirrored value, for example resolution 100 and raw 30
                // give 70.
                return Fliped ? Resolution - m_widget.m_position : m_widget.m_position;
            }
        }

        protected int Resolution
        {
            get
            {
                // Stays 0 for any widget that is neither a CySlider nor a CyTouchPad.
                int resolution = 0;
				if (this.m_widget is CySlider)
				    resolution = (this.m_widget as CySlider).m_resolution;
				if( m_widget is CyTouchPad )
					resolution = (this.m_widget as CyTouchPad).GetResolution();
                return resolution;
            }
        }

        public float ScaleFactor
        {
            get
            {
                return m_widget.m_scaleFactor;
            }
            set
            {
                m_widget.m_scaleFactor = value;
                // The new scale is pushed to every segment before the repaint.
                for (int i = 0; i < m_segmentList.Count; i++)
                {
                    m_segmentList[i].SensorScale = m_widget.m_scaleFactor;
                }
                Invalidate();
            }
        }
        
        protected int SensorCount
        {
            get
            {
                return m_widget.m_count;
            }
        }

        public bool Fliped
        {
            get
            {
                return m_widget.m_fliped;
            }
            protected set
            {
                m_widget.m_fliped = value;
            }
        }

		protected int Angle 
		{
			get 
			{
				return m_widget.m_angle;
			}
			set
			{
				m_widget.m_angle = value;
			}
		}

		public virtual Point SavedLocation
		{
			get
			{
				return m_widget.m_location;
			}
			set
			{
				m_widget.m_location = value;
			}
		}

		public CySensorType WidgetType
		{
			get
			{
				return m_widget.m_type;
			}
		}
		#endregion

		#region ctors
        public CyWidgetControl()
        {
            InitializeComponent();

            // Bold 9-pixel font taken from the control's own font family, used only for the
            // position text.
            m_positionTextFont = new Font(Font.FontFamily, 9.0f, FontStyle.Bold, GraphicsUnit.Pixel);
			BackColor = Color.Transparent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Margin = new Padding(0);

			Size = new Size( 30, 30 );
        }

		public CyWidgetControl(CyWidget widgets, List<CyScanSlot> listScanSlots)
			: this()
		{
			// Both fields have to be set before AddSegmentsToPanel, which reads the scan slots and
			// ScaleFactor from the widget.
			m_widget = widgets;
			m_listScanSlots = listScanSlots;
			AddSegmentsToPanel();

            Debug.Assert(widgets != null);
		}
		#endregion

		protected void AddSegmentsToPanel()
		{
			this.SuspendLayout();
			// Segments are built in scan-slot order, so segment i matches slot i; Flip depends on
			// that pairing.
			for (int i = 0; i < m_listScanSlots.Count; i++)
			{
				CySensorControl segment = new CySensorControl(m_listScanSlots[i]);
				segment.SensorScale = ScaleFactor; 
				m_segmentList.Add(segment);
				segment.Size = new Size(30, 30);
				Controls.Add( segment );
			}
			this.ResumeLayout( false );
		}

		/// <summary>
		/// Set region for Control
		/// </summary>
		public virtual void SetRegion()
		{
			// Takes the first segment's region only; with no segments the region is left as it
			// was.
			if (m_segmentList.Count > 0)
				Region = m_segmentList[0].Region;
		}

		#region Widget Rotating & Fliping
		/// <summary>
		/// Ratate
		/// </summary>
		/// <param name="angle">New rotate angle</param>
		public virtual void RotateWidget(int angle)
		{
			// Angle is stored on the widget even when there are no segments to update.
			Angle = angle;
			
			if (m_segmentList.Count == 0) return;
			for (int i = 0; i < m_segmentList.Count; i++)
			{
				m_segmentList[i].SetControlRegion();
			}
			m_positionTextCoord = SetPositionTextCoord();
			SetRegion();

			// create position marker
			if( !(this is Cy2DControl ) )
			{
				if (m_positionMarker == null)
				{
					// its a 1D widget - new position marker
					m_positionMarker = new CyPosMarker( m_widget.m_type );
					Controls.Add(m_positionMarker);
					m_positionMarker.BringToFront();
					m_positionMarker.Visible = false;
				}
				m_positionMarker.SetControlRegion( ScaleFactor, Angle );

				// Marker is moved to the first segment's Shift offset.
				m_positionMarker.Left = m_segmentList[ 0 ].Shift.X;
				m_positionMarker.Top = m_segmentList[ 0 ].Shift.Y;
				
				SetMarkerPosition();
			}
        }

		/// <summary>
		/// Flip
		/// </summary>
		/// <param name="onlyUpdate">flip widget</param>
		public virtual bool Flip(bool onlyUpdate)
		{
			// With fewer than two slots nothing changes and the stored flip state is returned.
			if (m_listScanSlots.Count < 2) return Fliped;
			// onlyUpdate false reverses the slots and toggles the flag; onlyUpdate true reverses
			// only when already flipped, which reapplies the stored flip without toggling it.
			if (!(onlyUpdate && !Fliped))
				m_listScanSlots.Reverse();
			if (!onlyUpdate)
				Fliped = !Fliped;
			// Indexes segments by the slot count, so there must be at least as many segments as
			// slots.
			for (int i = 0; i < m_listScanSlots.Count; i++)
			{
				m_segmentList[i].ScanSlot = m_listScanSlots[i];
			}
			for (int i = 0; i < m_segmentList.Count; i++)
			{
				m_segmentList[i].UpdateBack();
			}
			// Forces a state update so the segments redraw with their new slots.
			UpdateState( true );
			Invalidate();
			return Fliped;
		}

		/// <summary>
		/// Add param angle to current angle.
		/// </summary>
		/// <param name="angle">angle to add</param>
		public virtual void RotateWidgetAddToAngle(int angle)
		{
			// Adding 360 before the modulo keeps the result in 0..359 for moderate negative steps,
			// for example 0 plus -90 gives 270 and 270 plus 90 gives 0.
			RotateWidget( ( Angle + angle + 360 ) % 360 );
		}         
		#endregion
		#region State
       	/// <summary>
		/// Update sensors state
		/// </summary>
		/// <param name="mustUpdate">true - force update, false</param>
        public virtual void UpdateState(bool mustUpdate)
        {
			// Every segment is updated before the marker is placed, and Refresh then repaints at
			// once.
			for (int i = 0; i < m_segmentList.Count; i++)
			{
				m_segmentList[i].UpdateState(mustUpdate);
			}
			SetMarkerPosition();
			Refresh();
        }
		#endregion

		#region point graphics 
		/// <summary>
		/// Process position marker visibility
		/// </summary>
		protected virtual void SetMarkerPosition()
		{
		}

		/// <summary>
		/// Process position text 
		/// </summary>
		protected virtual PointF SetPositionTextCoord()
		{
			// Base version allocates a new brush on each call and puts the text at (0,0).
			m_positionTextSolidBrush = new SolidBrush(QuameRaConst.WI_POSITION_TEXT_COLOR);
			return new PointF();
		}
		#endregion
		/// <summary>
		/// Paint position value
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

            // 2D controls draw no position text.
            if (this is Cy2DControl)
                return;

			// draw position as string
			if (Position != CyWidgetControl.NO_TOUCH)
				e.Graphics.DrawString(Position.ToString(),
									  m_positionTextFont,
									  m_positionTextSolidBrush,
									  m_positionTextCoord);
		}
		/// <summary>
		/// Deselect all other sensors to optimize signal drawing.
		/// </summary>
		/// <param name="sender">Sender sensor control</param>
		public void DeselectAllSensors(CySensorControl sender)
		{
			// Only segments that are currently selected are cleared and invalidated, so the rest
			// are not repainted.
			for (int i = 0; i < m_segmentList.Count; i++)
			{
				if (m_segmentList[i] == sender)
					continue;
				if (m_segmentList[i].IsSensorSelected)
				{
					m_segmentList[i].IsSensorSelected = false;
					m_segmentList[i].Invalidate();
				}
			}
		}

		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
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
		#endregion
	}
}
