using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using static NorleNo.Common.Tools.ClangWrapper.CyClangNative;

namespace NorleNo.Common.Tools.ClangWrapper
{
    /// <summary>
    /// One parsed source file with everything it includes. Its index disposes it.
    /// </summary>
    public class CyCxTranslationUnit : IDisposable
    {
        internal IntPtr Handle;

        internal CyCxTranslationUnit(IntPtr handle, string filename)
        {
            Handle = handle;
            Filename = filename;
        }

        /// <summary>The main file the unit was parsed from.</summary>
        public readonly string Filename;

        /// <summary>The root cursor; its children are the top-level declarations and directives.</summary>
        public CyCxCursor Cursor
        {
            get { return new CyCxCursor(this, clang_getTranslationUnitCursor(Handle)); }
        }

        /// <summary>The file of the unit with that name, or null when the unit does not use it.</summary>
        public CyCxFile GetFile(string filename)
        {
            return CyCxFile.Create(clang_getFile(Handle, filename));
        }

        public CyCxSourceLocation GetLocation(CyCxFile file, uint line, uint column)
        {
            return new CyCxSourceLocation(clang_getLocation(Handle, file.Handle, line, column));
        }

        /// <summary>The most specific cursor at the location; a null cursor for the null location.</summary>
        public CyCxCursor GetCursor(CyCxSourceLocation location)
        {
            return new CyCxCursor(this, clang_getCursor(Handle, location.Native));
        }

        /// <summary>The files that the file's #include directives name, in order.</summary>
        public IList<CyCxFile> FindIncludesInFile(CyCxFile file)
        {
            List<CyCxFile> result = new List<CyCxFile>();
            CXCursorAndRangeVisitor visitor = new CXCursorAndRangeVisitor();
            visitor.visit = (context, cursor, range) =>
            {
                CyCxFile included = CyCxFile.Create(clang_getIncludedFile(cursor));
                if (included != null)
                {
                    result.Add(included);
                }
                return CXChildVisit_Continue;
            };
            clang_findIncludesInFile(Handle, file.Handle, visitor);
            GC.KeepAlive(visitor.visit);
            return result;
        }

        /// <summary>Each file the unit includes, with the location of the #include that brought it in.</summary>
        public IList<KeyValuePair<CyCxFile, CyCxSourceLocation>> GetInclusions()
        {
            var result = new List<KeyValuePair<CyCxFile, CyCxSourceLocation>>();
            CXInclusionVisitor visitor = (includedFile, stack, length, data) =>
            {
                if (length > 0)
                {
                    CXSourceLocation includer = (CXSourceLocation)Marshal.PtrToStructure(stack, typeof(CXSourceLocation));
                    result.Add(new KeyValuePair<CyCxFile, CyCxSourceLocation>(CyCxFile.Create(includedFile), new CyCxSourceLocation(includer)));
                }
            };
            clang_getInclusions(Handle, visitor, IntPtr.Zero);
            GC.KeepAlive(visitor);
            return result;
        }

        /// <summary>The errors, warnings and notes of the parse.</summary>
        public IList<CyCxDiagnostic> Diagnostics
        {
            get
            {
                List<CyCxDiagnostic> result = new List<CyCxDiagnostic>();
                uint count = clang_getNumDiagnostics(Handle);
                for (uint i = 0; i < count; i++)
                {
                    IntPtr diag = clang_getDiagnostic(Handle, i);
                    result.Add(new CyCxDiagnostic(diag));
                    clang_disposeDiagnostic(diag);
                }
                return result;
            }
        }

        /// <summary>The ranges of the file that the preprocessor skipped (inactive #if branches).</summary>
        public IList<CyCxSourceRange> GetSkippedRanges(CyCxFile file)
        {
            List<CyCxSourceRange> result = new List<CyCxSourceRange>();
            IntPtr list = clang_getSkippedRanges(Handle, file.Handle);
            if (list != IntPtr.Zero)
            {
                CXSourceRangeList ranges = (CXSourceRangeList)Marshal.PtrToStructure(list, typeof(CXSourceRangeList));
                int size = Marshal.SizeOf(typeof(CXSourceRange));
                for (int i = 0; i < ranges.count; i++)
                {
                    result.Add(new CyCxSourceRange((CXSourceRange)Marshal.PtrToStructure(ranges.ranges + i * size, typeof(CXSourceRange))));
                }
                clang_disposeSourceRangeList(list);
            }
            return result;
        }

