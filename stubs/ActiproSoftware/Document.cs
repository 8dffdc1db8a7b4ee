// Stand-in for the Actipro SyntaxEditor document model: the text with its lines, undo/redo, a
// language read from XML (token patterns, the line comment delimiter), find/replace, line and span
// indicators and outlining nodes. Written from what the DFB code editor calls; no colouring.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;

namespace ActiproSoftware.SyntaxEditor
{
    public struct TextRange
    {
        public TextRange(int startOffset, int endOffset)
        {
            StartOffset = Math.Min(startOffset, endOffset);
            EndOffset = Math.Max(startOffset, endOffset);
        }

        public int StartOffset { get; private set; }
        public int EndOffset { get; private set; }
        public int Length { get { return EndOffset - StartOffset; } }
    }

    /// <summary>A zero-based line and character, as the caller edits it.</summary>
    public struct EditPosition
    {
        public EditPosition(int line, int character)
        {
            Line = line;
            Character = character;
        }

        public int Line { get; private set; }
        public int Character { get; private set; }
    }

    /// <summary>A token of the document, matched by one of the language's patterns.</summary>
    public interface IToken
    {
        string Key { get; }
        int StartOffset { get; }
        int EndOffset { get; }
    }

    internal class PatternToken : IToken
    {
        public string Key { get; set; }
        public int StartOffset { get; set; }
        public int EndOffset { get; set; }
    }

    /// <summary>
    /// A language: its key, line comment delimiter and token patterns, read from
    /// &lt;SyntaxLanguage Key=".."&gt;&lt;Token Key=".." Pattern="regex"/&gt;...&lt;/SyntaxLanguage&gt;.
    /// </summary>
    public partial class SyntaxLanguage
    {
        private readonly List<KeyValuePair<string, Regex>> m_patterns = new List<KeyValuePair<string, Regex>>();

        public string Key { get; set; }
        public string LineCommentDelimiter { get; set; }

        /// <summary>The IntelliPrompt features: none in a language read from patterns.</summary>
        public bool IntelliPromptMemberListSupported { get { return false; } }
        public bool IntelliPromptParameterInfoSupported { get { return false; } }
        public bool IntelliPromptQuickInfoSupported { get { return false; } }

        public void IntelliPromptCompleteWord(SyntaxEditor editor) { throw new NotSupportedException(); }
        public void ShowIntelliPromptMemberList(SyntaxEditor editor) { throw new NotSupportedException(); }
        public void ShowIntelliPromptParameterInfo(SyntaxEditor editor) { throw new NotSupportedException(); }
        public void ShowIntelliPromptQuickInfo(SyntaxEditor editor) { throw new NotSupportedException(); }

        internal static SyntaxLanguage Load(Stream stream)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(stream);
            SyntaxLanguage language = new SyntaxLanguage { Key = doc.DocumentElement.GetAttribute("Key") };
            foreach (XmlElement token in doc.GetElementsByTagName("Token"))
            {
                language.m_patterns.Add(new KeyValuePair<string, Regex>(token.GetAttribute("Key"), new Regex(token.GetAttribute("Pattern"))));
            }
            return language;
        }

