/*
 * Shows an image in a panel and moves it in response to touch gestures. Zoom gestures scale it in
 * small animated steps around its centre, and scroll gestures slide it in several small steps. F1
 * and F2 scrolls wrap the image around the panel edges: a second PictureBox copy is placed at the
 * opposite edge, and the two references are swapped once the main one has fully left. F3 and F4
 * scrolls instead clamp the image so part of it stays visible. The step size comes from
 * m_dragScale, which is recomputed from the panel size and ResolutionX/ResolutionY whenever either
 * changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CapSense_CSD_P4_Tuner_v2_50
{
    public partial class CyImagePdfViewer : UserControl
    {
        /// <summary>
        /// Clamped scrolls keep at least this many pixels of the image inside each panel edge. It
        /// is also the minimum zoomed height.
        /// </summary>
        private const int MIN_BORDER = 15;
        private const byte STEP_DRAG = 5;
        private const int DRAG_ANIMATION_STEPS = 5;
        private const int ZOOM_ANIMATION_STEPS = 5;

        /// <summary>
        /// Matches the designer size of both pictures. Its ratio, 191/320 ≈ 0.597, fixes the aspect
        /// used when zooming.
        /// </summary>
        private static readonly Size m_imageDefaultSize = new Size(320, 191);

        private int m_resolutionX;
        private int m_resolutionY;

        /// <summary>
        /// Each zoom step recomputes height as width times this ratio, so rounding cannot drift the
        /// aspect from step to step.
        /// </summary>
        private readonly double m_imageRatio;
        private readonly Size m_imageMinSize;

        /// <summary>
        /// Pixels per whole scroll gesture on each axis, which GetDragOffset divides by
        /// DRAG_ANIMATION_STEPS. It starts at (5,5), giving 1 px per step, until the panel resize
        /// handler or a resolution setter recomputes it.
        /// </summary>
        private Point m_dragScale;
        private float m_zoomFactor;

        public CyImagePdfViewer()
        {
            m_resolutionX = 100;
            m_resolutionY = 100;
            m_imageRatio = (double)m_imageDefaultSize.Height / m_imageDefaultSize.Width;
            m_imageMinSize = new Size(23, MIN_BORDER);
            m_dragScale = new Point(STEP_DRAG, STEP_DRAG);
            // Each zoom step scales the width by 2%, so five steps give 1.02^5 ≈ 1.104, about 10%
            // per gesture.
            m_zoomFactor = 1.02f;
            InitializeComponent();
            // The copy becomes visible only when a wrapping scroll pushes part of the main image
            // past an edge.
            m_secondPicture.Visible = false;
        }

        public int ResolutionX
        {
            get
            {
                return m_resolutionX;
            }
            set
            {
               m_resolutionX = value;
               // Calls the resize handler directly to rescale the drag step. A resolution of 0
               // makes its integer division throw.
               m_backPanel_SizeChanged(null, null);
            }
        }

        public int ResolutionY
        {
            get
            {
                return m_resolutionY;
            }
            set
            {
                m_resolutionY = value;
                m_backPanel_SizeChanged(null, null);
            }
        }

        public PictureBox Picture
        {
            get { return m_picture; }
        }

        private void ChangeMode()
        {
            m_picture.Visible = true;
            m_tsbResetImagePos.Visible = true;
            ResetPicture();
        }

        public void ProcessGesture(CapSense_CSD_P4_v2_50.CyEGestures gesture)
        {
            ProcessImageGesture(gesture);
        }

        private void ProcessImageGesture(CapSense_CSD_P4_v2_50.CyEGestures gesture)
        {
            // Any gesture other than the two zooms and the sixteen scroll variants leaves the
            // image untouched.
            switch (gesture)
            {
                case CapSense_CSD_P4_v2_50.CyEGestures.ZoomIn:
                    AnimZoomIn(m_zoomFactor);
                    break;

                case CapSense_CSD_P4_v2_50.CyEGestures.ZoomOut:
                    AnimZoomOut(m_zoomFactor);
                    break;

                case CapSense_CSD_P4_v2_50.CyEGestures.ScrollLeft_F1:
                case CapSense_CSD_P4_v2_50.CyEGestures.ScrollLeft_F2:
                case CapSense_CSD_P4_v2_50.CyEGestures.ScrollLeft_F3:
                case CapSense_CSD_P4_v2_50.CyEGestures.ScrollLeft_F4:
                case CapSense_CSD_P4_v2_50.CyEGestures.ScrollRight_F1:
                case CapSense_CSD_P4_v2_50.CyEGestures.ScrollRight_F2:
                case CapSense_CSD_P4_v2_50.CyEGestures.ScrollRight_F3:
                case CapSense_CSD_P4_v2_50.CyEGestures.ScrollRight_F4:
                case CapSense_CSD_P4_v2_50.CyEGestures.ScrollUp_F1:
                case CapSense_CSD_P4_v2_50.CyEGestures.ScrollUp_F2:
                case CapSense_CSD_P4_v2_50.CyEGestures.ScrollUp_F3:
                case CapSense_CSD_P4_v2_50.CyEGestures.ScrollUp_F4:
                case CapSense_CSD_P4_v2_50.CyEGestures.ScrollDown_F1:
                case CapSense_CSD_P4_v2_50.CyEGestures.ScrollDown_F2:
                case CapSense_CSD_P4_v2_50.CyEGestures.ScrollDown_F3:
                case CapSense_CSD_P4_v2_50.CyEGestures.ScrollDown_F4:
                    ScrollImage(gesture);
                    break;
            }            
        }

        /// <summary>
        /// Returns 1 and stops when the next step would exceed twice the panel's width or height;
        /// steps already taken stay applied. For example, width 320 becomes 326.4, rounded to 326,
        /// and the height is 326 × 0.597 ≈ 194.6, rounded to 195.
        /// </summary>
        private int AnimZoomIn(float zoomFactor)
        {
            // The wrap copy is hidden rather than resized along with the main image.
            m_secondPicture.Visible = false;
            for (int i = 0; i < ZOOM_ANIMATION_STEPS; i++)
            {
                int newWidth = (int)Math.Round(m_picture.Size.Width * zoomFactor);
                int newHeight = (int)Math.Round(newWidth * m_imageRatio);
                if (newWidth > m_backPanel.Width * 2 || newHeight > m_backPanel.Height * 2)
                {
                    return 1;
                }

                // save previous coordinates of images central point
                Point picCenter = new Point(m_picture.Left + m_picture.Width / 2,
                                                m_picture.Top + m_picture.Height / 2);
                // change image size
                m_picture.Width = newWidth;
                // Changing the size alone would grow the box from its top-left corner, so Left and
                // Top are recomputed from the saved centre to keep the zoom anchored there.
                m_picture.Height = newHeight;
                // set new coordinates of upper left image corner
                m_picture.Left = picCenter.X - m_picture.Width / 2;
                m_picture.Top = picCenter.Y - m_picture.Height / 2;

                // Repaints immediately so each intermediate step is drawn during the loop.
                m_picture.Refresh();
            }
            return 0;
        }

        /// <summary>
        /// The mirror of AnimZoomIn, dividing by the factor instead. It returns -1 and stops once
        /// the next size would fall below 23 × 15.
        /// </summary>
        private int AnimZoomOut(float zoomFactor)
        {
            m_secondPicture.Visible = false;
            for (int i = 0; i < ZOOM_ANIMATION_STEPS; i++)
            {
                int newWidth = (int)Math.Round(m_picture.Size.Width / zoomFactor);
                int newHeight = (int)Math.Round(newWidth * m_imageRatio);
                if (newWidth < m_imageMinSize.Width || newHeight < m_imageMinSize.Height)
                {
                    return -1;
                }

                // save previous coordinates of images central point
                Point picCenter = new Point(m_picture.Left + m_picture.Width / 2,
                                                m_picture.Top + m_picture.Height / 2);
                // change image size
                m_picture.Width = newWidth;
                m_picture.Height = newHeight;
                // set new coordinates of upper left image corner
                m_picture.Left = picCenter.X - m_picture.Width / 2;
                m_picture.Top = picCenter.Y - m_picture.Height / 2;

                m_picture.Refresh();
            }
            return 0;
        }

        /// <summary>
        /// Each small move goes through DragImage, so borders are checked, and pictures possibly
        /// swapped, after every step rather than once per gesture.
        /// </summary>
        private void ScrollImage(CapSense_CSD_P4_v2_50.CyEGestures gesture)
        {
            for (int steps = 0; steps < DRAG_ANIMATION_STEPS; steps++)
            {
                DragImage(gesture);
            }            
        }


        /// <summary>
        /// Moves only the current main picture. CheckPictureBordersLocation afterwards places the
        /// copy relative to it.
        /// </summary>
        private void DragImage(CapSense_CSD_P4_v2_50.CyEGestures gesture)
        {
            Point dragOffset = GetDragOffset();
            switch (gesture)
            {
                case CapSense_CSD_P4_v2_50.CyEGestures.ScrollUp_F1:
                case CapSense_CSD_P4_v2_50.CyEGestures.ScrollUp_F2:
                case CapSense_CSD_P4_v2_50.CyEGestures.ScrollUp_F3:
                case CapSense_CSD_P4_v2_50.CyEGestures.ScrollUp_F4:
                    m_picture.Top -= dragOffset.Y;
                    break;

                case CapSense_CSD_P4_v2_50.CyEGestures.ScrollRight_F1:
                case CapSense_CSD_P4_v2_50.CyEGestures.ScrollRight_F2:
                case CapSense_CSD_P4_v2_50.CyEGestures.ScrollRight_F3:
                case CapSense_CSD_P4_v2_50.CyEGestures.ScrollRight_F4:
                    m_picture.Left += dragOffset.X;
                    break;

                case CapSense_CSD_P4_v2_50.CyEGestures.ScrollDown_F1:
                case CapSense_CSD_P4_v2_50.CyEGestures.ScrollDown_F2:
                case CapSense_CSD_P4_v2_50.CyEGestures.ScrollDown_F3:
                case CapSense_CSD_P4_v2_50.CyEGestures.ScrollDown_F4:
                    m_picture.Top += dragOffset.Y;
                    break;

                case CapSense_CSD_P4_v2_50.CyEGestures.ScrollLeft_F1:
                case CapSense_CSD_P4_v2_50.CyEGestures.ScrollLeft_F2:
                case CapSense_CSD_P4_v2_50.CyEGestures.ScrollLeft_F3:
                case CapSense_CSD_P4_v2_50.CyEGestures.ScrollLeft_F4:
                    m_picture.Left -= dragOffset.X;
                    break;
            }
            CheckPictureBordersLocation(gesture);
        }

        private void CheckPictureBordersLocation(CapSense_CSD_P4_v2_50.CyEGestures gesture)
        {
            switch(gesture)
            {
                case CapSense_CSD_P4_v2_50.CyEGestures.ScrollUp_F1:
                case CapSense_CSD_P4_v2_50.CyEGestures.ScrollUp_F2:
                case CapSense_CSD_P4_v2_50.CyEGestures.ScrollDown_F1:
                case CapSense_CSD_P4_v2_50.CyEGestures.ScrollDown_F2:
                case CapSense_CSD_P4_v2_50.CyEGestures.ScrollLeft_F1:
                case CapSense_CSD_P4_v2_50.CyEGestures.ScrollLeft_F2:
                case CapSense_CSD_P4_v2_50.CyEGestures.ScrollRight_F1:
                case CapSense_CSD_P4_v2_50.CyEGestures.ScrollRight_F2:
                    // The Into flags mean the main picture has left the panel completely past one
                    // edge. The Out flags mean it only overhangs an edge; for example,
                    // topOutClient means its bottom is below the panel's bottom. All eight flags
                    // are computed before any swap.
                    bool topIntoClient = m_picture.Top > m_backPanel.Height;
                    bool bottomIntoClient = m_picture.Top + m_picture.Height < 0;
                    bool leftIntoClient = m_picture.Left > m_backPanel.Width;
                    bool rightIntoClient = m_picture.Left + m_picture.Width < 0;
                    bool topOutClient = m_picture.Top > m_backPanel.Height - m_picture.Height;
                    bool bottomOutClient = m_picture.Top < 0;
                    bool leftOutClient = m_picture.Left > m_backPanel.Width - m_picture.Width;
                    bool rightOutClient = m_picture.Left < 0;
                    // Once the main picture is fully outside, the copy that was wrapping in
                    // becomes the main picture. The repositioning below uses this new m_picture,
                    // while the flags still describe the old one.
                    if (topIntoClient || bottomIntoClient || leftIntoClient || rightIntoClient)
                    {
                        // swap pictures
                        PictureBox tempPicture = m_picture;
                        m_picture = m_secondPicture;
                        m_secondPicture = tempPicture;
                    }
                    switch (gesture)
                    {
                        case CapSense_CSD_P4_v2_50.CyEGestures.ScrollUp_F1:
                        case CapSense_CSD_P4_v2_50.CyEGestures.ScrollUp_F2:
                        case CapSense_CSD_P4_v2_50.CyEGestures.ScrollDown_F1:
                        case CapSense_CSD_P4_v2_50.CyEGestures.ScrollDown_F2:
                            if (topOutClient)
                            {
                                // move the second image (top->bottom)
                                int maximumTop = m_backPanel.Height - m_picture.Height;
                                // Example: with panel height 500, picture height 191 and Top 350,
                                // maximumTop is 309 and offset is -41. The copy's Top becomes
                                // -150, so its bottom 41 px show at the top, matching the 41 px
                                // that hang past the bottom.
                                int offset = maximumTop - m_picture.Top;
                                m_secondPicture.Size = m_picture.Size;
                                m_secondPicture.Left = m_picture.Left;
                                m_secondPicture.Top = -m_secondPicture.Height - offset;
                                m_secondPicture.Visible = true;
                            }
                            if (bottomOutClient)
                            {
                                // move the second image (bottom->top)
                                m_secondPicture.Size = m_picture.Size;
                                m_secondPicture.Left = m_picture.Left;
                                // Example: Top -40 puts the copy at 460, so its top 40 px show at
                                // the bottom, matching the 40 px gone off the top.
                                m_secondPicture.Top = m_backPanel.Height + m_picture.Top;
                                m_secondPicture.Visible = true;
                            }
                            break;
                    }
                    switch (gesture)
                    {
                        case CapSense_CSD_P4_v2_50.CyEGestures.ScrollLeft_F1:
                        case CapSense_CSD_P4_v2_50.CyEGestures.ScrollLeft_F2:
                        case CapSense_CSD_P4_v2_50.CyEGestures.ScrollRight_F1:
                        case CapSense_CSD_P4_v2_50.CyEGestures.ScrollRight_F2:
                            if (leftOutClient)
                            {
                                // move the second image (left->right)
                                int maximumLeft = m_backPanel.Width - m_picture.Width;
                                // The same wrap on the x axis: the width overhanging the right
                                // edge reappears at the left edge.
                                int offset = maximumLeft - m_picture.Left;
                                m_secondPicture.Size = m_picture.Size;
                                m_secondPicture.Top = m_picture.Top;
                                m_secondPicture.Left = -m_secondPicture.Width - offset;
                                m_secondPicture.Visible = true;
                            }
                            if (rightOutClient)
                            {
                                // move the second image (right->left)
                                m_secondPicture.Size = m_picture.Size;
                                m_secondPicture.Top = m_picture.Top;
                                // The width overhanging the left edge reappears at the right edge.
                                m_secondPicture.Left = m_backPanel.Width + m_picture.Left;
                                m_secondPicture.Visible = true;
                            }
                            break;
                    }
                    // The copy is hidden only when the main picture lies fully inside the panel on
                    // both axes.
                    if (!topOutClient && !bottomOutClient && !leftOutClient && !rightOutClient)
                    {
                        m_secondPicture.Visible = false;
                    }
                    break;
                // F3 and F4 scrolls clamp instead of wrapping. For example, with panel width 611
                // and picture width 320, Left is held within -305..596.
                default:
                    if (m_picture.Left + m_picture.Width < MIN_BORDER)
                    {
                        m_picture.Left = MIN_BORDER - m_picture.Width;
                    }
                    if (m_picture.Left > m_backPanel.Width - MIN_BORDER)
                    {
                        m_picture.Left = m_backPanel.Width - MIN_BORDER;
                    }
                    if (m_picture.Top + m_picture.Height < MIN_BORDER)
                    {
                        m_picture.Top = MIN_BORDER - m_picture.Height;
                    }
                    if (m_picture.Top > m_backPanel.Height - MIN_BORDER)
                    {
                        m_picture.Top = m_backPanel.Height - MIN_BORDER;
                    }
                    m_secondPicture.Visible = false;
                    break;
            }
        }

        /// <summary>
        /// Uses integer division, so an m_dragScale axis below 5 gives an offset of 0 and scrolls
        /// on that axis do not move the image.
        /// </summary>
        public Point GetDragOffset()
        {
            return new Point(m_dragScale.X / DRAG_ANIMATION_STEPS, m_dragScale.Y / DRAG_ANIMATION_STEPS);
        }

        /// <summary>
        /// If the main picture is hidden, m_picture is pointed at the copy, and both fields then
        /// name the same PictureBox. The size returns to 320 × 191, and the centre is computed from
        /// the control's own Width and Height (toolbar included), then applied as a location within
        /// the panel.
        /// </summary>
        private void ResetPicture()
        {
            if (!m_picture.Visible)
            {
                m_picture = m_secondPicture;
            }
            m_picture.Size = m_imageDefaultSize;
            Point newLocation = new Point((Width - m_picture.Width) / 2,
                                           (Height - m_picture.Height) / 2);
            m_picture.Location = newLocation;
        }

        private void m_tsbResetImagePos_Click(object sender, EventArgs e)
        {
            ResetPicture();
        }

        private void CyImagePdfViewer_Load(object sender, EventArgs e)
        {
            // Load shows the main picture and the reset button, and centres the image at its
            // default size.
            ChangeMode();
        }

        private void m_backPanel_SizeChanged(object sender, EventArgs e)
        {
            // One scroll gesture moves the image by 5/ResolutionX of the panel width. For example,
            // 611 × 5 / 100 = 30, which is 6 px per step.
            m_dragScale.X = m_backPanel.Width * STEP_DRAG / ResolutionX;
            m_dragScale.Y = m_backPanel.Height * STEP_DRAG / ResolutionY;
        }
    }
}
