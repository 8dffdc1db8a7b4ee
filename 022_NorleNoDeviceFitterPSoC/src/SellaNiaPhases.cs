/*
 * Six phases numbered 0 to 5, from HDLGEN through CLEAN.
 */
namespace NorleNo.Device.FitterPSoC
{
    public enum SellaNiaPhases
    {
        HDLGEN = 0,
        WARP = 1,
        FITTER = 2,
        APIGEN = 3,
        DEPGEN = 4,
        CLEAN = 5,
    }
}
