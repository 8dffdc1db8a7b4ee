using System;
using System.Collections.Generic;
using System.Windows.Forms;
using NorleNo.Extensions.Common;

namespace CapSense.Tabs
{
    public class CyTabBase : UserControl
    {
        protected readonly CyParameters m_parameters;
        protected CySettings m_settings;
        protected CyWidgetData m_widgets;
        protected CyToolQuery m_toolQuery;
        protected CyClockQuery m_clockQuery;

        private readonly ErrorProvider m_errorProvider;
        private readonly ErrorProvider m_warningProvider;
        /// <summary>
        /// Common tab base class constructor. This one is used for the designer's sake only. Do not use for any other purposes.
        /// </summary>
        protected CyTabBase()
        {
            // Errors and warnings use separate providers so a field can show both icons, and
            // clearing one never clears the other.
            m_errorProvider = new ErrorProvider();
            m_errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            m_errorProvider.Tag = "ErrorProvider";
            m_warningProvider = new ErrorProvider();
            m_warningProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            m_warningProvider.Tag = "WarningProvider";
            // Only the warning provider gets a custom icon; the error provider keeps the default
            // error icon.
            m_warningProvider.Icon = Images.WarningIcon;
        }

        /// <summary>
        /// Common tab base class constructor
        /// </summary>
        /// <param name="parameters">Configuration parameters instance</param>
        protected CyTabBase(CyParameters parameters) : this()
        {
            m_parameters = parameters;
            m_settings = m_parameters.Settings;
            m_widgets = m_parameters.Widgets;
            m_toolQuery = m_parameters.ToolQuery;
            m_clockQuery = m_parameters.ClockQuery;
            AutoScroll = true;
            Dock = DockStyle.Fill;

            // Subscribe to various events
            m_parameters.ParamsImported += m_parameters_ParamsImported;
            m_parameters.DesignUpdated += m_parameters_DesignUpdated;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribing matters because the parameters object can outlive this page;
                // otherwise it would keep the disposed page alive and still call its handlers.
                m_parameters.ParamsImported -= m_parameters_ParamsImported;
                m_parameters.DesignUpdated -= m_parameters_DesignUpdated;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Pages override this to refresh their controls; the base does nothing.
        /// </summary>
        public virtual void UpdateUI()
        {
        }

        /// <summary>
        /// Shared handler that pages attach to parameter events to trigger UpdateUI.
        /// </summary>
        protected void m_parameters_UpdateUI(object sender, EventArgs e)
        {
            UpdateUI();
        }

        /// <summary>
        /// Settings and widgets are replaced on import, so cached references must be refreshed here
        /// or the page would keep editing the stale objects.
        /// </summary>
        private void m_parameters_ParamsImported(object sender, EventArgs e)
        {
            m_settings = m_parameters.Settings;
            m_widgets = m_parameters.Widgets;
        }

        /// <summary>
        /// Tool and clock queries are replaced when the design changes; refreshing keeps later
        /// checks against the current design.
        /// </summary>
        private void m_parameters_DesignUpdated(object sender, EventArgs e)
        {
            m_toolQuery = m_parameters.ToolQuery;
            m_clockQuery = m_parameters.ClockQuery;
        }

        protected void SetError(Control ctl, string errMsg)
        {
            m_errorProvider.SetError(ctl, errMsg);
        }

        protected void SetError(Control ctl, CyCustErr err)
        {
            SetError(ctl, err.IsOk ? string.Empty : err.Message);
        }

        /// <summary>
        /// When the control is disabled the message is discarded and any old error is cleared, so
        /// the final check cannot report a field the user cannot edit.
        /// </summary>
        public void SetErrorSmart(Control control, string message)
        {
            if (!control.Enabled)
            {
                m_errorProvider.SetError(control, string.Empty);
                return;
            }

            m_errorProvider.SetError(control, message);
        }

        public void SetErrorSmart(Control control, CyCustErr err)
        {
            SetErrorSmart(control, err.IsOk ? string.Empty : err.Message);
        }

        protected void SetWarning(Control ctl, CyCustErr err)
        {
            m_warningProvider.SetError(ctl, err.IsOk ? string.Empty : err.Message);
        }

        public string GetError(Control ctl)
        {
            return m_errorProvider.GetError(ctl);
        }

        protected void SetErrorIconAlignment(Control ctl, ErrorIconAlignment iconAlignment)
        {
            m_errorProvider.SetIconAlignment(ctl, iconAlignment);
        }

        /// <summary>
        /// Used to short-circuit the control validation
        /// </summary>
        /// <param name="errMsgPrefix">Error message prefix (tab header name)</param>
        /// <returns>Error list</returns>
        public virtual IEnumerable<CyCustErr> CheckControlsForErrors(string errMsgPrefix)
        {
            return CheckControlsForErrors(Controls, errMsgPrefix);
        }

        /// <summary>
        /// Walks the tree depth-first and yields lazily, so errors surface only as the caller
        /// enumerates. Disabled controls are skipped together with all their children, so an error
        /// left on a disabled panel's child is never reported.
        /// </summary>
        private IEnumerable<CyCustErr> CheckControlsForErrors(Control.ControlCollection controls, string errMsgPrefix)
        {
            // Short-circuit the control validation process. The default one will display the control tooltip in case of error.
            if (m_errorProvider != null)
            {
                // A copy: Mono's ErrorProvider.GetError adds its icon control beside the one it is
                // asked about, which would extend the collection being walked without end.
                Control[] walked = new Control[controls.Count];
                controls.CopyTo(walked, 0);
                foreach (Control ctl in walked)
                {
                    // A disabled control contributes nothing here even if its error text was set
                    // earlier; SetErrorSmart clears such text instead.
                    if (!ctl.Enabled)
                        continue;

                    var err = m_errorProvider.GetError(ctl);
                    if (!string.IsNullOrEmpty(err))
                    {
                        // Each message is prefixed with the tab name, e.g. prefix "General" and
                        // error "Out of range" give "General tab: Out of range".
                        yield return new CyCustErr("{0} tab: {1}", errMsgPrefix, err);
                    }

                    var dataGridView = ctl as DataGridView;
                    if (dataGridView != null)
                    {
                        foreach (var dataViewError in CheckDataGridViewForErrors(dataGridView, errMsgPrefix))
                            yield return dataViewError;
                    }
                    // loop through all controls inside each control too
                    if (ctl.Controls.Count > 0)
                        foreach (var err1 in CheckControlsForErrors(ctl.Controls, errMsgPrefix))
                            yield return err1;
                }
            }
        }

        /// <summary>
        /// Only cell error text is read; row-level error text of the grid is not collected.
        /// </summary>
        private static IEnumerable<CyCustErr> CheckDataGridViewForErrors(DataGridView dgv, string errMsgPrefix)
        {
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
        /// Common function to check if the string in the numeric text box is a valid double value and it's in the specified range
        /// </summary>
        /// <param name="num">Numeric text box</param>
        /// <param name="min">Min value</param>
        /// <param name="max">Max value</param>
        /// <param name="paramName">Text box description to be shown in the error message, if the input is not in the range</param>
        /// <returns>Result status</returns>
        protected bool ValidateNumeric(NumericUpDown num, double min, double max, string paramName)
        {
            // The range check reads the raw Text rather than Value, because NumericUpDown clamps
            // Value and would hide an out-of-range entry.
            var dVal = CyUtils.ValidateDoubleString(num.Text, min, max);

            // An empty message clears the icon when the value is valid.
            var errMsg = dVal ? "" : string.Format(Resources.RangeErrorFmt, paramName, min, max);
            SetError(num, errMsg);

            return dVal;
        }

        protected void FilterDigits(object sender, KeyPressEventArgs e)
        {
            // sender unused, but required by event handler signature
            char c = e.KeyChar;
            // Control characters pass so that Backspace and clipboard shortcuts keep working.
            if (!(char.IsControl(c) || char.IsDigit(c)))
            {
                e.Handled = true;
            }
        }

        protected void FilterFloatingNumbers(object sender, KeyPressEventArgs e)
        {
            // The decimal point is accepted at any position and any number of times; whether the
            // text is a valid number is left to later validation.
            if (e.KeyChar != '.')
            {
                FilterDigits(sender, e);
            }
        }
    }
}
