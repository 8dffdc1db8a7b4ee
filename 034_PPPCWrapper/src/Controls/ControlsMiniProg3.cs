/*
 * Lays out four settings pages, SWD, JTAG, SWV and I2C, on one form. Each page stacks a clock or
 * baud list or a speed group, then a connector, acquire or mode choice where the page has one,
 * then a power group. The private PowerGroup helper builds the five-choice power group once per
 * page, with a suffix that keeps control names distinct. The copy constructor rebuilds every
 * control and then copies another form's selections, and GetAllControls creates one adapter per
 * page on its first call.
 */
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
        /// <summary>
        /// Filled on the first GetAllControls call and reused after that.
        /// </summary>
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
            // Index 7 chooses "3 MHz". The JTAG page uses the same static list and also starts at
            // index 7.
            cbClkSpeed_SWD = ControlsLayout.Combo(ControlsLayout.Group(ctrl_MP3_SWD, "Clock speed"), "cbClkSpeed_SWD", Clocks, 7);
            Control connector = ControlsLayout.Group(ctrl_MP3_SWD, "Connector");
            // 5p is the default connector, and each connector Tag equals its caption.
            rb5p_SWD = ControlsLayout.Radio(connector, "rb5p_SWD", "5p", "5p", true);
            rb10p_SWD = ControlsLayout.Radio(connector, "rb10p_SWD", "10p", "10p");
            Control acquire = ControlsLayout.Group(ctrl_MP3_SWD, "Acquire mode");
            // Reset is the default. The Tags "Reset", "SoftReset" and "Power" are the values
            // carried, not the captions.
            rbReset_SWD = ControlsLayout.Radio(acquire, "rbReset_SWD", "Reset", "Reset", true);
            rbSoftReset_SWD = ControlsLayout.Radio(acquire, "rbSoftReset_SWD", "Soft reset", "SoftReset");
            rbPowerCycle_SWD = ControlsLayout.Radio(acquire, "rbPowerCycle_SWD", "Power cycle", "Power");
            // The SWD power radios get names such as "rb33V_SWD".
            PowerGroup(ctrl_MP3_SWD, "_SWD", out rb50V_SWD, out rb33V_SWD, out rb25V_SWD, out rb18V_SWD, out rbExt_SWD);

            ctrl_MP3_JTAG = ControlsLayout.Page(this, "ctrl_MP3_JTAG");
            // JTAG has a clock list and acquire mode but no connector group.
            cbClkSpeed_JTAG = ControlsLayout.Combo(ControlsLayout.Group(ctrl_MP3_JTAG, "Clock speed"), "cbClkSpeed_JTAG", Clocks, 7);
            // The locals acquire and connector are reused, but each Group call makes a new row, so
            // the choices on different pages stay separate.
            acquire = ControlsLayout.Group(ctrl_MP3_JTAG, "Acquire mode");
            rbReset_JTAG = ControlsLayout.Radio(acquire, "rbReset_JTAG", "Reset", "Reset", true);
            rbPowerCycle_JTAG = ControlsLayout.Radio(acquire, "rbPowerCycle_JTAG", "Power cycle", "Power");
            PowerGroup(ctrl_MP3_JTAG, "_JTAG", out rb50V_JTAG, out rb33V_JTAG, out rb25V_JTAG, out rb18V_JTAG, out rbExt_JTAG);

            ctrl_MP3_SWV = ControlsLayout.Page(this, "ctrl_MP3_SWV");
            // Index 4 chooses "115200".
            cbClkSpeed_SWV = ControlsLayout.Combo(ControlsLayout.Group(ctrl_MP3_SWV, "Baud rate"), "cbClkSpeed_SWV",
                new object[] { "3000000", "1500000", "1000000", "500000", "115200", "57600", "9600" }, 4);
            connector = ControlsLayout.Group(ctrl_MP3_SWV, "Connector");
            rb5p_SWV = ControlsLayout.Radio(connector, "rb5p_SWV", "5p", "5p", true);
            rb10p_SWV = ControlsLayout.Radio(connector, "rb10p_SWV", "10p", "10p");
            Control mode = ControlsLayout.Group(ctrl_MP3_SWV, "Mode");
            // TX8 is the default mode; Manchester carries the upper-case Tag "MANCHESTER".
            rbTX8_SWV = ControlsLayout.Radio(mode, "rbTX8_SWV", "TX8", "TX8", true);
            rbManchester_SWV = ControlsLayout.Radio(mode, "rbManchester_SWV", "Manchester", "MANCHESTER");
            PowerGroup(ctrl_MP3_SWV, "_SWV", out rb50V_SWV, out rb33V_SWV, out rb25V_SWV, out rb18V_SWV, out rbExt_SWV);

            ctrl_MP3_I2C = ControlsLayout.Page(this, "ctrl_MP3_I2C");
            // The I2C page takes the shared speed group, with 100 kHz chosen.
            ControlsLayout.I2CSpeedGroup(ctrl_MP3_I2C, out rb1MHz, out rb400K, out rb100K, out rb50K);
            PowerGroup(ctrl_MP3_I2C, "_I2C", out rb50V_I2C, out rb33V_I2C, out rb25V_I2C, out rb18V_I2C, out rbExt_I2C);
        }

        // 5.0, 3.3, 2.5 and 1.8 V or external power, 3.3 V chosen
        private static void PowerGroup(Control page, string suffix, out RadioButton rb50V, out RadioButton rb33V,
                                       out RadioButton rb25V, out RadioButton rb18V, out RadioButton rbExt)
        {
            // The Tags are in millivolts, matching the captions: "5000" for 5.0 V down to "1800"
            // for 1.8 V. External carries "0".
            Control power = ControlsLayout.Group(page, "Power");
            // The suffix makes each name unique on the form, since all four pages build the same
            // group.
            rb50V = ControlsLayout.Radio(power, "rb50V" + suffix, "5.0 V", "5000");
            rb33V = ControlsLayout.Radio(power, "rb33V" + suffix, "3.3 V", "3300", true);
            rb25V = ControlsLayout.Radio(power, "rb25V" + suffix, "2.5 V", "2500");
            rb18V = ControlsLayout.Radio(power, "rb18V" + suffix, "1.8 V", "1800");
            rbExt = ControlsLayout.Radio(power, "rbExt" + suffix, "External", "0");
        }

        /// <summary>
        /// A new page with the selections of an existing one.
        /// </summary>
        public ControlsMiniProg3(ControlsMiniProg3 oldControl) : this()
        {
            // Runs after this() has created every field that CopyState fills.
            ControlsLayout.CopyState(this, oldControl);
        }

        //returns list of "controls" adapters which abstracts the interface between the form controls and the programmer
        public List<IControlAdapter> GetAllControls()
        {
            // Cached after the first call; the list order matches the page order SWD, JTAG, SWV,
            // I2C.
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
