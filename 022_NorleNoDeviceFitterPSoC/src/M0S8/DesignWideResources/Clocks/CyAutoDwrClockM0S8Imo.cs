/*
 * Exposes how the internal main oscillator is trimmed, translating between the clock info's
 * TrimWith enum and the automation-facing CyAutoDwrTrim enum. The getter reads the stored IMO info
 * and converts it through the matching Convert overload. The reverse overload lets other code in
 * the assembly map automation values back. Both switches cover NONE, WCO and USB, so adding a
 * member to either enum means updating both.
 */
using NorleNo.Framework;
using NorleNo.CyAutomation;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    internal class CyAutoDwrClockM0S8Imo : CyAutoDwrClock, ICyAutoDwrClockM0S8Imo
    {
        public CyAutoDwrClockM0S8Imo(NorleNoFramework fwk, CyM0S8ClockModel model, CyM0S8ClockInfoIMO info)
            : base(fwk, model, info)
        {
        }

        protected CyM0S8ClockInfoIMO GetClockInfoImo()
        {
            return GetClockInfo() as CyM0S8ClockInfoIMO;
        }

        public CyAutoDwrClockM0S8ImoInfo.CyAutoDwrTrim TrimmedWith
        {
            get
            {
                return SafeCallCustom(delegate()
                {
                    CyM0S8ClockInfoIMO clk = GetClockInfoImo();

                    // Overload resolution picks the TrimWith-to-CyAutoDwrTrim conversion because
                    // clk.TrimmedWith is a TrimWith value.
                    return Convert(clk.TrimmedWith);
                }
                );
            }
        }

        #region Enum Conversions
        internal static CyM0S8ClockInfoIMO.TrimWith Convert(CyAutoDwrClockM0S8ImoInfo.CyAutoDwrTrim trim)
        {
            switch (trim)
            {
                case CyAutoDwrClockM0S8ImoInfo.CyAutoDwrTrim.NONE:
                    return CyM0S8ClockInfoIMO.TrimWith.NONE;

                case CyAutoDwrClockM0S8ImoInfo.CyAutoDwrTrim.WCO:
                    return CyM0S8ClockInfoIMO.TrimWith.WCO;

                case CyAutoDwrClockM0S8ImoInfo.CyAutoDwrTrim.USB:
                    return CyM0S8ClockInfoIMO.TrimWith.USB;

                default:
                    // Reached only by a value outside the three named members, such as a cast
                    // integer. For such a value, enum ToString prints the number.
                    throw new System.NotSupportedException("Unhandled trim: " + trim.ToString());
            }
        }

        internal static CyAutoDwrClockM0S8ImoInfo.CyAutoDwrTrim Convert(CyM0S8ClockInfoIMO.TrimWith trim)
        {
            switch (trim)
            {
                case CyM0S8ClockInfoIMO.TrimWith.NONE:
                    return CyAutoDwrClockM0S8ImoInfo.CyAutoDwrTrim.NONE;

                case CyM0S8ClockInfoIMO.TrimWith.WCO:
                    return CyAutoDwrClockM0S8ImoInfo.CyAutoDwrTrim.WCO;

                case CyM0S8ClockInfoIMO.TrimWith.USB:
                    return CyAutoDwrClockM0S8ImoInfo.CyAutoDwrTrim.USB;

                default:
                    // Mirrors the throw above for the opposite direction.
                    throw new System.NotSupportedException("Unhandled trim: " + trim.ToString());
            }
        }
        #endregion // Enum Conversions
    }
}
