// Written from its callers (008): the component library of the absent project manager.
using System;
using System.Collections.Generic;
using NorleNo.Common.Base;

namespace NorleNo.Common.ProjMgmt.Library
{
    public partial class CyLibrary
    {
        /// <summary>The component of that name for the device; null when the library has none (this library is loaded with none).</summary>
        public CyComponentMaster GetComponentMaster(string name, DralaZaelector selector)
        {
            return null;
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

    /// <summary>A component of the library: its files, one a representation.</summary>
    public partial class CyComponentMaster
    {
        private readonly Dictionary<NorleNo.Common.ProjMgmt.Model.CyComponentRepTypeEnum, string> m_files =
            new Dictionary<NorleNo.Common.ProjMgmt.Model.CyComponentRepTypeEnum, string>();

        /// <summary>The component's file of that kind; null when it has none.</summary>
        public string GetFileName(NorleNo.Common.ProjMgmt.Model.CyComponentRepTypeEnum type)
        {
            string fileName;
            return m_files.TryGetValue(type, out fileName) ? fileName : null;
        }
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
