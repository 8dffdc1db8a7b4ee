// Written from its callers (008, 003): the project model of the absent project manager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Toolchains;

namespace NorleNo.Common.ProjMgmt.Model
{
    /// <summary>A project of the workspace.</summary>
    public partial class LanlaToProject : LanlaToBaseContainer, IBrileVikMarker, ICyComponentManager, ILanlaToItem
    {
        public LanlaToProject() : base(null)
        {
        }

        public LanlaToProject(string canonicalName) : base(canonicalName)
        {
        }

        /// <summary>Data editors keep with the project for this session (an editor's view), by the editor's GUID.</summary>
        private readonly CyCustomData m_customData = new CyCustomData();

        /// <summary>Keeps a copy of the data under the GUID (replacing what was there).</summary>
        public void RegisterCustomData(Guid dataGuid, ICyCustomData data)
        {
            m_customData.RegisterCustomData(dataGuid, data);
        }

        /// <summary>The data kept under the GUID, or null.</summary>
        public ICyCustomData GetCustomData(Guid dataGuid)
        {
            return m_customData.GetCustomData(dataGuid);
        }

        #region ICyComponentManager: the project as its components' host

        /// <summary>The project's ID, which its notices carry.</summary>
        public Guid ProjectGuid { get; } = Guid.NewGuid();

        /// <summary>The folder of the project file.</summary>
        public CyAbsPath DirectoryName
        {
            get { return CyAbsPath.Convert(Path.GetDirectoryName(CanonicalName)).Value; }
        }

        /// <summary>The folder code generation writes the project's generated architecture and working files in (codegentemp).</summary>
        public CyAbsPath GenArchitectureDir
        {
            get { return DirectoryName.Append("codegentemp").Value; }
        }

        /// <summary>The project's ID under the name the elaboration and the fitters use.</summary>
        public Guid ProjectID
        {
            get { return ProjectGuid; }
        }

        /// <summary>The id the fitter's data report names the project by (kept by the project factory).</summary>
        public Guid DataReporterProjectID
        {
            get { return LanlaToPrjFactory.GetAppPlugin().GetDataReporterProjectID(CanonicalName); }
        }

        LanlaToProject ICyComponentManager.Project
        {
            get { return this; }
        }

        public LanlaToProject Project
        {
            get { return this; }
        }

        /// <summary>The device the project is built for.</summary>
        public ICyDcDevice SelectedDevice { get; set; }

        public NorleNo.Common.ProjMgmt.Library.ComponentState.DralaZatateMap ComponentStateMap { get; } =
            new NorleNo.Common.ProjMgmt.Library.ComponentState.DralaZatateMap();

        /// <summary>The enumeration types of the design's components.</summary>
        public IDralaLixTypeCache DesignTypeCache { get; } = new DralaLixTypeCache();

        /// <summary>The expression types of the project's parameters.</summary>
        public CyExprTypeMgr AggTypeMgr { get; } = new CyExprTypeMgr("project");

        /// <summary>The components the project places: the installation's library, the components of the project's folder and of its component folders.</summary>
        public NorleNo.Common.ProjMgmt.Library.CyLibrary Library
        {
            get
            {
                string dir = CanonicalName == null ? null : Path.GetDirectoryName(CanonicalName);
                NorleNo.Common.ProjMgmt.Library.CyLibrary library = string.IsNullOrEmpty(dir) ? NorleNo.Common.ProjMgmt.Library.CyLibrary.Installed
                    : NorleNo.Common.ProjMgmt.Library.CyLibrary.Installed.WithComponentsOf(dir);
                foreach (LanlaToComponent component in GetItems(SearchOption.AllDirectories).OfType<LanlaToComponent>())
                {
                    library = library.WithComponentsOf(component.CanonicalName);
                }
                return library;
            }
        }

        /// <summary>The project's device selection.</summary>
        public NorleNo.Common.ProjMgmt.Library.DralaZaelector Selector { get; set; } = new NorleNo.Common.ProjMgmt.Library.DralaZaelector();

        public NorleNo.Common.ProjMgmt.Library.DralaZaelector GetSelector()
        {
            return Selector;
        }

        public NorleNo.Common.ProjMgmt.Library.DralaZaelector GetSelector(string fileName)
        {
            return Selector;
        }
        #endregion

        /// <summary>The project as the marker that refresh tickets and messages carry.</summary>
        public IBrileVikMarker GetAsMarker()
        {
            return this;
        }

        /// <summary>The workspace that holds the project and its files.</summary>
        public LanlaToWrkspc Workspace { get; set; }

        public LanlaToWrkspc ParentWrkspc
        {
            get { return Workspace; }
        }

        /// <summary>The toolchain the project builds with.</summary>
        public CyToolchainContext CurrentToolchainContext { get; set; }

        /// <summary>The projects (libraries) whose code this project builds with.</summary>
        public List<LanlaToProject> CodeDependencies { get; } = new List<LanlaToProject>();

