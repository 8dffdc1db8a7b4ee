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
            Control speed = ControlsLayout.Group(ctrl_TTBridge_I2C, "I2C speed");
            rb1MHz = ControlsLayout.Radio(speed, "rb1MHz", "1 MHz", "1000000");
            rb400K = ControlsLayout.Radio(speed, "rb400K", "400 kHz", "400000");
            rb100K = ControlsLayout.Radio(speed, "rb100K", "100 kHz", "100000", true);
            rb50K = ControlsLayout.Radio(speed, "rb50K", "50 kHz", "50000");

            ctrl_TTBridge_SPI = ControlsLayout.Page(this, "ctrl_TTBridge_SPI");
            cbFreq = ControlsLayout.Combo(ControlsLayout.Group(ctrl_TTBridge_SPI, "Frequency, Hz"), "cbFreq",
                new object[] { "8000000", "6000000", "4000000", "3000000", "2000000", "1500000", "1000000" }, 6);
            Control mode = ControlsLayout.Group(ctrl_TTBridge_SPI, "Mode");
            rbMode00 = ControlsLayout.Radio(mode, "rbMode00", "00", "0", true);
            rbMode01 = ControlsLayout.Radio(mode, "rbMode01", "01", "1");
            rbMode02 = ControlsLayout.Radio(mode, "rbMode02", "10", "2");
            rbMode03 = ControlsLayout.Radio(mode, "rbMode03", "11", "3");
            Control order = ControlsLayout.Group(ctrl_TTBridge_SPI, "Shift direction");
            rbMSB = ControlsLayout.Radio(order, "rbMSB", "MSB first", "MSB", true);
            rbLSB = ControlsLayout.Radio(order, "rbLSB", "LSB first", "LSB");
            Control power = ControlsLayout.Group(ctrl_TTBridge_SPI, "Power");
            rbInt_SPI = ControlsLayout.Radio(power, "rbInt_SPI", "5.0 V", "5000");
            rbExt_SPI = ControlsLayout.Radio(power, "rbExt_SPI", "External", "0", true);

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
