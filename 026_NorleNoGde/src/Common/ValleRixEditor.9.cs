using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using NorleNo.Common.Base;
using NorleNo.Common.Db;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Framework;

namespace NorleNo.Gde.Common
{
    /// <summary>
    /// Common base for the three types of editors in the GDE
    /// </summary>
    public partial class ValleRixEditor<Tdoc, Tmodel> : ValleRixSheetEditor<Tdoc, Tmodel>, ICyPasteHelperController, ICyZoomTarget
        where Tdoc : ValleRixDocument<Tmodel> where Tmodel : CySsModel
    {
        public void ZoomToSelection()
        {
            RectangleF rect = CyShape.UnionMaxDisplayBounds(Canvas.SelectedShapes);
            // The union is in world coordinates, and ZoomTo expects client coordinates.
            RectangleF clRect = Canvas.WorldToClient(rect);

            Canvas.ZoomTo(clRect, m_zoomProxy.MinZoomPercent, m_zoomProxy.MaxZoomPercent);
            // The numeric scale is stored, not the page marker, so the sheet is no longer treated
            // as zoomed to page.
            Sheet.ZoomScale = Canvas.ZoomScale.ToString();
        }

        public void ZoomToPage()
        {
            Canvas.ZoomToFit(m_zoomProxy.MinZoomPercent, m_zoomProxy.MaxZoomPercent);
            // The page marker text is stored instead of a number, because the fitted scale changes
            // with the window size.
            Sheet.ZoomScale = CyZoomCommandProxy.ZoomToPageText;
        }

        public void ZoomInToPoint(PointF clientPoint)
        {
            float zoomScale = Canvas.ZoomScale;
            // The scale is clamped after the multiply. If the factor were 1.25, a scale of 1.0
            // becomes 1.25 unless that exceeds MaxZoomScale.
            zoomScale *= m_zoomProxy.ZoomInOutFactor;
            if (zoomScale < m_zoomProxy.MinZoomScale) zoomScale = m_zoomProxy.MinZoomScale;
            if (zoomScale > m_zoomProxy.MaxZoomScale) zoomScale = m_zoomProxy.MaxZoomScale;

            Canvas.ZoomScale = zoomScale;

            CyRectangleF clRect = new CyRectangleF(clientPoint, Canvas.ClientSize.Width, Canvas.ClientSize.Height);
            // Passing the new scale as both the minimum and maximum percent (scale 1.5 gives 150)
            // keeps ZoomTo from changing the scale just set, so it only moves the view to the
            // point.
            Canvas.ZoomTo(clRect.RectangleF, Canvas.ZoomScale*100, Canvas.ZoomScale*100);

            Sheet.ZoomScale = Canvas.ZoomScale.ToString();
            UpdateDisplayedZoom();
        }

        public void ZoomOutToPoint(PointF clientPoint)
        {
            float zoomScale = Canvas.ZoomScale;
            // Dividing by the same factor makes zoom out the inverse of zoom in, up to the clamps
            // below.
            zoomScale /= m_zoomProxy.ZoomInOutFactor;
            if (zoomScale < m_zoomProxy.MinZoomScale) zoomScale = m_zoomProxy.MinZoomScale;
            if (zoomScale > m_zoomProxy.MaxZoomScale) zoomScale = m_zoomProxy.MaxZoomScale;

            Canvas.ZoomScale = zoomScale;

            CyRectangleF clRect = new CyRectangleF(clientPoint, Canvas.ClientSize.Width, Canvas.ClientSize.Height);
            // The scale is passed as both the minimum and maximum percent, so ZoomTo only moves
            // the view and never undoes the clamp above.
            Canvas.ZoomTo(clRect.RectangleF, Canvas.ZoomScale * 100, Canvas.ZoomScale * 100);

            Sheet.ZoomScale = Canvas.ZoomScale.ToString();
            UpdateDisplayedZoom();
        }


        public bool IsZoomCommandValid(CyCommandID id)
        {
            // You can always zoom when this editor is active, whether it
            // has a selection or not.  However, zoom to selection
            // requires a selection.
            bool isActive = Parent.IsEditorDisplayed(this);

            // Command IDs are compared by reference, so only the framework's own
            // ViewZoomToSelection instance matches.
            if (isActive && ReferenceEquals(id, NorleNoFramework.ViewZoomToSelection))
                return (Canvas.SelectedShapesCount > 0);

            return isActive;
        }

        public override void PutAnnotationInEditMode(CyAnnotation annotation)
        {
            InteractionMode = CyInteractionMode.EditingTextShape;
            // The mode is set to text editing before the tool starts, so that
            // WantsToHandleCmdInsteadOfParent and UpdateFont see the editing state.
            CyAnnotationEditingTool.Instance.StartEdit(annotation, AttemptAndCommitTextEditForAnnTool);
        }

        #region CyICmdStateSupport Members



        /// <summary>
        /// Before we can actually process an Undo or Redo, we need to
        /// reset our interaction mode (since Undo would mess us up a lot otherwise).
        /// Furthermore, we don't want deselecting our shape to create a command.
        /// </summary>
        public override void PreUndoRedo()
        {
            // The interaction mode is reset before the selection event is suspended and before any
            // shape is touched by undo. PostUndoRedo must follow to resume the event.
            ResetInteractionModeToReady(true);
            // stop our selection changed event from firing here since
            // we're about to mess with shapes and that itself would add
            // to the undo stack
            Canvas.SuspendSelectedShapesChangedEvent();
        }

        /// <summary>
        /// After we've actually executed an Undo or Redo, we need to resume
        /// the selection changed event.
        /// It also resets our zoom scale.
        /// </summary>
        public override void PostUndoRedo()
        {
            // reactivate our selection changed event
            Canvas.ResumeSelectedShapesChangedEvent();
            // Undo can change the shapes, so a page zoom is refitted after the event resumes.
            UpdateZoom();
        }

        #endregion
        #region IValleRixEditor Members


        /// <summary>
        /// When the editor is displayed, zooms back to the page if it was zoomed
        /// to the page, and updates the displayed zoom.
        /// </summary>
        override public void UpdateZoom()
        {
            // Zoom is only refreshed while the editor is on screen. A hidden editor is refreshed
            // by Shown.
            if (Parent.IsEditorDisplayed(this))
            {
                // fix the zoom scale if we're "zoomed to page"
                if (ZoomedToPage)
                {
                    // Zoom back to page based on the new zoom factor
                    ZoomToPage();
                }
                UpdateDisplayedZoom();
            }
        }


        public override void InitializeSheetGraphics()
        {
            PerformUpdateFromPerferences();
        }
        /// <summary>
        /// Notification that this editor will become hidden, either
        /// because of user selection (that is, it's being hidden by the user rather
        /// than in response to the user clicking on a new tab), or because the
        /// document itself has been closed.
        /// </summary>
        public override void Hidden()
        {
            ResetInteractionModeToReady(false);
        }
        /// <summary>
        /// A notification that the editor's parent (either the window, if the editor
        /// is already visible on-screen, or the document's tab page) will become visible.
        /// </summary>
        override public void Shown()
        {
            // In case the Sheet was switched to while this Editor was inactive
            UpdateZoom();
            // Edit handles are re-added for whatever stayed selected while the editor was hidden.
            AddEditHandles(Canvas, Canvas.SelectedShapes);
        }
        /// <summary>
        /// Given the ability to paste into multiple kinds of editors (both
        /// schematic and project symbol, the main form needs to know the
        /// destination's rectangle when it evokes the Paste command.  However,
        /// it has no way of knowing what editor is currently active when it
        /// handles the paste command, which makes this hard to do.  So instead,
        /// on activation, the main form registers the editor, allowing it to still
        /// later call the Paste command and have it actually do something, with
        /// the rectangle of the active editor, without it needing to manage multiple
        /// editors or know at all what type of editor or even whether the active
        /// editor was an editor at all.  It's a bit backwards, but it works out
        /// great.
        /// </summary>
        public override Rectangle SelectionScreenBounds
        {
            get
            {
                Rectangle screenRect = Rectangle.Empty;
                RectangleF rect = CyShape.UnionMaxDisplayBounds(Canvas.SelectedShapes);
                // The client rectangle is expanded before it is mapped to screen coordinates for
                // the paste bounds.
                Rectangle clRect = CyGfxMethods.ExpandForRefresh(Canvas.WorldToClient(rect));
                screenRect = Canvas.RectangleToScreen(clRect);

                return screenRect;
            }
        }

        public override bool SelectionIsEmpty
        {
            get
            {
                return Canvas.SelectedShapesCount == 0;
            }
        }

        /// <summary>
        /// Do we have any special commands we want to handle here instead of letting the main
        /// window handle them?
        /// </summary>
        public override bool WantsToHandleCmdInsteadOfParent(CyCommandID id)
        {
            // Only Undo and Redo are taken over, and only during text editing. Every other command
            // goes to the parent.
            if (InteractionMode == CyInteractionMode.EditingTextShape)
            {
                // delegate editing to the annotation editor.
                // Don't reverse this or commands like Undo and Redo will NEVER be
                // delegated to ourselves (since they are handled by IValleRixEditCmd)
                if (ReferenceEquals(id, CyCommandIDs.EditUndo) ||
                    ReferenceEquals(id, CyCommandIDs.EditRedo))
                {
                    return true;
                }
            }
            return false;
        }

        public override bool IsCommandValid(ICyGdeShape shape)
        {
            CyCarton carton = shape.Shape.Tag as CyCarton;

            if (carton != null)
            {
                // The command applies only to a single selected carton shape that lies on this
                // editor's sheet while the editor is displayed.
                if (Parent.IsEditorDisplayed(this) &&
                    ReferenceEquals(Sheet, carton.Sheet) &&
                    shape.Shape.Selected &&
                    Canvas.SelectedShapesCount == 1)
                {
                    return true;
                }
            }

            // can't perform on this
            return false;
        }


        /// <summary>
        /// This shortcut method is used to quickly reset the selected shapes,
        /// without requiring the use of a full undo record to do so.
        /// </summary>
        override public void ClearSelection()
        {
            Canvas.ClearSelectedItems();
        }
        /// <summary>
        /// This method is called when the Navigator control wants to go to one
        /// or more items on our editor.  n.b.  shapes can be either cartons (from sheets)
        /// or project shapes.
        ///
        /// We need to handle the case where the carton isn't directly visible on the
        /// display (but is within our sheet coordinates).  We also need to clear
        /// our selection of other items which may be selected.
        /// </summary>
        override public void GoTo(List<CyShape> shapes)
        {
            // The old selection is cleared first, so only the navigated-to shapes remain selected.
            ClearSelection();

            // If we can't find the shape, it is no longer in this editor,
            // so don't go there.
            //
            // Locate each shape (these may still be nested).
            foreach(CyShape shape in shapes)
            {
                CyShape topLevel = shape;
                // Navigator shapes may be nested, so the walk climbs to the top-level shape, which
                // is what gets selected.
                while(topLevel.Parent != null)
                {
                    topLevel = topLevel.Parent;
                }
                // A shape with no canvas is no longer in this editor, so it is skipped.
                if (topLevel.Canvas != null)
                {
                    // Each shape is selected through the canvas of its top-level ancestor.
                    topLevel.Canvas.SetSelectedItems(CySelectionTypes.REPLACE, topLevel);
                }
            }

            // The current scale is the upper limit, so going to shapes never zooms in past the
            // present view. It only zooms out, down to MinZoomScale, when the shapes don't fit.
            Canvas.ZoomToShapes(Canvas.SelectedShapes, true, m_zoomProxy.MinZoomScale,
                                Canvas.ZoomScale);
            UpdateDisplayedZoom();
        }

        public override string HelpTopic
        {
            get
            {
                return m_helpTopic;
            }
        }

        public override List<string> GetSelectedShapeIds()
        {
            List<string> ids = new List<string>();
            foreach(CyShape sh in Canvas.SelectedShapes)
            {
                // Only shapes tagged with a carton give an ID. The carton's ShapeName is the key
                // that SetSelection looks up again.
                CyCarton carton = sh.Tag as CyCarton;
                if (carton != null)
                {
                    ids.Add(carton.ShapeName);
                }
            }
            return ids;
        }

        public override void SetSelection(IEnumerable<string> shapeIDs)
        {
            // Rendering stays suspended while names are resolved, so the selection is drawn once.
            Canvas.SuspendRendering();
            List<CyShape> shapes = new List<CyShape>();
            foreach(string sName in shapeIDs)
            {
                // We need to recurse for Sheets since carton nesting
                // can be more than 1 level deep.
                CySheet sh;
                CyShape selShape = Model.GetShape(sName, out sh);
                // Names that no longer resolve to a shape are skipped.
                if (selShape != null)
                {
                    shapes.Add(selShape);
                }
            }
            // ADD keeps the current selection, so callers that want only these shapes must clear
            // it first.
            Canvas.SetSelectedItems(CySelectionTypes.ADD, shapes);
            Canvas.ResumeRendering();
        }
        #endregion
        #region CyICmd Members



        /// <summary>
        /// Printing is supported only when there are visible shapes to print.
        /// </summary>
        protected override bool SupportsPrinting
        {
            get
            {
                bool enabled = false;

                // The loop stops at the first visible shape. Checking whether any exist doesn't
                // need the whole enumeration.
                foreach (CyShape sh in ShapesToPrint)
                {
                    enabled = true;
                    break;
                }
                return enabled;
            }
        }

        /// <summary>
        /// Have the parent document print the shapes of this sheet
        /// </summary>
        protected override void Print(PrintPageEventArgs e)
        {
            Parent.PrintShapes(e, Sheet.PageShape.EditBounds.Size,
                Sheet.PageShape.Location, ShapesToPrint);
        }

        /// <summary>
        /// Gets the cartons from the sheet.  This is important since shape nesting is
        /// of arbitrary depth.
        /// </summary>
        private IEnumerable<CyShape> ShapesToPrint
        {
            get
            {
                foreach (CyShape shape in GetCartonShapesGivenSheet(Sheet))
                {
                    // Hidden shapes are never printed.
                    if (shape.Visible)
                    {
                        yield return shape;
                    }
                }
            }
        }

        // this is factored this way so we don't have a redundant enumeration that doesn't properly
        // recursively descend the layers
        static IEnumerable<CyShape> GetCartonShapesGivenSheet(CySheet sheet)
        {
            // Cartons come from the whole model in its sorted order and are filtered by sheet
            // reference, which covers cartons nested at any depth.
            foreach (CyCarton carton in
                sheet.SheetMgr.Model.GetAllSortedCartons(true))
            {
                CyShape shape = carton.GdeShape.Shape;
                if (ReferenceEquals(carton.Sheet, sheet))
                {
                    yield return shape;
                }
            }
            yield break;
        }
        #endregion

        public Rectangle ClientRectangle
        {
            get
            {
                return Canvas.ClientRectangle;
            }
        }

        #region Font/Alignment changing stuff

        static class CyFontUpdater
        {
            internal static void UpdateColor(ValleRixEditor<Tdoc, Tmodel> editor, Color value)
            {
                UpdateFont(editor, PerformFontUpdate,
                           ann => CyAnnotationEditingTool.UpdateText(ann, editor.Canvas, ann.FontFamily, ann.EmSize, value,
                                                                     ann.FontStyle, ann.Alignment));
            }

            internal static void UpdateFamily(ValleRixEditor<Tdoc, Tmodel> editor, FontFamily value)
            {
                UpdateFont(editor, PerformFontUpdate,
                           ann =>
                           {
                               FontStyle style = ann.FontStyle;
                               // A family that lacks the current style falls back to its first
                               // available style, so switching family never produces a missing
                               // face.
                               if (!value.IsStyleAvailable(style))
                                   style = value.GetFirstAvailableStyle();
                               CyAnnotationEditingTool.UpdateText(ann, editor.Canvas,
                                                                  value, ann.EmSize, ann.Color,
                                                                  style, ann.Alignment);
                           });
            }

            internal static void UpdateSize(ValleRixEditor<Tdoc, Tmodel> editor, float value)
            {
                UpdateFont(editor, PerformFontUpdate,
                           ann => CyAnnotationEditingTool.UpdateText(ann, editor.Canvas, ann.FontFamily, value, ann.Color,
                                                                     ann.FontStyle, ann.Alignment));
            }

            internal static void UpdateAlignment(ValleRixEditor<Tdoc, Tmodel> editor, StringAlignment value)
            {
                // Alignment is gated by EditorControlsFontAlignment, not by the font-style flag
                // that the other updates use.
                UpdateFont(editor, PerformAlignmentUpdate,
                           ann => CyAnnotationEditingTool.UpdateText(ann, editor.Canvas, ann.FontFamily, ann.EmSize, ann.Color,
                                                                     ann.FontStyle, value));
            }

            internal static void UpdateStyle(ValleRixEditor<Tdoc, Tmodel> editor, FontStyle value, bool set)
            {
                UpdateFont(editor, PerformFontUpdate,
                           ann =>
                           {
                               FontStyle style = ann.FontStyle;
                               // The flag is added or removed without touching the other bits.
                               // Clearing Italic from Bold|Italic leaves Bold.
                               if (set)
                                   style |= value;
                               else
                                   style &= ~value;
                               // If the family has no face for the combined style, this annotation
                               // is left unchanged and nothing reports it.
                               if (ann.FontFamily.IsStyleAvailable(style))
                                   CyAnnotationEditingTool.UpdateText(ann,
                                                                      editor.Canvas,
                                                                      ann.FontFamily, ann.EmSize,
                                                                      ann.Color, style,
                                                                      ann.Alignment);
                           });
            }

            static bool PerformFontUpdate(CyAnnotation ann)
            {
                return ann.EditorControlsFontStyle;
            }

            static bool PerformAlignmentUpdate(CyAnnotation ann)
            {
                return ann.EditorControlsFontAlignment;
            }

            static void UpdateFont(ValleRixEditor<Tdoc, Tmodel> editor, Func<CyAnnotation, bool> performUpdate, Action<CyAnnotation> update)
            {
                // While text is being edited, only the annotation in the tool is changed. The
                // performUpdate filter is skipped and no undo record is pushed here.
                if (editor.InteractionMode == CyInteractionMode.EditingTextShape)
                {
                    // just set this attribute into the current annotation.
                    // This WILL modify the shape (which things force this instead of
                    // performing the code that otherwise loops through the shapes
                    // individually.
                    update.Invoke(CyAnnotationEditingTool.Instance.Annotation);
                    return;
                }

                Tdoc doc = editor.Parent;
                // The scope is disposed when the block exits, even if an update throws.
                ValleRixSessionScope scope = ValleRixSessionScope.Create(doc.UndoStack, editor.UndoHelper);
                using (scope)
                {
                    foreach (CyShape shape in editor.Canvas.SelectedShapes)
                    {
                        CyAnnotation ann = shape as CyAnnotation;
                        if (ann != null &&
                            performUpdate.Invoke(ann))
                        {
                            // set the font
                            // Save the undo information for the carton before applying the change made
                            CyCarton car = shape.Tag as CyCarton;
                            // Every annotation that passes the filter must carry a CyCarton tag;
                            // otherwise this line throws NullReferenceException.
                            ICyUndoObj obj = car.UndoObj;
                            Tdoc documentToUse = editor.Parent;
                            // The modify record is pushed before update runs, so the undo stack
                            // holds the carton's state from before the change. Swapping these two
                            // steps would record the new state.
                            documentToUse.UndoStack.PushModify(obj, editor.UndoHelper);

                            update.Invoke(ann);
                        }
                    }
                }
            }
        }
        #endregion

        #region Stuff relating to shape line/fill colors

        /// <summary>
        /// This should be the only place that can modify the line/fill styles
        /// </summary>
        static class CyLineFillUpdater
        {
            internal static void UpdateLineColor(ValleRixEditor<Tdoc, Tmodel> editor, Color color)
            {
                UpdateShape(editor, PerformLineUpdate, shape =>
                {
                    Pen newLine = null;
                    if (shape.StyleNormal.Outline == null)
                    {
                        // A shape without an outline gets a new pen at the editor's default
                        // LineWeight.
                        newLine = new Pen(color, editor.GdeSettings.LineWeight);
                    }
                    else
                    {
                        // The pen is cloned so that its width and dash settings carry over and the
                        // shape's current pen is not recolored in place before SetupShape runs.
                        newLine = (Pen)shape.StyleNormal.Outline.Clone();
                        newLine.Color = color;
                    }
                    // The fill is passed through unchanged, so only the line changes.
                    editor.SetupShape(shape, newLine, shape.StyleNormal.Fill, false);
                });
            }

            internal static void UpdateShapeToNoLine(ValleRixEditor<Tdoc, Tmodel> editor)
            {
                UpdateShape(editor, PerformLineUpdate,
                            shape => editor.SetupShape(shape, null, shape.StyleNormal.Fill, false));
            }

            internal static void UpdateFillColor(ValleRixEditor<Tdoc, Tmodel> editor, Color color)
            {
                UpdateShape(editor, PerformFillUpdate,
                            shape => editor.SetupShape(shape, shape.StyleNormal.Outline, new SolidBrush(color), false));
            }

            internal static void UpdateShapeToNoFill(ValleRixEditor<Tdoc, Tmodel> editor)
            {
                UpdateShape(editor, PerformFillUpdate,
                            shape => editor.SetupShape(shape, shape.StyleNormal.Outline, null, false));
            }

            static bool PerformLineUpdate(ICyGdeShape shape)
            {
                return shape.EditorControlsLineStyle;
            }

            static bool PerformFillUpdate(ICyGdeShape shape)
            {
                return shape.EditorControlsFillStyle;
            }

            static void UpdateShape(ValleRixEditor<Tdoc, Tmodel> editor, Func<ICyGdeShape, bool> performUpdate, Action<CyShape> update)
            {
                Tdoc doc = editor.Parent;
                ValleRixSessionScope scope = ValleRixSessionScope.Create(doc.UndoStack,  editor.UndoHelper);
                using (scope)
                {
                    // Rendering is suspended while the selection is restyled, so the canvas
                    // redraws once after the loop.
                    editor.Canvas.SuspendRendering();
                    foreach (CyShape shape in editor.Canvas.SelectedShapes)
                    {
                        ICyGdeShape gdeShape = shape as ICyGdeShape;
                        if (gdeShape != null &&
                            performUpdate.Invoke(gdeShape))
                        {
                            {
                                CyCarton car = shape.Tag as CyCarton;
                                // Every shape that passes the filter must carry a CyCarton tag, or
                                // this line throws. The record is pushed before update so that
                                // undo restores the old style.
                                ICyUndoObj obj = car.UndoObj;
                                Tdoc documentToUse = editor.Parent;
                                documentToUse.UndoStack.PushModify(obj, editor.UndoHelper);
                            }

                            update.Invoke(shape);
                        }
                    }
                    editor.Canvas.ResumeRendering();
                }
            }
        }
        #endregion

        private enum FlipType
        {
            HORIZONTAL,
            VERTICAL,
        }
    }
}
