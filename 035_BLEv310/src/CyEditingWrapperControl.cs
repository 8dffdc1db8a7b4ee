/*
 * Base class for the parameter editor tabs. It holds the shared parameter object and an error
 * provider, and it returns itself as the control to display. Errors are gathered in two ways.
 * GetErrors reads errors from committed parameters whose tab name equals this tab's TabName.
 * CheckControlForErrors walks the child controls and table view cells. Derived tabs override
 * TabName and pass the parameters to the public constructor.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using NorleNo.Extensions.Gde;
using NorleNo.Toolkit.TableView_v1;
using NorleNo.Extensions.Common;

namespace BLE_v3_10
{
    public class CyEditingWrapperControl : UserControl, ICyParamEditingControl
    {
        protected CyParameters m_parameters;
        protected ErrorProvider m_errorProvider;

        public virtual string TabName
        {
            get { return String.Empty; }
        }

        /// <summary>
        /// Leaves m_parameters and m_errorProvider null, so GetErrors and CheckControlForErrors
        /// must not be called on an instance built this way.
        /// </summary>
        protected CyEditingWrapperControl()
        { }

        public CyEditingWrapperControl(CyParameters parameters)
        {
            m_parameters = parameters;
            m_errorProvider = new ErrorProvider();
            // The error icon stays on without blinking.
            m_errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            this.AutoScroll = true;
            this.Dock = DockStyle.Fill;
        }

        #region ICyParamEditingControl Members

        public Control DisplayControl
        {
            get { return this; }
        }

        /// <summary>
        /// Reads only committed parameter values. Each error string of a matching parameter becomes
        /// one CyCustErr, and a null InstQuery gives an empty list.
        /// </summary>
        public virtual IEnumerable<CyCustErr> GetErrors()
        {
            List<CyCustErr> errs = new List<CyCustErr>();
            if (m_parameters.InstQuery != null)
            {
                foreach (String pn in m_parameters.InstQuery.GetParamNames())
                {
                    CyCompDevParam cdp = m_parameters.InstQuery.GetCommittedParam(pn);
                    if (cdp.TabName.Equals(this.TabName) && cdp.ErrorCount > 0)
                    {
                        foreach (String err in cdp.Errors)
                        {
                            errs.Add(new CyCustErr(err));
                        }
                    }
                }
            }
            return errs;
        }

        /// <summary>
        /// Walks depth first. For each control it takes the error provider's text, then cell errors
        /// if the control is a table view, then the errors of the control's own children.
        /// </summary>
        protected List<CyCustErr> CheckControlForErrors(Control.ControlCollection controls)
        {
            String errstr = String.Empty;
            List<CyCustErr> errcusterrlist = new List<CyCustErr>();

            // A copy: Mono's ErrorProvider.GetError adds its icon control beside the one it is
            // asked about, which would extend the collection being walked without end.
            Control[] walked = new Control[controls.Count];
            controls.CopyTo(walked, 0);
            foreach (Control c in walked)
            {
                errstr = m_errorProvider.GetError(c);
                if (!String.IsNullOrEmpty(errstr))
                {
                    errcusterrlist.Add(new CyCustErr(errstr));
                }

                // Only this exact generic type is matched, and its child controls are still
                // visited by the recursion below.
                if (c is CyTableView<CyTableViewCellSelector>)
                {
                    errcusterrlist.AddRange(CheckTableViewForErrors((CyTableView<CyTableViewCellSelector>)c));
                }

                if (c.Controls.Count > 0)
                {
                    errcusterrlist.AddRange(CheckControlForErrors(c.Controls));
                }
            }
            return errcusterrlist;
        }

        /// <summary>
        /// Keeps only cells whose ErrorType is Error and whose text is non-empty, so other error
        /// types are ignored.
        /// </summary>
        static List<CyCustErr> CheckTableViewForErrors(CyTableView<CyTableViewCellSelector> table)
        {
            String errstr = String.Empty;
            List<CyCustErr> errcusterrlist = new List<CyCustErr>();
            List<CyTableViewCell> cells = new List<CyTableViewCell>(table.GetAllCells());
            for (int i = 0; i < cells.Count; i++)
            {
                errstr = cells[i].ErrorText;
                if (!String.IsNullOrEmpty(errstr) && cells[i].ErrorType == CyTableViewCell.CyErrType.Error)
                {
                    errcusterrlist.Add(new CyCustErr(errstr));
                }
            }

            return errcusterrlist;
        }

        #endregion

        protected override void Dispose( bool disposing )
        {
            // The null check covers instances made with the parameterless constructor.
            if ( disposing && m_errorProvider != null )
            {
                m_errorProvider.Dispose( );
            }
            base.Dispose( disposing );
        }
    }
}
