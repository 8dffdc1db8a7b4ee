/*
 * Two partition containers for fixed-function blocks used by the placer. One stands for a hardware
 * group whose slot count comes from the chip, and the other is a growable list for blocks that get
 * no location. Add and AnnealGridJam put a graph node into a slot and set its Owner. Add and
 * Remove also keep the node's Location in step. The placeable group answers DSI side, column and
 * pin queries per slot and port, cached lazily, which its swap check and anneal grid methods use.
 * The unplaceable list can be locked after Init to refuse all adds and removes.
 */
#pragma warning disable 1591

#region

using System.Diagnostics;
using System.IO;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using static NorleNo.Device.FitterPSoC.Common.Placer.CyP3PlcAnneal;

#endregion

namespace NorleNo.Device.FitterPSoC.Common.Placer
{
    #region Placeable FFBs

    //placeable HOD
    [DebuggerDisplay("Location={Location}")]
    internal class CyP3PlcFFBlockHod : CyP3PlcBlock, ICyP3FMPartition<CyP3PlcBlock, CySignal>, ICyPlcAnnealGridComponent
    {
        /// <summary>
        /// Slots indexed by FFB index within the group; null marks an empty slot. Sized once in the
        /// constructor and never resized.
        /// </summary>
        CyVector<CyHGraphNode<CyP3PlcBlock, CySignal>> m_ffblocks;
        /// <summary>
        /// Per-slot cache of DSI locations keyed by port name, filled on demand by DSILocation.
        /// </summary>
        CyVector<CyDictionary<string, CyDSILocation>> m_dsiLocations;
        CyPkChip m_chip;
        /// <summary>
        /// Block type copied from the location at construction; CanAdd rejects cells bound to a
        /// different type.
        /// </summary>
        readonly CyPkFFBLocation.FFBType BlockType;

        public CyP3PlcFFBlockHod(CyPkFFBLocation loc, CyPkChip chip) : base(loc, FixedBy.NONE)
        {
            BlockType = loc.BlkType;
            // Slot count is the chip's highest FFB index for this type plus one, e.g. max index 3
            // gives slots 0 to 3. An index may have no hardware, which CanAdd checks with
            // GetFFBAt.
            int maxSlotIndex = chip.GetMaxFFBIndex(BlockType) + 1;
            m_chip = chip;
            m_ffblocks = new CyVector<CyHGraphNode<CyP3PlcBlock, CySignal>>();
            m_ffblocks.SetSize(maxSlotIndex);
            m_dsiLocations = new CyVector<CyDictionary<string, CyDSILocation>>();
            m_dsiLocations.SetSize(maxSlotIndex);
            // Every slot gets its own dictionary up front so DSILocation can index it directly.
            for (int i = 0; i < maxSlotIndex; i++)
                m_dsiLocations[i] = new CyDictionary<string, CyDSILocation>();
        }

        public CyVector<CyHGraphNode<CyP3PlcBlock, CySignal>> Blocks
        {
            get { return m_ffblocks; }
        }

        #region Methods

        public override void Init(CyIdMap<CySignal> signals, CyIdMap<CyPterm> pterms, CyDictionary<CyComp, CyP3PlcBlock> cellBlockap)
        {

        }

        /// <summary>
        /// Counts the filled slots and subtracts them from the slot total, e.g. 4 slots with 1
        /// filled gives 3; slots with no hardware count as empty too.
        /// </summary>
        public int EmptySlots
        {
            get
            {
                int filledSlots = 0;
                foreach (CyHGraphNode<CyP3PlcBlock, CySignal> node in m_ffblocks.NonNull)
                    filledSlots++;
                return m_ffblocks.Count - filledSlots;
            }
        }

