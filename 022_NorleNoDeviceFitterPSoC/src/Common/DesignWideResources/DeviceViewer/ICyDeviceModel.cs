// Written from its implementer (CyDeviceModel, the digital device viewer's model): nothing asks anything of the
// model through it, so it names no member.
namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceViewer
{
    interface ICyDeviceModel
    {
    }
}
