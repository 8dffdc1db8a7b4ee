// Written from its callers (part 033): the device database's primitive blocks and the FM family's
// block counts, of which the database assembly is absent. Only the members the callers use.
using System;
using System.Collections.Generic;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Common.Db.DeviceDb.Arch
{
    /// <summary>The direction of a primitive's terminal.</summary>
    public enum CyDirection
    {
        CY_IN,
        CY_OUT,
        CY_BIDIRECT,
        CY_NONE,
        CY_INPUT = CY_IN,
        CY_OUTPUT = CY_OUT,
        IN = CY_IN, INPUT = CY_IN, Input = CY_IN, In = CY_IN, eINPUT = CY_IN, SINK = CY_IN, dest = CY_IN,
        Read = CY_IN,
        OUT = CY_OUT, OUTPUT = CY_OUT, Output = CY_OUT, Out = CY_OUT, eOUTPUT = CY_OUT, SOURCE = CY_OUT,
        Source = CY_OUT, src = CY_OUT, DRIVE = CY_OUT,
        INOUT = CY_BIDIRECT, Inout = CY_BIDIRECT, InOut = CY_BIDIRECT, BIDIR = CY_BIDIRECT, Bidir = CY_BIDIRECT,
        BiDir = CY_BIDIRECT, BiDirect = CY_BIDIRECT, Bi = CY_BIDIRECT, BIDIRECTIONAL = CY_BIDIRECT,
        Bidirectional = CY_BIDIRECT, Both = CY_BIDIRECT, DUPLEX = CY_BIDIRECT,
        NONE = CY_NONE, NotSet = CY_NONE, ANY = CY_NONE, INTERNAL = CY_NONE,
    }
}

namespace NorleNo.Common.Db.DeviceDb.Catalog
{
    /// <summary>A primitive's name, such as fm_mfs_v1_0, and its base name (fm_mfs), which is the block type.</summary>
    public class CyPrimitiveBlockName
    {
        public CyPrimitiveBlockName(string name)
        {
            Name = name;
            int version = name.LastIndexOf("_v", StringComparison.Ordinal);
            BaseName = (version > 0 && version + 2 < name.Length && char.IsDigit(name[version + 2])) ? name.Substring(0, version) : name;
        }

        public string Name { get; private set; }
        public string BaseName { get; private set; }

