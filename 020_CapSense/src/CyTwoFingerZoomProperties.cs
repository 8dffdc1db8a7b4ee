/*
 * Holds the two-finger zoom settings, their ranges and preview views. Unlike the one-finger
 * gesture classes, it overrides Supported with HasTwoFingerGestures(). CyGestures.GetError uses
 * that value to report an enabled zoom the widget cannot support. FilterProperties keeps the axis
 * thresholds for touchpads, the single position threshold for sliders, and both debounce values
 * for any widget.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;

namespace CapSense
{
    [Serializable]
    public class CyTwoFingerZoomProperties : CyGestureProperties
    {
        #region Properties

        [XmlElement("XPosThreshold"), CyDefaultValue(8), CyPropertyId(CyEPropertyId.F2_Zoom_XPosThreshold), CyCategory("Zoom", 7), DisplayName("X-axis position threshold")]
        public int F2_Zoom_XPosThreshold { get; set; }

        [XmlElement("YPosThreshold"), CyDefaultValue(8), CyPropertyId(CyEPropertyId.F2_Zoom_YPosThreshold), CyCategory("Zoom", 7), DisplayName("Y-axis position threshold")]
        public int F2_Zoom_YPosThreshold { get; set; }

        [XmlElement("PosThreshold"), CyDefaultValue(8), CyPropertyId(CyEPropertyId.F2_Zoom_PosThreshold), CyCategory("Zoom", 7), DisplayName("Position threshold")]
        public int F2_Zoom_PosThreshold { get; set; }

        [XmlElement("Debounce"), CyDefaultValue(3), CyPropertyId(CyEPropertyId.F2_Zoom_Debounce), CyCategory("Zoom", 7), DisplayName("Debounce")]
        public int F2_Zoom_Debounce { get; set; }

        [XmlElement("ScrollZoomDebounce"), CyDefaultValue(5), CyPropertyId(CyEPropertyId.F2_Zoom_ScrollZoomDebounce), CyCategory("Zoom", 7), DisplayName("Scroll to zoom debounce")]
        public int F2_Zoom_ScrollZoomDebounce { get; set; }

        [XmlElement("Enabled"), Browsable(false)]
        public override bool Enabled { get; set; }

        /// <summary>
        /// Read by CyGestures.GetError for listed groups; an enabled zoom that reports false here
        /// produces the unsupported-gesture error.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public override bool Supported
        {
            get { return HasTwoFingerGestures(); }
        }

        #endregion

        #region CyGesturePropertiesBase Overrides

        [XmlIgnore, Browsable(false)]
        public override string Name
        {
            get { return GestureResources.TwoFingerZoom; }
        }

        [XmlIgnore, Browsable(false)]
        public override CyEGestureGroupId Id
        {
            get { return CyEGestureGroupId.TwoFingerZoom; }
        }

        /// <summary>
        /// Returns the input unchanged when there is no widget, and an empty collection in the
        /// tuner when TwoFingerZoomEnable is off. The debounce cases break with no condition, so
        /// they are kept on every widget. The axis pair needs m_isTouchpad and the single threshold
        /// needs m_isSlider.
        /// </summary>
        protected override PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection input)
        {
            if (Widget == null)
                return input;

            PropertyDescriptorCollection propertyDescriptorCollection = new PropertyDescriptorCollection(null);

            if (m_parameters.IsTuner && !m_settings.TwoFingerZoomEnable)
                return propertyDescriptorCollection;

            foreach (PropertyDescriptor propertyDescriptor in input)
            {
                CyEPropertyId propId = CyPropertyIdAttribute.GetPropertyId(propertyDescriptor);
                switch (propId)
                {
                    case CyEPropertyId.F2_Zoom_XPosThreshold:
                    case CyEPropertyId.F2_Zoom_YPosThreshold:
                        if (!m_isTouchpad)
                            continue;
                        break;
                    case CyEPropertyId.F2_Zoom_PosThreshold:
                        if (!m_isSlider)
                            continue;
                        break;
                    case CyEPropertyId.F2_Zoom_Debounce:
                    case CyEPropertyId.F2_Zoom_ScrollZoomDebounce:
                        break;
                }

                PropertyDescriptor visProp = ApplyAttributes(propertyDescriptor, false, null, null, null);
                propertyDescriptorCollection.Add(visProp);
            }

            return propertyDescriptorCollection;
        }

        /// <summary>
        /// The three position thresholds use R_GES_1_65535 and the two debounce values use
        /// R_GES_1_255; other ids get null.
        /// </summary>
        protected override CyRange GetPropertyRange(CyEPropertyId propId)
        {
            switch (propId)
            {
                case CyEPropertyId.F2_Zoom_XPosThreshold:
                case CyEPropertyId.F2_Zoom_YPosThreshold:
                case CyEPropertyId.F2_Zoom_PosThreshold:
                    return CyConst.R_GES_1_65535;
                case CyEPropertyId.F2_Zoom_Debounce:
                case CyEPropertyId.F2_Zoom_ScrollZoomDebounce:
                    return CyConst.R_GES_1_255;
            }

            return null;
        }

        /// <summary>
        /// Yields zoom in then zoom out, the same two views for every widget kind.
        /// </summary>
        public override IEnumerable<CyGestureView> GetViews()
        {
            yield return CyTextConst.GESTURE_VIEW_F2_ZOOM_IN;
            yield return CyTextConst.GESTURE_VIEW_F2_ZOOM_OUT;
        }

        #endregion
    }
}
