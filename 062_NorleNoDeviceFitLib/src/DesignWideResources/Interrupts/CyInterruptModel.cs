// Written from its callers (part 022: the PSoC 3/5 and PSoC 4 resource factories make it, the MxS40 family derives
// its NVIC model from it; the mapper, the code generators and the resource report read it): the design's
// interrupts on each processor of the device. Only the members the callers use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Framework;

namespace NorleNo.Device.FitLib.DesignWideResources
{
    /// <summary>What an interrupt's error is about: the user's choice of vector or processor, or its priority.</summary>
    public enum CyInterruptMsgSource
    {
        UI,
        Priority,
    }

    /// <summary>What the resource report reads of an interrupt model: per processor, the vectors used and the vectors there are.</summary>
    public interface ICyInterruptUsageProvider
    {
        Tuple<int, int> GetNumVectorsAndUsed(CyDcProcessor processor);
    }
}

namespace NorleNo.Device.FitLib.DesignWideResources.Interrupts
{
    /// <summary>
    /// The design's interrupts: for each interrupt instance and each usable processor, whether it is assigned there,
    /// its priority (the device's default unless the user chose one) and its vector (-1 while the fitter places it).
    /// The choices are stored in the design-wide resources file, one entry an instance and processor,
    /// "assigned,priority,vector" with an empty priority for the default.
    /// </summary>
    public class CyInterruptModel : CyResourceModel, ICyInterruptModel, ICyInterruptUsageProvider
    {
        /// <summary>The vectors of the PSoC 3/5 and PSoC 4 interrupt controllers.</summary>
        private const int NUM_VECTORS = 32;

        private readonly Dictionary<string, List<string>> m_errors = new Dictionary<string, List<string>>();

        public CyInterruptModel(ICyResourceModelMgr dwrMgr, NorleNoFramework framework)
            : base(dwrMgr, framework)
        {
            PriorityInfo = new Dictionary<CyDcProcessor, CyPriorityInfo>();
            ICyDcDevice device = dwrMgr.SelectedDevice;
            foreach (CyDcProcessor processor in device.UsableProcessors)
            {
                string text = null;
                if (device.DeviceParams != null && device.DeviceParams.InterruptPriorities != null)
                {
                    device.DeviceParams.InterruptPriorities.TryGetValue(processor, out text);
                }
                PriorityInfo[processor] = CyPriorityInfo.ParsePriorityInfo(text);
            }
        }

        public override CyResourceType ResourceType
        {
            get { return CyResourceType.CY_RESOURCE_TYPE_INTERRUPT; }
        }

        public override string ResourceLocalizedName
        {
            get { return "Interrupts"; }
        }

        /// <summary>The priorities each processor allows (the family's model may narrow them).</summary>
        protected IDictionary<CyDcProcessor, CyPriorityInfo> PriorityInfo { get; private set; }

        public CyPriorityInfo GetPriorityInfo(CyDcProcessor processor)
        {
            CyPriorityInfo info;
            return PriorityInfo.TryGetValue(processor, out info) ? info : CyPriorityInfo.ParsePriorityInfo(null);
        }

        /// <summary>Whether an interrupt the user has not placed goes to the processor: in the base, to the first usable one.</summary>
        protected virtual bool IsAssignedByDefault(CyDcProcessor processor)
        {
            return DWRMgr.SelectedDevice.UsableProcessors.IndexOf(processor) == 0;
        }

        /// <summary>Whether the fitter chooses the interrupts' vectors on the processor (else the model does).</summary>
        public virtual bool DoesFitterPlaceVector(CyDcProcessor processor)
        {
            return true;
        }

        /// <summary>The model is about the design's interrupt instances (PSoC 3/4/5 and MxS40 interrupt components).</summary>
        protected override void ReloadDesignInfo(CyFullDesign design)
        {
            UpdateKnownInstances(design, inst => inst.ComponentName.StartsWith("cy_isr_v", StringComparison.Ordinal)
                || inst.ComponentName.StartsWith("cy_mxs40_isr_v", StringComparison.Ordinal));
        }

