// Written from its callers (008's CyGdeArcShape): an arc of an ellipse, drawn as a pie when it is
// filled. Like CyEllipseShape, the ellipse's box lives in its own space and a transform places it.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Common.GdeGfxlib
{
    [Guid("0E0F86C2-7B8A-4C11-9A55-0B3C7A3D2E11")]
    [CySerializable(Version = 1)]
    [CyTypeMapper]
    public class CyArcShape : CyShape
    {
        /// <summary>
        /// The ellipse's box always sits at the origin of the shape's own space and keeps only its
        /// size; the position lives in m_transform.
        /// </summary>
        private CyRectangleF m_box;
        private CyMatrix m_transform;
        private float m_startAngle;
        private float m_sweepAngle;

        /// <summary>
        /// This constructor only creates an empty path; the fields come from the archive, and FixUp
        /// builds the outline.
        /// </summary>
        protected CyArcShape(CyArchiver ar) : base(ar)
        {
            m_gpath = new GraphicsPath();
        }

        public CyArcShape(RectangleF ellipseBounds, float startAngle, float sweepAngle)
        {
            m_gpath = new GraphicsPath();
            // For example, bounds (10, 20, 40, 30) give a move by (10, 20) and a box of (0, 0, 40,
            // 30).
            m_transform = new CyMatrix(GetMatrixMoveBy(ellipseBounds.X, ellipseBounds.Y));
            m_box.RectangleF = new RectangleF(0, 0, ellipseBounds.Width, ellipseBounds.Height);
            m_startAngle = startAngle;
            m_sweepAngle = sweepAngle;
            BuildArcPath();
            pvt_SetBoundsAndRefresh();
        }

        /// <summary>
        /// For example, a center of (50, 50) with width 40 and height 20 gives bounds (30, 40, 40,
        /// 20).
        /// </summary>
        public CyArcShape(PointF center, float width, float height, float startAngle, float sweepAngle)
            : this(new RectangleF(center.X - width / 2, center.Y - height / 2, width, height), startAngle, sweepAngle)
        {
        }

        protected CyArcShape(CyArcShape src, ICyCloneHelper helper) : base(src, helper)
        {
            m_box = src.m_box;
            // The transform is copied into a new matrix, so transforming the clone does not move
            // the source.
            m_transform = new CyMatrix(src.m_transform);
            m_startAngle = src.m_startAngle;
            m_sweepAngle = src.m_sweepAngle;
        }

        [CyClonerV2]
        private CyArcShape Cloner(ICyCloneHelper helper)
        {
            return new CyArcShape(this, helper);
        }

        /// <summary>Degrees clockwise from the x-axis where the arc starts.</summary>
        public float StartAngle
        {
            get { return m_startAngle; }
            set { CommitEditArc(value, m_sweepAngle); }
        }

        /// <summary>Degrees from the start to the end of the arc.</summary>
        public float SweepAngle
        {
            get { return m_sweepAngle; }
            set { CommitEditArc(m_startAngle, value); }
        }

        /// <summary>Sets both angles and rebuilds the outline.</summary>
        protected virtual void CommitEditArc(float startAngle, float sweepAngle)
        {
            // The path and the bounds are rebuilt before the change event fires, so listeners see
            // the new outline.
            m_startAngle = startAngle;
            m_sweepAngle = sweepAngle;
            BuildArcPath();
            pvt_SetBoundsAndRefresh();
            pvt_OnShapeChanged(EventArgs.Empty);
        }

        public override PointF Location
        {
            // The translation part of the transform is where the box's corner lands.
            get { return new PointF(m_transform.Matrix.OffsetX, m_transform.Matrix.OffsetY); }
        }

        public override string UserFriendlyIdentification
        {
            get { return String.Format("Arc [{0}]", CyBasic.ToString(EditBounds, 1)); }
        }

        private void BuildArcPath()
        {
            m_gpath.Reset();
            RectangleF box = m_box.RectangleF;
            // A box with no width or no height leaves the path empty.
            if (box.Width > 0 && box.Height > 0)
            {
                m_gpath.AddArc(box, m_startAngle, m_sweepAngle);
            }
            // The arc is built in the box's own space and then mapped through the accumulated
            // transform.
            m_gpath.Transform(m_transform.Matrix);
        }

        protected override void TrackTransform(Matrix m)
        {
            // Each editing transform is appended, so it applies after the earlier placement and
            // later rebuilds include it.
            m_transform.Matrix.Multiply(m, MatrixOrder.Append);
        }

        [CyOnDeserializationFixupV2]
        [CyOnDeserializationFixup]
        private void FixUp(CyInstanceDesc id, CyClassDesc cd)
        {
            // After a load the outline is rebuilt from the archived box, angles and transform.
            BuildArcPath();
            pvt_SetBoundsAndRefresh();
        }
    }
}
