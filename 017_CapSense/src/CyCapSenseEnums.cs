using System.ComponentModel;

namespace CapSense
{
    /// <summary>
    /// Scan resolution
    /// </summary>
    public enum CyEScanResolution
    {
        /// <summary>
        /// 6 bits
        /// </summary>
        [Description("6 bits")]
        _6 = 6,
        /// <summary>
        /// 7 bits
        /// </summary>
        [Description("7 bits")]
        _7 = 7,
        /// <summary>
        /// 8 bits
        /// </summary>
        [Description("8 bits")]
        _8 = 8,
        /// <summary>
        /// 9 bits
        /// </summary>
        [Description("9 bits")]
        _9 = 9,
        /// <summary>
        /// 10 bits
        /// </summary>
        [Description("10 bits")]
        _10 = 10,
        /// <summary>
        /// 11 bits
        /// </summary>
        [Description("11 bits")]
        _11 = 11,
        /// <summary>
        /// 12 bits
        /// </summary>
        [Description("12 bits")]
        _12 = 12,
        /// <summary>
        /// 13 bits
        /// </summary>
        [Description("13 bits")]
        _13 = 13,
        /// <summary>
        /// 14 bits
        /// </summary>
        [Description("14 bits")]
        _14 = 14,
        /// <summary>
        /// 15 bits
        /// </summary>
        [Description("15 bits")]
        _15 = 15,
        /// <summary>
        /// 16 bits
        /// </summary>
        [Description("16 bits")]
        _16 = 16,
    }

    /// <summary>
    /// CapSense feature.
    /// </summary>
    public enum CyEFeature
    {
        /// <summary>
        /// CSD 2x is supported.  
        /// </summary>
        Csd2x = 0x00,
        /// <summary>
        /// CSX 2x is supported.  
        /// </summary>
        Csx2x = 0x01,
        /// <summary>
        /// Multiphase Tx is supported.  
        /// </summary>
        MultiphaseTx = 0x02,
        /// <summary>
        /// CSD full-wave is supported.  
        /// </summary>
        CsdFullWave = 0x03,
        /// <summary>
        /// CSX full-wave is supported.  
        /// </summary>
        CsxFullWave = 0x04,
        /// <summary>
        /// CSD Low EMI is supported.  
        /// </summary>
        CsdLowEMI = 0x05,
        /// <summary>
        /// CSX Low EMI is supported.  
        /// </summary>
        CsxLowEMI = 0x06,
        /// <summary>
        /// Custom filter is supported.  
        /// </summary>
        CustomFilter = 0x07,
        /// <summary>
        /// CDT222841 is supported.  
        /// </summary>
        CDT222841 = 0x08,
        /// <summary>
        /// Chart editor is supported.  
        /// </summary>
        ChartEditor = 0x09,
        /// <summary>
        /// Gestures is supported.  
        /// </summary>
        Gestures = 0x0A,
        /// <summary>
        ///  ADC with Full Range is supported.
        /// </summary>
        AdcFullRange = 0x0B,
        /// <summary>
        ///  ALP Filter is supported.
        /// </summary>
        AlpFilter = 0x0C  
    }

    /// <summary>
    /// Position Filter options for Widgets
    /// </summary>
    public enum CyEPositionFilter
    {
        /// <summary>
        /// None Position Filter option.
        /// </summary>
        [Description("None (default)")]
        None = 0x00,
        /// <summary>
        /// Iir Filter Position Filter option.
        /// </summary>
        [Description("IIR filter")]
        IirFilter = 0x01,
        /// <summary>
        /// Median Filter Position Filter option.
        /// </summary>
        [Description("Median filter (3 sample)")]
        MedianFilter = 0x02,
        /// <summary>
        /// Average Filter Position Filter option.
        /// </summary>
        [Description("Average filter (2 sample)")]
        AverageFilter = 0x03,
        /// <summary>
        /// Jitter Filter Position Filter option.
        /// </summary>
        [Description("Jitter filter")]
        JitterFilter = 0x04,
    }

