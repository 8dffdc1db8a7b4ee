// Written from its callers (parts 022 and 033: the families' resource factories make it, the PSoC 4 clock panels ask
// for the boot component's version, the watchdog clock's check and 026's component update tool for the components'
// validity): the design-wide components. Only the members the callers use.
using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Framework;

namespace NorleNo.Device.FitLib.DesignWideResources.Components
{
    /// <summary>
    /// The design-wide components: one instance a component (the boot component, the low-frequency clock, ...), kept
    /// in the design-wide resources rather than in a schematic. The section DesignWideComponents stores the version
    /// selected of each: the component's base name as key, its name with version as value (cy_boot = cy_boot_v5_0).
    /// </summary>
    public class DralaZaModel : CyResourceModel, IDralaZaModel
    {
        /// <summary>The boot component's base name.</summary>
        public const string BOOT_COMPONENT = "cy_boot";

        public DralaZaModel(ICyResourceModelMgr dwrMgr, NorleNoFramework framework)
            : base(dwrMgr, framework)
        {
        }

        public override CyResourceType ResourceType
        {
            get { return CyResourceType.DESIGN_WIDE_RESOURCE_COMPONENTS; }
        }

        /// <summary>The selected components the device can use, by base name.</summary>
        public IDictionary<string, CyCompName> GetSelectedSupportedComponents()
        {
            var selected = new Dictionary<string, CyCompName>();
            foreach (KeyValuePair<string, CyResourceEntry> entry in GetStoredData(CyResourceDWRKey.DesignWideComponents))
            {
                var name = new CyCompName(entry.Value.Value);
                if (CyCompName.IsValidName(name.Name) && IsSupported(name))
                {
                    selected[name.BaseName] = name;
                }
            }
            return selected;
        }

        /// <summary>The boot component's selected version; null when none is selected.</summary>
        public CyCompName GetSelectedBootVersion()
        {
            CyCompName boot;
            return GetSelectedSupportedComponents().TryGetValue(BOOT_COMPONENT, out boot) ? boot : null;
        }

        /// <summary>
        /// For each design-wide component, whether the design can use it: the device must support it, and the design's
        /// own instances of that component must be of the same version.
        /// </summary>
        public IDictionary<CyCompName, CyErr> CheckIsValid(ISet<CyCompName> designComps, IEnumerable<CyCompName> dwComps)
        {
            var errs = new Dictionary<CyCompName, CyErr>();
            foreach (CyCompName dwComp in dwComps)
            {
                CyCompName other = designComps.FirstOrDefault(c => c.BaseName == dwComp.BaseName && c.Name != dwComp.Name);
                if (!IsSupported(dwComp))
                {
                    errs[dwComp] = new CyErr("{0} is not supported by the selected device.", dwComp.Name);
                }
                else if (other != null)
                {
                    errs[dwComp] = new CyErr("The design uses {0}, another version of {1}.", other.Name, dwComp.Name);
                }
                else
                {
                    errs[dwComp] = CyErr.Ok;
                }
            }
            return errs;
        }

        private bool IsSupported(CyCompName name)
        {
            ICyDcDevice device = DWRMgr != null ? DWRMgr.SelectedDevice : null;
            return device == null || device.IsLegalComponentForPart(name, false);
        }
    }
}
