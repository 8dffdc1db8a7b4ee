/*
 * Drives the JTAG bus control hosted on a real form: its width and painted rectangles, selection
 * by mouse clicks where a paired device hands the selection to its partner, the properties dialog
 * worked by a timer, and saving and reloading the chain as XML with its error codes. The subclass
 * exposes the protected mouse handlers so tests can fake clicks, the constructor builds the
 * three-device chain each test starts from, and Dispose closes the form.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using JTAG_BUS_CONTROL;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>The control as a form holds it, with the mouse handlers reachable.</summary>
    class P021_Bus : JTAG_BUS
    {
        /// <summary>
        /// A left press with a click count of 1, at coordinates in the control's own space.
        /// </summary>
        public void Press(int x, int y) { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0)); }
        /// <summary>
        /// A click count of 2 through OnMouseDoubleClick, which the dialog test uses to open the
        /// device properties dialog.
        /// </summary>
        public void DoubleClickAt(int x, int y) { OnMouseDoubleClick(new MouseEventArgs(MouseButtons.Left, 2, x, y, 0)); }
    }

    /// <summary>
    /// Tests in the "serial" collection run one at a time, so one test's shown forms and
    /// Application.OpenForms do not mix with another's.
    /// </summary>
    [Collection("serial")]
    public class P021_JtagBusTests : IDisposable
    {
        // Height 100: first device from x 40 to 100, then one every 90 pixels; rectangles span y 50..90.
        readonly Form form = new Form { Width = 600, Height = 200 };
        /// <summary>
        /// Height 100 fixes the geometry that the pixel coordinates below rely on; the control sets
        /// its own width from the device count.
        /// </summary>
        readonly P021_Bus bus = new P021_Bus { Height = 100 };

        public P021_JtagBusTests()
        {
            form.Controls.Add(bus);
            bus.DeviceCount = 3;
            // Device 0 uses the overload without an ID; every device gets IR length 4 and DR
            // length 35, which the save test reads back.
            bus.SetDeviceData(0, "CPU", 4, 35);
            // An ES2 chip followed by its CM3 partner: a pair.
            bus.SetDeviceData(1, "ES2", 0x2E1A0069, 4, 35);
            bus.SetDeviceData(2, "CM3", 0x2BA01477, 4, 35);
            form.Show();
            // Refresh and DoEvents let the control lay out and paint before the tests read its
            // width or pixels.
            bus.Refresh();
            Application.DoEvents();
        }

        public void Dispose() { form.Close(); form.Dispose(); }

        [Fact]
        public void DrawsOneRectanglePerDevice()
        {
            // For three devices: 40 + 10 + 180 + 60 = 290, so the last device ends at x 280 and a
            // 10-pixel margin follows.
            Assert.Equal(40 + 10 + 3 * 60 + 2 * 30, bus.Width);
            using (Bitmap bm = new Bitmap(bus.Width, bus.Height))
            {
                bus.DrawToBitmap(bm, new Rectangle(0, 0, bus.Width, bus.Height));
                // Device 0 is selected (red tint), device 1 is plain, the gap between them is not drawn.
                Color selected = bm.GetPixel(65, 86), plain = bm.GetPixel(155, 86), gap = bm.GetPixel(105, 75);
                // The sampled points are x 65 in device 0 (40..100), x 155 in device 1 (130..190)
                // and x 105 in the gap (100..130), all within y 50..90.
                Assert.True(selected.R > selected.B, "selected device tinted red");
                Assert.Equal(Color.AliceBlue.ToArgb(), plain.ToArgb());
                Assert.NotEqual(Color.AliceBlue.ToArgb(), gap.ToArgb());
            }
        }

        [Fact]
        public void ClickSelectsDeviceAndPairMovesToSecondChip()
        {
            bus.Press(250, 70);
            Assert.Equal(2, bus.DeviceSelected);
            bus.Press(60, 70);
            Assert.Equal(0, bus.DeviceSelected);
            // x 160 hits device 1, the ES2 half of the pair, but the selection lands on 2, its CM3
            // partner.
            bus.Press(160, 70);
            Assert.Equal(2, bus.DeviceSelected);
        }

        [Fact]
        public void DialogRefusesOutOfRangeAndStoresValidValues()
        {
            int step = 0;
            bool stayedOpen = false;
            // The dialog is modal, so the double-click returns only after it closes and the
            // asserts run afterwards; the timer's ticks work the dialog while it is open.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Device Properties");
                if (dialog == null) return;
                Func<string, Control> find = name => dialog.Controls.Find(name, true)[0];
                // On the first tick, IR 129 is refused and OK leaves the dialog visible; on the
                // second tick, IR 128 and DR 1 are accepted and close it.
                if (step++ == 0)
                {
                    find("textBoxName").Text = "FPGA";
                    find("maskedTextBoxIR").Text = "129";
                    ((Button)find("buttonOk")).PerformClick();
                    stayedOpen = dialog.Visible;
                    return;
                }
                timer.Stop();
                find("maskedTextBoxIR").Text = "128";
                find("maskedTextBoxDR").Text = "1";
                ((Button)find("buttonOk")).PerformClick();
            };
            timer.Start();
            bus.DoubleClickAt(60, 70);
            timer.Dispose();

            Assert.True(stayedOpen);
            string name; ushort ir, dr;
            bus.GetDeviceData(0, out name, out ir, out dr);
            Assert.Equal("FPGA", name);
            Assert.Equal(128, ir);
            Assert.Equal(1, dr);
        }

        [Fact]
        public void SavesChainToXmlAndLoadsItBack()
        {
            string file = Path.GetTempFileName();
            try
            {
                bus.DeviceSelected = 1;
                Assert.True(bus.SaveJTAGSettingsToFile(file));
                // A fresh control loads the file and returns 0 for success; the saved selection of
                // 1 comes back as 2 through the pair rule.
                P021_Bus other = new P021_Bus { Height = 100 };
                form.Controls.Add(other);
                Assert.Equal(0, other.LoadJTAGSettingsFromFile(file));
                Assert.Equal(3, other.DeviceCount);
                Assert.Equal(2, other.DeviceSelected);
                string name; ushort ir, dr;
                other.GetDeviceData(1, out name, out ir, out dr);
                Assert.Equal("ES2 4 35", name + " " + ir + " " + dr);
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void LoadReturnsErrorCodesForMissingFileAndBadAddress()
        {
            string file = Path.GetTempFileName();
            try
            {
                // Address 128 is refused with -2, and the existing three-device chain stays in
                // place.
                File.WriteAllText(file, "<JTAG_CHAIN DEVICES=\"1\" SELECTED=\"0\"><DEVICE ADDRESS=\"128\"><NAME>X</NAME></DEVICE></JTAG_CHAIN>");
                Assert.Equal(-2, bus.LoadJTAGSettingsFromFile(file));
                Assert.Equal(3, bus.DeviceCount);
                File.Delete(file);
                // The same path, now missing, gives -1. The File.Delete in finally does not throw
                // on the absent file.
                Assert.Equal(-1, bus.LoadJTAGSettingsFromFile(file));
            }
            finally { File.Delete(file); }
        }
    }
}
