using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace CapSense
{
    /// <summary>
    /// Central table of defaults, limits and ranges for widget configuration. The CyRange fields
    /// are shared static instances, and several helpers return the same instance to every caller.
    /// </summary>
    public static class CyConst
    {
        /** Universal constant for use in C# code*/
        public const double EPSILON = 0.00001;
        /** The number of frequency scan settings in SmartSense*/
        public const int NUM_SCAN_FREQS = 3;
        /** Constant for 16- and 32-bit touch postion = ULONG_MAX*(2^n – 1)	*/
        public const ushort NO_TOUCH = 0xFFFF;     // 65535
        /** Constant for 8-bit touch postion = ULONG_MAX*(2^n – 1)	*/
        public const byte MB_NO_TOUCH = 0xFF;          // 255
        /** Constant for CSX Touchpad X axis */
        public const ushort CSX_X_NO_TOUCH = 0xFFFF;
        /** Constant for CSX Touchpad Y axis */
        public const ushort CSX_Y_NO_TOUCH = 0xFFFF;
        /** Constant for CSX Touchpad Z axis */
        public const byte CSX_Z_NO_TOUCH = 0xFF;   
        /** Constant for angle between Rows and Y axis in RS and TP */
        public const int ROW_SENSORS_ANGLE_DEF = 270;
        /** Undefined touch ID*/
        public const int UNDEFINED_TOUCH_ID = 40;
        // Filter Settings
        /** Default value of IIR filter number of samples */
        public const int C_IIR_RAW_COUNT_DEF = 128;
        /** Default value of IIR filter number of bits for Baseline */
        public const int C_IIR_BASELINE_DEF = 1;
        /*! Default value of ALP filter number of bits for Baseline */
        public const int C_ALP_COEFF_DEF = 2;

        /** Default CSX fingers */
        public const int C_CSX_FINGERS_DEF = 1;
        /** Minimum CSX fingers */
        public const int C_CSX_FINGERS_MIN = 1;
        /** Maximum CSX fingers */
        public const int C_CSX_FINGERS_MAX = 3;
        /** Undefined touchpad size */
        public const int C_CSX_TOUCHPAD_UNDEFINED = 128;
        /** ISX min modulator clock value */
        public const double C_ISX_MODCLOCK_MIN = 24000.0;
        /** 100KHz*/
        public const double C_TX_FREQ_100KHZ = 100.0;
        /** 300KHz*/
        public const double C_TX_FREQ_300KHZ = 300.0;
        /** 1000KHz*/
        public const double C_TX_FREQ_1000KHZ = 1000.0;
        /** 3000KHz*/
        public const double C_TX_FREQ_3000KHZ = 3000.0;

        /** Advanced Centroid points per axis = 2 and its neighbors*/
        public const int ADVANCED_CENTROID_MAX_TOUCHES = 2;
        /** Advanced centroid position none */
        public const ushort ADVANCED_CENTROID_POSITION_NONE = 65535;
        
        // General constants for widget
        /** Default widget name */
        public const string C_WIDGET_NAME_DEF = "WD";
        /** Maximum widget name length*/
        public const int C_WIDGET_NAME_MAX_LENGTH = 16;
        /** Default widget type */
        public const CyEWidgetType C_WIDGET_TYPE_DEF = CyEWidgetType.None;
        /** Default sensing mode */
        public const CyESensingMode C_SENSING_MODE_DEF = CyESensingMode.CSD;
        /** Default CSD block */
        public const CyECsdBlock C_CSD_BLOCK_DEF = CyECsdBlock.CSD0;
        /** The widget count maximum*/
        public const int C_WIDGET_COUNT_MAX = 126;
        /** CSX Buttons nodes maximum*/
        public const int C_CSX_MATRIX_BUTTONS_NODES_MAX = 32;
        /** Minimum value of Tx count for the multiphase TX CSX mode */
        public const int C_MULTIPHASE_TX_COUNT_MIN = 4;
        // Design Settings
        /** Default value of finger capacitance*/
        public const double C_FINGER_CAP_DEF = 0.16f;
        /** Minimum value of finger capacitance*/
        public const double C_FINGER_CAP_MIN = 0.1f;
        /** Maximum value of finger capacitance*/
        public const double C_FINGER_CAP_MAX = 1;
        /** Conversation factor for Finger Capacitance in new parameters file*/
        public const double C_FINGER_CAP_FACTOR = 50.0;   // to store cap in parameters file
        /** pF per fF*/
        public const int C_FINGER_CAP_PF_IN_FF = 1000;
        /// <summary>
        /// Default for the diplexing option; it is off until the user turns it on.
        /// </summary>
        public const bool C_DIPLEXING_DEF = false;
        /** Default value of the largest position of the sensor for 8-bit resolution */
        public const int C_MAX_POS_DEF = 100;
        /** Default value of the largest X position of the sensor */
        public const int C_MAX_X_POS_DEF = 100;
        /** Default value of the largest Y position of the sensor */
        public const int C_MAX_Y_POS_DEF = 100;
        /** Default position filter */
        public const CyEPositionFilter C_POSITION_FILTER_DEF = CyEPositionFilter.None;
        /** Default Multiphase Tx */
        public const bool C_MULTIPHASE_TX_DEF = false;
        /** Not Defined Value*/
        public const double C_SENSE_CLOCK_FREQ_DEF = -1;
        /** Default CSX Tx Clock Frequency = 300kHz*/
        public const double C_CSX_TX_CLOCK_FREQ_DEF = 300;
        /** Default ISX Tx Clock Frequency = 1000kHz*/
        public const double C_ISX_TX_CLOCK_FREQ_DEF = 1000;
        /** Default Scan Resolution*/
        public const CyEScanResolution C_SCAN_RESOLUTION_DEF = CyEScanResolution._12;
        /** Number of successive conversions over the sensor that have to be done to determine touch detection */
        public const int C_NUM_CONVERSIONS = 100;
        /** Default value of the finger threshold*/
        public const int C_FINGER_TH_DEF = 100;
        /** Default Value of the proximity and touching threshold required to detect an approach and touch*/
        public const int C_PROX_TH_DEF = 100;
        /** Default Value of the proximity and touching threshold required to detect an approach and touch*/
        public const int C_PROX_TOUCH_TH_DEF = 200;
        /** Default value of the noise threshold */
        public const int C_NOISE_TH_DEF = 40;
        /** Default value of the noise threshold */
        public const int C_NEG_NOISE_TH_DEF = 40;
        /** Default value of the low baseline reset*/
        public const int C_LOW_BSLN_RESET_DEF = 30;
        /** Default value of the recommended number of samples defined by the specification*/
        public const int C_BSLN_RESET_DEF = 1000;
        /** Default value of the positive baseline noise threshold */
        public const int C_BSLN_UPDATE_TH_DEF = 100;
        /** Default value of the regular sensor hysteresis. Used to eliminate jitter when sensors states change between ON and OFF */
        public const int C_HYSTERESIS_REGULAR_DEF = 10;
        /** Default value of the proximity sensor hysteresis. Used to eliminate jitter when sensors states change between ON and OFF */
        public const int C_HYSTERESIS_PROX_DEF = 15;
        /** Default value of the on sensor debounce */
        public const int C_ON_DEBOUNCE_DEF = 3;
        /** Default value of the off sensor debounce*/
        public const int C_OFF_DEBOUNCE_DEF = 3;
        /** Default value of the on threshold of the ALP sensor filter */
        public const int C_ALP_ON_THRESHOLD_DEF = 60;
        /** Default value of the off threshold of the ALP sensor filter */
        public const int C_ALP_OFF_THRESHOLD_DEF = 20;
        /** Default value of the jitter filter velocity threshold*/
        public const uint C_VELOCITY_DEF = 2500;
        /** Median filter flag and the default */
        public const bool C_MEDIAN_FILTER_DEF = false;
        /** IIR filter flag and the default */
        public const bool C_IIR_FILTER_DEF = false;
        /** Default IIR filter coefficienct */
        public const int C_IIR_FILTER_COEFF_DEF = 128;
        /** Firmware average filter flag and the default value */
        public const bool C_AVERAGE_FILTER_DEF = false;
        /** Jitter filter flag and the default value */
        public const bool C_JITTER_FILTER_DEF = false;
        /** Adaptive IIR filter flag and the default value */
        public const bool C_AIIR_FILTER_DEF = false;
        /** Default threshold of the adaptive IIR filter based on change of distance between consecutive sensor readings */
        public const int C_AIIR_POS_MOVE_TH_DEF = 3;
        /** Default threshold of the for slow movements of the AIIR filter based on change of distance between consecutive sensor readings */
        public const int C_AIIR_POS_SLOW_MOVE_TH_DEF = 7;
        /** Default threshold of the for fast movements of the AIIR filter based on change of distance between consecutive sensor readings */
        public const int C_AIIR_POS_FAST_MOVE_TH_DEF = 12;
        /** Default maximum limit of a dynamic filter coefficient in the AIIR sensor filter */
        public const int C_AIIR_COEFF_MAX_LIMIT_DEF = 60;
        /** Default minimum limit of a dynamic filter coefficient in the AIIR sensor filter */
        public const int C_AIIR_COEFF_MIN_LIMIT_DEF = 1;
        /** Default divisor of the resulting dynamic filter coefficient in the AIIR sensor filter */
        public const int C_AIIR_COEFF_DIVISOR_DEF = 64;
        /** Flag of the ballistic multiplier filter and the default value*/
        public const bool C_BALLISTIC_MULTIPLIER_DEF = false;
        /** Centroid mode default */
        public const CyECentroidType C_CENTROID_TYPE_DEF = CyECentroidType.Csd3x3;
        /** Default threshold of crosstalk in sensors during 2-touch tracking */
        public const int C_CROSS_COUPLING_POS_TH_DEF = 5;
        /** Flag of the edge correction filter and the default value*/
        public const bool C_EDGE_CORRECTION_DEF = true;
        /** Default position of each virtual sensor */
        public const int C_EDGE_VIRTUAL_SNS_POS_DEF = 100;
        /** Default position of the penultimate sensor */
        public const int C_EDGE_PENULTIMATE_DEF = 100;
        /** Flag of the two-finger detection all-widget filter and the default value*/
        public const bool C_TWO_FINGER_DETECTION_DEF = false;
        /** Default value of Ballistic multiplier filter Acceleration Coefficient*/
        public const byte C_BALLISTIC_ACCELERATION_COEFF = 9;
        /** Default value of Ballistic multiplier filter Speed Coefficient*/
        public const byte C_BALLISTIC_SPEED_COEFF = 2;
        /** Default value of Ballistic multiplier filter Divisor value*/
        public const byte C_BALLISTIC_DIVISOR_VALUE_DEF = 4;
        /** Default value of Ballistic multiplier filter velocity threshold for X sensor*/
        public const byte C_BALLISTIC_SPEED_TH_X_DEF = 3;
        /** Default value of Ballistic multiplier filter velocity threshold for Y sensor*/
        public const byte C_BALLISTIC_SPEED_TH_Y_DEF = 4;
        /** Default value of IDAC Modulator in uA*/
        public const int C_IDAC_VALUE_DEF = 32;
        //Gesture Parameters
        /** Single Finger Touch Max X Pos Displacement default value */
        public const int F1_Click_XMaxPosDisplacement_DEF = 30;
        /// <summary>
        /// Y-axis and combined counterparts of the single finger click displacement default, both
        /// set equal to the X value of 30.
        /// </summary>
        public const int F1_Click_YMaxPosDisplacement_DEF = 30;
        /// <summary>
        /// Combined displacement default for a single finger click, kept equal to the per-axis X
        /// and Y values.
        /// </summary>
        public const int F1_Click_MaxPosDisplacement_DEF = 30;
        /** Single Finger Touch Max Radius default value */
        public const int F1_Click_MaxRadius_DEF = 20;
        /** Single Finger Touch Max Displacement default value */
        public const int F1_Click_MaxDisplacement_DEF = 20;
        /** Single Finger Touch Min Touch Interval default value */
        public const int F1_Click_MinTouchInterval_DEF = 10;
        /** Single Finger Touch Max Touch Interval default value */
        public const int F1_Click_MaxTouchInterval_DEF = 1000;     // 1000 ms
        /** Single Finger Touch Min Touch Duration default value */
        public const int F1_Click_MinTouchDuration_DEF = 10;
        /** Single Finger Touch Max Touch Duration default value */
        public const int F1_Click_MaxTouchDuration_DEF = 1000;     // 1000 ms
        /** Double Finger Touch Min Touch Duration default value */
        public const int F2_Click_MinTouchDuration_DEF = 100;     // 100 ms
        /** Double Finger Touch Max Touch Duration default value */
        public const int F2_Click_MaxTouchDuration_DEF = 1000;     // 1000 ms
        /** Single Finger Scroll Debounce default value*/
        public const int F1_Scroll_Debounce_DEF = 3;           // 3 ms
        /** Single Finger Scroll XPosThreshold1 default value */
        public const int F1_Scroll_XPosThreshold1_DEF = 20;        // 20 px
        /// <summary>
        /// Y-axis and combined versions of scroll threshold 1; all three are 20.
        /// </summary>
        public const int F1_Scroll_YPosThreshold1_DEF = 20;        //20 px
        /// <summary>
        /// Combined scroll threshold 1, the same as the X and Y values.
        /// </summary>
        public const int F1_Scroll_PosThreshold1_DEF = 20;        //20 px
        /** Single Finger Scroll ScrollStep1 default value */
        public const int F1_Scroll_ScrollStep1_DEF = 3;        // 3 px
        /** Single Finger Scroll XPosThreshold2 default value */
        public const int F1_Scroll_XPosThreshold2_DEF = 24;        // 24 px
        /// <summary>
        /// Y-axis scroll threshold 2 matches X at 24, but the combined PosThreshold2 below is 20,
        /// not 24.
        /// </summary>
        public const int F1_Scroll_YPosThreshold2_DEF = 24;        // 24 px
        /// <summary>
        /// Combined threshold 2 differs from the per-axis value of 24. A change to one does not
        /// follow to the others.
        /// </summary>
        public const int F1_Scroll_PosThreshold2_DEF = 20;        // 20 px
        /** Single Finger Scroll ScrollStep2 default value*/
        public const int F1_Scroll_ScrollStep2_DEF = 5;        // 5 px
        /** Single Finger Scroll XPosThreshold3 default value */
        public const int F1_Scroll_XPosThreshold3_DEF = 30;        // 30 px
        /// <summary>
        /// Y-axis scroll threshold 3 matches X at 30, while the combined value below stays at 20.
        /// </summary>
        public const int F1_Scroll_YPosThreshold3_DEF = 30;        // 30 px
        /// <summary>
        /// Combined single finger thresholds 2 to 4 are all 20, while the per-axis thresholds rise
        /// from 24 to 40.
        /// </summary>
        public const int F1_Scroll_PosThreshold3_DEF = 20;        // 20 px
        /** Single Finger Scroll ScrollStep3 default value */
        public const int F1_Scroll_ScrollStep3_DEF = 7;        // 7 px
        /** Single Finger Scroll XPosThreshold4 default value */
        public const int F1_Scroll_XPosThreshold4_DEF = 40;        // 40 px
        /// <summary>
        /// Y-axis scroll threshold 4 matches X at 40; the combined value below stays at 20.
        /// </summary>
        public const int F1_Scroll_YPosThreshold4_DEF = 40;        // 40 px
        /// <summary>
        /// Combined scroll threshold 4 stays at 20 and does not follow the per-axis value of 40.
        /// </summary>
        public const int F1_Scroll_PosThreshold4_DEF = 20;        // 20 px
        /** Single Finger Scroll ScrollStep4 default value */
        public const int F1_Scroll_ScrollStep4_DEF = 9;        // 9 px
        /** Single Finger Inertial Scroll XPosThreshold default value*/
        public const int F1_ScrollInt_XPosThreshold_DEF = 50;        // 50 px
        /// <summary>
        /// Y-axis and combined inertial scroll thresholds, both 50 like the X value.
        /// </summary>
        public const int F1_ScrollInt_YPosThreshold_DEF = 50;        // 50 px
        /// <summary>
        /// Combined inertial scroll threshold, the same as the X and Y values.
        /// </summary>
        public const int F1_ScrollInt_PosThreshold_DEF = 50;        // 50 px
        /** Single Finger Inertial Scroll Count Level default value */
        public const CyEInertialScrollCountLevelOptions F1_ScrollInt_CountLevel_DEF = CyEInertialScrollCountLevelOptions.Inert_Low;        
        /** Double Finger Scroll Debounce default value */
        public const int F2_Scroll_Debounce_DEF = 3;           // 3 ms
        /** Double Finger Scroll XPosThreshold1 default value */
        public const int F2_Scroll_XPosThreshold1_DEF = 20;        // 20 px
        /// <summary>
        /// Y-axis and combined two-finger scroll threshold 1, equal to the X value of 20.
        /// </summary>
        public const int F2_Scroll_YPosThreshold1_DEF = 20;        //20 px
        /// <summary>
        /// Combined two-finger threshold 1; all three values are 20 here.
        /// </summary>
        public const int F2_Scroll_PosThreshold1_DEF = 20;        //20 px
        /** Double Finger Scroll ScrollStep1 default value */
        public const int F2_Scroll_ScrollStep1_DEF = 3;        // 3 px
        /** Double Finger Scroll XPosThreshold2 default value*/
        public const int F2_Scroll_XPosThreshold2_DEF = 24;        // 24 px
        /// <summary>
        /// Y-axis two-finger threshold 2, equal to X at 24.
        /// </summary>
        public const int F2_Scroll_YPosThreshold2_DEF = 24;        // 24 px
        /// <summary>
        /// Unlike the single finger set, the two-finger combined thresholds 2 to 4 follow the
        /// per-axis values (24, 30, 40).
        /// </summary>
        public const int F2_Scroll_PosThreshold2_DEF = 24;
        /** Double Finger Scroll ScrollStep2 default value*/
        public const int F2_Scroll_ScrollStep2_DEF = 5;        // 5 px
        /** Double Finger Scroll XPosThreshold3 default value */
        public const int F2_Scroll_XPosThreshold3_DEF = 30;        // 30 px
        /// <summary>
        /// Y-axis two-finger threshold 3, equal to X at 30.
        /// </summary>
        public const int F2_Scroll_YPosThreshold3_DEF = 30;        // 30 px
        /// <summary>
        /// Combined two-finger threshold 3, equal to the per-axis value of 30.
        /// </summary>
        public const int F2_Scroll_PosThreshold3_DEF = 30;
        /** Double Finger Scroll ScrollStep3 default value */
        public const int F2_Scroll_ScrollStep3_DEF = 7;        // 7 px
        /** Double Finger Scroll XPosThreshold4 default value */
        public const int F2_Scroll_XPosThreshold4_DEF = 40;        // 40 px
        /// <summary>
        /// Y-axis two-finger threshold 4, equal to X at 40.
        /// </summary>
        public const int F2_Scroll_YPosThreshold4_DEF = 40;        // 40 px
        /// <summary>
        /// Combined two-finger threshold 4, equal to the per-axis value of 40.
        /// </summary>
        public const int F2_Scroll_PosThreshold4_DEF = 40;
        /** Double Finger Scroll ScrollStep4 default value */
        public const int F2_Scroll_ScrollStep4_DEF = 9;        // 9 px
        /** Double Finger Inertial Scroll XPosThreshold diefault value */
        public const int F2_ScrollInt_XPosThreshold_DEF = 50;        // 50 px
        /// <summary>
        /// Y-axis and combined two-finger inertial thresholds, both 50 like X.
        /// </summary>
        public const int F2_ScrollInt_YPosThreshold_DEF = 50;        // 50 px
        /// <summary>
        /// Combined two-finger inertial threshold, the same as the X and Y values.
        /// </summary>
        public const int F2_ScrollInt_PosThreshold_DEF = 50;        // 50 px
        /** Double Finger Inertial Count Level default value */
        public const CyEInertialScrollCountLevelOptions F2_ScrollInt_CountLevel_DEF = CyEInertialScrollCountLevelOptions.Inert_Low;
        /** Single Finger Flick  XPosThreshold default value */
        public const int F1_Flick_XPosThreshold_DEF = 20;
        /// <summary>
        /// Y-axis and combined flick thresholds, equal to the X value of 20.
        /// </summary>
        public const int F1_Flick_YPosThreshold_DEF = 20;       // 20 px
        /// <summary>
        /// Combined flick threshold, the same as the X and Y values.
        /// </summary>
        public const int F1_Flick_PosThreshold_DEF = 20;       // 20 px
        /** Single Finger Flick MaxSampleInterval default value */
        public const int F1_Flick_MaxSampleInterval_DEF = 80;        // 80 ms
        /** Single Finger Edge Swipe PosThreshold default value*/
        public const int F1_EdgeSwipe_PosThreshold_DEF = 100;        //100 px
        /** Single Finger Edge Swipe DetectionTime default value */
        public const int F1_EdgeSwipe_DetectionTime_DEF = 100;        //100 ms
        /** Single Finger Edge Swipe TimeoutIterval default value */
        public const int F1_EdgeSwipe_TimeoutInterval_DEF = 2000;       // 2000 ms
        /** Single Finger Edge Swipe TopAngleThreshold default value */
        public const int F1_EdgeSwipe_TopAngleThreshold_DEF = 45;       //45 degree
        /** Single Finger Edge Swipe BottomAngleThreshold default value */
        public const int F1_EdgeSwipe_BottomAngleThreshold_DEF = 45;       //45 degree
        /** Single Finger Edge Swipe DisamRegionWidth default value */
        public const int F1_EdgeSwipe_DisamRegionWidth_DEF = 5;       //5%
        /** Double Finger Zoom XPosThreshold default value */
        public const int F2_Zoom_XPosThreshold_DEF = 8;        // 8 px
        /// <summary>
        /// Y-axis and combined zoom thresholds, equal to the X value of 8.
        /// </summary>
        public const int F2_Zoom_YPosThreshold_DEF = 8;        //8 px
        /// <summary>
        /// Combined zoom threshold, the same as the X and Y values.
        /// </summary>
        public const int F2_Zoom_PosThreshold_DEF = 8;        //8 px
        /** Double Finger Zoom Debounce default value */
        public const int F2_Zoom_Debounce_DEF = 3;           // 3 ms
        /**Double Finger Scroll and Zoom Debounce default value */
        public const int F2_Zoom_ScrollZoomDebounce_DEF = 5;           // 5 ms

        /** Single Finger Rotate Debounce default value */ 
        public const int F1_Rotate_RotateDebounce_DEF = 0; //0ms
        /** Single Finger Rotate PosThreshold default value */ 
        public const int F1_Rotate_PosThreshold_DEF = 8;

        //Adv Gestures Parameters Range
        /** Double Finger Scroll and Zoom F2FilterSettling range */
        public readonly static CyRange R_GES_F2_SETTLING_TIME = new CyRange(3, 1, 255);       //3ms
        
        //Global Resources Values
        /** Array Of Values For Finger Cap In pF*/
        private static readonly List<double> C_FINGER_CAP_VALUES_HW = new List<double> {0.02, 0.04, 0.08, 0.16, 0.32, 0.64, 1.28, 2.56, 5.12, 10.24, 20.48};
        /** Array Of Values For Finger Cap In pF For TH Tuning Method*/
        private static readonly List<double> C_FINGER_CAP_VALUES_TH = new List<double> { 0.1, 0.2, 0.3, 0.4, 0.5, 0.6, 0.7, 0.8, 0.9, 1};

        /** IIR filter raw count number of samples range */
        public readonly static CyRange R_IIR_RAW_COUNT_N = new CyRange(C_IIR_RAW_COUNT_DEF, 1, 128);
        /** IIR filter baseline number of bits range */
        public readonly static CyRange R_IIR_BASELINE_N = new CyRange(C_IIR_BASELINE_DEF, 1, 255);
        /** ALP filter coefficient range */
        public readonly static CyRange R_ALP_COEFF = new CyRange(C_ALP_COEFF_DEF, 1, 128);
        /** CSX available fingers range */
        public readonly static CyRange R_CSX_FINGERS_AVAIL = new CyRange(C_CSX_FINGERS_DEF, C_CSX_FINGERS_MIN, C_CSX_FINGERS_MAX);

        /** ADC Total Channels Range */
        private static readonly CyRange R_ADC_CSD_TOTAL_CHANNELS = new CyRange(1, 1, 10);
        /// <summary>
        /// This ADC range allows a minimum of 0, while the range used without CapSense support
        /// starts at 1.
        /// </summary>
        private static readonly CyRange R_CAPSENSE_ADC_TOTAL_CHANNELS = new CyRange(1, 0, 10);
        /** Button Count Range for CSD */
        private static readonly CyRange R_BT_COUNT = new CyRange(1, 1, 32);
        /** Button Count Range for CSX */
        private static readonly CyRange R_CSX_BT_TX_COUNT = new CyRange(1, 1, 1);

        /** Slider Count Range */
        private static readonly CyRange R_LS_RS_COUNT = new CyRange(5, 3, 32);
        /** MatrixButtons Count Range */
        private static readonly CyRange R_MB_COUNT = new CyRange(2, 2, 16);
        /** Touchpad Count Range */
        private static readonly CyRange R_TP_COUNT = new CyRange(6, 3, 16);
        /** Proximity Count Range for ISX Tx*/
        private static readonly CyRange R_ISX_PROX_TX_COUNT = new CyRange(1, 1, 1);
        /** Proximity Count Range for ISX Rx*/
        private static readonly CyRange R_ISX_PROX_RX_COUNT = new CyRange(1, 1, 1);
        /** Proximity Count Range */
        private static readonly CyRange R_PROX_COUNT = new CyRange(1, 1, 16);

        /** Maximum value of the largest position of the sensor */
        public readonly static CyRange R_MAX_POS = new CyRange(100, 1, 1024);
        /** Maximum X position of CSD touchpad = (R_MAX_POS.Min * (2^(n+4) – 1)) - 1 */
        public readonly static CyRange R_MAX_X_POS = new CyRange(100, 1, 16383);
        /** Maximum Y position of CSD touchpad = (R_MAX_POS.Min * (2^(n+4) – 1)) - 1 */
        public readonly static CyRange R_MAX_Y_POS = new CyRange(100, 1, 16383);
        /** Number of centroids values */
        public readonly static CyRange R_NUM_CENTROIDS = new CyRange(1, 1, 3);
        
        /** Default value of IDAC*/
        public readonly static CyIdac C_IDAC_DEF = new CyIdac();
        
        /** Number of conversions */
        public readonly static CyRange R_NUM_CONVERSIONS = new CyRange(100, 1, 65535);
        /** Range of value finger_th for 8 bit threshold setting */
        public readonly static CyRange R_FINGER_TH_8BIT = new CyRange(C_FINGER_TH_DEF, 0, 255);        
        /** Range of value finger_th for 16 bit threshold setting */
        public readonly static CyRange R_FINGER_TH_16BIT = new CyRange(C_FINGER_TH_DEF, 0, 65535);
        /** Range of value PROX_TOUCH_TH for 8 bit threshold setting */
        public readonly static CyRange R_PROX_TOUCH_TH_8BIT = new CyRange(C_PROX_TOUCH_TH_DEF, 0, 255);
        /** Range of value PROX_TOUCH_TH for 16 bit threshold setting */
        public readonly static CyRange R_PROX_TOUCH_TH_16BIT = new CyRange(C_PROX_TOUCH_TH_DEF, 0, 65535);
        /** Noise threshold range */
        public readonly static CyRange R_NOISE_TH = new CyRange(C_NOISE_TH_DEF, 0, 255);
        /** Negative Noise threshold range */
        public readonly static CyRange R_NEG_NOISE_TH = new CyRange(C_NEG_NOISE_TH_DEF, 0, 255);
        /** Range of value LOW_BSLN_RESET for 8 bit threshold setting */
        public readonly static CyRange R_LOW_BSLN_RESET_8BIT = new CyRange(C_LOW_BSLN_RESET_DEF, 0, 255);
        /** Range of value LOW_BSLN_RESET for 16 bit threshold setting */
        public readonly static CyRange R_LOW_BSLN_RESET_16BIT = new CyRange(C_LOW_BSLN_RESET_DEF, 0, 65535);
        /** Baseline Reset range */
        public readonly static CyRange R_BSLN_RESET = new CyRange(C_BSLN_RESET_DEF, 1, 65535);
        /** Baseline update threshold range */
        public readonly static CyRange R_BSLN_UPDATE_TH = new CyRange(C_BSLN_UPDATE_TH_DEF, 0, 255);
        /** Hysteresis range */
        public readonly static CyRange R_HYSTERESIS = new CyRange(C_HYSTERESIS_REGULAR_DEF, 0, 255); //raw counts
        /** On Debounce range */
        public readonly static CyRange R_ON_DEBOUNCE = new CyRange(C_ON_DEBOUNCE_DEF, 1, 255);
        /** Off Debounce range */
        public readonly static CyRange R_OFF_DEBOUNCE = new CyRange(C_OFF_DEBOUNCE_DEF, 1, 255);
        /** IIR filter coefficient range */
        public readonly static CyRange R_IIR_FILTER_COEFF = new CyRange(C_IIR_FILTER_COEFF_DEF, 1, 255);
        /** AIIR filter threshold range of change of distance between consecutive sensor readings */
        public readonly static CyRange R_AIIR_POS_MOVE_TH = new CyRange(C_AIIR_POS_MOVE_TH_DEF, 1, 255);
        /** AIIR filter threshold range of change of distance between consecutive sensor readings  during slow movement*/
        public readonly static CyRange R_AIIR_POS_SLOW_MOVE_TH = new CyRange(C_AIIR_POS_MOVE_TH_DEF, 1, 255);
        /** AIIR filter threshold range of change of distance between consecutive sensor readings for fast movement*/
        public readonly static CyRange R_AIIR_POS_FAST_MOVE_TH = new CyRange(C_AIIR_POS_SLOW_MOVE_TH_DEF, 1, 255);
        /** AIIR filter dynamic filter coefficient maximum limit range */
        public readonly static CyRange R_AIIR_COEFF_MAX_LIMIT = new CyRange(C_AIIR_COEFF_MAX_LIMIT_DEF, 1, 255);
        /** AIIR filter dynamic filter coefficient minimum limit range */
        public readonly static CyRange R_AIIR_COEFF_MIN_LIMIT = new CyRange(C_AIIR_COEFF_MIN_LIMIT_DEF, 1, 255);
        /** AIIR filter multiplier for the dynamic coefficient of the filter range */
        public readonly static CyRange R_AIIR_COEFF_DIVISOR = new CyRange(C_AIIR_COEFF_DIVISOR_DEF, 1, 255);
        /** Cross-coupling position threshold range */
        public readonly static CyRange R_CROSS_COUPLING_POS_TH = new CyRange(C_CROSS_COUPLING_POS_TH_DEF, 0, 255);
        /** Virtual sensor position range */
        public readonly static CyRange R_EDGE_VIRTUAL_SNS_POS = new CyRange(C_EDGE_VIRTUAL_SNS_POS_DEF, 1, 65535);
        /** Penultimate sensor position range */
        public readonly static CyRange R_EDGE_PENULTIMATE = new CyRange(C_EDGE_PENULTIMATE_DEF, 1, 65535);
        
        /** Ballistic multiplier Acceleration Coefficient range */
        public readonly static CyRange R_BALLISTIC_ACCELERATION_COEFF = new CyRange(C_BALLISTIC_ACCELERATION_COEFF, 1, 255);
        /** Ballistic multiplier Speed Coefficient range */
        public readonly static CyRange R_BALLISTIC_SPEED_COEFF = new CyRange(C_BALLISTIC_SPEED_COEFF, 1, 255);
        /** Ballistic multiplier Divisor range */
        public readonly static CyRange R_BALLISTIC_DIVISOR_VALUE = new CyRange(C_BALLISTIC_DIVISOR_VALUE_DEF, 1, 255);
        /** Ballistic multiplier velocity threshold for X sensor range */
        public readonly static CyRange R_BALLISTIC_SPEED_TH_X = new CyRange(C_BALLISTIC_SPEED_TH_X_DEF, 1, 255);
        /** Ballistic multiplier velocity threshold for Y sensor range */
        public readonly static CyRange R_BALLISTIC_SPEED_TH_Y = new CyRange(C_BALLISTIC_SPEED_TH_Y_DEF, 1, 255);

        // IDAC settings ranges
        /** IDAC CSD modulator range*/
        public readonly static CyRange R_IDAC_COMP = new CyRange(C_IDAC_VALUE_DEF, 0, 127);
        /** IDAC CSX modulator range for CSDv1 */
        private readonly static CyRange R_IDAC_CSX_V1 = new CyRange(C_IDAC_VALUE_DEF, 0, 255);
        /** IDAC CSX modulator range for CSDv2 */
        private readonly static CyRange R_IDAC_CSX_V2 = new CyRange(C_IDAC_VALUE_DEF, 0, 127);
        /** IDAC ISX modulator range*/
        public readonly static CyRange R_IDAC_ISX = new CyRange(C_IDAC_VALUE_DEF, 0, 127);

        // Gestures Parameters Ranges (without default value)
        /** Advanced gesture parameters range - ranges from 0 to 255 (8 bit settings)*/
        public readonly static CyRange R_GES_0_255 = new CyRange(0, 0, 255);
        /** Advanced gesture parameters range - ranges from 1 to 255 (8 bit settings)*/
        public readonly static CyRange R_GES_1_255 = new CyRange(1, 1, 255);
        /** Advanced gesture parameters range - ranges from 1 to 65535 (16 bit settings)*/
        public readonly static CyRange R_GES_1_65535 = new CyRange(1, 1, 65535);
        
        /// <summary>
        /// Range of Angle = 1…90 (in degree)
        /// </summary>
        public readonly static CyRange R_GES_EDGE_SWIPE_ANGLE = new CyRange (1,1,90);


        /// <summary>
        /// Array Of Finger Cap Value
        /// </summary>
        public static List<double> C_FINGER_CAP_VALUES(CyECsdTuningMode mode)
        {

            // The list returned depends on the tuning mode. The caller gets the shared list
            // itself, not a copy, so changing it changes every later result.
            switch (mode)
            {
                // Manual and SmartSenseAuto both use the 0.1 to 1 pF list in 0.1 pF steps.
                case CyECsdTuningMode.Manual:
                // Falls through to share the Manual list.
                case CyECsdTuningMode.SmartSenseAuto:
                    // Returns the shared threshold-tuning list; both modes above get the same
                    // instance.
                    return C_FINGER_CAP_VALUES_TH;
                // SmartSenseManual uses the doubling list, where each value is twice the one
                // before: 0.02, 0.04, up to 20.48 pF.
                case CyECsdTuningMode.SmartSenseManual:
                    // Returns the shared hardware list.
                    return C_FINGER_CAP_VALUES_HW;
            }

            // Any other tuning mode ends up here and throws, since no list is defined for it.
            throw new ArgumentException("C_FINGER_CAP_VALUES mode");
        }

       
        /// <summary>
        /// Gets ADC Range Parameters for CSD
        /// </summary>
        public static CyRange R_ADC_TOTAL_CHANNELS(bool isCapSenseSupported)
        {

            // Without CapSense support, the channel count must be at least 1. With CapSense
            // support, 0 ADC channels is allowed.
            if (!isCapSenseSupported)
            {
                // Range 1 to 10.
                return R_ADC_CSD_TOTAL_CHANNELS;
            }
            else
            {
                // Range 0 to 10.
                return R_CAPSENSE_ADC_TOTAL_CHANNELS;
            }
        }
        
        
        /// <summary>
        /// Elements count range
        /// </summary>
        public static CyRange R_ELTD_COUNT(CyEWidgetType type, CyESensingMode mode, CyEElectrodeKind kind)
        {
            // Picks the electrode count range by widget type. Only Button and Proximity also look
            // at the electrode kind, and only Proximity looks at the sensing mode.
            switch (type)
            {
                // Buttons take 1 to 32 Rx or effective electrodes. A CSX button row (Tx) is fixed
                // at exactly one.
                case CyEWidgetType.Button:
                    // The Column kind, or any other kind not listed, throws here.
                    switch (kind)
                    {
                        // The Rx and effective kinds share the CSD button range.
                        case CyEElectrodeKind.Rx:
                        // Falls through to the Rx case.
                        case CyEElectrodeKind.Effective:
                            // Range 1 to 32, default 1.
                            return CyConst.R_BT_COUNT;

                        // Row means Tx; the range is 1 to 1, so there is exactly one.
                        case CyEElectrodeKind.Row:
                            // Returns the fixed single-Tx range.
                            return CyConst.R_CSX_BT_TX_COUNT;

                        // Button kinds other than Rx, Effective and Row are rejected.
                        default:
                            // Thrown for a Button kind that is not handled.
                            throw new ArgumentException("R_ELTD_COUNT Button kind");
                    }

                // Linear and radial sliders need 3 to 32 segments, default 5, whatever the mode or
                // kind.
                case CyEWidgetType.LinearSlider:
                // Falls through to share the linear slider range.
                case CyEWidgetType.RadialSlider:
                    // Range 3 to 32, default 5.
                    return CyConst.R_LS_RS_COUNT;

                // Matrix buttons take 2 to 16 electrodes, the same for every kind.
                case CyEWidgetType.MatrixButtons:
                    // Range 2 to 16, default 2.
                    return CyConst.R_MB_COUNT;

                // Touchpads take 3 to 16 electrodes per axis, default 6.
                case CyEWidgetType.Touchpad:
                    // Range 3 to 16, default 6.
                    return CyConst.R_TP_COUNT;

                // For Proximity, CSD ignores the kind, while ISX is limited to one Tx and one Rx
                // electrode. CSX mode throws.
                case CyEWidgetType.Proximity:
                    // CSX mode has no proximity case and throws.
                    switch (mode)
                    {
                        // CSD proximity takes 1 to 16 electrodes.
                        case CyESensingMode.CSD:
                            // Range 1 to 16, default 1.
                            return CyConst.R_PROX_COUNT;
                        // ISX proximity allows only one electrode per kind.
                        case CyESensingMode.ISX:
                            // Kinds other than Rx, Effective and Row throw.
                            switch (kind)
                            {
                                // The Rx and effective kinds share the single-Rx range.
                                case CyEElectrodeKind.Rx:
                                // Falls through to the Rx case.
                                case CyEElectrodeKind.Effective:
                                    // Range 1 to 1.
                                    return CyConst.R_ISX_PROX_RX_COUNT;

                                // Row means Tx; the range is 1 to 1.
                                case CyEElectrodeKind.Row:
                                    // Returns the single-Tx range.
                                    return CyConst.R_ISX_PROX_TX_COUNT;

                                // ISX proximity kinds other than Rx, Effective and Row are
                                // rejected.
                                default:
                                    // Thrown for an ISX proximity kind that is not handled.
                                    throw new ArgumentException("R_ELTD_COUNT Proximity kind");
                            }
                        // Proximity in any mode other than CSD or ISX is rejected.
                        default:
                            // Thrown for a proximity sensing mode that is not handled.
                            throw new ArgumentException("R_ELTD_COUNT mode");

                    }

                // Any other widget type, including None, quietly gets the button range instead of
                // throwing.
                default:
                    // Range 1 to 32, default 1.
                    return CyConst.R_BT_COUNT;
            }

        }

        /// <summary>
        /// Gets the ISX Smart IO pins available for the part
        /// </summary>
        public static List<string> GetIsxSmartIOPins(string partNumber)
        {

            // The part number must match exactly, with case and suffix. Each call returns a new
            // list, so the caller may change it.
            switch (partNumber)
            { 
                // Parts in this group get eight pins from ports 2 and 3.
                case "CY8C4724FNI-S402":
                // Shares the pin list of the first part in this group.
                case "CY8C4724FNI-S412":
                // Shares the pin list of the first part in this group.
                case "CY8C4725FNI-S402":
                // Shares the pin list of the first part in this group.
                case "CY8C4725FNI-S412":
                // Shares the pin list of the first part in this group.
                case "CY8C4744FNI-S402":
                // Shares the pin list of the first part in this group.
                case "CY8C4744FNI-S412":
                // Shares the pin list of the first part in this group.
                case "CY8C4745FNI-S402":
                // Shares the pin list of the first part in this group.
                case "CY8C4745FNI-S412":
                    // Pins are written as "port.pin" strings.
                    return new List<string>
                    {
                        "2.0",
                        "2.1",
                        "2.6",
                        "2.7",
                        "3.0",
                        "3.1",
                        "3.2",
                        "3.3"
                    };

                // Parts in this group get seven pins: the same as the group above but without 3.1.
                case "CY8C4724LQI-S401":
                // Shares the pin list of the first part in this group.
                case "CY8C4724LQI-S411":
                // Shares the pin list of the first part in this group.
                case "CY8C4725LQI-S401":
                // Shares the pin list of the first part in this group.
                case "CY8C4725LQI-S411":
                // Shares the pin list of the first part in this group.
                case "CY8C4744LQI-S401":
                // Shares the pin list of the first part in this group.
                case "CY8C4744LQI-S411":
                // Shares the pin list of the first part in this group.
                case "CY8C4745LQI-S401":
                // Shares the pin list of the first part in this group.
                case "CY8C4745LQI-S411":
                    // This list has no 3.1; its order matches the list above.
                    return new List<string>
                    {
                        "2.0",
                        "2.1",
                        "2.6",
                        "2.7",
                        "3.0",
                        "3.2",
                        "3.3"
                    };

                // Parts in this group get all sixteen pins, 2.0 to 2.7 and 3.0 to 3.7.
                case "CY8C4724AZI-S403":
                // Shares the pin list of the first part in this group.
                case "CY8C4724AZI-S413":
                // Shares the pin list of the first part in this group.
                case "CY8C4725AZI-S403":
                // Shares the pin list of the first part in this group.
                case "CY8C4725AZI-S413":
                // Shares the pin list of the first part in this group.
                case "CY8C4744AZI-S403":
                // Shares the pin list of the first part in this group.
                case "CY8C4744AZI-S413":
                // Shares the pin list of the first part in this group.
                case "CY8C4745AZI-S403":
                // Shares the pin list of the first part in this group.
                case "CY8C4745AZI-S413":
                    // Full list of port 2 and port 3 pins.
                    return new List<string>
                    {
                        "2.0",
                        "2.1",
                        "2.2",
                        "2.3",
                        "2.4",
                        "2.5",
                        "2.6",
                        "2.7",
                        "3.0",
                        "3.1",
                        "3.2",
                        "3.3",
                        "3.4",
                        "3.5",
                        "3.6",
                        "3.7"
                    };

                // Any part not listed, including a null part number, gets null rather than an
                // empty list, so callers must check for null.
                default:
                    // The caller must handle this null result.
                    return null;
            }
        }
        
        /// <summary>
        /// Default hysteresis for the sensor kind
        /// </summary>
        public static int C_HYSTERESIS_DEF(CyESensorProxKind kind)
        {
            // Only proximity sensors get the larger default of 15; every other kind gets 10.
            switch (kind)
            {
                // Proximity sensors use the proximity hysteresis default.
                case CyESensorProxKind.Proximity:
                    // Returns 15.
                    return C_HYSTERESIS_PROX_DEF;

                // Every other sensor kind uses the regular default.
                default:
                    // Returns 10.
                    return C_HYSTERESIS_REGULAR_DEF;
            }
        }
        
        /// <summary>
        /// Range Finger Threshold According with Threshold Register Size
        /// </summary>
        public static CyRange R_FINGER_TH(CyEThresholdSize thSize)
        {
            // Only an explicit 8-bit size gets the 0 to 255 range. Every other value gets the
            // 16-bit range of 0 to 65535.
            switch (thSize)
            {
                // The 8-bit register size limits the finger threshold to 255.
                case CyEThresholdSize.ThresholdSize_8bits:
                    // Range 0 to 255, default 100.
                    return R_FINGER_TH_8BIT;

                // Every size other than 8 bits falls to the 16-bit range.
                default:
                    // Range 0 to 65535, default 100.
                    return R_FINGER_TH_16BIT;
            }
        }

        /// <summary>
        /// Range Proximity and Touch Threshold According with Threshold Register Size
        /// </summary>
        public static CyRange R_PROX_TOUCH_TH(CyEThresholdSize thSize)
        {
            // Same rule as the finger threshold: only 8 bits narrows the range. The default is
            // 200, which still fits in 8 bits.
            switch (thSize)
            {
                // The 8-bit register size limits the value to 255.
                case CyEThresholdSize.ThresholdSize_8bits:
                    // Range 0 to 255, default 200.
                    return R_PROX_TOUCH_TH_8BIT;

                // Every other size uses the 16-bit range.
                default:
                    // Range 0 to 65535, default 200.
                    return R_PROX_TOUCH_TH_16BIT;
            }
        }

        /// <summary>
        /// Range Low Baseline Reset According with Threshold Register Size
        /// </summary>
        public static CyRange R_LOW_BSLN_RESET(CyEBaselineResetSize resetSize)
        {
            // The range follows the baseline reset register size: an 8-bit register gives 0 to
            // 255, anything else gives 0 to 65535.
            switch (resetSize)
            {
                // The 8-bit register size limits the value to 255.
                case CyEBaselineResetSize.BaselineResetSize_8bits:
                    // Range 0 to 255, default 30.
                    return R_LOW_BSLN_RESET_8BIT;

                // Every other size uses the 16-bit range.
                default:
                    // Range 0 to 65535, default 30.
                    return R_LOW_BSLN_RESET_16BIT;
            }
        }
        
        // Filters Defaults

        /// <summary>
        /// Low Noise Default
        /// </summary>
        public static int REG_LOW_BSLN_RESET_DEF(CyESensorAutoResetMethod method)
        {
            // The default depends on the reset method: baseline-based gives 30, sample-based gives
            // 1000, and any other method gives 0.
            switch (method)
            {
                // Baseline-based reset uses the low baseline reset default.
                case CyESensorAutoResetMethod.BaselineBased:
                    // Returns 30.
                    return C_LOW_BSLN_RESET_DEF;
                // Sample-based reset uses the sample count default.
                case CyESensorAutoResetMethod.SampleBased:
                    // Returns 1000.
                    return C_BSLN_RESET_DEF;
                // Any other method gets 0.
                default:
                    // Returns 0.
                    return 0;
            }
        }

        /// <summary>
        /// GetIdac Modulator range
        /// </summary>
        public static CyRange R_IDAC_MOD(bool isCsdV2, bool isCsdV1Ver1)
        {
            // The upper limit depends on the hardware generation; the default (32) and the minimum
            // (1) stay the same.
            int maxValue;

            // CSDv2 hardware caps the modulator at 127.
            if (isCsdV2)
            {
                // Upper limit for CSDv2.
                maxValue = 127;
            }
            else
            {
                // Without CSDv2, the flag chooses 250 instead of 255 as the limit.
                maxValue = isCsdV1Ver1 
                           ? 250 
                           : 255;
            }

            // Builds a new range on every call, with default 32, minimum 1 and the chosen maximum.
            // The other IDAC ranges here have a minimum of 0.
            return new CyRange(CyConst.C_IDAC_VALUE_DEF, 1, maxValue);
        }

        /// <summary>
        /// GetIdac CSX range
        /// </summary>
        public static CyRange R_IDAC_CSX(bool isCsdV2)
        {
            // Without CSDv2, the CSX IDAC can go up to 255; with CSDv2, up to 127.
            if (!isCsdV2)
            {
                // Range 0 to 255, default 32.
                return R_IDAC_CSX_V1;
            }

            // Range 0 to 127, default 32.
            return R_IDAC_CSX_V2;
        }

        /// <summary>
        /// Get Idac Modulator range
        /// </summary>
        public static CyRange R_IDAC(CyESensingMode mode, bool isCsdV2)
        {
            // Picks the IDAC range by sensing mode. Only CSX depends on the hardware generation;
            // CSD and ISX are always 0 to 127. Any other mode throws.
            switch (mode)
            {
                // CSD uses the compensation IDAC range.
                case CyESensingMode.CSD:
                    // Range 0 to 127, default 32.
                    return R_IDAC_COMP;

                // CSX depends on the hardware generation.
                case CyESensingMode.CSX:
                    // Range 0 to 255 without CSDv2, 0 to 127 with it.
                    return R_IDAC_CSX(isCsdV2);

                // ISX uses its own IDAC range.
                case CyESensingMode.ISX:
                    // Range 0 to 127, default 32.
                    return R_IDAC_ISX;

                // Any other sensing mode has no IDAC range.
                default:
                    // Thrown for a sensing mode that is not handled.
                    throw new ArgumentException("R_IDAC mode");
            }
        }
    }
}
