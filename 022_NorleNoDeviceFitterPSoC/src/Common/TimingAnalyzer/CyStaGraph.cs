/*
 * Builds and queries a directed static-timing graph whose nodes are timing points and whose edges
 * carry minimum and maximum delays, on top of a generic graph object owned by this class. Factory
 * methods add plain, register, synchronizer and clock-source nodes, link ports to their nodes and
 * signals to their edges, and add virtual source or sink nodes that tie a group of nodes together.
 * Reachability, late arrivals (longest path), early arrivals (shortest path) and cycle detection
 * all index Nodes by node Id and return or use bit sets sized from Nodes.Count. The arrival and
 * predecessor fields on the nodes are shared: each analysis overwrites the values left by the one
 * before it. A Graphviz dot dump shows the visible part of the graph.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Text;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Common;

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    // Internal use      : NO
    // Base class        : NA
    // Super class       : NA
    // Service level     : L3
    // Singleton         : NO
    internal class CyStaGraph
    {
        #region Public methods/variables used from outside

        /// <summary>
        /// The same list is indexed by node Id throughout this class, so Nodes[n.Id] is expected to
        /// be n itself.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods",
            Justification = "We are simply offering an immutable read-only view on the nodes.")]
        public IList<CyGraphNode<CyStaNode, CyStaEdge>> Nodes
        {
            get
            {
                return m_graph.Nodes;
            }
        }

        public IList<CyGraphEdge<CyStaNode, CyStaEdge>> Edges
        {
            get
            {
                return m_graph.Edges;
            }
        }

        /// <summary>
        /// Receives the combinational-cycle report text; the design-only constructor sets it to
        /// TextWriter.Null, and the DetectCycles overload that takes a writer replaces it for all
        /// later calls.
        /// </summary>
        TextWriter ReportFile { get; set; }

        public CyStaDesign StaDesign
        {
            get
            {
                return m_staDesign;
            }
        }

        public CyStaCompMgr CompMgr
        {
            get
            {
                // Goes through StaDesign, so a graph built with a null design fails here and in
                // GetNodeByPort.
                return StaDesign.CompMgr;
            }
        }

        /// <summary>
        /// Used when no cycle report is wanted; report lines go to TextWriter.Null.
        /// </summary>
        public CyStaGraph(CyStaDesign design)
            : this(TextWriter.Null, design)
        {
        }

        public CyStaGraph(TextWriter reportFile, CyStaDesign design)
        {
            m_graph = new CyGraph<CyStaNode, CyStaEdge>(true);
            m_staDesign = design;
            ReportFile = reportFile;
        }

        /// <summary>
        /// Walks up the Owner chain and returns the first non-null Carrier, starting with obj
        /// itself; for example, a pin without a carrier whose owner has one yields the owner's
        /// carrier. Returns null when obj is null or no object in the chain has a carrier.
        /// </summary>
        internal static CyCarrier FindCarrier(CyLogObject obj)
        {
            CyCarrier carrier = null;
            while (obj != null)
            {
                carrier = obj.Carrier;
                if (carrier != null)
                {
                    break;
                }
                obj = obj.Owner;
            }
            return carrier;
        }

        /// <summary>
        /// Returns null when the component manager has no timing port for this port, and also when
        /// the port was never given a node by one of the factory methods that set port.Node.
        /// </summary>
        public CyGraphNode<CyStaNode, CyStaEdge> GetNodeByPort(CyPort port)
        {
            CyStaPort stapp = CompMgr.LookupPort(port);
            if (stapp == null)
            {
                return null;
            }
            return stapp.Node;
        }

        public CyGraphNode<CyStaNode, CyStaEdge> CreateNode()
        {
            CyStaNode snode = CyStaNode.Create();
            return m_graph.AddNode(snode);
        }

        public CyGraphNode<CyStaNode, CyStaEdge> CreateNode(CyStaComp comp, string extension)
        {
            CyStaNode snode = CyStaNode.Create(comp, extension);
            return m_graph.AddNode(snode);
        }

        /// <summary>
        /// Storing the node on the port is what lets GetNodeByPort find it; creating a second node
        /// for the same port replaces the link.
        /// </summary>
        public CyGraphNode<CyStaNode, CyStaEdge> CreateNode(CyStaComp comp, CyStaPort port, string extension)
        {
            CyStaNode snode = CyStaNode.Create(comp, port, extension);
            CyGraphNode<CyStaNode, CyStaEdge> gnode = m_graph.AddNode(snode);
            if (port != null)
            {
                port.Node = gnode;
            }
            return gnode;
        }

        /// <summary>
        /// Unlike the other port-taking factories, this one does not set port.Node, so the port
        /// stays linked to whatever node it had before.
        /// </summary>
        public CyGraphNode<CyStaNode, CyStaEdge> CreateNodeWithSignal(CyStaComp comp, CyStaPort port, CyStaSignal signalOverride, string extension)
        {
            CyStaNode snode = CyStaNode.Create(comp, port, signalOverride, extension);
            return m_graph.AddNode(snode);
        }

        /// <summary>
        /// Setup and hold default to zero; the clock node and inversion flag are stored on the node
        /// and shown in the dot dump as an [INV] suffix.
        /// </summary>
        public CyGraphNode<CyStaNode, CyStaEdge> CreateRegNode(
            CyStaComp comp,
            CyStaPort port,
            string extension,
            CyGraphNode<CyStaNode, CyStaEdge> clockNode,
            bool isClockInverted,
            double setup = 0.0,
            double hold = 0.0)
        {
            CyStaNode snode = CyStaNode.CreateRegNode(comp, port, extension, clockNode, isClockInverted, setup, hold);
            CyGraphNode<CyStaNode, CyStaEdge> gnode = m_graph.AddNode(snode);
            if (port != null)
            {
                port.Node = gnode;
            }
            return gnode;
        }

        public CyGraphNode<CyStaNode, CyStaEdge> CreateClockSourceNode(CyStaComp comp, CyStaPort port, ICyClockInfoQuery clockInfo, string extension)
        {
            CyStaNode snode = CyStaNode.CreateClockSourceNode(comp, port, clockInfo, extension);

            CyGraphNode<CyStaNode, CyStaEdge> gnode = m_graph.AddNode(snode);
            if (port != null)
            {
                port.Node = gnode;
            }

            return gnode;
        }

        /// <summary>
        /// A single delay is used for both the early and the late bound.
        /// </summary>
        public CyGraphEdge<CyStaNode, CyStaEdge> CreateEdge(CyGraphNode<CyStaNode, CyStaEdge> source, CyGraphNode<CyStaNode, CyStaEdge> sink, double intrinsicDelay)
        {
            return CreateEdge(source, sink, intrinsicDelay, intrinsicDelay);
        }

        public CyGraphEdge<CyStaNode, CyStaEdge> CreateEdge(CyGraphNode<CyStaNode, CyStaEdge> source, CyGraphNode<CyStaNode, CyStaEdge> sink, CyStaDelay intrinsicDelay)
        {
            return CreateEdge(source, sink, intrinsicDelay.Early, intrinsicDelay.Late);
        }

        public CyGraphEdge<CyStaNode, CyStaEdge> CreateEdge(CyGraphNode<CyStaNode, CyStaEdge> source, CyGraphNode<CyStaNode, CyStaEdge> sink, double minDelay, double maxDelay)
        {
            var e = new CyStaEdge(minDelay, maxDelay);
            return m_graph.AddEdge(e, source, sink);
        }

        public CyGraphEdge<CyStaNode, CyStaEdge> CreateEdge(CyGraphNode<CyStaNode, CyStaEdge> source, CyGraphNode<CyStaNode, CyStaEdge> sink, double intrinsicDelay, CyStaPort target)
        {
            return CreateEdge(source, sink, intrinsicDelay, intrinsicDelay, target);
        }

        public CyGraphEdge<CyStaNode, CyStaEdge> CreateEdge(CyGraphNode<CyStaNode, CyStaEdge> source, CyGraphNode<CyStaNode, CyStaEdge> sink, CyStaDelay intrinsicDelay, CyStaPort target)
        {
            return CreateEdge(source, sink, intrinsicDelay.Early, intrinsicDelay.Late, target);
        }

        /// <summary>
        /// With a target, the edge records the target signal's name and is registered with that
        /// signal, so target.Signal must be set. Without one, the edge has no signal name, and
        /// FormatEdge colours it by its source instead.
        /// </summary>
        public CyGraphEdge<CyStaNode, CyStaEdge> CreateEdge(CyGraphNode<CyStaNode, CyStaEdge> source, CyGraphNode<CyStaNode, CyStaEdge> sink, double minDelay, double maxDelay, CyStaPort target)
        {
            if (target != null)
            {
                CyStaEdge e = new CyStaEdge(minDelay, maxDelay, target.Signal.Name);
                CyGraphEdge<CyStaNode, CyStaEdge> edge = m_graph.AddEdge(e, source, sink);
                target.Signal.AddEdge(target, edge);
                return edge;
            }
            return CreateEdge(source, sink, minDelay, maxDelay);
        }

        /// <summary>
        /// Adds a virtual node with a zero-delay edge to every node that already has the given
        /// kind, so later searches can start from one node instead of many.
        /// </summary>
        public CyGraphNode<CyStaNode, CyStaEdge> CreateKindSource(CyStaNodeKind kind)
        {
            CyGraphNode<CyStaNode, CyStaEdge> node = CreateNode();
            node.Data.Extension = "SOURCE";
            node.Data.Kind = CyStaNodeKind.VIRTUAL;
            // Nodes.Count already includes the new node, and CreateEdge adds no nodes, so the
            // bound stays fixed during the scan.
            for (int i = 0; i < Nodes.Count; ++i)
            {
                if (Nodes[i].Data.Kind == kind)
                {
                    CreateEdge(node, Nodes[i], 0.0);
                }
            }
            return node;
        }

        /// <summary>
        /// Mirror of CreateKindSource: every node of the kind gets a zero-delay edge into one new
        /// virtual node.
        /// </summary>
        public CyGraphNode<CyStaNode, CyStaEdge> CreateKindSink(CyStaNodeKind kind)
        {
            CyGraphNode<CyStaNode, CyStaEdge> node = CreateNode();
            node.Data.Extension = "SINK";
            node.Data.Kind = CyStaNodeKind.VIRTUAL;
            for (int i = 0; i < Nodes.Count; ++i)
            {
                if (Nodes[i].Data.Kind == kind)
                {
                    CreateEdge(Nodes[i], node, 0.0);
                }
            }
            return node;
        }

        /// <summary>
        /// Ids outside the current node range are skipped without error; an id that appears twice
        /// yields two parallel edges.
        /// </summary>
        public CyGraphNode<CyStaNode, CyStaEdge> CreateSetSource(IEnumerable<int> set)
        {
            CyGraphNode<CyStaNode, CyStaEdge> node = CreateNode();
            node.Data.Extension = "SOURCE";
            node.Data.Kind = CyStaNodeKind.VIRTUAL;
            foreach (int id in set)
            {
                if (0 <= id && id < Nodes.Count)
                {
                    CreateEdge(node, Nodes[id], 0.0);
                }
            }
            return node;
        }

        /// <summary>
        /// Same filtering as CreateSetSource, with the edges pointing into the new virtual node.
        /// </summary>
        public CyGraphNode<CyStaNode, CyStaEdge> CreateSetSink(IEnumerable<int> set)
        {
            CyGraphNode<CyStaNode, CyStaEdge> node = CreateNode();
            node.Data.Extension = "SINK";
            node.Data.Kind = CyStaNodeKind.VIRTUAL;
            foreach (int id in set)
            {
                if (0 <= id && id < Nodes.Count)
                {
                    CreateEdge(Nodes[id], node, 0.0);
                }
            }
            return node;
        }

        internal void CreateRegister(
            CyStaComp comp,
            string ext,
            double clkToOut,
            CyGraphNode<CyStaNode, CyStaEdge> clock,
            double setup,
            double hold,
            out CyGraphNode<CyStaNode, CyStaEdge> d,
            out CyGraphNode<CyStaNode, CyStaEdge> q)
        {
            // The single delay is wrapped in a CyStaDelay, which is then passed to the other
            // overload.
            CreateRegister(comp, ext, new CyStaDelay(clkToOut), clock, setup, hold, out d, out q);
        }

        /// <summary>
        /// Makes a pair of portless nodes sharing one clock; for example, ext "r0" yields
        /// extensions ".r0d" and ".r0q". Only q gets an edge, from the clock with the clock-to-out
        /// delay; there is no d-to-q edge, so data paths end at d and start again at q. Setup and
        /// hold are stored only on d.
        /// </summary>
        internal void CreateRegister(
            CyStaComp comp,
            string ext,
            CyStaDelay clkToOut,
            CyGraphNode<CyStaNode, CyStaEdge> clock,
            double setup,
            double hold,
            out CyGraphNode<CyStaNode, CyStaEdge> d,
            out CyGraphNode<CyStaNode, CyStaEdge> q)
        {
            d = CreateRegNode(comp, null, '.' + ext + 'd', clock, false, setup, hold);
            d.Data.Kind = CyStaNodeKind.REGD;
            q = CreateRegNode(comp, null, '.' + ext + 'q', clock, false, 0.0, 0.0);
            q.Data.Kind = CyStaNodeKind.REGQ;
            CreateEdge(clock, q, clkToOut);
        }

        internal void CreateSync(
            CyStaComp comp,
            string ext,
            double clkToOut,
            CyGraphNode<CyStaNode, CyStaEdge> clock,
            out CyGraphNode<CyStaNode, CyStaEdge> d,
            out CyGraphNode<CyStaNode, CyStaEdge> q)
        {
            CreateSync(comp, ext, new CyStaDelay(clkToOut), clock, out d, out q);
        }

        internal void CreateSync(
            CyStaComp comp,
            string ext,
            CyStaDelay clkToOut,
            CyGraphNode<CyStaNode, CyStaEdge> clock,
            out CyGraphNode<CyStaNode, CyStaEdge> d,
            out CyGraphNode<CyStaNode, CyStaEdge> q)
        {
            // A synchronizer is a register with zero setup and hold whose d node is relabelled
            // SYNC after CreateRegister has marked it REGD.
            CreateRegister(comp, ext, clkToOut, clock, 0.0, 0.0, out d, out q);
            d.Data.Kind = CyStaNodeKind.SYNC;
        }

        /// <summary>
        /// The set is sized to the node count at the time of the call, so nodes added afterwards
        /// fall outside it.
        /// </summary>
        public CyBitSet GetNodeSet(bool allOrNone)
        {
            CyBitSet set = new CyBitSet(Nodes.Count);
            if (allOrNone)
            {
                for (int i = 0; i < Nodes.Count; ++i)
                {
                    set[i] = true;
                }
            }
            return set;
        }

        /// <summary>
        /// The predicate is called once for each node, in Id order.
        /// </summary>
        public CyBitSet GetNodeSet(Predicate<CyGraphNode<CyStaNode, CyStaEdge>> predicate)
        {
            CyBitSet set = new CyBitSet(Nodes.Count);
            for (int i = 0; i < Nodes.Count; ++i)
            {
                set[i] = predicate(Nodes[i]);
            }
            return set;
        }

        public CyBitSet ComputeFanin(CyGraphNode<CyStaNode, CyStaEdge> sink, bool throughClocks)
        {
            IList<CyGraphNode<CyStaNode, CyStaEdge>> sinks = new List<CyGraphNode<CyStaNode, CyStaEdge>>();
            sinks.Add(sink);
            return ComputeFanin(sinks, throughClocks);
        }

        /// <summary>
        /// Breadth-first walk backwards over in-edges, returning every node that can reach any of
        /// the sinks. A start node is marked only if a cycle leads back to it. Each node is queued
        /// at most once after it is marked, so the walk ends even on cyclic graphs.
        /// </summary>
        public CyBitSet ComputeFanin(IEnumerable<CyGraphNode<CyStaNode, CyStaEdge>> sinks, bool throughClocks)
        {
            CyBitSet active = new CyBitSet(Nodes.Count);
            Queue<int> work = new Queue<int>();
            foreach (CyGraphNode<CyStaNode, CyStaEdge> node in sinks)
            {
                work.Enqueue(node.Id);
            }
            while (work.Count != 0)
            {
                int node = work.Dequeue();
                foreach (CyGraphEdge<CyStaNode, CyStaEdge> edge in Nodes[node].InEdges)
                {
                    // A clock-to-register-output edge is not followed unless throughClocks is set,
                    // so the fanin of a q node stops at its data and does not spread into the
                    // clock tree.
                    if (Nodes[node].Data.Kind == CyStaNodeKind.REGQ && edge.Source.Data.Kind == CyStaNodeKind.CLK && !throughClocks)
                    {
                        continue;
                    }
                    int id = edge.Source.Id;
                    if (!active[id])
                    {
                        active[id] = true;
                        work.Enqueue(id);
                    }
                }
            }
            return active;
        }

        public CyBitSet ComputeFanout(CyGraphNode<CyStaNode, CyStaEdge> source, bool throughClocks)
        {
            IList<CyGraphNode<CyStaNode, CyStaEdge>> sources = new List<CyGraphNode<CyStaNode, CyStaEdge>>();
            sources.Add(source);
            return ComputeFanout(sources, throughClocks);
        }

        /// <summary>
        /// Forward breadth-first walk over out-edges. When throughClocks is false, CLK nodes are
        /// still marked when reached but are never expanded, including a CLK node given as a start
        /// node.
        /// </summary>
        public CyBitSet ComputeFanout(IEnumerable<CyGraphNode<CyStaNode, CyStaEdge>> sources, bool throughClocks)
        {
            CyBitSet active = new CyBitSet(Nodes.Count);
            Queue<int> work = new Queue<int>();
            foreach (CyGraphNode<CyStaNode, CyStaEdge> node in sources)
            {
                work.Enqueue(node.Id);
            }
            while (work.Count != 0)
            {
                int node = work.Dequeue();
                if (Nodes[node].Data.Kind == CyStaNodeKind.CLK && !throughClocks)
                {
                    continue;
                }
                foreach (CyGraphEdge<CyStaNode, CyStaEdge> edge in Nodes[node].OutEdges)
                {
                    int id = edge.Sink.Id;
                    if (!active[id])
                    {
                        active[id] = true;
                        work.Enqueue(id);
                    }
                }
            }
            return active;
        }

        /// <summary>
        /// Resets only the nodes in nodeSet and then finds the latest arrival from source, starting
        /// at 0.0. Nodes outside the set keep the values left by any earlier analysis. The source
        /// is given 0.0 even if it is not in the set.
        /// </summary>
        public void ComputeLateArrivals(CyBitSet nodeSet, CyGraphNode<CyStaNode, CyStaEdge> source, bool throughClocks)
        {
            foreach (int id in nodeSet)
            {
                CyStaNode node = Nodes[id].Data;
                node.ArrivalTime = Double.NegativeInfinity;
                node.Predecessor = null;
            }
            var args = new ComputeLateArrivalsArgs(nodeSet, throughClocks, Nodes.Count);
            ComputeLateArrivalsDfs(source, null, 0.0, args);
        }

        /// <summary>
        /// Holds the state shared by all levels of the recursive walk. Active marks the nodes on
        /// the current recursion path.
        /// </summary>
        private sealed class ComputeLateArrivalsArgs
        {
            public CyBitSet NodeSet { get; private set; }

            public CyBitSet Active { get; private set; }

            public bool ThroughClocks { get; private set; }

            public ComputeLateArrivalsArgs(CyBitSet nodeSet, bool throughClocks, int nodeCount)
            {
                this.NodeSet = nodeSet;
                this.Active = new CyBitSet(nodeCount - 1);
                this.ThroughClocks = throughClocks;
            }
        }

        /// <summary>
        /// Depth-first longest-path search that sets the node's arrival and predecessor edge and
        /// then tries each out-edge using its MaxDelay. A node is visited again each time a later
        /// arrival reaches it, so its final values come from the latest path found.
        /// </summary>
        private static void ComputeLateArrivalsDfs(CyGraphNode<CyStaNode, CyStaEdge> node,
            CyGraphEdge<CyStaNode, CyStaEdge> predecessor,
            double arrival,
            ComputeLateArrivalsArgs args)
        {
            node.Data.ArrivalTime = arrival;
            node.Data.Predecessor = predecessor;
            // A CLK node still receives its arrival time, but its out-edges are followed only when
            // throughClocks is set.
            if (node.Data.Kind == CyStaNodeKind.CLK && !args.ThroughClocks)
            {
                return;
            }
            args.Active[node.Id] = true;
            foreach (CyGraphEdge<CyStaNode, CyStaEdge> edge in node.OutEdges)
            {
                CyGraphNode<CyStaNode, CyStaEdge> sink = edge.Sink;
                double sinkArrival = arrival + edge.Data.MaxDelay;
                // Recurses only into nodes in the set, not on the current path, whose stored
                // arrival is not already at least as late. For example, a sink first reached at
                // 3.0 and later at 5.0 is searched again with 5.0. Writing the test as a negated
                // >= also treats a NaN arrival as one that can be improved.
                if (args.NodeSet[sink.Id] && !(sink.Data.ArrivalTime >= sinkArrival) && !args.Active[sink.Id])
                {
                    ComputeLateArrivalsDfs(sink, edge, sinkArrival, args);
                }
            }
            // Clearing the mark once the children are done lets another path reach this node later
            // with a later arrival.
            args.Active[node.Id] = false;
        }

        /// <summary>
        /// Dijkstra-style search over MinDelay that gives each node in nodeSet its earliest arrival
        /// from source, starting at 0.0. Unlike ComputeLateArrivals, it first resets every node in
        /// the graph to +infinity, not only the nodes in the set.
        /// </summary>
        public void ComputeEarlyArrivals(CyBitSet nodeSet, CyGraphNode<CyStaNode, CyStaEdge> source, bool throughClocks)
        {
            CyFibonacciHeap<CyGraphNode<CyStaNode, CyStaEdge>> queue = new CyFibonacciHeap<CyGraphNode<CyStaNode, CyStaEdge>>();
            // Holds the heap handle of each queued node by Id, so an earlier arrival can lower the
            // node's key instead of queueing it twice.
            CyFibHeapNode<CyGraphNode<CyStaNode, CyStaEdge>>[] keys = new CyFibHeapNode<CyGraphNode<CyStaNode, CyStaEdge>>[Nodes.Count];

            for (int i = 0; i < Nodes.Count; ++i)
            {
                Nodes[i].Data.ArrivalTime = Double.PositiveInfinity;
                Nodes[i].Data.Predecessor = null;
            }

            keys[source.Id] = queue.AddNode(0.0, source);
            source.Data.ArrivalTime = 0.0;

            while (queue.Count != 0)
            {
                CyFibHeapNode<CyGraphNode<CyStaNode, CyStaEdge>> kNode = queue.ExtractMin();
                CyGraphNode<CyStaNode, CyStaEdge> node = kNode.Data;
                double nodeArrival = kNode.Key;
                // After extraction the handle is no longer in the heap; clearing it means a later
                // improvement adds the node again instead of calling DecreaseKey on a stale
                // handle.
                keys[node.Id] = null;
                if (node.Data.Kind == CyStaNodeKind.CLK && !throughClocks)
                {
                    continue;
                }

                foreach (CyGraphEdge<CyStaNode, CyStaEdge> edge in node.OutEdges)
                {
                    double sinkArrival = nodeArrival + edge.Data.MinDelay;
                    CyGraphNode<CyStaNode, CyStaEdge> sink = edge.Sink;
                    if (nodeSet[sink.Id] && sinkArrival < sink.Data.ArrivalTime)
                    {
                        if (keys[sink.Id] != null)
                        {
                            queue.DecreaseKey(keys[sink.Id], sinkArrival);
                        }
                        else
                        {
                            keys[sink.Id] = queue.AddNode(sinkArrival, sink);
                        }
                        sink.Data.ArrivalTime = sinkArrival;
                        sink.Data.Predecessor = edge;
                    }
                }
            }
        }

        /// <summary>
        /// Uses ArrivalTime as a visited marker, so it overwrites the results of any earlier
        /// arrival analysis. Each node is explored at most once across all sources, and the report
        /// writer is flushed at the end.
        /// </summary>
        public void DetectCycles(IEnumerable<CyGraphNode<CyStaNode, CyStaEdge>> sources)
        {
            foreach (CyGraphNode<CyStaNode, CyStaEdge> node in Nodes)
            {
                node.Data.ArrivalTime = Double.NegativeInfinity;
            }
            CyBitSet active = new CyBitSet(Nodes.Count - 1);
            foreach (CyGraphNode<CyStaNode, CyStaEdge> source in sources)
            {
                // At the top of each walk no node is on the path, so the null previous edge is
                // never dereferenced.
                DetectCycles(null, source, 0.0, active);
            }
            ReportFile.Flush();
        }

        /// <summary>As DetectCycles(sources), the cycles written to the report given.</summary>
        public void DetectCycles(IEnumerable<CyGraphNode<CyStaNode, CyStaEdge>> sources, TextWriter reportFile)
        {
            // The writer stays in place after this call, so later cycle reports also go to it.
            ReportFile = reportFile;
            DetectCycles(sources);
        }

        /// <summary>
        /// Depth-first search in which active marks the current path and the arrival stored on each
        /// node is its depth, one more per edge than its parent.
        /// </summary>
        private void DetectCycles(
            CyGraphEdge<CyStaNode, CyStaEdge> prevEdge,
            CyGraphNode<CyStaNode, CyStaEdge> node,
            double arrival,
            CyBitSet active)
        {
            // Reaching a node that is already on the current path means the edge just followed
            // closes a cycle, which is reported from that edge's source.
            if (active[node.Id])
            {
                ReportCycle(prevEdge.Source, node, active);
                return;
            }
            // Only unvisited nodes, still at -infinity, are expanded, so a node finished earlier
            // is never walked twice and each back edge is reported only from the first walk
            // through it.
            if (Double.IsNegativeInfinity(node.Data.ArrivalTime))
            {
                active[node.Id] = true;
                node.Data.ArrivalTime = arrival;
                foreach (CyGraphEdge<CyStaNode, CyStaEdge> edge in node.OutEdges)
                {
                    DetectCycles(edge, edge.Sink, arrival + 1.0, active);
                }
                active[node.Id] = false;
            }
        }

        /// <summary>
        /// Builds two comma-separated texts for one cycle: the full names of the nodes on it, and
        /// the qualified names of the ports on it. The port text goes to the fitter message log, or
        /// the node-name text when no node on the cycle has a port; the node-name text always goes
        /// to the report writer.
        /// </summary>
        private void ReportCycle(CyGraphNode<CyStaNode, CyStaEdge> prev, CyGraphNode<CyStaNode, CyStaEdge> node, CyBitSet active)
        {
            StringBuilder jacks = new StringBuilder();
            // The previous node equals the current node only for an edge that leads from a node
            // back to itself.
            if (prev == node)
            {
                jacks.AppendFormat("{0}, {0}", node.Data.FullName);
            }
            StringBuilder ports = new StringBuilder();
            ReportCycleWalkDownActive(node, active, jacks, ports);
            if (ports.Length == 0)
            {
                ports = jacks;  // must be pin or logic
            }

            CyApp app = CyApp.GetCurrentApp();

            // Logged to fitter.log with CyFitter.DsFitMsgMgr.Message
            sta.CombinationalCycle(CyFitter.DsFitMsgMgr, app.ExecutableName, ports.ToString());

            ReportFile.WriteLine(cystares.CombinationalCycle, jacks.ToString());
        }

        /// <summary>
        /// From the start node, it follows the first out-edge whose sink is on the current search
        /// path, appending each node's name and port, until it returns to the start node. If a node
        /// has no such edge, a marker is added and the walk stops. For a cycle a to b to a with
        /// port pa only on a, the results are "a, b, a" and "pa, pa".
        /// </summary>
        private static void ReportCycleWalkDownActive(CyGraphNode<CyStaNode, CyStaEdge> node, CyBitSet active, StringBuilder jacks, StringBuilder ports)
        {
            // Walk a cycle, return jack fullname(s) and highest port qualified name for the cycle

            CyGraphNode<CyStaNode, CyStaEdge> gnode = node;
            string pname = null;
            do
            {
                jacks.Append(gnode.Data.FullName).Append(", ");
                if (gnode.Data.Port != null)
                {
                    string qpname = gnode.Data.Port.QualifiedName;
                    ports.Append(qpname).Append(", ");
                    if (pname == null)
                    {
                        pname = qpname;
                    }
                }
                List<CyGraphEdge<CyStaNode, CyStaEdge>> outEdges = gnode.OutEdges;
                CyGraphEdge<CyStaNode, CyStaEdge> found = outEdges.Find(e => active[e.Sink.Id]);
                if (found == null)
                {
                    jacks.AppendLine(" (unable to trace cycle path) ");
                    ports.AppendLine(" (unable to trace cycle path) ");
                    break;
                }
                gnode = found.Sink;

            } while (gnode != node);

            jacks.Append(node.Data.FullName);
            if (pname != null)
            {
                ports.Append(pname);
            }
        }

        /// <summary>
        /// Writes the graph in Graphviz dot format. Nodes are grouped into one filled cluster per
        /// component name, so components that share a name share a cluster, and nodes without a
        /// component are written at top level. An edge is written only when both of its ends are
        /// printable. The writer is flushed at the end.
        /// </summary>
        public void PrintDot(TextWriter writer)
        {
            writer.WriteLine("digraph G {");

            writer.WriteLine("\tgraph [ranksep=2];");
            writer.WriteLine();

            Dictionary<string, List<int>> comps = new Dictionary<string, List<int>>();
            List<int> standalone = new List<int>();
            foreach (CyGraphNode<CyStaNode, CyStaEdge> node in Nodes)
            {
                if (IsPrintableNode(node))
                {
                    if (node.Data.Comp != null)
                    {
                        List<int> cluster;
                        if (!comps.TryGetValue(node.Data.Comp.Name, out cluster))
                        {
                            cluster = new List<int>();
                            comps.Add(node.Data.Comp.Name, cluster);
                        }
                        cluster.Add(node.Id);
                    }
                    else
                    {
                        standalone.Add(node.Id);
                    }
                }
            }

            foreach (KeyValuePair<string, List<int>> kvp in comps)
            {
                string name = kvp.Key;
                List<int> nodes = kvp.Value;
                writer.WriteLine("\tsubgraph \"cluster_{0}\" {{", EscapeForDot(name));
                writer.WriteLine("\t\tlabel=\"{0}\"; style=filled; color=lightgrey", EscapeForDot(name));
                foreach (int node in nodes)
                {
                    writer.Write("\t\t");
                    writer.WriteLine(FormatNode(Nodes[node]));
                }
                writer.WriteLine("\t}");
            }

            foreach (int node in standalone)
            {
                writer.Write("\t");
                writer.WriteLine(FormatNode(Nodes[node]));
            }

            writer.WriteLine();

            foreach (CyGraphEdge<CyStaNode, CyStaEdge> edge in Edges)
            {
                if (IsPrintableNode(edge.Source) && IsPrintableNode(edge.Sink))
                {
                    writer.Write("\t");
                    writer.WriteLine(FormatEdge(edge));
                }
            }

            writer.WriteLine("}");
            writer.Flush();
        }

        /// <summary>
        /// Only null and VIRTUAL nodes are hidden; every other kind is printed.
        /// </summary>
        private static bool IsPrintableNode(CyGraphNode<CyStaNode, CyStaEdge> node)
        {
            if (node == null)
            {
                return false;
            }
            CyStaNodeKind kind = node.Data.Kind;
            switch (kind)
            {
                case CyStaNodeKind.VIRTUAL:
                    return false;
                case CyStaNodeKind.SEPARATOR:
                    return true;
                default:
                    break;
            }
            return true;
        }

        /// <summary>
        /// Colours a node by its kind, with black for any kind not listed, and marks nodes with an
        /// inverted clock by adding " [INV]" to the label.
        /// </summary>
        private static string FormatNode(CyGraphNode<CyStaNode, CyStaEdge> node)
        {
            string color;
            CyStaNodeKind kind = node.Data.Kind;
            switch (kind)
            {
                case CyStaNodeKind.CLK:
                    color = "#ff0000";  // red
                    break;
                case CyStaNodeKind.CTL:
                    color = "#ff00ff";  // magenta
                    break;
                case CyStaNodeKind.REGD:
                    color = "#0000ff";  // blue
                    break;
                case CyStaNodeKind.SYNC:
                    color = "#ffff00";  // yellow
                    break;
                case CyStaNodeKind.REGQ:
                    color = "#9999ff";  // blue, paler
                    break;
                case CyStaNodeKind.PI:
                    color = "#009900";  // green
                    break;
                case CyStaNodeKind.PO:
                    color = "#990000";  // maroon
                    break;
                case CyStaNodeKind.VIRTUAL:
                case CyStaNodeKind.SEPARATOR:
                    color = "#666666";  // grey
                    break;
                default:
                    color = "#000000";
                    break;
            }
            string extension = node.Data.Extension;
            if (node.Data.IsClockInverted)
            {
                extension = extension + " [INV]";
            }
            return string.Format(CultureInfo.InvariantCulture, "{0} [label=\"{1}\",color=\"{2}\"];", NodeDotName(node), EscapeForDot(extension), color);
        }

        /// <summary>
        /// Edges that carry a signal name are blue even when they come from a clock; other edges
        /// from CLK nodes are red. The label holds the min and max delay to three decimals in
        /// invariant culture, for example "0.250,1.500".
        /// </summary>
        private static string FormatEdge(CyGraphEdge<CyStaNode, CyStaEdge> edge)
        {
            string color;
            if (edge.Data.SignalName != null)
            {
                color = "#0000ff";  // blue
            }
            else if (edge.Source != null && edge.Source.Data.Kind == CyStaNodeKind.CLK)
            {
                color = "#ff0000";  // red
            }
            else
            {
                color = "#000000";
            }
            string label = string.Format(CultureInfo.InvariantCulture, "{0:0.000},{1:0.000}", edge.Data.MinDelay, edge.Data.MaxDelay);
            return string.Format(CultureInfo.InvariantCulture, "{0} -> {1} [label=\"{2}\",color=\"{3}\"];",
                NodeDotName(edge.Source), NodeDotName(edge.Sink), label, color);
        }

        /// <summary>
        /// The node Id is added to the extension so that nodes sharing an extension stay distinct;
        /// for example, node 12 with ".r0d" becomes ".r0d(12)".
        /// </summary>
        private static string NodeDotName(CyGraphNode<CyStaNode, CyStaEdge> node)
        {
            return string.Format(CultureInfo.InvariantCulture, "\"{0}({1})\"", EscapeForDot(node.Data.Extension), node.Id);
        }

        /// <summary>
        /// Returns an empty string for null or empty input. Backslashes are doubled before quotes
        /// are escaped, because the other order would double the backslash added in front of each
        /// quote.
        /// </summary>
        internal static string EscapeForDot(string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return string.Empty;
            }
            string escaped = input.Replace(@"\", @"\\").Replace("\"", @"\""");
            // A trailing backslash is followed by a space so that it never sits directly before
            // the closing quote the callers add.
            if (escaped[escaped.Length - 1] == '\\')
            {
                escaped += ' ';
            }
            return escaped;
        }

        #endregion

        #region Private members

        /// <summary>
        /// Owns all nodes and edges; their Ids index Nodes and the bit sets used by the analyses.
        /// </summary>
        private CyGraph<CyStaNode, CyStaEdge> m_graph;
        private CyStaDesign m_staDesign;

        #endregion
    }
}
