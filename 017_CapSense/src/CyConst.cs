/*
 * Gathers the limits and defaults used across the CapSense namespace as constants and CyRange
 * objects, plus static selector methods that pick one of them from a widget type, sensing mode,
 * hardware generation or register width. Each CyRange is built from a default followed by a lower
 * and an upper bound, as the calls that pass a matching *_DEF constant first show. The class holds
 * no changing state, and the selectors that return ranges or lists hand back the same shared
 * static instances on every call. Several selectors throw ArgumentException for combinations they
 * do not cover instead of falling back to some range. The IDAC gain helpers at the end convert
 * between gain enum values and list positions, and the two conversions mirror each other.
 */
using System;
using System.Collections.Generic;

namespace CapSense
{
	/// <summary>
	/// Class contains all common, non-changeable constants.
	/// </summary>
	public static class CyConst
	{
		/// <summary>
		/// These two are private and reached only through R_ADC_TOTAL_CHANNELS. The CSD-only range
		/// needs at least one channel, while the CapSense range allows zero, and both default to 1
		/// and stop at 10.
		/// </summary>
		private readonly static CyRange R_ADC_CSD_TOTAL_CHANNELS		=	new CyRange(1, 1, 10);
		private readonly static CyRange R_CAPSENSE_ADC_TOTAL_CHANNELS	=	new CyRange(1, 0, 10);

		/// <summary>
		/// These are electrode-count ranges per widget kind, and R_ELTD_COUNT chooses among them.
		/// For example, R_LS_RS_COUNT lets a slider have 3 to 32 electrodes starting at 5, while
		/// ranges such as (1, 1, 1) or (2, 2, 2) pin the count to a single value.
		/// </summary>
		public readonly static CyRange R_BT_COUNT				= new CyRange(1, 1, 32);
		public readonly static CyRange R_CSX_BT_TX_COUNT		= new CyRange(1, 1, 1);
		public readonly static CyRange R_LS_RS_COUNT			= new CyRange(5, 3, 32);
		public readonly static CyRange R_MB_COUNT				= new CyRange(2, 2, 16);
		public readonly static CyRange R_TP_COUNT				= new CyRange(6, 3, 16);
		public readonly static CyRange R_ISX_PROX_TX_COUNT		= new CyRange(1, 1, 1);
		public readonly static CyRange R_ISX_PROX_RX_COUNT		= new CyRange(1, 1, 1);
		public readonly static CyRange R_ISX_ENC_TX_COUNT		= new CyRange(2, 2, 2);
		public readonly static CyRange R_ISX_ENC_RX_COUNT		= new CyRange(2, 2, 2);
		public readonly static CyRange R_ISX_BUT_TX_COUNT		= new CyRange(1, 1, 1);
		public readonly static CyRange R_ISX_BUT_RX_COUNT		= new CyRange(1, 1, 1);
		public readonly static CyRange R_PROX_COUNT				= new CyRange(1, 1, 16);

		#region Constant values

		// Real number check constants
		public const double EPSILON				= 0.00001;

		// Number of scan speed frequencies
		public const int NUM_SCAN_FREQS			= 3;

		// Constants for CSD/CSX COMMON data
		public const ushort NO_TOUCH			= 0xFFFF;
		/// <summary>
		/// Each no-touch marker is the largest value of its field's type: 0xFF for the byte-wide
		/// matrix-button and CSX Z markers, and 0xFFFF for the ushort markers.
		/// </summary>
		public const byte MB_NO_TOUCH			= 0xFF;
		public const ushort CSX_X_NO_TOUCH		= 0xFFFF;
		public const ushort CSX_Y_NO_TOUCH		= 0xFFFF;
		public const byte CSX_Z_NO_TOUCH		= 0xFF;
		public const int	ROW_SENSORS_ANGLE_DEF = 270;	// Clockwise from the "3 o'clock" position

		public const int UNDEFINED_TOUCH_ID = 40;

		/// <summary>
		/// These defaults feed R_IIR_RAW_COUNT_N, R_IIR_BASELINE_N and R_ALP_COEFF below, and 128
		/// is also the upper bound of the raw-count and ALP ranges.
		/// </summary>
		public const int C_IIR_RAW_COUNT_DEF	= 128;
		public const int C_IIR_BASELINE_DEF		= 1;
		public const int C_ALP_COEFF_DEF		= 2;

		/// <summary>
		/// C# constants may refer to ones declared later in the class, so this resolves to
		/// C_CSX_FINGERS_MIN, which is 1.
		/// </summary>
		public const int C_CSX_FINGERS_DEF		= C_CSX_FINGERS_MIN;
		public const int C_CSX_FINGERS_MIN		= 1;
		public const int C_CSX_FINGERS_MAX		= 3;
		public const int C_CSX_TOUCHPAD_UNDEFINED= 128;

