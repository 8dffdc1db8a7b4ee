using System;
using System.IO;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Common.ProjMgmt.Toolchains;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>
    /// The resource meter's memory rows (issue 26): what the project's last build takes of flash and SRAM, read from the
    /// image the toolchain wrote in its output folder (the class is internal: called as the resource usage calls it).
    /// </summary>
    [Collection("serial")]
    public class P022_MemoryUsageTests
    {
        static readonly Type Usage = Type.GetType(
            "NorleNo.Device.FitterPSoC.Common.DesignWideResources.Resources.Model.CyMemoryUsageData, NorleNo.Device.FitterPSoC", true);

        /// <summary>A 32-bit little-endian ELF image holding only section headers: (type, flags, size) each.</summary>
        static byte[] Elf(params uint[][] sections)
        {
            var image = new byte[52 + 40 * sections.Length];
            new byte[] { 0x7F, (byte)'E', (byte)'L', (byte)'F', 1, 1, 1 }.CopyTo(image, 0);
            BitConverter.GetBytes(52u).CopyTo(image, 32);                      // section headers' offset
            BitConverter.GetBytes((ushort)40).CopyTo(image, 46);               // their size
            BitConverter.GetBytes((ushort)sections.Length).CopyTo(image, 48);  // their number
            for (int i = 0; i < sections.Length; i++)
            {
                BitConverter.GetBytes(sections[i][0]).CopyTo(image, 52 + 40 * i + 4);
                BitConverter.GetBytes(sections[i][1]).CopyTo(image, 52 + 40 * i + 8);
                BitConverter.GetBytes(sections[i][2]).CopyTo(image, 52 + 40 * i + 20);
            }
            return image;
        }

        [Fact]
        public void FlashHoldsTheLoadedContentsAndSramTheWritableSections()
        {
            string dir = Path.Combine(Path.GetTempPath(), "p022mem");
            if (Directory.Exists(dir))
            {
                Directory.Delete(dir, true);
            }
            Environment.SetEnvironmentVariable("AUTOMATION_OVERRIDE_EXE_PATH", new Uri(typeof(CyApp).Assembly.CodeBase).LocalPath);
            using (CyApp.CreateConsoleUnattendedApp(new string[0]))
            {
                var project = new LanlaToProjectPSoCExe(Path.Combine(dir, "Design.cyprj"));
                Assert.True(project.TrySetToolchainId(CyToolchainMgr.TOOLCHAIN_GUID_ARM_GCC_GENERIC));
                Func<CyRsltOrErr<CyPair<long, long>>> collect = () =>
                    (CyRsltOrErr<CyPair<long, long>>)Usage.GetMethod("CollectSizeData").Invoke(null, new object[] { project });

                // Not built yet: no image.
                Assert.Contains("does not exist", collect().Error.Message);

                string output = Path.Combine(dir, ((CyToolChain)project.GetCurrentToolchain()).OutputFolder, "Debug");
                Directory.CreateDirectory(output);
                File.WriteAllBytes(Path.Combine(output, "Design.elf"), Elf(
                    new uint[] { 1, 0x6, 0x1000 },    // .text: loaded, code
                    new uint[] { 1, 0x2, 0x200 },     // .rodata: loaded
                    new uint[] { 1, 0x3, 0x40 },      // .data: loaded initial values, written at run time
                    new uint[] { 8, 0x3, 0x300 },     // .bss: zeroed at run time, nothing loaded
                    new uint[] { 1, 0x0, 0x5000 }));  // .debug_info: not loaded
                CyRsltOrErr<CyPair<long, long>> used = collect();
                Assert.True(used.IsOk, used.IsOk ? null : used.Error.Message);
                Assert.Equal(0x1240L, used.Value.First);
                Assert.Equal(0x340L, used.Value.Second);
            }
        }
    }
}
