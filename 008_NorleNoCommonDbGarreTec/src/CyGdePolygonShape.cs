using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Xml;

using ActiproSoftware.UIStudio.Bar;

using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec.EditorSupport;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Framework;
using System;

namespace NorleNo.Common.Db.GarreTec
{
    ///<summary>
    ///This class stores a polygon from the Graphics Drawing Editor (GDE) component of the
    ///chip editor/pin cloud sketch editor. One of these objects is created when a users
    ///clicks on the Shapes Toolbar on the pin cloud sketch editor window and drags 
    ///the mouse to draw a polygon.
    ///</summary>
    [Guid("25D27775-0B42-4df6-A963-FB13FC466DDD")]
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    public class CyGdePolygonShape : CyPolygonShape, ICyGdeFormatShape, ICyGdeShape, ICyPropEdit
    {
        #region Constructors
        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        /// <param name="ar"></param>
        protected CyGdePolygonShape(CyArchiver ar) : base(ar) {}

        /// <summary>
        /// User constructor.
        /// </summary>
        /// <param name="points"></param>
        public CyGdePolygonShape(params PointF[] points)
            : base(points)
        {
            // The user constructor starts with no source shapes and an identity transform; an
            // empty m_shapes makes CreatePolygon return without touching the path.
            m_shapes = new CyVector<CyShape>();
            m_transform = new CyMatrix();
        }

        /// <summary>
        /// A polygon with no points, for callers that fill it later with CreatePolygonFrom.
        /// </summary>
        public CyGdePolygonShape() : this(new PointF[0]) { }

        /// <summary>
        /// Construct a polygon by cloning an existing polygon.  It is expected that the
        /// cloner that calls this constructor already has the ids of the objects that
        /// the clone points to in the clone dictionary.
        /// </summary>
        /// <param name="src">The polygon to clone from</param>
        /// <param name="helper">The clone dictionary</param>
        protected CyGdePolygonShape(CyGdePolygonShape src, ICyCloneHelper helper) :
            base(src, helper)
        {
            // Source shapes are mapped through the clone helper rather than copied, so the cloner
            // must already have registered them; otherwise the clone could point at the source's
            // shapes.
            m_shapes = new CyVector<CyShape>(src.m_shapes.Count);
            foreach (CyShape shape in src.m_shapes)
            {
                m_shapes.Add((CyShape)helper.GetClonedItem(shape));
            }
            // The transform is copied, so later moves of the clone do not change the source's
            // matrix.
            m_transform = new CyMatrix(src.m_transform);
        }

        #region Clone Methods
        ///<summary>
        ///A private clone method that is called by the CySerializer when cloning a polygon.
        ///</summary>
        [CyClonerV2]
        private CyGdePolygonShape Cloner(ICyCloneHelper helper)
        {
            CyGdePolygonShape cgps = new CyGdePolygonShape(this, helper);
            return cgps;
        }
        #endregion
        #endregion

        /// <summary>
        /// Dispose of any objects owned by this shape.
        /// </summary>
        protected override void Dispose(bool wasUser)
        {
            base.Dispose(wasUser);
        }

        
        /// <summary>
        /// The matrix is applied to m_gpath after deserialization, so it must keep collecting every
        /// move, flip, rotate and scale.
        /// </summary>
        protected Matrix Transform
        {
            get { return m_transform.Matrix; }
            set { m_transform.Matrix = value; }
        }

        /// <summary>
        /// Each single operation appends its matrix before the base class changes the geometry.
        /// Append keeps the operations in the order they were made, so the composed matrix replays
        /// them in sequence.
        /// </summary>
        public override void pvt_SingleFlipHorizontalAt(PointF pt)
        {
            Matrix flipH = CyShape.GetMatrixFlipHorizontalAt(pt);
            Transform.Multiply(flipH, MatrixOrder.Append);
            base.pvt_SingleFlipHorizontalAt(pt);
        }

        public override void pvt_SingleFlipVerticalAt(PointF pt)
        {
            Matrix flipV = CyShape.GetMatrixFlipVerticalAt(pt);
            Transform.Multiply(flipV, MatrixOrder.Append);
            base.pvt_SingleFlipVerticalAt(pt);
        }

        public override void pvt_SingleMoveBy(float deltaX, float deltaY)
        {
            Matrix translate = CyShape.GetMatrixMoveBy(deltaX, deltaY);
            Transform.Multiply(translate, MatrixOrder.Append);
            base.pvt_SingleMoveBy(deltaX, deltaY);
        }

        public override void pvt_SingleRotateAt(float degrees, PointF center)
        {
            Matrix rotate = CyShape.GetMatrixRotateAt(degrees, center);
            Transform.Multiply(rotate, MatrixOrder.Append);
            base.pvt_SingleRotateAt(degrees, center);
        }

        public override void pvt_SingleScaleAt(float scaleX, float scaleY, PointF center)
        {
            Matrix scale = CyShape.GetMatrixScaleAt(scaleX, scaleY, center);
            Transform.Multiply(scale, MatrixOrder.Append);
            base.pvt_SingleScaleAt(scaleX, scaleY, center);
        }
        #region Description File API

        /// <summary>
        /// See <see cref="CyShape.WriteDescription"/>
        /// </summary>
        public void WriteDescription(XmlWriter writer)
        {
            CyDescriptionFileWriter.WriteDescription(writer, this, "ClosedShape", 
                () =>
                {
                    foreach (PointF p in Points)
                    {
                        CyDescriptionFileWriter.WritePointElement(writer, "Point", p);
                    }
                });
        }

        #endregion

        /// <summary>
        /// The given shapes are cloned before ordering, because ordering reverses some paths in
        /// place and must not change the caller's shapes.
        /// </summary>
        public void CreatePolygonFrom(IEnumerable<CyShape> shapes)
        {
            m_shapes.Clear();
            foreach (CyShape s in shapes)
            {
                CyShape cloned = (CyShape)s.Clone();
                m_shapes.Add(cloned);
            }
            CreatePolygon();
        }

        //NOTE: The connecting methods called here are recursive. We work only on a copy of our
        //  member vector as to prevent any unexpected changes to that member.
        private void CreatePolygon()
        {
            //NOTE: Make a copy, we don't want to accidentally change our member variable.
            CyVector<CyShape> copy = new CyVector<CyShape>(m_shapes);
            // Nothing to connect; the existing path and bounds stay as they are.
            if (copy.Count == 0)
            {
                return;
            }
            //NOTE: We start by clearing out the current polygon points
            m_gpath.Reset();

            CyVector<CyShape> ordered = new CyVector<CyShape>();
            // The first shape is the seed. Its first point grows the chain backward; the list is
            // then reversed and its last point grows the chain forward.
            ordered.Add(m_shapes[0]);
            copy.Remove(m_shapes[0]);
            ConnectFirstPoint(ordered[0], copy, ref ordered);
            // After reversal the seed chain runs from its far end, so ordered[0] is that far end
            // and ConnectLastPoint continues from it.
            ordered.Reverse();
            ConnectLastPoint(ordered[0], copy, ref ordered);

            // Shapes whose endpoints touched no chain end are reported and left out of the
            // polygon.
            if (copy.Count > 0)
            {
                sdb.NotAllShapesAddedToClosedShape(CyApp.CurrentMsgMgr);
            }

            foreach (CyShape shape in ordered)
            {
                // Each path is added with connect set to true, so consecutive shapes are joined by
                // a line segment even when their endpoints only snap together.
                m_gpath.AddPath(shape.GPath, true);
            }
            // CloseFigure draws the final segment back to the start, so the outline is always
            // closed, even when the chain itself does not meet.
            m_gpath.CloseFigure();
            pvt_SetBoundsAndRefresh();
            pvt_OnShapeChanged();
        }

        /// <summary>
        /// Endpoints count as joined when both snap to the same point of a 6.0 grid; points 2 and 4
        /// both snap to 6, for example, and so join. Each match removes the shape and then breaks
        /// out of the loop at once, so the collection is not enumerated again after it changes.
        /// </summary>
        private static void ConnectFirstPoint(CyShape shape, ICollection<CyShape> unconnectedShapes, ref CyVector<CyShape> orderedShapes)
        {
            PointF comparePoint = shape.GPath.PathPoints[0];
            foreach (CyShape s in unconnectedShapes)
            {
                if (shape != s)
                {
                    if (CyGfxMethods.GetNearestGridPoint(6.0f, comparePoint) == CyGfxMethods.GetNearestGridPoint(6.0f, s.GPath.PathData.Points[0]))
                    {
                        unconnectedShapes.Remove(s);
                        // A shape matched by its first point is reversed so that the chain keeps
                        // running end to start consistently while it grows backward.
                        s.GPath.Reverse();
                        orderedShapes.Add(s);
                        ConnectFirstPoint(s, unconnectedShapes, ref orderedShapes);
                        break;
                    }
                    if (CyGfxMethods.GetNearestGridPoint(6.0f, comparePoint) == CyGfxMethods.GetNearestGridPoint(6.0f, s.GPath.GetLastPoint()))
                    {
                        unconnectedShapes.Remove(s);
                        orderedShapes.Add(s);
                        ConnectFirstPoint(s, unconnectedShapes, ref orderedShapes);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// This mirrors ConnectFirstPoint for the chain's tail: a shape matched by its last point
        /// is reversed so that it starts at the joining point. Recursion depth grows with the
        /// number of shapes.
        /// </summary>
        private static void ConnectLastPoint(CyShape shape, ICollection<CyShape> unconnectedShapes, ref CyVector<CyShape> orderedShapes)
        {
            PointF comparePoint = shape.GPath.GetLastPoint();
            foreach (CyShape s in unconnectedShapes)
            {
                if (shape != s)
                {
                    if (CyGfxMethods.GetNearestGridPoint(6.0f, comparePoint) == CyGfxMethods.GetNearestGridPoint(6.0f, s.GPath.PathData.Points[0]))
                    {
                        unconnectedShapes.Remove(s);
                        orderedShapes.Add(s);
                        ConnectLastPoint(s, unconnectedShapes, ref orderedShapes);
                        break;
                    }
                    if (CyGfxMethods.GetNearestGridPoint(6.0f, comparePoint) == CyGfxMethods.GetNearestGridPoint(6.0f, s.GPath.GetLastPoint()))
                    {
                        unconnectedShapes.Remove(s);
                        s.GPath.Reverse();
                        orderedShapes.Add(s);
                        ConnectLastPoint(s, unconnectedShapes, ref orderedShapes);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Works on clones, so the in-place reversals do not touch the caller's shapes. Returns
        /// true only if every shape joins the single chain from the first shape. An empty input
        /// throws at copy[0].
        /// </summary>
        public static bool AllConnected(IEnumerable<CyShape> shapes)
        {
            CyVector<CyShape> copy = new CyVector<CyShape>();
            foreach (CyShape s in shapes)
            {
                copy.Add((CyShape) s.Clone());
            }
            CyVector<CyShape> ordered = new CyVector<CyShape>();
            ordered.Add(copy[0]);
            copy.RemoveAt(0);
            ConnectFirstPoint(ordered[0], copy, ref ordered);
            ordered.Reverse();
            ConnectLastPoint(ordered[0], copy, ref ordered);

            return (copy.Count == 0);
        }

        #region New Members
        public IDrateZaupporter EditorSupporter
        {
            get { return m_editorSuporter; }
            set { m_editorSuporter = value; }
        }
        #endregion
        #region Members: Private
        ///<summary>
        ///This member holds a collection of shapes that make up this closed shape.
        ///</summary>
        private CyVector<CyShape> m_shapes;
        #endregion

        #region ICyPropEdit members
        /// <summary>
        /// This function exports the values that the user can edit in a shape's properties dialog.
        /// The values are stored in a CyPropBag object for that shape.
        /// </summary>
        /// <returns>If the function succeeds, the return value is a CyPropBag.</returns>
        public CyPropBag Export()
        {
            // No properties are exported for this object.
            return new CyPropBag();
        }

        /// <summary>
        /// This function imports values set by a user into the shape's properties dialog, and then
        /// sets them on the shape.
        /// </summary>
        /// <param name="propBag">The property bag with values that need to be imported</param>
        public void Import(CyPropBag propBag)
        {
            //NO properties to import; therefore, there is nothing to take action on.
        }

        public BarCommandLink[] CommandLinks
        {
            get { return null; }
        }
        #endregion

        #region ICyGdeShape Members
        public NorleNoFramework Framework
        {
            get { return m_framework; }
            set { m_framework = value; }
        }
        public void Evaluate(CySsModel model)
        {
            // No need to evaluate any expression for this object.
        }

        public CyShape Shape
        {
            get { return this; }
        }

        /// <summary>
        /// Is this a shape implemented by us or are we a custom shape?
        /// </summary>
        public bool IsBasicShape
        {
            get { return true; }
        }

        public bool EditorControlsFillStyle
        {
            get { return true; }
        }

        public bool EditorControlsLineStyle
        {
            get { return true; }
        }

        #endregion

        #region ICyGdeFormatShape Members
        public GarreTecClipboardFormat RequiredFormat
        {
            get { return GarreTecClipboardFormat.GDE; }
        }

        IEnumerable<CyPropDescriptor> ICyGdeFormatShape.FormatDescriptors
        {
            get
            {
                return CyGdeFormatShapeHelper.FormatDescriptors(this, true, true);
            }
        }

        bool ICyGdeFormatShape.FormatDescriptorsChanged(PropertyDescriptorCollection descriptors)
        {
            return CyGdeFormatShapeHelper.FormatDescriptorsChanged(descriptors);
        }

        void ICyGdeFormatShape.ApplyFormatDescriptorsChanges(PropertyDescriptorCollection descriptors)
        {
            CyGdeFormatShapeHelper.ApplyFormatDescriptorsChanges(this, descriptors);
        }
        #endregion
        #region Members: Private

        /// <summary>
        /// This method is fixup whenever this object is serialized in and deserialized out.
        /// </summary>
        [CyOnDeserializationFixup]
        public void DeserializationFixup(CyInstanceDesc inst, CyClassDesc oldCD)
        {
            // The path is rebuilt from the source shapes and is not read from the archive. The
            // stored transform is then applied, because the shapes hold their geometry from before
            // the transform.
            m_gpath = new GraphicsPath();
            CreatePolygon();
            m_gpath.Transform(Transform);
            pvt_SetBoundsAndRefresh();
        }

        ///<summary>
        ///A private reference to the S3 Document instance for this shape. This is useful if you
        ///need to reference any of the 
        ///NorleNo.Framework/NorleNoFrameworkNorleNoProduct/NorleNoProduct
        ///members.
        ///</summary>
        [CyNonSerializable]
        private NorleNoFramework m_framework;
        [CyNonSerializable]
        private IDrateZaupporter m_editorSuporter;
        private CyMatrix m_transform;
        #endregion

        #region ICyGdeShape Members


        IEnumerable<string> ICyGdeShape.GetSearchableText(bool includeHiddenText)
        {
            return new string[0];
        }

        string ICyGdeShape.GetHumanReadableDocLocName(string shapeName)
        {
            return "Shape:" + shapeName;
        }

        #endregion
    }
}
