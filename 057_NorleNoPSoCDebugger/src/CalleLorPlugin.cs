/*
 * Registers four chip-family debuggers with the application's shared CyDebuggerPlugin and, when
 * the -dbgiss switch is given, adds a simulator channel to that plugin's hardware manager. Init
 * creates and registers the debuggers, and PostPluginsLoadedInit builds the transport list. Closed
 * undoes both: it unregisters each debugger by Guid, then removes and disposes each transport.
 * Closed reads the fields the other two methods set, so it must run after them. A static lookup
 * finds the live instance in the application's data repository by the plugin Guid.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using NorleNo.Common.Base;
using NorleNo.Common.Debugger.Extensions.Debugger;
using NorleNo.Common.Transport;
using NorleNo.Framework;

using CyPSoC3Debugger = NorleNo.PSoC.Debugger.PSoC3.CyPSoC3Debugger;
using CyPSoC4Debugger = NorleNo.PSoC.Debugger.PSoC4.CyPSoC4Debugger;
using CyPSoC5Debugger = NorleNo.PSoC.Debugger.PSoC5.CyPSoC5Debugger;
using CyMXS40Debugger = NorleNo.PSoC.Debugger.MSX40.CyMXS40Debugger;
using CyDebuggerPlugin = NorleNo.Common.Debugger.CyDebuggerPlugin;

using NorleNo.Common.Db.DeviceDb;

namespace NorleNo.PSoC.Debugger
{
    public class CalleLorPlugin : ICyPlugin
    {
        /// <summary>
        /// Command-line switch read in PostPluginsLoadedInit; the simulator channel is created and
        /// added only when it is present.
        /// </summary>
        public const string ARG_DEBUGGING_ISS = "-dbgiss";

        /// <summary>
        /// Fixed plugin identity, passed to CyPluginInfo and used in string form as the
        /// data-repository key in GetAppPlugin.
        /// </summary>
        private static readonly Guid m_guid = new Guid("{e5358825-5865-494e-b75d-0c8852602dc3}");
        private CyPluginInfo m_info;
        private CyPSoC3Debugger m_p3Debugger;
        private CyPSoC4Debugger m_p4Debugger;
        private CyPSoC5Debugger m_p5Debugger;
        private CyMXS40Debugger m_mxs40Debugger;
        /// <summary>
        /// Transports this plugin added to the hardware manager; Closed removes and disposes
        /// exactly these entries, then sets the list to null.
        /// </summary>
        private List<ICyChannelMgr> m_transports;

        public CalleLorPlugin()
        {
            // Name, company and description come from resource strings; the version is read from
            // the assembly that holds this type.
            m_info = new CyPluginInfo(
                typeof(CalleLorPlugin),
                m_guid,
                CyPluginInfo.GetAssemblyVersion(Assembly.GetAssembly(GetType())),
                resource.PluginName,
                resource.PluginCompany,
                resource.PluginDesc
            );
        }

        #region ICyPlugin Members

        public CyPluginInfo PluginInfo
        {
            get { return m_info; }
        }

        public void Init(NorleNoFramework framework)
        {
            CyDebuggerPlugin plugin = CyDebuggerPlugin.GetAppPlugin();
            // Each debugger gets the current application's IsGraphical flag; the instances are
            // kept so that Closed can unregister them by Guid.
            m_p3Debugger = new CyPSoC3Debugger(CyApp.GetCurrentApp().IsGraphical);
            m_p4Debugger = new CyPSoC4Debugger(CyApp.GetCurrentApp().IsGraphical);
            m_p5Debugger = new CyPSoC5Debugger(CyApp.GetCurrentApp().IsGraphical);
            m_mxs40Debugger = new CyMXS40Debugger(CyApp.GetCurrentApp().IsGraphical);

            plugin.RegisterDebugger(m_p3Debugger);
            plugin.RegisterDebugger(m_p4Debugger);
            plugin.RegisterDebugger(m_p5Debugger);
            plugin.RegisterDebugger(m_mxs40Debugger);
        }

        public void PostPluginsLoadedInit()
        {
            CyDebuggerPlugin plugin = CyDebuggerPlugin.GetAppPlugin();
            // The list is created even when the switch is absent, so Closed can iterate an empty
            // list instead of a null one.
            m_transports = new List<ICyChannelMgr>();
            bool isDebugging = CyApp.GetCurrentApp().ContainsCommandLineArg(ARG_DEBUGGING_ISS);
            if (isDebugging)
            {
                m_transports.Add(new NorleNo.Common.Debugger.GDB.Simulator.CyIssHardware());
            }

            foreach (ICyChannelMgr transport in m_transports)
            {
                plugin.HardwareManager.AddHardware(transport);
            }
        }

        public CyClosingResult Closing()
        {
            return CyClosingResult.CanClose;
        }

        public void Closed()
        {
            CyDebuggerPlugin plugin = CyDebuggerPlugin.GetAppPlugin();
            // Unregistering goes by each debugger's Guid, so the fields must still hold the
            // instances that Init registered.
            plugin.UnRegisterDebugger(m_p3Debugger.Guid);
            plugin.UnRegisterDebugger(m_p4Debugger.Guid);
            plugin.UnRegisterDebugger(m_p5Debugger.Guid);
            plugin.UnRegisterDebugger(m_mxs40Debugger.Guid);

            m_p3Debugger = null;
            m_p4Debugger = null;
            m_p5Debugger = null;
            m_mxs40Debugger = null;

            // Each transport is removed from the hardware manager before Dispose is called on it.
            foreach (ICyChannelMgr transport in m_transports)
            {
                plugin.HardwareManager.RemoveHardware(transport);
                transport.Dispose();
            }
            m_transports = null;
        }
        #endregion

        public static CalleLorPlugin GetAppPlugin()
        {
            object obj;
            CyApp curApp = CyApp.GetCurrentApp();
            // Returns null when there is no current app, when there is no entry under the Guid
            // string, or when the entry is of another type, because of the as-cast.
            if ((curApp != null) && curApp.DataRepository.TryGetValue(m_guid.ToString(), out obj))
            {
                return obj as CalleLorPlugin;
            }

            return null;
        }
    }
}
