/*
 * Exposes the gesture tuning parameters as property-grid objects and checks that stepped scroll
 * settings rise from one level to the next. Four serializable classes, one per gesture group, each
 * read a parameter through GetValue<T> by its CyParamNames key. They write it through SetValue<T>
 * only after the matching CyCsConst range check passes, so rejected input leaves the stored value
 * unchanged. CyGesturePropertiesWrapper passes property descriptors through unfiltered. Asked by
 * property name, it returns the text of any ordering errors among the four threshold or step
 * levels of that property's group, or null when there are none.
 */
using System;
using System.Linq;
using System.Text;
using System.ComponentModel;
using CyControlsLibrary;
using System.Drawing.Design;

namespace CapSense_CSD_P4_v2_20
{
    /// <summary>
    /// Two-finger scroll settings: four X and four Y distance thresholds, four scroll steps, a
    /// debounce count and the inertial scroll settings. No value is kept in a field of this class;
    /// every property reads and writes through GetValue and SetValue inherited from
    /// CyParamInteraction.
    /// </summary>
    [Serializable]
    public class CyTwoFingerScrollGesturesProperties : CyParamInteraction, ICyPropertiesWrapper
    {

        #region 2 Finger Scroll gestures

        /// <summary>
        /// RefreshProperties.All asks the property grid to re-read every property after this one
        /// changes, so the values and any error marks shown for the other properties are redrawn at
        /// once.
        /// </summary>
        [DisplayName("Two finger scroll threshold 1 X")]
        [Category(CyScrollNames.C_TWO_FINGER_SCROLL_PARAM)]
        [RefreshProperties(RefreshProperties.All)]
        [Description("This parameter sets the active distance in X direction that has to be exceeded to trigger first level scroll and updates scroll step value parameter to scroll step 1.")]
        public byte TwoFingerScrollThreshold1X
        {
            // Reads through the base by parameter key on every call; nothing is cached in this
            // object.
            get { return GetValue<byte>(CyParamNames.C_PARAM_GESTURES_TWO_FINGER_SCROLL_THRESHOLD_1_X); }
            set
            {
                // CheckRange decides whether the byte is accepted. On false the setter itself
                // neither throws nor stores, so the grid keeps showing the previous value.
                if (CyCsConst.C_TWO_FINGER_SCROLL_THRESHOLD_1_X.CheckRange(value, true))
                    SetValue<byte>(CyParamNames.C_PARAM_GESTURES_TWO_FINGER_SCROLL_THRESHOLD_1_X, value);
            }
        }

        [DisplayName("Two finger scroll threshold 2 X")]
        [Category(CyScrollNames.C_TWO_FINGER_SCROLL_PARAM)]
        [RefreshProperties(RefreshProperties.All)]
        [Description("This parameter sets the active distance in X direction that has to be exceeded to trigger second level scroll and update scroll step value parameter to scroll step 2.")]
        public byte TwoFingerScrollThreshold2X
        {
            get { return GetValue<byte>(CyParamNames.C_PARAM_GESTURES_TWO_FINGER_SCROLL_THRESHOLD_2_X); }
            set
            {
                // Only this value's own range is checked here, not its order against the other
                // levels, so a level 2 threshold below level 1 is still stored if it is in range.
                if (CyCsConst.C_TWO_FINGER_SCROLL_THRESHOLD_2_X.CheckRange(value, true))
                    SetValue<byte>(CyParamNames.C_PARAM_GESTURES_TWO_FINGER_SCROLL_THRESHOLD_2_X, value);
            }
        }

        [DisplayName("Two finger scroll threshold 3 X")]
        [Category(CyScrollNames.C_TWO_FINGER_SCROLL_PARAM)]
        [RefreshProperties(RefreshProperties.All)]
        [Description("This parameter sets the active distance in X direction that has to be exceeded to trigger third level scroll and updates scroll step value parameter to scroll step 3. ")]
        public byte TwoFingerScrollThreshold3X
        {
            get { return GetValue<byte>(CyParamNames.C_PARAM_GESTURES_TWO_FINGER_SCROLL_THRESHOLD_3_X); }
            set
            {
                if (CyCsConst.C_TWO_FINGER_SCROLL_THRESHOLD_3_X.CheckRange(value, true))
                    SetValue<byte>(CyParamNames.C_PARAM_GESTURES_TWO_FINGER_SCROLL_THRESHOLD_3_X, value);
            }
        }

        [DisplayName("Two finger scroll threshold 4 X")]
        [Category(CyScrollNames.C_TWO_FINGER_SCROLL_PARAM)]
        [RefreshProperties(RefreshProperties.All)]
        [Description("This parameter sets the active distance in X direction that has to be exceeded to trigger fourth level scroll and updates scroll step value parameter to scroll step 4.")]
        public byte TwoFingerScrollThreshold4X
        {
            get { return GetValue<byte>(CyParamNames.C_PARAM_GESTURES_TWO_FINGER_SCROLL_THRESHOLD_4_X); }
            set
            {
                if (CyCsConst.C_TWO_FINGER_SCROLL_THRESHOLD_4_X.CheckRange(value, true))
                    SetValue<byte>(CyParamNames.C_PARAM_GESTURES_TWO_FINGER_SCROLL_THRESHOLD_4_X, value);
            }
        }

