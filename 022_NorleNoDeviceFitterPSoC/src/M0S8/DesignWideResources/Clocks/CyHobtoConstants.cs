// Written from its caller (the PSoC 4 clock model): the sections of the design-wide resources file the clocks are
// kept in (the names the Hobto and PSoC 3/5 clock models read and write).
namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    internal static class CyHobtoConstants
    {
        /// <summary>The system clocks' settings, one entry a clock ID.</summary>
        public const string SystemClocksSection = "SystemClks";

        /// <summary>The source clocks' (design signals') settings.</summary>
        public const string SourceClocksSection = "SourceClks";
    }
}
