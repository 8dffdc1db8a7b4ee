// Written from its callers (003's editor requests, 026's documents and factories): the IDE's open documents.
using System;
using System.Collections.Generic;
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

        /// <summary>Opens the file in the editor registered for its kind; this host registers none, so it says so.</summary>
        public bool OpenFile(string fileName, out CyErr err)
        {
            ICyDocument doc;
            if (TryGetDocument(fileName, out doc))
            {
                err = CyErr.Ok;
                return true;
            }
            err = new CyErr("No editor is registered for {0}.", fileName);
            return false;
        }
    }

    /// <summary>A document opened for a program's own use; disposing it lets it go.</summary>
    public interface ICyPrivateDocProxy : IDisposable
    {
        ICyDocument Document { get; }
    }
}