		/// <summary>
		/// These are ISX clock limits in kHz. R_ISX_LX_CLOCK below repeats 45, 1000 and 3000 as
		/// integer literals, so changing these constants does not change that range.
		/// </summary>
		public const double C_ISX_MODCLOCK_MIN  = 24e3; // kHz
		public const double C_ISX_LX_CLOCK_MIN_KHZ = 45.0;    // kHz
		public const double C_ISX_LX_CLOCK_DEF_KHZ = 1000.0;    // kHz
		public const double C_ISX_LX_CLOCK_MAX_KHZ = 3000.0;    // kHz

		// The constants are in kHz
		public const double C_TX_FREQ_100KHZ	= 100.0;
		public const double C_TX_FREQ_300KHZ	= 300.0;
		public const double C_TX_FREQ_1000KHZ	= 1000.0;
		public const double C_TX_FREQ_3000KHZ   = 3000.0;

		/// <summary>
		/// The default here equals the upper bound, so 128 is both the starting value and the
		/// largest allowed. The baseline coefficient below may go up to Byte.MaxValue, which is
		/// 255.
		/// </summary>
		public readonly static CyRange R_IIR_RAW_COUNT_N = new CyRange(C_IIR_RAW_COUNT_DEF, 1, C_IIR_RAW_COUNT_DEF);
		public readonly static CyRange R_IIR_BASELINE_N = new CyRange(C_IIR_BASELINE_DEF, 1, Byte.MaxValue);
		public readonly static CyRange R_ALP_COEFF = new CyRange(C_ALP_COEFF_DEF, 1, C_IIR_RAW_COUNT_DEF);
		public readonly static CyRange R_CSX_FINGERS_AVAIL = new CyRange(C_CSX_FINGERS_DEF, C_CSX_FINGERS_MIN, C_CSX_FINGERS_MAX);
		public readonly static CyRange R_ISX_LX_CLOCK = new CyRange(1000, 45, 3000);

		// Advanced Centroid constants
		public const int ADVANCED_CENTROID_MAX_TOUCHES			= 2;
		/// <summary>
		/// An absent advanced-centroid position is marked with the largest ushort, 65535.
		/// </summary>
		public const ushort ADVANCED_CENTROID_POSITION_NONE		=  UInt16.MaxValue;

		public const string C_WIDGET_NAME_DEF = "WD";
		public const int C_WIDGET_NAME_MAX_LENGTH = 16;

		/// <summary>
		/// A new widget starts with no type, CSD sensing and block CSD0.
		/// </summary>
		public const CyEWidgetType C_WIDGET_TYPE_DEF = CyEWidgetType.None;
		public const CyESensingMode C_SENSING_MODE_DEF = CyESensingMode.CSD;
		public const CyECsdBlock C_CSD_BLOCK_DEF = CyECsdBlock.CSD0;

		/// <summary>
		/// Name by silicon specification C_WIDGET_COUNT equals to "valueof (C_MAX_PPC_NUMBER - 1)". 
		/// </summary>
		public const int C_WIDGET_COUNT_MAX = 126;
		public const int C_CSX_MATRIX_BUTTONS_NODES_MAX = 32;

		public const int C_MULTIPHASE_TX_COUNT_MIN = 4;

		/// <summary>
		/// Range of Finger capacitance parameter.
		/// </summary>
		private readonly static List<double> C_FINGER_CAP_VALUES_HW= new List<double>() {0.02, 0.04, 0.08, 0.16, 0.32, 0.64, 1.28, 2.56, 5.12, 10.24, 20.48};
		/// <summary>
		/// These are the two finger-capacitance lists that C_FINGER_CAP_VALUES returns. The first
		/// doubles at each step from 0.02 to 20.48; this one rises by 0.1 from 0.1 to 1.0, the same
		/// ends as C_FINGER_CAP_MIN and C_FINGER_CAP_MAX.
		/// </summary>
		private readonly static List<double> C_FINGER_CAP_VALUES_TH= new List<double>() {0.1, 0.2, 0.3, 0.4, 0.5, 0.6, 0.7, 0.8, 0.9, 1.0};
		
		/// <summary>
		/// The default 0.16 is an entry of the doubling list but falls between two entries of the
		/// 0.1-step list.
		/// </summary>
		public const double C_FINGER_CAP_DEF	= 0.16f;
		public const double C_FINGER_CAP_MIN	= 0.1f;
		public const double C_FINGER_CAP_MAX	= 1.0;
		
		public const double C_FINGER_CAP_FACTOR = 50.0;

		/// <summary>
		/// This converts picofarads to femtofarads: 1 pF is 1000 fF, so the 0.16 default becomes
		/// 160.
		/// </summary>
		public const int C_FINGER_CAP_PF_IN_FF = 1000;

		public const bool C_DIPLEXING_DEF = false;

		/// <summary>
		/// This uses C_NUM_TARGETS_DEF, declared further down, which gives a default of 4 within 2
		/// to 1024.
		/// </summary>
		public readonly static CyRange R_NUM_TARGETS = new CyRange(C_NUM_TARGETS_DEF, 2, 1024);

