using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    internal partial class CyPkSta
    {
        /// <summary>
        /// Compares two delays or voltages as the timing analyzer does everywhere: 0 when they are
        /// equal within the common floating-point tolerance (CyBasic.CompareDoubles), else -1 or 1.
        /// </summary>
        internal static int CompareDoubles(double a, double b)
        {
            return CyBasic.CompareDoubles(a, b);
        }
    }
}
