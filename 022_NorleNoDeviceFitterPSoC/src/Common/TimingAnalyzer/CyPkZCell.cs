// Written from its callers (CyPkStaDesignTransform): the clock terminals of a UDB cell in the
// timing design. A cell's clock port is renamed to the inverted or external clock it takes;
// the names are clock, clock_n, ext_clk and ext_clk_n (an inverted clock adds "_n").
namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    internal static class CyPkZCell
    {
        public const string TermClock = "clock";
        public const string TermClockN = TermClock + "_n";
        public const string TermExtClk = "ext_clk";
        public const string TermExtClkN = TermExtClk + "_n";
    }
}
