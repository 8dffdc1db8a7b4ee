/*
 * Eight operation codes, PASS through OR, with ordinals zero to seven in the order listed.
 */
namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    internal enum Func
	{
		PASS,
		INC,
		DEC,
		ADD,
		SUB,
		XOR,
		AND,
		OR
	}
}
