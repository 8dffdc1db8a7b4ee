/*
 * Builds a three-tab dialog (I2C, SPI, RX8) whose controls mirror a ProtConfig value.
 * LoadStructToForm copies the struct into the controls, and SaveFormToStruct copies them back
 * through a ref, skipping any field whose control has no selection. SPI_FreqUpdates and
 * RX8_BitsPerSecUpdates fill the clock and baud lists. They belong before LoadStructToForm, since
 * Pick can only select an item already in a list and otherwise falls back to the first item or to
 * no selection. The Enable and Visible methods let a caller grey out or hide controls the current
 * port cannot use.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PortLibrary;

namespace USBtoI2C
{
    /// <summary>Protocol configuration: I2C speed and pins, SPI mode, order and clock, RX8 serial settings.</summary>
    public class ProtocolConfig : Form
    {
        TabControl tabs = new TabControl { Location = new Point(5, 5), Size = new Size(380, 230) };
        TabPage i2c = new TabPage("I2C"), spi = new TabPage("SPI"), rx8 = new TabPage("RX8");
        /// <summary>
        /// The order matches the button captions at 152, so index i in this array is radio button
        /// i. Both LoadStructToForm and SaveFormToStruct convert between speed and button through
        /// this shared index.
        /// </summary>
        static readonly enum_I2CSpeed[] speeds = { enum_I2CSpeed.CLK_400kHz, enum_I2CSpeed.CLK_100kHz, enum_I2CSpeed.CLK_50kHz, enum_I2CSpeed.FIVE_KHZ };
        RadioButton[] speedButtons;
        NumericUpDown ttPins = new NumericUpDown(), dvkPins = new NumericUpDown();
        Label ttLabel, dvkLabel, mp3Label;
        ComboBox spiMode = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        ComboBox spiOrder = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        ComboBox spiFreq = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        ComboBox baud = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        ComboBox dataBits = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        ComboBox parity = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        ComboBox stopBit = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        ComboBox mp3Pins = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };

        public ProtocolConfig()
        {
            DialogLayout.Init(this, "Protocol configuration", 390, 275);
            tabs.TabPages.AddRange(new[] { i2c, spi, rx8 });
            Controls.Add(tabs);
            string[] names = { "400 kHz", "100 kHz", "50 kHz", "5 kHz" };
            // The buttons sit 25 pixels apart from y = 10; for example "50 kHz" (index 2) lands at
            // y = 60. Because they share one tab page, WinForms keeps only one of them checked.
            speedButtons = names.Select((n, i) => new RadioButton { Text = n, Location = new Point(10, 10 + 25 * i), AutoSize = true }).ToArray();
            i2c.Controls.AddRange(speedButtons);
            int top = 120;
            DialogLayout.Row(i2c, "TrueTouch Bridge pins:", ttPins, ref top);
            DialogLayout.Row(i2c, "DVKProg1 pins:", dvkPins, ref top);
            // The labels are taken by their position counted back from the end of the page's
            // control list, so adding controls to this page before these lines changes which
            // control is cast.
            ttLabel = (Label)i2c.Controls[i2c.Controls.Count - 4];
            dvkLabel = (Label)i2c.Controls[i2c.Controls.Count - 2];
            spiMode.Items.AddRange(Enum.GetNames(typeof(enum_SpiMode)));
            spiOrder.Items.AddRange(Enum.GetNames(typeof(enum_SpiBitOrder)));
            top = 10;
            DialogLayout.Row(spi, "Mode:", spiMode, ref top);
            DialogLayout.Row(spi, "Bit order:", spiOrder, ref top);
            DialogLayout.Row(spi, "Clock, Hz:", spiFreq, ref top);
            dataBits.Items.AddRange(new object[] { "7", "8" });
            parity.Items.AddRange(new object[] { "None", "Odd", "Even", "Mark", "Space" });
            stopBit.Items.AddRange(new object[] { "One", "Two" });
            mp3Pins.Items.AddRange(new object[] { "5 pin", "10 pin" });
            top = 10;
            DialogLayout.Row(rx8, "Bits per second:", baud, ref top);
            DialogLayout.Row(rx8, "Data bits:", dataBits, ref top);
            DialogLayout.Row(rx8, "Parity:", parity, ref top);
            DialogLayout.Row(rx8, "Stop bit:", stopBit, ref top);
            DialogLayout.Row(rx8, "MiniProg3 connector:", mp3Pins, ref top);
            mp3Label = (Label)rx8.Controls[rx8.Controls.Count - 2];
            DialogLayout.OkCancel(this, 242);
        }

        public void EnableI2CTab(bool on) { i2c.Enabled = on; }
        public void EnableSPITab(bool on) { spi.Enabled = on; }
        public void EnableRX8Tab(bool on) { rx8.Enabled = on; }
        public void EnableDataBits(bool on) { dataBits.Enabled = on; }
        public void EnableParityType(bool on) { parity.Enabled = on; }
        public void EnableStopBit(bool on) { stopBit.Enabled = on; }
        /// <summary>
        /// An index past the last button is ignored. Indexes follow the speeds order, so 3 is the 5
        /// kHz button.
        /// </summary>
        public void EnableClockSpeed(int index, bool on) { if (index < speedButtons.Length) speedButtons[index].Enabled = on; }
        public void VisibleMP3Connector(bool on) { mp3Pins.Visible = mp3Label.Visible = on; }
        public void VisibleTTBridgePins(bool on) { ttPins.Visible = ttLabel.Visible = on; }
        public void VisibleDVKProg1Pins(bool on) { dvkPins.Visible = dvkLabel.Visible = on; }

        /// <summary>The clocks the port offers; a configured clock it lacks becomes the first.</summary>
        public void SPI_FreqUpdates(int[] freqs, ref ProtConfig config)
        {
            spiFreq.Items.Clear();
            foreach (int f in freqs ?? new int[0]) spiFreq.Items.Add(f);
            // For example, with offered clocks {1000000, 500000} and a configured 250000,
            // config.freq becomes 1000000. A null or empty list leaves the combo empty and
            // config.freq unchanged.
            if (freqs != null && freqs.Length > 0 && !freqs.Contains(config.freq)) config.freq = freqs[0];
        }

        public void RX8_BitsPerSecUpdates(int[] rates)
        {
            baud.Items.Clear();
            foreach (int r in rates ?? new int[0]) baud.Items.Add(r);
        }

        static void Pick(ComboBox c, object v)
        {
            // Items are matched by their text, so an int field 8 selects the string item "8" and a
            // stored clock matches the boxed int item. With no match the first item is selected,
            // and an empty list ends with no selection.
            int i = c.Items.Cast<object>().ToList().FindIndex(o => o.ToString() == Convert.ToString(v));
            c.SelectedIndex = i >= 0 ? i : (c.Items.Count > 0 ? 0 : -1);
        }

        public void LoadStructToForm(ProtConfig c)
        {
            // A speed missing from the array gives -1, and Math.Max turns that into the first
            // button (400 kHz).
            int s = Array.IndexOf(speeds, c.speed);
            for (int i = 0; i < speedButtons.Length; i++) speedButtons[i].Checked = i == Math.Max(s, 0);
            ttPins.Value = c.ttBridgeI2CPins;
            dvkPins.Value = c.dvkProg1I2CPins;
            Pick(spiMode, c.mode);
            Pick(spiOrder, c.bitOrder);
            Pick(spiFreq, c.freq);
            // One baud combo serves both port kinds: a COM port shows comportBitsPerSec, anything
            // else shows mp3BitsPerSec. A null name counts as not a COM port. The same test at 238
            // writes the value back to the same field.
            Pick(baud, Port.IsCOMPort(c.portName ?? "") ? c.comportBitsPerSec : c.mp3BitsPerSec);
            Pick(dataBits, c.comportDataBits);
            Pick(parity, c.comportParityType);
            Pick(stopBit, c.comportStopBit);
            Pick(mp3Pins, c.mp3Pins);
        }

        public void SaveFormToStruct(ref ProtConfig c)
        {
            // With no button checked, the stored speed is left unchanged.
            int s = Array.FindIndex(speedButtons, b => b.Checked);
            if (s >= 0) c.speed = speeds[s];
            c.ttBridgeI2CPins = (int)ttPins.Value;
            c.dvkProg1I2CPins = (int)dvkPins.Value;
            // The parse succeeds because the items were filled with Enum.GetNames, so the selected
            // text is always a member name.
            if (spiMode.SelectedIndex >= 0) c.mode = (enum_SpiMode)Enum.Parse(typeof(enum_SpiMode), (string)spiMode.SelectedItem);
            if (spiOrder.SelectedIndex >= 0) c.bitOrder = (enum_SpiBitOrder)Enum.Parse(typeof(enum_SpiBitOrder), (string)spiOrder.SelectedItem);
            // The item is unboxed as an int because SPI_FreqUpdates added the clocks as ints. The
            // baud items at 238 rely on the same rule, while the data-bit items are strings and
            // need int.Parse.
            if (spiFreq.SelectedIndex >= 0) c.freq = (int)spiFreq.SelectedItem;
            if (baud.SelectedIndex >= 0)
            {
                if (Port.IsCOMPort(c.portName ?? "")) c.comportBitsPerSec = (int)baud.SelectedItem;
                else c.mp3BitsPerSec = (int)baud.SelectedItem;
            }
            if (dataBits.SelectedIndex >= 0) c.comportDataBits = int.Parse((string)dataBits.SelectedItem);
            if (parity.SelectedIndex >= 0) c.comportParityType = (string)parity.SelectedItem;
            if (stopBit.SelectedIndex >= 0) c.comportStopBit = (string)stopBit.SelectedItem;
            if (mp3Pins.SelectedIndex >= 0) c.mp3Pins = (string)mp3Pins.SelectedItem;
        }
    }
}
