/*
 * A Windows Forms control that pans and zooms a picture on a grey panel in response to gesture
 * ids, and wraps the picture around the panel edges using a second copy of it. ProcessGesture is
 * the entry point. It first updates the scroll counters, and those counters recompute the pixel
 * steps. It then runs a zoom or drag animation on the picture and finally passes the gesture to an
 * embedded CyGestureMonitor. Drag offsets are reshaped by the flip and swap flags of the widget
 * chosen in the combo box. The flip checkboxes write those flags back to the widget and raise
 * PropertyChanged, and the monitor's own PropertyChanged is forwarded through the same event. Step
 * sizes depend on the panel size and ResolutionX/ResolutionY, so resizing the panel recomputes the
 * normal step and recentres the picture.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CapSense.Tuner.Preferences;

namespace CapSense.Tuner.Controls
{

    public class CyGestureViewControl : UserControl
    {
        /// <summary>
        /// Serves as the minimum picture height in m_imageMinSize; a zoom-out step that would go
        /// below it is not applied.
        /// </summary>
        private const int MIN_BORDER = 15;
        /// <summary>
        /// Number of DragImage calls per scroll gesture, and also the divisor in GetScrollOffset
        /// that spreads one gesture's step over those calls.
        /// </summary>
        private const int DRAG_ANIMATION_STEPS = 5;
        /// <summary>
        /// Each zoom gesture applies up to this many resize steps, so a full zoom-in grows the
        /// width by about 1.02^5 ≈ 1.104.
        /// </summary>
        private const int ZOOM_ANIMATION_STEPS = 5;
        /// <summary>
        /// At small widths 2% rounds to less than 2 px, so the growth is raised to this minimum;
        /// for example width 50 would round to 51 and is bumped to 52.
        /// </summary>
        private const int ZOOM_MIN_INCREMENT = 2;
        private const float ZOOM_FACTOR = 1.02f;
        /// <summary>
        /// Multiplier applied to the scroll count in SetScrollStep; the default count of 50 gives a
        /// coefficient of 1.5.
        /// </summary>
        private const float SCROLL_CNT_STEP = 0.03f;
        private const int BASE_SCROLL_STEP = 1;

        /// <summary>
        /// Size restored by ResetPicture; its height/width ratio (108/320 = 0.3375) keeps the
        /// aspect fixed during zoom.
        /// </summary>
        private static readonly Size m_imageDefaultSize = new Size(320, 108);
        private readonly CyGestureMonitor m_gestureMonitor;
        private readonly List<CyWidget> m_gestureWidgets;

        private int m_resolutionX = 100;
        private int m_resolutionY = 100;
        /// <summary>
        /// Last count received with a non-inertial scroll gesture; it scales m_scrollStep and is
        /// also the base for the inertial step.
        /// </summary>
        private int m_scrollCnt = 50;
        /// <summary>
        /// Current and peak inertial counts; their ratio (current/peak) scales the inertial step
        /// down as an inertial scroll decays.
        /// </summary>
        private int m_inertialScrollCntDecay;
        private int m_inertialScrollCntDecayMax = 5;

        private readonly double m_imageRatio;
        /// <summary>
        /// With the 0.3375 ratio the height limit of 15 binds first, so zoom-out stops at about
        /// width 43; width 42 would give a height of 14.
        /// </summary>
        private readonly Size m_imageMinSize;
        /// <summary>
        /// Total pixel travel per scroll gesture in X and Y, spread over DRAG_ANIMATION_STEPS; the
        /// initial (5,5) holds until SetScrollStep first runs.
        /// </summary>
        private Point m_scrollStep = new Point(5, 5);
        private Point m_inertialScrollStep = new Point(5, 5);

        private IContainer components;
        private Panel m_backPanel;
        private PictureBox m_picture;
        private ToolStrip m_toolStrip;
        private ToolStripButton m_tsbResetImagePos;
        private SplitContainer m_splitContainerMain;
        private SplitContainer m_splitContainerLeft;
        private PictureBox m_secondPicture;
        private GroupBox m_gpWidgetSelection;
        private CheckBox m_chbFlipXY;
        private CheckBox m_chbFlipY;
        private CheckBox m_chbFlipX;
        private ComboBox m_cbWidgets;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Null when the combo box has no selection, for example with an empty widget list; every
        /// flip path checks for this.
        /// </summary>
        private CyWidget SelectedWidget
        {
            get
            {
                return m_cbWidgets.SelectedItem as CyWidget;
            }
        }

        /// <summary>
        /// Divisor in GetStep, so a larger resolution gives a smaller pixel step; the setter
        /// refreshes only the non-inertial step.
        /// </summary>
        public int ResolutionX
        {
            get { return m_resolutionX; }

            set
            {
                m_resolutionX = value;
                SetScrollStep();
            }
        }

        public int ResolutionY
        {
            get { return m_resolutionY; }

            set
            {
                m_resolutionY = value;
                SetScrollStep();
            }
        }

        /// <summary>
        /// The setter refreshes only m_scrollStep; m_inertialScrollStep also reads ScrollCnt but is
        /// recomputed only when InertialScrollCntDecay is set.
        /// </summary>
        public int ScrollCnt
        {
            get { return m_scrollCnt; }

            set
            {
                m_scrollCnt = value;
                SetScrollStep();
            }
        }

        /// <summary>
        /// Setting this recomputes m_inertialScrollStep from ScrollCnt and the current/peak ratio.
        /// </summary>
        public int InertialScrollCntDecay
        {
            get { return m_inertialScrollCntDecay; }

            set
            {
                m_inertialScrollCntDecay = value;
                SetInertialScrollStep();
            }
        }

        public int InertialScrollCntDecayMax
        {
            // Never below 1 and never below the current decay, so the division in
            // SetInertialScrollStep cannot be by zero; for example decay 3 with stored max 5 gives
            // 5, and 0 with 0 gives 1.
            get { return Math.Max(1, Math.Max(m_inertialScrollCntDecay, m_inertialScrollCntDecayMax)); }
            set { m_inertialScrollCntDecayMax = value; }
        }

        public PictureBox Picture
        {
            get { return m_picture; }
        }

        /// <summary>
        /// Builds the layout, hides the wrap copy and the lower-left pane, places a new gesture
        /// monitor under the widget group box, forwards its PropertyChanged and centres the
        /// picture.
        /// </summary>
        private CyGestureViewControl()
        {
            m_gestureWidgets = new List<CyWidget>();
            // Aspect ratio used to derive height from width during every zoom step.
            m_imageRatio = (double)m_imageDefaultSize.Height / m_imageDefaultSize.Width;
            m_imageMinSize = new Size(23, MIN_BORDER);

            InitializeComponent();

            m_secondPicture.Visible = false;
            m_splitContainerLeft.Panel2Collapsed = true;

            m_splitContainerLeft.SetSplitterRatio(3, 4);
            // Leaves the right pane the group box width plus 30 px while keeping the left pane at
            // least a quarter wide; at width 1147 with a 321 px box this is max(286, 796) = 796.
            m_splitContainerMain.SplitterDistance = Math.Max(m_splitContainerMain.Width / 4, m_splitContainerMain.Width - m_gpWidgetSelection.Width - 30);

            m_gestureMonitor = new CyGestureMonitor();
            m_gestureMonitor.Top = m_gpWidgetSelection.Bottom;
            m_gestureMonitor.Left = m_gpWidgetSelection.Left;
            m_gestureMonitor.Width = m_gpWidgetSelection.Width;
            m_gestureMonitor.Padding = new Padding(2, 10, 2, 10);
            m_gestureMonitor.PropertyChanged += m_gestureMonitor_PropertyChanged;
            m_splitContainerMain.Panel2.Controls.Add(m_gestureMonitor);
            // Needs m_backPanel already laid out, because centring reads the panel size.
            ResetPicture();
        }

        /// <summary>
        /// Replaces the list set by the private constructor with only the widgets whose
        /// Gestures.Enabled is true, then binds it to the combo box.
        /// </summary>
        public CyGestureViewControl(CyWidgetData widgetsData)
            : this()
        {
            m_gestureWidgets = new List<CyWidget>();
            m_gestureWidgets.AddRange(widgetsData.Where(x => x.Gestures.Enabled));
            InitializeWidgetsSelectionOptions();
        }

        private void InitializeWidgetsSelectionOptions()
        {
            // Binding makes the combo box list these widgets; selection changes then sync the flip
            // checkboxes through m_cbWidgets_SelectedValueChanged.
            m_cbWidgets.DataSource = m_gestureWidgets;
        }

        /// <summary>
        /// Runs on Load, once the panel has its real size, so the picture is recentred against
        /// final dimensions.
        /// </summary>
        private void ChangeMode()
        {
            m_picture.Visible = true;
            m_tsbResetImagePos.Visible = true;
            ResetPicture();
        }

        /// <summary>
        /// Counts are updated before the image moves, so the drag animation already uses the step
        /// derived from this gesture's count.
        /// </summary>
        public void ProcessGesture(CyEGestureId gesture, byte scrollCnt)
        {
            if (IsScrollGesture(gesture))
            {
                ScrollCnt = scrollCnt;
            }
            else if (IsInertialScrollGesture(gesture))
            {
                // A count higher than the running decay starts a new inertial run and becomes the
                // peak; with counts 8, 6, 3 the peak stays 8 and the step scales by 8/8, 6/8 and
                // 3/8.
                if (scrollCnt > InertialScrollCntDecay)
                {
                    m_inertialScrollCntDecayMax = scrollCnt;
                }
                InertialScrollCntDecay = scrollCnt;
            }

            ProcessImageGesture(gesture);

            // The monitor receives every gesture, including ones that leave the picture untouched.
            m_gestureMonitor.SetImage(gesture);
        }

        /// <summary>
        /// Only the two zoom ids and the sixteen scroll ids move the picture; clicks, flicks,
        /// rotations and edge swipes fall through the switch.
        /// </summary>
        private void ProcessImageGesture(CyEGestureId gesture)
        {
            switch (gesture)
            {
                case CyEGestureId.ZoomIn:
                    {
                        AnimZoomIn(ZOOM_FACTOR);
                        break;
                    }
                case CyEGestureId.ZoomOut:
                    {
                        AnimZoomOut(ZOOM_FACTOR);
                        break;
                    }

                case CyEGestureId.InertialOneFingerScrollNorth:
                case CyEGestureId.InertialOneFingerScrollSouth:
                case CyEGestureId.InertialOneFingerScrollWest:
                case CyEGestureId.InertialOneFingerScrollEast:
                case CyEGestureId.InertialTwoFingerScrollNorth:
                case CyEGestureId.InertialTwoFingerScrollSouth:
                case CyEGestureId.InertialTwoFingerScrollWest:
                case CyEGestureId.InertialTwoFingerScrollEast:
                case CyEGestureId.OneFingerScrollNorth:
                case CyEGestureId.OneFingerScrollSouth:
                case CyEGestureId.OneFingerScrollWest:
                case CyEGestureId.OneFingerScrollEast:
                case CyEGestureId.TwoFingerScrollNorth:
                case CyEGestureId.TwoFingerScrollSouth:
                case CyEGestureId.TwoFingerScrollWest:
                case CyEGestureId.TwoFingerScrollEast:
                    {
                        ScrollImage(gesture);
                        break;
                    }
            }
        }

        /// <summary>
        /// Grows the picture around its centre for up to ZOOM_ANIMATION_STEPS steps and stops
        /// before either side would exceed twice the panel; for example 320 wide becomes
        /// round(326.4) = 326 with height round(110.03) = 110.
        /// </summary>
        private void AnimZoomIn(float zoomFactor)
        {
            for (int i = 0; i < ZOOM_ANIMATION_STEPS; i++)
            {
                int newWidth = (int)Math.Round(m_picture.Size.Width * zoomFactor);
                if (newWidth - m_picture.Size.Width < ZOOM_MIN_INCREMENT)
                {
                    newWidth = m_picture.Size.Width + ZOOM_MIN_INCREMENT;
                }

                int newHeight = (int)Math.Round(newWidth * m_imageRatio);

                if (newWidth > (m_backPanel.Width * 2) ||
                    newHeight > (m_backPanel.Height * 2))
                {
                    return;
                }

                // The centre is taken before resizing so the picture grows around the same point
                // rather than from its top-left corner.
                var newCenter = new Point(m_picture.Left + m_picture.Width / 2, m_picture.Top + m_picture.Height / 2);
                m_picture.Width = newWidth;
                m_picture.Height = newHeight;
                m_picture.Left = newCenter.X - m_picture.Width / 2;
                m_picture.Top = newCenter.Y - m_picture.Height / 2;

                // Refreshing inside the loop paints each intermediate size, which gives the
                // animation.
                m_picture.Refresh();
                // This may swap m_picture and m_secondPicture, so later iterations resize
                // whichever box is now the primary.
                CheckPictureBordersLocation();
                if (m_secondPicture.Visible)
                {
                    m_secondPicture.Refresh();
                }
            }
        }


        /// <summary>
        /// Shrinks around the centre by dividing the width by the factor, stopping once either side
        /// would fall below m_imageMinSize; for example 320 becomes round(313.7) = 314 with height
        /// 106.
        /// </summary>
        private void AnimZoomOut(float zoomFactor)
        {
            for (int i = 0; i < ZOOM_ANIMATION_STEPS; i++)
            {

                int newWidth = (int)Math.Round(m_picture.Size.Width / zoomFactor);
                int newHeight = (int)Math.Round(newWidth * m_imageRatio);

                if (newWidth < m_imageMinSize.Width ||
                    newHeight < m_imageMinSize.Height)
                {
                    return;
                }

                var newCenter = new Point(m_picture.Left + m_picture.Width / 2, m_picture.Top + m_picture.Height / 2);
                m_picture.Width = newWidth;
                m_picture.Height = newHeight;
                m_picture.Left = newCenter.X - m_picture.Width / 2;
                m_picture.Top = newCenter.Y - m_picture.Height / 2;

                m_picture.Refresh();
                CheckPictureBordersLocation();
                if (m_secondPicture.Visible)
                {
                    m_secondPicture.Refresh();
                }
            }
        }

        /// <summary>
        /// Moves the picture in DRAG_ANIMATION_STEPS small increments so one gesture appears as
        /// motion rather than a jump.
        /// </summary>
        private void ScrollImage(CyEGestureId gesture)
        {
            for (int i = 0; i < DRAG_ANIMATION_STEPS; i++)
            {
                DragImage(gesture);
            }
        }

        /// <summary>
        /// Builds one increment: picks the normal or inertial offset, keeps only the axis of the
        /// gesture, negates it for north and west because screen Y grows downward, applies the
        /// widget flips, moves the picture and handles wrap-around.
        /// </summary>
        private void DragImage(CyEGestureId gesture)
        {
            // Both offsets come from GetScrollOffset and are at least 1 per axis for non-negative
            // steps, so the sign is set by the switch below.
            Point offset = IsInertialScrollGesture(gesture) ? GetInertialScrollOffset() : GetScrollOffset();

            switch (gesture)
            {
                case CyEGestureId.OneFingerScrollNorth:
                case CyEGestureId.InertialOneFingerScrollNorth:
                case CyEGestureId.TwoFingerScrollNorth:
                case CyEGestureId.InertialTwoFingerScrollNorth:
                    {
                        offset.X = 0; // vertical movement
                        offset.Y = -offset.Y;
                        break;
                    }

                case CyEGestureId.OneFingerScrollSouth:
                case CyEGestureId.InertialOneFingerScrollSouth:
                case CyEGestureId.TwoFingerScrollSouth:
                case CyEGestureId.InertialTwoFingerScrollSouth:
                    {
                        offset.X = 0; // vertical movement
                        break;
                    }

                case CyEGestureId.OneFingerScrollEast:
                case CyEGestureId.InertialOneFingerScrollEast:
                case CyEGestureId.TwoFingerScrollEast:
                case CyEGestureId.InertialTwoFingerScrollEast:
                    {
                        offset.Y = 0; // horizontal movement
                        break;
                    }

                case CyEGestureId.OneFingerScrollWest:
                case CyEGestureId.InertialOneFingerScrollWest:
                case CyEGestureId.TwoFingerScrollWest:
                case CyEGestureId.InertialTwoFingerScrollWest:
                    {
                        offset.X = -offset.X;  // horizontal movement
                        offset.Y = 0;
                        break;
                    }

                // Reached only by non-scroll ids, which ProcessImageGesture does not route here.
                default:
                    {
                        offset.X = 0;
                        offset.Y = 0;
                        break;
                    }
            }

            // Flips are applied after the direction is set, so axis swapping and negation act on
            // the final signed movement.
            offset = FlipOffsetPoint(offset);

            m_picture.Left += offset.X;
            m_picture.Top += offset.Y;

            CheckPictureBordersLocation();
        }

        /// <summary>
        /// True only for the eight non-inertial one- and two-finger scroll directions.
        /// </summary>
        public static bool IsScrollGesture(CyEGestureId gestureId)
        {
            switch (gestureId)
            {
                case CyEGestureId.OneFingerScrollNorth:
                case CyEGestureId.OneFingerScrollSouth:
                case CyEGestureId.OneFingerScrollWest:
                case CyEGestureId.OneFingerScrollEast:
                case CyEGestureId.TwoFingerScrollNorth:
                case CyEGestureId.TwoFingerScrollSouth:
                case CyEGestureId.TwoFingerScrollWest:
                case CyEGestureId.TwoFingerScrollEast:
                    {
                        return true;
                    }

                default:
                    {
                        return false;
                    }
            }
        }

        /// <summary>
        /// True only for the eight inertial one- and two-finger scroll directions.
        /// </summary>
        public static bool IsInertialScrollGesture(CyEGestureId gestureId)
        {
            switch (gestureId)
            {
                case CyEGestureId.InertialOneFingerScrollNorth:
                case CyEGestureId.InertialOneFingerScrollSouth:
                case CyEGestureId.InertialOneFingerScrollWest:
                case CyEGestureId.InertialOneFingerScrollEast:
                case CyEGestureId.InertialTwoFingerScrollNorth:
                case CyEGestureId.InertialTwoFingerScrollSouth:
                case CyEGestureId.InertialTwoFingerScrollWest:
                case CyEGestureId.InertialTwoFingerScrollEast:
                    {
                        return true;
                    }

                default:
                    {
                        return false;
                    }
            }
        }

        /// <summary>
        /// Maps a gesture id to its text from GestureResources; NoGesture and any unlisted id give
        /// an empty string, and the two error ids use fixed English text.
        /// </summary>
        public static string GetGestureDisplayName(CyEGestureId gestureId)
        {
            switch (gestureId)
            {
                case CyEGestureId.NoGesture:
                    {
                        return string.Empty;
                    }

                case CyEGestureId.SingleClick:
                    {
                        return GestureResources.OneFingerSingleClick;
                    }

                case CyEGestureId.DoubleClick:
                    {
                        return GestureResources.OneFingerDoubleClick;
                    }

                case CyEGestureId.ClickAndDrag:
                    {
                        return GestureResources.OneFingerClickDrag;
                    }

                case CyEGestureId.TwoFingerClick:
                    {
                        return GestureResources.TwoFingerClick;
                    }

                case CyEGestureId.ZoomIn:
                    {
                        return GestureResources.TwoFingerZoomIn;
                    }

                case CyEGestureId.ZoomOut:
                    {
                        return GestureResources.TwoFingerZoomOut;
                    }

                case CyEGestureId.FlickNorth:
                    {
                        return GestureResources.OneFingerFlickUp;
                    }

                case CyEGestureId.FlickNorthEast:
                    {
                        return GestureResources.OneFingerFlickUpRight;
                    }

                case CyEGestureId.FlickEast:
                    {
                        return GestureResources.OneFingerFlickRight;
                    }

                case CyEGestureId.FlickSouthEast:
                    {
                        return GestureResources.OneFingerFlickDownRight;
                    }

                case CyEGestureId.FlickSouth:
                    {
                        return GestureResources.OneFingerFlickDown;
                    }

                case CyEGestureId.FlickSouthWest:
                    {
                        return GestureResources.OneFingerFlickDownLeft;
                    }

                case CyEGestureId.FlickWest:
                    {
                        return GestureResources.OneFingerFlickLeft;
                    }

                case CyEGestureId.FlickNorthWest:
                    {
                        return GestureResources.OneFingerFlickUpLeft;
                    }

                case CyEGestureId.TouchDown:
                    {
                        return GestureResources.OneFingerTouchDown;
                    }

                case CyEGestureId.LiftOff:
                    {
                        return GestureResources.OneFingerLiftOff;
                    }

                case CyEGestureId.RotateCW:
                    {
                        return GestureResources.OneFingerRotateCW;
                    }

                case CyEGestureId.RotateCCW:
                    {
                        return GestureResources.OneFingerRotateCCW;
                    }

                case CyEGestureId.OneFingerScrollNorth:
                    {
                        return GestureResources.OneFingerScrollUp;
                    }

                case CyEGestureId.OneFingerScrollEast:
                    {
                        return GestureResources.OneFingerScrollRight;
                    }

                case CyEGestureId.OneFingerScrollSouth:
                    {
                        return GestureResources.OneFingerScrollDown;
                    }

                case CyEGestureId.OneFingerScrollWest:
                    {
                        return GestureResources.OneFingerScrollLeft;
                    }

                case CyEGestureId.TwoFingerScrollNorth:
                    {
                        return GestureResources.TwoFingerScrollUp;
                    }

                case CyEGestureId.TwoFingerScrollEast:
                    {
                        return GestureResources.TwoFingerScrollRight;
                    }

                case CyEGestureId.TwoFingerScrollSouth:
                    {
                        return GestureResources.TwoFingerScrollDown;
                    }

                case CyEGestureId.TwoFingerScrollWest:
                    {
                        return GestureResources.TwoFingerScrollLeft;
                    }

                case CyEGestureId.InertialOneFingerScrollNorth:
                    {
                        return GestureResources.OneFingerScrollInertialUp;
                    }

                case CyEGestureId.InertialOneFingerScrollEast:
                    {
                        return GestureResources.OneFingerScrollInertialRight;
                    }

                case CyEGestureId.InertialOneFingerScrollSouth:
                    {
                        return GestureResources.OneFingerScrollInertialDown;
                    }

                case CyEGestureId.InertialOneFingerScrollWest:
                    {
                        return GestureResources.OneFingerScrollInertialLeft;
                    }

                case CyEGestureId.InertialTwoFingerScrollNorth:
                    {
                        return GestureResources.TwoFingerScrollInertialUp;
                    }

                case CyEGestureId.InertialTwoFingerScrollEast:
                    {
                        return GestureResources.TwoFingerScrollInertialRight;
                    }

                case CyEGestureId.InertialTwoFingerScrollSouth:
                    {
                        return GestureResources.TwoFingerScrollInertialDown;
                    }

                case CyEGestureId.InertialTwoFingerScrollWest:
                    {
                        return GestureResources.TwoFingerScrollInertialLeft;
                    }

                case CyEGestureId.LeftEdgeSwipe:
                    {
                        return GestureResources.OneFingerEdgeSwipeLeft;
                    }

                case CyEGestureId.RightEdgeSwipe:
                    {
                        return GestureResources.OneFingerEdgeSwipeRight;
                    }

                case CyEGestureId.TopEdgeSwipe:
                    {
                        return GestureResources.OneFingerEdgeSwipeTop;
                    }

                case CyEGestureId.BottomEdgeSwipe:
                    {
                        return GestureResources.OneFingerEdgeSwipeBottom;
                    }

                case CyEGestureId.UnrecognizedGesture:
                    {
                        return "Unrecognized Gesture";
                    }

                case CyEGestureId.NonValidParameter:
                    {
                        return "Invalid Parameter";
                    }

                default:
                    {
                        return string.Empty;
                    }
            }
        }

        /// <summary>
        /// Implements wrap-around. The "reached" flags mean the picture is partly outside the
        /// panel, and the second picture is then shown one panel size away on the opposite side so
        /// the cut-off part reappears there. The "over" flags mean the picture is entirely outside,
        /// and the two boxes then swap roles.
        /// </summary>
        private void CheckPictureBordersLocation()
        {
            bool pictureOverBorderTop = m_picture.Top > m_backPanel.Height;
            bool pictureOverBorderBottom = m_picture.Top + m_picture.Height < 0;
            bool pictureOverBorderLeft = m_picture.Left > m_backPanel.Width;
            bool pictureOverBorderRight = m_picture.Left + m_picture.Width < 0;

            // Example: with panel height 483, picture height 108 and top 400, 25 px are cut at the
            // bottom; the copy is placed at Y = -108 + 25 = -83, showing 25 px at the top.
            bool pictureReachedBorderBottom = m_picture.Top > m_backPanel.Height - m_picture.Height;
            bool pictureReachedBorderTop = m_picture.Top < 0;
            bool pictureReachedBorderRight = m_picture.Left > m_backPanel.Width - m_picture.Width;
            bool pictureReachedBorderLeft = m_picture.Left < 0;

            Point secondImageLocation = m_picture.Location;
            if (pictureReachedBorderBottom)
            {
                int distanceToBorder = m_backPanel.Height - m_picture.Height;
                int pictureOverBorder = distanceToBorder - m_picture.Top;
                secondImageLocation.Y = -m_secondPicture.Height - pictureOverBorder;
            }
            else if (pictureReachedBorderTop)
            {
                // Example: with top -30 and panel height 483, the copy goes to 453 and shows the
                // 30 px hidden above.
                secondImageLocation.Y = m_backPanel.Height + m_picture.Top;
            }

            if (pictureReachedBorderRight)
            {
                int distanceToBorder = m_backPanel.Width - m_picture.Width;
                int pictureOverBorder = distanceToBorder - m_picture.Left;
                secondImageLocation.X = -m_secondPicture.Width - pictureOverBorder;
            }
            else if (pictureReachedBorderLeft)
            {
                secondImageLocation.X = m_backPanel.Width + m_picture.Left;
            }

            if (pictureReachedBorderBottom ||
                pictureReachedBorderTop ||
                pictureReachedBorderRight ||
                pictureReachedBorderLeft)
            {
                ShowSecondPicture(secondImageLocation);
                if (pictureOverBorderTop ||
                   pictureOverBorderBottom ||
                   pictureOverBorderLeft ||
                   pictureOverBorderRight)
                {
                    // The copy, now the visible one, becomes m_picture, so zoom, drag and the
                    // Picture property all act on it from here on.
                    PictureBox tmp = m_picture;
                    m_picture = m_secondPicture;
                    m_secondPicture = tmp;
                    m_secondPicture.Visible = false;
                }
            }
            else
            {
                // Fully inside on both axes, so no wrap copy is needed.
                m_secondPicture.Visible = false;
            }
        }

        /// <summary>
        /// Copies the primary's size so both boxes render the image at the same zoom.
        /// </summary>
        private void ShowSecondPicture(Point location)
        {
            m_secondPicture.Size = m_picture.Size;
            m_secondPicture.Location = location;
            m_secondPicture.Visible = true;
        }

        private Point GetScrollOffset()
        {
            return GetScrollOffset(m_scrollStep);
        }

        private Point GetInertialScrollOffset()
        {
            return GetScrollOffset(m_inertialScrollStep);
        }

        /// <summary>
        /// Divides the total step by DRAG_ANIMATION_STEPS, rounds, and adds 1 so each increment
        /// moves at least 1 px; a step of (13,8) gives (3+1, 2+1) = (4,3) per call, or 20 and 15 px
        /// per gesture.
        /// </summary>
        private Point GetScrollOffset(Point step)
        {
            return new Point((int)Math.Round((double)step.X / DRAG_ANIMATION_STEPS) + 1, (int)Math.Round((double)step.Y / DRAG_ANIMATION_STEPS) + 1);
        }

        /// <summary>
        /// The order is negate X, negate Y, then swap; with FlippedX and FlippedXY an east offset
        /// (3,0) becomes (-3,0) and then (0,-3), which moves the picture up.
        /// </summary>
        private Point FlipOffsetPoint(Point inputPoint)
        {
            var outputPoint = new Point(inputPoint.X, inputPoint.Y);
            if (SelectedWidget != null)
            {                
                // Flip X(Y) swap
                if (SelectedWidget.FlippedX)
                {
                    outputPoint.X = -outputPoint.X;
                }

                if (SelectedWidget.FlippedY)
                {
                    outputPoint.Y = -outputPoint.Y;
                }

                if (SelectedWidget.FlippedXY)
                {
                    var tmp = outputPoint.X; outputPoint.X = outputPoint.Y; outputPoint.Y = tmp;
                }
            }
            return outputPoint;
        }

        /// <summary>
        /// Restores the default size and centres it with integer division; with an 809x483 panel
        /// the location is (244, 187). It also hides the wrap copy.
        /// </summary>
        private void ResetPicture()
        {
            m_picture.Size = m_imageDefaultSize;
            var pictureLocation = new Point((m_backPanel.Width - m_picture.Width) / 2, (m_backPanel.Height - m_picture.Height) / 2);
            m_picture.Location = pictureLocation;
            m_secondPicture.Visible = false;
        }

        /// <summary>
        /// Example: ScrollCnt 50 gives a coefficient of 1.5; on an 809x483 panel at resolution 100
        /// the step is (ceil 12.135, ceil 7.245) = (13, 8).
        /// </summary>
        private void SetScrollStep()
        {
            m_scrollStep = GetStep(ScrollCnt * SCROLL_CNT_STEP);
        }

        private void SetInertialScrollStep()
        {
            // Integer arithmetic truncates before scaling; ScrollCnt 50 with decay 6 and peak 8
            // gives 300/8 = 37, then a coefficient of 1.11.
            int cnt = ScrollCnt * InertialScrollCntDecay / InertialScrollCntDecayMax;
            m_inertialScrollStep = GetStep(cnt * SCROLL_CNT_STEP);
        }

        /// <summary>
        /// Ceiling turns any positive coefficient into at least 1 px per axis, scaled by how many
        /// panel pixels one resolution unit spans.
        /// </summary>
        private Point GetStep(double coeff)
        {
            return new Point(
                (int)Math.Ceiling(coeff * m_backPanel.Width / ResolutionX),
                (int)Math.Ceiling(coeff * m_backPanel.Height / ResolutionY));
        }

        /// <summary>
        /// Preferences are held by the embedded gesture monitor; this control only delegates.
        /// </summary>
        public CyGestureMonitorPreferences GetPreferences()
        {
            return m_gestureMonitor.GetPreferences();
        }

        public void SetPreferences(CyGestureMonitorPreferences preferences)
        {
            m_gestureMonitor.SetPreferences(preferences);
        }

        /// <summary>
        /// Setting Checked fires the CheckedChanged handlers, but they see equal values (or a null
        /// widget) and raise nothing.
        /// </summary>
        public void RefreshFlipCheckboxes()
        {
            if (SelectedWidget != null)
            {
                m_chbFlipX.Checked = SelectedWidget.FlippedX;
                m_chbFlipY.Checked = SelectedWidget.FlippedY;
                m_chbFlipXY.Checked = SelectedWidget.FlippedXY;
            }
            else
            {
                m_chbFlipX.Checked = false;
                m_chbFlipY.Checked = false;
                m_chbFlipXY.Checked = false;
            }
        }

        /// <summary>
        /// Raises the control's PropertyChanged with the given name; both the flip handlers and the
        /// forwarded monitor events use it.
        /// </summary>
        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void m_tsbResetImagePos_Click(object sender, EventArgs e)
        {
            ResetPicture();
        }

        private void CyGestureViewControl_Load(object sender, EventArgs e)
        {
            ChangeMode();
        }

        /// <summary>
        /// The step depends on the panel size, so it is recomputed and the picture recentred; the
        /// inertial step is left as it was.
        /// </summary>
        private void m_backPanel_SizeChanged(object sender, EventArgs e)
        {
            SetScrollStep();
            ResetPicture();
        }

        /// <summary>
        /// Shows each widget's Name in the combo box; a non-widget item shows as empty.
        /// </summary>
        private void m_cbWidgets_Format(object sender, ListControlConvertEventArgs e)
        {
            var widget = e.ListItem as CyWidget;
            e.Value = widget != null ? widget.Name : string.Empty;
        }

        /// <summary>
        /// The comparison stops the echo from RefreshFlipCheckboxes, so the widget is written and
        /// FlippedX reported only on a real user change.
        /// </summary>
        private void m_chbFlipX_CheckedChanged(object sender, EventArgs e)
        {
            if (SelectedWidget != null)
            {
                if (SelectedWidget.FlippedX != m_chbFlipX.Checked)
                {
                    SelectedWidget.FlippedX = m_chbFlipX.Checked;
                    NotifyPropertyChanged("FlippedX");
                }
            }
        }

        /// <summary>
        /// Same pattern as the X handler, for the widget's FlippedY and the "FlippedY"
        /// notification.
        /// </summary>
        private void m_chbFlipY_CheckedChanged(object sender, EventArgs e)
        {
            if (SelectedWidget != null)
            {
                if (SelectedWidget.FlippedY != m_chbFlipY.Checked)
                {
                    SelectedWidget.FlippedY = m_chbFlipY.Checked;
                    NotifyPropertyChanged("FlippedY");
                }
            }
        }

        /// <summary>
        /// Same pattern for FlippedXY, which swaps the axes in FlipOffsetPoint.
        /// </summary>
        private void m_chbFlipXY_CheckedChanged(object sender, EventArgs e)
        {
            if (SelectedWidget != null)
            {
                if (SelectedWidget.FlippedXY != m_chbFlipXY.Checked)
                {
                    SelectedWidget.FlippedXY = m_chbFlipXY.Checked;
                    NotifyPropertyChanged("FlippedXY");
                }
            }
        }

        /// <summary>
        /// Keeps the checkboxes showing the flags of the newly selected widget.
        /// </summary>
        private void m_cbWidgets_SelectedValueChanged(object sender, EventArgs e)
        {
            RefreshFlipCheckboxes();
        }

        /// <summary>
        /// Re-raises monitor property changes under the same names, so listeners subscribe to this
        /// control only.
        /// </summary>
        private void m_gestureMonitor_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyPropertyChanged(e.PropertyName);
        }

        /// <summary>
        /// Disposes the designer component container when it exists, before the base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: both picture boxes load the same resource image with Zoom sizing, so
        /// resizing a box scales the image and the wrap copy looks like the primary.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(CyGestureViewControl));
            this.m_backPanel = new Panel();
            this.m_secondPicture = new PictureBox();
            this.m_picture = new PictureBox();
            this.m_toolStrip = new ToolStrip();
            this.m_tsbResetImagePos = new ToolStripButton();
            this.m_splitContainerMain = new SplitContainer();
            this.m_splitContainerLeft = new SplitContainer();
            this.m_gpWidgetSelection = new GroupBox();
            this.m_chbFlipXY = new CheckBox();
            this.m_chbFlipY = new CheckBox();
            this.m_chbFlipX = new CheckBox();
            this.m_cbWidgets = new ComboBox();
            this.m_backPanel.SuspendLayout();
            ((ISupportInitialize)(this.m_secondPicture)).BeginInit();
            ((ISupportInitialize)(this.m_picture)).BeginInit();
            this.m_toolStrip.SuspendLayout();
            ((ISupportInitialize)(this.m_splitContainerMain)).BeginInit();
            this.m_splitContainerMain.Panel1.SuspendLayout();
            this.m_splitContainerMain.Panel2.SuspendLayout();
            this.m_splitContainerMain.SuspendLayout();
            ((ISupportInitialize)(this.m_splitContainerLeft)).BeginInit();
            this.m_splitContainerLeft.Panel1.SuspendLayout();
            this.m_splitContainerLeft.SuspendLayout();
            this.m_gpWidgetSelection.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_backPanel
            // 
            this.m_backPanel.BackColor = Color.LightGray;
            this.m_backPanel.Controls.Add(this.m_secondPicture);
            this.m_backPanel.Controls.Add(this.m_picture);
            this.m_backPanel.Dock = DockStyle.Fill;
            this.m_backPanel.Location = new Point(0, 25);
            this.m_backPanel.Name = "m_backPanel";
            this.m_backPanel.Size = new Size(809, 483);
            this.m_backPanel.TabIndex = 11;
            this.m_backPanel.SizeChanged += new EventHandler(this.m_backPanel_SizeChanged);
            // 
            // m_secondPicture
            // 
            this.m_secondPicture.BackColor = Color.Transparent;
            this.m_secondPicture.ErrorImage = null;
            this.m_secondPicture.Image = (Image)resources.GetObject("m_secondPicture.Image");
            this.m_secondPicture.InitialImage = null;
            this.m_secondPicture.Location = new Point(82, 209);
            this.m_secondPicture.Name = "m_secondPicture";
            this.m_secondPicture.Size = new Size(320, 108);
            this.m_secondPicture.SizeMode = PictureBoxSizeMode.Zoom;
            this.m_secondPicture.TabIndex = 6;
            this.m_secondPicture.TabStop = false;
            // 
            // m_picture
            // 
            this.m_picture.BackColor = Color.Transparent;
            this.m_picture.ErrorImage = null;
            this.m_picture.Image = (Image)resources.GetObject("m_picture.Image");
            this.m_picture.InitialImage = null;
            this.m_picture.Location = new Point(82, 13);
            this.m_picture.Name = "m_picture";
            this.m_picture.Size = new Size(320, 108);
            this.m_picture.SizeMode = PictureBoxSizeMode.Zoom;
            this.m_picture.TabIndex = 5;
            this.m_picture.TabStop = false;
            // 
            // m_toolStrip
            // 
            this.m_toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.m_toolStrip.Items.AddRange(new ToolStripItem[] { this.m_tsbResetImagePos });
            this.m_toolStrip.Location = new Point(0, 0);
            this.m_toolStrip.Name = "m_toolStrip";
            this.m_toolStrip.Size = new Size(809, 25);
            this.m_toolStrip.TabIndex = 10;
            this.m_toolStrip.TabStop = true;
            this.m_toolStrip.Text = "toolStrip1";
            // 
            // m_tsbResetImagePos
            // 
            this.m_tsbResetImagePos.Image = TunerImages.Reset;
            this.m_tsbResetImagePos.ImageTransparentColor = Color.Magenta;
            this.m_tsbResetImagePos.Name = "m_tsbResetImagePos";
            this.m_tsbResetImagePos.Size = new Size(55, 22);
            this.m_tsbResetImagePos.Text = "Reset";
            this.m_tsbResetImagePos.ToolTipText = "Reset image size and position";
            this.m_tsbResetImagePos.Click += new EventHandler(this.m_tsbResetImagePos_Click);
            // 
            // m_splitContainerMain
            // 
            this.m_splitContainerMain.Dock = DockStyle.Fill;
            this.m_splitContainerMain.FixedPanel = FixedPanel.Panel2;
            this.m_splitContainerMain.Location = new Point(0, 0);
            this.m_splitContainerMain.Name = "m_splitContainerMain";
            this.m_splitContainerMain.Panel1.Controls.Add(this.m_splitContainerLeft);
            this.m_splitContainerMain.Panel2.AutoScroll = true;
            this.m_splitContainerMain.Panel2.Controls.Add(this.m_gpWidgetSelection);
            this.m_splitContainerMain.Size = new Size(1147, 744);
            this.m_splitContainerMain.SplitterDistance = 809;
            this.m_splitContainerMain.TabIndex = 12;
            this.m_splitContainerMain.TabStop = false;
            // 
            // m_splitContainerLeft
            // 
            this.m_splitContainerLeft.Dock = DockStyle.Fill;
            this.m_splitContainerLeft.Location = new Point(0, 0);
            this.m_splitContainerLeft.Name = "m_splitContainerLeft";
            this.m_splitContainerLeft.Orientation = Orientation.Horizontal;
            this.m_splitContainerLeft.Panel1.Controls.Add(this.m_backPanel);
            this.m_splitContainerLeft.Panel1.Controls.Add(this.m_toolStrip);
            this.m_splitContainerLeft.Size = new Size(809, 744);
            this.m_splitContainerLeft.SplitterDistance = 508;
            this.m_splitContainerLeft.TabIndex = 0;
            // 
            // m_gpWidgetSelection
            // 
            this.m_gpWidgetSelection.Controls.Add(this.m_chbFlipXY);
            this.m_gpWidgetSelection.Controls.Add(this.m_chbFlipY);
            this.m_gpWidgetSelection.Controls.Add(this.m_chbFlipX);
            this.m_gpWidgetSelection.Controls.Add(this.m_cbWidgets);
            this.m_gpWidgetSelection.Location = new Point(3, 3);
            this.m_gpWidgetSelection.Name = "m_gpWidgetSelection";
            this.m_gpWidgetSelection.Size = new Size(321, 116);
            this.m_gpWidgetSelection.TabIndex = 0;
            this.m_gpWidgetSelection.TabStop = false;
            this.m_gpWidgetSelection.Text = "Widget selection";
            // 
            // m_chbFlipXY
            // 
            this.m_chbFlipXY.AutoSize = true;
            this.m_chbFlipXY.Location = new Point(11, 89);
            this.m_chbFlipXY.Name = "m_chbFlipXY";
            this.m_chbFlipXY.Size = new Size(95, 17);
            this.m_chbFlipXY.TabIndex = 3;
            this.m_chbFlipXY.Text = "Swap XY-axes";
            this.m_chbFlipXY.UseVisualStyleBackColor = true;
            this.m_chbFlipXY.CheckedChanged += new EventHandler(this.m_chbFlipXY_CheckedChanged);
            // 
            // m_chbFlipY
            // 
            this.m_chbFlipY.AutoSize = true;
            this.m_chbFlipY.Location = new Point(11, 68);
            this.m_chbFlipY.Name = "m_chbFlipY";
            this.m_chbFlipY.Size = new Size(73, 17);
            this.m_chbFlipY.TabIndex = 2;
            this.m_chbFlipY.Text = "Flip Y-axis";
            this.m_chbFlipY.UseVisualStyleBackColor = true;
            this.m_chbFlipY.CheckedChanged += new EventHandler(this.m_chbFlipY_CheckedChanged);
            // 
            // m_chbFlipX
            // 
            this.m_chbFlipX.AutoSize = true;
            this.m_chbFlipX.Location = new Point(11, 47);
            this.m_chbFlipX.Name = "m_chbFlipX";
            this.m_chbFlipX.Size = new Size(73, 17);
            this.m_chbFlipX.TabIndex = 1;
            this.m_chbFlipX.Text = "Flip X-axis";
            this.m_chbFlipX.UseVisualStyleBackColor = true;
            this.m_chbFlipX.CheckedChanged += new EventHandler(this.m_chbFlipX_CheckedChanged);
            // 
            // m_cbWidgets
            // 
            this.m_cbWidgets.DropDownStyle = ComboBoxStyle.DropDownList;
            this.m_cbWidgets.FormattingEnabled = true;
            this.m_cbWidgets.Location = new Point(11, 19);
            this.m_cbWidgets.Name = "m_cbWidgets";
            this.m_cbWidgets.Size = new Size(218, 21);
            this.m_cbWidgets.TabIndex = 0;
            this.m_cbWidgets.Format += new ListControlConvertEventHandler(this.m_cbWidgets_Format);
            this.m_cbWidgets.SelectedValueChanged += new EventHandler(this.m_cbWidgets_SelectedValueChanged);
            // 
            // CyGestureViewControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.m_splitContainerMain);
            this.Margin = new Padding(2, 3, 2, 3);
            this.Name = "CyGestureViewControl";
            this.Size = new Size(1147, 744);
            this.Load += new EventHandler(this.CyGestureViewControl_Load);
            this.m_backPanel.ResumeLayout(false);
            ((ISupportInitialize)(this.m_secondPicture)).EndInit();
            ((ISupportInitialize)(this.m_picture)).EndInit();
            this.m_toolStrip.ResumeLayout(false);
            this.m_toolStrip.PerformLayout();
            this.m_splitContainerMain.Panel1.ResumeLayout(false);
            this.m_splitContainerMain.Panel2.ResumeLayout(false);
            ((ISupportInitialize)(this.m_splitContainerMain)).EndInit();
            this.m_splitContainerMain.ResumeLayout(false);
            this.m_splitContainerLeft.Panel1.ResumeLayout(false);
            this.m_splitContainerLeft.Panel1.PerformLayout();
            ((ISupportInitialize)(this.m_splitContainerLeft)).EndInit();
            this.m_splitContainerLeft.ResumeLayout(false);
            this.m_gpWidgetSelection.ResumeLayout(false);
            this.m_gpWidgetSelection.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
