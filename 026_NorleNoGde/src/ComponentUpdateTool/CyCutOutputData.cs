/*
 * Records, for each component manager and each document, the instances that have an update
 * pending, each paired with the component name it is to be updated to, and answers lookups over
 * that two-level map. AddInstUpdateInfo creates the inner dictionary and list on first use, and
 * ClearUpdateInfo drops everything. The lookup methods fall back to empty collections for an
 * unknown manager or document without storing them. Count walks only the managers given to the
 * constructor.
 */
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Model;

namespace NorleNo.Gde.ComponentUpdateTool
{
    class CyCutOutputData : ICyCutOutputData
    {
        /// <summary>
        /// A copy of the constructor argument, so later changes to the caller's sequence do not
        /// change which managers Count visits.
        /// </summary>
        List<ICyComponentManager> m_compMgrs;
        // for a specified manager, shows any instances that have updates pending in the document
        private Dictionary<ICyComponentManager, Dictionary<CyCutDocument, List<KeyValuePair<ICyCutInst, CyCompName>>>> m_instanceInfo;
        public CyCutOutputData(IEnumerable<ICyComponentManager> compMgrs)
        {
            m_compMgrs = new List<ICyComponentManager>(compMgrs);
            // Defaults to true until a caller sets it otherwise.
            ArchiveRequested = true;
            m_instanceInfo = new Dictionary<ICyComponentManager, Dictionary<CyCutDocument, List<KeyValuePair<ICyCutInst, CyCompName>>>>();
        }

        /// <summary>
        /// Appends without checking for duplicates, so adding the same instance twice for one
        /// manager and document yields two entries that Count also counts twice. Both mgr and
        /// cutDoc are used as dictionary keys, so a null for either throws ArgumentNullException.
        /// </summary>
        internal void AddInstUpdateInfo(ICyComponentManager mgr, CyCutDocument cutDoc, ICyCutInst inst, CyCompName update)
        {
            Dictionary<CyCutDocument, List<KeyValuePair<ICyCutInst, CyCompName>>> upgradeInfosPerDoc;
            if (!m_instanceInfo.TryGetValue(mgr, out upgradeInfosPerDoc))
            {
                upgradeInfosPerDoc = new Dictionary<CyCutDocument, List<KeyValuePair<ICyCutInst, CyCompName>>>();
                m_instanceInfo[mgr] = upgradeInfosPerDoc;
            }

            List<KeyValuePair<ICyCutInst, CyCompName>> upgradeInfos;
            if (!upgradeInfosPerDoc.TryGetValue(cutDoc, out upgradeInfos))
            {
                upgradeInfos = new List<KeyValuePair<ICyCutInst, CyCompName>>();
                upgradeInfosPerDoc[cutDoc] = upgradeInfos;
            }

            upgradeInfos.Add(new KeyValuePair<ICyCutInst, CyCompName>(inst, update));
        }

        /// <summary>
        /// Only the update map is emptied; the manager list stays, so CompMgrs is unchanged and
        /// Count drops to zero.
        /// </summary>
        internal void ClearUpdateInfo()
        {
            m_instanceInfo.Clear();
        }

        #region ICyCutOutputData Members

        public IEnumerable<ICyComponentManager> CompMgrs
        {
            get { return m_compMgrs; }
        }

        public IEnumerable<CyCutDocument> GetCutDocsFor(ICyComponentManager mgr)
        {
            Dictionary<CyCutDocument, List<KeyValuePair<ICyCutInst, CyCompName>>> upgradeInfosPerDoc;
            if (!m_instanceInfo.TryGetValue(mgr, out upgradeInfosPerDoc))
            {
                upgradeInfosPerDoc = new Dictionary<CyCutDocument, List<KeyValuePair<ICyCutInst, CyCompName>>>();
            }

            // This is the live key collection of the stored inner dictionary, so documents added
            // later for this manager appear in a result already handed out. An unknown manager
            // yields an empty collection.
            return upgradeInfosPerDoc.Keys;
        }

