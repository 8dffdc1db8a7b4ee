/*
 * Five domain values numbered zero to four, with ILLEGAL as four.
 */
namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
	internal	enum ContentDomain
	{
		DIGITAL		= 0,
		ANALOG		= 1,
		EITHER_FAVOR_DIGITAL	= 2,
		EITHER_FAVOR_ANALOG		= 3,
		ILLEGAL			= 4
	}
}