        [DisplayName("Two finger scroll threshold 1 Y")]
        [Category(CyScrollNames.C_TWO_FINGER_SCROLL_PARAM)]
        [RefreshProperties(RefreshProperties.All)]
        [Description("This parameter sets the active distance in Y direction that has to be exceeded to trigger first level scroll and updates scroll step value parameter to scroll step 1.")]
        public byte TwoFingerScrollThreshold1Y
        {
            get { return GetValue<byte>(CyParamNames.C_PARAM_GESTURES_TWO_FINGER_SCROLL_THRESHOLD_1_Y); }
            set
            {
                if (CyCsConst.C_TWO_FINGER_SCROLL_THRESHOLD_1_Y.CheckRange(value, true))
                    SetValue<byte>(CyParamNames.C_PARAM_GESTURES_TWO_FINGER_SCROLL_THRESHOLD_1_Y, value);
            }
        }

        [DisplayName("Two finger scroll threshold 2 Y")]
        [Category(CyScrollNames.C_TWO_FINGER_SCROLL_PARAM)]
        [RefreshProperties(RefreshProperties.All)]
        [Description("This parameter sets the active distance in Y direction that has to be exceeded to trigger second level scroll and update scroll step value parameter to scroll step 2.")]
        public byte TwoFingerScrollThreshold2Y
        {
            get { return GetValue<byte>(CyParamNames.C_PARAM_GESTURES_TWO_FINGER_SCROLL_THRESHOLD_2_Y); }
            set
            {
                if (CyCsConst.C_TWO_FINGER_SCROLL_THRESHOLD_2_Y.CheckRange(value, true))
                    SetValue<byte>(CyParamNames.C_PARAM_GESTURES_TWO_FINGER_SCROLL_THRESHOLD_2_Y, value);
            }
        }

        [DisplayName("Two finger scroll threshold 3 Y")]
        [Category(CyScrollNames.C_TWO_FINGER_SCROLL_PARAM)]
        [RefreshProperties(RefreshProperties.All)]
        [Description("This parameter sets the active distance in Y direction that has to be exceeded to trigger third level scroll and updates scroll step value parameter to scroll step 3.")]
        public byte TwoFingerScrollThreshold3Y
        {
            get { return GetValue<byte>(CyParamNames.C_PARAM_GESTURES_TWO_FINGER_SCROLL_THRESHOLD_3_Y); }
            set
            {
                if (CyCsConst.C_TWO_FINGER_SCROLL_THRESHOLD_3_Y.CheckRange(value, true))
                    SetValue<byte>(CyParamNames.C_PARAM_GESTURES_TWO_FINGER_SCROLL_THRESHOLD_3_Y, value);
            }
        }

        [DisplayName("Two finger scroll threshold 4 Y")]
        [Category(CyScrollNames.C_TWO_FINGER_SCROLL_PARAM)]
        [RefreshProperties(RefreshProperties.All)]
        [Description("This parameter sets the active distance in Y direction that has to be exceeded to trigger fourth level scroll and updates scroll step value parameter to scroll step 4.")]
        public byte TwoFingerScrollThreshold4Y
        {
            get { return GetValue<byte>(CyParamNames.C_PARAM_GESTURES_TWO_FINGER_SCROLL_THRESHOLD_4_Y); }
            set
            {
                if (CyCsConst.C_TWO_FINGER_SCROLL_THRESHOLD_4_Y.CheckRange(value, true))
                    SetValue<byte>(CyParamNames.C_PARAM_GESTURES_TWO_FINGER_SCROLL_THRESHOLD_4_Y, value);
            }
        }

        /// <summary>
        /// Steps use the same range-only check as the thresholds; a smaller step at a higher level
        /// is stored as long as its own range check passes.
        /// </summary>
        [DisplayName("Two finger scroll step 1")]
        [Category(CyScrollNames.C_TWO_FINGER_SCROLL_PARAM)]
        [RefreshProperties(RefreshProperties.All)]
        [Description("This parameter sets number of scrolls to be reported when finger exceeds Scroll Threshold 1 X/Y.")]
        public byte TwoFingerScrollStep1
        {
            get { return GetValue<byte>(CyParamNames.C_PARAM_GESTURES_TWO_FINGER_SCROLL_STEP_1); }
            set
            {
                if (CyCsConst.C_TWO_FINGER_SCROLL_STEP_1.CheckRange(value, true))
                    SetValue<byte>(CyParamNames.C_PARAM_GESTURES_TWO_FINGER_SCROLL_STEP_1, value);
            }
        }

        [DisplayName("Two finger scroll step 2")]
        [Category(CyScrollNames.C_TWO_FINGER_SCROLL_PARAM)]
        [RefreshProperties(RefreshProperties.All)]
        [Description("This parameter sets number of scrolls to be reported when finger exceeds Scroll Threshold 2 X/Y.")]
        public byte TwoFingerScrollStep2
        {
            get { return GetValue<byte>(CyParamNames.C_PARAM_GESTURES_TWO_FINGER_SCROLL_STEP_2); }
            set
            {
                if (CyCsConst.C_TWO_FINGER_SCROLL_STEP_2.CheckRange(value, true))
                    SetValue<byte>(CyParamNames.C_PARAM_GESTURES_TWO_FINGER_SCROLL_STEP_2, value);
            }
        }

        [DisplayName("Two finger scroll step 3")]
        [Category(CyScrollNames.C_TWO_FINGER_SCROLL_PARAM)]
        [RefreshProperties(RefreshProperties.All)]
        [Description("This parameter sets number of scrolls to be reported when finger exceeds Scroll Threshold 3 X/Y.")]
        public byte TwoFingerScrollStep3
        {
            get { return GetValue<byte>(CyParamNames.C_PARAM_GESTURES_TWO_FINGER_SCROLL_STEP_3); }
            set
            {
                if (CyCsConst.C_TWO_FINGER_SCROLL_STEP_3.CheckRange(value, true))
                    SetValue<byte>(CyParamNames.C_PARAM_GESTURES_TWO_FINGER_SCROLL_STEP_3, value);
            }
        }

