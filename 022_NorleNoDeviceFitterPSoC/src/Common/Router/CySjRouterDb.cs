/*
 * Writes the outcome of a routing pass back onto the device model by finding, for each routed
 * terminal or switch, the block that owns it and setting signals on its jacks and selections on
 * its muxes. The constructor indexes the fixed-function component definitions by block type, then
 * walks the chip's carrier tree breadth-first and files every box and switch box under a string
 * key, each key owning one per-block item (UDB, IO port, DMA, interrupt, fixed-function block, HV
 * or HC channel switch, trigger mux). ApplyTerminal and ApplySwitch rewrite the first path element
 * with LocateObject into that same key scheme and hand the call to the item found. Every item
 * assigns signals through the shared CheckAndSetJack. Several items remember values from one
 * switch (termin positions, IO input and enable slots, permute indices, clock sources, the last
 * trigger-group switch) and read them in a later call, so a signal's switches must reach them in
 * path order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitLib.Tools.Router;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.M0S8.Arch;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;

namespace NorleNo.Device.FitterPSoC.Common.Router
{
    /// <summary>
    /// Holds the key-to-item map built once at construction plus the termin signal vector shared by
    /// all DMA items; after construction only the Apply methods and AssignTerminSignal change
    /// state.
    /// </summary>
    internal class CySjRouterDb : ICySjRouterDb
    {
        /// <summary>
        /// Device database used for chip queries (real port ids, FFB counts, DSI locations) and for
        /// the component definitions whose names appear in routing paths.
        /// </summary>
        readonly private CyPkDB m_db;
        /// <summary>
        /// Keys are built by the Map methods, for example "udb@&lt;location&gt;", "ioport&lt;real
        /// port id&gt;", "dma_&lt;id&gt;", "interrupt_&lt;id&gt;", "hvswitch@&lt;location&gt;",
        /// "drqcell", "trigger", or a component definition name with an optional "_&lt;id&gt;";
        /// LocateObject must produce exactly these strings or lookups return null.
        /// </summary>
        readonly private CyDictionary<string, CySjRouterDbItem> m_items;
        /// <summary>
        /// Indexed by termin permute position and holding the signal routed to that position;
        /// filled by the DMA item's ApplySwitch through AssignTerminSignal and read back by the DMA
        /// item's ApplyTerminal with IndexOf.
        /// </summary>
        readonly private CyVector<CySignal> m_terminAssigned;
        /// <summary>
        /// Every fixed-function component definition grouped by block type; one block type may list
        /// several definitions, and MapFFBBox then registers the same box under each definition's
        /// name.
        /// </summary>
        readonly private CyDictionary<CyPkFFBLocation.FFBType, CyVector<CyCompDef>> m_ffbToCompDef;
        /// <summary>
        /// Route outcome given to the constructor; it is copied into UDB items and passed along
        /// with every jack assignment.
        /// </summary>
        internal readonly bool SuccessfulRoute;

        /// <summary>
        /// The collections are created before Init runs, because Init fills m_ffbToCompDef first
        /// and then m_items.
        /// </summary>
        public CySjRouterDb(CyPkDB db, bool successfulRoute)
        {
            m_db = db;
            m_items = new CyDictionary<string, CySjRouterDbItem>();
            m_ffbToCompDef = new CyDictionary<CyPkFFBLocation.FFBType, CyVector<CyCompDef>>();
            m_terminAssigned = new CyVector<CySignal>();
            SuccessfulRoute = successfulRoute;
            // Init must come last: it reads DevDB, m_ffbToCompDef and SuccessfulRoute, all set
            // above.
            Init();
        }

        public CyPkDB DevDB
        {
            get
            {
                return m_db;
            }
        }

        /// <summary>
        /// Returns true only when the terminal's name is one of the datapath carry outputs listed
        /// in CyPkUdb and its innermost instance is "datapath" or "datapathcell"; the same carry
        /// name on any other innermost instance, or any other name, returns false. It is static and
        /// reads no state of the map.
        /// </summary>
        public static bool IsDontCareTerminal(CySjRoutedTerminal term)
        {
            bool retVal = false;

            if (CyPkUdb.DP_CARRY_OUTPUTS.Contains(term.Name))
            {
                // The innermost instance is the last path element; an empty InstancePath would
                // fail here.
                string lastInstance = term.InstancePath[term.InstancePath.Length - 1];
                if (lastInstance == "datapath" || lastInstance == "datapathcell")
                {
                    retVal = true;
                }
            }

            return retVal;
        }

        /// <summary>
        /// The owning item is chosen from the outermost instance path element only; with no
        /// matching item the result is false, and items that do not override ApplyTerminal also
        /// give false.
        /// </summary>
        public bool ApplyTerminal(CySignal sig, CySjRoutedTerminal term)
        {
            bool retVal = false;

            CySjRouterDbItem item = LocateObject(term.InstancePath[0]);

            if (item != null)
            {
                retVal = item.ApplyTerminal(this, sig, term);
            }

            return retVal;
        }

        /// <summary>
        /// The switch is first given to the item named by its to-path; when the from-path starts in
        /// a UDB or trigger group, it is also given to that item, and the second result replaces
        /// the first. For example a switch whose to-path starts with an "hvswitch" element and
        /// whose from-path starts with "udb@..." is applied to both the HV item and the UDB item,
        /// and the UDB item's answer is returned.
        /// </summary>
        public bool ApplySwitch(CySignal sig, CySjRoutedSwitch sw)
        {
            bool retVal = false;
            bool locateSuccessful = false;

            CySjRouterDbItem item = LocateObject(sw.ToPath[0]);
            if (item != null)
            {
                retVal = item.ApplySwitch(this, sig, sw);
                locateSuccessful = true;
            }

            //Sometimes the from and the to paths are not the same segmentation group...
            if (sw.FromPath != null)
            {
                // Only UDB and trigger-group from-paths get this second application; a switch from
                // any other block is applied on its to-side alone.
                if (sw.FromPath[0].StartsWith("udb@") || sw.FromPath[0].StartsWith("tr_group"))
                {
                    item = LocateObject(sw.FromPath[0]);
                    if (item != null)
                    {
                        // When the from-side item exists, its result overwrites the one obtained
                        // from the to-side item.
                        retVal = item.ApplySwitch(this, sig, sw);
                        locateSuccessful = true;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Exposes the termin vector so the DMA item's ApplyTerminal can find the position a signal
        /// was given by an earlier termin permute switch.
        /// </summary>
        public CyVector<CySignal> Termin
        {
            get
            {
                return m_terminAssigned;
            }
        }

        /// <summary>
        /// Grows the vector to pos + 1 when pos is past its end and then overwrites the slot,
        /// always returning true. For example with MaxIndex 1 and pos 4 the size becomes 5 and slot
        /// 4 takes the signal; assigning the same position again replaces the earlier signal.
        /// </summary>
        public bool AssignTerminSignal(CySignal sig, int pos)
        {
            if (pos > m_terminAssigned.MaxIndex)
            {
                m_terminAssigned.SetSize(pos + 1);
            }
            m_terminAssigned[pos] = sig;
            return true;
        }

        /// <summary>
        /// Turns a raw path element into the key used by the Map methods and returns the item under
        /// that key, or null. The rewrites run in sequence, so one location can be changed by more
        /// than one of the blocks below before the lookup.
        /// </summary>
        private CySjRouterDbItem LocateObject(string location)
        {
            string loc = location;

            //All hvswitches are the same, thus remove the bus segment location...
            if (loc.StartsWith("hvswitch"))
            {
                // Drops the bus-segment part: "hvswitch@[A][B]" becomes "hvswitch@[A]", since
                // Substring keeps everything up to and including the first ']'. This is the same
                // cut MapHVSwitchBox applies when building HV switch keys.
                int pos = loc.IndexOf("][");
                loc = loc.Substring(0, pos+1);
            }
            //Need to combine the main Interrupt path and the permute path!!!!
            if (loc.StartsWith("interrupt_"))
            {
                // The main interrupt path and its permute path are merged: "interrupt_permute_3"
                // splits into three parts and becomes "interrupt_0", while "interrupt_idmux_5"
                // keeps its last part and becomes "interrupt_5".
                string[] parts = loc.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);

                if (parts[1] == "permute")
                {
                    // Every interrupt permute location resolves to the item with id 0, whatever
                    // number follows it.
                    loc = parts[0] + "_0";
                }
                else
                {
                    loc = parts[0] + "_" + parts[parts.Length - 1];
                }
            }

            // Timer and TCPWM locations lose a trailing "_permute", so "<tcpwm name>_2_permute"
            // becomes "<tcpwm name>_2", the key MapFFBBox gives the TCPWM block with id 2 when the
            // chip has more than one.
            if(loc.StartsWith(m_db.MappedDesign.CompDefTimerCell.Name) || loc.StartsWith(m_db.MappedDesign.CompDefP4TcpwmCell.Name))
            {
                if (loc.EndsWith("_permute"))
                {
                    loc = loc.Substring(0, loc.Length - "_permute".Length);
                }
            }
            else if(loc.Contains("__hsiom_permute"))
            {
                // Any other location holding "__hsiom_permute" is cut at its first double
                // underscore, for example "abc_1__hsiom_permute" becomes "abc_1".
                loc = loc.Substring(0, loc.IndexOf("__"));
            }

            //DRQ path and Permute path are split, thus combine
            if (loc.StartsWith("drqcell_"))
            {
                // All DRQ cell paths share the single "drqcell" key that MapDMABox creates on M0S8
                // devices; the CySjRouterDbDMAP4 item behind it picks the box from the rest of the
                // path itself.
                loc = "drqcell";
            }
            else if (System.Text.RegularExpressions.Regex.IsMatch(loc, "^tr_group[0-9]+_permute"))
            {
                // Trigger-group permute paths resolve to the one "trigger" item created by
                // MapHodSwitchBox.
                loc = "trigger";
            }
            else if(loc.StartsWith("dma_"))
            {
                // DMA locations with three or more parts are reduced to "dma_<id>": "dma_idmux_3"
                // becomes "dma_3", a termout name takes its fourth part (so "dma_termout0_a_2"
                // becomes "dma_2"), and termin or dsi paths map to "dma_0". Two-part names such as
                // "dma_4" pass through unchanged.
                string[] parts = loc.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length > 2)
                {
                    if (parts[1] == "idmux")
                    {
                        loc = parts[0] + "_" + parts[parts.Length - 1];
                    }
                    else if (parts[1].StartsWith("termout"))
                    {
                        loc = parts[0] + "_" + parts[3];
                    }
                    else if (parts[1] == "termin" || parts[1] == "dsi")
                    {
                        loc = parts[0] + "_0";
                    }
                    else
                    {
                        // An unrecognised DMA sub-path returns null at once, skipping the
                        // remaining rewrites and the lookup.
                        return null;
                    }
                }
            }

            if (loc.StartsWith("clkgen_tree_sel")
                || loc.StartsWith("dclk_permute")
                || loc.StartsWith("genclkin_permute"))
            {
                // The clock-generator tree selects and the dclk and generator-clock permute paths
                // all go to one item keyed by this literal; lookup succeeds only if MapFFBBox
                // created an item under the same name.
                loc = "m0s8clockgenblockcell";
            }

            // IO port clock, clock-enable and reset mux suffixes are removed, so
            // "ioport3_clock_io_mux" becomes "ioport3", the key MapIOBox and MapIOSwitchBox use
            // for that port.
            if (loc.EndsWith("_clock_io_mux"))
            {
                loc = loc.Substring(0, loc.LastIndexOf("_clock_io_mux"));
            }
            else if (loc.EndsWith("_clock_en_mux"))
            {
                loc = loc.Substring(0, loc.LastIndexOf("_clock_en_mux"));
            }
            else if (loc.EndsWith("_reset_io_mux"))
            {
                loc = loc.Substring(0, loc.LastIndexOf("_reset_io_mux"));
            }
            else if (loc.StartsWith("pass_permute"))
            {
                // Pass permute paths resolve to the "p4passblockcell" item, the same item the
                // analog blocks in CySjRouterDbFFB forward their switches to.
                loc = "p4passblockcell";
            }

            if (m_items.ContainsKey(loc))
            {
                return m_items[loc];
            }

            return null;
        }

        /// <summary>
        /// Runs in two phases: it first fills m_ffbToCompDef, then walks the carriers
        /// breadth-first; the index must be complete before the walk because MapFFBBox and
        /// MapHodSwitchBox read it.
        /// </summary>
        private void Init()
        {
            CyPkFFBCompDef ffbCompDef = null;
            // The mapped design is cast directly to DralaLix to reach CompDefMgr; a design of any
            // other type throws InvalidCastException here.
            foreach (CyCompDef compDef in ((DralaLix)DevDB.MappedDesign).CompDefMgr)
            {
                ffbCompDef = compDef as CyPkFFBCompDef;
                if (ffbCompDef != null)
                {
                    if (!m_ffbToCompDef.ContainsKey(ffbCompDef.FFBType))
                    {
                        m_ffbToCompDef.Add(ffbCompDef.FFBType, new CyVector<CyCompDef>());
                    }
                    // Definitions that share a block type are appended in enumeration order;
                    // MapHodSwitchBox and MapPassHodSwitchBox use only the first entry of a list.
                    m_ffbToCompDef[ffbCompDef.FFBType].Add(ffbCompDef);
                }
            }

            // Added after the loop, to the MxS40 smart IO definition every design holds.
            if (!m_ffbToCompDef.ContainsKey(CyPkFFBLocation.FFBType.SMARTIO))
            {
                m_ffbToCompDef.Add(CyPkFFBLocation.FFBType.SMARTIO, new CyVector<CyCompDef>());
            }
            // This append happens whether or not the loop found a SMARTIO definition, so any such
            // definition stays first in the list and a SMARTIO block box is registered under both
            // names.
            m_ffbToCompDef[CyPkFFBLocation.FFBType.SMARTIO].Add(DevDB.MappedDesign.CompDefLogicalPortCell);

            Queue<CyCarrier> carriersQueue = new Queue<CyCarrier>();
            // The walk starts from the chip itself and visits nested carriers level by level.
            carriersQueue.Enqueue(DevDB.MappedDesign.Chip);

            while (carriersQueue.Count != 0)
            {
                CyCarrier c = carriersQueue.Dequeue();

                // A carrier that is a hod is only expanded into its owned carriers; switch boxes
                // are tested before boxes, so a carrier matching both is mapped as a switch box.
                CyHod h = c as CyHod;
                CyBox b = c as CyBox;
                CySwitchBox sb = c as CySwitchBox;

                if (h != null)
                {
                    foreach (CyCarrier item in h.Owned)
                    {
                        carriersQueue.Enqueue(item);
                    }
                }
                else if (sb != null)
                {
                    MapSwitchBox(sb);
                }
                else
                {
                    // Carriers that are neither hods, switch boxes nor boxes are dropped without
                    // effect.
                    if (b != null)
                    {
                        MapBox(b);
                    }
                }
            }
        }

        /// <summary>
        /// Dispatches by box type; the five UDB sub-box types all go to MapUDBBox, and box types
        /// not listed are ignored.
        /// </summary>
        private void MapBox(CyBox box)
        {
            if (box is CyPkClkReset || box is CyPkControl || box is CyPkDPBox
                || box is CyPkLabBox || box is CyPkStatus)
            {
                MapUDBBox(box);
                return;
            }
            else if (box is CyPkIOBox)
            {
                MapIOBox(box);
                return;
            }
            else if (box is CyPkDrqBox)
            {
                MapDMABox(box);
                return;
            }
            else if (box is CyPkIntrBox)
            {
                MapInterruptBox(box);
                return;
            }
            else if (box is CyPkFixedFunctionBlockBox)
            {
                MapFFBBox(box);
                return;
            }
        }

        /// <summary>
        /// The category is the name up to '@', further cut at its first '_': "hchan_3@..." gives
        /// "hchan", "termout0_2@..." gives "termout0", and "O_5@..." gives "O". Categories not
        /// listed below are ignored.
        /// </summary>
        private void MapSwitchBox(CySwitchBox sb)
        {
            int pos = sb.Name.ToString().IndexOf('@');
            string c = sb.Name.ToString().Substring(0, pos);
            pos = c.IndexOf('_');
            if (pos >= 0)
            {
                c = c.Substring(0, pos);
            }
            switch (c)
            {
                case "O":
                case "OE":
                case "inClock":
                case "inClockEnable":
                case "inReset":
                case "outClock":
                case "outClockEnable":
                case "outReset":
                    MapIOSwitchBox(sb);
                    break;

                case "drq":
                case "termin":
                case "termout0":
                case "termout1":
                    MapDMASwitchBox(sb);
                    break;

                case "udbswitch":
                case "dsiswitch":
                    MapHCSwitchBox(sb);
                    break;

                case "hchan":
                case "vchan":
                case "hvswitch":
                    MapHVSwitchBox(sb);
                    break;

                case "irq":
                    MapInterruptSwitchBox(sb);
                    break;

                case "hodmux":
                    MapHodSwitchBox(sb);
                    break;

                case "passhodmux":
                case "passhoddecimatormux":
                    MapPassHodSwitchBox(sb);
                    break;
            }
        }

        /// <summary>
        /// The box's own location only decides whether it is a UDB part; the key comes from its
        /// owner's location, so the datapath, status, control, both PLDs and clock/reset of one UDB
        /// all land in one item.
        /// </summary>
        private void MapUDBBox(CyBox box)
        {
            CyPkUdbLocation loc;
            if ((loc = box.Location as CyPkUdbLocation) != null)
            {
                loc = box.Owner.Location as CyPkUdbLocation;
                string key = "udb@" + loc.ToString();
                if (!m_items.ContainsKey(key))
                {
                    m_items.Add(key, new CySjRouterDbUDB(SuccessfulRoute));
                }
                m_items[key].AddBox(box);
            }
        }

        /// <summary>
        /// IO pin boxes are keyed by the real port id from GetRealPortId, the same translation
        /// MapIOSwitchBox applies, so a port's pins and its muxes meet in one item.
        /// </summary>
        private void MapIOBox(CyBox box)
        {
            CyPkIOPortLocation loc;
            if ((loc = box.Location as CyPkIOPortLocation) != null)
            {
                int pdsPortId = m_db.MappedDesign.Chip.GetRealPortId(loc.PortId);
                string key = "ioport" + pdsPortId;
                if (!m_items.ContainsKey(key))
                {
                    m_items.Add(key, new CySjRouterDbIOPort());
                }
                m_items[key].AddBox(box);
            }
        }

        /// <summary>
        /// On M0S8 devices every DRQ box goes into the one "drqcell" item, which tells boxes apart
        /// by their base names; on other devices each DRQ id gets its own "dma_&lt;id&gt;" item,
        /// the key MapDMASwitchBox also builds.
        /// </summary>
        private void MapDMABox(CyBox box)
        {
            CyPkDrqBoxLocation loc;
            if ((loc = box.Location as CyPkDrqBoxLocation) != null)
            {
                string key;
                if (CyDcUtils.IsM0S8(m_db.MappedDesign.Chip.DeviceNode))
                {
                    key = "drqcell";
                    if (!m_items.ContainsKey(key))
                    {
                        m_items.Add(key, new CySjRouterDbDMAP4());
                    }
                }
                else
                {
                    key = "dma_" + loc.DrqId;
                    if (!m_items.ContainsKey(key))
                    {
                        m_items.Add(key, new CySjRouterDbDMA());
                    }
                }
                m_items[key].AddBox(box);
            }
        }

        /// <summary>
        /// Keyed "interrupt_&lt;IntrId&gt;", matching the keys built by MapInterruptSwitchBox and
        /// by LocateObject's interrupt rewrite.
        /// </summary>
        private void MapInterruptBox(CyBox box)
        {
            CyPkIntrBoxLocation loc;
            if ((loc = box.Location as CyPkIntrBoxLocation) != null)
            {
                string key = "interrupt_" + loc.IntrId;
                if (!m_items.ContainsKey(key))
                {
                    m_items.Add(key, new CySjRouterDbInterrupt());
                }
                m_items[key].AddBox(box);
            }
        }

        /// <summary>
        /// Registers the box once under each definition listed for its block type; block types
        /// without a definition are not registered at all.
        /// </summary>
        private void MapFFBBox(CyBox box)
        {
            CyPkFixedFunctionBlockBox ffb = box as CyPkFixedFunctionBlockBox;
            CyPkFFBLocation loc = (ffb != null) ? ffb.Location : null;
            if (loc != null)
            {
                if (m_ffbToCompDef.ContainsKey(loc.BlkType))
                {
                    foreach (CyCompDef comp in m_ffbToCompDef[loc.BlkType])
                    {
                        string key = comp.Name;
                        //If multiple instances exist of a function, then find their name as stored in the database
                        if (m_db.MappedDesign.Chip.GetMaxFFBIndex(loc.BlkType, true) > 0)
                        {
                            // When the chip reports a maximum index above zero for this block
                            // type, the key gets an "_<id>" suffix, so a block with BlkId 2 is
                            // filed as "<name>_2"; with a single block the bare name is used.
                            int id = loc.BlkId;
                            //Remember that PICU and DRQ are split.  DRQ does not use the BlkId, thus it would cause a collision when we try to route.
                            if (loc.BlkType == CyPkFFBLocation.FFBType.PICU)
                            {
                                // PICU ids are translated to real port ids before use, keeping
                                // PICU keys apart from the DRQ key that ignores BlkId.
                                id = m_db.MappedDesign.Chip.GetRealPortId(id);
                            }

                            key += "_" + id;
                        }

                        if (!m_items.ContainsKey(key))
                        {
                            m_items.Add(key, new CySjRouterDbFFB());
                        }
                        // The same box may be added to several items, and an FFB item that
                        // receives a second box keeps only the last one.
                        m_items[key].AddBox(box);
                    }
                }
            }
        }

        /// <summary>
        /// Only switch boxes owned directly by an IO port are registered; the item is created here
        /// when needed because the breadth-first walk may reach a port's muxes before its pin
        /// boxes.
        /// </summary>
        private void MapIOSwitchBox(CySwitchBox sb)
        {

            if (sb.Owner is CyPkIOPort)
            {
                int portId = (sb.Owner as CyPkIOPort).Location.PortId;
                int pdsPortId = m_db.MappedDesign.Chip.GetRealPortId(portId);
                string key = "ioport" + pdsPortId;
                if (!m_items.ContainsKey(key))
                {
                    m_items.Add(key, new CySjRouterDbIOPort());
                }
                m_items[key].AddSwitchBox(sb, SuccessfulRoute);
            }
        }

        /// <summary>
        /// The id is the text between the first and second underscores, so "termout0_2_..." gives 2
        /// and key "dma_2"; a non-numeric id throws FormatException. These switch boxes always go
        /// to "dma_&lt;id&gt;" items, even on M0S8 devices where the boxes go to "drqcell".
        /// </summary>
        private void MapDMASwitchBox(CySwitchBox sb)
        {
            int pos = sb.Name.ToString().IndexOf('_');
            int pos2 = sb.Name.ToString().IndexOf('_', pos + 1);
            string n = sb.Name.ToString().Substring(pos + 1, pos2 - (pos + 1));
            int id = Int32.Parse(n);
            string key = "dma_" + id;
            if (!m_items.ContainsKey(key))
            {
                m_items.Add(key, new CySjRouterDbDMA());
            }
            m_items[key].AddSwitchBox(sb, SuccessfulRoute);
        }

        /// <summary>
        /// The full switch box name is the key, giving each UDB and DSI switch its own item;
        /// LocateObject leaves such names unchanged.
        /// </summary>
        private void MapHCSwitchBox(CySwitchBox sb)
        {
            string key = sb.Name.ToString();
            if (!m_items.ContainsKey(key))
            {
                m_items.Add(key, new CySjRouterDbHC());
            }
            m_items[key].AddSwitchBox(sb, SuccessfulRoute);
        }

        /// <summary>
        /// Map a HV-switch to its generic search key.. This allows us to combine all
        /// HV-switches together(in the same path).
        /// </summary>
        /// <param name="sb">The Switchbox.</param>
        private void MapHVSwitchBox(CySwitchBox sb)
        {
            // A switch box is either an HV switch or a segmentation switch on a bus segment; each
            // kind produces the "[UDB=...]" location text differently below.
            CyPkSegmentationSwitch segSBox = sb as CyPkSegmentationSwitch;
            CyPkBusSegLocation busSegLoc = (segSBox!=null) ? segSBox.Location as CyPkBusSegLocation : null;

            CyPkHVSwitch hvSBox = sb as CyPkHVSwitch;
            CyPkHVSwitchLocation hvswitchLoc = (hvSBox!=null) ? hvSBox.Location : null;

            bool hvSwitch = false;
            bool horz = false;
            int track = -1;
            string locStr = "";

            // HV switch locations are cut at the first "][" exactly as LocateObject cuts hvswitch
            // paths, so lookups land on the same key.
            if (hvswitchLoc != null)
            {
                hvSwitch = true;
                locStr = hvswitchLoc.ToString();
                int pos = locStr.IndexOf("][");
                locStr = locStr.Substring(0, pos + 1);
            }
            else if (busSegLoc != null)
            {
                // For segmentation switches the column or row number is the text between the first
                // '_' and the '@' of the name, and names starting with 'h' are horizontal.
                int trackInSeg = busSegLoc.SegId;

                int pos = sb.Name.ToString().IndexOf('_');
                string m = sb.Name.ToString().Substring(pos+1);
                pos = m.IndexOf('@');
                m = m.Substring(0, pos);

                int colRow = Int32.Parse(m);
                int majorIndex = -1;
                int minorIndex = -1;
                // Horizontal: the name's number is the major index, the segment id divided by 96
                // the minor index, and the remainder the track; SegId 200 on a number-3 name gives
                // "[UDB=(3,2)]" with track 8.
                if (sb.Name.ToString()[0] == 'h')
                {
                    majorIndex = colRow;
                    minorIndex = trackInSeg / 96;
                    track = trackInSeg % 96;

                    horz = true;
                }
                else
                {
                    // Vertical: major is SegId / 32, raised by one when bit 3 of the segment id is
                    // clear; SegId 40 gives 40/8 = 5 (odd), so major 1 and track 8, while SegId 33
                    // gives 33/8 = 4 (even), so major 2 and track 1. The name's number is the
                    // minor index.
                    majorIndex = trackInSeg / 32;
                    if (((trackInSeg / 8)&1) == 0)
                    {
                        // even so offset the odd tracks correctly
                        majorIndex++;
                    }
                    minorIndex = colRow;
                    track = trackInSeg % 32;
                }

                locStr = "[UDB=(" + majorIndex + "," + minorIndex + ")]";
            }

            // If neither location type matched, the location text stays empty and the key is just
            // "hvswitch@".
            string segKey = "hvswitch@" + locStr;
            if (!m_items.ContainsKey(segKey))
            {
                m_items.Add(segKey, new CySjRouterDbHV());
            }

            // HV switches are stored by side, horizontal segment switches in Hseg by track, and
            // vertical ones in Vseg by track.
            if (hvSwitch)
            {
                m_items[segKey].AddSwitchBox(sb, SuccessfulRoute);
            }
            else if (horz)
            {
                (m_items[segKey] as CySjRouterDbHV).AddHseg(sb, track, SuccessfulRoute);
            }
            else
            {
                (m_items[segKey] as CySjRouterDbHV).AddVseg(sb, track, SuccessfulRoute);
            }
        }

        /// <summary>
        /// Same id parsing as MapDMASwitchBox: "irq_7_..." gives key "interrupt_7".
        /// </summary>
        private void MapInterruptSwitchBox(CySwitchBox sb)
        {
            int pos = sb.Name.ToString().IndexOf('_');
            int pos2 = sb.Name.ToString().IndexOf('_', pos + 1);
            string n = sb.Name.ToString().Substring(pos + 1, pos2 - (pos + 1));
            int id = Int32.Parse(n);
            string key = "interrupt_" + id;
            if (!m_items.ContainsKey(key))
            {
                m_items.Add(key, new CySjRouterDbInterrupt());
            }
            m_items[key].AddSwitchBox(sb, SuccessfulRoute);
        }

        /// <summary>
        /// For a hod owned by a fixed-function block, the key is the first definition's name plus
        /// "_&lt;hod id&gt;"; hods of the M0S8 trigger type instead share the "trigger" item.
        /// </summary>
        private void MapHodSwitchBox(CySwitchBox sb)
        {
            CyPkFFbHod hod = sb.Owner as CyPkFFbHod;
            if (hod != null)
            {
                string key = string.Empty;
                string baseKey = string.Empty;
                if (m_ffbToCompDef.ContainsKey(hod.Location.BlkType))
                {
                    baseKey = key = m_ffbToCompDef[hod.Location.BlkType][0].Name;

                    // The hod id is the second token after splitting the base name on brackets, so
                    // "abc[2]" gives ["abc", "2"] and the key ends in "_2".
                    string[] split = sb.BaseName.Value.Split(new char[] { '[', ']' }, StringSplitOptions.RemoveEmptyEntries);
                    int hodId = Int32.Parse(split[1]);
                    key = key + "_" + hodId;
                }

                //Hod Paths are generic, thus this search tree isn't going to work
                if (!m_items.ContainsKey(key))
                {
                    // Blocks registered without an id suffix are found under the bare definition
                    // name.
                    if (m_items.ContainsKey(baseKey))
                    {
                        key = baseKey;
                    }
                    else
                    {
                        // If neither key exists, the hod's owned boxes are registered as FFBs so
                        // that an item is created before the switch box is added below.
                        foreach (CyCarrier c in hod.Owned)
                        {
                            CyBox b = c as CyBox;
                            CySwitchBox s = c as CySwitchBox;

                            if (s == null && b != null) //Not all hod connect to the hod, thus if mux no need to see if FFBLocation exists
                            {
                                MapFFBBox(b);
                            }
                        }
                    }
                }
                // The switch box is added under whichever key was settled on above.
                m_items[key].AddSwitchBox(sb, SuccessfulRoute);
            }
            else
            {
                // All trigger hod muxes are collected in one CySjRouterDbTriggerMux, which sorts
                // them by group and row from their base names.
                CyM0S8TriggerHod cyHod = sb.Owner as CyM0S8TriggerHod;
                if (cyHod != null)
                {
                    string key = "trigger";
                    if (!m_items.ContainsKey(key))
                    {
                        m_items.Add(key, new CySjRouterDbTriggerMux());
                    }
                    m_items[key].AddSwitchBox(sb, SuccessfulRoute);
                }
            }
        }

        /// <summary>
        /// Keyed by the first definition's name for the block type, with a "_&lt;pass id&gt;"
        /// suffix when the device has more than one pass block; the pass id comes from the second
        /// bracket token of the base name.
        /// </summary>
        private void MapPassHodSwitchBox(CySwitchBox sb)
        {
            CyPkFFbHod hod = sb.Owner as CyPkFFbHod;
            if (hod != null)
            {
                string key = string.Empty;
                if (m_ffbToCompDef.ContainsKey(hod.Location.BlkType))
                {
                    key = m_ffbToCompDef[hod.Location.BlkType][0].Name;
                }

                // When the block type has no definition the key begins empty, so pass id 1 gives
                // "_1".
                if (CyPkAnalogUtils.GetPassCount(m_db.MappedDesign.Chip.DeviceNode)>1)
                {
                    string[] split = sb.BaseName.Value.Split(new char[] { '[', ']' }, StringSplitOptions.RemoveEmptyEntries);
                    int passId = Int32.Parse(split[1]);
                    key = key + "_" + passId;
                }

                CySjRouterDbItem item;
                // The switch box is only added when an item for the key already exists; otherwise
                // it is dropped.
                if (m_items.TryGetValue(key, out item))
                {
                    m_items[key].AddSwitchBox(sb, SuccessfulRoute);
                }

            }
        }

        /// <summary>
        /// Base for the per-block handlers: AddBox and AddSwitchBox are called while the map is
        /// built, ApplyTerminal and ApplySwitch while results are written back. The default Apply
        /// methods return false, meaning the item does not handle that terminal or switch.
        /// </summary>
        private abstract class CySjRouterDbItem
        {
            public abstract void AddBox(CyBox box);

            public abstract void AddSwitchBox(CySwitchBox sb, bool routeSuccess);

            public virtual bool ApplyTerminal(CySjRouterDb db, CySignal sig, CySjRoutedTerminal term)
            {
                return false;
            }

            public virtual bool ApplySwitch(CySjRouterDb db, CySignal sig, CySjRoutedSwitch sw)
            {
                return false;
            }

            [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "routeSuccess")]
            protected void CheckAndSetJack(CyJack jack, CySignal sig, bool routeSuccess)
            {
                if (jack.Signal == null)
                {
                    jack.SetSignal(sig);
                }
                if (jack.Wire != null)
                {
                    foreach (CyJack wired in jack.Wire)
                    {
                        // Jacks already carrying a signal are left unchanged here, even when it
                        // differs from sig.
                        if (wired.Owner is CySwitchBox && !(wired.Owner is CyMuxBox) && wired.Signal == null)
                        {
                            wired.SetSignal(sig);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gathers the six sub-boxes of one UDB; terminals and switches are sent to the control,
        /// status, PLD, datapath or clock/reset handler according to the block FindBlock reads from
        /// the path. Switch boxes are not stored.
        /// </summary>
        private class CySjRouterDbUDB : CySjRouterDb.CySjRouterDbItem
        {
            #region Constants

            //Because these two muxes have generic paths search, we need to include the udb loc specific key
            public const string UDBOUTMUX = "output_permute";
            /// <summary>
            /// The input mux is matched exactly and the output mux by prefix in FindBlock and the
            /// handlers below.
            /// </summary>
            public const string UDBINMUX = "input_permute";
            public const string SYNCPREFIX = "sync";
            public const string COUNT7MUXPREFIX = "c7_";
            public const string DPPREFIX = "datapath";
            public const string UDBDPWRAPPER = "dp_wrapper";

            #endregion

            #region Variables

            CyBox m_dp;
            CyBox m_status;
            CyBox m_control;
            CyBox m_pld0;
            CyBox m_pld1;
            CyBox m_clkreset;
            /// <summary>
            /// Signal on each clock/reset input slot, indexed like the ClkReset box's jacks; filled
            /// by SetRcIn.
            /// </summary>
            CyVector<CySignal> m_rcIn;
            /// <summary>
            /// Route outcome from construction, passed along with jack assignments.
            /// </summary>
            bool m_routeSuccess;

            #endregion

            /// <summary>
            /// Every sub-box starts null and is filled as AddBox receives the UDB's boxes; a
            /// sub-box that never arrives stays null.
            /// </summary>
            public CySjRouterDbUDB(bool routeSuccess)
            {
                m_dp = null;
                m_status = null;
                m_control = null;
                m_pld0 = null;
                m_pld1 = null;
                m_clkreset = null;
                m_rcIn = new CyVector<CySignal>();
                m_routeSuccess = routeSuccess;
            }


            #region Properties

            public CyBox DP
            {
                get { return m_dp; }
                set { m_dp = value; }
            }

            public CyBox Status
            {
                get { return m_status; }
                set { m_status = value; }
            }

            public CyBox Control
            {
                get { return m_control; }
                set { m_control = value; }
            }

            public CyBox PLD0
            {
                get { return m_pld0; }
                set { m_pld0 = value; }
            }

            public CyBox PLD1
            {
                get { return m_pld1; }
                set { m_pld1 = value; }
            }

            public CyBox ClkReset
            {
                get { return m_clkreset; }
                set { m_clkreset = value; }
            }

            private CyVector<CySignal> RCIn
            {
                get { return m_rcIn; }
            }
            #endregion

            #region Members

            public override void AddSwitchBox(CySwitchBox sb, bool routeSuccess)
            {
                return;
            }

            /// <summary>
            /// PLD boxes are told apart by LogBlkId 0 or 1, and any other id is ignored; a second
            /// box of the same kind replaces the first.
            /// </summary>
            public override void AddBox(CyBox box)
            {
                if (box is CyPkClkReset)
                {
                    ClkReset = box;
                }
                else if (box is CyPkControl)
                {
                    Control = box;
                }
                else if (box is CyPkDPBox)
                {
                    DP = box;
                }
                else if (box is CyPkStatus)
                {
                    Status = box;
                }
                else if (box is CyPkLabBox && (box as CyPkLabBox).Location.LogBlkId == 0)
                {
                    PLD0 = box;
                }
                else if (box is CyPkLabBox && (box as CyPkLabBox).Location.LogBlkId == 1)
                {
                    PLD1 = box;
                }
            }

            /// <summary>
            /// Clock, reset and bus-clock names are routed to the clock/reset handler before the
            /// block is even looked up; other terminals go by owner, and an owner FindBlock cannot
            /// name gives false.
            /// </summary>
            public override bool ApplyTerminal(CySjRouterDb db, CySignal sig, CySjRoutedTerminal term)
            {
                bool retVal = false;

                if (term.Name == "busclk"
                    || term.Name.StartsWith("clock")
                    || term.Name.StartsWith("extclk")
                    || term.Name.StartsWith("reset")
                    || term.Name.StartsWith("clk_en"))
                {
                    retVal = ApplyClkResetTerminal(sig, term);
                }
                else
                {
                    string owner = FindBlock(db, term.InstancePath);

                    if (owner != null)
                    {
                        // Count7 terminals are handled as control register outputs.
                        if (owner == db.DevDB.MappedDesign.CompDefCount7Cell.Name || owner == db.DevDB.MappedDesign.CompDefControlCell.Name)
                        {
                            retVal = ApplyControlTerminal(db, sig, term);
                        }
                        else if (owner.StartsWith(SYNCPREFIX) || owner == db.DevDB.MappedDesign.CompDefStatusCell.Name || owner == db.DevDB.MappedDesign.CompDefStatusICell.Name)
                        {
                            retVal = ApplyStatusTerminal(db, sig, term);
                        }
                        else if (owner.StartsWith("mc") || owner.StartsWith("pld"))
                        {
                            retVal = ApplyPldTerminal(term);
                        }
                        else if (owner == DPPREFIX)
                        {
                            retVal = ApplyDatapathTerminal(db, sig, term);
                        }
                        else if (owner == "clockreset")
                        {
                            retVal = ApplyClkResetTerminal(sig, term);
                        }
                    }
                }

                return retVal;
            }

            /// <summary>
            /// Like ApplyTerminal but driven by the switch's target pin and to-path; if the to-path
            /// names no block the from-path is tried, and only datapath or datapath-wrapper owners
            /// go on from there.
            /// </summary>
            public override bool ApplySwitch(CySjRouterDb db, CySignal sig, CySjRoutedSwitch sw)
            {
                bool retVal = false;

                if (sw.To == "busclk"
                    || sw.To.StartsWith("clock")
                    || sw.To.StartsWith("extclk")
                    || sw.To.StartsWith("reset")
                    || sw.To.StartsWith("clk_en"))
                {
                    retVal = ApplyClkResetSwitch(sig, sw);
                }
                else
                {
                    string owner = FindBlock(db, sw.ToPath);

                    if (owner == null)
                    {
                        owner = FindBlock(db, sw.FromPath);

                        if (owner != db.DevDB.MappedDesign.CompDefDPCell.Name && owner != UDBDPWRAPPER)
                        {
                            owner = null;//Prevent failure of assert below, as it means for this to happen the expected paths are not present...
                            retVal = true;
                        }
                    }

                    if (owner != null)
                    {
                        // For a count7 owner the control switch is applied and, only if it
                        // succeeds, the status switch too, since the && stops at the first false.
                        if (owner == db.DevDB.MappedDesign.CompDefCount7Cell.Name)
                        {
                            retVal = ApplyControlSwitch(db, sig, sw);
                            retVal = retVal && ApplyStatusSwitch(db, sig, sw);
                        }

                        // This chain starts a new if, so a count7 result stands unless the owner
                        // name also matches one of the tests below.
                        if (owner == db.DevDB.MappedDesign.CompDefControlCell.Name)
                        {
                            retVal = ApplyControlSwitch(db, sig, sw);
                        }
                        else if (owner.StartsWith(SYNCPREFIX) || owner == db.DevDB.MappedDesign.CompDefStatusCell.Name || owner == db.DevDB.MappedDesign.CompDefStatusICell.Name)
                        {
                            retVal = ApplyStatusSwitch(db, sig, sw);
                        }
                        else if (owner.StartsWith("mc") || owner.StartsWith("pld"))
                        {
                            retVal = ApplyPldSwitch(sig, sw);
                        }
                        else if (owner == DPPREFIX || owner == UDBDPWRAPPER)
                        {
                            retVal = ApplyDatapathSwitch(db, sig, sw);
                        }
                        else if (owner == "clockreset")
                        {
                            retVal = ApplyClkResetSwitch(sig, sw);
                        }
                    }
                }

                return retVal;
            }

            #region Application functions

            /// <summary>
            /// Reads only the last path element: after the input mux or an output mux it returns
            /// the element before it, a "c7_" name gives the count7 cell name, a "permute" name
            /// gives its text before the first '_' ("status_permute" gives "status"), a "_mux" name
            /// gives the element before it, and any other element is returned as it is when the
            /// path has more than one element; a single plain element gives null.
            /// </summary>
            private static string FindBlock(CySjRouterDb db, string[] path)
            {
                string retVal = null;

                int pos = path.Length - 1;

                if (path[pos] == UDBINMUX)
                {
                    retVal = path[pos - 1];
                }
                else if (path[pos].StartsWith(UDBOUTMUX))
                {
                    retVal = path[pos - 1];
                }
                else if (path[pos].StartsWith(COUNT7MUXPREFIX))
                {
                    retVal = db.DevDB.MappedDesign.CompDefCount7Cell.Name;
                }
                else if (path[pos].EndsWith("permute"))
                {
                    retVal = path[pos];
                    int permutePos = retVal.IndexOf('_');
                    retVal = retVal.Substring(0, permutePos);
                }
                else if (path[pos].EndsWith("_mux"))
                {
                    retVal = path[pos - 1];
                }
                else if (pos > 0)
                {
                    retVal = path[pos];
                }

                return retVal;
            }

            /// <summary>
            /// Only terminals whose innermost instance starts with "mc" are accepted; no jack is
            /// set for PLD terminals.
            /// </summary>
            private static bool ApplyPldTerminal(CySjRoutedTerminal term)
            {
                bool retVal = false;

                if (term.InstancePath[term.InstancePath.Length-1].StartsWith("mc"))
                {
                    retVal = true;
                }

                return retVal;
            }

            /// <summary>
            /// Derives the control register output index from the terminal name and sets that jack
            /// of Control: a datapath "p_out_&lt;n&gt;" gives n, a control cell
            /// "&lt;pin&gt;_&lt;n&gt;" gives n, the count7 terminal-count pin gives 7, and
            /// "count_&lt;n&gt;" gives n. For example "p_out_3" sets control jack 3.
            /// </summary>
            private bool ApplyControlTerminal(CySjRouterDb db, CySignal sig, CySjRoutedTerminal term)
            {
                bool retVal = false;
                int output = -1;

                string parent = term.InstancePath[term.InstancePath.Length - 1];

                // Reset and clock-enable terminals are accepted with no jack set, and permute
                // parents return true straight away.
                if (term.Name == "reset" || term.Name == "clk_en")
                {
                    retVal = true;
                }
                else if (parent.EndsWith("permute"))
                {
                    retVal = true;
                    return retVal;
                }
                else if (parent == DPPREFIX && term.Name.StartsWith("p_out"))
                {
                    string[] parts = term.Name.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
                    output = Int32.Parse(parts[2]);
                    retVal = true;
                }
                else if (parent == db.DevDB.MappedDesign.CompDefControlCell.Name)
                {
                    string[] parts = term.Name.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
                    output = Int32.Parse(parts[1]);
                    retVal = true;
                }
                else if (parent == db.DevDB.MappedDesign.CompDefCount7Cell.Name)
                {
                    if (term.Name == db.DevDB.MappedDesign.CompDefCount7Cell.TC.Name)
                    {
                        output = 7;
                    }
                    else if (term.Name.StartsWith("count"))
                    {
                        string[] parts = term.Name.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
                        output = Int32.Parse(parts[1]);
                    }
                    retVal = true;
                }


                // Cases accepted without an index leave output at -1, so no jack is touched.
                if (retVal && output > -1)
                {
                    CyJack jack = Control.GetOwnedJackAt(output);
                    CheckAndSetJack(jack, sig, m_routeSuccess);
                }

                return retVal;
            }

            /// <summary>
            /// Derives the status register input index and sets that jack of Status:
            /// "p_in_&lt;n&gt;" gives n, the Out pin of "sync&lt;k&gt;" gives k + 4 and its other
            /// pins give k (so "sync1" puts Out on 5 and its input on 1), the status interrupt pin
            /// gives 7, and other status pins "&lt;pin&gt;_&lt;n&gt;" give n.
            /// </summary>
            private bool ApplyStatusTerminal(CySjRouterDb db, CySignal sig, CySjRoutedTerminal term)
            {
                bool retVal = false;
                int input = -1;

                string parent = term.InstancePath[term.InstancePath.Length - 1];

                if (term.Name == "reset" || term.Name == "clk_en")
                {
                    retVal = true;
                }
                else if (parent.EndsWith("permute"))
                {
                    retVal = true;
                    return retVal;
                }
                else if (parent == DPPREFIX && term.Name.StartsWith("p_in"))
                {
                    string[] parts = term.Name.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
                    input = Int32.Parse(parts[2]);
                    retVal = true;
                }
                else if (parent.StartsWith(SYNCPREFIX))
                {
                    int id = Int32.Parse(parent.Substring(SYNCPREFIX.Length));
                    if (term.Name == db.DevDB.MappedDesign.CompDefSyncCell.Out.Name)
                    {
                        input = id + 4;
                    }
                    else
                    {
                        input = id;
                    }
                    retVal = true;
                }
                else if (parent == db.DevDB.MappedDesign.CompDefStatusCell.Name
                    || parent == db.DevDB.MappedDesign.CompDefStatusICell.Name)
                {
                    if (term.Name == db.DevDB.MappedDesign.CompDefStatusICell.Interrupt.Name)
                    {
                        input = 7;
                    }
                    else
                    {
                        string[] parts = term.Name.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
                        input = Int32.Parse(parts[1]);
                    }
                    retVal = true;
                }

                if (retVal && input > -1)
                {
                    CyJack jack = Status.GetOwnedJackAt(input);
                    CheckAndSetJack(jack, sig, db.SuccessfulRoute);
                }

                return retVal;
            }

            /// <summary>
            /// Input mux terminals "&lt;pin&gt;_&lt;n&gt;" set datapath jack n; "p_in" and "p_out"
            /// terminals are handed to the status and control handlers, whose result is returned
            /// directly; anything else is accepted without a jack.
            /// </summary>
            private bool ApplyDatapathTerminal(CySjRouterDb db, CySignal sig, CySjRoutedTerminal term)
            {
                bool retVal = false;

                int output = -1;

                string parent = term.InstancePath[term.InstancePath.Length - 1];

                if (term.Name == "reset" || term.Name == "clk_en")
                {
                    retVal = true;
                }
                else if (parent == UDBINMUX)
                {
                    retVal = true;
                    string[] parts = term.Name.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
                    output = Int32.Parse(parts[1]);
                }
                else
                {
                    if (term.Name.StartsWith("p_in"))
                    {
                        return ApplyStatusTerminal(db, sig, term);
                    }
                    else if (term.Name.StartsWith("p_out"))
                    {
                        return ApplyControlTerminal(db, sig, term);
                    }
                    else
                    {
                        retVal = true;
                    }
                }
                if (retVal && output > -1)
                {
                    CyJack jack = DP.GetOwnedJackAt(output);
                    CheckAndSetJack(jack, sig, db.SuccessfulRoute);
                }

                return retVal;
            }

            /// <summary>
            /// Accepts bus-clock, clock, extclk, reset and clock-enable terminals and any terminal
            /// under a "clk...mux" instance without setting a jack, since these paths are direct
            /// routed; other names give false.
            /// </summary>
            private static bool ApplyClkResetTerminal(CySignal sig, CySjRoutedTerminal term)
            {
                bool retVal = false;

                if (term.Name == "busclk")
                {
                    retVal = true;
                }

                string possibleMux = term.InstancePath[term.InstancePath.Length - 1];
                if (possibleMux.StartsWith("clk")
                    && possibleMux.EndsWith("mux"))
                {
                    retVal = true;

                    //This is direct routed no need to set driving jack..
                    int pos = term.Name.IndexOf('_');
                    int muxIndex = Int32.Parse(term.Name.Substring(pos + 1));
                }
                else if (term.Name.StartsWith("clock"))
                {
                    // Both branches accept: global digital clocks and other clocks are treated the
                    // same.
                    if (sig.IsGlobalClock && !sig.IsAnalogClock)
                    {
                        retVal = true;
                    }
                    else
                    {
                        //This will still be direct routed, the analog clock path is external, and terminals to them are direct routed...no need to set driving jack
                        retVal = true;
                    }
                }


                if (term.Name.StartsWith("extclk"))
                {
                    retVal = true;
                }

                if (term.Name.StartsWith("reset") || term.Name.StartsWith("clk_en"))
                {
                    retVal = true;
                }

                return retVal;
            }

            /// <summary>
            /// Macrocell targets are accepted as they are. Otherwise the PLD is chosen by the
            /// element before the last ("pld0" gives PLD0, anything else PLD1), and every PLD jack
            /// whose name tag matches the routed pin receives the signal; no match leaves the
            /// result false.
            /// </summary>
            private bool ApplyPldSwitch(CySignal sig, CySjRoutedSwitch sw)
            {
                bool retVal = false;

                string to = sw.ToPath[sw.ToPath.Length - 1];

                if (to.StartsWith("mc"))
                {
                    retVal = true;
                }
                else
                {
                    string pldBox = sw.ToPath[sw.ToPath.Length - 2];
                    CyBox pld;
                    if (pldBox == "pld0")
                    {
                        pld = PLD0;
                    }
                    else
                    {
                        pld = PLD1;
                    }

                    if (to == UDBINMUX)
                    {
                        for (int i = 0; i < pld.OwnedJackCount; i++)
                        {
                            CyJack jack = pld.GetOwnedJackAt(i);
                            //Search tree names are generic..
                            if (jack.NameTag == sw.To)
                            {
                                CheckAndSetJack(jack, sig, m_routeSuccess);
                                retVal = true;
                            }
                        }
                    }
                    else if (to.StartsWith(UDBOUTMUX))
                    {
                        // For output mux targets the text after the output mux prefix is appended
                        // to "output_", so a target "output_permute1" looks for jacks tagged
                        // "output_1".
                        string routingIndicator = "output_" + to.Substring(UDBOUTMUX.Length);
                        for (int i = 0; i < pld.OwnedJackCount; i++)
                        {
                            CyJack jack = pld.GetOwnedJackAt(i);
                            //Search tree names are generic..
                            if (jack.NameTag == routingIndicator)
                            {
                                CheckAndSetJack(jack, sig, m_routeSuccess);
                                retVal = true;
                            }
                        }
                    }
                }

                return retVal;
            }

            /// <summary>
            /// Mirrors ApplyControlTerminal using the switch's target pin and last to-path element;
            /// count7 targets are also reached through "c7_" muxes, and count7 pins other than the
            /// terminal count and "count_&lt;n&gt;" are accepted without a jack.
            /// </summary>
            private bool ApplyControlSwitch(CySjRouterDb db, CySignal sig, CySjRoutedSwitch sw)
            {
                bool retVal = false;

                int output = -1;

                string to = sw.ToPath[sw.ToPath.Length - 1];

                if (to.EndsWith("permute"))
                {
                    retVal = true;
                }
                else if (sw.To == "reset" || sw.To == "clk_en")
                {
                    retVal = true;
                }
                else if (to == DPPREFIX && sw.To.StartsWith("p_out"))
                {
                    string[] parts = sw.To.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
                    output = Int32.Parse(parts[2]);
                    retVal = true;
                }
                else if (to == db.DevDB.MappedDesign.CompDefControlCell.Name)
                {
                    string[] parts = sw.To.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
                    output = Int32.Parse(parts[1]);
                    retVal = true;
                }
                else if (to == db.DevDB.MappedDesign.CompDefCount7Cell.Name || to.StartsWith(COUNT7MUXPREFIX))
                {
                    if (sw.To == db.DevDB.MappedDesign.CompDefCount7Cell.TC.Name)
                    {
                        output = 7;
                        retVal = true;
                    }
                    else if (sw.To.StartsWith("count"))
                    {
                        string[] parts = sw.To.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
                        output = Int32.Parse(parts[1]);
                        retVal = true;
                    }
                    else
                    {
                        retVal = true;
                    }
                }

                if (retVal && output > -1)
                {
                    CyJack jack = Control.GetOwnedJackAt(output);
                    CheckAndSetJack(jack, sig, m_routeSuccess);
                }

                return retVal;
            }

            /// <summary>
            /// Mirrors ApplyStatusTerminal for switches, and adds count7 muxes: a mux name
            /// containing "ld" after position 0 gives input n, one containing "en" gives n plus
            /// half of the status box's jack count, so with 16 status jacks "en" with n 2 gives 10.
            /// </summary>
            private bool ApplyStatusSwitch(CySjRouterDb db, CySignal sig, CySjRoutedSwitch sw)
            {
                bool retVal = false;
                int input = -1;

                string to = sw.ToPath[sw.ToPath.Length - 1];

                // Permute targets are accepted before any index work.
                if (to.EndsWith("permute"))
                {
                    retVal = true;
                    return retVal;
                }

                if (sw.To == "reset" || sw.To == "clk_en")
                {
                    retVal = true;
                }
                else if (to == DPPREFIX && sw.To.StartsWith("p_in"))
                {
                    string[] parts = sw.To.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
                    input = Int32.Parse(parts[2]);
                    retVal = true;
                }
                else if (to.StartsWith(SYNCPREFIX))
                {
                    int id = Int32.Parse(to.Substring(SYNCPREFIX.Length));
                    if (sw.To == db.DevDB.MappedDesign.CompDefSyncCell.Out.Name)
                    {
                        input = id + 4;
                    }
                    else
                    {
                        input = id;
                    }
                    retVal = true;
                }
                else if (to == db.DevDB.MappedDesign.CompDefStatusCell.Name || to == db.DevDB.MappedDesign.CompDefStatusICell.Name)
                {
                    if (sw.To == db.DevDB.MappedDesign.CompDefStatusICell.Interrupt.Name)
                    {
                        input = 7;
                    }
                    else
                    {
                        string[] parts = sw.To.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
                        input = Int32.Parse(parts[1]);
                    }
                    retVal = true;
                }
                else if (to.StartsWith(COUNT7MUXPREFIX))
                {
                    string[] parts = sw.To.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);

                    // "ld" is tested first, so a mux name holding both substrings uses the load
                    // slot; a name with neither leaves the input at -1 and sets no jack.
                    if (to.IndexOf("ld") > 0)
                    {
                        input = Int32.Parse(parts[1]);
                    }
                    else if (to.IndexOf("en") > 0)
                    {
                        input = Int32.Parse(parts[1]) + Status.OwnedJackCount / 2;
                    }

                    retVal = true;
                }
                else if (to == db.DevDB.MappedDesign.CompDefCount7Cell.Name)
                {
                    retVal = true;
                }

                if (retVal && input > -1)
                {
                    CyJack jack = Status.GetOwnedJackAt(input);
                    CheckAndSetJack(jack, sig, m_routeSuccess);
                }

                return retVal;
            }

            /// <summary>
            /// Input mux switches set datapath jack n from the target "&lt;pin&gt;_&lt;n&gt;";
            /// switches out of the output mux set jack n + 6 from the source
            /// "&lt;pin&gt;_&lt;n&gt;", so source "x_2" sets jack 8. "p_in" and "p_out" targets go
            /// to the status and control handlers.
            /// </summary>
            private bool ApplyDatapathSwitch(CySjRouterDb db, CySignal sig, CySjRoutedSwitch sw)
            {
                bool retVal = false;

                int input = -1;

                string to = sw.ToPath[sw.ToPath.Length - 1];

                if (to == UDBINMUX)
                {
                    retVal = true;
                    string[] parts = sw.To.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
                    input = Int32.Parse(parts[1]);
                }
                else if (sw.To == "reset" || sw.To == "clk_en")
                {
                    retVal = true;
                }
                else//need to account for both input and output muxes
                {
                    if (sw.To.StartsWith("p_in"))
                    {
                        return ApplyStatusSwitch(db, sig, sw);
                    }
                    else if (sw.To.StartsWith("p_out"))
                    {
                        return ApplyControlSwitch(db, sig, sw);
                    }
                    else
                    {
                        to = sw.FromPath[sw.FromPath.Length - 1];//HACK, we expect aux mux to work like others, do a to's path search to A's path search
                        // Only an exact match of the output mux name in the from-path adds the
                        // offset; any other source is accepted without a jack.
                        if (to == UDBOUTMUX)
                        {
                            retVal = true;
                            string[] parts = sw.From.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
                            input = Int32.Parse(parts[1]);
                            input += 6;
                        }
                        else
                        {
                            retVal = true;
                        }
                    }
                }
                if (retVal && input > -1)
                {
                    CyJack jack = DP.GetOwnedJackAt(input);
                    CheckAndSetJack(jack, sig, m_routeSuccess);
                }

                return retVal;
            }

            /// <summary>
            /// Global bus clock and "clock..." targets are accepted at once; "clk_...mux" layers
            /// are direct routed, other "...mux" layers record the signal on a clock/reset input
            /// through SetRcIn, and extclk, reset and clock-enable targets are also accepted.
            /// Anything else gives false.
            /// </summary>
            private bool ApplyClkResetSwitch(CySignal sig, CySjRoutedSwitch sw)
            {
                bool retVal = false;

                if (sw.To == "clk_bus_glb" || sw.To == "busclk")
                {
                    retVal = true;
                    return retVal;
                }

                if (sw.To.StartsWith("clock"))
                {
                    retVal = true;
                    return retVal;
                }

                string layer = sw.ToPath[sw.ToPath.Length - 1];

                if (layer.StartsWith("clk_") && layer.EndsWith("mux"))
                {
                    retVal = true;

                    //This is direct routed no need to set driving jack..
                    int pos = sw.To.IndexOf('_');
                    int muxIndex = Int32.Parse(sw.To.Substring(pos + 1));
                    if (muxIndex == 8)
                    {
                        muxIndex = RCIn.IndexOf(sig);
                    }
                }
                else if (layer.EndsWith("mux"))
                {
                    // This is the only place RCIn slots and ClkReset jacks are set.
                    SetRcIn(sw.To, sig);
                    retVal = true;
                }

                if (sw.To.StartsWith("extclk"))
                {
                    retVal = true;
                }

                if (sw.To.StartsWith("reset") || sw.To.StartsWith("clk_en"))
                {
                    retVal = true;
                }

                return retVal;
            }

            /// <summary>
            /// The slot is the second '_' token of the input name, so "in_3" gives 3; RCIn grows to
            /// slot + 1 and the ClkReset jack at the same slot receives the signal, keeping RCIn
            /// positions equal to ClkReset jack positions.
            /// </summary>
            private void SetRcIn(string input, CySignal sig)
            {
                string[] parts = input.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
                int pos = Int32.Parse(parts[1]);
                if (pos > m_rcIn.MaxIndex)
                {
                    m_rcIn.SetSize(pos + 1);
                }
                m_rcIn[pos] = sig;

                CyJack jack = ClkReset.GetOwnedJackAt(pos);
                CheckAndSetJack(jack, sig, m_routeSuccess);
            }

            #endregion
            #endregion
        }

        /// <summary>
        /// One item per HV location key: the left and right HV switches plus the horizontal and
        /// vertical segment switches indexed by track. ApplySwitch reads the target name to decide
        /// whether a segment switch or an HV crossing is being used.
        /// </summary>
        private class CySjRouterDbHV : CySjRouterDb.CySjRouterDbItem
        {
            #region Variables

            // None of the CySjRouterDb* classes takes the SwitchPattern into account when applying signals...so this needs to be a CySwitchBox...
            CyPkHVSwitch m_left;
            CyPkHVSwitch m_right;
            /// <summary>
            /// Horizontal segment switches, indexed by the track computed in MapHVSwitchBox.
            /// </summary>
            CyVector<CySwitchBox> m_hseg;
            /// <summary>
            /// Vertical segment switches, indexed by the track computed in MapHVSwitchBox.
            /// </summary>
            CyVector<CySwitchBox> m_vseg;

            #endregion

            public CySjRouterDbHV()
            {
                m_left = null;
                m_right = null;
                m_hseg = new CyVector<CySwitchBox>();
                m_vseg = new CyVector<CySwitchBox>();
            }

            #region properties

            public CyPkHVSwitch Left
            {
                get { return m_left; }
                set { m_left = value; }
            }

            public CyPkHVSwitch Right
            {
                get { return m_right; }
                set { m_right = value; }
            }

            public CyVector<CySwitchBox> Hseg
            {
                get
                {
                    return m_hseg;
                }
            }

            public CyVector<CySwitchBox> Vseg
            {
                get
                {
                    return m_vseg;
                }
            }

            #endregion


            #region Members

            /// <summary>
            /// Only HV switches are stored: the LEFT side goes to Left and any other side to Right;
            /// other switch boxes are ignored because segments arrive through AddHseg and AddVseg.
            /// </summary>
            public override void AddSwitchBox(CySwitchBox sb, bool routeSuccess)
            {
                CyPkHVSwitch hvSw = sb as CyPkHVSwitch;
                CyPkHVSwitchLocation hvswitchLoc = (hvSw != null) ? hvSw.Location : null;

                if (hvswitchLoc!=null)
                {
                    if (hvswitchLoc.Side == CyPkHVSwitchLocation.LEFT)
                    {
                        Left = hvSw;
                    }
                    else
                    {
                        Right = hvSw;
                    }
                }
            }

            public override void AddBox(CyBox box)
            {
            }

            [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "routeSuccess")]
            public void AddHseg(CySwitchBox sb, int track, bool routeSuccess)
            {
                // Grows the vector to track + 1 if needed, then stores the switch; a second switch
                // on the same track replaces the first.
                if (track > Hseg.MaxIndex)
                {
                    Hseg.SetSize(track + 1);
                }
                Hseg[track] = sb;
            }

            [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "routeSuccess")]
            public void AddVseg(CySwitchBox sb, int track, bool routeSuccess)
            {
                if (track > Vseg.MaxIndex)
                {
                    Vseg.SetSize(track + 1);
                }
                Vseg[track] = sb;
            }

            /// <summary>
            /// Target "hseg_&lt;t&gt;_f" marks segment t at (0,0) and sets jacks 2 and 0, any other
            /// hseg direction marks (1,1) and sets jacks 3 and 1. Vertical targets
            /// "vseg_&lt;t&gt;_top_f" and "vseg_&lt;t&gt;_bot_b" mark (0,0) with jacks 0 and 2,
            /// other vseg directions mark (1,1) with jacks 3 and 1. Any other target is read as an
            /// HV crossing "&lt;row&gt;,&lt;track&gt;".
            /// </summary>
            public override bool ApplySwitch(CySjRouterDb db, CySignal sig, CySjRoutedSwitch sw)
            {
                bool retVal = false;
                //Have to go through all the muxes and find which input is being used...
                int track = -1;
                int trackOrRow = -1;

                string[] toPathParts = sw.To.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);

                if (toPathParts[0] == "hseg")
                {
                    retVal = true;
                    track = Int32.Parse(toPathParts[1]);
                    CySwitchBox hsegSb = Hseg[track] as CySwitchBox;
                    if (toPathParts[2] == "f")
                    {
                        hsegSb.Mark(0, 0);
                        CheckAndSetJack(hsegSb.GetOwnedJackAt(2), sig, db.SuccessfulRoute);
                        CheckAndSetJack(hsegSb.GetOwnedJackAt(0), sig, db.SuccessfulRoute);
                    }
                    else
                    {
                        hsegSb.Mark(1, 1);
                        CheckAndSetJack(hsegSb.GetOwnedJackAt(3), sig, db.SuccessfulRoute);
                        CheckAndSetJack(hsegSb.GetOwnedJackAt(1), sig, db.SuccessfulRoute);
                    }
                }
                else if (toPathParts[0] == "vseg")
                {
                    retVal = true;
                    trackOrRow = Int32.Parse(toPathParts[1]);
                    CySwitchBox vsegSb = Vseg[trackOrRow] as CySwitchBox;
                    if (   (toPathParts[2] == "top" && toPathParts[3] == "f")
                        || (toPathParts[2] == "bot" && toPathParts[3] == "b"))
                    {
                        vsegSb.Mark(0, 0);
                        CheckAndSetJack(vsegSb.GetOwnedJackAt(0), sig, db.SuccessfulRoute);
                        CheckAndSetJack(vsegSb.GetOwnedJackAt(2), sig, db.SuccessfulRoute);
                    }
                    else
                    {
                        vsegSb.Mark(1, 1);
                        CheckAndSetJack(vsegSb.GetOwnedJackAt(3), sig, db.SuccessfulRoute);
                        CheckAndSetJack(vsegSb.GetOwnedJackAt(1), sig, db.SuccessfulRoute);
                    }
                }
                else
                {
                    // A target with no comma yields a single part and is not handled, so the
                    // result stays false.
                    string[] pathParts = toPathParts[0].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                    if (pathParts.Length == 2)
                    {
                        retVal = true;
                        trackOrRow = Int32.Parse(pathParts[0]);
                        track = Int32.Parse(pathParts[1]);

                        // Rows below the left switch's M-jack count use Left, higher rows use
                        // Right, and the row is reduced modulo that count; with 8 M-jacks, "11,4"
                        // uses Right, row 3, and marks (4,3). The left switch's count is used for
                        // both sides.
                        CyPkHVSwitch hvBox = (trackOrRow < Left.SwitchPattern.NumMJacks) ? Left : Right;
                        trackOrRow %= Left.SwitchPattern.NumMJacks;

                        hvBox.Mark(track, trackOrRow);
                        CyJack jack = hvBox.GetVertJack(trackOrRow);
                        /*This is a hack, gen_seg performed its own search, which didn't account
                         for this switchbox.  This check is used to prevent failure with that
                         algorithm.  Generic search algorithm uses this...*/
                        if (jack != null)
                        {
                            CheckAndSetJack(jack, sig, db.SuccessfulRoute);
                        }
                        else
                        {
                            // A missing vertical or horizontal jack makes the result false, but
                            // the other jack is still set.
                            retVal = false;
                        }
                        jack = hvBox.GetHorizJack(track);
                        /*This is a hack, gen_seg performed its own search, which didn't account
                         for this switchbox.  This check is used to prevent failure with that
                         algorithm.  Generic search algorithm uses this...*/
                        if (jack != null)
                        {
                            CheckAndSetJack(jack, sig, db.SuccessfulRoute);
                        }
                        else
                        {
                            retVal = false;
                        }
                    }
                }

                return retVal;
            }

            #endregion
        }

        /// <summary>
        /// Wraps one horizontal channel switch, keyed by its full name.
        /// </summary>
        private class CySjRouterDbHC : CySjRouterDb.CySjRouterDbItem
        {
            #region Variables

            CyPkHozChanSwitch m_hc;

            #endregion

            public CySjRouterDbHC()
            {
                m_hc = null;
            }

            #region members

            public override void AddSwitchBox(CySwitchBox sb, bool routeSuccess)
            {
                if (sb is CyPkHozChanSwitch)
                {
                    m_hc = sb as CyPkHozChanSwitch;
                }
            }

            public override void AddBox(CyBox box)
            {
            }

            /// <summary>
            /// A target "v&lt;n&gt;" sets the M-side jack n and succeeds only if that jack exists.
            /// Other targets are split on ',' and '_' as "&lt;m&gt;,&lt;n&gt;": "3,5" marks (5,3),
            /// sets N-side jack 5 and M-side jack 3, and fails if either jack is missing.
            /// </summary>
            public override bool ApplySwitch(CySjRouterDb db, CySignal sig, CySjRoutedSwitch sw)
            {
                bool retVal = false;

                if (sw.To[0] == 'v')
                {
                    int pos = Int32.Parse(sw.To.Substring(1));
                    CyJack jack = m_hc.GetMSideJack(pos);
                    if (jack != null)
                    {
                        CheckAndSetJack(jack, sig, db.SuccessfulRoute);
                        retVal = true;
                    }
                }
                else
                {
                    string[] parts = sw.To.Split(new char[] { ',', '_' }, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length > 1)
                    {
                        retVal = true;
                        int n = Int32.Parse(parts[1]);
                        int m = Int32.Parse(parts[0]);

                        m_hc.Mark(n, m);

                        CyJack jack = m_hc.GetNSideJack(n);

                        if (jack != null)
                        {
                            CheckAndSetJack(jack, sig, db.SuccessfulRoute);
                        }
                        else
                        {
                            retVal = false;
                        }

                        jack = m_hc.GetMSideJack(m);

                        if (jack != null)
                        {
                            CheckAndSetJack(jack, sig, db.SuccessfulRoute);
                        }
                        else
                        {
                            retVal = false;
                        }
                    }
                }

                return retVal;
            }

            #endregion

        }

        /// <summary>
        /// One item per DRQ id on non-M0S8 devices: the DRQ box, its drq, termin and two termout
        /// muxes, and the termout diode muxes keyed by base name.
        /// </summary>
        private class CySjRouterDbDMA : CySjRouterDb.CySjRouterDbItem
        {
            public CySjRouterDbDMA()
            {
                DMA = null;
                Drq = null;
                Termin = null;
                Termout0 = null;
                Termout1 = null;
                TermoutDiode = new CyDictionary<string, CyMuxBox>();
            }

            #region Properties

            public CyBox DMA { get; private set; }

            public CyMuxBox Drq { get; private set; }

            public CyMuxBox Termin { get; private set; }

            public CyMuxBox Termout0 { get; private set; }

            public CyMuxBox Termout1 { get; private set; }

            public CyDictionary<string, CyMuxBox> TermoutDiode { get; private set; }

            #endregion

            #region Members

            public override void AddBox(CyBox box)
            {
                DMA = box;
                return;
            }

            /// <summary>
            /// The mux kind is the name up to its first '_'; termout muxes whose names contain
            /// "diode" go into TermoutDiode by base name, and other kinds are ignored.
            /// </summary>
            public override void AddSwitchBox(CySwitchBox sb, bool routeSuccess)
            {
                CyMuxBox mux = sb as CyMuxBox;
                int pos = mux.Name.ToString().IndexOf('_');
                string muxName = mux.Name.ToString().Substring(0, pos);

                if(muxName == "drq")
                {
                    Drq = mux;
                }
                else if(muxName == "termin")
                {
                    Termin = mux;
                }
                else if(muxName == "termout0")
                {
                    if(mux.Name.ToString().Contains("diode"))
                    {
                        TermoutDiode.Add((string)mux.BaseName, mux);
                    }
                    else
                    {
                        Termout0 = mux;
                    }
                }
                else if(muxName == "termout1")
                {
                    if(mux.Name.ToString().Contains("diode"))
                    {
                        TermoutDiode.Add((string)mux.BaseName, mux);
                    }
                    else
                    {
                        Termout1 = mux;
                    }
                }
            }

            /// <summary>
            /// A termin terminal uses the position the signal was given by an earlier termin
            /// permute switch (through AssignTerminSignal), so that switch must be applied first.
            /// Clock terminals are accepted as they are; for other terminals the first DMA jack
            /// whose name tag matches receives the signal.
            /// </summary>
            public override bool ApplyTerminal(CySjRouterDb db, CySignal sig, CySjRoutedTerminal term)
            {
                CyPkCompDefDrqCell drq = db.DevDB.MappedDesign.CompDefDrqCell;
                bool retVal = false;
                if(term.Name == drq.Termin.Name)
                {
                    retVal = true;
                    int pos = db.Termin.IndexOf(sig);

                    Termin.Mark(0, pos);
                    // The jack at index NumMJacks is set together with the selected jack pos;
                    // these muxes treat indices below NumMJacks as the selectable side, a pattern
                    // repeated in the other mux handlers.
                    CheckAndSetJack(Termin.GetOwnedJackAt(Termin.SwitchPattern.NumMJacks), sig, db.SuccessfulRoute);
                    CheckAndSetJack(Termin.GetOwnedJackAt(pos), sig, db.SuccessfulRoute);
                }
                else if(term.Name == "clock")
                {
                    retVal = true;
                }
                else
                {
                    //Search for connection jack..

                    for (int i = 0; i < DMA.OwnedJackCount; i++)
                    {
                        CyJack jack = DMA.GetOwnedJackAt(i);
                        //Search tree names are generic..
                        if (jack.NameTag == term.Name)
                        {
                            CheckAndSetJack(jack, sig, db.SuccessfulRoute);
                            retVal = true;
                            break;
                        }
                    }
                }

                return retVal;
            }

            /// <summary>
            /// Dispatches on the '_' parts of the first to-path element: a termin permute records
            /// the signal at its position in the shared termin vector, termout paths are accepted,
            /// idmux selects an input on the drq mux, and DSI termout paths set the termout and
            /// diode muxes. Clock and any other switches are accepted without effect.
            /// </summary>
            public override bool ApplySwitch(CySjRouterDb db, CySignal sig, CySjRoutedSwitch sw)
            {
                bool retVal = false;

                CyPkCompDefDrqCell drq = db.DevDB.MappedDesign.CompDefDrqCell;

                //We HAVE to do to path search as there is drq muxes that are not connected to any Dma...
                string[] path = sw.ToPath[0].Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
                if (path[path.Length - 1] == "permute")
                {
                    int pos = sw.To.IndexOf('_');
                    int id = Int32.Parse(sw.To.Substring(pos + 1));
                    // Only termin permutes are recorded; other permutes leave the result false.
                    if (path[1] == drq.Termin.Name)
                    {
                        retVal = true;
                        db.AssignTerminSignal(sig, id);
                    }
                }
                else if (path[1].StartsWith("termout"))
                {
                    retVal = true;
                }
                else if (path[1] == "idmux")
                {
                    retVal = true;
                    int muxPos = sw.To.IndexOf('_');
                    int mux = Int32.Parse(sw.To.Substring(muxPos + 1));
                    Drq.Mark(0, mux);
                    CheckAndSetJack(Drq.GetOwnedJackAt(Drq.SwitchPattern.NumMJacks), sig, db.SuccessfulRoute);
                    CheckAndSetJack(Drq.GetOwnedJackAt(mux), sig, db.SuccessfulRoute);
                }
                else if (sw.ToPath[0].StartsWith("dma_dsi_termout"))
                {

                    // For DSI termout paths the DRQ id is the last part of the first from-path
                    // element; a switch for another DRQ is forwarded to that DRQ's item found
                    // through LocateObject, and fails if none exists.
                    path = sw.FromPath[0].Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
                    int id = Int32.Parse(path[path.Length - 1]);
                    if (id != (DMA as CyPkDrqBox).Location.DrqId)
                    {
                        CySjRouterDbItem item = db.LocateObject(sw.FromPath[0]);
                        if (item != null)
                        {
                            retVal = item.ApplySwitch(db, sig, sw);
                        }
                        else
                        {
                            retVal = false;
                        }

                    }
                    else
                    {
                        // The termout mux comes from the from-path's second part ("termout1" picks
                        // Termout1, anything else Termout0), and the source number from the last
                        // part of the switch's source pin.
                        CyMuxBox mux = Termout0;
                        string termOut = path[1];
                        if (path[1] == "termout1")
                        {
                            mux = Termout1;
                        }
                        path = sw.From.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
                        id = Int32.Parse(path[path.Length - 1]);
                        mux.Mark(id, 0);
                        CheckAndSetJack(mux.GetOwnedJackAt(mux.SwitchPattern.NumMJacks + id), sig, db.SuccessfulRoute);
                        CheckAndSetJack(mux.GetOwnedJackAt(0), sig, db.SuccessfulRoute);

                        // With termout "termout0", DRQ id 2 and source 1 the key is
                        // "termout0_2_diode_1"; the diode mux is set only when one with that base
                        // name was added.
                        string key = "" + termOut + "_" + (DMA as CyPkDrqBox).Location.DrqId + "_diode_" + id;

                        CyMuxBox diode;
                        if (TermoutDiode.TryGetValue(key, out diode))
                        {
                            diode.Mark(0, 0);
                            CheckAndSetJack(diode.GetOwnedJackAt(mux.SwitchPattern.NumMJacks), sig, db.SuccessfulRoute);
                            CheckAndSetJack(diode.GetOwnedJackAt(0), sig, db.SuccessfulRoute);
                        }

                        retVal = true;
                    }
                }
                else if (sw.To == "clock")
                {
                    retVal = true;
                }
                else
                {
                    retVal = true;
                }

                return retVal;
            }

            #endregion
        }

        /// <summary>
        /// Holds the interrupt box and its id mux; every terminal is accepted without a jack, and
        /// only idmux, clock and interrupt-pin switches succeed.
        /// </summary>
        private class CySjRouterDbInterrupt : CySjRouterDb.CySjRouterDbItem
        {
            CyBox m_int;
            CyMuxBox m_irq;

            public CySjRouterDbInterrupt()
            {
                m_int = null;
                m_irq = null;
            }

            #region Properties

            public CyMuxBox Irq
            {
                get { return m_irq; }
                set { m_irq = value; }
            }

            #endregion

            #region Members

            public override void AddBox(CyBox box)
            {
                m_int = box;
                return;
            }

            /// <summary>
            /// The irq mux is stored as a CyMuxBox; a switch box of another type leaves Irq null.
            /// </summary>
            public override void AddSwitchBox(CySwitchBox sb, bool routeSuccess)
            {
                CyMuxBox mux = sb as CyMuxBox;
                Irq = mux;
            }

            public override bool ApplyTerminal(CySjRouterDb db, CySignal sig, CySjRoutedTerminal term)
            {
                return true;
            }

            public override bool ApplySwitch(CySjRouterDb db, CySignal sig, CySjRoutedSwitch sw)
            {
                bool retVal = false;

                // The id mux is recognised by "idmux" as the second '_' part of the first to-path
                // element; its selected input is the number after the first '_' in the target,
                // marked and set together with the jack at NumMJacks.
                string[] path = sw.ToPath[0].Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);

                if (path[1] == "idmux")
                {
                    int pos = sw.To.IndexOf('_');
                    int mux = Int32.Parse(sw.To.Substring(pos + 1));
                    Irq.Mark(0, mux);
                    CheckAndSetJack(Irq.GetOwnedJackAt(Irq.SwitchPattern.NumMJacks), sig, db.SuccessfulRoute);
                    CheckAndSetJack(Irq.GetOwnedJackAt(mux), sig, db.SuccessfulRoute);
                    retVal = true;
                }
                else if (sw.To == "clock" || sw.To == db.DevDB.MappedDesign.CompDefInterruptCell.Interrupt.Name)
                {
                    retVal = true;
                }
                else
                {
                    retVal = false;
                }

                return retVal;
            }

            #endregion
        }

        /// <summary>
        /// One item per real IO port: pin boxes by IoId, output and output-enable muxes by pin, six
        /// clock/reset muxes, signals recorded on the inputs1, inputs2 and enables mux slots, and
        /// per-signal clock, clock-enable and reset sources. Slots and sources are written by one
        /// switch and read by a later switch of the same signal.
        /// </summary>
        private class CySjRouterDbIOPort : CySjRouterDb.CySjRouterDbItem
        {
            #region variables
            CyVector<CyBox> m_io;
            CyVector<CyMuxBox> m_oemux;
            //We always expect these muxes to be used, when they are used d# will be searched...
            CyVector<CyMuxBox> m_outmux;

            /// <summary>
            /// Signals on the input and enable mux slots, filled by the last three branches of
            /// ApplySwitch and looked up when an output or output-enable mux is applied.
            /// </summary>
            CyVector<CySignal> m_inputs1;
            CyVector<CySignal> m_inputs2;
            CyVector<CySignal> m_enables;

            CyMuxBox m_inClockMux;
            CyMuxBox m_inClockEnMux;
            CyMuxBox m_inResetMux;
            CyMuxBox m_outClockMux;
            CyMuxBox m_outClockEnMux;
            CyMuxBox m_outResetMux;

            /// <summary>
            /// Clock, clock-enable and reset sources recorded when a signal enters the port's
            /// clock, enable or reset mux, and read when it leaves that mux.
            /// </summary>
            CyDictionary<CySignal, CyM0S8IOPort.PortAdapterClockSource> m_clockIoMuxMap;
            CyDictionary<CySignal, CyM0S8IOPort.PortAdapterClockEnableSource> m_clockEnMuxMap;
            CyDictionary<CySignal, CyM0S8IOPort.PortAdapterClockEnableSource> m_resetIoMuxMap;
            #endregion

            public CySjRouterDbIOPort()
            {
                m_io = new CyVector<CyBox>();
                m_oemux = new CyVector<CyMuxBox>();
                m_outmux = new CyVector<CyMuxBox>();
                m_inputs1 = new CyVector<CySignal>();
                m_inputs2 = new CyVector<CySignal>();
                m_enables = new CyVector<CySignal>();
                m_clockIoMuxMap = new CyDictionary<CySignal, CyM0S8IOPort.PortAdapterClockSource>();
                m_clockEnMuxMap = new CyDictionary<CySignal, CyM0S8IOPort.PortAdapterClockEnableSource>();
                m_resetIoMuxMap = new CyDictionary<CySignal, CyM0S8IOPort.PortAdapterClockEnableSource>();
            }

            #region Properties

            private CyVector<CyBox> IO
            {
                get { return m_io; }
            }

            private CyVector<CyMuxBox> OEMux
            {
                get { return m_oemux; }
            }

            private CyVector<CyMuxBox> OutMux
            {
                get { return m_outmux; }
            }

            private CyVector<CySignal> Inputs1
            {
                get { return m_inputs1; }
            }

            private CyVector<CySignal> Inputs2
            {
                get { return m_inputs2; }
            }

            private CyVector<CySignal> Enables
            {
                get { return m_enables; }
            }

            private CyMuxBox InClockMux
            {
                get { return m_inClockMux; }
            }

            private CyMuxBox InClockEnableMux
            {
                get { return m_inClockEnMux; }
            }

            private CyMuxBox InResetMux
            {
                get { return m_inResetMux; }
            }

            private CyMuxBox OutClockMux
            {
                get { return m_outClockMux; }
            }

            private CyMuxBox OutClockEnableMux
            {
                get { return m_outClockEnMux; }
            }

            private CyMuxBox OutResetMux
            {
                get { return m_outResetMux; }
            }

            #endregion

            #region Members

            /// <summary>
            /// Pins are stored by IoId, growing the vector as needed; non-IO boxes are ignored.
            /// </summary>
            public override void AddBox(CyBox box)
            {
                CyPkIOBox io = box as CyPkIOBox;

                if (io != null)
                {
                    int pos = io.Location.IoId;
                    if (pos > IO.MaxIndex)
                    {
                        IO.SetSize(pos + 1);
                    }
                    IO[pos] = box;
                }
            }

            /// <summary>
            /// Names are read as "&lt;kind&gt;_&lt;num&gt;_...": "O_3_x" stores OutMux[3] and
            /// "OE_1_x" stores OEMux[1]. The number is parsed for every kind, so a name without two
            /// underscores or with a non-numeric number throws even for the clock muxes.
            /// </summary>
            public override void AddSwitchBox(CySwitchBox sb,bool routeSuccess)
            {
                CyMuxBox mux = sb as CyMuxBox;
                int pos = mux.Name.ToString().IndexOf('_');
                int pos2 = mux.Name.ToString().IndexOf('_', pos + 1);
                string ioname = mux.Name.ToString().Substring(0, pos);
                string id = mux.Name.ToString().Substring(pos + 1, pos2 - (pos + 1));
                int num = Int32.Parse(id);
                switch (ioname)
                {
                    case "O":

                        if (num > OutMux.MaxIndex)
                        {
                            OutMux.SetSize(num + 1);
                        }
                        OutMux[num] = mux;
                        break;

                    case "OE":
                        if (num > OEMux.MaxIndex)
                        {
                            OEMux.SetSize(num + 1);
                        }
                        OEMux[num] = mux;
                        break;

                    case "inClock":
                        m_inClockMux = mux;
                        break;

                    case "inClockEnable":
                        m_inClockEnMux = mux;
                        break;

                    case "inReset":
                        m_inResetMux = mux;
                        break;

                    case "outClock":
                        m_outClockMux = mux;
                        break;

                    case "outClockEnable":
                        m_outClockEnMux = mux;
                        break;

                    case "outReset":
                        m_outResetMux = mux;
                        break;

                }

            }

            public override bool ApplyTerminal(CySjRouterDb db, CySignal sig, CySjRoutedTerminal term)
            {
                bool retVal = false;

                CyBox port = null;

                int i = term.InstancePath.Length;
                int pinId = -1;
                // The path is scanned from its last element down to index 1 for the first
                // "pin<n>", and IO[n] is used; index 0 is never checked, and an empty IO slot lets
                // the scan go on to earlier elements.
                while (i > 1 && port == null)
                {
                    --i; //last one is the io name of the device...

                    if (term.InstancePath[i].StartsWith("pin"))
                    {
                        pinId = Int32.Parse(term.InstancePath[i].Substring("pin".Length));
                        port = IO[pinId];
                    }
                }

                if (port != null)
                {
                    CyPkCompDefIOCell compIO = db.DevDB.MappedDesign.CompDefIOCell;

                    string addOn = null;
                    // The three tests are independent, so when a name matches more than one the
                    // last wins; every pin jack whose name tag starts with the chosen prefix then
                    // receives the signal.
                    if (term.Name == compIO.FB.Name)
                    {
                        addOn = "output";
                    }
                    if (term.Name == compIO.Oe.Name)
                    {
                        addOn = "control";
                    }
                    if (term.Name.Contains(compIO.Input.Name))
                    {
                        addOn = "input";
                    }
                    if (term.Name == "clock")
                    {
                        retVal = true;
                    }

                    if (term.Name == "in_clock"
                        || term.Name == "in_clock_en"
                        || term.Name == "in_reset"
                        || term.Name == "out_clock"
                        || term.Name == "out_clock_en"
                        || term.Name == "out_reset")
                    {
                        retVal = true;
                    }
                    if (term.Name == "pa_out")
                    {
                        retVal = true;
                    }

                    if (addOn != null)
                    {
                        i = 0;
                        for (; i < port.OwnedJackCount; i++)
                        {
                            CyJack jack = port.GetOwnedJackAt(i);
                            if (jack.NameTag.StartsWith(addOn))
                            {
                                CheckAndSetJack(jack, sig, db.SuccessfulRoute);
                                retVal = true;
                            }
                        }
                    }
                }
                else if (term.Fullname.Contains(":smartio."))
                {
                    // Terminals of a smart IO path with no pin are accepted without a jack.
                    retVal = true;
                }

                return retVal;
            }

            /// <summary>
            /// Function to strip off a limit suffix so the edge checks don't need to constantly change
            /// </summary>
            /// <param name="name">name of port to strip limit off of.</param>
            /// <returns>name with ending limit stripped off.</returns>
            private static string StripLimitSuffix(string name)
            {
                // For example "clk_in_limit" becomes "clk_in"; names without the suffix are
                // returned as they are.
                if (!name.EndsWith("_limit"))
                {
                    return name;
                }
                return CyString.RemoveFromEnd(name, "_limit".Length);
            }

            /// <summary>
            /// The branches run in a fixed order: internal limit links, then switches into the
            /// clock, enable and reset muxes (which record a source for the signal), then switches
            /// out of those muxes (which read it), then smart IO and HSIOM pass-throughs, pin
            /// inputs, output enables, clocks, and finally the inputs and enables mux slots. A
            /// signal's switch into one of these muxes must be applied before its switch out of it.
            /// </summary>
            public override bool ApplySwitch(CySjRouterDb db, CySignal sig, CySjRoutedSwitch sw)
            {
                bool retVal = false;
                int offset;
                string partOneTo = StripLimitSuffix(sw.To);
                string partOneFrom = StripLimitSuffix(sw.From);
                // A link from "x" to "x_limit" is accepted with nothing set.
                if (sw.To == sw.From + "_limit")
                {
                    retVal = true; ;  // skip search for internal limit connections
                }
                else if (StripLimitSuffix(sw.ToPath[0]).EndsWith("_clock_io_mux"))
                {
                    CyM0S8IOPort.PortAdapterClockSource src;
                    switch (partOneTo)
                    {
                        case "clktree_input_0":
                            src = CyM0S8IOPort.PortAdapterClockSource.DCLK_0;
                            break;
                        case "clktree_input_1":
                            src = CyM0S8IOPort.PortAdapterClockSource.DCLK_1;
                            break;
                        case "clktree_input_2":
                            src = CyM0S8IOPort.PortAdapterClockSource.DCLK_2;
                            break;
                        case "clktree_input_3":
                            src = CyM0S8IOPort.PortAdapterClockSource.DCLK_3;
                            break;
                        case "clktree_input_4":
                            src = CyM0S8IOPort.PortAdapterClockSource.DCLK_4;
                            break;
                        case "clktree_input_5":
                            src = CyM0S8IOPort.PortAdapterClockSource.DCLK_5;
                            break;
                        case "clktree_input_6":
                            src = CyM0S8IOPort.PortAdapterClockSource.DCLK_6;
                            break;
                        case "clktree_input_7":
                            src = CyM0S8IOPort.PortAdapterClockSource.DCLK_7;
                            break;
                        case "hfclk":
                            src = CyM0S8IOPort.PortAdapterClockSource.HF_CLK;
                            break;
                        default:
                            // Names not listed are read by suffix: "__pin_rc" gives PIN_RC,
                            // "_out_p_4", "_out_p_5" and "_out_p_6" give DSI_0, DSI_1 and DSI_2,
                            // so "udb_out_p_5" gives DSI_1, and any other name falls back to
                            // HF_CLK.
                            if (partOneTo.EndsWith("__pin_rc"))
                            {
                                src = CyM0S8IOPort.PortAdapterClockSource.PIN_RC;
                                break;
                            }
                            if (partOneTo.EndsWith("_out_p_4"))
                            {
                                src = CyM0S8IOPort.PortAdapterClockSource.DSI_0;
                            }
                            else if (partOneTo.EndsWith("_out_p_5"))
                            {
                                src = CyM0S8IOPort.PortAdapterClockSource.DSI_1;
                            }
                            else if (partOneTo.EndsWith("_out_p_6"))
                            {
                                src = CyM0S8IOPort.PortAdapterClockSource.DSI_2;
                            }
                            else
                            {
                                src = CyM0S8IOPort.PortAdapterClockSource.HF_CLK;
                            }
                            break;
                    }

                    // Stored per signal, so a later switch of the same signal into this mux
                    // replaces the source.
                    m_clockIoMuxMap[sig] = src;
                    retVal = true;
                }
                else if (sw.ToPath[0].EndsWith("_clock_en_mux"))
                {
                    CyM0S8IOPort.PortAdapterClockEnableSource src;

                    // Same suffix mapping as for the clock mux, but an unmatched name falls back
                    // to PIN_RC.
                    if (partOneTo.EndsWith("__pin_rc"))
                    {
                        src = CyM0S8IOPort.PortAdapterClockEnableSource.PIN_RC;
                    }
                    else if (partOneTo.EndsWith("_out_p_4"))
                    {
                        src = CyM0S8IOPort.PortAdapterClockEnableSource.DSI_0;
                    }
                    else if (partOneTo.EndsWith("_out_p_5"))
                    {
                        src = CyM0S8IOPort.PortAdapterClockEnableSource.DSI_1;
                    }
                    else if (partOneTo.EndsWith("_out_p_6"))
                    {
                        src = CyM0S8IOPort.PortAdapterClockEnableSource.DSI_2;
                    }
                    else
                    {
                        src = CyM0S8IOPort.PortAdapterClockEnableSource.PIN_RC;
                    }

                    m_clockEnMuxMap[sig] = src;
                    retVal = true;
                }
                else if (sw.ToPath[0].EndsWith("_reset_io_mux"))
                {
                    CyM0S8IOPort.PortAdapterClockEnableSource src;

                    if (partOneTo.EndsWith("__pin_rc"))
                    {
                        src = CyM0S8IOPort.PortAdapterClockEnableSource.PIN_RC;
                    }
                    else if (partOneTo.EndsWith("_out_p_4"))
                    {
                        src = CyM0S8IOPort.PortAdapterClockEnableSource.DSI_0;
                    }
                    else if (partOneTo.EndsWith("_out_p_5"))
                    {
                        src = CyM0S8IOPort.PortAdapterClockEnableSource.DSI_1;
                    }
                    else if (partOneTo.EndsWith("_out_p_6"))
                    {
                        src = CyM0S8IOPort.PortAdapterClockEnableSource.DSI_2;
                    }
                    else
                    {
                        src = CyM0S8IOPort.PortAdapterClockEnableSource.PIN_RC;
                    }

                    m_resetIoMuxMap[sig] = src;
                    retVal = true;
                }
                else if (sw.FromPath[0].EndsWith("_clock_io_mux"))
                {
                    // The recorded source, as its enum value, is both the mux selection and the
                    // jack index. A mux is marked only while unset, so the first signal through it
                    // fixes the selection, while the jack is set on every call; a source name
                    // other than the two listed sets nothing but still succeeds.
                    offset = (int)m_clockIoMuxMap[sig];
                    switch (partOneFrom)
                    {
                        case "clk_in":
                            if (!InClockMux.IsSet)
                            {
                                InClockMux.Mark(offset);
                            }
                            CheckAndSetJack(InClockMux.GetOwnedJackAt(offset), sig, db.SuccessfulRoute);
                            break;
                        case "clk_out":
                            if (!OutClockMux.IsSet)
                            {
                                OutClockMux.Mark(offset);
                            }
                            CheckAndSetJack(OutClockMux.GetOwnedJackAt(offset), sig, db.SuccessfulRoute);
                            break;
                    }
                    retVal = true;
                }
                else if (sw.FromPath[0].EndsWith("_clock_en_mux"))
                {
                    // Same rule as the clock mux, using the clock-enable source recorded for this
                    // signal.
                    offset = (int)m_clockEnMuxMap[sig];
                    switch (partOneFrom)
                    {
                        case "clk_en_in":
                            if (!InClockEnableMux.IsSet)
                            {
                                InClockEnableMux.Mark(offset);
                            }
                            CheckAndSetJack(InClockEnableMux.GetOwnedJackAt(offset), sig, db.SuccessfulRoute);
                            break;
                        case "clk_en_out":
                            if (!OutClockEnableMux.IsSet)
                            {
                                OutClockEnableMux.Mark(offset);
                            }
                            CheckAndSetJack(OutClockEnableMux.GetOwnedJackAt(offset), sig, db.SuccessfulRoute);
                            break;
                    }
                        retVal = true;
                }
                else if (sw.FromPath[0].EndsWith("_reset_io_mux"))
                {
                    // Same rule again, using the reset source recorded for this signal.
                    offset = (int)m_resetIoMuxMap[sig];
                    switch (partOneFrom)
                    {
                        case "res_in":
                            if (!InResetMux.IsSet)
                            {
                                InResetMux.Mark(offset);
                            }
                            CheckAndSetJack(InResetMux.GetOwnedJackAt(offset), sig, db.SuccessfulRoute);
                            break;
                        case "res_out":
                            if (!OutResetMux.IsSet)
                            {
                                OutResetMux.Mark(offset);
                            }
                            CheckAndSetJack(OutResetMux.GetOwnedJackAt(offset), sig, db.SuccessfulRoute);
                            break;
                    }
                    retVal = true;
                }
                /*Hack, switch to paths is wrong, switch from paths are right*/
                else if (sw.ToPath[1].StartsWith("smartio_mux_out") || partOneFrom.Equals("smartio_mux_in"))
                {
                    retVal = true;
                }
                else if (partOneFrom.StartsWith("hsiom")
                        && sw.ToPath[1] == "smartio"
                        || (partOneFrom.StartsWith("smartio")
                            && sw.ToPath[1].StartsWith("hsiom")
                            || partOneFrom.StartsWith("fb")
                            && sw.ToPath[1] == "smartio"))
                {
                    // Because && binds tighter than ||, this accepts HSIOM-to-smartio,
                    // smartio-to-HSIOM and fb-to-smartio links.
                    retVal = true;
                }
                else if (sw.ToPath[1].StartsWith("hsiom") || sw.ToPath[1].StartsWith("smartio_mux_in") || sw.To == "pin_input")
                {
                    // len is how many characters of the last to-path element come before the pin
                    // number: 3 for "pin_input", the length of "hsiom_in" or "smartio_mux_in", or
                    // a fixed 9 otherwise. An element "hsiom_in2" gives pin 2.
                    int len;
                    if (sw.To == "pin_input")
                    {
                        len = 3;
                    }
                    else if (sw.ToPath[1].StartsWith("hsiom_in"))
                    {
                        len = "hsiom_in".Length;
                    }
                    else if (sw.ToPath[1].StartsWith("smartio_mux_in"))
                    {
                        len = "smartio_mux_in".Length;
                    }
                    else
                    {
                        len = 9;
                    }

                    int id = Int32.Parse(sw.ToPath[sw.ToPath.Length - 1].Substring(len));
                    if (sw.FromPath.Length > 1 && (sw.FromPath[1] == "inputs1_mux" 
                                                || sw.FromPath[1] == "inputs2_mux"))
                    {
                        // Pins below 4 take the signal's slot from Inputs1, others from Inputs2;
                        // pin 5 with the signal in Inputs2 slot 1 marks OutMux[5] at (0,1). The
                        // matching inputs mux switch must already have been applied.
                        int pos = (id < 4) ? Inputs1.IndexOf(sig) : Inputs2.IndexOf(sig);

                        OutMux[id].Mark(0, pos);
                        CheckAndSetJack(OutMux[id].GetOwnedJackAt(OutMux[id].SwitchPattern.NumMJacks), sig, db.SuccessfulRoute);
                        CheckAndSetJack(OutMux[id].GetOwnedJackAt(pos), sig, db.SuccessfulRoute);
                        retVal = true;
                    }
                    else if((sw.FromPath.Length > 1 && sw.FromPath[1].StartsWith("hsiom"))
                        || (sw.ToPath.Length > 1 && sw.ToPath[1].StartsWith("hsiom")))
                    {
                        // HSIOM links are accepted; when either end is a "fixed" pin the pin's
                        // cell is flagged as using a direct fixed-function connection.
                        retVal = true;
                        if(sw.To.StartsWith("fixed") || partOneFrom.StartsWith("fixed"))
                        {
                            CyPkIOCell cell = (CyPkIOCell)IO[id].CarriedAsCell;
                            if (cell != null)
                            {
                                cell.UsesFFBDirectConnect = true;
                            }
                        }
                    }
                    else if(sw.FromPath.Length == 2 && sw.FromPath[1] == "smartio")
                    {
                        retVal = true;
                    }
                }
                else if (sw.To == "oe")
                {
                    // The pin is the number after the first three characters of the last to-path
                    // element, and the selection is the signal's slot in Enables, recorded by an
                    // earlier enables mux switch.
                    int id = Int32.Parse(sw.ToPath[sw.ToPath.Length - 1].Substring(3));
                    int pos = Enables.IndexOf(sig);

                    OEMux[id].Mark(0, pos);
                    CheckAndSetJack(OEMux[id].GetOwnedJackAt(OEMux[id].SwitchPattern.NumMJacks), sig, db.SuccessfulRoute);
                    CheckAndSetJack(OEMux[id].GetOwnedJackAt(pos), sig, db.SuccessfulRoute);
                    retVal = true;
                }
                else if (sw.To == "clock" 
                         || sw.To == "in_clock" 
                         || sw.To == "out_clock")
                {
                    retVal = true;
                }
                else if (partOneFrom == "pa_out")
                {
                    retVal = true;
                }
                else if (sw.ToPath[1] == "inputs1_mux")
                {
                    // The slot is the number after the first three characters of the target; the
                    // vector grows to slot + 1 and the slot takes the signal, for the output mux
                    // branch above to find later.
                    int id = Int32.Parse(sw.To.Substring(3));
                    if (id > Inputs1.MaxIndex)
                    {
                        Inputs1.SetSize(id + 1);
                    }
                    Inputs1[id] = sig;
                    retVal = true;
                }
                else if (sw.ToPath[1] == "inputs2_mux")
                {
                    int id = Int32.Parse(sw.To.Substring(3));
                    if (id > Inputs2.MaxIndex)
                    {
                        Inputs2.SetSize(id + 1);
                    }
                    Inputs2[id] = sig;
                    retVal = true;
                }
                else if (sw.ToPath[1] == "enables_mux")
                {
                    int id = Int32.Parse(sw.To.Substring(3));
                    if (id > Enables.MaxIndex)
                    {
                        Enables.SetSize(id + 1);
                    }
                    Enables[id] = sig;
                    retVal = true;
                }
                return retVal;
            }

            #endregion
        }

        /// <summary>
        /// Collects the trigger hod muxes and sets one once both halves of a trigger route have
        /// been applied: a switch in a trigger group is remembered, then a switch out of
        /// "out_&lt;n&gt;" from a "tr_group&lt;r&gt;_permute" path picks the mux and uses the
        /// remembered switch's target as its input.
        /// </summary>
        private class CySjRouterDbTriggerMux : CySjRouterDb.CySjRouterDbItem
        {
            //hodmuxes are accessed in a [regionid][row] fashion...
            List<List<CyMuxBox>> Hodmuxes;
            /// <summary>
            /// Last trigger-group switch applied, kept across calls and across signals; each new
            /// one replaces it.
            /// </summary>
            CySjRoutedSwitch m_tempSwitch;

            public CySjRouterDbTriggerMux()
            {
                Hodmuxes = new List<List<CyMuxBox>>();
            }

            #region members

            public override void AddBox(CyBox box)
            {
            }

            public override void AddSwitchBox(CySwitchBox sb, bool routeSuccess)
            {
                CyMuxBox mux = sb as CyMuxBox;
                System.Text.RegularExpressions.Match m;
                // Only names of the form "hodmux_trgrp<g>_tr<r>" are stored: "hodmux_trgrp2_tr5"
                // goes to group 2, row 5, and other names are ignored.
                if ((m = System.Text.RegularExpressions.Regex.Match((string)mux.BaseName, "^hodmux_trgrp(\\d+)_tr(\\d+)$")).Success)
                {
                    int regionId = Int32.Parse(m.Groups[1].Value);
                    int row = Int32.Parse(m.Groups[2].Value);

                    // The outer list grows with empty rows until the group index exists.
                    while (Hodmuxes.Count <= regionId)
                    {
                        Hodmuxes.Add(new List<CyMuxBox>());
                    }

                    List<CyMuxBox> rowVector = Hodmuxes[regionId];

                    if (rowVector.Count <= row)
                    {
                        // The row list is padded with null entries, so with 2 entries and row 4
                        // three are added before slot 4 is set.
                        rowVector.AddRange(new CyMuxBox[row - rowVector.Count + 1]);
                    }

                    rowVector[row] = mux;
                }
            }

            public override bool ApplyTerminal(CySjRouterDb db, CySignal sig, CySjRoutedTerminal term)
            {
                return false;
            }

            public override bool ApplySwitch(CySjRouterDb db, CySignal sig, CySjRoutedSwitch sw)
            {
                bool retVal = false;

                if (sw.ToPath[0].StartsWith("tr_group"))
                {
                    // Internal limit links are accepted without being remembered.
                    if (sw.To == sw.From + "_limit")
                    {
                        retVal = true; ;  // skip search for internal limit connections
                    }
                    else
                    {
                        retVal = true;
                        m_tempSwitch = sw;
                    }
                }
                else
                {
                    System.Text.RegularExpressions.Match hodMatch;
                    // Sources "out_3" and "out_3_limit" both give output 3.
                    if ((hodMatch = System.Text.RegularExpressions.Regex.Match(sw.From, "^out_(\\d+)(_limit)?$")).Success)
                    {
                        System.Text.RegularExpressions.Match permuteMatch;
                        if ((permuteMatch = System.Text.RegularExpressions.Regex.Match(sw.FromPath[0], "^tr_group(\\d+)_permute$")).Success)
                        {
                            // The group number from the permute path indexes the outer list and
                            // the out number the inner one.
                            int row = Int32.Parse(permuteMatch.Groups[1].Value);
                            int output = Int32.Parse(hodMatch.Groups[1].Value);
                            CyMuxBox mux = Hodmuxes[row][output];

                            // The mux's output jack sits at index NumInputs and is set even when
                            // no trigger-group switch has been remembered.
                            CheckAndSetJack(mux.GetOwnedJackAt(mux.NumInputs), sig, db.SuccessfulRoute);
                            if (m_tempSwitch != null)
                            {
                                int input = Int32.Parse(m_tempSwitch.To.Substring(3));
                                mux.Mark(input);
                                CheckAndSetJack(mux.GetOwnedJackAt(input), sig, db.SuccessfulRoute);
                            }
                            // Succeeds only when a trigger-group switch was remembered earlier;
                            // its target's number after three characters is the marked input.
                            retVal = !(null == m_tempSwitch);
                        }
                    }
                }

                return retVal;
            }

            #endregion
        }

        /// <summary>
        /// Uses a p4 search path that also uses some unique hsiom search paths...
        /// Each drq is addressed the same now, thus each one must be explicitly saved...
        /// </summary>
        private class CySjRouterDbDMAP4 : CySjRouterDb.CySjRouterDbItem
        {
            /// <summary>
            /// DRQ boxes keyed by the number after the last '_' of their base names, so "drq_3" is
            /// box 3; a second box with the same number makes Dictionary.Add throw
            /// ArgumentException.
            /// </summary>
            public Dictionary<int, CyBox> DmaBoxes { get; private set; }
            
            public CySjRouterDbDMAP4()
            {
                DmaBoxes = new Dictionary<int, CyBox>();
            }

            /// <summary>
            /// Utilizes the base name to find the index of the dma...
            /// </summary>
            public override void AddBox(CyBox box)
            {
                string baseName = box.BaseName.ToString();
                baseName = baseName.Substring(baseName.LastIndexOf('_') + 1);
                int index = Int32.Parse(baseName);
                DmaBoxes.Add(index, box);
            }

            public override void AddSwitchBox(CySwitchBox sb, bool routeSuccess)
            {
            }

            public override bool ApplyTerminal(CySjRouterDb db, CySignal sig, CySjRoutedTerminal term)
            {
                bool retVal = false;
                // The box index is the number after the last '_' of the outermost instance, so
                // "drqcell_2" uses box 2; the first jack whose name tag matches the terminal
                // receives the signal. A missing index throws KeyNotFoundException.
                int dmaIndex = Int32.Parse(term.InstancePath[0].Substring(term.InstancePath[0].LastIndexOf('_') + 1));
                CyBox dma = DmaBoxes[dmaIndex];

                for (int i = 0; i < dma.OwnedJackCount; i++)
                {
                    CyJack jack = dma.GetOwnedJackAt(i);
                    //Search tree names are generic..
                    if (jack.NameTag == term.Name)
                    {
                        CheckAndSetJack(jack, sig, db.SuccessfulRoute);
                        retVal = true;
                        break;
                    }
                }
                return retVal;
            }

            /// <summary>
            /// Switches on this item are never handled.
            /// </summary>
            public override bool ApplySwitch(CySjRouterDb db, CySignal sig, CySjRoutedSwitch sw)
            {
                return false;
            }
        }

        /// <summary>
        /// This deals with the main ffb switchbox and all fde hcmuxes...
        /// </summary>
        private class CySjRouterDbFFB : CySjRouterDb.CySjRouterDbItem
        {
            /// <summary>
            /// The block box, set by AddBox; items of this type are created only in MapFFBBox,
            /// which adds the box right away, so it is set before any switch box arrives.
            /// </summary>
            private CyPkFixedFunctionBlockBox m_ffb;
            
            //This is a [to_path][mux], this has to support generic muxes for the search path, thus we just search for a unique to path (mux name) and use the from path to place the function
            internal CyDictionary<string, CyMuxBox> m_muxLookup;
            //[signal][permuteIndex]
            internal CyDictionary<CySignal, int> m_permuteInputMap;
            //[signal][permuteIndex]
            internal CyDictionary<CySignal, int> m_genClkPermuteMap;
            //[signal][permuteIndex]
            internal CyDictionary<CySignal, int> m_dClkPermuteMap;
            //[muxIn]
            int m_muxInput;

            /// <summary>
            /// Each item starts with no box and empty maps; the permute and clock maps fill only as
            /// switches for a signal are applied.
            /// </summary>
            public CySjRouterDbFFB()
            {
                m_ffb = null;
                m_muxLookup = new CyDictionary<string, CyMuxBox>();
                m_permuteInputMap = new CyDictionary<CySignal, int>();
                m_genClkPermuteMap = new CyDictionary<CySignal, int>();
                m_dClkPermuteMap = new CyDictionary<CySignal, int>();
            }

            #region Properties

            public CyPkFixedFunctionBlockBox FFB
            {
                get { return m_ffb; }
                set { m_ffb = value; }
            }

            #endregion

            #region Members

            /// <summary>
            /// TCPWM muxes are stored under the text after the last '_' of their base names,
            /// pass-block muxes under the text after the first '_'; the first mux for a key is kept
            /// and later ones are ignored, and other block types store nothing.
            /// </summary>
            public override void AddSwitchBox(CySwitchBox sb, bool routeSuccess)
            {
                string baseName = (string)sb.BaseName;
                switch (FFB.Location.BlkType)
                {
                    case CyPkFFBLocation.FFBType.TCPWM:
                        {
                            int pos = baseName.LastIndexOf('_');
                            baseName = baseName.Substring(pos + 1);
                            if (m_muxLookup.ContainsKey(baseName))
                            {
                                break;
                            }

                            m_muxLookup.Add(baseName, sb as CyMuxBox);
                        }
                    break;
                    case CyPkFFBLocation.FFBType.PASSBLOCK:
                    {
                        baseName = baseName.Substring(baseName.IndexOf('_') + 1);
                        if (m_muxLookup.ContainsKey(baseName))
                        {
                            break;
                        }

                        m_muxLookup.Add(baseName, sb as CyMuxBox);
                    }
                    break;
                }
            }

            public override void AddBox(CyBox box)
            {
                FFB = box as CyPkFixedFunctionBlockBox;
            }

            public override bool ApplyTerminal(CySjRouterDb db, CySignal sig, CySjRoutedTerminal term)
            {
                bool retVal = false;

                // Timer outputs are accepted without setting a jack.
                if (FFB.Location.BlkType == CyPkFFBLocation.FFBType.Timer && term.Direction == CyDirection.Out)
                {
                    return true;
                }

                
                // Clock generator outputs look up the generator index recorded by an earlier
                // generator-clock permute switch and read that mux; if its input is DSI or
                // synchronised DSI, the jack "bot_dsi_in<n>" or "top_dsi_in<n>" receives the
                // signal, the side chosen by the flag ApplySwitch stored with SetMux, so index 2
                // on the bottom gives "bot_dsi_in2".
                if(FFB.Location.BlkType == CyPkFFBLocation.FFBType.CLK_GEN && term.Direction == CyDirection.Out)
                {
                    CyPkChip chip = db.DevDB.MappedDesign.Chip;
                    CyPkFixedFunctionBlockBox clockGen =  chip.GetFFBAt(CyPkFFBLocation.FFBType.CLK_GEN, 0);

                    CyM0S8ClockGenBlockCell clockGenCell = clockGen.CarriedAsCell as CyM0S8ClockGenBlockCell;

                    int genIndex = m_genClkPermuteMap[sig];
                    CyPair<bool,CyM0S8ClockGenBlockCell.MuxInput> mux = clockGenCell.GetMux(genIndex);
                    //Is an Assert if routing didn't route this to the DSI port correctly...
                    if(mux.Second == CyM0S8ClockGenBlockCell.MuxInput.DSI
                        || mux.Second == CyM0S8ClockGenBlockCell.MuxInput.DSI_SYNC)
                    {
                        string dsiPort = mux.First ? "bot" : "top";
                        dsiPort += "_dsi_in" + genIndex;
                        
                        for (int i = 0; i < m_ffb.OwnedJackCount; i++)
                        {
                            CyJack jack = m_ffb.GetOwnedJackAt(i);
                            //Search tree names are generic..
                            if (jack.NameTag == dsiPort)
                            {
                                CheckAndSetJack(jack, sig, db.SuccessfulRoute);
                                return true;
                            }
                        }
                    }
                }
                
                string tJackName = null;
                // A name ending in a number is also tried in indexed forms: "count_2" gives
                // "count[2]" for the jack search and "count<2>" for the DSI lookup, with the plain
                // name as a fallback for the lookup.
                string[] parts = term.Name.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
                int pos;
                CyDSILocation dsiLoc;
                if (Int32.TryParse(parts[parts.Length - 1], out pos))
                {
                    tJackName = String.Join("_", parts, 0, parts.Length - 1) + "[" + pos + "]";
                    string tJackName2 = String.Join("_", parts, 0, parts.Length - 1) + "<" + pos + ">";
                    dsiLoc = db.DevDB.MappedDesign.Chip.Params.LocationOnDSI(m_ffb, tJackName2);
                    if (dsiLoc == null)
                    {
                        dsiLoc = db.DevDB.MappedDesign.Chip.Params.LocationOnDSI(m_ffb, term.Name);
                    }
                }
                else
                {
                    dsiLoc = db.DevDB.MappedDesign.Chip.Params.LocationOnDSI(m_ffb, term.Name);

                }
                
                // Terminals with no DSI location are accepted with no jack set.
                if (dsiLoc == null)
                {
                    retVal = true;
                }
                else
                {
                    for (int i = 0; i < m_ffb.OwnedJackCount; i++)
                    {
                        CyJack jack = m_ffb.GetOwnedJackAt(i);
                        //Search tree names are generic..
                        if (jack.NameTag == term.Name || jack.NameTag == tJackName)
                        {
                            CheckAndSetJack(jack, sig, db.SuccessfulRoute);
                            retVal=true;
                            break;
                        }
                    }
                    
                    // Global digital clocks are accepted even when no jack matched.
                    if(sig.IsGlobalClock && !sig.IsAnalogClock)
                    {
                        retVal = true;
                    }
                }
                
                return retVal;
            }

            public override bool ApplySwitch(CySjRouterDb db, CySignal sig, CySjRoutedSwitch sw)
            {
                // Starts as true, so block types not handled below, and handled branches that set
                // nothing, report success; only a pass-block switch of neither kind or a missing
                // pass item gives false.
                bool retVal = true;

                if (FFB.Location.BlkType == CyPkFFBLocation.FFBType.Timer)
                {
                    retVal = true;
                    // Timer switches into "in..." pins set the first jack with a matching name
                    // tag.
                    if (sw.To.StartsWith("in"))
                    {
                        for (int i = 0; i < m_ffb.OwnedJackCount; i++)
                        {
                            CyJack jack = m_ffb.GetOwnedJackAt(i);
                            //Search tree names are generic..
                            if (jack.NameTag == sw.To)
                            {
                                CheckAndSetJack(jack, sig, db.SuccessfulRoute);
                                retVal = true;
                                break;
                            }
                        }
                    }
                }
                else if (FFB.Location.BlkType == CyPkFFBLocation.FFBType.TCPWM)
                {
                    retVal = true;
                    // A TCPWM target "tr_in<3>" splits on angle brackets into ["tr_in", "3"] and
                    // records permute index 3 for the signal; the later switch into the TCPWM's
                    // mux uses that index as its selection.
                    if (sw.To.StartsWith("tr_in"))
                    {
                        string[] parts = sw.To.Split(new char[] { '<', '>' }, StringSplitOptions.RemoveEmptyEntries);
                        int perm = Int32.Parse(parts[1]);
                        m_permuteInputMap.Add(sig, perm);
                        // For a direct HSIOM "fixed" source, the source pin's cell is flagged;
                        // when the source is a smart IO cell, the pin feeding its matching GPIO
                        // input is flagged instead.
                        if (sw.FromPath.Length > 1 && sw.FromPath[1].StartsWith("hsiom") && sw.From.StartsWith("fixed"))
                        {
                            CyPkIOCell ioCell;
                            if ((ioCell = sig.Source.Comp as CyPkIOCell) != null)
                            {
                                ioCell.UsesFFBDirectConnect = true;
                            }
                            else
                            {
                                ICyPkSmartIOCell smartIOCell;
                                if ((smartIOCell = sig.Source.Comp as ICyPkSmartIOCell) != null)
                                {
                                    int index = CyP4CompDefSmartIoCell.GetIoIndexFromPortName((string)sig.Source.Name);
                                    if (index >= 0)
                                    {
                                        ioCell = smartIOCell.GetGpioIn(index).Source.Comp as CyPkIOCell;
                                        if (ioCell != null)
                                        {
                                            ioCell.UsesFFBDirectConnect = true;
                                        }
                                    }
                                }
                            }
                        }
                   }
                    else
                    {
                        // The mux is found by the target's text after the last '_' and selected at
                        // the index recorded for this signal, so the tr_in switch must be applied
                        // first; targets with no stored mux change nothing.
                        int pos = sw.To.LastIndexOf('_');
                        string baseName = sw.To.Substring(pos + 1);

                        if (m_muxLookup.ContainsKey(baseName))
                        {
                            CyMuxBox mux = m_muxLookup[baseName];

                            pos = m_permuteInputMap[sig];

                            mux.Mark(0, pos);
                            CheckAndSetJack(mux.GetOwnedJackAt(pos), sig, db.SuccessfulRoute);
                            CheckAndSetJack(mux.GetOwnedJackAt(mux.SwitchPattern.NumMJacks), sig, db.SuccessfulRoute);
                        }
                    }
                }
                else if (FFB.Location.BlkType == CyPkFFBLocation.FFBType.CLK_GEN)
                {
                    retVal = true;

                    // The clock block and clock generator are always taken at index 0 on the chip.
                    CyPkChip chip = db.DevDB.MappedDesign.Chip;

                    CyPkFixedFunctionBlockBox clockBlk = chip.GetFFBAt(CyPkFFBLocation.FFBType.CLK_BLOCK, 0);
                    CyM0S8ClockBlockCell clock = clockBlk.CarriedAsCell as CyM0S8ClockBlockCell;

                    CyPkFixedFunctionBlockBox clockGen = chip.GetFFBAt(CyPkFFBLocation.FFBType.CLK_GEN, 0);
                    CyM0S8ClockGenBlockCell clockGenCell = clockGen.CarriedAsCell as CyM0S8ClockGenBlockCell;

                    // A dclk permute switch records the dclk index after the last '_' of the
                    // target; a non-numeric suffix records nothing.
                    if (sw.ToPath[0] == "dclk_permute")
                    {
                        int pos = sw.To.LastIndexOf('_');
                        string baseName = sw.To.Substring(pos + 1);
                        if (Int32.TryParse(baseName, out pos))
                        {
                            m_dClkPermuteMap.Add(sig, pos);
                        }
                    }
                    else if (sw.ToPath[0].StartsWith("clkgen_tree_sel"))
                    {
                        // The tree-select number is the suffix of the first to-path element; the
                        // target picks the input: "dclk_in" selects DCLK and passes the recorded
                        // dclk index to the clock block, "pin_rc_in_bot" and "pin_rc_in_top"
                        // select PA, and a DSI switch selects DSI, bottom when its name holds
                        // "side=bottom".
                        int pos = sw.ToPath[0].LastIndexOf('_');
                        string baseName = sw.ToPath[0].Substring(pos + 1);
                        if (Int32.TryParse(baseName, out pos))
                        {
                            if (sw.To == "dclk_in")
                            {
                                clockGenCell.SetMux(pos, true, CyM0S8ClockGenBlockCell.MuxInput.DCLK);
                                int dclkPos = m_dClkPermuteMap[sig];
                                clock.ApplyRouterChosenClock(pos, dclkPos, sig);
                            }
                            else if (sw.To == "pin_rc_in_bot")
                            {
                                clockGenCell.SetMux(pos, true, CyM0S8ClockGenBlockCell.MuxInput.PA);
                            }
                            else if (sw.To == "pin_rc_in_top")
                            {
                                clockGenCell.SetMux(pos, false, CyM0S8ClockGenBlockCell.MuxInput.PA);
                            }
                            else if (sw.To.StartsWith("dsiswitch"))
                            {
                                if (sw.To.Contains("side=bottom"))
                                {
                                    clockGenCell.SetMux(pos, true, CyM0S8ClockGenBlockCell.MuxInput.DSI);
                                }
                                else
                                {
                                    clockGenCell.SetMux(pos, false, CyM0S8ClockGenBlockCell.MuxInput.DSI);
                                }
                            }
                        }
                    }
                    else if (sw.ToPath[0].StartsWith("genclkin_permute"))
                    {
                        // The generator-clock permute index is recorded here and read both by the
                        // "gen_clk_in" switch below and by ApplyTerminal for clock generator
                        // outputs.
                        int pos = sw.To.LastIndexOf('_');
                        string baseName = sw.To.Substring(pos + 1);
                        if (Int32.TryParse(baseName, out pos))
                        {
                            m_genClkPermuteMap.Add(sig, pos);
                        }
                    }
                    else if (sw.To.StartsWith("gen_clk_in"))
                    {
                        int pos = sw.To.LastIndexOf('_');
                        string baseName = sw.To.Substring(pos + 1);
                        if (Int32.TryParse(baseName, out pos))
                        {
                            int genPos = m_genClkPermuteMap[sig];
                            clockGenCell.ApplyRouterChosenClock(genPos, pos);
                        }
                    }

                }
                else if (FFB.Location.BlkType == CyPkFFBLocation.FFBType.PASSBLOCK)
                {
                    // A pass permute switch into "in_<n>" stores n, so "in_4" stores 4; the next
                    // switch out of the pass permute marks the mux "<first to-path
                    // element>.<target>" with that input, so only the latest stored input is used.
                    if (sw.ToPath[0].StartsWith("pass_permute")
                        && sw.To.StartsWith("in_"))
                    {
                        m_muxInput = Int32.Parse(sw.To.Substring(sw.To.IndexOf('_') + 1));
                    }
                    else if (sw.FromPath[0].StartsWith("pass_permute"))
                    {
                        string key = sw.ToPath[0] + "." + sw.To;
                        m_muxLookup[key].Mark(m_muxInput);
                    }
                    else
                    {
                        retVal = false;
                    }
                }
                else if (FFB.Location.BlkType == CyPkFFBLocation.FFBType.HALFUAB
                    || FFB.Location.BlkType == CyPkFFBLocation.FFBType.SARADC
                    || (FFB.Location.BlkType == CyPkFFBLocation.FFBType.Decimator && CyDcUtils.IsM0S8(FFB.Chip.DeviceNode)))
                {
                    // Half-UAB, SAR ADC and M0S8 decimator switches are forwarded to the
                    // pass-block item; the result is true whenever that item exists, whatever the
                    // forwarded call returns.
                    CySjRouterDb.CySjRouterDbItem item = db.LocateObject("p4passblockcell");
                    retVal = null != item;
                    if (retVal)
                    {
                        item.ApplySwitch(db, sig, sw);
                    }
                }
                else if(sw.Fullname.Contains("__hsiom_permute"))
                {
                    return true;
                }

                return retVal;
            }

            #endregion
        }
    }

}
