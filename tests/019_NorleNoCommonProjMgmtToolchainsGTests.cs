/*
 * Checks that the shipped ARM GCC plug-in reports its toolchain's ID, name and output folder, and
 * that the compiler and assembler resolve to one shared bin folder under the unit-test app's
 * install location.
 */
using System;
using System.IO;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Toolchains;
using NorleNo.Common.ProjMgmt.Toolchains.GnuArmShipped;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>The GNU ARM plug-in brings the shipped ARM GCC toolchain, every tool in its one bin folder.</summary>
    [Collection("serial")]
    public class P019_GnuArmToolchainTests
    {
        [Fact]
        public void PluginGivesTheShippedToolchainAndItsBinFolder()
        {
            // The using block disposes the unit-test app after the checks; its InstallLocation is
            // the root the bin path is built from.
            using (CyApp app = CyApp.CreateUnitTestApp())
            {
                CyToolChainPlugin plugin = new CyArmGCCLatestPlugin();
                CyToolChain toolchain = plugin.ToolChain;
                Assert.Equal(CyToolchainMgr.TOOLCHAIN_GUID_ARM_GCC_SHIPPED, plugin.ID);
                Assert.Equal(plugin.ID, toolchain.ID);
                Assert.Equal("ARM GCC 5.4-2016-q2-update", toolchain.Name);
                Assert.Equal("ARM_GCC_541", toolchain.OutputFolder);

                // Assert.Single fails unless there is exactly one bin folder, and returns that
                // folder for the checks below.
                string binDir = Assert.Single(toolchain.GetToolBinDirs(CyToolChainTool.COMPILER));
                Assert.Equal(binDir, Assert.Single(toolchain.GetToolBinDirs(CyToolChainTool.ASSEMBLER)));
                // TrimEnd drops any trailing slash or backslash, so the path matches whether or
                // not the toolchain appends one.
                Assert.Equal(Path.Combine(app.InstallLocation, "import", "gnu", "arm", "5.4.1", "bin"), binDir.TrimEnd('/', '\\'));
            }
        }
    }
}