        private readonly Dictionary<string, CyToolChainSettings> m_settings = new Dictionary<string, CyToolChainSettings>();
        private readonly CyProjectGlobalSettings m_globalSettings = new CyProjectGlobalSettings();

        /// <summary>The project's settings that no build configuration changes (the fitter's custom options, ...), as its project file holds them.</summary>
        public CyProjectGlobalSettings ReadonlyGlobalSettings
        {
            get { return m_globalSettings; }
        }

        /// <summary>The items of type T of the workspace that belong to this project.</summary>
        public IEnumerable<T> AllItems<T>(SearchOption option, bool includeGenerated) where T : LanlaToItem
        {
            IEnumerable<LanlaToItem> flat = Workspace == null ? Enumerable.Empty<LanlaToItem>()
                : Workspace.Items.Where(item => item is ILanlaToItem && ((ILanlaToItem)item).Project == this);
            return GetItems(option).Concat(flat).OfType<T>();
        }

        /// <summary>The build settings of the toolchain and configuration, made empty on first use.</summary>
        public CyToolChainSettings GetToolChainSettings(CyBuildContext ctx)
        {
            string key = ctx.ToolchainContext.ToolchainID + "/" + ctx.Config;
            CyToolChainSettings settings;
            if (!m_settings.TryGetValue(key, out settings))
            {
                settings = new CyToolChainSettings();
                settings.OnChanged(() => IsModified = true);
                m_settings[key] = settings;
            }
            return settings;
        }

        /// <summary>The compiler's include directories ("Additional Include Directories", separated by ';').</summary>
        public List<string> GetIncludePath(CyBuildContext ctx, out CyErr err)
        {
            err = CyErr.Ok;
            return CyBasic.ConvertStringToList(GetToolChainSettings(ctx).CompileSettings.GetValue("Additional Include Directories"));
        }
    }

    /// <summary>The kinds of project dependency a caller asks for.</summary>
    [Flags]
    public enum LanlaToDependencySetFlags
    {
        Sources = 0,
        IDependOn = 1,
        DependOnMe = 2,
    }

    /// <summary>The kinds of file a library dependency gives a project.</summary>
    [Flags]
    public enum LanlaToDependencyTypeFlags
    {
        None = 0,
        Parameters = 1,
        Schematics = 2,
    }

    /// <summary>
    /// The default dependencies every design project has: the first set the installation's component library,
    /// the second the libraries the user adds to every project (none in this installation).
    /// </summary>
    public enum LanlaToDependencySet
    {
        MapleSetOne,
        MapleSetTwo,
    }

    /// <summary>A toolchain and a configuration (Debug, Release, ...): what a build is made with.</summary>
    public class CyBuildContext
    {
        public CyBuildContext(CyToolchainContext toolchainContext, string config)
        {
            ToolchainContext = toolchainContext;
            Config = config;
        }

        public CyToolchainContext ToolchainContext { get; private set; }
        public string Config { get; private set; }
    }

    /// <summary>The settings of one tool: named values.</summary>
    public class CyToolSettings
    {
        private readonly Dictionary<string, string> m_values = new Dictionary<string, string>();

        /// <summary>The settings that are set, by name.</summary>
        protected IEnumerable<KeyValuePair<string, string>> Values
        {
            get { return m_values; }
        }

        /// <summary>The value of the setting; empty when it is not set.</summary>
        public string GetValue(string name)
        {
            string value;
            return m_values.TryGetValue(name, out value) ? value : string.Empty;
        }

        public void SetValue(string name, string value)
        {
            m_values[name] = value;
        }
    }

    /// <summary>A project's build settings for one toolchain and configuration.</summary>
    public partial class CyToolChainSettings
    {
        public JalvaLorettings CompileSettings { get; } = new JalvaLorettings("Compiler");
    }

    /// <summary>What the build does with a file of a project, from its extension.</summary>
    public partial class CyBuildType
    {
        // A property, not a field: the build types of the other files of this class are made before a field here would be.
        private static string[] COMPILABLE { get { return new[] { ".c", ".cpp", ".cxx" }; } }

        public CyBuildType(string fileName)
        {
            Extension = Path.GetExtension(fileName).ToLowerInvariant();
            IsCompilableFileType = COMPILABLE.Contains(Extension);
        }

        /// <summary>
        /// A file of the kind built for the processors of the types given (or those listed), with the toolchains
        /// listed (null: all) and not with those excluded (null: none); a shared source is a C source.
        /// </summary>
        public CyBuildType(CyFileType fileType, IEnumerable<CyDcProcessorType> processorTypes, IList<CyDcProcessor> processors,
            IList<string> toolchains, IList<string> excludedToolchains)
            : this(fileType == CyFileType.HEADER ? ".h" : fileType == CyFileType.SOURCE_C || fileType == CyFileType.SharedSource ? ".c" : string.Empty)
        {
            FileType = fileType;
            ProcessorTypes = processorTypes == null ? new List<CyDcProcessorType>() : processorTypes.ToList();
            Processors = processors;
            m_toolchains = toolchains;
            m_excludedToolchains = excludedToolchains;
        }

