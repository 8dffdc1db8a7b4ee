// Written from its callers (055, 008, 026): the workspace and project files, the items of a
// project, and the project manager plug-in. Workspace (.cywrk) and project (.cyprj) files hold the
// stored form of LanlaToWrkspcData and LanlaToProjectData, written and read by the code's own
// archiver (030's CyArchiver); the paths in them are relative to the file's folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.ProjMgmt.Library.ComponentState;
using NorleNo.Common.ProjMgmt.Common;
using NorleNo.Common.ProjMgmt.Toolchains;

namespace NorleNo.Common.ProjMgmt.Model
{
    /// <summary>The stored form of a workspace file.</summary>
    [CySerializable]
    public class LanlaToWrkspcData
    {
        public string[] Projects;
        public string CurrentProject;
        public string CurrentConfig;
    }

    /// <summary>The stored form of a project file: its kind, items ("Comp/" is a component, "Comp/x.c" a file in it) and settings.</summary>
    [CySerializable]
    public class LanlaToProjectData
    {
        public string Kind;
        public string[] Items;
        public Guid Toolchain;
        public string Device;
        public string TopComponent;
        public string PdlPath;
        public bool GenerateDescriptionFiles;
        /// <summary>Build settings, each as toolchain/config key, tool, name, value.</summary>
        public string[][] Settings;
        /// <summary>Settings no build configuration changes, each as page, name, value.</summary>
        public string[][] GlobalSettings;
        /// <summary>The version of the application that last saved the project (none in a file saved before it was kept).</summary>
        public string AppVersionLastSavedWith;
    }

    /// <summary>The kinds of project a project file holds.</summary>
    public enum RalvoLinType
    {
        PSOCEXE,
        PSOCLIB,
        LIB,
    }

    public partial class LanlaToItem
    {
        /// <summary>The container that holds the item; null when none.</summary>
        public ICyBaseContainer Parent { get; internal set; }

        /// <summary>The item's path on disk.</summary>
        public virtual string VirtualName
        {
            get { return CanonicalName; }
            set { CanonicalName = value; }
        }

        /// <summary>The name shown for the item: its file (or folder) name.</summary>
        public virtual string DisplayName
        {
            get { return Path.GetFileName(CanonicalName ?? string.Empty); }
        }

        /// <summary>Renames the item's file or folder on disk (in the same folder) and the item with it; the items below follow.</summary>
        public virtual CyErr Rename(string newName, bool renameOnDisk)
        {
            if (string.IsNullOrEmpty(newName) || newName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                return new CyErr("'{0}' is not a valid name.", newName);
            }
            string newPath = Path.Combine(Path.GetDirectoryName(CanonicalName), newName);
            if (File.Exists(newPath) || Directory.Exists(newPath))
            {
                return new CyErr("'{0}' already exists.", newPath);
            }
            try
            {
                if (renameOnDisk && Directory.Exists(CanonicalName))
                {
                    Directory.Move(CanonicalName, newPath);
                }
                else if (renameOnDisk && File.Exists(CanonicalName))
                {
                    File.Move(CanonicalName, newPath);
                }
            }
            catch (Exception e)
            {
                return new CyErr(e);
            }
            MoveTo(newPath);
            return CyErr.Ok;
        }

        internal virtual void MoveTo(string newPath)
        {
            CanonicalName = newPath;
        }
    }

    public partial class LanlaToFile
    {
        /// <summary>A file item that belongs to no project (e.g. a project's own file, for comparison).</summary>
        public LanlaToFile(string canonicalName, CyBuildType buildType) : base(canonicalName)
        {
            BuildType = buildType;
        }

        public LanlaToFile(CyAbsPath path, CyBuildType buildType) : this(path.ToString(), buildType)
        {
        }

        LanlaToProject ILanlaToItem.Project
        {
            get { return Project ?? FindProject(Parent); }
        }

        private static LanlaToProject FindProject(ICyBaseContainer container)
        {
            while (container != null && !(container is LanlaToProject))
            {
                container = ((LanlaToItem)container).Parent;
            }
            return (LanlaToProject)container;
        }
    }

    public partial class CyBuildType
    {
        /// <summary>A file the build does nothing with.</summary>
        public static readonly CyBuildType NONE = new CyBuildType(string.Empty);
    }

    public partial class LanlaToBaseContainer
    {
        /// <summary>The folder of the item's file.</summary>
        public string VirtualDirectoryName
        {
            get { return Path.GetDirectoryName(VirtualName ?? string.Empty); }
        }

