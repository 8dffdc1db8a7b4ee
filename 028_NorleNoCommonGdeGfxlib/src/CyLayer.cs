/*
 * Holds one layer's shapes in two structures: a sorted set that gives order and index access, and
 * a quad tree used to find a shape by position. Adding, removing and moving shapes go through the
 * private tree helpers. These helpers raise a suspend counter, so nested calls raise ShapesChanged
 * only once, when the outermost call ends. Instances come only from the internal
 * pvt_CreateInstance factories, which default the tree bounds to the canvas bounds.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using System.Drawing;
using NorleNo.Common.Base;

namespace NorleNo.Common.GdeGfxlib
{
    /// <summary>
    /// Layer
    /// </summary>
    public class CyLayer
    {
        /// <summary>
        /// Each shape's index here is expected to match its Zorder, as checked by IsValidZorder and
        /// IsConsistentZorder.
        /// </summary>
        protected CySortedSet<CyShape> m_pvt_items;
        protected CyQuadTree<CyShape> m_tree;
        protected CyCanvas m_canvas;

        protected bool m_visible;
        protected bool m_enabled;
        private int m_layerKey;
        /// <summary>
        /// Nesting depth of tree operations; change events are raised only when it is back at zero.
        /// </summary>
        private int m_suspendChangedEvent;

        internal  CyQuadTree<CyShape> pvt_QuadTree { get { return this.m_tree; } }
        public CyCanvas Canvas { get { return m_canvas; } }
        public int Rebuild_count { get { return m_tree.Rebuild_count; } }
        public int Count { get { return m_pvt_items.Count; } }

        public IEnumerable<CyShape> Items
        {
            get { return m_pvt_items; }
        }

        public int ItemsCount { get { return m_pvt_items.Count; } }
        public RectangleF TreeBounds { get { return m_tree.Bounds; } }

        public int SplitThreshold
        {
            get { return m_tree.SplitThreshold; }
            set { m_tree.SplitThreshold = value; }
        }
        public bool Visible
        {
            get { return m_visible; }
            // Changing visibility forces the canvas to repaint.
            set { m_visible = value; this.m_canvas.Invalidate(); }
        }
        public bool Enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }
        public int LayerKey
        {
            get { return m_layerKey; }
            internal set { m_layerKey = value; }
        }
        public string LayerName
        {
            get;
            private set;
        }


        // ----------------------------
        // Layer : Events

        /// <summary>
        /// called when one or more shape changed in this layer (by drag-drop or shape-add or shape-remove)
        /// </summary>
        public event EventHandler m_shapesChanged;

        /// <summary>
        /// Subscription changes are serialized on m_lock; m_lock is a field initializer, so it
        /// exists before any constructor body runs.
        /// </summary>
        public event EventHandler ShapesChanged
        {
            add
            {
                lock (m_lock)
                {
                    m_shapesChanged += value;
                }
            }
            remove
            {
                lock (m_lock)
                {
                    m_shapesChanged -= value;
                }
            }
        }
        protected virtual void OnShapesChanged(EventArgs e)
        {
            CyBasic.RaiseEvent(m_shapesChanged, this, e);
        }

        // ----------------------------
        //  Layer : Other tree stuff
        public CyQuadTree<CyShape> pvt_Quadtree { get { return m_tree; } }

        /// <summary>
        ///  Shape on this layer.
        /// </summary>
        /// <returns>An array of type CyShape which holds the
        /// CyShape objects currently in the layer.</returns>
        public CyShape[] ItemsToArray()
        {
            return m_pvt_items.ToArray();
        }

        public bool ItemsContainsRef(CyShape item)
        {
            return m_pvt_items.ContainsRef(item);
        }

        public int ItemsIndexOf(CyShape item)
        {
            return m_pvt_items.IndexOf(item);
        }

        public CyShape ItemAt(int index)
        {
            return m_pvt_items[index];
        }

        public void AddAt(int index, CyShape item)
        {
            // The shape goes into the set first and then into the tree, and adding to the tree
            // raises ShapesChanged.
            m_pvt_items.Insert(index, item);
            pvt_AddToTree(item);
        }

        /// <summary>
        /// remove the specified item from the internel data containers + from the quad tree
        /// </summary>
        public bool Remove(CyShape item)
        {
            // The return value reflects only the sorted set; the tree removal, which uses the
            // shape's MaxHitTestBounds, runs whether or not the set held the shape.
            bool ret = m_pvt_items.Remove(item);
            pvt_RemoveFromTree(item, item.MaxHitTestBounds);
            return ret;
        }

        // ----------------------------
        //  Factory Constructors
        private CyLayer(int splitThreshold, CyCanvas canvas, string name)
            : this(splitThreshold, canvas, canvas.Bounds, true, name)
        { }
        /// <summary>
        /// Uses the canvas bounds for the tree but lets the caller choose whether the tree may
        /// split.
        /// </summary>
        private CyLayer(int splitThreshold, CyCanvas canvas, bool splitable, string name)
            : this(splitThreshold, canvas, canvas.Bounds, splitable, name)
        { }

        private readonly object m_lock = new object();
        // ----------------------------
        //  Constructors
        private CyLayer(int splitThreshold, CyCanvas canvas, RectangleF bounds, bool splitable, string name)
        {
            m_pvt_items = new CySortedSet<CyShape>();
            // The tree gets integer bounds: Truncate turns (0.7, 1.9, 100.6, 50.2) into (0, 1,
            // 100, 50).
            m_tree = new CyQuadTree<CyShape>(splitThreshold, Rectangle.Truncate(bounds), canvas, splitable);

            m_canvas = canvas;
            m_visible = true;
            m_enabled = true;
            // -2 marks a layer with no key assigned until the internal LayerKey setter gives it
            // one.
            this.m_layerKey = -2;
            this.m_suspendChangedEvent = 0;
            this.LayerName = name;

        }

        private void TryRaiseShapesChangedEvent()
        {
            // Skipped while any tree operation is still in progress, so a compound operation
            // reports only once.
            if (m_suspendChangedEvent == 0)
                OnShapesChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Empties both structures without raising ShapesChanged.
        /// </summary>
        internal void pvt_Clear()
        {
            m_tree.Clear();
            this.m_pvt_items.Clear();
        }

        public CyShape GetItemAt(PointF point_world, CyQuadTree<CyShape>.Find find)
        {
            // A disabled layer returns null for any point, so its shapes cannot be hit.
            if (!m_enabled) return null;
            return m_tree.GetItemAt(point_world, find);
        }

        // ----------------------------
        //                Quad Tree Stuff

        private bool pvt_RemoveFromTree(CyShape item, RectangleF oldBounds)
        {
            m_suspendChangedEvent++;
            bool b = m_tree.RemoveItem(item, oldBounds);
            m_suspendChangedEvent--;
            this.TryRaiseShapesChangedEvent();
            return b;
        }

        /// <summary>
        /// added graphics shape to quad tree
        /// note! this is internal becasue it is called by CyShape, do not use this method for adding your CyShapes to the canvas
        /// </summary>
        internal void pvt_AddToTree(CyShape item)
        {
            m_suspendChangedEvent++;
            // The status flag is ADDING_TO_TREE only for the duration of the tree insert, then set
            // back to OK.
            item.m_quadTreeStatus = CyQuadTreeStatus.ADDING_TO_TREE;
            m_tree.Add(item);
            item.m_quadTreeStatus = CyQuadTreeStatus.OK;
            m_suspendChangedEvent--;
            this.TryRaiseShapesChangedEvent();
        }

        internal void pvt_UpdateInTree(CyShape item, RectangleF oldBounds)
        {
            // Counter trace: this call raises it to 1, and the nested remove and add each go to 2
            // and back to 1, so their raise attempts are skipped. Only the final call below, at 0,
            // raises the event once.
            m_suspendChangedEvent++;
            item.m_quadTreeStatus = CyQuadTreeStatus.MOVING_IN_TREE;
            this.pvt_RemoveFromTree(item, oldBounds);
            this.pvt_AddToTree(item);
            m_suspendChangedEvent--;
            this.TryRaiseShapesChangedEvent();
        }

        internal bool pvt_FoundInTree(CyShape item)
        {
            return m_tree.Contains(item);
        }

        internal static CyLayer pvt_CreateInstance(int splitThreshold, CyCanvas canvas, RectangleF bounds, bool splitable, string name)
        {
            return new CyLayer(splitThreshold, canvas, bounds, splitable, name);
        }

        internal static CyLayer pvt_CreateInstance(int splitThreshold, CyCanvas canvas, RectangleF bounds, string name)
        {
            return pvt_CreateInstance(splitThreshold, canvas, bounds, true, name);
        }


        internal static CyLayer pvt_CreateInstance(int splitThreshold, CyCanvas canvas, string name)
        {
            return new CyLayer(splitThreshold, canvas, name);
        }

        internal static CyLayer pvt_CreateInstance(int splitThreshold, CyCanvas canvas, bool splitable, string name)
        {
            return new CyLayer(splitThreshold, canvas, splitable, name);
        }
        /// <summary>
        /// Checks every index instead of stopping at the first mismatch; an empty layer counts as
        /// valid.
        /// </summary>
        internal bool IsValidZorder()
        {
            bool flag = true;
            for (int i = 0; i < this.Count; i++)
            {
                if (i != this.ItemAt(i).Zorder)
                    flag = false;
            }
            return flag;
        }
        internal static bool IsConsistentZorder(CyShape item)
        {
            // Uses reference equality, so a different shape stored at that index fails the check
            // even if it compares equal.
            return object.ReferenceEquals(item.Layer.ItemAt(item.Zorder), item);
        }

        public override string ToString()
        {
            return string.Format("Name={0}, Count={1}, Splittable={2}", this.LayerName, this.Count, this.m_tree.Splitable.ToString());
        }
    }
}
