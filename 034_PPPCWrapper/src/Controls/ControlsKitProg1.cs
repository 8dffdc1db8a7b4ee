using System.Collections.Generic;
using System.Windows.Forms;

namespace PP_PC_Wrapper.Controls
{
    /// <summary>
    /// Settings pages of KitProg: I2C speed; SPI frequency, mode, bit order and power; SWD reset
    /// acquire with internal power.
    /// </summary>
    public class ControlsKitProg1 : Form
    {
        private List<IControlAdapter> m_controlAdapter;

        public Panel ctrl_TTBridge_I2C, ctrl_TTBridge_SPI, ctrl_TTBridge_SWD;
        public RadioButton rb400K, rb100K, rb50K, rb1MHz;
        public ComboBox cbFreq;
        public RadioButton rbMode00, rbMode01, rbMode02, rbMode03, rbMSB, rbLSB, rbExt_SPI, rbInt_SPI;
        public RadioButton rbReset_SWD, rbInt_SWD;

        public ControlsKitProg1()
        {
            ctrl_TTBridge_I2C = ControlsLayout.Page(this, "ctrl_TTBridge_I2C");
            ControlsLayout.I2CSpeedGroup(ctrl_TTBridge_I2C, out rb1MHz, out rb400K, out rb100K, out rb50K);

            ctrl_TTBridge_SPI = ControlsLayout.Page(this, "ctrl_TTBridge_SPI");
            ControlsLayout.SpiGroups(ctrl_TTBridge_SPI, out cbFreq, out rbMode00, out rbMode01, out rbMode02, out rbMode03,
                                     out rbMSB, out rbLSB, out rbInt_SPI, out rbExt_SPI);

            ctrl_TTBridge_SWD = ControlsLayout.Page(this, "ctrl_TTBridge_SWD");
            rbReset_SWD = ControlsLayout.Radio(ControlsLayout.Group(ctrl_TTBridge_SWD, "Acquire mode"), "rbReset_SWD", "Reset", "Reset", true);
            rbInt_SWD = ControlsLayout.Radio(ControlsLayout.Group(ctrl_TTBridge_SWD, "Power"), "rbInt_SWD", "Internal", "5000", true);
        }

        /// <summary>
        /// A new page with the selections of an existing one.
        /// </summary>
        public ControlsKitProg1(ControlsKitProg1 oldControl) : this()
        {
            ControlsLayout.CopyState(this, oldControl);
        }

        //returns list of "controls" adapters which abstracts the interface between the form controls and the programmer
        public List<IControlAdapter> GetAllControls()
        {
            return m_controlAdapter ?? (m_controlAdapter = new List<IControlAdapter>
                                        {
                                            new AdapterKitProg1I2C(this),
                                            new AdapterKitProg1SPI(this),
                                            new AdapterKitProg1SWD(this)
                                        });
        }
    }
}
