/*
 * Exposes four kinds of M0S8 clock settings through automation interfaces, with one wrapper class
 * per clock kind. Each class passes a framework, a clock model and a typed clock-info object to
 * the shared base constructor. Its getters later cast GetClockInfo's result back to that concrete
 * info type. Every property getter does its work in a delegate run through SafeCallCustom, turning
 * stored info fields into values of the automation enumerations. The two source selectors map a
 * source clock ID string to an enum value, but they treat unknown IDs differently.
 */
using System;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    // ----< CyAutoDwrClockM0S8WdtIsr >-----------------------------------------

    class CyAutoDwrClockM0S8WdtIsr : FitLib.DesignWideResources.Clocks.CyAutoDwrClock, NorleNo.CyAutomation.ICyAutoDwrClockM0S8WdtIsr
    {
        /// <summary>
        /// Only a CyM0S8ClockInfoWdtIsr is accepted here, so the cast in GetClockInfoWdtIsr matches
        /// whatever this constructor received.
        /// </summary>
        public CyAutoDwrClockM0S8WdtIsr(NorleNo.Framework.NorleNoFramework fwk, CyM0S8ClockModel model, CyM0S8ClockInfoWdtIsr info)
            : base(fwk, model, info)
        { 
        }

        /// <summary>
        /// The `as` cast gives null instead of throwing when the stored info is of another type, so
        /// callers dereference the result directly.
        /// </summary>
        protected CyM0S8ClockInfoWdtIsr GetClockInfoWdtIsr()
        {
            return GetClockInfo() as CyM0S8ClockInfoWdtIsr;
        }
        /// <summary>
        /// Reports the stored GenerateIsr flag unchanged, read inside SafeCallCustom.
        /// </summary>
        public bool GenerateIsr
        {
            get { return SafeCallCustom<bool>(delegate()
            {
                var info = GetClockInfoWdtIsr();

                return info.GenerateIsr;
            }); }
        }
    } // class CyAutoDwrClockM0S8WdtIsr


    // ----< CyAutoDwrClockM0S8TimerSel >----------------------------------------

    class CyAutoDwrClockM0S8TimerSel : FitLib.DesignWideResources.Clocks.CyAutoDwrClock, NorleNo.CyAutomation.ICyAutoDwrClockM0S8TimerSel
    {
        /// <summary>
        /// The info type fixed here is what GetClockInfoTimerSel casts back to.
        /// </summary>
        public CyAutoDwrClockM0S8TimerSel(NorleNo.Framework.NorleNoFramework fwk, CyM0S8ClockModel model, CyM0S8ClockInfoTimer_Sel info)
            : base(fwk, model, info)
        { 
        }

        protected CyM0S8ClockInfoTimer_Sel GetClockInfoTimerSel()
        {
            return GetClockInfo() as CyM0S8ClockInfoTimer_Sel;
        }
        public NorleNo.CyAutomation.CyAutoDwrClockM0S8TimerSelInfo.Source TimerSelSource
        {
            get { return SafeCallCustom<NorleNo.CyAutomation.CyAutoDwrClockM0S8TimerSelInfo.Source>(delegate()
            {
                var info = GetClockInfoTimerSel();

                // Both handled cases overwrite this value and the default case throws, so this
                // starting value is never returned as is.
                NorleNo.CyAutomation.CyAutoDwrClockM0S8TimerSelInfo.Source tmpSource = NorleNo.CyAutomation.CyAutoDwrClockM0S8TimerSelInfo.Source.ILO; 

                // Matching is an exact, case-sensitive string comparison, so the same ID written
                // with different letter case falls through to the throwing default.
                switch (info.SrcClkID)
                {
                    case "238B4C77-851C-44d4-8040-C396F09E3440":
                        tmpSource = NorleNo.CyAutomation.CyAutoDwrClockM0S8TimerSelInfo.Source.ILO;
                        
                        break;

                    case "D231CDB6-1E83-48bf-9FBA-0584D07512BE":
                        tmpSource = NorleNo.CyAutomation.CyAutoDwrClockM0S8TimerSelInfo.Source.PILO;
                        
                        break;

                    default:
                        // The message names the source by SrcClkName, not by the ID that failed to
                        // match.
                        throw new NotSupportedException("Unhandled source: " + info.SrcClkName);
                }

                return tmpSource;
            }); }
        }
    } // class CyAutoDwrClockM0S8TimerSel


    // ----< CyAutoDwrClockM0S8Timer >----------------------------------------
    
    class CyAutoDwrClockM0S8Timer : FitLib.DesignWideResources.Clocks.CyAutoDwrClock, NorleNo.CyAutomation.ICyAutoDwrClockM0S8Timer
    {
        /// <summary>
        /// This wrapper is built from CyM0S8ClockInfoWDT, which holds both the operation mode and
        /// the divider index read below.
        /// </summary>
        public CyAutoDwrClockM0S8Timer(NorleNo.Framework.NorleNoFramework fwk, CyM0S8ClockModel model, CyM0S8ClockInfoWDT info)
            : base(fwk, model, info)
        { 
        }

        protected CyM0S8ClockInfoWDT GetClockInfoTimer()
        {
            return GetClockInfo() as CyM0S8ClockInfoWDT;
        }
        public NorleNo.CyAutomation.CyAutoDwrClockM0S8TimerInfo.WdtMode WdtMode
        {
            get { return SafeCallCustom<NorleNo.CyAutomation.CyAutoDwrClockM0S8TimerInfo.WdtMode>(delegate()
            {
                var info = GetClockInfoTimer();

                // The cast copies OperationMode's numeric value, so the two mode enumerations must
                // agree number for number; C# does not check that the result is a defined WdtMode
                // member.
                return (NorleNo.CyAutomation.CyAutoDwrClockM0S8TimerInfo.WdtMode)info.OperationMode;
            }); }
        }
        /// <summary>
        /// The divider index is passed through unchanged, with no range check here.
        /// </summary>
        public uint DividerIdx
        {
            get
            {
                return SafeCallCustom<uint>(delegate()
                {
                    CyM0S8ClockInfoWDT info = GetClockInfoTimer();

                    return info.DividerIdx;
                });
            }
        }
    } // class CyAutoDwrClockM0S8Timer


    // ----< CyAutoDwrClockM0S8RtcSel >-----------------------------------------

    class CyAutoDwrClockM0S8RtcSel : FitLib.DesignWideResources.Clocks.CyAutoDwrClock, NorleNo.CyAutomation.ICyAutoDwrClockM0S8RtcSel
    {
        /// <summary>
        /// The info type given here is the one GetClockInfoRtcSel expects when it casts.
        /// </summary>
        public CyAutoDwrClockM0S8RtcSel(NorleNo.Framework.NorleNoFramework fwk, CyM0S8ClockModel model, CyM0S8ClockInfoRTC_Sel info)
            : base(fwk, model, info)
        { 
        }

        protected CyM0S8ClockInfoRTC_Sel GetClockInfoRtcSel()
        {
            return GetClockInfo() as CyM0S8ClockInfoRTC_Sel;
        }
        public NorleNo.CyAutomation.CyAutoDwrClockM0S8RtcSelInfo.Source RtcSelSource
        {
            get
            {
                return SafeCallCustom<NorleNo.CyAutomation.CyAutoDwrClockM0S8RtcSelInfo.Source>(delegate()
                {
                    CyM0S8ClockInfoRTC_Sel info = GetClockInfoRtcSel();

                    // Three exact ID strings map in order to SourceT1, SourceT2 and SourceT3; any
                    // other ID, including one that differs only in case, takes the default branch.
                    switch (info.SrcClkID)
                    {
                        case "D09AF12C-2C44-4974-99B3-662843C5DC35":
                            return NorleNo.CyAutomation.CyAutoDwrClockM0S8RtcSelInfo.Source.SourceT1;

                        case "002F1065-3E80-4855-857A-F0028A50C622":
                            return NorleNo.CyAutomation.CyAutoDwrClockM0S8RtcSelInfo.Source.SourceT2;

                        case "6237B83A-0D23-454D-B9E0-FDDE55BDD181":
                            return NorleNo.CyAutomation.CyAutoDwrClockM0S8RtcSelInfo.Source.SourceT3;

                        default:
                            // Unlike TimerSelSource, an unrecognised source does not throw; the
                            // caller receives the enumeration's zero value.
                            return default(NorleNo.CyAutomation.CyAutoDwrClockM0S8RtcSelInfo.Source); // Connect To Zero
                    }
                });
            }
        }
    } // class CyAutoDwrClockM0S8RtcSel
} // namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
