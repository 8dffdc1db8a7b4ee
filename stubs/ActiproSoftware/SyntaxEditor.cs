// Stand-in for the Actipro SyntaxEditor control: a text box over a Document (Document.cs), with the
// view's editing commands (casing, comments, indent, transpose, lines, clipboard, bookmarks, find
// and replace), the caret, printing, smart tags and code snippets, and the mouse events that carry
// the language token under the pointer. One view: no splits, no colouring, no folding of text.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;

namespace ActiproSoftware.SyntaxEditor
{
    public enum ColumnGuideValueType { Columns, Pixels }
    public enum SyntaxEditorSplitType { None, DualHorizontal, DualVertical, FourWay }
    public enum PasteDragDropSource { Paste, DragAndDrop }

    public class ColumnGuide
    {
        public ColumnGuide(ColumnGuideValueType valueType, int value, Color color)
        {
            ValueType = valueType;
            Value = value;
            Color = color;
        }

        public ColumnGuideValueType ValueType { get; private set; }
        public int Value { get; private set; }
        public Color Color { get; private set; }
    }

    public class SyntaxEditorRenderer
    {
    }

    public class VisualStudio2005SyntaxEditorRenderer : SyntaxEditorRenderer
    {
        public Color LineNumberMarginForeColor { get; set; }
        public bool ResetAllPropertiesOnSystemColorChange { get; set; }
    }

    public class PrintSettings
    {
        public string DocumentTitle { get; set; }
    }

    public class HitTestResult
    {
        internal HitTestResult(int offset, IToken token)
        {
            Offset = offset;
            Token = token;
        }

        public int Offset { get; private set; }
        public IToken Token { get; private set; }
    }

    public class EditorViewMouseEventArgs : EventArgs
    {
        internal EditorViewMouseEventArgs(MouseButtons button, HitTestResult hitTestResult)
        {
            Button = button;
            HitTestResult = hitTestResult;
        }

        public MouseButtons Button { get; private set; }
        public HitTestResult HitTestResult { get; private set; }
        public bool Cancel { get; set; }
        /// <summary>A hover handler sets the tip to show at the pointer.</summary>
        public string ToolTipText { get; set; }
    }

    public delegate void EditorViewMouseEventHandler(object sender, EditorViewMouseEventArgs e);

    public class UndoRedoStateChangedEventArgs : EventArgs
    {
        internal UndoRedoStateChangedEventArgs(bool enabledStatesChanged)
        {
            EnabledStatesChanged = enabledStatesChanged;
        }

        public bool EnabledStatesChanged { get; private set; }
    }

    public delegate void UndoRedoStateChangedEventHandler(object sender, UndoRedoStateChangedEventArgs e);

    /// <summary>Text about to be pasted; a handler may change it.</summary>
    public class PasteDragDropEventArgs : EventArgs
    {
        internal PasteDragDropEventArgs(IDataObject dataObject, PasteDragDropSource source, string text)
        {
            DataObject = dataObject;
            Source = source;
            Text = text;
        }

        public IDataObject DataObject { get; private set; }
        public PasteDragDropSource Source { get; private set; }
        public string Text { get; set; }
    }

    public delegate void PasteDragDropEventHandler(object sender, PasteDragDropEventArgs e);

    public class SmartTag
    {
        public SmartTag(string key, Image image, string description)
        {
            Key = key;
            Image = image;
            Description = description;
        }

        public string Key { get; private set; }
        public Image Image { get; private set; }
        public string Description { get; private set; }
    }

    /// <summary>The smart tag shown over a range; clicking it raises IntelliPromptSmartTagClicked.</summary>
    public class SmartTagManager
    {
        public SmartTag ActiveSmartTag { get; private set; }
        public TextRange TextRange { get; private set; }
        public Rectangle Bounds { get; internal set; }

