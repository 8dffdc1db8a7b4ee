/*
 * Edits one existing annotation at a time through a shared instance. StartEdit takes one of two
 * paths. If the annotation has a custom editor, that editor runs at once, its text is stored and
 * the commit delegate is called straight away. Otherwise the annotation's own text edit starts and
 * the tool listens for Enter. While the regular edit is active, the clipboard, undo and Can*
 * members pass through to the annotation. EndEdit validates and commits, CancelEdit detaches and
 * clears the state, and the static UpdateText reapplies font and alignment while keeping the left
 * edge fixed.
 */
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.GdeGfxlib;

namespace NorleNo.Gde.Common
{
    // This tool edits an existing CyAnnotation.
    public class CyAnnotationEditingTool
    {
        /// <summary>
        /// The annotation under edit. It is null before StartEdit and again after CancelEdit, so
        /// members that read it check m_started first.
        /// </summary>
        private CyAnnotation m_annotation;
        /// <summary>
        /// Text produced by a custom editor in StartEdit. It starts empty and CancelEdit does not
        /// reset it.
        /// </summary>
        private string m_newAnnotationText;

        /// <summary>
        /// True only while the regular, non-custom edit is active; the custom-editor path never
        /// sets it.
        /// </summary>
        private bool m_started;
        /// <summary>
        /// Set when a custom editor returns new text. CancelEdit clears it, and it can also be
        /// written through CustomEdited.
        /// </summary>
        private bool m_customEdited;

        /// <summary>
        /// Callback passed to StartEdit. It is invoked at once on the custom path, or later when
        /// Enter is pressed in a single-line annotation.
        /// </summary>
        private MethodInvoker m_attemptCommitEditDelegate;

        private static CyAnnotationEditingTool m_instance;

        public static CyAnnotationEditingTool Instance
        {
            // Created on first access and shared afterwards; apart from this, only a subclass can
            // call the protected constructor.
            get { return m_instance ?? (m_instance = new CyAnnotationEditingTool()); }
        }

        public bool CustomEdited
        {
            get { return m_customEdited; }
            set { m_customEdited = value; }
        }

        public CyAnnotation Annotation
        {
            get { return m_annotation; }
        }

        public string NewAnnotationText
        {
            get { return m_newAnnotationText; }
        }

        protected bool Started
        {
            get { return m_started; }
        }

        public bool EditorControlsFontStyle
        {
            get
            {
                // Reports false whenever no regular edit is active, which also keeps a null
                // annotation from being read.
                return m_started && m_annotation.EditorControlsFontStyle;
            }
        }

        public bool EditorControlsFontAlignment
        {
            get
            {
                return m_started && m_annotation.EditorControlsFontAlignment;
            }
        }

        protected CyAnnotationEditingTool()
        {
            m_annotation = null;
            m_newAnnotationText = string.Empty;
            m_started = false;
        }

        public void StartEdit(CyAnnotation ann, MethodInvoker attemptCommitEditDelegate)
        {
            m_annotation = ann;
            m_attemptCommitEditDelegate = attemptCommitEditDelegate;

            // We may need to show a custom annotation (funky one) in the sheet editor.  For this, we
            // call the custom editor (provided by the component).  This returns the new markup
            // which the sheet should display to the user.  If the return value is null, the component
            // doesn't want us to handle the annotation... fallback on the regular system.  If we return a string,
            // set it, otherwise fallback on the regular path.
            if (ann.CustomEditor != null)
            {
                // The custom editor's result decides the path: null means unchanged, and any
                // string counts as an edit, even one equal to the current text.
                var newText = ann.CustomEditor.Edit(ann);
                
                // treat null as it has not been modified
                // Editor must return new text on a change
                if (newText == null)
                {
                    newText = ann.DisplayText;
                }
                else
                {
                    m_customEdited = true;
                }

                m_newAnnotationText = newText;

                // make sure the text is editable after a custom edit
                // Otherwise user will not be able to click on the text and
                // edit. Annotation can be editted through the component customizer.
                if (m_customEdited)
                {
                    ann.StartTextEdit();
                }

                // Called before StartEdit returns, while m_started is still false, so a later
                // EndEdit neither validates nor commits anything.
                attemptCommitEditDelegate();
            }
            else
            {
                // Marks the regular path active, which enables the forwarding members, EndEdit's
                // validation and the detach in CancelEdit.
                m_started = true;

                // Attach.
                m_annotation.NotMultilineAndEnterPressed += m_annotation_NotMultilineAndEnterPressed;
                m_annotation.StartTextEdit();
            }
        }


