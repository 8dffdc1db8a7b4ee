using System;
using System.Collections.Generic;
using System.Windows.Forms;
using NorleNo.Extensions.Common;
using System.Drawing;

namespace CapSense_P4_v3_0.Tabs
{
    /// <summary>
    /// This class extends user control and pre-creates some things related
    /// to the parameters interface.
    /// </summary>
    public class CyTabBase : UserControl
    {
        #region Protected properties and constructors

        /// <summary>
        /// Holds application level parameters and settings.
        /// </summary>
        protected readonly CyParameters m_parameters;

        /// <summary>
        /// Holds instance level settings like total channels, total sensors, enable sense 5,
        /// enable adc, etc.
        /// </summary>
        protected CySettings m_settings;

        /// <summary>
        /// Use this widget data class to get current widget states based on the settings.
        /// </summary>
        protected CyWidgetData m_widgets;

        /// <summary>
        /// Holds tool level queries, like total sensors, total channels in a design, etc.
        /// </summary>
        protected ICyToolQuery m_toolQuery;

        /// <summary>
        /// Holds tool clock data and querries based on what clocks are in the design.
        /// </summary>
        protected CyClockQuery m_clockQuery;


        /// <summary>
        /// This constructor is required for the designer to work.
        /// </summary>
        protected CyTabBase()
            : base()
        {
            // setup error provider
            m_errorProvider = new ErrorProvider();
            // The icon stays steady so several tabs showing errors at once do not flash while the
            // user edits.
            m_errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            m_errorProvider.Tag = "ErrorProvider";
        }

