/*
 * Exposes an ILO clock as a P35 automation object: the constructor stores the ILO-typed info
 * through CyAutoDwrClock, and the getter casts it back.
 */
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.CyAutomation;
using NorleNo.Framework;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
    class CyAutoDwrClockP35Ilo : CyAutoDwrClock, ICyAutoDwrClockP35Ilo
    {
        public CyAutoDwrClockP35Ilo(NorleNoFramework fwk, CyP35ClockModel model, CyClockInfoILO info)
            : base(fwk, model, info)
        {
        }

        protected CyClockInfoILO GetClockInfoIlo()
        {
            // The as cast yields null, not an exception, when the base's info is not a
            // CyClockInfoILO.
            return base.GetClockInfo() as CyClockInfoILO;
        }
    }
}
