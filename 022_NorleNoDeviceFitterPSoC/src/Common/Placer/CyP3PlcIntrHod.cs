/*
 * Models one interrupt controller as a fixed number of slots that the placer fills with interrupt
 * cells. The partition calls (CanAdd, Add, Remove) and the anneal calls (AnnealGridJam,
 * AnnealGridClearSlot) all write the same slot vector. Add and AnnealGridJam also set the cell's
 * Owner and Location. The DSI side, column and pin queries look up each slot's position through
 * the chip params and remember slots whose lookup failed. The anneal grid row, column and key are
 * derived from those positions.
 */
using System;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using System.IO;

namespace NorleNo.Device.FitterPSoC.Common.Placer
{
	[System.Diagnostics.DebuggerDisplay("Location={Location}")]
	internal class CyP3PlcIntrHod : CyP3PlcBlock, ICyP3FMPartition<CyP3PlcBlock, CySignal>, CyP3PlcAnneal.ICyPlcAnnealGridComponent
    {
		/// <summary>
		/// Taken from NumInterruptsPerController; it is also the length of both slot vectors, so
		/// any slot index passed in must be below it.
		/// </summary>
		int m_nWidth;                          // capacity
		/// <summary>
		/// The index is the interrupt's slot within this controller, and a null entry means the
		/// slot is free.
		/// </summary>
		CyVector<CyHGraphNode<CyP3PlcBlock, CySignal>> m_ints; // list of irq signals
        CyPkChipParams m_chipParams;
        /// <summary>
        /// One flag per slot, starting true; it is cleared the first time LocationOnDSI returns
        /// null for that slot and is never set back.
        /// </summary>
        CyVector<bool> m_irqRoutable;

        // Constructor to initialize instance.
        public CyP3PlcIntrHod(CyPkLocation loc, CyPkChipParams chipParams)
			: base(loc, FixedBy.NONE)
		{
            m_chipParams = chipParams;
            m_nWidth = m_chipParams.NumInterruptsPerController;
			m_ints = new CyVector<CyHGraphNode<CyP3PlcBlock, CySignal>>();
			// SetSize gives one entry per slot, which the other methods index directly by slot
			// number.
			m_ints.SetSize(m_nWidth);
            m_irqRoutable = new CyVector<bool>();
            m_irqRoutable.SetSize(m_nWidth);
            // Every slot counts as routable until a DSI lookup proves otherwise.
            for (int index = 0; index < m_chipParams.NumInterruptsPerController; index++)
                m_irqRoutable[index] = true;
		}

        // Checks to see if a particular irq could be routed to the PLD.
        // Return: true if the irq has not yet been found unrouteable
        //         false if we cannot route to the PLD.
        bool CouldBeRouteable(int irqId)
        {
            return m_irqRoutable[irqId];
        }

        // Routeable functions for the chips
        void IsNotRouteable(int irqId)
        {
            m_irqRoutable[irqId] = false;
        }

        #region CyP3PlcIntrHod Members

        public int EmptySlots
        {
            get
            {
                // Counts the occupied entries; for example, a width of 32 with 5 cells placed
                // returns 27.
                int cnt = 0;
                foreach (CyHGraphNode<CyP3PlcBlock, CySignal> node in m_ints.NonNull)
                    cnt++;
                return m_nWidth - cnt;
            }
        }

        public CyVector<CyHGraphNode<CyP3PlcBlock, CySignal>> Ints
        {
            get { return m_ints; }
        }

        #endregion

        #region CyP3PlcBlock Interface Members

        public override void Init(CyIdMap<CySignal> signals, CyIdMap<CyPterm> pterms, CyDictionary<CyComp, CyP3PlcBlock> cellBlockMap)
        {
        }

