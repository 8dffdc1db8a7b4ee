/*
 * Draws a linear slider, button or proximity widget as a row of sensor segment controls, and
 * places up to two position markers along that row. The constructor stores the widget and its scan
 * slots, reorders the slots for a diplexed slider, and then builds the segments. RotateWidget
 * places the segments for one of four angles, calls the base class, and creates the second-finger
 * marker on first use. SetRegion clips the control to the segment strip plus the outline of the
 * last sensor. Marker offsets come from Position and Finger2Position scaled by Resolution over the
 * control's length, and 0xFFFF means no touch, which hides the marker.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using CapSense_CSD_P4_v2_50;

namespace CapSense_CSD_P4_Tuner_v2_50
{
    public class CySliderLinearControl : CyWidgetControl
    {
        /// <summary>
        /// Gap between adjacent segments in unscaled pixels; the layout in RotateWidget and the
        /// width in SetRegion must use the same value so the clip region matches the segments.
        /// </summary>
        private const int SPACE_BETWEEN_SENSORS = 1;
        /// <summary>
        /// Second-finger marker. It stays null until the first RotateWidget call, and
        /// SetMarkerPosition returns early for a null marker, so updates before then do nothing.
        /// </summary>
        private CyPosMarker m_positionMarker2 = null;

        //---------------------------------------------------------
        public CySliderLinearControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so InitializeComponent runs before any member is
        /// assigned.
        /// </summary>
        public CySliderLinearControl(CyWidget widget, List<CyScanSlot> listScanSlots)
            : this()
        {
            // Init members
            m_widget = widget;
            m_listScanSlots = listScanSlots;

            //Fine tuning if widget is button.
            if (widget.m_type == CySensorType.BUTTON || widget.m_type == CySensorType.PROXIMITY)
            {
                // With m_showPosition false, Finger2Position always reports 0xFFFF, so the second
                // marker stays hidden for buttons and proximity sensors.
                m_showPosition = false;
            }

            //Fine tuning if widget is diplexing slider.
            CySlider slider = m_widget as CySlider;
            if ((slider != null) && slider.m_diplexing)
            {
                // The index array selects entries of the original slot list in diplex order. The
                // new list has one entry per index, so it is as long as the index array, and a
                // slot appears again if its index repeats.
                int[] indexes = slider.GenerateDiplexIndexes();
                List<CyScanSlot> scanSlots = new List<CyScanSlot>(indexes.Length);
                for (int i = 0; i < indexes.Length; i++)
                    scanSlots.Add(m_listScanSlots[indexes[i]]);
                m_listScanSlots = scanSlots;
            }

            // Runs only after m_listScanSlots holds its final, possibly reordered, list.
            this.AddSegmentsToPanel();
        }

        //---------------------------------------------------------
        public List<CyScanSlot> ScanSlots
        {
            get
            {
                return m_listScanSlots;
            }
        }


        /// <summary>
        /// Second-finger position, available only from a touchpad in trackpad-gesture mode; it is
        /// mirrored against Resolution when the widget is flipped. Example: Resolution 100 and
        /// finger position 30 flipped gives 70. Every other case returns the 0xFFFF no-touch value.
        /// </summary>
        public int Finger2Position
        {
            get
            {
                if (!m_showPosition) return 0xFFFF;

                CyTouchPad touchPad = m_widget as CyTouchPad;
                if (touchPad != null)
                {
                    if (touchPad.IsTrackpadGesture && touchPad.Finger2Position != 0xFFFF)
                    {
                        if (!this.Fliped)
                        {
                            return touchPad.Finger2Position;
                        }
                        else
                        {
                            return Resolution - touchPad.Finger2Position;
                        }
                    }
                }
                return 0xFFFF;
            }
        }

        /// <summary>
        /// Sets position of the position marker.
        /// </summary>
        protected override void SetMarkerPosition()
        {
            // Both markers use the same placement routine; the second call has no effect until
            // RotateWidget has created m_positionMarker2.
            this.SetMarkerPosition(m_positionMarker, this.Position);
            this.SetMarkerPosition(m_positionMarker2, this.Finger2Position);
        }

        /// <summary>
        /// Sets point where text will be showed.
        /// </summary>
        protected override PointF SetPositionTextCoord()
        {
            PointF coord = new PointF();
            // Sizes the text from the fixed sample "100" rather than the shown value, so the
            // anchor point does not move as the number of digits changes.
            using (Font font = new Font(this.Font.FontFamily, 9.0f, FontStyle.Bold, GraphicsUnit.Pixel))
            {
                SizeF sizeF;
                using (Graphics g = this.CreateGraphics())
                    sizeF = g.MeasureString("100", font);

                // At 0 and 180 degrees the text is centred vertically on 25 scaled pixels and
                // placed at the left or right edge. At 90 and 270 degrees it is centred
                // horizontally and placed at the top or bottom edge. Any other angle leaves the
                // point at the origin.
                switch (this.Angle)
                {
                    case 0:
                        coord.X = 0.0f;
                        coord.Y = 25.0f * this.ScaleFactor - sizeF.Height / 2.0f;
                        break;
                    case 90:
                        coord.X = 25.0f * this.ScaleFactor - sizeF.Width / 2.0f;
                        coord.Y = 0.0f;
                        break;
                    case 180:
                        coord.X = this.Width - sizeF.Width;
                        coord.Y = 25.0f * this.ScaleFactor - sizeF.Height / 2.0f;
                        break;
                    case 270:
                        coord.X = 25.0f * this.ScaleFactor - sizeF.Width / 2.0f;
                        coord.Y = this.Height - sizeF.Height;
                        break;
                }
            }
            // Offsets the text by the first segment's shift; SegmentList must contain at least one
            // segment here.
            coord.X += this.SegmentList[0].Shift.X;
            coord.Y += this.SegmentList[0].Shift.Y;

            // The base result is discarded; only the coordinate computed above is returned.
            base.SetPositionTextCoord();
            return coord;
        }

        public override void SetRegion()
        {
            // horis holds for 0 and 180 degrees; shift holds for 180 and 270 degrees, the angles
            // where segments are laid out from the far end.
            bool horis = (Angle % 180 == 0);
            bool shift = (Angle > 90);

            UInt16 sensorWidth = (this.SegmentList.Count > 0) ? this.SegmentList[0].SensorWidth : (UInt16)50;
            // Strip length is n sensor widths plus n-1 gaps; for example, 5 segments of width 50
            // give 4*51+50 = 254.
            int width = (this.SegmentList.Count - 1) * (sensorWidth + SPACE_BETWEEN_SENSORS) + sensorWidth;
            int height = 100;
            Point coordOffset = new Point(0, 0);
            if (shift)
            {
                // For reversed layouts the rectangle starts two thirds of a sensor width in; with
                // width 50, integer division gives 33.
                coordOffset.X = sensorWidth * 2 / 3;
                coordOffset.Y = 0;
            }
            // For vertical angles the strip is tall instead of wide, so the size and the offset
            // move to the other axis.
            if (!horis)
            {
                //Swap width and height
                int tmp = width;
                width = height;
                height = tmp;

                coordOffset.Y = coordOffset.X;
                coordOffset.X = 0;
            }

            coordOffset.X = (int)(coordOffset.X * ScaleFactor);
            coordOffset.Y = (int)(coordOffset.Y * ScaleFactor);
            width = (int)(width * ScaleFactor);
            height = (int)(height * ScaleFactor);

            // Requires at least one segment; the last sensor's outline is added so its shape
            // outside the rectangle is not clipped.
            CySensorControl lastSensor = this.SegmentList[this.SegmentList.Count - 1];
            // Clones the path so that translating it into this control's coordinates, by the
            // sensor's Left and Top, leaves the sensor's own path unchanged.
            GraphicsPath circle = (GraphicsPath)lastSensor.SensorBounds.Clone();
            circle.Transform(new Matrix(1, 0, 0, 1, lastSensor.Left, lastSensor.Top));

            using (Region rectRegion = new Region(new Rectangle(coordOffset.X, coordOffset.Y, width, height)))
            {
                //Create Region.
                rectRegion.Union(new Region(circle));
                // Copies the region through its data so the control keeps a region that outlives
                // the disposal of rectRegion at the end of the using block.
                this.Region = new Region(rectRegion.GetRegionData());
            }
        }

        /// <summary>
        /// Rotates widget.
        /// </summary>
        /// <param name="angle">Angle.</param>
        public override void RotateWidget(int angle)
        {
            // Angle is stored first because the rotation and the later marker placement read it.
            this.Angle = angle;
            for (int i = 0; i < this.SegmentList.Count; i++)
                this.SegmentList[i].RotateSensor(angle);

            for (int i = 0; i < this.SegmentList.Count; i++)
            {
                // top is the i-th offset from the start of the strip; left is the same offset
                // counted from the other end for the reversed 180 and 270 layouts. Example: width
                // 50, scale 1, 4 segments, i=0 gives top 0 and left 153. The switch below sets
                // Left again for each of the four angles.
                int top = (int)Math.Ceiling((SegmentList[i].SensorWidth + SPACE_BETWEEN_SENSORS) * i * ScaleFactor);
                int left = SegmentList[i].Left = (int)((SegmentList[i].SensorWidth + SPACE_BETWEEN_SENSORS) * (SegmentList.Count - i - 1) * ScaleFactor);
                switch (angle)
                {
                    case 0:
                        SegmentList[i].Left = top;
                        SegmentList[i].Top = 0;
                        break;
                    case 90:
                        SegmentList[i].Left = 0;
                        SegmentList[i].Top = top;
                        break;
                    case 180:
                        SegmentList[i].Left = left;
                        SegmentList[i].Top = 0;
                        break;
                    case 270:
                        SegmentList[i].Left = 0;
                        SegmentList[i].Top = left;
                        break;
                }
            }

            // The base rotation runs after the segments are placed.
            base.RotateWidget(angle);

            // The second marker is created once and starts hidden, so it shows only when a second
            // finger is reported.
            if (m_positionMarker2 == null)
            {
                m_positionMarker2 = new CyPosMarker(m_widget.m_type);
                this.Controls.Add(m_positionMarker2);
                m_positionMarker2.BringToFront();
                m_positionMarker2.Visible = false;
            }

            // The marker is reshaped for the current scale and angle on every rotation, moved to
            // the first segment's shift, and then placed along the axis.
            m_positionMarker2.SetControlRegion(this.ScaleFactor, this.Angle);
            m_positionMarker2.Left = this.SegmentList[0].Shift.X;
            m_positionMarker2.Top = this.SegmentList[0].Shift.Y;
            this.SetMarkerPosition(m_positionMarker2, this.Finger2Position);
        }

        /// <summary>
        /// Calculates horizontal finger possition in pix.
        /// </summary>
        /// <param name="position">Finger position.</param>
        private int GetFingerPositionX(int position)
        {
            // Returns -1 when there is no resolution or no touch. Otherwise it scales the position
            // over the width for horizontal angles or the height for vertical ones, multiplying
            // before dividing so integer division keeps precision. Example: length 254, Resolution
            // 100 and position 50 give 127.
            int posX = -1;
            if ((Resolution == 0) || (position == 0xFFFF))
            {
                posX = -1;
            }
            else
            {
                int length = (this.Angle % 180 == 0) ? this.Width : this.Height;
                posX = (length * position) / Resolution;
            }
            return posX;
        }

        /// <summary>
        /// Sets marker position.
        /// </summary>
        /// <param name="marker">Position marker control.</param>
        /// <param name="position">Postition.</param>
        private void SetMarkerPosition(CyPosMarker marker, int position)
        {
            // Without segments or a marker there is nothing to place.
            if ((SegmentList.Count == 0) || (marker == null))
                return;

            if (position != 0xFFFF)
            {
                int coord = GetFingerPositionX(position);

                marker.SuspendLayout();
                switch (this.Angle)
                {
                    //position of the marker depand on the angle
                    case 0:
                        // Each case clamps the marker so its far edge stays inside the control; at
                        // 180 and 270 degrees the offset is measured from the far edge, so it runs
                        // in reverse.
                        marker.Left = Math.Min(coord, this.Width - marker.Width);
                        break;
                    case 90:
                        marker.Top = Math.Min(coord, this.Height - marker.Height);
                        break;
                    case 180:
                        marker.Left = Math.Min(this.Width - coord, this.Width - marker.Width);
                        break;
                    case 270:
                        marker.Top = Math.Min(this.Height - coord, this.Height - marker.Height);
                        break;
                    // Unhandled angles park the marker at the origin.
                    default:
                        marker.Left = 0;
                        marker.Top = 0;
                        break;
                }
                marker.ResumeLayout(true);
            }

            // Visibility is written only when it changes, and Refresh repaints the marker at its
            // new place.
            bool visible = !(position == 0xFFFF);
            if (marker.Visible != visible)
                marker.Visible = visible;

            marker.Refresh();
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            // 
            // CySliderLinearControl
            // 
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "CySliderLinearControl";
            this.Size = new System.Drawing.Size(30, 30);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
