/*
 * Answers questions about CyAdvRRBlock and CyAdvRRSwitch items: register info, location and
 * several yes-or-no tests. Each call also passes an untyped data object through to the
 * implementation.
 */
using System;
using NorleNo.Common.Db;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    interface ICyAdvRRGraphAdapter
    {
        CyADVSwitchRegisterInfo GetSwitchRegisterInfo(CyAdvRRSwitch sw, Object data);

        CyPkLocation GetLocation(CyAdvRRBlock block, Object data);

        Boolean IsVerboten(CyAdvRRBlock block, Object data);

        Boolean IsPowerOrVRef(CyAdvRRBlock block, Object data);

        Boolean IsHardwareControllable(CyAdvRRSwitch sw, Object data);
    }
}