    /// <summary>
    /// Centroid type
    /// </summary>
    public enum CyECentroidType
    {
        /// <summary>
        /// CSD 3x3 centroid.
        /// </summary>
        [Description("3x3 Centroid")]
        Csd3x3 = 0x00,
        /// <summary>
        /// CSD 5x5 centroid.
        /// </summary>
        [Description("5x5 Centroid")]
        Csd5x5 = 0x01,
    }

    /// <summary>
    /// Centroid multiplier type
    /// </summary>
    public enum CyECentroidMultiplierType
    {
        /// <summary>
        /// The descriptions give the divisor used to scale centroid position. For example, with
        /// MaxPosition 100 and 5 sensors, SnsNumMinus1 gives 100 / 4 = 25 per sensor and SnsNum
        /// gives 100 / 5 = 20.
        /// </summary>
        [Description("MaxPosition / (SnsNum -1)")]
        SnsNumMinus1 = 0x00,
        [Description("MaxPosition / (SnsNum)")]
        SnsNum = 0x01,
    }

    /// <summary>
    /// Number of centroids option
    /// </summary>
    public enum CyENumCentroids
    {
        /// <summary>
        /// One Centroid detection is used when two fingers are on the touch pad.
        /// </summary>
        NumCentroids_1 = 1,
        /// <summary>
        /// One Centroid detection trying two times where second time neighbour sensors are suppressed.
        /// The valid result is used when the second Centroid distance is greater than four.
        /// </summary>
        NumCentroids_2 = 2,
        /// <summary>
        /// Two Centroid detection is used when two fingers are on the touch pad.
        /// </summary>
        NumCentroids_3 = 3,
    }

    /// <summary>
    /// Scanning switches resistance options
    /// </summary>
    public enum CyEScanSwitchRes
    {
        /// <summary>
        /// Low switch resistance.
        /// </summary>
        ScanSwitchLow = 0x00,
        /// <summary>
        /// Medium switch resistance.
        /// </summary>
        ScanSwitchMedium = 0x01,
        /// <summary>
        /// High switch resistance.
        /// </summary>
        ScanSwitchHigh = 0x02,
    }

    /// <summary>
    /// Nested-pair Init switches resistance options
    /// </summary>
    public enum CyEInitSwitchRes
    {
        /// <summary>
        /// Low switch resistance.
        /// </summary>
        InitSwitchLow = 0x00,
        /// <summary>
        /// Medium switch resistance.
        /// </summary>
        InitSwitchMedium = 0x01,
        /// <summary>
        /// High switch resistance.
        /// </summary>
        InitSwitchHigh = 0x02,
    }

    /// <summary>
    /// Shield switches resistance options
    /// </summary>
    public enum CyEShieldSwitchRes
    {
        /// <summary>
        /// Low switch resistance.
        /// </summary>
        ShieldSwitchLow = 0x00,
        /// <summary>
        /// Medium switch resistance.
        /// </summary>
        ShieldSwitchMedium = 0x01,
        /// <summary>
        /// High switch resistance.
        /// </summary>
        ShieldSwitchHigh = 0x02,
        /// <summary>
        /// Low-EMI switch resistance.
        /// </summary>
        ShieldSwitchLowEMI = 0x03,
    }

    /// <summary>
    /// Init scanning switches resistance options
    /// </summary>
    public enum CyEInitShieldSwitchRes
    {
        /// <summary>
        /// Low switch resistance.
        /// </summary>
        InitShieldSwitchLow = 0x00,
        /// <summary>
        /// Medium switch resistance.
        /// </summary>
        InitShieldSwitchMedium = 0x01,
        /// <summary>
        /// High switch resistance.
        /// </summary>
        InitShieldSwitchHigh = 0x02,
        /// <summary>
        /// Low-EMI switch resistance.
        /// </summary>
        InitShieldSwitchLowEMI = 0x03,
    }

