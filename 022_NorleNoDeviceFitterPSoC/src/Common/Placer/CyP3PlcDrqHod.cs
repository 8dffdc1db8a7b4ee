/*
 * Models one DRQ container on the chip as a fixed row of slots that the placer fills with DRQ
 * graph nodes, both through partitioning (CanAdd, Add, Remove) and through annealing (the
 * AnnealGrid members). Adding a node with a termin that is not direct also claims an entry in a
 * per-container routed-termin table, and Remove frees that entry once no remaining node uses the
 * signal. Slot positions become DSI side, column and pin by asking the chip parameters for the
 * "DMAC" location of a port, and those values drive both the segment check and the anneal grid
 * coordinates.
 */
using System;
using System.Diagnostics;
using System.IO;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Arch;


namespace NorleNo.Device.FitterPSoC.Common.Placer
{
	[DebuggerDisplay("Location={Location}")]
	internal class CyP3PlcDrqHod: CyP3PlcBlock, ICyP3FMPartition<CyP3PlcBlock, CySignal>, CyP3PlcAnneal.ICyPlcAnnealGridComponent
	{

		/// <summary>
		/// The slot count comes from the box count of the chip's first DRQ, and the termin table
		/// has NumDrqRoutedTermin entries; in both vectors a null entry means free.
		/// </summary>
		public CyP3PlcDrqHod(CyPkLocation loc, CyPkChip chip)
			: base(loc, CyP3PlcBlock.FixedBy.NONE)
		{
			m_chipParams = chip.Params;
			m_nWidth = chip.GetDrqAt(0).DrqBoxCount;
			m_drqs = new CyVector<CyHGraphNode<CyP3PlcBlock, CySignal>>();
			m_drqs.SetSize(m_nWidth);
			m_termin = new CyVector<CySignal>();
			m_termin.SetSize(m_chipParams.NumDrqRoutedTermin);
		}

		public int EmptySlots
		{
			get
			{
				// Counts occupied slots, so width 4 with two nodes placed gives 2.
				int used = 0;
				foreach (CyHGraphNode<CyP3PlcBlock, CySignal> drq in m_drqs.NonNull)
					used++;
				return m_nWidth - used;
			}
		}

		public CyVector<CyHGraphNode<CyP3PlcBlock, CySignal>> Drqs
		{
			get
			{
				return m_drqs;
			}
		}

		public override void Init(CyIdMap<CySignal> signals, CyIdMap<CyPterm> pterms, CyDictionary<CyComp, CyP3PlcBlock> cellBlockap)
		{
			// no nets
		}

		public override void PrintUser(TextWriter dst, CyPrintStyle style)
		{
			CyPrintStyle.PrintIndent(dst, style);
			dst.Write("Drq container @ {0}: ", this.Location.ToString());
			// EmptySlots equal to the width means no node is placed, so a one-line "empty"
			// replaces the nested list.
			if (EmptySlots == m_nWidth)
			{
				dst.WriteLine("empty");
			}
			else
			{
				dst.WriteLine();
				style.IncrIndent();
				foreach (CyHGraphNode<CyP3PlcBlock, CySignal> drq in m_drqs.NonNull)
				{
					CyP3PlcDrq drqData = drq.Data.AsDrq;
					drqData.PrintUser(dst, style);
				}
				style.DecrIndent();
			}
		}

		public override bool IsDrqHod
		{
			get { return true; }
		}

		/// <summary>
		/// The setter accepts any location, but the getter casts to CyPkDrqHodLocation, so storing
		/// another location type makes reads throw InvalidCastException.
		/// </summary>
		public new CyPkDrqHodLocation Location
		{
			get
			{
				return (CyPkDrqHodLocation)m_location;
			}

			set
			{
				m_location = value;
			}
		}

		public CyDSILocation DSILocation(int slot, string portName)
		{
			string DSI = "DMAC";
			
			// Termout ports are grouped 16 to a row, so the slot is split into a row suffix and an
			// offset; slot 37 becomes port "termout2" at slot 5.
			if (portName == "termout")
			{
				int rowinc = slot / 16;
				slot = slot % 16;
				portName = String.Concat(portName, rowinc);
			}
			
			CyDSILocation loc = m_chipParams.LocationOnDSI(
				DSI,
				Location.DrqHodId,
				portName,
				slot);
			if (loc != null) return loc; 
			
			return null;
		}

		public byte DSISide(int slot, string portName)
		{
			CyDSILocation loc = DSILocation(slot, portName);
			if (loc != null)
			{
				// Returns 3 for any non-default side and 1 for the default side or when no DSI
				// location exists, so 1 also covers a missing location.
				return (loc.Side != default(CyDSILocation.DSISide)) ?
					(byte)3 :
					(byte)1;
			}

			return 1;
		}

