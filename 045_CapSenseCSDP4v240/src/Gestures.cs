/*
 * Lets a property grid edit the gesture tuning settings (two-finger scroll, edge swipe, flick and
 * rotate) and checks that the scroll thresholds and scroll steps rise from level to level. Each
 * settings class reads and writes named "Gestures_" entries in a shared CyCSParameters set through
 * the inherited GetValue and SetValue. Each range-checked setter stores a value only when the
 * matching CyCsConst range check passes. Each GetAdditionalProperties returns the object itself.
 * CyGesturePropertiesWrapper's indexer receives a column name, finds that property's display text,
 * and returns error text when a neighbouring pair of levels is out of order, or null when nothing
 * is wrong.
 */
namespace CapSense_CSD_P4_v2_40
{
    using System;
    using System.Text;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Windows.Forms.Design;
    using System.Windows.Forms;
    using NorleNo.Extensions.Common;
    using NorleNo.Extensions.Gde;

    /// <summary>
    /// Holds the two-finger scroll settings: four X thresholds, four Y thresholds, four scroll
    /// steps, a debounce count and two inertial-scroll distances plus an inertial count level. The
    /// threshold and step properties form ordered chains. Those chains are not checked here but in
    /// CyGesturePropertiesWrapper, which finds each property by its DisplayName text.
    /// </summary>
    [Serializable]
    public class CyTwoFingerScrollGesturesProperties : CyParamInteraction, ICyPropertiesWrapper
    {
        #region Constructors

        /// <summary>
        /// Creates an instance without passing a parameter set to the base class; only the other
        /// constructor binds one.
        /// </summary>
        public CyTwoFingerScrollGesturesProperties()
        { }

        /// <summary>
        /// Binds the instance to the given parameter set, which every getter and setter below reads
        /// and writes through GetValue and SetValue.
        /// </summary>
        public CyTwoFingerScrollGesturesProperties(CyCSParameters parameters)
            : base(parameters)
        { }

        #endregion

        #region Public Properties

        /// <summary>
        /// The DisplayName text is the string CyGesturePropertiesWrapper switches on, so changing
        /// it here without changing the matching case label drops this property from the ordering
        /// checks. RefreshProperties.All makes the grid re-read every property after an edit, so
        /// errors shown on neighbouring thresholds are refreshed as well. The four leading tabs in
        /// the category sort before any letter, so this category comes ahead of those with fewer
        /// tabs when the grid sorts categories alphabetically.
        /// </summary>
        [DisplayName("Two finger scroll threshold 1 X")]
        [Description("This parameter sets the active distance in X direction that has to be exceeded to trigger first level scroll and updates scroll step value parameter to scroll step 1.")]
        [RefreshProperties(RefreshProperties.All)]
        [Category("\t\t\t\tTwo Finger Scroll Parameters")]
        public byte TwoFingerScrollThreshold1X
        {
            // The getter applies no range check and returns whatever the parameter set holds under
            // this key.
            get
            {
                byte value = GetValue<byte>("Gestures_TwoFingerScrollThreshold1X");

                return value;
            }
            set
            {
                // Only the range is checked here; if CheckRange fails, the setter returns and the
                // previous stored value stays. Whether threshold 1 X stays at or below threshold 2
                // X is judged later, in the wrapper's indexer.
                if (CyCsConst.C_TWO_FINGER_SCROLL_THRESHOLD_1_X.CheckRange(value, true))
                {
                    // The key must be the same string the getter uses, or a written value would
                    // never be read back.
                    SetValue<byte>("Gestures_TwoFingerScrollThreshold1X", value);
                }
            }
        }

        /// <summary>
        /// Second X level: the wrapper reports an error when it is below threshold 1 X, or when
        /// threshold 3 X is below it.
        /// </summary>
        [DisplayName("Two finger scroll threshold 2 X")]
        [Description("This parameter sets the active distance in X direction that has to be exceeded to trigger second level scroll and update scroll step value parameter to scroll step 2.")]
        [RefreshProperties(RefreshProperties.All)]
        [Category("\t\t\t\tTwo Finger Scroll Parameters")]
        public byte TwoFingerScrollThreshold2X
        {
            get
            {
                byte value = GetValue<byte>("Gestures_TwoFingerScrollThreshold2X");

                return value;
            }
            set
            {
                // A value outside the C_TWO_FINGER_SCROLL_THRESHOLD_2_X range is dropped without
                // changing the stored value.
                if (CyCsConst.C_TWO_FINGER_SCROLL_THRESHOLD_2_X.CheckRange(value, true))
                {
                    SetValue<byte>("Gestures_TwoFingerScrollThreshold2X", value);
                }
            }
        }

        /// <summary>
        /// Third X level, checked against threshold 2 X below it and threshold 4 X above it.
        /// </summary>
        [DisplayName("Two finger scroll threshold 3 X")]
        [Description("This parameter sets the active distance in X direction that has to be exceeded to trigger third level scroll and updates scroll step value parameter to scroll step 3. ")]
        [RefreshProperties(RefreshProperties.All)]
        [Category("\t\t\t\tTwo Finger Scroll Parameters")]
        public byte TwoFingerScrollThreshold3X
        {
            get
            {
                byte value = GetValue<byte>("Gestures_TwoFingerScrollThreshold3X");

                return value;
            }
            set
            {
                // Range check only; the ordering against levels 2 and 4 is left to the wrapper.
                if (CyCsConst.C_TWO_FINGER_SCROLL_THRESHOLD_3_X.CheckRange(value, true))
                {
                    SetValue<byte>("Gestures_TwoFingerScrollThreshold3X", value);
                }
            }
        }

