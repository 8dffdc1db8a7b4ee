/*
 * Holds tuning settings for a touchpad-style widget that are shown in a property grid and saved as
 * XML. CyTouchPadExtension keeps three edge-accuracy thresholds in public fields that are
 * serialized by element name, while the matching grid properties carry XmlIgnore. CyRowsProperties
 * and CyColsProperties relabel values inherited from CyTuningProperties for rows and columns.
 * Their ApiResolution setters branch on a trackpad-gesture flag: in that mode the value is checked
 * against C_API_RESOLUTION_TPG and also copied into the attached CyCSParameters settings. That
 * copy happens only if the flag and Parameters are assigned before ApiResolution is set.
 */
namespace CapSense_CSD_P4_v2_20
{
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;

    [Serializable, XmlType("CyTouchPadExtension")]
    public class CyTouchPadExtension : CyCSPostSerialization, ICyPropertiesWrapper
    {
        /// <summary>
        /// The public fields carry the XML element names and the properties below are XmlIgnore, so
        /// each threshold is written once. The initializers match the properties' DefaultValue
        /// attributes and should be changed together.
        /// </summary>
        [XmlElement("AdvCrossCouplingThreshold")]
        public ushort m_advCrossCouplingThreshold = 5;
        [XmlElement("AdvPenultimateThreshold")]
        public ushort m_advPenultimateThreshold = 100;
        [XmlElement("AdvVirtualSensorThreshold")]
        public ushort m_advVirtualSensorThreshold = 100;
        /// <summary>
        /// The field is private and the property has no XmlIgnore, so any XML form of the filter
        /// settings comes from the public FilterProperties property under the serializer's default
        /// naming.
        /// </summary>
        private CyTouchpadGestureFilterProperties m_filterProperties = new CyTouchpadGestureFilterProperties();
        private bool m_isTrackpadGesture;

        public CyTouchPadExtension()
        {
        }

        /// <summary>
        /// Returns a one-element array holding this instance, so callers receive the extension
        /// object itself rather than a copy of its values.
        /// </summary>
        public object[] GetAdditionalProperties()
        {
            return new object[] { this };
        }

        /// <summary>
        /// DefaultValue(5) matches the field initializer. The grid uses it to decide whether the
        /// value counts as changed and what Reset restores.
        /// </summary>
        [DisplayName("Cross coupling threshold")]
        [XmlIgnore, Category("Edge Accuracy Settings"), DefaultValue(5)]
        public ushort AdvCrossCouplingThreshold
        {
            get
            {
                return this.m_advCrossCouplingThreshold;
            }
            set
            {
                this.m_advCrossCouplingThreshold = value;
            }
        }

        [DefaultValue(100), DisplayName("Penultimate threshold"), XmlIgnore, Category("Edge Accuracy Settings")]
        public ushort AdvPenultimateThreshold
        {
            get
            {
                return this.m_advPenultimateThreshold;
            }
            set
            {
                this.m_advPenultimateThreshold = value;
            }
        }

        [DisplayName("Virtual sensor threshold"), XmlIgnore, Category("Edge Accuracy Settings"), DefaultValue(100)]
        public ushort AdvVirtualSensorThreshold
        {
            get
            {
                return this.m_advVirtualSensorThreshold;
            }
            set
            {
                this.m_advVirtualSensorThreshold = value;
            }
        }

        /// <summary>
        /// Hidden from the grid but still public and read/write, so it can be replaced as a whole,
        /// including with null.
        /// </summary>
        [Browsable(false)]
        public CyTouchpadGestureFilterProperties FilterProperties
        {
            get
            {
                return this.m_filterProperties;
            }
            set
            {
                this.m_filterProperties = value;
            }
        }

        /// <summary>
        /// Hidden from the grid but serialized under an explicit element name, unlike the threshold
        /// properties above.
        /// </summary>
        [Browsable(false), XmlElement("IsTrackpadGesture")]
        public bool IsTrackpadGesture
        {
            get
            {
                return this.m_isTrackpadGesture;
            }
            set
            {
                this.m_isTrackpadGesture = value;
            }
        }
    }

