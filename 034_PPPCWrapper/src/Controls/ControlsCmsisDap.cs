using System.Collections.Generic;
using System.Windows.Forms;

namespace PP_PC_Wrapper.Controls
{
    /// <summary>
    /// Settings page of CMSIS-DAP probes: SWD with reset acquire and external power.
    /// </summary>
    public class ControlsCmsisDap : Form
    {
        private List<IControlAdapter> m_controlAdapter;

        public Panel ctrl_CmsisDap_SWD;
        public RadioButton rbReset_SWD, rbExt_SWD;

        public ControlsCmsisDap()
        {
            ctrl_CmsisDap_SWD = ControlsLayout.Page(this, "ctrl_CmsisDap_SWD");
            rbReset_SWD = ControlsLayout.Radio(ControlsLayout.Group(ctrl_CmsisDap_SWD, "Acquire mode"), "rbReset_SWD", "Reset", "Reset", true);
            rbExt_SWD = ControlsLayout.Radio(ControlsLayout.Group(ctrl_CmsisDap_SWD, "Power"), "rbExt_SWD", "External", "0", true);
        }

        /// <summary>
        /// A new page with the selections of an existing one.
        /// </summary>
        public ControlsCmsisDap(ControlsCmsisDap oldControl) : this()
        {
            ControlsLayout.CopyState(this, oldControl);
        }

        //returns list of "controls" adapters which abstracts the interface between the form controls and the programmer
        public List<IControlAdapter> GetAllControls()
        {
            return m_controlAdapter ?? (m_controlAdapter = new List<IControlAdapter> { new AdapterCmsisDapSWD(this) });
        }
    }
}
