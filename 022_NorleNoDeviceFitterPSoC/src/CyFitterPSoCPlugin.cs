// Written from its callers (SellaNia.LoadPlugins, CyP3Fit, the MxS40 mapper, 055's callalio): the
// PSoC fitter's plug-in, kept by the application under its GUID.
using System;
using System.Reflection;
using NorleNo.Common.Base;
using NorleNo.Framework;

namespace NorleNo.Device.FitterPSoC
{
    public class CyFitterPSoCPlugin : ICyPlugin
    {
        private static readonly Guid m_guid = new Guid("{B2E7C4A9-1D6F-4E38-9A05-7C3F8B2D6E41}");

        public CyPluginInfo PluginInfo
        {
            get
            {
                return new CyPluginInfo(typeof(CyFitterPSoCPlugin), m_guid, CyPluginInfo.GetAssemblyVersion(Assembly.GetAssembly(GetType())),
                    "PSoC Fitter", "Galdenia", "Fits designs to PSoC devices");
            }
        }

        public void Init(NorleNoFramework framework) { }
        public void PostPluginsLoadedInit() { }
        public CyClosingResult Closing() { return CyClosingResult.Ok; }
        public void Closed() { }

        /// <summary>The plug-in kept in the current application; null when not loaded.</summary>
        public static CyFitterPSoCPlugin GetAppPlugin()
        {
            object plugin;
            CyApp app = CyApp.GetCurrentApp();
            return app != null && app.DataRepository.TryGetValue(m_guid.ToString(), out plugin) ? plugin as CyFitterPSoCPlugin : null;
        }
    }
}