        public override void PrintUser(TextWriter dst, CyPrintStyle style)
        {
            CyPrintStyle.PrintIndent(dst, style);
            string type = BlockType.ToString();
            // Without a location the group number prints as 0.
            if (Location == null)
            {
                dst.Write("{0} group {1}: ", type, 0);
            }
            else
            {
                dst.Write("{0} group {1}: ", type, Location.BlkId);
            }
            // All slots are null, so the group prints as empty on one line with no nested rows.
            if (EmptySlots == m_ffblocks.Count)
            {
                dst.WriteLine("empty");
                return;
            }
            dst.WriteLine();

            style.IncrIndent();
            foreach (CyHGraphNode<CyP3PlcBlock, CySignal> node in m_ffblocks.NonNull)
            {
                style.PrintIndent(dst);
                node.Data.PrintUser(dst, style);
            }
            style.DecrIndent();
        }

        #endregion

        #region Property Methods

        public override bool IsFFBlockHod
        {
            get { return true; }
        }

        /// <summary>
        /// Asks the chip parameters once per slot and port name and keeps the answer in the slot's
        /// cache. Timer ports are first renamed to the generic in0 to in3, so both the cache key
        /// and the chip lookup use those names.
        /// </summary>
        public CyDSILocation DSILocation(int slot, string portName)
        {
            if (Location.BlkType == CyPkFFBLocation.FFBType.Timer)
            {
                if (portName == "timer_reset")
                    portName = "in0";
                else if (portName == "enable")
                    portName = "in1";
                else if (portName == "capture")
                    portName = "in2";
                else if (portName == "kill")
                    portName = "in3";
            }
            if (m_dsiLocations[slot].ContainsKey(portName) == false)
            {
                string type = Location.BlkType.ToString();
                m_dsiLocations[slot][portName] = m_chip.Params.LocationOnDSI(type, slot, portName);
            }
            return m_dsiLocations[slot][portName];
        }

        /// <summary>
        /// Encodes the side as 1 for left or for no location, and 3 for any other side;
        /// AnnealGridRow reads 1 as left.
        /// </summary>
        public byte DSISide(int slot, string portName)
        {
            CyDSILocation loc = DSILocation(slot, portName);
            if (loc != null)
            {
                if (loc.Side != CyDSILocation.DSISide.CyDSI_Left)
                    return 3;
                return 1;
            }
            return 1;
        }

        /// <summary>
        /// DSI column of the port, or 0 when the chip gives no location.
        /// </summary>
        public byte DSIColumn(int slot, string portName)
        {
            CyDSILocation loc = DSILocation(slot, portName);
            if (loc != null)
                return loc.Column;
            return 0;
        }

        /// <summary>
        /// DSI pin of the port, or 0 when the chip gives no location.
        /// </summary>
        public byte DSIPin(int slot, string portName)
        {
            CyDSILocation loc = DSILocation(slot, portName);
            if (loc != null)
                return loc.Pin;
            return 0;
        }

        /// <summary>
        ///   Check whether the pins to go into or out of the blocks need to go
        ///   across DSI segments if the blocks are swapped.
        /// </summary>
        public bool SameDSISegment(int fromSlot, CyP3PlcFFBlockHod dstHod, int toSlot)
        {
            // An empty source slot is reported as not matching.
            if (m_ffblocks[fromSlot] == null)
                return false;

            CyPkPlcFFBlock src = m_ffblocks[fromSlot].Data.AsFFBlock;

            // A block without a cell has no ports to route, so any move keeps its segment.
            if (src.Cell == null)
                return true;

            foreach (CyPort port in src.Cell.Ports.NonNull)
            {
                // Only ports carrying a non-constant signal count; constant ones are skipped.
                if (port.Signal != null &&
                    port.Signal.SignalType != CySignalType.CONST_TYPE)
                {
                    string pinName = port.PortDef.Name;
                    // Wide ports are looked up per bit, e.g. port data at offset 2 becomes
                    // data<2>.
                    if (port.PortDef.IsWide)
                        pinName += "<" + port.Offset + ">";

                    // Side and column must both match; pin differences are ignored.
                    if (DSISide(fromSlot, pinName) != dstHod.DSISide(toSlot, pinName))
                        return false;
                    if (DSIColumn(fromSlot, pinName) != dstHod.DSIColumn(toSlot, pinName))
                        return false;
                }
            }
            return true;
        }

        #endregion

