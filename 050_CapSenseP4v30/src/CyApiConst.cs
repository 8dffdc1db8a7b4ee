using System;

namespace CapSense_P4_v3_0
{
	/// <summary>
	/// Contains all the constants used by the CapSense APIs
	/// </summary>
	public static class CyApiConst
	{
        #region Sensing Related Constants

        /// <summary>
		/// Macro that indicates total widgets.
		/// </summary>
		public const string TOTAL_WIDGETS  = "TOTAL_WIDGETS";

		/// <summary>
		/// Macro that indicates total sensors
		/// </summary>
        public const string TOTAL_SENSORS = "TOTAL_SENSORS";

		/// <summary>
		/// This is private and is reached only through POS_HISTORY_STRUCT.
		/// </summary>
		const string SLIDER_POS_HISTORY_STRUCT = "SLIDER_POS_HISTORY_STRUCT";

		/// <summary>
		/// This is private and is reached only through POS_HISTORY_STRUCT, for touchpads only.
		/// </summary>
		const string TOUCHPAD_POS_HISTORY_STRUCT = "TOUCHPAD_POS_HISTORY_STRUCT";

		/// <summary>
		/// Macro that returns the structure type for position history.
		/// </summary>
		public static string POS_HISTORY_STRUCT(CyEWidgetType type)
		{
			// Only sliders and touchpads have position history. Buttons, matrix buttons, proximity
			// and None all reach the default case and throw.
			switch (type)
			{
				// Linear and radial sliders share one history structure name. Only the touchpad
				// gets its own.
				case CyEWidgetType.LinearSlider:
					return SLIDER_POS_HISTORY_STRUCT;
				case CyEWidgetType.RadialSlider:
					return SLIDER_POS_HISTORY_STRUCT;
				case CyEWidgetType.Touchpad:
					return TOUCHPAD_POS_HISTORY_STRUCT;
				default:
					// "type" is passed as the exception message, not as the parameter name.
					throw new ArgumentException("type");
			}
		}

		/// <summary>
		/// Macro that defines bitwidth for widget button status's value type
		/// </summary>
		public const string WDGT_STATUS_WORDS = "WDGT_STATUS_WORDS";
        
		/// <summary>
		/// Macro that defines the sensor status structure. 
		/// </summary>
		public const string SNS_STS_TYPE  = "SNS_STS_TYPE";

		/// <summary>
		/// Macro that defines the type of instances of thresholds and hysteresis 
		/// </summary>
        public const string THRESHOLD_TYPE = "THRESHOLD_TYPE";

		/// <summary>
		/// Macro that indicates total scan frequencies.
		/// </summary>
		public const string NUM_SCAN_FREQS = "NUM_SCAN_FREQS";

		/// <summary>
		/// Macro that indicates total centroids.
		/// </summary>
		public const string NUM_CENTROIDS = "NUM_CENTROIDS";

		/// <summary>
		/// Macro that defines options to configure baseline updating algorithm
		/// </summary>
		public const string LOW_BSLN_RST_TYPE  = "LOW_BSLN_RST_TYPE";

        #endregion

        #region Advanced Features

        /// <summary>
		/// Macro that defines smallest 8-bits integer type.
		/// </summary>
		public const string SIZE_8BITS  = "SIZE_8BITS";

		/// <summary>
		/// Macro that defines smallest 16-bits integer type.
		 /// </summary>
		public const string SIZE_16BITS = "SIZE_16BITS";

		#endregion
        
		#region CSD Specific Constants
        
		/// <summary>
		/// Macro that indicates the CSD sensing mode. 
		/// </summary>
		public const string CSD = "CSD";

		/// <summary>
		/// Macro that indicates CSD sensing method.
		/// <para>This applies to Advance CSD sensing method.</para>
		/// </summary>
		public const string CSD0  = "CSD0";

		/// <summary>
		/// Macro that indicates CSD sensing method.
		/// <para>This applies to Basic CSD sensing method.</para>
		/// </summary>
		public const string CSD1  = "CSD1";

		/// <summary>
		/// Macro that indicates CSD spread spectrum is disabled.
		/// </summary>
		public const string CSD_SS_DIS = "CSD_SS_DIS";

		/// <summary>
		/// Macro that indicates that CSD spread spectrum with dithering is enabled.
		/// </summary>
		public const string CSD_SS_HW_EN = "CSD_SS_HW_EN";

