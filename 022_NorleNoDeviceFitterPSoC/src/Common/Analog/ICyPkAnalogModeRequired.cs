/*
 * A cell states the partition-wide placement modes it needs and, for each port definition, the
 * routing capability names it needs.
 */
using System;
using System.Collections.Generic;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    public interface ICyPkAnalogModeRequired
    {
        IEnumerable<CyPkPartitionWideMode> PlacementModes { get; }
        IEnumerable<String> RoutingCapabilities(CyPortDef port);
    }
}
