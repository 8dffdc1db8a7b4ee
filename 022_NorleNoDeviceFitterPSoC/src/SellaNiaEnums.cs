/*
 * CyDsAutoSelMode values, and the SellaNia phases from HDLGEN through CLEAN.
 */
namespace NorleNo.Device.FitterPSoC
{
    public enum CyDsAutoSelMode
    {
        NONE,
        FULL,
    }

    public enum SellaNiaPhase
    {
        HDLGEN,
        WARP,
        FITTER,
        APIGEN,
        DEPGEN,
        CLEAN,
    }
}
