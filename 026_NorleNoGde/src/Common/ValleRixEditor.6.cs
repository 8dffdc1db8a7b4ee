/*
 * Handles the keyboard, clipboard, delete, cursor and toolbar-format parts of the schematic
 * editor. Arrow keys switch the editor into Move mode, start an edit on each selected shape and
 * nudge them, with rubber banding on or off depending on the toggle key and the default setting.
 * Copy draws the cut/copyable selection into an enhanced metafile and a fallback bitmap, and puts
 * them on the clipboard together with any test point data. The interaction mode drives which
 * toolbar tool is checked and which cursor is shown, and the reset logic decides when to return to
 * Ready. The formatting handlers change either the defaults in GdeSettings or the selected text
 * shapes, depending on whether a font-controlled text shape is selected.
 */
#region File Overview

#endregion

#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Bar;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.GarreTec.EditorSupport;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Extensions.Common;
using NorleNo.Framework;
using NorleNo.Gde.Common.Properties;

#endregion

namespace NorleNo.Gde.Common
{
    /// <summary>
    /// The document editor for GDE schematics
    /// Consists of the design surface and maintains the document outline
    /// </summary>
    public partial class ValleRixEditor<Tdoc, Tmodel> : ValleRixSheetEditor<Tdoc, Tmodel>, ICyPasteHelperController, ICyZoomTarget
        where Tdoc : ValleRixDocument<Tmodel>
        where Tmodel : CySsModel
    {
        #region Old Updating Code

        #region Commands

        /// <summary>
        /// Handles two kinds of key: the rubber-band toggle key and the four arrow keys. The toggle
        /// only flips rubber banding while in Move mode, and only on the first key-down. Key
        /// auto-repeat sends further key-downs, but m_rbrToggleKeyPressed stops those from toggling
        /// again.
        /// </summary>
        private void canvas_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Ignored entirely when the editor does not support rubber banding, so the key then
            // falls through to no action.
            if (e.KeyCode == m_rbrToggleKeyCode && RbrEditorSupportsRubberBanding)
            {
                // If rubber banding is the default, holding the toggle disengages it; otherwise
                // holding the toggle engages it.
                if (InteractionMode == CyInteractionMode.Move && !m_rbrToggleKeyPressed)
                {
                    if (m_rbrUseRbrByDefault)
                    {
                        RbrDisengage();
                    }
                    else
                    {
                        RbrEngage();
                    }
                }

                // Set even outside Move mode, so a later arrow move still sees the key as held
                // when it computes whether to use rubber banding.
                m_rbrToggleKeyPressed = true;
            }
            else if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Right || e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
            {
                // Arrow keys do nothing unless at least one selected shape is editable; an empty
                // selection is ignored.
                if (SelectionContainsEditableShapes())
                {
                    // Accumulates the pressed arrow key into m_arrowKeysDown with a bitwise OR.
                    m_arrowKeysDown |= e.KeyCode;
                    PointF move = GetMove(e.KeyCode);
                    // Exclusive OR: rubber banding is used when exactly one of "toggle held" and
                    // "on by default" is true. For example, default on with the toggle held gives
                    // true ^ true = false, so the move is plain.
                    Boolean useRbrForArrowKeys = m_rbrToggleKeyPressed ^ m_rbrUseRbrByDefault;

                    // Setup happens once, on the first arrow press of a sequence. Later presses
                    // find the mode already set to Move and go straight to moving.
                    if (InteractionMode != CyInteractionMode.Move)
                    {
                        InteractionMode = CyInteractionMode.Move;

                        //Capture selection before arrow keys move them, testing for subsequent ctrl usage
                        SelectionCapture = CyRbrSchematicParser.CaptureCurrentSelection(Canvas);

                        // EditStart runs on every selected shape before any EditMoveBy call, so
                        // each edit begins from the pre-move position.
                        foreach (CyShape t in Canvas.SelectedShapes)
                        {
                            t.EditStart(false);
                        }

                        if (useRbrForArrowKeys)
                        {
                            RbrEngage();
                            // RbrEngage may leave rubber banding off, so the idle time is adjusted
                            // for an arrow move only when it actually engaged.
                            if (m_rbrEngaged)
                            {
                                m_rbrManager.AdjustIdleTime(RoutingManager.MoveType.ARROW_MOVE);
                            }
                        }

                        // Stores the handles' location from before this move sequence in their
                        // Tag; the repeated MoveBy calls below change Location but not Tag.
                        m_globalHandles.Tag = m_globalHandles.Location;
                    }

                    // Every selected shape is moved, not only the editable ones that let the key
                    // through.
                    foreach (CyShape t in Canvas.SelectedShapes)
                    {
                        t.EditMoveBy(move.X, move.Y);
                    }

                    if (useRbrForArrowKeys)
                    {
                        // The rubber-band routing is updated with the same offset that the shapes
                        // received.
                        RbrUpdateCanvas(Canvas, move);
                    }

                    // The global handles are shifted last, by the same offset, so they stay
                    // aligned with the moved selection.
                    m_globalHandles.MoveBy(move.X, move.Y);
                }
            }
        }

