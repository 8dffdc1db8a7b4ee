using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using PRoC_UI_Programmer;
using Xunit;

[Collection("serial")]
public class P048_MainFormTests
{
    const string Port1 = "MiniProg3/1A2B3C4D5E6F";

    static T Field<T>(object o, string name)
    {
        return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
    }

    static bool Pump(Func<bool> until, int ms = 10000)
    {
        DateTime end = DateTime.Now.AddMilliseconds(ms);
        while (!until() && DateTime.Now < end)
        {
            Application.DoEvents();
            System.Threading.Thread.Sleep(10);
        }
        return until();
    }

    // Runs the program once from its Main, closing the window when it is idle. This also
    // makes it the entry assembly, whose version the window's title shows.
    static void RunProgramOnce()
    {
        if (Assembly.GetEntryAssembly() != null) return;
        EventHandler close = (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Close(); };
        Application.Idle += close;
        try { AppDomain.CurrentDomain.ExecuteAssembly(typeof(MainForm).Assembly.Location); }
        finally { Application.Idle -= close; }
    }

    // The window as the program opens it, from cleared settings.
    static MainForm Open()
    {
        RunProgramOnce();
        Registry.CurrentUser.DeleteSubKeyTree("Software\\PRoC-UI Programmer", false);
        MainForm form = new MainForm();
        form.Show();
        Application.DoEvents();
        return form;
    }

    static void Connect(MainForm form)
    {
        Field<Button>(form, "bConnect").PerformClick();
        Assert.True(Pump(() => form.GetStatus(MainForm.enumStatusBar.CONNECTED) && Field<Button>(form, "bProgram").Enabled));
    }

    static string HexFile(int bytes)
    {
        List<string> lines = new List<string>();
        for (int a = 0; a < bytes; a += 16)
        {
            List<byte> b = new List<byte> { 16, (byte)(a >> 8), (byte)a, 0 };
            for (int i = 0; i < 16; ++i) b.Add((byte)(a + i));
            b.Add((byte)(-b.Sum(x => x)));
            lines.Add(":" + string.Concat(b.Select(x => x.ToString("X2"))));
        }
        lines.Add(":00000001FF");
        string path = Path.Combine(Path.GetTempPath(), "p048_" + bytes + ".hex");
        File.WriteAllLines(path, lines);
        return path;
    }