        public override void PrintUser(TextWriter dst, CyPrintStyle style)
        {
            CyPrintStyle.PrintIndent(dst, style);
            dst.Write("Intr container @ {0}: ", Location.ToString());
            // When no slot is filled, only the header and "empty" are printed.
            if (EmptySlots == m_nWidth) {
                dst.WriteLine("empty");
                return;
            }
            dst.WriteLine();
            style.IncrIndent();
            foreach (CyHGraphNode<CyP3PlcBlock, CySignal> ir in m_ints.NonNull) {
                // CanAdd admits only cells whose IsIntr is true, which is what AsIntr relies on
                // here.
                CyP3PlcIntr intr = ir.Data.AsIntr;
                intr.PrintUser(dst, style);
            }
            style.DecrIndent();
        }

        public override bool IsIntrHod
        {
            get { return true; }
        }

        #endregion

        #region CyP3PlcIntrHod Location Members
        public CyPkIntrHodLocation Location
        {
            // The getter casts the stored base location, and the setter accepts only an interrupt
            // controller location.
            get { return (CyPkIntrHodLocation)m_location; }
            set { m_location = value; }
        }

        public byte DSISide(int slot)
        {
            CyDSILocation dsiLocation = null;
            string protocolName = "Interrupt";
            string pinType = "intr";

            // Once a slot has failed a lookup, the lookup is skipped and dsiLocation stays null.
            if (CouldBeRouteable(slot))
            {
                dsiLocation = m_chipParams.LocationOnDSI(protocolName, Location.IntrHodId, pinType, slot);
                if (dsiLocation == null)
                    IsNotRouteable(slot);
            }
            if (dsiLocation != null)
                return dsiLocation.Side == CyDSILocation.DSISide.LEFT ? (byte)1 : (byte)3;

            return 1;
        }

        public byte DSIColumn(int slot)
        {
            CyDSILocation dsiLocation = null;
            string protocolName = "Interrupt";
            string pinType = "intr";

            if (CouldBeRouteable(slot))
            {
                dsiLocation = m_chipParams.LocationOnDSI(protocolName, Location.IntrHodId, pinType, slot);
                if (dsiLocation == null)
                    IsNotRouteable(slot);
            }
            // A slot with no DSI location reports column 0, as DSIPin below reports pin 0.
            if (dsiLocation == null)
                return 0;

            return dsiLocation.Column;
        }

        public byte DSIPin(int slot)
        {
            CyDSILocation dsiLocation = null;
            string protocolName = "Interrupt";
            string pinType = "intr";

            if (CouldBeRouteable(slot))
            {
                dsiLocation = m_chipParams.LocationOnDSI(protocolName, Location.IntrHodId, pinType, slot);
                if (dsiLocation == null)
                    IsNotRouteable(slot);
            }
            if (dsiLocation == null)
                return 0;

            return dsiLocation.Pin;
        }

        /// <summary>
        /// Only side and column are compared, so two slots on the same side and column count as one
        /// segment even when their pins differ.
        /// </summary>
        public bool SameDSISegment(int fromSlot, CyP3PlcIntrHod dstHod, int toSlot)
        {
            if (DSISide(fromSlot) != dstHod.DSISide(toSlot))
            {
                return false;
            }
            if (DSIColumn(fromSlot) != dstHod.DSIColumn(toSlot))
            {
                return false;
            }
            return true;
        }
        #endregion

        #region ICyP3FMPartition<P3PlcBlock,Signal> Members

        public bool Contains(CyHGraphNode<CyP3PlcBlock, CySignal> cell)
        {
            if (!cell.Data.IsIntr)
            {
                return false;
            }

            return m_ints.Contains(cell);
        }

        public bool CanAdd(CyHGraphNode<CyP3PlcBlock, CySignal> cell)
        {
            return CanAdd(cell, -1);
        }

        public bool CanAdd(CyHGraphNode<CyP3PlcBlock, CySignal> cell, int slot)
        {
            if (!cell.Data.IsIntr)
            {
                return false;
            }

            // if the slot is < 0 then any free slot is sufficient
            if (slot < 0)
            {
                // Scans the whole vector for any null entry.
                for (int i = 0; i < m_ints.Count; i++)
                {
                    if (m_ints[i] == null)
                    {
                        return true;
                    }
                }
                return false;
            }

            // With an explicit slot, the answer is simply whether that entry is empty.
            return m_ints[slot] == null;
        }

