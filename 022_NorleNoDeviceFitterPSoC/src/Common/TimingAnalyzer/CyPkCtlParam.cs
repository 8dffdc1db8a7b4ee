/*
 * Timing parameter names for clocked and synced control outputs, routed reset, count and terminal
 * count paths, and routed load and enable delays with their setups.
 */
namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    internal enum CyPkCtlParam
	{
		clk_control_out,
		clk_ctrlsync_out,
		clk_ctrlsync2_out,
		reset_routed_control_out,
		reset_routed_count,
		reset_routed_tc,
		clock_count,
		clock_tc,
		clock_tc_alt,
		route_ld_delay,
		route_ld_setup,
		route_en_delay,
		route_en_setup
	}
}
