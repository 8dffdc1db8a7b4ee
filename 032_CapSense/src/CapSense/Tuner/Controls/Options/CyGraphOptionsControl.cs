/*
 * Edits the series thickness of a CyGraphPreferences through a numeric box limited to 1 to 3.
 * UpdateUI copies the stored value into the box, and the box's ValueChanged handler copies user
 * edits back into the same object.
 */
using System;
using System.Windows.Forms;
using CapSense.Tuner.Preferences.Options;

namespace CapSense.Tuner.Controls.Options
{
    public partial class CyGraphOptionsControl : CyOptionsControl
    {
        #region Private Members

        private CyGraphPreferences m_preferences;

        #endregion

        #region Constructors

        public CyGraphOptionsControl()
        {
            InitializeComponent();
            m_preferences = new CyGraphPreferences();
            UpdateUI();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets and sets preferences object of the control
        /// </summary>
        public override CyOptionsPreferencesBase Preferences 
        { 
            get
            {
                return m_preferences;
            }

            set
            {
                // Any value that is not a CyGraphPreferences becomes null through the as cast.
                m_preferences = value as CyGraphPreferences;
                UpdateUI();
            } 
        }

        /// <summary>
        /// Sets default values to all preferences and updates UI
        /// </summary>
        public override void RestoreDefaults()
        {
            CyGraphPreferences defaultPreferences = new CyGraphPreferences();
            // Only the thickness is copied, and the current object is changed in place rather than
            // replaced, so whoever holds it sees the default.
            m_preferences.SeriesThickness = defaultPreferences.SeriesThickness;
            UpdateUI();
        }

        #endregion

        #region Event Handlers

        private void m_numSeriesThickness_ValueChanged(object sender, EventArgs e)
        {
            m_preferences.SeriesThickness = (int)m_numSeriesThickness.Value;
        }

        #endregion

        #region Private Methods

        private void UpdateUI()
        {
            // Setting Value outside the box's 1 to 3 range throws ArgumentOutOfRangeException, and
            // a changed value raises ValueChanged, which writes the same number back.
            m_numSeriesThickness.Value = m_preferences.SeriesThickness;
        }

        #endregion
    }
}
