/*
 * Lists the IO timing parameter kinds, many in 3_0v and 1_65v pairs.
 */
namespace NorleNo.Device.FitterPSoC.P35.TimingAnalyzer
{
	internal enum CyP3IOParam
	{
		/// <summary>
		/// Later members count up from this 0, so inserting or reordering a member shifts every
		/// value after it.
		/// </summary>
		out_setup = 0,
		clk_outregq,
		sync_clk_fb,
		dsi_opad_gpio_3_0v,
		dsi_opad_gpio_1_65v,
		dsi_opad_sio_3_0v,
		dsi_opad_sio_1_65v,
		dsi_opad_usbio_3_0v,
		dsi_opad_usbio_1_65v,
		clk_opad_3_0v,
		clk_opad_1_65v,
		ipad_dsi_3_0v,
		ipad_dsi_1_65v,
		oe_opad_gpio_3_0v,
		oe_opad_gpio_1_65v,
		oe_opad_sio_3_0v,
		oe_opad_sio_1_65v,
		oe_opad_usbio_3_0v,
		oe_opad_usbio_1_65v,
		dsi_outregd,
		sync_regq_dsi
	}
}
