/*
 * Declares the libclang C API for the wrapper classes: structs laid out like the C structs they
 * are passed as by value, callback delegates, visitor and parse-option constants, the imported
 * functions, and UTF-8 string helpers. Handles from clang_createIndex,
 * clang_parseTranslationUnit2, clang_getDiagnostic, clang_getSkippedRanges and
 * clang_codeCompleteAt each have a matching dispose function here. Every returned CXString must go
 * through ToManaged, which reads it and frees it. Buffers from StringToUtf8 are not freed anywhere
 * in this class.
 */
using System;
using System.Runtime.InteropServices;

namespace NorleNo.Common.Tools.ClangWrapper
{
    /// <summary>
    /// The libclang C API that the wrapper classes call. On Mono the library name is mapped to the
    /// installed libclang by NorleNo.Common.Tools.ClangWrapper.dll.config.
    /// </summary>
    internal static class CyClangNative
    {
        /// <summary>
        /// Every DllImport below names this one constant, so changing it retargets all entry points
        /// at once.
        /// </summary>
        private const string LIB = "libclang.dll";

        /// <summary>
        /// Treated as opaque: it is only handed back to clang_getCString and clang_disposeString,
        /// so the field order and sizes matter only for by-value marshalling.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct CXString
        {
            public IntPtr data;
            public uint private_flags;
        }

        /// <summary>
        /// Opaque location passed by value; clang_getSpellingLocation turns it into file, line,
        /// column and offset.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct CXSourceLocation
        {
            public IntPtr ptr_data0;
            public IntPtr ptr_data1;
            public uint int_data;
        }

        /// <summary>
        /// Opaque range; its two ends are read with clang_getRangeStart and clang_getRangeEnd.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct CXSourceRange
        {
            public IntPtr ptr_data0;
            public IntPtr ptr_data1;
            public uint begin_int_data;
            public uint end_int_data;
        }

