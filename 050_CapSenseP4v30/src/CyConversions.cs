namespace CapSense_P4_v3_0
{
	/// <summary>
	/// CyAdcResolution_8bits is used to define 8bit ADC.
	/// CyAdcResolution_10bits is used to define 10bit ADC.
	/// </summary>
	public enum CyEAdcResolution
	{
		[System.ComponentModel.Description("8 bits")]
		AdcResolution_8bits = 8,

		[System.ComponentModel.Description("10 bits")]
		AdcResolution_10bits = 10,
	}

	/// <summary>
	/// CyAverageFilterSampleSize_2 is used to define 2 sample size for average filter.
	/// CyAverageFilterSampleSize_4 is used to define 4 sample size for average filter.
	/// </summary>
	public enum CyEAverageFilterSampleSize
	{
		Sample2 = 2,
		Sample4 = 4,
	};

	/// <summary>
	/// CyBaselineResetSize_8bits is used to define 8 bit size for baseline and hardware reset.
	/// CyBaselineResetSize_16bits is used to define 16 bit size for baseline and hardware reset.
	/// </summary>
	public enum CyEBaselineResetSize
	{
		[System.ComponentModel.Description("8 bits")]
		BaselineResetSize_8bits = 8,
		[System.ComponentModel.Description("16 bits")]
		BaselineResetSize_16bits = 16,
	};

	/// <summary>
	/// CyBaselineType_Default is used to define baseline type.
	/// </summary>
	public enum CyEBaselineType
	{
		[System.ComponentModel.Description("IIR")]
		Iir = 0,
		[System.ComponentModel.Description("Bucket")]
		Bucket = 1,
	}

	/// <summary>
	/// CyIdacGainLow is used to define IDAC gain as low.
	/// CyIdacGainMedium is used to define IDAC gain as medium.
	/// CyIdacGainHigh is used to define IDAC gain as high.
	/// CyIdacGain4x is used to define IDAC gain as 4x.
	/// CyIdacGain8x is used to define IDAC gain as 8x.
	/// </summary>
	public enum CyEIdacGainV1
	{
		IdacGain4x = 4,
		IdacGain8x = 8,
	}
	public enum CyEIdacGainV2
	{
		IdacGainLow = 0,
		IdacGainMedium = 1,
		IdacGainHigh = 2
	}

	/// <summary>
	/// CyIirFilter_BaselineStandard is used to define IIR Baseline filter as standard.
	/// CyIirFilter_BaselinePerformance is used to define IIR Baseline filter as performance.
	/// </summary>
	public enum CyEIirBaselineFilter
	{
		BaselineStandard = 1,
		BaselinePerformance = 2,
	}

	/// <summary>
	/// CyIirFilter_RawCountStandard is used to define IIR RawCount filter as standard.
	/// CyIirFilter_RawCountPerformance is used to define IIR RawCount filter as performance.
	/// CyIirFilter_RawCountMemory is used to define IIR RawCount filter as memory.
	/// </summary>
	public enum CyEIirRawCountFilter
	{
		RawCountStandard = 1,
		RawCountPerformance = 2,
		RawCountMemory = 3,
	}

	/// <summary>
	/// CyInitSwitchRes_Low is used to define Init switch resistance as Low.
	/// CyInitSwitchRes_Medium is used to define Init switch resistance as Medium.
	/// CyInitSwitchRes_High is used to define Init switch resistance as High.
	/// </summary>
	public enum CyEInitSwitchRes
	{
		InitSwitchLow = 0,
		InitSwitchMedium = 1,
		InitSwitchHigh = 2,
	}

	/// <summary>
	/// CyShieldDelay_NoDelay is used to define Skip time as no delay.
	/// CyShieldDelay_10ns is used to define Skip time as 10ns.
	/// CyShieldDelay_50ns is used to define Skip time as 50ns.
	/// </summary>
	public enum CyEShieldDelayV1
	{
		NoDelay = 0,
		Delay10ns = 1,
		Delay50ns = 2,
	}

	public enum CyEShieldDelayV2
	{
		NoDelayV2 = 0,
		Delay5nsV2 = 1,
		Delay10nsV2 = 2,
		Delay20nsV2 = 3,
	}

	/// <summary>
	/// CyShieldSwitchRes_Low is used to define Shield switch Resistance as Low.
	/// CyShieldSwitchRes_Medium is used to define Shield switch resistance as Medium.
	/// CyShieldSwitchRes_High is used to define Shield switch resistance as High.
	/// </summary>
	public enum CyEShieldSwitchRes
	{
		/// <summary>
		/// LowEMI has value 3 but is listed first, so order of declaration differs from numeric
		/// order.
		/// </summary>
		ShieldSwitchLowEMI = 3,
		ShieldSwitchLow = 0,
		ShieldSwitchMedium = 1,
		ShieldSwitchHigh = 2,
	}

	public enum CyEShieldPrechargeSource
	{
		Vref = 0,
		IoBuffer = 1
	}

	/// <summary>
	/// CyThresholdSize_8bits is used to define 8bit threshold size.
	/// CyThresholdSize_16bits is used to define 16bit threshold size.
	/// </summary>
	public enum CyEThresholdSize
	{
		[System.ComponentModel.Description("8 bits")]
		ThresholdSize_8bits = 8,
		[System.ComponentModel.Description("16 bits")]
		ThresholdSize_16bits = 16,

	}

	/// <summary>
	/// CySensingMode_CSD is used as firmware method to popluate CSD resources. Default.
	/// CySensingMode_CSX is used as firmware method to popluate CSX resources.
	/// </summary>
	public enum CyESensingMode
  {
    [System.ComponentModel.Description("CSD")]
    CSD = 0,

    [System.ComponentModel.Description("CSX")]
    CSX = 1,


  }

  public enum CyETarget
  {
    IPS3A = 0x01,
    IPS3B = 0x02,
    IPS3C = 0x03,
    IPS3D = 0x04,
    DEV = 0xFE,
    DEV_CP = 0xFF
  }

  public enum CyESymbolType
  {
    CapSense = 0,
    CapSense_ADC = 1,
    ADC = 2,
    None = 3
  }

  public enum CyEScanResolution
	{
		[System.ComponentModel.Description("6 bits")]
		_6 = 6,
		[System.ComponentModel.Description("7 bits")]
		_7 = 7,
		[System.ComponentModel.Description("8 bits")]
		_8 = 8,
		[System.ComponentModel.Description("9 bits")]
		_9 = 9,
		[System.ComponentModel.Description("10 bits")]
		_10 = 10,
		[System.ComponentModel.Description("11 bits")]
		_11 = 11,
		[System.ComponentModel.Description("12 bits")]
		_12 = 12,
		[System.ComponentModel.Description("13 bits")]
		_13 = 13,
		[System.ComponentModel.Description("14 bits")]
		_14 = 14,
		[System.ComponentModel.Description("15 bits")]
		_15 = 15,
		[System.ComponentModel.Description("16 bits")]
		_16 = 16

	};

	/// <summary>
	/// CyBlock declares the CSD block to be used.
	/// </summary>
	public enum CyECsdBlock
	{
		CSD0 = 0,
		CSD1 = 1
	}

	/// <summary>
	/// CyPositionFilter - Filter to be used for finding position.
	/// </summary>
	public enum CyEPositionFilter
	{
		[System.ComponentModel.Description("None (default)")]
		None = 0,
		[System.ComponentModel.Description("IIR filter")]
		IirFilter,
		[System.ComponentModel.Description("Median filter (3 sample)")]
		MedianFilter,
		[System.ComponentModel.Description("Average filter (2 sample)")]
		AverageFilter,
    [System.ComponentModel.Description("Jitter filter")]
    JitterFilter
	};

  public enum CyEClockSource
  {
    /// <summary>
    /// Names differ from descriptions, e.g. PrsAuto shows as "Auto".
    /// </summary>
    [System.ComponentModel.Description("Direct")]
    Direct = 0,
    [System.ComponentModel.Description("Auto")]
    PrsAuto = 1,
    [System.ComponentModel.Description("2-bit LFSR")]
    Ssc2 = 2,
    [System.ComponentModel.Description("3-bit LFSR")]
    Ssc3 = 3,
    [System.ComponentModel.Description("4-bit LFSR")]
    Ssc4 = 4,
    [System.ComponentModel.Description("5-bit LFSR")]
    Ssc5 = 5,
    [System.ComponentModel.Description("6-bit LFSR")]
    Ssc6 = 6,
    [System.ComponentModel.Description("7-bit LFSR")]
    Ssc7 = 7,
    /// <summary>
    /// There is no 8-bit LFSR; value 8 belongs to Prs8, so values are not contiguous by kind.
    /// </summary>
    [System.ComponentModel.Description("9-bit LFSR")]
    Ssc9 = 9,
    [System.ComponentModel.Description("10-bit LFSR")]
    Ssc10 = 10,
    [System.ComponentModel.Description("8-bit PRS")]
    Prs8 = 8,
    [System.ComponentModel.Description("12-bit PRS")]
    Prs12 = 12,
  }

	public enum CyEWidgetType
	{ 
		[System.ComponentModel.Description("None")]
		None = 0,
		[System.ComponentModel.Description("Button")]
		Button = 1,
		[System.ComponentModel.Description("Linear Slider")]
		LinearSlider = 2,
		[System.ComponentModel.Description("Radial Slider")]
		RadialSlider = 3,
		[System.ComponentModel.Description("Matrix Buttons")]
		MatrixButtons = 4,
		[System.ComponentModel.Description("Touchpad")]
		Touchpad = 5,
    [System.ComponentModel.Description("Proximity Sensor")]
    Proximity = 6
	};

  public enum CyEElectrodeType
  {
    Self = 1,
    MutualTx = 2,
    MutualRx = 3
  }

	public enum CyEElectrodeKind
	{
		None = 0,
		Column = 1,
		Row = 2
	};

  public enum CyEOrientation
  {
    Normal = 0,
    Rotated = 1
  }

	public enum CyEPinInstance
	{
    None = 0,
    Sns = 1,
    Sns0 = 2,
    Sns1 = 3,
    Tx = 4,
    Rx = 5,
    Mptx = 6,
    Tx2x = 7,
    Rx0 = 8,
    Rx1 = 9,
    Mptx2x = 10,
    Shield = 11,
    Shield0 = 12,
    Shield1 = 13,
    AdcInput = 14
	}

	public enum CyENumCentroids
	{
		NumCentroids_1 = 1,
		NumCentroids_2 = 2,
		NumCentroids_3 = 3,
	}

	public enum CyESensorConnection
	{
    [System.ComponentModel.Description("Ground")]
    Ground = 0,
		[System.ComponentModel.Description("High-Z")]
		HighZ = 1,
    [System.ComponentModel.Description("Shield")]
		Shield = 2
	}

	public enum CyESensorAutoResetMethod
	{
		[System.ComponentModel.Description("Baseline Based")]
		BaselineBased = 0,
		[System.ComponentModel.Description("Sample Based")]
		SampleBased = 1
	}

  public enum CyECsdTuningMode
	{
		[System.ComponentModel.Description("Manual tuning")]
		Manual = 0,
		[System.ComponentModel.Description("SmartSense (Hardware parameters only)")]
		SmartSenseManual = 1,
		/// <summary>
		/// Value 2 is unused.
		/// </summary>
		[System.ComponentModel.Description("SmartSense (Full Auto-Tune)")]
		SmartSenseAuto = 3
	}

  public enum CyEIdacConfig
  {
    IdacSourcing,
    IdacSinking
  }

	/// <summary>
	/// Contains all features of component common to both CSD and CSX
	/// </summary>
	public enum CyEFeature
	{
		Csd2x,
		Csx2x,
		CsxTouchpad,		// Additional CSX feature
		CsdHeatMap,
    CsxHeatMap,
    SelfTestLibrary,
    UartTuning,
    RegMapXml,
    RegMapPdf,
    RegMapRtf,
    TunerDiff,
    MultiFreqScan,
    CustomFilter,
    MultiphaseTx,
    CDT222841,
    SensorCp,
    MergeDialog,
    IdacSinkingCSDv2,
    ChartEditor,
    CustomWidgetTouchPad,
    CustomWidgetTouchPadCSX
	}

	/// <summary>
	/// Graphical shows a dialog, Text asks yes/no, Automatic merges without asking, Preview only
	/// reports.
	/// </summary>
	public enum CyEMergeMode
	{
		Graphical,	// Diff dialog
		Text,	// Text diff
		Automatic,	// apply automatically
		Preview	// only calculate result
	}

	public enum CyEMergeStrategy
	{
		UserOnly,	// only merge user params
		RuntimeOnly,	// only merge runtime params
		AllChanged,	// merge all changed params
		CompileTimeOnly = UserOnly,
		FirmwareOnly = UserOnly
	}

	public enum CyEMergeStatus
	{
    /// <summary>
    /// Callers test for MergeCancelled to skip the follow-up runtime merge.
    /// </summary>
    NoDiff,		// nothing to merge
    MergePending,	// diff was evaluated
    MergeDone,	// diff was merged with target
    MergeCancelled,	// user cancelled diff
    MergeError	// can't merge
	}

  public enum CyESensorProxKind
  {
    Regular = 0,
    Proximity = 1,
  }

	/// <summary>
	/// Ids are grouped by the level they apply to; the order is by declaration, not by value.
	/// </summary>
	public enum CyEPropertyId
	{
    None,

		// Widget level
		FingerCap,
		Diplexing,
		MaxPosition,
		MaxXPosition,
		MaxYPosition,
		PositionFilter,
		MultiphaseTx,

    // Widget-sensor level
    SenseClockFreq,
    ActualSenseClockFreq,
    RowSenseClockFreq,
    ActualRowSenseClockFreq,

    TxClockFreq,
    ActualTxClockFreq,
		ScanResolution,
		NumConversions,

		IdacMod,
    RowIdacMod,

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
		Velocity,

		// CSD only
		IdacComp,

		// Sensor level
    Idacs,
    UseDedicatedPin,
    SelectedPins,
    Idac, Idac0, Idac1, Idac2
	}
}