		public const int C_MAX_POS_DEF		= 100;
		public const int C_MAX_X_POS_DEF	= 100;
		public const int C_MAX_Y_POS_DEF	= 100;
		/// <summary>
		/// These are the position resolution ranges. X and Y may go up to 0x3FFF (16383), while the
		/// single-axis range stops at 1024, and all three start at 100.
		/// </summary>
		public readonly static CyRange R_MAX_POS		= new CyRange(C_MAX_POS_DEF,	1, 1024);
		public readonly static CyRange R_MAX_X_POS		= new CyRange(C_MAX_X_POS_DEF,	1, 0x3FFF);
		public readonly static CyRange R_MAX_Y_POS		= new CyRange(C_MAX_Y_POS_DEF,	1, 0x3FFF);

		public const CyEPositionFilter C_POSITION_FILTER_DEF = CyEPositionFilter.None;

		public readonly static CyRange R_NUM_CENTROIDS		= new CyRange(1, 1, 3);

		public const bool C_MULTIPHASE_TX_DEF = false;

		public const int C_NUM_TARGETS_DEF = 4; // 1scan,2 scan,3scan,4scan

		public const double C_SENSE_CLOCK_FREQ_DEF = -1; // sense clock freq - will be calculated (dynamic).
		public const double C_CSX_TX_CLOCK_FREQ_DEF = C_TX_FREQ_300KHZ; // CSX only - TX frequency
		public const double C_ISX_TX_CLOCK_FREQ_DEF = C_TX_FREQ_1000KHZ; // ISX only - TX frequency

		///
		/// ADC
		///
		public const CyEScanResolution C_SCAN_RESOLUTION_DEF = CyEScanResolution._12; 

		/// <summary>
		/// The conversion count defaults to 100 and may reach 0xFFFF (65535), the ushort limit.
		/// </summary>
		public const int C_NUM_CONVERSIONS = 100;
		public readonly static CyRange R_NUM_CONVERSIONS = new CyRange(C_NUM_CONVERSIONS, 1, 0xFFFF);

		#endregion

		#region Thresholds

		public const int C_FINGER_TH_DEF				=  100;
		public const int C_PROX_TH_DEF					=  100;
		public const int C_PROX_TOUCH_TH_DEF			=  200;
		public const int C_NOISE_TH_DEF					=  40;
		public const int C_NEG_NOISE_TH_DEF				=  40;
		public const int C_LOW_BSLN_RESET_DEF			=  30; // 1%
		public const int C_BSLN_RESET_DEF				=  1000; // 1%
		public const int C_BSLN_UPDATE_TH_DEF			=  100;
		public const int C_HYSTERESIS_REGULAR_DEF		=  10;
		public const int C_HYSTERESIS_PROX_DEF			=  15;
		public const int C_ON_DEBOUNCE_DEF				=  3;
		public const int C_OFF_DEBOUNCE_DEF				=  3;
		public const int C_ALP_ON_THRESHOLD_DEF			= 60;  // 1%
		public const int C_ALP_OFF_THRESHOLD_DEF		= 20;  // 1%
		public const uint C_VELOCITY_DEF				= 2500;

		/// <summary>
		/// Each threshold with an 8-bit and a 16-bit variant keeps one default but caps at 255 or
		/// 65535. R_FINGER_TH, R_PROX_TOUCH_TH and R_LOW_BSLN_RESET pick the variant from the
		/// register size, so a value above 255 that is valid at 16 bits falls outside the 8-bit
		/// range.
		/// </summary>
		public readonly static CyRange R_FINGER_TH_8BIT				= new CyRange(C_FINGER_TH_DEF, 0, 255);
		public readonly static CyRange R_FINGER_TH_16BIT			= new CyRange(C_FINGER_TH_DEF, 0, 65535);
		public readonly static CyRange R_PROX_TOUCH_TH_8BIT			= new CyRange(C_PROX_TOUCH_TH_DEF, 0, 255);
		public readonly static CyRange R_PROX_TOUCH_TH_16BIT		= new CyRange(C_PROX_TOUCH_TH_DEF, 0, 65535);
		public readonly static CyRange R_NOISE_TH					= new CyRange(C_NOISE_TH_DEF, 0, 255);
		public readonly static CyRange R_NEG_NOISE_TH				= new CyRange(C_NEG_NOISE_TH_DEF, 0, 255);
		public readonly static CyRange R_LOW_BSLN_RESET_8BIT		= new CyRange(C_LOW_BSLN_RESET_DEF, 0, 255);
		public readonly static CyRange R_LOW_BSLN_RESET_16BIT		= new CyRange(C_LOW_BSLN_RESET_DEF, 0, 65535);
		/// <summary>
		/// The low-baseline reset ranges above allow 0, but the baseline reset count starts at 1.
		/// </summary>
		public readonly static CyRange R_BSLN_RESET					= new CyRange(C_BSLN_RESET_DEF, 1, 65535);
		public readonly static CyRange R_BSLN_UPDATE_TH				= new CyRange(C_BSLN_UPDATE_TH_DEF, 0, 255);
		public readonly static CyRange R_HYSTERESIS					= new CyRange(C_HYSTERESIS_REGULAR_DEF, 0, 255);
		/// <summary>
		/// Both debounce counts start at 1, so zero scans is not allowed.
		/// </summary>
		public readonly static CyRange R_ON_DEBOUNCE				= new CyRange(C_ON_DEBOUNCE_DEF, 1, 255);
		public readonly static CyRange R_OFF_DEBOUNCE				= new CyRange(C_OFF_DEBOUNCE_DEF, 1, 255);

