/*
 * Represents one signal's net in the analog router. It holds the nodes the net must join, any
 * locked route nodes, and the routed result as a list of node segments. ClearConnections drops the
 * connections and the results. PopulateLockedNodes must run before IsLocked can be true. After
 * routing, the segments are read back in several ways: as ADV nodes, as a list of switches, as
 * point-to-point paths rebuilt from the first segment, as an open/closed switch report, as an
 * overuse count, and as a printed path listing. A failed route is reported through the fitter
 * message manager.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.IO;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Resources;
using CyFitterMessages = NorleNo.Device.FitterPSoC.Common.Analog.apr;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{

	[DebuggerDisplay("Name={Name} IsMux={IsMux} NumConnections={NumConnections} NumMuxInputs={NumMuxInputs}")]
	[System.Diagnostics.DebuggerDisplay("Name={Name} IsMux={IsMux} NumConnections={NumConnections} NumMuxInputs={NumMuxInputs}")]
	internal class CyPkRtrNet : ICyAnalogCgNet
	{

		#region Public Props
		/// <summary>
		/// Of these capability strings, only "DeepSleep" is acted on here, when route-failure
		/// warnings are printed.
		/// </summary>
		public ISet<string> CapabilitiesRequired { get; private set; }
		public virtual bool IsMux { get { return false; } }
		public virtual bool IsNetTie { get { return false; } }
		public virtual bool IsHwMux { get { return false; } }
		public bool IsAllUnfixedIOs { get; set; }
		public bool RequiresCodegen { get; set; }

		public bool IsCapSenseNet
		{
			get { return m_isCapSenseNet; }
			// Setting this to true also clears RequiresCodegen, but setting it to false does not
			// restore RequiresCodegen. The constructor sets RequiresCodegen before this, so a new
			// net keeps RequiresCodegen true.
			set
			{
				m_isCapSenseNet = value;
				if (value)
				{
					RequiresCodegen = false;
				}
			}
		}

		/// <summary>
		/// Defaults to the net itself. PrintSolution falls back to this net's Name if this is set
		/// to null.
		/// </summary>
		public CyPkRtrNet NetForUsage { get; set; }
		public ISet<CyPkRtrNet> Subnets { get; private set; }
		/// <summary>
		/// LockedNodes is null until PopulateLockedNodes runs, so this is false before that call.
		/// </summary>
		public bool IsLocked { get { return LockedNodes != null && LockedNodes.Count > 0; } }
		public bool IsSarMuxVPlusInput { get; set; }
		public bool IsSarMuxVMinusInput { get; set; }
		public bool IsSarMuxCommonNeg { get; set; }
		#endregion

		public CySignal Signal { get; private set; }
		public string Name { get { return Signal.Name; } }
		/// <summary>
		/// Returns the live backing list, so callers that change it change this net's connections.
		/// </summary>
		public IList<CyPkRtrNode> Connections { get { return m_directConnects; } }
		public bool IsRoutedByAnotherNet { get; set; }
		public ISet<CyPkRtrNode> AllStaticNodes { get; set; }
		/// <summary>
		/// Each inner list is one routed segment, and StaticSolutions[0] is the root.
		/// RouteToBeginning expects the first node of every later segment to appear in some
		/// segment, so that the chain leads back to StaticSolutions[0].
		/// </summary>
		public List<List<CyPkRtrNode>> StaticSolutions { get; set; }
		public List<CyPort> DbPorts { get; set; }
		public List<CyPkRtrNode> LockedNodes { get; private set; }	
		internal ISet<CyPkRtrMuxNet> InputForMuxes { get; private set; }
	    protected List<CyPkRtrNode> m_directConnects;
		private bool m_isCapSenseNet;
		private List<List<CyPkRtrNode>> m_p2pSegments;

		public CyPkRtrNet(CySignal sig)
		{
			IsAllUnfixedIOs = true;
			Signal = sig;
			m_directConnects = new List<CyPkRtrNode>();
			IsSarMuxCommonNeg = false;
			IsSarMuxVMinusInput = false;
			IsSarMuxVPlusInput = false;
			InputForMuxes = new HashSet<CyPkRtrMuxNet>();
			RequiresCodegen = true;
			IsCapSenseNet = false;
			CapabilitiesRequired = new HashSet<string>();
			NetForUsage = this;			// usually a net attributes to itself
			Subnets = new HashSet<CyPkRtrNet>();
		}

		#region Routability  methods

		/// <summary>
		/// Resets LockedNodes, then reads the comma-separated node names from the "locked_route"
		/// property. If any name is unknown it returns false and leaves LockedNodes empty.
		/// Otherwise it also locks every wire next to a locked switch. For example, a locked switch
		/// swA with edges to wires w1 and w2 gives LockedNodes = [swA, w1, w2].
		/// </summary>
		public virtual bool PopulateLockedNodes(Dictionary<string, CyPkRtrNode> nodeDict)
		{
			LockedNodes = new List<CyPkRtrNode>();
			var name = Signal.Design.NameMgr.FindName("locked_route");
			CyProp prop = Signal.GetProp(name);
			if (prop != null)
			{
				CyName value = prop.GetAs<CyName>();
				string strList = value.Value;
				List<CyPkRtrNode> nodeList = GetNodeList(nodeDict, strList);
				if (nodeList == null) return false;

				LockedNodes.AddRange(nodeList);
			}

			// Using a set means a wire shared by two locked switches is collected once. The
			// Contains check below also skips wires that were already named in the property.
			HashSet<CyPkRtrNode> wiresFromLockedSwitches = new HashSet<CyPkRtrNode>();
			foreach (var node in LockedNodes)
			{
				if (node.IsSwitch)
				{
					foreach (var edge in node.AllEdges)
					{
						var other = CyPkRtrEdge.GetOtherNode(edge, node);
						if (other.IsWire)
						{
							wiresFromLockedSwitches.Add(other);
						}
					}
				}
			}

			foreach (var node in wiresFromLockedSwitches)
			{
				if (LockedNodes.Contains(node) == false) LockedNodes.Add(node);
			}
					
			return true;
		}


		/// <summary>
		/// Splits on commas and trims each name, skipping empty entries, so "a, ,b" yields [a, b].
		/// At the first name missing from nodeDict it reports the name and returns null, discarding
		/// any matches found before it.
		/// </summary>
		protected List<CyPkRtrNode> GetNodeList(Dictionary<string, CyPkRtrNode> nodeDict, string lockedList)
		{
			var nodeList = new List<CyPkRtrNode>();
			string[] strs = lockedList.Split(',');
			foreach (string s in strs)
			{
				string trimmedStr = s.Trim();
				if (trimmedStr == string.Empty) continue;

				CyPkRtrNode node;
				if (nodeDict.TryGetValue(trimmedStr, out node))
				{
					nodeList.Add(node);
				}
				else
				{
					CyFitterMessages.UnknownItemInLockedRoute(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, Name, trimmedStr);
					return null;
				}
			}

			return nodeList;
		}

		public void AddConnection(CyPkRtrNode node)
		{
			m_directConnects.Add(node);
		}

		/// <summary>
		/// The solutions are cleared together with the connections because they were routed for the
		/// old connections.
		/// </summary>
		public virtual void ClearConnections()
		{
			m_directConnects.Clear();
			StaticSolutions = null;
			AllStaticNodes = null;
		}

		public CyPkRtrNode GetConnection(int ix)
		{
			return m_directConnects[ix];
		}

		/// <summary>
		/// This can only set IsAllUnfixedIOs to false, never back to true. The base version always
		/// returns true.
		/// </summary>
		public virtual bool CheckForValidConnections(bool isQuiet)
		{
			bool hasNonIO = HasNonIOs();
			if (hasNonIO)
			{
				IsAllUnfixedIOs = false;
			}

			return true;
		}

		/// <summary>
		/// For each connection, walks its incoming edges. Every non-GPIO wire feeding that terminal
		/// records it in AssociatedTerminals, and the set is created the first time it is needed.
		/// </summary>
		public void MarkTerminalWires()
		{
			foreach (var child in Connections)
			{
				for (int edgeIx = 0; edgeIx < child.NumEdgesIn; ++edgeIx)
				{
					var edge = child.GetEdgeIn(edgeIx);
					var other = CyPkRtrEdge.GetOtherNode(edge, child);
					if (other.IsWire && !other.IsGPIOWire)
					{
						if (other.AssociatedTerminals == null)
						{
							other.AssociatedTerminals = new HashSet<CyPkRtrNode>();
						}

						other.AssociatedTerminals.Add(child);
					}
				}
			}
		}

		/// <summary>
		/// A connection counts as non-IO if it is not a user IO, or if it is a user IO with fewer
		/// than two edges in total. For example, a user IO with one in-edge and no other edges
		/// counts as non-IO. With no connections the result is false.
		/// </summary>
		public bool HasNonIOs()
		{
			bool hasNonIO = false;
			for (int ix = 0; ix < Connections.Count; ++ix)
			{
				CyPkRtrNode connect = GetConnection(ix);
				if (!connect.IsUserIO)
				{
					hasNonIO = true;
					break;
				}

				if (connect.IsUserIO)
				{
					int numEdges = connect.InEdges.Count + connect.OutEdges.Count + connect.BidirEdges.Count;
					if (numEdges < 2)
					{
						hasNonIO = true;
						break;
					}
				}
			}

			return hasNonIO;
		}

		/// <summary>
		/// Flattens StaticSolutions in order. It skips nodes that IsNodeValidForADV rejects and any
		/// name already emitted, so the first occurrence of a name wins. The base version leaves
		/// muxedRouting empty.
		/// </summary>
		public virtual void GatherRouterResults(out CyVector<CyPkADVNode> staticRouting, out CyVector<CyVector<CyPkADVNode>> muxedRouting)
		{
			var nameRepeats = new HashSet<string>();
			staticRouting = new CyVector<CyPkADVNode>();
			muxedRouting = new CyVector<CyVector<CyPkADVNode>>();

			if (StaticSolutions != null)
			{
				foreach (List<CyPkRtrNode> seg in StaticSolutions)
				{
					foreach (CyPkRtrNode node in seg)
					{
						if (!CyPkRtrNode.IsNodeValidForADV(node) || nameRepeats.Contains(node.Name)) continue;
						
						staticRouting.Add(new CyPkADVNode(node.Name, node.NodeType));
						nameRepeats.Add(node.Name);
					}
				}
			}
		}

		/// <summary>
		/// The failure text is always built, but the restriction warnings and the route-failed
		/// message are only sent when isQuiet is false.
		/// </summary>
		public void RouteFailed(bool isQuiet)
		{
			var ports = new StringBuilder();
			StringBuilder targets = new StringBuilder();
			StringBuilder sources = new StringBuilder();
			string indent = "             ";
			GatherForRouteFailed(ports, indent, targets, sources);
			if (!isQuiet)
			{
				PrintRoutingRestrictionWarnings();
				CyFitterMessages.RouteFailed(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, Name, "No valid route exists", ports.ToString(), sources.ToString(), targets.ToString());
			}
		}

		/// <summary>
		/// Treats the first direct connection as the source and the rest as targets, so it needs at
		/// least one connection. Each name is prefixed with indent.
		/// </summary>
		protected virtual void GatherForRouteFailed(StringBuilder ports, string indent, StringBuilder targets, StringBuilder sources)
		{
			sources.AppendLine(indent + m_directConnects[0].Name);
			for (int ix = 1; ix < m_directConnects.Count; ++ix)
			{
				targets.AppendLine(indent + m_directConnects[ix].Name);
			}

			foreach (var port in Signal.Targets)
			{
				ports.AppendLine(indent + port.Name);
			}
		}
		
		protected virtual void PrintRoutingRestrictionWarnings()
		{
			foreach (var req in CapabilitiesRequired)
			{
				if (req == "DeepSleep")
				{
					PrintDeepSleepRestrictionWarning();
				}
			}
		}

		/// <summary>
		/// The first target whose component reports the "DeepSleep" routing capability for its port
		/// becomes compInNormalMode. Every target component that is not that instance is collected,
		/// including those seen before it. For example, targets on A (no DeepSleep), B (DeepSleep)
		/// and C give compInNormalMode = B and the set {A, C}. One message is sent per collected
		/// component, and nothing is sent if no target reports DeepSleep.
		/// </summary>
		private void PrintDeepSleepRestrictionWarning()
		{
			CyComp compInNormalMode = null;
			var compsInAbnormalMode = new HashSet<CyComp>();

			foreach (var port in Signal.Targets)
			{
				var commitsToAnalogMode = port.Comp as ICyPkAnalogModeRequired;
				if (commitsToAnalogMode != null)
				{
					foreach (string cap in commitsToAnalogMode.RoutingCapabilities(port.PortDef))
					{
						if ((cap == "DeepSleep") && (compInNormalMode == null))
						{
							compInNormalMode = port.Comp;
						}
					}
				}

				if (port.Comp != compInNormalMode)
				{
					compsInAbnormalMode.Add(port.Comp);
				}
			}

			if (compInNormalMode != null)
			{
				string compInNormFriendlyName = CyResourceUsage.GetFriendlyName(compInNormalMode.CompDef);
				string compInNormInstName = compInNormalMode.Name.Value;
				
				foreach (var restriction in compsInAbnormalMode)
				{
					CyFitterMessages.DeepSleepBlocksRouting(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, compInNormFriendlyName, compInNormInstName, 
												CyResourceUsage.GetFriendlyName(restriction.CompDef), restriction.Name.Value);
				}
			}
		}

        #endregion

        #region ICyAnalogCgNet

        /// <summary>
        /// The base net has no muxes and returns a new empty list on each call.
        /// </summary>
        public virtual IEnumerable<ICyAnalogCgMux> Muxes
		{
			get { return new List<ICyAnalogCgMux>(); }
		}
		/// <summary>
		/// Lazily passes through GetSwitches(true), so special IO switches are left out.
		/// </summary>
		public IEnumerable<ICyAnalogCgSwitch> Switches
		{
			get
			{
				foreach (var switchNode in GetSwitches(true))
				{
					yield return switchNode;
				}
			}
		}
		#endregion

		// returns a list of all the CyPkRtrSwitchNodes used in this net
		// does not return nodes inside macros that are closed underneath
		public virtual IEnumerable<CyPkRtrSwitchNode> GetSwitches(bool skipSpecialIOSwitches)
		{
			// There is no de-duplication, so a switch that appears in several segments is yielded
			// once per appearance.
			if (StaticSolutions != null)
			{
				foreach (var seg in StaticSolutions)
				{
					foreach (var node in seg)
					{
						var switchNode = node as CyPkRtrSwitchNode;
						if (switchNode == null) continue;
						if (switchNode.IsVirtual) continue;					// don't count virtual switches
						if ((switchNode.IsSpecialIOSwitch) && (skipSpecialIOSwitches)) continue;

						// don't count codegen switches in non codegen net if it's an internal switch
						if (!(!RequiresCodegen && switchNode.IsCSDInternalSwitch)) yield return switchNode;
					}
				}
			}
		}

		#region Analysis Methods So We Can Visualize Better
		/// <summary>
		/// Keeps the first segment as it is, and extends each later segment backwards through
		/// RouteToBeginning. Each returned path therefore starts at the beginning of
		/// StaticSolutions[0].
		/// </summary>
		public List<List<CyPkRtrNode>> StaticP2PSegments()
		{
			if (m_p2pSegments != null) return m_p2pSegments;

			var retList = new List<List<CyPkRtrNode>>();
			if (StaticSolutions != null && StaticSolutions.Count > 0)
			{
				retList.Add(StaticSolutions[0]);

				for (int ix = 1; ix < StaticSolutions.Count; ++ix)
				{
					List<CyPkRtrNode> destSeg = StaticSolutions[ix];
					retList.Add(RouteToBeginning(destSeg, StaticSolutions));
				}
			}

			return retList;
		}

		/// <summary>
		/// Repeatedly finds the first segment, in solns order, that contains the current first
		/// node. It then prepends the nodes that come before that node in the segment, and stops
		/// once that segment is solns[0]. For example, with solns[0] = [a, b, c] and dest = [b, x,
		/// y], b is found at index 1 of solns[0], a is prepended, giving [a, b, x, y], and the loop
		/// ends.
		/// </summary>
		protected List<CyPkRtrNode> RouteToBeginning(List<CyPkRtrNode> destSeg, List<List<CyPkRtrNode>> solns)
		{
			var newList = new List<CyPkRtrNode>(destSeg);

			List<CyPkRtrNode> startList = null;
			do
			{
				CyPkRtrNode startNode = newList[0];
				int ix = -1;
				for (int cIx = 0; cIx < solns.Count; ++cIx)
				{
					ix = solns[cIx].IndexOf(startNode);
					if (ix > -1)
					{
						startList = solns[cIx];
						break;
					}
				}

				// Stepping back one index means the matched node itself is not inserted again.
				// Inserting at the front while walking downwards keeps the original order.
				--ix;
				for (int newIx = ix; newIx >= 0; --newIx)
				{
					newList.Insert(0, startList[newIx]);
				}
			} while (!ReferenceEquals(startList, solns[0]));

			return newList;
		}

		/// <summary>
		/// Both calls pass the sets in swapped order, and the two swaps cancel out. Switches
		/// gathered as open are printed under "Open Switches". Mux nets gather the switches but
		/// print nothing.
		/// </summary>
		public void PrintStaticSwitchAnalysis(TextWriter writer)
		{
			var openSwitches = new HashSet<CyPkRtrSwitchNode>();
			var closedSwitches = new HashSet<CyPkRtrSwitchNode>();

			GatherOpenClosedSwitches(closedSwitches, openSwitches);
			if (!IsMux)
			{
				PrintOpenClosed(closedSwitches, openSwitches, writer);
			}
		}

		protected void PrintOpenClosed(IEnumerable<CyPkRtrSwitchNode> openSwitches, IEnumerable<CyPkRtrSwitchNode> closedSwitches, TextWriter writer)
		{
			writer.WriteLine();
			writer.WriteLine("Open Switches: ");
			foreach (var sw in openSwitches)
			{
				// Both lists print OffResistance as the cost.
				writer.WriteLine("{0, -20} Cost: {1, -6}", sw.Name + ",", sw.GraphNode.OffResistance);
			}

			writer.WriteLine();
			writer.WriteLine("Closed Switches: ");
			foreach (var sw in closedSwitches)
			{
				writer.WriteLine("{0, -20} Cost: {1, -6}", sw.Name + ",", sw.GraphNode.OffResistance);
			}

			writer.WriteLine();
		}

		/// <summary>
		/// A new empty ignore list is passed for each solution, so from this overload the ignore
		/// branch never marks a switch open.
		/// </summary>
		protected void GatherOpenClosedSwitches(HashSet<CyPkRtrSwitchNode> openSwitches, HashSet<CyPkRtrSwitchNode> closedSwitches)
		{
			if (StaticSolutions == null || StaticSolutions.Count == 0) return;

			foreach (var solution in StaticSolutions)
			{
				var ignoreSwitches = new List<CyPkRtrSwitchNode>();
				GatherOpenClosedSwitches(solution, openSwitches, closedSwitches, ignoreSwitches);
			}
		}

		/// <summary>
		/// A search over bidirectional edges, seeded with every wire in the path. An unused switch
		/// is recorded as open. A used switch is recorded as open if it is in ignoreSet and not on
		/// the path. Any other switch is recorded as closed, and the search continues through it to
		/// its other neighbours. The visited set stops nodes from being expanded twice.
		/// </summary>
		protected void GatherOpenClosedSwitches(List<CyPkRtrNode> path, ISet<CyPkRtrSwitchNode> openSwitches, ISet<CyPkRtrSwitchNode> closedSwitches, List<CyPkRtrSwitchNode> ignoreSet)
		{
			var toVisit = new CyLinkedList<CyPkRtrNode>();
			var visited = new HashSet<CyPkRtrNode>();

			// because of the way virtual wires work, we have to prime toVisit with the beginning of the segment plus all the real wires in the segment
			foreach (var item in path)
			{
				if (item.IsWire)
				{
					toVisit.AddFirst(item);
				}
			}

			while (toVisit.Count > 0)
			{
				// Nodes are taken from the end while new ones are added at the front, so nodes are
				// handled first-in, first-out, in breadth-first order.
				CyPkRtrNode curr = toVisit.Last.Value;
				toVisit.RemoveLast();

				if (visited.Contains(curr)) continue;
				visited.Add(curr);
				foreach (CyPkRtrEdge edge in curr.BidirEdges)
				{
					CyPkRtrNode otherNode = CyPkRtrEdge.GetOtherNode(edge, curr);
					if (otherNode.IsSwitch)
					{
						if (!otherNode.IsUsed)
						{
							openSwitches.Add(otherNode as CyPkRtrSwitchNode);
						}
						else if (ignoreSet.Contains(otherNode as CyPkRtrSwitchNode) && !path.Contains(otherNode))
						{
							openSwitches.Add(otherNode as CyPkRtrSwitchNode);
						}
						else
						{
							closedSwitches.Add(otherNode as CyPkRtrSwitchNode);
							// recursively doing this keeps us from missing switches that are closed inside macros
							foreach (var edge2 in otherNode.BidirEdges)
							{
								var btn = CyPkRtrEdge.GetOtherNode(edge2, otherNode);
								if (!ReferenceEquals(btn, curr))
								{
									toVisit.AddFirst(btn);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns -1 when there is no solution but two or more connections, meaning the net should
		/// have been routed. It returns 0 when there are fewer than two connections. Otherwise it
		/// counts the overused nodes of each segment, so a node that appears in several segments is
		/// counted once per segment.
		/// </summary>
		public virtual int OverusedNodes()
		{
			if (StaticSolutions == null || StaticSolutions.Count == 0)
			{
				if (Connections.Count >= 2) return -1;

				return 0;
			}

			int numOverused = 0;
			if (StaticSolutions != null && StaticSolutions.Count > 0)
			{
				foreach (var seg in StaticSolutions)
				{
					numOverused += OverusedInNet(seg);
				}
			}

			return numOverused;
		}

		protected int OverusedInNet(List<CyPkRtrNode> net)
		{
			int numOverused = 0;

			foreach (var node in net)
			{
				if (node.IsOverused) ++numOverused;
			}

			return numOverused;
		}

		public void PrintSolution(TextWriter writer)
		{
			if (StaticSolutions == null || StaticSolutions.Count == 0)
			{
				// Prints "not routed" for a non-mux net with no static solution, or for a mux net
				// that also has no muxed solutions. This only happens when there are at least two
				// connections to join.
				if (!IsMux || (this as CyPkRtrMuxNet).MuxedSolutions == null)
				{
					if (Connections.Count < 2) return;
					writer.WriteLine("** Net {0}", Name);
					writer.WriteLine("    **** not routed ****");
					return;
				}
			}

			string usageName = NetForUsage == null ? Name : NetForUsage.Name;
			writer.WriteLine("** Net {0} (attributed to {1})", Name, usageName);

			// Shared by every path printed for this net, so a node met again reuses the cumulative
			// cost recorded the first time it was seen.
			var swCount = new Dictionary<CyPkRtrNode, double>();

			if (StaticSolutions != null && StaticSolutions.Count > 0)
			{
				bool firstTime = true;
				foreach (var entry in StaticSolutions)
				{
					if (!firstTime)
					{
						writer.WriteLine("    ----- continued");
					}

					firstTime = false;

					PrintOnePath(writer, swCount, entry);
				}
			}

			if (IsMux)
			{
				var mux = this as CyPkRtrMuxNet;
				for (int ix = 0; ix < mux.MuxedSolutions.Count; ++ix)
				{
					CyPkRtrNet inp = mux.GetMuxInput(ix);
					usageName = inp.NetForUsage == null ? inp.Name : inp.NetForUsage.Name;
					writer.WriteLine("  ==> Mux Input {0} (attributed to {1})", inp.Name, usageName);
					PrintOnePath(writer, swCount, mux.MuxedSolutions[ix]);
				}
			}
		}

		/// <summary>
		/// curRes is a running total of switch BaseCost along the path. A node that is already in
		/// swCount resets the total to its recorded value, so a branch continues from the shared
		/// point. For example, wire a, then switch s1 (base 5), then wire w prints 0, 5, 5. A later
		/// path starting at w with switch s2 (base 3) prints 5, 8.
		/// </summary>
		internal static void PrintOnePath(TextWriter writer, Dictionary<CyPkRtrNode, double> swCount, List<CyPkRtrNode> path)
		{
			double curRes = 0.0;
			foreach (CyPkRtrNode node in path)
			{
				double prevRes;
				if (swCount.TryGetValue(node, out prevRes))
				{
					curRes = prevRes;
				}
				else
				{
					if (node.IsSwitch)
					{
						curRes += node.BaseCost;
					}

					swCount.Add(node, curRes);
				}

				int overuse = node.OveruseCount;
				string outStr = String.Format("    {0,-10} {1} {2,-40}{3}", node.NodeType.ToString().ToLower(), curRes, node.Name + " (Base Cost: " + node.BaseCost + ", Path Cost: " + node.CurPathCost[0] + ")",
					(overuse < 1) ? "" : String.Format(" (overuse={0}, pres={1}, acc={2})", overuse + 1, node.PresentCost, node.AccumCost));
				outStr = outStr.TrimEnd();
				writer.WriteLine(outStr);
			}
		}
		#endregion
	}
}
