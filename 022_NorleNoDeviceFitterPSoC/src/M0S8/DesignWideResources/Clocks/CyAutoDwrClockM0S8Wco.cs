/*
 * Exposes the WCO clock's high-power flag as a read-only property, read from the WCO clock info
 * through SafeCallCustom each time it is requested.
 */
using NorleNo.Framework;
using NorleNo.CyAutomation;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    internal class CyAutoDwrClockM0S8Wco : CyAutoDwrClock, ICyAutoDwrClockM0S8Wco
    {
        public CyAutoDwrClockM0S8Wco(NorleNoFramework fwk, CyM0S8ClockModel model, CyM0S8ClockInfoWCO info)
            : base(fwk, model, info)
        {
        }

        protected CyM0S8ClockInfoWCO GetClockInfoWco()
        {
            // Returns null if the stored info is not a WCO info, since the cast uses as.
            return GetClockInfo() as CyM0S8ClockInfoWCO;
        }

        public bool HighPower
        {
            get
            {
                return SafeCallCustom(delegate()
                {
                    CyM0S8ClockInfoWCO clk = GetClockInfoWco();

                    return clk.HighPower;
                }
                );
            }
        }
    }
}
