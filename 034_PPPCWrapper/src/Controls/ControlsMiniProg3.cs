using System.Collections.Generic;
using System.Windows.Forms;

namespace PP_PC_Wrapper.Controls
{
    /// <summary>
    /// Settings pages of MiniProg3: SWD, JTAG, SWV and I2C, each with its clock or speed,
    /// connector, acquire or mode, and power.
    /// </summary>
    public class ControlsMiniProg3 : Form
    {
        private List<IControlAdapter> m_controlAdapter;

        // the clocks the SWD and JTAG adapters map, fastest first
        private static readonly object[] Clocks =
            { "24 MHz", "16 MHz", "12 MHz", "8 MHz", "6 MHz", "4 MHz", "3.2 MHz", "3 MHz", "1.6 MHz", "1.5 MHz", "800 kHz", "400 kHz", "200 kHz" };

        public Panel ctrl_MP3_SWD, ctrl_MP3_JTAG, ctrl_MP3_SWV, ctrl_MP3_I2C;
        public ComboBox cbClkSpeed_SWD, cbClkSpeed_JTAG, cbClkSpeed_SWV;
        public RadioButton rb5p_SWD, rb10p_SWD, rbReset_SWD, rbSoftReset_SWD, rbPowerCycle_SWD;
        public RadioButton rb50V_SWD, rb33V_SWD, rb25V_SWD, rb18V_SWD, rbExt_SWD;
        public RadioButton rbReset_JTAG, rbPowerCycle_JTAG;
        public RadioButton rb50V_JTAG, rb33V_JTAG, rb25V_JTAG, rb18V_JTAG, rbExt_JTAG;
        public RadioButton rb5p_SWV, rb10p_SWV, rbTX8_SWV, rbManchester_SWV;
        public RadioButton rb50V_SWV, rb33V_SWV, rb25V_SWV, rb18V_SWV, rbExt_SWV;
        public RadioButton rb400K, rb100K, rb50K, rb1MHz;
        public RadioButton rb50V_I2C, rb33V_I2C, rb25V_I2C, rb18V_I2C, rbExt_I2C;