        /// <summary>
        /// Top X level: the wrapper compares it only with threshold 3 X and flags it when it is
        /// smaller.
        /// </summary>
        [DisplayName("Two finger scroll threshold 4 X")]
        [Description("This parameter sets the active distance in X direction that has to be exceeded to trigger fourth level scroll and updates scroll step value parameter to scroll step 4.")]
        [RefreshProperties(RefreshProperties.All)]
        [Category("\t\t\t\tTwo Finger Scroll Parameters")]
        public byte TwoFingerScrollThreshold4X
        {
            get
            {
                byte value = GetValue<byte>("Gestures_TwoFingerScrollThreshold4X");

                return value;
            }
            set
            {
                if (CyCsConst.C_TWO_FINGER_SCROLL_THRESHOLD_4_X.CheckRange(value, true))
                {
                    SetValue<byte>("Gestures_TwoFingerScrollThreshold4X", value);
                }
            }
        }

        /// <summary>
        /// Y-axis counterpart of threshold 1 X. The Y thresholds form their own chain and are never
        /// compared with the X levels, so X and Y may use unrelated values.
        /// </summary>
        [DisplayName("Two finger scroll threshold 1 Y")]
        [Description("This parameter sets the active distance in Y direction that has to be exceeded to trigger first level scroll and updates scroll step value parameter to scroll step 1.")]
        [RefreshProperties(RefreshProperties.All)]
        [Category("\t\t\t\tTwo Finger Scroll Parameters")]
        public byte TwoFingerScrollThreshold1Y
        {
            get
            {
                byte value = GetValue<byte>("Gestures_TwoFingerScrollThreshold1Y");

                return value;
            }
            set
            {
                // Stored only when the C_TWO_FINGER_SCROLL_THRESHOLD_1_Y range check passes.
                if (CyCsConst.C_TWO_FINGER_SCROLL_THRESHOLD_1_Y.CheckRange(value, true))
                {
                    SetValue<byte>("Gestures_TwoFingerScrollThreshold1Y", value);
                }
            }
        }

        /// <summary>
        /// Second Y level: an error appears when it is below threshold 1 Y or when threshold 3 Y is
        /// below it.
        /// </summary>
        [DisplayName("Two finger scroll threshold 2 Y")]
        [Description("This parameter sets the active distance in Y direction that has to be exceeded to trigger second level scroll and update scroll step value parameter to scroll step 2.")]
        [RefreshProperties(RefreshProperties.All)]
        [Category("\t\t\t\tTwo Finger Scroll Parameters")]
        public byte TwoFingerScrollThreshold2Y
        {
            get
            {
                byte value = GetValue<byte>("Gestures_TwoFingerScrollThreshold2Y");

                return value;
            }
            set
            {
                if (CyCsConst.C_TWO_FINGER_SCROLL_THRESHOLD_2_Y.CheckRange(value, true))
                {
                    SetValue<byte>("Gestures_TwoFingerScrollThreshold2Y", value);
                }
            }
        }

        /// <summary>
        /// Third Y level, compared with threshold 2 Y below it and threshold 4 Y above it.
        /// </summary>
        [DisplayName("Two finger scroll threshold 3 Y")]
        [Description("This parameter sets the active distance in Y direction that has to be exceeded to trigger third level scroll and updates scroll step value parameter to scroll step 3.")]
        [RefreshProperties(RefreshProperties.All)]
        [Category("\t\t\t\tTwo Finger Scroll Parameters")]
        public byte TwoFingerScrollThreshold3Y
        {
            get
            {
                byte value = GetValue<byte>("Gestures_TwoFingerScrollThreshold3Y");

                return value;
            }
            set
            {
                if (CyCsConst.C_TWO_FINGER_SCROLL_THRESHOLD_3_Y.CheckRange(value, true))
                {
                    SetValue<byte>("Gestures_TwoFingerScrollThreshold3Y", value);
                }
            }
        }

        /// <summary>
        /// Top Y level: it is checked only against threshold 3 Y.
        /// </summary>
        [DisplayName("Two finger scroll threshold 4 Y")]
        [Description("This parameter sets the active distance in Y direction that has to be exceeded to trigger fourth level scroll and updates scroll step value parameter to scroll step 4.")]
        [RefreshProperties(RefreshProperties.All)]
        [Category("\t\t\t\tTwo Finger Scroll Parameters")]
        public byte TwoFingerScrollThreshold4Y
        {
            get
            {
                byte value = GetValue<byte>("Gestures_TwoFingerScrollThreshold4Y");

                return value;
            }
            set
            {
                if (CyCsConst.C_TWO_FINGER_SCROLL_THRESHOLD_4_Y.CheckRange(value, true))
                {
                    SetValue<byte>("Gestures_TwoFingerScrollThreshold4Y", value);
                }
            }
        }

        /// <summary>
        /// First scroll step. The wrapper requires step 2 to be at least this value and reports a
        /// break with the ScrollStepError message for levels 2 and 1. Equal steps pass, because the
        /// comparison is strictly "less than".
        /// </summary>
        [DisplayName("Two finger scroll step 1")]
        [Description("This parameter sets number of scrolls to be reported when finger exceeds Scroll Threshold 1 X/Y.")]
        [RefreshProperties(RefreshProperties.All)]
        [Category("\t\t\t\tTwo Finger Scroll Parameters")]
        public byte TwoFingerScrollStep1
        {
            get
            {
                byte value = GetValue<byte>("Gestures_TwoFingerScrollStep1");

                return value;
            }
            set
            {
                // The range check limits this step on its own; the ordering with the other steps
                // is checked elsewhere.
                if (CyCsConst.C_TWO_FINGER_SCROLL_STEP_1.CheckRange(value, true))
                {
                    SetValue<byte>("Gestures_TwoFingerScrollStep1", value);
                }
            }
        }

