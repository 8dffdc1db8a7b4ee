// Written from their callers in CyClangWrapper: one class per editor request.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using NorleNo.Common.Base;
using NorleNo.Common.Tools.ClangWrapper;
using NorleNo.Framework;

namespace NorleNo.Common.Editors.ClangDetail
{
    /// <summary>Go to declaration: the first declaration of the symbol at the position.</summary>
    internal class CyClangRequestGetDeclaration : CyClangLocationRequest<CyFileLocationResult>
    {
        public CyClangRequestGetDeclaration(CyDocumentManager mgr, CyFileLocation1 location, IList<CyCxUnsavedFile> testFiles,
                                            SynchronizationContext context, Action<CyRsltOrErr<CyFileLocationResult>> callback)
            : base(CyClangRequestType.DECLARATION, mgr, location, testFiles, context, callback)
        {
        }

        protected override CyFileLocationResult Compute(CyClangWrapper wrapper)
        {
            // Both lookups throw: GetTranslationUnit when clang cannot parse the file,
            // GetReferencedCursor when nothing is named at the position. Run in the base class
            // turns either exception into the error answer. Canonical moves from the referenced
            // cursor to the entity's canonical declaration, so a symbol that is declared in a
            // header and defined in the source lands on the declaration.
            CyCxCursor declaration = GetReferencedCursor(GetTranslationUnit(wrapper, m_location.File)).Canonical;
            // ToLocation gives null when the cursor has no file, so the answer can carry a null
            // location with a valid spelling.
            return new CyFileLocationResult(ToLocation(declaration.Location), declaration.Spelling);
        }
    }

    /// <summary>
    /// Go to definition: the definition in the file's own unit, else in the first linked source
    /// file that defines the same entity (same USR).
    /// </summary>
    internal class CyClangRequestGetDefinition : CyClangLocationRequest<CyFileLocationResult>
    {
        public CyClangRequestGetDefinition(CyDocumentManager mgr, CyFileLocation1 location, IList<CyCxUnsavedFile> testFiles,
                                           SynchronizationContext context, Action<CyRsltOrErr<CyFileLocationResult>> callback)
            : base(CyClangRequestType.DEFINITION, mgr, location, testFiles, context, callback)
        {
        }

        protected override CyFileLocationResult Compute(CyClangWrapper wrapper)
        {
            CyCxCursor referenced = GetReferencedCursor(GetTranslationUnit(wrapper, m_location.File));
            // libclang reports "no definition in this unit" as an invalid cursor, not as null, so
            // that is the case that starts the search of the linked units.
            CyCxCursor definition = referenced.Definition;
            if (definition.IsInvalid)
            {
                string usr = referenced.Usr;
                // Linked units that fail to parse come back as null and are skipped. Only the
                // top-level cursors of each unit are checked, so a definition nested inside
                // another declaration is not found. The search stops at the first definition whose
                // USR equals that of the referenced cursor.
                definition = wrapper.CreateLinkedTranslationUnits(m_location.File, referenced.Spelling)
                    .Where(tu => tu != null)
                    .SelectMany(tu => tu.Cursor.Children)
                    .FirstOrDefault(c => c.IsDefinition && c.Usr == usr);
                // FirstOrDefault gives null when no linked unit defines the entity. The exception
                // becomes the error answer.
                if (definition == null)
                {
                    throw new InvalidOperationException("No definition found for " + referenced.Spelling);
                }
            }
            return new CyFileLocationResult(ToLocation(definition.Location), definition.Spelling);
        }
    }

    /// <summary>The one-line signature of the symbol at the position, e.g. "int add(int a, int b)".</summary>
    internal class CyClangRequestGetDefinitionSignature : CyClangLocationRequest<string>
    {
        public CyClangRequestGetDefinitionSignature(CyDocumentManager mgr, CyFileLocation1 location, IList<CyCxUnsavedFile> testFiles,
                                                    SynchronizationContext context, Action<CyRsltOrErr<string>> callback)
            : base(CyClangRequestType.DEFINITION_SIGNATURE, mgr, location, testFiles, context, callback)
        {
        }