        [DisplayName("Two finger scroll step 4")]
        [Category(CyScrollNames.C_TWO_FINGER_SCROLL_PARAM)]
        [RefreshProperties(RefreshProperties.All)]
        [Description("This parameter sets number of scrolls to be reported when finger exceeds Scroll Threshold 4 X/Y.")]
        public byte TwoFingerScrollStep4
        {
            get { return GetValue<byte>(CyParamNames.C_PARAM_GESTURES_TWO_FINGER_SCROLL_STEP_4); }
            set
            {
                if (CyCsConst.C_TWO_FINGER_SCROLL_STEP_4.CheckRange(value, true))
                    SetValue<byte>(CyParamNames.C_PARAM_GESTURES_TWO_FINGER_SCROLL_STEP_4, value);
            }
        }

        /// <summary>
        /// Unlike the thresholds and steps, this property has no RefreshProperties attribute, so
        /// changing it does not by itself make the grid re-read the other properties.
        /// </summary>
        [DisplayName("Two finger scroll debounce count")]
        [Category(CyScrollNames.C_TWO_FINGER_SCROLL_PARAM)]
        [Description("This parameter sets the number of similar, sequential scroll gestures that should be performed before the scroll motion is considered valid.")]
        public byte TwoFingerScrollDebounceCount
        {
            get { return GetValue<byte>(CyParamNames.C_PARAM_GESTURES_TWO_FINGER_SCROLL_DEBOUNCE_COUNT); }
            set
            {
                if (CyCsConst.C_TWO_FINGER_SCROLL_DEBOUNCE_COUNT.CheckRange(value, true))
                    SetValue<byte>(CyParamNames.C_PARAM_GESTURES_TWO_FINGER_SCROLL_DEBOUNCE_COUNT, value);
            }
        }

        #region inertial scroll

        /// <summary>
        /// The leading tab characters in this category name are not drawn, but they change where
        /// this group falls when the grid sorts categories by name.
        /// </summary>
        [DisplayName("Two finger inertial scroll active distance threshold X")]
        [Category("\t\t\tTwo Finger Inertial Scroll Parameters")]
        [Description("This parameter sets the active distance in X direction that has to be exceeded before a lift-off event to trigger inertial scroll.")]
        public byte TwoFingerInertialScrollActiveDistanceThresholdX
        {
            get { return GetValue<byte>(CyParamNames.C_PARAM_GESTURES_TWO_FINGER_INERTIAL_SCROLL_ACTIVE_DISTANCE_THRESHOLD_X); }
            set
            {
                if (CyCsConst.C_TWO_FINGER_INERTIAL_SCROLL_ACTIVE_DISTANCE_THRESHOLD_X.CheckRange(value, true))
                    SetValue<byte>(CyParamNames.C_PARAM_GESTURES_TWO_FINGER_INERTIAL_SCROLL_ACTIVE_DISTANCE_THRESHOLD_X, value);
            }
        }

        [DisplayName("Two finger inertial scroll active distance threshold Y")]
        [Category("\t\t\tTwo Finger Inertial Scroll Parameters")]
        [Description("This parameter sets the active distance in Y direction that has to be exceeded before a lift-off event to trigger inertial scroll.")]
        public byte TwoFingerInertialScrollActiveDistanceThresholdY
        {
            get { return GetValue<byte>(CyParamNames.C_PARAM_GESTURES_TWO_FINGER_INERTIAL_SCROLL_ACTIVE_DISTANCE_THRESHOLD_Y); }
            set
            {
                if (CyCsConst.C_TWO_FINGER_INERTIAL_SCROLL_ACTIVE_DISTANCE_THRESHOLD_Y.CheckRange(value, true))
                    SetValue<byte>(CyParamNames.C_PARAM_GESTURES_TWO_FINGER_INERTIAL_SCROLL_ACTIVE_DISTANCE_THRESHOLD_Y, value);
            }
        }

        /// <summary>
        /// CyCsEnumConverter is the TypeConverter the grid uses to show and parse this enum value.
        /// </summary>
        [DisplayName("Two finger inertial scroll count level")]
        [Category("\t\t\tTwo Finger Inertial Scroll Parameters")]
        [Description("This use can select Low or High levels of inertial count.")]
        [TypeConverter(typeof(CyCsEnumConverter))]
        public CyEInertialScrollCountLevel TwoFingerInertialScrollCountLevel
        {
            get { return GetValue<CyEInertialScrollCountLevel>(CyParamNames.C_PARAM_GESTURES_TWO_FINGER_INERTIAL_SCROLL_COUNT_LEVEL); }
            // No range check here: any CyEInertialScrollCountLevel value passed in is stored as
            // is.
            set { SetValue<CyEInertialScrollCountLevel>(CyParamNames.C_PARAM_GESTURES_TWO_FINGER_INERTIAL_SCROLL_COUNT_LEVEL, value); }
        }

        #endregion


        #endregion
        
        #region Constructors

        /// <summary>
        /// Passes nothing to the base, so whatever parameter source GetValue and SetValue use comes
        /// from CyParamInteraction's own parameterless construction.
        /// </summary>
        public CyTwoFingerScrollGesturesProperties()
            : base()
        { }

        /// <summary>
        /// Hands the parameter set to the CyParamInteraction base, which provides the GetValue and
        /// SetValue calls every property above goes through.
        /// </summary>
        public CyTwoFingerScrollGesturesProperties(CyCSParameters parameters)
            : base(parameters)
        { }

