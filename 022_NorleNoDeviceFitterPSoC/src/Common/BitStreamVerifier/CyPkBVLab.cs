/*
 * Decodes one logic array block's slice of a configuration bitstream into product terms, OR-term
 * equations and macrocell option bits, then checks them against the placed design.
 * ProcessBitstream reads the slice in a fixed order: 48 rows of product terms, 8 rows of OR terms
 * and 8 rows of macrocell bits. It then rebuilds the equations of carry-chained macrocells and
 * records the consumed range. MapJacks must run first, because decoding reads signals through the
 * jacks it assigns. Verify methods then compare the decoded arrays with the lab block found during
 * decoding, and log each mismatch rather than returning it as an error.
 */
using System;

using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.Common.BitStreamVerifier
{
    /// <summary>
    /// Models one lab of a UDB with 4 macrocell slots, 12 input jacks, 4 output jacks, 8 product
    /// terms and 4 equations; slot i of the macrocell, output jack and equation arrays describe the
    /// same output.
    /// </summary>
    internal class CyPkBVLab : CyPkBVChipResource
    {
        /// <summary>The PLDs of a UDB (the LAB's logical block id).</summary>
        public const int PLD0 = 0;
        public const int PLD1 = 1;

        #region Construction
        public CyPkBVLab(CyPkBVChipResource owner, CyPkLabLocation location, string name, CyPkBVLog log)
            :
            base(location, name, log)
        {
            // Jacks are built against the owning resource rather than this lab.
            m_owner = owner;

            // Macrocell slot i is tied to output jack i by MapMacrocells and holds bits decoded
            // from the bitstream.
            m_mcs = new CyPkBVMacrocell[4];
            for (int i = 0; i < m_mcs.Length; i++)
            {
                m_mcs[i] = new CyPkBVMacrocell();
            }

            m_ijacks = new CyPkBVJack[12];
            CyPkBVJack.ConstructJacks(m_ijacks, m_owner, m_name, CyDirection.INPUT, log);

            m_ojacks = new CyPkBVJack[4];
            CyPkBVJack.ConstructJacks(m_ojacks, m_owner, m_name, CyDirection.OUTPUT, log);

            // One equation per OR term, and so per macrocell slot; the arrays stay null until
            // decoding or the clear hooks fill them.
            m_eqns = new CyEqn[4];
            m_pterms = new CyPterm[8];

            m_isJackOwner = true;
        }
        #endregion

        #region Public Properties
        public CyPkBVJack[] InputJacks
        {
            get { return m_ijacks; }
        }

        public CyPkBVJack[] OutputJacks
        {
            get { return m_ojacks; }
        }

        public CyEqn[] Eqns
        {
            get { return m_eqns; }
        }

        public CyPterm[] Pterms
        {
            get { return m_pterms; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Reads the product-term, OR-term and macrocell sections in that fixed order and returns
        /// the offset just past them. For example, offset 0 covers pterms 0-47, OR terms 48-55 and
        /// macrocells 56-63, and returns 64. err is reset by each step, so it reports only the last
        /// one.
        /// </summary>
        public int ProcessBitstream(CyConfigBitsSection labSection, int offset, CyPkUdb udb, int labIdx, out CyErr err)
        {
            err = CyErr.Ok;

            // Must come first, since every default pterm and equation created below comes from
            // these managers.
            pvt_SetEqnMgr(udb.Design.EqnMgr);

            // Get lab
            CyBox box = udb.GetLabAt(labIdx);
            // If the box carries no block, or the block is not a lab block, m_labBlock is null;
            // macrocell mapping and all configuration and clock checks are then skipped.
            m_labBlock = (box.IsCarryingBlock ? box.CarriedAsBlock : null) as CyPkLabBlock;

            MapMacrocells();

            int newOffset = offset;

            // Process PTerms
            newOffset = ProcessProductTerms(labSection, newOffset, false, out err);

            // Process ORs
            newOffset = ProcessOrTerms(labSection, newOffset, out err);

            // Process MCs
            newOffset = ProcessMacrocells(labSection, newOffset, out err);

            // Runs after ProcessOrTerms because it replaces the OR-term equation of every
            // carry-chained macrocell.
            ProcessCarryChains();

            // Associate bitstream sections
            BitSection.Bits = labSection;
            BitSection.StartOffset = offset;
            BitSection.EndOffset = newOffset;

            return newOffset;
        }

        /// <summary>
        /// Macrocell slot i owns pterms 2i and 2i+1, so slot 2 uses pterms 4 and 5. Each slot whose
        /// macrocell has carry-chain mode on gets a fresh equation built from them. The first pterm
        /// is always inserted. The second is inserted if it was set in the bitstream, or if the
        /// macrocell is not first in its chain.
        /// </summary>
        private void ProcessCarryChains()
        {
            int ptermIdx = 0;
            int mcIdx = 0;
            while (mcIdx < m_mcs.Length)
            {
                CyPkMacroCell mc = m_mcs[mcIdx].MacroCell;
                if (mc != null && !mc.IsCCModeOff)
                {
                    // New pterms are created from the decoded ones, and the second keeps its
                    // decoded IsUsed flag for the check below.
                    CyPterm xpTerms = m_ptermMgr.Create(m_pterms[ptermIdx]);
                    CyPterm cpTerms = m_ptermMgr.Create(m_pterms[ptermIdx + 1]);
                    cpTerms.IsUsed = m_pterms[ptermIdx + 1].IsUsed;

                    m_eqns[mcIdx] = m_eqnMgr.Create();

                    if (xpTerms != null)
                    {
                        m_eqns[mcIdx].Insert(xpTerms.Freeze());
                    }

                    if (cpTerms != null)
                    {
                        if (cpTerms.IsUsed || !mc.IsCCModeFirst)
                        {
                            m_eqns[mcIdx].Insert(cpTerms.Freeze());
                        }
                    }
                }

                mcIdx = mcIdx + 1;
                ptermIdx = ptermIdx + 2;
            }
        }

        /// <summary>
        /// Both managers must be set before any Create call in this class; the pterm manager is
        /// taken from the equation manager.
        /// </summary>
        public void pvt_SetEqnMgr(CyEqnMgr eqnMgr)
        {
            m_eqnMgr = eqnMgr;
            m_ptermMgr = m_eqnMgr.PtermMgr;
        }

        /// <summary>
        /// For each macrocell in the lab block, an output signal with no targets is treated as
        /// absent. A macrocell whose output matches an output jack's signal is placed in that
        /// jack's slot, and the search goes on, so several matching jacks all get it. A macrocell
        /// with no output takes the first empty slot whose jack also carries no signal, then stops.
        /// </summary>
        private void MapMacrocells()
        {
            if (m_labBlock != null)
            {
                // Assign MacroCells to Memory based on output jack source
                foreach(CyLogObject obj in m_labBlock)
                {
                    CyPkMacroCell mc = obj as CyPkMacroCell;

                    CySignal mcSig = mc.Output;
                    if (mcSig != null && mcSig.Targets.Count == 0)
                    {
                        mcSig = null;
                    }

                    for (int i = 0; i < m_ojacks.Length; i++)
                    {
                        CySignal jackSig = m_ojacks[i].Jack.Signal;
                        if (jackSig != null && mcSig != null)
                        {
                            if (jackSig.CompareTo(mcSig) == 0)
                            {
                                m_mcs[i].MacroCell = mc;
                            }
                        }
                        else if (jackSig == null && mcSig == null && m_mcs[i].MacroCell == null)
                        {
                            m_mcs[i].MacroCell = mc;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Signals indexed by input number, used instead of jack signals when product terms are
        /// decoded through pvt_ProcessProductTerms.
        /// </summary>
        public void pvt_SetUnitTestSignals(CySignal[] sigs)
        {
            m_utSignals = sigs;
        }

        public void pvt_ClearPterms()
        {
            // Leaves every pterm null; AddInputTerm then creates pterms as needed, and
            // ProcessOrTerms warns when it meets a null pterm.
            m_pterms = new CyPterm[8];
        }

        public void pvt_ClearEqns()
        {
            m_eqns = new CyEqn[4];
        }

        /// <summary>
        /// Propagates only through the output jacks, stopping at the first jack that reports an
        /// error.
        /// </summary>
        public CyErr PropagateSignals()
        {
            CyErr err = CyErr.Ok;

            foreach (CyPkBVJack jack in m_ojacks)
            {
                err = jack.PropagateSignal();
                if (err.IsNotOk)
                {
                    break;
                }
            }

            return err;
        }

        /// <summary>
        /// Always returns Ok; mismatches are reported through the log only.
        /// </summary>
        public CyErr VerifyConfig()
        {
            if (m_labBlock != null)
            {
                VerifyEquations();
                VerifyMacrocells();
            }

            return CyErr.Ok;
        }

        /// <summary>
        /// Checks the output jacks first and returns at the first failure, so the input jacks are
        /// checked only when every output jack passed.
        /// </summary>
        public CyErr VerifySignals()
        {
            CyErr err = CyErr.Ok;

            // Output jacks check
            foreach (CyPkBVJack jack in m_ojacks)
            {
                err = jack.VerifySignal();
                if (err.IsNotOk)
                {
                    return err;
                }
            }

            // Input jacks check
            foreach (CyPkBVJack jack in m_ijacks)
            {
                err = jack.VerifySignal();
                if (err.IsNotOk)
                {
                    break;
                }
            }

            return err;
        }

        /// <summary>
        /// For each slot, compares the design's main equation, or an empty equation when no
        /// macrocell is mapped, with the equation decoded for that OR term.
        /// </summary>
        public void VerifyEquations()
        {
            // collect equations
            for (int i = 0; i < m_mcs.Length; i++)
            {
                CyEqn wbEqn = CreateDefaultEquation();
                if (m_mcs[i].MacroCell != null)
                {
                    wbEqn = m_mcs[i].MacroCell.GetMainEqn();
                }
                CyEqn bsEqn = m_eqns[i];

                if (wbEqn != null || bsEqn != null)
                {
                    string location = string.Format(CyPkBVResource.ORTermAt, i, Name);
                    Log.CheckEqnMismatch(wbEqn, bsEqn, location);
                }
            }
        }

        /// <summary>
        /// Derives the bits each macrocell slot should have from the design and logs any that
        /// differ from the decoded bits. Empty slots expect all bits false. For example, a DTYPE
        /// cell in carry mode NEXT expects CEN and XORFB0 set and DFFCONSTANT equal to whether
        /// inversion is on. A TTYPE cell expects XORFB1 set and XORFB0 equal to whether inversion
        /// is on.
        /// </summary>
        public void VerifyMacrocells()
        {
            for (int i = 0; i < m_mcs.Length; i++)
            {
                CyPkMacroCell mc = m_mcs[i].MacroCell;
                bool bypass = false;
                bool resetsel = false;
                bool setsel = false;
                bool dffconstant = false;
                bool xorfb0 = false;
                bool xorfb1 = false;
                bool cen = false;
                string location = "mc" + i + "@" + Name;

                if (mc != null)
                {
                    // COMB is not OFF, DTYPE or TTYPE, so for it only BYPASS, RESETSEL, SETSEL and
                    // CEN can be expected true.
                    bypass = mc.RegMode == CyPkMacroCell.RegisterMode.COMB;

                    CyPolarity polarity;
                    resetsel = (mc.GetReset(out polarity) != null);

                    setsel = (mc.GetPreset(out polarity) != null);

                    dffconstant = false;
                    xorfb0 = false;
                    xorfb1 = false;
                    CyPkMacroCell.InvertMode invMode;
                    CyPkMacroCell.CCMode ccMode = mc.GetCCMode(out invMode);
                    cen = (ccMode == CyPkMacroCell.CCMode.FIRST || ccMode == CyPkMacroCell.CCMode.NEXT);

                    if (mc.RegMode == CyPkMacroCell.RegisterMode.OFF || mc.RegMode == CyPkMacroCell.RegisterMode.DTYPE)
                    {
                        xorfb0 = (ccMode == CyPkMacroCell.CCMode.NEXT || ccMode == CyPkMacroCell.CCMode.LAST);
                        xorfb1 = false;

                        if (ccMode == CyPkMacroCell.CCMode.FIRST)
                        {
                            dffconstant = true;
                        }
                        else
                        {
                            dffconstant = mc.InvMode != CyPkMacroCell.InvertMode.OFF;
                        }
                    }
                    else if (mc.RegMode == CyPkMacroCell.RegisterMode.TTYPE)
                    {
                        xorfb0 = mc.InvMode != CyPkMacroCell.InvertMode.OFF;
                        xorfb1 = true;
                    }
                }

                Log.CheckBoolMismatch(bypass, m_mcs[i].Bypass, "BYPASS", location);
                Log.CheckBoolMismatch(resetsel, m_mcs[i].ResetSel, "RESETSEL", location);
                Log.CheckBoolMismatch(setsel, m_mcs[i].SetSel, "SETSEL", location);
                Log.CheckBoolMismatch(dffconstant, m_mcs[i].DffConstant, "DFFCONSTANT", location);
                Log.CheckBoolMismatch(cen, m_mcs[i].Cen, "CEN", location);
                Log.CheckBoolMismatch(xorfb0, m_mcs[i].XorFb0, "XORFB0", location);
                Log.CheckBoolMismatch(xorfb1, m_mcs[i].XorFb1, "XORFB1", location);
            }
        }

        /// <summary>
        /// Unit-test entry that reads input signals from pvt_SetUnitTestSignals instead of the
        /// jacks.
        /// </summary>
        public void pvt_ProcessProductTerms(CyConfigBitsSection labSection, int offset, out CyErr err)
        {
            ProcessProductTerms(labSection, offset, true, out err);
        }

        public void pvt_ProcessOrTerms(CyConfigBitsSection labSection, int offset, out CyErr err)
        {
            ProcessOrTerms(labSection, offset, out err);
        }

        /// <summary>
        /// Decodes 8 product terms, one bit column per pterm, across 12 inputs spaced 4 rows apart.
        /// Each pterm starts as an unused empty pterm. It becomes used when any input has a bit
        /// set. If both bits of one input are set, it is replaced by a used, zero-valued pterm. The
        /// section always spans 48 rows, whatever is set.
        /// </summary>
        private int ProcessProductTerms(CyConfigBitsSection labSection, int offset, bool isUnitTest, out CyErr err)
        {
            err = CyErr.Ok;

            for (int ptermIdx = 0; ptermIdx < 8; ptermIdx++)
            {
                int inputOffset = offset;
                int inputOffsetEnd = offset + 48;

                // Default to unused pterm
                m_pterms[ptermIdx] = CreateDefaultPterm();
                m_pterms[ptermIdx].IsUsed = false;

                while (inputOffset < inputOffsetEnd)
                {
                    bool trueBit = labSection.GetBit(inputOffset + 2, ptermIdx);
                    bool compBit = labSection.GetBit(inputOffset, ptermIdx);
                    // Each input owns four consecutive bit rows in a 48-row window: row +0 holds
                    // the complement bit and row +2 the true-polarity bit (the PLD's even and odd
                    // rows, as CyPkLabBox writes them), so input index is (row - offset) / 4. Row
                    // 8, for example, is input 2, and 12 inputs fill 48 rows.
                    int inputIdx = (inputOffset - offset) / 2 / 2;

                    if (trueBit && compBit)
                    {
                        m_pterms[ptermIdx] = m_ptermMgr.Create();
                        m_pterms[ptermIdx].IsZero = true;
                        m_pterms[ptermIdx].IsUsed = true;
                        m_isUtilized = true;
                    }
                    else if (trueBit && !compBit)
                    {
                        AddInputTerm(ptermIdx, inputIdx, CyPolarity.TRUE, isUnitTest);
                        m_pterms[ptermIdx].IsUsed = true;
                    }
                    else if (!trueBit && compBit)
                    {
                        AddInputTerm(ptermIdx, inputIdx, CyPolarity.COMP, isUnitTest);
                        m_pterms[ptermIdx].IsUsed = true;
                    }

                    // Stepping by 4 visits rows +0 and +2 of each input and skips the rows
                    // between.
                    inputOffset = inputOffset + 4;
                }
            }

            // Equals offset + 48, the same 12 inputs times 4 rows as the window above.
            return offset + (16 * 3);
        }

        /// <summary>
        /// Reads 4 OR-term words, 2 rows apart, starting at offset. Bit p of a word puts pterm p
        /// into that OR term's equation. For example, a word at offset+4 with bits 0 and 3 set
        /// gives equation 2 the pterms 0 and 3. An all-zero word leaves an empty equation.
        /// </summary>
        private int ProcessOrTerms(CyConfigBitsSection labSection, int offset, out CyErr err)
        {
            err = CyErr.Ok;

            int orTermBegin = offset;
            int orTermEnd = offset + 4 * 2;
            for (int x = orTermBegin; x < orTermEnd; x += 2)
            {
                int orTermIdx = (x - orTermBegin) / 2;

                m_eqns[orTermIdx] = CreateDefaultEquation();
                if (labSection.GetWord(x) == 0)
                {
                    continue;
                }

                for (int ptermIdx = 0; ptermIdx < 8; ptermIdx++)
                {
                    if (labSection.GetBit(x, ptermIdx))
                    {
                        CyPterm pterm = m_pterms[ptermIdx];
                        if (pterm != null)
                        {
                            m_eqns[orTermIdx].Insert(pterm.Freeze());
                        }
                        else
                        {
                            string error = string.Format(CyPkBVResource.PtermNullOnLab, Name, ptermIdx);
                            Log.WriteWarning(error);
                        }
                    }
                }
            }

            // Always offset + 8, whether or not any OR term was set.
            return orTermEnd;
        }

        private CyEqn CreateDefaultEquation()
        {
            CyEqn eqn = m_eqnMgr.Create();
            return eqn;
        }

        private CyPterm CreateDefaultPterm()
        {
            CyPterm pterm = m_ptermMgr.Create();
            return pterm;
        }

        /// <summary>
        /// Each macrocell uses bit columns 2i and 2i+1 across 4 rows, 2 apart: CEN/DFFCONSTANT,
        /// XORFB0/XORFB1, SETSEL/RESETSEL, then BYPASS in column 2i alone. Macrocell 2, for
        /// example, reads columns 4 and 5.
        /// </summary>
        private int ProcessMacrocells(CyConfigBitsSection labSection, int offset, out CyErr err)
        {
            err = CyErr.Ok;

            int mcOffset = offset;
            int bit = 0;
            for (int i = 0; i < m_mcs.Length; i++)
            {
                m_mcs[i].Cen = labSection.GetBit(mcOffset, bit);
                m_mcs[i].DffConstant = labSection.GetBit(mcOffset, bit + 1);

                m_mcs[i].XorFb0 = labSection.GetBit(mcOffset + 2, bit);
                m_mcs[i].XorFb1 = labSection.GetBit(mcOffset + 2, bit + 1);

                m_mcs[i].SetSel = labSection.GetBit(mcOffset + 4, bit);
                m_mcs[i].ResetSel = labSection.GetBit(mcOffset + 4, bit + 1);

                m_mcs[i].Bypass = labSection.GetBit(mcOffset + 6, bit);

                bit = bit + 2;
            }

            // The section is always 8 rows long.
            return mcOffset + 8;
        }

        /// <summary>
        /// Adds one input literal to a pterm, creating the pterm if it is null. A missing signal is
        /// logged as an error, and the pterm keeps whatever it already held.
        /// </summary>
        private void AddInputTerm(int ptermIdx, int itermIdx, CyPolarity polarity, bool isUnitTest)
        {
            CySignal sig;
            if (!isUnitTest)
            {
                sig = m_ijacks[itermIdx].Jack.Signal;
            }
            else
            {
                sig = m_utSignals[itermIdx];
            }

            if (sig != null)
            {
                if (m_pterms[ptermIdx] == null)
                {
                    m_pterms[ptermIdx] = m_ptermMgr.Create();
                }
                m_pterms[ptermIdx].Insert(sig, polarity);
            }
            else
            {
                string error = string.Format(CyPkBVResource.SignalNullOnLab, Name, ptermIdx, itermIdx, polarity.ToString());
                Log.WriteError(error);
            }
        }

        /// <summary>
        /// Input jacks take owned jacks 0-11 and output jacks take 12-15, continuing from the index
        /// the first loop leaves behind. This must happen before ProcessBitstream, which reads
        /// signals through these jacks.
        /// </summary>
        public void MapJacks(CyPkLabBox labBox)
        {
            int j = 0;

            for (; j < 12; j++)
            {
                m_ijacks[j].Jack = labBox.GetOwnedJackAt(j);
            }

            for (int i = 0; i < 4; i++)
            {
                m_ojacks[i].Jack = labBox.GetOwnedJackAt(j);
                j++;
            }
        }

        /// <summary>
        /// Clock and reset checks run only when the lab block exists and at least one mapped
        /// macrocell uses a register mode other than OFF. The result is always Ok; problems go to
        /// the log through the verifier.
        /// </summary>
        internal CyErr VerifyClockReset(CyPkBVClockReset clkrst, CyPkBVClockOptions clkopt)
        {
            if (m_labBlock != null)
            {
                CyPkBVClockResetVerifier clkrstVer = new CyPkBVClockResetVerifier(clkrst, Name, Log);

                CyPolarity polarity;
                CySignal clk = m_labBlock.GetClock(out polarity);

                if (IsVerifyClock())
                {
                    clkrstVer.VerifyClock(clkopt, clk, polarity);

                    CySignal route;
                    CyPolarity routePol;
                    // Without an external clock and with a routed clock, the route-enable check
                    // gets the clock itself; otherwise it gets the block's clock enable and its
                    // polarity.
                    if (!m_labBlock.ExtClkUsed && m_labBlock.RoutedClockUsed)
                    {
                        routePol = polarity;
                        route = clk;
                    }
                    else
                    {
                        routePol = m_labBlock.ClkEnablePolarity;
                        route = m_labBlock.ClkEnable;
                    }
                    clkrstVer.VerifyRouteEnable(clkopt, route, routePol);

                    // With alternate reset the option name carries the logical block id, for
                    // example PLD1_RES_POL for block 1; reset and preset are then both checked
                    // against that same name.
                    string resetPol = "RES_POL";
                    if (clkrst.AltRes)
                    {
                        CyPkLabLocation loc = Location as CyPkLabLocation;
                        resetPol = (loc != null) ? string.Format("PLD{0}_RES_POL", loc.LogBlkId) : "PLD?_RES_POL";
                    }

                    CySignal reset = m_labBlock.GetReset(out polarity);
                    clkrstVer.VerifyReset(clkopt, reset, polarity, resetPol, Name);

                    CySignal preset = m_labBlock.GetPreset(out polarity);
                    clkrstVer.VerifyReset(clkopt, preset, polarity, resetPol, Name);
                }
            }

            return CyErr.Ok;
        }

        /// <summary>
        /// COMB counts as a register mode here, since only OFF and empty slots are excluded.
        /// </summary>
        private bool IsVerifyClock()
        {
            bool doVerifyClock = false;
            for (int i = 0; i < m_mcs.Length; i++)
            {
                if ((m_mcs[i].MacroCell != null) && (m_mcs[i].MacroCell.RegMode != CyPkMacroCell.RegisterMode.OFF))
                {
                    doVerifyClock = true;
                    break;
                }
            }

            return doVerifyClock;
        }
        #endregion


        #region Private Members
        private CyPkBVJack[] m_ijacks;
        private CyPkBVJack[] m_ojacks;
        private CyPkBVChipResource m_owner;

        private CyEqnMgr m_eqnMgr;
        private CyPtermMgr m_ptermMgr;
        private CyPkLabBlock m_labBlock;
        /// <summary>
        /// Indexed by bit column in the pterm section; pterms 2i and 2i+1 also feed macrocell slot
        /// i in carry-chain mode.
        /// </summary>
        private CyPterm[] m_pterms;
        private CyEqn[] m_eqns;

        private CyPkBVMacrocell[] m_mcs;
        /// <summary>
        /// Read only when decoding in unit-test mode, indexed by input number 0-11.
        /// </summary>
        private CySignal[] m_utSignals;
        #endregion
    }
}