        protected override string Compute(CyClangWrapper wrapper)
        {
            CyCxCursor cursor = GetReferencedCursor(GetTranslationUnit(wrapper, m_location.File));
            switch ((CyCursorKind)cursor.Kind)
            {
                case CyCursorKind.FunctionDecl:
                    // Each parameter is its type and name, trimmed so that an unnamed parameter
                    // gives "int" rather than "int ". For int add(int a, int b), the two ParmDecl
                    // children give "int a, int b".
                    string parameters = string.Join(", ", cursor.Children
                        .Where(c => (CyCursorKind)c.Kind == CyCursorKind.ParmDecl)
                        .Select(c => (c.TypeSpelling + " " + c.Spelling).Trim()));
                    // The result type, name and parameter list, e.g. "int" + "add" + "int a, int
                    // b" gives "int add(int a, int b)".
                    return string.Format("{0} {1}({2})", cursor.ResultTypeSpelling, cursor.Spelling, parameters);
                case CyCursorKind.MacroDefinition:
                    // Only the macro's name is shown, not its body, e.g. "#define MAX_LEN".
                    return "#define " + cursor.Spelling;
                case CyCursorKind.StructDecl:
                case CyCursorKind.UnionDecl:
                case CyCursorKind.EnumDecl:
                    // For tag types the type spelling already holds the keyword and name, e.g.
                    // "struct point".
                    return cursor.TypeSpelling;
                default:
                    // Variables, fields, typedefs and any other kind get the type and then the
                    // name, e.g. "int count".
                    return cursor.TypeSpelling + " " + cursor.Spelling;
            }
        }
    }

    /// <summary>
    /// Find references: first answers the symbol found, then every place in the file's unit and
    /// the linked source files that names the same entity.
    /// </summary>
    internal class CyClangRequestGetReferences : CyClangLocationRequest<CyReferecncesResult>
    {
        /// <summary>
        /// Answered once with the symbol being searched, before the search itself; the base class's
        /// callback gets the finished list.
        /// </summary>
        private readonly Action<CyRsltOrErr<CyFileLocationResult>> m_startingCallback;

        public CyClangRequestGetReferences(CyDocumentManager mgr, CyFileLocation1 location, IList<CyCxUnsavedFile> testFiles, SynchronizationContext context,
                                           Action<CyRsltOrErr<CyFileLocationResult>> startingCallback,
                                           Action<CyRsltOrErr<CyReferecncesResult>> finishedCallback)
            : base(CyClangRequestType.REFERENCES, mgr, location, testFiles, context, finishedCallback)
        {
            m_startingCallback = startingCallback;
        }

        protected override CyReferecncesResult Compute(CyClangWrapper wrapper)
        {
            // If parsing fails here, only the finished callback hears of it: the exception leaves
            // Compute before the starting callback is ever answered.
            CyCxTranslationUnit tu = GetTranslationUnit(wrapper, m_location.File);
            CyCxCursor referenced;
            try
            {
                referenced = GetReferencedCursor(tu);
            }
            catch (Exception e)
            {
                // With no symbol at the position, both callbacks get the same error. The starting
                // one gets it here, and the rethrow makes Run send it to the finished one.
                Respond(wrapper, m_startingCallback, new CyRsltOrErr<CyFileLocationResult>(e));
                throw;
            }
            CyFileLocationResult searchInfo = new CyFileLocationResult(ToLocation(referenced.Location), referenced.Spelling);
            // Respond posts to the requester's context, so the UI can show what is being searched
            // while the worker walks every unit. Once the request is canceled, neither answer is
            // sent.
            Respond(wrapper, m_startingCallback, new CyRsltOrErr<CyFileLocationResult>(searchInfo));

            string usr = referenced.Usr;
            // The comparer both orders the results and removes duplicates. A header parsed into
            // several units, or into the own and a linked unit, contributes each place only once.
            var found = new SortedSet<CyFileLocation1>(Comparer<CyFileLocation1>.Create(CompareLocations));
            // The file's own unit comes first, then the linked units; null units, which could not
            // be parsed, are filtered out below.
            IEnumerable<CyCxTranslationUnit> units = new[] { tu }.Concat(wrapper.CreateLinkedTranslationUnits(m_location.File, referenced.Spelling));
            foreach (CyCxTranslationUnit unit in units.Where(u => u != null))
            {
                foreach (CyCxCursor cursor in Descendants(unit.Cursor))
                {
                    // A cursor with a file always gives a non-null location, so the comparer never
                    // sees null. The empty-USR check keeps entities that have no USR from matching
                    // every other cursor that also lacks one.
                    if (cursor.Location.File != null && !cursor.Referenced.IsInvalid && cursor.Referenced.Usr == usr && usr.Length > 0)
                    {
                        found.Add(ToLocation(cursor.Location));
                    }
                }
            }
            // The list keeps the set's order: by file, then line, then column.
            return new CyReferecncesResult(searchInfo, found.ToList());
        }

