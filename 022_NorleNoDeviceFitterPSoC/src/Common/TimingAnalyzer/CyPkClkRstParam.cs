/*
 * Timing parameter names for clock and edge paths from global, external and external sync clocks.
 */
namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    internal enum CyPkClkRstParam
	{
		globalclk_clk,
		extclk_clk,
		extsync_clk,
		globalclk_edgeclk,
		extclk_edgeclk,
		extsync_edgeclk,
		in_edgedet
	}
}