        /// <summary>
        /// Second scroll step, which must be at least step 1 and at most step 3 for the wrapper to
        /// report no error.
        /// </summary>
        [DisplayName("Two finger scroll step 2")]
        [Description("This parameter sets number of scrolls to be reported when finger exceeds Scroll Threshold 2 X/Y.")]
        [RefreshProperties(RefreshProperties.All)]
        [Category("\t\t\t\tTwo Finger Scroll Parameters")]
        public byte TwoFingerScrollStep2
        {
            get
            {
                byte value = GetValue<byte>("Gestures_TwoFingerScrollStep2");

                return value;
            }
            set
            {
                if (CyCsConst.C_TWO_FINGER_SCROLL_STEP_2.CheckRange(value, true))
                {
                    SetValue<byte>("Gestures_TwoFingerScrollStep2", value);
                }
            }
        }

        /// <summary>
        /// Third scroll step, compared with steps 2 and 4.
        /// </summary>
        [DisplayName("Two finger scroll step 3")]
        [Description("This parameter sets number of scrolls to be reported when finger exceeds Scroll Threshold 3 X/Y.")]
        [RefreshProperties(RefreshProperties.All)]
        [Category("\t\t\t\tTwo Finger Scroll Parameters")]
        public byte TwoFingerScrollStep3
        {
            get
            {
                byte value = GetValue<byte>("Gestures_TwoFingerScrollStep3");

                return value;
            }
            set
            {
                if (CyCsConst.C_TWO_FINGER_SCROLL_STEP_3.CheckRange(value, true))
                {
                    SetValue<byte>("Gestures_TwoFingerScrollStep3", value);
                }
            }
        }

        /// <summary>
        /// Highest scroll step, compared only with step 3.
        /// </summary>
        [DisplayName("Two finger scroll step 4")]
        [Description("This parameter sets number of scrolls to be reported when finger exceeds Scroll Threshold 4 X/Y.")]
        [RefreshProperties(RefreshProperties.All)]
        [Category("\t\t\t\tTwo Finger Scroll Parameters")]
        public byte TwoFingerScrollStep4
        {
            get
            {
                byte value = GetValue<byte>("Gestures_TwoFingerScrollStep4");

                return value;
            }
            set
            {
                if (CyCsConst.C_TWO_FINGER_SCROLL_STEP_4.CheckRange(value, true))
                {
                    SetValue<byte>("Gestures_TwoFingerScrollStep4", value);
                }
            }
        }

        /// <summary>
        /// Not part of an ordered chain. This property has no RefreshProperties attribute and no
        /// case in the wrapper's indexer, so the setter's range check is its only limit.
        /// </summary>
        [DisplayName("Two finger scroll debounce count")]
        [Description("This parameter sets the number of similar, sequential scroll gestures that should be performed before the scroll motion is considered valid.")]
        [Category("\t\t\t\tTwo Finger Scroll Parameters")]
        public byte TwoFingerScrollDebounceCount
        {
            get
            {
                byte value = GetValue<byte>("Gestures_TwoFingerScrollDebounceCount");

                return value;
            }
            set
            {
                if (CyCsConst.C_TWO_FINGER_SCROLL_DEBOUNCE_COUNT.CheckRange(value, true))
                {
                    SetValue<byte>("Gestures_TwoFingerScrollDebounceCount", value);
                }
            }
        }

        /// <summary>
        /// Three leading tabs place the inertial category after the scroll category and before the
        /// edge-swipe one. This distance is not compared with the scroll thresholds; only the
        /// setter's range check limits it.
        /// </summary>
        [DisplayName("Two finger inertial scroll active distance threshold X")]
        [Description("This parameter sets the active distance in X direction that has to be exceeded before a lift-off event to trigger inertial scroll.")]
        [Category("\t\t\tTwo Finger Inertial Scroll Parameters")]
        public byte TwoFingerInertialScrollActiveDistanceThresholdX
        {
            get
            {
                byte value = GetValue<byte>("Gestures_TwoFingerInertialScrollActiveDistanceThresholdX");

                return value;
            }
            set
            {
                // A rejected value leaves the stored distance as it was.
                if (CyCsConst.C_TWO_FINGER_INERTIAL_SCROLL_ACTIVE_DISTANCE_THRESHOLD_X.CheckRange(value, true))
                {
                    SetValue<byte>("Gestures_TwoFingerInertialScrollActiveDistanceThresholdX", value);
                }
            }
        }

        /// <summary>
        /// Y-direction counterpart of the inertial X distance, with the same range-only check.
        /// </summary>
        [DisplayName("Two finger inertial scroll active distance threshold Y")]
        [Description("This parameter sets the active distance in Y direction that has to be exceeded before a lift-off event to trigger inertial scroll.")]
        [Category("\t\t\tTwo Finger Inertial Scroll Parameters")]
        public byte TwoFingerInertialScrollActiveDistanceThresholdY
        {
            get
            {
                byte value = GetValue<byte>("Gestures_TwoFingerInertialScrollActiveDistanceThresholdY");

                return value;
            }
            set
            {
                if (CyCsConst.C_TWO_FINGER_INERTIAL_SCROLL_ACTIVE_DISTANCE_THRESHOLD_Y.CheckRange(value, true))
                {
                    SetValue<byte>("Gestures_TwoFingerInertialScrollActiveDistanceThresholdY", value);
                }
            }
        }

        /// <summary>
        /// The enum is displayed through CyCsEnumConverter. Unlike the byte settings, it has no
        /// range check: the setter stores any value it is given.
        /// </summary>
        [TypeConverter(typeof(CyCsEnumConverter))]
        [DisplayName("Two finger inertial scroll count level")]
        [Description("This use can select Low or High levels of inertial count.")]
        [Category("\t\t\tTwo Finger Inertial Scroll Parameters")]
        public CyEInertialScrollCountLevel TwoFingerInertialScrollCountLevel
        {
            get
            {
                CyEInertialScrollCountLevel value = GetValue<CyEInertialScrollCountLevel>("Gestures_TwoFingerInertialScrollCountLevel");

                return value;
            }
            set
            {
                // An enum variable can hold any value of its underlying type, so a cast integer
                // outside the declared members would also be stored.
                SetValue<CyEInertialScrollCountLevel>("Gestures_TwoFingerInertialScrollCountLevel", value);
            }
        }

