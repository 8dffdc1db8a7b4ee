/*
 * Timing parameter names for a sync clock output, a setup, a reset output and three interrupt
 * paths.
 */
namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    internal enum CyPkStatParam
    {
        sync_clk_out,
        setup,
        input_interrupt,
        clock_interrupt,
        reset_out,
        reset_interrupt
    }
}
