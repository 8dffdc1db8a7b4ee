#region Using statements

using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.CyAutomation;
using NorleNo.Device.FitLib.DesignWideResources.Interrupts;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib;
using NorleNo.Device.FitterFM.DesignWideResources.Interrupts;
using NorleNo.Framework;

#endregion

// ReSharper disable CheckNamespace
namespace NorleNo.Device.FitterFM.DesignWideResources.Interrupts
// ReSharper restore CheckNamespace
{
    /// <summary>
    /// Fitter Model for Interrupts.
    /// </summary>
    public class CyFmInterruptModel : CyResourceModel, ICyInterruptModel
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="CyFmInterruptModel"/> class.
        /// </summary>
        /// <param name="dwrMgr">The manager used to store design wide information.</param>
        /// <param name="framework">The framework for this editor.</param>
        public CyFmInterruptModel(ICyResourceModelMgr dwrMgr, NorleNoFramework framework)
            : base(dwrMgr, framework)
        {
            // Priorities come from the first usable processor only, so every priority query in
            // this model gets the same range whatever processor is passed later.
            CyDcDeviceParams ceDeviceParams = dwrMgr.SelectedDevice.DeviceParams;
            CyDcProcessor processor = dwrMgr.SelectedDevice.UsableProcessors.First();
            // Parsed once here and held readonly; a device change does not refresh it, because
            // DoRequireReload always returns false.
            m_priorityInfo = CyPriorityInfo.ParsePriorityInfo(ceDeviceParams.InterruptPriorities[processor]);
            // The editor uses this count to decide whether the mode drop-down is shown at all;
            // with one mode or fewer there is no toolbar.
            AvaliableModes = ceDeviceParams.FmData.DrqIrqModeCount;
            // The list always starts from the default mode, not the stored mode. It only matches a
            // saved non-default mode once SetMode is called.
            m_interrupts = ceDeviceParams.FmData.GetIrqsForMode(DEFAULT_MODE);
            m_errorMap = new CyDictionary<string, string>();
        }

        #endregion

        #region overriden methods

        /// <summary>
        /// Used to cleanup anything you have.
        /// Intended for use by the dispose method.
        /// </summary>
        /// <param name="wasUser">
        /// <c>true</c> if this was due to a user callling dispose, <c>false</c> if what was due to something else.
        /// </param>
        protected override void Dispose(bool wasUser)
        {
            base.Dispose(wasUser);
        }

        /// <summary>
        /// Create the auto model for this instance.
        /// </summary>
        /// <returns>The auto model for this instance.</returns>
        protected override ICyAutoDwrCategory CreateAutoModel()
        {
            return new CyAutoDwrCategoryInterrupt(NorleNoFramework.MainFramework, this);
        }

        /// <summary>
        /// The resource type of the model.
        /// </summary>
        public override CyResourceType ResourceType
        {
            get { return CyResourceType.Interrupt; }
        }

        /// <summary>
        /// The localized name of the resource.
        /// </summary>
        public override string ResourceLocalizedName
        {
            get { return cyfitlib.Interrupts; }
        }

        /// <summary>
        /// Called when the device changes to resize the array, and may also
        /// be called to move the device settings between device changes, if the device type allows.
        /// Use this function to initialize defaults.
        /// Please note this is called during constructor, do not ref stuff not yet initialized.
        /// </summary>
        /// <param name="device">The device to initialize data for.</param>
        protected override void InitializeDeviceInfo(ICyDcDevice device)
        {
        }

        /// <summary>
        /// Saves all data in the DWR manager; nothing to save for this model.
        /// </summary>
        public override void SaveAllDataInDWRMgr()
        {
        }

        /// <summary>
        /// This handles re-initializing any internal state so that the model shows the state of the design again.
        /// </summary>
        /// <param name="design">The updated design state.</param>
        protected override void ReloadDesignInfo(CyFullDesign design)
        {
        }

        /// <summary>
        /// Determines whether or not a reload is required. This is generally due to a change in
        /// some external system like a change in the device, and NOT due to what the user inputs.
        /// </summary>
        /// <param name="resources">The channel this model is assigned to.</param>
        /// <returns>
        /// <c>true</c> if a reload is required, or <c>false</c> if one is not.
        /// </returns>
        protected override bool DoRequireReload(List<CyResourceType> resources)
        {
            // Always false since only uses items in device, which can't be changed.
            return false;
        }

        /// <summary>
        /// This is used to reload the DWR info provided.
        /// </summary>
        /// <param name="changeType">The type of change that caused the reload.</param>
        protected override void ReloadDWRInfo(CyDWRChangeType changeType)
        {
        }

        /// <summary>
        /// Used to update any data dependent on the instance guid key, which can change if
        /// the user copies/pastes a component in the workspace explorer. Returns flag telling
        /// caller to reload data if necessary.
        /// </summary>
        /// <param name="oldInstGuidPath">The old inst guid.</param>
        /// <param name="newInstGuidPath">The new inst guid (will be same as old if no change).</param>
        /// <returns><c>true</c> if model will be reloading data, otherwise <c>false</c>.</returns>
        public override bool UpdateInstGuidKey(string oldInstGuidPath, string newInstGuidPath)
        {
            return false;
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised when the mode of the interrupt changes.
        /// </summary>
        public event EventHandler InterruptModeChanged;

        /// <summary>
        /// Raises the <see cref="InterruptModeChanged"/> event.
        /// </summary>
        /// <param name="e">Event arguments for the event.</param>
        protected void OnModeChanged(EventArgs e)
        {
            // The event is marshalled to the UI thread so that handlers can touch controls
            // directly.
            CyApp currentApp = CyApp.GetCurrentApp();
            // With no framework the event is raised on the calling thread, even when a thread
            // switch would be needed.
            if (Framework != null && currentApp.InvokeRequired)
            {
                // BeginInvoke queues the call and returns at once, so subscribers see the event
                // after this method returns, not during it.
                Action<EventArgs> raiser = eventArgs => OnModeChanged(eventArgs);
                currentApp.BeginInvoke(raiser, e);
                return;
            }
            CyBasic.RaiseEvent(InterruptModeChanged, this, e);
        }

        #endregion

        #region Public functions

        /// <summary>
        /// Get the error message for the given slot.
        /// </summary>
        /// <param name="id">The slot to check.</param>
        /// <returns>The empty string if there is no error, otherwise the message.</returns>
        public override string GetErrorMsg(string id)
        {
            if (!m_errorMap.TryGetValue(id, out string msg))
            {
                return string.Empty;
            }
            return msg;
        }

        /// <summary>
        /// Updates internal error count.
        /// </summary>
        protected override void UpdateErrors()
        {
            // This rebuilds m_errorMap from the stored user entries against the allowed priority
            // range. GetErrorMsg reads the map, so it only shows results from the last run of this
            // method.
            ExtractPriorityOutOfRangeRangeErrors(NoticeSet, m_priorityInfo, InstIDs, GetStoredData(CyResourceDWRKey.UserEntries), GetInstance, this, DWRMgr, m_errorMap);
        }

        #endregion

        /// <summary>
        /// Get the interrupt description for the interrupt. This is the component name that the
        /// interrupt is associated with.
        /// </summary>
        /// <param name="id">The interrupt id to lookup.</param>
        /// <returns>The interrupt description's resource path</returns>
        public string GetInterruptDescription(string id)
        {
            // Ids are list positions written as decimal strings, such as "0", "1", and so on. A
            // non-numeric id throws a FormatException, and an index past the current mode's list
            // throws.
            return m_interrupts[int.Parse(id)];
        }

        /// <summary>
        /// Set the mode for the current device.
        /// </summary>
        /// <param name="mode">The mode to set.</param>
        public void SetMode(int mode)
        {
            // The mode is stored among the user entries under MODE_KEY, next to the per-interrupt
            // priorities, which are keyed by numeric id. Because "Mode" never parses as a number,
            // it does not clash with an interrupt id.
            CyDictionary<string, CyResourceEntry> newInfo = GetStoredData(CyResourceDWRKey.UserEntries);
            newInfo[MODE_KEY] = new CyResourceEntry(mode.ToString());
            // The store is written before the interrupt list is swapped, so any reload set off by
            // this write still sees the old list.
            SetDataInDWRMgr(CyResourceDWRKey.UserEntries, newInfo, new Dictionary<string, string>());
            // After this call the interrupt count and ids can change; rows past the new count lose
            // their descriptions.
            m_interrupts = DWRMgr.SelectedDevice.DeviceParams.FmData.GetIrqsForMode(mode);
            // Raised on every call, even when the mode has not changed.
            OnModeChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Gets the mode of the Interrupt in use.
        /// </summary>
        /// <returns>An <see cref="int"/> representing the mode.</returns>
        public int GetMode()
        {
            CyDictionary<string, CyResourceEntry> dwrInfo = GetStoredData(CyResourceDWRKey.UserEntries);
            CyResourceEntry entry;
            if (!dwrInfo.TryGetValue(MODE_KEY, out entry))
            {
                // An absent entry means the user never picked a mode, so the first mode is used.
                return DEFAULT_MODE;
            }
            // The combo index and this value share the same zero-based range. For example,
            // "Version 2" is stored as 1.
            return int.Parse(entry.GetValueAs<string>());
        }

        #region ICyInterruptModel Members

        /// <summary>
        /// Total number of interrupt(s) used.
        /// </summary>
        public int NumInterruptsUsed
        {
            get { return m_interrupts.Count; }
        }

        /// <summary>
        /// Given the hier name, gets the guid key; not supported by this model.
        /// </summary>
        /// <param name="hierName">Hier name.</param>
        /// <returns>Always the empty string.</returns>
        public string GetGUIDByHierName(string hierName)
        {
            return string.Empty;
        }

        /// <summary>
        /// Methods to use to get available slots and get/set available parameters
        /// </summary>
        /// <param name="processor">The processor to use when determining which priorities are allowed.</param>
        /// <returns>
        /// Returns the priority info for Interrupts.
        /// </returns>
        public CyPriorityInfo GetPriorityInfo(CyDcProcessor processor)
        {
            return m_priorityInfo;
        }

        /// <summary>
        /// Gets the interrupt data for a specific id.
        /// </summary>
        /// <param name="processor">Interrupt processor.</param>
        /// <param name="id">Instance Guid.</param>
        /// <returns>Data lookup as specified by args. Data is always returned, it just might be the default if missing.</returns>
        public CyInterruptData GetInterruptData(CyDcProcessor processor, string id)
        {
            CyPriority priority;
            CyDictionary<string, CyResourceEntry> storedid = GetStoredData(CyResourceDWRKey.UserEntries);
            // A stored value marks the priority as user-set (IsDefault false). With no stored
            // value, the device default is returned flagged as default.
            if (storedid.ContainsKey(id))
            {
                int setPriority = int.Parse(storedid[id].GetValueAs<string>());
                priority = new CyPriority(setPriority, false);
            }
            else
            {
                // The default is computed on every read and never stored, so a later change to the
                // device default shows up here.
                priority = new CyPriority(m_priorityInfo.Default, true);
            }
            // The interrupt's vector is its list index parsed from the id.
            return new CyInterruptData(id, true, priority, int.Parse(id));
        }

        /// <summary>
        /// Gets the data of the Interrupt section.
        /// </summary>
        /// <returns><c>null</c>.</returns>
        public Dictionary<string, Dictionary<CyDcProcessor, CyInterruptData>> GetInterruptData()
        {
            return null;
        }

        /// <summary>
        /// Gets the specific data associated with an interrupt.
        /// </summary>
        /// <param name="dict">The dictionary to extract the data from.</param>
        /// <param name="processor">The processor to get the data from.</param>
        /// <param name="id">The interrupt id (instance guid) to lookup.</param>
        /// <returns>The specified interrupt data.</returns>
        public CyInterruptData GetInterruptData(Dictionary<string, Dictionary<CyDcProcessor, CyInterruptData>> dict, CyDcProcessor processor, string id)
        {
            return GetInterruptData(processor, id);
        }

        /// <summary>
        /// In order to keep from writing to the dwr manager until all the information is correct, this allows you
        /// to set the priority for the current processor. The reason this is needed rather than always writing is
        /// to avoid churning the priorities when the user uses change device/processor to compare between processors.
        /// </summary>
        /// <param name="processor">The processor to set the priority for.</param>
        /// <param name="id">The interrupt id to set the priority for.</param>
        /// <param name="priority">The new priority. Check IsDefault to see if this should be written to s8 or not.</param>
        public void SetPriority(CyDcProcessor processor, string id, CyPriority priority)
        {
            CyDictionary<string, CyResourceEntry> storedData = GetStoredData(CyResourceDWRKey.UserEntries);
            bool dataChanged = false;
            // A default priority is stored by leaving the entry out, so choosing the default
            // clears any earlier user value.
            if (priority.IsDefault)
            {
                bool changed = storedData.Remove(id);
                dataChanged = changed;
            }
            else if (!storedData.ContainsKey(id))
            {
                storedData.Add(id, new CyResourceEntry(priority.Priority.ToString()));
                dataChanged = true;
            }
            else
            {
                string entry = storedData[id].GetValueAs<string>();
                // Values are compared as strings, the same form they are stored in, so writing
                // back the same number does not cause a store update.
                if (entry != priority.Priority.ToString())
                {
                    storedData[id] = new CyResourceEntry(priority.Priority.ToString());
                    dataChanged = true;
                }
            }
            // The manager is only written on a real change, so rewriting an unchanged priority
            // causes no store update or reload.
            if (dataChanged)
            {
                SetDataInDWRMgr(CyResourceDWRKey.UserEntries, storedData, new Dictionary<string, string>());
            }
        }

        /// <summary>
        /// Set if the selected interrupt is to be allocated or not.
        /// </summary>
        /// <param name="processor">The processor currently being operated on.</param>
        /// <param name="ids">The interrupt ids to update.</param>
        /// <param name="assigned"><c>true</c> if the instance should be allocated, <c>false</c>otherwise.</param>
        public void SetAssigned(CyDcProcessor processor, IEnumerable<string> ids, bool assigned)
        {
        }

        /// <summary>
        /// Sets the vector for the given interrupt number.
        /// </summary>
        /// <param name="processor">The processor to set the priority for.</param>
        /// <param name="id">The interrupt id to set the vector for.</param>
        /// <param name="vector">The vector to set for the interrupt</param>
        public void SetVector(CyDcProcessor processor, string id, int vector)
        {
        }

        /// <summary>
        /// Determines if the selected interrupt is capable of start from deep sleep mode.
        /// </summary>
        /// <param name="processor">The processor to use where nec.</param>
        /// <param name="slot">The interrupt to check if wakeup capible from deep sleep.</param>
        /// <returns><c>true</c> if can wake from deep sleep, <c>false</c> otherwise.</returns>
        public bool IsDeepSleepCapable(CyDcProcessor processor, int slot)
        {
            return false;
        }

        /// <summary>
        /// Gets the interrupt number of the selected instance.
        /// </summary>
        /// <param name="inst">The interrupt instance to get a slot number for, is <c>null</c> when not a valid instance.</param>
        /// <returns>
        /// Always -1, as this model does not assign slots to instances.
        /// </returns>
        public int GetInterruptNumber(CyInst inst)
        {
            return -1;
        }

        /// <summary>
        /// Determines whether or not the interrupt number/slot number provided is a deep sleep capable interrupt.
        /// </summary>
        /// <param name="slot">The slot to check.</param>
        /// <returns>
        /// <c>true</c> if the interrupt is deep sleep capable, otherwise <c>false</c>.
        /// </returns>
        public bool IsInterruptNumberDeepSleepCapable(int slot)
        {
            return false;
        }

        #endregion

        #region Private members

        /// <summary>
        /// This key shares the UserEntries dictionary with interrupt ids, which are always numeric
        /// strings.
        /// </summary>
        private const string MODE_KEY = "Mode";
        private const int DEFAULT_MODE = 0;
        private IList<string> m_interrupts;
        private CyDictionary<string, string> m_errorMap;

        private readonly CyPriorityInfo m_priorityInfo;

        /// <summary>
        /// Holds the number of different fitter modes that the IRQ can be set with.
        /// </summary>
        public readonly int AvaliableModes;

        #endregion
    }
}
