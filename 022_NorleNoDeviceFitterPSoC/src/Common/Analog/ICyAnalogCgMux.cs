/*
 * Code generation's view of a mux: its mapped mux cell, the net inside it, and a switch found by
 * side and index.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    interface ICyAnalogCgMux
    {
        ICyPkAnalogMuxCell MuxCell { get; }
        ICyAnalogCgNet Guts { get; }
        bool IsDoubleSwitching { get; }
        ICyAnalogCgSwitch GetSwitch(CyMuxSwitchLocation side, int id);
    }
}