        /// <summary>
        /// Stops at the first editable shape; it returns false for an empty selection or one made
        /// only of non-editable shapes.
        /// </summary>
        private Boolean SelectionContainsEditableShapes()
        {
            Boolean containsEditable = false;

            foreach (CyShape s in Canvas.SelectedShapes)
            {
                if (s.Editable)
                {
                    containsEditable = true;
                    break;
                }
            }

            return containsEditable;
        }

        /// <summary>
        /// Copies only the selected shapes whose CanCutCopyDelete is true, wrapped in
        /// Starting/Finished log entries for GDE_Copy. When no shape qualifies, an empty array is
        /// passed on and the clipboard is left untouched.
        /// </summary>
        private void CopySelectedShapes()
        {
            CyLogMgr logMgr = CyApp.GetCurrentApp().LogMgr;
            logMgr.Starting(CyLogAction.GDE_Copy);

            CyVector<CyShape> cutandcopyableShapes =
                new CyVector<CyShape>();

            foreach (CyShape shape in Canvas.SelectedShapes)
            {
                if (shape.CanCutCopyDelete)
                {
                    cutandcopyableShapes.Add(shape);
                }
            }

            CyShape[] copyableShapes = cutandcopyableShapes.ToArray();

            this.CopyShapesToClipBoard(
                copyableShapes);

            logMgr.Finished(CyLogAction.GDE_Copy);
        }