    [Serializable]
    public class CyRowsProperties : CyTuningProperties
    {
        /// <summary>
        /// Both fields are private and their properties are XmlIgnore, so neither is restored from
        /// XML. They must be reassigned after loading, or ApiResolution falls back to the
        /// non-trackpad path and skips the settings update.
        /// </summary>
        private CyCSParameters m_parameters;
        private bool m_isTrackpadGestures;

        public CyRowsProperties()
        {
        }

        /// <summary>
        /// Forwards isCentroid to the CyTuningProperties constructor unchanged.
        /// </summary>
        public CyRowsProperties(bool isCentroid) : base(isCentroid)
        {
        }

        [DefaultValue(false), XmlIgnore, Browsable(false)]
        public bool IsTrackpadGestures
        {
            get
            {
                return this.m_isTrackpadGestures;
            }
            set
            {
                this.m_isTrackpadGestures = value;
            }
        }

        [Browsable(false), XmlIgnore, DefaultValue((string) null)]
        public CyCSParameters Parameters
        {
            get
            {
                return this.m_parameters;
            }
            set
            {
                this.m_parameters = value;
            }
        }

        /// <summary>
        /// The leading tabs sort this category ahead of names with fewer tabs when the grid orders
        /// categories by name, and the tabs do not show as text.
        /// </summary>
        [XmlIgnore, Category("\t\t\tRow Tuning"), DefaultValue(10), DisplayName("Row Hysteresis")]
        public int RowHysteresis
        {
            get
            {
                // Shares storage with the inherited Hysteresis, so RowHysteresis and Hysteresis
                // are one value on a row instance.
                return base.Hysteresis;
            }
            set
            {
                base.Hysteresis = value;
            }
        }

        [DefaultValue(20), DisplayName("Row Noise threshold"), Category("\t\t\tRow Tuning"), XmlIgnore]
        public int RowNoiseThreshold
        {
            get
            {
                return base.NoiseThreshold;
            }
            set
            {
                base.NoiseThreshold = value;
            }
        }

        [DefaultValue(100), XmlIgnore, Category("\t\t\tRow Tuning"), DisplayName("Row Finger threshold (FT)")]
        public int RowFingerThreshold
        {
            get
            {
                return base.FingerThreshold;
            }
            set
            {
                base.FingerThreshold = value;
            }
        }

        /// <summary>
        /// Overridden only to give Debounce a row-specific label and category, with no added logic.
        /// </summary>
        [Category("\t\t\tRow Tuning"), DisplayName("Row Debounce"), XmlIgnore]
        public override int Debounce
        {
            get
            {
                return base.Debounce;
            }
            set
            {
                base.Debounce = value;
            }
        }

        [Category("\t\t\tRow Tuning"), XmlIgnore, DisplayName("Row Scan resolution")]
        public override CyScanResolutionType ScanResolution
        {
            get
            {
                return base.ScanResolution;
            }
            set
            {
                base.ScanResolution = value;
            }
        }

        [Category("\t\t\tRow Tuning"), Browsable(true), XmlIgnore, DisplayName("Row API resolution")]
        public override int ApiResolution
        {
            get
            {
                return base.ApiResolution;
            }
            set
            {
                // In trackpad-gesture mode the base setter is bypassed. A value outside the
                // C_API_RESOLUTION_TPG range is dropped with no exception, so the previous
                // resolution stays in place.
                if (this.m_isTrackpadGestures)
                {
                    if (CyCsConst.C_API_RESOLUTION_TPG.CheckRange(value, true))
                    {
                        // Writes the base field directly, so the check in the line above is the
                        // only one that applies.
                        base.m_apiResolution = value;
                        // The null checks let this setter run before Parameters or its settings
                        // are attached, for example right after construction. In that case only
                        // the local value changes.
                        if ((this.Parameters != null) && (this.Parameters.m_settings != null))
                        {
                            // Mirrors the row resolution into the shared settings object, so both
                            // are updated by this one assignment.
                            this.Parameters.m_settings.TrackpadApiResolutionRow = (ushort) value;
                        }
                    }
                }
                else
                {
                    // Outside trackpad mode the base setter applies its own handling and the
                    // shared settings are left untouched.
                    base.ApiResolution = value;
                }
            }
        }
    }

