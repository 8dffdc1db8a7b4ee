/*
 * Holds the one-finger scroll settings as typed properties: four X thresholds, four Y thresholds,
 * four scroll steps, a debounce count, and the inertial-scroll distance thresholds and count
 * level. The descriptions pair thresholds and steps by number, so threshold N in X or Y goes with
 * scroll step N. All twelve of these carry RefreshProperties.All, so a property grid requeries
 * every property after one of them changes. Each getter reads a Gestures_ entry from the inherited
 * parameter set. Each numeric setter stores only when the matching CyCsConst range check returns
 * true, while the enum setter stores without a check.
 */
namespace CapSense_CSD_P4_v2_40
{
    using NorleNo.Extensions.Common;
    using NorleNo.Extensions.Gde;
    using System;
    using System.ComponentModel;
    using System.Linq;

    /// <summary>
    /// Marked Serializable; the class declares no fields, so its state is what the base class
    /// holds.
    /// </summary>
    [Serializable]
    public class CyOneFingerScrollGesturesProperties : CyParamInteraction, ICyPropertiesWrapper
    {
        #region Properties

        /// <summary> First level scroll threshold in X direction. </summary>
        [DisplayName("One finger scroll threshold 1 X")]
        [Description("This parameter sets the active distance in X direction that has to be exceeded to trigger first level scroll and updates scroll step value parameter to scroll step 1.")]
        [Category("\t\t\t\tOne Finger Scroll Parameters")]
        [RefreshProperties(RefreshProperties.All)]
        public byte OneFingerScrollThreshold1X
        {
            get
            {
                // Stored as a byte, so the X threshold is at most 255 even before its CyCsConst
                // range check.
                return this.GetValue<byte>("Gestures_OneFingerScrollThreshold1X");
            }
            set
            {
                // A rejected value leaves the stored entry unchanged and raises no exception; the
                // same holds for every numeric setter in this class.
                if (CyCsConst.C_ONE_FINGER_SCROLL_THRESHOLD_1_X.CheckRange(value, true))
                {
                    this.SetValue<byte>("Gestures_OneFingerScrollThreshold1X", value);
                }
            }
        }

        /// <summary> Second level scroll threshold in X direction. </summary>
        [DisplayName("One finger scroll threshold 2 X")]
        [Description("This parameter sets the active distance in X direction that has to be exceeded to trigger second level scroll and update scroll step value parameter to scroll step 2.")]
        [Category("\t\t\t\tOne Finger Scroll Parameters")]
        [RefreshProperties(RefreshProperties.All)]
        public byte OneFingerScrollThreshold2X
        {
            get
            {
                return this.GetValue<byte>("Gestures_OneFingerScrollThreshold2X");
            }
            set
            {
                // Each threshold is checked only against its own constant; the setter does not
                // require threshold 2 to exceed threshold 1, so ordering between levels is not
                // enforced here.
                if (CyCsConst.C_ONE_FINGER_SCROLL_THRESHOLD_2_X.CheckRange(value, true))
                {
                    this.SetValue<byte>("Gestures_OneFingerScrollThreshold2X", value);
                }
            }
        }

        /// <summary> Third level scroll threshold in X direction. </summary>
        [DisplayName("One finger scroll threshold 3 X")]
        [Description("This parameter sets the active distance in X direction that has to be exceeded to trigger third level scroll and updates scroll step value parameter to scroll step 3. ")]
        [Category("\t\t\t\tOne Finger Scroll Parameters")]
        [RefreshProperties(RefreshProperties.All)]
        public byte OneFingerScrollThreshold3X
        {
            get
            {
                return this.GetValue<byte>("Gestures_OneFingerScrollThreshold3X");
            }
            set
            {
                // Property name, constant and key all carry the level number and axis, as in
                // OneFingerScrollThreshold3X, C_ONE_FINGER_SCROLL_THRESHOLD_3_X and
                // Gestures_OneFingerScrollThreshold3X; adding a level means adding all three
                // together.
                if (CyCsConst.C_ONE_FINGER_SCROLL_THRESHOLD_3_X.CheckRange(value, true))
                {
                    this.SetValue<byte>("Gestures_OneFingerScrollThreshold3X", value);
                }
            }
        }