        public string GetGUIDByHierName(string hierName)
        {
            foreach (string instId in InstIDs)
            {
                if (GetInstance(instId).HierName == hierName)
                {
                    return instId;
                }
            }
            return null;
        }

        private static string Key(CyDcProcessor processor, string instId)
        {
            return instId + "|" + processor.Type.ToShortString(true);
        }

        /// <summary>Every known interrupt's data by instance and usable processor.</summary>
        public Dictionary<string, Dictionary<CyDcProcessor, CyInterruptData>> GetInterruptData()
        {
            CyDictionary<string, CyResourceEntry> stored = GetStoredData(CyResourceDWRKey.Priority);
            var dict = new Dictionary<string, Dictionary<CyDcProcessor, CyInterruptData>>();
            foreach (string instId in InstIDs)
            {
                var byProcessor = new Dictionary<CyDcProcessor, CyInterruptData>();
                foreach (CyDcProcessor processor in DWRMgr.SelectedDevice.UsableProcessors)
                {
                    byProcessor[processor] = ReadData(stored, processor, instId);
                }
                dict[instId] = byProcessor;
            }
            return dict;
        }

        public CyInterruptData GetInterruptData(Dictionary<string, Dictionary<CyDcProcessor, CyInterruptData>> dict,
            CyDcProcessor processor, string id)
        {
            Dictionary<CyDcProcessor, CyInterruptData> byProcessor;
            CyInterruptData data;
            if (dict != null && dict.TryGetValue(id, out byProcessor) && byProcessor.TryGetValue(processor, out data))
            {
                return data;
            }
            return DefaultData(processor, id);
        }

        private CyInterruptData DefaultData(CyDcProcessor processor, string id)
        {
            return new CyInterruptData(id, IsAssignedByDefault(processor), new CyPriority(GetPriorityInfo(processor).Default, true), -1);
        }

        private CyInterruptData ReadData(CyDictionary<string, CyResourceEntry> stored, CyDcProcessor processor, string id)
        {
            CyResourceEntry entry;
            if (!stored.TryGetValue(Key(processor, id), out entry))
            {
                return DefaultData(processor, id);
            }
            string[] fields = entry.Value.Split(',');
            CyPriority priority = fields[1].Length == 0 ? new CyPriority(GetPriorityInfo(processor).Default, true)
                : new CyPriority(int.Parse(fields[1], CultureInfo.InvariantCulture), false);
            return new CyInterruptData(id, bool.Parse(fields[0]), priority, int.Parse(fields[2], CultureInfo.InvariantCulture));
        }

        private static CyResourceEntry WriteData(CyInterruptData data)
        {
            return new CyResourceEntry(string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", data.Assigned,
                data.Priority.IsDefault ? string.Empty : data.Priority.Priority.ToString(CultureInfo.InvariantCulture), data.Vector));
        }

        /// <summary>
        /// Assigns the interrupts to the processor or takes them off it. An interrupt assigned to a processor whose
        /// vectors the fitter does not place gets the first free vector the family's model gives.
        /// </summary>
        protected void SetAssigned(CyDcProcessor processor, IEnumerable<string> instIds, bool assigned)
        {
            Dictionary<string, Dictionary<CyDcProcessor, CyInterruptData>> dict = GetInterruptData();
            CyDictionary<string, CyResourceEntry> stored = GetStoredData(CyResourceDWRKey.Priority);
            foreach (string instId in instIds.ToList())
            {
                CyInterruptData old = GetInterruptData(dict, processor, instId);
                int vector = old.Vector;
                if (!assigned)
                {
                    vector = -1;
                }
                else if (vector < 0 && !DoesFitterPlaceVector(processor))
                {
                    vector = GetUnassignedVector(dict, processor, false);
                }
                var data = new CyInterruptData(instId, assigned, old.Priority, vector);
                if (!dict.ContainsKey(instId))
                {
                    dict[instId] = new Dictionary<CyDcProcessor, CyInterruptData>();
                }
                dict[instId][processor] = data;
                stored[Key(processor, instId)] = WriteData(data);
            }
            SetDataInDWRMgr(CyResourceDWRKey.Priority, stored, null);
            UpdateErrors();
            OnModelChanged(EventArgs.Empty);
        }

