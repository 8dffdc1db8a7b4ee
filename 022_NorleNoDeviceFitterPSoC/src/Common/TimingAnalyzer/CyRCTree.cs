/*
 * Builds a tree of resistor and capacitor elements bottom-up and bounds, for each marked output,
 * the time a step at the root takes to reach a fraction vt of its final value. Leaves are
 * capacitors, resistors, uniform RC lines and output markers. Composite nodes do one of four
 * things: join two one-port loads in parallel, cascade two two-ports, end a two-port with a load
 * or an open port, or wrap a one-port as a two-port. Each constructor sums its children's totals
 * and gathers their output records, adjusting them for the resistance and capacitance now around
 * them. A composite child's records are moved and its dictionary emptied, so reusing it elsewhere
 * contributes no outputs; leaf records are copied, so leaves can be reused.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    /// <summary>
    /// Per-output record: Rii is the series resistance from the root to the output, Tdi sums each
    /// capacitance times the resistance it shares with this output's path, TriRii holds Tri times
    /// Rii, and R2i is the resistance this output shares with the path to port 2 while it lies
    /// inside a two-port.
    /// </summary>
    internal class CyRCTreeOutput
    {
        public String Id { get; set; }
        public Object Data { get; set; }
        public double Rii { get; set; }
        public double Tdi { get; set; }
        public double TriRii { get; set; }
        public double R2i { get; set; }

        public CyRCTreeOutput()
        {
        }

        /// <summary>
        /// Copies every field so a parent can adjust a leaf's record without changing the leaf;
        /// Data is shared by reference.
        /// </summary>
        public CyRCTreeOutput(CyRCTreeOutput other)
        {
            Id = other.Id;
            Data = other.Data;
            Rii = other.Rii;
            Tdi = other.Tdi;
            TriRii = other.TriRii;
            R2i = other.R2i;
        }
    }

    /// <summary>
    /// Ct is total capacitance and Tp sums each capacitance times its resistance from the root;
    /// R22, Td2 and Tr2R22 describe the path to port 2 and stay 0 for one-ports.
    /// </summary>
    internal abstract class CyRCTreeNode
    {
        public double Ct { get; protected set; }
        public double Tp { get; protected set; }

        public double R22 { get; protected set; }
        public double Td2 { get; protected set; }
        public double Tr2R22 { get; protected set; }

        public IDictionary<string, CyRCTreeOutput> Outputs { get; private set; }

        public virtual int NumChildren { get { return 0; } }
        public bool IsLeaf { get { return NumChildren == 0; } }

        public CyRCTreeNode A { get; protected set; }
        public CyRCTreeNode B { get; protected set; }

        public abstract int NumPorts { get; }

        protected CyRCTreeNode()
        {
            Outputs = new Dictionary<string, CyRCTreeOutput>();
        }

        public abstract string Print();

        /// <summary>
        /// Both outputs stay NaN when vt is outside 0..1 or the id is unknown. Otherwise each bound
        /// uses a logarithmic form above a crossover vt and a linear form below it. Example: URC(r
        /// 2, c 3) ended by an output gives Tp 3, Tdi 3, Rii 2 and TriRii 4, so Tri is 2; at vt 0.5
        /// the min is 1 + 2 ln(4/3) ≈ 1.58 and the max is 1 + 3 ln 2 ≈ 3.08.
        /// </summary>
        public void GetDelay(string outputId, double vt, out double minDelay, out double maxDelay)
        {
            minDelay = double.NaN;
            maxDelay = double.NaN;

            if (vt < 0.0 || vt > 1.0)
                return;

            CyRCTreeOutput orc;
            if (!Outputs.TryGetValue(outputId, out orc))
                return;

            var Tri = orc.TriRii / orc.Rii;
            if (vt >= 1.0 - Tri / Tp)
                minDelay = orc.Tdi - Tri + Tri * Math.Log(Tri / (Tp * (1.0 - vt)));
            else
                minDelay = orc.Tdi - Tp * (1.0 - vt);

            if (vt >= 1.0 - orc.Tdi / Tp)
                maxDelay = Tp - Tri + Tp * Math.Log(orc.Tdi / (Tp * (1.0 - vt)));
            else
                maxDelay = orc.Tdi / (1.0 - vt) - Tri;
        }

        /// <summary>
        /// Unlike GetDelay, this clamps vt into 0..1 rather than returning NaN, and it lazily
        /// yields the upper bound for each output record.
        /// </summary>
        public IEnumerable<KeyValuePair<CyRCTreeOutput, double>> GetMaxDelays(double vt)
        {
            vt = Math.Max(vt, 0.0);
            vt = Math.Min(vt, 1.0);
            foreach (var o in Outputs.Values)
            {
                var Tri = o.TriRii / o.Rii;

                double maxDelay;
                if (vt >= 1.0 - o.Tdi / Tp)
                    maxDelay = Tp - Tri + Tp * Math.Log(o.Tdi / (Tp * (1.0 - vt)));
                else
                    maxDelay = o.Tdi / (1.0 - vt) - Tri;
                yield return new KeyValuePair<CyRCTreeOutput, double>(o, maxDelay);
            }
        }

        /// <summary>
        /// Clamps vt as GetMaxDelays does and yields the lower bound per output, using the same
        /// formula as GetDelay.
        /// </summary>
        public IEnumerable<KeyValuePair<CyRCTreeOutput, double>> GetMinDelays(double vt)
        {
            vt = Math.Max(vt, 0.0);
            vt = Math.Min(vt, 1.0);
            foreach (var o in Outputs.Values)
            {
                var Tri = o.TriRii / o.Rii;

                double minDelay;
                if (vt >= 1.0 - Tri / Tp)
                    minDelay = o.Tdi - Tri + Tri * Math.Log(Tri / (Tp * (1.0 - vt)));
                else
                    minDelay = o.Tdi - Tp * (1.0 - vt);
                yield return new KeyValuePair<CyRCTreeOutput, double>(o, minDelay);
            }
        }
    }

    internal abstract class CyRCTreeNode1Port : CyRCTreeNode
    {
        public override int NumPorts { get { return 1; } }
        protected CyRCTreeNode1Port()
        { }
    }

    internal abstract class CyRCTreeNode2Port : CyRCTreeNode
    {
        public override int NumPorts { get { return 2; } }
        protected CyRCTreeNode2Port()
        { }
    }

    /// <summary>
    /// Lumped capacitor: only Ct is set, so Tp stays 0 and it has no outputs.
    /// </summary>
    internal class CyRCTreeNodeC : CyRCTreeNode1Port
    {
        public CyRCTreeNodeC(double c)
        {
            Ct = c;
        }

        public override string Print()
        {
            return string.Format(CultureInfo.InvariantCulture, "(C {0})", Ct);
        }
    }

    /// <summary>
    /// Ideal resistor: only R22 is set; with no capacitance, Tp, Td2 and Tr2R22 stay 0.
    /// </summary>
    internal class CyRCTreeNodeR : CyRCTreeNode2Port
    {
        public CyRCTreeNodeR(double r)
        {
            R22 = r;
        }

        public override string Print()
        {
            return string.Format(CultureInfo.InvariantCulture, "(R {0})", R22);
        }
    }

    internal class CyRCTreeNodeOut : CyRCTreeNode1Port
    {
        /// <summary>
        /// Print replaces any character outside this set with an underscore.
        /// </summary>
        private static readonly Regex m_invalidChars = new Regex(@"[^-_.+0-9A-Za-z]", RegexOptions.Compiled);

        /// <summary>
        /// The record starts with zero Rii, Tdi and TriRii; parent constructors add to them.
        /// </summary>
        public CyRCTreeNodeOut(string id)
        {
            Outputs.Add(id, new CyRCTreeOutput { Id = id });
        }

        public CyRCTreeNodeOut(string id, Object data)
        {
            Outputs.Add(id, new CyRCTreeOutput { Id = id, Data = data });
        }

        public override string Print()
        {
            // An output node holds exactly one record, so the first enumerated value is its own.
            var e = Outputs.Values.GetEnumerator();
            e.MoveNext();

            return string.Format(CultureInfo.InvariantCulture, "(OUT {0})", m_invalidChars.Replace(e.Current.Id, "_"));
        }
    }

    internal class CyRCTreeNodeURC : CyRCTreeNode2Port
    {
        /// <summary>
        /// Distributed line: its capacitance sees on average half of r, giving Tp and Td2 of rc/2
        /// and Tr2R22 of r²c/3. For r 2 and c 3 these are 3, 3 and 4.
        /// </summary>
        public CyRCTreeNodeURC(double r, double c)
        {
            Ct = c;
            Tp = r * c / 2.0;
            R22 = r;
            Td2 = r * c / 2.0;
            Tr2R22 = r * r * c / 3.0;
        }

        public override string Print()
        {
            return string.Format(CultureInfo.InvariantCulture, "(URC {0} {1})", R22, Ct);
        }
    }

    internal class CyRCTreeNodeP : CyRCTreeNode1Port
    {
        public override int NumChildren { get { return 2; } }

        /// <summary>
        /// Parallel join at one node: Ct and Tp add and records pass unchanged, since neither
        /// branch adds resistance to the other's path. Add throws on a duplicate output id.
        /// </summary>
        public CyRCTreeNodeP(CyRCTreeNode1Port a, CyRCTreeNode1Port b)
        {
            A = a;
            B = b;

            Ct = a.Ct + b.Ct;
            Tp = a.Tp + b.Tp;

            CyRCTreeOutput orc; 

            foreach (var o in a.Outputs.Values)
            {
                orc = o;
                // A leaf's record is copied so the leaf stays reusable; a composite child's record
                // is taken over, and its dictionary is emptied below.
                if (a.IsLeaf)
                {
                    orc = new CyRCTreeOutput(orc);
                }
                Outputs.Add(orc.Id, orc);
            }
            if (!a.IsLeaf)
                a.Outputs.Clear();

            foreach (var o in b.Outputs.Values)
            {
                orc = o;
                if (b.IsLeaf)
                {
                    orc = new CyRCTreeOutput(orc);
                }
                Outputs.Add(orc.Id, orc);
            }
            if (!b.IsLeaf)
                b.Outputs.Clear();
        }

        /// <summary>
        /// Folds left, so [x, y, z] becomes P(P(x, y), z); an empty list gives null, and a single
        /// child is returned as is.
        /// </summary>
        public static CyRCTreeNode1Port CombineParallel(IList<CyRCTreeNode1Port> children)
        {
            if (children.Count == 0)
                return null;

            var node = children[0];
            for (var i = 1; i < children.Count; ++i)
            {
                var other = children[i];
                node = new CyRCTreeNodeP(node, other);
            }
            return node;
        }

        public override string Print()
        {
            return string.Format(CultureInfo.InvariantCulture, "(P {0} {1})", A.Print(), B.Print());
        }
    }

    // Combines the output of a 2 port and 1 port.
    internal class CyRCTreeNodeWT : CyRCTreeNode1Port
    {
        public override int NumChildren { get { return 2; } }

        /// <summary>
        /// Loads port 2 of a with b: b's capacitance sees all of a's series resistance, adding
        /// a.R22 * b.Ct to Tp.
        /// </summary>
        public CyRCTreeNodeWT(CyRCTreeNode2Port a, CyRCTreeNode1Port b)
        {
            A = a;
            B = b;

            Ct = a.Ct + b.Ct;
            Tp = a.Tp + b.Tp + a.R22 * b.Ct;

            CyRCTreeOutput orc;    

            foreach (var o in a.Outputs.Values)
            {
                orc = o;
                if (a.IsLeaf)
                {
                    orc = new CyRCTreeOutput(orc);
                }
                // Outputs inside a see b's capacitance only through the resistance they share with
                // port 2.
                orc.Tdi += orc.R2i * b.Ct;
                orc.TriRii += orc.R2i * orc.R2i * b.Ct;
                // The result is a one-port, so there is no port 2 left to share resistance with.
                orc.R2i = 0;
                Outputs.Add(orc.Id, orc);
            }
            if (!a.IsLeaf)
                a.Outputs.Clear();

            foreach (var o in b.Outputs.Values)
            {
                orc = o;
                if (b.IsLeaf)
                {
                    orc = new CyRCTreeOutput(orc);
                }
                // Outputs in b now lie behind a's series resistance.
                orc.Rii += a.R22;
                // This uses orc.Tdi before the next line adds a's terms; swapping the two lines
                // changes the result.
                orc.TriRii += a.Tr2R22 + 2.0 * a.R22 * orc.Tdi + a.R22 * a.R22 * b.Ct;
                orc.Tdi += a.Td2 + a.R22 * b.Ct;
                orc.R2i = 0;
                Outputs.Add(orc.Id, orc);
            }
            if (!b.IsLeaf)
                b.Outputs.Clear();
        }

        public override string Print()
        {
            return string.Format(CultureInfo.InvariantCulture, "(WT {0} {1})", A.Print(), B.Print());
        }
    }

    // Combines the outputs of a single port.
    internal class CyRCTreeNodeWTO : CyRCTreeNode1Port
    {
        public override int NumChildren { get { return 1; } }

        /// <summary>
        /// Leaves port 2 open: no load is added, so the totals carry over and only R2i is reset.
        /// </summary>
        public CyRCTreeNodeWTO(CyRCTreeNode2Port a)
        {
            A = a;

            Ct = a.Ct;
            Tp = a.Tp;

            CyRCTreeOutput orc;    

            foreach (var o in a.Outputs.Values)
            {
                orc = o;
                if (a.IsLeaf)
                {
                    orc = new CyRCTreeOutput(orc);
                }
                orc.R2i = 0;
                Outputs.Add(orc.Id, orc);
            }
            if (!a.IsLeaf)
                a.Outputs.Clear();
        }

        public override string Print()
        {
            return string.Format(CultureInfo.InvariantCulture, "(WTO {0})", A.Print());
        }
    }

    internal class CyRCTreeNodeWP : CyRCTreeNode2Port
    {
        public override int NumChildren { get { return 1; } }

        /// <summary>
        /// Wraps a load as a two-port with no series resistance: R22, Td2 and Tr2R22 stay 0, so
        /// port 2 is the input node itself.
        /// </summary>
        public CyRCTreeNodeWP(CyRCTreeNode1Port a)
        {
            A = a;

            Ct = a.Ct;
            Tp = a.Tp;

            CyRCTreeOutput orc;   

            foreach (var o in a.Outputs.Values)
            {
                orc = o;
                if (a.IsLeaf)
                {
                    orc = new CyRCTreeOutput(orc);
                }
                Outputs.Add(orc.Id, orc);
            }
            if (!a.IsLeaf)
                a.Outputs.Clear();
        }

        public override string Print()
        {
            return string.Format(CultureInfo.InvariantCulture, "(WP {0})", A.Print());
        }
    }

    internal class CyRCTreeNodeWC : CyRCTreeNode2Port
    {
        public override int NumChildren { get { return 2; } }

        /// <summary>
        /// Cascades a then b: b's capacitance sees all of a's resistance, so Tp and Td2 gain a.R22
        /// * b.Ct, and the series resistances add.
        /// </summary>
        public CyRCTreeNodeWC(CyRCTreeNode2Port a, CyRCTreeNode2Port b)
        {
            A = a;
            B = b;

            Ct = a.Ct + b.Ct;
            Tp = a.Tp + b.Tp + a.R22 * b.Ct;
            R22 = a.R22 + b.R22;
            Td2 = a.Td2 + b.Td2 + a.R22 * b.Ct;
            Tr2R22 = a.Tr2R22 + b.Tr2R22 + 2.0 * a.R22 * b.Td2 + a.R22 * a.R22 * b.Ct;

            CyRCTreeOutput orc;    

            foreach (var o in a.Outputs.Values)
            {
                orc = o;
                if (a.IsLeaf)
                {
                    orc = new CyRCTreeOutput(orc);
                }
                // R2i is kept because port 2, now at b's far end, is still reached through the
                // same shared part of a.
                orc.Tdi += orc.R2i * b.Ct;
                orc.TriRii += orc.R2i * orc.R2i * b.Ct;
    
                Outputs.Add(orc.Id, orc);
            }
            if (!a.IsLeaf)
                a.Outputs.Clear();
            foreach (var o in b.Outputs.Values)
            {
                orc = o;
                if (b.IsLeaf)
                {
                    orc = new CyRCTreeOutput(orc);
                }
                // b's outputs gain a's resistance, and since a also lies on the path to port 2,
                // R2i grows by a.R22.
                orc.Rii += a.R22;
                orc.Tdi += a.R22 * b.Ct + a.Td2;
                orc.TriRii += a.Tr2R22 + 2.0 * a.R22 * b.Td2 + a.R22 * a.R22 * b.Ct;
                orc.R2i += a.R22;
                Outputs.Add(orc.Id, orc);
            }
            if (!b.IsLeaf)
                b.Outputs.Clear();
        }

        public override string Print()
        {
            return string.Format(CultureInfo.InvariantCulture, "(WC {0} {1})", A.Print(), B.Print());
        }
    }
}
