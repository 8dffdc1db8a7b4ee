/*
 * IO timing parameter names. They cover SIO and GPIO macro input, output and output enable delays,
 * each also in a 3v form, and input paths through sync0 and sync1. They also cover data and output
 * enable register paths with their checks, reset sources, clock mux paths and clock enable checks,
 * then newer per-supply names. The order listed sets each ordinal, so adding a name in the middle
 * shifts every value after it.
 */
namespace NorleNo.Device.FitterPSoC.M0S8.TimingAnalyzer
{
	internal enum CyM0S8IOParam
	{
		/// <summary>
		/// Four normal SIO names come first and their four 3v forms follow; the GPIO block below
		/// has the same layout.
		/// </summary>
		iomacro_sio_in,
		iomacro_sio_out,
		iomacro_sio_oe_enable,
		iomacro_sio_oe_disable,
		iomacro_sio_in_3v,
		iomacro_sio_out_3v,
		iomacro_sio_oe_enable_3v,
		iomacro_sio_oe_disable_3v,

		iomacro_gpio_in,
		iomacro_gpio_out,
		iomacro_gpio_oe_enable,
		iomacro_gpio_oe_disable,
		iomacro_gpio_in_3v,
		iomacro_gpio_out_3v,
		iomacro_gpio_oe_enable_3v,
		iomacro_gpio_oe_disable_3v,

		/// <summary>
		/// Paths from the input to the interrupt, to dsiin, and through sync0 and sync1 on to
		/// dsiin.
		/// </summary>
		input_interrupt,
		input_to_dsiin,
		input_to_sync0,
		sync0_to_sync1,
		sync0_to_dsiin,
		sync1_to_dsiin,

		/// <summary>
		/// Each synchronizer stage has its setup, hold, recovery and removal checks, in that order.
		/// </summary>
		sync0_setup,
		sync0_hold,
		sync0_recovery,
		sync0_removal,
		sync1_setup,
		sync1_hold,
		sync1_recovery,
		sync1_removal,

		dsiout_to_output,
		dsiout_to_datareg,
		datareg_to_output,
		clk_to_output,
		datareg_setup,
		datareg_hold,
		datareg_recovery,
		datareg_removal,

		dsiout_to_output_oe,
		dsiout_to_oereg,
		oereg_to_output_oe,
		oereg_setup,
		oereg_hold,
		oereg_recovery,
		oereg_removal,

		/// <summary>
		/// Reset paths from a DSI source or a port source into the sync, data and output enable
		/// registers.
		/// </summary>
		dsi_to_sync_rst,
		port_to_sync_rst,
		dsi_to_datareg_rst,
		port_to_datareg_rst,
		dsi_to_oereg_rst,
		port_to_oereg_rst,

		clkmux_dsi_to_FF_D,
		clkmux_port_to_FF_D,
		clkmux_dsi_to_Latch_D,
		clkmux_port_to_Latch_D,
		clkmux_Latch_to_output,

		/// <summary>
		/// Clock enable setup and hold checks, each in an edge form and a level form.
		/// </summary>
		clkmux_clken_setup_edge,
		clkmux_clken_hold_edge,
		clkmux_clken_setup_level,
		clkmux_clken_hold_level,

		/// <summary>
		/// Four clock sources for the flip-flop; the same four sources for the latch follow.
		/// </summary>
		clkmux_dsi_to_FF_clk,
		clkmux_port_to_FF_clk,
		clkmux_busclk_app_to_FF_clk,
		clkmux_gclk_to_FF_clk,
		
		clkmux_dsi_to_Latch_clk,
		clkmux_port_to_Latch_clk,
		clkmux_busclk_app_to_Latch_clk,
		clkmux_gclk_to_Latch_clk,
		// The names the newer models read from the timing parameter file.
		dsiout_to_iom_vddio_hv_oe_dis,
		dsiout_to_iom_vddio_hv_oe_en,
		dsiout_to_iom_vddio_hv_port,
		dsiout_to_iom_vddio_lv_oe_dis,
		dsiout_to_iom_vddio_lv_oe_en,
		dsiout_to_iom_vddio_lv_port,
		dsiout_to_sio_vddio_hv_oe_dis,
		dsiout_to_sio_vddio_hv_oe_en,
		dsiout_to_sio_vddio_hv_port,
		dsiout_to_sio_vddio_lv_oe_dis,
		dsiout_to_sio_vddio_lv_oe_en,
		dsiout_to_sio_vddio_lv_port,
		/// <summary>
		/// The gpio and sio names below come as high and low pairs for input, output, and output
		/// enable and disable.
		/// </summary>
		gpio_input_high,
		gpio_input_low,
		gpio_oe_disable_high,
		gpio_oe_disable_low,
		gpio_oe_enable_high,
		gpio_oe_enable_low,
		gpio_output_high,
		gpio_output_low,
		iom_vddio_hv_port_to_dsiin,
		iom_vddio_lv_port_to_dsiin,
		sio_input_high,
		sio_input_low,
		sio_oe_disable_high,
		sio_oe_disable_low,
		sio_oe_enable_high,
		sio_oe_enable_low,
		sio_output_high,
		sio_output_low,
		sio_vddio_hv_port_to_dsiin,
		sio_vddio_lv_port_to_dsiin,
	}
}
