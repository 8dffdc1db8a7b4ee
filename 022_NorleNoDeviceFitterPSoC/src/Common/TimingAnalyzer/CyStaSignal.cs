/*
 * Timing-graph signal that links one source port to a set of target ports and keeps each port's
 * Signal back-reference in step with it. Instances come from the pvt_Create factories, which
 * CyStaSigMgr calls. The netlist-based constructor resolves ports through the component manager
 * and reports an internal error for any port it cannot find. Each target owns a list of graph
 * edges: AddEdge stamps this signal's name on an edge and RemoveTarget clears it, so edge data
 * shows which signal crosses it.
 */
using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.Tools;

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    /// <summary>
    /// A signal in the device graph.
    /// </summary>
    /// <remarks>
    /// The fan-in and fan-out of a signal is tracked.
    /// </remarks>
    internal class CyStaSignal : IComparable<CyStaSignal>
    {
        #region fields
        /// <summary>
        /// Backing field for Source, so the setter can update the back-references of both the old
        /// and the new port.
        /// </summary>
        private CyStaPort m_source;
        #endregion

        #region properties
        #region Name
        public string Name
        {
            get;
            private set;
        }
        #endregion
        #region Source
        /// <summary>
        /// Gets or sets thie signal's source port.
        /// </summary>
        /// <remarks>
        /// This automatically mutates the <see cref="CyStaPort.Signal"/>
        /// property of the old and new source ports.
        /// </remarks>
        public CyStaPort Source
        {
            get
            {
                return m_source;
            }
            set
            {
                // Reassigning the same port is skipped, so its back-reference is not cleared and
                // then set again.
                if (value != m_source)
                {
                    // The old source is detached before the new one is linked, so a port dropped
                    // as source no longer points at this signal.
                    if (m_source != null)
                        m_source.Signal = null;
                    m_source = value;
                    if (m_source != null)
                        m_source.Signal = this;
                }
            }
        }
        #endregion
        #region Targets
        /// <summary>
        /// A mapping from each target port to the edge that touches it.
        /// </summary>
        public IDictionary<CyStaPort, IList<CyGraphEdge<CyStaNode, CyStaEdge>>> Targets
        {
            get;
            private set;
        }
        #endregion
        #region MappedSignal
        public CySignal MappedSignal
        {
            get;
            private set;
        }
        #endregion
        #endregion

        #region constructors
        protected CyStaSignal(string name)
        {
            Name = name;
            // Targets starts empty, so AddTarget and AddEdge work on a signal built from a name
            // alone.
            Targets = new Dictionary<CyStaPort, IList<CyGraphEdge<CyStaNode, CyStaEdge>>>();
        }

        /// <summary>
        /// The name passes through fixName first, so it matches the key form CyStaSigMgr uses when
        /// it looks signals up through the same delegate.
        /// </summary>
        protected CyStaSignal(CySignal signal, CyStaCompMgr compMgr, CyStaDesign.FixNameDelegate fixName)
            : this(fixName(signal.Name))
        {
            MappedSignal = signal;

            if (signal.Source != null)
            {
                // If the lookup returns null, Source stays null and an internal error is reported
                // instead of an exception being thrown.
                Source = compMgr.LookupPort(signal.Source);
                if(Source != null)
                    Source.Signal = this;
                else
                {
                    CyApp app = CyApp.GetCurrentApp();
                    CyFitter.DsFitMsgMgr.InternalError(app.ExecutableName, "Unable to find port " + signal.Source.QualifiedName);
                }

            }
            // Unresolved targets are reported and skipped, so Targets can hold fewer ports than
            // the netlist signal.
            foreach (CyPort targetPort in signal.Targets)
            {
                CyStaPort target = compMgr.LookupPort(targetPort);
                if (target != null)
                    AddTarget(target);
                else
                {
                    CyApp app = CyApp.GetCurrentApp();
                    CyFitter.DsFitMsgMgr.InternalError(app.ExecutableName, "Unable to find port " + targetPort.QualifiedName);
                }
            }
        }
        #endregion

        #region methods

        // these wrappers are here so other assemblies only use the factory methods

        internal static CyStaSignal pvt_Create(string name)
        {
            return new CyStaSignal(name);
        }

        internal static CyStaSignal pvt_Create(CySignal signal, CyStaCompMgr compMgr, CyStaDesign.FixNameDelegate fixName)
        {
            return new CyStaSignal(signal, compMgr, fixName);
        }

        /// <summary>
        /// Add a target.
        /// </summary>
        public void AddTarget(CyStaPort port)
        {
            // Dictionary.Add throws on a port that is already a target, and by then port.Signal
            // has already been set.
            port.Signal = this;
            Targets.Add(port, new List<CyGraphEdge<CyStaNode, CyStaEdge>>());
        }

        /// <summary>
        /// Remove a target.
        /// </summary>
        public void RemoveTarget(CyStaPort port)
        {
            // The back-reference is cleared only if it still points here, so a port already moved
            // to another signal keeps its new link.
            if (port.Signal == this)
                port.Signal = null;

            IList<CyGraphEdge<CyStaNode, CyStaEdge>> edges;
            // Edges to the removed port lose their signal name; a port that is not a target is
            // ignored.
            if (Targets.TryGetValue(port, out edges))
            {
                Targets.Remove(port);
                foreach (var edge in edges)
                    edge.Data.SignalName = null;
            }
        }

        /// <summary>
        /// Associate an edge with this signal.
        /// </summary>
        public void AddEdge(CyStaPort port, CyGraphEdge<CyStaNode, CyStaEdge> edge)
        {
            IList<CyGraphEdge<CyStaNode, CyStaEdge>> edges;
            // An edge for a port that is not a registered target is ignored and keeps whatever
            // signal name it had.
            if (Targets.TryGetValue(port, out edges))
            {
                edges.Add(edge);
                edge.Data.SignalName = Name;
            }
        }

        /// <summary>
        /// Comparison for <see cref="IComparable"/>.
        /// </summary>
        public int CompareTo(CyStaSignal other)
        {
            // A null other sorts before any signal; names then compare with culture-sensitive
            // string.CompareTo.
            if (other == null)
                return 1;
            return Name.CompareTo(other.Name);
        }

        public override string ToString()
        {
            return Name;
        }
        #endregion

        internal void PrintDot(System.IO.TextWriter writer, string prefix)
        {
            foreach (var target in Targets.Keys)
            {
                // Writes one DOT edge per target, so a signal with no targets prints nothing. A
                // missing source prints an empty name, and a null Name falls back to the
                // hexadecimal hash code.
                writer.WriteLine("{0}\"{1}\" -> \"{2}\" [label=\"{3}\"];", prefix, CyStaGraph.EscapeForDot(Source != null ? Source.QualifiedName : string.Empty), CyStaGraph.EscapeForDot(target.QualifiedName),CyStaGraph.EscapeForDot( Name ?? String.Format("{0:X}", GetHashCode())));
            }
        }
    }
}
