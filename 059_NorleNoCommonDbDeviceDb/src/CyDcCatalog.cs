// Written from its callers (part 057's debuggers and targets): the device catalog and the parts of a
// device its debuggers read. The catalog reads the devices from <install>/devices/devices.txt,
// one a line: silicon id (hex), name, family (PSoC3, PSoC5, M0S8, FM, MXS40), then optionally
// revision=value pairs (the silicon revision register's value for each revision), and data=<file>: the device's
// data file in that folder (LoadDeviceData: its processors, resources, FM block counts, blocks and pins).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NorleNo.Common.Base;

// The tests read a devices file of their own as the catalog reads the install's.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

namespace NorleNo.Common.Db.DeviceDb.Catalog
{
    public enum CyDcSiliconRev
    {
        Unknown,
        ES1,
        ES2,
        ES3,
        Production,
        VOL_PRO_A,
    }

    public enum CyDcProcessorType
    {
        CM0_PLUS,
        CKT_CORTEX_M4,
        M8C,
        M8C3K,
        CY8051,
        ARM_CM0,
        ARM_CM3,
        ARM_CM7,
        /// <summary>Code for every processor of a device (its shared sources).</summary>
        Software,
        ARM_CM0P = CM0_PLUS, CyM0 = ARM_CM0,
        ARM_CM4 = CKT_CORTEX_M4,
        PROCESSOR_CM0PLUS = CM0_PLUS, M0 = CM0_PLUS,
        PROCESSOR_CM4 = CKT_CORTEX_M4,
    }

    public class CyDcProcessor
    {
        public CyDcProcessor(CyDcProcessorType type)
        {
            Type = type;
        }

        public CyDcProcessorType Type { get; private set; }
        /// <summary>The processor's name in stored settings and generated names (CM0P, CM4).</summary>
        public string GetSerializationName() { return Type.ToShortString(true); }
        public string DisplayName { get { return Type.ToShortString(false); } }

        public static CyDcProcessor GetGenericProcessorForType(CyDcProcessorType type)
        {
            return new CyDcProcessor(type);
        }

        public override bool Equals(object obj)
        {
            CyDcProcessor other = obj as CyDcProcessor;
            return other != null && other.Type == Type;
        }

        public override int GetHashCode()
        {
            return Type.GetHashCode();
        }

        public override string ToString()
        {
            return Type.ToString();
        }
    }

    /// <summary>An element of a device's register map: a block or a register.</summary>
    public interface ICyDcRegisterElement
    {
        uint Address { get; }
        uint Size { get; }
        ICyDcRegisterElement GetElementByFullName(string name);
    }

    /// <summary>The catalog's devices by silicon id (the catalog 008 names ICyDcDeviceCatalog).</summary>
    public interface ICyDcCatalog : ICyDcContainer, ICyDcDeviceCatalog
    {
        ICyDcDevice GetDevice(uint siliconId);
        /// <summary>The device of a name (its part number); null when the catalog has none.</summary>
        ICyDcDevice GetDevice(string name);
        string LookupDeviceDisplayName(uint siliconId, CyDcSiliconRev revision, bool withRevision);
        IEnumerable<ICyDcDevice> Devices { get; }
        /// <summary>The device a tool uses when it is given none: the first of the devices file; null when it has none.</summary>
        ICyDcDevice DefaultDevice { get; }
        /// <summary>The architectures (families) of the catalog's devices, with their dies.</summary>
        IEnumerable<ICyDcHardwareArchitecture> HardwareArchitectures { get; }
        IEnumerable<ICyDcDevice> GetDevices();
        IEnumerable<ICyDcMarketingFamily> MarketingFamilies { get; }
        /// <summary>The family of that name; null when the catalog has none (the name may be a series').</summary>
        ICyDcMarketingFamily GetMarketingFamily(string name);
    }

    /// <summary>A family of the devices file, with the one series its devices are of (named as the family).</summary>
    internal class CyDcMarketingFamily : ICyDcMarketingFamily
    {
        public CyDcMarketingFamily(string name)
        {
            Name = name;
            Series = new CyDcMarketingSeries(this);
        }

