using System.ComponentModel;
using System.Drawing.Design;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using System.Windows.Forms;
using NorleNo.Common.Base;
using CapSense.API;

namespace CapSense
{
    #region Enums
    /// <summary>
    /// Property identifiers
    /// </summary>
    public enum CyEPropertyId
    {
        /// <summary>
        /// Every member after None takes an implicit value in declaration order. Inserting or
        /// reordering members shifts all later values, which breaks any code that stores or
        /// compares these numerically.
        /// </summary>
        None = 0,

        // Project properties
        FingerCap,
        Diplexing,
        /* CSD only parameters */
        MaxPosition,
        MaxXPosition,
        MaxYPosition,
        PositionFilter,
        MultiphaseTx,
        NumberOfTargets,
        SenseClockFreq,
        ActualSenseClockFreq,
        ActualAvgPrsSenseClockFreq,
        RowSenseClockFreq,
        ActualRowSenseClockFreq,
        CsxTxClockFreq,
        ActualCsxTxClockFreq,
        IsxTxClockFreq,
        ActualIsxTxClockFreq,
        ScanResolution,
        NumConversions,
        IdacMod,
        RowIdacMod,
        WidgetScanTime,
        /* Widget properties */
        IdacGainV1,
        IdacGainCsdV2,
        IdacGainCsxV2,
        FingerThreshold,
        ProxTouchThreshold,
        NoiseThreshold,
        NegNoiseThreshold,
        LowBaselineReset,
        BaselineReset,
        BaselineUpdateThreshold,
        Hysteresis,
        OnDebounce,
        OffDebounce,
        AlpOnThreshold,
        AlpOffThreshold,
        Velocity,
        /* Filters */
        MedianFilter,
        IirFilter,
        IirFilterCoeff,
        AIirFilter,
        AverageFilter,
        JitterFilter,
        /* Advanced properties */
        BallisticMultiplier,
        AIirPositionMoveTh,
        AIirPositionSlowMoveTh,
        AIirPositionFastMoveTh,
        AIirCoeffMaxLimit,
        AIirCoeffMinLimit,
        AIirCoeffDivisor,
        CentroidType,
        CrossCouplingPosTh,
        EdgeCorrectionEnable,
        EdgeVirtualSensorTh,
        EdgePenultimateTh,
        TwoFingerDetection,
        AccelerationCoeff,
        SpeedCoeff,
        DivisorValue,
        SpeedThresholdX,
        SpeedThresholdY,

        /* CSX only parameters */
        IdacComp,
        Idacs,

        //CSX widget properties
        UseDedicatedPin,
        SelectedPins,
        Idac,

        /* CapSenseCSD v2.0 parameter */
        SensorScanTime,

        /* CSX current-scanning (ISX) parameterts */
        IsxSnsLxClockFreq,
        ActualIsxSnsLxClockFreq,
        Idac0,
        Idac1,
        Idac2,

        /* Gesture Properties */
        /* Click Gesture Properties */
        F1_Click_XMaxPosDisplacement,
        /// <summary>
        /// Click, scroll, flick, edge-swipe, zoom and rotate properties follow the order of
        /// CyEGestureGroupId. The F1 and F2 prefixes mark one-finger and two-finger variants.
        /// </summary>
        F1_Click_YMaxPosDisplacement, 
        F1_Click_MaxPosDisplacement,
        F1_Click_MaxRadius, 
        F1_Click_MaxDisplacement,
        F1_Click_MinTouchInterval, 
        F1_Click_MaxTouchInterval,
        F1_Click_MinTouchDuration, 
        F1_Click_MaxTouchDuration,
        F2_Click_MinTouchDuration, 
        F2_Click_MaxTouchDuration,
        /* Scroll Gesture Properties */
        F1_Scroll_Debounce, 
        F1_Scroll_XPosThreshold1, 
        F1_Scroll_YPosThreshold1, 
        F1_Scroll_PosThreshold1,
        F1_Scroll_ScrollStep1, 
        F1_Scroll_XPosThreshold2, 
        F1_Scroll_YPosThreshold2, 
        F1_Scroll_PosThreshold2,
        F1_Scroll_ScrollStep2, 
        F1_Scroll_XPosThreshold3, 
        F1_Scroll_YPosThreshold3, 
        F1_Scroll_PosThreshold3,
        F1_Scroll_ScrollStep3,
        F1_Scroll_XPosThreshold4, 
        F1_Scroll_YPosThreshold4, 
        F1_Scroll_PosThreshold4, 
        F1_Scroll_ScrollStep4,
        F1_ScrollInt_XPosThreshold, 
        F1_ScrollInt_YPosThreshold, 
        F1_ScrollInt_PosThreshold, 
        F1_ScrollInt_CountLevel,
        F2_Scroll_Debounce, 
        F2_Scroll_XPosThreshold1, 
        F2_Scroll_YPosThreshold1, 
        F2_Scroll_PosThreshold1,
        F2_Scroll_ScrollStep1, 
        F2_Scroll_XPosThreshold2, 
        F2_Scroll_YPosThreshold2, 
        F2_Scroll_PosThreshold2,
        F2_Scroll_ScrollStep2, 
        F2_Scroll_XPosThreshold3, 
        F2_Scroll_YPosThreshold3, 
        F2_Scroll_PosThreshold3,
        F2_Scroll_ScrollStep3,
        F2_Scroll_XPosThreshold4, 
        F2_Scroll_YPosThreshold4, 
        F2_Scroll_PosThreshold4, 
        F2_Scroll_ScrollStep4,
        F2_ScrollInt_XPosThreshold, 
        F2_ScrollInt_YPosThreshold, 
        F2_ScrollInt_PosThreshold, 
        F2_ScrollInt_CountLevel,
        /* One-Finger Flick Gesture Properties */
        F1_Flick_XPosThreshold, 
        F1_Flick_YPosThreshold, 
        F1_Flick_PosThreshold,
        F1_Flick_MaxSampleInterval,
        /* One-Finger Edge Swipe Gesture Properties */
        F1_EdgeSwipe_PosThreshold, 
        F1_EdgeSwipe_DetectionTime,
        F1_EdgeSwipe_TimeoutInterval, 
        F1_EdgeSwipe_TopAngleThreshold, 
        F1_EdgeSwipe_BottomAngleThreshold, 
        F1_EdgeSwipe_DisamRegionWidth,
        /* Two-Finger Zoom Gesture Properties */
        F2_Zoom_XPosThreshold, 
        F2_Zoom_YPosThreshold, 
        F2_Zoom_PosThreshold,
        F2_Zoom_Debounce, 
        F2_Zoom_ScrollZoomDebounce,
        /* One-Finger Rotate Gesture Properties */
        F1_Rotate_RotateDebounce, 
        F1_Rotate_PosThreshold
    }