    /// <summary>
    /// Init scanning switches resistance options
    /// </summary>
    public enum CyEScanShieldSwitchRes
    {
        /// <summary>
        /// Low-EMI switch resistance.
        /// </summary>
        ScanShieldSwitchLowEMI = 0x03,
        /// <summary>
        /// Low switch resistance.
        /// </summary>
        ScanShieldSwitchLow = 0x00,
        /// <summary>
        /// Medium switch resistance.
        /// </summary>
        ScanShieldSwitchMedium = 0x01,
        /// <summary>
        /// High switch resistance.
        /// </summary>
        ScanShieldSwitchHigh = 0x02,
    }

    /// <summary>
    /// IDAC gain in nA (v1)
    /// </summary>
    public enum CyEIdacGainV1
    {
        /// <summary>
        /// The member values are the gain multipliers 4 and 8 themselves, not the indices 0 and 1.
        /// </summary>
        IdacGain4x = 4,
        IdacGain8x = 8,
    }

    /// <summary>
    /// IDAC gain in nA (v1)
    /// </summary>
    public enum CyEIdacGainV1Prop
    {
        /// <summary>
        /// These values are UI indices 0 and 1, not gains. They have to be converted before
        /// CyApiFormat.IdacGainV1Format is called.
        /// </summary>
        [Description("1200 nA/bit")]
        _1200 = 0,

        [Description("2400 nA/bit")]
        _2400 = 1,
    }

    /// <summary>
    /// IDAC gain in nA (v2)
    /// </summary>
    public enum CyEIdacGainV2
    {
        /// <summary>
        /// Low, Medium and High take implicit values 0, 1 and 2. Inserting a member in the middle
        /// would renumber the ones after it.
        /// </summary>
        IdacGainLow = 0,
        IdacGainMedium,
        IdacGainHigh,
    }

    /// <summary>
    /// IDAC gain in nA (v2)
    /// </summary>
    public enum CyEIdacGainV2Prop
    {
        /// <summary>
        /// These are seven UI steps numbered 0 to 6. They are a separate enum from the three-member
        /// CyEIdacGainV2 passed to CyApiFormat.IdacGainV2Format.
        /// </summary>
        [Description("37.5 nA/bit")]
        _37_5 = 0,

        [Description("75 nA/bit")]
        _75 = 1,

        [Description("300 nA/bit")]
        _300 = 2,

        [Description("600 nA/bit")]
        _600 = 3,

        [Description("1200 nA/bit")]
        _1200 = 4,

        [Description("2400 nA/bit")]
        _2400 = 5,

        [Description("4800 nA/bit")]
        _4800 = 6,
    }

    /// <summary>
    /// Idac configurations.
    /// </summary>
    public enum CyEIdacConfig
    {
        IdacSourcing = 0,
        IdacSinking = 1,
    }

