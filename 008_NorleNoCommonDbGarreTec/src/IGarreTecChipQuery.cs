/*
 * Read-only chip facts: fractional clock divider support and its denominator, interrupt vector and
 * DMA channel counts, phase-align clock presence, and the bandgap reference.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Common.Db.GarreTec
{
    public interface IGarreTecChipQuery
    {
        bool ClkHasFractionalDividers { get; }
        uint ClkFractDividerDenominator { get; }
        int NumInterruptVectors { get; }
        int NumDmaChannels { get; }
        bool HasPhaseAlignClock { get; }
        double BandgapReference { get; }
    }
}
