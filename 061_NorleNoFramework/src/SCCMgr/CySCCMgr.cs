// Written from its callers (055): the source-control plug-in. This program knows no source-control
// system, so it holds only the plug-in.
using System;
using System.Reflection;
using NorleNo.Common.Base;

namespace NorleNo.Framework.SCCMgr
{
    /// <summary>The source-control manager plug-in.</summary>
    public class CySCCMgr : ICyPlugin
    {
        private static readonly Guid m_guid = new Guid("{5A8C3E17-9D2B-4F60-B7A4-1C6E8F3D2A95}");

        public CyPluginInfo PluginInfo
        {
            get
            {
                return new CyPluginInfo(typeof(CySCCMgr), m_guid, CyPluginInfo.GetAssemblyVersion(Assembly.GetAssembly(GetType())),
                    "Source Control Manager", "Galdenia", "Source control of workspace files");
            }
        }

        public void Init(NorleNoFramework framework) { }
        public void PostPluginsLoadedInit() { }
        public CyClosingResult Closing() { return CyClosingResult.Ok; }
        public void Closed() { }

        /// <summary>The manager kept in the current application; null when not loaded.</summary>
        public static CySCCMgr GetAppPlugin()
        {
            object mgr;
            CyApp app = CyApp.GetCurrentApp();
            return app != null && app.DataRepository.TryGetValue(m_guid.ToString(), out mgr) ? mgr as CySCCMgr : null;
        }
    }
}