        /// <summary>
        /// Passed and returned by value, so the field order and sizes must match libclang's struct
        /// exactly. The kind field is what clang_isInvalid takes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct CXCursor
        {
            public int kind;
            public int xdata;
            public IntPtr data0;
            public IntPtr data1;
            public IntPtr data2;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct CXType
        {
            public int kind;
            public IntPtr data0;
            public IntPtr data1;
        }

        /// <summary>
        /// Length is a byte count, so take it from StringToUtf8's byteCount rather than
        /// string.Length. For example, "é" is one char but two UTF-8 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct CXUnsavedFile
        {
            public IntPtr Filename;
            public IntPtr Contents;
            public UIntPtr Length;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct CXCompletionResult
        {
            public int CursorKind;
            public IntPtr CompletionString;
        }

        /// <summary>
        /// Results points to NumResults consecutive CXCompletionResult entries, with the stride
        /// given by Marshal.SizeOf of that struct. The whole block is freed with
        /// clang_disposeCodeCompleteResults.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct CXCodeCompleteResults
        {
            public IntPtr Results;
            public uint NumResults;
        }

        /// <summary>
        /// clang_getSkippedRanges returns a pointer to this struct; ranges points to count
        /// consecutive CXSourceRange values, and the list is freed with
        /// clang_disposeSourceRangeList.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct CXSourceRangeList
        {
            public uint count;
            public IntPtr ranges;
        }

        /// <summary>
        /// The visit delegate is marshalled as a native function pointer, so it must stay
        /// referenced for as long as libclang may call it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct CXCursorAndRangeVisitor
        {
            public IntPtr context;
            public CXCursorAndRangeVisit visit;
        }

        /// <summary>
        /// Values a CXCursorVisitor returns: 0 stops the walk, 1 moves on to the next sibling, and
        /// 2 descends into the current cursor's children.
        /// </summary>
        internal const int CXChildVisit_Break = 0;
        internal const int CXChildVisit_Continue = 1;
        internal const int CXChildVisit_Recurse = 2;

        /// <summary>
        /// Bit flags ORed into the options argument of clang_parseTranslationUnit2; for example,
        /// 0x01 | 0x200 gives 0x201.
        /// </summary>
        internal const uint CXTranslationUnit_DetailedPreprocessingRecord = 0x01;
        internal const uint CXTranslationUnit_Incomplete = 0x02;
        internal const uint CXTranslationUnit_KeepGoing = 0x200;

        /// <summary>
        /// The Cdecl convention must match the imports, or the stack is unbalanced when libclang
        /// calls back.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate int CXCursorVisitor(CXCursor cursor, CXCursor parent, IntPtr clientData);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate int CXCursorAndRangeVisit(IntPtr context, CXCursor cursor, CXSourceRange range);

        /// <summary>
        /// The inclusionStack argument points to includeLen CXSourceLocation entries.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        internal delegate void CXInclusionVisitor(IntPtr includedFile, IntPtr inclusionStack, uint includeLen, IntPtr clientData);

        /// <summary>
        /// The returned pointer belongs to the CXString, so it must be copied before
        /// clang_disposeString is called.
        /// </summary>
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr clang_getCString(CXString str);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void clang_disposeString(CXString str);

        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr clang_createIndex(int excludeDeclarationsFromPCH, int displayDiagnostics);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void clang_disposeIndex(IntPtr index);

        /// <summary>
        /// Returns an error code, with 0 meaning success, and gives the translation unit through
        /// tu. Each commandLineArgs entry is a native NUL-terminated string, such as one from
        /// StringToUtf8.
        /// </summary>
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int clang_parseTranslationUnit2(IntPtr index, [MarshalAs(UnmanagedType.LPStr)] string sourceFilename,
            IntPtr[] commandLineArgs, int numCommandLineArgs, CXUnsavedFile[] unsavedFiles, uint numUnsavedFiles, uint options, out IntPtr tu);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void clang_disposeTranslationUnit(IntPtr tu);

        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr clang_getFile(IntPtr tu, [MarshalAs(UnmanagedType.LPStr)] string fileName);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern CXString clang_getFileName(IntPtr file);
        /// <summary>
        /// Line and column are 1-based.
        /// </summary>
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern CXSourceLocation clang_getLocation(IntPtr tu, IntPtr file, uint line, uint column);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void clang_getSpellingLocation(CXSourceLocation location, out IntPtr file, out uint line, out uint column, out uint offset);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern CXSourceLocation clang_getRangeStart(CXSourceRange range);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern CXSourceLocation clang_getRangeEnd(CXSourceRange range);

        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern CXCursor clang_getTranslationUnitCursor(IntPtr tu);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern CXCursor clang_getCursor(IntPtr tu, CXSourceLocation location);
        /// <summary>
        /// Nonzero means the cursor is null; the int and uint results below are used the same way
        /// as booleans.
        /// </summary>
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int clang_Cursor_isNull(CXCursor cursor);
        /// <summary>
        /// Takes a cursor's kind field, not the cursor itself.
        /// </summary>
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint clang_isInvalid(int kind);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern CXCursor clang_getCursorReferenced(CXCursor cursor);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern CXCursor clang_getCursorDefinition(CXCursor cursor);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern CXCursor clang_getCanonicalCursor(CXCursor cursor);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern CXType clang_getCursorResultType(CXCursor cursor);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint clang_isCursorDefinition(CXCursor cursor);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern CXString clang_getCursorSpelling(CXCursor cursor);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern CXString clang_getCursorDisplayName(CXCursor cursor);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern CXString clang_getCursorUSR(CXCursor cursor);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern CXSourceLocation clang_getCursorLocation(CXCursor cursor);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern CXSourceRange clang_getCursorExtent(CXCursor cursor);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern CXType clang_getCursorType(CXCursor cursor);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern CXString clang_getTypeSpelling(CXType type);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr clang_getIncludedFile(CXCursor cursor);
        /// <summary>
        /// Calls the visitor once for each child, passing clientData through unchanged.
        /// </summary>
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint clang_visitChildren(CXCursor parent, CXCursorVisitor visitor, IntPtr clientData);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int clang_findIncludesInFile(IntPtr tu, IntPtr file, CXCursorAndRangeVisitor visitor);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void clang_getInclusions(IntPtr tu, CXInclusionVisitor visitor, IntPtr clientData);

        /// <summary>
        /// Diagnostics are indexed from 0 to the count minus 1, and each handle from
        /// clang_getDiagnostic is released with clang_disposeDiagnostic.
        /// </summary>
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint clang_getNumDiagnostics(IntPtr tu);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr clang_getDiagnostic(IntPtr tu, uint index);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void clang_disposeDiagnostic(IntPtr diagnostic);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int clang_getDiagnosticSeverity(IntPtr diagnostic);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern CXString clang_getDiagnosticSpelling(IntPtr diagnostic);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern CXSourceLocation clang_getDiagnosticLocation(IntPtr diagnostic);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint clang_getDiagnosticNumFixIts(IntPtr diagnostic);
        /// <summary>
        /// Gives the replacement text as a CXString and the range to replace through
        /// replacementRange.
        /// </summary>
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern CXString clang_getDiagnosticFixIt(IntPtr diagnostic, uint fixIt, out CXSourceRange replacementRange);

        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr clang_getSkippedRanges(IntPtr tu, IntPtr file);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void clang_disposeSourceRangeList(IntPtr ranges);

        /// <summary>
        /// Returns a pointer to a CXCodeCompleteResults block, which
        /// clang_disposeCodeCompleteResults frees.
        /// </summary>
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr clang_codeCompleteAt(IntPtr tu, [MarshalAs(UnmanagedType.LPStr)] string completeFilename, uint completeLine, uint completeColumn,
            CXUnsavedFile[] unsavedFiles, uint numUnsavedFiles, uint options);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void clang_disposeCodeCompleteResults(IntPtr results);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern ulong clang_codeCompleteGetContexts(IntPtr results);
        /// <summary>
        /// Chunks are numbered from 0 to the count minus 1;
        /// clang_getCompletionChunkCompletionString returns a nested completion string for a chunk.
        /// </summary>
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint clang_getNumCompletionChunks(IntPtr completionString);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int clang_getCompletionChunkKind(IntPtr completionString, uint chunkNumber);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern CXString clang_getCompletionChunkText(IntPtr completionString, uint chunkNumber);
        [DllImport(LIB, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr clang_getCompletionChunkCompletionString(IntPtr completionString, uint chunkNumber);

        /// <summary>Copies a CXString into a managed string and frees it.</summary>
        internal static string ToManaged(CXString str)
        {
            // A zero pointer yields an empty string instead of calling PtrToStringUtf8, which
            // cannot handle zero.
            IntPtr p = clang_getCString(str);
            string result = p == IntPtr.Zero ? string.Empty : PtrToStringUtf8(p);
            // The string is disposed only after its bytes have been copied, because the pointer
            // from clang_getCString is not valid after disposal.
            clang_disposeString(str);
            return result;
        }

        internal static string PtrToStringUtf8(IntPtr p)
        {
            // Counts bytes up to the first zero byte. For example, bytes 68 C3 A9 00 give a length
            // of 3, and decoding yields "hé". The pointer must be non-zero and the data
            // NUL-terminated.
            int len = 0;
            while (Marshal.ReadByte(p, len) != 0)
            {
                len++;
            }
            byte[] bytes = new byte[len];
            Marshal.Copy(p, bytes, 0, len);
            return System.Text.Encoding.UTF8.GetString(bytes);
        }

        internal static IntPtr StringToUtf8(string s, out int byteCount)
        {
            // A null s makes Encoding.GetBytes throw ArgumentNullException before anything is
            // allocated.
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(s);
            byteCount = bytes.Length;
            // Allocates one byte more than the encoded length for the terminating zero. For
            // example, "hé" is 3 bytes, so 4 are allocated, and byteCount excludes the terminator.
            IntPtr p = Marshal.AllocHGlobal(bytes.Length + 1);
            Marshal.Copy(bytes, 0, p, bytes.Length);
            Marshal.WriteByte(p, bytes.Length, 0);
            // The caller owns this buffer and must release it with Marshal.FreeHGlobal.
            return p;
        }
    }
}
