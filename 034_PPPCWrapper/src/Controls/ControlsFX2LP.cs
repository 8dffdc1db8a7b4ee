using System.Collections.Generic;
using System.Windows.Forms;

namespace PP_PC_Wrapper.Controls
{
    /// <summary>
    /// Settings page of FX2LP probes: SWD with reset acquire at 3.3 V.
    /// </summary>
    public class ControlsFX2LP : Form
    {
        private List<IControlAdapter> m_controlAdapter;

        public Panel ctrl_FX2LP_SWD;
        public RadioButton rbReset_SWD, rb33V_SWD;

        public ControlsFX2LP()
        {
            ctrl_FX2LP_SWD = ControlsLayout.Page(this, "ctrl_FX2LP_SWD");
            rbReset_SWD = ControlsLayout.Radio(ControlsLayout.Group(ctrl_FX2LP_SWD, "Acquire mode"), "rbReset_SWD", "Reset", "Reset", true);
            rb33V_SWD = ControlsLayout.Radio(ControlsLayout.Group(ctrl_FX2LP_SWD, "Power"), "rb33V_SWD", "3.3 V", "3300", true);
        }

        /// <summary>
        /// A new page with the selections of an existing one.
        /// </summary>
        public ControlsFX2LP(ControlsFX2LP oldControl) : this()
        {
            ControlsLayout.CopyState(this, oldControl);
        }

        //returns list of "controls" adapters which abstracts the interface between the form controls and the programmer
        public List<IControlAdapter> GetAllControls(string portType)
        {
            return m_controlAdapter ?? (m_controlAdapter = new List<IControlAdapter> { new AdapterFX2LPSWD(this, portType) });
        }
    }
}
