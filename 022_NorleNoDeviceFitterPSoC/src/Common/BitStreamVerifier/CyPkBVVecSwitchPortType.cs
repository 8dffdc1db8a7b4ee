// Written from its callers: the first of each group of a vertical channel's wires that a vertical segment
// buffer tile joins (the tiles take a group as the range from one value to the next): eight routed wires, then
// eight direct wires, then the module logic.
namespace NorleNo.Device.FitterPSoC.Common.BitStreamVerifier
{
    enum CyPkBVVecSwitchPortType
    {
        WIRE0 = 0,
        DIRECT = 8,
        MOD_LOGIC = 16,
    }
}
