using System.Collections.Generic;
using System.Windows.Forms;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using NorleNo.Toolkit.TableView_v1;
using System.Collections;
using System;

namespace BLE_PDL_v2_10
{
    /// <summary>
    /// Base page for one configuration tab. Tabs built through the parameterless constructor have
    /// no parameters or error provider, so the error and dispose members assume the parameters
    /// constructor was used.
    /// </summary>
    public class CyEditingWrapperControl : UserControl, ICyParamEditingControl
	{
        #region Members

        protected CyParameters m_parameters;
        protected ErrorProvider m_errorProvider;

        #endregion

        #region TabName property

        /// <summary>
        /// Must match the tab name stored on each parameter; GetErrors only reports parameters
        /// whose tab name equals this value.
        /// </summary>
        public virtual string TabName
        {
            get
            {
                return string.Empty;
            }
        }

        #endregion

        #region CyEditingWrapper(Parameters) constructor

        /// <summary>
        /// Leaves the parameters and error provider null, so GetErrors and the control checks would
        /// throw on an instance made this way.
        /// </summary>
        protected CyEditingWrapperControl()
        {
        }

        public CyEditingWrapperControl(CyParameters parameters)
        {
            m_parameters = parameters;

            m_errorProvider = new ErrorProvider();
            // Errors stay shown steadily instead of flashing each time they are set.
            m_errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;

            // Setup defaults.
            AutoScroll = true;

            this.Dock = DockStyle.Fill;
        }
        #endregion

        #region ICyParamEditingControl implementation

        /// <summary>
        /// Returns the reference to the user control (this).
        /// </summary>
        public System.Windows.Forms.Control DisplayControl
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Collects the errors from each individual tab and passes them to the
        /// customizer when it asks for the updated error list.
        /// </summary>
        public virtual IEnumerable<CyCustErr> GetErrors()
        {
            List<CyCustErr> errs = new List<CyCustErr>();
            // With no instance query there are no committed parameters to read, so the list comes
            // back empty.
            if (m_parameters.InstQuery != null)
            {
                // Query dependency errors from each of the parameters
                foreach (string name in m_parameters.InstQuery.GetParamNames())
                {
                    // get individual parameter
                    CyCompDevParam param = m_parameters.InstQuery.GetCommittedParam(name);

                    // get errors for parameter if it was part of the tab we are using
                    if (param.TabName.Equals(TabName) && param.ErrorCount > 0)
                    {
                        foreach (string err in param.Errors)
                        {
                            errs.Add(new CyCustErr(err));
                        }
                    }
                }
            }

            return errs;
        }

        /// <summary>
        /// Iterates through a list of controls and returns any errors that were found in the list.
        /// </summary>
        /// <param name="controls">Controls to check for errors.</param>
        /// <returns>List of errors.</returns>
        public List<CyCustErr> CheckControlForErrors(Control.ControlCollection controls)
        {
            // A control's error text is reported only while it is visible and enabled, so errors
            // on hidden or disabled fields do not block the customizer.
            string err = string.Empty;

            List<CyCustErr> errs = new List<CyCustErr>();
            foreach (Control c in controls)
            {
                err = m_errorProvider.GetError(c);
                if (!string.IsNullOrEmpty(err) && c.Visible && c.Enabled)
                {
                    errs.Add(new CyCustErr(err));
                }

                // checking TableViews
                if (c is CyTableView<CyTableViewCellSelector>)
                {
                    errs.AddRange(CheckTableViewForErrors((CyTableView<CyTableViewCellSelector>)c));
                }

                // recurse to check for child control errors as well
                if (c.Controls.Count > 0)
                {
                    errs.AddRange(CheckControlForErrors(c.Controls));
                }
            }

            return errs;
        }

        /// <summary>
        /// Iterate through a table view looking for errors.
        /// </summary>
        /// <param name="table">TableView to check.</param>
        /// <returns>List of errors.</returns>
        private static List<CyCustErr> CheckTableViewForErrors(CyTableView<CyTableViewCellSelector> table)
        {
            string err = string.Empty;

            List<CyCustErr> errs = new List<CyCustErr>();
            List<CyTableViewCell> cells = new List<CyTableViewCell>(table.GetAllCells());
            for (int i = 0; i < cells.Count; i++ )
            {
                err = cells[i].ErrorText;
                // Cells whose error type is not Error are left out, so only real errors are
                // returned from tables.
                if (!string.IsNullOrEmpty(err) && cells[i].ErrorType == CyTableViewCell.CyErrType.Error)
                {
                    errs.Add(new CyCustErr(err));
                }
            }

            return errs;
        }

        /// <summary>
        /// Iterates through a list of controls and returns any that had errors 
        /// associated with them.
        /// </summary>
        /// <param name="controls">Controls to check for errors.</param>
        /// <returns>List of controls that had errors.</returns>
        public List<Control> GetControlsWithErrors(Control.ControlCollection controls)
        {
            List<Control> cntrls = new List<Control>();
            foreach (Control c in controls)
            {
                if (!string.IsNullOrEmpty(m_errorProvider.GetError(c)))
                {
                    cntrls.Add(c);
                }

                // recurse to check for child control errors as well
                if (c.Controls.Count > 0)
                {
                    cntrls.AddRange(GetControlsWithErrors(c.Controls));
                }
            }

            return cntrls;
        }

        /// <summary>
        /// Retrieves the error associated with a control on the current form
        /// provided the control has an error associated with it.
        /// </summary>
        /// <param name="control">The control to retreive the associated error for.</param>
        /// <returns>The associated error message.</returns>
        public string GetControlError(Control control)
        {
            return m_errorProvider.GetError(control);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The error provider is null when the parameterless constructor was used.
                if (m_errorProvider != null)
                {
                    m_errorProvider.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        public virtual void UpdateUI()
        {
        }
        #endregion
    }
}
