using System;
using System.Collections.Generic;
using NorleNo.Extensions.Common;

namespace CapSense_P4_v3_0
{
    /// <summary>
    /// The constants.
    /// </summary>
    public static class CyConst
    {
        #region General

        /// <summary>
        /// The parameter value comparison precision.
        /// </summary>
        public const double EPSILON = 1E-5;

        #endregion

        #region No touch values

        /// <summary>
        /// 'No touch' position value for all widget types, except for
        /// matrix buttons.
        /// </summary>
        public const UInt16 NO_TOUCH = (UInt16)0xFFFF;

        /// <summary>
        /// 'No touch' position value for matrix buttons.
        /// </summary>
        public const Byte MB_NO_TOUCH = (Byte)0xFF;

        /// <summary>
        /// 'No touch' X position value for touchpad widgets.
        /// </summary>
        public const UInt16 CSX_X_NO_TOUCH = (UInt16)0xFFFF;

        /// <summary>
        /// 'No touch' Y position value for touchpad widgets.
        /// </summary>
        public const UInt16 CSX_Y_NO_TOUCH = (UInt16)0xFFFF;

        /// <summary>
        /// 'No touch' Z position value for touchpad widgets.
        /// </summary>
        public const Byte CSX_Z_NO_TOUCH = (Byte)0xFF;

        #endregion

        #region CSD defaults and ranges

        /// <summary>
        /// Default angle shift of Row sensors in degrees
        /// </summary>
        public const Int32 ROW_SENSORS_ANGLE_DEF = 270;

        /// <summary>
        /// IIR raw count.
        /// </summary>
        public static readonly CyRange R_IIR_RAW_COUNT_N =
            new CyRange(C_IIR_RAW_COUNT_DEF, 1, C_IIR_RAW_COUNT_DEF);

        /// <summary>
        /// Default IIR raw count.
        /// </summary>
        public const Int32 C_IIR_RAW_COUNT_DEF = 128;

        /// <summary>
        /// IIR baseline.
        /// </summary>
        public static readonly CyRange R_IIR_BASELINE_N =
            new CyRange(C_IIR_BASELINE_DEF, 1, Byte.MaxValue);

        /// <summary>
        /// Default IIR baseline.
        /// </summary>
        public const Int32 C_IIR_BASELINE_DEF = 1;

        /// <summary>
        /// The number of ADC conversions.
        /// </summary>
        public const Int32 C_NUM_CONVERSIONS = 100;

        #endregion

        #region CSD ADC defaults and ranges

        /// <summary>
        /// The CSDv1 reference voltage, mV.
        /// </summary>
        public const Int32 CSDV1_VREF_MV = 1200;

        /// <summary>
        /// The CSDv1 gain.
        /// </summary>
        public const Int32 CSDV1_GAIN = 31;

        /// <summary>
        /// Gets an ADC channels availability range.
        /// </summary>
        /// <param name="isCapSenseSupported">
        /// Specifies whether CapSense is supported for the version of the
        /// component being customized.
        /// </param>
        /// <returns>
        /// The range.
        /// </returns>
        public static CyRange R_ADC_TOTAL_CHANNELS(bool isCapSenseSupported)
        {
            return (isCapSenseSupported ? R_CAPSENSE_ADC_TOTAL_CHANNELS :
                R_ADC_CSD_TOTAL_CHANNELS);
        }

        /// <summary>
        /// The ADC channels availability range for CSD_ADC component.
        /// </summary>
        private static readonly CyRange R_ADC_CSD_TOTAL_CHANNELS =
            new CyRange(1, 1, 10);

        /// <summary>
        /// The ADC channels availability range for CapSense_ADC component.
        /// </summary>
        private static readonly CyRange R_CAPSENSE_ADC_TOTAL_CHANNELS =
            new CyRange(1, 0, 10);

        /// <summary>
        /// A default finger threshold.
        /// </summary>
        public const int C_FINGER_TH_DEF = 100;

        /// <summary>
        /// A default proximity threshold.
        /// </summary>
        public const int C_PROX_TH_DEF = 100;