		public byte DSIColumn(int slot, string portName)
		{
			CyDSILocation loc = DSILocation(slot, portName);
			// A missing location gives column 0; DSIPin does the same for the pin.
			if (loc == null)
				return 0;
			return loc.Column;
		}

		public byte DSIPin(int slot, string portName)
		{
			CyDSILocation loc = DSILocation(slot, portName);
			if (loc == null)
				return 0;
			return loc.Pin;
		}

		/// <summary>
		/// Pin names come from the node in fromSlot and are looked up at toSlot in dstHod, so this
		/// checks whether that node's drq and termout pins would keep the same DSI side and column
		/// there. An empty fromSlot gives false; a node with neither pin gives true.
		/// </summary>
		public bool SameDSISegment(int fromSlot, CyP3PlcDrqHod dstHod, int toSlot)
		{
			if (Drqs[fromSlot] == null) return false;
			if (Drqs[fromSlot].Data.AsDrq.Drq.Drq != null)
			{
				String fromPinName = Drqs[fromSlot].Data.AsDrq.Drq.MyCompDef.Drq.Name;
				if (this.DSISide(fromSlot, fromPinName) !=
					dstHod.DSISide(toSlot, fromPinName))
					return false;
				if (this.DSIColumn(fromSlot, fromPinName) !=
					dstHod.DSIColumn(toSlot, fromPinName))
					return false;
			}

			if (Drqs[fromSlot].Data.AsDrq.Drq.Termout != null)
			{
				String fromPinName = Drqs[fromSlot].Data.AsDrq.Drq.MyCompDef.Termout.Name;
				if (this.DSISide(fromSlot, fromPinName) !=
					dstHod.DSISide(toSlot, fromPinName))
					return false;
				if (this.DSIColumn(fromSlot, fromPinName) !=
					dstHod.DSIColumn(toSlot, fromPinName))
					return false;
			}

			return true;
		}

		/// <summary>
		/// Prefers the entry already holding sig, so DRQs that share a termin share one entry, and
		/// otherwise takes the first free entry; -1 means the table is full. A null sig only looks
		/// for a free entry.
		/// </summary>
		int TerminSlot(CySignal sig)
		{
			int freeslot = -1;
			if (sig != null)
			{
				freeslot = m_termin.IndexOf(sig);
			}
			if (freeslot < 0)
			{
				freeslot = m_termin.IndexOf(null);
			}
			return freeslot;
		}

		public bool Contains(CyHGraphNode<CyP3PlcBlock, CySignal> cell)
		{
			if (!cell.Data.IsDrq)
				return false;

			return m_drqs.Contains(cell);
		}

		public bool CanAdd(CyHGraphNode<CyP3PlcBlock, CySignal> cell)
		{
            return CanAdd(cell, -1);
        }
        /// <summary>
        /// With slot -1 any free slot is enough; otherwise that exact slot must be free. The termin
        /// check comes first, so a non-direct termin that cannot get a table entry rejects the node
        /// even when slots are free.
        /// </summary>
        public bool CanAdd(CyHGraphNode<CyP3PlcBlock, CySignal> cell, int slot)
        {
            if (!cell.Data.IsDrq)
                return false;
            if (cell.Data.AsDrq.Drq.Termin != null)
            {
                if (!cell.Data.AsDrq.TerminDirect(m_chipParams))
                {
                    int freeslot = TerminSlot(cell.Data.AsDrq.Drq.Termin);
                    if (freeslot < 0)
                        return false; //no free termin slot
                }
            }
            if (slot < 0)
            {
                for (int i = 0; i < m_drqs.Count; i++)
                {
                    if (m_drqs[i] == null)
                        return true;
                }
                return false;
            }
            return m_drqs[slot] == null;
        }

        /// <summary>
        /// Only checks the node's type, partitionable flag and fixed flag, not whether this
        /// container holds it.
        /// </summary>
        public bool CanRemove(CyHGraphNode<CyP3PlcBlock, CySignal> cell)
		{
			if (!cell.Data.IsDrq)
				return false;
			if (!cell.Data.IsPartitionable)
				return false;
			if (cell.Data.IsFixed)
				return false;

			return true;
		}

		public void Add(CyHGraphNode<CyP3PlcBlock, CySignal> cell)
		{
            Add(cell, -1);
		}
        public void Add(CyHGraphNode<CyP3PlcBlock, CySignal> cell, int slot)
		{
			// Follows the same order as TerminSlot but also writes the signal into the free entry,
			// so later DRQs with the same termin find and share it.
			if (cell.Data.AsDrq.Drq.Termin != null)
			{
				if (!cell.Data.AsDrq.TerminDirect(m_chipParams))
				{
					int freeslot = m_termin.IndexOf(cell.Data.AsDrq.Drq.Termin);
					if (freeslot < 0)
					{
						freeslot = m_termin.IndexOf(null);
						if (freeslot >= 0)
						{
							m_termin[freeslot] = cell.Data.AsDrq.Drq.Termin;
						}
					}
				}
			}
            // Slot -1 picks the first free slot, the same rule CanAdd used when accepting the
            // node.
            if (slot < 0)
            {
                for (int i = 0; i < m_drqs.Count; i++)
			    {
				    if (m_drqs[i] == null)
			    	{
				    	slot = i;
					    break;
				    }
			    }
            }
			
			// add drq at slot 
			m_drqs[slot] = cell;
			// set owner
			cell.Data.Owner = this;
			// set location
			cell.Data.Location = new CyPkDrqBoxLocation(Location, (byte)slot);
		}

