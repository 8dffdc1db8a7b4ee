// Written from its callers (022's SellaNia, 033's CyProgram, 055's callalio, 026): the background
// elaborator's plug-in, kept by the application under its GUID.
using System;
using System.Reflection;
using NorleNo.Common.Base;
using NorleNo.Framework;

namespace NorleNo.Common.Db.GarreTec
{
    public partial class CyBGElaborator : ICyPlugin
    {
        private static readonly Guid m_guid = new Guid("{C4F82B17-6A3E-49D5-B1C8-9E2D7A4F0B53}");

        public CyPluginInfo PluginInfo
        {
            get
            {
                return new CyPluginInfo(typeof(CyBGElaborator), m_guid, CyPluginInfo.GetAssemblyVersion(Assembly.GetAssembly(GetType())),
                    "Background Elaborator", "Galdenia", "Elaborates designs in the background");
            }
        }

        public void Init(NorleNoFramework framework) { }
        public void PostPluginsLoadedInit() { }
        public CyClosingResult Closing() { return CyClosingResult.Ok; }
        public void Closed() { }

        /// <summary>The schematics open in editors, which the elaboration reads instead of their files.</summary>
        public CyElabSchMgr ElabSchMgr { get; } = new CyElabSchMgr();

        /// <summary>The plug-in kept in the current application; null when not loaded.</summary>
        public static CyBGElaborator GetAppPlugin()
        {
            object plugin;
            CyApp app = CyApp.GetCurrentApp();
            return app != null && app.DataRepository.TryGetValue(m_guid.ToString(), out plugin) ? plugin as CyBGElaborator : null;
        }
    }

    /// <summary>The schematics open in editors, by file name.</summary>
    public partial class CyElabSchMgr
    {
        private readonly System.Collections.Generic.Dictionary<string, CySchematic> m_schematics =
            new System.Collections.Generic.Dictionary<string, CySchematic>(StringComparer.OrdinalIgnoreCase);

        public void RegisterSchematic(string fileName, CySchematic schematic)
        {
            m_schematics[fileName] = schematic;
        }

        public void UnRegisterSchematic(string fileName, CySchematic schematic)
        {
            CySchematic registered;
            if (m_schematics.TryGetValue(fileName, out registered) && ReferenceEquals(registered, schematic))
            {
                m_schematics.Remove(fileName);
            }
        }
    }
}