        /// <summary>
        /// Finger threshold, 8-bit version.
        /// </summary>
        public static readonly CyRange R_FINGER_TH_8BIT =
            new CyRange(100, 0, 255);

        /// <summary>
        /// Finger threshold, 16-bit version.
        /// </summary>
        public static readonly CyRange R_FINGER_TH_16BIT =
            new CyRange(100, 0, 65535);

        /// <summary>
        /// Gets the R_FINGER_TH_8BIT or R_FINGER_TH_16BIT by
        /// CyEThresholdSize.
        /// </summary>
        /// <param name="thSize"> Threshold size.</param>
        /// <returns>
        /// Range.
        /// </returns>
        public static CyRange R_FINGER_TH(CyEThresholdSize thSize)
        {
            return (thSize == CyEThresholdSize.ThresholdSize_8bits ?
                R_FINGER_TH_8BIT : R_FINGER_TH_16BIT);
        }

        /// <summary>
        /// Proximity touch threshold, 8-bit version.
        /// </summary>
        public static readonly CyRange R_PROX_TOUCH_TH_8BIT =
            new CyRange(200, 0, 255);

        /// <summary>
        /// Proximity touch threshold, 16-bit version.
        /// </summary>
        public static readonly CyRange R_PROX_TOUCH_TH_16BIT =
            new CyRange(200, 0, 65535);

        /// <summary>
        /// A default proximity touch threshold.
        /// </summary>
        public const int C_PROX_TOUCH_TH_DEF = 200;

        /// <summary>
        /// Gets the R_PROX_TOUCH_TH_8BIT or R_PROX_TOUCH_TH_16BIT by
        /// CyEThresholdSize.
        /// </summary>
        /// <param name="thSize"> Threshold size.</param>
        /// <returns>
        /// The range.
        /// </returns>
        public static CyRange R_PROX_TOUCH_TH(CyEThresholdSize thSize)
        {
            return (thSize == CyEThresholdSize.ThresholdSize_8bits ?
                R_PROX_TOUCH_TH_8BIT : R_PROX_TOUCH_TH_16BIT);
        }

        /// <summary>
        /// The noise threshold range.
        /// </summary>
        public static readonly CyRange R_NOISE_TH =
            new CyRange(40, 0, 255);

        /// <summary>
        /// A default noise threshold.
        /// </summary>
        public const int C_NOISE_TH_DEF = 40;

        /// <summary>
        /// The negative noise threshold range.
        /// </summary>
        public static readonly CyRange R_NEG_NOISE_TH =
            new CyRange(40, 0, 255);

        /// <summary>
        /// A default negative noise threshold.
        /// </summary>
        public const int C_NEG_NOISE_TH_DEF = 40;

        /// <summary>
        /// Low baseline reset, 8-bit version.
        /// </summary>
        public static readonly CyRange R_LOW_BSLN_RESET_8BIT =
            new CyRange(30, 0, 255);

        /// <summary>
        /// Low baseline reset, 16-bit version.
        /// </summary>
        public static readonly CyRange R_LOW_BSLN_RESET_16BIT =
            new CyRange(30, 0, 65535);

        /// <summary>
        /// A default low baseline reset, 8-bit version.
        /// </summary>
        public const int C_LOW_BSLN_RESET_DEF = 30;

        /// <summary>
        /// Gets the R_LOW_BSLN_RESET_8BIT or R_LOW_BSLN_RESET_16BIT by
        /// CyEBaselineResetSize.
        /// </summary>
        /// <param name="resetSize"> The resetSize.</param>
        /// <returns>
        /// The range.
        /// </returns>
        public static CyRange R_LOW_BSLN_RESET(
            CyEBaselineResetSize resetSize)
        {
            return (resetSize ==
                CyEBaselineResetSize.BaselineResetSize_8bits ?
                R_LOW_BSLN_RESET_8BIT : R_LOW_BSLN_RESET_16BIT);
        }

        /// <summary>
        /// Baseline reset range.
        /// </summary>
        public static readonly CyRange R_BSLN_RESET =
            new CyRange(1000, 1, 65535);

