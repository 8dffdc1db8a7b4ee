// Written from their callers in CyClangWrapper: the requests its worker thread runs against libclang.
using System;
using System.Collections.Generic;
using System.Threading;
using NorleNo.Common.Base;
using NorleNo.Common.Tools.ClangWrapper;
using NorleNo.Framework;

namespace NorleNo.Common.Editors.ClangDetail
{
    /// <summary>The kinds of request; the worker takes the lowest value first.</summary>
    internal enum CyClangRequestType
    {
        COMPLETIONS,
        DEFINITION_SIGNATURE,
        DECLARATION,
        DEFINITION,
        REFERENCES,
        DIAGNOSTICS,
        SKIPPED_RANGES,
        SEMANTIC_HIGHLIGHT,
        CODE_OUTLINE,
        INCLUDE_TREE,
    }

    /// <summary>
    /// A request queued on the clang worker. Execute runs on the worker thread: it hands the open
    /// documents' unsaved text to the cache, runs the request and posts the answer to the
    /// requester's context. A request canceled before or while it runs answers nothing.
    /// </summary>
    internal abstract class CyClangRequest
    {
        private readonly CyDocumentManager m_mgr;
        private readonly List<CyCxUnsavedFile> m_testFiles;
        private readonly SynchronizationContext m_context;

        protected CyClangRequest(CyClangRequestType type, CyDocumentManager mgr, IList<CyCxUnsavedFile> testFiles, SynchronizationContext context)
        {
            RequestType = type;
            m_mgr = mgr;
            // A snapshot: test buffers added later do not change a queued request.
            m_testFiles = new List<CyCxUnsavedFile>(testFiles);
            m_context = context;
        }

        public CyClangRequestType RequestType { get; private set; }

        /// <summary>Read and written under the wrapper's lock.</summary>
        public bool Canceled { get; private set; }

        public void Cancel()
        {
            Canceled = true;
        }

        public void Execute(CyClangWrapper wrapper)
        {
            if (wrapper.IsRequestCanceled(this))
            {
                return;
            }
            var unsaved = new Dictionary<string, CyCxUnsavedFile>();
            if (m_mgr != null)
            {
                foreach (KeyValuePair<string, string> doc in m_mgr.UnsavedDocuments)
                {
                    string name = CyPathUtil.RemoveRelatives(doc.Key);
                    unsaved[name] = new CyCxUnsavedFile(doc.Value, name);
                }
            }
            foreach (CyCxUnsavedFile file in m_testFiles)
            {
                unsaved[file.Filename] = file;
            }
            wrapper.Cache.PrepareCacheForUse(unsaved);
            Run(wrapper);
        }

        protected abstract void Run(CyClangWrapper wrapper);

        /// <summary>Posts the answer unless the request was canceled meanwhile.</summary>
        protected void Respond<T>(CyClangWrapper wrapper, Action<CyRsltOrErr<T>> callback, CyRsltOrErr<T> result)
        {
            if (wrapper.IsRequestCanceled(this))
            {
                return;
            }
            if (m_context == null)
            {
                callback(result);
            }
            else
            {
                m_context.Post(state => callback(result), null);
            }
        }

        /// <summary>Parses the file with its design context; throws when clang cannot.</summary>
        protected static CyCxTranslationUnit GetTranslationUnit(CyClangWrapper wrapper, string file)
        {
            IDralaLixContext context = wrapper.ContextProvider.GetDesignContext(file);
            CyCxTranslationUnit tu = wrapper.Cache.GetTranslationUnit(context);
            if (tu == null)
            {
                throw new InvalidOperationException("clang could not parse " + file);
            }
            return tu;
        }

        protected static CyFileLocation1 ToLocation(CyCxSourceLocation location)
        {
            return location.File == null ? null : CyClangWrapper.CreateCyLocFromCxLoc(location);
        }

        /// <summary>The cursors under the cursor, depth first, in source order.</summary>
        protected static IEnumerable<CyCxCursor> Descendants(CyCxCursor cursor)
        {
            foreach (CyCxCursor child in cursor.Children)
            {
                yield return child;
                foreach (CyCxCursor grandChild in Descendants(child))
                {
                    yield return grandChild;
                }
            }
        }

        protected static bool IsInFile(CyCxCursor cursor, string file)
        {
            CyCxFile cursorFile = cursor.Location.File;
            return cursorFile != null && CyPathUtil.ArePathsTheSame(cursorFile.Name, file);
        }
    }

    /// <summary>A request with one answer of type T; an exception answers as the error.</summary>
    internal abstract class CyClangRequest<T> : CyClangRequest
    {
        private readonly Action<CyRsltOrErr<T>> m_callback;

        protected CyClangRequest(CyClangRequestType type, CyDocumentManager mgr, IList<CyCxUnsavedFile> testFiles,
                                 SynchronizationContext context, Action<CyRsltOrErr<T>> callback)
            : base(type, mgr, testFiles, context)
        {
            m_callback = callback;
        }

        protected override void Run(CyClangWrapper wrapper)
        {
            CyRsltOrErr<T> result;
            try
            {
                result = new CyRsltOrErr<T>(Compute(wrapper));
            }
            catch (Exception e)
            {
                result = new CyRsltOrErr<T>(e);
            }
            Respond(wrapper, m_callback, result);
        }

        protected abstract T Compute(CyClangWrapper wrapper);
    }

    /// <summary>A request about the symbol at a position of a file.</summary>
    internal abstract class CyClangLocationRequest<T> : CyClangRequest<T>
    {
        protected readonly CyFileLocation1 m_location;

        protected CyClangLocationRequest(CyClangRequestType type, CyDocumentManager mgr, CyFileLocation1 location, IList<CyCxUnsavedFile> testFiles,
                                         SynchronizationContext context, Action<CyRsltOrErr<T>> callback)
            : base(type, mgr, testFiles, context, callback)
        {
            m_location = location;
        }

        /// <summary>The declaration that the name at the position names; throws when there is none.</summary>
        protected CyCxCursor GetReferencedCursor(CyCxTranslationUnit tu)
        {
            CyCxCursor referenced = CyClangWrapper.GetReferencedCursor(CyClangWrapper.GetCursorAtLocation(tu, m_location));
            if (referenced == null)
            {
                throw new InvalidOperationException(string.Format("No symbol at {0}", m_location));
            }
            return referenced;
        }
    }

    /// <summary>A request about a whole file.</summary>
    internal abstract class CyClangFileRequest<T> : CyClangRequest<T>
    {
        protected readonly string m_file;

        protected CyClangFileRequest(CyClangRequestType type, CyDocumentManager mgr, string file, IList<CyCxUnsavedFile> testFiles,
                                     SynchronizationContext context, Action<CyRsltOrErr<T>> callback)
            : base(type, mgr, testFiles, context, callback)
        {
            m_file = CyPathUtil.RemoveRelatives(file);
        }
    }
}