		#endregion

		#region Position filters

		/// <summary>
		/// The IIR coefficient range writes its default as the literal 128 rather than through
		/// C_IIR_FILTER_COEFF_DEF.
		/// </summary>
		public readonly static CyRange R_IIR_FILTER_COEFF				= new CyRange(128, 1, 255);
		public const int C_IIR_FILTER_COEFF_DEF		= 128;
		public const bool C_MEDIAN_FILTER_DEF		= false;
		public const bool C_IIR_FILTER_DEF			= false;
		public const bool C_AVERAGE_FILTER_DEF		= false;
		public const bool C_JITTER_FILTER_DEF		= false;
		public const bool C_AIIR_FILTER_DEF			= false;

		/// <summary>
		/// All adaptive-IIR limits span 1 to 255, a single byte with zero excluded.
		/// </summary>
		public readonly static CyRange R_AIIR_POS_MOVE_TH				= new CyRange(3, 1, 255);
		public const int C_AIIR_POS_MOVE_TH_DEF = 3;

		public readonly static CyRange R_AIIR_POS_SLOW_MOVE_TH				= new CyRange(3, 1, 255);
		public const int C_AIIR_POS_SLOW_MOVE_TH_DEF = 7;

		public readonly static CyRange R_AIIR_POS_FAST_MOVE_TH				= new CyRange(7, 1, 255);
		public const int C_AIIR_POS_FAST_MOVE_TH_DEF = 12;

		public readonly static CyRange R_AIIR_COEFF_MAX_LIMIT				= new CyRange(60, 1, 255);
		public const int C_AIIR_COEFF_MAX_LIMIT_DEF = 60;

		public readonly static CyRange R_AIIR_COEFF_MIN_LIMIT				= new CyRange(1, 1, 255);
		public const int C_AIIR_COEFF_MIN_LIMIT_DEF = 1;

		/// <summary>
		/// The coefficient divisor defaults to 64, just above the default maximum coefficient limit
		/// of 60.
		/// </summary>
		public readonly static CyRange R_AIIR_COEFF_DIVISOR				= new CyRange(64, 1, 255);
		public const int C_AIIR_COEFF_DIVISOR_DEF = 64;

		#endregion // Position filters

		#region CSD specific

		public const bool C_BALLISTIC_MULTIPLIER_DEF	= false;

		/// <summary>
		/// A new widget uses the 3x3 CSD centroid by default.
		/// </summary>
		public const CyECentroidType C_CENTROID_TYPE_DEF				= CyECentroidType.Csd3x3;

		/// <summary>
		/// The cross-coupling position threshold may be 0, unlike most ranges in this region, which
		/// start at 1.
		/// </summary>
		public readonly static CyRange R_CROSS_COUPLING_POS_TH			= new CyRange(5, 0, 255);
		public const int C_CROSS_COUPLING_POS_TH_DEF = 5;

		public const bool C_EDGE_CORRECTION_DEF			= true;
		/// <summary>
		/// The edge-correction position values span 1 to 65535, and both default to 100.
		/// </summary>
		public readonly static CyRange R_EDGE_VIRTUAL_SNS_POS			= new CyRange(100, 1, 65535);
		public const int C_EDGE_VIRTUAL_SNS_POS_DEF = 100;
		public readonly static CyRange R_EDGE_PENULTIMATE				= new CyRange(100, 1, 65535);
		public const int C_EDGE_PENULTIMATE_DEF = 100;

		public const bool C_TWO_FINGER_DETECTION_DEF	= false;

		/// <summary>
		/// The ballistic defaults are stored as byte, which covers each range's whole 1 to 255
		/// span.
		/// </summary>
		public readonly static CyRange R_BALLISTIC_ACCELERATION_COEFF	= new CyRange(9, 1, 255);
		public const byte C_BALLISTIC_ACCELERATION_COEFF= 9;
		public readonly static CyRange R_BALLISTIC_SPEED_COEFF			= new CyRange(2, 1, 255);
		public const byte C_BALLISTIC_SPEED_COEFF		= 2;
		public readonly static CyRange R_BALLISTIC_DIVISOR_VALUE		= new CyRange(4, 1, 255);
		public const byte C_BALLISTIC_DIVISOR_VALUE_DEF = 4;
		public readonly static CyRange R_BALLISTIC_SPEED_TH_X			= new CyRange(3, 1, 255);
		public const byte C_BALLISTIC_SPEED_TH_X_DEF	= 3;
		public readonly static CyRange R_BALLISTIC_SPEED_TH_Y			= new CyRange(4, 1, 255);
		public const byte C_BALLISTIC_SPEED_TH_Y_DEF	= 4;

