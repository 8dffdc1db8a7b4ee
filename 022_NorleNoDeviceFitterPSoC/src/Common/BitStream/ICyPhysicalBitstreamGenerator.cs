using NorleNo.Common;
using NorleNo.Common.Data;
using NorleNo.Common.Db.UpgradeDb;
using NorleNo.Common.Db;
using NorleNo.Common.Db.DesignDb;
using NorleNo.Common.Estimator;
using NorleNo.Common.Base.Memento;
using NorleNo.Common.Db.DeviceDb.Edl;
using NorleNo.Common.NGConfig;
using NorleNo.Common.Db.DeviceDb.Dfp;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Device;
using NorleNo.Common.CyAssert;
using NorleNo.Common.Base.RegToCodeTranslator;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Ext;

namespace NorleNo.Device.FitterPSoC.Common.BitStream
{
    interface ICyPhysicalBitstreamGenerator
    {
        /// <summary>
        /// Takes no arguments, so every input must come from the state of the implementing object;
        /// the result is a CyConfigBits.
        /// </summary>
        CyConfigBits GeneratePhysicalBitstream();
    }
}
