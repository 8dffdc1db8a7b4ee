// Written from its callers (the clang and C# wrappers of this part): what the source editor asks of a
// language's support.
using System;
using System.Collections.Generic;
using System.Threading;
using ActiproSoftware.SyntaxEditor.Addons.DotNet.Dom;
using NorleNo.Common.Base;
using NorleNo.Framework;

namespace NorleNo.Common.Editors
{
    /// <summary>The requests a language's support answers; SupportedFeatures says which.</summary>
    [Flags]
    public enum CyEnhancedEditorFeature
    {
        NONE = 0,
        DIAGNOSTICS = 0x1,
        COMPLETIONS = 0x2,
        OUTLINING = 0x4,
        GET_SIGNATURE = 0x8,
        GET_REFERENCES = 0x10,
        GOTO_DEFINITION = 0x20,
        GOTO_DECLARATION = 0x40,
        IDENTIFY_ACTIVE_CODE = 0x80,
        GET_INCLUDE_TREE = 0x100,
        GET_SEMANTIC_HIGHLIGHT = 0x200,
    }

    /// <summary>
    /// Language support for the source editor. Each request answers later, through its callback,
    /// posted to the given context (or called on the worker when the context is null).
    /// </summary>
    public interface ICyEnhancedEditorSupport
    {
        event EventHandler ContextChanged;

        /// <summary>The extension includes its leading dot.</summary>
        bool IsSupportedFileExt(string ext);
        CyEnhancedEditorFeature SupportedFeatures { get; }

        DotNetProjectResolver CreateProjectResolver(string filename, string cachePath);
        void UpdateProjectResolver(string fileName, DotNetProjectResolver resolver);
        string GetIndexKeyFor(string filename);

        void GetDeclaration(CyDocumentManager mgr, CyFileLocation1 location, SynchronizationContext context, Action<CyRsltOrErr<CyFileLocationResult>> callback);
        void GetDefinitionSignature(CyDocumentManager mgr, CyFileLocation1 location, SynchronizationContext context, Action<CyRsltOrErr<string>> callback);
        void GetDefinition(CyDocumentManager mgr, CyFileLocation1 location, SynchronizationContext context, Action<CyRsltOrErr<CyFileLocationResult>> callback);
        void GetReferences(CyDocumentManager mgr, CyFileLocation1 location, SynchronizationContext context,
            Action<CyRsltOrErr<CyFileLocationResult>> startingCallback, Action<CyRsltOrErr<CyReferecncesResult>> finishedCallback);
        void GetCompletions(CyDocumentManager mgr, CyFileLocation1 location, bool sortAlphabetical, bool includeMacros, bool excludedSystemDefines,
            SynchronizationContext context, Action<CyRsltOrErr<CyCompletionResults>> callback);
        void GetSkippedRanges(CyDocumentManager mgr, string file, SynchronizationContext context, Action<CyRsltOrErr<IList<CyFileRange>>> callback);
        void GetSemanticHighlightRanges(CyDocumentManager mgr, string file, SynchronizationContext context,
            Action<CyRsltOrErr<IDictionary<CyFileRange, CySemanticHighlightType>>> callback);
        void GetDiagnostics(CyDocumentManager mgr, string file, SynchronizationContext context, Action<CyRsltOrErr<IList<CyDiagnostic>>> callback);
        void GetIncludeTree(CyDocumentManager mgr, string file, SynchronizationContext context,
            Action<CyRsltOrErr<IDictionary<string, IList<CyFileLocation1>>>> callback);
        void GetCodeOutline(CyDocumentManager mgr, string file, SynchronizationContext context, Action<CyRsltOrErr<CyDocumentOutline>> callback);
    }

    /// <summary>
    /// How a file is built: its include paths, defines and the other files of its project. The
    /// clang support parses with these; the C# support takes the paths as assembly references.
    /// </summary>
    public interface IDralaLixContext
    {
        string Filename { get; }

        /// <summary>Files with the same key share one index (one per project).</summary>
        string IndexKey { get; }

