/*
 * Holds the tuning thresholds for click gestures: displacement limits, a second-click radius,
 * touch intervals, and one- and two-finger touch durations. These are shown in a property grid
 * through the base classes' type descriptor. Each property carries a default that the base
 * constructor applies, an id that drives filtering and range checks, and an XML element name used
 * for serialization. FilterProperties decides, per widget kind, which properties appear and
 * whether the two-finger durations are read-only. GetPropertyRange supplies the limits that
 * CyProperties.GetError checks. GetViews lists the gesture views, adding the two-finger double
 * click only when HasTwoFingerGestures holds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace CapSense
{
    [Serializable]
    public class CyClickProperties : CyGestureProperties
    {
        #region First finger Click properties

        /// <summary>
        /// Hidden from the grid but still written as the "Enabled" XML element, so it round-trips
        /// without becoming an editable row.
        /// </summary>
        [Browsable(false)]
        [XmlElement("Enabled")]
        public override bool Enabled { get; set; }

        /// <summary>
        /// The X and Y displacement limits, like MaxRadius, survive FilterProperties only on
        /// touchpads; the default of 30 is assigned by the base constructor through
        /// SetDefaultPropertyValues.
        /// </summary>
        [CyCategory("Click", 9), CyDefaultValue(30), CyPropertyId(CyEPropertyId.F1_Click_XMaxPosDisplacement),
         XmlElement("XMaxPosDisplacement")]
        [DisplayName("Maximum X-axis position displacement")]
        public int F1_Click_XMaxPosDisplacement { get; set; }

        [CyCategory("Click", 9), CyDefaultValue(30), CyPropertyId(CyEPropertyId.F1_Click_YMaxPosDisplacement),
         XmlElement("YMaxPosDisplacement")]
        [DisplayName("Maximum Y-axis position displacement")]
        public int F1_Click_YMaxPosDisplacement { get; set; }

        /// <summary>
        /// This limit and MaxDisplacement survive FilterProperties only when the widget is a
        /// slider.
        /// </summary>
        [CyCategory("Click", 9), CyDefaultValue(30), CyPropertyId(CyEPropertyId.F1_Click_MaxPosDisplacement),
         XmlElement("MaxPosDisplacement")]
        [DisplayName("Maximum position displacement")]
        public int F1_Click_MaxPosDisplacement { get; set; }

        [CyCategory("Click", 9), CyDefaultValue(20), CyPropertyId(CyEPropertyId.F1_Click_MaxRadius),
         XmlElement("MaxRadius")]
        [DisplayName("Maximum radius for the second click")]
        public int F1_Click_MaxRadius { get; set; }

        [CyCategory("Click", 9), CyDefaultValue(20), CyPropertyId(CyEPropertyId.F1_Click_MaxDisplacement),
         XmlElement("MaxDisplacement")]
        [DisplayName("Maximum displacement for the second click")]
        public int F1_Click_MaxDisplacement { get; set; }

        /// <summary>
        /// Both intervals are validated against the R_GES_1_65535 range returned by
        /// GetPropertyRange.
        /// </summary>
        [CyCategory("Click", 9), CyDefaultValue(10), CyPropertyId(CyEPropertyId.F1_Click_MinTouchInterval),
         XmlElement("MinTouchInterval")]
        [DisplayName("Minimum interval between touches (ms)")]
        public int F1_Click_MinTouchInterval { get; set; }

        [CyCategory("Click", 9), CyDefaultValue(1000), CyPropertyId(CyEPropertyId.F1_Click_MaxTouchInterval),
         XmlElement("MaxTouchInterval")]
        [DisplayName("Maximum interval between touches (ms)")]
        public int F1_Click_MaxTouchInterval { get; set; }

        /// <summary>
        /// The id attribute, not the property name, is what filtering and range lookup switch on,
        /// so this property is handled under F1_Click_MinTouchDuration.
        /// </summary>
        [CyCategory("Click", 9), CyDefaultValue(10), CyPropertyId(CyEPropertyId.F1_Click_MinTouchDuration),
         XmlElement("OneFingerMinTouchDuration")]
        [DisplayName("One-finger minimum touch duration (ms)")]
        public int F1_Click_OneFingerMinTouchDuration { get; set; }

        [CyCategory("Click", 9), CyDefaultValue(1000), CyPropertyId(CyEPropertyId.F1_Click_MaxTouchDuration),
         XmlElement("OneFingerMaxTouchDuration")]
        [DisplayName("One-finger maximum touch duration (ms)")]
        public int F1_Click_OneFingerMaxTouchDuration { get; set; }

        #endregion

        #region Second finger Click properties

        /// <summary>
        /// Both two-finger durations are dropped for radial sliders, made read-only when
        /// HasTwoFingerGestures is false, and dropped entirely for linear sliders in that read-only
        /// case.
        /// </summary>
        [CyCategory("Click", 9), CyDefaultValue(100), CyPropertyId(CyEPropertyId.F2_Click_MinTouchDuration),
        XmlElement("TwoFingerMinTouchDuration")]
        [DisplayName("Two-finger minimum touch duration (ms)")]
        public int F2_Click_TwoFingerMinTouchDuration { get; set; }

        [CyCategory("Click", 9), CyDefaultValue(1000), CyPropertyId(CyEPropertyId.F2_Click_MaxTouchDuration),
        XmlElement("TwoFingerMaxTouchDuration")]
        [DisplayName("Two-finger maximum touch duration (ms)")]
        public int F2_Click_TwoFingerMaxTouchDuration { get; set; }

        #endregion

        #region Overridden properties

        /// <summary>
        /// Computed rather than stored; XmlIgnore keeps it out of the serialized form, and the base
        /// class uses Id in LoadResources to look up the group description.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get { return GestureResources.Click; }
        }

        [XmlIgnore]
        [Browsable(false)]
        public override CyEGestureGroupId Id
        {
            get { return CyEGestureGroupId.Click; }
        }

        #endregion

        /// <summary>
        /// Builds the property list shown in the grid by copying each allowed descriptor through
        /// ApplyAttributes and skipping, via continue, those that do not fit the widget kind.
        /// </summary>
        protected override PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection input)
        {
            // There is no point in proceeding if Widget property was not set
            if (Widget == null)
            {
                // Returning the unfiltered input means every browsable property is shown
                // unwrapped, with no defaults or descriptions attached.
                return input;
            }

            // Starts empty, so when the outer condition fails the grid shows no click properties
            // at all.
            PropertyDescriptorCollection newPropertyTable = new PropertyDescriptorCollection((PropertyDescriptor[]) null);

            // Outside the tuner every property is considered; inside the tuner properties are
            // listed only while click detection is enabled in the settings.
            if (!m_parameters.IsTuner || m_settings.ClickEnable)
            {
                foreach (PropertyDescriptor pd in input)
                {
                    // Reset for each descriptor; only the two-finger cases can set it, so all
                    // other kept properties stay editable.
                    bool isReadonly = false;
                    CyEPropertyId id = CyPropertyIdAttribute.GetPropertyId(pd);
                    switch (id)
                    {
                        case CyEPropertyId.F1_Click_XMaxPosDisplacement:
                        case CyEPropertyId.F1_Click_YMaxPosDisplacement:
                        case CyEPropertyId.F1_Click_MaxRadius:
                            if (!m_isTouchpad)
                            {
                                continue;
                            }
                            break;
                        case CyEPropertyId.F1_Click_MaxPosDisplacement:
                        case CyEPropertyId.F1_Click_MaxDisplacement:
                            if (!m_isSlider)
                            {
                                continue;
                            }
                            break;
                        case CyEPropertyId.F2_Click_MinTouchDuration:
                        case CyEPropertyId.F2_Click_MaxTouchDuration:
                            if (m_isRadialSlider)
                            {
                                continue;
                            }
                            // Example: a linear slider with Diplexing set gives
                            // HasTwoFingerGestures false, so the property is read-only and then
                            // skipped; a CSX touchpad with CsxMaxFingers of 1 keeps it, but
                            // read-only.
                            isReadonly = !HasTwoFingerGestures();
                            if (isReadonly && m_isLinearSlider)
                            {
                                continue;
                            }
                            break;
                    }
                    // Ids not named in the switch reach here unchanged and are always kept.
                    PropertyDescriptor newPd = ApplyAttributes(pd, isReadonly);
                    newPropertyTable.Add(newPd);
                }
            }
            return newPropertyTable;
        }

        /// <summary>
        /// Maps each click property id to its allowed range; any other id gets null, which makes
        /// GetError skip the range check.
        /// </summary>
        protected override CyRange GetPropertyRange(CyEPropertyId propId)
        {
            switch (propId)
            {
                case CyEPropertyId.F1_Click_XMaxPosDisplacement:
                case CyEPropertyId.F1_Click_YMaxPosDisplacement:
                case CyEPropertyId.F1_Click_MaxPosDisplacement:
                case CyEPropertyId.F1_Click_MaxRadius:
                case CyEPropertyId.F1_Click_MaxDisplacement:
                    return CyConst.R_GES_1_255;
                case CyEPropertyId.F1_Click_MinTouchInterval:
                case CyEPropertyId.F1_Click_MaxTouchInterval:
                case CyEPropertyId.F1_Click_MinTouchDuration:
                case CyEPropertyId.F1_Click_MaxTouchDuration:
                case CyEPropertyId.F2_Click_MinTouchDuration:
                case CyEPropertyId.F2_Click_MaxTouchDuration:
                    return CyConst.R_GES_1_65535;
            }
            return null;
        }

        /// <summary>
        /// Yields the single-finger views in a fixed order, so consumers can rely on the two-finger
        /// view coming last when present.
        /// </summary>
        public override IEnumerable<CyGestureView> GetViews()
        {
            yield return CyTextConst.GESTURE_VIEW_F1_TOUCH_DOWN;
            yield return CyTextConst.GESTURE_VIEW_F1_LIFT_OFF;
            yield return CyTextConst.GESTURE_VIEW_F1_SINGLE_CLICK;
            yield return CyTextConst.GESTURE_VIEW_F1_DOUBLE_CLICK;
            yield return CyTextConst.GESTURE_VIEW_F1_CLICK_AND_DRAG;
            // Evaluated lazily, so the result reflects the widget and settings at the time of
            // enumeration.
            if (HasTwoFingerGestures())
            {
                yield return CyTextConst.GESTURE_VIEW_F2_DOUBLE_CLICK;
            }
        }
    }
}
