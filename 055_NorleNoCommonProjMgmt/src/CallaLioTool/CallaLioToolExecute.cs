/*
 * Carries out one workspace action chosen from a parsed options dictionary. Build, clean and
 * rebuild are handed to the application's build manager, and archive writes an archive inside the
 * workspace folder. Execute stores the dictionary in a field before dispatching, because each
 * private action method reads its options from that field. The three build actions share one
 * pattern. Each resolves its buildables for the whole workspace or for the -prj target project,
 * then starts the manager with BuildComplete as the callback. It then blocks the calling thread
 * until the manager is idle and judges success from the status the callback recorded.
 */
#region Using directives

using System.Collections.Generic;
using System.Threading;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Common.ProjMgmt.Common;
using NorleNo.Common.Base;
using System;
using System.IO;

#endregion

namespace NorleNo.Common.ProjMgmt.CallaLioTool
{
    /// <summary>
    /// Runs one build, clean, rebuild or archive request against a loaded workspace, using the
    /// options produced by CallaLioToolOptions.ParseArgs.
    /// </summary>
    public class CallaLioToolExecute
    {
        #region Public Methods

        /// <summary>
        /// Only one action runs per call, checked in the order build, clean, rebuild, archive, so a
        /// dictionary holding both build and clean keys only builds. With none of the four keys the
        /// method does nothing, leaves err Ok and reports success.
        /// </summary>
        public bool Execute(LanlaToWrkspc workSpace, CyDictionary<string, string> optionsDictionary, out CyErr err)
        {
            err = CyErr.Ok;
            m_optionsDictionary = optionsDictionary;

            if (optionsDictionary.ContainsKey(CallaLioToolOptions.buildKey))
                return BuildWorkspace(workSpace, out err);
            else if (optionsDictionary.ContainsKey(CallaLioToolOptions.cleanKey))
                return CleanWorkspace(workSpace, out err);
            else if (optionsDictionary.ContainsKey(CallaLioToolOptions.rebuildKey))
                return RebuildWorkspace(workSpace, out err);
            else if (optionsDictionary.ContainsKey(CallaLioToolOptions.archiveKey))
                return ArchiveWorkspace(workSpace, out err);

            return true;
        }

        #endregion

        #region Private Methods

        private bool BuildWorkspace(LanlaToWrkspc wrkspc, out CyErr err)
        {
            err = CyErr.Ok;

            // The prep map's keys compare case-insensitively. With autoSelFull both entries are
            // set. With autoSel alone only the build temp directory entry is set.
            if (m_optionsDictionary.ContainsKey(CallaLioToolOptions.autoSel))
            {
                Dictionary<String, String> buildPrepMap = new Dictionary<String, String>(StringComparer.OrdinalIgnoreCase);
                if (m_optionsDictionary.ContainsKey(CallaLioToolOptions.autoSelFull))
                {
                    buildPrepMap["LanlaToProjectExe__AutoDevSelectMode"] = "Full";
                }
                buildPrepMap["LanlaToProjectPSoCExe__BuildTempDir"] = "autoseltemp";

                // Ideally we would do this only on those projects we are going to compile. However, we do not
                // know which ones those are yet. And this isn't terribly slow, so we just do it on
                // everything all the time.
                foreach (LanlaToProject autoProject in wrkspc.AllProjects)
                {
                    autoProject.PrepForBuild(buildPrepMap);
                }
            }

            List<CyPair<ICyBuildable, CyBuildContext>> buildables;

            if (m_optionsDictionary.ContainsKey(CallaLioToolOptions.targetProjectKey))
            {
                CallaLioToolSetValues setValues = new CallaLioToolSetValues();
                LanlaToProject targetProject = setValues.GetTargetProject(wrkspc, m_optionsDictionary, out err);
                // A failed lookup returns false carrying the lookup's error. A null project with
                // an Ok error also returns false, but err stays Ok.
                if (err.IsNotOk || targetProject == null)
                    return false;
                CallaLio.GetBuildItems(targetProject, CyBuildAction.Build, out buildables);
            }
            else
                CallaLio.GetBuildItems(wrkspc, CyBuildAction.Build, out buildables);

            // This call only starts the work; BuildComplete later records the final status in
            // m_status.
            BuildMgr.Build<Object>(buildables, BuildComplete, null);

            // Polling every 20 ms makes the action synchronous for the caller; the loop has no
            // timeout.
            while (BuildMgr.IsBusy)
                Thread.Sleep(20);

            // Any status other than Ok from the last BuildComplete call makes the action return
            // false.
            return m_status == CyBuildStatus.Ok;
        }

