/*
 * Reports which source feeds the high-frequency clock by mapping the HFCLK info's source clock ID
 * onto the automation Source enum. The lookup runs inside SafeCallCustom on every read, so it
 * reflects the current info object rather than a cached answer. Any ID outside the eight listed
 * ones raises NotSupportedException.
 */
using NorleNo.Framework;
using NorleNo.CyAutomation;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    internal class CyAutoDwrClockM0S8HfClk : CyAutoDwrClock, ICyAutoDwrClockM0S8HfClk
    {
        public CyAutoDwrClockM0S8HfClk(NorleNoFramework fwk, CyM0S8ClockModel model, CyM0S8ClockInfoHFCLK info)
            : base(fwk, model, info)
        {
        }

        protected CyM0S8ClockInfoHFCLK GetClockInfoHfclk()
        {
            return GetClockInfo() as CyM0S8ClockInfoHFCLK;
        }

        public CyAutoDwrClockM0S8HfClkInfo.Source HfClkSource
        {
            get
            {
                return SafeCallCustom(delegate()
                {
                    CyM0S8ClockInfoHFCLK clk = GetClockInfoHfclk();

                    // This initial value only satisfies definite assignment. Every case overwrites
                    // it and the default throws, so it is never returned without a matching case.
                    CyAutoDwrClockM0S8HfClkInfo.Source ret = CyAutoDwrClockM0S8HfClkInfo.Source.P4428;
                    // Matching is an exact, case-sensitive string comparison, so an ID with
                    // different letter casing falls through to the default case.
                    switch (clk.SrcClkID)
                    {
                        // This is the same ID that CyM0S8ClockInfoDsiDirect uses as its mux input.
                        // The following IDs are the PLL1 mux input, the PLL1 clock input, the PLL0
                        // mux input, the PLL0 clock input and the DPLL mux input used by the other
                        // routed clock infos.
                        case "13A80296-70D5-4f89-B0D3-510602484A50":
                            ret = CyAutoDwrClockM0S8HfClkInfo.Source.P4428;
                            break;

                        case "BA1FF31D-570B-4ee4-8086-5A1087FF2AD2":
                            ret = CyAutoDwrClockM0S8HfClkInfo.Source.P4429;
                            break;

                        case "3CF048D2-8DE2-48ce-836E-C46FE3B10287":
                            ret = CyAutoDwrClockM0S8HfClkInfo.Source.P4430;
                            break;

                        case "25052E45-97E1-4618-A621-47712D88CDFB":
                            ret = CyAutoDwrClockM0S8HfClkInfo.Source.P0037;
                            break;

                        case "4A9DE5A6-9EF0-42af-BC8C-37DA5E390898":
                            ret = CyAutoDwrClockM0S8HfClkInfo.Source.P4327;
                            break;

                        case "E08F1AEE-48D4-466e-B1C4-06141E81C5F4":
                            ret = CyAutoDwrClockM0S8HfClkInfo.Source.P4411;
                            break;

                        case "1EB9C57A-B1AC-449a-92B8-1EB82F7A8FE5":
                            ret = CyAutoDwrClockM0S8HfClkInfo.Source.P0177;
                            break;

                        case "AE29FF0C-09F4-4f1f-90F6-BE0C5AFEF171":
                            ret = CyAutoDwrClockM0S8HfClkInfo.Source.P2351;
                            break;

                        default:
                            // The message carries SrcClkName, not the unmatched ID.
                            throw new System.NotSupportedException("Unhandled source: " + clk.SrcClkName);
                    }

                    return ret;
                }
                );
            }
        }
    }
}
