// Written from its callers (part 022: the PSoC 4 resource factory makes it, the PSoC 3/5 and MxS40 DMA models derive
// from it, the DMA wizard finds the design's DMA instances with it, the mapper reads a channel's priority): the
// design's DMA channels. Only the members the callers use.
using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Framework;

namespace NorleNo.Device.FitLib.DesignWideResources.DMA
{
    /// <summary>
    /// The design's DMA instances (the cy_dma components): each one's priority, stored in the design-wide resources
    /// under DMA_PRIORITY_KEY when the user chose other than the device's default, and the channel the fitter gave it.
    /// </summary>
    public class CyDMAModel : CyResourceModel, ICyDMAModel
    {
        private const string DMA_COMPONENT_PREFIX = "cy_dma_v";

        private readonly CyDictionary<string, string> m_errorMap = new CyDictionary<string, string>();

        public CyDMAModel(ICyResourceModelMgr dwrMgr, NorleNoFramework framework)
            : base(dwrMgr, framework)
        {
            ICyDcDevice device = dwrMgr.SelectedDevice;
            PriorityInfo = CyPriorityInfo.ParsePriorityInfo(device != null && device.DeviceParams != null
                ? device.DeviceParams.DmaPriorities : null);
            FitterResults = new Dictionary<string, CyPair<int, int>>();
        }

        public override CyResourceType ResourceType
        {
            get { return CyResourceType.DMA; }
        }

        public override string ResourceLocalizedName
        {
            get { return cyfitlib.DMA; }
        }

        /// <summary>The priorities the device's DMA controller allows.</summary>
        public CyPriorityInfo PriorityInfo { get; private set; }

        /// <summary>The channel and priority the last build gave each DMA instance, by its hierarchical name.</summary>
        protected IDictionary<string, CyPair<int, int>> FitterResults { get; private set; }

        /// <summary>Whether the instance is a DMA channel the model and the DMA wizard know (a cy_dma component).</summary>
        public static bool IsDMAUnderstoodByDMAWizard(CyInst inst)
        {
            return inst != null && inst.ComponentName != null
                && inst.ComponentName.StartsWith(DMA_COMPONENT_PREFIX, StringComparison.Ordinal);
        }

        protected override void ReloadDesignInfo(CyFullDesign design)
        {
            UpdateKnownInstances(design, IsDMAUnderstoodByDMAWizard);
        }

        /// <summary>A new build's results replace the last one's: the channels are unknown until they are read again.</summary>
        public override void FitterDataChanged(string fitterDBPath)
        {
            FitterResults.Clear();
            base.FitterDataChanged(fitterDBPath);
        }

        /// <summary>The fitter's channel and priority of the instance; null when the last build gave it none.</summary>
        protected virtual CyPair<int, int> GetChannelAndPriorityData(string id)
        {
            CyInst inst = GetInstance(id);
            CyPair<int, int> pair;
            return inst != null && FitterResults.TryGetValue(inst.HierName, out pair) ? pair : null;
        }

        /// <summary>The channel the fitter gave the instance; -1 while no build has placed it.</summary>
        public virtual int GetChannelValue(string guidPath)
        {
            CyPair<int, int> pair = GetChannelAndPriorityData(guidPath);
            return pair != null ? pair.First : -1;
        }

        /// <summary>Stores the priority; the default is stored as no entry.</summary>
        public virtual void SetPriority(string id, CyPriority priority)
        {
            CyDictionary<string, CyResourceEntry> data = GetStoredData(CyResourceDWRKey.DMA_PRIORITY_KEY);
            bool changed = false;
            string value = priority.Priority.ToString();
            if (priority.IsDefault)
            {
                changed = data.Remove(id);
            }
            else if (!data.ContainsKey(id) || data[id].GetValueAs<string>() != value)
            {
                data[id] = new CyResourceEntry(value);
                changed = true;
            }
            if (changed)
            {
                SetDataInDWRMgr(CyResourceDWRKey.DMA_PRIORITY_KEY, data, GetAllInstGuidsToHierNames());
                UpdateErrors();
                OnModelChanged(EventArgs.Empty);
            }
        }

        /// <summary>The stored priority, else the device's default (marked as such).</summary>
        public virtual CyPriority GetPriority(string id)
        {
            CyDictionary<string, CyResourceEntry> data = GetStoredData(CyResourceDWRKey.DMA_PRIORITY_KEY);
            CyResourceEntry entry;
            return data.TryGetValue(id, out entry)
                ? new CyPriority(int.Parse(entry.GetValueAs<string>()), false)
                : new CyPriority(PriorityInfo.Default, true);
        }

        /// <summary>The priority of the DMA instance of that hierarchical name (the default for any other name).</summary>
        public int GetPriorityByHierName(string hierName)
        {
            foreach (string instId in InstIDs)
            {
                if (GetInstance(instId).HierName == hierName)
                {
                    return GetPriority(instId).Priority;
                }
            }
            return PriorityInfo.Default;
        }

        public override string GetErrorMsg(string id)
        {
            string msg;
            return m_errorMap.TryGetValue(id, out msg) ? msg : string.Empty;
        }

        /// <summary>Each stored priority outside the device's range is an error of its instance.</summary>
        protected override void UpdateErrors()
        {
            ExtractPriorityOutOfRangeRangeErrors(NoticeSet, PriorityInfo, InstIDs, GetStoredData(CyResourceDWRKey.DMA_PRIORITY_KEY),
                GetInstance, this, DWRMgr, m_errorMap);
        }
    }
}
