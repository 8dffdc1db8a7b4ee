/*
 * Models one LAB during placement: four macrocell slots whose combined inputs, product terms,
 * clock, reset, preset and clock enable are tracked, so the placer can test and pack macrocells or
 * carry sub-chains into it. Init must be called first, because it creates the bitsets and the
 * four-slot vector. WillFit reports whether a macrocell or sub-chain could join without changing
 * anything. Insert places it, merges its sets and adopts any clock, reset or preset the LAB does
 * not yet have, and returns false on an equation conflict or when a limit of 4 macrocells, 12
 * inputs or 8 pterms is exceeded. LABs that hold pieces of one carry chain are linked through
 * PrevCarry and NextCarry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Placer
{
    [DebuggerDisplay("Location={Location}")]
    internal class CyP3PlcLab : CyP3PlcUDBContent, IEnumerable<CyP3PlcMC>
    {
        public CyP3PlcLab() : base(null, FixedBy.NONE)
        {
        }

        /// <summary>
        /// Lets CheckEqnConstraint and SetEqnFromMcEqn work with either a macrocell's or a
        /// carry-chain cell's clock, reset or preset getter.
        /// </summary>
        private delegate CyEqn GetMcEqn(out CyPolarity pol);

        #region Context maintenance
        public override void Init(CyIdMap<CySignal> signals, CyIdMap<CyPterm> pterms, 
                CyDictionary<CyComp, CyP3PlcBlock> cellBlockMap)
        {
            m_inputSet      = new CyBitSet(signals.MaxId);
            m_ptermSet      = new CyBitSet(pterms.MaxId);
            m_macrocells    = new CyVector<CyP3PlcMC>();

            // Four slots, matching the capacity of 4 checked in WillFit and Insert; every loop in
            // this class treats a null slot as empty.
            m_macrocells.SetSize(4);
        }
        #endregion

        #region Insertion and removal
        public override bool CanInsertIntoUdb(CyP3PlcUdb destUdb, CyHGraphNode<CyP3PlcBlock, CySignal> wrapperNode)
        {
            // An unfixed LAB passes -1 so the UDB chooses the slot; a fixed LAB asks for the
            // logical block id of its own location.
            int slotId = (!IsFixed) ? -1 : Location.LogBlkId;
            return destUdb.CanInsertLab(wrapperNode, slotId);
        }
        public override void InsertIntoUdb(CyP3PlcUdb destUdb, CyHGraphNode<CyP3PlcBlock, CySignal> wrapperNode)
        {
            int slotId = (!IsFixed) ? -1 : Location.LogBlkId;
            destUdb.InsertLab(wrapperNode, slotId);
        }
        public override void InsertIntoUdb(CyP3PlcUdb destUdb, CyHGraphNode<CyP3PlcBlock, CySignal> wrapperNode, int slotId)
        {
            // The slot chosen by the caller takes precedence over the LAB's own location.
            destUdb.InsertLab(wrapperNode, slotId);
        }
        public override int RemoveFromUdb(CyP3PlcUdb destUdb, CyHGraphNode<CyP3PlcBlock, CySignal> wrapperNode)
        {
            return destUdb.RemoveLab(wrapperNode);
        }
        #endregion

        #region Predicate
        public override bool IsLab
        {
            get { return true; }
        }
        #endregion

        #region Properties
        public new CyPkLabLocation Location
        {
            get { return (CyPkLabLocation)m_location; }
            set { m_location = value; }
        }

        public new CyP3PlcUdb Owner
        {
            get { return (CyP3PlcUdb)m_owner; }
            set { m_owner = value; }
        }
        #endregion

        #region IPlcmtBlock
        public CyBitSet Inputs
        {
            get { return m_inputSet; }
        }

        public CyBitSet Pterms
        {
            get { return m_ptermSet; }
        }

        public int PtermCount
        {
            get { return ReqNullPtermCount + Pterms.Count; }
        }
        public int ReqNullPtermCount
        {
            get
            {
                int nTotal = 0;

                for (int i = 0; i < m_macrocells.Count; i++)
                    if (m_macrocells[i] != null)
                        nTotal += m_macrocells[i].MC.ReqNullPtermCount;

                return nTotal;
            }
        }
        #endregion

        #region Clock/Reset/Preset

        public CyEqn GetResetEqn(out CyPolarity pol)
        {
            pol = m_resetPol;
            return m_reset;
        }

        public CyEqn GetPresetEqn(out CyPolarity pol)
        {
            pol = m_presetPol;
            return m_preset;
        }

        public CyEqn GetClockEqn(out CyPolarity pol)
        {
            pol = m_clkPol;
            return m_clk;
        }

        /// <summary>
        /// Reduces the reset equation to a single signal: the first one GatherSignals collects, or
        /// null when there is no equation or it names no signal. The preset and clock versions
        /// below work the same way.
        /// </summary>
        public CySignal GetResetSig(out CyPolarity pol)
        {
            CySignal            sig = null;
            CyEqn               eqn;

            eqn = GetResetEqn(out pol);
            if(eqn != null)
            {
                CySet<CySignal>     set = new CySet<CySignal>();

                eqn.GatherSignals(set);
                if(set.Count > 0)
                    sig = set[0];
            }

            return sig;
        }

        public CySignal GetPresetSig(out CyPolarity pol)
        {
            CySignal            sig = null;
            CyEqn               eqn;

            eqn = GetPresetEqn(out pol);
            if(eqn != null)
            {
                CySet<CySignal>     set = new CySet<CySignal>();

                eqn.GatherSignals(set);
                if(set.Count > 0)
                    sig = set[0];
            }

            return sig;
        }

        public CySignal GetClockSig(out CyPolarity pol)
        {
            CySignal            sig = null;
            CyEqn               eqn;

            eqn = GetClockEqn(out pol);
            if(eqn != null)
            {
                CySet<CySignal>     set = new CySet<CySignal>();

                eqn.GatherSignals(set);
                if(set.Count > 0)
                    sig = set[0];
            }

            return sig;
        }

        public CySignal ClkEnable              { get { return m_clkEnable; } }
        public CyPolarity ClkEnablePolarity    { get { return m_clkEnablePol; } }
        public CyEnableType EnableMode         { get { return m_enableMode; } }
        #endregion

        #region Support
        /// <summary>
        /// Adds every signal id the LAB touches to sigs: its inputs, its reset and preset signals,
        /// its clock unless CyP3Placer.IsGlobalOrBusClk reports it as a global or bus clock, and
        /// the outputs of its macrocells.
        /// </summary>
        public override void GatherSignalIds(CyIdMap<CySignal> signalIds, CyBitSet sigs)
        {
            sigs.Or(Inputs);

            CySignal                clk, rst, pre;
            CyPolarity              pol;
          
            if ((rst = GetResetSig(out pol)) != null)
                sigs[signalIds[rst]]    = true;
            if ((pre = GetPresetSig(out pol)) != null)
                sigs[signalIds[pre]]    = true;
            if (((clk = GetClockSig(out pol)) != null) && !CyP3Placer.IsGlobalOrBusClk(clk))
                sigs[signalIds[clk]]    = true;

            ComputeOutputSet(signalIds, sigs);
        }

        public override void PrintUser(System.IO.TextWriter dst, CyPrintStyle style)
        {
            Print(dst, style);
        }

        public void ComputeOutputSet(CyIdMap<CySignal> signalIds, CyBitSet dest)
        {
            // Sets one bit for each occupied slot whose macrocell drives an output; macrocells
            // with no output add nothing.
            foreach(CyP3PlcMC mcblk in m_macrocells.NonNull)
            {
                CySignal            sig = mcblk.MC.Output;

                if (sig != null)
                {
                    int id        = signalIds[sig];
                    dest[id]      = true;
                }
            }
        }

        public int MacrocellCount
        {
            // Counts occupied slots, not the vector size, which stays 4 after Init.
            get
            {
                int            num  = 0;

                foreach(CyP3PlcMC mcblk in m_macrocells.NonNull)
                    ++num;

                return num;
            }
        }

        public CyP3PlcLab PrevCarry
        {
            get { return m_prevCarry; }
            set { m_prevCarry = value; }
        }

        public CyP3PlcLab NextCarry
        {
            get { return m_nextCarry; }
            set { m_nextCarry = value; }
        }

        public bool IsInCC
        {
            // A LAB at either end of a chain has only one of the two links set, so both links are
            // tested.
            get { return (NextCarry != null || PrevCarry != null); }
        }

        public CyP3PlcLab GetCCHead()
        {
            // Walks PrevCarry back to the first LAB of the chain; a LAB outside any chain returns
            // itself.
            CyP3PlcLab      lab = this;

            while (lab.PrevCarry != null)
                lab = lab.PrevCarry;

            return lab;
        }

        public int GetCCLength()
        {
            // Counts forward from the head, so every LAB in the chain gives the same answer: for
            // A-B-C, calling this on B returns 3.
            int             num = 0;

            for (CyP3PlcLab lab = GetCCHead(); lab != null; lab = lab.NextCarry)
                ++num;

            return num;
        }

        public CyP3PlcMC GetMacrocell(int slotId)
        {
            return m_macrocells[slotId];
        }
        #endregion

        #region Insert feasibility
        public bool WillFit(CyP3PlcMC mc)
        {
            // -1 means any free slot will do.
            return WillFit(mc, -1);
        }

        public bool WillFit(CyP3PlcMC mc, int slotId)
        {
            // no space if we're full already
            if (slotId < 0)
            {
                // With no slot named, only the overall count of 4 matters; with a slot named, only
                // that slot has to be empty.
                if (MacrocellCount == 4)
                    return false;
            }
            else
            {
                if (m_macrocells[slotId] != null)
                    return false;
            }

            // check that clocking/pre/reset are compatible
            bool            isOk = true;

            // Clock enables must agree only if the LAB already has a clock and the macrocell is
            // registered: the same enable signal, and, when that signal is non-null, the same
            // enable mode and polarity.
            isOk &= ((m_clk == null) || (mc.MC.RegMode == CyPkMacroCell.RegisterMode.COMB) ||
                    ((mc.MC.ClkEnable == this.ClkEnable) && 
                        ((this.ClkEnable == null) || ((mc.MC.EnableMode == this.EnableMode) &&
                            (mc.MC.ClkEnablePolarity == this.ClkEnablePolarity)))));
            isOk &= CheckEqnConstraint(new GetMcEqn(mc.MC.GetClockEqn), m_clk, m_clkPol);
            isOk &= CheckEqnConstraint(new GetMcEqn(mc.MC.GetReset), m_reset, m_resetPol);
            isOk &= CheckEqnConstraint(new GetMcEqn(mc.MC.GetPreset), m_preset, m_presetPol);

            // reset == preset is also okay
            isOk &= CheckEqnConstraint(new GetMcEqn(mc.MC.GetReset), m_preset, m_presetPol);
            // These cross checks require the macrocell's reset to equal the LAB's preset when both
            // exist, and its preset to equal the LAB's reset.
            isOk &= CheckEqnConstraint(new GetMcEqn(mc.MC.GetPreset), m_reset, m_resetPol);
            if (!isOk)
                return false;

            // can we still check budgets?
            isOk = (m_inputSet.UnionWeight(mc.Inputs) <= 12);
            // Input budget: the UnionWeight of the LAB's inputs and the candidate's inputs must
            // not exceed 12.
            if (!isOk)
                return false;

            // Pterm budget example: a UnionWeight of 5 plus 2 null pterms already in the LAB plus
            // 1 for the macrocell gives 8, which passes; one more null pterm gives 9, which fails.
            isOk = (m_ptermSet.UnionWeight(mc.Pterms) + ReqNullPtermCount + mc.MC.ReqNullPtermCount) <= 8;

            return isOk;
        }

        /// <summary>
        /// Looks for the first run of requiredNumSlots consecutive empty slots at or after startAt,
        /// where a negative startAt means 0, and returns the index of the run's first slot.
        /// </summary>
        private bool FindEmptySlots(int requiredNumSlots, int startAt, out int startIdx)
        {
            int     span    = 0;
            startIdx        = -1;

            if (startAt < 0)
                startAt = 0;

            for (int i = startAt; i < m_macrocells.Count; i++)
            {
                if (m_macrocells[i] == null)
                    span++;
                else
                    span = 0;

                if (span >= requiredNumSlots)
                {
                    // For slots [used, empty, empty, used] and a requirement of 2, span reaches 2
                    // at i=2, so startIdx = 2-2+1 = 1.
                    startIdx    = i - span + 1;
                    return true;
                }
            }

            return false;
        }

        public bool WillFit(CyP3PlcCarrySubChain csc)
        {
            // sadly, we can't use the booleans baked into an MC's carry mode b/c 
            // we block may have split a carry node across guys.  So, examine the entire 
            // new chain for contraints while checking overall resource budgets.
            if ((4 - MacrocellCount) < csc.Length)
                return false;

            // An empty LAB accepts any sub-chain that fits in the free slots and returns before
            // the position, clock and budget checks below.
            if (MacrocellCount == 0)
                return true;

            // There is one special case we need to check for: the CC must be start at index zero, 
            // if the chain doesn't start in narrow mode, that is, the head is the bottom of the cc and 
            // it's entirely to one side.
            int     startAt = -1;
            // A fixed head in CC-first mode pins the search start. A macrocell location gives its
            // MacroCellId. Otherwise, if more pieces follow, the piece is pushed to the top slots:
            // a length of 3 gives 4-3 = 1.
            if (csc.GetAt(0).MC.IsCCModeFirst && csc.GetAt(0).IsFixed)
            {
                if (csc.GetAt(0).Location is CyPkMacroCellLocation)
                {
                    startAt = (csc.GetAt(0).Location as CyPkMacroCellLocation).MacroCellId;
                }
                else
                {
                    // if it's the tail end but it was split by capacity - we need to generate a "fake" head location
                    // for it
                    if (csc.Next != null)
                        startAt = 4 - csc.Length;
                }
            }

            int     startIdx;
            
            // Fails when there is no run of free slots long enough. A head that is not in CC-first
            // mode is accepted only if the run begins at slot 0.
            if (!this.FindEmptySlots(csc.Length, startAt, out startIdx))
                return false;

            // we need to start at slot zero if the head of the subchain is 
            // the bottom of the CC and is wide.
            if (!csc.GetAt(0).MC.IsCCModeFirst && (startIdx != 0))
                return false;

            bool    isOk = true;

            // Checks the carry-chain cell's clock enable like a macrocell's, but without the
            // combinational exemption that the single-macrocell WillFit grants.
            CyPkCCCell            cc = csc.Cell;
            
            // check that clocking/pre/reset are compatible
            isOk &= ((m_clk == null) || ((cc.ClkEnable() == this.ClkEnable) && 
                        ((this.ClkEnable == null) || ((cc.EnableMode() == this.EnableMode) &&
                            (cc.ClkEnablePolarity() == this.ClkEnablePolarity)))));
            isOk &= CheckEqnConstraint(new GetMcEqn(cc.GetClock), m_clk, m_clkPol);
            isOk &= CheckEqnConstraint(new GetMcEqn(cc.GetReset), m_reset, m_resetPol);
            isOk &= CheckEqnConstraint(new GetMcEqn(cc.GetPreset), m_preset, m_presetPol);
            
            // reset == preset is also okay
            isOk &= CheckEqnConstraint(new GetMcEqn(cc.GetReset), m_preset, m_presetPol);
            isOk &= CheckEqnConstraint(new GetMcEqn(cc.GetPreset), m_reset, m_resetPol);

            if (!isOk)
                return false;

            // can we still check budgets?
            isOk = (m_inputSet.UnionWeight(csc.Inputs) <= 12);
            // The same 12-input and 8-pterm budgets as for a macrocell, using the sub-chain's
            // merged sets.
            if (!isOk)
                return false;

            isOk = (m_ptermSet.UnionWeight(csc.Pterms) + ReqNullPtermCount + csc.ReqNullPtermCount) <= 8;

            return isOk;
        }
        #endregion

        #region Inserting
        public bool Insert(CyP3PlcMC mc)
        {
            // -1 places the macrocell in the first empty slot.
            return Insert(mc, -1);
        }

        // Check for compatability
        private bool FixToFixedMC(CyP3PlcMC mc)
        {
            // if the current lab is already fixed, check compatability
            // with the new MC (in which we first map it to a lab location)
            if(IsFixed)       
            {
                // A fixed LAB accepts a fixed macrocell only when the macrocell's location,
                // converted to a LAB location, compares equal to the LAB's own. An unfixed LAB
                // instead adopts that location and ORs in the macrocell's Fixed flags.
                CyPkLabLocation     testLoc;
                CyPkLabLocation     oldLoc = Location;

                // A macrocell location is converted to the LAB location built from it and its
                // logical block id, so that the two can be compared.
                if(mc.Location is CyPkMacroCellLocation)
                    testLoc = new CyPkLabLocation((CyPkUdbLocation) mc.Location, mc.Location.LogBlkId);
                else
                    testLoc = mc.Location;

                if(0 != oldLoc.CompareTo(testLoc))
                    return false;    
            }
            // if the current lab is not fixed
            else
            {
                //  if the mc location is a mc location
                if(mc.Location is CyPkMacroCellLocation)
                {
                    CyPkMacroCellLocation mcLoc = (CyPkMacroCellLocation) mc.Location;

                    Location = new CyPkLabLocation(mcLoc, mcLoc.LogBlkId);
                }
                else
                    Location = mc.Location;

                // Once this runs, IsFixed makes later fixed macrocells go through the comparison
                // branch.
                Fixed |= mc.Fixed;
            }

            return true;
        }

        /// <summary>
        /// Places the macrocell and merges its state before any limit is checked. On false, nothing
        /// is rolled back, so the macrocell, its sets and any adopted equations stay in the LAB.
        /// </summary>
        public bool Insert(CyP3PlcMC mc, int slotId)
        {
            // update fixedness
            if (mc.IsFixed && !FixToFixedMC(mc))
                return false;

            // Without a slot id, the first null slot is used.
            if (slotId < 0)
            {
                for (int i = 0; i < m_macrocells.Count; i++)
                {
                    if (m_macrocells[i] == null)
                    {
                        slotId  = i;
                        break;
                    }
                }
            }

            m_macrocells[slotId]    = mc;

            m_inputSet.Or(mc.Inputs);
            m_ptermSet.Or(mc.Pterms);

            mc.Owner = this;

            // constraints
            bool            isOk = true;

            CyPkMacroCell   mcell = mc.MC;
            // The first inserted macrocell that has a reset, preset or clock sets the LAB's
            // equation and polarity; each later one must match them.
            isOk &= SetEqnFromMcEqn(new GetMcEqn(mcell.GetReset), ref m_reset, ref m_resetPol);
            isOk &= SetEqnFromMcEqn(new GetMcEqn(mcell.GetPreset), ref m_preset, ref m_presetPol);
            isOk &= SetEqnFromMcEqn(new GetMcEqn(mcell.GetClockEqn), ref m_clk, ref m_clkPol);

            // no constraints on enables
            if (mcell.ClkEnable != null)
            {
                // No check is made on enables: any macrocell that has a clock enable overwrites
                // the LAB's enable signal, mode and polarity.
                m_enableMode            = mcell.EnableMode;
                m_clkEnable             = mcell.ClkEnable;
                m_clkEnablePol          = mcell.ClkEnablePolarity;
            }

            // Limits are tested on the merged totals: more than 4 macrocells, 12 inputs or 8
            // pterms fails.
            if (!isOk || (MacrocellCount > 4) || (m_inputSet.Count > 12) || (PtermCount > 8))
                return false;

            return true;
        }

        /// <summary>
        /// Places a sub-chain in consecutive slots, using the same start rule as WillFit(csc), then
        /// merges its sets, its cell's equations and its enable. As with a single macrocell,
        /// nothing is undone when false is returned.
        /// </summary>
        public bool Insert(CyP3PlcCarrySubChain csc)
        {
            // There is one special case we need to check for: the CC must be start at index zero, 
            // if the chain doesn't start in narrow mode, that is, the head is the bottom of the cc and 
            // it's entirely to one side.
            int     startAt = -1;
            if (csc.GetAt(0).MC.IsCCModeFirst && csc.GetAt(0).IsFixed)
            {
                if (csc.GetAt(0).Location is CyPkMacroCellLocation)
                {
                    startAt = (csc.GetAt(0).Location as CyPkMacroCellLocation).MacroCellId;
                }
                else
                {
                    // if it's the tail end but it was split by capacity - we need to generate a "fake" head location
                    // for it
                    if (csc.Next != null)
                        startAt = 4 - csc.Length;
                }
            }

            int     startIdx;

            // The found run decides where the pieces go; the returned bool is not consulted here.
            this.FindEmptySlots(csc.Length, startAt, out startIdx);
            
            // update fixedness
            foreach (var mc in csc)
            {
                // Macrocells go in chain order, head first, starting at startIdx.
                this.m_macrocells[startIdx++] = mc;
                mc.Owner = this;

                // A fixed macrocell whose location conflicts stops the loop, leaving the
                // macrocells already written in their slots.
                if (mc.IsFixed && !this.FixToFixedMC((CyP3PlcMC) mc))
                    return false;
            }

            m_inputSet.Or(csc.Inputs);
            m_ptermSet.Or(csc.Pterms);

            // constraints
            bool            isOk = true;

            CyPkCCCell      cc = csc.Cell;
            isOk &= SetEqnFromMcEqn(new GetMcEqn(cc.GetReset), ref m_reset, ref m_resetPol);
            isOk &= SetEqnFromMcEqn(new GetMcEqn(cc.GetPreset), ref m_preset, ref m_presetPol);
            isOk &= SetEqnFromMcEqn(new GetMcEqn(cc.GetClock), ref m_clk, ref m_clkPol);

            // no constraints on enables
            if (cc.ClkEnable() != null)
            {
                m_enableMode    = cc.EnableMode();
                m_clkEnable     = cc.ClkEnable();
                m_clkEnablePol  = cc.ClkEnablePolarity();
            }

            // Links the sub-chain to this LAB so its Owner property resolves to it.
            csc.Owner = this;

            if (!isOk || (MacrocellCount > 4) || (m_inputSet.Count > 12) || (PtermCount > 8))
                return false;

            return true;
        }
        #endregion

        #region Printing
        public void Print(System.IO.TextWriter dst, CyPrintStyle style)
        {
            // Prints a header with counts and location, then one line per slot, writing "(empty)"
            // for null slots.
            string  locStr = (Location == null) ? "(no location set)" : Location.ToString();

            style.PrintIndent(dst);
            dst.WriteLine("LAB@{3} #macrocells={0}, #inputs={1}, #pterms={2}", 
                    MacrocellCount, Inputs.Count, PtermCount, locStr);
            style.PrintIndent(dst);
            dst.WriteLine("{");
            style.IncrIndent();

            for (int i = 0; i < m_macrocells.Count; i++)
            {
                CyP3PlcMC mcblk = m_macrocells[i];

                style.PrintIndent(dst);
                dst.Write("[McSlotId={0}]: ", i);
                if (mcblk == null)
                    dst.WriteLine("(empty)");
                else
                {
                    mcblk.PrintUser(dst, style);
                    // A blank line separates an occupied slot's output from the slot after it, but
                    // not after the last slot.
                    if (i < m_macrocells.Count - 1)
                        dst.WriteLine();
                }
            }

            style.DecrIndent();
            style.PrintIndent(dst);
            dst.WriteLine("}");
        }
        #endregion

        #region Members
        CyVector<CyP3PlcMC>     m_macrocells;

        CyBitSet                m_inputSet;
        CyBitSet                m_ptermSet;

        CyP3PlcLab              m_nextCarry;
        CyP3PlcLab              m_prevCarry;

        /// <summary>
        /// Shared clock, reset and preset equations. Each is null until an inserted macrocell or
        /// carry cell supplies one; after that, later ones must match in equation and polarity.
        /// </summary>
        CyEqn                   m_clk;
        CyEqn                   m_reset;
        CyEqn                   m_preset;

        CyPolarity              m_clkPol = CyPolarity.ACTIVE_HIGH;
        CyPolarity              m_resetPol = CyPolarity.ACTIVE_HIGH;
        CyPolarity              m_presetPol = CyPolarity.ACTIVE_HIGH;

        /// <summary>
        /// The enable taken from the most recent inserted macrocell or cell that had one.
        /// </summary>
        CySignal                m_clkEnable     = null;
        CyPolarity              m_clkEnablePol  = CyPolarity.ACTIVE_HIGH;
        CyEnableType            m_enableMode;
        #endregion

        #region IEnumerable<CyP3PlcMC> Members

        public IEnumerator<CyP3PlcMC> GetEnumerator()
        {
            // Enumerates only occupied slots, in slot order.
            return m_macrocells.NonNull.GetEnumerator();
        }
        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion

        #region Eqn support
        /// <summary>
        /// Passes when the LAB or the candidate has no equation. Otherwise the two must be IsEqual
        /// with the same polarity: the same equation with a different polarity fails.
        /// </summary>
        private bool CheckEqnConstraint(GetMcEqn getMcEqn, CyEqn eqn, CyPolarity eqnPol)
        {
            if (eqn == null)
                return true;

            CyPolarity          pol;
            CyEqn               puteqn = getMcEqn(out pol);

            if (puteqn == null)
                return true;

            return ((puteqn.IsEqual(eqn)) && (pol == eqnPol));
        }

        /// <summary>
        /// Adopts the candidate's equation and polarity when the LAB has none, and reports a
        /// conflict when both exist and differ. A candidate with no equation leaves the LAB
        /// unchanged and succeeds.
        /// </summary>
        private bool SetEqnFromMcEqn(GetMcEqn getMcEqn, ref CyEqn eqn, ref CyPolarity eqnPol)
        {
            CyPolarity          pol;
            CyEqn               puteqn = getMcEqn(out pol);
            bool                isOk = true;

            if (puteqn != null)
            {
                isOk = (eqn == null) || (eqn.IsEqual(puteqn) && (eqnPol == pol));
                if (eqn == null)
                {
                    eqn         = puteqn;
                    eqnPol      = pol;
                }
            }

            return isOk;
        }
        #endregion

        #region Clock/Reset/Prest usage
        public override CyBag<CySignal> RCInNeeded()
        {
            // Combines into one bag what each occupied slot's macrocell reports from RCInNeeded.
            CyBag<CySignal>     bag = new CyBag<CySignal>();

            for (int i = 0; i < m_macrocells.Count; i++)
                if (m_macrocells[i] != null)
                    bag.Add(m_macrocells[i].RCInNeeded());

            return bag;
        }

        public override bool ExtClkUsed
        {
            get
            {
                // True as soon as any occupied slot reports use of the external clock.
                for (int i = 0; i < m_macrocells.Count; i++)
                    if (m_macrocells[i] != null && m_macrocells[i].ExtClkUsed)
                        return true;

                return false;
            }
        }

        public override bool RoutedClockUsed
        {
            get
            {
                for (int i = 0; i < m_macrocells.Count; i++)
                    if (m_macrocells[i] != null && m_macrocells[i].RoutedClockUsed)
                        return true;

                return false;
            }
        }

        /// <summary>
        /// Returns the clock as a signal, taken from the clock equation by GetClockSig.
        /// </summary>
        public override CySignal GetClock(out CyPolarity pol)
        {
            CySignal    sig;

            sig = this.GetClockSig(out pol);

            return sig;
        }
        #endregion
    }
}
