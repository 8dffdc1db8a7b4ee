using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using NorleNo.Common.Base;

namespace NorleNo.Common.GdeGfxlib
{
    /// <summary>
    /// A <see cref="CyRoundRectShape"/> is a <see cref="CyShape"/> which has a rounded rectangle as it's graphic.
    /// </summary>
    [CySerializable]
    [System.Runtime.InteropServices.Guid("2c32e7ae-a33d-40d9-bb52-8ae5c4e9f0f0")]
    [CyTypeMapper]
    public class CyRoundRectShape : CyShape
    {
        /// <summary>
        /// Location, size and radius describe the untransformed rectangle. Transforms accumulate in
        /// m_transform and never change these fields.
        /// </summary>
        private CyPointF m_location;
        private CySizeF m_size;
        private float m_radius;
        private CyMatrix m_transform;
        
        /// <summary>
        ///   Initializes a new instance of the <see cref = "CyRoundRectShape" /> class, for deserialization.
        /// </summary>
        /// <param name = "ar">The CyArchiver from which this <see cref = "CyRoundRectShape" /> is deserialized.</param>
        [CyCustomDeserializationConstructorV2]
        protected CyRoundRectShape(CyArchiver ar)
            : base(ar)
        {
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref = "CyRoundRectShape" /> class.
        /// </summary>
        CyRoundRectShape()
        {
            DrawRoundRect();
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref = "CyRoundRectShape" /> class.
        /// </summary>
        /// <param name="x">The x coordinate of the leftmost edge.</param>
        /// <param name="y">The y coordinate of the topmost edge.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="radius">The radius of the rounded corners</param>
        public CyRoundRectShape(float x, float y, float width, float height,float radius)
        {
            m_location = new CyPointF(x,y);
            m_size = new CySizeF(new SizeF(width, height));
            m_radius = radius;
            // Starts as the identity, so a new shape's path equals its untransformed rectangle.
            m_transform = new CyMatrix();
            DrawRoundRect();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CyRoundRectShape"/> class.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        /// <param name="radius">The radius of the rounded corners</param>
        public CyRoundRectShape(PointF location, float width, float height,float radius)
            : this(location.X,location.Y,width,height,radius)
        {
        }

        public CyRoundRectShape(PointF location, SizeF size, float radius)
            : this(location.X, location.Y, size.Width, size.Height, radius)
        {
        }

        public CyRoundRectShape(RectangleF rect, float radius)
            : this(rect.X, rect.Y, rect.Width, rect.Height, radius)
        {
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref = "CyRoundRectShape" /> class as a copy of an existing instance.
        /// </summary>
        /// <param name = "src">The source instance.</param>
        /// <param name="helper"></param>
        protected CyRoundRectShape(CyRoundRectShape src, ICyCloneHelper helper)
            : base(src, helper)
        {
            // New wrappers are created so later transforms of the copy leave the source's matrix
            // unchanged.
            m_location = new CyPointF(src.m_location.PointF);
            m_size = new CySizeF(src.m_size.SizeF);
            m_radius = src.m_radius;
            m_transform = new CyMatrix(src.m_transform);
            DrawRoundRect();
        }

        //Goes back to default shape (ignores is modification do gpath by some other way, deletes that)
        private void DrawRoundRect()
        {
            // The path is rebuilt from scratch, and any change made to the old path by other means
            // is lost. The old path is disposed because it is replaced.
            if (m_gpath != null)
            {
                m_gpath.Dispose();
            }
            m_gpath = new GraphicsPath();
            float x = m_location.X;
            float y = m_location.Y;
            float height, width, cornerRadius;
            width = m_size.SizeF.Width;
            height = m_size.SizeF.Height;
            cornerRadius = m_radius;
            // The outline is traced clockwise from the top-left corner, and each arc sits in a 2r
            // square. For x=0, y=0, w=100, h=50, r=10: the top-left arc uses square (0,0,20,20)
            // starting at 180° and sweeping 90°. The top line then runs from (10,0) to (90,0), and
            // the top-right arc uses square (80,0,20,20). This layout assumes 2r is no larger than
            // the width or height; otherwise the arcs overlap.
            m_gpath.StartFigure();

            // top left arc  
            m_gpath.AddArc(x, y, 2 * cornerRadius, 2 * cornerRadius, 180, 90);

            //add top line
            m_gpath.AddLine(x + cornerRadius, y, x + width - cornerRadius, y);

            // top right arc  
            m_gpath.AddArc(x + width - (2 * cornerRadius), y, 2 * cornerRadius, 2 * cornerRadius, 270, 90);

            //add right line
            m_gpath.AddLine(x + width, y + cornerRadius, x + width, y + height - cornerRadius);

            //bottom right arc
            m_gpath.AddArc(x + width - (2 * cornerRadius), y + height - (2 * cornerRadius), 2 * cornerRadius, 2 * cornerRadius, 0, 90);

            //add bottom line
            m_gpath.AddLine(x + width - cornerRadius, y + height, x + cornerRadius, y + height);

            // bottom left arc 
            m_gpath.AddArc(x, y + height - (2 * cornerRadius), 2 * cornerRadius, 2 * cornerRadius, 90, 90);

            //add left line
            m_gpath.AddLine(x, y + height - cornerRadius, x, y + cornerRadius);
            // Joins the end of the left line back to the start of the top-left arc.
            m_gpath.CloseFigure();

            // The full accumulated transform is applied after building in untransformed
            // coordinates. Each rebuild therefore reproduces the current geometry from the same
            // fields.
            m_gpath.Transform(m_transform.Matrix);

            // Bounds depend on m_gpath, so they are refreshed only after the path is complete.
            pvt_SetBoundsAndRefresh();
        }
        
        #region ICloneable Members

        /// <summary>
        /// Cloners the specified helper.
        /// </summary>
        /// <param name="helper">The helper.</param>
        /// <returns></returns>
        [CyClonerV2]
        private CyRoundRectShape Cloner(ICyCloneHelper helper)
        {
            CyRoundRectShape cloned = new CyRoundRectShape(this, helper);
            return cloned;
        }
        #endregion

        /// <summary>
        ///   This property is used to query the location of a graphic (where a graphic 
        ///   exists on the <see cref = "CyCanvas" />. Call Invalidate or Update 
        ///   to get it to paint immediately. (CyCanvas performs double buffering to
        ///   cut down on flicker).
        /// </summary>
        /// <value>The location.</value>
        /// <returns>
        ///   Returns the location of this graphic in the <see cref = "CyCanvas" />.
        /// </returns>
        public override PointF Location
        {
            get
            {
                return m_location.PointF; // Since we transform the path, this is the only way to keep it from changing
            }
        }        

        /// <summary>
        /// Calculates the edit bounds of a  <see cref="CyRoundRectShape"/>. They
        /// are are stored when transforming it.
        /// </summary>
        /// <returns>The edit bounds of a <see cref="CyRoundRectShape"/>.</returns>
        public override RectangleF pvt_CalcEditBounds()
        {
            // Taken from the transformed path, so these bounds reflect rotation and scaling,
            // unlike Location.
            return CalcEditBoundsFromGPath(m_gpath);
        }   

        /// <summary>
        /// Calculates the max display bounds of a <see cref="CyRoundRectShape"/>.
        /// </summary>
        /// <returns>The max display bounds of a <see cref="CyRoundRectShape"/>.
        /// </returns>
        public override RectangleF pvt_CalcDisplayBounds(CyStyle style)
        {
            return CalcMaxDisplayBoundsFromGPath(m_gpath, style);
        }

        public override IEnumerable<ICyEditHandle> GetEditHandles()
        {
            // This shape offers no edit handles.
            return new ICyEditHandle[0];
        }

        public override string UserFriendlyIdentification
        {
            get
            {
                return string.Format("Rounded Rectangle [{0}]", EditBounds.ToString(1));
            }
        }
        
        protected override void TrackTransform(Matrix m)
        {
            // Append applies the new matrix after the earlier ones. This only records it; m_gpath
            // is not touched here.
            m_transform.Matrix.Multiply(m, MatrixOrder.Append);
        }

        [CyOnDeserializationFixupV2]
        private void FixUpV2(CyInstanceDesc id, CyClassDesc cd)
        {
            // After loading, the path is rebuilt from the loaded location, size, radius and
            // transform.
            DrawRoundRect();
        }
    }
}