    static List<string> Log(MainForm form)
    {
        return Field<DataGridView>(form, "dgvLog").Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value).ToList();
    }

    [Fact]
    public void Opens_ListsMiniProg3Ports_Connects_LoadsFamilyAndDevices()
    {
        MainForm form = Open();
        try
        {
            ComboBox ports = Field<ComboBox>(form, "cbPorts");
            Assert.Equal(new[] { Port1, "MiniProg3/0F1E2D3C4B5A" }, ports.Items.Cast<string>());
            Assert.Equal("CYRF89xxx", Field<ComboBox>(form, "cbFamilies").Text);
            Assert.Equal(new[] { "CYRF89xxx-32K", "CYRF89xxx-16K" }, Field<ComboBox>(form, "cbDevices").Items.Cast<string>());

            Connect(form);
            Assert.True(form.GetStatus(MainForm.enumStatusBar.CONNECTED));
            Assert.Equal(Port1, form.GetActivePort());
            Assert.Contains(Log(form), l => l.StartsWith("Connected " + Port1));
            Assert.False(Field<ComboBox>(form, "cbPorts").Enabled);
        }
        finally { form.Close(); }
    }

    [Fact]
    public void Settings_AndRecentHexFiles_AreKeptAcrossSessions()
    {
        MainForm form = Open();
        string a = HexFile(16), b = HexFile(32);
        try
        {
            Connect(form);
            Field<RadioButton>(form, "rbPowerCycle").Checked = true;
            Field<RadioButton>(form, "rbOn").Checked = true;
            Field<ComboBox>(form, "cbVoltage").SelectedIndex = 2;
            Field<ComboBox>(form, "cbDevices").SelectedIndex = 1;
            form.actSetHexFile(a);
            form.actSetHexFile(b);
            Assert.Equal("Power", form.GetAcquireMode());
            Assert.Equal(1, form.GetVerification());
            Assert.Equal(PP_ComLib_Wrapper.enumVoltages.Volt18, form.actGetVoltageSource());
            Assert.Equal(new[] { b, a }, form.GetHexFileList());
            Assert.Equal(2, Field<ContextMenuStrip>(form, "cmsResHexFile").Items.Count);
        }
        finally { form.Close(); }

        MainForm again = new MainForm();
        again.Show();
        Application.DoEvents();
        try
        {
            Assert.True(again.GetStatus(MainForm.enumStatusBar.CONNECTED));
            Assert.True(Field<RadioButton>(again, "rbPowerCycle").Checked);
            Assert.True(Field<RadioButton>(again, "rbOn").Checked);
            Assert.Equal("1.8 V", Field<ComboBox>(again, "cbVoltage").Text);
            Assert.Equal("CYRF89xxx-16K", Field<ComboBox>(again, "cbDevices").Text);
            Assert.Equal(b, Field<TextBox>(again, "tbHexFile").Text);
            Assert.Equal(new[] { b, a }, again.GetHexFileList());
        }
        finally { again.Close(); }
    }

    [Fact]
    public void Program_RunsOnWorker_WithProgressAndLog_AndPasses()
    {
        MainForm form = Open();
        try
        {
            Connect(form);
            Field<Button>(form, "bPower").PerformClick();
            Assert.True(Pump(() => form.GetStatus(MainForm.enumStatusBar.POWERED)));
            form.actSetHexFile(HexFile(1024));
            Field<Button>(form, "bProgram").PerformClick();
            Assert.True(form.IsBusy());
            Assert.True(Pump(() => form.GetStatus(MainForm.enumStatusBar.PASS)));
            Assert.Equal(0, form.actGetLastOpResult());
            ToolStripProgressBar bar = Field<ToolStripProgressBar>(form, "tsProgressBar");
            Assert.Equal(8, bar.Maximum);
            Assert.Equal(8, bar.Value);
            Assert.Contains("Programming of 8 rows succeeded", Log(form));
            Assert.Equal("Programming finished", Log(form)[0]);
        }
        finally { form.Close(); }
    }

    [Fact]
    public void Abort_StopsRunningProgram_AndReopensPort()
    {
        MainForm form = Open();
        try
        {
            Connect(form);
            form.actSetAcquireMode("Power");
            form.actSetHexFile(HexFile(32768));
            form.actProgram();
            Assert.True(Pump(() => Field<ToolStripProgressBar>(form, "tsProgressBar").Value > 2));
            int terminator = Field<int>(form, "m_serverProcessID");
            Assert.NotEqual(System.Diagnostics.Process.GetCurrentProcess().Id, terminator);

            form.actProgram();
            Assert.False(form.IsBusy());
            Assert.Equal(-1, form.actGetLastOpResult());
            Assert.Contains("Operation canceled!", Log(form));
            Assert.NotEqual(terminator, Field<int>(form, "m_serverProcessID"));
            Assert.True(Pump(() => form.GetStatus(MainForm.enumStatusBar.FAIL) && form.GetStatus(MainForm.enumStatusBar.CONNECTED)));
        }
        finally { form.Close(); }
    }

    [Fact]
    public void Program_MissingHexFile_IsReported()
    {
        MainForm form = Open();
        try
        {
            Connect(form);
            form.actSetHexFile("/nonexistent/p048.hex");
            form.actProgram();
            Assert.True(Pump(() => !form.IsBusy()));
            Assert.Equal(-1, form.actGetLastOpResult());
            Assert.Equal("Hex file /nonexistent/p048.hex is not found", form.actGetLastError());
            Assert.Contains("Hex file /nonexistent/p048.hex is not found", Log(form));
        }
        finally { form.Close(); }
    }
}
