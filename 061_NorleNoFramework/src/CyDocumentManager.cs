// Written from its callers (003's editor requests, 026's documents and factories): the IDE's open documents.
using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;

namespace NorleNo.Framework
{
    /// <summary>The documents open in the IDE.</summary>
    public class CyDocumentManager
    {
        private readonly Dictionary<string, string> m_unsaved = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The text of each open document that has edits not yet saved, by its file name.</summary>
        public IDictionary<string, string> UnsavedDocuments
        {
            get { return m_unsaved; }
        }

        private readonly Dictionary<string, ICyDocument> m_docs = new Dictionary<string, ICyDocument>(StringComparer.OrdinalIgnoreCase);

        public IEnumerable<ICyDocument> Documents
        {
            get { return new List<ICyDocument>(m_docs.Values); }
        }

        public void AddDocument(ICyDocument doc)
        {
            m_docs[doc.CanonicalName] = doc;
        }

        public void RemoveDocument(ICyDocument doc)
        {
            m_docs.Remove(doc.CanonicalName);
        }

        public bool TryGetDocument(string canonicalName, out ICyDocument doc)
        {
            return m_docs.TryGetValue(canonicalName, out doc);
        }

        public void SaveDoc(ICyDocument doc)
        {
            doc.Save();
            OnDocumentsSaved(doc.CanonicalName);
        }

        /// <summary>Documents were saved (their file names): e.g. a control file, which the pin models read.</summary>
        public event EventHandler<CyValueEventArgs<IEnumerable<string>>> DocumentsSaved;

        private void OnDocumentsSaved(params string[] files)
        {
            EventHandler<CyValueEventArgs<IEnumerable<string>>> handler = DocumentsSaved;
            if (handler != null)
            {
                handler(this, new CyValueEventArgs<IEnumerable<string>>(files));
            }
        }

        /// <summary>The document of the file, for reading it without showing it: the open one; an error when it is not open.</summary>
        public ICyPrivateDocProxy CreatePrivateDocument(string fileName, out CyErr err)
        {
            ICyDocument doc;
            if (TryGetDocument(fileName, out doc))
            {
                err = CyErr.Ok;
                return new CyPrivateDocProxy(doc);
            }
            err = new CyErr("No editor is registered for {0}.", fileName);
            return new CyPrivateDocProxy(null);
        }

        private sealed class CyPrivateDocProxy : ICyPrivateDocProxy
        {
            public CyPrivateDocProxy(ICyDocument doc)
            {
                Document = doc;
            }

            public ICyDocument Document { get; private set; }

            public void Dispose()
            {
                Document = null;
            }
        }

        private readonly List<ICyEditorFactory> m_factories = new List<ICyEditorFactory>();

        /// <summary>The editor factories the plug-ins registered, each for the file extensions it handles.</summary>
        public IEnumerable<ICyEditorFactory> EditorFactories
        {
            get { return m_factories; }
        }

        public void RegisterEditorFactory(ICyEditorFactory factory)
        {
            m_factories.Add(factory);
        }

        /// <summary>The factory registered for the file's extension; null when none is.</summary>
        public ICyEditorFactory GetEditorFactory(string fileName)
        {
            string ext = System.IO.Path.GetExtension(fileName);
            return m_factories.Find(f => f.Extensions.Any(e => string.Equals(e, ext, StringComparison.OrdinalIgnoreCase)));
        }

        /// <summary>Opens the file in the editor registered for its kind (an open document stays as it is).</summary>
        public bool OpenFile(string fileName, out CyErr err)
        {
            ICyDocument doc;
            if (TryGetDocument(fileName, out doc))
            {
                err = CyErr.Ok;
                return true;
            }
            ICyEditorFactory factory = GetEditorFactory(fileName);
            if (factory == null)
            {
                err = new CyErr("No editor is registered for {0}.", fileName);
                return false;
            }
            if (!factory.OpenFile(fileName, out doc, out err))
            {
                return false;
            }
            AddDocument(doc);
            doc.ShowDoc(true);
            return true;
        }

