// Written from its callers (008's CyGdeBezierCurveShape): a quadratic Bezier curve from a start
// point through the pull of a middle (control) point to an end point.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Common.GdeGfxlib
{
    [Guid("B5E1C0A4-2F3D-4E7B-8C61-3A9D0F4B7C22")]
    [CySerializable(Version = 1)]
    [CyTypeMapper]
    public class CyBezierCurveShape : CyShape
    {
        private CyPointF m_start;
        private CyPointF m_middle;
        private CyPointF m_end;
        private bool m_gridded;

        protected CyBezierCurveShape(CyArchiver ar) : base(ar)
        {
            m_gpath = new GraphicsPath();
        }

        public CyBezierCurveShape(PointF startPt, PointF point1, PointF endPt, bool gridded)
        {
            m_gpath = new GraphicsPath();
            m_start = new CyPointF(startPt);
            m_middle = new CyPointF(point1);
            m_end = new CyPointF(endPt);
            m_gridded = gridded;
            BuildCurvePath();
            pvt_SetBoundsAndRefresh();
        }

        protected CyBezierCurveShape(CyBezierCurveShape src, ICyCloneHelper helper) : base(src, helper)
        {
            m_start = src.m_start;
            m_middle = src.m_middle;
            m_end = src.m_end;
            m_gridded = src.m_gridded;
        }

        [CyClonerV2]
        private CyBezierCurveShape Cloner(ICyCloneHelper helper)
        {
            return new CyBezierCurveShape(this, helper);
        }

        public PointF StartPoint { get { return m_start.PointF; } }
        public PointF MiddlePoint { get { return m_middle.PointF; } }
        public PointF EndPoint { get { return m_end.PointF; } }

        /// <summary>Whether the points were placed on the grid.</summary>
        public bool Gridded { get { return m_gridded; } }

        public override string UserFriendlyIdentification
        {
            get { return String.Format("Bezier Curve [{0}]", CyBasic.ToString(EditBounds, 1)); }
        }

        /// <summary>The quadratic curve as the cubic one GDI+ draws: each control point lies two
        /// thirds of the way from an end point to the middle point.</summary>
        private void BuildCurvePath()
        {
            PointF s = StartPoint, m = MiddlePoint, e = EndPoint;
            PointF c1 = new PointF(s.X + 2f / 3f * (m.X - s.X), s.Y + 2f / 3f * (m.Y - s.Y));
            PointF c2 = new PointF(e.X + 2f / 3f * (m.X - e.X), e.Y + 2f / 3f * (m.Y - e.Y));
            m_gpath.Reset();
            m_gpath.AddBezier(s, c1, c2, e);
        }

        protected override void TrackTransform(Matrix m)
        {
            PointF[] pts = { StartPoint, MiddlePoint, EndPoint };
            m.TransformPoints(pts);
            m_start = new CyPointF(pts[0]);
            m_middle = new CyPointF(pts[1]);
            m_end = new CyPointF(pts[2]);
        }

        [CyOnDeserializationFixupV2]
        [CyOnDeserializationFixup]
        private void FixUp(CyInstanceDesc id, CyClassDesc cd)
        {
            BuildCurvePath();
            pvt_SetBoundsAndRefresh();
        }
    }
}
