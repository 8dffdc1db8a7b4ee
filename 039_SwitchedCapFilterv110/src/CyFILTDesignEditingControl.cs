/*
 * Wraps the filter design control in a fill-docked panel so the host's tabbed parameter editor can
 * show it as a custom page.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Common;
using Steema.TeeChart;
using SwitchedCapFilter_v1_10.Controller;

namespace SwitchedCapFilter_v1_10
{
    class CyFILTDesignEditingControl : ICyParamEditingControl
    {
        #region Private Members
        private Panel m_panel = new Panel();
        #endregion

        public CyFILTDesignEditingControl(CyFILTDesignControl control)
        {
            m_panel.Dock = DockStyle.Fill;
            control.Dock = DockStyle.Fill;
            m_panel.Controls.Add(control);
        }
        
        #region ICyParamEditingControl Members

        Control ICyParamEditingControl.DisplayControl
        {
            get { return m_panel; }
        }

        IEnumerable<CyCustErr> ICyParamEditingControl.GetErrors()
        {
            // The cast relies on the design control being the panel's only child, as added by the
            // constructor.
            List<CyCustErr> result = ((CyFILTDesignControl)m_panel.Controls[0]).GetErrors();

            if (result.Count != 0)
            {
                // Keeps the first error for each distinct message, so repeated messages appear
                // once.
                result = result.GroupBy(i => i.Message).Select(g => g.First()).ToList();
            }

            return result;
        }

        #endregion
    }
}
