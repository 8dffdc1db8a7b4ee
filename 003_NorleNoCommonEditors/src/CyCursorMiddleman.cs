/*
 * Holds the data types an editor passes around for C-style source: file ranges with a total order,
 * diagnostics with attached fix hints, code-completion results built from typed text chunks with
 * value equality, an image-index lookup for cursor and outline kinds, and a document outline. The
 * outline keeps a base tree per source file. On each GenerateOutline call it deep-copies that tree
 * into a fresh one, optionally grouped under one header per declaration kind and optionally sorted
 * by name. CyCodeImageHelper appends three images to a caller's image list when constructed. It
 * then maps CyCursorKind and outline NodeType values to indices in that list, routing outline
 * types through the cursor-kind mapping.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using NorleNo.Common.Base;

namespace NorleNo.Common.Editors
{
    /// <summary>
    /// Pairs a start and end location that never change after construction; CompareTo orders ranges
    /// by start file, then start line, start column, end line and end column.
    /// </summary>
    [DebuggerDisplay(
        "System.IO.Path.GetFileName(Start.File)}:Start={Start.Line}:{Start.Column}:End={End.Line}:{End.Column}"
        )]
    public class CyFileRange : IComparable<CyFileRange>
    {
        public readonly CyFileLocation1 Start;
        public readonly CyFileLocation1 End;

        public CyFileRange(CyFileLocation1 start, CyFileLocation1 end)
        {
            Start = start;
            End = end;
        }

        /// <summary>
        /// A null other returns 1, so null sorts before any range. File names decide only when
        /// CyPathUtil reports the two start paths as different; otherwise positions alone decide,
        /// and End.File is never consulted. Example: two ranges in the same file starting at 10:5
        /// and 10:7 tie on start line, the column comparison is negative, and the 10:5 range sorts
        /// first.
        /// </summary>
        public int CompareTo(CyFileRange other)
        {
            if (other == null)
            {
                return 1;
            }

            if (!CyPathUtil.ArePathsTheSame(Start.File, other.Start.File))
            {
                // String.CompareTo is a culture-sensitive comparison of the raw start paths,
                // giving an alphabetical order between files.
                return Start.File.CompareTo(other.Start.File);
            }

            int c;

            // Each field is compared only when every earlier one tied, giving a lexicographic
            // order; ranges that match on all four positions compare as 0.
            c = Start.Line.CompareTo(other.Start.Line);
            if (c != 0) return c;

            c = Start.Column.CompareTo(other.Start.Column);
            if (c != 0) return c;

            c = End.Line.CompareTo(other.End.Line);
            if (c != 0) return c;

            c = End.Column.CompareTo(other.End.Column);

            return c;
        }
    }

    /// <summary>
    /// One compiler message with its severity, span and text. These are fixed at construction,
    /// while fix hints can keep being added afterwards through AddFix.
    /// </summary>
    [DebuggerDisplay("{Level}: {Start}: {Message}")]
    public class CyDiagnostic
    {
        public readonly Severity Level;
        public readonly CyFileLocation1 Start;
        public readonly CyFileLocation1 End;
        public readonly string Message;

        /// <summary>
        /// The list behind Fixes; AddFix is the only code that writes to it.
        /// </summary>
        private List<Fix> m_fixes = new List<Fix>();

        /// <summary>
        /// Builds a new ReadOnlyCollection wrapper on each read. The wrapper views m_fixes rather
        /// than copying it, so a wrapper obtained earlier also shows fixes added later. Callers
        /// cannot add or remove entries through it.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<Fix> Fixes
        {
            get { return new System.Collections.ObjectModel.ReadOnlyCollection<Fix>(m_fixes); }
        }

        /// <summary>
        /// Indicates the severity of the diagnostic message.
        /// </summary>
        public enum Severity 
        {
          /// <summary>
          /// The diagnostic has been suppressed (e.g., by a command-line 
          /// option).
          /// </summary>
          Ignored,

          /// <summary>
          /// This diagnostic is a note that should be attached to the 
          /// previous (non-note) diagnostic.
          /// </summary>
          Note,

          /// <summary>
          /// The diagnostic is a warning.
          /// </summary>
          Warning,

          /// <summary>
          /// The diagnostic is an error.
          /// </summary>
          Error,

          /// <summary>
          /// The diagnostic is a fatal error.
          /// </summary>
          Fatal
        };    
        
        /// <summary>
        /// Level, span and message are set once here; the fix list starts empty.
        /// </summary>
        public CyDiagnostic(Severity level, CyFileLocation1 start, CyFileLocation1 end, string message)
        {
            Level = level;
            Start = start;
            End = end;
            Message = message;
        }

        /// <summary>
        /// Represent suggested fix-it hints for a diagnostic.
        /// </summary>
        [DebuggerDisplay("{Start}-{End}: {Message}")]
        public class Fix
        {
            public readonly string Message;
            public readonly CyFileLocation1 Start;
            public readonly CyFileLocation1 End;

            /// <summary>
            /// Stores the hint text and the span it applies to; the enclosing diagnostic creates
            /// these through AddFix.
            /// </summary>
            public Fix(string msg, CyFileLocation1 start, CyFileLocation1 end)
            {
                Message = msg;
                Start = start;
                End = end;
            }
        }

        /// <summary>
        /// Appends at the end, so Fixes lists hints in the order they were added, duplicates
        /// included.
        /// </summary>
        public void AddFix(string fix, CyFileLocation1 start, CyFileLocation1 end)
        {
            m_fixes.Add(new Fix(fix, start, end));
        }
    };

    /// <summary>
    /// A single completion proposal: the cursor kind of the suggested entity plus an ordered list
    /// of chunks. It implements both IEquatable and IEqualityComparer, so any instance can also act
    /// as the comparer for a dictionary or HashSet of completions. Equality is by value over the
    /// kind and the chunk sequence.
    /// </summary>
    public class CyCodeCompletion : IEquatable<CyCodeCompletion>, IEqualityComparer<CyCodeCompletion>
    {
        /// <summary>
        /// The list is stored as given, not copied, and readonly only fixes the reference. A caller
        /// that keeps the list and changes it therefore also changes this completion's text,
        /// equality and hash.
        /// </summary>
        public readonly System.Collections.Generic.IList<Chunk> Chunks;
        public readonly CyCursorKind Kind;

        public CyCodeCompletion(System.Collections.Generic.IList<Chunk> chunks, CyCursorKind kind)
        {
            Chunks = chunks;
            Kind = kind;
        }

        /// <summary>
        /// Renders the kind, a colon and the chunk texts joined with no separator, except that
        /// Comma and ResultType chunks get a trailing space. Example: kind FunctionDecl with chunks
        /// ResultType "int", TypedText "foo", LeftParen "(", Placeholder "a", Comma ",",
        /// Placeholder "b" and RightParen ")" gives "FunctionDecl: int foo(a, b)".
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder str = new System.Text.StringBuilder();

            str.Append(Kind.ToString()).Append(": ");

            foreach (var chunk in Chunks)
            {
                // The cases name every ChunkKind member, so only a value outside the named members
                // reaches default and adds nothing. A new ChunkKind member must be added to one of
                // the two groups or its text will be left out.
                switch (chunk.Kind)
                {
                    case Chunk.ChunkKind.Optional:
                    case Chunk.ChunkKind.TypedText:
                    case Chunk.ChunkKind.Text:
                    case Chunk.ChunkKind.Placeholder:
                    case Chunk.ChunkKind.Informative:
                    case Chunk.ChunkKind.CurrentParameter:
                    case Chunk.ChunkKind.LeftParen:
                    case Chunk.ChunkKind.RightParen:
                    case Chunk.ChunkKind.LeftBracket:
                    case Chunk.ChunkKind.RightBracket:
                    case Chunk.ChunkKind.LeftBrace:
                    case Chunk.ChunkKind.RightBrace:
                    case Chunk.ChunkKind.LeftAngle:
                    case Chunk.ChunkKind.RightAngle:
                    case Chunk.ChunkKind.Colon:
                    case Chunk.ChunkKind.Semicolon:
                    case Chunk.ChunkKind.Equal:
                    case Chunk.ChunkKind.HorizontalSpace:
                    case Chunk.ChunkKind.VerticalSpace:
                        str.Append(chunk.Text);
                        break;
                    // These kinds take a space after them, so a result type stays apart from the
                    // name and arguments read as "a, b".
                    case Chunk.ChunkKind.Comma:
                    case Chunk.ChunkKind.ResultType:
                        str.Append(chunk.Text).Append(" ");
                        break;
                    default:
                        break;
                }
            }

            return str.ToString();
        }

        /// <summary>
        /// Two completions are equal when their kinds match and their chunk lists have the same
        /// length with pairwise equal chunks in the same order. The count check runs first, so the
        /// indexed loop cannot run past the shorter list.
        /// </summary>
        public bool Equals(CyCodeCompletion other)
        {
            if (other == null)
            {
                return false;
            }

            if (Kind != other.Kind)
            {
                return false;
            }

            if (Chunks.Count != other.Chunks.Count)
            {
                return false;
            }

            for (int i = 0; i < Chunks.Count; i++)
            {
                if (!Chunks[i].Equals(other.Chunks[i]))
                {
                    return false;
                }
            }

            return true;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as CyCodeCompletion);
        }

        /// <summary>
        /// Starts from the kind's hash and XORs in each chunk's hash. This agrees with Equals,
        /// because equal completions have equal chunks and so the same XOR result. XOR ignores
        /// order, though: chunk lists that are permutations of each other hash alike, and two
        /// identical chunks cancel each other out. This only produces collisions, never false
        /// equality.
        /// </summary>
        public override int GetHashCode()
        {
            int code = Kind.GetHashCode();

            foreach (var chunk in Chunks)
            {
                code ^= chunk.GetHashCode();
            }

            return code;
        }

        /// <summary>
        /// Comparer form: two nulls are equal, a single null is unequal, and otherwise the instance
        /// Equals decides. The instance this is called on plays no part.
        /// </summary>
        public bool Equals(CyCodeCompletion x, CyCodeCompletion y)
        {
            if (x == null && y == null)
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            return x.Equals(y);
        }

        /// <summary>
        /// Delegates to the object's own hash, so it agrees with Equals(x, y) for non-null
        /// arguments.
        /// </summary>
        public int GetHashCode(CyCodeCompletion obj)
        {
            return obj.GetHashCode();
        }

        /// <summary>
        /// One piece of a completion's text, tagged with its role. The constructor is internal, so
        /// chunks are created only inside this assembly. Like the outer class, it provides value
        /// equality both as IEquatable and as a comparer.
        /// </summary>
        [DebuggerDisplay("{Kind}:{Text}")]
        public class Chunk : IEquatable<Chunk>, IEqualityComparer<Chunk>
        {
            public enum ChunkKind
            {
              /// <summary>
              /// An optional code string that can be used for code completion.
              /// </summary>
              Optional,            
              /// <summary>
              /// Represents text that the user would need to type in order to 
              /// produce an AST node of the kind of the value rooted at the 
              /// owning CodeCompletionResult.
              /// </summary>
              TypedText,           
              /// <summary>
              /// Represents text that should be inserted as part of code 
              /// completion result.
              /// </summary>
              Text,                
              /// <summary>
              /// Represents text that is a "placeholder" for an 
              /// argument/parameter to a function.
              /// </summary>
              Placeholder,         
              /// <summary>
              /// Represents informative text that should be displayed by the 
              /// user interface as part of code completion result, but that 
              /// should not be inserted into the text buffer.        
              /// </summary>
              Informative,         
              /// <summary>
              /// Current function parameter
              /// </summary>
              CurrentParameter,    
              /// <summary>
              /// A left parenthesis ('('), used to initiate a function call.
              /// </summary>
              LeftParen,           
              /// <summary>
              /// A right parenthesis (')'), used to finish a function call.
              /// </summary>
              RightParen,          
              /// <summary>
              /// A left bracket ('[').
              /// </summary>
              LeftBracket,         
              /// <summary>
              /// A right bracket (']\').
              /// </summary>
              RightBracket,        
              /// <summary>
              /// A left brace ('{').
              /// </summary>
              LeftBrace,           
              /// <summary>
              /// A right brace ('}').
              /// </summary>
              RightBrace,          
              /// <summary>
              /// A left angle bracket ('<').
              /// </summary>
              LeftAngle,           
              /// <summary>
              /// A right angle bracket ('>').
              /// </summary>
              RightAngle,          
              /// <summary>
              /// A comma separator (',').        
              /// </summary>
              Comma,               
              /// <summary>
              /// Text that specifies the result type of a given result.
              /// </summary>
              ResultType,          
              /// <summary>
              /// A colon (':').
              /// </summary>
              Colon,               
              /// <summary>
              /// A semicolon (';').
              /// </summary>
              Semicolon,           
              /// <summary>
              /// '='
              /// </summary>
              Equal,
              /// <summary>
              /// Horizontal space (' ').
              /// </summary>
              HorizontalSpace,     
              /// <summary>
              /// Vertical space ('\n')
              /// </summary>
              VerticalSpace        
            };

            public readonly ChunkKind Kind;
            public readonly string Text;
            
            internal Chunk(ChunkKind kind, string text)
            {
                Kind = kind;
                Text = text;
            }

            /// <summary>
            /// Equal when kind and text both match; string.Equals compares ordinally, so "Foo" and
            /// "foo" differ.
            /// </summary>
            public bool Equals(Chunk other)
            {
                if (other == null)
                {
                    return false;
                }

                if (Kind != other.Kind)
                {
                    return false;
                }

                if (!Text.Equals(other.Text))
                {
                    return false;
                }

                return true;
            }

            public override bool Equals(object obj)
            {
                return Equals(obj as Chunk);
            }

            /// <summary>
            /// Combines the kind and text hashes with XOR, matching Equals, since both look at
            /// exactly these two fields.
            /// </summary>
            public override int GetHashCode()
            {
                return Kind.GetHashCode() ^ Text.GetHashCode();
            }

            /// <summary>
            /// Same null rules as the outer comparer: two nulls are equal, one null is unequal,
            /// otherwise the instance Equals decides.
            /// </summary>
            public bool Equals(Chunk x, Chunk y)
            {
                if (x == null && y == null)
                {
                    return true;
                }

                if (x == null || y == null)
                {
                    return false;
                }

                return x.Equals(y);
            }

            public int GetHashCode(Chunk obj)
            {
                return obj.GetHashCode();
            }
        };
    };

    /// <summary>
    /// Maps cursor kinds and outline node types to indices in an image list. Most indices are fixed
    /// numbers that refer to positions in the list the caller supplies. Only struct, typedef and
    /// union use images this class appends itself, with indices recorded when it is constructed.
    /// The helper must therefore be used with the same list it was constructed with.
    /// </summary>
    public class CyCodeImageHelper
    {
        /// <summary>
        /// Positions of the three appended images in the caller's list; set once by a constructor
        /// and read by GetImageIndex.
        /// </summary>
        private readonly int ImageIdxTypeDef;
        private readonly int ImageIdxStruct;
        private readonly int ImageIdxUnion;

        /// <summary>
        /// Each index is read as the count before the matching Add, which is the position the
        /// appended image will take. Example: a list already holding 60 images gives typedef 60,
        /// struct 61 and union 62. The read and Add pairs must stay together in this order, or
        /// kinds and images would mismatch.
        /// </summary>
        public CyCodeImageHelper(ImageList imageList)
        {
            ImageIdxTypeDef = imageList.Images.Count;
            imageList.Images.Add(CyEditorResources.StructureBlueImage);
            ImageIdxStruct = imageList.Images.Count;
            imageList.Images.Add(CyEditorResources.StructurePurpleImage);
            ImageIdxUnion = imageList.Images.Count;
            imageList.Images.Add(CyEditorResources.StructureGreenImage);
        }

        /// <summary>
        /// This overload takes the index each AddImage call returns instead of reading a count
        /// beforehand.
        /// </summary>
        public CyCodeImageHelper(Base.Controls.CyTableViewBase.CyImageList imageList)
        {
            ImageIdxTypeDef = imageList.AddImage(CyEditorResources.StructureBlueImage);
            ImageIdxStruct = imageList.AddImage(CyEditorResources.StructurePurpleImage);
            ImageIdxUnion = imageList.AddImage(CyEditorResources.StructureGreenImage);
        }

        /// <summary>
        /// Kinds with no case keep the starting value of -1. The constant indices are positions in
        /// the caller's list. Several groups share one index: every statement and expression kind
        /// listed here, and InclusionDirective, all map to 51.
        /// </summary>
        public int GetImageIndex(CyCursorKind kind)
        {
            int imageIdx = -1;
            switch (kind)
            {
                case CyCursorKind.FunctionDecl:
                case CyCursorKind.CxxMethod:
                case CyCursorKind.Constructor:
                case CyCursorKind.Destructor:
                case CyCursorKind.ConversionFunction:
                case CyCursorKind.FunctionTemplate:
                    imageIdx = 15;
                    break;
                case CyCursorKind.LinkageSpec:
                case CyCursorKind.UsingDirective:
                case CyCursorKind.UsingDeclaration:
                case CyCursorKind.CxxAccessSpecifier:
                case CyCursorKind.CxxBaseSpecifier:
                case CyCursorKind.NotImplemented:
                case CyCursorKind.CxxStaticCastExpr:
                case CyCursorKind.CxxDynamicCastExpr:
                case CyCursorKind.CxxReinterpretCastExpr:
                case CyCursorKind.CxxConstCastExpr:
                case CyCursorKind.CxxFunctionalCastExpr:
                case CyCursorKind.CxxTypeidExpr:
                case CyCursorKind.CxxBoolLiteralExpr:
                case CyCursorKind.CxxNullPtrLiteralExpr:
                case CyCursorKind.CxxThisExpr:
                case CyCursorKind.CxxThrowExpr:
                case CyCursorKind.CxxNewExpr:
                case CyCursorKind.CxxDeleteExpr:
                case CyCursorKind.FirstStmt:
                case CyCursorKind.LabelStmt:
                case CyCursorKind.CompoundStmt:
                case CyCursorKind.CaseStmt:
                case CyCursorKind.DefaultStmt:
                case CyCursorKind.IfStmt:
                case CyCursorKind.SwitchStmt:
                case CyCursorKind.WhileStmt:
                case CyCursorKind.DoStmt:
                case CyCursorKind.ForStmt:
                case CyCursorKind.GotoStmt:
                case CyCursorKind.IndirectGotoStmt:
                case CyCursorKind.ContinueStmt:
                case CyCursorKind.BreakStmt:
                case CyCursorKind.ReturnStmt:
                case CyCursorKind.AsmStmt:
                case CyCursorKind.CxxCatchStmt:
                case CyCursorKind.CxxTryStmt:
                case CyCursorKind.CxxForRangeStmt:
                case CyCursorKind.SehTryStmt:
                case CyCursorKind.SehExceptStmt:
                case CyCursorKind.SehFinallyStmt:
                case CyCursorKind.MsAsmStmt:
                case CyCursorKind.NullStmt:
                case CyCursorKind.DeclStmt:
                    imageIdx = 51;
                    break;
                case CyCursorKind.FieldDecl:
                case CyCursorKind.VarDecl:
                    imageIdx = 11;
                    break;
                case CyCursorKind.ParmDecl:
                    imageIdx = 54;
                    break;
                case CyCursorKind.EnumConstantDecl:
                    imageIdx = 50;
                    break;
                case CyCursorKind.StructDecl:
                    // Only these three cases use indices computed at construction; every other
                    // result is a constant that assumes the caller's list already has images at
                    // those positions.
                    imageIdx = ImageIdxStruct;
                    break;
                case CyCursorKind.TypedefDecl:
                    imageIdx = ImageIdxTypeDef;
                    break;
                case CyCursorKind.UnionDecl:
                    imageIdx = ImageIdxUnion;
                    break;
                case CyCursorKind.EnumDecl:
                    imageIdx = 38;
                    break;
                case CyCursorKind.ClassDecl:
                case CyCursorKind.ClassTemplate:
                case CyCursorKind.ClassTemplatePartialSpecialization:
                    imageIdx = 26;
                    break;
                case CyCursorKind.Namespace:
                    imageIdx = 22;
                    break;

                case CyCursorKind.MacroDefinition:
                case CyCursorKind.MacroExpansion:
                    imageIdx = 3;
                    break;

                // Inclusion directives share index 51 with the statement group above.
                case CyCursorKind.InclusionDirective:
                    imageIdx = 51;
                    break;
            }

            return imageIdx;
        }

        /// <summary>
        /// Translates an outline node type to a cursor kind and reuses the mapping above, so an
        /// outline entry and a completion entry for the same sort of declaration get the same
        /// image. DEFINE and CONSTANT both map to the macro image, and declared and defined
        /// functions both map to the function image. The cases name every NodeType member, so -1
        /// comes back only for a value outside them.
        /// </summary>
        public int GetImageIndex(CyDocumentOutline.NodeType nodeType)
        {
            switch (nodeType)
            {
                case CyDocumentOutline.NodeType.PARAMETER:
                    return GetImageIndex(CyCursorKind.ParmDecl);
                case CyDocumentOutline.NodeType.INCLUDE:
                    return GetImageIndex(CyCursorKind.InclusionDirective);
                case CyDocumentOutline.NodeType.DEFINE:
                case CyDocumentOutline.NodeType.CONSTANT:
                    return GetImageIndex(CyCursorKind.MacroDefinition);
                case CyDocumentOutline.NodeType.ENUM_ITEM:
                    return GetImageIndex(CyCursorKind.EnumConstantDecl);
                case CyDocumentOutline.NodeType.ENUM:
                    return GetImageIndex(CyCursorKind.EnumDecl);
                case CyDocumentOutline.NodeType.STRUCT:
                    return GetImageIndex(CyCursorKind.StructDecl);
                case CyDocumentOutline.NodeType.TYPE_DEF:
                    return GetImageIndex(CyCursorKind.TypedefDecl);
                case CyDocumentOutline.NodeType.UNION:
                    return GetImageIndex(CyCursorKind.UnionDecl);
                case CyDocumentOutline.NodeType.VARIABLE:
                    return GetImageIndex(CyCursorKind.VarDecl);
                case CyDocumentOutline.NodeType.FUNCTION_DECL:
                case CyDocumentOutline.NodeType.FUNCTION_DEF:
                    return GetImageIndex(CyCursorKind.FunctionDecl);
                default:
                    return -1;
            }
        }
    }

    /// <summary>
    /// Pairs a source file name with a base outline tree and produces display trees from it. The
    /// base tree is only read: every GenerateOutline call builds new nodes, so different sort and
    /// grouping choices can be requested again and again from the same instance.
    /// </summary>
    public class CyDocumentOutline
    {
        /// <summary>
        /// Header labels used as the text of the group nodes when grouping is on.
        /// </summary>
        public const string IncludesName = "Include directives:";
        public const string DefinesName = "Macros:";
        public const string StructName = "Structures:";
        public const string EnumName = "Enumerated types:";
        public const string UnionName = "Unions:";
        public const string TypeDefsName = "Typedefs:";
        public const string ConstantsName = "Constants:";
        public const string VariablesName = "Global Variables:";
        public const string FunctionDeclarationsName = "Function declarations:";
        public const string FunctionDefinitionsName = "Function definitions:";

        public readonly string SourceFile;
        /// <summary>
        /// Source tree whose top-level children are the file's outline entries; GenerateOutline
        /// reads it and never modifies it.
        /// </summary>
        private readonly MyTreeNode m_baseOutline;

        /// <summary>
        /// Private, so outside code must supply a file and a base tree through the other
        /// constructor.
        /// </summary>
        private CyDocumentOutline()
        {
        }

        public CyDocumentOutline(string file, MyTreeNode outline)
        {
            SourceFile = file;
            m_baseOutline = outline;
        }

        /// <summary>
        /// Builds a new tree whose root is labelled with SourceFile. With grouping, each top-level
        /// entry is copied with its whole subtree and placed under a header node for its type.
        /// Empty headers are left out, and headers appear in a fixed order from includes to
        /// function definitions whatever sortMode is. Without grouping, the base tree is copied
        /// as-is under the root. Sorting then reorders only the copies.
        /// </summary>
        public MyTreeNode GenerateOutline(SortModes sortMode, bool group)
        {
            // The root gets type DEFINE and no location; only its label identifies the file.
            MyTreeNode root = new MyTreeNode(SourceFile, NodeType.DEFINE, null);

            if (group)
            {
                MyTreeNode includeRoot = new MyTreeNode(IncludesName, NodeType.INCLUDE, null);
                MyTreeNode defineRoot = new MyTreeNode(DefinesName, NodeType.DEFINE, null);
                MyTreeNode structRoot = new MyTreeNode(StructName, NodeType.STRUCT, null);
                MyTreeNode enumRoot = new MyTreeNode(EnumName, NodeType.ENUM, null);
                MyTreeNode unionRoot = new MyTreeNode(UnionName, NodeType.UNION, null);
                MyTreeNode typedefRoot = new MyTreeNode(TypeDefsName, NodeType.TYPE_DEF, null);
                MyTreeNode constantRoot = new MyTreeNode(ConstantsName, NodeType.CONSTANT, null);
                MyTreeNode variableRoot = new MyTreeNode(VariablesName, NodeType.VARIABLE, null);
                MyTreeNode funcDeclRoot = new MyTreeNode(FunctionDeclarationsName, NodeType.FUNCTION_DECL, null);
                MyTreeNode funcDefRoot = new MyTreeNode(FunctionDefinitionsName, NodeType.FUNCTION_DEF, null);

                foreach (MyTreeNode child in m_baseOutline.Children)
                {
                    // A copy is made instead of reusing child because SortNodes reorders child
                    // lists in place. Reusing the node would change the base tree's order for
                    // later Position-mode calls.
                    MyTreeNode node = new MyTreeNode(child.NodeData, child.NodeDataType, child.NodeType, child.Location);

                    // Top-level nodes of type ENUM_ITEM or PARAMETER match no case, so their
                    // copies are never attached and do not appear in the grouped tree.
                    switch (child.NodeType)
                    {
                        case NodeType.INCLUDE:
                            includeRoot.AddChild(node);
                            break;
                        case NodeType.DEFINE:
                            defineRoot.AddChild(node);
                            break;
                        case NodeType.STRUCT:
                            structRoot.AddChild(node);
                            break;
                        case NodeType.ENUM:
                            enumRoot.AddChild(node);
                            break;
                        case NodeType.UNION:
                            unionRoot.AddChild(node);
                            break;
                        case NodeType.TYPE_DEF:
                            typedefRoot.AddChild(node);
                            break;
                        case NodeType.CONSTANT:
                            constantRoot.AddChild(node);
                            break;
                        case NodeType.VARIABLE:
                            variableRoot.AddChild(node);
                            break;
                        case NodeType.FUNCTION_DECL:
                            funcDeclRoot.AddChild(node);
                            break;
                        case NodeType.FUNCTION_DEF:
                            funcDefRoot.AddChild(node);
                            break;
                    }

                    // Go through child nodes
                    if (child.m_children.Count > 0)
                    {
                        // The subtree is copied under the copy whether or not that copy was
                        // attached to a group.
                        BuildNewOutline(node, child);
                    }
                }

                // A header is attached, and its entries sorted, only when it received at least one
                // entry; the order of these checks fixes the order of headers in the result.
                // Sorting after AddChild works because the header is held by reference.
                if (includeRoot.m_children.Count > 0)
                {
                    root.AddChild(includeRoot);
                    SortNodes(sortMode, includeRoot.m_children);
                }
                if (defineRoot.m_children.Count > 0)
                {
                    root.AddChild(defineRoot);
                    SortNodes(sortMode, defineRoot.m_children);
                }
                if (structRoot.m_children.Count > 0)
                {
                    root.AddChild(structRoot);
                    SortNodes(sortMode, structRoot.m_children);
                }
                if (enumRoot.m_children.Count > 0)
                {
                    root.AddChild(enumRoot);
                    SortNodes(sortMode, enumRoot.m_children);
                }
                if (unionRoot.m_children.Count > 0)
                {
                    root.AddChild(unionRoot);
                    SortNodes(sortMode, unionRoot.m_children);
                }
                if (typedefRoot.m_children.Count > 0)
                {
                    root.AddChild(typedefRoot);
                    SortNodes(sortMode, typedefRoot.m_children);
                }
                if (constantRoot.m_children.Count > 0)
                {
                    root.AddChild(constantRoot);
                    SortNodes(sortMode, constantRoot.m_children);
                }
                if (variableRoot.m_children.Count > 0)
                {
                    root.AddChild(variableRoot);
                    SortNodes(sortMode, variableRoot.m_children);
                }
                if (funcDeclRoot.m_children.Count > 0)
                {
                    root.AddChild(funcDeclRoot);
                    SortNodes(sortMode, funcDeclRoot.m_children);
                }
                if (funcDefRoot.m_children.Count > 0)
                {
                    root.AddChild(funcDefRoot);
                    SortNodes(sortMode, funcDefRoot.m_children);
                }
            }
            else
            {
                // Ungrouped: the whole tree is copied directly under the root, so entries of all
                // types are mixed, including any top-level ENUM_ITEM or PARAMETER nodes.
                BuildNewOutline(root, m_baseOutline);
                SortNodes(sortMode, root.m_children);
            }

            return root;
        }

        /// <summary>
        /// Recursively deep-copies every child of baseOutline, in order, under newRoot, so newRoot
        /// ends up with the same shape as the source; recursion depth equals the tree's depth.
        /// Text, data type, node type and location are carried across, and each copy gets its own
        /// child list.
        /// </summary>
        private static void BuildNewOutline(MyTreeNode newRoot, MyTreeNode baseOutline)
        {
            foreach (MyTreeNode child in baseOutline.Children)
            {
                MyTreeNode node = new MyTreeNode(child.NodeData, child.NodeDataType, child.NodeType, child.Location);
                newRoot.AddChild(node);

                // Go through child nodes
                if (child.m_children.Count > 0)
                {
                    BuildNewOutline(node, child);
                }
            }
        }

        /// <summary>
        /// Name mode sorts the given list with NodeSorter, then recurses into every node that has
        /// children, so the whole subtree is ordered by name. Position mode, and any other value,
        /// leaves the list untouched, which keeps the order copied from the base tree.
        /// </summary>
        private static void SortNodes(SortModes sortMode, List<MyTreeNode> nodes)
        {
            switch (sortMode)
            {
                case SortModes.Name:
                    nodes.Sort(new NodeSorter());

                    foreach (MyTreeNode child in nodes)
                    {
                        if (child.m_children.Count > 0)
                        {
                            SortNodes(sortMode, child.m_children);
                        }                        
                    }
                    break;
                case SortModes.Position:
                default:
                    break;
            }
        }

        private class NodeSorter : IComparer<MyTreeNode>
        {
            public int Compare(MyTreeNode x, MyTreeNode y)
            {
                if (x == null)
                {
                    if (y == null)
                    {
                        return 0;
                    }
                    return -1;
                }
                else if (y == null)
                {
                    return 1;
                }

                int compare = string.Compare(x.NodeData, y.NodeData);
                // Locations are read only on a name tie, so nodes with distinct names never touch
                // Location.
                if (compare == 0)
                {
                    if (x.Location.Line < y.Location.Line)
                    {
                        return -1;
                    }
                    else if (x.Location.Line > y.Location.Line)
                    {
                        return 1;
                    }
                    else if (x.Location.Column < y.Location.Column)
                    {
                        return -1;
                    }
                    else if (x.Location.Column > y.Location.Column)
                    {
                        return 1;
                    }
                }

                return compare;
            }
        }

        [DebuggerDisplay("{NodeType}:{NodeData}")]
        public class MyTreeNode
        {
            /// <summary>
            /// Display text of the entry, used for sorting and as the label of group headers and
            /// the root.
            /// </summary>
            public readonly string NodeData;
            /// <summary>
            /// Extra type text copied along with the node; the three-argument constructor sets it
            /// to an empty string.
            /// </summary>
            public readonly string NodeDataType;
            public readonly NodeType NodeType;

            // Navigation link
            public readonly CyFileLocation1 Location;

            /// <summary>
            /// Returns a new read-only wrapper over m_children on each read. It reflects later
            /// AddChild calls and blocks changes through the wrapper, while this class's own code
            /// edits m_children directly.
            /// </summary>
            public System.Collections.ObjectModel.ReadOnlyCollection<MyTreeNode> Children
            {
                get { return new System.Collections.ObjectModel.ReadOnlyCollection<MyTreeNode>(m_children); }
            }

            /// <summary>
            /// Form for nodes without a type string, such as the root and group headers;
            /// NodeDataType becomes empty.
            /// </summary>
            public MyTreeNode(string nodeData, NodeType nodeType, CyFileLocation1 location)
                : this(nodeData, string.Empty, nodeType, location)
            {
            }

            /// <summary>
            /// Public so the outline code can count and sort children in place; readonly fixes only
            /// the list reference, not its contents.
            /// </summary>
            public readonly List<MyTreeNode> m_children = new List<MyTreeNode>();
            public MyTreeNode(string nodeData, string nodeDataType, NodeType nodeType, CyFileLocation1 location)
            {
                NodeData = nodeData;
                NodeDataType = nodeDataType;
                this.NodeType = nodeType;
                this.Location = location;
            }

            /// <summary>
            /// Appends at the end, so the order of AddChild calls is the order children keep unless
            /// Name sorting reorders them.
            /// </summary>
            public void AddChild(MyTreeNode child)
            {
                m_children.Add(child);
            }
        }

        /// <summary>
        /// The order of members here does not decide the order of outline groups; GenerateOutline
        /// fixes that through the sequence of its checks.
        /// </summary>
        public enum NodeType
        {
            INCLUDE,
            DEFINE,
            TYPE_DEF,
            ENUM,
            ENUM_ITEM,
            STRUCT,
            UNION,
            CONSTANT,
            VARIABLE,
            PARAMETER,
            FUNCTION_DECL,
            FUNCTION_DEF
        };

        /// <summary>
        /// Name sorts recursively by text, then line and column; Position keeps the base tree's
        /// order.
        /// </summary>
        public enum SortModes
        {
            Name,
            Position
        };
    }
}
