/*
 * Binds the shared digital-signal control to the M0S8 clock model, passing a fixed 4 and the M0S8
 * digital-signal GUID list to the base Initialize.
 */
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    internal class CyDigitalSignalControl : CyHobtoDigitalSignalControl<CyM0S8ClockModel>
    {
        public override void Initialize(CyM0S8ClockModel modelClone, ICyResourceEditorMgr dwrMgr)
        {
            Initialize(modelClone, dwrMgr, 4, CyM0S8ClockInfoDigSig.GUIDS);
        }
    }   
}
