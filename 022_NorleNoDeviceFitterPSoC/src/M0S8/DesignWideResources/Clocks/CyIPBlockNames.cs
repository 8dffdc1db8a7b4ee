// Written from its caller (the PSoC 4 clock model): the device catalog's names of the IP blocks the clock model asks
// about (the names the mapper, cells and bitstream give the catalog).
namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    internal static class CyIPBlockNames
    {
        public const string SRSS = "m0s8srss";
        /// <summary>The SRSS of the ECO revision 2 parts.</summary>
        public const string SRSS_ECOREV2 = "m0s8srssv2";
        public const string LIGHT_SRSS = "s8srsslt";
        public const string LIGHT_SRSS_UNIFIED_PWR = "m0s8srssult";
        public const string BLE = "m0s8bless";
        public const string WCO = "m0s8wco";
    }

    /// <summary>The defines the clock model writes to the fitter header ({0}: the timer's index).</summary>
    internal static class CyC8ClockHeaderNames
    {
        public const string WDTi_DIV = "CYDEV_WDT{0}_DIV";
        public const string TIMERi_DIV = "CYDEV_TIMER{0}_DIV";
        public const string RTC_SOURCE_DIV = "CYDEV_RTC_SOURCE_DIV";
        public const string WDT_GENERATE_ISR = "CYDEV_WDT_GENERATE_ISR";
        public const string IMO_TRIMMED_BY_WCO = "CYDEV_IMO_TRIMMED_BY_WCO";
        public const string IMO_TRIMMED_BY_USB = "CYDEV_IMO_TRIMMED_BY_USB";
        public const string ECO_CLK_MHZ = "CYDEV_ECO_CLK_MHZ";
        public const string RCB_RBUS_RF_DCXO_CAP_TRIM = "CYDEV_RCB_RBUS_RF_DCXO_CAP_TRIM";
    }

    /// <summary>The values of the header's flags (C unsigned literals).</summary>
    internal static class CyHeaderNames
    {
        public const string U_ONE = "1u";
        public const string U_ZERO = "0u";
    }
}
