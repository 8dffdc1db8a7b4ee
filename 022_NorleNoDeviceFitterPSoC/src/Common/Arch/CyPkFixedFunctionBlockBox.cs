/*
 * Models a fixed-function block on the chip as a box that may carry a mapped cell, and hands most
 * of its work to that cell through the interfaces it implements. Jacks are built from a sorted map
 * of jack names to DSI locations, with each jack's direction chosen by its pin number.
 * GenerateHeader fills a name-to-address dictionary from the device register map. Bitstream,
 * source and analog-routing queries are forwarded to the carried cell when it implements the
 * matching interface. AnnotateEdges invalidates routing-graph edges based on whether a cell is
 * placed and on the block type.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitterPSoC.Common.BitStream;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.P35.Analog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    [CySerializable]
    [CyTypeMapper]
    [Guid("DC2E654E-C20C-4a29-B2A1-013443591063")]
    [DebuggerDisplay("Name={Name}")]
    internal class CyPkFixedFunctionBlockBox : CyBox, ICyPhysicalBitstreamGenerator, ICyPkAnalogRoutingInfo, ICyAnalogBox
    {
        /// <summary>
        /// The DSI location map is kept for CreateJacks, which turns each of its entries into one
        /// jack.
        /// </summary>
        public CyPkFixedFunctionBlockBox(CyHod owner, CyPkFFBLocation loc, string boxName, CySortedDictionary<string, CyDSILocation> dsiLocList)
            : base(owner, loc, boxName)
        {
            m_dsiLocList = dsiLocList;
        }

        /// <summary>
        /// Restores from an archive and sets no fields of its own.
        /// </summary>
        protected CyPkFixedFunctionBlockBox(CyArchiver ar)
            : base(ar)
        {
        }

        public CyPkFFBLocation Location
        {
            get
            {
                return (CyPkFFBLocation)m_location;
            }
        }

        public string UserFriendlyName
        {
            get { return (string)BaseName; }
        }

        /// <summary>
        /// Ids count up from 0 in the dictionary's key order, so the same set of names always gets
        /// the same ids. For example, keys "a" at pin 3 and "b" at pin 30 give input jack 0 "a" and
        /// output jack 1 "b". The new jacks are not stored here.
        /// </summary>
        protected override void CreateJacks()
        {
            int jackId = 0;
            foreach (string jackname in m_dsiLocList.Keys)
            {
                if (m_dsiLocList[jackname].Pin < 24)
                {
                    new CyJack(this, CyDirection.INPUT, jackId++, jackname);
                }
                else
                {
                    new CyJack(this, CyDirection.OUTPUT, jackId++, jackname);
                }
            }
        }

        /// <summary>
        /// Runs three independent steps, and each one adds entries only when the carried cell or
        /// the special cell implements the matching interface. Dictionary.Add throws on a key that
        /// already exists, so no two steps may produce the same name.
        /// </summary>
        internal void GenerateHeader(Dictionary<string, string> cgDict)
        {
            CyPkChip chip = (CyPkChip)Chip;
            if (CarriedAsCell is ICyPkCgCell)
            {
                foreach (string rdlName in (CarriedAsCell as ICyPkCgCell).RDLNames)
                {
                    // Every RDL block is named from the same cell name, so the register names of
                    // two blocks must not collide.
                    string safeName = CyRTLUtils.ConvertRTLNameToHierName((string)CarriedAsCell.Name);
                    CyBlockInst inst = (CyBlockInst)chip.DeviceNode.RegisterMap.GetElementByFullName(rdlName);
                    BuildAllHeaderEntries(cgDict, safeName, inst, null);
                }
                // Trim entries are added only for cells that also produce RDL headers.
                GenerateTrimHeaders(cgDict);
            }
            // Power-manager entries are skipped on M0S8 devices.
            if ((CarriedAsCell is ICyPkPmCell) && (!CyDcUtils.IsM0S8(chip.DeviceNode)))
            {
                int register = (CarriedAsCell as ICyPkPmCell).PmRegister();
                int mask = (CarriedAsCell as ICyPkPmCell).PmMask();
                String safeName = CyRTLUtils.ConvertRTLNameToHierName((string)CarriedAsCell.Name);
                GeneratePmHeader(chip.DeviceNode.RegisterMap,cgDict, safeName, register, mask, null);
            }
            // Checks Carrying rather than CarriedAsCell, so the special-cell hook can add its own
            // entries after the standard ones.
            if (Carrying is ICyPkCgSpecialCell)
                (Carrying as ICyPkCgSpecialCell).GenerateHeader(cgDict);
        }

        /// <summary>
        /// Returns an empty sequence instead of null when the carried object has no custom code, so
        /// callers can always enumerate the result.
        /// </summary>
        public virtual IEnumerable<Tuple<string, CyBuildItem>> GenerateSource()
        {
            ICyPkCgSpecialCodeCell customCodeCell = Carrying as ICyPkCgSpecialCodeCell;
            if (customCodeCell == null)
            {
                return new Tuple<string, CyBuildItem>[] { };
            }
            return (customCodeCell as ICyPkCgSpecialCodeCell).GenerateSource();
        }

        /// <summary>
        /// One register index selects register CFGn in both the PM_ACT and PM_STBY blocks, and both
        /// get the same mask. For example, register 2 with mask 5 gives the CFG2 addresses plus two
        /// "0x05u" mask entries, under keys safeName+"__PM_ACT_CFG", "__PM_ACT_MSK",
        /// "__PM_STBY_CFG" and "__PM_STBY_MSK".
        /// </summary>
        internal static void GeneratePmHeader(CyBlockRegMap regMap,Dictionary<string, string> cgDict, String safeName, int register, int mask, IList<string> suffixes)
        {            
            CyBlockInst block;
            CyRegister reg;
            block = (CyBlockInst)regMap.GetElementByFullName("PM_ACT");
            reg = block.GetRegisterByName("CFG" + register);
            string suffix = "__PM_ACT_CFG";
            cgDict.Add(safeName + suffix, reg.ShortDefineAddress);
            string suffix2 = "__PM_ACT_MSK";
            cgDict.Add(safeName + suffix2, string.Format("0x{0:X2}u", mask));
            block = (CyBlockInst)regMap.GetElementByFullName("PM_STBY");
            reg = block.GetRegisterByName("CFG" + register);
            string suffix3 = "__PM_STBY_CFG";
            cgDict.Add(safeName + suffix3, reg.ShortDefineAddress);
            string suffix4 = "__PM_STBY_MSK";
            cgDict.Add(safeName + suffix4, string.Format("0x{0:X2}u", mask));
            // When a list is given, the four suffixes are appended in the same order the keys were
            // added, so the caller knows which names were made.
            if (suffixes != null)
            {
                suffixes.Add(suffix);
                suffixes.Add(suffix2);
                suffixes.Add(suffix3);
                suffixes.Add(suffix4);
            }
        }

        /// <summary>
        /// Each key is basename + "_" + value + element name. At the top level value is "_", so
        /// register CTL gives "X__CTL". A child block S is entered with prefix "S", so its
        /// registers give "X__S_CTL", and a grandchild T gives "X__S_T_CTL".
        /// </summary>
        internal static void BuildAllHeaderEntries(Dictionary<string, string> cgDict, string basename, CyBlockInst inst, string prefix)
        {
            // A block that is excluded also hides its whole subtree, because the recursion below
            // never runs.
            if (!inst.GenerateInclude)
            {
                return;
            }
            string value = "_";
            if (prefix != null)
            {
                value = "_" + prefix + "_";
            }
            foreach (CyRegister reg in inst.Registers)
            {
                if (!reg.GenerateInclude)
                    continue;
                cgDict.Add(basename + "_" + value + reg.Name, reg.ShortDefineAddress);
            }
            foreach (CyMemory mem in inst.Memories)
            {
                if (!mem.GenerateInclude)
                    continue;
                cgDict.Add(basename + "_" + value + mem.Name, mem.ShortDefineAddress);
            }
            // Reuses value only after this block's registers and memories are done, so overwriting
            // it here does not change their keys.
            foreach (CyBlockInst sinst in inst.Blocks)
            {
                if (prefix != null)
                {
                    value = prefix + "_" + sinst.Name;
                }
                else
                {
                    value = sinst.Name;
                }
                BuildAllHeaderEntries(cgDict, basename, sinst, value);
            }
        }

        /// <summary>
        /// Looks only at the direct child blocks of FLSHID, not at FLSHID's own registers. For each
        /// trim prefix, a matching register name minus that prefix becomes the key suffix. For
        /// example, prefix "DAC_" and register "DAC_M1" give safeName+"__TRIM_M1". Without an
        /// FLSHID block nothing is added.
        /// </summary>
        private void GenerateTrimHeaders(Dictionary<string, string> cgDict)
        {
            CyPkChip chip = (CyPkChip)Chip;
            string safeName = CyRTLUtils.ConvertRTLNameToHierName((string)CarriedAsCell.Name);
            CyBlockInst flashInst = (CyBlockInst)chip.DeviceNode.RegisterMap.GetElementByFullName("FLSHID");
            if (flashInst != null)
            {
                foreach (string part in (CarriedAsCell as ICyPkCgCell).TrimPrefixes)
                {
                    foreach (CyBlockInst block in flashInst.Blocks)
                    {
                        foreach (CyRegister reg in block.Registers)
                        {
                            if (reg.Name.StartsWith(part))
                            {
                                string suffix = reg.Name.Substring(part.Length);
                                cgDict.Add(safeName + "__TRIM_" + suffix, reg.ShortDefineAddress);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing when the carried object gives no analog routing info, so both sets are left
        /// unchanged.
        /// </summary>
        public void GatherRoutableAnalogSignals(CySet<CySignal> inputs, CySet<CySignal> outputs)
        {
            ICyPkAnalogRoutingInfo apr = Carrying as ICyPkAnalogRoutingInfo;
            if (apr != null)
            {
                apr.GatherRoutableAnalogSignals(inputs, outputs);
            }
        }

        /// <summary>
        /// An empty box, or one whose carried object gives no routing info, reports false.
        /// </summary>
        public bool IsValidForAnalogPlaceAndRoute
        {
            get
            {
                ICyPkAnalogRoutingInfo apr = Carrying as ICyPkAnalogRoutingInfo;
                return (apr == null) ? false : apr.IsValidForAnalogPlaceAndRoute;
            }
        }

        /// <summary>
        /// A negative pos stands for a scalar name. For example, "vin" with pos 2 matches NameTag
        /// "vin[2]", while pos -1 matches "vin". The loop does not stop at the first hit, so the
        /// last matching jack is returned, or null if none matches.
        /// </summary>
        public CyJack GetOwnedJackAt(string subtype, int pos)
        {
            string oldstr = null;
            if (pos < 0)
            {
                oldstr = string.Format("'{0}'", subtype);
            }
            else
            {
                oldstr = string.Format("'{0}[{1}]'", subtype, pos);
            }
            CyJack jack = null;
            foreach (CyJack ojack in this)
            {
                if ("'" + ojack.NameTag + "'" == oldstr)
                {
                    jack = ojack;
                }
            }
            return jack;
        }

        /// <summary>
        /// Timer and Vref blocks return null whatever cell they carry.
        /// </summary>
        public CyConfigBits GeneratePhysicalBitstream()
        {
            if (Location.BlkType == CyPkFFBLocation.FFBType.Timer || Location.BlkType == CyPkFFBLocation.FFBType.Vref)
            {
                return null;
            }
            if (Carrying is ICyPhysicalBitstreamGenerator)
                return ((Carrying as ICyPhysicalBitstreamGenerator).GeneratePhysicalBitstream());
            else
                return null;
        }

        /// <summary>
        /// Tries an exact name match first, for example port "vout" at offset 1 against "vout[1]".
        /// Only when no name matches does it fall back to every jack with the same direction and
        /// signal as the port.
        /// </summary>
        public override ICollection<CyJack> GetOwnedJacksForPort(CyPort port)
        {
            List<CyJack> jacks = new List<CyJack>();
            string portname = port.PortDef.Name;
            if (port.Offset >= 0)
            {
                portname += string.Format("[{0}]", port.Offset);
            }
            foreach (CyJack jack in this)
            {
                if (jack.NameTag == portname)
                {
                    jacks.Add(jack);
                }
            }
            if (jacks.Count == 0)
            {
                foreach (CyJack jack in this)
                {
                    if (jack.Direction == port.Direction
                    && jack.Signal == port.Signal)
                    {
                        jacks.Add(jack);
                    }
                }
            }
            return jacks;
        }

        #region Vera

        /// <summary>
        /// m_handler owns the per-port graph nodes, and both Vera methods pass straight through to
        /// it.
        /// </summary>
        public CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> GetVeraNode(string portname)
        {
            return m_handler.GetVeraNode(portname);
        }

        public bool AddVeraNode(string portname, CyHGraphNode<CyVeraNodeData,CyVeraEdgeData> node)
        {
            return m_handler.AddVeraNode(portname, node);
        }

        public CyBox GetAsBox()
        {
            return this;
        }

        #region Placement Validation

        /// <summary>
        /// With a cell placed, each still-valid edge stays valid only when some condition ties its
        /// port to a routable or externally handled signal. Without a cell, the block type decides
        /// which edges are removed, and types not named below are left untouched.
        /// </summary>
        public void AnnotateEdges(CyVeraMgr mgr)
        {
            if (IsCarryingCell)
            {
                CyCell cell = CarriedAsCell;
                ICyPkAnalogRoutingInfo airinfo = cell as ICyPkAnalogRoutingInfo;
                // One set is passed as both inputs and outputs, so it collects every routable
                // analog signal of the cell.
                CySet<CySignal> dummyset = new CySet<CySignal>();
                airinfo.GatherRoutableAnalogSignals(dummyset, dummyset);
                foreach (string portname in m_handler.PortNames)
                {
                    CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node = GetVeraNode(portname);
                    // Edges already marked invalid are skipped.
                    if (node.SoleEdge().Data.IsValidForRoute)
                    {
                        bool b = false;
                        foreach (CyPort port in cell.Ports)
                        {
                            // A port keeps its edge when its name matches, its signal was gathered
                            // above, and the net manager calls that signal routable.
                            if ((string)port.Name == portname && dummyset.Contains(port.Signal) && mgr.NetMgr.IsRoutableSignal(port.Signal))
                            {
                                b = true;
                                break;
                            }
                        }
                        // For the delta-sigma cell, the external pin and Vssa ports also keep
                        // their edges when the net manager reports their signals as not routable.
                        if (cell.CompDef.Name == "dsmodcell")
                        {
                            CyPkDsModCell ds = (CyPkDsModCell)cell;
                            if (portname == ((CyPkDesignMapped)Design).CompDefDsModCell.Ext_Pin_1.Name && mgr.NetMgr.IsNotRoutableSignal(ds.Ext_Pin_1))
                                b = true;
                            if (portname == ((CyPkDesignMapped)Design).CompDefDsModCell.Ext_Pin_2.Name && mgr.NetMgr.IsNotRoutableSignal(ds.Ext_Pin_2))
                                b = true;
                            if (portname == ((CyPkDesignMapped)Design).CompDefDsModCell.Ext_Vssa.Name && mgr.NetMgr.IsNotRoutableSignal(ds.Ext_Vssa))
                                b = true;
                        }
                        if (cell.CompDef.Name == "sarcell")
                        {
                            CyPkSarCell sar = (CyPkSarCell)cell;
                            if (portname == ((CyPkDesignMapped)Design).CompDefSarCell.ExtPin.Name && mgr.NetMgr.IsNotRoutableSignal(sar.ExtVref))
                                b = true;
                        }
                        // A Vref block invalidates only the sole edge, while other types
                        // invalidate all local edges of the node.
                        if (!b)
                        {
                            if (Location.BlkType == CyPkFFBLocation.FFBType.Vref)
                            {
                                node.InvalidateSoleEdge(CyVeraNotValidForRouteReason.CONTAINS_CELL);
                            }
                            else
                            {
                                node.InvalidateLocalEdges(CyVeraNotValidForRouteReason.CONTAINS_CELL);
                            }
                        }
                    }
                }
            }
            else
            {
                // An empty VIDAC loses every local edge as soon as any placed VIDAC cell is
                // all-if-any. The cast below treats every carried VIDAC object as a CyPkVidacCell.
                if (Location.BlkType == CyPkFFBLocation.FFBType.VIDAC)
                {
                    bool hasAIF = false;
                    IEnumerable<CyPkFixedFunctionBlockBox> vidacs = (Chip as CyPkChip).GetFFBsOfType(CyPkFFBLocation.FFBType.VIDAC);
                    foreach (CyPkFixedFunctionBlockBox box in vidacs)
                    {
                        if (box.IsCarryingCell)
                        {
                            CyPkVidacCell cell = (CyPkVidacCell)box.Carrying;
                            if (cell.IsAllIfAny)
                            {
                                hasAIF = true;
                                break;
                            }
                        }
                    }
                    if (hasAIF)
                    {
                        foreach (string portname in m_handler.PortNames)
                        {
                            CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node = m_handler.GetVeraNode(portname);
                            node.InvalidateLocalEdges(CyVeraNotValidForRouteReason.ONE_VIDAC_PLACED);
                        }
                    }
                }
                else
                {
                    // An empty Vref block has the sole edge of each port invalidated.
                    if (Location.BlkType == CyPkFFBLocation.FFBType.Vref)
                    {
                        foreach (string portname in m_handler.PortNames)
                        {
                            CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node = m_handler.GetVeraNode(portname);
                            node.InvalidateSoleEdge(CyVeraNotValidForRouteReason.VREF_DRIVE_OUT);
                        }
                    }
                    else
                    {
                        // An empty SC block has only its Vout port invalidated.
                        if (Location.BlkType == CyPkFFBLocation.FFBType.SC)
                        {
                            foreach (string portname in m_handler.PortNames)
                            {
                                if (portname == ((CyPkDesignMapped)Design).CompDefScblockCell.Vout.Name)
                                {
                                    CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node = m_handler.GetVeraNode(portname);
                                    node.InvalidateLocalEdges(CyVeraNotValidForRouteReason.SCCT_DRIVE_OUT);
                                }
                            }
                        }
                        else
                        {
                            // An empty SAR block has only its Vplus and Vminus ports invalidated.
                            if (Location.BlkType == CyPkFFBLocation.FFBType.SAR)
                            {
                                foreach (string portname in m_handler.PortNames)
                                {
                                    if (portname == ((CyPkDesignMapped)Design).CompDefSarCell.Vplus.Name ||
                                        portname == ((CyPkDesignMapped)Design).CompDefSarCell.Vminus.Name)
                                    {
                                        CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node = m_handler.GetVeraNode(portname);
                                        node.InvalidateLocalEdges(CyVeraNotValidForRouteReason.SAR_INPUT);
                                    }
                                }
                            }
                        }
                    }
                }
            }


        }

        #endregion

        /// <summary>
        /// Created when the field is initialized, so the Vera methods can use it from the start.
        /// </summary>
        private VeraNodeHandler m_handler = new VeraNodeHandler();
        #endregion

        /// <summary>
        /// Keyed by jack name. The key order sets the jack ids, and each pin number sets the jack's
        /// direction.
        /// </summary>
        private CySortedDictionary<string, CyDSILocation> m_dsiLocList;

    }
}
