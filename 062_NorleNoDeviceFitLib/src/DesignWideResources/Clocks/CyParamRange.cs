// Written from its callers (part 022's clock models, solvers and configure dialogs): the frequency units of a
// parameter's range, and what a parameter check returns. Only the members the callers use.
using NorleNo.Common.Base;

namespace NorleNo.Device.FitLib.DesignWideResources.Clocks
{
    /// <summary>The frequency units a parameter's range is given in (the power of ten of hertz, as CyFrequency takes it).</summary>
    public static class CyParamRange
    {
        public enum FREQ_UNITS : byte
        {
            Hz = CyFrequency.HZ_UNIT,
            kHz = CyFrequency.KHZ_UNIT,
            MHz = CyFrequency.MHZ_UNIT,
        }

        public const byte MHZ = CyFrequency.MHZ_UNIT;
    }
}

namespace NorleNo.Device.FitLib.Core.Device.Database
{
    /// <summary>What a parameter check returns, as its error's id: a warning still leaves a usable result.</summary>
    public static class CyCompDevParam
    {
        public enum ERR_RTRNS
        {
            OK = CyErr.ID_OK,
            WARNING = 1,
        }
    }
}
