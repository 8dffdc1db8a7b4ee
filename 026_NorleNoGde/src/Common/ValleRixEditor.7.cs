/*
 * Handles paste placement and the editor's toolbar and format commands. A paste turns clipboard
 * items into temporary shapes that are moved so their centroid sits at the mouse position. The
 * font, line and fill buttons either update the selected shapes through updater helpers or, when
 * no suitable shape is selected, store the value in GdeSettings for the next drawn shape. The
 * format and property dialogs gather edits and push modify records onto the parent's undo stack
 * before changing shapes. Cut, copy, delete, paste, undo and redo go to the annotation text tool
 * while a text shape is being edited.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using NorleNo.Common.Base;
using NorleNo.Framework;
using NorleNo.Common.Base.Dialogs;
using NorleNo.Common.GdeGfxlib;

using NorleNo.Gde.Common.Properties;
using NorleNo.Common.Db.GarreTec;

using System.Drawing;

namespace NorleNo.Gde.Common
{
    public partial class ValleRixEditor<Tdoc, Tmodel> : ValleRixSheetEditor<Tdoc, Tmodel>, ICyPasteHelperController, ICyZoomTarget
        where Tdoc : ValleRixDocument<Tmodel>
        where Tmodel : CySsModel
    {
        public override void BeginPasteOperation(IEnumerable<ICyPastable> pasteItems)
        {
            // Forwards with a null callback, so a paste started through the base override reports
            // to no callback.
            BeginPasteOperation(pasteItems, null);
        }

        public void BeginPasteOperation(IEnumerable<ICyPastable> pasteItems, Action<bool> callback)
        {
            // The callback is only stored here; this method never invokes it.
            m_pasteCallback = callback;

            // grab the shapes and put them into a move state...
            InteractionMode = CyInteractionMode.PasteMove;
            // Rendering stays suspended while the shapes are added and moved, so they appear in
            // one redraw; ResumeRendering at the end closes this pair.
            Canvas.SuspendRendering();
            Canvas.ClearSelectedItems();
            foreach (ICyPastable pasteItem in pasteItems)
            {
                // A temporary shape is built against the current Model for display; the pastable
                // item itself is kept in m_pendingPaste.
                CyShape tempShape = pasteItem.GetTemporaryShape(Model);
                tempShape.EditStart(true); // new for paste
                Canvas.Add(2, tempShape);

                // save off shapes for later...
                m_pendingPaste.Add(pasteItem);
                // Both lists are added to in the same step, so they stay parallel: the item and
                // its temporary shape share an index.
                m_pendingPasteShapes.Add(tempShape);
            }

            // get the centroid...
            m_pasteCentroid = CyGfxMethods.GetCentroid(m_pendingPasteShapes);

            // The screen mouse position is converted first to canvas client coordinates and then
            // to world coordinates, so it can be compared with the shape centroid.
            PointF mousePosition = Canvas.ClientToWorld(Canvas.PointToClient(Control.MousePosition));
            // Example: mouse at world (120, 80) and centroid at (100, 50) gives a delta of (20,
            // 30), which AdjustForGrid may then snap to the grid.
            PointF originalDelta = new PointF( mousePosition.X - m_pasteCentroid.X,  mousePosition.Y - m_pasteCentroid.Y);
            PointF delta = AdjustForGrid(originalDelta);

            // Every shape moves by the same delta, so the shapes keep their layout relative to
            // each other.
            foreach (CyShape pendingPasteShape in m_pendingPasteShapes)
            {
                pendingPasteShape.EditMoveTo(delta.X, delta.Y);
            }

            Canvas.ResumeRendering();
        }

        #region GDE Toolbar Handlers

        void FontEmSizeClicked(object sender, CyCommandClickedEventArgs e)
        {
            // The size is read as text from the font-size combo box command.
            CyComboBoxCommand cb = (CyComboBoxCommand)Framework.GetCommand(ValleRixPlugin.FontSizeId);
            float candidate;
            // Accepts 1 to 300 inclusive: "300" passes, while "0.5", "301" and text that fails to
            // parse are rejected.
            if (!CyBasic.TryParseResonableFloat(cb.ControlValue, out candidate) || candidate < 1 || candidate > 300)
            {
                // After the message, the combo box is reset to the size of the first selected text
                // shape, or to the default font size when none is selected.
                gde.InvalidFontSize(CyApp.GetCurrentApp().MessageManager, 1, 300);
                ICyGdeTextShape item = GetFirstSelectedTextShape();
                cb.ControlValue = (item == null ? GdeSettings.Font.Size : item.FontSettings.Size).ToString();
                return;
            }

            // With no text shape selected, the size becomes the default for new text; the existing
            // family and style are kept.
            if (GetFirstSelectedTextShape() == null)
            {
                GdeSettings.Font = new Font(GdeSettings.Font.FontFamily, candidate, GdeSettings.Font.Style);
                return;
            }
            
            CyFontUpdater.UpdateSize(this, candidate);
        }

        /// <summary>
        /// The three alignment handlers share one pattern: without a selected shape that takes
        /// alignment, only the default in GdeSettings changes. Near is the left edge in
        /// left-to-right text.
        /// </summary>
        void FontLeftClicked(object sender, CyCommandClickedEventArgs e)
        {
            if (GetFirstSelectedTextAlignmentShape() == null)
            {
                GdeSettings.FontAlignment = StringAlignment.Near;
                return;
            }
            CyFontUpdater.UpdateAlignment(this, StringAlignment.Near);
        }

        void FontCenterClicked(object sender, CyCommandClickedEventArgs e)
        {
            if (GetFirstSelectedTextAlignmentShape() == null)
            {
                GdeSettings.FontAlignment = StringAlignment.Center;
                return;
            }
            CyFontUpdater.UpdateAlignment(this, StringAlignment.Center);
        }

        void FontRightClicked(object sender, CyCommandClickedEventArgs e)
        {
            if (GetFirstSelectedTextAlignmentShape() == null)
            {
                GdeSettings.FontAlignment = StringAlignment.Far;
                return;
            }
            CyFontUpdater.UpdateAlignment(this, StringAlignment.Far);
        }

        /// <summary>
        /// Returns the first selected shape whose line style the editor controls, or null; the line
        /// handlers use it only to test whether any such shape is selected. Every selected shape
        /// must implement ICyGdeShape for the Cast to succeed.
        /// </summary>
        ICyGdeShape GetFirstSelectedLineShape()
        {
            foreach (ICyGdeShape item in Canvas.SelectedShapes.Cast<ICyGdeShape>())
            {
                if (item.EditorControlsLineStyle)
                {
                    return item;
                }
            }
            return null;
        }

        void LineOpenCustomColorsClicked(object sender, CyCommandClickedEventArgs e)
        {
            // The custom color dialog opens with the current default line color.
            var colorDialog = Framework.PromptForCustomColor(null, GdeSettings.LineColor);
            // On cancel neither the toolbar nor any shape changes.
            if (colorDialog.IsOk)
            {
                ((CyButtonCommand)Framework.GetCommand(ValleRixPlugin.NoLineId)).Checked = false;
                ((CyColorSplitButtonCommand)Framework.GetCommand(ValleRixPlugin.LineColorId)).SelectedColor = colorDialog.Value;

                // see if we can update the selected shape, if not cache value for next drawn shape
                if (GetFirstSelectedLineShape() == null)
                {
                    // Picking a color also turns the stored no-line flag off, matching the NoLine
                    // button unchecked above.
                    GdeSettings.NoLine = false;
                    GdeSettings.LineColor = colorDialog.Value;
                    return;
                }

                CyLineFillUpdater.UpdateLineColor(this, colorDialog.Value);
            }
        }

        void LineColorClicked(object sender, CyCommandClickedEventArgs e)
        {
            // Uses the color already shown on the split button instead of prompting.
            Color currentColor = ((CyColorSplitButtonCommand)Framework.GetCommand(ValleRixPlugin.LineColorId)).SelectedColor;
            ((CyButtonCommand)Framework.GetCommand(ValleRixPlugin.NoLineId)).Checked = false;

            // see if we can update the selected shape, if not cache value for next drawn shape
            if (GetFirstSelectedLineShape() == null)
            {
                GdeSettings.NoLine = false;
                GdeSettings.LineColor = currentColor;
                return;
            }

            CyLineFillUpdater.UpdateLineColor(this, currentColor);
        }

        void NoLineClicked(object sender, CyCommandClickedEventArgs e)
        {
            // The NoLine button's current checked state decides whether lines are removed or
            // restored.
            bool newVal = ((CyButtonCommand)Framework.GetCommand(ValleRixPlugin.NoLineId)).Checked;

            // see if we can update the selected shape, if not cache value for next drawn shape
            if (GetFirstSelectedLineShape() == null)
            {
                GdeSettings.NoLine = newVal;
                return;
            }

            // Turning lines back on applies the stored default LineColor, not each shape's earlier
            // color.
            if (newVal)
            {
                CyLineFillUpdater.UpdateShapeToNoLine(this);
            }
            else
            {
                CyLineFillUpdater.UpdateLineColor(this, GdeSettings.LineColor);
            }
        }

        /// <summary>
        /// Same as the line helper, but tests whether the editor controls the shape's fill style.
        /// </summary>
        ICyGdeShape GetFirstSelectedFillShape()
        {
            foreach (ICyGdeShape item in Canvas.SelectedShapes.Cast<ICyGdeShape>())
            {
                if (item.EditorControlsFillStyle)
                {
                    return item;
                }
            }
            return null;
        }

        void FillOpenCustomColorsClicked(object sender, CyCommandClickedEventArgs e)
        {
            // Mirrors the custom line color handler for fill: it seeds the dialog with the default
            // FillColor and clears the no-fill state on OK.
            var colorChosen = Framework.PromptForCustomColor(null, GdeSettings.FillColor);
            if (colorChosen.IsOk)
            {
                ((CyButtonCommand)Framework.GetCommand(ValleRixPlugin.NoFillId)).Checked = false;
                ((CyColorSplitButtonCommand)Framework.GetCommand(ValleRixPlugin.FillColorId)).SelectedColor = colorChosen.Value;

                // see if we can update the selected shape, if not cache value for next drawn shape
                if (GetFirstSelectedFillShape() == null)
                {
                    GdeSettings.NoFill = false;
                    GdeSettings.FillColor = colorChosen.Value;
                    return;
                }

                CyLineFillUpdater.UpdateFillColor(this, colorChosen.Value);
            }
        }

        void FillColorClicked(object sender, CyCommandClickedEventArgs e)
        {
            Color currentColor = ((CyColorSplitButtonCommand)Framework.GetCommand(ValleRixPlugin.FillColorId)).SelectedColor;
            ((CyButtonCommand)Framework.GetCommand(ValleRixPlugin.NoFillId)).Checked = false;

            // see if we can update the selected shape, if not cache value for next drawn shape
            if (GetFirstSelectedFillShape() == null)
            {
                GdeSettings.NoFill = false;
                GdeSettings.FillColor = currentColor;
                return;
            }

            CyLineFillUpdater.UpdateFillColor(this, currentColor);
        }

        void NoFillClicked(object sender, CyCommandClickedEventArgs e)
        {
            bool newVal = ((CyButtonCommand)Framework.GetCommand(ValleRixPlugin.NoFillId)).Checked;

            // see if we can update the selected shape, if not cache value for next drawn shape
            if (GetFirstSelectedFillShape() == null)
            {
                GdeSettings.NoFill = newVal;
                return;
            }

            // Turning fill back on applies the stored default FillColor.
            if (newVal)
            {
                CyLineFillUpdater.UpdateShapeToNoFill(this);
            }
            else
            {
                CyLineFillUpdater.UpdateFillColor(this, GdeSettings.FillColor);
            }
        }

        void FormatShapeClicked(object sender, CyCommandClickedEventArgs e)
        {
            // create dialog
            CyShapeFormattingDialog dlg = new CyShapeFormattingDialog(ApplyFormatChangesToSelectedShapes);
            foreach (ICyGdeShape item in Canvas.SelectedShapes.Cast<ICyGdeShape>())
            {
                ICyGdeTextShape textItem = item as ICyGdeTextShape;
                // Outline and fill are passed as clones, so edits made in the dialog do not touch
                // the pens and brushes the shapes draw with. For text shapes the normal-style fill
                // is passed as the text brush.
                dlg.AddFormat(
                    item.EditorControlsLineStyle, 
                    item.Shape.StyleNormal.Outline == null ? null : (Pen)item.Shape.StyleNormal.Outline.Clone(),
                    item.EditorControlsFillStyle, 
                    item.Shape.StyleNormal.Fill == null ? null : (Brush)item.Shape.StyleNormal.Fill.Clone(),
                    textItem != null && textItem.EditorControlsFontStyle,
                    textItem != null ? textItem.FontSettings : null,
                    textItem != null ? (SolidBrush)textItem.Shape.StyleNormal.Fill : null,
                    AdditionalFormatDesc(item.Shape));
            }
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                ApplyFormatChangesToSelectedShapes(dlg.ShapeFormatInfo, dlg.AdditionalDescriptors);
            }
        }

        void ApplyFormatChangesToSelectedShapes(CyShapeFormattingDialog.CyShapeFormatInfo info, PropertyDescriptorCollection descriptors)
        {
            ChangeShapeFormatAndUpdateUndoStack(Canvas.SelectedShapes, info, descriptors);
        }

        /// <summary>
        /// Shapes without ICyGdeFormatShape give an empty descriptor list, so the dialog shows no
        /// extra entries for them.
        /// </summary>
        protected virtual IEnumerable<CyPropDescriptor> AdditionalFormatDesc(CyShape shape)
        {
            ICyGdeFormatShape item = shape as ICyGdeFormatShape;
            return item==null? new CyVector<CyPropDescriptor>() : item.FormatDescriptors;
        }

        protected virtual bool AdditionalFormatDescChanged(PropertyDescriptorCollection descriptors)
        {
            // Checks the whole selection, not a single shape. In the loop at 383, one changed
            // shape therefore makes anyChanges true for every shape.
            return Canvas.SelectedShapes.Any(shape => shape is ICyGdeFormatShape && ((ICyGdeFormatShape)shape).FormatDescriptorsChanged(descriptors));
        }

        protected virtual void ApplyAdditionalFormatDescChanges(CyShape shape, PropertyDescriptorCollection descriptors)
        {
            ICyGdeFormatShape item = shape as ICyGdeFormatShape;
            if (item!=null)
            {
                item.ApplyFormatDescriptorsChanges(descriptors);
            }
        }

        void ChangeShapeFormatAndUpdateUndoStack(IEnumerable<CyShape> shapes, CyShapeFormattingDialog.CyShapeFormatInfo info, PropertyDescriptorCollection descriptors)
        {
            // Undo records for all shapes are pushed within one session scope on the parent's undo
            // stack, and the scope is disposed only after the toolbar refresh.
            using (var scope = ValleRixSessionScope.Create(Parent.UndoStack, UndoHelper))
            {
                Canvas.SuspendRendering();
                foreach (CyShape shape in shapes)
                {
                    // style stays null when neither line nor fill info is used, and a null style
                    // leaves outline and fill unchanged.
                    CyStyle style = null;
                    if (info.UseLineInfo || info.UseFillInfo)
                    {
                        Pen pen = shape.StyleNormal.Outline;
                        if (info.UseLineInfo)
                        {
                            // ShowLine is three-state. Null keeps the shape's current choice, so a
                            // shape with no outline stays without one. False removes the outline,
                            // and true keeps the new pen.
                            pen = info.LinePenInfo==null?null:info.LinePenInfo.CreatePen(shape.StyleNormal.Outline);
                            if (info.ShowLine==null)
                            {
                                if (shape.StyleNormal.Outline==null)
                                {
                                    pen = null;
                                }
                            }
                            else if(!info.ShowLine.Value)
                            {
                                pen = null;
                            }
                        }

                        // The fill starts as the shape's own brush and is replaced only when fill
                        // info is used.
                        Brush brush = shape.StyleNormal.Fill;
                        if (info.UseFillInfo)
                        {
                            brush = info.FillBrush;
                        }
                        // This ShowFill check runs whenever line or fill info is used. For
                        // example, with UseLineInfo true, UseFillInfo false and ShowFill false,
                        // the fill is still removed.
                        if (info.ShowFill==null)
                        {
                            if (shape.StyleNormal.Fill==null)
                            {
                                brush = null;
                            }
                        }
                        else if (!info.ShowFill.Value)
                        {
                            brush = null;
                        }
                        
                        style = new CyStyle(pen, brush);
                    }

                    // A null font or fontBrush means that part of the shape is left as it is.
                    Font font = null;
                    Brush fontBrush = null;

                    if (info.UseFontInfo)
                    {
                        if (info.CurrentFont != null)
                        {
                            font = info.CurrentFont;
                        }
                        if (info.FontBrush != null)
                        {
                            fontBrush = info.FontBrush;
                        }
                    }

                    // Only shapes that actually differ get an undo record and an update.
                    bool anyChanges = false;

                    if (style != null)
                    {
                        anyChanges |= !style.Equals(shape.StyleNormal);
                    }

                    if (font != null)
                    {
                        anyChanges |= !Equals(font, ((ICyGdeTextShape)shape).FontSettings);
                    }

                    if (fontBrush != null)
                    {
                        // The text brush is compared with the shape's normal fill, because text
                        // color is stored there (see the FormatShapeClicked arguments).
                        anyChanges |= !CyBrush.CyBrushEqualityComparer.AreEquivalent(fontBrush, shape.StyleNormal.Fill);
                    }

                    anyChanges |= AdditionalFormatDescChanged(descriptors);

                    if (anyChanges)
                    {
                        // The modify record is pushed before any change, so undo can restore the
                        // shape's earlier state.
                        CyCarton theShapeCarton = shape.Tag as CyCarton;
                        ICyUndoObj undo = theShapeCarton.UndoObj;
                        Parent.UndoStack.PushModify(undo, UndoHelper);

                        if (style != null)
                        {
                            // Outline and fill are set with the last argument false; the text
                            // brush at 404 uses a null pen and true.
                            SetupShape(shape, style.Outline, style.Fill, false);
                        }

                        ICyGdeTextShape item = shape as ICyGdeTextShape;
                        if (font != null && item != null)
                        {
                            item.FontSettings = font;
                        }

                        if (fontBrush != null)
                        {
                            SetupShape(shape, null, fontBrush, true);
                        }

                        ApplyAdditionalFormatDescChanges(shape, descriptors);
                    }
                }
                Canvas.ResumeRendering();
                // The toolbar is refreshed once after all shapes change, so its line, fill and
                // font buttons show the new formatting.
                UpdateToolbarFormatSettingsBasedOnSelection();
            }
        }

        /// <summary>
        /// Picks a dialog by selection size: document properties for none, the shape's properties
        /// for one, and a combined grid for several.
        /// </summary>
        void PropertiesClicked(object sender, CyCommandClickedEventArgs e)
        {
            // display generic dialog
            if (Canvas.SelectedShapesCount == 0)
            {
                // Document properties are edited in an exported bag and written back through the
                // parent only on OK.
                CyPropBag docProps = Model.DocProps.Export();
                CyPropertyGridDialog dialog = new CyPropertyGridDialog(docProps, "understanding_norleno/framework/Properties_window.htm");
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    Parent.UpdateDocPropsAndUndoStack(docProps);
                }
            }
            else if (Canvas.SelectedShapesCount == 1)
            {
                CyPropBag shapeProps = ((ICyPropEdit)Canvas.SelectedShapes[0]).Export();
                CyPropertyGridDialog dialog = new CyPropertyGridDialog(shapeProps, "understanding_norleno/framework/Properties_window.htm");
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    bool valueChanged = false;
                    // Only editable properties whose value changed count. An OK with no changes
                    // records no undo entry and imports nothing.
                    foreach (CyPropDescriptor propDesc in shapeProps)
                    {
                        if (!propDesc.IsReadOnly && propDesc.ValueChanged())
                        {
                            valueChanged = true;
                            break;
                        }
                    }

                    if (valueChanged)
                    {
                        // The undo record is pushed and its scope closed before Import changes the
                        // shape.
                        using (var scope = ValleRixSessionScope.Create(Parent.UndoStack, UndoHelper))
                        {
                            CyCarton theShapeCarton = Canvas.SelectedShapes[0].Tag as CyCarton;
                            ICyUndoObj undo = theShapeCarton.UndoObj;
                            Parent.UndoStack.PushModify(undo, UndoHelper);
                        }

                        ((ICyPropEdit)Canvas.SelectedShapes[0]).Import(shapeProps);
                    }
                }
            }

            // create special prop grid dialog to work with multiple selected objects...
            else
            {
                // Each shape exports its own bag. The meta bag shows them together in one grid,
                // and the dictionary maps each editor back to its bag for the import.
                CyDictionary<ICyPropEdit, CyPropBag> propBags = new CyDictionary<ICyPropEdit, CyPropBag>();
                CyMetaPropBag metaBag = new CyMetaPropBag();
                foreach (CyShape shape in Canvas.SelectedShapes)
                {
                    ICyPropEdit propEdit = shape as ICyPropEdit;
                    CyPropBag propBag = propEdit.Export();
                    propBags.Add(propEdit, propBag);
                    metaBag.Add(propBag);
                }
                CyPropertyGridDialog dialog = new CyPropertyGridDialog(metaBag, "understanding_norleno/framework/Properties_window.htm");
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // see if we have any value changes...
                    bool valueChanged = false;
                    foreach (CyPropBag bag in propBags.Values)
                    {
                        if (bag.HaveAnyValuesChanged())
                        {
                            valueChanged = true;
                            break;
                        }
                    }

                    if (valueChanged)
                    {
                        // A modify record is pushed for every selected shape, but only shapes
                        // whose bag changed are imported below.
                        using (var scope = ValleRixSessionScope.Create(Parent.UndoStack, UndoHelper))
                        {
                            foreach (CyShape shape in Canvas.SelectedShapes)
                            {
                                CyCarton theShapeCarton = shape.Tag as CyCarton;
                                ICyUndoObj undo = theShapeCarton.UndoObj;
                                Parent.UndoStack.PushModify(undo, UndoHelper);
                            }
                        }

                        // go ahead with import...
                        foreach (ICyPropEdit key in propBags.Keys)
                        {
                            if (propBags[key].HaveAnyValuesChanged())
                            {
                                key.Import(propBags[key]);
                            }
                        }
                    }
                }
            }
        }

        void PasteClicked(object sender, CyCommandClickedEventArgs e)
        {
            // While a text shape is being edited, paste goes into the text instead of creating
            // shapes.
            if (InteractionMode == CyInteractionMode.EditingTextShape)
            {
                CyAnnotationEditingTool.Instance.PasteEditText();
                return;
            }

            CyLogMgr logManager = CyApp.GetCurrentApp().LogMgr;
            logManager.Starting(CyLogAction.PasteObject);

            // go ahead and peek into clipboard, get the stream back, then create the tool...
            MemoryStream stream = null;
            // Takes the first supported format found on the clipboard, so the order of
            // SupportedClipboardFormats sets the priority.
            foreach (string clipDataFormatString in this.SupportedClipboardFormats)
            {
                if (CyClipboard.ContainsData(clipDataFormatString))
                {
                    stream = CyClipboard.GetClipboardData(clipDataFormatString, Canvas.Handle);
                    break;
                }
            }
            // The stream is rewound before reading, since the archiver deserializes from the
            // current position.
            stream.Seek(0, SeekOrigin.Begin);

            CyArchiver archiver = new CyArchiver(stream);
            archiver.BeginSession();

            List<ICyPastable> pasteItems = new List<ICyPastable>();
            // The clipboard archive holds two points, then an object count, then the objects, and
            // must be read in that order.
            CyPointF lastAbsolutePoint = (CyPointF)archiver.Deserialize();
            CyPointF lastWorldClick = (CyPointF)archiver.Deserialize();

            int numberOfObjects = (int)archiver.Deserialize();
            for (int ci = 0; ci < numberOfObjects; ++ci)
            {
                object deserializedObject = archiver.Deserialize();
                ICyPastable pastable = deserializedObject as ICyPastable;
                // Objects that are not ICyPastable are skipped, so fewer items than
                // numberOfObjects may be pasted.
                if (null != pastable)
                {
                    pasteItems.Add(pastable);
                }
            }

            archiver.EndSession();

            // The pasted shapes now follow the mouse in PasteMove mode. The log entry is finished
            // as soon as this move starts, not when the shapes are placed.
            BeginPasteOperation(pasteItems);
            logManager.Finished(CyLogAction.PasteObject);
        }

        void CutClicked(object sender, CyCommandClickedEventArgs e)
        {
            if (InteractionMode == CyInteractionMode.EditingTextShape)
            {
                CyAnnotationEditingTool.Instance.CutEditText();
                return;
            }

            if (Canvas.SelectedShapesCount > 0)
            {
                // The copy must come before the delete, because the delete removes the selection
                // the copy reads.
                CopySelectedShapes();
                DeleteSelectedShapes();
            }

            // The interaction mode is reset even when nothing was selected.
            ResetInteractionModeToReady(true);
        }

        void CopyClicked(object sender, CyCommandClickedEventArgs e)
        {
            if (InteractionMode == CyInteractionMode.EditingTextShape)
            {
                CyAnnotationEditingTool.Instance.CopyEditText();
                return;
            }

            if (Canvas.SelectedShapesCount > 0)
            {
                CopySelectedShapes();
            }

            ResetInteractionModeToReady(true);
        }

        void DeleteClicked(object sender, CyCommandClickedEventArgs e)
        {
            if (InteractionMode == CyInteractionMode.EditingTextShape)
            {
                CyAnnotationEditingTool.Instance.DeleteEditText();
                return;
            }
            
            // Unlike cut, delete resets the interaction mode before removing the shapes.
            ResetInteractionModeToReady(true);

            if (Canvas.SelectedShapesCount > 0)
            {
                DeleteSelectedShapes();
            }
        }

        void UndoClicked(object sender, CyCommandClickedEventArgs e)
        {
            // Undo and redo here only forward to the text editing tool's own history.
            CyAnnotationEditingTool.Instance.UndoTextEdit();
        }

        void RedoClicked(object sender, CyCommandClickedEventArgs e)
        {
            CyAnnotationEditingTool.Instance.RedoTextEdit();
        }

        void DisplayControl_Resize(object sender, EventArgs e)
        {
            // The zoom is recomputed whenever the display control changes size.
            UpdateZoom();
        }

        void BringToFrontClicked(object sender, CyCommandClickedEventArgs e)
        {
            // Modify records for all selected shapes are pushed before the z-order changes, inside
            // one session scope, with rendering suspended around the reorder.
            using (var scope = ValleRixSessionScope.Create(Parent.UndoStack, UndoHelper))
            {
                Canvas.SuspendRendering();
                foreach (CyShape shape in Canvas.SelectedShapes)
                {
                    CyCarton theShapeCarton = shape.Tag as CyCarton;
                    ICyUndoObj undo = theShapeCarton.UndoObj;
                    Parent.UndoStack.PushModify(undo, UndoHelper);
                }
                Canvas.BringItemsToFront(Canvas.SelectedShapes);
                Canvas.ResumeRendering();
            }
        }
        #endregion
    }
}
