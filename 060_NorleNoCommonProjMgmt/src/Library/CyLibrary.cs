// Written from its callers (008): the component library of the absent project manager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NorleNo.Common.Base;

namespace NorleNo.Common.ProjMgmt.Library
{
    /// <summary>
    /// The components the installation ships: one definition file each (`components/*.cycomp` in
    /// the install folder, XML: the component's name, its parameters with type, default, tab and
    /// validators, and its terminals), or a symbol file (`*.cysym`) made in the symbol editor.
    /// </summary>
    public partial class CyLibrary
    {
        /// <summary>The folder of the installation's component definitions.</summary>
        public const string ComponentsDir = "components";

        private static CyLibrary s_installed;
        private static string s_installedDir;
        private readonly List<CyComponentMaster> m_components = new List<CyComponentMaster>();

        /// <summary>The library of the components in the folder's definition files.</summary>
        public CyLibrary(string dir)
        {
            if (Directory.Exists(dir))
            {
                foreach (string file in Directory.GetFiles(dir, "*.cycomp").Concat(Directory.GetFiles(dir, "*.cysym")).OrderBy(f => f, StringComparer.Ordinal))
                {
                    m_components.Add(CyComponentMaster.Load(file));
                }
            }
        }

        /// <summary>This library's components and those of the folder (a project's own components, drawn in its folder).</summary>
        public CyLibrary WithComponentsOf(string dir)
        {
            var library = new CyLibrary(dir);
            library.m_components.AddRange(m_components.Where(c => library.m_components.All(own => own.Name != c.Name)));
            return library;
        }

        /// <summary>The library of the current application's installation (loaded once for each).</summary>
        public static CyLibrary Installed
        {
            get
            {
                string dir = Path.Combine(CyApp.GetCurrentApp().InstallLocation, ComponentsDir);
                if (s_installed == null || s_installedDir != dir)
                {
                    s_installed = new CyLibrary(dir);
                    s_installedDir = dir;
                }
                return s_installed;
            }
        }

        public IEnumerable<CyComponentMaster> Components
        {
            get { return m_components; }
        }

        /// <summary>The newest version the library holds of the component (its name without the version); null when it holds none.</summary>
        public NorleNo.Common.ProjMgmt.Model.CyCompName GetLastestComponent(string baseName)
        {
            NorleNo.Common.ProjMgmt.Model.CyCompName latest = null;
            foreach (CyComponentMaster master in m_components)
            {
                var name = new NorleNo.Common.ProjMgmt.Model.CyCompName(master.Name);
                if (string.Equals(name.BaseName, baseName, StringComparison.OrdinalIgnoreCase) && (latest == null || name.CompareTo(latest) > 0))
                {
                    latest = name;
                }
            }
            return latest;
        }

        /// <summary>The component of that name for the device; null when the library has none.</summary>
        public CyComponentMaster GetComponentMaster(string name, DralaZaelector selector)
        {
            return m_components.Find(c => string.Equals(c.Name, name, StringComparison.Ordinal));
        }

        /// <summary>The device selection and file of the component whose file is named.</summary>
        public NorleNo.Common.Base.CyErr GetComponentSelector(string canonicalName, out DralaZaelector selector, out string fullFileName)
        {
            selector = new DralaZaelector();
            fullFileName = canonicalName;
            return NorleNo.Common.Base.CyErr.OK;
        }

        /// <summary>The folder where the component's file of that kind goes: the folder of its file.</summary>
        public static string GetFileDir(string fullFileName, NorleNo.Common.ProjMgmt.Model.CyComponentRepTypeEnum type, DralaZaelector selector,
            NorleNo.Common.ProjMgmt.Model.ICyComponentManager project)
        {
            return System.IO.Path.GetDirectoryName(fullFileName);
        }
    }

    /// <summary>A component of the library: its files, one a representation, and its definition.</summary>
    public partial class CyComponentMaster
    {
        private readonly Dictionary<NorleNo.Common.ProjMgmt.Model.CyComponentRepTypeEnum, string> m_files =
            new Dictionary<NorleNo.Common.ProjMgmt.Model.CyComponentRepTypeEnum, string>();

        /// <summary>The component's name (NAME_vMAJOR_MINOR).</summary>
        public string Name { get; private set; }

        /// <summary>The name its instances take, numbered (LIN gives LIN_1).</summary>
        public string DefaultInstanceName { get; private set; }

        /// <summary>What implements the component besides its files, as its definition says (API: the API its customizer generates); null when nothing.</summary>
        public string Implementation { get; private set; }

