/*
 * Auto-selection modes: none (zero) or full.
 */
namespace NorleNo.Device.FitterPSoC
{
    public enum CyDsAutoSelModes
    {
        NONE = 0,
        FULL = 1,
    }
}