		/// <summary>
		/// Macro that indicates that CSD spread spectrum with dithering and hardwired threshold is enabled.
		/// </summary>
		public const string CSD_SS_HWTH_EN = "CSD_SS_HWTH_EN";

		/// <summary>
		/// Macro that indicates CSD clock divider.
		/// </summary>
        public const string CSD_SNS_CLK_DIVIDER = "CSD_SNS_CLK_DIVIDER";

		#region Tuning Macros

		/// <summary>
		/// This macro indicates that a sensor IO is connected to Ground (Vss)
		/// </summary>
        public const string SNS_CONNECTION_GROUND = "SNS_CONNECTION_GROUND";

		/// <summary>
		/// This macro indicates that a sensor IO is in High-Z or tristate.
		/// </summary>
        public const string SNS_CONNECTION_HIGHZ = "SNS_CONNECTION_HIGHZ";

		/// <summary>
		/// This macro indicates that a sensor IO is connected to VDDA/2 (Vcapsense)
		/// </summary>
        public const string SNS_CONNECTION_SHIELD = "SNS_CONNECTION_SHIELD";

		/// <summary>
		/// Macro that indicates IDAC direction is sourcing current.
		/// </summary>
		public const string IDAC_SOURCING = "IDAC_SOURCING";

		/// <summary>
		/// Macro that indicates IDAC direction is sinking current.
		/// </summary>
        public const string IDAC_SINKING = "IDAC_SINKING";

		/// <summary>
		/// Macro that indicates IDAC gain depends on Ref Vdda mode.
		/// <para>For example:</para>
		/// <para>Ref Vdda Standard Mode, IDAC can be set to 4X or 8X gain.</para>
		/// <para>Ref Vdda Low Mode, IDAC can be set to low, medium or high gain.</para>
		/// </summary>
        public const string IDAC_GAIN = "IDAC_GAIN";

		/// <summary>
		/// Macro that indicates that the Ref Vdda Standard Mode is 
		/// the reference mode for sensor connection and the IDAC gain is set to 4X.
		/// </summary>
		public const string IDAC_GAIN_4X = "IDAC_GAIN_4X";

		/// <summary>
		/// Macro that indicates that the Ref Vdda Standard Mode is 
		/// the reference mode for sensor connection and the IDAC gain is set to 8X.
		/// </summary>
		public const string IDAC_GAIN_8X = "IDAC_GAIN_8X";

		/// <summary>
		/// Macro that indicates that the Ref Vdda Low Mode is 
		/// the reference mode for sensor connection and the IDAC gain is set to low.
		/// </summary>
		public const string IDAC_GAIN_LOW = "IDAC_GAIN_LOW";

		/// <summary>
		/// Macro that indicates that the Ref Vdda Low Mode is 
		/// the reference mode for sensor connection and the IDAC gain is set to medium.
		/// </summary>
		public const string IDAC_GAIN_MEDIUM = "IDAC_GAIN_MEDIUM";

		/// <summary>
		/// Macro that indicates that the Ref Vdda Low Mode is 
		/// the reference mode for sensor connection and the IDAC gain is set to high.
		/// </summary>
		public const string IDAC_GAIN_HIGH = "IDAC_GAIN_HIGH";

		#endregion

		#region Shield Constants

		/// <summary>
		/// Macro that indicates if shield is enabled.
		/// <para>If shield is used, its value is 1u else 0u.</para>
		/// </summary>
        public const string SHIELD_EN = "SHIELD_EN";

		/// <summary>
		/// Macro that indicates if shield tank is enabled.
		/// <para>If it is used, its value is 1u else 0u.</para>
		/// </summary>
        public const string SHIELD_TANK_EN = "SHIELD_TANK_EN";

		/// <summary>
		/// Macro that indicates the precharging source for the shield sensor.
		/// <para>Internal: CapSense internal analog bus.</para>
		/// <para>External: CapSense special I/O.</para>
		/// </summary>
		public const string CSH_PRECHARGE_SRC = "CSH_PRECHARGE_SRC";

		/// <summary>
		/// Macro that indicates the source voltage used for the shield sensor precharging 
		/// when CSH_PRECHARGE_SRC is external - the voltage should be clamped externally.
		/// <para>Vref: 1.2 V</para>
		/// <para>Buf: The special IO buffer provides the source voltage</para>
		/// </summary>
        public const string CSH_PRECHARGE_VREF = "CSH_PRECHARGE_VREF";
		