        public List<CyComponentParam> Params { get; } = new List<CyComponentParam>();

        public List<CyComponentTerminal> Terminals { get; } = new List<CyComponentTerminal>();

        /// <summary>The definition in the file: its representations are the files it names beside it.</summary>
        public static CyComponentMaster Load(string file)
        {
            if (string.Equals(Path.GetExtension(file), ".cysym", StringComparison.OrdinalIgnoreCase))
            {
                // A component drawn in the symbol editor: its symbol file holds its parameters.
                var drawn = new CyComponentMaster { Name = Path.GetFileNameWithoutExtension(file) };
                drawn.DefaultInstanceName = drawn.Name;
                drawn.m_files[NorleNo.Common.ProjMgmt.Model.CyComponentRepTypeEnum.SYMBOL] = file;
                return drawn;
            }
            XElement root = XDocument.Load(file).Root;
            var master = new CyComponentMaster
            {
                Name = (string)root.Attribute("name"),
                DefaultInstanceName = (string)root.Attribute("instanceName") ?? (string)root.Attribute("name"),
                Implementation = (string)root.Attribute("implementation"),
            };
            master.m_files[NorleNo.Common.ProjMgmt.Model.CyComponentRepTypeEnum.SYMBOL] = file;
            foreach (XElement rep in root.Elements("file"))
            {
                master.m_files[(NorleNo.Common.ProjMgmt.Model.CyComponentRepTypeEnum)Enum.Parse(typeof(NorleNo.Common.ProjMgmt.Model.CyComponentRepTypeEnum),
                    (string)rep.Attribute("type"))] = Path.Combine(Path.GetDirectoryName(file), (string)rep.Attribute("name"));
            }
            foreach (XElement p in root.Elements("param"))
            {
                master.Params.Add(new CyComponentParam
                {
                    Name = (string)p.Attribute("name"),
                    Type = (string)p.Attribute("type") ?? "string",
                    Value = (string)p.Attribute("value") ?? string.Empty,
                    Tab = (string)p.Attribute("tab") ?? "Basic",
                    Category = (string)p.Attribute("category") ?? "Misc",
                    Description = (string)p.Attribute("description") ?? string.Empty,
                    Visible = (bool?)p.Attribute("visible") ?? true,
                    ReadOnly = (bool?)p.Attribute("readOnly") ?? false,
                    Validators = p.Elements("validator").Select(v => Tuple.Create((string)v.Attribute("expr"), (string)v.Attribute("message"))).ToList(),
                });
            }
            foreach (XElement t in root.Elements("terminal"))
            {
                master.Terminals.Add(new CyComponentTerminal
                {
                    Name = (string)t.Attribute("name"),
                    Direction = (string)t.Attribute("direction") ?? "input",
                    Type = (string)t.Attribute("type") ?? "digital",
                });
            }
            return master;
        }

        /// <summary>Whether the component has an implementation (a schematic, Verilog, or the API its definition names) beside its symbol.</summary>
        public bool HasImplementationRep()
        {
            return !string.IsNullOrEmpty(Implementation) || m_files.ContainsKey(NorleNo.Common.ProjMgmt.Model.CyComponentRepTypeEnum.SCHEMATIC) ||
                m_files.ContainsKey(NorleNo.Common.ProjMgmt.Model.CyComponentRepTypeEnum.VERILOG);
        }

        /// <summary>Whether the component has a file of that kind.</summary>
        public bool HasRepresentation(NorleNo.Common.ProjMgmt.Model.CyComponentRepTypeEnum type)
        {
            return m_files.ContainsKey(type);
        }

        /// <summary>The component's file of that kind; null when it has none.</summary>
        public string GetFileName(NorleNo.Common.ProjMgmt.Model.CyComponentRepTypeEnum type)
        {
            string fileName;
            return m_files.TryGetValue(type, out fileName) ? fileName : null;
        }
    }

    /// <summary>The documentation of a component: its datasheet, the PDF beside its definition.</summary>
    public class CyCompDoc
    {
        private readonly NorleNo.Common.ProjMgmt.Model.CyCompName m_componentName;
        private readonly DralaZaelector m_compSel;
        private readonly NorleNo.Common.ProjMgmt.Model.ICyComponentManager m_project;

        public CyCompDoc(NorleNo.Common.ProjMgmt.Model.CyCompName componentName, DralaZaelector compSel, NorleNo.Common.ProjMgmt.Model.ICyComponentManager project)
        {
            m_componentName = componentName;
            m_compSel = compSel;
            m_project = project;
        }

