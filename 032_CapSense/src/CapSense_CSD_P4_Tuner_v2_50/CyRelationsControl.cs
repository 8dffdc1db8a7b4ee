/*
 * Semi-transparent red overlay whose visible area is the union of thin curved strokes joining
 * pairs of points over a scrolled schematic panel. AddLine merges a stroke into the accumulated
 * region and reapplies it as the control's Region, and ClearScreen empties it. UpdateFlashing,
 * driven by elapsed-time ticks, blinks the overlay while the tuner properties enable flashing
 * warnings. The caller must set m_pSchematic and m_tunProps: AddLine does nothing without the
 * panel, and UpdateFlashing reads m_tunProps without a null check.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CapSense_CSD_P4_Tuner_v2_50
{
    public partial class CyRelationsControl : UserControl
    {
        Region m_mainRegion = new Region();

        public CyTunerProperties m_tunProps;

        public Panel m_pSchematic;

        private bool m_isEmpty = true;

        private int m_intervalVisible = 1200;
        private int m_intervalHide = 200;
        private int m_lastFlashed = 0;



        public CyRelationsControl()
        {
            InitializeComponent();
            BackColor = Color.FromArgb(100, Color.Red);
             // Starts with an empty region, so nothing shows until a stroke is added.
             m_mainRegion.MakeEmpty();
            Region = new Region((m_mainRegion.GetRegionData()));

        }

        private void CyRelationsControl_Load(object sender, EventArgs e)
        {
            AddLine(new Point(20,20), new Point(100,100));
        }


        public void AddLine(PointF p1, PointF p2)
        {
            if (m_pSchematic == null) return;

            if(p1.X == p2.X && p1.Y == p2.Y)
                return;

            // Both points are offset by the panel's scroll position so strokes line up with the
            // scrolled content.
            Point pA = m_pSchematic.AutoScrollPosition;

            p1.X -= pA.X; p1.Y -= pA.Y;
            p2.X -= pA.X; p2.Y -= pA.Y;

            using (GraphicsPath graphicsPath = new GraphicsPath())
            {
                graphicsPath.StartFigure();


                // ln is sqrt(2) times the distance, so a quarter arc of diameter ln has a chord
                // exactly equal to that distance. The second arc is 2 units wider and runs back,
                // which closes the shape into a thin band.
                float ln = (float)(Math.Sqrt(2) * Math.Sqrt(Math.Pow(p2.X - p1.X, 2) + Math.Pow(p2.Y - p1.Y, 2)));
                float width = ln + 2;
                graphicsPath.AddArc(new RectangleF(new PointF(0, 0), new SizeF(ln, ln)), 0, 90);
                graphicsPath.AddArc(new RectangleF(new PointF(0, 0), new SizeF(width, width)), 90, -90);

                Matrix rotM = new Matrix(1, 0,
                                        0, 1,
                                        0, 0); // identity

                // ln/sqrt(2) is the distance, so this is the cosine of the stroke direction. It is
                // clamped against rounding before Acos, which yields 0 to 180 degrees; when p2
                // lies above p1 the angle becomes 360 minus that.
                float angle = (float)((p2.X - p1.X) / (ln / Math.Sqrt(2)));

                if (Math.Abs(angle) > 1)
                    angle = Math.Sign(angle);

                angle = (float)(Math.Acos(angle) * 180.0 / Math.PI);

                if (p2.Y < p1.Y)
                    angle = 360 - angle;

                rotM.Rotate(angle + 45);


                // The order matters. First the arc's 90-degree end moves to the origin, leaving
                // its other end up and to the right at 45 degrees. Rotating by angle+45 turns that
                // end toward p2, and the last step moves the shape to p1. For example, with
                // p1=(0,0) and p2=(10,0), ln is about 14.14 and the far end (7.07,-7.07) rotates
                // onto (10,0).
                graphicsPath.Transform(new Matrix(1, 0, 0, 1, -ln / 2, -ln));
                graphicsPath.Transform(rotM);
                graphicsPath.Transform(new Matrix(1, 0, 0, 1, p1.X, p1.Y));

                graphicsPath.CloseFigure();

                m_mainRegion.Union(graphicsPath);
            }
            // The control gets its own Region object built from the accumulated region's data.
            Region = new Region(m_mainRegion.GetRegionData());
            m_isEmpty = false;
        }


        public void ClearScreen()
        {
            // Skips rebuilding the Region when nothing has been drawn since the last clear.
            if (!m_isEmpty)
            {
                m_mainRegion.MakeEmpty();
                Region = new Region((m_mainRegion.GetRegionData()));
                m_isEmpty = true;
            }
        }

        public void UpdateFlashing(int miliseconds)
        {

            // The overlay stays hidden unless validation mode and flashing warnings are both on.
            if (!m_tunProps.m_isValidationMode || !m_tunProps.m_showFlashinglineWarnings)
            {
                Visible = false;
                return;
            }

            // The overlay stays visible until more than 1200 ms accumulate and hidden until more
            // than 200 ms accumulate; the tick that toggles it is not counted. At 100 ms ticks,
            // the 14th call hides it and the 4th call after that shows it again.
            if (Visible && m_lastFlashed > m_intervalVisible ||
                !Visible && m_lastFlashed > m_intervalHide)
            {
                Visible = !Visible;
                m_lastFlashed = 0;
            }
            else
            {
                m_lastFlashed += miliseconds;
            }
        }
    }
}
