/*
 * Kinds of row entry the device editor distinguishes: FFB, pin, net, mux net and mux.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    internal enum CyAdvRowEntryType
    {
        FFB,
        Pin,
        Net,
        MuxNet,
        Mux
    }
}
