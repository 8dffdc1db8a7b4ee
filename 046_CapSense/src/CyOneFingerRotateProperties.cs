/*
 * Settings for the one-finger rotate gesture: a debounce and a position threshold, each shown in
 * the property grid only for the widget kind it applies to. FilterProperties picks the visible
 * properties, GetPropertyRange gives their limits, and GetViews lists the clockwise and
 * counter-clockwise views.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace CapSense
{
    [Serializable]
    public class CyOneFingerRotateProperties : CyGestureProperties
    {
        #region Serialization

        [XmlElement("RotateDebounce")]
        [DisplayName("Debounce")]
        [CyDefaultValue(0)]
        [CyCategory("Rotate", 1)]
        [CyPropertyId(CyEPropertyId.F1_Rotate_RotateDebounce)]
        public int F1_Rotate_RotateDebounce { get; set; }

        [XmlElement("PosThreshold")]
        [DisplayName("Position threshold")]
        [CyDefaultValue(8)]
        [CyCategory("Rotate", 1)]
        [CyPropertyId(CyEPropertyId.F1_Rotate_PosThreshold)]
        public int F1_Rotate_PosThreshold { get; set; }

        /// <summary>
        /// Not browsable, yet serialized as Enabled, so the on/off state is saved with the values.
        /// </summary>
        [XmlElement("Enabled")]
        [Browsable(false)]
        public override bool Enabled { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get { return GestureResources.OneFingerRotate; }
        }

        [XmlIgnore]
        [Browsable(false)]
        public override CyEGestureGroupId Id
        {
            get { return CyEGestureGroupId.OneFingerRotate; }
        }

        #endregion

        #region Overrides

        protected override PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection input)
        {
            // No widget yet: both properties are returned without filtering.
            if (Widget == null)
                return input;

            var properties = new PropertyDescriptorCollection(null);
            // Outside tuner mode the properties are filtered only by widget kind. In tuner mode an
            // empty collection is returned when the rotate flag in the settings is off.
            if (!m_parameters.IsTuner || m_settings.OneFingerRotateEnable)
            {
                foreach (PropertyDescriptor property in input)
                {
                    var propId = CyPropertyIdAttribute.GetPropertyId(property);
                    switch (propId)
                    {
                        case CyEPropertyId.F1_Rotate_RotateDebounce:
                            // continue skips the descriptor. A radial slider that is not a
                            // touchpad therefore shows only Position threshold, and a touchpad
                            // that is not a radial slider shows only Debounce.
                            if (!m_isTouchpad)
                                continue;
                            break;
                        case CyEPropertyId.F1_Rotate_PosThreshold:
                            if (!m_isRadialSlider)
                                continue;
                            break;
                    }

                    var rProperty = ApplyAttributes(property); // pass null range for Default Resolution
                    properties.Add(rProperty);
                }
            }
            return properties;
        }

        protected override CyRange GetPropertyRange(CyEPropertyId propId)
        {
            // Debounce and position threshold use different range constants; any other id yields
            // null.
            switch (propId)
            {
                case CyEPropertyId.F1_Rotate_RotateDebounce:
                    return CyConst.R_GES_0_255;
                case CyEPropertyId.F1_Rotate_PosThreshold:
                    return CyConst.R_GES_1_65535;
                default:
                    return null;
            }
        }

        public override IEnumerable<CyGestureView> GetViews()
        {
            // Clockwise is yielded first, then counter-clockwise.
            yield return CyTextConst.GESTURE_VIEW_F1_ROTATE_CW;
            yield return CyTextConst.GESTURE_VIEW_F1_ROTATE_CCW;
        }
	    #endregion
    }
}
