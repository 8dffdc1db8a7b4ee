using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CapSense.RegisterMap;
using CapSense.Tuner;
using NorleNo.Extensions.Tuner;
using NorleNo.Tests;
using Xunit;

/// <summary>
/// The device end of the tuner's channel (the host's ICyTunerCommApi_v2): a memory image of the
/// component's register map. A command written to the tuner command register completes at once;
/// each read of the whole map counts a scan.
/// </summary>
class P032_Device : ICyTunerCommApi_v2
{
    public byte[] Memory = new byte[0];
    public readonly List<uint> Commands = new List<uint>();
    public int Reads;
    private CyRegRam m_ram;
    public bool Connected;

    /// <summary>The firmware built from these parameters (the project the tuner was opened on).</summary>
    public void Program(CapSense.CyParameters parameters)
    {
        m_ram = new CyRegRam(parameters);
        Memory = m_ram.GetByteArray();
    }

    public int ConfigureCommunications() { return 0; }
    public int ConfigureCommunications(IWin32Window owner) { return 0; }
    public int Connect() { Connected = true; return 0; }
    public int Disconnect() { Connected = false; return 0; }
    public IList<string> GetPorts() { return new List<string> { "SIM/0001" }; }
    public int SelectPort(string port) { return 0; }
    public string SelectedPort { get { return "SIM/0001"; } }
    public int AddressSizeBytes { get { return 2; } }
    public bool IsStreamingBased { get { return false; } }
    public string SummaryInfo { get { return "Port: SIM/0001"; } }
    public string ExtendedSummaryInfo { get { return "Protocol: I2C\nAddress: 8"; } }

    public int ReadData(int address, ref byte[] data, int size)
    {
        lock (Memory)
        {
            if (!Connected) return 5;
            if (address == 0 && size == Memory.Length)
            {
                // The firmware scanned again: a new scan count.
                Reads++;
                Put(m_ram.ScanCounter, (uint)Reads);
            }
            Array.Copy(Memory, address, data, 0, Math.Min(size, Memory.Length - address));
        }
        return 0;
    }

    public int ReadData(int address, ref byte[] data, int size, byte[] head, byte[] tail)
    {
        return ReadData(address, ref data, size);
    }

    public int WriteData(int address, byte[] data, int size)
    {
        lock (Memory)
        {
            if (!Connected) return 5;
            Array.Copy(data, 0, Memory, address, size);
            CyRegister cmd = m_ram.TunerCmd;
            if (address <= cmd.Address && cmd.Address < address + size)
            {
                byte[] reg = new byte[cmd.Size];
                Array.Copy(Memory, cmd.Address, reg, 0, cmd.Size);
                cmd.SetByteArray(reg);
                Commands.Add(m_ram.Cmd.Value);
                m_ram.Complete.Value = 1;
                Array.Copy(cmd.GetByteArray(), 0, Memory, cmd.Address, cmd.Size);
            }
        }
        return 0;
    }

    /// <summary>A register's value in the image, little-endian.</summary>
    private void Put(CyRegItem item, uint value)
    {
        for (int i = 0; i < item.Size; i++)
        {
            Memory[item.Address + i] = (byte)(value >> (8 * i));
        }
    }
}

