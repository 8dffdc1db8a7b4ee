/*
 * Hosts an Actipro SyntaxEditor in a Windows Forms user control, with a toolbar above it and a
 * hidden find/replace panel docked below. Toolbar clicks, whose button Tags name AppAction
 * members, and the Ctrl+F/S/O/P shortcuts all funnel into ExecuteAppAction, which maps each action
 * onto an editor, document, outlining, print or file operation. The find panel's handlers share
 * one FindReplaceOptions object refreshed by GetSearchOptions, plus a cached result set and an
 * index for stepping through matches. Public methods let the host load text through Text,
 * highlight one-based line numbers, move the caret, add or clear span indicators on a dedicated
 * layer, and disable editing buttons for read-only use. Editor events attached in the constructor
 * keep the Undo/Redo buttons in sync, open web links on Ctrl+click, turn file drops into text or
 * snippets, offer an undo smart tag after a paste, and show numeric tooltips.
 */
namespace DFB_v1_30
{
    using ActiproSoftware.Products.SyntaxEditor;
    using ActiproSoftware.SyntaxEditor;
    using ActiproSoftware.WinUICore;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;

    public class CyDFBTextEditor : UserControl
    {
        /// <summary>
        /// Shared by the open and save dialogs. The first entry lists both *.txt and *.v2 under one
        /// label, and the second matches every file.
        /// </summary>
        private const string FILE_FILTER = "Text files (*.txt)|*.txt;*.v2|All files (*.*)|*.*";
        /// <summary>
        /// Position in m_findResultSet of the match the next Find Next click will select. It
        /// advances after each click and wraps back to zero once it passes the last match.
        /// </summary>
        private int m_currentFindWordIndex;
        /// <summary>
        /// Matches cached by buttonFindNext_Click. The set is rebuilt only when it is null or when
        /// GetSearchOptions reports that a search field changed, so clicks with unchanged options
        /// walk through the same set.
        /// </summary>
        private FindReplaceResultSet m_findResultSet;
        private IContainer components;
        /// <summary>
        /// The editor every method operates on. It is created in InitializeComponent and can also
        /// be read or replaced through EditorCurrent.
        /// </summary>
        private SyntaxEditor m_syntaxEditor;
        /// <summary>
        /// Find/replace strip docked at the bottom. It starts hidden, ShowFindReplace shows it, the
        /// close button hides it, and F3 is handled only while it is visible.
        /// </summary>
        private Panel panelFind;
        private TextBox tbFindWord;
        private Button buttonFindNext;
        private Button btnCloseFindBox;
        private Button replaceAllButton;
        private Button replaceButton;
        private Label replaceWithLabel;
        private TextBox tbReplace;
        private Label findWhatLabel;
        private CheckBox cbSearchUp;
        private CheckBox cbMatchWholeWord;
        private CheckBox cbMatchCase;
        private ImageList imageList;
        /// <summary>
        /// SetReadOnlyMode addresses these buttons by position, so their order in
        /// InitializeComponent's AddRange, separators included, decides which buttons it affects.
        /// </summary>
        private ToolBar toolBar;
        private ToolBarButton fileSaveButton;
        private ToolBarButton Separator1;
        private ToolBarButton filePrintButton;
        private ToolBarButton filePrintPreviewButton;
        private ToolBarButton separator2;
        private ToolBarButton editCutButton;
        private ToolBarButton editCopyButton;
        private ToolBarButton editPasteButton;
        private ToolBarButton editDeleteButton;
        private ToolBarButton separator3;
        private ToolBarButton editUndoButton;
        private ToolBarButton editRedoButton;
        private ToolBarButton separator4;
        private ToolBarButton searchFindReplaceButton;
        private ToolBarButton separator5;
        private ToolBarButton editOutdentButton;
        private ToolBarButton editIndentButton;
        private ToolBarButton separator6;
        private ToolBarButton editCommentSelectionButton;
        private ToolBarButton editUncommentSelectionButton;
        private ToolBarButton separator7;
        private ToolBarButton editToggleBookmarkButton;
        private ToolBarButton editPreviousBookmarkButton;
        private ToolBarButton editNextBookmarkButton;
        private ToolBarButton editClearBookmarksButton;
        private ToolBarButton fileOpenButton;

        /// <summary>
        /// Gives the same instance held in m_syntaxEditor. The hover, link, indicator and smart-tag
        /// menu code read the editor through this property, while most other code uses the field
        /// directly.
        /// </summary>
        public SyntaxEditor EditorCurrent
        {
            get { return m_syntaxEditor; }
            set { m_syntaxEditor = value; }
        }
        /// <summary>
        /// Routes the control's Text to the editor, so reading or assigning Text on this user
        /// control reads or replaces the whole buffer.
        /// </summary>
        public override string Text
        {
            set
            {
                //set text in editor
                m_syntaxEditor.SuspendPainting();
                m_syntaxEditor.Text = value;
                m_syntaxEditor.ResumePainting();
                m_syntaxEditor.Focus();
            }

            get { return m_syntaxEditor.Text; }
        }

        #region Members for highlighting lines on editor

        private Color _highlightLineColorBackground = Color.Moccasin;
        /// <summary>
        /// Border colors drawn above and below every line that HighlightLines marks.
        /// ClearAllHighlightedLines resets them to Color.Empty.
        /// </summary>
        private Color _highlightLineColorBorderTop = Color.Salmon;
        private Color _highlightLineColorBorderBottom = Color.Salmon;
        /// <summary>
        /// A single options object reused by every find/replace handler. GetSearchOptions compares
        /// it with the panel controls to detect changes and then overwrites it, so it holds the
        /// options of the last search that passed the blank-text check.
        /// </summary>
        private FindReplaceOptions m_options = new FindReplaceOptions();
        #endregion

        /// <summary>
        /// The language definition is loaded before LineCommentDelimiter is set, because that
        /// property belongs to the Language object the load installs on the document. Comment
        /// Selection and Uncomment Selection then work with // on the selected lines.
        /// </summary>
        public CyDFBTextEditor()
        {
            InitializeComponent();
            m_syntaxEditor.SuspendPainting();
            // The language XML comes from a resource string. It is turned into ASCII bytes so
            // LoadLanguageFromXml can read it from a stream, and any non-ASCII character in that
            // string becomes '?' in the process.
            var documentAsByteArray = Encoding.ASCII.GetBytes(TextEditor.CyLanguageRes.TextEditor_Language);
            var memoryStream = new MemoryStream(documentAsByteArray);
            m_syntaxEditor.Document.LoadLanguageFromXml(memoryStream, 0);
            m_syntaxEditor.Document.Language.LineCommentDelimiter = "//";
            m_syntaxEditor.ResumePainting();

            // Handlers are attached once here, to the editor instance created by
            // InitializeComponent.
            m_syntaxEditor.DocumentUndoRedoStateChanged += this.editor_DocumentUndoRedoStateChanged;
            m_syntaxEditor.PasteDragDrop += this.editor_PasteDragDrop;
            m_syntaxEditor.IntelliPromptSmartTagClicked += this.editor_IntelliPromptSmartTagClicked;
            m_syntaxEditor.ViewMouseHover += this.editor_ViewMouseHover;
            m_syntaxEditor.ViewMouseDown += this.editor_ViewMouseDown;

            // Draws a blue vertical guide at column 120 as a visual marker. It neither wraps nor
            // limits the text.
            m_syntaxEditor.ColumnGuides.Add(new ColumnGuide(ColumnGuideValueType.Columns, 120, Color.Blue));

            // Typed tabs are converted to spaces at four-column stops, so files saved from here
            // contain spaces where a tab key was pressed.
            m_syntaxEditor.Document.TabSize = 4;
            m_syntaxEditor.Document.AutoConvertTabsToSpaces = true;
            m_syntaxEditor.CurrentLineHighlightingVisible = false;
            // Outlining starts in manual mode. OutliningStartAutomaticOutlining and
            // OutliningStopOutlining switch between automatic and manual mode at run time.
            m_syntaxEditor.Document.Outlining.Mode = OutliningMode.Manual;
            m_syntaxEditor.Document.SemanticParsingEnabled = true;
            m_syntaxEditor.Document.LexicalParsingEnabled = true;
            m_syntaxEditor.PrintSettings.DocumentTitle = String.Empty;
        }

