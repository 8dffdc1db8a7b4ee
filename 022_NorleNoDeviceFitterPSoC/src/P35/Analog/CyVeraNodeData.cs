using System;
using System.Linq;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Parasitics;

using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common;

namespace NorleNo.Device.FitterPSoC.P35.Analog
{
    /// <summary>
    /// Per-node routing data for the graph. Cost and the per-start search maps both use HugeCost to
    /// mean "not reached", so code that resets a node must restore HugeCost rather than zero.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Node={Name} Cost={Cost}")]
    internal class CyVeraNodeData : CyHyperGraph<CyVeraNodeData, CyVeraEdgeData>.PrintData
    {
        /// <summary>
        /// Sentinel for "unreached". IsReached compares strictly below it, so any real path cost
        /// must stay under 1e10.
        /// </summary>
        public const double HugeCost = 1e10;
        public const double BUMPUPMEDIUMCOST = 1000.0; // 1000 ohms aka 1k
        /// <summary>
        /// Brand values are ordered: NOBODY (-2) and SOURCE (-1) sit below TARGET (0), and IsTarget
        /// accepts any value of 0 or more. Any new brand below zero would therefore not count as a
        /// target.
        /// </summary>
        public const int BRAND_NOBODY  = -2;
        public const int BRAND_SOURCE  = -1;
        public const int BRAND_TARGET  = 0;

        private string                      m_name;  // immutable
        private string                      m_ADVentName = null;
        private CyAspEdgeData               m_commonApiEdge = null;
        private CyAspNodeData               m_parent;
        private CyBox                       m_box = null;
        private int                         m_routeId = 0;
        private bool                        m_isHardBarrier = false;    // the node has belongs to one of the blocks involved in the path between a source and destination, but not one of
                                                                        // the blocks for that specific net.  Solution: thru Xs
        private string                      m_asBarrierNow = null;      // special, situation-related "soft" barrier at present (as opposed to "hard" barrier - m_isHardBarrier)
        private double                      m_cost;  // THE CONTROUTING COST
        private CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> m_backNode;
        private CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> m_backEdge;
        private CyVeraHeapNode              m_heapNode;
        //
        // Case 49623 - SqrD model:
        //
        // For each a iterating from the chosen entry node 0 to the destination node d, it is
        // true that Cost(d) - Cost(a) = Cost(d.BackEdge) + Cost(d.BackNode) * NodeCount(d.BackEdge) - Cost(a.BackEdge) - Cost(a.BackNode) * NodeCount(a.BackEdge)
        // thus Cost(d) = Cost(d.BackNode) * NodeCount(d.BackEdge) + SUM_a(Cost(a.BackEdge) + Cost(a.BackNode) * NodeCount(a.BackEdge)).  Notice that the last term is
        // always a constant given a specific a.BackEdge and a.BackNode, including their NodeCount(*) determinations.  Further, for any one a, no matter the entry node,
        // a.BackEdge and a.BackNode are always the same - its a tree structure and those virtual nodes are only known by one virtual edge backwards and only one virtual
        // node backwards.
        // So if we can find a way to have two different m_cost values for each node depending on where we enter, then this model is perfect for finding the global minimum
        // for any net.  Note that m_cost is also used as a marker for reached status (ie not HugeCost) and a flag for route extensions.  Anyway, in this method we
        // need to replace m_cost with many m_costs, one for each incremental path.  This is called the m_costSearch.
        //
        // Since there are many possible entry nodes, any one of which introduces a different m_costSearch, we really need a d.BackNodeSearch, a d.BackEdgeSearch, and
        // a d.HeapNodeSearch as well.
        //
        // This means that we no longer need the m_heapNode, m_backNode, m_backEdge, or even the m_cost properties.  Their functionality is moved into the ...Search
        // properties as described here in comments.  We are phasing them out.  See the new m_costSearch member for more info.
        public CyDictionary<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>, double> m_costSearch;
        public CyDictionary<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>, CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>> m_backNodeSearch;
        public CyDictionary<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>, CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData>> m_backEdgeSearch;
        public CyDictionary<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>, CyVeraHeapNode> m_heapNodeSearch;
        //
        // We introduce a special inter object constraint - heap nodes are only supposed to be seen by their owners.  Thus, no other object is
        // permitted hold or reference any CyVeraHeapNode but the owner, which is this actual node.
        //
        private int m_brandId;
        private bool m_isGathered = false;
        private CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> m_extendFrom;
        CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> m_noseAnchor;
        // Extra care - for any specific node held at node.m_noseAnchor, then node.m_noseAnchor.m_noseAnchor must be null.
        // In other words, there is no anchor chasing!!
        private bool m_isVisited = false;
        private bool m_isBasicAnchor = false;