        public ControlsMiniProg3()
        {
            ctrl_MP3_SWD = ControlsLayout.Page(this, "ctrl_MP3_SWD");
            cbClkSpeed_SWD = ControlsLayout.Combo(ControlsLayout.Group(ctrl_MP3_SWD, "Clock speed"), "cbClkSpeed_SWD", Clocks, 7);
            Control connector = ControlsLayout.Group(ctrl_MP3_SWD, "Connector");
            rb5p_SWD = ControlsLayout.Radio(connector, "rb5p_SWD", "5p", "5p", true);
            rb10p_SWD = ControlsLayout.Radio(connector, "rb10p_SWD", "10p", "10p");
            Control acquire = ControlsLayout.Group(ctrl_MP3_SWD, "Acquire mode");
            rbReset_SWD = ControlsLayout.Radio(acquire, "rbReset_SWD", "Reset", "Reset", true);
            rbSoftReset_SWD = ControlsLayout.Radio(acquire, "rbSoftReset_SWD", "Soft reset", "SoftReset");
            rbPowerCycle_SWD = ControlsLayout.Radio(acquire, "rbPowerCycle_SWD", "Power cycle", "Power");
            Control power = ControlsLayout.Group(ctrl_MP3_SWD, "Power");
            rb50V_SWD = ControlsLayout.Radio(power, "rb50V_SWD", "5.0 V", "5000");
            rb33V_SWD = ControlsLayout.Radio(power, "rb33V_SWD", "3.3 V", "3300", true);
            rb25V_SWD = ControlsLayout.Radio(power, "rb25V_SWD", "2.5 V", "2500");
            rb18V_SWD = ControlsLayout.Radio(power, "rb18V_SWD", "1.8 V", "1800");
            rbExt_SWD = ControlsLayout.Radio(power, "rbExt_SWD", "External", "0");

            ctrl_MP3_JTAG = ControlsLayout.Page(this, "ctrl_MP3_JTAG");
            cbClkSpeed_JTAG = ControlsLayout.Combo(ControlsLayout.Group(ctrl_MP3_JTAG, "Clock speed"), "cbClkSpeed_JTAG", Clocks, 7);
            acquire = ControlsLayout.Group(ctrl_MP3_JTAG, "Acquire mode");
            rbReset_JTAG = ControlsLayout.Radio(acquire, "rbReset_JTAG", "Reset", "Reset", true);
            rbPowerCycle_JTAG = ControlsLayout.Radio(acquire, "rbPowerCycle_JTAG", "Power cycle", "Power");
            power = ControlsLayout.Group(ctrl_MP3_JTAG, "Power");
            rb50V_JTAG = ControlsLayout.Radio(power, "rb50V_JTAG", "5.0 V", "5000");
            rb33V_JTAG = ControlsLayout.Radio(power, "rb33V_JTAG", "3.3 V", "3300", true);
            rb25V_JTAG = ControlsLayout.Radio(power, "rb25V_JTAG", "2.5 V", "2500");
            rb18V_JTAG = ControlsLayout.Radio(power, "rb18V_JTAG", "1.8 V", "1800");
            rbExt_JTAG = ControlsLayout.Radio(power, "rbExt_JTAG", "External", "0");

            ctrl_MP3_SWV = ControlsLayout.Page(this, "ctrl_MP3_SWV");
            cbClkSpeed_SWV = ControlsLayout.Combo(ControlsLayout.Group(ctrl_MP3_SWV, "Baud rate"), "cbClkSpeed_SWV",
                new object[] { "3000000", "1500000", "1000000", "500000", "115200", "57600", "9600" }, 4);
            connector = ControlsLayout.Group(ctrl_MP3_SWV, "Connector");
            rb5p_SWV = ControlsLayout.Radio(connector, "rb5p_SWV", "5p", "5p", true);
            rb10p_SWV = ControlsLayout.Radio(connector, "rb10p_SWV", "10p", "10p");
            Control mode = ControlsLayout.Group(ctrl_MP3_SWV, "Mode");
            rbTX8_SWV = ControlsLayout.Radio(mode, "rbTX8_SWV", "TX8", "TX8", true);
            rbManchester_SWV = ControlsLayout.Radio(mode, "rbManchester_SWV", "Manchester", "MANCHESTER");
            power = ControlsLayout.Group(ctrl_MP3_SWV, "Power");
            rb50V_SWV = ControlsLayout.Radio(power, "rb50V_SWV", "5.0 V", "5000");
            rb33V_SWV = ControlsLayout.Radio(power, "rb33V_SWV", "3.3 V", "3300", true);
            rb25V_SWV = ControlsLayout.Radio(power, "rb25V_SWV", "2.5 V", "2500");
            rb18V_SWV = ControlsLayout.Radio(power, "rb18V_SWV", "1.8 V", "1800");
            rbExt_SWV = ControlsLayout.Radio(power, "rbExt_SWV", "External", "0");

            ctrl_MP3_I2C = ControlsLayout.Page(this, "ctrl_MP3_I2C");
            Control speed = ControlsLayout.Group(ctrl_MP3_I2C, "I2C speed");
            rb1MHz = ControlsLayout.Radio(speed, "rb1MHz", "1 MHz", "1000000");
            rb400K = ControlsLayout.Radio(speed, "rb400K", "400 kHz", "400000");
            rb100K = ControlsLayout.Radio(speed, "rb100K", "100 kHz", "100000", true);
            rb50K = ControlsLayout.Radio(speed, "rb50K", "50 kHz", "50000");
            power = ControlsLayout.Group(ctrl_MP3_I2C, "Power");
            rb50V_I2C = ControlsLayout.Radio(power, "rb50V_I2C", "5.0 V", "5000");
            rb33V_I2C = ControlsLayout.Radio(power, "rb33V_I2C", "3.3 V", "3300", true);
            rb25V_I2C = ControlsLayout.Radio(power, "rb25V_I2C", "2.5 V", "2500");
            rb18V_I2C = ControlsLayout.Radio(power, "rb18V_I2C", "1.8 V", "1800");
            rbExt_I2C = ControlsLayout.Radio(power, "rbExt_I2C", "External", "0");
        }

        /// <summary>
        /// A new page with the selections of an existing one.
        /// </summary>
        public ControlsMiniProg3(ControlsMiniProg3 oldControl) : this()
        {
            ControlsLayout.CopyState(this, oldControl);
        }

        //returns list of "controls" adapters which abstracts the interface between the form controls and the programmer
        public List<IControlAdapter> GetAllControls()
        {
            return m_controlAdapter ?? (m_controlAdapter = new List<IControlAdapter>
                                        {
                                            new AdapterMiniProg3SWD(this),
                                            new AdapterMiniProg3JTAG(this),
                                            new AdapterMiniProg3SWV(this),
                                            new AdapterMiniProg3I2C(this)
                                        });
        }
    }
}
