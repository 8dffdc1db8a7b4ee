/*
 * Zooms a view to a rectangle given in client coordinates.
 */
using System.Drawing;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    public interface ICyZoomProxy
    {
        void ZoomToRect(RectangleF clientRect);
    }
}