        /// <summary> Fourth level scroll threshold in X direction. </summary>
        [DisplayName("One finger scroll threshold 4 X")]
        [Description("This parameter sets the active distance in X direction that has to be exceeded to trigger fourth level scroll and updates scroll step value parameter to scroll step 4.")]
        [Category("\t\t\t\tOne Finger Scroll Parameters")]
        [RefreshProperties(RefreshProperties.All)]
        public byte OneFingerScrollThreshold4X
        {
            get
            {
                // Threshold 4 X is the highest of the four X levels; like the others it is a
                // single byte in the parameter set.
                return this.GetValue<byte>("Gestures_OneFingerScrollThreshold4X");
            }
            set
            {
                if (CyCsConst.C_ONE_FINGER_SCROLL_THRESHOLD_4_X.CheckRange(value, true))
                {
                    this.SetValue<byte>("Gestures_OneFingerScrollThreshold4X", value);
                }
            }
        }

        /// <summary> First level scroll threshold in Y direction. </summary>
        [DisplayName("One finger scroll threshold 1 Y")]
        [Description("This parameter sets the active distance in Y direction that has to be exceeded to trigger first level scroll and updates scroll step value parameter to scroll step 1.")]
        [Category("\t\t\t\tOne Finger Scroll Parameters")]
        [RefreshProperties(RefreshProperties.All)]
        public byte OneFingerScrollThreshold1Y
        {
            get
            {
                // The Y thresholds mirror the X ones with separate keys and constants, so X and Y
                // levels can differ; nothing links a Y level to its X counterpart.
                return this.GetValue<byte>("Gestures_OneFingerScrollThreshold1Y");
            }
            set
            {
                if (CyCsConst.C_ONE_FINGER_SCROLL_THRESHOLD_1_Y.CheckRange(value, true))
                {
                    this.SetValue<byte>("Gestures_OneFingerScrollThreshold1Y", value);
                }
            }
        }

        /// <summary> Second level scroll threshold in Y direction. </summary>
        [DisplayName("One finger scroll threshold 2 Y")]
        [Description("This parameter sets the active distance in Y direction that has to be exceeded to trigger second level scroll and update scroll step value parameter to scroll step 2.")]
        [Category("\t\t\t\tOne Finger Scroll Parameters")]
        [RefreshProperties(RefreshProperties.All)]
        public byte OneFingerScrollThreshold2Y
        {
            get
            {
                return this.GetValue<byte>("Gestures_OneFingerScrollThreshold2Y");
            }
            set
            {
                // The range check uses C_ONE_FINGER_SCROLL_THRESHOLD_2_Y, not the X constant, so X
                // and Y bounds can be set apart in CyCsConst.
                if (CyCsConst.C_ONE_FINGER_SCROLL_THRESHOLD_2_Y.CheckRange(value, true))
                {
                    this.SetValue<byte>("Gestures_OneFingerScrollThreshold2Y", value);
                }
            }
        }

        /// <summary> Third level scroll threshold in Y direction. </summary>
        [DisplayName("One finger scroll threshold 3 Y")]
        [Description("This parameter sets the active distance in Y direction that has to be exceeded to trigger third level scroll and updates scroll step value parameter to scroll step 3.")]
        [Category("\t\t\t\tOne Finger Scroll Parameters")]
        [RefreshProperties(RefreshProperties.All)]
        public byte OneFingerScrollThreshold3Y
        {
            get
            {
                return this.GetValue<byte>("Gestures_OneFingerScrollThreshold3Y");
            }
            set
            {
                if (CyCsConst.C_ONE_FINGER_SCROLL_THRESHOLD_3_Y.CheckRange(value, true))
                {
                    // Writes only after C_ONE_FINGER_SCROLL_THRESHOLD_3_Y accepts the value; the
                    // getter returns the stored entry as a byte with no conversion here.
                    this.SetValue<byte>("Gestures_OneFingerScrollThreshold3Y", value);
                }
            }
        }

        /// <summary> Fourth level scroll threshold in Y direction. </summary>
        [DisplayName("One finger scroll threshold 4 Y")]
        [Description("This parameter sets the active distance in Y direction that has to be exceeded to trigger fourth level scroll and updates scroll step value parameter to scroll step 4.")]
        [Category("\t\t\t\tOne Finger Scroll Parameters")]
        [RefreshProperties(RefreshProperties.All)]
        public byte OneFingerScrollThreshold4Y
        {
            get
            {
                return this.GetValue<byte>("Gestures_OneFingerScrollThreshold4Y");
            }
            set
            {
                if (CyCsConst.C_ONE_FINGER_SCROLL_THRESHOLD_4_Y.CheckRange(value, true))
                {
                    this.SetValue<byte>("Gestures_OneFingerScrollThreshold4Y", value);
                }
            }
        }

