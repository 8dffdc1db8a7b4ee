// Using directives
// ----------------------------------------
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using ActiproSoftware.UIStudio.Bar;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec.EditorSupport;
using NorleNo.Common.Db.GarreTec.Properties;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Framework;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// Abstract base for a terminal shape: a transform matrix whose offset is the terminal's
    /// contact point, an optional attached annotation (the peon) that shows the terminal name and
    /// follows each move, flip and rotate, and a connection node through which the terminal asks
    /// the schematic to re-merge nets when its position or name changes. Subclasses supply the
    /// styles, the drawing, command validity and the default text alignment.
    /// </summary>
    [Guid("518920B2-318E-4fad-8223-FE60C62E2255")]
    [CyTypeMapperAttribute]
    [CySerializable(Version = 3)]
    public abstract class CyTermShape : CyShape, ICyBossShape, ICyBossPeonFormatShape, ICyConnectable, IEnumerable<ICyConnectable>, ICyCommandTarget, ICyTextFashionConsultant, ICyModelHighlightShape, ICyGdeFormatShape, ICyGdeShape, ICyPropEdit, ICyGdeShapeWithToolTip
    {
        /// <summary>
        /// Set only in pvt_InformTag from the shape's tag. Carton, Schematic, Symbol, Model, Sheet,
        /// IsInstTerm and ShapeName all dereference it, so a tag must be assigned before they are
        /// used.
        /// </summary>
        [CyNonSerializable]
        CyCarton m_carton;

        /// <summary>
        /// May be null, either because the constructor got null or after DetachPeon. Every method
        /// that forwards to it checks for null first, except FixupAfterPasteOrUndo and
        /// OwnerLineCentroid, which go through Peon.
        /// </summary>
        CyAttachedAnnotation m_annotation;
        /// <summary>
        /// The only geometry stored here. The contact point and box are derived from its offset in
        /// TransformMultiply and again in DeserializationFixup.
        /// </summary>
        CyMatrix m_matrix;
        CyTermDir m_termDir;
        CyTermType m_termType;

        /// <summary>
        /// Always equals the matrix's OffsetX/OffsetY once TransformMultiply or
        /// DeserializationFixup has run.
        /// </summary>
        [CyNonSerializable]
        PointF m_contactPoint; // World coordinates of terminal contact point.

        /// <summary>
        /// A zero-size box whose two corners are both the contact point.
        /// </summary>
        [CyNonSerializable]
        CyBox m_box;

        /// <summary>
        /// Filled by pvt_SetTerminal. If it is still null, PostDeserializeFixup fills it from the
        /// carton's UndoObj.
        /// </summary>
        [CyNonSerializable]
        CyTerminal m_terminal;

        [CyNonSerializable]
        CyStyle m_rectStyle;
        [CyNonSerializable]
        CyStyle m_dotStyle;

        [CyNonSerializable]
        float m_dotSize;
        /// <summary>
        /// Unlike DotSize, the OutlineSize setter only stores the value and does not recompute
        /// bounds or raise a shape change.
        /// </summary>
        [CyNonSerializable]
        float m_outlineSize;

        /// <summary>
        /// Read by IsHitting, ContainedIn and IntersectsWith. This class only reads it; it is
        /// written through the protected ActualEditBounds setter.
        /// </summary>
        [CyNonSerializable]
        RectangleF m_actualEditBounds;
        
        /// <summary>
        /// Protected so that subclasses can read it; the HasHighlight setter refreshes the
        /// outermost parent whenever it changes.
        /// </summary>
        [CyNonSerializable]
        protected bool m_hasHighlight;

        /// <summary>
        /// Stays null until a non-null Framework is assigned, which builds a one-element array.
        /// </summary>
        [CyNonSerializable]
        private BarCommandLink[] m_links;

        #region abstracts

        /// <summary>
        /// Called again after the terminal pushes a new name (SetNameFromTerminal) and after paste
        /// or undo (FixupAfterPasteOrUndo).
        /// </summary>
        public abstract void SetupStyles();

        public abstract GarreTecClipboardFormat RequiredFormat { get; }

        public abstract bool IsValid(CyCommandID commandId);

        public abstract StringAlignment GetDefaultAlignment(CyTermDir direction);

        #endregion

        #region internals
                
        #region accessors

        protected RectangleF ActualEditBounds
        {
            get { return m_actualEditBounds; }
            set { m_actualEditBounds = value; }
        }
        
        /// <summary>
        /// Fetches the settings from CyApp on every access, with no caching. Used as the fallback
        /// font source when no editor supporter is set.
        /// </summary>
        protected GarreTecSettings S3DbSettings
        {
            get
            {
                GarreTecSettings settings =
                   CyApp.AquireSettings<GarreTecSettings>();
                return settings;            
            }            
        }

        #endregion

        #endregion // internals
        
        #region constructors

        /// <summary>
        /// Wires up the annotation first, then places the terminal. A move-by (x, y) matrix is
        /// passed to MoveToGridUnit with 6f, the same value used by IsOnGrid and the snap calls,
        /// and then appended to the identity matrix, so the contact point becomes that matrix's
        /// offset.
        /// </summary>
        protected CyTermShape(CyTermDir dir, CyTermType type, CyAttachedAnnotation ann, float x, float y)
        {
            m_annotation = ann;

            if (m_annotation != null)
            {
                m_annotation.Boss = this;
                // DeserializationFixup assigns a fresh CyTerminalNameEditor again after loading.
                m_annotation.CustomEditor = new CyTerminalNameEditor();
            }

            // Starts from the identity, so after the append the offset alone decides the contact
            // point.
            m_matrix = new CyMatrix();
            Matrix m = GetMatrixMoveBy(x, y);
            CyGfxMethods.MoveToGridUnit(6f, m);
            TransformMultiply(m, MatrixOrder.Append);
            
            m_termDir = dir;
            m_termType = type;

            if (m_annotation != null)
            {
                // From here on, any change to the annotation recomputes this terminal's bounds and
                // raises its shape change. Dispose removes this handler.
                m_annotation.ShapeChanged += new EventHandler(peon_ShapeChanged);
            }            
        }

        /// <summary>
        /// Clone constructor. The annotation comes from the clone helper, so the copy refers to the
        /// cloned annotation rather than the source's. The ShapeChanged subscription is made later
        /// by FixupAfterPasteOrUndo, not here.
        /// </summary>
        protected CyTermShape(CyTermShape src, ICyCloneHelper helper)
            : base(src, helper)
        {
            m_annotation = (CyAttachedAnnotation)helper.GetClonedItem(src.m_annotation);
            m_matrix = new CyMatrix(src.m_matrix);
            m_termDir = src.m_termDir;
            m_termType = src.m_termType;
            // The contact point and box follow the copied matrix (they are not cloned fields).
            m_contactPoint = src.m_contactPoint;
            // Seeding the prior point with the current one means the clone's first
            // pvt_OnShapeChanged flags a connectivity change only if the clone has actually moved.
            m_priorContactPoint = src.m_contactPoint;
            m_box = src.m_box;
        }

        /// <summary>
        /// Runs when the annotation changes. It refreshes this shape's bounds before raising the
        /// change, so listeners see updated bounds.
        /// </summary>
        void peon_ShapeChanged(object sender, EventArgs e)
        {
            pvt_SetBoundsAndRefresh();

            pvt_OnShapeChanged();
        }

        #endregion

        /// <summary>
        /// This is also what Location, Center and Point1 report.
        /// </summary>
        public PointF ContactPoint
        {
            get { return m_contactPoint; }
        }

        public CyAttachedAnnotation Annotation
        {
            get { return m_annotation; }
        }

        /// <summary>
        /// The annotation seen as a plain CyShape; it is null whenever there is no annotation.
        /// </summary>
        public CyShape Peon
        {
            get { return this.Annotation; }
        }

        public CyCarton Carton
        {
            get { return m_carton; }
        }

        /// <summary>
        /// An as-cast, so it is null when the carton's model is not a schematic. The connection
        /// methods below dereference it.
        /// </summary>
        public CySchematic Schematic
        {
            get
            {
                return Carton.SsModel as CySchematic;
            }
        }

        /// <summary>
        /// Null when the model is not a CySymbol.
        /// </summary>
        public CySymbol Symbol
        {
            get
            {

                return Carton.SsModel as CySymbol;
            }
        }

        public CySsModel Model
        {
            get
            {
                return Carton.SsModel;
            }
        }

        #region ICyTermShape
        public CyTermDir Direction
        {
            get { return m_termDir; }
            // Calls RebuildShape, which does nothing here, so any visual change comes from
            // subclasses. The setter itself does not refresh bounds.
            set
            {
                m_termDir = value;
                RebuildShape();
            }
        }

        public virtual void RebuildShape()
        {

        }
        public CyTermType TermType
        {
            get { return m_termType; }
            // Unlike Direction, setting the type does not call RebuildShape.
            set { m_termType = value; }
        }

        #endregion // ICyTermShape

        #region Terminal interface

        public CyTerminal Terminal 
        {
            get 
            {
                return m_terminal;
            } 
        }
        #endregion // Terminal interface

        internal void pvt_SetTerminal(CyTerminal term)
        {
            m_terminal = term;
        }

        /// <summary>
        /// The location is the contact point itself, not a bounds corner. AlignBounds uses a
        /// zero-size rectangle at this same point.
        /// </summary>
        public override PointF Location
        {
            get { return this.ContactPoint; }
        }

        public CyStyle RectStyle
        {
            get { return m_rectStyle; }
            set { SetRectStyle(value, true); }
        }

        /// <summary>
        /// Read from application settings on every access, so all terminals share the same value.
        /// </summary>
        public float XSize
        {
            get
            {
                GarreTecSettings settings =
                   CyApp.AquireSettings<GarreTecSettings>();
                return settings.TerminalContactSize; 
            }
        }

        public CyStyle DotStyle
        {
            get { return m_dotStyle; }
            set { SetDotStyle(value, true); }
        }

        public float DotSize
        {
            get { return m_dotSize; }
            set { SetDotSize(value, true); }
        }

        /// <summary>
        /// With performUpdate false the style is only stored, and the caller must refresh bounds
        /// and raise the change itself. The public RectStyle, DotStyle and DotSize setters always
        /// pass true.
        /// </summary>
        protected void SetRectStyle(CyStyle rectStyle, bool performUpdate)
        {
            m_rectStyle = rectStyle;

            if (performUpdate)
            {
                pvt_SetBoundsAndRefresh();
                pvt_OnShapeChanged();
            }
        }

        protected void SetDotSize(float dotSize, bool performUpdate)
        {
            m_dotSize = dotSize;
            if (performUpdate)
            {
                pvt_SetBoundsAndRefresh();
                pvt_OnShapeChanged();
            }
        }

        protected void SetDotStyle(CyStyle dotStyle, bool performUpdate)
        {
            m_dotStyle = dotStyle;
            if (performUpdate)
            {
                pvt_SetBoundsAndRefresh();
                pvt_OnShapeChanged();
            }
        }

        public float OutlineSize
        {
            get { return m_outlineSize; }
            set { m_outlineSize = value; }
        }

        /// <summary>
        /// Dereferences Terminal, so it requires the terminal link to be set.
        /// </summary>
        public override string UserFriendlyIdentification
        {
            get
            {
                return string.Format("Terminal [{0}]", Terminal.BaseName);
            }
        }

        /// <summary>
        /// Keeps the annotation on the same canvas as the terminal before the base class changes
        /// the layer. Clearing the layer removes the annotation only when propogateToPeon is true
        /// and the annotation is on a canvas. Setting a layer adds the annotation only if it is not
        /// on a canvas yet.
        /// </summary>
        public override void pvt_SetLayer(CyLayer layer, bool propogateToPeon)
        {
            if (m_annotation != null)
            {
                if (layer == null)
                {
                    if (m_annotation.Canvas != null)
                    {
                        if (propogateToPeon)
                        {
                            Annotation.Canvas.Remove(Annotation);
                        }
                    }
                }
                else if(!Annotation.IsOnCanvas)
                {
                    // Zorder + 1 puts the annotation directly above the terminal in drawing order.
                    layer.Canvas.AddAt(Annotation, Zorder + 1, layer);
                }
            }

            base.pvt_SetLayer(layer, propogateToPeon);
        }

        /// <summary>
        /// Only forwards to the annotation; the base implementation is not called.
        /// </summary>
        protected override void pvt_InformEditable(bool value)
        {
            if (m_annotation != null)
            {
                m_annotation.Editable = value;
            }
        }

        protected override void pvt_InformSelectable(bool value)
        {
            if (m_annotation != null)
            {
                m_annotation.Selectable = value;
            }
        }

        /// <summary>
        /// Caches the tag as the carton and gives the annotation the same tag, so both shapes
        /// resolve to the same carton.
        /// </summary>
        protected override void pvt_InformTag(object newTag)
        {
            m_carton = newTag as CyCarton;
            if (m_annotation != null)
            {
                m_annotation.Tag = newTag;
            }
        }

        /// <summary>
        /// Picks the annotation style by priority: disabled, then editing, then active, then
        /// selected, then normal. For example, a terminal that is both selected and editing uses
        /// StyleEditing and draws no owner line. The owner line is drawn before the text, so the
        /// text paints over it.
        /// </summary>
        protected void DrawAnnotation(PaintEventArgs e)
        {
            if (m_annotation != null)
            {
                CyStyle style;
                if (!this.Enabled)
                {
                    style = m_annotation.StyleDisabled;
                }
                else
                    if (this.Editing)
                {
                    style = m_annotation.StyleEditing;
                }
                else
                        if (this.Active)
                {
                    style = m_annotation.StyleActive;
                }
                else
                            if (this.Selected)
                {
                    style = m_annotation.StyleSelected;
                }
                else
                {
                    style = m_annotation.StyleNormal;
                }
                if (this.Selected || this.Active)
                {
                    if (!this.Editing)
                    {
                        m_annotation.pvt_DrawOwnerLine(e);
                    }
                }
                m_annotation.pvt_Draw(e, style);
            }
        }

        public override PointF Center
        {
            get
            {
                return ContactPoint; 
            }
        }

        /// <summary>
        /// Returns the live matrix. Changing it directly does not update m_contactPoint or m_box;
        /// only TransformMultiply does that.
        /// </summary>
        protected Matrix MyTransform
        {
            get { return m_matrix.Matrix; }
        }

        /// <summary>
        /// Apply a matrix transformation to the shape.
        /// </summary>
        /// <param name="m"></param>
        /// <param name="o"></param>
        public void TransformMultiply(Matrix m, MatrixOrder o)
        {

            // After the multiplication the contact point is re-read from the offset. For example,
            // an identity matrix with a translation of (12, 18) appended gives (12, 18); appending
            // a 90° rotation about the origin then turns the offset into (-18, 12).
            MyTransform.Multiply(m, o);
            m_contactPoint = new PointF(MyTransform.OffsetX, MyTransform.OffsetY);
            m_box = new CyBox(
                ContactPoint.X, ContactPoint.Y, ContactPoint.X, ContactPoint.Y
                );
        }

        #region CyICatalogObject Members

        public bool IsOnGrid
        {
            get
            {
                PointF p = ContactPoint;
                // Checks the contact point itself, not the bounds, against the same 6f value used
                // when snapping.
                return CyGfxMethods.IsOnGrid(p.X, ContactPoint.Y, 6f);
            }
        }
        #endregion

        /// <summary>
        /// The display bounds equal the edit bounds, whatever style is passed.
        /// </summary>
        public override RectangleF pvt_CalcDisplayBounds(CyStyle style)
        {
            return pvt_CalcEditBounds();
        }

        /// <summary>
        /// The maximum hit-test bounds are also the edit bounds, so hit testing gets no extra
        /// margin.
        /// </summary>
        public override RectangleF pvt_CalcMaxHitTestBounds()
        {
            return pvt_CalcEditBounds();
        }

        /// <summary>
        /// Only a change in the contact point marks connectivity dirty. Style or bounds changes
        /// that leave the point in place skip ChangedConnectable. The prior point is updated after
        /// the comparison, so the next call compares against this one.
        /// </summary>
        public override void pvt_OnShapeChanged(EventArgs e)
        {
            if(m_priorContactPoint != ContactPoint)
            {
                ChangedConnectable();
            }
            
            m_priorContactPoint = ContactPoint;
                
            base.pvt_OnShapeChanged(e);
        }

        
        
        /// <summary>
        /// Bounds are recomputed when the active or selected status changes. When the terminal
        /// becomes active while it and its annotation are both selected, the canvas selection is
        /// set with the annotation passed as the selected item.
        /// </summary>
        public override void pvt_OnStatusChanged(CyStatusChangedEventArgs e)
        {
            if (e.ChangedStatus == CyStatus.ACTIVE ||
                e.ChangedStatus == CyStatus.SELECTED)
            {
                pvt_SetBoundsAndRefresh();
            }
            
            if (this.m_annotation != null)
            {
                if (this.Canvas != null)
                {
                    if (e.ChangedStatus == CyStatus.ACTIVE)
                    {
                        if (this.Selected)
                        {
                            if (this.m_annotation.Selected)
                            {
                                this.Canvas.SetSelectedItems(CySelectionTypes.ShowTransform,
                                                             this.m_annotation);
                            }
                        }
                    }
                }
            }

            base.pvt_OnStatusChanged(e);
        }



        public override void pvt_Draw(PaintEventArgs e, CyStyle style)
        {
            // Subclasses must draw themselves; reaching this base version raises a trace failure.
            Trace.Fail("pvt_Draw must be overridden");
        }




        #region move/flip/rotate
#region pvt_SingleXXX commands

            /// <summary>
            /// Moves <see cref="CyShape"/> object by a delta distance.
            /// </summary>
            /// <param name="deltaX">Delta x distance.</param>
            /// <param name="deltaY">Delta y distance.</param>
        public override void pvt_SingleMoveBy(float deltaX, float deltaY)
        {
            // The delta itself is snapped with Normal mode, so a terminal that starts on the grid
            // stays on it.
            PointF pt = new PointF(deltaX, deltaY);

            pt = CyGfxMethods.SnapToGrid(pt, 6f, CySnapMode.Normal);

            Matrix m = GetMatrixMoveBy(pt);
            TransformMultiply(m, MatrixOrder.Append);

            if (m_annotation != null)
            {
                // Moves the annotation by the same snapped delta, so its offset from the terminal
                // is kept.
                m_annotation.pvt_SingleMoveBy(pt.X, pt.Y);
            }

            pvt_SetBoundsAndRefresh();
            // Raised after the bounds refresh, and it triggers ChangedConnectable if the contact
            // point moved.
            pvt_OnShapeChanged();
        }

        /// <summary>
        /// Flip <see cref="CyShape"/> object horizontally at a specific point.
        /// </summary>
        /// <param name="pt">Flip horizontal point.</param>
        public override void pvt_SingleFlipHorizontalAt(PointF pt)
        {
            // The pivot is snapped with Vector2 mode, and the annotation is flipped about that
            // same snapped pivot.
            pt = CyGfxMethods.SnapToGrid(pt, 6f, CySnapMode.Vector2);

            Matrix m = GetMatrixFlipHorizontalAt(pt);
            TransformMultiply(m, MatrixOrder.Append);

            if (m_annotation != null)
            {
                m_annotation.pvt_SingleFlipHorizontalAt(pt);
            }

            pvt_SetBoundsAndRefresh();
            pvt_OnShapeChanged();
        }

        /// <summary>
        /// Flip <see cref="CyShape"/> object vertically at a specific point.
        /// </summary>
        /// <param name="pt">Flip vertical point.</param>
        public override void pvt_SingleFlipVerticalAt(PointF pt)
        {
            // The same snapping and annotation handling as the horizontal flip, about the x axis
            // of the pivot.
            pt = CyGfxMethods.SnapToGrid(pt, 6f, CySnapMode.Vector2);

            Matrix m = GetMatrixFlipVerticalAt(pt);
            TransformMultiply(m, MatrixOrder.Append);

            if (m_annotation != null)
            {
                m_annotation.pvt_SingleFlipVerticalAt(pt);
            }

            pvt_SetBoundsAndRefresh();
            pvt_OnShapeChanged();
        }

        /// <summary>
        /// Rotate <see cref="CyShape"/> object at a specific angle and point.
        /// </summary>
        /// <param name="degrees">Degrees of angle.</param>
        /// <param name="pt">Rotate at point.</param>
        public override void pvt_SingleRotateAt(float degrees, PointF pt)
        {
            // The pivot is snapped with Infinite mode. The annotation rotates by the same angle
            // about the same pivot, so it stays in place relative to the terminal.
            pt = CyGfxMethods.SnapToGrid(pt, 6f, CySnapMode.Infinite);
            Matrix m = GetMatrixRotateAt(degrees, pt);
            TransformMultiply(m, MatrixOrder.Append);

            if (m_annotation != null)
            {
                m_annotation.pvt_SingleRotateAt(degrees, pt);
            }

            pvt_SetBoundsAndRefresh();
            pvt_OnShapeChanged();
        }

        /// <summary>
        /// Scale <see cref="CyShape"/> object at a specific angle and point.
        /// </summary>
        /// <param name="scaleX">Horizontal scale.</param>
        /// <param name="scaleY">Vertical scale.</param>
        /// <param name="center">Scale center point.</param>
        public override void pvt_SingleScaleAt(float scaleX, float scaleY, PointF center)
        {
            // on a terminal that can't be resized, we don't do anything.
        }

        #endregion
#endregion
        #region hit testing

        public override bool ContainedIn(RectangleF rect)
        {
            // True only if the whole edit area lies inside rect; just touching it is not enough.
            return rect.Contains(ActualEditBounds);
        }

        public override bool IsHitting(PointF pt_world)
        {
            // The hit test uses the stored edit bounds, not the contact point.
            return ActualEditBounds.Contains(pt_world);
        }

        public override RectangleF AlignBounds
        {
            get
            {
                return new RectangleF(Location, SizeF.Empty);
            }
        }

        public override bool IntersectsWith(RectangleF rect)
        {
            return ActualEditBounds.IntersectsWith(rect);

        }
        #endregion


        #region Edit things
        #region Edit commands
        /// <summary>
        /// The annotation enters edit mode before the base class does.
        /// </summary>
        public override void EditStart(bool creation)
        {
            if (m_annotation != null)
            {
                m_annotation.EditStart(creation);
            }
            
            base.EditStart(creation);
        }

        public override void EditCancel()
        {
            if (m_annotation != null)
            {
                m_annotation.EditCancel();
            }
            
            // The bounds are refreshed after the base class cancels, so they match the restored
            // state.
            base.EditCancel();
            pvt_SetBoundsAndRefresh();
        }

        public override void EditCommit()
        {
            if (m_annotation != null)
            {
                m_annotation.EditCancel();
            }

            base.EditCommit();
        }

        /// <summary>
        /// The annotation preview is drawn first, and the terminal's own preview paints over it.
        /// </summary>
        public override void EditDraw(PaintEventArgs e)
        {
            if (m_annotation != null)
            {
                m_annotation.EditDraw(e);
            }
            
            base.EditDraw(e);
        }

        #region Edit Scale
        /// <summary>
        /// Scales <see cref="CyShape"/> object by a delta x and y ratio.
        /// </summary>
        /// <param name="deltaX">Scale x ratio.</param>
        /// <param name="deltaY">Scale y ratio.</param>
        public override void EditScaleAt(float deltaX, float deltaY, PointF location)
        {
            if (m_annotation != null)
            {
                m_annotation.EditScaleAt(deltaX, deltaY, location);
            }
            
            base.EditScaleAt(deltaX, deltaY, location);
        }

        /// <summary>
        /// Scales <see cref="CyShape"/> object to a absolute x and y ratio.
        /// </summary>
        /// <param name="deltaX">Scale x ratio.</param>
        /// <param name="deltaY">Scale y ratio.</param>
        public override void EditScaleTo(float deltaX, float deltaY, PointF location)
        {
            if (m_annotation != null)
            {
                m_annotation.EditScaleTo(deltaX, deltaY, location);
            }
            
            base.EditScaleTo(deltaX, deltaY, location);
        }
        #endregion // edit scale
        #region EditMove
        /// <summary>
        /// Moves <see cref="CyShape"/> object a by delta x and y distance.
        /// </summary>
        /// <param name="deltaX">Delta x distance.</param>
        /// <param name="deltaY">Delta y distance.</param>
        public override void EditMoveBy(float deltaX, float deltaY)
        {
            if (m_annotation != null)
            {
                m_annotation.EditMoveBy(deltaX, deltaY);
            }
            
            base.EditMoveBy(deltaX, deltaY);

            if (m_annotation != null)
            {
                m_annotation.pvt_RefreshForMoveEdit();
            }
        }

        /// <summary>
        /// Moves <see cref="CyShape"/> object by a absolute x and y distance.
        /// </summary>
        /// <param name="deltaX">Delta x distance.</param>
        /// <param name="deltaY">Delta y distance.</param>
        public override void EditMoveTo(float deltaX, float deltaY)
        {
            // The same order as EditMoveBy, but for an absolute move.
            if (m_annotation != null)
            {
                m_annotation.EditMoveTo(deltaX, deltaY);
            }
            
            base.EditMoveTo(deltaX, deltaY);

            if (m_annotation != null)
            {
                m_annotation.pvt_RefreshForMoveEdit();
            }
        }
        #endregion // Edit move

        #region Edit rotate
        /// <summary>
        /// Rotates <see cref="CyShape"/> object by a specific degrees about a center point.
        /// </summary>
        /// <param name="degrees">Degrees of angle.</param>
        /// <param name="center">Center point of rotation.</param>
        public override void EditRotateAt(float degrees, PointF center)
        {
            if (m_annotation != null)
            {
                m_annotation.EditRotateAt(degrees, center);
            }
            
            base.EditRotateAt(degrees, center);
        }
        #endregion // edit rotate

        #endregion // edit commands

        /// <summary>
        /// Both return false, so terminals are not edited through global or local edit handles.
        /// </summary>
        public override bool CanEditGlobally { get { return false; } }
        public override bool CanEditLocally { get { return false; } }
        #endregion

        /// <summary>
        /// Only clears the annotation's z-order; the base implementation is not called.
        /// </summary>
        public override void pvt_InformClearZorder()
        {
            if (m_annotation != null)
            {
                m_annotation.ClearZorder();
            }
        }


        /// <summary>
        /// Adds to the base checks that an annotation is present.
        /// </summary>
        public override void AssertValid()
        {
            base.AssertValid();
            CyCarton c = this.Tag as CyCarton;
            object undoObj = c.UndoObj;
            Debug.Assert(m_annotation != null, "Annotation is null");
        }
        #region serialization

        /// <summary>
        /// Used when loading from an archive. The non-serialized fields are rebuilt by the
        /// [CyOnDeserializationFixup] method.
        /// </summary>
        protected CyTermShape(CyArchiver ar)
            : base(ar)
        {

        }

        public void WriteDescription(XmlWriter writer)
        {
            // Writes a "Terminal" element. The delegate writes the attributes and then the child
            // elements, and subclasses add to both through the two virtual methods.
            CyDescriptionFileWriter.WriteDescription(
                writer,
                this,
                "Terminal",
                delegate
                {
                    WriteDescriptionAttributes(writer);
                    WriteDescriptionElements(writer);
                });
        }

        protected virtual void WriteDescriptionAttributes(XmlWriter writer)
        {
            CySsModel.WriteTerminalAttributes(writer, Terminal);
        }

        protected virtual void WriteDescriptionElements(XmlWriter writer)
        {
            // The location written is the contact point, the same value exposed as Location.
            CyDescriptionFileWriter.WriteLocationElement(writer, ContactPoint);
        }

        #endregion // serialization

        #region Editing aggregate annotation
        /// <summary>
        /// Returns the terminal's naming error unchanged. The checked name it produces is
        /// discarded.
        /// </summary>
        public CyErr Validate(string newTermName)
        {
            GarreTecName checkName;
            CyErr err = Terminal.IsAssignableName(newTermName, out checkName);
            if (err.IsNotOK)
            {
                return err;
            }

            return CyErr.Ok;
        }

        /// <summary>
        /// Connectivity is marked dirty before the name changes. The rename itself is done by the
        /// terminal object, and nothing happens there when the terminal link is null.
        /// </summary>
        public void SetText(string newTermName)
        {
            ChangedConnectable();
            if (m_terminal != null)
            {
                m_terminal.pvt_SetNameFromTermShape(newTermName);
            }
        }

        /// <summary>
        /// Sets the annotation's text directly, then reapplies the subclass styles.
        /// </summary>
        internal void SetNameFromTerminal(string name)
        {
            ChangedConnectable();
            if (m_annotation != null)
            {
                m_annotation.JamDisplayText(name);
            }
            SetupStyles();
        }

        /// <summary>
        /// Needs Carton and its model to be set.
        /// </summary>
        private CyErr IsAvailableTermName(string canonicalName)
        {
            return Model.IsAvailableTermName(canonicalName);
        }

        public string DisplayKind
        {
            get { return "terminal"; }
        }

        #endregion // Editing aggregate annotation
        #region bossing peon
        /// <summary>
        /// The field is cleared before DetachBoss runs, so during detaching this shape already
        /// reports no annotation. The Boss check skips annotations that are already detached.
        /// </summary>
        public void DetachPeon()
        {
            CyAttachedAnnotation thisGuyIRuined = m_annotation;
            m_annotation = null;
            if (thisGuyIRuined != null && thisGuyIRuined.Boss != null)
            {
                thisGuyIRuined.DetachBoss();
            }

            pvt_SetBoundsAndRefresh();
            pvt_OnShapeChanged();
        }

        /// <summary>
        /// Does nothing when there is no annotation. When an editor supporter is present, the show
        /// or hide is finished as an undoable change.
        /// </summary>
        public void ShowHidePeon(bool show)
        {
            if (Peon != null)
            {
                Peon.Visible = show;
                pvt_SetBoundsAndRefresh();
                pvt_OnShapeChanged();

                if (!show && Peon.IsOnCanvas)
                {
                    // Clear out any selected items on the canvas as they are no longer visible.
                    Canvas.SetSelectedItems(CySelectionTypes.ShowTransform, Peon);
                }
                if (m_editorSupporter != null)
                {
                    m_editorSupporter.FinishedUndoableModify();
                }
            }
        }
        
        #endregion

        #region ICyBossShape
        /// <summary>
        /// Chooses where the owner line meets the terminal. The terminal's preview bounds are grown
        /// by 4/zoom on every side, and of the left, top, right and bottom edge midpoints the one
        /// nearest the annotation's center wins; ties keep the earlier candidate. For example,
        /// bounds (0,0,10,10) at zoom 1 become (-4,-4,18,18); with the annotation centered at
        /// (30,6) the right midpoint (14,5) wins at about 16.0.
        /// </summary>
        PointF ICyBossShape.OwnerLineCentroid
        {
            get
            {
                RectangleF peonBounds = CyGfxMethods.MakeWidthHeightPositive(Peon.EditPreviewEditBounds());
                PointF peonCenter = peonBounds.Location;
                peonCenter.X += peonBounds.Width/2f;
                peonCenter.Y += peonBounds.Height/2f;
                PointF bestPt = new PointF();
                PointF tryPt = new PointF();
                // Off a canvas the zoom is taken as 1, so the margin is 4 world units.
                float zoom = IsOnCanvas ? Canvas.ZoomScale:1f;
                RectangleF bounds = RectangleF.Inflate(EditPreviewEditBounds(), 4.0f/zoom, 4.0f/zoom);
                bounds = CyGfxMethods.MakeWidthHeightPositive(bounds);
                bestPt.X = bounds.X;
                bestPt.Y = bounds.Y + bounds.Height / 2;
                tryPt.X = bounds.X + bounds.Width/2;
                tryPt.Y = bounds.Y;

                if (CyMath.Distance(peonCenter, tryPt) < CyMath.Distance(peonCenter, bestPt))
                {
                    bestPt = tryPt;
                }
                tryPt.X = bounds.X + bounds.Width;
                tryPt.Y = bounds.Y + bounds.Height / 2;
                if (CyMath.Distance(peonCenter, tryPt) < CyMath.Distance(peonCenter, bestPt))
                {
                    bestPt = tryPt;
                }
                tryPt.X = bounds.X + bounds.Width / 2;
                tryPt.Y = bounds.Y + bounds.Height;
                if (CyMath.Distance(peonCenter, tryPt) < CyMath.Distance(peonCenter, bestPt))
                {
                    bestPt = tryPt;
                }
                return bestPt;
            }

        }

        bool ICyBossShape.Selected
        {
            get { return Selected; }
        }

        CyCanvas ICyBossShape.Canvas
        {
            get { return Canvas; }
        }

        CyShape ICyBossShape.Parent
        {
            get { return Parent; }
        }

        bool ICyBossShape.Editing
        {
            get { return Editing; }
        }
        
        RectangleF ICyBossShape.EditPreviewEditBounds()
        {
            return EditPreviewEditBounds();
        }
        #endregion

        #region ICyConnectable
        /// <summary>
        /// A terminal connects at a single point, Point1; Point2 is always the default point.
        /// </summary>
        public CyConnType ConnType
        {
            get { return CyConnType.POINT; }
        }

        /// <summary>
        /// Hidden terminals cannot be connected.
        /// </summary>
        public bool IsConnectable
        {
            get { return Visible; }
        }

        bool ICyConnectable.Visible
        {
            get { return Visible; }
        }

        public CyTermDir TermDir
        {
            get { return m_termDir; }
        }

        public bool IsTerminal
        {
            get { return true; }
        }

        public bool IsWire
        {
            get { return false; }
        }

        public bool IsSheetConn
        {
            get { return false; }
        }


        /// <summary>
        /// Decided by the kind of the carton's undo object, so it requires the carton to be set.
        /// </summary>
        public bool IsInstTerm
        {
            get { return Carton.UndoObj is CyInst; }
        }
    
        public bool IsSchematicTerm
        {
            get { return m_terminal is CySchematicTerminal; }
        }

        public CyTerminal AsTerminal
        {
            get { return Terminal; }
        }

        public CySheet Sheet
        {
            get { return Carton.Sheet;}
        }
        
        /// <summary>
        /// Inside a composite parent, the child index is appended: a carton named "T1" at child
        /// index 2 gives "T1.2".
        /// </summary>
        public string ShapeName
        {
            get
            {
                if(Shape.Parent != null && Shape.Parent is CyCompositeShape)
                {
                    return string.Format("{0}.{1}", Carton.ShapeName, (Shape.Parent as CyCompositeShape).GetChildShapeIndex(Shape));
                }
                return Carton.ShapeName;
            }
        }
        
        public PointF Point1 
        { 
            get { return ContactPoint; }
        }
        
        /// <summary>
        /// Always (0,0); a point connectable uses only Point1.
        /// </summary>
        public PointF Point2 
        { 
            get { return new PointF(); }
        }

        public CyBox Box
        {
            get { return m_box; }
        }

        public bool IsDot1
        {
            get { return m_isDot; }
            set { m_isDot = value; }
        }

        /// <summary>
        /// Always false, and assignments are ignored.
        /// </summary>
        public bool IsDot2
        {
            get { return false; }
            set { }
        }

        public bool IsConnected
        {
            get { return m_isConnected; }
            set { m_isConnected = value; }
        }

        public string EffectiveName { get { return m_effectiveName; } }

        void ICyConnectable.pvt_SetEffectiveName(string value)
        {
            m_effectiveName = value;
        }

        public string StickyAutoName { get { return m_stickyAutoName; } set { m_stickyAutoName = value; } }

        [CyNonSerializable]
        private string m_effectiveName;
        [CyNonSerializable]
        private bool m_isDot;

        [CyNonSerializable]
        private bool m_isConnected;

        /// <summary>
        /// Non-null only between AcceptConnectable and RejectConnectable. ChangedConnectable and
        /// the two clean methods do nothing while it is null, and the enumerators require it.
        /// </summary>
        [CyNonSerializable]
        private CyConnNode m_connNode;

        /// <summary>
        /// Compared in pvt_OnShapeChanged to detect a moved contact point.
        /// </summary>
        [CyNonSerializable]
        private PointF m_priorContactPoint;
        
        private string m_stickyAutoName; // only serialized in == operation.


        GarreTecName ICyConnectable.UserName
        {
            get { return Terminal.FullName; }
        }

        #region CyICatalogObject

        /// <summary>
        /// Requires the model to be a CySchematic. The node is taken from the schematic before the
        /// terminal is added as a merge candidate.
        /// </summary>
        public void AcceptConnectable()
        {
            m_connNode = Schematic.GetConnNode(this);

            // all siblings are being candidates for merging.  This only applies
            // to terminals on Issuers.  Do not change state of the network yet.
            Schematic.AddMergeCandidate(this);
        }

        /// <summary>
        /// Clearing the highlight refreshes the outermost parent. The node goes back to the
        /// schematic before the field is cleared and the candidate is removed.
        /// </summary>
        public void RejectConnectable()
        {
            HasHighlight = false;
            CySchematic.PutConnNode(m_connNode);
            Schematic.RemoveMergeCandidate(this);
            m_connNode = null;
        }

        /// <summary>
        /// Marks the node dirty and queues both this terminal and each of its current neighbors, so
        /// both sides of any existing connection are merged again.
        /// </summary>
        public void ChangedConnectable()
        {
            if (m_connNode != null)
            {
                m_connNode.State = CyConnState.DIRTY;
                Schematic.AddMergeCandidate(this);
                AddNeighbors();

            }
        }

        /// <summary>
        /// Enumerating this walks m_connNode's neighbors. The only caller has already checked that
        /// the node is non-null.
        /// </summary>
        private void AddNeighbors()
        {
            foreach (ICyConnectable conn in this)
            {
                Schematic.AddMergeCandidate(conn);
            }
        }

        public void pvt_CleanConnectInfo()
        {
            // called by ConnNode.PurgeCleanables
            if (m_connNode != null)
            { m_connNode.State = CyConnState.CLEAN; }
        }

        public void pvt_CleanNeighbors()
        {
            // called by ConnNode.PurgeCleanables
            if (m_connNode != null)
            { m_connNode.pvt_CleanNeighbors();  }
        }

        object ICyConnectable.pvt_ConnNode
        {
            get { return m_connNode; }
        }
        #endregion // CyICatalogObject

        #region IEnumerable<ICyConnectable>
        /// <summary>
        /// Requires m_connNode to be set.
        /// </summary>
        public IEnumerator<ICyConnectable> GetScrumEnumerator()
        {
            return m_connNode.GetScrumEnumerator();
        }

        public IEnumerator<ICyConnectable> GetEnumerator()
        {
            return m_connNode.pvt_GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion
        #endregion

        /// <summary>
        /// Rebuilds the contact point and box from the loaded matrix, as TransformMultiply does.
        /// The prior point is seeded so that the first shape change after loading does not count as
        /// a move. Bounds are refreshed, but no shape change is raised.
        /// </summary>
        [CyOnDeserializationFixup]
        void DeserializationFixup(CyInstanceDesc id, CyClassDesc cd)
        {
            m_contactPoint = new PointF(MyTransform.OffsetX, MyTransform.OffsetY);
            m_box = new CyBox(
                ContactPoint.X, ContactPoint.Y, ContactPoint.X, ContactPoint.Y
                );

            m_priorContactPoint = ContactPoint;

            if (m_annotation != null)
            {
                m_annotation.CustomEditor = new CyTerminalNameEditor();
            }
            pvt_SetBoundsAndRefresh();
        }

        internal void PostDeserializeFixup()
        {
            if (m_terminal == null)
            {
                // Reads m_tag directly, cast to CyCarton, because the terminal is taken from the
                // carton's undo object.
                m_terminal = ((CyCarton)m_tag).UndoObj as CyTerminal;
            }

            // Clears the carton's ShapeTagsAsString after every fixup.
            Carton.ShapeTagsAsString = string.Empty;
        }

        #region Dispose methods
        protected override void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                // A new delegate for the same method on the same instance compares equal to the
                // one added, so this removes the subscription.
                if (Peon != null)
                    Peon.ShapeChanged -= new EventHandler(peon_ShapeChanged);

                if (m_annotation != null)
                {
                    m_annotation.Dispose();
                }

                // Going through the Framework setter unregisters this shape's command handlers.
                Framework = null;

            }

            base.Dispose(wasUser);
        }
        #endregion
        #region ICyClipable implementation

        /// <summary>
        /// The terminal link comes first, then styles, then the subscription to annotation changes.
        /// Requires an annotation.
        /// </summary>
        public void FixupAfterPasteOrUndo()
        {
            PostDeserializeFixup();
            SetupStyles();
            Peon.ShapeChanged += new EventHandler(peon_ShapeChanged);
        }

        #endregion // ICyClipable implementation

        #region ICyPropEdit implementation
        [CyNonSerializable]
        private IDrateZaupporter m_editorSupporter;
        public IDrateZaupporter EditorSupporter 
        { 
            get { return m_editorSupporter; }
            set { m_editorSupporter = value; }
        }
        /// <summary>
        /// Exposes the effective name as read-only, plus direction and type. Import ignores every
        /// incoming value.
        /// </summary>
        public CyPropBag Export()
        {
            CyPropBag props = new CyPropBag();

            CyPropDescriptor eff = new CyPropDescriptor(typeof(string), "Effective Name", this.EffectiveName,
                                                        "Computed name", "Terminal", "Connection");
            eff.SetReadOnly(true);
            props.AddProp(eff);

            props.AddProp(new CyPropDescriptor("Direction", Direction,
                                               "The terminal's direction.",
                                               "Terminal", "Direction", true));

            props.AddProp(new CyPropDescriptor("Type", TermType,
                                               "The terminal's type.",
                                               "Terminal", "Type", true));
                                                        


            return props;
        }

        public void Import(CyPropBag propBag)
        {
            // nothing to do here -- the properties are read-only.
            
        }
        #endregion

        #region ICyShape

        public BarCommandLink[] CommandLinks
        {
            get { return m_links; }
        }

        public virtual NorleNoFramework Framework
        {
            get
            {
                return m_framework;
            }
            // Handlers registered with the old framework are dropped before switching. A new
            // framework gets one command link and a handler for EditTermNameId.
            set
            {
                if (m_framework != null)
                {
                    m_framework.UnregisterAllCommandHandlers(this);
                }
                
                m_framework = value;

                if (m_framework != null)
                {
                    CyButtonCommand cmd = CyButtonCommand.Obtain(m_framework, EditTermNameId,
                        GarreTecResource.EditNameAndWidthCmdText);
                    m_links = new BarCommandLink[] 
                    {
                        cmd.CreateCommandLink(true),
                    };

                    m_framework.RegisterCommandHandler(EditTermNameId, this, EditTermNameClicked);
                }
            }
        }
        [CyNonSerializable]
        private NorleNoFramework m_framework;

        public void Evaluate(CySsModel model)
        {
        }

        public CyShape Shape
        {
            get { return this; }
        }

        public bool IsBasicShape
        {
            get { return false; }
        }

        public bool EditorControlsFillStyle { get { return false; } }
        public bool EditorControlsLineStyle { get { return false; } }
        #endregion ICyShape

        /// <summary>
        /// One command ID shared by all terminal shapes.
        /// </summary>
        [CyNonSerializable]
        public static readonly CyCommandID EditTermNameId = CyCommandID.ObtainID(GarreTecResource.ShapeCategory, GarreTecResource.EditTermNameCmdName);

        /// <summary>
        /// Invokes the handler directly, with no check of IsValid.
        /// </summary>
        public void Execute(EventHandler<CyCommandClickedEventArgs> handler, object sender, CyCommandClickedEventArgs e)
        {
            handler(sender, e);
        }

        /// <summary>
        /// Nothing happens without an editor supporter; otherwise the annotation is put into text
        /// edit mode.
        /// </summary>
        void EditTermNameClicked(object sender, CyCommandClickedEventArgs e)
        {
            if (this.m_editorSupporter != null)
            {
                m_editorSupporter.PutAnnotationInEditMode(m_annotation);
            }
        }

        /// <summary>
        /// Font and color come from application settings. The annotation starts at PointF.Empty
        /// with a default StringFormat, so the caller must position it.
        /// </summary>
        public static CyAttachedAnnotation CreateAnnotation(string text, out CyStyle defaultStyle)
        {
            defaultStyle = new CyStyle(null, new SolidBrush(CyApp.AquireSettings<GarreTecSettings>().TerminalFontColor));
            
            CyAttachedAnnotation annotation = new CyAttachedAnnotation(text, PointF.Empty,
                                                         CyApp.AquireSettings<GarreTecSettings>().TerminalFont,
                                                         new StringFormat());
            return annotation;
        }
        #region ICyTextFashionConsultant implementation
        /// <summary>
        /// The editor supporter's shape preferences take priority over the application settings;
        /// the color getter below follows the same rule.
        /// </summary>
        Font ICyTextFashionConsultant.GetFont()
        {
            if (EditorSupporter != null)
            {
                ICyShapePreferences prefs = EditorSupporter.ShapePreference;
                
                return prefs.TerminalFont;
            }
            return S3DbSettings.TerminalFont;
        }
        Color ICyTextFashionConsultant.GetFontColor()
        {
            if (EditorSupporter != null)
            {
                ICyShapePreferences prefs = EditorSupporter.ShapePreference;
                return prefs.TerminalFontColor;
            }
            return S3DbSettings.TerminalFontColor;
            

        }

        
        #endregion
        #region ICyModelHighlightShape implementation
        public bool HasHighlight
        {
            get { return m_hasHighlight; }
            set
            {
                // Only a real change triggers a refresh, and the refresh goes to the outermost
                // parent, found by walking up Parent.
                bool bChanged = !(m_hasHighlight == value);
                m_hasHighlight = value;
                if (bChanged)
                {
                    CyShape z = this;
                    while (z.Parent != null)
                    {
                        z = z.Parent;

                    }
                    z.pvt_SetBoundsAndRefresh();
                }
            }
        }
        #endregion

        #region ICyGdeFormatShape implementation
        /// <summary>
        /// The terminal's own descriptors come first, followed by the annotation's when it supports
        /// boss/peon formatting.
        /// </summary>
        public IEnumerable<CyPropDescriptor> FormatDescriptors
        {
            get
            {
                CyVector<CyPropDescriptor> ret = new CyVector<CyPropDescriptor>(LocalFormatDescriptors);
                if (Peon is ICyBossPeonFormatShape)
                {
                    ret.AddRange(((ICyBossPeonFormatShape)Peon).LocalFormatDescriptors);
                }
                return ret;
            }
        }

        public bool FormatDescriptorsChanged(System.ComponentModel.PropertyDescriptorCollection descriptors)
        {
            bool ret = HaveLocalFormatDescriptorsChanged(descriptors);
            if (Peon is ICyBossPeonFormatShape)
            {
                // A non-short-circuit OR, so the annotation's check runs even when the terminal
                // already reported a change.
                ret |= ((ICyBossPeonFormatShape)Peon).HaveLocalFormatDescriptorsChanged(descriptors);
            }
            return ret;
        }

        public void  ApplyFormatDescriptorsChanges(System.ComponentModel.PropertyDescriptorCollection descriptors)
        {
            ApplyLocalFormatDescriptorsChanges(descriptors);
            if (Peon is ICyBossPeonFormatShape)
            {
                ((ICyBossPeonFormatShape)Peon).ApplyLocalFormatDescriptorsChanges(descriptors);
            }
        }

        


        #endregion

        #region ICyBossPeonFormatShape implementation

        /// <summary>
        /// Direction and type only; subclasses can extend the list.
        /// </summary>
        public virtual IEnumerable<CyPropDescriptor> LocalFormatDescriptors
        {
            get {
                CyVector<CyPropDescriptor> ret = new CyVector<CyPropDescriptor>();
                ret.Add(new CyPropDescriptor(GarreTecResource.Direction, TermDir, string.Empty, GarreTecResource.Terminal, "Direction", true));
                ret.Add(new CyPropDescriptor(GarreTecResource.Type, TermType, string.Empty, GarreTecResource.Terminal, "Type", true));
                return ret;
            }
        }

        /// <summary>
        /// The base terminal never reports a format change, and ApplyLocalFormatDescriptorsChanges
        /// applies nothing.
        /// </summary>
        public virtual bool HaveLocalFormatDescriptorsChanged(System.ComponentModel.PropertyDescriptorCollection descriptors)
        {
            return false;
        }

        public virtual void  ApplyLocalFormatDescriptorsChanges(System.ComponentModel.PropertyDescriptorCollection descriptors)
        {

	    }

        #endregion
        #region ICyGdeShapeWithToolTip implementation

        /// <summary>
        /// Builds three lines: effective name, type display name and direction display name.
        /// </summary>
        void ICyGdeShapeWithToolTip.UpdateToolTipText()
        {
            StringBuilder sb = new StringBuilder();    
            sb.Append(GarreTecResource.EffectiveName).Append(": ").AppendLine(EffectiveName);
            sb.Append(GarreTecResource.Type).Append(": ").AppendLine(CyTerminal.GetTermTypeDisplayName(TermType));
            sb.Append(GarreTecResource.Direction).Append(": ").AppendLine(CyTerminal.GetTermDirDisplayName(TermDir));
            ToolTipText = sb.ToString();

        }
        #endregion

        public bool HandlesEdits
        {
            get { return false; }

        }

        public CyErr PeonEdit(IDrateZaupporter editorSupporter)
        {
            return CyErr.Ok;
        }

        #region ICyGdeShape members

        /// <summary>
        /// Only the canonical name is searchable; includeHiddenText has no effect.
        /// </summary>
        IEnumerable<string> ICyGdeShape.GetSearchableText(bool includeHiddenText)
        {
            return new string[] { Terminal.CanonicalName };
        }

        string ICyGdeShape.GetHumanReadableDocLocName(string shapeName)
        {
            // The prefix depends on the terminal kind: base name "clk" on a schematic terminal
            // gives "SchTerm:clk", and anything that is neither schematic nor instance gets
            // "SymTerm:".
            if (Terminal.IsSchematicTerminal)
                return "SchTerm:" + Terminal.BaseName;
            else if (Terminal.IsInstTerminal)
                return "InstTerm:" + Terminal.BaseName;
            else
                return "SymTerm:" + Terminal.BaseName;
        }

        #endregion
    }
}
