/*
 * Fixes analog routing places before routing starts. It reads placement directives on signals and
 * location-constraint cells, and it lets a place and its left and right halves hold only one usage
 * and owner, recording which net or mux owns each. It then flags the route that bridges the two
 * halves of each used split place as a hard barrier. Initialize must run first, because it builds
 * the bridge routes that DoFixedPlacement later burns. Every failure raises one shared error
 * counter, and DoFixedPlacement marks the design invalid if that counter is nonzero.
 */
using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.P35.Arch;

namespace NorleNo.Device.FitterPSoC.P35.Analog
{
    //========================================================

    internal class CyVeraLocMgr : CyVeraLocMgrBase
    {
        /// <summary>
        /// Gives the manager's graph to the base and keeps the manager, through which the router,
        /// cache, net manager and design are reached.
        /// </summary>
        public CyVeraLocMgr(CyVeraMgr mgr)
            : base(mgr.MyARG)
        {
            m_mgr = mgr;
        }

        public CyVeraMgr MyMgr
        {
            get { return m_mgr; }
        }
        CyVeraMgr m_mgr;

        /// <summary>
        /// Sends debug output through the manager, tagged with this class's label.
        /// </summary>
        void _DebugLine_(string fmtMsg, params object[] args)
        {
            MyMgr._DebugLine_("VeraLocMgr", fmtMsg, args);
        }

        //--------------------------------------------------------

        protected CyVeraNetMgr NetMgr
        {
            get { return MyMgr.NetMgr; }
        }

        //--------------------------------------------------------

        void PopulatePlaceToBridge()
        {
            // Walks each place from AmuxBusL up to, but not including, ZZZ. Only places that
            // PlaceToHalves splits get a bridge: a one-hop route from the left-half node to the
            // right half's neighbour list, stored by place index. A failed search only counts an
            // error and stores nothing for that place.
            for (CyVeraPlace place = CyVeraPlace.AmuxBusL; place != CyVeraPlace.ZZZ; ++place)
            {
                CyVeraPlace placeL, placeR;
                if (PlaceToHalves(place, out placeL, out placeR))
                {
                    CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> nodeL = PlaceToNode(placeL);
                    CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> nodeR = PlaceToNode(placeR);
                    var neighborsR = MyMgr.VeraCache.GrabHNodeList(nodeR);
                    CyVeraRoute route, flip;
                    // These three flags set the search mode passed to the router: hard barriers
                    // not considered, non-barrier nodes legal, and no path through a second hop.
                    const bool considerHardBarrier = false;
                    const bool isNonBarrierLegal = true;
                    const bool isPathThroughSecondHopAllowed = false;
                    var err = MyMgr.Router.pvt_FindBestRouteOneHop(nodeL, neighborsR, out route, out flip, considerHardBarrier, isNonBarrierLegal, isPathThroughSecondHopAllowed);
                    if (err.IsOk)
                    {
                        m_placeToBridge[(int)place] = route;
                    }
                    else
                    {
                        ++m_usageErrors;
                    }
                }
            }
        }


        //--------------------------------------------------------

        void VerifyAsNonBarrier()
        {
            foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge in MyMgr.MyARG.Edges)
            {

            }
        }

        //--------------------------------------------------------

        public void Initialize()
        {
            // Order matters: base setup, then the bridge routes, which BurnOurBridges later reads
            // during DoFixedPlacement.
            base.Initialize();
            PopulatePlaceToBridge();
            VerifyAsNonBarrier();
        }

        //--------------------------------------------------------

