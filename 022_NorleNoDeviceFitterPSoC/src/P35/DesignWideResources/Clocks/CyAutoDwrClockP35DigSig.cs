/*
 * Wraps a digital-signal clock for automation. The constructor hands framework, model and info to
 * CyAutoDwrClock. GetClockInfoDigSig recasts the base info, giving null for another type.
 */
using NorleNo.CyAutomation;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Framework;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
    class CyAutoDwrClockP35DigSig : CyAutoDwrClock, ICyAutoDwrClockP35DigSig
    {
        #region Constructor

        public CyAutoDwrClockP35DigSig(NorleNoFramework fwk, CyP35ClockModel model, CyClockInfoDIG_SIG info)
            : base(fwk, model, info)
        {
        }

        #endregion

        protected CyClockInfoDIG_SIG GetClockInfoDigSig()
        {
            return GetClockInfo() as CyClockInfoDIG_SIG;
        }
    }
}
