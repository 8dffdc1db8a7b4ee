using System;
using NorleNo.Common.Base;
using NorleNo.Framework;

namespace NorleNo.Common.ProjMgmt.Toolchains.GnuArmShipped
{
    /// <summary>
    /// Plugin that registers the shipped ARM GCC toolchain, passing the same GUID to both the
    /// plugin base and the toolchain it wraps.
    /// </summary>
    public class CyArmGCCLatestPlugin : CyToolChainPlugin
    {
        static private readonly Guid GUID = CyToolchainMgr.TOOLCHAIN_GUID_ARM_GCC_SHIPPED;

        //! Base tool chain plugin constructor.
        public CyArmGCCLatestPlugin() :
            base(GUID, string.Empty, new CyARMGCCLatestToolchain(GUID))
        {
        }

        //! Once loaded, the toolchain tells the source editor how its compiler sees the code.
        public override void Init(NorleNoFramework framework)
        {
            base.Init(framework);
            CyToolchainMgr.GetAppPlugin().RegisterToolChainInfoForEditor(GUID, (CyARMGCCLatestToolchain)ToolChain);
        }
    }
}
