using System;

namespace NorleNo.Extensions.Gde
{
    /// <summary>
    /// Flags telling which fields of a CyClockData hold meaningful values.
    /// </summary>
    [Flags]
    public enum CyClockDataInfo
    {
        NONE = 0,
        FREQ = 1,
        DISPLAY_NAME = 2,
        DIVIDER = 4,
        PLUS_ACCURACY = 8,
        MINUS_ACCURACY = 16
    }

    /// <summary>
    /// Unit of a clock frequency; each value is the power of ten of the unit (CyClockData keeps
    /// it as a byte exponent).
    /// </summary>
    public enum CyClockUnit : byte
    {
        Hz = 0,
        kHz = 3,
        MHz = 6
    }
}
