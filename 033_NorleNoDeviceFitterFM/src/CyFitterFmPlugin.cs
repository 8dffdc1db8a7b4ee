// Written from its callers (033's CyProgram, 055's callalio): the
// FM fitter's plug-in, kept by the application under its GUID.
using System;
using System.Reflection;
using NorleNo.Common.Base;
using NorleNo.Framework;

namespace NorleNo.Device.FitterFM
{
    public class CyFitterFmPlugin : ICyPlugin
    {
        private static readonly Guid m_guid = new Guid("{E6A1D3F8-4B92-4C07-8D5E-2F9A7C1B3D64}");

        public CyPluginInfo PluginInfo
        {
            get
            {
                return new CyPluginInfo(typeof(CyFitterFmPlugin), m_guid, CyPluginInfo.GetAssemblyVersion(Assembly.GetAssembly(GetType())),
                    "FM Fitter", "Galdenia", "Fits designs to FM devices");
            }
        }

        public void Init(NorleNoFramework framework) { }
        public void PostPluginsLoadedInit() { }
        public CyClosingResult Closing() { return CyClosingResult.Ok; }
        public void Closed() { }

        /// <summary>The plug-in kept in the current application; null when not loaded.</summary>
        public static CyFitterFmPlugin GetAppPlugin()
        {
            object plugin;
            CyApp app = CyApp.GetCurrentApp();
            return app != null && app.DataRepository.TryGetValue(m_guid.ToString(), out plugin) ? plugin as CyFitterFmPlugin : null;
        }
    }
}
