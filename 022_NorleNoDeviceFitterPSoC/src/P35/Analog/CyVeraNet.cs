/*
 * Models analog routing in three parts: a route as a list of graph nodes and edges, a locked route
 * made of several route segments, and a net that owns its signal, connected nodes, muxes, current
 * and prior routes, nesting links and routing barriers. A route sorts its mixed items into nodes
 * or edges by type test. It finds unique nodes and edges by setting the shared IsVisited flag on
 * each item and clearing it again afterwards, and it sums costs over the unique edges only. Routes
 * are reused: RecycleClean wipes one for reuse and RecycleNext chains it in the cache. A net hands
 * its routes back to that cache through ClearRouteInfo.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Analog;

namespace NorleNo.Device.FitterPSoC.P35.Analog
{
	#region Route Class

	/// <summary>
	/// A route is a list of nodes and edges kept in insertion order; HeadItem, LastNode and GetLegs
	/// all depend on that order.
	/// </summary>
	[DebuggerDisplay("RouteId={RouteId} Count={Count} Cost={Cost}")]
	internal class CyVeraRoute : List<CyGraphComponent>, ICyCacheable<CyVeraRoute>, IEnumerable<CyHGraphNode<CyVeraNodeData,CyVeraEdgeData>>, IEnumerable<CyHGraphEdge<CyVeraNodeData,CyVeraEdgeData>>
	{
        /// <summary>
        /// This only sets the starting capacity; the list still grows past it.
        /// </summary>
        private const int INIT_SIZE = 7;        // edges of two sub routes of four nodes and one points edge, plus one
		public const int SUBNET_ROUTE_ID = 2000000000;

        CyVeraRoute m_next;         // cache linking
        /// <summary>
        /// Set only by CalculateCost and reset to zero by RecycleClean, so Cost can be out of date
        /// after items change until CalculateCost runs again.
        /// </summary>
        double m_cost;

		/// <summary>
		/// The route id and net are always set together through SetRouteIdNet, and recycling resets
		/// them to 0 and null.
		/// </summary>
		int m_routeId = 0;
		CyVeraNet m_net = null;
        
		#region Construction
        public CyVeraRoute() : base(INIT_SIZE)
        {
        }
		#endregion

		#region ICyCacheable Interface
		/// <summary>
		/// Clears items, cost, id and net so a route taken from the cache carries nothing over from
		/// its last use; RecycleNext is left for the cache to manage.
		/// </summary>
		public void RecycleClean(CyVeraCache cache)
        {
            Clear();
            m_cost = 0;
			SetRouteIdNet(0, null);
        }

        /// <summary>
        /// Link the cache uses to chain free routes together.
        /// </summary>
        public CyVeraRoute RecycleNext
        {
            get { return m_next; }
            set { m_next = value; }
        }
		#endregion

		#region Access

        /// <summary>
        /// Returns the route itself, so changes made through Items change this route.
        /// </summary>
        public List<CyGraphComponent> Items
        {
            get { return this; }
        }

		public void SetRouteIdNet(int routeId, CyVeraNet net)
		{
			m_routeId = routeId;
			m_net = net;
		}

		public int RouteId
		{
			get { return m_routeId; }
		}
		public CyVeraNet Net
		{
			get { return m_net; }
		}

		/// <summary>
		/// Recomputed on every read over unique edges, so an edge listed twice counts once: edges
		/// A, B, A with wire costs 1 and 2 give 3, not 4.
		/// </summary>
		public double WireCost
		{
			get
			{
				double cost = 0.0;
				foreach (CyHGraphEdge<CyVeraNodeData,CyVeraEdgeData> edge in GetUniqueEdges())
				{
					cost += edge.Data.WireCost;
				}
				return cost;
			}
		}

		/// <summary>
		/// Cost is figured out by phases.
		/// </summary>
		public void CalculateCost(CyVeraPhase phase)
		{
			m_cost = 0.0;

			foreach (CyHGraphEdge<CyVeraNodeData,CyVeraEdgeData> edge in GetUniqueEdges())
			{
				m_cost += edge.Data.Cost(phase);
			}
		}

		public double Cost
		{
			get { return m_cost; }
		}

		/// <summary>
		/// Keeps duplicates and item order, unlike GetUniqueNodes; with a null cache a new list is
		/// allocated instead of one taken from the cache.
		/// </summary>
		public CyVeraHNodeList GetNodeList(CyVeraCache cache)
		{
            CyVeraHNodeList nodes;
            if (cache != null)
            {
                nodes = cache.GrabHNodeList();
            }
            else
            {
                nodes = new CyVeraHNodeList();
            }
            nodes.AddRange(Nodes);
            return nodes;
		}

		/// <summary>
		/// Visitation marks the node, don't use this is there is risk
		/// that an evaluation is ongoing.
		/// </summary>
		public CyVeraHNodeList GetUniqueNodes(CyVeraMgr mgr)
		{
            // The result list comes from the manager's cache rather than a new allocation.
            CyVeraHNodeList nodeList = mgr.VeraCache.GrabHNodeList();
			GetUniqueNodesHelper(nodeList);
			return nodeList;
		}

		/// <summary>
		/// Visitation marks the node, don't use this is there is risk
		/// that an evaluation is ongoing.
		/// </summary>
		public List<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>> GetUniqueNodes()
        {
            List<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>> nodeList = new List<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>>();
            GetUniqueNodesHelper(nodeList);
			return nodeList;
		}

		/// <summary>
		/// First pass adds only nodes whose flag is clear and then sets it, so nodes A, B, A give
		/// [A, B]. A node already flagged on entry is left out, which is why a concurrent
		/// evaluation that uses the flags would corrupt the result.
		/// </summary>
		private void GetUniqueNodesHelper(ICollection<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>> nodeList)
		{
			foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node in Nodes)
			{
				if (node.Data.IsVisited == false)
				{
					nodeList.Add(node);
					node.Data.IsVisited = true;
				}
			}

			// Clears the flags set above so later unique lookups and evaluations see nodes
			// unmarked; only listed nodes are cleared.
			foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node in nodeList)
			{
				node.Data.IsVisited = false;
			}
		}

		/// <summary>
		/// Visitation marks the edge, don't use this is there is risk
		/// that an evaluation is ongoing.
		/// </summary>
		public List<CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData>> GetUniqueEdges()
		{
			// Same mark-then-clear scheme as the node helper, applied to edges; WireCost and
			// CalculateCost both rely on it.
			List<CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData>> edgeList = new List<CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData>>();
			foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge in Edges)
			{
				if (edge.Data.IsVisited == false)
				{
					edgeList.Add(edge);
					edge.Data.IsVisited = true;
				}
			}

			foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge in edgeList)
			{
				edge.Data.IsVisited = false;
			}

			return edgeList;
		}
		
		#endregion

		#region Composite access

        /// <summary>
        /// Returning this under an interface type selects which explicit GetEnumerator runs, so
        /// Nodes yields only nodes.
        /// </summary>
        public IEnumerable<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>> Nodes
        {
            get
            {
                return this;
            }
        }

        public IEnumerable<CyHGraphEdge<CyVeraNodeData,CyVeraEdgeData>> Edges
        {
            get
            {
                return this;
            }
        }
        #endregion

        IEnumerator<CyHGraphNode<CyVeraNodeData,CyVeraEdgeData>> IEnumerable<CyHGraphNode<CyVeraNodeData,CyVeraEdgeData>>.GetEnumerator()
        {
			// Items that are neither nodes nor edges are skipped by both enumerators.
			foreach (CyGraphComponent item in Items)
			{
				CyHGraphNode<CyVeraNodeData,CyVeraEdgeData> node = item as CyHGraphNode<CyVeraNodeData,CyVeraEdgeData>;
				if (node != null)
				{
					yield return node;
				}
			}
        }

        IEnumerator<CyHGraphEdge<CyVeraNodeData,CyVeraEdgeData>> IEnumerable<CyHGraphEdge<CyVeraNodeData,CyVeraEdgeData>>.GetEnumerator()
        {
			foreach (CyGraphComponent item in Items)
			{
				CyHGraphEdge<CyVeraNodeData,CyVeraEdgeData> edge = item as CyHGraphEdge<CyVeraNodeData,CyVeraEdgeData>;
				if (edge != null)
				{
					yield return edge;
				}
			}
        }

		#region Route Keepers
		/// <summary>
		/// Starts a new indented line at the first node, after any node that follows a node, or
		/// when a node's parent differs from the BirthParent of the edge just before it. Two spaces
		/// mark a new line after a node and four after an edge. For N1(P), E1(P), N2(P), N3(Q) this
		/// gives "\n  N1E1N2\n  N3".
		/// </summary>
		public string GetLegs()
		{
			const string groupIndent = "  ";
			const string groupMembersIndent = "    ";

			StringBuilder fld = new StringBuilder();

			CyAspNodeData lastParent = null;
			CyAspNodeData curParent = null;
			bool start = true;
            foreach (CyGraphComponent item in this)
            {
                CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node = item as CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>;
                if (node != null)
				{
					curParent = node.Data.Parent;
					if (curParent != lastParent || start)
					{
						fld.Append("\n");
						if (start == true)
						{
							fld.Append(groupIndent);
						}
						else
						{
							fld.Append(groupMembersIndent);
						}
					}
					fld.Append(CyVeraNodeData.GetLeg(node));
					lastParent = curParent;
					// Set back to true after every node, so two nodes in a row always split lines.
					start = true;
				}
				else
				{
					CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge = item as CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData>;
					if (edge != null)
					{
						curParent = edge.Data.BirthParent;
						fld.Append(CyVeraEdgeData.GetLeg(edge));
						lastParent = curParent;
						// After an edge, the next node stays on the same line unless its parent
						// changes.
						start = false;
					}
				}
            }

            return fld.ToString();
		}

		public string GetLegsAsGroup()
		{
			StringBuilder fld = new StringBuilder();
			// GetLegs opens with a newline when the first item is a node, so the brace then stands
			// on its own line.
			fld.Append("{ ");
			fld.Append(GetLegs());
			fld.Append("}");
			return fld.ToString();
		}

		/// <summary>
		/// Each over-used edge is prefixed by its use count as two digits between equals signs; for
		/// example, 3 gives "=03=". Edges are not deduplicated, so a repeated edge appears once per
		/// occurrence.
		/// </summary>
		public string GetOverUsedLegs()
		{
			StringBuilder fld = new StringBuilder();
			foreach (CyHGraphEdge<CyVeraNodeData,CyVeraEdgeData> edge in Edges)
			{
				if (edge.Data.IsOverUsed)
				{
					fld.Append(String.Format("={0:d2}=", edge.Data.UseCount));
					fld.Append(CyVeraEdgeData.GetLeg(edge));
				}
			}
			return fld.ToString();
		}
		#endregion

		/// <summary>
		/// Is this route empty and done?
		/// </summary>
        public bool IsEmpty
        {
            get
            {
                return (Count == 0);
            }
		}

		/// <summary>
		/// Exposes the first link in the route.
		/// </summary>
        public CyGraphComponent HeadItem
        {
            get
            {
                // Throws on an empty route; check IsEmpty first.
                return this[0];
            }
        }

		/// <summary>
		/// Deletes the head item.
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "item")]
		internal void DeleteHeadItem(CyGraphComponent item)
        {
            // Removes whatever is at index 0; the argument does not choose what is removed.
            RemoveAt(0);
        }

		/// <summary>
		/// Exposes the last item if it is a node.
		/// </summary>
		public CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> LastNode
        {
            get
            {
                // Null when the last item is an edge; throws on an empty route.
                return this[Count - 1] as CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>;
            }
        }

        public CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> LastEdge
        {
            get
            {
                return this[Count - 1] as CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData>;
            }
        }

		/// <summary>
		/// Checks for singuarity of a node.
		/// </summary>
		public bool IsSoleNode
        {
            get
            {
                // A route holding a single edge gives false.
                return (Count == 1) && (this[0] as CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> != null);
            }
        }

		/// <summary>
		/// Exposes the Sole Node.
		/// </summary>
		public CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> SoleNode
        {
			get
			{
                // Does not check Count, so callers should test IsSoleNode first; null when the
                // first item is an edge.
                return this[0] as CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>;
			}
        }

		/// <summary>
		/// Exposes the place of the route's net, if any.
		/// </summary>
		public CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> Place
        {
            get
            {
				// Both Place and IsPlaced depend on the net's place, so an unattached route is
				// never placed.
				if (Net==null)
				{
					return null;
				}
				return Net.PlaceForNet;
            }
        }

		public bool IsPlaced
		{
			get
			{
				if (Net == null)
				{
					return false;
				}
				return Net.HasPlaceForNet;
			}
		}

	}

	#endregion Route Class

	#region LockedRoute Class
    
    /// <summary>
    /// Groups route segments into one locked route; the two properties below are plain settings
    /// read and written by callers.
    /// </summary>
    internal class CyVeraLockedRoute
    {
        bool m_needsExtension = false;

        // Some dynamic route use links not appearing as edges.
        // Such links are enumerated by item.
        // Hence, recall all the items in the route, not only
        // those in the implied graph, which never contains the links.
        CyVector<CyVeraRoute> m_routeSegments;
        
        /// <summary>
        /// -1 until a caller sets a position.
        /// </summary>
        int m_outerSwitch = -1;

        public CyVeraLockedRoute()
        {
            m_routeSegments = new CyVector<CyVeraRoute>();
        }

        public CyVeraLockedRoute(CyVeraRoute rt)
        {
            // Capacity 1 suits the single starting segment; AddSegment can still append more.
            m_routeSegments = new CyVector<CyVeraRoute>(1);
            m_routeSegments.Add(rt);
        }

        public void AddSegment(CyVeraRoute rt)
        {
            m_routeSegments.Add(rt);
        }

        public bool NeedsExtension
        {
            get { return m_needsExtension; }
            set { m_needsExtension = value; }
        }

        public int OuterSwitchPosition
        {
            get { return m_outerSwitch; }
            set { m_outerSwitch = value; }
        }

        public IEnumerable<CyVeraRoute> RouteSegments
        {
            get { return m_routeSegments; }
        }

        public IEnumerable<CyGraphComponent> RouteItems
        {
            get
            {
                // Walks segments in the order they were added, so items shared by two segments are
                // yielded twice.
                foreach (CyVeraRoute route in RouteSegments)
                {
                    foreach (CyGraphComponent item in route.Items)
                    {
                        yield return item;
                    }
                }
            }
        }

        public CyVeraRoute SoleRoute
        {
            // Throws if the default constructor was used and no segment was added.
            get { return m_routeSegments[0]; }
        }

        public bool IsSingleSegment
        {
            get { return m_routeSegments.Count == 1; }
        }

        public bool Contains(CyGraphComponent item)
        {
            // Linear search through every segment until the first hit.
            foreach (CyVeraRoute route in m_routeSegments)
            {
                if (route.Contains(item))
                {
                    return true;
                }
            }
            return false;
        }
    }
    #endregion LockedRoute Class

    #region Net Class

    /// <summary>
    /// A net ties a signal, or a mux-derived name when there is no signal, to its connected nodes,
    /// muxes, routes, super net and barrier nodes.
    /// </summary>
    [DebuggerDisplay("Net={Name}")]
    internal class CyVeraNet : ICyAnalogCgNet
    {
        CyVeraNetMgr m_netmgr;
        CySignal m_signal = null;
        CyVeraHNodeList m_nodes;
        CyVector<CyVeraMux> m_veraMuxes;
        CyHGraphNode<CyVeraNodeData,CyVeraEdgeData> m_placeForNet;
        CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> m_placeForMux;
        CyVeraSuperNet m_superNet = null;
        string m_subNetReason;
        /// <summary>
        /// Null until AddBarrierNodes runs; IsRestricted treats null as unrestricted.
        /// </summary>
        List<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>> m_barrierNodes = null;

        // routes
        CyVeraRoute m_route;
        /// <summary>
        /// The previous route, kept beside the current one; both go back to the cache in
        /// ClearRouteInfo.
        /// </summary>
        CyVeraRoute m_prior;
        CyVeraLockedRoute m_lockedRoute = null;

        #region Creation
        internal CyVeraNet(CyVeraNetMgr netmgr, CySignal signal)
        {
            m_netmgr = netmgr;
            m_signal = signal;
            m_veraMuxes = new CyVector<CyVeraMux>();
        }
        #endregion

        #region Base Net Access

        public CyVeraMgr MyMgr
        {
            get
            {
                return m_netmgr.MyMgr;
            }
        }

        public bool IsSignal
        {
            get
            {
                return (Signal != null);
            }
        }

        /// <summary>
        /// Returns the signal name if signal, else it's apparent.
        /// </summary>
        public virtual string Name
        {
            get
            {
                // Without a signal the name comes from the first mux, so such a net needs at least
                // one mux by this point.
                if (Signal == null)
                {
                    return VeraMuxes[0].GetNetName(this);
                }
                return Signal.Name;
            }
        }

        public CySignal Signal
        {
            get
            {
                return m_signal;
            }
            protected set
            {
                m_signal = value;
            }
        }

        /// <summary>
        /// Gets or sets the list of connected graph nodes.
        /// </summary>
        public CyVeraHNodeList Nodes
        {
            get
            {
                return m_nodes;
            }
            set
            {
                m_nodes = value;
            }
        }

        public List<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>> NodeList
        {
            get
            {
                // Falls back to the manager's shared empty list so callers can enumerate without a
                // null check; Nodes itself can still return null.
                return m_nodes ?? m_netmgr.EmptyNodeList;
            }
        }

        public CyVector<CyVeraMux> VeraMuxes
        {
            get
            {
                return m_veraMuxes;
            }
        }
        #endregion Base Net Access

        #region Api Net Access

        public IEnumerable<ICyAnalogCgMux> Muxes
        {
            get
            {
                foreach (CyVeraMux mux in m_veraMuxes)
                {
                    yield return mux;
                }
            }
        }

        /// <summary>
        /// Lazily yields a new CyVeraSwitch wrapper for each node on the net's own route that has a
        /// CommonApiEdge. It then does the same for each node on a mux nose route that is API-able
        /// and whose parent is not muxable. Route must be non-null when enumeration starts.
        /// </summary>
        public IEnumerable<ICyAnalogCgSwitch> Switches
        {
            get
            {
                foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node in Route.Nodes)
                {
                    if (node.Data.CommonApiEdge != null)
                    {
                        yield return new CyVeraSwitch(node);
                    }
                }
                foreach (CyVeraMux mux in Muxes)
                {
                    foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node in mux.Nose.Route.Nodes)
                    {
                        if (node.Data.IsApiAble && !node.Data.Parent.IsMuxable)
                        {
                            yield return new CyVeraSwitch(node);
                        }
                    }
                }
            }
        }
        #endregion Api Net access

        #region Composite access

        public CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> PlaceForNet
        {
            get
            {
                return m_placeForNet;
            }
            set
            {
                m_placeForNet = value;
            }
        }

        public bool HasPlaceForNet
        {
            get
            {
                return m_placeForNet != null;
            }
        }

        public bool HasPlaceForMux
        {
            get
            {
                return m_placeForMux != null;
            }
        }

        public CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> PlaceForMux
        {
            get
            {
                return m_placeForMux;
            }
            set
            {
                m_placeForMux = value;
            }
        }

        /// <summary>
        /// Gets the current route for the net.
        /// </summary>
        public CyVeraRoute Route
        {
            get
            {
                return m_route;
            }
            internal set
            {
                m_route = value;
            }
        }

        /// <summary>
        /// Gets the prior route for the net.
        /// </summary>
        public CyVeraRoute Prior
        {
            get
            {
                return m_prior;
            }
            internal set
            {
                m_prior = value;
            }
        }

        public CyVeraLockedRoute LockedRoute
        {
            get
            {
                return m_lockedRoute;
            }
            internal set
            {
                m_lockedRoute = value;
            }
        }

        public bool IsMuxEye
        {
            get
            {
                // Each role test below is true if any mux this net belongs to names it in that
                // role.
                foreach (CyVeraMux mux in VeraMuxes)
                {
                    if (mux.Eye == this)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool IsMuxNose
        {
            get
            {
                foreach (CyVeraMux mux in VeraMuxes)
                {
                    if (mux.Nose == this)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool IsMuxMouth
        {
            get
            {
                foreach (CyVeraMux mux in VeraMuxes)
                {
                    if (mux.Mouth == this)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public CyVeraMux GetMuxWithGuts
        {
            get
            {
                // Returns the first match in the order the muxes were added through AddMux.
                foreach (CyVeraMux mux in VeraMuxes)
                {
                    if ((mux.Eye == this) || (mux.Nose == this))
                    {
                        return mux;
                    }
                }
                return null;
            }
        }

        public bool IsMuxGuts
        {
            get
            {
                return GetMuxWithGuts != null;
            }
        }

        public bool IsNotMuxGuts
        {
            get
            {
                return GetMuxWithGuts == null;
            }
        }

        public bool IsMuxArm
        {
            get
            {
                // True as soon as one mux does not count this net in its head.
                foreach (CyVeraMux mux in VeraMuxes)
                {
                    if (!mux.IsInHead(this))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool IsMultiMux
        {
            get
            {
                return VeraMuxes.Count > 1;
            }
        }

		public bool IsOverUsed
		{
			get
			{
				if (Route == null)
				{
					return false;
				}
				// Checks every edge occurrence and stops at the first over-used one; a net with no
				// route is never over-used.
				foreach (CyHGraphEdge<CyVeraNodeData,CyVeraEdgeData> edge in Route.Edges)
				{
					if (edge.Data.IsOverUsed)
					{
						return true;
					}
				}
				return false;
			}
		}
        #endregion Composite access

		#region Route Keepers
		/// <summary>
		/// Drops the prior and current routes to the cache
		/// and disconnects them from the net.
		/// </summary>
		public void ClearRouteInfo()
		{
            // Both routes go back to the cache before the fields are nulled, so the net keeps no
            // reference to routes the cache can hand out again.
            if (m_prior != null)
            {
                m_netmgr.VeraCache.DropRoute(m_prior);
            }
            if (m_route != null)
            {
                m_netmgr.VeraCache.DropRoute(m_route);
            }
			m_prior = null;
			m_route = null;
        }

        public void AddMux(CyVeraMux mux)
        {
            // Duplicate muxes are ignored.
            if (!m_veraMuxes.Contains(mux))
            {
                m_veraMuxes.Add(mux);
                // Once the net is in more than one mux and is a mouth of any of them, the first
                // mux is reported against each other one. With three muxes that means pairs (0,1)
                // and (0,2), and adding the third repeats the (0,1) message.
                if (IsMultiMux && IsMuxMouth)
                {
                    for (int ix = 1; ix < VeraMuxes.Count; ix++)
                    {
                        apr.MuxIsInterconnected(CyVeraMgr.MsgMgr, CyVeraMgr.ExecName, VeraMuxes[0].AmuxCell.Name, VeraMuxes[ix].AmuxCell.Name, Name);
						// Any such pairing marks the whole design invalid.
						MyMgr.IsDesignInvalid = true;
					}
                }
            }
        }
		#endregion

        #region Nest Access
        public bool IsSubNet
        {
            get { return m_superNet != null; }
        }

        public bool IsNotSubNet
        {
            get { return m_superNet == null; }
        }

        public CyVeraSuperNet SuperNet
        {
            get { return m_superNet; }
            set { m_superNet = value; }
        }

        public bool IsNested
        {
            // Both tests depend on the super net's mode, so a net that is not a subnet is neither
            // nested nor joined.
            get { return IsSubNet && SuperNet.IsSuperNesting; }
        }

        public bool IsJoined
        {
            get { return IsSubNet && SuperNet.IsSuperJoining; }
        }

        public CyVeraNet TopNestedNet
        {
            // Climbs only through nesting super nets, while UltraNet climbs through any super net.
            // For A nested in S1 and S1 joined in S2, TopNestedNet is S1 and UltraNet is S2.
            get
            {
                if (IsNested)
                {
                    return SuperNet.TopNestedNet;
                }
                return this;
            }
        }

        public CyVeraNet UltraNet
        {
            get
            {
                if (IsSubNet)
                {
                    return SuperNet.UltraNet;
                }
                return this;
            }
        }

        public string SubNetReason
        {
            get { return m_subNetReason; }
            set { m_subNetReason = value; }
        }

        public bool IsSuperNet
        {
            get { return this is CyVeraSuperNet; }
        }

        public CyVeraSuperNet AsSuperNet
        {
            get { return this as CyVeraSuperNet; }
        }

        public bool IsNotSuperNet
        {
            get { return !(this is CyVeraSuperNet); }
        }
        #endregion

        #region Restriction
        /// <summary>
        /// Call ApplyRestrictions and StripRestrictions only when this is true, since BarrierNodes
        /// is null otherwise.
        /// </summary>
        public bool IsRestricted
        {
            get { return m_barrierNodes != null; }
        }

        public void ApplyRestrictions()
        {
            foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node in BarrierNodes)
            {
                // The reason text marks each barrier node for the current pass; StripRestrictions
                // sets it back to null.
                node.Data.AsBarrierNow = "signal has restricted routing";
            }
        }

        public void StripRestrictions()
        {
            foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node in BarrierNodes)
            {
                node.Data.AsBarrierNow = null;
            }
        }

        internal IEnumerable<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>> BarrierNodes
        {
            get { return m_barrierNodes; }
        }

        /// <summary>
        /// Creates the list on first use, and each later call appends; duplicates are kept.
        /// </summary>
        internal void AddBarrierNodes(IEnumerable<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>> nodes)
        {
            if (m_barrierNodes == null)
            {
                m_barrierNodes = new List<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>>();
            }
            m_barrierNodes.AddRange(nodes);
        }
        #endregion

        #region Compound Node
        public bool IsSoleNode
        {
            get
            {
                // These node-count tests read m_nodes directly, so Nodes must be assigned first.
                return m_nodes.Count == 1;
            }
        }

        public bool IsNoneNode
        {
            get
            {
                return m_nodes.Count == 0;
            }
        }

        public CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> SoleNode
        {
            get
            {
                return m_nodes[0];
            }
        }

        public bool IsJustSoleNodeOrPlaced
        {
            get
            {
                // True for one node with no place, or no nodes with a place; one node plus a place
                // gives false.
                return (IsSoleNode && !HasPlaceForNet) || (IsNoneNode && HasPlaceForNet);
            }
        }
        #endregion

        #region Route Keepers
        public string GetLegsAndPlace()
        {
            // A null node list gives an empty string, and the place's leg, if any, goes on the
            // end.
            string legs = Nodes != null ? Nodes.GetLegs() : String.Empty;
            if (HasPlaceForNet)
            {
                legs += CyVeraNodeData.GetLeg(PlaceForNet);
            }
            return legs;
        }
        #endregion
    }
    #endregion Net Class
}
