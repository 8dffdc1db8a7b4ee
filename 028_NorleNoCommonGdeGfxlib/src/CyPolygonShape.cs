/*
 * Keeps a polyline shape closed by calling CloseFigure on its path after construction, after each
 * Points assignment, and after deserialization, each time followed by a bounds refresh. It can
 * also be built by merging the paths of other shapes into one closed outline. It offers no edit
 * handles.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Common.GdeGfxlib
{
    [CyTypeMapper()]
    [Guid("D4B00DC0-0B9B-49a3-B523-A6003AD696CC")]
    [CySerializable(Version=1)]
    public class CyPolygonShape : CyPolylineShape
    {
        #region Properties
        public override PointF[] Points
        {
            set
            {
                // The base setter rebuilds the path and refreshes it; the figure is then closed
                // and the bounds are computed again for the closed outline.
                base.Points = value;
                m_gpath.CloseFigure();
                pvt_SetBoundsAndRefresh();
            }
        }
        #endregion

        #region Constructors
        protected CyPolygonShape(CyArchiver ar): base(ar)
        {

        }

        /// <summary>
        /// Define parameterless constructor to remove public visibility
        /// This class is designed to be extended, so instances should not be created directly
        /// </summary>
        private CyPolygonShape() : base(new PointF[0])
        {
        }
        public CyPolygonShape(IEnumerable<CyShape> shapes)
            : base(new PointF[0])
        {
            foreach (CyShape s in shapes)
            {
                // Passing true joins each added path onto the current figure, so the shapes form
                // one connected outline rather than separate figures.
                m_gpath.AddPath(s.GPath, true);
            }
            m_gpath.CloseFigure();
            this.pvt_SetBoundsAndRefresh();
        }

        public CyPolygonShape(params PointF[] points): base(points)
        {
            m_gpath.CloseFigure();
            this.pvt_SetBoundsAndRefresh();
        }

        protected CyPolygonShape(CyPolygonShape src, ICyCloneHelper helper)
            : base(src, helper)
        {
        }

        [CyClonerV2()]
        private CyPolygonShape Cloner(ICyCloneHelper helper)
        {
            // Cloning goes through the protected copy constructor, which adds nothing beyond the
            // polyline copy.
            CyPolygonShape ret = new CyPolygonShape(this, helper);
            return ret;
        }

        #endregion

        #region Events
        #endregion

        #region Methods
        public override IEnumerable<ICyEditHandle> GetEditHandles()
        {
            return new ICyEditHandle[0];
        }

        public override string UserFriendlyIdentification
        {
            get { return string.Format("Polygon [{0}]", CyBasic.ToString(this.EditBounds, 1)); }
        }

        [CyOnDeserializationFixup()]
        [CyOnDeserializationFixupV2()]
        private void FixUp(CyInstanceDesc id, CyClassDesc cd)
        {
            // Closing and refreshing here restores the closed outline once the base fixup has
            // rebuilt the open path from the stored points.
            this.m_gpath.CloseFigure();
            pvt_SetBoundsAndRefresh();
        }
        #endregion
    }
}