        #endregion

        #region ICyPropertiesWrapper Members

        /// <summary>
        /// Returns a one-element array holding this object, so a consumer of the array sees exactly
        /// this instance. The new modifier hides an inherited member of the same name, and a call
        /// made through a CyParamInteraction reference does not reach this method. Unlike the other
        /// three classes, this one is also virtual, so subclasses may override it.
        /// </summary>
        public new virtual object[] GetAdditionalProperties()
        {
            return new object[] { this };
        }

        #endregion
    }

    /// <summary>
    /// Edge swipe settings: a distance threshold, top and bottom angle limits, the width of the
    /// edge region and two ushort timeouts. Each setter follows the same read, range-check and
    /// write pattern as the two-finger class. None of these properties carry RefreshProperties.
    /// </summary>
    [Serializable]
    public class CyEdgeSwipeGesturesProperties : CyParamInteraction, ICyPropertiesWrapper
    {

        #region Edge Swipe

        [DisplayName("Active edge swipe threshold")]
        [Category(CyScrollNames.C_EDGE_SWIPE_PARAM)]
        [Description("This parameter sets the minimum active step distance (in pixels) from the point of touch-down, near the edge, that has to be exceeded before the gesture is triggered.")]
        public byte ActiveEdgeSwipeThreshold
        {
            get { return GetValue<byte>(CyParamNames.C_PARAM_GESTURES_ACTIVE_EDGE_SWIPE_THRESHOLD); }
            set
            {
                if (CyCsConst.C_ACTIVE_EDGE_SWIPE_THRESHOLD.CheckRange(value, true))
                    SetValue<byte>(CyParamNames.C_PARAM_GESTURES_ACTIVE_EDGE_SWIPE_THRESHOLD, value);
            }
        }

        [DisplayName("Top angle threshold")]
        [Category(CyScrollNames.C_EDGE_SWIPE_PARAM)]
        [Description("This parameter defines the maximum angle (in degrees) that the path of a finger can subtend on the point of touch-down, near the edge.")]
        public byte TopAngleThreshold
        {
            get { return GetValue<byte>(CyParamNames.C_PARAM_GESTURES_TOP_ANGLE_THRESHOLD); }
            set
            {
                // Top and bottom angles are each checked against their own range constant; no
                // relation between the two is enforced in this setter.
                if (CyCsConst.C_TOP_ANGLE_THRESHOLD.CheckRange(value, true))
                    SetValue<byte>(CyParamNames.C_PARAM_GESTURES_TOP_ANGLE_THRESHOLD, value);
            }
        }

        [DisplayName("Bottom angle threshold")]
        [Category(CyScrollNames.C_EDGE_SWIPE_PARAM)]
        [Description("This parameter defines the maximum angle (in degrees) that the path of a finger can subtend on the point of touch-down, near the edge.")]
        public byte BottomAngleThreshold
        {
            get { return GetValue<byte>(CyParamNames.C_PARAM_GESTURES_BOTTOM_ANGLE_THRESHOLD); }
            set
            {
                if (CyCsConst.C_BOTTOM_ANGLE_THRESHOLD.CheckRange(value, true))
                    SetValue<byte>(CyParamNames.C_PARAM_GESTURES_BOTTOM_ANGLE_THRESHOLD, value);
            }
        }

        [DisplayName("Width of disambiguation region")]
        [Category(CyScrollNames.C_EDGE_SWIPE_PARAM)]
        [Description("This parameter sets the edge area for the edge swipe gestures. A valid edge swipe gesture should start within the width of disambiguation region.")]
        public byte WidthOfDisambiguationRegion
        {
            get { return GetValue<byte>(CyParamNames.C_PARAM_GESTURES_WIDTH_OF_DISAMBIGUATION_REGION); }
            set
            {
                if (CyCsConst.C_WIDTH_OF_DISAMBIGUATION_REGION.CheckRange(value, true))
                    SetValue<byte>(CyParamNames.C_PARAM_GESTURES_WIDTH_OF_DISAMBIGUATION_REGION, value);
            }
        }

        /// <summary>
        /// Typed ushort instead of byte, so values up to 65535 reach the range check, and GetValue
        /// and SetValue both use ushort as the type argument for this key.
        /// </summary>
        [DisplayName("Edge swipe timeout")]
        [Category(CyScrollNames.C_EDGE_SWIPE_PARAM)]
        [Description("For edge swipe detection finger should exceed Edge Swipe Active Distance within Edge Swipe Timeout.")]
        public ushort EdgeSwipeTimeout
        {
            get { return GetValue<ushort>(CyParamNames.C_PARAM_GESTURES_EDGE_SWIPE_TIME); }
            set
            {
                if (CyCsConst.C_EDGE_SWIPE_TIMEOUT.CheckRange(value, true))
                    SetValue<ushort>(CyParamNames.C_PARAM_GESTURES_EDGE_SWIPE_TIME, value);
            }
        }

        [DisplayName("Edge swipe complete timeout")]
        [Category(CyScrollNames.C_EDGE_SWIPE_PARAM)]
        [Description("Defines time to wait for the edge swipe gesture to complete. Other gestures are not detected until this time completes.")]
        public ushort EdgeSwipeCompleteTimeout
        {
            get { return GetValue<ushort>(CyParamNames.C_PARAM_GESTURES_EDGE_SWIPE_COMPLETE_TIMEOUT); }
            set
            {
                if (CyCsConst.C_EDGE_SWIPE_COMPLETE_TIMEOUT.CheckRange(value, true))
                    SetValue<ushort>(CyParamNames.C_PARAM_GESTURES_EDGE_SWIPE_COMPLETE_TIMEOUT, value);
            }
        }