        /// <summary>A new document of the file's kind, made by the factory registered for it.</summary>
        public ICyDocument NewFile(string fileName, out CyErr err)
        {
            ICyEditorFactory factory = GetEditorFactory(fileName);
            if (factory == null)
            {
                err = new CyErr("No editor is registered for {0}.", fileName);
                return null;
            }
            ICyDocument doc = factory.NewFile(System.IO.Path.GetFileName(fileName), fileName, out err);
            if (doc != null)
            {
                AddDocument(doc);
                doc.ShowDoc(true);
            }
            return doc;
        }

        /// <summary>What the document's editor may change: nothing of a read-only file.</summary>
        public CyDocRestrictions GetRestrictions(ICyDocument doc, bool clearCache)
        {
            string file = doc.CanonicalName;
            return !string.IsNullOrEmpty(file) && System.IO.File.Exists(file) &&
                (System.IO.File.GetAttributes(file) & System.IO.FileAttributes.ReadOnly) != 0
                ? CyDocRestrictions.IsReadOnly : CyDocRestrictions.CY_RESTRICT_NONE;
        }

        /// <summary>Saves the document under the name it gives for a save as; a document that gives none is not saved.</summary>
        public void SaveAs(ICyDocument doc)
        {
            NorleNo.CyAutomation.CyAutoFwkSaveAsInfo info = doc.GetSaveAsInfo();
            if (info != null)
            {
                doc.SaveAs(info);
                OnDocumentsSaved(doc.CanonicalName);
            }
        }

        /// <summary>Closes the document: it leaves the open documents.</summary>
        public void CloseDocument(ICyDocument doc)
        {
            RemoveDocument(doc);
            doc.CloseDoc();
        }

        /// <summary>Opens the datasheet file (with the viewer's open arguments, such as a named destination).</summary>
        public CyErr OpenDataSheet(string path, string args)
        {
            return CyWinShell.OpenUrlInDefaultBrowser(string.IsNullOrEmpty(args) ? path : path + "#" + args);
        }

        /// <summary>Shows a component's datasheet: the override file when there is one, else the datasheet found, else the error.</summary>
        public void OpenDataSheet(CyRsltOrErr<string> dataSheet, string overridePath)
        {
            string path = !string.IsNullOrEmpty(overridePath) ? overridePath : dataSheet.IsOk ? dataSheet.Value : null;
            if (path == null)
            {
                bse.UnableToOpenUrl(CyApp.CurrentMsgMgr, string.Empty, dataSheet.Error.Message);
                return;
            }
            CyErr err = CyWinShell.OpenUrlInDefaultBrowser(path);
            if (err.IsNotOk)
            {
                bse.UnableToOpenUrl(CyApp.CurrentMsgMgr, path, err.Message);
            }
        }
    }

    /// <summary>A document opened for a program's own use; disposing it lets it go.</summary>
    public interface ICyPrivateDocProxy : IDisposable
    {
        ICyDocument Document { get; }
    }
}

namespace NorleNo.Framework.Properties
{
    /// <summary>The document manager's user settings: the start page at start-up, the length of the recent lists.</summary>
    [System.Configuration.SettingsProvider(typeof(CyLocalFileSettingsProvider))]
    public sealed class CyDocumentManagerSettings : CyApplicationSettingsBase
    {
        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("True")]
        public bool ShowStartPageAtStartup
        {
            get { return (bool)this["ShowStartPageAtStartup"]; }
            set { this["ShowStartPageAtStartup"] = value; }
        }

        /// <summary>Whether the start page opens its web page chosen by the views so far.</summary>
        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("True")]
        public bool ShowAutoPageAtStartup
        {
            get { return (bool)this["ShowAutoPageAtStartup"]; }
            set { this["ShowAutoPageAtStartup"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("10")]
        public int NumRecentFiles
        {
            get { return (int)this["NumRecentFiles"]; }
            set { this["NumRecentFiles"] = value; }
        }
    }
}
