/*
 * Two operand choices, A0 or A1, and A0 is the default zero value.
 */
namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    internal enum SrcA
	{
		A0,
		A1
	}
}
