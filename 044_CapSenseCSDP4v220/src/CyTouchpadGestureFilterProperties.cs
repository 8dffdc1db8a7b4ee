/*
 * Holds the touchpad gesture position-filter settings as a serializable object. Its properties
 * appear in a property grid, grouped by category, and are stored as XML attributes. Four
 * properties turn filters on or off, and the rest are byte tuning values. Most byte setters pass
 * the new value through a range check in CyCsConst and keep the old value when the check fails.
 * The ballistic multiplier switch is also copied into the shared settings reached through
 * Parameters, and GetPosFilterMask packs the filter switches into one byte.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace CapSense_CSD_P4_v2_20
{
    /// <summary>
    /// This class describes the touchpad gesture position filter settings.
    /// </summary>
    [Serializable]
    public class CyTouchpadGestureFilterProperties : ICyPropertiesWrapper
    {
        #region Members
        /// <summary>
        /// These three on/off switches have no initializer, so each starts at the CyEnDis member
        /// whose numeric value is zero.
        /// </summary>
        private CyEnDis m_xyJitterFilter;
        private CyEnDis m_adaptiveIIRFilter;
        private CyEnDis m_ballisticMultiplier;
        /// <summary>
        /// Unlike the switches above, the first order IIR filter starts at an explicit choice
        /// rather than at the enum default.
        /// </summary>
        private CyETouchpadGesturesFirstOrderIIRFilter m_firstOrderIIRFilter = CyETouchpadGesturesFirstOrderIIRFilter.FirstOrderIIR_1_4;

        /// <summary>
        /// Defaults for the adaptive IIR settings, written in hex (0x3C is 60 and 0x40 is 64). Only
        /// the three movement thresholds are range-checked on set; the max coefficient, min
        /// coefficient and divisor accept any byte.
        /// </summary>
        private Byte m_adaptiveFilterCoeffMax = 0x3C;
        private Byte m_adaptiveFilterCoeffMin = 0x01;
        private Byte m_adaptiveFilterLargeMove = 0x0C;
        private Byte m_adaptiveFilterLittleMove = 0x07;
        private Byte m_adaptiveFilterNoMove = 0x03;
        private Byte m_adaptiveFilterDivisor = 0x40;

        /// <summary>
        /// Defaults for the ballistic multiplier settings. Each of these five setters range-checks
        /// the new value before storing it.
        /// </summary>
        private Byte m_ballisticAccelLevel = 0x09;
        private Byte m_ballisticSpeedLevel = 0x02;
        private Byte m_ballisticDivisor = 0x04;
        private Byte m_ballisticSpeedThresholdX = 0x03;
        private Byte m_ballisticSpeedThresholdY = 0x03;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        public CyTouchpadGestureFilterProperties()
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets CyParam.
        /// </summary>
        [Browsable(false), XmlIgnore]
        public CyCSParameters Parameters { get; set; }
        
        /// <summary>
        /// This filter eliminates noise in the XY coordinate that toggles between two values (jitter).
        /// </summary>
        [DisplayName("XY jitter filter")]
        [XmlAttributeAttribute("XYJitterFilter")]
        [Category("\t\tPosition Noise Filters")]
        [Description("This filter eliminates noise in the XY coordinate that toggles between two values (jitter).")]
        [TypeConverter(typeof(CyCsEnumConverter))]
        public CyEnDis XYJitterFilter
        {
            get
            {
                return m_xyJitterFilter;
            }
            set
            {
                // Stored as given with no check; the property grid shows whatever
                // CyCsEnumConverter makes of the value.
                m_xyJitterFilter = value;
            }
        }

        /// <summary>
        /// Returns fraction of the most current centroid value added to (1 – fraction) of the  previous  filter value.
        /// </summary>
        [Description("Returns fraction of the most current centroid value added to (1 – fraction) of the " +
            "previous filter value.")]
        [DisplayName("First order IIR filter")]
        [Category("\t\tPosition Noise Filters")]
        [TypeConverter(typeof(CyCsEnumConverter))]
        [XmlAttributeAttribute("FirstOrderIIRFilter")]
        public CyETouchpadGesturesFirstOrderIIRFilter FirstOrderIIRFilter
        {
            get
            {
                return m_firstOrderIIRFilter;
            }
            set
            {
                m_firstOrderIIRFilter = value;
            }
        }

        /// <summary>
        /// Adaptive filter is a IIR filter that changes the co-efficient according to the speed of finger movement.
        /// </summary>
        [Description("Adaptive filter is a IIR filter that changes the co-efficient according to the speed of finger movement.")]
        [DisplayName("Adaptive IIR filter")]
        [Category("\t\tPosition Noise Filters")]
        [RefreshProperties(RefreshProperties.All)]
        [TypeConverter(typeof(CyCsEnumConverter))]
        [XmlAttributeAttribute("AdaptiveIIRFilter")]
        public CyEnDis AdaptiveIIRFilter
        {
            get
            {
                return m_adaptiveIIRFilter;
            }
            set
            {
                // Only the local field changes here. Unlike BallisticMultiplier, this switch is
                // not copied into the shared settings.
                m_adaptiveIIRFilter = value;
            }
        }

        /// <summary>
        /// Ballistic multiplier is used to provide better user experience of pointer movement for the user. Fast movement will move the cursor by more pixels.
        /// </summary>
        [DisplayName("Ballistic multiplier")]
        [Category("\t\tPosition Noise Filters")]
        [RefreshProperties(RefreshProperties.All)]
        [Description("Ballistic multiplier is used to provide better user experience of pointer movement for the user. Fast movement will move the cursor by more pixels.")]
        [TypeConverter(typeof(CyCsEnumConverter))]
        [XmlAttributeAttribute("BallisticMultiplier")]
        public CyEnDis BallisticMultiplier
        {
            get
            {
                return m_ballisticMultiplier;
            }
            set
            {
                m_ballisticMultiplier = value;
                // Parameters is XmlIgnore, so on an instance built by XML deserialization it is
                // still null and only the local field is set. The shared flag is updated only once
                // both Parameters and its m_settings exist.
                if (Parameters != null && Parameters.m_settings != null)
                {
                    // Stores a bool, so the shared settings see only Enabled versus any other
                    // CyEnDis value.
                    Parameters.m_settings.BallisticMultiplierEnabled =
                        (value == CyEnDis.Enabled);
                }
            }
        }

        /// <summary>
        /// This is the maximum possible value of filter co-efficient.
        /// </summary>
        [Description("This is the maximum possible value of filter co-efficient.")]
        [RefreshProperties(RefreshProperties.All)]
        [DisplayName("Max filter coefficient")]
        [Category("\tAdaptive IIR Filter Settings")]
        [XmlAttributeAttribute("AdaptiveFilterCoeffMax")]
        public Byte AdaptiveFilterCoeffMax
        {
            get
            {
                return m_adaptiveFilterCoeffMax;
            }
            set
            {
                // No range check, so any byte from 0 to 255 is kept, including a max below the min
                // coefficient.
                m_adaptiveFilterCoeffMax = value;
            }
        }

        /// <summary>
        /// This is the minimum possible value of the filter co-effcient.
        /// </summary>
        [DisplayName("Min filter coefficient")]
        [Category("\tAdaptive IIR Filter Settings")]
        [RefreshProperties(RefreshProperties.All)]
        [Description("This is the minimum possible value of the filter co-effcient.")]
        [XmlAttributeAttribute("AdaptiveFilterCoeffMin")]
        public Byte AdaptiveFilterCoeffMin
        {
            get
            {
                return m_adaptiveFilterCoeffMin;
            }
            set
            {
                // Stored unchecked, like the max coefficient; the two are not compared with each
                // other.
                m_adaptiveFilterCoeffMin = value;
            }
        }

        /// <summary>
        /// This is a threshold expressed in pixels. Any movement (measured in terms of pixels) greater than this threshold, is considered as a significant movement.
        /// </summary>
        [Category("\tAdaptive IIR Filter Settings")]
        [RefreshProperties(RefreshProperties.All)]
        [DisplayName("Large movement threshold")]
        [Description("This is a threshold expressed in pixels. Any movement (measured in terms of pixels) greater than this threshold, is considered as a significant movement.")]
        [XmlAttributeAttribute("AdaptiveFilterLargeMove")]
        public Byte AdaptiveFilterLargeMove
        {
            get
            {
                return m_adaptiveFilterLargeMove;
            }
            set
            {
                // CheckRange gets the new value and true. When it returns false the assignment is
                // skipped and the property keeps its previous value. Each threshold is checked
                // only against its own range and not against the other thresholds, so their order
                // relative to one another is not kept by this class.
                if (CyCsConst.C_ADAPTIVE_FILTER_LARGE_MOVE.CheckRange(value, true))
                {
                    m_adaptiveFilterLargeMove = value;
                }
            }
        }

        /// <summary>
        /// This is a threshold expressed in pixels. Any movement (measured in terms of pixels) less than this threshold and greater than Significant Move threshold, is considered as a little movement.
        /// </summary>
        [Category("\tAdaptive IIR Filter Settings")]
        [XmlAttributeAttribute("AdaptiveFilterLittleMove")]
        [DisplayName("Little movement threshold")]
        [RefreshProperties(RefreshProperties.All)]
        [Description("This is a threshold expressed in pixels. Any movement (measured in terms of pixels) less than this threshold and greater than Significant Move threshold, is considered as a little movement.")]
        public Byte AdaptiveFilterLittleMove
        {
            get
            {
                return m_adaptiveFilterLittleMove;
            }
            set
            {
                if (CyCsConst.C_ADAPTIVE_FILTER_LITTLE_MOVE.CheckRange(value, true))
                {
                    // Same guarded assignment as the large movement threshold, but against the
                    // little movement limits.
                    m_adaptiveFilterLittleMove = value;
                }
            }
        }

        /// <summary>
        /// This is a threshold expressed in pixels. Any movement (measured in terms of pixels) less than this threshold is not considered as a movement.
        /// </summary>
        [DisplayName("No movement threshold")]
        [Category("\tAdaptive IIR Filter Settings")]
        [XmlAttributeAttribute("AdaptiveFilterNoMove")]
        [RefreshProperties(RefreshProperties.All)]
        [Description("This is a threshold expressed in pixels. Any movement (measured in terms of pixels) less than this threshold is not considered as a movement.")]
        public Byte AdaptiveFilterNoMove
        {
            get
            {
                return m_adaptiveFilterNoMove;
            }
            set
            {
                if (CyCsConst.C_ADAPTIVE_FILTER_NO_MOVE.CheckRange(value, true))
                {
                    // A value rejected by the no-movement range check is dropped, leaving the
                    // default 3 or the last accepted value in place.
                    m_adaptiveFilterNoMove = value;
                }
            }
        }

        /// <summary>
        /// This is the divisor used in the filter.
        /// </summary>
        [XmlAttributeAttribute("AdaptiveFilterDivisor")]
        [RefreshProperties(RefreshProperties.All)]
        [DisplayName("Divisor")]
        [Category("\tAdaptive IIR Filter Settings")]
        [Description("This is the divisor used in the filter.")]
        public Byte AdaptiveFilterDivisor
        {
            get
            {
                return m_adaptiveFilterDivisor;
            }
            set
            {
                // Not range-checked, so any byte is stored, zero included.
                m_adaptiveFilterDivisor = value;
            }
        }

        /// <summary>
        /// Acceleration level.
        /// </summary>
        [DisplayName("Acceleration level")]
        [Category("\tBallistic Multiplier Settings")]
        [XmlAttributeAttribute("BallisticAccelLevel")]
        public Byte BallisticAccelLevel
        {
            get
            {
                return m_ballisticAccelLevel;
            }
            set
            {
                // Range-checked against the acceleration level limits; a rejected value leaves the
                // field unchanged.
                if (CyCsConst.C_BALLISTIC_ACCEL_LEVEL.CheckRange(value, true))
                {
                    m_ballisticAccelLevel = value;
                }
            }
        }

        /// <summary>
        /// Speed level.
        /// </summary>
        [DisplayName("Speed level")]
        [XmlAttributeAttribute("BallisticSpeedLevel")]
        [Category("\tBallistic Multiplier Settings")]
        public Byte BallisticSpeedLevel
        {
            get
            {
                return m_ballisticSpeedLevel;
            }
            set
            {
                if (CyCsConst.C_BALLISTIC_SPEED_LEVEL.CheckRange(value, true))
                {
                    // Reached only when the speed level passes its own CyCsConst range check.
                    m_ballisticSpeedLevel = value;
                }
            }
        }

        /// <summary>
        /// Divisor value.
        /// </summary>
        [XmlAttributeAttribute("BallisticDivisor")]
        [Category("\tBallistic Multiplier Settings")]
        [DisplayName("Divisor value")]
        public Byte BallisticDivisor
        {
            get
            {
                return m_ballisticDivisor;
            }
            set
            {
                if (CyCsConst.C_BALLISTIC_DIVISOR.CheckRange(value, true))
                {
                    // A rejected divisor is dropped in the same way, so the stored divisor is
                    // either the default 4 or a value that passed the check.
                    m_ballisticDivisor = value;
                }
            }
        }

        /// <summary>
        /// SpeedThresholdX.
        /// </summary>
        [XmlAttributeAttribute("BallisticSpeedThresholdX")]
        [Category("\tBallistic Multiplier Settings")]
        [DisplayName("Speed threshold X")]
        public Byte BallisticSpeedThresholdX
        {
            get
            {
                return m_ballisticSpeedThresholdX;
            }
            set
            {
                if (CyCsConst.C_BALLISTIC_SPEED_THRESHOLD_X.CheckRange(value, true))
                {
                    // X and Y speed thresholds have separate limits and separate fields, so each
                    // can be set without touching the other.
                    m_ballisticSpeedThresholdX = value;
                }
            }
        }

        /// <summary>
        /// Speed threshold Y.
        /// </summary>
        [XmlAttributeAttribute("BallisticSpeedThresholdY")]
        [DisplayName("Speed threshold Y")]
        [Category("\tBallistic Multiplier Settings")]
        public Byte BallisticSpeedThresholdY
        {
            get
            {
                return m_ballisticSpeedThresholdY;
            }
            set
            {
                if (CyCsConst.C_BALLISTIC_SPEED_THRESHOLD_Y.CheckRange(value, true))
                {
                    // Same guarded store as the X threshold, using the Y limits.
                    m_ballisticSpeedThresholdY = value;
                }
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Returns a one-element array holding this instance itself, not a copy, so changes made
        /// through the returned object change these settings.
        /// </summary>
        public object[] GetAdditionalProperties()
        {
            return new object[] {this};
        }

        /// <summary>
        /// Builds the position filter bitmask from the current field values. Each switch adds its
        /// own bit only when it equals Enabled, and any IIR choice other than Disabled adds 0x08
        /// plus the enum's numeric value.
        /// </summary>
        public Byte GetPosFilterMask()
        {
            // Starts from 0, so with every switch off and the IIR choice Disabled the method
            // returns 0.
            Byte mask = 0;
            // The jitter filter sets bit 0x10, the adaptive IIR sets 0x80 and the ballistic
            // multiplier sets 0x40. For example, jitter and adaptive IIR on with the rest off
            // gives 0x10 | 0x80 = 0x90.
            if (m_xyJitterFilter == CyEnDis.Enabled) { mask |= 0x10; }
            if (m_adaptiveIIRFilter == CyEnDis.Enabled) { mask |= 0x80; }
            if (m_ballisticMultiplier == CyEnDis.Enabled) { mask |= 0x40; }
            // Disabled is the only IIR value that contributes nothing. Every other choice sets
            // 0x08 as well as its own value.
            if (m_firstOrderIIRFilter != CyETouchpadGesturesFirstOrderIIRFilter.Disabled)
            {
                // The enum's numeric value is ORed in unchanged next to 0x08, so its bits share
                // the same byte as the flag bits set above.
                mask |= (Byte)(0x08 | (Byte)m_firstOrderIIRFilter);
            }

            // The fields are read directly rather than through the properties, so the result
            // reflects exactly what is stored at the time of the call.
            return mask;
        }
        #endregion
    }
}
