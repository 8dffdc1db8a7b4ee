/*
 * A zoomable view gives its zoom limits as percents and refreshes its zoom display.
 */
namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceViewer
{
    public interface ICyDvZoomable
    {
        float MinZoomPercent { get; }
        float MaxZoomPercent { get; }
        void UpdateZoomDisplay();
    }
}