        /// <summary>
        /// A default baseline reset.
        /// </summary>
        public const int C_BSLN_RESET_DEF = 1000;

        /// <summary>
        /// Baseline update threshold.
        /// </summary>
        public static readonly CyRange R_BSLN_UPDATE_TH =
            new CyRange(100, 0, 255);

        /// <summary>
        /// Default baseline update threshold.
        /// </summary>
        public const int C_BSLN_UPDATE_TH_DEF = 100;

        /// <summary>
        /// The regular sensor hysteresis.
        /// </summary>
        public static readonly CyRange R_HYSTERESIS =
            new CyRange(10, 0, Byte.MaxValue);

        /// <summary>
        /// A default value of proximity hysteresis parameter for
        /// non-proximity sensors.
        /// </summary>
        public const int C_HYSTERESIS_REGULAR_DEF = 10;

        /// <summary>
        /// A default value of proximity hysteresis parameter for
        /// proximity sensors.
        /// </summary>
        public const int C_HYSTERESIS_PROX_DEF = 15;

        /// <summary>
        /// Gets the default value of proximity hysteresis parameter for
        /// proximity or non-proximity sensors.
        /// </summary>
        /// <param name="kind">
        /// The kind of sensor.
        /// </param>
        /// <returns>
        /// The value.
        /// </returns>
        public static Int32 C_HYSTERESIS_DEF(CyESensorProxKind kind)
        {
            return (kind == CyESensorProxKind.Proximity ?
                C_HYSTERESIS_PROX_DEF : C_HYSTERESIS_REGULAR_DEF);
        }
        /// <summary>
        /// On debounce range.
        /// </summary>
        public static readonly CyRange R_ON_DEBOUNCE = new CyRange(3, 1, Byte.MaxValue);

        /// <summary>
        /// A default on debounce.
        /// </summary>
        public const int C_ON_DEBOUNCE_DEF = 3;

        /// <summary>
        /// Off debounce range.
        /// </summary>
        public static readonly CyRange R_OFF_DEBOUNCE = new CyRange(3, 1, Byte.MaxValue);

        /// <summary>
        /// A default off debounce.
        /// </summary>
        public const int C_OFF_DEBOUNCE_DEF = 3;

        /// <summary>
        /// Velocity.
        /// </summary>
        public const UInt32 C_VELOCITY_DEF = 2500U;



        /// <summary>
        /// A default LOW baseline reset setting for sample-based
        /// autoreset method.
        /// </summary>
        private const Int32 SAMPLEBASED_LOW_BSLN_RESET_DEF = 1000;

        /// <summary>
        /// Gets a default LOW baseline reset setting for regular and
        /// proximity sensors.
        /// </summary>
        /// <param name="method">
        /// The autoreset method.
        /// </param>
        /// <returns>
        /// The value.
        /// </returns>
        public static Int32 REG_LOW_BSLN_RESET_DEF(
            CyESensorAutoResetMethod method)
        {
            switch (method)
            {
                case CyESensorAutoResetMethod.BaselineBased:
                    return (C_LOW_BSLN_RESET_DEF);

                case CyESensorAutoResetMethod.SampleBased:
                    return (SAMPLEBASED_LOW_BSLN_RESET_DEF);

                default:
                    return (0);
            }
        }

        /// <summary>
        /// A number of conversions range.
        /// </summary>
        public static readonly CyRange R_NUM_CONVERSIONS =
            new CyRange(C_NUM_CONVERSIONS, 1, UInt16.MaxValue);

        /// <summary>
        /// The default IDAC code.
        /// </summary>
        public const Int32 C_IDAC_VALUE_DEF = 32;

        /// <summary>
        /// The default IDAC value.
        /// </summary>
        public static readonly CyIdac C_IDAC_DEF = new CyIdac();

        /// <summary>
        /// The MOD IDAC range.
        /// </summary>
        public static readonly CyRange R_IDAC_MOD =
            new CyRange(C_IDAC_VALUE_DEF, 1, 250);

