/*
 * Four selector values, DEFAULT, REGISTERED, ROUTE and CHAIN, with ordinals zero to three.
 */
namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    internal enum CiSel
	{
		DEFAULT,
		REGISTERED,
		ROUTE,
		CHAIN
	}
}
