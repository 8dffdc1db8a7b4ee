/*
 * A scrolling, zoomable Windows Forms control that keeps shapes in an ordered list of layers,
 * draws them through a world-to-client matrix, and routes mouse and key input to them. Shapes
 * enter through Add/AddAt, which register their styles with the thread's shared art supplies, fix
 * their z-order and grow the cached display and edit bounds. Those bounds, widened by the
 * page-and-border rectangle in page layout mode, set the scroll range in UpdateScroll.
 * RecalcTransform rebuilds the matrix from zoom, page-unit scale and scroll position, and painting
 * and hit testing both convert through it. SuspendRendering and ResumeRendering bracket batches:
 * while suspended, paints only record their clip rectangles and shape-change updates are deferred,
 * then replayed on resume. Mouse movement keeps one active shape that receives enter, move, leave,
 * hover and click calls and feeds the tool tip, while key and control-level click events go to
 * every selected shape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;

using NorleNo.Common.UI;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;

//The Gde Graphics Library
namespace NorleNo.Common.GdeGfxlib
{
    /// <summary>
    /// Layers are ordered by list index: background at 0, default and any added layers above it,
    /// and the foreground last; SetupDefaultLayers shows how that order comes about.
    /// </summary>
    public class CyCanvas : CyCustomScrollingUserControl, ICyValidator, ICyCanvasQuery
    {
        /// <summary>
        /// Split threshold given to each layer when the parameterless constructor is used.
        /// </summary>
        private const int m_defaultSplitThreshold = 25;
        public const int BogusLayerKey = -2;
        /// <summary>
        /// Resolved by LayerKeyToIndex to the last index, whatever the layer count.
        /// </summary>
        public const int ForegroundLayerKey = -1;
        /// <summary>
        /// Keys 0 and 1 are used directly as list indexes, so they name background and default only
        /// while those stay at positions 0 and 1.
        /// </summary>
        public const int BackgroundLayerKey = 0;
        public const int DefaultLayerKey = 1;
        /// <summary>
        /// True between OnMouseEnter and OnMouseLeave; while false, EvaluateActiveShape does no hit
        /// test and treats the pointer as over no shape.
        /// </summary>
        private bool m_containsMouse = false;
        /// <summary>
        /// One registry per thread, created lazily by the ArtSupplies getter, so every canvas on
        /// the same UI thread registers styles into the same instance.
        /// </summary>
        [ThreadStatic()]
        private static CyArtSupplies m_artSupplies;
        protected CyGrid m_grid;
        /// <summary>
        /// Non-null exactly while rendering is suspended; collects paint clip rectangles that
        /// ResumeRendering invalidates again.
        /// </summary>
        protected List<Rectangle> m_invalidRects;
        /// <summary>
        /// Active shape at the last mouse-down; OnMouseClick forwards a click only when the active
        /// shape is still this one.
        /// </summary>
        protected CyShape m_itemDownOn;
        private bool m_enableToolTip; // When the user specifies trigger tool tips ON or OFF
        /// <summary>
        /// Ordered bottom to top; after UpdateLayerKeys each layer's LayerKey equals its index.
        /// </summary>
        protected List<CyLayer> m_layers;
        /// <summary>
        /// Shape under the pointer as decided by EvaluateActiveShape; null when none.
        /// </summary>
        protected CyShape m_activeShape;
        /// <summary>
        /// Kept in the order shapes were selected; each entry has pvt_Selected set and its
        /// ShapeChanged forwarded to ShapeInSelectionChanged.
        /// </summary>
        protected List<CyShape> m_selectedItems;
        /// <summary>
        /// Split threshold for layers created by AddLayer overloads that take none.
        /// </summary>
        protected int m_split;
        /// <summary>
        /// World-to-client matrix rebuilt by RecalcTransform; used for painting and for all point
        /// and rectangle conversions.
        /// </summary>
        protected System.Drawing.Drawing2D.Matrix m_transform;
        /// <summary>
        /// Zoom factor where 1 means 100%; after construction it is changed only by the private
        /// ZoomTo.
        /// </summary>
        protected float m_zoom;
        protected GraphicsUnit m_pageUnits;
        protected bool m_showAxis;
        /// <summary>
        /// Number of TestQuadTreeValidity calls in progress.
        /// </summary>
        internal int m_quadTreeValidityDepth = 0;
        /// <summary>
        /// Latched true by AssertQuadTree on the first failed check and reported through
        /// ICyValidator.Validate; nothing in this class resets it.
        /// </summary>
        protected bool m_isInvalidQuadTree;
        internal string m_missingFromTreeColorName = "magenta";
        /// <summary>
        /// Registered in Initialize through ArtSupplies.
        /// </summary>
        internal CyStyle m_missingFromTreeStyle;
        internal string m_improperlyPlacedColorName = "yellow";
        internal CyStyle m_improperlyPlacedStyle;

        /// <summary>
        /// Margin added on each side of the page bounds; nonzero only through the page-layout
        /// constructor.
        /// </summary>
        private int m_border;
        /// <summary>
        /// Pixels per page unit on each axis; (1,1) for pixels.
        /// </summary>
        private PointF m_pageUnitScale;
        /// <summary>
        /// Half-length of each axis line drawn at the world origin when ShowAxis is on.
        /// </summary>
        private float m_gridUnit;
        /// <summary>
        /// Guards the private handler fields in the event add and remove accessors.
        /// </summary>
        private readonly object m_lock = new object();
        /// <summary>
        /// Used as a set with null values: shapes on these layers are left out of the bounds caches
        /// and TreeBounds, and these layers are not hooked to layer_ShapesChanged.
        /// </summary>
        private Dictionary<CyLayer, string> m_workingLayers = new Dictionary<CyLayer, string>();
        /// <summary>
        /// Static, so one pen serves every canvas.
        /// </summary>
        private static CyPen m_axisPen = new CyPen(Color.Black, 1f);

        private CyToolTipManager m_tooltipManager;
        private System.Drawing.RectangleF m_pageBounds;

        private bool m_usingPageBorderLayout;

        // boundary of border around page bounds
        private System.Drawing.RectangleF m_pageAndBorderBounds;
        /// <summary>
        /// Union of MaxDisplayBounds over visible shapes on non-working layers; Empty means no
        /// shape has been counted yet. AddAt only grows it, RecalcCachedUnionBounds rebuilds it.
        /// </summary>
        private System.Drawing.RectangleF m_unionMaxDisplayBounds;
        /// <summary>
        /// Same rule as the display union, over EditBounds.
        /// </summary>
        private System.Drawing.RectangleF m_unionEditBounds;
        private bool m_assertFired;
        /// <summary>
        /// Set when a shape change arrived while rendering was suspended, so ResumeRendering runs
        /// UpdateFromShapeChanged once.
        /// </summary>
        private bool m_shapeChangedEventsPending;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Calls are omitted unless DEBUG is defined; the first false condition sets fired, which
        /// then stays set.
        /// </summary>
        [Conditional("DEBUG")]
        private static void AssertOnce(bool condition, ref bool fired)
        {
            if (!condition)
            {
                if (!fired)
                {
                    fired = true;
                }
            }
        }
        /// <summary>
        /// Shared setup for every constructor; it leaves the layer list empty, so the default
        /// layers must be added afterwards. The two diagnostic styles go through ArtSupplies here,
        /// so the thread's registry exists before any shape is added.
        /// </summary>
        private void Initialize(int splitThreshold)
        {
            base.SuspendLayout();

            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);

            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;

            //
            // CyCanvas
            //
            this.Name = "CyCanvas";

            this.ShowShadowSelection = true;

            m_border = 0;
            
            m_pageBounds = System.Drawing.RectangleF.Empty;

            m_unionMaxDisplayBounds = System.Drawing.RectangleF.Empty;
            m_unionEditBounds = System.Drawing.RectangleF.Empty;

            m_usingPageBorderLayout = false;
            m_pageUnitScale = new PointF(1, 1);

            // Pairs with the empty OnPaintBackground: OnPaint clears to BackColor itself, so the
            // buffer is fully redrawn with no separate erase.
            this.DoubleBuffered = true;
            m_pageUnits = GraphicsUnit.Pixel;

            // normal is black and does not need to be registered
            this.m_missingFromTreeColorName = "magenta";
            Color color = Color.Magenta;
            CyPen pen = new CyPen(color);
            CyBrush brush = new CySolidBrush(color);
            m_missingFromTreeStyle = new CyStyle(pen, brush);
            // The style returned by RegisterStyle replaces the local one, so the field holds the
            // registry's instance.
            m_missingFromTreeStyle = ArtSupplies.RegisterStyle(m_missingFromTreeStyle);

            // normal is black and does not need to be registered
            this.m_improperlyPlacedColorName = "yellow";
            color = Color.Yellow;
            pen = new CyPen(color);
            brush = new CySolidBrush(color);
            m_improperlyPlacedStyle = new CyStyle(pen, brush);
            m_improperlyPlacedStyle = ArtSupplies.RegisterStyle(m_improperlyPlacedStyle);
            
            m_grid = new CyGrid();
            m_invalidRects = null;
            m_itemDownOn = null;

            // initialize and tool tip stuff
            m_tooltipManager = new CyToolTipManager(this);
            // The tool tip manager asks ShowingPopup whether a tip should show, and ShowingPopup
            // also sets its text and position.
            m_tooltipManager.ShowingToolTip = new Func<CyToolTipManager, bool>(ShowingPopup);
            m_enableToolTip = true;

            m_layers = new List<CyLayer>();
            m_activeShape = null;
            m_selectedItems = new List<CyShape>();
            // Kept for layers added later through AddLayer.
            m_split = splitThreshold;
            m_transform = new Matrix();
            m_zoom = 1;
            m_gridUnit = 1;

            this.BorderStyle = BorderStyle.FixedSingle;

            // Lets the canvas take focus so key events reach the selected shapes.
            base.TabStop = true;

            base.ResumeLayout(false);
        }

        /// <summary>
        /// Each event below keeps its handlers in a private field changed only under m_lock, and is
        /// raised through CyBasic.RaiseEvent with that field's current value.
        /// </summary>
        private event EventHandler<CyShapeEventArgs> m_canvasShapeChanging;
        public event EventHandler<CyShapeEventArgs> CanvasShapeChanging
        {
            add { lock (m_lock) { m_canvasShapeChanging += value; } }
            remove { lock (m_lock) { m_canvasShapeChanging -= value; } }
        }

        private event EventHandler m_selectedShapesChanged;
        public event EventHandler SelectedShapesChanged
        {
            add { lock (m_lock) { m_selectedShapesChanged += value; } }
            remove { lock (m_lock) { m_selectedShapesChanged -= value; } }
        }

        private event EventHandler<CyShapeEventArgs> m_shapeRemoved;
        public event EventHandler<CyShapeEventArgs> ShapeRemoved
        {
            add { lock (m_lock) { m_shapeRemoved += value; } }
            remove { lock (m_lock) { m_shapeRemoved -= value; } }
        }

        private event EventHandler<CyShapeEventArgs> m_shapeAdded;
        public event EventHandler<CyShapeEventArgs> ShapeAdded
        {
            add { lock (m_lock) { m_shapeAdded += value; } }
            remove { lock (m_lock) { m_shapeAdded -= value; } }
        }

        private event EventHandler<CyShapeEventArgs> m_shapeInSelectionChanged;
        public event EventHandler<CyShapeEventArgs> ShapeInSelectionChanged
        {
            add { lock (m_lock) { m_shapeInSelectionChanged += value; } }
            remove { lock (m_lock) { m_shapeInSelectionChanged -= value; } }
        }

        protected virtual void OnShapeRemoved(CyShapeEventArgs e)
        {
            CyBasic.RaiseEvent(m_shapeRemoved, this, e);
        }

        protected virtual void OnShapeAdded(CyShapeEventArgs e)
        {
            CyBasic.RaiseEvent(m_shapeAdded, this, e);
        }

        /// <summary>
        /// Called with the active shape just before its ToolTipText is read in ShowingPopup, so a
        /// handler can set the text at that moment.
        /// </summary>
        public delegate void CyToolTipTextDel(CyShape shape);
        CyToolTipTextDel m_del = null;
        public CyToolTipTextDel CalcToolTipOnTheFlyHandler
        {
            set { this.m_del = value; }
            get { return this.m_del; }
        }
        
        /// <summary>
        /// Changing it reruns UpdateScroll, because the page-and-border rectangle joins the scroll
        /// range only while this is true. Layers already created keep the bounds they were made
        /// with.
        /// </summary>
        public bool UsingPageBorderLayout
        {
            set 
            { 
                this.m_usingPageBorderLayout = value;
                UpdateScroll();
            }
            get { return m_usingPageBorderLayout; }
        }
        
        public int Border
        {
            get { return m_border; }
        }

        /// <summary>
        /// Setting it recomputes the page-and-border rectangle from the current border: page
        /// (0,0,100,50) with border 10 gives (-10,-10,120,70). The scroll range is not recalculated
        /// here; the new rectangle takes effect at the next UpdateScroll.
        /// </summary>
        public RectangleF PageBounds
        {
            get { return m_pageBounds; }
            set 
            { 
                this.m_pageBounds = value;
                this.m_pageAndBorderBounds = new RectangleF( m_pageBounds.X - m_border,
                                                                         m_pageBounds.Y - m_border,
                                                                         m_pageBounds.Width + (2 * m_border),
                                                                         m_pageBounds.Height + (2 * m_border) );
            }
        }

        /// <summary>
        /// The cached union, not recomputed on read; Empty when no visible shape is on a
        /// non-working layer.
        /// </summary>
        public RectangleF MaxDisplayBounds
        {
            get { return m_unionMaxDisplayBounds; }
        }

        /// <summary>
        /// The backing field is thread-static, so the null check runs per thread and each thread
        /// gets its own instance on first use.
        /// </summary>
        public CyArtSupplies ArtSupplies
        {
            get 
            {
                if (m_artSupplies == null)
                {
                    m_artSupplies = new CyArtSupplies();
                }
                return m_artSupplies;
            }
        }

        /// <summary>
        /// Index 0 by way of key 0; correct only while the order set up by SetupDefaultLayers
        /// holds.
        /// </summary>
        public CyLayer BackgroundLayer
        {
            get
            {
                int background = LayerKeyToIndex(BackgroundLayerKey);
                return GetLayer(background);

            }
        }

        public CyLayer DefaultLayer
        {
            get
            {
                int dflt = LayerKeyToIndex(DefaultLayerKey);
                return GetLayer(dflt);
            }
        }

        /// <summary>
        /// Union of each non-working layer's TreeBounds, the first one taken as is; Empty when no
        /// such layer exists.
        /// </summary>
        public RectangleF TreeBounds
        {
            get
            {
                RectangleF bounds = RectangleF.Empty;
                if (m_layers.Count > 0)
                {
                    for (int i = 0; i < m_layers.Count; ++i)
                    {
                        // exclude working layers
                        if (!m_workingLayers.ContainsKey(m_layers[i]))
                        {
                            if (bounds == RectangleF.Empty)
                            {
                                bounds = m_layers[i].TreeBounds;
                            }
                            else
                            {
                                bounds = RectangleF.Union(bounds, m_layers[i].TreeBounds);
                            }
                        }
                    }
                }
                return bounds;
            }
        }
        
        /// <summary>Whether dragging with the mouse in the canvas's margin scrolls it (set while shapes are moved or pasted).</summary>
        public bool ScrollWhenMouseInCanvasMargin { get; set; }

        /// <summary>Whether the user is panning the view; this canvas has no panning mode.</summary>
        public bool IsPanning
        {
            get { return false; }
        }

        /// <summary>Adds shapes of a kind: transient shapes (previews) go to the foreground layer.</summary>
        public void Add(CyShapeCollectionType type, params CyShape[] items)
        {
            Add(ForegroundLayer, items);
        }

        public CyLayer ForegroundLayer
        {
            get
            {
                // Always the last layer in the list, by the rule for ForegroundLayerKey in
                // LayerKeyToIndex.
                int foreground = LayerKeyToIndex(ForegroundLayerKey);
                return GetLayer(foreground);
            }
        }

        public CyLayer GetLayer(int layerIdx)
        {
            // Indexes the list directly, so an index out of range throws
            // ArgumentOutOfRangeException.
            return m_layers[layerIdx];
        }

        public CyGrid Grid
        {
            set { m_grid = value; }
            get { return m_grid; }
        }
        
        public GraphicsUnit PageUnits
        {
            // Point maps to DPI/72 per axis, so 96 DPI gives 1.333 pixels per point; Pixel gives
            // 1; any other unit leaves the previous scale in place. CreateGraphics needs the
            // window handle, and UpdateScroll then resizes the range for the new scale.
            set 
            {
                m_pageUnits = value;
                using (Graphics g = this.CreateGraphics())
                {
                    switch(value)
                    {
                        case GraphicsUnit.Point:
                            m_pageUnitScale = new PointF((float)g.DpiX/ (float)72.0, (float)g.DpiY/ (float)72.0);
                            break;
                        case GraphicsUnit.Pixel:
                            m_pageUnitScale = new PointF(1, 1);
                            break;
                    }
                }
                UpdateScroll();
            }
            get { return m_pageUnits; }
        }
        
        public PointF PageUnitScale
        {
            get { return m_pageUnitScale; }
        }

        public PointF ConvertToPixelsFromCurrentPageUnits(PointF pt)
        {
            // Applies only the page-unit scale; zoom and scroll are not involved.
            return new PointF(pt.X * m_pageUnitScale.X , pt.Y * m_pageUnitScale.Y );
        }
        
        public CyShape[] SelectedShapes
        {
            // A copy, so callers can change the selection while walking the returned array.
            get { return m_selectedItems.ToArray(); }
        }
        public int SelectedShapesCount
        {
            get { return m_selectedItems.Count; }
        }
        /// <summary>
        /// Yields lazily, layer by layer from bottom to top, working layers included.
        /// </summary>
        public IEnumerable<CyShape> Shapes
        {
            get 
            {
                for (int i = 0; i < m_layers.Count; ++i)
                {
                    foreach (CyShape shape in m_layers[i].Items)
                    {
                        yield return shape;
                    }
                }
            }
        }

        public int ShapeCount
        {
            get 
            {
                int total = 0;
                for (int i = 0; i < m_layers.Count; ++i)
                {
                    // Counts shapes on every layer, working layers included.
                    total += m_layers[i].ItemsCount;
                }
                return total;
            }
        }

        public int SplitThreshold
        {
            // The value is pushed to every existing layer but m_split is left as it was, so the
            // getter and later AddLayer calls keep using the threshold from construction.
            set 
            {
                for (int i = 0; i < m_layers.Count; ++i)
                {
                    m_layers[i].SplitThreshold = value;
                }
            }
            get { return m_split; }
        }

        public float ZoomScale
        {
            get { return m_zoom; }
            // The value is passed as both minimum and maximum percent, so the private ZoomTo
            // clamps the fitted zoom to exactly that value: 1.5 becomes limits 150 and 150 and
            // zoom 1.5. A value of 0 or less fails ZoomTo's limit check and nothing changes.
            set 
            { 
                if (m_zoom != value)
                {
                    ZoomTo((RectangleF)(ClientRectangle), ( value * 100 ), ( value * 100 ));                
                }
            }
        }

        private event EventHandler m_zoomScaleChanged;
        public event EventHandler ZoomScaleChanged
        {
            add { lock (m_lock) { m_zoomScaleChanged += value; } }
            remove { lock (m_lock) { m_zoomScaleChanged -= value; } }
        }
        protected virtual void OnZoomScaleChanged(EventArgs e)
        {
            this.Invalidate();
            CyBasic.RaiseEvent(m_zoomScaleChanged, this, e);
        }

        /// <summary>
        /// Repaints the display rectangle so the axis appears or disappears at once.
        /// </summary>
        public bool ShowAxis
        {
            set 
            { 
                m_showAxis = value;
                this.Invalidate(this.DisplayRectangle);
            }
            get { return m_showAxis; }
        }

        public float GridUnit
        {
            set { m_gridUnit = value; }
            get { return m_gridUnit; }
        }

        public CyCanvas() : this(m_defaultSplitThreshold)
        {
        }
        
        /// <summary>
        /// Chains with setupLayers false so page bounds and border are in place before
        /// SetupDefaultLayers: the first layer created, the foreground, takes its extent from
        /// m_pageAndBorderBounds, and the layout flag makes later layers receive those bounds too.
        /// </summary>
        public CyCanvas(int splitThreshold, RectangleF pageBounds, int border) : this(splitThreshold, false)
        {
            m_usingPageBorderLayout = true;
            m_pageBounds = pageBounds;
            m_border = border;
            m_pageAndBorderBounds = new RectangleF(m_pageBounds.X - m_border,
                                                                         m_pageBounds.Y - m_border,
                                                                         m_pageBounds.Width + (2 * m_border),
                                                                         m_pageBounds.Height + (2 * m_border));
            SetupDefaultLayers();
            UpdateScroll();
        }

        public CyCanvas(int splitThreshold) : this(splitThreshold, true)
        {
        }

        /// <summary>
        /// With setupLayers false the caller must add the layers itself; BackgroundLayer,
        /// DefaultLayer and ForegroundLayer index m_layers directly and throw until enough layers
        /// exist.
        /// </summary>
        private CyCanvas(int splitThreshold, bool setupLayers)
        {
            this.Initialize(splitThreshold);
            if (setupLayers)
            {
                SetupDefaultLayers();
            }
            if (setupLayers)
            {
                this.UpdateScroll();
            }
        }


        public override void Refresh()
        {
            base.Refresh();
        }
        
        /// <summary>
        /// Each item goes on top of the default layer in array order. A null array is ignored,
        /// while a null element makes AddAt throw NullReferenceException.
        /// </summary>
        public void Add(params CyShape[] items)
        {
            if (items != null)
            {
                for (int i = 0; i < items.Length; ++i)
                {
                    this.AddAt(items[i], this.DefaultLayer.Count, this.DefaultLayer);
                }
            }
        }

        public void Add(CyLayer layer, params CyShape[] items)
        {
            if (items != null)
            {
                for (int i = 0; i < items.Length; ++i)
                {
                    AddAt(items[i], layer.Count, layer);
                }
            }
        }

        /// <summary>
        /// Key -1 selects the foreground; any other key is used as the list index.
        /// </summary>
        public void Add(int layerKey, params CyShape[] items)
        {
            int index = LayerKeyToIndex(layerKey);
            Add( m_layers[index], items);
        }

        public void AddAt(CyShape items, int z_order)
        {
            this.AddAt(items, z_order, this.DefaultLayer);
        }

        public void AddAt(CyShape item, int z_order, int layerKey)
        {
            int index = LayerKeyToIndex(layerKey);
            AddAt(item, z_order, m_layers[index]);
        }

        /// <summary>
        /// Places item at z_order in layer and wires it to the canvas. A shape already on a layer
        /// is first taken off through Remove, which renumbers its old layer and raises
        /// ShapeRemoved, so moving a shape raises removal and then addition. Each of the five
        /// styles is replaced by the registered one from ArtSupplies. The cached bounds only grow
        /// here; RecalcCachedUnionBounds is what shrinks them.
        /// </summary>
        public void AddAt(CyShape item, int z_order, CyLayer layer)
        {
            int iCount = layer.Count;
            // Cleared before the old-layer check, so the shape enters its new layer with neither
            // flag set; selection is re-applied afterwards only if Selected then reports true.
            item.pvt_Selected = false;
            item.pvt_Active = false;
            if (item.Layer != null)
            {
                bool selected = item.Selected;
                this.Remove(item);
                if (selected)
                {
                    this.SetSelectedItems(CySelectionTypes.ADD, item);
                }
            }
            item.SetAllStyles(this.ArtSupplies.RegisterStyle(item.StyleActive),
                                      this.ArtSupplies.RegisterStyle(item.StyleDisabled),
                                      this.ArtSupplies.RegisterStyle(item.StyleEditing),
                                      this.ArtSupplies.RegisterStyle(item.StyleNormal),
                                      this.ArtSupplies.RegisterStyle(item.StyleSelected), false);
            // With 3 shapes in the layer, z_order 7 clamps to 3 (append), -2 clamps to 0, and 1
            // stays 1.
            int newZorder = (z_order < 0) ? 0 : (z_order > layer.Count) ? layer.Count : z_order;
            item.pvt_SetZorder(newZorder);
            
            // Appending needs no renumbering, since the new z-order equals the new index.
            if (item.Zorder == layer.Count)
            {
                layer.AddAt(layer.Count, item);
            }
            else
            {
                // Shapes from the found index upward get z-order index+1 before the insert,
                // keeping z-orders equal to list positions: inserting at 1 into z-orders 0,1,2
                // renumbers them 0,2,3 and the new shape takes 1.
                int cur = layer.ItemsIndexOf(item);
                if (cur != -1)
                {
                    for (int i = cur; i < layer.Count; ++i)
                    {
                        layer.ItemAt(i).pvt_SetZorder(i + 1);
                    }
                    layer.AddAt(cur, item);
                }
                else
                {
                    System.Diagnostics.Trace.Assert(false, "z-order consecutiveness not preserved");
                }
            }

            // Hidden shapes and working layers leave the caches alone, so previews on the
            // foreground never widen the scroll range.
            if (!m_workingLayers.ContainsKey(layer) && item.Visible)
            {

                if (m_unionMaxDisplayBounds == RectangleF.Empty)
                {
                    m_unionMaxDisplayBounds = item.MaxDisplayBounds;
                }
                else
                {
                    m_unionMaxDisplayBounds = RectangleF.Union(m_unionMaxDisplayBounds, item.MaxDisplayBounds);
                }

                if (m_unionEditBounds == RectangleF.Empty)
                {
                    m_unionEditBounds = item.EditBounds;
                }
                else
                {
                    m_unionEditBounds = RectangleF.Union(m_unionEditBounds, item.EditBounds );
                }

            }
            
            // After the layer is set, ShapeAdded fires, and the visibility and enabled hooks
            // re-evaluate the active shape whenever those flags change.
            item.pvt_SetLayer(layer, true);
            OnShapeAdded(new CyShapeEventArgs(item));
            item.VisibleChanged += new EventHandler(item_VisibleChanged);
            item.EnabledChanged += new EventHandler(item_EnabledChanged);
            // The new shape may now be under the pointer.
            EvaluateActiveShape();
        }

        /// <summary>
        /// Unlike Add, a null array throws here.
        /// </summary>
        public void Remove(params CyShape[] items)
        {
            for (int i = 0; i < items.Length; ++i)
            {
                CyShape item = items[i];
                pvt_RemoveShape(item, true);
            }
        }

        /// <summary>
        /// Nothing happens unless the layer reports the shape removed; a shape with no layer is
        /// ignored. With updateRemaingingZorders, shapes after the gap get z-order equal to their
        /// new index: removing z-order 1 from 0,1,2,3 leaves 0,1,2. Unhooking with new delegates
        /// works because delegates to the same method and target compare equal.
        /// </summary>
        internal void pvt_RemoveShape( CyShape item, bool updateRemaingingZorders)
        {
            int itemsZorder = item.Zorder;
            CyLayer cyLayer = item.Layer;
            bool removed = item.Layer == null ? false : item.Layer.Remove(item);
            if (removed)
            {
                if (updateRemaingingZorders)
                {
                    for (int i = itemsZorder; i < cyLayer.Count; ++i)
                    {
                        cyLayer.ItemAt(i).pvt_SetZorder(i);
                    }
                }
                item.pvt_SetLayer(null, true);
                // If the shape was selected, SelectedShapesChanged fires before ShapeRemoved.
                SetSelectedItems(CySelectionTypes.REMOVE, item);
                OnShapeRemoved(new CyShapeEventArgs(item));
                item.VisibleChanged -= new EventHandler(item_VisibleChanged);
                item.EnabledChanged -= new EventHandler(item_EnabledChanged);
                EvaluateActiveShape();
            }
        }


        /// <summary>
        /// Every layer, including ones from AddLayer, is dropped and the three default layers are
        /// created again, so layer objects held by callers are no longer part of the canvas. No
        /// ShapeRemoved events are raised.
        /// </summary>
        public void Clear()
        {
            for (int i = 0; i < m_layers.Count; ++i)
            {
                m_layers[i].ShapesChanged -= new EventHandler(layer_ShapesChanged);
                ClearLayer(m_layers[i]);
            }
            m_layers.Clear();
            SetupDefaultLayers();

            // Removes any selected shape not on a cleared layer; ClearLayer has already unselected
            // its own shapes.
            this.SetSelectedItems(CySelectionTypes.REMOVE, m_selectedItems.ToArray());

        }

        /// <summary>
        /// Detaches every shape without per-shape ShapeRemoved events or renumbering, then empties
        /// the layer in one call. Bounds are rebuilt afterwards and the scroll range refreshed only
        /// if they changed.
        /// </summary>
        public void ClearLayer(CyLayer layer)
        {
            foreach (CyShape item in layer.Items)
            {
                this.SetSelectedItems(CySelectionTypes.REMOVE, item);
                item.pvt_SetLayer(null, false);
                item.VisibleChanged -= new EventHandler(item_VisibleChanged);
                item.EnabledChanged -= new EventHandler(item_EnabledChanged);
            }

            layer.pvt_Clear();
            EvaluateActiveShape();

            if (RecalcCachedUnionBounds())
            {
                // adding/removing/moving a shape may change the bounds of the layer
                this.UpdateScroll();
            }
        }

        /// <summary>
        /// Empties the foreground layer and re-adds every shape that is not a CyEditHandleShape
        /// through Add, so kept shapes keep their relative order but lose selection, get z-orders
        /// 0..n-1 and raise ShapeAdded again. Removed handles raise no ShapeRemoved.
        /// </summary>
        public void ClearEditHandelShapes()
        {
            List<CyShape> keep = new List<CyShape>();
            foreach (CyShape item in this.ForegroundLayer.Items)
            {
                if (!(item is CyEditHandleShape))
                {
                    keep.Add(item);
                }
                this.SetSelectedItems(CySelectionTypes.REMOVE, item);
                item.pvt_SetLayer(null, false);
                item.VisibleChanged -= new EventHandler(item_VisibleChanged);
                item.EnabledChanged -= new EventHandler(item_EnabledChanged);
            }
            this.ForegroundLayer.pvt_Clear();
            this.Add(ForegroundLayer, keep.ToArray() );
            EvaluateActiveShape();
        }

        public CyLayer AddLayer(string name, bool isWorkingLayer)
        {
            // Uses the page-and-border bounds and the layout flag; the new layer goes just below
            // the foreground.
            return this.AddLayer( m_split, true, m_pageAndBorderBounds, m_usingPageBorderLayout, name, isWorkingLayer);
        }

        public CyLayer AddLayer(int splitThreshold, bool splitable, string name, bool isWorkingLayer)
        {
            return this.AddLayer( splitThreshold, splitable, m_pageAndBorderBounds, m_usingPageBorderLayout, name, isWorkingLayer);
        }
        
        public CyLayer AddLayer(System.Drawing.RectangleF bounds, string name, bool isWorkingLayer)
        {
            // Page layout is forced off, so unless this is the very first layer the bounds
            // argument never reaches the layer.
            return this.AddLayer( m_split, true, bounds, false, name, isWorkingLayer);
        }

        public CyLayer AddLayer(int splitThreshold, bool splitable, System.Drawing.RectangleF bounds, string name, bool isWorkingLayer)
        {
            return this.AddLayer( splitThreshold, splitable, bounds, m_usingPageBorderLayout, name, isWorkingLayer);
        }

        /// <summary>
        /// The first layer ever created gets an extent with origin (0,0) and four times the given
        /// width and height: bounds (5,5,100,50) give (0,0,400,200). Later layers get the bounds
        /// only in page border layout; otherwise they are created without bounds.
        /// </summary>
        protected CyLayer AddLayer(int splitThreshold, bool splitable, System.Drawing.RectangleF bounds, bool usingPageBorderLayout, string name, bool isWorkingLayer)
        {
            CyLayer layer;
            if (m_layers.Count == 0)
            {
                layer = CyLayer.pvt_CreateInstance( splitThreshold, this, 
                                                    new System.Drawing.RectangleF(bounds.X - bounds.X,
                                                                                                     bounds.Y - bounds.Y,
                                                                                                     bounds.Width * 4,
                                                                                                     bounds.Height * 4),
                                                                                                     splitable, name);
            }
            else
            {
                if (usingPageBorderLayout)
                {
                    layer = CyLayer.pvt_CreateInstance( splitThreshold, this, bounds, splitable, name );
                }
                else
                {
                    layer = CyLayer.pvt_CreateInstance( splitThreshold, this, splitable, name );
                }
            }
                
            // insert before the foreground layer
            int insertIndex = 0;
            // Inserting at the foreground's index pushes the foreground up one so it stays last.
            // From SetupDefaultLayers: foreground alone at 0, background inserted at 0, default
            // inserted at 1, giving background 0, default 1, foreground 2.
            if (m_layers.Count > 0)
            {
                insertIndex = LayerKeyToIndex(ForegroundLayerKey);
            }

            m_layers.Insert(insertIndex, layer);

            // Every layer above the insert point has shifted, so all keys are renumbered.
            UpdateLayerKeys();
            
            // Working layers are only recorded; other layers refresh bounds and scroll through
            // ShapesChanged.
            if (isWorkingLayer)
            {
                m_workingLayers.Add(layer, null);
            }
            else
            {
                layer.ShapesChanged += new EventHandler(layer_ShapesChanged);
            }
            return layer;
        }

        /// <summary>
        /// Shapes on the layer are not detached, and keys of the layers above shift down. The layer
        /// properties then resolve to whichever layers sit at index 0, 1 and last.
        /// </summary>
        public void DeleteLayer(CyLayer layer)
        {
            layer.ShapesChanged -= new EventHandler(layer_ShapesChanged);
             m_layers.Remove(layer);
             m_workingLayers.Remove(layer);
             UpdateLayerKeys();
        }

        private void SetupDefaultLayers()
        {
            // The foreground is a working layer with threshold 0 and splitting off.
            this.AddLayer(0, false, "Foreground", true);
            this.AddLayer("Background", false);
            this.AddLayer("Default", false);
        }

        private int LayerKeyToIndex(int layerKey)
        {
            // Only -1 is translated, to Count - 1; every other key passes through unchanged. With
            // 4 layers, key 1 gives 1 and key -1 gives 3.
            int index = (layerKey == ForegroundLayerKey) ? (m_layers.Count - 1) : layerKey;
            return index;
        }

        private void UpdateLayerKeys()
        {
            for (int i = 0; i < m_layers.Count; ++i)
            {
                m_layers[i].LayerKey = i;
            }
        }

        private void layer_ShapesChanged(object sender, EventArgs e)
        {
            UpdateFromShapeChanged();
        }

        /// <summary>
        /// Outside suspension the caches are rebuilt at once and the scroll range refreshed if they
        /// changed; inside, only the pending flag is set and ResumeRendering calls back here. The
        /// active shape is re-evaluated only while the canvas holds focus.
        /// </summary>
        internal void UpdateFromShapeChanged()
        {
            if (!IsSuspendedRendering)
            {
                m_shapeChangedEventsPending = false;

                // adding/removing/moving a shape may change the bounds of the layer
                // but I only have to do this when I am not suspended.  When I am suspended
                // it means I am doing this in a loop so I will wait to do it until I resume. 
                if (RecalcCachedUnionBounds())
                {
                    this.UpdateScroll();
                }

                if (this.ContainsFocus)
                {
                    // might have moved the active object
                    EvaluateActiveShape();
                }
            }
            else
            {
                m_shapeChangedEventsPending = true;
            }
        }

 
        /// <summary>
        /// Re-adding at the layer count moves each shape to the top of its own layer in array
        /// order, so the last item ends highest; each item must already be on a layer. The
        /// suspend/resume pair merges the events from REPLACE's clear and add into one.
        /// </summary>
        public void BringItemsToFront(CyShape[] items)
        {
            if (items != null)
            {
                for (int i = 0; i < items.Length; ++i)
                {
                    AddAt(items[i], items[i].Layer.Count, items[i].Layer);
                }
                SuspendSelectedShapesChangedEvent();
                SetSelectedItems(CySelectionTypes.REPLACE, items);
                ResumeSelectedShapesChangedEvent();
            }
        }

        /// <summary>
        /// Walking backwards and inserting each at 0 leaves the first item lowest and keeps the
        /// array's relative order: items A,B end at z-orders 0,1.
        /// </summary>
        public void SendItemsToBack(params CyShape[] items)
        {
            if (items != null)
            {
                for (int i = items.Length - 1; i >= 0; --i)
                {
                    AddAt(items[i], 0, items[i].Layer);
                }
                SuspendSelectedShapesChangedEvent();
                SetSelectedItems(CySelectionTypes.REPLACE, items);
                ResumeSelectedShapesChangedEvent();
            }
        }

        private void item_ShapeChanged(object sender, EventArgs e)
        {
            OnShapeInSelectionChanged(new CyShapeEventArgs((CyShape)sender));
        }

        /// <summary>
        /// Scroll and fit extent in world units: the cached display union, widened by the
        /// page-and-border rectangle in page layout.
        /// </summary>
        private System.Drawing.RectangleF GetShapeBounds()
        {
            RectangleF totolBounds = m_unionMaxDisplayBounds;

            if (this.UsingPageBorderLayout)
            {
                totolBounds =  RectangleF.Union(totolBounds, m_pageAndBorderBounds);
            }

            return totolBounds;
        }

        public void SetSelectedItems(CySelectionTypes selectionType, CyShape shape)
        {
            this.SetSelectedItems(selectionType, new CyShape[] { shape });
        }

        /// <summary>
        /// ADD, REPLACE and TOGGLE skip null, unselectable and disabled shapes; REMOVE acts on any
        /// shape already in the selection. SelectedShapesChanged fires once per call when something
        /// changed, and REPLACE can fire twice because its inner REMOVE call raises its own. A null
        /// items does nothing.
        /// </summary>
        public void SetSelectedItems(CySelectionTypes selectionType, IEnumerable<CyShape> items)
        {
            bool buildEvent = false;
            if (items != null)
            {
                switch (selectionType)
                {
                    case CySelectionTypes.ADD:
                        foreach (CyShape shape in items)
                        {
                            if (shape != null && shape.Selectable && shape.Enabled)
                            {
                                SelectItem(shape);
                                buildEvent = true;
                            }
                        }
                        break;

                    case CySelectionTypes.REMOVE:
                        foreach (CyShape shape in items)
                        {
                            if (m_selectedItems.Contains(shape))
                            {
                                UnSelectItem(shape);
                                buildEvent = true;
                            }
                        }
                        break;

                    case CySelectionTypes.REPLACE:
                        this.SetSelectedItems(CySelectionTypes.REMOVE, m_selectedItems.ToArray());
                        foreach (CyShape shape in items)
                        {
                            if (shape != null && shape.Selectable && shape.Enabled)
                            {
                                SelectItem(shape);
                                buildEvent = true;
                            }
                        }
                        break;

                    case CySelectionTypes.TOGGLE:
                        foreach (CyShape shape in items)
                        {
                            if (shape != null && shape.Selectable && shape.Enabled)
                            {
                                if (shape.Selected)
                                {
                                    UnSelectItem(shape);
                                }
                                else
                                {
                                    SelectItem(shape);
                                }
                                buildEvent = true;
                            }
                        }
                        break;
                }
                if (buildEvent)
                {
                    this.OnSelectedShapesChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// While suspended, OnSelectedShapesChanged only records that an event is owed; resuming
        /// raises at most one.
        /// </summary>
        bool m_selectedShapesChangedSuspended = false;
        bool m_SelectedShapesChangedCached = false;

        /// <summary>
        /// Not counted: with nested pairs, the inner Resume already ends the suspension.
        /// </summary>
        public void SuspendSelectedShapesChangedEvent()
        {
            m_selectedShapesChangedSuspended = true;
        }

        public void ResumeSelectedShapesChangedEvent()
        {
            m_selectedShapesChangedSuspended = false;
            if (m_SelectedShapesChangedCached)
            {
                OnSelectedShapesChanged( EventArgs.Empty );
                m_SelectedShapesChangedCached = false;
            }
        }

        protected virtual void OnSelectedShapesChanged(EventArgs e)
        {
            if (m_selectedShapesChangedSuspended)
            {
                m_SelectedShapesChangedCached = true;
            }
            else
            {
                CyBasic.RaiseEvent(m_selectedShapesChanged, this, e);
            }
        }

        public void ClearSelectedItems()
        {
            SetSelectedItems(CySelectionTypes.REMOVE, SelectedShapes);
        }

        /// <summary>
        /// Shapes already selected are left alone, so the ShapeChanged handler is never attached
        /// twice through this path.
        /// </summary>
        protected void SelectItem(CyShape item)
        {
            if (!item.Selected)
            {
                m_selectedItems.Add(item);
                item.pvt_Selected = true;
                item.ShapeChanged += new EventHandler(item_ShapeChanged);
            }
        }

        protected virtual void OnShapeInSelectionChanged(CyShapeEventArgs e)
        {
            CyBasic.RaiseEvent(m_shapeInSelectionChanged, this, e);
        }

        /// <summary>
        /// Undoes SelectItem, including the ShapeChanged forwarding.
        /// </summary>
        protected void UnSelectItem(CyShape item)
        {
            item.pvt_Selected = false;
            m_selectedItems.Remove(item);
            item.ShapeChanged -= new EventHandler(item_ShapeChanged);
        }

        /// <summary>
        /// Matches CyQuadTree's Find delegate; used for every layer above the background.
        /// </summary>
        public static CyShape FindHighestEnabledVisible(IList<CyShape> items, System.Drawing.PointF pt)
        {
            return FindHighestEnabledVisible(items, pt, false);
        }

        /// <summary>
        /// Background variant: only shapes marked BackgroundInteractive can be hit.
        /// </summary>
        private static CyShape FindHighestVisibleBackgroundInteractive(IList<CyShape> items, System.Drawing.PointF pt)
        {
            return FindHighestEnabledVisible(items, pt, true);
        }

        /// <summary>
        /// Scans from the end and keeps the hit with the largest Zorder, testing Zorder before
        /// IsHitting. If shapes with z-orders 2, 5 and 3 all hit, the one with 5 is returned;
        /// starting at -1 lets z-order 0 qualify, and no hit gives null.
        /// </summary>
        private static CyShape FindHighestEnabledVisible(IList<CyShape> items, System.Drawing.PointF pt, bool includeBackgroundInteractive)
        {
            int nHighestZOrder = -1;

            CyShape retValue = null;
            for (int i = items.Count - 1; i >= 0; --i)
            {
                CyShape cyShape = items[i];
                if (cyShape.Enabled)
                {
                    if (!includeBackgroundInteractive || cyShape.BackgroundInteractive)
                    {
                        if (cyShape.Visible)
                        {
                            if (cyShape.Zorder > nHighestZOrder)
                            {
                                if (cyShape.IsHitting(pt))
                                {
                                    retValue = cyShape;
                                    nHighestZOrder = cyShape.Zorder;
                                }
                            }
                        }
                    }
                }
            }
            return retValue;
        }

        public PointF ScreenToWorld(Point pt)
        {
            // Screen point to client, then through the inverse transform.
            PointF clientPt = PointToClient(pt);
            return ClientToWorld(clientPt);
        }

        public PointF ClientToWorld(PointF pt)
        {
            // Inverse of m_transform, which reflects the view as of the last RecalcTransform.
            return CyGfxMethods.UndoTransform(m_transform, pt);
        }

        public RectangleF ClientToWorld(RectangleF rect)
        {
            return CyGfxMethods.UndoTransform(m_transform, rect);
        }

        public PointF WorldToClient(PointF pt)
        {
            return CyGfxMethods.ApplyTransform(m_transform, pt);
        }
        public RectangleF WorldToClient(RectangleF rect)
        {
            return CyGfxMethods.ApplyTransform(m_transform, rect);
        }
    
        public CyShape GetItemAt(PointF pt)
        {
            // pt is in client coordinates.
            PointF pt_world = ClientToWorld(pt);
            return GetItemAtWorld(pt_world);
        }

        /// <summary>
        /// Layers are tried from the top down to index 1, stopping at the first layer with a hit;
        /// the background at index 0 is tried last and only for BackgroundInteractive shapes. So an
        /// enabled visible shape on any higher layer hides a background shape at the same point.
        /// </summary>
        public CyShape GetItemAtWorld(PointF pt_world)
        {
            CyShape retVal = null;
            CyQuadTree<CyShape>.Find haveHighestEnabledVisible = new CyQuadTree<CyShape>.Find(FindHighestEnabledVisible);
            int i = this.m_layers.Count - 1;
            for (; (i > 0) && ((retVal = this.m_layers[i].GetItemAt(pt_world, haveHighestEnabledVisible)) == null); i--)
                ;
            if (retVal == null)
            {
                retVal = this.m_layers[0].GetItemAt(pt_world, new CyQuadTree<CyShape>.Find(FindHighestVisibleBackgroundInteractive));
            }
            return retVal;
        }
        /// <summary>
        /// Every shape hit on layers above the background, top layer first, with no enabled or
        /// visible filter and no quad tree lookup.
        /// </summary>
        public List<CyShape> GetItemsAtWorld(PointF pt_world)
        {
            List<CyShape> retVal = new List<CyShape>();

            for (int i = this.m_layers.Count - 1; (i > 0); i--)
            {

                IEnumerable<CyShape> items = this.m_layers[i].Items;
                foreach (CyShape shape in items)
                {
                    if (shape.IsHitting(pt_world))
                    {
                        retVal.Add(shape);
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// bounds is in client coordinates; shapes on every layer, background and foreground
        /// included, are tested with ContainedIn in world coordinates.
        /// </summary>
        public CyShape[] GetItemsContained(System.Drawing.RectangleF bounds, bool mustBeEnabled, bool mustBeVisible)
        {
            List<CyShape> retVal = new List<CyShape>();

            // convert the bounds from screen to world
            RectangleF worldBounds = ClientToWorld( bounds );

            for (int i = 0; i < m_layers.Count; ++i)
            {
                foreach (CyShape shape in m_layers[i].Items)
                {
                    if (!mustBeEnabled || shape.Enabled)
                    {
                        if (!mustBeVisible || shape.Visible)
                        {
                            if (shape.ContainedIn(worldBounds))
                            {
                                retVal.Add(shape);
                            }
                        }
                    }
                }
            }

            return retVal.ToArray();
        }
        
        /// <summary>
        /// bounds is in client coordinates; every layer is searched with no enabled or visible
        /// filter.
        /// </summary>
        public CyShape[] GetItemsIntersectingWith(System.Drawing.RectangleF bounds)
        {
            List<CyShape> retVal = new List<CyShape>();

            // convert the bounds from screen to world
            RectangleF worldBounds = ClientToWorld( bounds );

            for (int i = 0; i < m_layers.Count; ++i)
            {
                foreach (CyShape shape in m_layers[i].Items)
                {
                    if (shape.IntersectsWith(worldBounds))
                    {
                        retVal.Add(shape);
                    }
                }
            }

            return retVal.ToArray();
        }
        
        /// <summary>
        /// bounds is in client coordinates; every layer is searched with no enabled or visible
        /// filter.
        /// </summary>
        public CyShape[] GetItemsInflatedIntersectingWith(System.Drawing.RectangleF bounds, float bloat)
        {
            List<CyShape> retVal = new List<CyShape>();

            // convert the bounds from screen to world
            RectangleF worldBounds = ClientToWorld( bounds );

            for (int i = 0; i < m_layers.Count; ++i)
            {
                foreach (CyShape shape in m_layers[i].Items)
                {
                    shape.MaxHitTestBounds.Inflate(bloat, bloat);
                    if (shape.IntersectsWith(worldBounds))
                    {
                        retVal.Add(shape);
                    }
                }
            }

            return retVal.ToArray();
        }

        public bool IsSuspendedRendering
        {
            // True exactly while the clip list exists.
            get { return (m_invalidRects != null); }
        }

        /// <summary>
        /// Replays each recorded clip rectangle as an invalidation, drops the list, then runs any
        /// deferred shape update and re-evaluates the active shape. The list is dropped before the
        /// deferred update so UpdateFromShapeChanged sees rendering resumed. Does nothing when not
        /// suspended.
        /// </summary>
        public void ResumeRendering()
        {
            if (m_invalidRects != null)
            {
                for (int i = 0; i < m_invalidRects.Count; ++i)
                {
                    this.Invalidate(m_invalidRects[i]);
                }
                m_invalidRects = null;

                if (this.m_shapeChangedEventsPending)
                {
                    this.UpdateFromShapeChanged();
                }

                EvaluateActiveShape();
            }
        }

        /// <summary>
        /// Not nested: a second call keeps the existing list, and one ResumeRendering ends the
        /// suspension.
        /// </summary>
        public void SuspendRendering()
        {
            if (m_invalidRects == null)
            {
                m_invalidRects = new List<Rectangle>();
            }
        }
    
        /// <summary>
        /// Scroll translations are appended in client pixels, plus the centring offsets when
        /// AutoScroll is on and a scroll bar is hidden. The two scales are prepended last, so a
        /// world point is multiplied by zoom, then by the page-unit scale, and only then
        /// translated. With zoom 2, pixel units and no scroll, world (10,5) maps to client (20,10).
        /// </summary>
        protected void RecalcTransform()
        {
            m_transform.Reset();

            Point offset = base.ScrollOffset;
            m_transform.Translate(-1 * offset.X, -1 * offset.Y, MatrixOrder.Append);
            m_transform.Translate(this.AutoScrollPosition.X, this.AutoScrollPosition.Y, MatrixOrder.Append);
            if ((this.AutoScroll) && (this.HScroll == false))
            {
                m_transform.Translate(-1 * this.HScrollCenterPosition, 0);
            }
            if ((this.AutoScroll) && (this.VScroll == false))
            {
                m_transform.Translate(0, -1 * this.VScrollCenterPosition);
            }
            m_transform.Scale(m_pageUnitScale.X, m_pageUnitScale.Y, System.Drawing.Drawing2D.MatrixOrder.Prepend);
            m_transform.Scale(m_zoom, m_zoom, System.Drawing.Drawing2D.MatrixOrder.Prepend);
        }

        public void ZoomToFit()
        {
            // No limits: the zoom fits the shape bounds, plus the page in page layout, into the
            // client rectangle, and the view is centred on them.
            ZoomToFit(0, 0, false);
        }

        public void ZoomToFit(float minZomm, float maxZoom)
        {
            // Limits are percentages, since the private ZoomTo divides them by 100.
            ZoomToFit(minZomm, maxZoom, true);
        }

        /// <summary>
        /// The source is scaled by page units only, because zoom is the factor being computed.
        /// </summary>
        private void ZoomToFit(float minZoom, float maxZoom, bool useMinMax)
        {
            Matrix tran = new Matrix();
            tran.Scale(m_pageUnitScale.X, m_pageUnitScale.Y, MatrixOrder.Prepend);
            RectangleF s = CyGfxMethods.ApplyTransformVector(tran, GetShapeBounds() );
            this.ZoomTo(s, (RectangleF)ClientRectangle, minZoom, maxZoom, useMinMax, true);
        }
        
        /// <summary>
        /// sourceRect is in client coordinates; it goes back to world, then to unzoomed pixels, and
        /// is fitted into the size of Bounds less one scroll bar width and height. Only the width
        /// and height of dest are read, so the control's location in Bounds has no effect.
        /// </summary>
        public void ZoomTo(RectangleF sourceRect)
        {
            RectangleF source = ClientToWorld( sourceRect );
            
            Matrix tran = new Matrix();
            tran.Scale(m_pageUnitScale.X, m_pageUnitScale.Y, MatrixOrder.Prepend);
            source = CyGfxMethods.ApplyTransformVector(tran, source);


            RectangleF dest = (RectangleF)Bounds;
            dest.Width -= SystemInformation.VerticalScrollBarWidth;
            dest.Height -= SystemInformation.HorizontalScrollBarHeight;
            ZoomTo(source, dest, 0, 0 , false, false);
        }

        /// <summary>
        /// min and max are percentages applied as limits; see the private ZoomTo.
        /// </summary>
        public void ZoomTo(RectangleF sourceRectClient, float min, float max)
        {
            RectangleF source = ClientToWorld( sourceRectClient );
            
            Matrix tran = new Matrix();
            tran.Scale(m_pageUnitScale.X, m_pageUnitScale.Y, MatrixOrder.Prepend);
            source = CyGfxMethods.ApplyTransformVector(tran, source);

            RectangleF dest = (RectangleF)Bounds;
            dest.Width -= SystemInformation.VerticalScrollBarWidth;
            dest.Height -= SystemInformation.HorizontalScrollBarHeight;
            ZoomTo(source, dest, min, max , true, false);
        }

        /// <summary>
        /// Fits sourceRect, in unzoomed pixels, into destinationRect with one factor for both axes,
        /// then scrolls so the source is centred. With dest 800x600 and source 400x100 the ratios
        /// are 2 and 6, and 2 is taken so both axes fit. Zero destination sides become 0.1 so the
        /// zoom is never 0, and a zero-size source leaves the view as it was.
        /// </summary>
        private void ZoomTo(RectangleF sourceRect, RectangleF destinationRect, float minZoom, float maxZoom, bool useMinMax, bool changeScroll)
        {
            RectangleF dest = destinationRect;
            if (dest.Width == 0 ) dest.Width = .1F;
            if (dest.Height == 0) dest.Height = .1F;

            if (sourceRect.Width == 0 || sourceRect.Height == 0)
            {
                // hold off zooming until the range is known.
                return;
            }
            float zoomWidth = dest.Width / sourceRect.Width;
            float zoomHeight = dest.Height / sourceRect.Height;
            // keep the ratios equal to avoid stiching at different resolutions
            float zoom = Math.Min(zoomWidth, zoomHeight); // Math.Min for full fit

            if (useMinMax)
            {
                // Bad limits leave zoom and scroll untouched instead of clamping.
                if (minZoom <= 0 || maxZoom <= 0 || maxZoom < minZoom)
                {
                    return;
                }

                // cap improperly specified limits
                zoom = Math.Min(zoom, maxZoom / 100.0F);
                // With limits 50 and 400 the factor is held between 0.5 and 4.
                zoom = Math.Max(zoom, minZoom / 100.0F);
            }
            bool zoomChanged = (m_zoom != zoom);
            m_zoom = zoom;
            // The scroll range is resized for the new zoom before the scroll position below is
            // set.
            UpdateScroll();

            Matrix t = new Matrix();
            t.Scale(zoom, zoom, MatrixOrder.Prepend);
            RectangleF s = CyGfxMethods.ApplyTransform(t, sourceRect);

            // zoom around the center of the captured area
            int centerX = (int)((dest.Width - s.Width) / 2);
            // Continuing the 800x600 example, the zoomed source is 800x200, so centerX is 0 and
            // centerY is 200, and the scroll position lands 200 pixels above the source's top so
            // it sits mid-view.
            int centerY = (int)((dest.Height - s.Height) / 2);
            this.AutoScrollPositionInWorld = Point.Round(new PointF(s.X - centerX, s.Y - centerY));

            // Rebuilt after the scroll move so conversions right after this call use the new view.
            RecalcTransform();
            if (zoomChanged)
            {
                OnZoomScaleChanged(EventArgs.Empty);
            }

        }

        /// <summary>
        /// minZoom and maxZoom are factors where 1 is 100%, multiplied by 100 for ZoomTo. Shapes
        /// are measured by EditBounds, and an empty result returns at once. With noMoveIfContained,
        /// nothing happens when the expanded client rectangle of the shapes already lies inside the
        /// client area. A zero width or height becomes 1 so ZoomTo does not return early.
        /// </summary>
        public void ZoomToShapes( CyShape[] shapes, bool noMoveIfContained, float minZoom, float maxZoom)
        {
            RectangleF shapesBounds = RectangleF.Empty;

            foreach (CyShape shape in shapes)
            {
                if (shapesBounds == RectangleF.Empty)
                {
                    shapesBounds = shape.EditBounds;
                }
                else
                {
                    shapesBounds = RectangleF.Union(shapesBounds, shape.EditBounds);
                }
            }
            if (shapesBounds == RectangleF.Empty)
            {
                return;
            }

            shapesBounds = this.WorldToClient(shapesBounds);
            if (noMoveIfContained)
            {
                RectangleF rfScreenBounds = CyGfxMethods.ExpandForRefresh(shapesBounds);
                if (ClientRectangle.Contains(rfScreenBounds))
                {
                    return;
                }
            }
            if (shapesBounds.Height == 0) shapesBounds.Height = 1;
            if (shapesBounds.Width == 0) shapesBounds.Width = 1;

            this.ZoomTo(shapesBounds, minZoom * 100, maxZoom * 100);
        }

        /// <summary>
        /// Leaves the view alone if any part of the shapes is visible; otherwise ZoomTo runs with
        /// both limits at the current zoom, so only the scroll position changes to centre the
        /// shapes.
        /// </summary>
        public void ScrollToShapes(IEnumerable<CyShape> shapes)
        {

            RectangleF shapesBounds = GetUnionEditBounds(shapes);

            if (shapesBounds == RectangleF.Empty)
            {
                return;
            }

            RectangleF shapeBoundsClientCoods= this.WorldToClient(shapesBounds);
            if (shapeBoundsClientCoods.Height == 0) shapeBoundsClientCoods.Height = 1;
            if (shapeBoundsClientCoods.Width == 0) shapeBoundsClientCoods.Width = 1;

            if(this.ClientRectangle.IntersectsWith(Rectangle.Truncate(shapeBoundsClientCoods)))
            {
                // the rectangle is already in client bounds do nothing
                return;
            }

            this.ZoomTo(shapeBoundsClientCoods, this.ZoomScale * 100, this.ZoomScale * 100);
        }

        /// <summary>
        /// The flag marks whether the first shape has been taken, so a shape whose EditBounds
        /// equals Empty still starts the union, unlike the Empty checks elsewhere; no shapes gives
        /// Empty.
        /// </summary>
        private static RectangleF GetUnionEditBounds(IEnumerable<CyShape> shapes)
        {
            bool isEmpty = false;
            RectangleF shapesBounds = RectangleF.Empty;

            foreach (CyShape shape in shapes)
            {
                if (!isEmpty)
                {
                    shapesBounds = shape.EditBounds;
                    isEmpty = true;
                }
                else
                {
                    shapesBounds = RectangleF.Union(shapesBounds, shape.EditBounds);
                }
            }
            return shapesBounds;
        }

        /// <summary>
        /// Rebuilds both caches from scratch over visible shapes on non-working layers and reports
        /// whether either changed, so callers resize the scroll range only when needed.
        /// </summary>
        private bool RecalcCachedUnionBounds()
        {
            RectangleF oldMax = m_unionMaxDisplayBounds;
            RectangleF oldEdit = m_unionEditBounds;
            m_unionMaxDisplayBounds = RectangleF.Empty;
            m_unionEditBounds = RectangleF.Empty;

            foreach (CyLayer layer in m_layers)
            {
                if (!m_workingLayers.ContainsKey(layer))
                {
                    if (layer.ItemsCount > 0)
                    {
                        foreach (CyShape shape in layer.Items)
                        {
                            if (shape.Visible)
                            {
                                if (m_unionMaxDisplayBounds == RectangleF.Empty)
                                {
                                    m_unionMaxDisplayBounds = shape.MaxDisplayBounds;
                                }
                                else
                                {
                                    m_unionMaxDisplayBounds = RectangleF.Union(m_unionMaxDisplayBounds, shape.MaxDisplayBounds);
                                }

                                if (m_unionEditBounds == RectangleF.Empty)
                                {
                                    m_unionEditBounds = shape.EditBounds;
                                }
                                else
                                {
                                    m_unionEditBounds = RectangleF.Union(m_unionEditBounds, shape.EditBounds);
                                }
                            }
                        }
                    }
                }
            }
            return (oldMax != m_unionMaxDisplayBounds || oldEdit != m_unionEditBounds);
        }

        private bool m_suspendScrollUpdate;
        public bool SuspendScrollUpdate
        {
            // Setting it to false runs UpdateScroll once to catch up on what was skipped.
            set 
            { 
                m_suspendScrollUpdate = value;
                if (!m_suspendScrollUpdate)
                {
                    UpdateScroll();
                }
            }
            get
            {
                return m_suspendScrollUpdate;
            }
        }

        /// <summary>
        /// Acts only with AutoScroll on and updates not suspended. The scroll position is saved in
        /// world units and restored afterwards, so the same world point stays at the top-left while
        /// the range changes. Rendering is suspended around the change so paints caused meanwhile
        /// are recorded and replayed once, and m_updatingScroll stops OnResize from re-entering
        /// when scroll bars appear or disappear.
        /// </summary>
        private void UpdateScroll()
        {
            if ((this.AutoScroll) && (!m_suspendScrollUpdate))
            {
                m_updatingScroll = true;
                Point p = this.AutoScrollPositionInWorld;
                SuspendRendering();
                Matrix tran = new Matrix();
                tran.Scale(m_zoom, m_zoom, MatrixOrder.Prepend);
                tran.Scale(m_pageUnitScale.X, m_pageUnitScale.Y, MatrixOrder.Prepend);
                // World bounds to a pixel range: bounds (0,0,500,300) at zoom 2 with points at 96
                // DPI give about (0,0,1333,800) before truncation.
                RectangleF r = CyGfxMethods.ApplyTransform(tran, GetShapeBounds() );
                SetAutoScrollRange(Rectangle.Truncate(r));
                RecalcTransform();
                Invalidate(this.ClientRectangle);
                ResumeRendering();
                this.AutoScrollPositionInWorld = p;
                m_updatingScroll = false;
            }
        }
        bool m_updatingScroll = false;
        protected override void OnResize(EventArgs e)
        {
            // Skipped while UpdateScroll itself is running.
            if ( !m_updatingScroll )
            {
                UpdateScroll();
            }
            base.OnResize(e);
        }

        /// <summary>
        /// Raises CanvasShapeChanging through the locked handler field.
        /// </summary>
        internal virtual void OnCanvasShapeChanging(CyShapeEventArgs e)
        {
            CyBasic.RaiseEvent(m_canvasShapeChanging, this, e);
        }

        /// <summary>
        /// Returns true, after setting text and location, when the active shape is enabled and on
        /// the canvas, tips are enabled and the shape has tool tip text. The shape's hover call
        /// happens even when tips are disabled or the text is empty. The tip is placed one cursor
        /// height below the pointer.
        /// </summary>
        private bool ShowingPopup(CyToolTipManager manager)
        {
            if (m_activeShape != null && m_activeShape.Enabled)
            {
                if (m_activeShape.IsOnCanvas)
                {
                    if (m_activeShape.Enabled)
                    {
                        m_activeShape.pvt_OnMouseHover( EventArgs.Empty );
                    }
                    if (m_enableToolTip)
                    {
                        if (CalcToolTipOnTheFlyHandler != null)
                        {
                            CalcToolTipOnTheFlyHandler(m_activeShape);
                        }
                        if (!String.IsNullOrEmpty(m_activeShape.ToolTipText))
                        {
                            Point pos = Control.MousePosition;
                            if (Cursor.Current != null)
                            {
                                // Have tolltip pop up UNDER current cursor or it causes tooltip flash to occur due to bouncing under the mouse
                                System.Drawing.Size s = SystemInformation.CursorSize; // .NET's Cursor.Size; Mono's stock cursors give 0x0
                                pos.Y += s.Height;
                            }
                            manager.Text = m_activeShape.ToolTipText;
                            manager.Location = pos;
                            return true;
                        }
                    }
                }
             }
            return false;
        }

        /// <summary>
        /// Hides any tip at once; ShowingPopup refuses tips until EnableToolTips.
        /// </summary>
        public void DisableToolTips()
        {
            m_enableToolTip = false;
            m_tooltipManager.HideToolTip(true);
        }

        public void EnableToolTips()
        {
            m_enableToolTip = true;
        }

        /// <summary>
        /// Restarts the tool tip cycle at the current pointer position without waiting for mouse
        /// movement.
        /// </summary>
        public void ForceToolTipStart()
        {
            m_tooltipManager.HideToolTip(false);
            m_tooltipManager.Start(Control.MousePosition); 
        }

        public void ForceToolTipStop()
        {
            m_tooltipManager.Stop();
            m_tooltipManager.HideToolTip(false);
        }

        /// <summary>
        /// Works on m_activeShape rather than the argument, and clears it so EvaluateActiveShape
        /// can enter a new shape in the same pass.
        /// </summary>
        protected void MouseLeaveShape(CyShape shape)
        {
            m_tooltipManager.Stop();
            m_activeShape.pvt_OnMouseLeave(EventArgs.Empty);
            m_activeShape.pvt_Active = false;
            m_activeShape = null;
            m_tooltipManager.HideToolTip(false);
       }

        /// <summary>
        /// Uses m_activeShape, which its one caller has just checked to be this shape.
        /// </summary>
        protected void MouseMoveOverShape(CyShape shape, MouseEventArgs e)
        {
            m_tooltipManager.Update(Control.MousePosition);
             m_activeShape.pvt_OnMouseMove(e);
        }

        /// <summary>
        /// The tool tip timer starts at the screen pointer position before the shape becomes
        /// active.
        /// </summary>
        protected void MouseEnterShape(CyShape shape)
        {
            m_tooltipManager.Start(Control.MousePosition);
            m_activeShape = shape;
            m_activeShape.pvt_OnMouseEnter(EventArgs.Empty);
            m_activeShape.pvt_Active = true;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            EvaluateActiveShape(e);
            base.OnMouseMove(e);
        }

        /// <summary>
        /// Builds a buttonless mouse event at the current pointer in client coordinates; skipped
        /// before OnLoad and while rendering is suspended.
        /// </summary>
        private void EvaluateActiveShape()
        {
            // NOTE!!! Just because we are suspended does not mean we should not evaluate
            // We could be doing something and the canvas gets deactivated
            // Maybe we still want to evaluate the active shape, but we definately don't want to be touching the tooltip   
            if (!this.IsSuspendedRendering)
            {
                if (m_loaded)
                {
                    Point mousePoint = this.PointToClient(Control.MousePosition);
                    MouseEventArgs e = new MouseEventArgs(MouseButtons.None, 0, mousePoint.X, mousePoint.Y, 0);
                    EvaluateActiveShape(e);
                }
            }
        }

        bool m_loaded;
        public bool Loaded
        {
            get { return m_loaded; }
        }
        protected override void OnLoad(EventArgs e)
        {
            // From here on, layer and shape changes may re-evaluate the active shape.
            m_loaded = true;
            base.OnLoad(e);
        }

        /// <summary>
        /// Moves the active state to the shape under the pointer. If the pointer goes from A to B,
        /// A gets leave (active becomes null) and then B gets enter; staying on A gives a move;
        /// moving off every shape gives only leave. Outside the control or the client rectangle the
        /// shape is taken as null.
        /// </summary>
        private void EvaluateActiveShape(MouseEventArgs e)
        {
            // NOTE!!! Just because we are suspended does not mean we should not evaluate
            // We could be doing something and the canvas gets deactivated
            // Maybe we still want to evaluate the active shape, but we definately don't want to be touching the tooltip   
            if (!this.IsSuspendedRendering)
            {
                CyShape shape;
                if (m_containsMouse && this.ClientRectangle.Contains(e.Location))
                {
                     // e.Location is already in client coordinates, which GetItemAt expects.
                     shape= GetItemAt(e.Location);
                }
                else
                {
                    shape = null;
                }

                if (m_activeShape != null && m_activeShape != shape)
                {
                    MouseLeaveShape(m_activeShape);
                }

                if (m_activeShape != null && m_activeShape == shape)
                {
                    MouseMoveOverShape(shape, e);
                }

                if (m_activeShape == null && shape != null)
                {
                    MouseEnterShape(shape);
                }
            }
        }

        void item_EnabledChanged(object sender, EventArgs e)
        {
            EvaluateActiveShape();
        }

        void item_VisibleChanged(object sender, EventArgs e)
        {
            EvaluateActiveShape();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // Re-evaluated at the wheel event's position before the base class handles the wheel.
            EvaluateActiveShape(e);
            base.OnMouseWheel(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            // Clearing the flag first makes later evaluations see no shape until the pointer
            // returns.
            m_containsMouse = false;
            if (m_activeShape != null)
            {
                MouseLeaveShape(m_activeShape);
            }
            base.OnMouseLeave(e);
        }
    
        protected override void OnMouseEnter(EventArgs e)
        {
            m_containsMouse = true;
            EvaluateActiveShape();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            // Note that the left click needs to happen on MouseUp not MouseClick
            // because the mouse down downer that shapes need to do mouseup of their own and mouse clicks don't show for them
            if (m_activeShape != null)
            {
                if (m_activeShape.Enabled)
                {
                    // A press on one shape released over another gives no click to either.
                    if ( m_activeShape.Equals(m_itemDownOn) )
                    {
                        m_activeShape.pvt_OnMouseClick(e);
                    }
                }
            }
            base.OnMouseClick(e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {

            if (m_activeShape != null)
            {
                if (m_activeShape.Enabled)
                {
                    m_activeShape.pvt_OnMouseDoubleClick(e);

                }
            }
            base.OnMouseDoubleClick(e);
        }

        protected override void OnClick(EventArgs e)
        {
            // Control-level clicks go to every selected shape, wherever the pointer was.
            for (int i = 0; i < m_selectedItems.Count; ++i)
            {
                m_selectedItems[i].pvt_OnClick(e);
            }
            base.OnClick(e);
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            for (int i = 0; i < m_selectedItems.Count; ++i)
            {
                m_selectedItems[i].pvt_OnDoubleClick(e);
            }
            base.OnDoubleClick(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            m_itemDownOn = m_activeShape;  // we need to know what
            // I need to record what item I moused down on
            // then check to see if the mouse first is down on that item when I handle the click.
            // OnMouseUp occurs before OnMouseClick
            // OnMouseDown gets called before Visible / Enabled happen
            // if you click on a shape that is invisible nothing will be set, but you might be able to click on an underlying shape
            // OnMouseUp gets called before OnMouseClick.

    
            if (m_activeShape != null)
            {
                if (m_activeShape.Enabled)
                {
                    m_activeShape.pvt_OnMouseDown(e);
                }
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (m_activeShape != null)
            {
                if (m_activeShape.Enabled)
                {
                    m_activeShape.pvt_OnMouseUp(e);
                }
            }
            base.OnMouseUp(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Each selected shape gets the key in selection order before base handling; the same
            // holds for key press, key up and preview key down.
            for (int i = 0; i < m_selectedItems.Count; ++i)
            {
                m_selectedItems[i].pvt_OnKeyDown(e);
            }
            base.OnKeyDown(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            for (int i = 0; i < m_selectedItems.Count; ++i)
            {
                m_selectedItems[i].pvt_OnKeyPress(e);
            }
            base.OnKeyPress(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            for (int i = 0; i < m_selectedItems.Count; ++i)
            {
                m_selectedItems[i].pvt_OnKeyUp(e);
            }
            base.OnKeyUp(e);
        }
        public bool ShowShadowSelection
        {
            get;
            set;
        }

        /// <summary>
        /// While suspended only the clip is recorded. Otherwise the clip goes to world coordinates
        /// and is widened by ExpandForRefresh, and shapes whose MaxDisplayBounds miss it are
        /// skipped. Drawing order is clear, grid, background layer, origin axis, then layers from 1
        /// up to the foreground, and last the overlays collected during that pass.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (m_invalidRects != null)
            {
                m_invalidRects.Add(e.ClipRectangle);
            }
            else
            {
                // Rebuilt on every paint so scrolling since the last call is taken into account.
                RecalcTransform();

                CyBasic.MakeHighQualityForDrawing(e.Graphics);
                Graphics gfx = e.Graphics;

                Rectangle expandForRefresh = CyGfxMethods.ExpandForRefresh(ClientToWorld((RectangleF)e.ClipRectangle));
                gfx.Transform = m_transform;
                {
                    // Shapes get a PaintEventArgs whose clip is in world coordinates, matching the
                    // transform already set on gfx.
                    using (PaintEventArgs e2 = new PaintEventArgs(gfx, expandForRefresh))
                    {
                        gfx.Clear(this.BackColor);

                        if (m_grid.Visible)
                        {
                            m_grid.Draw(gfx, expandForRefresh, m_zoom);
                        }

                        {
                            bool drawnNeeded = false;
                            if (BackgroundLayer.Visible)
                            {
                                // Background shapes get no shadow selection, edit pass or overlay.
                                foreach (CyShape shape in BackgroundLayer.Items)
                                {
                                    RectangleF shapeMaxBounds = shape.MaxDisplayBounds;
                                    if (shapeMaxBounds.IntersectsWith(expandForRefresh))
                                    {
                                        if (shape.Visible)
                                        {
                                            shape.OnPaint(e2);
                                        }
                                    }
                                }
                            }

                            if (m_showAxis)
                            {
                                // A cross of length 2 times GridUnit centred on the world origin.
                                gfx.DrawLine(m_axisPen.Pen, 0, m_gridUnit, 0, -m_gridUnit); 
                                gfx.DrawLine(m_axisPen.Pen, m_gridUnit, 0, -m_gridUnit, 0 );
                            }
                            List<CyShape> _artWithOverlay = new System.Collections.Generic.List<CyShape>();
                            {
                                for (int nLayer = 1; nLayer < m_layers.Count; ++nLayer)
                                {
                                    if (m_layers[nLayer].Visible)
                                    {
                                        foreach (CyShape shape in m_layers[nLayer].Items)
                                        {
                                            // drawnNeeded is not cleared between layers, so once
                                            // an editing shape appears, every later layer also
                                            // gets the EditDraw pass.
                                            drawnNeeded |= shape.Editing;
                                            // An editing shape that draws both original and edited
                                            // is skipped here and drawn only by EditDraw.
                                            if ((!shape.Editing) || (!shape.DrawOriginalAndEdited))
                                            {
                                                RectangleF shapeMaxBounds = shape.MaxDisplayBounds;
                                                if (shapeMaxBounds.IntersectsWith(expandForRefresh))
                                                {
                                                    if (shape.Visible)
                                                    {
                                                        if (this.ShowShadowSelection)
                                                            shape.DrawSelection(e2, true);
                                                        shape.OnPaint(e2);

                                                        if (shape.pvt_DrawOverlayNeeded)
                                                        {
                                                            // Overlays are drawn after all shapes have been drawn
                                                            _artWithOverlay.Add(shape);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        if (drawnNeeded)
                                        {
                                            foreach (CyShape shape in m_layers[nLayer].Items)
                                            {
                                                if (shape.Editing)
                                                {
                                                    shape.EditDraw(e2);
                                                }
                                            }
                                        }
                                    }
                                }

                                // Draw all the overlays after EVERYBODY else was drawn
                                foreach (CyShape artElem in _artWithOverlay)
                                    artElem.pvt_DrawOverlay(this.ShowShadowSelection, e2);
                            }
                        }
                    }
                }
            }
            base.OnPaint(e);
        }

        /// <summary>
        /// Left empty because OnPaint clears to BackColor itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {

        }

        /// <summary>
        /// Only a false condition changes state, and only the first one latches
        /// m_isInvalidQuadTree.
        /// </summary>
        private void AssertQuadTree(bool condition, string msg)
        {
            if (!condition)
            {
                if (!m_isInvalidQuadTree)
                {
                    m_isInvalidQuadTree = true;
                }
            }
        }

        bool ICyValidator.Validate()
        {
            // False once any quad-tree check has failed.
            return !this.m_isInvalidQuadTree;
        }
        
        /// <summary>
        /// Checks each layer's quad-tree structure and z-order, that no shape has a Parent, and
        /// that each shape with hit bounds marked PROPERLY_PLACED sits where the tree expects. A
        /// misplaced shape is re-marked IMPROPERLY_PLACED, so later calls no longer test it. The
        /// finally block restores the depth counter even if a check throws.
        /// </summary>
        internal void TestQuadTreeValidity(Graphics g)
        {
            try
            {

                ++m_quadTreeValidityDepth;

                foreach (CyLayer layer in m_layers)
                {
                    AssertQuadTree(layer.pvt_QuadTree.IsValidStructure(layer), "oops: quad tree has invalid structure");

                    AssertQuadTree(layer.IsValidZorder(), "oops: layer has invalid z-order");
                    foreach (CyShape shape in layer.Items)
                    {
                        AssertQuadTree(shape.Parent == null, "oops: composite subshape found in a layer");
                        if (!shape.MaxHitTestBounds.IsEmpty)
                        {
                            if (shape.m_quadTreeStatus == CyQuadTreeStatus.PROPERLY_PLACED)
                            {
                                if (!layer.pvt_QuadTree.ProperlyPlacedInTree(shape))
                                {
                                    shape.m_quadTreeStatus = CyQuadTreeStatus.IMPROPERLY_PLACED;
                                    AssertQuadTree(false, "The CyShape: " + shape.ToString() + 
                                        " is not in the proper location in the quadtree on layer: " + layer.ToString() + 
                                        "  To see the problem shape click ignore and the shape will be colored " + m_improperlyPlacedColorName + ".");
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                --m_quadTreeValidityDepth;
            }

        }
        
        protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
            for (int i = 0; i < m_selectedItems.Count; ++i)
            {
                m_selectedItems[i].pvt_OnPreviewKeyDown(e);
            }
            base.OnPreviewKeyDown(e);
        }
 
        /// <summary>
        /// The frame is the expanded union of all shapes' display bounds, in world units, measured
        /// against this control's device context, which is released before drawing. Shapes are
        /// drawn in world coordinates with no transform, so they line up with the frame. With the
        /// suppress flag, background and foreground shapes are left out and a black frame is drawn
        /// one pixel inside the edge.
        /// </summary>
        public Metafile GenerateMetafile(System.Drawing.Color backColor, bool suppressBackAndForeImagesAndAddBorder)
        {
            Metafile metafile;
            RectangleF union = CyShape.UnionMaxDisplayBounds(this.Shapes);
            using (Graphics g = this.CreateGraphics())
            {
                CyBasic.MakeHighQualityForPrinting(g);
                IntPtr hDC = g.GetHdc();
                Rectangle frameIn = CyGfxMethods.ExpandForRefresh(union);
                metafile = new Metafile(hDC, frameIn, MetafileFrameUnit.Pixel);
                g.ReleaseHdc();
                using (Graphics graphics = Graphics.FromImage(metafile))
                {
                    CyBasic.MakeHighQualityForPrinting(graphics);
                    graphics.Clear(backColor);
                    if (suppressBackAndForeImagesAndAddBorder)
                    {
                        Rectangle r = Rectangle.Inflate( frameIn, -1, -1);
                        graphics.DrawRectangle(Pens.Black, r);
                    }
                    foreach (CyShape shape in this.Shapes)
                    {
                        if (shape.Visible)
                        {
                            if ( (suppressBackAndForeImagesAndAddBorder == false) ||
                                (shape.Layer != BackgroundLayer && shape.Layer != ForegroundLayer ))
                            {
                                shape.DrawTo(graphics, CyGfxMethods.ExpandForRefresh(shape.MaxDisplayBounds));
                            }

                        }
                    }
                }
            }
            return metafile;
        }

        /// <summary>A metafile of the shapes alone (no canvas), framed by their display bounds, on the device of g.</summary>
        public static Metafile GenerateMetafile(Graphics g, System.Drawing.Color backColor, IEnumerable<CyShape> shapes)
        {
            Rectangle frame = CyGfxMethods.ExpandForRefresh(CyShape.UnionMaxDisplayBounds(shapes));
            // g's handle only supplies the reference device; it is released before anything is
            // drawn into the metafile.
            IntPtr hDC = g.GetHdc();
            Metafile metafile = new Metafile(hDC, frame, MetafileFrameUnit.Pixel);
            g.ReleaseHdc();
            using (Graphics graphics = Graphics.FromImage(metafile))
            {
                CyBasic.MakeHighQualityForPrinting(graphics);
                graphics.Clear(backColor);
                // Only visible shapes, in enumeration order.
                foreach (CyShape shape in shapes.Where(s => s.Visible))
                {
                    shape.DrawTo(graphics, CyGfxMethods.ExpandForRefresh(shape.MaxDisplayBounds));
                }
            }
            return metafile;
        }

        public Metafile GenerateMetafile()
        {
            return GenerateMetafile( Color.White, false);
        }
        
        public Bitmap GenerateBitmap()
        {
            RectangleF worldBounds;
            return this.GenerateBitmap( this.BackColor, false, out worldBounds);
        }
        
        public Bitmap GenerateBitmap(out RectangleF worldBounds)
        {
            return this.GenerateBitmap(this.BackColor, false, out worldBounds);
        }
        
        public Bitmap GenerateBitmap(Color backColor, bool suppressBackAndForeImagesAndAddBorder)
        {
            RectangleF worldBounds;
            return GenerateBitmap( backColor, suppressBackAndForeImagesAndAddBorder, out worldBounds);
        }
        
        /// <summary>
        /// Size is the union of display bounds rounded up, so 10.2x5.5 becomes 11x6, and the
        /// translation puts the union's top-left at pixel (0,0). Returns null when the union has no
        /// area. Zoom and scroll are ignored, so one world unit is one pixel.
        /// </summary>
        public Bitmap GenerateBitmap(Color backColor, bool suppressBackAndForeImagesAndAddBorder, out RectangleF worldBounds)
        {
            worldBounds = CyShape.UnionMaxDisplayBounds(this.Shapes);
            worldBounds.Width = (float)(int)Math.Ceiling(worldBounds.Width);
            worldBounds.Height = (float)(int)Math.Ceiling(worldBounds.Height);
            if ((worldBounds.Width > 0) && (worldBounds.Height > 0))
            {
                Bitmap bitmap = new Bitmap((int)worldBounds.Width, (int)worldBounds.Height);
                using( Graphics graphics = Graphics.FromImage(bitmap))
                {
                    CyBasic.MakeHighQualityForPrinting(graphics);
                    graphics.Clear(backColor);
                    if (suppressBackAndForeImagesAndAddBorder)
                    {
                        // Width 0 draws the thinnest line the device supports.
                        using (Pen pen = new Pen(Color.Black, 0))
                        {
                            pen.Alignment = PenAlignment.Center;
                            Rectangle border = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
                            border.Inflate(-1, -1);
                            graphics.DrawRectangle(pen, border);
                        }
                    }
                    graphics.TranslateTransform(-1 * worldBounds.X, -1 * (worldBounds.Y));
                    foreach (CyShape shape in this.Shapes)
                    {
                        if (shape.Visible)
                        {
                            if ((suppressBackAndForeImagesAndAddBorder == false) ||
                                (shape.Layer != BackgroundLayer && shape.Layer != ForegroundLayer))
                            {
                                shape.DrawTo(graphics, CyGfxMethods.ExpandForRefresh(shape.MaxDisplayBounds));
                            }
                        }
                    }
                }
                return bitmap;
            }
            return null;
        }

        /// <summary>
        /// Fits the union of shape display bounds into printArea with one factor and draws every
        /// visible shape of each visible layer, bottom to top; an empty union draws nothing. Unlike
        /// the image methods, invisible layers are skipped and shapes draw through OnPaint.
        /// </summary>
        public void Print(Graphics g, RectangleF printArea)
        {
            RectangleF pageBounds = CyShape.UnionMaxDisplayBounds(Shapes);

            if (pageBounds.Width == 0 || pageBounds.Height == 0)
            {
                return;
            }

            float xScale = printArea.Width / pageBounds.Width;
            float yScale = printArea.Height / pageBounds.Height;
            // Using the smaller scale will cause everything to fit on the screen
            // Larger scales will eventually cause data to be cutoff.
            float scaleFactor = Math.Min(xScale, yScale);

            g.ScaleTransform(scaleFactor, scaleFactor);

            // The translation is added after the scale, so it is computed in scaled units; see
            // GetRequiredTranslationForPrinter.
            PointF pt = GetRequiredTranslationForPrinter(pageBounds.Location, printArea.Location, scaleFactor);
            g.TranslateTransform(pt.X, pt.Y);

            for (int nLayer = 0; nLayer < m_layers.Count; ++nLayer)
            {
                if (m_layers[nLayer].Visible)
                {
                    foreach (CyShape shape in m_layers[nLayer].Items)
                    {
                        if (shape.Visible)
                        {
                            shape.OnPaint(new PaintEventArgs(g, CyGfxMethods.ExpandForRefresh(shape.MaxDisplayBounds)));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// TranslateTransform prepends, so points are translated before scaling: (p + t) * s.
        /// Requiring pageLoc to land on printAreaLoc gives t = printAreaLoc / s - pageLoc; with
        /// page at (10,20), area at (100,50) and s = 2, t = (40,5), and (10+40)*2 = 100, (20+5)*2 =
        /// 50.
        /// </summary>
        private PointF GetRequiredTranslationForPrinter(PointF pageLoc, PointF printAreaLoc, float scaleFactor)
        {
            PointF printAreaTransofmedLoc = new PointF((printAreaLoc.X / scaleFactor), (printAreaLoc.Y / scaleFactor));
            printAreaTransofmedLoc.X -= pageLoc.X;
            printAreaTransofmedLoc.Y -= pageLoc.Y;
            return printAreaTransofmedLoc;
        }

        /// <summary>
        /// Managed cleanup, the tool tip manager and designer components, runs only when wasUser is
        /// true.
        /// </summary>
        protected override void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                this.PerformLayout();
                if (this.Parent != null)
                {
                    Parent.PerformLayout();
                }
                if (m_tooltipManager != null)
                {
                    m_tooltipManager.Dispose();
                }

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(wasUser);
        }

        /// <summary>
        /// Disposes every shape on every layer but leaves the shapes in their layers and in the
        /// selection.
        /// </summary>
        public void DisposeShapes()
        {
            foreach (CyShape item in Shapes)
            {
                item.Dispose();
            }
        }
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CyCanvas
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "CyCanvas";
            this.ResumeLayout(false);

        }

        #endregion

        #region ICyCanvasQuery Members

        /// <summary>
        /// The ICyCanvasQuery members forward to the base control, so callers holding only the
        /// interface reach these values.
        /// </summary>
        Point ICyCanvasQuery.PointToClient(Point a)
        {
            return base.PointToClient(a);
        }

        Point ICyCanvasQuery.AutoScrollPosition
        {
            get { return base.AutoScrollPosition; }
        }

        HScrollProperties ICyCanvasQuery.HorizontalScroll
        {
            get { return base.HorizontalScroll; }
        }

        VScrollProperties ICyCanvasQuery.VerticalScroll
        {
            get { return base.VerticalScroll; }
        }

        #endregion
    }

}
