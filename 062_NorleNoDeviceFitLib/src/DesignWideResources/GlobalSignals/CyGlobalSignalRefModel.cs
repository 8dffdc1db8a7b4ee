// Written from its callers (part 022: each family's global signal table and resource factory, the PSoC 4 WDT
// clock's check of what a reference drives): the device's global signals a design may take through a global signal
// reference (the cy_gsref component, whose "guid" parameter names the signal), and the design's references.
using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Framework;

namespace NorleNo.Device.FitLib.DesignWideResources.GlobalSignals
{
    /// <summary>
    /// The family's global signals (each with its name, short name and description: a PSoC 4 or MxS40 family gives
    /// them under the device's global signal flag that offers them, the PSoC 3/5 family in groups of ids), the signal a
    /// new reference takes, and the design's global signal references.
    /// </summary>
    public class CyGlobalSignalRefModel : CyResourceModel
    {
        /// <summary>The component of a global signal reference.</summary>
        private const string GSREF_COMPONENT = "cy_gsref_v";

        private readonly IDictionary<CyGlobalSignals, IList<GSR>> m_signalsByFlag;
        private readonly CyVector<CyVector<string>> m_signalGroups;
        private readonly Dictionary<string, GSR> m_byId = new Dictionary<string, GSR>();
        private readonly string m_defaultSignalId;

        /// <summary>A global signal: its id (the reference's "guid"), its name, its short name and what it does.</summary>
        public class GSR
        {
            public GSR(string id, string name, string abbrName, string description)
            {
                Id = id;
                Name = name;
                AbbrName = abbrName;
                Description = description;
            }

            public string Id { get; private set; }
            public string Name { get; private set; }
            public string AbbrName { get; private set; }
            public string Description { get; private set; }
        }

        /// <summary>The PSoC 3/5 form: groups of signal ids and each id's name, short name and description.</summary>
        public CyGlobalSignalRefModel(ICyResourceModelMgr dwrMgr, NorleNoFramework framework, CyVector<CyVector<string>> signalTypes,
            CyDictionary<string, string> idNames, CyDictionary<string, string> idAbbrNames, CyDictionary<string, string> idDescriptions,
            string defaultSignalId)
            : base(dwrMgr, framework)
        {
            m_signalGroups = signalTypes;
            foreach (string id in idNames.Keys)
            {
                string abbr, desc;
                idAbbrNames.TryGetValue(id, out abbr);
                idDescriptions.TryGetValue(id, out desc);
                m_byId[id] = new GSR(id, idNames[id], abbr ?? string.Empty, desc ?? string.Empty);
            }
            m_defaultSignalId = defaultSignalId;
        }

        private CyGlobalSignalRefModel(ICyResourceModelMgr dwrMgr, NorleNoFramework framework,
            IDictionary<CyGlobalSignals, IList<GSR>> signals, string defaultSignalId)
            : base(dwrMgr, framework)
        {
            m_signalsByFlag = signals;
            foreach (GSR gsr in signals.Values.SelectMany(list => list).Where(g => !m_byId.ContainsKey(g.Id)))
            {
                m_byId[gsr.Id] = gsr;
            }
            m_defaultSignalId = defaultSignalId;
        }

        /// <summary>The PSoC 4 and MxS40 form: the signals under the device flag that offers them.</summary>
        public static CyGlobalSignalRefModel Create(ICyResourceModelMgr dwrMgr, NorleNoFramework framework,
            IDictionary<CyGlobalSignals, IList<GSR>> signals, string defaultSignalId)
        {
            return new CyGlobalSignalRefModel(dwrMgr, framework, signals, defaultSignalId);
        }

        public override CyResourceType ResourceType
        {
            get { return CyResourceType.GLOBALSIGNALREF; }
        }

        public override string ResourceLocalizedName
        {
            get { return "Global Signal References"; }
        }

        /// <summary>The instance GUID paths of the design's global signal references.</summary>
        public new IEnumerable<string> InstIDs
        {
            get { return base.InstIDs; }
        }

        /// <summary>The design's reference of the instance GUID path; null for one the model does not know.</summary>
        public new CyInst GetInstance(string instId)
        {
            return base.GetInstance(instId);
        }

        /// <summary>Knows the design's global signal references.</summary>
        protected override void ReloadDesignInfo(CyFullDesign design)
        {
            UpdateKnownInstances(design, inst => inst.ComponentName != null && inst.ComponentName.StartsWith(GSREF_COMPONENT, StringComparison.Ordinal));
        }
    }

    /// <summary>A global signal reference of the flat design: the signal it names and the terminals its output reaches.</summary>
    public class CyGlobalSignalRefInfo
    {
        private const string GSREF_COMPONENT = "cy_gsref_v";
        private readonly List<CyFlatTerminal> m_targets = new List<CyFlatTerminal>();

        /// <summary>The signal's id (the reference's "guid" parameter).</summary>
        public string Id { get; private set; }

        public int TargetCount
        {
            get { return m_targets.Count; }
        }

        public CyFlatTerminal GetTerminal(int i)
        {
            return m_targets[i];
        }

        /// <summary>Reads the reference; false when the instance is no global signal reference.</summary>
        public bool SetGlobalSignalRef(CyFlatInst inst)
        {
            m_targets.Clear();
            Id = null;
            if (inst == null || inst.ElabInst == null || inst.ElabInst.ComponentName == null ||
                !inst.ElabInst.ComponentName.StartsWith(GSREF_COMPONENT, StringComparison.Ordinal))
            {
                return false;
            }
            CyRsltOrErr<string> guid = inst.ElabInst.GetParamValue<string>("guid");
            Id = guid.IsOk && guid.Value != null ? guid.Value : string.Empty;
            foreach (CyFlatTerminal term in inst.Terminals)
            {
                for (int bit = 0; bit < term.Width; bit++)
                {
                    CyFlatSignal signal = term.GetSignal(term.LeftIndex + (term.LeftIndex > 0 ? -bit : bit));
                    for (int i = 0; signal != null && i < signal.TerminalCount; i++)
                    {
                        CyFlatTerminal target = signal.GetTerminal(i);
                        if (target.Inst != inst && target.Inst != null && !m_targets.Contains(target))
                        {
                            m_targets.Add(target);
                        }
                    }
                }
            }
            return true;
        }
    }
}
