using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.CyAutomation;
using NorleNo.Framework;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.DeviceEditor
{
    /// <summary>
    /// This class extends P3AnalogDeviceModel to accomodate PSoC5 specific functionality.
    /// </summary>
    class CyP5AnalogDeviceModel : CyP3AnalogDeviceModel
    {
        public CyP5AnalogDeviceModel(ICyResourceModelMgr dwrMgr) : base(dwrMgr)
        {
        }

        /// <summary>
        /// The base class calls this factory, and this is where the PSoC5 automation model is
        /// chosen over the base one.
        /// </summary>
        protected override ICyAutoDwrCategory CreateAutoModel()
        {
            /* PSoC5 create P5 analog model class */
            return new CyAutoPSoC5AnalogDeviceModel(NorleNoFramework.MainFramework, this);
        }
    }

}
