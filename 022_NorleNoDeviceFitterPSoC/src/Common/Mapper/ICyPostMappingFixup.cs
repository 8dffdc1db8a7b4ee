/*
 * Runs a fixup step after mapping through one parameterless call.
 */
using NorleNo.Common.Base;

using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Mapper
{
    public interface ICyPostMappingFixup
    {
        void PerformFixup();
    }
}
