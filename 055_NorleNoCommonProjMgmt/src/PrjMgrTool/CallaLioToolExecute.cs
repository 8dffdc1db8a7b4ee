/*
 * Runs one workspace operation picked by option keys: build, clean, rebuild, API generation or
 * archive. Execute stores the options dictionary that every other method reads, so it must run
 * first. Build-type operations collect buildable items for the whole workspace or for the project
 * named by "targetProject" and hand them to the shared build manager with BuildComplete as the
 * callback. They then poll until the manager is idle and report whether the recorded status is
 * Success. Archiving skips the build manager: it reads level and compression overrides and creates
 * the archive directly.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Common;
using NorleNo.Common.ProjMgmt.Model;
using System.IO;

namespace NorleNo.Common.ProjMgmt.PrjMgrTool
{
    public class CallaLioToolExecute
    {
        /// <summary>
        /// The manager is fetched again from the application plugin on every access rather than
        /// cached here.
        /// </summary>
        private static CyBuildManager BuildMgr { get { return CallaLio.GetAppPlugin().BuildMgr; } }

        /// <summary>
        /// BuildComplete writes this from the build manager's callback, and each build-type method
        /// reads it once polling finds the manager idle.
        /// </summary>
        private CyBuildStatus m_status;
        /// <summary>
        /// Assigned by Execute and read by all the private operation methods.
        /// </summary>
        private CyDictionary<string, string> m_optionsDictionary;

        /// <summary>
        /// Keys are tested in a fixed order and only the first one present runs, so with both
        /// "clean" and "archive" set only the clean happens. Only key presence matters, never the
        /// values. If no action key is present, it returns true with err Ok, so an empty dictionary
        /// is a successful no-op.
        /// </summary>
        public bool Execute(LanlaToWrkspc workSpace, CyDictionary<string, string> optionsDictionary, 
                            out CyErr err)
        {
            err = CyErr.Ok;
            m_optionsDictionary = optionsDictionary;

            if (optionsDictionary.ContainsKey("build"))
            {
                return BuildWorkspace(workSpace, out err);
            }

            if (optionsDictionary.ContainsKey("clean"))
            {
                return CleanWorkspace(workSpace, out err);
            }

            if (optionsDictionary.ContainsKey("rebuild"))
            {
                return RebuildWorkspace(workSpace, out err);
            }

            if (optionsDictionary.ContainsKey("apigen"))
            {
                return GenerateApi(workSpace, out err);
            }

            if (optionsDictionary.ContainsKey("archive"))
            {
                return ArchiveWorkspace(workSpace, out err);
            }

            return true;
        }

        private bool BuildWorkspace(LanlaToWrkspc wrkspc, out  CyErr err)
        {
            err = CyErr.Ok;

            // Set Auto-Device-Select Values if requested
            if (m_optionsDictionary.ContainsKey("autoSel"))
            {
                // The lookup is case-insensitive, and the same dictionary is passed to every
                // project. "autoSelFull" only counts when "autoSel" is also present.
                Dictionary<string, string> d = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                if (m_optionsDictionary.ContainsKey("autoSelFull"))
                {
                    d["LanlaToProjectExe__AutoDevSelectMode"] = "Full";
                }

                d["LanlaToProjectPSoCExe__BuildTempDir"] = "autoseltemp";

                foreach (LanlaToProject prj in wrkspc.AllProjects)
                {
                    prj.PrepForBuild(d);
                }
            }

            // Each pair ties one buildable item to the build contexts it should be processed in.
            List<CyPair<ICyBuildable, IEnumerable<CyBuildContext>>> buildableItems;
            if (m_optionsDictionary.ContainsKey("targetProject"))
            {
                var prj = CallaLioToolSetValues.GetTargetProject(wrkspc, m_optionsDictionary, out err);
                // If the lookup fails or finds no project, it returns false before any build
                // starts. err keeps whatever GetTargetProject set, which may still be Ok when the
                // project is null.
                if (err.IsNotOk || prj == null)
                {
                    return false;
                }

                CallaLio.GetBuildItems(prj, CyBuildAction.Build, out buildableItems);
            }
            else
            {
                CallaLio.GetBuildItems(wrkspc, CyBuildAction.Build, out buildableItems);
            }

            // The build call returns before the work ends, and the outcome arrives through
            // BuildComplete.
            BuildMgr.Build<object>(buildableItems, BuildComplete, null);

            // Blocks the calling thread, checking every 20 ms, so m_status is read only after the
            // manager reports it is no longer busy.
            while (BuildMgr.IsBusy)
            {
                Thread.Sleep(20);
            }
            // Any status other than Success returns false while err stays Ok.
            return m_status == CyBuildStatus.Success;
        }

        /// <summary>
        /// Same flow as BuildWorkspace with the Clean action, but without the auto-select project
        /// preparation.
        /// </summary>
        private bool CleanWorkspace(LanlaToWrkspc wrkspc, out  CyErr err)
        {
            err = CyErr.Ok;

            List<CyPair<ICyBuildable, IEnumerable<CyBuildContext>>> buildableItems;
            if (m_optionsDictionary.ContainsKey("targetProject"))
            {
                var prj = CallaLioToolSetValues.GetTargetProject(wrkspc, m_optionsDictionary, out err);
                if (err.IsNotOk || prj == null)
                {
                    return false;
                }

                CallaLio.GetBuildItems(prj, CyBuildAction.Clean, out buildableItems);
            }
            else
            {
                CallaLio.GetBuildItems(wrkspc, CyBuildAction.Clean, out buildableItems);
            }

            BuildMgr.Clean<object>(buildableItems, BuildComplete, null);

            while (BuildMgr.IsBusy)
            {
                Thread.Sleep(20);
            }
            return m_status == CyBuildStatus.Success;
        }

        /// <summary>
        /// Same flow as CleanWorkspace, using the Rebuild action and the manager's Rebuild call.
        /// </summary>
        private bool RebuildWorkspace(LanlaToWrkspc wrkspc, out  CyErr err)
        {
            err = CyErr.Ok;

            List<CyPair<ICyBuildable, IEnumerable<CyBuildContext>>> buildableItems;
            if (m_optionsDictionary.ContainsKey("targetProject"))
            {
                var prj = CallaLioToolSetValues.GetTargetProject(wrkspc, m_optionsDictionary, out err);
                if (err.IsNotOk || prj == null)
                {
                    return false;
                }

                CallaLio.GetBuildItems(prj, CyBuildAction.Rebuild, out buildableItems);
            }
            else
            {
                CallaLio.GetBuildItems(wrkspc, CyBuildAction.Rebuild, out buildableItems);
            }

            BuildMgr.Rebuild<object>(buildableItems, BuildComplete, null);

            while (BuildMgr.IsBusy)
            {
                Thread.Sleep(20);
            }
            return m_status == CyBuildStatus.Success;
        }

        /// <summary>
        /// Same flow as CleanWorkspace, using the GenerateApi action and the manager's GenerateAPI
        /// call.
        /// </summary>
        private bool GenerateApi(LanlaToWrkspc wrkspc, out  CyErr err)
        {
            err = CyErr.Ok;

            List<CyPair<ICyBuildable, IEnumerable<CyBuildContext>>> buildableItems;
            if (m_optionsDictionary.ContainsKey("targetProject"))
            {
                var prj = CallaLioToolSetValues.GetTargetProject(wrkspc, m_optionsDictionary, out err);
                if (err.IsNotOk || prj == null)
                {
                    return false;
                }

                CallaLio.GetBuildItems(prj, CyBuildAction.GenerateApi, out buildableItems);
            }
            else
            {
                CallaLio.GetBuildItems(wrkspc, CyBuildAction.GenerateApi, out buildableItems);
            }

            BuildMgr.GenerateAPI<object>(buildableItems, BuildComplete, null);

            while (BuildMgr.IsBusy)
            {
                Thread.Sleep(20);
            }
            return m_status == CyBuildStatus.Success;
        }

        private bool ArchiveWorkspace(LanlaToWrkspc wrkspc, out  CyErr err)
        {
            err = CyErr.Ok;

            // Process some overriding the Default archive settings if requested
            CyArchiverLevel archiverLevel = CyArchiverLevel.Code;
            // Code is the default level, and GetArchiverLevel may replace it through the ref
            // argument; on error, nothing is archived.
            CallaLioToolSetValues.GetArchiverLevel(m_optionsDictionary, ref archiverLevel, out err);
            if (err.IsNotOk)
            {
                return false;
            }

            bool uncompressed = false;
            // The default is false, and the value is passed inverted as the compress flag, so
            // without an override the archive is compressed.
            CallaLioToolSetValues.GetArchiverZipLevel(m_optionsDictionary, ref uncompressed, out err);
            if (err.IsNotOk)
            {
                return false;
            }

            // Scratch output goes to an "Archive" folder under the workspace's virtual directory
            // name.
            String workingDir = Path.Combine(wrkspc.VirtualDirectoryName, "Archive");

            String archiveFile = null;
            bool success = false;
            if (m_optionsDictionary.ContainsKey("targetProject"))
            {
                var prj = CallaLioToolSetValues.GetTargetProject(wrkspc, m_optionsDictionary, out err);
                if (err.IsNotOk || prj == null)
                {
                    return false;
                }

                archiveFile = RalvoLinWrkSpcArchiver.CreateArchive(prj, workingDir, archiverLevel, !uncompressed);
                // CreateArchive returning null counts as failure, and err stays Ok in that case.
                success = archiveFile != null;
            }
            else
            {
                archiveFile = RalvoLinWrkSpcArchiver.CreateArchive(wrkspc, workingDir, archiverLevel, !uncompressed);
                success = archiveFile != null;
            }
            return success;
        }

        /// <summary>
        /// Every build manager call here passes null as the tag, so only the status is kept.
        /// </summary>
        private void BuildComplete(CyBuildStatus status, object tag)
        {
            m_status = status;
        }
    }
}
