using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
    /// <summary>
    /// Mapper must use this interface to notify the Clocks In Use class 
    /// what clocks are used in the entire design.
    /// </summary>
    internal interface ICyM0S8GlobalClock
    {
        /// <summary>
        /// Settable, so the mapper can flag a clock as in use after it has been created.
        /// </summary>
        bool IsUsed { get; set; }
        CyClockInfo2DividedClk Info { get; set; }
    }
}
