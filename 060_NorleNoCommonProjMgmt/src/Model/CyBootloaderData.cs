// Written from its callers (part 022: the fitter, the design-wide resources' system model and design rule checks):
// what a bootloadable project learns of the bootloader it builds on, read from the bootloader's build output (its
// hex file: the image, its device metadata and the bootloader's own data at the end of the image), the project's
// debug target and the lowest start of a bootloadable. Only the members the callers use.
using System;
using System.IO;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Common.ProjMgmt.Model
{
    /// <summary>
    /// The bootloader a bootloadable builds on, as its build left it: the hex file (image, device, EEPROM, the
    /// bootloader's data) beside its ELF file. Invalid, with the reason, when the files cannot be read.
    /// </summary>
    public class CyBootloaderData
    {
        /// <param name="anchorDir">The folder relative paths start from (the bootloadable project's).</param>
        public CyBootloaderData(string anchorDir, string hexFile, string elfFile)
        {
            AnchorDir = anchorDir;
            HexFile = Resolve(anchorDir, hexFile);
            ElfFile = Resolve(anchorDir, elfFile);
            InvalidMsg = string.Empty;
            ApplicationImages = 1;

            CyPsocHexFile hex = null;
            CyErr err = string.IsNullOrEmpty(HexFile) || !File.Exists(HexFile)
                ? new CyErr("The bootloader hex file '{0}' does not exist.", hexFile)
                : string.IsNullOrEmpty(ElfFile) || !File.Exists(ElfFile)
                    ? new CyErr("The bootloader elf file '{0}' does not exist.", elfFile)
                    : CyPsocHexFile.Read(HexFile, out hex);
            if (err.IsOk)
            {
                byte[] meta = hex.MetaData;
                byte[] program = hex.ProgramData;
                if (meta.Length < CyPsocHexFile.CyPSoCHexMetaData.META_SIZE)
                {
                    err = new CyErr("The bootloader hex file '{0}' holds no device metadata.", HexFile);
                }
                else if (program.Length < CyPsocHexFile.BootloaderMetaData.ACD_META_DATA_LEN)
                {
                    err = new CyErr("The bootloader hex file '{0}' holds no bootloader image.", HexFile);
                }
                else
                {
                    var device = new CyPsocHexFile.CyPSoCHexMetaData(meta);
                    SelectedDeviceID = device.SiliconID;
                    SelectedDeviceRev = device.SiliconRev;
                    Size = (uint)program.Length;
                    HasEeprom = hex.EepromData.Length > 0;
                    ushort version;
                    byte apps, checksum;
                    bool checksumEcc, isCopier, isLauncher;
                    CyPsocHexFile.BootloaderMetaData.ExtractBtldrData(hex, true, out version, out apps, out checksum,
                        out checksumEcc, out isCopier, out isLauncher);
                    ApplicationImages = apps;
                    CopierEnabled = isCopier;
                    CustomerNvlSettings = new CyP3CustNvl(hex.CustNvlData);
                    byte[] chipProtect = hex.ChipProtectData;
                    ChipProtection = chipProtect.Length > 0 ? chipProtect[0] : (byte)0;
                }
            }
            IsValid = err.IsOk;
            if (!IsValid)
            {
                InvalidMsg = err.Message;
            }
        }

        private static string Resolve(string anchorDir, string path)
        {
            return string.IsNullOrEmpty(path) || Path.IsPathRooted(path) || string.IsNullOrEmpty(anchorDir)
                ? path : Path.GetFullPath(Path.Combine(anchorDir, path));
        }

        public string AnchorDir { get; private set; }
        public string HexFile { get; private set; }
        public string ElfFile { get; private set; }
        public bool IsValid { get; private set; }
        /// <summary>Why the bootloader could not be read; empty when it was.</summary>
        public string InvalidMsg { get; private set; }
        /// <summary>The silicon ID of the device the bootloader was built for.</summary>
        public uint SelectedDeviceID { get; private set; }
        public int SelectedDeviceRev { get; private set; }
        /// <summary>The bytes of flash the bootloader's image takes.</summary>
        public uint Size { get; private set; }
        /// <summary>The applications the bootloader holds (1, or 2 for a multi-application bootloader).</summary>
        public byte ApplicationImages { get; private set; }
        public bool CopierEnabled { get; private set; }
        public bool HasEeprom { get; private set; }
        /// <summary>The PSoC 3/5 device configuration NVL the bootloader was built with (its hex file's).</summary>
        public CyP3CustNvl CustomerNvlSettings { get; private set; }
        /// <summary>The PSoC 4 chip protection byte the bootloader was built with (its hex file's; 0 when it has none).</summary>
        public byte ChipProtection { get; private set; }
    }

    /// <summary>
    /// The settings a PSoC 3/5 device configuration NVL holds beside the ports' reset modes, read from its four bytes
    /// as the PSoC 3/5 system model writes them: byte 2 bit 7 the optional XRES; byte 3 bit 0 the fast IMO, bits 1-2
    /// the debug port, bit 3 ECC.
    /// </summary>
    public class CyP3CustNvl
    {
        /// <summary>The debug port select field (SWD with SWV is stored as SWD).</summary>
        public enum DebugPortSelect
        {
            DPS_5_WIRE_JTAG = 0,
            DPS_4_WIRE_JTAG = 1,
            DPS_SWD_OR_SWD_SWV = 2,
            DPS_DISABLED = 3,
            /// <summary>No code of the two-bit field: the debug port left as it is.</summary>
            DPS_NONE_REMAP = 4,
        }

        /// <summary>A port's drive mode at reset (two bits of the NVL, the values of the fitter's port POR modes).</summary>
        public enum DriveMode
        {
            INP_DIS_HI_Z = 0,
            INP_EN_HI_Z = 1,
            INP_DIS_LO = 2,
            INP_DIS_HI = 3,
        }

        public CyP3CustNvl(byte[] data)
        {
            byte b0 = data != null && data.Length > 0 ? data[0] : (byte)0;
            byte b1 = data != null && data.Length > 1 ? data[1] : (byte)0;
            byte b2 = data != null && data.Length > 2 ? data[2] : (byte)0;
            byte b3 = data != null && data.Length > 3 ? data[3] : (byte)0;
            // Two bits a port, low bits first: ports 0-3 in byte 0, ports 4-6 and 12 in byte 1, port 15 in byte 2.
            PortDriveMode = new DriveMode[9];
            for (int i = 0; i < 8; i++)
            {
                PortDriveMode[i] = (DriveMode)(((i < 4 ? b0 : b1) >> (2 * (i % 4))) & 3);
            }
            PortDriveMode[8] = (DriveMode)(b2 & 3);
            OptionalXres = (b2 & 0x80) != 0;
            FastIMO = (b3 & 0x01) != 0;
            DPS = (DebugPortSelect)((b3 >> 1) & 3);
            EccEnabled = (b3 & 0x08) != 0;
        }

        public bool OptionalXres { get; private set; }
        public bool FastIMO { get; private set; }
        public DebugPortSelect DPS { get; private set; }
        public bool EccEnabled { get; private set; }
        /// <summary>The reset drive mode of each port by its position (ports 0-6, 12, 15).</summary>
        public DriveMode[] PortDriveMode { get; private set; }
    }

    public partial class CyBootloadableBuildData
    {
        /// <summary>The bootloader this bootloadable names, its paths taken from the project's folder.</summary>
        public CyBootloaderData GetBootloaderData(string anchorDir)
        {
            return new CyBootloaderData(anchorDir, BootloaderHexFilePath, BootloaderElfFilePath);
        }
    }

    public partial class LanlaToProject
    {
        /// <summary>The project the messages about it name.</summary>
        public static Guid? GetProjectId(LanlaToProject project)
        {
            return project != null ? project.ProjectGuid : (Guid?)null;
        }
    }

    public partial class LanlaToProjectPSoCExe
    {
        /// <summary>What the debugger loads (the project's build setting): the application, else the bootloader's.</summary>
        public string DebugTargetString { get; set; } = "Application Code and Data";

        /// <summary>The kind of application the project builds (a build setting: standard, bootloader, bootloadable, ...).</summary>
        public DralaLixProjectVariation BuildVariation { get; set; }

        /// <summary>The boot component (cy_boot) the project's design-wide components select; null when none is selected.</summary>
        public CyCompName BootComponent
        {
            get
            {
                IDralaZaModel components = DWRMgr.GetResourceModel<IDralaZaModel>(CyResourceType.DESIGN_WIDE_RESOURCE_COMPONENTS);
                CyCompName boot;
                return components != null && components.GetSelectedSupportedComponents().TryGetValue("cy_boot", out boot) ? boot : null;
            }
        }

        /// <summary>The lowest start of a bootloadable after a bootloader of that size: the next flash row.</summary>
        public static uint GetMinBootloadableStart(ICyDcDevice device, uint bootloaderSize)
        {
            uint row = device != null && device.DeviceParams.FlashRowSizeBytes != 0 ? device.DeviceParams.FlashRowSizeBytes : 1;
            return (bootloaderSize + row - 1) / row * row;
        }

        /// <summary>
        /// Where a bootloadable of the bootloader its build data names starts: after the bootloader (the next flash row)
        /// unless the design gives its own start. False, the start left as it is, when the bootloader cannot be read.
        /// </summary>
        public static bool GetBootloadableStart(ICyDcDevice device, CyBootloadableBuildData data, string anchorDir, ref uint start)
        {
            CyBootloaderData bootloader = data.GetBootloaderData(anchorDir);
            if (!bootloader.IsValid)
            {
                return false;
            }
            start = data.UseDefaultStartAddress ? GetMinBootloadableStart(device, bootloader.Size) : (uint)data.CustomStartAddress;
            return true;
        }

        /// <summary>
        /// The flash of the index-th application (from 0) of a multi-application bootloader: the flash after the
        /// bootloadable's start, less one metadata row for each application, split evenly in whole rows.
        /// </summary>
        public void GetIndexedLoadableApplicationFlashMemoryRange(CyBootloadableBuildData data, int index, out uint lowAddress, out uint highAddress)
        {
            ICyDcDevice device = SelectedDevice;
            uint start = 0;
            GetBootloadableStart(device, data, VirtualDirectoryName, ref start);
            uint apps = Math.Max(1u, data.GetBootloaderData(VirtualDirectoryName).ApplicationImages);
            uint row = device.DeviceParams.FlashRowSizeBytes != 0 ? device.DeviceParams.FlashRowSizeBytes : 1;
            uint size = (CyDcUtils.GetMemSizeInBytes(device, CyDevCatRsc.FLASH_MEM) - start - row * apps) / apps / row * row;
            lowAddress = start + (uint)index * size;
            highAddress = lowAddress + size - 1;
        }

        /// <summary>
        /// Whether the configuration data the fitter puts in flash is addressed from the application's offset
        /// (CYAPP_ECC_OFFSET), known only at run time: an application of a multi-application bootloader, which
        /// runs from either of its slots.
        /// </summary>
        public bool UseDynamicFlashOffset(DralaLixProjectVariation variation)
        {
            return variation == DralaLixProjectVariation.MULTI_APP;
        }

        /// <summary>The variation the fitter wrote to the fit file; left as it is when the file has none.</summary>
        public static CyErr GetVariationFromFitFile(string fitFile, ref DralaLixProjectVariation variation)
        {
            DralaLixProjectVariation read;
            CyErr err = CyMultiArchiver.GetFileSection(fitFile, ProjectVariationSection, out read);
            if (err.IsOk)
            {
                variation = read;
            }
            return err;
        }

        /// <summary>The bootloadable's build data the fitter wrote to the fit file; left as it is when the file has none.</summary>
        public static CyErr GetBootloadableDataFromFitFile(string fitFile, ref CyBootloadableBuildData data)
        {
            CyBootloadableBuildData read;
            CyErr err = CyMultiArchiver.GetFileSection(fitFile, BootloadableSection, out read);
            if (err.IsOk)
            {
                data = read;
            }
            return err;
        }

        /// <summary>The bootloader's build data the fitter wrote to the fit file.</summary>
        public static CyErr GetBootloaderDataFromFitFile(string fitFile, out CyBootloaderBuildData data)
        {
            return CyMultiArchiver.GetFileSection(fitFile, BootloaderSection, out data);
        }

        /// <summary>
        /// The bootloader's own data as the bootloadables read it from the end of its image (the 12 bytes at the
        /// version offset of its last 64): version, application images, checksum kind and its copier and launcher
        /// flags; PSoC 3 (an 8051) keeps the version high byte first. The build data carries no checksum-ECC choice.
        /// </summary>
        public static byte[] GetBootloaderMetaData(LanlaToProjectPSoCExe project, CyBootloaderBuildData data)
        {
            bool littleEndian = project.SelectedDevice == null || !CyDcUtils.IsPSoC3(project.SelectedDevice);
            return CyPsocHexFile.BootloaderMetaData.LayoutBtldrData(littleEndian, data.Version, data.CommunicationChecksum,
                (byte)(data.IsMultiApp ? 2 : 1), false, data.HasCopierFunctionAvailable, data.IsLauncher);
        }

        /// <summary>The fit file's sections of the build data (the fitter's writer names the same).</summary>
        public const string BootloaderSection = "BOOTLOADER_INFO";
        public const string BootloadableSection = "BOOTLOADABLE_INFO";
        public const string ProjectVariationSection = "PROJECT_VARIATION_INFO";

        /// <summary>
        /// The command line the project's code generation runs the fitter with: the project, then "--" and the
        /// arguments the fitter hands on to synthesis and fitting (none of the project's own).
        /// </summary>
        public string[] GetGenCodeCmdLineArgs()
        {
            return new[] { "-p", CanonicalName, "--" };
        }
    }
}