		/// <summary>
		/// Macro that indicates the source voltage used for the shield sensor precharging 
		/// when CSH_PRECHARGE_SRC is external - the voltage should be clamped externally.
		/// <para>Vref: 1.2 V</para>
		/// <para>Buf: The special IO buffer provides the source voltage</para>
		/// </summary>
        public const string CSH_PRECHARGE_IO_BUF = "CSH_PRECHARGE_IO_BUF";

		/// <summary>
		/// Macro that indicates the different values between shield level and source clock for Shield_Delay_Us.
		/// </summary>
        public const string SHIELD_DELAY = "SHIELD_DELAY";

		/// <summary>
		/// Macro that indicates Shield_Delay_Us value is NO_DELAY.
		/// </summary>
        public const string NO_DELAY = "NO_DELAY";

		/// <summary>
		/// Macro that indicates Shield_Delay_Us value is 5ns.
		/// </summary>
        public const string SH_DELAY_5NS = "SH_DELAY_5NS";

		/// <summary>
		/// Macro that indicates Shield_Delay_Us value is 10ns.
		/// </summary>
        public const string SH_DELAY_10NS = "SH_DELAY_10NS";

		/// <summary>
		/// Macro that indicates Shield_Delay_Us value is 20ns.
		/// </summary>
        public const string SH_DELAY_20NS = "SH_DELAY_20NS";

		/// <summary>
		/// Macro that indicates Shield_Delay_Us value is 50ns.
		/// </summary>
        public const string SH_DELAY_50NS = "SH_DELAY_50NS";

		/// <summary>
		/// Macro that indicates total number of shield electordes.
		/// </summary>
        public const string TOTAL_SHIELD_COUNT = "TOTAL_SHIELD_COUNT";

		/// <summary>
		/// Macro that indicates Shield IO structure.
		/// </summary>
		public const string SHIELD_IO_STRUCT = "SHIELD_IO_STRUCT";
		#endregion
        
		#endregion        

		#region CSX Specific Constants
		#region CSX Scanning
        
		/// <summary>
		/// Macro that indicates the CSX sensing mode. 
		/// </summary>
        public const string CSX = "CSX";

		/// <summary>
		/// Macro that indicates CSX sensing method.
		/// <para>It is used when user wants to design MIXED system.</para>
		/// </summary>
        public const string CSX0 = "CSX0";

		/// <summary>
		/// Macro that indicates CSX sensing method.
		/// <para>It is used when user wants to use Multi-touch touchpad using CSX.</para>
		/// </summary>
		public const string CSX1 = "CSX1";

		/// <summary>
		/// Macro that indicates CSX TX clock divider.
		/// </summary>
        public const string CSX_TX_CLK_DIVIDER = "CSX_TX_CLK_DIVIDER";

		#endregion

		#region CSX Multitouch
		#region CSX Multitouch Constants

		#region Maximum Constants

		/// <summary>
		/// Macro that indicates maximum number of fingers that can be detected by CSX Touchpad.
		/// </summary>
		public const string CSX_MAX_FINGERS = "CSX_MAX_FINGERS";

		/// <summary>
		/// Macro that indicates maximum number of local peaks that can be detected in Mutual Cap Touchpad.
		/// </summary>
        public const string CSX_MAX_LOCAL_PEAKS = "CSX_MAX_LOCAL_PEAKS";

		#endregion

		#region Structures


		/// <summary>
		/// Macro that indicates the touchpad peaks information structure.
		/// </summary>
		public const string CSX_TOUCHPAD_PEAK_STRUCT = "CSX_TOUCHPAD_PEAK_STRUCT";

		/// <summary>
		/// Macro that indicates the touchpad data structure.
		/// </summary>
        public const string CSX_TOUCHPAD_DATA_STRUCT = "CSX_TOUCHPAD_DATA_STRUCT";

		/// <summary>
		/// Macro that indicates the touchpad touch information structure.
		/// </summary>
		public const string CSX_TOUCHPAD_TOUCH_STRUCT = "CSX_TOUCHPAD_TOUCH_STRUCT";
        
		/// <summary>
		/// Macro that indicates the value of undefined .
		/// </summary>
        public const string CSX_TOUCHPAD_UNDEFINED = "CSX_TOUCHPAD_UNDEFINED";

		#endregion

		#endregion

		#endregion
		#endregion

		#region Tuning Macros

