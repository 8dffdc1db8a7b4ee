/*
 * Keeps per-id DMA priorities in the stored data under DMA_PRIORITY_KEY as strings, where a
 * missing entry means default. SetPriority edits that dictionary and pushes it to the resource
 * manager only when something changed. GetPriority reads it back the same way.
 */
using System.Collections.Generic;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.DMA;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Framework;
using NorleNo.Common.ProjMgmt.DWR;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.DMA
{
    internal class CyP35DMAModel : CyDMAModel
    {
        public CyP35DMAModel(ICyResourceModelMgr dwrMgr, NorleNoFramework framework)
            : base(dwrMgr, framework)
        {
        }

        public override void SetPriority(string id, CyPriority priority)
        {
            CyDictionary<string, CyResourceEntry> entities = GetStoredData(CyResourceDWRKey.DMA_PRIORITY_KEY);
            bool dirty = false;
            // A default priority is stored by removing the entry. For example, setting id "x" to
            // priority 2 when "2" is already stored leaves dirty false, and nothing is written.
            if (priority.IsDefault)
            {
                dirty = entities.Remove(id);
            }
            else if (!entities.ContainsKey(id))
            {
                entities.Add(id, new CyResourceEntry(priority.Priority.ToString()));
                dirty = true;
            }
            else if (entities[id].GetValueAs<string>() != priority.Priority.ToString())
            {
                entities[id] = new CyResourceEntry(priority.Priority.ToString());
                dirty = true;
            }
            if (dirty)
            {
                // The GUID-to-hierarchy-name map is built only when a write is actually needed.
                Dictionary<string, string> guidToHierName = GetAllInstGuidsToHierNames();
                SetDataInDWRMgr(CyResourceDWRKey.DMA_PRIORITY_KEY, entities, guidToHierName);
            }
        }

        public override CyPriority GetPriority(string id)
        {
            CyDictionary<string, CyResourceEntry> entities = GetStoredData(CyResourceDWRKey.DMA_PRIORITY_KEY);
            if (entities.ContainsKey(id))
            {
                // int.Parse throws if the stored text is not an integer.
                int prio = int.Parse(entities[id].GetValueAs<string>());
                return new CyPriority(prio, false);
            }
            // An id with no entry gets PriorityInfo.Default, flagged as default.
            return new CyPriority(PriorityInfo.Default, true);
        }
    }
}