        /// <summary>
        /// The compensation IDAC range.
        /// </summary>
        public static readonly CyRange R_IDAC_COMP =
            new CyRange(C_IDAC_VALUE_DEF, 0, 127);

        /// <summary>
        /// The CSX IDAC range for CSDv1.
        /// </summary>
        private static readonly CyRange R_IDAC_CSX_V1 =
            new CyRange(C_IDAC_VALUE_DEF, 0, 255);

        /// <summary>
        /// The CSX IDAC range for CSDv2.
        /// </summary>
        private static readonly CyRange R_IDAC_CSX_V2 =
            new CyRange(C_IDAC_VALUE_DEF, 0, 127);

        /// <summary>
        /// Gets the range of the CSX IDAC.
        /// </summary>
        /// <param name="isCsdV2">
        /// Specifies whether the CSD hardware block is CSDv2.
        /// </param>
        /// <returns>
        /// The range.
        /// </returns>
        public static CyRange R_IDAC_CSX(bool isCsdV2)
        {
            return (isCsdV2 ? R_IDAC_CSX_V2 : R_IDAC_CSX_V1);
        }

        /// <summary>
        /// Gets the IDAC range for corresponding sensing method.
        /// </summary>
        /// <param name="mode">
        /// The sensing method.
        /// </param>
        /// <param name="isCsdV2">
        /// Specifies whether the CSD hardware block is CSDv2.
        /// </param>
        /// <returns>
        /// The range.
        /// </returns>
        public static CyRange R_IDAC(CyESensingMode mode, bool isCsdV2)
        {
            switch (mode)
            {
                case CyESensingMode.CSD:
                    return (R_IDAC_COMP);

                case CyESensingMode.CSX:
                    return (R_IDAC_CSX(isCsdV2));

                default:
                    throw new System.ArgumentException("mode");
            }
        }

        #endregion

        #region CSX defaults and ranges

        /// <summary>
        /// The number of fingers availability range.
        /// </summary>
        public static readonly CyRange R_CSX_FINGERS_AVAIL =
            new CyRange(C_CSX_FINGERS_DEF, C_CSX_FINGERS_MIN,
                C_CSX_FINGERS_MAX);

        /// <summary>
        /// The default number of fingers.
        /// </summary>
        public const int C_CSX_FINGERS_DEF = 1;

        /// <summary>
        /// The minimum number of fingers.
        /// </summary>
        public const int C_CSX_FINGERS_MIN = 1;

        /// <summary>
        /// The maximum number of fingers.
        /// </summary>
        public const int C_CSX_FINGERS_MAX = 3;

        /// <summary>
        /// Tx frequency value - 100 kHz
        /// </summary>
        public const double C_CSX_TX_FREQ_100KHZ = 100;

        /// <summary>
        /// Tx frequency value - 300 kHz
        /// </summary>
        public const double C_CSX_TX_FREQ_300KHZ = 300;

        /// <summary>
        /// Tx frequency value - 1 MHz
        /// </summary>
        public const double C_CSX_TX_FREQ_1000KHZ = 1000;

        /// <summary>
        /// Tx frequency value - 3 MHz
        /// </summary>
        public const double C_CSX_TX_FREQ_3000KHZ = 3000;

        /// <summary>
        /// Indicates that <see cref="CyDefinitions.CyTouchpadData"/> is not
        /// defined.
        /// </summary>
        public const Int32 C_CSX_TOUCHPAD_UNDEFINED = 128;

        #endregion

        #region Widget documentation defaults and ranges

        /// <summary>
        /// The default widget name.
        /// </summary>
        public const String C_WIDGET_NAME_DEF = "WD";

        /// <summary>
        /// The maximum length of a widget name in characters.
        /// </summary>
        public const Int32 C_WIDGET_NAME_MAX_LENGTH = 16;

        /// <summary>
        /// The default widget type.
        /// </summary>
        public const CyEWidgetType C_WIDGET_TYPE_DEF = CyEWidgetType.None;