        #endregion

        #region ICyPropertiesWrapper Members

        /// <summary>
        /// Returns a one-element array holding only this instance. The method is virtual, so a
        /// derived class can return more objects.
        /// </summary>
        public virtual object[] GetAdditionalProperties()
        {
            return new object[] { this };
        }

        #endregion
    }

    /// <summary>
    /// Holds the edge-swipe settings: a distance threshold, top and bottom angle limits, the width
    /// of the edge region, and two ushort timeouts. All of them are stored through the shared
    /// parameter set. None is checked against another property; each relies only on its own
    /// setter's range check.
    /// </summary>
    [Serializable]
    public class CyEdgeSwipeGesturesProperties : CyParamInteraction, ICyPropertiesWrapper
    {
        #region Constructors

        public CyEdgeSwipeGesturesProperties()
        { }

        /// <summary>
        /// Binds the instance to the parameter set that the getters and setters below read and
        /// write.
        /// </summary>
        public CyEdgeSwipeGesturesProperties(CyCSParameters parameters)
            : base(parameters)
        { }

        #endregion

        #region Public Properties

        /// <summary>
        /// Two leading tabs in the category place edge swipe after the two-finger categories and
        /// before flick.
        /// </summary>
        [DisplayName("Active edge swipe threshold")]
        [Description("This parameter sets the minimum active step distance (in pixels) from the point of touch-down, near the edge, that has to be exceeded before the gesture is triggered.")]
        [Category("\t\tEdge Swipe Parameters")]
        public byte ActiveEdgeSwipeThreshold
        {
            get
            {
                byte value = GetValue<byte>("Gestures_ActiveEdgeSwipeThreshold");

                return value;
            }
            set
            {
                // The threshold is stored only when C_ACTIVE_EDGE_SWIPE_THRESHOLD accepts it.
                if (CyCsConst.C_ACTIVE_EDGE_SWIPE_THRESHOLD.CheckRange(value, true))
                {
                    SetValue<byte>("Gestures_ActiveEdgeSwipeThreshold", value);
                }
            }
        }

        /// <summary>
        /// The byte type caps the angle at 255 even before the range check; C_TOP_ANGLE_THRESHOLD
        /// sets the limits that are actually enforced.
        /// </summary>
        [DisplayName("Top angle threshold")]
        [Description("This parameter defines the maximum angle (in degrees) that the path of a finger can subtend on the point of touch-down, near the edge.")]
        [Category("\t\tEdge Swipe Parameters")]
        public byte TopAngleThreshold
        {
            get
            {
                byte value = GetValue<byte>("Gestures_TopAngleThreshold");

                return value;
            }
            set
            {
                // A value outside the range leaves the stored top angle unchanged.
                if (CyCsConst.C_TOP_ANGLE_THRESHOLD.CheckRange(value, true))
                {
                    SetValue<byte>("Gestures_TopAngleThreshold", value);
                }
            }
        }

        /// <summary>
        /// Same shape as the top angle, with its own key and its own range constant, so the two
        /// angles can be limited differently.
        /// </summary>
        [DisplayName("Bottom angle threshold")]
        [Description("This parameter defines the maximum angle (in degrees) that the path of a finger can subtend on the point of touch-down, near the edge.")]
        [Category("\t\tEdge Swipe Parameters")]
        public byte BottomAngleThreshold
        {
            get
            {
                byte value = GetValue<byte>("Gestures_BottomAngleThreshold");

                return value;
            }
            set
            {
                if (CyCsConst.C_BOTTOM_ANGLE_THRESHOLD.CheckRange(value, true))
                {
                    SetValue<byte>("Gestures_BottomAngleThreshold", value);
                }
            }
        }

        /// <summary>
        /// The region width is range-checked alone and never compared with the swipe threshold.
        /// </summary>
        [DisplayName("Width of disambiguation region")]
        [Description("This parameter sets the edge area for the edge swipe gestures. A valid edge swipe gesture should start within the width of disambiguation region.")]
        [Category("\t\tEdge Swipe Parameters")]
        public byte WidthOfDisambiguationRegion
        {
            get
            {
                byte value = GetValue<byte>("Gestures_WidthOfDisambiguationRegion");

                return value;
            }
            set
            {
                if (CyCsConst.C_WIDTH_OF_DISAMBIGUATION_REGION.CheckRange(value, true))
                {
                    SetValue<byte>("Gestures_WidthOfDisambiguationRegion", value);
                }
            }
        }

        /// <summary>
        /// Stored under the key "Gestures_EdgeSwipeTime", which differs from the property name. The
        /// getter and setter must keep using this exact string to reach the same entry.
        /// </summary>
        [DisplayName("Edge swipe timeout")]
        [Description("For edge swipe detection finger should exceed Edge Swipe Active Distance within Edge Swipe Timeout.")]
        [Category("\t\tEdge Swipe Parameters")]
        public ushort EdgeSwipeTimeout
        {
            get
            {
                ushort value = GetValue<ushort>("Gestures_EdgeSwipeTime");

                return value;
            }
            set
            {
                // ushort allows values up to 65535; C_EDGE_SWIPE_TIMEOUT narrows that range.
                if (CyCsConst.C_EDGE_SWIPE_TIMEOUT.CheckRange(value, true))
                {
                    SetValue<ushort>("Gestures_EdgeSwipeTime", value);
                }
            }
        }

        /// <summary>
        /// A ushort like the edge-swipe timeout, but stored under its own key and checked against
        /// its own range constant.
        /// </summary>
        [DisplayName("Edge swipe complete timeout")]
        [Description("Defines time to wait for the edge swipe gesture to complete. Other gestures are not detected until this time completes.")]
        [Category("\t\tEdge Swipe Parameters")]
        public ushort EdgeSwipeCompleteTimeout
        {
            get
            {
                ushort value = GetValue<ushort>("Gestures_EdgeSwipeCompleteTimeout");

                return value;
            }
            set
            {
                if (CyCsConst.C_EDGE_SWIPE_COMPLETE_TIMEOUT.CheckRange(value, true))
                {
                    SetValue<ushort>("Gestures_EdgeSwipeCompleteTimeout", value);
                }
            }
        }