        public IEnumerable<KeyValuePair<ICyCutInst, CyCompName>> GetInstanceInfoFor(
            ICyComponentManager mgr, CyCutDocument cutDoc)
        {
            Dictionary<CyCutDocument, List<KeyValuePair<ICyCutInst, CyCompName>>> upgradeInfosPerDoc;
            if (!m_instanceInfo.TryGetValue(mgr, out upgradeInfosPerDoc))
            {
                upgradeInfosPerDoc = new Dictionary<CyCutDocument, List<KeyValuePair<ICyCutInst, CyCompName>>>();
            }

            List<KeyValuePair<ICyCutInst, CyCompName>> upgradeInfos;
            if (!upgradeInfosPerDoc.TryGetValue(cutDoc, out upgradeInfos))
            {
                upgradeInfos = new List<KeyValuePair<ICyCutInst, CyCompName>>();
            }

            // The stored list itself is returned, not a copy.
            return upgradeInfos;
        }

        /// <summary>
        /// Uses the same lookup as GetInstanceInfoFor and returns the list length, so an unknown
        /// manager or document gives 0.
        /// </summary>
        public int GetInstanceInfoCountFor(ICyComponentManager mgr, CyCutDocument cutDoc)
        {
            Dictionary<CyCutDocument, List<KeyValuePair<ICyCutInst, CyCompName>>> upgradeInfosPerDoc;
            if (!m_instanceInfo.TryGetValue(mgr, out upgradeInfosPerDoc))
            {
                upgradeInfosPerDoc = new Dictionary<CyCutDocument, List<KeyValuePair<ICyCutInst, CyCompName>>>();
            }

            List<KeyValuePair<ICyCutInst, CyCompName>> upgradeInfos;
            if (!upgradeInfosPerDoc.TryGetValue(cutDoc, out upgradeInfos))
            {
                upgradeInfos = new List<KeyValuePair<ICyCutInst, CyCompName>>();
            }
            return upgradeInfos.Count;
        }

        /// <summary>
        /// This is an iterator, so nothing is looked up until enumeration starts. Adding updates
        /// for this manager while the result is being enumerated makes the dictionary or list
        /// enumerator throw InvalidOperationException. Entries come out grouped by document, with
        /// each document's entries in the order they were added.
        /// </summary>
        public IEnumerable<KeyValuePair<ICyCutInst, CyCompName>> GetInstanceInfoFor(ICyComponentManager mgr)
        {
            Dictionary<CyCutDocument, List<KeyValuePair<ICyCutInst, CyCompName>>> upgradeInfosPerDoc;
            if (!m_instanceInfo.TryGetValue(mgr, out upgradeInfosPerDoc))
            {
                upgradeInfosPerDoc = new Dictionary<CyCutDocument, List<KeyValuePair<ICyCutInst, CyCompName>>>();
            }

            foreach (CyCutDocument doc in upgradeInfosPerDoc.Keys)
            {
                List<KeyValuePair<ICyCutInst, CyCompName>> names = upgradeInfosPerDoc[doc];
                foreach (KeyValuePair<ICyCutInst, CyCompName> entry in names)
                {
                    yield return entry;
                }
            }
        }

        /// <summary>
        /// Sums the entries over every manager in CompMgrs. For example, manager A with two entries
        /// in one document and one in another, plus manager B with none, gives 3. Updates recorded
        /// for a manager not in CompMgrs are not counted, and a manager listed twice is counted
        /// twice.
        /// </summary>
        public int Count
        {
            get
            {
                int count = 0;
                foreach (ICyComponentManager mgr in CompMgrs)
                {
                    foreach (KeyValuePair<ICyCutInst, CyCompName> entry in GetInstanceInfoFor(mgr))
                    {
                        count++;
                    }
                }
                return count;
            }
        }

        public bool ArchiveRequested
        {
            get;
            set;
        }

        #endregion
    }
}
