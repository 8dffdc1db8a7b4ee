using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;

namespace CapSense
{
    /// <summary>
    /// Represents two-finger scroll gesture properties and takes care of changing of them.
    /// </summary>
    [Serializable]
    public class CyTwoFingerScrollProperties : CyGestureProperties
    {
        #region Properties
        /// <summary>
        /// Represents two-finger scroll debounce property value.
        /// </summary>
        [XmlElement("Debounce")]
        [DisplayName("Debounce (Two-finger Scroll)")]
        [CyDefaultValue(3)]
        [CyCategory("Two-finger Scroll", 4)]
        [CyPropertyId(CyEPropertyId.F2_Scroll_Debounce)]
        public int F2_Scroll_Debounce { get; set; }
        /// <summary>
        /// Represents X Axis Position Threshold 1 property value .
        /// </summary>
        [XmlElement("XPosThreshold1")]
        [DisplayName("X-axis position threshold 1")]
        [CyDefaultValue(20)]
        [CyCategory("Two-finger Scroll", 4)]
        [CyPropertyId(CyEPropertyId.F2_Scroll_XPosThreshold1)]
        public int F2_Scroll_XPosThreshold1 { get; set; }
        /// <summary>
        /// Represents Y Axis Position Threshold 1 property value .
        /// </summary>
        [XmlElement("YPosThreshold1")]
        [DisplayName("Y-axis position threshold 1")]
        [CyDefaultValue(20)]
        [CyCategory("Two-finger Scroll", 4)]
        [CyPropertyId(CyEPropertyId.F2_Scroll_YPosThreshold1)]
        public int F2_Scroll_YPosThreshold1 { get; set; }
        /// <summary>
        /// Represents Position Threshold 1 property value.
        /// </summary>
        [XmlElement("PosThreshold1")]
        [DisplayName("Position threshold 1")]
        [CyDefaultValue(20)]
        [CyCategory("Two-finger Scroll", 4)]
        [CyPropertyId(CyEPropertyId.F2_Scroll_PosThreshold1)]
        public int F2_Scroll_PosThreshold1 { get; set; }
        /// <summary>
        /// Represents Scroll Step 1 property value.
        /// </summary>
        [XmlElement("ScrollStep1")]
        [DisplayName("Scroll step 1")]
        [CyDefaultValue(3)]
        [CyCategory("Two-finger Scroll", 4)]
        [CyPropertyId(CyEPropertyId.F2_Scroll_ScrollStep1)]
        public int F2_Scroll_ScrollStep1 { get; set; }
        /// <summary>
        /// Represents X Axis Position Threshold 2 property value .
        /// </summary>
        [XmlElement("XPosThreshold2")]
        [DisplayName("X-axis position threshold 2")]
        [CyDefaultValue(24)]
        [CyCategory("Two-finger Scroll", 4)]
        [CyPropertyId(CyEPropertyId.F2_Scroll_XPosThreshold2)]
        public int F2_Scroll_XPosThreshold2 { get; set; }
        /// <summary>
        /// Represents Y Axis Position Threshold 2 property value .
        /// </summary>
        [XmlElement("YPosThreshold2")]
        [DisplayName("Y-axis position threshold 2")]
        [CyDefaultValue(24)]
        [CyCategory("Two-finger Scroll", 4)]
        [CyPropertyId(CyEPropertyId.F2_Scroll_YPosThreshold2)]
        public int F2_Scroll_YPosThreshold2 { get; set; }
        /// <summary>
        /// Represents Position Threshold 2 property value.
        /// </summary>
        [XmlElement("PosThreshold2")]
        [DisplayName("Position threshold 2")]
        [CyDefaultValue(24)]
        [CyCategory("Two-finger Scroll", 4)]
        [CyPropertyId(CyEPropertyId.F2_Scroll_PosThreshold2)]
        public int F2_Scroll_PosThreshold2 { get; set; }
        /// <summary>
        /// Represents Scroll Step 2 property value.
        /// </summary>
        [XmlElement("ScrollStep2")]
        [DisplayName("Scroll step 2")]
        [CyDefaultValue(5)]
        [CyCategory("Two-finger Scroll", 4)]
        [CyPropertyId(CyEPropertyId.F2_Scroll_ScrollStep2)]
        public int F2_Scroll_ScrollStep2 { get; set; }
        /// <summary>
        /// Represents X Axis Position Threshold 3 property value .
        /// </summary>
        [XmlElement("XPosThreshold3")]
        [DisplayName("X-axis position threshold 3")]
        [CyDefaultValue(30)]
        [CyCategory("Two-finger Scroll", 4)]
        [CyPropertyId(CyEPropertyId.F2_Scroll_XPosThreshold3)]
        public int F2_Scroll_XPosThreshold3 { get; set; }
        /// <summary>
        /// Represents Y Axis Position Threshold 3 property value .
        /// </summary>
        [XmlElement("YPosThreshold3")]
        [DisplayName("Y-axis position threshold 3")]
        [CyDefaultValue(30)]
        [CyCategory("Two-finger Scroll", 4)]
        [CyPropertyId(CyEPropertyId.F2_Scroll_YPosThreshold3)]
        public int F2_Scroll_YPosThreshold3 { get; set; }
        /// <summary>
        /// Represents Position Threshold 3 property value.
        /// </summary>
        [XmlElement("PosThreshold3")]
        [DisplayName("Position threshold 3")]
        [CyDefaultValue(30)]
        [CyCategory("Two-finger Scroll", 4)]
        [CyPropertyId(CyEPropertyId.F2_Scroll_PosThreshold3)]
        public int F2_Scroll_PosThreshold3 { get; set; }
        /// <summary>
        /// Represents Scroll Step 3 property value.
        /// </summary>
        [XmlElement("ScrollStep3")]
        [DisplayName("Scroll step 3")]
        [CyDefaultValue(7)]
        [CyCategory("Two-finger Scroll", 4)]
        [CyPropertyId(CyEPropertyId.F2_Scroll_ScrollStep3)]
        public int F2_Scroll_ScrollStep3 { get; set; }
        /// <summary>
        /// Represents X Axis Position Threshold 4 property value .
        /// </summary>
        [XmlElement("XPosThreshold4")]
        [DisplayName("X-axis position threshold 4")]
        [CyDefaultValue(40)]
        [CyCategory("Two-finger Scroll", 4)]
        [CyPropertyId(CyEPropertyId.F2_Scroll_XPosThreshold4)]
        public int F2_Scroll_XPosThreshold4 { get; set; }
        /// <summary>
        /// Represents Y Axis Position Threshold 4 property value .
        /// </summary>
        [XmlElement("YPosThreshold4")]
        [DisplayName("Y-axis position threshold 4")]
        [CyDefaultValue(40)]
        [CyCategory("Two-finger Scroll", 4)]
        [CyPropertyId(CyEPropertyId.F2_Scroll_YPosThreshold4)]
        public int F2_Scroll_YPosThreshold4 { get; set; }
        /// <summary>
        /// Represents Position Threshold 4 property value.
        /// </summary>
        [XmlElement("PosThreshold4")]
        [DisplayName("Position threshold 4")]
        [CyDefaultValue(40)]
        [CyCategory("Two-finger Scroll", 4)]
        [CyPropertyId(CyEPropertyId.F2_Scroll_PosThreshold4)]
        public int F2_Scroll_PosThreshold4 { get; set; }
        /// <summary>
        /// Represents Scroll Step 4 property value.
        /// </summary>
        [XmlElement("ScrollStep4")]
        [DisplayName("Scroll step 4")]
        [CyDefaultValue(9)]
        [CyCategory("Two-finger Scroll", 4)]
        [CyPropertyId(CyEPropertyId.F2_Scroll_ScrollStep4)]
        public int F2_Scroll_ScrollStep4 { get; set; }
        /// <summary>
        /// Represents X Position Threshold property value .
        /// </summary>
        [XmlElement("XPosThreshold")]
        [DisplayName("X-axis position inertial threshold")]
        [CyDefaultValue(50)]
        [CyCategory("Two-finger Scroll Inertial", 3)]
        [CyPropertyId(CyEPropertyId.F2_ScrollInt_XPosThreshold)]
        public int F2_ScrollInt_XPosThreshold { get; set; }