[Collection("serial")]
public class P032_TunerTests
{
    /// <summary>The instance's parameters as the host hands them to the tuner: strings by name.</summary>
    internal static CyTunerParams_v1 InstanceParams(out CapSense.CyParameters parameters)
    {
        var host = new P017_Host();
        parameters = P017_ParametersTests.WithWidget(host, CapSense.CyEWidgetType.Button, CapSense.CyESensingMode.CSD);
        var result = new CyTunerParams_v1();
        // Every parameter of the instance, valued as the customizer reads it (the symbol's defaults).
        var names = typeof(CapSense.CySettings).GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)
            .Where(f => f.IsLiteral && f.FieldType == typeof(string)).Select(f => (string)f.GetRawConstantValue());
        foreach (string name in names)
        {
            PropertyInfo prop = typeof(CapSense.CySettings).GetProperty(name);
            if (prop != null && prop.GetIndexParameters().Length == 0 && (prop.PropertyType.IsEnum || prop.PropertyType.IsPrimitive))
            {
                result.SetParameter(name, Convert.ToString(prop.GetValue(parameters.Settings, null)));
            }
        }
        foreach (var kvp in host.Params)
        {
            result.SetParameter(kvp.Key, Convert.ToString(kvp.Value));
        }
        result.SetParameter("INSTANCE_NAME", "CapSense");
        return result;
    }

    /// <summary>Runs the host's launch; look sees the tuner window, then it is closed.</summary>
    internal static bool Launch(CyTunerProviderBase_v2 tuner, CyTunerParams_v1 parameters, ICyTunerCommApi_v2 comm, Action<Form> look)
    {
        Exception failure = null;
        bool looked = false;
        var timer = new Timer { Interval = 200 };
        timer.Tick += (s, e) =>
        {
            if (looked)
            {
                // A question the window asks on closing (keep the changes?) is answered No.
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    box.DialogResult = DialogResult.No;
                return;
            }
            Form main = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "CyMainForm" && f.Visible);
            if (main == null) return;
            looked = true;
            try { look(main); }
            catch (Exception ex) { failure = ex; }
            main.BeginInvoke((Action)(() => main.DialogResult = DialogResult.OK));
        };
        timer.Start();
        bool ok = tuner.LaunchTuner(parameters, comm, CyTunerGUIMode_v1.PARAMETER_MODE);
        timer.Dispose();
        if (failure != null) throw new Exception("tuner window", failure);
        return ok;
    }

    [Fact]
    public void TheTunerWindowShowsTheWidgetsAndHandsBackTheParameters()
    {
        CapSense.CyParameters parameters;
        CyTunerParams_v1 p = InstanceParams(out parameters);
        var tuner = new CyTunerProvider();
        string title = null;
        bool ok = Launch(tuner, p, new P032_Device(), f => title = f.Text);
        Assert.True(ok);
        Assert.Contains("Tuner", title);
        CyTunerParams_v1 back = tuner.GetParameters();
        Assert.Equal("CapSense", back.GetParameter("INSTANCE_NAME"));
        Assert.Contains("Button0", back.GetParameter("TunerWidgetData"));
    }

    internal static T Field<T>(object owner, string name)
    {
        return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
    }

    /// <summary>Lets the form's timers and the channel's thread run for a while.</summary>
    internal static void Pump(int ms, Func<bool> done)
    {
        DateTime end = DateTime.Now.AddMilliseconds(ms);
        while (DateTime.Now < end && !done())
        {
            Application.DoEvents();
            System.Threading.Thread.Sleep(20);
        }
    }

    [Fact]
    public void ConnectAndStartReadSensorDataIntoTheCharts()
    {
        CapSense.CyParameters parameters;
        CyTunerParams_v1 p = InstanceParams(out parameters);
        var device = new P032_Device();
        string sensor = parameters.Sensors[0].Name;
        int points = 0;
        Launch(new CyTunerProvider(), p, device, f =>
        {
            var main = (CyMainForm)f;
            device.Program(Field<CyTuner>(main, "m_tuner").CurrentParameters);
            main.Connect(new object[] { "SIM/0001" });
            Assert.True(device.Connected);
            main.StartCommunication(null);
            var chart = Field<CapSense.Tuner.Controls.Charts.CySensorDataChart>(main, "m_snsDataChart");
            Pump(5000, () => chart.GetRawCountsSeries(sensor).Count > 3);
            points = chart.GetRawCountsSeries(sensor).Count;
            main.StopCommunication(null);
            main.Disconnect(null);
        });
        Assert.True(device.Reads > 3);
        Assert.False(device.Connected);
        Assert.True(points > 3);
    }
}

