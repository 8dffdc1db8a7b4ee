/*
 * A code generation net lists its muxes and switches, and ICyAnalogCgMux.Guts leads from a mux
 * back to a net.
 */
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using System.CodeDom.Compiler;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    interface ICyAnalogCgNet
    {
        IEnumerable<ICyAnalogCgMux> Muxes { get; }
        IEnumerable<ICyAnalogCgSwitch> Switches { get; }
    }
}