        /// <summary>
        /// Puts the given shapes on the clipboard in up to three formats: an optional test point
        /// stream, an enhanced metafile, and a bitmap. If the bitmap cannot be made or set, an
        /// error image is used in its place. A null or empty array does nothing.
        /// </summary>
        private void CopyShapesToClipBoard(
            CyShape[] shapes)
        {
            if (shapes != null &&
                shapes.Length > 0)
            {
                // The area starts as the union of the shapes' maximum display bounds. It is then
                // widened for each boss shape by its peon's bounds, so one picture area covers
                // both.
                RectangleF bounds = CyShape.UnionMaxDisplayBounds(shapes);

                foreach (CyShape s in shapes)
                {
                    ICyBossShape boss = s as ICyBossShape;

                    if (boss != null && boss.Peon != null)
                    {
                        bounds =
                            RectangleF.Union(bounds, boss.Peon.MaxDisplayBounds);
                    }
                }

                using (Graphics canvasGraphics = Canvas.CreateGraphics())
                {
                    CyBasic.MakeHighQualityForPrinting(canvasGraphics);

                    // The metafile is created against the canvas device context, with a frame
                    // equal to the expanded bounds in pixels. The context is released straight
                    // after, because canvasGraphics cannot be used again while its HDC is held.
                    IntPtr canvasHdc = canvasGraphics.GetHdc();

                    Metafile mf =
                        new Metafile(canvasHdc,
                            CyGfxMethods.ExpandForRefresh(bounds),
                            MetafileFrameUnit.Pixel);

                    canvasGraphics.ReleaseHdc();

                    using (Graphics metaFileGraphics = Graphics.FromImage(mf))
                    {
                        CyBasic.MakeHighQualityForPrinting(metaFileGraphics);

                        // Clears the metafile area with a transparent fill before any shapes are
                        // drawn on it.
                        metaFileGraphics.FillRectangle(Brushes.Transparent, bounds);

                        // Each shape draws itself into the metafile in canvas coordinates, limited
                        // to its own expanded display bounds.
                        for (int i = 0; i < shapes.Length; i++)
                        {
                            shapes[i].
                                DrawTo(metaFileGraphics, CyGfxMethods.ExpandForRefresh(shapes[i].MaxDisplayBounds));
                        }
                    }

                    // The bitmap size rounds the bounds up. For example, bounds of 120.3 x 40.0
                    // give a 121 x 40 pixel bitmap. An ArgumentException from the Bitmap
                    // constructor, such as for a zero or too-large size, sets this flag so that
                    // the error image replaces the bitmap.
                    Boolean backupBitmapOutOfMemory = false;

                    Bitmap backupBitmap = null;

                    try
                    {
                        backupBitmap = new Bitmap((Int32)Math.Ceiling(bounds.Width),
                            (Int32)Math.Ceiling(bounds.Height));

                        using (Graphics bitmapGraphics = Graphics.FromImage(backupBitmap))
                        {
                            CyBasic.MakeHighQualityForPrinting(bitmapGraphics);

                            //Set the background color to the editor color so this shape bmp doesn't
                            //stand out in other editors or other documents if you're hitting ctrl c/v
                            bitmapGraphics.Clear(Parent.ShapePreference.CanvasBackColor);

                            // Shifts drawing by the negative bounds origin. For example, bounds
                            // starting at (50, 30) make a shape at (50, 30) land at pixel (0, 0).
                            bitmapGraphics.TranslateTransform(-1.0f * bounds.X,
                                -1.0f * bounds.Y);

                            for (int i = 0; i < shapes.Length; i++)
                            {
                                shapes[i].
                                    DrawTo(bitmapGraphics, CyGfxMethods.ExpandForRefresh(shapes[i].MaxDisplayBounds));
                            }
                        }
                    }
                    catch (ArgumentException)
                    {
                        backupBitmapOutOfMemory = true;
                    }

                    //Grab the testpoints from the selected shapes
                    List<CyCarton> testPoints = new List<CyCarton>(shapes.Length);

                    foreach (CyShape shape in shapes)
                    {
                        CyCarton testPoint = shape.Tag as CyCarton;

                        if (testPoint != null)
                        {
                            testPoints.Add(testPoint);
                        }
                    }

                    String prefix;

                    // The stream can be null; it is put on the clipboard, under the returned
                    // prefix, only when it is not.
                    MemoryStream testPointStream =
                        GarreTecEditorSupport.CreateClipboardStream(
                           testPoints, out prefix);

                    // A second HDC is taken for the bitmap clipboard calls. It is held until after
                    // the clipboard is closed and is then released below.
                    IntPtr hdc = canvasGraphics.GetHdc();

                    // Every SetClipboardData call happens between this Open and the Close, with
                    // the canvas window as the clipboard owner.
                    CyClipboard.Open(Canvas.Handle);

                    if (testPointStream != null)
                    {
                        CyClipboard.SetClipboardData(testPointStream, prefix);
                    }

                    //Add the enhanced metafile (primary sharing format)
                    CyClipboard.SetClipboardData(mf);

                    //Add the bmp (secondary backup for apps that don't handle emf)
                    if (backupBitmapOutOfMemory == true ||
                        CyClipboard.SetClipboardData(backupBitmap, hdc) == false)
                    {
                        // Reached when bitmap creation failed, or when setting it returned false.
                        // The || short-circuits, so a null bitmap is never passed after a creation
                        // failure. The error resource is copied into a 24bpp bitmap, and that copy
                        // is what goes on the clipboard.
                        Bitmap source = ValleRixResource.ClipboardErrorImage;

                        Bitmap dest = new Bitmap(source.Width, source.Height, PixelFormat.Format24bppRgb);

                        using (Graphics graphics = Graphics.FromImage(dest))
                        {
                            CyBasic.MakeHighQualityForPrinting(graphics);

                            Rectangle destRect = new Rectangle(0, 0, source.Width, source.Height);

                            graphics.DrawImage(source, destRect);

                            CyClipboard.SetClipboardData(dest, hdc);
                        }

                        // The copy is disposed once the clipboard call for it has returned.
                        dest.Dispose();
                    }

                    CyClipboard.Close();

                    canvasGraphics.ReleaseHdc();
                }
            }
        }

