/*
 * Tracks per-channel DMA priority and enabled state, storing both as strings in the Priority entry
 * of the resource manager's stored data and writing back only when a value actually changes. The
 * list of DRQ descriptions comes from the device's FM data for the interrupt model's current mode.
 * The model subscribes to that model's mode-change event during device initialization so the list
 * can be replaced and listeners notified. Priority ranges are parsed once at construction, and
 * channel ids are decimal strings used directly as indexes into the DRQ list.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using NorleNo.Common.Base;
using NorleNo.Common.Db;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.CyAutomation;
using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.DMA;
using NorleNo.Device.FitterFM.DesignWideResources.Interrupts;
using NorleNo.Framework;

namespace NorleNo.Device.FitterFM.DesignWideResources.DMA
{
    public class CyFmDmaModel : CyResourceModel, ICyDMAModel
    {

        #region Constructors

        public CyFmDmaModel(ICyResourceModelMgr dwrMgr, NorleNoFramework framework)
            : base(dwrMgr, framework)
        {
            CyDcDeviceParams deviceParams = dwrMgr.SelectedDevice.DeviceParams;

            // priority info is global to all dma components
            m_info = CyPriorityInfo.ParsePriorityInfo(deviceParams.DmaPriorities);
            // Passed to the error extraction in UpdateErrors, so GetErrorMsg returns whatever that
            // step leaves in it.
            m_errorMap = new CyDictionary<string, string>();
        }

        protected override void Dispose(bool wasUser)
        {
            // Unsubscribes from the same event that InitializeDeviceInfo subscribes to, so a
            // disposed model is no longer called on interrupt mode changes.
            if (wasUser)
            {
                CyFmInterruptModel model = DWRMgr.GetResourceModel<CyFmInterruptModel>(CyResourceType.Interrupt);
                model.InterruptModeChanged -= IsrModeChanged;
            }

            base.Dispose(wasUser);
        }

        #endregion

        #region ICyResourceModel Members

        public override CyResourceType ResourceType
        {
            get
            {
                return CyResourceType.DMA;
            }
        }

        public override string ResourceLocalizedName
        {
            get
            {
                // The name depends on whether the selected device reports any fm_dma resources;
                // see GetResourceName.
                return GetResourceName(DWRMgr.SelectedDevice);
            }
        }

        #endregion

        #region CyFmDMAModel

        protected override void InitializeDeviceInfo(ICyDcDevice device)
        {
            CyDcDeviceParams deviceParams = DWRMgr.SelectedDevice.DeviceParams;

            CyFmInterruptModel intrModel = DWRMgr.GetResourceModel<CyFmInterruptModel>(CyResourceType.Interrupt);
            // Replaced later by IsrModeChanged; GetDrqDescription and NumDmaUsed read whichever
            // list is current.
            m_drqs = deviceParams.FmData.GetDrqsForMode(intrModel.GetMode());
            intrModel.InterruptModeChanged += IsrModeChanged;
        }

        protected override bool DoRequireReload(List<CyResourceType> resources)
        {
            // Returns false for every resource list, so this model never asks for a reload.
            return false;
        }

        protected override void ReloadDWRInfo(CyDWRChangeType changeType)
        {
        }

        public override string GetErrorMsg(string id)
        {
            // An unknown id yields an empty string instead of throwing.
            if (!m_errorMap.ContainsKey(id))
            {
                return string.Empty;
            }
            return m_errorMap[id];
        }

        protected override void UpdateErrors()
        {
            // Checks stored priority values against the parsed ranges, recording messages in
            // m_errorMap keyed by id.
            ExtractPriorityOutOfRangeRangeErrors(NoticeSet, m_info, InstIDs, GetStoredData(CyResourceDWRKey.Priority), GetInstance, this, DWRMgr, m_errorMap);            
        }

        protected override void ReloadDesignInfo(CyFullDesign design)
        {
        }

        public override void FitterDataChanged(string fitterDBPath)
        {
            base.FitterDataChanged(fitterDBPath);
        }

        public override bool UpdateInstGuidKey(string oldInstGuidPath, string newInstGuidPath)
        {
            //DRQs are fixed, there's nothing to update here
            return false;            
        }

        public override void SaveAllDataInDWRMgr()
        {
            //Not neccessary
        }

        #endregion

        #region ICyDMAModel Members

        public string GetDrqDescription(string id)
        {
            // The id is parsed as a list index, so "3" returns the fourth DRQ; int.Parse throws on
            // a non-numeric id.
            return m_drqs[int.Parse(id)];
        }

        public string GetChannel(string id)
        {
            // Channel ids and channel numbers are the same string; GetChannelValue parses it back
            // to an int.
            return id;
        }

        public int GetChannelValue(string guidPath)
        {
            return int.Parse(guidPath);
        }

        public void SetEnabled(string id, bool enabled)
        {
            CyDictionary<string, CyResourceEntry> data = GetStoredData(CyResourceDWRKey.Priority);
            bool changed = false;
            // Stored as bool.ToString(), "True" or "False"; e.g. SetEnabled("2", true) on empty
            // data adds "True", and a second identical call finds the same string and writes
            // nothing.
            if (!data.ContainsKey(id))
            {
                data.Add(id, new CyResourceEntry(enabled.ToString()));
                changed = true;
            }
            else if (data[id].GetValueAs<string>() != enabled.ToString())
            {
                data[id] = new CyResourceEntry(enabled.ToString());
                changed = true;
            }
            if (changed)
            {
                // The manager is only updated when the entry was added or changed.
                Dictionary<string, string> instGuidsToHierNames = GetAllInstGuidsToHierNames();
                SetDataInDWRMgr(CyResourceDWRKey.Priority, data, instGuidsToHierNames);
            }
        }        

        public bool GetEnabled(string id)
        {
            CyDictionary<string, CyResourceEntry> data = GetStoredData(CyResourceDWRKey.Priority);

            // An id with no entry counts as disabled; Boolean.Parse reads the stored "True" or
            // "False".
            return (data.ContainsKey(id) && Boolean.Parse(data[id].GetValueAs<string>()));
        }

        public void SetPriority(string guidPath, CyPriority priority)
        {
            CyDictionary<string, CyResourceEntry> data = GetStoredData(CyResourceDWRKey.Priority);
            bool changed = false;
            // A default priority is represented by having no entry, so it removes any stored
            // value; Remove returns false when nothing was stored, which skips the write.
            if (priority.IsDefault)
            {
                changed = data.Remove(guidPath);
            }
            else if (!data.ContainsKey(guidPath))
            {
                data.Add(guidPath, new CyResourceEntry(priority.Priority.ToString())); 
                changed = true;
            }
            else if (data[guidPath].GetValueAs<string>() != priority.Priority.ToString())
            {
                data[guidPath] = new CyResourceEntry(priority.Priority.ToString());
                changed = true;
            }

            if (changed)
            {
                Dictionary<string, string> instGuidsToHierNames = GetAllInstGuidsToHierNames();
                SetDataInDWRMgr(CyResourceDWRKey.Priority, data, instGuidsToHierNames);
            }
        }

        public CyPriority GetPriority(string id)
        {
            CyDictionary<string, CyResourceEntry> data = GetStoredData(CyResourceDWRKey.Priority);
            if (data.ContainsKey(id))
            {
                // A stored "2" becomes CyPriority(2, false); the string must parse as an int.
                int priorityValue = int.Parse(data[id].GetValueAs<string>());
                return new CyPriority(priorityValue, false);
            }
            
            // With no stored entry the default from PriorityInfo is returned, flagged with true
            // instead of the false used for stored values.
            return new CyPriority(PriorityInfo.Default, true);
        }

        public CyPriorityInfo PriorityInfo
        {
            get
            {
                return m_info;
            }
        }

        public int NumDmaUsed
        {
            get
            {
                // Counts the DRQs listed for the current interrupt mode.
                return m_drqs.Count;
            }
        }

        public int GetPriorityByHierName(string hierName)
        {
            // Returns the default priority whatever name is passed.
            return PriorityInfo.Default;
        }

        private void IsrModeChanged(object sender, EventArgs e)
        {
            CyFmInterruptModel intrModel = DWRMgr.GetResourceModel<CyFmInterruptModel>(CyResourceType.Interrupt);
            // Re-reads the DRQ list for the new mode before raising the change event, so listeners
            // see the updated list.
            m_drqs = DWRMgr.SelectedDevice.DeviceParams.FmData.GetDrqsForMode(intrModel.GetMode());
            OnModelChanged(EventArgs.Empty);
        }

        #endregion
        internal static string GetResourceName(ICyDcDevice device)
        {
            // If we find an fm_dma we use that name
            bool dma = false;
            // Looks for an "fm_dma" entry with a positive count; if none is found the DSTC name is
            // used.
            foreach (KeyValuePair<string, uint> pair in device.DeviceParams.FmData.ResourceCounts)
            {
                if (pair.Key == "fm_dma" && pair.Value > 0)
                {
                    dma = true;
                    break;
                }
            }

            return dma ? cyfitlib.DMA : cyfitter_fm.DSTC;
        }


        #region Automation

        protected override ICyAutoDwrCategory CreateAutoModel()
        {
            // Wraps this model in a DMA automation category on the main framework.
            return new CyAutoDwrCategoryDma(NorleNoFramework.MainFramework, this);
        }
        #endregion

        #region Private Members

        private CyDictionary<string, string> m_errorMap;
        private CyPriorityInfo m_info;
        /// <summary>
        /// DRQ descriptions indexed by channel number, for the current interrupt mode.
        /// </summary>
        private IList<string> m_drqs;

        #endregion
    }
}
