/*
 * Exposes a bus clock as a P35 automation object: the constructor stores the bus-typed info
 * through CyAutoDwrClock, and the getter casts it back.
 */
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.CyAutomation;
using NorleNo.Framework;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
    class CyAutoDwrClockP35Bus : CyAutoDwrClock, ICyAutoDwrClockP35Bus
    {
        public CyAutoDwrClockP35Bus(NorleNoFramework fwk, CyP35ClockModel model, CyClockInfoBus info)
            : base(fwk, model, info)
        {
        }

        protected CyClockInfoBus GetClockInfoBus()
        {
            // The as cast yields null, not an exception, when the base's info is not a
            // CyClockInfoBus.
            return base.GetClockInfo() as CyClockInfoBus;
        }
    }
}
