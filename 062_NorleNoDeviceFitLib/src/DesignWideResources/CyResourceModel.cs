// Written from its callers (part 022): the base of every design-wide resource model (clocks, pins, system,
// interrupts, DMA, chip, analog). Only the members the callers use.
using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Framework;

namespace NorleNo.Device.FitLib.DesignWideResources
{
    /// <summary>
    /// A design-wide resource model: the project's resources manager it belongs to, the messages it has for the
    /// user (its notice set and its model-level errors), and its settings stored in the project's design-wide
    /// resources file.
    /// </summary>
    public abstract partial class CyResourceModel : ICyResourceModel, IDisposable
    {
        private readonly ICyResourceModelMgr m_dwrMgr;
        private readonly List<KeyValuePair<string, IEnumerable<CyDocLoc>>> m_modelErrors =
            new List<KeyValuePair<string, IEnumerable<CyDocLoc>>>();

        protected CyResourceModel(ICyResourceModelMgr dwrMgr, NorleNoFramework framework)
        {
            m_dwrMgr = dwrMgr;
            Framework = framework;
            NoticeSet = new CyStsMsgNoticeSet(dwrMgr != null ? dwrMgr.MsgMgr : CyApp.CurrentMsgMgr);
            var mgr = dwrMgr as CyDWRMgr;
            if (mgr != null)
            {
                mgr.SelectedDeviceChanged += OnSelectedDeviceChanged;
            }
        }

        /// <summary>The editor's copy: the same manager, its own messages.</summary>
        protected CyResourceModel(CyResourceModel src)
            : this(src.m_dwrMgr, src.Framework)
        {
        }

        public abstract CyResourceType ResourceType { get; }

        NorleNo.CyAutomation.ICyAutoDwrCategory ICyResourceModel.CreateAutoModel()
        {
            return CreateAutoModel();
        }

        /// <summary>The model's automation category (the design-wide resources document hands it to scripts); none here.</summary>
        protected virtual NorleNo.CyAutomation.ICyAutoDwrCategory CreateAutoModel()
        {
            return null;
        }

        /// <summary>The name the design-wide resources editor gives the resource (its tab).</summary>
        public virtual string ResourceLocalizedName
        {
            get { return ResourceType.ToString(); }
        }

        public ICyResourceModelMgr DWRMgr
        {
            get { return m_dwrMgr; }
        }

        /// <summary>The project file of the resources' project; empty without a project.</summary>
        public string ProjectPath
        {
            get
            {
                LanlaToProject project = m_dwrMgr != null ? m_dwrMgr.GetOwningProject<LanlaToProject>() : null;
                return project != null && project.VirtualName != null ? project.VirtualName : string.Empty;
            }
        }

        public ICySelectedDeviceQuery DeviceQuery
        {
            get { return m_dwrMgr; }
        }

        protected NorleNoFramework Framework { get; private set; }

        /// <summary>The model's messages for the user, published when the model is checked.</summary>
        public CyStsMsgNoticeSet NoticeSet { get; private set; }

        public event EventHandler ModelChanged;

