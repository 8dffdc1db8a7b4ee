using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Bar;
using NorleNo.Common;
using NorleNo.Common.Base;
using NorleNo.Common.Debugger;
using NorleNo.Common.Debugger.Extensions.Debugger;
using NorleNo.Common.Debugger.Properties;
using NorleNo.Framework;
using NorleNo.Framework.FontColor;
using NorleNo.CyAutomation;


namespace NorleNo.PSoC.Debugger
{
    /// <summary>
    /// A class that provides the Frontend functionality for the PSoC Debug plugin.
    /// </summary>
    public class CyPsocFrontend : ICyDebuggerFrontend, ICyCommandTarget
    {
        /********************* static interface *********************/

        private static readonly NorleNo.Framework.CyCommandID m_cmdConsoleID = CyCommandID.ObtainID("Debug", "Command Console");
        /// <summary>
        /// Command IDs are static, so every frontend instance shares the same console and SWV
        /// commands.
        /// </summary>
        private static readonly NorleNo.Framework.CyCommandID m_swvDataID = CyCommandID.ObtainID("Debug", "SWV Data View");
        private static readonly NorleNo.Framework.CyUniqueID WINDOWS_ID = new CyUniqueID("PSoC3 Debugger", new Guid("0A85AEBC-0AD7-45cf-A3E0-66FA66D040C9"), "PSoC3 Debugger Windows");


        #region ICyDebuggerFrontEnd Memebers
        #region Initialize

        protected NorleNoFramework m_framework;
        protected CyInterfaceMgr m_interfaceMgr;
        protected CyBackendWrapper m_backendWrapper;
        protected CyDebugHardwareMgr m_hwMgr;
        protected CyStsMsgMgr m_msgMgr;
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public CyPsocFrontend()
        {
            // Buttons stay null unless Attach sees the -dbgcc switch.
            m_cmdConsoleBtn = null;
            m_swvDataBtn = null;

        }


        /// <summary>
        /// Attaches the extensions Frontend to the framework, and the backend passed in.
        /// </summary>
        /// <param name="framework">The .Designer framework reference.</param>
        /// <param name="backend">The built ("attached") backend.</param>
        /// <returns>Returns an CyErr telling you if the initialization failed.</returns>
        public virtual CyErr Attach(NorleNoFramework framework, CyInterfaceMgr interfaceMgr, CyDebugHardwareMgr hwMgr,
                                                                CyBackendWrapper backendWrapper, ICyDebuggerBackend backend)
        {
            // save this away for use elsewhere
            m_backendWrapper = backendWrapper;
            m_interfaceMgr = interfaceMgr;
            m_hwMgr = hwMgr;
            // Stored before the switch test so the command handlers can use these fields when the
            // windows are created.
            m_framework = framework;

            // Only initialize if command-line argument is correct
            if (CyApp.GetCurrentApp().ContainsCommandLineArg("-dbgcc"))
            {
                m_toolWindowImages = new ImageList();
                // The window icons come from this strip by index, so CommandConsoleWindow.Index
                // and SwvDataWindow.Index must point into it.
                m_toolWindowImages.Images.AddStrip(CyDebuggerImage.BreakpointWindow.ImageList);

                // Initialize the console.
                m_cmdConsoleBtn = CyButtonCommand.Obtain(framework, m_cmdConsoleID, resource.FrontendWindowConsole, CyDebuggerImage.CommandConsoleWindow.Index, CyDebuggerImage.CommandConsoleWindow.Id);
                // Ctrl+D is a prefix chord: Ctrl+D then N opens the console.
                m_cmdConsoleBtn.KeyboardShortcuts.Add(new BarKeyboardShortcut(null, Keys.Control | Keys.D, Keys.N));
                m_cmdConsoleBtn.CanCustomizeCreate = false;
                // The console is listed only under the session windows link.
                m_interfaceMgr.AddCommandItem(m_cmdConsoleBtn, new BarPopupButtonLink[] { m_interfaceMgr.SessionWindowsCmdLink }, this, CmdConsoleCommand, true);

                // Initialize the SWV Data View
                m_swvDataBtn = CyButtonCommand.Obtain(framework, m_swvDataID, resource.FrontendWindowSwv, CyDebuggerImage.SwvDataWindow.Index, CyDebuggerImage.SwvDataWindow.Id);
                m_swvDataBtn.KeyboardShortcuts.Add(new BarKeyboardShortcut(null, Keys.Control | Keys.D, Keys.S));
                m_swvDataBtn.CanCustomizeCreate = false;
                // The SWV view is listed with and without a session; the last argument is true
                // only when no console button was made, which never happens on this path.
                m_interfaceMgr.AddCommandItem(m_swvDataBtn, new BarPopupButtonLink[] { m_interfaceMgr.SessionWindowsCmdLink, m_interfaceMgr.NoSessionWindowsCmdLink }, this, SwvDataCommand, m_cmdConsoleBtn == null);
            }

            return CyErr.Ok;
        }

