namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    /// <summary>
    /// Timing parameter names for the macrocell, used as text keys.
    /// </summary>
    internal enum CyPkMcParam
	{
		selin_selout,
		selin_DFF,
		selin_out,
		cpt_selout,
		sum_out,
		sum_DFF,
		clk_out,
		clk_out_XORFB,
		rst_out,
		rst_out_XORFB,
		dff_setup,
		dff_hold,
		recovery,
		removal,
		seloutA_selinB,
		seloutU0_selinU1,
		// The names the newer models read from the timing parameter file.
		cpt_selout_EVEN,
		cpt_selout_PMOD,
		logsidemux_narrow,
		logsidemux_wide,
	}
}