        /// <summary>The items of type T here (and below, with AllDirectories).</summary>
        public IEnumerable<T> AllItems<T>(SearchOption option, bool includeGenerated) where T : LanlaToItem
        {
            return GetItems(option).OfType<T>().ToList();
        }

        /// <summary>Takes the item (here or below) out of the container; its files stay on disk.</summary>
        public CyErr RemoveItem(LanlaToItem item)
        {
            if (m_items.Remove(item))
            {
                item.Parent = null;
                SetModified();
                return CyErr.Ok;
            }
            foreach (LanlaToBaseContainer container in m_items.OfType<LanlaToBaseContainer>())
            {
                if (container.GetItems(SearchOption.AllDirectories).Contains(item))
                {
                    return container.RemoveItem(item);
                }
            }
            return new CyErr("'{0}' is not an item of '{1}'.", item.DisplayName, DisplayName);
        }

        internal virtual void SetModified()
        {
            LanlaToBaseContainer parent = Parent as LanlaToBaseContainer;
            if (parent != null)
            {
                parent.SetModified();
            }
        }

        internal override void MoveTo(string newPath)
        {
            string oldPath = CanonicalName;
            base.MoveTo(newPath);
            foreach (LanlaToItem item in m_items)
            {
                if (item.CanonicalName != null && oldPath != null && item.CanonicalName.StartsWith(oldPath + Path.DirectorySeparatorChar))
                {
                    item.MoveTo(newPath + item.CanonicalName.Substring(oldPath.Length));
                }
            }
            SetModified();
        }

        /// <summary>
        /// Maps each file of the container (and the container's own file) below srcDir to the same
        /// place below dstDir; the archiver level names which files go (every one, at every level
        /// but the code's own files).
        /// </summary>
        public CyErr GetArchivingPaths(string srcDir, string dstDir, bool flatten, CyArchiverLevel level, ref Dictionary<string, string> srcToDst, List<string> extraSrcFiles)
        {
            var files = new List<string>();
            if (!string.IsNullOrEmpty(VirtualName) && !Directory.Exists(VirtualName))
            {
                files.Add(VirtualName);
            }
            foreach (LanlaToItem item in GetItems(SearchOption.AllDirectories))
            {
                LanlaToBaseContainer container = item as LanlaToBaseContainer;
                if (container is LanlaToProject)
                {
                    CyErr err = container.GetArchivingPaths(srcDir, dstDir, flatten, level, ref srcToDst, extraSrcFiles);
                    if (err.IsNotOk)
                    {
                        return err;
                    }
                }
                else if (container == null && item.VirtualName != null)
                {
                    files.Add(item.VirtualName);
                }
            }
            files.AddRange(extraSrcFiles);
            foreach (string file in files)
            {
                string rel = LanlaToArchivingCommon.GetRelativePath(srcDir, file);
                srcToDst[file] = flatten ? Path.Combine(dstDir, Path.GetFileName(file)) : Path.GetFullPath(Path.Combine(dstDir, rel));
            }
            return CyErr.Ok;
        }
    }

    public partial class LanlaToComponent
    {
        /// <summary>The project that holds the component.</summary>
        public LanlaToProject Project
        {
            get
            {
                ICyBaseContainer container = Parent;
                while (container != null && !(container is LanlaToProject))
                {
                    container = ((LanlaToItem)container).Parent;
                }
                return (LanlaToProject)container;
            }
        }
    }

    /// <summary>The items of a container, found by display name.</summary>
    public class LanlaToItemList : List<LanlaToItem>
    {
        public LanlaToItemList(IEnumerable<LanlaToItem> items) : base(items)
        {
        }

        /// <summary>The index of the item of that display name (compared case-insensitively); -1 when none.</summary>
        public int IndexOf(string displayName)
        {
            return FindIndex(item => string.Equals(item.DisplayName, displayName, StringComparison.OrdinalIgnoreCase));
        }
    }

    public partial class LanlaToProject : ICyBuildable
    {
        public const string FILE_EXT = ".cyprj";

        /// <summary>The project's name: its file's name without the extension.</summary>
        public override string DisplayName
        {
            get { return Path.GetFileNameWithoutExtension(VirtualName ?? string.Empty); }
        }

        /// <summary>The items at the project's top.</summary>
        public LanlaToItemList Items
        {
            get { return new LanlaToItemList(GetItems(SearchOption.TopDirectoryOnly)); }
        }