        private readonly IList<string> m_toolchains;
        private readonly IList<string> m_excludedToolchains;

        public CyFileType FileType { get; private set; }
        /// <summary>The processor types the file is built for (none: the project's).</summary>
        public IList<CyDcProcessorType> ProcessorTypes { get; private set; }
        public IList<CyDcProcessor> Processors { get; private set; }

        /// <summary>The extension of the files of this type ("" for a file the build does nothing with).</summary>
        public string Extension { get; private set; }

        public bool IsCompilableFileType { get; private set; }

        /// <summary>C and C++ sources build with every toolchain.</summary>
        public bool IsValidFor(string toolchainGenericName)
        {
            return IsCompilableFileType && (m_toolchains == null || m_toolchains.Contains(toolchainGenericName)) &&
                (m_excludedToolchains == null || !m_excludedToolchains.Contains(toolchainGenericName));
        }
    }

    /// <summary>How a component is represented in a file.</summary>
    public enum CyComponentRepTypeEnum
    {
        SCHEMATIC,
        TypeSchematic = SCHEMATIC,
        SYMBOL,
        VERILOG,
        VERILOG_SOURCE = VERILOG,
        REP_TUNER,
        VERILOG_PRECONFIG,
        EDLIF_SOURCE,
        EDLIF_PRECONFIG,
        SCHEMATIC_PRECONFIG,
        CHECK,
        CONFIG,
    }

    /// <summary>The file kind of each representation.</summary>
    public static class CyComponentRepTypeInfo
    {
        public static string GetFileExtension(CyComponentRepTypeEnum type)
        {
            switch (type)
            {
                case CyComponentRepTypeEnum.SCHEMATIC: return ".cysch";
                case CyComponentRepTypeEnum.SYMBOL: return ".cysym";
                case CyComponentRepTypeEnum.VERILOG: return ".v";
                default: return ".dll";
            }
        }
    }

    /// <summary>A project that builds a PSoC executable: its top component's files.</summary>
    public partial class LanlaToProjectPSoCExe : LanlaToProject
    {
        private NorleNo.Common.ProjMgmt.DWR.CyDWRMgr m_dwrMgr;

        /// <summary>The project's design-wide resources: those of its .cydwr file (beside its project file) unless others are set.</summary>
        public NorleNo.Common.ProjMgmt.DWR.CyDWRMgr DWRMgr
        {
            get
            {
                if (m_dwrMgr == null)
                {
                    m_dwrMgr = new NorleNo.Common.ProjMgmt.DWR.CyDWRMgr { Owner = this };
                    m_dwrMgr.LoadModel(Path.ChangeExtension(VirtualName, ".cydwr"));
                    m_dwrMgr.UpdateSelectedDevice(SelectedDevice);
                }
                return m_dwrMgr;
            }
            set { m_dwrMgr = value; }
        }

        /// <summary>The fit file the fitter writes for the project: beside it, named after it.</summary>
        public string GetFitterDBCanonicalName()
        {
            return Path.ChangeExtension(CanonicalName, ".cyfit");
        }

        /// <summary>The timing report the fitter writes for the project: beside it, its name and "_timing.html".</summary>
        public string GetTimingReportName()
        {
            return Path.Combine(Path.GetDirectoryName(CanonicalName) ?? string.Empty,
                Path.GetFileNameWithoutExtension(CanonicalName) + "_timing.html");
        }

        /// <summary>The timing constraints file the fitter hands the timing tool: beside the project, named after it.</summary>
        public string GetTimingDaltedorFileName()
        {
            return Path.ChangeExtension(CanonicalName, ".daltedor");
        }

        private readonly Dictionary<CyComponentRepTypeEnum, string> m_topComponentFiles = new Dictionary<CyComponentRepTypeEnum, string>();

        public void SetTopComponentFile(CyComponentRepTypeEnum type, string path)
        {
            m_topComponentFiles[type] = path;
        }

        private readonly HashSet<string> m_reentrantFunctions = new HashSet<string>(StringComparer.Ordinal);

        /// <summary>Whether the project builds callbacks the components' APIs call.</summary>
        public bool UsesApiCallbacksSetting { get; set; }

        public bool UsesApiCallbacks()
        {
            return UsesApiCallbacksSetting;
        }

        /// <summary>The C functions the project's Keil build makes reentrant.</summary>
        public void SetReentrantFunctions(IEnumerable<string> functions)
        {
            m_reentrantFunctions.Clear();
            m_reentrantFunctions.UnionWith(functions);
        }

        public bool IsReentrantFunction(string cFunctionName, out CyErr err)
        {
            err = CyErr.Ok;
            return m_reentrantFunctions.Contains(cFunctionName);
        }

