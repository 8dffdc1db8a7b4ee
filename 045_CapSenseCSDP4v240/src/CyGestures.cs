/*
 * Collects the trackpad gesture settings: seven enable flags read and written through the
 * inherited parameter set, and eight property-wrapper objects, one per gesture group plus a
 * general group. The constructor points every wrapper at the same CyCSParameters object this class
 * receives, so all of them read and write one shared parameter set. GetEnabledGestureProperties
 * turns the flags into the list of wrappers to show, starting with the general wrapper and adding
 * each other group only when its flag is set.
 */
namespace CapSense_CSD_P4_v2_40
{
    using NorleNo.Extensions.Common;
    using NorleNo.Extensions.Gde;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// Marked Serializable; binary serialization of this object also walks the wrapper fields, so
    /// each wrapper type must be serializable as well.
    /// </summary>
    [Serializable]
    public class CyGestures : CyParamInteraction
    {
        /// <summary>
        /// Field initializers run before the base constructor and the constructor body, so each
        /// wrapper already exists, built with its parameterless constructor, by the time the
        /// constructor body sets its Parameters.
        /// </summary>
        private CyGeneralGesturesProperties m_generalGesturesProperties = 
            new CyGeneralGesturesProperties();
        private CyClickGesturesProperties m_clickGesturesProperties = 
            new CyClickGesturesProperties();
        private CyZoomGesturesProperties m_zoomGesturesProperties = 
            new CyZoomGesturesProperties();
        private CyOneFingerScrollGesturesProperties
            m_oneFingerScrollProperties = 
            new CyOneFingerScrollGesturesProperties();
        private CyTwoFingerScrollGesturesProperties
            m_twoFingersScrollProperties = 
            new CyTwoFingerScrollGesturesProperties();
        private CyEdgeSwipeGesturesProperties
            m_edgeSwipeGesturesProperties = 
            new CyEdgeSwipeGesturesProperties();
        private CyFlickGesturesProperties
            m_flickGesturesProperties = 
            new CyFlickGesturesProperties();
        private CyRotateGesturesProperties
            m_rotateGesturesProperties = 
            new CyRotateGesturesProperties();

        #region Public properties

        /// <summary> Flag is enabled clicks gestures. </summary>
        public bool ClicksEnabled
        {
            get
            {
                // The enable flags are read from the parameter set on each access rather than
                // cached, so a change made to Gestures_ClicksEnabled through the parameter set
                // shows up on the next read.
                return this.GetValue<bool>("Gestures_ClicksEnabled");
            }
            set
            {
                // Unlike the numeric wrapper setters, the flag setters store any bool without a
                // range check.
                this.SetValue<bool>("Gestures_ClicksEnabled", value);
            }
        }

        /// <summary> Flag is enabled zoom gestures. </summary>
        public bool ZoomEnabled
        {
            get
            {
                return this.GetValue<bool>("Gestures_ZoomEnabled");
            }
            set
            {
                this.SetValue<bool>("Gestures_ZoomEnabled", value);
            }
        }

        /// <summary> Flag is enabled one finger scroll gestures. </summary>
        public bool OneFingerScrollsEnabled
        {
            get
            {
                return this.GetValue<bool>("Gestures_OneFingerScrollsEnabled");
            }
            set
            {
                this.SetValue<bool>("Gestures_OneFingerScrollsEnabled", value);
            }
        }

        /// <summary> Flag is enabled two finger scroll gestures. </summary>
        public bool TwoFingerScrollsEnabled
        {
            get
            {
                return this.GetValue<bool>("Gestures_TwoFingerScrollsEnabled");
            }
            set
            {
                this.SetValue<bool>("Gestures_TwoFingerScrollsEnabled", value);
            }
        }

        /// <summary> Flag is enabled flick gestures. </summary>
        public bool FlicksEnabled
        {
            get
            {
                return this.GetValue<bool>("Gestures_FlicksEnabled");
            }
            set
            {
                this.SetValue<bool>("Gestures_FlicksEnabled", value);
            }
        }

        /// <summary> Flag is enabled rotate gestures. </summary>
        public bool RotateEnabled
        {
            get
            {
                return this.GetValue<bool>("Gestures_RotateEnabled");
            }
            set
            {
                this.SetValue<bool>("Gestures_RotateEnabled", value);
            }
        }

        /// <summary> Flag is enabled edge swipe gestures. </summary>
        public bool EdgeSwipesEnabled
        {
            get
            {
                return this.GetValue<bool>("Gestures_EdgeSwipesEnabled");
            }
            set
            {
                this.SetValue<bool>("Gestures_EdgeSwipesEnabled", value);
            }
        }

        /// <summary> Access to general gesture parameters properties wrapper. </summary>
        [Browsable(false)]
        public CyGeneralGesturesProperties GeneralGesturesProperties 
        {
            get
            {
                // Browsable(false) keeps the wrapper properties out of the property grid's listing
                // of this object, so the grid lists only the enable flags here.
                return this.m_generalGesturesProperties;
            }
            set
            {
                // Assigning a wrapper replaces the field as is; the constructor's Parameters
                // assignment is not repeated, so the new wrapper uses whatever parameter set it
                // already carries.
                this.m_generalGesturesProperties = value;
            }
        }

