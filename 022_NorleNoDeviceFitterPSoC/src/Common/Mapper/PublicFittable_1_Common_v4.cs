using System;
using System.Collections.Generic;
using System.Linq;

using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;


namespace NorleNo.Device.FitterPSoC.Common.Mapper
{
    internal abstract partial class CyPkMapInternal
    {
        /// <summary>
        /// A class to facilitate hash'ing Product Kit MCs.
        /// </summary>
        private partial class _CyMCHash
        {
            /// <summary>
            /// Are two Product Kit MC's identical?
            /// </summary>
            /// <param name="mc1">the first MC to test.</param>
            /// <param name="mc2">the second MC to test.</param>
            /// <returns>true if they are identical. false otherwise.</returns>
            protected static bool IsEqual(CyPkMacroCell mc1, CyPkMacroCell mc2)
            {
                // Every field compared here must also feed Hash, or two equal cells could land in
                // different buckets and never be merged.
                if (mc1.Cin != mc2.Cin) return false;
                if (mc1.RegMode != mc2.RegMode) return false;
                CyPkMacroCell.InvertMode ci, ci2;
                // Both the mode and the inversion written to the out parameter must match.
                if (mc1.GetCCMode(out ci) != mc2.GetCCMode(out ci2)) return false;
                if (ci != ci2) return false;

                CyPolarity p, p2;
                // Each control equation must match in both its terms and its polarity; the same
                // terms with opposite polarity are a different cell.
                if (!CyEqn.IsEqual(mc1.GetReset(out p), mc2.GetReset(out p2)) || p != p2)
                    return false;
                if (!CyEqn.IsEqual(mc1.GetPreset(out p), mc2.GetPreset(out p2)) || p != p2)
                    return false;
                if (!CyEqn.IsEqual(mc1.GetClockEqn(out p), mc2.GetClockEqn(out p2)) || p != p2)
                    return false;
                if (!CyEqn.IsEqual(mc1.GetMainEqn(), mc2.GetMainEqn())) return false;

                if (!CyEqn.IsEqual(mc1.Cpt0, mc2.Cpt0)) return false;
                if (!CyEqn.IsEqual(mc1.Cpt1, mc2.Cpt1)) return false;
                if (mc1.ClkEnable != mc2.ClkEnable) return false;
                if (mc1.ClkEnablePolarity != mc2.ClkEnablePolarity) return false;
                return true;
            }
            /// <summary>
            /// Construct a hash.
            /// </summary>
            /// <param name="size">the size of the hash.</param>
            public _CyMCHash(int size)
            {
                m_aItems = new List<_CyMCHashItem>();
                m_aHaveDups = new List<_CyMCHashItem>();
                // Buckets start as null so an empty chain ends the lookup loop in Add at once.
                for (int i = 0; i < size; ++i) m_aItems.Add(null);
            }
            /// <summary>
            /// Add a Product Kit MC to the hash.
            /// </summary>
            /// <param name="mc">The macro cell to add.</param>
            public void Add(CyPkMacroCell mc)
            {
                _CyMCHashItem hItem;
                int bucket;

                uint myHash = Hash(mc);
                // The hash is widened to long before the modulo so a value above int.MaxValue is
                // never treated as negative; the result is always in 0..Count-1. A size of zero
                // makes this divide by zero, so the constructor must get a positive size.
                bucket = (int)((long)myHash % m_aItems.Count);
                for (hItem = m_aItems[bucket];
                     hItem != null; hItem = hItem.Next)
                {
                    // Comparing stored hashes first skips the full IsEqual walk for cells that
                    // only share a bucket.
                    if (myHash != hItem.Hash) continue;
                    if (IsEqual(mc, hItem.Master))
                    {
                        // A master enters m_aHaveDups exactly once, when its first duplicate
                        // arrives; later duplicates see NDups above zero and skip this.
                        if (hItem.NDups == 0)
                            m_aHaveDups.Add(hItem);
                        // The duplicate is attached to the existing master and never gets its own
                        // bucket entry.
                        hItem.Add(mc);
                        return;
                    }
                }
                // Only a cell with no identical master reaches here; it becomes a new head of the
                // bucket chain, pointing at the old head.
                m_aItems[bucket] = new _CyMCHashItem(mc, myHash, m_aItems[bucket]);
            }
        }
        /// <summary>
        /// A class to facilitate reference counting on signals.
        /// </summary>
        private class CySigCount
        {
            /// <summary>
            /// Contruct a signal reference counter.
            /// </summary>
            /// <param name="sig">The signal in question.</param>
            /// <param name="cnt">Its initial reference count.</param>
            public CySigCount(NorleNo.Common.Db.DeviceDb.Arch.CySignal sig, int cnt)
            {
                m_signal = sig;
                m_refCnt = cnt;
            }

