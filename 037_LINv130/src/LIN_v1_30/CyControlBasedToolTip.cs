/*
 * Shows a tooltip whose content is an image of an associated control rather than text. Show works
 * out the tip's screen position, keeps it on screen and stores the tip's rectangle in m_rect. On
 * each popup, the control is rendered into m_bitmap and the effects chosen in DrawFlags are
 * applied through CyImaging. The result may be laid over a screen capture taken at m_rect, and it
 * sets the tip's size. On_Draw then paints m_bitmap. Without an associated control, the standard
 * background, border and text are drawn instead.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace LIN_v1_30
{
    public class CyControlBasedToolTip : ToolTip
    {
        #region m_variables
        /// <summary>
        /// Bit set of CyDrawingMethods values; On_Popup tests each flag separately.
        /// </summary>
        private CyDrawingMethods m_drawFlags;
        /// <summary>
        /// Width in pixels of the alpha ramp applied to the right edge for FADE_RIGHT.
        /// </summary>
        private int m_fadeWidth = 60;
        private Color m_transparentColor = Color.Transparent;
        /// <summary>
        /// Passed to CyImaging.FadeBitmap together with m_transparentColor.
        /// </summary>
        private int m_transparentThreshold = 10;
        /// <summary>
        /// Latest rendered snapshot. It is replaced on every popup, painted by On_Draw and disposed
        /// with the tooltip.
        /// </summary>
        private Bitmap m_bitmap;
        /// <summary>
        /// Screen rectangle of the tip. Its size comes from the associated control and its location
        /// is set in Show. GetBackImage copies the screen starting at this location.
        /// </summary>
        private Rectangle m_rect = new Rectangle();
        #endregion

        #region properties
        public Control AssociatedControl { get; set; }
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

        #region enums
        /// <summary>
        /// Flags, so effects combine. For example, GRAY_SCALE | FADE_RIGHT = 2 + 8 = 10 gives a
        /// gray snapshot that fades on its right edge.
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
        }
        #endregion

        #region constructors
        public CyControlBasedToolTip(System.ComponentModel.IContainer cont)
            : base(cont)
        {
            Initialize();
        }

        public CyControlBasedToolTip()
            : base()
        {
            Initialize();
        }

        /// <summary>
        /// OwnerDraw sends painting to On_Draw, and the Popup handler sets the tip size. Zero
        /// delays with animation and fading off make the tip appear at once and stay.
        /// </summary>
        private void Initialize()
        {
            OwnerDraw = true;
            DrawFlags = CyDrawingMethods.NORMAL;
            Popup += new PopupEventHandler(On_Popup);
            Draw += new DrawToolTipEventHandler(On_Draw);

            AutoPopDelay = 0;
            InitialDelay = 0;
            ReshowDelay = 0;
            UseAnimation = false;
            UseFading = false;
        }
        #endregion

        #region dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_bitmap != null)
                {
                    m_bitmap.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region public interface
        public void SetAssociatedControl(Control control)
        {
            AssociatedControl = control;
        }
        #endregion

        #region event handlers
        /// <summary>
        /// The control is rendered at its own size. The effects are then applied in a fixed order:
        /// transparent colour, gray scale, then the fades. The transparent-colour flag and each
        /// fade flag capture the screen under the tip as backImage. If any did, the processed
        /// snapshot is drawn over that capture, so transparent or faded pixels show what was behind
        /// the tip.
        /// </summary>
        private void On_Popup(System.Object sender, PopupEventArgs e)
        {
            if (AssociatedControl != null)
            {
                Bitmap backImage = null;

                // Each popup makes a fresh bitmap, so the previous one is disposed first.
                if (m_bitmap != null)
                {
                    m_bitmap.Dispose();
                }

                m_bitmap = new Bitmap(AssociatedControl.Width, AssociatedControl.Height);
                AssociatedControl.DrawToBitmap(m_bitmap, new Rectangle(0, 0, AssociatedControl.Width, AssociatedControl.Height));

                if ((DrawFlags & CyDrawingMethods.TRANSPARENT_COLOR) == CyDrawingMethods.TRANSPARENT_COLOR)
                {
                    backImage = GetBackImage();
                    m_bitmap = CyImaging.FadeBitmap(m_bitmap, m_transparentColor, m_transparentThreshold);
                }

                if ((DrawFlags & CyDrawingMethods.GRAY_SCALE) == CyDrawingMethods.GRAY_SCALE)
                {
                    m_bitmap = CyImaging.GrayScaleBitmap(m_bitmap);
                }

                if ((DrawFlags & CyDrawingMethods.FADE_LEFT) == CyDrawingMethods.FADE_LEFT)
                {
                    backImage = GetBackImage();
                }

                if ((DrawFlags & CyDrawingMethods.FADE_RIGHT) == CyDrawingMethods.FADE_RIGHT)
                {
                    backImage = GetBackImage();
                    // The bitmap is modified in place through the ref parameter.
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

                if (backImage != null)
                {
                    // SplitBitmap draws m_bitmap onto backImage and returns backImage, so m_bitmap
                    // becomes the screen capture with the snapshot on top.
                    m_bitmap = CyImaging.SplitBitmap(backImage, m_bitmap);
                }

                // Sizing the tip to the bitmap makes the window exactly fit the image drawn in
                // On_Draw.
                e.ToolTipSize = m_bitmap.Size;
            }
        }

        private void On_Draw(Object sender, DrawToolTipEventArgs e)
        {
            if (AssociatedControl != null)
            {
                System.Drawing.Graphics g = e.Graphics;
                g.CompositingQuality = CompositingQuality.HighQuality;
                // The snapshot already has the tip's size, so it is drawn unscaled at the origin.
                g.DrawImageUnscaled(m_bitmap, 0, 0);
            }
            else
            {
                e.DrawBackground();
                e.DrawBorder();
                e.DrawText();
            }
        }
        #endregion

        #region private
        /// <summary>
        /// Keeps the tip inside the working area of the screen that holds its top-left corner. If
        /// the tip would cross both the right and bottom edges, it moves up and left by its own
        /// size plus 32, clamped at 0. Otherwise only the axis that overflows is pulled back to one
        /// pixel inside the edge. Example: right edge 1920, width 300, X 1700 with no bottom
        /// overflow gives X = 1920 - 300 - 1 = 1619.
        /// </summary>
        private static Point AdjustScreenLocation(Rectangle rect)
        {
            Rectangle screen = System.Windows.Forms.Screen.FromPoint(rect.Location).WorkingArea;
            int Xp = rect.Location.X;
            int Yp = rect.Location.Y;
            if (((Xp + rect.Width) >= screen.Right) && ((Yp + rect.Height) >= screen.Bottom))
            {
                Xp = Math.Max(Xp - rect.Width - 32, 0);
                Yp = Math.Max(Yp - rect.Height - 32, 0);
            }
            else
            {
                if ((Xp + rect.Width) >= screen.Right) Xp = Math.Max(screen.Right - rect.Width - 1, 0);
                if ((Yp + rect.Height) >= screen.Bottom) Yp = Math.Max(screen.Bottom - rect.Height - 1, 0);
            }
            return new Point(Xp, Yp);
        }

        /// <summary>
        /// Copies the screen pixels at m_rect.Location, in m_bitmap's size, into a bitmap the size
        /// of the control. This capture is the backdrop behind transparent or faded pixels, so
        /// m_bitmap must already exist.
        /// </summary>
        private Bitmap GetBackImage()
        {
            Bitmap backImage = new Bitmap(AssociatedControl.Width, AssociatedControl.Height);
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(backImage);
            g.CopyFromScreen(m_rect.Location, new Point(0, 0), m_bitmap.Size);
            return backImage;
        }
        #endregion

        #region public
        /// <summary>
        /// Converts the client point to screen coordinates, keeps it on screen, then converts back
        /// to client coordinates for the base Show. The window is used as a Control for these
        /// conversions. The text is a single space; the visible content is the snapshot.
        /// </summary>
        public void Show(IWin32Window window, Point point, int duration)
        {
            if (AssociatedControl != null)
            {
                // Without a control, m_rect keeps its previous size.
                m_rect.Size = AssociatedControl.Size;
            }
            Control control = window as Control;
            m_rect.Location = control.PointToScreen(point);
            m_rect.Location = AdjustScreenLocation(m_rect);
            this.Show(" ", window, control.PointToClient(m_rect.Location), duration);
        }
        #endregion
    }
}
