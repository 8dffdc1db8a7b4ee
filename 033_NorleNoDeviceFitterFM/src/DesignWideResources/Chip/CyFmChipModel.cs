/*
 * Chip resource model for the design-wide resources view, reporting hardware usage from fitter
 * output. The constructor records the selected device and the owning project's fit file path.
 * FitterDataChanged replaces the path and clears the cached counts, so the next usage request
 * rereads the file. Usage pairs each block type's count from the device with the count the fitter
 * allocated. Most other overrides are empty or return fixed values.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.Models;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Model;

namespace NorleNo.Device.FitterFM.DesignWideResources.Chip
{
    class CyFmChipModel : CyResourceModel, ICyChipModel
    {
        readonly ICyDcDevice Device;
        private string m_fitFilePath;
        /// <summary>
        /// Block type to allocated count; null until first read and again after FitterDataChanged.
        /// </summary>
        private CyDictionary<string, uint> m_resources;

        public CyFmChipModel(ICyResourceModelMgr mgr)
            : base(mgr)
        {
            this.Device = mgr.SelectedDevice;
            if (mgr != null)
            {
                // The fit path is set only when the owning project is a LanlaToProjectPSoCExe;
                // otherwise it stays null until FitterDataChanged supplies one.
                LanlaToProjectPSoCExe projExe = mgr.GetOwningProject<LanlaToProjectPSoCExe>();
                if (projExe != null)
                {
                    m_fitFilePath = projExe.GetFitterDBCanonicalName();
                }
            }
        }

        public override void FitterDataChanged(string fitterDBPath)
        {
            m_fitFilePath = fitterDBPath;
            // Dropping the cache makes GetFitterAllocatedResources read the new file on next use.
            m_resources = null;
            base.FitterDataChanged(fitterDBPath);
        }

        public override CyResourceType ResourceType
        {
            get { return CyResourceType.Chip; }
        }


        public override string ResourceLocalizedName
        {
            get { return cyfitlib.Chip; }
        }

        protected override void InitializeDeviceInfo(ICyDcDevice device)
        {
        }

        protected override bool DoRequireReload(List<CyResourceType> resources)
        {
            return false;
        }

        protected override void ReloadDWRInfo(CyDWRChangeType changeType)
        {
        }

        protected override void ReloadDesignInfo(CyFullDesign design)
        {

        }

        public override string GetErrorMsg(string id)
        {
            return null;
        }

        protected override void UpdateErrors()
        {
        }

        public override bool UpdateInstGuidKey(string oldInstGuidPath, string newInstGuidPath)
        {
            return false;
        }

        // Toolbar commands
        public override void SaveAllDataInDWRMgr()
        {
        }

        #region ICyChipModel Members

        public CyHardwareResourceUsage CalculateHardwareResourceUsage()
        {
            return CalculateHardwareResourceUsage(GetFitterAllocatedResources(), Device);
        }

        /// <summary>
        /// Walks the device's resource counts: the available amount comes from the device, the used
        /// amount from the fitter map, and the category is parsed from the device block
        /// case-insensitively. For example, a device count of 4 and a fitter count of 1 gives 1
        /// used of 4. Entries in the Removed category are left out.
        /// </summary>
        internal static CyHardwareResourceUsage CalculateHardwareResourceUsage(CyDictionary<string, uint> fitterAllocatedResources, ICyDcDevice device)
        {
            var usage = new List<CyUsedResourceData>();

            //Loop over every block type in the device
            foreach (var block in device.DeviceParams.FmData.ResourceCounts)
            {
                string key = block.Key;
                //Available amount is from the device
                int availableAmount = (int)block.Value;

                var deviceBlock = device.DeviceParams.GetBlock(key);

                //Get the used amount from the fitter data
                uint fitterAllocatedAmount;
                // TryGetValue leaves 0 when the fitter has no entry, so block types it never
                // allocated report zero used.
                fitterAllocatedResources.TryGetValue(key, out fitterAllocatedAmount);
                int usedAmount = (int)fitterAllocatedAmount;

                try
                {
                    // An unknown category string makes Enum.Parse throw; the catch below skips
                    // that block type instead of failing the whole report.
                    var displayCategory = (CyUsedResourceCategory)Enum.Parse(typeof(CyUsedResourceCategory), deviceBlock.Category, true);

                    if (displayCategory != CyUsedResourceCategory.Removed)
                    {
                        usage.Add(new CyUsedResourceData(deviceBlock.DisplayName, displayCategory,
                                                            usedAmount, availableAmount, CyStaleFactor.None));
                    }
                }
                catch (Exception)
                {
                    continue;
                }
            }

            // Usage is reported with HasMappedData false.
            return new CyHardwareResourceUsage(false, usage);
        }

        public List<CyUsedResourceData> CalculateTotalResourceUsage(out bool hasMappedData)
        {
            CyHardwareResourceUsage usage = CalculateHardwareResourceUsage();
            hasMappedData = usage.HasMappedData;
            return usage.Usage;
        }

        public CyErr GetPinDetails(CyPin pad, out string function, out string domain, out string resetState,
            out string driveMode, out string capabilities)
        {
            // Every output is set to empty and the call always succeeds.
            function = String.Empty;
            domain = String.Empty;
            resetState = String.Empty;
            driveMode = String.Empty;
            capabilities = String.Empty;
            return CyErr.Ok;
        }

        private CyDictionary<string, uint> GetFitterAllocatedResources()
        {
            if (m_resources == null)
            {
                // A failed read is cached as an empty map, so all usage shows zero until
                // FitterDataChanged clears it.
                var res = CyFmFitFile.ReadResourceUsage(m_fitFilePath);
                m_resources = res.IsOk ? res.Value : new CyDictionary<string, uint>();
            }
            return m_resources;
        }

        public bool ClkHasFractionalDividers
        {
            get { return false; }
        }

        public uint ClkFractDividerDenominator
        {
            get { return 0; }
        }

        public int NumInterruptVectors
        {
            get { return Device.DeviceParams.NumInterruptVectors; }
        }

        public int NumDmaChannels
        {
            get { return Device.DeviceParams.NumDmaChannels; }
        }

        public bool HasPhaseAlignClock
        {
            get { return false; }
        }

        public double BandgapReference
        {
            // NaN stands for no bandgap value.
            get { return double.NaN; }
        }

        #endregion
    }
}
