using System.Collections.Generic;

using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    /// <summary>
    /// Finds the clock a port is really clocked by, and the one clock a set of clocks combines to
    /// (null when they are not synchronous); the timing report asks it whether a path's ends share
    /// a clock. (Written from its implementers, CyP3ClockFinder and the report's no-op finder.)
    /// </summary>
    internal interface ICyPkClockFinder
    {
        bool IsClockedBy(CyPort port, CySignal clock);
        CySignal CommonClock(CyPort port);
        CySignal CombineClocks(bool allowSync, params CySignal[] srcClocks);
        CySignal CombineClocks(bool allowSync, IEnumerable<CySignal> srcClocks);
        CyStaSignal CombineClocks(bool allowSync, IEnumerable<CyStaSignal> srcClocks, CyStaDesign design);
    }
}
