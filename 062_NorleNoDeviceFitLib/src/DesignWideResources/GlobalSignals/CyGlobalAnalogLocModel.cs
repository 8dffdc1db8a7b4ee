// Written from its callers (part 022: the PSoC 3/5 analog locations, the PSoC 4 and MxS40 resource factories): the
// analog routing locations (analog globals, mux buses, local buses) a design may name by GUID, each with its name and
// short name.
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Framework;

namespace NorleNo.Device.FitLib.DesignWideResources.GlobalSignals
{
    /// <summary>The family's analog locations by GUID (none for a family that names none).</summary>
    public class CyGlobalAnalogLocModel : CyResourceModel
    {
        private readonly CyDictionary<string, CyPair<string, string>> m_locations;

        public CyGlobalAnalogLocModel(ICyResourceModelMgr dwrMgr, NorleNoFramework framework)
            : this(dwrMgr, framework, new CyDictionary<string, CyPair<string, string>>())
        {
        }

        /// <param name="locations">Each location's GUID with its name (First) and short name (Second).</param>
        protected CyGlobalAnalogLocModel(ICyResourceModelMgr dwrMgr, NorleNoFramework framework,
            CyDictionary<string, CyPair<string, string>> locations)
            : base(dwrMgr, framework)
        {
            m_locations = locations;
        }

        public override CyResourceType ResourceType
        {
            get { return CyResourceType.GLOBALSIGNALREF; }
        }

        public override string ResourceLocalizedName
        {
            get { return "Analog Locations"; }
        }

        public IEnumerable<string> LocationIDs
        {
            get { return m_locations.Keys; }
        }

        /// <summary>The location's name; empty for a GUID the family does not know.</summary>
        public string GetName(string locID)
        {
            CyPair<string, string> names;
            return locID != null && m_locations.TryGetValue(locID, out names) ? names.First : string.Empty;
        }

        /// <summary>The location's short name; empty for a GUID the family does not know.</summary>
        public string GetAbbrName(string locID)
        {
            CyPair<string, string> names;
            return locID != null && m_locations.TryGetValue(locID, out names) ? names.Second : string.Empty;
        }
    }
}
