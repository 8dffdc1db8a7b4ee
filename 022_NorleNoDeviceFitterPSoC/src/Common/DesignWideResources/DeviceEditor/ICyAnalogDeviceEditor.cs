/*
 * Joins the color store and the zoom proxy, and adds toolbar visibility updates and debugger
 * access.
 */
using NorleNo.Common.GdeGfxlib;
using NorleNo.Framework;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    public interface ICyAnalogDeviceEditor : ICyADVColorStore, ICyZoomProxy
    {
        void UpdateToolbarVisibility();
        ICyDebuggerProvider DebuggerProvider { get; }
    };
}
