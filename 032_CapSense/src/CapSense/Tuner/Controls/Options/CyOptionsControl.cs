using System.Windows.Forms;
using CapSense.Tuner.Preferences;
using CapSense.Tuner.Preferences.Options;

namespace CapSense.Tuner.Controls.Options
{
    /// <summary>
    /// Base for pages of the options dialog. Derived pages override RestoreDefaults and
    /// Preferences. AutoScroll lets a page taller than the dialog scroll instead of being cut off.
    /// </summary>
    public class CyOptionsControl : UserControl
    {
        #region Constructors

        public CyOptionsControl()
        {
            AutoScroll = true; // set scroll support
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// This method is called when user clicks Restore Defaults button in options dialog
        /// Override this method in derived classes to restore default settings of the control
        /// </summary>
        public virtual void RestoreDefaults()
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets and sets preferences object of the control
        /// Override this property in derived classes to return and set control-specific preference
        /// </summary>
        public virtual CyOptionsPreferencesBase Preferences { get; set; }

        #endregion
    }
}
