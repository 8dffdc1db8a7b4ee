// Written from its callers (057's CyPsocFrontend): the IDE's debug menu and session, which the debugger
// plug-in makes in the IDE, and the tool windows the frontends add to it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Bar;
using ActiproSoftware.UIStudio.Dock;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Debugger.Extensions.Debugger;
using NorleNo.CyAutomation;
using NorleNo.Framework;
using NorleNo.Framework.FontColor;

namespace NorleNo.Common.Debugger
{
    /// <summary>The IDE side of a debugger: the windows and commands it adds while its backend debugs.</summary>
    public interface ICyDebuggerFrontend
    {
        CyErr Attach(NorleNoFramework framework, CyInterfaceMgr interfaceMgr, CyDebugHardwareMgr hwMgr, CyBackendWrapper backendWrapper, ICyDebuggerBackend backend);
        CyErr Detach();
    }

    /// <summary>
    /// The IDE's Debug menu: Debug (asks for the program to debug and starts a session on the first
    /// debuggable target), Stop Debugging, and the Windows popup where the frontends list their windows.
    /// </summary>
    public class CyInterfaceMgr : ICyCommandTarget
    {
        public static readonly CyCommandID DebugMenuId = CyCommandID.ObtainID("Debug", "Debug Menu");
        public static readonly CyCommandID StartId = CyCommandID.ObtainID("Debug", "Debug");
        public static readonly CyCommandID StopId = CyCommandID.ObtainID("Debug", "Stop Debugging");
        public static readonly CyCommandID WindowsId = CyCommandID.ObtainID("Debug", "Windows");

        private readonly NorleNoFramework m_framework;
        private readonly CyBackendWrapper m_wrapper;

        public CyInterfaceMgr(NorleNoFramework framework, CyBackendWrapper wrapper)
        {
            m_framework = framework;
            m_wrapper = wrapper;
            wrapper.InterfaceMgr = this;
            CyMenuBar menu = new CyMenuBar("Debug");
            BarPopupButtonLink debug = (BarPopupButtonLink)CyPopupButtonCommand.Obtain(framework, DebugMenuId, "&Debug").CreateCommandLink();
            debug.CommandLinks.Add(CyButtonCommand.Obtain(framework, StartId, "&Debug").CreateCommandLink());
            debug.CommandLinks.Add(CyButtonCommand.Obtain(framework, StopId, "Stop Debugging").CreateCommandLink());
            SessionWindowsCmdLink = (BarPopupButtonLink)CyPopupButtonCommand.Obtain(framework, WindowsId, "&Windows").CreateCommandLink(true);
            debug.CommandLinks.Add(SessionWindowsCmdLink);
            menu.CommandLinks.Add(debug);
            framework.RegisterCommandHandler(StartId, this, (sender, e) => StartDebugging());
            framework.RegisterCommandHandler(StopId, this, (sender, e) => m_wrapper.EndSession());
            framework.RequestMenuMerge(menu);
        }

        /// <summary>The windows listed while a session runs, and those listed without one (the same Windows popup).</summary>
        public BarPopupButtonLink SessionWindowsCmdLink { get; private set; }
        public BarPopupButtonLink NoSessionWindowsCmdLink { get { return SessionWindowsCmdLink; } }

        /// <summary>The dock areas of the debugger's windows: information (console) and data.</summary>
        public string InfoDock { get { return "Info"; } }
        public string DataDock { get { return "Data"; } }

        /// <summary>Lists the command in the popups (once each); clicks go to the handler through the target.</summary>
        public void AddCommandItem(CyButtonCommand command, BarPopupButtonLink[] links, ICyCommandTarget target,
            EventHandler<CyCommandClickedEventArgs> handler, bool beginGroup)
        {
            m_framework.RegisterCommandHandler(command.ID, target, handler);
            foreach (BarPopupButtonLink link in links.Distinct().Where(l => !l.CommandLinks.Contains(command.FullName)))
            {
                link.CommandLinks.Add(command.CreateCommandLink(beginGroup));
            }
        }

        public void RemoveCommandItem(CyButtonCommand command, ICyCommandTarget target)
        {
            m_framework.UnregisterAllCommandHandlers(target);
            SessionWindowsCmdLink.CommandLinks.RemoveAll(l => l.Command == command);
        }

