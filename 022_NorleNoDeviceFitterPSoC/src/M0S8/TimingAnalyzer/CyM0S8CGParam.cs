/*
 * Two delay names, from a port clock or a DSI clock to gclk.
 */
namespace NorleNo.Device.FitterPSoC.M0S8.TimingAnalyzer
{
	internal enum CyM0S8CGParam
	{
		port_clk_to_gclk,
		
		dsi_clk_to_gclk
	}
}
