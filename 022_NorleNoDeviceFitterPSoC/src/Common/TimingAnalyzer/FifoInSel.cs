/*
 * Four input choices, BUS, A0, A1 or ALU, with BUS as the zero value.
 */
namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    internal enum FifoInSel
    {
        BUS,
        A0,
        A1,
        ALU,
    }
}
