/*
 * Reports the selected input of a mux clock by mapping its source clock ID to this class's own
 * Source enum. The ID table differs from the HFCLK one, so the same ID can map to a differently
 * named member in each class. Unknown IDs throw NotSupportedException naming the source.
 */
using NorleNo.Framework;
using NorleNo.CyAutomation;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    internal class CyAutoDwrClockM0S8PllDPllDirectSel : CyAutoDwrClock, ICyAutoDwrClockM0S8PllDPllDirectSel
    {
        public CyAutoDwrClockM0S8PllDPllDirectSel(NorleNoFramework fwk, CyM0S8ClockModel model, CyM0S8ClockInfoMux info)
            : base(fwk, model, info)
        {
        }

        /// <summary>
        /// The base's info is expected to be a CyM0S8ClockInfoMux. The as cast returns null
        /// otherwise.
        /// </summary>
        protected CyM0S8ClockInfoMux GetClockInfoRtcPllDPllDirectSel()
        {
            return GetClockInfo() as CyM0S8ClockInfoMux;
        }

        public CyAutoDwrClockM0S8PllDPllDirectSelInfo.Source SelSource
        {
            get
            {
                return SafeCallCustom(delegate()
                {
                    CyM0S8ClockInfoMux clk = GetClockInfoRtcPllDPllDirectSel();

                    // Placeholder for definite assignment. Each case sets ret and the default
                    // throws.
                    CyAutoDwrClockM0S8PllDPllDirectSelInfo.Source ret = CyAutoDwrClockM0S8PllDPllDirectSelInfo.Source.P4428;
                    switch (clk.SrcClkID)
                    {
                        // This ID maps to P4428 here, while the HFCLK getter maps it to P2351.
                        // Likewise, 1EB9C57A maps to P4430 here but P0177 there. The two Source
                        // enums are separate types, so each table must be kept against its own
                        // enum.
                        case "AE29FF0C-09F4-4f1f-90F6-BE0C5AFEF171":
                            ret = CyAutoDwrClockM0S8PllDPllDirectSelInfo.Source.P4428;
                            break;

                        case "A8C3204D-9BE8-4092-97CC-B0B247063044":
                            ret = CyAutoDwrClockM0S8PllDPllDirectSelInfo.Source.P4429;
                            break;

                        case "1EB9C57A-B1AC-449a-92B8-1EB82F7A8FE5":
                            ret = CyAutoDwrClockM0S8PllDPllDirectSelInfo.Source.P4430;
                            break;

                        case "EF840448-5105-4752-9F6A-7A52DA445067":
                            ret = CyAutoDwrClockM0S8PllDPllDirectSelInfo.Source.P2351;
                            break;

                        case "0895B506-663A-4890-93A8-F9D21970F5C1":
                            ret = CyAutoDwrClockM0S8PllDPllDirectSelInfo.Source.P4327;
                            break;

                        case "2629E085-8588-4069-AC82-1632B7FD0079":
                            ret = CyAutoDwrClockM0S8PllDPllDirectSelInfo.Source.P0037;
                            break;

                        case "37D694F5-3CB0-4bfb-AEF0-963FED0CE2EC":
                            ret = CyAutoDwrClockM0S8PllDPllDirectSelInfo.Source.P4411;
                            break;

                        default:
                            // Any of the seven IDs not matched ends here, reported by source name.
                            throw new System.NotSupportedException("Unhandled source: " + clk.SrcClkName);
                    }

                    return ret;
                }
                );
            }
        }
    }
}
