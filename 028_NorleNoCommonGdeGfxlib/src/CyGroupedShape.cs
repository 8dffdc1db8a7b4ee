/*
 * Makes a group of shapes act as one shape that hands its input to whichever subshape is currently
 * active, read through the inherited ActiveSubshape. Mouse, key, click, hover and context-menu
 * events are each passed on to that subshape and dropped when there is none. When the active
 * subshape changes, the old one gets a leave and loses its active flag, then the new one gets an
 * enter and gains it, and canvas tooltips are stopped and restarted to match. Tooltip text and
 * local editing also follow the active subshape.
 */
#region using clauses

using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using NorleNo.Common.Base;

#endregion

namespace NorleNo.Common.GdeGfxlib
{
    /// <summary>
    /// <see cref="CyGroupedShape"/> is a <see cref="CyCompositeShape"/> which groups together multiple sub shapes.
    /// There is a distinction between an edit bounds and display bounds.
    /// </summary>
    /// <seealso cref="CyCompositeShape"/>
    [CySerializable(Version = 1)]
    [System.Runtime.InteropServices.Guid("27504A81-0637-4b83-A4AD-50C27FD5E4FD")]
    [CyTypeMapper]
    public class CyGroupedShape : CyCompositeShape
    {
        /// <summary>
        /// Not persisted; the initializer runs for every constructor below, including the archiver
        /// one, so each instance starts with local edits allowed.
        /// </summary>
        [CyNonSerializable]
        private bool m_supportLocalEdits = true;

        /// <summary>
        ///   Initializes a new instance of the <see cref = "CyGroupedShape" /> class, for deserialization.
        /// </summary>
        /// <param name = "ar">The CyArchiver from which this <see cref = "CyGroupedShape" /> is deserialized.</param>
        [CyCustomDeserializationConstructorV2]
        protected CyGroupedShape(CyArchiver ar)
            : base(ar)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CyGroupedShape"/> class.
        /// </summary>
        public CyGroupedShape() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CyGroupedShape"/> class.
        /// </summary>
        /// <param name="shapes">The shapes.</param>
        public CyGroupedShape(params CyShape[] shapes) : base(shapes)
        {
        }

        /// <summary>
        ///   Initializes a new instance of the <see cref = "CyGroupedShape" /> class as a copy of an existing instance.
        /// </summary>
        /// <param name = "src">The source instance.</param>
        /// <param name="helper"></param>
        public CyGroupedShape(CyGroupedShape src, ICyCloneHelper helper)
            : base(src, helper)
        {
        }

        /// <summary>
        /// Either argument may be null. Moving the pointer from empty space onto subshape A gives
        /// (null, A), and from A to B gives (A, B).
        /// </summary>
        protected override void OnActiveShapeChanged(CyShape oldLastShapeHit, CyShape newLastShapeHit)
        {
            // The old subshape is handled first, so it is left and deactivated before the new one
            // is entered and activated.
            if (oldLastShapeHit != null)
            {
                if (Canvas != null)
                {
                    // The running tooltip belongs to the shape being left, so it is stopped before
                    // that shape gets its leave event.
                    Canvas.ForceToolTipStop();
                }
                oldLastShapeHit.pvt_OnMouseLeave(System.EventArgs.Empty);
                // Within this class, the active flags of subshapes are set only here, because
                // UpdateActiveStateOfSubshapes below is left empty.
                oldLastShapeHit.pvt_Active = false;
            }

            if (newLastShapeHit != null)
            {
                if (Canvas != null)
                {
                    // Started before the enter event reaches the new subshape, so ToolTipText
                    // below will return that subshape's text.
                    Canvas.ForceToolTipStart();
                }

                newLastShapeHit.pvt_OnMouseEnter(System.EventArgs.Empty);
                newLastShapeHit.pvt_Active = true;
            }
        }


        /// <summary>
        /// Forwarding is fixed on for groups, since every handler below depends on it.
        /// </summary>
        public override bool ForwardEvents
        {
            get
            {
                return true;
            }
            // Assignments are ignored, so the getter keeps returning true.
            set
            {
                // Cannot be set
            }
        }

        /// <summary>
        /// The group's own enter and leave are not passed on. Subshapes get theirs from
        /// OnActiveShapeChanged when the active subshape changes.
        /// </summary>
        protected override void ForwardMouseEnter(EventArgs e)
        { 
        }

        protected override void ForwardMouseLeave(EventArgs e)
        {
        }

        protected override void ForwardMouseHover(EventArgs e)
        {
            // Each Forward method reads ActiveSubshape once into a local, then checks that local
            // for null and calls it. When no subshape is active, the event is dropped.
            CyShape active = ActiveSubshape;

            if (active != null)
            {
                active.pvt_OnMouseHover(e);
            }
        }

