using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Security.Cryptography;
using System.Windows.Forms;
using NorleNo.Common.Base;

namespace NorleNo.Common.GdeGfxlib
{
    /// <summary>
    /// A subclass of <see cref="CyShape"/> which stores and display its contents from a bitmap.
    /// </summary>
    [CyTypeMapper]
    [System.Runtime.InteropServices.Guid("D6346CAA-8972-4673-BE84-C18A32C7C943")]
    [CySerializable(Version=1)]
    public class CyBitmapShape : CyShape
    {
        /// <summary>
        /// m_rect is the untransformed rectangle the image is drawn into. All transforms accumulate
        /// in m_transform.
        /// </summary>
        private CyBitmap m_bitmap;
        private CyMatrix m_transform;
        /// <summary>
        /// Stores the rectangle in which the image is drawn.
        /// </summary>
        private CyRectangleF m_rect;

        // Used to uniquely identify the image file.
        /// <summary>
        /// Computes the MD5 checksum for the image contained in this canvas object.
        /// </summary>
        /// <returns></returns>
        protected string ComputeImageChecksum()
        {
            // Delegates to the bitmap, so the checksum depends on the image content only, not on
            // placement or transform.
            return m_bitmap.ComputeMd5Checksum();
        }

        private RectangleF Rectangle { get { return m_rect.RectangleF; } set { m_rect.RectangleF = value; } }
        private Matrix Transform { get { return m_transform.Matrix; } }

        /// <summary>
        ///   Helps the user to (visually) identify the component if used.
        /// </summary>
        /// <value>The user friendly identification.</value>
        public override string UserFriendlyIdentification
        {
            get
            {
                return String.Format("Image [{0}]", EditBounds.ToString(1));
            }
        }

        /// <summary>
        ///   This property is used to query the location of a graphic (where a graphic 
        ///   exists on the CyCanvas.) Call <see cref="CyShape.Invalidate()" /> or <see cref="CyShape.Update()" /> to get it to paint 
        ///   immediately. (CyCanvas performs double buffering to cut down on flicker).
        /// </summary>
        /// <value>The location.</value>
        /// <returns>
        ///   Returns the location of this graphic in the CyCanvas.
        /// </returns>
        public override PointF Location
        {
            get
            {
                    // The location is that of the rectangle after the accumulated transform, not
                    // of m_rect itself.
                    return CyGfxMethods.ApplyTransform(Transform, Rectangle).Location;
            }
        }

        /// <summary>
        /// This method is called by <see cref="CyShape.PerformUpdate()" />
        /// in order to calculate the edit bounds of the active shape.
        /// </summary>
        /// <returns>The edit bounds of the active shape.</returns>
        public override RectangleF pvt_CalcEditBounds()
        {
            return m_gpath.GetBounds();
        }


        /// <summary>
        /// This method is called by <see cref="CyShape.PerformUpdate()" />
        /// in order to calculate the display bounds.
        /// </summary>
        /// <returns>The max display bounds of the active shape.
        /// </returns>
        public override RectangleF pvt_CalcDisplayBounds(CyStyle style)
        {
            //check if style is null
            if (style != null && style.Outline != null) 
                return m_gpath.GetBounds(CyGfxMethods.IdentityMatrix,style.Outline);
            else
                return m_gpath.GetBounds(CyGfxMethods.IdentityMatrix, CyGfxMethods.DefaultStyle.Outline);//'empty' style
        }

        public override bool IsHitting(PointF pt_world)
        {
            // Uses the bounds rectangle, so any point in the box hits. This includes transparent
            // pixels and the empty corners around a rotated image.
            return MaxHitTestBounds.Contains(pt_world);
        }