        /// <summary>
        /// Represents  Y Position Threshold property value .
        /// </summary>
        [XmlElement("YPosThreshold")]
        [DisplayName("Y-axis position inertial threshold")]
        [CyDefaultValue(50)]
        [CyCategory("Two-finger Scroll Inertial", 3)]
        [CyPropertyId(CyEPropertyId.F2_ScrollInt_YPosThreshold)]
        public int F2_ScrollInt_YPosThreshold { get; set; }
        /// <summary>
        /// Represents  Position Threshold property value .
        /// </summary>
        [XmlElement("PosThreshold")]
        [DisplayName("Position inertial threshold")]
        [CyDefaultValue(50)]
        [CyCategory("Two-finger Scroll Inertial", 3)]
        [CyPropertyId(CyEPropertyId.F2_ScrollInt_PosThreshold)]
        public int F2_ScrollInt_PosThreshold { get; set; }
        /// <summary>
        /// Represents Count Level option value .
        /// </summary>
        [XmlElement("CountLevel")]
        [DisplayName("Count level")]
        [CyDefaultValue(CyEInertialScrollCountLevelOptions.Inert_Low)]
        [TypeConverter(typeof(CyEnumConverter))]
        [CyCategory("Two-finger Scroll Inertial", 3)]
        [CyPropertyId(CyEPropertyId.F2_ScrollInt_CountLevel)]
        public CyEInertialScrollCountLevelOptions F2_ScrollInt_CountLevel { get; set; }
        /// <summary>
        /// Determines whether the individual gesture is enabled.
        /// </summary>
        [XmlElement("Enabled")]
        [Browsable(false)]
        public override bool Enabled { get; set; }
        /// <summary>
        /// Determines whether the gestures are supported by the current device mode.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public override bool Supported { get { return HasTwoFingerGestures(); } }
        /// <summary>
        /// Gets the name of the gesture.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public override string Name { get { return GestureResources.TwoFingerScroll; } }
        [XmlIgnore]
        [Browsable(false)]
        public override CyEGestureGroupId Id { get { return CyEGestureGroupId.TwoFingerScroll; } }
        #endregion Properties