        /// <summary> Scroll step reported above threshold 1. </summary>
        [DisplayName("One finger scroll step 1")]
        [Description("This parameter sets number of scrolls to be reported when finger exceeds Scroll Threshold 1 X/Y.")]
        [Category("\t\t\t\tOne Finger Scroll Parameters")]
        [RefreshProperties(RefreshProperties.All)]
        public byte OneFingerScrollStep1
        {
            get
            {
                // Scroll step 1 is the count the description ties to exceeding threshold 1 on
                // either axis; one step value serves both X and Y.
                return this.GetValue<byte>("Gestures_OneFingerScrollStep1");
            }
            set
            {
                // Steps are checked only against their own range constant; no relation between
                // step 1 and step 2 is checked.
                if (CyCsConst.C_ONE_FINGER_SCROLL_STEP_1.CheckRange(value, true))
                {
                    this.SetValue<byte>("Gestures_OneFingerScrollStep1", value);
                }
            }
        }

        /// <summary> Scroll step reported above threshold 2. </summary>
        [DisplayName("One finger scroll step 2")]
        [Description("This parameter sets number of scrolls to be reported when finger exceeds Scroll Threshold 2 X/Y.")]
        [Category("\t\t\t\tOne Finger Scroll Parameters")]
        [RefreshProperties(RefreshProperties.All)]
        public byte OneFingerScrollStep2
        {
            get
            {
                // Reads Gestures_OneFingerScrollStep2, the step the description links to threshold
                // 2 X or Y.
                return this.GetValue<byte>("Gestures_OneFingerScrollStep2");
            }
            set
            {
                if (CyCsConst.C_ONE_FINGER_SCROLL_STEP_2.CheckRange(value, true))
                {
                    this.SetValue<byte>("Gestures_OneFingerScrollStep2", value);
                }
            }
        }

        /// <summary> Scroll step reported above threshold 3. </summary>
        [DisplayName("One finger scroll step 3")]
        [Description("This parameter sets number of scrolls to be reported when finger exceeds Scroll Threshold 3 X/Y.")]
        [Category("\t\t\t\tOne Finger Scroll Parameters")]
        [RefreshProperties(RefreshProperties.All)]
        public byte OneFingerScrollStep3
        {
            get
            {
                return this.GetValue<byte>("Gestures_OneFingerScrollStep3");
            }
            set
            {
                if (CyCsConst.C_ONE_FINGER_SCROLL_STEP_3.CheckRange(value, true))
                {
                    this.SetValue<byte>("Gestures_OneFingerScrollStep3", value);
                }
            }
        }

        /// <summary> Scroll step reported above threshold 4. </summary>
        [DisplayName("One finger scroll step 4")]
        [Description("This parameter sets number of scrolls to be reported when finger exceeds Scroll Threshold 4 X/Y.")]
        [Category("\t\t\t\tOne Finger Scroll Parameters")]
        [RefreshProperties(RefreshProperties.All)]
        public byte OneFingerScrollStep4
        {
            get
            {
                // Step 4 pairs with thresholds 4 X and 4 Y, the last of the four levels.
                return this.GetValue<byte>("Gestures_OneFingerScrollStep4");
            }
            set
            {
                if (CyCsConst.C_ONE_FINGER_SCROLL_STEP_4.CheckRange(value, true))
                {
                    this.SetValue<byte>("Gestures_OneFingerScrollStep4", value);
                }
            }
        }

        /// <summary> Debounce count for one finger scroll. </summary>
        [DisplayName("One finger scroll debounce count")]
        [Description("This parameter sets the number of similar, sequential scroll gestures that should be performed before the scroll motion is considered valid.")]
        [Category("\t\t\t\tOne Finger Scroll Parameters")]
        public byte OneFingerScrollDebounceCount
        {
            // The debounce count has no RefreshProperties attribute, so changing it does not ask
            // the grid to requery the other properties.
            get
            {
                return this.GetValue<byte>("Gestures_OneFingerScrollDebounceCount");
            }
            set
            {
                // Accepted only when C_ONE_FINGER_SCROLL_DEBOUNCE_COUNT allows it; as a byte, it
                // can require at most 255 sequential gestures.
                if (CyCsConst.C_ONE_FINGER_SCROLL_DEBOUNCE_COUNT.CheckRange(value, true))
                {
                    this.SetValue<byte>("Gestures_OneFingerScrollDebounceCount", value);
                }
            }
        }