		/// <summary>
		/// Macro that indicates the source frequency for a widget.
		/// CLK_SOURCE_DIRECT is the highest possible base frequency 
		/// for the selected CapSense method.
		/// </summary>
		public const string CLK_SOURCE_DIRECT = "CLK_SOURCE_DIRECT";

		/// <summary>
		/// Macro that indicates the source frequency for a widget.
		/// CLK_SOURCE_PRSAUTO is the automatically selected PRS spreading 
		/// on the highest possible base frequency for the selected CapSense method.
		/// </summary>
		public const string CLK_SOURCE_PRSAUTO = "CLK_SOURCE_PRSAUTO";

		/// <summary>
		/// Macro that indicates the source frequency for a widget.
		/// CLK_SOURCE_PRS8 is the 8-bit PRS spreading on the highest 
		/// possible base frequency for the selected CapSense method.
		/// </summary>
		public const string CLK_SOURCE_PRS8 = "CLK_SOURCE_PRS8";

		/// <summary>
		/// Macro that indicates the source frequency for a widget.
		/// CLK_SOURCE_PRS12 is the 12-bit PRS spreading on the highest 
		/// possible base frequency for the selected CapSense method.
		/// </summary>
		public const string CLK_SOURCE_PRS12 = "CLK_SOURCE_PRS12";

		/// <summary>
		/// Macro that indicates the source frequency for a widget.
		/// CLK_SOURCE_SSC1 is the Spread Spectrum Clock (SSC1) on the 
		/// highest possible base frequency for the selected CapSense method. 
		/// SSC1 applies +/-7% spreading and dithering.
		/// </summary>
		public const string CLK_SOURCE_SSC1 = "CLK_SOURCE_SSC1";

		/// <summary>
		/// Macro that indicates the source frequency for a widget.
		/// CLK_SOURCE_SSC2 is the Spread Spectrum Clock (SSC2) on the 
		/// highest possible base frequency for the selected CapSense method. 
		/// SSC2 applies +/-15% spreading and dithering.
		/// </summary>
		public const string CLK_SOURCE_SSC2 = "CLK_SOURCE_SSC2";

		/// <summary>
		/// Macro that indicates the source frequency for a widget.
		/// CLK_SOURCE_SSC3 is the Spread Spectrum Clock (SSC3) on the
		/// highest possible base frequency for the selected CapSense method.
		/// SSC3 applies +/-20% spreading and dithering.
		/// </summary>
		public const string CLK_SOURCE_SSC3 = "CLK_SOURCE_SSC3";

		/// <summary>
		/// Macro that indicates the source frequency for a widget.
		/// CLK_SOURCE_SSC4 is the Spread Spectrum Clock (SSC4) on the
		/// highest possible base frequency for the selected CapSense method.
		/// SSC4 applies +/-30% spreading and dithering.
		/// </summary>
		public const string CLK_SOURCE_SSC4 = "CLK_SOURCE_SSC4";

		/// <summary>
		/// Macro that indicates that the N-nomber of low resistive switches are used 
		/// to charge sensors in an initialization step.
		/// </summary>
        public const string INIT_SW_RES_LOW = "INIT_SW_RES_LOW";

		/// <summary>
		/// Macro that indicates that the N-nomber of medium resistive switches are used 
		/// to charge sensors in an initialization step.
		/// </summary>
        public const string INIT_SW_RES_MEDIUM = "INIT_SW_RES_MEDIUM";

		/// <summary>
		/// Macro that indicates that the N-nomber of high resistive switches are used 
		/// to charge sensors in an initialization step.
		/// </summary>
        public const string INIT_SW_RES_HIGH = "INIT_SW_RES_HIGH";

		/// <summary>
		/// The macro that indicates low resistive switches are used 
		/// to charge sensors in a scanning step after initialization of the EMI-resistant sensing mode.
		/// </summary>
		public const string SHIELD_SW_RES_LOW_EMI = "SHIELD_SW_RES_LOW_EMI";

		/// <summary>
		/// The macro that indicates low resistive switches are used 
		/// to charge sensors in a scanning step after initialization.
		/// </summary>
		public const string SHIELD_SW_RES_LOW = "SHIELD_SW_RES_LOW";

		/// <summary>
		/// The macro that indicates medium resistive switches are used 
		/// to charge sensors in a scanning step after initialization.
		/// </summary>
		public const string SHIELD_SW_RES_MEDIUM = "SHIELD_SW_RES_MEDIUM";

