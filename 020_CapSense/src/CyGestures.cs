/*
 * Gathers the seven gesture property groups of one widget and decides which of them apply to that
 * widget. The private constructor creates all seven group objects, so each XmlElement property
 * starts non-null. m_properties holds only the subset that InitGestureGroups picks from the
 * widget's kind. Enabled and GetError read that subset, so it has to be rebuilt when the widget
 * changes. SetWidget, by contrast, passes a widget and parameters to every group, whether or not
 * it is listed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using NorleNo.Extensions.Common;

namespace CapSense
{
    [XmlType("Gestures")]
    public class CyGestures
    {
        private CyWidget m_widget;
        private readonly List<CyGestureProperties> m_properties;

        #region Constructors

        /// <summary>
        /// Builds every gesture group with its defaults and leaves Widget unset; the public
        /// constructor chains here before assigning the widget.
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
            // Assigning a widget rebuilds the gesture list unless its Type is TOUCHPAD. In that
            // case m_properties keeps its previous contents, which are empty right after
            // construction, until InitGestureGroups is called.
            set
            {
                m_widget = value;
                if (m_widget.Type != CyWidgetTypeEnum.TOUCHPAD)
                    InitGestureGroups();
            }
        }

        [XmlIgnore]
        public bool Enabled
        {
            // Returns false when the list is empty, so a group that is enabled but not listed for
            // this widget does not count.
            get { return m_properties.Any(g => g.Enabled); }
        }

        [XmlIgnore]
        public IEnumerable<CyGestureProperties> Properties
        {
            get { return m_properties; }
        }

        #endregion

        #region Member variables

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

        #region Initialization

        /// <summary>
        /// Rebuilds m_properties from the widget's IsCentroid, IsTouchpad and IsLinearSlider flags,
        /// clearing first so repeated calls add no duplicates. The order of the Add calls fixes the
        /// order of Properties and the order in which GetError reports problems. Example: a
        /// centroid linear slider that is not a touchpad gets Click, OneFingerScroll,
        /// TwoFingerScroll, OneFingerFlick and TwoFingerZoom. A centroid touchpad gets all seven,
        /// with OneFingerEdgeSwipe placed before zoom and OneFingerRotate last.
        /// </summary>
        public void InitGestureGroups()
        {
            bool isCentroid = m_widget.IsCentroid;
            bool isTouchpad = m_widget.IsTouchpad;
            bool isSlider = m_widget.IsLinearSlider;

            m_properties.Clear();

            if (isCentroid)
                m_properties.Add(Click);

            if (isSlider || isTouchpad)
            {
                m_properties.Add(OneFingerScroll);
                m_properties.Add(TwoFingerScroll);
                m_properties.Add(OneFingerFlick);
            }

            if (isTouchpad)
                m_properties.Add(OneFingerEdgeSwipe);

            if (isSlider || isTouchpad)
                m_properties.Add(TwoFingerZoom);

            if (isTouchpad)
                m_properties.Add(OneFingerRotate);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Forwards to all seven groups, including ones InitGestureGroups left out of the list, so
        /// each group holds the same widget and parameters.
        /// </summary>
        public  void SetWidget(CyWidget widget, CyParameters parameters)
        {
            Click.SetWidget(widget, parameters);
            OneFingerScroll.SetWidget(widget, parameters);
            TwoFingerScroll.SetWidget(widget, parameters);
            OneFingerFlick.SetWidget(widget, parameters);
            OneFingerEdgeSwipe.SetWidget(widget, parameters);
            TwoFingerZoom.SetWidget(widget, parameters);
            OneFingerRotate.SetWidget(widget, parameters);
        }

        /// <summary>
        /// Returns the first problem found. The scroll/flick conflict is checked first, directly on
        /// the group objects, whether or not they are listed. Then each listed group that is
        /// enabled but reports Supported as false is checked, in list order. Otherwise it returns
        /// CyCustErr.Ok, including when the list is empty.
        /// </summary>
        public CyCustErr GetError()
        {
            if (OneFingerFlick.Enabled && OneFingerScroll.Enabled)
                return new CyCustErr(Resources.ScrollFlickErrorFmt, Widget.Name);

            foreach (CyGestureProperties props in m_properties)
            {
                if (props.Enabled && !props.Supported)
                    return new CyCustErr(Resources.UnsupportedGestureFmt, props.Name);
            }

            return CyCustErr.Ok;
        }

        #endregion
    }
}
