/*
 * Exposes a 32 kHz crystal clock as a P35 automation object: the constructor stores the
 * crystal-typed info through CyAutoDwrClock, and the getter casts it back.
 */
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.CyAutomation;
using NorleNo.Framework;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
    class CyAutoDwrClockP35Xtal32kHz : CyAutoDwrClock, ICyAutoDwrClockP35Xtal32kHz
    {
        public CyAutoDwrClockP35Xtal32kHz(NorleNoFramework fwk, CyP35ClockModel model, CyClockInfoXTAL_32KHZ info)
            : base(fwk, model, info)
        {
        }

        protected CyClockInfoXTAL_32KHZ GetClockInfoXtal32kHz()
        {
            // The as cast yields null, not an exception, when the stored info is not a
            // CyClockInfoXTAL_32KHZ.
            return GetClockInfo() as CyClockInfoXTAL_32KHZ;
        }
    }   
}