        /// <summary>
        /// Gets a list of font and color settings for the debugger.
        /// </summary>
        /// <returns>IEnumerable of objects that support color settings</returns>
        public IEnumerable<ICyFontColorSettings> GetColorSettings()
        {
            // Yield font and color settings for debug windows
            if (CyApp.GetCurrentApp().ContainsCommandLineArg("-dbgcc"))
            {
                // Console
                yield return CyApp.AquireSettings<CyConsoleWindowSettings>();

                // SWV Data View
                yield return CyApp.AquireSettings<CySwvDataWindowSettings>();
            }
        }

        /// <summary>
        /// Detaches the extensions Frontend from the framework, and the backend passed in.
        /// </summary>
        /// <returns>Returns an CyERR telling you if the detach failed.</returns>
        public virtual CyErr Detach()
        {
            // Remove menu and toolbar options
            if (CyApp.GetCurrentApp().ContainsCommandLineArg("-dbgcc"))
            {
                // Console commands
                m_interfaceMgr.RemoveCommandItem(m_cmdConsoleBtn, this);

                // SWV Data
                m_interfaceMgr.RemoveCommandItem(m_swvDataBtn, this);
            }
            return CyErr.Ok;
        }       

        #endregion


        #region ICyCommandTarget impl

        /// <summary>
        /// Runs the handler straight away on the calling thread; the handlers move themselves to
        /// the UI thread.
        /// </summary>
        public void Execute(EventHandler<CyCommandClickedEventArgs> handler, object sender, CyCommandClickedEventArgs e)
        {
            handler(sender, e);
        }

        public bool IsValid(CyCommandID commandId)
        {
            bool ret = false;
            // Read before the switch test, so m_backendWrapper must be set by Attach before any
            // IsValid call.
            CyAutoDbgRunState state = m_backendWrapper.RunStatus;

            CyApp app = CyApp.GetCurrentApp();

            // Without -dbgcc the buttons are null and the second branch reads
            // m_swvDataBtn.CommandID; IsValid relies on being called only when the switch is on.
            if (app.ContainsCommandLineArg("-dbgcc") && commandId == m_cmdConsoleBtn.CommandID)
            {
                // Console window is only valid while debugging and not about to run.
                ret = (state == CyAutoDbgRunState.Running) && !m_backendWrapper.WillRun;
            }
            else if (commandId == m_swvDataBtn.CommandID)
            {
                // Uses the plugin's hardware manager rather than m_hwMgr.
                CyDebuggerPlugin plugin = CyDebuggerPlugin.GetAppPlugin();

                // any valid target and a connected SWV channel means we can enable
                ret = (plugin.HardwareManager.SelectedTarget != null) && 
                      (plugin.HardwareManager.SelectedTarget.Channel.IsTransportActive<NorleNo.Common.Transport.ICySwvChannel>());
            }

            // Unknown command IDs are reported as not valid.
            return ret;
        }

        #endregion




        #region Command and Menu members
        CyButtonCommand m_cmdConsoleBtn;

        /// <summary>
        /// Created only when -dbgcc is present; the window commands index into it.
        /// </summary>
        ImageList m_toolWindowImages;

