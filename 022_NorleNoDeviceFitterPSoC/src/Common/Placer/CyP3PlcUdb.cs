/*
 * Models one UDB as a set of placement slots (two LABs, one datapath, one status, one control and
 * four syncs) that a partitioner and an annealer fill, empty and swap. Each CanInsert/CanJam check
 * tests a candidate against the block's shared limits: at most four distinct RC input signals, one
 * external clock, matching clocks, enables and resets between related blocks, and conflicts over
 * the datapath's parallel ports. These checks change no state. Insert, Remove, Jam and ClearSlot
 * change the slots and keep m_rcInUsed and the external clock reference count in step, so every
 * change to a slot must go through them. A datapath can span several UDBs linked by NextInChain,
 * and the numeric slot ids double as the keys of the anneal grid.
 */
#define CODE_ANALYSIS

using System;
using System.IO;
using System.Diagnostics;
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Common.Db.DeviceDb.Arch;
using System.Diagnostics.CodeAnalysis;

namespace NorleNo.Device.FitterPSoC.Common.Placer
{
    /// <summary>
    /// The debugger shows each UDB by its location, since slot contents are only listed through
    /// PrintUser.
    /// </summary>
    [DebuggerDisplay("Location={Location}")]
    class CyP3PlcUdb : CyP3PlcBlock, ICyP3FMPartition<CyP3PlcBlock, CySignal>, CyP3PlcAnneal.ICyPlcAnnealGridComponent
    {
        #region Consts 

        // External clock skip types, for use in several methods
        private enum SkipClockCheck
        {
            /// <summary>
            /// Names the slot whose occupant a jam would replace, so CheckExtClk can ask whether
            /// that occupant holds the last reference to the current external clock; NONE means
            /// nothing is being replaced.
            /// </summary>
            NONE,
            LAB0,
            LAB1,
            DATAPATH,
            CTRL,
            SC,
            SYNC
        };

        // Supported slot types
        public const int LAB_SLOT_0  = 0;
        /// <summary>
        /// Slot ids 0 to 4 each name a single slot, except the two LAB ids, which index m_labs
        /// directly; GetSlot, ClearSlot, CanJam and Jam all switch on these values.
        /// </summary>
        public const int LAB_SLOT_1  = 1;
        public const int DP_SLOT     = 2;
        public const int STATUS_SLOT = 3;
        public const int CTRL_SLOT   = 4;
        /// <summary>
        /// Sync ids start at 10 and are mapped to m_sync indices by taking the remainder modulo
        /// SYNC_SLOT_0, so 10..13 become 0..3 (for example 12 % 10 = 2); the sync's location stores
        /// the index plus 10 again.
        /// </summary>
        public const int SYNC_SLOT_0 = 10;
        public const int SYNC_SLOT_1 = 11;
        public const int SYNC_SLOT_2 = 12;
        public const int SYNC_SLOT_3 = 13;
        #endregion

        #region Fields
        /// <summary>
        /// Set only by Init and not read elsewhere in this class.
        /// </summary>
        private CyIdMap<CySignal> m_signalIds;
        /// <summary>
        /// Bag of every RC input signal demanded by the placed contents; each insert adds a block's
        /// RCInNeeded and each removal, clear or jam takes it back out, and the checks compare its
        /// UniqueCount against four.
        /// </summary>
        private readonly CyBag<CySignal> m_rcInUsed;
        /// <summary>
        /// The single external clock shared by contents that use one; it stays set while
        /// m_extClkRefs is above zero and is reset to null with POSITIVE polarity when the count
        /// drops to zero.
        /// </summary>
        private CySignal m_extClk;
        private CyPolarity m_extClkPol = CyPolarity.POSITIVE;
        /// <summary>
        /// Number of placed contents that use the external clock and reported a non-null clock when
        /// added.
        /// </summary>
        private int m_extClkRefs;
        /// <summary>
        /// Links UDBs that a chained datapath spans; the datapath insert, remove and check methods
        /// walk NextInChain in step with the datapath's NextDPInChain.
        /// </summary>
        private CyP3PlcUdb m_nextInChain;
        private CyP3PlcUdb m_prevInChain;
        /// <summary>
        /// Two entries, indexed by LAB_SLOT_0 and LAB_SLOT_1; a null entry is a free LAB slot.
        /// </summary>
        private readonly CyVector<CyHGraphNode<CyP3PlcBlock, CySignal>> m_labs;
        private CyHGraphNode<CyP3PlcBlock, CySignal> m_dp;
        private CyHGraphNode<CyP3PlcBlock, CySignal> m_sc;
        private CyHGraphNode<CyP3PlcBlock, CySignal> m_cc;
        /// <summary>
        /// Four entries for sync slots 10..13 after the modulo mapping; a null entry is a free sync
        /// slot.
        /// </summary>
        private readonly CyVector<CyHGraphNode<CyP3PlcBlock, CySignal>> m_sync;
        #endregion // Fields

        #region Constructor
        /// <summary>
        /// Starts with no fixing, no external clock and an empty RC bag; the LAB and sync vectors
        /// are sized up front so slot indices can be used directly without bounds growth.
        /// </summary>
        public CyP3PlcUdb(CyPkLocation loc)
            : base(loc, CyP3PlcBlock.FixedBy.NONE)
        {
            m_labs = new CyVector<CyHGraphNode<CyP3PlcBlock, CySignal>>();
            m_labs.SetSize((int)2);
            m_sync = new CyVector<CyHGraphNode<CyP3PlcBlock, CySignal>>();
            m_sync.SetSize((int)4);
            m_rcInUsed = new CyBag<CySignal>();
            m_extClk = null;
            m_extClkPol = CyPolarity.POSITIVE;
            m_extClkRefs = 0;
        }
        #endregion

        #region Methods
        // Initialize the instance
        public override void Init(CyIdMap<CySignal> signals, CyIdMap<CyPterm> pterms, CyDictionary<CyComp, CyP3PlcBlock> cellBlockMap)
        {
            // Only the signal map is kept; the pterm map and the cell-to-block map are not used
            // here.
            m_signalIds = signals;
        }

