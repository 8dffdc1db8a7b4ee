/*
 * Models an eight-output control block inside a UDB and connects it to the rest of the fitter.
 * Initialize runs after the base setup and ties each jack to a wire on the owning UDB's bus. The
 * public AddToHeader emits register-address defines and bit-position/mask defines for the carried
 * cell into a code-generation dictionary, using LogicalToPhysicalMapping for the masks. The
 * clock-gathering methods and GetOwnedJacksForPort resolve the carried cell's signals and ports to
 * physical jacks, including jacks owned by the UDB's status and clock/reset blocks.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Base;
using System.Diagnostics;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitLib.Models;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    ///<summary> A Control Box
    ///
    ///</summary>
    [CyTypeMapperAttribute]
    [Guid("894565B5-19DC-4fc7-8B70-EE2EF78F4DE7")]
    [DebuggerDisplay("Name={Name}")]
    [CySerializable]
    internal class CyPkControl : CyBox, ICyPkClkdItem
    {
        /// <summary>
        /// Number of output jacks; it also sets the length of the logical-to-physical map, the
        /// index of the TC jack (OUT_WIDTH - 1 = 7) and the status-jack half ranges (4 and 8).
        /// </summary>
        public const int OUT_WIDTH = 8;

        /// <summary>
        /// Builds a control box owned by the given container at the given location.
        /// </summary>
        public CyPkControl(CyHod owner, CyPkCCLocation loc, string boxName) :
            base(owner, loc, boxName)
        {}

        /// <summary>
        /// Rebuilds the box from an archive; jacks and wires are then set up through the same
        /// virtual hooks.
        /// </summary>
        protected CyPkControl(CyArchiver ar) : base(ar)
        {}

        #region ICyClkd Members

        /// <summary>
        /// Requires the owner to be a CyPkUdb, because its bus supplies the wires. The jacks are
        /// wired in enumeration order.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            CyPkUdb udb = Owner as CyPkUdb;
            CyPkUdbBus bus = udb.UdbBus;
            // Jack k goes to bus wire 52 + k, so the eight jacks take owned wires 52 through 59.
            int wrk = 52;
            int subWrkCnt = 0;
            foreach (CyJack jack in this)
            {
                CyWire wire = bus.GetOwnedWireAt(wrk + subWrkCnt++, 0);
                // Only output jacks get dedicated wires; CreateJacks makes every jack OUT, so
                // every wire here is marked dedicated.
                wire.Dedicated = (jack.Direction == CyDirection.OUT);
                jack.ConnectToWire(wire);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Narrows the base location field to the control-cell location type it was built with.
        /// </summary>
        public CyPkCCLocation Location
        {
            get { return (CyPkCCLocation)m_location; }
        }

        #endregion

        /// <summary>
        /// Creates jacks 0..7 named outcontrol_0..outcontrol_7, with jack index equal to bit
        /// number. The reference is not kept, so the jacks are reached later by enumerating this
        /// box.
        /// </summary>
        protected override void CreateJacks()
        {
            int idx = 0;
            for (int i = 0; i < OUT_WIDTH; ++i)
            {
                new CyJack(this, CyDirection.OUT, idx++, "outcontrol_" + i);
            }
        }

        /// <summary>
        /// The 8-bit suffix and offset arrays are parallel: entry i pairs a define suffix with the
        /// register name fragment that is substituted into the owner's 8-bit format. CONTROL_REG
        /// and COUNT_REG both use CTL, so they get the same address.
        /// </summary>
        private static readonly string[] REGISTER_08BIT_SUFFIX = new string[]
        {
            "CONTROL_REG",
            "COUNT_REG",
            "PERIOD_REG",
            "CONTROL_AUX_CTL_REG"
        };

        private static readonly string[] REGISTER_08BIT_OFFSET = new string[]
        {
            "CTL", 
            "CTL",
            "MSK",
            "ACTL",
        };

        /// <summary>
        /// These pairs are used only when the UDB has a next link in its chain. They map four
        /// suffixes to CTL and four to MSK.
        /// </summary>
        private static readonly string[] REGISTER_16BITDEF_SUFFIX = { "16BIT_CONTROL_CONTROL_REG", "16BIT_CONTROL_COUNT_REG",
                                                                     "16BIT_COUNT_CONTROL_REG", "16BIT_COUNT_COUNT_REG", 
                                                                     "16BIT_MASK_MASK_REG", "16BIT_PERIOD_PERIOD_REG", 
                                                                     "16BIT_MASK_PERIOD_REG", "16BIT_PERIOD_MASK_REG" };
        private static readonly string[] REGISTER_16BITDEF_OFFSET = { "CTL", "CTL", "CTL", "CTL",
                                                                      "MSK", "MSK", "MSK", "MSK" };

        /// <summary>
        /// Concatenated 16-bit pairs, whose offsets are enum values that the owner turns into name
        /// fragments instead of literal strings.
        /// </summary>
        private static readonly string[] REGISTER_16BITCAT_SUFFIX = { "MASK_CTL_AUX_CTL_REG", "PER_CTL_AUX_CTL_REG" };

        private static readonly CyPkUdb.UDBWrk16CatName[] REGISTER_16BITCAT_OFFSET = { CyPkUdb.UDBWrk16CatName.MSK_ACTL,
                                                                                      CyPkUdb.UDBWrk16CatName.MSK_ACTL };

        /// <summary>
        /// Aux pairs: the default one is emitted with the chained 16-bit set, and the concatenated
        /// ones only when the UDB's Control carries a cell.
        /// </summary>
        private static readonly string[] REGISTER_16BITDEF_AUX_SUFFIX = { "16BIT_CONTROL_AUX_CTL_REG" };
        private static readonly string[] REGISTER_16BITCAT_AUX_SUFFIX = { "CONTROL_ST_REG", "COUNT_ST_REG" };
        
        private static readonly string[] REGISTER_16BITDEF_AUX_OFFSET = { "ACTL" };
        private static readonly CyPkUdb.UDBWrk16CatName[] REGISTER_16BITCAT_AUX_OFFSET = { CyPkUdb.UDBWrk16CatName.ST_CTL,
                                                                                          CyPkUdb.UDBWrk16CatName.ST_CTL };

        /// <summary>
        /// 32-bit pairs, used only when the chain has at least three further UDBs after this one.
        /// </summary>
        private static readonly string[] REGISTER_32BIT_SUFFIX = { "32BIT_CONTROL_REG", "32BIT_COUNT_REG", 
                                                                     "32BIT_PERIOD_REG", "32BIT_CONTROL_AUX_CTL_REG" };
        private static readonly string[] REGISTER_32BIT_OFFSET = { "CTL", "CTL", "MSK", "ACTL" };

        private const string AUX_CTL_REGISTER_SUFFIX = "_CONTROL_AUX_CTL_REG";

        /// <summary>
        /// Emits nothing unless a cell is placed here. The 8-bit and concatenated 16-bit defines
        /// use the raw cell name, while the chained 16-bit and 32-bit groups use the hierarchical
        /// form from ConvertRTLNameToHierName.
        /// </summary>
        public void AddToHeader(Dictionary<string, string> cgDict)
        {
            if (IsCarryingCell)
            {
                CyPkUdb udb = (CyPkUdb)m_owner;
                CyCell cell = CarriedAsCell;
                this.AddToHeader(cgDict, cell.Name, REGISTER_08BIT_SUFFIX, REGISTER_08BIT_OFFSET, CyPkUdb.UDBWrkAddrSpace.BITS_8, false);
                this.AddToHeader(cgDict, cell.Name, REGISTER_16BITCAT_SUFFIX, REGISTER_16BITCAT_OFFSET, CyPkUdb.UDBWrkAddrSpace.BITS_16, true);
                if (udb.Control.IsCarryingCell)
                {
                    this.AddToHeader(cgDict, cell.Name, REGISTER_16BITCAT_AUX_SUFFIX, REGISTER_16BITCAT_AUX_OFFSET, CyPkUdb.UDBWrkAddrSpace.BITS_16, true);
                }
                if (udb.NextInChain != null)
                {
                    this.AddToHeader(cgDict, CyRTLUtils.ConvertRTLNameToHierName(cell.Name), REGISTER_16BITDEF_SUFFIX, REGISTER_16BITDEF_OFFSET, CyPkUdb.UDBWrkAddrSpace.BITS_16, false);
                    this.AddToHeader(cgDict, CyRTLUtils.ConvertRTLNameToHierName(cell.Name), REGISTER_16BITDEF_AUX_SUFFIX, REGISTER_16BITDEF_AUX_OFFSET, CyPkUdb.UDBWrkAddrSpace.BITS_16, false);

                }
                // Requires three successive NextInChain links, so the 32-bit group appears only
                // for a chain of four UDBs.
                if (udb.NextInChain != null && udb.NextInChain.NextInChain != null && udb.NextInChain.NextInChain.NextInChain != null)
                {
                    this.AddToHeader(cgDict, CyRTLUtils.ConvertRTLNameToHierName(cell.Name), REGISTER_32BIT_SUFFIX, REGISTER_32BIT_OFFSET, CyPkUdb.UDBWrkAddrSpace.BITS_32, false);
                }
                // For a control cell, adds i__POS and i__MASK for every logical bit that reached a
                // jack, plus a combined MASK. Example: a mapping of {3, -1, 0, -1...} gives
                // 0__POS=3, 0__MASK=0x08u, 2__POS=0, 2__MASK=0x01u and MASK=0x09u.
                if (cell is CyPkControlCell)
                {
                    CyDictionary<string, string> cyDict = new CyDictionary<string, string>();
                    CyVector<int> logicalToPhyMapping = LogicalToPhysicalMapping();
                    uint mask = 0;
                    if (logicalToPhyMapping != null)
                    {
                        for (int i = 0; i < logicalToPhyMapping.Count; ++i)
                        {
                            if (logicalToPhyMapping[i] >= 0)
                            {
                                String pos  = i + "__POS";
                                String mask2 = i + "__MASK";
                                cyDict[pos]  = logicalToPhyMapping[i].ToString();
                                // Physical indices are jack indices 0..7, so the shifted bit fits
                                // in the two hex digits produced by X2.
                                uint curr = (uint)(1u << logicalToPhyMapping[i]);
                                cyDict[mask2] = String.Format("0x{0:X2}u", curr);
                                mask |= curr;
                            }
                        }
                    }
                    // MASK is written even when no bit is mapped, in which case it is 0x00u.
                    cyDict["MASK"] = String.Format("0x{0:X2}u", mask);
                    foreach (KeyValuePair<string, string> kvp in cyDict)
                    {
                        string name  = kvp.Key;
                        string value = kvp.Value;
                        // Keys are qualified with the cell name. Assignment overwrites any earlier
                        // entry with the same qualified name.
                        string nameFixed = CyReadonlyCodeGenDict.PerformNameFixup(cell.Name, name);
                        cgDict[nameFixed] = value;
                    }
                }
            }
        }

        /// <summary>
        /// Picks the owner's format string by width and, for 16 bits, by isCat. It formats each
        /// offset into a full register name, looks the register up in the device map and records
        /// its short define address under the paired suffix. Each formatted name must resolve to a
        /// register.
        /// </summary>
        private void AddToHeader(Dictionary<string, string> cgDict, string name, string[] regSuffixArray, string[] regOffsetArray, CyPkUdb.UDBWrkAddrSpace width, bool isCat)
        {
        	Trace.Assert(regSuffixArray.Length == regOffsetArray.Length);
        	
            CyDictionary<string, string> cyDict = new CyDictionary<string, string>();
            string regNameBase;
            if (width == CyPkUdb.UDBWrkAddrSpace.BITS_8)
            {
                regNameBase = ((CyPkUdb)Owner).Udb8BitUwrkName;
            }
            else if (width == CyPkUdb.UDBWrkAddrSpace.BITS_32)
            {
                regNameBase = ((CyPkUdb)Owner).Udb32BitUwrkName;
            }
            else if (isCat)
            {
                regNameBase = ((CyPkUdb)Owner).Udb16CatUwrkName;
            }
            else
            {
                regNameBase = ((CyPkUdb)Owner).Udb16DefUwrkName;
            }

            // A null or empty format string means this address space has no working register name,
            // so the whole group is skipped.
            if (!String.IsNullOrEmpty(regNameBase))
            {

                CyBlockRegMap regMap = (Chip as CyPkChip).Params.Device.RegisterMap;

                for (int i = 0; i < regSuffixArray.Length; ++i)
                {
                    // The offset fragment (for example CTL) replaces the {0} placeholder in the
                    // owner's format string.
                    string full = String.Format(regNameBase, regOffsetArray[i]);
                    CyRegister r = regMap.GetElementByFullName(full) as CyRegister;
                    cyDict.Add(regSuffixArray[i], r.ShortDefineAddress);
                }
                foreach (KeyValuePair<string, string> kvp in cyDict)
                {
                    string name2  = kvp.Key;
                    string value = kvp.Value;
                    string nameFixed = CyReadonlyCodeGenDict.PerformNameFixup(name, name2);
                    cgDict[nameFixed] = value;
                }
            }
        }

        /// <summary>
        /// Enum-offset variant: it always uses the concatenated 16-bit format and ignores width and
        /// isCat, unlike the string variant. It makes no empty-format check.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "width")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "isCat")]
        private void AddToHeader(Dictionary<string, string> cgDict, string name, string[] regSuffixArray, CyPkUdb.UDBWrk16CatName[] regOffsetArray, CyPkUdb.UDBWrkAddrSpace width, bool isCat)
        {
            Trace.Assert(regSuffixArray.Length == regOffsetArray.Length);
            
            CyDictionary<string, string> cyDict = new CyDictionary<string, string>();
            string regNameBase = ((CyPkUdb)Owner).Udb16CatUwrkName;
            CyBlockRegMap regMap = (Chip as CyPkChip).Params.Device.RegisterMap;

            for (int i = 0; i < regSuffixArray.Length; ++i)
            {
                // The owner converts each enum value into the name fragment used in the format.
                string fmt = ((CyPkUdb)Owner).GetUDBWrk16CatName(regOffsetArray[i]);
                string full = String.Format(regNameBase, fmt);
                CyRegister r = regMap.GetElementByFullName(full) as CyRegister;
                cyDict.Add(regSuffixArray[i], r.ShortDefineAddress);
            }
            foreach (KeyValuePair<string, string> kvp in cyDict)
            {
                string name2 = kvp.Key;
                string value = kvp.Value;
                string nameFixed = CyReadonlyCodeGenDict.PerformNameFixup(name, name2);
                cgDict[nameFixed] = value;
            }
        }

        /// <summary>
        /// Returns null unless a control cell is carried; otherwise it returns eight entries. Entry
        /// i holds the JackIdx of the first jack whose signal is the cell's control i, or -1 if
        /// that control is null or on no jack. Example: control 0 on jack 3 gives entry 0 = 3.
        /// </summary>
        public CyVector<int> LogicalToPhysicalMapping()
        {
            CyVector<int> l2pMap = null;
            if (IsCarryingCell)
            {
                CyPkControlCell ctl = CarriedAsCell as CyPkControlCell;

                if (ctl != null)
                {
                    l2pMap = new CyVector<int>();
                    for (int i = 0; i < OUT_WIDTH; ++i)
                    {
                        l2pMap.Add(-1);
                        CySignal control = ctl.GetControl(i);
                        if (control != null)
                        {
                            foreach (CyJack j in this)
                            {
                                if (j.Signal == control)
                                {
                                    l2pMap[i] = j.JackIdx;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return l2pMap;
        }

        /// <summary>
        /// The three Gather methods add to inputs only when the carried cell is itself clocked, and
        /// they forward routeableOnly unchanged; otherwise inputs is left untouched.
        /// </summary>
        public void GatherClockSignals(CySet<CySignal> inputs, bool routeableOnly)
        {
            if (IsCarryingCell && 
                CarriedAsCell is ICyPkClkdItem)
                (CarriedAsCell as ICyPkClkdItem).GatherClockSignals(inputs, routeableOnly);
        }

        public void GatherClockResetSignals(CySet<CySignal> inputs, bool routeableOnly)
        {
            if (IsCarryingCell &&
                CarriedAsCell is ICyPkClkdItem)
                (CarriedAsCell as ICyPkClkdItem).GatherClockResetSignals(inputs, routeableOnly);
        }

        public void GatherClockEnableSignal(CySet<CySignal> inputs)
        {
            if (IsCarryingCell &&
                CarriedAsCell is ICyPkClkdItem)
                (CarriedAsCell as ICyPkClkdItem).GatherClockEnableSignal(inputs);
        }

        /// <summary>
        /// Returns an empty list when nothing is carried or the port is unrecognised. It handles
        /// three carried cell kinds: control, control PO and count7.
        /// </summary>
        public override System.Collections.Generic.ICollection<CyJack> GetOwnedJacksForPort(CyPort port)
        {
            List<CyJack> list = new List<CyJack>();
            if (!IsCarryingCell)
            {
                return list;
            }
            CyPkDesignMapped mapped = (CyPkDesignMapped)DB.MappedDesign;
            CyPkControlCell ctl = Carrying as CyPkControlCell;
            if (ctl != null)
            {
                if (port.PortDef == mapped.CompDefControlCell.Control)
                {
                    // With forced order, port offset i is bound to jack i. Otherwise, any jacks in
                    // 0..OUT_WIDTH that carry the port's signal are returned.
                    if (ctl.ForcedOrder)
                    {
                        CyJack j = GetOwnedJackAt(port.Offset);
                        list.Add(j);
                    }
                    else
                    {
                        list.AddRange(FindJacksBySignal(port.Signal, 0, CyPkControl.OUT_WIDTH));
                    }
                }
                else // clock reset enable
                {
                    // Clock, reset and enable are not on this box's jacks; they are looked up
                    // among the UDB's clock/reset jacks, and only the first match is taken.
                    CyPkCompDefControlCell defCtl = (ctl.CompDef as CyPkCompDefControlCell);
                    // For control cell, clk, reset and enable are all covered by clkreset
                    if (port == ctl.GetPort(defCtl.Reset) || port == ctl.GetPort(defCtl.Clock) || port == ctl.GetPort(defCtl.ClkEnable) )
                    {
                        CyPkUdb udb = (CyPkUdb)Owner;
                        CyPkClkReset jackHod = udb.ClkReset as CyPkClkReset;

                        list.AddRange(jackHod.FindFirstJackBySignal(port.Signal, 0, CyPkClkReset.WIDTH));
                    }
                }
                return list;
            }
            // For a PO cell, only control ports map, each to the jack at the same offset; all
            // other ports give an empty list.
            CyPkControlPOCell cpo = Carrying as CyPkControlPOCell;
            if (cpo != null)
            {
                if (port == cpo.GetPort(mapped.CompDefControlPOCell.Control, port.Offset))
                {
                    list.Add(GetOwnedJackAt(port.Offset));
                }
                return list;
            }
            CyPkCount7Cell cell = Carrying as CyPkCount7Cell;
            if (cell != null)
            {
                CyPkCompDefCount7Cell def = mapped.CompDefCount7Cell;
                CyPkCompDefStatusCount7Cell def2 = mapped.CompDefStatusC7Cell;
                // Count bits map one-to-one by offset onto the jacks.
                if (port.PortDef == def.Count && port == cell.GetPort(def.Count, port.Offset))
                {
                    list.Add(GetOwnedJackAt(port.Offset));
                    return list;
                }
                if (port == cell.GetPort(def.TC))
                {
                    // Terminal count always uses the last jack (index 7).
                    list.Add(GetOwnedJackAt(CyPkControl.OUT_WIDTH - 1));
                    return list;
                }
                CyPkUdb udb2 = (CyPkUdb)Owner;
                CyPkStatus status = udb2.Status as CyPkStatus;
                // Enable and load are looked up on the UDB's status jacks: enable with bounds 4
                // and 8, load with bounds 0 and 4.
                if (port == cell.GetPort(def.Enable))
                {
                    list.AddRange(status.FindJacksBySignal(port.Signal, 
                                                           CyPkControl.OUT_WIDTH / 2, 
                                                           CyPkControl.OUT_WIDTH));
                    return list;
                }
                if (port == cell.GetPort(def.Load))
                {
                    list.AddRange(status.FindJacksBySignal(port.Signal, 
                                                           0, 
                                                           CyPkControl.OUT_WIDTH / 2));
                    return list;
                }
                else if (port == cell.GetPort(def.Reset) || port == cell.GetPort(def.Clock) || port == cell.GetPort(def.ClkEnable)) 
                {
                    CyPkClkReset jackHod = udb2.ClkReset as CyPkClkReset;

                    list.AddRange(jackHod.FindFirstJackBySignal(port.Signal, 0, CyPkClkReset.WIDTH));
				    return list;
                }

                
            }
            return list;
        }
    }
}
