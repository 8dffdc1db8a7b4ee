using System.Diagnostics;
using System.IO;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.Common.Placer
{
    /// <summary>
    /// Base for content that can be put into UDBs.
    /// </summary>
    internal abstract class CyP3PlcUDBContent : CyP3PlcBlock
    {
        #region Construction

        /// <summary>
        /// The constructor.
        /// </summary>
        public CyP3PlcUDBContent(CyPkLocation loc, FixedBy fixedBy)
            : base(loc, fixedBy)
        { }

        #endregion

        #region Overrides

        /// <summary>
        /// Get all the RC ins this content needs.
        /// </summary>
        /// <returns></returns>
        public virtual CyBag<CySignal> RCInNeeded()
        {
            // The base needs no RC inputs; null, not an empty bag, means none, and each wrapper
            // also returns null when its cell is null.
            return null;
        }

        /// <summary>
        /// Check if this content uses an external clock.
        /// </summary>
        /// <returns></returns>
        public virtual bool ExtClkUsed
        {
            get { return false; }
        }

        /// <summary>
        /// Check if this content uses a routed clock.
        /// </summary>
        /// <returns></returns>
        public virtual bool RoutedClockUsed
        {
            get { return false; }
        }

        /// <summary>
        /// Get the clock, and its polarity, that this content uses.  Note that if there is a choice, a preference is given
        /// to clocks other than the clock bus, due to that one being limited.
        /// </summary>
        /// <returns>The clock signal, or null.</returns>
        public virtual CySignal GetClock(out CyPolarity pol)
        {
            // The out parameter must be set on every path; normal polarity with a null clock means
            // no clock.
            pol = CyPolarity.POLARITY_NORMAL;
            return null;
        }

        #endregion
    }

    /// <summary>
    /// A datapath.
    /// </summary>
    [DebuggerDisplay("Location={Location}")]
    internal class CyP3PlcDP : CyP3PlcUDBContent
    {
        #region Members
        /// <summary>
        /// The datapath.
        /// </summary>
        private CyPkDatapathCell m_dp;

        /// <summary>
        /// The signals this block uses.
        /// </summary>
        private CyBitSet m_ioSet;

        /// <summary>
        /// The next datapath in a systolic chain.
        /// </summary>
        private CyP3PlcDP m_nextDPInChain;

        /// <summary>
        /// The previous datapath in a systolic chain.
        /// </summary>
        private CyP3PlcDP m_prevDPInChain;

        /// <summary>
        /// The wrapper node.  Used by CyP3PlcProtoPlace.
        /// </summary>
        private CyHGraphNode<CyP3PlcBlock, CySignal> m_wrapperNode;
        #endregion

        #region Construction

        /// <summary>
        /// Constructs a datapath.
        /// </summary>
        /// <param name="dp">The datapath.</param>
        public CyP3PlcDP(CyPkDatapathCell dp)
            : base(null, CyP3PlcBlock.FixedBy.NONE)
        {
            m_dp = dp;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Perform any needed initialization.
        /// </summary>
        /// <param name="signals">Signal map.</param>
        /// <param name="pterms">Pterm map.</param>
        /// <param name="cellBlockMap">Maps logs to blocks.</param>
        public override void Init(CyIdMap<CySignal> signals, CyIdMap<CyPterm> pterms, 
            CyDictionary<CyComp, CyP3PlcBlock> cellBlockMap)
        {
            //
            // Get the signals we use.
            //
            m_ioSet = new CyBitSet(signals.MaxId);

            // Get the raw set. Ignore the clock bus, which will be (a) fake and (b) not treated as a routed clock.
            CySet<CySignal> set = new CySet<CySignal>();
            // The set is sized by signals.MaxId before filling, so every gathered signal must
            // already have an id in that map or the index below fails.
            m_dp.GatherDigitalSignals(set, true);
            CyPolarity ignoredPol;
            CySignal clk = m_dp.GetClock(out ignoredPol);
            // The clock bus is dropped from the signal set: it is fake and is not handled as a
            // routed clock, so counting it would charge this block for a signal no UDB really
            // routes. The same check recurs in each wrapper's Init.
            if (clk != null && clk == ((CyPkDesignMapped)m_dp.Design).ClkBus)
            {
                set.Remove(clk);
            }

            // Put it into our bit set.
            foreach (CySignal sig in set)
            {
                // The bit index is the signal's id from the map passed to Init; GatherSignalIds
                // later ORs these bits straight in, so both calls must use the same id map.
                m_ioSet[signals[sig]] = true;
            }
        }

        /// <summary>
        /// Check if this block can be inserted in a particular UDB.
        /// </summary>
        /// <param name="destUdb">UDB we want to test inserting into.</param>
        /// <param name="wrapperNode">The wrapper node containing this block.</param>
        /// <returns>Result </returns>
        public override bool CanInsertIntoUdb(CyP3PlcUdb destUdb, CyHGraphNode<CyP3PlcBlock, CySignal> wrapperNode)
        {
            return destUdb.CanInsertDP(wrapperNode);
        }

        /// <summary>
        /// Insert this block into a UDB.
        /// </summary>
        /// <param name="destUdb">UDB to insert into.</param>
        /// <param name="wrapperNode">The wrapper node containing this block.</param>
        public override void InsertIntoUdb(CyP3PlcUdb destUdb, CyHGraphNode<CyP3PlcBlock, CySignal> wrapperNode)
        {
            destUdb.InsertDP(wrapperNode);
        }

        /// <summary>
        /// Check if we can remove this block from a UDB.
        /// </summary>
        /// <param name="destUdb">UDB to remove the block from.</param>
        /// <param name="wrapperNode">The wrapper node containing this block.</param>
        /// <returns>Can we remove it?</returns>
        public override bool CanRemoveFromUdb(CyP3PlcUdb destUdb, CyHGraphNode<CyP3PlcBlock, CySignal> wrapperNode)
        {
            return destUdb.CanRemoveDP(wrapperNode);
        }

        /// <summary>
        /// Remove this block from a UDB.
        /// </summary>
        /// <param name="destUdb">UDB to remove the block from.</param>
        /// <param name="wrapperNode">The wrapper node containing this block.</param>
        /// <returns>The site number from which we were removed.</returns>
        public override int RemoveFromUdb(CyP3PlcUdb destUdb, CyHGraphNode<CyP3PlcBlock, CySignal> wrapperNode)
        {
            return destUdb.RemoveDP(wrapperNode);
        }

        /// <summary>
        /// Take the set of signals this block uses and add them to a set, given mapping from logical signals to 
        /// indices into a set.
        /// </summary>
        /// <param name="signalIds">Maps signals to indices.</param>
        /// <param name="sigs">The set to which to add.</param>
        public override void GatherSignalIds(CyIdMap<CySignal> signalIds, CyBitSet sigs)
        {
            // signalIds is not used: the bits were fixed in Init, so Init must run first or IOSet
            // is null.
            sigs.Or(IOSet);
        }

        /// <summary>
        /// Debug output this object.
        /// </summary>
        /// <param name="dst">Where to output it.</param>
        /// <param name="style">Style of print.</param>
        public override void PrintUser(TextWriter dst, CyPrintStyle style)
        {
            m_dp.PrintUser(dst, style);
        }

        #endregion

        #region Properties
        /// <summary>
        /// The wrapper node.  Used by CyP3PlcProtoPlace.
        /// </summary>
        public CyHGraphNode<CyP3PlcBlock, CySignal> WrapperNode
        {
            get { return m_wrapperNode; }
            set { m_wrapperNode = value; }
        }

        /// <summary>
        /// The next datapath in a systolic chain.
        /// </summary>
        public CyP3PlcDP NextDPInChain
        {
            get { return m_nextDPInChain; }
            set { m_nextDPInChain = value; }
        }

        /// <summary>
        /// The previous datapath in a systolic chain.
        /// </summary>
        public CyP3PlcDP PrevDPInChain
        {
            get { return m_prevDPInChain; }
            set { m_prevDPInChain = value; }
        }

        /// <summary>
        /// Is this DP part of a chain?
        /// </summary>
        public bool IsInChain { get { return m_nextDPInChain != null || m_prevDPInChain != null; } }

        /// <summary>
        /// Get the head of the systolic chain this dp belongs to.
        /// </summary>
        /// <returns></returns>
        public CyP3PlcDP GetChainHead()
        {
            CyP3PlcDP head = this;
            // Walks the prev links to the first datapath; the chain links must be acyclic or this
            // never ends.
            while (head.PrevDPInChain != null)
            {
                head = head.PrevDPInChain;
            }
            return head;
        }

        /// <summary>
        /// Get the length of the chain this DP belongs to.  Returns 1 if not a member of a chain.
        /// </summary>
        /// <returns></returns>
        public int GetChainLength()
        {
            // Counting from the head gives the whole chain no matter which member is asked; a lone
            // datapath's head is itself, so the loop runs once and returns 1, e.g. a chain of
            // three gives 3 from any member.
            int chainLength = 0;
            for (CyP3PlcDP currDp = GetChainHead(); currDp != null; currDp = currDp.NextDPInChain)
            {
                chainLength++;
            }
            return chainLength;
        }

        /// <summary>
        /// The location.
        /// </summary>
        public CyPkDPLocation Location { get { return (CyPkDPLocation)m_location; } set { m_location = value; } }

        /// <summary>
        /// The UDB assigned to.
        /// </summary>
        public CyP3PlcUdb Owner { get { return (CyP3PlcUdb)m_owner; } set { m_owner = value; } }

        /// <summary>
        /// Get all the RC ins this content needs.
        /// </summary>
        /// <returns></returns>
        public override CyBag<CySignal> RCInNeeded()
        {
            // Each query forwards to the wrapped datapath and gives the base defaults when it is
            // null.
            if (DP != null)
            {
                return DP.RCInNeeded();
            }
            return null;
        }

        /// <summary>
        /// Check if this content uses an external clock.
        /// </summary>
        /// <returns></returns>
        public override bool ExtClkUsed
        {
            get
            {
                return DP != null && DP.ExtClkUsed;
            }
        }

        /// <summary>
        /// Check if this content uses a routed clock.
        /// </summary>
        /// <returns></returns>
        public override bool RoutedClockUsed
        {
            get
            {
                return DP != null && DP.RoutedClockUsed;
            }
        }

        /// <summary>
        /// Get the clock, and its polarity, that this content uses.  Note that if there is a choice, a preference is given
        /// to clocks other than the clock bus, due to that one being limited.
        /// </summary>
        /// <returns></returns>
        public override CySignal GetClock(out CyPolarity pol)
        {
            CySignal ret = null;
            // Polarity is preset so it is normal even when there is no datapath and no clock is
            // returned.
            pol = CyPolarity.POLARITY_NORMAL;
            if (DP != null)
            {
                ret = DP.GetClock(out pol);
            }
            return ret;
        }

        /// <summary>
        /// Is this a DP?
        /// </summary>
        public override bool IsDP
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Get the DP object.
        /// </summary>
        public CyPkDatapathCell DP { get { return m_dp; } }

        /// <summary>
        /// The set of input and output signals this DP uses.
        /// </summary>
        public CyBitSet IOSet { get { return m_ioSet; } }
        
        /// <summary>
        /// Get the carried name, either from the datapath or from the scc.
        /// </summary>
        /// <returns></returns>
        public override string CarriedName()
        {
            // Falls back to the base name when no datapath is wrapped.
            if (DP != null)
            {
                return DP.Name;
            }
            return base.CarriedName();
        }
        #endregion
    }

    /// <summary>
    /// A status cell.
    /// </summary>
    [DebuggerDisplay("Location={Location}")]
    internal class CyP3PlcSC : CyP3PlcUDBContent
    {
        #region Members

        /// <summary>
        /// The status cell.
        /// </summary>
        private CyPkStatusCell m_sc;

        /// <summary>
        /// Input signals.
        /// </summary>
        protected CyBitSet m_inputs;

        #endregion

        #region Construction

        /// <summary>
        /// Constructs a status cell.
        /// </summary>
        /// <param name="sc">The status cell.</param>
        public CyP3PlcSC(CyPkStatusCell sc)
            : base(null, FixedBy.NONE)
        {
            m_sc = sc;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Perform any needed initialization.
        /// </summary>
        /// <param name="signals">Signal map.</param>
        /// <param name="pterms">Pterm map.</param>
        /// <param name="cellBlockMap">Maps logs to blocks.</param>
        public override void Init(CyIdMap<CySignal> signals, CyIdMap<CyPterm> pterms, 
            CyDictionary<CyComp, CyP3PlcBlock> cellBlockMap)
        {
            //
            // Get the input signals we use.
            //
            m_inputs = new CyBitSet(signals.MaxId);

            // Get the raw set. Ignore the clock bus, which will be (a) fake and (b) not treated as a routed clock.
            CySet<CySignal> set = new CySet<CySignal>();
            // Same clock-bus exclusion as for datapaths; all remaining signals are treated as
            // inputs of the status cell.
            m_sc.GatherDigitalSignals(set, true);
            CyPolarity ignoredPol;
            CySignal clk = m_sc.GetClock(out ignoredPol);
            if (clk != null && clk == ((CyPkDesignMapped)m_sc.Design).ClkBus)
            {
                set.Remove(clk);
            }

            // Put it into our bit set.
            foreach (CySignal sig in set)
            {
                m_inputs[signals[sig]] = true;
            }
        }

        /// <summary>
        /// Check if this block can be inserted in a particular UDB.
        /// </summary>
        /// <param name="destUdb">UDB we want to test inserting into.</param>
        /// <param name="wrapperNode">The wrapper node containing this block.</param>
        /// <returns>Result </returns>
        public override bool CanInsertIntoUdb(CyP3PlcUdb destUdb, CyHGraphNode<CyP3PlcBlock, CySignal> wrapperNode)
        {
            return destUdb.CanInsertSC(wrapperNode);
        }

        /// <summary>
        /// Insert this block into a UDB.
        /// </summary>
        /// <param name="destUdb">UDB to insert into.</param>
        /// <param name="wrapperNode">The wrapper node containing this block.</param>
        public override void InsertIntoUdb(CyP3PlcUdb destUdb, CyHGraphNode<CyP3PlcBlock, CySignal> wrapperNode)
        {
            destUdb.InsertSC(wrapperNode);
        }

        /// <summary>
        /// Remove this block from a UDB.
        /// </summary>
        /// <param name="destUdb">UDB to remove the block from.</param>
        /// <param name="wrapperNode">The wrapper node containing this block.</param>
        /// <returns>The site number from which we were removed.</returns>
        public override int RemoveFromUdb(CyP3PlcUdb destUdb, CyHGraphNode<CyP3PlcBlock, CySignal> wrapperNode)
        {
            return destUdb.RemoveSC(wrapperNode);
        }

        /// <summary>
        /// Take the set of signals this block uses and add them to a set, given mapping from logical signals to 
        /// indices into a set.
        /// </summary>
        /// <param name="signalIds">Maps signals to indices.</param>
        /// <param name="sigs">The set to which to add.</param>
        public override void GatherSignalIds(CyIdMap<CySignal> signalIds, CyBitSet sigs)
        {
            // Init must run first, or Inputs is null.
            sigs.Or(Inputs);
        }

        /// <summary>
        /// Debug output this object.
        /// </summary>
        /// <param name="dst">Where to output it.</param>
        /// <param name="style">Style of print.</param>
        public override void PrintUser(TextWriter dst, CyPrintStyle style)
        {
            m_sc.PrintUser(dst, style);
        }
        #endregion

        #region Properties
        /// <summary>
        /// The location.
        /// </summary>
        public CyPkSCLocation Location { get { return (CyPkSCLocation)m_location; } set { m_location = value; } }

        /// <summary>
        /// The UDB assigned to.
        /// </summary>
        public CyP3PlcUdb Owner { get { return (CyP3PlcUdb)m_owner; } set { m_owner = value; } }

        /// <summary>
        /// Get all the RC ins this content needs.
        /// </summary>
        /// <returns></returns>
        public override CyBag<CySignal> RCInNeeded()
        {
            if (SC != null)
            {
                return SC.RCInNeeded();
            }
            return null;
        }

        /// <summary>
        /// Check if this content uses an external clock.
        /// </summary>
        /// <returns></returns>
        public override bool ExtClkUsed
        {
            get
            {
                return SC != null && SC.ExtClkUsed;
            }
        }

        /// <summary>
        /// Check if this content uses a routed clock.
        /// </summary>
        /// <returns></returns>
        public override bool RoutedClockUsed
        {
            get
            {
                return SC != null && SC.RoutedClockUsed;
            }
        }

        /// <summary>
        /// Get the clock, and its polarity, that this content uses.  Note that if there is a choice, a preference is given
        /// to clocks other than the clock bus, due to that one being limited.
        /// </summary>
        /// <returns></returns>
        public override CySignal GetClock(out CyPolarity pol)
        {
            CySignal ret = null;
            pol = CyPolarity.POLARITY_NORMAL;
            if (SC != null)
            {
                ret = SC.GetClock(out pol);
            }
            return ret;
        }

        /// <summary>
        /// Is this a status cell?
        /// </summary>
        public override bool IsStatus
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Get the sc object.
        /// </summary>
        public CyPkStatusCell SC { get { return m_sc; } }

        /// <summary>
        /// The set of input signals this status cell uses.
        /// </summary>
        public CyBitSet Inputs { get { return m_inputs; } }

        /// <summary>
        /// Get the carried name, either from the datapath or from the scc.
        /// </summary>
        /// <returns></returns>
        public override string CarriedName()
        {
            if (SC != null)
            {
                return SC.Name;
            }
            return base.CarriedName();
        }
        #endregion
    }

    /// <summary>
    /// A status i-cell.  Owned by an UDB.
    /// </summary>
    [DebuggerDisplay("Location={Location}")]
    internal class CyP3PlcSCI : CyP3PlcSC
    {
        #region Members

        /// <summary>
        /// The status I-cell.
        /// </summary>
        private CyPkStatusICell m_sci;

        /// <summary>
        /// Id of output signal.
        /// </summary>
        private int m_outputSigId;

        #endregion

        #region Construction

        /// <summary>
        /// Constructs a status i-cell.
        /// </summary>
        /// <param name="sci">Corresponding status-i cell..</param>
        public CyP3PlcSCI(CyPkStatusICell sci)
            : base(null)
        {
            m_sci = sci;
            // -1 marks "no output signal" until Init finds one; GatherSignalIds tests for >= 0
            // before setting the bit.
            m_outputSigId = -1;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Perform any needed initialization.
        /// </summary>
        /// <param name="signals">Signal map.</param>
        /// <param name="pterms">Pterm map.</param>
        /// <param name="cellBlockMap">Maps logs to blocks.</param>
        public override void Init(CyIdMap<CySignal> signals, CyIdMap<CyPterm> pterms, 
            CyDictionary<CyComp, CyP3PlcBlock> cellBlockMap)
        {
            //
            // Get the input signals we use.
            //
            m_inputs = new CyBitSet(signals.MaxId);

            // Get the raw set. Ignore the clock bus, which will be (a) fake and (b) not treated as a routed clock.
            CySet<CySignal> set = new CySet<CySignal>();
            // The status i-cell fills the inherited m_inputs itself rather than calling the base
            // Init, since it must split off its own output signal.
            m_sci.GatherDigitalSignals(set, true);
            CyPolarity ignoredPol;
            CySignal clk = m_sci.GetClock(out ignoredPol);
            if (clk != null && clk == ((CyPkDesignMapped)m_sci.Design).ClkBus)
            {
                set.Remove(clk);
            }

            // Put it into our bit set.
            foreach (CySignal sig in set)
            {
                // A signal driven by this status i-cell itself is its output, kept as a single id
                // apart from the input bits; if more than one such signal is gathered, the last
                // one seen wins.
                if (sig.Source != null && sig.Source.Comp == m_sci)
                {
                    m_outputSigId = signals[sig];
                }
                else
                {
                    m_inputs[signals[sig]] = true;
                }
            }
        }

        /// <summary>
        /// Take the set of signals this block uses and add them to a set, given mapping from logical signals to 
        /// indices into a set.
        /// </summary>
        /// <param name="signalIds">Maps signals to indices.</param>
        /// <param name="sigs">The set to which to add.</param>
        public override void GatherSignalIds(CyIdMap<CySignal> signalIds, CyBitSet sigs)
        {
            // The output bit is added on top of the inputs, so the full set covers both directions
            // of the i-cell.
            sigs.Or(Inputs);
            // Skipped when Init saw no self-driven signal, so a negative id is never used as a bit
            // index.
            if (m_outputSigId >= 0)
            {
                sigs.SetAt(m_outputSigId);
            }
        }

        /// <summary>
        /// Debug output this object.
        /// </summary>
        /// <param name="dst">Where to output it.</param>
        /// <param name="style">Style of print.</param>
        public override void PrintUser(TextWriter dst, CyPrintStyle style)
        {
            m_sci.PrintUser(dst, style);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Is this a status cell-i?
        /// </summary>
        public override bool IsStatusI
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Get the SCI object.
        /// </summary>
        public CyPkStatusICell SCI { get { return m_sci; } }

        /// <summary>
        /// ID of output signal, or -1.
        /// </summary>
        public int OutputSigId { get { return m_outputSigId; } }
        
        /// <summary>
        /// Get all the RC ins this content needs.
        /// </summary>
        /// <returns></returns>
        public override CyBag<CySignal> RCInNeeded()
        {
            if (SCI != null)
            {
                return SCI.RCInNeeded();
            }
            return null;
        }

        /// <summary>
        /// Check if this content uses an external clock.
        /// </summary>
        /// <returns></returns>
        public override bool ExtClkUsed
        {
            get
            {
                return SCI != null && SCI.ExtClkUsed;
            }
        }

        /// <summary>
        /// Check if this content uses a routed clock.
        /// </summary>
        /// <returns></returns>
        public override bool RoutedClockUsed
        {
            get
            {
                return SCI != null && SCI.RoutedClockUsed;
            }
        }

        /// <summary>
        /// Get the clock, and its polarity, that this content uses.  Note that if there is a choice, a preference is given
        /// to clocks other than the clock bus, due to that one being limited.
        /// </summary>
        /// <returns></returns>
        public override CySignal GetClock(out CyPolarity pol)
        {
            CySignal ret = null;
            pol = CyPolarity.POLARITY_NORMAL;
            if (SCI != null)
            {
                ret = SCI.GetClock(out pol);
            }
            return ret;
        }
        
        /// <summary>
        /// Get the carried name, either from the datapath or from the scc.
        /// </summary>
        /// <returns></returns>
        public override string CarriedName()
        {
            if (SCI != null)
            {
                return SCI.Name;
            }
            return base.CarriedName();
        }
        #endregion
    }

    /// <summary>
    /// A synchronization block.
    /// </summary>
    [DebuggerDisplay("Location={Location}")]
    internal class CyP3PlcSync : CyP3PlcUDBContent
    {
        #region Members

        /// <summary>
        /// The sync cell.
        /// </summary>
        private CyPkSyncCell m_sync;

        /// <summary>
        /// The signals this block uses.
        /// </summary>
        private CyBitSet m_sigSet;

        #endregion

        #region Construction

        /// <summary>
        /// Constructs a sync block.
        /// </summary>
        /// <param name="sync">The underlying sync cell.</param>
        public CyP3PlcSync(CyPkSyncCell sync)
            : base(null, CyP3PlcBlock.FixedBy.NONE)
        {
            m_sync = sync;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Perform any needed initialization.
        /// </summary>
        /// <param name="signals">Signal map.</param>
        /// <param name="pterms">Pterm map.</param>
        /// <param name="cellBlockMap">Maps logs to blocks.</param>
        public override void Init(CyIdMap<CySignal> signals, CyIdMap<CyPterm> pterms,
            CyDictionary<CyComp, CyP3PlcBlock> cellBlockMap)
        {
            //
            // Get the signals we use.
            //
            m_sigSet = new CyBitSet(signals.MaxId);

            // Get the raw set. Ignore the clock bus, which will be (a) fake and (b) not treated as a routed clock.
            CySet<CySignal> set = new CySet<CySignal>();
            // Same clock-bus exclusion as the other UDB contents; the sync keeps all remaining
            // signals in one set.
            Cell.GatherDigitalSignals(set, true);
            CyPolarity ignoredPol;
            CySignal clk = Cell.GetClock(out ignoredPol);
            if (clk != null && clk == ((CyPkDesignMapped)Cell.Design).ClkBus)
            {
                set.Remove(clk);
            }

            // Put it into our bit set.
            foreach (CySignal sig in set)
            {
                m_sigSet[signals[sig]] = true;
            }
        }

        /// <summary>
        /// Check if this block can be inserted in a particular UDB.
        /// </summary>
        /// <param name="destUdb">UDB we want to test inserting into.</param>
        /// <param name="wrapperNode">The wrapper node containing this block.</param>
        /// <returns>Result </returns>
        public override bool CanInsertIntoUdb(CyP3PlcUdb destUdb, CyHGraphNode<CyP3PlcBlock, CySignal> wrapperNode)
        {
            // A fixed sync must go in the slot its location names; -1 lets the UDB choose.
            // Location is read only when fixed, as it may be null otherwise.
            int fixedSlot = !IsFixed ? -1 : Location.SyncSlot;
            return destUdb.CanInsertSync(wrapperNode, fixedSlot);
        }

        /// <summary>
        /// Insert this block into a UDB.
        /// </summary>
        /// <param name="destUdb">UDB to insert into.</param>
        /// <param name="wrapperNode">The wrapper node containing this block.</param>
        public override void InsertIntoUdb(CyP3PlcUdb destUdb, CyHGraphNode<CyP3PlcBlock, CySignal> wrapperNode)
        {
            // Same slot rule as the check above, so insertion matches what CanInsertIntoUdb
            // approved.
            int fixedSlot = !IsFixed ? -1 : Location.SyncSlot;
            destUdb.InsertSync(wrapperNode, fixedSlot);
        }

        /// <summary>
        /// Insert this block into a UDB.
        /// </summary>
        /// <param name="destUdb">UDB to insert into.</param>
        /// <param name="wrapperNode">The wrapper node containing this block.</param>
        /// <param name="slotId">The slot into which to put this guy.</param>
        public override void InsertIntoUdb(CyP3PlcUdb destUdb, CyHGraphNode<CyP3PlcBlock, CySignal> wrapperNode,
            int slotId)
        {
            // The caller picks the slot here, bypassing the fixed-location rule applied by the
            // two-argument overload.
            destUdb.InsertSync(wrapperNode, slotId);
        }

        /// <summary>
        /// Remove this block from a UDB.
        /// </summary>
        /// <param name="destUdb">UDB to remove the block from.</param>
        /// <param name="wrapperNode">The wrapper node containing this block.</param>
        /// <returns>The site number from which we were removed.</returns>
        public override int RemoveFromUdb(CyP3PlcUdb destUdb, CyHGraphNode<CyP3PlcBlock, CySignal> wrapperNode)
        {
            return destUdb.RemoveSync(wrapperNode);
        }

        /// <summary>
        /// Take the set of signals this block uses and add them to a set, given mapping from logical signals to 
        /// indices into a set.
        /// </summary>
        /// <param name="signalIds">Maps signals to indices.</param>
        /// <param name="sigs">The set to which to add.</param>
        public override void GatherSignalIds(CyIdMap<CySignal> signalIds, CyBitSet sigs)
        {
            // Init must run first, or m_sigSet is null.
            sigs.Or(m_sigSet);
        }

        /// <summary>
        /// Debug output this object.
        /// </summary>
        /// <param name="dst">Where to output it.</param>
        /// <param name="style">Style of print.</param>
        public override void PrintUser(TextWriter dst, CyPrintStyle style)
        {
            m_sync.PrintUser(dst, style);
        }
        #endregion

        #region Properties
        /// <summary>
        /// The location.
        /// </summary>
        public CyPkSyncLocation Location { get { return (CyPkSyncLocation)m_location; } set { m_location = value; } }

        /// <summary>
        /// The UDB assigned to.
        /// </summary>
        public CyP3PlcUdb Owner { get { return (CyP3PlcUdb)m_owner; } set { m_owner = value; } }

        /// <summary>
        /// Is this a sync?
        /// </summary>
        public override bool IsSync
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Get the block.
        /// </summary>
        public CyPkSyncCell Cell { get { return m_sync; } }

        /// <summary>
        /// Get all the RC ins this content needs.
        /// </summary>
        /// <returns></returns>
        public override CyBag<CySignal> RCInNeeded()
        {
            if (Cell != null)
            {
                return Cell.RCInNeeded();
            }
            return null;
        }

        /// <summary>
        /// Check if this content uses an external clock.
        /// </summary>
        /// <returns></returns>
        public override bool ExtClkUsed
        {
            get
            {
                return Cell != null && Cell.ExtClkUsed;
            }
        }

        /// <summary>
        /// Check if this content uses a routed clock.
        /// </summary>
        /// <returns></returns>
        public override bool RoutedClockUsed
        {
            get
            {
                return Cell != null && Cell.RoutedClockUsed;
            }
        }

        /// <summary>
        /// Get the clock, and its polarity, that this content uses.  Note that if there is a choice, a preference is given
        /// to clocks other than the clock bus, due to that one being limited.
        /// </summary>
        /// <returns></returns>
        public override CySignal GetClock(out CyPolarity pol)
        {
            CySignal ret = null;
            pol = CyPolarity.POLARITY_NORMAL;
            if (Cell != null)
            {
                ret = Cell.GetClock(out pol);
            }
            return ret;
        }
        
        /// <summary>
        /// Get the carried name, either from the datapath or from the scc.
        /// </summary>
        /// <returns></returns>
        public override string CarriedName()
        {
            if (Cell != null)
            {
                return Cell.Name;
            }
            return base.CarriedName();
        }
        #endregion
    }

    /// <summary>
    /// A control cell or cell 7.
    /// </summary>
    [DebuggerDisplay("Location={Location}")]
    internal class CyP3PlcCtrl : CyP3PlcUDBContent
    {
        #region Members

        /// <summary>
        /// The control cell or null.
        /// </summary>
        private CyPkControlCell m_cc;

        /// <summary>
        /// The count7 cell or null.
        /// </summary>
        private CyPkCount7Cell m_c7;

        /// <summary>
        /// The output signals this cell uses.
        /// </summary>
        private CyBitSet m_outputs;

        /// <summary>
        /// Is this a c7?
        /// </summary>
        private bool m_bIsC7;
        #endregion

        #region Construction

        /// <summary>
        /// Constructs a control cell.
        /// </summary>
        /// <param name="cc">The log.</param>
        public CyP3PlcCtrl(CyPkControlCell cc)
            : base(null, CyP3PlcBlock.FixedBy.NONE)
        {
            m_cc = cc;
            // m_bIsC7 selects which of the two cell fields is live; Cell, GetClock and Init all
            // branch on it.
            m_bIsC7 = false;
        }

        /// <summary>
        /// Constructs a control cell.
        /// </summary>
        /// <param name="c7">The log.</param>
        public CyP3PlcCtrl(CyPkCount7Cell c7)
            : base(null, CyP3PlcBlock.FixedBy.NONE)
        {
            m_c7 = c7;
            m_bIsC7 = true;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Perform any needed initialization.
        /// </summary>
        /// <param name="signals">Signal map.</param>
        /// <param name="pterms">Pterm map.</param>
        /// <param name="cellBlockMap">Maps logs to blocks.</param>
        public override void Init(CyIdMap<CySignal> signals, CyIdMap<CyPterm> pterms, CyDictionary<CyComp, CyP3PlcBlock> cellBlockMap)
        {
            //
            // Gather up our signals.
            //
            m_outputs = new CyBitSet(signals.MaxId);

            // Unlike the other wrappers, every gathered signal lands in the outputs set, not just
            // outputs; the name reflects the cell's role, not a split by direction.
            CySet<CySignal> set = new CySet<CySignal>();
            Cell.GatherDigitalSignals(set, true);
            CyPolarity ignoredPol;
            // Only a count7 cell has its clock looked up here; a control cell always gets a null
            // clock, so the clock bus is never removed from a control cell's set and stays in its
            // output bits if the cell gathers it.
            CySignal clk = m_bIsC7 ? m_c7.GetClock(out ignoredPol) : null;
            if (clk != null && clk == ((CyPkDesignMapped)Cell.Design).ClkBus)
            {
                set.Remove(clk);
            }

            foreach (CySignal sig in set)
            {
                m_outputs[signals[sig]] = true;
            }
        }

        /// <summary>
        /// Check if this block can be inserted in a particular UDB.
        /// </summary>
        /// <param name="destUdb">UDB we want to test inserting into.</param>
        /// <param name="wrapperNode">The wrapper node containing this block.</param>
        /// <returns>Result </returns>
        public override bool CanInsertIntoUdb(CyP3PlcUdb destUdb, CyHGraphNode<CyP3PlcBlock, CySignal> wrapperNode)
        {
            return destUdb.CanInsertCtrl(wrapperNode);
        }

        /// <summary>
        /// Insert this block into a UDB.
        /// </summary>
        /// <param name="destUdb">UDB to insert into.</param>
        /// <param name="wrapperNode">The wrapper node containing this block.</param>
        public override void InsertIntoUdb(CyP3PlcUdb destUdb, CyHGraphNode<CyP3PlcBlock, CySignal> wrapperNode)
        {
            destUdb.InsertCtrl(wrapperNode);
        }

        /// <summary>
        /// Remove this block from a UDB.
        /// </summary>
        /// <param name="destUdb">UDB to remove the block from.</param>
        /// <param name="wrapperNode">The wrapper node containing this block.</param>
        /// <returns>The site number from which we were removed.</returns>
        public override int RemoveFromUdb(CyP3PlcUdb destUdb, CyHGraphNode<CyP3PlcBlock, CySignal> wrapperNode)
        {
            return destUdb.RemoveCtrl(wrapperNode);
        }

        /// <summary>
        /// Take the set of signals this block uses and add them to a set, given mapping from logical signals to 
        /// indices into a set.
        /// </summary>
        /// <param name="signalIds">Maps signals to indices.</param>
        /// <param name="sigs">The set to which to add.</param>
        public override void GatherSignalIds(CyIdMap<CySignal> signalIds, CyBitSet sigs)
        {
            sigs.Or(Outputs);

            // Only a count7 cell has a reset to add; for a control cell this block never runs and
            // only the Init set is reported.
            if (m_c7 != null)
            {
                CySignal rstSig;
                CyPolarity resetPol;
                // The count7 reset is added to the caller's set on every call rather than being
                // stored in Outputs during Init, so it needs signalIds to map it; a reset signal
                // missing from that map fails here.
                if ((rstSig = m_c7.GetReset(out resetPol)) != null)
                {
                    sigs[signalIds[rstSig]] = true;
                }
            }
        }

        /// <summary>
        /// Debug output this object.
        /// </summary>
        /// <param name="dst">Where to output it.</param>
        /// <param name="style">Style of print.</param>
        public override void PrintUser(TextWriter dst, CyPrintStyle style)
        {
            // Only one of the two cells is set, so at most one prints.
            if (m_cc != null)
            {
                m_cc.PrintUser(dst, style);
            }

            if (m_c7 != null)
            {
                m_c7.PrintUser(dst, style);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// The location.
        /// </summary>
        public CyPkCCLocation Location { get { return (CyPkCCLocation)m_location; } set { m_location = value; } }

        /// <summary>
        /// The UDB assigned to.
        /// </summary>
        public CyP3PlcUdb Owner { get { return (CyP3PlcUdb)m_owner; } set { m_owner = value; } }

        /// <summary>
        /// Cell being abstracted.
        /// </summary>
        public CyPkCell Cell { get { return !m_bIsC7 ? (CyPkCell)m_cc : m_c7; } }
        
        /// <summary>
        /// Is this a control cell?
        /// </summary>
        public override bool IsCtrl
        {
            // A count7 block also reports true here; use IsC7 to tell the two apart.
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Is this a count7 block?
        /// </summary>
        public bool IsC7 { get { return m_bIsC7; } }

        /// <summary>
        /// Get the C block.
        /// </summary>
        public CyPkControlCell CC { get { return m_cc; } }

        /// <summary>
        /// Get the C7 block.
        /// </summary>
        public CyPkCount7Cell C7 { get { return m_c7; } }

        /// <summary>
        /// The set of output or feedback signals this cell uses.
        /// </summary>
        public CyBitSet Outputs { get { return m_outputs; } }
        
        /// <summary>
        /// Get all the RC ins this content needs.
        /// </summary>
        /// <returns></returns>
        public override CyBag<CySignal> RCInNeeded()
        {
            // Cell is a control or count7 cell; the interface check gives null, false or false for
            // one that does not expose UDB content, including when Cell is null.
            if (Cell is ICyPkUdbContent)
            {
                return (Cell as ICyPkUdbContent).RCInNeeded();
            }
            return null;
        }

        /// <summary>
        /// Check if this content uses an external clock.
        /// </summary>
        /// <returns></returns>
        public override bool ExtClkUsed
        {
            get
            {
                return (Cell is ICyPkUdbContent) && (Cell as ICyPkUdbContent).ExtClkUsed;
            }
        }

        /// <summary>
        /// Check if this content uses a routed clock.
        /// </summary>
        /// <returns></returns>
        public override bool RoutedClockUsed
        {
            get
            {
                return (Cell is ICyPkUdbContent) && (Cell as ICyPkUdbContent).RoutedClockUsed;
            }
        }

        /// <summary>
        /// Get the clock, and its polarity, that this content uses.  Note that if there is a choice, a preference is given
        /// to clocks other than the clock bus, due to that one being limited.
        /// </summary>
        /// <returns></returns>
        public override CySignal GetClock(out CyPolarity pol)
        {
            CySignal ret = null;
            pol = CyPolarity.POLARITY_NORMAL;
            // IsC7 is tested first so a control cell never reaches C7; both constructors set
            // exactly one of m_cc and m_c7.
            if (IsC7 && C7 != null)
            {
                ret = C7.GetClock(out pol);
            }
            else
            {
                // When this wraps a count7 cell whose C7 is null, this branch runs with a null CC;
                // that pairing is not guarded.
                ret = CC.GetClock(out pol);
            }
            return ret;
        }
        
        /// <summary>
        /// Get the carried name, either from the datapath or from the scc.
        /// </summary>
        /// <returns></returns>
        public override string CarriedName()
        {
            if (Cell != null)
            {
                return Cell.Name;
            }
            return base.CarriedName();
        }
        #endregion
    }
}
