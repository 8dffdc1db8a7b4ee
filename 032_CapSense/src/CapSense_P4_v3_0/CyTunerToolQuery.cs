/*
 * Supplies the tool query that the tuner passes to its parameter model, carrying only a device id
 * (zero unless one is given), and carries a device id in device-update events.
 */
using System;


namespace CapSense_P4_v3_0
{
    public class CyTunerToolQuery : CyToolQueryBase
    {
        private const UInt16 DEVICE_ID_DEFAULT = 0x0000;

        public CyTunerToolQuery(UInt16 deviceId = DEVICE_ID_DEFAULT)
        {
            DeviceId = deviceId;
        }
    }
        
    public class CyDeviceEventArgs : EventArgs
    {
        public UInt16 DeviceId { get; private set; }

        public CyDeviceEventArgs(UInt16 deviceId)
        {
            DeviceId = deviceId;
        }
    }
}