        #region Functions
        /// <summary>
        /// Filters properties, hides non-related ones and sets related ones as editable. Depends on gesture settings and selected slider type.
        /// </summary>
        /// <param name="input">The input property collection .</param>
        protected override PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection input)
        {
            // When Widget is null the unfiltered input is returned, so every property shows and
            // none passes through ApplyAttributes; all filtering below relies on the widget type
            // being known.
            if (Widget == null)
                // A fix for CyPropertyGrid when designer does not fully initialized.
                return input;

            // Starts empty so that a property reaches the grid only if it passes the checks below;
            // if the tuner has two-finger scroll turned off, the result stays empty and the
            // category disappears entirely.
            PropertyDescriptorCollection retProps = new PropertyDescriptorCollection(null);
            // depends on state of two-finger scroll
            if (!m_parameters.IsTuner || m_settings.TwoFingerScrollEnable)
            {
                // Each descriptor keeps its input order, so the grid order follows the order of
                // the input collection.
                foreach (PropertyDescriptor prop in input)
                {
                    // The property ID from CyPropertyIdAttribute drives both this filter and
                    // GetPropertyRange, so a new property needs an ID case in both switches.
                    CyEPropertyId parId = CyPropertyIdAttribute.GetPropertyId(prop);

                    // A property whose ID has no case here falls through to ApplyAttributes and is
                    // always shown, the same as the explicit no-condition cases.
                    switch (parId)
                    {
                        // Debounce applies to both touchpad and slider, so it is never hidden.
                        case CyEPropertyId.F2_Scroll_Debounce:
                            break;
                        // Per-axis X and Y thresholds only make sense on a two-dimensional
                        // touchpad, so a slider hides all ten of them, including the two inertial
                        // ones.
                        case CyEPropertyId.F2_Scroll_XPosThreshold1:
                        case CyEPropertyId.F2_Scroll_YPosThreshold1:
                        case CyEPropertyId.F2_Scroll_XPosThreshold2:
                        case CyEPropertyId.F2_Scroll_YPosThreshold2:
                        case CyEPropertyId.F2_Scroll_XPosThreshold3:
                        case CyEPropertyId.F2_Scroll_YPosThreshold3:
                        case CyEPropertyId.F2_Scroll_XPosThreshold4:
                        case CyEPropertyId.F2_Scroll_YPosThreshold4:
                        case CyEPropertyId.F2_ScrollInt_XPosThreshold:
                        case CyEPropertyId.F2_ScrollInt_YPosThreshold:
                            // The continue skips ApplyAttributes and Add, so the property is
                            // dropped, not merely made read-only.
                            if (!m_isTouchpad)
                                continue; // skip property
                            break;
                        // A single-axis threshold replaces the X/Y pair on a slider, so these five
                        // show only when m_isSlider is set. If a widget were neither touchpad nor
                        // slider, both threshold groups would be hidden.
                        case CyEPropertyId.F2_Scroll_PosThreshold1:
                        case CyEPropertyId.F2_Scroll_PosThreshold2:
                        case CyEPropertyId.F2_Scroll_PosThreshold3:
                        case CyEPropertyId.F2_Scroll_PosThreshold4:
                        case CyEPropertyId.F2_ScrollInt_PosThreshold:
                            if (!m_isSlider)
                                continue; // skip property
                            break;
                        // The count level is shown for any widget type.
                        case CyEPropertyId.F2_ScrollInt_CountLevel:
                            break;
                    }

                    // Passing false here marks the kept property as editable, in line with the
                    // summary; the three nulls leave the other attributes as they are.
                    PropertyDescriptor newProp = ApplyAttributes(prop, false, null, null, null);
                    retProps.Add(newProp);
                }
            }

            return retProps;
        }

