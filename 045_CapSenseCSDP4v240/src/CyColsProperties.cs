/*
 * Shows the column half of a trackpad's tuning values in a property grid under Column-prefixed
 * names, and passes each one through to the shared base tuning storage. API resolution is the one
 * value with its own path. When the trackpad-gestures flag is set, an accepted value is stored
 * locally and also copied into the column resolution of the linked parameters' settings; otherwise
 * the base setter handles it. The parameters link and the flag are excluded from XML and hidden in
 * the grid, so they must be assigned after construction or deserialization before the gesture path
 * can reach the settings.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace CapSense_CSD_P4_v2_40
{
    /// <summary>
    /// Columns tuning properties
    /// </summary>
    [Serializable]
    public class CyColsProperties : CyTuningProperties
    {
        /// <summary>
        /// Link back to the component parameters; while it is null, resolution changes stay only in
        /// this object.
        /// </summary>
        private CyCSParameters m_parameters;
        /// <summary>
        /// Chooses which check and storage path the API resolution setter takes.
        /// </summary>
        private bool m_isTrackpadGestures;

        /// <summary>
        /// Gets or sets reference to Csd parameters
        /// </summary>
        [XmlIgnore]
        [DefaultValue((string)null)]
        [Browsable(false)]
        public CyCSParameters Parameters
        {
            get { return m_parameters; }
            set { m_parameters = value; }
        }

        /// <summary>
        /// Gets or sets Is trackpad gestures or not.
        /// </summary>
        [XmlIgnore]
        [DefaultValue(false)]
        [Browsable(false)]
        public bool IsTrackpadGestures
        {
            get { return m_isTrackpadGestures; }
            set { m_isTrackpadGestures = value; }
        }

        #region Constructors

        public CyColsProperties()
            : base()
        { }

        public CyColsProperties(bool isCentroid)
            : base(isCentroid)
        { }
        #endregion

        #region Visible properties

        /// <summary>
        /// The leading tabs in the category name sort it ahead of categories without tabs in the
        /// grid's alphabetical order.
        /// </summary>
        [Category("\t\t\tColumn Tuning")]
        [XmlIgnore]
        [Browsable(true)]
        [DisplayName("Column API resolution")]
        public override int ApiResolution
        {
            get { return base.ApiResolution; }
            set
            {
                // Gesture mode checks against the gesture-specific resolution range instead of the
                // base rule.
                if (m_isTrackpadGestures)
                {
                    // If the range check fails, neither the field nor the settings change.
                    if (CyCsConst.C_API_RESOLUTION_TPG.CheckRange(value, true))
                    {
                        m_apiResolution = value;

                        // Both links are checked, so an object not yet tied to parameters still
                        // keeps the value locally.
                        if (Parameters != null && Parameters.m_settings != null)
                        {
                            // The settings hold the value as a ushort, so only values from 0 to
                            // 65535 carry over unchanged.
                            Parameters.m_settings.TrackpadApiResolutionCol = (ushort)(value);
                        }
                    }
                }
                else
                {
                    base.ApiResolution = value;
                }

            }
        }

        [DisplayName("Column Finger threshold (FT)")]
        [Category("\t\t\tColumn Tuning")]
        [XmlIgnore]
        [DefaultValue(100)]
        public int ColFingerThreshold
        {
            // The base finger threshold, renamed for the grid; this object's base storage is the
            // only place it is kept.
            get { return base.FingerThreshold; }
            set { base.FingerThreshold = value; }
        }

        [DisplayName("Column Noise threshold")]
        [Category("\t\t\tColumn Tuning")]
        [XmlIgnore]
        [DefaultValue(20)]
        public int ColNoiseThreshold
        {
            get { return base.NoiseThreshold; }
            set { base.NoiseThreshold = value; }
        }

        [DisplayName("Column Hysteresis")]
        [Category("\t\t\tColumn Tuning")]
        [XmlIgnore]
        [DefaultValue(10)]
        public int ColHysteresis
        {
            get { return base.Hysteresis; }
            set { base.Hysteresis = value; }
        }

        /// <summary>
        /// Overridden only to attach the Column display name and category; the behaviour stays the
        /// base one.
        /// </summary>
        [XmlIgnore]
        [DisplayName("Column Debounce")]
        [Category("\t\t\tColumn Tuning")]
        public override int Debounce
        {
            get { return base.Debounce; }
            set { base.Debounce = value; }
        }

        [XmlIgnore]
        [DisplayName("Column Scan resolution")]
        [Category("\t\t\tColumn Tuning")]
        public override CyScanResolutionType ScanResolution
        {
            get { return base.ScanResolution; }
            set { base.ScanResolution = value; }
        }
        #endregion
    }
}
