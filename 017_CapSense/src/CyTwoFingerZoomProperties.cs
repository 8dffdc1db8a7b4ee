/*
 * Settings for the two-finger zoom gesture: separate X and Y thresholds, a single position
 * threshold and two debounce values, all serialised to XML. Whether the gesture is supported
 * depends on the base class's two-finger check, and CyGestures.GetError reports it as an error
 * when zoom is enabled but unsupported. The grid shows the thresholds that fit the widget kind,
 * inside a tuner-mode gate.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Drawing.Design;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel.Design;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using PdfSharpCore.Pdf;

namespace CapSense
{          
    [Serializable]
    public class CyTwoFingerZoomProperties : CyGestureProperties
    {
        #region Properties

        [XmlElement("XPosThreshold")]
        [DisplayName("X-axis position threshold (Zoom)")]
        [CyDefaultValue(8)]
        [CyCategory("Zoom", 7)]
        [CyPropertyId(CyEPropertyId.F2_Zoom_XPosThreshold)]
        public int F2_Zoom_XPosThreshold { get; set; }

        [XmlElement("YPosThreshold")]
        [DisplayName("Y-axis position threshold (Zoom)")]
        [CyDefaultValue(8)]
        [CyCategory("Zoom", 7)]
        [CyPropertyId(CyEPropertyId.F2_Zoom_YPosThreshold)]
        public int F2_Zoom_YPosThreshold { get; set; }     

        [XmlElement("PosThreshold")]
        [DisplayName("Position threshold (Zoom)")]
        [CyDefaultValue(8)]
        [CyCategory("Zoom", 7)]
        [CyPropertyId(CyEPropertyId.F2_Zoom_PosThreshold)]
        public int F2_Zoom_PosThreshold { get; set; }
        
        [XmlElement("Debounce")]
        [DisplayName("Debounce (Zoom)")]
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

        #endregion

        #region Base class overrides

        [XmlElement("Enabled")]
        [Browsable(false)]
        public override bool Enabled { get; set; }

        /// <summary>
        /// Unlike edge swipe and rotate, zoom overrides Supported, so it can be flagged as enabled
        /// but unsupported.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public override bool Supported { get { return HasTwoFingerGestures(); } }

        [XmlIgnore]
        [Browsable(false)]
        public override string Name { get { return GestureResources.TwoFingerZoom; } }

        [XmlIgnore]
        [Browsable(false)]
        public override CyEGestureGroupId Id { get { return CyEGestureGroupId.TwoFingerZoom; } }

        /// <summary>
        /// With no widget, the input is returned unchanged. In the tuner, an empty collection is
        /// returned unless zoom is enabled in the settings.
        /// </summary>
        protected override PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection input)
        {
            if (Widget == null) return input;

            PropertyDescriptorCollection coll = new PropertyDescriptorCollection(null);
            if (!m_parameters.IsTuner || m_settings.TwoFingerZoomEnable)
            {
                foreach (PropertyDescriptor pd in input)
                {
                    var propId = CyPropertyIdAttribute.GetPropertyId(pd);                   

                    switch(propId)
                    {
                        case CyEPropertyId.F2_Zoom_XPosThreshold:
                        case CyEPropertyId.F2_Zoom_YPosThreshold:
                            // Touchpads get the per-axis thresholds and sliders get the single
                            // threshold. A touchpad that is not a slider therefore shows X and Y
                            // but not PosThreshold. The debounce values are not in the switch, so
                            // they always pass.
                            if (!m_isTouchpad)
                            {
                                continue;
                            }
                            break;
                        case CyEPropertyId.F2_Zoom_PosThreshold:
                            if (!m_isSlider)
                            {
                                continue;
                            }
                            break;       
                    }

                    var newPd = ApplyAttributes(pd, false, null, null, null);
                    coll.Add(newPd);
                }  
            }

            return coll;
        }

        protected override CyRange GetPropertyRange(CyEPropertyId propId)
        {
            // The three position thresholds share one range constant, and the two debounce values
            // share another. Other ids get null.
            switch (propId)
            {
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
            // Yields zoom in, then zoom out.
            yield return CyTextConst.GESTURE_VIEW_F2_ZOOM_IN;
            yield return CyTextConst.GESTURE_VIEW_F2_ZOOM_OUT;
        }        

        #endregion
    }    
}
