// Written from its caller (CyResourceUsage.CalculateMemoryUsage, the resource meter's flash and SRAM rows): what the
// project's last build takes of the device's memories, read from the linked image the toolchain wrote.
using System;
using System.IO;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Common.ProjMgmt.Toolchains;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.Resources.Model
{
    internal static class CyMemoryUsageData
    {
        private const uint SHF_WRITE = 0x1;
        private const uint SHF_ALLOC = 0x2;
        private const uint SHT_NOBITS = 8;

        /// <summary>
        /// The bytes of flash and of SRAM (First, Second) the project's image takes: its ELF file
        /// (&lt;project&gt;/&lt;toolchain output&gt;/&lt;configuration&gt;/&lt;project name&gt;.elf). Flash holds every loaded
        /// section with contents (code, constants and the initial values of data); SRAM the writable ones (data and
        /// zeroed data). No image, or one that does not read as ELF, is an error.
        /// </summary>
        public static CyRsltOrErr<CyPair<long, long>> CollectSizeData(LanlaToProjectPSoCExe exeProj)
        {
            CyToolChain toolchain = exeProj.GetCurrentToolchain() as CyToolChain;
            if (toolchain == null)
            {
                return new CyRsltOrErr<CyPair<long, long>>(new CyErr("The project '{0}' has no toolchain.", exeProj.DisplayName));
            }
            string config = exeProj.Workspace == null ? "Debug" : exeProj.Workspace.CurrentConfig;
            string elf = Path.Combine(exeProj.VirtualDirectoryName, toolchain.OutputFolder, config,
                Path.GetFileNameWithoutExtension(exeProj.DisplayName) + ".elf");
            if (!File.Exists(elf))
            {
                return new CyRsltOrErr<CyPair<long, long>>(new CyErr("The build file '{0}' does not exist.", elf));
            }
            try
            {
                return ReadSectionSizes(File.ReadAllBytes(elf), elf);
            }
            catch (IOException e)
            {
                return new CyRsltOrErr<CyPair<long, long>>(new CyErr(e));
            }
        }

        /// <summary>Sums the allocated sections of a 32-bit ELF image (either byte order) by the section headers.</summary>
        private static CyRsltOrErr<CyPair<long, long>> ReadSectionSizes(byte[] image, string file)
        {
            if (image.Length < 52 || image[0] != 0x7F || image[1] != 'E' || image[2] != 'L' || image[3] != 'F' || image[4] != 1)
            {
                return new CyRsltOrErr<CyPair<long, long>>(new CyErr("The build file '{0}' is not a 32-bit ELF file.", file));
            }
            bool little = image[5] != 2;
            Func<int, uint> word = at => little ? BitConverter.ToUInt32(image, at)
                : (uint)(image[at] << 24 | image[at + 1] << 16 | image[at + 2] << 8 | image[at + 3]);
            Func<int, int> half = at => little ? BitConverter.ToUInt16(image, at) : image[at] << 8 | image[at + 1];
            long sectionTable = word(32);
            int entrySize = half(46);
            int count = half(48);
            if (entrySize < 40 || sectionTable + (long)entrySize * count > image.Length)
            {
                return new CyRsltOrErr<CyPair<long, long>>(new CyErr("The build file '{0}' is not a 32-bit ELF file.", file));
            }
            long flash = 0, sram = 0;
            for (int i = 0; i < count; i++)
            {
                int at = (int)(sectionTable + (long)i * entrySize);
                uint type = word(at + 4);
                uint flags = word(at + 8);
                long size = word(at + 20);
                if ((flags & SHF_ALLOC) == 0)
                {
                    continue;
                }
                if (type != SHT_NOBITS)
                {
                    flash += size;
                }
                if ((flags & SHF_WRITE) != 0)
                {
                    sram += size;
                }
            }
            return new CyRsltOrErr<CyPair<long, long>>(new CyPair<long, long>(flash, sram));
        }
    }
}
