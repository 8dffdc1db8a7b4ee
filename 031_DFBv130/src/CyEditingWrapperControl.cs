using System;
using System.Collections.Generic;
using System.Windows.Forms;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

namespace DFB_v1_30
{
    /// <summary>
    /// Base of the editor's custom pages: the page control the tabbed editor shows, reporting the
    /// errors of the parameters on the page whose TabName it carries.
    /// </summary>
    public class CyEditingWrapperControl : UserControl, ICyParamEditingControl
    {
        /// <summary>Set while the pages run in the host's editor (EditParams).</summary>
        public static bool RUN_MODE;

        protected CyParameters m_parameters;

        public virtual string TabName
        {
            get { return String.Empty; }
        }

        public CyEditingWrapperControl()
        {
            this.Dock = DockStyle.Fill;
        }

        public Control DisplayControl
        {
            get { return this; }
        }

        /// <summary>The committed errors of the parameters that belong to this page.</summary>
        public virtual IEnumerable<CyCustErr> GetErrors()
        {
            List<CyCustErr> errs = new List<CyCustErr>();
            ICyInstQuery_v1 query = m_parameters == null ? null : m_parameters.m_edit;
            if (query != null)
            {
                foreach (String name in query.GetParamNames())
                {
                    CyCompDevParam param = query.GetCommittedParam(name);
                    if (param.TabName == TabName && param.ErrorCount > 0)
                    {
                        foreach (String err in param.Errors)
                        {
                            errs.Add(new CyCustErr(err));
                        }
                    }
                }
            }
            return errs;
        }
    }
}
