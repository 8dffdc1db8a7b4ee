/*
 * Timing parameter names: one clock to output delay, one setup time, then thirty-two dsi_drq
 * entries numbered 0 through 31.
 */
namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    internal enum CyPkDrqParam
	{
		clk_out,
		drq_setup,
		/// <summary>
		/// Two names come first, so dsi_drqN has ordinal N plus 2: dsi_drq0 is 2 and dsi_drq31 is
		/// 33.
		/// </summary>
		dsi_drq0,
		dsi_drq1,
		dsi_drq2,
		dsi_drq3,
		dsi_drq4,
		dsi_drq5,
		dsi_drq6,
		dsi_drq7,
		dsi_drq8,
		dsi_drq9,
		dsi_drq10,
		dsi_drq11,
		dsi_drq12,
		dsi_drq13,
		dsi_drq14,
		dsi_drq15,
		dsi_drq16,
		dsi_drq17,
		dsi_drq18,
		dsi_drq19,
		dsi_drq20,
		dsi_drq21,
		dsi_drq22,
		dsi_drq23,
		dsi_drq24,
		dsi_drq25,
		dsi_drq26,
		dsi_drq27,
		dsi_drq28,
		dsi_drq29,
		dsi_drq30,
		dsi_drq31
	}
}