        /// <summary>
        /// The default sensing mode.
        /// </summary>
        public const CyESensingMode C_SENSING_MODE_DEF = CyESensingMode.CSD;

        /// <summary>
        /// The maximum number of widgets.
        /// Each widget is seen as an enum component in Datasheet flow.
        /// Each enum component has a maximum number of enums, 256.
        /// </summary>
        public const Int32 C_WIDGET_COUNT_MAX = 126;

        /// <summary>
        /// The maximum number of matrix buttons nodes.
        /// </summary>
        public const Int32 C_CSX_MATRIX_BUTTONS_NODES_MAX = 32;

        #endregion

        #region Widget operation defaults and ranges

        /// <summary>
        /// The default scan resolution.
        /// </summary>
        public const CyEScanResolution C_SCAN_RESOLUTION_DEF = CyEScanResolution._12;

        /// <summary>
        /// The default CSD block.
        /// </summary>
        public const CyECsdBlock C_CSD_BLOCK_DEF = CyECsdBlock.CSD0;

        #endregion

        #region Sensor/Electrode defaults and ranges

        /// <summary>
        /// Returns the range of widget's electrode count.
        /// </summary>
        /// <param name="type">
        /// The widget type.
        /// </param>
        /// <param name="mode">
        /// The sensing mode.
        /// </param>
        /// <param name="kind">
        /// The widget kind.
        /// </param>
        /// <returns>
        /// The widget range.
        /// </returns>
        public static CyRange R_ELTD_COUNT(CyEWidgetType type, CyESensingMode mode, CyEElectrodeKind kind)
        {
            switch (type)
            {
                case CyEWidgetType.MatrixButtons:
                    return (R_MB_COUNT);

                case CyEWidgetType.Touchpad:
                    return (R_TP_COUNT);

                case CyEWidgetType.Proximity:
                    return (R_PROX_COUNT);

                case CyEWidgetType.LinearSlider:
                case CyEWidgetType.RadialSlider:
                    return (R_LS_RS_COUNT);

                case CyEWidgetType.Button:
                    switch (kind)
                    {
                        case CyEElectrodeKind.None:
                        case CyEElectrodeKind.Column:
                            return (R_BT_COUNT);

                        case CyEElectrodeKind.Row:
                            return (R_CSX_BT_TX_COUNT);
                
                        default:
                            throw new System.ArgumentException("kind");
                    }

                default:
                    return (R_BT_COUNT);
            }
        }

        #region Button defaults and ranges

        /// <summary>
        /// CSD buttons count.
        /// </summary>
        private static readonly CyRange R_BT_COUNT = 
            new CyRange(1, 1, 32);

        /// <summary>
        /// CapSense CSD GUI supports only one Rx channel for CSX button widget.
        /// </summary>
        private static readonly CyRange R_CSX_BT_TX_COUNT =
            new CyRange(1, 1, 1);

        #endregion

        /// <summary>
        /// Linear/Radial slider element counts.
        /// </summary>
        private static readonly CyRange R_LS_RS_COUNT =
            new CyRange(5, 3, 32);

        /// <summary>
        /// Matrix buttons element counts.
        /// </summary>
        private static readonly CyRange R_MB_COUNT =
            new CyRange(2, 2, 16);

        /// <summary>
        /// Touchpad element counts.
        /// </summary>
        private static readonly CyRange R_TP_COUNT =
            new CyRange(6, 3, 16);

        /// <summary>
        /// Proximity sensor element counts.
        /// </summary>
        private static readonly CyRange R_PROX_COUNT =
            new CyRange(1, 1, 16);


        #region Finger capacitance

        /// <summary>
        /// The range of available values of finger capacitance in HW tuning
        /// mode, pF.
        /// </summary>
        private static readonly List<double> C_FINGER_CAP_VALUES_HW =
            new List<double>(new[]
            {
                0.02, 0.04, 0.08, 0.16, 0.32, 0.64, 1.28, 2.56, 5.12, 10.24,
                20.48
            });

