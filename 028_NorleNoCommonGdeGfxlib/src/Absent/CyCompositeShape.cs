/*
 * Groups sub-shapes into one shape that the canvas handles as a unit. Add and Remove set each
 * child's Parent and recompute the bounds. Bounds, drawing and each transform walk the child list
 * in order, so later children draw on top and are hit first. A mouse move records the topmost
 * child under the cursor as ActiveSubshape, and each input handler runs the base behaviour and
 * then, when ForwardEvents is set, a virtual ForwardXXX hook for subclasses. The list itself is
 * not archived: it is copied to m_serShapes around a save and rebuilt from that array in the load
 * fixup.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NorleNo.Common.Base;

namespace NorleNo.Common.GdeGfxlib
{
    /// <summary>
    /// A shape made of sub-shapes. It draws them in order, its bounds are their union, every
    /// move, flip, rotation and scale goes to each of them, and it is hit where any of them is.
    /// The sub-shape under the mouse is its ActiveSubshape; mouse and key events reach it through
    /// the ForwardXXX methods when ForwardEvents is set.
    /// </summary>
    [CyTypeMapper]
    [Guid("A2653173-64F0-4B28-AB3D-B5E38B2FCECA")]
    [CySerializable(Version = 1)]
    public class CyCompositeShape : CyShape
    {
        /// <summary>
        /// The live children in drawing order: index 0 is drawn first and hit-tested last.
        /// </summary>
        [CyNonSerializable]
        private List<CyShape> m_shapes = new List<CyShape>();

        /// <summary>
        /// The topmost visible child under the last mouse position, or null; only mouse move, mouse
        /// leave and Remove change it.
        /// </summary>
        [CyNonSerializable]
        private CyShape m_activeSubshape;

        /// <summary>
        /// Off by default, so the ForwardXXX hooks are not called until something sets
        /// ForwardEvents.
        /// </summary>
        [CyNonSerializable]
        private bool m_forwardEvents;

        /// <summary>The sub-shapes as saved; set only around a save and until the load fixup.</summary>
        private CyShape[] m_serShapes;

        /// <summary>
        /// Builds no child list from the archive; FixUpV2 does that from m_serShapes.
        /// </summary>
        [CyCustomDeserializationConstructorV2]
        protected CyCompositeShape(CyArchiver ar)
            : base(ar)
        {
        }

        public CyCompositeShape()
        {
        }

        public CyCompositeShape(params CyShape[] shapes)
        {
            Add(shapes);
        }

        /// <summary>
        /// Each source child goes through helper.GetClonedItem, and Add then sets the new composite
        /// as the result's parent.
        /// </summary>
        protected CyCompositeShape(CyCompositeShape src, ICyCloneHelper helper)
            : base(src, helper)
        {
            foreach (CyShape shape in src.m_shapes)
            {
                Add((CyShape)helper.GetClonedItem(shape));
            }
        }

        [CyClonerV2]
        private CyCompositeShape Cloner(ICyCloneHelper helper)
        {
            return new CyCompositeShape(this, helper);
        }

        #region Sub-shapes
        public CyShape[] Shapes
        {
            // Returns a copy, so callers can't change the children without going through Add and
            // Remove.
            get { return m_shapes.ToArray(); }
        }

        public int GetChildShapeIndex(CyShape shape)
        {
            // Returns -1 when the shape is not a direct child.
            return m_shapes.IndexOf(shape);
        }

        /// <summary>
        /// Children are appended and so draw above the existing ones; nothing checks for a shape
        /// that is already present.
        /// </summary>
        public virtual void Add(params CyShape[] shapes)
        {
            foreach (CyShape shape in shapes)
            {
                shape.Parent = this;
                m_shapes.Add(shape);
            }
            // The bounds are recomputed once for the whole batch, not once per child.
            pvt_SetBoundsAndRefresh();
            pvt_OnShapeChanged();
        }

        /// <summary>Takes the sub-shapes out of the composite; they are not disposed.</summary>
        public void Remove(params CyShape[] shapes)
        {
            foreach (CyShape shape in shapes)
            {
                // A shape that isn't a child is ignored and keeps its Parent.
                if (m_shapes.Remove(shape))
                {
                    shape.Parent = null;
                }
            }
            // Cleared even when the active child was not removed; the next mouse move sets it
            // again.
            m_activeSubshape = null;
            pvt_SetBoundsAndRefresh();
            pvt_OnShapeChanged();
        }

        public CyShape ActiveSubshape
        {
            get { return m_activeSubshape; }
        }

        public virtual bool ForwardEvents
        {
            get { return m_forwardEvents; }
            set { m_forwardEvents = value; }
        }

        /// <summary>Called when the sub-shape under the mouse changes.</summary>
        protected virtual void OnActiveShapeChanged(CyShape oldLastShapeHit, CyShape newLastShapeHit)
        {
        }

        /// <summary>Gives every sub-shape the composite's active state.</summary>
        protected virtual void UpdateActiveStateOfSubshapes()
        {
            // Without this step, the children keep their old active flag after the composite's
            // flag changes.
            foreach (CyShape shape in m_shapes)
            {
                shape.pvt_Active = Active;
            }
        }

        public override void pvt_OnStatusChanged(CyStatusChangedEventArgs e)
        {
            // Only the ACTIVE status is pushed down here; the other states reach the children
            // through StyleOf at draw time.
            if (e.ChangedStatus == CyStatus.ACTIVE)
            {
                UpdateActiveStateOfSubshapes();
            }
            base.pvt_OnStatusChanged(e);
        }
        #endregion

        #region Bounds, hit testing and drawing
        /// <summary>
        /// With no children the result stays RectangleF.Empty.
        /// </summary>
        public override RectangleF pvt_CalcEditBounds()
        {
            RectangleF bounds = RectangleF.Empty;
            foreach (CyShape shape in m_shapes)
            {
                bounds = Union(bounds, shape.EditBounds);
            }
            return bounds;
        }

        public override RectangleF pvt_CalcDisplayBounds(CyStyle style)
        {
            // The style argument is not used; the children's maximum display bounds serve for both
            // display-bounds calculations.
            return UnionMaxDisplayBounds(m_shapes);
        }

        public override RectangleF pvt_CalcMaxDisplayBounds()
        {
            return UnionMaxDisplayBounds(m_shapes);
        }

        public override RectangleF pvt_CalcMaxHitTestBounds()
        {
            RectangleF bounds = RectangleF.Empty;
            foreach (CyShape shape in m_shapes)
            {
                bounds = Union(bounds, shape.MaxHitTestBounds);
            }
            return bounds;
        }

        public override bool IsHitting(PointF pt_world)
        {
            // Uses HitSubshape, so a hidden child never counts as a hit.
            return HitSubshape(pt_world) != null;
        }

        /// <summary>The topmost sub-shape under the point.</summary>
        private CyShape HitSubshape(PointF pt_world)
        {
            // Walks from the end because later children draw on top: with [rect, text]
            // overlapping, the text is hit.
            for (int i = m_shapes.Count - 1; i >= 0; i--)
            {
                if (m_shapes[i].Visible && m_shapes[i].IsHitting(pt_world))
                {
                    return m_shapes[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Each sub-shape draws in its own style for the composite's status, so a selected group
        /// shows every member selected.
        /// </summary>
        public override void pvt_Draw(PaintEventArgs e, CyStyle style)
        {
            // A hidden composite draws none of its children, whatever their own Visible flags are.
            if (!Visible)
            {
                return;
            }
            foreach (CyShape shape in m_shapes)
            {
                if (shape.Visible)
                {
                    // The style passed in is not used; each child draws in the style that StyleOf
                    // picks for it.
                    shape.pvt_Draw(e, StyleOf(shape));
                }
            }
        }

        private CyStyle StyleOf(CyShape shape)
        {
            CyStyle style;
            // Disabled comes before editing, and editing before selected; a null style falls back
            // to StyleNormal. A disabled but selected group therefore draws every child with
            // StyleDisabled.
            if (!Enabled) style = shape.StyleDisabled;
            else if (Editing) style = shape.StyleEditing;
            else if (Selected) style = shape.StyleSelected;
            else style = shape.pvt_CurrentStyle;
            return style ?? shape.StyleNormal;
        }
        #endregion

        #region Transforms
        public override void pvt_SingleMoveBy(float deltaX, float deltaY)
        {
            // Children move first, then the base class moves the composite itself; each transform
            // below uses the same order and passes the same arguments on.
            foreach (CyShape shape in m_shapes) shape.pvt_SingleMoveBy(deltaX, deltaY);
            base.pvt_SingleMoveBy(deltaX, deltaY);
        }

        public override void pvt_SingleFlipHorizontalAt(PointF pt)
        {
            foreach (CyShape shape in m_shapes) shape.pvt_SingleFlipHorizontalAt(pt);
            base.pvt_SingleFlipHorizontalAt(pt);
        }

        public override void pvt_SingleFlipVerticalAt(PointF pt)
        {
            foreach (CyShape shape in m_shapes) shape.pvt_SingleFlipVerticalAt(pt);
            base.pvt_SingleFlipVerticalAt(pt);
        }

        public override void pvt_SingleRotateAt(float degrees, PointF center)
        {
            foreach (CyShape shape in m_shapes) shape.pvt_SingleRotateAt(degrees, center);
            base.pvt_SingleRotateAt(degrees, center);
        }

        public override void pvt_SingleScaleAt(float scaleX, float scaleY, PointF center)
        {
            foreach (CyShape shape in m_shapes) shape.pvt_SingleScaleAt(scaleX, scaleY, center);
            base.pvt_SingleScaleAt(scaleX, scaleY, center);
        }
        #endregion

        #region Event forwarding
        public override void pvt_OnMouseMove(MouseEventArgs e)
        {
            CyCanvas canvas = Canvas;
            // Without a canvas the client point can't be mapped to world coordinates, so the
            // active child becomes null.
            CyShape hit = (canvas == null) ? null : HitSubshape(canvas.ClientToWorld(e.Location));
            // The change hook fires only on a real change, and before the base handler and
            // forwarding run, so both already see the new ActiveSubshape.
            if (hit != m_activeSubshape)
            {
                CyShape old = m_activeSubshape;
                m_activeSubshape = hit;
                OnActiveShapeChanged(old, hit);
            }
            base.pvt_OnMouseMove(e);
            if (ForwardEvents) ForwardMouseMove(e);
        }

        public override void pvt_OnMouseLeave(EventArgs e)
        {
            base.pvt_OnMouseLeave(e);
            if (ForwardEvents) ForwardMouseLeave(e);
            // Forwarding runs before the reset, so ForwardMouseLeave can still see the child that
            // was under the mouse.
            if (m_activeSubshape != null)
            {
                CyShape old = m_activeSubshape;
                m_activeSubshape = null;
                OnActiveShapeChanged(old, null);
            }
        }

        /// <summary>
        /// Every handler keeps this order: the base behaviour first, then the hook when forwarding
        /// is on.
        /// </summary>
        public override void pvt_OnMouseEnter(EventArgs e) { base.pvt_OnMouseEnter(e); if (ForwardEvents) ForwardMouseEnter(e); }
        public override void pvt_OnMouseHover(EventArgs e) { base.pvt_OnMouseHover(e); if (ForwardEvents) ForwardMouseHover(e); }
        public override void pvt_OnMouseDown(MouseEventArgs e) { base.pvt_OnMouseDown(e); if (ForwardEvents) ForwardMouseDown(e); }
        public override void pvt_OnMouseUp(MouseEventArgs e) { base.pvt_OnMouseUp(e); if (ForwardEvents) ForwardMouseUp(e); }
        public override void pvt_OnMouseClick(MouseEventArgs e) { base.pvt_OnMouseClick(e); if (ForwardEvents) ForwardMouseClick(e); }
        public override void pvt_OnMouseDoubleClick(MouseEventArgs e) { base.pvt_OnMouseDoubleClick(e); if (ForwardEvents) ForwardMouseDoubleClick(e); }
        public override void pvt_OnClick(EventArgs e) { base.pvt_OnClick(e); if (ForwardEvents) ForwardClick(e); }
        public override void pvt_OnDoubleClick(EventArgs e) { base.pvt_OnDoubleClick(e); if (ForwardEvents) ForwardDoubleClick(e); }
        public override void pvt_OnKeyDown(KeyEventArgs e) { base.pvt_OnKeyDown(e); if (ForwardEvents) ForwardKeyDown(e); }
        public override void pvt_OnKeyPress(KeyPressEventArgs e) { base.pvt_OnKeyPress(e); if (ForwardEvents) ForwardKeyPress(e); }
        public override void pvt_OnKeyUp(KeyEventArgs e) { base.pvt_OnKeyUp(e); if (ForwardEvents) ForwardKeyUp(e); }
        public override void pvt_OnPreviewKeyDown(PreviewKeyDownEventArgs e) { base.pvt_OnPreviewKeyDown(e); if (ForwardEvents) ForwardPreviewKeyDown(e); }
        public override void pvt_OnBeforeShowContextmenuStrip(BeforeShowContextMenuStripEventArgs e) { base.pvt_OnBeforeShowContextmenuStrip(e); if (ForwardEvents) ForwardBeforeShowContextmenuStrip(e); }

        /// <summary>
        /// These are empty hooks for subclasses; ActiveSubshape gives them the child under the
        /// mouse.
        /// </summary>
        protected virtual void ForwardMouseEnter(EventArgs e) { }
        protected virtual void ForwardMouseLeave(EventArgs e) { }
        protected virtual void ForwardMouseHover(EventArgs e) { }
        protected virtual void ForwardMouseMove(MouseEventArgs e) { }
        protected virtual void ForwardMouseDown(MouseEventArgs e) { }
        protected virtual void ForwardMouseUp(MouseEventArgs e) { }
        protected virtual void ForwardMouseClick(MouseEventArgs e) { }
        protected virtual void ForwardMouseDoubleClick(MouseEventArgs e) { }
        protected virtual void ForwardClick(EventArgs e) { }
        protected virtual void ForwardDoubleClick(EventArgs e) { }
        protected virtual void ForwardKeyDown(KeyEventArgs e) { }
        protected virtual void ForwardKeyPress(KeyPressEventArgs e) { }
        protected virtual void ForwardKeyUp(KeyEventArgs e) { }
        protected virtual void ForwardPreviewKeyDown(PreviewKeyDownEventArgs e) { }
        protected virtual void ForwardBeforeShowContextmenuStrip(BeforeShowContextMenuStripEventArgs e) { }
        #endregion

        #region Serialization
        /// <summary>
        /// m_shapes is kept out of the archive, so the children are copied into the saved array
        /// just before the write.
        /// </summary>
        [CyOnBeforeSerializationV2]
        private void BeforeSerializeV2(CyArchiver ar)
        {
            m_serShapes = m_shapes.ToArray();
        }

        [CyOnAfterSerializationV2]
        private void AfterSerializeV2(CyArchiver ar)
        {
            // Clearing the copy after the save stops the array from holding the children between
            // saves.
            m_serShapes = null;
        }

        /// <summary>
        /// Sub-shapes report their bounds to their parent when their own fixup runs, so the order
        /// in which the archiver fixes objects up does not matter.
        /// </summary>
        [CyOnDeserializationFixupV2]
        private void FixUpV2(CyInstanceDesc id, CyClassDesc cd)
        {
            // The list is built from scratch, so whatever it held before is dropped; when
            // m_serShapes is null the composite loads with no children.
            m_shapes = new List<CyShape>();
            if (m_serShapes != null)
            {
                foreach (CyShape shape in m_serShapes)
                {
                    // Children are attached directly rather than through Add, so no shape-changed
                    // notification fires during the load.
                    shape.Parent = this;
                    m_shapes.Add(shape);
                }
            }
            m_serShapes = null;
            // The bounds are set once, after the whole list is in place.
            pvt_SetBoundsAndRefresh();
        }
        #endregion

        protected override void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                // The children are disposed along with the composite, whereas Remove only detaches
                // them; on the finalizer path they are left alone.
                foreach (CyShape shape in m_shapes)
                {
                    shape.Dispose();
                }
            }
            base.Dispose(wasUser);
        }
    }
}
