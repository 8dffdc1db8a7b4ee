/*
 * Exposes three settings of the SRSS ECO clock: drive level, ESR and load capacitance. They are
 * read-only integers pulled from the SRSS ECO clock info on every access.
 */
using NorleNo.Framework;
using NorleNo.CyAutomation;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    internal class CyAutoDwrClockM0S8SrssEco : CyAutoDwrClock, ICyAutoDwrClockM0S8SrssEco
    {
        public CyAutoDwrClockM0S8SrssEco(NorleNoFramework fwk, CyM0S8ClockModel model, CyM0S8ClockInfoSrssECO info)
            : base(fwk, model, info)
        {
        }

        /// <summary>
        /// Private, unlike most sibling helpers, so subclasses cannot reach the typed info. The as
        /// cast yields null for a mismatched type.
        /// </summary>
        private CyM0S8ClockInfoSrssECO GetClockInfoSrssECO()
        {
            return GetClockInfo() as CyM0S8ClockInfoSrssECO;
        }

        public int DriveLevel
        {
            get
            {
                // Values pass through unchanged. No unit conversion or range check happens here.
                return SafeCallCustom(delegate()
                {
                    CyM0S8ClockInfoSrssECO clk = GetClockInfoSrssECO();

                    return clk.DriveLevel;
                }
                );
            }
        }

        public int ESR
        {
            get
            {
                return SafeCallCustom(delegate()
                {
                    CyM0S8ClockInfoSrssECO clk = GetClockInfoSrssECO();

                    return clk.ESR;
                }
                );
            }
        }

        public int LoadCapacitance
        {
            get
            {
                return SafeCallCustom(delegate()
                {
                    CyM0S8ClockInfoSrssECO clk = GetClockInfoSrssECO();

                    return clk.LoadCapacitance;
                }
                );
            }
        }
    }
}