            /// <summary>
            /// Contruct a null-initialized signal reference counter.
            /// </summary>
            public CySigCount() : this(null, 0) { }

            /// <summary>
            /// Increment the reference count.
            /// </summary>
            /// <returns>the new reference count.</returns>
            public int Increment()
            {
                // Returns the updated count so callers can reposition the entry without reading it
                // again.
                return m_refCnt += 1;
            }

            /// <summary>
            /// Decrement the reference count.
            /// </summary>
            /// <returns>the new reference count.</returns>
            public int Decrement()
            {
                return m_refCnt -= 1;
            }

            /// <summary>
            /// Get the reference count.
            /// </summary>
            public int RefCount { get { return m_refCnt; } }

            /// <summary>
            /// Get the signal.
            /// </summary>
            public NorleNo.Common.Db.DeviceDb.Arch.CySignal Signal { get { return m_signal; } }

            /// <summary>The signal.</summary>
            protected NorleNo.Common.Db.DeviceDb.Arch.CySignal m_signal;

            /// <summary>The reference count.</summary>
            protected int m_refCnt;
        }

        /// <summary>
        /// This class is a list of <see cref="CySigCount"/> items.  The list is kept sorted by
        /// decreasing reference counts.  This facilitates getting the highest reference count quickly.
        /// </summary>
        private class CySigCountList : List<CySigCount>   /* Yes, public inheritance. */
        {
            /// <summary>
            /// Contruct an empty list.
            /// </summary>
            public CySigCountList() { }

            /// <summary>
            /// Increment the reference count of a signal.
            /// </summary>
            /// <param name="sig">The signal in question.</param>
            public void IncrementSigRef(NorleNo.Common.Db.DeviceDb.Arch.CySignal sig)
            {
                int count = this.Count;
                for (int i = 0; i < count; ++i)
                {
                    CySigCount ctr = this[i];
                    // Signals are matched by reference, so two distinct objects for the same net
                    // are counted separately.
                    if (object.ReferenceEquals(ctr.Signal, sig))
                    {
                        int refcnt = ctr.Increment();
                        // Push it higher, if need be.
                        int k = i - 1;
                        while (k >= 0 && this[k].RefCount < refcnt) --k;
                        ++k;
                        // RemoveAt before Insert keeps k valid, since k is never greater than i
                        // here.
                        if (k != i) { this.RemoveAt(i); this.Insert(k, ctr); }
                        return;
                    }
                }
                // A new signal starts at 1, the lowest live count, so appending at the end keeps
                // the descending order.
                CySigCount newCtr = new CySigCount(sig, 1);
                this.Add(newCtr);
            }
            /// <summary>
            /// Decrement the reference count of a signal.
            /// </summary>
            /// <param name="sig">The signal in question.</param>
            public void DecrementSigRef(NorleNo.Common.Db.DeviceDb.Arch.CySignal sig)
            {
                int count = this.Count;
                for (int i = 0; i < count; ++i)
                {
                    CySigCount ctr = this[i];
                    // A signal not in the list is ignored, so decrementing past zero cannot
                    // happen.
                    if (object.ReferenceEquals(ctr.Signal, sig))
                    {
                        int refcnt = ctr.Decrement();
                        // An entry that drops to zero is removed, so the list never holds unused
                        // signals.
                        if (refcnt == 0)
                            this.RemoveAt(i);
                        else
                        {
                            // Push it lower, if need be.
                            int k = i + 1;
                            while (k < count && this[k].RefCount > refcnt) ++k;
                            // Steps back to the last entry still above the new count; after
                            // RemoveAt(i) shifts later items left, index k is that entry's old
                            // slot, so the moved item lands just after it. For counts 4,4,3,1 with
                            // index 0 lowered to 3, k ends at 1 and the order becomes 4,3,3,1.
                            --k;
                            if (k != i) { this.RemoveAt(i); this.Insert(k, ctr); }
                        }
                        return;
                    }
                }
            }
            /// <summary>
            /// Increment the reference count of all signals
            /// in a product term.
            /// </summary>
            /// <param name="pterm">The pterm in question.</param>
            public void IncrementSigRef(NorleNo.Common.Db.DeviceDb.Arch.CyPterm pterm)
            {
                // A null product term counts as having no signals.
                if (pterm == null) return;
                IList<CySignal> sigs = pterm.Signals;
                int count = sigs.Count;
                while (count-- != 0) this.IncrementSigRef(sigs[count]);
            }
            /// <summary>
            /// Decrement the reference count of all signals
            /// in a product term.
            /// </summary>
            /// <param name="pterm">The pterm in question.</param>
            public void DecrementSigRef(NorleNo.Common.Db.DeviceDb.Arch.CyPterm pterm)
            {
                if (pterm == null) return;
                IList<CySignal> sigs = pterm.Signals;
                int count = sigs.Count;
                while (count-- > 0) this.DecrementSigRef(sigs[count]);
            }

