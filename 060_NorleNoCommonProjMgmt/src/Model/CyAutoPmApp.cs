// Written from its caller (009's automation plug-in): the project manager as automation drives it
// (the kit browser, the open workspace, its build, save and close) and the design project's
// automation members. The LanlaToPrjFactory plug-in registers it with the IDE's automation application.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Common.ProjMgmt.Toolchains;
using NorleNo.Framework;

namespace NorleNo.CyAutomation
{
    /// <summary>
    /// Serves as the kit browser and example-project browser too, so KitBrowser and
    /// ExampleProjectBrowser both return this same object; m_buildStatus is the one piece of state
    /// kept between calls.
    /// </summary>
    public class CyAutoPmApp : ICyAutoPmApp, ICyAutoPmKitBrowser, ICyAutoPmExPrjBrowser
    {
        /// <summary>
        /// Starts at Success, so WaitForBuild reports Ok when no build has been started yet; only
        /// the callback passed in StartBuildWks changes it.
        /// </summary>
        private CyBuildStatus m_buildStatus = CyBuildStatus.Success;

        private static CallaLio PM
        {
            // Fetched again on every access rather than cached, so each call sees the plug-in's
            // current workspace.
            get { return CallaLio.GetAppPlugin(); }
        }

        public ICyAutoPmKitBrowser KitBrowser
        {
            get { return this; }
        }

        public ICyAutoPmExPrjBrowser ExampleProjectBrowser
        {
            get { return this; }
        }

        /// <summary>The example projects the project manager's Find Example Project lists for those names.</summary>
        public CyAutoErr FilterComponentBasedExamplePrjs(IEnumerable<string> nameVariations, out string[] result)
        {
            // ToArray evaluates the search once, so the result no longer depends on later changes
            // to the project manager's example list.
            result = PM.FindExampleProjects(nameVariations).ToArray();
            return CyAutoErr.Ok;
        }

        /// <summary>The kits the add-in manager finds.</summary>
        public IEnumerable<ICyAutoPmKit> Kits
        {
            // Reads the kits again on each get and copies them into a list of read-only wrappers
            // around each CyKitInfo.
            get { return CyAddinManager.ReadKits().Select(k => (ICyAutoPmKit)new CyAutoPmKit(k)).ToList(); }
        }

        public CyAutoErr CreateKitProject(string kitWorkspace, string toFolder)
        {
            if (!PM.IsKitWorkspaceValid(kitWorkspace))
            {
                return new CyAutoErr("The kit workspace '{0}' does not exist.", kitWorkspace);
            }
            // Clearing the workspace first makes the null check below meaningful: without it, a
            // workspace that was already open would make a failed clone look like success.
            PM.CurrentWrkspc = null;
            PM.CloneAndOpenKitWorkspace(kitWorkspace, toFolder);
            return PM.CurrentWrkspc == null ? new CyAutoErr("The copy of '{0}' in '{1}' could not be opened.", kitWorkspace, toFolder) : CyAutoErr.Ok;
        }

        public ICyAutoPmWks CurrentWks
        {
            // Builds a new wrapper on every get; callers get null when no workspace is open.
            get { return PM.CurrentWrkspc == null ? null : new CyAutoPmWks(PM.CurrentWrkspc); }
        }

        /// <summary>Builds the open workspace's projects (the build runs to its end here).</summary>
        public CyAutoErr StartBuildWks()
        {
            if (PM.CurrentWrkspc == null)
            {
                return new CyAutoErr("No workspace is open.");
            }
            List<CyPair<ICyBuildable, IEnumerable<CyBuildContext>>> items;
            // Collects the workspace's buildables with their build contexts for the Build action,
            // then hands them to the build manager.
            CallaLio.GetBuildItems(PM.CurrentWrkspc, CyBuildAction.Build, out items);
            // The callback records the status of each completed build in m_buildStatus, which
            // WaitForBuild reads; a later callback overwrites an earlier one.
            PM.BuildMgr.Build(items, (status, tag) => m_buildStatus = status, 0);
            return CyAutoErr.Ok;
        }

        public CyAutoErr WaitForBuild()
        {
            // Reports only the last recorded status; the workspace name in the message is null
            // when no workspace is open.
            return m_buildStatus == CyBuildStatus.Success ? CyAutoErr.Ok
                : new CyAutoErr("The build of workspace '{0}' failed.", PM.CurrentWrkspc == null ? null : PM.CurrentWrkspc.DisplayName);
        }

        /// <summary>A project datasheet is made from the built design's report, which a build here does not give.</summary>
        public CyAutoErr StartGenerateProjectDatasheet(ICyAutoPmDsnPrj prj)
        {
            return new CyAutoErr("No datasheet can be made for '{0}': its design has no build report.", prj.Name);
        }

        public CyAutoErr WaitForProjectDatasheetGeneration()
        {
            // Returns Ok because StartGenerateProjectDatasheet never starts any work, so there is
            // nothing to wait for.
            return CyAutoErr.Ok;
        }

