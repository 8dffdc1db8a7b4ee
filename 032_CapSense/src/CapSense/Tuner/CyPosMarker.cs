/*
 * Draws the position marker for slider widgets as a filled shape whose region matches its path.
 * SetControlRegion rebuilds the path for the sensor type and scale: a thin rectangle for linear
 * sliders, or a narrow ring wedge for radial ones. SetRadialAngle then rotates the radial path
 * about the dial centre by the change from the last stored angle. Because of that, the path and
 * m_radialAngle must stay in step, and the pivot uses the scale stored by SetControlRegion.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace CapSense.Tuner
{
    public class CyPosMarker : UserControl
    {
        public const int WIDTH = 6;
        public const int RADIAL_WIDTH = 6;

        private CyEWidgetType m_sensorType;
        private int m_angle;

        /// <summary>
        /// The angle the path is currently rotated to; rotations apply only the difference from it.
        /// </summary>
        private float m_radialAngle;
        private System.ComponentModel.IContainer components;
        private float m_scale = 1f;
        /// <summary>
        /// Shared by region building, painting and rotation; reset on each rebuild and disposed
        /// with the control.
        /// </summary>
        GraphicsPath m_graphicsPath = new GraphicsPath();

        public CyPosMarker(CyEWidgetType sensorType)
        {
            InitializeComponent();

            m_sensorType = sensorType;

            // The control paints itself with buffering, so the filled path is drawn without
            // flicker.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);

            Margin = System.Windows.Forms.Padding.Empty;
        }

        public void SetControlRegion(float scale, int angle)
        {
            m_scale = scale;
            m_angle = angle;


            int x = 0;
            int y = 0;
            int width = 0;
            int height = 0;

            // Reset graphic path to avoid region reloading
            m_graphicsPath.Reset();

            switch (m_sensorType)
            {
                case CyEWidgetType.LinearSlider:


                    // Example: scale 2 gives 12 by 100; at 90 or 270 degrees the sides swap to 100
                    // by 12.
                    width = (int)(WIDTH * m_scale);
                    height = (int)(50 * m_scale);

                    if (m_angle % 180 != 0)
                    {
                        int swap = width;
                        width = height;
                        height = swap;
                    }
                    m_graphicsPath.AddRectangle(new Rectangle(x, y, width, height));

                    // The control size follows the path bounds.
                    Width = (int)m_graphicsPath.GetBounds().Width;
                    Height = (int)m_graphicsPath.GetBounds().Height;

                    break;

                case CyEWidgetType.RadialSlider:

                    int insideRadius = 100;
                    int outsideRadius = 50;
                    int center = 100;

                    // Start angle in radians, taken from m_radialAngle; rad lies RADIAL_WIDTH
                    // degrees further on.
                    float angleDeg = (float)((double)m_radialAngle * Math.PI / 180 - 3);
                    float width2 = RADIAL_WIDTH;
                    float rad = (float)((double)width2 * Math.PI / 180) + angleDeg;


                    // Traces an arc on the radius 50 circle around (100, 100), a line out to
                    // radius 100, an arc back on the radius 100 circle and a line back in.
                    // Together these close a wedge RADIAL_WIDTH degrees wide.
                    m_graphicsPath.AddArc(insideRadius - outsideRadius, insideRadius - outsideRadius, outsideRadius * 2, outsideRadius * 2, (float)(angleDeg * 180 / Math.PI), width2);
                    m_graphicsPath.AddLine((float)(center + outsideRadius * Math.Cos(rad)), (float)(center + outsideRadius * Math.Sin(rad)), (float)(center + insideRadius * Math.Cos(rad)), (float)(center + insideRadius * Math.Sin(rad)));
                    m_graphicsPath.AddArc(0, 0, insideRadius * 2, insideRadius * 2, (float)(rad * 180 / Math.PI), (float)(((double)angleDeg - rad) * 180 / Math.PI));
                    m_graphicsPath.AddLine((float)(center + insideRadius * Math.Cos(angleDeg)), (float)(center + insideRadius * Math.Sin(angleDeg)), (float)(center + outsideRadius * Math.Cos(angleDeg)), (float)(center + outsideRadius * Math.Sin(angleDeg)));

                    // The wedge is built at scale 1 and then scaled, so the dial centre moves to
                    // 100 times the scale.
                    Matrix trans = new Matrix();
                    trans.Scale(m_scale, m_scale);
                    m_graphicsPath.Transform(trans);

                    // The radial marker covers the whole dial square, so the wedge can sit
                    // anywhere on it.
                    Width = (int)(200 * m_scale);
                    Height = (int)(200 * m_scale);
                    break;
            }
            Region = new Region(m_graphicsPath);
        }

        public void SetRadialAngle(float radialAngle)
        {
            Matrix trans = new Matrix();
            // The rotation pivot is the scaled dial centre, matching the scaling in
            // SetControlRegion.
            float center = 100f * m_scale;

            // Move marker center point to coordinate origin point (0, 0) to rotate
            trans.Translate(-center, -center);
            m_graphicsPath.Transform(trans);

            // Rotate path
            trans.Reset();
            // Rotates by the difference only, since the path already carries the previous angle;
            // going from 30 to 45 turns it by 15 degrees.
            trans.Rotate(radialAngle - m_radialAngle);
            m_graphicsPath.Transform(trans);

            // Move marker center point back
            trans.Reset();
            trans.Translate(center, center);
            m_graphicsPath.Transform(trans);


            m_radialAngle = radialAngle;

            // The region is rebuilt so hit testing and painting follow the rotated wedge.
            Region = new Region(m_graphicsPath);
        }

        /// <summary>
        /// Paint control.
        /// </summary>
        /// <param name="e">PaintEventArgs.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // The fill is clipped by the region, which has the same shape.
            e.Graphics.FillPath(Brushes.Salmon, m_graphicsPath);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_graphicsPath.Dispose();

                if (components != null)
                {
                    components.Dispose();
                }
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
            // CyPosMarker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.DoubleBuffered = true;
            this.Name = "CyPosMarker";
            this.Size = new System.Drawing.Size(151, 150);
            this.ResumeLayout(false);

        }
    }
}
