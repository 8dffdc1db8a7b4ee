/*
 * Four write source choices, NONE, ALU, D0 or F0, with NONE as the zero value.
 */
namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    internal enum AWrSrc
	{
		NONE,
		ALU,
		D0,
		F0
	}
}