		/// <summary>
		/// The macro that indicates high resistive switches are used 
		/// to charge sensors in a scanning step after initialization.
		/// </summary>
		public const string SHIELD_SW_RES_HIGH = "SHIELD_SW_RES_HIGH";

		#endregion


		#region ADC Constants

		/// <summary>
		/// Macro that indicates total scan slots.
		/// </summary>
        public const string TOTAL_SCAN_SLOTS = "TOTAL_SCAN_SLOTS";
		
		/// <summary>
		/// Macro that indicates scan slot structure.
		/// </summary>
		public const string SCAN_SLOT_STRUCT  = "SCAN_SLOT_STRUCT";

		/// <summary>
		/// Macro that defines resolution prefix.
		/// </summary>
        public const string ADC_PREFIX = "Adc";

		/// <summary>
		/// Macro that indicates total number of ADC channels used.
		/// </summary>
		public const string ADC_TOTAL_CHANNELS = "ADC_TOTAL_CHANNELS";

		/// <summary>
		/// Macro that indicates ADC resolution set to 8 bits.
		/// </summary>
        public const string ADC_RES8BIT = "ADC_RES8BIT";

		/// <summary>
		/// Macro that indicates ADC resolution set to 10 bits.
		/// </summary>
        public const string ADC_RES10BIT = "ADC_RES10BIT";

		#endregion

		#region Baseline Update Constants

		#region IIR Baseline Update Constants

		/// <summary>
		/// Macro that indicates baseline update algorithm as IIR.
		/// </summary>
		public const string IIR_BASELINE = "IIR_BASELINE";

		#endregion

		#region Bucket Baseline Algorithm

		/// <summary>
		/// Macro that indicates the baseline updating algorithm as Bucket.
		/// </summary>
		public const string BUCKET_BASELINE = "BUCKET_BASELINE";

		#endregion

		#endregion




		#region Raw Signal Filter Constants

		#region IIR Filter Constants
		/// <summary>
		/// Macro that indicates that the selected IIR filter type is standard.
		/// </summary>
		public const string IIR_FILTER_STANDARD = "IIR_FILTER_STANDARD";

		/// <summary>
		/// Macro that indicates that the selected IIR filter type is perforamnce.
		/// </summary>
		public const string IIR_FILTER_PERFORMANCE = "IIR_FILTER_PERFORMANCE";

		/// <summary>
		/// Macro that indicates that the selected IIR filter type is memory.
		/// </summary>
		public const string IIR_FILTER_MEMORY = "IIR_FILTER_MEMORY";

		#endregion

		/// <summary>
		/// Macro that indicates the selected length for averaging filter.
		/// </summary>
		public const string AVERAGE_FILTER_LEN = "AVERAGE_FILTER_LEN";

		/// <summary>
		/// Macro that indicates the selected length for a regular signal median filter.
		/// </summary>
		public const string REGULAR_MEDIAN_LEN = "REGULAR_MEDIAN_LEN"; 
		
		/// <summary>
		/// Macro that indicates the selected length for a regular signal averaging filter.
		/// </summary>
		public const string REGULAR_AVERAGE_LEN = "REGULAR_AVERAGE_LEN"; 
		
		/// <summary>
		/// Macro that indicates the selected length for a proximity signal median filter.
		/// </summary>
		public const string PROX_MEDIAN_LEN = "PROX_MEDIAN_LEN";
		
		/// <summary>
		/// Macro that indicates the selected length for a proximity signal averaging filter.
		/// </summary>
		public const string PROX_AVERAGE_LEN = "PROX_AVERAGE_LEN";

		/// <summary>
		/// Macro that indicates the regular signal filter channel information.
		/// </summary>
		public const string REGULAR_FLTR_CHANNEL_STRUCT = "REGULAR_FLTR_CHANNEL_STRUCT";

		/// <summary>
		/// Macro that indicates the proximity signal filter information.
		/// </summary>
		public const string PROX_FLTR_CHANNEL_STRUCT = "PROX_FLTR_CHANNEL_STRUCT";

		/// <summary>
		/// Macro that indicates the structure representing the all files
		/// a of regular signal filter.
		/// </summary>
		public const string REGULAR_FLTR_STRUCT = "REGULAR_FLTR_STRUCT";

		/// <summary>
		/// Macro that indicates the structure representing the all files
		/// of proximity signal filter.
		/// </summary>
		public const string PROX_FLTR_STRUCT = "PROX_FLTR_STRUCT";

