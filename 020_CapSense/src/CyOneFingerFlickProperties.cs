/*
 * Holds the one-finger flick settings and decides which of them fit the current widget.
 * FilterProperties shows the per-axis thresholds only on touchpads and the single position
 * threshold only on sliders, using the base-class flags m_isTouchpad and m_isSlider. GetViews
 * widens the preview list the same way for touchpads. All four settings share one range constant
 * in GetPropertyRange.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;

namespace CapSense
{
    [Serializable]
    public class CyOneFingerFlickProperties : CyGestureProperties
    {
        #region Properties

        [XmlElement("XPosThreshold"), CyDefaultValue(20), CyPropertyId(CyEPropertyId.F1_Flick_XPosThreshold), CyCategory("One-finger Flicks", 2), DisplayName("X-axis position threshold")]
        public int F1_Flick_XPosThreshold { get; set; }

        [XmlElement("YPosThreshold"), CyDefaultValue(20), CyPropertyId(CyEPropertyId.F1_Flick_YPosThreshold), CyCategory("One-finger Flicks", 2), DisplayName("Y-axis position threshold")]
        public int F1_Flick_YPosThreshold { get; set; }

        [XmlElement("PosThreshold"), CyDefaultValue(20), CyPropertyId(CyEPropertyId.F1_Flick_PosThreshold), CyCategory("One-finger Flicks", 2), DisplayName("Position threshold")]
        public int F1_Flick_PosThreshold { get; set; }

        [XmlElement("MaxSampleInterval"), CyDefaultValue(80), CyPropertyId(CyEPropertyId.F1_Flick_MaxSampleInterval), CyCategory("One-finger Flicks", 2), DisplayName("Maximum sample interval (ms)")]
        public int F1_Flick_MaxSampleInterval { get; set; }

        [XmlElement("Enabled"), Browsable(false)]
        public override bool Enabled { get; set; }

        #endregion

        #region CyGesturePropertiesBase overrides

        [XmlIgnore, Browsable(false)]
        public override string Name
        {
            get { return GestureResources.OneFingerFlick; }
        }

        [XmlIgnore, Browsable(false)]
        public override CyEGestureGroupId Id
        {
            get { return CyEGestureGroupId.OneFingerFlick; }
        }

        /// <summary>
        /// Returns the input unfiltered when no widget is set, and an empty collection in the tuner
        /// when the settings disable flicks. Ids not named in the switch, such as
        /// MaxSampleInterval, fall through and are always kept.
        /// </summary>
        protected override PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection input)
        {
            if (Widget == null)
                return input;

            PropertyDescriptorCollection propertyDescriptorCollection = new PropertyDescriptorCollection(null);

            if (m_parameters.IsTuner && !m_settings.OneFingerFlickEnable)
                return propertyDescriptorCollection;

            foreach (PropertyDescriptor propertyDescriptor in input)
            {
                CyEPropertyId propId = CyPropertyIdAttribute.GetPropertyId(propertyDescriptor);
                switch (propId)
                {
                    // A continue drops the descriptor from the result, while a break keeps it. On
                    // a widget where both m_isTouchpad and m_isSlider are false, all three
                    // position thresholds are dropped and only the sample interval remains.
                    case CyEPropertyId.F1_Flick_XPosThreshold:
                    case CyEPropertyId.F1_Flick_YPosThreshold:
                        if (!m_isTouchpad)
                            continue;
                        break;
                    case CyEPropertyId.F1_Flick_PosThreshold:
                        if (!m_isSlider)
                            continue;
                        break;
                }

                PropertyDescriptor visProp = ApplyAttributes(propertyDescriptor, false, null, null, null);
                propertyDescriptorCollection.Add(visProp);
            }

            return propertyDescriptorCollection;
        }

        /// <summary>
        /// Returns R_GES_1_255 for all four flick ids and null for any other id.
        /// </summary>
        protected override CyRange GetPropertyRange(CyEPropertyId propId)
        {
            switch (propId)
            {
                case CyEPropertyId.F1_Flick_XPosThreshold:
                case CyEPropertyId.F1_Flick_YPosThreshold:
                case CyEPropertyId.F1_Flick_PosThreshold:
                case CyEPropertyId.F1_Flick_MaxSampleInterval:
                    return CyConst.R_GES_1_255;
            }

            return null;
        }

        /// <summary>
        /// Left and right are always yielded. A touchpad adds up and down and then the four
        /// diagonals, giving eight views there and two otherwise.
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

            if (m_isTouchpad)
            {
                yield return CyTextConst.GESTURE_VIEW_F1_FLICK_UP_RIGHT;
                yield return CyTextConst.GESTURE_VIEW_F1_FLICK_DOWN_RIGHT;
                yield return CyTextConst.GESTURE_VIEW_F1_FLICK_DOWN_LEFT;
                yield return CyTextConst.GESTURE_VIEW_F1_FLICK_UP_LEFT;
            }
        }

        #endregion
    }
}
