// Written from its callers (055): what the project-manager command line asks of the component
// library, the customizer builder and the project's automation proxy.
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Framework;

namespace NorleNo.Common.ProjMgmt.Library
{
    public partial class CyLibrary
    {
        /// <summary>The component master of that name and version for the selection.</summary>
        public CyComponentMaster GetComponentMaster(CyCompName name, DralaZaelector selector)
        {
            return GetComponentMaster(name.Name, selector);
        }
    }

    public partial class DralaZaelector
    {
        /// <summary>A selection that asks only whether a component exists.</summary>
        public static readonly DralaZaelector EXIST_SELECTOR = new DralaZaelector();

        public DralaZaelector()
        {
        }

        public DralaZaelector(ICyDcDevice device)
        {
            Device = device;
            if (device != null)
            {
                DeviceSeries = device.MarketingSeries;
            }
        }
    }
}

namespace NorleNo.Common.ProjMgmt.Library.ComponentState
{
    /// <summary>How severe a component's state is on the selected device.</summary>
    public enum DralaZatateMessageType
    {
        None,
        Warning,
        Error,
    }

    public partial class DralaZatateSelector
    {
        public DralaZatateSelector(ICyDcDevice device) : this(new NorleNo.Common.ProjMgmt.Library.DralaZaelector(device))
        {
        }
    }

    public partial class DralaZatateRule
    {
        /// <summary>An obsolete or incompatible component is an error; a prototype a warning.</summary>
        public DralaZatateMessageType Severity
        {
            get
            {
                switch (Type)
                {
                    case DralaZatateNameType.STATE_OBSOLETE:
                    case DralaZatateNameType.STATE_INCOMPATIBLE:
                        return DralaZatateMessageType.Error;
                    case DralaZatateNameType.STATE_PROTOTYPE:
                        return DralaZatateMessageType.Warning;
                    default:
                        return DralaZatateMessageType.None;
                }
            }
        }
    }
}

namespace NorleNo.Common.ProjMgmt.Model
{
    /// <summary>The component library projects' tools.</summary>
    public static class LanlaToComponentMgr
    {
        /// <summary>
        /// Compiles the customizer sources (.cs files) of the library project's components into the
        /// project's customizer library, ProjectName.dll beside the project file, against the
        /// customizer API and the libraries of bin/.
        /// </summary>
        public static CyErr CreatePreBuildCustomizer(LanlaToProject project)
        {
            string[] sources = project.AllItems<LanlaToFile>(SearchOption.AllDirectories, false)
                .Select(f => f.VirtualName).Where(f => string.Equals(Path.GetExtension(f), ".cs", StringComparison.OrdinalIgnoreCase)).ToArray();
            if (sources.Length == 0)
            {
                return CyErr.Ok;
            }
            string binDir = Path.GetDirectoryName(typeof(LanlaToComponentMgr).Assembly.Location);
            var options = new CompilerParameters { OutputAssembly = Path.Combine(project.VirtualDirectoryName, project.DisplayName + ".dll") };
            options.ReferencedAssemblies.AddRange(new[] { "System.dll", "System.Core.dll", "System.Drawing.dll", "System.Windows.Forms.dll", "System.Xml.dll" });
            options.ReferencedAssemblies.AddRange(Directory.GetFiles(binDir, "NorleNo.*.dll"));
            using (CodeDomProvider provider = CodeDomProvider.CreateProvider("CSharp"))
            {
                CompilerResults results = provider.CompileAssemblyFromFile(options, sources);
                if (results.Errors.HasErrors)
                {
                    CompilerError first = results.Errors.Cast<CompilerError>().First(e => !e.IsWarning);
                    return new CyErr("{0}({1}): {2}", first.FileName, first.Line, first.ErrorText);
                }
            }
            Console.WriteLine("Customizer built: {0}", options.OutputAssembly);
            return CyErr.Ok;
        }
    }
}

namespace NorleNo.Common.ProjMgmt.Customizer
{
    /// <summary>The plug-in that loads the components' customizer libraries.</summary>
    public class CyCustomizerLoader : ICyPlugin
    {
        private static readonly Guid m_guid = new Guid("{2D7A9C41-6E3B-4B58-9F10-A4C8E2D7B596}");

        public CyPluginInfo PluginInfo
        {
            get { return new CyPluginInfo(typeof(CyCustomizerLoader), m_guid, CyPluginInfo.GetAssemblyVersion(typeof(CyCustomizerLoader).Assembly), "Customizer Loader", "Galdenia", "Loads component customizers"); }
        }

        public void Init(NorleNoFramework framework) { }
        public void PostPluginsLoadedInit() { }
        public CyClosingResult Closing() { return CyClosingResult.Ok; }
        public void Closed() { }

        /// <summary>The loader kept in the current application; null when not loaded.</summary>
        public static CyCustomizerLoader GetAppPlugin()
        {
            object loader;
            CyApp app = CyApp.GetCurrentApp();
            return app != null && app.DataRepository.TryGetValue(m_guid.ToString(), out loader) ? loader as CyCustomizerLoader : null;
        }
    }
}

namespace NorleNo.CyAutomation
{
    /// <summary>A design project as automation sees it.</summary>
    public partial class CyAutoPmDsnPrj
    {
        private static readonly string[] IDES = { "EWA", "Eclipse", "uVision" };
        private readonly LanlaToProject m_project;

