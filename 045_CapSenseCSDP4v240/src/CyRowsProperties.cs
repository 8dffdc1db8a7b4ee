/*
 * Shows the row half of a trackpad's tuning values in a property grid under Row-prefixed names,
 * backed by the base tuning storage. The API resolution setter splits on the trackpad-gestures
 * flag. In gesture mode a value that passes the gesture range check is kept in the base field and
 * copied into the row resolution of the linked settings; in other modes the base setter decides.
 * The flag and the parameters link are hidden and not serialized, so another caller has to restore
 * them after loading.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace CapSense_CSD_P4_v2_40
{
    /// <summary>
    /// Rows tuning properties
    /// </summary>
    [Serializable]
    public class CyRowsProperties : CyTuningProperties
    {
        /// <summary>
        /// May be null; the resolution setter then updates only this object.
        /// </summary>
        private CyCSParameters m_parameters;
        /// <summary>
        /// Switches the API resolution setter between the gesture range and the base rule.
        /// </summary>
        private bool m_isTrackpadGestures;

        /// <summary>
        /// Gets or sets reference to Csd parameters
        /// </summary>
        [DefaultValue((string)null)]
        [XmlIgnore]
        [Browsable(false)]
        public CyCSParameters Parameters
        {
            get { return m_parameters; }
            set { m_parameters = value; }
        }

        /// <summary>
        /// Gets or sets Is trackpad touch gestures or not.
        /// </summary>
        [DefaultValue(false)]
        [XmlIgnore]
        [Browsable(false)]
        public bool IsTrackpadGestures
        {
            get { return m_isTrackpadGestures; }
            set { m_isTrackpadGestures = value; }
        }

        #region Constructors

        public CyRowsProperties()
            : base()
        { }

        public CyRowsProperties(bool isCentroid)
            : base(isCentroid)
        { }
        #endregion

        #region Visible properties

        /// <summary>
        /// The tab prefix places this category before untabbed ones when the grid sorts categories.
        /// </summary>
        [Category("\t\t\tRow Tuning")]
        [DisplayName("Row API resolution")]
        [Browsable(true)]
        [XmlIgnore]
        public override int ApiResolution
        {
            get { return base.ApiResolution; }
            set
            {
                if (m_isTrackpadGestures)
                {
                    // A value that fails this check is dropped: nothing below runs and the old
                    // resolution stays.
                    if (CyCsConst.C_API_RESOLUTION_TPG.CheckRange(value, true))
                    {
                        // Writes the base field directly and bypasses the base setter's own rule.
                        m_apiResolution = value;

                        // With no parameters or no settings, only the local field is updated.
                        if (Parameters != null &&  Parameters.m_settings != null)
                        {
                            // This is stored in the row slot; the columns class writes the column
                            // slot instead.
                            Parameters.m_settings.TrackpadApiResolutionRow = (ushort)(value);
                        }
                    }
                }
                else
                {
                    base.ApiResolution = value;
                }

            }
        }


        [DisplayName("Row Finger threshold (FT)")]
        [XmlIgnore]
        [Category("\t\t\tRow Tuning")]
        [DefaultValue(100)]
        public int RowFingerThreshold
        {
            // Same storage as the base finger threshold; the Row name exists only for display.
            get { return base.FingerThreshold; }
            set { base.FingerThreshold = value; }
        }

        [DisplayName("Row Noise threshold")]
        [XmlIgnore]
        [Category("\t\t\tRow Tuning")]
        [DefaultValue(20)]
        public int RowNoiseThreshold
        {
            get { return base.NoiseThreshold; }
            set { base.NoiseThreshold = value; }
        }

        [DisplayName("Row Hysteresis")]
        [XmlIgnore]
        [Category("\t\t\tRow Tuning")]
        [DefaultValue(10)]
        public int RowHysteresis
        {
            get { return base.Hysteresis; }
            set { base.Hysteresis = value; }
        }

        /// <summary>
        /// Overridden only to give the base debounce a Row label and category.
        /// </summary>
        [DisplayName("Row Debounce")]
        [XmlIgnore]
        [Category("\t\t\tRow Tuning")]
        public override int Debounce
        {
            get { return base.Debounce; }
            set { base.Debounce = value; }
        }

        [DisplayName("Row Scan resolution")]
        [XmlIgnore]
        [Category("\t\t\tRow Tuning")]
        public override CyScanResolutionType ScanResolution
        {
            get { return base.ScanResolution; }
            set { base.ScanResolution = value; }
        }

        #endregion
    }
}