        /// <summary>The user's priority for the interrupt on the processor (a default one is not stored).</summary>
        public void SetPriority(CyDcProcessor processor, string id, CyPriority priority)
        {
            CyDictionary<string, CyResourceEntry> stored = GetStoredData(CyResourceDWRKey.Priority);
            CyInterruptData old = ReadData(stored, processor, id);
            stored[Key(processor, id)] = WriteData(new CyInterruptData(id, old.Assigned, priority, old.Vector));
            SetDataInDWRMgr(CyResourceDWRKey.Priority, stored, null);
            UpdateErrors();
            OnModelChanged(EventArgs.Empty);
        }

        /// <summary>A free vector of the processor for an interrupt the model places; -1 in the base (the fitter places them).</summary>
        protected virtual int GetUnassignedVector(Dictionary<string, Dictionary<CyDcProcessor, CyInterruptData>> dict,
            CyDcProcessor processor, bool isDeepSleepInst)
        {
            return -1;
        }

        /// <summary>The vectors used on the processor (its assigned interrupts) and the vectors it has.</summary>
        public virtual Tuple<int, int> GetNumVectorsAndUsed(CyDcProcessor processor)
        {
            Dictionary<string, Dictionary<CyDcProcessor, CyInterruptData>> dict = GetInterruptData();
            int used = dict.Keys.Count(instId => GetInterruptData(dict, processor, instId).Assigned);
            return Tuple.Create(used, NUM_VECTORS);
        }

        /// <summary>The vectors the user may choose on the processor.</summary>
        public virtual Tuple<int, int> GetSlotRange(CyDcProcessor processor)
        {
            return Tuple.Create(0, NUM_VECTORS - 1);
        }

        /// <summary>The vectors that wake the processor from deep sleep; none in the base.</summary>
        public virtual Tuple<int, int> GetDeepSleepRange(CyDcProcessor processor)
        {
            return Tuple.Create(0, -1);
        }

        protected void AddError(string instId, CyDcProcessor processor, CyInterruptMsgSource source, string msg)
        {
            List<string> msgs;
            if (!m_errors.TryGetValue(instId, out msgs))
            {
                m_errors[instId] = msgs = new List<string>();
            }
            msgs.Add(msg);
        }

        /// <summary>The interrupt's errors, one a line; empty when it has none.</summary>
        public override string GetErrorMsg(string id)
        {
            List<string> msgs;
            return m_errors.TryGetValue(id, out msgs) ? string.Join(Environment.NewLine, msgs) : string.Empty;
        }

        protected override void UpdateErrors()
        {
            UpdateErrors(GetInterruptData());
        }

        /// <summary>Checks each assigned interrupt's priority against the processor's range; the family adds its own checks.</summary>
        protected void UpdateErrors(Dictionary<string, Dictionary<CyDcProcessor, CyInterruptData>> dict)
        {
            m_errors.Clear();
            NoticeSet.Purge();
            foreach (CyDcProcessor processor in DWRMgr.SelectedDevice.UsableProcessors)
            {
                CyPriorityInfo info = GetPriorityInfo(processor);
                foreach (string instId in dict.Keys)
                {
                    CyInterruptData intr = GetInterruptData(dict, processor, instId);
                    int priority = intr.Priority.Priority;
                    if (intr.Assigned && (priority < info.Minimum || priority > info.Maximum))
                    {
                        string name = GetInstance(instId) != null ? GetInstance(instId).HierName : instId;
                        string msg = string.Format("The priority {0} of interrupt '{1}' is outside the range {2}-{3}.",
                            priority, name, info.Minimum, info.Maximum);
                        var notice = new CyStsMsg("fit", "Priority", msg, msg, string.Empty, CyStsMsgLevel.LEVEL_0,
                            CyStsMsgType.ERROR, CyStsMsgResult.OK, new[] { DWRMgr.CreateDocLoc(ResourceLocalizedName, instId, name) });
                        notice.ProjectID = GetProjectId(DWRMgr);
                        NoticeSet.Insert(notice);
                        AddError(instId, processor, CyInterruptMsgSource.Priority, msg);
                    }
                }
            }
        }
    }
}
