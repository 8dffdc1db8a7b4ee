using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using static NorleNo.Common.Tools.ClangWrapper.CyClangNative;

namespace NorleNo.Common.Tools.ClangWrapper
{
    /// <summary>
    /// An editor buffer that clang reads in place of the file on disk.
    /// </summary>
    public class CyCxUnsavedFile
    {
        public CyCxUnsavedFile(string contents, string filename)
        {
            Contents = contents;
            Filename = filename;
        }

        public readonly string Contents;
        public readonly string Filename;
    }

    /// <summary>
    /// Thrown when libclang cannot parse a translation unit.
    /// </summary>
    public class CyClangException : Exception
    {
        public CyClangException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// A libclang index: the set of translation units parsed with it. Disposing the index disposes
    /// every unit it made.
    /// </summary>
    public class CyCxIndex : IDisposable
    {
        private IntPtr m_handle;
        private readonly List<CyCxTranslationUnit> m_units = new List<CyCxTranslationUnit>();

        static CyCxIndex()
        {
            // libclang's crash recovery takes over SIGSEGV, which Mono itself uses for null
            // references; it is read when an index is created.
            Environment.SetEnvironmentVariable("LIBCLANG_DISABLE_CRASH_RECOVERY", "1");
        }

        public CyCxIndex()
        {
            m_handle = clang_createIndex(0, 0);
        }

        /// <summary>
        /// Parses the file with the compiler arguments, reading the unsaved buffers in place of
        /// their files. Throws CyClangException when clang cannot parse it.
        /// </summary>
        public CyCxTranslationUnit CreateTranslationUnit(string filename, string[] args, CyCxUnsavedFile[] unsavedFiles)
        {
            List<IntPtr> argPtrs = new List<IntPtr>();
            using (CyUnsavedFiles unsaved = new CyUnsavedFiles(unsavedFiles))
            {
                try
                {
                    foreach (string arg in args)
                    {
                        int count;
                        argPtrs.Add(StringToUtf8(arg, out count));
                    }
                    IntPtr tu;
                    int err = clang_parseTranslationUnit2(m_handle, filename, argPtrs.ToArray(), argPtrs.Count,
                        unsaved.Native, (uint)unsaved.Native.Length,
                        CXTranslationUnit_DetailedPreprocessingRecord | CXTranslationUnit_KeepGoing, out tu);
                    if (err != 0 || tu == IntPtr.Zero)
                    {
                        throw new CyClangException(string.Format("clang could not parse {0} (error {1})", filename, err));
                    }
                    CyCxTranslationUnit unit = new CyCxTranslationUnit(tu, filename);
                    m_units.Add(unit);
                    return unit;
                }
                finally
                {
                    foreach (IntPtr p in argPtrs)
                    {
                        Marshal.FreeHGlobal(p);
                    }
                }
            }
        }

        public void Dispose()
        {
            foreach (CyCxTranslationUnit unit in m_units)
            {
                unit.Dispose();
            }
            m_units.Clear();
            if (m_handle != IntPtr.Zero)
            {
                clang_disposeIndex(m_handle);
                m_handle = IntPtr.Zero;
            }
        }
    }

    /// <summary>
    /// The native CXUnsavedFile array for a call, with its UTF-8 buffers freed on Dispose.
    /// </summary>
    internal sealed class CyUnsavedFiles : IDisposable
    {
        public readonly CXUnsavedFile[] Native;

        public CyUnsavedFiles(CyCxUnsavedFile[] files)
        {
            files = files ?? new CyCxUnsavedFile[0];
            Native = new CXUnsavedFile[files.Length];
            for (int i = 0; i < files.Length; i++)
            {
                int nameLen, contentsLen;
                Native[i].Filename = StringToUtf8(files[i].Filename, out nameLen);
                Native[i].Contents = StringToUtf8(files[i].Contents ?? string.Empty, out contentsLen);
                Native[i].Length = (UIntPtr)(uint)contentsLen;
            }
        }

        public void Dispose()
        {
            foreach (CXUnsavedFile file in Native)
            {
                Marshal.FreeHGlobal(file.Filename);
                Marshal.FreeHGlobal(file.Contents);
            }
        }
    }
}