        /// <summary>The token that covers the offset: the first pattern matching there on its line.</summary>
        internal IToken TokenAt(string text, int offset)
        {
            int lineStart = offset <= 0 ? 0 : text.LastIndexOf('\n', Math.Min(offset, text.Length) - 1) + 1;
            int lineEnd = text.IndexOf('\n', lineStart);
            string line = text.Substring(lineStart, (lineEnd < 0 ? text.Length : lineEnd) - lineStart);
            foreach (KeyValuePair<string, Regex> pattern in m_patterns)
            {
                foreach (Match match in pattern.Value.Matches(line))
                {
                    if (lineStart + match.Index <= offset && offset < lineStart + match.Index + match.Length)
                    {
                        return new PatternToken { Key = pattern.Key, StartOffset = lineStart + match.Index, EndOffset = lineStart + match.Index + match.Length };
                    }
                }
            }
            return null;
        }
    }

    public class LineIndicator
    {
        protected LineIndicator(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public class BookmarkLineIndicator : LineIndicator
    {
        public const string DefaultName = "Bookmark";

        public BookmarkLineIndicator() : base(DefaultName)
        {
            CanNavigateTo = true;
        }

        public bool CanNavigateTo { get; set; }
    }

    /// <summary>The indicators of one line.</summary>
    public class LineIndicatorCollection : List<LineIndicator>
    {
        public int IndexOf(string name)
        {
            return FindIndex(i => i.Name == name);
        }

        public bool Contains(string name)
        {
            return IndexOf(name) >= 0;
        }

        public void Clear(string name)
        {
            RemoveAll(i => i.Name == name);
        }
    }

    /// <summary>The document's line indicators, kept on the lines they mark.</summary>
    public class DocumentLineIndicatorCollection
    {
        private readonly Document m_document;

        internal DocumentLineIndicatorCollection(Document document)
        {
            m_document = document;
        }

        public void Add(LineIndicator indicator, int line)
        {
            m_document.Lines[line].LineIndicators.Add(indicator);
        }

        public void Clear(string name)
        {
            foreach (DocumentLine line in m_document.Lines)
            {
                line.LineIndicators.Clear(name);
            }
        }
    }

    public class DocumentLine
    {
        internal DocumentLine()
        {
            LineIndicators = new LineIndicatorCollection();
        }

        public TextRange TextRange { get; internal set; }
        public Color BackColor { get; set; }
        public Color BorderTopColor { get; set; }
        public Color BorderBottomColor { get; set; }
        public Color SelectionMarginMarkColor { get; set; }
        public LineIndicatorCollection LineIndicators { get; private set; }
    }

    /// <summary>The lines of the text; a line keeps its colours and indicators while it exists.</summary>
    public class DocumentLineCollection : IEnumerable<DocumentLine>
    {
        private readonly List<DocumentLine> m_lines = new List<DocumentLine>();

        internal void Update(string text)
        {
            int start = 0, index = 0;
            for (;;)
            {
                int end = text.IndexOf('\n', start);
                if (index == m_lines.Count)
                {
                    m_lines.Add(new DocumentLine());
                }
                int lineEnd = end < 0 ? text.Length : end;
                if (lineEnd > start && text[lineEnd - 1] == '\r')
                {
                    lineEnd--;
                }
                m_lines[index++].TextRange = new TextRange(start, lineEnd);
                if (end < 0)
                {
                    break;
                }
                start = end + 1;
            }
            m_lines.RemoveRange(index, m_lines.Count - index);
        }

        public int Count { get { return m_lines.Count; } }
        public DocumentLine this[int index] { get { return m_lines[index]; } }

        internal int IndexOf(int offset)
        {
            int line = m_lines.FindLastIndex(l => l.TextRange.StartOffset <= offset);
            return Math.Max(line, 0);
        }

        public IEnumerator<DocumentLine> GetEnumerator() { return m_lines.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>Whole-text undo and redo: each change keeps the text before it.</summary>
    public class UndoRedoManager
    {
        private readonly Document m_document;
        internal readonly Stack<string> m_undo = new Stack<string>();
        internal readonly Stack<string> m_redo = new Stack<string>();

        internal UndoRedoManager(Document document)
        {
            m_document = document;
        }

        public bool CanUndo { get { return m_undo.Count > 0; } }
        public bool CanRedo { get { return m_redo.Count > 0; } }

        public void Undo()
        {
            if (CanUndo)
            {
                m_redo.Push(m_document.Text);
                m_document.SetText(m_undo.Pop(), false);
            }
        }

        public void Redo()
        {
            if (CanRedo)
            {
                m_undo.Push(m_document.Text);
                m_document.SetText(m_redo.Pop(), false);
            }
        }
    }

    public class FindReplaceOptions
    {
        public string FindText { get; set; }
        public string ReplaceText { get; set; }
        public bool MatchCase { get; set; }
        public bool MatchWholeWord { get; set; }
        public bool SearchUp { get; set; }

        internal Regex Pattern
        {
            get
            {
                string pattern = Regex.Escape(FindText ?? string.Empty);
                if (MatchWholeWord)
                {
                    pattern = @"\b" + pattern + @"\b";
                }
                return new Regex(pattern, MatchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
            }
        }
    }

    public class FindReplaceResult
    {
        internal FindReplaceResult(TextRange range)
        {
            TextRange = range;
        }

        public TextRange TextRange { get; private set; }
    }

    public class FindReplaceResultSet : List<FindReplaceResult>
    {
        /// <summary>The search wrapped past the end of the document.</summary>
        public bool PastDocumentEnd { get; internal set; }
        public bool ReplaceOccurred { get; internal set; }
    }

    /// <summary>Searches the whole document; MarkAll keeps the matches marked.</summary>
    public class DocumentFindReplace
    {
        private readonly Document m_document;

        internal DocumentFindReplace(Document document)
        {
            m_document = document;
        }

        public FindReplaceResultSet FindAll(FindReplaceOptions options)
        {
            FindReplaceResultSet results = new FindReplaceResultSet();
            foreach (Match match in options.Pattern.Matches(m_document.Text))
            {
                results.Add(new FindReplaceResult(new TextRange(match.Index, match.Index + match.Length)));
            }
            if (options.SearchUp)
            {
                results.Reverse();
            }
            return results;
        }

        public FindReplaceResultSet MarkAll(FindReplaceOptions options)
        {
            FindReplaceResultSet results = FindAll(options);
            SpanIndicatorLayer layer = m_document.SpanIndicatorLayers[SpanIndicatorLayer.FindResultKey];
            if (layer == null)
            {
                layer = new SpanIndicatorLayer(SpanIndicatorLayer.FindResultKey, 0);
                m_document.SpanIndicatorLayers.Add(layer);
            }
            foreach (FindReplaceResult result in results)
            {
                layer.Add(new SpanIndicator(SpanIndicatorLayer.FindResultKey), result.TextRange);
            }
            return results;
        }

        public void ClearSpanIndicatorMarks()
        {
            SpanIndicatorLayer layer = m_document.SpanIndicatorLayers[SpanIndicatorLayer.FindResultKey];
            if (layer != null)
            {
                layer.Clear();
            }
        }
    }

    public enum HighlightingStyleLineStyle { Default, Solid, Dot, Blank }
    public enum HighlightingStyleBorderCornerStyle { Square, Rounded }

    /// <summary>Collects the colours and border a span indicator asks for.</summary>
    public class HighlightingStyleResolver
    {
        public Color BackColor { get; private set; }
        public Color ForeColor { get; private set; }
        public Color BorderColor { get; private set; }

        public void SetBackColor(Color color) { BackColor = color; }
        public void SetForeColor(Color color) { ForeColor = color; }

        public void ApplyBorder(Color color, HighlightingStyleLineStyle lineStyle, HighlightingStyleBorderCornerStyle cornerStyle)
        {
            // Only the colour is kept in this stub. The line style and corner style are ignored,
            // whereas the real resolver also uses them to draw the border.
            BorderColor = color;
        }
    }

    /// <summary>Marks a range of text; a subclass gives its colours, border and margin glyph.</summary>
    public class SpanIndicator
    {
        public SpanIndicator(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
        public TextRange TextRange { get; internal set; }
        public virtual bool HasFontChange { get { return false; } }
        public virtual bool HasGlyph { get { return false; } }

        protected virtual void ApplyHighlightingStyleAdornments(HighlightingStyleResolver resolver) { }
        protected virtual void ApplyHighlightingStyleColors(HighlightingStyleResolver resolver) { }
        public virtual void DrawGlyph(PaintEventArgs e, Rectangle bounds) { }

        /// <summary>The style the indicator gives its range.</summary>
        public HighlightingStyleResolver GetHighlightingStyle()
        {
            HighlightingStyleResolver resolver = new HighlightingStyleResolver();
            ApplyHighlightingStyleColors(resolver);
            ApplyHighlightingStyleAdornments(resolver);
            return resolver;
        }
    }

    public class SpanIndicatorLayer : List<SpanIndicator>
    {
        internal const string FindResultKey = "Find results";

        public SpanIndicatorLayer(string key, int displayPriority)
        {
            Key = key;
            DisplayPriority = displayPriority;
        }

        public string Key { get; private set; }
        public int DisplayPriority { get; private set; }

        public void Add(SpanIndicator indicator, TextRange range)
        {
            indicator.TextRange = range;
            Add(indicator);
        }
    }

    public class SpanIndicatorLayerCollection : List<SpanIndicatorLayer>
    {
        /// <summary>The layer of that key, or null.</summary>
        public SpanIndicatorLayer this[string key]
        {
            get { return Find(l => l.Key == key); }
        }
    }

    public enum OutliningMode { None, Manual, Automatic }

    /// <summary>What a language attaches to an outlining node it parses; none for manual nodes.</summary>
    public interface IOutliningNodeParseData
    {
    }

    /// <summary>A collapsible range of text and the nodes inside it.</summary>
    public class OutliningNode : List<OutliningNode>
    {
        public int StartOffset { get; internal set; }
        public int EndOffset { get; internal set; }
        public bool Expanded { get; set; }

        public void ToggleExpansion()
        {
            Expanded = !Expanded;
        }

        public OutliningNode FindNodeRecursive(int offset)
        {
            foreach (OutliningNode node in this)
            {
                if (node.StartOffset <= offset && offset < node.EndOffset)
                {
                    return node.FindNodeRecursive(offset) ?? node;
                }
            }
            return null;
        }

        public void CollapseDescendants()
        {
            ForEach(n => { n.Expanded = false; n.CollapseDescendants(); });
        }

        public void ExpandDescendants()
        {
            ForEach(n => { n.Expanded = true; n.ExpandDescendants(); });
        }

        internal bool RemoveRecursive(OutliningNode node)
        {
            return Remove(node) || Exists(n => n.RemoveRecursive(node));
        }
    }

    public class OutliningManager
    {
        public OutliningManager()
        {
            RootNode = new OutliningNode { Expanded = true };
        }

        public OutliningMode Mode { get; set; }
        public OutliningNode RootNode { get; private set; }

        public void Clear()
        {
            RootNode.Clear();
        }

        /// <summary>Removes a node; with keepChildren false its inner nodes go with it.</summary>
        public void Remove(OutliningNode node, bool keepChildren)
        {
            if (keepChildren)
            {
                RootNode.AddRange(node);
            }
            RootNode.RemoveRecursive(node);
        }
    }

    /// <summary>The text being edited, with everything the editor keeps about it.</summary>
    public class Document
    {
        private string m_text = string.Empty;

        public Document()
        {
            Lines = new DocumentLineCollection();
            Lines.Update(m_text);
            UndoRedo = new UndoRedoManager(this);
            FindReplace = new DocumentFindReplace(this);
            LineIndicators = new DocumentLineIndicatorCollection(this);
            SpanIndicatorLayers = new SpanIndicatorLayerCollection();
            Outlining = new OutliningManager();
            Language = new SyntaxLanguage { Key = "PlainText" };
            TabSize = 4;
        }

        /// <summary>Raised after the text changes.</summary>
        internal event EventHandler TextChanged;

        public DocumentLineCollection Lines { get; private set; }
        public UndoRedoManager UndoRedo { get; private set; }
        public DocumentFindReplace FindReplace { get; private set; }
        public DocumentLineIndicatorCollection LineIndicators { get; private set; }
        public SpanIndicatorLayerCollection SpanIndicatorLayers { get; private set; }
        public OutliningManager Outlining { get; private set; }
        public SyntaxLanguage Language { get; set; }
        public int TabSize { get; set; }
        public bool AutoConvertTabsToSpaces { get; set; }
        public bool SemanticParsingEnabled { get; set; }
        public bool LexicalParsingEnabled { get; set; }
        public bool ReadOnly { get; set; }

        /// <summary>Setting the text is one undoable change.</summary>
        public string Text
        {
            get { return m_text; }
            set { SetText(value, true); }
        }

        internal void SetText(string text, bool undoable)
        {
            text = text ?? string.Empty;
            if (text == m_text)
            {
                return;
            }
            if (undoable)
            {
                UndoRedo.m_undo.Push(m_text);
                UndoRedo.m_redo.Clear();
            }
            m_text = text;
            Lines.Update(text);
            EventHandler handler = TextChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>Reads the language definition (the key argument is unused: plain XML).</summary>
        public void LoadLanguageFromXml(Stream stream, int encryptionKey)
        {
            // The real method reads Actipro's full language definition format and uses a non-zero
            // key to decrypt an encrypted definition. This stub ignores the key and keeps only the
            // root's Key attribute and each Token element's Key and Pattern, so
            // LineCommentDelimiter stays null after loading.
            Language = SyntaxLanguage.Load(stream);
        }

        public string GetTokenText(IToken token)
        {
            return m_text.Substring(token.StartOffset, token.EndOffset - token.StartOffset);
        }
    }
}
