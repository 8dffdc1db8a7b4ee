/*
 * Adapts a C# editor to the ICyEnhancedEditorSupport contract by building and refreshing Actipro
 * DotNetProjectResolver instances from the design context that the context provider returns for
 * each file. CreateProjectResolver sets the cache path, installs the common and C# snippet
 * folders, then fills in references. UpdateProjectResolver repeats only the reference step on an
 * existing resolver. The reference step clears old references, then adds mscorlib, the system
 * assemblies and the user references, and loads linked source files with the shared C_SHARP_LANG
 * instance. The wrapper disposes the provider and exposes the provider's ContextChanged event
 * directly, while navigation, completion, diagnostics and outline requests throw
 * NotSupportedException.
 */
using System;
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.Addons.DotNet.Dom;
using System.IO;
using NorleNo.Common.Base;
using NorleNo.Framework;
using NorleNo.Framework.FontColor;

namespace NorleNo.Common.Editors
{
    public class CyActiproCSharpWrapper : ICyEnhancedEditorSupport, IDisposable
    {
        #region Memebers


        /// <summary>
        /// One static instance shared by every wrapper; UpdateDotNetAssemblies passes it to
        /// LoadForFile for each linked file.
        /// </summary>
        public static CyCSharpSyntaxLanguage C_SHARP_LANG = new CyCSharpSyntaxLanguage();


        /// <summary>
        /// Supplies a design context per file name; the wrapper disposes it and forwards
        /// ContextChanged subscriptions to it.
        /// </summary>
        private readonly IDralaLixContextProvider m_contextProvider;

        #endregion

        #region Constructors

        /// <summary>
        /// The public constructor uses the Actipro .NET context provider, while the internal one
        /// lets another provider be passed in.
        /// </summary>
        public CyActiproCSharpWrapper() : this(new CyActiproDotNetContextProvider())
        {
        }

        internal CyActiproCSharpWrapper(IDralaLixContextProvider context)
        {
            m_contextProvider = context;
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Only an explicit Dispose call releases the provider; the finalizer passes false, so the
        /// managed provider is not touched during finalization.
        /// </summary>
        protected virtual void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                m_contextProvider.Dispose();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Dispose has already done the cleanup, so the finalizer no longer needs to run.
            GC.SuppressFinalize(this);
        }

        ~CyActiproCSharpWrapper()
        {
            Dispose(false);
        }

        #endregion

        #region Events

        /// <summary>
        /// Stores no handlers itself: add and remove go straight to the provider's event, so
        /// raising it and its arguments are up to the provider.
        /// </summary>
        public event EventHandler ContextChanged
        {
            add { m_contextProvider.ContextChanged += value; }
            remove { m_contextProvider.ContextChanged -= value; }
        }

        #endregion


        #region ICyEnhancedEditorSupport Members