        /// <summary>
        /// Cost starts at HugeCost and BrandId at BRAND_NOBODY, which are the same values Clean
        /// restores. A freshly built node therefore already passes VerifyIsClean.
        /// </summary>
        public CyVeraNodeData(string name, CyAspNodeData parent)
        {
            m_name = name;
            m_parent = parent;
            Cost = HugeCost;
            m_costSearch = new CyDictionary<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>, double>();
            m_backNodeSearch = new CyDictionary<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>, CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>>();
            m_backEdgeSearch = new CyDictionary<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>, CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData>>();
            m_heapNodeSearch = new CyDictionary<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>, CyVeraHeapNode>();
            BrandId = BRAND_NOBODY;
            IsAdvancedVirtual = false;  // initial and default value
            m_pairedNode = null;
        }
        /// <summary>
        /// Empties only the per-start search maps, which are keyed by entry node. Clean calls this
        /// as its last step, so a reset also drops every earlier entry's costs, back links and heap
        /// nodes.
        /// </summary>
        public void BonusClean()
        {
            m_costSearch.Clear();
            m_backNodeSearch.Clear();
            m_backEdgeSearch.Clear();
            m_heapNodeSearch.Clear();
        }
        /// <summary>
        /// Resets every search field checked by VerifyIsClean. Any new search field must be reset
        /// here and also checked there, or the stress checks will drift apart from the reset.
        /// </summary>
        public void Clean()
        {
            // used only by the route extension cleanup.

            Cost = HugeCost; // By convention, this makes this node "unreached" as far as the search algos are concerned.
            BackNode = null;
            BackEdge = null;
            HeapNode = null;
            BrandId = BRAND_NOBODY; // "virgin"
            IsGathered = false;
            ExtendFrom = null;
            NoseAnchor = null;
            IsVisited = false;
            IsBasicAnchor = false;
            BonusClean();
        }
        /// <summary>
        /// Reports true only when every field is back to the state Clean leaves it in. It does not
        /// check RouteId, the barrier flags or PairedNode, because Clean never resets those.
        /// </summary>
        public bool VerifyIsClean()
        {
            // used for debugging and/or stress tests
            bool bRet = Cost == HugeCost &&
                        BackNode == null &&
                        BackEdge == null &&
                        HeapNode == null &&
                        BrandId == BRAND_NOBODY && // "virgin"
                        !IsGathered &&
                        ExtendFrom == null &&
                        NoseAnchor == null &&
                        !IsVisited &&
                        !IsBasicAnchor &&
                        m_backEdgeSearch.Count == 0 &&
                        m_backNodeSearch.Count == 0 &&
                        m_heapNodeSearch.Count == 0 &&
                        m_costSearch.Count == 0;
            return bRet;
        }

