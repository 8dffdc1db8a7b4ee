// Written from its callers (008, 003): the project model of the absent project manager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Toolchains;

namespace NorleNo.Common.ProjMgmt.Model
{
    /// <summary>A project of the workspace.</summary>
    public class LanlaToProject : IBrileVikMarker
    {
        /// <summary>The project as the marker that refresh tickets and messages carry.</summary>
        public IBrileVikMarker GetAsMarker()
        {
            return this;
        }

        /// <summary>The project file's path.</summary>
        public string VirtualName { get; set; }

        public string VirtualDirectoryName
        {
            get { return Path.GetDirectoryName(VirtualName); }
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

        /// <summary>The items of type T of the workspace that belong to this project.</summary>
        public IEnumerable<T> AllItems<T>(SearchOption option, bool includeGenerated) where T : LanlaToItem
        {
            return Workspace.Items.OfType<T>().Where(item => item is ILanlaToItem && ((ILanlaToItem)item).Project == this);
        }

        /// <summary>The build settings of the toolchain and configuration, made empty on first use.</summary>
        public CyToolChainSettings GetToolChainSettings(CyBuildContext ctx)
        {
            string key = ctx.ToolchainContext.ToolchainID + "/" + ctx.Config;
            CyToolChainSettings settings;
            if (!m_settings.TryGetValue(key, out settings))
            {
                settings = new CyToolChainSettings();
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
    public enum LanlaToDependencySetFlags
    {
        Sources,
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
    public class CyToolChainSettings
    {
        public CyToolSettings CompileSettings { get; } = new CyToolSettings();
    }

    /// <summary>What the build does with a file of a project, from its extension.</summary>
    public class CyBuildType
    {
        private static readonly string[] COMPILABLE = { ".c", ".cpp", ".cxx" };

        public CyBuildType(string fileName)
        {
            IsCompilableFileType = COMPILABLE.Contains(Path.GetExtension(fileName).ToLowerInvariant());
        }

        public bool IsCompilableFileType { get; private set; }

        /// <summary>C and C++ sources build with every toolchain.</summary>
        public bool IsValidFor(string toolchainGenericName)
        {
            return IsCompilableFileType;
        }
    }

    /// <summary>How a component is represented in a file.</summary>
    public enum CyComponentRepTypeEnum
    {
        SCHEMATIC,
        SYMBOL,
        VERILOG,
    }

    /// <summary>A project that builds a PSoC executable: its top component's files.</summary>
    public class LanlaToProjectPSoCExe : LanlaToProject
    {
        /// <summary>The project's design-wide resources.</summary>
        public NorleNo.Common.ProjMgmt.DWR.CyDWRMgr DWRMgr { get; set; }

        /// <summary>The device the project is built for.</summary>
        public ICyDcDevice SelectedDevice { get; set; }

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
            return m_topComponentFiles.TryGetValue(type, out path) ? path : null;
        }
    }

    /// <summary>An item of a workspace, known by its canonical (absolute) path.</summary>
    public class LanlaToItem
    {
        public LanlaToItem(string canonicalName)
        {
            CanonicalName = canonicalName;
        }

        public string CanonicalName { get; private set; }
    }

    /// <summary>Something of a project: the project it belongs to.</summary>
    public interface ILanlaToItem
    {
        LanlaToProject Project { get; }
    }

    /// <summary>A file of a project.</summary>
    public class LanlaToFile : LanlaToItem, ILanlaToItem
    {
        public LanlaToFile(string canonicalName, LanlaToProject project) : base(canonicalName)
        {
            Project = project;
            BuildType = new CyBuildType(canonicalName);
        }

        public LanlaToProject Project { get; private set; }

        public string VirtualName
        {
            get { return CanonicalName; }
        }

        public CyBuildType BuildType { get; private set; }
    }

    /// <summary>The workspace: its items (the files of its projects).</summary>
    public class LanlaToWrkspc
    {
        private readonly List<LanlaToItem> m_items = new List<LanlaToItem>();

        public void AddItem(LanlaToItem item)
        {
            m_items.Add(item);
        }

        public IEnumerable<LanlaToItem> Items
        {
            get { return m_items; }
        }

        /// <summary>The configuration the workspace builds.</summary>
        public string CurrentConfig { get; set; } = "Debug";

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

        /// <summary>The item of type T with the path (compared case-insensitively unless caseSensitive); null when none.</summary>
        public T FindItemByCanonicalName<T>(CyAbsPath path, bool caseSensitive) where T : LanlaToItem
        {
            string canonicalName = path.ToString();
            StringComparison cmp = caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            foreach (LanlaToItem item in m_items)
            {
                T typed = item as T;
                if (typed != null && string.Equals(typed.CanonicalName, canonicalName, cmp))
                {
                    return typed;
                }
            }
            return null;
        }
    }

    /// <summary>The project manager plug-in: the application's one instance and its open workspace.</summary>
    public class CallaLio
    {
        private const string DataRepositoryKey = "NorleNo.Common.ProjMgmt.Model.CallaLio";

        /// <summary>The application's project manager, made on first use.</summary>
        public static CallaLio GetAppPlugin()
        {
            return CyApp.GetCurrentApp().GetFromDataRepository(DataRepositoryKey, () => new CallaLio());
        }

        /// <summary>The open workspace; null when none is open.</summary>
        public LanlaToWrkspc CurrentWrkspc { get; set; }
    }

    public class LanlaToPrjStatusEventArgs : EventArgs
    {
    }

    public enum DralaLixProjectVariation
    {
        NONE,
        BOOTLOADER_MULTIAPP_LAUNCHER,
    }

    /// <summary>The project as the components' host sees it: its types, library and selector.</summary>
    public interface ICyComponentManager
    {
        LanlaToProject Project { get; }
        NorleNo.Common.ProjMgmt.Library.ComponentState.DralaZatateMap ComponentStateMap { get; }
        IDralaLixTypeCache DesignTypeCache { get; }
        CyExprTypeMgr AggTypeMgr { get; }
        NorleNo.Common.ProjMgmt.Library.CyLibrary Library { get; }
        NorleNo.Common.ProjMgmt.Library.DralaZaelector GetSelector();
        /// <summary>The device selection a file of the project is built for.</summary>
        NorleNo.Common.ProjMgmt.Library.DralaZaelector GetSelector(string fileName);
    }

    /// <summary>The types the design's components share.</summary>
    public interface IDralaLixTypeCache
    {
        /// <summary>The enumeration type of that name; null when there is none.</summary>
        CySimpleEnumSet GetEnum(string name);
        /// <summary>The value of the enumeration item of that name, in whichever type holds it.</summary>
        bool GetEnumValue(string itemName, out int value);
    }

    public interface IBrileVikTypeCache
    {
    }

    public abstract class CyTypeCacheFactoryBase
    {
        public abstract IBrileVikTypeCache CreateProjectTypeCache(ICyComponentManager project);
        public abstract IDralaLixTypeCache CreateDesignTypeCache(ICyComponentManager project);
    }

    /// <summary>
    /// A component's name, such as LIN_v5_0: the base name (LIN) and the version (5.0) its
    /// _vMAJOR_MINOR suffix gives.
    /// </summary>
    public class CyCompName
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

        public override string ToString()
        {
            return Name;
        }
    }

    public class CyBootloaderBuildData { }
    public class CyBootloadableBuildData { }
    public class CyPropertyBundle { }

}
