/*
 * The same four values as CiSel: DEFAULT, REGISTERED, ROUTE and CHAIN, with ordinals zero to
 * three.
 */
namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    internal enum SiSel
	{
		DEFAULT,
		REGISTERED,
		ROUTE,
		CHAIN
	}
}
