// Written from its callers (CyCutDocInfo, CyCutUi, CyComponentUpdateTool): a design document of a project as the
// component update tool lists it, and the projects' documents the tool starts from.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.ProjMgmt.Library.ComponentState;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Framework;
using NorleNo.Gde.Common;

namespace NorleNo.Gde.ComponentUpdateTool
{
    /// <summary>A design document's instances, and the versions of their components the project's library holds.</summary>
    public class CyCutDocument
    {
        private readonly ICyComponentManager m_mgr;

        public CyCutDocument(ICyComponentManager mgr, string canonicalName, IEnumerable<ICyCutInst> insts)
        {
            m_mgr = mgr;
            CanonicalName = canonicalName;
            Insts = insts.ToList();
        }

        public string CanonicalName { get; private set; }
        public IEnumerable<ICyCutInst> Insts { get; private set; }

        /// <summary>The versions of the component the library holds, and the instance's own, newest first.</summary>
        public List<CyCompName> GetSortedAvailableVersion(CyCompName compName)
        {
            var versions = m_mgr.Library.Components.Select(c => new CyCompName(c.Name))
                .Where(c => string.Equals(c.BaseName, compName.BaseName, StringComparison.OrdinalIgnoreCase)).ToList();
            if (!versions.Any(v => v.CompareTo(compName) == 0))
            {
                versions.Add(compName);
            }
            versions.Sort((a, b) => b.CompareTo(a));
            return versions;
        }

        /// <summary>The version's state for the project's device (Prototype, Obsolete, ...); empty for a production component.</summary>
        public string GetStateText(CyCompName version)
        {
            DralaZatateRule rule = null;
            if (m_mgr.ComponentStateMap != null)
            {
                m_mgr.ComponentStateMap.GetComponentState(version.Name, new DralaZatateSelector(m_mgr.GetSelector()), m_mgr.Library, out rule);
            }
            return rule == null || rule.Type == DralaZatateNameType.STATE_PRODUCTION ? string.Empty
                : rule.Type.ToString().Substring("STATE_".Length).ToLowerInvariant();
        }

        /// <summary>The component's datasheet beside its definition in the installation; empty when there is none.</summary>
        public string GetDatasheetFor(CyCompName version)
        {
            string path = Path.Combine(Path.Combine(CyApp.GetCurrentApp().InstallLocation, CyLibrary.ComponentsDir), version.Name + ".pdf");
            return File.Exists(path) ? path : string.Empty;
        }
    }

    /// <summary>The projects the component update tool starts from, each with its schematics' instances.</summary>
    public class CyCutInputData
    {
        private readonly Dictionary<ICyComponentManager, List<CyCutDocInfo>> m_docs = new Dictionary<ICyComponentManager, List<CyCutDocInfo>>();

        /// <summary>A project's schematics are its files and those open in the framework's editors; an open one is read as it is shown.</summary>
        public CyCutInputData(NorleNoFramework fwk, IEnumerable<ICyComponentManager> projects)
        {
            CompMgrs = projects.ToList();
            var open = fwk == null ? new List<CySchematic>() :
                fwk.DocumentManager.Documents.OfType<ValleRixDocument<CySchematic>>().Select(d => d.Model).ToList();
            foreach (ICyComponentManager mgr in CompMgrs)
            {
                var files = mgr.AllItems<LanlaToFile>(SearchOption.AllDirectories, false).Select(f => f.VirtualName)
                    .Where(f => string.Equals(Path.GetExtension(f), ".cysch", StringComparison.OrdinalIgnoreCase))
                    .Concat(open.Where(s => ReferenceEquals(s.Project, mgr)).Select(s => s.FileName))
                    .Distinct(StringComparer.OrdinalIgnoreCase);
                var docs = new List<CyCutDocInfo>();
                foreach (string file in files)
                {
                    CySchematic model = open.FirstOrDefault(s => CyPathUtil.ArePathsTheSame(s.FileName, file));
                    if (model == null)
                    {
                        CyRsltOrErr<CySchematic> loaded = GarreTecFactory.GetAppPlugin().SchematicFactory.AcquireSharedModel(file);
                        if (loaded.IsNotOk)
                        {
                            gde.SchematicCannotBeLoaded(CyApp.CurrentMsgMgr, file);
                            continue;
                        }
                        model = loaded.Value;
                    }
                    if (model.Insts.Any())
                    {
                        docs.Add(new CyCutDocInfo(new CyCutDocument(mgr, file, model.Insts.Cast<ICyCutInst>())));
                    }
                }
                m_docs[mgr] = docs;
            }
        }

        public IEnumerable<ICyComponentManager> CompMgrs { get; private set; }

        public IEnumerable<CyCutDocInfo> GetInstanceInfoFor(ICyComponentManager mgr)
        {
            List<CyCutDocInfo> docs;
            return m_docs.TryGetValue(mgr, out docs) ? docs : new List<CyCutDocInfo>();
        }

        /// <summary>Whether the library holds a newer version of any instance's component.</summary>
        public bool GetNewVersionsAvailable()
        {
            return m_docs.Values.SelectMany(d => d).Any(d => d.IsNewerAvailable());
        }
    }
}