		/// <summary>
		/// Macro that indicates the any one of the filter variant for a signal type.
		/// </summary>
        public const string PTR_FILTER_VARIANT = "PTR_FILTER_VARIANT";

		#endregion

		#region RAM structures

		/// <summary>
		/// Macro that indicates RAM configuration structure.
		/// </summary>
		public const string RAM_STRUCT = "RAM_STRUCT";

		/// <summary>
		/// Macro to store widget specific data is RAM.
		/// </summary>
        public const string RAM_WD_LIST_STRUCT = "RAM_WD_LIST_STRUCT";

		/// <summary>
		/// Macro that indicates RAM sensor structure.
		/// </summary>
		public const string RAM_SNS_STRUCT = "RAM_SNS_STRUCT";

		/// <summary>
		/// Macro to store sensor-specific data in the RAM.
		/// </summary>
        public const string RAM_SNS_LIST_STRUCT = "RAM_SNS_LIST_STRUCT";

		#endregion
        
		#region FLASH structures

		/// <summary>
		///  Macro for the structure containing FLASH based configuation data.
		/// </summary>
		public const string  FLASH_STRUCT = "FLASH_STRUCT";

		/// <summary>
		/// Macro for widget-specific structure in flash which is versioned 
		/// across all CapSense Data Structure Versions. Use GarbeRia.P4.CapSense.WidgetType 
		/// to determine the type of this structure .
		/// </summary>
		public const string FLASH_WD_STRUCT = "FLASH_WD_STRUCT";

		/// <summary>
		/// Macro for sensor structure located in flash.
		/// </summary>
		public const string FLASH_SNS_STRUCT = "FLASH_SNS_STRUCT";

		/// <summary>
		/// Macro for micro sensor structure located in flash.
		/// </summary>
        public const string FLASH_SNS_LIST_STRUCT = "FLASH_SNS_LIST_STRUCT";

		/// <summary>
		/// Macro that indicates I/O pin mapping structure
		/// </summary>
		public const string FLASH_IO_STRUCT  = "FLASH_IO_STRUCT";

		#endregion     
		      
		#region Sensor Description Structure

		/// <summary>
		///  Macro for array of pointers to Capacitor Scan Slots structures.
		/// </summary>
		public const  string SNS_CP_STRUCT = "SNS_CP_STRUCT";

		#endregion

		#region SmartSense Auto-Tuning structure

		/// <summary>
		/// Macro that indicates configuration parameters structure for SmartSense.
		/// </summary>
        public const string SMARTSENSE_CSD_NOISE_ENVELOPE_STRUCT = "SMARTSENSE_CSD_NOISE_ENVELOPE_STRUCT";

		#endregion

		/// <summary>
		/// Format of the resolution macro; the placeholder takes the number of bits.
		/// </summary>
		const string RESOLUTION_FMT = "RES{0}BIT";

		/// <summary>
		/// Returns a string describing the precision.
		/// </summary>
		/// <param name="resolution">The enumerated type <see cref="CyEScanResolution"/>.</param>
		/// <returns>The string representation of the passed in parameter.</returns>
		public static string RESOLUTION(CyEScanResolution resolution)
		{
			// The enum's numeric value is used directly as the bit count, so each
			// CyEScanResolution member must have a value equal to its resolution in bits. For
			// example, a member with value 10 gives "RES10BIT".
			int numResolution = (int)resolution;
			// The result has no prefix. Callers that need a prefixed name such as ADC_RES10BIT
			// combine it themselves.
			return String.Format(RESOLUTION_FMT, numResolution);
		}

		/// <summary>
		/// Macro that indicates button widgets enum type.
		/// </summary>
		const string WD_BUTTON_E = "WD_BUTTON_E";

		/// <summary>
		/// Macro that indicates linear slider widgets enum type.
		/// </summary>
		const string WD_LINEAR_SLIDER_E = "WD_LINEAR_SLIDER_E";

		/// <summary>
		/// Macro that indicates radial slider widgets enum type.
		/// </summary>
		const string WD_RADIAL_SLIDER_E = "WD_RADIAL_SLIDER_E";

		/// <summary>
		/// Macro that indicates matrix buttons widgets enum type.
		/// </summary>
		const string WD_MATRIX_BUTTON_E = "WD_MATRIX_BUTTON_E";

		/// <summary>
		/// Macro that indicates touchpad widgets enum type.
		/// </summary>
		const string WD_TOUCHPAD_E = "WD_TOUCHPAD_E";

