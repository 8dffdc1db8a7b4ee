// Written from its implementer (CyAnalogDeviceModel, its "ICyAnalogDeviceModel Methods"): the analog device model
// as its editor drives it in a debug session.
using System;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    interface ICyAnalogDeviceModel
    {
        CyAnalogDeviceMode Mode { get; }
        void SetSwitchState(string advName, bool open);
        void SetSwitchState(string advName, bool open, Action<CyErr> callback);
    }
}
