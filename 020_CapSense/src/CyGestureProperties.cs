/*
 * Base for gesture groups. When a widget is assigned, it caches the widget-kind flags that
 * subclasses test in their property filters. It also decides whether two-finger gestures apply.
 * SetWidget assigns the widget before calling SetParameters. HasTwoFingerGestures reads both the
 * widget and m_settings, so both must be set before it or any filter runs.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using NorleNo.Extensions.Common;

namespace CapSense
{
    public abstract class CyGestureProperties : CyProperties
    {
        /// <summary>
        /// The four flags are copied only in the Widget setter, so they reflect the widget as it
        /// was at assignment.
        /// </summary>
        protected CyWidget m_widget;
        protected bool m_isTouchpad;
        protected bool m_isSlider;
        protected bool m_isLinearSlider;
        protected bool m_isRadialSlider;

        [XmlElement("Enabled")]
        [Browsable(false)]
        public abstract bool Enabled { get; set; }

        [Browsable(false)]
        [XmlIgnore]
        public abstract string Name { get; }

        [XmlIgnore]
        [Browsable(false)]
        public abstract CyEGestureGroupId Id { get; }

        public abstract IEnumerable<CyGestureView> GetViews();

        [XmlIgnore]
        [Browsable(false)]
        public CyWidget Widget
        {
            get { return m_widget; }
            set
            {
                m_widget = value;
                m_isTouchpad = m_widget.IsTouchpad;
                m_isSlider = m_widget.IsSlider;
                m_isLinearSlider = m_widget.IsLinearSlider;
                m_isRadialSlider = m_widget.IsRadialSlider;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public virtual bool Supported
        {
            get { return true; }
        }

        [XmlIgnore]
        [Browsable(false)]
        public string Description { get; private set; }

        /// <summary>
        /// No per-property checks beyond the ranges handled in CyProperties.GetError.
        /// </summary>
        protected override CyCustErr GetPropertyError(CyEPropertyId propId)
        {
            return CyCustErr.Ok;
        }

        /// <summary>
        /// Produces one diff item per visible property, pairing the owner on the source side with
        /// this object's owner for the same descriptor.
        /// </summary>
        public override IEnumerable<CyDiffItem> GetDiffItems(CyProperties srcObj)
        {
            foreach (PropertyDescriptor pd in GetProperties())
            {
                yield return new CyDiffItem(srcObj.GetOwner(pd), GetOwner(pd), pd, false);
            }
        }

        public void SetWidget(CyWidget widget, CyParameters parameters)
        {
            Widget = widget;
            SetParameters(parameters);
        }

        public void LoadResources(CyResources res)
        {
            // A missing description leaves the previous Description value untouched.
            string descr = res.GetGestureGroupDescription(Id);
            if (descr != null)
            {
                Description = descr;
            }
        }

        /// <summary>
        /// Linear sliders and touchpads are the only widget kinds that can report true; every other
        /// kind falls through to false.
        /// </summary>
        public bool HasTwoFingerGestures()
        {
            if (m_isLinearSlider)
            {
                // A linear slider qualifies only without Diplexing and with more than the
                // single-centroid setting.
                return !Widget.Properties.Diplexing && m_settings.NumCentroids != CyENumCentroids.NumCentroids_1;
            }
            if (m_isTouchpad)
            {
                switch (Widget.Mode)
                {
                    case CyESensingMode.CSD:
                        // A CSD touchpad needs both a centroid type other than 1X finger and
                        // two-finger detection enabled.
                        return Widget.Properties.CentroidType != CyECentroidType.CentroidType_1X_Finger &&
                               Widget.Properties.TwoFingerDetection;
                    case CyESensingMode.CSX:
                        // For CSX the decision depends only on the configured maximum finger count
                        // exceeding one.
                        return m_settings.CsxMaxFingers > 1;
                    default:
                        return false;
                }
            }
            return false;
        }
    }
}