        /// <summary>
        /// All deletions run inside one undo session scope, so they are recorded together on the
        /// parent's undo stack. Rendering is suspended while each selected shape is removed from
        /// its host.
        /// </summary>
        private void DeleteSelectedShapes()
        {
            using (ValleRixSessionScope sessionScope = ValleRixSessionScope.Create(Parent.UndoStack, UndoHelper))
            {
                // Disable updates
                Canvas.SuspendRendering();

                foreach (CyShape t in Canvas.SelectedShapes)
                {
                    CyCarton.DeleteShapeFromHost(Parent, t);
                }

                // Reenable updates
                Canvas.ResumeRendering();
            }
        }

        /// <summary>
        /// Sets the GDE cursor to the specified value
        /// </summary>
        protected void ChangeCursor(Cursor cursor)
        {
            Canvas.Cursor = cursor;
        }

        /// <summary>
        /// Sets the command icon and cursor to the item associated with the current interaction mode
        /// </summary>
        protected virtual void SetCommandIconAndCursor()
        {
            // For each creation mode, this shows a status message, raises the matching toolbar
            // command when it is not already checked, and sets a cross cursor unless the canvas is
            // panning. Raising only unchecked commands avoids firing an already-active tool again.
            // Modes not listed leave the tool and cursor unchanged.
            BarCommand command;

            switch (InteractionMode)
            {
                case CyInteractionMode.CreatingAnnotation:

                    CreateStatusMsg(ValleRixResource.CreatingAnnotationStatusMsg);

                    command = Framework.GetCommand(m_annotationToolId);

                    if (!((CyButtonCommand)command).Checked)
                    {
                        Framework.RaiseCommand(command);
                    }

                    if (Canvas.IsPanning == false)
                    {
                        ChangeCursor(Cursors.Cross);
                    }

                    break;
                case CyInteractionMode.CreatingArc:

                    CreateStatusMsg(ValleRixResource.CreatingArcStatusMsg);

                    command = Framework.GetCommand(m_arcToolId);

                    if (!((CyButtonCommand)command).Checked)
                    {
                        Framework.RaiseCommand(command);
                    }

                    if (Canvas.IsPanning == false)
                    {
                        ChangeCursor(Cursors.Cross);
                    }

                    break;

                case CyInteractionMode.CreatingRect:

                    CreateStatusMsg(ValleRixResource.CreatingRectangleStatusMsg);

                    command = Framework.GetCommand(m_rectangleToolId);

                    if (!((CyButtonCommand)command).Checked)
                    {
                        Framework.RaiseCommand(command);
                    }

                    if (Canvas.IsPanning == false)
                    {
                        ChangeCursor(Cursors.Cross);
                    }

                    break;
                case CyInteractionMode.InsertPicture:

                    CreateStatusMsg(ValleRixResource.CreatingPictureStatusMsg);


                    command = Framework.GetCommand(m_pictureToolId);
                    if (!((CyButtonCommand)command).Checked)
                    {
                        Framework.RaiseCommand(command);
                    }


                    if (Canvas.IsPanning == false)
                    {
                        ChangeCursor(Cursors.Cross);
                    }

                    break;
                case CyInteractionMode.CreatingLine:

                    CreateStatusMsg(ValleRixResource.CreatingLineStatusMsg);

                    command = Framework.GetCommand(m_lineToolId);

                    if (!((CyButtonCommand)command).Checked)
                    {
                        Framework.RaiseCommand(command);
                    }

                    if (Canvas.IsPanning == false)
                    {
                        ChangeCursor(Cursors.Cross);
                    }

                    break;

                case CyInteractionMode.CreatingEllipse:

                    CreateStatusMsg(ValleRixResource.CreatingEllipseStatusMsg);

                    command = Framework.GetCommand(m_ellipseToolId);

                    if (!((CyButtonCommand)command).Checked)
                    {
                        Framework.RaiseCommand(command);
                    }

                    if (Canvas.IsPanning == false)
                    {
                        ChangeCursor(Cursors.Cross);
                    }

                    break;
                // Move uses the selection tool and the SizeAll cursor, and shows no status
                // message.
                case CyInteractionMode.Move:

                    command = Framework.GetCommand(m_selectionToolId);

                    if (!((CyButtonCommand)command).Checked)
                    {
                        Framework.RaiseCommand(command);
                    }

                    if (Canvas.IsPanning == false)
                    {
                        ChangeCursor(Cursors.SizeAll);
                    }

                    break;
                // Text editing raises no command and only restores the default cursor.
                case CyInteractionMode.EditingTextShape:

                    if (Canvas.IsPanning == false)
                    {
                        ChangeCursor(Cursors.Default);
                    }

                    break;
                // Ready, Select and PasteMove are the only cases that check for a null command;
                // they also keep the wait cursor when it is showing.
                case CyInteractionMode.Ready:
                case CyInteractionMode.Select:
                case CyInteractionMode.PasteMove:

                    command = Framework.GetCommand(m_selectionToolId);

                    if (command != null)
                    {
                        if (!((CyButtonCommand)command).Checked)
                        {
                            Framework.RaiseCommand(command);
                        }

                        if (Canvas.UseWaitCursor == false && Canvas.IsPanning == false)
                        {
                            ChangeCursor(Cursors.Default);
                        }
                    }

                    break;
                // Zoom selection keeps the selection tool checked but shows a cross cursor.
                case CyInteractionMode.ZoomSelect:

                    command = Framework.GetCommand(m_selectionToolId);

                    if (!((CyButtonCommand)command).Checked)
                    {
                        Framework.RaiseCommand(command);
                    }

                    if (Canvas.IsPanning == false)
                    {
                        ChangeCursor(Cursors.Cross);
                    }

                    break;
            }
        }

