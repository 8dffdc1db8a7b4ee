/*
 * Placement mode kinds and the values each such mode can take.
 */
namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    public enum CyPkPlcModeType
    {
        CTB_BIAS,
    }

    public enum CyPkPlcModeValue
    {
        DONT_CARE,
        BIAS_ACTIVE,
        BIAS_DSAB,
    }
}
