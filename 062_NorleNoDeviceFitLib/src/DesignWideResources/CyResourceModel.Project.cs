// Written from their callers (part 022's clock, system, pin and analog models): what a design-wide resource model
// asks of the project beside its settings: the design's elaboration, its stored settings renamed or converted, and
// the project fully loaded.
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Model;

namespace NorleNo.Device.FitLib.DesignWideResources
{
    public abstract partial class CyResourceModel
    {
        /// <summary>The project's last elaboration (made now when there is none); null without a project or an elaborator.</summary>
        protected CyElabInfo GetElabInfo()
        {
            CyBGElaborator elaborator = CyBGElaborator.GetAppPlugin();
            LanlaToProjectPSoCExe project = OwningPrj;
            return elaborator != null && project != null ? elaborator.GetElabResultsForProject(project) : null;
        }

        /// <summary>Moves the entry of the old key (an instance renamed or pasted) to the new key; false when there is none.</summary>
        protected static bool UpdateKey(CyDictionary<string, CyResourceEntry> data, string oldKey, string newKey)
        {
            CyResourceEntry entry;
            if (data == null || oldKey == newKey || !data.TryGetValue(oldKey, out entry))
            {
                return false;
            }
            data.Remove(oldKey);
            data[newKey] = entry;
            return true;
        }

        /// <summary>Converts the model's settings saved by an older version (the data's version tells which); none in the base.</summary>
        public virtual void PerformDataFixup(ICyDWRDataFixup dataFixup)
        {
        }

        /// <summary>The project and all its documents are loaded; nothing in the base.</summary>
        public virtual void HandleProjectFullyLoaded()
        {
        }
    }
}