        #endregion

        #region Mode State Machine

        /// <summary>
        /// If a cancel command is called, cancelCurrentOp is true
        ///
        /// If the mouse moves out of the capture window interactionMode is reset to ready
        /// </summary>
        protected void ResetInteractionModeToReady(Boolean cancelCurrentOp)
        {
            // The branches are checked in order. An edited text shape is committed only when the
            // operation is not being cancelled; a cancel skips the commit and falls through to the
            // later branches.
            if (!cancelCurrentOp && InteractionMode == CyInteractionMode.EditingTextShape
              && CyAnnotationEditingTool.Instance != null
              && CyAnnotationEditingTool.Instance.HasBeenEdited())
            {
                AttemptCommitTextEdit();
                InteractionMode = CyInteractionMode.Ready;
            }
            else if (DepAddMode == CyAddElementsMode.DepDropAddCurrent ||
                DepAddMode == CyAddElementsMode.DepDropAddForDep)
            {
                // Either dependency drop-add mode returns to Ready, whatever the current
                // interaction mode.
                InteractionMode = CyInteractionMode.Ready;
            }
            else if (InteractionMode == CyInteractionMode.AddingSheetConn ||
                InteractionMode == CyInteractionMode.AddingTerminal ||
                InteractionMode == CyInteractionMode.CreatingAnnotation ||
                InteractionMode == CyInteractionMode.CreatingArc ||
                InteractionMode == CyInteractionMode.CreatingAttachedAnnotation ||
                InteractionMode == CyInteractionMode.CreatingLine ||
                InteractionMode == CyInteractionMode.CreatingRect ||
                InteractionMode == CyInteractionMode.CreatingEllipse ||
                InteractionMode == CyInteractionMode.DrawWire ||
                InteractionMode == CyInteractionMode.InsertPicture)
            {
                // In the creation modes the mode is kept and only the selection is cleared. Adding
                // a sheet connector or a terminal keeps even the selection.
                if (Canvas != null && InteractionMode != CyInteractionMode.AddingSheetConn
                    && InteractionMode != CyInteractionMode.AddingTerminal)
                {
                    Canvas.SuspendRendering();
                    Canvas.ClearSelectedItems();
                    Canvas.ResumeRendering();
                }
            }
            else
            {
                // Every other mode, including a text edit that was cancelled or not changed,
                // returns to Ready.
                InteractionMode = CyInteractionMode.Ready;
            }
        }

