// Written from its callers (SellaNia.LoadPlugins, CyP3Fit, the MxS40 mapper, 055's callalio): the
// PSoC fitter's plug-in, kept by the application under its GUID. It registers the PSoC families' design-wide resources
// factories for the catalog's devices of each family, so a PSoC project's manager makes the family's models and the IDE
// shows their editors.
using System;
using System.Collections.Generic;
using System.Reflection;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitterPSoC.M0S8.DesignWideResources;
using NorleNo.Device.FitterPSoC.MxS40.DesignWideResources;
using NorleNo.Device.FitterPSoC.P35.DesignWideResources;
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

        private readonly List<CyResourceFactory> m_factories = new List<CyResourceFactory>();

        public void Init(NorleNoFramework framework)
        {
            m_factories.Add(new CyP35ResourceFactory(framework) { SupportedDevices = device => device.IsPSoC3 || device.IsPSoC5 });
            m_factories.Add(new CyM0S8ResourceFactory(framework) { SupportedDevices = device => device.IsPSoC4() });
            m_factories.Add(new CyMxS40ResourceFactory(framework) { SupportedDevices = device => device.IsMxS40() });
            CyDWRMgr.ResourceFactories.AddRange(m_factories);
        }

        public void PostPluginsLoadedInit() { }
        public CyClosingResult Closing() { return CyClosingResult.Ok; }

        public void Closed()
        {
            m_factories.ForEach(factory => CyDWRMgr.ResourceFactories.Remove(factory));
            m_factories.Clear();
        }

        /// <summary>The plug-in kept in the current application; null when not loaded.</summary>
        public static CyFitterPSoCPlugin GetAppPlugin()
        {
            object plugin;
            CyApp app = CyApp.GetCurrentApp();
            return app != null && app.DataRepository.TryGetValue(m_guid.ToString(), out plugin) ? plugin as CyFitterPSoCPlugin : null;
        }
    }
}