            /// <summary>
            /// Increment the reference count of all signals
            /// in an equation.
            /// </summary>
            /// <param name="eqn">The equation in question.</param>
            public void IncrementSigRef(NorleNo.Common.Db.DeviceDb.Arch.CyEqn eqn)
            {
                // A null equation counts as having no product terms, so absent reset, preset or
                // clock equations can be passed directly.
                if (eqn == null) return;
                int count = eqn.PtermCount;
                for (int i = 0; i < count; ++i)
                {
                    CyPterm pt = eqn.GetPterm(i);
                    this.IncrementSigRef(pt);
                }
            }
            /// <summary>
            /// Decrement the reference count of all signals
            /// in an equation.
            /// </summary>
            /// <param name="eqn">The equation in question.</param>
            public void DecrementSigRef(NorleNo.Common.Db.DeviceDb.Arch.CyEqn eqn)
            {
                if (eqn == null) return;
                int count = eqn.PtermCount;
                for (int i = 0; i < count; ++i)
                {
                    CyPterm pt = eqn.GetPterm(i);
                    this.DecrementSigRef(pt);
                }
            }
        }
        /// <summary>
        /// This class is simply a simple container for an equation and a polarity.
        /// </summary>
        private class CyEqnPolPair
        {
            /// <summary>
            /// Construct a 'nulled' pair.
            /// </summary>
            public CyEqnPolPair() { }
            /// <summary>
            /// Construct an initialized pair.
            /// </summary>
            /// <param name="eqn">the equation.</param>
            /// <param name="pol">the polarity.</param>
            public CyEqnPolPair(NorleNo.Common.Db.DeviceDb.Arch.CyEqn eqn, NorleNo.Common.Db.DeviceDb.Arch.CyPolarity pol)
            {
                // Fields are public and left unset by the empty constructor, so a nulled pair
                // holds a null equation.
                m_pEqn = eqn;
                m_bPol = pol;
            }
            /// <summary>The equation. </summary>
            public NorleNo.Common.Db.DeviceDb.Arch.CyEqn m_pEqn;
            /// <summary>The polarity.</summary>
            public NorleNo.Common.Db.DeviceDb.Arch.CyPolarity m_bPol;
        }

        /// <summary>
        /// The list of equation types that can reference clocks.
        /// </summary>
        private enum EqnType : int { EqnReset = 0, EqnPreset, EqnClk, EqnCpt0, EqnCpt1, EqnMain, EqnMax };

