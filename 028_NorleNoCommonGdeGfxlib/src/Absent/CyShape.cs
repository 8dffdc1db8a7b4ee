using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NorleNo.Common.Base;

namespace NorleNo.Common.GdeGfxlib
{
    /// <summary>
    /// Base of every shape on a CyCanvas. A shape keeps its outline in m_gpath (world
    /// coordinates), caches its edit, display and hit-test bounds, carries five styles (normal,
    /// selected, active, editing, disabled) and its status, and is changed through the
    /// pvt_SingleXXX operations. An edit session (EditStart .. EditCommit or EditCancel) records
    /// moves, scales and rotations as a preview and applies them only on commit.
    /// </summary>
    [CyTypeMapper]
    [Guid("3999E0E7-399A-4227-B3F3-9AF6751F44E2")]
    [CySerializable(Version = 1)]
    public abstract class CyShape : IDisposable, IComparable<CyShape>
    {
        /// <summary>Width of the shadow drawn around a selected shape.</summary>
        private const float SelectionShadowWidth = 4f;

        [CyNonSerializable]
        protected GraphicsPath m_gpath;

        private CyStyle m_styleNormal;
        private CyStyle m_styleSelected;
        private CyStyle m_styleActive;
        private CyStyle m_styleEditing;
        private CyStyle m_styleDisabled;

        private bool m_visible = true;
        private bool m_enabled = true;
        private bool m_selectable = true;
        private bool m_editable = true;
        private bool m_backgroundInteractive;
        private string m_toolTipText;
        /// <summary>Words a drawing gives its shapes (e.g. the analog device picture's "wire:name" and styling tags).</summary>
        private List<string> m_keywords;

        [CyNonSerializable] protected object m_tag;
        [CyNonSerializable] private bool m_selected;
        [CyNonSerializable] private bool m_active;
        [CyNonSerializable] private bool m_editing;
        [CyNonSerializable] private CyLayer m_layer;
        [CyNonSerializable] private int m_zorder = -1;
        [CyNonSerializable] private CyShape m_parent;
        [CyNonSerializable] private RectangleF m_editBounds;
        [CyNonSerializable] private RectangleF m_maxDisplayBounds;
        [CyNonSerializable] private RectangleF m_maxHitTestBounds;
        [CyNonSerializable] private RectangleF m_editRefreshBounds;
        [CyNonSerializable] private string m_substitutedFonts;
        [CyNonSerializable] private string m_replaceFont;
        [CyNonSerializable] internal CyQuadTreeStatus m_quadTreeStatus;

        [field: CyNonSerializable] public event EventHandler ShapeChanged;
        [field: CyNonSerializable] public event EventHandler VisibleChanged;
        [field: CyNonSerializable] public event EventHandler EnabledChanged;
        [field: CyNonSerializable] public event EventHandler MouseEnter;
        [field: CyNonSerializable] public event EventHandler MouseLeave;
        [field: CyNonSerializable] public event EventHandler MouseHover;
        [field: CyNonSerializable] public event MouseEventHandler MouseMove;
        [field: CyNonSerializable] public event MouseEventHandler MouseDown;
        [field: CyNonSerializable] public event MouseEventHandler MouseUp;
        [field: CyNonSerializable] public event MouseEventHandler MouseClick;
        [field: CyNonSerializable] public event MouseEventHandler MouseDoubleClick;
        [field: CyNonSerializable] public event EventHandler Click;
        [field: CyNonSerializable] public event EventHandler DoubleClick;
        [field: CyNonSerializable] public event KeyEventHandler KeyDown;
        [field: CyNonSerializable] public event KeyPressEventHandler KeyPress;
        [field: CyNonSerializable] public event KeyEventHandler KeyUp;

        #region Construction
        protected CyShape(CyArchiver ar)
        {
        }

        protected CyShape()
        {
            m_styleNormal = new CyStyle(new CyPen(Color.Black, 1f), null);
            m_styleSelected = new CyStyle(new CyPen(Color.Blue, 1f), null);
            m_styleActive = new CyStyle(new CyPen(Color.DarkBlue, 1f), null);
            m_styleEditing = new CyStyle(new CyPen(Color.Gray, 1f), null);
            m_styleDisabled = new CyStyle(new CyPen(Color.DarkGray, 1f), null);
        }

        protected CyShape(CyShape src, ICyCloneHelper helper)
        {
            helper.AddToMap(src, this);
            m_gpath = (src.m_gpath == null) ? null : (GraphicsPath)src.m_gpath.Clone();
            m_styleNormal = src.m_styleNormal;
            m_styleSelected = src.m_styleSelected;
            m_styleActive = src.m_styleActive;
            m_styleEditing = src.m_styleEditing;
            m_styleDisabled = src.m_styleDisabled;
            m_visible = src.m_visible;
            m_enabled = src.m_enabled;
            m_selectable = src.m_selectable;
            m_editable = src.m_editable;
            m_backgroundInteractive = src.m_backgroundInteractive;
            m_toolTipText = src.m_toolTipText;
            m_editBounds = src.m_editBounds;
            m_maxDisplayBounds = src.m_maxDisplayBounds;
            m_maxHitTestBounds = src.m_maxHitTestBounds;
        }
        #endregion

