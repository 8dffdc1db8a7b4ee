using System.Collections.Generic;
using System.Windows.Forms;

namespace PP_PC_Wrapper.Controls
{
    /// <summary>
    /// Settings pages of KitProg2: I2C speed, voltage and power; SPI frequency, mode, bit order
    /// and power; SWD voltage, power and reset acquire.
    /// </summary>
    public class ControlsKitProg2 : Form
    {
        private List<IControlAdapter> m_controlAdapter;
        private static readonly object[] Voltages = { "1.8", "2.5", "3.3", "5.0" };

        public Panel ctrl_KitProg2_I2C, ctrl_Kitprog2_SPI, ctrl_KitProg2_SWD;
        public RadioButton rb400K, rb100K, rb50K, rb1MHz, rbPowerOn_I2C, rbPowerOff_I2C;
        public ComboBox cbVoltage_I2C, cbFreq, cbVoltage_SWD;
        public RadioButton rbMode00, rbMode01, rbMode02, rbMode03, rbMSB, rbLSB, rbExt_SPI, rbInt_SPI;
        public RadioButton rbPowerOn_SWD, rbPowerOff_SWD, rbReset_SWD;

        public ControlsKitProg2()
        {
            ctrl_KitProg2_I2C = ControlsLayout.Page(this, "ctrl_KitProg2_I2C");
            Control speed = ControlsLayout.Group(ctrl_KitProg2_I2C, "I2C speed");
            rb1MHz = ControlsLayout.Radio(speed, "rb1MHz", "1 MHz", "1000000");
            rb400K = ControlsLayout.Radio(speed, "rb400K", "400 kHz", "400000");
            rb100K = ControlsLayout.Radio(speed, "rb100K", "100 kHz", "100000", true);
            rb50K = ControlsLayout.Radio(speed, "rb50K", "50 kHz", "50000");
            Control powerI2C = ControlsLayout.Group(ctrl_KitProg2_I2C, "Power, V");
            cbVoltage_I2C = ControlsLayout.Combo(powerI2C, "cbVoltage_I2C", Voltages, 2);
            rbPowerOn_I2C = ControlsLayout.Radio(powerI2C, "rbPowerOn_I2C", "On", "1");
            rbPowerOff_I2C = ControlsLayout.Radio(powerI2C, "rbPowerOff_I2C", "Off", "0", true);

            ctrl_Kitprog2_SPI = ControlsLayout.Page(this, "ctrl_Kitprog2_SPI");
            cbFreq = ControlsLayout.Combo(ControlsLayout.Group(ctrl_Kitprog2_SPI, "Frequency, Hz"), "cbFreq",
                new object[] { "8000000", "6000000", "4000000", "3000000", "2000000", "1500000", "1000000" }, 6);
            Control mode = ControlsLayout.Group(ctrl_Kitprog2_SPI, "Mode");
            rbMode00 = ControlsLayout.Radio(mode, "rbMode00", "00", "0", true);
            rbMode01 = ControlsLayout.Radio(mode, "rbMode01", "01", "1");
            rbMode02 = ControlsLayout.Radio(mode, "rbMode02", "10", "2");
            rbMode03 = ControlsLayout.Radio(mode, "rbMode03", "11", "3");
            Control order = ControlsLayout.Group(ctrl_Kitprog2_SPI, "Shift direction");
            rbMSB = ControlsLayout.Radio(order, "rbMSB", "MSB first", "MSB", true);
            rbLSB = ControlsLayout.Radio(order, "rbLSB", "LSB first", "LSB");
            Control powerSPI = ControlsLayout.Group(ctrl_Kitprog2_SPI, "Power");
            rbInt_SPI = ControlsLayout.Radio(powerSPI, "rbInt_SPI", "5.0 V", "5000");
            rbExt_SPI = ControlsLayout.Radio(powerSPI, "rbExt_SPI", "External", "0", true);

            ctrl_KitProg2_SWD = ControlsLayout.Page(this, "ctrl_KitProg2_SWD");
            Control powerSWD = ControlsLayout.Group(ctrl_KitProg2_SWD, "Power, V");
            cbVoltage_SWD = ControlsLayout.Combo(powerSWD, "cbVoltage_SWD", Voltages, 2);
            rbPowerOn_SWD = ControlsLayout.Radio(powerSWD, "rbPowerOn_SWD", "On", "1");
            rbPowerOff_SWD = ControlsLayout.Radio(powerSWD, "rbPowerOff_SWD", "Off", "0", true);
            rbReset_SWD = ControlsLayout.Radio(ControlsLayout.Group(ctrl_KitProg2_SWD, "Acquire mode"), "rbReset_SWD", "Reset", "Reset", true);
        }

        /// <summary>
        /// A new page with the selections of an existing one.
        /// </summary>
        public ControlsKitProg2(ControlsKitProg2 oldControl) : this()
        {
            ControlsLayout.CopyState(this, oldControl);
        }

        //returns list of "controls" adapters which abstracts the interface between the form controls and the programmer
        public List<IControlAdapter> GetAllControls()
        {
            return m_controlAdapter ?? (m_controlAdapter = new List<IControlAdapter>
                                        {
                                            new AdapterKitProg2I2C(this),
                                            new AdapterKitProg2SPI(this),
                                            new AdapterKitProg2SWD(this)
                                        });
        }
    }
}
