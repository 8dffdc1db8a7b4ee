/*
 * Exercises the port manager of the PP_PC_Wrapper library against a simulated bridge port named
 * Bridge/SIM0001. Each test gets a fresh manager from WithManager, which creates it and destroys
 * it even when an assertion fails inside. Settings tests show the manager's settings control in a
 * real form through Host and flip its radio buttons, found by Radio. They then read the effect
 * back through a port's status or a saved file. Answering watches for the voltage warning dialog
 * with a WinForms timer while an action runs, answers the dialog and counts how often it appeared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PP_Accessor;
using PP_PC_Wrapper;
using Xunit;

/// <summary>
/// Tests in the serial collection never run in parallel with each other. This matters here because
/// the tests show forms and call a static voltage check whose answer depends on earlier calls.
/// </summary>
[Collection("serial")]
public class P034_PortManagerTests
{
    /// <summary>
    /// Port names take the form type/name: GetPorts returns this one for I2C, and OpenPort rejects
    /// a name without a slash.
    /// </summary>
    const string Bridge = "Bridge/SIM0001";

    // The host's part: create the manager, work through it, destroy it.
    static void WithManager(Action<IPortManager_v1> work)
    {
        IPortManager_v1 pm;
        // Create must report success before any work runs, and the finally block destroys the
        // manager even when an assertion inside work throws.
        Assert.True(CyPortManager.Create(out pm).IsOk);
        try { work(pm); }
        finally { CyPortManager.Destroy(pm); }
    }

    // Shows a settings control in a host window, as the Ports Picker does.
    static Form Host(IPortManager_v1 pm, string type, CyTransferProtocol protocol, out Control control)
    {
        // The caller owns the returned form and disposes it with using, which also disposes the
        // settings control added to it.
        Assert.True(pm.GetSettings(type, protocol, out control).IsOk);
        Form host = new Form();
        host.Controls.Add(control);
        host.Show();
        return host;
    }

    static RadioButton Radio(Control control, string name)
    {
        // Searches all nested children. Single throws when the name is missing or occurs more than
        // once, so a renamed control fails the test at once.
        return (RadioButton)control.Controls.Find(name, true).Single();
    }

    // Answers the voltage warning with the given result when it shows; returns how often it showed.
    static int Answering(DialogResult answer, Action action)
    {
        int shown = 0;
        // A WinForms timer ticks on the UI thread only while messages are pumped. The modal
        // warning dialog pumps them, so the tick can answer the dialog that is blocking action.
        Timer timer = new Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            // ToList snapshots the open forms, because setting DialogResult closes a modal form
            // and would change Application.OpenForms during the loop.
            foreach (Form f in Application.OpenForms.OfType<frmWarningVoltage>().Where(f => f.Visible).ToList())
            {
                ++shown;
                f.DialogResult = answer;
            }
        };
        timer.Start();
        try { action(); }
        finally { timer.Stop(); timer.Dispose(); }
        // Counts ticks that found a visible warning, so 0 means the action never showed it.
        return shown;
    }

    [Fact]
    public void ListsPortTypes_Protocols_AndPortsPerType()
    {
        // Bridge and MiniProg3 offer I2C while MiniProg4 does not. An unknown type is an error
        // rather than an empty result, and SWD yields an empty port list.
        WithManager(pm =>
        {
            string[] types;
            Assert.True(pm.GetPortTypes(CyTransferProtocol.I2C, out types).IsOk);
            Assert.Contains("Bridge", types);
            Assert.Contains("MiniProg3", types);
            Assert.DoesNotContain("MiniProg4", types);

            CyTransferProtocol protocols;
            Assert.True(pm.GetProtocols("KitProg2", out protocols).IsOk);
            Assert.Equal(CyTransferProtocol.I2C | CyTransferProtocol.SPI | CyTransferProtocol.SWD, protocols);
            Assert.True(pm.GetProtocols("NoSuchType", out protocols).IsNotOk);

            string[] ports;
            Assert.True(pm.GetPorts(CyTransferProtocol.I2C, out ports).IsOk);
            Assert.Equal(new[] { Bridge }, ports);
            Assert.True(pm.GetPorts(CyTransferProtocol.SWD, out ports).IsOk);
            Assert.Empty(ports);
        });
    }

    [Fact]
    public void OpensSharesAndClosesPort()
    {
        WithManager(pm =>
        {
            IPort_v1 port, again;
            bool open;
            // Opening an open port again returns the same object, yet a single ClosePort closes
            // it: open is false afterwards and a second close fails.
            Assert.True(pm.OpenPort(Bridge, out port).IsOk);
            Assert.True(pm.IsPortOpen(Bridge, out open).IsOk && open);
            Assert.True(pm.OpenPort(Bridge, out again).IsOk);
            Assert.Same(port, again);

            Assert.True(pm.ClosePort(port).IsOk);
            Assert.True(pm.IsPortOpen(Bridge, out open).IsOk);
            Assert.False(open);
            Assert.True(pm.ClosePort(port).IsNotOk);
            Assert.True(pm.OpenPort("NoSlash", out port).IsNotOk);
        });
    }

    [Fact]
    public void SettingsControl_ValuesBecomeThePortsSettings()
    {
        WithManager(pm =>
        {
            List<string> changed = new List<string>();
            // The handler records each change as "type protocol", so picking a speed on the Bridge
            // I2C control yields "Bridge I2C".
            pm.OnControlChanged += (type, protocol) => changed.Add(type + " " + protocol);
            Control control;
            using (Host(pm, "Bridge", CyTransferProtocol.I2C, out control))
            {
                Radio(control, "rb400K").Checked = true;
                Assert.Contains("Bridge I2C", changed);

                IPort_v1 port;
                Assert.True(pm.OpenPort(Bridge, out port).IsOk);
                // The choice reaches the port through ApplySettings: after picking rb400K, the
                // status reports FREQUENCY as 400000.
                Assert.True(port.ApplySettings(CyTransferProtocol.I2C).IsOk);
                Dictionary<string, object> status;
                Assert.True(port.GetPortStatus(out status).IsOk);
                Assert.Equal(400000, status["FREQUENCY"]);
                // Bridge offers no settings control for SPI, so this call fails.
                Assert.True(pm.GetSettings("Bridge", CyTransferProtocol.SPI, out control).IsNotOk);
            }
        });
    }

    [Fact]
    public void SavesAndRestoresSettings_DefaultFileToo()
    {
        string file = Path.Combine(Path.GetTempPath(), "p034_settings.xml");
        WithManager(pm =>
        {
            Control control;
            using (Host(pm, "Bridge", CyTransferProtocol.I2C, out control))
            {
                Radio(control, "rb50K").Checked = true;
                Assert.True(pm.SaveSettings(file).IsOk);
                // Splitting on "<CONTROL " gives one more piece than there are occurrences, so
                // Length - 1 counts 25 CONTROL elements in the saved file.
                Assert.Equal(25, File.ReadAllText(file).Split(new[] { "<CONTROL " }, StringSplitOptions.None).Length - 1);

                Radio(control, "rb400K").Checked = true;
                Assert.True(pm.RestoreSettings(file).IsOk);
                Assert.True(Radio(control, "rb50K").Checked);

                // An empty path restores the defaults, which select rb100K. A file whose CONTROLS
                // root has no children fails to restore.
                Assert.True(pm.RestoreSettings("").IsOk);
                Assert.True(Radio(control, "rb100K").Checked);

                File.WriteAllText(file, "<?xml version=\"1.0\"?><CONTROLS/>");
                Assert.True(pm.RestoreSettings(file).IsNotOk);
            }
        });
    }

    [Fact]
    public void WarnsAbove3V6_OncePer5Seconds_AndCancelRevertsTheChoice()
    {
        // CheckOverVoltage is private and static, so it is called through reflection with a
        // voltage string and false.
        MethodInfo check = typeof(CyPortManager).GetMethod("CheckOverVoltage", BindingFlags.NonPublic | BindingFlags.Static,
            null, new[] { typeof(string), typeof(bool) }, null);
        Func<string, CyErrorCode> checkVoltage = v => (CyErrorCode)check.Invoke(null, new object[] { v, false });

        CyErrorCode result = null;
        // 5.0 shows the warning once, and cancel makes the result end with "Canceled by user.". A
        // second call right after shows nothing and returns the same canceled result. 3.6 shows
        // nothing and is OK, so only values above 3.6 warn.
        Assert.Equal(1, Answering(DialogResult.Cancel, () => result = checkVoltage("5.0")));
        Assert.EndsWith("Canceled by user.", result.Message);
        Assert.Equal(0, Answering(DialogResult.OK, () => result = checkVoltage("5.0")));
        Assert.EndsWith("Canceled by user.", result.Message);
        Assert.Equal(0, Answering(DialogResult.OK, () => result = checkVoltage("3.6")));
        Assert.True(result.IsOk);

        WithManager(pm =>
        {
            Control control;
            using (Host(pm, "MiniProg3", CyTransferProtocol.SWD, out control))
            {
                // Cancel on the warning puts the selection back on rb33V_SWD, while OK keeps
                // rb50V_SWD.
                Assert.Equal(1, Answering(DialogResult.Cancel, () => Radio(control, "rb50V_SWD").Checked = true));
                Assert.True(Radio(control, "rb33V_SWD").Checked);
                Assert.Equal(1, Answering(DialogResult.OK, () => Radio(control, "rb50V_SWD").Checked = true));
                Assert.True(Radio(control, "rb50V_SWD").Checked);
            }
        });
    }

    [Fact]
    public void Port_EnumeratesDevices_AndSendsI2CPackets()
    {
        WithManager(pm =>
        {
            IPort_v1 port;
            Assert.True(pm.OpenPort(Bridge, out port).IsOk);
            byte[] result;
            // Sending before ApplySettings fails. After it, the simulated bus lists one device,
            // "50".
            Assert.True(port.SendI2CPacket(new byte[] { 0xA0, 0x10 }, 0, out result).IsNotOk);
            Assert.True(port.ApplySettings(CyTransferProtocol.I2C).IsOk);

            string[] devices;
            Assert.True(port.EnumerateDevices(out devices).IsOk);
            Assert.Equal(new[] { "50" }, devices);

            // 0xA0 is the 7-bit address 0x50 shifted left one bit, and 0xA1 is the same address
            // with the read bit set; the write and the read-back succeed and the exact reply bytes
            // are asserted. 0xB0 addresses 0x58, which is not listed, so that send fails.
            Assert.True(port.SendI2CPacket(new byte[] { 0xA0, 0x10, 0xDE, 0xAD }, 0, out result).IsOk);
            Assert.True(port.SendI2CPacket(new byte[] { 0xA0, 0x10, 0xA1, 0x00, 0x00 }, 1, out result).IsOk);
            Assert.Equal(new byte[] { 0x01, 0x8C, 0xDE, 0xAD, 0x8C }, result);
            Assert.True(port.SendI2CPacket(new byte[] { 0xB0, 0x00 }, 0, out result).IsNotOk);
        });
    }
}