        protected virtual void OnModelChanged(EventArgs e)
        {
            EventHandler handler = ModelChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>The errors of the model as a whole (not of one of its items), each with where it shows.</summary>
        public IList<KeyValuePair<string, IEnumerable<CyDocLoc>>> ModelLevelErrors
        {
            get { return m_modelErrors; }
        }

        protected void AddModelLevelError(string msg, IEnumerable<CyDocLoc> locs)
        {
            m_modelErrors.Add(new KeyValuePair<string, IEnumerable<CyDocLoc>>(msg, locs ?? new CyDocLoc[0]));
        }

        protected void ClearModelLevelErrors()
        {
            m_modelErrors.Clear();
        }

        /// <summary>The settings stored under the section; empty when the file has none.</summary>
        protected CyDictionary<string, CyResourceEntry> GetStoredData(CyResourceDWRKey key)
        {
            CyDictionary<string, CyResourceEntry> data;
            if (m_dwrMgr == null || !m_dwrMgr.TryGetAssociatedData(key, out data) || data == null)
            {
                data = new CyDictionary<string, CyResourceEntry>();
            }
            return data;
        }

        /// <summary>
        /// Stores the model's settings under the section. The instance names map each instance GUID path of the
        /// settings' keys to its name in the design (the file keeps the GUID paths). True when stored (a model may add
        /// to the storing: 033's MFT model tells the background elaboration).
        /// </summary>
        protected virtual bool SetDataInDWRMgr(CyResourceDWRKey key, CyDictionary<string, CyResourceEntry> data,
            IDictionary<string, string> instGuidsToHierNames, bool markModified = true)
        {
            var mgr = m_dwrMgr as CyDWRMgr;
            if (mgr != null)
            {
                bool wasModified = mgr.IsModified;
                mgr.SetAssociatedData(key, data);
                if (!markModified)
                {
                    mgr.SetIsModifiedState(wasModified);
                }
            }
            return mgr != null;
        }

        /// <summary>The design's instances the model knows (by instance GUID path), in the design's order.</summary>
        private readonly Dictionary<string, CyInst> m_instances = new Dictionary<string, CyInst>();

        /// <summary>The instance GUID paths of the design's instances the model is about (its editors list them).</summary>
        protected internal IEnumerable<string> InstIDs
        {
            get { return m_instances.Keys; }
        }

        /// <summary>The design's instance of the GUID path; null when the model does not know it.</summary>
        protected internal CyInst GetInstance(string instId)
        {
            CyInst inst;
            return instId != null && m_instances.TryGetValue(instId, out inst) ? inst : null;
        }

        /// <summary>Takes the instances the model is about (what the design's reload finds).</summary>
        protected void SetKnownInstances(IEnumerable<KeyValuePair<string, CyInst>> instances)
        {
            m_instances.Clear();
            foreach (KeyValuePair<string, CyInst> inst in instances)
            {
                m_instances[inst.Key] = inst.Value;
            }
        }

        /// <summary>
        /// Takes the design as elaborated again: the model reads what it is about from it (ReloadDesignInfo), then
        /// checks its settings (UpdateErrors).
        /// </summary>
        public void ReloadDesign(CyFullDesign design)
        {
            ReloadDesignInfo(design);
            UpdateErrors();
            if (RaiseModelChangedEventWhenDesignInfoLoaded)
            {
                OnModelChanged(EventArgs.Empty);
            }
        }

        /// <summary>Whether the model tells its editors it changed once it has read the design again (a model that tells them itself says no).</summary>
        protected virtual bool RaiseModelChangedEventWhenDesignInfoLoaded
        {
            get { return true; }
        }

        /// <summary>Reads what the model is about from the elaborated design; nothing in the base.</summary>
        protected virtual void ReloadDesignInfo(CyFullDesign design)
        {
        }

        /// <summary>The design's instances that the predicate takes, in the design's order; none without a design.</summary>
        public static List<CyInst> GetAllInstancesOfComp(CyFullDesign design, Predicate<CyInst> isOfComp)
        {
            return design == null ? new List<CyInst>() : design.FindAllElabInsts().Where(inst => isOfComp(inst)).ToList();
        }

        /// <summary>The model knows the design's instances the predicate takes (by instance GUID path).</summary>
        protected void UpdateKnownInstances(CyFullDesign design, Predicate<CyInst> isKnown)
        {
            SetKnownInstances(GetAllInstancesOfComp(design, isKnown).Select(inst => new KeyValuePair<string, CyInst>(inst.InstGuidPath, inst)));
        }

        /// <summary>Checks the model's settings again: its messages and each item's error (none in the base).</summary>
        protected virtual void UpdateErrors()
        {
        }

        /// <summary>The error shown on one item of the model (a clock, an interrupt); empty when it has none.</summary>
        public virtual string GetErrorMsg(string id)
        {
            return string.Empty;
        }

        /// <summary>The project the model's messages name; null when the model has no project.</summary>
        public static Guid? GetProjectId(ICyResourceModel model)
        {
            var resModel = model as CyResourceModel;
            return resModel != null ? GetProjectId(resModel.DWRMgr) : null;
        }

        /// <summary>The project the model's messages name; null when the model has no project.</summary>
        public static Guid? GetProjectId(ICyResourceModelMgr dwrMgr)
        {
            LanlaToProject project = dwrMgr != null ? dwrMgr.GetOwningProject<LanlaToProject>() : null;
            return project != null ? project.ProjectGuid : (Guid?)null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                var mgr = m_dwrMgr as CyDWRMgr;
                if (mgr != null)
                {
                    mgr.SelectedDeviceChanged -= OnSelectedDeviceChanged;
                }
                NoticeSet.Dispose();
            }
        }
    }
}
