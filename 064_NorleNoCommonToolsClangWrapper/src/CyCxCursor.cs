using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using static NorleNo.Common.Tools.ClangWrapper.CyClangNative;

namespace NorleNo.Common.Tools.ClangWrapper
{
    /// <summary>
    /// A node of a unit's syntax tree: a declaration, reference, expression, statement or
    /// preprocessing directive. Kind is libclang's CXCursorKind value.
    /// </summary>
    public class CyCxCursor
    {
        internal readonly CXCursor Native;
        private readonly CyCxTranslationUnit m_unit;

        internal CyCxCursor(CyCxTranslationUnit unit, CXCursor native)
        {
            m_unit = unit;
            Native = native;
        }

        public int Kind
        {
            get { return Native.kind; }
        }

        /// <summary>True for the null cursor and for the invalid kinds (no declaration found, ...).</summary>
        public bool IsInvalid
        {
            get { return clang_Cursor_isNull(Native) != 0 || clang_isInvalid(Native.kind) != 0; }
        }

        /// <summary>The declaration a reference or use names; a declaration refers to itself.</summary>
        public CyCxCursor Referenced
        {
            get { return new CyCxCursor(m_unit, clang_getCursorReferenced(Native)); }
        }

        /// <summary>The definition of the entity, when this unit holds it; else an invalid cursor.</summary>
        public CyCxCursor Definition
        {
            get { return new CyCxCursor(m_unit, clang_getCursorDefinition(Native)); }
        }

        /// <summary>The first declaration of the entity in this unit.</summary>
        public CyCxCursor Canonical
        {
            get { return new CyCxCursor(m_unit, clang_getCanonicalCursor(Native)); }
        }

        /// <summary>The spelling of a function's result type; empty for other cursors.</summary>
        public string ResultTypeSpelling
        {
            get { return ToManaged(clang_getTypeSpelling(clang_getCursorResultType(Native))); }
        }

        public bool IsDefinition
        {
            get { return clang_isCursorDefinition(Native) != 0; }
        }

        public string Spelling
        {
            get { return ToManaged(clang_getCursorSpelling(Native)); }
        }

        /// <summary>The name with its parameters for a function, e.g. "add(int, int)".</summary>
        public string DisplayName
        {
            get { return ToManaged(clang_getCursorDisplayName(Native)); }
        }

        /// <summary>The unified symbol name, equal for every declaration of one entity across units.</summary>
        public string Usr
        {
            get { return ToManaged(clang_getCursorUSR(Native)); }
        }

        /// <summary>The spelling of the cursor's type, e.g. "int (int, int)".</summary>
        public string TypeSpelling
        {
            get { return ToManaged(clang_getTypeSpelling(clang_getCursorType(Native))); }
        }

        public CyCxSourceLocation Location
        {
            get { return new CyCxSourceLocation(clang_getCursorLocation(Native)); }
        }

        public CyCxSourceRange Extent
        {
            get { return new CyCxSourceRange(clang_getCursorExtent(Native)); }
        }

        /// <summary>The direct children, in source order.</summary>
        public IList<CyCxCursor> Children
        {
            get
            {
                List<CyCxCursor> children = new List<CyCxCursor>();
                CXCursorVisitor visitor = (cursor, parent, data) =>
                {
                    children.Add(new CyCxCursor(m_unit, cursor));
                    return CXChildVisit_Continue;
                };
                clang_visitChildren(Native, visitor, IntPtr.Zero);
                GC.KeepAlive(visitor);
                return children;
            }
        }
    }

    /// <summary>One piece of a completion: its kind (CXCompletionChunkKind) and text.</summary>
    public class CyCxCompletionChunk
    {
        internal CyCxCompletionChunk(int kind, string text)
        {
            Kind = kind;
            Text = text;
        }

        public readonly int Kind;
        public readonly string Text;
    }

    /// <summary>One completion: the kind of what it names (CXCursorKind) and its chunks.</summary>
    public class CyCxCompletionResult
    {
        internal CyCxCompletionResult(int cursorKind, IList<CyCxCompletionChunk> chunks)
        {
            CursorKind = cursorKind;
            Chunks = chunks;
        }

        public readonly int CursorKind;
        public readonly IList<CyCxCompletionChunk> Chunks;
    }

    /// <summary>The completions at a position and the contexts (CXCompletionContext bits) clang saw there.</summary>
    public class CyCxCodeCompleteResults
    {
        private const int CHUNK_OPTIONAL = 0;

        internal CyCxCodeCompleteResults(IntPtr results)
        {
            CXCodeCompleteResults native = (CXCodeCompleteResults)Marshal.PtrToStructure(results, typeof(CXCodeCompleteResults));
            int size = Marshal.SizeOf(typeof(CXCompletionResult));
            List<CyCxCompletionResult> list = new List<CyCxCompletionResult>();
            for (int i = 0; i < native.NumResults; i++)
            {
                CXCompletionResult result = (CXCompletionResult)Marshal.PtrToStructure(native.Results + i * size, typeof(CXCompletionResult));
                list.Add(new CyCxCompletionResult(result.CursorKind, GetChunks(result.CompletionString)));
            }
            Results = list;
            Contexts = clang_codeCompleteGetContexts(results);
        }

        /// <summary>An optional chunk's text is the text of the chunks it holds.</summary>
        private static IList<CyCxCompletionChunk> GetChunks(IntPtr completionString)
        {
            List<CyCxCompletionChunk> chunks = new List<CyCxCompletionChunk>();
            uint count = clang_getNumCompletionChunks(completionString);
            for (uint i = 0; i < count; i++)
            {
                int kind = clang_getCompletionChunkKind(completionString, i);
                string text;
                if (kind == CHUNK_OPTIONAL)
                {
                    System.Text.StringBuilder optional = new System.Text.StringBuilder();
                    foreach (CyCxCompletionChunk chunk in GetChunks(clang_getCompletionChunkCompletionString(completionString, i)))
                    {
                        optional.Append(chunk.Text);
                    }
                    text = optional.ToString();
                }
                else
                {
                    text = ToManaged(clang_getCompletionChunkText(completionString, i));
                }
                chunks.Add(new CyCxCompletionChunk(kind, text));
            }
            return chunks;
        }

        public readonly IList<CyCxCompletionResult> Results;
        public readonly ulong Contexts;
    }
}
