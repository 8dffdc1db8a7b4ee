/*
 * Settings for the one-finger edge swipe gesture, written as XML elements and shown in a property
 * grid under a single category. FilterProperties decides which of the six numeric settings are
 * visible, using the base class's parameters and settings. GetPropertyRange supplies the allowed
 * range for each property id, and GetViews lists the four swipe directions for display.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace CapSense
{
    [Serializable]
    public class CyOneFingerEdgeSwipeProperties : CyGestureProperties
    {
        #region Serialization

        [XmlElement("PosThreshold")]
        [DisplayName("Position threshold")]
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
        public int F1_EdgeSwipe_DisamRegionWidth { get; set; }

        /// <summary>
        /// Hidden from the property grid by Browsable(false) but still serialized, so the on/off
        /// state is stored alongside the thresholds.
        /// </summary>
        [XmlElement("Enabled")]
        [Browsable(false)]
        public override bool Enabled { get; set; }

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            // Used as the gesture name in the unsupported-gesture message built by
            // CyGestures.GetError.
            get { return GestureResources.OneFingerEdgeSwipe; }
        }

        [XmlIgnore]
        [Browsable(false)]
        public override CyEGestureGroupId Id
        {
            get { return CyEGestureGroupId.OneFingerEdgeSwipe; }
        }

        #endregion

        #region Overrides

        protected override PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection input)
        {
            // Without a widget nothing is filtered, so every property is returned unchanged.
            if (Widget == null)
                return input;

            var properties = new PropertyDescriptorCollection(null);
            // In tuner mode the settings flag for this gesture decides: if it is off, the grid
            // gets an empty collection. Outside tuner mode all properties are listed.
            if (!m_parameters.IsTuner || m_settings.OneFingerEdgeSwipeEnable)
            {
                foreach (PropertyDescriptor property in input)
                {
                    var propId = CyPropertyIdAttribute.GetPropertyId(property);

                    // Unlike the rotate and zoom classes, no property here depends on the widget
                    // kind, so each descriptor is passed through ApplyAttributes and kept.
                    var rProperty = ApplyAttributes(property); // pass null range for Default Resolution
                    properties.Add(rProperty);
                }
            }
            return properties;
        }

        protected override CyRange GetPropertyRange(CyEPropertyId propId)
        {
            // Position threshold, detection time and timeout share one range, the two angles share
            // another, and the region width uses a third; ids of other gestures get null.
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

        public override IEnumerable<CyGestureView> GetViews()
        {
            // Yielded lazily in the order left, right, top, bottom; each new enumeration starts
            // again from left.
            yield return CyTextConst.GESTURE_VIEW_F1_EDGE_SWIPE_LEFT;
            yield return CyTextConst.GESTURE_VIEW_F1_EDGE_SWIPE_RIGHT;
            yield return CyTextConst.GESTURE_VIEW_F1_EDGE_SWIPE_TOP;
            yield return CyTextConst.GESTURE_VIEW_F1_EDGE_SWIPE_BOTTOM;
        }
	    #endregion
    }
}