        public bool CanRemove(CyHGraphNode<CyP3PlcBlock, CySignal> cell)
        {
            if (!cell.Data.IsIntr)
            {
                return false;
            }
            if (!cell.Data.IsPartitionable)
            {
                return false;
            }
            // A cell is removable only when it is an interrupt, is partitionable and is not fixed;
            // membership in this controller is not checked.
            return !cell.Data.IsFixed;
        }

        public void Add(CyHGraphNode<CyP3PlcBlock, CySignal> cell)
        {
            Add(cell, -1);
        }

        public void Add(CyHGraphNode<CyP3PlcBlock, CySignal> cell, int slot)
        {
            // With slot -1, the first null entry is taken; if none is free, slot stays -1, so
            // CanAdd should be checked first.
            if (slot < 0)
            {
                for (int i = 0; i < m_ints.Count; i++)
                {
                    if (m_ints[i] == null)
                    {
                        slot = i;
                        break;
                    }
                }
            }
            m_ints[slot] = cell;
            cell.Data.Owner = this;
            // The cell's location records this controller plus the slot number as a byte.
            cell.Data.Location = new CyPkIntrBoxLocation(Location, (byte)slot);

        }

        public int Remove(CyHGraphNode<CyP3PlcBlock, CySignal> cell)
        {
            // The cell must be stored here; otherwise foundSlot stays -1 and is used as the index.
            int foundSlot = -1;
            for (int i = 0; i < m_ints.Count; i++)
            {
                if (m_ints[i] == cell)
                {
                    foundSlot = i;
                    break;
                }
            }

            // Only the Owner is cleared; the cell keeps its old Location.
            cell.Data.Owner = null;
            m_ints[foundSlot] = null;
            return foundSlot;
        }

        #endregion

        #region ICyPlcAnnealGridComponent Members

        public int AnnealGridRow(int slot, CySignal sig, CyVector<string> locations)
        {
            byte sideId = DSISide(slot);
            // Side 1 covers both left and a missing DSI location; such slots sit at grid row -1,
            // while the other side sits at row UDBRowsInChop.
            if(sideId == 1)
            {
                return -1;
            }
            else
            {
                return m_chipParams.UDBRowsInChop;
            }
        }

        public int AnnealGridCol(int slot, CySignal sig, CyVector<string> locations)
        {
            // The column comes straight from the DSI lookup, so an unroutable slot lands in column
            // 0.
            return DSIColumn(slot);
        }

        public int AnnealGridKey(int slot, CySignal sig, CyVector<string> locations)
        {
            ushort thisTypeId = CyCarrierTypeHash.GetHash(typeof(CyPkIntrBox));

            // Packs the type hash above bit 16, the controller id in bits 8 to 15 and the slot in
            // the low byte; for example, controller 2, slot 5 gives (hash << 16) | 0x0205. Ids and
            // slots must stay under 256 for the fields not to overlap.
            return (thisTypeId << 16) | (Location.IntrHodId << 8) | (slot);
        }

        public CyHGraphNode<CyP3PlcBlock, CySignal> AnnealGridGetSlot(int slot)
        {
            return m_ints[slot];
        }

        public void AnnealGridClearSlot(int slot)
        {
            // The entry is emptied without touching the removed cell's Owner or Location.
            m_ints[slot] = null;
        }

        public void AnnealGridJam(int slot, CyHGraphNode<CyP3PlcBlock, CySignal> cell, out CyHGraphNode<CyP3PlcBlock, CySignal> replacedCell)
        {
            // Hands back the previous occupant, or null if the slot was free; its Owner is left
            // unchanged for the caller to handle.
            replacedCell = m_ints[slot];
            m_ints[slot] = cell;
            cell.Data.Owner = this;
            cell.Data.Location = new CyPkIntrBoxLocation(Location, (byte)slot);
        }

        #endregion
    }
}
