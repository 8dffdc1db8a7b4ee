// Written from its callers (the PSoC 3/5 clock controls): the IDs of the system clocks the controls show, the ones
// the PSoC 3/5 clock model gives them.
namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
    internal static class CyClockIds
    {
        public static class P35
        {
            public const string IMO = "CEF43CFB-0213-49b9-B980-2FFAB81C5B47";
            public const string PLL = "39D5E4C2-EBFC-44ab-AE3D-19F9BBFD674D";
            public const string USB = "96816ED8-BCFA-4aad-B6AF-0E41C02E8C31";
            /// <summary>The MHz crystal (XTAL), outside the chip.</summary>
            public const string OutOfBandXTAL = "46B167E3-1786-4598-8688-AACCF18668D4";
        }
    }
}
