/*
 * Runs C and C++ editor services (diagnostics, completions, outlining, navigation, include trees
 * and semantic highlighting) on one background worker thread. Each public Get method wraps its
 * arguments, the caller's synchronization context and callback in a request object and queues it
 * with AddRequest. The worker in ProcessMessageQueue waits on a shared lock, takes queued requests
 * one at a time and calls Execute with this wrapper. The worker also owns a CyCache of clang
 * indexes keyed by the design context's index key; it rebuilds the cache when the context provider
 * signals a change and disposes it when the thread ends. The file also holds a margin indicator
 * that picks an image by diagnostic severity, and the result types handed to callbacks.
 */
namespace NorleNo.Common.Editors
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Windows.Forms;

    using ActiproSoftware.SyntaxEditor;
    using ActiproSoftware.SyntaxEditor.Addons.DotNet.Dom;

    using NorleNo.Common.Base;
    using NorleNo.Common.Editors.ClangDetail;
    using NorleNo.Common.Tools.ClangWrapper;
    using NorleNo.Framework;

    using CyFileLocation = NorleNo.Common.Base.CyFileLocation1;

    /// <summary>
    /// Every field shared with the worker thread (queue, exit and reset flags, request
    /// cancellation) is read and written under m_lock. The constructor starts the worker and
    /// Dispose asks it to stop.
    /// </summary>
    public class CyClangWrapper : ICyEnhancedEditorSupport, IDisposable
    {
        /// <summary>
        /// Owned by the wrapper: subscribed to in the constructor and disposed in Dispose(true).
        /// </summary>
        private readonly IDralaLixContextProvider m_contextProvider;
        private Thread m_thread;
        /// <summary>
        /// Pending requests, ordered by the request type value passed to Add.
        /// </summary>
        private CyFibMinQueue<CyClangRequest> m_requests;
        /// <summary>
        /// Tells the worker to leave its loop. When both flags are set, the worker checks this one
        /// first, so exit wins over a cache reset.
        /// </summary>
        private bool m_exiting;
        /// <summary>
        /// Set on a context change. The worker clears it after replacing the cache.
        /// </summary>
        private bool m_disposeOfCache;
        private readonly object m_lock;
        /// <summary>
        /// The most recent request of each kind that is superseded by newer ones. The matching Get
        /// method cancels this request before queuing a new one.
        /// </summary>
        private CyClangRequest m_lastDefinitionSignatureRequest;
        private CyClangRequest m_lastCompletionsRequest;
        private CyClangRequest m_lastGetCodeOutlineRequest;
        private CyClangRequest m_lastGetDiagnositcsRequest;
        private CyClangRequest m_lastGetSemanticHighlightRangesRequest;
        private CyClangRequest m_lastGetSkippedRangesRequest;

        /// <summary>
        /// Uses CyClangContextProvider as the default source of design contexts.
        /// </summary>
        public CyClangWrapper()
            : this(new CyClangContextProvider())
        {
        }

        /// <summary>
        /// The cache is created on the worker thread, so Cache stays null until that thread has
        /// started running.
        /// </summary>
        internal CyClangWrapper(IDralaLixContextProvider context)
        {
            m_contextProvider = context;
            m_contextProvider.ContextChanged += m_contextProvider_ContextChanged;
            m_requests = new CyFibMinQueue<CyClangRequest>();
            m_lock = new object();
            StartThread();
        }

        /// <summary>
        /// Assigned and disposed only from the worker thread paths in this class:
        /// ProcessMessageQueue and ResetCache.
        /// </summary>
        internal CyClangWrapper.CyCache Cache { get; private set; }

        internal IDralaLixContextProvider ContextProvider
        {
            get { return m_contextProvider; }
        }

        /// <summary>
        /// Runs on the worker when it sees the reset flag. Disposing the old cache releases its
        /// clang indexes before an empty cache replaces it.
        /// </summary>
        internal void ResetCache()
        {
            Cache.Dispose();
            Cache = new CyClangWrapper.CyCache();
        }

        /// <summary>
        /// Disposing signals exit and returns without waiting; the worker disposes the cache in its
        /// finally block once it wakes. The finalizer path (wasUser false) does nothing, because
        /// the provider and thread are managed objects.
        /// </summary>
        protected virtual void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                SetExitFlag();
                m_contextProvider.ContextChanged -= m_contextProvider_ContextChanged;
                m_contextProvider.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~CyClangWrapper()
        {
            Dispose(false);
        }

        /// <summary>
        /// Clears both flags under the lock so a restarted worker does not exit at once or reset an
        /// empty cache. IsBackground keeps this thread from holding the process open.
        /// </summary>
        private void StartThread()
        {
            lock (m_lock)
            {
                m_exiting = false;
                m_disposeOfCache = false;
            }
            m_thread = CyBasic.CreateThreadWithInvariantCulture(ProcessMessageQueue);
            m_thread.IsBackground = true;
            m_thread.Name = "Clang Wrapper";
            m_thread.Start();
        }

        /// <summary>
        /// Worker loop: it waits until there is work, decides under the lock what to do, then does
        /// that work outside the lock. Any exception ends the loop silently; the finally still
        /// disposes the cache. A later AddRequest sees the dead thread and starts a new one.
        /// </summary>
        private void ProcessMessageQueue()
        {
            try
            {
                Cache = new CyCache();
                while (true)
                {
                    CyClangRequest request = null;
                    bool resetCache = false;
                    bool exiting = false;
                    lock (m_lock)
                    {
                        // The loop re-checks its conditions after each wake-up, because PulseAll
                        // wakes the worker for any of the three signals and waits can wake
                        // spuriously.
                        while (m_requests.IsEmpty() && !m_exiting && !m_disposeOfCache)
                        {
                            Monitor.Wait(m_lock);
                        }
                        // Priority order: exit first, then cache reset, then the next queued
                        // request. Pending requests are left unprocessed on exit, and a cache
                        // reset runs before any request already queued.
                        if (m_exiting)
                        {
                            exiting = true;
                        }
                        else if (m_disposeOfCache)
                        {
                            resetCache = true;
                            m_disposeOfCache = false;
                        }
                        else
                        {
                            // Removing the request while still holding the lock means no other
                            // thread sees it as pending once it starts executing.
                            request = m_requests.RemoveFirst().Key;
                        }
                    }
                    if (exiting)
                    {
                        break;
                    }

                    // Execute runs outside the lock, so callers can queue and cancel requests
                    // while a long clang operation is in progress.
                    if (request != null)
                    {
                        request.Execute(this);
                    }
                    else if (resetCache)
                    {
                        ResetCache();
                    }
                }
            }
            catch (Exception)
            {
                // abandoned.
            }
            finally
            {
                // Cache can be null here if the thread ended before the first assignment
                // completed.
                if (Cache != null)
                {
                    Cache.Dispose();
                }
            }
        }

        /// <summary>
        /// PulseAll wakes the worker if it is blocked in Monitor.Wait.
        /// </summary>
        private void SetExitFlag()
        {
            lock (m_lock)
            {
                m_exiting = true;
                Monitor.PulseAll(m_lock);
            }
        }

        /// <summary>
        /// Called from the context-changed handler. The worker sees the flag at its next check and
        /// rebuilds the cache there, so the cache is never replaced from another thread.
        /// </summary>
        private void SetDisposeOfCacheFlag()
        {
            lock (m_lock)
            {
                m_disposeOfCache = true;
                Monitor.PulseAll(m_lock);
            }
        }

        /// <summary>
        /// If the worker has ended, whether after an exception or after exit, it is restarted with
        /// cleared flags before the request is queued.
        /// </summary>
        private void AddRequest(CyClangRequest request)
        {
            if (m_thread == null || !m_thread.IsAlive)
            {
                StartThread();
            }
            lock (m_lock)
            {
                // The request type cast to int is the ordering value in the queue.
                m_requests.Add((int)request.RequestType, request);
                Monitor.PulseAll(m_lock);
            }
        }

        /// <summary>
        /// Cancelling only marks the request under the lock and leaves it in the queue. Code
        /// running on the worker can see the mark through IsRequestCanceled.
        /// </summary>
        private void CancelRequest(CyClangRequest request)
        {
            lock (m_lock)
            {
                request.Cancel();
            }
        }

        internal bool IsRequestCanceled(CyClangRequest request)
        {
            lock (m_lock)
            {
                return request.Canceled;
            }
        }

        /// <summary>
        /// Collects every file reachable through includes, deduplicated by name. For example, if
        /// a.c includes b.h and b.h includes a.h, which includes b.h again, b.h is visited once.
        /// The name check also stops include cycles from recursing forever.
        /// </summary>
        internal static IEnumerable<CyCxFile> GetIncludeFilesRecursively(CyCxTranslationUnit tu, CyCxFile file)
        {
            Dictionary<string, CyCxFile> dict = new Dictionary<string, CyCxFile>();
            GetIncludeFilesRecursively(tu, file, dict);
            return dict.Values;
        }

        /// <summary>
        /// A file is added to the dictionary before its own includes are walked; that ordering is
        /// what ends the recursion on cycles.
        /// </summary>
        private static void GetIncludeFilesRecursively(CyCxTranslationUnit tu, CyCxFile file, Dictionary<string, CyCxFile> dict)
        {
            IList<CyCxFile> includes = tu.FindIncludesInFile(file);
            foreach (CyCxFile include in includes)
            {
                if (!dict.ContainsKey(include.Name))
                {
                    dict[include.Name] = include;
                    GetIncludeFilesRecursively(tu, include, dict);
                }
            }
        }

        /// <summary>
        /// Same walk as GetIncludeFilesRecursively, except that headers under a system include path
        /// are left out and their includes are not followed.
        /// </summary>
        private static IEnumerable<CyCxFile> GetUserIncludeFilesRecursively(CyCxTranslationUnit tu, CyCxFile file, IList<string> systemIncludePaths)
        {
            Dictionary<string, CyCxFile> dict = new Dictionary<string, CyCxFile>();
            GetUserIncludeFilesRecursively(tu, file, dict, systemIncludePaths);
            return dict.Values;
        }

        private static void GetUserIncludeFilesRecursively(CyCxTranslationUnit tu, CyCxFile file, Dictionary<string, CyCxFile> dict, IList<string> systemIncludePaths)
        {
            IList<CyCxFile> includes = tu.FindIncludesInFile(file);
            foreach (CyCxFile include in includes)
            {
                bool isSystemFile = false;
                foreach (var systemPath in systemIncludePaths)
                {
                    // Prefix test ignoring case: with system path "C:\inc", the include
                    // "c:\INC\stdio.h" counts as a system file.
                    if (include.Name.StartsWith(systemPath, StringComparison.OrdinalIgnoreCase))
                    {
                        isSystemFile = true;
                        break;
                    }
                }
                if (!isSystemFile && !dict.ContainsKey(include.Name))
                {
                    dict[include.Name] = include;
                    GetUserIncludeFilesRecursively(tu, include, dict, systemIncludePaths);
                }
            }
        }

        /// <summary>
        /// Converts the editor location to a clang location first. A file unknown to the
        /// translation unit gives the null location.
        /// </summary>
        internal static CyCxCursor GetCursorAtLocation(CyCxTranslationUnit tu, CyFileLocation location)
        {
            return tu.GetCursor(CreateCxLocFromCyLoc(tu, location));
        }

        /// <summary>
        /// Falls back to CyCxSourceLocation.Null both when the translation unit has no such file
        /// and when GetLocation returns null.
        /// </summary>
        private static CyCxSourceLocation CreateCxLocFromCyLoc(CyCxTranslationUnit tu, CyFileLocation loc)
        {
            CyCxSourceLocation location = CyCxSourceLocation.Null;
            CyCxFile file = tu.GetFile(loc.File);
            if (file != null)
            {
                location = tu.GetLocation(file, loc.Line, loc.Column) ?? CyCxSourceLocation.Null;
            }
            return location;
        }

        /// <summary>
        /// Uses the clang file's Name as the path, with the line and column passed through
        /// unchanged.
        /// </summary>
        internal static CyFileLocation CreateCyLocFromCxLoc(CyCxSourceLocation cxLocation)
        {
            return new CyFileLocation(cxLocation.File.Name, cxLocation.Line, cxLocation.Column);
        }

        /// <summary>
        /// Returns null unless both the cursor and the cursor it refers to exist and are valid, so
        /// callers need only a null check.
        /// </summary>
        internal static CyCxCursor GetReferencedCursor(CyCxCursor cursor)
        {
            if (cursor != null && !cursor.IsInvalid)
            {
                CyCxCursor referenced = cursor.Referenced;
                if (referenced != null && !referenced.IsInvalid)
                {
                    return referenced;
                }
            }
            return null;
        }

        /// <summary>
        /// Lazy iterator: nothing runs, and Cache is not touched, until the result is enumerated.
        /// It yields a translation unit for each linked .c, .cpp or .cxx file whose text contains
        /// cursorText as a whole identifier. The yielded value can be null when clang fails to
        /// build the unit.
        /// </summary>
        internal IEnumerable<CyCxTranslationUnit> CreateLinkedTranslationUnits(string srcFile, string cursorText)
        {
            // Whole-identifier match: with cursorText "foo", the text "x = foo;" matches, but
            // "foobar" and "my_foo" do not, because a letter, digit or underscore may not touch
            // either side.
            Regex isIdentifier
                = new Regex(@"(^|(?<=[^a-zA-Z0-9_]))" + Regex.Escape(cursorText) + @"((?=[^a-zA-Z0-9_])|$)",
                            RegexOptions.ExplicitCapture);
            IDralaLixContext srcFileContext = m_contextProvider.GetDesignContext(srcFile);

            foreach (string file in srcFileContext.GetLinkedFiles())
            {
                string ext = Path.GetExtension(file);
                // Headers are skipped; only source files can start a translation unit here.
                if (".c".Equals(ext, StringComparison.OrdinalIgnoreCase) ||
                    ".cpp".Equals(ext, StringComparison.OrdinalIgnoreCase) ||
                    ".cxx".Equals(ext, StringComparison.OrdinalIgnoreCase))
                {
                    // Reading through the cache means unsaved editor contents take precedence over
                    // the file on disk. An unreadable file gives empty text, which never matches,
                    // so it is skipped.
                    string contents = Cache.GetFileContents(file);
                    if (isIdentifier.IsMatch(contents))
                    {
                        IDralaLixContext fileContext = m_contextProvider.GetDesignContext(file);
                        yield return Cache.GetTranslationUnit(fileContext);
                    }
                }
            }
        }

        #region Message Requests

        /// <summary>
        /// Subscribers attach directly to the provider's event, so they are notified alongside the
        /// wrapper's own cache-reset handler.
        /// </summary>
        public event EventHandler ContextChanged
        {
            add { m_contextProvider.ContextChanged += value; }
            remove { m_contextProvider.ContextChanged -= value; }
        }

        /// <summary>
        /// Only sets a flag; the actual cache rebuild happens on the worker thread.
        /// </summary>
        private void m_contextProvider_ContextChanged(object sender, EventArgs e)
        {
            SetDisposeOfCacheFlag();
        }

        bool ICyEnhancedEditorSupport.IsSupportedFileExt(string ext)
        {
            return IsSupportedFileExt(ext);
        }

        /// <summary>
        /// Expects the extension with its leading dot, as Path.GetExtension returns it: ".CPP" is
        /// accepted and "cpp" is not.
        /// </summary>
        public static bool IsSupportedFileExt(string ext)
        {
            return ".h".Equals(ext, StringComparison.OrdinalIgnoreCase)
            || ".c".Equals(ext, StringComparison.OrdinalIgnoreCase)
            || ".hpp".Equals(ext, StringComparison.OrdinalIgnoreCase)
            || ".cpp".Equals(ext, StringComparison.OrdinalIgnoreCase)
            || ".hxx".Equals(ext, StringComparison.OrdinalIgnoreCase)
            || ".cxx".Equals(ext, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Ten feature flags, one for each kind of request this class queues, plus identification
        /// of active code.
        /// </summary>
        public CyEnhancedEditorFeature SupportedFeatures
        {
            get
            {
                return CyEnhancedEditorFeature.DIAGNOSTICS
                     | CyEnhancedEditorFeature.COMPLETIONS
                     | CyEnhancedEditorFeature.OUTLINING
                     | CyEnhancedEditorFeature.GET_SIGNATURE
                     | CyEnhancedEditorFeature.GET_REFERENCES
                     | CyEnhancedEditorFeature.GOTO_DEFINITION
                     | CyEnhancedEditorFeature.GOTO_DECLARATION
                     | CyEnhancedEditorFeature.IDENTIFY_ACTIVE_CODE
                     | CyEnhancedEditorFeature.GET_INCLUDE_TREE
                     | CyEnhancedEditorFeature.GET_SEMANTIC_HIGHLIGHT;
            }
        }

        /// <summary>
        /// Declaration, definition, references and include-tree requests are never cancelled by
        /// later ones, so each queued request of these kinds is executed.
        /// </summary>
        public void GetDeclaration(CyDocumentManager mgr,
                                        CyFileLocation location,
                                        SynchronizationContext context,
                                        Action<CyRsltOrErr<CyFileLocationResult>> callback)
        {
            var request = new CyClangRequestGetDeclaration(mgr, location, m_fakeUnsavedFileForTesting, context, callback);
            AddRequest(request);
        }

        /// <summary>
        /// Pattern shared by the six cancelling requests: a new request marks the previous one of
        /// the same kind as cancelled. Rapid repeated calls, such as one per keystroke, therefore
        /// leave only the latest one live.
        /// </summary>
        public void GetDefinitionSignature(CyDocumentManager mgr,
                                       CyFileLocation location,
                                       SynchronizationContext context,
                                       Action<CyRsltOrErr<string>> callback)
        {
            if (m_lastDefinitionSignatureRequest != null)
            {
                CancelRequest(m_lastDefinitionSignatureRequest);
            }
            var request = new CyClangRequestGetDefinitionSignature(mgr, location, m_fakeUnsavedFileForTesting, context, callback);
            AddRequest(request);
            m_lastDefinitionSignatureRequest = request;
        }

        public void GetDefinition(CyDocumentManager mgr,
                                        CyFileLocation location,
                                        SynchronizationContext context,
                                        Action<CyRsltOrErr<CyFileLocationResult>> callback)
        {
            var request = new CyClangRequestGetDefinition(mgr, location, m_fakeUnsavedFileForTesting, context, callback);
            AddRequest(request);
        }

        /// <summary>
        /// Takes two callbacks: one for the located symbol when the search starts, and one for the
        /// full list of references when it finishes.
        /// </summary>
        public void GetReferences(CyDocumentManager mgr,
                                    CyFileLocation location,
                                    SynchronizationContext context,
                                    Action<CyRsltOrErr<CyFileLocationResult>> startingCallback,
                                    Action<CyRsltOrErr<CyReferecncesResult>> finishedCallback)
        {
            var request = new CyClangRequestGetReferences(mgr, location, m_fakeUnsavedFileForTesting, context, startingCallback, finishedCallback);
            AddRequest(request);
        }

        /// <summary>
        /// The sorting, macro and system-define options are only passed through to the request.
        /// </summary>
        public void GetCompletions(CyDocumentManager mgr,
                                        CyFileLocation location,
                                        bool sortAlphabetical,
                                        bool includeMacros,
                                        bool excludedSystemDefines,
                                        SynchronizationContext context,
                                        Action<CyRsltOrErr<CyCompletionResults>> callback)
        {
            if (m_lastCompletionsRequest != null)
            {
                CancelRequest(m_lastCompletionsRequest);
            }
            var request = new CyClangRequestGetCompletions(mgr, location, sortAlphabetical, includeMacros, excludedSystemDefines, m_fakeUnsavedFileForTesting, context, callback);
            AddRequest(request);
            m_lastCompletionsRequest = request;
        }

        public void GetSkippedRanges(CyDocumentManager mgr,
                                        string file,
                                        SynchronizationContext context,
                                        Action<CyRsltOrErr<IList<CyFileRange>>> callback)
        {
            if (m_lastGetSkippedRangesRequest != null)
            {
                CancelRequest(m_lastGetSkippedRangesRequest);
            }
            var request = new CyClangRequestGetSkippedRanges(mgr, file, m_fakeUnsavedFileForTesting, context, callback);
            AddRequest(request);
            m_lastGetSkippedRangesRequest = request;
        }

        public void GetSemanticHighlightRanges(CyDocumentManager mgr,
                                        string file,
                                        SynchronizationContext context,
                                        Action<CyRsltOrErr<IDictionary<CyFileRange, CySemanticHighlightType>>> callback)
        {
            if (m_lastGetSemanticHighlightRangesRequest != null)
            {
                CancelRequest(m_lastGetSemanticHighlightRangesRequest);
            }
            var request = new CyClangRequestGetSemanticHighlightRanges(mgr, file, m_fakeUnsavedFileForTesting, context, callback);
            AddRequest(request);
            m_lastGetSemanticHighlightRangesRequest = request;
        }

        public void GetDiagnostics(CyDocumentManager mgr,
                                    string file,
                                    SynchronizationContext context,
                                    Action<CyRsltOrErr<IList<CyDiagnostic>>> callback)
        {
            if (m_lastGetDiagnositcsRequest != null)
            {
                CancelRequest(m_lastGetDiagnositcsRequest);
            }
            var request = new CyClangRequestGetDiagnostics(mgr, file, m_fakeUnsavedFileForTesting, context, callback);
            AddRequest(request);
            m_lastGetDiagnositcsRequest = request;
        }

        public void GetIncludeTree(CyDocumentManager mgr,
                                    string file,
                                    SynchronizationContext context,
                                    Action<CyRsltOrErr<IDictionary<string, IList<CyFileLocation>>>> callback)
        {
            var request = new CyClangRequestGetIncludeTree(mgr, file, m_fakeUnsavedFileForTesting, context, callback);
            AddRequest(request);
        }

        public void GetCodeOutline(CyDocumentManager mgr,
                                    string file,
                                    SynchronizationContext context,
                                    Action<CyRsltOrErr<CyDocumentOutline>> callback)
        {
            if (m_lastGetCodeOutlineRequest != null)
            {
                CancelRequest(m_lastGetCodeOutlineRequest);
            }
            var request = new CyClangRequestGetCodeOutline(mgr, file, m_fakeUnsavedFileForTesting, context, callback);
            AddRequest(request);
            m_lastGetCodeOutlineRequest = request;
        }

        #endregion Message Requests

        #region Editor stuff

        /// <summary>
        /// Clears the resolver's snippet folders and adds exactly three, named cy, c and ble, each
        /// a subfolder of CyFileEditor.SNIPPET_LOC.
        /// </summary>
        public DotNetProjectResolver CreateProjectResolver(string filename, string cachePath)
        {
            // make a new DotNetProjectResolver
            DotNetProjectResolver resolver = new DotNetProjectResolver();

            // set it's cache path
            resolver.CachePath = cachePath;

            // add the code snippetfolders
            CodeSnippetFolder cyFolder = new CodeSnippetFolder("cy", Path.Combine(CyFileEditor.SNIPPET_LOC, "cy"));
            CodeSnippetFolder cFolder = new CodeSnippetFolder("c", Path.Combine(CyFileEditor.SNIPPET_LOC, "c"));
            CodeSnippetFolder bleFolder = new CodeSnippetFolder("ble", Path.Combine(CyFileEditor.SNIPPET_LOC, "ble"));
            resolver.CodeSnippetFolders.Clear();
            resolver.CodeSnippetFolders.Add(cyFolder);
            resolver.CodeSnippetFolders.Add(cFolder);
            resolver.CodeSnippetFolders.Add(bleFolder);

            return resolver;
        }

        public void UpdateProjectResolver(string fileName, DotNetProjectResolver resolver)
        {
        }

        /// <summary>
        /// Returns the same key that CyCache uses to pick a clang index, so files with equal keys
        /// share one index.
        /// </summary>
        public string GetIndexKeyFor(string filename)
        {
            var context = m_contextProvider.GetDesignContext(filename);
            return context.IndexKey;
        }

        #endregion //
        #region Test Support

        /// <summary>
        /// The path is normalized with CyPathUtil.RemoveRelatives before being stored, so it is
        /// compared in canonical form.
        /// </summary>
        internal void AddFakeUnsavedFileForTesting(string file, string content)
        {
            m_fakeUnsavedFileForTesting.Add(new CyCxUnsavedFile(content, CyPathUtil.RemoveRelatives(file)));
        }

        internal void ClearFakeUnsavedTestFiles()
        {
            m_fakeUnsavedFileForTesting.Clear();
        }

        // Used only for unit testing
        private readonly List<CyCxUnsavedFile> m_fakeUnsavedFileForTesting = new List<CyCxUnsavedFile>();

        #endregion //

        #region Internal CyCache class

        /// <summary>
        /// Per-worker cache holding one clang index per context index key, plus the snapshot of
        /// unsaved editor buffers given to clang. The worker replaces it whenever the design
        /// context changes.
        /// </summary>
        internal class CyCache : IDisposable
        {
            private Dictionary<string, CyCxIndex> m_indexes;
            private Dictionary<string, CyCxUnsavedFile> m_unsavedFileData;
            private CyCxUnsavedFile[] m_unsavedFiles;

            public CyCache()
            {
                m_indexes = new Dictionary<string, CyCxIndex>();
            }

            public bool IsEmpty
            {
                // True when no index has been created and no unsaved files are held.
                get { return ((m_indexes.Count == 0) && (m_unsavedFiles == null || m_unsavedFiles.Length == 0)); }
            }

            /// <summary>
            /// Must be called before GetFileContents, which looks up the stored dictionary. The
            /// values are copied into an array that later translation units receive. The method
            /// always returns false.
            /// </summary>
            public bool PrepareCacheForUse(Dictionary<string, CyCxUnsavedFile> unsavedFilesData)
            {
                m_unsavedFileData = unsavedFilesData;
                var newUnsavedFiles = new List<CyCxUnsavedFile>(m_unsavedFileData.Values);
                m_unsavedFiles = newUnsavedFiles.ToArray();
                return false;
            }

            /// <summary>
            /// Looks the canonical path up in the unsaved buffers first, then on disk. A read
            /// failure gives an empty string instead of an exception.
            /// </summary>
            public string GetFileContents(string fileName)
            {
                string canonicalFilename = CyPathUtil.RemoveRelatives(fileName);

                CyCxUnsavedFile unsavedFile;
                if (m_unsavedFileData.TryGetValue(canonicalFilename, out unsavedFile))
                {
                    return unsavedFile.Contents;
                }
                try
                {
                    return File.ReadAllText(canonicalFilename);
                }
                catch
                {
                    return string.Empty;
                }
            }

            /// <summary>
            /// The index is created once per IndexKey and reused, but a new translation unit is
            /// parsed on every call, using the current unsaved-file snapshot.
            /// </summary>
            public CyCxTranslationUnit GetTranslationUnit(IDralaLixContext context)
            {
                // Retrieve index setup with compiler options that are set based on the Context/CYDEV/MakeFile
                // Everytime something changes underneath (i.e. MAKEfile changes) these all need to get dumped
                // and started over agian.

                CyCxIndex index;
                if (!m_indexes.TryGetValue(context.IndexKey, out index))
                {
                    index = new CyCxIndex();
                    m_indexes[context.IndexKey] = index;
                }

                CyCxTranslationUnit translationUnit = CreateTranslationUnit(context, index, m_unsavedFiles);

                return translationUnit;
            }

            public CyCxUnsavedFile[] UnsavedFiles { get { return m_unsavedFiles; } }

            /// <summary>
            /// Builds the clang command line in this order: toolchain arguments, fixed flags, CPU
            /// arguments, system includes, user includes, undefines, then defines. For example, the
            /// user path "src" becomes "-Isrc" and the define pair X, 1 becomes "-DX=1".
            /// </summary>
            internal static CyCxTranslationUnit CreateTranslationUnit(IDralaLixContext context, CyCxIndex index, CyCxUnsavedFile[] unsavedFiles)
            {
                var options = new List<string>();
                options.AddRange(context.GetClangToolchainCmdLineArgs());
                options.Add("-W");
                options.Add("-ferror-limit=0");
                options.Add("-fno-ms-extensions");
                options.Add("-nostdinc");
                options.AddRange(context.GetClangCpuCmdLineArgs());
                foreach (var systemIncPath in context.GetSystemIncludePaths())
                {
                    // Each system path is added as its own argument after "-isystem", whereas user
                    // paths are joined to "-I".
                    options.Add("-isystem");
                    options.Add(systemIncPath);
                }
                foreach (var userIncPath in context.GetUserIncludePaths())
                {
                    options.Add("-I" + userIncPath);
                }
                foreach (var undef in context.GetCustomUndefines())
                {
                    options.Add("-U " + undef);
                }
                foreach (var def in context.GetCustomDefines())
                {
                    options.Add(string.Format(CultureInfo.InvariantCulture, "-D{0}={1}", def.Key, def.Value));
                }

                try
                {
                    // Any failure while parsing returns null instead of throwing, so callers must
                    // handle a null translation unit.
                    CyCxTranslationUnit translationUnit = index.CreateTranslationUnit(context.Filename, options.ToArray(), unsavedFiles);
                    return translationUnit;
                }
                catch (Exception)
                {
                    // if we failed to create the translation unit, return null.
                }
                return null;
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Disposes only the indexes; translation units created from them are not tracked by
            /// the cache.
            /// </summary>
            protected virtual void Dispose(bool wasUser)
            {
                if (wasUser)
                {
                    foreach (CyCxIndex index in m_indexes.Values)
                    {
                        index.Dispose();
                    }
                    m_indexes.Clear();
                }
            }

            ~CyCache()
            {
                Dispose(false);
            }
        }

        #endregion //
    }

    /// <summary>
    /// Margin indicator for one diagnostic. The message becomes the Tag and the glyph is picked by
    /// severity from a shared strip of 16x16 images. Error and Fatal use the error image; Ignored,
    /// like Note, keeps the note image.
    /// </summary>
    [DebuggerDisplay("{Tag}")]
    internal class CyDocumentErrorIndicator : CompilerErrorSpanIndicator
    {
        public CyDocumentErrorIndicator(CyDiagnostic.Severity severity, string msg)
        {
            Tag = msg;
            int imgIdx = IMAGE_IDX_NOTE;
            switch (severity)
            {
                case CyDiagnostic.Severity.Note:
                    imgIdx = IMAGE_IDX_NOTE;
                    break;
                case CyDiagnostic.Severity.Warning:
                    imgIdx = IMAGE_IDX_WARNING;
                    break;
                case CyDiagnostic.Severity.Error:
                case CyDiagnostic.Severity.Fatal:
                    imgIdx = IMAGE_IDX_ERROR;
                    break;
                case CyDiagnostic.Severity.Ignored:
                    break;
            }
            // Each indicator holds a reference to an image from the single static ImageList shared
            // by all indicators.
            m_image = s_images.Images[imgIdx];
        }

        public override bool HasGlyph { get { return true; } }

        public override void DrawGlyph(PaintEventArgs e, Rectangle bounds)
        {
            e.Graphics.DrawImage(m_image, bounds);
        }

        private readonly Image m_image;
        private const int IMAGE_IDX_ERROR = 0;
        private const int IMAGE_IDX_WARNING = 1;
        private const int IMAGE_IDX_NOTE = 2;

        private static readonly ImageList s_images;
        /// <summary>
        /// AddStrip cuts the resource image into 16-pixel-wide images, and the index constants
        /// above refer to their positions in that strip.
        /// </summary>
        static CyDocumentErrorIndicator()
        {
            s_images = new ImageList();
            s_images.ImageSize = new Size(16, 16);
            s_images.ColorDepth = ColorDepth.Depth32Bit;
            s_images.Images.AddStrip(NorleNo.Framework.NoticeWindow.resources.ErrWindowImages);
        }
    }

    /// <summary>
    /// Holds completion results in read-only wrappers over the given lists. A null list throws from
    /// the ReadOnlyCollection constructor, and later changes to the original list show through the
    /// wrapper.
    /// </summary>
    public class CyCompletionResults
    {
        public CyCompletionResults(IList<CyCodeCompletion> completions,
                                        CyCompletionContext kind,
                                        IList<string> parameterInfo)
        {
            Completions = new ReadOnlyCollection<CyCodeCompletion>(completions);
            Kind = kind;
            ParameterInfo = new ReadOnlyCollection<string>(parameterInfo);
        }

        public readonly ReadOnlyCollection<CyCodeCompletion> Completions;
        public readonly CyCompletionContext Kind;

        /// <summary>
        /// For each overloaded function displayed, pull out the parameter info
        /// </summary>
        public readonly ReadOnlyCollection<string> ParameterInfo;
    }

    /// <summary>
    /// Pairs the located symbol with the locations of its references. The list is stored as given,
    /// not wrapped or copied.
    /// </summary>
    public class CyReferecncesResult
    {
        public CyReferecncesResult(CyFileLocationResult searchInfo, IList<CyFileLocation> locationResult)
        {
            SearchInfo = searchInfo;
            Locations = locationResult;
        }

        public readonly CyFileLocationResult SearchInfo;
        public readonly IList<CyFileLocation> Locations;
    }

    /// <summary>
    /// A location together with a text describing it, both set once by the constructor.
    /// </summary>
    public class CyFileLocationResult
    {
        public CyFileLocationResult(CyFileLocation location, string text)
        {
            Location = location;
            Text = text;
        }

        public readonly CyFileLocation Location;
        public readonly string Text;
    }
}