        #region Placement
        public CyLayer Layer { get { return m_layer; } }

        /// <summary>The canvas of the shape's layer, or of its composite parent.</summary>
        public CyCanvas Canvas
        {
            get
            {
                if (m_layer != null)
                {
                    return m_layer.Canvas;
                }
                return (m_parent != null) ? m_parent.Canvas : null;
            }
        }

        public bool IsOnCanvas { get { return Canvas != null; } }

        /// <summary>The composite shape this shape belongs to, or null for a shape on a layer.</summary>
        public CyShape Parent
        {
            get { return m_parent; }
            internal set { m_parent = value; }
        }

        public int Zorder { get { return m_zorder; } }

        public void pvt_SetZorder(int zorder)
        {
            m_zorder = zorder;
        }

        public void ClearZorder()
        {
            m_zorder = -1;
            pvt_InformClearZorder();
        }

        public virtual void pvt_InformClearZorder()
        {
        }

        public virtual void pvt_SetLayer(CyLayer layer, bool propogateToPeon)
        {
            m_layer = layer;
        }
        #endregion

        #region Status
        public bool Selected { get { return m_selected; } }

        internal bool pvt_Selected
        {
            set
            {
                if (m_selected != value)
                {
                    m_selected = value;
                    pvt_OnStatusChanged(new CyStatusChangedEventArgs(CyStatus.SELECTED));
                }
            }
        }

        public bool Active { get { return m_active; } }

        public bool pvt_Active
        {
            set
            {
                if (m_active != value)
                {
                    m_active = value;
                    pvt_OnStatusChanged(new CyStatusChangedEventArgs(CyStatus.ACTIVE));
                }
            }
        }

        public bool Editing { get { return m_editing; } }

        public bool Visible
        {
            get { return m_visible; }
            set
            {
                if (m_visible != value)
                {
                    m_visible = value;
                    Invalidate();
                    if (VisibleChanged != null) VisibleChanged(this, EventArgs.Empty);
                }
            }
        }