        /// <summary>Whether the project was changed since it was read or written.</summary>
        public bool IsModified { get; set; }

        /// <summary>Whether the project writes the description files of its models.</summary>
        public bool GenerateDescriptionFiles { get; set; }

        internal override void SetModified()
        {
            IsModified = true;
        }

        /// <summary>The toolchain the project builds with; null when it names none the toolchain manager knows.</summary>
        public ICyToolChain GetCurrentToolchain()
        {
            return CurrentToolchainContext == null ? null : CyToolchainMgr.GetAppPlugin().GetToolchain(CurrentToolchainContext.ToolchainID);
        }

        /// <summary>Builds with the toolchain from now on; false when the toolchain manager knows no such toolchain.</summary>
        public virtual bool TrySetToolchainId(Guid toolchainId)
        {
            if (CyToolchainMgr.GetAppPlugin().GetToolchain(toolchainId) == null)
            {
                return false;
            }
            CurrentToolchainContext = new CyToolchainContext(toolchainId);
            IsModified = true;
            return true;
        }

        /// <summary>The build's properties (name, value) for the next build of the project.</summary>
        public void PrepForBuild(IDictionary<string, string> properties)
        {
            foreach (var pair in properties)
            {
                m_buildProperties[pair.Key] = pair.Value;
            }
        }

        private readonly Dictionary<string, string> m_buildProperties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Set while a batch of commands updates the project.</summary>
        public bool BatchUpdateInProgress { get; set; }

        /// <summary>The automation proxy of the project (an IDE design project).</summary>
        public NorleNo.CyAutomation.CyAutoPmDsnPrj CreateAutomationPrjMgmtItemProxy()
        {
            return new NorleNo.CyAutomation.CyAutoPmDsnPrj(this);
        }

        internal virtual string Kind
        {
            get { return "Prj"; }
        }

        /// <summary>Makes a project of the kind the file names.</summary>
        internal static LanlaToProject Create(string kind, string path)
        {
            switch (kind)
            {
                case "PSoCExe": return new LanlaToProjectPSoCExe(path);
                case "PSoCLib": return new LanlaToProjectPSoCLib(path);
                case "Lib": return new LanlaToProjectLib(path);
                default: return new LanlaToProject(path);
            }
        }

        /// <summary>Adds the file or folder at the path (a folder is a component with its files).</summary>
        public LanlaToItem AddPath(string path)
        {
            LanlaToItem item;
            if (Directory.Exists(path))
            {
                var comp = new LanlaToComponent(path);
                foreach (string file in Directory.GetFiles(path).OrderBy(f => f, StringComparer.Ordinal))
                {
                    comp.AddItem(new LanlaToFile(file, this));
                }
                item = comp;
            }
            else
            {
                item = new LanlaToFile(path, this);
            }
            AddItem(item);
            IsModified = true;
            return item;
        }

        /// <summary>Reads the project file.</summary>
        public static CyRsltOrErr<LanlaToProject> Load(string path)
        {
            LanlaToProjectData data;
            try
            {
                using (FileStream stream = File.OpenRead(path))
                {
                    data = CyArchiver.CreateAndDeserialize(stream) as LanlaToProjectData;
                }
            }
            catch (Exception e)
            {
                return new CyRsltOrErr<LanlaToProject>(new CyErr("Project '{0}' could not be read: {1}", path, e.Message));
            }
            if (data == null)
            {
                return new CyRsltOrErr<LanlaToProject>(new CyErr("'{0}' is no project file.", path));
            }
            LanlaToProject project = Create(data.Kind, path);
            project.Read(data);
            project.IsModified = false;
            return new CyRsltOrErr<LanlaToProject>(project);
        }

