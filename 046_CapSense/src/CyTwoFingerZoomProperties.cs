/*
 * Settings for the two-finger zoom gesture: separate X and Y thresholds for touchpads, a single
 * threshold for sliders, and two debounce values shared by both. Supported is tied to
 * HasTwoFingerGestures, so CyGestures.GetError reports zoom as unsupported when it is enabled but
 * that check fails. FilterProperties chooses the visible properties per widget kind,
 * GetPropertyRange gives their limits, and GetViews yields the zoom-in and zoom-out views.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace CapSense
{
    [Serializable]
    public class CyTwoFingerZoomProperties : CyGestureProperties
    {
        #region Serialization

        [XmlElement("XPosThreshold")]
        [DisplayName("X-axis position threshold")]
        [CyDefaultValue(8)]
        [CyCategory("Zoom", 7)]
        [CyPropertyId(CyEPropertyId.F2_Zoom_XPosThreshold)]
        public int F2_Zoom_XPosThreshold { get; set; }

        [XmlElement("YPosThreshold")]
        [DisplayName("Y-axis position threshold")]
        [CyDefaultValue(8)]
        [CyCategory("Zoom", 7)]
        [CyPropertyId(CyEPropertyId.F2_Zoom_YPosThreshold)]
        public int F2_Zoom_YPosThreshold { get; set; }

        /// <summary>Slider-specific position threshold field (may appear dynamically in GUI)</summary>
        [XmlElement("PosThreshold")]
        [DisplayName("Position threshold")]
        [CyDefaultValue(8)]
        [CyCategory("Zoom", 7)]
        [CyPropertyId(CyEPropertyId.F2_Zoom_PosThreshold)]
        public int F2_Zoom_PosThreshold { get; set; }

        [XmlElement("Debounce")]
        [DisplayName("Debounce")]
        [CyDefaultValue(3)]
        [CyCategory("Zoom", 7)]
        [CyPropertyId(CyEPropertyId.F2_Zoom_Debounce)]
        public int F2_Zoom_Debounce { get; set; }

        [XmlElement("ScrollZoomDebounce")]
        [DisplayName("Scroll to zoom debounce")]
        [CyDefaultValue(5)]
        [CyCategory("Zoom", 7)]
        [CyPropertyId(CyEPropertyId.F2_Zoom_ScrollZoomDebounce)]
        public int F2_Zoom_ScrollZoomDebounce { get; set; }

        [XmlElement("Enabled")]
        [Browsable(false)]
        public override bool Enabled { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public override bool Supported
        {
            // Computed from the base class each time it is read rather than stored, and left out
            // of the XML.
            get { return HasTwoFingerGestures(); }
        }

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            get { return GestureResources.TwoFingerZoom; }
        }

        [XmlIgnore]
        [Browsable(false)]
        public override CyEGestureGroupId Id
        {
            get { return CyEGestureGroupId.TwoFingerZoom; }
        }

        #endregion

        #region Overrides

        protected override PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection input)
        {
            // Without a widget, all five properties are returned unfiltered.
            if (Widget == null)
                return input;

            var properties = new PropertyDescriptorCollection(null);
            // In tuner mode with zoom switched off in the settings, the result is an empty
            // collection.
            if (!m_parameters.IsTuner || m_settings.TwoFingerZoomEnable)
            {
                foreach (PropertyDescriptor property in input)
                {
                    var propId = CyPropertyIdAttribute.GetPropertyId(property);
                    switch (propId)
                    {
                        case CyEPropertyId.F2_Zoom_XPosThreshold:
                        case CyEPropertyId.F2_Zoom_YPosThreshold:
                            // Skipped via continue when the widget is not a touchpad. Example: a
                            // touchpad shows X, Y, Debounce and Scroll to zoom debounce, four
                            // properties; a slider shows Position threshold and the two debounces,
                            // three.
                            if (!m_isTouchpad)
                                continue;
                            break;
                        case CyEPropertyId.F2_Zoom_PosThreshold: // Slider-specific prop
                            if (!m_isSlider)
                                continue;
                            break;
                        case CyEPropertyId.F2_Zoom_Debounce:
                        case CyEPropertyId.F2_Zoom_ScrollZoomDebounce:
                            // Both debounce values are kept for every widget kind; any id not
                            // named in the switch is kept as well.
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
            switch (propId)
            {
                // All three position thresholds share one range and both debounces share another,
                // so a threshold keeps the same limits whichever axis variant is shown.
                case CyEPropertyId.F2_Zoom_XPosThreshold:
                case CyEPropertyId.F2_Zoom_YPosThreshold:
                case CyEPropertyId.F2_Zoom_PosThreshold:
                    return CyConst.R_GES_1_65535;
                case CyEPropertyId.F2_Zoom_Debounce:
                case CyEPropertyId.F2_Zoom_ScrollZoomDebounce:
                    return CyConst.R_GES_1_255;
                default:
                    return null;
            }
        }

        public override IEnumerable<CyGestureView> GetViews()
        {
            // Zoom in is yielded before zoom out.
            yield return CyTextConst.GESTURE_VIEW_F2_ZOOM_IN;
            yield return CyTextConst.GESTURE_VIEW_F2_ZOOM_OUT;
        }
	    #endregion
    }
}
