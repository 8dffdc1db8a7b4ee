/*
 * Exposes the master clock as a P35 automation object: the constructor stores the master-clock
 * info through CyAutoDwrClock, and the protected getter recovers that typed view.
 */
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.CyAutomation;
using NorleNo.Framework;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
    class CyAutoDwrClockP35Master : CyAutoDwrClock, ICyAutoDwrClockP35Master
    {
        public CyAutoDwrClockP35Master(NorleNoFramework fwk, CyP35ClockModel model, CyClockInfoMasterClock info)
            : base(fwk, model, info)
        {
        }

        protected CyClockInfoMasterClock GetClockInfoMaster()
        {
            // The as cast yields null, not an exception, when the base's info is not a
            // CyClockInfoMasterClock.
            return base.GetClockInfo() as CyClockInfoMasterClock;
        }
    }

}