    /// <summary>
    /// Sensor pin instance type.
    /// </summary>
    public enum CyEPinInstance
    {
        None = 0x00,
        Sns = 0x01,
        Sns0 = 0x02,
        Sns1 = 0x03,
        Tx = 0x04,
        Rx = 0x05,
        Mptx = 0x06,
        Tx2x = 0x07,
        Rx0 = 0x08,
        Rx1 = 0x09,
        /// <summary>
        /// This member is written in decimal (10), but it is still 0x0A and follows the sequence
        /// without a gap.
        /// </summary>
        Mptx2x = 10,
        Shield = 0x0B,
        Shield0 = 0x0C,
        Shield1 = 0x0D,
        AdcInput = 0x0E,
        Lx = 0x0F,
    }

    /// <summary>
    /// Electrode type. Describes what role does mutual-capacitance or self-capacitance electrode has.
    /// </summary>
    public enum CyEElectrodeType
    {
        /// <summary>
        /// Numbering starts at 1, so default(CyEElectrodeType) is not a valid electrode type.
        /// </summary>
        Self = 1,
        MutualTx,
        MutualRx,
    }

    /// <summary>
    /// Electrode kind. 
    /// </summary>
    public enum CyEElectrodeKind
    {
        None = 0,
        Column,
        Row,
    }

    /// <summary>
    /// Proxmity option
    /// </summary>
    public enum CyESensorProxKind
    {
        /// <summary>
        /// Regular option.
        /// </summary>
        Regular = 0,
        /// <summary>
        /// Proximity option.
        /// </summary>
        Proximity = 1,
    }

    /// <summary>
    /// Sensor auto reset method values.
    /// </summary>
    public enum CyESensorAutoResetMethod
    {
        /// <summary>
        /// Baseline based sensor auto reset method option.
        /// </summary>
        [Description("Baseline Based")]
        BaselineBased = 0,
        /// <summary>
        /// Sample based sensor auto reset method option.
        /// </summary>
        [Description("Sample Based")]
        SampleBased = 1
    }

    /// <summary>
    /// Orientation mode
    /// </summary>
    public enum CyEOrientation
    {
        Normal = 0,
        Rotated,
    }

    #endregion

    /// <summary>
    /// Constants option for blocks radio group.
    /// </summary>
    public enum CyECsdBlock
    {
        CSD0 = 0,
        CSD1,
    }

    /// <summary>
    /// Constants option for sensing method radio group.
    /// </summary>
    public enum CyESensingMode
    {
        /// <summary>
        /// CSD support
        /// </summary>
        [Description("CSD")]
        CSD = 0,
        /// <summary>
        /// CSX support
        /// </summary>
        [Description("CSX")]
        CSX = 1,
        /// <summary>
        /// ISX support
        /// </summary>
        [Description("ISX")]
        ISX = 2,
        /// <summary>
        /// Shield-only mode (no widget type offers it)
        /// </summary>
        [Description("Shielding")]
        SHIELDING = 3
    }
}
