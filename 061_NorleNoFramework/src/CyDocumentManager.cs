// Written from its callers (003's editor requests): the IDE's open documents.
using System;
using System.Collections.Generic;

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
    }
}