        /// <summary>The file of the top component of that kind; null when the project has none.</summary>
        public string GetBestFitFileForTopComponent(CyComponentRepTypeEnum type)
        {
            string path;
            if (m_topComponentFiles.TryGetValue(type, out path))
            {
                return path;
            }
            string ext = CyComponentRepTypeInfo.GetFileExtension(type);
            return TopComponent == null ? null : TopComponent.AllItems<LanlaToFile>(SearchOption.AllDirectories, false)
                .Select(f => f.VirtualName).FirstOrDefault(f => string.Equals(Path.GetExtension(f), ext, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>An item of a workspace, known by its canonical (absolute) path.</summary>
    public partial class LanlaToItem
    {
        public LanlaToItem(string canonicalName)
        {
            CanonicalName = canonicalName;
        }

        public string CanonicalName { get; private set; }
    }

    /// <summary>What holds items of a workspace (a project, a component): found by path.</summary>
    public interface ICyBaseContainer
    {
        T FindItemByCanonicalName<T>(CyAbsPath path, bool caseSensitive) where T : LanlaToItem;
        CyErr RemoveItem(LanlaToItem item);
    }

    /// <summary>An item that holds items: the workspace tree's folders, components and projects.</summary>
    public partial class LanlaToBaseContainer : LanlaToItem, ICyBaseContainer
    {
        private readonly List<LanlaToItem> m_items = new List<LanlaToItem>();

        public LanlaToBaseContainer(string canonicalName) : base(canonicalName)
        {
        }

        public void AddItem(LanlaToItem item)
        {
            m_items.Add(item);
            item.Parent = this;
        }

        /// <summary>The items here, and with AllDirectories those of the containers below too.</summary>
        public IEnumerable<LanlaToItem> GetItems(System.IO.SearchOption option)
        {
            foreach (LanlaToItem item in m_items)
            {
                yield return item;
                LanlaToBaseContainer container = item as LanlaToBaseContainer;
                if (container != null && option == System.IO.SearchOption.AllDirectories)
                {
                    foreach (LanlaToItem inner in container.GetItems(option))
                    {
                        yield return inner;
                    }
                }
            }
        }

        /// <summary>The item of type T with the path, here or below (compared case-insensitively unless caseSensitive); null when none.</summary>
        public T FindItemByCanonicalName<T>(CyAbsPath path, bool caseSensitive) where T : LanlaToItem
        {
            return Find<T>(path.ToString(), item => item.CanonicalName, caseSensitive, System.IO.SearchOption.AllDirectories);
        }

        /// <summary>The item of type T whose file name is that of the name given; null when none.</summary>
        public T FindItemByDisplayName<T>(string displayName, System.IO.SearchOption option, bool caseSensitive) where T : LanlaToItem
        {
            return Find<T>(System.IO.Path.GetFileName(displayName), item => System.IO.Path.GetFileName(item.CanonicalName), caseSensitive, option);
        }

        private T Find<T>(string name, Func<LanlaToItem, string> nameOf, bool caseSensitive, System.IO.SearchOption option) where T : LanlaToItem
        {
            StringComparison cmp = caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            foreach (LanlaToItem item in GetItems(option))
            {
                T typed = item as T;
                if (typed != null && string.Equals(nameOf(typed), name, cmp))
                {
                    return typed;
                }
            }
            return null;
        }
    }

    /// <summary>A component of a project: the folder of its files.</summary>
    public partial class LanlaToComponent : LanlaToBaseContainer
    {
        public LanlaToComponent(string canonicalName) : base(canonicalName)
        {
        }
    }

    /// <summary>Something of a project: the project it belongs to.</summary>
    public interface ILanlaToItem
    {
        LanlaToProject Project { get; }
    }

    /// <summary>A file of a project.</summary>
    public partial class LanlaToFile : LanlaToItem, ILanlaToItem
    {
        public LanlaToFile(string canonicalName, LanlaToProject project) : base(canonicalName)
        {
            Project = project;
            BuildType = new CyBuildType(canonicalName);
        }

        public LanlaToProject Project { get; private set; }

        public CyBuildType BuildType { get; private set; }
    }

    /// <summary>The workspace: its items (the files of its projects).</summary>
    public partial class LanlaToWrkspc : LanlaToBaseContainer
    {
        /// <summary>Whether the project is one of the workspace's items.</summary>
        public bool ContainsProject(LanlaToProject project)
        {
            return Items.Contains(project);
        }

        /// <summary>The workspace's projects.</summary>
        public IEnumerable<LanlaToProject> Projects
        {
            get
            {
                foreach (LanlaToItem item in Items)
                {
                    if (item is LanlaToProject)
                    {
                        yield return (LanlaToProject)item;
                    }
                }
            }
        }

        public IEnumerable<LanlaToItem> Items
        {
            get { return GetItems(SearchOption.TopDirectoryOnly); }
        }

        /// <summary>The configuration the workspace builds.</summary>
        public string CurrentConfig
        {
            get { return m_currentConfig; }
            set { m_currentConfig = value; m_modified = true; }
        }

        private string m_currentConfig = "Debug";

        /// <summary>The projects whose code the project builds with, directly or through others, each once.</summary>
        public List<LanlaToProject> GetCodeDependenbrileViks(LanlaToProject project, LanlaToDependencySetFlags flags, out CyErr err)
        {
            err = CyErr.Ok;
            var result = new List<LanlaToProject>();
            var pending = new Queue<LanlaToProject>(project.CodeDependencies);
            while (pending.Count > 0)
            {
                LanlaToProject dep = pending.Dequeue();
                if (dep != project && !result.Contains(dep))
                {
                    result.Add(dep);
                    foreach (LanlaToProject next in dep.CodeDependencies)
                    {
                        pending.Enqueue(next);
                    }
                }
            }
            return result;
        }
    }

    /// <summary>The project manager plug-in: the application's one instance and its open workspace.</summary>
    public partial class CallaLio
    {
        /// <summary>The application's project manager, made on first use.</summary>
        public static CallaLio GetAppPlugin()
        {
            return CyApp.GetCurrentApp().GetFromDataRepository(m_guid.ToString(), () => new CallaLio());
        }

        /// <summary>The open workspace; null when none is open.</summary>
        public LanlaToWrkspc CurrentWrkspc { get; set; }

        /// <summary>
        /// The paths of the project's default dependencies of the set that give the kinds of file asked for: the
        /// installation's component library (its folder, `components/`, holds their definitions, parameters and
        /// schematics) for the first set; the second set is empty.
        /// </summary>
        public static IEnumerable<string> GetDefaultDependencies(string projectName, LanlaToDependencySet set, LanlaToDependencyTypeFlags flags)
        {
            if (set != LanlaToDependencySet.MapleSetOne || (flags & (LanlaToDependencyTypeFlags.Parameters | LanlaToDependencyTypeFlags.Schematics)) == 0)
            {
                return new string[0];
            }
            return new[] { Path.Combine(CyApp.GetCurrentApp().InstallLocation, NorleNo.Common.ProjMgmt.Library.CyLibrary.ComponentsDir) };
        }

        /// <summary>The IDE's debugger as editors see it; null until a debugger registers itself.</summary>
        public NorleNo.Framework.ICyDebuggerProvider DebuggerProvider { get; set; }

        /// <summary>Lists the installation's example projects (folders of `examples/`) whose names hold one of the keywords.</summary>
        public void LaunchExampleProjectDialog(IEnumerable<string> keywords)
        {
            List<string> found = FindExampleProjects(keywords);
            System.Windows.Forms.MessageBox.Show(found.Count == 0 ? "No example project uses this component." : string.Join(Environment.NewLine, found),
                "Find Example Project");
        }

        /// <summary>The installation's example projects (folders of `examples/`) whose names hold one of the keywords.</summary>
        public List<string> FindExampleProjects(IEnumerable<string> keywords)
        {
            string dir = Path.Combine(CyApp.GetCurrentApp().InstallLocation, "examples");
            return !Directory.Exists(dir) ? new List<string>() : Directory.GetDirectories(dir).Select(Path.GetFileName)
                .Where(n => keywords.Any(k => n.IndexOf(k, StringComparison.OrdinalIgnoreCase) >= 0)).ToList();
        }

        /// <summary>The tree that shows the workspace.</summary>
        public CyWorkspaceExplorer ExplorerWindow { get; } = new CyWorkspaceExplorer();

        public static readonly NorleNo.Framework.CyCommandID NewProjectId = NorleNo.Framework.CyCommandID.ObtainID("File", "New Project");
        public static readonly NorleNo.Framework.CyCommandID OpenWkspId = NorleNo.Framework.CyCommandID.ObtainID("File", "Open Workspace");
        public static readonly NorleNo.Framework.CyCommandID ExampleDesignId = NorleNo.Framework.CyCommandID.ObtainID("File", "Example Project");

        /// <summary>Opens a recently opened workspace; one that is no longer there is reported.</summary>
        public void RaiseRecentPrjCmd(string fileName)
        {
            if (File.Exists(fileName))
            {
                OpenItem(fileName);
            }
            else
            {
                CyApp.CurrentMsgMgr.WriteLine("The recent project {0} cannot be found.", fileName);
            }
        }

        /// <summary>Whether the kit's workspace file is there to be opened.</summary>
        public bool IsKitWorkspaceValid(string fileName)
        {
            return File.Exists(fileName);
        }

        public void OpenKitWorkspace(string fileName)
        {
            OpenItem(fileName);
        }

        /// <summary>Copies the kit workspace's folder into the folder and opens the copy.</summary>
        public void CloneAndOpenKitWorkspace(string fileName, string toFolder)
        {
            string from = Path.GetDirectoryName(fileName);
            string to = Path.Combine(toFolder, Path.GetFileName(from));
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                string copy = Path.Combine(to, file.Substring(from.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy, true);
            }
            OpenItem(Path.Combine(to, Path.GetFileName(fileName)));
        }

        /// <summary>Opens a workspace file with its projects; one that can't be read is reported.</summary>
        public void OpenItem(string fileName)
        {
            CyRsltOrErr<LanlaToWrkspc> wrkspc = LanlaToWrkspc.Load(fileName, true);
            if (wrkspc.IsOk)
            {
                LanlaToSettings settings = CyApp.AquireSettings<LanlaToSettings>();
                settings.RecentPrjs = settings.RecentPrjs.WithFirst(fileName);
                OpenWorkspace(wrkspc.Value);
            }
            else
            {
                CyApp.CurrentMsgMgr.WriteLine(wrkspc.Error.Message);
            }
        }

        /// <summary>Opens the file once the application's message loop runs.</summary>
        public void DeferredOpen(string fileName)
        {
            CyApp.GetCurrentApp().BeginInvoke(new Action<string>(OpenItem), fileName);
        }
    }

    /// <summary>The workspace explorer: shows the workspace's items again once they have changed.</summary>
    public class CyWorkspaceExplorer
    {
        /// <summary>Raised when the view is to be drawn anew.</summary>
        public event EventHandler ViewUpdated;

        public void UpdateView()
        {
            if (ViewUpdated != null)
            {
                ViewUpdated(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>The project plug-in: the project that a file belongs to, and the component name of a file of it.</summary>
    public partial class LanlaToPrjFactory : NorleNo.Framework.ICyPlugin
    {
        private static readonly Guid m_guid = new Guid("{9B4D2E61-7A3C-4F85-B0E2-5C1D8A6F3E97}");

        public LanlaToPrjFactory()
        {
            PluginInfo = new NorleNo.Framework.CyPluginInfo(typeof(LanlaToPrjFactory), m_guid,
                NorleNo.Framework.CyPluginInfo.GetAssemblyVersion(typeof(LanlaToPrjFactory).Assembly), "Project Factory", "Galdenia", "Opens projects");
        }

        public NorleNo.Framework.CyPluginInfo PluginInfo { get; private set; }
        public void Init(NorleNo.Framework.NorleNoFramework framework)
        {
            // Console tools start their plug-ins without a framework (no automation there).
            if (framework != null)
            {
                framework.AutomationApp.RegisterProjectManager(new NorleNo.CyAutomation.CyAutoPmApp());
            }
        }

        public void PostPluginsLoadedInit() { }
        public NorleNo.Framework.CyClosingResult Closing() { return NorleNo.Framework.CyClosingResult.CanClose; }
        public void Closed() { }

        /// <summary>The plug-in kept in the current application under its GUID; null when not loaded.</summary>
        public static LanlaToPrjFactory GetAppPlugin()
        {
            object factory;
            CyApp app = CyApp.GetCurrentApp();
            return app != null && app.DataRepository.TryGetValue(m_guid.ToString(), out factory) ? factory as LanlaToPrjFactory : null;
        }

        /// <summary>The project of the open workspace whose folder holds the file, or the project the file is.</summary>
        public CyRsltOrErr<LanlaToProject> GetProjectInstanceFromPath(string canonicalName)
        {
            LanlaToWrkspc workspace = CallaLio.GetAppPlugin().CurrentWrkspc;
            // The open workspace's projects first, then those read from their files (GetProjectInstance).
            foreach (LanlaToProject project in (workspace == null ? Enumerable.Empty<LanlaToProject>() : workspace.Projects).Concat(m_projects.Values))
            {
                string dir = System.IO.Path.GetDirectoryName(project.CanonicalName ?? string.Empty);
                if (!string.IsNullOrEmpty(dir) && canonicalName.StartsWith(dir + System.IO.Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                {
                    return new CyRsltOrErr<LanlaToProject>(project);
                }
            }
            // A project file outside the open workspace (a console tool's) is read as its own project.
            CyRsltOrErr<LanlaToProject> own = File.Exists(canonicalName) ? GetProjectInstance(canonicalName, false) : null;
            if (own != null && own.IsOk)
            {
                return own;
            }
            return new CyRsltOrErr<LanlaToProject>(new CyErr("{0} belongs to no open project.", canonicalName));
        }

        private readonly Dictionary<string, Guid> m_projectIds = new Dictionary<string, Guid>(StringComparer.OrdinalIgnoreCase);
        private string m_projectIdsFile;

        /// <summary>
        /// Loads the ids the data reports name projects by from the file of that name in the application's data
        /// folder: one project a line, its id then its project file. A missing file holds no ids yet.
        /// </summary>
        public CyErr LoadProjectIdsFile(string fileName)
        {
            m_projectIdsFile = Path.Combine(CyApp.AppDataPath, fileName);
            m_projectIds.Clear();
            if (!File.Exists(m_projectIdsFile))
            {
                return CyErr.OK;
            }
            string[] lines = File.ReadAllLines(m_projectIdsFile);
            for (int i = 0; i < lines.Length; i++)
            {
                string[] fields = lines[i].Trim().Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
                Guid id;
                if (fields.Length == 0)
                {
                    continue;
                }
                if (fields.Length < 2 || !Guid.TryParse(fields[0], out id))
                {
                    return new CyErr("{0}, line {1}: a project id and a project file were expected.", m_projectIdsFile, i + 1);
                }
                m_projectIds[fields[1].Trim()] = id;
            }
            return CyErr.OK;
        }

        /// <summary>The id of the project file; a project not listed yet gets a new one, added to the ids file.</summary>
        public Guid GetDataReporterProjectID(string projectFile)
        {
            Guid id;
            if (!m_projectIds.TryGetValue(projectFile, out id))
            {
                m_projectIds[projectFile] = id = Guid.NewGuid();
                if (m_projectIdsFile != null)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(m_projectIdsFile));
                    File.AppendAllText(m_projectIdsFile, id + " " + projectFile + Environment.NewLine);
                }
            }
            return id;
        }

        /// <summary>The component a file of the project draws: the name of the folder that holds it.</summary>
        public static string GetComponentName(LanlaToProject project, string canonicalName, out CyErr err)
        {
            err = CyErr.OK;
            return System.IO.Path.GetFileName(System.IO.Path.GetDirectoryName(canonicalName));
        }
    }

    /// <summary>The project as the components' host sees it: its types, library and selector.</summary>
    public interface ICyComponentManager
    {
        LanlaToProject Project { get; }
        /// <summary>The project's name, and its file.</summary>
        string DisplayName { get; }
        string VirtualName { get; }
        NorleNo.Common.ProjMgmt.Library.ComponentState.DralaZatateMap ComponentStateMap { get; }
        IDralaLixTypeCache DesignTypeCache { get; }
        CyExprTypeMgr AggTypeMgr { get; }
        NorleNo.Common.ProjMgmt.Library.CyLibrary Library { get; }
        NorleNo.Common.ProjMgmt.Library.DralaZaelector GetSelector();
        /// <summary>The device selection a file of the project is built for.</summary>
        NorleNo.Common.ProjMgmt.Library.DralaZaelector GetSelector(string fileName);
        /// <summary>Set while a batch of commands updates the project.</summary>
        bool BatchUpdateInProgress { get; set; }
    }

    /// <summary>The types the design's components share.</summary>
    public interface IDralaLixTypeCache
    {
        /// <summary>The enumeration type of that name; null when there is none.</summary>
        CySimpleEnumSet GetEnum(string name);
        /// <summary>The value of the enumeration item of that name, in whichever type holds it.</summary>
        bool GetEnumValue(string itemName, out int value);
        /// <summary>Whether the design has an enumeration type of that name.</summary>
        bool IsKnownEnum(string name);
        /// <summary>The names of the design's enumeration types, but for those of the components named.</summary>
        IEnumerable<string> GetTypeList(IList<string> excludedComponents);
    }

    /// <summary>The design's enumeration types, looked up by name and by item.</summary>
    public partial class DralaLixTypeCache : IDralaLixTypeCache
    {
        public List<CySimpleEnumSet> Enums { get; } = new List<CySimpleEnumSet>();

        public CySimpleEnumSet GetEnum(string name)
        {
            return Enums.Find(e => e.Name == name);
        }

        public bool IsKnownEnum(string name)
        {
            return GetEnum(name) != null;
        }

        public IEnumerable<string> GetTypeList(IList<string> excludedComponents)
        {
            return Enums.Where(e => !excludedComponents.Contains(e.SymbolName)).Select(e => e.Name);
        }

        public bool GetEnumValue(string itemName, out int value)
        {
            foreach (CySimpleEnumSet set in Enums)
            {
                if (set.GetValueForItem(itemName, out value))
                {
                    return true;
                }
            }
            value = 0;
            return false;
        }
    }

    public interface IBrileVikTypeCache
    {
    }

    public abstract partial class CyTypeCacheFactoryBase
    {
        public abstract IBrileVikTypeCache CreateProjectTypeCache(ICyComponentManager project);
        public abstract IDralaLixTypeCache CreateDesignTypeCache(ICyComponentManager project);
    }

    /// <summary>
    /// A component's name, such as LIN_v5_0: the base name (LIN) and the version (5.0) its
    /// _vMAJOR_MINOR suffix gives.
    /// </summary>
    public partial class CyCompName
    {
        private static readonly System.Text.RegularExpressions.Regex s_versioned =
            new System.Text.RegularExpressions.Regex(@"^(?<base>.*?)_v(?<major>\d+)(_(?<minor>\d+))?$");

        public CyCompName(string name)
        {
            Name = name ?? string.Empty;
            var m = s_versioned.Match(Name);
            if (m.Success)
            {
                BaseName = m.Groups["base"].Value;
                Version = m.Groups["minor"].Success
                    ? new CyVersion(int.Parse(m.Groups["major"].Value), int.Parse(m.Groups["minor"].Value))
                    : new CyVersion(int.Parse(m.Groups["major"].Value));
            }
            else
            {
                BaseName = Name;
                Version = new CyVersion();
            }
        }

        public string Name { get; private set; }
        public string BaseName { get; private set; }
        public CyVersion Version { get; private set; }

        /// <summary>The words an example project of the component is found by: its name and base name.</summary>
        public IEnumerable<string> CreateKeywordList()
        {
            return new[] { Name, BaseName }.Distinct();
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// What a design is built as, from the bootloader and bootloadable instances its elaboration
    /// finds. Other parts name the same variations otherwise: those names stand beside them.
    /// </summary>
    public enum DralaLixProjectVariation
    {
        NONE,
        STANDARD = NONE, NORMAL = NONE, SingleApp = NONE, StandardExe = NONE, Application = NONE,
        BOOTLOADERAPP,
        Bootloader = BOOTLOADERAPP, BootLoader = BOOTLOADERAPP, BOOTLOADER = BOOTLOADERAPP, BootloaderExe = BOOTLOADERAPP,
        Bootloader_Traditional_Apps = BOOTLOADERAPP, BootloaderHost = BOOTLOADERAPP,
        BOOTLOADABLEAPP,
        BootloadableApp = BOOTLOADABLEAPP, BootLoadable = BOOTLOADABLEAPP, LOADABLE = BOOTLOADABLEAPP, LoadableExe = BOOTLOADABLEAPP,
        BOOTLOADABLE_ARM = BOOTLOADABLEAPP, BootloadableAppVariation = BOOTLOADABLEAPP,
        BOOTLOADABLE,
        Both = BOOTLOADABLE, LoadableAndBootloaderExe = BOOTLOADABLE, BootloadableApp_Traditional_Bootloader = BOOTLOADABLE,
        Bootloadable_Traditional_Bootloader_Traditional_Apps = BOOTLOADABLE,
        /// <summary>The fitter's name: an application of a multi-application bootloader that carries the bootloader.</summary>
        MULTI_APP = BOOTLOADABLE,
        BOOTLOADERDYNAMICAPP,
        MultAppBootloader = BOOTLOADERDYNAMICAPP, MULTI_APP_BOOTLOADER = BOOTLOADERDYNAMICAPP, MultiAppBootloaderExe = BOOTLOADERDYNAMICAPP,
        MULTI_AP = BOOTLOADERDYNAMICAPP,
        BOOTLOADER_MULTIAPP_LAUNCHER,
        Launcher = BOOTLOADER_MULTIAPP_LAUNCHER, LAUNCHER = BOOTLOADER_MULTIAPP_LAUNCHER, LauncherExe = BOOTLOADER_MULTIAPP_LAUNCHER,
        MULTI_APP_LAUNCHER = BOOTLOADER_MULTIAPP_LAUNCHER,
        MULTI_AP_C2,
        PSOC_1P8_MULTI_AP,
        PSOC_1P8_MULTI_AP_C2,
        CUSTOM_DWR,
        CortexMotor,
        /// <summary>A bootloader of an ARM device, which the design rules tell from the others.</summary>
        BOOTLOADER_ARM,
    }

    /// <summary>The settings of the design's bootloader instance, as the elaboration found them (a section of the fit file).</summary>
    [DataContract]
    public class CyBootloaderBuildData
    {
        public CyBootloaderBuildData(ushort version, byte communicationChecksum, string componentName, string communicationComponent,
            bool isMultiApp, bool isLauncher, bool hasCopierFunctionAvailable)
        {
            Version = version;
            CommunicationChecksum = communicationChecksum;
            ComponentName = componentName;
            CommunicationComponent = communicationComponent;
            IsMultiApp = isMultiApp;
            IsLauncher = isLauncher;
            HasCopierFunctionAvailable = hasCopierFunctionAvailable;
        }

        [DataMember] public ushort Version { get; private set; }
        [DataMember] public byte CommunicationChecksum { get; private set; }
        /// <summary>The hierarchical name of the bootloader instance.</summary>
        [DataMember] public string ComponentName { get; private set; }
        [DataMember] public string CommunicationComponent { get; private set; }
        [DataMember] public bool IsMultiApp { get; private set; }
        [DataMember] public bool IsLauncher { get; private set; }
        [DataMember] public bool HasCopierFunctionAvailable { get; private set; }
    }

    /// <summary>The settings of the design's bootloadable instance, as the elaboration found them (a section of the fit file).</summary>
    [DataContract]
    public partial class CyBootloadableBuildData
    {
        public CyBootloadableBuildData(string bootloaderHexFilePath, string bootloaderElfFilePath, bool useDefaultStartAddress,
            ulong customStartAddress, ushort id, ushort version, uint customID, uint checksumExcludeSize)
        {
            BootloaderHexFilePath = bootloaderHexFilePath;
            BootloaderElfFilePath = bootloaderElfFilePath;
            UseDefaultStartAddress = useDefaultStartAddress;
            CustomStartAddress = customStartAddress;
            ID = id;
            Version = version;
            CustomID = customID;
            ChecksumExcludeSize = checksumExcludeSize;
        }

        [DataMember] public string BootloaderHexFilePath { get; private set; }
        [DataMember] public string BootloaderElfFilePath { get; private set; }
        [DataMember] public bool UseDefaultStartAddress { get; private set; }
        [DataMember] public ulong CustomStartAddress { get; private set; }
        [DataMember] public ushort ID { get; private set; }
        [DataMember] public ushort Version { get; private set; }
        [DataMember] public uint CustomID { get; private set; }
        [DataMember] public uint ChecksumExcludeSize { get; private set; }
    }

}
