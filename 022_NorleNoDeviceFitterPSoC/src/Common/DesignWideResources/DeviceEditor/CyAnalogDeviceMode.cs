/*
 * The analog device editor runs in either Design or Debug mode.
 */
namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    enum CyAnalogDeviceMode
    {
        Design, Debug
    }
}