        public CyAutoErr CloseWks()
        {
            // Closes by dropping the current workspace; nothing is saved here, so call SaveAll
            // first to keep changes.
            PM.CurrentWrkspc = null;
            return CyAutoErr.Ok;
        }

        public CyAutoErr SaveAll()
        {
            // With no workspace open there is nothing to save, so the result is Ok; otherwise the
            // workspace's own save result is converted to an automation error.
            return PM.CurrentWrkspc == null ? CyAutoErr.Ok : CyAutoHost.CreateAutoErr(PM.CurrentWrkspc.Save());
        }

        private class CyAutoPmKit : ICyAutoPmKit
        {
            private readonly CyKitInfo m_kit;

            public CyAutoPmKit(CyKitInfo kit)
            {
                m_kit = kit;
            }

            public string Name { get { return m_kit.DisplayName; } }
            public bool Valid { get { return m_kit.Valid; } }
            public bool ShowOnStartPage { get { return m_kit.DisplayOnStartPage; } }
            public IEnumerable<string> Workspaces { get { return m_kit.Workspaces; } }
        }
    }

    public class CyAutoPmWks : ICyAutoPmWks
    {
        private readonly LanlaToWrkspc m_wrkspc;

        public CyAutoPmWks(LanlaToWrkspc wrkspc)
        {
            m_wrkspc = wrkspc;
        }

        public string Name { get { return m_wrkspc.DisplayName; } }
        public string CanonicalName { get { return m_wrkspc.CanonicalName; } }
        public int ProjectCount { get { return m_wrkspc.AllProjects.Count; } }

        public IEnumerable<ICyAutoPmPrj> Projects
        {
            // Takes a list snapshot of each project's automation proxy, so later changes to the
            // workspace do not alter an enumeration already returned.
            get { return m_wrkspc.AllProjects.Select(p => (ICyAutoPmPrj)p.CreateAutomationPrjMgmtItemProxy()).ToList(); }
        }
    }

    public partial class CyAutoPmDsnPrj : ICyAutoPmDsnPrj
    {
        public string Name { get { return m_project.DisplayName; } }
        public string CanonicalName { get { return m_project.CanonicalName; } }
        /// <summary>
        /// Only a LanlaToProjectPSoCExe project counts as a design project, and AsPmDsnPrj returns
        /// null for any other kind.
        /// </summary>
        public bool IsPmDsnPrj { get { return m_project is LanlaToProjectPSoCExe; } }
        public ICyAutoPmDsnPrj AsPmDsnPrj { get { return IsPmDsnPrj ? this : null; } }
        public ICyAutoPmWks Workspace { get { return m_project.Workspace == null ? null : new CyAutoPmWks(m_project.Workspace); } }

        public string PartNumber
        {
            get
            {
                var exe = m_project as LanlaToProjectPSoCExe;
                // Null both for projects that are not design projects and for design projects with
                // no device selected.
                return exe == null || exe.SelectedDevice == null ? null : exe.SelectedDevice.PartNumber;
            }
        }

        public string CurrentToolchainName
        {
            get { return m_project.GetCurrentToolchain() == null ? null : m_project.GetCurrentToolchain().Name; }
        }

        /// <summary>The toolchain's output folder of the workspace's configuration.</summary>
        public IEnumerable<string> OutputDirectories
        {
            get
            {
                var toolchain = m_project.GetCurrentToolchain() as CyToolChain;
                // Falls back to the Debug configuration when the project belongs to no workspace;
                // for example, a project folder P with output folder O gives P\O\Debug.
                string config = m_project.Workspace == null ? "Debug" : m_project.Workspace.CurrentConfig;
                // Gives an empty sequence when the current toolchain is not a CyToolChain, because
                // only that type supplies OutputFolder.
                return toolchain == null ? new string[0] : new[] { Path.Combine(m_project.VirtualDirectoryName, toolchain.OutputFolder, config) };
            }
        }

        public CyAutoErr SetToolchain(string toolchainId)
        {
            // new Guid throws FormatException for a string that is not a GUID, so a malformed id
            // fails before the toolchain manager is asked.
            return m_project.TrySetToolchainId(new Guid(toolchainId)) ? CyAutoErr.Ok
                : new CyAutoErr("The toolchain {0} is not known to the toolchain manager.", toolchainId);
        }

        public CyAutoErr ExportPrj(CyAutoPmIdeExportInfo info)
        {
            return ExportPrj(info, true);
        }

        public CyAutoErr GetProjectDatasheet(out CyAutoPmProjectDatasheetDoc datasheet)
        {
            datasheet = null;
            // Always fails and sets the output to null, in line with
            // StartGenerateProjectDatasheet, which never produces a datasheet.
            return new CyAutoErr("Project '{0}' has no datasheet.", m_project.DisplayName);
        }
    }
}
