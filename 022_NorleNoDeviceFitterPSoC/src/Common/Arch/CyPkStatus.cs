/*
 * Models one UDB status block: eight jacks wired onto the parent UDB's routing bus, and whichever
 * status-type cell, counter or sync block the block carries. LogicalToPhysicalMapping links each
 * logical status bit of the carried cell to a physical jack index. ModeSelect, header generation,
 * bitstream generation and port-to-jack lookup all reuse that mapping, so it is recomputed on each
 * call rather than stored. AddToHeader fills a code-generation dictionary with register addresses
 * and per-bit masks. GeneratePhysicalBitstream also reads the sibling control box of the same UDB
 * to build the status/control and periods configuration sections. The clock-gathering methods
 * forward to the carried cell or to each clocked cell of a carried block.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitLib.Models;
using NorleNo.Device.FitterPSoC.Common.BitStream;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    /// <summary>
    /// The carried item is checked against several cell types. A status, status-I, status-PI,
    /// count7 cell or sync block each select different jack lookups and different configuration
    /// bits.
    /// </summary>
    [CyTypeMapper]
    [Guid("6CEB4E94-A5B8-4bb3-81F5-0498F1385950")]
    [System.Diagnostics.DebuggerDisplay("Name={Name}")]
    [CySerializable]
    internal class CyPkStatus : CyBox, NorleNo.Device.FitterPSoC.Common.BitStream.ICyPhysicalBitstreamGenerator, ICyPkClkdItem
    {
        // Max number of Status Inputs per block
        public const int IN_WIDTH = 8;

        // Number of bits float before these Status Control bits
        public const int AUX_OFFSET = 0;

        // Assorted constants:
        private const string AUX_CTL_REGISTER_SUFFIX = "STATUS_AUX_CTL_REG";

        #region Constructor
        public CyPkStatus(CyHod owner, CyPkSCLocation loc, string boxName)
            : base(owner, loc, boxName)
        {
        }
        #endregion

        #region CyArchiver Construction
        /// <summary>
        /// Constructor used when the block is rebuilt from an archive; it only forwards to the base
        /// class.
        /// </summary>
        protected CyPkStatus(CyArchiver ar)
            : base(ar)
        {
        }
        #endregion

        /// <summary>
        /// Connects each jack, in enumeration order, to consecutive owned bus wires of the parent
        /// UDB at sub-index 0. Jack 0 gets wire 44 and jack 7 gets wire 51. The owner must be a
        /// CyPkUdb, because its UdbBus is read without a null check.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // The 8-bit input register gets set to dynamic inputs 0-7
            CyPkUdb parentUdb = Owner as CyPkUdb;
            CyPkUdbBus udbBus = parentUdb.UdbBus;
            int firstWireIdx = 44;
            int n = 0; // input index
            foreach (CyJack inJack in this)
            {
                // The post-increment gives the k-th enumerated jack wire firstWireIdx + k.
                CyWire wire = udbBus.GetOwnedWireAt(firstWireIdx + n++, 0);
                // A wire is flagged dedicated only when the jack connected to it has OUTPUT
                // direction.
                wire.Dedicated = inJack.Direction == CyDirection.OUTPUT;
                inJack.ConnectToWire(wire);
            }
        }

        #region Assorted Helper Methods
        /// <summary>
        /// Returns the stored location cast back to CyPkSCLocation, the type the public constructor
        /// takes. The cast throws if m_location holds any other type.
        /// </summary>
        public CyPkSCLocation Location
        {
            get
            {
                return (CyPkSCLocation)m_location;
            }
        }

        /// <summary>
        /// Creates IN_WIDTH jacks. Indices 0-3 are INPUT and 4-7 are INOUT, and each name's numeric
        /// suffix equals the jack index. The new objects are not kept here; they are reached later
        /// by enumerating the box and through GetOwnedJackAt.
        /// </summary>
        protected override void CreateJacks()
        {
            int idx = 0;
            for (int i = 0; i < 4; i++)
            {
                new CyJack(this, CyDirection.INPUT, idx++, "instatus_" + i);
            }
            for (int i = 4; i < 8; i++)
            {
                new CyJack(this, CyDirection.INOUT, idx++, "inoutstatus_" + i);
            }
        }


        /// <summary>
        /// Generate vector mapping status bits of the firmware to input 
        /// status ports of the block.
        /// If port (attached to signal) is not connected status bit is null.
        /// If port (attached to signal) is connected to status_0 status bit is zero.
        /// If port (attached to signal) is connected to status_1, then status bit is one.
        /// etc.
        /// </summary>
        internal CyVector<int> LogicalToPhysicalMapping()
        {
            // Stays null unless the carried cell is a status or status-I cell; ModeSelect and
            // AddToHeader check for that null.
            CyVector<int> mapping = null;           // status bits of mode register -> input ports

            if (IsCarryingCell)
            {
                CyPkStatusICell statusI = CarriedAsCell as CyPkStatusICell;
                CyPkStatusCell status = CarriedAsCell as CyPkStatusCell;
                if (statusI != null || status != null)
                {
                    bool[] modeArray;
                    if (statusI != null)
                    {
                        modeArray = statusI.ModeSelect;
                    }
                    else
                    {
                        modeArray = status.ModeSelect;
                    }

                    mapping = new CyVector<int>();
                    // One entry per ModeSelect bit. Each entry holds the index of the jack
                    // carrying that bit's signal, or -1 when the bit has no signal or no free
                    // matching jack.
                    for (int logicalIndex = 0; logicalIndex < modeArray.Length; logicalIndex++)
                    {
                        mapping.Add(-1);            // Assume no input port were found.

                        CySignal signal = null;
                        if (statusI != null)
                        {
                            signal = statusI.GetStatus(logicalIndex);
                        }
                        else
                        {
                            signal = status.GetStatus(logicalIndex);
                        }
                        if (signal != null)
                        {
                            foreach (CyJack jack in this)
                            {
                                // The Contains check stops one jack from serving two logical bits.
                                // Example: bits 0 and 1 both carry signal S, and jacks 2 and 5
                                // carry S. Bit 0 takes jack 2, jack 2 is then skipped, and bit 1
                                // takes jack 5.
                                if (jack.Signal == signal && !mapping.Contains(jack.JackIdx))
                                {
                                    mapping[logicalIndex] = jack.JackIdx;
                                    break;
                                }
                            }
                        }

                    }
                }
            }

            return mapping;
        }


        /// <summary>
        /// Index of status bits of the firmware register is equal to indexes of input port of the block (logic view).
        /// </summary>
        public bool[] ModeSelect
        {
            get
            {
                // Null when no CyPkStatusControlData cell is carried; otherwise one entry per mode
                // bit of the cell.
                bool[] modeSelect = null;

                CyPkStatusControlData cell = IsCarryingCell ? CarriedAsCell as CyPkStatusControlData : null;
                if (cell != null)
                {
                    modeSelect = new bool[cell.ModeSelect.Length];

                    // Pre-clear modeSelect array.
                    for (int physicalIndex = 0; physicalIndex < cell.ModeSelect.Length; physicalIndex++)
                    {
                        modeSelect[physicalIndex] = false;
                    }

                    // Moves the cell's mode bits from logical to physical order. If logical bit 0
                    // maps to jack 3, modeSelect[3] receives cell.ModeSelect[0]. Bits mapped to -1
                    // stay false, and so does every bit when the mapping is null, as for data
                    // cells that are neither status nor status-I.
                    CyVector<int> physicalIndices = LogicalToPhysicalMapping();
                    for (int logicalIndex = 0; logicalIndex < cell.ModeSelect.Length; logicalIndex++)
                    {
                        if (physicalIndices != null && physicalIndices[logicalIndex] >= 0)
                        {
                            modeSelect[physicalIndices[logicalIndex]] = cell.ModeSelect[logicalIndex];
                        }
                    }
                }

                return modeSelect;
            }
        }
        #endregion




        #region ICyClkSyncItem Members

        /// <summary>
        /// Writes register addresses and bit masks for the carried cell into cgDict. Keys are
        /// renamed by PerformNameFixup using the cell name. Nothing is written when no cell is
        /// carried, and the owner must be a CyPkUdb.
        /// </summary>
        public void AddToHeader(Dictionary<string, string> cgDict)
        {
            if (IsCarryingCell)
            {
                CyPkUdb parent = (CyPkUdb)m_owner;
                CyCell cell = CarriedAsCell;
                // The 8-bit registers are always emitted. Suffixes and offsets pair by index, so
                // STATUS_REG is looked up with ST, MASK_REG with MSK, and the aux control register
                // with ACTL.
                AddToHeader(cgDict, cell.Name, REGISTER_08BIT_SUFFIX, REGISTER_08BIT_OFFSET, CyPkUdb.UDBWrkAddrSpace.BITS_8, false);
                if (parent.Control.IsCarryingCell)
                {
                    // The 16-bit concatenated set is emitted only when the sibling control box
                    // also carries a cell. This call binds to the overload taking UDBWrk16CatName
                    // offsets, because REGISTER_16BITCAT_OFFSET is an enum array.
                    AddToHeader(cgDict, cell.Name, REGISTER_16BITCAT_SUFFIX, REGISTER_16BITCAT_OFFSET, CyPkUdb.UDBWrkAddrSpace.BITS_16, true);
                }
                if (parent.NextInChain != null)
                {
                    // When another UDB is chained after this one, the 16-bit status and
                    // aux-control defines are added. These use the hierarchical form of the RTL
                    // cell name, while the 8-bit and concatenated entries use cell.Name unchanged.
                    AddToHeader(cgDict, CyRTLUtils.ConvertRTLNameToHierName(cell.Name), REGISTER_16BITDEF_SUFFIX, REGISTER_16BITDEF_OFFSET, CyPkUdb.UDBWrkAddrSpace.BITS_16, false);
                    AddToHeader(cgDict, CyRTLUtils.ConvertRTLNameToHierName(cell.Name), REGISTER_16BITDEF_AUX_SUFFIX, REGISTER_16BITDEF_AUX_OFFSET, CyPkUdb.UDBWrkAddrSpace.BITS_16, false);
                }
                // The 32-bit set needs this UDB plus three further UDBs in the chain, four in all.
                if (parent.NextInChain != null && parent.NextInChain.NextInChain != null && parent.NextInChain.NextInChain.NextInChain != null)
                {
                    AddToHeader(cgDict, CyRTLUtils.ConvertRTLNameToHierName(cell.Name), REGISTER_32BIT_SUFFIX, REGISTER_32BIT_OFFSET, CyPkUdb.UDBWrkAddrSpace.BITS_32, false);
                }
                // add bit mask values for enabled inputs
                if (cell is CyPkStatusCell || cell is CyPkStatusICell)
                {
                    // Only status and status-I cells get per-bit entries, because only they
                    // produce a mapping.
                    CyDictionary<string, string> tempDict = new CyDictionary<string, string>();
                    CyVector<int> vec = LogicalToPhysicalMapping();
                    uint fullMask = 0;
                    if (vec != null)
                    {
                        for (int key = 0; key < vec.Count; key++)
                        {
                            if (vec[key] >= 0) //(mapping has no value for -1)
                            {
                                // Example: logical bit 2 mapped to jack 5 writes 2__POS = "5" and
                                // 2__MASK = "0x20u", and ORs 0x20 into fullMask.
                                string keyInName = key + "__POS";
                                string maskName = key + "__MASK";
                                tempDict[keyInName] = "" + vec[key];
                                uint maskValue = (uint)(1 << vec[key]);
                                tempDict[maskName] = string.Format("0x{0:X2}u", maskValue);
                                fullMask |= maskValue;
                            }
                        }
                    }
                    // also make a mask of all the enabled inputs
                    tempDict["MASK"] = string.Format("0x{0:X2}u", fullMask);
                    // MASK now holds the OR of all mapped bits, or 0x00u when none is mapped. Each
                    // entry is renamed with the cell name and overwrites any existing cgDict key
                    // of that name.
                    foreach (KeyValuePair<string, string> pair in tempDict)
                    {
                        string key = pair.Key;
                        string val = pair.Value;
                        string newkey = CyReadonlyCodeGenDict.PerformNameFixup(cell.Name, key);
                        cgDict[newkey] = val;
                    }
                }
            }
        }

        /// <summary>
        /// Resolves one register per suffix. The offset is placed into the owner's working-register
        /// name format for the requested width, the full name is looked up in the device register
        /// map, and the register's ShortDefineAddress is stored under the renamed suffix key. When
        /// the format for that width is null or empty, nothing is added.
        /// </summary>
        private void AddToHeader(Dictionary<string, string> cgDict, string name, string[] regSuffixArray, string[] regOffsetArray,
            CyPkUdb.UDBWrkAddrSpace width, bool isCat)
        {
            // The two arrays are read pairwise, so their lengths must match.
            Trace.Assert(regSuffixArray.Length == regOffsetArray.Length);
            CyDictionary<string, string> tempDict = new CyDictionary<string, string>();

            String resourceMapPathFormat;

            if (width == CyPkUdb.UDBWrkAddrSpace.BITS_8)
            {
                resourceMapPathFormat = ((CyPkUdb)Owner).Udb8BitUwrkName;
            }
            else if (width == CyPkUdb.UDBWrkAddrSpace.BITS_32)
            {
                resourceMapPathFormat = ((CyPkUdb)Owner).Udb32BitUwrkName;
            }
            else
            {
                // For 16-bit width, isCat picks the concatenated format over the default one.
                resourceMapPathFormat = isCat ? ((CyPkUdb)Owner).Udb16CatUwrkName : ((CyPkUdb)Owner).Udb16DefUwrkName;
            }

            if (!string.IsNullOrEmpty(resourceMapPathFormat))
            {
                // For each element in the array name, grab the respective regmap location
                CyBlockRegMap regmap = (Chip as CyPkChip).Params.Device.RegisterMap;
                for (int i = 0; i < regSuffixArray.Length; i++)
                {
                    // The offset string fills the format's first placeholder, so an offset of ST
                    // yields the name of that UDB's ST register.
                    CyRegister reg = regmap.GetElementByFullName(string.Format(resourceMapPathFormat, regOffsetArray[i])) as CyRegister;
                    tempDict.Add(regSuffixArray[i], reg.ShortDefineAddress);
                }

                // Put the string representation of the element (defined package-wise)
                foreach (KeyValuePair<string, string> kvp in tempDict)
                {
                    string key = kvp.Key;
                    string val = kvp.Value;
                    string newkey = CyReadonlyCodeGenDict.PerformNameFixup(name, key);
                    cgDict[newkey] = val;
                }
            }
        }

        /// <summary>
        /// Overload for concatenated 16-bit registers. The format always comes from
        /// Udb16CatUwrkName, whatever width and isCat hold. Unlike the string overload, it does not
        /// skip a null or empty format.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "isCat")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "width")]
        private void AddToHeader(Dictionary<string, string> cgDict, string name, string[] regSuffixArray,
            CyPkUdb.UDBWrk16CatName[] regOffsetArray, CyPkUdb.UDBWrkAddrSpace width, bool isCat)
        {
            Trace.Assert(regSuffixArray.Length == regOffsetArray.Length);
            CyDictionary<string, string> tempDict = new CyDictionary<string, string>();

            String resourceMapPathFormat = ((CyPkUdb)Owner).Udb16CatUwrkName;
            // For each element in the array name, grab the respective regmap location
            CyBlockRegMap regmap = (Chip as CyPkChip).Params.Device.RegisterMap;
            for (int i = 0; i < regSuffixArray.Length; i++)
            {
                // Each enum offset is turned into its name by the owner's GetUDBWrk16CatName.
                // Because REGISTER_16BITCAT_OFFSET repeats ST_CTL and MSK_ACTL, the four suffixes
                // resolve to two registers, with two keys per address.
                CyRegister reg = regmap.GetElementByFullName(string.Format(resourceMapPathFormat, ((CyPkUdb)Owner).GetUDBWrk16CatName(regOffsetArray[i]))) as CyRegister;
                tempDict.Add(regSuffixArray[i], reg.ShortDefineAddress);
            }

            // Put the string representation of the element (defined package-wise)
            foreach (KeyValuePair<string, string> kvp in tempDict)
            {
                string key = kvp.Key;
                string val = kvp.Value;
                string newkey = CyReadonlyCodeGenDict.PerformNameFixup(name, key);
                cgDict[newkey] = val;
            }
        }


        /// <summary>
        /// Delegates to the carried status or status-I cell. Any other carried item, or none,
        /// reports false.
        /// </summary>
        public bool ClockIsAsync()
        {
            if (IsCarryingCell)
            {
                CyPkStatusCell cell = CarriedAsCell as CyPkStatusCell;
                CyPkStatusICell cellI = Carrying as CyPkStatusICell;

                if (cell != null)
                {
                    return cell.ClockIsAsync();
                }
                if (cellI != null)
                {
                    return cellI.ClockIsAsync();
                }
            }
            return false;
        }


        /// <summary>
        /// Collects clock signals into inputs from the carried cell. It also collects them from
        /// each cell of a carried block that implements ICyPkClkdItem. Both checks run, and objects
        /// without that interface are skipped.
        /// </summary>
        public void GatherClockSignals(CySet<CySignal> inputs, bool routeableOnly)
        {
            if (IsCarryingCell && CarriedAsCell is ICyPkClkdItem)
            {
                ((ICyPkClkdItem)CarriedAsCell).GatherClockSignals(inputs, routeableOnly);
            }
            if (IsCarryingBlock)
            {
                CyBlock block = CarriedAsBlock;
                foreach (CyLogObject lo in block)
                {
                    if (lo.IsCell && lo is ICyPkClkdItem)
                    {
                        ((ICyPkClkdItem)lo).GatherClockSignals(inputs, routeableOnly);
                    }
                }
            }
        }

        /// <summary>
        /// Same traversal as GatherClockSignals, but collects reset signals.
        /// </summary>
        public void GatherClockResetSignals(CySet<CySignal> inputs, bool routeableOnly)
        {
            if (IsCarryingCell && CarriedAsCell is ICyPkClkdItem)
            {
                ((ICyPkClkdItem)CarriedAsCell).GatherClockResetSignals(inputs, routeableOnly);
            }
            if (IsCarryingBlock)
            {
                CyBlock block = CarriedAsBlock;
                foreach (CyLogObject lo in block)
                {
                    if (lo.IsCell && lo is ICyPkClkdItem)
                    {
                        ((ICyPkClkdItem)lo).GatherClockResetSignals(inputs, routeableOnly);
                    }
                }
            }
        }

        /// <summary>
        /// Same traversal as GatherClockSignals, but collects clock-enable signals; there is no
        /// routeable-only filter.
        /// </summary>
        public void GatherClockEnableSignal(CySet<CySignal> inputs)
        {
            if (IsCarryingCell && CarriedAsCell is ICyPkClkdItem)
            {
                ((ICyPkClkdItem)CarriedAsCell).GatherClockEnableSignal(inputs);
            }
            if (IsCarryingBlock)
            {
                CyBlock block = CarriedAsBlock;
                foreach (CyLogObject lo in block)
                {
                    if (lo.IsCell && lo is ICyPkClkdItem)
                    {
                        ((ICyPkClkdItem)lo).GatherClockEnableSignal(inputs);
                    }
                }
            }
        }
        #endregion


        #region ICyPhysicalBitstreamGenerator Members

        /// <summary>
        /// Gathers the inputs for the static builder. parallelOut is true only when the sibling
        /// control box carries a CyPkControlPOCell. The control mapping is computed only when that
        /// box carries a CyPkControlCell. The owner must be a CyPkUdb.
        /// </summary>
        public CyConfigBits GeneratePhysicalBitstream()
        {
            bool parallelOut = false;
            CyPkCount7Cell counter = null;

            CyPkControlCell controlCell = null;
            CyPkControl control = (this.Owner as CyPkUdb).Control;
            if (control.IsCarryingCell)
            {
                parallelOut = control.CarriedAsCell is CyPkControlPOCell;
                controlCell = control.CarriedAsCell as CyPkControlCell;
            }
            // A carried count7 cell is passed as the counter; it is what makes the builder treat
            // the block as clocked.
            counter = Carrying as CyPkCount7Cell;
            CyVector<int> mapStatusPhysicalToLogical = LogicalToPhysicalMapping();
            CyVector<int> mapControlPhysicalToLogical = (controlCell != null ? control.LogicalToPhysicalMapping() : null);
            return GeneratePhysicalBitstream(
                    this.Name,
                    this,
                    Carrying as CyLogObject,
                    parallelOut,
                    counter,
                    controlCell,
                    ModeSelect,
                    GatherInSigs(),
                    mapStatusPhysicalToLogical,
                    mapControlPhysicalToLogical);
        }

        /// <summary>
        /// Returns IN_WIDTH signals where entry i is the Signal of jack i, so the array is in
        /// physical jack order.
        /// </summary>
        private CySignal[] GatherInSigs()
        {
            CySignal[] inSig = new CySignal[IN_WIDTH];
            for (int i = 0; i < inSig.Length; i++)
            {
                inSig[i] = GetOwnedJackAt(i).Signal;
            }
            return inSig;
        }

        /// <summary>
        /// Builds a six-word status/control section and a two-word periods section. In status word
        /// 4, bit 0 is parallel output, bit 1 counter present, bit 2 interrupt input, bit 3 clock
        /// preselect and bit 4 control ExtRes. Word 2 holds physical mode bits, words 0 and 1 hold
        /// control modes, and word 5 holds the count7 selects and alternate mode. Periods word 0
        /// holds init values; word 1 holds the counter period or the interrupt mask.
        /// </summary>
        public static CyConfigBits GeneratePhysicalBitstream(
                string name,
                CyCarrier ctrlBox,
                CyLogObject carried,
                bool parallelOut,
                CyPkCount7Cell counter,
                CyPkControlCell controlCell,
                bool[] modeSelect,
                CySignal[] inSig,
                CyVector<int> logicalToPhysicalStat,
                CyVector<int> logicalToPhysicalCtrl)
        {
            CyConfigBits bits = new CyConfigBits();

            CyConfigBitsSection status = new CyConfigBitsSection(name, null, CyDevSection.STATUSCONTROL, ConfigBitsWordSize.UDBWORD, 6, ctrlBox);
            CyConfigBitsSection periods = new CyConfigBitsSection(name + CyPkUdb.UDBWrkRegSecSuffix, null, CyDevSection.UDBPERIODS, ConfigBitsWordSize.UDBWORD, 2, ctrlBox);

            // Only a non-null counter counts as having a clock; it selects the counter branch
            // below instead of the mask/control branch.
            bool hasClock = (counter != null);
            status.SetBit(4, 1, hasClock);
            status.SetBit(4, 0, parallelOut);

            CyPkStatusControlData scd = carried as CyPkStatusControlData;
            if (scd != null)
            {
                bool[] modes;
                int i;
                /* Mode Select */
                if (scd is CyPkStatusICell || scd is CyPkStatusCell)
                {
                    modes = modeSelect;
                    if (modes != null)
                    {
                        // Only status and status-I cells write mode bits; modeSelect is already in
                        // physical order from ModeSelect.
                        for (i = 0; i < modes.Length; i++)
                        {
                            status.SetBit(2, i, modes[i]);
                        }
                    }
                }

                // Status Input
                CySignal inSigInt = inSig[CyPkStatus.IN_WIDTH - 1];
                // The interrupt flag needs a status-I cell and a signal on the last jack, index 7.
                // That is the same jack GetOwnedJacksForPort returns for the Interrupt port.
                status.SetBit(4, 2, scd is CyPkStatusICell && inSigInt != null);

                // Clock Preselect
                status.SetBit(4, 3, false);

                // Load and enable selects apply only when a counter exists and the carried data is
                // a count7 cell.
                if (hasClock && scd is CyPkStatusCount7Cell)
                {

                    // Load Select
                    if (hasClock && ((CyPkStatusCount7Cell)scd).HasRoutedLoad)
                    {
                        // Load Input
                        for (i = 0; i < 4; i++)
                        {
                            if (inSig[i] != null)
                            {
                                // SetWord replaces word 5, so when several load jacks 0-3 carry
                                // signals the highest index wins; signals on jacks 1 and 2 leave
                                // 2.
                                status.SetWord(5, (uint)i);
                            }
                        }
                    }

                    if (hasClock && ((CyPkStatusCount7Cell)scd).HasRoutedEnable)
                    {
                        // Enable Input
                        for (i = 4; i < CyPkStatus.IN_WIDTH; i++)
                        {
                            if (inSig[i] != null)
                            {
                                // An enable jack i in 4-7 contributes (i-4)<<2 ORed over the load
                                // value, so jack 6 adds 0x8. Several connected enable jacks OR
                                // their codes together.
                                status.SetWord(5, (status.GetWord(5) | (uint)((i - 4) << 2)));
                            }
                        }
                    }

                    //DeadBand Count (Alternate Mode)
                    status.SetBit(5, 4, ((CyPkStatusCount7Cell)scd).HasRoutedLoad);
                    // Bits 4 and 5 of word 5 copy the routed load and enable flags, whether or not
                    // a jack carried a signal.
                    status.SetBit(5, 5, ((CyPkStatusCount7Cell)scd).HasRoutedEnable);
                }
            }
            else if (carried is CyPkSyncBlock) // sync block
            {
                // Clock Preselect
                status.SetBit(4, 3, true);
            }

            if (hasClock)
            {
                // Alternate Mode
                status.SetBit(5, 6, counter.AlternateMode);

                // The loop runs over m_period's length and reads m_initValue at the same index, so
                // m_initValue must be at least as long.
                for (int j = 0; j < counter.m_period.Length; j++)
                {
                    // Init Value
                    periods.SetBit(0, j, counter.m_initValue[j]);

                    // Period
                    periods.SetBit(1, j, counter.m_period[j]);
                }
            }
            else
            {
                // Without a counter, periods word 1 carries the status-I interrupt mask. Bit j is
                // taken from m_int_mask at the physical index mapped for logical bit j, and
                // unmapped bits are left unset. The mapping needs at least as many entries as the
                // mask.
                if (scd != null && scd is CyPkStatusICell && logicalToPhysicalStat != null)
                {
                    for (int j = 0; j < (scd as CyPkStatusICell).m_int_mask.Length; j++)
                    {
                        if (logicalToPhysicalStat[j] >= 0)
                        {
                            periods.SetBit(1, j, (scd as CyPkStatusICell).m_int_mask[logicalToPhysicalStat[j]]);
                        }
                    }
                }
                // Control bits are placed physically. If logical bit j maps to jack p, bit p is
                // set in periods word 0 from the init value, and in status words 0 and 1 from
                // Mode0 and Mode1.
                if (controlCell != null)
                {
                    // FIFO_IRQ Force fall / CONTROLLED_WDT_MODE (CyControlRecord.ExtRes)
                    status.SetBit(4, 4, controlCell.ExtRes);

                    if (logicalToPhysicalCtrl != null)
                    {
                        for (int j = 0; j < controlCell.m_initValue.Length; j++)
                        {
                            if (logicalToPhysicalCtrl[j] >= 0)
                            {
                                // Init Value
                                periods.SetBit(0, logicalToPhysicalCtrl[j], controlCell.m_initValue[j]);

                                // Mode 0
                                status.SetBit(0, logicalToPhysicalCtrl[j], controlCell.Mode0[j]);

                                // Mode 1
                                status.SetBit(1, logicalToPhysicalCtrl[j], controlCell.Mode1[j]);
                            }
                        }
                    }
                }
            }
            bits.Append(status);
            bits.Append(periods);

            return bits;
        }
        #endregion


        #region CyBox overrides

        /// <summary>
        /// Suffix arrays pair index by index with the offset arrays below; each pair's lengths must
        /// match for the Trace.Assert in AddToHeader.
        /// </summary>
        private static readonly string[] REGISTER_08BIT_SUFFIX = new string[] { "STATUS_REG", "MASK_REG", AUX_CTL_REGISTER_SUFFIX };
        private static readonly string[] REGISTER_16BITDEF_SUFFIX = new string[] { "16BIT_STATUS_REG" };
        private static readonly string[] REGISTER_16BITCAT_SUFFIX = new string[] { "STATUS_CONTROL_REG", "STATUS_CNT_REG", "MASK_ST_AUX_CTL_REG", "PER_ST_AUX_CTL_REG" };
        private static readonly string[] REGISTER_16BITDEF_AUX_SUFFIX = new string[] { "16BIT_" + AUX_CTL_REGISTER_SUFFIX };
        private static readonly string[] REGISTER_32BIT_SUFFIX = new string[] { "32BIT_STATUS_REG", "32BIT_MASK_REG", "32BIT_" + AUX_CTL_REGISTER_SUFFIX };


        private static readonly string[] REGISTER_08BIT_OFFSET = new string[] { "ST", "MSK", "ACTL" };
        private static readonly string[] REGISTER_16BITDEF_OFFSET = new string[] { "ST" };
        /// <summary>
        /// Enum offsets for the concatenated 16-bit registers, turned into names by the owner's
        /// GetUDBWrk16CatName.
        /// </summary>
        private static readonly CyPkUdb.UDBWrk16CatName[] REGISTER_16BITCAT_OFFSET = new CyPkUdb.UDBWrk16CatName[]
        {
            CyPkUdb.UDBWrk16CatName.ST_CTL,
            CyPkUdb.UDBWrk16CatName.ST_CTL,
            CyPkUdb.UDBWrk16CatName.MSK_ACTL,
            CyPkUdb.UDBWrk16CatName.MSK_ACTL
        };
        private static readonly string[] REGISTER_16BITDEF_AUX_OFFSET = new string[] { "ACTL" };
        private static readonly string[] REGISTER_32BIT_OFFSET = new string[] { "ST", "MSK", "ACTL" };

        /// <summary>
        /// Returns the jacks that carry a port of the carried item. The carried type is tested in
        /// order: status, status-I, status-PI, sync block, count7. The first match returns, and an
        /// unmatched port or type gives an empty list. Clock, reset and clock-enable ports come
        /// from the UDB's clock/reset box through FindFirstJackBySignal, not from this block.
        /// </summary>
        public override ICollection<CyJack> GetOwnedJacksForPort(CyPort port)
        {
            CyPkUdb udb = (CyPkUdb)Owner;
            CyPkClkReset chain = udb.ClkReset;
            // Return the list of jacks for the status port.
            List<CyJack> list = new List<CyJack>();
            CyPkStatusCell sCell = Carrying as CyPkStatusCell;
            if (sCell != null)
            {
                // Status Cell
                CyPkCompDefStatusCell cDef = (CyPkCompDefStatusCell)sCell.CompDef;
                if (port.PortDef == cDef.Status)
                {
                    // A status port maps by its bit offset through StatusJacksForPort to at most
                    // one jack.
                    list.AddRange(StatusJacksForPort(port));
                }
                else if (port == sCell.GetPort(cDef.Clock) ||
                         port == sCell.GetPort(cDef.Reset) ||
                         port == sCell.GetPort(cDef.ClkEnable))
                {
                    list.AddRange(chain.FindFirstJackBySignal(port.Signal, 0, 4));
                }
                return list;
            }
            CyPkStatusICell sICell = Carrying as CyPkStatusICell;
            if (sICell != null)
            {
                // Status I Cell
                CyPkCompDefStatusICell cDef = (CyPkCompDefStatusICell)sICell.CompDef;
                if (port.PortDef == cDef.Status)
                {
                    list.AddRange(StatusJacksForPort(port));
                }
                else if (port == sICell.GetPort(cDef.Interrupt))
                {
                    // The interrupt port always uses the last jack, matching the interrupt-input
                    // bit set in GeneratePhysicalBitstream.
                    CyJack jack = GetOwnedJackAt(CyPkStatus.IN_WIDTH - 1);
                    list.Add(jack);
                }
                else if (port == sICell.GetPort(cDef.Clock) ||
                         port == sICell.GetPort(cDef.Reset) ||
                         port == sICell.GetPort(cDef.ClkEnable))
                {
                    list.AddRange(chain.FindFirstJackBySignal(port.Signal, 0, 4));
                }
                return list;
            }
            CyPkStatusPICell sPICell = Carrying as CyPkStatusPICell;
            if (sPICell != null)
            {
                // Status PI Cell
                CyPkCompDefStatusPICell cDef = (CyPkCompDefStatusPICell)sPICell.CompDef;
                if (port == sPICell.GetPort(cDef.m_status, port.Offset))
                {
                    // For a status-PI cell, the port's offset is used directly as the jack index,
                    // with no signal mapping.
                    list.Add(GetOwnedJackAt(port.Offset));
                }
                return list;
            }

            CyPkSyncBlock blk = Carrying as CyPkSyncBlock;
            // Sync-block ports are recognised by their component's owner being the carried sync
            // block.
            if (port.Comp.Owner == blk)
            {
                // Sync Block
                CyPkCompDefSyncCell cDef = (CyPkCompDefSyncCell)port.Comp.CompDef;
                if (port.PortDef == cDef.Clock ||
                    port.PortDef == cDef.ClkEnable)
                {
                    list.AddRange(chain.FindFirstJackBySignal(port.Signal, 0, 4));
                }
                else if (port.PortDef == cDef.In ||
                         port.PortDef == cDef.Out)
                {
                    for (int slot = 0; slot < CyPkStatus.IN_WIDTH; slot++)
                    {
                        // A sync cell at slot s matches jacks s and s+4. An output port pairs only
                        // with an INOUT jack and an input port only with an INPUT jack, and the
                        // signals must match. For slot 1, an input port gives jack 1 and an output
                        // port gives jack 5.
                        if (((CyPkSyncLocation)((CyPkSyncCell)port.Comp).Location).SyncSlot == slot ||
                            ((CyPkSyncLocation)((CyPkSyncCell)port.Comp).Location).SyncSlot == slot - 4)
                        {
                            CyJack jack = GetOwnedJackAt(slot);
                            if ((port.Direction == CyDirection.OUTPUT && jack.Direction == CyDirection.INOUT) ||
                                (port.Direction == CyDirection.INPUT && jack.Direction == CyDirection.INPUT))
                            {
                                if (jack.Signal == port.Signal)
                                {
                                    list.Add(jack);
                                }
                            }
                        }
                    }
                }
                return list;
            }

            CyPkStatusCount7Cell sc7 = Carrying as CyPkStatusCount7Cell;
            if (sc7 != null)
            {
                // Status Count 7
                CyPkCompDefStatusCount7Cell cDef = (CyPkCompDefStatusCount7Cell)sc7.CompDef;
                if (port == sc7.GetPort(cDef.Enable))
                {
                    // Enable is searched among the upper jacks and load among the lower ones.
                    // These match the ranges the bitstream scans for enable (4-7) and load (0-3).
                    list.AddRange(FindJacksBySignal(port.Signal, 4, 8));
                }
                else if (port == sc7.GetPort(cDef.Load))
                {
                    list.AddRange(FindJacksBySignal(port.Signal, 0, 4));
                }
                return list;
            }

            return list;
        }

        /// <summary>
        /// Maps a status port's bit offset to its physical jack through LogicalToPhysicalMapping.
        /// An offset beyond the mapping yields an empty vector. Both callers run only for status or
        /// status-I cells, so the mapping is non-null there.
        /// </summary>
        private CyVector<CyJack> StatusJacksForPort(CyPort port)
        {
            IList<int> mapping = LogicalToPhysicalMapping();
            CyVector<CyJack> ret = new CyVector<CyJack>();
            if (port.Offset < mapping.Count)
            {
                ret.Add(GetOwnedJackAt(mapping[port.Offset]));
            }
            return ret;
        }
        #endregion
    }
}