        private static int CompareLocations(CyFileLocation1 a, CyFileLocation1 b)
        {
            // The order is ordinal, so file names differing only in case are distinct. For
            // example, ("a.c",3,5) < ("a.c",10,1) < ("b.c",1,1).
            int c = string.CompareOrdinal(a.File, b.File);
            if (c == 0) c = a.Line.CompareTo(b.Line);
            if (c == 0) c = a.Column.CompareTo(b.Column);
            return c;
        }
    }

    /// <summary>
    /// Code completion at the position: clang's completions plus, where a type or value may
    /// stand, the context's custom keywords, without the names the context hides, macros unless asked for, and reserved (system)
    /// names when asked to leave them out. Overloads of the function being called give the
    /// parameter info.
    /// </summary>
    internal class CyClangRequestGetCompletions : CyClangLocationRequest<CyCompletionResults>
    {
        private readonly bool m_sortAlphabetical;
        private readonly bool m_includeMacros;
        private readonly bool m_excludedSystemDefines;

        public CyClangRequestGetCompletions(CyDocumentManager mgr, CyFileLocation1 location, bool sortAlphabetical, bool includeMacros,
                                            bool excludedSystemDefines, IList<CyCxUnsavedFile> testFiles, SynchronizationContext context,
                                            Action<CyRsltOrErr<CyCompletionResults>> callback)
            : base(CyClangRequestType.COMPLETIONS, mgr, location, testFiles, context, callback)
        {
            m_sortAlphabetical = sortAlphabetical;
            m_includeMacros = includeMacros;
            m_excludedSystemDefines = excludedSystemDefines;
        }

        protected override CyCompletionResults Compute(CyClangWrapper wrapper)
        {
            // The design context supplies the hidden identifiers and the custom keywords applied
            // below.
            IDralaLixContext designContext = wrapper.ContextProvider.GetDesignContext(m_location.File);
            CyCxTranslationUnit tu = GetTranslationUnit(wrapper, m_location.File);
            // Completion runs against the cache's unsaved files, which Execute refreshed just
            // before Run. The editor's unsaved buffers are therefore what clang completes against.
            CyCxCodeCompleteResults results = tu.CodeCompleteAt(m_location.File, m_location.Line, m_location.Column, wrapper.Cache.UnsavedFiles);

            var completions = new List<CyCodeCompletion>();
            var parameterInfo = new List<string>();
            foreach (CyCxCompletionResult result in results.Results)
            {
                // Chunk kinds are converted by numeric value, so ChunkKind must keep clang's chunk
                // numbering.
                var chunks = result.Chunks.Select(c => new CyCodeCompletion.Chunk((CyCodeCompletion.Chunk.ChunkKind)c.Kind, c.Text)).ToList();
                var completion = new CyCodeCompletion(chunks, (CyCursorKind)result.CursorKind);
                // A result with a current-parameter chunk is an overload of the function being
                // called. Its text becomes one parameter-info line, e.g. chunks "add", "(", "int
                // a", ", ", "int b", ")" give "add(int a, int b)". Such results bypass the filters
                // and are never offered as completions.
                if (chunks.Any(c => c.Kind == CyCodeCompletion.Chunk.ChunkKind.CurrentParameter))
                {
                    parameterInfo.Add(string.Concat(chunks.Select(c => c.Text)));
                    continue;
                }
                // The name the filters test is the typed-text chunk. It is empty when the result
                // has none, and an empty name is never reserved.
                string name = TypedText(completion);
                // A result is dropped if the context hides its name, if it is a macro and macros
                // were not asked for, or if it is reserved and reserved names are to be left out.
                if (designContext.ShouldExcludeIdentifierFromCodeCompletion(name)
                    || (!m_includeMacros && completion.Kind == CyCursorKind.MacroDefinition)
                    || (m_excludedSystemDefines && IsReservedName(name)))
                {
                    continue;
                }
                completions.Add(completion);
            }
            CyCompletionContext kind = (CyCompletionContext)results.Contexts;
            // Contexts is a bit set; the custom keywords are added only where at least one type or
            // value bit is set.
            bool keywordsFit = (kind & (CyCompletionContext.AnyType | CyCompletionContext.AnyValue)) != 0;
            foreach (string keyword in keywordsFit ? designContext.GetCustomKeywordsForCodeComplete() : new List<string>())
            {
                var chunk = new CyCodeCompletion.Chunk(CyCodeCompletion.Chunk.ChunkKind.TypedText, keyword);
                // A keyword is a single typed-text chunk with kind NotImplemented, appended after
                // clang's results.
                completions.Add(new CyCodeCompletion(new List<CyCodeCompletion.Chunk> { chunk }, CyCursorKind.NotImplemented));
            }
            // Duplicates are judged by CyCodeCompletion's own equality.
            completions = completions.Distinct().ToList();
            if (m_sortAlphabetical)
            {
                // Sorting ignores case and goes by typed text. Without it, clang's order is kept,
                // with the keywords last.
                completions = completions.OrderBy(c => TypedText(c), StringComparer.OrdinalIgnoreCase).ToList();
            }
            return new CyCompletionResults(completions, kind, parameterInfo);
        }