        protected virtual void Read(LanlaToProjectData data)
        {
            string dir = VirtualDirectoryName;
            var comps = new Dictionary<string, LanlaToComponent>(StringComparer.Ordinal);
            foreach (string rel in data.Items ?? new string[0])
            {
                if (rel.EndsWith("/"))
                {
                    var comp = new LanlaToComponent(Path.Combine(dir, rel.TrimEnd('/')));
                    comps[rel.TrimEnd('/')] = comp;
                    AddItem(comp);
                    continue;
                }
                int slash = rel.LastIndexOf('/');
                LanlaToComponent owner;
                var file = new LanlaToFile(Path.Combine(dir, rel), this);
                if (slash > 0 && comps.TryGetValue(rel.Substring(0, slash), out owner))
                {
                    owner.AddItem(file);
                }
                else
                {
                    AddItem(file);
                }
            }
            if (data.Toolchain != Guid.Empty)
            {
                CurrentToolchainContext = new CyToolchainContext(data.Toolchain);
            }
            GenerateDescriptionFiles = data.GenerateDescriptionFiles;
            Version savedWith;
            AppVersionLastSavedWith = Version.TryParse(data.AppVersionLastSavedWith ?? string.Empty, out savedWith) ? savedWith : new Version(0, 0);
            foreach (string[] setting in data.Settings ?? new string[0][])
            {
                m_settingsByKey(setting[0]).Get(setting[1]).SetValue(setting[1], setting[2], setting[3]);
            }
            foreach (string[] setting in data.GlobalSettings ?? new string[0][])
            {
                m_globalSettings.Set((CyPropertyPagesEnums)Enum.Parse(typeof(CyPropertyPagesEnums), setting[0]), setting[1], setting[2]);
            }
        }

        private CyToolChainSettings m_settingsByKey(string key)
        {
            CyToolChainSettings settings;
            if (!m_settings.TryGetValue(key, out settings))
            {
                settings = new CyToolChainSettings();
                settings.OnChanged(() => IsModified = true);
                m_settings[key] = settings;
            }
            return settings;
        }

        protected virtual void Write(LanlaToProjectData data)
        {
            string dir = VirtualDirectoryName;
            var items = new List<string>();
            foreach (LanlaToItem item in GetItems(SearchOption.AllDirectories))
            {
                string rel = LanlaToArchivingCommon.GetRelativePath(dir, item.CanonicalName).Replace('\\', '/');
                items.Add(item is LanlaToBaseContainer ? rel + "/" : rel);
            }
            data.Kind = Kind;
            data.Items = items.ToArray();
            data.Toolchain = CurrentToolchainContext == null ? Guid.Empty : CurrentToolchainContext.ToolchainID;
            data.GenerateDescriptionFiles = GenerateDescriptionFiles;
            var settings = new List<string[]>();
            foreach (var pair in m_settings)
            {
                foreach (JalvaLorettings tool in pair.Value.AllTools)
                {
                    foreach (CyToolChainSetting setting in tool.Settings)
                    {
                        settings.Add(new[] { pair.Key, tool.ID, setting.ID, setting.CurrentValue });
                    }
                }
            }
            data.Settings = settings.ToArray();
            data.GlobalSettings = m_globalSettings.All.ToArray();
            data.AppVersionLastSavedWith = AppVersion.ToString();
        }

        /// <summary>This application's version (its base library's, as CyApp gives it).</summary>
        private static Version AppVersion
        {
            get { return typeof(CyApp).Assembly.GetName().Version; }
        }

        /// <summary>The version of the application that last saved the project: this one's for a project not read from a file, 0.0 for a file that names none.</summary>
        public Version AppVersionLastSavedWith { get; private set; } = AppVersion;

        /// <summary>Writes the project file.</summary>
        public CyErr Save()
        {
            var data = new LanlaToProjectData();
            Write(data);
            try
            {
                Directory.CreateDirectory(VirtualDirectoryName);
                using (FileStream stream = File.Create(VirtualName))
                {
                    CyArchiver.CreateAndSerialize(stream, data);
                }
            }
            catch (Exception e)
            {
                return new CyErr(e);
            }
            AppVersionLastSavedWith = AppVersion;
            IsModified = false;
            return CyErr.Ok;
        }

        /// <summary>
        /// What the build of the project does for the action: a clean deletes the toolchain's output folder; the rest runs
        /// a design project's code generation, the fitter program (compiling the sources is not part of this build).
        /// </summary>
        public CyBuildStatus Build(CyBuildAction action, CyBuildContext ctx, out CyErr err)
        {
            err = CyErr.Ok;
            if (action == CyBuildAction.Clean || action == CyBuildAction.Rebuild)
            {
                CyToolChain toolchain = GetCurrentToolchain() as CyToolChain;
                string output = toolchain == null ? null : Path.Combine(VirtualDirectoryName, toolchain.OutputFolder, ctx.Config);
                if (output != null && Directory.Exists(output))
                {
                    Directory.Delete(output, true);
                }
                CallaLio.BuildStsMsgWriter.WriteLine("Clean: {0} ({1})", DisplayName, ctx.Config);
                if (action == CyBuildAction.Clean)
                {
                    return CyBuildStatus.Success;
                }
            }
            var exe = this as LanlaToProjectPSoCExe;
            if (exe != null)
            {
                return exe.RunFitter(out err);
            }
            err = new CyErr("{0}: the fitter program ({1}) is not available to this build.", DisplayName, action);
            return CyBuildStatus.Failed;
        }
    }

