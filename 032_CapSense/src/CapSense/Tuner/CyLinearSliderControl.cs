/*
 * Shows a linear slider widget as a row of sensor segments that can be rotated in 90-degree steps,
 * mirrored, and overlaid with a finger-position marker and position text. The constructor picks
 * the sensors for the sensing mode, puts them in diplex order when the widget is diplexed, and
 * builds the segments from that list. RotateWidget, SetRegion and SetMarkerPosition all read
 * Angle, so rotation must be applied before the region and marker are recomputed. Flip reverses
 * the shared Sensors list and reassigns it to the segments by index.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace CapSense.Tuner
{
	public class CyLinearSliderControl : CyWidgetControl
	{
		private const int  SPACE_BETWEEN_SENSORS = 1;
		/// <summary>
		/// A position equal to this value counts as no finger; the marker is then hidden.
		/// </summary>
		private const int  INVALID_POSITION = 65535;

		private CyEElectrodeKind   m_kind       = CyEElectrodeKind.Column;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Null means Angle falls back to the base class value.
		/// </summary>
		private int?               m_angle      = null;

		public CyLinearSliderControl()
		{
			InitializeComponent();
		}
		public CyLinearSliderControl(CyWidget widget)
			: this(widget, CyEElectrodeKind.Column)
		{
		}
		/// <summary>
		/// Sets ShowPosition to false only for the LinearSlider widget type.
		/// </summary>
		public CyLinearSliderControl(CyWidget widget, CyEElectrodeKind kind)
			:this()
		{
			Widget = widget;
            switch (widget.Mode)
            {
                case CyESensingMode.CSD:
                    Sensors = widget.GetCsdSensors(kind);
                    break;
                case CyESensingMode.CSX:
                    Sensors = widget.GetCsxDummySensors(kind);
                    break;
            }
			m_kind = kind;
			if (Widget.Type == CyEWidgetType.LinearSlider)
			{
				ShowPosition = false;
			}
            if (Widget.IsDiplexed)
            {
                // The diplex order can be longer than the sensor list and can repeat indexes, so
                // each physical sensor may back more than one segment.
                int[] diplexIndexes = CyCsUtils.GenerateDiplexIndexes(Widget.ElectrodeCount);
                List<CySensor> newSensors = new List<CySensor>(diplexIndexes.Length);
                for (int i = 0; i < diplexIndexes.Length; i++)
                {
                    newSensors.Add(Sensors[diplexIndexes[i]]);
                }
                Sensors = newSensors;
            }
			// Segments are built from the final, possibly reordered, Sensors list.
			AddSegmentsToPanel();
		}

		public CyLinearSliderControl(CyWidget widget, CyEElectrodeKind kind, int angle)
			:this(widget, kind)
		{
		    // Set only after the chained constructor has built the segments, so that work still
		    // sees the base angle.
		    m_angle = angle;
		}

		/// <summary>
		/// Column and Row kinds track the mirror in FlippedX, and None tracks it in FlippedY. With
		/// onlyUpdate, the list is reversed only when the flag is already set, which re-applies an
		/// existing flip, and the flag stays the same. Without it, the list is always reversed and
		/// the flag toggled. Fewer than two sensors leaves everything unchanged.
		/// </summary>
		public override bool Flip(bool onlyUpdate)
		{
			if( Sensors.Count < 2 )
			{
				return FlippedX;
			}
            bool result = false;
            switch( m_kind )
            {
                case CyEElectrodeKind.Column: 
                case CyEElectrodeKind.Row: 
            		if (onlyUpdate && FlippedX || !onlyUpdate)
            		{
            			Sensors.Reverse();
            		}
            		if (!onlyUpdate)
            		{
            			FlippedX = !FlippedX;
            		}
            		result = FlippedX;
                    break;
                case CyEElectrodeKind.None:
            		if (onlyUpdate && FlippedY || !onlyUpdate)
            		{
            			Sensors.Reverse();
            		}
                    if (!onlyUpdate)
                    {
                        FlippedY = !FlippedY;
                    }
                    result = FlippedY;
                    break;
            }
            // Assumes there are at least as many segments as sensors.
            for( int i = 0; i < Sensors.Count; i++ )
            {
                Segments[ i ].Sensor = Sensors[ i ];
            }
            // The first selected segment moves to its mirror index; with 5 segments, index 1
            // becomes 3.
            for( int i = 0; i < Segments.Count; i++ )
            {
                if( Segments[ i ].IsSensorSelected )
                {
                    DeselectAllSensors();
                    int reversedIndex = Segments.Count - i - 1;
                    Segments[reversedIndex].IsSensorSelected = true;
                    break;
                }
            }
            UpdateState(true);
            Invalidate();
		    return result;
		}

		public override int Angle
		{
			get
			{
			    if (!m_angle.HasValue)
			    {
			        return base.Angle;
			    }
			    return m_angle.Value;
			}
		    set
			{
			    m_angle = value;
				base.Angle = value;
			}
		}
        protected override void SetMarkerPosition()
        {
            int position = GetPosition(m_kind);
            SetMarkerPosition(PositionMarker, position);
        }
        /// <summary>
        /// The size of "100" in 9-pixel bold gives a fixed text box that does not depend on the
        /// current value. At 0 and 180 degrees the text is centred vertically on 25 scaled units
        /// and set at the left or right edge; at 90 and 270 it is centred horizontally and set at
        /// the top or bottom. Any other angle leaves it at the origin before the first segment's
        /// shift is added.
        /// </summary>
        protected override PointF SetPositionTextCoord()
        {
            PointF p = new PointF();
            using (Font font = new Font(Font.FontFamily, 9f, FontStyle.Bold, GraphicsUnit.Pixel))
            {
                SizeF textSize;
                using (Graphics grp = CreateGraphics())
                {
                    textSize = grp.MeasureString("100", font);
                }
                switch (Angle)
                {
                    case 0:
                        p.X = 0;
                        p.Y = 25 * ScaleFactor - textSize.Height / 2;
                        break;
                    case 90:
                        p.X = 25 * ScaleFactor - textSize.Width / 2;
                        p.Y = 0;
                        break;
                    case 180:
                        p.X = Width - textSize.Width;
                        p.Y = 25 * ScaleFactor - textSize.Height / 2;
                        break;
                    case 270:
                        p.X = 25 * ScaleFactor - textSize.Width / 2;
                        p.Y = Height - textSize.Height;
                        break;
                }
            }
            p.X += Segments[ 0 ].Shift.X;
            p.Y += Segments[ 0 ].Shift.Y;

            base.SetPositionTextCoord();
            return p;
        }

		/// <summary>
		/// The rectangle spans every segment with one unit between neighbours: 4 segments 20 wide
		/// give 3*21+20 = 83 by 100 units. For 180 and 270 degrees it starts two thirds of a
		/// segment width along the strip axis. The last segment's outline, moved to its own
		/// position, is joined to the rectangle so its shape is not clipped.
		/// </summary>
		public override void SetRegion()
		{
			bool      isHorisontal  = Angle % 180 == 0;
			bool      isTN270        = Angle > 90;
			// Falls back to 50 units when there are no segments.
			ushort    width         = Segments.Count > 0 ? Segments[ 0 ].SensorWidth : ( ushort ) 50;
			int       regionWidth = ( Segments.Count - 1 ) * ( width + 1 ) + width;
			int       height        = 100;

			Point p     = new Point( 0, 0 );
            if (isTN270)
			{
				p.X = width * 2 / 3;
				p.Y = 0;
			}
			if( !isHorisontal )
			{
			    int temp = regionWidth;
				regionWidth = height;
				height = temp;
				p.Y = p.X;
				p.X = 0;
			}
            p.X = ( int ) ( p.X * ScaleFactor );
            p.Y = ( int ) ( p.Y * ScaleFactor );

			regionWidth  = ( int ) ( regionWidth * ScaleFactor );
			height = ( int ) ( height * ScaleFactor );

            CySensorControl lastSegment = Segments[Segments.Count - 1];
            GraphicsPath lastSegmentPath = (GraphicsPath)lastSegment.SensorBounds.Clone();
            lastSegmentPath.Transform(new Matrix(1, 0, 0, 1, lastSegment.Left, lastSegment.Top));

            using (Region rg = new Region(new Rectangle(p.X, p.Y, regionWidth, height)))
            {
                rg.Union(new Region(lastSegmentPath));
                // The region is rebuilt from its data, so the local region can be disposed.
                Region = new Region(rg.GetRegionData());
            }
		}

        /// <summary>
        /// Segments are placed one unit apart in sensor order, and at 180 and 270 degrees the order
        /// is reversed. For example, with width 20, scale 1 and 4 segments, segment 0 sits at
        /// offset 0 for 0 and 90 degrees but at 63 for 180 and 270.
        /// </summary>
        public override void RotateWidget(int angle)
        {
            Angle = angle;
            for (int i = 0; i < Segments.Count; i++)
            {
                Segments[i].RotateSensor(angle);
            }
            for (int i = 0; i < Segments.Count; i++)
            {
                int leftTemp = (int)Math.Ceiling((double)((Segments[i].SensorWidth + 1) * i * ScaleFactor));
                // The chained assignment also sets Left to the reversed offset; the switch below
                // overwrites it for the four right angles.
                int topTemp = Segments[i].Left = (int)((Segments[i].SensorWidth + 1) * ((Segments.Count - i - 1)) * ScaleFactor);
                switch (angle)
                {
                    case 0:
                        Segments[i].Left = leftTemp;
                        Segments[i].Top = 0;
                        break;
                    case 90:
                        Segments[i].Left = 0;
                        Segments[i].Top = leftTemp;
                        break;
                    case 180:
                        Segments[i].Left = topTemp;
                        Segments[i].Top = 0;
                        break;
                    case 270:
                        Segments[i].Left = 0;
                        Segments[i].Top = topTemp;
                        break;
                }
            }
            base.RotateWidget(angle);
        }
		/// <summary>
		/// Scales a position to pixels along the slider's long side: Width 200, position 128 and
		/// Resolution 255 give 25600/255 = 100 after integer division. Returns -1 when Resolution
		/// is zero or the position is invalid.
		/// </summary>
		private int GetFingerPositionX(int position)
		{
			int res = -1;
			if (Resolution == 0 || position == INVALID_POSITION)
			{
				res = -1;
			}
			else
			{
				int width = Angle % 180 == 0 ? Width : Height;
			    res = width * position / Resolution;
			}
			return res;
		}
		/// <summary>
		/// Clamps the marker so it stays fully inside the control, and measures from the far edge
		/// at 180 and 270 degrees. Visible is written only when it changes, but the marker is
		/// always refreshed.
		/// </summary>
		private void SetMarkerPosition(CyPosMarker marker, int position)
		{
			if (Segments.Count == 0 || marker == null)
			{
				return;
			}
            if (position != INVALID_POSITION)
            {
                int newpos = GetFingerPositionX(position);
                marker.SuspendLayout();
                switch (Angle)
                {
                    case 0:
                        marker.Left = Math.Min(newpos, Width - marker.Width);
                        break;
                    case 90:
                        marker.Top = Math.Min(newpos, Height - marker.Height);
                        break;
                    case 180:
                        marker.Left = Math.Min(Width - newpos, Width - marker.Width);
                        break;
                    case 270:
                        marker.Top = Math.Min(Height - newpos, Height - marker.Height);
                        break;
                    default:
                        marker.Left = 0;
                        marker.Top = 0;
                        break;
                }
                marker.ResumeLayout(true);
            }
            bool newVisible = !(position == INVALID_POSITION);
            if (marker.Visible != newVisible)
            {
                marker.Visible = newVisible;
            }
			marker.Refresh();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// GrowAndShrink lets the control size itself to the segments placed inside it.
		/// </summary>
		private void InitializeComponent()
		{
			SuspendLayout();
			AutoScaleDimensions = new SizeF(8f, 16f);
			AutoScaleMode = AutoScaleMode.Font;
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
			BackColor = Color.Transparent;
			Margin = new Padding(0);
			Name = "CySliderLinearControl";
			Size = new Size(30, 30);
			ResumeLayout(false);
		}
	}
}
