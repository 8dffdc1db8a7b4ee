// Written from its caller (the PSoC 3/5 chip): the kinds of the design-wide resource models it asks the project for.
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources
{
    internal static class CyResourceTypePkInfo
    {
        public const CyResourceType cyClockResourceType = CyResourceType.Clock;
        public const CyResourceType cyPinResourceType = CyResourceType.Pins;
        public const CyResourceType cySystemResourceType = CyResourceType.System;
    }
}
