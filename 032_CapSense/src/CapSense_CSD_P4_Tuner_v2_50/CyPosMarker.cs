/*
 * Draws a salmon-filled marker whose Region is clipped to a GraphicsPath, so only the marker shape
 * is visible and receives painting. SetControlRegion builds the path for the sensor type fixed at
 * construction and resizes the control to fit it. For sliders, touchpads and matrix buttons the
 * path is a straight bar; for the radial slider it is a thin ring sector. SetRadialAngle then
 * rotates that existing path about the control's centre, using the scale that SetControlRegion
 * stored. OnPaint fills the same path, so the path and the Region are always rebuilt together.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using CapSense_CSD_P4_v2_50;

namespace CapSense_CSD_P4_Tuner_v2_50
{
    public partial class CyPosMarker : UserControl
    {
        public const int WIDTH = 6;
        public const int RADIAL_WIDTH = WIDTH;
        private float m_scale = 1f;
        private CySensorType m_sensorType;

        private GraphicsPath m_graphicsPath = new GraphicsPath();
        private int m_angle; //angle of control
        /// <summary>
        /// Current rotation of the radial marker in degrees; SetRadialAngle rotates by the
        /// difference from this value, and SetControlRegion builds the sector starting at it.
        /// </summary>
        private float m_radialAngle; 


        public CyPosMarker(CySensorType sensorType)
        {
            InitializeComponent();
            m_sensorType = sensorType;
            // OnPaint fills the whole shape itself, so user painting is used with double buffering
            // and a separate background erase is skipped.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            this.Margin = new Padding(0);
        }

        public void SetControlRegion(float scale, int angle )
        {
            m_scale = scale;
            m_angle = angle;
            int length = 50;
            int x1 = 0, y1 = 0;
            int width = 0, height = 0;

            m_graphicsPath.Reset();

            switch (m_sensorType)
            {
                case CySensorType.CYE_CSD_LINEAR_SLIDER:
                case CySensorType.CYE_CSD_TOUCHPAD:
                case CySensorType.CYE_CSD_MATRIX_BUTTONS:
                case CySensorType.CYE_CSD_MATRIX_BUTTONS16:
                case CySensorType.CYE_CSD_TOUCHPAD_GES:
                    // The bar is WIDTH by 50 units, scaled and truncated to int; for example,
                    // scale 1.5 gives 9 by 75.
                    width = (int)(WIDTH * m_scale);
                    height = (int)(length * m_scale);
                    int k;
                    // Any angle that is not a multiple of 180 swaps the sides, including 90, 270
                    // and -90, so scale 1.5 at angle 90 gives a bar 75 wide and 9 tall.
                    if (m_angle % 180 != 0)
                    {
                        k = width; width = height; height = k;
                    }
                    m_graphicsPath.AddRectangle(new Rectangle(x1, y1, width, height));
                    // The control takes the path's bounds, so the bar fills the control from its
                    // origin.
                    Width = (int)(m_graphicsPath.GetBounds().Width);
                    Height = (int)(m_graphicsPath.GetBounds().Height);
                    break;

                case CySensorType.CYE_CSD_RADIAL_SLIDER:
                    // The sector lies between radius 50 and radius 100 around the centre (100,100)
                    // of a 200-unit square; a is its start angle in radians.
                    int r1 = length * 2;
                    int r2 = length;

                    int cX = r1;
                    float a = (float)(m_radialAngle * Math.PI / 180 - 3);

                    float width1 = 6;
                    // The end angle in radians, 6 degrees past a. The inner arc sweeps forward
                    // from a and the outer arc sweeps back from width2 to a; the two radial lines
                    // join them into one outline.
                    float width2 = (float)(width1 * Math.PI / 180) + a;
                    
                    m_graphicsPath.AddArc(r1 - r2, r1 - r2, r2 * 2, r2 * 2, (float)(a * 180 / Math.PI), width1);
                    m_graphicsPath.AddLine((float)(cX + r2 * Math.Cos(width2)),
                                           (float)(cX + r2 * Math.Sin(width2)),
                                           (float)(cX + r1 * Math.Cos(width2)),
                                           (float)(cX + r1 * Math.Sin(width2)));
                    m_graphicsPath.AddArc(0, 0, r1 * 2, r1 * 2, (float)(width2 * 180 / Math.PI),(float)((a - width2) * 180 / Math.PI));
                    m_graphicsPath.AddLine((float)(cX + r1 * Math.Cos(a)),
                                           (float)(cX + r1 * Math.Sin(a)),
                                          (float)(cX + r2 * Math.Cos(a)),
                                          (float)(cX + r2 * Math.Sin(a)));

                    // The geometry is built at scale 1 and scaled afterwards, so the 200 by 200
                    // control size is scaled the same way.
                    Matrix matrix = new Matrix();
                    matrix.Scale(m_scale, m_scale);
                    m_graphicsPath.Transform(matrix);
                    Width = (int)(200 * m_scale);
                    Height = (int)(200 * m_scale);
                    break;
            }

            Region = new Region(m_graphicsPath);
        }

        public void SetRadialAngle(float radialAngle)
        {
            // Rotates about the centre by moving it to the origin, rotating by the change in
            // angle, then moving it back. The centre is 100*m_scale, so SetControlRegion must have
            // set the scale first. For example, going from 30 to 45 degrees rotates the path by
            // 15.
            Matrix m = new Matrix();
            float c1 = 100 * m_scale;
            m.Translate(-c1, -c1);
            m_graphicsPath.Transform(m);
            m.Reset();
            m.Rotate(radialAngle - m_radialAngle);
            m_graphicsPath.Transform(m);
            m.Reset();
            m.Translate(c1, c1);
            m_graphicsPath.Transform(m);
            m_radialAngle = radialAngle;

            // The Region is rebuilt so the clipping follows the rotated shape.
            Region = new Region(m_graphicsPath);
        }

        protected override void OnPaint(PaintEventArgs e)
        {

            e.Graphics.FillPath(Brushes.Salmon, m_graphicsPath);
        }
    }
}