        #endregion

        #region Old Formatting/Toolbar Toggles

        #region Update Settings

        /// <summary>
        /// Works out the font, font color, alignment, line and fill state, each from the first
        /// selected shape that controls it, falling back to the GdeSettings defaults. It then
        /// writes all of them onto the matching toolbar commands.
        /// </summary>
        private void UpdateToolbarFormatSettingsBasedOnSelection()
        {
            Font f;
            Color fColor;

            ICyGdeTextShape selectedFontTextUpdate = GetFirstSelectedTextShape();
            if (selectedFontTextUpdate == null)
            {
                f = GdeSettings.Font;
                fColor = GdeSettings.FontColor;
            }
            else
            {
                // A new Font is built from the shape's family, size and style settings, and its
                // color is taken from the text shape.
                f = new Font(selectedFontTextUpdate.FontSettings.FontFamily,
                    selectedFontTextUpdate.FontSettings.Size, selectedFontTextUpdate.FontSettings.Style);
                fColor = selectedFontTextUpdate.TextShape.Color;
            }

            // Alignment can come from a different selected shape than the font, because it uses
            // the EditorControlsFontAlignment test.
            selectedFontTextUpdate = GetFirstSelectedTextAlignmentShape();
            StringAlignment a;
            if (GetFirstSelectedTextAlignmentShape() == null)
            {
                a = GdeSettings.FontAlignment;
            }
            else
            {
                a = selectedFontTextUpdate.TextShape.Alignment;
            }

            Boolean noLine;
            Color lColor;
            ICyGdeShape lineObj = GetFirstSelectedLineShape();
            if (lineObj == null)
            {
                noLine = GdeSettings.NoLine;
                lColor = GdeSettings.LineColor;
            }
            else
            {
                // A missing outline means "no line". The color is read only from a solid-brush
                // outline; any other brush shows the default line color.
                noLine = lineObj.Shape.StyleNormal.Outline == null;
                lColor = lineObj.Shape.StyleNormal.Outline != null && lineObj.Shape.StyleNormal.Outline.Brush is SolidBrush
                    ? lineObj.Shape.StyleNormal.Outline.Color
                    : GdeSettings.LineColor;
            }

            Boolean noFill;
            Color fillColor;
            lineObj = GetFirstSelectedFillShape();
            if (lineObj == null)
            {
                noFill = GdeSettings.NoFill;
                fillColor = GdeSettings.FillColor;
            }
            else
            {
                // The same rule as for lines: a null fill means "no fill", and only a SolidBrush
                // supplies a color.
                noFill = lineObj.Shape.StyleNormal.Fill == null;
                SolidBrush sb = lineObj.Shape.StyleNormal.Fill as SolidBrush;
                fillColor = sb != null ? sb.Color : GdeSettings.FillColor;
            }

            CyComboBoxCommand c = (CyComboBoxCommand)Framework.GetCommand(ValleRixPlugin.FontFamiliesId);
            // IndexOf gives -1 when the family is not in the list; ControlValue is still set to
            // the name so the box shows it.
            c.SelectedIndex = c.Items.IndexOf(f.FontFamily.Name);
            c.ControlValue = f.FontFamily.Name;

            c = (CyComboBoxCommand)Framework.GetCommand(ValleRixPlugin.FontSizeId);
            c.SelectedIndex = c.Items.IndexOf(f.Size);
            // The size text uses the float's default ToString, so for example 10.5 becomes "10.5".
            c.ControlValue = f.Size.ToString();

            CyButtonCommand btn = (CyButtonCommand)Framework.GetCommand(ValleRixPlugin.FontBoldId);
            // Each button tests its own bit. For example, a Bold | Italic style checks Bold and
            // Italic and leaves Underline unchecked.
            btn.Checked = (f.Style & FontStyle.Bold) == FontStyle.Bold;
            btn = (CyButtonCommand)Framework.GetCommand(ValleRixPlugin.FontItalicId);
            btn.Checked = (f.Style & FontStyle.Italic) == FontStyle.Italic;
            btn = (CyButtonCommand)Framework.GetCommand(ValleRixPlugin.FontUnderlineId);
            btn.Checked = (f.Style & FontStyle.Underline) == FontStyle.Underline;

            CyColorSplitButtonCommand cbtn = (CyColorSplitButtonCommand)Framework.GetCommand(ValleRixPlugin.FontColorCommandId);
            cbtn.SelectedColor = fColor;

            btn = (CyButtonCommand)Framework.GetCommand(ValleRixPlugin.FontLeftId);
            // Near maps to the left button, Center to center and Far to right; exactly one is
            // checked for any of these three values.
            btn.Checked = a == StringAlignment.Near;
            btn = (CyButtonCommand)Framework.GetCommand(ValleRixPlugin.FontCenterId);
            btn.Checked = a == StringAlignment.Center;
            btn = (CyButtonCommand)Framework.GetCommand(ValleRixPlugin.FontRightId);
            btn.Checked = a == StringAlignment.Far;

            btn = (CyButtonCommand)Framework.GetCommand(ValleRixPlugin.NoLineId);
            btn.Checked = noLine;
            cbtn = (CyColorSplitButtonCommand)Framework.GetCommand(ValleRixPlugin.LineColorId);
            cbtn.SelectedColor = lColor;

            btn = (CyButtonCommand)Framework.GetCommand(ValleRixPlugin.NoFillId);
            btn.Checked = noFill;
            cbtn = (CyColorSplitButtonCommand)Framework.GetCommand(ValleRixPlugin.FillColorId);
            cbtn.SelectedColor = fillColor;
        }

