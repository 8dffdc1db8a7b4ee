/*
 * Returns the name of the net at a given x, y point.
 */
using System;
using NorleNo.Device.FitterPSoC.Common.Analog;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceViewer
{
    interface ICyDvNetContainer
    {
        String GetNetAtPosition(float x, float y);
    }
}