        protected override void ForwardBeforeShowContextmenuStrip(BeforeShowContextMenuStripEventArgs e)
        {
            CyShape active = ActiveSubshape;

            if (active != null)
            {
                active.pvt_OnBeforeShowContextmenuStrip(e);
            }
        }

        protected override void ForwardClick(EventArgs e)
        {
            CyShape active = ActiveSubshape;
            
            if (active != null)
            {
                active.pvt_OnClick(e);
            }
        }

        protected override void ForwardDoubleClick(EventArgs e)
        {
            CyShape active = ActiveSubshape;

            if (active != null)
            {
                active.pvt_OnDoubleClick(e);
            }
        }

        protected override void ForwardKeyDown(KeyEventArgs e)
        {
            CyShape active = ActiveSubshape;

            if (active != null)
            {
                active.pvt_OnKeyDown(e);
            }
        }

        protected override void ForwardKeyPress(KeyPressEventArgs e)
        {
            CyShape active = ActiveSubshape;

            if (active != null)
            {
                active.pvt_OnKeyPress(e);
            }
        }

        protected override void ForwardKeyUp(KeyEventArgs e)
        {
            CyShape active = ActiveSubshape;

            if (active != null)
            {
                active.pvt_OnKeyUp(e);
            }
        }

        /// <summary>
        /// Keeps the same pattern as the other handlers, so a mouse click reaches only the active
        /// subshape and never the whole group.
        /// </summary>
        protected override void ForwardMouseClick(MouseEventArgs e)
        {
            CyShape active = ActiveSubshape;

            if(active != null)
            {
                active.pvt_OnMouseClick(e);
            }
        }

        protected override void ForwardMouseDoubleClick(MouseEventArgs e)
        {
            CyShape active = ActiveSubshape;

            if (active != null)
            {
                active.pvt_OnMouseDoubleClick(e);
            }
        }

        protected override void ForwardMouseDown(MouseEventArgs e)
        {
            CyShape active = ActiveSubshape;

            if (active != null)
            {
                active.pvt_OnMouseDown(e);
            }
        }

        protected override void ForwardMouseMove(MouseEventArgs e)
        {
            CyShape active = ActiveSubshape;

            if (active != null)
            {
                active.pvt_OnMouseMove(e);
            }
        }

        protected override void ForwardMouseUp(MouseEventArgs e)
        {
            CyShape active = ActiveSubshape;

            if (active != null)
            {
                active.pvt_OnMouseUp(e);
            }
        }

        protected override void ForwardPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
            CyShape active = ActiveSubshape;

            if (active != null)
            {
                active.pvt_OnPreviewKeyDown(e);
            }
        }

        /// <summary>
        /// Each read shows the tooltip of the subshape under focus at that moment. With no active
        /// subshape it returns an empty string, not null.
        /// </summary>
        public override string ToolTipText
        {
            get
            {
                CyShape active = ActiveSubshape;

                if (active != null)
                {
                    return active.ToolTipText;
                }
                else
                {
                    return string.Empty;
                }
            }
            // Assignments are ignored; the text always comes from the active subshape.
            set
            {
                // Cannot be changed
            }
        }

        /// <summary>
        /// Left empty so that activity is driven only by OnActiveShapeChanged.
        /// </summary>
        protected override void UpdateActiveStateOfSubshapes()
        {
            //do nothing
        }

        #region Edit Operations

        /// <summary>
        /// Switches off local editing for the whole group, even when the active subshape could be
        /// edited.
        /// </summary>
        public bool SupportLocalEdits
        {
            get { return m_supportLocalEdits; }
            set { m_supportLocalEdits = value; }
        }

        public override bool CanEditLocally
        {
            get
            {
                CyShape active = ActiveSubshape;
                // All four conditions must hold. For example, a group with SupportLocalEdits true
                // but an active subshape whose Editable is false returns false.
                return SupportLocalEdits && active != null && active.CanEditLocally && active.Editable;
            }
        }

        /// <summary>
        /// Returns a new list on every call, so callers may change it without affecting the group.
        /// </summary>
        public override IEnumerable<ICyEditHandle> GetEditHandles()
        {
            List<ICyEditHandle> editHandles = new List<ICyEditHandle>();

            CyShape active = ActiveSubshape;

            // Handles are taken only from an active subshape that is both locally editable and
            // Editable. In every other case the empty list is returned.
            if (active != null && active.CanEditLocally && active.Editable)
            {
                editHandles.AddRange(active.GetEditHandles());
            }

            return editHandles;
        }

        #endregion
    }
}