		/// <summary>
		/// Every IDAC range below starts at the default 32. The modulator ranges start at 1, while
		/// the compensation, CSX and ISX ranges start at 0. Most stop at 127, and the two CSDv1
		/// modulator variants stop at 250 and 255.
		/// </summary>
		public const int C_IDAC_VALUE_DEF				= 32;
		public readonly static CyRange R_IDAC_MOD					    = new CyRange(C_IDAC_VALUE_DEF, 1, 127);
        public readonly static CyRange R_IDAC_MOD_CSDV1					= new CyRange(C_IDAC_VALUE_DEF, 1, 250);
        public readonly static CyRange R_IDAC_MOD_CSDV1VER2             = new CyRange(C_IDAC_VALUE_DEF, 1, 255);
        public readonly static CyRange R_IDAC_MOD_CSDV2					= new CyRange(C_IDAC_VALUE_DEF, 1, 127);
        
        public readonly static CyRange R_IDAC_COMP						= new CyRange(C_IDAC_VALUE_DEF, 0, 127);
		/// <summary>
		/// These two are private and reached through R_IDAC_CSX, which gives a maximum of 127 on
		/// CSDv2 and 255 otherwise.
		/// </summary>
		private readonly static CyRange R_IDAC_CSX_V1					= new CyRange(C_IDAC_VALUE_DEF, 0, 255);
		private readonly static CyRange R_IDAC_CSX_V2					= new CyRange(C_IDAC_VALUE_DEF, 0, 127);
		public readonly static CyRange R_IDAC_ISX						= new CyRange(C_IDAC_VALUE_DEF, 0, 127);

		/// <summary>
		/// Because the field is static readonly, only the reference is fixed, so every reader
		/// shares this one object.
		/// </summary>
		public readonly static CyIdac C_IDAC_DEF						= new CyIdac();

		/// <summary>
		/// There is one default gain for CSDv1, while CSDv2 has separate CSD and CSX defaults,
		/// which GetDefaultIdacGainIndex chooses between.
		/// </summary>
		public const CyEIdacGainV1Prop C_IDAC_GAIN_V1_DEF	= CyEIdacGainV1Prop._1200;
		public const CyEIdacGainV2Prop C_IDAC_GAIN_V2_CSD_DEF = CyEIdacGainV2Prop._2400;
		public const CyEIdacGainV2Prop C_IDAC_GAIN_V2_CSX_DEF = CyEIdacGainV2Prop._300;

		public const CyEIdacGainV2Prop C_IDAC_GAIN_V2_VER2_MISSING_VALUE = CyEIdacGainV2Prop._1200;

		/// <summary>
		/// These are generic gesture ranges named after their bounds; in the first three the
		/// default equals the lower bound.
		/// </summary>
		public readonly static CyRange R_GES_0_255						= new CyRange(0, 0, 255);
		public readonly static CyRange R_GES_1_255						= new CyRange(1, 1, 255);
		public readonly static CyRange R_GES_1_65535					= new CyRange(1, 1, 65535);
		public readonly static CyRange R_GES_EDGE_SWIPE_ANGLE			= new CyRange(1, 1, 90);
		public readonly static CyRange R_GES_F2_SETTLING_TIME			= new CyRange(3, 1, 255);

		#endregion CSD specific

		#region Gestures

		/// <summary>
		/// These are gesture defaults in the unit noted on each line, and no range in this class is
		/// tied to them.
		/// </summary>
		public const int F1_Click_XMaxPosDisplacement_DEF		= 30; //mm/10
		public const int F1_Click_YMaxPosDisplacement_DEF		= 30; //mm/10
		public const int F1_Click_MaxPosDisplacement_DEF		= 30; //mm/10
		public const int F1_Click_MaxRadius_DEF					= 20; //mm/10
		public const int F1_Click_MaxDisplacement_DEF			= 20; //mm/10
		public const int F1_Click_MinTouchInterval_DEF			= 10; //mSec
		public const int F1_Click_MaxTouchInterval_DEF			= 1000; //mSec
		public const int F1_Click_MinTouchDuration_DEF			= 10; //mSec
		public const int F1_Click_MaxTouchDuration_DEF			= 1000; //mSec

		public const int F2_Click_MinTouchDuration_DEF			= 100; //mSec
		public const int F2_Click_MaxTouchDuration_DEF			= 1000; //mSec