        protected override void TrackTransform(Matrix m)
        {
            // Append applies the new matrix after the earlier ones.
            Transform.Multiply(m, MatrixOrder.Append);
        }

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="CyBitmapShape"/> class.
        /// </summary>
        /// <param name="ar">The ar is the <see cref="CyArchiver"/> object that contains unarchived persisted data.</param>
        [CyCustomDeserializationConstructorV2]
        protected CyBitmapShape(CyArchiver ar)
            : base(ar)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CyBitmapShape"/> class.
        /// </summary>
        /// <param name="imagefile">The imagefile.</param>
        /// <param name="loc">The loc.</param>
        public CyBitmapShape(Image imagefile, PointF loc) : this(imagefile, new RectangleF(loc.X, loc.Y, imagefile.Width, imagefile.Height))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CyBitmapShape"/> class.
        /// </summary>
        /// <param name="imagefile">The imagefile.</param>
        /// <param name="bounds">The bounds.</param>
        public CyBitmapShape(Image imagefile, RectangleF bounds)
        {
            // The shape owns the CyBitmap and disposes it in Dispose(true).
            m_bitmap = new CyBitmap(imagefile);
            m_transform = new CyMatrix();
            m_rect = new CyRectangleF(bounds);

            m_gpath = new GraphicsPath();
            // The transform is still the identity here, so the untransformed rectangle is also the
            // current outline.
            m_gpath.AddRectangle(Rectangle);
            pvt_SetBoundsAndRefresh();
        }
        #endregion

        #region Cloning and Setting Member Values
        /// <summary>
        /// Initializes a new instance of the <see cref="CyBitmapShape"/> class as a copy of an existing instance.
        /// </summary>
        /// <param name="src">The source instance.</param>
        /// <param name="helper"></param>
        protected CyBitmapShape(CyBitmapShape src, ICyCloneHelper helper)
            : base(src, helper)
        {
            // Taken from the helper rather than copied directly, so the clone operation decides
            // which bitmap instance the copy uses.
            m_bitmap = (CyBitmap)helper.GetClonedItem(src.m_bitmap);
            m_transform = new CyMatrix(src.m_transform);
            m_rect = src.m_rect;
        }

        /// <summary>
        /// Cloners the specified helper.
        /// </summary>
        /// <param name="helper">The helper.</param>
        /// <returns></returns>
        [CyClonerV2]
        private CyBitmapShape Cloner(ICyCloneHelper helper)
        {
            CyBitmapShape cloned = new CyBitmapShape(this, helper);
            return cloned;
        }
        #endregion

        #region Draw Handlers
        public override void  pvt_Draw(PaintEventArgs e, CyStyle style)
        {
            // A hidden shape draws nothing. The style is not used: the image is drawn without
            // outline or fill.
            if (Visible == false) return;

            // Save and Restore keep the shape's transform from affecting whatever is drawn next.
            // Graphics.Transform returns a copy, so the product must be assigned back. Multiply
            // prepends by default, so the shape transform is applied before the canvas transform.
            GraphicsState state = e.Graphics.Save();
            Matrix transform = e.Graphics.Transform;
            transform.Multiply(Transform);
            e.Graphics.Transform = transform;

            e.Graphics.DrawImage(m_bitmap.Bitmap, Rectangle);
            e.Graphics.Restore(state);
        }
        #endregion

        [CyOnDeserializationFixupV2]
        [CyOnDeserializationFixup]
        void DeserializationFixup(CyInstanceDesc inst,CyClassDesc oldCD)
        {
            // Runs for both v1 and v2 loads. Rebuilds the path from the loaded rectangle and
            // applies the loaded transform, which the constructor does not need because its
            // transform is the identity.
            m_gpath = new GraphicsPath();
            m_gpath.AddRectangle(Rectangle);
            m_gpath.Transform(Transform);
            pvt_SetBoundsAndRefresh();
        }

        #region IDisposable Members

        protected override void Dispose(bool wasUser)
        {
            // The bitmap is released only on an explicit Dispose; the base class is disposed last.
            if(wasUser && m_bitmap != null) m_bitmap.Dispose();
            base.Dispose(wasUser);
        }
        #endregion

        
    }
}