        /// <summary>
        /// The range of available values of finger capacitance in TH tuning
        /// mode, pF.
        /// </summary>
        private static readonly List<double> C_FINGER_CAP_VALUES_TH =
            new List<double>(new[]
            {
                0.1, 0.2, 0.3, 0.4, 0.5, 0.6, 0.7, 0.8, 0.9, 1
            });

        /// <summary>
        /// Gets the available values of finger capacitance for the given
        /// tuning mode, pF.
        /// </summary>
        /// <param name="mode">
        /// The tuning mode.
        /// </param>
        /// <returns>
        /// The values.
        /// </returns>
        public static List<double> C_FINGER_CAP_VALUES(CyECsdTuningMode mode)
        {
            switch (mode)
            {
                case CyECsdTuningMode.Manual:
                case CyECsdTuningMode.SmartSenseAuto:
                    return (C_FINGER_CAP_VALUES_TH);

                case CyECsdTuningMode.SmartSenseManual:
                    return (C_FINGER_CAP_VALUES_HW);

                default:
                    throw new System.ArgumentException("mode");
            }
        }

        /// <summary>
        /// The default finger capacitance value, pF.
        /// </summary>
        public const double C_FINGER_CAP_DEF = 0.16f;

        /// <summary>
        /// The minimum value of finger capacitance, pF.
        /// </summary>
        public const double C_FINGER_CAP_MIN = 0.1f;

        /// <summary>
        /// The maximum value of finger capacitance, pF.
        /// </summary>
        public const double C_FINGER_CAP_MAX = 1;

        /// <summary>
        /// The conversion factor between tuning units and picharads.
        /// </summary>
        public const double C_FINGER_CAP_FACTOR = 50;

        /// <summary>
        /// The factor used for recalculations between pF and femtofarads.
        /// </summary>
        public const int C_FINGER_CAP_PF_IN_FF = 1000;

        #endregion

        # region Diplexing

        /// <summary>
        /// The default diplexing flag.
        /// </summary>
        public const Boolean C_DIPLEXING_DEF = false;

        #endregion


        #region Best positions

        /// <summary>
        /// The range of a maximum value of widget position.
        /// </summary>
        public static readonly CyRange R_MAX_POS = new CyRange(C_MAX_POS_DEF, 1, 1024);

        /// <summary>
        /// A default value of widget maximum position.
        /// </summary>
        public const Int32 C_MAX_POS_DEF = 100;

        /// <summary>
        /// The range of a maximum value of X-axis widget position.
        /// </summary>
        public static readonly CyRange R_MAX_X_POS = new CyRange(C_MAX_X_POS_DEF, 1, 1024);

        /// <summary>
        /// A default value of X-axis widget maximum position.
        /// </summary>
        public const Int32 C_MAX_X_POS_DEF = 100;

        /// <summary>
        /// The range of a maximum value of Y-axis widget position.
        /// </summary>
        public static readonly CyRange R_MAX_Y_POS = new CyRange(C_MAX_Y_POS_DEF, 1, 1024);

        /// <summary>
        /// A default value of Y-axis widget maximum position.
        /// </summary>
        public const Int32 C_MAX_Y_POS_DEF = 100;

        /// <summary>
        /// A default value of positional filter mode.
        /// </summary>
        public const CyEPositionFilter C_POSITION_FILTER_DEF =
            CyEPositionFilter.None;

        #endregion


        #region CapSense parameters

        /// <summary>
        /// The range of number of finger.
        /// </summary>
        public static readonly CyRange R_NUM_CENTROIDS =
            new CyRange(1, 1, 3);

        /// <summary>
        /// A default value of multiphase TX flag.
        /// </summary>
        public const Boolean C_MULTIPHASE_TX_DEF = false;

        /// <summary>
        /// A default sense clock frequency value.
        /// </summary>
        public const double C_SENSE_CLOCK_FREQ_DEF = -1;

        /// <summary>
        /// A default TX clock frequency value.
        /// </summary>
        public const double C_TX_CLOCK_FREQ_DEF = C_CSX_TX_FREQ_300KHZ;

        #endregion

        #endregion
    }
}
