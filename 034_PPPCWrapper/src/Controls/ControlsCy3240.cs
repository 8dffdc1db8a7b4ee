using System.Collections.Generic;
using System.Windows.Forms;

namespace PP_PC_Wrapper.Controls
{
    /// <summary>
    /// Settings page of the I2C bridge ("Bridge" ports): speed and power.
    /// </summary>
    public class ControlsCy3240 : Form
    {
        private List<IControlAdapter> m_controlAdapter;

        public Panel ctrl_CY3240_I2C;
        public RadioButton rb400K, rb100K, rb50K;
        public RadioButton rb50V, rb33V, rbExt;

        public ControlsCy3240()
        {
            ctrl_CY3240_I2C = ControlsLayout.Page(this, "ctrl_CY3240_I2C");
            Control speed = ControlsLayout.Group(ctrl_CY3240_I2C, "I2C speed");
            rb400K = ControlsLayout.Radio(speed, "rb400K", "400 kHz", "400000");
            rb100K = ControlsLayout.Radio(speed, "rb100K", "100 kHz", "100000", true);
            rb50K = ControlsLayout.Radio(speed, "rb50K", "50 kHz", "50000");
            Control power = ControlsLayout.Group(ctrl_CY3240_I2C, "Power");
            rb50V = ControlsLayout.Radio(power, "rb50V", "5.0 V", "5000");
            rb33V = ControlsLayout.Radio(power, "rb33V", "3.3 V", "3300", true);
            rbExt = ControlsLayout.Radio(power, "rbExt", "External", "0");
        }

        /// <summary>
        /// A new page with the selections of an existing one.
        /// </summary>
        public ControlsCy3240(ControlsCy3240 oldControl) : this()
        {
            ControlsLayout.CopyState(this, oldControl);
        }

        //returns list of "controls" adapters which abstracts the interface between the form controls and the programmer
        public List<IControlAdapter> GetAllControls()
        {
            return m_controlAdapter ?? (m_controlAdapter = new List<IControlAdapter> { new AdapterCy3240I2C(this) });
        }
    }
}