        private static string TypedText(CyCodeCompletion completion)
        {
            var typed = completion.Chunks.FirstOrDefault(c => c.Kind == CyCodeCompletion.Chunk.ChunkKind.TypedText);
            return typed == null ? string.Empty : typed.Text;
        }

        /// <summary>Names C reserves for the implementation: "__x" and "_X".</summary>
        private static bool IsReservedName(string name)
        {
            // "__LINE__" and "_Bool" are reserved; "_x", "x" and the one-character "_" are not.
            return name.Length > 1 && name[0] == '_' && (name[1] == '_' || char.IsUpper(name[1]));
        }
    }

    /// <summary>Identify active code: the ranges of the file that #if/#ifdef leave out.</summary>
    internal class CyClangRequestGetSkippedRanges : CyClangFileRequest<IList<CyFileRange>>
    {
        public CyClangRequestGetSkippedRanges(CyDocumentManager mgr, string file, IList<CyCxUnsavedFile> testFiles,
                                              SynchronizationContext context, Action<CyRsltOrErr<IList<CyFileRange>>> callback)
            : base(CyClangRequestType.SKIPPED_RANGES, mgr, file, testFiles, context, callback)
        {
        }

        protected override IList<CyFileRange> Compute(CyClangWrapper wrapper)
        {
            CyCxTranslationUnit tu = GetTranslationUnit(wrapper, m_file);
            // m_file was normalized in the constructor, so this lookup uses the same path form as
            // the parse.
            CyCxFile file = tu.GetFile(m_file);
            // Each skipped range becomes a start and end location; either is null when clang gives
            // it no file.
            return tu.GetSkippedRanges(file).Select(r => new CyFileRange(ToLocation(r.Start), ToLocation(r.End))).ToList();
        }
    }

    /// <summary>The names of the file that get semantic colours: macros, types, functions and enumerators.</summary>
    internal class CyClangRequestGetSemanticHighlightRanges : CyClangFileRequest<IDictionary<CyFileRange, CySemanticHighlightType>>
    {
        public CyClangRequestGetSemanticHighlightRanges(CyDocumentManager mgr, string file, IList<CyCxUnsavedFile> testFiles, SynchronizationContext context,
                                                        Action<CyRsltOrErr<IDictionary<CyFileRange, CySemanticHighlightType>>> callback)
            : base(CyClangRequestType.SEMANTIC_HIGHLIGHT, mgr, file, testFiles, context, callback)
        {
        }

        protected override IDictionary<CyFileRange, CySemanticHighlightType> Compute(CyClangWrapper wrapper)
        {
            var ranges = new SortedDictionary<CyFileRange, CySemanticHighlightType>();
            CyCxTranslationUnit tu = GetTranslationUnit(wrapper, m_file);
            // Only cursors located in this file are highlighted; cursors from included headers are
            // filtered out.
            foreach (CyCxCursor cursor in Descendants(tu.Cursor).Where(c => IsInFile(c, m_file)))
            {
                CySemanticHighlightType type;
                if (TryGetHighlight(cursor, out type))
                {
                    string name = cursor.Spelling;
                    CyFileLocation1 start = ToLocation(cursor.Location);
                    CyFileLocation1 end = new CyFileLocation1(start.File, start.Line, start.Column + (uint)name.Length);
                    // A later cursor at the same range overwrites the earlier one's type.
                    ranges[new CyFileRange(start, end)] = type;
                }
            }
            return ranges;
        }

