/*
 * Holds the zoom settings: X and Y active distance thresholds, a zoom debounce count and a
 * scroll-to-zoom debounce count. Each is a byte read from and written to the inherited parameter
 * set under a Gestures_ key. Every setter calls SetValue only when the matching CyCsConst range
 * check returns true, and otherwise leaves the stored value unchanged. CyGestures puts this
 * wrapper in its enabled list only while ZoomEnabled is true.
 */
namespace CapSense_CSD_P4_v2_40
{
    using NorleNo.Extensions.Common;
    using NorleNo.Extensions.Gde;
    using System;
    using System.ComponentModel;
    using System.Linq;

    /// <summary>
    /// Serializable with no fields of its own; the values stay in the base class's parameter set.
    /// </summary>
    [Serializable]
    public class CyZoomGesturesProperties : CyParamInteraction, ICyPropertiesWrapper
    {
        #region Properties

        /// <summary> Zoom active distance threshold in X direction. </summary>
        [DisplayName("Zoom active distance threshold X")]
        [Description("This parameter sets the minimum active step distance (in pixels) that has to be cleared before a motion is considered an active zoom (in or out).")]
        [Category("\t\t\t\t\tZoom Parameters")]
        public byte ZoomActiveDistanceThresholdX
        {
            get
            {
                // The X and Y thresholds have separate keys and constants, so each axis can hold
                // its own minimum step distance.
                return this.GetValue<byte>("Gestures_ZoomActiveDistanceThresholdX");
            }
            set
            {
                if (CyCsConst.C_ZOOM_ACTIVE_DISTANCE_THRESHOLD_X.CheckRange(value, true))
                {
                    this.SetValue<byte>("Gestures_ZoomActiveDistanceThresholdX", value);
                }
            }
        }

        /// <summary> Zoom active distance threshold in Y direction. </summary>
        [DisplayName("Zoom active distance threshold Y")]
        [Description("This parameter sets the minimum active step distance (in pixels) that has to be cleared before a motion is considered an active zoom (in or out).")]
        [Category("\t\t\t\t\tZoom Parameters")]
        public byte ZoomActiveDistanceThresholdY
        {
            get
            {
                return this.GetValue<byte>("Gestures_ZoomActiveDistanceThresholdY");
            }
            set
            {
                if (CyCsConst.C_ZOOM_ACTIVE_DISTANCE_THRESHOLD_Y.CheckRange(value, true))
                {
                    this.SetValue<byte>("Gestures_ZoomActiveDistanceThresholdY", value);
                }
            }
        }

        /// <summary> Debounce count for zoom gestures. </summary>
        [DisplayName("Debounce zoom count")]
        [Description("This parameter sets the number of sequential zoom gestures in a particular direction (in or out) that have to be observed before the zoom gesture is deemed valid.")]
        [Category("\t\t\t\t\tZoom Parameters")]
        public byte DebounceZoomCount
        {
            get
            {
                // A byte, so the debounce count cannot exceed 255 whatever C_DEBOUNCE_ZOOM_COUNT
                // allows.
                return this.GetValue<byte>("Gestures_DebounceZoomCount");
            }
            set
            {
                // A rejected value is ignored without an exception, so a caller cannot tell from
                // the setter alone whether the write happened.
                if (CyCsConst.C_DEBOUNCE_ZOOM_COUNT.CheckRange(value, true))
                {
                    this.SetValue<byte>("Gestures_DebounceZoomCount", value);
                }
            }
        }

        /// <summary> Debounce count for zoom after a scroll. </summary>
        [DisplayName("Debounce scroll to zoom count")]
        [Description("This parameter sets the number of zoom gestures that need to be triggered for a valid zoom after a scroll gesture has been observed without removing fingers from the trackpad.")]
        [Category("\t\t\t\t\tZoom Parameters")]
        public byte DebounceScrollToZoomCount
        {
            get
            {
                // The key here is Gestures_DebounceTwoFingerScrollToZoomCount, not a name built
                // from the property name, so a search for DebounceScrollToZoomCount will not find
                // the stored entry.
                return this.GetValue<byte>("Gestures_DebounceTwoFingerScrollToZoomCount");
            }
            set
            {
                if (CyCsConst.C_DEBOUNCE_SCROLL_TO_ZOOM_COUNT.CheckRange(value, true))
                {
                    this.SetValue<byte>("Gestures_DebounceTwoFingerScrollToZoomCount", value);
                }
            }
        }

        #endregion

        /// <summary> Constructor. </summary>
        public CyZoomGesturesProperties() { }

        /// <summary> Constructor. </summary>
        public CyZoomGesturesProperties(CyCSParameters parameters)
            : base(parameters) { }

        /// <summary> Get's additional custom properties. </summary>
        public object[] GetAdditionalProperties()
        {
            // Returns a new one-element array holding this instance on each call.
            return new object[] { this };
        }
    }
}
