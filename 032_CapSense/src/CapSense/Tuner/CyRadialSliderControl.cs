/*
 * Shows a radial slider as a ring of sensor segments inside a circular region, with the finger
 * position shown as an angle on the marker and as text centred in the control. Every segment gets
 * an equal share of 360 degrees, with angles counted from -90 for segment 0. The same arithmetic
 * places the segment arcs in RotateWidget and turns a position into a marker angle in
 * GetPositionX. The position is always read from the column electrodes.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CapSense.Tuner
{
	public class CyRadialSliderControl : CyWidgetControl
	{
		private const int INVALID_POSITION = 65535;

		private System.ComponentModel.IContainer components;

		public CyRadialSliderControl()
		{
			InitializeComponent();
		}
		public CyRadialSliderControl(CyWidget widget):base (widget)
		{
			InitializeComponent();				
		}
        private int Position
        {
            // Calls GetPosition on every read, so the methods below may query it several times.
            get { return GetPosition(CyEElectrodeKind.Column); }
        }
		/// <summary>
		/// With 8 sensors each share is 45 degrees, so segment 2 starts at 2*45-90 = 0.
		/// </summary>
		private float GetStartAngle(int i)
		{
			float k = 360.0f / SensorCount;
			float angle = i * k - 90;
			return angle;
		}
		/// <summary>
		/// Moves back half a share: with 8 sensors, segment 0 gives -90-22.5 = -112.5.
		/// </summary>
		private float GetStartPosAngle(int i)
		{
			float k = 360.0f / SensorCount;
			float res = GetStartAngle(i);
            return res - k / 2;
		}
        /// <summary>
        /// After the base flip, the first selected segment moves to its mirror index.
        /// </summary>
        public override bool Flip(bool onlyUpdate)
        {
            base.Flip(onlyUpdate);
            for (int i = 0; i < Segments.Count; i++)
            {
                if (Segments[i].IsSensorSelected)
                {
                    DeselectAllSensors();
                    int reversedIndex = Segments.Count - i - 1;
                    Segments[reversedIndex].IsSensorSelected = true;
                    break;
                }
            }
            return FlippedX;
        }


        /// <summary>
        /// Offsets by the negated half-shifted start of segment 0 and adds the position's share of
        /// a full turn. With 8 sensors, Resolution 100 and position 25 this gives 112.5+90 = 202.5.
        /// Returns -1 when Resolution is zero or the position is invalid.
        /// </summary>
        protected float GetPositionX()
        {
            float res = -1;
            if (Resolution == 0 || Position == INVALID_POSITION)
            {
                res = -1;
            }
            else
            {
                res = -GetStartPosAngle(0) + 360.0f * Position / Resolution;
            }
            return res;
        }

        protected override void SetMarkerPosition()
        {
            if (Segments.Count == 0)
            {
                return;
            }
            if (Position != INVALID_POSITION)
            {
                float newpos = GetPositionX();
                PositionMarker.SetRadialAngle(newpos);
            }
            PositionMarker.Visible = !(Position == INVALID_POSITION);
        }
		
        protected override PointF SetPositionTextCoord()
        {
            PointF p = new PointF();
            using (Font font = new Font(Font.FontFamily, 9f, FontStyle.Bold, GraphicsUnit.Pixel))
            {
                SizeF textSize;
                using (Graphics grp = CreateGraphics())
                {
                    // Measures the current position text so that it is centred exactly.
                    textSize = grp.MeasureString(Position.ToString(), font);
                }
                p.X = Width / 2 - textSize.Width / 2;
                p.Y = Height / 2 - textSize.Height / 2;
            }
            base.SetPositionTextCoord();
            return p;
        }
        /// <summary>
        /// Each arc sweeps two degrees less than its share, which leaves a gap between neighbours:
        /// 8 sensors give 43-degree arcs. The arcs are set only when there are at least two
        /// segments, and the angle argument is passed to the base class only.
        /// </summary>
        public override void RotateWidget(int ang)
        {
            if (Segments.Count > 1)
            {
                float k = 360.0f / SensorCount;
                for (int i = 0; i < Segments.Count; i++)
                {
                    float startAngle = GetStartAngle(i);
                    float sweepAngle = k - 2;
                    Segments[i].SetControlRegion(startAngle, sweepAngle);
                }
            }
            base.RotateWidget(ang);
        }
		/// <summary>
		/// Clips the control to a circle 200 units across, scaled.
		/// </summary>
		public override void SetRegion()
		{
			using(System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath())
			{
			    path.AddEllipse(0, 0, 200 * ScaleFactor, 200 * ScaleFactor);
			    Region = new Region(path);
			}
		}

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
			SuspendLayout();
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			AutoSize = true;
			Name = "RotarySlider";
			ResumeLayout(false);
		}
	}
}
