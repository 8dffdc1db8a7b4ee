// Written from its callers (absent from the first commit): the logic equations of macrocells and
// UDB inputs, as sums of product terms over signals (each signal used as it is or inverted).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.DeviceDb.Arch
{
    /// <summary>How a logic block is enabled (callers use several names for each way).</summary>
    public enum CyEnableType
    {
        NONE,
        ALWAYS,
        LEVEL,
        POSITIVE_EDGE,
        SYNC,
        Level = LEVEL, Static = LEVEL, SIGNAL = LEVEL, ClockEnable = LEVEL, CLOCK_EN = LEVEL,
        ONE = ALWAYS, TRUE = ALWAYS, GLOBAL = ALWAYS,
        POSEDGE = POSITIVE_EDGE, PULSE = POSITIVE_EDGE, SINGLE = POSITIVE_EDGE, Dynamic = POSITIVE_EDGE,
    }

    /// <summary>A product term: the AND of signals, each as it is or inverted. An empty term is one.</summary>
    [CySerializable]
    public class CyPterm
    {
        private readonly List<KeyValuePair<CySignal, CyPolarity>> m_literals = new List<KeyValuePair<CySignal, CyPolarity>>();

        internal CyPterm(CyPtermMgr mgr) { PtermMgr = mgr; }
        internal CyPterm(CyPtermMgr mgr, CyPterm other) : this(mgr) { m_literals.AddRange(other.m_literals); }
        protected CyPterm(CyArchiver ar) { }

        public CyPtermMgr PtermMgr { get; private set; }
        /// <summary>A frozen term is complete and may be shared by equations.</summary>
        public bool IsFrozen { get; private set; }
        public int LiteralCount { get { return m_literals.Count; } }
        public IList<CySignal> Signals { get { return m_literals.Select(l => l.Key).ToList(); } }
        /// <summary>For each signal, in the order of Signals: true when it is used as it is (not inverted).</summary>
        public CyVector<bool> OnBits { get { return new CyVector<bool>(m_literals.Select(l => l.Value != CyPolarity.NEGATIVE)); } }
        /// <summary>The place of the signal in Signals (-1 when the term does not hold it).</summary>
        public int IndexOf(CySignal sig) { return m_literals.FindIndex(l => l.Key == sig); }
        public bool IsOne { get { return m_literals.Count == 0; } }
        /// <summary>A term that holds a signal both as it is and inverted is always zero; a term read
        /// back from a bitstream is marked so (and used or not) as its bits say.</summary>
        public bool IsZero
        {
            get { return m_isZero ?? m_literals.Any(l => m_literals.Any(o => o.Key == l.Key && o.Value != l.Value)); }
            set { m_isZero = value; }
        }
        public bool IsUsed { get { return m_isUsed ?? !IsZero; } set { m_isUsed = value; } }
        private bool? m_isZero, m_isUsed;

        public bool Exists(CySignal sig) { return m_literals.Any(l => l.Key == sig); }

        /// <summary>Whether the term holds the signal; its polarity is then set.</summary>
        public bool Exists(CySignal sig, ref CyPolarity pol)
        {
            if (!Exists(sig))
                return false;
            pol = GetPolarity(sig);
            return true;
        }

        public CyPolarity GetPolarity(CySignal sig) { return m_literals.First(l => l.Key == sig).Value; }

        /// <summary>The term's signals, each once, in no given order (see CyEqn.GatherSignals for the flags).</summary>
        public void GatherUnorderedSignals(ICollection<CySignal> signals, bool routeableOnly, bool skipConstants)
        {
            foreach (CySignal sig in m_literals.Select(l => l.Key))
                if (!(routeableOnly && sig.IsGlobalClock && !sig.IsAnalogClock) && !(skipConstants && sig.IsConstant) &&
                    !signals.Contains(sig))
                    signals.Add(sig);
        }

        public void Insert(CySignal sig, CyPolarity pol)
        {
            if (IsFrozen)
                throw new InvalidOperationException("A frozen product term cannot change.");
            if (!m_literals.Any(l => l.Key == sig && l.Value == pol))
                m_literals.Add(new KeyValuePair<CySignal, CyPolarity>(sig, pol));
        }

        public CyPterm Freeze()
        {
            IsFrozen = true;
            return this;
        }

        internal CyPterm Replace(CySignal from, CySignal to)
        {
            CyPterm copy = new CyPterm(PtermMgr);
            foreach (KeyValuePair<CySignal, CyPolarity> l in m_literals)
                copy.Insert(l.Key == from ? to : l.Key, l.Value);
            return copy.Freeze();
        }

        public bool IsEqual(CyPterm other)
        {
            return other.m_literals.Count == m_literals.Count && m_literals.All(l => other.m_literals.Contains(l));
        }

        public void PrintSingleLine(TextWriter dst) { dst.Write(ToString()); }

        public override string ToString()
        {
            if (IsOne)
                return "1";
            return string.Join(" * ", m_literals.Select(l => (l.Value == CyPolarity.NEGATIVE ? "!" : "") + l.Key.Name));
        }
    }

    /// <summary>Makes the product terms of a design.</summary>
    [CySerializable]
    public class CyPtermMgr
    {
        public CyPtermMgr() { }
        protected CyPtermMgr(CyArchiver ar) { }

        public CyPterm Create() { return new CyPterm(this); }
        public CyPterm Create(int maxVariables) { return new CyPterm(this); }

        /// <summary>A new term with the literals of another (not its marks).</summary>
        public CyPterm Create(CyPterm other) { return new CyPterm(this, other); }

        public CyPterm CreatePterm(CySignal sig) { return CreatePterm(sig, CyPolarity.POSITIVE); }

        public CyPterm CreatePterm(CySignal sig, CyPolarity pol)
        {
            CyPterm pterm = new CyPterm(this);
            pterm.Insert(sig, pol);
            return pterm.Freeze();
        }
    }

    /// <summary>An equation: the OR of product terms. No term is zero; an empty term is one.</summary>
    [CySerializable]
    public class CyEqn
    {
        private readonly List<CyPterm> m_pterms = new List<CyPterm>();

        internal CyEqn(CyEqnMgr mgr) { EqnMgr = mgr; }
        protected CyEqn(CyArchiver ar) { }

        public CyEqnMgr EqnMgr { get; private set; }
        public CyVector<CyPterm> Pterms { get { return new CyVector<CyPterm>(m_pterms); } }
        public int PtermCount { get { return m_pterms.Count; } }
        public CyPterm GetPterm(int index) { return m_pterms[index]; }

        public bool IsZero { get { return m_pterms.Count == 0 || m_pterms.All(p => p.IsZero); } }
        public bool IsOne { get { return m_pterms.Any(p => p.IsOne); } }
        public bool IsConstant { get { return IsZero || IsOne; } }

        /// <summary>The signal the equation is, when it is a single signal (its polarity set), else null.</summary>
        public CySignal IsWire(ref CyPolarity pol)
        {
            if (m_pterms.Count != 1 || m_pterms[0].LiteralCount != 1)
                return null;
            CySignal sig = m_pterms[0].Signals.First();
            pol = m_pterms[0].GetPolarity(sig);
            return sig;
        }

        public bool Exists(CySignal sig) { return m_pterms.Any(p => p.Exists(sig)); }

        /// <summary>The cells that use the equation (its users count it; none do yet).</summary>
        public int UserCount { get; set; }

        /// <summary>
        /// Whether one product term gives the equation: it has at most one term (positive), or it is an OR
        /// of single signals, whose inverse is one term (negative: see TrivialInvert).
        /// </summary>
        public bool CanBeSinglePt(out CyPolarity pol)
        {
            pol = CyPolarity.POSITIVE;
            if (m_pterms.Count <= 1)
                return true;
            if (m_pterms.All(p => p.LiteralCount == 1))
            {
                pol = CyPolarity.NEGATIVE;
                return true;
            }
            return false;
        }

        /// <summary>The inverse of an OR of single signals: one term, the AND of each signal inverted.</summary>
        public CyEqn TrivialInvert()
        {
            CyPterm pterm = EqnMgr.PtermMgr.Create();
            foreach (CyPterm p in m_pterms)
            {
                CySignal sig = p.Signals.Single();
                pterm.Insert(sig, p.GetPolarity(sig) == CyPolarity.NEGATIVE ? CyPolarity.POSITIVE : CyPolarity.NEGATIVE);
            }
            return EqnMgr.CreateEqn(pterm.Freeze());
        }

        /// <summary>The AND of two equations: each term of one with each term of the other.</summary>
        public static CyEqn And(CyEqn a, CyEqn b)
        {
            CyEqn result = a.EqnMgr.Create();
            foreach (CyPterm pa in a.m_pterms)
                foreach (CyPterm pb in b.m_pterms)
                {
                    CyPterm pterm = a.EqnMgr.PtermMgr.Create(pa);
                    foreach (CySignal sig in pb.Signals)
                        pterm.Insert(sig, pb.GetPolarity(sig));
                    result.Insert(pterm);
                }
            return result;
        }

        /// <summary>Adds a term (a term that is always zero adds nothing, nor does one already there).</summary>
        public void Insert(CyPterm pterm)
        {
            if (pterm.IsZero || m_pterms.Any(p => p.IsEqual(pterm)))
                return;
            m_pterms.Add(pterm.Freeze());
        }

        public void GatherSignals(ICollection<CySignal> signals)
        {
            foreach (CySignal sig in m_pterms.SelectMany(p => p.Signals))
                if (!signals.Contains(sig))
                    signals.Add(sig);
        }

        /// <summary>The equation's signals; routeableOnly leaves out the global digital clocks (they reach
        /// a cell on their own lines), skipConstants the constant signals.</summary>
        public void GatherSignals(ICollection<CySignal> signals, bool routeableOnly, bool skipConstants)
        {
            foreach (CySignal sig in m_pterms.SelectMany(p => p.Signals))
                if (!(routeableOnly && sig.IsGlobalClock && !sig.IsAnalogClock) && !(skipConstants && sig.IsConstant) &&
                    !signals.Contains(sig))
                    signals.Add(sig);
        }

        public void ReplaceSignal(CySignal from, CySignal to)
        {
            for (int i = 0; i < m_pterms.Count; i++)
                if (m_pterms[i].Exists(from))
                    m_pterms[i] = m_pterms[i].Replace(from, to);
        }

        /// <summary>Whether two equations are equal (two missing ones are).</summary>
        public static bool IsEqual(CyEqn a, CyEqn b)
        {
            return a == null ? b == null : b != null && a.IsEqual(b);
        }

        public bool IsEqual(CyEqn other)
        {
            return other.PtermCount == PtermCount && m_pterms.All(p => other.m_pterms.Any(o => o.IsEqual(p)));
        }

        public void Print(TextWriter dst) { dst.Write(ToString()); }
        public void PrintUser(TextWriter dst) { dst.Write(ToString()); }
        /// <summary>The equation on a line of its own, at the style's indent.</summary>
        public void Print(TextWriter dst, CyPrintStyle style) { style.PrintIndent(dst); dst.WriteLine(ToString()); }
        public void PrintUser(TextWriter dst, CyPrintStyle style) { Print(dst, style); }
        public string Display { get { return ToString(); } }

        public override string ToString()
        {
            if (IsZero)
                return "0";
            return string.Join(" + ", m_pterms.Select(p => "(" + p + ")"));
        }
    }

    /// <summary>Makes the equations of a design; One is the equation that is always true.</summary>
    [CySerializable]
    public class CyEqnMgr
    {
        public CyEqnMgr()
        {
            PtermMgr = new CyPtermMgr();
            One = Create();
            One.Insert(PtermMgr.Create().Freeze());
            Zero = Create();
        }
        protected CyEqnMgr(CyArchiver ar) { }

        public CyPtermMgr PtermMgr { get; private set; }
        public CyEqn One { get; private set; }
        public CyEqn Zero { get; private set; }

        public CyEqn Create() { return new CyEqn(this); }
        public CyEqn Create(int ptermCount) { return new CyEqn(this); }

        public CyEqn Create(CyEqn source)
        {
            CyEqn eqn = new CyEqn(this);
            if (source != null)
                foreach (CyPterm p in source.Pterms)
                    eqn.Insert(p);
            return eqn;
        }

        public CyEqn CreateEqn(CyPterm pterm)
        {
            CyEqn eqn = new CyEqn(this);
            eqn.Insert(pterm);
            return eqn;
        }

        public CyEqn CreateEqn(CySignal sig) { return CreateEqn(PtermMgr.CreatePterm(sig)); }
        public CyEqn CreateEqn(CySignal sig, CyPolarity pol) { return CreateEqn(PtermMgr.CreatePterm(sig, pol)); }

        public void Destroy(CyEqn eqn) { }
        public void CleanUp() { }
        public void CleanUpIfNeeded() { }
    }

    /// <summary>The single-signal test of an equation for callers that take the polarity out.</summary>
    public static class CyEqnExtensions
    {
        public static bool IsPositivePol(this CyPolarity polarity) { return CyArchBasic.IsPositivePol(polarity); }

        public static CySignal IsWire(this CyEqn eqn, out CyPolarity pol)
        {
            pol = CyPolarity.POSITIVE;
            return eqn.IsWire(ref pol);
        }
    }
}