        #endregion  //Update Settings

        #region Text Shapes

        /// <summary>
        /// Returns the first selected shape whose inner shape is a text shape that lets the editor
        /// control font style. It returns null for an empty selection or when no shape qualifies.
        /// </summary>
        private ICyGdeTextShape GetFirstSelectedTextShape()
        {
            foreach (CyShape shape in Canvas.SelectedShapes)
            {
                // The cast throws when a selected shape does not implement ICyGdeShape.
                ICyGdeShape p = (ICyGdeShape)shape;
                ICyGdeTextShape text = p.Shape as ICyGdeTextShape;
                if (text != null && text.EditorControlsFontStyle)
                {
                    return text;
                }
            }

            return null;
        }

        /// <summary>
        /// Same search as GetFirstSelectedTextShape, but it requires EditorControlsFontAlignment,
        /// and its cast throws in the same way.
        /// </summary>
        private ICyGdeTextShape GetFirstSelectedTextAlignmentShape()
        {
            foreach (CyShape shape in Canvas.SelectedShapes)
            {
                ICyGdeShape p = (ICyGdeShape)shape;
                ICyGdeTextShape alignment = p.Shape as ICyGdeTextShape;
                if (alignment != null && alignment.EditorControlsFontAlignment)
                {
                    return alignment;
                }
            }

            return null;
        }

        #endregion  //Text Shapes

        #region Fonts/Colors

        #region Font Color

        /// <summary>
        /// This rules for font color are:
        ///
        ///     If there is no selection, we only update the font color for newly created text shapes.
        ///     If there is a selection, we only update the selected text shapes.
        ///
        /// </summary>
        private void FontColorClicked(object sender, CyCommandClickedEventArgs e)
        {
            // The choice hinges on a font-controlled text shape being selected. A selection
            // holding only non-text shapes therefore still changes the default color for new text.
            CyColorSplitButtonCommand colorCommand =
                (CyColorSplitButtonCommand)this.Framework.GetCommand(ValleRixPlugin.FontColorCommandId);

            Color selectedColor = colorCommand.SelectedColor;

            if (this.GetFirstSelectedTextShape() == null)
            {
                GdeSettings.FontColor = selectedColor;
            }
            else
            {
                CyFontUpdater.UpdateColor(this, selectedColor);
            }
        }

