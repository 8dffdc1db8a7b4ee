using System;
using System.Collections.Generic;
using System.IO;
using NorleNo.Common.Base;
using NorleNo.Common.Db;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.Common.Placer
{
    internal abstract class CyP3PlcBlock
    {
        /// <summary>
        /// Row -1 is used for the DSI row of cells above the numbered rows.
        /// </summary>
        public const int TOP_DSI_ROW = -1;   // based on the fact that there is always one DSI row of cells at the top

        /// <summary>
        /// These are bit flags, so a block can be fixed for several reasons at once; it counts as
        /// fixed while any bit is set.
        /// </summary>
        [Flags]
        // values to identify why a plcblock is fixed
        public enum FixedBy
        {
            NONE = 0,
            USER = 1,
            ANALOGPR = 2,  // Analog PRs are always fixed
            EXTPLACER = 4
        }

        protected CyPkLocation m_location;
        /// <summary>
        /// This points to the block that now holds this one after it was culled into it; it stays
        /// null otherwise.
        /// </summary>
        protected CyP3PlcBlock m_owner; // used when block has been culled into r1
        private FixedBy m_fixedBy;

		/// <summary>
		/// Any signal in this block can be connected to any other slot in the block
		/// </summary>
		private static CyVector<string> s_dummySignalLocation;

        protected CyP3PlcBlock(CyPkLocation loc, FixedBy fixedBy)
        {
            Location = loc;
            m_fixedBy = fixedBy;
        }

        /// <summary>
        /// override when the derived block will work in UDB slots 
        /// </summary>
        /// <param name="signals">An IdMap of all the program's signals</param>
        /// <param name="pterms">An IdMap of all the program's pterms</param>
        /// <param name="cellBlockMap">A dictionary mapping UDB cells to blocks</param>
        public abstract void Init(CyIdMap<CySignal> signals, CyIdMap<CyPterm> pterms, CyDictionary<CyComp, CyP3PlcBlock> cellBlockMap);

        /// <summary>
        /// Print this block
        /// </summary>
        public abstract void PrintUser(TextWriter dst, CyPrintStyle style);
        
        /// <summary>
        /// Collect the signals in this block.
        /// </summary>
        public virtual void GatherSignalIds(CyIdMap<CySignal> signalIds, CyBitSet sigs)
        { throw new Exception("Not implemented."); }

        /// <summary>
        /// Check if can insert a block into a UDB
        /// </summary>
        public virtual bool CanInsertIntoUdb(CyP3PlcUdb destUdb, CyHGraphNode<CyP3PlcBlock, CySignal> wrapperNode)
        { return false; }

        /// <summary>
        /// Do insert a block into a UDB; no bundles are involved
        /// </summary>
        public virtual void InsertIntoUdb(CyP3PlcUdb destUdb, CyHGraphNode<CyP3PlcBlock, CySignal> wrapperNode)
        { throw new Exception("Not implemented."); }

        /// <summary>
        /// Insert into a specific slot in the UDB; no bundles are involved
        /// </summary>
        public virtual void InsertIntoUdb(CyP3PlcUdb destUdb, CyHGraphNode<CyP3PlcBlock, CySignal> wrapperNode, int slotId)
        { InsertIntoUdb(destUdb, wrapperNode); }

        /// <summary>
        /// Check if can remove a block from a UDB
        /// </summary>
        public virtual bool CanRemoveFromUdb(CyP3PlcUdb destUdb, CyHGraphNode<CyP3PlcBlock, CySignal> wrapperNode)
        { return !IsFixed; }

        /// <summary>
        /// Do remove a block from a UDB; no bundles are involved
        /// </summary>
		/// <returns>The row the signal was in</returns>
        public virtual int RemoveFromUdb(CyP3PlcUdb destUdb, CyHGraphNode<CyP3PlcBlock, CySignal> wrapperNode)
        { throw new Exception("Not implemented."); }

        #region Block Signal Locations

        /// <summary>
        /// Returns a list of locations where this block can accomodate a signal
		/// Null is returned if the sig is not in this block
        /// </summary>
        public virtual CyVector<string> SignalLocations(CySignal sig)
        {
            // The shared one-entry "__default__" list is built lazily and handed to every caller
            // of every block type that does not override this. Callers must not modify it, since a
            // change would be seen by all such blocks.
            if (s_dummySignalLocation == null)
            {
                s_dummySignalLocation = new CyVector<string>();
                s_dummySignalLocation.SetSize(1);
                s_dummySignalLocation[0] = "__default__";
            }
            return s_dummySignalLocation;
        }

        /// <summary>
        /// Returns a name which can be used to identify the block for the carried nets
        /// Should return null if no carried name should be generated
        /// </summary>
        public virtual string CarriedName()
        {
            return ToString();
        }

        /// <summary>
        /// Returns true if the locations are equal
        /// </summary>
        /// <param name="a">Location a</param>
        /// <param name="b">Location b</param>
        /// <returns>True if the locations are equal</returns>
        public bool LocationsMatch(CyVector<string> a, CyVector<string> b)
        {
            if (a == null && b == null)
                return true;

            if (a == null || b == null)
                return false;

            if (a.Count != b.Count)
                return false;

            for (int i = 0; i < a.Count; i++)
            {
                if (a[i] != b[i])
                    return false;
            }

            return true;
        }

        #endregion

        #region Access

        public CyP3PlcBlock Owner
        {
            get { return m_owner; }
            set { m_owner = value; }
        }

        public CyPkLocation Location
        {
            get { return m_location; }
            set { m_location = value; }
        }

        /// <summary>
        /// An indication of whether the block is fixed in place for any reason.
        /// Returns true if the block is fixed and should be placed first.
        /// </summary>
        public bool IsFixed
        { get { return m_fixedBy != FixedBy.NONE; } }

        /// <summary>
        /// An indication of why the block is fixed in place
        /// </summary>
        public FixedBy Fixed
        {
            get { return m_fixedBy; }
            set { m_fixedBy = value; }
        }

        /// <summary>
        /// Returns true if the block is fixed by the user
        /// </summary>
        public bool FixedByUser
        {
            // Each FixedBy* property reads or clears only its own bit, leaving the other reasons
            // for fixing in place.
            get { return (m_fixedBy & FixedBy.USER) > 0; }
            set 
            {
                if (value)
                    m_fixedBy |= FixedBy.USER;
                else
                    m_fixedBy &= ~FixedBy.USER;
            }
        }

        /// <summary>
        /// Returns true if the block is fixed because it is an Analog PR
        /// </summary>
        public bool FixedByAnalogPR
        {
            get { return (m_fixedBy & FixedBy.ANALOGPR) > 0; }
            set
            {
                if (value)
                    m_fixedBy |= FixedBy.ANALOGPR;
                else
                    m_fixedBy &= ~FixedBy.ANALOGPR;
            }
        }

        public bool FixedByExtPlacer
        {
            get { return (m_fixedBy & FixedBy.EXTPLACER) > 0; }
            set
            {
                if (value)
                    m_fixedBy |= FixedBy.EXTPLACER;
                else
                    m_fixedBy &= ~FixedBy.EXTPLACER;
            }
        }

        bool m_bIsPartitionable = true;

        /// <summary>
        /// Returns true if the block is partitionable (default is true)
        /// </summary>
        public bool IsPartitionable
        {
            get { return m_bIsPartitionable; }
            set { m_bIsPartitionable = value; }
        }
        #endregion

        #region Casting

        public virtual bool IsLab
        { get { return false; } }

        public virtual bool IsDP
        { get { return false; } }

        public virtual bool IsStatus
        { get { return false; } }

        public virtual bool IsStatusI
        { get { return false; } }

        public virtual bool IsSync
        { get { return false; } }

        public virtual bool IsCtrl
        { get { return false; } }

        public virtual bool IsMC
        { get { return false; } }

        public virtual bool IsIO
        { get { return false; } }

		public virtual bool IsIoPort
		{ get { return false; } }

        public virtual bool IsDrq
        { get { return false; } }

		public virtual bool IsDrqHod
		{ get { return false; } }

        public virtual bool IsIntr
        { get { return false; } }

		public virtual bool IsIntrHod
		{ get { return false; } }

		public virtual bool IsFFBlockHod
		{ get { return false; } }

		public virtual bool IsFFBlock
		{ get { return false; } }

        /// <summary>
        /// Each As* property is a plain cast and throws if the block is not of that type; check the
        /// matching Is* property first.
        /// </summary>
        public CyP3PlcLab AsLab
        { get { return (CyP3PlcLab)this; } }

        public CyP3PlcDP AsDP
        { get { return (CyP3PlcDP)this; } }

        public CyP3PlcSC AsStatus
        { get { return (CyP3PlcSC)this; } }

        public CyP3PlcSCI AsStatusI
        { get { return (CyP3PlcSCI)this; } }

        public CyP3PlcSync AsSync
        { get { return (CyP3PlcSync)this; } }

        public CyP3PlcCtrl AsCtrl
        { get { return (CyP3PlcCtrl)this; } }

        public CyP3PlcIO AsIO
        { get { return (CyP3PlcIO)this; } }

        public CyP3PlcIntr AsIntr
        { get { return (CyP3PlcIntr)this; } }

        public CyP3PlcDrq AsDrq
        { get { return (CyP3PlcDrq)this; } }

		public CyP3PlcFFBlockHod AsFFBlockHod
		{ get { return (CyP3PlcFFBlockHod)this; } }

		public CyPkPlcFFBlock AsFFBlock
		{ get { return (CyPkPlcFFBlock)this; } }
		#endregion
    }

/// <summary>
/// Encapsulate Placer knowledge of IO cells
/// </summary>
	internal class CyP3PlcIO : CyP3PlcBlock
	{
		internal static string INPUT_NAME = "in";
		internal static string OUTPUT_NAME = "out";
		internal static string OE_NAME = "oe";
		internal static string INTERRUPT_NAME = "interrupt";

		/// <summary>
		/// DISABLED and ENABLED reuse the cell enum's numeric values so the two types can be cast
		/// between; NONE is 2, which lies beyond them, and marks cells where the setting does not
		/// apply.
		/// </summary>
		public enum SioHysteresis
		{
			DISABLED = (int)CyPkIOCell.SioHysteresis.DISABLED,
			ENABLED = (int)CyPkIOCell.SioHysteresis.ENABLED,
			NONE = 2,
		}

        /// <summary>
        /// IO cell represented by this block
        /// </summary>
		private CyPkIOCell m_io;

        /// <summary>
        /// All logic signals in the IO
        /// </summary>
        private CyBitSet m_ioSet;

        /// <summary>
        /// Pointer to the IO block that comes before this one in some bundle
        /// </summary>
        CyP3PlcIO m_prevInBundle;

        /// <summary>
        /// Pointer to the IO block that comes after this one in some bundle
        /// </summary>
        CyP3PlcIO m_nextInBundle;

        /// <summary>
        /// The wrapper node contains metadata for this block
        /// </summary>
        CyHGraphNode<CyP3PlcBlock, CySignal> m_wrapperNode;

        /// <summary>
        /// Constructor
        /// </summary>
        public CyP3PlcIO(CyPkIOCell io) : base(null, CyP3PlcBlock.FixedBy.NONE)
        {
            m_io = io;
        }

        /// <summary>
        /// Initialize this block based on the design.
        /// </summary>
        /// <param name="signals">An IdMap of all the program's signals</param>
        /// <param name="pterms">An IdMap of all the program's pterms</param>
        /// <param name="cellBlockMap">A dictionary mapping UDB cells to blocks</param>
        public override void Init(CyIdMap<CySignal> signals, CyIdMap<CyPterm> pterms, CyDictionary<CyComp, CyP3PlcBlock> cellBlockMap)
        {
            // The bit set is sized by the largest signal id so that every id from the signals map
            // can index it directly.
            m_ioSet = new CyBitSet(signals.MaxId);
            CySet<CySignal> sigs = new CySet<CySignal>();

            // Gathers the signals that belong to this block
            m_io.GatherDigitalSignals(sigs);
            // add the Global I-T signal to the LP to be placed.
            // This is to make sure that this signal is not accidently re-routed.
            if (m_io.GeneratesInterrupt)
            {
                if (m_io.LogicalPort != null && m_io.LogicalPort.Interrupt != null)
                {
                    sigs.Add(m_io.LogicalPort.Interrupt);
                }
            }

            // Get rid of the clock signals; they are routed separately
            CyPolarity polarity;
            CySignal sig = m_io.GetInClock(out polarity);
            if (sig != null)
                sigs.Remove(sig);

            sig = m_io.GetOutClock(out polarity);
            if (sig != null)
                sigs.Remove(sig);

            // Each remaining signal is marked by its id in the map; every signal gathered here
            // must already be in that map.
            foreach (CySignal s in sigs)
                m_ioSet[signals[s]] = true;
        }

        /// <summary>
        /// Check if can remove a block from a UDB
        /// </summary>
        public override bool CanRemoveFromUdb(CyP3PlcUdb destUdb, CyHGraphNode<CyP3PlcBlock, CySignal> wrapperNode)
        { return false; }

        /// <summary>
        /// Collect the signals in this block.
        /// </summary>
        public override void GatherSignalIds(CyIdMap<CySignal> signalIds, CyBitSet sigs)
        {
            sigs.Or(m_ioSet);
        }

        /// <summary>
        /// Print this block
        /// </summary>
        public override void PrintUser(TextWriter dst, CyPrintStyle style)
        {
            IO.PrintUser(dst, style);
        }
        
        #region Access

        public CyHGraphNode<CyP3PlcBlock, CySignal> WrapperNode
        {
            get { return m_wrapperNode; }
            set { m_wrapperNode = value; }
        }
        public CyP3PlcIO NextInBundle
        {
            get { return m_nextInBundle; }
            set { m_nextInBundle = value; }
        }

        public CyP3PlcIO PrevInBundle
        {
            get { return m_prevInBundle; }
            set { m_prevInBundle = value; }
        }
        
        public CyP3PlcIO.SioHysteresis SioHystSetting
        {
            get
            {
                // The hysteresis setting only matters for SIO cells with a differential input
                // buffer; every other cell reports NONE, which is a value outside the cell's own
                // hysteresis enum.
                if (IsSIO && (IO.SioInputBuf == CyPkIOCell.SioInputBuffer.DIFFERENTIAL))
                {
                    if (IO.SioHystSetting == CyPkIOCell.SioHysteresis.ENABLED)
                        return SioHysteresis.ENABLED;
                    return SioHysteresis.DISABLED;
                }
                return SioHysteresis.NONE;
            }
        }
        #endregion

        #region Casting
        public CyPkIOCell IO
        { get { return m_io; } }

        public override bool IsIO
        { get { return true; } }

        public CyPkLogicalPort LogicalPort
        {
            get { return IO == null ? null : IO.LogicalPort; }
        }

        public bool InLogicalPort
        {
            get { return IO == null ? false : IO.InLogicalPort; }
        }

        public bool InEMIFPort
        {
            get { return IO == null ? false : IO.InEMIFPort; }
        }

        public bool InP35LcdPort
        {
            get { return IO == null ? false : IO.InP35LcdPort; }
        }

        public bool InInterruptPort
        {
            get { return IO == null ? false : IO.InInterruptPort; }
        }

        public bool InCapSensePort
        {
            get { return IO == null ? false : IO.InCapSensePort; }
        }

        public bool IsSIO
        {
            get { return IO == null ? false : IO.IsSIO; }
        }

		public bool ContiguousLayout
		{
			get { return IO == null ? false : IO.ContiguousLayout; }
		}

		public bool SpanningLayout
		{
			get { return IO == null ? false : IO.SpanningLayout; }
		}

		/// <summary>
		/// With no IO cell the block counts as a pin, and BundleSize below counts as 1, so a block
		/// without an IO cell is handled as a single standalone pin.
		/// </summary>
		public bool TreatAsPin
		{
			get { return IO == null ? true : IO.TreatAsPin; }
		}

		public int BundleSize
		{
			get { return IO == null ? 1 : IO.BundleSize; }
		}

        public bool PortAliasRequired
        {
            get { return IO == null ? false : IO.PortAliasRequired; }
        }

        /// <summary>
        /// Null if the IO cell has no group
        /// </summary>
        public string PortAliasGroup
        {
            get { return IO == null ? null : IO.PortAliasGroup; }
        }

        /// <summary>
        /// Return true if these two IOs can be placed adjacent to eachother
        /// since they have the same group
        /// </summary>
        /// <param name="otherIO">IO to check compatibility with</param>
        /// <returns>True if the two IOs are compatible</returns>
        public bool PortAliasGroupCompatible(CyP3PlcIO otherIO)
        {
            // If there's no other IO, or if this IO and the other IO don't require aliasing
            // then they are compatible
            if (otherIO == null || !PortAliasRequired || !otherIO.PortAliasRequired)
            {
                return true;
            }

            // Otherwise both IOs do require aliasing, so the names must be set and match
            if (PortAliasGroup != null)
            {
                return otherIO.PortAliasGroup != null && PortAliasGroup == otherIO.PortAliasGroup;
            }

            return false;
        }


        /// <summary>
        /// Location for this block, specified as a box.
        /// </summary>
        public CyPkIOBoxLocation Location
        {
            get { return (CyPkIOBoxLocation)m_location; }
            set { m_location = value; }
        }

        /// <summary>
        /// Return the IO port which this block belongs to
        /// </summary>
        public CyPkPlcIOPort Owner
        {
            get { return (CyPkPlcIOPort)m_owner; }
            set { m_owner = value; }
        }

		public bool GeneratesInterrupt
		{
			get { return m_io == null ? false : m_io.GeneratesInterrupt; }
		}
        #endregion

		/// <summary>
		/// Packs the known slot names into a bit mask: "in" sets 1, "out" 2, "oe" 4 and "interrupt"
		/// 8, so a list holding "in" and "oe" hashes to 5. Unknown names add nothing, order and
		/// duplicates do not change the result, and an empty list hashes to 0.
		/// </summary>
		internal static int SignalLocationsHash(CyVector<string> locations)
		{
			int hash = 0;
			foreach (string s in locations)
			{
				if (s == INPUT_NAME)
					hash |= 1;
				if (s == OUTPUT_NAME)
					hash |= 2;
				if (s == OE_NAME)
					hash |= 4;
				if (s == INTERRUPT_NAME)
					hash |= 8;
			}
			return hash;
		}

		/// <summary>
		/// Returns a list of locations where this block can accomodate a signal
		/// Null is returned if the sig is not in this block
		/// </summary>
		public override CyVector<string> SignalLocations(CySignal sig)
		{
			CyVector<string> locations = new CyVector<string>();

			// Input
			if (IO.Input == sig)
			{
				locations.Add(INPUT_NAME);
			}

			// Output
			if (IO.FB == sig)
			{
				locations.Add(OUTPUT_NAME);
			}

			// OE
			bool inverted;
			if (IO.GetOE(out inverted) == sig)
			{
				locations.Add(OE_NAME);
			}

			// Interrupt - only the first IO of a bundle has interrupts
			if (PrevInBundle == null && InInterruptPort && IO.LogicalPort.Interrupt == sig)
			{
				locations.Add(INTERRUPT_NAME);
			}

			// An empty result becomes null so callers can tell a signal that is not in this block
			// apart from one that is. One signal can get several slots here, for example if it is
			// both the input and the feedback.
			if (locations.Count == 0)
				locations = null;

			return locations;
		}

        /// <summary>
        /// Returns a name which can be used to identify the block for the carried nets
        /// </summary>
        public override string CarriedName()
        {
            // With no IO cell the name falls back to ToString(); otherwise the IO cell's name is
            // used.
            if (m_io == null)
                return base.CarriedName();
            return m_io.Name;
        }
    }

}
