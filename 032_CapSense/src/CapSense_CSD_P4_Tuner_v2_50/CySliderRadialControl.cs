using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using CapSense_CSD_P4_v2_50;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace CapSense_CSD_P4_Tuner_v2_50
{
    /// <summary>
    /// Draws a rotary slider as a ring of arc segments with a single position marker.
    /// </summary>
    public class CySliderRadialControl : CyWidgetControl
    {
        //---------------------------------------------------------
        public CySliderRadialControl()
        {
            this.InitializeComponent();
        }

        public CySliderRadialControl(CyWidget widgets, List<CyScanSlot> listScanSlots)
            : base(widgets, listScanSlots)
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets start angle for segment.
        /// </summary>
        /// <param name="i">Index.</param>
        private float GetStartAngle(int i)
        {
            float segAng = 360.0f / this.SensorCount;
            // Segments start at -90 degrees, so segment 0 begins at the top. With 4 sensors the
            // starts are -90, 0, 90 and 180.
            float startAngle = i * segAng - 90.0f;
            return startAngle;
        }

        /// <summary>
        /// Calculates position of the marker.
        /// </summary>
        protected float GetPositionX()
        {
            float posX;
            if ((Resolution == 0) || (Position == 0xFFFF))
            {
                posX = -1;
            }
            else
            {
                // Adds 90 degrees to undo the start offset. With Resolution 100, position 25 gives
                // 90 + 90 = 180.
                posX = -GetStartAngle(0) + 360.0f * Position / Resolution;
            }
            return posX;
        }

        /// <summary>
        /// Sets position of the position marker.
        /// </summary>
        protected override void SetMarkerPosition()
        {
            if (SegmentList.Count == 0)
                return;

            // m_positionMarker is assumed to exist once segments exist.
            if (Position != 0xFFFF)
            {
                //Calculate position.
                float coord = this.GetPositionX();

                //Set marker angle.
                m_positionMarker.SetRadialAngle(coord);
            }

            m_positionMarker.Visible = !(this.Position == 0xFFFF);
        }

        /// <summary>
        /// Sets point where text will be showed.
        /// </summary>
        protected override PointF SetPositionTextCoord()
        {
            PointF coord = new PointF();
            using (Font font = new Font(this.Font.FontFamily, 9.0f, FontStyle.Bold, GraphicsUnit.Pixel))
            {
                SizeF sizF;
                using (Graphics g = this.CreateGraphics())
                    sizF = g.MeasureString(this.Position.ToString(), font);
                coord.X = this.Width / 2 - sizF.Width / 2;
                coord.Y = this.Height / 2 - sizF.Height / 2;
            }
            base.SetPositionTextCoord();
            return coord;
        }

        /// <summary>
        /// Rotates all children controls.
        /// </summary>
        /// <param name="ang">Angle.</param>
        public override void RotateWidget(int ang)
        {
            //Update start point for each segment.
            //Only the first segment has start point at place.
            if (this.SegmentList.Count > 1)
            {
                float deltaAngle = 360.0f / this.SensorCount;
                for (int i = 0; i < this.SegmentList.Count; i++)
                {
                    float startAngle = this.GetStartAngle(i);
                    // The 2 degrees cut from each sweep leave a visible gap between adjacent arcs.
                    float sweepAngle = deltaAngle - 2.0f;

                    this.SegmentList[i].SetControlRegion(startAngle, sweepAngle);
                }
            }

            base.RotateWidget(ang);
        }

        public override void SetRegion()
        {
            using (GraphicsPath bounds = new GraphicsPath())
            {
                // Clips to a circle of 200 scaled units. This assumes the ring is drawn in that
                // square.
                bounds.AddEllipse(0, 0,
                                    200.0f * ScaleFactor,
                                    200.0f * ScaleFactor);
                this.Region = new Region(bounds);
            }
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
            // RotarySlider
            // 
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Name = "RotarySlider";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
