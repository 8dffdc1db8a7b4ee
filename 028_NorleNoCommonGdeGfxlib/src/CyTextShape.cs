/*
 * Draws a string on a canvas, either anchored at a point or wrapped inside a box, with its
 * position, rotation and flips held in a transform matrix. For point-anchored text, the
 * untransformed bounds of the glyph path are cached. Box-based text uses Box instead, and either
 * rectangle is mapped through the transform to give the edit bounds used for hit tests and layout.
 * StartTextEdit puts a rich-text edit control over the shape and records an undo snapshot. Text
 * and format changes then push snapshots that the undo manager restores through UpdateItem, until
 * CommitTextEdit writes font, alignment, anchor and text back or CancelTextEdit drops them. Font
 * family, style and string format are not serialized as fields; they are packed into a helper
 * (version 2) or named custom fields (version 1) and rebuilt during fixup.
 */
#pragma warning disable 1591

namespace NorleNo.Common.GdeGfxlib
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    using NorleNo.Common.Base;
    using NorleNo.Common.Controls;

    using Graphics = System.Drawing.Graphics;

    /// <summary>
    /// The shape is also the undo action target for its own edit history, so the undo manager calls
    /// back into UpdateItem with saved CyTextEditUndoObj snapshots.
    /// </summary>
    [CyTypeMapperAttribute]
    [CySerializable(Version = 2)]
    [System.Runtime.InteropServices.Guid("938C234E-2CC2-486c-94F3-EFBEEE8563B6")]
    public class CyTextShape : CyShape, ICyUndoAction<CyTextShape.CyTextEditUndoObj,object>
    {
        /// <summary>
        /// Smallest edit box client size before zoom; GetEditBoxDimensions multiplies it by the
        /// zoom factor, so at zoom 2 the floor is 160 by 42.
        /// </summary>
        [CyNonSerializable]
        public static readonly Size MinEditSize = new Size(80, 21);

        /// <summary>
        /// Used by the archiver: serialized fields are filled by the base, and font family, style
        /// and format are rebuilt later by the fixup methods.
        /// </summary>
        protected CyTextShape(CyArchiver ar)
            :base(ar)
        {
            CtorInit();
        }


        /// <summary>
        /// All public constructors end here; a non-empty box selects box-based text, an empty one
        /// selects point-anchored text at location.
        /// </summary>
        protected CyTextShape(string text, PointF location, RectangleF box, float size, FontFamily family, FontStyle style, StringFormat format)
        {
            CtorInit();

            // The box position moves into the transform and Box is rebased to the origin, so the
            // matrix alone carries placement; box (10,20,100,50) becomes a translation by (10,20)
            // and Box (0,0,100,50).
            if (!box.IsEmpty)
            {
                location = new PointF(box.X, box.Y);
                box = new RectangleF(0, 0, box.Width, box.Height);
            }

            m_emSize = size;
            m_style = style;
            m_family = family;
            m_format = format;
            // m_currentAlignment starts equal to the format's alignment; during editing it can
            // change on its own and is written back to the format on commit.
            m_currentAlignment = m_format.Alignment;

            m_text = text;
            // The cached point-based bounds depend only on text, font and format, so they can be
            // built before the transform exists.
            _updatePointBasedTextBounds();

            m_editingText = false;
            m_transform = new CyMatrix(CyShape.GetMatrixMoveBy(location));

            // Assigned last because the Box setter recalculates bounds from the transform and
            // raises the shape-changed notification.
            Box = box;
        }

        public CyTextShape(string text, PointF location, Font font, StringFormat format)
            : this(text, location, font.Size, font.FontFamily, font.Style, format)
        {
        }

        /// <summary>
        /// bounds.Location is also passed as the location, but the non-empty box branch replaces it
        /// with the box corner anyway.
        /// </summary>
        public CyTextShape(string text, RectangleF bounds, Font font, StringFormat format)
            : this(text, bounds.Location, bounds, font.Size, font.FontFamily, font.Style, format)
        {
        }

        /// <summary>
        /// An empty box makes the shape point-anchored at location.
        /// </summary>
        public CyTextShape(string text, PointF location, float size, FontFamily family, FontStyle style, StringFormat format)
            : this(text, location, RectangleF.Empty, size, family, style, format)
        {
        }

        /// <summary>
        /// With a non-empty bounds, the empty location is replaced by the box corner; with empty
        /// bounds the text is anchored at the world origin.
        /// </summary>
        public CyTextShape(string text, RectangleF bounds, float size, FontFamily family, FontStyle style, StringFormat format)
            : this(text, PointF.Empty, bounds, size, family, style, format)
        {
        }

        /// <summary>
        /// Every constructor path starts with multiline on; the clone constructor then copies the
        /// source's value over it.
        /// </summary>
        private void CtorInit()
        {
            m_multiline = true;
        }


        /// <summary>
        /// Copies text, size and box, and gives the clone its own CyMatrix built from the source's.
        /// The family is recreated by name, so a missing font falls back the same way as on load,
        /// and the format is cloned so the two shapes do not share it.
        /// </summary>
        protected CyTextShape(CyTextShape src, ICyCloneHelper helper)
            : base(src, helper)
        {
            CtorInit();

            m_box = src.m_box;
            m_emSize = src.m_emSize;
            m_text = src.m_text;

            m_transform = new CyMatrix(src.m_transform);


            m_multiline = src.m_multiline;

            TryCreateFontFamily(src.m_family.Name);
            m_style = src.m_style;
            m_format = (StringFormat)src.m_format.Clone();
            _updatePointBasedTextBounds();
            // Bounds are recalculated because the new transform and cached text bounds must be
            // reflected before the clone is used.
            pvt_SetBoundsAndRefresh();
         }

        /// <summary>
        /// Entry point for the clone framework; CallFixup is off because the constructor already
        /// rebuilds font, format and bounds.
        /// </summary>
        [CyClonerV2(CallFixup = false)]
        private CyTextShape Cloner(ICyCloneHelper helper)
        {
            CyTextShape ret = new CyTextShape(this, helper);
            return ret;
        }

        /// <summary>
        /// Creates the edit control on first use and hands over any character validator that was
        /// set while no control existed, clearing the parked copy.
        /// </summary>
        private CyTextShapeEditBox TextShapeEditBox
        {
            get
            {
                if (m_editTextBox == null)
                {
                    m_editTextBox = new CyTextShapeEditBox();
                    m_editTextBox.Size = new Size(100, 22);
                    m_editTextBox.CharValidatorDelegate = m_tempCharValidator;
                    m_tempCharValidator = null;
                }
                return m_editTextBox;
            }
        }






        /// <summary>
        /// Lazily created and never serialized; the history only describes the current edit session
        /// and is cleared at start and commit.
        /// </summary>
        [CyNonSerializable]
        private CyUndoMgr<CyTextEditUndoObj> m_undoStack;
        private CyUndoMgr<CyTextEditUndoObj> UndoStack
        {
            get
            {
                if (m_undoStack == null)
                {
                    m_undoStack = new CyUndoMgr<CyTextEditUndoObj>();
                }
                return m_undoStack;
            }
        }

        /// <summary>
        /// Write-only: the validator goes straight to a live edit box, or is parked in
        /// m_tempCharValidator until the TextShapeEditBox getter creates one.
        /// </summary>
        protected CyTextShapeEditBox.CharValidator EditCharValidatorDelegate
        {
            set
            {
                if (m_editTextBox != null)
                {
                    m_editTextBox.CharValidatorDelegate = value;
                }
                else
                {
                    m_tempCharValidator = value;
                }
            }
        }

        public bool IsEditingText
        {
            get { return m_editingText; }
            protected set { m_editingText = value; }
        }





        /// <summary>
        /// Left empty; restoring an edit snapshot is done in UpdateItem.
        /// </summary>
        void ICyUndoAction<CyTextEditUndoObj,object>.RemoveItem(CyTextEditUndoObj data, object tag)
        {
        }

        void ICyUndoAction<CyTextEditUndoObj,object>.InsertItem(CyTextEditUndoObj data, object tag)
        {
        }

        /// <summary>
        /// Restores a snapshot. TextChanged is detached while the text is set so that restoring
        /// does not record a new undo step, and reattached after the selection is put back.
        /// </summary>
        void ICyUndoAction<CyTextEditUndoObj,object>.UpdateItem(CyTextEditUndoObj activeData, CyTextEditUndoObj data, object tag)
        {
            TextShapeEditBox.TextChanged -= m_editTextBox_TextChanged;

            m_currentState = data;
            _updateTextEdit(m_currentState.FontFamily, m_currentState.EmSize, m_currentState.FontStyle, m_currentState.ForeColor, m_currentState.Alignment);
            TextShapeEditBox.Text = m_currentState.Text;
            TextShapeEditBox.DeselectAll();
            TextShapeEditBox.SelectionStart = m_currentState.SelectionStart;
            TextShapeEditBox.SelectionLength = m_currentState.SelectionLength;

            TextShapeEditBox.TextChanged += m_editTextBox_TextChanged;
        }





        /// <summary>
        /// Subscription is guarded by m_lock.
        /// </summary>
        public event EventHandler<CyHandlableEventArgs> NotMultilineAndEnterPressed
        {
            add { lock (m_lock) { m_notMultilineAndEnterPressed += value; } }
            remove { lock (m_lock) { m_notMultilineAndEnterPressed -= value; } }
        }

        /// <summary>
        /// The undo manager hands the earlier snapshot back through UpdateItem, which reapplies it
        /// to the edit box.
        /// </summary>
        public void UndoTextEdit()
        {
            UndoStack.Undo();
        }

        public void RedoTextEdit()
        {
            UndoStack.Redo();
        }

        /// <summary>
        /// Cut and copy are offered only while an edit is in progress.
        /// </summary>
        public bool CanCutTextEdit
        {
            get { return IsEditingText; }
        }

        public bool CanCopyTextEdit
        {
            get { return CanCutTextEdit; }
        }

        public bool CanDeleteTextEdit
        {
            // Always false, whatever the edit state.
            get { return false; }
        }

        public bool CanUndoEditText
        {
            get { return UndoStack.CanUndo(); }
        }

        public bool CanRedoEditText
        {
            get { return UndoStack.CanRedo(); }
        }

        /// <summary>
        /// Commits whatever the edit box currently holds.
        /// </summary>
        public virtual Color CommitTextEdit()
        {
            return CommitTextEdit(TextShapeEditBox.Text);
        }

        /// <summary>
        /// Writes the edit session back to the shape and tears down the edit box; returns the edit
        /// box text colour so the caller can apply it, as the shape's fill is not changed here.
        /// </summary>
        public virtual Color CommitTextEdit(string newText)
        {
            IsEditingText = false;
            Canvas.SuspendRendering();

            FontSettings = TextShapeEditBox.Font;

            StringAlignment currentEditAlignment = StringFormat.Alignment;
            StringAlignment originalAlignment = m_currentAlignment;

            // Edits only change m_currentAlignment, so the format's alignment is compared with it
            // before being overwritten.
            StringFormat.Alignment = m_currentAlignment;

            // When alignment changed, the anchor is recomputed from the edit box's client position
            // and size so the text stays where it was shown; for Far it moves to the box's right
            // edge.
            if (currentEditAlignment != originalAlignment)
            {
                PointF newLoc = GetNewTextLocation(TextShapeEditBox.Location, TextShapeEditBox.ClientSize);
                MoveTo(newLoc);
            }
            // SetEditText validates first, so empty text leaves the previous text in place.
            SetEditText(newText);


            // Read before the edit box is disposed below.
            Color finalTextColor = TextShapeEditBox.ForeColor;


            // Handlers are detached so the disposed control raises nothing back into this shape.
            Canvas.Controls.Remove(TextShapeEditBox);
            TextShapeEditBox.ContentsResized -= m_editTextBox_ContentsResized;
            TextShapeEditBox.TextChanged -= m_editTextBox_TextChanged;
            TextShapeEditBox.EnterPressed -= m_editTextBox_EnterPressed;
            Canvas.ZoomScaleChanged -= Canvas_ZoomScaleChanged;
            m_editTextBox.Dispose();
            m_editTextBox = null;

            // Recalculates cached bounds and raises the change while rendering is still suspended,
            // so the canvas redraws once.
            Update();
            Canvas.ResumeRendering();

            // The history refers to edit box states that no longer exist.
            UndoStack.Clear();
            return finalTextColor;
        }

        /// <summary>
        /// Compares the shape's stored font, alignment, text and fill colour with the edit box and
        /// returns true at the first difference.
        /// </summary>
        public bool HasBeenEdited()
        {
            if (!FontFamily.Equals(TextShapeEditBox.Font.FontFamily))
            {
                return true;
            }
            if (EmSize != TextShapeEditBox.Font.Size)
            {
                return true;
            }
            if (FontStyle != TextShapeEditBox.Font.Style)
            {
                return true;
            }
            // Alignment is compared against m_currentAlignment because edits change only that
            // field, not the format.
            if (StringFormat.Alignment != m_currentAlignment)
            {
                return true;
            }
            if (EditText != TextShapeEditBox.Text)
            {
                return true;
            }
            if (((SolidBrush)StyleNormal.Fill).Color != TextShapeEditBox.ForeColor)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Discards the edit box without writing anything to the shape; does nothing when no edit
        /// is in progress.
        /// </summary>
        public virtual void CancelTextEdit()
        {
            if (IsEditingText)
            {
                IsEditingText = false;
                Canvas.Controls.Remove(TextShapeEditBox);
                TextShapeEditBox.ContentsResized -= m_editTextBox_ContentsResized;
                TextShapeEditBox.TextChanged -= m_editTextBox_TextChanged;
                TextShapeEditBox.EnterPressed -= m_editTextBox_EnterPressed;
                Canvas.ZoomScaleChanged -= Canvas_ZoomScaleChanged;
                m_editTextBox.Dispose();
                m_editTextBox = null;
            }
        }

        protected virtual void OnNotMultilineAndEnterPressed(CyHandlableEventArgs e)
        {
            CyBasic.RaiseEvent(m_notMultilineAndEnterPressed, this, e);
        }

        /// <summary>
        /// Opens a fresh edit box over the shape, with the given text colour and alignment.
        /// </summary>
        public void StartTextEdit(Color color, StringAlignment alignment)
        {
            IsEditingText = true;
            // Any earlier control is disposed so the TextShapeEditBox getter builds a new one.
            if (m_editTextBox != null)
            {
                m_editTextBox.Dispose();
                m_editTextBox = null;
            }


            TextShapeEditBox.BackColor = Color.LightYellow;
            TextShapeEditBox.ContentsResized += m_editTextBox_ContentsResized;
            TextShapeEditBox.EnterPressed += m_editTextBox_EnterPressed;
            TextShapeEditBox.Font = new Font(FontFamily, m_emSize, FontStyle);
            TextShapeEditBox.ForeColor = color;
            // Word wrap and scroll bars are enabled only for box-based text; point text grows
            // instead through ContentsResized.
            TextShapeEditBox.WordWrap = IsBoxBasedText;
            TextShapeEditBox.ZoomFactor = Canvas.ZoomScale;
            TextShapeEditBox.BorderStyle = BorderStyle.Fixed3D;
            TextShapeEditBox.ScrollBars = IsBoxBasedText ? RichTextBoxScrollBars.Both : RichTextBoxScrollBars.None;

            // Prefers the current text, then DefaultEditText; if both are empty the empty current
            // text is used.
            if (!string.IsNullOrEmpty(EditText))
            {
                TextShapeEditBox.Text = EditText;
            }
            else  if (!string.IsNullOrEmpty(DefaultEditText))
            {
                TextShapeEditBox.Text = DefaultEditText;
            }
            else
            {
                TextShapeEditBox.Text = EditText;
            }
            // All text starts selected so that typing replaces it.
            TextShapeEditBox.SelectAll();

            m_currentAlignment = alignment;
            TextShapeEditBox.SelectionAlignment = GetAlignment(alignment);

            // The world anchor from which the edit box is placed; zoom changes and alignment edits
            // recompute the box from it.
            m_editTextLoc = Location;
            Rectangle dim = GetEditBoxDimensions(alignment, TextShapeEditBox);
            TextShapeEditBox.ClientSize = dim.Size;
            TextShapeEditBox.Location = dim.Location;

            Canvas.Controls.Add(TextShapeEditBox);
            TextShapeEditBox.Focus();
            Canvas.ZoomScaleChanged += Canvas_ZoomScaleChanged;

            UndoStack.Clear();
            // The first snapshot is taken before TextChanged is hooked, so filling the box above
            // records no undo step.
            m_currentState = new CyTextEditUndoObj(
                    TextShapeEditBox.Font.FontFamily, TextShapeEditBox.Font.Size, TextShapeEditBox.Font.Style,
                    m_currentAlignment, TextShapeEditBox.ForeColor, TextShapeEditBox.Text,
                    TextShapeEditBox.SelectionStart, TextShapeEditBox.SelectionLength);

            TextShapeEditBox.TextChanged += m_editTextBox_TextChanged;
        }

        /// <summary>
        /// Keeps the edit box scaled and positioned over the text when the canvas zoom changes.
        /// </summary>
        private void Canvas_ZoomScaleChanged(object sender, EventArgs e)
        {
            TextShapeEditBox.ZoomFactor = Canvas.ZoomScale;

            Rectangle dim = GetEditBoxDimensions(m_currentAlignment, TextShapeEditBox);
            TextShapeEditBox.ClientSize = dim.Size;
            TextShapeEditBox.Location = dim.Location;
        }

        public void CopyEditText()
        {
            TextShapeEditBox.Copy();
        }

        public void CutEditText()
        {
            TextShapeEditBox.Cut();
        }

        public void PasteEditText()
        {
            TextShapeEditBox.Paste();
        }

        public void DeleteEditText()
        {
            // Replaces the selection with nothing, which the TextChanged handler records as an
            // undo step.
            TextShapeEditBox.SelectedText = string.Empty;
        }

        public void FocusEditBox()
        {
            TextShapeEditBox.Focus();
        }

        /// <summary>
        /// Validates the text currently in the edit box.
        /// </summary>
        public CyErr ValidateContents()
        {
            string text = TextShapeEditBox.Text;
            return ValidateContents(text);
        }

        /// <summary>
        /// Validates whether an edit is possible
        /// </summary>
        public virtual CyErr ValidateContents(string text)
        {
            // text box doesn't like to be empty!
            if (string.IsNullOrEmpty(text))
            {
                // Returned for null or empty text.
                return new CyErr("Text cannot be empty. To remove the text shape, delete it.");
            }
            return CyErr.Ok;
        }

        /// <summary>
        /// Starts editing with the shape's fill colour and the format's alignment; the fill must be
        /// a SolidBrush.
        /// </summary>
        public virtual void StartTextEdit()
        {
            StartTextEdit(((SolidBrush)StyleNormal.Fill).Color, StringFormat.Alignment);
        }





        /// <summary>
        /// Applies formatting to the edit box as one undo step. AboutToModify receives the snapshot
        /// before the change, and the same snapshot object is then updated in place to the new
        /// state.
        /// </summary>
        public void UpdateTextEdit(FontFamily fontFamily, float emSize, FontStyle style, Color foreColor, StringAlignment alignment)
        {
            UndoStack.AboutToModify(this, m_currentState);

            _updateTextEdit(fontFamily, emSize, style, foreColor, alignment);

            m_currentState.Update(
                    TextShapeEditBox.Font.FontFamily, TextShapeEditBox.Font.Size, TextShapeEditBox.Font.Style,
                    m_currentAlignment, TextShapeEditBox.ForeColor, TextShapeEditBox.Text,
                    TextShapeEditBox.SelectionStart, TextShapeEditBox.SelectionLength);
        }

        /// <summary>
        /// Applies font, colour and alignment to all of the edit box text, then restores the caret
        /// and selection the user had.
        /// </summary>
        private void _updateTextEdit(FontFamily fontFamily, float emSize, FontStyle style, Color foreColor, StringAlignment alignment)
        {
            int selStart = TextShapeEditBox.SelectionStart;
            int selLength = TextShapeEditBox.SelectionLength;

            // Selecting everything makes the alignment apply to every paragraph of the rich text.
            TextShapeEditBox.SelectAll();
            TextShapeEditBox.Font = new Font(fontFamily, emSize, style);
            TextShapeEditBox.ForeColor = foreColor;

            m_currentAlignment = alignment;
            TextShapeEditBox.SelectionAlignment = GetAlignment(alignment);

            // The anchor is recomputed with the new alignment already set, e.g. a box at client x
            // 100, 80 wide, centred gives an anchor at client x 140.
            m_editTextLoc = GetNewTextLocation(TextShapeEditBox.Location, TextShapeEditBox.Size);

            TextShapeEditBox.DeselectAll();
            TextShapeEditBox.SelectionStart = selStart;
            TextShapeEditBox.SelectionLength = selLength;
        }




        /// <summary>
        /// Changes the shape's font and alignment directly, without an edit box, and refreshes
        /// bounds once.
        /// </summary>
        public void UpdateText(FontFamily fontFamily, float emSize, FontStyle style, StringAlignment alignment)
        {
            m_family = fontFamily;
            m_style = style;
            m_emSize = emSize;
            m_format.Alignment = alignment;
            m_currentAlignment = alignment;

            Update();
        }

        /// <summary>
        /// Maps each of the three string alignments to the edit box's horizontal alignment and
        /// throws for any other value.
        /// </summary>
        private static HorizontalAlignment GetAlignment(StringAlignment alignment)
        {
            switch (alignment)
            {
                case StringAlignment.Far:
                    return HorizontalAlignment.Right;
                case StringAlignment.Near:
                    return HorizontalAlignment.Left;
                case StringAlignment.Center:
                    return HorizontalAlignment.Center;
                default:
                    throw new Exception("unknown enum");
            }
        }

        /// <summary>
        /// Enter is forwarded to subscribers only for single-line shapes.
        /// </summary>
        private void m_editTextBox_EnterPressed(object sender, CyHandlableEventArgs e)
        {
            if (!MultiLine)
            {
                OnNotMultilineAndEnterPressed(e);
            }
        }

        /// <summary>
        /// Returns the edit box rectangle in canvas client coordinates.
        /// </summary>
        private Rectangle GetEditBoxDimensions(StringAlignment alignment, CyTextShapeEditBox control)
        {
            // Box-based text uses its world edit bounds mapped to client space with the sides
            // rounded.
            if (IsBoxBasedText)
            {
                RectangleF rectBox = Canvas.WorldToClient(EditBounds);
                return CyGfxMethods.RoundRectSides(rectBox);
            }

            SizeF size;
            using (Graphics g = control.CreateGraphics())
            {
                // Text is measured in the unzoomed font and scaled by the zoom factor, then raised
                // to the zoomed minimum; 50 by 15 at zoom 1.5 gives 75 by 22.5, raised to 120 by
                // 31.5.
                size = g.MeasureString(control.Text, control.Font);

                size = new SizeF(size.Width * control.ZoomFactor, size.Height * control.ZoomFactor);
                if (size.Width < MinEditSize.Width * control.ZoomFactor)
                {
                    Size minEditSize = MinEditSize;
                    size.Width = minEditSize.Width * control.ZoomFactor;
                }
                if (size.Height < MinEditSize.Height * control.ZoomFactor)
                {
                    size.Height = MinEditSize.Height * control.ZoomFactor;
                }

                PointF location = Canvas.WorldToClient(m_editTextLoc);

                // The anchor marks the left, middle or right of the text, so the box is shifted
                // left by none, half or all of its width; centred at client x 300 and 120 wide
                // gives a left of 240.
                switch (alignment)
                {
                    case StringAlignment.Center:
                        location = new PointF(location.X - (size.Width / 2f), location.Y);
                        break;
                    case StringAlignment.Far:
                        location = new PointF(location.X - size.Width, location.Y);
                        break;
                    case StringAlignment.Near:
                        break;
                }

                // The same shift applies vertically, following the format's line alignment.
                switch (StringFormat.LineAlignment)
                {
                    case StringAlignment.Center:
                        location = new PointF(location.X, location.Y - (size.Height / 2f));
                        break;
                    case StringAlignment.Far:
                        location = new PointF(location.X, location.Y - size.Height);
                        break;
                    case StringAlignment.Near:
                        // do nothing
                        break;
                }

                RectangleF dim = new RectangleF(location, size);
                return Rectangle.Round(dim);
            }
        }

        /// <summary>
        /// Records an undo step only when the text differs from the last snapshot, so events that
        /// leave the text unchanged add nothing.
        /// </summary>
        private void m_editTextBox_TextChanged(object sender, EventArgs e)
        {
            if (m_currentState == null || m_currentState.Text != TextShapeEditBox.Text)
            {
                UndoStack.AboutToModify(this, m_currentState);

                // Reapplied so that typed or pasted text keeps the current paragraph alignment.
                TextShapeEditBox.SelectionAlignment = GetAlignment(m_currentAlignment);

                m_currentState.Update(
                        TextShapeEditBox.Font.FontFamily, TextShapeEditBox.Font.Size, TextShapeEditBox.Font.Style,
                        m_currentAlignment, TextShapeEditBox.ForeColor, TextShapeEditBox.Text,
                        TextShapeEditBox.SelectionStart, TextShapeEditBox.SelectionLength);
            }
        }

        /// <summary>
        /// Grows a point-anchored edit box to fit its content while keeping the aligned edge fixed;
        /// box-based text scrolls instead.
        /// </summary>
        private void m_editTextBox_ContentsResized(object sender, ContentsResizedEventArgs e)
        {
            if (!IsBoxBasedText)
            {
                TextShapeEditBox.SuspendLayout(); // if we don't suspend layout, creates recursion

                Rectangle oldBounds = TextShapeEditBox.Bounds;
                Size newSize = new Size();

                /*
                 * Even after preventing layout with SuspendLayout call, setting the size, then the
                 * location sometimes causes problems because the control goes off the visible part
                 * of the screen and can prevent receiving the resize event since the mouse can be
                 * off the control already. By forcing the size to be the max of the new size
                 * and the old size, the control does not move positions and does not receive
                 * size events that is caused by changing position.
                 */

                newSize.Width = Math.Max(TextShapeEditBox.ClientSize.Width, e.NewRectangle.Width);
                // Width and height never shrink during an edit session.
                newSize.Height = Math.Max(TextShapeEditBox.ClientSize.Height, e.NewRectangle.Height);
                TextShapeEditBox.ClientSize = newSize;
                // Growth is shifted so the anchor stays put: a box growing from 100 to 140 wide
                // moves left by 40 for Far and by 20 for Center.
                switch (m_currentAlignment)
                {
                    case StringAlignment.Center:
                        TextShapeEditBox.Location = new Point(TextShapeEditBox.Location.X + ((oldBounds.Width - TextShapeEditBox.Width) / 2), TextShapeEditBox.Location.Y);
                        break;
                    case StringAlignment.Far:
                        TextShapeEditBox.Location = new Point(TextShapeEditBox.Location.X + (oldBounds.Width - TextShapeEditBox.Width), TextShapeEditBox.Location.Y);
                        break;
                    case StringAlignment.Near:
                        // do nothing
                        break;
                }

                TextShapeEditBox.ResumeLayout();
            }
        }

        /// <summary>
        /// Text offered when an edit starts and the shape's own text is empty; not serialized.
        /// </summary>
        [CyNonSerializable]
        private string m_defaultEditText;
        public string DefaultEditText
        {
            get { return m_defaultEditText; }
            set { m_defaultEditText = value; }
        }

        /// <summary>
        /// Inverse of the edit box placement: from the box's left edge in client coordinates, adds
        /// none, half or all of its width by alignment, converts that X to world, and keeps the
        /// current world Y.
        /// </summary>
        private PointF GetNewTextLocation(PointF boxLocationInClientCood, SizeF boxSizeInClientCoord)
        {
            if (IsBoxBasedText)
            {
                // Box-based text keeps its anchor, since alignment acts inside the box.
                return Location;
            }

            float additionalOffset = 0f;
            switch (m_currentAlignment)
            {
                case StringAlignment.Center:
                    additionalOffset = boxSizeInClientCoord.Width / 2f;
                    break;
                case StringAlignment.Far:
                    additionalOffset = boxSizeInClientCoord.Width;
                    break;
                case StringAlignment.Near:
                    additionalOffset = 0f;
                    break;
            }

            PointF worldBase = Canvas.ClientToWorld(new PointF(boxLocationInClientCood.X + additionalOffset, 0f));
            worldBase.Y = Location.Y;


            return worldBase;

        }
        #region EditProperties


        /// <summary>
        /// Point text aligns by its anchor point alone, as a zero-size rectangle.
        /// </summary>
        public override RectangleF AlignBounds
        {
            get
            {
                if (!IsBoxBasedText)
                {
                    return new RectangleF(Location, SizeF.Empty);
                }
                return base.AlignBounds;
            }
        }

        public override string UserFriendlyIdentification
        {
            get
            {
                // Only "\n" is replaced, so the identification stays on one line for text with
                // newline breaks.
                return string.Format("Text [{0}]", DisplayText.Replace("\n", " "));
            }
        }

        /// <summary>
        /// Only box-based text takes part in global editing.
        /// </summary>
        public override bool CanEditGlobally
        {
            get { return IsBoxBasedText; }
        }
        #endregion

        #region shape implemetation

        /// <summary>
        /// Returns the live matrix, so the transform methods below change the shape in place.
        /// </summary>
        protected Matrix Transform
        {
            get { return m_transform.Matrix; }
        }

        /// <summary>
        /// The translation part of the transform, which is the anchor for point text and the box
        /// origin for box-based text.
        /// </summary>
        public override PointF Location
        {
            get { return new PointF(Transform.OffsetX, Transform.OffsetY); }
        }

        /// <summary>
        /// Hit tests and containment use EditBounds, the axis-aligned rectangle around the
        /// transformed text, so rotated text is hit anywhere in that rectangle.
        /// </summary>
        public override bool IsHitting(PointF pt_world)
        {
            return EditBounds.Contains(pt_world);
        }

        public override bool ContainedIn(RectangleF rect)
        {
            return rect.Contains(EditBounds);
        }

        public override bool IntersectsWith(RectangleF rect)
        {
            return rect.IntersectsWith(EditBounds);
        }

        /// <summary>
        /// The glyph path exists only for this call and is disposed and cleared after the base
        /// draw.
        /// </summary>
        public override void pvt_Draw(PaintEventArgs e, CyStyle style)
        {
            if (Visible)
            {
                _buildGPathForDrawing();
                base.pvt_Draw(e, style);
                m_gpath.Dispose();
                m_gpath = null;
            }
        }

        /// <summary>
        /// Box-based text is laid out and wrapped inside Box; point text is laid out at the origin.
        /// Either path is then mapped to world space by the transform.
        /// </summary>
        private void _buildGPathForDrawing()
        {
            m_gpath = new GraphicsPath();

            if (IsBoxBasedText)
            {
                m_gpath.AddString(DisplayText, m_family, (int)m_style, m_emSize, Box, m_format);
            }
            else
            {
                m_gpath.AddString(DisplayText, m_family, (int)m_style, m_emSize, PointF.Empty, m_format);
            }
            m_gpath.Transform(Transform);
        }

        #region My defined functions

        /// <summary>
        /// Caches the untransformed bounds of point text; box-based text needs none because Box
        /// serves instead.
        /// </summary>
        protected void _updatePointBasedTextBounds()
        {
            if (!IsBoxBasedText)
            {
                // A space leaves no outline in a path, so swapping spaces for dots lets leading
                // and trailing spaces count toward the width.
                string correctedString = DisplayText.Replace(' ', '.'); // spaces are important: courier.
                if (string.IsNullOrEmpty(correctedString))
                {
                    // An empty string would give empty bounds; a single dot still gives a line
                    // height.
                    correctedString = ".";
                }
                // get at least the height of strings
                using (m_gpath = new GraphicsPath())
                {
                    m_gpath.AddString(correctedString, m_family, (int)m_style, m_emSize, PointF.Empty, m_format);
                    m_initialPointBasedTextBounds = m_gpath.GetBounds();
                }
                m_gpath = null;
            }
        }

        #endregion

        /// <summary>
        /// Maps the untransformed rectangle through the transform and normalises it, so a
        /// horizontal flip that makes the width negative still gives a usable rectangle.
        /// </summary>
        public override RectangleF pvt_CalcEditBounds()
        {
            RectangleF unrotatedAndOffBounds = IsBoxBasedText ? Box : m_initialPointBasedTextBounds; // Use string value to determine width and height
            unrotatedAndOffBounds = CyGfxMethods.ApplyTransform(Transform, unrotatedAndOffBounds);
            unrotatedAndOffBounds = CyGfxMethods.MakeWidthHeightPositive(unrotatedAndOffBounds);
            return unrotatedAndOffBounds;
        }

        /// <summary>
        /// Pads the edit bounds by the outline width so the outline is inside the redraw area; a
        /// null style or one without an outline uses the default style.
        /// </summary>
        public override RectangleF pvt_CalcDisplayBounds(CyStyle style)
        {
            RectangleF bounds = pvt_CalcEditBounds();

            CyStyle s = style;

            if(s == null || s.Outline == null)
            {
                s = CyGfxMethods.DefaultStyle;
            }

            bounds.Inflate(s.OutlineWidth, s.OutlineWidth);
            return bounds;
        }

        /// <summary>
        /// Each transform is appended in world space, then bounds are refreshed and listeners
        /// notified, in that order.
        /// </summary>
        public override void pvt_SingleFlipHorizontalAt(PointF pt)
        {
            Matrix flip = CyShape.GetMatrixFlipHorizontalAt(pt);
            Transform.Multiply(flip, MatrixOrder.Append);
            pvt_SetBoundsAndRefresh();
            pvt_OnShapeChanged();
        }

        public override void pvt_SingleFlipVerticalAt(PointF pt)
        {
            Matrix flip = CyShape.GetMatrixFlipVerticalAt(pt);
            Transform.Multiply(flip, MatrixOrder.Append);
            pvt_SetBoundsAndRefresh();
            pvt_OnShapeChanged();
        }

        public override void pvt_SingleMoveBy(float deltaX, float deltaY)
        {
            Matrix move = CyShape.GetMatrixMoveBy(deltaX, deltaY);
            Transform.Multiply(move, MatrixOrder.Append);
            pvt_SetBoundsAndRefresh();
            pvt_OnShapeChanged();
        }

        public override void pvt_SingleRotateAt(float degrees, PointF center)
        {
            Matrix rotate = CyShape.GetMatrixRotateAt(degrees, center);
            Transform.Multiply(rotate, MatrixOrder.Append);
            pvt_SetBoundsAndRefresh();
            pvt_OnShapeChanged();
        }

        /// <summary>
        /// Point text is scaled through the matrix. Box-based text gets only the translation the
        /// scale would cause, while Box is resized, so wrapped glyphs keep their size and rewrap.
        /// </summary>
        public override void pvt_SingleScaleAt(float scaleX, float scaleY, PointF center)
        {
            Matrix scale = CyShape.GetMatrixScaleAt(scaleX, scaleY, center);
            // Ok, scaling the text is complicated because if we just set the matrix, the text becomes
            // much larger than the box contains.
            // To solve this problem, we want to extract the scaling and rotating effect, but not
            // including the translating effect, then manually scale down the "Box" rectangle.
            // That way, the text stays centered in the middle, but does not exceed the boundaries
            // of the Box.

            if (IsBoxBasedText)
            {
                // With Prepend the current transform acts first, so scale now holds the combined
                // mapping; the change in its offset is the move applied below.
                scale.Multiply(Transform, MatrixOrder.Prepend);
                float deltaX = scale.OffsetX - Transform.OffsetX;
                float deltaY = scale.OffsetY - Transform.OffsetY;

                // Does the extra work to make sure the text wraps perfectly
                Transform.Translate(deltaX, deltaY, MatrixOrder.Append);

                // subtracting the offset x and y from the result takes care of the initial offsetX/Y from the box

                PointF testWidth = CyGfxMethods.ApplyTransformVector(scale, new PointF(Box.Width, 0));
                // New width is the length of the mapped width edge; Box 100 by 50 with scale 2 by
                // 1 and no rotation gives (200,0), so 200, while the height edge gives (0,50), so
                // 50.
                float newWidth;
                if (testWidth.Y == 0)
                {
                    newWidth = Math.Abs(testWidth.X);
                }
                else if (testWidth.X == 0)
                {
                    newWidth = Math.Abs(testWidth.Y);
                }
                else
                {
                    newWidth = (float)Math.Sqrt((testWidth.X * testWidth.X) + (testWidth.Y * testWidth.Y));
                }


                PointF testHeight = CyGfxMethods.ApplyTransformVector(scale, new PointF(0, Box.Height));
                float newHeight;
                if (testHeight.X == 0)
                {
                    newHeight = Math.Abs(testHeight.Y);
                }
                else if (testHeight.Y == 0)
                {
                    newHeight = Math.Abs(testHeight.X);
                }
                else
                {
                    newHeight = (float)Math.Sqrt((testHeight.X * testHeight.X) + (testHeight.Y * testHeight.Y));
                }

                // The Box setter refreshes bounds and notifies, which the point-text branch does
                // explicitly.
                Box = new RectangleF(Box.X, Box.Y, newWidth, newHeight);
            }
            else
            {
                Transform.Multiply(scale, MatrixOrder.Append);
                pvt_SetBoundsAndRefresh();
                pvt_OnShapeChanged();
            }
        }

        /// <summary>
        /// Does nothing for text shapes.
        /// </summary>
        protected override void ApplyScaleEditMode(Graphics g)
        {
        }

        #endregion



        #region Initialization

        /// <summary>
        /// Guards only the subscription of NotMultilineAndEnterPressed.
        /// </summary>
        [CyNonSerializable]
        private readonly object m_lock = new object();

        /// <summary>
        /// The cached text bounds are rebuilt first because the bounds refresh reads them.
        /// </summary>
        protected void Update()
        {
            _updatePointBasedTextBounds();
            pvt_SetBoundsAndRefresh();
            pvt_OnShapeChanged();
        }

        /// <summary>
        /// The setter refreshes and notifies on every assignment, even when the value is unchanged.
        /// </summary>
        protected RectangleF Box
        {
            get { return m_box.RectangleF; }
            set
            {
                m_box.RectangleF = value;
                pvt_SetBoundsAndRefresh();
                pvt_OnShapeChanged();
            }
        }

        /// <summary>
        /// Empty means all four values are zero, so Box (0,0,0,0) is point text while (0,0,10,0) is
        /// box-based.
        /// </summary>
        public bool IsBoxBasedText
        {
            get { return Box != RectangleF.Empty; }
        }

        /// <summary>
        /// The style, format and family setters refresh only when the new value differs from the
        /// stored one.
        /// </summary>
        public FontStyle FontStyle
        {
            get { return m_style; }
            set
            {
                if (m_style != value)
                {
                    m_style = value;
                    Update();
                }
            }
        }

        public StringFormat StringFormat
        {
            get { return m_format; }
            set
            {
                if (m_format != value)
                {
                    m_format = value;
                    Update();
                }
            }
        }

        public FontFamily FontFamily
        {
            get { return m_family; }
            set
            {
                if (m_family != value)
                {
                    m_family = value;
                    Update();
                }
            }
        }

        /// <summary>
        /// The getter builds a new Font on each call, which the caller owns and must dispose; the
        /// setter refreshes once when any of family, style or size differs.
        /// </summary>
        public Font FontSettings
        {
            get
            {
                return new Font(FontFamily, EmSize, FontStyle);
           }

            set
            {
                if (m_family != value.FontFamily ||
                    m_style != value.Style ||
                    m_emSize != value.Size)
                {
                    m_family = value.FontFamily;
                    m_style = value.Style;
                    m_emSize = value.Size;
                    Update();
                }
            }
        }

        /// <summary>
        /// Refreshes on every assignment, changed or not.
        /// </summary>
        public float EmSize
        {
            get { return m_emSize; }
            set
            {
                m_emSize = value;
                Update();
            }
        }

        /// <summary>
        /// Reflects the alignment chosen during an edit, which can differ from
        /// StringFormat.Alignment until commit.
        /// </summary>
        public StringAlignment Alignment
        {
            get { return m_currentAlignment; }
        }

        /// <summary>
        /// The fill must be a SolidBrush, or the cast throws.
        /// </summary>
        public Color Color
        {
            get { return ((SolidBrush)StyleNormal.Fill).Color; }
        }

        /// <summary>
        /// Affects only whether Enter raises NotMultilineAndEnterPressed.
        /// </summary>
        public bool MultiLine
        {
            get { return m_multiline; }
            set { m_multiline = value; }
        }

        /// <summary>
        /// Text that is drawn and measured; setting it refreshes bounds only when it changes.
        /// </summary>
        public virtual string DisplayText
        {
            get { return m_text; }
            protected set
            {
                if (m_text != value)
                {
                    m_text = value;
                    Update();
                }
            }
        }

        /// <summary>
        /// Reads the field rather than the property, so it never creates an edit box; returns false
        /// with null text when no edit is open.
        /// </summary>
        public bool GetTextEditControlText(out string text)
        {
            if (m_editTextBox != null)
            {
                text = m_editTextBox.Text;
                return true;
            }
            else
            {
                text = null;
                return false;
            }
        }

        /// <summary>
        /// By default the edited text is the displayed text; subclasses can override both to
        /// differ.
        /// </summary>
        public virtual string EditText
        {
            get
            {
                return DisplayText;
            }
            protected set
            {
                DisplayText = value;
            }
        }
        /// <summary>
        /// On failed validation the error is returned and the text is left unchanged.
        /// </summary>
        public CyErr SetEditText(string value)
        {
            CyErr err = ValidateContents(value);
            if (err.IsNotOK)
            {
                return err;
            }
            EditText = value;
            return CyErr.Ok;
        }

        /// <summary>
        /// Both Jam methods set text without validation, so they accept empty text.
        /// </summary>
        public void JamDisplayText(string value)
        {
            DisplayText = value;
        }

        public void JamEditText(string value)
        {
            EditText = value;
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Family, style and format are not serializable fields, so they are packed into m_serData,
        /// which is serialized in their place.
        /// </summary>
        [CyOnBeforeSerializationV2]
        private void BeforeSerializeV2(CyArchiver ar)
        {
            m_serData = new CyTextShapeSerHelper(m_family.Name, m_style, m_format);
        }

        /// <summary>
        /// Drops the helper once writing is done.
        /// </summary>
        [CyOnAfterSerializationV2]
        private void AfterSerializeV2(CyArchiver ar)
        {
            m_serData = null;
        }

        /// <summary>
        /// Rebuilds family (with fallback), style and format from the helper, caches text bounds,
        /// then applies version-specific fixup before releasing the helper.
        /// </summary>
        [CyOnDeserializationFixupV2]
        private void DeserializeFixupV2(CyInstanceDesc id, CyClassDesc cd)
        {
            TryCreateFontFamily(m_serData.m_familyName);
            m_style = m_serData.m_style;
            m_format = m_serData.m_format.GetFormat();
            _updatePointBasedTextBounds();
            FinishFixup(id, cd);
            m_serData = null;
        }

        #region Version 1

        /// <summary>
        /// Version 1 layout: the family name as a char array and each format and style enum as its
        /// ToString name, read back by DeserializeFixup under the same keys.
        /// </summary>
        [CyOnBeforeSerialization]
        private void BeforeSerialize(CyInstanceDesc id, CyClassDesc  cd)
        {
            // store singleton data
            id.SetCustomField(cd, "family_data", m_family.Name.ToCharArray());
            // save each format object
            id.SetCustomField(cd, "format_data_alignment", m_format.Alignment.ToString());
            id.SetCustomField(cd, "format_data_flags", m_format.FormatFlags.ToString());
            id.SetCustomField(cd, "format_data_hotkey", m_format.HotkeyPrefix.ToString());
            id.SetCustomField(cd, "format_data_lineAlign", m_format.LineAlignment.ToString());
            id.SetCustomField(cd, "format_data_trimming", m_format.Trimming.ToString());

            id.SetCustomField(cd, "font_style", m_style.ToString());
        }


        /// <summary>
        /// Enum.Parse accepts the names written by BeforeSerialize, including combined flags such
        /// as "Bold, Italic", and throws on an unknown name.
        /// </summary>
        [CyOnDeserializationFixup] // #2041 upgrade 2.0 to 3.0
        private void DeserializeFixup(CyInstanceDesc id, CyClassDesc cd)
        {
            char[] famName = (char[])id.GetCustomField(cd, "family_data");
            TryCreateFontFamily(new string( famName));
            m_format = new StringFormat();

            string type = (string)id.GetCustomField(cd, "format_data_alignment");
            m_format.Alignment = (StringAlignment)Enum.Parse(typeof(StringAlignment), type);
            // Keeps the edit alignment in step with the loaded format.
            m_currentAlignment = m_format.Alignment;

            type = (string)id.GetCustomField(cd, "format_data_flags");
            m_format.FormatFlags = (StringFormatFlags)Enum.Parse(typeof(StringFormatFlags), type);

            type = (string)id.GetCustomField(cd, "format_data_hotkey");
            m_format.HotkeyPrefix = (System.Drawing.Text.HotkeyPrefix)Enum.Parse(typeof(System.Drawing.Text.HotkeyPrefix), type);

            type = (string)id.GetCustomField(cd, "format_data_lineAlign");
            m_format.LineAlignment = (StringAlignment)Enum.Parse(typeof(StringAlignment), type);

            type = (string)id.GetCustomField(cd, "format_data_trimming");
            m_format.Trimming = (StringTrimming)Enum.Parse(typeof(StringTrimming), type);

            type = (string)id.GetCustomField(cd, "font_style");
            m_style = (FontStyle)Enum.Parse(typeof(FontStyle), type);

            FinishFixup(id, cd);
        }

        #endregion

        /// <summary>
        /// Version 1 moves the shape to its stored m_x and m_y and then continues into the version
        /// 2 path; version 2 only refreshes bounds, and any other version throws.
        /// </summary>
        private void FinishFixup(CyInstanceDesc id, CyClassDesc cd)
        {
            switch (cd.Version)
            {
                // Version 1 was saved before the matrix change: move the shape to its stored position
                case 1:
                    {
                        float x = (float)id.GetFieldValue("m_x", cd);
                        float y = (float)id.GetFieldValue("m_y", cd);
                        MoveTo(new PointF(x, y));
                    }
                    goto case 2;
                default:
                    {
                        throw new Exception("Unsupported version encountered.");
                    }

                // ever since the matrix change, the columns that contain text shapes
                // don't have to do any transformations on the shapes to display them
                // correctly, just update it's bounds from the serialization process.
                case 2:
                    {
                        pvt_SetBoundsAndRefresh();
                    }
                    break;
            }
        }

        #endregion

        #region IDisposable Members
        /// <summary>
        /// The FontFamily constructor throws when the family is not installed; the shape then uses
        /// the generic sans-serif family and records the requested and substitute names in
        /// SubstitutedFonts and ReplaceFont.
        /// </summary>
        public void TryCreateFontFamily(string requiredFontFamily)
        {
            try
            {
                m_family = new FontFamily(requiredFontFamily);
            }
            catch
            {
                SubstitutedFonts = requiredFontFamily;
                m_family = new FontFamily(FontFamily.GenericSansSerif.Name);
                ReplaceFont = m_family.Name;
            }
        }

        /// <summary>
        /// The matrix and any open edit box are released only on explicit disposal, before the base
        /// disposes its own resources.
        /// </summary>
        protected override void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                if (m_transform != null)
                {
                    m_transform.Dispose();
                }

                if (m_editTextBox != null)
                {
                    m_editTextBox.Dispose();
                }
            }
            base.Dispose(wasUser);
        }
        #endregion

        #region Protected and Privated Data

        /// <summary>
        /// Snapshot of the edit box state for undo. It is mutable so m_currentState can be updated
        /// in place, while CopyForUndo gives the history an independent copy.
        /// </summary>
        [DebuggerDisplay("Text={Text}")]
        private class CyTextEditUndoObj : ICyUndoData
        {
            public FontFamily FontFamily { get; private set; }
            public float EmSize { get; private set; }
            public FontStyle FontStyle { get; private set; }
            public StringAlignment Alignment { get; private set; }
            public Color ForeColor { get; private set; }
            public string Text { get; private set; }
            public int SelectionStart { get; private set; }
            public int SelectionLength { get; private set; }

            public CyTextEditUndoObj(FontFamily fontFamily, float emSize, FontStyle fontStyle, StringAlignment alignment, Color foreColor, string text, int selectionStart, int selectionLength)
            {
                FontFamily = fontFamily;
                EmSize = emSize;
                FontStyle = fontStyle;
                Alignment = alignment;
                ForeColor = foreColor;
                Text = text;
                SelectionStart = selectionStart;
                SelectionLength = selectionLength;
            }

            /// <summary>
            /// Copies every field, sharing the same FontFamily instance.
            /// </summary>
            protected CyTextEditUndoObj(CyTextEditUndoObj src)
            {
                FontFamily = src.FontFamily;
                EmSize = src.EmSize;
                FontStyle = src.FontStyle;
                Alignment = src.Alignment;
                ForeColor = src.ForeColor;
                Text = src.Text;
                SelectionStart = src.SelectionStart;
                SelectionLength = src.SelectionLength;
            }

            /// <summary>
            /// Overwrites every field at once, so a snapshot always describes one consistent edit
            /// box state.
            /// </summary>
            internal void Update(FontFamily fontFamily, float emSize, FontStyle fontStyle, StringAlignment alignment, Color foreColor, string text, int selectionStart, int selectionLength)
            {
                FontFamily = fontFamily;
                EmSize = emSize;
                FontStyle = fontStyle;
                Alignment = alignment;
                ForeColor = foreColor;
                Text = text;
                SelectionStart = selectionStart;
                SelectionLength = selectionLength;
            }

            /// <summary>
            /// Called by the undo manager to keep the state before a change separate from the live
            /// snapshot.
            /// </summary>
            ICyUndoData ICyUndoData.CopyForUndo()
            {
                return new CyTextEditUndoObj(this);
            }
        }

        /// <summary>
        /// After construction Box sits at the origin and the transform carries the position.
        /// </summary>
        protected CyRectangleF m_box; // serialized
        protected float m_emSize;// serialized
        protected string m_text; // serialized
        protected CyMatrix m_transform; // serialized

        /// <summary>
        /// Rebuilt by name during fixup, falling back to sans serif when missing.
        /// </summary>
        [CyNonSerializable]
        protected FontFamily m_family;

        /// <summary>
        /// Its Alignment may lag m_currentAlignment while an edit is open.
        /// </summary>
        [CyNonSerializable]
        protected StringFormat m_format;

        [CyNonSerializable]
        protected FontStyle m_style;

        [CyNonSerializable]
        protected CyTextShapeEditBox m_editTextBox;

        private bool m_multiline;

        /// <summary>
        /// Alignment used by the edit box; copied into m_format on commit or UpdateText.
        /// </summary>
        [CyNonSerializable]
        private StringAlignment m_currentAlignment;

        /// <summary>
        /// World anchor from which the point-text edit box is placed.
        /// </summary>
        [CyNonSerializable]
        private PointF m_editTextLoc;

        [CyNonSerializable]
        private bool m_editingText;

        [CyNonSerializable]
        private event EventHandler<CyHandlableEventArgs> m_notMultilineAndEnterPressed;

        [CyNonSerializable]
        private CyTextShapeEditBox.CharValidator m_tempCharValidator;

        /// <summary>
        /// Latest snapshot of the edit box, updated in place after each recorded change.
        /// </summary>
        [CyNonSerializable]
        private CyTextEditUndoObj m_currentState;

        /// <summary>
        /// Glyph bounds of point text at the origin, before the transform.
        /// </summary>
        [CyNonSerializable]
        private RectangleF m_initialPointBasedTextBounds;

        #endregion

        /// <summary>
        /// Holds packed font and format data only between the before and after serialization hooks,
        /// and during version 2 fixup.
        /// </summary>
        private CyTextShapeSerHelper m_serData;
    }
}
