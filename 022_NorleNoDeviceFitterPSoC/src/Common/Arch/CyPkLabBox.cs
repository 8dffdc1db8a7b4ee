/*
 * Builds the routing and configuration data for one logic block that holds up to four macrocells
 * and eight product terms inside a UDB. The box owns input jacks followed by output jacks, and
 * Initialize ties them to the owning UDB's bus wires. Macrocells are placed into slots 0–3 by
 * matching their output signals against the output jacks. The static GenerateBitStream turns each
 * slot's product terms into AND, OR and per-macrocell sections. GeneratePhysicalBitstream reads
 * those sections back by fixed position into one 32-row section. The box also writes register
 * address defines for generated headers, forwards clock queries to the macrocells it carries, and
 * maps macrocell ports to its jacks.
 */
namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Runtime.InteropServices;
    using NorleNo.Common.Base;
    using NorleNo.Common.Db.DeviceDb.Arch;
    using NorleNo.Device.FitLib.Models;
    using NorleNo.Device.FitterPSoC.Common.BitStream;
    using NorleNo.Device.FitterPSoC.Common.Mapped;

    /// <summary>
    /// A placed block with a fixed number of input and output jacks that carries the macrocells
    /// assigned to it and produces their configuration bits.
    /// </summary>
    [DebuggerDisplay("Name={Name}")]
    [CyTypeMapper]
    [Guid("A7F44795-1267-4108-9B9A-E518A20B78E7")]
    [CySerializable]
    class CyPkLabBox : CyBox, ICyPhysicalBitstreamGenerator, ICyPkClkdItem
    {
        /// <summary>
        /// Each suffix array is parallel to the offset array of the same width below it: entry i of
        /// the suffix names the define, and entry i of the offset fills the register name format.
        /// </summary>
        private static string[] REGISTER_08BIT_SUFFIX = { "MC_REG" };
        private static string[] REGISTER_16BITDEF_SUFFIX = { "16BITDEF_MC_REG" };
        private static string[] REGISTER_16BITCAT_SUFFIX = { "16BITCAT_MC_REG" };
        private static string[] REGISTER_32BIT_SUFFIX = { "32BIT_MC_REG" };

        private static string[] REGISTER_08BIT_OFFSET = { "MC" };
        private static string[] REGISTER_16BITDEF_OFFSET = { "MC" };
        /// <summary>
        /// This is an enum array rather than a string array, so AddToHeader with it resolves to the
        /// overload that looks up names through GetUDBWrk16CatName.
        /// </summary>
        private static CyPkUdb.UDBWrk16CatName[] REGISTER_16BITCAT_OFFSET = { CyPkUdb.UDBWrk16CatName.MC_00 };
        private static string[] REGISTER_32BIT_OFFSET = { "MC" };

        /// <summary>
        /// Counts given to the public constructor; until then they are -1.
        /// </summary>
        private int m_nInputs = -1;
        private int m_nOutputs = -1;

        public CyPkLabBox(CyHod owner, CyPkLabLocation loc, string boxName, int nInputs, int nOutputs)
            : base(owner, loc, boxName)
        {
            m_nInputs = nInputs;
            m_nOutputs = nOutputs;
        }

        protected CyPkLabBox(CyArchiver ar) : base(ar)
        { }

        public int NumInputs
        {
            get { return m_nInputs; }
        }

        public int NumOutputs
        {
            get { return m_nOutputs; }
        }

        /// <summary>
        /// Casts the base location, which assumes the box was built with a CyPkLabLocation.
        /// </summary>
        public CyPkLabLocation Location
        {
            get { return (CyPkLabLocation)m_location; }
        }

        /// <summary>
        /// Wires jack i to bus wire i when LogBlkId is 0, and to wire maxN - i otherwise. For
        /// example, with 12 inputs and 4 outputs maxN is 31, so jack 0 takes wire 31 and jack 15
        /// takes wire 16.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            CyPkUdb udb = (CyPkUdb)Owner;
            var udbBus = udb.UdbBus;
            // Highest wire index of a bus twice as wide as this box's jack count.
            var maxN = 2 * (NumInputs + NumOutputs) - 1;
            for (var i = 0; i < NumInputs + NumOutputs; i++)
            {
                var wire = 0 == Location.LogBlkId ? udbBus.GetOwnedWireAt(i, 0) : udbBus.GetOwnedWireAt(maxN - i, 0);
                // Output (dest) jacks mark their wire as dedicated; input jacks leave it shared.
                wire.Dedicated = GetOwnedJackAt(i).Direction == CyDirection.dest;
                GetOwnedJackAt(i).ConnectToWire(wire);
            }
        }

        /// <summary>
        /// True only when a carried block exists and holds at least one CyPkMacroCell; AddToHeader
        /// writes no defines without one.
        /// </summary>
        private bool IsCarringMacrocell()
        {
            if (IsCarryingBlock)
            {
                foreach (var d in CarriedAsBlock)
                {
                    if (d is CyPkMacroCell)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// An already assigned location wins; otherwise the slot is inferred from the first output
        /// jack that carries the macrocell's signal.
        /// </summary>
        public int MacrocellLocation(CyPkMacroCell mc)
        {
            if (null != mc.Location)
            {
                return mc.Location.MacroCellId;
            }

            return MacrocellLocationByJack(mc, 0);
        }

        /// <summary>
        /// Returns a slot from startAt to NumOutputs - 1, or -1 when none fits. Output jack k sits
        /// at index NumInputs + k, as CreateJacks lays them out, so iMC is the slot.
        /// </summary>
        private int MacrocellLocationByJack(CyPkMacroCell mc, int startAt)
        {
            var mcCarrier = -1;
            // A macrocell whose output drives nothing has no jack of its own, so it is placed
            // relative to a carry-chain neighbour.
            if (null == mc.Output || 0 == mc.Output.Targets.Count)
            {
                if (mc.IsCCModeOn)
                {
                    // cVal counts the steps along the chain from mc to the first later member in
                    // this box whose output is routed.
                    var cVal = 1;
                    var c = mc.NextInCC;
                    while (null != c && c.Owner.Carrier == this)
                    {
                        if (null != c.Output && 0 < c.Output.Targets.Count)
                        {
                            break;
                        }
                        c = c.NextInCC;
                        ++cVal;
                    }
                    // If that member is found here, mc goes cVal slots before its jack. For
                    // example, if the member one step ahead drives output jack 3, then cVal is 1
                    // and mc lands in slot 2.
                    if (null != c && c.Owner.Carrier == this)
                    {
                        var s = c.Output;
                        for (int iJack = NumInputs + startAt, iMC = startAt; iJack < NumInputs + NumOutputs; ++iJack, ++iMC)
                        {
                            var j = GetOwnedJackAt(iJack);
                            // The startAt check keeps the derived slot from falling below the
                            // search start.
                            if (j.Signal == s && startAt <= iMC - cVal)
                            {
                                mcCarrier = iMC - cVal;
                                break;
                            }
                        }
                    }
                    else if (null != c)
                    {
                        // The chain leaves this box before any member is routed, so mc is counted
                        // back from the end. For example, with cVal 1 it takes slot 3.
                        mcCarrier = 4 - cVal;
                    }
                }
            }
            else
            {
                // A routed macrocell takes the first output jack from startAt that carries its
                // signal. Later calls with a higher startAt find further jacks carrying the same
                // signal.
                var s = mc.Output;
                for (int iJack = NumInputs + startAt, iMC = startAt; iJack < NumInputs + NumOutputs; ++iJack, ++iMC)
                {
                    var j = GetOwnedJackAt(iJack);
                    if (j.Signal == s)
                    {
                        mcCarrier = iMC;
                        break;
                    }
                }
            }
            return mcCarrier;
        }

        /// <summary>
        /// Collects the signals of dest jacks in the box's enumeration order. GenerateBitStream
        /// treats position i of the result as slot i and fills empty positions with unrouted
        /// macrocell signals.
        /// </summary>
        private CyVector<CySignal> GatherOutputJacks()
        {
            var mcOutMap = new CyVector<CySignal>();
            foreach (var j in this)
            {
                if (CyDirection.dest == j.Direction)
                {
                    mcOutMap.Add(j.Signal);
                }
            }

            return mcOutMap;
        }

        #region ICyBitstreamGenerator Members
        /// <summary>
        /// Supplies the carried block, the current jack signals and this box's slot finder to the
        /// static generator.
        /// </summary>
        public CyConfigBits GenerateBitStream()
        {
            CyBlock macroCellList = IsCarryingBlock ? CarriedAsBlock : null;

            // Keyed by jack index, so each input jack yields one AND section per used product term
            // row.
            var dictInputsByJack = this.Where(j => CyDirection.src == j.Direction).ToDictionary(j => j.JackIdx, j => j.Signal);

            return GenerateBitStream(this,
                macroCellList,
                GatherOutputJacks(),
                dictInputsByJack,
                MacrocellLocationByJack);
        }

        /// <summary>
        /// Section order in the result: for each of 8 rows, either 12 unused AND sections or one
        /// per entry of inputsByJack. Then come the 8 OR sections, then one config block per slot
        /// 0–3. GeneratePhysicalBitstream reads this order by fixed index.
        /// </summary>
        public static CyConfigBits GenerateBitStream(CyPkLabBox labBox,
            IEnumerable<CyLogObject> macroCellList,
            CyVector<CySignal> mcOutMap,
            IDictionary<int, CySignal> inputsByJack,
            System.Func<CyPkMacroCell, int, int> mcLocByJack)
        {
            var cfgBits = new CyConfigBits();
            var cfgBitsOR = new CyConfigBits();

            // Slot index to placed macrocell; empty slots later get default macrocell bits.
            var orderedMacrocells = new CyPkMacroCell[4];
            for (int i = 0; i < orderedMacrocells.Length; ++i)
            {
                orderedMacrocells[i] = null;
            }

            // Eight product term rows. isAndUsed marks a row as reserved even when no term sits in
            // it.
            var allPterms = new CyPterm[8];
            var isAndUsed = new bool[8];
            // A set, so a product term shared by several macrocells takes only one row.
            var cfrAddedPterms = new CySet<CyPterm>();
            for (int i = 0; i < isAndUsed.Length; ++i)
            {
                isAndUsed[i] = false;
                allPterms[i] = null;
            }

            // For each product term, the signals of the macrocells that use it; this decides the
            // OR bits.
            var mcOutByPterm = new CyDictionary<CyPterm, CyVector<CySignal>>();

            if (null != macroCellList)
            {
                foreach (var lo in macroCellList)
                {
                    if (lo.IsCell)
                    {
                        var mc = lo as CyPkMacroCell;
                        if (null != mc)
                        {
                            CySignal macrocellSignal;

                            // Unrouted macrocells are tracked by their carry output instead, so
                            // the OR map still has a signal for their slot.
                            if (null != mc.Output && 0 < mc.Output.Targets.Count)
                            {
                                macrocellSignal = mc.Output;
                            }
                            else
                            {
                                macrocellSignal = mc.Cout;
                            }

                            var mainEqn = mc.GetMainEqn();
                            var ptList = null != mainEqn ? mainEqn.Pterms : new CyVector<CyPterm>();

                            foreach (var pt in ptList)
                            {
                                if (!mcOutByPterm.ContainsKey(pt))
                                {
                                    mcOutByPterm.Add(pt, new CyVector<CySignal>());
                                }
                                mcOutByPterm[pt].Add(macrocellSignal);
                            }

                            // A routed non-chained macrocell is placed in every slot whose output
                            // jack carries its signal. Each pass overwrites its location, so the
                            // last slot found is kept.
                            var mcCarrier = mcLocByJack(mc, 0);
                            while (0 <= mcCarrier)
                            {
                                // Jack signals have priority; the macrocell signal only fills a
                                // slot no jack occupies.
                                if (null == mcOutMap[mcCarrier])
                                {
                                    mcOutMap[mcCarrier] = macrocellSignal;
                                }

                                mc.SetLocation(labBox.Location, (byte)mcCarrier);

                                orderedMacrocells[mcCarrier] = mc;

                                // A chained macrocell in slot s takes rows 2s and 2s+1 for its two
                                // chain terms. Row 2s is always reserved. Row 2s+1 is reserved
                                // when the second term exists or this is not the first cell of the
                                // chain.
                                if (mc.IsCCModeOn)
                                {
                                    CyPterm cpt = null;
                                    CyPterm cfr = null;
                                    cpt = allPterms[2 * mcCarrier] = mc.Cpt0Pterm;
                                    isAndUsed[2 * mcCarrier] = true;
                                    cfr = allPterms[2 * mcCarrier + 1] = mc.Cpt1Pterm;
                                    isAndUsed[2 * mcCarrier + 1] = null != cfr || !mc.IsCCModeFirst;

                                    var mainEqn1 = mc.GetMainEqn();
                                    ptList = null != mainEqn1 ? mainEqn1.Pterms : new CyVector<CyPterm>();
                                    // Main-equation terms beyond the chain terms are only queued
                                    // for free rows when both chain terms exist.
                                    if (2 < ptList.Count)
                                    {
                                        foreach (var pt in ptList.NonNull)
                                        {
                                            if (null != cpt && pt != cpt && null != cfr && pt != cfr)
                                            {
                                                if (!cfrAddedPterms.Contains(pt))
                                                {
                                                    cfrAddedPterms.Add(pt);
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Without carry-chain mode, every non-null main term goes to
                                    // the shared pool.
                                    var mainEqn2 = mc.GetMainEqn();
                                    ptList = null != mainEqn2 ? mainEqn2.Pterms : new CyVector<CyPterm>();
                                    foreach (var pt in ptList.NonNull)
                                    {
                                        if (!cfrAddedPterms.Contains(pt))
                                        {
                                            cfrAddedPterms.Add(pt);
                                        }
                                    }
                                }

                                // A chained macrocell takes one slot; others keep searching from
                                // the next slot.
                                if (mc.IsCCModeOn)
                                {
                                    mcCarrier = -1;
                                }
                                else
                                {
                                    mcCarrier = mcLocByJack(mc, mcCarrier + 1);
                                }
                            }
                        }
                    }
                }

                // Pooled terms fill the lowest free rows in set order. Once all eight rows are
                // reserved, later terms get no row.
                int iNdx = 0;
                foreach (CyPterm unOrderedAndPterm in cfrAddedPterms)
                {
                    if (null == unOrderedAndPterm)
                    {
                        continue;
                    }

                    while (iNdx < isAndUsed.Length && isAndUsed[iNdx])
                    {
                        ++iNdx;
                    }

                    if (iNdx < isAndUsed.Length)
                    {
                        isAndUsed[iNdx] = true;
                        allPterms[iNdx] = unOrderedAndPterm;
                    }
                }
            }

            //AND terms
            for (int row = 0; row < allPterms.Length; ++row)
            {
                var pt = allPterms[row];
                // Rows with no term still emit 12 AND sections and one OR section, so section
                // positions stay fixed.
                if (null == pt)
                {
                    for (var i = 0; i < 12; ++i)
                    {
                        var section = new CyConfigBitsSection(
                            string.Format("unused pterm{0} AND Section", row),
                            null,
                            CyDevSection.UDB, ConfigBitsWordSize.Bits8, 2, labBox);
                        // A reserved but empty row writes both bits set, the same pattern the
                        // IsZero case writes into its last section below.
                        if (isAndUsed[row])
                        {
                            section.SetBit(0, 0, true);
                            section.SetBit(1, 0, true);
                        }
                        else
                        {
                            section.SetBit(0, 0, false);
                            section.SetBit(1, 0, false);
                        }
                        cfgBits.Append(section);
                    }

                    //OR terms
                    {
                        var section = new CyConfigBitsSection(
                            string.Format("unused pterm{0} OR Section", row),
                            null,
                            CyDevSection.UDB, ConfigBitsWordSize.Bits8, 4, labBox);
                        for (var i = 0; i < 4; ++i)
                        {
                            section.SetBit(i, 0, false);
                        }
                        cfgBitsOR.Append(section);
                    }
                }
                else
                {
                    // One section per input jack. Bit 0 is set for a positive literal and bit 1
                    // for a negative literal; both stay clear when the jack's signal is absent or
                    // null.
                    foreach (var kvp in inputsByJack)
                    {
                        var jackIdx = kvp.Key;
                        var sig = kvp.Value;
                        var section = new CyConfigBitsSection(
                            string.Format("pterm{0} And Section Jack {1}", row, jackIdx),
                            null,
                            CyDevSection.UDB, ConfigBitsWordSize.Bits8, 2, labBox);
                        // Exists overwrites this value by reference only when it finds the signal;
                        // the default is not read otherwise.
                        var polarity = CyPolarity.negative;
                        if (null != sig && pt.Exists(sig, ref polarity))
                        {
                            if (polarity == CyPolarity.positive)
                            {
                                section.SetBit(0, 0, true);
                                section.SetBit(1, 0, false);
                            }
                            else
                            {
                                section.SetBit(0, 0, false);
                                section.SetBit(1, 0, true);
                            }
                        }
                        else
                        {
                            section.SetBit(0, 0, false);
                            section.SetBit(1, 0, false);
                        }
                        cfgBits.Append(section);
                    }

                    // A constant-zero term sets both bits of the last AND section appended for
                    // this row.
                    if (pt.IsZero)
                    {
                        cfgBits.GetSectionAt(cfgBits.Count - 1).SetBit(0, 0, true);
                        cfgBits.GetSectionAt(cfgBits.Count - 1).SetBit(1, 0, true);
                    }

                    //ORs
                    var oSection = new CyConfigBitsSection(
                        string.Format("pterm{0} OR Section", row),
                        null,
                        CyDevSection.UDB, ConfigBitsWordSize.Bits8, 4, labBox);
                    for (var i = 0; i < 4; ++i)
                    {
                        // Bit i connects this term to slot i when the slot's signal is among the
                        // macrocells that listed it. A term shared by slots 0 and 2 sets bits 0
                        // and 2.
                        if (i < mcOutMap.Count && mcOutByPterm[pt].Contains(mcOutMap[i]))
                        {
                            oSection.SetBit(i, 0, true);
                        }
                        else
                        {
                            oSection.SetBit(i, 0, false);
                        }
                    }
                    cfgBitsOR.Append(oSection);
                }
            }
            // OR sections are kept in a separate list so that all AND sections come first.
            cfgBits.Append(cfgBitsOR);

            // Slot order is kept even for gaps, so each of the four slots always has exactly one
            // config block.
            for (byte i = 0; i < 4; ++i)
            {
                if (null != orderedMacrocells[i])
                {
                    cfgBits.Append(orderedMacrocells[i].GetConfigBits());
                }
                else
                {
                    cfgBits.Append(CyPkMacroCell.GetDefaultConfigBits(new CyPkMacroCellLocation(labBox.Location, i)));
                }
            }

            return cfgBits;
        }

        #endregion // ICyBitstreamGenerator Members

        /// <summary>
        /// Writes defines only when this box carries a macrocell. It always writes the 8-bit and
        /// 16-bit concatenated addresses. A 16-bit default address is added under a joined name for
        /// each macrocell-carrying block in the next chained UDB. A 32-bit address is added when
        /// three more UDBs follow in the chain.
        /// </summary>
        public void AddToHeader(Dictionary<string, string> cgDict)
        {
            if (IsCarringMacrocell())
            {
                var udb = (CyPkUdb)m_owner;
                AddToHeader(cgDict, Name, REGISTER_08BIT_SUFFIX, REGISTER_08BIT_OFFSET, CyPkUdb.UDBWrkAddrSpace.BITS_8, false);
                // Resolves to the enum-array overload because REGISTER_16BITCAT_OFFSET holds
                // UDBWrk16CatName values.
                AddToHeader(cgDict, Name, REGISTER_16BITCAT_SUFFIX, REGISTER_16BITCAT_OFFSET, CyPkUdb.UDBWrkAddrSpace.BITS_16, true);
                if (null != udb.NextInChain)
                {
                    for (int i = 0; i < udb.NextInChain.LabCount; ++i)
                    {
                        if (udb.NextInChain.GetLabAt(i).IsCarringMacrocell())
                        {
                            AddToHeader(cgDict, CyRTLUtils.ConvertRTLNameToHierName(Name) + "_" + CyRTLUtils.ConvertRTLNameToHierName(udb.NextInChain.GetLabAt(i).Name), REGISTER_16BITDEF_SUFFIX, REGISTER_16BITDEF_OFFSET, CyPkUdb.UDBWrkAddrSpace.BITS_16, false);
                        }
                    }
                }
                if (null != udb.NextInChain && null != udb.NextInChain.NextInChain && null != udb.NextInChain.NextInChain.NextInChain)
                {
                    AddToHeader(cgDict, CyRTLUtils.ConvertRTLNameToHierName(Name), REGISTER_32BIT_SUFFIX, REGISTER_32BIT_OFFSET, CyPkUdb.UDBWrkAddrSpace.BITS_32, false);
                }
            }
        }

        /// <summary>
        /// Picks the owner's register name format by width, with isCat choosing between the two
        /// 16-bit formats. For each suffix it formats the name with the matching offset and records
        /// the register's short define address. Keys produced by PerformNameFixup overwrite any
        /// existing entry in cgDict.
        /// </summary>
        private void AddToHeader(Dictionary<string, string> cgDict, string name, string[] regSuffixArray, string[] regOffsetArray, CyPkUdb.UDBWrkAddrSpace width, bool isCat)
        {
            var fixupSuffixValue = new CyDictionary<string, string>();
            string uwrkname;
            if (width == CyPkUdb.UDBWrkAddrSpace.BITS_8)
            {
                uwrkname = ((CyPkUdb)Owner).Udb8BitUwrkName;
            }
            else if (width == CyPkUdb.UDBWrkAddrSpace.BITS_32)
            {
                uwrkname = ((CyPkUdb)Owner).Udb32BitUwrkName;
            }
            else
            {
                uwrkname = isCat ? ((CyPkUdb)Owner).Udb16CatUwrkName : ((CyPkUdb)Owner).Udb16DefUwrkName;
            }

            // An empty or null format name means the owner has no such register, and no define is
            // written.
            if (!string.IsNullOrEmpty(uwrkname))
            {
                var regMap = ((Chip as CyPkChip).Params.Device).RegisterMap;
                for (var i = 0; i < regSuffixArray.Length; ++i)
                {
                    var reg = regMap.GetElementByFullName(string.Format(uwrkname, regOffsetArray[i])) as CyRegister;
                    fixupSuffixValue.Add(regSuffixArray[i], reg.ShortDefineAddress);
                }
                foreach (var kvp in fixupSuffixValue)
                {
                    var suffix = kvp.Key;
                    var value = kvp.Value;
                    var nameToAdd = CyReadonlyCodeGenDict.PerformNameFixup(name, suffix);
                    cgDict[nameToAdd] = value;
                }
            }
        }

        /// <summary>
        /// This overload ignores width and isCat and always uses the 16-bit concatenated format.
        /// Offsets become names through GetUDBWrk16CatName.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "width")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "isCat")]
        private void AddToHeader(Dictionary<string, string> cgDict, string name, string[] regSuffixArray, CyPkUdb.UDBWrk16CatName[] regOffsetArray, CyPkUdb.UDBWrkAddrSpace width, bool isCat)
        {
            // Suffix and offset arrays are walked by the same index, so their lengths must match.
            Trace.Assert(regSuffixArray.Length == regOffsetArray.Length);

            var fixupSuffixValue = new CyDictionary<string, string>();
            string uwrkname = ((CyPkUdb)Owner).Udb16CatUwrkName;
            var regMap = ((Chip as CyPkChip).Params.Device).RegisterMap;
            for (var i = 0; i < regSuffixArray.Length; ++i)
            {
                var reg = regMap.GetElementByFullName(string.Format(uwrkname, ((CyPkUdb)Owner).GetUDBWrk16CatName(regOffsetArray[i]))) as CyRegister;
                fixupSuffixValue.Add(regSuffixArray[i], reg.ShortDefineAddress);
            }
            foreach (var kvp in fixupSuffixValue)
            {
                var suffix = kvp.Key;
                var value = kvp.Value;
                var nameToAdd = CyReadonlyCodeGenDict.PerformNameFixup(name, suffix);
                cgDict[nameToAdd] = value;
            }
        }

        #region initial jack-stuffing

        /// <summary>
        /// Inputs take positions 0 to m_nInputs - 1 and outputs follow. Initialize,
        /// MacrocellLocationByJack and GetOwnedJacksForPort all rely on this order.
        /// </summary>
        protected override void CreateJacks()
        {
            var iniPos = 0;
            for (var i = 0; i < m_nInputs; ++i)
                new CyJack(this, CyDirection.src, iniPos++, "input_" + i);
            for (var i = 0; i < m_nOutputs; ++i)
                new CyJack(this, CyDirection.dest, iniPos++, "output_" + i);
        }
        #endregion // initial jack-stuffing

        #region ICyPhysicalBitstreamGenerator Members

        /// <summary>
        /// Same inputs as GenerateBitStream, packed into the single physical section named after
        /// the box.
        /// </summary>
        public CyConfigBits GeneratePhysicalBitstream()
        {
            CyBlock inBlock = IsCarryingBlock ? CarriedAsBlock : null;

            var dictInputsByJack = this.Where(j => CyDirection.src == j.Direction).ToDictionary(j => j.JackIdx, j => j.Signal);

            return GeneratePhysicalBitstream(
                Name.Value,
                this,
                inBlock,
                GatherOutputJacks(),
                dictInputsByJack,
                MacrocellLocationByJack);
        }

        /// <summary>
        /// Builds one 32-row, 8-column PLB section. Rows 0–23 hold the AND bits with one column per
        /// product term. Rows 24–27 hold the OR bits. Rows 28–31 hold two columns of mode bits per
        /// macrocell. The reads assume every row produced 12 AND sections.
        /// </summary>
        public CyConfigBits GeneratePhysicalBitstream(
            string name,
            CyPkLabBox labBox,
            IEnumerable<CyLogObject> macroCellList,
            CyVector<CySignal> mcOutMap,
            IDictionary<int, CySignal> inputsByJack,
            System.Func<CyPkMacroCell, int, int> mcLocByJack)
        {
            var cfgBits = new CyConfigBits();

            var sect = new CyConfigBitsSection(name, null, CyDevSection.PLB, ConfigBitsWordSize.Bits8, 32, labBox);
            cfgBits.Append(sect);

            var cfgIndex = 0;
            // Indexing below walks this result in the order GenerateBitStream appends its
            // sections.
            var bparBitCfg = GenerateBitStream(labBox, macroCellList, mcOutMap, inputsByJack, mcLocByJack);

            //AND pterms
            for (int iCol = 0; iCol < 8; ++iCol)
            {
                for (int iRow = 0; iRow < 12; ++iRow)
                {
                    // Input r maps to rows 2r and 2r+1 with the two bits swapped. For example, a
                    // positive literal (bit 0 set) on input 3 of term 5 clears row 6 and sets row
                    // 7 in column 5.
                    int set0Row = iRow * 2;
                    int set1Row = set0Row + 1;

                    CyConfigBitsSection cfgBitsSect = bparBitCfg.GetSectionAt(cfgIndex);
                    sect.SetBit(set0Row, iCol, cfgBitsSect.GetBit(1, 0));
                    sect.SetBit(set1Row, iCol, cfgBitsSect.GetBit(0, 0));
                    ++cfgIndex;
                }
            }

            //OR pterms
            for (var iCol = 0; iCol < 8; ++iCol)
            {
                // Row 24 + i is the link from this term's column to slot i.
                var baseRow = 24;

                CyConfigBitsSection cfgBitsSect = bparBitCfg.GetSectionAt(cfgIndex);
                sect.SetBit(baseRow++, iCol, cfgBitsSect.GetBit(0, 0));
                sect.SetBit(baseRow++, iCol, cfgBitsSect.GetBit(1, 0));
                sect.SetBit(baseRow++, iCol, cfgBitsSect.GetBit(2, 0));
                sect.SetBit(baseRow++, iCol, cfgBitsSect.GetBit(3, 0));
                ++cfgIndex;
            }

            //MISC -- one per macrocell
            for (var i = 0; i < 4; ++i)
            {
                // Bits are taken from word 0 of each slot's config block. Slot i fills columns 2i
                // and 2i+1 of rows 28–31 in the fixed bit order below, and the last cell is always
                // cleared.
                var cfgBitsSect = bparBitCfg.GetSectionAt(cfgIndex);
                var baseRow = 28;

                sect.SetBit(baseRow, i * 2, cfgBitsSect.GetBit(0, 6));
                sect.SetBit(baseRow++, i * 2 + 1, cfgBitsSect.GetBit(0, 5));

                sect.SetBit(baseRow, i * 2, cfgBitsSect.GetBit(0, 1));
                sect.SetBit(baseRow++, i * 2 + 1, cfgBitsSect.GetBit(0, 2));

                sect.SetBit(baseRow, i * 2, cfgBitsSect.GetBit(0, 4));
                sect.SetBit(baseRow++, i * 2 + 1, cfgBitsSect.GetBit(0, 3));

                sect.SetBit(baseRow, i * 2, cfgBitsSect.GetBit(0, 0));
                sect.SetBit(baseRow++, i * 2 + 1, false);   //             empty

                ++cfgIndex;
            }
            return cfgBits;
        }

        #endregion ICyPhysicalBitstreamGenerator Members

        #region ICyPkClkdItem Members

        /// <summary>
        /// Forwards the query to each cell of the carried block, which must implement
        /// ICyPkClkdItem; boxes carrying nothing add no signals.
        /// </summary>
        public void GatherClockSignals(CySet<CySignal> inputs, bool routeableOnly)
        {
            if (IsCarryingBlock)
            {
                var lo = CarriedAsBlock;
                foreach (var l in lo)
                {
                    if (l.IsCell)
                    {
                        ((ICyPkClkdItem)l).GatherClockSignals(inputs, routeableOnly);
                    }
                }
            }
        }

        /// <summary>
        /// Same forwarding as GatherClockSignals, for clock and reset signals.
        /// </summary>
        public void GatherClockResetSignals(CySet<CySignal> inputs, bool routeableOnly)
        {
            if (IsCarryingBlock)
            {
                var lo = CarriedAsBlock;
                foreach (var l in lo)
                {
                    if (l.IsCell)
                    {
                        ((ICyPkClkdItem)l).GatherClockResetSignals(inputs, routeableOnly);
                    }
                }
            }
        }

        /// <summary>
        /// Same forwarding, for clock enable signals.
        /// </summary>
        public void GatherClockEnableSignal(CySet<CySignal> inputs)
        {
            if (IsCarryingBlock)
            {
                var lo = CarriedAsBlock;
                foreach (var l in lo)
                {
                    if (l.IsCell)
                    {
                        ((ICyPkClkdItem)l).GatherClockEnableSignal(inputs);
                    }
                }
            }
        }

        #endregion ICyPkClkdItem Members

        /// <summary>
        /// Returns an empty list for ports not on a macrocell carried by this box and for port
        /// kinds not handled below.
        /// </summary>
        public override ICollection<CyJack> GetOwnedJacksForPort(CyPort port)
        {
            var ownedJacks = new List<CyJack>();
            var mc = port.Comp as CyPkMacroCell;
            if (null == mc || mc.Owner != Carrying)
            {
                return ownedJacks;
            }

            var regCd = mc.CompDef as CyPkCompDefMacroCell;
            // The Q output matches output jacks carrying the port's signal; one signal on several
            // outputs returns several jacks.
            if (port == mc.GetPort(regCd.Q))
            {
                for (var i = NumInputs; i < NumInputs + NumOutputs; ++i)
                {
                    var jack = GetOwnedJackAt(i);
                    if (jack.Signal == port.Signal)
                    {
                        ownedJacks.Add(jack);
                    }
                }
                return ownedJacks;
            }

            // The equation and chain term ports match any input jack carrying the signal.
            if (port.PortDef == regCd.Main || port.PortDef == regCd.Cpt0 || port.PortDef == regCd.Cpt1)
            {
                foreach (var jack in this)
                {
                    if (jack.IsInput && jack.Signal == port.Signal)
                    {
                        ownedJacks.Add(jack);
                    }
                }
                return ownedJacks;
            }

            // Clock, reset, preset and enable ports are served by the UDB's clock/reset block, not
            // by this box's jacks.
            if (port.PortDef == regCd.Clk || port.PortDef == regCd.AR || port.PortDef == regCd.AP || port.PortDef == regCd.ClkEnable)
            {
                var udb = (CyPkUdb)this.Owner;

                var CR = udb.ClkReset;
                ownedJacks.AddRange(CR.FindFirstJackBySignal(port.Signal, 0, 4));

                return ownedJacks;
            }
            return ownedJacks;
        }
    }
}
