/*
 * Runs optimization passes over the mapped design held in m_mapped: it merges macrocells that a
 * hash reports as duplicates, picks the smallest register and inversion form for each macrocell's
 * main equation, and splits product terms with too many literals into intermediate macrocells.
 * Duplicate removal repeats hash-based passes. Each pass moves a duplicate's targets onto its
 * master's output, and the equation manager is cleaned between passes. Minimization goes to the
 * Espresso interface through InvertEqn, OptimizeEqn and CreateXor, builds up to four candidate
 * equations, and destroys every candidate it does not keep. Progress is written to m_rpt, with
 * detail set by m_options.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitLib.Tools;

namespace NorleNo.Device.FitterPSoC.Common.Mapper
{
    internal abstract partial class CyPkMapInternal
    {
        //----------------------------------------------------------------
        // Constant
        //----------------------------------------------------------------
        private const string UDB_CLK_ENABLE_SIGNAL_PROP = "udbclken_assigned";
        /// <summary>
        /// Internal rather than private, so other classes in the assembly can read this attribute
        /// name.
        /// </summary>
        internal const string PLACEMENT_FORCE_ATTRIBUTE_NAME = "placement_force";
        private const string PORT_LOCATION_ATTRIBUTE_NAME = "port_location";
        private const string PLACEMENT_GROUP_ATTRIBUTE_NAME = "placement_group";


        //----------------------------------------------------------------
        // Fields
        //----------------------------------------------------------------
        private bool m_componentRemoved;

        // RTL file readers...
        private CyCompDefP3DPRtl m_compDefP3DPRtl;
        private CyCompDefP3IntRtl m_compDefP3IntRtl;
        private CyCompDefP3StatusRtl m_compDefP3StatusRtl;
        private CyCompDefP3StatusIRtl m_compDefP3StatusIRtl;
        private CyCompDefP3DrqRtl m_compDefP3DrqRtl;
        private CyCompDefP3CChainRtl m_compDefP3CChainRtl;
        private CyCompDefP3LogicalPortRtl m_compDefP3LogicalPortRtl;
        private CyCompDefP3PinGroupRtl m_compDefP3PinGroupRtl;



        protected DralaLixRtl m_rtl;
        protected TextWriter m_rpt;
        protected CyOptions m_options;
        protected CyDictionary<string, object> m_archParamSubs = new CyDictionary<string, object>();

        /// <summary>
        /// This field and m_devNode carry CyNonSerializable, which leaves these two references out
        /// wherever that attribute is honored.
        /// </summary>
        [CyNonSerializable]
        protected CyDictionary<string, CySignal> m_clockDrivers;
        [CyNonSerializable]
        protected ICyDcDevice m_devNode;

        protected string m_appName;
        protected CyPkDesignMapped m_mapped;
        /// <summary>
        /// InvertEqn and OptimizeEqn call this interface; the callers below treat a null result as
        /// failure.
        /// </summary>
        private CyEspressoInterface m_espresso;
        protected CyNameMgr m_nmMgr;
        /// <summary>
        /// OptimizeMacroCells skips this macrocell, so it is never minimized or split there.
        /// </summary>
        private CyPkMacroCell m_enableKeeper;
        private int m_debugFileTag;

        /// <summary>
        /// These are the constant true and false signals. During duplicate removal, a macrocell
        /// that drives one of them is kept as the master so that the constant signal survives.
        /// </summary>
        private CySignal m_trueSig;
        private CySignal m_falseSig;

        private CyPkCapSenseCell m_capSenseCell;

        protected CyPkClockBlockCell m_clkCell;
        protected CyDictionary<string, CyVector<CySignal>> m_globalSignalRefs = new CyDictionary<string, CyVector<CySignal>>();

        private CyName m_nmOptLevel;
        private CyName m_nmSumSplit;

        private CyDictionary<CySignal, CyMapAbsorbData>[] m_absorbCache;
        private CyDictionary<CyComp, byte> m_mappedComps = new CyDictionary<CyComp, byte>();
        private CyDictionary<string, CyDictionary<string, CyPair<int, int>>> m_logicalPortInfo = new CyDictionary<string, CyDictionary<string, CyPair<int, int>>>();
        private CyDictionary<CyComp, CySignal> m_enabledFFs = new CyDictionary<CyComp, CySignal>();


        //----------------------------------------------------------------
        // Abstract Methods
        //----------------------------------------------------------------
        abstract protected void CreateGlobalClockCell();
        /// <summary>
        /// Derived mappers implement these hooks; none of them is called by the optimization code
        /// below.
        /// </summary>
        abstract protected void CreateGlobalClocks();
        abstract protected CySignal GetSourceOnlySig(ICyClockInfoQuery srcClkInfo);
        abstract protected void EliminateDirectClocks();
        abstract protected void WarnSpecialFunctionBlockages(IEnumerable<CyPkIOCell> fixedIOs, ICollection<CyPkFFBLocation.FFBType> ffbsUsed);
        abstract protected void InitialMapping();

        abstract protected void PostInitialMappingFixup(
            CyDictionary<Guid, CyVector<CyPkVrefCell>> vrefTrack, 
            CyDictionary<Guid, CyVector<CyPkVrefCell>> autoVrefTrack, 
            CyDictionary<string, CyVector<CyPkAnalogLocationCell>> analogConstraintTrack);
        abstract protected CyPkFFBLocation ParseFFBLocation(string loc, byte chipId);

        abstract protected void AssignGlobalSignals();

        //----------------------------------------------------------------
        // Methods
        //----------------------------------------------------------------

        #region Optimization

        protected void RemoveDuplicateMacrocells()
        {
            // Passes run until one finds nothing to merge. Merging rewires signals, so a later
            // pass may find cells that now match, and the equation manager is cleaned between
            // passes.
            var bookmark = new CyBookmarkWriter(m_rpt);
            var style = new CyPrintStyle();
            bookmark.WriteStart("Duplicate Macrocell detection", style);
            var nPass = 0;
            while (RemoveDuplicateMacrocellPass(nPass))
            {
                ++nPass;
                m_mapped.EqnMgr.CleanUp();
            }
            // Unused cells are removed even when no pass merged anything. The summary line is
            // written only if at least one pass succeeded, and the count is added at verbose level
            // 2 or higher; for example, nPass 3 prints "used 3 passes".
            RemoveUnusedCells(true);
            if (nPass > 0)
            {
                m_rpt.Write("End removing duplicate macrocells");
                if (m_options.VerboseLevel>1)
                {
                    string sPlural = (nPass > 1) ? "es" : "";
                    m_rpt.Write(": used {0} pass{1}", nPass, sPlural);
                }
                m_rpt.WriteLine();
            }
            bookmark.WriteEnd(style);
        }

        /// <summary>
        /// Runs one merge pass and returns true only if a duplicate group was found, which makes
        /// the caller run another pass.
        /// </summary>
        private bool RemoveDuplicateMacrocellPass(int nPass)
        {
            var cm = m_mapped.CompMgr;
            var cd = CompDefMacroCell;
            var nTotal = cm.GetCompTallyFor(cd);
            // With zero or one macrocell, nothing can be duplicated.
            if (nTotal <= 1)
            {
                return false;
            }
            var dm = DB.NameMgr;
            CyName nmNoFactor = dm.FindName("no_factor");
            // The table is sized about 27% above the macrocell count; for example, 100 macrocells
            // give 127.
            var mcHash = new _CyMCHash((int)(nTotal * 1.27));
            foreach (CyComp comp in cm)
            {
                if (comp.CompDef != CompDefMacroCell) { continue; }
                var mc = comp as CyPkMacroCell;
                Debug.Assert(mc != null);
                if (mc.CChain != null) { continue; } // Do not mess with stuff in carry chains
                var sigOut = mc.Output;
                // Carry-chain cells, cells without an output, and cells whose output has the
                // no_factor property are never hashed, so they are never merged here.
                if (sigOut != null && !GetBoolPropVal(sigOut, nmNoFactor))
                {
                    mcHash.Add(mc);
                }
            }
            if (mcHash.m_aHaveDups.Count == 0)
            {
                return false;
            }

            // The heading is printed only on the first pass; later passes report progress only in
            // verbose mode.
            if (nPass==0)
            {
                m_rpt.WriteLine();
                m_rpt.WriteLine("Removing duplicate macrocells");
            }
            bool bVerbose = m_options.VerboseLevel > 1;
            var style = new CyPrintStyle();
            style.IncrIndent();
            if (nPass > 0 && bVerbose)
            {
                var s = string.Format("Starting removal pass {0}...", nPass + 1);
                CoutStatus(s);
            }

            // Groups are walked from last to first, and within a group the duplicates are walked
            // from the highest index down.
            for (int i = mcHash.m_aHaveDups.Count; i-- > 0;)
            {
                var item = mcHash.m_aHaveDups[i];
                var orig = item.Master;
                var outSig = orig.Output;
                int nDup = item.NDups;
                while (nDup-- > 0)
                {
                    // Want to keep the original signal if possible (for tabular output)
                    var curr = item.GetDup(nDup);
                    // If a duplicate drives the constant true or false signal, it becomes the
                    // master and the previous master is the one removed, so the constant signal
                    // stays in use.
                    if (curr.Output != null && (curr.Output == m_trueSig || curr.Output == m_falseSig))
                    {
                        var tmp = orig;
                        orig = curr;
                        curr = tmp;
                        outSig = orig.Output;
                    }
                    CyPrintStyle.PrintIndent(m_rpt, style);
                    m_rpt.WriteLine("Removing {0}, Duplicate of {1} ", curr.Name.Value, orig.Name.Value);
                    if (bVerbose)
                    {
                        curr.PrintUser(m_rpt, style);
                        m_rpt.WriteLine();
                    }
                    var sig = curr.Output;
                    // Every target of the duplicate's output moves to the master's output, and the
                    // duplicate is destroyed only when no target remains on its old signal.
                    m_mapped.ReplaceSignal(sig, outSig, true);
                    if (sig.NumTargets == 0) { DestroyComp(curr); }
                }
            }
            return true;
        }

        /// <summary>
        /// Appends eqn ANDed with one literal of sig to ret. A zero eqn adds nothing, and a
        /// constant-one eqn adds the lone pterm sig (or sig' for NEGATIVE). Otherwise a new pterm
        /// is built from each pterm of eqn, extended with the literal, and frozen before insertion,
        /// so eqn's own pterms are not modified.
        /// </summary>
        private void AppendEqn(CyEqn ret, CyEqn eqn, CySignal sig, CyPolarity pol)
        {
            if (eqn.IsZero) { return; } // nothing to append
            if (eqn.IsOne)
            { // only one pterm such as C'
                // A'B'C'D --> A'B'            E' , E = C
                ret.Insert(m_mapped.EqnMgr.PtermMgr.CreatePterm(sig, pol));
                return;
            }
            CyPtermMgr ptm = ret.EqnMgr.PtermMgr;
            int n = eqn.PtermCount;
            for (int i = 0; i < n; ++i)
            {
                // A'B'C'D --> A'B'C' and A'B'D
                CyPterm pterm = eqn.GetPterm(i);
                CyPterm xp = ptm.Create(pterm);
                xp.Insert(sig, pol);
                ret.Insert(xp.Freeze());
            }
        }

        /// <summary>
        /// Builds fEqn·sig + tEqn·sig', sized for both inputs' pterms, and minimizes it, returning
        /// the unminimized sum if Espresso yields null. With tEqn = D and fEqn = D', the result is
        /// D'·Q + D·Q', which is D xor Q; MinimizeMainEqn uses this to convert between D and T
        /// forms.
        /// </summary>
        private CyEqn CreateXor(CyEqn tEqn, CyEqn fEqn, CySignal sig)
        { // sig = SEL' ? a : b
            var mgr = tEqn.EqnMgr;
            var eqn = mgr.Create(tEqn.PtermCount + fEqn.PtermCount);
            AppendEqn(eqn, fEqn, sig, CyPolarity.POSITIVE); // B SEL
            AppendEqn(eqn, tEqn, sig, CyPolarity.NEGATIVE); // A SEL'
            var peqn = OptimizeEqn(eqn, sig);
            return (peqn != null) ? peqn : eqn;
        }

        private void EspressoFailedError(string nm)
        {
            CyDebug.SuppressUnused(nm);
        }

        /// <summary>
        /// Returns Espresso's complement of eqn, or null. A null sig skips the failure call, so
        /// callers can pass null for equations that have no signal.
        /// </summary>
        private CyEqn InvertEqn(CyEqn eqn, CySignal sig)
        {
            var ret = m_espresso.InvertEqn(eqn);
            if (ret == null && sig != null) { EspressoFailedError(sig.Name); }
            return ret;
        }

        /// <summary>
        /// Follows the same null contract as InvertEqn, but returns a minimized equivalent of eqn.
        /// </summary>
        private CyEqn OptimizeEqn(CyEqn eqn, CySignal sig)
        {
            var ret = m_espresso.OptimizeEqn(eqn);
            if (ret == null && sig != null) { EspressoFailedError(sig.Name); }
            return ret;
        }

        private void MinimizeMainEqn(CyPkMacroCell mc)
        {
            var invMode = mc.InvMode;
            // The out argument of GetCCMode overwrites invMode, so the value read from InvMode
            // above is not the one used later. Any nonzero carry-chain capability leaves the cell
            // untouched.
            byte ccliCap = (byte)mc.GetCCMode(out invMode);
            if (ccliCap != 0)
            {
                return;
            }

            // Don't bother with CC/INVERT because its main eqn is dominated by the match equation
            if (invMode == CyPkMacroCell.InvertMode.CC) { return; }

            var regMode = mc.RegMode;

            CyEqn eqn = mc.GetMainEqn();
            if (eqn == null) { return; }
            if (eqn.IsConstant)
            {
                mc.OptimizeConstantMain();
                return;
            }
            var sig = mc.Output;
            // A signal is needed to report failure. Falling back to Cout covers cells that have
            // only a carry output, and a cell with neither is skipped.
            if (sig == null) { sig = mc.Cout; }
            if (sig == null) { return; }
            var arEqn = InvertEqn(eqn, sig);
            if (arEqn == null) { return; }
            // A combinational cell's complement, with the inverter toggled, is equivalent. It is
            // adopted only when strictly smaller: 5 pterms against 3 switches to the complement
            // and flips InvMode, while on a tie the complement is destroyed.
            if (regMode == CyPkMacroCell.RegisterMode.OFF)
            {
                if (arEqn.PtermCount >= eqn.PtermCount)
                {
                    DestroyEqn(arEqn);
                    return;
                }
                DestroyEqn(eqn);
                mc.SetMainEqn(arEqn);
                invMode = (invMode == CyPkMacroCell.InvertMode.ON) ? CyPkMacroCell.InvertMode.OFF : CyPkMacroCell.InvertMode.ON;
                mc.InvMode = invMode;
                return;
            }
            // A registered cell uses four slots: D=0, D inverted=1, T=2, T inverted=3. Any
            // register mode other than DTYPE is treated as the T pair. The complement goes into
            // the partner slot; for example, DTYPE with InvMode ON gives ind 1, so arEqn lands in
            // slot 0.
            int ind = (regMode == CyPkMacroCell.RegisterMode.DTYPE) ? 0 : 2;
            if (invMode == CyPkMacroCell.InvertMode.ON) { ++ind; }
            var all = new CyEqn[4];
            all[ind] = eqn;
            all[(ind & 1) != 0 ? ind & ~1 : ind | 1] = arEqn;

            // The other pair is built against Output, even if sig was Cout above. From a D form, T
            // = D xor Q comes from slots 0 and 1; from a T form, D is built from slots 2 and 3.
            // The fourth slot stays null if inversion fails.
            sig = mc.Output;
            switch (ind)
            {
                case 0:
                case 1:
                    all[2] = CreateXor(all[0], all[1], sig);
                    all[3] = InvertEqn(all[2], sig);
                    break;
                case 2:
                case 3:
                    all[0] = CreateXor(all[2], all[3], sig);
                    all[1] = InvertEqn(all[0], sig);
                    break;
            }
            // A zero equation wins at once. Otherwise a constant-one equation, or one with fewer
            // pterms, replaces the current best, so ties keep the earlier choice; for example,
            // slots with 6, 4, 4 and 7 pterms, starting from slot 0, select slot 1.
            var best = eqn;
            int bestInd = ind;
            for (int i = 0; i < 4; i++)
            {
                CyEqn t = all[i];
                if (t == null) { continue; }
                if (t.IsZero)
                {
                    best = t;
                    bestInd = i;
                    break;
                }
                if (t.IsOne || best.PtermCount > t.PtermCount)
                {
                    best = t;
                    bestInd = i;
                }
            }
            // The cell is rewritten only when the winner changes, and its register and inversion
            // modes are set from the winning slot index.
            if (best != eqn)
            {
                mc.SetMainEqn(best);
                switch (bestInd)
                {
                    case 0: // ND * mp
                        mc.RegMode = CyPkMacroCell.RegisterMode.DTYPE;
                        mc.InvMode = CyPkMacroCell.InvertMode.OFF;
                        break;
                    case 1: // ~ND * mp
                        mc.RegMode = CyPkMacroCell.RegisterMode.DTYPE;
                        mc.InvMode = CyPkMacroCell.InvertMode.ON;
                        break;
                    case 2: // ~TD * ~mp =
                        mc.RegMode = CyPkMacroCell.RegisterMode.TTYPE;
                        mc.InvMode = CyPkMacroCell.InvertMode.OFF;
                        break;
                    case 3: // TD * ~mp
                        mc.RegMode = CyPkMacroCell.RegisterMode.TTYPE;
                        mc.InvMode = CyPkMacroCell.InvertMode.ON;
                        break;
                }
            }
            // Every losing candidate is destroyed, including the original equation when it lost,
            // and each is expected to have no users left.
            for (int i = 0; i < 4; i++)
            {
                var t = all[i];
                if (t == null || t == best) { continue; }
                Debug.Assert(t.UserCount == 0);
                DestroyEqn(t);
            }
        }

        private void OptimizeMacroCell(CyPkMacroCell mc)
        {
            MinimizeMainEqn(mc);
        }

        private void OptimizeMacroCells()
        {
            CyCompMgr cm = m_mapped.CompMgr;
            var mcells = new CyVector<CyPkMacroCell>();
            int total = cm.GetCompTallyFor("macrocell");
            // Slots are preset to null so that they can be assigned by index. The skipped enable
            // keeper leaves a trailing null, which the loop ignores.
            for (int i = mcells.Count; i < total; ++i) { mcells.Add(null); }
            int ind = 0;
            foreach (CyComp comp in cm)
            {
                if (comp.CompDef != CompDefMacroCell) { continue; }
                var mc = comp as CyPkMacroCell;
                if (mc == m_enableKeeper) { continue; }
                mcells[ind++] = mc;
            }
            // The bound is re-read on every iteration, so cells appended to mcells during the loop
            // are also visited; SplitMc receives the vector.
            for (ind = 0; ind < mcells.Count; ind++)
            {
                var mc = mcells[ind];
                if (mc == null) { continue; }
                if (!m_options.Quiet)
                {
                    // The percentage is an integer taken against the original tally; for example,
                    // index 25 of 200 shows 12%.
                    var percent = ind * 100 / total;
                    var s = string.Format("{0}% Done. Optimizing '{1}'", percent, mc.Name.Value);
                    CoutStatus(s);
                }
                OptimizeMacroCell(mc);
                SplitMc(mc, mcells);
                m_mapped.EqnMgr.CleanUpIfNeeded();
            }
            total = cm.GetCompTallyFor("macrocell");
            CoutStatus("");
        }

        /// <summary>
        /// Replaces a pterm whose literal count exceeds nMaxVariables with a lead pterm. Groups of
        /// up to 12 other literals move into new macrocells, and their outputs are ANDed back in as
        /// positive literals.
        /// </summary>
        private CyPterm SplitPterm(CySignal sig, CyPterm pterm, int nMaxVariables, CySigCountList sigCnts, List<CyPkMacroCell> allCells)
        {
            var newPt = pterm.PtermMgr.Create(nMaxVariables);
            int nOver = pterm.LiteralCount - nMaxVariables;
            // The number of intermediate pterms is the excess divided by 12, rounded up: 30
            // literals with a limit of 16 give nOver 14 and nNeeded 2. If nNeeded exceeds the
            // limit, MAPIERR is raised.
            int nNeeded = (nOver + 12 - 1) / 12;
            if (nNeeded > nMaxVariables)
            {
                string s = string.Format("Signal '{0}' requires too many({1}) variables....Cannot handle this", sig.Name.Value, pterm.LiteralCount);
                MAPIERR(s);
            }
            int sigInd = 0;
            int nEntries = nNeeded;
            // This loop reserves nNeeded slots for the intermediate signals and fills the rest
            // with pterm's literals in sigCnts order, keeping their polarity and skipping signals
            // that pterm lacks. In the example above, up to 14 original literals stay in the lead
            // pterm.
            while (sigInd < sigCnts.Count && nEntries < nMaxVariables)
            { // put biggest signals from sigCnt into lead pterm
                var sc = sigCnts[sigInd++];
                var sg = sc.Signal;
                var ind = pterm.IndexOf(sg);
                if (ind < 0) { continue; }
                var pol = pterm.OnBits[ind] ? CyPolarity.POSITIVE : CyPolarity.NEGATIVE;
                newPt.Insert(sg, pol);
                ++nEntries;
            }
            // Each intermediate pterm continues through sigCnts from where the previous scan
            // stopped, taking pterm's unused literals until it holds 12 or the list runs out.
            for (int intPtermInd = 0; intPtermInd < nNeeded; ++intPtermInd)
            {
                // Create a pterm that we will use to split the big one.
                var intPterm = pterm.PtermMgr.Create();
                while (sigInd < sigCnts.Count) // WHILE we haven't got all the entries we need
                {
                    var sc = sigCnts[sigInd++];
                    var sg = sc.Signal;
                    if (newPt.Exists(sg)) { continue; } // signal has already been added to a new pterm
                    var ind = pterm.IndexOf(sg);
                    if (ind < 0) { continue; } // signal no longer used by pterm
                    var pol = pterm.OnBits[ind] ? CyPolarity.POSITIVE : CyPolarity.NEGATIVE;
                    intPterm.Insert(sg, pol);
                    if (intPterm.LiteralCount >= 12) { break; }
                }
                var nm = CreateUniqueName(sig, "_split");
                // Create an output signal and insert it into the new pterm
                var intSig = m_mapped.SigMgr.Create(nm, sig.SignalType);
                // Create an equation from the new pterm
                var eqn = m_mapped.EqnMgr.CreateEqn(intPterm.Freeze());
                // Create the macrocell
                var mc = CreateMcFromEqn(eqn, intSig, intSig.Name);
                // Record the macrocell so we can split growing ones
                allCells.Add(mc);

                // Associate the intermediate signal with the new pterm
                newPt.Insert(intSig, CyPolarity.POSITIVE);
            }
            // Reference counts in sigCnts move from the old pterm to the new one, so later splits
            // see current usage.
            sigCnts.DecrementSigRef(pterm);
            sigCnts.IncrementSigRef(newPt);
            return newPt.Freeze();
        }

        /// <summary>
        /// Sets the bit for each signal Id in pterm; the pterm must contain at least one signal.
        /// </summary>
        private static void AddPtermToSet(CyPterm pterm, CyBitSet inputs)
        {
            var sigs = pterm.Signals;
            var ind = sigs.Count;
            Debug.Assert(ind > 0);
            while (ind-- > 0)
            {
                var id = sigs[ind].Id;
                inputs.SetAt(id, true);
            }
        }

        /// <summary>
        /// Counts the signals of pterm whose Id is not yet set in inputs; an empty pterm gives 0.
        /// </summary>
        private static int GetNewInputs(CyPterm pterm, CyBitSet inputs)
        {
            int nNew = 0;
            var sigs = pterm.Signals;
            var ind = sigs.Count;
            while (--ind != -1)
            {
                int id = sigs[ind].Id;
                if (inputs.GetAt(id)) { continue; }
                ++nNew;
            }
            return nNew;
        }

        /// <summary>
        /// Among pterms whose index is not set in used, returns the index of the one that adds the
        /// most new inputs while inputs.Count plus those new inputs stays within maxVars. Ties go
        /// to the pterm with more literals, and -1 is returned if none fits. For example, with
        /// Count 5 and maxVars 8, a pterm adding 4 is skipped and one adding 3 beats one adding 2.
        /// </summary>
        private static int FindBestPterm(CyBitSet inputs, CyEqn eqn, CyBitSet used, int maxVars)
        {
            int bestPt = -1;
            int nNewInputs = -1;
            int nInputs = inputs.Count;
            var ind = eqn.PtermCount;
            // Pterms are scanned from the last down, so on an exact tie the higher index, found
            // first, is kept.
            while (--ind != -1)
            {
                if (used.GetAt(ind)) { continue; }
                var pterm = eqn.GetPterm(ind);
                var nNew = GetNewInputs(pterm, inputs);
                if (nNew + nInputs > maxVars) { continue; }
                var setBest = false;
                if (bestPt < 0 || nNewInputs < nNew)
                {
                    setBest = true;
                }
                else if (nNewInputs == nNew)
                {
                    // Prefer the pterm with more literals
                    var cur = pterm.LiteralCount;
                    var best = eqn.GetPterm(bestPt).LiteralCount;
                    if (cur > best) { setBest = true; }
                }
                if (!setBest) { continue; }
                bestPt = ind;
                nNewInputs = nNew;
            }
            return bestPt;
        }
        #endregion
    }
}
