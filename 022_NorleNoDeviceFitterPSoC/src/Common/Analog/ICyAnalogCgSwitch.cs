/*
 * A code generation switch exposes only its analog info record.
 */
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
   interface ICyAnalogCgSwitch
    {
        CyAnalogInfoBase Info { get; }
    }
}