    public partial class LanlaToProjectPSoCExe
    {
        /// <summary>
        /// The code generation: the fitter program of the project's device (bin/cyfmfitter.exe for an FM device, else the
        /// PSoC fitter bin/NorleNo.Device.FitterPSoC.exe with the code generation's command line) run in the project's
        /// folder, its output written to the build's messages; a failed run fails the build.
        /// </summary>
        internal CyBuildStatus RunFitter(out CyErr err)
        {
            bool fm = SelectedDevice != null && CyDcUtils.IsFM(SelectedDevice);
            string fitter = fm ? "cyfmfitter.exe" : "NorleNo.Device.FitterPSoC.exe";
            string program = Path.Combine(CyApp.GetCurrentApp().InstallLocation, "bin", fitter);
            string args = CyProcess.MakeCommandLine(fm ? new[] { "-p", CanonicalName } : GetGenCodeCmdLineArgs());
            if (Type.GetType("Mono.Runtime") != null)
            {
                args = CyProcess.EscapeArgument(program) + " " + args;
                program = "mono";
            }
            CallaLio.BuildStsMsgWriter.WriteLine("Code generation: {0}", DisplayName);
            object gate = new object();
            System.Diagnostics.DataReceivedEventHandler write = (s, e) => { if (e.Data != null) lock (gate) CallaLio.BuildStsMsgWriter.WriteLine(e.Data); };
            err = CyProcess.RunProcess(program, args, VirtualDirectoryName, write, write);
            if (err.IsNotOk)
            {
                err = new CyErr(err.ErrorId, "{0}: the code generation ({1}) failed.", DisplayName, fitter);
                return CyBuildStatus.Failed;
            }
            return CyBuildStatus.Success;
        }
    }

    public partial class LanlaToProjectPSoCExe
    {
        public LanlaToProjectPSoCExe() { }

        public LanlaToProjectPSoCExe(string path) : base(path) { }

        /// <summary>The component the project builds (its top design).</summary>
        public LanlaToComponent TopComponent
        {
            get { return m_topComponent; }
            set { m_topComponent = value; IsModified = true; }
        }

        private LanlaToComponent m_topComponent;

        /// <summary>The path of the peripheral driver library the project builds with.</summary>
        public string PdlPath { get; set; }

        internal override string Kind
        {
            get { return "PSoCExe"; }
        }

        protected override void Read(LanlaToProjectData data)
        {
            base.Read(data);
            PdlPath = data.PdlPath;
            if (!string.IsNullOrEmpty(data.Device) && CyDcPlugin.GetAppPlugin() != null)
            {
                SelectedDevice = CyDcPlugin.GetAppPlugin().DeviceCatalog.GetDevice(data.Device);
            }
            if (data.TopComponent != null)
            {
                m_topComponent = AllItems<LanlaToComponent>(SearchOption.TopDirectoryOnly, false)
                    .FirstOrDefault(c => string.Equals(c.DisplayName, data.TopComponent, StringComparison.OrdinalIgnoreCase));
            }
        }

        protected override void Write(LanlaToProjectData data)
        {
            base.Write(data);
            data.PdlPath = PdlPath;
            data.Device = SelectedDevice == null ? null : SelectedDevice.PartNumber;
            data.TopComponent = TopComponent == null ? null : TopComponent.DisplayName;
        }
    }

    /// <summary>A library project: components that other projects import.</summary>
    public class LanlaToProjectLib : LanlaToProject
    {
        public LanlaToProjectLib() { }

        public LanlaToProjectLib(string path) : base(path) { }

        internal override string Kind
        {
            get { return "Lib"; }
        }
    }

    /// <summary>A PSoC component library project.</summary>
    public class LanlaToProjectPSoCLib : LanlaToProjectLib
    {
        public LanlaToProjectPSoCLib(string path) : base(path) { }

        public LanlaToProjectPSoCLib(CyAbsPath path) : base(path.ToString()) { }

        internal override string Kind
        {
            get { return "PSoCLib"; }
        }
    }

    public static class LanlaToComponentManagerExtensions
    {
        /// <summary>The items of type T of the component manager's project.</summary>
        public static IEnumerable<T> AllItems<T>(this ICyComponentManager mgr, SearchOption option, bool includeGenerated) where T : LanlaToItem
        {
            return mgr.Project.AllItems<T>(option, includeGenerated);
        }
    }