        /// <summary>
        /// A class that encapsulates the result of "getRoutedClock".
        /// </summary>
        private class CalroLiaRoutedClockResult
        {
            /// <summary>
            /// Construct a a routed clock result.
            /// </summary>
            /// <param name="clk">The clock route.</param>
            /// <param name="en">The enable route.</param>
            /// <param name="extUsed">External Clock used?</param>
            public CalroLiaRoutedClockResult(NorleNo.Common.Db.DeviceDb.Arch.CySignal clk,
                                          NorleNo.Common.Db.DeviceDb.Arch.CySignal en,
                                          bool extUsed)
            {
                m_clock = clk;
                m_enable = en;
                m_extClkUsed = extUsed;
            }

            /// <summary>
            /// The clock signal (after route).
            /// </summary>
            public NorleNo.Common.Db.DeviceDb.Arch.CySignal Clock { get { return m_clock; } }

            /// <summary>
            /// The routed enable signal (after route).
            /// </summary>
            public NorleNo.Common.Db.DeviceDb.Arch.CySignal Enable { get { return m_enable; } }

            /// <summary>
            /// Is the clock is routed to the clock-input register?
            /// </summary>
            public bool ExtClkUsed { get { return m_extClkUsed; } }

            #region Private data.
            private NorleNo.Common.Db.DeviceDb.Arch.CySignal m_clock;
            private NorleNo.Common.Db.DeviceDb.Arch.CySignal m_enable;
            private bool m_extClkUsed;

            // Used to identify routed clock reports.
            internal static string ClockLabel = "Routed Clock: ";
            internal static string EffClockLabel = "Effective Clock: ";
            internal static string EnableLabel = "Enable Signal: ";
            #endregion
        }
    }

    /// <summary>
    /// The mapper uses this class to track polarity
    /// vectors during absorption.
    /// </summary>
    internal class CyMapAbsorbData
    {
        /// <summary>Construct an uninitialized object.</summary>
        public CyMapAbsorbData() { }
        /// <summary>
        /// Construct an initialized object.
        /// </summary>
        /// <param name="eqn">the wrapped equation.</param>
        /// <param name="pol">the polarity.</param>
        public CyMapAbsorbData(NorleNo.Common.Db.DeviceDb.Arch.CyEqn eqn, NorleNo.Common.Db.DeviceDb.Arch.CyPolarity pol)
        {
            m_eqn = eqn;
            m_pol = pol;
        }
        /// <summary>
        /// Construct a duplicate object.
        /// </summary>
        /// <param name="other">the object to duplicate</param>
        public CyMapAbsorbData(CyMapAbsorbData other)
        {
            // Copies the references only; both objects then share the same equation.
            m_eqn = other.m_eqn;
            m_pol = other.m_pol;
        }

        /// <summary>
        /// The polarity of the equation.  This value does
        /// not reflect 'incorporation' of the polarity.
        /// </summary>
        public NorleNo.Common.Db.DeviceDb.Arch.CyPolarity Polarity { get { return m_pol; } }
        /// <summary>
        /// The equation.  Since equations cannot now
        /// represent a negation directly, the polarity
        /// is duplicated as needed.
        /// </summary>
        public NorleNo.Common.Db.DeviceDb.Arch.CyEqn Eqn { get { return m_eqn; } }
        /// <summary>
        /// Initialize this object.
        /// </summary>
        /// <param name="eqn">the equation</param>
        /// <param name="pol">the polarity</param>
        public void Init(NorleNo.Common.Db.DeviceDb.Arch.CyEqn eqn, NorleNo.Common.Db.DeviceDb.Arch.CyPolarity pol)
        {
            // Lets one object be reused instead of creating a new one for each equation.
            m_eqn = eqn; m_pol = pol;
        }

        #region Private data

        /// <summary>The polarity of the equation.</summary>
        protected NorleNo.Common.Db.DeviceDb.Arch.CyPolarity m_pol;
        /// <summary>The equation.</summary>
        protected NorleNo.Common.Db.DeviceDb.Arch.CyEqn m_eqn;

        #endregion
    }
}