        public virtual string Path
        {
            get
            {
                CyComponentMaster master = m_project == null || m_project.Library == null ? null :
                    m_project.Library.GetComponentMaster(m_componentName.Name, m_compSel);
                string definition = master == null ? null : master.GetFileName(NorleNo.Common.ProjMgmt.Model.CyComponentRepTypeEnum.SYMBOL);
                return definition == null ? null : System.IO.Path.ChangeExtension(definition, ".pdf");
            }
        }
    }

    /// <summary>A parameter of a component's definition: type name (the expression types'), default expression, validators (expression, message).</summary>
    public class CyComponentParam
    {
        public string Name { get; set; }
        public string Type { get; set; }
        public string Value { get; set; }
        public string Tab { get; set; }
        public string Category { get; set; }
        public string Description { get; set; }
        public bool Visible { get; set; }
        public bool ReadOnly { get; set; }
        public List<Tuple<string, string>> Validators { get; set; }
    }

    /// <summary>A terminal of a component's definition: name, direction (input, output, inout), type (digital, analog).</summary>
    public class CyComponentTerminal
    {
        public string Name { get; set; }
        public string Direction { get; set; }
        public string Type { get; set; }
    }

    /// <summary>
    /// The project's device selection: the device, or as much of it as is chosen (family, series,
    /// architecture, die).
    /// </summary>
    public partial class DralaZaelector
    {
        public NorleNo.Common.Db.DeviceDb.Catalog.ICyDcDevice Device { get; set; }
        public NorleNo.Common.Db.DeviceDb.Catalog.ICyDcMarketingFamily DeviceFamily { get; set; }
        public NorleNo.Common.Db.DeviceDb.Catalog.ICyDcMarketingSeries DeviceSeries { get; set; }
        public NorleNo.Common.Db.DeviceDb.Catalog.ICyDcHardwareArchitecture DeviceArchitecture { get; set; }
        public NorleNo.Common.Db.DeviceDb.Catalog.ICyDcHardwareDie DeviceDie { get; set; }
    }
}

namespace NorleNo.Common.ProjMgmt.Library.ComponentState
{
    /// <summary>What a component's state depends on: the project's device selection.</summary>
    public partial class DralaZatateSelector
    {
        public DralaZatateSelector(NorleNo.Common.ProjMgmt.Library.DralaZaelector selector)
        {
            Selector = selector;
        }

        public NorleNo.Common.ProjMgmt.Library.DralaZaelector Selector { get; private set; }

        /// <summary>The legacy name of the selected family; empty when none is selected.</summary>
        public string FamilyName
        {
            get
            {
                var family = Selector == null ? null : (Selector.DeviceFamily ?? (Selector.DeviceSeries == null ? null : Selector.DeviceSeries.MarketingFamily));
                return family == null ? string.Empty : family.LegacyName;
            }
        }
    }

    public enum DralaZatateNameType
    {
        STATE_PRODUCTION,
        STATE_PROTOTYPE,
        STATE_OBSOLETE,
        STATE_INCOMPATIBLE,
        // A rule the user sets: the component shown, hidden, or as its state gives.
        On,
        Off,
        Default,
    }

    /// <summary>A component's state for the families it names (all families when it names none).</summary>
    public partial class DralaZatateRule
    {
        public DralaZatateRule(string componentName, DralaZatateNameType type, IEnumerable<string> families)
        {
            ComponentName = componentName;
            Type = type;
            Families = new List<string>(families ?? new string[0]);
        }

        public string ComponentName { get; private set; }
        public DralaZatateNameType Type { get; private set; }
        public List<string> Families { get; private set; }
    }

    /// <summary>The components' states, as the library declares them.</summary>
    public class DralaZatateMap
    {
        private readonly List<DralaZatateRule> m_rules = new List<DralaZatateRule>();

        public void Add(DralaZatateRule rule)
        {
            m_rules.Add(rule);
        }

        /// <summary>The rule of the component that applies to the selected family; null when none does.</summary>
        public CyErr GetComponentState(string componentName, DralaZatateSelector selector, NorleNo.Common.ProjMgmt.Library.CyLibrary library, out DralaZatateRule rule)
        {
            rule = m_rules.Find(r => string.Equals(r.ComponentName, componentName, StringComparison.OrdinalIgnoreCase) &&
                (r.Families.Count == 0 || r.Families.Contains(selector.FamilyName)));
            return CyErr.OK;
        }
    }
}