        /// <summary>
        /// Gets range according to property ID.
        /// </summary>
        /// <param name="propId">Property ID .</param>
        protected override CyRange GetPropertyRange(CyEPropertyId propId)
        {
            // Thresholds start at 1 while steps and debounce may be 0, so the two groups must stay
            // in separate cases.
            CyRange range;

            switch (propId)
            {
                // All position thresholds, per-axis, single-axis and inertial, share one range,
                // R_GES_1_255, so a threshold of 0 is out of range.
                case CyEPropertyId.F2_Scroll_XPosThreshold1:
                case CyEPropertyId.F2_Scroll_YPosThreshold1:
                case CyEPropertyId.F2_Scroll_PosThreshold1:
                case CyEPropertyId.F2_Scroll_XPosThreshold2:
                case CyEPropertyId.F2_Scroll_YPosThreshold2:
                case CyEPropertyId.F2_Scroll_PosThreshold2:
                case CyEPropertyId.F2_Scroll_XPosThreshold3:
                case CyEPropertyId.F2_Scroll_YPosThreshold3:
                case CyEPropertyId.F2_Scroll_PosThreshold3:
                case CyEPropertyId.F2_Scroll_XPosThreshold4:
                case CyEPropertyId.F2_Scroll_YPosThreshold4:
                case CyEPropertyId.F2_Scroll_PosThreshold4:
                case CyEPropertyId.F2_ScrollInt_XPosThreshold:
                case CyEPropertyId.F2_ScrollInt_YPosThreshold:
                case CyEPropertyId.F2_ScrollInt_PosThreshold:
                    // Example: a default threshold of 20, 24, 30, 40 or 50 falls within 1..255.
                    range = CyConst.R_GES_1_255;
                    break;

                // Debounce and the four scroll steps may be 0; the defaults 3, 5, 7 and 9 fall
                // within 0..255.
                case CyEPropertyId.F2_Scroll_Debounce:
                case CyEPropertyId.F2_Scroll_ScrollStep1:
                case CyEPropertyId.F2_Scroll_ScrollStep2:
                case CyEPropertyId.F2_Scroll_ScrollStep3:
                case CyEPropertyId.F2_Scroll_ScrollStep4:
                    range = CyConst.R_GES_0_255;
                    break;
                // The count level is an enum and has no numeric range, so it falls here with null,
                // as does any unlisted ID.
                default:
                    range = null;
                    break;
            }

            return range;
        }

