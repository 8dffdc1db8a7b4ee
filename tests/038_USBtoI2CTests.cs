/*
 * Drives the bridge control panel window in-process against the simulated bridge "Bridge/SIM0001".
 * Each test runs inside WithWindow, usually connects and powers the port first, then works the
 * voltage, power, protocol and speed controls, script sending and error reporting, repeated reads
 * into the collector table and chart, streaming to a file, and the DLD and MBM converters. Private
 * fields and methods of the form are reached by reflection through F and Call, and Pump lets
 * queued window messages run between steps. All these helpers read the shared form field, which
 * WithWindow sets, so they work only inside its delegate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using I2C_ScriptEngine;
using PortLibrary;
using USBtoI2C;
using Xunit;

[Collection("serial")]
public class P038_BridgeControlPanelTests
{
    MainForm form;

    /// <summary>
    /// Each test gets its own folder path, since xUnit makes a new class instance per test;
    /// WithWindow's finally removes it.
    /// </summary>
    readonly string home = Path.Combine(Path.GetTempPath(), "p038-" + Guid.NewGuid().ToString("N"));

    /// <summary>Opens the window, runs the test and closes it, all on the test's own thread.</summary>
    void WithWindow(Action test)
    {
        PersistantData.SetVoltageSource((int)enum_Voltages.enum_3p3V);   // no 5 V warning on connect
        form = new MainForm();
        try
        {
            form.Show();
            Pump();
            // Fails at once if showing the window ended with it disposed.
            Assert.False(form.IsDisposed);
            test();
        }
        finally
        {
            form.Close();
            form.Dispose();
            // The closed window leaves the process's port watcher: a later test's device would call it.
            Port.DeviceAttached -= (DeviceChangedHandler)Delegate.CreateDelegate(typeof(DeviceChangedHandler), form, "OnProgrammerConnected");
            Port.DeviceRemoved -= (DeviceChangedHandler)Delegate.CreateDelegate(typeof(DeviceChangedHandler), form, "OnProgrammerDisconnected");
            Pump();
            // Errors are ignored because most tests never create the folder.
            try { Directory.Delete(home, true); } catch (Exception) { }
        }
    }

    static void Pump()
    {
        // Five rounds of DoEvents with 5 ms pauses, about 25 ms, so timers and posted messages get
        // a turn on this thread.
        for (int i = 0; i < 5; i++) { Application.DoEvents(); Thread.Sleep(5); }
    }

    T F<T>(string name)
    {
        // GetField returns null for an unknown name, so a misspelt field fails here with a
        // NullReferenceException.
        return (T)typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
    }

    object Call(string name, params object[] args)
    {
        // Takes the first method, public or not, with this name and argument count, so overloads
        // with equal counts are not told apart; Call("TimerUpdateStatus", null, EventArgs.Empty)
        // passes two arguments, a null sender and the event args.
        return typeof(MainForm).GetMethods(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public)
            .First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(form, args);
    }

    string Output { get { return F<RichTextBox>("richTextBoxOutput").Text; } }
    IPort PortOf { get { return F<IPort>("m_port"); } }

    void ConnectAndPower()
    {
        // actSetActivePort must return 0 for the simulated bridge.
        Assert.Equal(0, form.actSetActivePort("Bridge/SIM0001"));
        form.actSetVoltageSource(enum_Voltages.enum_3p3V);
        int power;
        PortOf.GetPower(out power, out _);
        // Power is toggled only when it reads zero, because toggling a powered port would switch
        // it off.
        if (power == 0) form.actTogglePower();
        // Running the status timer's handler directly refreshes the form's connection state now
        // instead of waiting for the timer.
        Call("TimerUpdateStatus", null, EventArgs.Empty);
    }

    void RunScript(string text)
    {
        F<RichTextBox>("richTextBoxInput").Text = text;
        F<CheckBox>("checkBoxSendAllStrings").Checked = true;
        form.actSend();
    }

    [Fact]
    public void Window_ListsBridge_ConnectsPowersAndSetsVoltageProtocolSpeed()
    {
        WithWindow(() =>
        {
            Assert.Contains("Bridge/SIM0001", F<ListBox>("listBoxBridges").Items.Cast<object>().Select(o => o.ToString()));
            ConnectAndPower();
            Assert.True(Port.IsPortOpen());
            Assert.Contains("Successfully Connected to Bridge/SIM0001", Output);
            Assert.True(form.IsConnected());
            Assert.True(F<RadioButton>("radioButton33V").Checked);
            int power, v1, v2;
            PortOf.GetPower2(out power, out v1, out v2, out _);
            Assert.Equal(3300, v1);
            Assert.Equal(enum_Voltages.enum_3p3V, form.GetVoltageSource());

            form.actTogglePower();
            PortOf.GetPower(out power, out _);
            Assert.Equal(0, power);
            Assert.EndsWith("Powered OFF", Output.TrimEnd());

            form.actSetI2CSpeed(enum_I2CSpeed.FIFTY_KHZ);
            Assert.Equal(enum_I2CSpeed.FIFTY_KHZ, form.GetI2Cspeed());
            Assert.Equal(0, form.actSetProtocol(enum_Interfaces.SPI));
            Assert.True(F<RadioButton>("rbSPI").Checked);
            Assert.Equal(0, form.actSetProtocol(enum_Interfaces.RX8));   // the bridge has no RX8: falls back to I2C
            Assert.Equal(enum_Interfaces.I2C, form.GetProtocol());

            form.actClosePort();
            Assert.False(Port.IsPortOpen());
            // The status handler has to run again after closing before IsConnected reports false.
            Call("TimerUpdateStatus", null, EventArgs.Empty);
            Assert.False(form.IsConnected());
        });
    }

    [Fact]
    public void Script_WriteThenRead_ShowsBytes_BadLineNotSent_ListShowsSlave()
    {
        WithWindow(() =>
        {
            ConnectAndPower();
            // Writes AB CD after register byte 10 at write address A0, then reads two bytes at A1;
            // the echo adds a plus after each sent byte and puts the bytes read back in place of
            // each x.
            RunScript("w A0 10 AB CD p ; store two bytes\r\nr A1 x x p");
            Assert.Contains("w A0+ 10+ AB+ CD+ p", Output);
            Assert.Contains("r A1+ AB CD p", Output);

            // Send with a bad line: the error box shows and takes the Return key, posted to it as
            // the X display does (through the window's message filter, which must be gone).
            string box = null;
            int keys = 0;
            // XplatUI and its PostMessage are internal to the Windows Forms assembly, so they are
            // found by reflection as the four-parameter overload; its message parameter is an
            // enum, hence Enum.ToObject for 0x0100.
            MethodInfo post = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUI").GetMethods(BindingFlags.Static | BindingFlags.NonPublic)
                .First(m => m.Name == "PostMessage" && m.GetParameters().Length == 4);
            // A Windows Forms timer ticks on this thread while the send waits on the error box, so
            // every 200 ms it can find the box, record its title and post a Return key to it.
            var answer = new System.Windows.Forms.Timer { Interval = 200 };
            answer.Tick += (s, e) =>
            {
                Form shown = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form && f.Visible);
                if (shown == null) return;
                box = shown.Text;
                // After ten keys with the box still open it is closed directly so the test cannot
                // hang; keys then exceeds 10 and the assertion below reports it.
                if (++keys > 10) shown.Close();
                else post.Invoke(null, new object[] { shown.Handle, Enum.ToObject(post.GetParameters()[1].ParameterType, 0x0100 /* WM_KEYDOWN */), (IntPtr)Keys.Return, IntPtr.Zero });
            };
            answer.Start();
            // The first line is valid and "zz" in the second is not; the later read of AB instead
            // of EE shows the valid line was not sent either.
            RunScript("w A0 10 EE p\r\nw A0 zz");
            answer.Stop();
            Assert.Equal("Error !", box);
            Assert.True(keys <= 10, "the error box took no key");
            RunScript("w A0 10 p r A1 x p");
            Assert.Contains("r A1+ AB p", Output);   // the bad script wrote nothing

            F<RichTextBox>("richTextBoxInput").Text = "w A0 10\r\nr A1 q";
            F<RichTextBox>("richTextBoxInput").SelectionStart = 10;
            Call("ShowError");
            Assert.Equal("  Syntax : ERROR [ 2 : 6 ]", F<ToolStripStatusLabel>("toolStripStatusLabelSyntax").Text);

            // A0 lists with 50, the write address shifted right one bit (0xA0 >> 1 = 0x50).
            form.actList();
            Assert.Contains("address:  A0    50", Output);
        });
    }

    [Fact]
    public void Repeat_FillsTableAndChart_StopEndsEndlessRun_ToFileSaves()
    {
        WithWindow(() =>
        {
            ConnectAndPower();
            // Slot 0 becomes an active INT named V and the index table is rebuilt; actLoadVars
            // then hands it to the form so @0V and @1V bind the two read bytes to V.
            ConfigData vars = F<ConfigData>("g_VarStruct");
            vars.VarSettings[0].Active = true;
            vars.VarSettings[0].VariableName = "V";
            vars.VarSettings[0].Type = "INT";
            vars.CreateIndexTable();
            form.actLoadVars();
            // The bytes 34 12 read back as the INT 0x1234 (4660), low byte first, which the table
            // check below expects.
            RunScript("w A0 20 34 12 p");
            F<RichTextBox>("richTextBoxInput").Text = "w A0 20 r A1 @0V @1V p";
            F<NumericUpDown>("numericUpDownRepeatCount").Value = 4;
            // Four runs with no pause between them; the loop pumps up to 500 times, about 12.5 s,
            // while the engine is busy.
            F<NumericUpDown>("numericUpDownScanPeriod").Value = 0;
            form.actRepeat();
            var engine = F<CScriptEngine>("ScriptEngine");
            for (int i = 0; i < 500 && engine.IsBusy(); i++) Pump();
            Pump();
            DataGridView table = F<DataGridView>("dgvCollector");
            Assert.Equal(4, table.Rows.Count);
            Assert.Equal((double)0x1234, table.Rows[3].Cells[1].Value);
            // One chart point per run, four in all.
            Assert.Equal(4, F<Chart.ChartFlag>("chart").GetPointCountMax());

            // A repeat count of 0 keeps the engine running until actStop, which the busy checks
            // before and after confirm.
            F<NumericUpDown>("numericUpDownRepeatCount").Value = 0;
            form.actRepeat();
            Pump();
            Assert.True(engine.IsBusy());
            form.actStop();
            Assert.False(engine.IsBusy());

            string file = Path.Combine(home, "capture.txt");
            Directory.CreateDirectory(home);
            // Sets the path that actToFile writes to.
            form.CacheSaveBustFileNamePath(file);
            F<RichTextBox>("richTextBoxInput").Text = "w A0 20 p\r\nr A1 x x p";
            form.actToFile();
            // ToFile streams the one read: the slave's pointer goes round until it reads 0x20 again.
            for (int i = 0; i < 3000 && !F<RichTextBox>("rtbDataCollector").Text.Contains("34 12"); i++) Pump();
            form.actStop();
            Pump();
            // The file must hold the same echoed read line as the collector box.
            Assert.Contains("r A1+ 34 12 p", File.ReadAllLines(file));
            Assert.Contains("r A1+ 34 12 p", F<RichTextBox>("rtbDataCollector").Text);
        });
    }

    [Fact]
    public void DldAndMbmFiles_ConvertToScripts_ThatRunOnTheSlave()
    {
        WithWindow(() =>
        {
            Directory.CreateDirectory(home);
            string dld = Path.Combine(home, "boot.dld"), mbm = Path.Combine(home, "box.mbm");
            // The semicolon line is a comment, and packets may be written with or without spaces;
            // each one becomes a write at A0 (0x50 shifted left) followed by a one-byte read.
            File.WriteAllLines(dld, new[] { "; packets", "30 0102", "31A1B2" });
            string script, err;
            Assert.True(new DLD2IICConverter().ConvertDLDToIICScript(0x50, true, dld, out script, out err));
            Assert.Equal("w A0 30 01 02 p\r\nr A1 x p\r\nw A0 31 A1 B2 p\r\nr A1 x p\r\n", script);
            File.WriteAllLines(dld, new[] { "30 1" });
            // A file holding the odd digit string "30 1" must be refused with false.
            Assert.False(new DLD2IICConverter().ConvertDLDToIICScript(0x50, false, dld, out script, out err));

            // One INBOX BYTE and an OUTBOX of an INT and a BYTE: the outbox is 3 bytes (2 + 1),
            // the inbox write goes to register 00 and the outbox is read from 01, with count bound
            // to two bytes and state to one.
            File.WriteAllLines(mbm, new[] { "INBOX cmd BYTE", "OUTBOX count INT", "OUTBOX state BYTE" });
            var box = new MailboxImport();
            Assert.Equal(0, box.ReadMBM(mbm, out err));
            Assert.Equal(3, box.GetOutboxSize());
            box.GetScript(0x50, out script);
            Assert.Equal("w A0 00 00 p ; inbox: cmd\r\nw A0 01 r A1 @0count @1count @state p\r\n", script);
            ConfigData vars = F<ConfigData>("g_VarStruct");
            box.LoadVarsToStruct(ref vars);
            // Only the two outbox entries, count and state, become active variables.
            Assert.Equal(2, vars.GetActiveVarsCount());
            File.WriteAllLines(mbm, new[] { "OUTBOX x WORD" });
            // WORD is not accepted as a type, so ReadMBM returns a negative value.
            Assert.True(box.ReadMBM(mbm, out err) < 0);

            ConnectAndPower();
            form.actLoadVars();
            // Writes 05 00 07 at register 01 and reads them back: count is 0x0005 = 5 in column 1
            // and state is 7 in column 2.
            RunScript("w A0 01 05 00 07 p\r\n" + "w A0 01 r A1 @0count @1count @state p");
            Assert.Contains("r A1+ 05 00 07 p", Output);
            DataGridView table = F<DataGridView>("dgvCollector");
            Assert.Equal(5.0, table.Rows[0].Cells[1].Value);
            Assert.Equal(7.0, table.Rows[0].Cells[2].Value);
        });
    }
}