    /// <summary>
    /// Clock sources.
    /// </summary>
    public enum CyEClockSource
    {
        /// <summary> The source was not yet initialized</summary>
        [Description("Direct")]
        Direct = 0,
        /// <summary> This source is the 2-bit Pseudo Random Sequence Clock </summary>
        [Description("Auto")]
        PrsAuto = 1, 
        /// <summary> This source is the 2 bit variable frequency clock, based on the Maximum Length Sequence </summary>
        [Description("2-bit LFSR")]
        Ssc2 = 2,
        /// <summary> This source is the 3 bit variable frequency clock, based on the Maximum Length Sequence </summary>
        [Description("3-bit LFSR")]
        Ssc3 = 3,
        /// <summary> This source is the 4 bit variable frequency clock, based on the Maximum Length Sequence </summary>
        [Description("4-bit LFSR")]
        Ssc4 = 4,
        /// <summary> This source is the 5 bit variable frequency clock, based on the Maximum Length Sequence </summary>
        [Description("5-bit LFSR")]
        Ssc5 = 5,
        /// <summary> This source is the 6 bit variable frequency clock, based on the Maximum Length Sequence </summary>
        [Description("6-bit LFSR")]
        Ssc6 = 6,
        /// <summary> This source is the 7 bit variable frequency clock, based on the Maximum Length Sequence </summary>
        [Description("7-bit LFSR")]
        Ssc7 = 7,
        /// <summary> This source is the 9 bit variable frequency clock, based on the Maximum Length Sequence </summary>
        [Description("9-bit LFSR")]
        Ssc9 = 9,
        /// <summary> This source is the 10 bit variable frequency clock, based on the Maximum Length Sequence </summary>
        [Description("10-bit LFSR")]
        Ssc10 = 10,
        /// <summary> This source is the 8 bit Pseudo Random Sequence Clock </summary>
        [Description("8-bit PRS")]
        Prs8 = 8,
        /// <summary> This source is the 12 bit Pseudo Random Sequence Clock </summary>
        [Description("12-bit PRS")]
        Prs12 = 12, 
    }

    /// <summary>
    /// CyESensorConnection
    /// </summary>
    public enum CyESensorConnection
    {
        [Description("Ground")]
        Ground = 0,
        [Description("High-Z")]
        HighZ,
        [Description("Shield")]
        Shield,
    }

    /// <summary>
    /// Constant option for Csd connection radio group.
    /// </summary>
    public enum CyESensorCsdConnection
    {
        /// <summary>
        /// The Description values here are the header constant names themselves, not display text
        /// as in the similar CyESensorConnection enum.
        /// </summary>
        [Description("SNS_CONNECTION_GROUND")]
        Ground = 0,
        [Description("SNS_CONNECTION_HIGHZ")]
        HighZ,
        [Description("SNS_CONNECTION_SHIELD")]
        Shield,
    }

    /// <summary>
    /// Constant option for Csx connection radio group.
    /// </summary>
    public enum CyESensorCsxConnection
    {
        [Description("SNS_CONNECTION_GROUND")]
        Ground = 0,
        [Description("SNS_CONNECTION_HIGHZ")]
        HighZ,
    }

    /// <summary>
    /// Constant option for Csx connection radio group.
    /// </summary>
    public enum CyCsxEltdConnection
    {
        /// <summary>
        /// Same members as CyESensorCsxConnection, but the descriptions here are display text
        /// rather than constant names.
        /// </summary>
        [Description("Ground")]
        Ground = 0,
        [Description("High-Z")]
        HighZ,
    }
    /// <summary>
    /// CyEBaselineType
    /// </summary>
    public enum CyEBaselineType
    {
        [Description("IIR")]
        Iir = 0,
        [Description("Bucket")]
        Bucket = 1,
    }

    /// <summary>
    /// CyEIirBaselineFilter
    /// </summary>
    public enum CyEIirBaselineFilter
    {
        /// <summary>
        /// The numbering starts at 1, so the enum's default value 0 is not a member, and the format
        /// method throws for an uninitialised field.
        /// </summary>
        BaselineStandard = 0x01,
        BaselinePerformance = 0x02
    }

    /// <summary>
    /// CyEIirRawCountFilter
    /// </summary>
    public enum CyEIirRawCountFilter
    {
        /// <summary>
        /// Like the baseline filter enum, this has no member with value 0, so
        /// default(CyEIirRawCountFilter) is rejected when formatting.
        /// </summary>
        RawCountStandard = 0x01,
        RawCountPerformance = 0x02,       
        RawCountMemory = 0x03
    }