        /// <summary> Access to click gesture parameters properties wrapper. </summary>
        [Browsable(false)]
        public CyClickGesturesProperties ClickGesturesProperties
        {
            get
            {
                return this.m_clickGesturesProperties;
            }
            set
            {
                this.m_clickGesturesProperties = value;
            }
        } 

        /// <summary> Access to zoom gesture parameters properties wrapper. </summary>
        [Browsable(false)]
        public CyZoomGesturesProperties ZoomGesturesProperties
        {
            get
            {
                return this.m_zoomGesturesProperties;
            }
            set
            {
                this.m_zoomGesturesProperties = value;
            }
        } 

        /// <summary> Access to one finger scroll parameters properties wrapper. </summary>
        [Browsable(false)]
        public CyOneFingerScrollGesturesProperties OneFingerScrollProperties
        {
            get
            {
                return this.m_oneFingerScrollProperties;
            }
            set
            {
                this.m_oneFingerScrollProperties = value;
            }
        } 

        /// <summary> Access to two finger scroll parameters properties wrapper. </summary>
        [Browsable(false)]
        public CyTwoFingerScrollGesturesProperties TwoFingersScrollProperties
        {
            get
            {
                return this.m_twoFingersScrollProperties;
            }
            set
            {
                this.m_twoFingersScrollProperties = value;
            }
        }

        /// <summary> Access to edge swipe parameters properties wrapper. </summary>
        [Browsable(false)]
        public CyEdgeSwipeGesturesProperties EdgeSwipeGesturesProperties
        {
            get
            {
                return this.m_edgeSwipeGesturesProperties;
            }
            set
            {
                this.m_edgeSwipeGesturesProperties = value;
            }
        } 

        /// <summary> Access to flick gesture parameters properties wrapper. </summary>
        [Browsable(false)]
        public CyFlickGesturesProperties FlickGesturesProperties
        {
            get
            {
                return this.m_flickGesturesProperties;
            }
            set
            {
                this.m_flickGesturesProperties = value;
            }
        }

        /// <summary> Access to rotate gesture parameters properties wrapper. </summary>
        [Browsable(false)]
        public CyRotateGesturesProperties RotateGesturesProperties
        {
            get
            {
                return this.m_rotateGesturesProperties;
            }
            set
            {
                this.m_rotateGesturesProperties = value;
            }
        } 

        #endregion

        /// <summary> Constructor. </summary>
        public CyGestures()
            : this(null)
        {
        }

        /// <summary> Constructor. </summary>
        public CyGestures(CyCSParameters parameters)
            : base(parameters)
        {
            // Every wrapper gets the same parameters reference; when CyGestures is built with the
            // parameterless constructor, this(null) makes that reference null for the base and for
            // all eight wrappers.
            this.m_generalGesturesProperties.Parameters = parameters;
            this.m_clickGesturesProperties.Parameters = parameters;
            this.m_zoomGesturesProperties.Parameters = parameters;
            this.m_oneFingerScrollProperties.Parameters = parameters;
            this.m_twoFingersScrollProperties.Parameters = parameters;
            this.m_edgeSwipeGesturesProperties.Parameters = parameters;
            this.m_flickGesturesProperties.Parameters = parameters;
            this.m_rotateGesturesProperties.Parameters = parameters;
        }

        /// <summary> Get list of enabled gestures. </summary>
        public List<ICyPropertiesWrapper> GetEnabledGestureProperties()
        {
            // A new list is built on each call from the current flag values, so callers get a
            // snapshot that does not follow later flag changes.
            var gestureClasses = new List<ICyPropertiesWrapper>();

            // The general wrapper is added unconditionally, so the list is never empty: with every
            // flag false it holds just this one item.
            gestureClasses.Add(this.GeneralGesturesProperties);

            // Groups are added in a fixed order: click, zoom, one-finger scroll, two-finger
            // scroll, flick, rotate, edge swipe. For example, with ClicksEnabled and RotateEnabled
            // true and the rest false, the result is general, click, rotate.
            if (this.ClicksEnabled)
                gestureClasses.Add(this.ClickGesturesProperties);
                
            if (this.ZoomEnabled)
                gestureClasses.Add(this.ZoomGesturesProperties);

            if (this.OneFingerScrollsEnabled)
                gestureClasses.Add(this.OneFingerScrollProperties);

            if (this.TwoFingerScrollsEnabled)
                gestureClasses.Add(this.TwoFingersScrollProperties);

            if (this.FlicksEnabled)
                gestureClasses.Add(this.FlickGesturesProperties);
                
            if (this.RotateEnabled)
                gestureClasses.Add(this.RotateGesturesProperties);

            // Edge swipe is added last here even though its field is declared before flick and
            // rotate; list order follows these checks, not field order.
            if (this.EdgeSwipesEnabled)
                gestureClasses.Add(this.EdgeSwipeGesturesProperties);

            // At most eight items are returned, one per wrapper, since each flag is checked once.
            return gestureClasses;
        }

    } //-> end class
} //-> end namespace
