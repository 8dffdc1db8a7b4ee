/*
 * Holds one clock divider solution, fixed at construction: the divider, the period it yields and
 * its HzErr value, as returned by FindDivisor.
 */
namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
    public class CyClkSolutionInfo
    {
        public readonly uint Divider;
        
        public readonly double Period;

        public readonly double HzErr;

        public CyClkSolutionInfo(uint divider, double period, double hzErr)
        {
            Divider = divider;
            Period = period;
            HzErr = hzErr;
        }
    }
}
