/*
 * Four operand pairings of A1 or A0 with D1 or A0, with ordinals zero to three.
 */
namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    internal enum CmpSel
	{
		A1_D1,
		A1_A0,
		A0_D1,
		A0_A0
	}
}