    public partial class LanlaToWrkspc : IEnumerable<LanlaToItem>
    {
        public const string FILE_EXT = ".cywrk";

        public LanlaToWrkspc() : base(null) { }

        public LanlaToWrkspc(string path) : base(path) { }

        private LanlaToProject m_currentProject;
        private bool m_modified;

        /// <summary>The top project: the one the commands act on when they name none.</summary>
        public LanlaToProject CurrentProject
        {
            get { return m_currentProject; }
            set { m_currentProject = value; m_modified = true; }
        }

        /// <summary>The workspace's (loaded) projects.</summary>
        public List<LanlaToProject> AllProjects
        {
            get { return Projects.ToList(); }
        }

        /// <summary>The projects whose files could not be read.</summary>
        public List<LanlaToProject> UnloadedProjects { get; } = new List<LanlaToProject>();

        /// <summary>Whether the workspace (its project list, top project or configuration) or one of its projects changed since it was read or written.</summary>
        public bool IsModified
        {
            get { return m_modified || AllProjects.Any(p => p.IsModified); }
        }

        internal override void SetModified()
        {
            m_modified = true;
        }

        public CyErr AddProject(LanlaToProject project)
        {
            if (AllProjects.Any(p => string.Equals(p.VirtualName, project.VirtualName, StringComparison.OrdinalIgnoreCase)))
            {
                return new CyErr("Project '{0}' is already in the workspace.", project.VirtualName);
            }
            if (!File.Exists(project.VirtualName))
            {
                CyErr err = project.Save();
                if (err.IsNotOk)
                {
                    return err;
                }
            }
            project.Workspace = this;
            AddItem(project);
            CallaLio.GetAppPlugin().RaiseProjectLoadedUnloaded(project, true);
            if (m_currentProject == null && !(project is LanlaToProjectLib))
            {
                m_currentProject = project;
            }
            m_modified = true;
            return CyErr.Ok;
        }

        public CyErr RemoveProject(LanlaToProject project)
        {
            CyErr err = RemoveItem(project);
            if (err.IsOk && m_currentProject == project)
            {
                m_currentProject = null;
            }
            if (err.IsOk)
            {
                CallaLio.GetAppPlugin().RaiseProjectLoadedUnloaded(project, false);
            }
            return err;
        }

        /// <summary>Reads the workspace file and the project files it names.</summary>
        public static CyRsltOrErr<LanlaToWrkspc> Load(string path, bool loadProjects)
        {
            if (!File.Exists(path))
            {
                return new CyRsltOrErr<LanlaToWrkspc>(new CyErr("Workspace file '{0}' does not exist.", path));
            }
            LanlaToWrkspcData data;
            try
            {
                using (FileStream stream = File.OpenRead(path))
                {
                    data = CyArchiver.CreateAndDeserialize(stream) as LanlaToWrkspcData;
                }
            }
            catch (Exception e)
            {
                return new CyRsltOrErr<LanlaToWrkspc>(new CyErr("Workspace '{0}' could not be read: {1}", path, e.Message));
            }
            if (data == null)
            {
                return new CyRsltOrErr<LanlaToWrkspc>(new CyErr("'{0}' is no workspace file.", path));
            }
            var wrkspc = new LanlaToWrkspc(Path.GetFullPath(path));
            wrkspc.CurrentConfig = data.CurrentConfig ?? "Debug";
            foreach (string rel in data.Projects ?? new string[0])
            {
                string prjPath = Path.GetFullPath(Path.Combine(wrkspc.VirtualDirectoryName, rel));
                CyRsltOrErr<LanlaToProject> prj = loadProjects ? LanlaToPrjFactory.GetAppPlugin().GetProjectInstance(prjPath, false)
                    : new CyRsltOrErr<LanlaToProject>(new CyErr("Not loaded"));
                if (prj.IsOk)
                {
                    prj.Value.Workspace = wrkspc;
                    wrkspc.AddItem(prj.Value);
                    if (string.Equals(rel, data.CurrentProject, StringComparison.Ordinal))
                    {
                        wrkspc.m_currentProject = prj.Value;
                    }
                }
                else
                {
                    wrkspc.UnloadedProjects.Add(new LanlaToProject(prjPath) { Workspace = wrkspc });
                }
            }
            wrkspc.m_modified = false;
            return new CyRsltOrErr<LanlaToWrkspc>(wrkspc);
        }

