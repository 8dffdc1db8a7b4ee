/*
 * Four shift modes, PASS, LEFT, RIGHT or SWAP, with ordinals zero to three.
 */
namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    internal enum Shift
	{
		PASS,
		LEFT,
		RIGHT,
		SWAP
	}
}
