using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Common.Base.Display;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Common.Db.DesignDb;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceViewer
{
    interface ICyDvPropertiesElement
    {
        /// <summary>
        /// Returns all properties as a single string, not a structured collection.
        /// </summary>
        string GetProperties();
    }
}
