/*
 * Timing parameter names for a clock delay, UDB ready timing, and clock to xmem read and write.
 */
namespace NorleNo.Device.FitterPSoC.P35.TimingAnalyzer
{
	internal enum CyP3EmifParam
	{
		clk_delay,
		dsi_to_udb_ready,
		udb_ready_setup,
		udb_ready_hold,
		clk_to_xmem_rd,
		clk_to_xmem_wr
	}
}