		/// <summary>
		/// Scrolling has four stages whose thresholds and steps grow. For one finger, X and Y
		/// thresholds rise 20, 24, 30, 40 with steps of 3, 5, 7, 9 tenths of a mm, while
		/// PosThreshold stays at 20. For two fingers, PosThreshold rises with X and Y.
		/// </summary>
		public const int F1_Scroll_Debounce_DEF					= 3; //scans
		public const int F1_Scroll_XPosThreshold1_DEF			= 20; //mm/10
		public const int F1_Scroll_YPosThreshold1_DEF			= 20; //mm/10
		public const int F1_Scroll_PosThreshold1_DEF			= 20; //mm/10
		public const int F1_Scroll_ScrollStep1_DEF				= 3; //0.1 mm
		public const int F1_Scroll_XPosThreshold2_DEF			= 24; //mm/10
		public const int F1_Scroll_YPosThreshold2_DEF			= 24; //mm/10
		public const int F1_Scroll_PosThreshold2_DEF			= 20; //mm/10
		public const int F1_Scroll_ScrollStep2_DEF				= 5; //0.1 mm
		public const int F1_Scroll_XPosThreshold3_DEF			= 30; //mm/10
		public const int F1_Scroll_YPosThreshold3_DEF			= 30; //mm/10
		public const int F1_Scroll_PosThreshold3_DEF			= 20; //mm/10
		public const int F1_Scroll_ScrollStep3_DEF				= 7; //0.1 mm
		public const int F1_Scroll_XPosThreshold4_DEF			= 40; //mm/10
		public const int F1_Scroll_YPosThreshold4_DEF			= 40; //mm/10
		public const int F1_Scroll_PosThreshold4_DEF			= 20; //mm/10
		public const int F1_Scroll_ScrollStep4_DEF				= 9; //0.1 mm

		public const int F1_ScrollInt_XPosThreshold_DEF			= 50; //mm/10
		public const int F1_ScrollInt_YPosThreshold_DEF			= 50; //mm/10
		public const int F1_ScrollInt_PosThreshold_DEF			= 50; //mm/10
		public const CyEInertialScrollCountLevelOptions F1_ScrollInt_CountLevel_DEF	= CyEInertialScrollCountLevelOptions.Inert_Low;

		// F2 Scroll
		public const int F2_Scroll_Debounce_DEF					= 3; //scans
		public const int F2_Scroll_XPosThreshold1_DEF			= 20; //mm/10
		public const int F2_Scroll_YPosThreshold1_DEF			= 20; //mm/10
		public const int F2_Scroll_PosThreshold1_DEF			= 20; //mm/10
		public const int F2_Scroll_ScrollStep1_DEF				= 3; //0.1 mm
		public const int F2_Scroll_XPosThreshold2_DEF			= 24; //mm/10
		public const int F2_Scroll_YPosThreshold2_DEF			= 24; //mm/10
		public const int F2_Scroll_PosThreshold2_DEF			= 24; //mm/10
		public const int F2_Scroll_ScrollStep2_DEF				= 5; //0.1 mm
		public const int F2_Scroll_XPosThreshold3_DEF			= 30; //mm/10
		public const int F2_Scroll_YPosThreshold3_DEF			= 30; //mm/10
		public const int F2_Scroll_PosThreshold3_DEF			= 30; //mm/10
		public const int F2_Scroll_ScrollStep3_DEF				= 7; //0.1 mm
		public const int F2_Scroll_XPosThreshold4_DEF			= 40; //mm/10
		public const int F2_Scroll_YPosThreshold4_DEF			= 40; //mm/10
		public const int F2_Scroll_PosThreshold4_DEF			= 40; //mm/10
		public const int F2_Scroll_ScrollStep4_DEF				= 9; //0.1 mm

		public const int F2_ScrollInt_XPosThreshold_DEF			= 50; //mm/10
		public const int F2_ScrollInt_YPosThreshold_DEF			= 50; //mm/10
		public const int F2_ScrollInt_PosThreshold_DEF			= 50; //mm/10
		public const CyEInertialScrollCountLevelOptions F2_ScrollInt_CountLevel_DEF	= CyEInertialScrollCountLevelOptions.Inert_Low;

		// F1 Flick
		public const int F1_Flick_XPosThreshold_DEF				= 20; //mm/10
		public const int F1_Flick_YPosThreshold_DEF				= 20; //mm/10
		public const int F1_Flick_PosThreshold_DEF				= 20; //mm/10
		public const int F1_Flick_MaxSampleInterval_DEF			= 80;  // ms

		// F1 EdgeSwipe
		public const int F1_EdgeSwipe_PosThreshold_DEF			= 100;  // mm/10
		public const int F1_EdgeSwipe_DetectionTime_DEF			= 100;  // ms
		public const int F1_EdgeSwipe_TimeoutInterval_DEF		= 2000;  // ms
		public const int F1_EdgeSwipe_TopAngleThreshold_DEF		= 45;  // deg
		public const int F1_EdgeSwipe_BottomAngleThreshold_DEF	= 45;  // deg
		public const int F1_EdgeSwipe_DisamRegionWidth_DEF		= 5; // mm/10

		// F2 Zoom
		public const int F2_Zoom_XPosThreshold_DEF				= 8; //mm/10
		public const int F2_Zoom_YPosThreshold_DEF				= 8; //mm/10
		public const int F2_Zoom_PosThreshold_DEF				= 8; //mm/10
		public const int F2_Zoom_Debounce_DEF					= 3; //scans
		public const int F2_Zoom_ScrollZoomDebounce_DEF         = 5; //scans

