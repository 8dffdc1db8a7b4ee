/*
 * Holds touchpad-specific settings: the gesture flag, the gesture filter settings and three
 * edge-accuracy thresholds. Each threshold lives in a public field that XmlSerializer writes under
 * its own element name. A matching property marked XmlIgnore exposes the same field to the
 * property grid, so each value is saved once but can still be edited. GetAdditionalProperties
 * offers the object itself as the extra property source for a wrapper.
 */
using System;
using System.ComponentModel;
using NorleNo.Extensions.Common;
using System.Xml.Serialization;
using NorleNo.Extensions.Gde;

namespace CapSense_CSD_P4_v2_40
{
    /// <summary>
    /// Contains touchpad settings.
    /// </summary>
    [Serializable]
    [XmlType("CyTouchPadExtension")]
    public class CyTouchPadExtension : CyCSPostSerialization, ICyPropertiesWrapper
    {
        /// <summary>
        /// Starts false, so a touchpad read from XML without an IsTrackpadGesture element counts as
        /// non-gesture.
        /// </summary>
        private bool m_isTrackpadGesture = false;
        /// <summary>
        /// Created up front so a new object never returns null here; the setter still accepts any
        /// value, null included.
        /// </summary>
        private CyTouchpadGestureFilterProperties m_filterProperties = new CyTouchpadGestureFilterProperties();

        ///<summary>
        /// Advanced settings
        /// </summary>
        [XmlElement("AdvCrossCouplingThreshold")]
        public ushort m_advCrossCouplingThreshold = 5;
        
        /// <summary>
        /// The initial values 5, 100 and 100 match the DefaultValue attributes on the wrapper
        /// properties, so the grid shows untouched thresholds as defaults.
        /// </summary>
        [XmlElement("AdvVirtualSensorThreshold")]
        public ushort m_advVirtualSensorThreshold = 100;

        [XmlElement("AdvPenultimateThreshold")]
        public ushort m_advPenultimateThreshold = 100;

       
        public CyTouchPadExtension()
        {

        } 
               

        /// <summary>
        /// Specifies is touchpad gesture or not.
        /// </summary>
        [Browsable(false)]
        [XmlElement("IsTrackpadGesture")]
        public bool IsTrackpadGesture
        {
            get { return m_isTrackpadGesture; }
            set { m_isTrackpadGesture = value; }
        }

        /// <summary>
        /// Filter tab settings.
        /// </summary>
        [Browsable(false)]
        public CyTouchpadGestureFilterProperties FilterProperties
        {
            // It has no XmlIgnore, so XmlSerializer writes it as a nested element named after the
            // property.
            get { return m_filterProperties; }
            set { m_filterProperties = value; }
        }

        /// <summary>
        /// XmlIgnore keeps the value from being written twice; the public field above carries it
        /// into XML.
        /// </summary>
        [XmlIgnore]
        [DefaultValue(5)]
        [DisplayName("Cross coupling threshold")]
        [Category("Edge Accuracy Settings")]
        public ushort AdvCrossCouplingThreshold
        {
            get {return m_advCrossCouplingThreshold; }
            set { m_advCrossCouplingThreshold = value; }
        }

        [XmlIgnore]
        [DefaultValue(100)]
        [DisplayName("Virtual sensor threshold")]
        [Category("Edge Accuracy Settings")]
        public ushort AdvVirtualSensorThreshold
        {
            get { return m_advVirtualSensorThreshold; }
            set { m_advVirtualSensorThreshold = value; }
        }

        [XmlIgnore]
        [DefaultValue(100)]
        [DisplayName ("Penultimate threshold")]
        [Category("Edge Accuracy Settings")]
        public ushort AdvPenultimateThreshold
        {
            get { return m_advPenultimateThreshold; }
            set { m_advPenultimateThreshold = value; }
        }

        #region ICyPropertiesWrapper Members

        /// <summary>
        /// Get properties that should be wrapped
        /// </summary>
        /// <returns>The array of properties</returns>
        public object[] GetAdditionalProperties()
        {
            // The wrapper receives this same instance, so edits made through it change these
            // fields directly.
            return new object[] { this };
        }

        #endregion
    }
}