        public void HighlightLines(List<int> rowIndexes, Color highlightLineColorBackground)
        {
            m_syntaxEditor.SuspendPainting();
            for (int index = 0; index < rowIndexes.Count; index++)
            {
                // GoToLine is what makes CurrentDocumentLine refer to the target line, so the
                // three color assignments below must come after it.
                m_syntaxEditor.SelectedView.GoToLine((rowIndexes[index] - 1) < 0 ? 0 : (rowIndexes[index] - 1));   // Add -1 to line numbers to correct for being a zero based index.
                m_syntaxEditor.SelectedView.CurrentDocumentLine.BackColor = highlightLineColorBackground;
                m_syntaxEditor.SelectedView.CurrentDocumentLine.BorderTopColor = _highlightLineColorBorderTop;
                m_syntaxEditor.SelectedView.CurrentDocumentLine.BorderBottomColor = _highlightLineColorBorderBottom;
            }
            m_syntaxEditor.ResumePainting();
            m_syntaxEditor.Focus();
        }

        /// <summary>
        /// Places the caret at a one-based row and the given column. For example, rowIndex 3 and
        /// columnIndex 5 become EditPosition(2, 5), and rows below 1 clamp to the first line. The
        /// position is converted to a character offset because setting Caret.Offset is what moves
        /// the caret.
        /// </summary>
        public void SetCursorToPosition(int rowIndex, int columnIndex)
        {
            m_syntaxEditor.Focus();
            var editPosition = new EditPosition(((rowIndex - 1) < 0 ? 0 : (rowIndex - 1)), columnIndex);       // Add -1 to line numbers to correct for being a zero based index.
            var offset = m_syntaxEditor.SelectedView.PositionToOffset(editPosition);
            m_syntaxEditor.Caret.Offset = offset;
        }

        /// <summary>
        /// Resets the background, both border colors and the selection-margin mark of every
        /// document line to Color.Empty, which undoes HighlightLines. The margin mark is cleared
        /// too, although HighlightLines does not set it. Lines whose value is already empty are
        /// skipped rather than reassigned.
        /// </summary>
        public void ClearAllHighlightedLines()
        {
            m_syntaxEditor.SuspendPainting();
            foreach (DocumentLine line in m_syntaxEditor.Document.Lines)
            {
                if (line.BackColor != Color.Empty)
                    line.BackColor = Color.Empty;
                if (line.BorderTopColor != Color.Empty)
                    line.BorderTopColor = Color.Empty;
                if (line.BorderBottomColor != Color.Empty)
                    line.BorderBottomColor = Color.Empty;
                if (line.SelectionMarginMarkColor != Color.Empty)
                    line.SelectionMarginMarkColor = Color.Empty;
            }
            m_syntaxEditor.ResumePainting();
            m_syntaxEditor.Focus();
        }

        #region Old find and replace

        /// <summary>
        /// Validates the find text and copies the panel's five fields into m_options. If the find
        /// text is empty or whitespace-only, it shows a message and returns false, with changed
        /// false and m_options untouched. Otherwise changed is true when the find text, replace
        /// text, match case, whole word or search up differs from the previous search. The
        /// untrimmed box text is stored, so '  x' and 'x' count as different searches.
        /// </summary>
        private bool GetSearchOptions(out bool changed)
        {
            changed = false;
            // Do the search
            if (tbFindWord.Text.Trim().Length == 0)
            {
                MessageBox.Show("Please enter some Find What text.");
                return false;
            }

            // This comparison must run before the assignments below, since afterwards every field
            // would match.
            changed = ((m_options.FindText != tbFindWord.Text) ||
              (m_options.ReplaceText != tbReplace.Text) ||
              (m_options.MatchCase != cbMatchCase.Checked) ||
              (m_options.MatchWholeWord != cbMatchWholeWord.Checked) ||
              (m_options.SearchUp != cbSearchUp.Checked));
            m_options.FindText = tbFindWord.Text;
            m_options.ReplaceText = tbReplace.Text;
            m_options.MatchCase = cbMatchCase.Checked;
            m_options.MatchWholeWord = cbMatchWholeWord.Checked;
            m_options.SearchUp = cbSearchUp.Checked;

            return true;
        }

        /// <summary>
        /// Clears the find/replace span indicator marks from the document, such as those MarkAll
        /// adds in buttonFindAll_Click.
        /// </summary>
        private void buttonClear_Click(object sender, EventArgs e)
        {
            m_syntaxEditor.Document.FindReplace.ClearSpanIndicatorMarks();
        }

        /// <summary>
        /// Steps through matches by index instead of searching from the caret. A fresh FindAll runs
        /// only when the options changed or no set exists, and the index is reset to 0 at that
        /// point. Each click then selects match m_currentFindWordIndex and advances the index. With
        /// 3 matches, successive clicks select 0, 1 and 2, and then index 3 exceeds 2 and wraps to
        /// 0.
        /// </summary>
        public void buttonFindNext_Click(object sender, EventArgs e)
        {
            bool changed;
            if (!GetSearchOptions(out changed))
            {
                return;
            }

            if (m_findResultSet == null || changed)
            {
                m_findResultSet = m_syntaxEditor.Document.FindReplace.FindAll(m_options);
                m_currentFindWordIndex = 0;
            }

            // The wrap check runs before selecting, so an index left one past the end by the
            // previous click restarts at the first match. With zero matches it sets the index to 0
            // and nothing is selected.
            if (m_currentFindWordIndex > (m_findResultSet.Count - 1))
            {
                m_currentFindWordIndex = 0;
            }

            if (m_findResultSet.Count > 0)
            {
                m_syntaxEditor.SelectedView.Selection.SelectRange(m_findResultSet[m_currentFindWordIndex].TextRange);
            }
            // The index is incremented even when nothing was selected. With an empty set it moves
            // between 0 and 1, and the wrap check resets it on the next click.
            m_currentFindWordIndex++;
        }

        /// <summary>
        /// Marks every match in the document with span indicators through MarkAll, without moving
        /// the selection. Any exception from MarkAll is swallowed and leaves the empty set created
        /// above. A failure is therefore reported the same way as no match: a message naming the
        /// find text.
        /// </summary>
        public void buttonFindAll_Click(object sender, EventArgs e)
        {
            bool changed;
            if (!GetSearchOptions(out changed))
            {
                return;
            }

            FindReplaceResultSet resultSet = new FindReplaceResultSet();
            try
            {
                resultSet = m_syntaxEditor.Document.FindReplace.MarkAll(m_options);
            }
            catch
            {
            }

            if (resultSet.Count == 0)
            {
                MessageBox.Show("Can't find the text: " + m_options.FindText);
            }
        }