        public string Name
        {
            get { return(m_name); }
        }
        public string ADVentName
        {
            get { return(m_ADVentName); }
            set { m_ADVentName = value; }
        }
        public bool IsADVentOpen
        {
            get { return(CyADVentName.IsOpen(ADVentName)); }
        }
        public CyAspEdgeData CommonApiEdge
        {
            get { return(m_commonApiEdge); }
            set { m_commonApiEdge = value; }
        }
        public bool IsApiAble
        {
            get { return(CommonApiEdge != null); }
        }
        public bool IsBlock
        {
            get { return(AspNodeData.Type == CyAspNodeData.CyAspNodeDataType.Block); }
        }
        public bool IsPartOfActualSwitch
        {
            get { return(Parent.Type == CyAspNodeData.CyAspNodeDataType.SwitchGroup || Parent.Type == CyAspNodeData.CyAspNodeDataType.MuxGroup); }
        }
        /// <summary>
        /// This checks Parent.Type rather than AspNodeData.Type. Both return the same parent, so
        /// the property is true only for MuxGroup and never for RoutingLocation.
        /// </summary>
        public bool IsAtMostOne  // There are two structures that are AtMostOne's- MuxGroup, and RoutingLocations.  Routing location is not a Mux, its a shared port.  Thats why we check the Parent instead of AspNodeData here.
        {
            get { return (Parent.Type == CyAspNodeData.CyAspNodeDataType.MuxGroup); }
        }
        public bool IsRoutingLocation
        {
            get { return (AspNodeData.Type == CyAspNodeData.CyAspNodeDataType.RoutingLocation); }
        }
        public CyAspNodeData AspNodeData
        {
            get { return (m_parent); }
        }
        public CyAspNodeData Parent
        {
            get { return(m_parent); }
        }
        public CyHGraphNode<NodeData, EdgeData> SNLNode { get; set; }
        public CyHGraphEdge<NodeData, EdgeData> SNLEdge { get; set; } // The only reason this is here is because I needed a bogus edge to make an unreachable parasitic node.  Base parasitics do not handle echo-type properties - SNLNods and SNLEdges are isomorphic structures for the CYCAD part to work.
        public CyBox Box
        {
            get { return(m_box); }
            set { m_box = value; }
        }
        public int RouteId
        {
            get { return(m_routeId); }
            set { m_routeId = value; }
        }
        public bool IsAdvancedVirtual { get; set; }
        public bool IsHardBarrier
        {
            get
            {
                return(m_isHardBarrier);
            }
            set
            {
                m_isHardBarrier = value;
            }
        }
        /// <summary>
        /// A node counts as a barrier if it is a hard barrier or if any soft-barrier text is set.
        /// An empty string still counts as a barrier, and only null clears it.
        /// </summary>
        public bool IsBarrier
        {
            get { return(IsHardBarrier || m_asBarrierNow != null); }
        }
        public bool IsNotBarrier
        {
            get { return(!IsBarrier); }
        }
        /// <summary>
        /// Returns an empty string when the node is not a barrier. When both kinds apply, the
        /// hard-barrier tag comes first and the soft-barrier text is appended after it.
        /// </summary>
        public string WhyIsBarrier
        {
            get
            {
                string retVal = "";
                if (IsHardBarrier)
                    retVal = "[" + "HardBarrier" + "]";
                if (m_asBarrierNow != null)
                    retVal += m_asBarrierNow;
                return(retVal);
            }
        }
        public string AsBarrierNow
        {
            internal get { return(m_asBarrierNow); }
            set { m_asBarrierNow = value; }
        }
        /// <summary>
        /// Marks every edge reachable from this node with the given reason, spreading through the
        /// end nodes of each edge. API-able nodes stop the spread, and edges that already carry the
        /// reason are skipped, which is what stops the recursion from cycling.
        /// </summary>
        public static void InvalidateLocalEdges(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node, CyVeraNotValidForRouteReason reason)
        {
            if (node.Data.IsApiAble)
            {
                return;
            }
            foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge in node.Edges)
            {
                // With reason None, an edge that is already valid is skipped and invalid ones are
                // reset to valid. This means passing None spreads a re-validation rather than an
                // invalidation.
                if (reason == CyVeraNotValidForRouteReason.None)
                {
                    if (edge.Data.IsValidForRoute)
                    {
                        continue;
                    }
                }
                else
                {
                    // A flags test: the edge is skipped only when every bit of the reason is
                    // already set. An edge that holds just part of the reason gets the rest OR-ed
                    // in, and the spread carries on through it.
                    if ((edge.Data.NotValidForRouteReason & reason) == reason)
                    {
                        continue;
                    }
                }
                edge.Data.SetIsNotValidForRoute(reason);
                foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> opp in edge.Nodes)
                {
                    // The edge's node list includes the current node itself. Revisiting it ends
                    // quickly only because this edge now passes the skip test above.
                    InvalidateLocalEdges(opp, reason);
                }
            }
        }
        /// <summary>
        /// Marks only the one edge returned by CyVeraMgr.SoleEdge. Unlike InvalidateLocalEdges,
        /// nothing spreads to neighbouring nodes.
        /// </summary>
        public static void InvalidateSoleEdge(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node, CyVeraNotValidForRouteReason reason)
        {
            // has to be custom for an API node.
            CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge = CyVeraMgr.SoleEdge(node);
            edge.Data.SetIsNotValidForRoute(reason);
        }
        /// <summary>
        /// Walks the node's edges and returns true if any of them has a non-zero UseCount. API-able
        /// nodes always return false, so the walk never goes past them.
        /// </summary>
        public static bool IsLocalEdgeUsed(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node)
        {
            // Since you cannot typically enter from a unused perimeter edge nor exit to one, these nodes (actually this component of theirs) can be detected as noise as this time and be swept.
            // By "noise" Im refeferring to the red herrings that crisscross in the boxes. We want to kill these crises, I mean crisscross nodes and edges.
            //
            if (node.Data.IsApiAble)
                return(false); // edges of API nodes (aka routing locations, also called fake pins by some) are not used for local usage purposed - an API node can be used repeatedly.
            foreach (var edge in node.Edges)
            {
                if (edge.Data.UseCount != 0)
                {
                    return(true);
                }
                // Returns the result from the first other node on the first unused edge. Any
                // remaining edges of this node are never looked at after that point.
                foreach (var n in edge.Nodes)
                {
                    if ((object)n != node)
                    {
                        return (IsLocalEdgeUsed(n));
                    }
                }
            }
            return(false);
        }
        /// <summary>
        /// A null key, or an entry node with no stored cost yet, reads as HugeCost, which means
        /// unreached for that entry.
        /// </summary>
        public double GetCostSearch(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> key)
        {
            if (key == null)
            {
                return(HugeCost);
            }
            if (!m_costSearch.ContainsKey(key))
            {
                return(HugeCost);
            }
            return(m_costSearch[key]);
        }
        /// <summary>
        /// No null check is made here, unlike the getter. The dictionary's own handling of a null
        /// key applies.
        /// </summary>
        public void SetCostSearch(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> key, double cost)
        {
            m_costSearch[key] = cost;
        }
        /// <summary>
        /// Returns null both when the key is null and when nothing has been recorded for that entry
        /// node.
        /// </summary>
        public CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> GetBackNodeSearch(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> key)
        {
            if (key == null)
            {
                return(null);
            }
            if (!m_backNodeSearch.ContainsKey(key))
            {
                return(null);
            }
            return(m_backNodeSearch[key]);
        }
        public void SetBackNodeSearch(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> key, CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> back)
        {
            m_backNodeSearch[key] = back;
        }
        /// <summary>
        /// Returns null both when the key is null and when nothing has been recorded for that entry
        /// node.
        /// </summary>
        public CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> GetBackEdgeSearch(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> key)
        {
            if (key == null)
            {
                return(null);
            }
            if (!m_backEdgeSearch.ContainsKey(key))
            {
                return(null);
            }
            return(m_backEdgeSearch[key]);
        }
        public void SetBackEdgeSearch(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> key, CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> back)
        {
            m_backEdgeSearch[key] = back;
        }
        /// <summary>
        /// Returns null both when the key is null and when nothing has been recorded for that entry
        /// node.
        /// </summary>
        public CyVeraHeapNode GetHeapNodeSearch(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> key)
        {
            if (key == null)
            {
                return(null);
            }
            if (!m_heapNodeSearch.ContainsKey(key))
            {
                return(null);
            }
            return(m_heapNodeSearch[key]);
        }
        public void SetHeapNodeSearch(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> key, CyVeraHeapNode node)
        {
            m_heapNodeSearch[key] = node;
        }

        public double Cost
        {
            get
            {
                return(m_cost);
            }
            set
            {
                m_cost = value;
            }
        }
        public CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> BackNode
        {
            get
            {
                return(m_backNode);
            }
            set
            {
                m_backNode = value;
            }
        }
        public CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> BackEdge
        {
            get
            {
                return(m_backEdge);
            }
            set
            {
                m_backEdge = value;
            }
        }
        public CyVeraHeapNode HeapNode
        {
            get
            {
                return(m_heapNode);
            }
            set
            {
                m_heapNode = value;
            }
        }
        public int BrandId
        {
            get
            {
                return(m_brandId);
            }
            set
            {
                m_brandId = value;
            }
        }
        public bool IsGathered
        {
            get
            {
                return(m_isGathered);
            }
            set
            {
                m_isGathered = value;
            }
        }
        public CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> ExtendFrom
        {
            get
            {
                return(m_extendFrom);
            }
            set
            {
                m_extendFrom = value;
            }
        }
        public CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> NoseAnchor
        {
            get
            {
                return (m_noseAnchor);
            }
            set
            {
                m_noseAnchor = value;
            }
        }
        public bool IsVisited
        {
            get
            {
                return(m_isVisited);
            }
            set
            {
                m_isVisited = value;
            }
        }
        public bool IsBasicAnchor
        {
            get
            {
                return(m_isBasicAnchor);
            }
            set
            {
                m_isBasicAnchor = value;
            }
        }
        /// <summary>
        /// A node counts as reached if it has been visited, or if its single-search Cost is below
        /// HugeCost. The per-start cost maps are not consulted.
        /// </summary>
        public bool IsReached
        {
            get { return(IsVisited || Cost < HugeCost); }
        }
        public bool IsSource
        {
            get { return(BrandId == BRAND_SOURCE); }
        }
        public bool IsTarget
        {
            // Every brand of 0 or more is a target, so BRAND_TARGET acts as the lowest target id
            // rather than a single value.
            get { return(BrandId >= BRAND_TARGET); }
        }
        /// <summary>
        /// A node with an ExtendFrom edge came from a route extension. Natural sources and targets
        /// are the ones that have no such edge.
        /// </summary>
        public bool IsNotCorona
        {
            get { return(ExtendFrom == null); }
        }
        public bool IsSourceNatural
        {
            get { return(IsSource && IsNotCorona); }
        }
        public bool IsTargetNatural
        {
            get { return(IsTarget && IsNotCorona); }
        }
        public bool IsBornNatural
        {
            get { return (IsSourceNatural || IsTargetNatural); }
        }
        public bool IsStayAwakeVerboten { get; set; }
        /// <summary>
        /// Formats the name followed by the zero-padded id, for example "(X (007)##) ". The tag
        /// "!!" marks an API-able mux node and "##" marks other API-able nodes.
        /// </summary>
        public static string GetLeg(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node)
        {
            string legend = "";
            if (node.Data.IsApiAble)
            {
                legend = (node.Data.IsAtMostOne ? "!!" : "##");
            }
            return ("(" + node.Data.Name + " (" + node.Id.ToString("D3") + ")" + legend + ") ");
        }
        public void ClearRouteInfo()
        {
            RouteId = 0;
        }
        public void Print(System.IO.TextWriter dst, Object ignore)
        {
            dst.Write("Name={0}; Type={1}; Impedance={2}, ADVent={3}", Name, Parent.Type.ToString(), Parent.Imped.ToString(), ADVentName);
            if (Parent.Type == CyAspNodeData.CyAspNodeDataType.Block)
            {
                dst.Write("; Block={0}; Index={1}; Port={2}", Parent.CompdefName, Parent.ItemIdx, Parent.PortName);
            }
        }
        public bool IsPassThru
        {
            get {return(Parent.Type == CyAspNodeData.CyAspNodeDataType.PassThru);}
        }
        private CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> m_pairedNode;
        public CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> PairedNode
        {
            get { return (m_pairedNode); }
            set { m_pairedNode = value; }
        }
    } // class CyVeraNodeData
} // namespace NorleNo.Device.FitterPSoC.P35.Analog