        private static bool TryGetHighlight(CyCxCursor cursor, out CySemanticHighlightType type)
        {
            // The out parameter must be set even when false is returned; the value is ignored
            // then.
            type = CySemanticHighlightType.TYPE;
            switch ((CyCursorKind)cursor.Kind)
            {
                case CyCursorKind.MacroDefinition:
                case CyCursorKind.MacroExpansion:
                    type = CySemanticHighlightType.MACRO;
                    return true;
                case CyCursorKind.TypeRef:
                case CyCursorKind.TypedefDecl:
                    type = CySemanticHighlightType.TYPE;
                    return true;
                case CyCursorKind.FunctionDecl:
                    type = CySemanticHighlightType.FUNCTION;
                    return true;
                case CyCursorKind.EnumConstantDecl:
                    type = CySemanticHighlightType.ENUM_CONSTANT;
                    return true;
                case CyCursorKind.DeclRefExpr:
                    // A name used in an expression takes its colour from what it refers to. Only
                    // functions and enumerators qualify, so uses of variables stay uncoloured.
                    switch ((CyCursorKind)cursor.Referenced.Kind)
                    {
                        case CyCursorKind.FunctionDecl:
                            type = CySemanticHighlightType.FUNCTION;
                            return true;
                        case CyCursorKind.EnumConstantDecl:
                            type = CySemanticHighlightType.ENUM_CONSTANT;
                            return true;
                    }
                    return false;
                default:
                    return false;
            }
        }
    }

    /// <summary>The errors, warnings and notes clang reports in the file, with their fix-its.</summary>
    internal class CyClangRequestGetDiagnostics : CyClangFileRequest<IList<CyDiagnostic>>
    {
        public CyClangRequestGetDiagnostics(CyDocumentManager mgr, string file, IList<CyCxUnsavedFile> testFiles,
                                            SynchronizationContext context, Action<CyRsltOrErr<IList<CyDiagnostic>>> callback)
            : base(CyClangRequestType.DIAGNOSTICS, mgr, file, testFiles, context, callback)
        {
        }

        protected override IList<CyDiagnostic> Compute(CyClangWrapper wrapper)
        {
            var result = new List<CyDiagnostic>();
            foreach (CyCxDiagnostic diag in GetTranslationUnit(wrapper, m_file).Diagnostics)
            {
                // Diagnostics without a file, or in other files such as included headers, are
                // dropped, so only this file's own problems are answered.
                if (diag.Location.File == null || !CyPathUtil.ArePathsTheSame(diag.Location.File.Name, m_file))
                {
                    continue;
                }
                CyFileLocation1 location = ToLocation(diag.Location);
                // The single location serves as both the start and the end. The severity is
                // converted by numeric value, so the two enums must keep the same numbering.
                var diagnostic = new CyDiagnostic((CyDiagnostic.Severity)diag.Severity, location, location, diag.Spelling);
                foreach (CyCxFixIt fix in diag.FixIts)
                {
                    // Each fix-it carries its replacement text and the range it replaces.
                    diagnostic.AddFix(fix.Text, ToLocation(fix.Range.Start), ToLocation(fix.Range.End));
                }
                result.Add(diagnostic);
            }
            return result;
        }
    }

    /// <summary>
    /// The include tree: the file and every header it reaches, each with the files its own
    /// #include directives bring in (as locations at the start of those files).
    /// </summary>
    internal class CyClangRequestGetIncludeTree : CyClangFileRequest<IDictionary<string, IList<CyFileLocation1>>>
    {
        public CyClangRequestGetIncludeTree(CyDocumentManager mgr, string file, IList<CyCxUnsavedFile> testFiles, SynchronizationContext context,
                                            Action<CyRsltOrErr<IDictionary<string, IList<CyFileLocation1>>>> callback)
            : base(CyClangRequestType.INCLUDE_TREE, mgr, file, testFiles, context, callback)
        {
        }

        protected override IDictionary<string, IList<CyFileLocation1>> Compute(CyClangWrapper wrapper)
        {
            CyCxTranslationUnit tu = GetTranslationUnit(wrapper, m_file);
            CyCxFile root = tu.GetFile(m_file);
            var tree = new Dictionary<string, IList<CyFileLocation1>>();
            // The root file comes first, then every file it reaches through includes, as
            // GetIncludeFilesRecursively gives them.
            foreach (CyCxFile file in new[] { root }.Concat(CyClangWrapper.GetIncludeFilesRecursively(tu, root)))
            {
                tree[file.Name] = tu.FindIncludesInFile(file).Select(f => new CyFileLocation1(f.Name, 1, 1)).ToList();
            }
            return tree;
        }
    }

