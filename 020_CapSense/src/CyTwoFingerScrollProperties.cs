/*
 * Holds the tunable settings of the two-finger scroll gesture, with the same layout as the
 * one-finger set: debounce, four threshold-and-step stages, and an inertial group with a count
 * level. Unlike the one-finger set, it writes its Enabled flag to XML and reports Supported
 * through HasTwoFingerGestures. FilterProperties trims the grid descriptors by widget kind and
 * tuner state, GetPropertyRange gives each id its range, and GetViews yields the direction views,
 * adding vertical ones only for touchpads.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace CapSense
{
    [Serializable]
    public class CyTwoFingerScrollProperties : CyGestureProperties
    {

        /// <summary>
        /// The element names match those used by the one-finger set. That works only because each
        /// set is serialized as its own object, so the names must stay unique within this class.
        /// </summary>
        [XmlElement("Debounce"), DisplayName("Debounce"), CyPropertyId(CyEPropertyId.F2_Scroll_Debounce), CyDefaultValue((int)3), CyCategory("Two-finger Scroll", 4)]
        public int F2_Scroll_Debounce { get; set; }

        /// <summary>
        /// X and Y thresholds are touchpad-only and position thresholds are slider-only once
        /// FilterProperties runs with a widget.
        /// </summary>
        [XmlElement("XPosThreshold1"), DisplayName("X-axis position threshold 1"), CyPropertyId(CyEPropertyId.F2_Scroll_XPosThreshold1), CyDefaultValue((int)20), CyCategory("Two-finger Scroll", 4)]
        public int F2_Scroll_XPosThreshold1 { get; set; }

        [XmlElement("YPosThreshold1"), DisplayName("Y-axis position threshold 1"), CyPropertyId(CyEPropertyId.F2_Scroll_YPosThreshold1), CyDefaultValue((int)20), CyCategory("Two-finger Scroll", 4)]
        public int F2_Scroll_YPosThreshold1 { get; set; }

        [XmlElement("PosThreshold1"), DisplayName("Position threshold 1"), CyPropertyId(CyEPropertyId.F2_Scroll_PosThreshold1), CyDefaultValue((int)20), CyCategory("Two-finger Scroll", 4)]
        public int F2_Scroll_PosThreshold1 { get; set; }

        [XmlElement("ScrollStep1"), DisplayName("Scroll step 1"), CyPropertyId(CyEPropertyId.F2_Scroll_ScrollStep1), CyDefaultValue((int)3), CyCategory("Two-finger Scroll", 4)]
        public int F2_Scroll_ScrollStep1 { get; set; }


        [XmlElement("XPosThreshold2"), DisplayName("X-axis position threshold 2"), CyPropertyId(CyEPropertyId.F2_Scroll_XPosThreshold2), CyDefaultValue((int)24), CyCategory("Two-finger Scroll", 4)]
        public int F2_Scroll_XPosThreshold2 { get; set; }

        [XmlElement("YPosThreshold2"), DisplayName("Y-axis position threshold 2"), CyPropertyId(CyEPropertyId.F2_Scroll_YPosThreshold2), CyDefaultValue((int)24), CyCategory("Two-finger Scroll", 4)]
        public int F2_Scroll_YPosThreshold2 { get; set; }

        /// <summary>
        /// Here the position threshold defaults rise with the stage (20, 24, 30, 40) like the X/Y
        /// ones, whereas in the one-finger set they stay at 20.
        /// </summary>
        [XmlElement("PosThreshold2"), DisplayName("Position threshold 2"), CyPropertyId(CyEPropertyId.F2_Scroll_PosThreshold2), CyDefaultValue((int)24), CyCategory("Two-finger Scroll", 4)]
        public int F2_Scroll_PosThreshold2 { get; set; }

        [XmlElement("ScrollStep2"), DisplayName("Scroll step 2"), CyPropertyId(CyEPropertyId.F2_Scroll_ScrollStep2), CyDefaultValue((int)5), CyCategory("Two-finger Scroll", 4)]
        public int F2_Scroll_ScrollStep2 { get; set; }


        [XmlElement("XPosThreshold3"), DisplayName("X-axis position threshold 3"), CyPropertyId(CyEPropertyId.F2_Scroll_XPosThreshold3), CyDefaultValue((int)30), CyCategory("Two-finger Scroll", 4)]
        public int F2_Scroll_XPosThreshold3 { get; set; }

        [XmlElement("YPosThreshold3"), DisplayName("Y-axis position threshold 3"), CyPropertyId(CyEPropertyId.F2_Scroll_YPosThreshold3), CyDefaultValue((int)30), CyCategory("Two-finger Scroll", 4)]
        public int F2_Scroll_YPosThreshold3 { get; set; }

        [XmlElement("PosThreshold3"), DisplayName("Position threshold 3"), CyPropertyId(CyEPropertyId.F2_Scroll_PosThreshold3), CyDefaultValue((int)30), CyCategory("Two-finger Scroll", 4)]
        public int F2_Scroll_PosThreshold3 { get; set; }

        [XmlElement("ScrollStep3"), DisplayName("Scroll step 3"), CyPropertyId(CyEPropertyId.F2_Scroll_ScrollStep3), CyDefaultValue((int)7), CyCategory("Two-finger Scroll", 4)]
        public int F2_Scroll_ScrollStep3 { get; set; }


        [XmlElement("XPosThreshold4"), DisplayName("X-axis position threshold 4"), CyPropertyId(CyEPropertyId.F2_Scroll_XPosThreshold4), CyDefaultValue((int)40), CyCategory("Two-finger Scroll", 4)]
        public int F2_Scroll_XPosThreshold4 { get; set; }

        [XmlElement("YPosThreshold4"), DisplayName("Y-axis position threshold 4"), CyPropertyId(CyEPropertyId.F2_Scroll_YPosThreshold4), CyDefaultValue((int)40), CyCategory("Two-finger Scroll", 4)]
        public int F2_Scroll_YPosThreshold4 { get; set; }

        [XmlElement("PosThreshold4"), DisplayName("Position threshold 4"), CyPropertyId(CyEPropertyId.F2_Scroll_PosThreshold4), CyDefaultValue((int)40), CyCategory("Two-finger Scroll", 4)]
        public int F2_Scroll_PosThreshold4 { get; set; }

        /// <summary>
        /// The step defaults 3, 5, 7, 9 match the one-finger set. Steps have no case in
        /// FilterProperties, so they are always shown, and their range starts at 0.
        /// </summary>
        [XmlElement("ScrollStep4"), DisplayName("Scroll step 4"), CyPropertyId(CyEPropertyId.F2_Scroll_ScrollStep4), CyDefaultValue((int)9), CyCategory("Two-finger Scroll", 4)]
        public int F2_Scroll_ScrollStep4 { get; set; }

        /// <summary>
        /// The inertial thresholds use category "Two-finger Scroll Inertial", apart from the staged
        /// values.
        /// </summary>
        [XmlElement("XPosThreshold"), DisplayName("X-axis position inertial threshold"), CyPropertyId(CyEPropertyId.F2_ScrollInt_XPosThreshold), CyDefaultValue((int)50), CyCategory("Two-finger Scroll Inertial", 3)]
        public int F2_ScrollInt_XPosThreshold { get; set; }

        [XmlElement("YPosThreshold"), DisplayName("Y-axis position inertial threshold"), CyPropertyId(CyEPropertyId.F2_ScrollInt_YPosThreshold), CyDefaultValue((int)50), CyCategory("Two-finger Scroll Inertial", 3)]
        public int F2_ScrollInt_YPosThreshold { get; set; }

        [XmlElement("PosThreshold"), DisplayName("Position inertial threshold"), CyPropertyId(CyEPropertyId.F2_ScrollInt_PosThreshold), CyDefaultValue((int)50), CyCategory("Two-finger Scroll Inertial", 3)]
        public int F2_ScrollInt_PosThreshold { get; set; }

        /// <summary>
        /// The enum value is edited through CyEnumConverter and defaults to Inert_Low.
        /// GetPropertyRange returns null for it.
        /// </summary>
        [XmlElement(ElementName = "CountLevel"), DisplayName("Count level"), CyPropertyId(CyEPropertyId.F2_ScrollInt_CountLevel), TypeConverter(typeof(CyEnumConverter)), CyDefaultValue(CyEInertialScrollCountLevelOptions.Inert_Low), CyCategory("Two-finger Scroll Inertial", 3)]
        public CyEInertialScrollCountLevelOptions F2_ScrollInt_CountLevel { get; set; }



        #region Non-Persistent
        /// <summary>
        /// This flag is hidden from the grid but written to XML as "Enabled", so it survives a save
        /// and reload.
        /// </summary>
        [Browsable(false)]
        [XmlElement("Enabled")]
        public override bool Enabled { get; set; }
        
        /// <summary>
        /// Computed on each read from HasTwoFingerGestures and never serialized.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public override bool Supported { get { return HasTwoFingerGestures(); } }

        [XmlIgnore, Browsable(false)]
        public override string Name { get { return GestureResources.TwoFingerScroll; } }

        [XmlIgnore, Browsable(false)]
        public override CyEGestureGroupId Id { get { return CyEGestureGroupId.TwoFingerScroll; } }
        #endregion

        #region Overrides
        protected override PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection input)
        {
            // A null Widget returns the input untouched, skipping both the filtering and
            // ApplyAttributes.
            if (Widget == null)
            {
                return input;
            }

            // Filter for tuner.
            PropertyDescriptorCollection result = new PropertyDescriptorCollection(null);

            // In the tuner, descriptors are produced only when two-finger scroll is enabled in the
            // settings; otherwise the returned collection is empty.
            if (false == m_parameters.IsTuner || this.m_settings.TwoFingerScrollEnable)
            {
                foreach (PropertyDescriptor desc in input)
                {
                    CyEPropertyId propId = CyPropertyIdAttribute.GetPropertyId(desc);

                    // A continue in a case skips adding the descriptor; a break falls out of the
                    // switch to the add. Ids not listed, such as the scroll steps, are always
                    // added.
                    switch (propId)
                    {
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
                            // Example: for a touchpad that is not a slider, the ten X/Y threshold
                            // descriptors stay and the five position thresholds are dropped by the
                            // next case group.
                            if (!m_isTouchpad)
                            {
                                continue;
                            }
                            break;
                        case CyEPropertyId.F2_Scroll_PosThreshold1:
                        case CyEPropertyId.F2_Scroll_PosThreshold2:
                        case CyEPropertyId.F2_Scroll_PosThreshold3:
                        case CyEPropertyId.F2_Scroll_PosThreshold4:
                        case CyEPropertyId.F2_ScrollInt_PosThreshold:
                            if (!m_isSlider)
                            {
                                continue;
                            }
                            break;
                        // Debounce and count level are kept regardless of widget kind.
                        case CyEPropertyId.F2_Scroll_Debounce:
                        case CyEPropertyId.F2_ScrollInt_CountLevel:
                            break;

                    }

                    // The descriptor returned by ApplyAttributes is added in place of the input
                    // descriptor.
                    PropertyDescriptor newDesc = ApplyAttributes(desc);
                    result.Add(newDesc);
                }
            }

            return result;
        }

        protected override CyRange GetPropertyRange(CyEPropertyId propId)
        {
            // All fifteen thresholds share R_GES_1_255, debounce and steps share R_GES_0_255, and
            // every other id returns null.
            switch (propId)
            {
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
                    return CyConst.R_GES_1_255;
                case CyEPropertyId.F2_Scroll_Debounce:
                case CyEPropertyId.F2_Scroll_ScrollStep1:
                case CyEPropertyId.F2_Scroll_ScrollStep2:
                case CyEPropertyId.F2_Scroll_ScrollStep3:
                case CyEPropertyId.F2_Scroll_ScrollStep4:
                    return CyConst.R_GES_0_255;
                default:
                    return null;
            }
        }

        /// <summary>
        /// m_isTouchpad is checked lazily when the iterator is enumerated. A touchpad yields eight
        /// views, with vertical views ahead of horizontal ones in both the plain and the inertial
        /// group; other widgets yield only the four horizontal views.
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
            if (m_isTouchpad)
            {
                yield return CyTextConst.GESTURE_VIEW_F2_SCROLL_INT_UP;
                yield return CyTextConst.GESTURE_VIEW_F2_SCROLL_INT_DOWN;
            }
            yield return CyTextConst.GESTURE_VIEW_F2_SCROLL_INT_LEFT;
            yield return CyTextConst.GESTURE_VIEW_F2_SCROLL_INT_RIGHT;
        }
        #endregion
    }
}
