/*
 * Previews a wire as a polyline and can mark either end with a filled solder dot. The points live
 * in the list m_wirePoints. AddPoint and AppendPoints copy that list into the base Points array,
 * then recompute bounds and raise the shape-changed notification. The end flags and dot diameter
 * affect only drawing.
 */
using System;
using System.Collections.Generic;

using NorleNo.Common.Base;

using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;


namespace NorleNo.Common.GdeGfxlib
{
    [CySerializable(Version=1), CyTypeMapper]
	[Guid("85D45CF0-852E-4011-A230-3662E60A3D56")]
    public class CyWirePreviewShape : CyPolylineShape
    {
		#region Construction
		protected CyWirePreviewShape( CyArchiver ar ) : base( ar )
        {
        }

        /// <summary>
        /// The caller's list itself is stored, not a copy, so later edits through that reference
        /// show up in WirePoints.
        /// </summary>
        public CyWirePreviewShape(List<PointF> points)
            : base(points.ToArray())
        {
            m_wirePoints = points;
            m_points = m_wirePoints.ToArray();

            // Initialize variables
            m_isEndPt1Wire = m_isEndPt2Wire = false;
        }

        public CyWirePreviewShape(PointF[] points)
            : base(points)
        {
            // The list is a copy of the array, while m_points keeps the caller's array itself.
            m_wirePoints = new List<PointF>(points);
            m_points = points;

            // Initialize variables
            m_isEndPt1Wire = m_isEndPt2Wire = false;
        }

        /// <summary>
        /// Starts with no points. pvt_Draw reads the first and last point, so points have to be
        /// added before a visible shape is drawn.
        /// </summary>
        public CyWirePreviewShape()
            : base(new PointF[] { })
        {
            // Initialize variables
			m_wirePoints = new List<PointF>();
			m_isEndPt1Wire = m_isEndPt2Wire = false;
        }
        #endregion


        #region Public Methods
        public void AppendPoints(IEnumerable<PointF> points)
        {
            m_wirePoints.AddRange(points);
            Points = m_wirePoints.ToArray();

            // Bounds are recomputed only after Points is reassigned, so they cover the newly added
            // points.
            base.pvt_SetBoundsAndRefresh();
            base.pvt_OnShapeChanged();
        }

        public void RemoveFromTail(int count)
        {
            // Only the list shrinks; Points keeps the removed vertices until AddPoint or
            // AppendPoints copies the list again. A count of zero or less removes nothing, and a
            // count larger than the list makes RemoveAt throw once the list is empty.
            for (int i = 0; i < count; i++)
                m_wirePoints.RemoveAt(m_wirePoints.Count - 1);
        }

        public void AddPoint(PointF point)
        {
            m_wirePoints.Add(point);
            Points = m_wirePoints.ToArray();

            base.pvt_SetBoundsAndRefresh();
            base.pvt_OnShapeChanged();
        }
        #endregion


        #region Properties
        public List<PointF> WirePoints
        {
            // Returns the live list; edits made through it reach Points only on the next AddPoint
            // or AppendPoints.
            get { return m_wirePoints; }
            set { m_wirePoints = value; }
        }

        public bool IsEndPt1Wire
        {
            get { return m_isEndPt1Wire; }
            set { m_isEndPt1Wire = value; }
        }

        public bool IsEndPt2Wire
        {
            get { return m_isEndPt2Wire; }
            set { m_isEndPt2Wire = value; }
        }

        public float SolderDotDiameter
        {
            get { return m_solderDotDiameter; }
            set { m_solderDotDiameter = value; }
        }

        #endregion


        #region Virtual Methods (Refection Interfaces)
        public override void pvt_Draw(PaintEventArgs e, CyStyle style)
        {
            if (Visible)
                {
                    // Each dot is centred on its end: with a diameter of 3 and an end at (10, 20),
                    // the ellipse fills the 3 by 3 square whose corner is at (8.5, 18.5).
                    SizeF dotSize = new SizeF(m_solderDotDiameter, m_solderDotDiameter);
                    float solderDotRadius = m_solderDotDiameter / 2;
                    PointF end1 = Points[0];
                    PointF end2 = Points[Points.Length - 1];

                    if (m_isEndPt1Wire)
                    {
                        PointF loc = new PointF(end1.X - solderDotRadius, end1.Y - solderDotRadius);
                        RectangleF bounds = new RectangleF(loc, dotSize);
                        e.Graphics.FillEllipse(style.Outline.Brush, bounds);
                    }

                    if (m_isEndPt2Wire)
                    {
                        PointF loc = new PointF(end2.X - solderDotRadius, end2.Y - solderDotRadius);
                        RectangleF bounds = new RectangleF(loc, dotSize);
                        e.Graphics.FillEllipse(style.Outline.Brush, bounds);
                    }

                    // The polyline is drawn after the dots, so the wire line lies on top of them.
                    base.pvt_Draw(e, style);
                }
        }
        #endregion


        #region Fields
        [CyNonSerializable]
		private List<PointF> m_wirePoints;

        private bool m_isEndPt1Wire;
        private bool m_isEndPt2Wire;

        /// <summary>
        /// The default dot diameter is 3 units; it is not archived.
        /// </summary>
        [CyNonSerializable]
        private float m_solderDotDiameter = 3.0f;
        #endregion
    }
}
