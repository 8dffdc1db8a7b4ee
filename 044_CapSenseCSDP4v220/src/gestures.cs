/*
 * Exposes the gesture settings of a CapSense component as editable objects. CyGestures holds seven
 * on/off flags and eight groups of tuning values, and every group shares one CyCSParameters store
 * with it. Each property reads or writes a named "Gestures_" entry in that store through GetValue
 * and SetValue, which come from CyParamInteraction. The numeric setters first pass the value to a
 * CyCsConst range check and store it only when that check returns true.
 * GetEnabledGestureProperties chooses which groups a caller gets: the general group always, then
 * one group for each flag that is on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Drawing.Design;

namespace CapSense_CSD_P4_v2_20
{
    /***************************************
    *      Gestures Class
    ***************************************/

    [Serializable]
    public class CyGestures : CyParamInteraction
    {
        /// <summary>
        /// Each flag is kept only in the shared store under its own "Gestures_" key, with no
        /// backing field, so two objects built on the same store see the same flag. Setting a flag
        /// has no range check and leaves the matching group object untouched.
        /// </summary>
        public bool ClicksEnabled
        {
            // GetValue<bool> reads the store on every access, so the result is whatever the store
            // currently holds for this key.
            get { return GetValue<bool>("Gestures_ClicksEnabled"); }
            set { SetValue<bool>("Gestures_ClicksEnabled", value); }
        }

        /// <summary>
        /// The zoom flag decides only whether the zoom group is included by
        /// GetEnabledGestureProperties; the zoom values stay in the store while the flag is off.
        /// </summary>
        public bool ZoomEnabled
        {
            get { return GetValue<bool>("Gestures_ZoomEnabled"); }
            set { SetValue<bool>("Gestures_ZoomEnabled", value); }
        }

        public bool OneFingerScrollsEnabled
        {
            get { return GetValue<bool>("Gestures_OneFingerScrollsEnabled"); }
            set { SetValue<bool>("Gestures_OneFingerScrollsEnabled", value); }
        }

        /// <summary>
        /// Two-finger scrolling is checked after one-finger scrolling and before flicks in
        /// GetEnabledGestureProperties.
        /// </summary>
        public bool TwoFingerScrollsEnabled
        {
            get { return GetValue<bool>("Gestures_TwoFingerScrollsEnabled"); }
            set { SetValue<bool>("Gestures_TwoFingerScrollsEnabled", value); }
        }

        /// <summary>
        /// Flicks are checked after two-finger scrolling and before rotate in
        /// GetEnabledGestureProperties.
        /// </summary>
        public bool FlicksEnabled
        {
            get { return GetValue<bool>("Gestures_FlicksEnabled"); }
            set { SetValue<bool>("Gestures_FlicksEnabled", value); }
        }

        public bool RotateEnabled
        {
            get { return GetValue<bool>("Gestures_RotateEnabled"); }
            set { SetValue<bool>("Gestures_RotateEnabled", value); }
        }

        /// <summary>
        /// Edge swipes are declared before the group fields for flick and rotate, but
        /// GetEnabledGestureProperties adds this group last.
        /// </summary>
        public bool EdgeSwipesEnabled
        {
            get { return GetValue<bool>("Gestures_EdgeSwipesEnabled"); }
            set { SetValue<bool>("Gestures_EdgeSwipesEnabled", value); }
        }


        
        /// <summary>
        /// Field initializers create each group with no store. The CyGestures constructor then
        /// gives every group the same store, so the flags and all eight groups read and write one
        /// set of values.
        /// </summary>
        private CyGeneralGesturesProperties m_generalGesturesProperties = new CyGeneralGesturesProperties();
        /// <summary>
        /// Browsable(false) keeps the group out of a property grid that shows CyGestures itself;
        /// callers reach the group through GetEnabledGestureProperties instead.
        /// </summary>
        [Browsable(false)]
        public CyGeneralGesturesProperties GeneralGesturesProperties
        {
            get { return m_generalGesturesProperties; }
            // The setter stores the object as given and does not assign Parameters to it, so a
            // replacement keeps whatever store it already had; the same holds for every group
            // setter below.
            set { m_generalGesturesProperties = value; }
        }

        private CyClickGesturesProperties m_clickGesturesProperties = new CyClickGesturesProperties();
        [Browsable(false)]
        public CyClickGesturesProperties ClickGesturesProperties
        {
            get { return m_clickGesturesProperties; }
            set { m_clickGesturesProperties = value; }
        }

        private CyZoomGesturesProperties m_zoomGesturesProperties = new CyZoomGesturesProperties();
        [Browsable(false)]
        public CyZoomGesturesProperties ZoomGesturesProperties
        {
            get { return m_zoomGesturesProperties; }
            set { m_zoomGesturesProperties = value; }
        }

        private CyOneFingerScrollGesturesProperties m_oneFingerScrollProperties = new CyOneFingerScrollGesturesProperties();
        [Browsable(false)]
        public CyOneFingerScrollGesturesProperties OneFingerScrollProperties
        {
            get { return m_oneFingerScrollProperties; }
            set { m_oneFingerScrollProperties = value; }
        }

        private CyTwoFingerScrollGesturesProperties m_twoFingersScrollProperties = new CyTwoFingerScrollGesturesProperties();
        [Browsable(false)]
        public CyTwoFingerScrollGesturesProperties TwoFingersScrollProperties
        {
            get { return m_twoFingersScrollProperties; }
            set { m_twoFingersScrollProperties = value; }
        }

        /// <summary>
        /// This group's position in the list returned by GetEnabledGestureProperties is set by that
        /// method, not by the order of these fields.
        /// </summary>
        private CyEdgeSwipeGesturesProperties m_edgeSwipeGesturesProperties = new CyEdgeSwipeGesturesProperties();
        [Browsable(false)]
        public CyEdgeSwipeGesturesProperties EdgeSwipeGesturesProperties
        {
            get { return m_edgeSwipeGesturesProperties; }
            set { m_edgeSwipeGesturesProperties = value; }
        }

        private CyFlickGesturesProperties m_flickGesturesProperties = new CyFlickGesturesProperties();
        [Browsable(false)]
        public CyFlickGesturesProperties FlickGesturesProperties
        {
            get { return m_flickGesturesProperties; }
            set { m_flickGesturesProperties = value; }
        }

        private CyRotateGesturesProperties m_rotateGesturesProperties = new CyRotateGesturesProperties();
        [Browsable(false)]
        public CyRotateGesturesProperties RotateGesturesProperties
        {
            get { return m_rotateGesturesProperties; }
            set { m_rotateGesturesProperties = value; }
        }
        
        /// <summary>
        /// Chains to the store-taking constructor with null, so the base and all eight groups start
        /// with a null store. XmlSerializer requires a public parameterless constructor like this
        /// one.
        /// </summary>
        public CyGestures()
            : this(null)
        {
        }

        /// <summary>
        /// The store goes to CyParamInteraction first, then the same reference goes to each group.
        /// The field initializers have already run by the time this body executes, so none of the
        /// groups is null here.
        /// </summary>
        public CyGestures(CyCSParameters parameters)
            :base(parameters)
        {
            m_generalGesturesProperties.Parameters = parameters;
            m_clickGesturesProperties.Parameters = parameters;
            m_zoomGesturesProperties.Parameters = parameters;
            m_oneFingerScrollProperties.Parameters = parameters;
            m_twoFingersScrollProperties.Parameters = parameters;
            m_edgeSwipeGesturesProperties.Parameters = parameters;
            m_flickGesturesProperties.Parameters = parameters;
            m_rotateGesturesProperties.Parameters = parameters;
        }

        /// <summary>
        /// Builds a new list on every call from the current flag values, so the result reflects the
        /// store at the moment of the call.
        /// </summary>
        public List<ICyPropertiesWrapper> GetEnabledGestureProperties()
        {
            List<ICyPropertiesWrapper> result = new List<ICyPropertiesWrapper>();
            // The general group is added without a condition, so the list always has at least one
            // entry; with every flag false it holds only that group.
            result.Add(GeneralGesturesProperties);
            // The remaining groups follow in a fixed order: click, zoom, one-finger scroll,
            // two-finger scroll, flick, rotate, edge swipe. For example, with only ZoomEnabled and
            // RotateEnabled true, the result is [General, Zoom, Rotate].
            if (ClicksEnabled)
                result.Add(ClickGesturesProperties);
            if (ZoomEnabled)
                result.Add(ZoomGesturesProperties);
            if (OneFingerScrollsEnabled)
                result.Add(OneFingerScrollProperties);
            if (TwoFingerScrollsEnabled)
                result.Add(TwoFingersScrollProperties);
            if (FlicksEnabled)
                result.Add(FlickGesturesProperties);
            if (RotateEnabled)
                result.Add(RotateGesturesProperties);
            if (EdgeSwipesEnabled)
                result.Add(EdgeSwipeGesturesProperties);

            // The entries are the group objects held in the fields above, not copies, so edits
            // made through the list change this CyGestures's groups and therefore the shared
            // store.
            return result;
        }
    }

    /***************************************
    *      General Gesture Properties
    ***************************************/

    [Serializable]
    public class CyGeneralGesturesProperties : CyParamInteraction, ICyPropertiesWrapper
    {
        // Constructors
        public CyGeneralGesturesProperties()
        {
        }

        /// <summary>
        /// Used by a caller that already has a store; CyGestures instead creates the group with the
        /// parameterless constructor and sets Parameters afterwards.
        /// </summary>
        public CyGeneralGesturesProperties(CyCSParameters parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// Tab characters sort before letters. Under a name sort of categories, this group with
        /// seven tabs therefore comes ahead of click (six), zoom (five), one-finger scroll (four)
        /// and inertial scroll (three).
        /// </summary>
        [Category("\t\t\t\t\t\t\tGeneral Gesture Parameters")]
        [Description("This parameter sets a delay threshold must be met before two finger gestures are computed.")]
        [DisplayName("Two finger settling count")]
        public byte TwoFingerSettlingCount
        {
            get
            {
                // The getter does no range check, so it returns whatever byte the store holds
                // under Gestures_TwoFingerSettlingCount.
                return GetValue<byte>("Gestures_TwoFingerSettlingCount");
            }
            set
            {
                // The byte type already limits input to 0–255, and C_TWO_FINGER_SETTLING_COUNT
                // applies its own limits on top of that. When CheckRange returns false, the setter
                // returns without storing, so the previous value stays.
                if (CyCsConst.C_TWO_FINGER_SETTLING_COUNT.CheckRange(value, true))
                {
                    SetValue<byte>("Gestures_TwoFingerSettlingCount", value);
                }
            }
        }

        /// <summary>
        /// Returns a one-element array holding this object, so a caller that asks the group for its
        /// properties gets the group itself.
        /// </summary>
        public object[] GetAdditionalProperties()
        {
            return new object[] { this };
        }

    }

    /***************************************
    *      Click Gestures Properties
    ***************************************/
    [Serializable]
    public class CyClickGesturesProperties : CyParamInteraction, ICyPropertiesWrapper
    {
        // Constructors
        public CyClickGesturesProperties()
        {
        }

        public CyClickGesturesProperties(CyCSParameters parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// With six leading tabs, the click category sorts after the general group and before zoom.
        /// </summary>
        [Category("\t\t\t\t\t\tClick Parameters")]
        [Description("This parameter sets the maximum duration that a finger can be on the trackpad for a single click event is considered to be valid.")]
        [DisplayName("Single click min timeout")]
        public ushort SingleClickMinTimeout
        {
            get
            {
                // The click timeouts are ushort, so values up to 65535 reach the range check,
                // unlike the byte-sized radius settings further down.
                return GetValue<ushort>("Gestures_SingleClickMinTimeout");
            }
            set
            {
                // An out-of-range value is dropped without notice and the stored minimum stays as
                // it was.
                if (CyCsConst.C_SINGLE_CLICK_MIN_TIMEOUT.CheckRange(value, true))
                {
                    SetValue<ushort>("Gestures_SingleClickMinTimeout", value);
                }
            }
        }

        [Category("\t\t\t\t\t\tClick Parameters")]
        [Description("This parameter sets the maximum duration that a finger can be on the trackpad for a single click event is considered to be valid.")]
        [DisplayName("Single click max timeout")]
        public ushort SingleClickMaxTimeout
        {
            get
            {
                return GetValue<ushort>("Gestures_SingleClickMaxTimeout");
            }
            set
            {
                // The minimum and maximum are each checked only against their own constant.
                // Nothing here compares the two, so this code does not reject a minimum above the
                // maximum.
                if (CyCsConst.C_SINGLE_CLICK_MAX_TIMEOUT.CheckRange(value, true))
                {
                    SetValue<ushort>("Gestures_SingleClickMaxTimeout", value);
                }
            }
        }

        [Category("\t\t\t\t\t\tClick Parameters")]
        [Description("This parameter sets the minimum duration between two sequential clicks before a double click operation is considered valid.")]
        [DisplayName("Double click min timeout")]
        public ushort DoubleClickMinTimeout
        {
            get
            {
                return GetValue<ushort>("Gestures_DoubleClickMinTimeout");
            }
            set
            {
                // The double-click minimum is guarded by C_DOUBLE_CLICK_MIN_TIMEOUT alone,
                // independent of the maximum below.
                if (CyCsConst.C_DOUBLE_CLICK_MIN_TIMEOUT.CheckRange(value, true))
                {
                    SetValue<ushort>("Gestures_DoubleClickMinTimeout", value);
                }
            }
        }

        [Category("\t\t\t\t\t\tClick Parameters")]
        [Description("This parameter is the maximum time allowed between two sequential clicks such that a double click gesture will be reported.")]
        [DisplayName("Double click max timeout")]
        public ushort DoubleClickMaxTimeout
        {
            get
            {
                return GetValue<ushort>("Gestures_DoubleClickMaxTimeout");
            }
            set
            {
                // The double-click maximum has its own constant; as with single click, the pair is
                // not compared in this class.
                if (CyCsConst.C_DOUBLE_CLICK_MAX_TIMEOUT.CheckRange(value, true))
                {
                    SetValue<ushort>("Gestures_DoubleClickMaxTimeout", value);
                }
            }
        }

        [Category("\t\t\t\t\t\tClick Parameters")]
        [Description("This parameter sets the minimum duration two fingers need to be on the trackpad before a two finger click event is registered.")]
        [DisplayName("Two finger click min timeout")]
        public ushort TwoFingerClickMinTimeout
        {
            get
            {
                return GetValue<ushort>("Gestures_TwoFingerClickMinTimeout");
            }
            set
            {
                // Two-finger click limits follow the same pattern: a separate constant for each,
                // and no cross-check between minimum and maximum.
                if (CyCsConst.C_TWO_FINGER_CLICK_MIN_TIMEOUT.CheckRange(value, true))
                {
                    SetValue<ushort>("Gestures_TwoFingerClickMinTimeout", value);
                }
            }
        }

        [Category("\t\t\t\t\t\tClick Parameters")]
        [Description("This parameter sets the maximum time two fingers can be placed on the trackpad before being disqualified as a two finger click event.")]
        [DisplayName("Two finger click max timeout")]
        public ushort TwoFingerClickMaxTimeout
        {
            get
            {
                return GetValue<ushort>("Gestures_TwoFingerClickMaxTimeout");
            }
            set
            {
                if (CyCsConst.C_TWO_FINGER_CLICK_MAX_TIMEOUT.CheckRange(value, true))
                {
                    SetValue<ushort>("Gestures_TwoFingerClickMaxTimeout", value);
                }
            }
        }

        [Category("\t\t\t\t\t\tClick Parameters")]
        [Description("This parameter sets the maximum pixel radius that the second click in a double click sequence can extend.")]
        [DisplayName("Double click max radius")]
        public byte DoubleClickMaxRadius
        {
            get
            {
                // The radius settings are bytes, so input is limited to 0–255 before
                // C_DOUBLE_CLICK_MAX_RADIUS is applied.
                return GetValue<byte>("Gestures_DoubleClickMaxRadius");
            }
            set
            {
                if (CyCsConst.C_DOUBLE_CLICK_MAX_RADIUS.CheckRange(value, true))
                {
                    SetValue<byte>("Gestures_DoubleClickMaxRadius", value);
                }
            }
        }

        [Category("\t\t\t\t\t\tClick Parameters")]
        [Description("This parameter sets the maximum X-Axis displacement for click gestures.")]
        [DisplayName("Click X radius pixels")]
        public byte ClickXRadiusPX
        {
            get
            {
                // The store key ends in "Pixels" while the property name ends in "PX"; code that
                // reads the store directly must use the key spelled here.
                return GetValue<byte>("Gestures_ClickXRadiusPixels");
            }
            set
            {
                if (CyCsConst.C_CLICK_X_RADIUS_PX.CheckRange(value, true))
                {
                    SetValue<byte>("Gestures_ClickXRadiusPixels", value);
                }
            }
        }

        [Category("\t\t\t\t\t\tClick Parameters")]
        [Description("This parameter sets the maximum Y-Axis displacement for click gestures.")]
        [DisplayName("Click Y radius pixels")]
        public byte ClickYRadiusPX
        {
            get
            {
                // X and Y radii are stored and range-checked separately, so changing one leaves
                // the other unchanged.
                return GetValue<byte>("Gestures_ClickYRadiusPixels");
            }
            set
            {
                if (CyCsConst.C_CLICK_Y_RADIUS_PX.CheckRange(value, true))
                {
                    SetValue<byte>("Gestures_ClickYRadiusPixels", value);
                }
            }
        }

        public object[] GetAdditionalProperties()
        {
            // Same single-element self array as the other groups return.
            return new object[] { this };
        }
    }

    /***************************************
    *      Zoom Gestures Properties
    ***************************************/
    [Serializable]
    public class CyZoomGesturesProperties : CyParamInteraction, ICyPropertiesWrapper
    {
        // Constructors
        public CyZoomGesturesProperties()
        {
        }

        public CyZoomGesturesProperties(CyCSParameters parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// Five leading tabs place zoom after the click category and before one-finger scroll.
        /// </summary>
        [Category("\t\t\t\t\tZoom Parameters")]
        [Description("This parameter sets the minimum active step distance (in pixels) that has to be cleared before a motion is considered an active zoom (in or out).")]
        [DisplayName("Zoom active distance threshold X")]
        public byte ZoomActiveDistanceThresholdX
        {
            get
            {
                // The X and Y zoom thresholds live under separate keys with separate range
                // constants, so the two axes can differ.
                return GetValue<byte>("Gestures_ZoomActiveDistanceThresholdX");
            }
            set
            {
                if (CyCsConst.C_ZOOM_ACTIVE_DISTANCE_THRESHOLD_X.CheckRange(value, true))
                {
                    SetValue<byte>("Gestures_ZoomActiveDistanceThresholdX", value);
                }
            }
        }

        [Category("\t\t\t\t\tZoom Parameters")]
        [Description("This parameter sets the minimum active step distance (in pixels) that has to be cleared before a motion is considered an active zoom (in or out).")]
        [DisplayName("Zoom active distance threshold Y")]
        public byte ZoomActiveDistanceThresholdY
        {
            get
            {
                return GetValue<byte>("Gestures_ZoomActiveDistanceThresholdY");
            }
            set
            {
                if (CyCsConst.C_ZOOM_ACTIVE_DISTANCE_THRESHOLD_Y.CheckRange(value, true))
                {
                    SetValue<byte>("Gestures_ZoomActiveDistanceThresholdY", value);
                }
            }
        }

        [Category("\t\t\t\t\tZoom Parameters")]
        [Description("This parameter sets the number of sequential zoom gestures in a particular direction (in or out) that have to be observed before the zoom gesture is deemed valid.")]
        [DisplayName("Debounce zoom count")]
        public byte DebounceZoomCount
        {
            get
            {
                return GetValue<byte>("Gestures_DebounceZoomCount");
            }
            set
            {
                // A rejected count leaves the previously stored count in place, with no error from
                // this setter.
                if (CyCsConst.C_DEBOUNCE_ZOOM_COUNT.CheckRange(value, true))
                {
                    SetValue<byte>("Gestures_DebounceZoomCount", value);
                }
            }
        }

        [Category("\t\t\t\t\tZoom Parameters")]
        [Description("This parameter sets the number of zoom gestures that need to be triggered for a valid zoom after a scroll gesture has been observed without removing fingers from the trackpad.")]
        [DisplayName("Debounce scroll to zoom count")]
        public byte DebounceScrollToZoomCount
        {
            get
            {
                // The key speaks of a two-finger scroll-to-zoom count while the property is named
                // DebounceScrollToZoomCount; the key, not the property name, identifies the value
                // in the store.
                return GetValue<byte>("Gestures_DebounceTwoFingerScrollToZoomCount");
            }
            set
            {
                // Checked against C_DEBOUNCE_SCROLL_TO_ZOOM_COUNT before it is stored, like the
                // other zoom values.
                if (CyCsConst.C_DEBOUNCE_SCROLL_TO_ZOOM_COUNT.CheckRange(value, true))
                {
                    SetValue<byte>("Gestures_DebounceTwoFingerScrollToZoomCount", value);
                }
            }
        }

        public object[] GetAdditionalProperties()
        {
            // Returns the zoom group itself as the only element.
            return new object[] { this };
        }
    }

    /***************************************
    *      One Finger Scroll Properties Class
    ***************************************/

    [Serializable]
    public class CyOneFingerScrollGesturesProperties : CyParamInteraction, ICyPropertiesWrapper
    {
        // Constructors
        public CyOneFingerScrollGesturesProperties()
        {
        }

        public CyOneFingerScrollGesturesProperties(CyCSParameters parameters)
            : base(parameters)
        {
        }

        /// <summary>
        /// RefreshProperties.All tells a property grid to query and redraw every property after
        /// this value changes, so other displayed values are read again from the store.
        /// </summary>
        [Category("\t\t\t\tOne Finger Scroll Parameters")]
        [Description("This parameter sets the active distance in X direction that has to be exceeded to trigger first level scroll and updates scroll step value parameter to scroll step 1.")]
        [RefreshProperties(RefreshProperties.All)]
        [DisplayName("One finger scroll threshold 1 X")]
        public byte OneFingerScrollThreshold1X
        {
            get
            {
                return GetValue<byte>("Gestures_OneFingerScrollThreshold1X");
            }
            set
            {
                // Each threshold level has its own constant. This setter does not compare level 1
                // with levels 2 to 4, so the order between levels is not enforced here.
                if (CyCsConst.C_ONE_FINGER_SCROLL_THRESHOLD_1_X.CheckRange(value, true))
                {
                    SetValue<byte>("Gestures_OneFingerScrollThreshold1X", value);
                }
            }
        }

        [Category("\t\t\t\tOne Finger Scroll Parameters")]
        [Description("This parameter sets the active distance in X direction that has to be exceeded to trigger second level scroll and update scroll step value parameter to scroll step 2.")]
        [RefreshProperties(RefreshProperties.All)]
        [DisplayName("One finger scroll threshold 2 X")]
        public byte OneFingerScrollThreshold2X
        {
            get
            {
                return GetValue<byte>("Gestures_OneFingerScrollThreshold2X");
            }
            set
            {
                if (CyCsConst.C_ONE_FINGER_SCROLL_THRESHOLD_2_X.CheckRange(value, true))
                {
                    // Threshold 2 X is checked only against C_ONE_FINGER_SCROLL_THRESHOLD_2_X,
                    // with no reference to threshold 1 X or threshold 3 X.
                    SetValue<byte>("Gestures_OneFingerScrollThreshold2X", value);
                }
            }
        }

        [Category("\t\t\t\tOne Finger Scroll Parameters")]
        [Description("This parameter sets the active distance in X direction that has to be exceeded to trigger third level scroll and updates scroll step value parameter to scroll step 3. ")]
        [RefreshProperties(RefreshProperties.All)]
        [DisplayName("One finger scroll threshold 3 X")]
        public byte OneFingerScrollThreshold3X
        {
            get
            {
                return GetValue<byte>("Gestures_OneFingerScrollThreshold3X");
            }
            set
            {
                if (CyCsConst.C_ONE_FINGER_SCROLL_THRESHOLD_3_X.CheckRange(value, true))
                {
                    SetValue<byte>("Gestures_OneFingerScrollThreshold3X", value);
                }
            }
        }

        [Category("\t\t\t\tOne Finger Scroll Parameters")]
        [Description("This parameter sets the active distance in X direction that has to be exceeded to trigger fourth level scroll and updates scroll step value parameter to scroll step 4.")]
        [RefreshProperties(RefreshProperties.All)]
        [DisplayName("One finger scroll threshold 4 X")]
        public byte OneFingerScrollThreshold4X
        {
            get
            {
                return GetValue<byte>("Gestures_OneFingerScrollThreshold4X");
            }
            set
            {
                if (CyCsConst.C_ONE_FINGER_SCROLL_THRESHOLD_4_X.CheckRange(value, true))
                {
                    // An out-of-range fourth-level X threshold is dropped, leaving the stored one.
                    SetValue<byte>("Gestures_OneFingerScrollThreshold4X", value);
                }
            }
        }

        [Category("\t\t\t\tOne Finger Scroll Parameters")]
        [Description("This parameter sets the active distance in Y direction that has to be exceeded to trigger first level scroll and updates scroll step value parameter to scroll step 1.")]
        [RefreshProperties(RefreshProperties.All)]
        [DisplayName("One finger scroll threshold 1 Y")]
        public byte OneFingerScrollThreshold1Y
        {
            get
            {
                // The Y thresholds use their own keys and constants, separate from the X ones, so
                // the axes are configured independently.
                return GetValue<byte>("Gestures_OneFingerScrollThreshold1Y");
            }
            set
            {
                if (CyCsConst.C_ONE_FINGER_SCROLL_THRESHOLD_1_Y.CheckRange(value, true))
                {
                    SetValue<byte>("Gestures_OneFingerScrollThreshold1Y", value);
                }
            }
        }

        [Category("\t\t\t\tOne Finger Scroll Parameters")]
        [Description("This parameter sets the active distance in Y direction that has to be exceeded to trigger second level scroll and update scroll step value parameter to scroll step 2.")]
        [RefreshProperties(RefreshProperties.All)]
        [DisplayName("One finger scroll threshold 2 Y")]
        public byte OneFingerScrollThreshold2Y
        {
            get
            {
                return GetValue<byte>("Gestures_OneFingerScrollThreshold2Y");
            }
            set
            {
                if (CyCsConst.C_ONE_FINGER_SCROLL_THRESHOLD_2_Y.CheckRange(value, true))
                {
                    SetValue<byte>("Gestures_OneFingerScrollThreshold2Y", value);
                }
            }
        }

        [Category("\t\t\t\tOne Finger Scroll Parameters")]
        [Description("This parameter sets the active distance in Y direction that has to be exceeded to trigger third level scroll and updates scroll step value parameter to scroll step 3.")]
        [RefreshProperties(RefreshProperties.All)]
        [DisplayName("One finger scroll threshold 3 Y")]
        public byte OneFingerScrollThreshold3Y
        {
            get
            {
                return GetValue<byte>("Gestures_OneFingerScrollThreshold3Y");
            }
            set
            {
                // Same per-level guard for the third Y level; a value that fails
                // C_ONE_FINGER_SCROLL_THRESHOLD_3_Y is not stored.
                if (CyCsConst.C_ONE_FINGER_SCROLL_THRESHOLD_3_Y.CheckRange(value, true))
                {
                    SetValue<byte>("Gestures_OneFingerScrollThreshold3Y", value);
                }
            }
        }

        [Category("\t\t\t\tOne Finger Scroll Parameters")]
        [Description("This parameter sets the active distance in Y direction that has to be exceeded to trigger fourth level scroll and updates scroll step value parameter to scroll step 4.")]
        [RefreshProperties(RefreshProperties.All)]
        [DisplayName("One finger scroll threshold 4 Y")]
        public byte OneFingerScrollThreshold4Y
        {
            get
            {
                return GetValue<byte>("Gestures_OneFingerScrollThreshold4Y");
            }
            set
            {
                if (CyCsConst.C_ONE_FINGER_SCROLL_THRESHOLD_4_Y.CheckRange(value, true))
                {
                    SetValue<byte>("Gestures_OneFingerScrollThreshold4Y", value);
                }
            }
        }

        /// <summary>
        /// The step settings also carry RefreshProperties.All, so changing a step refreshes the
        /// whole grid just as changing a threshold does.
        /// </summary>
        [Category("\t\t\t\tOne Finger Scroll Parameters")]
        [Description("This parameter sets number of scrolls to be reported when finger exceeds Scroll Threshold 1 X/Y.")]
        [RefreshProperties(RefreshProperties.All)]
        [DisplayName("One finger scroll step 1")]
        public byte OneFingerScrollStep1
        {
            get
            {
                return GetValue<byte>("Gestures_OneFingerScrollStep1");
            }
            set
            {
                // Each step is a byte checked against its own constant, and the steps are not
                // compared with one another here.
                if (CyCsConst.C_ONE_FINGER_SCROLL_STEP_1.CheckRange(value, true))
                {
                    SetValue<byte>("Gestures_OneFingerScrollStep1", value);
                }
            }
        }

        [Category("\t\t\t\tOne Finger Scroll Parameters")]
        [Description("This parameter sets number of scrolls to be reported when finger exceeds Scroll Threshold 2 X/Y.")]
        [RefreshProperties(RefreshProperties.All)]
        [DisplayName("One finger scroll step 2")]
        public byte OneFingerScrollStep2
        {
            get
            {
                return GetValue<byte>("Gestures_OneFingerScrollStep2");
            }
            set
            {
                if (CyCsConst.C_ONE_FINGER_SCROLL_STEP_2.CheckRange(value, true))
                {
                    SetValue<byte>("Gestures_OneFingerScrollStep2", value);
                }
            }
        }

        [Category("\t\t\t\tOne Finger Scroll Parameters")]
        [Description("This parameter sets number of scrolls to be reported when finger exceeds Scroll Threshold 3 X/Y.")]
        [RefreshProperties(RefreshProperties.All)]
        [DisplayName("One finger scroll step 3")]
        public byte OneFingerScrollStep3
        {
            get
            {
                return GetValue<byte>("Gestures_OneFingerScrollStep3");
            }
            set
            {
                if (CyCsConst.C_ONE_FINGER_SCROLL_STEP_3.CheckRange(value, true))
                {
                    SetValue<byte>("Gestures_OneFingerScrollStep3", value);
                }
            }
        }

        [Category("\t\t\t\tOne Finger Scroll Parameters")]
        [Description("This parameter sets number of scrolls to be reported when finger exceeds Scroll Threshold 4 X/Y.")]
        [RefreshProperties(RefreshProperties.All)]
        [DisplayName("One finger scroll step 4")]
        public byte OneFingerScrollStep4
        {
            get
            {
                return GetValue<byte>("Gestures_OneFingerScrollStep4");
            }
            set
            {
                if (CyCsConst.C_ONE_FINGER_SCROLL_STEP_4.CheckRange(value, true))
                {
                    SetValue<byte>("Gestures_OneFingerScrollStep4", value);
                }
            }
        }

        /// <summary>
        /// Unlike the thresholds and steps, the debounce count has no RefreshProperties attribute,
        /// so changing it refreshes only its own row.
        /// </summary>
        [Category("\t\t\t\tOne Finger Scroll Parameters")]
        [Description("This parameter sets the number of similar, sequential scroll gestures that should be performed before the scroll motion is considered valid.")]
        [DisplayName("One finger scroll debounce count")]
        public byte OneFingerScrollDebounceCount
        {
            get
            {
                return GetValue<byte>("Gestures_OneFingerScrollDebounceCount");
            }
            set
            {
                // A rejected debounce count keeps the earlier value in the store.
                if (CyCsConst.C_ONE_FINGER_SCROLL_DEBOUNCE_COUNT.CheckRange(value, true))
                {
                    SetValue<byte>("Gestures_OneFingerScrollDebounceCount", value);
                }
            }
        }

        /// <summary>
        /// With three leading tabs, the inertial category sorts after every other gesture category
        /// shown in this file.
        /// </summary>
        [Category("\t\t\tOne Finger Inertial Scroll Parameters")]
        [Description("This parameter sets the active distance in X direction that has to be exceeded before a lift-off event to trigger inertial scroll.")]
        [DisplayName("One finger Inertial scroll active distance threshold X")]
        public byte OneFingerInertialScrollActiveDistanceThresholdX
        {
            get
            {
                return GetValue<byte>("Gestures_OneFingerInertialScrollActiveDistanceThresholdX");
            }
            set
            {
                // The inertial thresholds have their own keys and constants, apart from the
                // four-level scroll thresholds above.
                if (CyCsConst.C_ONE_FINGER_INERTIAL_SCROLL_ACTIVE_DISTANCE_THRESHOLD_X.CheckRange(value, true))
                {
                    SetValue<byte>("Gestures_OneFingerInertialScrollActiveDistanceThresholdX", value);
                }
            }
        }

        [Category("\t\t\tOne Finger Inertial Scroll Parameters")]
        [Description("This parameter sets the active distance in Y direction that has to be exceeded before a lift-off event to trigger inertial scroll.")]
        [DisplayName("One finger Inertial scroll active distance threshold Y")]
        public byte OneFingerInertialScrollActiveDistanceThresholdY
        {
            get
            {
                return GetValue<byte>("Gestures_OneFingerInertialScrollActiveDistanceThresholdY");
            }
            set
            {
                if (CyCsConst.C_ONE_FINGER_INERTIAL_SCROLL_ACTIVE_DISTANCE_THRESHOLD_Y.CheckRange(value, true))
                {
                    SetValue<byte>("Gestures_OneFingerInertialScrollActiveDistanceThresholdY", value);
                }
            }
        }

        [Category("\t\t\tOne Finger Inertial Scroll Parameters")]
        [Description("This use can select Low or High levels of inertial count.")]
        [DisplayName("One finger Inertial scroll count level")]
        [TypeConverter(typeof(CyCsEnumConverter))]
        public CyEInertialScrollCountLevel OneFingerInertialScrollCountLevel
        {
            // The enum getter and setter have no range check, so SetValue stores whatever
            // CyEInertialScrollCountLevel value it is given, including a number outside the
            // declared members.
            get { return GetValue<CyEInertialScrollCountLevel>("Gestures_OneFingerInertialScrollCountLevel"); }
            set { SetValue<CyEInertialScrollCountLevel>("Gestures_OneFingerInertialScrollCountLevel", value); }
        }

        /// <summary>
        /// Only this group declares the method virtual, so a derived class can return a different
        /// set of objects.
        /// </summary>
        public virtual object[] GetAdditionalProperties()
        {
            // The default returns the one-finger scroll group itself as the single element.
            return new object[] { this };
        }
    }
}