        /// <summary>The component the primitive is (its name with version, as the system components name it).</summary>
        public string ComponentName
        {
            get { return Name; }
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>A terminal of a primitive block: its name, width and what the fitter may do with it.</summary>
    public class CyPrimitiveTerminalDef
    {
        public CyPrimitiveTerminalDef(string name, string pdlName, CyDirection direction, uint width, int minPaddingWidth,
            bool isPermutable, bool performAltIDMatch, bool alwaysGenerateInst, bool neverPad)
        {
            Name = name;
            PdlName = pdlName;
            Direction = direction;
            Width = width;
            MinPaddingWidth = minPaddingWidth;
            IsPermutable = isPermutable;
            PerformAltIDMatch = performAltIDMatch;
            AlwaysGenerateInst = alwaysGenerateInst;
            NeverPad = neverPad;
        }

        public string Name { get; private set; }
        public string PdlName { get; private set; }
        public CyDirection Direction { get; private set; }
        public uint Width { get; private set; }
        public int MinPaddingWidth { get; private set; }
        public bool IsPermutable { get; private set; }
        /// <summary>The pads of this terminal and the block's other such terminals must be of one port group.</summary>
        public bool PerformAltIDMatch { get; private set; }
        public bool AlwaysGenerateInst { get; private set; }
        public bool NeverPad { get; private set; }
        /// <summary>Whether the terminal carries a digital or an analog signal (digital unless the device says).</summary>
        public CySignalType SignalType { get; set; }
    }

    /// <summary>A primitive block of the device: its terminals and the driver group (PDSC) it belongs to.</summary>
    public class CyPrimitiveBlockDef
    {
        public CyPrimitiveBlockDef(string name, string pdscGroup, IEnumerable<CyPrimitiveTerminalDef> terminals, bool hasRequiredTerminal)
        {
            Name = new CyPrimitiveBlockName(name);
            PdscGroup = pdscGroup;
            Terminals = new List<CyPrimitiveTerminalDef>(terminals);
            HasRequiredTerminal = hasRequiredTerminal;
        }

        public CyPrimitiveBlockName Name { get; private set; }
        public string PdscGroup { get; private set; }
        public IList<CyPrimitiveTerminalDef> Terminals { get; private set; }
        /// <summary>Whether a block must reach a pad; else every counted instance is usable.</summary>
        public bool HasRequiredTerminal { get; private set; }
        /// <summary>The block's name and its group (a CyUsedResourceCategory name) in the resource meter.</summary>
        public string DisplayName { get; set; }
        public string Category { get; set; }
        /// <summary>The macro of the peripheral driver library (pdl_user.h) that switches the block's driver on; empty when none does.</summary>
        public string PdlEnable { get; set; }
        /// <summary>The block's register base names in the driver library, each with the macro prefix an instance number completes (MFS, FM_MFS).</summary>
        public IEnumerable<Tuple<string, string>> PdlAddressNames { get; set; }
        /// <summary>The prefix of the driver library's pin function macros of the block (SetPinFunc_&lt;prefix&gt;&lt;signal&gt;).</summary>
        public string ApiPrefix { get; set; }
    }
    /// <summary>The FM family's device data: the count of each block type (fm_gpio, fm_mfs, ...).</summary>
    public class CyDcFmData
    {
        private readonly SortedDictionary<string, uint> m_resourceCounts;

        public CyDcFmData(IDictionary<string, uint> resourceCounts)
        {
            m_resourceCounts = new SortedDictionary<string, uint>(resourceCounts);
        }

        public IEnumerable<KeyValuePair<string, uint>> ResourceCounts
        {
            get { return m_resourceCounts; }
        }

        /// <summary>The count of the block type; 0 when the device has none.</summary>
        public uint GetResourceCount(string blockType)
        {
            uint count;
            return m_resourceCounts.TryGetValue(blockType, out count) ? count : 0;
        }

        /// <summary>
        /// The clocks' frequency ranges: space-separated entries "name,min,max" in Hz (CLKMO's
        /// "CLKMO,voltage,min,max,min,max": below and from that VCC), CLKHC's "CLKHC,rows of six...,default".
        /// </summary>
        public string FmClockRange { get; set; }

        /// <summary>The drawing of the device's multi-function timer (a schematic the MFT editor shows).</summary>
        public string MftFile { get; set; }

        /// <summary>The series of the device's core as the driver library names it (PDL_FM0P_CORE, PDL_FM3_CORE, PDL_FM4_CORE).</summary>
        public string McuCore { get; set; }

        /// <summary>The device's core type as the driver library names it (PDL_MCU_TYPE: PDL_FM4_TYPE3, ...).</summary>
        public string McuCoreType { get; set; }

        /// <summary>The driver library's core types by name with their values (its later types have the higher values).</summary>
        public IDictionary<string, int> McuCoreTypeValues { get; set; }

        /// <summary>The value of the core type of that name; -1 when the library gives none.</summary>
        public int GetMcuCoreTypeValue(string coreType)
        {
            int value;
            return McuCoreTypeValues != null && coreType != null && McuCoreTypeValues.TryGetValue(coreType, out value) ? value : -1;
        }

        /// <summary>The value of the device's core type.</summary>
        public int GetCurrentMcuCoreType(ICyDcDevice device)
        {
            return device.DeviceParams.FmData.GetMcuCoreTypeValue(device.DeviceParams.FmData.McuCoreType);
        }

        /// <summary>The device's default pdl_user.h, which the code generator copies with the used drivers switched on.</summary>
        public string DefaultUserPdlFile { get; set; }

        /// <summary>The main PLL's input and output ranges per source: space-separated "source,inMin,inMax,outMin,outMax" (Hz).</summary>
        public string FmMainPllInOutRange { get; set; }

        /// <summary>Per interrupt mode, the interrupt requests in vector order (index = vector).</summary>
        public IList<IList<string>> IrqModes { get; set; }

        /// <summary>Per interrupt mode, the DMA requests in channel order.</summary>
        public IList<IList<string>> DrqModes { get; set; }

        /// <summary>The number of modes the interrupt and DMA request lines can be set to.</summary>
        public int DrqIrqModeCount
        {
            get { return IrqModes != null ? IrqModes.Count : 0; }
        }

        public IList<string> GetIrqsForMode(int mode)
        {
            return IrqModes != null && mode >= 0 && mode < IrqModes.Count ? IrqModes[mode] : new List<string>();
        }

        public IList<string> GetDrqsForMode(int mode)
        {
            return DrqModes != null && mode >= 0 && mode < DrqModes.Count ? DrqModes[mode] : new List<string>();
        }
    }

    /// <summary>Maps a fixed-function block type to the catalog resource that counts it.</summary>
    public static class CyResourceMap
    {
        /// <summary>The resource of the block type's name; CY_RSC_COUNT when no resource counts it.</summary>
        public static CyDevCatRsc MapFFBTypeToDevCatWoundingResource(string ffbType)
        {
            CyDevCatRsc rsc;
            return Enum.TryParse(ffbType, true, out rsc) && rsc != CyDevCatRsc.CY_RSC_COUNT ? rsc : CyDevCatRsc.CY_RSC_COUNT;
        }

        /// <summary>The number of blocks a count resource gives.</summary>
        public static int GetCount(CyDcResource rsc)
        {
            return rsc.IntValue;
        }

        /// <summary>Whether the device removes the block of that position (the list resource names it).</summary>
        public static bool IsResourceRemoved(CyDcResource rsc, int index)
        {
            return rsc != null && rsc.RemovedListValue != null && rsc.RemovedListValue.Contains(index);
        }
    }
}
