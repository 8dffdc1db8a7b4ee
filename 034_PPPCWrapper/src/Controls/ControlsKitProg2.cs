/*
 * Lays out three settings pages, I2C, SPI and SWD, on one form through ControlsLayout and keeps
 * each option control in a public field. The shared I2C speed and SPI groups come from
 * ControlsLayout helpers; only the voltage, power and acquire groups are built here. The copy
 * constructor builds fresh pages and then takes over another form's selections. GetAllControls
 * hands the form to three adapters, which are built on the first request.
 */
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
        /// <summary>
        /// Shared by the I2C and SWD voltage lists, and index 2 ("3.3") is chosen on both; AddRange
        /// copies the entries into each combo, so the array itself is only read.
        /// </summary>
        private static readonly object[] Voltages = { "1.8", "2.5", "3.3", "5.0" };

        public Panel ctrl_KitProg2_I2C, ctrl_Kitprog2_SPI, ctrl_KitProg2_SWD;
        public RadioButton rb400K, rb100K, rb50K, rb1MHz, rbPowerOn_I2C, rbPowerOff_I2C;
        public ComboBox cbVoltage_I2C, cbFreq, cbVoltage_SWD;
        public RadioButton rbMode00, rbMode01, rbMode02, rbMode03, rbMSB, rbLSB, rbExt_SPI, rbInt_SPI;
        public RadioButton rbPowerOn_SWD, rbPowerOff_SWD, rbReset_SWD;

        public ControlsKitProg2()
        {
            ctrl_KitProg2_I2C = ControlsLayout.Page(this, "ctrl_KitProg2_I2C");
            ControlsLayout.I2CSpeedGroup(ctrl_KitProg2_I2C, out rb1MHz, out rb400K, out rb100K, out rb50K);
            // The voltage list and the On/Off pair share one group row, so On and Off exclude each
            // other but are independent of the SWD pair.
            Control powerI2C = ControlsLayout.Group(ctrl_KitProg2_I2C, "Power, V");
            cbVoltage_I2C = ControlsLayout.Combo(powerI2C, "cbVoltage_I2C", Voltages, 2);
            rbPowerOn_I2C = ControlsLayout.Radio(powerI2C, "rbPowerOn_I2C", "On", "1");
            // Off, carrying "0", is the default, so power starts switched off on this page.
            rbPowerOff_I2C = ControlsLayout.Radio(powerI2C, "rbPowerOff_I2C", "Off", "0", true);

            ctrl_Kitprog2_SPI = ControlsLayout.Page(this, "ctrl_Kitprog2_SPI");
            ControlsLayout.SpiGroups(ctrl_Kitprog2_SPI, out cbFreq, out rbMode00, out rbMode01, out rbMode02, out rbMode03,
                                     out rbMSB, out rbLSB, out rbInt_SPI, out rbExt_SPI);

            ctrl_KitProg2_SWD = ControlsLayout.Page(this, "ctrl_KitProg2_SWD");
            Control powerSWD = ControlsLayout.Group(ctrl_KitProg2_SWD, "Power, V");
            cbVoltage_SWD = ControlsLayout.Combo(powerSWD, "cbVoltage_SWD", Voltages, 2);
            rbPowerOn_SWD = ControlsLayout.Radio(powerSWD, "rbPowerOn_SWD", "On", "1");
            rbPowerOff_SWD = ControlsLayout.Radio(powerSWD, "rbPowerOff_SWD", "Off", "0", true);
            // The only radio in its group, so Reset is always the one checked.
            rbReset_SWD = ControlsLayout.Radio(ControlsLayout.Group(ctrl_KitProg2_SWD, "Acquire mode"), "rbReset_SWD", "Reset", "Reset", true);
        }

        /// <summary>
        /// A new page with the selections of an existing one.
        /// </summary>
        public ControlsKitProg2(ControlsKitProg2 oldControl) : this()
        {
            // Runs after this() has built every control, because CopyState writes into the new
            // form's fields and would find them null otherwise.
            ControlsLayout.CopyState(this, oldControl);
        }

        //returns list of "controls" adapters which abstracts the interface between the form controls and the programmer
        public List<IControlAdapter> GetAllControls()
        {
            // Built once and cached: later calls return the same list and adapters, bound to this
            // form's controls, in page order I2C, SPI, SWD.
            return m_controlAdapter ?? (m_controlAdapter = new List<IControlAdapter>
                                        {
                                            new AdapterKitProg2I2C(this),
                                            new AdapterKitProg2SPI(this),
                                            new AdapterKitProg2SWD(this)
                                        });
        }
    }
}
