/*
 * Backs the digital device viewer with a resource model that reads the mapped design from the chip
 * resource model and turns it into a CyDvChip. It builds the chip on first use of DvChip. When
 * fitter data changes it raises ModelChanged so views can refresh. Most overrides are empty or
 * return fixed values, because this model keeps no settings of its own.
 */
using System;
using System.Collections.Generic;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Chip;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Framework;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceViewer
{
    internal class CyDeviceModel : CyResourceModel, ICyDeviceModel
    {
        public CyDeviceModel(ICyResourceModelMgr dwrMgr, NorleNoFramework framework)
            : base(dwrMgr, framework)
        {
        }

        /// <summary>
        /// Set only by LoadFitterData; until that runs it is null.
        /// </summary>
        public CyPkDesignMapped MappedDesign { get; private set; }

        /// <summary>
        /// Looks up the pin model from the manager on each access rather than caching it.
        /// </summary>
        public CyPkPinModel PinModel
        {
            get { return DWRMgr.GetResourceModel<CyPkPinModel>(CyResourceType.PinResource); }
        }

        internal CyDvChip DvChip
        {
            // Built lazily: the first access loads fitter data and wraps MappedDesign.Chip, and
            // later accesses return the cached instance.
            get
            {
                if (m_dvChip == null)
                {
                    LoadFitterData();

                    m_dvChip = new CyDvChip(this, MappedDesign.Chip);
                }

                return m_dvChip;
            }
        }

        public override CyResourceType ResourceType
        {
            // Registers this model under the digital resource type, which the viewer also passes
            // to its base.
            get { return CyResourceType.DigitalResource; }
        }

        public override string ResourceLocalizedName
        {
            get { return "Digital"; }
        }

        protected override void InitializeDeviceInfo(ICyDcDevice device)
        {
        }

        public override void SaveAllDataInDWRMgr()
        {
        }

        /// <summary>
        /// Never asks for a reload in response to other resources changing.
        /// </summary>
        protected override bool DoRequireReload(List<CyResourceType> resource)
        {
            return false;
        }

        protected override void ReloadDWRInfo(CyDWRChangeType changeType)
        {
        }

        public override string GetErrorMsg(string id)
        {
            return string.Empty;
        }

        protected override void UpdateErrors()
        {
        }

        protected override void ReloadDesignInfo(CyFullDesign design)
        {
        }

        /// <summary>
        /// Holds no instance-keyed data, so renaming an instance path changes nothing and reports
        /// false.
        /// </summary>
        public override bool UpdateInstGuidKey(string oldInstGuidPath, string newInstGuidPath)
        {
            return false;
        }

        public override void FitterDataChanged(string fitterDBPath)
        {
            // The base handles the new fitter database first; the event then tells listeners to
            // re-read data.
            base.FitterDataChanged(fitterDBPath);
            OnModelChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Returns whether the chip model reported a reload was needed, and refreshes MappedDesign
        /// either way.
        /// </summary>
        public bool LoadFitterData()
        {
            CyPkChipModel chipModel = DWRMgr.GetResourceModel<CyPkChipModel>(CyResourceType.ChipResource);
            // Queried before GetMappedDesign so the flag reflects the state before the design is
            // fetched.
            bool was_reload_needed = chipModel.IsReloadNeeded();
            MappedDesign = chipModel.GetMappedDesign();
            return was_reload_needed;
        }

        private CyDvChip m_dvChip;
    }
}
