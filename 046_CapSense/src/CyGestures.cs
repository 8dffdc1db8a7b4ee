/*
 * Holds the seven gesture settings objects for one widget and keeps an ordered list of the ones
 * that apply to it. Assigning Widget rebuilds that list from the widget's centroid, touchpad and
 * linear-slider flags, except for buttons. Enabled and the unsupported-gesture check in GetError
 * look only at this list. SetWidget forwards the widget and parameters to all seven objects,
 * whether listed or not. The seven objects are written as XML child elements, while the widget and
 * the list are ignored by the serializer.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using NorleNo.Extensions.Common;

namespace CapSense
{
    [XmlType("Gestures")]
    public class CyGestures
    {
        #region Fields

        private CyWidget m_widget;

        /// <summary>
        /// Ordered subset of the seven gesture objects that apply to the current widget. It holds
        /// the same instances as the public properties, so a change made through either is seen by
        /// both.
        /// </summary>
        private List<CyGestureProperties> m_properties;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates every gesture object up front so none of the gesture properties is null; the
        /// group list stays empty until a widget is assigned.
        /// </summary>
        private CyGestures()
        {
            m_properties = new List<CyGestureProperties>();

            Click = new CyClickProperties();
            OneFingerScroll = new CyOneFingerScrollProperties();
            TwoFingerScroll = new CyTwoFingerScrollProperties();
            OneFingerFlick = new CyOneFingerFlickProperties();
            OneFingerEdgeSwipe = new CyOneFingerEdgeSwipeProperties();
            TwoFingerZoom = new CyTwoFingerZoomProperties();
            OneFingerRotate = new CyOneFingerRotateProperties();
        }

        public CyGestures(CyWidget widget)
            : this()
        {
            Widget = widget;
        }

        #endregion

        #region Properties

        [XmlIgnore]
        public CyWidget Widget
        {
            get { return m_widget; }
            set
            {
                m_widget = value;
                // The value is dereferenced here, so it must not be null; for a Button the group
                // list is not rebuilt.
                if (m_widget.Type != CyECapSenseWidget.Button)
                    InitGestureGroups();
            }
        }

        [XmlIgnore]
        public bool Enabled
        {
            // True if at least one applicable gesture is enabled; false whenever the list is
            // empty.
            get { return m_properties.Any(g => g.Enabled); }
        }

        [XmlIgnore]
        public IEnumerable<CyGestureProperties> Properties
        {
            get { return m_properties; }
        }

        #endregion

        #region Serialization

        [XmlElement("Click")]
        public CyClickProperties Click { get; set; }

        [XmlElement("OneFingerScroll")]
        public CyOneFingerScrollProperties OneFingerScroll { get; set; }

        [XmlElement("TwoFingerScroll")]
        public CyTwoFingerScrollProperties TwoFingerScroll { get; set; }

        [XmlElement("OneFingerFlick")]
        public CyOneFingerFlickProperties OneFingerFlick { get; set; }

        [XmlElement("OneFingerEdgeSwipe")]
        public CyOneFingerEdgeSwipeProperties OneFingerEdgeSwipe { get; set; }

        [XmlElement("TwoFingerZoom")]
        public CyTwoFingerZoomProperties TwoFingerZoom { get; set; }

        [XmlElement("OneFingerRotate")]
        public CyOneFingerRotateProperties OneFingerRotate { get; set; }

        #endregion

        #region Methods

        public void InitGestureGroups()
        {
            var hasCentroid = m_widget.IsCentroid;
            var hasTwoFinger = m_widget.IsTouchpad;
            var hasLinearSlider = m_widget.IsLinearSlider;

            // Cleared first so that reassigning the widget drops gestures added for the previous
            // one. Example: a centroid linear slider gets Click, OneFingerScroll, TwoFingerScroll,
            // OneFingerFlick and TwoFingerZoom; a centroid touchpad gets all seven.
            m_properties.Clear();

            if (hasCentroid)
                m_properties.Add(Click);
            if (hasLinearSlider || hasTwoFinger)
            {
                m_properties.Add(OneFingerScroll);
                m_properties.Add(TwoFingerScroll);
                m_properties.Add(OneFingerFlick);
            }
            if (hasTwoFinger)
                m_properties.Add(OneFingerEdgeSwipe);
            if (hasLinearSlider || hasTwoFinger)
                m_properties.Add(TwoFingerZoom);
            if (hasTwoFinger)
                m_properties.Add(OneFingerRotate);
        }

        public void SetWidget(CyWidget widget, CyParameters parameters)
        {
            Click.SetWidget(widget, parameters);
            OneFingerScroll.SetWidget(widget, parameters);
            TwoFingerScroll.SetWidget(widget, parameters);
            OneFingerFlick.SetWidget(widget, parameters);
            OneFingerEdgeSwipe.SetWidget(widget, parameters);
            TwoFingerZoom.SetWidget(widget, parameters);
            OneFingerRotate.SetWidget(widget, parameters);
        }

        public CyCustErr GetError()
        {
            // Scroll and flick are checked against each other first, even if neither is in the
            // widget's list. Only after that is the first enabled but unsupported applicable
            // gesture reported, in list order.
            if (OneFingerFlick.Enabled && OneFingerScroll.Enabled)
                return new CyCustErr(Resources.ScrollFlickErrorFmt, Widget.Name);
            foreach (var property in m_properties)
            {
                if (property.Enabled && !property.Supported)
                    return new CyCustErr(Resources.UnsupportedGestureFmt, property.Name);
            }
            return CyCustErr.Ok;
        }

        #endregion
    }
}
