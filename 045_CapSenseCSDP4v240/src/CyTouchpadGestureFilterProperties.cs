using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace CapSense_CSD_P4_v2_40
{
    
    /// <summary>
    /// All the filter related properties of the touchpad are defined in this class
    /// </summary>
    [Serializable]
    public class CyTouchpadGestureFilterProperties : ICyPropertiesWrapper
    {
        /// <summary>
        /// Back-reference to the owning parameters object. It is not serialized and must be
        /// reattached after loading so the ballistic setter can update shared settings.
        /// </summary>
        private CyCSParameters m_parameters;

        /// <summary>
        /// This is used to access the main parameter to access the parent
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public CyCSParameters Parameters
        {
            get { return m_parameters; }
            set { m_parameters = value; }
        }

        /// <summary>
        /// Default is the enum's zero value, since no initializer is given. The same applies to the
        /// adaptive IIR and ballistic flags below.
        /// </summary>
        private CyEnDis m_xyJitterFilter;

        /// <summary>
        /// This filter eliminates noise in the XY coordinate that toggles between two values (jitter).
        /// </summary>
        [Category("\t\tPosition Noise Filters")]
        [DisplayName("XY jitter filter")]
        [Description("This filter eliminates noise in the XY coordinate that toggles between two values (jitter).")]
        [XmlAttribute("XYJitterFilter")]
        [TypeConverter(typeof(CyCsEnumConverter))]
        public CyEnDis XYJitterFilter
        {
            get { return m_xyJitterFilter; }
            set { m_xyJitterFilter = value; }
        }

        /// <summary>
        /// FirstOrderIIR_1_4 is the default for a new object. A value of 0 would disable the
        /// first-order filter in the register mask.
        /// </summary>
        private CyETouchpadGesturesFirstOrderIIRFilter m_firstOrderIIRFilter = CyETouchpadGesturesFirstOrderIIRFilter.FirstOrderIIR_1_4;

        /// <summary>
        /// Returns fraction of the most current centroid value added to (1 – fraction) of the previous filter value.
        /// </summary>
        [Category("\t\tPosition Noise Filters")]
        [DisplayName("First order IIR filter")]
        [XmlAttribute("FirstOrderIIRFilter")]
        [Description("Returns fraction of the most current centroid value added to (1 – fraction) of the previous filter value.")]
        [TypeConverter(typeof(CyCsEnumConverter))]
        public CyETouchpadGesturesFirstOrderIIRFilter FirstOrderIIRFilter
        {
            get { return m_firstOrderIIRFilter; }
            set { m_firstOrderIIRFilter = value; }
        }

        private CyEnDis m_adaptiveIIRFilter;

        /// <summary>
        /// Adaptive filter is a IIR filter that changes the co-efficient according to the speed of finger movement.
        /// </summary>
        [Category("\t\tPosition Noise Filters")]
        [DisplayName("Adaptive IIR filter")]
        [XmlAttribute("AdaptiveIIRFilter")]
        [Description("Adaptive filter is a IIR filter that changes the co-efficient according to the speed of finger movement.")]
        [TypeConverter(typeof(CyCsEnumConverter))]
        [RefreshProperties(RefreshProperties.All)]
        public CyEnDis AdaptiveIIRFilter
        {
            get { return m_adaptiveIIRFilter; }
            set { m_adaptiveIIRFilter = value; }
        }

        private CyEnDis m_ballisticMultiplier;

        /// <summary>
        /// Ballistic multiplier is used to provide better user experience of pointer movement for the user. Fast movement will move the cursor by more pixels.
        /// </summary>
        [Category("\t\tPosition Noise Filters")]
        [DisplayName("Ballistic multiplier")]
        [XmlAttribute("BallisticMultiplier")]
        [Description("Ballistic multiplier is used to provide better user experience of pointer movement for the user. Fast movement will move the cursor by more pixels.")]
        [TypeConverter(typeof(CyCsEnumConverter))]
        [RefreshProperties(RefreshProperties.All)]
        public CyEnDis BallisticMultiplier
        {
            get { return m_ballisticMultiplier;}
            // Besides storing the value, the setter mirrors the enabled state into the shared
            // settings object so other parts of the configuration can see it. When Parameters or
            // its settings are not yet attached (for example during XML deserialization), only the
            // local field changes.
            set { m_ballisticMultiplier = value;
            
                // Both checks are needed because Parameters is XmlIgnore and is assigned after
                // construction, so it is null while attributes are being read.
                if (Parameters != null && Parameters.m_settings != null)
                {
                    Parameters.m_settings.BallisticMultiplierEnabled = value == CyEnDis.Enabled;
                }
            
            }
        }

        /// <summary>
        /// Max and min coefficient have no range check in their setters, so nothing here keeps Max
        /// at or above Min.
        /// </summary>
        private byte m_adaptiveFilterCoeffMax = 60;
        /// <summary>
        /// This is the maximum possible value of filter co-efficient.
        /// </summary>
        [Category("\tAdaptive IIR Filter Settings")]
        [DisplayName("Max filter coefficient")]
        [Description("This is the maximum possible value of filter co-efficient.")]
        [XmlAttribute("AdaptiveFilterCoeffMax")]
        [RefreshProperties(RefreshProperties.All)]
        public byte AdaptiveFilterCoeffMax
        {
            get { return m_adaptiveFilterCoeffMax; }
            set
            {
                m_adaptiveFilterCoeffMax = value;
            }
        }

        /// <summary>
        /// A default of 1 against a max of 60 leaves the adaptive coefficient range 1..60 with the
        /// divisor of 64.
        /// </summary>
        private byte m_adaptiveFilterCoeffMin = 1;
        /// <summary>
        /// This is the minimum possible value of the filter co-effcient.
        /// </summary>
        [Category("\tAdaptive IIR Filter Settings")]
        [DisplayName("Min filter coefficient")]
        [Description("This is the minimum possible value of the filter co-effcient.")]
        [XmlAttribute("AdaptiveFilterCoeffMin")]
        [RefreshProperties(RefreshProperties.All)]
        public byte AdaptiveFilterCoeffMin
        {
            get { return m_adaptiveFilterCoeffMin; }
            set
            {
                m_adaptiveFilterCoeffMin = value;
            }
        }

        private byte m_adaptiveFilterLargeMove = 12;
        /// <summary>
        /// This is a threshold expressed in pixels. Any movement (measured in terms of pixels) greater than this threshold, is considered as a significant movement.
        /// </summary>
        [Category("\tAdaptive IIR Filter Settings")]
        [DisplayName("Large movement threshold")]
        [Description("This is a threshold expressed in pixels. Any movement (measured in terms of pixels) greater than this threshold, is considered as a significant movement.")]
        [XmlAttribute("AdaptiveFilterLargeMove")]
        [RefreshProperties(RefreshProperties.All)]
        public byte AdaptiveFilterLargeMove
        {
            get { return m_adaptiveFilterLargeMove; }
            set
            {
                // Out-of-range values are dropped without an exception and the previous value is
                // kept. CheckRange is called with true, so any reporting is left to that helper.
                // The same pattern is used by every range-checked setter below.
                if (CyCsConst.C_ADAPTIVE_FILTER_LARGE_MOVE.CheckRange(value, true))
                {
                    m_adaptiveFilterLargeMove = value;
                }
            }
        }

        /// <summary>
        /// With the defaults, movement thresholds are ordered no move (3) &lt; little move (7) &lt;
        /// large move (12). Each setter checks only its own constant range, not this ordering.
        /// </summary>
        private byte m_adaptiveFilterLittleMove = 7;
        /// <summary>
        /// This is a threshold expressed in pixels. Any movement (measured in terms of pixels) less than this threshold and greater than Significant Move threshold, is considered as a little movement.
        /// </summary>
        [Category("\tAdaptive IIR Filter Settings")]
        [DisplayName("Little movement threshold")]
        [Description("This is a threshold expressed in pixels. Any movement (measured in terms of pixels) less than this threshold and greater than Significant Move threshold, is considered as a little movement.")]
        [XmlAttribute("AdaptiveFilterLittleMove")]
        [RefreshProperties(RefreshProperties.All)]
        public byte AdaptiveFilterLittleMove
        {
            get { return m_adaptiveFilterLittleMove; }
            set
            {
                if (CyCsConst.C_ADAPTIVE_FILTER_LITTLE_MOVE.CheckRange(value, true))
                {
                    m_adaptiveFilterLittleMove = value;
                }
            }
        }

        private byte m_adaptiveFilterNoMove = 3;
        /// <summary>
        /// This is a threshold expressed in pixels. Any movement (measured in terms of pixels) less than this threshold is not considered as a movement.
        /// </summary>
        [Category("\tAdaptive IIR Filter Settings")]
        [DisplayName("No movement threshold")]
        [Description("This is a threshold expressed in pixels. Any movement (measured in terms of pixels) less than this threshold is not considered as a movement.")]
        [XmlAttribute("AdaptiveFilterNoMove")]
        [RefreshProperties(RefreshProperties.All)]
        public byte AdaptiveFilterNoMove
        {
            get { return m_adaptiveFilterNoMove; }
            set
            {
                if (CyCsConst.C_ADAPTIVE_FILTER_NO_MOVE.CheckRange(value, true))
                {
                    m_adaptiveFilterNoMove = value;
                }
            }
        }

        /// <summary>
        /// No range check is applied here, so any byte value, including 0, can be stored.
        /// </summary>
        private byte m_adaptiveFilterDivisor = 64;
        /// <summary>
        /// This is the divisor used in the filter.
        /// </summary>
        [Category("\tAdaptive IIR Filter Settings")]
        [DisplayName("Divisor")]
        [Description("This is the divisor used in the filter.")]
        [XmlAttribute("AdaptiveFilterDivisor")]
        [RefreshProperties(RefreshProperties.All)]
        public byte AdaptiveFilterDivisor
        {
            get { return m_adaptiveFilterDivisor; }
            set
            {
                m_adaptiveFilterDivisor = value;
            }
        }

        /// <summary>
        /// The ballistic settings carry no Description attribute, so the grid shows no help text
        /// for them.
        /// </summary>
        private byte m_ballisticAccelLevel = 9;
        /// <summary>
        /// This determines how quickly the device accelerates towards its maximum.
        /// </summary>
        [Category("\tBallistic Multiplier Settings")]
        [DisplayName("Acceleration level")]
        [XmlAttribute("BallisticAccelLevel")]
        public byte BallisticAccelLevel
        {
            get { return m_ballisticAccelLevel; }
            set
            {
                if (CyCsConst.C_BALLISTIC_ACCEL_LEVEL.CheckRange(value, true))
                {
                m_ballisticAccelLevel = value;
                }
            }
        }

        private byte m_ballisticSpeedLevel = 2;
        /// <summary>
        /// This is determines at what movement speed that the device starts accelerating.
        /// </summary>
        [Category("\tBallistic Multiplier Settings")]
        [DisplayName("Speed level")]
        [XmlAttribute("BallisticSpeedLevel")]
        public byte BallisticSpeedLevel
        {
            get { return m_ballisticSpeedLevel; }
            set
            {
                if (CyCsConst.C_BALLISTIC_SPEED_LEVEL.CheckRange(value, true))
                {
                    m_ballisticSpeedLevel = value;
                }
            }
        }


        private byte m_ballisticDivisor = 4;
        /// <summary>
        /// This is used to scale the speed at all points.
        /// </summary>
        [Category("\tBallistic Multiplier Settings")]
        [DisplayName("Divisor value")]
        [XmlAttribute("BallisticDivisor")]
        public byte BallisticDivisor
        {
            get { return m_ballisticDivisor; }
            set
            {
                if (CyCsConst.C_BALLISTIC_DIVISOR.CheckRange(value, true))
                {
                    m_ballisticDivisor = value;
                }
            }
        }


        /// <summary>
        /// The X and Y thresholds are checked against separate constants, so their allowed ranges
        /// can differ.
        /// </summary>
        private byte m_ballisticSpeedThresholdX = 3;
        /// <summary>
        /// This is used to prevent large, spurious values from confusing the data in the X direction.
        /// </summary>
        [Category("\tBallistic Multiplier Settings")]
        [DisplayName("Speed threshold X")]
        [XmlAttribute("BallisticSpeedThresholdX")]
        public byte BallisticSpeedThresholdX
        {
            get { return m_ballisticSpeedThresholdX; }
            set
            {
                if (CyCsConst.C_BALLISTIC_SPEED_THRESHOLD_X.CheckRange(value, true))
                {
                    m_ballisticSpeedThresholdX = value;
                }
            }
        }

        private byte m_ballisticSpeedThresholdY = 3;
        /// <summary>
        /// This is used to prevent large, spurious values from confusing the data in the Y direction.
        /// </summary>
        [Category("\tBallistic Multiplier Settings")]
        [DisplayName("Speed threshold Y")]
        [XmlAttribute("BallisticSpeedThresholdY")]
        public byte BallisticSpeedThresholdY
        {
            get { return m_ballisticSpeedThresholdY; }
            set
            {
                if (CyCsConst.C_BALLISTIC_SPEED_THRESHOLD_Y.CheckRange(value, true))
                {
                    m_ballisticSpeedThresholdY = value;
                }
            }
        }

        #region ICyPropertiesWrapper Members

        /// <summary>
        /// Returns the touchpad properties
        /// </summary>
        /// <returns>Returns the filter properties object</returns>
        public object[] GetAdditionalProperties()
        {
            // The object exposes itself as its only additional property set, so the grid shows
            // these filter properties directly.
            return new object[] { this };
        }

        #endregion

        /// <summary>
        /// This function returns the value of the position filter register
        /// </summary>
        /// <returns>Returns the position filter bitmask</returns>
        public byte GetPosFilterMask()
        {
            // Bit layout built here: 0x80 adaptive IIR, 0x40 ballistic multiplier, 0x10 XY jitter,
            // 0x08 first-order IIR enable, low three bits the IIR coefficient selection. Bit 0x20
            // is never set.
            byte result = 0;

            if (m_xyJitterFilter == CyEnDis.Enabled)
            {
                result |= 16;
            }

            if (m_adaptiveIIRFilter == CyEnDis.Enabled)
            {
                result |= 128;
            }

            if (m_ballisticMultiplier == CyEnDis.Enabled)
            {
                result |= 64;
            }

            // A nonzero IIR setting sets bit 3 (8) as the enable flag and ORs the enum's own value
            // into the low bits. For example, a value of 2 gives 8 | 2 = 10 (0x0A). Enum values
            // must therefore stay within 0..7 or they would collide with the enable bit or the
            // flag bits above it.
            if ((int)m_firstOrderIIRFilter != 0)
            {
                // The inner cast truncates the enum to a byte before the OR, so any enum value
                // above 255 would silently lose its high bits.
                result |= (byte)(8 | 
                    (byte)m_firstOrderIIRFilter);
            }

            return result;
        }
    }
}
