/*
 * Builds and edits interactive routes for analog nets on the routing graph, all through the shared
 * field m_routeEditTransaction. ReRouteNet or ReRouteUltraNet must run first: each replaces the
 * transaction, marks vertices the fitter already used, seeds endpoints, numbers each endpoint's
 * connected region with a route id and re-adds the fitter's own route. AddSwitchToEditingRoute and
 * RemoveSwitchFromRoute then change that transaction one switch at a time, and GetEditInfo reads
 * its state back. The names of affected graph elements are appended to the caller's changed
 * vector. The file also checks a locked route against placed cells and saves or clears route locks
 * in DWRData.
 */
using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    internal abstract partial class CyAnalogDeviceModel : CyResourceModel, ICyAnalogDeviceModel
    {
        #region Welcome one_hop

        /// <summary>
        /// Blocks every switch in the graph in the current transaction, then calls _oneHopRunner on
        /// each neighbor of the constraint wire with d as the predicate; in ReRouteNet, d accepts
        /// only the name of the net being edited.
        /// </summary>
        private void ApplyOneHopConstraint(CyAdvRRWire constraintWire, OneHopRunnerDelegate d)
        {
            foreach (var s in AdvRRGraph.GetAllVertices<CyAdvRRSwitch>())
            {
                m_routeEditTransaction.MarkVertexAsBlocked(s);
            }

            foreach (var v in constraintWire.Neighbors)
            {
                _oneHopRunner(v, constraintWire, d);
            }
        }

        /// <summary>
        /// The base version makes the vertex an endpoint and marks it visited, so AddEdgeToRoute,
        /// which only follows unvisited wires, never walks back into it; ReRouteNet later floods
        /// outward from the endpoint's neighbors.
        /// </summary>
        protected virtual void HandleVertexFromPlacedComponent(CyComp comp, CyAdvRRVertex vertex, CyRouteEditTransaction editTransaction)
        {
            editTransaction.AddEndpoint(vertex);
            editTransaction.SetIsVisited(vertex, true);
        }

        /// <summary>
        /// Reports notices for a locked route of a signal. The first pass collects the vertices and
        /// locations of the signal's own fixed target cells. The second pass floods outward from
        /// each named wire and reports every other block that is reached and carries a cell: as a
        /// short if that block's location is locked, otherwise as a burn.
        /// </summary>
        internal void TestLockedRoute(CySignal signal, IEnumerable<string> route)
        {
            var visitedVertices = new HashSet<CyAdvRRVertex>();
            var atWork = new HashSet<CyPkLocation>();

            foreach (var port in signal.Targets)
            {
                var pkCell = port.Comp as CyPkCell;
                // Null (the component is not a cell) and the amux, analog location, connector,
                // stay-awake, vref and SIO reference cells give no endpoint to check and are
                // skipped.
                if (pkCell == null || pkCell is CyPkAmuxCell
                                   || pkCell is CyPkAnalogLocationCell
                                   || pkCell is CyPkConnectorCell
                                   || pkCell is CyPkStayAwakeCell
                                   || pkCell is CyPkVrefCell
                                   || pkCell is CyPkSIORef)
                {
                    continue;
                }

                if (pkCell.Fixed == CyPkCell.FixedBys.NONE)
                {
                    // CreateDocLoc may give null; the notice then gets an empty location array
                    // rather than an array holding null.
                    var docLoc = DWRMgr.CreateDocLoc(ResourceLocalizedName, string.Empty, string.Empty);
                    var docLocOrEmpty = docLoc == null ? new CyDocLoc[0] : new[] { docLoc };
                    apr.ADVNotFixedLocation(NoticeSet, GetProjectId(DWRMgr), this, docLocOrEmpty, signal.Name, pkCell.Name);
                    continue;
                }

                var vertex = GetVertexForPort(port);
                if (vertex == null)
                {
                    continue;
                }

                // visitedVertices and atWork describe the signal's own cells, so blocks that
                // belong to the signal are not reported as conflicts later.
                visitedVertices.Add(vertex);
                var block = vertex as CyAdvRRBlock;
                if (block != null)
                {
                    atWork.Add(block.Location);
                }
            }

            foreach (var routeName in route)
            {
                // Route names that do not resolve to a wire in the graph are ignored.
                var edge = AdvRRGraph.GetVertex<CyAdvRRWire>(routeName);
                if (edge == null)
                {
                    continue;
                }

                // Each route name gets a fresh visited set, so a wire joined to two listed names
                // is walked once per name.
                var visited = new HashSet<CyAdvRRWire> { edge };
                var fringe = new Stack<CyAdvRRWire>();
                fringe.Push(edge);
                while (fringe.Count > 0)
                {
                    edge = fringe.Pop();
                    foreach (var vertex in edge.Neighbors)
                    {
                        // Only Wire and Block neighbors are handled, so switches end the walk: the
                        // flood covers only wires joined directly to each other, and blocks are
                        // inspected but never pushed.
                        switch (vertex.Type)
                        {
                            case CyADVentNameType.Wire:
                                if (!visited.Contains(vertex as CyAdvRRWire))
                                {
                                    visited.Add(vertex as CyAdvRRWire);
                                    fringe.Push(vertex as CyAdvRRWire);
                                }
                                break;
                            case CyADVentNameType.Block:
                                if (!visitedVertices.Contains(vertex))
                                {
                                    var blk = vertex as CyAdvRRBlock;
                                    var loc = blk.Location;
                                    if (loc == null || atWork.Contains(blk.Location))
                                    {
                                        // This continue moves on to the next neighbor; a block
                                        // with no location, or one at a location used by the
                                        // signal's own cell, is not a conflict.
                                        continue;
                                    }

                                    CyCarrier carrier;
                                    // A location that is not a fixed-function block location is
                                    // treated as an IO box location and resolved through its port
                                    // and IO index.
                                    var ffb = loc as CyPkFFBLocation;
                                    if (ffb != null)
                                    {
                                        carrier = MappedDesign.Chip.GetFFBAt(ffb.BlkType, ffb.BlkId);
                                    }
                                    else
                                    {
                                        var io = loc as CyPkIOBoxLocation;
                                        carrier = MappedDesign.Chip.GetPortAt(io.PortId).GetIo(io.IoId);
                                    }

                                    // A site that carries no cell cannot conflict with the signal.
                                    if (carrier == null || !carrier.IsCarryingCell)
                                    {
                                        continue;
                                    }

                                    if (Locked(loc))
                                    {
                                        var docLoc = DWRMgr.CreateDocLoc(ResourceLocalizedName, string.Empty, string.Empty);
                                        var docLocOrEmpty = docLoc == null ? new CyDocLoc[0] : new[] { docLoc };
                                        apr.ADVLockedRouteShorts(NoticeSet, GetProjectId(DWRMgr), this, docLocOrEmpty, signal.Name, carrier.Name, carrier.CarriedAsCell.Name);
                                    }
                                    else
                                    {
                                        var docLoc = DWRMgr.CreateDocLoc(ResourceLocalizedName, string.Empty, string.Empty);
                                        var docLocOrEmpty = docLoc == null ? new CyDocLoc[0] : new[] { docLoc };
                                        apr.ADVLockedRouteBurns(NoticeSet, GetProjectId(DWRMgr), this, docLocOrEmpty, signal.Name, carrier.Name, carrier.CarriedAsCell.Name);
                                    }
                                }
                                break;
                        }
                    }
                }
            }
        }

        #endregion

        #region Welcome reroute_net

        /// <summary>
        /// Depth-first flood from edge over connected wires only. Each wire popped is marked
        /// visited and added to the route, and its name is recorded in changed only when AddToRoute
        /// returns true. Switches and blocks are not pushed, so the flood never crosses a switch. A
        /// wire reached by two paths before it is popped is handled twice; the second pass records
        /// nothing new unless AddToRoute reports an addition.
        /// </summary>
        private void AddEdgeToRoute(CyRouteEditTransaction transaction, CyAdvRRWire edge, CyVector<CyADVentName> changed)
        {
            var fringe = new Stack<CyAdvRRWire>();
            fringe.Push(edge);
            while (fringe.Count > 0)
            {
                edge = fringe.Pop();
                transaction.SetIsVisited(edge, true);
                if (transaction.AddToRoute(edge))
                {
                    changed.Add(edge.CyAdventName);
                }

                foreach (var v in edge.Neighbors)
                {
                    if (!transaction.IsVisited(v) && v.Type == CyADVentNameType.Wire)
                    {
                        fringe.Push(v as CyAdvRRWire);
                    }
                }
            }
        }

        /// <summary>
        /// Starts a fresh edit of one net. The transaction is replaced before the signal lookup, so
        /// even when false is returned the previous edit state is gone.
        /// </summary>
        internal bool ReRouteNet(string netName, CyVector<CyADVentName> changed)
        {
            m_routeEditTransaction = CyRouteEditTransaction.NewNetRouteEdit(AdvRRGraph, netName);
            var signal = MappedDesign.SigMgr.Locate(netName);
            if (signal == null)
            {
                return false;
            }

            // Every vertex the fitter used is marked visited, so later floods do not spread into
            // it; vertices owned by any other net are also blocked, so route ids and new routing
            // skip them.
            foreach (var v in AdvRRGraph.GetAllVertices<CyAdvRRVertex>())
            {
                // if the fitter reserved this vertex
                if (RoutingResults.IsUsed(v.ADVentName))
                {
                    m_routeEditTransaction.SetIsVisited(v, true);
                    var name = RoutingResults.GetNetName(v.ADVentName);
                    if (name != netName)
                    {
                        m_routeEditTransaction.MarkVertexAsBlocked(v);
                    }
                }
            }

            // These flags are set while scanning the targets and decide which extra constraints
            // and markers apply below.
            bool needStayAwakeMarkers = false;
            CyAdvRRWire constraintWire = null;
            bool existsLockedNeighbor = false;
            bool allNeighborsAreLocked = false;

            foreach (var port in signal.Targets)
            {
                if (port.Comp is CyPkAmuxCell)
                {
                    var amux = port.Comp as CyPkAmuxCell;
                    // A target amux for which this signal is not the output means the net feeds a
                    // mux input.
                    if (amux.Vout != signal)
                    {
                        allNeighborsAreLocked = true;
                    }
                }
                else if (port.Comp is CyPkAnalogLocationCell)
                {
                    var analogLocationCell = port.Comp as CyPkAnalogLocationCell;

                    // There is no constraint to apply if this is the board connection to a mux.
                    if (analogLocationCell.IsMuxConstraint)
                    {
                        continue;
                    }

                    if (analogLocationCell.IsAlwaysStatic)
                    {
                        existsLockedNeighbor = true;
                    }

                    // When several location cells qualify, the wire of the last one scanned is
                    // used.
                    constraintWire = GetWireForConstraint(analogLocationCell);

                }
                else if (port.Comp is CyPkStayAwakeCell)
                {
                    needStayAwakeMarkers = true;
                }
                else if (port.Comp.Carrier != null)
                {
                    // Placed components become endpoints through the virtual hook, which a derived
                    // model may override.
                    var vertex = GetVertexForPort(port);
                    HandleVertexFromPlacedComponent(port.Comp, vertex, m_routeEditTransaction);
                }
            }

            if (constraintWire != null)
            {
                // The one-hop constraint is skipped only when the net feeds an amux input and none
                // of its location cells is always static; for example, an amux input plus a
                // non-static location cell gives no switch blocking here.
                if (allNeighborsAreLocked && existsLockedNeighbor == false)
                {
                    // do nothing
                } 
                else
                {
                    ApplyOneHopConstraint(constraintWire, (s) =>
                    {
                        return s == netName;
                    });
                }
            }

            // Floods from every endpoint's neighbors; the as-cast assumes those neighbors are
            // wires.
            foreach (var endPoint in m_routeEditTransaction.Endpoints)
            {
                foreach (var v in endPoint.Neighbors)
                {
                    AddEdgeToRoute(m_routeEditTransaction, v as CyAdvRRWire, changed);
                }
            }

            if (needStayAwakeMarkers)
            {
                _markStayAwakeVerboten();
            }

            _markVrefsAndPower(m_routeEditTransaction.Endpoints);
            FinishRerouteNetPreparation(m_routeEditTransaction);
            // Endpoints get ids 1, 2, 3 and so on. PropagateRouteId keeps the larger id wherever
            // regions meet, so endpoints already joined by visited wires end up sharing the
            // highest id: with A given 1 and B given 2 joined by a wire, both A's and B's regions
            // finish at 2.
            var id = 0;
            foreach (var v in m_routeEditTransaction.Endpoints)
            {
                PropagateRouteId(m_routeEditTransaction, v, ++id, changed);
            }

            // Switches the fitter used for this net are re-added, which floods their wires and
            // merges the regions they join.
            foreach (var used in RoutingResults.GetRouteUsed(m_routeEditTransaction.Name))
            {
                if (used.Type == CyADVentNameType.Switch)
                {
                    EstablishSwitchInRoute(used, changed);
                }
            }

            // Recomputes which switches may still be chosen, now that the route and its ids are
            // settled.
            m_routeEditTransaction.UpdateRoutePossibleSwitches();
            m_routeEditTransaction.IsReRouteComplete();
            return true;
        }

        /// <summary>
        /// Starts a fresh edit of an ultra net. Unlike ReRouteNet, every vertex's open and visited
        /// state is set explicitly here; there is one endpoint per constituent net, and the
        /// fitter's route is re-added vertex by vertex instead of through switches.
        /// </summary>
        internal bool ReRouteUltraNet(string netName, CyVector<CyADVentName> changed)
        {
            m_routeEditTransaction = CyRouteEditTransaction.NewUltraNetRouteEdit(AdvRRGraph, netName);

            foreach (var v in AdvRRGraph.GetAllVertices<CyAdvRRVertex>())
            {
                // Used vertices of this ultra net stay open, those used by anything else are
                // blocked, and unused vertices are reset to open and unvisited.
                if (RoutingResults.IsUsed(v.ADVentName))
                {
                    var ultraNetName = RoutingResults.GetUltraNetName(v.ADVentName);
                    if (ultraNetName == netName)
                    {
                        m_routeEditTransaction.MarkVertexAsOpen(v);
                    }
                    else
                    {
                        m_routeEditTransaction.MarkVertexAsBlocked(v);
                    }

                    // In either case, it should be regarded as visited so propagation doesn't stray.
                    m_routeEditTransaction.SetIsVisited(v, true);
                }
                else
                {
                    m_routeEditTransaction.MarkVertexAsOpen(v);
                    m_routeEditTransaction.SetIsVisited(v, false);
                }
            }

            foreach (var part in RoutingResults.GetNetsFromUltraNet(netName))
            {
                AddEndpointForNet(part, m_routeEditTransaction);
            }

            var id = 0;
            foreach (var v in m_routeEditTransaction.Endpoints)
            {
                PropagateRouteId(m_routeEditTransaction, v, ++id, changed);
            }

            // Only route elements whose own net name matches netName are added; changed is checked
            // for duplicates before adding.
            foreach (var used in RoutingResults.GetRouteUsed(netName))
            {
                if (RoutingResults.GetNetName(used.Name) != netName)
                {
                    continue;
                }

                var vertex = AdvRRGraph.GetVertex<CyAdvRRVertex>(used.Name);
                if (m_routeEditTransaction.AddToRoute(vertex))
                {
                    if (!changed.Contains(used))
                    {
                        changed.Add(used);
                    }
                }
            }

            m_routeEditTransaction.UpdateRoutePossibleSwitches();
            m_routeEditTransaction.IsReRouteComplete();
            return true;
        }

        /// <summary>
        /// Adds one switch chosen by the user. Unknown names, switches the transaction does not
        /// list as possible, and switches already visited are ignored. The switch is then marked
        /// visited, added, its unvisited wires are flooded, and its route id is spread so the
        /// regions it joins share the higher id.
        /// </summary>
        internal void AddSwitchToEditingRoute(string s, CyVector<CyADVentName> changed)
        {
            var sw = AdvRRGraph.GetVertex<CyAdvRRSwitch>(s);
            if (sw == null)
            {
                return;
            }

            if (!m_routeEditTransaction.IsPossibleSwitch(sw))
            {
                return;
            }

            if (m_routeEditTransaction.IsVisited(sw))
            {
                return;
            }
            m_routeEditTransaction.SetIsVisited(sw, true);
            changed.Add(sw.CyAdventName);

            m_routeEditTransaction.AddToRoute(sw);
            // The explicit cast in the foreach throws InvalidCastException if a switch neighbor is
            // not a wire.
            foreach (CyAdvRRWire w in sw.Neighbors)
            {
                if (!m_routeEditTransaction.IsVisited(w))
                {
                    AddEdgeToRoute(m_routeEditTransaction, w, changed);
                }
            }
            PropagateRouteId(m_routeEditTransaction, sw, m_routeEditTransaction.GetRouteId(sw), changed);

            // Once the switch's mux group usage, as returned by the increment, is at least one,
            // every other switch in the same mux group is also reported in changed.
            var groupUsage = m_routeEditTransaction.IncrementMuxGroupUsageForSwitch(sw);
            if (groupUsage >= 1)
            {
                foreach (var aSwitch in AdvRRGraph.SwitchesInSameMuxGroup(sw))
                {
                    if (sw == aSwitch)
                    {
                        continue;
                    }

                    changed.Add(aSwitch.CyAdventName);
                }
            }
            m_routeEditTransaction.UpdateRoutePossibleSwitches();
        }

        /// <summary>
        /// Returns true only when the switch has exactly two wire neighbors, at least one of them
        /// visited, every visited wire has a positive route id and every unvisited wire has a route
        /// id of zero or less. For example, wires visited with id 3 and unvisited with id 0 give
        /// true; two unvisited wires give false.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]      
        private bool AssertAtLeastOneWireVisited(CyAdvRRSwitch sw)
        {
            var count = 0;
            var isNonZeroVisited = false;
            foreach (CyAdvRRWire wire in sw.Neighbors)
            {
                ++count;
                if (m_routeEditTransaction.IsVisited(wire))
                {
                    if (m_routeEditTransaction.GetRouteId(wire) <= 0)
                    {
                        return false;
                    }
                    isNonZeroVisited = true;
                }
                else
                {
                    if (m_routeEditTransaction.GetRouteId(wire) > 0)
                    {
                        return false;
                    }
                }
            }

            return count == 2 && isNonZeroVisited;
        }

        /// <summary>
        /// Re-adds a switch from the fitter's result without the possibility, visited or mux group
        /// checks of AddSwitchToEditingRoute, and without marking the switch visited or changing
        /// its mux group usage.
        /// </summary>
        private void EstablishSwitchInRoute(CyADVentName advName, CyVector<CyADVentName> changed)
        {
            var name = advName.Name;
            changed.Add(advName);
            var sw = AdvRRGraph.GetVertex<CyAdvRRSwitch>(name);
            m_routeEditTransaction.AddToRoute(sw);
            foreach (CyAdvRRWire w in sw.Neighbors)
            {
                AddEdgeToRoute(m_routeEditTransaction, w, changed);
            }
            PropagateRouteId(m_routeEditTransaction, sw, m_routeEditTransaction.GetRouteId(sw), changed);
        }

        /// <summary>
        /// Recursively removes a wire and everything still visited behind it. Each wire is marked
        /// unvisited before recursing, which keeps the recursion from coming back to it. Open
        /// switches that were in the route are removed, their mux group usage is decremented and
        /// they are reported. From a non-wire neighbor, such as a switch or block, every visited
        /// wire beyond it is dropped as well.
        /// </summary>
        private void DropFromRoute(CyAdvRRWire wire, CyVector<CyADVentName> changed)
        {
            // This wire is no longer visited.
            m_routeEditTransaction.SetIsVisited(wire, false);
            if (m_routeEditTransaction.RemoveFromRoute(wire))
            {
                changed.Add(wire.CyAdventName);
            }

            foreach (var v in wire.Neighbors)
            {
                var sw = v as CyAdvRRSwitch;
                if (m_routeEditTransaction.IsVisited(v))
                {
                    m_routeEditTransaction.SetIsVisited(v, false);
                    if (sw != null && m_routeEditTransaction.IsVertexOpen(v) && m_routeEditTransaction.RouteContains(v))
                    {
                        changed.Add(sw.CyAdventName);
                        m_routeEditTransaction.RemoveFromRoute(v);
                        m_routeEditTransaction.DecrementMuxGroupUsageForSwitch(sw);
                    }
                    if (v is CyAdvRRWire)
                    {
                        DropFromRoute(v as CyAdvRRWire, changed);
                    }
                    else
                    {
                        foreach (CyAdvRRWire w in v.Neighbors)
                        {
                            if (m_routeEditTransaction.IsVisited(w))
                            {
                                DropFromRoute(w, changed);
                            }
                        }
                    }
                }
                // Open switches that are possible choices are reported as well, even if they were
                // not in the route.
                if (sw != null && m_routeEditTransaction.IsVertexOpen(v) && m_routeEditTransaction.IsPossibleSwitch(sw))
                {
                    changed.Add(sw.CyAdventName);
                }
            }
        }

        /// <summary>
        /// Removes a switch chosen by the user. Every vertex that is not blocked is reopened and
        /// ids are propagated again from each endpoint in order; then each wire beside the switch
        /// that still has route id 0 is dropped along with everything reachable from it.
        /// </summary>
        internal void RemoveSwitchFromRoute(string switchName, CyVector<CyADVentName> changed)
        {
            var sw = AdvRRGraph.GetVertex<CyAdvRRSwitch>(switchName);
            if (sw == null)
            {
                return;
            }
            m_routeEditTransaction.DecrementMuxGroupUsageForSwitch(sw);
            m_routeEditTransaction.RemoveFromRoute(sw);
            changed.Add(sw.CyAdventName);
            m_routeEditTransaction.SetIsVisited(sw, false);

            foreach (var v in AdvRRGraph.GetAllVertices<CyAdvRRVertex>())
            {
                if (!m_routeEditTransaction.IsVertexBlocked(v))
                {
                    m_routeEditTransaction.MarkVertexAsOpen(v);
                }
            }

            var id = 0;
            foreach (var v in m_routeEditTransaction.Endpoints)
            {
                PropagateRouteId(m_routeEditTransaction, v, ++id, changed);
            }

            foreach (CyAdvRRWire v in sw.Neighbors)
            {
                if (m_routeEditTransaction.GetRouteId(v) == 0)
                {
                    DropFromRoute(v, changed);
                }
            }

            m_routeEditTransaction.UpdateRoutePossibleSwitches();
        }

        /// <summary>
        /// Returns the vertex's visited flag as used and its route id as the color index.
        /// </summary>
        internal void GetEditInfo(CyADVentName name, out bool used, out int colorIndex)
        {
            var vertex = AdvRRGraph.GetVertex<CyAdvRRVertex>(name.Name);
            used = m_routeEditTransaction.IsVisited(vertex);
            colorIndex = m_routeEditTransaction.GetRouteId(vertex);
        }

        /// <summary>
        /// Spreads routeId, or the vertex's own id if that is higher, through visited, unblocked
        /// wires. For each vertex taken off the fringe, its wire neighbors are walked breadth-first
        /// over wire-to-wire links with a visited set local to that vertex. Lower ids are raised;
        /// on meeting a higher id on a visited wire or visited non-wire vertex, the call restarts
        /// from the current vertex with that id and returns, so the highest id in a region wins.
        /// Only wire names are recorded in changed.
        /// </summary>
        private void PropagateRouteId(CyRouteEditTransaction transaction, CyAdvRRVertex vertex, int routeId,
                                       CyVector<CyADVentName> changed)
        {
            var fringe = new Stack<CyAdvRRVertex>();
            // For example, a vertex that already holds 2 and is called with 1 keeps 2 and spreads
            // 2.
            routeId = Math.Max(transaction.GetRouteId(vertex), routeId);
            transaction.SetRouteId(vertex, routeId);
            fringe.Push(vertex);
            while (fringe.Count > 0)
            {
                vertex = fringe.Pop();
                var queue = new Queue<CyAdvRRVertex>(vertex.Neighbors);
                var visited = new HashSet<CyAdvRRWire>();
                while (queue.Count != 0)
                {
                    var wire = queue.Dequeue() as CyAdvRRWire;
                    visited.Add(wire);

                    if (!transaction.IsVisited(wire) || transaction.IsVertexBlocked(wire))
                    {
                        continue;
                    }

                    var current = transaction.GetRouteId(wire);

                    if (current < routeId)
                    {
                        transaction.SetRouteId(wire, routeId);
                        if (!changed.Contains(wire.CyAdventName))
                        {
                            changed.Add(wire.CyAdventName);
                        }
                    }
                    else if (current > routeId)
                    {
                        PropagateRouteId(transaction, vertex, current, changed);
                        return;
                    }

                    // Unvisited wire neighbors are queued for the breadth-first walk; every other
                    // neighbor that is not blocked, such as a switch, block or already queued
                    // wire, has a lower id raised.
                    foreach (var edge in wire.Neighbors)
                    {
                        if (edge.Type == CyADVentNameType.Wire && !visited.Contains(edge as CyAdvRRWire))
                        {
                            queue.Enqueue(edge);
                            continue;
                        }

                        if (transaction.IsVertexBlocked(edge))
                        {
                            continue;
                        }

                        if (transaction.GetRouteId(edge) < routeId)
                        {
                            transaction.SetRouteId(edge, routeId);

                            // Only visited vertices and blocks are crossed through the fringe; an
                            // unvisited switch takes the id but the walk does not pass it.
                            if (transaction.IsVisited(edge) || edge.Type == CyADVentNameType.Block)
                            {
                                fringe.Push(edge);
                            }
                        }
                        else if (transaction.GetRouteId(edge) > routeId && transaction.IsVisited(edge))
                        {
                            PropagateRouteId(transaction, vertex, transaction.GetRouteId(edge), changed);
                            return;
                        }
                    }
                }
            }
        }

        #endregion

        #region Welcome route_locking

        /// <summary>
        /// Locks the placement of each placed target cell of the net, skipping amux, vref and
        /// unplaced cells: IO box locations through the pin model, other locations through their
        /// fixed-function block location. The net's used route is recorded as locked even when the
        /// signal is not found.
        /// </summary>
        protected void _lockRoute(string netName)
        {
            var pins = DWRMgr.GetResourceModel(CyResourceType.Pins) as CyPkPinModel;
            var signal = MappedDesign.SigMgr.Locate(netName);
            if (signal != null)
            {
                foreach (var port in signal.Targets)
                {
                    if (port.Comp is CyPkAmuxCell || port.Comp is CyPkVrefCell || port.Comp.Carrier == null)
                    {
                        continue;
                    }

                    var name = port.Comp.Name;
                    var location = GetLocation(port.Comp.Name, port.Comp);
                    if (location != null)
                    {
                        if (location is CyPkIOBoxLocation)
                        {
                            var pinLoc = location as CyPkIOBoxLocation;
                            pins.Lock(pinLoc, PinData);
                        }
                        else
                        {
                            var blockLoc = GetFFBLocation(port.Comp.Name, port.Comp);
                            if (blockLoc != null)
                            {
                                _lock(blockLoc, name);
                            }
                        }
                    }
                }
            }
            DWRData.SetLockedNetRoute(netName, GetUsedRouteByFitterSignal(netName));
        }

        /// <summary>
        /// Clears only the route lock; placement locks set by _lockRoute remain.
        /// </summary>
        private void _unlockRoute(string netName)
        {
            DWRData.UnlockNetRoute(netName);
        }

        /// <summary>
        /// Locks each constituent net on its own, then records the ultra net's route together with
        /// the list of its nets.
        /// </summary>
        private void _lockUltraNetRoute(string ultraNetName)
        {
            var table = new CyVector<string>();
            foreach (var netName in RoutingResults.GetNetsFromUltraNet(ultraNetName))
            {
                _lockRoute(netName);
                table.Add(netName);
            }

            DWRData.SetLockedUltraNetRoute(table, GetUsedRouteByFitterSignal(ultraNetName));
        }

        /// <summary>
        /// Tells DWRData which nets make up the ultra net so its route lock can be cleared; the
        /// per-net placement locks are left in place.
        /// </summary>
        private void _unlockUltraNetRoute(string ultraNetName)
        {
            var table = new CyVector<string>();
            foreach (var netName in RoutingResults.GetNetsFromUltraNet(ultraNetName))
            {
                table.Add(netName);
            }

            DWRData.UnlockUltraNetRoute(table);
        }

        /// <summary>
        /// Locks both the selected arm net and the mouth net, then records the mux lock under the
        /// last entry of the mux's elaborated path.
        /// </summary>
        protected void _lockMuxArm(CyADVMuxInfo muxInfo, int arm)
        {
            _lockRoute(muxInfo.Arm(arm));
            _lockRoute(muxInfo.Mouth());
            var infoList = ElabInfoDB.CreateElabPathInfo(muxInfo.RtlName);
            var muxPathInfo = infoList[infoList.Count - 1];
            DWRData.SetLockedMuxRoute(ElabInfoDB, muxPathInfo.InstGuidPath, muxPathInfo.RtlNameSuffix, arm, muxInfo);
        }

        private void _unlockMuxArm(CyADVMuxInfo muxInfo, int arm)
        {
            DWRData.UnlockMuxRoute(ElabInfoDB, arm, muxInfo);
        }

        /// <summary>
        /// Adds only the first placed, non-amux target of the net as an endpoint and marks it
        /// visited; unknown net names add nothing.
        /// </summary>
        private void AddEndpointForNet(string netName, CyRouteEditTransaction transaction)
        {
            var net = MappedDesign.SigMgr.Locate(netName);
            if (net != null)
            {
                foreach (var port in net.Targets)
                {
                    if (port.Comp is CyPkAmuxCell || port.Comp.Carrier == null)
                    {
                        continue;
                    }
                    
                    var vertex = GetVertexForPort(port);
                    transaction.AddEndpoint(vertex);
                    transaction.SetIsVisited(vertex, true);
                    break;
                }
            }
        }

        #endregion
    }
}