        public string Name { get; private set; }
        public string LegacyName { get { return Name; } }
        public CyDcMarketingSeries Series { get; private set; }
        public IEnumerable<ICyDcMarketingSeries> MarketingSeries { get { return new ICyDcMarketingSeries[] { Series }; } }
    }

    internal class CyDcMarketingSeries : ICyDcMarketingSeries
    {
        public CyDcMarketingSeries(CyDcMarketingFamily family)
        {
            MarketingFamily = family;
        }

        public string Name { get { return MarketingFamily.Name; } }
        public ICyDcMarketingFamily MarketingFamily { get; private set; }
        public ICyDcDevice DefaultDevice { get; internal set; }
        public bool HasValidDevices { get { return DefaultDevice != null; } }
        /// <summary>The devices file lists no components for a device.</summary>
        public bool SupportsComponentWhitelist { get { return false; } }
    }

    /// <summary>The dies of the catalog's devices of one family.</summary>
    internal class CyDcHardwareArchitecture : ICyDcHardwareArchitecture
    {
        internal readonly List<ICyDcHardwareDie> Dies = new List<ICyDcHardwareDie>();

        public CyDcHardwareArchitecture(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
        public bool UsesDriverStyleApis { get { return Name == "MXS40"; } }
        public IEnumerable<ICyDcHardwareDie> HardwareDies { get { return Dies; } }
    }

    /// <summary>The die of the devices of one line of the devices file: its revisions and processors.</summary>
    internal class CyDcHardwareDie : ICyDcHardwareDie
    {
        internal readonly Dictionary<int, CyDcSiliconRev> RevisionValues = new Dictionary<int, CyDcSiliconRev>();
        internal readonly List<ICyDcDevice> Devices = new List<ICyDcDevice>();

        public CyDcHardwareDie(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
        public ICyDcHardwareArchitecture HardwareArchitecture { get; internal set; }
        public string ArchMemberName { get { return Name; } }
        public IList<CyDcProcessor> AllProcessors { get; internal set; }
        public CyDcProcessorType ProcessorType { get; internal set; }

        public CyDcSiliconRev GetReverseSiliconRevMapping(int value)
        {
            CyDcSiliconRev rev;
            return RevisionValues.TryGetValue(value, out rev) ? rev : CyDcSiliconRev.Unknown;
        }

        public IEnumerable<CyDcSiliconRev> SiliconRevisions { get { return RevisionValues.Values; } }

        public int GetSiliconRevMapping(CyDcSiliconRev revision)
        {
            return RevisionValues.Where(kv => kv.Value == revision).Select(kv => kv.Key).DefaultIfEmpty(-1).First();
        }

        public IEnumerable<ICyDcDevice> GetDevices()
        {
            return Devices;
        }

        public ICyDcDevice DefaultDevice { get { return Devices.FirstOrDefault(); } }
    }

    /// <summary>The devices file names no IP blocks: every block has a count of 0.</summary>
    internal class CyDcNoIpBlocks : ICyDcIpBlocks, ICyHardwareIPBlock
    {
        public ICyHardwareIPBlock GetIPBlockInfo(string feature) { return this; }
        public int Version { get { return 0; } }
        public int DeviceCount { get { return 0; } }
        public int HwCount { get { return 0; } }
        public string GetParameterValue(string parameter) { return null; }
        public string GetParameterValueDie(string parameter) { return null; }
        public IEnumerable<int> InstanceNumbers { get { return Enumerable.Range(0, HwCount); } }
    }

    /// <summary>One line of the devices file.</summary>
    internal class CyDcDevice : ICyDcDevice
    {
        public CyDcDevice(uint siliconId, string name, string family, CyDcHardwareDie die)
        {
            SiliconId = siliconId;
            Name = name;
            Family = family;
            HardwareDie = die;
            UsableProcessors = die.AllProcessors;
        }

