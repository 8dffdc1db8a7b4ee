/*
 * Wraps an IMO clock for automation. The constructor passes framework, model and info to
 * CyAutoDwrClock. GetClockInfoImo recasts the base clock info and returns null for any other type.
 */
using NorleNo.CyAutomation;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Framework;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
    class CyAutoDwrClockP35Imo : CyAutoDwrClock, ICyAutoDwrClockP35Imo
    {
        #region Constructor

        public CyAutoDwrClockP35Imo(NorleNoFramework fwk, CyP35ClockModel model, CyClockInfoIMO info)
            : base(fwk, model, info)
        {
        }

        #endregion

        protected CyClockInfoIMO GetClockInfoImo()
        {
            return GetClockInfo() as CyClockInfoIMO;
        }
    }
}
