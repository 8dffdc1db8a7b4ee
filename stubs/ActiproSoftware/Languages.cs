// Stand-in for the Actipro SyntaxEditor languages' styles and the .NET project resolver (for 003): the token
// styles of a language by key, the C# language, compiler error indicators, snippet folders, and the
// resolver that holds the references and source files a C# editor resolves names against. No lexer.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using ActiproSoftware.ComponentModel;

namespace ActiproSoftware.SyntaxEditor
{
    public class DocumentModificationEventArgs : EventArgs
    {
    }

    /// <summary>How tokens of one kind are drawn.</summary>
    public class HighlightingStyle
    {
        public HighlightingStyle(string key, Color foreColor)
        {
            Key = key;
            ForeColor = foreColor;
            BackColor = Color.Empty;
        }

        public string Key { get; private set; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
        public string FontFamilyName { get; set; }
        public float FontSize { get; set; }
        public DefaultableBoolean Bold { get; set; }
        public DefaultableBoolean Italic { get; set; }
        public HighlightingStyleLineStyle StrikeOutStyle { get; set; }
        public HighlightingStyleLineStyle UnderlineStyle { get; set; }
    }

    /// <summary>A language's token styles, by key.</summary>
    public partial class SyntaxLanguage
    {
        private readonly Dictionary<string, HighlightingStyle> m_styles = new Dictionary<string, HighlightingStyle>();

        public IDictionary<string, HighlightingStyle> HighlightingStyles
        {
            get { return m_styles; }
        }

        /// <summary>The style of the token's key; a new default (black) style for a key the language lacks.</summary>
        public virtual HighlightingStyle GetHighlightingStyle(IToken token)
        {
            HighlightingStyle style;
            if (!m_styles.TryGetValue(token.Key, out style))
            {
                style = new HighlightingStyle(token.Key, Color.Black);
                m_styles[token.Key] = style;
            }
            return style;
        }

        protected virtual void OnDocumentAutomaticOutliningComplete(Document document, DocumentModificationEventArgs e)
        {
        }
    }

    /// <summary>A folder of code snippets, shown under its name.</summary>
    public class CodeSnippetFolder
    {
        public CodeSnippetFolder(string name, string path)
        {
            Name = name;
            Path = path;
        }

        public string Name { get; private set; }
        public string Path { get; private set; }
    }

    /// <summary>A span indicator that marks a compiler error; Tag holds its message.</summary>
    public class CompilerErrorSpanIndicator : SpanIndicator
    {
        public CompilerErrorSpanIndicator() : base("Compiler error")
        {
        }

        public object Tag { get; set; }
    }
}

namespace ActiproSoftware.SyntaxEditor.Addons.CSharp
{
    /// <summary>The C# language, with its token styles by key.</summary>
    public class CSharpSyntaxLanguage : SyntaxLanguage
    {
        public CSharpSyntaxLanguage()
        {
            Key = "C#";
            HighlightingStyles["KeywordStyle"] = new HighlightingStyle("KeywordStyle", Color.Blue);
            HighlightingStyles["CommentStyle"] = new HighlightingStyle("CommentStyle", Color.Green);
            HighlightingStyles["StringStyle"] = new HighlightingStyle("StringStyle", Color.Maroon);
        }
    }
}

namespace ActiproSoftware.SyntaxEditor.Addons.DotNet.Dom
{
    /// <summary>The source files a resolver parsed with their language.</summary>
    public class SourceProjectContent
    {
        private readonly Dictionary<string, SyntaxLanguage> m_files = new Dictionary<string, SyntaxLanguage>();

        public IDictionary<string, SyntaxLanguage> Files
        {
            get { return m_files; }
        }

        public void LoadForFile(SyntaxLanguage language, string path)
        {
            m_files[path] = language;
        }

        public void Clear()
        {
            m_files.Clear();
        }
    }

    /// <summary>
    /// What a .NET language's completion resolves names against: assembly references (by file
    /// path), source files and snippet folders, with a cache folder for what it reads.
    /// </summary>
    public class DotNetProjectResolver
    {
        public string CachePath { get; set; }

        public List<CodeSnippetFolder> CodeSnippetFolders { get; } = new List<CodeSnippetFolder>();

        public List<string> ExternalReferences { get; } = new List<string>();

        public SourceProjectContent SourceProjectContent { get; } = new SourceProjectContent();

        public void AddExternalReferenceForMSCorLib()
        {
            ExternalReferences.Add(typeof(object).Assembly.Location);
        }

        /// <summary>A framework assembly by name, e.g. "System.Xml", from the runtime's folder.</summary>
        public void AddExternalReferenceForSystemAssembly(string assemblyName)
        {
            string dir = Path.GetDirectoryName(typeof(object).Assembly.Location);
            ExternalReferences.Add(Path.Combine(dir, assemblyName + ".dll"));
        }

        public void AddExternalReference(string path)
        {
            ExternalReferences.Add(path);
        }
    }
}