		/// <summary>
		/// Macro that indicates proximity widgets enum type.
		/// </summary>
		const string WD_PROXIMITY_E = "WD_PROXIMITY_E";

		/// <summary>
		/// Macro that indicates widget enum type: WD_BUTTON_E,
		/// WD_LINEAR_SLIDER_E, WD_RADIAL_SLIDER_E, WD_MATRIX_BUTTON_E,
		/// WD_TOUCHPAD_E or WD_PROXIMITY_E has to be 
		/// assigned to the associated variable.
		/// </summary>
		/// <param name="type">One of <see cref="CyEWidgetType"/></param>
		/// <returns>The widget enum type macro.</returns>
		public static string WD_TYPE_E(CyEWidgetType type)
		{
			// Every member except None has a mapping. A new widget type added to CyEWidgetType
			// throws here until it is listed.
			switch (type)
			{
				case CyEWidgetType.Button:
					return WD_BUTTON_E;
				case CyEWidgetType.LinearSlider:
					return WD_LINEAR_SLIDER_E;
				case CyEWidgetType.RadialSlider:
					return WD_RADIAL_SLIDER_E;
				case CyEWidgetType.MatrixButtons:
					return WD_MATRIX_BUTTON_E;
				case CyEWidgetType.Touchpad:
					return WD_TOUCHPAD_E;
				case CyEWidgetType.Proximity:
					return WD_PROXIMITY_E;
				default:
					// This is reached for None and for any value outside the listed members,
					// including a cast integer.
					throw new ArgumentException("type");
			}
		}

		/// <summary>
		/// Macro that indicates CSD sensing mode
		/// </summary>
		const string SENSE_METHOD_CSD_E = "SENSE_METHOD_CSD_E";

		/// <summary>
		/// Macro that indicates CSX sensing mode
		/// </summary>
		const string SENSE_METHOD_CSX_E = "SENSE_METHOD_CSX_E";

		/// <summary>
		/// This macro represents two possible values: SENSE_METHOD_CSD_E or 
		/// SENSE_METHOD_CSX_E for association with thevariable that defines 
		/// Sense method for the widget
		/// </summary>
		/// <param name="mode">One of <see cref="CyESensingMode"/></param>
		/// <returns>As described in the summary</returns>
        public static string SENSE_METHOD_E(CyESensingMode mode)
		{
			// Only CSD and CSX are accepted; any other mode value throws.
			switch (mode)
			{
				case CyESensingMode.CSD:
					return SENSE_METHOD_CSD_E;
				case CyESensingMode.CSX:
					return SENSE_METHOD_CSX_E;
				default:
					throw new ArgumentException("mode");
			}
		}

		/// <summary>
		/// Macro that indicates base widget RAM structure.
		/// </summary>
		const string RAM_WD_BASE_STRUCT = "RAM_WD_BASE_STRUCT";

		/// <summary>
		/// Macro that indicates Button type widget RAM structure.
		/// </summary>
		const string RAM_WD_BUTTON_STRUCT = "RAM_WD_BUTTON_STRUCT";

		/// <summary>
		/// Macro that indicates Slider type widget RAM structure.
		/// </summary>
		const string RAM_WD_SLIDER_STRUCT = "RAM_WD_SLIDER_STRUCT";

		/// <summary>
		/// Macro that indicates Matrix button widget RAM structure.
		/// </summary>
		const string RAM_WD_MATRIX_STRUCT_FMT = "RAM_WD_{0}_MATRIX_STRUCT";
		
		/// <summary>
		/// Macro that indicates Touch pad type widget RAM structure.
		/// </summary>
		const string RAM_WD_TOUCHPAD_STRUCT_FMT = "RAM_WD_{0}_TOUCHPAD_STRUCT";

		/// <summary>
		/// Macro that indicates Proximity type widget RAM structure.
		/// </summary>
		const string RAM_WD_PROXIMITY_STRUCT = "RAM_WD_PROXIMITY_STRUCT";

