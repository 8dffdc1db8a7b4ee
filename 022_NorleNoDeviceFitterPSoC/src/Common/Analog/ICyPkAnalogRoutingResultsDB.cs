/*
 * Adds a mapping from a routing node name to a location, and from a location back to a name.
 */
using System;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    interface ICyPkAnalogRoutingResultsDB : ICyAnalogRoutingResultsDB
    {
        CyPkLocation NodeToLocation(String rrgName);
        String LocationToAdventName(CyPkLocation location);
    }
}
