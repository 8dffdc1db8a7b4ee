/*
 * Lists six command names: set and dont_use forms for a location or an IO, plus hint forms of
 * each.
 */
namespace NorleNo.Device.FitterPSoC.Common.Router
{
    internal enum CySjPcfCommand
    {
        set_location,
        dont_use_location,
        set_io,
        dont_use_io,
        set_location_hint,
        set_io_hint
    }
}
