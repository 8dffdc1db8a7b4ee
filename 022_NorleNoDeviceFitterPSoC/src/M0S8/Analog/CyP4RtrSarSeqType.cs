/*
 * Four sequencer input kinds, VPLUS, VMINUS, VNEGSEL and AUTO, with ordinals zero to three.
 */
namespace NorleNo.Device.FitterPSoC.M0S8.Analog
{
	    internal enum CyP4RtrSarSeqType
	    {
		    VPLUS,
		    VMINUS,
		    VNEGSEL,
		    AUTO
	    }
}