    /// <summary>
    /// Column counterpart of CyRowsProperties, with the same aliasing and the same trackpad-mode
    /// resolution logic.
    /// </summary>
    [Serializable]
    public class CyColsProperties : CyTuningProperties
    {
        /// <summary>
        /// Like the row class, these are runtime-only and must be set again after deserialization.
        /// </summary>
        private CyCSParameters m_parameters;
        private bool m_isTrackpadGestures;

        public CyColsProperties()
        {
        }

        public CyColsProperties(bool isCentroid) : base(isCentroid)
        {
        }

        [DefaultValue(false), XmlIgnore, Browsable(false)]
        public bool IsTrackpadGestures
        {
            get
            {
                return this.m_isTrackpadGestures;
            }
            set
            {
                this.m_isTrackpadGestures = value;
            }
        }

        [XmlIgnore, Browsable(false), DefaultValue((string) null)]
        public CyCSParameters Parameters
        {
            get
            {
                return this.m_parameters;
            }
            set
            {
                this.m_parameters = value;
            }
        }

        [Category("\t\t\tColumn Tuning"), XmlIgnore, DisplayName("Column Hysteresis"), DefaultValue(10)]
        public int ColHysteresis
        {
            get
            {
                // Aliases the inherited Hysteresis, just as RowHysteresis does on a row instance.
                return base.Hysteresis;
            }
            set
            {
                base.Hysteresis = value;
            }
        }

        [DefaultValue(20), Category("\t\t\tColumn Tuning"), XmlIgnore, DisplayName("Column Noise threshold")]
        public int ColNoiseThreshold
        {
            get
            {
                return base.NoiseThreshold;
            }
            set
            {
                base.NoiseThreshold = value;
            }
        }

        [XmlIgnore, DisplayName("Column Finger threshold (FT)"), Category("\t\t\tColumn Tuning"), DefaultValue(100)]
        public int ColFingerThreshold
        {
            get
            {
                return base.FingerThreshold;
            }
            set
            {
                base.FingerThreshold = value;
            }
        }

        [XmlIgnore, Category("\t\t\tColumn Tuning"), DisplayName("Column Debounce")]
        public override int Debounce
        {
            get
            {
                return base.Debounce;
            }
            set
            {
                base.Debounce = value;
            }
        }

        [Category("\t\t\tColumn Tuning"), XmlIgnore, DisplayName("Column Scan resolution")]
        public override CyScanResolutionType ScanResolution
        {
            get
            {
                return base.ScanResolution;
            }
            set
            {
                base.ScanResolution = value;
            }
        }

        [Category("\t\t\tColumn Tuning"), Browsable(true), XmlIgnore, DisplayName("Column API resolution")]
        public override int ApiResolution
        {
            get
            {
                return base.ApiResolution;
            }
            set
            {
                // Same rule as for rows: in trackpad mode an out-of-range value leaves
                // m_apiResolution unchanged.
                if (this.m_isTrackpadGestures)
                {
                    if (CyCsConst.C_API_RESOLUTION_TPG.CheckRange(value, true))
                    {
                        base.m_apiResolution = value;
                        if ((this.Parameters != null) && (this.Parameters.m_settings != null))
                        {
                            // Writes TrackpadApiResolutionCol, the column-side field of the same
                            // settings object that the row class writes to.
                            this.Parameters.m_settings.TrackpadApiResolutionCol = (ushort) value;
                        }
                    }
                }
                else
                {
                    // Non-trackpad values go through the base setter and do not reach the settings
                    // object.
                    base.ApiResolution = value;
                }
            }
        }
    }
}
