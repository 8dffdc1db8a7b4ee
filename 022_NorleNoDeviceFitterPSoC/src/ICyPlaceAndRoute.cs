/*
 * Place and Route each report success as a bool; Generate also hands back the routing results
 * database.
 */
using System;
using NorleNo.Device.FitterPSoC.Common.Analog;

namespace NorleNo.Device.FitterPSoC
{
    interface ICyPlaceAndRoute
    {
        bool Place(); 
        bool Route();
        bool Generate(Boolean writeMinimumDataDueToErrors, out CyAnalogRoutingResultsDB routingDB);
        ICyAnalogCodeGen CodeGen
        {
            get;
        }
    }
}