        public void GetNeedPumps(out bool isNeedMuxBus, out bool isNeedGlobal)
        {
            // Both flags start false and are only ever set true. The mux-bus pump is needed when
            // the sole edge of either AmuxBus half has a positive use count.
            isNeedMuxBus = false;
            isNeedGlobal = false;

            CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node = PlaceToNode(CyVeraPlace.AmuxBusL);
            if (CyVeraMgr.SoleEdge(node).Data.UseCount > 0)
            {
                isNeedMuxBus = true;
            }
            node = PlaceToNode(CyVeraPlace.AmuxBusR);
            if (CyVeraMgr.SoleEdge(node).Data.UseCount > 0)
            {
                isNeedMuxBus = true;
            }
            // An AG half node with exactly one edge, and that edge in use, makes the global pump
            // needed, and the first hit ends the scan. The edge-count test comes before SoleEdge,
            // so nodes with several edges are skipped.
            for (CyVeraPlace place = CyVeraPlace.AGL0; place < CyVeraPlace.AGR0 + 7; ++place)
            {
                node = PlaceToNode(place);
                if (node.Edges.Count == 1 && CyVeraMgr.SoleEdge(node).Data.UseCount > 0)
                {
                    isNeedGlobal = true;
                    break;
                }
            }
            // An IDAC node also needs the global pump when all of its edges are in use. A node
            // with no edges leaves allUsed true and so counts as well. Unlike the AG loop, this
            // scan does not stop early.
            var idacNodeFinder = new CyVeraNodeFinder(MyMgr.MyARG);
            foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> n in idacNodeFinder.IdacNodes)
            {
                bool allUsed = true;
                foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge in n.Edges)
                {
                    if (edge.Data.UseCount <= 0)
                    {
                        allUsed = false;
                    }
                }
                if (allUsed)
                {
                    isNeedGlobal = true;
                }
            }
        }

        //--------------------------------------------------------

        void RecordConsumption(CyVeraPlace place, PlaceUsage usage, string owner)
        {
            // A place conflicts only when it already has a usage and either the kind or the owner
            // differs. The same owner claiming the same kind again is accepted and just rewritten.
            // For example, MUX by m1 and then NET by n1 conflicts, while NET by n1 twice does not.
            bool isConsumed = (PlaceUsage.NONE != Usage(place)) && (Usage(place) != usage || Owner(place) != owner);
            if (isConsumed)
            {
                // A conflict is reported with both the new and the existing claim and is counted.
                // The existing claim stays in place.
                apr.PlacementConflict(CyVeraMgr.MsgMgr, CyVeraMgr.ExecName, PlaceToName(place), UsageToName(usage), owner, UsageToName(Usage(place)), Owner(place));
                ++m_usageErrors;
            }
            else
            {
                m_placeUsage[(int)place] = usage;
                m_placeOwner[(int)place] = owner;
                CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node = PlaceToNode(place);
                // Only a place whose node has a single edge marks that edge as a consumed place.
                // Nodes with more edges keep just the usage and owner entries.
                if (CyVeraMgr.IsSoleEdge(node))
                {
                    CyVeraMgr.SoleEdge(node).Data.IsConsumedPlace = true;
                }
            }
        }

        //--------------------------------------------------------

        public void ReserveLocation(CyPkAnalogLocationCell cell)
        {
            // Auto places are never reserved. After a successful USER claim under the cell's name,
            // every edge on the place's node is handed to the net manager as reserved. On failure
            // nothing is reserved, and RecordConsumption has already reported the conflict.
            CyVeraPlace place = GuidToPlace(cell.Guid);
            if (place != CyVeraPlace.Auto)
            {
                if (Consume(place, PlaceUsage.USER, cell.Name))
                {
                    apr.PlaceReserved(CyVeraMgr.MsgMgr, CyVeraMgr.ExecName, cell.Name, PlaceToName(place));
                    CyHGraphNode<CyVeraNodeData,CyVeraEdgeData> node = PlaceToNode(place);
                    int count = 0;
                    foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge in node.Edges)
                    {
                        NetMgr.AddReservedEdge(edge);
                        ++count;
                    }
                }
            }
        }

        //--------------------------------------------------------

        public void PlaceNet(CyVeraNet net, CyVeraPlace place, CyPkAnalogLocationCell cell)
        {
            // A null cell, as in directive placement, counts as neither always static nor a mux
            // constraint. An always-static cell skips the mux scan, so the net is placed as a
            // plain net.
            bool isAlwaysStatic = cell != null && cell.IsAlwaysStatic;
            bool isMuxConstraint = cell != null && cell.IsMuxConstraint;

            bool netIsMux = false;
            string muxes = null;

            if (!isAlwaysStatic)
            {
                foreach (CyVeraMux mux in net.VeraMuxes)
                {
                    // A mux whose head does not include the net makes this a mux net. Each such
                    // mux can exit in one of three ways: an Auto place returns at once with
                    // nothing placed; a net already placed for a mux returns silently at the same
                    // node, or reports and counts a conflict at a different one; a first placement
                    // claims the place under MUX, owned by the mux name.
                    if (!mux.IsInHead(net))
                    {
                        netIsMux = true;
                        if (place == CyVeraPlace.Auto)
                        {
                            return;
                        }
                        if (net.PlaceForMux != null)
                        {
                            if (PlaceToNode(place) == net.PlaceForMux)
                            {
                                return;
                            }
                            apr.NetAlreadyPlaced(CyVeraMgr.MsgMgr, CyVeraMgr.ExecName, net.Name, PlaceToName(place), net.PlaceForMux.Data.Name);
                            ++m_usageErrors;
                            return;
                        }

                        if (muxes == null)
                        {
                            muxes = mux.Name;
                        }
                        else
                        {
                            muxes += ", " + mux.Name;
                        }
                        // A successful claim sets PlaceForMux, so a later mux in the loop with the
                        // same place returns at the same-node check, before the PlacedForMux
                        // report below. If the claim fails, PlaceForMux stays null and the next
                        // mux tries again under its own name.
                        if (Consume(place, PlaceUsage.MUX, mux.Name))
                        {
                            net.PlaceForMux = PlaceToNode(place);
                        }
                    }
                }
            }
            // A mux-constraint cell whose net reached no mux arm only gets a message. This is not
            // counted as an error, and placement goes on.
            if (!netIsMux && isMuxConstraint)
            {
                apr.MuxConstraintNotConnectedToMuxArm(CyVeraMgr.MsgMgr, CyVeraMgr.ExecName, cell.Name, net.Name);
            }

            if (place == CyVeraPlace.Auto)
            {
                return;
            }

            // Reached for a mux net only when every such mux passed without returning. PlaceForMux
            // is set here even if the claim above failed.
            if (netIsMux)
            {
                net.PlaceForMux = PlaceToNode(place);
                apr.PlacedForMux(CyVeraMgr.MsgMgr, CyVeraMgr.ExecName, net.Name, PlaceToName(place), muxes);
            }
            else if (net.PlaceForNet != null)
            {
                // Placing a net again at the node it already has does nothing. A different node is
                // reported and counted, and the earlier placement stands.
                if (PlaceToNode(place) != net.PlaceForNet)
                {
                    apr.NetAlreadyPlaced(CyVeraMgr.MsgMgr, CyVeraMgr.ExecName, net.Name, PlaceToName(place), net.PlaceForNet.Data.Name);
                    ++m_usageErrors;
                }
            }
            else
            {
                // A first plain placement stores the node and claims the place under NET with the
                // net's name. The report is issued whether or not the claim succeeded.
                net.PlaceForNet = PlaceToNode(place);
                Consume(place, PlaceUsage.NET, net.Name);
                apr.PlacedForNet(CyVeraMgr.MsgMgr, CyVeraMgr.ExecName, net.Name, PlaceToName(place));
            }
        }

        //--------------------------------------------------------

        internal bool NodeToHalves(CyHGraphNode<CyVeraNodeData,CyVeraEdgeData> node, out CyHGraphNode<CyVeraNodeData,CyVeraEdgeData> node1, out CyHGraphNode<CyVeraNodeData,CyVeraEdgeData> node2)
        {
            // Maps the node to its place, splits that with PlaceToHalves, and maps both halves
            // back to nodes. Returns false, with both outputs null, when the place has no halves.
            node1 = null;
            node2 = null;
            CyVeraPlace place = NodeToPlace(node);
            CyVeraPlace place1, place2;
            if (PlaceToHalves(place, out place1, out place2))
            {
                node1 = PlaceToNode(place1);
                node2 = PlaceToNode(place2);
            }
            return node1 != null;
        }

        //--------------------------------------------------------

        static bool PlaceToHalves(CyVeraPlace place, out CyVeraPlace half1, out CyVeraPlace half2)
        {
            // Halves are found by enum offset, so the half ranges must follow the same order as
            // the whole places. For example, AG3 gives index 3, hence AGL0+3 and AGR0+3, and abus2
            // gives ABUSL0+2 and ABUSR0+2. Any other place leaves both halves as ZZZ and returns
            // false.
            half1 = CyVeraPlace.ZZZ;
            half2 = CyVeraPlace.ZZZ;
            switch (place)
            {
            case CyVeraPlace.AmuxBus:
                half1 = CyVeraPlace.AmuxBusL;
                half2 = CyVeraPlace.AmuxBusR;
                break;
            case CyVeraPlace.AG0: case CyVeraPlace.AG1: case CyVeraPlace.AG2: case CyVeraPlace.AG3:
            case CyVeraPlace.AG4: case CyVeraPlace.AG5: case CyVeraPlace.AG6: case CyVeraPlace.AG7:
                {
                    int ix = place - CyVeraPlace.AG0;
                    half1 = CyVeraPlace.AGL0 + ix;
                    half2 = CyVeraPlace.AGR0 + ix;
                    break;
                }
            case CyVeraPlace.abus0: case CyVeraPlace.abus1: case CyVeraPlace.abus2: case CyVeraPlace.abus3:
                {
                    int ix = place - CyVeraPlace.abus0;
                    half1 = CyVeraPlace.ABUSL0 + ix;
                    half2 = CyVeraPlace.ABUSR0 + ix;
                    break;
                }
            }
            return half1 != CyVeraPlace.ZZZ;
        }

        //--------------------------------------------------------

        bool Consume(CyVeraPlace place, PlaceUsage usage, string owner)
        {
            // Success means the error counter did not move, so the result covers the whole place
            // and both halves together. All three are recorded even after an earlier conflict.
            // Consuming AG2, for example, claims AG2, AGL2 and AGR2, and one conflicting half
            // makes the call return false while the others stay claimed.
            int errorCount = m_usageErrors;

            RecordConsumption(place, usage, owner);

            CyVeraPlace half1, half2;
            if (PlaceToHalves(place, out half1, out half2))
            {
                RecordConsumption(half1, usage, owner);
                RecordConsumption(half2, usage, owner);
            }

            return m_usageErrors == errorCount;
        }

        //--------------------------------------------------------

        void PlaceIfDirective(CyVeraNet net)
        {
            // Only signals that carry the placement_force property are placed here, its value read
            // as a directive such as B(AG,3). A directive that fails to parse is reported with its
            // reason and counted, and the net is left unplaced.
            CyProp propFlag = net.Signal.PropSet.Locate("placement_force");
            if (propFlag != null)
            {
                string propAsString = propFlag.GetAs<CyName>().Value;
                CyVeraPlace place;
                string reason;
                if (!ParseSignalDirective(propAsString, out place, out reason))
                {
                    apr.SignalLocInvalid(CyVeraMgr.MsgMgr, CyVeraMgr.ExecName, propAsString, net.Name, reason);
                    ++m_usageErrors;
                    return;
                }
                // No cell is passed, so the mux scan runs and no mux-constraint check is made.
                PlaceNet(net, place, null);
            }
        }

        //--------------------------------------------------------

        void PlaceIfConstraint(CyVeraNet net)
        {
            // Each analog-constraint cell among the signal's targets places the net at that cell's
            // place. Several such cells call PlaceNet several times, and PlaceNet reports any
            // place that differs from the first.
            foreach (CyPort port in net.Signal.Targets)
            {
                CyPkAnalogLocationCell cell = port.Comp as CyPkAnalogLocationCell;
                if (cell != null && cell.IsAnalogConstraint)
                {
                    CyVeraPlace place = GuidToPlace(cell.Guid);
                    PlaceNet(net, place, cell);
                }
            }
        }

        //--------------------------------------------------------

        void ProcessIfConstraint(CyComp comp)
        {
            // A location cell that is not an analog constraint reserves its place for the user. A
            // constraint cell is only checked here, since PlaceIfConstraint already placed its
            // net. Fewer than two connection targets is reported as not connected and counted.
            CyPkAnalogLocationCell cell = comp as CyPkAnalogLocationCell;
            if (cell != null)
            {
                if (!cell.IsAnalogConstraint)
                {
                    ReserveLocation(cell);
                    return;
                }
                if (cell.Connect.Targets.Count < 2)
                {
                    CyVeraPlace place = GuidToPlace(cell.Guid);
                    apr.LocationNotConnected(CyVeraMgr.MsgMgr, CyVeraMgr.ExecName, cell.Name, PlaceToName(place));
                    ++m_usageErrors;
                    return;
                }
            }
        }

        //--------------------------------------------------------

        void BurnOurBridges()
        {
            // Uses the same place range as PopulatePlaceToBridge. For each place that has a stored
            // bridge and is in use, every node on the bridge route is flagged as a hard barrier.
            // The null check skips places whose bridge search failed.
            for (CyVeraPlace place = CyVeraPlace.AmuxBusL; place != CyVeraPlace.ZZZ; ++place)
            {
                CyVeraRoute route = PlaceToBridge(place);
                if (route != null && IsUsed(place))
                {
                    foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node in route.Nodes)
                    {
                        node.Data.IsHardBarrier = true;
                    }
                }
            }
        }

        //--------------------------------------------------------

        public void DoFixedPlacement()
        {
            // Order matters: for each net, directives go first and then constraints. Location
            // cells are then checked or reserved in sorted order. Bridges are burned last, so
            // IsUsed is asked only after every claim in this pass.
            foreach (CyVeraNet net in NetMgr.SignalNets)
            {
                PlaceIfDirective(net);
                PlaceIfConstraint(net);
            }

            foreach (CyComp comp in AnalogPlacerCells.GetSortedComps(MyMgr.Design.CompMgr))
            {
                ProcessIfConstraint(comp);
            }

            BurnOurBridges();

            // The counter also holds errors counted earlier, including bridge-search failures in
            // Initialize, so those alone can mark the design invalid here.
            if (m_usageErrors != 0)
            {
                MyMgr.IsDesignInvalid = true;
            }
        }

        //--------------------------------------------------------

        static bool ParseSignalDirective(string directive, out CyVeraPlace place, out string reason)
        {
            // The directive is upper-cased and split on parentheses and commas, with empty pieces
            // dropped. So b(ag,3) becomes B, AG, 3 and b(amuxbusl) becomes B, AMUXBUSL. Two fields
            // name the whole or a half AMUXBUS; three fields name a category and an index.
            place = CyVeraPlace.ZZZ;
            reason = null;
            var fields = directive.ToUpper().Split(new char[] { '(', ')', ',' }, StringSplitOptions.RemoveEmptyEntries);
            // If the first field is not B, or there are neither two nor three fields, the method
            // returns false with reason still null.
            if (fields[0] == "B")
            {
                if (fields.Length == 2)
                {
                    switch (fields[1])
                    {
                    case "AMUXBUS":
                        place = CyVeraPlace.AmuxBus;
                        break;
                    case "AMUXBUSL":
                        place = CyVeraPlace.AmuxBusL;
                        break;
                    case "AMUXBUSR":
                        place = CyVeraPlace.AmuxBusR;
                        break;
                    default:
                        reason = string.Format("location '{0}' is not one of AMUXBUS, AMUXBUSL, AMUXBUSR", fields[1]);
                        break;
                    }
                }
                else if (fields.Length == 3)
                {
                    int ix;
                    // A non-integer index sets the reason and leaves place at ZZZ.
                    if (!int.TryParse(fields[2], out ix))
                    {
                        reason = string.Format("unable to parse index '{0}' as an integer", fields[2]);
                    }
                    else
                    {
                        // AG, AGL and AGR accept 0 to 7, and the ABUS forms accept 0 to 3. The
                        // index is added as an offset to the first member of each range, and ABUS
                        // maps onto the lower-case abus entries.
                        switch (fields[1])
                        {
                        case "AG":
                            if (0 <= ix && ix <= 7)
                            {
                                place = CyVeraPlace.AG0 + ix;
                            }
                            break;
                        case "AGL":
                            if (0 <= ix && ix <= 7)
                            {
                                place = CyVeraPlace.AGL0 + ix;
                            }
                            break;
                        case "AGR":
                            if (0 <= ix && ix <= 7)
                            {
                                place = CyVeraPlace.AGR0 + ix;
                            }
                            break;
                        case "ABUS":
                            if (0 <= ix && ix <= 3)
                            {
                                place = CyVeraPlace.abus0 + ix;
                            }
                            break;
                        case "ABUSL":
                            if (0 <= ix && ix <= 3)
                            {
                                place = CyVeraPlace.ABUSL0 + ix;
                            }
                            break;
                        case "ABUSR":
                            if (0 <= ix && ix <= 3)
                            {
                                place = CyVeraPlace.ABUSR0 + ix;
                            }
                            break;
                        default:
                            reason = string.Format("location category '{0}' is invalid", fields[1]);
                            break;
                        }
                        // An out-of-range index leaves place at ZZZ without a reason from the
                        // switch, so a range message is written here. For example, AG with 9 gives
                        // "location index '9' is out of range".
                        if (place == CyVeraPlace.ZZZ && reason == null)
                        {
                            reason = string.Format("location index '{0}' is out of range", ix);
                        }
                    }
                }
            }
            // The result is true exactly when a place was set.
            return place != CyVeraPlace.ZZZ;
        }

        //--------------------------------------------------------

        public static string AsNonBarrier_AutoEnableVref
        {
            // A tag compared with each edge's AsNonBarrier value in FindBarrierNodes. When it is
            // passed as asNonBarrier, edges carrying it put their node on the non-barrier list.
            get { return "AutoEnableVref"; }
        }

        //--------------------------------------------------------

        public static List <CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>> FindBarrierNodes(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> breadCrumbNode, string asNonBarrier, out List<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>> nonBarrierNodes)
        {
            // The breadcrumb node must have a sole edge. The buffer node is the other node on that
            // edge, or the last one seen if there are several.
            CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> bufferNode = null;
            CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> bufferNodeEdge = CyVeraMgr.SoleEdge(breadCrumbNode);
            foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> nodeX in bufferNodeEdge.Nodes)
            {
                if (!object.ReferenceEquals(nodeX, breadCrumbNode))
                {
                    bufferNode = nodeX;
                }
            }

            List<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>> barrierNodes = new List<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>>();
            nonBarrierNodes = new List<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>>();
            // Each node sharing an edge with the buffer, other than the buffer and the breadcrumb,
            // is classified by the AsNonBarrier tags of edges beyond it. A node goes on the
            // barrier list for each differing tag and on the non-barrier list for each matching
            // one. So a node can appear several times, and in both lists.
            foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge in bufferNode.Edges)
            {
                foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node in edge.Nodes)
                {
                    if (!object.ReferenceEquals(node, bufferNode) && !object.ReferenceEquals(node, breadCrumbNode))
                    {
                        // Every node type except SwitchGroup counts as bulk and is judged by its
                        // own other edges.
                        bool nodeIsBulk = node.Data.AspNodeData.Type != CyAspNodeData.CyAspNodeDataType.SwitchGroup;
                        foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> otherEdge in node.Edges)
                        {
                            if (!object.ReferenceEquals(otherEdge, edge))
                            {
                                if (nodeIsBulk)
                                {
                                    if (asNonBarrier != otherEdge.Data.AspEdgeData.AsNonBarrier)
                                    {
                                        barrierNodes.Add(node);
                                    }
                                    else
                                    {
                                        nonBarrierNodes.Add(node);
                                    }
                                }
                                else
                                {
                                    // For a switch group, the check goes one step further: each
                                    // other node on each of its other edges is examined. Every
                                    // edge of that node is tested, except the one leading back.
                                    foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> otherNode in otherEdge.Nodes)
                                    {
                                        if (!object.ReferenceEquals(node, otherNode))
                                        {
                                            foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> inBoxEdge in otherNode.Edges)
                                            {
                                                if (!object.ReferenceEquals(otherEdge, inBoxEdge))
                                                {
                                                    if (asNonBarrier != inBoxEdge.Data.AspEdgeData.AsNonBarrier)
                                                    {
                                                        barrierNodes.Add(node);
                                                    }
                                                    else
                                                    {
                                                        nonBarrierNodes.Add(node);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return barrierNodes;
        }

        //--------------------------------------------------------

        public enum ZeroHop
        {
            /// <summary>
            /// Include puts the start node itself into FindOneHopElements' result; Exclude leaves
            /// it out.
            /// </summary>
            Include = 0,
            Exclude = 1,
        }

        /// <summary>
        /// The items one hop from the node: the hyper-edges on it and the other nodes on those
        /// edges (and the node itself with ZeroHop.Include), those of type T the filter accepts.
        /// </summary>
        public CySet<T> FindOneHopElements<T>(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node, ZeroHop zeroHop, Predicate<T> filter)
            where T : class
        {
            // take adds an item only when it is of type T and passes the filter, so one call
            // collects nodes or edges depending on T.
            CySet<T> found = new CySet<T>();
            Action<object> take = item =>
            {
                T t = item as T;
                if (t != null && filter(t))
                {
                    found.Add(t);
                }
            };
            if (zeroHop == ZeroHop.Include)
            {
                take(node);
            }
            foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge in node.Edges)
            {
                take(edge);
                foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> other in edge.Nodes)
                {
                    // The start node is skipped here, so it can enter only through the ZeroHop
                    // choice.
                    if (other != node)
                    {
                        take(other);
                    }
                }
            }
            return found;
        }
    }

    #region helper classes
    //========================================================

    internal class CyVeraLocAnnotator
    {
        /// <summary>
        /// The action applied to each IO box found next to a bus node.
        /// </summary>
        delegate void Annotate(CyP3IOBox box);

        public CyVeraLocAnnotator(CyVeraLocMgr locMgr)
        {
            m_locMgr = locMgr;
        }

        //--------------------------------------------------------

        public void AnnotateIOBoxes()
        {
            // Excluding zero hop keeps the bus nodes themselves out, so only block nodes one hop
            // from each bus half are gathered. The AG0 set merges both of its halves.
            CyVeraLocMgr.ZeroHop zeroHop = CyVeraLocMgr.ZeroHop.Exclude;
            Predicate<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>> isBlock = delegate(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node) { return node.Data.IsBlock; };
            CySet<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>> nodesToLookAt_AG0 = m_locMgr.FindOneHopElements<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>>(m_locMgr.PlaceToNode(CyVeraPlace.AGL0), zeroHop, isBlock);
            nodesToLookAt_AG0.AddRange(m_locMgr.FindOneHopElements<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>>(m_locMgr.PlaceToNode(CyVeraPlace.AGR0), zeroHop, isBlock));
            CySet<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>> nodesToLookAt_AmuxbusL = m_locMgr.FindOneHopElements<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>>(m_locMgr.PlaceToNode(CyVeraPlace.AmuxBusL), zeroHop, isBlock);
            CySet<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>> nodesToLookAt_AmuxbusR = m_locMgr.FindOneHopElements<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>>(m_locMgr.PlaceToNode(CyVeraPlace.AmuxBusR), zeroHop, isBlock);

            // Left is applied before right, so a box next to both AmuxBus halves ends up with Side
            // RIGHT.
            AnnotateRelatedIOBoxes(nodesToLookAt_AG0, delegate(CyP3IOBox box) { box.IsAG0 = true; });
            AnnotateRelatedIOBoxes(nodesToLookAt_AmuxbusL, delegate(CyP3IOBox box) { box.Side = CyAnalogSide.LEFT; });
            AnnotateRelatedIOBoxes(nodesToLookAt_AmuxbusR, delegate(CyP3IOBox box) { box.Side = CyAnalogSide.RIGHT; });
        }

        //--------------------------------------------------------

        static void AnnotateRelatedIOBoxes(CySet<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>> nodesToLookAt, Annotate action)
        {
            foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node in nodesToLookAt)
            {
                // Nodes whose box is null or not a CyP3IOBox are skipped.
                CyP3IOBox box = node.Data.Box as CyP3IOBox;
                if (box != null)
                {
                    action(box);
                }
            }
        }

        //--------------------------------------------------------

        CyVeraLocMgr m_locMgr;
    }

    //========================================================

    internal class CyVeraNodeFinder
    {
        //--------------------------------------------------------

        public CyVeraNodeFinder(CyHyperGraph<CyVeraNodeData, CyVeraEdgeData> arg)
        {
            // Nodes are looked up once, at construction. Any slot with no matching node stays
            // null.
            PopulateNameToNode(arg);
        }

        //--------------------------------------------------------

        public IEnumerable<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>> IdacNodes
        {
            get { return m_idacNodes; }
        }

        //--------------------------------------------------------

        public IEnumerable<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>> OpampNodes
        {
            get { return m_opampNodes; }
        }

        //--------------------------------------------------------

        void PopulateNameToNode(CyHyperGraph<CyVeraNodeData, CyVeraEdgeData> arg)
        {
            // A node fills a slot only if its name starts with one of the prefixes and IsApiAble
            // is set. A later node with the same prefix replaces an earlier one, and one node may
            // fill both an IDAC and an opamp slot.
            foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> n in arg.Nodes)
            {
                int ixI = GetIdacNodeIndex(n.Data.Name);
                if (ixI >= 0 && n.Data.IsApiAble)
                {
                    m_idacNodes[ixI] = n;
                }
                int ixO = GetOpampNodeIndex(n.Data.Name);
                if (ixO >= 0 && n.Data.IsApiAble)
                {
                    m_opampNodes[ixO] = n;
                }
            }
        }

        //--------------------------------------------------------

        int GetIdacNodeIndex(string name)
        {
            // Returns the index of the first prefix the name starts with, or -1. That index
            // selects the slot in m_idacNodes.
            for (int ix = 0; ix < m_idacNames.Length; ++ix)
            {
                if (name.StartsWith(m_idacNames[ix]))
                {
                    return ix;
                }
            }
            return -1;
        }

        //--------------------------------------------------------

        int GetOpampNodeIndex(string name)
        {
            // Same prefix match against the opamp table. The index selects one of the twelve slots
            // in m_opampNodes.
            for (int ix = 0; ix < m_opampNames.Length; ++ix)
            {
                if (name.StartsWith(m_opampNames[ix]))
                {
                    return ix;
                }
            }
            return -1;
        }

        //--------------------------------------------------------

        readonly string[] m_idacNames = new string[] 
        { 
            "i0 hi Sw",
            "i1 hi Sw",
            "i2 hi Sw",
            "i3 hi Sw",
        };

        //--------------------------------------------------------

        readonly string[] m_opampNames = new string[] 
        { 
            "GPIO P0[2] Seg Sw",
            "GPIO P0[3] Seg Sw",
            "abuf02abuf0- Sw",
            "GPIO P3[5] Seg Sw",
            "GPIO P3[4] Seg Sw",
            "abuf12abuf1- Sw",
            "GPIO P0[4] Seg Sw",
            "GPIO P0[5] Seg Sw",
            "abuf22abuf2- Sw",
            "GPIO P3[3] Seg Sw",
            "GPIO P3[2] Seg Sw",
            "abuf32abuf3- Sw",
        };

        //--------------------------------------------------------

        readonly CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>[] m_idacNodes = new CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>[4];

        //--------------------------------------------------------

        readonly CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>[] m_opampNodes = new CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>[12];

    }
    #endregion
}
