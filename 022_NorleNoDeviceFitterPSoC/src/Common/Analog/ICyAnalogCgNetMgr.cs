/*
 * Holds code generation's static nets and muxes, and a pump settings step.
 */
using System.Collections.Generic;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    interface ICyAnalogCgNetMgr
    {
        void GetPumpSettings();
        IEnumerable<ICyAnalogCgNet> StaticNets { get; }
        IEnumerable<ICyAnalogCgMux> Muxes { get; }
    }
}
