/*
 * Holds the one-finger edge swipe settings, their editor ranges and the preview views for that
 * gesture. Each int property carries its XML element name, default, property id and editor
 * category. FilterProperties decides which of these descriptors are passed on to the property
 * grid. GetPropertyRange supplies a range keyed by the same property ids. Name and Id identify the
 * group, and GetViews lists the images shown for it.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;

namespace CapSense
{
    [Serializable]
    public class CyOneFingerEdgeSwipeProperties : CyGestureProperties
    {
        #region Properties

        [XmlElement("PosThreshold"), CyDefaultValue(100), CyPropertyId(CyEPropertyId.F1_EdgeSwipe_PosThreshold), CyCategory("One-finger Edge Swipe", 0), DisplayName("Position threshold")]
        public int F1_EdgeSwipe_PosThreshold { get; set; }

        [XmlElement("DetectionTime"), CyDefaultValue(100), CyPropertyId(CyEPropertyId.F1_EdgeSwipe_DetectionTime), CyCategory("One-finger Edge Swipe", 0), DisplayName("Detection time (ms)")]
        public int F1_EdgeSwipe_DetectionTime { get; set; }

        [XmlElement("TimeoutInterval"), CyDefaultValue(2000), CyPropertyId(CyEPropertyId.F1_EdgeSwipe_TimeoutInterval), CyCategory("One-finger Edge Swipe", 0), DisplayName("Timeout interval")]
        public int F1_EdgeSwipe_TimeoutInterval { get; set; }

        [XmlElement("TopAngleThreshold"), CyDefaultValue(45), CyPropertyId(CyEPropertyId.F1_EdgeSwipe_TopAngleThreshold), CyCategory("One-finger Edge Swipe", 0), DisplayName("Top angle threshold (degrees)")]
        public int F1_EdgeSwipe_TopAngleThreshold { get; set; }

        [XmlElement("BottomAngleThreshold"), CyDefaultValue(45), CyPropertyId(CyEPropertyId.F1_EdgeSwipe_BottomAngleThreshold), CyCategory("One-finger Edge Swipe", 0), DisplayName("Bottom angle threshold (degrees)")]
        public int F1_EdgeSwipe_BottomAngleThreshold { get; set; }

        [XmlElement("DisamRegionWidth"), CyDefaultValue(5), CyPropertyId(CyEPropertyId.F1_EdgeSwipe_DisamRegionWidth), CyCategory("One-finger Edge Swipe", 0), DisplayName("Disambiguation region width")]
        public int F1_EdgeSwipe_DisamRegionWidth { get; set; }

        /// <summary>
        /// Serialized but kept out of the grid; CyGestures reads it through the base type for its
        /// Enabled and GetError checks.
        /// </summary>
        [XmlElement("Enabled"), Browsable(false)]
        public override bool Enabled { get; set; }

        #endregion

        #region CyGesturePropertiesBase Overrides

        [XmlIgnore, Browsable(false)]
        public override string Name
        {
            get { return GestureResources.OneFingerEdgeSwipe; }
        }

        [XmlIgnore, Browsable(false)]
        public override CyEGestureGroupId Id
        {
            get { return CyEGestureGroupId.OneFingerEdgeSwipe; }
        }

        /// <summary>
        /// Without a widget the input comes back unfiltered. In the tuner, when the settings have
        /// edge swipe turned off, the method returns an empty collection, so none of the group's
        /// properties is listed. Otherwise all six edge swipe ids fall through the switch with no
        /// condition, so every descriptor is kept. Each is wrapped by ApplyAttributes as editable,
        /// with no default, custom value or renamed label.
        /// </summary>
        protected override PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection input)
        {
            if (Widget == null)
                return input;

            PropertyDescriptorCollection propertyDescriptorCollection = new PropertyDescriptorCollection(null);

            if (m_parameters.IsTuner && !m_settings.OneFingerEdgeSwipeEnable)
                return propertyDescriptorCollection;

            foreach (PropertyDescriptor propertyDescriptor in input)
            {
                CyEPropertyId propId = CyPropertyIdAttribute.GetPropertyId(propertyDescriptor);
                switch (propId)
                {
                    case CyEPropertyId.F1_EdgeSwipe_PosThreshold:
                    case CyEPropertyId.F1_EdgeSwipe_DetectionTime:
                    case CyEPropertyId.F1_EdgeSwipe_TimeoutInterval:
                    case CyEPropertyId.F1_EdgeSwipe_TopAngleThreshold:
                    case CyEPropertyId.F1_EdgeSwipe_BottomAngleThreshold:
                    case CyEPropertyId.F1_EdgeSwipe_DisamRegionWidth:
                        break;
                }

                PropertyDescriptor visProp = ApplyAttributes(propertyDescriptor, false, null, null, null);
                propertyDescriptorCollection.Add(visProp);
            }

            return propertyDescriptorCollection;
        }

        /// <summary>
        /// Maps each id to its range constant: position threshold, detection time and timeout share
        /// R_GES_1_65535, the two angles share R_GES_EDGE_SWIPE_ANGLE, and the region width uses
        /// R_GES_1_255. Any other id returns null, meaning this group defines no range for it.
        /// </summary>
        protected override CyRange GetPropertyRange(CyEPropertyId propId)
        {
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
            }

            return null;
        }

        /// <summary>
        /// Yields the four edge views in a fixed order (left, right, top, bottom) for every widget
        /// kind.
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
