/*
 * Handles mouse-up and left-button drag on the editor canvas: finishing shape and annotation
 * creation, rectangle selection, zoom to a rectangle, context menus, and moving the selected
 * shapes with grid snapping. During a move with rubber-banding on, a RoutingManager runs on its
 * own thread. The UI side hands it endpoints and obstacles through RbrNudgeTheRouterThread, wakes
 * it with CalculateRoute and waits on RouterBusy, and results come back through the
 * RbrRouterCompleted callback as shared flags. The calls run in order: RbrEngage starts a session
 * and draws straight-line previews, RbrUpdateCanvas refreshes them on each drag step and restarts
 * the idle timer, and RbrDragAndDropDone waits for a final route, deletes the old wires with undo
 * entries and renders the result. RbrRemoveManager stops the thread and discards the manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Framework;
using NorleNo.Common.GdeGfxlib;
using NorleNo.CyAutomation;

namespace NorleNo.Gde.Common
{
    public partial class ValleRixEditor<Tdoc, Tmodel> :
        ValleRixSheetEditor<Tdoc, Tmodel>, ICyPasteHelperController, ICyZoomTarget

        where Tdoc : ValleRixDocument<Tmodel>
        where Tmodel : CySsModel
    {

        #region Rubber Band Routing Stuff

        #region CURRENT Methods related to rubber-band routing

        //The Drag/Drop paradigm makes heavy use of this next method.
        bool RbrDragAndDropDone(CyCanvas canvas)
        {
            // Disengaging first removes both preview shape lists, disposes the idle timer and
            // clears the wires' RubberBanding flags and the error cursor before any blocking wait
            // starts.
            RbrDisengage();

            //it turns out the router can be unavailable altogether
            if (m_rbrManager == null)
                return false;

            m_rbrWeNeedToRoute = false;   //may get set to true asynchronously

            // RbrUpdateCanvas sets this flag to false on every drag step that moves, and
            // RbrNudgeTheRouterThread sets it back to true once it hands data over. False here
            // means the router has not yet been given the final positions, so this branch sends
            // them before the final wait.
            if (!m_rbrLatestMoveDataConsumed) //this means the thread may be doing a background routing pass
            {
                // NeverMind asks any pass in progress to give up so RouterBusy is signalled
                // sooner. It must be cleared again before the nudge below, or the final pass would
                // be abandoned as well.
                m_rbrManager.NeverMind = true;

                //Block until the thread has elected to wait.  Normally, this should 
                //be extremely quick, but on a really busy system it may take a while.
                if (!m_rbrManager.RouterBusy.WaitOne(m_rbrManager.MaxExpectedRoutingtime, false))
                {
                    //the router thread disappeared
                    RbrShowMoveFailDialog();
                    // Returning early skips the grid check, the wire deletion and the selection
                    // restore at the end of this method.
                    return false;
                }

                m_rbrManager.NeverMind = false;
                // Dropped is set before the nudge, so the pass that the nudge triggers runs with
                // the drop flag already set.
                m_rbrManager.Dropped = true;
                // The nudge resets RouterBusy and sets CalculateRoute, so the WaitOne that follows
                // blocks until the thread finishes this pass rather than returning at once.
                RbrNudgeTheRouterThread();
            }

            //Block until the thread has elected to wait again, but this time
            //more time can be spent in consideration of pathological cases.
            bool dodRoutingToCompletion = m_rbrManager.RouterBusy.WaitOne(m_rbrManager.MaxExpectedRoutingtime, false);
            // A timeout and a failed route both lead to the same dialog, and RbrShowMoveFailDialog
            // shows it only when the user setting allows.
            if (!dodRoutingToCompletion) //wait timed out!
            {
                RbrShowMoveFailDialog();
            }
            else if (!m_rbrManager.LatestRouteSucceeded)  //some other failure
            {
                RbrShowMoveFailDialog();
            }

            canvas.SuspendRendering();  //this probably isn't necessary
            ChangeCursor(Cursors.Default);

            // From here the result is true only when the wait completed and the route succeeded.
            dodRoutingToCompletion &= m_rbrManager.LatestRouteSucceeded;

            if (dodRoutingToCompletion)
            {
                // If the snapped total movement is zero on both axes, the shapes end where they
                // started, so the old wires are kept and nothing is rendered, while the result
                // stays true.
                PointF myDelta = AdjustForGrid(m_moveTotalDelta);
                if (myDelta.X != 0 || AdjustForGrid(m_moveTotalDelta).Y != 0)
                {
                    // The old wires are deleted with undo entries before the routed wires are
                    // rendered. The render result then becomes this method's return value.
                    RbrDropWires(m_rbrWiresToDrop);
                    dodRoutingToCompletion = RbrRenderFinalResults();
                }
            }

            // Need to perform what is effectively an additional Canvas.SelectAll() because we
            // need to know what the equivalent screen coordinates are and those are not known
            // because we don't know how far the anchor points have moved.
            // The list of selected items will be used once mouse event processing continues.
            canvas.ClearSelectedItems();
            // SelectionCapture is filled in OnCanvasMouseDraggingMove when a rubber-band move
            // starts, and here it rebuilds the selection after the move.
            canvas.SetSelectedItems(CySelectionTypes.ReplaceDescendants, SelectionCapture);

            canvas.ResumeRendering(); //this may force bad stuff, no doubt rendering is suspended already
            return dodRoutingToCompletion;
        }

        /// <summary>
        /// When the setting is unchecked, the failure produces no dialog here, and callers go on to
        /// act on their own return values.
        /// </summary>
        void RbrShowMoveFailDialog()
        {
            if (S3DbSettings.SchematicRubberBandingNoticeChecked)
            {
                using (CyRbrFailDialog dlg = new CyRbrFailDialog("GDE/Rubber-Banding.htm"))
                {
                    dlg.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Ends the current routing session. It clears the cannot-drop cursor and status message,
        /// asks the thread to stop, waits a bounded time for it to exit, and then forgets the
        /// manager. RbrStartNewRoutingSession calls this first, so the editor holds at most one
        /// manager at a time.
        /// </summary>
        void RbrRemoveManager()
        {
            m_rbrCannotDrop = false;
            RbrUpdateErrorCondition();
            if (m_rbrManager != null)
            {
                //we want any junk wires to evaporate right now and then let the thread finish execution altogether.
                m_rbrManager.NeverMind = true;
                // NeverMind and Dropped together tell the thread to discard any partial result and
                // stop.
                m_rbrManager.Dropped = true;
                m_rbrManager.RouterBusy.Reset(); //this lets the wait clauses finish even if the 
                // Setting CalculateRoute wakes a thread that is waiting for work, so it can see
                // the flags set above.
                m_rbrManager.CalculateRoute.Set();

                //Need to wait for thread exit here, but it may never happen if the thread is somehow being 
                //held.  Give it the longest possible wait we think is likely and continue.
                m_rbrManager.WaitForThreadExit.WaitOne(
                    m_rbrManager.MaxExpectedRoutingtime, false);

                // Nulling the field is how RbrEngage, RbrDragAndDropDone and
                // RbrNudgeTheRouterThread detect that no session exists.
                m_rbrManager = null;
            }
            // The connection list is cleared even when there was no manager.
            m_rbrConnections.Clear();
        }

        /// <summary>
        /// Overload that commits the move on this editor's own canvas.
        /// </summary>
        void CommitMoveOnSelectedShapes()
        {
            CommitMoveOnSelectedShapes(Canvas);
        }

        #endregion

        /// <summary>
        /// The new scale is the old scale plus the world-space mouse movement since
        /// m_mouseWorldLocation. For example, with the mouse going from (100,50) to (112,58) and an
        /// old scale of (20,10), totalScale is (32,18) and adjustedScale is its grid-snapped value.
        /// m_mouseWorldLocation itself is not updated here.
        /// </summary>
        private void GetShapeScaleUpdate(Point locationInClient, PointF oldOverallScale,
                    out PointF totalScale, out PointF adjustedScale)
        {
            //Instead of adding a point for mouse movement, add the difference between these two points
            //assuming that something got used without the mouse moving...
            PointF oldmweLocWld = m_mouseWorldLocation;
            PointF newmweLocWld = Canvas.ClientToWorld(locationInClient);

            PointF diffLocWld = new PointF(newmweLocWld.X - oldmweLocWld.X, newmweLocWld.Y - oldmweLocWld.Y);
            totalScale = new PointF(oldOverallScale.X + diffLocWld.X, oldOverallScale.Y + diffLocWld.Y);

            adjustedScale = AdjustForGrid(totalScale);
        }

        /// <summary>
        /// A right click opens a context menu. Left-button releases in Ready, Select or ZoomSelect
        /// with no drawn rectangle handle Ctrl toggling and Ctrl zooming. The switch then finishes
        /// the current mode, and most modes are finally returned to Ready.
        /// </summary>
        protected virtual void OnCanvasMouseUpHandler(NorleNoCanvas canvas, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // Setting Ready here makes the switch below take its empty Ready case and skips
                // the final reset, so a right click never reaches OnCanvasMouseUpMove.
                InteractionMode = CyInteractionMode.Ready;
                
                // With shapes selected, the menu is built for those shapes at the click point.
                // Otherwise the editor-wide menu is used. Both attach the Closed handler after
                // Show.
                if (canvas.SelectedShapesCount > 0)
                {
                    canvas.DisableToolTips();

                    CyPopupMenu menu =
                        GetShapePopupMenu(Framework, canvas.SelectedShapes, e.Location);
                    menu.Show(canvas, e.Location, true);
                    menu.Closed += new EventHandler(menu_Closed);
                }
                else
                {
                    canvas.DisableToolTips();

                    CyPopupMenu menu = GetEditorPopupMenu(Framework);

                    menu.Show(canvas, e.Location, true);
                    menu.Closed += new EventHandler(menu_Closed);
                }
            }
            //only select on click if we hadn't started selecting shapes
            else if (InteractionMode == CyInteractionMode.ZoomSelect ||
                     InteractionMode == CyInteractionMode.Ready ||
                     InteractionMode == CyInteractionMode.Select)
            {
                // m_selectionRect exists only if a drag in Select or ZoomSelect created it.
                if (m_selectionRect == null)    //no rectangle was drawn, so handle the shape under the pointer
                {
                    // The hit test uses the mouse-down point, not the release point.
                    CyShape item = canvas.GetItemAt(m_mouseDownLoc);

                    Keys modifierKeys = Control.ModifierKeys;
                    // Ctrl must be the only modifier held. Ctrl+Alt, for example, falls through to
                    // the final else branch and only resets the cursor.
                    if (modifierKeys == Keys.Control)
                    {
                        if (item == null) //unless it is rectangle selection mode, this results in zooming in
                        {
                            ZoomInToPoint(e.Location);
                        }
                        else
                        {
                            //this adds it to the selection and removes it if already there
                            canvas.SetSelectedItems(CySelectionTypes.ReplaceOriginalAndDescendants, item);
                        }
                        ChangeCursor(Cursors.Default);
                    }
                    else if (modifierKeys == (Keys.Shift | Keys.Control))
                    {
                        // Ctrl+Shift zooms out only over empty space. Over a shape, only the
                        // cursor is reset.
                        if (item == null) //unless it is rectangle selection mode, this results in zooming out
                        {
                            ZoomOutToPoint(e.Location);
                        }
                        ChangeCursor(Cursors.Default);
                    }
                    else
                    {
                        ChangeCursor(Cursors.Default);
                    }
                }
            }

            // This switch runs after the click handling above. In Select mode with no rectangle,
            // the Select case does nothing further.
            switch (InteractionMode)
            {
                case CyInteractionMode.CreatingLine:
                {
                    // EndCreation returns null when no shape was made, and the mode is still reset
                    // to Ready at the end.
                    ICyGdeShape shape = CyShapeCreationTool.Instance.EndCreation(canvas);

                    if (shape != null)
                    {
                        AddShapeStopSession(shape);
                    }
                    break;
                }
                // Rectangle, ellipse and arc finish exactly as a line does. They differ only in
                // how the drag handler sizes them.
                case CyInteractionMode.CreatingRect:
                case CyInteractionMode.CreatingEllipse:
                case CyInteractionMode.CreatingArc:
                {
                    ICyGdeShape shape = CyShapeCreationTool.Instance.EndCreation(canvas);

                    if (shape != null)
                    {
                        AddShapeStopSession(shape);
                    }
                    break;
                }
                case CyInteractionMode.CreatingAnnotation:
                {
                    ICyGdeShape boxShape =
                        CyAnnotationTool.Instance.EndCreation(GetCreationBoxTextShape, GetCreationPointTextShape, canvas);
                    if (boxShape != null)
                    {
                        CyAnnotation ann = boxShape as CyAnnotation;
                        // In Normal add mode the annotation stays in the creation session and
                        // opens for text editing straight away. Other modes end the session.
                        if (DepAddMode == CyAddElementsMode.Normal)
                        {
                            AddShapeKeepSession(ann);
                            PutAnnotationInEditMode(ann);
                        }
                        else
                        {
                            AddShapeStopSession(ann);
                        }
                    }
                    break;
                }

                case CyInteractionMode.Select:
                {
                    // The selection is replaced by exactly the items inside the rectangle. Change
                    // notifications are suspended during the update and resumed after it.
                    if (!Canvas.IsPanning && m_selectionRect != null) //if selection rect has been drawn, select items that it contains
                    {
                        RectangleF boundsWorld = m_selectionRect.StopAtClientPt(e.Location);
                        canvas.SuspendSelectedShapesChangedEvent();
                        canvas.SetSelectedItems(CySelectionTypes.SetExactVisitedShapes, canvas.GetItemsContained(boundsWorld, true, true));
                        canvas.ResumeSelectedShapesChangedEvent();
                        canvas.ScrollWhenMouseInCanvasMargin = false;
                        m_selectionRect = null;
                    }
                    break;
                }
                case CyInteractionMode.ZoomSelect:
                {
                    if (!Canvas.IsPanning && m_selectionRect != null) //if selection rect has been drawn, zoom to it
                    {
                        RectangleF boundsWorld = m_selectionRect.StopAtClientPt(e.Location);
                        canvas.ScrollWhenMouseInCanvasMargin = false;
                        // The zoom is clamped to the proxy's minimum and maximum percent. The new
                        // scale is then stored on the sheet as a string and shown in the display.
                        canvas.ZoomTo(boundsWorld, m_zoomProxy.MinZoomPercent, m_zoomProxy.MaxZoomPercent);
                        Sheet.ZoomScale = canvas.ZoomScale.ToString();
                        UpdateDisplayedZoom();
                        m_selectionRect = null;
                        if (!Canvas.IsPanning)
                        {
                            ChangeCursor(Cursors.Default);
                        }
                    }
                    break;
                }
                case CyInteractionMode.Move:
                {
                    // Move completion is shared with the automated move path.
                    OnCanvasMouseUpMove(canvas);
                    break;
                }
                case CyInteractionMode.Ready:
                {}
                    break;
                case CyInteractionMode.EditingTextShape:
                {}
                    break;
                case CyInteractionMode.DrawWire:
                {}
                    break;
                case CyInteractionMode.AddingTerminal:
                {}
                    break;
                case CyInteractionMode.AddingSheetConn:
                {}
                    break;
                case CyInteractionMode.PasteMove:
                {}
                    break;
                case CyInteractionMode.InsertPicture:
                {}
                    break;
            }

            // DrawWire, Ready and EditingTextShape keep their mode. Every other mode, including
            // the creation modes, Select, ZoomSelect and Move, goes back to Ready.
            if (InteractionMode != CyInteractionMode.DrawWire &&
                InteractionMode != CyInteractionMode.Ready && 
                InteractionMode != CyInteractionMode.EditingTextShape)
            {
                ResetInteractionModeToReady(true);
            }
        }

        /// <summary>
        /// Unless an arrow-key move is in progress, this commits shapes that are in edit state. If
        /// the first selected shape is not editing, meaning no drag moved anything, a Ctrl release
        /// toggles the item under the mouse-down point instead.
        /// </summary>
        private void OnCanvasMouseUpMove(NorleNoCanvas canvas)
        {
            canvas.ScrollWhenMouseInCanvasMargin = false;
            //We get EditMove events for each step of the
            //the move.  We combine them into one event here.
            if (m_arrowKeysDown == CyArrowKeysEditMove.None)
            {
                if (canvas.SelectedShapesCount > 0)
                {
                    // Only the first selected shape is checked, because OnCanvasMouseDraggingMove
                    // calls EditStart on all selected shapes together.
                    if (canvas.SelectedShapes[0].Editing)
                    {
                        CommitMoveOnSelectedShapes(canvas);
                    }
                    else
                    {
                        if (Control.ModifierKeys == Keys.Control)
                        {
                            canvas.SetSelectedItems(CySelectionTypes.ReplaceOriginalAndDescendants,
                                                         canvas.GetItemAt(m_mouseDownLoc));
                        }
                    }
                }
            }
        }

        // Used by automated tests
        internal CyAutoErr AutomatedMoveBy(PointF howMuch_world)
        {
            // Builds a drag from the selection's top-left corner to that corner plus the offset.
            // For example, a top-left of (100,40) and an offset of (30,-10) give a drag to
            // (130,30). The drag then runs as one step followed by a mouse-up. Both points are
            // rounded to client pixels and the move is grid-snapped, so the result can differ
            // slightly from the requested offset.
            CyAutoErr err = CyAutoErr.OK;
            try
            {
                if (Canvas.SelectedShapesCount <= 0)
                {
                    err = new CyAutoErr(-1, "No shapes were selected for AutomatedMoveTo");
                }
                else
                {
                    PointF selSourceLocation_world = 
                        CyShape.UnionEditBounds(Canvas.SelectedShapes).Location;

                    RectangleF depRectTarget_world = new RectangleF(
                        selSourceLocation_world.X,
                        selSourceLocation_world.Y,
                        howMuch_world.X,
                        howMuch_world.Y);

                    RectangleF depRectTarget_client = Canvas.WorldToClient(depRectTarget_world);

                    Point depMouseDownTarget_client = Point.Round(depRectTarget_client.Location);
                    Point depMouseMoveTarget_client =
                        Point.Round(new PointF(depRectTarget_client.Right, depRectTarget_client.Bottom));

                    // The drag handler measures the first step from m_mouseDownLoc, so it must be
                    // set before the call.
                    m_mouseDownLoc = depMouseDownTarget_client;
                    InteractionMode = CyInteractionMode.Move;
                    MouseEventArgs args = new MouseEventArgs(
                        MouseButtons.Left, 0, 
                        depMouseMoveTarget_client.X, depMouseMoveTarget_client.Y, 0);
                    OnCanvasMouseDraggingMove(Canvas, args);
                    OnCanvasMouseUpMove(Canvas);


                }
            }
            catch (Exception dae)
            {
                // Any exception becomes an error result instead of propagating to the test
                // harness.
                err = new CyAutoErr(-1, true, dae, "AutomatedMoveTo failed for reason or reasons unknown.");
            }

            return err;
        }

        // Used by automation when you know you want to move to a particular location 
        internal CyAutoErr AutomatedMoveTo(PointF target_world)
        {
            try
            {
                if (Canvas.SelectedShapesCount <= 0)
                {
                    return new CyAutoErr(-1, "No shapes were selected for AutomatedMoveTo");
                }

                PointF selSourceLocation_world = 
                    CyShape.UnionEditBounds(Canvas.SelectedShapes).Location;

                // The offset is the target minus the selection's current top-left. For example, a
                // target of (200,200) and a top-left of (150,180) give (50,20).
                PointF howMuch_world =
                    new PointF(target_world.X - selSourceLocation_world.X,
                               target_world.Y - selSourceLocation_world.Y);

                return AutomatedMoveBy(howMuch_world);
            }
            catch (Exception dae)
            {
                return new CyAutoErr(-1, true, dae, "AutomatedMoveTo failed for reason or reasons unknown.");
            }
        }

        /// <summary>
        /// Acts only on left-button drags. It updates the creation tools' scale, sizes the
        /// selection rectangle, or moves shapes.
        /// </summary>
        protected virtual void OnCanvasMouseDraggingHandler(NorleNoCanvas canvas, MouseEventArgs e)
        {
            PointF scaleVec;
            PointF adjScaleVec;

            if (e.Button == MouseButtons.Left)
            {
                switch (InteractionMode)
                {
                    case CyInteractionMode.Ready:
                        {}
                        break;
                    case CyInteractionMode.CreatingAttachedAnnotation:
                        {}
                        break;
                    case CyInteractionMode.CreatingAnnotation:
                    {
                        GetShapeScaleUpdate(e.Location, CyAnnotationTool.Instance.OverallScale,
                            out scaleVec, out adjScaleVec);

                        CyAnnotationTool.Instance.Update(scaleVec, adjScaleVec);
                        break;
                    }
                    case CyInteractionMode.CreatingLine: 
                    {
                        GetShapeScaleUpdate(e.Location, CyShapeCreationTool.Instance.OverallScale,
                            out scaleVec, out adjScaleVec);

                        CyShapeCreationTool.Instance.Update(scaleVec, adjScaleVec);
                        break;
                    }
                    case CyInteractionMode.CreatingRect:
                    case CyInteractionMode.CreatingEllipse:
                    case CyInteractionMode.CreatingArc:
                    {
                        GetShapeScaleUpdate(e.Location, CyShapeCreationTool.Instance.OverallScale,
                            out scaleVec, out adjScaleVec);
                        // For rectangles, ellipses and arcs, the snapped scale is reduced by one
                        // on each axis before it is passed on. For example, (40,20) becomes
                        // (39,19). Lines get no such adjustment.
                        adjScaleVec.X -= 1;
                        adjScaleVec.Y -= 1;

                        CyShapeCreationTool.Instance.Update(scaleVec, adjScaleVec);
                        break;
                    }
                    case CyInteractionMode.Select:
                    case CyInteractionMode.ZoomSelect:
                    {
                        if (!Canvas.IsPanning)
                        {
                            // The first drag event anchors the rectangle at the world point under
                            // the mouse and turns on margin scrolling. Later events only move its
                            // far corner. Nothing happens while panning.
                            if (m_selectionRect == null) //create selection rect if it doesn't already exist
                            {
                                canvas.ScrollWhenMouseInCanvasMargin = true;
                                m_selectionRect = new CySelectionRectangle(canvas);
                                m_selectionRect.StartAtWorldPt(m_mouseWorldLocation);
                            }
                            else //else keep it sizing
                            {
                                m_selectionRect.UpdateCurrentStopClientPt(e.Location);
                            }
                        }
                        break;
                    }
                    case CyInteractionMode.Move:
                    {
                        OnCanvasMouseDraggingMove(canvas, e);
                        break;
                    }
                    case CyInteractionMode.EditingTextShape:
                    {}
                        break;
                    case CyInteractionMode.DrawWire:
                    {}
                        break;
                    case CyInteractionMode.AddingTerminal:
                    {}
                        break;
                    case CyInteractionMode.AddingSheetConn:
                    {}
                        break;
                    case CyInteractionMode.PasteMove:
                    {}
                        break;
                    case CyInteractionMode.InsertPicture:
                    {}
                        break;
                }
            }
        }

        /// <summary>
        /// Handles one drag step of a move. When the first selected shape is not yet editing, it
        /// starts editing on all selected shapes, may engage rubber-banding, resets the total
        /// delta, and takes the mouse-down point as the previous point. Otherwise the previous
        /// point is m_mouseWorldLocation.
        /// </summary>
        private void OnCanvasMouseDraggingMove(NorleNoCanvas canvas, MouseEventArgs e)
        {
            canvas.ScrollWhenMouseInCanvasMargin = true;
            CyLogMgr IMLogger = CyApp.GetCurrentApp().LogMgr;
            IMLogger.Starting(CyLogAction.EIMMove);

            Point m_prevMouseMovePtWld, locWld;
            if (!canvas.SelectedShapes[0].Editing)
            {
                // The XOR turns rubber-banding on when exactly one of the default and the toggle
                // key is set. For example, with the default on and the toggle held, it is off.
                if (m_rbrUseRbrByDefault ^ m_rbrToggleKeyPressed)
                {
                    // The selection is captured before EditStart changes the shapes, and
                    // RbrDragAndDropDone uses it later to restore the selection.
                    SelectionCapture = CyRbrSchematicParser.CaptureCurrentSelection(canvas);
                    CyRbrSchematicParser.TouchUpSelection(canvas);
                }

                foreach (CyShape s in canvas.SelectedShapes)
                {
                    s.EditStart(false);
                }
                IMLogger.Latching(CyLogAction.EIMMove, "EditStartAll");
                
                if (m_rbrUseRbrByDefault ^ m_rbrToggleKeyPressed)
                {
                    RbrEngage();
                    if (m_rbrManager != null)
                    {
                        m_rbrManager.AdjustIdleTime(RoutingManager.MoveType.MOUSE_MOVE);
                    }
                }

                m_moveTotalDelta = new PointF(0, 0);
                m_prevMouseMovePtWld = Point.Round(canvas.ClientToWorld(m_mouseDownLoc));
                // Tag keeps the handles' starting location, so each step places the handles at
                // start plus the snapped total instead of adding increments.
                m_globalHandles.Tag = m_globalHandles.Location;
            }
            else
            {
                //We should never be here because we exit this mode
                //at the up event if the user is editing text.  However,
                //to be safe (if a modal dialog popped up or something)
                //we'll handle it gracefully.
                m_prevMouseMovePtWld = Point.Round(m_mouseWorldLocation);
            }

            // Both points are rounded to whole world units before the difference is taken.
            locWld = Point.Round(canvas.ClientToWorld(e.Location));            

            PointF totalDeltaWld =
                new PointF(locWld.X - m_prevMouseMovePtWld.X,
                           locWld.Y - m_prevMouseMovePtWld.Y);

            PointF oldAdjDelta = AdjustForGrid(m_moveTotalDelta);

            m_moveTotalDelta.X += totalDeltaWld.X;
            m_moveTotalDelta.Y += totalDeltaWld.Y;

            PointF newAdjDelta = AdjustForGrid(m_moveTotalDelta);
            
            IMLogger.Latching(CyLogAction.EIMMove, "TotalDelta=" + newAdjDelta);

            // Shapes move only when the snapped total changes, so steps too small to cross a grid
            // line leave them untouched. EditMoveTo receives the total offset since edit start,
            // not the step.
            if (oldAdjDelta != newAdjDelta)
            {
                foreach (CyShape s in canvas.SelectedShapes)
                {
                    s.EditMoveTo(newAdjDelta.X, newAdjDelta.Y);
                }
                IMLogger.Latching(CyLogAction.EIMMove, "Shapes_EditMoveTo");
                if (m_globalHandles.Tag != null)
                {
                    m_globalHandles.MoveTo ( new PointF ( newAdjDelta.X + ( ( PointF ) m_globalHandles.Tag ).X, newAdjDelta.Y + ( ( PointF ) m_globalHandles.Tag ).Y ) );
                }

                // The rubber-band update gets the raw, unsnapped step delta, not the grid-adjusted
                // total.
                RbrUpdateCanvas(canvas, totalDeltaWld);
                IMLogger.Latching(CyLogAction.EIMMove, "Handles_MoveTo");
            }
            IMLogger.Finished(CyLogAction.EIMMove);
        }

        /// <summary>
        /// When rubber-banding is engaged and the step is non-zero, this marks the router's data as
        /// stale and asks any pass in progress to give up. It then swaps the previews for fresh
        /// straight-line ones, restarts the one-shot idle timer (the Infinite period means it fires
        /// only once) and clears any cannot-drop state.
        /// </summary>
        private void RbrUpdateCanvas(NorleNoCanvas canvas, PointF delta)
        {
            if(m_rbrEngaged)
            {
                // FloatEquals compares with a tolerance, so tiny float differences count as no
                // movement.
                if (!CyBasic.FloatEquals(delta.X, 0) || !CyBasic.FloatEquals(delta.Y, 0))
                {
                    m_rbrManager.NeverMind = true;
                    m_rbrLatestMoveDataConsumed = false;

                    //Explicitly suspend rendering here as it appears that the EndEdit() is
                    //sufficient to trigger the screen update.
                    canvas.SuspendRendering();

                    // Both kinds of preview are removed before the straight-line set is redrawn
                    // from m_rbrConnections.
                    RbrRemoveRatsNest();
                    RbrRemoveManhattanPreview();
                    RbrDrawRatsNest(canvas);
                    canvas.ResumeRendering();

                    //restart the clock
                    if (m_rbrIdleTimeout != null)
                    {
                        m_rbrIdleTimeout.Change(m_rbrManager.IdleTimeBeforeRoute, Timeout.Infinite);
                    }

                    if (m_rbrCannotDrop)
                    {
                        m_rbrCannotDrop = false;
                        RbrUpdateErrorCondition();
                    }
                }
            }
        }

        /// <summary>
        /// Adds one two-point transient preview per connection, from its start vertex to its end
        /// vertex, in the rats-nest colour. Each one is tracked in m_rbrRatsNestPreview so
        /// RbrRemoveRatsNest can take it off again. Calling this twice without removing first
        /// doubles the previews.
        /// </summary>
        protected void RbrDrawRatsNest(NorleNoCanvas canvas)
        {
            foreach (CyRbrAnchorPointPair obj in m_rbrConnections)
            {
                CyRbrWirePreviewShape shape = new CyRbrWirePreviewShape(
                    new PointF[]
                        {
                            obj.StartEnd.Key.ToPointF(), obj.StartEnd.Value.ToPointF(),
                        },
                    m_rbrPreviewRatsNestColor);

                shape.EditStart(true);

                canvas.Add(CyShapeCollectionType.ShapeTransient, shape);
                m_rbrRatsNestPreview.Add(shape);
            }
        }

        /// <summary>
        /// EditCancel runs before each removal, and only for shapes still on the canvas. The list
        /// is cleared regardless, so shapes already removed are simply forgotten.
        /// </summary>
        protected void RbrRemoveManhattanPreview()
        {
            foreach (CyShape s in m_rbrManhattanPreview)
            {
                if (s.IsOnCanvas)
                {
                    s.EditCancel();
                    Canvas.Remove(s);
                }
            }
            m_rbrManhattanPreview.Clear();
        }

        /// <summary>
        /// Removes the straight-line previews, skipping any that are already off the canvas, and
        /// then empties the tracking list.
        /// </summary>
        void RbrRemoveRatsNest()
        {
            foreach (CyShape s in m_rbrRatsNestPreview)
            {
                if (s.IsOnCanvas)
                {
                    Canvas.Remove(s);
                }
            }
            m_rbrRatsNestPreview.Clear();
        }

        /// <summary>
        /// The previous manager is always removed first. A new manager and thread are created only
        /// when there is something to route, with RbrRouterCompleted passed as the completion
        /// callback. The return value reports whether a session started.
        /// </summary>
        bool RbrStartNewRoutingSession(NorleNoCanvas canvas)
        {
            RbrRemoveManager();

            bool ratsNestRestart = RbrGetInitialData(canvas);
            if (ratsNestRestart)
            {
                m_rbrManager = new RoutingManager(RbrRouterCompleted);
                m_rbrThread = new Thread(m_rbrManager.ThreadLoop);
                m_rbrThread.Start();
            }
            return ratsNestRestart;
        }

        /// <summary>
        /// Collects the connection pairs to band and the wires to drop. When any pairs exist, it
        /// also gathers the obstacles and refines the endpoint vertices. With no pairs it returns
        /// false and the obstacle tables stay empty.
        /// </summary>
        bool RbrGetInitialData(NorleNoCanvas canvas)
        {
            m_rbrInstObstacles.Clear();
            m_rbrWireObstacles.Clear();
            m_rbrObstacleTable.Clear(); //these sample the values in the scheme and port tables, it seems

            CyRbrSchematicParser.TouchUpSelection(canvas);

            // m_rbrWiresToDrop is replaced through the out parameter even when no connections are
            // found.
            m_rbrConnections =
                CyRbrSchematicParser.FindBandingPoints(canvas, out m_rbrWiresToDrop);

            bool ratsNestRestart = !(m_rbrConnections.Count == 0);
            if (ratsNestRestart)
            {
                //get pertinent obstacles
                CyDictionary<CyShape, ISet<BrileVikionDirection>> shapesAndProjections =
                        CyRbrSchematicParser.GetObstacleShapes(canvas, m_rbrInstObstacles, 
                                               m_rbrWireObstacles, m_rbrWiresToDrop, 
                                               m_rbrObstacleTable);
                //refine endpoint info
                CyRbrSchematicParser.ElaborateStartEndVertices(m_rbrConnections, m_rbrObstacleTable,
                                                  shapesAndProjections);
            }

            return ratsNestRestart;
        }

        /// <summary>
        /// Each wire that is non-null and still on a schematic gets an undo entry first and is then
        /// removed. Delete-as-modify wires get a modify entry and DoDeleteAsModify. Others get a
        /// DeleteObject entry carrying the model's modified flag, and their undo object removes
        /// them from the model.
        /// </summary>
        void RbrDropWires(IEnumerable<CyWireShape> wiresToDrop)
        {
            foreach (CyWireShape g in wiresToDrop)
            {
                if (g != null)
                {
                    if (g.Schematic != null)
                    {
                        CyCarton c = g.Tag as CyCarton;
                        // The undo object comes from the CyCarton stored in the wire's Tag.
                        ICyUndoObj obj = c.UndoObj;

                        if (g.IsDeleteTreatedAsModify)
                        {
                            Parent.UndoStack.PushModify(obj, UndoHelper);
                            g.DoDeleteAsModify();
                        }
                        else
                        {
                            Parent.UndoStack.Push(CyUndoAction.DeleteObject, obj, this.Model.IsModified, UndoHelper);
                            obj.RemoveFromHost(this.Model);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stops any pass in progress, waits a bounded time for RouterBusy, clears NeverMind again,
        /// and then records the boolean in obj as whether a new route is needed.
        /// </summary>
        void RbrNoteNewRouteNeeded(object obj)
        {
            try
            {
                m_rbrManager.NeverMind = true;
                m_rbrManager.RouterBusy.WaitOne(m_rbrManager.MaxExpectedRoutingtime, false);
                m_rbrManager.NeverMind = false;
                m_rbrWeNeedToRoute = (bool)obj;
            }
            catch(NullReferenceException)
            {
                //this race condition manifests because the state of the routing thread
                //gets changed concurrently.  We expect the thread to simply go away at shutdown
                //and here the manager has already gone away.  No need to do anything.
            }
            catch
            {
                
            }
        }

        /// <summary>
        /// Converts the instance obstacles, wire obstacles and connection endpoints to world
        /// coordinates, passing the same idCounts dictionary to all three calls. The data is stored
        /// before RouterBusy is reset and CalculateRoute is set, so the woken thread reads the new
        /// set. The conversions run even when there is no manager.
        /// </summary>
        protected void RbrNudgeTheRouterThread()
        {
            CyDictionary<uint, int> idCounts = new CyDictionary<uint, int>();
            IEnumerable<CyRectangularObstacle> instanceObstaclesWld =
                CyRbrSchematicParser.InstanceObstacleCoordinates( m_rbrInstObstacles, idCounts );

            IEnumerable<CyLineObstacle> wireObstaclesWld =
                CyRbrSchematicParser.WireObstacleCoordinates( m_rbrWireObstacles, idCounts );

            IEnumerable<KeyValuePair<CyVertex, CyVertex>> startEndsWld =
                CyRbrSchematicParser.DeriveStartEnd( m_rbrConnections, idCounts );

            if (m_rbrManager != null)
            {
                m_rbrManager.Data.SetMoveData(startEndsWld, wireObstaclesWld, instanceObstaclesWld);
                m_rbrLatestMoveDataConsumed = true;
                m_rbrManager.RouterBusy.Reset(); //remains Reset until the thread completes since the First dataset is consumed.
                m_rbrManager.CalculateRoute.Set();
            }
        }

        /// <summary>
        /// Undoes the effects of RbrEngage on the canvas, the wires and the timer, but keeps the
        /// manager and its thread. RbrRemoveManager ends those.
        /// </summary>
        private void RbrDisengage()
        {
            m_rbrEngaged = false;
            if (m_rbrIdleTimeout != null)
            {
                // Disposing the timer stops any further idle-time callbacks.
                m_rbrIdleTimeout.Dispose(); 
                m_rbrIdleTimeout = null;                        
            }
            RbrRemoveManhattanPreview();
            RbrRemoveRatsNest();
            foreach (CyWireShape wire in m_rbrWiresToDrop)
            {
                wire.RubberBanding = false;
            }
            m_rbrCannotDrop = false;
            RbrUpdateErrorCondition();

            //Evil hacks don't shut down the scheme manager until after the background routing is complete.  We 
            //would like to distribute our BlindDraw tickets to the db manager, but we do so prematurely. So, 
            //until we get a chance to re-think the schematic drawing scheme editor connectivity assessment process,
            //we hold up the scheme manager.
            if (m_rfrMgrSuspendDuringRbr != null)
            {
                m_rfrMgrSuspendDuringRbr.Dispose();
                m_rfrMgrSuspendDuringRbr = null;
            }
        }

        /// <summary>
        /// Works only when the editor supports rubber-banding. Any earlier suspension handle is
        /// disposed before a new one is taken, so at most one is held, and RbrDisengage releases
        /// it. A session is started only when no manager exists. If that start finds no
        /// connections, m_rbrEngaged stays false and no wires are flagged.
        /// </summary>
        private void RbrEngage()
        {
            if (RbrEditorSupportsRubberBanding)
            {
                //More evil hacks to avoid spectacular shutdown failures: hold up scheme manager until after routing thread ends.
                if (m_rfrMgrSuspendDuringRbr != null)
                {
                    m_rfrMgrSuspendDuringRbr.Dispose();
                }
                m_rfrMgrSuspendDuringRbr = CyApp.Current.RfrMgr.SuspendDistributeTkts("ValleRixEditor.RbrEngage");

                m_rbrEngaged = true;
                if (m_rbrManager == null)
                {
                    m_rbrEngaged = RbrStartNewRoutingSession(Canvas);
                }

                if (m_rbrEngaged)
                {
                    foreach (CyWireShape w in m_rbrWiresToDrop)
                    {
                        w.RubberBanding = true;
                    }
                    RbrDrawRatsNest(Canvas);
                }
            }
        }

        /// <summary>
        /// Stores each route. For non-final routes, it sets flags only while no newer data is
        /// waiting: the Manhattan mock-up flag on success, or the cannot-drop flag and error text
        /// on failure. Final routes only replace the stored route.
        /// </summary>
        void RbrRouterCompleted(NorleNo.Common.Base.RubberBandRouter.CyRbrRoute route)
        {
            m_rbrRoutingResults = route.Route;

            if (route.Final)
            {

            }
            else if (m_rbrLatestMoveDataConsumed) //there is no new data to worry about getting steamrolled by...
            {
                if (m_rbrManager.LatestRouteSucceeded)
                {
                    m_rbrMockUpManhattanRoute = true;
                }
                else
                {
                    m_rbrCannotDrop = true;
                    m_rbrErrorString = route.ErrorMessage;
                }
            }
        }

        /// <summary>
        /// Shows or clears the cannot-drop state through the cursor and the status bar.
        /// </summary>
        protected void RbrUpdateErrorCondition()
        {
            if (m_rbrCannotDrop)
            {
                // Without this guard, a second call would save Cursors.No as the cursor to restore
                // and would add another status message.
                if (Cursor.Current != Cursors.No)
                {
                    m_rbrSavedCursor = Cursor.Current;
                    ChangeCursor(Cursors.No);
                    CreateStatusMsg(m_rbrErrorString);
                }
            }
            else
            {
                // The saved cursor is restored only while the No cursor is showing, so a cursor
                // changed by something else is left alone.
                if (Cursor.Current == Cursors.No)
                {
                    ChangeCursor(m_rbrSavedCursor);
                }
                if (StatusBarMessage != null)
                {
                    StatusBarMessage.Dispose();
                    StatusBarMessage = null;
                }
            }
        }

        #endregion
    }
}
