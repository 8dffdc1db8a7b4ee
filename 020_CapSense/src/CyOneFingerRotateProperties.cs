/*
 * Holds the one-finger rotate settings for the property grid, together with their ranges and
 * preview views. The two settings depend on different widget kinds. FilterProperties keeps the
 * debounce only for a touchpad and the position threshold only for a radial slider, so a widget
 * that is neither gets neither setting.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;

namespace CapSense
{
    [Serializable]
    public class CyOneFingerRotateProperties : CyGestureProperties
    {
        #region Properties

        [XmlElement("RotateDebounce"), CyDefaultValue(0), CyPropertyId(CyEPropertyId.F1_Rotate_RotateDebounce), CyCategory("Rotate", 1), DisplayName("Debounce")]
        public int F1_Rotate_RotateDebounce { get; set; }

        [XmlElement("PosThreshold"), CyDefaultValue(8), CyPropertyId(CyEPropertyId.F1_Rotate_PosThreshold), CyCategory("Rotate", 1), DisplayName("Position threshold")]
        public int F1_Rotate_PosThreshold { get; set; }

        [XmlElement("Enabled"), Browsable(false)]
        public override bool Enabled { get; set; }

        #endregion

        #region CyGesturePropertiesBase Overrides

        [XmlIgnore, Browsable(false)]
        public override string Name
        {
            get { return GestureResources.OneFingerRotate; }
        }

        [XmlIgnore, Browsable(false)]
        public override CyEGestureGroupId Id
        {
            get { return CyEGestureGroupId.OneFingerRotate; }
        }

        /// <summary>
        /// With no widget the input passes through unchanged. In the tuner, with rotation disabled
        /// in the settings, an empty collection is returned before any descriptor is examined.
        /// </summary>
        protected override PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection input)
        {
            if (Widget == null)
                return input;

            PropertyDescriptorCollection propertyDescriptorCollection = new PropertyDescriptorCollection(null);

            if (m_parameters.IsTuner && !m_settings.OneFingerRotateEnable)
                return propertyDescriptorCollection;

            foreach (PropertyDescriptor propertyDescriptor in input)
            {
                CyEPropertyId propId = CyPropertyIdAttribute.GetPropertyId(propertyDescriptor);
                switch (propId)
                {
                    case CyEPropertyId.F1_Rotate_RotateDebounce:
                        if (!m_isTouchpad)
                            continue;
                        break;
                    case CyEPropertyId.F1_Rotate_PosThreshold:
                        if (!m_isRadialSlider)
                            continue;
                        break;
                }

                PropertyDescriptor visProp = ApplyAttributes(propertyDescriptor, false, null, null, null);
                propertyDescriptorCollection.Add(visProp);
            }

            return propertyDescriptorCollection;
        }

        /// <summary>
        /// Debounce maps to R_GES_0_255 and the position threshold to R_GES_1_65535; any other id
        /// gets null.
        /// </summary>
        protected override CyRange GetPropertyRange(CyEPropertyId propId)
        {
            switch (propId)
            {
                case CyEPropertyId.F1_Rotate_RotateDebounce:
                    return CyConst.R_GES_0_255;
                case CyEPropertyId.F1_Rotate_PosThreshold:
                    return CyConst.R_GES_1_65535;
            }

            return null;
        }

        /// <summary>
        /// Yields clockwise then counter-clockwise, for every widget kind.
        /// </summary>
        public override IEnumerable<CyGestureView> GetViews()
        {
            yield return CyTextConst.GESTURE_VIEW_F1_ROTATE_CW;
            yield return CyTextConst.GESTURE_VIEW_F1_ROTATE_CCW;
        }

        #endregion
    }
}
