/*
 * Indexes the component instances of one CyCutDocument by component base name. Per base name, it
 * caches the document's sorted available versions and each version's state text. The constructor
 * does every document lookup once, and later queries read only these maps, so they reflect the
 * document as it was at construction. GetVersionItemsFor turns a base name's versions into
 * labelled combo items. IsNewerAvailable compares every instance against the first cached version
 * of its base name.
 */
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Model;

namespace NorleNo.Gde.ComponentUpdateTool
{
    public class CyCutDocInfo
    {
        public readonly CyCutDocument CutDoc;
        private readonly Dictionary<string, List<ICyCutInst>> m_instancesByBasename;
        private readonly Dictionary<string, List<CyCompName>> m_availableVersions;
        /// <summary>
        /// State text for every cached version across all base names, read by the instance
        /// GetVersionItemsFor.
        /// </summary>
        private readonly Dictionary<CyCompName, string> m_compState; 

        public CyCutDocInfo(CyCutDocument cutDoc)
        {
            CutDoc = cutDoc;
            m_instancesByBasename = new Dictionary<string, List<ICyCutInst>>();
            m_availableVersions = new Dictionary<string, List<CyCompName>>();
            m_compState = new Dictionary<CyCompName, string>();

            foreach (var inst in CutDoc.Insts)
            {
                var compName = new CyCompName(inst.ComponentName);

                /* record instance by basename */
                List<ICyCutInst> insts;
                if (!m_instancesByBasename.TryGetValue(compName.BaseName, out insts))
                {
                    insts = new List<ICyCutInst>();
                    m_instancesByBasename[compName.BaseName] = insts;
                }
                m_instancesByBasename[compName.BaseName].Add(inst);

                /* record available version by basename */
                if (!m_availableVersions.ContainsKey(compName.BaseName))
                {
                    // Versions are fetched only for the first instance seen with a base name. An
                    // empty result is not stored, so the lookup repeats for later instances with
                    // that base name, and GetVersionItemsFor then yields no items.
                    var availableVersions = cutDoc.GetSortedAvailableVersion(compName);
                    if (availableVersions.Count > 0)
                    {
                        m_availableVersions[compName.BaseName] = availableVersions;

                        foreach (var version in availableVersions)
                        {
                            m_compState[version] = cutDoc.GetStateText(version);
                        }
                    }
                }
            }
        }

        public IEnumerable<string> BaseNames
        {
            get { return m_instancesByBasename.Keys; }
        }

        public IEnumerable<ICyCutInst> GetInstsFor(string baseName)
        {
            List<ICyCutInst> instances;
            // An unknown base name yields an empty sequence rather than null.
            if (!m_instancesByBasename.TryGetValue(baseName, out instances))
            {
                instances = new List<ICyCutInst>();
            }

            return instances;
        }

        public List<CyComboItem<CyCompName>> GetVersionItemsFor(string basename)
        {
            List<CyCompName> comps;
            if (!m_availableVersions.TryGetValue(basename, out comps))
            {
                comps = new List<CyCompName>();
            }

            return GetVersionItemsFor(comps, m_compState);
        }

        /// <summary>
        /// Builds one item per version, in input order. The label is the version number, with state
        /// text appended in parentheses when the map holds non-empty text, e.g. "2.0" with state
        /// "Beta" gives "2.0 (Beta)".
        /// </summary>
        public static List<CyComboItem<CyCompName>> GetVersionItemsFor(List<CyCompName> versions, Dictionary<CyCompName, string> stateTextMap)
        {
            var items = new List<CyComboItem<CyCompName>>(versions.Count);
            foreach (var version in versions)
            {
                string stateText;
                if (!stateTextMap.TryGetValue(version, out stateText))
                {
                    stateText = string.Empty;
                }

                string text = version.Version.AsNumber;
                if (!string.IsNullOrEmpty(stateText))
                {
                    text = string.Format("{0} ({1})", text, stateText);
                }
                items.Add(new CyComboItem<CyCompName>(version, text));
            }
            return items;
        }

        public bool IsNewerAvailable()
        {
            foreach (var cutInst in CutInsts)
            {
                var compName = new CyCompName(cutInst.ComponentName);
                List<CyCompName> availableVersions;
                // Only element 0 of the sorted list is compared. An instance counts as behind when
                // that element compares greater than the instance's own name, and the first such
                // instance ends the search with true.
                if (m_availableVersions.TryGetValue(compName.BaseName, out availableVersions) &&
                    availableVersions.Count > 0 && availableVersions[0].CompareTo(compName) > 0)
                {
                    return true;
                }
            }
            return false;
        }

        private IEnumerable<ICyCutInst> CutInsts
        {
            get
            {
                foreach (var insts in m_instancesByBasename.Values)
                {
                    foreach (var inst in insts)
                    {
                        yield return inst;
                    }
                }
            }
        }
    }
}