        /// <summary>
        /// True only when both LAB entries, all four sync entries and the datapath, status and
        /// control slots are null.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                bool rtn = true;
                // Check for empty slots
                foreach (CyHGraphNode<CyP3PlcBlock, CySignal> p in Labs)
                    rtn &= (null == p);
                foreach (CyHGraphNode<CyP3PlcBlock, CySignal> p in Syncs)
                    rtn &= (null == p);
                rtn &= null == m_dp;
                rtn &= null == m_sc;
                rtn &= null == m_cc;
                return rtn;
            }
        }

        public override void PrintUser(TextWriter dst, CyPrintStyle style)
        {
            // Contents print in the fixed order LABs, datapath, status, control, then syncs, each
            // followed by a blank line.
            if (!IsEmpty)
            {
                CyPrintStyle.PrintIndent(dst, style);
                dst.WriteLine("UDB {0} contents:", Location.ToString());
                for (int i = 0; i < Labs.Count; i++)
                {
                    CyHGraphNode<CyP3PlcBlock, CySignal> cell = Labs[i];
                    if (null != cell)
                    {
                        CyP3PlcLab lab = cell.Data.AsLab;
                        lab.PrintUser(dst, style);
                        dst.WriteLine();
                    }
                }
                if (null != m_dp)
                {
                    m_dp.Data.PrintUser(dst, style);
                    dst.WriteLine();
                }
                if (null != m_sc)
                {
                    m_sc.Data.PrintUser(dst, style);
                    dst.WriteLine();
                }
                if (null != m_cc)
                {
                    m_cc.Data.PrintUser(dst, style);
                    dst.WriteLine();
                }
                for (int i = 0; i < Syncs.Count; i++)
                {
                    CyHGraphNode<CyP3PlcBlock, CySignal> cell = Syncs[i];
                    if (null != cell)
                    {
                        CyP3PlcSync sync = cell.Data.AsSync;
                        sync.PrintUser(dst, style);
                        dst.WriteLine();
                    }
                }
            }
            else
            {
                CyPrintStyle.PrintIndent(dst, style);
                dst.WriteLine("UDB {0} is empty.", Location.ToString());
            }
        }

        // Returns the Lab object held by the desired slot.
        public CyP3PlcLab GetLab(int labSlotId)
        {
            // Any id outside 0..1, or an empty slot, gives null instead of an exception.
            if (LAB_SLOT_0 > labSlotId || LAB_SLOT_1 < labSlotId || Labs[labSlotId] == null)
                return null;
            CyHGraphNode<CyP3PlcBlock, CySignal> cell = Labs[labSlotId];
            return cell.Data.AsLab;
        }

        // Returns the Sync object held by the desired slot.
        public CyP3PlcSync GetSync(int syncSlotId)
        {
            // The sync id is reduced modulo SYNC_SLOT_0 before indexing, so id 11 reads m_sync[1].
            int index = syncSlotId % CyP3PlcUdb.SYNC_SLOT_0;
            if (0 > index || 4 < index || Syncs[index] == null)
                return null;
            CyHGraphNode<CyP3PlcBlock, CySignal> cell = Syncs[syncSlotId % CyP3PlcUdb.SYNC_SLOT_0];
            return cell.Data.AsSync;
        }

        // Returns the DP object held by the desired slot.
        public CyP3PlcDP GetDP()
        {
            // Returns null when no datapath is placed; otherwise it returns the node's block
            // viewed as a datapath.
            if (m_dp == null)
                return null;
            CyHGraphNode<CyP3PlcBlock, CySignal> cell = m_dp;
            return cell.Data.AsDP;
        }
        // Common accessors
        public CyPkUdbLocation Location
        {
            // m_location is held as the base location type; this UDB is always built with a UDB
            // location, so the getter casts it back.
            get { return (CyPkUdbLocation)m_location; }
            set { m_location = value; }
        }
        /// <summary>
        /// Null at either end of a chain; the chained datapath walks stop when they reach a null
        /// link.
        /// </summary>
        public CyP3PlcUdb NextInChain
        {
            get { return m_nextInChain; }
            set { m_nextInChain = value; }
        }
        public CyP3PlcUdb PrevInChain
        {
            get { return m_prevInChain; }
            set { m_prevInChain = value; }
        }

        public CyVector<CyHGraphNode<CyP3PlcBlock, CySignal>> Labs
        {
            get { return m_labs; }
        }
        public CyVector<CyHGraphNode<CyP3PlcBlock, CySignal>> Syncs
        {
            get { return m_sync; }
        }
        public CyHGraphNode<CyP3PlcBlock, CySignal> DP
        {
            get { return m_dp; }
            set { m_dp = value; }
        }
        public CyHGraphNode<CyP3PlcBlock, CySignal> Status
        {
            get { return m_sc; }
            set { m_sc = value; }
        }
        public CyHGraphNode<CyP3PlcBlock, CySignal> Ctrl
        {
            get { return m_cc; }
            set { m_cc = value; }
        }

        // Clears a slot to ready it for re-use
        public void ClearSlot(int slot)
        {
            int index;
            CyHGraphNode<CyP3PlcBlock, CySignal> cell;

            // Frees a slot by giving back its RC demand and external clock reference, then nulling
            // it. Unlike the Remove methods, it leaves the occupant's Owner and this block's Fixed
            // flags as they are. Slot ids that match no case, or slots that are already empty, do
            // nothing.
            switch (slot)
            {
                case LAB_SLOT_0:
                case LAB_SLOT_1:
                    if (LAB_SLOT_0 <= slot && LAB_SLOT_1 >= slot && m_labs[slot] != null)
                    {
                        m_rcInUsed.Remove(Labs[slot].Data.AsLab.RCInNeeded());
                        RemoveExtClk(Labs[slot].Data.AsLab);
                        m_labs[slot] = null;
                    }
                    break;
                case DP_SLOT:
                    if (DP != null)
                    {
                        m_rcInUsed.Remove(DP.Data.AsDP.RCInNeeded());
                        RemoveExtClk(DP.Data.AsDP);
                        m_dp = null;
                    }
                    break;
                case STATUS_SLOT:
                    if (Status != null)
                    {
                        m_rcInUsed.Remove(Status.Data.AsStatus.RCInNeeded());
                        RemoveExtClk(Status.Data.AsStatus);
                        m_sc = null;
                    }
                    break;
                case CTRL_SLOT:
                    if (Ctrl != null)
                    {
                        m_rcInUsed.Remove(Ctrl.Data.AsCtrl.RCInNeeded());
                        RemoveExtClk(Ctrl.Data.AsCtrl);
                        m_cc = null;
                    }
                    break;
                case SYNC_SLOT_0:
                case SYNC_SLOT_1:
                case SYNC_SLOT_2:
                case SYNC_SLOT_3:
                    // For example slot 13 clears m_sync[3]; the bound check only guards the array
                    // access.
                    index = slot % CyP3PlcUdb.SYNC_SLOT_0;
                    if (0 <= index && 4 > index && m_sync[index] != null)
                    {
                        cell = m_sync[index];
                        m_rcInUsed.Remove(cell.Data.AsSync.RCInNeeded());
                        RemoveExtClk(cell.Data.AsSync);
                        m_sync[index] = null;
                    }
                    break;
            }
        }
        /// <summary>
        /// Returns the node in a slot without changing anything; ids that match no slot, such as 5,
        /// give null.
        /// </summary>
        public CyHGraphNode<CyP3PlcBlock, CySignal> GetSlot(int slot)
        {
            switch (slot)
            {
                case LAB_SLOT_0:
                case LAB_SLOT_1:
                    return m_labs[slot];
                case DP_SLOT:
                    return DP;
                case STATUS_SLOT:
                    return Status;
                case CTRL_SLOT:
                    return Ctrl;
                case SYNC_SLOT_0:
                case SYNC_SLOT_1:
                case SYNC_SLOT_2:
                case SYNC_SLOT_3:
                    return m_sync[slot % CyP3PlcUdb.SYNC_SLOT_0];
            }

            return null;

        }
        #endregion

        #region Partition Methods

        /// <summary>
        /// Membership is by node reference across all nine slots.
        /// </summary>
        public bool Contains(CyHGraphNode<CyP3PlcBlock, CySignal> cell)
        {
            return m_labs.Contains(cell) || m_dp == cell || m_sc == cell || m_cc == cell || m_sync.Contains(cell);
        }

        // For all cell additions, we are in the context of the parent being this instance.
        // The cell content will be updated as required and have the parent set.
        public bool CanAdd(CyHGraphNode<CyP3PlcBlock, CySignal> cell)
        {
            // Adding is dispatched to the block held in cell.Data, so each block kind decides
            // which slot check applies when it goes into this UDB.
            return cell.Data.CanInsertIntoUdb(this, cell);
        }
        public void Add(CyHGraphNode<CyP3PlcBlock, CySignal> cell)
        {
            // Without a slot id, the block picks its own slot.
            cell.Data.InsertIntoUdb(this, cell);
        }
        /// <summary>
        /// slotId names the target slot, using the same numbering as the slot constants.
        /// </summary>
        public void Add(CyHGraphNode<CyP3PlcBlock, CySignal> cell, int slotId)
        {
            cell.Data.InsertIntoUdb(this, cell, slotId);
        }
        public bool CanRemove(CyHGraphNode<CyP3PlcBlock, CySignal> cell)
        {
            // A block that is not partitionable can never leave this UDB, whatever its own removal
            // check would say.
            if (!cell.Data.IsPartitionable)
                return false;
            return cell.Data.CanRemoveFromUdb(this, cell);
        }
        /// <summary>
        /// The result comes from the block's own removal; the LAB and sync removals here return the
        /// freed index and the others return -1.
        /// </summary>
        public int Remove(CyHGraphNode<CyP3PlcBlock, CySignal> cell)
        {
            return (cell.Data.RemoveFromUdb(this, cell));
        }

        /// <summary>
        /// The checks add trial demand to the bag returned here and test it, leaving m_rcInUsed
        /// itself to the insert, remove and jam methods.
        /// </summary>
        public CyBag<CySignal> RCInUsed { get { return new CyBag<CySignal>(m_rcInUsed); } }
        public CySignal ExtClk { get { return m_extClk; } }
        public CyPolarity ExtClkPol { get { return m_extClkPol; } }
        // Using the item this will update the external clock if needed.
        // The jamming bool indicates whether this is a add against and existing or
        // a normal insertion.
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "jamming")]
        private void AddExtClk(CyP3PlcUDBContent item, bool jamming)
        {
            // Only contents that use the external clock and report a non-null clock count; the
            // newest such item's clock and polarity overwrite the shared values and the reference
            // count goes up by one.
            if (item != null && item.ExtClkUsed)
            {
                CyPolarity invert;
                CySignal clk = item.GetClock(out invert);
                if (clk != null)
                {
                    m_extClk = clk;
                    m_extClkPol = invert;
                    m_extClkRefs++;
                }
            }

        }
        // Based on the state of an archetecture element determine refernce counting to see if
        // the external clock is still required.
        private void RemoveExtClk(CyP3PlcUDBContent item)
        {
            // Mirrors AddExtClk: the same two conditions must hold for the count to drop, so adds
            // and removes stay paired. Example: two LABs on external clock X give a count of 2;
            // removing one leaves 1 and X stays; removing the other reaches 0 and clears X.
            if (item != null && item.ExtClkUsed)
            {
                CyPolarity invert;
                CySignal clk = item.GetClock(out invert);
                if (clk != null)
                {
                    m_extClkRefs--;
                    if (0 == m_extClkRefs)
                    {
                        m_extClk = null;
                        m_extClkPol = CyPolarity.POSITIVE;
                    }
                }
            }
        }
        private int ExtClkRefs { get { return m_extClkRefs; } }

        /// <summary>
        /// Dispatches on the slot id to the kind-specific jam check. replacedCell reports the
        /// occupant that would be displaced, and unknown ids give false.
        /// </summary>
        public bool CanJam(int slot, CyHGraphNode<CyP3PlcBlock, CySignal> cell, out CyHGraphNode<CyP3PlcBlock, CySignal> replacedCell)
        {
            replacedCell = null;
            switch (slot)
            {
                case LAB_SLOT_0:
                case LAB_SLOT_1:
                    return CanJamLab(cell, slot, out replacedCell);
                case DP_SLOT:
                    return CanJamDP(cell, out replacedCell);
                case CTRL_SLOT:
                    return CanJamCtrl(cell, out replacedCell);
                case STATUS_SLOT:
                    return CanJamStatus(cell, out replacedCell);
                case SYNC_SLOT_0:
                case SYNC_SLOT_1:
                case SYNC_SLOT_2:
                case SYNC_SLOT_3:
                    return CanJamSync(cell, slot, out replacedCell);
            }
            return false;

        }
        /// <summary>
        /// Performs the replacement that CanJam approved for the same slot; it does not check
        /// again, so CanJam should be called first.
        /// </summary>
        public void Jam(int slot, CyHGraphNode<CyP3PlcBlock, CySignal> cell, out CyHGraphNode<CyP3PlcBlock, CySignal> replacedCell)
        {
            replacedCell = null;
            switch (slot)
            {
                case LAB_SLOT_0:
                case LAB_SLOT_1:
                    JamLab(cell, slot, out replacedCell);
                    break;
                case DP_SLOT:
                    JamDP(cell, out replacedCell);
                    break;
                case CTRL_SLOT:
                    JamCtrl(cell, out replacedCell);
                    break;
                case STATUS_SLOT:
                    JamStatus(cell, out replacedCell);
                    break;
                case SYNC_SLOT_0:
                case SYNC_SLOT_1:
                case SYNC_SLOT_2:
                case SYNC_SLOT_3:
                    JamSync(cell, slot, out replacedCell);
                    break;
            }
        }

        /// <summary>
        /// Tests a LAB for this UDB in the order: RC limit, fixed location, slot id, free slot,
        /// clock, then reset/preset agreement. A negative labSlotId means any free LAB slot will
        /// do, while 2 or more is rejected.
        /// </summary>
        public bool CanInsertLab(CyHGraphNode<CyP3PlcBlock, CySignal> cell, int labSlotId)
        {
            CyP3PlcLab lab = cell.Data.AsLab;
            CyPkLabLocation loc = lab.Location;

            // Make sure we won't exceed the max number of RC inputs
            CyBag<CySignal> localRc = RCInUsed;
            // Example: if the placed contents use RC signals A, B and C and the LAB needs C and D,
            // the unique count is 4 and the check passes; needing E as well makes it 5 and the LAB
            // is rejected.
            localRc.Add(lab.RCInNeeded());
            if (localRc.UniqueCount > 4)
                return false;

            // If the lab is fixed, make sure it's being inserted into the correct Location
            if (lab.IsFixed)
            {
                // A fixed LAB may only go into the UDB at its fixed row and column.
                if (loc.RowId != Location.RowId || loc.ColId != Location.ColId)
                    return false;
            }

            // Check for good slot id
            if (labSlotId >= 2)
                return false;

            // Check if there is an open slot
            if (labSlotId < 0)
            {
                // With no slot requested, at least one LAB entry must be null.
                bool open = false;
                foreach (CyHGraphNode<CyP3PlcBlock, CySignal> c in m_labs)
                {
                    if (null == c)
                    {
                        open = true;
                        break;
                    }
                }
                if (!open)
                    return false;
            }
            else if (m_labs[labSlotId] != null)
                return false;

            // Check clock equations
            // Must use external clock or only have one clock
            {
                // Only the first signal gathered from the clock equation is checked against the
                // external clock rules; a LAB with no clock equation skips the clock check. The
                // reset check passes -1, so it compares against every placed LAB.
                CySet<CySignal> clkset = new CySet<CySignal>();
                CySignal prev = null;
                {
                    CyPolarity inv;
                    CyEqn eqn = cell.Data.AsLab.GetClockEqn(out inv);
                    if (null != eqn)
                        eqn.GatherSignals(clkset);
                    if (0 < clkset.Count)
                    {
                        prev = clkset[0];
                        // Must either be an external clock, local clock or a DSI signal (i.e. not a RC or a BUS clock!)
                        if (!CheckExtClk(SkipClockCheck.NONE, prev, lab.ExtClkUsed))
                            return false;
                    }
                }

                // Check for reset/preset
                return CheckResetConstraint(lab, -1);
            }
        }
        /// <summary>
        /// A negative slot id takes the first null LAB entry; the caller must have confirmed a free
        /// slot with CanInsertLab, because FindIndex gives no usable index when none is free.
        /// </summary>
        public void InsertLab(CyHGraphNode<CyP3PlcBlock, CySignal> cell, int labSlotId)
        {
            if (labSlotId < 0)
            {
                int i = m_labs.FindIndex(
                    delegate(CyHGraphNode<CyP3PlcBlock, CySignal> t)
                    {
                        return (t == null);
                    });
                m_labs[i] = cell;
                labSlotId = i;
            }
            else
                m_labs[labSlotId] = cell;

            // Ownership and location are set before UpdateFixedState so the new LAB's fixing is
            // seen, and the RC demand and clock reference are then counted.
            cell.Data.AsLab.Owner = this;
            cell.Data.Location = new CyPkLabLocation(this.Location, (byte)labSlotId);
            UpdateFixedState();
            m_rcInUsed.Add(cell.Data.AsLab.RCInNeeded());
            AddExtClk(cell.Data.AsLab, false);
        }
        /// <summary>
        /// Finds the LAB by reference, frees its slot, and undoes in reverse what InsertLab
        /// recorded; it returns the freed slot index.
        /// </summary>
        public int RemoveLab(CyHGraphNode<CyP3PlcBlock, CySignal> cell)
        {
            int i = m_labs.FindIndex(delegate(CyHGraphNode<CyP3PlcBlock, CySignal> t)
            {
                return t == cell;
            });
            m_labs[i] = null;
            cell.Data.AsLab.Owner = null;
            UpdateFixedState();
            m_rcInUsed.Remove(cell.Data.AsLab.RCInNeeded());
            RemoveExtClk(cell.Data.AsLab);
            return i;
        }

        // Jam a lab into the desired slot
        private bool CanJamLab(CyHGraphNode<CyP3PlcBlock, CySignal> cell, int labSlotId, out CyHGraphNode<CyP3PlcBlock, CySignal> replacedLab)
        {
            // labSlot stays -1 when the target slot is empty, and becomes the target index when it
            // is occupied, so the reset check leaves out the LAB being replaced.
            int labSlot = -1;
            replacedLab = null;

            // Make sure it is not fixed
            if (m_labs[labSlotId] != null)
            {
                // An occupied target slot holding a fixed LAB cannot be displaced.
                labSlot = labSlotId;
                if (m_labs[labSlotId].Data.IsFixed)
                    return false;
            }

            // Check if adding this lab will cause us to exceed the number of unique rc's we can have.
            replacedLab = m_labs[labSlotId];
            // The RC check is done as if the swap had happened: the occupant's demand comes out of
            // the bag before the newcomer's goes in.
            CyBag<CySignal> localRc = RCInUsed;
            if (null != replacedLab)
                localRc.Remove(replacedLab.Data.AsLab.RCInNeeded());
            localRc.Add(cell.Data.AsLab.RCInNeeded());
            if (localRc.UniqueCount > 4)
                return false;

            // Check Clock equation, only works if there is really one clock on the equation or it uses the external clock
            {
                SkipClockCheck skip;
                CySet<CySignal> clkset = new CySet<CySignal>();
                CySignal prev = null;
                {
                    CyPolarity inv;
                    CyEqn eqn = cell.Data.AsLab.GetClockEqn(out inv);
                    if (null != eqn)
                        eqn.GatherSignals(clkset);
                }
                if (0 < clkset.Count)
                {
                    // Naming the LAB slot lets CheckExtClk accept a different external clock when
                    // the displaced LAB holds its only reference.
                    prev = clkset[0];
                    // Need to make sure we take this LAB out of local removable that we are testing against.
                    if (LAB_SLOT_0 == labSlotId)
                        skip = SkipClockCheck.LAB0;
                    else
                        skip = SkipClockCheck.LAB1;
                    if (!CheckExtClk(skip, prev, cell.Data.AsLab.ExtClkUsed))
                        return false;
                }
            }

            // Leaving out the replaced LAB matters: with LABs on reset R1 and R2 in slots 0 and 1,
            // a newcomer on R2 jammed into slot 0 is compared only with slot 1 and passes.
            return CheckResetConstraint(cell.Data.AsLab, labSlot);

        }

        private void JamLab(CyHGraphNode<CyP3PlcBlock, CySignal> cell, int labSlotId, out CyHGraphNode<CyP3PlcBlock, CySignal> replacedLab)
        {
            // Swaps without the free-slot and fixing checks; the displaced node is handed back so
            // the caller can re-home it. Its demand and clock reference are given back before the
            // newcomer's clock reference is counted.
            replacedLab = m_labs[labSlotId];
            m_labs[labSlotId] = cell;
            m_rcInUsed.Add(cell.Data.AsLab.RCInNeeded());
            if (null != replacedLab)
            {
                m_rcInUsed.Remove(replacedLab.Data.AsLab.RCInNeeded());
                RemoveExtClk(replacedLab.Data.AsLab);
            }

            AddExtClk(cell.Data.AsLab, true);
            cell.Data.AsLab.Owner = this;
            cell.Data.Location = new CyPkLabLocation(this.Location, (byte)labSlotId);
        }

        /// <summary>
        /// A datapath is accepted only if it is the head of its chain, the datapath slot is free,
        /// its parallel ports do not clash with the status, control or sync slots, and the helper
        /// accepts every link of the chain.
        /// </summary>
        public bool CanInsertDP(CyHGraphNode<CyP3PlcBlock, CySignal> cell)
        {
            CyP3PlcDP dp = cell.Data.AsDP;

            CyBag<CySignal> localRc = RCInUsed;
            localRc.Add(dp.RCInNeeded());
            if (localRc.UniqueCount > 4)
                return false;

            // If the DP is fixed, make sure it's being inserted into the correct Location
            CyPkDPLocation loc = dp.Location;
            if (dp.IsFixed)
            {
                if (loc.RowId != Location.RowId || loc.ColId != Location.ColId)
                    return false;
            }

            // Check for availabilty of our peer slots
            if (DP != null)
                return false;
            CyPkDatapathCell datapath = dp.DP;
            // Only the first datapath of a chain is placed directly; later links follow through
            // InsertDP.
            if (datapath.GetPrevInChain() != null)
                return false;
            // A datapath using parallel in needs the status slot and every sync slot empty.
            if (datapath.UsesParallelIn && Status != null)
                return false;
            if (datapath.UsesParallelIn)
            {
                foreach (CyHGraphNode<CyP3PlcBlock, CySignal> c in m_sync)
                {
                    if (null != c)
                        return false;
                }
            }
            // Parallel out needs the control slot empty, and parallel in also excludes a C7
            // control with a routed load or enable.
            if (datapath.UsesParallelOut && m_cc != null)
                return false;
            if (datapath.UsesParallelIn && m_cc != null && m_cc.Data.AsCtrl.IsC7 &&
                (m_cc.Data.AsCtrl.C7.HasRoutedLoad || m_cc.Data.AsCtrl.C7.HasRoutedEnable))
                return false;

            return CanInsertDPHelper(dp);
        }
        /// <summary>
        /// Walks this UDB and its NextInChain successors in step with the datapath chain, checking
        /// each pair for the RC limit, the clock, a free datapath slot and the parallel-port
        /// conflicts. The walk stops when either chain ends.
        /// </summary>
        protected bool CanInsertDPHelper(CyP3PlcDP dp)
        {
            CyPkDatapathCell datapath;
            // Check for operating conditions
            CyP3PlcUdb udb = this;
            CyP3PlcDP nextDP = dp;
            do
            {
                CyBag<CySignal> localRc = udb.RCInUsed;
                localRc.Add(nextDP.RCInNeeded());
                if (localRc.UniqueCount > 4)
                    return false;

                datapath = nextDP.DP;
                CyPolarity invert;
                CySignal clk = datapath.GetClock(out invert);
                if (!udb.CheckExtClk(SkipClockCheck.NONE, clk, nextDP.ExtClkUsed))
                    return false;
                // For this UDB, the datapath slot was already found empty by CanInsertDP; for
                // later UDBs in the chain, this is the only check.
                if (udb.m_dp != null)
                    return false;
                if (datapath.UsesParallelIn && udb.m_sc != null)
                    return false;
                if (datapath.UsesParallelOut && udb.m_cc != null)
                    return false;
                if (datapath.UsesParallelIn && udb.m_cc != null && udb.m_cc.Data.AsCtrl.IsC7 &&
                    (udb.m_cc.Data.AsCtrl.C7.HasRoutedLoad || udb.m_cc.Data.AsCtrl.C7.HasRoutedEnable))
                    return false;
                // A datapath chain longer than the UDB chain fails. For example, three linked
                // datapaths starting at a UDB with one successor leave a third datapath after two
                // passes, so the method returns false; a shorter datapath chain passes.
                udb = udb.NextInChain;
                nextDP = nextDP.NextDPInChain;
            } while (udb != null && nextDP != null);
            // Fails if more DP's then chain available udb
            if (nextDP != null)
                return (false);

            return true;
        }
        /// <summary>
        /// Places each link of the datapath chain into the matching UDB of the UDB chain. Each UDB
        /// gets its own owner, location, fixed state, RC demand and clock reference, so removal
        /// must also walk the whole chain.
        /// </summary>
        public void InsertDP(CyHGraphNode<CyP3PlcBlock, CySignal> cell)
        {
            CyP3PlcDP mSc = cell.Data.AsDP;
            CyP3PlcUdb udb = this;
            do
            {
                // The slot holds the node wrapping each link, not the cell passed in, so later
                // links land in their own nodes.
                udb.m_dp = mSc.WrapperNode;
                mSc.Owner = udb;
                mSc.Location = new CyPkDPLocation(udb.Location);
                udb.UpdateFixedState();
                udb.m_rcInUsed.Add(mSc.RCInNeeded());
                udb.AddExtClk(mSc, false);
                udb = udb.NextInChain;
                mSc = mSc.NextDPInChain;
            } while (udb != null && mSc != null);

        }
        /// <summary>
        /// Only the head of an unfixed datapath chain can be removed, because RemoveDP clears the
        /// whole chain from that point.
        /// </summary>
        public bool CanRemoveDP(CyHGraphNode<CyP3PlcBlock, CySignal> cell)
        {
            if (cell.Data.AsDP.DP.GetPrevInChain() != null)
                return false;
            if (cell.Data.IsFixed)
                return false;
            return true;
        }
        /// <summary>
        /// Undoes InsertDP link by link along both chains.
        /// </summary>
        public int RemoveDP(CyHGraphNode<CyP3PlcBlock, CySignal> cell)
        {
            CyP3PlcDP mSc = cell.Data.AsDP;
            CyP3PlcUdb udb = this;
            do
            {
                udb.m_dp = null;
                mSc.Owner = null;
                udb.UpdateFixedState();
                udb.m_rcInUsed.Remove(mSc.RCInNeeded());
                udb.RemoveExtClk(mSc);
                udb = udb.NextInChain;
                mSc = mSc.NextDPInChain;
            } while (udb != null && mSc != null);

            // A datapath has a single slot, so there is no slot index to report and -1 is
            // returned.
            return (-1);
        }
        /// <summary>
        /// Unlike CanInsertDP, this does not check chain position, the fixed location, or the later
        /// UDBs of a chain. It rejects a fixed occupant, checks the RC limit as if swapped, and
        /// checks the same parallel-port conflicts.
        /// </summary>
        private bool CanJamDP(CyHGraphNode<CyP3PlcBlock, CySignal> cell, out CyHGraphNode<CyP3PlcBlock, CySignal> replacedDP)
        {
            CyPkDatapathCell datapath;
            CyP3PlcDP dp = cell.Data.AsDP;
            replacedDP = null;
            // First need to make sure we aren't jamming a fixed component
            if (m_dp != null && m_dp.Data.IsFixed)
                return false;

            // Check if adding this DP will cause us to exceed the number of unique rc's we can have.
            replacedDP = m_dp;
            // The displaced datapath's RC demand is taken out before the newcomer's is added.
            CyBag<CySignal> localRc = RCInUsed;
            if (null != replacedDP)
                localRc.Remove(replacedDP.Data.AsDP.RCInNeeded());
            localRc.Add(dp.RCInNeeded());
            if (localRc.UniqueCount > 4)
                return false;

            // Check for availabilty of our peer slots, no longer worry about availability of peer slots, since
            // we can jam into them.
            datapath = dp.DP;
            if (datapath.UsesParallelIn && m_sc != null)
                return false;
            if (datapath.UsesParallelOut && m_cc != null)
                return false;
            if (datapath.UsesParallelIn && m_cc != null && m_cc.Data.AsCtrl.IsC7 &&
                (m_cc.Data.AsCtrl.C7.HasRoutedLoad || m_cc.Data.AsCtrl.C7.HasRoutedEnable))
                return false;
            // Any placed sync blocks a parallel-in datapath; the loop returns on the first
            // non-null entry.
            if (datapath.UsesParallelIn)
            {
                foreach (CyHGraphNode<CyP3PlcBlock, CySignal> c in m_sync.NonNull)
                    return false;
            }

            CyPolarity invert;
            CySignal clk = datapath.GetClock(out invert);
            // DATAPATH lets a different external clock pass when the displaced datapath holds the
            // only reference.
            if (!CheckExtClk(SkipClockCheck.DATAPATH, clk, dp.ExtClkUsed))
                return false;

            return true;
        }
        /// <summary>
        /// Swaps the datapath slot and moves RC demand and clock references from the old occupant
        /// to the new one. The displaced node goes back to the caller.
        /// </summary>
        private void JamDP(CyHGraphNode<CyP3PlcBlock, CySignal> cell, out CyHGraphNode<CyP3PlcBlock, CySignal> replacedDP)
        {
            replacedDP = DP;
            DP = cell;
            m_rcInUsed.Add(cell.Data.AsDP.RCInNeeded());
            if (null != replacedDP)
            {
                m_rcInUsed.Remove(replacedDP.Data.AsDP.RCInNeeded());
                RemoveExtClk(replacedDP.Data.AsDP);
            }
            AddExtClk(cell.Data.AsDP, true);
            cell.Data.AsDP.Owner = this;
            cell.Data.Location = new CyPkDPLocation(this.Location);
        }

        /// <summary>
        /// Every condition is evaluated and then combined. The status slot must be free, no sync
        /// may be placed, a C7 control with a routed load or enable excludes it, and a parallel-in
        /// datapath excludes it.
        /// </summary>
        public bool CanInsertSC(CyHGraphNode<CyP3PlcBlock, CySignal> cell)
        {
            CyP3PlcSC sc = cell.Data.AsStatus;

            // If the SC is fixed, make sure it's being inserted into the correct Location
            CyPkSCLocation loc = sc.Location;
            if (sc.IsFixed)
            {
                if (loc.RowId != Location.RowId || loc.ColId != Location.ColId)
                    return false;
            }

            // Check if adding this SC will cause us to exceed the number of unique rc's we can have.
            CyBag<CySignal> localRc = RCInUsed;
            localRc.Add(sc.RCInNeeded());
            if (localRc.UniqueCount > 4)
                return false;

            // Check for availabilty of our peer slots
            CyPolarity polarity;
            CySignal clk;
            if (cell.Data.IsStatusI)
                clk = cell.Data.AsStatusI.SCI.GetClock(out polarity);
            else
                clk = cell.Data.AsStatus.SC.GetClock(out polarity);
            // The clock comes from the SCI cell for an interrupt-style status and from the SC cell
            // otherwise.
            bool extClk = CheckExtClk(SkipClockCheck.NONE, clk, sc.ExtClkUsed);

            // Check for reset/preset
            bool okayReset = CheckResetConstraint(sc);
                 
            // The loop sets avail to false on the first non-null sync, so any placed sync makes
            // status insertion fail.
            bool avail = true;
            foreach (CyHGraphNode<CyP3PlcBlock, CySignal> sync in Syncs.NonNull)
            {
                avail = false;
                break;
            }
            bool av2 = null == m_sc;
            bool av3 = null == m_cc || false == (m_cc.Data.AsCtrl.IsC7 &&
                (m_cc.Data.AsCtrl.C7.HasRoutedLoad || m_cc.Data.AsCtrl.C7.HasRoutedEnable));
            bool av4 = null == m_dp || false == m_dp.Data.AsDP.DP.UsesParallelIn;

            // Check for clock sharing between Ctrl, Status and Sync
            bool valid_clocks = CheckCtrlStatusSyncClocks(m_cc, cell);
            // An interrupt-style status and a C7 control cannot share a UDB; the same rule is
            // enforced from the control side.
            bool c7invalid = cell.Data.IsStatusI && m_cc != null && m_cc.Data.AsCtrl.IsC7;

            return (extClk && okayReset && avail && av2 && av3 && av4 && valid_clocks && !c7invalid);
        }
        /// <summary>
        /// Assumes CanInsertSC passed; it fills the slot, records ownership and location, refreshes
        /// the fixed state, and counts RC demand and the clock reference.
        /// </summary>
        public void InsertSC(CyHGraphNode<CyP3PlcBlock, CySignal> cell)
        {
            CyP3PlcSC m_SC = cell.Data.AsStatus;
            m_sc = cell;
            m_SC.Owner = this;
            m_SC.Location = new CyPkSCLocation(this.Location);
            UpdateFixedState();
            m_rcInUsed.Add(m_SC.RCInNeeded());
            AddExtClk(m_SC, false);
        }
        /// <summary>
        /// Clears the status slot and gives back what InsertSC counted; -1 because there is only
        /// one status slot.
        /// </summary>
        public int RemoveSC(CyHGraphNode<CyP3PlcBlock, CySignal> cell)
        {
            cell.Data.AsStatus.Owner = null;
            m_sc = null;
            UpdateFixedState();

            m_rcInUsed.Remove(cell.Data.AsStatus.RCInNeeded());
            RemoveExtClk(cell.Data.AsStatus);
            return (-1);
        }
        /// <summary>
        /// Same rules as CanInsertSC, except that an occupied status slot is allowed when its
        /// occupant is not fixed, and the RC and external-clock checks treat that occupant as
        /// already gone.
        /// </summary>
        private bool CanJamStatus(CyHGraphNode<CyP3PlcBlock, CySignal> cell, out CyHGraphNode<CyP3PlcBlock, CySignal> replacedStatus)
        {
            replacedStatus = null;
            // Make sure we can replace this component in the current UDB slot
            if (Status != null && Status.Data.IsFixed)
                return false;

            // Check if adding this SC will cause us to exceed the number of unique rc's we can have.
            replacedStatus = Status;
            CyBag<CySignal> localRc = RCInUsed;
            if (null != replacedStatus)
                localRc.Remove(replacedStatus.Data.AsStatus.RCInNeeded());
            localRc.Add(cell.Data.AsStatus.RCInNeeded());
            if (localRc.UniqueCount > 4)
                return false;

            CyPolarity polarity;
            CySignal c;
            if (cell.Data.IsStatusI)
                c = cell.Data.AsStatusI.SCI.GetClock(out polarity);
            else
                c = cell.Data.AsStatus.SC.GetClock(out polarity);

            // check the synch components, they must either be free or have the same clock
            bool okaySync = true;
            // Any placed sync still rejects the jam.
            foreach (CyHGraphNode<CyP3PlcBlock, CySignal> p in Syncs.NonNull)
            {
                okaySync = false;
                break;
            }
            bool okayReset = CheckResetConstraint(cell.Data.AsStatus);
            bool okayExtClk = CheckExtClk(SkipClockCheck.SC, c, cell.Data.AsStatus.ExtClkUsed);

            // Check if the control plane is available
            bool av3 = m_cc == null || false == (m_cc.Data.AsCtrl.IsC7 &&
                (m_cc.Data.AsCtrl.C7.HasRoutedLoad || m_cc.Data.AsCtrl.C7.HasRoutedEnable));
            // Check if the Dp is available
            bool av4 = m_dp == null || false == m_dp.Data.AsDP.DP.UsesParallelIn;

            // Check for clock sharing between Ctrl, Status and Sync
            bool valid_clocks = CheckCtrlStatusSyncClocks(m_cc, cell);

            bool c7invalid = cell.Data.IsStatusI && m_cc != null && m_cc.Data.AsCtrl.IsC7;

            // Indicate whether valid to do above actions
            return okayExtClk && okayReset && okaySync && av3 && av4 && valid_clocks && !c7invalid;
        }
        /// <summary>
        /// Replaces the status occupant and moves RC demand and clock references from the old node
        /// to the new one, returning the displaced node.
        /// </summary>
        private void JamStatus(CyHGraphNode<CyP3PlcBlock, CySignal> cell, out CyHGraphNode<CyP3PlcBlock, CySignal> replacedStatus)
        {
            replacedStatus = Status;
            Status = cell;
            m_rcInUsed.Add(cell.Data.AsStatus.RCInNeeded());
            if (null != replacedStatus)
            {
                m_rcInUsed.Remove(replacedStatus.Data.AsStatus.RCInNeeded());
                RemoveExtClk(replacedStatus.Data.AsStatus);
            }
            AddExtClk(cell.Data.AsStatus, true);
            cell.Data.AsStatus.Owner = this;
            cell.Data.Location = new CyPkSCLocation(this.Location);
        }

        /// <summary>
        /// Checks the fixed location, RC limit, clock, and reset agreement with the status, then
        /// the slot conflicts. A control with no clock skips the external clock check entirely.
        /// </summary>
        public bool CanInsertCtrl(CyHGraphNode<CyP3PlcBlock, CySignal> cell)
        {
            CyP3PlcCtrl ctrl = cell.Data.AsCtrl;

            // If the CC is fixed, make sure it's being inserted into the correct Location
            CyPkCCLocation loc = ctrl.Location;
            if (ctrl.IsFixed)
            {
                if (loc.RowId != Location.RowId || loc.ColId != Location.ColId)
                    return false;
            }

            // Check if adding this SC will cause us to exceed the number of unique rc's we can have.
            CyBag<CySignal> localRc = RCInUsed;
            localRc.Add(ctrl.RCInNeeded());
            if (localRc.UniqueCount > 4)
                return false;

            CyPolarity polarity;
            CySignal clk;
            if (ctrl.IsC7)
                clk = ctrl.C7.GetClock(out polarity);
            else
                clk = ctrl.CC.GetClock(out polarity);
            // extClk stays true when the control reports no clock.
            bool extClk = true;
            if (null != clk)
                extClk = CheckExtClk(SkipClockCheck.NONE, clk, ctrl.ExtClkUsed);

            // Check for reset/preset
            bool okayReset = CheckResetConstraint(ctrl);

            // Make sure the syncs are free
            bool avail = true;
            foreach (CyHGraphNode<CyP3PlcBlock, CySignal> sync  in Syncs.NonNull)
            {
                avail = false;
                break;
            }

            bool av2 = m_cc == null;
            bool av3;
            //
            // NOTE.  If the datapath (DP) is present then a comparison is not allowed since
            // the status flags are taken from the datapath unit outputs
            //
            if (ctrl.IsC7)
                av3 = (null == m_sc && avail) || (ctrl.C7.HasRoutedLoad == false && ctrl.C7.HasRoutedEnable == false);
            else
                av3 = true;
            bool av4 = m_dp == null || false == m_dp.Data.AsDP.DP.UsesParallelOut;
            // A C7 control with a routed load or enable may not join a datapath that uses parallel
            // in. av3 lets a C7 in only when the status and sync slots are empty or it routes
            // neither load nor enable.
            bool av5 = m_dp == null || false == m_dp.Data.AsDP.DP.UsesParallelIn || false == ctrl.IsC7 ||
                (ctrl.C7.HasRoutedLoad == false && ctrl.C7.HasRoutedEnable == false);

            // Check for clock sharing between Ctrl, Status and Sync
            bool valid_clocks = CheckCtrlStatusSyncClocks(cell, m_sc);

            // Enforce constraint that a C7 and an Isr cannot be in the same udb
            bool c7invalid = ctrl.IsC7 && m_sc != null && m_sc.Data.IsStatusI;

            return (av2 && av3 && av4 && av5 && valid_clocks && extClk && okayReset && !c7invalid);
        }
        /// <summary>
        /// Assumes CanInsertCtrl passed; it records the control and counts its RC demand and clock
        /// reference.
        /// </summary>
        public void InsertCtrl(CyHGraphNode<CyP3PlcBlock, CySignal> cell)
        {
            CyP3PlcCtrl mCc = cell.Data.AsCtrl;
            m_cc = cell;
            mCc.Owner = this;
            mCc.Location = new CyPkCCLocation(this.Location);
            UpdateFixedState();
            m_rcInUsed.Add(mCc.RCInNeeded());
            AddExtClk(mCc, false);
        }
        /// <summary>
        /// Clears the control slot and gives back its counted resources; -1 because there is only
        /// one control slot.
        /// </summary>
        public int RemoveCtrl(CyHGraphNode<CyP3PlcBlock, CySignal> cell)
        {
            cell.Data.AsCtrl.Owner = null;
            m_cc = null;
            UpdateFixedState();
            m_rcInUsed.Remove(cell.Data.AsCtrl.RCInNeeded());
            RemoveExtClk(cell.Data.AsCtrl);
            return (-1);
        }

        /// <summary>
        /// Same rules as CanInsertCtrl, minus the free-slot test. The occupant must not be fixed,
        /// and the RC and external-clock checks treat it as already replaced.
        /// </summary>
        private bool CanJamCtrl(CyHGraphNode<CyP3PlcBlock, CySignal> cell, out CyHGraphNode<CyP3PlcBlock, CySignal> replacedCtrl)
        {
            replacedCtrl = null;
            // Make sure we can replace this component in the current UDB slot
            if (Ctrl != null && Ctrl.Data.IsFixed)
                return false;

            // Check if adding this SC will cause us to exceed the number of unique rc's we can have.
            replacedCtrl = Ctrl;
            CyBag<CySignal> localRc = RCInUsed;
            if (null != replacedCtrl)
                localRc.Remove(replacedCtrl.Data.AsCtrl.RCInNeeded());
            localRc.Add(cell.Data.AsCtrl.RCInNeeded());
            if (localRc.UniqueCount > 4)
                return false;

            CyP3PlcCtrl ctrl = cell.Data.AsCtrl;
            CyPolarity polarity;
            CySignal clk;
            if (ctrl.IsC7)
                clk = ctrl.C7.GetClock(out polarity);
            else
                clk = ctrl.CC.GetClock(out polarity);
            bool extClk = true;
            if (null != clk)
                extClk = CheckExtClk(SkipClockCheck.CTRL, clk, ctrl.ExtClkUsed);

            // Check for reset/preset
            bool okayReset = CheckResetConstraint(ctrl);

            // Make sure the syncs are free, don't have a preference, will just cause a replacement sync
            bool avail = true;
            foreach (CyHGraphNode<CyP3PlcBlock, CySignal> sync in Syncs.NonNull)
            {
                avail = false;
                break;
            }

            bool av3;
            //
            // NOTE.  If the datapath (DP) is present then a comparison is not allowed since
            // the status flags are taken from the datapath unit outputs
            //
            if (ctrl.IsC7)
                av3 = (null == m_sc && avail) || (ctrl.C7.HasRoutedLoad == false && ctrl.C7.HasRoutedEnable == false);
            else
                av3 = true;
            bool av4 = m_dp == null || false == m_dp.Data.AsDP.DP.UsesParallelOut;
            bool av5 = m_dp == null || false == m_dp.Data.AsDP.DP.UsesParallelIn || false == ctrl.IsC7 ||
                (ctrl.C7.HasRoutedLoad == false && ctrl.C7.HasRoutedEnable == false);

            // Check for clock sharing between Ctrl, Status and Sync
            bool valid_clocks = CheckCtrlStatusSyncClocks(cell, m_sc);

            // Enforce constraint that a C7 and an Isr cannot be in the same udb
            bool c7invalid = ctrl.IsC7 && m_sc != null && m_sc.Data.IsStatusI;

            return (av3 && av4 && av5 && valid_clocks && extClk && okayReset && !c7invalid);
        }
        /// <summary>
        /// Replaces the control occupant and moves RC demand and clock references to the new node,
        /// returning the displaced one.
        /// </summary>
        private void JamCtrl(CyHGraphNode<CyP3PlcBlock, CySignal> cell, out CyHGraphNode<CyP3PlcBlock, CySignal> replacedCtrl)
        {
            replacedCtrl = Ctrl;
            Ctrl = cell;
            m_rcInUsed.Add(cell.Data.AsCtrl.RCInNeeded());
            if (null != replacedCtrl)
            {
                m_rcInUsed.Remove(replacedCtrl.Data.AsCtrl.RCInNeeded());
                RemoveExtClk(replacedCtrl.Data.AsCtrl);
            }
            AddExtClk(cell.Data.AsCtrl, true);
            cell.Data.AsCtrl.Owner = this;
            cell.Data.Location = new CyPkCCLocation(this.Location);
        }
        /// <summary>
        /// Checks a sync for the given slot: slot range, fixed location, RC limit, external clock,
        /// clock agreement with existing syncs, a free target slot, and the status, control and
        /// datapath conflicts.
        /// </summary>
        public bool CanInsertSync(CyHGraphNode<CyP3PlcBlock, CySignal> cell, int syncSlot)
        {
            // Handle slots
            syncSlot %= CyP3PlcUdb.SYNC_SLOT_0;
            // After the modulo, 13 becomes 3 and is accepted, while 14 becomes 4 and is rejected;
            // -1 stays negative and means any free sync slot.
            if (syncSlot >= 4)
                return false;

            CyP3PlcSync sync = cell.Data.AsSync;
            // If the Sync is fixed, make sure it's being inserted into the correct Location
            CyPkSyncLocation loc = sync.Location;
            if (sync.IsFixed)
            {
                if (loc.RowId != Location.RowId || loc.ColId != Location.ColId)
                    return false;
            }

            // Check if adding this Sync will cause us to exceed the number of unique rc's we can have.
            CyBag<CySignal> localRc = RCInUsed;
            localRc.Add(sync.RCInNeeded());
            if (localRc.UniqueCount > 4)
                return false;

            // Check to make sure clock equations match
            CyPolarity polarityA;
            CySignal clkA = cell.Data.AsSync.Cell.GetClock(out polarityA);
            bool extClk = CheckExtClk(SkipClockCheck.NONE, clkA, sync.ExtClkUsed);
            CyPolarity polarityB;
            CySignal clkB;
            // Every placed sync that has a clock must use the same clock signal and polarity as
            // the newcomer.
            foreach (CyHGraphNode<CyP3PlcBlock, CySignal> c in Syncs.NonNull)
            {
                clkB = c.Data.AsSync.Cell.GetClock(out polarityB);
                if (null != clkB && (clkB != clkA || polarityA != polarityB))
                    return false;
            }

            // A negative slot needs at least one null sync entry; a specific slot must itself be
            // empty.
            bool av1 = false;
            if (syncSlot < 0)
            {
                foreach (CyHGraphNode<CyP3PlcBlock, CySignal> c in m_sync)
                {
                    if (null == c)
                    {
                        av1 = true;
                        break;
                    }
                }
            }
            else
                av1 = null == m_sync[syncSlot];
            // A sync cannot join a UDB that already holds a status block.
            bool av2 = null == m_sc;
            bool av3 = m_cc == null || false == (m_cc.Data.AsCtrl.IsC7 &&
                (m_cc.Data.AsCtrl.C7.HasRoutedLoad || m_cc.Data.AsCtrl.C7.HasRoutedEnable));
            bool av4 = m_dp == null || false == m_dp.Data.AsDP.DP.UsesParallelIn;

            // Check for clock sharing between Ctrl, Status and Sync
            bool valid_clocks = CheckCtrlStatusSyncClocks(m_cc, cell);

            // Indicate whether valid to do above actions
            return extClk && valid_clocks && av1 && av2 && av3 && av4;
        }
        /// <summary>
        /// Stores the sync after CanInsertSync passed, converting the slot id to an m_sync index
        /// the same way the check did.
        /// </summary>
        public void InsertSync(CyHGraphNode<CyP3PlcBlock, CySignal> cell, int syncSlot)
        {
            // Handle slots
            syncSlot %= CyP3PlcUdb.SYNC_SLOT_0;

            // Insert in slot
            CyP3PlcSync sync = cell.Data.AsSync;
            // Find the free slot if necessary
            if (syncSlot < 0)
            {
                // Starting from -1, the counter reaches each entry's index as it is visited and
                // stops on the first null. For example, with entry 0 taken and entry 1 free, it
                // ends at 1.
                foreach (CyHGraphNode<CyP3PlcBlock, CySignal> c in m_sync)
                {
                    syncSlot++;
                    if (c == null)
                        break;
                }
            }
            m_sync[syncSlot] = cell;
            sync.Owner = this;
            sync.Location = new CyPkSyncLocation(this.Location, (byte)(syncSlot + CyP3PlcUdb.SYNC_SLOT_0));
            UpdateFixedState();
            m_rcInUsed.Add(sync.RCInNeeded());
            AddExtClk(sync, false);
        }
        /// <summary>
        /// Finds the sync by reference, frees it and gives back its counted resources; it returns
        /// the freed index.
        /// </summary>
        public int RemoveSync(CyHGraphNode<CyP3PlcBlock, CySignal> cell)
        {
            int i = Syncs.FindIndex(delegate(CyHGraphNode<CyP3PlcBlock, CySignal> t)
            {
                return t == cell;
            });
            cell.Data.AsSync.Owner = null;
            m_sync[i] = null;
            UpdateFixedState();

            m_rcInUsed.Remove(cell.Data.AsSync.RCInNeeded());
            RemoveExtClk(cell.Data.AsSync);
            return (i);
        }

        /// <summary>
        /// Like CanInsertSync without the free-slot test; a fixed occupant blocks the jam, and the
        /// RC and external-clock checks treat the occupant as already gone.
        /// </summary>
        private bool CanJamSync(CyHGraphNode<CyP3PlcBlock, CySignal> cell, int syncSlot, out CyHGraphNode<CyP3PlcBlock, CySignal> replacedSync)
        {
            // Handle slots
            syncSlot %= CyP3PlcUdb.SYNC_SLOT_0;

            // First need to make sure we aren't jamming a fixed component
            replacedSync = null;
            // The slot is used as an index right after the modulo, so callers pass only the sync
            // ids 10..13.
            if (Syncs[syncSlot] != null && Syncs[syncSlot].Data.IsFixed)
                return false;

            // Check if adding this Sync will cause us to exceed the number of unique rc's we can have.
            replacedSync = Syncs[syncSlot];
            CyBag<CySignal> localRc = RCInUsed;
            if (null != replacedSync)
                localRc.Remove(replacedSync.Data.AsSync.RCInNeeded());
            localRc.Add(cell.Data.AsSync.RCInNeeded());
            if (localRc.UniqueCount > 4)
                return false;

            // Check to make sure clock equations match
            CyPolarity polarityA;
            CySignal clkA = cell.Data.AsSync.Cell.GetClock(out polarityA);
            bool extClk = CheckExtClk(SkipClockCheck.SYNC, clkA, cell.Data.AsSync.ExtClkUsed);
            CyPolarity polarityB;
            CySignal clkB;
            // Clock agreement is tested against every sync currently held, the occupant of the
            // target slot included.
            foreach (CyHGraphNode<CyP3PlcBlock, CySignal> c in Syncs.NonNull)
            {
                clkB = c.Data.AsSync.Cell.GetClock(out polarityB);
                if (null != clkB && (clkB != clkA || polarityA != polarityB))
                    return false;
            }

            // As with insertion, a placed status block excludes any sync.
            bool av2 = null == m_sc;
            bool av3 = m_cc == null || false == (m_cc.Data.AsCtrl.IsC7 &&
                (m_cc.Data.AsCtrl.C7.HasRoutedLoad || m_cc.Data.AsCtrl.C7.HasRoutedEnable));

            // Check for clock sharing between Ctrl, Status and Sync
            bool valid_clocks = CheckCtrlStatusSyncClocks(m_cc, cell);

            bool av4 = m_dp == null || false == m_dp.Data.AsDP.DP.UsesParallelIn;

            // Indicate whether valid to do above actions
            return extClk && valid_clocks && av2 && av3 && av4;
        }
        /// <summary>
        /// The RC and clock bookkeeping runs before the slot is overwritten; the displaced node is
        /// returned to the caller.
        /// </summary>
        private void JamSync(CyHGraphNode<CyP3PlcBlock, CySignal> cell, int syncSlot, out CyHGraphNode<CyP3PlcBlock, CySignal> replacedSync)
        {
            // Handle slots
            syncSlot %= CyP3PlcUdb.SYNC_SLOT_0;

            replacedSync = Syncs[syncSlot];
            m_rcInUsed.Add(cell.Data.AsSync.RCInNeeded());
            if (null != replacedSync)
            {
                m_rcInUsed.Remove(replacedSync.Data.AsSync.RCInNeeded());
                RemoveExtClk(replacedSync.Data.AsSync);
            }
            AddExtClk(cell.Data.AsSync, true);
            Syncs[syncSlot] = cell;
            cell.Data.AsSync.Owner = this;
            cell.Data.Location = new CyPkSyncLocation(this.Location, (byte)(syncSlot + CyP3PlcUdb.SYNC_SLOT_0));
        }

        /// <summary>
        /// Derives this UDB's Fixed value from its contents. The first fixed LAB wins, then the
        /// first fixed sync, and in either case its flags are ORed into the existing value. Only if
        /// neither is fixed is Fixed replaced by the OR of the datapath, status and control fixing,
        /// with empty slots counting as NONE.
        /// </summary>
        private void UpdateFixedState()
        {
            // Do LAB's first, the order determines how the udb is restricted.
            foreach (CyHGraphNode<CyP3PlcBlock, CySignal> lab in m_labs)
            {
                if (lab != null && lab.Data.IsFixed)
                {
                    // Returning here means the sync, datapath, status and control fixing is not
                    // looked at once a fixed LAB is found.
                    Fixed |= lab.Data.Fixed;
                    return;
                }
            }
            // Do sync's second
            foreach (CyHGraphNode<CyP3PlcBlock, CySignal> sync in m_sync)
            {
                if (sync != null && sync.Data.IsFixed)
                {
                    Fixed |= sync.Data.Fixed;
                    return;
                }
            }
            // Do datapath, status, control last in order
            Fixed = (m_dp == null ? CyP3PlcBlock.FixedBy.NONE : m_dp.Data.Fixed) |
                    (m_sc == null ? CyP3PlcBlock.FixedBy.NONE : m_sc.Data.Fixed) |
                    (m_cc == null ? CyP3PlcBlock.FixedBy.NONE : m_cc.Data.Fixed);
        }
        /// <summary>
        /// A LAB's reset equation, or its preset equation when it has no reset, must equal that of
        /// every other placed LAB that has one, with the same polarity. skipLab leaves one slot out
        /// of the comparison, and -1 leaves out none. LABs without either equation impose no
        /// constraint.
        /// </summary>
        private bool CheckResetConstraint(CyP3PlcLab lab, int skipLab)
        {
            // Check for reset/preset
            CyPolarity invert1;
            CyEqn reset = lab.GetResetEqn(out invert1);
            if (null == reset)
                reset = lab.GetPresetEqn(out invert1);
            if (null != reset)
            {
                // Example: a placed LAB with reset R and polarity POSITIVE, and a candidate with R
                // inverted, fails on polarity; a candidate with no reset or preset always passes.
                for (int i = 0; i < m_labs.Count; i++)
                {
                    if (null != m_labs[i] && i != skipLab)
                    {
                        CyP3PlcLab lab2 = m_labs[i].Data.AsLab;
                        CyPolarity invert2;
                        CyEqn reset2 = lab2.GetResetEqn(out invert2);
                        if (null == reset2)
                            reset2 = lab2.GetPresetEqn(out invert2);
                        if (null != reset2)
                        {
                            if (!reset.IsEqual(reset2) || invert1 != invert2)
                                return false;
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// With a status placed, a control whose reset signal has a source must use the same reset
        /// signal and polarity as the status, unless the status has no reset.
        /// </summary>
        private bool CheckResetConstraint(CyP3PlcCtrl ctrl)
        {
            if (Status != null)
            {
                CyPolarity invert;
                CySignal rs = (ctrl.IsC7 ? ctrl.C7.GetReset(out invert) : ctrl.CC.GetReset(out invert));
                // A reset signal without a source imposes no constraint.
                if (null != rs && null != rs.Source && Status != null)
                {
                    CyPolarity invert2;
                    CySignal rs2 = (Status.Data.IsStatusI ? Status.Data.AsStatusI.SCI.GetReset(out invert2) : Status.Data.AsStatus.SC.GetReset(out invert2));
                    if (null != rs2)
                    {
                        if (rs != rs2 || invert != invert2)
                            return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// The mirror of the control check: a status with a sourced reset must match the placed
        /// control's reset and polarity.
        /// </summary>
        private bool CheckResetConstraint(CyP3PlcSC status)
        {
            if (Ctrl != null)
            {
                CyPolarity invert;
                CySignal rs = (status.IsStatusI ? status.AsStatusI.SCI.GetReset(out invert) : status.AsStatus.SC.GetReset(out invert));
                if (null != rs && null != rs.Source)
                {
                    CyPolarity invert2;
                    CySignal rs2 = (Ctrl.Data.AsCtrl.IsC7 ? Ctrl.Data.AsCtrl.C7.GetReset(out invert2) : Ctrl.Data.AsCtrl.CC.GetReset(out invert2));
                    if (null != rs2)
                    {
                        if (rs != rs2 || invert != invert2)
                            return false;
                    }
                }
            }
            return true;
        }

        // This method verifies the global clock requirements when either
        // we currently have no clock usage, currently use an external clock
        // or are replacing the only element that uses the external clock.
        private bool CheckExtClk(SkipClockCheck removed, CySignal chkClock, bool usesExtClk)
        {
            // If there is no clock we are all done.
            if (null == chkClock)
                return true;
            // If no external clock is being used, verify it is either a global or BUS clock
            if (false == usesExtClk)
            {
                // Contents that do not use the external clock must be on a global or bus clock.
                bool rtn = CyP3Placer.IsGlobalOrBusClk(chkClock);
                return rtn;
            }
            // If we don't already have an external clock return we are okay
            if (null == ExtClk || ExtClk == chkClock)
                return true;
            // Check if this replacement will remove the final reference to the external clock
            // if so we can check to see if it is valid.
            if (SkipClockCheck.NONE != removed && ExtClkRefs == 1)
            {
                // A different external clock is allowed only when the jam replaces the sole
                // reference holder. The case for the replaced slot reports whether its occupant
                // uses the external clock, which means it is the holder that is leaving. For
                // example, with refs = 1 and the LAB in slot 0 on the external clock, jamming slot
                // 0 with a LAB on another external clock passes; jamming slot 1 fails.
                bool skipped = false;
                switch (removed)
                {
                    // Use the appropriate skipping check to retreive the available element clock setting.
                    case SkipClockCheck.LAB0:
                        skipped = m_labs[0] != null && Labs[0].Data.AsLab.ExtClkUsed;
                        break;
                    case SkipClockCheck.LAB1:
                        skipped = m_labs[1] != null && Labs[1].Data.AsLab.ExtClkUsed;
                        break;
                    case SkipClockCheck.DATAPATH:
                        skipped = m_dp != null && m_dp.Data.AsDP.ExtClkUsed;
                        break;
                    case SkipClockCheck.CTRL:
                        skipped = m_cc != null && m_cc.Data.AsCtrl.ExtClkUsed;
                        break;
                    case SkipClockCheck.SC:
                        skipped = m_sc != null && m_sc.Data.AsStatus.ExtClkUsed;
                        break;
                    case SkipClockCheck.SYNC:
                        // For a sync jam, only the first non-null sync is consulted, not
                        // necessarily the one in the target slot.
                        foreach (CyHGraphNode<CyP3PlcBlock, CySignal> sync in Syncs)
                        {
                            if (null != sync)
                            {
                                skipped = sync.Data.AsSync.ExtClkUsed;
                                break;
                            }
                        }
                        break;
                }
                // Reaching this point means the external clocks differ and the replaced occupant
                // is the only remaining reference, so the answer depends only on whether it uses
                // the external clock.
                return skipped;
            }
            // A different external clock with no replacement, or with more than one reference, is
            // rejected.
            return false;
        }

        /// <summary>
        /// Control, status and sync must be clocked together. The method gathers the clock,
        /// polarity and enable settings of the first placed sync, the given status-or-sync node and
        /// the given control. Only entries with a non-null clock are gathered, and all of them must
        /// then agree with the first. Either argument may be null, and fewer than two clocked
        /// entries always pass.
        /// </summary>
        private bool CheckCtrlStatusSyncClocks(CyHGraphNode<CyP3PlcBlock, CySignal> ctrl, CyHGraphNode<CyP3PlcBlock, CySignal> statOrSync)
        {
            // Check timing clocks for constraints
            // Must be clocked together.
            CyHGraphNode<CyP3PlcBlock, CySignal> sync = null;
            // Find a sync if it is present
            foreach (CyHGraphNode<CyP3PlcBlock, CySignal> s in Syncs.NonNull)
            {
                sync = s;
                break;
            }
            // These lists are parallel: index i of each list describes the same gathered block.
            CyVector<CySignal> clocks = new CyVector<CySignal>();
            CyVector<CyPolarity> polarity = new CyVector<CyPolarity>();
            CyVector<CySignal> enables = new CyVector<CySignal>();
            CyVector<CyEnableType> enableMode = new CyVector<CyEnableType>();
            CyVector<CyPolarity> enablePol = new CyVector<CyPolarity>();
            // Assign the values and add them
            CySignal c = null;
            CySignal e = null;
            CyEnableType m;
            CyPolarity p1, p2;

            // Add the sync
            if (null != sync)
            {
                c = sync.Data.AsSync.Cell.GetClock(out p1);
                e = sync.Data.AsSync.Cell.ClkEnable;
                m = sync.Data.AsSync.Cell.EnableMode;
                p2 = sync.Data.AsSync.Cell.ClkEnablePolarity;
                if (null != c)
                {
                    clocks.Add(c);
                    polarity.Add(p1);
                    c = null;
                    enables.Add(e);
                    enableMode.Add(m);
                    enablePol.Add(p2);
                }
            }

            // Add the status
            if (null != statOrSync)
            {
                if (statOrSync.Data.IsSync)
                {
                    c = statOrSync.Data.AsSync.Cell.GetClock(out p1);
                    e = statOrSync.Data.AsSync.Cell.ClkEnable;
                    m = statOrSync.Data.AsSync.Cell.EnableMode;
                    p2 = statOrSync.Data.AsSync.Cell.ClkEnablePolarity;
                }
                else if (statOrSync.Data.IsStatusI)
                {
                    c = statOrSync.Data.AsStatusI.SCI.GetClock(out p1);
                    e = statOrSync.Data.AsStatusI.SCI.ClkEnable;
                    m = statOrSync.Data.AsStatusI.SCI.EnableMode;
                    p2 = statOrSync.Data.AsStatusI.SCI.ClkEnablePolarity;
                }
                else
                {
                    c = statOrSync.Data.AsStatus.SC.GetClock(out p1);
                    e = statOrSync.Data.AsStatus.SC.ClkEnable;
                    m = statOrSync.Data.AsStatus.SC.EnableMode;
                    p2 = statOrSync.Data.AsStatus.SC.ClkEnablePolarity;
                }
                if (null != c)
                {
                    clocks.Add(c);
                    polarity.Add(p1);
                    c = null;
                    enables.Add(e);
                    enableMode.Add(m);
                    enablePol.Add(p2);
                }
            }

            // Add the ctrl
            if (null != ctrl)
            {
                if (ctrl.Data.AsCtrl.IsC7)
                {
                    c = ctrl.Data.AsCtrl.C7.GetClock(out p1);
                    e = ctrl.Data.AsCtrl.C7.ClkEnable;
                    m = ctrl.Data.AsCtrl.C7.EnableMode;
                    p2 = ctrl.Data.AsCtrl.C7.ClkEnablePolarity;
                }
                else
                {
                    c = ctrl.Data.AsCtrl.CC.GetClock(out p1);
                    e = ctrl.Data.AsCtrl.CC.ClkEnable;
                    m = ctrl.Data.AsCtrl.CC.EnableMode;
                    p2 = ctrl.Data.AsCtrl.CC.ClkEnablePolarity;
                }
                if (null != c)
                {
                    clocks.Add(c);
                    polarity.Add(p1);
                    c = null;
                    enables.Add(e);
                    enableMode.Add(m);
                    enablePol.Add(p2);
                }
            }
            // Example: a sync on clock K positive and a control on K negative fail on polarity.
            // Enables must be the same signal; when the first enable is non-null, the mode and
            // enable polarity must also match.
            if (clocks.Count > 1)
            {
                for (int i = 1; i < clocks.Count; i++)
                {
                    if (clocks[0] != clocks[i] || polarity[0] != polarity[i])
                        return false;
                }
                for (int i = 1; i < enables.Count; i++)
                {
                    if (enables[0] != enables[i] || (null != enables[0] && (enableMode[0] != enableMode[i] ||
                                                                          enablePol[0] != enablePol[i])))
                        return false;
                }
            }
            return true;
        }
        #endregion

        #region Anneal Grid Component
        /// <summary>
        /// Every slot of a UDB maps to the UDB's own grid row; the column comes from its location
        /// in the same way. The signal and location list are not used.
        /// </summary>
        public int AnnealGridRow(int slot, CySignal sig, CyVector<string> locations)
        {
            return Location.RowId;
        }
        public int AnnealGridCol(int slot, CySignal sig, CyVector<string> locations)
        {
            return Location.ColId;
        }
        /// <summary>
        /// The slot id is the key, so each of the nine slots is a distinct grid position within the
        /// UDB.
        /// </summary>
        public int AnnealGridKey(int slot, CySignal sig, CyVector<string> locations)
        {
            return slot;
        }
        /// <summary>
        /// The annealer's jam, slot lookup and clear route to Jam, GetSlot and ClearSlot, so the
        /// same slot rules and resource bookkeeping apply during annealing.
        /// </summary>
        public void AnnealGridJam(int slot, CyHGraphNode<CyP3PlcBlock, CySignal> cell, out CyHGraphNode<CyP3PlcBlock, CySignal> replacedCell)
        {
            Jam(slot, cell, out replacedCell);
        }
        public CyHGraphNode<CyP3PlcBlock, CySignal> AnnealGridGetSlot(int slot)
        {
            return GetSlot(slot);
        }
        public void AnnealGridClearSlot(int slot)
        {
            ClearSlot(slot);
        }
        #endregion
    } // End of class
} // End of namespace