    /// <summary>
    /// IIR filter coefficient options.
    /// </summary>
    public enum CyEIirFilterType
    {
        /// <summary>
        /// Each member's value n selects a coefficient of 1/2^n. For example, Iir_1_8 = 3 and 2^3 =
        /// 8.
        /// </summary>
        [Description("IIR - 1/2")]
        Iir_1_2 = 1,
        [Description("IIR - 1/4")]
        Iir_1_4 = 2,
        [Description("IIR - 1/8")]
        Iir_1_8 = 3,
        [Description("IIR - 1/16")]
        Iir_1_16 = 4,
    }

    /// <summary>
    /// Constants option for baseline reset size radio group.
    /// </summary>
    public enum CyEBaselineResetSize
    {
        /// <summary>
        /// The member values are the bit widths 8 and 16 themselves.
        /// </summary>
        [Description("8 bits")]
        BaselineResetSize_8bits = 8,
        [Description("16 bits")]
        BaselineResetSize_16bits = 16
    }

    /// <summary>
    /// Constants option for adc resolution radio group.
    /// </summary>
    public enum CyEAdcResolution
    {
        [Description("8 bits")]
        AdcResolution_8bits = 8,
        [Description("10 bits")]
        AdcResolution_10bits = 10,
    }

    /// <summary>
    /// CyEAdcMeasureModeType
    /// </summary>
    public enum CyEAdcMeasureModeType
    {
        [Description("Full range mode (default)")]
        FullRangeMode = 0,
        [Description("Vref mode")]
        VrefMode = 1
    }

    /// <summary>
    /// CyEArefSrcType
    /// </summary>
    public enum CyEArefSrcType
    {
        [Description("SRSS")]
        Srss = 0,
        [Description("PASS")]
        Pass = 1
    }

    /// <summary>
    /// Constants option for sensing method radio group.
    /// </summary>
    public enum CyESensingMethodType
    {
        /// <summary>
        /// Legacy support
        /// </summary>
        [Description("Legacy")]
        Legacy = 0,
        /// <summary>
        /// Low EMI support
        /// </summary> 
        [Description("Low EMI")]
        LowEMI = 1,
        /// <summary>
        /// Full-Wave support
        /// </summary>
        [Description("Full-Wave")]
        FullWave = 2,
    }

    /// <summary>
    /// Constants option for CSD tuning mode radio group.
    /// </summary>
    public enum CyECsdTuningMode
    {
        /// <summary>
        /// Tuning manually.
        /// </summary>
        [Description("Manual tuning")]
        Manual = 0,
        /// <summary>
        /// Tuning automatically. Hardware parameters only.
        /// </summary>
        [Description("SmartSense (Hardware parameters only)")]
        SmartSenseManual = 1,
        /// <summary>
        /// Tuning automatically. Hardware parameters and finger threshold.
        /// </summary>
        [Description("SmartSense (Full Auto-Tune)")]
        SmartSenseAuto = 3,
    }

    /// <summary>
    /// Constants option for bit size comboBox.
    /// </summary>
    public enum CyEAverageFilterSampleSize
    {
        /// <summary>
        /// The member values are the sample counts themselves.
        /// </summary>
        Sample2 = 2,
        Sample4 = 4,
    }

    /// <summary>
    /// Constants option for inertial scroll count level comboBox.
    /// </summary>
    public enum CyEInertialScrollCountLevelOptions
    {
        [Description("Low")]
        Inert_Low = 0,
        [Description("High")]
        Inert_High = 1,
    }

    /// <summary>
    /// Merge modes.
    /// </summary>
    public enum CyEMergeMode
    {
        Graphical = 0,
        Text = 1,
        Automatic = 2,
        Preview = 3,
    }

    /// <summary>
    /// Merge status.
    /// </summary>
    public enum CyEMergeStatus
    {
        NoDiff = 0,
        MergePending = 1,
        MergeDone = 2,
        MergeCancelled = 3,
        MergeError = 4,
    }

    /// <summary>
    /// Merge strategies.
    /// </summary>
    public enum CyEMergeStrategy
    {
        UserOnly = 0,
        RuntimeOnly = 1,
        AllChanged = 2,
    }
}