        #endregion

        #region ICyPropertiesWrapper Members

        /// <summary>
        /// Unlike the two-finger class, this method is not virtual; it returns only this instance.
        /// </summary>
        public object[] GetAdditionalProperties()
        {
            return new object[] { this };
        }

        #endregion
    }

    /// <summary>
    /// Holds the flick settings: distance thresholds in X and Y, and a ushort sample time. Each is
    /// range-checked on its own, and none has a case in the wrapper's indexer.
    /// </summary>
    [Serializable]
    public class CyFlickGesturesProperties : CyParamInteraction, ICyPropertiesWrapper
    {
        #region Constructors

        public CyFlickGesturesProperties()
        { }

        public CyFlickGesturesProperties(CyCSParameters parameters)
            : base(parameters)
        { }

        #endregion

        #region Public Properties

        /// <summary>
        /// One tab in the category places flick after edge swipe and before rotate.
        /// </summary>
        [DisplayName("Flick active distance threshold X")]
        [Description("This parameter sets the minimum active step distance (in pixels) that has to be exceeded before motion is considered active.")]
        [Category("\tFlick Parameters")]
        public byte FlickActiveDistanceThresholdX
        {
            get
            {
                byte value = GetValue<byte>("Gestures_FlickActiveDistanceThresholdX");

                return value;
            }
            set
            {
                // Stored only when C_FLICK_ACTIVE_DISTANCE_THRESHOLD_X accepts the value.
                if (CyCsConst.C_FLICK_ACTIVE_DISTANCE_THRESHOLD_X.CheckRange(value, true))
                {
                    SetValue<byte>("Gestures_FlickActiveDistanceThresholdX", value);
                }
            }
        }

        /// <summary>
        /// Y counterpart of the X distance, with its own range constant.
        /// </summary>
        [DisplayName("Flick active distance threshold Y")]
        [Description("This parameter sets the minimum active step distance (in pixels) that has to be exceeded before motion is considered active.")]
        [Category("\tFlick Parameters")]
        public byte FlickActiveDistanceThresholdY
        {
            get
            {
                byte value = GetValue<byte>("Gestures_FlickActiveDistanceThresholdY");

                return value;
            }
            set
            {
                if (CyCsConst.C_FLICK_ACTIVE_DISTANCE_THRESHOLD_Y.CheckRange(value, true))
                {
                    SetValue<byte>("Gestures_FlickActiveDistanceThresholdY", value);
                }
            }
        }

        /// <summary>
        /// Stored as a ushort under "Gestures_FlickSampleTime" and checked against
        /// C_DEBOUNCE_FLICK_COUNT, so the allowed range is whatever that constant defines.
        /// </summary>
        [DisplayName("Flick sample time")]
        [Description("This parameter sets the number of similar, sequential flick gestures that should be performed before the flick motion is considered valid.")]
        [Category("\tFlick Parameters")]
        public ushort FlickSampleTime
        {
            get
            {
                ushort value = GetValue<ushort>("Gestures_FlickSampleTime");

                return value;
            }
            set
            {
                if (CyCsConst.C_DEBOUNCE_FLICK_COUNT.CheckRange(value, true))
                {
                    SetValue<ushort>("Gestures_FlickSampleTime", value);
                }
            }
        }

        #endregion

        #region ICyPropertiesWrapper Members

        /// <summary>
        /// Returns only this instance to the caller.
        /// </summary>
        public object[] GetAdditionalProperties()
        {
            return new object[] { this };
        }

        #endregion
    }

    /// <summary>
    /// Holds the single rotate setting. Its category has no leading tab, so it sorts after every
    /// tab-prefixed gesture category.
    /// </summary>
    [Serializable]
    public class CyRotateGesturesProperties : CyParamInteraction, ICyPropertiesWrapper
    {
        #region Constructors

        public CyRotateGesturesProperties()
        { }

        public CyRotateGesturesProperties(CyCSParameters parameters)
            : base(parameters)
        { }

        #endregion

        #region Public Properties

        /// <summary>
        /// The byte is range-checked in the setter and is not cross-checked with any other
        /// property.
        /// </summary>
        [DisplayName("Rotate debounce limit")]
        [Description("This parameter sets the number of sequential pan gestures in a particular direction that have to be observed before the rotate gesture is deemed invalid.")]
        [Category("Rotate Parameters")]
        public byte RotateDebounceLimit
        {
            get
            {
                byte value = GetValue<byte>("Gestures_RotateDebounceLimit");

                return value;
            }
            set
            {
                // An out-of-range value is dropped without changing the stored limit.
                if (CyCsConst.C_ROTATE_DEBOUNCE_LIMIT.CheckRange(value, true))
                {
                    SetValue<byte>("Gestures_RotateDebounceLimit", value);
                }
            }
        }

        #endregion

        #region ICyPropertiesWrapper Members

        /// <summary>
        /// Returns this instance alone.
        /// </summary>
        public object[] GetAdditionalProperties()
        {
            return new object[] { this };
        }

        #endregion
    }

    /// <summary>
    /// Checks gesture settings for the property grid. The indexer is asked per column and returns
    /// error text or null. FilterProperties passes every property through unchanged.
    /// </summary>
    public class CyGesturePropertiesWrapper : CyPropertiesBaseWrapper
    {
        /// <summary>
        /// Hands the parameter set to the base wrapper, which the GetPropertyValue and
        /// GetPropertyDisplayName lookups below rely on.
        /// </summary>
        public CyGesturePropertiesWrapper(CyCSParameters parameters)
            : base(parameters)
        { }

