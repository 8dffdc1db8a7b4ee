/*
 * Draws a sheet connector as two nested diamonds centred on the origin and places them with a
 * transform matrix whose translation is the contact point. Moves, flips and rotations multiply
 * into that matrix after snapping to a 6-unit grid, and then the bounds are refreshed and a shape
 * change is raised. As an ICyConnectable point, the shape takes a connection node from the
 * schematic when accepted; when its contact point moves, it marks that node dirty and queues
 * itself and its neighbours for merging. Styles, the conn node, the effective name and the bounds
 * cache are not serialized: SetupStyles rebuilds the styles from preferences for the term type,
 * and a deserialization fixup rebuilds the path and bounds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec.EditorSupport;
using NorleNo.Common.Db.GarreTec.Properties;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Framework;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// Implements the shape side of a SheetConnector.
    /// A sheet connector is a wire stub that runs to a page boundary.
    /// </summary>
    [Guid("C5975F87-3D4D-411b-83C1-8F173CDF61BF")]
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    public class CySheetConnShape : CyShape, ICyConnectable, ICyGdeShape, ICyPropEdit, ICyModelHighlightShape, ICyGdeShapeWithToolTip
    {
        #region Attributes
        /// <summary>
        /// These radii are in grid units; multiplied by the 6-unit grid size they give diamonds of
        /// radius 6 and 3 in local coordinates.
        /// </summary>
        private static float outerRadius = 1.0f;
        private static float innerRadius = 0.5f;

        /// <summary>
        /// This is the whole placement of the shape. Its offset is the contact point, and every
        /// move, flip and rotate is appended to it.
        /// </summary>
        private CyMatrix m_matrix;
        /// <summary>
        /// No constructor copies this name, so every instance, including clones and deserialized
        /// ones, starts with a new empty name.
        /// </summary>
        [CyNonSerializable] private GarreTecName m_name = new GarreTecName();
        /// <summary>
        /// This auto name is serialized and carried over by the clone constructor.
        /// </summary>
        private string m_stickyAutoName;

        [CyNonSerializable] private bool m_isDot;
        [CyNonSerializable] private string m_effectiveName;
        /// <summary>
        /// The node is set only between AcceptConnectable and RejectConnectable. While it is null,
        /// the change and clean methods do nothing, but the enumerators would throw.
        /// </summary>
        [CyNonSerializable] private CyConnNode m_connNode;

        [CyNonSerializable] private NorleNoFramework m_framework;
        [CyNonSerializable] private IDrateZaupporter m_editorSupporter;

        // Special Variables
        private CyTermType m_type;

        [CyNonSerializable] private float m_OutlineSize;
        [CyNonSerializable] private CyStyle m_XStyle;

        [CyNonSerializable] private CyStyle m_DotStyle;
        [CyNonSerializable] private float m_DotSize;

        /// <summary>
        /// This caches the last result of pvt_CalcEditBounds, and hit testing reads it. Until the
        /// first bounds calculation it is an empty rectangle at the origin.
        /// </summary>
        [CyNonSerializable] private RectangleF m_actualEditBounds;
        /// <summary>
        /// This holds the contact point last seen by pvt_OnShapeChanged, so that a real move can be
        /// told apart from other shape changes.
        /// </summary>
        [CyNonSerializable] private PointF m_priorContactPoint;
        [CyNonSerializable] private bool m_hasHighlight;

        private GarreTecSettings S3DbSettings
        {
            get { return CyApp.AquireSettings<GarreTecSettings>(); }
        }
        #endregion Attributes

        #region Constructors
        public CySheetConnShape(float x, float y)
        {
            m_matrix = new CyMatrix();

            // The requested position becomes a translation, which is adjusted with the 6-unit grid
            // before being appended to the matrix.
            Matrix world_transform = GetMatrixMoveBy(x, y);
            CyGfxMethods.MoveToGridUnit(6f, world_transform);
            TransformMultiply(world_transform, MatrixOrder.Append);

            // New connectors default to DIGITAL. Styles are not set here; pvt_Draw fills them in
            // on the first draw if they are still null.
            m_type = CyTermType.DIGITAL;
            m_gpath = new GraphicsPath();
            PopulateGraphicsPath(m_gpath);
        }

        /// <summary>
        /// Serialization compatible constructor.
        /// </summary>
        protected CySheetConnShape(CyArchiver ar)
            : base(ar)
        {
            // Only an empty path is created here; DeserializationFixup fills it once the
            // serialized fields, including the matrix, have been restored.
            InitNonSerializable();
        }

        /// <summary>
        /// Initializes all non-serializable member variables.
        /// </summary>
        private void InitNonSerializable()
        {
            m_gpath = new GraphicsPath();
        }

        /// <summary>
        /// The clone takes a separate copy of the matrix along with the auto name and term type.
        /// Styles, effective name, conn node and highlight keep their defaults.
        /// </summary>
        protected CySheetConnShape(CySheetConnShape src, ICyCloneHelper helper) : base(src, helper)
        {
            InitNonSerializable();

            m_matrix = new CyMatrix(src.m_matrix);
            m_stickyAutoName = src.m_stickyAutoName;

            m_type = src.m_type;
        }

        [CyClonerV2]
        private CySheetConnShape Cloner(ICyCloneHelper helper)
        {
            CySheetConnShape copy = new CySheetConnShape(this, helper);
            return copy;
        }

        protected override void Dispose(bool wasUser)
        {
            base.Dispose(wasUser);
        }


        #endregion Constructors

        #region ICyGdeShape Members
        public void WriteDescription(XmlWriter writer)
        {
            CyDescriptionFileWriter.WriteDescription(writer, this, "SheetConnector", () =>
            {
                writer.WriteAttributeString("effectiveName", EffectiveName);
                writer.WriteAttributeString("type", m_type.ToString());
                // The location written is the contact point, which is the matrix translation, not
                // any corner of the bounds.
                CyDescriptionFileWriter.WriteLocationElement(writer, this.ContactPoint);
            });
        }
        #endregion ICyGdeShape Members

        #region Rendering
        // The basic shape of the connector, centered at zero zero.
        // Will be transformed before drawing.
        // (x,y) + (R,0)
        // (x,y) + (0,R)
        // (x,y) + (-R, 0)
        // (x,y) + (0,-R)
        // (x,y) + (R,0)
        private void PopulateGraphicsPath(GraphicsPath gp)
        {
            // With a grid size of 6, the outer figure runs through (0,6), (6,0), (0,-6) and
            // (-6,0), and CloseFigure draws the fourth edge back to the start. The inner figure
            // repeats this at radius 3.
            float gridSize = 6f;
            gp.AddLine(0f, (outerRadius * gridSize), (outerRadius * gridSize), 0f);
            gp.AddLine((outerRadius * gridSize), 0f, 0, (-outerRadius * gridSize));
            gp.AddLine(0f, (-outerRadius * gridSize), (-outerRadius * gridSize), 0f);
            gp.CloseFigure();

            gp.AddLine(0f, (innerRadius * gridSize), (innerRadius * gridSize), 0f);
            gp.AddLine((innerRadius * gridSize), 0f, 0, (-innerRadius * gridSize));
            gp.AddLine(0f, (-innerRadius * gridSize), (-innerRadius * gridSize), 0f);
            gp.CloseFigure();
        }

        protected Matrix MyTransform
        {
            get { return m_matrix.Matrix; }
        }

        #endregion Rendering

        #region Constructed Properties

        public CyCarton Carton
        {
            // This is null when the tag is missing or is not a carton, and SsModel and Schematic
            // then also give null.
            get { return Tag as CyCarton; }
        }

        public CySheetConn SheetConn
        {
            get { return (CySheetConn)Carton; }
        }

        public CySsModel SsModel
        {
            get { return (Carton != null) ? Carton.SsModel : null; }
        }

        public CySchematic Schematic
        {
            get { return (CySchematic)SsModel; }
        }

        public PointF ContactPoint
        {
            get
            {
                // The contact point is the translation part of the matrix. For example, a
                // connector created at the origin and then moved by (12,18) reports (12,18).
                return new PointF(MyTransform.OffsetX, MyTransform.OffsetY);
            }
        }

        public override PointF Center
        {
            get { return ContactPoint; }
        }

        public override PointF Location
        {
            get { return ContactPoint; }
        }

        public override string UserFriendlyIdentification
        {
            get { return String.Format("Sheet Connector [{0}]", Center.ToString()); }
        }
        #endregion Constructed Properties

        #region Compound Properties
        public bool IsOnGrid
        {
            get
            {
                // This tests the contact point against the same 6-unit grid that every move and
                // flip snaps with.
                return CyGfxMethods.IsOnGrid(MyTransform.OffsetX, MyTransform.OffsetY, 6f);
            }
        }
        #endregion Compound Properties

        #region Transform Methods
        //used to alter the matrix before drawing
        public void TransformMultiply(Matrix m, MatrixOrder o)
        {
            // The product is applied to MyTransform in place, and the caller sets the order; every
            // transform method here appends.
            MyTransform.Multiply(m, o);
        }
        #endregion Transform Methods

        #region Special Properties
        /// <summary>
        /// Property for the Type of Sheet Conn.
        /// </summary>
        public CyTermType Type
        {
            get { return m_type; }
            set
            {
                // Set it.
                m_type = value;

                // Get the styles.
                SetupStyles();
            }
        }

        public float OutlineSize
        {
            get { return m_OutlineSize; }
            set { m_OutlineSize = value; }
        }

        public CyStyle XStyle
        {
            get
            {
                return m_XStyle;
            }
            set
            {
                // The public setter refreshes the bounds and notifies listeners, while SetupStyles
                // passes false to apply several styles without a refresh for each one.
                SetXStyle(value, true);
            }
        }

        protected void SetXStyle(CyStyle style, bool performUpdate)
        {
            m_XStyle = style;

            if (performUpdate)
            {
                // Update yourself because the preferences changed.
                pvt_SetBoundsAndRefresh();

                // Notify your owner.
                pvt_OnShapeChanged();
            }
        }

        public float XSize
        {
            get
            {
                // This is read from settings each time, so the X marker and the edit bounds follow
                // changes to TerminalContactSize.
                GarreTecSettings s = CyApp.AquireSettings<GarreTecSettings>();
                return s.TerminalContactSize;
            }
        }

        public CyStyle DotStyle
        {
            get
            {
                return m_DotStyle;
            }
            set
            {
                SetDotStyle(value, true);
            }
        }

        protected void SetDotStyle(CyStyle dotStyle, bool performUpdate)
        {
            m_DotStyle = dotStyle;

            if (performUpdate)
            {
                // Update yourself because the preferences changed.
                pvt_SetBoundsAndRefresh();

                // Notify your owner.
                pvt_OnShapeChanged();
            }
        }

        public float DotSize
        {
            get
            {
                return m_DotSize;
            }
            set
            {
                SetDotSize(value, true);
            }
        }

        protected void SetDotSize(float dotSize, bool performUpdate)
        {
            m_DotSize = dotSize;

            if (performUpdate)
            {
                // Update yourself because the preferences changed.
                pvt_SetBoundsAndRefresh();

                // Notify your owner.
                pvt_OnShapeChanged();
            }
        }

        protected RectangleF ActualEditBounds
        {
            get { return m_actualEditBounds; }
            set { m_actualEditBounds = value; }
        }

        public override bool ContainedIn(RectangleF rect)
        {
            // All three hit tests use the cached ActualEditBounds, so they stay stale until
            // pvt_CalcEditBounds runs again.
            return rect.Contains(ActualEditBounds);
        }

        public override bool IsHitting(PointF pt_world)
        {
            return ActualEditBounds.Contains(pt_world);
        }

        public override bool IntersectsWith(RectangleF rect)
        {
            return ActualEditBounds.IntersectsWith(rect);
        }
        #endregion Methods

        #region Methods
        public override bool CanEditGlobally
        {
            get { return false; }
        }

        public override bool CanEditLocally
        {
            get { return false; }
        }

        public void SetupStyles()
        {
            // Preferences come from the editor supporter when one is set, and from the global
            // shape preferences otherwise. Art supplies are null when the shape is not on a
            // canvas.
            ICyShapePreferences pref = this.EditorSupporter != null ? this.EditorSupporter.ShapePreference : GarreTecShapePreferences.ShapePreference;
            CyArtSupplies artSupplies = (IsOnCanvas) ? Canvas.ArtSupplies : null;

            // Set the outline size.
            OutlineSize = pref.WireSize;

            // Set the other properties.
            SetDotSize(pref.WireDotSize, false);
            SetXStyle(pref.GetTerminalXStyle(artSupplies), false);

            // For term types other than the three handled here, the dot style and shape styles
            // keep whatever values they already had.
            switch (Type)
            {
                case CyTermType.ANALOG:
                SetDotStyle(pref.GetAnalogDotStyle(artSupplies), false);
                SetAllStyles(pref.GetAnalogSheetConnStyles(artSupplies));
                break;

                case CyTermType.ANNOTATION:
                SetDotStyle(pref.GetAnnotationDotStyle(artSupplies), false);
                SetAllStyles(pref.GetAnnotationSheetConnStyles(artSupplies));
                break;

                case CyTermType.DIGITAL:
                SetDotStyle(pref.GetDigitalDotStyle(artSupplies), false);
                SetAllStyles(pref.GetDigitalSheetConnStyles(artSupplies));
                break;

                default:
                // Nothing to do here.
                break;
            }
        }

        public override void pvt_Draw(PaintEventArgs e, CyStyle style)
        {
            // The graphics state is saved so that the transform changed below is restored once
            // drawing ends.
            GraphicsState state = e.Graphics.Save();

            Matrix transform = e.Graphics.Transform;
            // The shape's matrix is combined with the current graphics transform, so the path and
            // markers are drawn in local coordinates around the contact point.
            transform.Multiply(MyTransform);
            e.Graphics.Transform = transform;

            //if fill never run null error
            if (style.Fill != null)
            {
                e.Graphics.FillPath(style.Fill, m_gpath);
            }

            //if outline never run null error
            if (style.Outline != null)
            {
                e.Graphics.DrawPath(style.Outline, m_gpath);
            }

            // Styles are not serialized, so the first draw after construction, cloning or loading
            // fills them in here, before the dot and X are drawn.
            if ((XStyle == null) || (DotStyle == null))
            {
                SetupStyles();
            }

            if (IsDot1)
            {
                // The dot is centred on the contact point: a DotSize of 4 gives the ellipse
                // rectangle (-2,-2,4,4).
                float DotRadius = -(DotSize / 2);
                e.Graphics.FillEllipse(DotStyle.Fill, DotRadius, DotRadius, DotSize, DotSize);
            }

            if (Active && Visible && !DrawOriginalAndEdited)
            {
                // The X spans XSize across, so a value of 8 draws diagonals from (-4,-4) to (4,4)
                // and from (-4,4) to (4,-4).
                float XRadius = XSize / 2.0f;
                e.Graphics.DrawLine(XStyle.Outline, -XRadius, -XRadius, XRadius, XRadius);
                e.Graphics.DrawLine(XStyle.Outline, -XRadius, XRadius, XRadius, -XRadius);

            }

            e.Graphics.Restore(state);
        }

        public override void pvt_DrawOverlay(bool showShadowSelection, PaintEventArgs e)
        {
            base.pvt_DrawOverlay(showShadowSelection, e);

            if (m_hasHighlight)
            {
                // When highlighted, a half-transparent red fill (alpha 128) covers the edit bounds
                // on top of the normal overlay.
                using (SolidBrush red = new SolidBrush(Color.FromArgb(128, Color.Red)))
                {
                    e.Graphics.FillRectangle(red, EditBounds);
                }
            }
        }

        public override bool pvt_DrawOverlayNeeded
        {
            // An overlay pass is requested whenever a highlight is set, even if the base would not
            // need one.
            get { return m_hasHighlight || base.pvt_DrawOverlayNeeded; }
        }

        public override RectangleF pvt_CalcEditBounds()
        {
            const float INNER_RADIUS_PIXEL_DENSITY = 6f;

            // The box side is the larger of XSize+1 and 12, so an XSize of 8 gives 12 (radius 6)
            // and an XSize of 15 gives 16. After transforming, widths and heights are made
            // positive, because a flip can make them negative.
            float size = Math.Max(XSize + 1.0f, outerRadius * INNER_RADIUS_PIXEL_DENSITY * 2);
            float radius = size / 2.0f;
            RectangleF bounds = new RectangleF(-radius, -radius, size, size);
            bounds = CyGfxMethods.ApplyTransform(MyTransform, bounds);
            bounds = CyGfxMethods.MakeWidthHeightPositive(bounds);

            // Set the actual edit bounds.
            ActualEditBounds = bounds;

            return bounds;
        }

        public override RectangleF pvt_CalcDisplayBounds(CyStyle style)
        {
            RectangleF bounds = pvt_CalcEditBounds();

            // Each side grows by the larger of OutlineSize and DotSize; for example, an outline of
            // 1 and a dot of 4 inflate the bounds by 4.
            if (OutlineSize > DotSize)
            {
                // Inflate by the OutlineSize Property                    
                bounds.Inflate(OutlineSize, OutlineSize);
            }
            else
            {
                bounds.Inflate(DotSize, DotSize);
            }

            return bounds;
        }

        public override void pvt_OnShapeChanged(EventArgs e)
        {
            // Connectivity is notified only when the contact point has really moved, so style and
            // highlight changes do not mark the node dirty.
            if (m_priorContactPoint != ContactPoint)
            {
                ChangedConnectable();
            }

            m_priorContactPoint = ContactPoint;

            base.pvt_OnShapeChanged(e);
        }

        public override void pvt_SingleFlipHorizontalAt(PointF pt)
        {
            // The flip point is snapped to the grid first, so a flip about any point leaves the
            // contact point on the grid.
            pt = CyGfxMethods.SnapToGrid(pt, 6f, CySnapMode.CENTER);
            Matrix flipMatrix = GetMatrixFlipHorizontalAt(pt);
            this.TransformMultiply(flipMatrix, MatrixOrder.Append);
            pvt_SetBoundsAndRefresh();
            pvt_OnShapeChanged();
        }

        public override void pvt_SingleFlipVerticalAt(PointF pt)
        {
            pt = CyGfxMethods.SnapToGrid(pt, 6f, CySnapMode.CENTER);
            Matrix flipMatrix = GetMatrixFlipVerticalAt(pt);
            this.TransformMultiply(flipMatrix, MatrixOrder.Append);
            pvt_SetBoundsAndRefresh();
            pvt_OnShapeChanged();
        }

        public override void pvt_SingleMoveBy(float deltaX, float deltaY)
        {
            PointF delta = new PointF(deltaX, deltaY);
            // Only the move distance is snapped, which keeps an on-grid connector on grid after
            // the move.
            delta = CyGfxMethods.SnapToGrid(delta, 6f, CySnapMode.NONE);
            Matrix moveMatrix = GetMatrixMoveBy(delta);
            this.TransformMultiply(moveMatrix, MatrixOrder.Append);
            pvt_SetBoundsAndRefresh();
            pvt_OnShapeChanged();
        }

        public override void pvt_SingleRotateAt(float degrees, PointF pt)
        {
            // Rotation snaps its pivot with a snap mode different from the one used by the flips.
            pt = CyGfxMethods.SnapToGrid(pt, 6f, CySnapMode.TWO_POINT_FIVE_PERCENT);
            Matrix rotateMatrix = GetMatrixRotateAt(degrees, pt);
            this.TransformMultiply(rotateMatrix, MatrixOrder.Append);
            pvt_SetBoundsAndRefresh();
            pvt_OnShapeChanged();
        }

        /// <summary>
        /// Scaling leaves the connector unchanged.
        /// </summary>
        public override void pvt_SingleScaleAt(float scaleX, float scaleY, PointF center)
        {
        }
        #endregion Methods

        #region Grabby Methods
        public IEnumerator<ICyConnectable> GetScrumEnumerator()
        {
            // Both enumerators read the conn node directly, so they can only be used while the
            // shape is accepted by a schematic.
            return m_connNode.GetScrumEnumerator();
        }

        public IEnumerator<ICyConnectable> GetEnumerator()
        {
            return m_connNode.pvt_GetEnumerator();
        }

        #region IEnumerable Members
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion IEnumerable Members
        #endregion Grabby Methods

        #region Fixup for deserialized objects
        [CyOnDeserializationFixup]
        private void DeserializationFixup(CyInstanceDesc id, CyClassDesc cd)
        {
            // The prior contact point is set first, so the first shape change after loading does
            // not report a move. The path is then rebuilt and the bounds are recalculated from the
            // restored matrix.
            m_priorContactPoint = ContactPoint;
            PopulateGraphicsPath(m_gpath);
            pvt_SetBoundsAndRefresh();
        }
        #endregion Fixup for deserialized objects

        #region CyGDEConnectable
        public CyConnType ConnType
        {
            get { return CyConnType.POINT; }
        }

        public bool IsConnectable
        {
            // The shape takes part in connectivity only while it is visible.
            get { return Visible; }
        }

        public CyTermDir TermDir
        {
            get { return CyTermDir.NEVER; }
        }

        public CyTermType TermType
        {
            get { return CyTermType.UNDEFINED; }
        }

        public bool IsTerminal
        {
            get { return false; }
        }

        public bool IsWire
        {
            get { return false; }
        }

        public bool IsSheetConn
        {
            get { return true; }
        }

        public bool IsInstTerm
        {
            get { return false; }
        }

        public bool IsSchematicTerm
        {
            get { return false; }
        }

        CyTerminal ICyConnectable.AsTerminal
        {
            get { return null; }
        }

        public CySheet Sheet
        {
            get { return Carton.Sheet; }
        }

        public string ShapeName
        {
            get { return Carton.ShapeName; }
        }

        public PointF Point1
        {
            get { return ContactPoint; }
        }

        public PointF Point2
        {
            // A sheet connector has a single end, so the second point is always (0,0).
            get { return new PointF(); }
        }

        public CyBox Box
        {
            get
            {
                PointF cp = this.ContactPoint;
                // The box is a zero-size box at the contact point.
                return new CyBox(cp.X, this.ContactPoint.Y, this.ContactPoint.X, this.ContactPoint.Y);
            }
        }

        public bool IsDot1
        {
            get
            {
                return m_isDot;
            }
            set
            {
                m_isDot = value;
            }
        }

        // Members associated with End 2
        public bool IsDot2
        {
            get { return false; }
            // The connector has no second end, so assignments to IsDot2 and IsConnected are
            // ignored.
            set { }
        }

        public bool IsConnected
        {
            get { return false; }
            set { }
        }

        public string EffectiveName
        {
            get { return m_effectiveName; }
        }

        /// <summary>
        /// The effective name is set from outside through the interface; this class only stores it.
        /// </summary>
        void ICyConnectable.pvt_SetEffectiveName(string value)
        {
            m_effectiveName = value;
        }

        public string StickyAutoName
        {
            get { return m_stickyAutoName; }
            set { m_stickyAutoName = value; }
        }

        public GarreTecName UserName
        {
            get { return m_name; }
        }

        public void AcceptConnectable()
        {
            // This takes a connection node from the schematic and queues the shape as a merge
            // candidate.
            m_connNode = Schematic.GetConnNode(this);
            Schematic.AddMergeCandidate(this);
        }

        public void RejectConnectable()
        {
            // The node goes back through a static call, and then the field is cleared so that
            // later changes are ignored.
            CySchematic.PutConnNode(m_connNode);
            Schematic.RemoveMergeCandidate(this);
            m_connNode = null;
        }

        public void ChangedConnectable()
        {
            if (m_connNode != null)
            {
                // A moved connector marks its node dirty and queues itself and every neighbour the
                // node lists, so that merging re-examines those connections.
                m_connNode.State = CyConnState.DIRTY;
                Schematic.AddMergeCandidate(this);
                AddNeighbors();
            }
        }

        public void pvt_CleanConnectInfo()
        {
            if (m_connNode != null)
            {
                m_connNode.State = CyConnState.CLEAN;
            }
        }

        public void pvt_CleanNeighbors()
        {
            if (m_connNode != null)
            {
                m_connNode.pvt_CleanNeighbors();
            }
        }

        private void AddNeighbors()
        {
            // The foreach goes through GetEnumerator, which reads the conn node;
            // ChangedConnectable calls this only when that node is set.
            foreach (ICyConnectable conn in this)
            {
                Schematic.AddMergeCandidate(conn);
            }
        }

        object ICyConnectable.pvt_ConnNode
        {
            get
            {
                return m_connNode;
            }
        }

        #endregion CyGDEConnectable

        #region ICyClipboard Members
        public GarreTecClipboardFormat RequiredFormat
        {
            get { return GarreTecClipboardFormat.SCHEMATIC; }
        }
        #endregion ICyClipboard Members

        #region ICyPropEdit Members
        public CyPropBag Export()
        {
            CyPropBag bag = new CyPropBag();
            // The only exported property is the effective name, and it is read-only, which is why
            // Import does nothing.
            CyPropDescriptor prop = new CyPropDescriptor(typeof(string), "Effective Name", EffectiveName,
                "Computed name", "Sheet Connector", "Sheet Connector");
            prop.SetReadOnly(true);
            bag.AddProp(prop);
            return bag;
        }

        public void Import(CyPropBag propBag)
        {
            // read-only
        }

        #region CommandLinks
        public ActiproSoftware.UIStudio.Bar.BarCommandLink[] CommandLinks
        {
            get { return null; }
        }
        #endregion CommandLinks

        public NorleNoFramework Framework
        {
            get { return m_framework; }
            set { m_framework = value; }
        }

        public IDrateZaupporter EditorSupporter
        {
            get { return m_editorSupporter; }
            set { m_editorSupporter = value; }
        }

        public bool EditorControlsFillStyle
        {
            get { return false; }
        }

        public bool EditorControlsLineStyle
        {
            get { return false; }
        }

        public CyShape Shape
        {
            get { return this; }
        }

        public bool IsBasicShape { get { return false; } }
        #endregion ICyPropEdit Members

        public void Evaluate(CySsModel model)
        {
            // does nothing
        }

        public bool HasHighlight
        {
            get
            {
                return m_hasHighlight;
            }
            set
            {
                // Bounds and the display are refreshed only when the highlight really changes
                // value.
                bool invalidateBoundsNeeded = !(m_hasHighlight == value);
                m_hasHighlight = value;
                
                if (invalidateBoundsNeeded)
                {
                    // trigger pvt_CalcBounds()
                    pvt_SetBoundsAndRefresh();
                }
            }
        }

        void ICyGdeShapeWithToolTip.UpdateToolTipText()
        {
            StringBuilder toolTip = new StringBuilder();
            toolTip.Append(GarreTecResource.EffectiveName).Append(": ").AppendLine(EffectiveName);
            toolTip.Append(GarreTecResource.Type).Append(": ").AppendLine(CyTerminal.GetTermTypeDisplayName(Type));

            List<string> allSheetNames = new List<string>();
            if (Schematic != null)
            {
                foreach (CySheetConn sheetConn in Schematic.SheetConns)
                {
                    // This gathers each distinct sheet name whose connector shares this effective
                    // name, this connector's own sheet included. The names are sorted, so "B",
                    // "A", "B" are listed as A then B.
                    if (sheetConn.SheetConnShape != null
                        && sheetConn.SheetConnShape.EffectiveName == EffectiveName
                        && sheetConn.Sheet != null
                        && !allSheetNames.Contains(sheetConn.Sheet.Name))
                    {
                        allSheetNames.Add(sheetConn.Sheet.Name);
                    }
                }
            }

            allSheetNames.Sort();
            toolTip.Append(GarreTecResource.ConnectedSheets).AppendLine(": ");
            foreach (string sheetName in allSheetNames)
            {
                toolTip.Append("\t").AppendLine(sheetName);
            }

            this.ToolTipText = toolTip.ToString();
        }

        IEnumerable<string> ICyGdeShape.GetSearchableText(bool includeHiddenText)
        {
            // The effective name is the only text that search can match.
            return new[] { EffectiveName };
        }

        string ICyGdeShape.GetHumanReadableDocLocName(string shapeName)
        {
            return "SheetConnector:" + EffectiveName;
        }

        bool ICyConnectable.Visible
        {
            get { return Visible; }
        }
    }
}