		/// <summary>
		/// This macro indicates widget with specific sensing mode.
		/// Widget module implementation files for CSD and CSX sensing modes differ. 
		/// This macro helps create widget-specific RAM structures. One of the following 
		/// outcomes is expected: RAM_WD_BASE_STRUCT, RAM_WD_BUTTON_STRUCT, RAM_WD_SLIDER_STRUCT, 
		/// RAM_WD_CSD_MATRIX_STRUCT, RAM_WD_CSX_MATRIX_STRUCT, RAM_WD_CSD_TOUCHPAD_STRUCT, 
		/// RAM_WD_CSX_TOUCHPAD_STRUCT, or RAM_WD_PROXIMITY_STRUCT 
		/// </summary>
		/// <param name="type">The widget type to use</param>
		/// <param name="mode">The sensing mode to use</param>
		/// <returns>As described in the summary</returns>
		public static string RAM_WD_STRUCT(CyEWidgetType type, CyESensingMode mode)
		{
			// Every widget type added to CyEWidgetType must also be added here, in
			// GetWidgetDescription and in WD_TYPE_E, or those methods throw for it.
			switch (type)
			{
				// None maps to the base structure here, but WD_TYPE_E and POS_HISTORY_STRUCT throw
				// for None. A widget without a type can get a RAM structure but no enum macro or
				// position history.
				case CyEWidgetType.None:
					return RAM_WD_BASE_STRUCT;
				case CyEWidgetType.Button:
					return RAM_WD_BUTTON_STRUCT;
				// Linear and radial sliders share one RAM structure, so the generated code must
				// not rely on a layout that differs between them.
				case CyEWidgetType.LinearSlider:
					return RAM_WD_SLIDER_STRUCT;
				case CyEWidgetType.RadialSlider:
					return RAM_WD_SLIDER_STRUCT;
				case CyEWidgetType.MatrixButtons:
					// The sensing mode is spliced into the name, so CSD gives
					// "RAM_WD_CSD_MATRIX_STRUCT" and CSX gives "RAM_WD_CSX_MATRIX_STRUCT". Mode is
					// read only for matrix buttons and touchpads, so an unrecognised mode throws
					// only for those two types.
					return String.Format(RAM_WD_MATRIX_STRUCT_FMT, GetSensingModeString(mode));
				case CyEWidgetType.Touchpad:
					// This builds the name the same way as matrix buttons: CSX gives
					// "RAM_WD_CSX_TOUCHPAD_STRUCT".
					return String.Format(RAM_WD_TOUCHPAD_STRUCT_FMT, GetSensingModeString(mode));
				case CyEWidgetType.Proximity:
					return RAM_WD_PROXIMITY_STRUCT;
				default:
					throw new ArgumentException("type");
			}
		}

		/// <summary>
		/// Get the hungarian description for the widget type.
		/// </summary>
		/// <param name="type">The widget type to use</param>
		/// <param name="mode">The sensing mode to use</param>
		/// <returns>The description of the widget type</returns>
		public static string GetWidgetDescription(CyEWidgetType type, CyESensingMode mode)
		{
			// The returned text is descriptive only and is not a macro name, unlike the other
			// mappings in this class.
			switch (type)
			{
				case CyEWidgetType.None:
					return "Generic";
				case CyEWidgetType.Button:
					// Only buttons, matrix buttons and touchpads carry the sensing mode in their
					// description. Sliders, proximity and generic widgets ignore mode, so an
					// invalid mode does not throw for them.
					return String.Format("{0} Button", GetSensingModeString(mode));
				case CyEWidgetType.LinearSlider:
					// Both slider kinds give the same description, "Slider", so the description
					// alone cannot tell them apart.
					return "Slider";
				case CyEWidgetType.RadialSlider:
					return "Slider";
				case CyEWidgetType.MatrixButtons:
					return String.Format("{0} Matrix Buttons", GetSensingModeString(mode));
				case CyEWidgetType.Touchpad:
					return String.Format("{0} Touchpad", GetSensingModeString(mode));
				case CyEWidgetType.Proximity:
					return "Proximity";
				default:
					throw new ArgumentException("type");
			}
		}

		/// <summary>
		/// Converts the sense method enum to the hungarian string for the method.
		/// </summary>
		/// <param name="mode">The sense method enum to convert</param>
		/// <returns>The string for the sense method</returns>
		private static string GetSensingModeString(CyESensingMode mode)
		{
			// This returns the public CSD and CSX constants. Their text ends up inside generated
			// structure names and widget descriptions, so editing those constants renames the
			// generated structures.
			switch (mode)
			{
				case CyESensingMode.CSD:
					return CSD;
				case CyESensingMode.CSX:
					return CSX;
				default:
					// Callers in RAM_WD_STRUCT and GetWidgetDescription let this exception
					// propagate, so it reports "mode" even when the caller's own check was on
					// type.
					throw new ArgumentException("mode");
			}
		}
    }
}
