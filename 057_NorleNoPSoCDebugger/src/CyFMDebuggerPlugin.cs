/*
 * Registers the single FM debugger with the application's shared CyDebuggerPlugin in Init and
 * unregisters it by Guid in Closed. It has no post-load work and always allows closing. Closed
 * dereferences the field that Init sets, so Init must have run first. GetAppPlugin finds the live
 * instance in the application's data repository under the plugin Guid string.
 */
using System;
using System.Reflection;

using NorleNo.Common.Base;
using NorleNo.Framework;

using CyDebuggerPlugin = NorleNo.Common.Debugger.CyDebuggerPlugin;
using NorleNo.Common.Debugger;
using NorleNo.Common.Debugger.Extensions.Debugger;

namespace NorleNo.PSoC.Debugger
{
    public class CyFMDebuggerPlugin : ICyPlugin
    {
        private static readonly Guid m_guid = new Guid("{69F0CA1E-E69F-4A0D-B2DF-02FD16F337AF}");
        private CyPluginInfo m_info;
        private FM.CyFMDebugger m_fmDebugger;

        public CyFMDebuggerPlugin()
        {
            // Metadata uses the FM-specific name and description resources, the shared company
            // string, and this assembly's version.
            m_info = new CyPluginInfo(typeof(CyFMDebuggerPlugin), m_guid, CyPluginInfo.GetAssemblyVersion(Assembly.GetAssembly(GetType())), resource.FmPluginName, resource.PluginCompany, resource.FmPluginDesc);
        }

        #region ICyPlugin Members

        public CyPluginInfo PluginInfo
        {
            get { return m_info; }
        }

        public void Init(NorleNoFramework framework)
        {
            m_fmDebugger = new FM.CyFMDebugger(CyApp.Current.IsGraphical);

            CyDebuggerPlugin plugin = CyDebuggerPlugin.GetAppPlugin();
            plugin.RegisterDebugger(m_fmDebugger);
        }

        public void PostPluginsLoadedInit()
        {
        }

        public CyClosingResult Closing()
        {
            return CyClosingResult.CanClose;
        }

        public void Closed()
        {
            CyDebuggerPlugin plugin = CyDebuggerPlugin.GetAppPlugin();
            plugin.UnRegisterDebugger(m_fmDebugger.Guid);

            m_fmDebugger = null;
        }
        #endregion

        public static CyFMDebuggerPlugin GetAppPlugin()
        {
            object obj;
            CyApp curApp = CyApp.GetCurrentApp();
            // The as-cast yields null for an entry of another type, just as a missing app or a
            // missing key does.
            if ((curApp != null) && curApp.DataRepository.TryGetValue(m_guid.ToString(), out obj))
            {
                return obj as CyFMDebuggerPlugin;
            }

            return null;
        }
    }
}
