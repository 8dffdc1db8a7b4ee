/*
 * Three route model choices, with DEFAULT as the zero value, then Lumped and RcTree.
 */
namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
	internal enum CyPkStaRouteModelName
	{
		DEFAULT,
		Lumped,
		RcTree
	}
}
