// Written from its callers (033's CyProgram, 055's callalio, the IDE's plug-ins file): the
// FM fitter's plug-in, kept by the application under its GUID. It registers the FM family's design-wide resources
// factory for the catalog's FM devices, so an FM project's manager makes the FM models and the IDE shows their editors.
using System;
using System.Reflection;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Device.FitterFM.DesignWideResources;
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

        /// <summary>The family the catalog gives FM devices.</summary>
        public const string FAMILY = "FM";

        private CyFMResourceFactory m_factory;

        public void Init(NorleNoFramework framework)
        {
            // A device of the family whose catalog entry gives no FM data (block counts, interrupts, clocks) has no
            // FM resources to show.
            m_factory = new CyFMResourceFactory(framework)
            {
                SupportedDevices = device => device.Family == FAMILY && device.DeviceParams != null && device.DeviceParams.FmData != null
            };
            CyDWRMgr.ResourceFactories.Add(m_factory);
        }

        public void PostPluginsLoadedInit() { }
        public CyClosingResult Closing() { return CyClosingResult.Ok; }

        public void Closed()
        {
            CyDWRMgr.ResourceFactories.Remove(m_factory);
        }

        /// <summary>The plug-in kept in the current application; null when not loaded.</summary>
        public static CyFitterFmPlugin GetAppPlugin()
        {
            object plugin;
            CyApp app = CyApp.GetCurrentApp();
            return app != null && app.DataRepository.TryGetValue(m_guid.ToString(), out plugin) ? plugin as CyFitterFmPlugin : null;
        }
    }
}