        #region ICyP3FMPartition<CyP3PlcBlock,CySignal> Members

        public bool Contains(CyHGraphNode<CyP3PlcBlock, CySignal> cell)
        {
            if (cell.Data.IsFFBlock == false)
                return false;
            return m_ffblocks.Contains(cell);
        }

        public bool CanAdd(CyHGraphNode<CyP3PlcBlock, CySignal> cell)
        {
            return CanAdd(cell, -1);
        }

        /// <summary>
        /// With slot -1, picks the first empty slot that has hardware on the chip, then checks that
        /// the slot is in range, empty and backed by hardware. A block with no cell passes the type
        /// check whatever its type.
        /// </summary>
        public bool CanAdd(CyHGraphNode<CyP3PlcBlock, CySignal> cell, int slot)
        {
            if (cell.Data.IsFFBlock == false)
                return false;
            if (cell.Data.AsFFBlock.Cell != null && cell.Data.AsFFBlock.BlockType != BlockType)
                return false;
            if (slot < 0)
            {
                for (int i = 0; i < m_ffblocks.Count; i++)
                {
                    if (m_ffblocks[i] == null)
                    {
                        //verify arch has a slot
                        if (m_chip.GetFFBAt(Location.BlkType, i) != null)
                        {
                            slot = i;
                            break;
                        }
                    }
                }
            }
            // No empty slot with hardware was found.
            if (slot < 0)
                return false;
            return slot < m_ffblocks.Count && m_ffblocks[slot] == null && m_chip.GetFFBAt(Location.BlkType, slot) != null;
        }

        /// <summary>
        /// Allows removing any FFB cell that is partitionable and not fixed; whether this group
        /// holds it is not checked.
        /// </summary>
        public bool CanRemove(CyHGraphNode<CyP3PlcBlock, CySignal> cell)
        {
            if (cell.Data.IsFFBlock == false)
                return false;
            if (cell.Data.IsPartitionable == false)
                return false;
            return cell.Data.IsFixed == false;
        }

        public void Add(CyHGraphNode<CyP3PlcBlock, CySignal> cell)
        {
            Add(cell, -1);
        }

        /// <summary>
        /// With slot -1, takes the first null slot without the hardware check CanAdd makes, so
        /// CanAdd should come first. Sets the owner and a new location built from this group's chip
        /// and type.
        /// </summary>
        public void Add(CyHGraphNode<CyP3PlcBlock, CySignal> cell, int slot)
        {
            if (slot < 0)
            {
                for (int i = 0; i < m_ffblocks.Count; i++)
                {
                    if (m_ffblocks[i] == null)
                    {
                        slot = i;
                        break;
                    }
                }
            }
            m_ffblocks[slot] = cell;
            cell.Data.Owner = this;
            cell.Data.Location = new CyPkFFBLocation(Location.ChipId, Location.BlkType, slot);
        }

        /// <summary>
        /// Finds the cell's slot by reference, clears both the slot and the owner, and returns the
        /// slot. The cell must be held here, or slot stays -1 and is used as an index.
        /// </summary>
        public int Remove(CyHGraphNode<CyP3PlcBlock, CySignal> cell)
        {
            int i, slot;
            for (i = 0, slot = -1; i < m_ffblocks.Count; i++)
                if (m_ffblocks[i] == cell)
                {
                    slot = i;
                    break;
                }

            cell.Data.Owner = null;
            m_ffblocks[slot] = null;
            return slot;
        }

        #endregion

        #region IP3PlcAnnealCell Members

        /// <summary>
        /// Casts the base location to the FFB location type; the setter stores any value into
        /// m_location.
        /// </summary>
        public new CyPkFFBLocation Location
        {
            get { return (CyPkFFBLocation) m_location; }
            set { m_location = value; }
        }

