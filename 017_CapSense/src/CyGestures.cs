/*
 * Holds one settings object for each of the seven gesture types that a widget can have, and keeps
 * a list of the gestures that apply to the current widget. The parameterless constructor creates
 * all seven objects. The public constructor then assigns the widget, and for any widget that is
 * not a Button the widget setter rebuilds the list. Enabled, Properties and GetError all read that
 * list, so they only give useful answers once a widget has been set. SetWidget is separate from
 * the list: it pushes the widget and parameters into all seven objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using System.Drawing;
using PdfSharpCore.Pdf;

namespace CapSense
{
    [XmlType("Gestures")]
    public class CyGestures
    {
        #region Locals

        /// <summary>
        /// Stays null until Widget is assigned. InitGestureGroups reads from it, so a widget must
        /// be set before that method runs.
        /// </summary>
        private CyWidget m_widget = null;

        /// <summary>
        /// Holds references to the same gesture objects the public properties return, captured when
        /// InitGestureGroups last ran. If a gesture property is reassigned later, the list keeps
        /// the old object until the list is rebuilt.
        /// </summary>
        private List<CyGestureProperties> m_properties = new List<CyGestureProperties>();

        #endregion

        #region Constructor(s)

        private CyGestures()
        {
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

                // Buttons get no gesture list, so on a new object the list stays empty and Enabled
                // is false. The setter reads value.Type, so the assigned widget must not be null.
                if (m_widget.Type != CyEWidgetType.Button)
                {
                    InitGestureGroups();
                }
            }
        }        

        [XmlIgnore]
        public bool Enabled { get { return m_properties.Any(g => g.Enabled); } }

        [XmlIgnore]
        public IEnumerable<CyGestureProperties> Properties { get { return m_properties; } }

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

        /// <summary>
        /// Clears the list first, so repeated calls never add duplicates. Gestures are then added
        /// in a fixed order: Click, one-finger scroll, two-finger scroll, flick, edge swipe, zoom,
        /// rotate. For example, a linear slider that is not a centroid gets scroll, two-finger
        /// scroll, flick and zoom. A centroid touchpad gets all seven.
        /// </summary>
        public void InitGestureGroups()
        {
            bool isCentroid = m_widget.IsCentroid;
            bool isTouchpad = m_widget.IsTouchpad;
            bool isSlider = m_widget.IsLinearSlider;

            m_properties.Clear();

            if (isCentroid)
            {
                m_properties.Add(Click);
            }

            if (isSlider || isTouchpad)
            {
                m_properties.Add(OneFingerScroll);
                m_properties.Add(TwoFingerScroll);
                m_properties.Add(OneFingerFlick);
            }

            if (isTouchpad)
            {
                m_properties.Add(OneFingerEdgeSwipe);
            }

            // This check repeats the one above so that zoom is added after edge swipe, which keeps
            // the list order stable.
            if (isSlider || isTouchpad)
            {
                m_properties.Add(TwoFingerZoom);
            }

            if (isTouchpad)
            {
                m_properties.Add(OneFingerRotate);
            }
        }        

        /// <summary>
        /// Forwards to all seven gesture objects, including those not in the current list, so each
        /// one has a widget even when it does not apply.
        /// </summary>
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
            // Checks the two objects directly rather than the list. Enabling both scroll and flick
            // is therefore reported before any other problem, and the widget's name goes into the
            // message.
            if (OneFingerFlick.Enabled && OneFingerScroll.Enabled)
            {
                return new CyCustErr(Resources.ScrollFlickErrorFmt, Widget.Name);
            }

            // Goes through the list in order and returns only the first gesture that is enabled
            // but not supported. If nothing fails, the result is Ok.
            foreach (var p in m_properties)
            {
                if (p.Enabled && !p.Supported)
                {
                    return new CyCustErr(Resources.UnsupportedGestureFmt, p.Name);
                }
            }

            return CyCustErr.Ok;
        }

        #endregion
    }
    
    /// <summary>
    /// Pairs a display name with an image. Both are set once in the constructor and are read-only
    /// after that.
    /// </summary>
    public class CyGestureView
    {
        public CyGestureView(string name, Image image)
        {
            this.Name = name;
            this.Image = image;
        }

        public string Name { get; private set; }
        public Image Image { get; private set; }
    }
}
