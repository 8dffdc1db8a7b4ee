/*
 * Converts touchpad-view option enums (value type, display mode, data type and touch position
 * display) into their display strings from TunerResources. Each method is a plain switch with one
 * case per supported member. An unsupported value throws ArgumentException naming the option kind,
 * so a missing mapping shows up at once instead of leaving a blank label in the user interface.
 */
using System;
using CapSense.Tuner.Preferences;

namespace CapSense.Tuner.Utils
{
    /// <summary>
    /// Tuner formatting methods.
    /// </summary>
    public static class CyTunerFormat
    {
        /// <summary>
        /// Value type format.
        /// </summary>
        /// <param name="type">Value type.</param>
        /// <returns>Value type.</returns>
        public static string ValueTypeFormat(CyETouchpadValueType type)
        {
            // Every supported value type has a case; adding a CyETouchpadValueType member without
            // a case here makes this method throw for it.
            switch (type)
            {
                case CyETouchpadValueType.AVERAGE:
                    return TunerResources.TouchpadValueTypeAverage;

                case CyETouchpadValueType.CURRENT:
                    return TunerResources.TouchpadValueTypeCurrent;

                case CyETouchpadValueType.MAX_HOLD:
                    return TunerResources.TouchpadValueTypeMaxHold;

                case CyETouchpadValueType.MAX_MIN:
                    return TunerResources.TouchpadValueTypeMaxMin;

                case CyETouchpadValueType.MIN_HOLD:
                    return TunerResources.TouchpadValueTypeMinHold;

                // An unknown value throws rather than returning a fallback string, unlike
                // CyEnumUtils.GetCommErrorDescription.
                default:
                    throw new ArgumentException("value type");
            }
        }

        /// <summary>
        /// Display mode format.
        /// </summary>
        /// <param name="mode">Display mode.</param>
        /// <returns>Displat mode.</returns>
        public static string DisplayModeFormat(CyETouchpadDisplayMode mode)
        {
            // Only the three drawing modes listed below have display text; any other mode value
            // ends in the exception below.
            switch (mode)
            {
                case CyETouchpadDisplayMode.LINE_DRAWING:
                    return TunerResources.TouchpadDisplayModeLineDrawing;

                case CyETouchpadDisplayMode.TOUCH_REPORTING:
                    return TunerResources.TouchpadDisplayModeTouchReporting;

                case CyETouchpadDisplayMode.TOUCH_TRACES:
                    return TunerResources.TouchpadDisplayModeTouchTraces;

                default:
                    // The exception message names the option kind so the failing formatter can be
                    // identified.
                    throw new ArgumentException("display mode");
            }
        }

        /// <summary>
        /// Data type format.
        /// </summary>
        /// <param name="type">Data type.</param>
        /// <returns>Data type.</returns>
        public static string DataTypeFormat(CyETouchpadDataType type)
        {
            // Baseline, diff count and raw count are the only data types with text; any other
            // value throws.
            switch (type)
            {
                case CyETouchpadDataType.BASELINE:
                    return TunerResources.TouchpadDataTypeBaseline;

                case CyETouchpadDataType.DIFF_COUNT:
                    return TunerResources.TouchpadDataTypeDiffCount;

                case CyETouchpadDataType.RAW_COUNT:
                    return TunerResources.TouchpadDataTypeRawCount;

                default:
                    throw new ArgumentException("data type");
            }
        }

        /// <summary>
        /// Touch position displaying format.
        /// </summary>
        /// <param name="mode">Diaplying format.</param>
        /// <returns>Touch position displaying.</returns>
        public static string TouchPositionDisplayingFormat(CyETouchPositionDisplaying mode)
        {
            // The CSD-only and CSX-only options map to their own strings, and DISPLAY_BOTH covers
            // both touch position sources.
            switch (mode)
            {
                case CyETouchPositionDisplaying.DISPLAY_BOTH:
                    return TunerResources.TouchPositionDisplayingBoth;

                case CyETouchPositionDisplaying.DISPLAY_CSD_TOUCH_POSITION:
                    return TunerResources.TouchPositionDisplayingOnlyCSD;

                case CyETouchPositionDisplaying.DISPLAY_CSX_TOUCH_POSITION:
                    return TunerResources.TouchPositionDisplayingOnlyCSX;

                default:
                    throw new ArgumentException("touch position displaying");
            }
        }
    }
}
