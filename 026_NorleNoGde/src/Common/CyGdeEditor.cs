/*
 * Handles the editor's teardown, its reactions to settings changes and the routing of canvas
 * mouse, key and paint events into overridable handlers, plus the helpers for creating shapes,
 * committing annotation text edits, adding new shapes and committing or cancelling moves. A left
 * press records a drag rectangle, and later moves ask MovedEnough whether the pointer has left it
 * before starting a drag. Mouse down, up, move and drag events are passed on to the OnCanvas
 * handlers unless the editor is in Ready mode and the pointer is over a foreground shape or the
 * global edit handles are editing. CancelCurrentOperation picks its clean-up from the current
 * InteractionMode. Shape additions, text edits and moves record undo entries on the parent
 * document's undo stack inside sessions started and stopped through ValleRixSessionScope.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Linq;
using System.Collections.Generic;
using ActiproSoftware.UIStudio.Bar;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Framework;
using NorleNo.Common.Db.GarreTec.Properties;
using NorleNo.Gde.Common.Properties;

namespace NorleNo.Gde.Common
{
	public partial class ValleRixEditor<Tdoc, Tmodel> : ValleRixSheetEditor<Tdoc, Tmodel>, NorleNo.Common.Db.GarreTec.ICyPasteHelperController, ICyZoomTarget
        where Tdoc : ValleRixDocument<Tmodel>
        where Tmodel : CySsModel
	{
		#region Constructors

        #endregion Constructors

        #region Methods

        #region disposal

        /// <summary>
        /// Managed clean-up runs only when wasUser is true. The native icon handles are destroyed
        /// in both cases because they are not managed objects, and the base class is disposed last
        /// so the canvas and framework are still usable while handlers are detached.
        /// </summary>
        protected override void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                // A framework event keeps a reference to this editor as long as the handler stays
                // attached, so every subscription is removed here.
                Framework.Idle -= m_framework_Idle;

                ((GarreTecSettings)this.S3DbSettings).PropertyChanged -= Default_PropertyChanged;
                // The same PreferencesChanged handler is attached to two sources, the GDE settings
                // and the database settings, so it has to be detached from each.
                GdeSettings.PreferencesChangedEvent -= PreferencesChanged;
                ((CyApplicationSettingsBase)this.S3DbSettings).PreferencesChangedEvent -= PreferencesChanged;

                this.DisplayControl.Resize -= DisplayControl_Resize;

                // detach design palette events
                foreach (var link in m_designPaletteLinks)
                {
                    // Each link is unhooked before the list is cleared further down.
                    UnHookDesignPaletteEvents(link);
                }

                // One removal for each canvas handler this class attaches, including selection,
                // shape add and shape remove notifications.
                this.Canvas.MouseDown -= canvas_MouseDown;
                this.Canvas.MouseUp -= canvas_MouseUp;
                this.Canvas.MouseMove -= canvas_MouseMove;
                this.Canvas.Paint -= canvas_Paint;
                this.Canvas.MouseDoubleClick -= canvas_MouseDoubleClick;
                this.Canvas.PreviewKeyDown -= canvas_PreviewKeyDown;
                this.Canvas.KeyUp -= canvas_KeyUp;
                this.Canvas.SelectedShapesChanged -= canvas_SelectedShapesChanged;
                this.Canvas.ShapeInSelectionChanged -= canvas_ShapeInSelectionChanged;
                this.Canvas.ShapeRemoved -= canvas_ShapeRemoved;
                this.Canvas.ShapeAdded -= canvas_ShapeAdded;
                this.Canvas.KeyDown -= canvas_KeyDown;

                // We're being disposed; Make sure the tool is disposed of; otherwise the
                // tooltip form stays in view.
                this.Canvas.CalcToolTipOnTheFlyHandler = null;

                // Commands are attached to this editor, so, go ahead and unregister them
                this.Framework.UnregisterAllCommandHandlers(this);

                // The zoom proxy is disposed after the command handlers are unregistered.
                m_zoomProxy.Dispose();

                // Only shapes that implement ICyGdeShape get CleanupShape; other canvas shapes are
                // skipped.
                foreach (CyShape shape in Canvas.Shapes)
                {
                    ICyGdeShape sGDEShape = shape as ICyGdeShape;
                    if (sGDEShape != null)
                    {
                        CleanupShape(sGDEShape);
                    }
                }

                // A status bar message exists only while an operation shows one; it is set to null
                // after disposal so later checks see that no message is active.
                if (this.StatusBarMessage != null)
                {
                    this.StatusBarMessage.Dispose();
                    this.StatusBarMessage = null;
                }

                // The list is cleared and dropped only after the loop above has unhooked every
                // link.
                m_designPaletteLinks.Clear();
                m_designPaletteLinks = null;
                
                m_overConnectionPointCursor.Dispose();
                m_zoomInCursor.Dispose();
                m_zoomOutCursor.Dispose();

                m_rbrToolTip.Dispose();

                // The refresh manager is created only for part of the editor's work, so it may be
                // null and is checked before disposal.
                if (m_rfrMgrSuspendDuringRbr != null)
                {
                    m_rfrMgrSuspendDuringRbr.Dispose();
                    m_rfrMgrSuspendDuringRbr = null;
                }
            }
            // These are raw icon handles released through P/Invoke, outside the wasUser block, so
            // they are freed on the finalizer path too.
            CyPInvoke.DestroyIcon(m_xCursorPtr);
            CyPInvoke.DestroyIcon(m_zoomIncursorPtr);
            CyPInvoke.DestroyIcon(m_zoomOutcursorPtr);

            base.Dispose(wasUser);
        }

        /// <summary>
        /// Reacts to settings properties by name: either grid setting makes the sheet's page shape
        /// reread preferences, and an owner line color change repaints the canvas. Every other
        /// property is ignored.
        /// </summary>
        void Default_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {            
            switch (e.PropertyName)
            {
                case "ShowGrid":
                case "ShowGridAsLines":
                    ((CyShape)Sheet.PageShape).UpdateFromPreferences();
                    break;               
                case "OwnerLineColor":
                    {
                        Tdoc parent = Parent;
                        // Repainting is skipped when the parent document is not showing this
                        // editor.
                        if (parent.IsEditorDisplayed(this))
                        {
                            this.Canvas.Refresh();
                        }
                    }
                    break;
                default:
                    // Don't care
                    break;
            }
        }

        #endregion disposal

        #region Event Handlers

        // updates where the mouse position indicator in the status bar, heh heh.
        private void m_framework_Idle(object sender, EventArgs e)
        {
            // if the panelist isn't active, we just let the editor die until it gets drawn again
            Tdoc doc = this.Parent;
            // Runs only when this editor is displayed; otherwise the status bar coordinates are
            // left as they are.
            if (doc.IsEditorDisplayed(this))
            {
                // The screen mouse position is converted to canvas client coordinates, then to
                // world coordinates, and rounded to whole units.
                Point mouseLoc = Point.Round(this.Canvas.ClientToWorld(
                    this.Canvas.PointToClient(Control.MousePosition)));    // idle means mouse isn't moving
                // The visible client rectangle is converted to world coordinates, so the
                // coordinates show only while the pointer is over the visible part of the sheet,
                // and are cleared when it is outside.
                if (this.Canvas.ClientToWorld(this.Canvas.ClientRectangle).Contains(mouseLoc))
                {
                    Tdoc doc2 = this.Parent;
                    doc2.SetStatusBarCoordinates(mouseLoc);
                }
                else
                {
                    Tdoc doc2 = this.Parent;
                    doc2.ClearStatusBarCoordinates();
                }
            }
        }

        /// <summary>
        /// Decides whether a left-button drag has gone past the system drag threshold. It is always
        /// false unless the left button was pressed inside this editor. Once the threshold is
        /// passed the rectangle is emptied, so every later call during the same press returns true
        /// at once.
        /// </summary>
        private bool MovedEnough(Point currentLoction, Point delta)
        {
            if(m_leftButtonDownHappenedInEditor == false)
                return false;

            RectangleF outerRect = m_dragRect.RectangleF;

            // An empty rectangle with the left button down means the threshold was already crossed
            // earlier in this press.
            if(outerRect.IsEmpty == true && Control.MouseButtons == MouseButtons.Left)
            {
                // lets just say that the user moved enough when they hold the mouse down.
                // after all, this function is only called from the mouse move handler
                return true;
            }

            // The rectangle is shifted by delta first; the only caller here passes (0, 0), so it
            // stays where the press happened.
            m_dragRect.RectangleF = new RectangleF(m_dragRect.RectangleF.X + delta.X, m_dragRect.RectangleF.Y + delta.Y, m_dragRect.RectangleF.Width, m_dragRect.RectangleF.Height);
            if(m_dragRect.RectangleF.Contains(currentLoction))
            {
                // still in the OuterRect area, so the mouse hasn't moved enough to be considered a drag and drop yet.
                // don't start doing the drag and drop
                return false;
            }

            // outside the outer rect, that, along with the mouse being clicked, is the way
            // that we determine the user has moved the mouse enough to be considered a drag and drop
            m_dragRect = CyRectangleF.Empty;   // move out of the outer rectangle area so we don't start drawing the rectangle
            // The rectangle was emptied above, so the check at the top short-circuits for the rest
            // of this drag.
            return true;
        }

        private void SetupOutlineShape(CyShape shape)
        {
            // Outline shapes get a pen and no brush.
            SetupShape(shape, this.GdeSettings.CreateLinePen(), null, false);
        }

        private void SetupFilledShape(CyShape shape)
        {
            // Filled shapes get both a pen and a brush from the GDE settings.
            SetupShape(shape, this.GdeSettings.CreateLinePen(), this.GdeSettings.CreateFillBrush(), false);
        }

        internal void SetupShape(CyShape shape, Pen currentPen, Brush currentBrush, bool useNormalStyleForEditing)
        {
            // Passes this canvas's art supplies to the shared static setup.
            ValleRixSheetEditor.SetupShape(shape, currentPen, currentBrush, useNormalStyleForEditing, this.Canvas.ArtSupplies);
        }

        /// <summary>
        /// Clears any status bar message, then undoes whatever the current interaction mode has in
        /// progress. Modes without a case, and the modes listed at the end, leave the canvas
        /// untouched.
        /// </summary>
        protected virtual void CancelCurrentOperation()
        {
            // someone is calling us.  remove status bar message.
            if (this.StatusBarMessage != null)
            {
                this.StatusBarMessage.Dispose();
                this.StatusBarMessage = null;
            }

            switch (this.InteractionMode)
            {
                default:
                    // nothing to cancel
                    break;
                case CyInteractionMode.CreatingAnnotation:
                    CyAnnotationTool.Instance.CancelCreation(this.Sheet.Canvas);
                    break;
                case CyInteractionMode.CreatingRect:
                case CyInteractionMode.CreatingEllipse:
                case CyInteractionMode.CreatingArc:
                    CyShapeCreationTool.Instance.CancelCreation(this.Sheet.Canvas);
                    break;
                case CyInteractionMode.CreatingLine:
                    CyShapeCreationTool.Instance.CancelCreation(this.Sheet.Canvas);
                    break;
                // Moving turns off the RBR engine, stops margin scrolling and cancels the edit on
                // every selected shape still editing. Idle global handles get fresh edit handles
                // for the selection, while handles that are editing end their edit.
                case CyInteractionMode.Move:
                    {
                        // turn off the RBR engine -- ALL new commands should turn off RBR.
                        RbrRemoveManager();
                        RbrDisengage();

                        // No Scrolling While Panning
                        Sheet.Canvas.ScrollWhenMouseInCanvasMargin = false;

                        foreach (CyShape shape in this.Sheet.Canvas.SelectedShapes)
                        {
                            if (shape.Editing)
                            {
                                shape.EditCancel();
                            }
                        }

                        if (m_globalHandles != null && (m_globalHandles.IsEditing == false))
                        {
                            AddEditHandles(Canvas, Canvas.SelectedShapes);
                        }
                        else if (m_globalHandles != null && m_globalHandles.IsEditing)
                        {
                            m_globalHandles.EndEdit();
                        }
                    }
                    break;
                // Cancels the annotation edit and closes any undo session still open, then
                // refreshes the format toolbar from the selection.
                case CyInteractionMode.EditingTextShape:
                    {                        
                        CyAnnotationEditingTool.Instance.CancelEdit();

                        // We should really be checking to see if this is an annotation, or B&G, or other text shape,
                        // but I know for a fact that a editing dialog canceled means we are dealing with an annotation
                        // hence the Creating Annotation statement.
                        Tdoc editorParent = Parent;
                        if (editorParent.UndoStack.IsInSession)
                        {
                            Tdoc editorParent2 = Parent;
                            ValleRixSessionScope.StopSession(editorParent2.UndoStack, this.UndoHelper);
                        }

                        this.UpdateToolbarFormatSettingsBasedOnSelection();
                    }
                    break;
                case CyInteractionMode.Select:
                case CyInteractionMode.ZoomSelect:
                    {
                        // While panning, the selection rectangle is left alone; otherwise it is
                        // stopped at the current cursor point and dropped.
                        if (this.Canvas.IsPanning == false)
                        {
                            // only stop the selection rectangle if we're not panning
                            if (m_selectionRect != null)
                            {
                                Point clientPt = this.Canvas.PointToClient(Cursor.Position);
                                m_selectionRect.StopAtClientPt(clientPt);
                                m_selectionRect = null;
                                this.Sheet.Canvas.ScrollWhenMouseInCanvasMargin = false;
                            }
                        }
                    }
                    break;
                case CyInteractionMode.Ready:
                    if (m_globalHandles != null && m_globalHandles.IsEditing)
                    {
                        m_globalHandles.EndEdit();
                    }
                    break;
                // Pending paste shapes were put on the canvas in an edit, so each one still on the
                // canvas has its edit cancelled and is removed. Both pending lists are cleared and
                // the paste callback is told the paste was cancelled.
                case CyInteractionMode.PasteMove:
                    {
                        // No Scrolling When Panning While pasting
                        Sheet.Canvas.ScrollWhenMouseInCanvasMargin = false;
                        
                        foreach(CyShape shape in m_pendingPasteShapes)
                        {
                            // we begin pastes with a call to EditBegin. End it here.
                            if(shape.IsOnCanvas == true)
                            {
                                shape.EditCancel();

                                // don't need to deal with undo since we don't canonicalize 
                                // pending pastes until we commit them to the canvas.
                                this.Canvas.Remove(shape);
                            }
                        }

                        m_pendingPaste.Clear();
                        m_pendingPasteShapes.Clear();                        
                        
                        CallPasteCallback(true);
                    }
                    break;
                // These modes need nothing cancelled here.
                case CyInteractionMode.CreatingAttachedAnnotation:
                    break;
                case CyInteractionMode.DrawWire:
                    break;
                case CyInteractionMode.AddingTerminal:
                    break;
                case CyInteractionMode.AddingSheetConn:
                    break;
                case CyInteractionMode.InsertPicture:
                    break;
            }
        }

        /// <summary>
        /// The field is cleared before the callback runs, so each callback is invoked at most once,
        /// and a callback that starts a new paste can store a new one without it being wiped.
        /// </summary>
        private void CallPasteCallback(bool canceled)
        {
            if (m_pasteCallback != null)
            {                
                Action<bool> cb = m_pasteCallback;
                m_pasteCallback = null;
                cb(canceled);
            }
        }

        private void canvas_Paint(object sender, PaintEventArgs e)
        {
            // The scroll position is captured before the paint handler runs and stored only after
            // it returns.
            Point originalScrollLocation = Canvas.AutoScrollPosition;

            this.OnCanvasPaintHandler(Canvas, e);

            m_scrollLocation = originalScrollLocation;
        }

        private void canvas_MouseMove(object sender, MouseEventArgs e)
        {
            // Any move without the left button held resets drag tracking, so MovedEnough stays
            // false until the next left press.
            if ((e.Button & MouseButtons.Left) != MouseButtons.Left)
            {
                m_dragRect = CyRectangleF.Empty;
                m_leftButtonDownHappenedInEditor = false;
            }

            // The move is forwarded unless the editor is Ready and the global handles exist and
            // are editing.
            if (InteractionMode != CyInteractionMode.Ready
                || (m_globalHandles == null || m_globalHandles.IsEditing == false))
            {
				OnCanvasMouseMoveHandler(Canvas, e);
			}

			// Cursor feedback is given only in Ready mode with no handle editing. A direct hit on
			// a shape shows the hand cursor. Otherwise the point is snapped to the grid in world
			// space and tested again, so a grid-aligned target still shows the hand.
			CyShape mouseOverShape = this.Canvas.GetItemAt(e.Location);            
            if (!(mouseOverShape is CyEditHandleShape) && InteractionMode == CyInteractionMode.Ready)
            {
                if (m_globalHandles == null || m_globalHandles.IsEditing == false)
                {
                    if (mouseOverShape != null && !Canvas.IsPanning)
                    {
                        ChangeCursor(Cursors.Hand);
                    }
                    else
                    {
                        // it's great that an X:Y is over A SHAPE, but if it's over the address label for the routing connection point, 
                        // ignore that MOUSE HIT.
                        // We only get here when the client point was a mouse hit on a ROUTING CONNECTION POINT.

                        CyShape realMouseOverShape = this.Canvas.GetItemAtWorld(ValleRixSheetEditor.ForceAdjustForGrid(this.Canvas.ClientToWorld(e.Location)));
                        if (!(realMouseOverShape is CyEditHandleShape))
                        {
                            if (realMouseOverShape != null && !Canvas.IsPanning)
                            {
                                ChangeCursor(Cursors.Hand);
                            }
                            else if (!Canvas.IsPanning)
                            {
                                ChangeCursor(Cursors.Default);
                            }
                        }
                    }
                }
            }

            // Dragging starts only with the left button held and the pointer past the drag
            // threshold; delta (0, 0) leaves the drag rectangle in place.
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left && MovedEnough(e.Location, new Point(0, 0)))
            {
				if (InteractionMode != CyInteractionMode.Ready
					|| (m_globalHandles == null || m_globalHandles.IsEditing == false))
				{
					this.OnCanvasMouseDraggingHandler(Canvas, e);
				}
                // The world location is updated on every qualifying drag move, even when the drag
                // handler is skipped.
                m_mouseWorldLocation = this.Canvas.ClientToWorld(e.Location);
			}
		}

        private void canvas_MouseUp(object sender, MouseEventArgs e)
        {
            // A release of any other button resets drag tracking; a left release does not reset it
            // here.
            if (e.Button != MouseButtons.Left)
            {
                m_dragRect = CyRectangleF.Empty;
                m_leftButtonDownHappenedInEditor = false;
            }            

            CyShape mouseOverShape = this.Canvas.GetItemAt(e.Location);
            // In Ready mode a release over a shape on the foreground layer is not forwarded; every
            // other release is.
            if (this.InteractionMode != CyInteractionMode.Ready || (mouseOverShape == null || mouseOverShape.Layer != this.Canvas.ForegroundLayer))
            {
                this.OnCanvasMouseUpHandler(Canvas, e);
            }    
			
            // Command availability is recomputed after every release, since the selection or mode
            // may have changed.
            this.Framework.UpdateCommandValidity();
        }

        private void canvas_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // The drag rectangle is built from the press point and the system drag size and is
                // what MovedEnough tests later moves against.
                m_dragRect = new CyRectangleF(e.Location, SystemInformation.DragSize.Width, SystemInformation.DragSize.Height);
                m_leftButtonDownHappenedInEditor = true;
                m_mouseDownLoc = e.Location;
                
            }

            // A right press cancels the current operation, but only when global edit handles
            // exist.
            if (e.Button == MouseButtons.Right)
            {
                if (m_globalHandles != null)
                {
                    CancelCurrentOperation();
                }
            }

			CyShape mouseOverShape = this.Canvas.GetItemAt(e.Location);
            // Uses the same filter as the mouse up handler, so presses and releases over
            // foreground shapes in Ready mode are both held back.
            if (this.InteractionMode != CyInteractionMode.Ready || (mouseOverShape == null || mouseOverShape.Layer != this.Canvas.ForegroundLayer))
            {
                this.OnCanvasMouseDownHandler(Canvas, e);
            }
        }

        // this is what starts of the editing of graphic connection point names
        private void canvas_MouseDoubleClick(object sender, MouseEventArgs e)
        {
			OnCanvasMouseDoubleClickHandler(Canvas, e);
        }

        /// <summary>
        /// New rectangles start 1 by 1 at the press point; dragging gives them their real size.
        /// </summary>
        private CyGdeRectangleShape GetCreationRectangleShape(PointF location)
        {
            CyGdeRectangleShape shape = new CyGdeRectangleShape(location.X, location.Y, 1, 1);
            SetupFilledShape(shape);
            return shape;
        }

        private CyGdePolylineShape GetCreationLineShape(PointF location)
        {
            // The second point is offset by CreationEpsilon on both axes so the new line's two
            // points are never identical.
            CyGdePolylineShape polyline = new CyGdePolylineShape(new PointF[] { location, new PointF(location.X + CreationEpsilon, location.Y + CreationEpsilon) });
            SetupOutlineShape(polyline);
            return polyline;
        }

        private CyGdeEllipseShape GetCreationEllipseShape(PointF location)
        {
            CyGdeEllipseShape shape = new CyGdeEllipseShape(new RectangleF(location.X, location.Y, 1, 1));
            SetupFilledShape(shape);
            return shape;
        }

        private CyGdeArcShape GetCreationArcShape(PointF location)
        {
            // The arc starts with width and height 1 and angles 270 and 90, with its point one
            // unit below the press location.
            CyGdeArcShape shape = new CyGdeArcShape(new PointF(location.X, location.Y + 1), 1, 1, 270, 90);
            SetupOutlineShape(shape);
            return shape;
        }

        /// <summary>
        /// Passes an empty rectangle, so the static helper creates the text from the point.
        /// </summary>
        private ICyGdeShape GetCreationPointTextShape(CyInteractionMode mode, PointF location)
        {
            return ValleRixEditor<Tdoc, Tmodel>.GetCreationTextShape(mode, location, RectangleF.Empty, this.Canvas);
        }

        /// <summary>
        /// Passes PointF.Empty as the location, so the static helper falls through to the bounds. A
        /// point text pressed exactly at (0, 0) also equals PointF.Empty and takes the bounds
        /// branch.
        /// </summary>
        private ICyGdeShape GetCreationBoxTextShape(CyInteractionMode mode, RectangleF bounds)
        {
            return ValleRixEditor<Tdoc, Tmodel>.GetCreationTextShape(mode, PointF.Empty, bounds, this.Canvas);
        }

        /// <summary>
        /// Font and alignment come from the application settings. Only the two annotation creation
        /// modes produce a shape; for any other mode the result is null. The shape gets no pen and
        /// a brush in the configured font color.
        /// </summary>
        private static ICyGdeShape GetCreationTextShape(CyInteractionMode mode, PointF location, RectangleF bounds, NorleNoCanvas canvas)
        {
            Font initialFont = CyApp.AquireSettings<ValleRixSettings>().Font;
            StringFormat stringFormat = new StringFormat { Alignment = CyApp.AquireSettings<ValleRixSettings>().FontAlignment };

            CyAnnotation newAnnotation = null;
            switch (mode)
            {
                case CyInteractionMode.CreatingAnnotation:
                    if (!location.IsEmpty)
                    {
                        newAnnotation = new CyAnnotation("Enter Text", location, initialFont, stringFormat);
                    }
                    else
                    {
                        newAnnotation = new CyAnnotation("Enter Text", bounds, initialFont, stringFormat);
                    }
                    break;

                case CyInteractionMode.CreatingAttachedAnnotation:
                    if(!location.IsEmpty)
                    {
                        newAnnotation = new CyAttachedAnnotation("Enter Text", location, initialFont, stringFormat);
                    }
                    else
                    {
                        newAnnotation = new CyAttachedAnnotation("Enter Text", bounds, initialFont, stringFormat);
                    }
                    break;
            }

            if(newAnnotation != null)
            {
                ValleRixSheetEditor.SetupShape(newAnnotation, null, new SolidBrush(CyApp.AquireSettings<ValleRixSettings>().FontColor), true, canvas.ArtSupplies);
            }

            return newAnnotation;
        }

        #region AnnotationOps
        /// <summary>
        /// When the text changed, a copy of the annotation's undo object is taken before the text
        /// is changed and pushed as a Modify, opening a session if none is open. Otherwise the edit
        /// is cancelled. In both cases the mode returns to Ready and any open session is closed.
        /// </summary>
        private void AttemptAndCommitTextEditForAnnTool()
        {
            if (CyAnnotationEditingTool.Instance.HasBeenEdited())
            {
                CyAnnotation ann = CyAnnotationEditingTool.Instance.Annotation;
                
                // Undo
                ICyUndoObj oldCarton = ((CyCarton)ann.Tag).UndoObj;
                ICyUndoObj newCarton = oldCarton.CopyForUndo(); 

                Tdoc editorParent = Parent;
                if (!editorParent.UndoStack.IsInSession)
                {
                    Tdoc editorParent2 = Parent;
                    ValleRixSessionScope.StartSession(editorParent2.UndoStack, this.UndoHelper);
                }

                Tdoc editorParent3 = Parent;
                editorParent3.UndoStack.Push(CyUndoAction.Modify, newCarton, this.UndoHelper);

                string newName = CyAnnotationEditingTool.Instance.NewAnnotationText;

                // The display text is set while rendering is suspended; the commit then happens
                // after rendering resumes.
                Canvas.SuspendRendering();
                ann.JamDisplayText(newName);
                Canvas.ResumeRendering();
                ann.CommitTextEdit(newName);
                
            }
            else
            {
                CyAnnotationEditingTool.Instance.CancelEdit();
            }

            ResetInteractionModeToReady(true);

            Tdoc editorParent4 = Parent;
            if (editorParent4.UndoStack.IsInSession)
            {
                Tdoc editorParent5 = Parent;
                ValleRixSessionScope.StopSession(editorParent5.UndoStack, this.UndoHelper);
            }      
        }

        /// <summary>
        /// When the edited text is empty, the annotation is deleted instead of committed. If
        /// EndEdit reports failure, nothing is pushed and the mode is not reset here, though an
        /// open session is still closed at the end.
        /// </summary>
        protected void AttemptCommitTextEdit()
        {
            if (CyAnnotationEditingTool.Instance.HasBeenEdited())
            {                
                // if there is no text, delete the shape.
                string textContents;
                CyAnnotation annotation = CyAnnotationEditingTool.Instance.Annotation;
                annotation.TextShape.GetTextEditControlText(out textContents);

                if (!string.IsNullOrEmpty(textContents))
                {
                    // Undo
                    ICyUndoObj oldCarton = ((CyCarton)(annotation).Tag).UndoObj;
                    ICyUndoObj newCarton = oldCarton.CopyForUndo(); 

                    Color newColor;
                    if (CyAnnotationEditingTool.Instance.EndEdit(out newColor))
                    {
                        // An empty color from EndEdit means the annotation keeps its current
                        // color.
                        if (newColor == Color.Empty)
                        {
                            newColor = annotation.Color;
                        }

                        Tdoc editorParent = Parent;
                        if (!editorParent.UndoStack.IsInSession)
                        {
                            Tdoc editorParent2 = Parent;
                            ValleRixSessionScope.StartSession(editorParent2.UndoStack, this.UndoHelper);
                        }

                        Tdoc editorParent3 = Parent;
                        editorParent3.UndoStack.Push(CyUndoAction.Modify, newCarton, this.UndoHelper);

                        Canvas.SuspendRendering();

                        Tmodel mod3 = this.Model;
                        // The model evaluates the annotation before its brush is rebuilt with the
                        // chosen color.
                        mod3.Evaluate(annotation);

                        SetupShape(annotation, null, new SolidBrush(newColor), true);
                        // Resume and possibly suspend on reset.
                        Canvas.ResumeRendering();

                        ResetInteractionModeToReady(true);
                    }
                }
                else
                {
                    CyAnnotation annotationToBeDeleted = CyAnnotationEditingTool.Instance.Annotation;

                    // The mode is reset first, then the annotation's text shape is selected so
                    // DeleteSelectedShapes removes it.
                    ResetInteractionModeToReady(true);

                    this.Canvas.SetSelectedItems(CySelectionTypes.Layer, annotationToBeDeleted.TextShape);
                    
                    DeleteSelectedShapes();
                }
            }
            else
            {
                CyAnnotationEditingTool.Instance.CancelEdit();
                ResetInteractionModeToReady(true);
            }

            // Every path ends here, so a session opened above or by an earlier step is closed.
            Tdoc editorParent4 = Parent;
            if (editorParent4.UndoStack.IsInSession)
            {
                Tdoc editorParent5 = Parent;
                ValleRixSessionScope.StopSession(editorParent5.UndoStack, this.UndoHelper);
            }            
        } 
        #endregion AnnotationOps

        // This routine adds a shape, and flushes the undo stack.
        // USE THIS METHOD WITH WHOLE SHAPE UNDO -- It destroys the undo session information to begin a new session.
        // DO NOT CALL THIS METHOD WITH A COMMIT CHANGE to shape UNDO, Use the method below.

        private void AddShapeStopSession(ICyGdeShape shape)
        {
            this._AddNewShapeHelper(shape, true);
        }

        private void AddShapeKeepSession(ICyGdeShape shape)
        {
            this._AddNewShapeHelper(shape, false);
        }

        /// <summary>
        /// Clears the selection and inserts the shape only if either edit dimension exceeds the
        /// system drag size. Absolute values are used because a shape dragged up or left can have
        /// negative width or height. With a 4 by 4 drag size, a 3 by 10 shape is added (10 &gt; 4),
        /// while a 3 by 3 shape is dropped without being inserted.
        /// </summary>
        private void _AddNewShapeHelper(ICyGdeShape shape, bool stopSessionWhenDone)
        {
            this.Canvas.ClearSelectedItems();

            // If the shape is more than MINIMUM in any one direction, AND the user letting up the mouse
            // causes the creation of the shape, then we generate new shape, generate a new name for it,
            // deserialize it, and add it BY ITSELF (clearing the selection first) as an undo, allowing
            // the user to undo the operation easily.
            // This means  this shape addition IS ITS OWN SESSION.
            CyCrate crate;

            RectangleF shapeBounds = shape.Shape.EditBounds;
            float xSize = Math.Abs(shapeBounds.Width);
            float ySize = Math.Abs(shapeBounds.Height);

            if (xSize > SystemInformation.DragSize.Width || ySize > SystemInformation.DragSize.Height)
            {
                Tmodel mod4 = this.Model;
                crate = mod4.InsertShape(shape);

                Tdoc editorParent = Parent;
                // A session is started for each insertion; stopSessionWhenDone decides whether it
                // is closed here or left open for the caller.
                ValleRixSessionScope.StartSession(editorParent.UndoStack, this.UndoHelper);

                Tdoc editorParent2 = Parent;
                // The model's modified flag is recorded with the Add entry.
                editorParent2.UndoStack.Push(CyUndoAction.Add, crate, this.Model.IsModified, this.UndoHelper);

                if (stopSessionWhenDone)
                {
                    Tdoc editorParent3 = Parent;
                    ValleRixSessionScope.StopSession(editorParent3.UndoStack, this.UndoHelper);
                }
            }
        }

        /// <summary>
        /// Requires at least one selected shape, since only the first one is examined. If it is
        /// editing, the move delta is the preview position minus the edit position, for example 25
        /// − 10 = 15 on X, and the move is committed; otherwise the current operation is cancelled.
        /// </summary>
        private void CancelOrCommitMoveOnSelectedShapes(NorleNoCanvas canvas)
        {
            CyShape inProgress = canvas.SelectedShapes[0];
            if (inProgress.Editing)
            {
                RectangleF newBounds = inProgress.PreviewEditRectangle(inProgress.EditBounds);
                // cheating:  don't know how to ask for move delta.
                m_moveTotalDelta.X = newBounds.X - inProgress.EditBounds.X;
                m_moveTotalDelta.Y = newBounds.Y - inProgress.EditBounds.Y;

                CommitMoveOnSelectedShapes(canvas);
            }
            else
            {
                CancelCurrentOperation();
            }
        }

        /// <summary>
        /// Commits an in-progress move of the selection inside one undo session. Nothing is
        /// committed unless the first selected shape is editing. Each shape's undo object is pushed
        /// as a Modify before its edit is committed, and OnShapeMoved receives the location from
        /// before and after the commit.
        /// </summary>
        private void CommitMoveOnSelectedShapes(NorleNoCanvas canvas)
        {
            // for telling what shapes were moved ahead of time 
            OnBeforeShapesMoved();

            // We're about to actually move the shape; so we'll install it into the undo 
			// first, and then let the actual move happen.
            CyLogMgr lm = CyApp.GetCurrentApp().LogMgr;
            // The log marks the start, session and commit stages, and the finish, which is logged
            // even when nothing was committed.
            lm.Starting(CyLogAction.ShapeCommitMove);

            CyShape[] shapes = canvas.SelectedShapes;
            if (canvas.SelectedShapesCount > 0 && shapes[0].Editing)
            {
                bool allOk = true;

                using (ValleRixSessionScope session = ValleRixSessionScope.Create(Parent.UndoStack, this.UndoHelper))
                {
                    lm.Latching(CyLogAction.ShapeCommitMove, "StartSession");
                    canvas.SuspendRendering();

                    foreach (CyShape mover in shapes)
                    {
                        CyCarton carton = mover.Tag as CyCarton;
                        
                        ICyUndoObj newCartonForMover = carton.UndoObj;
						Parent.UndoStack.PushModify(newCartonForMover, UndoHelper);

						PointF oldLocation = mover.Location;
                        mover.EditCommit();
						OnShapeMoved(mover, oldLocation, mover.Location);
                        canvas.Invalidate();
                    }

                    canvas.ResumeRendering();

                    // RBR post-processing runs only when the engine is engaged, and its result
                    // decides whether the move stands.
                    if (m_rbrEngaged)
                    {
                        allOk = RbrDragAndDropDone(canvas);
                    }

                    // no reroute act for any shape move.
                    RbrRemoveManager();

                    lm.Latching(CyLogAction.ShapeCommitMove, "CommitAllShapes");
                }   // Session SCOPE.  

                if (!allOk)
                {
                    // The session scope has ended by now, so a failed RBR step undoes the whole
                    // move at once.
                    Parent.UndoStack.Undo();
                }

                {
                    // Only schematic models bring their connections up to date after a move, with
                    // rendering suspended while they do.
                    CySchematic sch = this.Model as CySchematic;
                    if (sch != null)
                    {
                        canvas.SuspendRendering();
                        sch.MakeConnUpToDate();
                        canvas.ResumeRendering();
                    }
                    lm.Latching(CyLogAction.ShapeCommitMove, "StopSession");                    
                }
            }

            lm.Finished(CyLogAction.ShapeCommitMove);
        }

        /// <summary>
        /// Empty hook that subclasses override to act before the selected shapes are committed.
        /// </summary>
        protected virtual void OnBeforeShapesMoved()
        {
            
        }

		/// <summary>
		/// Empty hook called once for each moved shape after its edit is committed.
		/// </summary>
		protected virtual void OnShapeMoved(CyShape shape, PointF originalLoc, PointF newLoc)
		{
			// This is the hint from the canvas that the shape has been moved.
		}

        #endregion Event Handlers

        #endregion Methods
    }
}