        /// <summary>
        /// Returns the collection it was given, so no property is hidden or removed.
        /// </summary>
        public override PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection pb)
        {
            return pb;
        }

        /// <summary>
        /// Checks only the pairs that include the edited level. Example: X thresholds 10, 8, 12, 20
        /// with threshold 2 X edited: pair 1–2 fails because 8 &lt; 10, pair 2–3 passes because 12
        /// ≥ 8, and pair 3–4 is skipped, so one error names levels 2 and 1. Editing threshold 3 X
        /// with the same values returns null, because pair 1–2 is not checked.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                // Stays null until AddError is first called; the null check at the end turns "no
                // error" into a null return.
                StringBuilder result = null;

                GetPropertyValue(columnName);
                // The switch uses the display text, not the column name, so every case label must
                // match a DisplayName string exactly.
                string displayName = GetPropertyDisplayName(columnName);

                // A display name matching no case leaves result null, so every property outside
                // the threshold and step chains reports no error.
                switch (displayName)
                {
                    case "One finger scroll threshold 1 X":
                    case "One finger scroll threshold 2 X":
                    case "One finger scroll threshold 3 X":
                    case "One finger scroll threshold 4 X":

                        // All four levels are read, whichever one was edited, because the edited
                        // level is compared with its neighbours on both sides.
                        byte oneFingerScrollThreshold1X;
                        byte oneFingerScrollThreshold2X;
                        byte oneFingerScrollThreshold3X;
                        byte oneFingerScrollThreshold4X;

                        // If the text is not a valid byte, TryParse sets the variable to 0. A
                        // level that fails to parse then takes part in the comparisons as 0.
                        byte.TryParse(GetPropertyValue("One finger scroll threshold 1 X").ToString(), out oneFingerScrollThreshold1X);
                        byte.TryParse(GetPropertyValue("One finger scroll threshold 2 X").ToString(), out oneFingerScrollThreshold2X);
                        byte.TryParse(GetPropertyValue("One finger scroll threshold 3 X").ToString(), out oneFingerScrollThreshold3X);
                        byte.TryParse(GetPropertyValue("One finger scroll threshold 4 X").ToString(), out oneFingerScrollThreshold4X);

                        // Exactly one of these flags is true, and it decides which neighbouring
                        // pairs below are checked.
                        bool isScrollThreshold1X = (displayName == "One finger scroll threshold 1 X");
                        bool isScrollThreshold2X = (displayName == "One finger scroll threshold 2 X");
                        bool isScrollThreshold3X = (displayName == "One finger scroll threshold 3 X");
                        bool isScrollThreshold4X = (displayName == "One finger scroll threshold 4 X");

                        // Pair 1–2 is checked when level 1 or level 2 was edited. It fails only
                        // when level 2 is strictly below level 1.
                        if (isScrollThreshold1X || isScrollThreshold2X)
                        {
                            if (oneFingerScrollThreshold2X < oneFingerScrollThreshold1X)
                            {
                                CyPropertySite.AddError(ref result, String.Format(CyCsResource.ScrollThresholdErrorX, 2, 1));
                            }
                        }

                        // Pair 2–3 is checked when level 2 or level 3 was edited, so editing level
                        // 2 can report both pair 1–2 and pair 2–3.
                        if (isScrollThreshold2X || isScrollThreshold3X)
                        {
                            if (oneFingerScrollThreshold3X < oneFingerScrollThreshold2X)
                            {
                                CyPropertySite.AddError(ref result, String.Format(CyCsResource.ScrollThresholdErrorX, 3, 2));
                            }
                        }

                        // Pair 3–4 is checked when level 3 or level 4 was edited. Both the path
                        // that adds the error and the one that does not leave the switch.
                        if ((isScrollThreshold3X || isScrollThreshold4X) && oneFingerScrollThreshold4X < oneFingerScrollThreshold3X)
                        {
                            CyPropertySite.AddError(ref result, String.Format(CyCsResource.ScrollThresholdErrorX, 4, 3));
                            break;
                        }

                        break;

                    // Same three pairwise checks as the one-finger X chain, applied to the Y
                    // levels and reported with the Y error text.
                    case "One finger scroll threshold 1 Y":
                    case "One finger scroll threshold 2 Y":
                    case "One finger scroll threshold 3 Y":
                    case "One finger scroll threshold 4 Y":

                        byte oneFingerScrollThreshold1Y;
                        byte oneFingerScrollThreshold2Y;
                        byte oneFingerScrollThreshold3Y;
                        byte oneFingerScrollThreshold4Y;

                        // Unparsable values become 0 here as well.
                        byte.TryParse(GetPropertyValue("One finger scroll threshold 1 Y").ToString(), out oneFingerScrollThreshold1Y);
                        byte.TryParse(GetPropertyValue("One finger scroll threshold 2 Y").ToString(), out oneFingerScrollThreshold2Y);
                        byte.TryParse(GetPropertyValue("One finger scroll threshold 3 Y").ToString(), out oneFingerScrollThreshold3Y);
                        byte.TryParse(GetPropertyValue("One finger scroll threshold 4 Y").ToString(), out oneFingerScrollThreshold4Y);

                        bool isScrollThreshold1Y = (displayName == "One finger scroll threshold 1 Y");
                        bool isScrollThreshold2Y = (displayName == "One finger scroll threshold 2 Y");
                        bool isScrollThreshold3Y = (displayName == "One finger scroll threshold 3 Y");
                        bool isScrollThreshold4Y = (displayName == "One finger scroll threshold 4 Y");

                        // Pair 1–2 of the Y chain, checked only when level 1 Y or level 2 Y was
                        // edited.
                        if (isScrollThreshold1Y || isScrollThreshold2Y)
                        {
                            if (oneFingerScrollThreshold2Y < oneFingerScrollThreshold1Y)
                            {
                                CyPropertySite.AddError(ref result, String.Format(CyCsResource.ScrollThresholdErrorY, 2, 1));
                            }
                        }

                        // Pair 2–3 of the Y chain.
                        if (isScrollThreshold2Y || isScrollThreshold3Y)
                        {
                            if (oneFingerScrollThreshold3Y < oneFingerScrollThreshold2Y)
                            {
                                CyPropertySite.AddError(ref result, String.Format(CyCsResource.ScrollThresholdErrorY, 3, 2));
                            }
                        }

                        // Pair 3–4 of the Y chain; equal values pass.
                        if ((isScrollThreshold3Y || isScrollThreshold4Y) && oneFingerScrollThreshold4Y < oneFingerScrollThreshold3Y)
                        {
                            CyPropertySite.AddError(ref result, String.Format(CyCsResource.ScrollThresholdErrorY, 4, 3));
                            break;
                        }

                        break;

                    // These labels match the DisplayName attributes of the two-finger class above.
                    // Its X thresholds get the same pairwise checks and the same
                    // ScrollThresholdErrorX text as the one-finger chain.
                    case "Two finger scroll threshold 1 X":
                    case "Two finger scroll threshold 2 X":
                    case "Two finger scroll threshold 3 X":
                    case "Two finger scroll threshold 4 X":

                        byte twoFingerScrollThreshold1X;
                        byte twoFingerScrollThreshold2X;
                        byte twoFingerScrollThreshold3X;
                        byte twoFingerScrollThreshold4X;

                        // Each value is read back by display name, then parsed from its text form;
                        // a failed parse yields 0.
                        byte.TryParse(GetPropertyValue("Two finger scroll threshold 1 X").ToString(), out twoFingerScrollThreshold1X);
                        byte.TryParse(GetPropertyValue("Two finger scroll threshold 2 X").ToString(), out twoFingerScrollThreshold2X);
                        byte.TryParse(GetPropertyValue("Two finger scroll threshold 3 X").ToString(), out twoFingerScrollThreshold3X);
                        byte.TryParse(GetPropertyValue("Two finger scroll threshold 4 X").ToString(), out twoFingerScrollThreshold4X);

                        bool isScrollThreshold1XTwo = (displayName == "Two finger scroll threshold 1 X");
                        bool isScrollThreshold2XTwo = (displayName == "Two finger scroll threshold 2 X");
                        bool isScrollThreshold3XTwo = (displayName == "Two finger scroll threshold 3 X");
                        bool isScrollThreshold4XTwo = (displayName == "Two finger scroll threshold 4 X");

                        // Pair 1–2 of the two-finger X chain: for example, threshold 1 X = 30 and
                        // threshold 2 X = 25 reports levels 2 and 1.
                        if (isScrollThreshold1XTwo || isScrollThreshold2XTwo)
                        {
                            if (twoFingerScrollThreshold2X < twoFingerScrollThreshold1X)
                            {
                                CyPropertySite.AddError(ref result, String.Format(CyCsResource.ScrollThresholdErrorX, 2, 1));
                            }
                        }

                        // Pair 2–3 of the two-finger X chain.
                        if (isScrollThreshold2XTwo || isScrollThreshold3XTwo)
                        {
                            if (twoFingerScrollThreshold3X < twoFingerScrollThreshold2X)
                            {
                                CyPropertySite.AddError(ref result, String.Format(CyCsResource.ScrollThresholdErrorX, 3, 2));
                            }
                        }

                        // Pair 3–4 of the two-finger X chain, checked only from level 3 or level
                        // 4.
                        if ((isScrollThreshold3XTwo || isScrollThreshold4XTwo) && twoFingerScrollThreshold4X < twoFingerScrollThreshold3X)
                        {
                            CyPropertySite.AddError(ref result, String.Format(CyCsResource.ScrollThresholdErrorX, 4, 3));
                            break;
                        }

                        break;

                    // Two-finger Y thresholds, checked the same way with the Y error text.
                    case "Two finger scroll threshold 1 Y":
                    case "Two finger scroll threshold 2 Y":
                    case "Two finger scroll threshold 3 Y":
                    case "Two finger scroll threshold 4 Y":

                        byte twoFingerScrollThreshold1Y;
                        byte twoFingerScrollThreshold2Y;
                        byte twoFingerScrollThreshold3Y;
                        byte twoFingerScrollThreshold4Y;

                        // All four Y levels are read so that both neighbours of the edited level
                        // are available.
                        byte.TryParse(GetPropertyValue("Two finger scroll threshold 1 Y").ToString(), out twoFingerScrollThreshold1Y);
                        byte.TryParse(GetPropertyValue("Two finger scroll threshold 2 Y").ToString(), out twoFingerScrollThreshold2Y);
                        byte.TryParse(GetPropertyValue("Two finger scroll threshold 3 Y").ToString(), out twoFingerScrollThreshold3Y);
                        byte.TryParse(GetPropertyValue("Two finger scroll threshold 4 Y").ToString(), out twoFingerScrollThreshold4Y);

                        bool isScrollThreshold1YTwo = (displayName == "Two finger scroll threshold 1 Y");
                        bool isScrollThreshold2YTwo = (displayName == "Two finger scroll threshold 2 Y");
                        bool isScrollThreshold3YTwo = (displayName == "Two finger scroll threshold 3 Y");
                        bool isScrollThreshold4YTwo = (displayName == "Two finger scroll threshold 4 Y");

                        // Pair 1–2 of the two-finger Y chain.
                        if (isScrollThreshold1YTwo || isScrollThreshold2YTwo)
                        {
                            if (twoFingerScrollThreshold2Y < twoFingerScrollThreshold1Y)
                            {
                                CyPropertySite.AddError(ref result, String.Format(CyCsResource.ScrollThresholdErrorY, 2, 1));
                            }
                        }

                        // Pair 2–3 of the two-finger Y chain.
                        if (isScrollThreshold2YTwo || isScrollThreshold3YTwo)
                        {
                            if (twoFingerScrollThreshold3Y < twoFingerScrollThreshold2Y)
                            {
                                CyPropertySite.AddError(ref result, String.Format(CyCsResource.ScrollThresholdErrorY, 3, 2));
                            }
                        }

                        // Pair 3–4 of the two-finger Y chain.
                        if ((isScrollThreshold3YTwo || isScrollThreshold4YTwo) && twoFingerScrollThreshold4Y < twoFingerScrollThreshold3Y)
                        {
                            CyPropertySite.AddError(ref result, String.Format(CyCsResource.ScrollThresholdErrorY, 4, 3));
                            break;
                        }

                        break;

                    // Scroll steps must also rise from level to level; a break is reported with
                    // ScrollStepError, and the level pair is passed as format arguments.
                    case "One finger scroll step 1":
                    case "One finger scroll step 2":
                    case "One finger scroll step 3":
                    case "One finger scroll step 4":

                        byte oneFingerScrollStep1;
                        byte oneFingerScrollStep2;
                        byte oneFingerScrollStep3;
                        byte oneFingerScrollStep4;

                        // Step values that fail to parse are compared as 0.
                        byte.TryParse(GetPropertyValue("One finger scroll step 1").ToString(), out oneFingerScrollStep1);
                        byte.TryParse(GetPropertyValue("One finger scroll step 2").ToString(), out oneFingerScrollStep2);
                        byte.TryParse(GetPropertyValue("One finger scroll step 3").ToString(), out oneFingerScrollStep3);
                        byte.TryParse(GetPropertyValue("One finger scroll step 4").ToString(), out oneFingerScrollStep4);

                        bool isScrollStep1 = (displayName == "One finger scroll step 1");
                        bool isScrollStep2 = (displayName == "One finger scroll step 2");
                        bool isScrollStep3 = (displayName == "One finger scroll step 3");
                        bool isScrollStep4 = (displayName == "One finger scroll step 4");

                        // Pair 1–2 of the one-finger steps. Example: steps 1, 3, 2, 4 with step 1
                        // edited gives no error, because only pair 1–2 is checked and 3 ≥ 1.
                        if (isScrollStep1 || isScrollStep2)
                        {
                            if (oneFingerScrollStep2 < oneFingerScrollStep1)
                            {
                                CyPropertySite.AddError(ref result, String.Format(CyCsResource.ScrollStepError, 2, 1));
                            }
                        }

                        // Pair 2–3: with the same steps 1, 3, 2, 4 and step 2 edited, 2 < 3
                        // reports levels 3 and 2.
                        if (isScrollStep2 || isScrollStep3)
                        {
                            if (oneFingerScrollStep3 < oneFingerScrollStep2)
                            {
                                CyPropertySite.AddError(ref result, String.Format(CyCsResource.ScrollStepError, 3, 2));
                            }
                        }

                        // Pair 3–4 of the one-finger steps.
                        if ((isScrollStep3 || isScrollStep4) && oneFingerScrollStep4 < oneFingerScrollStep3)
                        {
                            CyPropertySite.AddError(ref result, String.Format(CyCsResource.ScrollStepError, 4, 3));
                            break;
                        }

                        break;

                    // Two-finger steps, matching the DisplayName attributes of the two-finger
                    // class, with the same three pairwise checks.
                    case "Two finger scroll step 1":
                    case "Two finger scroll step 2":
                    case "Two finger scroll step 3":
                    case "Two finger scroll step 4":

                        byte twoFingerScrollStep1;
                        byte twoFingerScrollStep2;
                        byte twoFingerScrollStep3;
                        byte twoFingerScrollStep4;

                        // All four steps are read so that both neighbours of the edited step are
                        // available.
                        byte.TryParse(GetPropertyValue("Two finger scroll step 1").ToString(), out twoFingerScrollStep1);
                        byte.TryParse(GetPropertyValue("Two finger scroll step 2").ToString(), out twoFingerScrollStep2);
                        byte.TryParse(GetPropertyValue("Two finger scroll step 3").ToString(), out twoFingerScrollStep3);
                        byte.TryParse(GetPropertyValue("Two finger scroll step 4").ToString(), out twoFingerScrollStep4);

                        bool isScrollStep1Two = (displayName == "Two finger scroll step 1");
                        bool isScrollStep2Two = (displayName == "Two finger scroll step 2");
                        bool isScrollStep3Two = (displayName == "Two finger scroll step 3");
                        bool isScrollStep4Two = (displayName == "Two finger scroll step 4");

                        // Pair 1–2 of the two-finger steps.
                        if (isScrollStep1Two || isScrollStep2Two)
                        {
                            if (twoFingerScrollStep2 < twoFingerScrollStep1)
                            {
                                CyPropertySite.AddError(ref result, String.Format(CyCsResource.ScrollStepError, 2, 1));
                            }
                        }

                        // Pair 2–3 of the two-finger steps.
                        if (isScrollStep2Two || isScrollStep3Two)
                        {
                            if (twoFingerScrollStep3 < twoFingerScrollStep2)
                            {
                                CyPropertySite.AddError(ref result, String.Format(CyCsResource.ScrollStepError, 3, 2));
                            }
                        }

                        // Pair 3–4 is written as a nested if here. The result is the same as the
                        // combined condition in the other cases: an error only when step 4 is
                        // strictly below step 3.
                        if (isScrollStep3Two || isScrollStep4Two)
                        {
                            if (twoFingerScrollStep4 < twoFingerScrollStep3)
                            {
                                CyPropertySite.AddError(ref result, String.Format(CyCsResource.ScrollStepError, 4, 3));
                            }
                        }

                        // Leaves the switch after at most two errors, since one edited level
                        // belongs to at most two neighbouring pairs.
                        break;
                }

                // When an edited level breaks both of its pairs, both AddError calls go into this
                // same builder and are returned together.
                if (result != null)
                {
                    return result.ToString();
                }

                // Null tells the grid this column has no error.
                return null;
            }
        }
    }
}
