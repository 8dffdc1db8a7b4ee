/*
 * Defines the queries for device flags, HFCLK frequency, clock limits, per-block pin counts, VDDA
 * and the component directory. The limits are settable, but in CyToolQueryBase the clock parameter
 * setters and a DeviceId change recompute them.
 */
namespace CapSense_P4_v3_0
{
    public interface ICyToolQuery
    {
        // Device ID
        ushort DeviceId { get; set; }
        int BlockCount { get; }
        bool IsCsdV2 { get; }
        bool IsCsdV2SSC6to10 { get; }
        bool IsSenseClockChained { get; set; }
        bool IsCsxSupported { get; set; }

        // HFCLK Query
        double HfClkFreq { get; }
        
        // Sense and Tx Clock Query
        void SetCsdClockParams(double csdModClk, CyEClockSource snsClkSrc);
        void SetCsxClockParams(double csxModClk, CyEClockSource txClkSrc);

        double MinModClockFreq { get; set; }
        double MaxModClockFreq { get; set; }
        double MinSenseClockFreq { get; set; }
        double MaxSenseClockFreq { get; set; }
        double MinTxClockFreq { get; set; }
        double MaxTxClockFreq { get; set; }

        // Get Pin Count Query
        int GetAvailablePinsCount(CyECsdBlock block);

        // VDDA Query
        double VDDA { get; set; }

        void QueryPinCounts();

        string GetComponentDirectory();
    }
}