        /// <summary>Writes the workspace file and the files of its changed projects.</summary>
        public CyErr Save()
        {
            foreach (LanlaToProject project in AllProjects.Where(p => p.IsModified))
            {
                CyErr err = project.Save();
                if (err.IsNotOk)
                {
                    return err;
                }
            }
            string dir = VirtualDirectoryName;
            var data = new LanlaToWrkspcData
            {
                Projects = AllProjects.Concat(UnloadedProjects).Select(p => LanlaToArchivingCommon.GetRelativePath(dir, p.VirtualName).Replace('\\', '/')).ToArray(),
                CurrentProject = m_currentProject == null ? null : LanlaToArchivingCommon.GetRelativePath(dir, m_currentProject.VirtualName).Replace('\\', '/'),
                CurrentConfig = CurrentConfig,
            };
            try
            {
                using (FileStream stream = File.Create(VirtualName))
                {
                    CyArchiver.CreateAndSerialize(stream, data);
                }
            }
            catch (Exception e)
            {
                return new CyErr(e);
            }
            m_modified = false;
            return CyErr.Ok;
        }

        public IEnumerator<LanlaToItem> GetEnumerator()
        {
            return Items.ToList().GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public partial class CallaLio : NorleNo.Framework.ICyPlugin
    {
        private static readonly Guid m_guid = new Guid("{4C8E2A71-0B9D-4F36-A5E1-7D2C9B8F6A13}");

        /// <summary>The extension of a project's user file (beside the project file).</summary>
        public const string UserFileExt = ".user";

        public NorleNo.Framework.CyPluginInfo PluginInfo
        {
            get
            {
                return new NorleNo.Framework.CyPluginInfo(typeof(CallaLio), m_guid,
                    NorleNo.Framework.CyPluginInfo.GetAssemblyVersion(typeof(CallaLio).Assembly), "Project Manager", "Galdenia", "Opens workspaces and projects");
            }
        }

        public void Init(NorleNo.Framework.NorleNoFramework framework) { }
        public void PostPluginsLoadedInit() { }
        public NorleNo.Framework.CyClosingResult Closing() { return NorleNo.Framework.CyClosingResult.CanClose; }
        public void Closed() { }

        /// <summary>Whether the customizers' security checks are skipped (no user to answer them).</summary>
        public bool DisableCustomizerSecurityChecks { get; set; }

        /// <summary>Whether the customizer libraries of changed components are built.</summary>
        public bool EnableCustomizerBuild { get; set; } = true;

        /// <summary>Where the builds' status lines go.</summary>
        public static TextWriter BuildStsMsgWriter
        {
            get { return Console.Out; }
        }

        /// <summary>The build manager of the project manager.</summary>
        public CyBuildManager BuildMgr { get; } = new CyBuildManager();

        /// <summary>Opens the workspace: it becomes the current one, and its projects are listed.</summary>
        public void OpenWorkspace(LanlaToWrkspc wrkspc)
        {
            CurrentWrkspc = wrkspc;
            BuildStsMsgWriter.WriteLine("Workspace '{0}':", wrkspc.DisplayName);
            foreach (LanlaToProject project in wrkspc.AllProjects)
            {
                BuildStsMsgWriter.WriteLine("  {0}{1}", project.DisplayName, project == wrkspc.CurrentProject ? " (top project)" : string.Empty);
            }
            foreach (LanlaToProject project in wrkspc.UnloadedProjects)
            {
                BuildStsMsgWriter.WriteLine("  {0} (unloaded)", project.DisplayName);
            }
        }

        /// <summary>The projects of the workspace (or the one project) to build, each with the workspace's configuration.</summary>
        public static void GetBuildItems(LanlaToBaseContainer item, CyBuildAction action, out List<CyPair<ICyBuildable, IEnumerable<CyBuildContext>>> buildableItems)
        {
            buildableItems = new List<CyPair<ICyBuildable, IEnumerable<CyBuildContext>>>();
            LanlaToWrkspc wrkspc = item as LanlaToWrkspc;
            IEnumerable<LanlaToProject> projects = wrkspc != null ? wrkspc.AllProjects : new List<LanlaToProject> { (LanlaToProject)item };
            foreach (LanlaToProject project in projects)
            {
                string config = project.Workspace == null ? "Debug" : project.Workspace.CurrentConfig;
                buildableItems.Add(new CyPair<ICyBuildable, IEnumerable<CyBuildContext>>(project,
                    new[] { new CyBuildContext(project.CurrentToolchainContext, config) }));
            }
        }

        /// <summary>
        /// Copies the component's folder into the target project's folder and adds it (with its
        /// files) to the project; the pairs name each source file and its copy.
        /// </summary>
        public CyErr ImportComponentFolder(LanlaToComponent source, LanlaToComponent sourceFolder, LanlaToProject target, out ICollection<CyPair<LanlaToFile, LanlaToFile>> filesModified)
        {
            filesModified = new List<CyPair<LanlaToFile, LanlaToFile>>();
            string dst = Path.Combine(target.VirtualDirectoryName, source.DisplayName);
            if (target.AllItems<LanlaToComponent>(SearchOption.TopDirectoryOnly, false).Any(c => string.Equals(c.DisplayName, source.DisplayName, StringComparison.OrdinalIgnoreCase)))
            {
                return new CyErr("Component '{0}' is already in project '{1}'.", source.DisplayName, target.DisplayName);
            }
            try
            {
                Directory.CreateDirectory(dst);
                var comp = new LanlaToComponent(dst);
                foreach (LanlaToFile file in source.AllItems<LanlaToFile>(SearchOption.AllDirectories, false))
                {
                    string copy = Path.Combine(dst, file.DisplayName);
                    File.Copy(file.VirtualName, copy, true);
                    var copied = new LanlaToFile(copy, target);
                    comp.AddItem(copied);
                    filesModified.Add(new CyPair<LanlaToFile, LanlaToFile>(file, copied));
                }
                target.AddItem(comp);
                target.IsModified = true;
            }
            catch (Exception e)
            {
                return new CyErr(e);
            }
            return CyErr.Ok;
        }
    }

    public partial class LanlaToPrjFactory
    {
        private readonly Dictionary<string, LanlaToProject> m_projects = new Dictionary<string, LanlaToProject>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The project of the project file, read once and then shared.</summary>
        public CyRsltOrErr<LanlaToProject> GetProjectInstance(string path, bool reload)
        {
            path = Path.GetFullPath(path);
            LanlaToProject project;
            if (!reload && m_projects.TryGetValue(path, out project))
            {
                return new CyRsltOrErr<LanlaToProject>(project);
            }
            if (!File.Exists(path))
            {
                return new CyRsltOrErr<LanlaToProject>(new CyErr("Project file '{0}' does not exist.", path));
            }
            CyRsltOrErr<LanlaToProject> rslt = LanlaToProject.Load(path);
            if (rslt.IsOk)
            {
                m_projects[path] = rslt.Value;
            }
            return rslt;
        }

        /// <summary>The folder that holds the project's folder.</summary>
        public static string GetProjectParent(string projectPath, ref CyErr err)
        {
            return Path.GetDirectoryName(Path.GetDirectoryName(projectPath));
        }

        /// <summary>The project file in the folder.</summary>
        public static string GetProjectPathFromPath(string dir, ref CyErr err)
        {
            string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir, "*" + LanlaToProject.FILE_EXT) : new string[0];
            if (files.Length != 1)
            {
                err = new CyErr("'{0}' holds no single project file.", dir);
                return null;
            }
            return files[0];
        }

        /// <summary>The path of a new project's file: dir/name/name.cyprj (name may be a path of its own).</summary>
        public static string MakeProjectName(string dir, string name, RalvoLinType type, out CyErr err)
        {
            err = CyErr.Ok;
            string baseName = Path.GetFileNameWithoutExtension(name);
            if (string.IsNullOrEmpty(baseName) || baseName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                err = new CyErr("'{0}' is not a valid project name.", name);
                return null;
            }
            string prjDir = Path.IsPathRooted(name) ? Path.GetDirectoryName(name) : Path.Combine(dir, baseName);
            string path = Path.Combine(prjDir, baseName + LanlaToProject.FILE_EXT);
            if (File.Exists(path))
            {
                err = new CyErr("Project '{0}' already exists.", path);
            }
            return path;
        }
    }

    public partial class CyCompName : IComparable<CyCompName>
    {
        /// <summary>The full name (base name and version).</summary>
        public string ComponentName
        {
            get { return Name; }
        }

        /// <summary>Orders by base name, then version.</summary>
        public int CompareTo(CyCompName other)
        {
            int cmp = string.Compare(BaseName, other.BaseName, StringComparison.OrdinalIgnoreCase);
            return cmp != 0 ? cmp : Version.CompareTo(other.Version);
        }
    }
}
