/*
 * Adds three read-only flags to the routing results, telling whether Vdda half is used for Comp,
 * Sar0 and Sar1.
 */
using System;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    interface ICyP35AnalogRoutingResultsDB : ICyAnalogRoutingResultsDB
    {
        Boolean IsVddaHalfUsedForComp
        {
            get;
        }
        Boolean IsVddaHalfUsedForSar0
        {
            get;
        }
        Boolean IsVddaHalfUsedForSar1
        {
            get;
        }
    }
}