        public uint SiliconId { get; private set; }
        public string Name { get; private set; }
        public string Family { get; private set; }
        /// <summary>The device's data file's parameters, pins, resources and processors; none without a data file.</summary>
        public CyDcDeviceParams DeviceParams { get; internal set; }
        internal readonly Dictionary<CyDevCatRsc, CyDcResource> Resources = new Dictionary<CyDevCatRsc, CyDcResource>();
        public bool IsPSoC3 { get { return Family == "PSoC3"; } }
        public bool IsPSoC5 { get { return Family == "PSoC5"; } }
        public bool IsPSoC4() { return Family == "M0S8"; }
        /// <summary>The data file's value; else a text resource (_STR) is empty, a number 0.</summary>
        public CyDcResource GetResource(CyDevCatRsc rsc)
        {
            return Resources.ContainsKey(rsc) ? Resources[rsc] : rsc.ToString().EndsWith("_STR") ? new CyDcResource(string.Empty) { DisplayName = rsc.ToString() }
                : new CyDcResource(0, "0") { DisplayName = rsc.ToString() };
        }
        public string PartNumber { get { return Name; } }
        public ICyDcHardwareDie HardwareDie { get; private set; }
        public ICyDcMarketingSeries MarketingSeries { get; internal set; }
        public CyPinPackage PinPackage { get; internal set; }
        public ICyDcIpBlocks IpBlocks { get { return new CyDcNoIpBlocks(); } }
        public NorleNo.Common.Base.CyBlockRegMap RegisterMap { get; set; }
        public CyDcSiliconRev Revision { get { return CyDcSiliconRev.Production; } }
        public IList<CyDcProcessor> UsableProcessors { get; internal set; }
        public uint GetSiliconID() { return SiliconId; }
        public int GetSiliconRevMapping() { return -1; }
    }

    internal class CyDcCatalog : ICyDcCatalog
    {
        private readonly Dictionary<uint, ICyDcDevice> m_devices = new Dictionary<uint, ICyDcDevice>();

        /// <summary>The main processor of each family's dies.</summary>
        private static readonly Dictionary<string, CyDcProcessorType> FAMILY_PROCESSORS = new Dictionary<string, CyDcProcessorType>
        {
            { "PSoC3", CyDcProcessorType.CY8051 },
            { "PSoC5", CyDcProcessorType.ARM_CM3 },
            { "M0S8", CyDcProcessorType.ARM_CM0 },
            { "FM", CyDcProcessorType.ARM_CM0P },
            { "MXS40", CyDcProcessorType.ARM_CM4 },
        };

        public CyDcCatalog(string file)
        {
            if (!File.Exists(file))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(file))
            {
                string[] fields = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (fields.Length < 3 || fields[0].StartsWith("#"))
                {
                    continue;
                }
                CyDcHardwareDie die = new CyDcHardwareDie(fields[1]);
                die.AllProcessors = fields[2] == "MXS40"
                    ? new List<CyDcProcessor> { new CyDcProcessor(CyDcProcessorType.CM0_PLUS), new CyDcProcessor(CyDcProcessorType.CKT_CORTEX_M4) }
                    : new List<CyDcProcessor>();
                die.ProcessorType = FAMILY_PROCESSORS.ContainsKey(fields[2]) ? FAMILY_PROCESSORS[fields[2]] : CyDcProcessorType.ARM_CM0;
                string data = null;
                foreach (string pair in fields.Skip(3))
                {
                    string[] kv = pair.Split('=');
                    if (kv[0] == "data")
                    {
                        data = kv[1];
                        continue;
                    }
                    die.RevisionValues[Convert.ToInt32(kv[1], 16)] = (CyDcSiliconRev)Enum.Parse(typeof(CyDcSiliconRev), kv[0]);
                }
                CyDcDevice device = new CyDcDevice(Convert.ToUInt32(fields[0], 16), fields[1], fields[2], die);
                die.Devices.Add(device);
                CyDcMarketingFamily family = m_families.Find(f => f.Name == fields[2]);
                if (family == null)
                {
                    m_families.Add(family = new CyDcMarketingFamily(fields[2]));
                }
                device.MarketingSeries = family.Series;
                if (family.Series.DefaultDevice == null)
                {
                    family.Series.DefaultDevice = device;
                }
                CyDcHardwareArchitecture arch = m_architectures.Find(a => a.Name == fields[2]);
                if (arch == null)
                {
                    m_architectures.Add(arch = new CyDcHardwareArchitecture(fields[2]));
                }
                arch.Dies.Add(die);
                die.HardwareArchitecture = arch;
                m_devices[device.SiliconId] = device;
                if (data != null)
                {
                    LoadDeviceData(device, Path.Combine(Path.GetDirectoryName(file), data));
                }
            }
        }