        /// <summary>
        /// This constructor is the main constructor for all of the QT tab user controls.
        /// It adds the application level parameters.
        /// </summary>
        /// <param name="parameters">The parameters object.</param>
        protected CyTabBase(CyParameters parameters)
            : this()
        {
            // The other members are cached copies of these references, so they go stale unless the
            // ParamsImported and DesignUpdated handlers refresh them.
            m_parameters = parameters;
            m_settings = m_parameters.Settings;
            m_widgets = m_parameters.Widgets;
            m_toolQuery = m_parameters.ToolQuery;
            m_clockQuery = m_parameters.ClockQuery;

            // common settings
            AutoScroll = true;
            // Fill lets the page take the whole tab area, and AutoScroll keeps controls reachable
            // when that area is smaller than the layout.
            Dock = DockStyle.Fill;

            // add event handlers
            m_parameters.ParamsImported += m_parameters_ParamsImported;
            // These subscriptions keep this control reachable from the parameters object, so
            // Dispose must remove them or a closed page keeps receiving events.
            m_parameters.DesignUpdated += m_parameters_DesignUpdated;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            // Unhooking only on the disposing path matches the pattern: during finalization the
            // parameters object may already be gone.
            if (disposing)
            {
                // remove event handler
                m_parameters.ParamsImported -= m_parameters_ParamsImported;
                m_parameters.DesignUpdated -= m_parameters_DesignUpdated;
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Public methods
        /// <summary>
        /// The overridable method that updates the UI for each tab.
        /// </summary>
        public virtual void UpdateUI()
        {
            // nothing special here
        }
        #endregion

        #region Protected methods
        /// <summary>
        /// A convenience method that derived classes can use to update
        /// their UI when the application level parameters are updated.
        /// </summary>
        /// <param name="sender">Object that fires this event.</param>
        /// <param name="e">The event arguments.</param>
        protected void m_parameters_UpdateUI(object sender, EventArgs e)
        {
            UpdateUI();
        }

        /// <summary>
        /// Sets the error icon/image used by the error provider.
        /// </summary>
        /// <param name="icon">The icon to use.</param>
        protected void SetErrorIcon(Icon icon)
        {
            m_errorProvider.Icon = icon;
        }

        /// <summary>
        /// Sets the error for the given control to the specified message.
        /// </summary>
        /// <param name="ctl">The control to set the error for.</param>
        /// <param name="errMsg">The error message.</param>
        protected void SetError(Control ctl, string errMsg)
        {
            m_errorProvider.SetError(ctl, errMsg);
        }

        /// <summary>
        /// Sets the error for the given control based on the custom error.
        /// </summary>
        /// <param name="ctl">The control to set the error for.</param>
        /// <param name="err">The custom error to use.</param>
        protected void SetError(Control ctl, CyCustErr err)
        {
            // An empty message clears the icon, so an OK result removes any earlier error from the
            // control.
            SetError(ctl, err.IsOk ? string.Empty : err.Message);
        }

        /// <summary>
        /// Gets the current error for the given control. If there is not current error
        /// an empty string will be returned.
        /// </summary>
        /// <param name="ctl">The control to get the error for.</param>
        /// <returns>The current error message.</returns>
        public string GetError(Control ctl)
        {
            return m_errorProvider.GetError(ctl);
        }

        /// <summary>
        /// This method checks all of the controls at the top level within this user
        /// control for any errors. If an error exists a customer error will be 
        /// returned.
        /// </summary>
        /// <param name="errMsgPrefix">Prefix error messages with this value. Usually a tab name, etc.</param>
        /// <returns>0 or more custom error objects</returns>
        public virtual IEnumerable<CyCustErr> CheckControlsForErrors(string errMsgPrefix)
        {
            return CheckControlsForErrors(Controls, errMsgPrefix);
        }
        #endregion

        #region Private methods
        /// <summary>
        /// This method checks all of the controls in the given control collection
        /// for any errors.
        /// </summary>
        /// <param name="controls">A control collection.</param>
        /// <param name="errMsgPrefix">Prefix error messages with this value. Usually a tab name, etc.</param>
        /// <returns>0 or more custom error objects</returns>
        private IEnumerable<CyCustErr> CheckControlsForErrors(Control.ControlCollection controls, string errMsgPrefix)
        {
            // The parameterless constructor always creates the provider, so this check only
            // matters if a derived class bypasses it.
            if (m_errorProvider != null)
            {
                foreach (Control ctl in controls)
                {
                    // we don't care if the control is not enabled
                    if (ctl.Enabled)
                    {
                        string errMsg = m_errorProvider.GetError(ctl);
                        if (!string.IsNullOrEmpty(errMsg))
                        {
                            // Each message is prefixed with the tab name, so a "Scan" prefix and
                            // "Out of range" give "Scan tab: Out of range".
                            yield return new CyCustErr("{0} tab: {1}", errMsgPrefix, errMsg);
                        }

                        // if it's a data grid view - we might have cell errors
                        DataGridView dgv = ctl as DataGridView;
                        if (dgv != null)
                        {
                            foreach (CyCustErr err in CheckDataGridViewForErrors(dgv, errMsgPrefix))
                            {
                                yield return err;
                            }
                        }

                        // Containers such as group boxes hold their own errors, so nesting is
                        // walked to any depth.
                        if (ctl.Controls.Count > 0)
                        {
                            // recurse through all controls
                            foreach (CyCustErr err in CheckControlsForErrors(ctl.Controls, errMsgPrefix))
                            {
                                yield return err;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method checks a data grid view for cell errors.
        /// </summary>
        /// <param name="dgv">A data grid view.</param>
        /// <param name="errMsgPrefix">Prefix error messages with this value. Usually a tab name, etc.</param>
        /// <returns>0 or more custom error objects</returns>
        private static IEnumerable<CyCustErr> CheckDataGridViewForErrors(DataGridView dgv, string errMsgPrefix)
        {
            // Grid cells are not controls, so their ErrorText must be read separately from the
            // error provider.
            foreach (DataGridViewRow row in dgv.Rows)
            {
                foreach (DataGridViewCell cell in row.Cells)
                {
                    if (!string.IsNullOrEmpty(cell.ErrorText))
                    {
                        yield return new CyCustErr("{0} tab: {1}", errMsgPrefix, cell.ErrorText);
                    }
                }
            }
        }

        /// <summary>
        /// This method is called when params are imported.
        /// </summary>
        /// <param name="sender">Object that fires this event.</param>
        /// <param name="e">The event arguments.</param>
        private void m_parameters_ParamsImported(object sender, EventArgs e)
        {
            // update settings object
            m_settings = m_parameters.Settings;
            // Import replaces the settings and widget objects, so the cached references must be
            // reassigned, not merely re-read.
            m_widgets = m_parameters.Widgets;
        }

        /// <summary>
        /// This method is called when a new design is loaded.
        /// </summary>
        /// <param name="sender">Object that fires this event.</param>
        /// <param name="e">The event arguments.</param>
        private void m_parameters_DesignUpdated(object sender, EventArgs e)
        {
            // A new design supplies fresh query objects; keeping the old ones would answer for the
            // previous design.
            m_toolQuery = m_parameters.ToolQuery;
            m_clockQuery = m_parameters.ClockQuery;
        }
        #endregion

        #region Member variables
        /// <summary>
        /// The error provider used by all tabs.
        /// </summary>
        private readonly ErrorProvider m_errorProvider;
        #endregion

        protected void FilterDigits(object sender, KeyPressEventArgs e)
        {
            char chr = e.KeyChar;
            // Control characters such as Backspace are let through so editing keys still work in
            // digit-only boxes.
            if (char.IsControl(chr) || char.IsDigit(chr))
            {
                return;
            }
            else
            {
                // Setting Handled drops the keystroke before it reaches the text box.
                e.Handled = true;
            }
        }

        protected void FilterFloatingNumbers(object sender, KeyPressEventArgs e)
        {
            // Any number of dots is accepted, so "1.2.3" can still be typed and must be checked
            // elsewhere.
            if (e.KeyChar == '.')
            {
                return;
            }
            FilterDigits(sender, e);
        }
    }
}
