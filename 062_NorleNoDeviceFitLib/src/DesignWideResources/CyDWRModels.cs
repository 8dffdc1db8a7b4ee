// Written from its callers (part 033): the design-wide resources plug-in and the bases of the
// system, clock and pin models each device family derives its own from. Only the members the
// callers use.
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Framework;

namespace NorleNo.Device.FitLib.DesignWideResources
{
    /// <summary>The design-wide resources plug-in, kept in the application's data repository under its GUID.</summary>
    public class CyDWRPlugin : ICyPlugin
    {
        private static readonly System.Guid m_guid = new System.Guid("{3E0B7C52-4F8A-4B7D-9C61-8A2F5D1E6B04}");

        public CyDWRPlugin()
        {
            PluginInfo = new CyPluginInfo(typeof(CyDWRPlugin), m_guid, CyPluginInfo.GetAssemblyVersion(typeof(CyDWRPlugin).Assembly),
                "Design-Wide Resources", "Galdenia", "The design-wide resource models and editors");
        }

        /// <summary>The application's plug-in; null when no application runs or none was loaded.</summary>
        public static CyDWRPlugin GetAppPlugin()
        {
            CyApp app = CyApp.GetCurrentApp();
            object plugin = null;
            if (app != null)
            {
                app.DataRepository.TryGetValue(m_guid.ToString(), out plugin);
            }
            return plugin as CyDWRPlugin;
        }

        public CyPluginInfo PluginInfo { get; private set; }
        public void Init(NorleNoFramework framework) { }
        public void PostPluginsLoadedInit() { }
        public CyClosingResult Closing() { return CyClosingResult.CanClose; }
        public void Closed() { }
    }
}

namespace NorleNo.Device.FitLib.DesignWideResources.Systems
{
    /// <summary>The system settings (debug port, voltages); each family's model says which pads they take.</summary>
    public class CySystemModel : ICyResourceModel
    {
        public virtual CyResourceType ResourceType
        {
            get { return CyResourceType.CY_RESOURCE_TYPE_SYSTEM; }
        }

        /// <summary>Whether a system function (e.g. the debug port) takes the pad; the base model takes none.</summary>
        public virtual bool IsReservedForSystem(CyPad pad, out string sysUse)
        {
            sysUse = null;
            return false;
        }
    }
}

namespace NorleNo.Device.FitLib.DesignWideResources.Clocks
{
    /// <summary>The design-wide clocks; each family's model says which pads its external clocks take.</summary>
    public class CyClockModel<T> : ICyResourceModel where T : CyClockInfo
    {
        public virtual CyResourceType ResourceType
        {
            get { return CyResourceType.CY_RESOURCE_TYPE_DCT_DCLK; }
        }

        /// <summary>Whether a clock (e.g. a crystal) takes the pad; the base model takes none.</summary>
        public virtual bool ReservedForClockUse(CyPad pad, out string clkName)
        {
            clkName = null;
            return false;
        }
    }
}

namespace NorleNo.Device.FitLib.DesignWideResources.Pins
{
    /// <summary>The design's pins as the design-wide resources editor shows them.</summary>
    public class CyPinModel : ICyResourceModel
    {
        public virtual CyResourceType ResourceType
        {
            get { return CyResourceType.CY_RESOURCE_TYPE_IO; }
        }

        /// <summary>Where the pin is shown: its row in the Pins view.</summary>
        public IEnumerable<CyDocLoc> CreateDocLocFor(string name)
        {
            return new[] { new CyDocLoc(null, "Pins", name, name) };
        }
    }
}
