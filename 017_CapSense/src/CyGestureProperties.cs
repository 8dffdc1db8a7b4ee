/*
 * Describes a widget's gesture settings groups. An abstract base caches the widget's kind flags,
 * supplies a resource description and decides whether two-finger gestures apply. A click group
 * holds integer thresholds that are serialized to XML and shown, hidden or made read-only in a
 * property grid, depending on that widget. Assign Widget or call SetWidget before filtering
 * properties or asking about two-finger gestures, because both read the flags cached by the Widget
 * setter. GetViews lists the click views a widget can report, adding the two-finger view only when
 * two-finger gestures apply.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using NorleNo.Extensions.Common;
using System.Xml.Serialization;
using NorleNo.Extensions.Gde;

namespace CapSense
{
    /// <summary>
    /// Base for one gesture group; subclasses supply the name, id, enabled flag and the list of
    /// views.
    /// </summary>
    public abstract class CyGestureProperties : CyProperties
    {
        protected CyWidget m_widget = null;

        /// <summary>
        /// Copied once in the Widget setter, so they reflect the widget's kind at assignment and
        /// are not re-read if that changes later.
        /// </summary>
        protected bool m_isTouchpad;
        protected bool m_isSlider;
        protected bool m_isLinearSlider;
        protected bool m_isRadialSlider;

        #region Gesture properties
        /// <summary>
        /// Serialized under the same element name in every group, so each subclass overrides it
        /// with matching XML attributes.
        /// </summary>
        [XmlElement(ElementName = "Enabled")]
        [Browsable(false)]
        public abstract bool Enabled { get; set; }
        #endregion

        [XmlIgnore]
        [Browsable(false)]
        public abstract string Name { get; }

        /// <summary>
        /// Used by LoadResources as the key for looking up the description text.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public abstract CyEGestureGroupId Id { get; }

        public abstract IEnumerable<CyGestureView> GetViews();
        #region API

        [XmlIgnore]
        [Browsable(false)]
        public CyWidget Widget
        {
            get { return m_widget; }
            // The value must not be null, since the setter reads its kind flags straight away.
            set
            {
                m_widget = value;
                m_isTouchpad = m_widget.IsTouchpad;
                m_isSlider = m_widget.IsSlider;
                m_isLinearSlider = m_widget.IsLinearSlider;
                m_isRadialSlider = m_widget.IsRadialSlider;
            }
        }

        /// <summary>
        /// Defaults to true; a subclass can override it to hide a group for widgets that cannot use
        /// it.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public virtual bool Supported
        { get { return true; } }

        /// <summary>
        /// Stays null until LoadResources finds text for this group's Id.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public string Description
        { get; private set; }
        #endregion

        /// <summary>
        /// Gesture groups report no per-property error; value limits come from GetPropertyRange
        /// instead.
        /// </summary>
        protected override CyCustErr GetPropertyError(CyEPropertyId propId)
        {
            return CyCustErr.Ok;
        }

        /// <summary>
        /// Yields one diff item per property from GetProperties, pairing the owner found in srcObj
        /// with the owner in this object for the same descriptor.
        /// </summary>
        public override IEnumerable<CyDiffItem> GetDiffItems(CyProperties srcObj)
        {
            foreach (PropertyDescriptor propDesc in GetProperties())
            {
                yield return new CyDiffItem(srcObj.GetOwner(propDesc), GetOwner(propDesc), propDesc, false);
            }

            yield break;
        }

        /// <summary>
        /// The widget goes in first, so its kind flags are cached before the parameters are
        /// applied.
        /// </summary>
        public void SetWidget(CyWidget widget, CyParameters parameters)
        {
            Widget = widget;
            SetParameters(parameters);
        }

        /// <summary>
        /// A null lookup result keeps the current Description rather than clearing it.
        /// </summary>
        public void LoadResources(CyResources res)
        {
            string desc = res.GetGestureGroupDescription(Id);

            if (desc != null)
            {
                Description = desc;
            }
        }

        #region API
        /// <summary>
        /// Linear sliders qualify when not diplexed and set for more than one centroid; radial
        /// sliders and other widgets never qualify.
        /// </summary>
        public bool HasTwoFingerGestures()
        {
            if (m_isLinearSlider)
            {
                return !Widget.Properties.Diplexing &&
                    m_settings.NumCentroids != CyENumCentroids.NumCentroids_1;
            }
            else if (m_isTouchpad)
            {
                // For CSD, a 3x3 centroid type rules out two fingers even when detection is on;
                // for CSX, CsxMaxFingers 2 gives true and 1 gives false. Any other mode falls
                // through to false.
                switch (Widget.Mode)
                {
                    case CyESensingMode.CSD:
                        return Widget.Properties.CentroidType != CyECentroidType.Csd3x3 &&
                            Widget.Properties.TwoFingerDetection;
                    case CyESensingMode.CSX:
                        return m_settings.CsxMaxFingers > 1;
                }
            }

            return false;
        }
        #endregion

        /// <summary>
        /// Protected, so only subclasses and the XML serializer path through them can create
        /// instances.
        /// </summary>
        protected CyGestureProperties() { }
    }

    /// <summary>
    /// Click settings: displacement limits in position units and timing limits in milliseconds,
    /// each with a default and a property id that drive filtering and range checks.
    /// </summary>
    [Serializable]
    public class CyClickProperties : CyGestureProperties
    {
        #region Gesture properties
        /// <summary>
        /// F1_Click_XMaxPosDisplacement
        /// </summary>
        [XmlElement(ElementName = "XMaxPosDisplacement")]
        [DisplayName("Maximum X-axis position displacement")]
        [CyDefaultValue(30)]
        [CyCategory("Click", 9)]
        [CyPropertyId(CyEPropertyId.F1_Click_XMaxPosDisplacement)]
        public int F1_Click_XMaxPosDisplacement
        { get; set; }

        /// <summary>
        ///F1_Click_YMaxPosDisplacement
        /// </summary>
        [XmlElement(ElementName = "YMaxPosDisplacement")]
        [DisplayName("Maximum Y-axis position displacement")]
        [CyDefaultValue(30)]
        [CyCategory("Click", 9)]
        [CyPropertyId(CyEPropertyId.F1_Click_YMaxPosDisplacement)]
        public int F1_Click_YMaxPosDisplacement
        { get; set; }

        /// <summary>
        /// F1_Click_MaxPosDisplacement
        /// </summary>
        [XmlElement(ElementName = "MaxPosDisplacement")]
        [DisplayName("Maximum position displacement")]
        [CyDefaultValue(30)]
        [CyCategory("Click", 9)]
        [CyPropertyId(CyEPropertyId.F1_Click_MaxPosDisplacement)]
        public int F1_Click_MaxPosDisplacement
        { get; set; }

        /// <summary>
        /// F1_Click_MaxRadius
        /// </summary>
        [XmlElement(ElementName = "MaxRadius")]
        [DisplayName("Maximum radius for the second click")]
        [CyDefaultValue(20)]
        [CyCategory("Click", 9)]
        [CyPropertyId(CyEPropertyId.F1_Click_MaxRadius)]
        public int F1_Click_MaxRadius
        { get; set; }

        /// <summary>
        /// F1_Click_MaxDisplacement
        /// </summary>
        [XmlElement(ElementName = "MaxDisplacement")]
        [DisplayName("Maximum displacement for the second click")]
        [CyDefaultValue(20)]
        [CyCategory("Click", 9)]
        [CyPropertyId(CyEPropertyId.F1_Click_MaxDisplacement)]
        public int F1_Click_MaxDisplacement
        { get; set; }

        /// <summary>
        /// F1_Click_MinTouchInterval
        /// </summary>
        [XmlElement(ElementName = "MinTouchInterval")]
        [DisplayName("Minimum interval between touches (ms)")]
        [CyDefaultValue(10)]
        [CyCategory("Click", 9)]
        [CyPropertyId(CyEPropertyId.F1_Click_MinTouchInterval)]
        public int F1_Click_MinTouchInterval
        { get; set; }

        /// <summary>
        /// F1_Click_MaxTouchInterval
        /// </summary>
        [XmlElement(ElementName = "MaxTouchInterval")]
        [DisplayName("Maximum interval between touches (ms)")]
        [CyDefaultValue(1000)]
        [CyCategory("Click", 9)]
        [CyPropertyId(CyEPropertyId.F1_Click_MaxTouchInterval)]
        public int F1_Click_MaxTouchInterval
        { get; set; }

        /// <summary>
        /// F1_Click_MinTouchDuration
        /// </summary>
        [XmlElement(ElementName = "OneFingerMinTouchDuration")]
        [DisplayName("One-finger minimum touch duration (ms)")]
        [CyDefaultValue(10)]
        [CyCategory("Click", 9)]
        [CyPropertyId(CyEPropertyId.F1_Click_MinTouchDuration)]
        public int F1_Click_OneFingerMinTouchDuration
        { get; set; }

        /// <summary>
        /// F1_Click_MaxTouchDuration
        /// </summary>
        [XmlElement(ElementName = "OneFingerMaxTouchDuration")]
        [DisplayName("One-finger maximum touch duration (ms)")]
        [CyDefaultValue(1000)]
        [CyCategory("Click", 9)]
        [CyPropertyId(CyEPropertyId.F1_Click_MaxTouchDuration)]
        public int F1_Click_OneFingerMaxTouchDuration
        { get; set; }

        /// <summary>
        /// F2_Click_MinTouchDuration
        /// </summary>
        [XmlElement(ElementName = "TwoFingerMinTouchDuration")]
        [DisplayName("Two-finger minimum touch duration (ms)")]
        [CyDefaultValue(100)]
        [CyCategory("Click", 9)]
        [CyPropertyId(CyEPropertyId.F2_Click_MinTouchDuration)]
        public int F2_Click_TwoFingerMinTouchDuration
        { get; set; }

        /// <summary>
        /// F2_Click_MaxTouchDuration
        /// </summary>
        [XmlElement(ElementName = "TwoFingerMaxTouchDuration")]
        [DisplayName("Two-finger maximum touch duration (ms)")]
        [CyDefaultValue(1000)]
        [CyCategory("Click", 9)]
        [CyPropertyId(CyEPropertyId.F2_Click_MaxTouchDuration)]
        public int F2_Click_TwoFingerMaxTouchDuration
        { get; set; }



        /// <summary>
        /// Is click enabled
        /// </summary>
        [XmlElement(ElementName = "Enabled")]
        [Browsable(false)]
        public override bool Enabled
        { get; set; }

        #endregion

        [XmlIgnore]
        [Browsable(false)]
        public override string Name
        {
            // The display name comes from resources rather than from the Id.
            get { return GestureResources.Click; }
        }

        [XmlIgnore]
        [Browsable(false)]
        public override CyEGestureGroupId Id
        {
            get { return CyEGestureGroupId.Click; }
        }

        /// <summary>
        /// Builds the set of properties the grid shows for the current widget, in input order.
        /// </summary>
        protected override PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection input)
        {
            // Without a widget there are no kind flags to filter on, so every property passes
            // unchanged.
            if (Widget == null)
            {
                return input;
            }

            PropertyDescriptorCollection pdc = new PropertyDescriptorCollection(null);

            // In the tuner, disabled click settings hide the whole group by returning an empty
            // collection.
            if (m_parameters.IsTuner && !m_settings.ClickEnable)
            {
                return pdc;
            }

            // A continue drops the property; a break keeps it, possibly as read-only.
            foreach (PropertyDescriptor property in input)
            {
                bool readOnly = false;

                CyEPropertyId propId = CyPropertyIdAttribute.GetPropertyId(property);
                switch (propId)
                {
                    // The X/Y displacement and radius limits apply only to touchpads, so other
                    // widgets never show them.
                    case CyEPropertyId.F1_Click_XMaxPosDisplacement:
                    case CyEPropertyId.F1_Click_YMaxPosDisplacement:
                    case CyEPropertyId.F1_Click_MaxRadius:
                        if (!m_isTouchpad)
                        {
                            continue;
                        }
                        break;
                    // The single-axis limits apply only to sliders, linear or radial; touchpads
                    // and other widgets drop them.
                    case CyEPropertyId.F1_Click_MaxPosDisplacement:
                    case CyEPropertyId.F1_Click_MaxDisplacement:
                        if (!m_isSlider)
                        {
                            continue;
                        }
                        break;
                    // For example, a touchpad in CSX mode with CsxMaxFingers 1 shows these fields
                    // read-only. A linear slider with one centroid hides them, and a radial slider
                    // always hides them.
                    case CyEPropertyId.F2_Click_MinTouchDuration:
                    case CyEPropertyId.F2_Click_MaxTouchDuration:
                        if (m_isRadialSlider) continue;
                        readOnly = !HasTwoFingerGestures();
                        if (readOnly && m_isLinearSlider)
                        {
                            continue;
                        }
                        break;
                }

                // Every kept property is wrapped so that the read-only flag computed above is
                // honored.
                PropertyDescriptor prop = ApplyAttributes(
                        property, readOnly, null,
                        null, null
                    );

                pdc.Add(prop);
            }

            return pdc;
        }

        /// <summary>
        /// Gives the grid its limits: displacement and radius values fall in 1 to 255, and interval
        /// and duration values fall in 1 to 65535. Ids not listed here get null.
        /// </summary>
        protected override CyRange GetPropertyRange(CyEPropertyId propId)
        {
            switch (propId)
            {
                case CyEPropertyId.F1_Click_XMaxPosDisplacement:
                case CyEPropertyId.F1_Click_YMaxPosDisplacement:
                case CyEPropertyId.F1_Click_MaxPosDisplacement:
                case CyEPropertyId.F1_Click_MaxRadius:
                case CyEPropertyId.F1_Click_MaxDisplacement:
                    return CyConst.R_GES_1_255;
                case CyEPropertyId.F1_Click_MinTouchInterval:
                case CyEPropertyId.F1_Click_MaxTouchInterval:
                case CyEPropertyId.F1_Click_MinTouchDuration:
                case CyEPropertyId.F1_Click_MaxTouchDuration:
                case CyEPropertyId.F2_Click_MinTouchDuration:
                case CyEPropertyId.F2_Click_MaxTouchDuration:
                    return CyConst.R_GES_1_65535;
            }
            return null;
        }

        /// <summary>
        /// The five one-finger views are listed for every widget, whatever its kind.
        /// </summary>
        public override IEnumerable<CyGestureView> GetViews()
        {
            yield return CyTextConst.GESTURE_VIEW_F1_TOUCH_DOWN;
            yield return CyTextConst.GESTURE_VIEW_F1_LIFT_OFF;
            yield return CyTextConst.GESTURE_VIEW_F1_SINGLE_CLICK;
            yield return CyTextConst.GESTURE_VIEW_F1_DOUBLE_CLICK;
            yield return CyTextConst.GESTURE_VIEW_F1_CLICK_AND_DRAG;

            // Checked each time the sequence is enumerated, so the result follows the widget's
            // current settings.
            if (HasTwoFingerGestures())
            {
                yield return CyTextConst.GESTURE_VIEW_F2_SINGLE_CLICK;
            }
        }
    }
}
