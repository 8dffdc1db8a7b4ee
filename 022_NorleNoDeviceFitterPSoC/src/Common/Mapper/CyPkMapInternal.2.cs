/*
 * Splits oversized macrocell equations into extra helper cells, builds carry chain cells from
 * chains of P3CChain components, and absorbs a downstream D register into a cell that feeds it.
 * SplitMc repeats three passes until the cell's main equation has at most 12 distinct signals and
 * 8 product terms. The passes are product-term splitting (SplitPterms), variable reduction
 * (ReduceInputsOnMC, then ReduceVariables), and a final product-term split. Every helper cell is
 * appended to the caller's allCells vector, and each one's new split signal comes from
 * m_mapped.SigMgr. HandleCarryChains finds each unmapped P3CChain component, extends it backward
 * and forward into a whole chain, and emits one CyPkCCCell row per link. The register-absorb
 * helpers keep clock, enable and reset/preset state across the rows of one chain.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapper;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitLib.Tools;

namespace NorleNo.Device.FitterPSoC.Common.Mapper
{
    internal abstract partial class CyPkMapInternal
    {
        #region Methods

        #region Utilities

        /// <summary>
        /// Builds one equation from orgEqn's unused product terms, taking at most nMaxPterms of
        /// them. Each pterm it takes is marked in used, so repeated calls partition orgEqn. The
        /// seed is the unused pterm with the most literals. FindBestPterm then adds pterms one at a
        /// time against the set of signals already in the equation, until the limit is hit or it
        /// returns a negative index.
        /// </summary>
        private CyEqn ExtractEqnFromPterms(CyEqn orgEqn, CyBitSet used, int nMaxPterms)
        {
            int maxVarsPtermIndex = -1;
            int maxVars = -1;

            int ptermIndex = orgEqn.PtermCount;
            // The scan runs from the last index down and replaces the best only on a strictly
            // larger literal count, so ties go to the highest index.
            while (ptermIndex-- > 0)
            {
                if (used.GetAt(ptermIndex) == false)
                {
                    int varCount = orgEqn.GetPterm(ptermIndex).LiteralCount;
                    if (maxVarsPtermIndex < 0 || maxVars < varCount)
                    {
                        maxVarsPtermIndex = ptermIndex;
                        maxVars = varCount;
                    }
                }
            }

            // The caller must guarantee at least one unused pterm remains, otherwise the index
            // here is still -1.
            used.SetAt(maxVarsPtermIndex, true);

            // Collects the signals already pulled into the new equation; FindBestPterm is given
            // this set when choosing each further pterm.
            CyBitSet sigsIntoEqn = new CyBitSet(m_mapped.SigMgr.MaxInUseSigId);
            CyEqn eqn = orgEqn.EqnMgr.Create();

            eqn.Insert(orgEqn.GetPterm(maxVarsPtermIndex));
            AddPtermToSet(orgEqn.GetPterm(maxVarsPtermIndex), sigsIntoEqn);
            // The seed pterm counts against the limit, so nMaxPterms of 1 yields a single-pterm
            // equation.
            --nMaxPterms;

            while (nMaxPterms > 0)
            {
                int ptermUsed = FindBestPterm(sigsIntoEqn, orgEqn, used, 12);
                // An early stop here means the extracted equation can hold fewer than nMaxPterms
                // pterms; SplitPterms subtracts the real PtermCount.
                if (ptermUsed < 0)
                    break;

                --nMaxPterms;

                used.SetAt(ptermUsed, true);
                CyPterm pterm = orgEqn.GetPterm(ptermUsed);
                eqn.Insert(pterm);
                AddPtermToSet(pterm, sigsIntoEqn);

                // Get what they should be comparing to.
                CySet<CySignal> vars = new CySet<CySignal>();
                eqn.GatherSignals(vars);
            }
            return eqn;
        }

        /// <summary>
        /// Counts distinct signals in eqn and returns 0 for a null equation. With no usable used
        /// mask, every pterm counts; otherwise only pterms whose bit is clear count. SplitPterms
        /// uses this to decide whether the leftover pterms still need too many inputs.
        /// </summary>
        private static int GetVarCount(CyEqn eqn, CyBitSet used)
        {
            if (eqn == null)
                return 0;

            CySet<CySignal> vars = new CySet<CySignal>();

            // A null used mask, or one whose Count is zero, means every pterm counts.
            if (used == null || used.Count == 0)
            {
                eqn.GatherSignals(vars);
            }
            else
            {
                for (int i = 0; i < eqn.PtermCount; i++)
                {
                    if (used.GetAt(i) == false)
                    {
                        CyPterm pterm = eqn.GetPterm(i);
                        pterm.GatherUnorderedSignals(vars, true, true);
                    }
                }
            }

            return vars.Count;
        }

        /// <summary>
        /// Folds surplus split signals into further OR cells until at most maxVars of them remain
        /// in sigs, which is edited in place. Each signal becomes a one-literal pterm. Signals are
        /// taken from the end of the list until an equation has 12 pterms or fewer than maxVars
        /// unprocessed signals are left. Example with 20 signals and maxVars 12: indices 19 down to
        /// 11 (9 pterms) form one cell. Its new signal is inserted at the front, leaving 11 + 1 =
        /// 12, and the loop stops.
        /// </summary>
        private void CreateBalancedEqns(CyEqnMgr mgr, CySignal sig, IList<CySignal> sigs, CyVector<CyPkMacroCell> allCells, int maxVars)
        {
            CyEqn eqn = null;

            int sigIndex = sigs.Count;
            while (sigIndex-- > 0)
            {
                if (eqn == null)
                {
                    // A fresh equation is started only after the previous one was turned into a
                    // cell, so pterms accumulate across iterations.
                    eqn = mgr.Create(12);
                }

                CyPterm pterm = m_mapped.EqnMgr.PtermMgr.CreatePterm(sigs[sigIndex]);
                eqn.Insert(pterm);

                // Removal shrinks the caller's list; after this, sigIndex equals the number of
                // signals not yet consumed.
                sigs.RemoveAt(sigIndex);

                // Closing when sigIndex < maxVars keeps the remaining signals plus the new split
                // signal within maxVars.
                if (eqn.PtermCount == 12 || sigIndex < maxVars)
                {
                    CyName nmSplit = CreateUniqueName(sig, "_split");
                    CySignal sigSplit = m_mapped.SigMgr.Create(nmSplit, sig.SignalType);
                    CyPkMacroCell mc = CreateMcFromEqn(eqn, sigSplit, sigSplit.Name);

                    allCells.Add(mc);

                    // Squirrel this away for later first pass of balanced eqn creation.
                    eqn = null;

                    // The new split signal goes to the front so that it stays among the remaining
                    // signals. sigIndex is reset to the new count so that the check below can stop
                    // the loop.
                    sigs.Insert(0, sigSplit);
                    sigIndex = sigs.Count;

                    if (sigIndex <= maxVars)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Moves pterms of orgEqn into helper cells and returns a replacement equation. The
        /// replacement holds the unused pterms plus one pterm per helper's split signal. nExtra
        /// counts pterms the caller expects to add; it only affects sizing and the stop test and is
        /// never inserted. The orgEqn object is left in place and is destroyed by callers.
        /// </summary>
        private CyEqn SplitPterms(CySignal sig, CyEqn orgEqn, CyVector<CyPkMacroCell> allCells, int nMaxVariables, 
                                   bool balanced, int nExtra)
        {
            int nTotalPtermsRemaining = orgEqn.PtermCount + nExtra;
            int nEqnMaxPterms = 8;


            if (balanced == false)
            {
                // Number of cells needed at 8 pterms each, rounded up: (N - 1) / 8 + 1, so 8 gives
                // 1 and 9 gives 2. If that would need as many split signals as inputs allowed,
                // balanced mode is forced.
                int nNumCells = (nTotalPtermsRemaining - 1) / 8 + 1;
                if (nNumCells >= nMaxVariables)
                    balanced = true;
            }

            if (balanced)
            {
                int nNumCells = (nTotalPtermsRemaining - 1) / 8 + 1;
                // Balanced mode spreads pterms evenly, using ceil(total / cells) capped at 8. For
                // example, 20 pterms give 3 cells and 20 / 3 = 6 with remainder 2, so at most 7
                // pterms per cell.
                nEqnMaxPterms = nTotalPtermsRemaining / nNumCells;
                if ((nTotalPtermsRemaining % nNumCells) != 0)
                    ++nEqnMaxPterms;

                if (nEqnMaxPterms > 8)
                    nEqnMaxPterms = 8;
            }

            nTotalPtermsRemaining -= nExtra;

            int nFinalMaxVariables = nMaxVariables;

            // Bit i marks pterm i of orgEqn as moved into a helper cell; its size is
            // orgEqn.PtermCount because nExtra was removed above.
            CyBitSet usedPterms = new CyBitSet(nTotalPtermsRemaining);
            IList<CySignal> sigs = new List<CySignal>();

            // Balanced mode consumes every pterm, so the returned equation is only an OR of split
            // signals. Unbalanced mode stops once the leftover pterms, nExtra and split signals
            // fit in 8 pterms and the leftover variables fit in nMaxVariables.
            while ((balanced && nTotalPtermsRemaining != 0)
                   || (balanced == false && (nTotalPtermsRemaining + nExtra + sigs.Count > 8 || nMaxVariables < GetVarCount(orgEqn, usedPterms))))
            {
                // Needed for the unbalanced condition, which can stay true after all pterms are
                // used (for example, too many split signals). ExtractEqnFromPterms cannot run on
                // an empty set.
                if (nTotalPtermsRemaining == 0)
                    break;

                CyEqn eqn = ExtractEqnFromPterms(orgEqn, usedPterms, nEqnMaxPterms);
                nTotalPtermsRemaining -= eqn.PtermCount;

                CyName nmSplit = CreateUniqueName(sig, "_split");
                CySignal sigSplit = m_mapped.SigMgr.Create(nmSplit, sig.SignalType);
                CyPkMacroCell mc = CreateMcFromEqn(eqn, sigSplit, sigSplit.Name);

                allCells.Add(mc);

                sigs.Add(sigSplit);
                // Each split signal will occupy one input of the returned equation, so fewer
                // variables are left for the remaining pterms. The floor of 1 keeps the
                // GetVarCount test meaningful.
                --nMaxVariables;

                if (nMaxVariables < 1)
                {
                    nMaxVariables = 1;
                }
            }

            // Compared against the original limit, not the decremented counter. CreateBalancedEqns
            // trims sigs so that the returned equation's split-signal inputs fit.
            if (sigs.Count > nFinalMaxVariables)
            {
                CreateBalancedEqns(orgEqn.EqnMgr, sig, sigs, allCells, nFinalMaxVariables);
            }

            CyEqn newEqn = orgEqn.EqnMgr.Create(nTotalPtermsRemaining);

            // The remaining pterms are inserted in descending index order, then the split-signal
            // pterms follow.
            int ptermIndex = orgEqn.PtermCount;
            while (ptermIndex-- > 0)
            {
                if (usedPterms.GetAt(ptermIndex) == false)
                {
                    newEqn.Insert(orgEqn.GetPterm(ptermIndex));
                }
            }

            ptermIndex = sigs.Count;
            while (ptermIndex-- > 0)
            {
                CySignal sigSplit = sigs[ptermIndex];
                CyPterm pterm = m_mapped.EqnMgr.PtermMgr.CreatePterm(sigSplit);
                newEqn.Insert(pterm);
            }

            return newEqn;
        }

        /// <summary>
        /// Breaks any pterm with more than nMaxVariables literals through SplitPterm, copying the
        /// rest into a new equation. If that alone brings the equation within 8 pterms and
        /// nMaxVariables signals, it returns that copy. Otherwise it splits by product terms, with
        /// sigCnts adjusted from the intermediate equation to the result. oldEqn itself is not
        /// destroyed here.
        /// </summary>
        private CyEqn ReduceVariables(CySignal sig, CyEqn oldEqn, int nMaxVariables, CySigCountList sigCnts, CyVector<CyPkMacroCell> allCells, int nExtra)
        {
            int ptermCount = oldEqn.PtermCount;
            CyEqn newEqn = oldEqn.EqnMgr.Create(ptermCount);

            bool bChanged = false;
            int nPtermIndex;
            for (nPtermIndex = 0; nPtermIndex < ptermCount; ++nPtermIndex)
            {
                CyPterm pterm = oldEqn.GetPterm(nPtermIndex);
                if (pterm.LiteralCount > nMaxVariables)
                {
                    pterm = SplitPterm(sig, pterm, nMaxVariables, sigCnts, allCells);
                    bChanged = true;
                }
                newEqn.Insert(pterm);
            }

            // The early return applies only when some pterm was split. An unchanged equation
            // always goes on to SplitPterms, and SplitMc only reaches here when the signal count
            // exceeds the limit.
            if (bChanged == true)
            {
                if (newEqn.PtermCount <= 8
                    && GetVarCount(newEqn, null) <= nMaxVariables)
                    return newEqn;
            }

            CyEqn oldEqn2 = newEqn;
            newEqn = SplitPterms(sig, newEqn, allCells, nMaxVariables, false, nExtra);

            // The increment comes before the decrement, so signals shared by both equations never
            // drop to zero in sigCnts while the intermediate is destroyed.
            sigCnts.IncrementSigRef(newEqn);
            sigCnts.DecrementSigRef(oldEqn2);
            DestroyEqn(oldEqn2);

            return newEqn;
        }

        /// <summary>
        /// Does nothing when the main equation is null or already has 12 or fewer distinct signals.
        /// Otherwise it seeds a fresh signal count list from the equation, reduces it, and replaces
        /// the equation, destroying the old one.
        /// </summary>
        private void ReduceInputsOnMC(CyPkMacroCell mc, CyVector<CyPkMacroCell> allCells)
        {
            CySet<CySignal> vars = new CySet<CySignal>();
            CyEqn eqn = mc.GetMainEqn();

            if (eqn != null)
            {
                eqn.GatherSignals(vars);
                int nMaxVariables = 12;
                if (vars.Count <= nMaxVariables)
                    return;

                CySigCountList sigCnts = new CySigCountList();
                sigCnts.IncrementSigRef(eqn);

                // The output signal, or Cout when there is no output, is only used to name the
                // helper cells through CreateUniqueName.
                CySignal sig = mc.Output;
                if (sig == null)
                    sig = mc.Cout;

                CyEqn newEqn = ReduceVariables(sig, eqn, nMaxVariables, sigCnts, allCells, 0);


                DestroyEqn(eqn);
                mc.SetMainEqn(newEqn);
            }
        }
        
        /// <summary>
        /// Loops until the main equation has at most 12 distinct signals and the cell at most 8
        /// pterms; OptimizeMacroCell runs at the end of each pass before the recheck. A status line
        /// names the cell unless quiet mode is on.
        /// </summary>
        private void SplitMc(CyPkMacroCell mc, CyVector<CyPkMacroCell> allCells)
        {
            while (true)
            {
                CySet<CySignal> vars = new CySet<CySignal>();
                if (mc.GetMainEqn() != null)
                    mc.GetMainEqn().GatherSignals(vars);

                if (vars.Count <= 12 && mc.PtermCount <= 8)
                    break;

                CySignal sig = mc.Output;
                if (sig == null)
                    sig = mc.Cout;

                if (sig != null && m_options.Quiet == false)
                {
                    string str = String.Format("Splitting '{0}'", sig.Name.Value);
                    CoutStatus(str);
                }

                // Balanced splitting is chosen only when the property read through m_nmSumSplit is
                // 0; when the property is absent, the default 1 selects unbalanced.
                bool balanced = ((int) (GetIntPropVal(sig, m_nmSumSplit, 1)) == 0);

                int nExtra = 0;



                // If we have too many product terms but a reasonable number of variables,
                // look at only the product terms first.
                if (mc.PtermCount > 8)
                {
                    // A pterm with more than 12 literals cannot fit in any helper cell, so
                    // pterm-only splitting is skipped and variable reduction handles it first.
                    bool bSplitPtermsOnly = true;
                    CyEqn eqn = mc.GetMainEqn();

                    if (eqn != null)
                    {
                        for (int i = 0; i < eqn.PtermCount; ++i)
                        {
                            if (eqn.GetPterm(i).LiteralCount > 12)
                            {
                                bSplitPtermsOnly = false;
                                break;
                            }
                        }
                    }

                    if (bSplitPtermsOnly)
                    {
                        CyEqn orgEqn = eqn;
                        eqn = SplitPterms(sig, eqn, allCells, 12, balanced, nExtra);
                        mc.SetMainEqn(eqn);
                        DestroyEqn(orgEqn);

                        // vars is refreshed so the variable check below sees the post-split
                        // equation; if this block did not run, vars is still from the top of the
                        // loop.
                        vars.Clear();
                        eqn.GatherSignals(vars);
                    }
                }


                // If we have too many variables after first pass, squeeze variables down to the minimum.
                if (vars.Count > 12)
                {
                    ReduceInputsOnMC(mc, allCells);
                }
                

                // If we have too many product terms still,
                // Break it up by product terms.
                if (mc.PtermCount > 8)
                {
                    // After ReduceInputsOnMC the main equation may have been replaced, so it is
                    // fetched again rather than reused.
                    CyEqn orgEqn = mc.GetMainEqn();
                    if (orgEqn != null)
                    {
                        CyEqn eqn = SplitPterms(sig, orgEqn, allCells, 12, balanced, nExtra);
                        mc.SetMainEqn(eqn);
                        DestroyEqn(orgEqn);
                    }
                }


                // For first pass, just nuke all unused variables from eqns that need it.
                OptimizeMacroCell(mc);
            }
        }

        /// <summary>
        /// Accepts an empty target list or one whose first target is the cin port of a P3CChain
        /// component. Only the first target is examined; ValidateCout rejects more than one target
        /// before calling this.
        /// </summary>
        private bool ValidateCoutTarget(CyVector<CyPort> targets)
        {
            int nNumTargets = (int)(targets.Count);

            if (nNumTargets == 0)
            {
                return true;
            }

            CyPort p = targets[0];
            CyCompDef def = p.Comp.CompDef;
            if (def == CompDefP3CChainRtl && p.PortDef == CompDefP3CChainRtl.m_cin)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// A carry-out signal is valid when it has at most one target and that target is a P3CChain
        /// cin. On failure it reports a bad-carry-chain message naming the signal and the reason,
        /// then returns false.
        /// </summary>
        private bool ValidateCout(CySignal outSig)
        {
            CyVector<CyPort> targets = outSig.Targets;
            string reason = null;

            if ((int)(targets.Count) > 1)
            {
                reason = "drives more than 1 input ports";
            }
            else if (!ValidateCoutTarget(targets))
            {
                reason = "must drive at most one carry chain cell 'cin' port";
            }

            if (reason != null)
            {
                mpr.BadCarryChain(CyFitter.DsFitMsgMgr, m_appName, outSig.Name.Value, reason);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the P3CChain component whose cout drives cin, or null when the chain starts
        /// here. That happens when the signal is undriven (reported unless it is an external pin),
        /// driven by a non-cout port, or its fan-out is invalid.
        /// </summary>
        private CyComp GetPrevCarry(CySignal cin)
        {
            CyPort p = cin.Source;

            if (p == null)
            {
                if (!cin.IsExternalPin)
                {
                    mpr.FloatingSignalError(CyFitter.DsFitMsgMgr, m_appName, cin.Name.Value);
                }
                return null;
            }

            CyComp comp = p.Comp;
            CyPortDef def = p.PortDef;

            if (def != CompDefP3CChainRtl.m_cout)
            {
                return null;
            }

            // cin is the same signal as the previous cell's cout, so its fan-out is validated. On
            // failure the driver is marked mapped so that the IsMapped check in HandleCarryChains
            // passes over it.
            if (!ValidateCout(cin))
            {
                MarkMapped(comp);
                return null;
            }

            return comp;
        }
        
        /// <summary>
        /// Walks backward through cin links, prepending each previous P3CChain component to cChain.
        /// It returns true if at least one link was added.
        /// </summary>
        private bool ExtendChainInFront(ref List<CyComp> cChain)
        {
            CyComp firstCarry = cChain[0];
            CySignal carryIn = firstCarry.GetSignal(CompDefP3CChainRtl.m_cin);

            bool extended = false;

            while (carryIn != null)
            {
                // At the end of the chain or disjoint carry chains.
                if (carryIn == null || carryIn.IsConstant)
                {
                    break;
                }

                // The self-connection check compares only against the original head, firstCarry.
                CyComp prevCarry = GetPrevCarry(carryIn);

                // No previous carry chain or self connection.
                if (prevCarry == null || prevCarry == firstCarry)
                {
                    break;
                }

                // Safe to insert Insert new link at front.
                cChain.Insert(0, prevCarry);
                // Look at next link in chain.
                carryIn = prevCarry.GetSignal(CompDefP3CChainRtl.m_cin);
                extended = true;
            }

            return extended;
        }

        /// <summary>
        /// Returns the first P3CChain component among cout's targets, or null if there is none. It
        /// also returns null when cout fails ValidateCout (more than one target, or a target that
        /// is not cin).
        /// </summary>
        private CyComp GetNextCarry(CySignal cout)
        {
            CyComp comp = null;

            CyVector<CyPort> targets = cout.Targets;
            int nNumTargets = (int)(targets.Count);
            int nTargetIndex;
            CyCompDef compDef;

            for (nTargetIndex = 0; nTargetIndex < nNumTargets; ++nTargetIndex)
            {
                CyPort nextPort = targets[nTargetIndex];
                compDef = nextPort.Comp.CompDef;
                if (compDef == CompDefP3CChainRtl)
                {
                    if (!ValidateCout(cout))
                    {
                        comp = null;
                        break;
                    }
                    comp = nextPort.Comp;
                    break;
                }
            }

            return comp;
        }

        /// <summary>
        /// Walks forward through cout links, appending each next P3CChain component; the loop
        /// compares against the original tail to stop on a self connection.
        /// </summary>
        private bool ExtendChainAtEnd(ref List<CyComp> cChain)
        {
            CyComp lastCarry = cChain[cChain.Count - 1];
            CySignal carryOut = lastCarry.GetSignal(CompDefP3CChainRtl.m_cout);

            bool extended = false;

            while (carryOut != null)
            {
                CyComp nextCarry = GetNextCarry(carryOut);

                // No next carry or self connection.
                if (nextCarry == null || nextCarry == lastCarry)
                break;

                // Append new link at end.
                cChain.Add(nextCarry);
                // Look at next link in chain.
                carryOut = nextCarry.GetSignal(CompDefP3CChainRtl.m_cout);
                extended = true;
            }

            return extended;
        }
 
        /// <summary>
        /// Returns the chain's carry-in signal, or null. When cin is a constant, null is returned
        /// and val carries the constant; when cin is absent, val is false.
        /// </summary>
        private CySignal GetCin(CyComp comp, out bool val)
        {
            val = false;
            CySignal carryIn = comp.GetSignal(CompDefP3CChainRtl.m_cin);
            if (carryIn != null)
            {
                if (carryIn.IsConstant)
                {
                    val = carryIn.ConstantValue;
                    carryIn = null;
                }
            }
            return carryIn;
        }
        
        /// <summary>
        /// True when any target of sig is on a component other than a P3CChain; a null signal gives
        /// false.
        /// </summary>
        private bool HaveNonCarryTargets(CySignal sig)
        {
            if (sig == null)
                return false;

            CyVector<CyPort> targets = sig.Targets;
            int nNumTargets = (int)(targets.Count);
            int nTargetIndex;

            for (nTargetIndex = 0; nTargetIndex < nNumTargets; ++nTargetIndex)
            {
                CyPort nextPort = targets[nTargetIndex];
                CyCompDef compDef = nextPort.Comp.CompDef;
                if (compDef != CompDefP3CChainRtl)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Merges into mc the property sets of the source carry component (if given), then of mc's
        /// Cout and Output signals. A null mc is ignored.
        /// </summary>
        private static void MergeProps(CyComp carry, CyPkMacroCell mc)
        {
            if (mc == null)
                return;

            if (carry != null)
                mc.MergePropSet(carry, true);

            CySignal sig = mc.Cout;
            if (sig != null)
                mc.MergePropSet(sig, true);

            sig = mc.Output;
            if (sig != null)
                mc.MergePropSet(sig, true);
        }
        
        #endregion

        #region Carry Chain Optimization

        /// <summary>
        /// Builds one carry chain cell from the full chain that contains comp: extended to its
        /// first and last links, with carry-in set from the head's cin. It adds one row per link
        /// using the link's cpt0/cpt1 equations and sum signal. Each link is marked mapped as it is
        /// processed.
        /// </summary>
        private void TraceCarryChain(CyComp comp)
        {
            // We have encountered an unmapped P3CCHAIN
            // so start at this cell and trace the chain.
            List<CyComp> cChain = new List<CyComp>();

            cChain.Add(comp);

            // The front is extended first so that cChain[0] is the true head whose cin starts the
            // chain.
            ExtendChainInFront(ref cChain);
            ExtendChainAtEnd(ref cChain);

            CyPkCCCell ccell = CyPkCCCell.Create(m_mapped, CreateUniqueName());

            bool val;
            CySignal carryIn = GetCin(cChain[0], out val);
            if (carryIn != null)
            {
                // Create a mapped signal for carry in and setup Cin on the ccell (register it as a child)
                ccell.StartCarryChain(CreateSig(carryIn));
            }
            else
            {
                // Just set a const value for Cin.
                ccell.StartCarryChain(val);
            }

            int maxIndex = cChain.Count - 1;

            for (int chainIndex = 0; chainIndex <= maxIndex; ++chainIndex)
            {
                CyComp nextCarry = cChain[chainIndex];

                // A missing cpt input becomes the constant-zero equation, so every row has two
                // product-term equations.
                CyEqn peq0 = CreateEqn(nextCarry.GetSignal(CompDefP3CChainRtl.m_cpt0));
                if (peq0 == null)
                    peq0 = m_mapped.EqnMgr.Zero;
                
                CyEqn peq1 = CreateEqn(nextCarry.GetSignal(CompDefP3CChainRtl.m_cpt1));
                if (peq1 == null)
                    peq1 = m_mapped.EqnMgr.Zero;

                MarkMapped(nextCarry);

                CySignal sum = nextCarry.GetSignal(CompDefP3CChainRtl.m_sum);
                if (sum != null)
                {
                    sum = CreateSig(sum);
                }

                // Create Mapped comp for carry out.
                CySignal carryOut = nextCarry.GetSignal(CompDefP3CChainRtl.m_cout);

                if (carryOut != null)
                {
                    carryOut = CreateSig(carryOut);
                }

                // When the last link's carry-out also feeds non-carry logic, its value cannot stay
                // inside the chain.
                bool splitCarryOut = (chainIndex == maxIndex) && (carryOut != null) && HaveNonCarryTargets(nextCarry.GetSignal(CompDefP3CChainRtl.m_cout));

                if (splitCarryOut)
                {
                    ccell.AddToChain(peq0, peq1, null, sum);
                    MergeProps(nextCarry, ccell.Last);

                    // An extra row with zero product terms exists only to bring the carry-out out
                    // as a signal; it has no source component to merge properties from.
                    ccell.AddToChain(m_mapped.EqnMgr.Zero, m_mapped.EqnMgr.Zero, null, carryOut);
                    MergeProps(null, ccell.Last);
                }
                else
                {
                    // Inner links pass carry-out to the next row; the last row gets none.
                    ccell.AddToChain(peq0, peq1, chainIndex != maxIndex ? carryOut : null, sum);
                    MergeProps(nextCarry, ccell.Last);
                }
            }
        }

        /// <summary>
        /// Traces every unmapped P3CChain component. Tracing marks all links of a chain mapped, so
        /// later members of an already traced chain are skipped.
        /// </summary>
        protected void HandleCarryChains()
        {
            CyCompMgr cMgr = m_rtl.CompMgr;
            foreach (CyComp comp in cMgr)
            {
                if (IsMapped(comp) == false)
                {
                    CyCompDef def = comp.CompDef;
                    if (def ==  CompDefP3CChainRtl)
                        TraceCarryChain(comp);
                }
            }
        }
        #endregion

        #region Register Absorb for Datapath
        
        /// <summary>
        /// Compatible when the register uses a global clock or has no clock equation. Otherwise the
        /// first clock equation seen is recorded through the ref, and later registers must have an
        /// equal one.
        /// </summary>
        private static bool IsClockCompatible(ref CyEqn clock, CyPkMacroCell mc)
        {
            if (mc.IsGlobalClock == true)
            {
                return true;
            }

            CyPolarity pol;
            CyEqn eqn = mc.GetClockEqn(out pol);

            if (eqn == null)
            {
                return true;
            }

            if (clock == null)
            {
                clock = eqn;
            }
            else if (clock.IsEqual(eqn) == false)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Compatible when the register has no clock equation. An enable mode of ONE in the shared
        /// state means no enable has been recorded yet, so this register's enable signal, polarity
        /// and mode are taken. After that, all three must match exactly.
        /// </summary>
        private static bool IsClkEnableCompatible(ref CySignal en, ref CyPolarity enPol, ref CyEnableType enMode, CyPkMacroCell mc)
        {
            CyPolarity pol;
            CyEqn eqn = mc.GetClockEqn(out pol);

            if (eqn == null)
            {
                return true;
            }

            if (enMode == CyEnableType.ONE)
            {
                en = mc.ClkEnable;
                enPol = mc.ClkEnablePolarity;
                enMode = mc.EnableMode;
                return true;
            }

            if (en != mc.ClkEnable)
                return false;

            if (enPol != mc.ClkEnablePolarity)
                return false;

            if (enMode != mc.EnableMode)
                return false;

            return true;
        }

        /// <summary>
        /// Tracks reset/preset usage shared across a carry chain. An absent or inactive equation
        /// (zero with positive polarity, one with negative polarity) always passes. An equation and
        /// polarity already in status passes. Otherwise it is recorded only if status is empty, so
        /// at most one distinct active pair exists per chain.
        /// </summary>
        private static bool IsAvailable(ref List<CyEqnPolPair> status, CyEqn eqn, CyPolarity pol)
        {
            if (eqn == null || (eqn.IsZero && CyArchBasic.IsPositivePol(pol)) || (eqn.IsOne && CyArchBasic.IsNegativePol(pol)))
                return true;

            for (int i = 0; i < status.Count; ++i)
            {
                CyEqnPolPair pair = status[i];

                if (pair.m_bPol == pol && pair.m_pEqn.IsEqual(eqn))
                    return true;
            }

            // Example: a reset A recorded by one row lets later rows use A with the same polarity,
            // but any different active reset or preset fails.
            if (status.Count < 1)
            {
                CyEqnPolPair pair = new CyEqnPolPair(eqn, pol);
                status.Add(pair);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reset and preset share the same status list, so together they may use only one distinct
        /// active equation and polarity.
        /// </summary>
        private static bool IsResetPresetCompatible(ref List<CyEqnPolPair> status, CyPkMacroCell mc)
        {
            CyPolarity resetpol;
            CyEqn reset = mc.GetReset(out resetpol);

            if (IsAvailable(ref status, reset, resetpol) == false)
            {
                return false;
            }

            CyPolarity presetpol;
            CyEqn preset = mc.GetPreset(out presetpol);

            if (IsAvailable(ref status, preset, presetpol) == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the D register fed solely by mc's output, or null. The register must have no
        /// inversion, no cpt0/cpt1, no used Cout, and a main equation that is a plain wire of mc's
        /// output with positive polarity. mc's output must have exactly one target, and that target
        /// must be a macrocell main input.
        /// </summary>
        private CyPkMacroCell DoesMacroCellQualifyForRegAbsorb(CyPkMacroCell mc)
        {
            // DTYPE with the following requirements.
            // It must have a Cout that goes to a single DTYPE register with no inversion
            // with no other CPT0 or CPT1 Eqns.
            // The eqn of the reg must equal the output of the mc cell driving it...
            // If these requirements are met, then the output of the mc cell can be 
            // hooked directly to the register instead of having to reroute it through
            // the LUT chain.

            CySignal sig = mc.Output;
            if (sig == null)
            {
                return null;
            }

            if (sig.NumTargets != 1)
            {
                return null;
            }

            // Global opt check
            int glvl = GetOptLevel(sig);
            // An optimization level of 0 on the output signal disables absorption for that cell.
            if (glvl == 0)
            {
                return null;
            }

            CyPort target = sig.GetTarget(0);
            if (target.PortDef != CompDefMacroCell.Main)
            {
                return null;
            }

            CyPkMacroCell regMC = target.Comp as CyPkMacroCell;
            if (regMC.RegMode != CyPkMacroCell.RegisterMode.DTYPE)
            {
                return null;
            }

            if (regMC.InvMode != CyPkMacroCell.InvertMode.OFF)
            {
                return null;
            }

            if (regMC.Cpt0 != null || regMC.Cpt1 != null)
            {
                return null;
            }

            CySignal cereg = regMC.Cout;
            // Must be no destinations for COUT
            if (cereg != null)
            {
                if (cereg.NumTargets > 0)
                {
                    return null;
                }
            }

            CyEqn regEqn = regMC.GetMainEqn();
            if (regEqn == null)
            {
                return null;
            }

            // Make sure the register is defined as the only input to the cell.
            // Negative was already checked.
            CyPolarity polarity;
            CySignal wire = regEqn.IsWire(out polarity);
            
            if (sig != wire || CyArchBasic.IsNegativePol(polarity))
            {
                return null;
            }

            return regMC;
        }

        /// <summary>
        /// Absorbs the downstream register into a standalone macrocell when carry-chain mode is on,
        /// the cell is not part of a chain, and it has no register of its own.
        /// </summary>
        private void AbsorbRegForCCMacroCell(CyPkMacroCell mc)
        {
            // The MC can't be in the middle of a carry chain already.
            if (mc.CChain != null)
            {
                return;
            }

            if (mc.IsCCModeOn == false)
            {
                return;
            }

            // It can't already be a register.
            if (mc.RegMode != CyPkMacroCell.RegisterMode.OFF)
            {
                return;
            }

            CyPkMacroCell regMC = DoesMacroCellQualifyForRegAbsorb(mc);
            if (regMC == null)
            {
                return;
            }

            DoAbsorbMacroCell(mc, regMC);
        }
        
        /// <summary>
        /// Walks every row of a carry chain cell and absorbs each qualifying register. Clock, clock
        /// enable and reset/preset state are carried from earlier rows, so each absorbed register
        /// must match those already accepted.
        /// </summary>
        private void AbsorbRegForCarryChain(CyPkCCCell cchain)
        {
            // We cannot support mixing mode types even if the register has a combo output because of the P3Chain
            // sharing some of the resources in a macrocell and the register and combo "estimate" possibly 
            // conflicting on the output.
            
            // In order to absorb the register, it must be compatible with the rest of the carry chain.

            List<CyEqnPolPair> status = new List<CyEqnPolPair>();

            CyEqn clock = null;
            CySignal clkEn = null;
            CyPolarity clkEnPol = CyPolarity.POSITIVE;   // don't care
            // ONE marks that no clock enable has been recorded yet; IsClkEnableCompatible replaces
            // it with the first register's settings.
            CyEnableType enableMode = CyEnableType.ONE;

            for (int chainIndex = 0, chainCount = cchain.Count; chainIndex < chainCount; ++chainIndex)
            {
                CyPkMacroCell pc = cchain.GetAt(chainIndex);
                CyPkMacroCell regMC = DoesMacroCellQualifyForRegAbsorb(pc);

                // Can this mc be fed into the register.
                if (regMC != null)
                {
                    // Does the clock match the rest of the clocks in the chain cell.
                    if (IsClockCompatible(ref clock, regMC))
                    {
                        // Does the clock enable match the rest of the chain.
                        if (IsClkEnableCompatible(ref clkEn, ref clkEnPol, ref enableMode, regMC))
                        {
                            // Does the reset and preset conflict with the other rows.
                            if (IsResetPresetCompatible(ref status, regMC))
                            {
                                // No problems so we can absorb the register.
                                DoAbsorbMacroCell(pc, regMC);
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #endregion
    }
}