        /// <summary>The completions clang offers at the position of the file.</summary>
        public CyCxCodeCompleteResults CodeCompleteAt(string filename, uint line, uint column, CyCxUnsavedFile[] unsavedFiles)
        {
            using (CyUnsavedFiles unsaved = new CyUnsavedFiles(unsavedFiles))
            {
                IntPtr results = clang_codeCompleteAt(Handle, filename, line, column, unsaved.Native, (uint)unsaved.Native.Length, 0);
                if (results == IntPtr.Zero)
                {
                    throw new CyClangException("clang could not complete at " + filename);
                }
                try
                {
                    return new CyCxCodeCompleteResults(results);
                }
                finally
                {
                    clang_disposeCodeCompleteResults(results);
                }
            }
        }

        public void Dispose()
        {
            if (Handle != IntPtr.Zero)
            {
                clang_disposeTranslationUnit(Handle);
                Handle = IntPtr.Zero;
            }
        }
    }

    /// <summary>A file as clang knows it; files are equal when their names are.</summary>
    public class CyCxFile
    {
        internal readonly IntPtr Handle;

        private CyCxFile(IntPtr handle)
        {
            Handle = handle;
            Name = ToManaged(clang_getFileName(handle));
        }

        internal static CyCxFile Create(IntPtr handle)
        {
            return handle == IntPtr.Zero ? null : new CyCxFile(handle);
        }

        public readonly string Name;

        public override bool Equals(object obj)
        {
            CyCxFile other = obj as CyCxFile;
            return other != null && other.Name == Name;
        }

        public override int GetHashCode()
        {
            return Name.GetHashCode();
        }
    }

    /// <summary>A position in a file: its 1-based line and column (spelling location).</summary>
    public class CyCxSourceLocation
    {
        internal readonly CXSourceLocation Native;

        /// <summary>The location of nothing: no file, line and column 0.</summary>
        public static readonly CyCxSourceLocation Null = new CyCxSourceLocation(default(CXSourceLocation));

        internal CyCxSourceLocation(CXSourceLocation native)
        {
            Native = native;
            if (native.ptr_data0 != IntPtr.Zero || native.ptr_data1 != IntPtr.Zero || native.int_data != 0)
            {
                IntPtr file;
                uint line, column, offset;
                clang_getSpellingLocation(native, out file, out line, out column, out offset);
                File = CyCxFile.Create(file);
                Line = line;
                Column = column;
                Offset = offset;
            }
        }

        /// <summary>Null for the null location and for built-in macros.</summary>
        public readonly CyCxFile File;
        public readonly uint Line;
        public readonly uint Column;
        public readonly uint Offset;
    }

    /// <summary>A range of source, from the start to just past the end.</summary>
    public class CyCxSourceRange
    {
        internal CyCxSourceRange(CXSourceRange native)
        {
            Start = new CyCxSourceLocation(clang_getRangeStart(native));
            End = new CyCxSourceLocation(clang_getRangeEnd(native));
        }

        public readonly CyCxSourceLocation Start;
        public readonly CyCxSourceLocation End;
    }

    /// <summary>A suggested replacement text for a range, offered with a diagnostic.</summary>
    public class CyCxFixIt
    {
        internal CyCxFixIt(string text, CyCxSourceRange range)
        {
            Text = text;
            Range = range;
        }

        public readonly string Text;
        public readonly CyCxSourceRange Range;
    }

    /// <summary>A message of the parse. Severity is clang's: 0 ignored, 1 note, 2 warning, 3 error, 4 fatal.</summary>
    public class CyCxDiagnostic
    {
        internal CyCxDiagnostic(IntPtr diag)
        {
            Severity = clang_getDiagnosticSeverity(diag);
            Spelling = ToManaged(clang_getDiagnosticSpelling(diag));
            Location = new CyCxSourceLocation(clang_getDiagnosticLocation(diag));
            List<CyCxFixIt> fixIts = new List<CyCxFixIt>();
            uint count = clang_getDiagnosticNumFixIts(diag);
            for (uint i = 0; i < count; i++)
            {
                CXSourceRange range;
                string text = ToManaged(clang_getDiagnosticFixIt(diag, i, out range));
                fixIts.Add(new CyCxFixIt(text, new CyCxSourceRange(range)));
            }
            FixIts = fixIts;
        }

        public readonly int Severity;
        public readonly string Spelling;
        public readonly CyCxSourceLocation Location;
        public readonly IList<CyCxFixIt> FixIts;
    }
}
