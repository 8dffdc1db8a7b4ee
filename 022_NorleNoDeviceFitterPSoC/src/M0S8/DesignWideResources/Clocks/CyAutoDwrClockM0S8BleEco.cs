/*
 * Exposes a BLE ECO clock's input and output capacitance trim values to automation. Each getter
 * reads the value, unchanged, from the clock info held by the CyAutoDwrClock base.
 */
using NorleNo.Framework;
using NorleNo.CyAutomation;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    internal class CyAutoDwrClockM0S8BleEco : CyAutoDwrClock, ICyAutoDwrClockM0S8BleEco
    {
        public CyAutoDwrClockM0S8BleEco(NorleNoFramework fwk, CyM0S8ClockModel model, CyM0S8ClockInfoBleECO info)
            : base(fwk, model, info)
        {
        }

        /// <summary>
        /// Casts the stored clock info with as, so an info of another type yields null rather than
        /// throwing. The getters read from the result without a null check.
        /// </summary>
        private CyM0S8ClockInfoBleECO GetClockInfoBleECO()
        {
            return GetClockInfo() as CyM0S8ClockInfoBleECO;
        }

        public uint CapacitanceTrimIn
        {
            get
            {
                // The read runs inside SafeCallCustom, so how an exception from the delegate is
                // reported is up to the base class.
                return SafeCallCustom(delegate()
                {
                    CyM0S8ClockInfoBleECO clk = GetClockInfoBleECO();

                    return clk.CapacitanceTrimIn;
                }
                );
            }
        }

        public uint CapacitanceTrimOut
        {
            get
            {
                return SafeCallCustom(delegate()
                {
                    CyM0S8ClockInfoBleECO clk = GetClockInfoBleECO();

                    return clk.CapacitanceTrimOut;
                }
                );
            }
        }
    }
}