        /// <summary>
        /// Reads a device's data file, one entry a line ('#' starts a comment): processor TYPE PRIORITIES (min,max,default);
        /// resource NAME VALUE; count BLOCKTYPE N; irqs NAME... and drqs NAME... (a line per interrupt mode, in vector or
        /// channel order); clockrange and pllrange (the FM clock and main PLL ranges as the FM data holds them); pdluser FILE
        /// (the default pdl_user.h, beside it); block PRIMITIVE GROUP required|- CATEGORY DISPLAYNAME [pdlenable=M]
        /// [apiprefix=P] [address=NAME:PREFIX]; terminal BLOCKTYPE NAME PDLNAME in|out|inout WIDTH [permutable] [altid];
        /// pin NUMBER P<port>[<pin>] [type[index].signal...]. A bad line is the catalog's error, with its line number; the
        /// device then has no data.
        /// </summary>
        private static void LoadDeviceData(CyDcDevice device, string file)
        {
            var processors = new List<CyDcProcessor>();
            var resources = new Dictionary<CyDevCatRsc, CyDcResource>();
            var counts = new Dictionary<string, uint>();
            var irqModes = new List<IList<string>>();
            var drqModes = new List<IList<string>>();
            string clockRange = null, pllRange = null, pdlUser = null;
            var param = new CyDcDeviceParams { InterruptPriorities = new Dictionary<CyDcProcessor, string>() };
            var pins = new List<CyPin>();
            int lineNumber = 0;
            try
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    lineNumber++;
                    string[] f = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (f.Length == 0 || f[0].StartsWith("#"))
                    {
                        continue;
                    }
                    string rest = string.Join(" ", f.Skip(1));
                    Dictionary<string, string> options = f.Where(o => o.Contains("=")).ToDictionary(o => o.Split('=')[0], o => o.Substring(o.IndexOf('=') + 1));
                    switch (f.Length < 2 ? "" : f[0])
                    {
                        case "processor":
                            var processor = new CyDcProcessor((CyDcProcessorType)Enum.Parse(typeof(CyDcProcessorType), f[1]));
                            processors.Add(processor);
                            param.InterruptPriorities[processor] = f[2];
                            break;
                        case "resource":
                            resources[(CyDevCatRsc)Enum.Parse(typeof(CyDevCatRsc), f[1])] = new CyDcResource(double.Parse(f[2], System.Globalization.CultureInfo.InvariantCulture), f[2]) { DisplayName = f[1] };
                            break;
                        case "count":
                            counts[f[1]] = uint.Parse(f[2]);
                            break;
                        case "irqs":
                            irqModes.Add(f.Skip(1).ToList());
                            break;
                        case "drqs":
                            drqModes.Add(f.Skip(1).ToList());
                            break;
                        case "clockrange":
                            clockRange = rest;
                            break;
                        case "pllrange":
                            pllRange = rest;
                            break;
                        case "pdluser":
                            pdlUser = Path.Combine(Path.GetDirectoryName(file), f[1]);
                            break;
                        case "block":
                            var block = new CyPrimitiveBlockDef(f[1], f[2], new CyPrimitiveTerminalDef[0], f[3] == "required") { Category = f[4], DisplayName = f[5] };
                            string value;
                            block.PdlEnable = options.TryGetValue("pdlenable", out value) ? value : null;
                            block.ApiPrefix = options.TryGetValue("apiprefix", out value) ? value : null;
                            block.PdlAddressNames = options.TryGetValue("address", out value) ? new[] { Tuple.Create(value.Split(':')[0], value.Split(':')[1]) } : null;
                            param.Blocks.Add(block.Name.BaseName, block);
                            break;
                        case "terminal":
                            param.Blocks[f[1]].Terminals.Add(new CyPrimitiveTerminalDef(f[2], f[3], (Arch.CyDirection)Enum.Parse(typeof(Arch.CyDirection), f[4], true),
                                uint.Parse(f[5]), -1, f.Contains("permutable"), f.Contains("altid"), false, false));
                            break;
                        case "pin":
                            var pad = System.Text.RegularExpressions.Regex.Match(f[2], @"^P([0-9A-F]+)\[([0-7])\]$");
                            if (!pad.Success)
                            {
                                throw new FormatException(string.Format("'{0}' is no port pin (P<port>[<pin>]).", f[2]));
                            }
                            pins.Add(new CyPin(f[1], new[] { new CyPad(Convert.ToInt32(pad.Groups[1].Value, 16) * 8 + int.Parse(pad.Groups[2].Value), true,
                                CyIOCapability.CY_IO_CAP_NONE, f.Skip(3).Select(CyFixedFunction.Parse)) }) { Number = int.Parse(f[1]) });
                            break;
                        default:
                            throw new FormatException(string.Format("'{0}' is no entry of a device's data.", line.Trim()));
                    }
                }
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException ||
                                      e is KeyNotFoundException || e is OverflowException || e is IOException)
            {
                ddb.DeviceDataError(CyApp.CurrentMsgMgr, file, lineNumber, e.Message);
                return;
            }
            param.FmData = counts.Count == 0 ? null : new CyDcFmData(counts)
            {
                IrqModes = irqModes, DrqModes = drqModes, FmClockRange = clockRange, FmMainPllInOutRange = pllRange, DefaultUserPdlFile = pdlUser,
            };
            device.DeviceParams = param;
            device.PinPackage = new CyPinPackage(pins) { Device = device };
            device.UsableProcessors = processors;
            foreach (var resource in resources)
            {
                device.Resources[resource.Key] = resource.Value;
            }
        }