        public bool Enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled != value)
                {
                    m_enabled = value;
                    Invalidate();
                    if (EnabledChanged != null) EnabledChanged(this, EventArgs.Empty);
                }
            }
        }

        public bool Selectable
        {
            get { return m_selectable; }
            set
            {
                m_selectable = value;
                pvt_InformSelectable(value);
            }
        }

        public bool Editable
        {
            get { return m_editable; }
            set
            {
                m_editable = value;
                pvt_InformEditable(value);
            }
        }

        public object Tag
        {
            get { return m_tag; }
            set
            {
                m_tag = value;
                pvt_InformTag(value);
            }
        }

        /// <summary>A shape on the background layer answers hit-tests only when this is set.</summary>
        public bool BackgroundInteractive
        {
            get { return m_backgroundInteractive; }
            set { m_backgroundInteractive = value; }
        }

        public virtual string ToolTipText
        {
            get { return m_toolTipText; }
            set { m_toolTipText = value; }
        }

        /// <summary>A font family that was asked for on load and is not installed.</summary>
        public string SubstitutedFonts
        {
            get { return m_substitutedFonts; }
            set { m_substitutedFonts = value; }
        }

        /// <summary>The family used in place of SubstitutedFonts.</summary>
        public string ReplaceFont
        {
            get { return m_replaceFont; }
            set { m_replaceFont = value; }
        }

        protected virtual void pvt_InformSelectable(bool value)
        {
        }

        protected virtual void pvt_InformEditable(bool value)
        {
        }

        protected virtual void pvt_InformTag(object newTag)
        {
        }

        public virtual void pvt_OnStatusChanged(CyStatusChangedEventArgs e)
        {
            Invalidate();
        }

        public virtual void UpdateFromPreferences()
        {
        }

        public virtual void AssertValid()
        {
            Debug.Assert(m_layer == null || CyLayer.IsConsistentZorder(this), "shape z-order does not match its layer");
        }

        public virtual string UserFriendlyIdentification
        {
            get { return GetType().Name; }
        }
        #endregion

        #region Styles
        public CyStyle StyleNormal
        {
            get { return m_styleNormal; }
            set { m_styleNormal = value; Invalidate(); }
        }

        public CyStyle StyleSelected
        {
            get { return m_styleSelected; }
            set { m_styleSelected = value; Invalidate(); }
        }

        public CyStyle StyleActive
        {
            get { return m_styleActive; }
            set { m_styleActive = value; Invalidate(); }
        }

        public CyStyle StyleEditing
        {
            get { return m_styleEditing; }
            set { m_styleEditing = value; Invalidate(); }
        }

        public CyStyle StyleDisabled
        {
            get { return m_styleDisabled; }
            set { m_styleDisabled = value; Invalidate(); }
        }

        /// <summary>Sets all five styles; bounds are recalculated because outline widths may differ.</summary>
        public void SetAllStyles(CyStyle active, CyStyle disabled, CyStyle editing, CyStyle normal, CyStyle selected, bool refresh)
        {
            m_styleActive = active;
            m_styleDisabled = disabled;
            m_styleEditing = editing;
            m_styleNormal = normal;
            m_styleSelected = selected;
            if (refresh)
            {
                pvt_SetBoundsAndRefresh();
            }
        }

        /// <summary>Sets the style of one status.</summary>
        public void SetStyle(CyStyleType type, CyStyle style)
        {
            switch (type)
            {
                case CyStyleType.Normal: StyleNormal = style; break;
                case CyStyleType.Selected: StyleSelected = style; break;
                case CyStyleType.Active: StyleActive = style; break;
                case CyStyleType.Editing: StyleEditing = style; break;
                default: StyleDisabled = style; break;
            }
        }

        /// <summary>The five styles in the order of the overload above: active, disabled, editing, normal, selected.</summary>
        public void SetAllStyles(CyStyle[] styles)
        {
            SetAllStyles(styles[0], styles[1], styles[2], styles[3], styles[4], true);
        }

        /// <summary>One style for every status.</summary>
        public void SetAllStyles(CyStyle style)
        {
            SetAllStyles(style, style, style, style, style, true);
        }

        /// <summary>The style for the current status: disabled, editing, active, selected, normal.</summary>
        protected virtual CyStyle GetCurrentStyle()
        {
            CyStyle style;
            if (!Enabled) style = m_styleDisabled;
            else if (Editing) style = m_styleEditing;
            else if (Active) style = m_styleActive;
            else if (Selected) style = m_styleSelected;
            else style = m_styleNormal;
            return style ?? m_styleNormal ?? CyGfxMethods.DefaultStyle;
        }

        internal CyStyle pvt_CurrentStyle
        {
            get { return GetCurrentStyle(); }
        }
        #endregion

        #region Bounds
        public GraphicsPath GPath { get { return m_gpath; } }

        public RectangleF EditBounds { get { return m_editBounds; } }

        public RectangleF MaxDisplayBounds { get { return m_maxDisplayBounds; } }

        public RectangleF MaxHitTestBounds { get { return m_maxHitTestBounds; } }

        public virtual RectangleF AlignBounds { get { return EditBounds; } }

        public virtual PointF Location { get { return EditBounds.Location; } }

        public virtual PointF Center
        {
            get
            {
                RectangleF r = EditBounds;
                return new PointF(r.X + r.Width / 2, r.Y + r.Height / 2);
            }
        }

        public virtual RectangleF pvt_CalcEditBounds()
        {
            return (m_gpath == null) ? RectangleF.Empty : CalcEditBoundsFromGPath(m_gpath);
        }

        public virtual RectangleF pvt_CalcDisplayBounds(CyStyle style)
        {
            return (m_gpath == null) ? RectangleF.Empty : CalcMaxDisplayBoundsFromGPath(m_gpath, style);
        }

        /// <summary>The union of the display bounds under every style, plus the selection shadow.</summary>
        public virtual RectangleF pvt_CalcMaxDisplayBounds()
        {
            RectangleF bounds = RectangleF.Empty;
            foreach (CyStyle style in new CyStyle[] { m_styleNormal, m_styleSelected, m_styleActive, m_styleEditing, m_styleDisabled })
            {
                bounds = Union(bounds, pvt_CalcDisplayBounds(style));
            }
            if (!bounds.IsEmpty)
            {
                bounds.Inflate(SelectionShadowWidth, SelectionShadowWidth);
            }
            return bounds;
        }

        public virtual RectangleF pvt_CalcMaxHitTestBounds()
        {
            return m_maxDisplayBounds;
        }

        public static RectangleF CalcEditBoundsFromGPath(GraphicsPath path)
        {
            return (path == null || path.PointCount == 0) ? RectangleF.Empty : path.GetBounds();
        }

        /// <summary>The path's bounds grown by the style's whole outline width (joins can stick out).</summary>
        public static RectangleF CalcMaxDisplayBoundsFromGPath(GraphicsPath path, CyStyle style)
        {
            if (path == null || path.PointCount == 0)
            {
                return RectangleF.Empty;
            }
            RectangleF bounds = path.GetBounds();
            float outline = (style == null) ? 1f : Math.Max(style.OutlineWidth, 1f);
            bounds.Inflate(outline, outline);
            return bounds;
        }

        public static RectangleF UnionMaxDisplayBounds(IEnumerable<CyShape> shapes)
        {
            RectangleF bounds = RectangleF.Empty;
            foreach (CyShape shape in shapes)
            {
                bounds = Union(bounds, shape.MaxDisplayBounds);
            }
            return bounds;
        }

        internal static RectangleF Union(RectangleF a, RectangleF b)
        {
            if (a.IsEmpty) return b;
            if (b.IsEmpty) return a;
            return RectangleF.Union(a, b);
        }

        /// <summary>
        /// Recalculates the cached bounds, moves the shape within its layer's quad tree when its
        /// hit-test bounds changed, lets a composite parent recalculate, and repaints old and new
        /// areas.
        /// </summary>
        public void pvt_SetBoundsAndRefresh()
        {
            if (SuspendSetBoundsAndRefresh)
            {
                return;
            }
            RectangleF oldDisplay = m_maxDisplayBounds;
            RectangleF oldHit = m_maxHitTestBounds;
            m_editBounds = pvt_CalcEditBounds();
            m_maxDisplayBounds = pvt_CalcMaxDisplayBounds();
            m_maxHitTestBounds = pvt_CalcMaxHitTestBounds();
            if (m_layer != null && oldHit != m_maxHitTestBounds &&
                m_quadTreeStatus != CyQuadTreeStatus.ADDING_TO_TREE && m_quadTreeStatus != CyQuadTreeStatus.MOVING_IN_TREE &&
                m_layer.pvt_FoundInTree(this))
            {
                m_layer.pvt_UpdateInTree(this, oldHit);
            }
            if (m_parent != null)
            {
                m_parent.pvt_SetBoundsAndRefresh();
            }
            Invalidate(oldDisplay);
            Invalidate(m_maxDisplayBounds);
        }

        /// <summary>While set, pvt_SetBoundsAndRefresh does nothing (a shape changing several
        /// things at once sets it, then recalculates once).</summary>
        protected bool SuspendSetBoundsAndRefresh { get; set; }

        /// <summary>How far beyond its edit bounds a selected shape is drawn as selected.</summary>
        protected const float SelectionMarginSize = SelectionShadowWidth / 2;

        /// <summary>Repaints a client-area rectangle of the canvas.</summary>
        public void pvt_Refresh(Rectangle clientRect)
        {
            CyCanvas canvas = Canvas;
            if (canvas != null)
            {
                canvas.Invalidate(clientRect);
            }
        }

        /// <summary>Repaints a world-coordinate area.</summary>
        public void pvt_Refresh(RectangleF worldBounds)
        {
            Invalidate(worldBounds);
        }

        /// <summary>The area the shape is drawn in, which a refresh repaints.</summary>
        protected RectangleF GetBoundsToRefresh()
        {
            return m_maxDisplayBounds;
        }

        /// <summary>Whether a refresh would be seen: the shape is on a canvas that is drawing.</summary>
        protected bool GetReadyToRefresh()
        {
            CyCanvas canvas;
            return GetReadyToRefresh(out canvas);
        }

        /// <summary>Of the shape's styles, the one with the widest outline (null when none has one).</summary>
        protected CyStyle GetWidestStyle()
        {
            CyStyle widest = null;
            foreach (CyStyle style in new[] { m_styleNormal, m_styleSelected, m_styleActive, m_styleEditing, m_styleDisabled })
            {
                if (style != null && (widest == null || style.OutlineWidth > widest.OutlineWidth))
                {
                    widest = style;
                }
            }
            return widest;
        }

        /// <summary>What Apply-style callers run on each shape.</summary>
        public delegate void CyApplyToDelegate(CyShape shape);

        /// <summary>The shape's keywords (none unless its drawing gives some).</summary>
        public IList<string> Keywords
        {
            get { return m_keywords ?? (m_keywords = new List<string>()); }
        }

        public bool ContainsKeyword(string keyword)
        {
            return m_keywords != null && m_keywords.Contains(keyword);
        }

        /// <summary>Runs action on this shape and, for a composite, on each sub-shape in turn.</summary>
        public void Apply(Action<CyShape> action)
        {
            action(this);
            CyCompositeShape composite = this as CyCompositeShape;
            if (composite != null)
            {
                foreach (CyShape shape in composite.Shapes)
                {
                    shape.Apply(action);
                }
            }
        }

        /// <summary>A deep copy made as the archiver clones (the shape's [CyClonerV2] method).</summary>
        public object Clone()
        {
            return CyArchiver.DeepClone(this);
        }

        /// <summary>The vector from b to a.</summary>
        public static PointF PointSubtract(PointF a, PointF b)
        {
            return new PointF(a.X - b.X, a.Y - b.Y);
        }

        /// <summary>Scales the shape about its top-left corner to the given edit-bounds size.</summary>
        public void ScaleTo(SizeF size)
        {
            RectangleF bounds = EditBounds;
            if (bounds.Width == 0 || bounds.Height == 0)
            {
                return;
            }
            pvt_SingleScaleAt(size.Width / bounds.Width, size.Height / bounds.Height, bounds.Location);
        }

        /// <summary>Repaints the shape where it is and where the matrix would take it.</summary>
        public void pvt_Refresh(Matrix m)
        {
            Invalidate(m_maxDisplayBounds);
            Invalidate(CyGfxMethods.ApplyTransform(m, m_maxDisplayBounds));
        }

        /// <summary>Repaints the area of the edit preview, both its last and its current place.</summary>
        public void pvt_RefreshForMoveEdit()
        {
            Invalidate(m_editRefreshBounds);
            using (Matrix m = EditMatrix)
            {
                m_editRefreshBounds = CyGfxMethods.ApplyTransform(m, m_maxDisplayBounds);
            }
            Invalidate(m_editRefreshBounds);
            Invalidate(m_maxDisplayBounds);
        }

        public void Invalidate()
        {
            Invalidate(m_maxDisplayBounds);
        }

        private void Invalidate(RectangleF worldBounds)
        {
            CyCanvas canvas = Canvas;
            if (canvas != null && !worldBounds.IsEmpty)
            {
                canvas.Invalidate(CyGfxMethods.ExpandForRefresh(canvas.WorldToClient(worldBounds)));
            }
        }
        #endregion

        #region Hit testing
        /// <summary>
        /// Inside a closed or filled outline, or within a few units of the outline.
        /// </summary>
        public virtual bool IsHitting(PointF pt_world)
        {
            if (!m_maxHitTestBounds.Contains(pt_world))
            {
                return false;
            }
            if (m_gpath == null || m_gpath.PointCount == 0)
            {
                return m_editBounds.Contains(pt_world);
            }
            CyStyle style = GetCurrentStyle();
            byte[] types = m_gpath.PathTypes;
            bool closed = (types[types.Length - 1] & (byte)PathPointType.CloseSubpath) != 0;
            if ((closed || style.Fill != null) && m_gpath.IsVisible(pt_world))
            {
                return true;
            }
            using (Pen pen = new Pen(Color.Black, style.OutlineWidth + 4f))
            {
                return m_gpath.IsOutlineVisible(pt_world, pen);
            }
        }

        public virtual bool ContainedIn(RectangleF rect)
        {
            return rect.Contains(EditBounds);
        }

        public virtual bool IntersectsWith(RectangleF rect)
        {
            return rect.IntersectsWith(EditBounds);
        }
        #endregion

        #region Drawing
        /// <summary>After the shape is drawn: what others draw over it.</summary>
        [field: CyNonSerializable] public event PaintEventHandler Paint;

        /// <summary>Draws the shape in the style of its status, then raises Paint.</summary>
        public void OnPaint(PaintEventArgs e)
        {
            if (Visible)
            {
                pvt_Draw(e, GetCurrentStyle());
                PaintEventHandler paint = Paint;
                if (paint != null)
                {
                    paint(this, e);
                }
            }
        }

        public void DrawTo(Graphics g, Rectangle clip)
        {
            OnPaint(new PaintEventArgs(g, clip));
        }

        /// <summary>Fills the outline with the style's fill, then draws it with the style's pen.</summary>
        public virtual void pvt_Draw(PaintEventArgs e, CyStyle style)
        {
            if (!Visible || m_gpath == null || m_gpath.PointCount == 0)
            {
                return;
            }
            style = style ?? CyGfxMethods.DefaultStyle;
            if (style.Fill != null)
            {
                e.Graphics.FillPath(style.Fill, m_gpath);
            }
            if (style.Outline != null)
            {
                e.Graphics.DrawPath(style.Outline, m_gpath);
            }
        }

        /// <summary>Draws a light shadow along the outline of a selected shape.</summary>
        public void DrawSelection(PaintEventArgs e, bool shadow)
        {
            if (shadow && Selected && m_gpath != null && m_gpath.PointCount > 0)
            {
                using (Pen pen = new Pen(Color.FromArgb(80, Color.CornflowerBlue), SelectionShadowWidth))
                {
                    e.Graphics.DrawPath(pen, m_gpath);
                }
            }
        }

        public virtual bool pvt_DrawOverlayNeeded { get { return false; } }

        public virtual void pvt_DrawOverlay(bool showShadowSelection, PaintEventArgs e)
        {
        }
        #endregion

        #region Transforms
        public static Matrix GetMatrixMoveBy(float deltaX, float deltaY)
        {
            return new Matrix(1, 0, 0, 1, deltaX, deltaY);
        }

        public static Matrix GetMatrixMoveBy(PointF delta)
        {
            return GetMatrixMoveBy(delta.X, delta.Y);
        }

        public static Matrix GetMatrixFlipHorizontalAt(float x, float y)
        {
            return GetMatrixFlipHorizontalAt(new PointF(x, y));
        }

        public static Matrix GetMatrixFlipHorizontalAt(PointF pt)
        {
            return new Matrix(-1, 0, 0, 1, 2 * pt.X, 0);
        }

        public static Matrix GetMatrixFlipVerticalAt(PointF pt)
        {
            return new Matrix(1, 0, 0, -1, 0, 2 * pt.Y);
        }

        public static Matrix GetMatrixRotateAt(float degrees, PointF center)
        {
            Matrix m = new Matrix();
            m.RotateAt(degrees, center);
            return m;
        }

        public static Matrix GetMatrixScaleAt(float scaleX, float scaleY, PointF center)
        {
            return new Matrix(scaleX, 0, 0, scaleY, center.X - scaleX * center.X, center.Y - scaleY * center.Y);
        }

        /// <summary>Told of every matrix applied to the path, for shapes that keep their own transform.</summary>
        protected virtual void TrackTransform(Matrix m)
        {
        }

        /// <summary>Lets the canvas announce the change (CanvasShapeChanging), then applies it.</summary>
        private void ApplyMatrix(Matrix m)
        {
            CyCanvas canvas = Canvas;
            if (canvas != null)
            {
                canvas.OnCanvasShapeChanging(new CyShapeEventArgs(this));
            }
            if (m_gpath != null)
            {
                m_gpath.Transform(m);
            }
            TrackTransform(m);
            pvt_SetBoundsAndRefresh();
            pvt_OnShapeChanged();
        }

        public virtual void pvt_SingleMoveBy(float deltaX, float deltaY)
        {
            ApplyMatrix(GetMatrixMoveBy(deltaX, deltaY));
        }

        public virtual void pvt_SingleFlipHorizontalAt(PointF pt)
        {
            ApplyMatrix(GetMatrixFlipHorizontalAt(pt));
        }

        public virtual void pvt_SingleFlipVerticalAt(PointF pt)
        {
            ApplyMatrix(GetMatrixFlipVerticalAt(pt));
        }

        public virtual void pvt_SingleRotateAt(float degrees, PointF center)
        {
            ApplyMatrix(GetMatrixRotateAt(degrees, center));
        }

        public virtual void pvt_SingleScaleAt(float scaleX, float scaleY, PointF center)
        {
            ApplyMatrix(GetMatrixScaleAt(scaleX, scaleY, center));
        }

        public void MoveBy(float deltaX, float deltaY)
        {
            pvt_SingleMoveBy(deltaX, deltaY);
        }

        public void MoveTo(PointF location)
        {
            PointF current = Location;
            pvt_SingleMoveBy(location.X - current.X, location.Y - current.Y);
        }

        public void FlipHorizontalAt(PointF pt)
        {
            pvt_SingleFlipHorizontalAt(pt);
        }

        public void FlipVerticalAt(PointF pt)
        {
            pvt_SingleFlipVerticalAt(pt);
        }

        public void RotateAt(float degrees, PointF center)
        {
            pvt_SingleRotateAt(degrees, center);
        }

        /// <summary>Whether the user may cut, copy and delete the shape.</summary>
        public virtual bool CanCutCopyDelete { get { return true; } }

        /// <summary>Whether the editor shows the shape's handles while the mouse is over it.</summary>
        public virtual bool CanEditOnHover { get { return false; } }

        /// <summary>Whether deleting the shape changes it instead of taking it off its canvas.</summary>
        public virtual bool IsDeleteTreatedAsModify { get { return false; } }

        /// <summary>The change a delete makes to a shape whose delete is treated as a change.</summary>
        public virtual void DoDeleteAsModify()
        {
        }

        /// <summary>The largest display bounds the shape would have if the session were committed now.</summary>
        public RectangleF EditPreviewDisplayBounds()
        {
            return PreviewEditRectangle(MaxDisplayBounds);
        }

        /// <summary>The rectangle moved as the edit session would move the shape.</summary>
        public RectangleF PreviewEditRectangle(RectangleF rect)
        {
            using (Matrix m = EditMatrix)
            {
                return CyGfxMethods.ApplyTransform(m, rect);
            }
        }

        /// <summary>The horizontal and vertical scale of the session's preview; 1 when it scales nothing.</summary>
        public void GetScaleRatios(out float scaleX, out float scaleY)
        {
            float[] e = m_editScaleMatrix == null ? new float[] { 1, 0, 0, 1, 0, 0 } : m_editScaleMatrix.Elements;
            scaleX = e[0];
            scaleY = e[3];
        }

        public static RectangleF UnionEditBounds(IEnumerable<CyShape> shapes)
        {
            RectangleF bounds = RectangleF.Empty;
            foreach (CyShape shape in shapes)
            {
                bounds = Union(bounds, shape.EditBounds);
            }
            return bounds;
        }

        public void pvt_OnShapeChanged()
        {
            pvt_OnShapeChanged(EventArgs.Empty);
        }

        public virtual void pvt_OnShapeChanged(EventArgs e)
        {
            if (ShapeChanged != null) ShapeChanged(this, e);
        }
        #endregion

        #region Edit session
        /// <summary>What an edit session previews: a move, a rotation, a scale, or (in subclasses) points.</summary>
        protected enum EditMode
        {
            EDIT_NONE,
            EDIT_MOVE,
            EDIT_PEON,
            EDIT_ROTATE,
            EDIT_SCALE,
            EDIT_SCALE_AT,
            EDIT_POINTS,
        }

        [CyNonSerializable] protected EditMode m_editMode;
        [CyNonSerializable] protected PointF m_editTranslation;
        [CyNonSerializable] protected float m_editRotation;
        [CyNonSerializable] protected PointF m_editFixedPt;
        [CyNonSerializable] protected Matrix m_editScaleMatrix;

        public virtual IEnumerable<ICyEditHandle> GetEditHandles()
        {
            return new ICyEditHandle[0];
        }

        public virtual bool CanEditGlobally { get { return true; } }

        public virtual bool CanEditLocally { get { return false; } }

        /// <summary>When editing, the canvas leaves the drawing to EditDraw, which shows both.</summary>
        public virtual bool DrawOriginalAndEdited { get { return true; } }

        /// <summary>The transform the session previews; identity outside a session.</summary>
        public Matrix EditMatrix
        {
            get
            {
                switch (m_editMode)
                {
                    case EditMode.EDIT_MOVE:
                    case EditMode.EDIT_PEON:
                        return GetMatrixMoveBy(m_editTranslation);
                    case EditMode.EDIT_ROTATE:
                        return GetMatrixRotateAt(m_editRotation, m_editFixedPt);
                    case EditMode.EDIT_SCALE:
                    case EditMode.EDIT_SCALE_AT:
                        return m_editScaleMatrix.Clone();
                    default:
                        return new Matrix();
                }
            }
        }

        /// <summary>The edit bounds the shape would have if the session were committed now.</summary>
        public RectangleF EditPreviewEditBounds()
        {
            using (Matrix m = EditMatrix)
            {
                return CyGfxMethods.ApplyTransform(m, EditBounds);
            }
        }

        /// <summary>The shape's canvas, when it is on one and it is not being redrawn in a batch.</summary>
        protected bool GetReadyToRefresh(out CyCanvas canvas)
        {
            canvas = Canvas;
            return canvas != null && !canvas.IsSuspendedRendering;
        }

        public virtual void EditStart(bool creation)
        {
            m_editMode = EditMode.EDIT_NONE;
            m_editTranslation = PointF.Empty;
            m_editRotation = 0;
            m_editFixedPt = PointF.Empty;
            m_editScaleMatrix = new Matrix();
            m_editRefreshBounds = RectangleF.Empty;
            m_editing = true;
            pvt_OnStatusChanged(new CyStatusChangedEventArgs(CyStatus.EDITING));
        }

        public virtual void EditMoveBy(float deltaX, float deltaY)
        {
            EditMoveTo(m_editTranslation.X + deltaX, m_editTranslation.Y + deltaY);
        }

        /// <summary>Previews a move by the given distance from where the shape stood at the start.</summary>
        public virtual void EditMoveTo(float deltaX, float deltaY)
        {
            if (Editing)
            {
                m_editMode = EditMode.EDIT_MOVE;
                m_editTranslation = new PointF(deltaX, deltaY);
                pvt_RefreshForMoveEdit();
            }
        }

        public virtual void EditScaleAt(float deltaX, float deltaY, PointF location)
        {
            if (Editing)
            {
                m_editMode = EditMode.EDIT_SCALE_AT;
                using (Matrix m = GetMatrixScaleAt(deltaX, deltaY, location))
                {
                    m_editScaleMatrix.Multiply(m, MatrixOrder.Append);
                }
                pvt_RefreshForMoveEdit();
            }
        }

        /// <summary>Previews one scale of the shape as it stood at the start.</summary>
        public virtual void EditScaleTo(float deltaX, float deltaY, PointF location)
        {
            if (Editing)
            {
                m_editMode = EditMode.EDIT_SCALE;
                m_editScaleMatrix = GetMatrixScaleAt(deltaX, deltaY, location);
                pvt_RefreshForMoveEdit();
            }
        }

        public virtual void EditRotateAt(float degrees, PointF center)
        {
            if (Editing)
            {
                m_editMode = EditMode.EDIT_ROTATE;
                m_editRotation += degrees;
                m_editFixedPt = center;
                pvt_RefreshForMoveEdit();
            }
        }

        /// <summary>Ends the session and applies the previewed change to the shape.</summary>
        public virtual void EditCommit()
        {
            EditMode mode = m_editMode;
            Matrix scale = m_editScaleMatrix;
            EndEdit();
            switch (mode)
            {
                case EditMode.EDIT_MOVE:
                case EditMode.EDIT_PEON:
                    pvt_SingleMoveBy(m_editTranslation.X, m_editTranslation.Y);
                    break;
                case EditMode.EDIT_ROTATE:
                    pvt_SingleRotateAt(m_editRotation, m_editFixedPt);
                    break;
                case EditMode.EDIT_SCALE:
                case EditMode.EDIT_SCALE_AT:
                    // The scale matrix is (sx, 0, 0, sy, cx - sx*cx, cy - sy*cy): a scale about c.
                    float[] e = scale.Elements;
                    PointF center = new PointF(e[0] == 1 ? 0 : e[4] / (1 - e[0]), e[3] == 1 ? 0 : e[5] / (1 - e[3]));
                    pvt_SingleScaleAt(e[0], e[3], center);
                    break;
            }
        }

        /// <summary>Ends the session and drops the preview; the shape is unchanged.</summary>
        public virtual void EditCancel()
        {
            EndEdit();
        }

        private void EndEdit()
        {
            Invalidate(m_editRefreshBounds);
            m_editMode = EditMode.EDIT_NONE;
            m_editing = false;
            pvt_OnStatusChanged(new CyStatusChangedEventArgs(CyStatus.EDITING));
        }

        /// <summary>Draws the original (when wanted) and the preview moved by EditMatrix.</summary>
        public virtual void EditDraw(PaintEventArgs e)
        {
            if (!Visible)
            {
                return;
            }
            if (DrawOriginalAndEdited)
            {
                pvt_Draw(e, m_styleNormal);
            }
            GraphicsState state = e.Graphics.Save();
            using (Matrix m = EditMatrix)
            {
                e.Graphics.MultiplyTransform(m, MatrixOrder.Prepend);
            }
            ApplyScaleEditMode(e.Graphics);
            pvt_Draw(e, m_styleEditing ?? m_styleNormal);
            e.Graphics.Restore(state);
        }

        protected virtual void ApplyScaleEditMode(Graphics g)
        {
        }
        #endregion

        #region Mouse and keyboard
        public virtual void pvt_OnMouseEnter(EventArgs e) { if (MouseEnter != null) MouseEnter(this, e); }
        public virtual void pvt_OnMouseLeave(EventArgs e) { if (MouseLeave != null) MouseLeave(this, e); }
        public virtual void pvt_OnMouseHover(EventArgs e) { if (MouseHover != null) MouseHover(this, e); }
        public virtual void pvt_OnMouseMove(MouseEventArgs e) { if (MouseMove != null) MouseMove(this, e); }
        public virtual void pvt_OnMouseDown(MouseEventArgs e) { if (MouseDown != null) MouseDown(this, e); }
        public virtual void pvt_OnMouseUp(MouseEventArgs e) { if (MouseUp != null) MouseUp(this, e); }
        public virtual void pvt_OnMouseClick(MouseEventArgs e) { if (MouseClick != null) MouseClick(this, e); }
        public virtual void pvt_OnMouseDoubleClick(MouseEventArgs e) { if (MouseDoubleClick != null) MouseDoubleClick(this, e); }
        public virtual void pvt_OnClick(EventArgs e) { if (Click != null) Click(this, e); }
        public virtual void pvt_OnDoubleClick(EventArgs e) { if (DoubleClick != null) DoubleClick(this, e); }
        public virtual void pvt_OnKeyDown(KeyEventArgs e) { if (KeyDown != null) KeyDown(this, e); }
        public virtual void pvt_OnKeyPress(KeyPressEventArgs e) { if (KeyPress != null) KeyPress(this, e); }
        public virtual void pvt_OnKeyUp(KeyEventArgs e) { if (KeyUp != null) KeyUp(this, e); }
        public virtual void pvt_OnPreviewKeyDown(PreviewKeyDownEventArgs e) { }
        public virtual void pvt_OnBeforeShowContextmenuStrip(BeforeShowContextMenuStripEventArgs e) { }
        #endregion

        /// <summary>
        /// A restored shape is made without running its constructors, so the path its subclasses'
        /// fixups (which run after this one) build on is made here.
        /// </summary>
        [CyOnDeserializationFixupV2]
        private void FixUpV2(CyInstanceDesc id, CyClassDesc cd)
        {
            if (m_gpath == null)
            {
                m_gpath = new GraphicsPath();
            }
            m_zorder = -1;
        }

        #region IDisposable
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool wasUser)
        {
            if (wasUser && m_gpath != null)
            {
                m_gpath.Dispose();
                m_gpath = null;
            }
        }
        #endregion

        /// <summary>Shapes order by z-order, the order of a layer's CySortedSet.</summary>
        public int CompareTo(CyShape other)
        {
            return m_zorder.CompareTo(other.m_zorder);
        }

        public override string ToString()
        {
            return UserFriendlyIdentification;
        }
    }
}
