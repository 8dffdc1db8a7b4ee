// Written from their callers (part 033's clock models): the frequency unit exponents (CyFrequency's units)
// under the other names those callers use.
namespace NorleNo.Common.Base
{
    public static class CyUnitType
    {
        public const byte HZ = CyFrequency.HZ_UNIT, KHZ = CyFrequency.KHZ_UNIT, MHZ = CyFrequency.MHZ_UNIT;
    }

    public static class CyWUIFreqUnits
    {
        public const byte HertzUnit = CyFrequency.HZ_UNIT;
    }
}
