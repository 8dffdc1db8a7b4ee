/*
 * Exposes a PLL clock as a P35 automation object: the constructor stores the PLL-typed info
 * through CyAutoDwrClock, and the getter casts it back.
 */
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.CyAutomation;
using NorleNo.Framework;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
    class CyAutoDwrClockP35Pll : CyAutoDwrClock, ICyAutoDwrClockP35Pll
    {
        public CyAutoDwrClockP35Pll(NorleNoFramework fwk, CyP35ClockModel model, CyClockInfoPLL info)
            : base(fwk, model, info)
        {
        }

        protected CyClockInfoPLL GetClockInfoPll()
        {
            // The as cast yields null, not an exception, when the base's info is not a
            // CyClockInfoPLL.
            return base.GetClockInfo() as CyClockInfoPLL;
        }
    }   
}
