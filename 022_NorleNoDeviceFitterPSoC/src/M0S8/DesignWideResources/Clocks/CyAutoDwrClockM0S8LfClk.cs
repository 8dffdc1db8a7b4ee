/*
 * Reports which of two sources drives the low-frequency clock. It matches the LFCLK info's source
 * clock ID against two known IDs and returns the corresponding automation enum value; any other ID
 * throws NotSupportedException naming the source.
 */
using NorleNo.Framework;
using NorleNo.CyAutomation;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    internal class CyAutoDwrClockM0S8LfClk : CyAutoDwrClock, ICyAutoDwrClockM0S8LfClk
    {
        public CyAutoDwrClockM0S8LfClk(NorleNoFramework fwk, CyM0S8ClockModel model, CyM0S8ClockInfoLFCLK info)
            : base(fwk, model, info)
        {
        }

        protected CyM0S8ClockInfoLFCLK GetClockInfoLfclk()
        {
            return GetClockInfo() as CyM0S8ClockInfoLFCLK;
        }

        public CyAutoDwrClockM0S8LfClkInfo.Source LfClkSource
        {
            get
            {
                return SafeCallCustom(delegate()
                {
                    CyM0S8ClockInfoLFCLK clk = GetClockInfoLfclk();

                    // Placeholder for definite assignment. Both cases set ret and the default
                    // throws.
                    CyAutoDwrClockM0S8LfClkInfo.Source ret = CyAutoDwrClockM0S8LfClkInfo.Source.P0177;
                    // The comparison is exact and case-sensitive, so the stored ID must match
                    // these literals character for character.
                    switch (clk.SrcClkID)
                    {
                        case "238B4C77-851C-44d4-8040-C396F09E3440":
                            ret = CyAutoDwrClockM0S8LfClkInfo.Source.P0177;
                            break;

                        case "D231CDB6-1E83-48bf-9FBA-0584D07512BE":
                            ret = CyAutoDwrClockM0S8LfClkInfo.Source.P0037;
                            break;

                        default:
                            throw new System.NotSupportedException("Unhandled source: " + clk.SrcClkName);
                    }

                    return ret;
                }
                );
            }
        }
    }
}