    /// <summary>
    /// The outline of the file: its top-level includes, macros, types, variables and functions,
    /// with struct and union fields, enumerators and function parameters beneath them.
    /// </summary>
    internal class CyClangRequestGetCodeOutline : CyClangFileRequest<CyDocumentOutline>
    {
        public CyClangRequestGetCodeOutline(CyDocumentManager mgr, string file, IList<CyCxUnsavedFile> testFiles,
                                            SynchronizationContext context, Action<CyRsltOrErr<CyDocumentOutline>> callback)
            : base(CyClangRequestType.CODE_OUTLINE, mgr, file, testFiles, context, callback)
        {
        }

        protected override CyDocumentOutline Compute(CyClangWrapper wrapper)
        {
            CyCxTranslationUnit tu = GetTranslationUnit(wrapper, m_file);
            // The root node stands for the file itself and has no location.
            var root = new CyDocumentOutline.MyTreeNode(m_file, CyDocumentOutline.NodeType.DEFINE, null);
            // Only the file's top-level cursors start the outline; deeper entries come from
            // AddNode's recursion.
            foreach (CyCxCursor cursor in tu.Cursor.Children.Where(c => IsInFile(c, m_file)))
            {
                AddNode(root, cursor);
            }
            return new CyDocumentOutline(m_file, root);
        }

        /// <summary>
        /// Adds the cursor under its parent if its kind has an outline type. A cursor of any other
        /// kind is skipped together with everything beneath it.
        /// </summary>
        private static void AddNode(CyDocumentOutline.MyTreeNode parent, CyCxCursor cursor)
        {
            CyDocumentOutline.NodeType type;
            switch ((CyCursorKind)cursor.Kind)
            {
                case CyCursorKind.InclusionDirective: type = CyDocumentOutline.NodeType.INCLUDE; break;
                case CyCursorKind.MacroDefinition: type = CyDocumentOutline.NodeType.DEFINE; break;
                case CyCursorKind.StructDecl: type = CyDocumentOutline.NodeType.STRUCT; break;
                case CyCursorKind.UnionDecl: type = CyDocumentOutline.NodeType.UNION; break;
                case CyCursorKind.EnumDecl: type = CyDocumentOutline.NodeType.ENUM; break;
                case CyCursorKind.EnumConstantDecl: type = CyDocumentOutline.NodeType.ENUM_ITEM; break;
                case CyCursorKind.TypedefDecl: type = CyDocumentOutline.NodeType.TYPE_DEF; break;
                case CyCursorKind.ParmDecl: type = CyDocumentOutline.NodeType.PARAMETER; break;
                case CyCursorKind.FieldDecl: type = CyDocumentOutline.NodeType.VARIABLE; break;
                case CyCursorKind.VarDecl:
                    // The type spelling decides the case, e.g. "const int" gives CONSTANT and
                    // "int" gives VARIABLE.
                    type = cursor.TypeSpelling.StartsWith("const ", StringComparison.Ordinal)
                        ? CyDocumentOutline.NodeType.CONSTANT : CyDocumentOutline.NodeType.VARIABLE;
                    break;
                case CyCursorKind.FunctionDecl:
                    // A function with a body is FUNCTION_DEF; a prototype is FUNCTION_DECL.
                    type = cursor.IsDefinition ? CyDocumentOutline.NodeType.FUNCTION_DEF : CyDocumentOutline.NodeType.FUNCTION_DECL;
                    break;
                default:
                    return;
            }
            var node = new CyDocumentOutline.MyTreeNode(cursor.Spelling, cursor.TypeSpelling, type, ToLocation(cursor.Location));
            parent.AddChild(node);
            switch (type)
            {
                case CyDocumentOutline.NodeType.STRUCT:
                case CyDocumentOutline.NodeType.UNION:
                case CyDocumentOutline.NodeType.ENUM:
                case CyDocumentOutline.NodeType.FUNCTION_DECL:
                case CyDocumentOutline.NodeType.FUNCTION_DEF:
                    // Only containers recurse: fields, enumerators and parameters become child
                    // nodes. Other children, such as a function body, fall to the default case and
                    // are left out.
                    foreach (CyCxCursor child in cursor.Children)
                    {
                        AddNode(node, child);
                    }
                    break;
            }
        }
    }
}
