/*
 * Drives a schematic editor's canvas interaction: mouse, paint and key events move the editor
 * between interaction modes and feed shape creation tools, hover handles, selection rectangles,
 * drag-moves and pending-paste previews. A mock Manhattan-routing path draws preview segments and
 * can turn routed edges into named wires in the model, each pushed to the undo stack. Shared state
 * links the handlers: mouse down sets InteractionMode and records m_mouseWorldLocation, which the
 * paint handler then uses while the left button is held. Mouse move repositions pending-paste
 * previews, and a later mouse down in PasteMove mode commits them inside one undo session. Helpers
 * also add command links to the design palette and hook their mouse events.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using ActiproSoftware.UIStudio.Bar;

using NorleNo.Common.GdeGfxlib;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Framework;

namespace NorleNo.Gde.Common
{
    // NOTE: Document passed to editor is owned by the application framework, not the editor
    public partial class ValleRixEditor<Tdoc,Tmodel> : ValleRixSheetEditor<Tdoc,Tmodel>, ICyPasteHelperController, ICyZoomTarget
    where Tdoc : ValleRixDocument<Tmodel>
    where Tmodel : CySsModel
    {
        #region Manhattan Routing Mockup Code

        /// <summary>
        /// Rebuilds the Manhattan preview layer. The rats nest and any earlier Manhattan preview
        /// are removed first, so repeated calls replace the previews rather than stack them. Each
        /// preview is added to the canvas preview layer and also kept in m_rbrManhattanPreview.
        /// </summary>
        protected void RbrMockUpManhattanRoute()
        {
            // Rendering is suspended so the removals and the additions below appear together when
            // rendering resumes at the end.
            Canvas.SuspendRendering();
            RbrRemoveRatsNest();
            RbrRemoveManhattanPreview();

            // The routed edges are drawn only when the grid-adjusted move delta is nonzero on some
            // axis. If AdjustForGrid maps the accumulated delta to (0,0) on both axes, the
            // segments in m_rbrWiresToDrop are shown instead.
            if (AdjustForGrid(m_moveTotalDelta).X != 0 ||
                AdjustForGrid(m_moveTotalDelta).Y != 0)
            {
                // Each routing result is a list of edges, and every edge becomes its own two-point
                // preview segment.
                foreach (List<CyEdge> edges in m_rbrRoutingResults)
                {
                    foreach (CyEdge edge in edges)
                    {
                        CyRbrWirePreviewShape preview = new CyRbrWirePreviewShape(
                            new List<PointF> { edge.From.ToPointF(), edge.To.ToPointF() },
                            m_rbrPreviewManhattanColor);

                        // Each preview is put into its edit state before it is added, the same way
                        // as in the other branch.
                        preview.EditStart(true);

                        Canvas.Add((int)CyCanvasLayer.PreviewLayer, preview);
                        m_rbrManhattanPreview.Add(preview);
                    }
                }
            }
            else
            {
                foreach (var wire in m_rbrWiresToDrop)
                {
                    CyRbrWirePreviewShape preview = new CyRbrWirePreviewShape(
                        new List<PointF> { wire.Point1, wire.Point2 },
                        m_rbrPreviewManhattanColor);
                    
                    preview.EditStart(true);

                    Canvas.Add((int)CyCanvasLayer.PreviewLayer, preview);
                    m_rbrManhattanPreview.Add(preview);
                }
            }

            Canvas.ResumeRendering();
        }

        /// <summary>
        /// Turns routing results into real wires. m_rbrRoutingResults and m_rbrConnections are
        /// parallel lists matched by index, so a count mismatch returns false and adds nothing.
        /// Otherwise every edge becomes a separate digital wire named after its connection, with
        /// one undo entry per wire. For example, two connections routed as 3 and 1 edges give 4
        /// wires and 4 pushes. Empty lists also return true.
        /// </summary>
        private bool RbrRenderFinalResults()
        {
            bool success = true;

            if (m_rbrRoutingResults.Count != m_rbrConnections.Count)
            {
                success = false;
            }
            else
            {
                for (int i = 0; i < m_rbrRoutingResults.Count; ++i)
                {
                    List<CyEdge> edges = m_rbrRoutingResults[i];
                    string wireName = m_rbrConnections[i].WireName;

                    foreach (var edge in edges)
                    {
                        // Edge coordinates are cast explicitly to float to build the PointF
                        // endpoints.
                        PointF start = new PointF((float)edge.From.X, (float)edge.From.Y);
                        PointF end = new PointF((float)edge.To.X, (float)edge.To.Y);

                        CyWire wire = RbrAddWireToModel(start, end, wireName, CyTermType.cyDigital);

                        // The inserted wire's shape must carry a CyCarton in its Tag, because its
                        // undo object is read from there.
                        CyCarton carton = wire.WireShape.Tag as CyCarton;
                        ICyUndoObj undoObj = carton.UndoObj;
                        // Model.IsModified is passed as it stands when each wire is pushed.
                        Parent.UndoStack.Push(CyUndoAction.cyCreateNew, undoObj, Model.IsModified, UndoHelper);
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Builds the shape, wraps it in a CyWire and inserts it into the model, which must be a
        /// CySchematic for the cast to succeed. The CyWire that InsertWire returns is handed back,
        /// not the one built here. The new shape is then passed to the canvas selection.
        /// </summary>
        protected CyWire RbrAddWireToModel(PointF start, PointF end, string wireName, CyTermType type)
        {
            CyWireShape wireShape = RbrCreateWireShape(start, end, wireName, type);

            CyWire wire = new CyWire(wireShape, null);

            CyWire newWire = (Model as CySchematic).InsertWire(wire);

            Canvas.SetSelectedItems(CySelectionTypes.cyWholeItems, wireShape);

            return newWire;
        }

        /// <summary>
        /// Builds a wire shape whose name label is an attached annotation placed at the start
        /// point. The label is evaluated by the model, marked editable and left hidden. A
        /// double-click on the wire later shows it through ShowHidePeon(true).
        /// </summary>
        private CyWireShape RbrCreateWireShape(PointF start, PointF end, string wireName, CyTermType type)
        {
            CyAttachedAnnotation text = new CyAttachedAnnotation(wireName, start, 1, FontFamily.GenericSansSerif, FontStyle.Regular, StringFormat.GenericDefault);
            text.UpdateFromPreferences();
            // Near alignment is set after the first preferences update.
            text.StringFormat.Alignment = StringAlignment.Near;
            text.JamEditText(wireName);

            Model.Evaluate(text);

            text.Editable = true;

            text.Visible = false;

            CyWireShape wireShape = new CyWireShape(start, end, text);
            wireShape.Type = type;

            Pen pen = GdeSettings.CreateLinePen();
            Brush brush = GdeSettings.CreateFillBrush();

            SetupShape(wireShape, pen, brush, true);
            // Once the wire shape is the label's FashionConsultant, preferences are applied again
            // so the label is restyled with the wire shape set.
            text.FashionConsultant = wireShape;
            text.UpdateFromPreferences();

            return wireShape;
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Handles mouse moves in three ways. A pending paste takes priority: its previews follow
        /// the mouse and nothing else runs. While dragging, the grid-adjusted world point feeds the
        /// active creation tool. Otherwise, in Select mode, the set of shapes showing edit handles
        /// is recomputed.
        /// </summary>
        protected virtual void OnCanvasMouseMoveHandler(NorleNoCanvas canvas, MouseEventArgs e)
        {
            if (m_pendingPaste.Count > 0)
            {
                SetPendingPasteLocation(canvas, e.Location);
                return;
            }

            if (m_depState == CyDEPState.Dragging)
            {
                PointF worldPt = AdjustForGrid(canvas.ClientToWorld((PointF)e.Location));

                switch (InteractionMode)
                {
                    case CyInteractionMode.CreatingRect:
                    case CyInteractionMode.CreatingEllipse:
                    case CyInteractionMode.CreatingLine:
                    case CyInteractionMode.CreatingArc:
                        CyShapeCreationTool.Instance.UpdateLocation(worldPt);
                        break;
                    case CyInteractionMode.CreatingAnnotation:
                        CyAnnotationTool.Instance.UpdateLocation(worldPt);
                        break;
                }
            }
            else
            {
                if (InteractionMode == CyInteractionMode.Select)
                {
                    // Hit-testing uses the world point under the mouse, not the client point.
                    List<CyShape> newItems = canvas.GetItemsAtWorld(canvas.ClientToWorld((PointF)e.Location));

                    // Always include currently selected items
                    List<CyShape> itemsToShowHandles = new List<CyShape>(canvas.SelectedShapes);

                    // Don't include items reported by canvas if they aren't editable
                    foreach (CyShape shape in newItems)
                    {
                        if (shape.CanEditOnHover && !itemsToShowHandles.Contains(shape))
                        {
                            itemsToShowHandles.Add(shape);
                        }
                    }

                    // Hover state is kept as shape names and looked up again in the model. A name
                    // whose shape no longer exists returns null and is skipped.
                    foreach (string name in m_previouslyHoveredShapes)
                    {
                        // Get shape from model
                        CyShape shape = Model.GetShape(name);
                        if (null != shape && !newItems.Contains(shape) && !itemsToShowHandles.Contains(shape))
                        {
                            // Since the shape is no longer listed as "hovered by the canvas, check to see
                            // if the mouse is still hovering over it since a double click on a given handle
                            // requires a slightly larger hover movement than the canvas maintains.
                            RectangleF rect = shape.EditBounds;
                            // Inflate adds 6 on every side. For example, EditBounds of (0,0,10,10)
                            // become (-6,-6,22,22), so a mouse at world (14,5) keeps the handles
                            // shown.
                            rect.Inflate(6, 6);
                            if (rect.Contains(canvas.ClientToWorld((PointF)e.Location)))
                            {
                                itemsToShowHandles.Add(shape);
                            }
                        }
                    }

                    // The names are rebuilt from the final handle set. Selected shapes are
                    // therefore remembered too, and each shape must carry a CyCarton Tag.
                    m_previouslyHoveredShapes.Clear();
                    foreach (CyShape shape in itemsToShowHandles)
                    {
                        CyCarton carton = shape.Tag as CyCarton;
                        m_previouslyHoveredShapes.Add(carton.ShapeName);
                    }

                    AddEditHandles(canvas, itemsToShowHandles.ToArray());
                }
            }
        }

        // PRQS - this is related to paste move
        internal virtual void SetPendingPasteLocation(CyCanvas canvas, Point clientLocation)
        {
            CyLogMgr logMgr = CyApp.GetCurrentApp().LogMgr;

            // Starting, Latching and Finished bracket the work under one log action.
            logMgr.Starting(CyLogAction.cyCanvasMouseMove);

            // Translate location into schematic coordinates
            Point mouseLoc = Point.Round(canvas.ClientToWorld(clientLocation));

            // NOTE: It is important that operations done below map to those done during manhattan-routing
            PointF total = new PointF(
                mouseLoc.X - m_pasteCentroid.X,
                mouseLoc.Y - m_pasteCentroid.Y);
            PointF totalDelta = AdjustForGrid(total);
            logMgr.Latching(CyLogAction.cyCanvasMouseMove, "TotalDelta=" + totalDelta);
            foreach (var shape in m_pendingPasteShapes)
            {
                shape.EditMoveTo(totalDelta.X, totalDelta.Y);
            }

            logMgr.Finished(CyLogAction.cyCanvasMouseMove);
        }

        /// <summary>
        /// Uses auto-scroll changes seen at paint time as drag movement. Work is done only when
        /// AutoScrollPosition differs from m_scrollLocation, the left button is held and
        /// MovedEnough agrees.
        /// </summary>
        protected virtual void OnCanvasPaintHandler(CyCanvas canvas, PaintEventArgs e)
        {
            Point newAutoScroll = canvas.AutoScrollPosition;
            if (m_scrollLocation != newAutoScroll)
            {
                // convert scrollLocation into schematic coordinates with zero translation
                Point origin = new Point(0, 0);
                // Mapping both the client origin and the scroll delta into world space and then
                // subtracting them cancels the view translation. That leaves the movement in world
                // units.
                origin = Point.Round(canvas.ClientToWorld(origin));

                // convert auto scroll into schematic coordinates with zero translation
                Point autoScroll = new Point(newAutoScroll.X - m_scrollLocation.X, newAutoScroll.Y - m_scrollLocation.Y);
                Point worldScroll = Point.Round(canvas.ClientToWorld(autoScroll));

                // we now have the delta traveled in schematic coordinates
                Point movementDelta = new Point(origin.X - worldScroll.X, origin.Y - worldScroll.Y);

                if (Control.MouseButtons == MouseButtons.Left && MovedEnough(Control.MousePosition, autoScroll))
                {
                    switch (InteractionMode)
                    {
                        case CyInteractionMode.CreatingRect:
                        case CyInteractionMode.CreatingEllipse:
                        case CyInteractionMode.CreatingLine:
                        case CyInteractionMode.CreatingArc:
                            {
                                // The movement is added to the tool's OverallScale, and the tool
                                // receives both the raw point and the grid-adjusted point.
                                PointF n_pt = new PointF(
                                    CyShapeCreationTool.Instance.OverallScale.X + movementDelta.X,
                                    CyShapeCreationTool.Instance.OverallScale.Y + movementDelta.Y);

                                PointF n_ptf = AdjustForGrid(n_pt);

                                CyShapeCreationTool.Instance.Update(n_pt, n_ptf);
                            }
                            break;
                        case CyInteractionMode.CreatingAnnotation:
                            {
                                PointF n_pt = new PointF(
                                    CyAnnotationTool.Instance.OverallScale.X + movementDelta.X,
                                    CyAnnotationTool.Instance.OverallScale.Y + movementDelta.Y);

                                PointF n_ptf = AdjustForGrid(n_pt);

                                CyAnnotationTool.Instance.Update(n_pt, n_ptf);
                            }
                            break;
                        case CyInteractionMode.Select:
                        case CyInteractionMode.ZoomSelect:
                            // While panning, the selection rectangle is left alone. The first
                            // qualifying paint anchors the rectangle at m_mouseWorldLocation,
                            // recorded on mouse down. Later paints stretch it to the current mouse
                            // position.
                            if (Canvas.IsPanning)
                            {
                                // do nothing
                            }
                            else if (null == m_selectionRect)
                            {
                                m_selectionRect = new CySelectionRectangle(canvas);
                                m_selectionRect.StartAtWorldPt(m_mouseWorldLocation);
                            }
                            else
                            {
                                PointF clientPt = (PointF)Canvas.PointToClient(Control.MousePosition);
                                m_selectionRect.UpdateCurrentStopClientPt(clientPt);
                            }
                            break;

                        // Move mode is entered from mouse down only when a selected, editable
                        // shape was clicked, so SelectedShapes[0] is expected to exist here.
                        case CyInteractionMode.Move:

                            // On the first paint of a drag the shapes are not yet editing. That
                            // paint starts editing on all of them, zeroes the accumulator and
                            // stores the handle position in m_globalHandles.Tag as the drag
                            // origin.
                            if (!canvas.SelectedShapes[0].Editing)
                            {
                                foreach (var shape in canvas.SelectedShapes)
                                {
                                    shape.EditStart(false);
                                }
                                m_moveTotalDelta = new PointF(0, 0);
                                m_globalHandles.Tag = m_globalHandles.Location;
                            }

                            m_moveTotalDelta.X += movementDelta.X;
                            m_moveTotalDelta.Y += movementDelta.Y;

                            // The running total is grid-adjusted, not each step, so the offset
                            // tracks the raw distance moved since the drag began.
                            PointF totalDelta = AdjustForGrid(m_moveTotalDelta);

                            foreach (var shape in canvas.SelectedShapes)
                            {
                                shape.EditMoveTo(totalDelta.X, totalDelta.Y);
                                // The handles are placed at the stored origin plus the same
                                // adjusted total that the shapes use.
                                m_globalHandles.MoveTo(new PointF(totalDelta.X + ((PointF)m_globalHandles.Tag).X, totalDelta.Y + ((PointF)m_globalHandles.Tag).Y));
                            }

                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Acts on left double-clicks only. Wire labels are shown, and other annotations enter edit
        /// mode either directly or through a boss shape that handles its own edits. A terminal with
        /// no annotation is ignored.
        /// </summary>
        protected virtual void OnCanvasMouseDoubleClickHandler(CyCanvas canvas, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                CyShape shape = canvas.GetItemAt((PointF)e.Location);
                if (shape is CyAnnotation)
                {
                    // Create a manual annotation object to hold the shape we double-clicked
                    CyAnnotation annotation = shape as CyAnnotation;

                    // Should never have non-attached annotations as children of wires, so we don't need to handle the case
                    // of this attached annotation being a wire. We check anyway for completeness.
                    if (annotation is CyAttachedAnnotation)
                    {
                        // Determine what kind of boss this annotation has
                        ICyBossShape boss = (annotation as CyAttachedAnnotation).Boss;
                        if (boss is CyWireShape)
                        {
                            // A wire's attached annotation is its name label, which is normally
                            // hidden, so a double-click reveals it instead of editing it.
                            boss.ShowHidePeon(true);
                        }
                        else
                        {
                            // If the boss handles its own edits, allow the boss to provide the means for peon editing
                            if (boss != null && boss.HandlesEdits)
                            {
                                // The parent is passed as IDrateZaupporter; if the parent is not
                                // one, the as-cast gives null.
                                boss.PeonEdit(Parent as IDrateZaupporter);
                            }
                            else
                            {
                                PutAnnotationInEditMode(annotation);
                            }
                        }
                    }
                    else
                    {
                        PutAnnotationInEditMode(annotation);
                    }
                }
                else if (shape is CyTermShape)
                {
                    CyTermShape termShape = shape as CyTermShape;
                    if (termShape.Annotation != null)
                    {
                        PutAnnotationInEditMode(termShape.Annotation);
                    }
                }
                else if (shape is CyWireShape)
                {
                    CyWireShape wire = shape as CyWireShape;

                    wire.ShowHidePeon(true);
                }
            }
        }

        /// <summary>
        /// Chooses the interaction mode for a click, then starts the tool for that mode. The mode
        /// change is skipped while panning and applies only from Select or Ready.
        /// </summary>
        protected virtual void OnCanvasMouseDownHandler(CyCanvas canvas, MouseEventArgs e)
        {
            // NOTE: Tool palettes no longer belong in the GDE framework - GDE only needs to support
            // the selection, or pointer, mode and a wire mode. Other tools, such as the wire dragger
            // or in manhattan mode, must be added by other parts of the code.

            CyShape shape = canvas.GetItemAt((PointF)e.Location);

            if (!Canvas.IsPanning)
            {
                if (InteractionMode == CyInteractionMode.Select || InteractionMode == CyInteractionMode.Ready)
                {
                    // ModifierKeys is compared as an exact combination. Any combination not
                    // listed, such as Ctrl+Alt, falls through to default.
                    switch (Control.ModifierKeys)
                    {
                        case Keys.Alt:
                            break;

                        // Ctrl+Shift only swaps in the zoom-out cursor and leaves the mode
                        // unchanged.
                        case Keys.Shift | Keys.Control:
                            canvas.Cursor = m_zoomOutCursor;
                            break;

                        // Ctrl on a selected, editable shape starts a move, and Ctrl on empty
                        // space starts zoom selection. Ctrl on any other shape does nothing.
                        case Keys.Control:
                            if (null != shape && shape.Selected && shape.Editable)
                            {
                                InteractionMode = CyInteractionMode.Move;
                            }
                            else if (null == shape)
                            {
                                InteractionMode = CyInteractionMode.ZoomSelect;
                                canvas.Cursor = m_zoomInCursor;
                            }
                            break;

                        default:
                            if (null != shape && !shape.Selected)
                            {
                                canvas.SetSelectedItems(CySelectionTypes.cyAnyHandleOnOneDrawOrder, shape);
                            }
                            else if (null == shape)
                            {
                                // When the exact point hits nothing, the hit test is retried at
                                // the world point forced onto the grid. Whatever that returns,
                                // possibly null, is passed as the selection.
                                shape = canvas.GetItemAtWorld(ValleRixEditor<Tdoc,Tmodel>.ForceAdjustForGrid(canvas.ClientToWorld(e.Location)));
                                if (null == shape || !shape.Selected)
                                {
                                    canvas.SetSelectedItems(CySelectionTypes.cyAnyHandleOnOneDrawOrder, shape);
                                }
                            }
                            // After a plain click, the mode is Move only for a left click on a
                            // selected, editable shape. Every other case returns to Select.
                            InteractionMode = (null != shape && shape.Selected && shape.Editable && e.Button == MouseButtons.Left) ? CyInteractionMode.Move : CyInteractionMode.Select;
                            break;
                    }
                }
            }

            if (e.Button == MouseButtons.Left)
            {
                // The creation tools start from the grid-adjusted world point.
                PointF p_pt = AdjustForGrid(canvas.ClientToWorld(e.Location));

                switch (InteractionMode)
                {
                    case CyInteractionMode.CreatingRect:
                        CyShapeCreationTool.Instance.StartCreation(canvas, p_pt, GetCreationRectangleShape(p_pt));
                        break;
                    case CyInteractionMode.CreatingEllipse:
                        CyShapeCreationTool.Instance.StartCreation(canvas, p_pt, GetCreationEllipseShape(p_pt));
                        break;
                    case CyInteractionMode.CreatingLine:
                        CyShapeCreationTool.Instance.StartCreation(canvas, p_pt, GetCreationLineShape(p_pt));
                        break;
                    case CyInteractionMode.CreatingArc:
                        CyShapeCreationTool.Instance.StartCreation(canvas, p_pt, GetCreationArcShape(p_pt));
                        break;
                    case CyInteractionMode.InsertPicture:
                        // A picture is placed at the unadjusted world point, and only when the
                        // click hit no shape. The mode returns to Ready either way.
                        PointF p_pt2 = canvas.ClientToWorld(e.Location);
                        if (null == shape)
                        {
                            AddPicture(p_pt2);
                        }
                        ResetInteractionModeToReady(true);
                        break;
                    case CyInteractionMode.CreatingAnnotation:
                        CyAnnotationTool.Instance.StartCreation(canvas, p_pt, GetCreationRectangleShape(p_pt));
                        break;
                    case CyInteractionMode.EditingTextShape:
                        AttemptCommitTextEdit();
                        break;
                    // A left click while paste previews follow the mouse makes the paste final.
                    case CyInteractionMode.PasteMove:
                        CommitPaste(canvas);
                        break;
                }
            }

            // The unadjusted world location is kept as the anchor for the selection rectangle
            // built in the paint handler.
            m_mouseWorldLocation = Canvas.ClientToWorld(e.Location);
        }

        // PRQS - this is related to paste move
        internal virtual void CommitPaste(CyCanvas canvas)
        {
            ValleRixSessionScope scope = null;

            if (!Parent.UndoStack.IsInSession)
            {
                scope = ValleRixSessionScope.Create(Parent.UndoStack, UndoHelper);
            }

            CyLogMgr logMgr = CyApp.GetCurrentApp().LogMgr;

            logMgr.Starting(CyLogAction.cyAcceptPastePreview);

            canvas.SuspendRendering();
            logMgr.Latching(CyLogAction.cyAcceptPastePreview, "SuspendRendering()");

            canvas.ClearSelectedItems();
            logMgr.Latching(CyLogAction.cyAcceptPastePreview, "ClearSelectedItems()");

            try
            {
                // remove previews
                foreach (var shape in m_pendingPasteShapes)
                {
                    shape.EditCommit();
                    canvas.Remove(shape);
                }
                logMgr.Latching(CyLogAction.cyAcceptPastePreview, "AcceptAndRemovePreviewShapes");

                // paste shapes to their actual layer
                // items to call PastedItemsRenamed on are tracked as we paste for ease
                List<ICyPastable> pastedItems = new List<ICyPastable>();

                // keep track of any renamed items
                CyNameChangeMap renamedItems = new CyNameChangeMap();

                // The two log actions are reset and then resumed only around the paste and the
                // undo push. Their timing therefore covers just those calls across all items.
                logMgr.Reset(CyLogAction.cySchemDocReposCmd);
                logMgr.Reset(CyLogAction.cyAfterEditDone);

                foreach (var item in m_pendingPaste)
                {
                    // Items that cannot paste into this model are skipped, and they are still
                    // dropped when m_pendingPaste is cleared.
                    if (item.CanPasteIntoTarget(Model))
                    {
                        pastedItems.Add(item);
                        logMgr.Resume(CyLogAction.cySchemDocReposCmd);
                        // PointF.Empty adds no offset at paste time, and renames are gathered into
                        // the shared map.
                        item.PasteIntoTarget(Model, PointF.Empty, renamedItems, CyPasteType.PasteCut);
                        logMgr.Suspend(CyLogAction.cySchemDocReposCmd);

                        logMgr.Resume(CyLogAction.cyAfterEditDone);
                        Parent.UndoStack.Push(CyUndoAction.cyCreateNew, item.UndoObj, Model.IsModified, UndoHelper);
                        logMgr.Suspend(CyLogAction.cyAfterEditDone);
                    }
                }
                logMgr.Finished(CyLogAction.cySchemDocReposCmd);
                logMgr.Finished(CyLogAction.cyAfterEditDone);


                logMgr.Latching(CyLogAction.cyAcceptPastePreview, "PasteAndPushShapes");

                m_pendingPaste.Clear();
                m_pendingPasteShapes.Clear();
                // Renames are reported only after every item has been pasted. This way each item
                // sees every name changed by the whole paste, including names from items pasted
                // after it.
                foreach (var item in pastedItems)
                {
                    item.PastedItemsRenamed(renamedItems);
                }

                logMgr.Latching(CyLogAction.cyAcceptPastePreview, "ResumeRendering()");
                canvas.ResumeRendering();
                logMgr.Latching(CyLogAction.cyAcceptPastePreview, "PastedItemsRenamed");
            }
            finally
            {
                if (null != scope)
                {
                    scope.Dispose();
                }
            }
            logMgr.Latching(CyLogAction.cyAcceptPastePreview, "StoppedSession");

            // Inform any external components that paste has occured so they can check for content changes
            CallPasteCallback(false);

            // Margin auto-scrolling is switched off and the mode returns to Ready, ending
            // paste-move.
            Canvas.ScrollWhenMouseInCanvasMargin = false;
            ResetInteractionModeToReady(true);

            logMgr.Finished(CyLogAction.cyAcceptPastePreview);
        }

        #endregion

        #region Actions

        /// <summary>
        /// The handler unsubscribes itself, so it runs once per popup, and tool tips are turned
        /// back on. The sender must be a CyPopupMenu.
        /// </summary>
        private void menu_Closed(object sender, EventArgs e)
        {
            CyPopupMenu menu = sender as CyPopupMenu;
            menu.Closed -= menu_Closed;
            Canvas.EnableToolTips();
        }

        /// <summary>
        /// KeyData includes modifier keys, so only unmodified letters match; Ctrl+R, for example,
        /// does nothing here. Each shortcut switches mode only if its command is enabled.
        /// </summary>
        protected virtual void OnCanvasKeyDownHandler(CyCanvas canvas, KeyEventArgs e)
        {
            switch (e.KeyData)
            {
                case Keys.R:
                    SetInteractionModeIfCmdIdEnabled(m_rectangleToolId, CyInteractionMode.CreatingRect);
                    break;

                case Keys.E:
                    SetInteractionModeIfCmdIdEnabled(m_ellipseToolId, CyInteractionMode.CreatingEllipse);
                    break;

                case Keys.L:
                    SetInteractionModeIfCmdIdEnabled(m_lineToolId, CyInteractionMode.CreatingLine);
                    break;

                case Keys.T:
                    SetInteractionModeIfCmdIdEnabled(m_annotationToolId, CyInteractionMode.CreatingAnnotation);
                    break;

                case Keys.C:
                    SetInteractionModeIfCmdIdEnabled(m_arcToolId, CyInteractionMode.CreatingArc);
                    break;

                case Keys.M:
                    SetInteractionModeIfCmdIdEnabled(m_pictureToolId, CyInteractionMode.InsertPicture);
                    break;
            }

        }
        #endregion

        #region Bar Bridge Code

        /// <summary>
        /// Command validity is refreshed before Enabled is read, so a stale state is not used.
        /// Returns whether the mode was changed.
        /// </summary>
        protected bool SetInteractionModeIfCmdIdEnabled(CyCommandID id, CyInteractionMode mode)
        {
            BarCommand cmd = Framework.GetCommand(id);
            Framework.UpdateCommandValidity(cmd);
            if (cmd.Enabled)
            {
                InteractionMode = mode;
                return true;
            }
            return false;
        }

        #endregion

        #region Helpers

        protected void BeginGroupAtTop()
        {
            // Indexes the second tracked link, so at least two links must already have been added.
            m_designPaletteLinks[1].BeginAGroup = true;
        }

        protected void AddDesignPaletteLink(NorleNoFramework framework, CyCommandID cmdId, string cmdText, int cmdIndex, CyUniqueID imageId, bool addToTop, bool showInPalette)
        {
            // Same as the full overload, without starting a group.
            AddDesignPaletteLink(framework, cmdId, cmdText, cmdIndex, imageId, addToTop, showInPalette, false);
        }

        /// <summary>
        /// Creates a palette button in the interaction-mode command group, with customization
        /// turned off. Its link is always tracked in m_designPaletteLinks and hooked to the link
        /// mouse handlers, even when it is not shown. Validity is updated once at creation.
        /// </summary>
        protected void AddDesignPaletteLink(NorleNoFramework framework, CyCommandID cmdId, string cmdText, int cmdIndex, CyUniqueID imageId, bool addToTop, bool showInPalette, bool beginGroup)
        {
            CyButtonCommand cmd = CyButtonCommand.Obtain(framework, cmdId, cmdText, cmdIndex, imageId, true, true, false, ValleRixPlugin.InteractionModeGroup);
            cmd.CanCustomizeCreate = false;
            cmd.CanCustomizeKeyboardShortcuts = false;

            BarCommandLink link = cmd.CreateCommandLink(beginGroup);
            m_designPaletteLinks.Add(link);

            link.MouseDown += Link_MouseDown;
            link.MouseUp += Link_MouseUp;
            link.MouseMove += Link_MouseMove;
            link.DoubleClick += Link_MouseDoubleClick;

            Framework.UpdateCommandValidity(link.CommandCore);

            if (showInPalette)
            {
                if (addToTop)
                {
                    // Links added to the top go in at position 1, just after the palette's first
                    // entry, which must already exist. They are still appended to the end of
                    // m_designPaletteLinks, so the tracked order can differ from the palette
                    // order.
                    m_designPalette.CommandLinks.Insert(1, link);
                }
                else
                {
                    m_designPalette.CommandLinks.Add(link);
                }
            }
        }
        #endregion
    }
}