        CyDebugToolWindow<CyConsoleView> m_cmdConsoleWindow;
        CyButtonCommand m_swvDataBtn;
        CyDebugToolWindow<CySwvDataView> m_swvDataWindow;

        /// <summary>
        /// Creates the console window on first use, then reuses it for every later click.
        /// </summary>
        private void CmdConsoleCommand(object sender, CyCommandClickedEventArgs args)
        {
            if (CyApp.Current.InvokeRequired)
            {
                // Posts the call back to the UI thread because window controls must be created
                // there.
                CyApp.Current.BeginInvoke(new EventHandler<CyCommandClickedEventArgs>(CmdConsoleCommand), sender, args);
                return;
            }

            if (m_cmdConsoleWindow == null)
            {
                string consoleWindowString = resource.FrontendWindowConsole; 

                CyDebuggerPlugin plugin = CyDebuggerPlugin.GetAppPlugin();
                // The window ID is built from the localized title, so a different UI language
                // gives a different ID and its saved layout is not found.
                CyUniqueID windowID = new CyUniqueID("CyPSoc3Frontend", plugin.PluginInfo.Guid, consoleWindowString);
                bool hasPreservedState = m_framework.UnknownToolWindowStatePreservationInfoExistsFor(windowID);

                CyConsoleView view = new CyConsoleView(m_backendWrapper);

                // Ampersands are stripped because the menu caption uses them as mnemonic markers.
                m_cmdConsoleWindow = new CyDebugToolWindow<CyConsoleView>(view, m_framework, windowID, consoleWindowString.Replace("&", ""),
                    new CyDefaultDockInfo(m_interfaceMgr.InfoDock, ActiproSoftware.UIStudio.Dock.DockOperationType.AddToDockContainer),
                    string.Empty);
                m_cmdConsoleWindow.Image = m_toolWindowImages.Images[CyDebuggerImage.CommandConsoleWindow.Index];

                // If there is not preserved state, put it in the global dock
                if (!hasPreservedState)
                    m_cmdConsoleWindow.InitializeDefaultGlobalDock();
            }

            m_cmdConsoleWindow.UserActivate(true);
        }

         
        /// <summary>
        /// Creates the SWV data window on first use and reuses it afterwards.
        /// </summary>
        private void SwvDataCommand(object sender, CyCommandClickedEventArgs args)
        {
            if (CyApp.Current.InvokeRequired)
            {
                CyApp.Current.BeginInvoke(new EventHandler<CyCommandClickedEventArgs>(SwvDataCommand), sender, args);
                return;
            }

            if (m_swvDataWindow == null)
            {
                // The ID and title come from the preference string, not FrontendWindowSwv used for
                // the button.
                string swvDataWindowString = resource.FrontendPreferenceSwv;

                CyDebuggerPlugin plugin = CyDebuggerPlugin.GetAppPlugin();
                CyUniqueID windowID = new CyUniqueID("CyPSoc3Frontend", plugin.PluginInfo.Guid, swvDataWindowString);
                bool hasPreservedState = m_framework.UnknownToolWindowStatePreservationInfoExistsFor(windowID);

                // m_msgMgr is never assigned in this class, so the view receives whatever value
                // the field holds.
                CySwvDataView view = new CySwvDataView(m_backendWrapper, m_hwMgr, m_msgMgr);

                m_swvDataWindow = new CyDebugToolWindow<CySwvDataView>(view, m_framework, windowID, swvDataWindowString,
                    new CyDefaultDockInfo(m_interfaceMgr.DataDock, ActiproSoftware.UIStudio.Dock.DockOperationType.AddToDockContainer),
                   "Debugger/SWV_Window.htm");
                m_swvDataWindow.Image = m_toolWindowImages.Images[CyDebuggerImage.SwvDataWindow.Index];


                // If there is not preserved state, put it in the global dock
                if (!hasPreservedState)
                    m_swvDataWindow.InitializeDefaultGlobalDock();
            }

            m_swvDataWindow.UserActivate(true);
        }
        
        #endregion


    }
}