        /// <summary>
        /// Explicit implementation, reachable only through the interface; the ordinal
        /// case-insensitive compare matches ".CS" but not "cs" without the dot.
        /// </summary>
        bool ICyEnhancedEditorSupport.IsSupportedFileExt(string ext)
        {
            return ".cs".Equals(ext, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Reports no enhanced features, in line with the interface methods below, each of which
        /// throws NotSupportedException.
        /// </summary>
        public CyEnhancedEditorFeature SupportedFeatures
        {
            get
            {
                return CyEnhancedEditorFeature.NONE;
            }
        }

        /// <summary>
        /// Builds a fresh resolver: the design context is fetched first and then used for the
        /// reference step, and cachePath is stored as given.
        /// </summary>
        public DotNetProjectResolver CreateProjectResolver(string filename, string cachePath)
        {
            var result = new DotNetProjectResolver();
            IDralaLixContext designContext = m_contextProvider.GetDesignContext(filename);
            result.CachePath = cachePath;
            SetupCodeSnippets(result);
            UpdateDotNetAssemblies(designContext, result);
            return result;
        }

        /// <summary>
        /// Leaves the resolver's snippets and cache path alone and rebuilds only its references
        /// from the file's design context.
        /// </summary>
        public void UpdateProjectResolver(string fileName, DotNetProjectResolver resolver)
        {
            UpdateDotNetAssemblies(fileName, resolver);
        }

        /// <summary>
        /// Asks the provider for the file's design context on every call and returns its IndexKey.
        /// </summary>
        public string GetIndexKeyFor(string filename)
        {
            IDralaLixContext designContext = m_contextProvider.GetDesignContext(filename);
            return designContext.IndexKey;
        }

        public void GetDeclaration(
            CyDocumentManager mgr,
            CyFileLocation1 location,
            System.Threading.SynchronizationContext context,
            Action<CyRsltOrErr<CyFileLocationResult>> callback)
        {
            throw new System.NotSupportedException();
        }

        public void GetDefinitionSignature(
            CyDocumentManager mgr, CyFileLocation1 location,
            System.Threading.SynchronizationContext context,
            Action<CyRsltOrErr<string>> callback)
        {
            throw new System.NotSupportedException();
        }

        public void GetDefinition(CyDocumentManager mgr, CyFileLocation1 location,
            System.Threading.SynchronizationContext context,
            Action<CyRsltOrErr<CyFileLocationResult>> callback)
        {
            throw new System.NotSupportedException();
        }

        public void GetReferences(CyDocumentManager mgr, CyFileLocation1 location,
                                        System.Threading.SynchronizationContext context,
                                        Action<CyRsltOrErr<CyFileLocationResult>> startingCallback,
                                        Action<CyRsltOrErr<CyReferecncesResult>> finishedCallback)
        {
            throw new System.NotSupportedException();
        }

        public void GetCompletions(
            CyDocumentManager mgr, CyFileLocation1 location, bool sortAlphabetical,
            bool includeMacros, bool excludedSystemDefines,
            System.Threading.SynchronizationContext context,
            Action<CyRsltOrErr<CyCompletionResults>> callback)
        {
            throw new System.NotSupportedException();
        }

        public void GetSkippedRanges(
            CyDocumentManager mgr, string file,
            System.Threading.SynchronizationContext context,
            Action<CyRsltOrErr<System.Collections.Generic.IList<CyFileRange>>> callback)
        {
            throw new System.NotSupportedException();
        }

        public void GetSemanticHighlightRanges(
            CyDocumentManager mgr, string file,
            System.Threading.SynchronizationContext context,
            Action<CyRsltOrErr<System.Collections.Generic.IDictionary<CyFileRange, CySemanticHighlightType>>> callback)
        {
            throw new System.NotSupportedException();
        }

        public void GetDiagnostics(
            CyDocumentManager mgr, string file,
            System.Threading.SynchronizationContext context,
            Action<CyRsltOrErr<System.Collections.Generic.IList<CyDiagnostic>>> callback)
        {
            throw new System.NotSupportedException();
        }

        public void GetIncludeTree(CyDocumentManager mgr, string file,
            System.Threading.SynchronizationContext context,
            Action<CyRsltOrErr<System.Collections.Generic.IDictionary<string, System.Collections.Generic.IList<CyFileLocation1>>>> callback)
        {
            throw new System.NotSupportedException();
        }

        public void GetCodeOutline(
            CyDocumentManager mgr, string file,
            System.Threading.SynchronizationContext context,
            Action<CyRsltOrErr<CyDocumentOutline>> callback)
        {
            throw new System.NotSupportedException();
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Clearing first means repeated calls leave exactly two folders, common and then C#, each
        /// under CyFileEditor.SNIPPET_LOC by its resource name.
        /// </summary>
        private void SetupCodeSnippets(DotNetProjectResolver prjResolver)
        {
            var cysnippetfolder = new CodeSnippetFolder(CyEditorResources.Common, Path.Combine(CyFileEditor.SNIPPET_LOC, CyEditorResources.Common));
            var cysnippetcsfolder = new CodeSnippetFolder(CyEditorResources.CSharp, Path.Combine(CyFileEditor.SNIPPET_LOC, CyEditorResources.CSharp));
            prjResolver.CodeSnippetFolders.Clear();
            prjResolver.CodeSnippetFolders.Add(cysnippetfolder);
            prjResolver.CodeSnippetFolders.Add(cysnippetcsfolder);
        }

        /// <summary>
        /// Overload for callers holding only a file name: resolves the design context, then defers
        /// to the context overload.
        /// </summary>
        private void UpdateDotNetAssemblies(string fileName, DotNetProjectResolver prjResolver)
        {
            IDralaLixContext designContext = m_contextProvider.GetDesignContext(fileName);
            UpdateDotNetAssemblies(designContext, prjResolver);
        }


        /// <summary>
        /// References are cleared first, so a refresh replaces them rather than piling them up.
        /// Then mscorlib is added, one assembly per system include path, one reference per user
        /// include path, and each linked file is loaded as C# source. Example: 2 system paths, 1
        /// user path and 3 linked files give mscorlib plus 3 references and 3 loaded sources.
        /// </summary>
        private void UpdateDotNetAssemblies(IDralaLixContext context, DotNetProjectResolver prjResolver)
        {
            CyFileEditorFactoryPlugin.ClearReferences(prjResolver);
            prjResolver.AddExternalReferenceForMSCorLib(); // mscorlib

            foreach (string folder in context.GetSystemIncludePaths())
            {
                prjResolver.AddExternalReferenceForSystemAssembly(folder);
            }

            foreach (string file in context.GetUserIncludePaths())
            {
                prjResolver.AddExternalReference(file);
            }

            foreach (string file in context.GetLinkedFiles())
            {
                prjResolver.SourceProjectContent.LoadForFile(C_SHARP_LANG, file);
            }
        }

        #endregion
    }
}
