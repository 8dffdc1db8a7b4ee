

/*
 * Frequency settings whose explicit values do not follow frequency order: IMO_92MHZ is 5, and
 * NOT_USED is -1.
 */
namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
	public enum CyIMOOscillator
	{
		IMO_3MHZ		= 0,
		IMO_6MHZ		= 1,
		IMO_12MHZ		= 2,
		IMO_24MHZ		= 3,
		IMO_48MHZ		= 4,
		IMO_62MHZ		= 6,
		IMO_72MHZ		= 7,
		IMO_74MHZ		= 8,
		IMO_92MHZ		= 5,    
		NOT_USED        =-1,
	}
}
