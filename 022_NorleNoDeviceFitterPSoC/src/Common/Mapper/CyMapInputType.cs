/*
 * Kinds of mapper input; LastInputType is 5, the number of kinds before it.
 */
namespace NorleNo.Device.FitterPSoC.Common.Mapper
{
    enum CyMapInputType
    {
        SinglePTInvOk,
        SinglePTNoInv,
        SignalInvOk,
        SignalNoInv,
        AnyEquation,
        LastInputType,
    }
}
