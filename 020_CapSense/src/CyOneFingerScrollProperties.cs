/*
 * Holds the tunable settings of the one-finger scroll gesture: a debounce count, four stages of X,
 * Y and position thresholds each paired with a scroll step, and a group of inertial thresholds
 * with a count level. Each property carries its XML element name, a property id, a default value
 * and a grid category. FilterProperties decides which descriptors reach the property grid, based
 * on whether the widget is a touchpad or a slider and on the tuner's enable setting.
 * GetPropertyRange maps each id to its allowed range, and GetViews lists the scroll directions
 * that fit the widget kind.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace CapSense
{
    [Serializable]
    public class CyOneFingerScrollProperties : CyGestureProperties
    {

        /// <summary>
        /// The value is stored under the element name given here, not under the property name, so
        /// changing that string stops stored settings from loading into this property. The property
        /// id is what links the value to the cases in FilterProperties and GetPropertyRange.
        /// </summary>
        [XmlElement("Debounce"), DisplayName("Debounce"), CyPropertyId(CyEPropertyId.F1_Scroll_Debounce), CyDefaultValue((int)3), CyCategory("One-finger Scroll", 6)]
        public int F1_Scroll_Debounce { get; set; }

        /// <summary>
        /// The X and Y thresholds of every stage are kept only when m_isTouchpad is set, and the
        /// single position threshold only when m_isSlider is set.
        /// </summary>
        [XmlElement("XPosThreshold1"), DisplayName("X-axis position threshold 1"), CyPropertyId(CyEPropertyId.F1_Scroll_XPosThreshold1), CyDefaultValue((int)20), CyCategory("One-finger Scroll", 6)]
        public int F1_Scroll_XPosThreshold1 { get; set; }

        [XmlElement("YPosThreshold1"), DisplayName("Y-axis position threshold 1"), CyPropertyId(CyEPropertyId.F1_Scroll_YPosThreshold1), CyDefaultValue((int)20), CyCategory("One-finger Scroll", 6)]
        public int F1_Scroll_YPosThreshold1 { get; set; }

        [XmlElement("PosThreshold1"), DisplayName("Position threshold 1"), CyPropertyId(CyEPropertyId.F1_Scroll_PosThreshold1), CyDefaultValue((int)20), CyCategory("One-finger Scroll", 6)]
        public int F1_Scroll_PosThreshold1 { get; set; }

        /// <summary>
        /// Scroll steps match no case in the FilterProperties switch, so they are shown for every
        /// widget kind. Their range starts at 0, while every threshold starts at 1.
        /// </summary>
        [XmlElement("ScrollStep1"), DisplayName("Scroll step 1"), CyPropertyId(CyEPropertyId.F1_Scroll_ScrollStep1), CyDefaultValue((int)3), CyCategory("One-finger Scroll", 6)]
        public int F1_Scroll_ScrollStep1 { get; set; }


        /// <summary>
        /// Stages 2 to 4 repeat the stage 1 layout. The X/Y threshold defaults rise 20, 24, 30, 40
        /// and the step defaults rise 3, 5, 7, 9, while the position threshold default stays 20 in
        /// every stage.
        /// </summary>
        [XmlElement("XPosThreshold2"), DisplayName("X-axis position threshold 2"), CyPropertyId(CyEPropertyId.F1_Scroll_XPosThreshold2), CyDefaultValue((int)24), CyCategory("One-finger Scroll", 6)]
        public int F1_Scroll_XPosThreshold2 { get; set; }

        [XmlElement("YPosThreshold2"), DisplayName("Y-axis position threshold 2"), CyPropertyId(CyEPropertyId.F1_Scroll_YPosThreshold2), CyDefaultValue((int)24), CyCategory("One-finger Scroll", 6)]
        public int F1_Scroll_YPosThreshold2 { get; set; }

        [XmlElement("F1_Scroll_PosThreshold2"), DisplayName("Position threshold 2"), CyPropertyId(CyEPropertyId.F1_Scroll_PosThreshold2), CyDefaultValue((int)20), CyCategory("One-finger Scroll", 6)]
        public int F1_Scroll_PosThreshold2 { get; set; }

        [XmlElement("ScrollStep2"), DisplayName("Scroll step 2"), CyPropertyId(CyEPropertyId.F1_Scroll_ScrollStep2), CyDefaultValue((int)5), CyCategory("One-finger Scroll", 6)]
        public int F1_Scroll_ScrollStep2 { get; set; }

        [XmlElement("XPosThreshold3"), DisplayName("X-axis position threshold 3"), CyPropertyId(CyEPropertyId.F1_Scroll_XPosThreshold3), CyDefaultValue((int)30), CyCategory("One-finger Scroll", 6)]
        public int F1_Scroll_XPosThreshold3 { get; set; }

        [XmlElement("YPosThreshold3"), DisplayName("Y-axis position threshold 3"), CyPropertyId(CyEPropertyId.F1_Scroll_YPosThreshold3), CyDefaultValue((int)30), CyCategory("One-finger Scroll", 6)]
        public int F1_Scroll_YPosThreshold3 { get; set; }

        [XmlElement("PosThreshold3"), DisplayName("Position threshold 3"), CyPropertyId(CyEPropertyId.F1_Scroll_PosThreshold3), CyDefaultValue((int)20), CyCategory("One-finger Scroll", 6)]
        public int F1_Scroll_PosThreshold3 { get; set; }

        [XmlElement("ScrollStep3"), DisplayName("Scroll step 3"), CyPropertyId(CyEPropertyId.F1_Scroll_ScrollStep3), CyDefaultValue((int)7), CyCategory("One-finger Scroll", 6)]
        public int F1_Scroll_ScrollStep3 { get; set; }


        [XmlElement("XPosThreshold4"), DisplayName("X-axis position threshold 4"), CyPropertyId(CyEPropertyId.F1_Scroll_XPosThreshold4), CyDefaultValue((int)40), CyCategory("One-finger Scroll", 6)]
        public int F1_Scroll_XPosThreshold4 { get; set; }

        [XmlElement("YPosThreshold4"), DisplayName("Y-axis position threshold 4"), CyPropertyId(CyEPropertyId.F1_Scroll_YPosThreshold4), CyDefaultValue((int)40), CyCategory("One-finger Scroll", 6)]
        public int F1_Scroll_YPosThreshold4 { get; set; }

        [XmlElement("PosThreshold4"), DisplayName("Position threshold 4"), CyPropertyId(CyEPropertyId.F1_Scroll_PosThreshold4), CyDefaultValue((int)20), CyCategory("One-finger Scroll", 6)]
        public int F1_Scroll_PosThreshold4 { get; set; }

        [XmlElement("ScrollStep4"), DisplayName("Scroll step 4"), CyPropertyId(CyEPropertyId.F1_Scroll_ScrollStep4), CyDefaultValue((int)9), CyCategory("One-finger Scroll", 6)]
        public int F1_Scroll_ScrollStep4 { get; set; }
 


        /// <summary>
        /// The inertial settings are in their own category. Their element names carry no stage
        /// number, which keeps them distinct from the staged threshold elements in the XML.
        /// </summary>
        [XmlElement("XPosThreshold"), DisplayName("X-axis position inertial threshold"), CyPropertyId(CyEPropertyId.F1_ScrollInt_XPosThreshold), CyDefaultValue((int)50), CyCategory("One-finger Scroll Inertial", 5)]
        public int F1_ScrollInt_XPosThreshold { get; set; }

        [XmlElement("YPosThreshold"), DisplayName("Y-axis position inertial threshold"), CyPropertyId(CyEPropertyId.F1_ScrollInt_YPosThreshold), CyDefaultValue((int)50), CyCategory("One-finger Scroll Inertial", 5)]
        public int F1_ScrollInt_YPosThreshold { get; set; }

        [XmlElement("PosThreshold"), DisplayName("Position inertial threshold"), CyPropertyId(CyEPropertyId.F1_ScrollInt_PosThreshold), CyDefaultValue((int)50), CyCategory("One-finger Scroll Inertial", 5)]
        public int F1_ScrollInt_PosThreshold { get; set; }

        /// <summary>
        /// This value is shown through CyEnumConverter and defaults to Inert_Low. It has no case in
        /// GetPropertyRange, so that method returns null for it.
        /// </summary>
        [XmlElement(ElementName = "CountLevel"), DisplayName("Count level"), CyPropertyId(CyEPropertyId.F1_ScrollInt_CountLevel), TypeConverter(typeof(CyEnumConverter)), CyDefaultValue(CyEInertialScrollCountLevelOptions.Inert_Low), CyCategory("One-finger Scroll Inertial", 5)]
        public CyEInertialScrollCountLevelOptions F1_ScrollInt_CountLevel { get; set; }


        #region Non-Persistent
        /// <summary>
        /// The flag is excluded from XML here, whereas the two-finger scroll set writes its Enabled
        /// flag.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public override bool Enabled { get; set; }

        /// <summary>
        /// Name and Id are read-only and come from resources and constants, so none of this block
        /// is persisted.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public override string Name { get { return GestureResources.OneFingerScroll; } }

        [XmlIgnore, Browsable(false)]
        public override CyEGestureGroupId Id { get { return CyEGestureGroupId.OneFingerScroll; } }
        #endregion

        #region Overrides
        protected override PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection input)
        {
            // Without a widget, the input collection is returned as is, with no filtering and no
            // ApplyAttributes pass.
            if (Widget == null)
            {
                return input;
            }

            // Filter for tuner.
            PropertyDescriptorCollection result = new PropertyDescriptorCollection(null);

            // Outside the tuner every descriptor is considered. Inside the tuner the loop runs
            // only if one-finger scroll is enabled in the settings, so a disabled gesture yields
            // an empty collection.
            if (false == m_parameters.IsTuner || this.m_settings.OneFingerScrollEnable)
            {
                foreach (PropertyDescriptor desc in input)
                {
                    CyEPropertyId propId = CyPropertyIdAttribute.GetPropertyId(desc);

                    // A continue inside a case drops the descriptor and moves to the next one. A
                    // break only leaves the switch, so the descriptor still reaches the add below,
                    // as does any id with no case.
                    switch (propId)
                    {
                        case CyEPropertyId.F1_Scroll_XPosThreshold1:
                        case CyEPropertyId.F1_Scroll_YPosThreshold1:                          
                                case CyEPropertyId.F1_Scroll_XPosThreshold2:
                        case CyEPropertyId.F1_Scroll_YPosThreshold2:                           
                                case CyEPropertyId.F1_Scroll_XPosThreshold3:
                        case CyEPropertyId.F1_Scroll_YPosThreshold3:
                                case CyEPropertyId.F1_Scroll_XPosThreshold4:
                        case CyEPropertyId.F1_Scroll_YPosThreshold4:
                                case CyEPropertyId.F1_ScrollInt_XPosThreshold:
                        case CyEPropertyId.F1_ScrollInt_YPosThreshold:
                            // Example: on a widget where m_isTouchpad is false and m_isSlider is
                            // true, all ten X/Y threshold descriptors are dropped and the five
                            // position thresholds stay.
                            if (!m_isTouchpad)
                            {
                                continue;
                            }
                            break;
                        case CyEPropertyId.F1_Scroll_PosThreshold1:
                        case CyEPropertyId.F1_Scroll_PosThreshold2:
                        case CyEPropertyId.F1_Scroll_PosThreshold3:
                        case CyEPropertyId.F1_Scroll_PosThreshold4:
                        case CyEPropertyId.F1_ScrollInt_PosThreshold:
                            if (!m_isSlider)
                            {
                                continue;
                            }
                            break;
                        // Debounce and count level are kept for every widget kind; they behave the
                        // same as ids that have no case.
                        case CyEPropertyId.F1_Scroll_Debounce:
                        case CyEPropertyId.F1_ScrollInt_CountLevel:
                            break;

                    }

                    // Each kept descriptor is replaced by the one ApplyAttributes returns, so the
                    // result never holds the input descriptors themselves.
                    PropertyDescriptor newDesc = ApplyAttributes(desc);
                    result.Add(newDesc);
                }
            }

            return result;
        }

        protected override CyRange GetPropertyRange(CyEPropertyId propId)
        {
            // Every threshold, staged or inertial, gets R_GES_1_255; debounce and the four steps
            // get R_GES_0_255. Any other id gets null.
            switch (propId)
            {
                case CyEPropertyId.F1_Scroll_XPosThreshold1:
                case CyEPropertyId.F1_Scroll_YPosThreshold1:
                case CyEPropertyId.F1_Scroll_PosThreshold1:
                case CyEPropertyId.F1_Scroll_XPosThreshold2:
                case CyEPropertyId.F1_Scroll_YPosThreshold2:
                case CyEPropertyId.F1_Scroll_PosThreshold2:
                case CyEPropertyId.F1_Scroll_XPosThreshold3:
                case CyEPropertyId.F1_Scroll_YPosThreshold3:
                case CyEPropertyId.F1_Scroll_PosThreshold3:
                case CyEPropertyId.F1_Scroll_XPosThreshold4:
                case CyEPropertyId.F1_Scroll_YPosThreshold4:
                case CyEPropertyId.F1_Scroll_PosThreshold4:
                case CyEPropertyId.F1_ScrollInt_XPosThreshold:
                case CyEPropertyId.F1_ScrollInt_YPosThreshold:
                case CyEPropertyId.F1_ScrollInt_PosThreshold:
                    return CyConst.R_GES_1_255;
                case CyEPropertyId.F1_Scroll_Debounce:
                case CyEPropertyId.F1_Scroll_ScrollStep1:
                case CyEPropertyId.F1_Scroll_ScrollStep2:
                case CyEPropertyId.F1_Scroll_ScrollStep3:
                case CyEPropertyId.F1_Scroll_ScrollStep4:
                    return CyConst.R_GES_0_255;
                default:
                    return null;
            }
        }

        public override IEnumerable<CyGestureView> GetViews()
        {
            // This is an iterator, so m_isTouchpad is read when the sequence is enumerated, not
            // when GetViews is called. A touchpad gets eight views, with up and down ahead of left
            // and right in both the plain and the inertial group. Other widgets get four: left,
            // right, inertial left and inertial right.
            if (m_isTouchpad)
            {
                yield return CyTextConst.GESTURE_VIEW_F1_SCROLL_UP;
                yield return CyTextConst.GESTURE_VIEW_F1_SCROLL_DOWN;
            }
            yield return CyTextConst.GESTURE_VIEW_F1_SCROLL_LEFT;
            yield return CyTextConst.GESTURE_VIEW_F1_SCROLL_RIGHT;
            if (m_isTouchpad)
            {
                yield return CyTextConst.GESTURE_VIEW_F1_SCROLL_INT_UP;
                yield return CyTextConst.GESTURE_VIEW_F1_SCROLL_INT_DOWN;
            }
            yield return CyTextConst.GESTURE_VIEW_F1_SCROLL_INT_LEFT;
            yield return CyTextConst.GESTURE_VIEW_F1_SCROLL_INT_RIGHT;
        }
        #endregion
    }
}