        public string Name { get { return "Device Catalog"; } }

        public IEnumerable<ICyDcDevice> Devices { get { return m_devices.Values; } }

        public ICyDcDevice DefaultDevice { get { return m_families.Select(f => f.Series.DefaultDevice).FirstOrDefault(); } }

        private readonly List<CyDcHardwareArchitecture> m_architectures = new List<CyDcHardwareArchitecture>();
        private readonly List<CyDcMarketingFamily> m_families = new List<CyDcMarketingFamily>();

        public IEnumerable<ICyDcHardwareArchitecture> HardwareArchitectures { get { return m_architectures; } }

        public IEnumerable<ICyDcMarketingFamily> MarketingFamilies { get { return m_families; } }

        public ICyDcMarketingFamily GetMarketingFamily(string name)
        {
            return m_families.Find(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public IEnumerable<ICyDcDevice> GetDevices()
        {
            return Devices;
        }

        public ICyDcDevice GetDevice(uint siliconId)
        {
            ICyDcDevice device;
            return m_devices.TryGetValue(siliconId, out device) ? device : null;
        }

        public ICyDcDevice GetDevice(string name)
        {
            return m_devices.Values.FirstOrDefault(d => string.Equals(d.PartNumber, name, StringComparison.OrdinalIgnoreCase));
        }

        public string LookupDeviceDisplayName(uint siliconId, CyDcSiliconRev revision, bool withRevision)
        {
            CyDcDevice device = GetDevice(siliconId) as CyDcDevice;
            if (device == null)
            {
                return null;
            }
            return withRevision ? device.Name + " (" + revision + ")" : device.Name;
        }
    }
}