/// <summary>
/// 050's tuner as the IDE opens it: a CapSense_P4_v3_0 of the installation's library placed on a
/// schematic, its menu's Launch Tuner (the tuner start-up loads the tuner in its own domain, on its own
/// thread), the tuner driven by its automation commands through the channel the start-up hands it
/// (041's transport, to the bridge and device stand-in). Each command waits at most 20 s.
/// </summary>
[Collection("serial")]
public class P032_P4v30TunerTests : IDisposable
{
    readonly NorleNo.Common.Base.CyApp m_app;
    readonly NorleNo.Framework.NorleNoFramework m_framework = new NorleNo.Framework.NorleNoFramework();

    /// <summary>The IDE's app with its main window and framework, as the IDE makes them: the tuner's commit goes there.</summary>
    class IdeApp : NorleNo.Common.Base.CyApp
    {
        public IdeApp(NorleNo.Framework.NorleNoFramework framework) : base(new string[0], false, false, false, true, false, NorleNo.Common.Base.CyProductInfo.CreatePSoCCreatorInfo(), null)
        {
            AppForm = framework.Form;
            NorleNo.Framework.NorleNoFramework.MainFramework = framework;
        }
    }
    readonly string m_file = Path.Combine(Path.GetTempPath(), "p032-" + Guid.NewGuid().ToString("N"), "top.cysch");

    public P032_P4v30TunerTests()
    {
        Environment.SetEnvironmentVariable("AUTOMATION_OVERRIDE_EXE_PATH", new Uri(typeof(NorleNo.Common.Base.CyApp).Assembly.CodeBase).LocalPath);
        m_app = new IdeApp(m_framework);
        NorleNo.Framework.CyPlugin.InitializePlugins(new NorleNo.Framework.ICyPlugin[] { new NorleNo.Common.Transport.CyTransportPlugin(), new NorleNo.Gde.Common.ValleRixPlugin() }, m_framework);
        Directory.CreateDirectory(Path.GetDirectoryName(m_file));
    }

    public void Dispose()
    {
        NorleNo.Framework.NorleNoFramework.MainFramework = null;
        m_app.Dispose();
        Directory.Delete(Path.GetDirectoryName(m_file), true);
    }

    /// <summary>A command of the tuner's automation, on a thread of its own: null when it timed out.</summary>
    static string Auto(NorleNo.CyAutomation.ICyAutoGdeTunerBase tuner, string cmd, string setValue = null)
    {
        string result = null;
        var thread = new System.Threading.Thread(() =>
        {
            string value = null;
            var err = setValue == null ? tuner.GetValue(cmd, out value) : tuner.SetValue(cmd, setValue);
            result = err.IsOk ? value ?? "" : "error: " + err.Message;
        }) { IsBackground = true };
        thread.Start();
        return thread.Join(20000) ? result : null;
    }

