// Written from its callers (008's annotation links): takes the user to a location.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using NorleNo.Common.Base;

namespace NorleNo.Framework
{
    public class CyDocLocMgr
    {
        private readonly CyDocumentManager m_documents;

        public CyDocLocMgr(CyDocumentManager documents)
        {
            m_documents = documents;
        }

        /// <summary>
        /// Hands the locations to the documents of their files, a file's locations together: the open document of each file
        /// (opened in its editor first when openDocs; a file that is not open is passed over otherwise), shown when showDocs.
        /// A document that takes no locations (no ICyLocDocument) or cannot be opened is passed over.
        /// </summary>
        public void HandleDocLocs(IEnumerable<CyDocLoc> locs, bool openDocs, bool showDocs, Action<ICyLocDocument, IList<CyDocLoc>> handler)
        {
            var byFile = new Dictionary<string, List<CyDocLoc>>(StringComparer.OrdinalIgnoreCase);
            var files = new List<string>();
            foreach (CyDocLoc loc in locs)
            {
                if (loc == null || string.IsNullOrEmpty(loc.File))
                {
                    continue;
                }
                List<CyDocLoc> fileLocs;
                if (!byFile.TryGetValue(loc.File, out fileLocs))
                {
                    fileLocs = new List<CyDocLoc>();
                    byFile[loc.File] = fileLocs;
                    files.Add(loc.File);
                }
                fileLocs.Add(loc);
            }
            foreach (string file in files)
            {
                ICyDocument doc;
                CyErr err;
                if (!m_documents.TryGetDocument(file, out doc) && (!openDocs || !m_documents.OpenFile(file, out err) || !m_documents.TryGetDocument(file, out doc)))
                {
                    continue;
                }
                ICyLocDocument locDoc = doc as ICyLocDocument;
                if (locDoc == null)
                {
                    continue;
                }
                if (showDocs)
                {
                    locDoc.ShowDoc(true);
                }
                handler(locDoc, byFile[file]);
            }
        }

        /// <summary>Opens the file or web address the location names with the program the system uses for it.</summary>
        public void GoTo(CyDocLoc loc)
        {
            if (loc == null || string.IsNullOrEmpty(loc.File))
            {
                return;
            }
            Process.Start(new ProcessStartInfo(loc.File) { UseShellExecute = true });
        }

        /// <summary>Goes to the first of the locations (none: nothing).</summary>
        public void GoTo(System.Collections.Generic.IEnumerable<CyDocLoc> locs)
        {
            foreach (CyDocLoc loc in locs)
            {
                GoTo(loc);
                return;
            }
        }
    }

    /// <summary>The messages about web pages.</summary>
    public static class CyBrowserMessages
    {
        public static void CannotOpenWebpage(CyStsMsgMgr msgMgr, string url, string reason)
        {
            msgMgr.WriteLine("Cannot open the web page {0}: {1}", url, reason);
        }
    }
}