		public int Remove(CyHGraphNode<CyP3PlcBlock, CySignal> cell)
		{
			
            // find slot containing drq
			int slot = -1;
			for (int i = 0; i < m_drqs.Count; i++)
			{
				if (m_drqs[i] == cell)
				{
					slot = i;
					break;
				}
			}
			
			// clear owner
			cell.Data.Owner = null;
			// remove drq at slot
			m_drqs[slot] = null;
			// The node has already been cleared from m_drqs, so the scan below only finds other
			// nodes; the entry is freed only if none of them uses the same signal.
			if (cell.Data.AsDrq.Drq.Termin != null)
			{
				int freeslot = m_termin.IndexOf(cell.Data.AsDrq.Drq.Termin);
				if (freeslot >= 0)
				{
					bool stillused = false;
					foreach (CyHGraphNode<CyP3PlcBlock, CySignal> drq in m_drqs.NonNull)
					{
						if (drq.Data.AsDrq.Drq.Termin == m_termin[freeslot])
						{
							stillused = true;
							break;
						}
					}
					if (!stillused)
					{
						m_termin[freeslot] = null;
					}
				}
			}

			return slot;
		}

		/// <summary>
		/// Gives -1 for side 1, which includes an empty locations list or a missing DSI location,
		/// and UDBRowsInChop for the other side.
		/// </summary>
		public int AnnealGridRow(int slot, CySignal sig, CyVector<string> locations)
		{
			byte side = 1;
			if (locations.Count > 0)
			{
				// Termin ports are positioned by their termin table entry rather than the DRQ
				// slot; a full table falls back to entry 0.
				if (locations[0] == "termin")
				{
					slot = TerminSlot(sig);
					if (slot < 0)
					{
						slot = 0;
					}
				}
				side = DSISide(slot, locations[0]);
			}
			if (side == 1) return -1;
			return m_chipParams.UDBRowsInChop;
		}

		public int AnnealGridCol(int slot, CySignal sig, CyVector<string> locations)
		{
			if (locations.Count > 0)
			{
				if (locations[0] == "termin")
				{
					slot = TerminSlot(sig);
					if (slot < 0)
					{
						slot = 0;
					}
				}
				// An empty locations list gives column 0.
				return DSIColumn(slot, locations[0]);
			}
			return 0;
		}

		public int AnnealGridKey(int slot, CySignal sig, CyVector<string> locations)
		{
			ushort hash = CyCarrierTypeHash.GetHash(typeof(CyPkDrqBox));
			// Type hash sits in bits 16 and up, container id in bits 12-15, slot in bits 4-11 and
			// locations hash in bits 0-3; the fields stay apart only while the id is below 16, the
			// slot below 256 and the hash below 16.
			return (hash << 16) | (Location.DrqHodId << 12)
				| (slot << 4)
				| CyP3PlcDrq.SignalLocationsHash(locations);
		}

		public CyHGraphNode<CyP3PlcBlock, CySignal> AnnealGridGetSlot(int slot)
		{
			return m_drqs[slot];
		}

		/// <summary>
		/// Unlike Remove, this leaves the node's owner and the termin table unchanged.
		/// </summary>
		public void AnnealGridClearSlot(int slot)
		{
			m_drqs[slot] = null;
		}

		public void AnnealGridJam(int slot, CyHGraphNode<CyP3PlcBlock,CySignal> cell, out CyHGraphNode<CyP3PlcBlock,CySignal> replacedCell)
		{
			// The previous occupant, possibly null, is handed back without clearing its owner or
			// location, and the termin table is not updated.
			replacedCell = m_drqs[slot];
			m_drqs[slot] = cell;
			cell.Data.Owner = this;
			cell.Data.Location = new CyPkDrqBoxLocation(Location, (byte)slot);
		}

		/// <summary>
		/// Number of DRQ slots, fixed at construction.
		/// </summary>
		int m_nWidth;
		CyVector<CyHGraphNode<CyP3PlcBlock, CySignal>> m_drqs;
		CyPkChipParams m_chipParams;
		/// <summary>
		/// Routed termin signals shared by this container's DRQs.
		/// </summary>
		CyVector<CySignal> m_termin;
	}
}
