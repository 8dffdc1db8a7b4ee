/*
 * Shows a rotary dial widget: one sensor control drawn in a circular region, a radial position
 * marker and a centred position text in degrees. GetPosition returning 0xFFFF means no position is
 * available; in that case the marker is hidden and the text is empty. Otherwise the position is
 * mapped onto the circle, with Resolution steps per full turn. SetMarkerPosition turns the
 * position into an angle for the marker, and SetPositionTextCoord centres the text. Flip mirrors
 * the selected segment after the base flip.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace CapSense.Tuner
{
    /// <summary>
    /// Shows Rotary Dial Control.
    /// </summary>
    public class CyEncoderDialControl : CyWidgetControl
    {
        private System.ComponentModel.IContainer components;

        #region Initialize

        /// <summary>
        /// Creates an instance of CyEncoderDialControl class.
        /// </summary>
        public CyEncoderDialControl()
            : base()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Creates an instance of CyEncoderDialControl class.
        /// </summary>
        /// <param name="widget"></param>
        public CyEncoderDialControl(CyWidget widget)
            : base(widget)
        {
            this.InitializeComponent();
        }

        #endregion

       #region Properties

        /// <summary>
        /// Reads the raw value as a signed 16-bit number, so values above 32767 become negative
        /// (65534 becomes -2). The value 65535 passes through unchanged as the no-position marker.
        /// </summary>
        private int Position
        {
            get 
            {
                int res = GetPosition(CyEElectrodeKind.None);
                if (res == 65535)
                    return 65535;

                if (res > 32767)
                    res -= 65536;

                return res;

            }
        }
        /// <summary>
        /// Angle of step i, with step 0 at -90 degrees; with Resolution 8, step 2 starts at 0
        /// degrees.
        /// </summary>
        private float GetStartAngle(int i)
        {
            float StartAngle = (360F / Resolution); 
            StartAngle = (i * StartAngle) - 90;
            return StartAngle;
        }
        private float GetStartPosAngle(int i)
        {
            float StartPosAngle = GetStartAngle(i);
            return StartPosAngle;
        }

        #endregion

        #region Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // RotarySlider
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Name = "RotarySlider";
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Adds the sensor control.
        /// </summary>
        protected override void AddSegmentsToPanel()
        {
            this.SuspendLayout();

            // Only the first sensor gets a control, 30 by 30, scaled by the current ScaleFactor.
            CySensorControl sensor = new CySensorControl(m_sensors[0]);
            sensor.SensorScale = ScaleFactor;

            m_segmentList.Add(sensor);

            sensor.Size = new Size(30, 30);
            Controls.Add(sensor);
            this.ResumeLayout(false);
        }

        public override bool Flip(bool onlyUpdate)
        {
            base.Flip(onlyUpdate);

            for (int i = 0; i < Segments.Count; i++)
            {
                if (Segments[i].IsSensorSelected)
                {
                    DeselectAllSensors();

                    // Selection moves to the mirrored index: with 8 segments, index 2 becomes 5.
                    int idx = Segments.Count - i - 1;
                    Segments[idx].IsSensorSelected = true;
                    break;
                }
            }

            // Returns the flip state as the base Flip left it.
            return FlippedX;
        }

        /// <summary>
        /// Get Position X.
        /// </summary>
        protected float GetPositionX()
        {
            float posX = -1;
            // -1 stands for no angle when there is no resolution or no position.
            if (this.Resolution == 0 || this.Position == 0xFFFF)
            {
                posX = -1;
            }
            else
            {
                // Start angle 0 is -90, so the result is 90 plus the position's share of a full
                // turn; Resolution 100 and Position 25 give 90 + 90 = 180.
                posX = (-GetStartPosAngle(0) + ((360F * this.Position) / this.Resolution));
            }

            return posX;
        }


        /// <summary>
        /// Draws Value TextBox and positions it on the dial.
        /// </summary>
        /// <returns>Positioned point</returns>
        protected override PointF SetPositionTextCoord()
        {
            PointF res = new PointF();
            int fontSize = 9;

            using (Font font = new Font(this.Font.FontFamily, fontSize, FontStyle.Bold, GraphicsUnit.Pixel))
            {
                var measureString = GetPositionString();
                // The placeholder text gives a size to measure when there is no position.
                if (measureString == string.Empty)
                {
                    measureString = "Position: XXX";
                }

                SizeF textSize;
                using (Graphics g = this.CreateGraphics())
                {
                    textSize = g.MeasureString(measureString, font);
                }

                // Centres the text in the control; this centred point is returned, not the base
                // method's result.
                res.X = (this.Width / 2) - (textSize.Width / 2);
                res.Y = (this.Height / 2) - (textSize.Height / 2);
            }

            base.SetPositionTextCoord();

            return res;
        }

        public override string GetPositionString()
        {
            int pos = GetPosition(CyEElectrodeKind.None);

            // Degrees are rounded to the nearest value by adding half a step before the integer
            // division; this uses the raw pos. For example, pos 5 at Resolution 16 gives (1800 +
            // 8) / 16 = 113, the rounded value of 112.5.
            if (pos != 0xFFFF && Resolution != 0)
            {
                string range = "\r\n(~" + (((pos * 360) + (Resolution / 2)) / Resolution) % 360 + " deg)";
                return "Position:" + pos + range;
            }
            return string.Empty;
        }

        public override void SetRegion()
        {
            using (GraphicsPath gPath = new GraphicsPath())
            {
                // Clips the control to a circle 200 pixels across at scale 1.
                gPath.AddEllipse(0, 0, 200f * ScaleFactor, 200f * ScaleFactor);
                Region = new Region(gPath);
            }
        }

        protected override void SetMarkerPosition()
        {
            // There is nothing to place before the sensor control exists.
            if (Segments.Count == 0) 
                return;

            if (this.Position != 0xFFFF)
            {
                float posX = GetPositionX();
                PositionMarker.SetRadialAngle(posX);
            }

            // The marker is hidden whenever there is no position; otherwise its angle was updated
            // just above.
            PositionMarker.Visible = this.Position != 0xFFFF;
        }

        #endregion
    }
}
