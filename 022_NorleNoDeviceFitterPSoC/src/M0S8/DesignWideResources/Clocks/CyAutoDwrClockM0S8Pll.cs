/*
 * Exposes a PLL clock's P and Q values and a flag saying whether they were entered manually. Each
 * is read on demand, through SafeCallCustom, from the PLL clock info supplied at construction.
 */
using NorleNo.Framework;
using NorleNo.CyAutomation;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    internal class CyAutoDwrClockM0S8Pll : CyAutoDwrClock, ICyAutoDwrClockM0S8Pll
    {
        public CyAutoDwrClockM0S8Pll(NorleNoFramework fwk, CyM0S8ClockModel model, CyM0S8ClockInfoPLL info)
            : base(fwk, model, info)
        {
        }

        /// <summary>
        /// Uses as, so if the stored info is not a PLL info this returns null and each getter's
        /// member access fails inside SafeCallCustom.
        /// </summary>
        protected CyM0S8ClockInfoPLL GetClockInfoPll()
        {
            return GetClockInfo() as CyM0S8ClockInfoPLL;
        }

        public int P
        {
            get
            {
                return SafeCallCustom(delegate()
                {
                    CyM0S8ClockInfoPLL clk = GetClockInfoPll();

                    return clk.P;
                }
                );
            }
        }

        public int Q
        {
            get
            {
                return SafeCallCustom(delegate()
                {
                    CyM0S8ClockInfoPLL clk = GetClockInfoPll();

                    return clk.Q;
                }
                );
            }
        }

        /// <summary>
        /// Read independently of P and Q. This class offers no setter for any of the three.
        /// </summary>
        public bool PQEnteredManually
        {
            get
            {
                return SafeCallCustom(delegate()
                {
                    CyM0S8ClockInfoPLL clk = GetClockInfoPll();

                    return clk.PQEnteredManually;
                }
                );
            }
        }
    }
}