        #region IGestureView Members
        /// <summary>
        /// Vertical views are only listed for a touchpad. The order is fixed: plain scroll views,
        /// then the inertial ones. For a slider, each group gives just left and right, four views
        /// in all; a touchpad gets eight.
        /// </summary>
        public override IEnumerable<CyGestureView> GetViews()
        {
            if (m_isTouchpad)
            {
                yield return CyTextConst.GESTURE_VIEW_F2_SCROLL_UP;
                yield return CyTextConst.GESTURE_VIEW_F2_SCROLL_DOWN;
            }
            yield return CyTextConst.GESTURE_VIEW_F2_SCROLL_LEFT;
            yield return CyTextConst.GESTURE_VIEW_F2_SCROLL_RIGHT;

            // The same touchpad check is repeated so that the inertial up/down views come after
            // all plain scroll views rather than beside their plain counterparts.
            if (m_isTouchpad)
            {
                yield return CyTextConst.GESTURE_VIEW_F2_SCROLL_INT_UP;
                yield return CyTextConst.GESTURE_VIEW_F2_SCROLL_INT_DOWN;
            }
            yield return CyTextConst.GESTURE_VIEW_F2_SCROLL_INT_LEFT;
            yield return CyTextConst.GESTURE_VIEW_F2_SCROLL_INT_RIGHT;
        }
        #endregion
        #endregion Functions
    }

    /// <summary>
    /// Represents one-finger flick gesture properties and takes care of changing of them.
    /// </summary>
    [Serializable]
    public class CyOneFingerFlickProperties : CyGestureProperties
    {
        #region Properties
        /// <summary>
        /// Represents distance threshold for X coordinate property value .
        /// </summary>
        [XmlElement("XPosThreshold")]
        [DisplayName("X-axis position threshold (Flick)")]
        [CyDefaultValue(20)]
        [CyCategory("One-finger Flicks", 2)]
        [CyPropertyId(CyEPropertyId.F1_Flick_XPosThreshold)]
        public int F1_Flick_XPosThreshold { get; set; }

        /// <summary>
        /// Represents distance threshold for Y coordinate property value .
        /// </summary>
        [XmlElement("YPosThreshold")]
        [DisplayName("Y-axis position threshold (Flick)")]
        [CyDefaultValue(20)]
        [CyCategory("One-finger Flicks", 2)]
        [CyPropertyId(CyEPropertyId.F1_Flick_YPosThreshold)]
        public int F1_Flick_YPosThreshold { get; set; }

        /// <summary>
        /// Represents distance threshold  property value .
        /// </summary>
        [XmlElement("PosThreshold")]
        [DisplayName("Position threshold (Flick)")]
        [CyDefaultValue(20)]
        [CyCategory("One-finger Flicks", 2)]
        [CyPropertyId(CyEPropertyId.F1_Flick_PosThreshold)]
        public int F1_Flick_PosThreshold { get; set; }
        /// <summary>
        /// Represents max sampling interval for time property value .
        /// </summary>
        [XmlElement("MaxSampleInterval")]
        [DisplayName("Maximum sample interval (ms)")]
        [CyDefaultValue(80)]
        [CyCategory("One-finger Flicks", 2)]
        [CyPropertyId(CyEPropertyId.F1_Flick_MaxSampleInterval)]
        public int F1_Flick_MaxSampleInterval { get; set; }
        /// <summary>
        /// Determines whether the individual gesture is enabled.
        /// </summary>
        [XmlElement("Enabled")]
        [Browsable(false)]
        public override bool Enabled { get; set; }
        /// <summary>
        /// Gets the name of the gesture.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public override string Name { get { return GestureResources.OneFingerFlick; } }
        [XmlIgnore]
        [Browsable(false)]
        public override CyEGestureGroupId Id { get { return CyEGestureGroupId.OneFingerFlick; } }
        #endregion Properties

        #region Functions
        /// <summary>
        /// Filters properties, hides non-related ones and sets related ones as editable. Depends on gesture settings and selected slider type.
        /// </summary>
        /// <param name="input">The input property collection .</param>
        protected override PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection input)
        {
            // Same guard as the two-finger class: until the widget exists, the input is shown
            // unfiltered.
            if (Widget == null)
                // A fix for CyPropertyGrid when designer does not fully initialized.
                return input;

            // Left empty when the tuner has one-finger flick turned off, which hides the whole
            // flick category.
            PropertyDescriptorCollection retProps = new PropertyDescriptorCollection(null);
            // depends on state of one-finger flick
            if (!m_parameters.IsTuner || m_settings.OneFingerFlickEnable)
            {
                foreach (PropertyDescriptor prop in input)
                {
                    CyEPropertyId parId = CyPropertyIdAttribute.GetPropertyId(prop);

                    switch (parId)
                    {
                        // The X and Y flick thresholds are for a touchpad only; a slider uses the
                        // single position threshold below.
                        case CyEPropertyId.F1_Flick_XPosThreshold:
                        case CyEPropertyId.F1_Flick_YPosThreshold:
                            if (!m_isTouchpad)
                                continue; // skip property
                            break;
                        // Shown only when m_isSlider is set, so a touchpad sees the X/Y pair and a
                        // slider sees this one.
                        case CyEPropertyId.F1_Flick_PosThreshold:
                            if (!m_isSlider)
                                continue; // skip property
                            break;
                        // The maximum sample interval applies to every widget type.
                        case CyEPropertyId.F1_Flick_MaxSampleInterval:
                            break;
                    }

                    // Kept properties are made editable in the same way as in the two-finger
                    // scroll filter.
                    PropertyDescriptor newProp = ApplyAttributes(prop, false, null, null, null);
                    retProps.Add(newProp);
                }
            }

            return retProps;
        }

        /// <summary>
        /// Gets range according to property ID.
        /// </summary>
        /// <param name="propId">Property ID .</param>
        protected override CyRange GetPropertyRange(CyEPropertyId propId)
        {
            // Unlike two-finger scroll, all four flick values are 1..255, so the sample interval
            // cannot be 0. Its default of 80 ms is within range.
            CyRange prop_range;
            switch (propId)
            {
                case CyEPropertyId.F1_Flick_XPosThreshold:
                case CyEPropertyId.F1_Flick_YPosThreshold:
                case CyEPropertyId.F1_Flick_PosThreshold:
                case CyEPropertyId.F1_Flick_MaxSampleInterval:
                    prop_range = CyConst.R_GES_1_255;
                    break;
                // Unknown IDs give null, with no range applied.
                default:
                    prop_range = null;
                    break;
            }
            return prop_range;
        }

        #region IGestureView Members
        /// <summary>
        /// Left and right always come first. A touchpad adds up and down, then the four diagonals,
        /// eight views in all; a slider gets two.
        /// </summary>
        public override IEnumerable<CyGestureView> GetViews()
        {
            yield return CyTextConst.GESTURE_VIEW_F1_FLICK_LEFT;
            yield return CyTextConst.GESTURE_VIEW_F1_FLICK_RIGHT;
            if (m_isTouchpad)
            {
                yield return CyTextConst.GESTURE_VIEW_F1_FLICK_UP;
                yield return CyTextConst.GESTURE_VIEW_F1_FLICK_DOWN;
            }
            // The second touchpad check keeps the diagonals after the straight directions.
            if (m_isTouchpad)
            {
                yield return CyTextConst.GESTURE_VIEW_F1_FLICK_UP_RIGHT;
                yield return CyTextConst.GESTURE_VIEW_F1_FLICK_DOWN_RIGHT;
                yield return CyTextConst.GESTURE_VIEW_F1_FLICK_DOWN_LEFT;
                yield return CyTextConst.GESTURE_VIEW_F1_FLICK_UP_LEFT;
            }
        }
        #endregion
        #endregion Functions
    }
}
