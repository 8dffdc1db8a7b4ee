/*
 * Declares what the component asks of its host tool: read-only device facts such as the device ID,
 * the block count, CSD version flags and clock limits, plus calls that pass chosen clock settings
 * and ask for pin counts.
 */
namespace CapSense_P4_v3_0
{
    public interface ICyToolQuery
    {
        //-----------------------------------------------------
        // Read-Only Device Configuration Data
        //-----------------------------------------------------
        ushort DeviceId { get; }
        int BlockCount { get; }
        bool IsCsdV2 { get; }
        double HfClkFreq { get; }
        bool IsSenseClockChained { get; }
        bool IsCsxSupported { get; }
        bool IsCsdV2SSC6to10 { get; }

        /// <summary>
        /// Paired minimum and maximum frequencies for the modulator, sense and Tx clocks.
        /// </summary>
        double MinModClockFreq { get; }
        double MaxModClockFreq { get; }
        double MinSenseClockFreq { get; }
        double MaxSenseClockFreq { get; }
        double MinTxClockFreq { get; }
        double MaxTxClockFreq { get; }
        double VDDA { get; }

        //-----------------------------------------------------
        // Functions
        //-----------------------------------------------------
        void SetCsdClockParams(double csdModClk, CyEClockSource snsClkSrc);
        /// <summary>
        /// CSX counterpart of SetCsdClockParams, taking a Tx clock source in place of a sense clock
        /// source.
        /// </summary>
        void SetCsxClockParams(double csxModClk, CyEClockSource txClkSrc);
        int GetAvailablePinsCount(CyECsdBlock block);
        void QueryPinCounts();
        string GetComponentDirectory();
    }
}