        /// <summary> Inertial scroll active distance threshold in X direction. </summary>
        [DisplayName("One finger Inertial scroll active distance threshold X")]
        [Description("This parameter sets the active distance in X direction that has to be exceeded before a lift-off event to trigger inertial scroll.")]
        [Category("\t\t\tOne Finger Inertial Scroll Parameters")]
        public byte OneFingerInertialScrollActiveDistanceThresholdX
        {
            // The inertial properties use a different category string, with three leading tabs
            // instead of four, so the grid shows them as a separate group. The tabs are part of
            // the category name, so changing their count changes which group a property falls in.
            get
            {
                return this.GetValue<byte>("Gestures_OneFingerInertialScrollActiveDistanceThresholdX");
            }
            set
            {
                // Checked against its own inertial constant, separate from the threshold 1 to 4 X
                // constants, so the inertial trigger distance is bounded independently.
                if (CyCsConst.C_ONE_FINGER_INERTIAL_SCROLL_ACTIVE_DISTANCE_THRESHOLD_X.CheckRange(value, true))
                {
                    this.SetValue<byte>("Gestures_OneFingerInertialScrollActiveDistanceThresholdX", value);
                }
            }
        }

        /// <summary> Inertial scroll active distance threshold in Y direction. </summary>
        [DisplayName("One finger Inertial scroll active distance threshold Y")]
        [Description("This parameter sets the active distance in Y direction that has to be exceeded before a lift-off event to trigger inertial scroll.")]
        [Category("\t\t\tOne Finger Inertial Scroll Parameters")]
        public byte OneFingerInertialScrollActiveDistanceThresholdY
        {
            get
            {
                // Reads Gestures_OneFingerInertialScrollActiveDistanceThresholdY, which is
                // separate from the level thresholds 1 to 4 Y.
                return this.GetValue<byte>("Gestures_OneFingerInertialScrollActiveDistanceThresholdY");
            }
            set
            {
                // Same rejection behaviour as the other setters: out-of-range input is ignored and
                // the earlier Y value stays.
                if (CyCsConst.C_ONE_FINGER_INERTIAL_SCROLL_ACTIVE_DISTANCE_THRESHOLD_Y.CheckRange(value, true))
                {
                    this.SetValue<byte>("Gestures_OneFingerInertialScrollActiveDistanceThresholdY", value);
                }
            }
        }

        /// <summary> Inertial scroll count level. </summary>
        [DisplayName("One finger Inertial scroll count level")]
        [Description("This use can select Low or High levels of inertial count.")]
        [Category("\t\t\tOne Finger Inertial Scroll Parameters")]
        [TypeConverter(typeof(CyCsEnumConverter))]
        public CyEInertialScrollCountLevel OneFingerInertialScrollCountLevel
        {
            // CyCsEnumConverter, named in the TypeConverter attribute, converts the enum value to
            // and from the text the grid shows.
            get
            {
                return this.GetValue<CyEInertialScrollCountLevel>("Gestures_OneFingerInertialScrollCountLevel");
            }
            set
            {
                // The enum setter has no range check, so any CyEInertialScrollCountLevel value is
                // passed to SetValue, including one cast from an integer outside the declared
                // members.
                this.SetValue<CyEInertialScrollCountLevel>("Gestures_OneFingerInertialScrollCountLevel", value);
            }
        }
        #endregion

        /// <summary> Constructor. </summary>
        public CyOneFingerScrollGesturesProperties() { }

        /// <summary> Constructor. </summary>
        public CyOneFingerScrollGesturesProperties(CyCSParameters parameters)
            : base(parameters) { }

        /// <summary> Get's additional custom properties. </summary>
        public virtual object[] GetAdditionalProperties()
        {
            // Declared virtual, unlike the same method in the click, general and zoom wrappers, so
            // a derived class can return more objects than this instance; this version returns
            // just this wrapper in a new one-element array.
            return new object[] { this };
        }
    } //-> end class
} //-> end namespace
