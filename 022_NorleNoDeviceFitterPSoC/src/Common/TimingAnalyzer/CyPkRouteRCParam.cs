/*
 * Parameter names: pin interface entries, a source R, R and C pairs for switches and routes, and
 * two other entries.
 */
namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
	internal enum CyPkRouteRCParam
	{
		PI_Input,
		PI_Output,
		Source_R,
		HC_Switch_R,
		HC_Switch_C,
		HV_Switch_R,
		HV_Switch_C,
		Horz_R,
		Horz_C,
		Vert_R,
		Vert_C,
		VC_R,
		VC_C,
		ElmoreExtraFudge,
		IntDrq
	}
}
