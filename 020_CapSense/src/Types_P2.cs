/*
 * Enumerations for capacitive sensing settings, many of them with Description attributes that
 * carry readable text.
 */
using System.ComponentModel;

namespace CapSense
{
    public enum CyECsdBlock
    {
        CSD0 = 0,
        CSD1 = 1
    }

    /// <summary>
    /// The declared order is not the numeric order: Prs8 = 8 sits between Ssc10 and Prs12. For the
    /// LFSR and PRS entries, each value equals the bit width in its description.
    /// </summary>
    public enum CyEClockSource
    {
        [Description("Direct")]
        Direct = 0,
        [Description("Auto")]
        PrsAuto = 1,
        [Description("2-bit LFSR")]
        Ssc2 = 2,
        [Description("3-bit LFSR")]
        Ssc3 = 3,
        [Description("4-bit LFSR")]
        Ssc4 = 4,
        [Description("5-bit LFSR")]
        Ssc5 = 5,
        [Description("6-bit LFSR")]
        Ssc6 = 6,
        [Description("7-bit LFSR")]
        Ssc7 = 7,
        [Description("9-bit LFSR")]
        Ssc9 = 9,
        [Description("10-bit LFSR")]
        Ssc10 = 10,
        [Description("8-bit PRS")]
        Prs8 = 8,
        [Description("12-bit PRS")]
        Prs12 = 12
    }

    public enum CyEArefSrcType
    {
        [Description("SRSS")]
        Srss = 0,
        [Description("PASS")]
        Pass = 1
    }

    /// <summary>
    /// List of possible electrode types.
    /// </summary>
    public enum CyEElectrodeType
    {
        /// <summary>
        /// Numbering starts at 1, so default(CyEElectrodeType) is 0, which is not a named member.
        /// </summary>
        Self = 1,
        MutualTx = 2,
        MutualRx = 3,
    }

    public enum CyEElectrodeKind
    {
        None = 0,
        Column = 1,
        Row = 2
    }

    public enum CyEAverageFilterSampleSize
    {
        /// <summary>
        /// Each value equals the number of samples.
        /// </summary>
        Sample2 = 2,
        Sample4 = 4
    };

    public enum CyEBaselineType
    {
        [Description("IIR")]
        Iir = 0,

        [Description("Bucket")]
        Bucket = 1
    }

    public enum CyEAdcMeasureModeType
    {
        [Description("Full range mode (default)")]
        FullRangeMode = 0,
        [Description("Vref mode")]
        VrefMode = 1
    }

    public enum CyEAdcResolution
    {
        /// <summary>
        /// Each value equals the resolution in bits.
        /// </summary>
        [Description("8 bits")]
        AdcResolution_8bits = 8,
        [Description("10 bits")]
        AdcResolution_10bits = 10
    }

    public enum CyEBaselineResetSize
    {
        /// <summary>
        /// Each value equals the reset size in bits.
        /// </summary>
        [Description("8 bits")]
        BaselineResetSize_8bits = 8,
        [Description("16 bits")]
        BaselineResetSize_16bits = 16
    };

    public enum CyECentroidType
    {
        [Description("3x3 Centroid")]
        Csd3x3 = 0,
        [Description("5x5 Centroid")]
        Csd5x5 = 1
    };

    public enum CyECentroidMultiplierType
    {
        [Description("MaxPosition / (SnsNum -1)")]
        SnsNumMinus1 = 0,
        [Description("MaxPosition / (SnsNum)")]
        SnsNum = 1
    };

    public enum CyECsdTuningMode
    {
        [Description("Manual tuning")]
        Manual = 0,
        [Description("SmartSense (Hardware parameters only)")]
        SmartSenseManual = 1,
        /// <summary>
        /// No member has the value 2, so casting 2 to this type gives an unnamed value.
        /// </summary>
        [Description("SmartSense (Full Auto-Tune)")]
        SmartSenseAuto = 3
    }

    public enum CyEGestureGroupId
    {
        /// <summary>
        /// Gesture groups are numbered from 0 to 6 in declaration order.
        /// </summary>
        Click = 0,
        OneFingerScroll = 1,
        TwoFingerScroll = 2,
        OneFingerFlick = 3,
        OneFingerEdgeSwipe = 4,
        TwoFingerZoom = 5,
        OneFingerRotate = 6
    }
}
