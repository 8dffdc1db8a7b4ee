/*
 * Builds a closed four-corner polygon from a position and size by adding a rectangle to the
 * shape's path. It also copies the path points into m_points, so the polyline serialization sees
 * the corners. All public constructors lead to the four-float one, and the shape offers no edit
 * handles.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Common.GdeGfxlib
{
    [CySerializable(Version = 1)]
    [CyTypeMapper()]
    [Guid("E37D7FA4-9FF5-4636-B8E8-D59E08087B72")]
    public class CyRectangleShape : CyPolygonShape
    {
        #region Constructors
        protected CyRectangleShape(CyArchiver ar): base(ar)
        { }

        /// <summary>
        /// Define parameterless constructor to remove public visibility
        /// This class is designed to be extended, so instances should not be created directly
        /// </summary>
        private CyRectangleShape() : base(new PointF[0])
        {
        }

        /// <summary>
        /// The private constructor starts with an empty point list, so the path holds only the
        /// rectangle added here.
        /// </summary>
        public CyRectangleShape(float x, float y, float width, float height) : this()
        {
            m_gpath.AddRectangle(new RectangleF(x, y, width, height));
            // The corners are copied into m_points, so serialization and cloning read them even
            // before any change event fires.
            m_points = m_gpath.PathPoints;
            this.pvt_SetBoundsAndRefresh();
        }

        public CyRectangleShape(PointF location, float width, float height)
            : this(location.X, location.Y, width, height)
        {
        }

        public CyRectangleShape(PointF location, SizeF size)
            : this(location.X, location.Y, size.Width, size.Height)
        {
        }

        public CyRectangleShape(RectangleF rect)
            : this(rect.X, rect.Y, rect.Width, rect.Height)
        {
        }

        protected CyRectangleShape(CyRectangleShape src, ICyCloneHelper helper)
            : base(src, helper)
        {
        }

        [CyClonerV2()]
        private CyRectangleShape Cloner(ICyCloneHelper helper)
        {
            CyRectangleShape ret = new CyRectangleShape(this, helper);
            return ret;
        }
        #endregion

        #region Methods




        /// <summary>
        /// Returns an empty set, so the editor shows no handles for resizing this shape.
        /// </summary>
        public override IEnumerable<ICyEditHandle> GetEditHandles()
        {
            return new ICyEditHandle[0];
        }


        public override string UserFriendlyIdentification
        {
            // The label shows the edit bounds formatted by CyBasic.ToString with the argument 1.
            get { return string.Format("Rectangle [{0}]", CyBasic.ToString(this.EditBounds, 1)); }
        }
        #endregion
    }
}
