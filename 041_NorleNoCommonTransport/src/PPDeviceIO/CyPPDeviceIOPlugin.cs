// Written from its caller (part 057's stub Main): the plug-in that would add the programmers the
// programmer COM server reports (MiniProg, KitProg) to the debugger's hardware. That server and its
// devices are not rebuilt (README, Stand-ins); this plug-in adds no channel. Debugging goes through
// the simulator transport 057 adds with -dbgiss.
using System;
using System.Reflection;

using NorleNo.Framework;

namespace NorleNo.Common.Transport.PPDeviceIO
{
    public class CyPPDeviceIOPlugin : ICyPlugin
    {
        private static readonly Guid m_guid = new Guid("{5E0C7B21-3A9D-4F86-B1C4-8D2E6A0F9B37}");

        public CyPPDeviceIOPlugin()
        {
            PluginInfo = new CyPluginInfo(typeof(CyPPDeviceIOPlugin), m_guid, CyPluginInfo.GetAssemblyVersion(Assembly.GetAssembly(GetType())),
                "Programmer Device I/O", "Galdenia", "Programmers as debug transports");
        }

        public CyPluginInfo PluginInfo { get; private set; }
        public void Init(NorleNoFramework framework) { }
        public void PostPluginsLoadedInit() { }
        public CyClosingResult Closing() { return CyClosingResult.Ok; }
        public void Closed() { }
    }
}
