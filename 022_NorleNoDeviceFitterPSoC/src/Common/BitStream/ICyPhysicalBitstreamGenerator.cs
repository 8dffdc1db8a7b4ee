/*
 * Produces the physical bitstream as a CyConfigBits object in one call.
 */
using NorleNo.Common;
using NorleNo.Common.Db;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.BitStream
{
    interface ICyPhysicalBitstreamGenerator
    {
        CyConfigBits GeneratePhysicalBitstream();
    }
}
