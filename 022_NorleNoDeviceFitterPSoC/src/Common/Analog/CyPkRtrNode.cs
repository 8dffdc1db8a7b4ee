using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    [DebuggerDisplay("Name={Name}")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
                Justification = "APIs have a naturally large number of parameters.")]
    internal class CyUseCounter
    {
        internal readonly string Name;
        internal readonly CyUseCounterType CounterType;

        private int m_forcedOveruse;
        /// <summary>
        /// PrimaryNet -> (SecondaryNet -> List(Node))
        /// </summary>
        private Dictionary<CyPkRtrNet, Dictionary<CyPkRtrNet, List<CyPkRtrNode>>> m_nodesUsed;
        /// <summary>
        /// SecondaryNet -> (PrimaryNet -> List(Node))
        /// </summary>
        private Dictionary<CyPkRtrNet, Dictionary<CyPkRtrNet, List<CyPkRtrNode>>> m_secondaryToPrimary;
        /// <summary>
        /// Exclusivity -> List(Tuple(PrimaryNet, SecondaryNet, Node))
        /// </summary>
        private Dictionary<CyUseCounterExclusivity, List<Tuple<CyPkRtrNet, CyPkRtrNet, CyPkRtrNode>>> m_exclusivityRefCounts;

        internal readonly int Capacity;

        internal IEnumerable<CyPkRtrNet> PrimaryNets
        {
            get { return m_nodesUsed.Keys; }
        }

        internal ICollection<CyPkRtrNet> GetMuxUse(CyPkRtrMuxNet mux)
        {
            Dictionary<CyPkRtrNet, List<CyPkRtrNode>> secondaryToNodes;
            if (m_nodesUsed.TryGetValue(mux, out secondaryToNodes))
            {
                return secondaryToNodes.Keys;
            }
            return new List<CyPkRtrNet>();
        }

        internal CyUseCounter(string name, CyUseCounterType counterType)
            : this(name, counterType, 1)
        {
        }

        internal CyUseCounter(string name, CyUseCounterType counterType, int capacity)
        {
            Name = name;
            CounterType = counterType;
            Capacity = capacity;
            Clear();
        }

        internal void Clear()
        {
            m_forcedOveruse = 0;

            m_nodesUsed = new Dictionary<CyPkRtrNet, Dictionary<CyPkRtrNet, List<CyPkRtrNode>>>();
            m_secondaryToPrimary = new Dictionary<CyPkRtrNet, Dictionary<CyPkRtrNet, List<CyPkRtrNode>>>();
            m_exclusivityRefCounts = new Dictionary<CyUseCounterExclusivity, List<Tuple<CyPkRtrNet, CyPkRtrNet, CyPkRtrNode>>>();
        }

        internal void Add(CyPkRtrNet primary, CyPkRtrNet secondary, CyPkRtrNode node, CyUseCounterExclusivity exclusivityMode)
        {
            AddToNetNodeList(primary, secondary, node, m_nodesUsed);
            AddToNetNodeList(secondary, primary, node, m_secondaryToPrimary);

            Tuple<CyPkRtrNet, CyPkRtrNet, CyPkRtrNode> tup = new Tuple<CyPkRtrNet, CyPkRtrNet, CyPkRtrNode>(primary, secondary, node);
            m_exclusivityRefCounts.AddToList(exclusivityMode, tup);
        }

        internal void Remove(CyPkRtrNet primary, CyPkRtrNet secondary, CyPkRtrNode node, CyUseCounterExclusivity exclusivityMode)
        {
            RemoveFromNetNodeList(primary, secondary, node, m_nodesUsed);
            RemoveFromNetNodeList(secondary, primary, node, m_secondaryToPrimary);

            Tuple<CyPkRtrNet, CyPkRtrNet, CyPkRtrNode> tup = new Tuple<CyPkRtrNet, CyPkRtrNet, CyPkRtrNode>(primary, secondary, node);
            m_exclusivityRefCounts.RemoveFromList(exclusivityMode, tup);
        }

        private void AddToNetNodeList(CyPkRtrNet keyNet, CyPkRtrNet valueNet, CyPkRtrNode node, Dictionary<CyPkRtrNet, Dictionary<CyPkRtrNet, List<CyPkRtrNode>>> dict)
        {
            Dictionary<CyPkRtrNet, List<CyPkRtrNode>> valueToNodes = dict.GetOrCreateEntry(keyNet);
            valueToNodes.AddToList(valueNet, node);
        }

        private void RemoveFromNetNodeList(CyPkRtrNet keyNet, CyPkRtrNet valueNet, CyPkRtrNode node, Dictionary<CyPkRtrNet, Dictionary<CyPkRtrNet, List<CyPkRtrNode>>> dict)
        {
            Dictionary<CyPkRtrNet, List<CyPkRtrNode>> valueToNodes;
            if (dict.TryGetValue(keyNet, out valueToNodes))
            {
                valueToNodes.RemoveFromList(valueNet, node);
                if (valueToNodes.Count == 0)
                {
                    dict.Remove(keyNet);
                }
            }
        }

        internal void IncrementForcedUse()
        {
            m_forcedOveruse++;
        }

        internal void DecrementForcedUse()
        {
            m_forcedOveruse--;
        }

        private CyUseCounterExclusivity GetExclusivity()
        {
            if (m_exclusivityRefCounts.ContainsKey(CyUseCounterExclusivity.STATIC))
            {
                return CyUseCounterExclusivity.STATIC;
            }
            if (m_exclusivityRefCounts.ContainsKey(CyUseCounterExclusivity.STATIC_AT_MOST_ONE))
            {
                return CyUseCounterExclusivity.STATIC_AT_MOST_ONE;
            }
            if (m_exclusivityRefCounts.ContainsKey(CyUseCounterExclusivity.DYNAMIC_MULTISELECT))
            {
                return CyUseCounterExclusivity.DYNAMIC_MULTISELECT;
            }
            if (m_exclusivityRefCounts.ContainsKey(CyUseCounterExclusivity.DYNAMIC_AT_MOST_ONE))
            {
                return CyUseCounterExclusivity.DYNAMIC_AT_MOST_ONE;
            }
            return CyUseCounterExclusivity.STATIC;  // Default
        }

        internal int GetUsage()
        {
            // Get usage
            CyUseCounterExclusivity exclMode = GetExclusivity();
            int usage = m_forcedOveruse;

            // For CY_MM_PIN_TYPE_ARBITRARY_LBEN
            // For swt nodes only, do not take care of multi-drive on same net. They actually should be closed without activating mux.
            // Proper resistance is captured one router level earlier in SetDriveStrengthAndResistance function
            // Need to count number of secondary nets for this case as well
            if (m_nodesUsed.Count > 1)
            {
                // usage currently contains number of primary nets. Need to add secondary net nodes count for switch nodes.
                usage += m_secondaryToPrimary.Count;

                // Determine if both-sides connections are allowed on this node
                // Cannot use Node.EdgesBidir because that doesn't have the direction information we need
                // (which can change over the course of the run depending on how pass-through nets are routed)
                List<Tuple<CyPkRtrNet, CyPkRtrNet, CyPkRtrNode>> refs;

                foreach (KeyValuePair<CyPkRtrNet, Dictionary<CyPkRtrNet, List<CyPkRtrNode>>> kvp in m_secondaryToPrimary)
                {
                    CyPkRtrNet secondary = kvp.Key;
                    if (kvp.Value.ContainsKey(secondary))
                    {
                        if (m_exclusivityRefCounts.TryGetValue(CyUseCounterExclusivity.STATIC, out refs)
                         || m_exclusivityRefCounts.TryGetValue(CyUseCounterExclusivity.STATIC_AT_MOST_ONE, out refs))
                        {
                            // Not allowed
                            if (refs.Exists(entry => (entry.Item1 != secondary || entry.Item2 != secondary)))
                            {
                                usage++;
                            }
                        }
                    }
                }
            }
            else
            {
                usage += m_nodesUsed.Count;
            }

            // All use
            HashSet<CyPkRtrNode> staticOverusedNodes = new HashSet<CyPkRtrNode>();
            foreach (Dictionary<CyPkRtrNet, List<CyPkRtrNode>> secondaryToNodes in m_nodesUsed.Values)
            {
                foreach (List<CyPkRtrNode> nodes in secondaryToNodes.Values)
                {
                    // Overuse if this node is unbuffered and has more than one user
                    if (nodes.Count > 1 && exclMode == CyUseCounterExclusivity.STATIC)
                    {
                        usage += (secondaryToNodes.Count - 1);
                    }

                    // Check for overuse of the same node for two different CyPkRtrMuxNet
                    foreach (CyPkRtrNode node in nodes)
                    {
                        if (exclMode == CyUseCounterExclusivity.STATIC_AT_MOST_ONE && staticOverusedNodes.Contains(node))
                        {
                            usage++;
                        }

                        // Record of this Node's use
                        staticOverusedNodes.Add(node);
                    }
                }


                // DYNAMIC_MULTISELECT and STATIC routing models are effectively the same here; the only difference is in switch nodes
                // are further checked already before beign stored into m_nodesUsed dictionary and not allowing it to be stored there if found.
                if (exclMode == CyUseCounterExclusivity.DYNAMIC_MULTISELECT || exclMode == CyUseCounterExclusivity.STATIC)
                {
                    if (staticOverusedNodes.Count > 1)
                    {
                        usage += (staticOverusedNodes.Count - 1);
                    }
                }

                if (exclMode == CyUseCounterExclusivity.STATIC && secondaryToNodes.Count > 1)
                {
                    usage += (secondaryToNodes.Count - 1);
                }
            }

            return usage;
        }

        internal static string MakeDsiControlName(int port, int pin)
        {
            return string.Format("{0}.dsi_out[{1}]", port, pin);
        }
    }

    /// <summary>
    /// Represents an edge in the routing network.  This is the basic building block 
    /// of the routing network.  Conceptually, an edge can be thought of as a set of 
    /// electrically connected wires.
    /// </summary>
    [DebuggerDisplay("Node1={Node1.Name} Node2={Node2.Name} IsBidir={IsBidir} Enabled={Enabled}")]
    internal class CyPkRtrEdge
    {
        public CyPkRtrNode Node1 { get; protected set; }
        public CyPkRtrNode Node2 { get; protected set; }
        public bool IsBidir { get; protected set; }

        #region Property - Enabled
        bool m_enabled;

        public bool Enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }
        #endregion

        /// <summary>
        /// Private constructor
        /// </summary>
        /// <param name="n1">One node on the edge</param>
        /// <param name="n2">The other node on the edge</param>
        /// <param name="isBidir">true if the edge is bidirectional; false otherwise</param>
        private CyPkRtrEdge(CyPkRtrNode n1, CyPkRtrNode n2, bool isBidir)
        {
            Node1 = n1;
            Node2 = n2;
            Enabled = true;
            IsBidir = isBidir;
        }

        /// <summary>
        /// Swaps the two nodes on the edge (swaps Node1 and Node2).
        /// </summary>
        public void Reverse()
        {
            Node1.Remove(this);
            Node2.Remove(this);

            CyPkRtrNode n = Node1;
            Node1 = Node2;
            Node2 = n;

            Node1.AddOutEdge(this);
            Node2.AddInEdge(this);
        }

        /// <summary>
        /// Deletes this edge from the routing network by removing it from
        /// Node1 and Node2.
        /// </summary>
        public void Destroy()
        {
            Node1.Remove(this);
            Node2.Remove(this);
        }

        /// <summary>
        /// Given an edge and one node on that edge, finds and returns
        /// the node on the other side of the edge.
        /// </summary>
        /// <param name="edge">The edge</param>
        /// <param name="node">The node on the "edge"</param>
        /// <returns>The node on the other side of the "edge"</returns>
        public static CyPkRtrNode GetOtherNode(CyPkRtrEdge edge, CyPkRtrNode node)
        {
            if (edge == null) return null;
            return (edge.Node1 != node) ? edge.Node1 : edge.Node2;
        }

        /// <summary>
        /// Factory method for edge creation.  This will create
        /// a new edge and add the edge to the of the nodes
        /// (to the Out list, the In list, or the Bidir list).
        /// </summary>
        /// <param name="n1">1 Node on the edge</param>
        /// <param name="n2">The other Node on the edge</param>
        /// <param name="isBidir">True if the edge is bidirectional, false otherwise</param>
        /// <returns>A new edge containing the specified nodes</returns>
        public static CyPkRtrEdge Create(CyPkRtrNode n1, CyPkRtrNode n2, bool isBidir)
        {
            CyPkRtrEdge newEdge = new CyPkRtrEdge(n1, n2, isBidir);
            if (isBidir)
            {
                n1.AddBidirEdge(newEdge);
                n2.AddBidirEdge(newEdge);
            }
            else
            {
                n1.AddOutEdge(newEdge);
                n2.AddInEdge(newEdge);
            }
            return newEdge;
        }
    }

    /// <summary>
    /// Represents a node in the complete condition routing network.
    /// Conceptually, the routing network is a directed graph.  A node in a
    /// routing network represents something on a 2D array that can be routed 
    /// between.  This includes wires, terminals (ordered pin/net pairs on mms or 
    /// ccios), and switches (multiplexers).
    /// </summary>
    [DebuggerDisplay("Name={Name} Type={Type} EdgesIn={NumEdgesIn} EdgesOut={NumEdgesOut}")]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
                    Justification = "")]
    internal class CyPkRtrNode
    {
        internal readonly Dictionary<CyUseCounterType, CyUseCounter> Counters;

        #region General Node Information
        public string Name { get; private set; }
        public bool IsWire { get { return NodeType == CyPkRtrNodeType.WIRE; } }
        public bool IsSwitch { get { return NodeType == CyPkRtrNodeType.SWITCH; } }
        public bool IsUserIO { get { return NodeType == CyPkRtrNodeType.USERIO; } }
        public bool IsUserSIOVRef { get { return NodeType == CyPkRtrNodeType.USERSIOVREF; } }
        public bool IsGPIO { get { return NodeType == CyPkRtrNodeType.GPIO; } }
        public bool IsSIOVref { get { return NodeType == CyPkRtrNodeType.SIOVREF; } }
        public bool IsPartialPath { get { return NodeType == CyPkRtrNodeType.PATH; } }
        public bool IsPermute { get { return NodeType == CyPkRtrNodeType.PERMUTE; } }
        public bool IsATerminal { get { return NodeType == CyPkRtrNodeType.TERM || NodeType == CyPkRtrNodeType.USERIO; } }
        public virtual bool IsLogicalNode { get { return false; } }
        public bool IsTerminalWire { get { return AssociatedTerminals != null; } }
        public bool IsGPIOWire { get; set; }
        /// <summary>
        /// Indicates that the node will not consume any use-counter.
        /// This is used for --omit-sio-vref option to be able to unstuck the fitter which is sometimes
        /// happening due to lack of DSI signals and SIO VREF control signals in the routing model.
        /// </summary>
        public bool DoNotReinsert { get; set; }
        #endregion

        #region Channel Information (AssociatedTerminals)
        /// <summary>Terminals associated with each nextFromEdge is the other terminal.  Wires have two nextFromEdge, other nodes can only have one (excluding mms which are a special case).</summary>
        public HashSet<CyPkRtrNode> AssociatedTerminals { get; set; }
        #endregion

        #region Edges
        protected List<CyPkRtrEdge> m_bidirEdges = new List<CyPkRtrEdge>();
        protected List<CyPkRtrEdge> m_inEdges = new List<CyPkRtrEdge>();
        protected List<CyPkRtrEdge> m_outEdges = new List<CyPkRtrEdge>();

        public int NumEdgesIn { get { return m_inEdges.Count + m_bidirEdges.Count; } }
        public int NumEdgesOut { get { return m_outEdges.Count + m_bidirEdges.Count; } }

        internal List<CyPkRtrEdge> BidirEdges { get { return m_bidirEdges; } }
        internal List<CyPkRtrEdge> InEdges { get { return m_inEdges; } }
        internal List<CyPkRtrEdge> OutEdges { get { return m_outEdges; } }

        /// <summary>
        /// Iterator across all edges: in -> out -> bidir.
        /// This iterator should be used when a route is trying to expand and history should not be updated.
        /// </summary>
        public IEnumerable<CyPkRtrEdge> AllEdges
        {
            get
            {
                List<CyPkRtrEdge>[] edges = new List<CyPkRtrEdge>[] { m_inEdges, m_outEdges, m_bidirEdges };

                foreach (List<CyPkRtrEdge> list in edges)
                {
                    foreach (CyPkRtrEdge edge in list)
                    {
                        yield return edge;
                    }
                }
            }
        }

        /// <summary>
        /// Add a new bidir edge
        /// </summary>
        public virtual void AddBidirEdge(CyPkRtrEdge edge) { m_bidirEdges.Add(edge); }

        /// <summary>
        /// Add a new in edge
        /// </summary>
        public void AddInEdge(CyPkRtrEdge edge) { m_inEdges.Add(edge); }

        /// <summary>
        /// Add a new out edge
        /// </summary>
        public void AddOutEdge(CyPkRtrEdge edge) { m_outEdges.Add(edge); }

        /// <summary>
        /// Remove an edge from this node
        /// </summary>
        public void Remove(CyPkRtrEdge edge)
        {
            if (edge.IsBidir)
            {
                m_bidirEdges.Remove(edge);
            }
            else if (edge.Node1 == this)
            {
                m_outEdges.Remove(edge);
            }
            else
            {
                m_inEdges.Remove(edge);
            }
        }

        /// <summary>
        /// indicates whether this node is connected to any nodes -> unused node
        /// </summary>
        public bool IsEmpty { get { return (m_bidirEdges.Count + m_inEdges.Count + m_outEdges.Count) == 0; } }

        /// <summary>
        /// Gets an edge by iterating from edges =>  Bidir -> In.
        /// </summary>
        /// <param name="ix">Edge index</param>
        /// <returns>The requested edge</returns>
        public CyPkRtrEdge GetEdgeIn(int ix)
        {
            if (ix < m_bidirEdges.Count)
            {
                return m_bidirEdges[ix];
            }
            ix -= m_bidirEdges.Count;
            return m_inEdges[ix];
        }

        /// <summary>
        /// Gets an edge by iterating from edges Bidir -> Out.
        /// </summary>
        /// <param name="ix">Edge index</param>
        /// <returns>The requested Edge</returns>
        public CyPkRtrEdge GetEdgeOut(int ix)
        {
            if (ix < m_bidirEdges.Count)
            {
                return m_bidirEdges[ix];
            }
            ix -= m_bidirEdges.Count;
            return m_outEdges[ix];
        }

        /// <summary>
        /// Iterator across output edges: bidir -> out.
        /// Derived classes may override this behavior and provide different connectivity.
        /// This given method should be used when a router node attempts to construct route with full knowledge given edge,
        /// since it hides some of connections that are not valid with given edge, that would not form complete route.
        /// </summary>
        /// <returns>IEnumerable<CyPkRtrEdge></returns>
        public virtual IEnumerable<CyPkRtrEdge> GetValidOutEdges(CyPkRtrEdge input)
        {
            foreach (CyPkRtrEdge edge in m_bidirEdges)
            {
                yield return edge;
            }
            foreach (CyPkRtrEdge edge in m_outEdges)
            {
                yield return edge;
            }
        }
        #endregion

        #region Use and Overuse
        /// <summary>
        ///  Determines if the node is overused by comparing the number of nets routed to it with the capacity.
        /// </summary>
        public int OveruseCount
        {
            get
            {
                int overuse = 0;
                foreach (CyUseCounter counter in Counters.Values)
                {
                    int usage = counter.GetUsage();
                    if (usage > counter.Capacity)
                    {
                        overuse += (usage - counter.Capacity);
                    }
                }
                return overuse;
            }
        }

        /// <summary>
        ///  Determines if the node is overused by comparing the number of nets routed to it with the capacity.
        /// </summary>
        public bool IsOverused
        {
            get
            {
                return OveruseCount > 0;
            }
        }

        /// <summary>
        ///  Determines if the node is in use by comparing the number of nets routed to it with the capacity.
        /// </summary>
        public bool IsUsed
        {
            get
            {
                foreach (CyUseCounter counter in Counters.Values)
                {
                    if (counter.GetUsage() > 0)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        ///  Determines if the node is at capacity by comparing the number of nets routed to it with the capacity.
        /// </summary>
        public bool AtCapacity
        {
            get
            {
                foreach (CyUseCounter counter in Counters.Values)
                {
                    if (counter.GetUsage() == counter.Capacity)
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        #endregion

        #region Cost
        /// <summary>
        /// These cost constants are essentially fudge factors.  The idea behind
        /// a label like "WIRE_COST" is that we want to favor the use of real routing resources 
        /// (wires) over a virtual routing resource (CyPkRtrGPIONode) or a routing resource that 
        /// uses up a precious resource (control bits in a switch).
        /// 
        /// I've settled on these numbers through experimentation of real-life
        /// places and routes.
        /// </summary>
        public const double WIRE_COST = 1.0;
        public const double SWITCH_COST = 50.0;

        private static readonly Dictionary<CyPkRtrNodeType, double> CostByType = new Dictionary<CyPkRtrNodeType, double>()
        {
            { CyPkRtrNodeType.WIRE, WIRE_COST },
            { CyPkRtrNodeType.SWITCH, SWITCH_COST },
            { CyPkRtrNodeType.GPIO, SWITCH_COST }
        };

        public double BaseCost { get; set; }

        // The quantities known as m_baseAdjPerNet and m_baseAdjPerIter will only be stored in real nodes.  They
        // don't need to be stored in CyPkRtrPartialPathNodes because the manipulations to those quantities will
        // always be done on the endpoint.  The CyPkRtrPartialPathNodes, which do hold their own version of 
        // the nodes that were on their path, never need to know about m_baseAdjPerNet and m_baseAdjPerIter, so they
        // can share the CyPkRtrNodes.  Eventually, we could implement real copy construction if we wanted.
        private double m_baseAdjPerNet;
        private double m_baseAdjPerIter;

        /// <summary>
        /// This is the cost to use a node.  The idea behind base cost is to give a cost to
        /// the use of specific nodes (such as switches and wires)
        /// </summary>
        public double AdjustedBaseCost
        {
            get { return BaseCost + m_baseAdjPerIter + m_baseAdjPerNet; }
        }
        #endregion

        #region Input Information
        public readonly CyPkRtrNodeType NodeType;
        public readonly CyDirection Direction;
        public bool IsUABInput { get; set; }
        #endregion

        public bool Enabled { get; set; }   // Enabled status of all edges belonging to this node
        public CyPkRtrNet AssocNet
        {
            get
            {
                // Grab a mux! Fastest way.
                foreach (CyUseCounter counter in Counters.Values)
                {
                    if (counter != null)
                    {
                        foreach (CyPkRtrNet net in counter.PrimaryNets)
                        {
                            return net;
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Some values used during the A* search. Would be nice if they
        /// didn't have to live here in the node.
        /// </summary>
        public double AccumCost { get; set; }
        public double PresentCost { get; set; }
        public double[] CurPathCost { get; set; }       // 0 -> lo, 1 -> hi
        public CyPkRtrEdge[] Previous { get; set; }     // 0 -> lo, 1 -> hi
        public CyPkRtrTargetStatus[] TargetStatus { get; set; } // 0 -> lo, 1 -> hi

        /// <summary>
        ///  Determines if the node is a wire, GPIO, switch or user IO node.
        /// </summary>
        internal static bool IsNodeValidForADV(CyPkRtrNode node)
        {
            return node.NodeType == CyPkRtrNodeType.WIRE ||
                   node.NodeType == CyPkRtrNodeType.GPIO ||
                   node.NodeType == CyPkRtrNodeType.SWITCH ||
                   node.NodeType == CyPkRtrNodeType.USERIO;
        }

        public CyPkRtrNode(string name, CyPkRtrNodeType nodeType)
        {
            Name = name;
            Previous = new CyPkRtrEdge[2];
            CurPathCost = new double[2];
            TargetStatus = new CyPkRtrTargetStatus[2];
            AccumCost = 0.0;
            BaseCost = 0.001;
            Enabled = true;
            NodeType = nodeType;
            Counters = new Dictionary<CyUseCounterType, CyUseCounter>();
            Counters[CyUseCounterType.FW] = new CyUseCounter(name, CyUseCounterType.FW);
            Direction = CyDirection.DUPLEX;
            DoNotReinsert = false;
        }

        public CyPkRtrNode(CyAnalogGraphNode node, CyPkRtrNodeType nodeType)
            : this(node, nodeType, CyDirection.DUPLEX)
        {
        }

        public CyPkRtrNode(CyAnalogGraphNode node, CyPkRtrNodeType nodeType, CyDirection direction)
            : this(node.Name, nodeType)
        {
            BaseCost = 0.1;
            Direction = direction;
            double costByType;
            if (CostByType.TryGetValue(NodeType, out costByType))
            {
                BaseCost = costByType;
            }
        }

        public void AdjBaseCostPerNet(double delta)
        {
            m_baseAdjPerNet += delta;
        }

        /// <summary>
        /// Clear history
        /// </summary>
        public void RestoreBaseCostPerNet()
        {
            m_baseAdjPerNet = 0.0;
        }

        public void AdjBaseCostPerIter(double delta)
        {
            m_baseAdjPerIter += delta;
        }

        /// <summary>
        /// Clear history
        /// </summary>
        public void RestoreBaseCostPerIter()
        {
            m_baseAdjPerIter = 0.0;
        }

        /// <summary>
        /// Indicates whether two switch nodes share the same use counter of the specified control type
        /// </summary>
        public static bool ControlsAreEqual(CyPkRtrNode node0, CyPkRtrNode node1, CyUseCounterType controlType)
        {
            if (node0 == null || node1 == null) return false;
            if (!node0.IsSwitch || !node1.IsSwitch) return false;

            CyUseCounter node0Control = node0.Counters[controlType];
            CyUseCounter node1Control = node1.Counters[controlType];

            return node0Control == node1Control;
        }

        public void SetFwConsumesDsi()
        {
            Counters[CyUseCounterType.FW] = Counters[CyUseCounterType.DSI];
        }

        internal bool AssociatedWithTarget(IEnumerable<CyPkRtrNode> targets)
        {
            return AssociatedTerminals != null && AssociatedTerminals.Overlaps(targets);
        }

        #region Node Methods
        public static CyPkRtrNode FindWireOnTerminal(CyPkRtrNode term)
        {
            CyPkRtrNode wire = null;
            if (term.IsATerminal || term.IsGPIO)
            {
                foreach (CyPkRtrEdge e1 in term.BidirEdges)
                {
                    CyPkRtrNode other = CyPkRtrEdge.GetOtherNode(e1, term);
                    if (other.IsWire) wire = other;
                }
            }
            return wire;
        }

        public static CyPkRtrNode FindTerminalOnWire(CyPkRtrNode wire)
        {
            if (wire.IsWire)
            {
                foreach (CyPkRtrEdge edge in wire.AllEdges)
                {
                    CyPkRtrNode other = CyPkRtrEdge.GetOtherNode(edge, wire);
                    if (other.IsATerminal)
                    {
                        return other;
                    }
                }
            }
            return null;
        }

        public static CyPkRtrGPIONode FindGPIOOnWire(CyPkRtrNode wire)
        {
            if (wire.IsGPIOWire)
            {
                foreach (CyPkRtrEdge edge in wire.AllEdges)
                {
                    if (edge.Enabled)
                    {
                        CyPkRtrNode other = CyPkRtrEdge.GetOtherNode(edge, wire);
                        if (other.IsGPIO && other.Enabled)
                        {
                            return (CyPkRtrGPIONode)other;
                        }
                    }
                }
            }
            return null;
        }
        #endregion
    }

    /// <summary>
    /// Destinations for partial paths. These are only ever valid in the
    /// context of one router call. Holds a path into its structure.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
                Justification = "APIs have a naturally large number of parameters.")]
    internal class CyPkRtrPartialPathNode : CyPkRtrNode
    {
        public CyPkRtrNode FinalDestination { get; private set; }
        public CyPkRtrEdge FinalEdge { get; private set; }
        public List<CyPair<CyPkRtrNode, CyPkRtrEdge>> Path { get; private set; }

        public CyPkRtrPartialPathNode(CyPkRtrNode finalDestination, CyPkRtrEdge finalEdge, List<CyPair<CyPkRtrNode, CyPkRtrEdge>> path, CyPkRtrNode branchPoint)
            : base("PATH_" + finalDestination.Name, CyPkRtrNodeType.PATH)
        {
            FinalDestination = finalDestination;
            FinalEdge = finalEdge;
            Path = path;
            for (int hilo = 0; hilo < 2; hilo++)
            {
                double cost = branchPoint.CurPathCost[hilo];
                foreach (CyPair<CyPkRtrNode, CyPkRtrEdge> step in path)
                {
                    CyPkRtrNode n = step.First;
                    double delta = n.BaseCost * n.AccumCost * n.PresentCost + 0.1f;
                    cost += delta;
                }
                CurPathCost[hilo] = cost;
            }
        }
    }
}