		// F1 Rotate
		public const int F1_Rotate_RotateDebounce_DEF			= 0; //scans
		public const int F1_Rotate_PosThreshold_DEF				= 8; //mm/10

		#endregion

		#region Methods

		/// <summary>
		/// Without CapSense support the ADC channel count must be 1 to 10, and with it 0 to 10 is
		/// allowed; both default to 1.
		/// </summary>
		public static CyRange R_ADC_TOTAL_CHANNELS(bool isCapSenseSupported) 
        {
            if (!isCapSenseSupported)
            {
                return R_ADC_CSD_TOTAL_CHANNELS;
            }
            else
            {
                return R_CAPSENSE_ADC_TOTAL_CHANNELS;
            }
		}

		/// <summary>
		/// This returns the allowed electrode count for one electrode set of a widget, where kind
		/// separates rows from columns. Mode and kind matter only for buttons, proximity and the
		/// encoder branch; sliders, matrix buttons and touchpads ignore both. For example, a CSX
		/// button's Row set gets R_CSX_BT_TX_COUNT, fixed at 1.
		/// </summary>
		public static CyRange R_ELTD_COUNT(CyEWidgetType type, CyESensingMode mode, 
			CyEElectrodeKind kind)
		{
			switch (type)
			{
				case CyEWidgetType.Button:
					// CSD and CSX buttons share the 1 to 32 range for their None or Column
					// electrodes.
					if (mode == CyESensingMode.CSD || mode == CyESensingMode.CSX)
					{
						if (kind == CyEElectrodeKind.None || kind == CyEElectrodeKind.Column)
						{
							return R_BT_COUNT;
						}
						else if (kind == CyEElectrodeKind.Row)
						{
							return R_CSX_BT_TX_COUNT;
						}
						else
						{
							throw new ArgumentException("R_ELTD_COUNT Button kind");
						}
					}
					else
					{
						// Any mode other than CSD or CSX lands here. Only Column and Row are
						// accepted, so None throws, unlike in the CSD/CSX branch.
						switch (kind)
						{
							case (CyEElectrodeKind.Column):
								return R_ISX_BUT_RX_COUNT;
							case (CyEElectrodeKind.Row):
								return R_ISX_BUT_TX_COUNT;
							default:
								throw new ArgumentException("R_ELTC_COUNT button kind");
						}
					}
				case CyEWidgetType.LinearSlider:
				case CyEWidgetType.RadialSlider:
					return R_LS_RS_COUNT;
				case CyEWidgetType.MatrixButtons:
					return R_MB_COUNT;
				case CyEWidgetType.Touchpad:
					return R_TP_COUNT;
				case CyEWidgetType.Proximity:
					// Only CSD and ISX are handled for proximity, and CSX or any other mode
					// throws.
					switch (mode)
					{
						// CSD proximity ignores kind and allows 1 to 16 electrodes.
						case CyESensingMode.CSD:
							return R_PROX_COUNT;
						case CyESensingMode.ISX:
							if (kind == CyEElectrodeKind.None || kind == CyEElectrodeKind.Column)
							{
								return R_ISX_PROX_RX_COUNT;
							}
							else if (kind == CyEElectrodeKind.Row)
							{
								return R_ISX_PROX_TX_COUNT;
							}
							else
							{
								throw new ArgumentException("R_ELTD_COUNT Proximity kind");
							}
						default:
							throw new ArgumentException("R_ELTD_COUNT mode");
					}
				// EncoderDial and every widget type not listed above get the fixed two-electrode
				// encoder ranges, and the mode is not checked here.
				case CyEWidgetType.EncoderDial:
				default:
					if (kind == CyEElectrodeKind.None || kind == CyEElectrodeKind.Column)
					{
						return R_ISX_ENC_RX_COUNT;
					}
					else if (kind == CyEElectrodeKind.Row)
					{
						return R_ISX_ENC_TX_COUNT;
					}
					else
					{
						throw new ArgumentException("R_ELTD_COUNT Proximity kind");
					}
			}
		}

		/// <summary>
		/// This returns the shared list itself, so a change a caller makes to it shows up in every
		/// later call. Manual and SmartSenseAuto get the 0.1-step list, SmartSenseManual gets the
		/// doubling list, and any other mode throws.
		/// </summary>
		public static List<double> C_FINGER_CAP_VALUES(CyECsdTuningMode mode)
		{
			switch (mode)
			{
				case CyECsdTuningMode.Manual:
				case CyECsdTuningMode.SmartSenseAuto:
					return C_FINGER_CAP_VALUES_TH;
				case CyECsdTuningMode.SmartSenseManual:
					return C_FINGER_CAP_VALUES_HW;
				default:
					throw new ArgumentException("C_FINGER_CAP_VALUES mode");
			}
		}

		/// <summary>
		/// A proximity sensor gets a hysteresis of 15 and any other kind gets 10.
		/// </summary>
		public static int C_HYSTERESIS_DEF(CyESensorProxKind kind)
		{
			return (kind == CyESensorProxKind.Proximity) ? C_HYSTERESIS_PROX_DEF : C_HYSTERESIS_REGULAR_DEF;
		}

