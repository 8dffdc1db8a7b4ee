/*
 * Shows a ToolTip whose body is a snapshot of another control instead of text. Show records the
 * tip's screen rectangle in m_rect, keeps it inside the screen working area and calls the base
 * Show. The Popup handler then captures the associated control into m_bitmap, applies the effects
 * chosen in DrawFlags and sizes the tip to the result. The Draw handler paints that bitmap, or the
 * standard text tip when no control is associated.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace LIN_v5_0
{
    /// <summary>
    /// This class is an extension of the ToolTip class that adds the ability to display an image instead of simply text.
    /// </summary>
    public class CyControlBasedToolTip : System.Windows.Forms.ToolTip
    {
        /// <summary>
        /// Values are distinct powers of two so effects combine with bitwise OR; NORMAL, being
        /// zero, selects no effect.
        /// </summary>
        [Flags]
        public enum CyDrawingMethods
        {
            NORMAL = 0,
            TRANSPARENT_COLOR = 1,
            GRAY_SCALE = 2,
            FADE_LEFT = 4,
            FADE_RIGHT = 8,
            FADE_TOP = 16,
            FADE_BOTTOM = 32
        };

        /// <summary>
        /// Snapshot after effects: rebuilt on each popup, painted by On_Draw and released in
        /// Dispose.
        /// </summary>
        private Bitmap m_bitmap;
        private int m_fadeWidth = 60;
        private CyDrawingMethods m_drawFlags = CyDrawingMethods.NORMAL;
        private Color m_transparentColor = Color.Transparent;   
        private int m_transparentThreshold = 10; //percentage
        /// <summary>
        /// Screen rectangle of the tip, set by Show and read by GetBackImage to copy the screen
        /// area behind the tip.
        /// </summary>
        private Rectangle m_rect = new Rectangle();        

        #region Properties

        public Control AssociatedControl
        {
            get;
            set; 
        }
        
        public CyDrawingMethods DrawFlags
        {
            get { return m_drawFlags; }
            set { m_drawFlags = value; }
        }

        public int FadeWidth
        {
            get { return m_fadeWidth; }
            set { m_fadeWidth = value; }
        }

        public Color TransparentColor
        {
            get { return m_transparentColor; }
            set { m_transparentColor = value; }
        }

        public int TransparentThreshold
        {
            get { return m_transparentThreshold; }
            set { m_transparentThreshold = value; }
        }

        #endregion

        #region Constructor

        public CyControlBasedToolTip(IContainer cont)
            : base(cont)
        {
            Initialize();
        }

        public CyControlBasedToolTip()
        {
            Initialize();
        }

        private void Initialize()
        {
            // Owner drawing must be on for the Draw event, handled by On_Draw, to be raised at
            // all.
            this.OwnerDraw = true;
            DrawFlags = CyDrawingMethods.NORMAL;
            Popup += new PopupEventHandler(On_Popup);
            Draw += new DrawToolTipEventHandler(On_Draw);

            // Delays are zeroed and animation and fading are switched off, so the snapshot appears
            // without transition effects.
            AutoPopDelay = 0;
            InitialDelay = 0;
            ReshowDelay = 0;
            UseAnimation = false;
            UseFading = false;
        }

        #endregion

        #region Destructor

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_bitmap != null)
                    m_bitmap.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Control

        public void SetAssociatedControl(Control control)
        {
            AssociatedControl = control;
        }

        #endregion

        #region Event

        /// <summary>
        /// Takes a new snapshot and applies effects in a fixed order: color to transparent,
        /// grayscale, then right-edge fade. Setting e.ToolTipSize to the bitmap size makes the tip
        /// match the control; with no associated control the size computed by the base class stays.
        /// </summary>
        private void On_Popup(object sender, PopupEventArgs e)
        {
            if (AssociatedControl != null)
            {
                Bitmap backImage = null;

                if (m_bitmap != null)
                    m_bitmap.Dispose();

                m_bitmap = new Bitmap(AssociatedControl.Width, AssociatedControl.Height);
                AssociatedControl.DrawToBitmap(m_bitmap, new Rectangle(0, 0, AssociatedControl.Width, AssociatedControl.Height));
                
                /// make image with a transparent color
                if ((DrawFlags & CyDrawingMethods.TRANSPARENT_COLOR) == CyDrawingMethods.TRANSPARENT_COLOR)
                {
                    // The screen behind the tip is captured first so that transparent pixels can
                    // later be filled from it.
                    backImage = GetBackImage();
                    m_bitmap = CyImaging.FadeBitmap(m_bitmap, m_transparentColor, m_transparentThreshold);
                }

                /// gray a image
                if ((DrawFlags & CyDrawingMethods.GRAY_SCALE) == CyDrawingMethods.GRAY_SCALE)
                {
                    m_bitmap = CyImaging.GrayScaleBitmap(m_bitmap);
                }

                if ((DrawFlags & CyDrawingMethods.FADE_LEFT) == CyDrawingMethods.FADE_LEFT)
                {
                    backImage = GetBackImage();
                }

                /// make right side as a transparent color
                if ((DrawFlags & CyDrawingMethods.FADE_RIGHT) == CyDrawingMethods.FADE_RIGHT)
                {
                    backImage = GetBackImage();
                    CyImaging.FadeBitmapRightSide(ref m_bitmap, FadeWidth);
                }

                if ((DrawFlags & CyDrawingMethods.FADE_TOP) == CyDrawingMethods.FADE_TOP)
                {
                    backImage = GetBackImage();
                }

                if ((DrawFlags & CyDrawingMethods.FADE_BOTTOM) == CyDrawingMethods.FADE_BOTTOM)
                {
                    backImage = GetBackImage();
                }

                // When any flag captured a background, the processed snapshot is drawn over it, so
                // transparent or partly transparent pixels show what lies behind the tip.
                if (backImage != null)
                    m_bitmap = CyImaging.SplitBitmap(backImage, m_bitmap);

                e.ToolTipSize = m_bitmap.Size;
            }
        }

        /// <summary>
        /// Paints the snapshot at the origin without scaling; because OwnerDraw is on, the else
        /// branch must draw the standard parts itself or a plain text tip would stay blank.
        /// </summary>
        private void On_Draw(object sender, DrawToolTipEventArgs e)
        {
            if (AssociatedControl != null)
            {
                Graphics graphics = e.Graphics;
                graphics.CompositingQuality = CompositingQuality.HighQuality;
                graphics.DrawImageUnscaled(m_bitmap, 0, 0);
            }
            else
            {
                e.DrawBackground();
                e.DrawBorder();
                e.DrawText();
            }
        }

        /// <summary>
        /// Method to adjust the screen location.
        /// </summary>
        private static Point AdjustScreenLocation(Rectangle rect)
        {
            Rectangle screen = Screen.FromPoint(rect.Location).WorkingArea;

            int xPos = rect.Location.X;
            int yPos = rect.Location.Y;

            if (xPos + rect.Width >= screen.Right && yPos + rect.Height >= screen.Bottom)
            {
                xPos = Math.Max(xPos - rect.Width - 32, 0);
                yPos = Math.Max(yPos - rect.Height - 32, 0);
            }
            else
            {
                if (xPos + rect.Width >= screen.Right)
                    xPos = Math.Max(screen.Right - rect.Width - 1, 0);
                if (yPos + rect.Height >= screen.Bottom)
                    yPos = Math.Max(screen.Bottom - rect.Height - 1, 0);
            }

            return new Point(xPos, yPos);
        }

        /// <summary>
        /// Copies the screen at m_rect's location, sized like the current snapshot, into a new
        /// control-sized bitmap; Show must have set m_rect and m_bitmap must already hold the
        /// snapshot.
        /// </summary>
        private Bitmap GetBackImage()
        {
            Bitmap backImg = new Bitmap(AssociatedControl.Width, AssociatedControl.Height);
            Graphics gr = Graphics.FromImage(backImg);
            gr.CopyFromScreen(
                m_rect.Location,
                new Point(0, 0),
                m_bitmap.Size);

            return backImg;
        }

        #endregion

        /// <summary>
        /// Converts point from window's client coordinates to the screen, adjusts it to fit, then
        /// converts it back for the base call; window must be a Control.
        /// </summary>
        public void Show(IWin32Window window, Point point, int duration)
        {
            if (AssociatedControl != null)
            {
                m_rect.Size = AssociatedControl.Size;
            }

            Control parentControl = window as Control;

            // get location of associated control
            m_rect.Location = parentControl.PointToScreen(point);
            // get tool tip screen position depending on control location on computer screen
            m_rect.Location = AdjustScreenLocation(m_rect);

            // A single space is passed as text; with an associated control On_Draw paints the
            // snapshot instead.
            base.Show(" ", window, parentControl.PointToClient(m_rect.Location), duration);
        }
    }
}
