/*
 * Gives automation read-only access to an external clock's port number and port offset. Both
 * values are fetched from the base class's clock info on every get, so nothing is cached here.
 */
using NorleNo.Framework;
using NorleNo.CyAutomation;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    internal class CyAutoDwrClockM0S8ExtClk : CyAutoDwrClock, ICyAutoDwrClockM0S8ExtClk
    {
        public CyAutoDwrClockM0S8ExtClk(NorleNoFramework fwk, CyM0S8ClockModel model, CyM0S8ClockInfoEXTCLK info)
            : base(fwk, model, info)
        {
        }

        /// <summary>
        /// Protected so subclasses can reuse the typed lookup. The as cast returns null if the
        /// stored info is not an EXTCLK info.
        /// </summary>
        protected CyM0S8ClockInfoEXTCLK GetClockInfoExtClk()
        {
            return GetClockInfo() as CyM0S8ClockInfoEXTCLK;
        }

        public int PortNumber
        {
            get
            {
                // Returns the info's value as is, with no range check on the port number.
                return SafeCallCustom(delegate()
                {
                    CyM0S8ClockInfoEXTCLK clk = GetClockInfoExtClk();
                    return clk.PortNumber;
                }
                );
            }
        }

        public int PortOffset
        {
            get
            {
                return SafeCallCustom(delegate()
                {
                    CyM0S8ClockInfoEXTCLK clk = GetClockInfoExtClk();
                    return clk.PortOffset;
                }
                );
            }
        }
    }
}
