/*
 * Represents an open line through a sequence of points, stored as a GraphicsPath and mirrored in
 * m_points. Assigning Points replaces the path and refreshes bounds. Init subscribes to
 * ShapeChanged so that m_points is re-read from the path whenever that event fires. Serialization
 * stores coordinates as separate X and Y float arrays. Version 1 uses custom fields rounded to
 * whole numbers. Version 2 uses the two temporary fields, filled before writing and cleared
 * afterwards, and deserialization appends the restored points to the path.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Common.GdeGfxlib
{
    [CyTypeMapper()]
    [Guid("185E4A70-4C46-4c8a-ADB0-47F9C8DB1112")]
    [CySerializable(Version = 2)]
    public class CyPolylineShape : CyShape
    {
        /// <summary>
        /// Excluded from serialization; the coordinate arrays below or the custom fields carry the
        /// points instead.
        /// </summary>
        [CyNonSerializable]
        protected PointF[] m_points;

        /// <summary>
        /// Hold X and Y coordinates only around a version 2 write or read; they are null at all
        /// other times.
        /// </summary>
        private float[] m_serDataXs = null;
        private float[] m_serDataYs = null;

        #region Properties

        public virtual PointF[] Points
        {
            get { return m_gpath.PathPoints; }
            set
            {
                // The old path is disposed before it is replaced, so any reference obtained
                // earlier through GPath becomes unusable.
                m_gpath.Dispose();
                m_gpath = new System.Drawing.Drawing2D.GraphicsPath();
                m_gpath.AddLines(value);
                this.pvt_SetBoundsAndRefresh();

                pvt_OnShapeChanged();
            }
        }
        #endregion

        #region Constructors
        protected CyPolylineShape(CyArchiver ar)
            : base(ar)
        {
            this.Init();
        }

        /// <summary>
        /// Define parameterless constructor to remove public visibility
        /// This class is designed to be extended, so instances should not be created directly
        /// </summary>
        private CyPolylineShape()
        {
            this.Init();
        }

        public CyPolylineShape(params PointF[] pts)
        {
            // Stored before Init, so Init can build the path from these points; an empty or null
            // array leaves the path empty.
            m_points = pts;
            Init();
        }

        private void Init()
        {
            m_gpath = new System.Drawing.Drawing2D.GraphicsPath();
            if ((m_points != null) && (m_points.Length > 0))
            {
                m_gpath.AddLines(m_points);
                this.pvt_SetBoundsAndRefresh();
            }
            // Every Init call adds this handler, so m_points follows the path after each shape
            // change.
            ShapeChanged += new EventHandler(UpdateMemberVariablePoints);
        }

        private void UpdateMemberVariablePoints(object sender, EventArgs e)
        {
            // Copies the path's current points back into the field that serialization reads.
            m_points = m_gpath.PathPoints;
        }

        protected CyPolylineShape(CyPolylineShape src, ICyCloneHelper helper)
            : base(src, helper)
        {
            Init();

            // Fills the serialization fields with the source's coordinates rounded to whole
            // numbers.
            ConvertToPoints(src.m_points, out m_serDataXs, out m_serDataYs);
        }

        [CyClonerV2()]
        private CyPolylineShape Cloner(ICyCloneHelper helper)
        {
            CyPolylineShape ret = new CyPolylineShape(this, helper);
            return ret;
        }
        #endregion

        #region Methods
        public override PointF Location
        {
            get
            {
                return CyShape.CalcEditBoundsFromGPath(m_gpath).Location;
            }
        }



        public override RectangleF pvt_CalcEditBounds()
        {
            return CyShape.CalcEditBoundsFromGPath(m_gpath);
        }

        public override RectangleF pvt_CalcDisplayBounds(CyStyle style)
        {
            return CyShape.CalcMaxDisplayBoundsFromGPath(m_gpath, style);
        }

        public override IEnumerable<ICyEditHandle> GetEditHandles()
        {
            return new ICyEditHandle[0];
        }

        public void RoundPoints()
        {
            // Rebuilds the path from a copy of its current vertices through the Points setter,
            // which recomputes bounds and raises the change notification.
            PointF[] vertices = this.Points;
            PointF[] newVertices = new PointF[vertices.Length];
            for (int i = 0; i < vertices.Length; i++)
            {
                newVertices[i] = new PointF(vertices[i].X, vertices[i].Y);
            }
            this.Points = newVertices;
        }

        public override string UserFriendlyIdentification
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("Line [");
                for (int i = 0; i < Points.Length; i++)
                {
                    sb.Append(Points[i].ToString());
                    if (i != Points.Length - 1)
                        sb.Append(", ");
                }
                sb.Append("]");
                return sb.ToString();
            }
        }

        

        [CyOnBeforeSerializationV2()]
        private void BeforeSerializeV2(CyArchiver ar)
        {
            // The arrays exist only during the write; AfterSerializeV2 sets them back to null.
            ConvertToPoints(this.m_points, out m_serDataXs, out m_serDataYs);
        }

        [CyOnAfterSerializationV2()]
        private void AfterSerializeV2(CyArchiver ar)
        {
            m_serDataXs = m_serDataYs = null;
        }

        [CyOnDeserializationFixupV2()]
        private void FixUpV2(CyInstanceDesc id, CyClassDesc cd)
        {
            // The arrays are released after use, so they do not hold coordinates once loading is
            // done.
            Fixup(cd, m_serDataXs, m_serDataYs);
            m_serDataXs = m_serDataYs = null;
        }

        [CyOnBeforeSerialization()]
        private void BeforeSerialize(CyInstanceDesc id, CyClassDesc cd)
        {
            float[] xs;
            float[] ys;
            ConvertToPoints(this.m_points, out xs, out ys);
            id.SetCustomField(cd, "points_data_xs", xs);
            id.SetCustomField(cd, "points_data_ys", ys);
        }

        private void ConvertToPoints(PointF[] src, out float[] xs, out float[] ys)
        {
            xs = new float[src.Length];
            ys = new float[src.Length];
            for (int i = 0; i < xs.Length; i++)
            {
                // Rounds to whole numbers with ties to even: (3.6, −2.5) becomes (4, −2). The
                // result is stored as float.
                xs[i] = (int)Math.Round(src[i].X);
                ys[i] = (int)Math.Round(src[i].Y);
            }
        }

        [CyOnDeserializationFixup()]
        private void FixUp(CyInstanceDesc id, CyClassDesc cd)
        {
            float[] xs = (float[])id.GetCustomField(cd, "points_data_xs");
            float[] ys = (float[])id.GetCustomField(cd, "points_data_ys");
            Fixup(cd, xs, ys);
        }

        private void Fixup(CyClassDesc cd, float[] xs, float[] ys)
        {
            // Version 1 data is rounded again on load, while version 2 values are used exactly as
            // stored; both branches need the xs and ys arrays to be the same length.
            if (cd.Version < 2)
            {
                m_points = new PointF[xs.Length];
                for (int i = 0; i < xs.Length; i++)
                {
                    m_points[i] = new PointF((float)(int)Math.Round(xs[i]), (float)(int)Math.Round(ys[i]));
                }
            }
            else
            {
                m_points = new PointF[xs.Length];
                for (int i = 0; i < xs.Length; i++)
                {
                    m_points[i] = new PointF(xs[i],ys[i]);
                }
            }
            // The points are appended to whatever the path already holds rather than replacing it.
            m_gpath.AddLines(m_points);
            pvt_SetBoundsAndRefresh();
        }
        #endregion
    }
}
