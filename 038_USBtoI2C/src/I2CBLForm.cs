/*
 * Shows a small dialog that sends a bootloader file to a device over I2C. It takes a .DLD file
 * path and a 7-bit hex address. DLD2IICConverter.ReadPackets splits the file into packets, and
 * each packet is written to the port set through SetPort. A progress bar and a status list are
 * updated as the packets go out. SetPort must be called before Program is pressed or ProgramDevice
 * is called; without a port the run stops with a message. SetFile and SetExternaly let the caller
 * fill in the fields and the power note before showing the dialog.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using PortLibrary;

namespace USBtoI2C
{
    /// <summary>The I2C bootloader: sends each packet of a .DLD file to the device on the open port.</summary>
    public class I2CBLForm : Form
    {
        IPort port;
        bool externalPower;
        TextBox file = new TextBox();
        /// <summary>
        /// The address box is read as hexadecimal, so the default "08" means device 8.
        /// </summary>
        TextBox address = new TextBox { Text = "08" };
        ProgressBar progress = new ProgressBar { Location = new Point(10, 75), Size = new Size(390, 20) };
        ListBox status = new ListBox { Location = new Point(10, 100), Size = new Size(390, 110) };

        public I2CBLForm()
        {
            DialogLayout.Init(this, "I2C Bootloader", 410, 255);
            int top = 10;
            DialogLayout.Row(this, "File (.DLD):", file, ref top);
            DialogLayout.Row(this, "Address (7-bit, hex):", address, ref top);
            var browse = new Button { Text = "...", Location = new Point(305, 9), Width = 30 };
            browse.Click += (s, e) =>
            {
                var d = new OpenFileDialog { Filter = "Bootloader files (*.dld)|*.dld|All files (*.*)|*.*" };
                if (d.ShowDialog() == DialogResult.OK) file.Text = d.FileName;
            };
            var program = new Button { Text = "Program", Location = new Point(240, 220) };
            program.Click += (s, e) => ProgramDevice();
            var close = new Button { Text = "Close", DialogResult = DialogResult.OK, Location = new Point(325, 220) };
            Controls.AddRange(new Control[] { browse, progress, status, program, close });
            CancelButton = close;
        }

        public void SetPort(IPort p) { port = p; }
        public void SetExternaly(bool external) { externalPower = external; }
        public void AppendStatus(string text) { status.Items.Add(text); status.TopIndex = status.Items.Count - 1; }
        /// <summary>
        /// The address is written as two hex digits, so 8 becomes "08" and 0x50 becomes "50", which
        /// ProgramDevice parses back to the same byte.
        /// </summary>
        public void SetFile(string fileName, byte address7) { file.Text = fileName; address.Text = address7.ToString("X2"); }

        /// <summary>Writes each packet (start, bytes, stop); stops at the first packet not acknowledged.</summary>
        public int ProgramDevice()
        {
            byte addr;
            // HexNumber accepts bare hex digits, so "1A" gives 26, while an empty box or a "0x"
            // prefix fails. In that case the method returns -1 before any file is read.
            if (port == null || !byte.TryParse(address.Text, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out addr))
            {
                AppendStatus("Open a port and give a hex address first.");
                return -1;
            }
            try
            {
                var packets = DLD2IICConverter.ReadPackets(file.Text);
                // The maximum is the packet count and the value is set to i + 1 after each packet,
                // so the bar is full only when every packet has been acknowledged.
                progress.Maximum = packets.Count;
                AppendStatus((externalPower ? "External power. " : "") + "Programming " + packets.Count + " packets...");
                for (int i = 0; i < packets.Count; i++)
                {
                    object o;
                    string err;
                    // Masking with 0x7F keeps the low seven bits, so 0x88 is sent as 0x08. A
                    // negative result ends the run, and no later packet is sent.
                    if (port.I2C_DataTransfer(addr & 0x7F, 0x0A, 0, packets[i], out o, out err) < 0)
                    {
                        AppendStatus("Packet " + (i + 1) + " failed: " + err);
                        return -1;
                    }
                    progress.Value = i + 1;
                    // The loop runs inside the button's click handler, so DoEvents lets the bar
                    // and the status list repaint between packets.
                    Application.DoEvents();
                }
                AppendStatus("Done.");
                return 0;
            }
            catch (Exception ex)
            {
                // An exception from reading the file or from a transfer is shown in the status
                // list, and the method returns -1 just as it does for a failed packet.
                AppendStatus(ex.Message);
                return -1;
            }
        }
    }
}
