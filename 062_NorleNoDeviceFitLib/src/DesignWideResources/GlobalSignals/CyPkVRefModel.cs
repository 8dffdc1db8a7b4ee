// Written from its callers (part 022: the PSoC 3/5, PSoC 4 and MxS40 voltage reference models derive from it):
// the design's voltage references (instances of the vref component) and what each drives, checked by the
// family's rules. Only the members the callers use.
using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Framework;

namespace NorleNo.Device.FitLib.DesignWideResources.GlobalSignals
{
    /// <summary>
    /// One voltage reference of the design: its instance, the reference it selects (its "guid" parameter, empty for
    /// the family's default) and the terminals its output drives; the family's checks add its errors and notes.
    /// </summary>
    public class CyPkVRefInfo
    {
        private readonly IList<CyFlatTerminal> m_targets;

        public CyPkVRefInfo(CyFlatInst vref, string id, string name, IList<CyFlatTerminal> targets)
        {
            VRef = vref;
            Id = id;
            Name = name;
            m_targets = targets;
            Errors = new List<KeyValuePair<CyErr, object>>();
            Infos = new List<KeyValuePair<CyErr, object>>();
        }

        public CyFlatInst VRef { get; private set; }
        public string Id { get; private set; }

        /// <summary>The name of the reference selected.</summary>
        public string Name { get; private set; }

        public int TargetCount
        {
            get { return m_targets.Count; }
        }

        public CyFlatTerminal GetTerminal(int i)
        {
            return m_targets[i];
        }

        /// <summary>The errors found, each with what it is about (the reference or the instance it drives).</summary>
        public IList<KeyValuePair<CyErr, object>> Errors { get; private set; }

        /// <summary>The notes found (a connection the reference may not serve well).</summary>
        public IList<KeyValuePair<CyErr, object>> Infos { get; private set; }

        public void AddError(CyErr err, object agent)
        {
            Errors.Add(new KeyValuePair<CyErr, object>(err, agent));
        }

        public void AddInfo(CyErr err, object agent)
        {
            Infos.Add(new KeyValuePair<CyErr, object>(err, agent));
        }
    }

    /// <summary>
    /// The voltage references of a device family: the references it offers, and on each reload of the design the
    /// design's references read and checked (the family's connection and conflict rules).
    /// </summary>
    public abstract class CyPkVRefModel : CyResourceModel
    {
        /// <summary>The component of a voltage reference.</summary>
        private const string VREF_COMPONENT = "cy_vref_v";

        protected readonly List<CyPkVRefInfo> m_vrefs = new List<CyPkVRefInfo>();

        protected CyPkVRefModel(ICyResourceModelMgr dwrMgr, NorleNoFramework framework)
            : base(dwrMgr, framework)
        {
        }

        public override CyResourceType ResourceType
        {
            get { return CyResourceType.CY_RESOURCE_TYPE_GLOBAL_SIGNALS; }
        }

        public override string ResourceLocalizedName
        {
            get { return "Voltage References"; }
        }

        /// <summary>The references the family offers.</summary>
        public abstract IEnumerable<string> VRefIDs { get; }

        /// <summary>The reference's name; empty for one the family does not know.</summary>
        public abstract string GetVRefName(string vrefID);

        /// <summary>The reference of a vref that selects none.</summary>
        public abstract string VRefDefaultID { get; }

        /// <summary>Checks what each reference drives (its errors and notes go on its info).</summary>
        protected abstract void CheckIndividualVrefConnections();

        /// <summary>Checks the references against each other (posting the model's notices).</summary>
        protected abstract void CheckVrefVersionAndConflicts();

        /// <summary>The design's references as the last reload read them.</summary>
        public IEnumerable<CyPkVRefInfo> VRefs
        {
            get { return m_vrefs; }
        }

        public event EventHandler ErrorsChanged;

        protected virtual void OnErrorsChanged(EventArgs e)
        {
            EventHandler handler = ErrorsChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>Reads the design's references from its flat netlist: each vref and the other terminals on its nets.</summary>
        protected override void ReloadDesignInfo(CyFullDesign design)
        {
            m_vrefs.Clear();
            if (design == null || design.ElabRoot == null)
            {
                return;
            }
            if (design.FlatDesign == null)
            {
                design.Flatten();
            }
            foreach (CyFlatInst inst in design.FlatDesign.Insts)
            {
                if (!inst.ElabInst.ComponentName.StartsWith(VREF_COMPONENT, StringComparison.Ordinal))
                {
                    continue;
                }
                CyRsltOrErr<string> guid = inst.ElabInst.GetParamValue<string>("guid");
                string id = guid.IsOk && guid.Value != null ? guid.Value : string.Empty;
                var targets = new List<CyFlatTerminal>();
                foreach (CyFlatTerminal term in inst.Terminals)
                {
                    for (int bit = 0; bit < term.Width; bit++)
                    {
                        CyFlatSignal signal = term.GetSignal(term.LeftIndex + (term.LeftIndex > 0 ? -bit : bit));
                        for (int i = 0; signal != null && i < signal.TerminalCount; i++)
                        {
                            CyFlatTerminal target = signal.GetTerminal(i);
                            if (target.Inst != inst && !targets.Contains(target))
                            {
                                targets.Add(target);
                            }
                        }
                    }
                }
                m_vrefs.Add(new CyPkVRefInfo(inst, id, GetVRefName(string.IsNullOrEmpty(id) ? VRefDefaultID : id), targets));
            }
        }

        /// <summary>Runs the family's checks and posts each reference's errors and notes.</summary>
        protected override void UpdateErrors()
        {
            NoticeSet.Purge();
            foreach (CyPkVRefInfo info in m_vrefs)
            {
                info.Errors.Clear();
                info.Infos.Clear();
            }
            CheckVrefVersionAndConflicts();
            CheckIndividualVrefConnections();
            foreach (CyPkVRefInfo info in m_vrefs)
            {
                Post(info, info.Errors, CyStsMsgType.ERROR);
                Post(info, info.Infos, CyStsMsgType.INFORMATION);
            }
        }

        private void Post(CyPkVRefInfo info, IEnumerable<KeyValuePair<CyErr, object>> found, CyStsMsgType type)
        {
            foreach (KeyValuePair<CyErr, object> err in found)
            {
                var notice = new CyStsMsg("fit", "VRef", err.Key.Message, err.Key.Message, string.Empty, CyStsMsgLevel.LEVEL_0,
                    type, CyStsMsgResult.OK, new[] { DWRMgr.CreateDocLoc(ResourceLocalizedName, info.VRef.Name, info.VRef.Name) });
                notice.Agent = err.Value;
                notice.ProjectID = GetProjectId(DWRMgr);
                NoticeSet.Insert(notice);
            }
        }

        /// <summary>The reference's errors, one a line (the vref's name); empty when it has none.</summary>
        public override string GetErrorMsg(string id)
        {
            return string.Join(Environment.NewLine, m_vrefs.Where(v => v.VRef.Name == id)
                .SelectMany(v => v.Errors).Select(e => e.Key.Message).ToArray());
        }
    }
}