        /// <summary>
        /// Static, so it works on any annotation, whether or not this tool is editing it.
        /// </summary>
        public static void UpdateText(
            CyAnnotation ann, 
            CyCanvas canvas,
            System.Drawing.FontFamily editorFontFamily,
            float editorEmSize,
            System.Drawing.Color editorFontColor,
            System.Drawing.FontStyle editorFontStyle,
            System.Drawing.StringAlignment editorAlignment)
        {
            System.Drawing.FontFamily fontFamily;
            float fontSize;
            System.Drawing.Color fontColor;
            System.Drawing.FontStyle fontStyle;
            // Font family, size, colour and style come as one group, either from the editor
            // controls or from the annotation itself.
            if (ann.EditorControlsFontStyle)
            {
                fontFamily = editorFontFamily;
                fontSize = editorEmSize;
                fontColor = editorFontColor;
                fontStyle = editorFontStyle;   
            }
            else
            {
                fontFamily = ann.FontFamily;
                fontSize = ann.EmSize;
                fontColor = ann.Color;
                fontStyle = ann.FontStyle;
            }

            // Falls back to the family's first available style when that family does not offer the
            // requested one, for example bold.
            if (!fontFamily.IsStyleAvailable(fontStyle))
            {
                fontStyle = CyBasic.GetFirstAvailableStyle(fontFamily);
            }

            System.Drawing.StringAlignment alignment;
            // Alignment is chosen separately, so an annotation may take its font from the editor
            // but keep its own alignment, or the reverse.
            if (ann.EditorControlsFontAlignment)
            {
                alignment = editorAlignment;
            }
            else
            {
                alignment = ann.Alignment;
            }

            float left;

            // The left edge is recorded so that reflowed text can't shift the annotation sideways.
            // For example, if Left is 10 before and 14 after, delta is -4 and MoveBy brings it
            // back to 10.
            left = ann.EditBounds.Left;
            // Rendering stays suspended across both the update and the corrective move, so the
            // interim position is never drawn.
            canvas.SuspendRendering();
            // An active text edit gets the settings applied to its live edit. Otherwise the stored
            // text is updated and the shape is set up again with a brush in the chosen colour.
            if (ann.IsEditingText)
            {
                ann.UpdateTextEdit(
                    fontFamily,
                    fontSize,
                    fontStyle,
                    fontColor,
                    alignment);
            }
            else
            {
                ann.UpdateText(
                    fontFamily,
                    fontSize,
                    fontStyle,
                    alignment);
                ValleRixSheetEditor.SetupShape(ann,
                                            null,
                                            new System.Drawing.SolidBrush(fontColor),
                                            true,
                                            canvas.ArtSupplies);
            }

            var delta = left - ann.EditBounds.Left;
            ann.MoveBy(delta, 0.0f);
            canvas.ResumeRendering();
        }

        /// <summary>
        /// On the regular path the annotation decides. On the custom path, only whether the custom
        /// editor returned text counts.
        /// </summary>
        public bool HasBeenEdited()
        {
            if (m_started)
            {
                return m_annotation.HasBeenEdited();
            }
            else
            {
                return m_customEdited;
            }
        }

        /// <summary>
        /// Returns false only when validation fails on the regular path. A message is then shown,
        /// focus goes back to the edit box and the edit stays open. newColor stays Empty unless a
        /// commit happens.
        /// </summary>
        public bool EndEdit(out System.Drawing.Color newColor)
        {
            newColor = System.Drawing.Color.Empty;

            bool returnResult;
            if (m_started)
            {
                var validateResult = m_annotation.ValidateContents();
                if (validateResult.IsOk)
                {
                    // Commits first, then CancelEdit detaches the handler and clears the fields,
                    // so the tool is idle by the time true is returned.
                    newColor = m_annotation.CommitTextEdit();
                    CancelEdit();
                    returnResult = true;
                }
                else
                {
                    MessageBox.Show(validateResult.Message);
                    m_annotation.FocusEditBox();
                    returnResult = false;
                }
            }
            else
            {
                // With no regular edit active, as after a custom edit, there is nothing to commit,
                // so this reports success.
                returnResult = true;
            }
            return returnResult;
        }

        public void CancelEdit()
        {
            // Flags are cleared first. The earlier value decides whether there is a handler to
            // detach and a text edit to cancel; with nothing started, only the fields are reset.
            var wasStarted = m_started;
            m_started = false;
            m_customEdited = false;

            if (wasStarted)
            {
                // Detach.
                m_annotation.NotMultilineAndEnterPressed -= m_annotation_NotMultilineAndEnterPressed;
              
                m_annotation.CancelTextEdit();
            }
            
            m_annotation = null;
            m_attemptCommitEditDelegate = null;
        }

        /// <summary>
        /// Handles Enter in a single-line annotation by asking the caller, through the delegate
        /// from StartEdit, to attempt the commit.
        /// </summary>
        private void m_annotation_NotMultilineAndEnterPressed(object sender, CyHandlableEventArgs e)
        {
            // Stop Enter key from being passed to control.
            e.Handled = true;
            m_attemptCommitEditDelegate();
        }

        /// <summary>
        /// This and the following clipboard and undo members act only during a regular edit and do
        /// nothing otherwise.
        /// </summary>
        public void PasteEditText()
        {
            if (m_started)
            {
                m_annotation.PasteEditText();
            }
        }

        public void CopyEditText()
        {
            if (m_started)
            {
                m_annotation.CopyEditText();
            }
        }

        public void CutEditText()
        {
            if (m_started)
            {
                m_annotation.CutEditText();
            }
        }

        public void DeleteEditText()
        {
            if (m_started)
            {
                m_annotation.DeleteEditText();
            }
        }

        public void UndoTextEdit()
        {
            if (m_started)
            {
                m_annotation.UndoTextEdit();
            }
        }

        public void RedoTextEdit()
        {
            if (m_started)
            {
                m_annotation.RedoTextEdit();
            }
        }

        /// <summary>
        /// These Can* checks report false when no regular edit is active; otherwise they pass on
        /// the annotation's answer.
        /// </summary>
        public bool CanCopyTextEdit
        {
            get
            {
                return m_started && m_annotation.CanCopyTextEdit;
            }
        }

        public bool CanCutTextEdit
        {
            get
            {
                return m_started && m_annotation.CanCutTextEdit;
            }
        }

        public bool CanDeleteTextEdit
        {
            get
            {
                return m_started && m_annotation.CanDeleteTextEdit;
            }
        }

        public bool CanUndoEditText
        {
            get
            {
                return m_started && m_annotation.CanUndoEditText;
            }
        }

        public bool CanRedoEditText
        {
            get
            {
                return m_started && m_annotation.CanRedoEditText;
            }
        }
    }
}