		/// <summary>
		/// Any size other than 8 bits falls to the 16-bit range, and R_PROX_TOUCH_TH and
		/// R_LOW_BSLN_RESET follow the same rule.
		/// </summary>
		public static CyRange R_FINGER_TH(CyEThresholdSize thSize)
		{
			return (thSize == CyEThresholdSize.ThresholdSize_8bits) ? R_FINGER_TH_8BIT : R_FINGER_TH_16BIT;
		}

		public static CyRange R_PROX_TOUCH_TH(CyEThresholdSize thSize)
		{
			return (thSize == CyEThresholdSize.ThresholdSize_8bits) ? R_PROX_TOUCH_TH_8BIT : R_PROX_TOUCH_TH_16BIT;
		}

		public static CyRange R_LOW_BSLN_RESET(CyEBaselineResetSize resetSize)
		{
			return (resetSize == CyEBaselineResetSize.BaselineResetSize_8bits) ? R_LOW_BSLN_RESET_8BIT : R_LOW_BSLN_RESET_16BIT;
		}

		/// <summary>
		/// The default depends on the reset method: baseline-based gives 30, sample-based gives
		/// 1000, and any other method gives 0 rather than throwing.
		/// </summary>
		public static int REG_LOW_BSLN_RESET_DEF(CyESensorAutoResetMethod method)
		{
			switch (method)
			{
				case CyESensorAutoResetMethod.BaselineBased:
					return C_LOW_BSLN_RESET_DEF;
				case CyESensorAutoResetMethod.SampleBased:
					return C_BSLN_RESET_DEF;
				default:
					return 0;
			}
		}

		public static CyRange R_IDAC_CSX(bool isCsdV2)
		{
			return isCsdV2 ? R_IDAC_CSX_V2 : R_IDAC_CSX_V1;
		}

		/// <summary>
		/// CSD always gets the 0 to 127 compensation range whatever isCsdV2 is, ISX gets 0 to 127,
		/// and only CSX depends on the hardware generation. An unknown mode throws.
		/// </summary>
		public static CyRange R_IDAC(CyESensingMode mode, bool isCsdV2)
		{
			switch (mode)
			{
				case CyESensingMode.CSD:
					return R_IDAC_COMP;
				case CyESensingMode.CSX:
					return R_IDAC_CSX(isCsdV2);
				case CyESensingMode.ISX:
					return R_IDAC_ISX;
				default:
					throw new ArgumentException("R_IDAC mode");
			}
		}

        /// <summary>
        /// The CSDv2 flag is checked first and wins over isCsdV1Ver1, giving 1 to 127. Otherwise
        /// the first CSDv1 version gets 1 to 250 and the later one 1 to 255.
        /// </summary>
        public static CyRange R_IDAC_CSD(bool isCsdV2, bool isCsdV1Ver1)
        {
            if (isCsdV2)
            {
                return R_IDAC_MOD_CSDV2;
            }
            else if (isCsdV1Ver1)
            {
                return R_IDAC_MOD_CSDV1;
            }
            else
            {
                return R_IDAC_MOD_CSDV1VER2;
            }
        }

		/// <summary>
		/// Without CSDv2 the default index is always 0. With it, CSD mode uses the _2400 default
		/// and every other mode, ISX included, uses the _300 CSX default, which is then turned into
		/// a list position.
		/// </summary>
		public static int GetDefaultIdacGainIndex(bool isCsdV2, bool isCsdV2Ver2, CyESensingMode mode)
		{
			return isCsdV2 ? GetIdacGainIndexFromValue(mode == CyESensingMode.CSD ? C_IDAC_GAIN_V2_CSD_DEF : C_IDAC_GAIN_V2_CSX_DEF, isCsdV2Ver2) : 0;
		}

		/// <summary>
		/// This converts an enum value to its list position. On non-Ver2 hardware, enum slots above
		/// 4 shift down by one, so slots 4 and 5 both give index 4. For example, slot 6 gives index
		/// 5 on non-Ver2 and 6 on Ver2.
		/// </summary>
		public static int GetIdacGainIndexFromValue(CyEIdacGainV2Prop value, bool isCsdV2Ver2)
		{
			int index = (int)value;

			if (!isCsdV2Ver2 && index > 4)
			{
				--index;
			}

			return index;
		}

		/// <summary>
		/// This is the inverse of GetIdacGainIndexFromValue. On non-Ver2, any index from 4 up adds
		/// one, so index 4 gives slot 5, slot 4 is never produced, and every other slot
		/// round-trips. The cast does not range-check the result.
		/// </summary>
		public static CyEIdacGainV2Prop GetIdacGainValueFromIndex(int indexValue, bool isCsdV2Ver2)
		{
			if (!isCsdV2Ver2 && (indexValue >= 4))
			{
				++indexValue;
			}

			return (CyEIdacGainV2Prop)indexValue;
		}
		#endregion
	}
}