        /// <summary>Asks for the program (an ELF file) and starts debugging it; an error goes to the Output window.</summary>
        private void StartDebugging()
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "ELF files (*.elf)|*.elf|All files (*.*)|*.*" })
            {
                if (dialog.ShowDialog(m_framework.Form) == DialogResult.OK)
                {
                    m_wrapper.StartSession(dialog.FileName);
                }
            }
        }

        public void Execute(EventHandler<CyCommandClickedEventArgs> handler, object sender, CyCommandClickedEventArgs e)
        {
            handler(sender, e);
        }

        public bool IsValid(CyCommandID commandId)
        {
            bool running = m_wrapper.RunStatus == CyAutoDbgRunState.Running;
            return commandId == StopId ? running : !running;
        }
    }

    /// <summary>
    /// The debug session as the IDE sees it: the backend of the debugger that supports the first
    /// debuggable target, its frontend, whether a session runs and whether the target is about to run
    /// (GDB/MI "*running" until "*stopped"); GDB's traffic is passed on as LogChanged.
    /// </summary>
    public class CyBackendWrapper
    {
        private readonly NorleNoFramework m_framework;
        private ICyDebuggerFrontend m_frontend;

        public CyBackendWrapper(NorleNoFramework framework)
        {
            m_framework = framework;
            RunStatus = CyAutoDbgRunState.NotRunning;
        }

        public CyInterfaceMgr InterfaceMgr { get; internal set; }
        public ICyDebuggerBackend Backend { get; private set; }
        public CyAutoDbgRunState RunStatus { get; private set; }
        public bool WillRun { get; private set; }

        /// <summary>A line GDB gave (true) or was sent.</summary>
        public event Action<string, bool> LogChanged;

        /// <summary>Starts the session on the program; the error is also written to the Output window.</summary>
        public CyErr StartSession(string debugFile)
        {
            CyDebuggerPlugin plugin = CyDebuggerPlugin.GetAppPlugin();
            CyErr err = new CyErr("No debug target was found on the connected hardware.");
            foreach (ICySupportedTarget target in plugin.HardwareManager.GetTargets().OfType<ICySupportedTarget>())
            {
                ICyDcDevice device = CyDcPlugin.GetAppPlugin().DeviceCatalog.GetDevice(target.DisplayName);
                CyDebugger debugger = device == null ? null : plugin.Debuggers.FirstOrDefault(d => d.IsSupported(device));
                ICyDebuggerBackend backend = debugger == null ? null : debugger.CreateBackend();
                if (backend == null)
                {
                    continue;
                }
                Backend = backend;
                backend.LogChanged += OnLogChanged;
                m_frontend = debugger.CreateFrontend();
                err = m_frontend == null ? CyErr.Ok : m_frontend.Attach(m_framework, InterfaceMgr, plugin.HardwareManager, this, backend);
                if (err.IsOk)
                {
                    RunStatus = CyAutoDbgRunState.Running;
                    err = backend.StartSession(target, true, debugFile, new string[0]);
                }
                if (err.IsNotOk)
                {
                    EndSession();
                }
                break;
            }
            if (err.IsNotOk)
            {
                plugin.DebugMessageMgr.WriteLine("Unable to start debugging {0}: {1}", debugFile, err.Message);
            }
            m_framework.UpdateCommandValidity();
            return err;
        }

        public CyErr EndSession()
        {
            CyErr err = CyErr.Ok;
            if (m_frontend != null)
            {
                m_frontend.Detach();
                m_frontend = null;
            }
            if (Backend != null)
            {
                err = Backend.EndSession();
                Backend.LogChanged -= OnLogChanged;
                Backend = null;
            }
            RunStatus = CyAutoDbgRunState.NotRunning;
            WillRun = false;
            m_framework.UpdateCommandValidity();
            return err;
        }

        /// <summary>Sends a command of the GDB console (refused while the target runs).</summary>
        public CyErr ExecuteCommand(string command)
        {
            return Backend == null ? new CyErr("No debug session is running.") : Backend.ExecuteCommand(command);
        }

        private void OnLogChanged(string data, bool response)
        {
            if (response && data.StartsWith("*running"))
            {
                WillRun = true;
            }
            else if (response && data.StartsWith("*stopped"))
            {
                WillRun = false;
            }
            Action<string, bool> handler = LogChanged;
            if (handler != null)
            {
                handler(data, response);
            }
        }
    }

    /// <summary>The open project's data the debugger checks before a session: its design-wide resource models.</summary>
    public class BrileVikDebugData
    {
        private readonly NorleNo.Common.ProjMgmt.DWR.CyDWRMgr m_dwrMgr;

        public BrileVikDebugData(NorleNo.Common.ProjMgmt.DWR.CyDWRMgr dwrMgr)
        {
            m_dwrMgr = dwrMgr;
        }

        /// <summary>The model of the type; null without a project or such a model.</summary>
        public object GetResourceModel(NorleNo.Common.Db.DeviceDb.Catalog.CyResourceType type)
        {
            return m_dwrMgr == null ? null : m_dwrMgr.GetResourceModel<object>(type);
        }
    }

    /// <summary>A debugger tool window showing one view.</summary>
    public class CyDebugToolWindow<T> : CyToolWindow where T : Control
    {
        public CyDebugToolWindow(T view, NorleNoFramework framework, CyUniqueID id, string text, CyDefaultDockInfo dockInfo, string helpTopic)
            : base(framework, id, text)
        {
            View = view;
            view.Dock = DockStyle.Fill;
            Controls.Add(view);
        }

        public T View { get; private set; }

        /// <summary>The window joins the main window's tool windows.</summary>
        public void InitializeDefaultGlobalDock()
        {
            Framework.RequestVisible(this);
        }

        public void UserActivate(bool focus)
        {
            Activate(focus);
        }
    }

    /// <summary>
    /// GDB's console: what GDB is sent and gives (console output unquoted, so "info registers" shows
    /// the registers and a stop its frame), and a line to type GDB commands in.
    /// </summary>
    public class CyConsoleView : UserControl
    {
        private readonly CyBackendWrapper m_wrapper;

        public CyConsoleView(CyBackendWrapper wrapper)
        {
            m_wrapper = wrapper;
            Output = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill };
            Input = new TextBox { Dock = DockStyle.Bottom };
            Input.KeyDown += (sender, e) =>
            {
                if (e.KeyCode == Keys.Enter)
                {
                    CyErr err = m_wrapper.ExecuteCommand(Input.Text);
                    Input.Clear();
                    if (err.IsNotOk)
                    {
                        Append(err.Message);
                    }
                }
            };
            Controls.AddRange(new Control[] { Output, Input });
            wrapper.LogChanged += OnLogChanged;
        }

        public TextBox Output { get; private set; }
        public TextBox Input { get; private set; }

        private void OnLogChanged(string data, bool response)
        {
            string text = data.TrimEnd('\r', '\n');
            if (text.StartsWith("~"))
            {
                text = CyDebugUtil.UnescapeCString(text.Substring(1)).TrimEnd('\n');
            }
            if (IsHandleCreated)
            {
                BeginInvoke(new Action<string>(Append), (response ? string.Empty : "> ") + text);
            }
        }

        private void Append(string text)
        {
            Output.AppendText(text.Replace("\n", Environment.NewLine) + Environment.NewLine);
        }
    }

    /// <summary>The Serial Wire Viewer's data (a view over an SWV channel; 041's channels give none here).</summary>
    public class CySwvDataView : UserControl
    {
        public CySwvDataView(CyBackendWrapper wrapper, CyDebugHardwareMgr hwMgr, CyStsMsgMgr msgMgr)
        {
            Controls.Add(new ListBox { Dock = DockStyle.Fill });
        }
    }

    /// <summary>The fonts and colours of the console and SWV windows.</summary>
    public sealed class CyConsoleWindowSettings : CyApplicationSettingsBase, ICyFontColorSettings { }
    public sealed class CySwvDataWindowSettings : CyApplicationSettingsBase, ICyFontColorSettings { }
}

namespace NorleNo.Common.Debugger.Properties
{
    /// <summary>The debugger windows' icons: one strip of 16x16 images (blank placeholders), each window's at its index.</summary>
    public sealed class CyDebuggerImage
    {
        private static readonly CyUniqueID STRIP_ID = new CyUniqueID("Debugger", new Guid("5B0C2E71-6D3A-4F8E-9A41-2C7D8E5F1B93"), "Debugger Window Images");
        private static Bitmap s_strip;

        public static readonly CyDebuggerImage BreakpointWindow = new CyDebuggerImage(0);
        public static readonly CyDebuggerImage CommandConsoleWindow = new CyDebuggerImage(1);
        public static readonly CyDebuggerImage SwvDataWindow = new CyDebuggerImage(2);

        private CyDebuggerImage(int index)
        {
            Index = index;
        }

        public int Index { get; private set; }
        public CyUniqueID Id { get { return STRIP_ID; } }

        /// <summary>The whole strip the image is part of.</summary>
        public Image ImageList
        {
            get { return s_strip ?? (s_strip = new Bitmap(16 * 3, 16)); }
        }
    }
}
