using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

namespace LIN_v5_0
{
    /*******************************************************************/
    //******This Class is inherited by the Parameters editing tabs*****
    //******Functions that are common to all the tabs could *****
    //******be accommodated in this class *******//
    /*******************************************************************/

    public class CyParamEditTemplate : UserControl, ICyParamEditingControl
    {
        ///Instance of the param
        public GarlaBexParameters m_parameters;
        ///Instance of the LIN prpoperties class
        public GarlaBexProperties m_linProperties;
        /// <summary>
        /// Each derived tab overrides this. GetErrors matches it against the committed parameter's
        /// TabName, and UpdateTabFromProperties matches it against the requested name, so it must
        /// equal those strings exactly.
        /// </summary>
        public virtual string TabName
        {
            get
            {
                return "Empty";
            }
        }
        #region Private_Value_Members
        /// <summary>
        /// One provider per tab. CheckControlForErrors reads errors back from this same instance,
        /// so errors set on any other provider are never reported.
        /// </summary>
        protected ErrorProvider m_errorProvider = null;
        #endregion

        #region CONSTRUCTORS
        /// <summary>
        /// The provider never blinks, so an input error stays visibly marked until the tab clears
        /// it.
        /// </summary>
        public CyParamEditTemplate()
        {
            m_errorProvider = new ErrorProvider();
            m_errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;

            //**strech the control to the entire size of the parent when loaded**//
            this.Load += new EventHandler(CyParamEditTemplate_Load);

        }
        #endregion

        /// <summary>
        /// The tab fills its parent only when RUN_MODE is set. With the flag off, the control keeps
        /// its own size.
        /// </summary>
        private void CyParamEditTemplate_Load(object sender, EventArgs e)
        {
            if (RUN_MODE)
                this.Dock = DockStyle.Fill;
        }
        /// <summary>
        /// Catch the ENTER key behavior and direct the focus to the next control, as defined by the tab order
        /// <param name="msg">The reference of a Windows Message structure,read-only</param>
        /// <param name="keyData">One of the enumeration members that specifies a keyboard key with possible modifier key flags that are the logical result of using the bitwise OR operator to combine the key code and modifiers</param>
        /// <returns>true if the key is preprocessed; otherwise, false</returns>
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Only a bare Enter is caught. Enter with any modifier does not equal Keys.Return and
            // falls through to the base handling.
            if (keyData == (Keys.Return))
            {
                // Sending a TAB moves focus along the tab order. Returning true keeps Enter from
                // reaching the focused control.
                SendKeys.Send("{TAB}");

                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        public virtual void UpdateFromProperties()
        {
        }

        public virtual void UpdateProperties()
        {
        }

        #region ICyParamEditingControl Members

        public Control DisplayControl
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Walks the whole control tree depth first. Each non-empty provider error on any control,
        /// nested or not, becomes one CyCustErr, so errors come out in control-collection order.
        /// </summary>
        private List<CyCustErr> CheckControlForErrors(Control.ControlCollection controls)
        {
            string error = string.Empty;
            List<CyCustErr> errors = new List<CyCustErr>();
            // A copy: Mono's ErrorProvider.GetError adds its icon control beside the one it is
            // asked about, which would extend the collection being walked without end.
            Control[] walked = new Control[controls.Count];
            controls.CopyTo(walked, 0);
            foreach (Control c in walked)
            {
                error = m_errorProvider.GetError(c);
                if (!string.IsNullOrEmpty(error))
                    errors.Add(new CyCustErr(error));

                if (c.Controls.Count > 0)
                    errors.AddRange(CheckControlForErrors(c.Controls));
            }

            return errors;
        }

        /// <summary>
        /// Collects errors in three groups, in this order: provider errors from the tab's controls,
        /// then the General tab's required-entry checks, then the committed-parameter errors that
        /// belong to this tab.
        /// </summary>
        public IEnumerable<CyCustErr> GetErrors()
        {
            List<CyCustErr> errors = new List<CyCustErr>();

            errors.AddRange(CheckControlForErrors(this.Controls));

            //
            // Check the general tab's user entered settings.
            //
            if (m_parameters != null && m_parameters.m_inst != null)
            {
                // The user-entered settings check runs only on the General tab, so those errors
                // are listed once and not on every tab.
                if (TabName == "General")
                {
                    List<string> requiredErrors;
                    if (!m_parameters.m_generalTab.CheckUserEnteredSettings(out requiredErrors, false))
                    {
                        for (int countOfErrors = 0; countOfErrors < requiredErrors.Count; countOfErrors++)
                        {
                            errors.Add(new CyCustErr(requiredErrors[countOfErrors]));
                        }
                    }
                }
            }

            //
            // Check comp param error list.
            //
            foreach (string paramName in m_parameters.m_instQuery.GetParamNames())
            {
                // A parameter's errors are reported only on the tab whose TabName matches the
                // parameter's tab name, so each error shows on a single tab.
                CyCompDevParam param = m_parameters.m_instQuery.GetCommittedParam(paramName);
                if (param.TabName.Equals(TabName))
                {
                    if (param.ErrorCount > 0)
                    {
                        foreach (string errorString in param.Errors)
                        {
                            errors.Add(new CyCustErr(errorString));
                        }
                    }
                }
            }

            return errors;
        }

        #endregion

        public static bool RUN_MODE = false;
    }
}