        /// <summary>
        /// Replaces through the selected view's FindReplace using m_options, and an exception is
        /// shown as an error message that ends the handler. When no match comes back,
        /// PastDocumentEnd together with ReplaceOccurred selects the
        /// FindReplaceForm_PastSearchStartOffset_Message text; otherwise the not-found text is
        /// shown.
        /// </summary>
        private void replaceButton_Click(object sender, EventArgs e)
        {
            bool changed;
            if (!GetSearchOptions(out changed))
            {
                return;
            }

            FindReplaceResultSet resultSet;
            try
            {
                resultSet = m_syntaxEditor.SelectedView.FindReplace.Replace(m_options);
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    this,
                    SR.GetString("FindReplaceForm_Error_Message") +
                    Environment.NewLine + ex.Message,
                    Application.ProductName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return;
            }

            // Display message if there are no search matches
            if (resultSet.Count == 0)
            {
                if (resultSet.PastDocumentEnd && resultSet.ReplaceOccurred)
                    MessageBox.Show(this, SR.GetString("FindReplaceForm_PastSearchStartOffset_Message"), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                else
                    MessageBox.Show(this, SR.GetString("FindReplaceForm_NotFound_Message"), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Replaces every match in one call and reports the result count. Zero gives the not-found
        /// message; otherwise the count, a space and the occurrences-replaced resource text are
        /// shown, so 4 replacements show "4 " followed by that text.
        /// </summary>
        private void replaceAllButton_Click(object sender, EventArgs e)
        {
            bool changed;
            if (!GetSearchOptions(out changed))
            {
                return;
            }
            FindReplaceResultSet resultSet;
            try
            {
                resultSet = m_syntaxEditor.SelectedView.FindReplace.ReplaceAll(m_options);
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    this,
                    SR.GetString("FindReplaceForm_Error_Message") +
                    Environment.NewLine + ex.Message,
                    Application.ProductName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                return;
            }

            // Display message if there are no search matches
            if (resultSet.Count == 0)
            {
                MessageBox.Show(this, SR.GetString("FindReplaceForm_NotFound_Message"), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            // Display message box
            else
            {
                MessageBox.Show(this, resultSet.Count + " " + SR.GetString("FindReplaceForm_OccurrencesReplaced_Message"), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }


        /// <summary>
        /// Hiding the panel leaves m_options and the cached match set as they were. Reopening it
        /// and pressing Find Next with unchanged fields continues from the next match.
        /// </summary>
        private void btnCloseFindBox_Click(object sender, EventArgs e)
        {
            panelFind.Visible = false;
        }

        /// <summary>
        /// Runs before child controls handle the key, so Ctrl+F, Ctrl+S, Ctrl+O and Ctrl+P work
        /// even while focus is in the find boxes. Handled keys return true, which stops further
        /// processing. F3 is taken only while the find panel is visible and just re-shows the panel
        /// and focuses its find box. Every other key goes to the base implementation.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == (Keys.Control | Keys.F))
            {
                this.ExecuteAppAction(AppAction.SearchFindReplace);
            }
            else if (keyData == (Keys.Control | Keys.S))
            {
                this.ExecuteAppAction(AppAction.FileSave);
            }
            else if (keyData == (Keys.Control | Keys.O))
            {
                this.ExecuteAppAction(AppAction.FileOpen);
            }
            else if (keyData == (Keys.Control | Keys.P))
            {
                this.ExecuteAppAction(AppAction.FilePrint);
            }
            else if (panelFind.Visible && keyData == (Keys.F3))
            {
                this.ExecuteAppAction(AppAction.SearchFindReplace);
            }
            else return base.ProcessCmdKey(ref msg, keyData);
            return true;
        }

        /// <summary>
        /// Enter in the find box acts like clicking Find Next, so the same option check and match
        /// stepping apply.
        /// </summary>
        private void textBoxFindWord_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == (Keys.Return))
            {
                buttonFindNext.PerformClick();
            }
        }
        #endregion

        /// <summary>
        /// Shows the find panel and puts focus in the find box. The previous find text and options
        /// remain in the controls.
        /// </summary>
        private void ShowFindReplace()
        {
            panelFind.Visible = true;
            tbFindWord.Focus();
        }

        /// <summary>
        /// Each button's Tag holds the name of an AppAction member and is parsed with Enum.Parse. A
        /// Tag that does not match a member name exactly throws, and a button whose Tag is null
        /// fails on ToString. Disabled buttons are parsed but not executed, which is how
        /// SetReadOnlyMode and the undo/redo state handler block actions.
        /// </summary>
        private void toolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            // Get action from the tag
            AppAction action = (AppAction)Enum.Parse(typeof(AppAction), e.Button.Tag.ToString());
            if (e.Button.Enabled)
                this.ExecuteAppAction(action);
        }

        /// <summary>
        /// Single dispatcher for toolbar buttons and keyboard shortcuts: each AppAction calls one
        /// editor, document, outlining, printing or file operation and then returns. Most editing
        /// actions act on SelectedView. Undo, redo, clearing bookmarks and the outlining mode
        /// changes act on the shared Document. EditInsertFile is accepted but does nothing.
        /// </summary>
        private void ExecuteAppAction(AppAction action)
        {
            SyntaxEditor editor = m_syntaxEditor;
            switch (action)
            {
                case AppAction.EditCapitalize:
                    editor.SelectedView.ChangeCharacterCasing(CharacterCasing.Normal);
                    return;

                case AppAction.EditClearBookmarks:
                    editor.Document.LineIndicators.Clear(BookmarkLineIndicator.DefaultName);
                    return;

                case AppAction.EditCommentSelection:
                    {
                        editor.SelectedView.CommentLines();
                        return;
                    }
                case AppAction.EditCompleteWord:
                    {
                        // The IntelliPrompt actions first ask the language at the caret whether
                        // the feature is supported and return quietly if it is not, so they do
                        // something only when the loaded language supports them.
                        if (!editor.SelectedView.GetCurrentLanguageForContext().IntelliPromptMemberListSupported)
                            return;

                        editor.SelectedView.GetCurrentLanguageForContext().IntelliPromptCompleteWord(editor);
                        return;
                    }
                case AppAction.EditCopy:
                    {
                        editor.SelectedView.CopyToClipboard();
                        return;
                    }
                case AppAction.EditCopyAndAppend:
                    {
                        editor.SelectedView.CopyAndAppendToClipboard();
                        return;
                    }
                case AppAction.EditCut:
                    {
                        editor.SelectedView.CutToClipboard();
                        return;
                    }
                case AppAction.EditCutAndAppend:
                    {
                        editor.SelectedView.CutAndAppendToClipboard();
                        return;
                    }
                case AppAction.EditDelete:
                    {
                        editor.SelectedView.Delete();
                        return;
                    }
                case AppAction.EditDeleteBlankLines:
                    {
                        editor.SelectedView.DeleteBlankLines();
                        return;
                    }
                case AppAction.EditDeleteHorizontalWhitespace:
                    {
                        editor.SelectedView.DeleteHorizontalWhitespace();
                        return;
                    }
                case AppAction.EditDeleteLine:
                    {
                        editor.SelectedView.DeleteLine();
                        return;
                    }
                case AppAction.EditDuplicateLine:
                    {
                        editor.SelectedView.DuplicateLine();
                        return;
                    }
                case AppAction.EditEnableBookmark:
                    {
                        // Finds the bookmark on the caret's line and flips its CanNavigateTo flag.
                        // A line without a bookmark returns at once, and the editor is invalidated
                        // afterwards so the changed indicator is redrawn.
                        int indicatorIndex = editor.SelectedView.CurrentDocumentLine.LineIndicators.IndexOf(
                            BookmarkLineIndicator.DefaultName);
                        if (indicatorIndex == -1)
                            return;

                        ((BookmarkLineIndicator)editor.SelectedView.CurrentDocumentLine.LineIndicators[
                            indicatorIndex]).CanNavigateTo = !((BookmarkLineIndicator)editor.SelectedView.
                                                                   CurrentDocumentLine.LineIndicators[indicatorIndex
                                                                   ]).CanNavigateTo;
                        editor.Invalidate();
                        return;
                    }
                case AppAction.EditIndent:
                    {
                        editor.SelectedView.Indent();
                        return;
                    }
                case AppAction.EditListMembers:
                    {
                        if (!editor.SelectedView.GetCurrentLanguageForContext().IntelliPromptMemberListSupported)
                            return;

                        editor.SelectedView.GetCurrentLanguageForContext().ShowIntelliPromptMemberList(editor);
                        return;
                    }
                case AppAction.EditMakeLowercase:
                    {
                        editor.SelectedView.ChangeCharacterCasing(CharacterCasing.Lower);
                        return;
                    }
                case AppAction.EditMakeUppercase:
                    {
                        editor.SelectedView.ChangeCharacterCasing(CharacterCasing.Upper);
                        return;
                    }
                case AppAction.EditNextBookmark:
                    {
                        editor.SelectedView.GotoNextLineIndicator(BookmarkLineIndicator.DefaultName);
                        return;
                    }
                case AppAction.EditOutdent:
                    {
                        editor.SelectedView.Outdent();
                        return;
                    }
                case AppAction.EditParameterInfo:
                    {
                        if (!editor.SelectedView.GetCurrentLanguageForContext().IntelliPromptParameterInfoSupported)
                            return;

                        editor.SelectedView.GetCurrentLanguageForContext().ShowIntelliPromptParameterInfo(editor);
                        return;
                    }
                case AppAction.EditPaste:
                    {
                        editor.SelectedView.PasteFromClipboard();
                        return;
                    }
                case AppAction.EditPreviousBookmark:
                    {
                        editor.SelectedView.GotoPreviousLineIndicator(BookmarkLineIndicator.DefaultName);
                        return;
                    }
                case AppAction.EditQuickInfo:
                    {
                        if (!editor.SelectedView.GetCurrentLanguageForContext().IntelliPromptQuickInfoSupported)
                            return;

                        editor.SelectedView.GetCurrentLanguageForContext().ShowIntelliPromptQuickInfo(editor);
                        return;
                    }
                case AppAction.EditRedo:
                    {
                        editor.Document.UndoRedo.Redo();
                        return;
                    }
                case AppAction.EditTabifySelectedLines:
                    {
                        editor.SelectedView.TabifySelectedLines();
                        return;
                    }
                // Toggles by presence: a bookmark on the caret's line is cleared by name,
                // otherwise a new one is added to the document at the caret's line, so repeated
                // presses alternate.
                case AppAction.EditToggleBookmark:
                    {
                        // If the indicator is there, remove it
                        if (editor.SelectedView.CurrentDocumentLine.LineIndicators.Contains(BookmarkLineIndicator.DefaultName))
                            editor.SelectedView.CurrentDocumentLine.LineIndicators.Clear(BookmarkLineIndicator.DefaultName);
                        else
                            editor.Document.LineIndicators.Add(new BookmarkLineIndicator(), editor.Caret.DocumentPosition.Line);
                        return;
                    }
                case AppAction.EditToggleCase:
                    {
                        editor.SelectedView.ToggleCharacterCasing();
                        return;
                    }
                case AppAction.EditTransposeCharacters:
                    {
                        editor.SelectedView.TransposeCharacters();
                        return;
                    }
                case AppAction.EditTransposeLines:
                    {
                        editor.SelectedView.TransposeLines();
                        return;
                    }
                case AppAction.EditTransposeWords:
                    {
                        editor.SelectedView.TransposeWords();
                        return;
                    }
                case AppAction.EditTrimTrailingWhitespace:
                    {
                        editor.SelectedView.TrimTrailingWhitespace();
                        return;
                    }
                case AppAction.EditUncommentSelection:
                    {
                        editor.SelectedView.UncommentLines();
                        return;
                    }
                case AppAction.EditUndo:
                    {
                        editor.Document.UndoRedo.Undo();
                        return;
                    }
                case AppAction.EditUntabifySelectedLines:
                    {
                        editor.SelectedView.UntabifySelectedLines();
                        return;
                    }
                case AppAction.FilePrint:
                    {
                        try
                        {
                            // Print and preview errors are caught here and shown with the full
                            // exception text, so they do not propagate into the toolbar or
                            // shortcut handler.
                            m_syntaxEditor.Print(true, true);
                        }
                        catch (Exception ex1)
                        {
                            MessageBox.Show("Print error." + ex1);
                        }
                        return;
                    }
                case AppAction.FilePrintPreview:
                    {
                        try
                        {
                            m_syntaxEditor.PrintPreview();
                        }
                        catch (Exception ex2)
                        {
                            MessageBox.Show("Print error." + ex2);
                        }
                        return;
                    }
                case AppAction.OutliningHideSelection:
                    {
                        // Builds a manual outlining node from the current selection. A null result
                        // means no node was created, and nothing else changes.
                        OutliningNode hiddenNode = editor.SelectedView.CreateOutliningNodeFromSelection((IOutliningNodeParseData)null);
                        if (hiddenNode == null)
                            return;

                        // The selection start is moved to the node's end before collapsing, so the
                        // selection no longer begins inside the region that is about to be hidden.
                        editor.SelectedView.Selection.StartOffset = hiddenNode.EndOffset;
                        hiddenNode.Expanded = false;
                        return;
                    }
                case AppAction.OutliningStartAutomaticOutlining:
                    {
                        editor.Document.Outlining.Mode = OutliningMode.Automatic;
                        return;
                    }
                case AppAction.OutliningStopOutlining:
                    {
                        // Removes every node before switching back to manual mode so no collapsed
                        // region stays hidden, then refreshes the outlining display.
                        editor.Document.Outlining.Clear();
                        editor.Document.Outlining.Mode = OutliningMode.Manual;
                        editor.RefreshOutlining();
                        return;
                    }
                case AppAction.OutliningStopHidingCurrent:
                    {
                        // Finds the node containing the caret. Its range is captured before
                        // removal so the area it covered can be refreshed once it is gone.
                        OutliningNode currentNode = editor.Document.Outlining.RootNode.FindNodeRecursive(editor.Caret.Offset);
                        if (currentNode == null)
                            return;

                        TextRange nodeRange = new TextRange(currentNode.StartOffset, currentNode.EndOffset);
                        editor.Document.Outlining.Remove(currentNode, false);
                        editor.RefreshOutlining(nodeRange);
                        return;
                    }
                case AppAction.OutliningToggleAllOutlining:
                    {
                        ToggleAllOutlining(editor);
                        return;
                    }
                case AppAction.OutliningToggleOutliningExpansion:
                    {
                        // Tries the node at the caret first, then the node at caret - 1, so a
                        // caret sitting just past a region's last character still toggles that
                        // region. At offset 0 there is no earlier character to check.
                        OutliningNode toggleNode = editor.Document.Outlining.RootNode.FindNodeRecursive(editor.Caret.Offset);
                        if (toggleNode != null)
                        {
                            toggleNode.ToggleExpansion();
                            return;
                        }
                        if (editor.Caret.Offset <= 0)
                            return;

                        toggleNode = editor.Document.Outlining.RootNode.FindNodeRecursive(editor.Caret.Offset - 1);
                        if (toggleNode != null)
                            toggleNode.ToggleExpansion();
                        return;
                    }
                case AppAction.FileOpen:
                    {
                        fileOpenButton_Click();
                        return;
                    }
                case AppAction.SearchFindReplace:
                    {
                        ShowFindReplace();
                        return;
                    }
                case AppAction.WindowNoSplits:
                case AppAction.WindowSplitFourWay:
                case AppAction.WindowSplitHorizontally:
                case AppAction.WindowSplitVertically:
                    {
                        // All four window actions use the four-way split type and then choose
                        // panes with the two flags: no splits clears both, four-way sets both, and
                        // horizontal and vertical each set one.
                        editor.SplitType = SyntaxEditorSplitType.FourWay;
                        switch (action)
                        {
                            case AppAction.WindowNoSplits:
                                {
                                    editor.HasHorizontalSplit = false;
                                    editor.HasVerticalSplit = false;
                                    return;
                                }
                            case AppAction.WindowSplitFourWay:
                                {
                                    editor.HasHorizontalSplit = true;
                                    editor.HasVerticalSplit = true;
                                    return;
                                }
                            case AppAction.WindowSplitHorizontally:
                                {
                                    editor.HasHorizontalSplit = true;
                                    editor.HasVerticalSplit = false;
                                    return;
                                }
                            case AppAction.WindowSplitVertically:
                                {
                                    editor.HasHorizontalSplit = false;
                                    editor.HasVerticalSplit = true;
                                    break;
                                }
                            default:
                                break;
                        }
                        return;
                    }
                case AppAction.FileSave:
                    {
                        SaveCurrentFile();
                        return;
                    }
                case AppAction.EditInsertFile:
                    return;
            }
        }

        /// <summary>
        /// Lets the user pick one file and replaces the whole document with its contents. The text
        /// goes to Document.Text directly, so, unlike the Text property, painting is not suspended
        /// and focus does not move. A read error is shown with the full exception text and leaves
        /// the document unchanged, since the assignment comes after the read.
        /// </summary>
        private void fileOpenButton_Click()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = FILE_FILTER;
            dlg.FilterIndex = 0;
            dlg.AddExtension = true;
            dlg.Multiselect = false;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                string sFile = "";
                try
                {
                    // A StreamReader without an encoding argument reads UTF-8 unless a byte order
                    // mark indicates another Unicode encoding.
                    TextReader tr = new StreamReader(dlg.FileName);
                    sFile = tr.ReadToEnd();
                    tr.Close();
                    m_syntaxEditor.Document.Text = sFile;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Asks for a target through the save dialog on every call, even when the text came from an
        /// opened file, and writes the full document text. Cancelling the dialog writes nothing,
        /// and write errors are shown in a message box.
        /// </summary>
        public void SaveCurrentFile()
        {
            SaveFileDialog fd = new SaveFileDialog();
            fd.Filter = FILE_FILTER;
            fd.AddExtension = true;
            if (fd.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // A StreamWriter without an encoding argument writes UTF-8 and creates or
                    // truncates the chosen file.
                    TextWriter tw = new StreamWriter(fd.FileName);
                    tw.Write(m_syntaxEditor.Document.Text);
                    tw.Close();
                }
                catch (Exception eSave)
                {
                    MessageBox.Show(eSave.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Decides one direction for the whole tree and applies it. The reference is the node at
        /// the caret, else the node at caret - 1, else the first top-level node; if none exists,
        /// expand stays true. If the reference node is expanded, every descendant of the root is
        /// collapsed; otherwise all are expanded. For example, a caret inside a collapsed node
        /// while the first node is expanded gives expand = false, so everything expands.
        /// </summary>
        public void ToggleAllOutlining(SyntaxEditor editor)
        {
            // Toggle
            bool expand = true;
            // expand records whether the reference node is currently expanded, not the direction
            // of the toggle: true leads to collapsing.
            if (editor.Document.Outlining.RootNode.Count > 0)
                expand = editor.Document.Outlining.RootNode[0].Expanded;

            OutliningNode outliningNode = editor.Document.Outlining.RootNode.FindNodeRecursive(editor.Caret.Offset);
            if (outliningNode != null)
            {
                expand = outliningNode.Expanded;
            }
            else if (editor.Caret.Offset > 0)
            {
                outliningNode = editor.Document.Outlining.RootNode.FindNodeRecursive(editor.Caret.Offset - 1);
                if (outliningNode != null)
                {
                    expand = outliningNode.Expanded;
                }
            }
            if (expand)
                editor.Document.Outlining.RootNode.CollapseDescendants();
            else
                editor.Document.Outlining.RootNode.ExpandDescendants();
        }

        #region Editor Event Callbacks

        // Opens URL if clicked on 
        private void editor_ViewMouseDown(object sender, EditorViewMouseEventArgs e)
        {
            // Only tokens whose key is one of the three comment-URL keys from the loaded language
            // react. The click must be a left click with exactly Ctrl held, so Ctrl+Shift does not
            // match. e.Cancel is set before the link check, so the editor's own handling of the
            // click is cancelled even when the text is not an accepted link.
            if (e.HitTestResult.Token != null)
            {
                switch (e.HitTestResult.Token.Key)
                {
                    case "CommentURLToken":
                    case "MultiLineCommentURLToken":
                    case "XMLCommentURLToken":

                        if (e.Button == MouseButtons.Left && Control.ModifierKeys == Keys.Control)
                        {
                            e.Cancel = true;
                            Uri link;
                            // The token text reaches Process.Start only after TryGetWebLink
                            // accepts it. AbsoluteUri supplies the parsed, escaped form of the
                            // address.
                            if (TryGetWebLink(EditorCurrent.Document.GetTokenText(e.HitTestResult.Token), out link))
                                System.Diagnostics.Process.Start(link.AbsoluteUri);
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        // Accepts only absolute web and mail links
        private static bool TryGetWebLink(string text, out Uri link)
        {
            // Null becomes empty, and surrounding spaces are trimmed before parsing. Relative text
            // such as docs/readme fails here, and an absolute URI with another scheme, such as
            // file:, fails the scheme check below.
            if (!Uri.TryCreate((text ?? string.Empty).Trim(), UriKind.Absolute, out link))
                return false;
            return link.Scheme == Uri.UriSchemeHttp || link.Scheme == Uri.UriSchemeHttps ||
                   link.Scheme == Uri.UriSchemeFtp || link.Scheme == Uri.UriSchemeMailto;
        }

        // Event callback to check Undo and Redo buttons on toolbar to see if they should be enables/disables
        private void editor_DocumentUndoRedoStateChanged(object sender, UndoRedoStateChangedEventArgs e)
        {
            // The buttons are updated only when the undo/redo enabled states have changed. The
            // cast of sender is valid because this handler is attached only to m_syntaxEditor in
            // the shown code.
            if (e.EnabledStatesChanged)
            {
                SyntaxEditor editor = (SyntaxEditor)sender;
                editUndoButton.Enabled = editor.Document.UndoRedo.CanUndo;
                editRedoButton.Enabled = editor.Document.UndoRedo.CanRedo;
            }
        }

        // Event callback to add drag and drop functionality
        private void editor_PasteDragDrop(object sender, PasteDragDropEventArgs e)
        {
            // Override the text to be pasted (allows extra processing before a paste)
            if (e.DataObject.GetDataPresent(DataFormats.FileDrop))
            {
                // Only a string[] with at least one path is used, and only its first entry; any
                // further dropped files are ignored.
                object fileDropObject = e.DataObject.GetData(DataFormats.FileDrop);
                if ((fileDropObject is string[]) && (((string[])fileDropObject).Length > 0))
                {
                    string firstFile = ((string[])fileDropObject)[0];
                    // Special case snippet
                    if ((e.Source == PasteDragDropSource.DragAndDrop) && (Path.GetExtension(firstFile).ToLower() == ".snippet"))
                    {
                        // A dropped .snippet file, with the extension compared in lower case, is
                        // loaded. If it holds any snippet, the first is activated and the pasted
                        // text is emptied so the path is not inserted as well. A snippet file with
                        // no snippets falls through to pasting its path.
                        CodeSnippet[] snippets = CodeSnippet.LoadFromXml(firstFile);
                        if (snippets.Length > 0)
                        {
                            e.Text = string.Empty;
                            m_syntaxEditor.IntelliPrompt.CodeSnippets.Activate(snippets[0]);
                            return;
                        }
                    }

                    // For any other file list, the inserted text is the first file's path, not the
                    // file's contents.
                    e.Text = firstFile;
                }
            }

            // Show smart tag if pasted
            if ((e.Source == PasteDragDropSource.Paste) && (m_syntaxEditor.Caret.Offset > 0))
                m_syntaxEditor.IntelliPrompt.SmartTag.Add(new SmartTag("Paste", imageList.Images[editPasteButton.ImageIndex], "Options for <b>post-paste</b> operations."), new TextRange(Math.Max(0, m_syntaxEditor.Caret.Offset - e.Text.Length), m_syntaxEditor.Caret.Offset));
        }

        // Event callback for the smart tag's context menu item click
        private void smartTagContextMenuItem_Click(object sender, EventArgs e)
        {
            // Menu items are told apart by their text: an item whose text starts with "Undo"
            // undoes the last document change once, and any other item does nothing here.
            OwnerDrawMenuItem menuItem = (OwnerDrawMenuItem)sender;
            if (menuItem.Text.StartsWith("Undo"))
                EditorCurrent.Document.UndoRedo.Undo();
        }

        // Event callback to handle smart tags being clicked
        private void editor_IntelliPromptSmartTagClicked(object sender, EventArgs e)
        {
            // Switches on the active smart tag's key. Only the "Paste" tag builds a menu of Undo,
            // a separator and Cancel, shown below the tag's left edge. PointToClient converts that
            // screen point into editor client coordinates for Show. The smart tag is hidden
            // afterwards whatever its key.
            switch (m_syntaxEditor.IntelliPrompt.SmartTag.ActiveSmartTag.Key)
            {
                case "Paste":
                    {
                        // Show smart tag
                        OwnerDrawContextMenu contextMenu = new OwnerDrawContextMenu();
                        contextMenu.ImageList = imageList;
                        // The Undo item reuses the Undo toolbar button's image index from
                        // imageList, and its click goes to smartTagContextMenuItem_Click.
                        contextMenu.MenuItems.Add(new OwnerDrawMenuItem("Undo the Paste Operation", editUndoButton.ImageIndex, new EventHandler(this.smartTagContextMenuItem_Click), Shortcut.CtrlZ, m_syntaxEditor.IntelliPrompt.SmartTag.ActiveSmartTag));
                        contextMenu.MenuItems.Add(new OwnerDrawMenuItem("-"));
                        contextMenu.MenuItems.Add(new OwnerDrawMenuItem("Cancel"));
                        contextMenu.Show(m_syntaxEditor, m_syntaxEditor.PointToClient(new Point(m_syntaxEditor.IntelliPrompt.SmartTag.Bounds.Left, m_syntaxEditor.IntelliPrompt.SmartTag.Bounds.Bottom)));
                        break;
                    }
            }
            m_syntaxEditor.IntelliPrompt.SmartTag.Hide();
        }

        // Event callback for mouse over a token, shows valid tooltip
        private void editor_ViewMouseHover(object sender, EditorViewMouseEventArgs e)
        {
            // A tooltip is set only over hex, binary and decimal number tokens. Their text is
            // converted by CyParameters.GetUIntValue and shown in decimal and hex, so 255 gives
            // "uint 255 // 0xFF". Any exception from the conversion is caught and no tooltip is
            // set.
            if (e.HitTestResult.Token != null)
            {
                switch (e.HitTestResult.Token.Key)
                {
                    case "HexNumberToken":
                    case "BinaryNumberToken":
                    case "DecimalNumberToken":
                        try
                        {
                            uint x = CyParameters.GetUIntValue(EditorCurrent.Document.GetTokenText(e.HitTestResult.Token));
                            e.ToolTipText = string.Format("uint {0} // 0x{1:X}", x, x);
                        }
                        catch
                        {
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        #endregion

        #region Indicator management

        /// <summary>
        /// Places the given indicator over a whole line on the "Code snippets" span indicator
        /// layer, creating that layer on first use. line is a zero-based index into Document.Lines,
        /// unlike the one-based numbers HighlightLines takes. If the same indicator instance is
        /// already on the layer it is removed first, so calling again with another line moves it
        /// instead of duplicating it.
        /// </summary>
        public void AddIndicator(CyCurrentLineIndicator indicator, int line)
        {
            SpanIndicatorLayer layer = EditorCurrent.Document.SpanIndicatorLayers["Code snippets"];
            if (layer == null)
            {
                layer = new SpanIndicatorLayer("Code snippets", 200);
                EditorCurrent.Document.SpanIndicatorLayers.Add(layer);
            }

            // First remove any old ones
            if (layer.IndexOf(indicator) > -1)
                layer.Remove(indicator);

            // Add indicator to the document text at offset indicating the current filed line
            layer.Add(indicator, EditorCurrent.Document.Lines[line].TextRange);
        }

        /// <summary>
        /// Clears only the "Code snippets" layer. If that layer does not exist yet, nothing was
        /// ever added to it and nothing is done.
        /// </summary>
        public void ClearIndicators()
        {
            SpanIndicatorLayer layer = EditorCurrent.Document.SpanIndicatorLayers["Code snippets"];
            if (layer != null)
                layer.Clear();
        }
        #endregion

        /// <summary>
        /// Enables or disables toolbar buttons by their position in InitializeComponent's AddRange
        /// list, where separators also take an index, so inserting or reordering buttons shifts
        /// which buttons are affected. Only the toolbar changes, not the editor's own state, and
        /// Save, Print, Print Preview, Copy and Find/Replace keep their current state.
        /// </summary>
        public void SetReadOnlyMode(bool state)
        {
            toolBar.Buttons[0].Enabled = !state; // Open
            toolBar.Buttons[6].Enabled = !state; // Cut
            toolBar.Buttons[8].Enabled = !state; // Paste
            toolBar.Buttons[9].Enabled = !state; // Delete
            toolBar.Buttons[11].Enabled = !state; // Redo
            toolBar.Buttons[12].Enabled = !state; // Undo
            toolBar.Buttons[16].Enabled = !state; // Indent
            toolBar.Buttons[17].Enabled = !state; // Outdent
            toolBar.Buttons[19].Enabled = !state; // Comment
            toolBar.Buttons[20].Enabled = !state; // Uncomment
        }
        #region Component Designer generated code
        /// <summary>
        ///Clean up any resources being used.
        ///</summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, which owns the image list created with it, before
            // the base class disposes the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // <summary>
        // Required method for Designer support - do not modify
        // the contents of this method with the code editor.
        // </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ActiproSoftware.SyntaxEditor.Document document1 = new ActiproSoftware.SyntaxEditor.Document();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyDFBTextEditor));
            this.m_syntaxEditor = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
            this.panelFind = new System.Windows.Forms.Panel();
            this.cbSearchUp = new System.Windows.Forms.CheckBox();
            this.findWhatLabel = new System.Windows.Forms.Label();
            this.cbMatchWholeWord = new System.Windows.Forms.CheckBox();
            this.cbMatchCase = new System.Windows.Forms.CheckBox();
            this.replaceWithLabel = new System.Windows.Forms.Label();
            this.tbReplace = new System.Windows.Forms.TextBox();
            this.replaceAllButton = new System.Windows.Forms.Button();
            this.replaceButton = new System.Windows.Forms.Button();
            this.btnCloseFindBox = new System.Windows.Forms.Button();
            this.tbFindWord = new System.Windows.Forms.TextBox();
            this.buttonFindNext = new System.Windows.Forms.Button();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.toolBar = new System.Windows.Forms.ToolBar();
            this.fileOpenButton = new System.Windows.Forms.ToolBarButton();
            this.fileSaveButton = new System.Windows.Forms.ToolBarButton();
            this.Separator1 = new System.Windows.Forms.ToolBarButton();
            this.filePrintButton = new System.Windows.Forms.ToolBarButton();
            this.filePrintPreviewButton = new System.Windows.Forms.ToolBarButton();
            this.separator2 = new System.Windows.Forms.ToolBarButton();
            this.editCutButton = new System.Windows.Forms.ToolBarButton();
            this.editCopyButton = new System.Windows.Forms.ToolBarButton();
            this.editPasteButton = new System.Windows.Forms.ToolBarButton();
            this.editDeleteButton = new System.Windows.Forms.ToolBarButton();
            this.separator3 = new System.Windows.Forms.ToolBarButton();
            this.editUndoButton = new System.Windows.Forms.ToolBarButton();
            this.editRedoButton = new System.Windows.Forms.ToolBarButton();
            this.separator4 = new System.Windows.Forms.ToolBarButton();
            this.searchFindReplaceButton = new System.Windows.Forms.ToolBarButton();
            this.separator5 = new System.Windows.Forms.ToolBarButton();
            this.editOutdentButton = new System.Windows.Forms.ToolBarButton();
            this.editIndentButton = new System.Windows.Forms.ToolBarButton();
            this.separator6 = new System.Windows.Forms.ToolBarButton();
            this.editCommentSelectionButton = new System.Windows.Forms.ToolBarButton();
            this.editUncommentSelectionButton = new System.Windows.Forms.ToolBarButton();
            this.separator7 = new System.Windows.Forms.ToolBarButton();
            this.editToggleBookmarkButton = new System.Windows.Forms.ToolBarButton();
            this.editPreviousBookmarkButton = new System.Windows.Forms.ToolBarButton();
            this.editNextBookmarkButton = new System.Windows.Forms.ToolBarButton();
            this.editClearBookmarksButton = new System.Windows.Forms.ToolBarButton();
            this.panelFind.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_syntaxEditor
            // 
            this.m_syntaxEditor.BracketHighlightingInclusive = true;
            this.m_syntaxEditor.BracketHighlightingVisible = true;
            this.m_syntaxEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_syntaxEditor.Document = document1;
            this.m_syntaxEditor.Font = new System.Drawing.Font("Courier New", 9.75F);
            this.m_syntaxEditor.LineNumberMarginVisible = true;
            this.m_syntaxEditor.Location = new System.Drawing.Point(0, 28);
            this.m_syntaxEditor.Margin = new System.Windows.Forms.Padding(4);
            this.m_syntaxEditor.Name = "m_syntaxEditor";
            this.m_syntaxEditor.SelectionMarginWidth = 6;
            this.m_syntaxEditor.Size = new System.Drawing.Size(529, 243);
            this.m_syntaxEditor.TabIndex = 1;
            this.m_syntaxEditor.UseDisabledRenderingForReadOnlyMode = true;
            // 
            // panelFind
            // 
            this.panelFind.Controls.Add(this.cbSearchUp);
            this.panelFind.Controls.Add(this.findWhatLabel);
            this.panelFind.Controls.Add(this.cbMatchWholeWord);
            this.panelFind.Controls.Add(this.cbMatchCase);
            this.panelFind.Controls.Add(this.replaceWithLabel);
            this.panelFind.Controls.Add(this.tbReplace);
            this.panelFind.Controls.Add(this.replaceAllButton);
            this.panelFind.Controls.Add(this.replaceButton);
            this.panelFind.Controls.Add(this.btnCloseFindBox);
            this.panelFind.Controls.Add(this.tbFindWord);
            this.panelFind.Controls.Add(this.buttonFindNext);
            this.panelFind.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelFind.Location = new System.Drawing.Point(0, 271);
            this.panelFind.Margin = new System.Windows.Forms.Padding(4);
            this.panelFind.MinimumSize = new System.Drawing.Size(439, 0);
            this.panelFind.Name = "panelFind";
            this.panelFind.Size = new System.Drawing.Size(529, 91);
            this.panelFind.TabIndex = 2;
            this.panelFind.Visible = false;
            // 
            // cbSearchUp
            // 
            this.cbSearchUp.AutoSize = true;
            this.cbSearchUp.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbSearchUp.Location = new System.Drawing.Point(244, 65);
            this.cbSearchUp.Margin = new System.Windows.Forms.Padding(4);
            this.cbSearchUp.Name = "cbSearchUp";
            this.cbSearchUp.Size = new System.Drawing.Size(98, 22);
            this.cbSearchUp.TabIndex = 10;
            this.cbSearchUp.Text = "Search up";
            // 
            // findWhatLabel
            // 
            this.findWhatLabel.AutoSize = true;
            this.findWhatLabel.Location = new System.Drawing.Point(5, 10);
            this.findWhatLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.findWhatLabel.Name = "findWhatLabel";
            this.findWhatLabel.Size = new System.Drawing.Size(72, 17);
            this.findWhatLabel.TabIndex = 20;
            this.findWhatLabel.Text = "Find what:";
            // 
            // cbMatchWholeWord
            // 
            this.cbMatchWholeWord.AutoSize = true;
            this.cbMatchWholeWord.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbMatchWholeWord.Location = new System.Drawing.Point(108, 65);
            this.cbMatchWholeWord.Margin = new System.Windows.Forms.Padding(4);
            this.cbMatchWholeWord.Name = "cbMatchWholeWord";
            this.cbMatchWholeWord.Size = new System.Drawing.Size(145, 22);
            this.cbMatchWholeWord.TabIndex = 9;
            this.cbMatchWholeWord.Text = "Match whole word";
            // 
            // cbMatchCase
            // 
            this.cbMatchCase.AutoSize = true;
            this.cbMatchCase.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbMatchCase.Location = new System.Drawing.Point(8, 65);
            this.cbMatchCase.Margin = new System.Windows.Forms.Padding(4);
            this.cbMatchCase.Name = "cbMatchCase";
            this.cbMatchCase.Size = new System.Drawing.Size(105, 22);
            this.cbMatchCase.TabIndex = 8;
            this.cbMatchCase.Text = "Match case";
            // 
            // replaceWithLabel
            // 
            this.replaceWithLabel.AutoSize = true;
            this.replaceWithLabel.Location = new System.Drawing.Point(5, 40);
            this.replaceWithLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.replaceWithLabel.Name = "replaceWithLabel";
            this.replaceWithLabel.Size = new System.Drawing.Size(92, 17);
            this.replaceWithLabel.TabIndex = 18;
            this.replaceWithLabel.Text = "Replace with:";
            // 
            // tbReplace
            // 
            this.tbReplace.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbReplace.Location = new System.Drawing.Point(108, 37);
            this.tbReplace.Margin = new System.Windows.Forms.Padding(4);
            this.tbReplace.Name = "tbReplace";
            this.tbReplace.Size = new System.Drawing.Size(234, 22);
            this.tbReplace.TabIndex = 19;
            // 
            // replaceAllButton
            // 
            this.replaceAllButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.replaceAllButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.replaceAllButton.Location = new System.Drawing.Point(439, 40);
            this.replaceAllButton.Margin = new System.Windows.Forms.Padding(4);
            this.replaceAllButton.Name = "replaceAllButton";
            this.replaceAllButton.Size = new System.Drawing.Size(81, 28);
            this.replaceAllButton.TabIndex = 17;
            this.replaceAllButton.Text = "Replace All";
            this.replaceAllButton.Click += new System.EventHandler(this.replaceAllButton_Click);
            // 
            // replaceButton
            // 
            this.replaceButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.replaceButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.replaceButton.Location = new System.Drawing.Point(350, 40);
            this.replaceButton.Margin = new System.Windows.Forms.Padding(4);
            this.replaceButton.Name = "replaceButton";
            this.replaceButton.Size = new System.Drawing.Size(81, 28);
            this.replaceButton.TabIndex = 16;
            this.replaceButton.Text = "Replace";
            this.replaceButton.Click += new System.EventHandler(this.replaceButton_Click);
            // 
            // btnCloseFindBox
            // 
            this.btnCloseFindBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCloseFindBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.btnCloseFindBox.Location = new System.Drawing.Point(506, 3);
            this.btnCloseFindBox.Name = "btnCloseFindBox";
            this.btnCloseFindBox.Size = new System.Drawing.Size(20, 20);
            this.btnCloseFindBox.TabIndex = 6;
            this.btnCloseFindBox.Text = "X";
            this.btnCloseFindBox.UseVisualStyleBackColor = true;
            this.btnCloseFindBox.Click += new System.EventHandler(this.btnCloseFindBox_Click);
            // 
            // tbFindWord
            // 
            this.tbFindWord.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tbFindWord.Location = new System.Drawing.Point(108, 7);
            this.tbFindWord.Margin = new System.Windows.Forms.Padding(4);
            this.tbFindWord.Name = "tbFindWord";
            this.tbFindWord.Size = new System.Drawing.Size(234, 22);
            this.tbFindWord.TabIndex = 3;
            this.tbFindWord.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxFindWord_KeyDown);
            // 
            // buttonFindNext
            // 
            this.buttonFindNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonFindNext.Location = new System.Drawing.Point(350, 7);
            this.buttonFindNext.Margin = new System.Windows.Forms.Padding(4);
            this.buttonFindNext.Name = "buttonFindNext";
            this.buttonFindNext.Size = new System.Drawing.Size(81, 28);
            this.buttonFindNext.TabIndex = 4;
            this.buttonFindNext.Text = "Find Next";
            this.buttonFindNext.UseVisualStyleBackColor = true;
            this.buttonFindNext.Click += new System.EventHandler(this.buttonFindNext_Click);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "");
            this.imageList.Images.SetKeyName(1, "");
            this.imageList.Images.SetKeyName(2, "");
            this.imageList.Images.SetKeyName(3, "");
            this.imageList.Images.SetKeyName(4, "");
            this.imageList.Images.SetKeyName(5, "");
            this.imageList.Images.SetKeyName(6, "");
            this.imageList.Images.SetKeyName(7, "");
            this.imageList.Images.SetKeyName(8, "");
            this.imageList.Images.SetKeyName(9, "");
            this.imageList.Images.SetKeyName(10, "");
            this.imageList.Images.SetKeyName(11, "");
            this.imageList.Images.SetKeyName(12, "");
            this.imageList.Images.SetKeyName(13, "");
            this.imageList.Images.SetKeyName(14, "");
            this.imageList.Images.SetKeyName(15, "");
            this.imageList.Images.SetKeyName(16, "");
            this.imageList.Images.SetKeyName(17, "");
            this.imageList.Images.SetKeyName(18, "");
            this.imageList.Images.SetKeyName(19, "");
            this.imageList.Images.SetKeyName(20, "");
            this.imageList.Images.SetKeyName(21, "");
            this.imageList.Images.SetKeyName(22, "");
            this.imageList.Images.SetKeyName(23, "");
            this.imageList.Images.SetKeyName(24, "");
            this.imageList.Images.SetKeyName(25, "");
            this.imageList.Images.SetKeyName(26, "");
            this.imageList.Images.SetKeyName(27, "");
            this.imageList.Images.SetKeyName(28, "");
            this.imageList.Images.SetKeyName(29, "");
            this.imageList.Images.SetKeyName(30, "");
            this.imageList.Images.SetKeyName(31, "createParameters16.png");
            this.imageList.Images.SetKeyName(32, "createRegions16.png");
            this.imageList.Images.SetKeyName(33, "forward16.png");
            this.imageList.Images.SetKeyName(34, "backward16.png");
            this.imageList.Images.SetKeyName(35, "left-48x48.png");
            this.imageList.Images.SetKeyName(36, "pause16.png");
            this.imageList.Images.SetKeyName(37, "right-48x48.png");
            this.imageList.Images.SetKeyName(38, "next16.png");
            this.imageList.Images.SetKeyName(39, "back16.png");
            this.imageList.Images.SetKeyName(40, "directivesToWriteLine16.png");
            this.imageList.Images.SetKeyName(41, "saveHS.png");
            this.imageList.Images.SetKeyName(42, "SaveAllHS.png");
            // 
            // toolBar
            // 
            this.toolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.fileOpenButton,
            this.fileSaveButton,
            this.Separator1,
            this.filePrintButton,
            this.filePrintPreviewButton,
            this.separator2,
            this.editCutButton,
            this.editCopyButton,
            this.editPasteButton,
            this.editDeleteButton,
            this.separator3,
            this.editUndoButton,
            this.editRedoButton,
            this.separator4,
            this.searchFindReplaceButton,
            this.separator5,
            this.editOutdentButton,
            this.editIndentButton,
            this.separator6,
            this.editCommentSelectionButton,
            this.editUncommentSelectionButton,
            this.separator7,
            this.editToggleBookmarkButton,
            this.editPreviousBookmarkButton,
            this.editNextBookmarkButton,
            this.editClearBookmarksButton});
            this.toolBar.ButtonSize = new System.Drawing.Size(20, 20);
            this.toolBar.DropDownArrows = true;
            this.toolBar.ImageList = this.imageList;
            this.toolBar.Location = new System.Drawing.Point(0, 0);
            this.toolBar.Margin = new System.Windows.Forms.Padding(4);
            this.toolBar.Name = "toolBar";
            this.toolBar.ShowToolTips = true;
            this.toolBar.Size = new System.Drawing.Size(529, 28);
            this.toolBar.TabIndex = 10;
            this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
            // 
            // fileOpenButton
            // 
            this.fileOpenButton.ImageIndex = 1;
            this.fileOpenButton.Name = "fileOpenButton";
            this.fileOpenButton.Tag = "FileOpen";
            this.fileOpenButton.ToolTipText = "&Open (Ctrl + O)";
            // 
            // fileSaveButton
            // 
            this.fileSaveButton.ImageIndex = 41;
            this.fileSaveButton.Name = "fileSaveButton";
            this.fileSaveButton.Tag = "FileSave";
            this.fileSaveButton.ToolTipText = "&Save (Ctrl + S)";
            // 
            // Separator1
            // 
            this.Separator1.Name = "Separator1";
            this.Separator1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // filePrintButton
            // 
            this.filePrintButton.ImageIndex = 3;
            this.filePrintButton.Name = "filePrintButton";
            this.filePrintButton.Tag = "FilePrint";
            this.filePrintButton.ToolTipText = "&Print (Ctrl + P)";
            // 
            // filePrintPreviewButton
            // 
            this.filePrintPreviewButton.ImageIndex = 4;
            this.filePrintPreviewButton.Name = "filePrintPreviewButton";
            this.filePrintPreviewButton.Tag = "FilePrintPreview";
            this.filePrintPreviewButton.ToolTipText = "Print Preview";
            // 
            // separator2
            // 
            this.separator2.Name = "separator2";
            this.separator2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // editCutButton
            // 
            this.editCutButton.ImageIndex = 5;
            this.editCutButton.Name = "editCutButton";
            this.editCutButton.Tag = "EditCut";
            this.editCutButton.ToolTipText = "Cut (Ctrl + X)";
            // 
            // editCopyButton
            // 
            this.editCopyButton.ImageIndex = 6;
            this.editCopyButton.Name = "editCopyButton";
            this.editCopyButton.Tag = "EditCopy";
            this.editCopyButton.ToolTipText = "Copy (Ctrl + C)";
            // 
            // editPasteButton
            // 
            this.editPasteButton.ImageIndex = 7;
            this.editPasteButton.Name = "editPasteButton";
            this.editPasteButton.Tag = "EditPaste";
            this.editPasteButton.ToolTipText = "Paste (Ctrl + V)";
            // 
            // editDeleteButton
            // 
            this.editDeleteButton.ImageIndex = 8;
            this.editDeleteButton.Name = "editDeleteButton";
            this.editDeleteButton.Tag = "EditDelete";
            this.editDeleteButton.ToolTipText = "Delete";
            // 
            // separator3
            // 
            this.separator3.Name = "separator3";
            this.separator3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // editUndoButton
            // 
            this.editUndoButton.Enabled = false;
            this.editUndoButton.ImageIndex = 9;
            this.editUndoButton.Name = "editUndoButton";
            this.editUndoButton.Tag = "EditUndo";
            this.editUndoButton.ToolTipText = "Undo (Ctrl + Z)";
            // 
            // editRedoButton
            // 
            this.editRedoButton.Enabled = false;
            this.editRedoButton.ImageIndex = 10;
            this.editRedoButton.Name = "editRedoButton";
            this.editRedoButton.Tag = "EditRedo";
            this.editRedoButton.ToolTipText = "Redo (Ctrl + Y)";
            // 
            // separator4
            // 
            this.separator4.Name = "separator4";
            this.separator4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // searchFindReplaceButton
            // 
            this.searchFindReplaceButton.ImageIndex = 11;
            this.searchFindReplaceButton.Name = "searchFindReplaceButton";
            this.searchFindReplaceButton.Tag = "SearchFindReplace";
            this.searchFindReplaceButton.ToolTipText = "&Find/Replace (Ctrl + F)";
            // 
            // separator5
            // 
            this.separator5.Name = "separator5";
            this.separator5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // editOutdentButton
            // 
            this.editOutdentButton.ImageIndex = 13;
            this.editOutdentButton.Name = "editOutdentButton";
            this.editOutdentButton.Tag = "EditOutdent";
            this.editOutdentButton.ToolTipText = "Outdent";
            // 
            // editIndentButton
            // 
            this.editIndentButton.ImageIndex = 14;
            this.editIndentButton.Name = "editIndentButton";
            this.editIndentButton.Tag = "EditIndent";
            this.editIndentButton.ToolTipText = "Indent";
            // 
            // separator6
            // 
            this.separator6.Name = "separator6";
            this.separator6.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // editCommentSelectionButton
            // 
            this.editCommentSelectionButton.ImageIndex = 15;
            this.editCommentSelectionButton.Name = "editCommentSelectionButton";
            this.editCommentSelectionButton.Tag = "EditCommentSelection";
            this.editCommentSelectionButton.ToolTipText = "Comment Selection";
            // 
            // editUncommentSelectionButton
            // 
            this.editUncommentSelectionButton.ImageIndex = 16;
            this.editUncommentSelectionButton.Name = "editUncommentSelectionButton";
            this.editUncommentSelectionButton.Tag = "EditUncommentSelection";
            this.editUncommentSelectionButton.ToolTipText = "Uncomment Selection";
            // 
            // separator7
            // 
            this.separator7.Name = "separator7";
            this.separator7.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            this.separator7.Visible = false;
            // 
            // editToggleBookmarkButton
            // 
            this.editToggleBookmarkButton.ImageIndex = 17;
            this.editToggleBookmarkButton.Name = "editToggleBookmarkButton";
            this.editToggleBookmarkButton.Tag = "EditToggleBookmark";
            this.editToggleBookmarkButton.ToolTipText = "Toggle Bookmark";
            this.editToggleBookmarkButton.Visible = false;
            // 
            // editPreviousBookmarkButton
            // 
            this.editPreviousBookmarkButton.ImageIndex = 19;
            this.editPreviousBookmarkButton.Name = "editPreviousBookmarkButton";
            this.editPreviousBookmarkButton.Tag = "EditPreviousBookmark";
            this.editPreviousBookmarkButton.ToolTipText = "Previous Bookmark";
            this.editPreviousBookmarkButton.Visible = false;
            // 
            // editNextBookmarkButton
            // 
            this.editNextBookmarkButton.ImageIndex = 20;
            this.editNextBookmarkButton.Name = "editNextBookmarkButton";
            this.editNextBookmarkButton.Tag = "EditNextBookmark";
            this.editNextBookmarkButton.ToolTipText = "Next Bookmark";
            this.editNextBookmarkButton.Visible = false;
            // 
            // editClearBookmarksButton
            // 
            this.editClearBookmarksButton.ImageIndex = 21;
            this.editClearBookmarksButton.Name = "editClearBookmarksButton";
            this.editClearBookmarksButton.Tag = "EditClearBookmarks";
            this.editClearBookmarksButton.ToolTipText = "Clear Bookmarks";
            this.editClearBookmarksButton.Visible = false;
            // 
            // CyDFBTextEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_syntaxEditor);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.panelFind);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MinimumSize = new System.Drawing.Size(300, 0);
            this.Name = "CyDFBTextEditor";
            this.Size = new System.Drawing.Size(529, 362);
            this.panelFind.ResumeLayout(false);
            this.panelFind.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region enums and classes

        // Enumeration of the application actions
        private enum AppAction
        {
            /// <summary>
            /// toolBar_ButtonClick parses each button's Tag against these member names, so renaming
            /// a member breaks any button whose Tag spells the old name. ExecuteAppAction switches
            /// on these members, so a new member does nothing until it gets a case there.
            /// </summary>
            FilePrint,
            FilePrintPreview,
            FileSave,
            /// <summary>
            /// FileOpen and FileSave each show a file dialog on every call, because the control
            /// keeps no current file path between them.
            /// </summary>
            FileOpen,
            EditCut,
            EditCutAndAppend,
            EditCopy,
            EditCopyAndAppend,
            EditPaste,
            EditDelete,
            EditUndo,
            EditRedo,
            EditIndent,
            EditOutdent,
            EditTabifySelectedLines,
            EditUntabifySelectedLines,
            EditCommentSelection,
            EditUncommentSelection,
            EditMakeLowercase,
            EditMakeUppercase,
            EditToggleCase,
            EditCapitalize,
            EditDeleteHorizontalWhitespace,
            EditTrimTrailingWhitespace,
            EditDeleteLine,
            EditDuplicateLine,
            EditDeleteBlankLines,
            EditTransposeLines,
            EditTransposeWords,
            EditTransposeCharacters,
            EditToggleBookmark,
            EditEnableBookmark,
            EditNextBookmark,
            EditPreviousBookmark,
            EditClearBookmarks,
            EditInsertFile,
            EditListMembers,
            EditParameterInfo,
            EditQuickInfo,
            EditCompleteWord,
            OutliningHideSelection,
            OutliningToggleOutliningExpansion,
            OutliningToggleAllOutlining,
            OutliningStopOutlining,
            OutliningStopHidingCurrent,
            OutliningStartAutomaticOutlining,
            /// <summary>
            /// Reached through the Find/Replace button, Ctrl+F, and F3 while the panel is visible.
            /// It only shows the find panel and focuses its find box.
            /// </summary>
            SearchFindReplace,
            /// <summary>
            /// The four window actions share one case in ExecuteAppAction and are told apart there
            /// by an inner switch.
            /// </summary>
            WindowNoSplits,
            WindowSplitFourWay,
            WindowSplitHorizontally,
            WindowSplitVertically
        }
        #endregion
    }
}
