/*
 * A device viewer element that describes its properties as one string.
 */
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Common.GdeGfxlib;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceViewer
{
    interface ICyDvPropertiesElement
    {
        string GetProperties();
    }
}
