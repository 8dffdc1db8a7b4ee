// Written from its callers (parts 022 and 033: the families' resource models override these): what a design-wide
// resource model does when its device, its stored settings or an instance's GUID path change, and the priority check
// of the models that store one priority an interrupt. Only the members the callers use.
using System;
using System.Collections.Generic;
using System.Globalization;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitLib.DesignWideResources.Interrupts;

namespace NorleNo.Device.FitLib.DesignWideResources
{
    public abstract partial class CyResourceModel
    {
        /// <summary>A model with no framework (e.g. the chip model).</summary>
        protected CyResourceModel(ICyResourceModelMgr dwrMgr)
            : this(dwrMgr, null)
        {
        }

        /// <summary>
        /// The project's device changed (its family's models were made and handed to the manager): a model of the
        /// manager takes the device; an editor's copy does not.
        /// </summary>
        private void OnSelectedDeviceChanged(object sender, CyDeviceEventArgs e)
        {
            if (DWRMgr.AllModels.Contains(this))
            {
                InitializeDeviceInfo(e.Device);
            }
        }

        /// <summary>The device changed: the model takes the device's defaults; nothing in the base.</summary>
        protected virtual void InitializeDeviceInfo(ICyDcDevice device)
        {
        }

        /// <summary>Whether a change of those resources (e.g. of the device) makes the model reload; none in the base.</summary>
        protected virtual bool DoRequireReload(List<CyResourceType> resources)
        {
            return false;
        }

        /// <summary>Reads the model's stored settings again; nothing in the base.</summary>
        protected virtual void ReloadDWRInfo(CyDWRChangeType changeType)
        {
        }

        /// <summary>Writes what the model holds to the design-wide resources file; nothing in the base.</summary>
        public virtual void SaveAllDataInDWRMgr()
        {
        }

        /// <summary>An instance's GUID path changed (a copy in the workspace): whether the model's settings moved with it.</summary>
        public virtual bool UpdateInstGuidKey(string oldInstGuidPath, string newInstGuidPath)
        {
            return false;
        }

        /// <summary>Checks the model's settings against the elaborated design (the family's rules); none in the base.</summary>
        protected virtual void CheckDRCs(CyElabInfo info)
        {
        }

        /// <summary>The macros the model gives the design's generated header (name, value); none in the base.</summary>
        public virtual IList<KeyValuePair<string, string>> GetHeaders()
        {
            return new List<KeyValuePair<string, string>>();
        }

        /// <summary>The project whose design-wide resources the model belongs to; null outside a project.</summary>
        protected LanlaToProjectPSoCExe OwningPrj
        {
            get { return DWRMgr != null ? DWRMgr.GetOwningProject<LanlaToProjectPSoCExe>() : null; }
        }

        /// <summary>The fitter wrote the project's fit file anew (its path); nothing in the base.</summary>
        public virtual void FitterDataChanged(string fitterDBPath)
        {
        }

        /// <summary>The hierarchical name of each design instance the model knows, by its GUID path.</summary>
        protected Dictionary<string, string> GetAllInstGuidsToHierNames()
        {
            var names = new Dictionary<string, string>();
            foreach (string instId in InstIDs)
            {
                names[instId] = GetInstance(instId).HierName;
            }
            return names;
        }

        /// <summary>
        /// Checks the priorities stored one an interrupt (each entry's value the priority) against the range the device
        /// allows: each one outside gives a notice of the model and the error shown on that interrupt. Entries of
        /// numbered interrupts and of the design's known instances are checked; the rest (e.g. a mode) are not.
        /// </summary>
        protected static void ExtractPriorityOutOfRangeRangeErrors(CyStsMsgNoticeSet noticeSet, CyPriorityInfo priorityInfo,
            IEnumerable<string> instIds, CyDictionary<string, CyResourceEntry> userEntries, Func<string, CyInst> getInstance,
            ICyResourceModel model, ICyResourceModelMgr dwrMgr, IDictionary<string, string> errorMap)
        {
            errorMap.Clear();
            noticeSet.Purge();
            var known = new HashSet<string>(instIds);
            foreach (KeyValuePair<string, CyResourceEntry> entry in userEntries)
            {
                int number, priority;
                if ((!known.Contains(entry.Key) && !int.TryParse(entry.Key, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                    || !int.TryParse(entry.Value.GetValueAs<string>(), NumberStyles.Integer, CultureInfo.InvariantCulture, out priority)
                    || (priority >= priorityInfo.Minimum && priority <= priorityInfo.Maximum))
                {
                    continue;
                }
                CyInst inst = getInstance(entry.Key);
                string name = inst != null ? inst.HierName : entry.Key;
                string msg = string.Format("The priority {0} of interrupt '{1}' is outside the range {2}-{3}.",
                    priority, name, priorityInfo.Minimum, priorityInfo.Maximum);
                var notice = new CyStsMsg("fit", "Priority", msg, msg, string.Empty, CyStsMsgLevel.LEVEL_0, CyStsMsgType.ERROR,
                    CyStsMsgResult.OK, new[] { dwrMgr.CreateDocLoc(model.ResourceType.ToString(), entry.Key, name) });
                notice.Agent = entry.Key;
                notice.ProjectID = GetProjectId(dwrMgr);
                noticeSet.Insert(notice);
                errorMap[entry.Key] = msg;
            }
        }
    }
}