        public CyAutoPmDsnPrj(LanlaToProject project)
        {
            m_project = project;
        }

        /// <summary>
        /// Exports the project to the IDE. The export takes the sources the build generates, so
        /// it runs only once the project has been built (which takes the fitter program).
        /// </summary>
        public CyAutoErr ExportPrj(CyAutoPmIdeExportInfo info, bool unattended)
        {
            if (!IDES.Contains(info.Ide, StringComparer.OrdinalIgnoreCase))
            {
                return new CyAutoErr("'{0}' is no IDE to export to (EWA, Eclipse, uVision).", info.Ide);
            }
            return new CyAutoErr("Project '{0}' has no build output to export to {1}.", m_project.DisplayName, info.Ide);
        }
    }
}

namespace NorleNo.Common.ProjMgmt.DatasheetGen
{
    /// <summary>Draws the sheets of a schematic, for a datasheet.</summary>
    public interface ICySchematicImageProvider
    {
        /// <summary>The images of the sheets whose indexes are keys of indexes.</summary>
        CyErr GetImages(string schemFile, Dictionary<int, string> indexes, Dictionary<int, System.Drawing.Image> images);
    }
}

namespace NorleNo.Common.ProjMgmt.Model
{
    /// <summary>Names the components a schematic uses.</summary>
    public interface ICyGetUsedComponentNames
    {
        IEnumerable<string> UsedComponents(string canonicalScmFile);
    }

    /// <summary>A project was added to (IsAdd) or removed from the workspace.</summary>
    public class LanlaToPrjStatusEventArgs : EventArgs
    {
        public LanlaToPrjStatusEventArgs(LanlaToProject project, bool isAdd)
        {
            Project = project;
            IsAdd = isAdd;
        }

        public LanlaToProject Project { get; private set; }
        public bool IsAdd { get; private set; }
    }

    public partial class CallaLio
    {
        /// <summary>Raised when a project is loaded into the open workspace or unloaded from it.</summary>
        public event EventHandler<LanlaToPrjStatusEventArgs> EventProjectLoadedUnloaded;

        internal void RaiseProjectLoadedUnloaded(LanlaToProject project, bool isAdd)
        {
            EventHandler<LanlaToPrjStatusEventArgs> handler = EventProjectLoadedUnloaded;
            if (handler != null)
            {
                handler(this, new LanlaToPrjStatusEventArgs(project, isAdd));
            }
        }

        /// <summary>Who draws the schematics' sheets for datasheets.</summary>
        public NorleNo.Common.ProjMgmt.DatasheetGen.ICySchematicImageProvider SchematicImageProvider { get; private set; }

        public void RegisterSchematicImageProvider(NorleNo.Common.ProjMgmt.DatasheetGen.ICySchematicImageProvider provider)
        {
            SchematicImageProvider = provider;
        }

        /// <summary>Who names the components a schematic uses.</summary>
        public ICyGetUsedComponentNames UsedComponentProvider { get; private set; }

        public void RegisterUsedComponentProvider(ICyGetUsedComponentNames provider)
        {
            UsedComponentProvider = provider;
        }
    }

    public partial class LanlaToProject
    {
        /// <summary>The project a refresh ticket's marker stands for; null when it is none.</summary>
        public static LanlaToProject GetAsProject(IBrileVikMarker marker)
        {
            return marker as LanlaToProject;
        }
    }

    /// <summary>The component types a project knows (its libraries' types).</summary>
    public class BrileVikTypeCache : IBrileVikTypeCache
    {
        public BrileVikTypeCache(ICyComponentManager project)
        {
            Project = project;
        }

        public ICyComponentManager Project { get; private set; }
    }

    public abstract partial class CyTypeCacheFactoryBase : ICyPlugin
    {
        private static readonly Guid m_guid = new Guid("{8F1C6A3D-2B7E-4D94-A05C-E3B9D1F7C628}");

        public CyPluginInfo PluginInfo
        {
            get { return new CyPluginInfo(GetType(), m_guid, CyPluginInfo.GetAssemblyVersion(GetType().Assembly), "Type Cache Factory", "Galdenia", "Makes the projects' type caches"); }
        }

        public void Init(NorleNoFramework framework) { }
        public void PostPluginsLoadedInit() { }
        public CyClosingResult Closing() { return CyClosingResult.Ok; }
        public void Closed() { }

        /// <summary>The factory kept in the current application; null when not loaded.</summary>
        public static CyTypeCacheFactoryBase GetAppPlugin()
        {
            object factory;
            CyApp app = CyApp.GetCurrentApp();
            return app != null && app.DataRepository.TryGetValue(m_guid.ToString(), out factory) ? factory as CyTypeCacheFactoryBase : null;
        }
    }
}

namespace NorleNo.Common.ProjMgmt.Model
{
    public partial class DralaLixTypeCache
    {
        public DralaLixTypeCache()
        {
        }

        /// <summary>The design types of the project (the type-cache factory makes one per project).</summary>
        public DralaLixTypeCache(ICyComponentManager project)
        {
            Project = project;
        }

        public ICyComponentManager Project { get; private set; }
    }
}