    [Fact]
    public void LaunchTunerOpensTheTunerWhichReadsTheSensorsWritesATuningParameterAndReportsALostConnection()
    {
        NorleNo.Common.Base.CyErr err;
        var doc = (NorleNo.Gde.Schematic.CySchematicDocument)m_framework.DocumentManager.NewFile(m_file, out err);
        var editor = (NorleNo.Gde.Schematic.CySchematicEditor)doc.ActiveEditor;
        Assert.True(editor.PlaceComponent(doc.Model.Project.Library.GetComponentMaster("CapSense_P4_v3_0", null), new System.Drawing.PointF(240, 240)).IsOK);
        NorleNo.Common.Db.GarreTec.CyInst inst = doc.Model.Insts.Single();
        // The user's widget (a CSD button), as the customizer stores it.
        P050_CustomizerTests.WithWidget(inst, new NorleNo.Common.Db.GarreTec.CyEditorInstBindContext(doc.Model),
            CapSense_P4_v3_0.CyEWidgetType.Button, CapSense_P4_v3_0.CyESensingMode.CSD);

        // The device runs the firmware built from the instance's parameters; its bridge is plugged in.
        var instParams = new CyTunerParams_v1();
        foreach (var param in inst.ActiveParams.Params) instParams.SetParameter(param.CanonicalName, param.ValueAsString);
        var firmware = new CapSense_P4_v3_0.Tuner.CyTunerParameters(new CapSense_P4_v3_0.Tuner.CyTunerInstParameters(instParams));
        firmware.GetParams();
        var device = new CapSenseDevice.CyCapSenseBridge();
        device.Program(firmware);
        NorleNo.Common.Transport.CyTransportPlugin.GetAppPlugin().TransportManager.AddChannelMgr(device);

        // The instance's menu offers Launch Tuner; a click opens the tuner.
        NorleNo.Common.GdeGfxlib.NorleNoCanvas canvas = doc.Model.SheetMgr[0].Canvas;
        canvas.SetSelectedItems(NorleNo.Common.GdeGfxlib.CySelectionTypes.REPLACE, inst.Shape);
        var menu = (NorleNo.Framework.CyPopupMenu)editor.GetType().GetMethod("GetShapePopupMenu", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(editor, new object[] { m_framework, canvas.SelectedShapes, System.Drawing.Point.Empty });
        var launch = menu.CommandLinks.Cast<ActiproSoftware.UIStudio.Bar.BarCommandLink>().Single(l => l.Command.Text == "Launch Tuner");
        Assert.Equal(ActiproSoftware.ComponentModel.DefaultableBoolean.True, launch.Enabled);
        var active = NorleNo.Gde.Common.ValleRixPlugin.GetAppPlugin().ActiveTuners;
        launch.Command.PerformClick();
        P032_TunerTests.Pump(20000, () => active.ActiveTunerCount == 1);
        var tuner = (NorleNo.CyAutomation.ICyAutoGdeTunerBase)P032_TunerTests.Field<HashSet<CyTunerProviderBase_v2>>(active, "m_activeTuners").Single();
        try
        {
            P032_TunerTests.Pump(20000, () => Auto(tuner, "Ping") == "Pong");
            Assert.Equal("", Auto(tuner, "Connect", ""));
            Assert.Equal("", Auto(tuner, "CheckAllSensors", ""));
            Assert.Equal("", Auto(tuner, "StartReading", ""));
            string sensor = firmware.Widgets[0].Sensors[0].Name;
            string raw = null;
            P032_TunerTests.Pump(10000, () => device.Scans > 3 && (raw = Auto(tuner, "GetSensorParam:" + sensor + ":Raw")) != "0");
            Assert.InRange(int.Parse(raw), 1024, 1024 + 199);

            // A tuning parameter changed and applied: the device holds the new finger threshold.
            string widget = firmware.Widgets[0].Name;
            uint wanted = uint.Parse(Auto(tuner, "GetWidgetParam:" + widget + ":FingerThreshold")) + 7;
            Assert.Equal("", Auto(tuner, "SetWidgetParam:" + widget + ":FingerThreshold", wanted.ToString()));
            Assert.Equal("", Auto(tuner, "ApplyToDevice", ""));
            var fingerTh = device.Ram.WidgetDict[widget].FingerTh;
            P032_TunerTests.Pump(5000, () => device.Value(fingerTh) == wanted);
            Assert.Equal(wanted, device.Value(fingerTh));

            // The bridge is pulled out: the tuner's error path stops reading and disconnects, so
            // it reads no more once the bridge is back.
            device.Plugged = false;
            P032_TunerTests.Pump(2000, () => false);
            device.Plugged = true;
            int scans = device.Scans;
            P032_TunerTests.Pump(1500, () => false);
            Assert.Equal(scans, device.Scans);
        }
        finally
        {
            Auto(tuner, "Close", "");
            P032_TunerTests.Pump(20000, () => active.ActiveTunerCount == 0);
        }
        Assert.Equal(0, active.ActiveTunerCount);
        Assert.Equal("", inst.ActiveParams["TunerViewPreferences"].ValueAsString);

        // Opened again and closed by the user (the window's close button): OK, and the instance
        // takes the tuner's parameters, keeping its own.
        string name = inst.GetUserGivenName(), widgets = inst.ActiveParams["WidgetData"].ValueAsString;
        launch.Command.PerformClick();
        P032_TunerTests.Pump(20000, () => active.ActiveTunerCount == 1 && X11.Close("CapSense Tuner"));
        P032_TunerTests.Pump(20000, () => doc.Model.Insts.Single().ActiveParams["TunerViewPreferences"].ValueAsString != "");
        // A tuner the close did not reach is closed here, so that no tuner thread outlives the test.
        foreach (var left in P032_TunerTests.Field<HashSet<CyTunerProviderBase_v2>>(active, "m_activeTuners").ToList())
            Auto((NorleNo.CyAutomation.ICyAutoGdeTunerBase)left, "Close", "");
        inst = doc.Model.Insts.Single();
        Assert.Contains("ViewPreferences", inst.ActiveParams["TunerViewPreferences"].ValueAsString);
        Assert.Equal(name, inst.ActiveParams["INSTANCE_NAME"].ValueAsString);
        Assert.Equal(widgets, inst.ActiveParams["WidgetData"].ValueAsString);
        Assert.True(doc.Model.IsModified);
    }

    /// <summary>The X server's window manager part: a top-level window asked to close, as its close button does.</summary>
    static class X11
    {
        [System.Runtime.InteropServices.DllImport("libX11")] static extern IntPtr XOpenDisplay(IntPtr name);
        [System.Runtime.InteropServices.DllImport("libX11")] static extern int XCloseDisplay(IntPtr display);
        [System.Runtime.InteropServices.DllImport("libX11")] static extern IntPtr XDefaultRootWindow(IntPtr display);
        [System.Runtime.InteropServices.DllImport("libX11")] static extern int XQueryTree(IntPtr display, IntPtr w, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);
        [System.Runtime.InteropServices.DllImport("libX11")] static extern int XFetchName(IntPtr display, IntPtr w, out IntPtr name);
        [System.Runtime.InteropServices.DllImport("libX11")] static extern int XFree(IntPtr data);
        [System.Runtime.InteropServices.DllImport("libX11")] static extern IntPtr XInternAtom(IntPtr display, string name, bool onlyIfExists);
        [System.Runtime.InteropServices.DllImport("libX11")] static extern int XSendEvent(IntPtr display, IntPtr w, bool propagate, IntPtr mask, IntPtr xevent);

        /// <summary>Sends WM_DELETE_WINDOW to the top-level windows of that title; false when there is none.</summary>
        public static bool Close(string title)
        {
            IntPtr display = XOpenDisplay(IntPtr.Zero), root, parent, children;
            int count, sent = 0;
            XQueryTree(display, XDefaultRootWindow(display), out root, out parent, out children, out count);
            IntPtr xevent = System.Runtime.InteropServices.Marshal.AllocHGlobal(24 * 8);
            for (int i = 0; i < count; i++)
            {
                IntPtr w = System.Runtime.InteropServices.Marshal.ReadIntPtr(children, i * IntPtr.Size), name;
                if (XFetchName(display, w, out name) != 0 && name != IntPtr.Zero)
                {
                    bool match = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(name) == title;
                    XFree(name);
                    if (match)
                    {
                        // XClientMessageEvent: type, serial, send_event, display, window, message_type, format, data.
                        for (int b = 0; b < 24 * 8; b++) System.Runtime.InteropServices.Marshal.WriteByte(xevent, b, 0);
                        System.Runtime.InteropServices.Marshal.WriteInt32(xevent, 0, 33);
                        System.Runtime.InteropServices.Marshal.WriteIntPtr(xevent, 32, w);
                        System.Runtime.InteropServices.Marshal.WriteIntPtr(xevent, 40, XInternAtom(display, "WM_PROTOCOLS", false));
                        System.Runtime.InteropServices.Marshal.WriteInt32(xevent, 48, 32);
                        System.Runtime.InteropServices.Marshal.WriteIntPtr(xevent, 56, XInternAtom(display, "WM_DELETE_WINDOW", false));
                        sent += XSendEvent(display, w, false, IntPtr.Zero, xevent) != 0 ? 1 : 0;
                    }
                }
            }
            System.Runtime.InteropServices.Marshal.FreeHGlobal(xevent);
            if (children != IntPtr.Zero) XFree(children);
            XCloseDisplay(display);
            return sent > 0;
        }
    }
}
