/*
 * Four operand choices, D0, D1, A0 or A1, and D0 is the zero value.
 */
namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    internal enum SrcB
	{
		D0,
		D1,
		A0,
		A1
	}
}
