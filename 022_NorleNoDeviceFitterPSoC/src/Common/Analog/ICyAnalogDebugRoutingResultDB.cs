/*
 * Initializes debug routing results from the debugger, a register map, switch data and the mapped
 * design. The callback has the Windows Forms parameterless delegate type.
 */
using System.Collections.Generic;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common;
using NorleNo.Framework;
using System.Windows.Forms; //for MethodInvoker


namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    interface ICyAnalogDebugRoutingResultDB
    {
        void InitDB(ICyDebuggerProvider debuggerProvider, CyBlockRegMap regMap, List<CySwitchData> switches, CyPkDesignMapped mappedDesign, MethodInvoker callback);
    }
}