        IList<string> GetUserIncludePaths();
        IList<string> GetSystemIncludePaths();
        IDictionary<string, string> GetCustomDefines();
        IList<string> GetCustomUndefines();
        IList<string> GetCustomKeywordsForCodeComplete();
        IEnumerable<string> GetLinkedFiles();
        bool CutstomDefineIsAMacro(string custDefineName);
        IEnumerable<string> GetClangCpuCmdLineArgs();
        IEnumerable<string> GetClangToolchainCmdLineArgs();
        bool ShouldExcludeIdentifierFromCodeCompletion(string identifier);
    }

    /// <summary>Gives each file its context; ContextChanged tells that contexts must be made anew.</summary>
    public interface IDralaLixContextProvider : IDisposable
    {
        event EventHandler ContextChanged;
        IDralaLixContext GetDesignContext(string filename);
    }

    /// <summary>What the text before a completion position allows (libclang's CXCompletionContext bits).</summary>
    [Flags]
    public enum CyCompletionContext : ulong
    {
        Unexposed = 0,
        AnyType = 1 << 0,
        AnyValue = 1 << 1,
        DotMemberAccess = 1 << 5,
        ArrowMemberAccess = 1 << 6,
        EnumTag = 1 << 8,
        UnionTag = 1 << 9,
        StructTag = 1 << 10,
        MacroName = 1 << 20,
        NaturalLanguage = 1 << 21,
        IncludedFile = 1 << 22,
        Unknown = (1 << 23) - 1,
    }

    /// <summary>The colouring the editor gives a name beyond its lexical kind.</summary>
    public enum CySemanticHighlightType
    {
        MACRO,
        TYPE,
        FUNCTION,
        ENUM_CONSTANT,
    }

    /// <summary>The kind of a cursor: libclang's CXCursorKind values.</summary>
    public enum CyCursorKind
    {
        StructDecl = 2,
        UnionDecl = 3,
        ClassDecl = 4,
        EnumDecl = 5,
        FieldDecl = 6,
        EnumConstantDecl = 7,
        FunctionDecl = 8,
        VarDecl = 9,
        ParmDecl = 10,
        TypedefDecl = 20,
        CxxMethod = 21,
        Namespace = 22,
        LinkageSpec = 23,
        Constructor = 24,
        Destructor = 25,
        ConversionFunction = 26,
        FunctionTemplate = 30,
        ClassTemplate = 31,
        ClassTemplatePartialSpecialization = 32,
        UsingDirective = 34,
        UsingDeclaration = 35,
        CxxAccessSpecifier = 39,
        TypeRef = 43,
        CxxBaseSpecifier = 44,
        NotImplemented = 72,
        DeclRefExpr = 101,
        MemberRefExpr = 102,
        CxxStaticCastExpr = 124,
        CxxDynamicCastExpr = 125,
        CxxReinterpretCastExpr = 126,
        CxxConstCastExpr = 127,
        CxxFunctionalCastExpr = 128,
        CxxTypeidExpr = 129,
        CxxBoolLiteralExpr = 130,
        CxxNullPtrLiteralExpr = 131,
        CxxThisExpr = 132,
        CxxThrowExpr = 133,
        CxxNewExpr = 134,
        CxxDeleteExpr = 135,
        FirstStmt = 200,
        LabelStmt = 201,
        CompoundStmt = 202,
        CaseStmt = 203,
        DefaultStmt = 204,
        IfStmt = 205,
        SwitchStmt = 206,
        WhileStmt = 207,
        DoStmt = 208,
        ForStmt = 209,
        GotoStmt = 210,
        IndirectGotoStmt = 211,
        ContinueStmt = 212,
        BreakStmt = 213,
        ReturnStmt = 214,
        AsmStmt = 215,
        CxxCatchStmt = 223,
        CxxTryStmt = 224,
        CxxForRangeStmt = 225,
        SehTryStmt = 226,
        SehExceptStmt = 227,
        SehFinallyStmt = 228,
        MsAsmStmt = 229,
        NullStmt = 230,
        DeclStmt = 231,
        MacroDefinition = 501,
        MacroExpansion = 502,
        InclusionDirective = 503,
    }
}