        /// <summary>
        /// This rules for font color are:
        ///
        ///     If there is no selection, we only update the font color for newly created text shapes.
        ///     If there is a selection, we only update the selected text shapes.
        /// </summary>
        private void FontOpenCustomColorsClicked(object sender, CyCommandClickedEventArgs e)
        {
            // The dialog opens on the current default font color. If the result is not OK, neither
            // the button nor any color changes.
            CyRsltOrErr<Color> result = this.Framework.PromptForCustomColor(null, GdeSettings.FontColor);

            if (result.IsOk)
            {
                CyColorSplitButtonCommand colorCommand =
                    (CyColorSplitButtonCommand)this.Framework.GetCommand(ValleRixPlugin.FontColorCommandId);

                // The split button is updated first, so it shows the chosen color whichever target
                // receives it.
                colorCommand.SelectedColor = result.Value;

                if (this.GetFirstSelectedTextShape() == null)
                {
                    GdeSettings.FontColor = result.Value;
                }
                else
                {
                    CyFontUpdater.UpdateColor(this, result.Value);
                }
            }
        }

        #endregion  //Font Color

        #region Font Bold

        private void FontBoldCmdClicked(object sender, CyCommandClickedEventArgs e)
        {
           UpdateFontStyle(ValleRixPlugin.FontBoldId, FontStyle.Bold);
        }

        #endregion //Font Bold

        #region Font Italic

        private void FontItalicCmdClicked(object sender, CyCommandClickedEventArgs e)
        {
            UpdateFontStyle(ValleRixPlugin.FontItalicId, FontStyle.Italic);
        }

        #endregion  //Font Italic

        #region Font Underline

        private void FontUnderlineCmdClicked(object sender, CyCommandClickedEventArgs e)
        {
            UpdateFontStyle(ValleRixPlugin.FontUnderlineId, FontStyle.Underline);
        }

        #endregion  //Font Underline

        /// <summary>
        /// This rules for font styles are:
        ///
        ///     If there is no selection, we update the newly created font style.
        ///     If there is a selection, we update the selected text shapes.
        /// </summary>
        private void UpdateFontStyle(CyCommandID id, FontStyle cmdStyle)
        {
            // The command's Checked state decides whether the style bit is set or cleared; the
            // same call serves bold, italic and underline.
            CyButtonCommand cmd = (CyButtonCommand) Framework.GetCommand(id);
            if (this.GetFirstSelectedTextShape() == null)
            {
                FontStyle f = GdeSettings.Font.Style;

                if(cmd.Checked)
                {
                    // For example, a Bold default with Italic checked becomes Bold | Italic, and
                    // unchecking Bold afterwards leaves Italic.
                    f |= cmdStyle;
                }
                else
                {
                    f &= ~cmdStyle;
                }

                // The default font is replaced only when its family supports the combined style;
                // otherwise the default stays as it was.
                if (GdeSettings.Font.FontFamily.IsStyleAvailable(f))
                {
                    GdeSettings.Font = new Font(GdeSettings.Font, f);
                }
            }
            else
            {
                CyFontUpdater.UpdateStyle(this, cmdStyle, cmd.Checked);
            }
        }

        /// <summary>
        /// This rules for font families are:
        ///
        ///     If there is no selection, we update the newly created font family.
        ///     If there is a selection, we update the selected text shapes.
        /// </summary>
        private void FontFamilyClicked(object sender, CyCommandClickedEventArgs e)
        {
            // The family is built from the combo box's ControlValue. Constructing a FontFamily
            // from a name that is not installed throws ArgumentException.
            String fontName = ((CyComboBoxCommand) e.Command).ControlValue;

            FontFamily fontFamily = new FontFamily(fontName);

            if (this.GetFirstSelectedTextShape() == null)
            {
                FontStyle f = GdeSettings.Font.Style;

                // When the new family lacks the current style, the first style it does offer is
                // used instead.
                if (!fontFamily.IsStyleAvailable(GdeSettings.Font.Style))
                {
                    f = CyBasic.GetFirstAvailableStyle(fontFamily);
                }

                // The new default font takes the command's Text as its family name, keeps the
                // current size, and uses the style chosen above.
                GdeSettings.Font = new Font(e.Command.Text,
                    GdeSettings.Font.Size,
                    f);
            }
            else
            {
                CyFontUpdater.UpdateFamily(this, fontFamily);
            }
        }

        #endregion //Fonts/Colors
        #endregion  //Old Formatting/Toolbar Toggles

        #endregion  //Old Updating Code
    }
}