        #endregion

        #region Constructors

        public CyEdgeSwipeGesturesProperties()
            : base()
        { }

        public CyEdgeSwipeGesturesProperties(CyCSParameters parameters)
            : base(parameters)
        { }

        #endregion

        #region ICyPropertiesWrapper Members

        public new object[] GetAdditionalProperties()
        {
            return new object[] { this };
        }

        #endregion
    }

    /// <summary>
    /// Flick settings: minimum X and Y distances and a sample time, each guarded by a range check
    /// in its setter before it is stored.
    /// </summary>
    [Serializable]
    public class CyFlickGesturesProperties : CyParamInteraction, ICyPropertiesWrapper
    {

        #region Flick gestures

        [DisplayName("Flick active distance threshold X")]
        [Category(CyScrollNames.C_FLICK_PARAM)]
        [Description("This parameter sets the minimum active step distance (in pixels) that has to be exceeded before motion is considered active.")]
        public byte FlickActiveDistanceThresholdX
        {
            get { return GetValue<byte>(CyParamNames.C_PARAM_GESTURES_FLICK_ACTIVE_DISTANCE_THRESHOLD_X); }
            set
            {
                if (CyCsConst.C_FLICK_ACTIVE_DISTANCE_THRESHOLD_X.CheckRange(value, true))
                    SetValue<byte>(CyParamNames.C_PARAM_GESTURES_FLICK_ACTIVE_DISTANCE_THRESHOLD_X, value);
            }
        }

        [DisplayName("Flick active distance threshold Y")]
        [Category(CyScrollNames.C_FLICK_PARAM)]
        [Description("This parameter sets the minimum active step distance (in pixels) that has to be exceeded before motion is considered active.")]
        public byte FlickActiveDistanceThresholdY
        {
            get { return GetValue<byte>(CyParamNames.C_PARAM_GESTURES_FLICK_ACTIVE_DISTANCE_THRESHOLD_Y); }
            set
            {
                if (CyCsConst.C_FLICK_ACTIVE_DISTANCE_THRESHOLD_Y.CheckRange(value, true))
                    SetValue<byte>(CyParamNames.C_PARAM_GESTURES_FLICK_ACTIVE_DISTANCE_THRESHOLD_Y, value);
            }
        }

        [DisplayName("Flick sample time")]
        [Category(CyScrollNames.C_FLICK_PARAM)]
        [Description("This parameter sets the number of similar, sequential flick gestures that should be performed before the flick motion is considered valid.")]
        public ushort FlickSampleTime
        {
            get { return GetValue<ushort>(CyParamNames.C_PARAM_GESTURES_FLICK_SAMPLE_TIME); }
            set
            {
                if (CyCsConst.C_DEBOUNCE_FLICK_COUNT.CheckRange(value, true))
                    SetValue<ushort>(CyParamNames.C_PARAM_GESTURES_FLICK_SAMPLE_TIME, value);
            }
        }

        #endregion

        #region Constructors

        public CyFlickGesturesProperties()
            : base()
        { }

        public CyFlickGesturesProperties(CyCSParameters parameters)
            : base(parameters)
        { }

        #endregion

        #region ICyPropertiesWrapper Members

        /// <summary>
        /// Hides the inherited member like the others but is not virtual, so a subclass can only
        /// hide it again, not override it.
        /// </summary>
        public new object[] GetAdditionalProperties()
        {
            return new object[] { this };
        }

        #endregion
    }

    /// <summary>
    /// Rotate settings: a single debounce limit, stored as a byte only after its range check
    /// passes.
    /// </summary>
    [Serializable]
    public class CyRotateGesturesProperties : CyParamInteraction, ICyPropertiesWrapper
    {

        #region Rotate gestures

        [DisplayName("Rotate debounce limit")]
        [Category(CyScrollNames.C_ROTATE_PARAM)]
        [Description("This parameter sets the number of sequential pan gestures in a particular direction that have to be observed before the rotate gesture is deemed invalid.")]
        public byte RotateDebounceLimit
        {
            get { return GetValue<byte>(CyParamNames.C_PARAM_GESTURES_ROTATE_DEBOUNCE_LIMIT); }
            set
            {
                if (CyCsConst.C_ROTATE_DEBOUNCE_LIMIT.CheckRange(value, true))
                    SetValue<byte>(CyParamNames.C_PARAM_GESTURES_ROTATE_DEBOUNCE_LIMIT, value);
            }
        }

        #endregion

        #region Constructors

        public CyRotateGesturesProperties()
            : base()
        { }

        public CyRotateGesturesProperties(CyCSParameters parameters)
            : base(parameters)
        { }

        #endregion

        #region ICyPropertiesWrapper Members

        public new object[] GetAdditionalProperties()
        {
            return new object[] { this };
        }

        #endregion
    }

    /// <summary>
    /// Property-grid wrapper over the whole parameter set that adds validation across properties.
    /// Its indexer turns a property name into an error message when scroll thresholds or steps are
    /// out of order. Unlike the four property classes above, it is not marked Serializable.
    /// </summary>
    public class CyGesturePropertiesWrapper : CyPropertiesBaseWrapper
    {
        #region Constructors

        /// <summary>
        /// Passes the parameters to CyPropertiesBaseWrapper, which supplies the GetPropertyValue
        /// and GetPropertyDisplayName calls used by the indexer.
        /// </summary>
        public CyGesturePropertiesWrapper(CyCSParameters parameters)
            : base(parameters)
        {
        }

        #endregion

        #region Member functions

