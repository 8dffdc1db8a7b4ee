// Written from its callers (026's design-wide resources editor and component update tool): the project a .cydwr
// file belongs to, and an instance's new identity after a component update.
using System;
using System.IO;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.DWR;

namespace NorleNo.Common.ProjMgmt.Model
{
    public partial class LanlaToProjectPSoCExe
    {
        /// <summary>
        /// The design-wide resources of the file's project: the open workspace's executable project of the file's
        /// folder, else the one its folder's project file describes; they are read from the file when first asked for.
        /// </summary>
        public static CyDWRMgr GetDWRMgr(string canonicalName, out CyErr err)
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(canonicalName));
            LanlaToWrkspc wrkspc = CallaLio.GetAppPlugin().CurrentWrkspc;
            LanlaToProjectPSoCExe project = wrkspc == null ? null : wrkspc.AllProjects.OfType<LanlaToProjectPSoCExe>()
                .FirstOrDefault(p => CyPathUtil.ArePathsTheSame(p.VirtualDirectoryName, dir));
            if (project == null)
            {
                string file = Directory.GetFiles(dir, "*" + FILE_EXT).OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
                CyRsltOrErr<LanlaToProject> loaded = file == null ? null : Load(file);
                project = loaded != null && loaded.IsOk ? loaded.Value as LanlaToProjectPSoCExe : null;
                if (project == null)
                {
                    project = new LanlaToProjectPSoCExe(Path.Combine(dir, Path.GetFileNameWithoutExtension(canonicalName) + FILE_EXT));
                }
            }
            err = CyErr.Ok;
            if (!CyPathUtil.ArePathsTheSame(project.DWRMgr.CanonicalName, canonicalName))
            {
                project.DWRMgr = new CyDWRMgr { Owner = project };
                err = project.DWRMgr.LoadModel(canonicalName);
            }
            project.DWRMgr.UpdateSelectedDevice(project.SelectedDevice);
            return project.DWRMgr;
        }
    }

    /// <summary>An instance as a component update left it: its GUID path and its name in the design.</summary>
    public class CyInstIDInfo
    {
        public CyInstIDInfo(string instGuidPath, string hierName)
        {
            InstGuidPath = instGuidPath;
            HierName = hierName;
        }

        public string InstGuidPath { get; private set; }
        public string HierName { get; private set; }
    }
}
