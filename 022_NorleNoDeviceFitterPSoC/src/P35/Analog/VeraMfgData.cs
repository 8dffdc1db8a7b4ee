namespace NorleNo.Device.FitterPSoC.P35.Analog
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Collections.Generic;
	using System.Diagnostics;

	using NorleNo.Common.Base;
	using NorleNo.Common.Db.DeviceDb;
	using NorleNo.Common.Db.DeviceDb.Arch;
	using NorleNo.Device.FitLib.Tools;
	using NorleNo.Device.FitterPSoC.Common.Analog;
	using NorleNo.Device.FitterPSoC.P35.Arch;
	using NorleNo.Device.FitterPSoC.Common.Mapped;


#pragma warning disable 1591

	/// <summary>
	/// Super Net
	/// </summary>
	[DebuggerDisplay("Super={Name}")]
	internal class CyVeraSuperNet : CyVeraNet
	{
		internal enum SuperNetType { NEST, JOIN }
		private string m_name;
		private SuperNetType m_type;
		// CyVeraNet objects
		private List<CyVeraNet> m_subnets;

		internal CyVeraSuperNet(CyVeraNetMgr netmgr, string name, SuperNetType type) : base(netmgr, null)
		{
			m_name = name;
			m_type = type;
			m_subnets = new List<CyVeraNet>();
			netmgr.AddSuperNet(this);
		}

		public override string Name { get { return m_name; } }

		public bool IsSuperNesting { get { return m_type == CyVeraSuperNet.SuperNetType.NEST; } }

		public bool IsSuperJoining { get { return m_type == CyVeraSuperNet.SuperNetType.JOIN; } }

		public void AddSubNet(CyVeraNet subnet, string reason)
		{
			// Sets the back-reference and reason on the subnet; a subnet added to a second
			// supernet is repointed to the new one but stays in the first list.
			m_subnets.Add(subnet);
			subnet.SuperNet = this;
			subnet.SubNetReason = reason;
		}

		public IEnumerable<CyVeraNet> SubNets {
			get { return m_subnets; }
		}

	}  // CyVeraSuperNet

	/// <summary>
	/// Switch
	/// </summary>
	internal class CyVeraSwitch : ICyAnalogCgSwitch
	{
		private CyVeraNodeData m_nodeData;

		internal CyVeraSwitch(CyHGraphNode<CyVeraNodeData,CyVeraEdgeData> baseNode)
		{
			m_nodeData = baseNode.Data;
		}

		public CyAnalogInfoBase Info
		{
			get
			{
				CyAnalogInfoBase info = m_nodeData.Parent.GetConnection(m_nodeData.CommonApiEdge);
				return info;
			}
		}

		public override bool Equals(object obj)
		{
			CyVeraSwitch that = obj as CyVeraSwitch;
			if (that == null) return false;
			// Two switch wrappers are equal when they wrap the same node data object, so separate
			// GetSwitch calls for the same node compare equal.
			return Object.ReferenceEquals(this.m_nodeData, that.m_nodeData);
		}

		public override int GetHashCode()
		{
			return m_nodeData.GetHashCode();
		}

	}  // CyVeraSwitch

	/// <summary>
	/// Amux
	/// </summary>
	[DebuggerDisplay("Mux={Name} |Arms|={m_arms.Count} |Targets|={m_targets.Count}")]
	internal class CyVeraMux : ICyAnalogCgMux
	{
		private const int NO_TARGET = -1;

		private CyPkAmuxCell m_amuxCell;
		private CyVeraNetMgr m_netmgr;

		private bool m_isPlaced;

		private List<CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData>> m_preferredWires;

		private CyVeraNet m_mouth;
		// Arms is one per input.  For multiple inputs which are tied together in an ASet, the net will be the same
		// in more than one arm.
		// For shorts, a CyVeraShortNet object can exist from one input, and a regular net from another input
		// at the same time.  We have to be able to deal with that since the m_amuxCell, which is immutable,
		// can't be changed based on placement.
		// The placer works with nets; it doesn't know anything about shorts.  We treat it as an error to have
		// an arm connect to both a CyVeraShortNet and any other net.
		private CyVeraNetList m_arms;
		private CyVeraNet m_eye;
		private CyVeraNet m_nose;
		// A wire target is a connection out of the VeraMux into a particular consuming VeraNet.  But it's possible
		// to have multiple Arms attached to the same Target.
		// We need a table that maps from arm ID to target ID.
		private int[] m_armToTarget;
		// Targets is a unique list of all the VeraNets that connect to the VeraMux via some Arm.
		// The ordinal positions of this list establish the target IDs.
		private CyVeraNetList m_targets;
		// A locked target route is one that globally belongs to a particular target (two tags on the route say so),
		// but we are now projecting it onto a particular (target ID, arm ID) key.  There is at most one locked
		// target (thus route) per target ID, customarily the route that will use the fewest mux tabs (but that
		// shouldn't matter in any way).
		private List<CyVeraLockedRoute> m_lockedTargetRoutes;

		private CyVeraHNodeList m_targetSwitchInner;
		private CyVeraHNodeList m_targetSwitchOuter;
		private CyVeraHNodeList m_targetSwitchEndPt;
		private CyVeraHNodeList[] m_targetSwitches;

		public CyVeraMux(CyPkAmuxCell amux, CyVeraNetMgr netmgr)
		{
			m_amuxCell = amux;
			m_netmgr = netmgr;

			m_mouth = netmgr.GetNet(amux.Vout);
			m_mouth.AddMux(this);

			m_arms = new CyVeraNetList(amux.MuxinWidth);
			m_lockedTargetRoutes = new List<CyVeraLockedRoute>();
			for (int armId = 0; armId < amux.MuxinWidth; ++armId) {
				CySignal sig = amux.GetMuxin(armId);
				CyVeraNet net = netmgr.GetNet(sig);
				net.AddMux(this);
				m_arms.Add(net);
				m_lockedTargetRoutes.Add(null);
			}

			// Eye and Nose are internal nets private to this mux; GetNetName gives them their
			// names.
			m_eye = new CyVeraNet(netmgr, null);
			m_eye.AddMux(this);
			m_nose = new CyVeraNet(netmgr, null);
			m_nose.AddMux(this);

			m_armToTarget = new Int32[m_arms.Count];
			m_targets = m_netmgr.VeraCache.GrabNetList();
			DetermineTargets();

			m_targetSwitchInner = new CyVeraHNodeList(m_targets.Count);
			m_targetSwitchOuter = new CyVeraHNodeList(m_targets.Count);
			m_targetSwitchEndPt = new CyVeraHNodeList(m_targets.Count);
			// Index order must match the CyMuxSwitchLocation values, since SetTargetSwitch and
			// GetTargetSwitch index by (int)side.
			m_targetSwitches = new CyVeraHNodeList[3]{ m_targetSwitchInner, m_targetSwitchOuter, m_targetSwitchEndPt };
		}

		public CyVeraMgr MyMgr { get { return m_netmgr.MyMgr; } }

		public bool IsAtMostOneSwitch { get { return m_amuxCell.OnlyOneInputActive; } }

		private void DetermineTargets()
		{
			// Arms fed by the Mouth net itself get NO_TARGET. Arms sharing a net share one target
			// ID, and target IDs follow first appearance: arms A,B,A,mouth give targets 0,1,0,-1.
			for (int armId = 0; armId < m_arms.Count; ++armId) {
				CyVeraNet net = m_arms[armId];
				if (net == m_mouth) {
					m_armToTarget[armId] = NO_TARGET;
					continue;
				}
				int foundId = m_targets.IndexOf(net);
				if (foundId >= 0) {
					m_armToTarget[armId] = foundId; // Piggyback with existing target
				} else {
					// New target
					m_armToTarget[armId] = m_targets.Count;
					m_targets.Add(net);
				}
			}
		}

		public string Name { get { return "Amux::" + m_amuxCell.Name; } }

		public string AmuxCellName { get { return m_amuxCell.Name; } }

		public string GetNetName(CyVeraNet net)
		{
			if (net == Eye) return "AmuxEye::" + m_amuxCell.Name;
			if (net == Nose) return "AmuxNose::" + m_amuxCell.Name;
			return null;
		}

		public bool IsPlaced
		{
			get { return m_isPlaced; }
			set { m_isPlaced = value; }
		}

		public CyP3Chip Chip { get { return MyMgr.Design.Chip as CyP3Chip; } }

		public bool IsDoubleSwitching { get { return ! (m_amuxCell.MuxSwitchType == CyPkAmuxCell.SwitchType.SINGLE); } }

		public bool IsSingleSwitching { get { return !IsDoubleSwitching; } }

		public bool IsDynamicSwitching { get { return (m_amuxCell.MuxSwitchType == CyPkAmuxCell.SwitchType.DOUBLE_DYNAMIC); } }

		public bool IsStaticSwitching { get { return !IsDynamicSwitching; } }

		#region Nets

		public CyVeraNet Mouth { get { return m_mouth; } }

		public CyVeraNetList Arms { get { return m_arms; } }

		public CyVeraNetList Targets { get { return m_targets; } }

		public List<CyVeraLockedRoute> LockedTargetRoutes { get { return m_lockedTargetRoutes; } }

		public void LockArm(Int32 arm, CyVeraLockedRoute route)
		{
			// Locks are stored by the arm's target ID, so arms sharing a target overwrite each
			// other's lock. An arm with NO_TARGET would index -1 and throw. The list has one slot
			// per arm but only target indices are used.
			m_lockedTargetRoutes[m_armToTarget[arm]] = route;
		}

		public CyVeraNet Eye { get { return m_eye; } }

		public CyVeraNet Nose { get { return m_nose; } }

		public bool IsInHead(CyVeraNet net)
		{
			return (net == Eye || net == Nose || net == Mouth);
		}
		#endregion

		#region CyVeraMux

		public CyPkAmuxCell AmuxCell { get { return m_amuxCell; } }

		public ICyPkAnalogMuxCell MuxCell { get { return m_amuxCell; } }

		#endregion

		#region PreferredWires

		public void AddPreferredWire(CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> wire) {
			if (m_preferredWires == null)
			{
				m_preferredWires = new List<CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData>>() { wire };
				return;
			}
			m_preferredWires.Add(wire);
		}

		public void AddPreferredWires(IEnumerable<CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData>> wires) {
			if (m_preferredWires == null) {
				m_preferredWires = new List<CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData>>(wires);
				return;
			}
			m_preferredWires.AddRange(wires);
		}

		public void MarkPreferredWires()
		{
			if (m_preferredWires != null) {
				for (int ii = 0; ii < m_preferredWires.Count; ii++) {
					CyVeraEdgeData edgeData = m_preferredWires[ii].Data;
					// Cost 0 makes these wires free to the router; UnmarkPreferredWires puts -1
					// back, which turns the override off.
					edgeData.OverrideCost = 0.0;
				}
			}
		}

		public void UnmarkPreferredWires()
		{
			if (m_preferredWires != null) {
				for (int ii = 0; ii < m_preferredWires.Count; ii++) {
					CyVeraEdgeData edgeData = m_preferredWires[ii].Data;
					edgeData.OverrideCost = -1.0;
				}
			}
		}
		#endregion

		#region Target Switching Methods

		void ClearTargetSwitches()
		{
			m_targetSwitchInner.Clear();
			m_targetSwitchOuter.Clear();
			m_targetSwitchEndPt.Clear();
			for (Int32 nth = 0; nth < m_targets.Count; ++nth) {
				m_targetSwitchInner.Add(null);
				m_targetSwitchOuter.Add(null);
				m_targetSwitchEndPt.Add(null);
			}
		}

		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "targetIdx")]
		void AssertValidTargetIndex(Int32 targetIdx)
		{
		}

		void SetTargetSwitch(CyMuxSwitchLocation side, CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node, Int32 targetIdx)
		{
			AssertValidTargetIndex(targetIdx);
			m_targetSwitches[(int)side][targetIdx] = node;
		}

		CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> GetTargetSwitch(CyMuxSwitchLocation side, Int32 targetIdx)
		{
			AssertValidTargetIndex(targetIdx);
			CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node = m_targetSwitches[(int)side][targetIdx];
			return node;
		}

		public CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> GetArmSwitch(CyMuxSwitchLocation side, int armId)
		{
			int targetIdx = m_armToTarget[armId];
			if (targetIdx == NO_TARGET) return null;
			return GetTargetSwitch(side, targetIdx);
		}

		public ICyAnalogCgSwitch GetSwitch(CyMuxSwitchLocation side, int armId)
		{
			CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> switchNode = GetArmSwitch(side, armId);
			if (switchNode == null) return null;
			return new CyVeraSwitch(switchNode);
		}

		public ICyAnalogCgNet Guts { get { return m_eye; } }

		public bool IsNotSetOuterTargetSwitch(int nth)
		{
			return GetTargetSwitch(CyMuxSwitchLocation.OUTER, nth) == null;
		}

		void ComputeTargetSwitchesOuter()
		{
			// Refills each switch list with one null per target, so every target index can be used
			// before any switch is found.
			ClearTargetSwitches();

			CyVeraRouteList targetMarkeds = m_netmgr.VeraCache.GrabRouteList(Targets);
			targetMarkeds.ColorAsTargets(null, null, null, null);

			CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> lastApiAbleNode = null;
			CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> lastNodeThatAvoidsEndPt = null;
			// Walks the Nose route in order. The first time a target is hit, the outer switch
			// becomes the last API-able node on a muxable parent seen since the previous target,
			// and the end-point switch becomes the last node that is not advanced-virtual. Both
			// trackers reset, so a later target cannot reuse a node. Either can be null if no such
			// node lay between the two targets.
			foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node in Nose.Route.Nodes) {
				if (node.Data.IsApiAble && node.Data.Parent.IsMuxable) lastApiAbleNode = node;
				if (!node.Data.IsAdvancedVirtual) lastNodeThatAvoidsEndPt = node;
				// BrandId is the target index set by ColorAsTargets; later hits on the same target
				// are ignored.
				if (node.Data.IsTarget && IsNotSetOuterTargetSwitch(node.Data.BrandId)) {
					// target net nth
					SetTargetSwitch(CyMuxSwitchLocation.OUTER, lastApiAbleNode, node.Data.BrandId);
					lastApiAbleNode = null;
					SetTargetSwitch(CyMuxSwitchLocation.ENDPT, lastNodeThatAvoidsEndPt, node.Data.BrandId);
					lastNodeThatAvoidsEndPt = null;
				}
			}

			targetMarkeds.UnColorAsTargets();
			m_netmgr.VeraCache.DropRouteList(targetMarkeds);
		}

		/// <summary>
		/// Compute the target switches.
		/// When we are fast and loose, we'll allow the target switches to be non-unique with respect to other routes.
		/// </summary>
		public void ComputeTargetSwitches(bool allowNonUniqueInner)
		{
			ComputeTargetSwitchesOuter();

			// With an empty Eye route there are no back-links to walk, so only the outer and
			// end-point switches are set.
			if (Eye.Route.IsEmpty) return;

			// With this, we can find paths into any node in a resequence!
			EstablishEyeRouteInGraph();

			CyVeraRouteList mouthMarker = MyMgr.VeraCache.GrabRouteList(Mouth.Route);
			mouthMarker.ColorAsSources();

			// MarkNonUniqueNodes returns the backmost node reached from an outer switch. If that
			// node is not a Mouth source, the path back is shared with another route, so no unique
			// inner switch can be chosen and a message is reported instead.
			bool usedNonUnique = false;
			for (Int32 targetId = 0; targetId < m_targets.Count; ++targetId) {
				CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> outerSwitchNode = GetTargetSwitch(CyMuxSwitchLocation.OUTER, targetId);
				CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> backmostNode = CyVeraRouter.MarkNonUniqueNodes(outerSwitchNode);
				if (outerSwitchNode != null && !backmostNode.Data.IsSource) usedNonUnique = true;
			}

			mouthMarker.UnColorAsSources();
			MyMgr.VeraCache.DropRouteList(mouthMarker);

			if (usedNonUnique) {
				apr.NoMuxInnerSwitch(CyVeraMgr.MsgMgr, CyVeraMgr.ExecName, Name);
			} else {
				Boolean allUnique = true;
				for (Int32 targetId = 0; targetId < m_targets.Count; ++targetId) {
					CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> bestCandidateNode = null;
					CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> outerSwitchNode = GetTargetSwitch(CyMuxSwitchLocation.OUTER, targetId);
					// Walks back from the outer switch toward the source and keeps overwriting the
					// candidate, so the chosen inner switch is the backmost API-able node that was
					// not gathered, not the outer switch itself.
					for (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node = outerSwitchNode; node != null; node = node.Data.BackNode) {
						if (node != outerSwitchNode && !node.Data.IsGathered && node.Data.IsApiAble) bestCandidateNode = node;
					}
					if (bestCandidateNode != null) {
						// Success
						SetTargetSwitch(CyMuxSwitchLocation.INNER, bestCandidateNode, targetId);
					} else {
						// If one target has no unique candidate, the other targets' inner switches
						// are thrown away below when non-unique inner switches are allowed, and
						// otherwise kept as they are.
						allUnique = false;  // "Give up"
					}
				}

				// Under NGS, this is what we want to do
				// Otherwise, we would just have to take an error.
				if (!allUnique) {
					if (allowNonUniqueInner) {
						// Retry drops the IsGathered condition, so a node shared with another
						// route may be chosen. Targets with no API-able node behind the outer
						// switch keep a null inner switch.
						for (Int32 targetId = 0; targetId < m_targets.Count; ++targetId) m_targetSwitchInner[targetId] = null;
						for (Int32 targetId = 0; targetId < m_targets.Count; ++targetId) {
							CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> bestCandidateNode = null;
							CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> outerSwitchNode = GetTargetSwitch(CyMuxSwitchLocation.OUTER, targetId);
							for (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node = outerSwitchNode; node != null; node = node.Data.BackNode) {
								if (node != outerSwitchNode && node.Data.IsApiAble) bestCandidateNode = node;
							}
							if (bestCandidateNode != null) SetTargetSwitch(CyMuxSwitchLocation.INNER, bestCandidateNode, targetId);
						}
					}
				}
			}

			// BackNode/BackEdge and the coloring left by the BFS are cleared here, so later
			// routing starts from a clean graph.
			MyMgr.CleanARGNodes();
		}

		#endregion

		#region Cleaned up methods

		void EstablishRouteInGraphByBFS(CyVeraRoute route)
		{
			if (route.IsEmpty) return;
			// Clean out above
			CyVeraRouteList omarks = MyMgr.VeraCache.GrabRouteList(Mouth.Route);
			omarks.ColorAsSources();

			List<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>> queue = new List<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>>();
			foreach (CyGraphComponent nodeOrEdge in route) {
				CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node = nodeOrEdge as CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>;
				if (node != null) {
					// Only source-colored nodes (those on the Mouth route) that are not routing
					// locations seed the queue; every node and edge of the route is marked visited
					// so the walk below stays on it.
					if (node.Data.IsSource && (!node.Data.IsVisited && !node.Data.IsRoutingLocation)) queue.Add(node); // These should be the settling tank node(s)
					node.Data.IsVisited = true;
				} else {
					CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge = nodeOrEdge as CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData>;
					edge.Data.IsVisited = true;
				}
			}

			// Breadth-first walk limited to this route: an edge or node counts only if it was
			// marked visited above, so the walk never leaves the route. Each reached node gets
			// BackNode/BackEdge pointing one step toward a source, and routing locations get
			// back-links but are not expanded further.
			while (queue.Count > 0) {
				CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> tnode = queue[0];
				queue.RemoveAt(0);
				foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> tedge in tnode.Edges) {
					if (tedge.Data.IsVisited && tedge != tnode.Data.BackEdge) {
						foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> tltedge in tedge.Nodes) {
							if (tltedge.Data.IsVisited && tltedge != tnode) {
								tltedge.Data.BackNode = tnode;
								tltedge.Data.BackEdge = tedge;
								if (!tltedge.Data.IsRoutingLocation) queue.Add(tltedge);
							}
						}
					}
				}
			}

			foreach (CyGraphComponent nodeOrEdge in route) {
				CyHGraphNode<CyVeraNodeData,CyVeraEdgeData> node = nodeOrEdge as CyHGraphNode<CyVeraNodeData,CyVeraEdgeData>;
				if (node != null) {
					node.Data.IsVisited = false;
					if (node.Data.IsSource) continue;
				} else {
					// Back-links written by the BFS above stay on the nodes; only the IsVisited
					// marks set on this route are cleared here.
					CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge = nodeOrEdge as CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData>;
					edge.Data.IsVisited = false;
				}
			}

			omarks.UnColorAsSources();
			MyMgr.VeraCache.DropRouteList(omarks);
		}

		void EstablishEyeRouteInGraph()
		{
			EstablishRouteInGraphByBFS(Eye.Route);
		}

		internal void EstablishMuxRouteInGraph()
		{
			EstablishEyeRouteInGraph();
			EstablishRouteInGraph(Nose.Route);
		}

		void EstablishRouteInGraph(CyVeraRoute route)
		{
			CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> lastNode = null;
			CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> lastEdge = null;
			Int32 same = 0;
			foreach (CyGraphComponent nodeOrEdge in route) {
				// The route lists node, edge, node, edge and so on. State 0 expects a node and
				// links it back to the previous node and edge. In state 1, a second node in a row
				// replaces lastNode without linking, so that pair gets no back-link.
				switch (same) {
					case 0: // node
						CyHGraphNode<CyVeraNodeData,CyVeraEdgeData> node = nodeOrEdge as CyHGraphNode<CyVeraNodeData,CyVeraEdgeData>;
						if (lastNode != null) {
							node.Data.BackNode = lastNode;
							node.Data.BackEdge = lastEdge;
						}
						lastNode = node;
						same = 1;
						break;
					case 1: // edge
						lastEdge = nodeOrEdge as CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData>;
						if (lastEdge != null) {
							same = 0;
						} else {
							lastNode = nodeOrEdge as CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>;
							same = 1;
						}
						break;
				}
			}

			VerifyAcyclicRouteInGraph(route);
		}

		private static void VerifyRouteNotIsVisited(CyVeraRoute route)
		{
			foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node in route.Nodes) {
			}
		}

		/// <summary>
		/// This does a depth-first search rooted by "node" on the route entered into the graph (the route of one of Eye, Nose or Mouth)
		/// It looks for a node that is already "visited" (presumably belonging to the route of another net).  Normally this
		/// won't happen.
		/// </summary>
		private static void VerifyAcyclicPathInGraph(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node, string muxName)
		{
			// Follows BackNode links from the node, marking each one visited. Reaching a node
			// already marked means the back-links loop, so an internal error naming the mux is
			// reported and the marks set so far are left in place.
			for (CyHGraphNode<CyVeraNodeData,CyVeraEdgeData> search = node; search != null; search = search.Data.BackNode) {
				if (search.Data.IsVisited) {
					string msg = "An invalid analog route was generated. This is a known issue which can occur when a mux constraint is used on a mux which connects to unfixed pins. To resolve this error,  try fixing the placement of pins connecting to mux \"" + muxName + "\"";
					pft.InternalError(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, msg);
					return;
				}
				search.Data.IsVisited = true;
			}
			// Second pass clears the marks the first pass set, so the next start node in
			// VerifyAcyclicRouteInGraph begins with a clean chain.
			for (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> unsearch = node; unsearch != null; unsearch = unsearch.Data.BackNode) {
				unsearch.Data.IsVisited = false;
			}
		}

		private void VerifyAcyclicRouteInGraph(CyVeraRoute route)
		{
			VerifyRouteNotIsVisited(route);
			foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node in route.Nodes) {
				VerifyAcyclicPathInGraph(node, AmuxCellName);
			} // Violation in this loop means something wrong with spof's routing that appears once in a thousand builds
			VerifyRouteNotIsVisited(route);
		}

		#endregion Cleaned up Methods
	}  // CyVeraMux

#pragma warning restore 1591

}  // NorleNo.Device.FitterPSoC.P35.Analog