        /// <summary>
        /// Returns the collection unchanged, so every descriptor the base supplies is shown;
        /// nothing is hidden or added here.
        /// </summary>
        public override PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection pb)
        {
            return pb;
        }

        #endregion

        #region Indexers

        /// <summary>
        /// Error text for one property, looked up by columnName: null means no problem, otherwise
        /// the text built from every failing check for that property's group. Each call re-reads
        /// the current values, so the result reflects edits made since the previous call.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                #region Error Provider

                // Starts null and is passed by ref to CyPropertySite.AddError. It stays null
                // unless some check fails, and the null test at the end relies on that.
                var sb = (StringBuilder)null;
                GetPropertyValue(columnName);
                // The switch compares the display name, not columnName, so the CyScrollNames
                // constants must equal display names. GetPropertyValue below is called with those
                // same names.
                var propName = GetPropertyDisplayName(columnName);
                #region Parse types

                // Four threshold groups and two step groups are checked with one rule: level n+1
                // must not be lower than level n. A property outside these groups matches no case
                // and gets no error.
                switch (propName)
                {
                    // Asking about any one-finger X threshold re-reads all four, because the order
                    // rule ties each level to its neighbours.
                    case CyScrollNames.C_ONE_F_SCROLL_TH1_X:
                    case CyScrollNames.C_ONE_F_SCROLL_TH2_X:
                    case CyScrollNames.C_ONE_F_SCROLL_TH3_X:
                    case CyScrollNames.C_ONE_F_SCROLL_TH4_X:
                    {
                        var scrollThreshold1 = (byte)0;
                        var scrollThreshold2 = (byte)0;
                        var scrollThreshold3 = (byte)0;
                        var scrollThreshold4 = (byte)0;
                        // byte.TryParse leaves 0 in the variable when the text is not a whole
                        // number in 0..255, so an unparsable level counts as 0 in the comparisons
                        // below.
                        byte.TryParse(GetPropertyValue(CyScrollNames.C_ONE_F_SCROLL_TH1_X).ToString(), out scrollThreshold1);
                        byte.TryParse(GetPropertyValue(CyScrollNames.C_ONE_F_SCROLL_TH2_X).ToString(), out scrollThreshold2);
                        byte.TryParse(GetPropertyValue(CyScrollNames.C_ONE_F_SCROLL_TH3_X).ToString(), out scrollThreshold3);
                        byte.TryParse(GetPropertyValue(CyScrollNames.C_ONE_F_SCROLL_TH4_X).ToString(), out scrollThreshold4);
                        // Only pairs that include the property being asked about are checked, so
                        // an error shows on both members of a bad pair. Example: with levels 10,
                        // 5, 20, 30, asking about level 2 checks 5 < 10 (error with arguments 2,
                        // 1) and 20 < 5 (no error). Asking about level 4 checks only 30 < 20,
                        // which passes.
                        bool isTh1 = propName == CyScrollNames.C_ONE_F_SCROLL_TH1_X;
                        bool isTh2 = propName == CyScrollNames.C_ONE_F_SCROLL_TH2_X;
                        bool isTh3 = propName == CyScrollNames.C_ONE_F_SCROLL_TH3_X;
                        bool isTh4 = propName == CyScrollNames.C_ONE_F_SCROLL_TH4_X;
                        if (isTh1 || isTh2)
                        {
                            // Strict less-than means equal neighbouring levels are allowed. The
                            // format arguments name the higher level first, then the lower one.
                            if (scrollThreshold2 < scrollThreshold1)
                                CyPropertySite.AddError(ref sb, string.Format(CyCsResource.ScrollThresholdErrorX, 2, 1));
                        }
                        if (isTh2 || isTh3)
                        {
                            if (scrollThreshold3 < scrollThreshold2)
                                CyPropertySite.AddError(ref sb, string.Format(CyCsResource.ScrollThresholdErrorX, 3, 2));
                        }
                        // The same check as the two above, written as one condition. Level 4 has
                        // no level above it, so it is compared only with level 3.
                        if ((isTh3 || isTh4) && (scrollThreshold4 < scrollThreshold3))
                            CyPropertySite.AddError(ref sb, string.Format(CyCsResource.ScrollThresholdErrorX, 4, 3));

                        break;
                    }
                    // Y thresholds follow the same rule as the X block, but read the Y names and
                    // report with the Y message.
                    case CyScrollNames.C_ONE_F_SCROLL_TH1_Y:
                    case CyScrollNames.C_ONE_F_SCROLL_TH2_Y:
                    case CyScrollNames.C_ONE_F_SCROLL_TH3_Y:
                    case CyScrollNames.C_ONE_F_SCROLL_TH4_Y:
                    {
                        var scrollThreshold1 = (byte)0;
                        var scrollThreshold2 = (byte)0;
                        var scrollThreshold3 = (byte)0;
                        var scrollThreshold4 = (byte)0;
                        byte.TryParse(GetPropertyValue(CyScrollNames.C_ONE_F_SCROLL_TH1_Y).ToString(), out scrollThreshold1);
                        byte.TryParse(GetPropertyValue(CyScrollNames.C_ONE_F_SCROLL_TH2_Y).ToString(), out scrollThreshold2);
                        byte.TryParse(GetPropertyValue(CyScrollNames.C_ONE_F_SCROLL_TH3_Y).ToString(), out scrollThreshold3);
                        byte.TryParse(GetPropertyValue(CyScrollNames.C_ONE_F_SCROLL_TH4_Y).ToString(), out scrollThreshold4);
                        bool isTh1 = propName == CyScrollNames.C_ONE_F_SCROLL_TH1_Y;
                        bool isTh2 = propName == CyScrollNames.C_ONE_F_SCROLL_TH2_Y;
                        bool isTh3 = propName == CyScrollNames.C_ONE_F_SCROLL_TH3_Y;
                        bool isTh4 = propName == CyScrollNames.C_ONE_F_SCROLL_TH4_Y;
                        if (isTh1 || isTh2)
                        {
                            if (scrollThreshold2 < scrollThreshold1)
                                CyPropertySite.AddError(ref sb, string.Format(CyCsResource.ScrollThresholdErrorY, 2, 1));
                        }
                        if (isTh2 || isTh3)
                        {
                            if (scrollThreshold3 < scrollThreshold2)
                                CyPropertySite.AddError(ref sb, string.Format(CyCsResource.ScrollThresholdErrorY, 3, 2));
                        }
                        if ((isTh3 || isTh4) && (scrollThreshold4 < scrollThreshold3))
                            CyPropertySite.AddError(ref sb, string.Format(CyCsResource.ScrollThresholdErrorY, 4, 3));
                        break;
                    }
                    // Two-finger X thresholds use the same rule and message as the one-finger X
                    // block, but over the two-finger names. Each group is compared only within
                    // itself, so a two-finger level below a one-finger level is not reported.
                    case CyScrollNames.C_TWO_F_SCROLL_TH1_X:
                    case CyScrollNames.C_TWO_F_SCROLL_TH2_X:
                    case CyScrollNames.C_TWO_F_SCROLL_TH3_X:
                    case CyScrollNames.C_TWO_F_SCROLL_TH4_X:
                    {
                        var scrollThreshold1 = (byte)0;
                        var scrollThreshold2 = (byte)0;
                        var scrollThreshold3 = (byte)0;
                        var scrollThreshold4 = (byte)0;
                        byte.TryParse(GetPropertyValue(CyScrollNames.C_TWO_F_SCROLL_TH1_X).ToString(), out scrollThreshold1);
                        byte.TryParse(GetPropertyValue(CyScrollNames.C_TWO_F_SCROLL_TH2_X).ToString(), out scrollThreshold2);
                        byte.TryParse(GetPropertyValue(CyScrollNames.C_TWO_F_SCROLL_TH3_X).ToString(), out scrollThreshold3);
                        byte.TryParse(GetPropertyValue(CyScrollNames.C_TWO_F_SCROLL_TH4_X).ToString(), out scrollThreshold4);
                        bool isTh1 = propName == CyScrollNames.C_TWO_F_SCROLL_TH1_X;
                        bool isTh2 = propName == CyScrollNames.C_TWO_F_SCROLL_TH2_X;
                        bool isTh3 = propName == CyScrollNames.C_TWO_F_SCROLL_TH3_X;
                        bool isTh4 = propName == CyScrollNames.C_TWO_F_SCROLL_TH4_X;
                        if (isTh1 || isTh2)
                        {
                            if (scrollThreshold2 < scrollThreshold1)
                                CyPropertySite.AddError(ref sb, string.Format(CyCsResource.ScrollThresholdErrorX, 2, 1));
                        }
                        if (isTh2 || isTh3)
                        {
                            if (scrollThreshold3 < scrollThreshold2)
                                CyPropertySite.AddError(ref sb, string.Format(CyCsResource.ScrollThresholdErrorX, 3, 2));
                        }
                        if ((isTh3 || isTh4) && (scrollThreshold4 < scrollThreshold3))
                            CyPropertySite.AddError(ref sb, string.Format(CyCsResource.ScrollThresholdErrorX, 4, 3));
                        break;
                    }
                    // Two-finger Y thresholds, checked with the same rule and reported with the Y
                    // message.
                    case CyScrollNames.C_TWO_F_SCROLL_TH1_Y:
                    case CyScrollNames.C_TWO_F_SCROLL_TH2_Y:
                    case CyScrollNames.C_TWO_F_SCROLL_TH3_Y:
                    case CyScrollNames.C_TWO_F_SCROLL_TH4_Y:
                    {
                        var scrollThreshold1 = (byte)0;
                        var scrollThreshold2 = (byte)0;
                        var scrollThreshold3 = (byte)0;
                        var scrollThreshold4 = (byte)0;
                        byte.TryParse(GetPropertyValue(CyScrollNames.C_TWO_F_SCROLL_TH1_Y).ToString(), out scrollThreshold1);
                        byte.TryParse(GetPropertyValue(CyScrollNames.C_TWO_F_SCROLL_TH2_Y).ToString(), out scrollThreshold2);
                        byte.TryParse(GetPropertyValue(CyScrollNames.C_TWO_F_SCROLL_TH3_Y).ToString(), out scrollThreshold3);
                        byte.TryParse(GetPropertyValue(CyScrollNames.C_TWO_F_SCROLL_TH4_Y).ToString(), out scrollThreshold4);
                        bool isTh1 = propName == CyScrollNames.C_TWO_F_SCROLL_TH1_Y;
                        bool isTh2 = propName == CyScrollNames.C_TWO_F_SCROLL_TH2_Y;
                        bool isTh3 = propName == CyScrollNames.C_TWO_F_SCROLL_TH3_Y;
                        bool isTh4 = propName == CyScrollNames.C_TWO_F_SCROLL_TH4_Y;
                        if (isTh1 || isTh2)
                        {
                            if (scrollThreshold2 < scrollThreshold1)
                                CyPropertySite.AddError(ref sb, string.Format(CyCsResource.ScrollThresholdErrorY, 2, 1));
                        }
                        if (isTh2 || isTh3)
                        {
                            if (scrollThreshold3 < scrollThreshold2)
                                CyPropertySite.AddError(ref sb, string.Format(CyCsResource.ScrollThresholdErrorY, 3, 2));
                        }
                        if ((isTh3 || isTh4) && (scrollThreshold4 < scrollThreshold3))
                            CyPropertySite.AddError(ref sb, string.Format(CyCsResource.ScrollThresholdErrorY, 4, 3));
                        break;
                    }
                    // Scroll steps follow the same non-decreasing rule as the thresholds. Here the
                    // isTh flags mark which step is being asked about. Steps have no X and Y
                    // split, so a single step message serves this block and the two-finger one.
                    case CyScrollNames.C_ONE_F_SCROLL_STEP_1:
                    case CyScrollNames.C_ONE_F_SCROLL_STEP_2:
                    case CyScrollNames.C_ONE_F_SCROLL_STEP_3:
                    case CyScrollNames.C_ONE_F_SCROLL_STEP_4:
                    {
                        var scrollStep1 = (byte)0;
                        var scrollStep2 = (byte)0;
                        var scrollStep3 = (byte)0;
                        var scrollStep4 = (byte)0;
                        byte.TryParse(GetPropertyValue(CyScrollNames.C_ONE_F_SCROLL_STEP_1).ToString(), out scrollStep1);
                        byte.TryParse(GetPropertyValue(CyScrollNames.C_ONE_F_SCROLL_STEP_2).ToString(), out scrollStep2);
                        byte.TryParse(GetPropertyValue(CyScrollNames.C_ONE_F_SCROLL_STEP_3).ToString(), out scrollStep3);
                        byte.TryParse(GetPropertyValue(CyScrollNames.C_ONE_F_SCROLL_STEP_4).ToString(), out scrollStep4);
                        bool isTh1 = propName == CyScrollNames.C_ONE_F_SCROLL_STEP_1;
                        bool isTh2 = propName == CyScrollNames.C_ONE_F_SCROLL_STEP_2;
                        bool isTh3 = propName == CyScrollNames.C_ONE_F_SCROLL_STEP_3;
                        bool isTh4 = propName == CyScrollNames.C_ONE_F_SCROLL_STEP_4;
                        if (isTh1 || isTh2)
                        {
                            if (scrollStep2 < scrollStep1)
                                CyPropertySite.AddError(ref sb, string.Format(CyCsResource.ScrollStepError, 2, 1));
                        }
                        if (isTh2 || isTh3)
                        {
                            if (scrollStep3 < scrollStep2)
                                CyPropertySite.AddError(ref sb, string.Format(CyCsResource.ScrollStepError, 3, 2));
                        }
                        if ((isTh3 || isTh4) && (scrollStep4 < scrollStep3))
                            CyPropertySite.AddError(ref sb, string.Format(CyCsResource.ScrollStepError, 4, 3));
                        break;

                    }
                    // Two-finger steps use the same check and message as the one-finger steps,
                    // read from the two-finger names.
                    case CyScrollNames.C_TWO_F_SCROLL_STEP_1:
                    case CyScrollNames.C_TWO_F_SCROLL_STEP_2:
                    case CyScrollNames.C_TWO_F_SCROLL_STEP_3:
                    case CyScrollNames.C_TWO_F_SCROLL_STEP_4:
                    {
                        var scrollStep1 = (byte)0;
                        var scrollStep2 = (byte)0;
                        var scrollStep3 = (byte)0;
                        var scrollStep4 = (byte)0;
                        byte.TryParse(GetPropertyValue(CyScrollNames.C_TWO_F_SCROLL_STEP_1).ToString(), out scrollStep1);
                        byte.TryParse(GetPropertyValue(CyScrollNames.C_TWO_F_SCROLL_STEP_2).ToString(), out scrollStep2);
                        byte.TryParse(GetPropertyValue(CyScrollNames.C_TWO_F_SCROLL_STEP_3).ToString(), out scrollStep3);
                        byte.TryParse(GetPropertyValue(CyScrollNames.C_TWO_F_SCROLL_STEP_4).ToString(), out scrollStep4);
                        bool isTh1 = propName == CyScrollNames.C_TWO_F_SCROLL_STEP_1;
                        bool isTh2 = propName == CyScrollNames.C_TWO_F_SCROLL_STEP_2;
                        bool isTh3 = propName == CyScrollNames.C_TWO_F_SCROLL_STEP_3;
                        bool isTh4 = propName == CyScrollNames.C_TWO_F_SCROLL_STEP_4;
                        if (isTh1 || isTh2)
                        {
                            if (scrollStep2 < scrollStep1)
                                CyPropertySite.AddError(ref sb, string.Format(CyCsResource.ScrollStepError, 2, 1));
                        }
                        if (isTh2 || isTh3)
                        {
                            if (scrollStep3 < scrollStep2)
                                CyPropertySite.AddError(ref sb, string.Format(CyCsResource.ScrollStepError, 3, 2));
                        }
                        if ((isTh3 || isTh4) && (scrollStep4 < scrollStep3))
                            CyPropertySite.AddError(ref sb, string.Format(CyCsResource.ScrollStepError, 4, 3));
                        break;
                    }
                };
                #endregion
                // All error text gathered above is returned as one string. Two messages can occur
                // only when the asked-about level is 2 or 3 and both of its neighbour pairs fail,
                // for example levels 10, 5, 3, 30 when asking about level 2.
                if (sb != null)
                    return sb.ToString();
                // Null rather than an empty string signals that the property has no error.
                return null;
                #endregion
            }
        }

        #endregion
    }

}