        /// <summary>
        /// True when some non-fixed block could move to another slot, empty or holding a non-fixed
        /// block, whose DSI side or column differs for that block's ports. Needs more than one slot
        /// and at least one filled slot.
        /// </summary>
        public bool WorthConsidering
        {
            get
            {
                if (Blocks.Count > 1 && EmptySlots != Blocks.Count)
                {
                    //cannot swap out fixed blocks
                    //if there are empty slots
                    for (int index1 = 0; index1 < Blocks.Count; index1++)
                    {
                        if (Blocks[index1] != null && Blocks[index1].Data.AsFFBlock.IsFixed == false)
                        {
                            for (int index2 = 0; index2 < Blocks.Count; index2++)
                            {
                                if (index2 != index1)
                                {
                                    if (Blocks[index2] == null || Blocks[index2].Data.AsFFBlock.IsFixed == false)
                                    {
                                        if (SameDSISegment(index1, this, index2) == false)
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Row -1 for a left-side port, otherwise the chip's UDB rows per chop, so the group sits
        /// on one side of the grid or the other. Only the first location name is used, and with
        /// none the non-left row is returned.
        /// </summary>
        public int AnnealGridRow(int slot, CySignal sig, CyVector<string> locations)
        {
            if (locations.Count > 0)
            {
                byte block = DSISide(slot, locations[0]);
                if (block == 1)
                    return -1;
            }
            return m_chip.Params.UDBRowsInChop;
        }

        /// <summary>
        /// Column is the first location name's DSI column, or 0 when there are no names.
        /// </summary>
        public int AnnealGridCol(int slot, CySignal sig, CyVector<string> locations)
        {
            if (locations.Count <= 0)
                return 0;
            return DSIColumn(slot, locations[0]);
        }

        /// <summary>
        /// Packs the carrier-type hash into the high 16 bits, the block type into bits 8 to 15 and
        /// the slot into the low bits, e.g. type value 2 and slot 5 give hash&lt;&lt;16 | 0x0205.
        /// Slots must stay below 256 to keep the fields apart.
        /// </summary>
        public int AnnealGridKey(int slot, CySignal sig, CyVector<string> locations)
        {
            ushort carrierTypeHash = CyCarrierTypeHash.GetHash(typeof (CyPkFixedFunctionBlockBox));
            return (carrierTypeHash << 16) | ((byte)Location.BlkType << 8) | slot;
        }

        public CyHGraphNode<CyP3PlcBlock, CySignal> AnnealGridGetSlot(int slot)
        {
            return m_ffblocks[slot];
        }

        /// <summary>
        /// Clears the slot but, unlike Remove, leaves the cell's owner unchanged.
        /// </summary>
        public void AnnealGridClearSlot(int slot)
        {
            m_ffblocks[slot] = null;
        }


        /// <summary>
        /// Puts the cell into the slot and hands back the previous occupant, whose owner and
        /// location are left as they were for the caller to deal with.
        /// </summary>
        public void AnnealGridJam(int slot, CyHGraphNode<CyP3PlcBlock, CySignal> cell,
                                  out CyHGraphNode<CyP3PlcBlock, CySignal> replacedCell)
        {
            replacedCell = m_ffblocks[slot];
            m_ffblocks[slot] = cell;
            cell.Data.Owner = this;
            cell.Data.Location = new CyPkFFBLocation(Location.ChipId, Location.BlkType, (byte)slot);
        }

        #endregion
    }

    #endregion

    #region Unplaceable FFBs

    //unplaceable HOD
    [DebuggerDisplay("Location=UnPlaceableHod")]
    internal class CyP3PlcUnplaceableFFBlockHod : CyP3PlcBlock, ICyP3FMPartition<CyP3PlcBlock, CySignal>
    {
        /// <summary>
        /// Growable list; null entries are freed slots that Add reuses.
        /// </summary>
        CyVector<CyHGraphNode<CyP3PlcBlock, CySignal>> m_ffblocks;
        /// <summary>
        /// Set by LockIt and cleared by Init; while set, CanAdd and CanRemove refuse every cell.
        /// </summary>
        bool m_locked;

        public CyP3PlcUnplaceableFFBlockHod() : base(null, FixedBy.NONE)
        {
            m_ffblocks = new CyVector<CyHGraphNode<CyP3PlcBlock, CySignal>>();
        }

        public CyVector<CyHGraphNode<CyP3PlcBlock, CySignal>> Blocks
        {
            get { return m_ffblocks; }
        }

        #region Methods

        public override void Init(CyIdMap<CySignal> signals, CyIdMap<CyPterm> pterms, CyDictionary<CyComp, CyP3PlcBlock> cellBlockap)
        {
            m_locked = false;
        }

        /// <summary>
        /// Prints only if the list has ever had entries; freed null entries still count, so the
        /// heading can print with no rows under it.
        /// </summary>
        public override void PrintUser(TextWriter dst, CyPrintStyle style)
        {
            if (m_ffblocks.Count > 0)
            {
                CyPrintStyle.PrintIndent(dst, style);
                dst.Write("Unplaceable Fixed Function blocks: ");
                dst.WriteLine();

                style.IncrIndent();
                foreach (CyHGraphNode<CyP3PlcBlock, CySignal> node in m_ffblocks.NonNull)
                {
                    style.PrintIndent(dst);
                    node.Data.PrintUser(dst, style);
                }
                style.DecrIndent();
            }
        }

        public void LockIt()
        {
            m_locked = true;
        }

        #endregion

        #region ICyP3FMPartition<CyP3PlcBlock,CySignal> Members

        public bool Contains(CyHGraphNode<CyP3PlcBlock, CySignal> cell)
        {
            if (cell.Data.IsFFBlock == false)
                return false;
            return m_ffblocks.Contains(cell);
        }

        public bool CanAdd(CyHGraphNode<CyP3PlcBlock, CySignal> cell)
        {
            return CanAdd(cell, -1);
        }

        /// <summary>
        /// While unlocked, any FFB cell fits with slot -1, because Add grows the list. A given slot
        /// must be null.
        /// </summary>
        public bool CanAdd(CyHGraphNode<CyP3PlcBlock, CySignal> cell, int slot)
        {
            if (m_locked)
                return false;
            if (cell.Data.IsFFBlock == false)
                return false;
            if (slot < 0)
            {
                for (int i = 0; i < m_ffblocks.Count; i++)
                {
                    if (m_ffblocks[i] == null)
                        return true;
                }
            }
            if (slot < 0)
                return true;
            return m_ffblocks[slot] == null;
        }

        public bool CanRemove(CyHGraphNode<CyP3PlcBlock, CySignal> cell)
        {
            if (m_locked)
                return false;
            if (cell.Data.IsFFBlock == false)
                return false;
            if (cell.Data.IsPartitionable == false)
                return false;
            return cell.Data.IsFixed == false;
        }

        public void Add(CyHGraphNode<CyP3PlcBlock, CySignal> cell)
        {
            Add(cell, -1);
        }

        /// <summary>
        /// Reuses the first null entry, or else appends a null and takes MaxIndex as the slot.
        /// Location is set to null because these blocks have no place on the chip.
        /// </summary>
        public void Add(CyHGraphNode<CyP3PlcBlock, CySignal> cell, int slot)
        {
            if (slot < 0)
            {
                for (int i = 0; i < m_ffblocks.Count; i++)
                {
                    if (m_ffblocks[i] == null)
                    {
                        slot = i;
                        break;
                    }
                }
            }
            if (slot < 0)
            {
                m_ffblocks.Add(null);
                slot = m_ffblocks.MaxIndex;
            }
            m_ffblocks[slot] = cell;
            cell.Data.Owner = this;
            cell.Data.Location = null;
        }

        /// <summary>
        /// Same search as the placeable Remove. The cell must be in the list, or slot stays -1 and
        /// is used as an index.
        /// </summary>
        public int Remove(CyHGraphNode<CyP3PlcBlock, CySignal> cell)
        {
            int i, slot;
            for (i = 0, slot = -1; i < m_ffblocks.Count; i++)
                if (m_ffblocks[i] == cell)
                {
                    slot = i;
                    break;
                }

            cell.Data.Owner = null;
            m_ffblocks[slot] = null;
            return slot;
        }

        #endregion
    }

    #endregion
}

#pragma warning restore 1591
