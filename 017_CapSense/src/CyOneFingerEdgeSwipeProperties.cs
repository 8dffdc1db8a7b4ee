/*
 * Settings for the one-finger edge swipe gesture: six integer thresholds that are serialised to
 * XML, with display names, defaults and a grid category given by attributes. The grid shows either
 * all of them or none, depending on tuner mode and the gesture's enable setting. Each property id
 * maps to a range, and four views describe the swipe directions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;
using NorleNo.Extensions.Gde;
using PdfSharpCore.Pdf;

namespace CapSense
{     
    [Serializable]
    public class CyOneFingerEdgeSwipeProperties : CyGestureProperties
    {
        #region Properties

        [XmlElement("PosThreshold")]
        [DisplayName("Position threshold (Edge Swipe)")]
        [CyDefaultValue(100)]
        [CyCategory("One-finger Edge Swipe", 0)]
        [CyPropertyId(CyEPropertyId.F1_EdgeSwipe_PosThreshold)]
        public int F1_EdgeSwipe_PosThreshold { get; set; }

        [XmlElement("DetectionTime")]
        [DisplayName("Detection time (ms)")]
        [CyDefaultValue(100)]
        [CyCategory("One-finger Edge Swipe", 0)]
        [CyPropertyId(CyEPropertyId.F1_EdgeSwipe_DetectionTime)]
        public int F1_EdgeSwipe_DetectionTime { get; set; }

        [XmlElement("TimeoutInterval")]
        [DisplayName("Timeout interval")]
        [CyDefaultValue(2000)]
        [CyCategory("One-finger Edge Swipe", 0)]
        [CyPropertyId(CyEPropertyId.F1_EdgeSwipe_TimeoutInterval)]
        public int F1_EdgeSwipe_TimeoutInterval { get; set; }

        [XmlElement("TopAngleThreshold")]
        [DisplayName("Top angle threshold (degrees)")]
        [CyDefaultValue(45)]
        [CyCategory("One-finger Edge Swipe", 0)]
        [CyPropertyId(CyEPropertyId.F1_EdgeSwipe_TopAngleThreshold)]
        public int F1_EdgeSwipe_TopAngleThreshold { get; set; }

        [XmlElement("BottomAngleThreshold")]
        [DisplayName("Bottom angle threshold (degrees)")]
        [CyDefaultValue(45)]
        [CyCategory("One-finger Edge Swipe", 0)]
        [CyPropertyId(CyEPropertyId.F1_EdgeSwipe_BottomAngleThreshold)]
        public int F1_EdgeSwipe_BottomAngleThreshold { get; set; }

        [XmlElement("DisamRegionWidth")]
        [DisplayName("Disambiguation region width")]
        [CyDefaultValue(5)]
        [CyCategory("One-finger Edge Swipe", 0)]
        [CyPropertyId(CyEPropertyId.F1_EdgeSwipe_DisamRegionWidth)]
        public int F1_EdgeSwipe_DisamRegionWidth{ get; set; }

        #endregion

        #region Base class overrides

        /// <summary>
        /// Overridden here so the enable state is serialised as its own XML element and kept out of
        /// the grid.
        /// </summary>
        [XmlElement("Enabled")]
        [Browsable(false)]
        public override bool Enabled { get; set; }        

        [XmlIgnore]
        [Browsable(false)]
        public override string Name { get { return GestureResources.OneFingerEdgeSwipe; } }

        [XmlIgnore]
        [Browsable(false)]
        public override CyEGestureGroupId Id { get { return CyEGestureGroupId.OneFingerEdgeSwipe; } }

        /// <summary>
        /// Shows every input descriptor outside the tuner. Inside the tuner they are shown only
        /// while edge swipe is enabled in the settings, and otherwise an empty collection hides the
        /// whole group. With no widget, the input is returned unchanged.
        /// </summary>
        protected override PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection input)
        {
            if (Widget == null) return input;
            PropertyDescriptorCollection coll = new PropertyDescriptorCollection(null);

            if (!m_parameters.IsTuner || m_settings.OneFingerEdgeSwipeEnable)
            {
                foreach (PropertyDescriptor pd in input)
                {
                    var propId = CyPropertyIdAttribute.GetPropertyId(pd);

                    // No descriptor is hidden or given a runtime description, default or tuner
                    // label here; the attributes are only reapplied.
                    var newPd = ApplyAttributes(pd, false, null, null, null);
                    coll.Add(newPd);
                }    
            }
           
            return coll;
        }

        protected override CyRange GetPropertyRange(CyEPropertyId propId)
        {
            // The position threshold, detection time and timeout share one range constant. The two
            // angle thresholds share another, and the region width has its own. Ids from other
            // gestures get null.
            switch (propId)
            {
                case CyEPropertyId.F1_EdgeSwipe_PosThreshold:
                case CyEPropertyId.F1_EdgeSwipe_DetectionTime:
                case CyEPropertyId.F1_EdgeSwipe_TimeoutInterval:
                    return CyConst.R_GES_1_65535;

                case CyEPropertyId.F1_EdgeSwipe_TopAngleThreshold:
                case CyEPropertyId.F1_EdgeSwipe_BottomAngleThreshold:
                    return CyConst.R_GES_EDGE_SWIPE_ANGLE;
                case CyEPropertyId.F1_EdgeSwipe_DisamRegionWidth:
                    return CyConst.R_GES_1_255;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Yields the four swipe views in order: left, right, top, bottom.
        /// </summary>
        public override IEnumerable<CyGestureView> GetViews()
        {            
            yield return CyTextConst.GESTURE_VIEW_F1_EDGE_SWIPE_LEFT;
            yield return CyTextConst.GESTURE_VIEW_F1_EDGE_SWIPE_RIGHT;
            yield return CyTextConst.GESTURE_VIEW_F1_EDGE_SWIPE_TOP;
            yield return CyTextConst.GESTURE_VIEW_F1_EDGE_SWIPE_BOTTOM;
        }

        #endregion
    }
}
