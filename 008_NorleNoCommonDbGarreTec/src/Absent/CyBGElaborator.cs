// Written from its callers (022's SellaNia, 033's CyProgram, 055's callalio, 026): the background
// elaborator's plug-in, kept by the application under its GUID. Here it elaborates when asked (no
// background thread): a project's results are those of its last full elaboration.
using System;
using System.Collections.Generic;
using NorleNo.Common.ProjMgmt.Model;
using System.Reflection;
using NorleNo.Common.Base;
using NorleNo.Framework;

namespace NorleNo.Common.Db.GarreTec
{
    public partial class CyBGElaborator : ICyPlugin
    {
        private static readonly Guid m_guid = new Guid("{C4F82B17-6A3E-49D5-B1C8-9E2D7A4F0B53}");

        public CyPluginInfo PluginInfo
        {
            get
            {
                return new CyPluginInfo(typeof(CyBGElaborator), m_guid, CyPluginInfo.GetAssemblyVersion(Assembly.GetAssembly(GetType())),
                    "Background Elaborator", "Galdenia", "Elaborates designs in the background");
            }
        }

        public void Init(NorleNoFramework framework) { }
        public void PostPluginsLoadedInit() { }
        public CyClosingResult Closing() { return CyClosingResult.Ok; }
        public void Closed() { }

        /// <summary>The schematics open in editors, which the elaboration reads instead of their files.</summary>
        public CyElabSchMgr ElabSchMgr { get; } = new CyElabSchMgr();

        private readonly List<ICyBGElabClient> m_clients = new List<ICyBGElabClient>();
        private readonly Dictionary<LanlaToProjectPSoCExe, CyElabInfo> m_results = new Dictionary<LanlaToProjectPSoCExe, CyElabInfo>();

        /// <summary>The client is run with each project's results from now on; true when it waits for results being made.</summary>
        public bool AddClient(ICyBGElabClient client)
        {
            m_clients.Add(client);
            return false;
        }

        public void RemoveClient(ICyBGElabClient client)
        {
            m_clients.Remove(client);
        }

        /// <summary>The results of the project's last elaboration; null when it has none.</summary>
        public CyElabInfo GetElabResultsForProject(LanlaToProjectPSoCExe prj)
        {
            CyElabInfo info;
            return m_results.TryGetValue(prj, out info) ? info : null;
        }

        /// <summary>The project's design changed: its results are made again and handed to the clients (none when it fails).</summary>
        public void SomethingChanged(LanlaToProjectPSoCExe prj)
        {
            m_results.Remove(prj);
            CyErr err = CyErr.Ok;
            if (DoFullElaboration(prj, false, ref err) != null)
            {
                foreach (ICyBGElabClient client in m_clients.ToArray())
                {
                    client.Run(GetElabResultsForProject(prj));
                }
            }
        }

        /// <summary>Elaborates the project's top schematic (the copy open in an editor, else its file) for its device.</summary>
        public CyFullDesign DoFullElaboration(LanlaToProjectPSoCExe prj, bool doChecks, ref CyErr err)
        {
            string top = prj.GetBestFitFileForTopComponent(CyComponentRepTypeEnum.SCHEMATIC);
            if (top == null)
            {
                err = new CyErr("The project {0} has no top schematic.", prj.DisplayName);
                return null;
            }
            CySchematic root = ElabSchMgr.GetSchematic(prj, top, null, new List<string>(), out err);
            if (err.IsNotOk)
            {
                return null;
            }
            if (root.Project == null)
            {
                root.Project = prj;
            }
            var design = new CyFullDesign();
            IEnumerable<CyStsMsgNoticeSet> sets;
            err = design.Elaborate(prj.SelectedDevice, root, out sets, null, ElabSchMgr, doChecks);
            m_results[prj] = new CyElabInfo(prj, design, top, err, false);
            return err.IsOk ? design : null;
        }

        /// <summary>The plug-in kept in the current application; null when not loaded.</summary>
        public static CyBGElaborator GetAppPlugin()
        {
            object plugin;
            CyApp app = CyApp.GetCurrentApp();
            return app != null && app.DataRepository.TryGetValue(m_guid.ToString(), out plugin) ? plugin as CyBGElaborator : null;
        }
    }

    /// <summary>The schematics open in editors, by file name.</summary>
    public partial class CyElabSchMgr
    {
        private readonly System.Collections.Generic.Dictionary<string, CySchematic> m_schematics =
            new System.Collections.Generic.Dictionary<string, CySchematic>(StringComparer.OrdinalIgnoreCase);

        public void RegisterSchematic(string fileName, CySchematic schematic)
        {
            m_schematics[fileName] = schematic;
        }

        public void UnRegisterSchematic(string fileName, CySchematic schematic)
        {
            CySchematic registered;
            if (m_schematics.TryGetValue(fileName, out registered) && ReferenceEquals(registered, schematic))
            {
                m_schematics.Remove(fileName);
            }
        }
    }
}