        /// <summary>
        /// This stub only records the tag and range and draws nothing. Bounds stays empty unless
        /// other code sets it.
        /// </summary>
        public void Add(SmartTag tag, TextRange range)
        {
            ActiveSmartTag = tag;
            TextRange = range;
        }

        public void Hide()
        {
            ActiveSmartTag = null;
        }
    }

    /// <summary>A code snippet: the code text of a .snippet file.</summary>
    public class CodeSnippet
    {
        public string Title { get; private set; }
        public string Code { get; private set; }

        public static CodeSnippet[] LoadFromXml(string path)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            List<CodeSnippet> snippets = new List<CodeSnippet>();
            foreach (XmlElement code in doc.GetElementsByTagName("Code", "*").OfType<XmlElement>())
            {
                XmlNode title = code.ParentNode.ParentNode.SelectSingleNode("*[local-name()='Header']/*[local-name()='Title']");
                snippets.Add(new CodeSnippet { Code = code.InnerText, Title = title == null ? string.Empty : title.InnerText });
            }
            return snippets.ToArray();
        }
    }

    public class CodeSnippetManager
    {
        private readonly SyntaxEditor m_editor;

        internal CodeSnippetManager(SyntaxEditor editor)
        {
            m_editor = editor;
        }

        /// <summary>Inserts the snippet's code at the caret.</summary>
        public void Activate(CodeSnippet snippet)
        {
            // The snippet's code text is inserted exactly as written. The stub lets the user fill
            // in none of the snippet's declared fields, unlike the library's snippet activation.
            m_editor.SelectedView.InsertText(snippet.Code);
        }
    }

    public class IntelliPrompt
    {
        internal IntelliPrompt(SyntaxEditor editor)
        {
            SmartTag = new SmartTagManager();
            CodeSnippets = new CodeSnippetManager(editor);
        }

        public SmartTagManager SmartTag { get; private set; }
        public CodeSnippetManager CodeSnippets { get; private set; }
    }

    public class Caret
    {
        private readonly SyntaxEditor m_editor;

        internal Caret(SyntaxEditor editor)
        {
            m_editor = editor;
        }

        public int Offset
        {
            get { return m_editor.Box.SelectionStart; }
            set { m_editor.Box.Select(Math.Max(0, Math.Min(value, m_editor.Document.Text.Length)), 0); }
        }

        public DocumentPosition DocumentPosition
        {
            get
            {
                int line = m_editor.Document.Lines.IndexOf(Offset);
                return new DocumentPosition(line, Offset - m_editor.Document.Lines[line].TextRange.StartOffset);
            }
        }
    }

    public class Selection
    {
        private readonly SyntaxEditor m_editor;

        internal Selection(SyntaxEditor editor)
        {
            m_editor = editor;
        }

        public int StartOffset
        {
            get { return m_editor.Box.SelectionStart; }
            set { m_editor.Box.Select(value, Math.Max(0, EndOffset - value)); }
        }

        public int EndOffset
        {
            get { return m_editor.Box.SelectionStart + m_editor.Box.SelectionLength; }
        }

        public void SelectRange(TextRange range)
        {
            m_editor.Box.Select(range.StartOffset, range.Length);
        }
    }

    /// <summary>Find and replace in the view: from the selection onward.</summary>
    public class EditorViewFindReplace
    {
        private readonly EditorView m_view;

        internal EditorViewFindReplace(EditorView view)
        {
            m_view = view;
        }

        /// <summary>
        /// Replaces the selection when it is a match, then selects the next match (wrapping past
        /// the end); the set holds that next match.
        /// </summary>
        public FindReplaceResultSet Replace(FindReplaceOptions options)
        {
            FindReplaceResultSet results = new FindReplaceResultSet();
            Selection selection = m_view.Selection;
            string text = m_view.Document.Text;
            Match selected = options.Pattern.Match(text, selection.StartOffset);
            if (selected.Success && selected.Index == selection.StartOffset && selected.Length == selection.EndOffset - selection.StartOffset)
            {
                m_view.ReplaceRange(new TextRange(selected.Index, selected.Index + selected.Length), options.ReplaceText ?? string.Empty);
                results.ReplaceOccurred = true;
            }
            text = m_view.Document.Text;
            Match next = options.Pattern.Match(text, Math.Min(selection.EndOffset, text.Length));
            if (!next.Success)
            {
                results.PastDocumentEnd = true;
                next = options.Pattern.Match(text);
            }
            if (next.Success)
            {
                TextRange range = new TextRange(next.Index, next.Index + next.Length);
                selection.SelectRange(range);
                results.Add(new FindReplaceResult(range));
            }
            return results;
        }

        public FindReplaceResultSet ReplaceAll(FindReplaceOptions options)
        {
            FindReplaceResultSet results = m_view.Document.FindReplace.FindAll(options);
            if (results.Count > 0)
            {
                m_view.Document.Text = options.Pattern.Replace(m_view.Document.Text, (options.ReplaceText ?? string.Empty).Replace("$", "$$"));
                results.ReplaceOccurred = true;
            }
            return results;
        }
    }

    /// <summary>The editor's view: the editing commands on the text around the caret and selection.</summary>
    public class EditorView
    {
        private readonly SyntaxEditor m_editor;

        internal EditorView(SyntaxEditor editor)
        {
            m_editor = editor;
            Selection = new Selection(editor);
            FindReplace = new EditorViewFindReplace(this);
        }

        internal Document Document { get { return m_editor.Document; } }
        public Selection Selection { get; private set; }
        public EditorViewFindReplace FindReplace { get; private set; }

        public DocumentLine CurrentDocumentLine
        {
            get { return Document.Lines[m_editor.Caret.DocumentPosition.Line]; }
        }

        public SyntaxLanguage GetCurrentLanguageForContext()
        {
            return Document.Language;
        }

        public int PositionToOffset(EditPosition position)
        {
            DocumentLine line = Document.Lines[Math.Max(0, Math.Min(position.Line, Document.Lines.Count - 1))];
            return line.TextRange.StartOffset + Math.Min(position.Character, line.TextRange.Length);
        }

        public void GoToLine(int line)
        {
            m_editor.Caret.Offset = PositionToOffset(new EditPosition(line, 0));
            m_editor.Box.ScrollToCaret();
        }

        private string SelectedText
        {
            get { return Document.Text.Substring(Selection.StartOffset, Selection.EndOffset - Selection.StartOffset); }
        }

        /// <summary>Replaces a range and leaves the replacement selected.</summary>
        internal void ReplaceRange(TextRange range, string text)
        {
            Document.Text = Document.Text.Substring(0, range.StartOffset) + text + Document.Text.Substring(range.EndOffset);
            m_editor.Box.Select(range.StartOffset, text.Length);
        }

        internal void InsertText(string text)
        {
            ReplaceRange(new TextRange(Selection.StartOffset, Selection.EndOffset), text);
            m_editor.Caret.Offset = Selection.EndOffset;
        }

        /// <summary>The whole lines the selection touches (the caret's line when none).</summary>
        private TextRange SelectedLines
        {
            get
            {
                int first = Document.Lines.IndexOf(Selection.StartOffset);
                int last = Document.Lines.IndexOf(Math.Max(Selection.StartOffset, Selection.EndOffset - 1));
                return new TextRange(Document.Lines[first].TextRange.StartOffset, Document.Lines[last].TextRange.EndOffset);
            }
        }

        /// <summary>Rewrites each selected line.</summary>
        private void EditLines(Func<string, string> edit)
        {
            TextRange range = SelectedLines;
            string[] lines = Document.Text.Substring(range.StartOffset, range.Length).Split('\n');
            ReplaceRange(range, string.Join("\n", lines.Select(l => l.EndsWith("\r") ? edit(l.TrimEnd('\r')) + "\r" : edit(l))));
        }

        private void EditSelection(Func<string, string> edit)
        {
            ReplaceRange(new TextRange(Selection.StartOffset, Selection.EndOffset), edit(SelectedText));
        }

        /// <summary>Upper, Lower, or Normal: each word capitalized.</summary>
        public void ChangeCharacterCasing(CharacterCasing casing)
        {
            EditSelection(s => casing == CharacterCasing.Upper ? s.ToUpper() : casing == CharacterCasing.Lower ? s.ToLower() :
                System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(s.ToLower()));
        }

        public void ToggleCharacterCasing()
        {
            EditSelection(s => new string(s.Select(c => Char.IsUpper(c) ? Char.ToLower(c) : Char.ToUpper(c)).ToArray()));
        }

        public void CommentLines()
        {
            EditLines(l => Document.Language.LineCommentDelimiter + l);
        }

        public void UncommentLines()
        {
            string delimiter = Document.Language.LineCommentDelimiter;
            EditLines(l =>
            {
                int at = l.Length - l.TrimStart().Length;
                return l.Substring(at).StartsWith(delimiter) ? l.Remove(at, delimiter.Length) : l;
            });
        }

        private string IndentText
        {
            get { return Document.AutoConvertTabsToSpaces ? new string(' ', Document.TabSize) : "\t"; }
        }

        public void Indent()
        {
            EditLines(l => IndentText + l);
        }

        public void Outdent()
        {
            EditLines(l => l.StartsWith("\t") ? l.Substring(1) : l.Substring(Math.Min(l.Length - l.TrimStart(' ').Length, Document.TabSize)));
        }

        public void TabifySelectedLines()
        {
            EditLines(l =>
            {
                int spaces = l.Length - l.TrimStart(' ').Length;
                return new string('\t', spaces / Document.TabSize) + l.Substring(spaces - spaces % Document.TabSize);
            });
        }

        public void UntabifySelectedLines()
        {
            EditLines(l => l.Replace("\t", new string(' ', Document.TabSize)));
        }

        public void TrimTrailingWhitespace()
        {
            EditLines(l => l.TrimEnd(' ', '\t'));
        }

        public void DeleteBlankLines()
        {
            TextRange range = SelectedLines;
            string[] lines = Document.Text.Substring(range.StartOffset, range.Length).Split('\n');
            ReplaceRange(range, string.Join("\n", lines.Where(l => l.Trim().Length > 0)));
        }

        public void DeleteHorizontalWhitespace()
        {
            string text = Document.Text;
            int start = Selection.StartOffset, end = Selection.EndOffset;
            while (start > 0 && (text[start - 1] == ' ' || text[start - 1] == '\t')) start--;
            while (end < text.Length && (text[end] == ' ' || text[end] == '\t')) end++;
            ReplaceRange(new TextRange(start, end), string.Empty);
        }

        /// <summary>Deletes the selected lines with their line ends.</summary>
        public void DeleteLine()
        {
            TextRange range = SelectedLines;
            string text = Document.Text;
            int end = text.IndexOf('\n', range.EndOffset);
            ReplaceRange(new TextRange(range.StartOffset, end < 0 ? text.Length : end + 1), string.Empty);
        }

        public void DuplicateLine()
        {
            TextRange range = SelectedLines;
            string lines = Document.Text.Substring(range.StartOffset, range.Length);
            ReplaceRange(new TextRange(range.EndOffset, range.EndOffset), Environment.NewLine + lines);
        }

        /// <summary>Deletes the selection, or the character after the caret.</summary>
        public void Delete()
        {
            int start = Selection.StartOffset, end = Selection.EndOffset;
            if (start == end && end < Document.Text.Length)
            {
                end++;
            }
            ReplaceRange(new TextRange(start, end), string.Empty);
        }

        /// <summary>Swaps the characters on both sides of the caret.</summary>
        public void TransposeCharacters()
        {
            int at = Selection.StartOffset;
            string text = Document.Text;
            if (at > 0 && at < text.Length)
            {
                ReplaceRange(new TextRange(at - 1, at + 1), new string(new[] { text[at], text[at - 1] }));
                m_editor.Caret.Offset = at + 1;
            }
        }

        /// <summary>Swaps the caret's line with the line above it.</summary>
        public void TransposeLines()
        {
            int line = m_editor.Caret.DocumentPosition.Line;
            if (line > 0)
            {
                TextRange upper = Document.Lines[line - 1].TextRange, lower = Document.Lines[line].TextRange;
                string text = Document.Text;
                string between = text.Substring(upper.EndOffset, lower.StartOffset - upper.EndOffset);
                ReplaceRange(new TextRange(upper.StartOffset, lower.EndOffset),
                    text.Substring(lower.StartOffset, lower.Length) + between + text.Substring(upper.StartOffset, upper.Length));
            }
        }

        /// <summary>Swaps the word at or before the caret with the next word.</summary>
        public void TransposeWords()
        {
            string text = Document.Text;
            MatchCollection words = new Regex(@"\w+").Matches(text);
            int caret = Selection.StartOffset;
            for (int i = 0; i + 1 < words.Count; i++)
            {
                if (words[i + 1].Index >= caret)
                {
                    Match first = words[i], second = words[i + 1];
                    ReplaceRange(new TextRange(first.Index, second.Index + second.Length),
                        second.Value + text.Substring(first.Index + first.Length, second.Index - first.Index - first.Length) + first.Value);
                    return;
                }
            }
        }

        public void CopyToClipboard()
        {
            if (SelectedText.Length > 0)
            {
                Clipboard.SetText(SelectedText);
            }
        }

        public void CopyAndAppendToClipboard()
        {
            Clipboard.SetText((Clipboard.ContainsText() ? Clipboard.GetText() : string.Empty) + SelectedText);
        }

        public void CutToClipboard()
        {
            CopyToClipboard();
            EditSelection(s => string.Empty);
        }

        public void CutAndAppendToClipboard()
        {
            CopyAndAppendToClipboard();
            EditSelection(s => string.Empty);
        }

        /// <summary>Pastes the clipboard text, after the PasteDragDrop handlers have seen it.</summary>
        public void PasteFromClipboard()
        {
            IDataObject data = Clipboard.GetDataObject();
            if (data == null)
            {
                return;
            }
            PasteDragDropEventArgs e = new PasteDragDropEventArgs(data, PasteDragDropSource.Paste,
                data.GetDataPresent(DataFormats.UnicodeText) ? (string)data.GetData(DataFormats.UnicodeText) : string.Empty);
            m_editor.OnPasteDragDrop(e);
            InsertText(e.Text ?? string.Empty);
        }

        private void GotoLineIndicator(string name, int step)
        {
            int count = Document.Lines.Count;
            int line = m_editor.Caret.DocumentPosition.Line;
            for (int i = 1; i <= count; i++)
            {
                int candidate = ((line + step * i) % count + count) % count;
                LineIndicatorCollection indicators = Document.Lines[candidate].LineIndicators;
                int index = indicators.IndexOf(name);
                if (index >= 0 && !(indicators[index] is BookmarkLineIndicator && !((BookmarkLineIndicator)indicators[index]).CanNavigateTo))
                {
                    GoToLine(candidate);
                    return;
                }
            }
        }

        public void GotoNextLineIndicator(string name)
        {
            GotoLineIndicator(name, 1);
        }

        public void GotoPreviousLineIndicator(string name)
        {
            GotoLineIndicator(name, -1);
        }

        /// <summary>A collapsible node over the selection, or null when nothing is selected.</summary>
        public OutliningNode CreateOutliningNodeFromSelection(IOutliningNodeParseData parseData)
        {
            if (Selection.EndOffset == Selection.StartOffset)
            {
                return null;
            }
            OutliningNode node = new OutliningNode { StartOffset = Selection.StartOffset, EndOffset = Selection.EndOffset, Expanded = true };
            Document.Outlining.RootNode.Add(node);
            return node;
        }
    }

    /// <summary>The editor control: a text box showing the Document, kept in step both ways.</summary>
    public class SyntaxEditor : Control
    {
        internal readonly TextBox Box = new TextBox { Multiline = true, WordWrap = false, AcceptsTab = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill };
        private readonly ToolTip m_toolTip = new ToolTip();
        private Document m_document;
        private bool m_syncing;
        private bool m_canUndo, m_canRedo;

        public SyntaxEditor()
        {
            Controls.Add(Box);
            Caret = new Caret(this);
            SelectedView = new EditorView(this);
            IntelliPrompt = new IntelliPrompt(this);
            PrintSettings = new PrintSettings();
            ColumnGuides = new List<ColumnGuide>();
            Document = new Document();
            Box.TextChanged += delegate
            {
                if (!m_syncing)
                {
                    int caret = Box.SelectionStart;
                    m_document.Text = Box.Text.Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
                    Box.SelectionStart = caret;
                }
            };
            Box.MouseHover += delegate { OnViewMouse(ViewMouseHover, MouseButtons.None); };
            Box.MouseDown += (sender, e) => OnViewMouse(ViewMouseDown, e.Button);
        }

        public event EditorViewMouseEventHandler ViewMouseHover;
        public event EditorViewMouseEventHandler ViewMouseDown;
        public event PasteDragDropEventHandler PasteDragDrop;
        /// <summary>
        /// Nothing in this class raises this event, so in this stub a click on a smart tag never
        /// reaches its handlers.
        /// </summary>
        public event EventHandler IntelliPromptSmartTagClicked;
        public event UndoRedoStateChangedEventHandler DocumentUndoRedoStateChanged;

        public Caret Caret { get; private set; }
        public EditorView SelectedView { get; private set; }
        public IntelliPrompt IntelliPrompt { get; private set; }
        public PrintSettings PrintSettings { get; private set; }
        /// <summary>
        /// These display settings are only stored here. The stub's text box draws no column guides,
        /// margins, indentation guides, or bracket or current-line highlighting, and it uses no
        /// renderer. The library's view draws all of these.
        /// </summary>
        public List<ColumnGuide> ColumnGuides { get; private set; }
        public SyntaxEditorRenderer Renderer { get; set; }
        public bool BracketHighlightingInclusive { get; set; }
        public bool BracketHighlightingVisible { get; set; }
        public bool CurrentLineHighlightingVisible { get; set; }
        public bool IndentationGuidesVisible { get; set; }
        public bool IndicatorMarginVisible { get; set; }
        public bool LineNumberMarginVisible { get; set; }
        public int LineNumberMarginWidth { get; set; }
        public int SelectionMarginWidth { get; set; }
        public bool UseDisabledRenderingForReadOnlyMode { get; set; }
        /// <summary>
        /// The split settings are only stored, because the stub always shows a single text box. The
        /// library's control can split its view into two or four panes.
        /// </summary>
        public SyntaxEditorSplitType SplitType { get; set; }
        public bool HasHorizontalSplit { get; set; }
        public bool HasVerticalSplit { get; set; }

        public Document Document
        {
            get { return m_document; }
            set
            {
                if (m_document != null)
                {
                    m_document.TextChanged -= OnDocumentTextChanged;
                }
                m_document = value;
                m_document.TextChanged += OnDocumentTextChanged;
                OnDocumentTextChanged(m_document, EventArgs.Empty);
            }
        }

        public override string Text
        {
            get { return m_document.Text; }
            set { m_document.Text = value; }
        }

        public override Font Font
        {
            get { return base.Font; }
            set { base.Font = value; Box.Font = value; }
        }

        private void OnDocumentTextChanged(object sender, EventArgs e)
        {
            Box.ReadOnly = m_document.ReadOnly;
            if (Box.Text != m_document.Text)
            {
                m_syncing = true;
                Box.Text = m_document.Text;
                m_syncing = false;
            }
            OnTextChanged(EventArgs.Empty);
            bool canUndo = m_document.UndoRedo.CanUndo, canRedo = m_document.UndoRedo.CanRedo;
            if (canUndo != m_canUndo || canRedo != m_canRedo)
            {
                m_canUndo = canUndo;
                m_canRedo = canRedo;
                UndoRedoStateChangedEventHandler handler = DocumentUndoRedoStateChanged;
                if (handler != null)
                {
                    handler(this, new UndoRedoStateChangedEventArgs(true));
                }
            }
        }

        private void OnViewMouse(EditorViewMouseEventHandler handler, MouseButtons button)
        {
            Box.ReadOnly = m_document.ReadOnly;
            if (handler == null)
            {
                return;
            }
            int offset = Box.GetCharIndexFromPosition(Box.PointToClient(Cursor.Position));
            EditorViewMouseEventArgs e = new EditorViewMouseEventArgs(button,
                new HitTestResult(offset, m_document.Language.TokenAt(m_document.Text, offset)));
            handler(this, e);
            if (!string.IsNullOrEmpty(e.ToolTipText))
            {
                m_toolTip.Show(e.ToolTipText, Box, Box.PointToClient(Cursor.Position), 3000);
            }
        }

        internal void OnPasteDragDrop(PasteDragDropEventArgs e)
        {
            PasteDragDropEventHandler handler = PasteDragDrop;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public void SuspendPainting()
        {
            // This suspends only the text box's layout, not its drawing, so text changes made
            // between this call and ResumePainting still repaint as they happen.
            Box.SuspendLayout();
        }

        public void ResumePainting()
        {
            Box.ReadOnly = m_document.ReadOnly;
            Box.ResumeLayout();
            Box.Invalidate();
        }

        /// <summary>
        /// The stub keeps no folding state, so this only repaints the control and its children.
        /// </summary>
        public void RefreshOutlining()
        {
            Invalidate(true);
        }

        public void RefreshOutlining(TextRange range)
        {
            // The range is ignored, and the whole control is repainted.
            Invalidate(true);
        }

        private PrintDocument CreatePrintDocument()
        {
            PrintDocument print = new PrintDocument { DocumentName = PrintSettings.DocumentTitle };
            int next = 0;
            print.BeginPrint += delegate { next = 0; };
            print.PrintPage += (sender, e) =>
            {
                float y = e.MarginBounds.Top;
                float height = Font.GetHeight(e.Graphics);
                string[] lines = m_document.Text.Split('\n');
                for (; next < lines.Length && y + height <= e.MarginBounds.Bottom; next++, y += height)
                {
                    e.Graphics.DrawString(lines[next].TrimEnd('\r'), Font, Brushes.Black, e.MarginBounds.Left, y);
                }
                e.HasMorePages = next < lines.Length;
            };
            return print;
        }

        /// <summary>Prints the text, after the print dialog when asked.</summary>
        public void Print(bool showDialog, bool showPageSetupFirst)
        {
            // showPageSetupFirst is ignored, so no page setup dialog is ever shown. The printout
            // is plain black text in the control's font, one document line per printed line, with
            // no wrapping and no colouring.
            PrintDocument print = CreatePrintDocument();
            if (showDialog)
            {
                using (PrintDialog dialog = new PrintDialog { Document = print })
                {
                    if (dialog.ShowDialog(this) != DialogResult.OK)
                    {
                        return;
                    }
                }
            }
            print.Print();
        }

        public void PrintPreview()
        {
            using (PrintPreviewDialog dialog = new PrintPreviewDialog { Document = CreatePrintDocument() })
            {
                dialog.ShowDialog(this);
            }
        }
    }
}