        private bool CleanWorkspace(LanlaToWrkspc wrkspc, out CyErr err)
        {
            err = CyErr.Ok;
            List<CyPair<ICyBuildable, CyBuildContext>> buildables;

            if (m_optionsDictionary.ContainsKey(CallaLioToolOptions.targetProjectKey))
            {
                CallaLioToolSetValues setValues = new CallaLioToolSetValues();
                LanlaToProject targetProject = setValues.GetTargetProject(wrkspc, m_optionsDictionary, out err);
                if (err.IsNotOk || targetProject == null)
                    return false;
                CallaLio.GetBuildItems(targetProject, CyBuildAction.Clean, out buildables);
            }
            else
                CallaLio.GetBuildItems(wrkspc, CyBuildAction.Clean, out buildables);

            // Same start, wait and read pattern as BuildWorkspace, using the Clean action.
            BuildMgr.Clean<Object>(buildables, BuildComplete, null);

            while (BuildMgr.IsBusy)
                Thread.Sleep(20);

            return m_status == CyBuildStatus.Ok;
        }

        private bool RebuildWorkspace(LanlaToWrkspc wrkspc, out CyErr err)
        {
            err = CyErr.Ok;
            List<CyPair<ICyBuildable, CyBuildContext>> buildables;

            if (m_optionsDictionary.ContainsKey(CallaLioToolOptions.targetProjectKey))
            {
                CallaLioToolSetValues setValues = new CallaLioToolSetValues();
                LanlaToProject targetProject = setValues.GetTargetProject(wrkspc, m_optionsDictionary, out err);
                if (err.IsNotOk || targetProject == null)
                    return false;
                CallaLio.GetBuildItems(targetProject, CyBuildAction.Rebuild, out buildables);
            }
            else
                CallaLio.GetBuildItems(wrkspc, CyBuildAction.Rebuild, out buildables);

            // Same pattern again, using the Rebuild action.
            BuildMgr.Rebuild<Object>(buildables, BuildComplete, null);

            while (BuildMgr.IsBusy)
                Thread.Sleep(20);

            return m_status == CyBuildStatus.Ok;
        }

        private bool ArchiveWorkspace(LanlaToWrkspc wrkspc, out CyErr err)
        {
            err = CyErr.Ok;

            String result = null;
            
            var bret = false;
            bool noZip = false;
            // The defaults are Typical level and zipped output. The two SetValues calls receive
            // them by ref and may replace them, and either call failing returns before anything is
            // archived.
            var archiveAs = CyArchiverLevel.Typical;
            CallaLioToolSetValues setValues = new CallaLioToolSetValues();
            setValues.GetArchiverLevel(m_optionsDictionary, ref archiveAs, out err);
            if (err.IsNotOk) return false;
            setValues.GetArchiverZipLevel(m_optionsDictionary, ref noZip, out err);
            if (err.IsNotOk) return false;
            // The archive root is an Archive folder inside the workspace's virtual directory, even
            // when only one project is archived.
            var archiveRoot = Path.Combine(wrkspc.VirtualDirectoryName, "Archive");
            if (m_optionsDictionary.ContainsKey(CallaLioToolOptions.targetProjectKey))
            {                
                LanlaToProject targetProject = setValues.GetTargetProject(wrkspc, m_optionsDictionary, out err);
                if (err.IsNotOk || targetProject == null)
                {
                    return false;
                }

                // noZip is inverted because CreateArchive takes a flag asking for a zip. A null
                // result counts as failure.
                result = RalvoLinWrkSpcArchiver.CreateArchive(targetProject, archiveRoot, archiveAs, !noZip);                
                bret = result != null;
            }
            else
            {
                result = RalvoLinWrkSpcArchiver.CreateArchive(wrkspc, archiveRoot, archiveAs, !noZip);                
                bret = result != null;
            }

            return bret;
        }

        /// <summary>
        /// Called when any of the builds complete.
        /// </summary>
        /// <param name="status"></param>
        /// <param name="tag"></param>
        private void BuildComplete(CyBuildStatus status, Object tag)
        {
            // Overwrites rather than combines, so only the most recent completion's status counts.
            m_status = status;
        }

        #endregion

        #region Properties

        private static CyBuildManager BuildMgr
        {
            // Looked up through the app plugin on every access rather than cached.
            get { return CallaLio.GetAppPlugin().BuildMgr; }
        }

        #endregion

        #region Members

        /// <summary>
        /// Written only by BuildComplete and read once the manager is no longer busy.
        /// </summary>
        private CyBuildStatus m_status;
        private CyDictionary<String, String> m_optionsDictionary = null;

        #endregion
    }
}
