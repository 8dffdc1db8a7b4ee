/*
 * Routes every analog net across the hypergraph MyARG and works to remove wires that more than one
 * net uses. DoRoutes runs DoInitialRoutes, then repeats DoImproveRoutes until OverUseCount reaches
 * zero or a pass cap is hit; DoImproveRoutes reroutes nets and raises history costs on shared
 * wires. MakeBestRoute sends each net to ordinary, supernet or mux-guts routing. Those build
 * routes from heap searches in FindBestPaths, or from the depth-first OneHopRunner, followed by
 * back-pointer walks in GatherBestPath. ApplyRoute and RipUpRoute keep edge use counts and
 * OverUseCount in step, while each search leaves scratch marks on graph nodes and is followed by a
 * MyMgr.CleanARGNodes call. Routes, lists and heaps are borrowed from VeraCache and returned
 * through the matching Drop call.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using NorleNo.Common.Base;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Common.Db.DeviceDb.Arch;
namespace NorleNo.Device.FitterPSoC.P35.Analog
{
    ///<summary>
    /// class CyVeraRouter - router for the analog routing graph
    ///</summary>
    internal class CyVeraRouter
    {
        #region Constructors
        /// <summary>
        /// Cap on improvement passes in DoRoutes for any iteration other than 0; iteration 0 allows
        /// 600 passes instead.
        /// </summary>
        const int IMPROVE_COUNT_LIMIT = 150;
        /// <summary>
        /// Period of the full reroute in DoRoutes: a pass whose count is a multiple of 100 reroutes
        /// NetMgr.MostNets, and every other pass reroutes only the overused nets. With the cap of
        /// 150, pass 100 is the only full pass; with 600, passes 100 through 600 in steps of 100
        /// are full.
        /// </summary>
        const int IMPROVE_COUNT_LOCAL = 100;

        /// <summary>
        /// Holds only the manager; the graph, cache, net and location managers, report writer and
        /// verbosity flags are all read through it on each access, so this router keeps no copies
        /// of them.
        /// </summary>
        public CyVeraRouter(CyVeraMgr myMgr)
        {
            m_myMgr = myMgr;
        }
        #endregion

        #region Properties
        public static CyApp MyApp { get { return CyApp.GetCurrentApp(); } }
        public static CyStsMsgMgr MsgMgr { get { return CyFitter.DsFitMsgMgr; } }
        public static string ExecName { get { return MyApp.ExecutableName; } }
        public CyVeraMgr MyMgr { get { return m_myMgr; } }
        /// <summary>
        /// The routing graph; its node and edge Data objects carry the route ids, use counts, costs
        /// and search marks this router reads and writes.
        /// </summary>
        public CyHyperGraph<CyVeraNodeData, CyVeraEdgeData> MyARG { get { return MyMgr.MyARG; } }
        public CyVeraCache VeraCache { get { return MyMgr.VeraCache; } }
        public CyVeraNetMgr NetMgr { get { return MyMgr.NetMgr; } }
        public CyVeraLocMgr LocMgr { get { return MyMgr.LocMgr; } }
        public bool IsVerbose { get { return MyMgr.IsVerbose; } }
        public TextWriter Report { get { return MyMgr.Report; } }

        private int m_overUseCount;
        /// <summary>
        /// Running number of extra uses across all edges, kept up to date by ApplyRoute and
        /// RipUpRoute rather than recounted; an edge used by three routes adds 2. DoRoutes keeps
        /// improving while it is above zero, and PrepareForInitialRouting resets it to 0.
        /// </summary>
        public int OverUseCount { get { return m_overUseCount; } private set { m_overUseCount = value; } }

        private int m_nextRouteId;
        /// <summary>
        /// Each read advances the counter first, so the ids handed out are 1, 2, 3 and so on, and
        /// reading it twice uses up two ids. Applied routes stamp this positive id; RipUpRoute
        /// writes 0 onto nodes and the negated id onto edges.
        /// </summary>
        private int NextRouteId { get { return ++m_nextRouteId; } }

        private int m_nextSuperRouteId;
        /// <summary>
        /// Steps by 1000 per read. HuntBestRouteSuper adds 2000000000 and then pre-increments once
        /// per subnet and once for the supernet, so the first hunt labels subnets 2000001001,
        /// 2000001002 and so on. The supernet's route is relabelled with NextRouteId when
        /// MakeBestRouteSuper applies it.
        /// </summary>
        private int NextSuperRouteId { get { m_nextSuperRouteId += 1000; return m_nextSuperRouteId; } }
        #endregion

        #region private members
        private CyVeraMgr m_myMgr;
        /// <summary>
        /// Pins still to be found by the advanced pin placer. The PinPrepareToRoute overloads and
        /// PinPrepareToRouteSuper set it and PinDecrementUndiscovered lowers it; wires are locked
        /// through MyMgr.PinLockAllWires when the count runs out.
        /// </summary>
        private int m_undiscoveredPins;
        /// <summary>
        /// Virtual nodes whose pass counter in m_overusedIterCnt has gone above 10. Each
        /// UpdateOverUseHistory call empties and refills it, and UpdateUnusableVirtualEdges reads
        /// it in the advanced search mode.
        /// </summary>
        private CySet<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>> m_overusedVirtualNodes = new CySet<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>>();
        /// <summary>
        /// Advanced-virtual edges the searches expanded across. FindBestPaths empties it before
        /// each search but not after, so the set left by the last search of a pass is what
        /// UpdateOverUseHistory uses when it raises wire costs.
        /// </summary>
        private CySet<CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData>> m_prevUsedVirtEdges = new CySet<CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData>>();
        /// <summary>
        /// Edges the searches must not expand across. UpdateUnusableVirtualEdges fills it just
        /// before a search and FindBestPaths empties it before and after, so it only has meaning
        /// during one search.
        /// </summary>
        private CySet<CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData>> m_unusableVirtualEdges = new CySet<CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData>>();
        /// <summary>
        /// Maps a virtual node to a boxed int: the number of UpdateOverUseHistory calls in which
        /// that node sat on an overused virtual edge. Nothing in this class clears it, so counts
        /// pile up over passes and over initial routings.
        /// </summary>
        private Hashtable m_overusedIterCnt = new Hashtable();

        public CySet<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>> OverusedVirtualNodes
        {
            get { return m_overusedVirtualNodes; }
        }

        public CySet<CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData>> PreviouslyUsedVirtualEdges
        {
            get { return m_prevUsedVirtEdges; }
        }

        public Hashtable OverusedIterCnt
        {
            get { return m_overusedIterCnt; }
        }

        public CySet<CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData>> UnusableVirtualEdges
        {
            get { return m_unusableVirtualEdges; }
        }


        #endregion


        #region debug
        // Use this to generate an echo of debug messages.
        void _DebugLine_(string msg)
        {
            // Every router debug line goes through the manager, tagged with the "VeraRouter"
            // source name.
            MyMgr._DebugLine_("VeraRouter", msg);
        }

        void _DebugLine_(string fmtMsg, params object[] args)
        {
            MyMgr._DebugLine_("VeraRouter", fmtMsg, args);
        }
        #endregion

        #region route management
        /// <summary>
        /// Used as a set of top-level supernets reached through subnets in the list given to
        /// RerouteNets or RevertRoutes; the bool value is always true. The dictionary removes
        /// duplicates, so a supernet with three listed subnets is handled once. Both callers clear
        /// it when done.
        /// </summary>
        private Dictionary<CyVeraSuperNet, bool> m_ultraUsed = new Dictionary<CyVeraSuperNet, bool>();
        /// <summary>
        /// Depth first: nested supernets are restored before their own Route is swapped back. Only
        /// the Route and Prior fields change; edge use counts are untouched, and RevertRoutes then
        /// applies only the supernet's route.
        /// </summary>
        private void RevertSubNetRoutes(CyVeraSuperNet super)
        {
            foreach(CyVeraNet sub in super.SubNets)
            {
                if(sub.IsSuperNet) { RevertSubNetRoutes(sub.AsSuperNet); }
                sub.Route = sub.Prior;
                sub.Prior = null;
            }
        }
        /// <summary>
        /// Mirror of RevertSubNetRoutes: moves each subnet's Route into Prior and leaves Route
        /// null, recursing into nested supernets first. With Route null, HuntBestRouteSuper does
        /// not drop the stashed route, so RevertRoutes can put it back later.
        /// </summary>
        private void StashSubNetRoutes(CyVeraSuperNet super)
        {
            foreach(CyVeraNet sub in super.SubNets)
            {
                if(sub.IsSuperNet) { StashSubNetRoutes(sub.AsSuperNet); }
                sub.Prior = sub.Route;
                sub.Route = null;
            }
        }
        /// <summary>
        /// Undoes RerouteNets on the same list: the routes it built are ripped up and each net's
        /// Prior route is applied again. Subnets are never handled alone; their top supernet is
        /// ripped and restored as a unit, and the Prior fields are cleared once used.
        /// </summary>
        public void RevertRoutes(IEnumerable<CyVeraNet> nets)
        {
            foreach (CyVeraNet net in nets)
            {
                // A subnet only records its ultra supernet here; that supernet is ripped up once
                // below.
                if (net.IsSubNet) { m_ultraUsed[net.UltraNet.AsSuperNet] = true; continue; }
                RipUpRoute(net);
            }
            foreach(CyVeraSuperNet super in m_ultraUsed.Keys) { RipUpRoute(super); }

            // do the easy ones first
            foreach(CyVeraNet net in nets)
            {
                if (net.IsSubNet) { continue; }
                // ApplyRoute gives the restored route a new route id, and edge counts rise again
                // by one per distinct edge.
                ApplyRoute(net, net.Prior);
                net.Prior = null;
            }
            foreach(CyVeraSuperNet super in m_ultraUsed.Keys)
            {
                // restore subnet statuses before the supernet
                RevertSubNetRoutes(super);
                // Applying the supernet after its subnets have their Route fields back leaves the
                // whole tree as it was before RerouteNets.
                ApplyRoute(super, super.Prior);
                super.Prior = null;
            }
            m_ultraUsed.Clear();
        }

        /// <summary>
        /// Saves and rips up every listed net, then routes them again one by one in list order with
        /// MakeBestRoute. A failure does not stop the loop; the first one turns the result into
        /// error code 2, and if reportError is set every failing net is logged. Prior fields stay
        /// filled so that RevertRoutes can restore the old routes.
        /// </summary>
        public CyErr RerouteNets(CyVeraPhase phase, IEnumerable<CyVeraNet> nets, bool reportError)
        {
            CyErr err = CyErr.Ok;
            foreach (CyVeraNet net in nets)
            {
                // Subnets are ripped through their ultra supernet below; later, each listed subnet
                // makes MakeBestRoute reroute that whole supernet again.
                if (net.IsSubNet) { m_ultraUsed[net.UltraNet.AsSuperNet] = true; continue; }
                net.Prior = net.Route;
                RipUpRoute(net);
            }
            foreach(CyVeraSuperNet super in m_ultraUsed.Keys)
            {
                // The whole subnet tree is stashed before the supernet itself is ripped up, so
                // every level keeps its old route in Prior.
                StashSubNetRoutes(super);
                super.Prior = super.Route;
                RipUpRoute(super);
            }
            foreach (CyVeraNet net in nets)
            {
                // Each net is routed against the use counts left by the nets routed before it in
                // the list.
                CyErr ret = MakeBestRoute(phase, net);
                if (ret.IsNotOk)
                {
                    if (reportError) { ReportRouteFailure(ret, net); }
                    if (err.IsOk)
                    {
                        err = new CyErr(2, false, "unable to route all nets");
                    }
                }
            }
            m_ultraUsed.Clear();
            return err;
        }

        /// <summary>
        /// Debug hook that prints only for an edge whose Id equals -1; for any other id it does
        /// nothing.
        /// </summary>
        private void WatchEdge(CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge, CyVeraRoute route, string action)
        {
            if (edge.Id == -1)
            {
                _DebugLine_("    {2} EdgeId={0} RouteId={1}", (int)edge.Id, (int)route.RouteId, action);
            }
        }

        /// <summary>
        /// Free the edges and nodes of the route held by the net.
        /// </summary>
        /// <param name="net"></param>
        private void RipUpRoute(CyVeraNet net)
        {
            // The net's Route is cleared first, so a second call on the same net returns at once
            // instead of lowering counts twice.
            CyVeraRoute route = net.Route;
            if (route == null) { return; }
            net.Route = null;
            int routeId = route.RouteId;
            _DebugLine_("RipUpRoute Net={0} RouteId={1} ItemCount={2}", net.Name, route.RouteId, route.Count);

            // Nodes are released by writing 0 only for nets that are not mux guts; ApplyRoute
            // stamps nodes under the same condition, so the two stay paired.
            if(net.IsNotMuxGuts)
            {
                foreach(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node in route.Nodes)
                {
                    node.Data.RouteId = 0;
                }
            }
            int overUse = 0;
            foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge in route.Edges)
            {
                // A route may list an edge more than once. Tagging the edge with the negated id
                // counts each distinct edge down once: for route 7 the first visit writes -7 and
                // lowers UseCount, and a repeat sees -7 and is skipped.
                if (edge.Data.RouteId == -routeId) { continue; }
                edge.Data.RouteId = -routeId;
                // Mirrors ApplyRoute: a count above 1 before the decrement means this use was an
                // extra one, so OverUseCount falls by 1.
                if (edge.Data.UseCount > 1) { --overUse; }
                --edge.Data.UseCount;
                WatchEdge(edge, route, "RipUpRoute");
            }
            OverUseCount = OverUseCount + overUse;
        }

        private void ApplyRoute(CyVeraNet net, CyVeraRoute route)
        {
            // Every apply takes a new id, even for a route that was applied before.
            int routeId = NextRouteId;
            net.Route = route;
            route.SetRouteIdNet(routeId, net);
            _DebugLine_("ApplyRoute Net={0} RouteId={1} ItemCount={2}", net.Name, route.RouteId, route.Count);

            int overUse = 0;
            foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge in route.Edges)
            {
                // Same duplicate guard as RipUpRoute, with the positive id: each distinct edge
                // gains exactly one use.
                if (edge.Data.RouteId != routeId)
                {
                    edge.Data.RouteId = routeId;
                    ++edge.Data.UseCount;
                    WatchEdge(edge, route, "ApplyRoute");
                    // Any use beyond the first counts as overuse; an edge going from 1 to 2 adds
                    // 1, and from 2 to 3 adds another.
                    if (edge.Data.UseCount > 1) { ++overUse; }
                }
            }
            OverUseCount = OverUseCount + overUse;

            // Nodes are stamped with the same id after the edges; mux-guts nets leave node ids as
            // they were.
            if (net.IsNotMuxGuts)
            {
                foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node in route.Nodes)
                {
                    node.Data.RouteId = routeId;
                }
            }
        }
        #endregion

        #region external output
        /// <summary>
        /// Writes signal nets, then supernets, then muxes, one FormatRoute or FormatMuxNet block
        /// each, and flushes once at the end.
        /// </summary>
        public void PrintRoutes(TextWriter writer)
        {
            foreach (CyVeraNet net in NetMgr.SignalNets)
            {
                writer.WriteLine(FormatRoute(net, net.Route));
            }

            foreach (CyVeraNet net in NetMgr.SuperNets)
            {
                writer.WriteLine(FormatRoute(net, net.Route));
            }

            foreach (CyVeraMux net in NetMgr.Muxes)
            {
                // do both eye and nose in one call
                writer.WriteLine(FormatMuxNet(net, net.Eye.Route, net.Nose.Route));
            }
            writer.Flush();
        }

        /// <summary>
        /// Lists, per routed net, every wire on its route whose Data reports overuse, so a wire
        /// shared by two nets is named under both.
        /// </summary>
        private void PrintOverusedEdges(TextWriter writer)
        {
            foreach (CyVeraNet net in NetMgr.AllNets)
            {
                if (net.Route == null) { continue; }
                foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge in net.Route.Edges)
                {
                    if (edge.Data.IsOverUsed)
                    {
                        writer.WriteLine("Net \"{0}\" overuses wire \"{1}\"", net.Name, edge.Data.Name);
                    }
                }
            }
            writer.Flush();
        }

        /// <summary>
        /// Route ids are padded to three digits: id 7 prints as Route#007, while id 2000001001
        /// keeps all its digits.
        /// </summary>
        private static string FormatRoute(CyVeraRoute route)
        {
            return string.Format("Route#{0:d3}: {1}", route.RouteId, route.GetLegs());
        }

        public void _DebugEmitRoute_(CyVeraRoute route)
        {
            _DebugLine_(FormatRoute(route));
        }

        /// <summary>
        /// Header line naming the net kind, its name and its legs and place, then one extra line
        /// per mux for multi-mux nets, then the route line.
        /// </summary>
        public string FormatRoute(CyVeraNet net, CyVeraRoute route)
        {
            StringBuilder sb = new StringBuilder();
            string netKind = net.IsSuperNet ? "SuperNet" : "Signal";
            sb.AppendFormat("Connect {2}: {0} => {1}", net.Name, net.GetLegsAndPlace(), netKind);
            if (net.IsMultiMux)
            {
                foreach (CyVeraMux muxNet in net.VeraMuxes)
                {
                    sb.AppendLine();
                    sb.AppendFormat("  augmented for {0} => {1}", muxNet.Mouth.Name, muxNet.Mouth.GetLegsAndPlace());
                }
            }
            sb.AppendLine();
            sb.Append(FormatRoute(route));
            return sb.ToString();
        }

        public void _DebugEmitRoute_(CyVeraNet net, CyVeraRoute route)
        {
            _DebugLine_(FormatRoute(net, route));
        }

        /// <summary>
        /// Reads mux.Mouth.Route, so the mouth must be routed before this is called.
        /// </summary>
        private static string FormatMuxNet(CyVeraMux mux)
        {
            return string.Format("Connect Mux: {0} => {1} -->> {2}", mux.Name, mux.Mouth.Route.GetLegsAsGroup(), mux.Arms.GetLegsAsGroup());
        }

        public void _DebugEmitMuxNet_(CyVeraMux mux)
        {
            _DebugLine_("{0}", FormatMuxNet(mux));
        }

        /// <summary>
        /// The mux header line followed by the two route lines; PrintRoutes passes the eye and nose
        /// routes.
        /// </summary>
        public string FormatMuxNet(CyVeraMux mux, CyVeraRoute route1, CyVeraRoute route2)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(FormatMuxNet(mux));
            sb.Append(FormatRoute(route1));
            sb.Append("\n");
            sb.Append(FormatRoute(route2));
            return sb.ToString();
        }

        /// <summary>
        /// Prints a node and the edge it extends from, only when ExtendFrom is set.
        /// </summary>
        public void _DebugEmitIfExtended_(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node)
        {
            if (node.Data.ExtendFrom != null)
            {
                _DebugLine_("ExtendFrom {0}<- {1}", CyVeraNodeData.GetLeg(node), CyVeraEdgeData.GetLeg(node.Data.ExtendFrom));
            }
        }

        #endregion

        #region Private overhead
        /// <summary>
        /// Routes an ordinary net. The old route is ripped up first, so its own edges no longer
        /// count as used while it searches. Barrier restrictions are applied only around the search
        /// and the multi-mux augmentation, and are stripped before the result is applied. On
        /// failure the new route is dropped and the net is left without a route.
        /// </summary>
        private CyErr MakeBestRouteUsual(CyVeraPhase phase, CyVeraNet net)
        {
            CyVeraRoute route;
            CyErr err = CyErr.Ok;

            CyVeraHNodeList restrictor = null;
            // The restrictor is borrowed only for restricted nets and returned at the end on both
            // paths.
            if (net.IsRestricted) { restrictor = VeraCache.GrabHNodeList(net.BarrierNodes); }

            RipUpRoute(net);
            if (restrictor != null) { restrictor.MaybeApplyRestrictions(); }

            err = FindBestRoute(phase, net, out route, null);

            // A multi-mux net must also reach each of its muxes' mouth routes; that extension is
            // added to the same route before it is applied.
            if (err.IsOk && net.IsMultiMux) { err = AugmentMultiMuxNet(phase, net, route); }

            if (restrictor != null) { restrictor.MaybeStripRestrictions(); }

            if (err.IsOk)
            {
                ApplyRoute(net, route);
                _DebugEmitRoute_(net, route);
            }
            else
            {
                // The search may have set route to null on failure, so only a real route is handed
                // back to the cache.
                if (route != null) { VeraCache.DropRoute(route); }
            }

            if (restrictor != null) { VeraCache.DropHNodeList(restrictor); }
            return err;
        }

        /// <summary>
        /// The supernet's current route stays applied while the new one is hunted; it is ripped up
        /// and replaced only if the hunt succeeds, so on failure no wire counts change here.
        /// </summary>
        private CyErr MakeBestRouteSuper(CyVeraPhase phase, CyVeraSuperNet super)
        {
            CyVeraRoute route;
            CyErr err = HuntBestRouteSuper(phase, super, out route);

            if (err.IsOk)
            {
                RipUpRoute(super);
                ApplyRoute(super, route);
                _DebugEmitRoute_(super, route);
            }
            return err;
        }

        /// <summary>
        /// Builds a route for every subnet in order, then one route for the supernet. When
        /// IsSuperNesting is set, each subnet route becomes the seed for the next subnet's search.
        /// For the supernet route, a locked route is copied first; otherwise spanning copies the
        /// last subnet route, and in any other case FindBestRouteSuper joins the subnet routes. The
        /// first failing subnet ends the hunt with route null.
        /// </summary>
        private CyErr HuntBestRouteSuper(CyVeraPhase phase, CyVeraSuperNet super, out CyVeraRoute route)
        {
            CyVeraRoute temp, mainRoute = null;
            CyErr err = CyErr.Ok;
            bool isSpanning = super.IsSuperNesting;
            // Labels for this hunt start at 2000000000 plus a fresh multiple of 1000 and are
            // pre-incremented once per route.
            int superRouteId = 2000000000 + NextSuperRouteId;

            foreach (CyVeraNet sub in super.SubNets)
            {
                // The old subnet route is returned to the cache unless it is the one stashed in
                // Prior, which RevertRoutes may still need.
                if (sub.Route != null && sub.Route != sub.Prior) { VeraCache.DropRoute(sub.Route); }
                sub.Route = null;

                // Restrictions are applied only around each search and stripped right after, so
                // one subnet's barriers are not in force while another subnet searches.
                if (sub.IsRestricted) { sub.ApplyRestrictions(); }
                err = FindBestRoute(phase, sub, out temp, mainRoute);
                if (sub.IsRestricted) { sub.StripRestrictions(); }
                if (err.IsOk)
                {
                    if (sub.IsMultiMux)
                    {
                        if (sub.IsRestricted) { sub.ApplyRestrictions(); }
                        err = AugmentMultiMuxNet(phase, sub, temp);
                        if (sub.IsRestricted) { sub.StripRestrictions(); }
                    }
                }
                if (err.IsNotOk)
                {
                    // On failure temp may be null, so only a real partial route is dropped.
                    // Subnets routed earlier in this loop keep their new routes.
                    if (temp != null) { VeraCache.DropRoute(temp); }
                    route = null;
                    return err;
                }
                sub.Route = temp;
                temp.SetRouteIdNet(++superRouteId, sub);
                _DebugEmitRoute_(sub, temp);
                // FindBestRouteSteiner copies a non-null seed into the new route before searching,
                // so in spanning mode the next subnet grows from this one and the last route can
                // hold all the earlier ones.
                if (isSpanning) { mainRoute = temp; }
            }
            // A locked supernet route is copied as is and takes priority over both other ways of
            // building the supernet route.
            if(super.LockedRoute != null)
            {
                temp = VeraCache.GrabRoute();
                temp.AddRange(super.LockedRoute.SoleRoute);
                temp.SetRouteIdNet(++superRouteId, super);
            }
            else if(isSpanning)
            {
                temp = VeraCache.GrabRoute();
                // In spanning mode the last subnet route is copied instead of searching again.
                temp.AddRange(mainRoute);
                temp.SetRouteIdNet(++superRouteId, super);
            }
            else
            {
                // Otherwise the subnet routes are joined by a separate search; the label is set
                // only on success, since on failure FindBestRouteSuper hands back null.
                err = FindBestRouteSuper(phase, super, out temp);
                if(err.IsOk) { temp.SetRouteIdNet(++superRouteId, super); }
            }
            route = temp;
            return err;
        }

        //+++ In addition to the multiplexed (mux) stuff,
        //+++ we need to deal with any (and all) nets that need "VeraMuxes".
        //+++ I call these "multiple target nets", because that is what
        //+++ they are. This is just like multiplexors, because the code to set up these routes
        //+++ have to check for routing pin to input and output
        private CyErr MakeBestRoute(CyVeraPhase phase, CyVeraNet net)
        {
            // Entry point for routing one net in either router phase. Mux-guts nets route their
            // mux, subnets and supernets reroute their whole top supernet, and other nets take the
            // usual path. For nets that are not mux guts, the guts of every mux the net feeds are
            // then routed in VeraMuxes order, and the first failure is returned.
            CyErr err = CyErr.Ok;

            // If net is the "muxGuts" we do this; BIG separate function :)
            if (net.IsMuxGuts)
            {
                CyVeraMux mux = net.GetMuxWithGuts;
                err = MakeBestRouteMuxGuts(phase, mux);
                return err;
            }

            if (net.IsSubNet || net.IsSuperNet)
            {
                // Any member of a supernet tree causes the top supernet to be rerouted as a whole.
                CyVeraNet ultra = net.UltraNet;
                err = MakeBestRouteSuper(phase, ultra.AsSuperNet);
            }
            else
            {
                err = MakeBestRouteUsual(phase, net);
                // Get on to nets that have muxes that need routing **first**.
                // After we get the w/non-muxes, we can do muxes and get the
                // Target(s) last and get a "better route".
                if (err.IsOk)
                {
                    if (phase == CyVeraPhase.ROUTER_INITIAL || phase == CyVeraPhase.ROUTER_IMPROVE)
                    {
                        if (MyMgr.UseAdvancedPinPlacer)
                        {
                            List<CyPkIOBoxLocation> affectedLocations = new List<CyPkIOBoxLocation>();
                            // When the call with true returns true, the net is routed again and
                            // the call is repeated with false and the same location list; if that
                            // second attempt failed, the net is routed a third time after the
                            // false call.
                            if(MyMgr.HandleUnwantedTrackJumping(net, true, ref affectedLocations))
                            {
                                err = MakeBestRouteUsual(phase, net);
                                MyMgr.HandleUnwantedTrackJumping(net, false, ref affectedLocations);
                                if (err.IsNotOk) { err = MakeBestRouteUsual(phase, net); }
                            }
                        }
                    }
                }
            }
            
            if (err.IsNotOk) { return err; }
            //+++ Not so sure simple reverse order is going to work.
            // Initial tests indicate we won't be terrible off if this is what is done. HOWEVER, there are
            // cases where it will need to be ordered even more then this appears to supply.
            foreach (CyVeraMux mux in net.VeraMuxes)
            {
                err = MakeBestRouteMuxGuts(phase, mux);
                if (err.IsNotOk) { return err; }
            }
            return err;
        }




        /// <summary>
        /// Extends a multi-mux net's route so it reaches the mouth route of each mux it feeds.
        /// Mouths without a route are routed first through their ultra nets. Then one search, with
        /// netRoute as sources and the mouth routes as targets, runs under the combined mouth
        /// barriers, and AugmentWithNonUnique adds the branch portions to netRoute. Every borrowed
        /// route, list and node list is returned at the end, whether or not the search worked.
        /// </summary>
        CyErr AugmentMultiMuxNet(CyVeraPhase phase, CyVeraNet net, CyVeraRoute netRoute)
        {
            CyErr err = CyErr.Ok;
            CyVeraHNodeList restrictor;

            CyVeraRoute mainRoute = VeraCache.GrabRoute();
            CyVeraRoute sideRoute = VeraCache.GrabRoute();

            // Both the source list and the harvest list start from the net's current route.
            CyVeraRouteList sourceRouteList = VeraCache.GrabRouteList(netRoute);
            CyVeraRouteList harvestRouteList = VeraCache.GrabRouteList(netRoute);
            CyVeraRouteList muxRouteList = VeraCache.GrabRouteList();

            restrictor = VeraCache.GrabHNodeList();
            foreach (CyVeraMux muxed in net.VeraMuxes)
            {
                // Barriers of every restricted mouth are merged into one restrictor, so the single
                // search below runs under all of them.
                if (muxed.Mouth.IsRestricted) { restrictor.AddRange(muxed.Mouth.BarrierNodes); }
                if (muxed.Mouth.Route == null)
                {
                    err = MakeBestRouteUsual(phase, muxed.Mouth.UltraNet);
                    // A mouth that cannot be routed stops the loop; the search below is then
                    // skipped and that error is returned.
                    if (err.IsNotOk) { break; }
                }
                muxRouteList.Add(muxed.Mouth.Route);
            }

            if (err.IsOk)
            {
                restrictor.MaybeApplyRestrictions();
                err = FindBestPaths<CyVeraRouteList>(phase, mainRoute, sideRoute, sourceRouteList, harvestRouteList, muxRouteList, out CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> anchor);
                
                restrictor.MaybeStripRestrictions();
                if (err.IsOk)
                {
                    muxRouteList.Burp();
                    // Called before MyMgr.CleanARGNodes because it walks the IsBasicAnchor marks
                    // and BackNode chains that the search left on the graph nodes.
                    AugmentWithNonUnique(netRoute);
                }
                MyMgr.CleanARGNodes();
            }

            VeraCache.DropRoute(mainRoute);
            VeraCache.DropRoute(sideRoute);
            VeraCache.DropRouteList(sourceRouteList);
            VeraCache.DropRouteList(harvestRouteList);
            VeraCache.DropRouteList(muxRouteList);
            VeraCache.DropHNodeList(restrictor);
            return err;
        }
        //+++ Now I need to find any nodes my added multiple mux routes used
        //+++ that were not "best" and added them to the route. I mark every node that has
        //+++ already been visited, then query each node if they have been visited and
        //+++ have not been marked as needing to be gathered before.
        //+++ This is needed because when we make multiple route passes we end up with
        //+++ some routes that are non optimal, however will be optimal in the end. This is undesirable and
        //+++ the difference is significant in the sense that they overuse edges when not needed and they
        //+++ are also not the correct route.
        internal static CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> MarkNonUniqueNodes(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node)
        {
            // Walks the back-pointer chain from node to its end. A node met for the first time
            // gets IsVisited; a node met again, from a chain walked earlier, also gets IsGathered.
            // Returns the last node on the chain, the one with no BackNode, or null when node is
            // null. Example: after walking A to B to S, walking C to B to S marks B and S
            // gathered.
            CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> avoid = null;
            for (; node != null; node = node.Data.BackNode)
            {
                if (node.Data.IsVisited) { node.Data.IsGathered = true; }
                else { node.Data.IsVisited = true; }
                avoid = node;
            }
            return avoid;
        }

        /// <summary>
        /// Picks where a chain's harvest should start. Walking back from node, each back edge
        /// marked IsConsumedPlace moves the landing to that edge's back node, and if that node is
        /// part of an actual switch, the landing moves one node further on the next step. The
        /// farthest such point wins; with no such edge the start node is returned. Example: if T's
        /// back edge is a consumed place leading to N1, and N1 is part of an actual switch with
        /// back node N2, the landing is N2.
        /// </summary>
        private static CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> AugmentAvoidConflict(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node)
        {
            CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> landing = node;
            bool landable = false;
            for (; node != null; node = node.Data.BackNode)
            {
                CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge = node.Data.BackEdge;
                CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> backNode = node.Data.BackNode;
                bool edgeParking = (edge != null) && edge.Data.IsConsumedPlace;

                if (landable)
                {
                    landing = backNode;
                    landable = false;
                }
                else if (edgeParking)
                {
                    landing = backNode;
                    if(landing.Data.IsPartOfActualSwitch) { landable = true; }
                }
            }
            return landing;
        }

        /// <summary>
        /// Like MarkNonUniqueNodes, but also marks edges and leaves the start node itself unmarked.
        /// Each later node and the edge leading to it get IsVisited on the first walk and
        /// IsGathered on any later walk, so parts shared by two or more chains end up gathered.
        /// </summary>
        private static void MarkNonUniqueNodesAndEdges(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node)
        {
            CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge = null;
            bool firstTime = false;
            for (; node != null; node = node.Data.BackNode)
            {
                if (edge != null)
                {
                    if (edge.Data.IsVisited) { edge.Data.IsGathered = true; }
                    else { edge.Data.IsVisited = true; }
                }
                if (firstTime)
                {
                    if (node.Data.IsVisited) { node.Data.IsGathered = true; }
                    else { node.Data.IsVisited = true; }
                }
                firstTime = true;
                edge = node.Data.BackEdge;
            }
        }

        /// <summary>
        /// Appends each gathered edge, and each gathered node that is not IsBornNatural, in walk
        /// order from node back to the chain's end. It clears both marks on everything passed,
        /// start node included. Clearing as it goes means a shared portion is harvested by the
        /// first chain that walks it and skipped by the rest.
        /// </summary>
        private static void HarvestNonUniquePortion(CyVeraRoute augment, CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node)
        {
            CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge = null;
            for (; node != null; node = node.Data.BackNode)
            {
                if (edge != null)
                {
                    if (edge.Data.IsGathered) { augment.Add(edge); }
                    edge.Data.IsGathered = false;
                    edge.Data.IsVisited = false;
                }
                if (node.Data.IsGathered && !node.Data.IsBornNatural) { augment.Add(node); }
                node.Data.IsGathered = false;
                node.Data.IsVisited = false;
                edge = node.Data.BackEdge;
            }
        }

        /// <summary>
        /// Adds to netRoute the parts of the search tree that two or more anchor chains share. The
        /// first pass marks every basic anchor's chain from its landing point. The second pass
        /// harvests each chain in the same node order, reverses the portion so it runs from the
        /// chain's end toward the landing, and appends it. Parts used by only one chain are not
        /// added here.
        /// </summary>
        private void AugmentWithNonUnique(CyVeraRoute netRoute)
        {
            // Mark all basic anchors which have henceforth been used so we
            // can find which nodes where not unique. Since we will apply
            // the main route first, and then proceed with each branch,
            // this _always_ works.
            foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node in MyARG.Nodes)
            {
                if (node.Data.IsBasicAnchor)
                {
                    CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> avoid = AugmentAvoidConflict(node);
                    MarkNonUniqueNodesAndEdges(avoid);
                }
            }
            // Only add in nodes not marked as IsVisited.
            CyVeraRoute temp = VeraCache.GrabRoute();
            foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node in MyARG.Nodes)
            {
                if (node.Data.IsBasicAnchor)
                {
                    CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> avoid = AugmentAvoidConflict(node);
                    // temp is reused for each anchor, so it is cleared before every harvest.
                    temp.Clear();
                    HarvestNonUniquePortion(temp, avoid);
                    temp.Reverse();
                    netRoute.AddRange(temp);
                }
            }
            VeraCache.DropRoute(temp);
        }

        /// <summary>
        /// Copies the locked route's items from OuterSwitchPosition down to index 0 into the side
        /// route, in that reversed order; mainRoute is not used. Example: OuterSwitchPosition 2
        /// adds items 2, 1 and 0. It always returns Ok.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "mainRoute")]
        private static CyErr ReplayLockedMuxRoute(CyVeraLockedRoute lockedRoute, CyVeraRoute mainRoute, CyVeraRoute sideRoute)
        {
            for(int i=lockedRoute.OuterSwitchPosition;i>=0;--i)
            {
                sideRoute.Add(lockedRoute.SoleRoute[i]);
            }
            return CyErr.Ok;
        }

        /// <summary>
        /// Copies locked items from the last one down to OuterSwitchPosition into the main route,
        /// skipping any already there. Together with ReplayLockedMuxRoute, the item at
        /// OuterSwitchPosition lands in both routes: for a five-item route and position 2, items 4,
        /// 3 and 2 go here, and 2, 1 and 0 go to the side route.
        /// </summary>
        private static CyErr ReplayLockedMuxEyeRoute(CyVeraLockedRoute lockedRoute, CyVeraRoute mainRoute)
        {
            for (int i = lockedRoute.SoleRoute.Count-1; i >= lockedRoute.OuterSwitchPosition; --i)
            {
                if(!mainRoute.Contains(lockedRoute.SoleRoute[i]))
                {
                    mainRoute.Add(lockedRoute.SoleRoute[i]);
                }
            }
            return CyErr.Ok;
        }

        /// <summary>
        /// Routes a mux's eye and nose from the mouth route to its targets. It returns Ok and
        /// changes nothing when the mouth or any target is still unrouted. Otherwise eye and nose
        /// are ripped up, the search runs with preferred wires marked and all mouth and target
        /// barriers applied, and locked target routes are replayed. The two routes are applied only
        /// if everything worked; on failure the eye and nose stay ripped up.
        /// </summary>
        private CyErr MakeBestRouteMuxGuts(CyVeraPhase phase, CyVeraMux mux)
        {
            CyErr err = CyErr.Ok;

            if (mux.Mouth.Route == null)
            {
                return CyErr.Ok;
            }
            CyVeraRouteList targetList = VeraCache.GrabRouteList();
            CyVeraHNodeList targetHNodeList = VeraCache.GrabHNodeList();
            CyVeraHNodeList restrictHNodeList = VeraCache.GrabHNodeList();
            if (mux.Mouth.IsRestricted) { restrictHNodeList.AddRange(mux.Mouth.BarrierNodes); }

            bool anyNotFound = false;
            // Index i pairs mux.Targets with mux.LockedTargetRoutes, and targets with a locked
            // route are left out of the search lists.
            for (int i = 0; i < mux.Targets.Count; ++i)
            {
                CyVeraNet target = mux.Targets[i];

                if(target.Route == null)
                {
                    anyNotFound = true;
                    break;
                }

                //+++ Do not instruct router to route already routed path
                if (mux.LockedTargetRoutes[i] == null)
                {
                    // targetHNodeList and targetList grow together, so entry i of each refers to
                    // the same target; HarvestPlacedTargets depends on that pairing.
                    targetHNodeList.Add(target.PlaceForMux);
                    targetList.Add(target.Route);
                    if (target.IsRestricted) { restrictHNodeList.AddRange(target.BarrierNodes); }
                }
            }

            if ( ! anyNotFound)
            {
                if (phase == CyVeraPhase.ROUTER_INITIAL || phase == CyVeraPhase.ROUTER_IMPROVE)
                {
                    if (MyMgr.UseAdvancedPinPlacer)
                    {
                        // Counts the targets' analog-terminal ports, then unlocks wires with a
                        // flag that is true when at least one pin remains.
                        PinPrepareToRoute(mux);
                        MyMgr.PinUnlockAllWires((PinRemainingUndiscovered >= 1));
                    }
                }

                _DebugEmitMuxNet_(mux);
                RipUpRoute(mux.Eye);  // b doesn't have to be null
                RipUpRoute(mux.Nose);
                restrictHNodeList.MaybeApplyRestrictions();
                mux.MarkPreferredWires();
                // The eye comes back as the main route and the nose as the side route.
                err = FindBestRouteMux(mux, phase, mux.Mouth.Route, targetList, targetHNodeList, mux.IsPlaced, out CyVeraRoute eyeRoute, out CyVeraRoute noseRoute);
                if (phase == CyVeraPhase.ROUTER_INITIAL || phase == CyVeraPhase.ROUTER_IMPROVE)
                {
                    if (MyMgr.UseAdvancedPinPlacer) { MyMgr.PinLockAllWires(); }
                }

                if (err.IsOk)
                {
                    // Replay routes
                    for (int i = 0; i < mux.Targets.Count; ++i)
                    {
                        if (mux.LockedTargetRoutes[i] != null)
                        {
                            // The eye parts of locked targets were already replayed inside
                            // FindBestRouteMux; here their nose parts are added.
                            err = ReplayLockedMuxRoute(mux.LockedTargetRoutes[i], eyeRoute, noseRoute);
                            if (err.IsNotOk) { break; }
                        }
                    }
                }

                // Preferred-wire marks and barrier restrictions are removed on both success and
                // failure, before anything is applied.
                mux.UnmarkPreferredWires();
                restrictHNodeList.MaybeStripRestrictions();
                if (err.IsOk)
                {
                    ApplyRoute(mux.Eye, eyeRoute);
                    _DebugEmitRoute_(eyeRoute);
                    ApplyRoute(mux.Nose, noseRoute);
                    _DebugEmitRoute_(noseRoute);
                }
            }

            VeraCache.DropRouteList(targetList);
            VeraCache.DropHNodeList(targetHNodeList);
            VeraCache.DropHNodeList(restrictHNodeList);
            return err;
        }



        /// <summary>
        /// Finds, but does not apply, a route for one net; in router phases with the advanced pin
        /// placer, pin counts are prepared first. A locked single-segment route with no extension
        /// is copied item by item, supernets are hunted, and nets with a place use the one-hop
        /// search. All others go to the Steiner search, the only one that uses the seed.
        /// </summary>
        private CyErr FindBestRoute(CyVeraPhase phase, CyVeraNet net, out CyVeraRoute route, CyVeraRoute seed)
        {
            if (phase == CyVeraPhase.ROUTER_INITIAL || phase == CyVeraPhase.ROUTER_IMPROVE)
            {
                if (MyMgr.UseAdvancedPinPlacer)
                {
                    PinPrepareToRoute(net);
                    MyMgr.PinUnlockAllWires((PinRemainingUndiscovered >= 1));
                }
            }

            if(net.LockedRoute != null && !net.LockedRoute.NeedsExtension && net.LockedRoute.IsSingleSegment)
            {
                route = VeraCache.GrabRoute();
                foreach(CyGraphComponent it in net.LockedRoute.SoleRoute.Items) { route.Add(it); }
                return CyErr.Ok;
            }

            if (net.IsSuperNet) { return HuntBestRouteSuper(phase, net.AsSuperNet, out route); }
            // Errors are emitted only in the PLACER_INITIAL phase, and no side route is built, so
            // junk comes back null.
            if (net.HasPlaceForNet) { return pvt_FindBestRouteOneHop(net.PlaceForNet, net.Nodes, out route, out CyVeraRoute junk, false, phase == CyVeraPhase.PLACER_INITIAL, false); }
            return FindBestRouteSteiner(net.LockedRoute, phase, null, net.Nodes, out route, seed);
        }

        /// <summary>
        /// Builds route from a locked route's segments in order. The first segment is copied in
        /// directly; each later one is first joined to the route built so far, then copied. Targets
        /// that any copied segment contains are removed from targets. The first failed join stops
        /// the loop, and its error is returned.
        /// </summary>
        private CyErr JoinLockedRouteSegments(CyVeraLockedRoute lockedRoute, CyVeraPhase phase, CyVeraHNodeList targets, CyVeraRoute route)
        {
            CyErr err = CyErr.Ok;
            bool firstSegment = true;

            foreach(CyVeraRoute segment in lockedRoute.RouteSegments)
            {
                if(!firstSegment)
                {
                    // Perform a route connecting this segment to the existing route
                    CyVeraRouteList junk, temp, mirror;
                    temp = VeraCache.GrabRouteList(segment);
                    junk = VeraCache.GrabRouteList();
                    mirror = VeraCache.GrabRouteList();
                    // mirror is empty, so the heap starts only from route's nodes, which
                    // FindBestPaths seeds at cost 0; the segment is the single target.
                    err = FindBestPaths(phase, route, null, mirror, junk, temp, out CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> anchor);

                    if (err.IsOk) { GatherBestPath(route, null, junk, temp, anchor, AnchorChange.OK, false); }
                    MyMgr.CleanARGNodes();
                    VeraCache.DropRouteList(temp);
                    VeraCache.DropRouteList(junk);
                    VeraCache.DropRouteList(mirror);

                    if(err.IsNotOk) { break; }
                }

                // Copy segment
                foreach(CyGraphComponent item in segment.Items)
                {
                    route.Add(item);
                    CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node = item as CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>;
                    if(node != null && targets.Contains(node)) { targets.Remove(node); }
                }
                firstSegment = false;
            }
            return err;
        }

        ///<summary>FindBestRouteSteiner
        /// <para/>Route a source to one or more targets.
        ///</summary>
        ///
        ///<param name="phase">The phase which identifies the called purpose of this method</param>
        /// <param name="source">The begin node of the route</param>
        /// <param name="target">The end nodes (targets) of the route</param>
        /// <param name="route">The complete route</param>
        ///
        /// <returns>Whether this method succeeded or failed</returns>
        private CyErr FindBestRouteSteiner(CyVeraLockedRoute lockedRoute, CyVeraPhase phase, CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> source, CyVeraHNodeList target, out CyVeraRoute route, CyVeraRoute seed)
        {
            // Grows a tree from the start to every target. Each pass runs FindBestPaths, which
            // keeps going until every remaining target has been settled and returns the last one
            // as anchor. GatherBestPath then adds only the path back to that anchor, taking along
            // other targets met on it, and the loop repeats from the enlarged route until no
            // target is left. Example: with target A at cost 3 and target B at cost 8, and A not
            // on B's path, the first pass adds the path to B and the second adds A's path from the
            // tree.
            CyErr err = CyErr.Ok;
            route = VeraCache.GrabRoute();

            //+++ Do nothing if this net has no targets (i.e. any updates from the placer do not include this net).
            if (source == null && target.Count == 0 && lockedRoute == null) { return CyErr.Ok; }

            CyVeraHNodeList sourceList = VeraCache.GrabHNodeList(source);
            CyVeraHNodeList harvestList = VeraCache.GrabHNodeList(source);
            CyVeraHNodeList targetList = VeraCache.GrabHNodeList(target);

            if (lockedRoute != null)
            {
                // Locked segments come first and remove the targets they already cover; the search
                // below then grows from the joined segments.
                err = JoinLockedRouteSegments(lockedRoute, phase, targetList, route);
                if (err.IsNotOk)
                {
                    VeraCache.DropHNodeList(sourceList);
                    VeraCache.DropHNodeList(harvestList);
                    VeraCache.DropHNodeList(targetList);
                    MyMgr.CleanARGNodes();
                    route = null;
                    return err;
                }
                //+++ If no targets remain, then our work is complete and we can return early
                if(targetList.Count == 0)
                {
                    VeraCache.DropHNodeList(sourceList);
                    VeraCache.DropHNodeList(harvestList);
                    VeraCache.DropHNodeList(targetList);
                    return err;
                }
            }
            else if(source == null && seed == null)
            {
                //+++ Source turned out to be part of route (mux.Mouth)
                //+++ route is main route and we want to force route to the very LAST place for nets.
                //+++ Nets ARE placed on sources first so there is no other place for it to start.
                CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> selected = null;
                // The last target in list order that is not advanced-virtual is kept as the start,
                // overwriting earlier picks.
                foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> temp2 in targetList)
                {
                    if(!temp2.Data.IsAdvancedVirtual)
                    {
                        selected = temp2;
                    }
                }
                if(selected != null)
                {
                    // By not selecting an advanced virtual node, we route towards an actual spot and later align to
                    // that, which should make its crossed edges usable. This _may_ disrupt edge quality estimates
                    // though as we may cross an edge between source->lock point vs source->needy point
                    sourceList.Add(selected);
                    targetList.Remove(selected);
                }
                else
                {
                    // All targets are virtual: starting at one of them counts as finding a pin,
                    // and in router phases the wires are locked once none remain undiscovered.
                    sourceList.Add(targetList[targetList.Count - 1]);
                    targetList.RemoveAt(targetList.Count - 1);
                    if (phase == CyVeraPhase.ROUTER_INITIAL || phase == CyVeraPhase.ROUTER_IMPROVE)
                    {
                        PinDecrementUndiscovered();
                        if (PinRemainingUndiscovered == 0) { MyMgr.PinLockAllWires(); }
                    }
                }
            }

            // With no target left, the first entry of sourceList alone forms the route.
            if (targetList.Count < 1)
            {
                route.Add(sourceList[0]);
            }
            else
            {
                // A seed is copied in so the search grows from it, since FindBestPaths puts every
                // node of the route on the heap at cost 0.
                if(seed != null) { route.AddRange(seed); }
                while (targetList.Count > 0)
                {
                    err = FindBestPaths<CyVeraHNodeList>(phase, route, null, sourceList, harvestList, targetList, out CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> anchor);
                    if(err.IsNotOk)
                    {
                        // On a failed pass the partial route is dropped and null is returned,
                        // after the search marks are cleaned.
                        VeraCache.DropRoute(route);
                        route = null;
                        MyMgr.CleanARGNodes();
                        break;
                    }

                    GatherBestPath(route, null, harvestList, targetList, anchor, AnchorChange.OK, false);
                    MyMgr.CleanARGNodes();
                    // Burp runs after GatherBestPath has moved reached targets into the harvest
                    // list, before the loop tests the target count again.
                    targetList.Burp();
                }
            }
            
            VeraCache.DropHNodeList(sourceList);
            VeraCache.DropHNodeList(harvestList);
            VeraCache.DropHNodeList(targetList);
            return err;
        }

        /// <summary>
        /// A route holding a single node yields that node; any other route is treated as a location
        /// and yields its Place, with isLocation set.
        /// </summary>
        private static void DoSoleNodeOrLocation(CyVeraRoute route, out CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node, out bool isLocation)
        {
            if (route.IsSoleNode)
            {
                node = route.SoleNode;
                isLocation = false;
            }
            else
            {
                // Route is a location
                node = route.Place;
                isLocation = true;
            }
        }


        /// <summary>
        /// Builds the eye part that joins the mouth to each distinct place. Each one-hop search
        /// runs from the place to the mouth node, and the path is reversed so it runs mouth first
        /// before it is appended. When the mouth is a location, each path is trimmed of the mouth
        /// node and its edge. The first failure stops the loop, leaving the earlier paths in
        /// mainRoute.
        /// </summary>
        private CyErr AddEachPlaceToMuxEye(CyVeraPhase phase, CyVeraRoute source, CyVeraHNodeList places, CyVeraRoute mainRoute)
        {
            CyErr err = CyErr.Ok;
            bool noSideRoute = false;
            bool isEmitError = phase == CyVeraPhase.PLACER_INITIAL;       // Hack for now, may generate to many bogus errors

            bool isLocation;

            DoSoleNodeOrLocation(source, out CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node, out isLocation);

            CyVeraHNodeList sourceList = VeraCache.GrabHNodeList();
            sourceList.Add(node);
            bool isTrimLoc = isLocation;

            foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> place in places)
            {
                err = pvt_FindBestRouteOneHop(place, sourceList, out CyVeraRoute route1, out CyVeraRoute route2, noSideRoute, isEmitError, isTrimLoc);
                if (!err.IsOk) { break; }

                route1.Reverse();
                mainRoute.AddRange(route1);
                VeraCache.DropRoute(route1);
                route1 = null;
            }
            VeraCache.DropHNodeList(sourceList);
            return err;
        }

        /// <summary>
        /// Removes the leading place node from the route through DeleteHeadItem, then the place's
        /// sole edge when it has no bridge, or every bridge item when it has one.
        /// pvt_FindBestRouteOneHop puts the place and its bridge at the head of its main route.
        /// </summary>
        private void DeleteLeadingLocation(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> place, CyVeraRoute route)
        {
            CyVeraRoute bridge = LocMgr.PlaceToBridge(LocMgr.NodeToPlace(place));
            if (bridge == null)
            {
                route.DeleteHeadItem(place);
                route.DeleteHeadItem(CyVeraMgr.SoleEdge(place));
            }
            else
            {
                route.DeleteHeadItem(place);
                foreach (CyGraphComponent comp in bridge.Items)
                {
                    route.DeleteHeadItem(comp);
                }
            }
        }

        /// <summary>
        /// Routes the place to the targets placed on it with a one-hop search that keeps a side
        /// route. The loud route goes to mainRoute without its leading location, since
        /// AddEachPlaceToMuxEye already ended an eye path at this place, and the hush route goes to
        /// sideRoute whole.
        /// </summary>
        private CyErr AddPlacedToMuxGuts(CyVeraPhase phase, CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> place, CyVeraHNodeList placedTargets, CyVeraRoute mainRoute,
                                         CyVeraRoute sideRoute)
        {
            bool isUseSide = true;
            bool isEmitError = phase == CyVeraPhase.PLACER_INITIAL;      // Hack for now, may generate too many bogus errors
            CyErr err = pvt_FindBestRouteOneHop(place, placedTargets, out CyVeraRoute loudRoute, out CyVeraRoute hushRoute, isUseSide, isEmitError, false /*isTrimLoc this*/);
            if (err.IsOk)
            {
                DeleteLeadingLocation(place, loudRoute);
                mainRoute.AddRange(loudRoute);
                VeraCache.DropRoute(loudRoute);
                loudRoute = null;

                sideRoute.AddRange(hushRoute);
                VeraCache.DropRoute(hushRoute);
                hushRoute = null;
            }
            return err;
        }

        /// <summary>
        /// Collects the targets placed on one place: for every index whose places entry is that
        /// place, the target's node goes into placedTargets and the target entry is moved into
        /// harvest with AcquireAt. places and targets must be index-aligned, and the count is read
        /// once before the loop.
        /// </summary>
        private void HarvestPlacedTargets(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> place, CyVeraRouteList harvest, CyVeraRouteList targets, CyVeraHNodeList places, CyVeraHNodeList placedTargets)
        {
            placedTargets.Clear();
            int cnt = targets.Count;
            for (int i = 0; i < cnt; ++i)
            {
                if (place == places[i])
                {
                    DoSoleNodeOrLocation(targets[i], out CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node, out bool isLocation);
                    placedTargets.Add(node);

                    harvest.AcquireAt(targets, i);
                }
            }
        }

        /// <summary>
        /// For a placed mux, first joins the mouth to each distinct place, then routes one hop from
        /// each place to the targets on it. The second step runs only if every place was joined.
        /// </summary>
        private CyErr RoutePlacedMuxGuts(CyVeraPhase phase, CyVeraRoute source, CyVeraRouteList harvest, CyVeraRouteList targets, CyVeraHNodeList places, CyVeraRoute mainRoute, CyVeraRoute sideRoute)
        {
            CyErr err = CyErr.Ok;
            CyVeraHNodeList uniqueJunction = VeraCache.GrabHNodeList();
            CyVeraHNodeList placedTargets = VeraCache.GrabHNodeList();

            places.GetUniqueNodes(uniqueJunction);
            err = AddEachPlaceToMuxEye(phase, source, uniqueJunction, mainRoute);
            if (err.IsOk)
            {
                foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> place in uniqueJunction)
                {
                    HarvestPlacedTargets(place, harvest, targets, places, placedTargets);
                    AddPlacedToMuxGuts(phase, place, placedTargets, mainRoute, sideRoute);
                }
            }

            VeraCache.DropHNodeList(uniqueJunction);
            VeraCache.DropHNodeList(placedTargets);
            return err;
        }

        ///<summary>FindBestRouteMux
        /// <para/>Route a source to one or more targets.
        ///</summary>
        ///
        ///<param name="source">The begin route of the route</param>
        ///<param name="target">The end places (targets) of the route</param>
        ///<param name="places">The end places; the keys to target</param>
        ///<param name="mainRoute">The completed main route</param>
        ///<param name="sideRoute">The completed subsidiary route</param>
        ///
        ///<returns>Whether this method succeeded or failed</returns>
        private CyErr FindBestRouteMux(CyVeraMux mux, CyVeraPhase phase, CyVeraRoute source, CyVeraRouteList target, CyVeraHNodeList places, bool isPlaced, out CyVeraRoute mainRoute, out CyVeraRoute sideRoute)
        {
            // Builds eye (main) and nose (side) routes from the mouth route to the target routes.
            // A placed mux first joins its places with RoutePlacedMuxGuts, which also takes those
            // targets off the list, and then the eye parts of locked targets are replayed. The
            // remaining targets are reached by repeated searches whose paths GatherBestPath splits
            // between main and side. On failure both routes are dropped and returned as null.
            CyErr err = CyErr.Ok;
            CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> anchor = null;

            mainRoute = VeraCache.GrabRoute();
            sideRoute = VeraCache.GrabRoute();

            CyVeraRouteList sourceList = VeraCache.GrabRouteList(source);
            CyVeraRouteList harvestList = VeraCache.GrabRouteList(source);
            CyVeraRouteList targetList = VeraCache.GrabRouteList(target);

            //+++ We have determined the Mouth->input connection is an OUTPUT and ALL the
            //+++ nets are INPUTS. In these cases we must first Join all the places to the one route and then
            //+++ do the rest of the stuff.
            if (isPlaced)
            {
                err = RoutePlacedMuxGuts(phase, source, harvestList, targetList, places, mainRoute, sideRoute);
                targetList.Burp();
                // Clearing places also empties the caller's node list, since the same object was
                // passed in.
                places.Clear();
            }

            if (err.IsOk)
            {
                for (int i = 0; i < mux.Targets.Count; ++i)
                {
                    if (mux.LockedTargetRoutes[i] != null)
                    {
                        err = ReplayLockedMuxEyeRoute(mux.LockedTargetRoutes[i], mainRoute);
                        if (err.IsNotOk) { break; }
                    }
                }
            }

            if (err.IsOk)
            {
                while (targetList.Count > 0)
                {
                    err = FindBestPaths<CyVeraRouteList>(phase, mainRoute, sideRoute, sourceList, harvestList, targetList, out anchor);
                    if (err.IsNotOk) { MyMgr.CleanARGNodes(); break; }

                    GatherBestPath<CyVeraRouteList>(mainRoute, sideRoute, harvestList, targetList, anchor, AnchorChange.OK, false);
                    MyMgr.CleanARGNodes();
                    targetList.Burp();
                }
            }

            if (err.IsNotOk)
            {
                VeraCache.DropRoute(mainRoute); mainRoute = null;
                VeraCache.DropRoute(sideRoute); sideRoute = null;
            }

            VeraCache.DropRouteList(sourceList);
            VeraCache.DropRouteList(harvestList);
            VeraCache.DropRouteList(targetList);
            return err;
        }

        ///<summary>FindBestRouteSuper
        /// <para/>Route a source to one or more targets.
        ///</summary>
        ///
        ///<param name="phase">The phase which identifies the called purpose of this method</param>
        /// <param name="mainRoute">The main (resultant) route</param>
        /// <param name="super">The supernet describing the sources and targets</param>
        ///
        ///<returns>Whether this method succeeded or failed</returns>
        private CyErr FindBestRouteSuper(CyVeraPhase phase, CyVeraSuperNet super, out CyVeraRoute mainRoute)
        {
            // Joins the subnet routes of a supernet into one main route. The longest subnet route
            // is the start and the rest are targets; searches repeat until every target route is
            // reached, with all paths going to the main route because there is no side route. On
            // success every subnet route is appended after the joining paths; on failure the main
            // route is dropped and null is returned. At least one subnet is required, since
            // routeList[0] is read.
            CyErr err = CyErr.Ok;

            mainRoute = VeraCache.GrabRoute();

            CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> anchor;
            CyVeraRoute sideRoute = null;

            CyVeraRouteList routeList = VeraCache.GrabRouteList();
            foreach (CyVeraNet sub in super.SubNets) { routeList.Add(sub.Route); }

            if (phase == CyVeraPhase.ROUTER_INITIAL || phase == CyVeraPhase.ROUTER_IMPROVE)
            {
                if (MyMgr.UseAdvancedPinPlacer)
                {
                    PinPrepareToRouteSuper(super);
                    MyMgr.PinUnlockAllWires((PinRemainingUndiscovered >= 1));
                }
            }

            // Picks the longest route; ties go to the later index because the test is >=. Example:
            // counts 4, 7 and 7 pick index 2.
            int which = 0;
            int bestNum = routeList[0].Count;
            for (int i = 1; i < routeList.Count; ++i)
            {
                if (routeList[i].Count >= bestNum)
                {
                    which = i;
                    bestNum = routeList[i].Count;
                }
            }

            CyVeraRouteList sourceList = VeraCache.GrabRouteList(routeList[which]);
            routeList.RemoveAt(which);

            CyVeraRouteList harvestList = VeraCache.GrabRouteList();
            while (routeList.Count > 0)
            {
                err = FindBestPaths<CyVeraRouteList>(phase, mainRoute, sideRoute, sourceList, harvestList, routeList, out anchor);
                if (err.IsNotOk)
                {
                    MyMgr.CleanARGNodes();
                    break;
                }

                GatherBestPath<CyVeraRouteList>(mainRoute, sideRoute, harvestList, routeList, anchor, AnchorChange.OK, false);
                MyMgr.CleanARGNodes();
                routeList.Burp();
            }

            if (err.IsNotOk)
            {
                VeraCache.DropRoute(mainRoute);
                mainRoute = null;
            }
            else
            {
                foreach (CyVeraNet sub in super.SubNets) { mainRoute.AddRange(sub.Route); }
            }

            VeraCache.DropRouteList(sourceList);
            VeraCache.DropRouteList(harvestList);
            VeraCache.DropRouteList(routeList);

            return err;
        }




        /// <summary>
        /// Finds direct paths from source to every target with the depth-first OneHopRunner rather
        /// than a cost search. If the source place has a bridge, the main route starts with the
        /// source and its bridge. Each target's path is then gathered in the caller's target order,
        /// and with isTrimLocation the target node and its edge are cut off each time. If any
        /// target is missed, an error is built, both routes are dropped and null is returned.
        /// </summary>
        internal CyErr pvt_FindBestRouteOneHop(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> source, CyVeraHNodeList target, out CyVeraRoute mainRoute, out CyVeraRoute sideRoute, bool isUseSide, bool isEmitError, bool isTrimLocation)
        {
            CyErr err = CyErr.Ok;
            mainRoute = VeraCache.GrabRoute();
            if (isUseSide)
            {
                sideRoute = VeraCache.GrabRoute();
            }
            else
            {
                sideRoute = null;
            }

            CyVeraHNodeList sourceList = VeraCache.GrabHNodeList(source);
            CyVeraHNodeList harvestList = VeraCache.GrabHNodeList(source);
            CyVeraHNodeList targetList = VeraCache.GrabHNodeList(target);

            /* If we are placing this place on a location we end up with this
             * in the main route. That doesn't hurt the algorthim, as we only
             * pull from mux.Mouth.Route which is initialized to this, and
             * eventually gets the source, Place and bridge.

             * So we must deal with the location, but _only_ on it's first
             * time through, so this goes before feeding the nodes as targets
             * so to minimize the manipulations when we aren't placing but
             * routing. Trim the location at the end of the routing if trimLoc
             * is true.

             * A trim requires we trim from the main route, both the place AND
             * the edge connecting.
             */
            CyVeraRoute bridge = LocMgr.PlaceToBridge(LocMgr.NodeToPlace(source));
            if (bridge != null)
            {
                mainRoute.Add(source);
                mainRoute.AddRange(bridge);
            }

            //+++ Do nothing if this net has no targets (i.e. any updates from the placer do not include this net).
            if (targetList.Count < 1)
            {
                // No targets: the route is the source and its sole edge, or the source and bridge
                // already added above.
                if (bridge == null)
                {
                    mainRoute.Add(source);
                    mainRoute.Add(CyVeraMgr.SoleEdge(source));
                }
            }
            else
            {
                sourceList.ColorAsSources();
                targetList.ColorAsTargets(mainRoute, sideRoute, harvestList, this);
                // OneHopRunner lowers this once per target reached, so anything left above 0 means
                // a target was not found.
                int remainNum = targetList.Count;


                OneHopRunner(source, null, ref remainNum);

                if (remainNum != 0)
                {
                    string mesg = string.Format("Unable to locate some direct route(s) for '{0}'.", source.Data.Name);
                    // The message lists the caller's target list, not the working copy.
                    err = GenerateRoutingError<CyVeraHNodeList>(mesg, sourceList, target, null);

                    if (isEmitError)
                    {
                        foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node in targetList)
                        {
                            // Only targets the walk never visited get their own message.
                            if (!node.Data.IsVisited)
                            {
                                apr.NoDirectRoute(MsgMgr, ExecName, source.Data.Name, node.Data.Name);
                            }
                        }
                    }
                    VeraCache.DropRoute(mainRoute);
                    if (sideRoute != null) { VeraCache.DropRoute(sideRoute); }
                    mainRoute = null;
                    sideRoute = null;
                }
                else
                {
                    //+++ Join all the nodes with the One Hop Routes gathered by the search
                    foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> temp in target)
                    {
                        // Each call walks the BackNode links that OneHopRunner set, with
                        // AnchorChange.NO and lockVirtualNodes true.
                        GatherBestPath<CyVeraHNodeList>(mainRoute, sideRoute, harvestList, targetList, temp, AnchorChange.NO, true);
                        if (isTrimLocation)
                        {
                            //+++ Remove the target node _and_ the edge connecting it.
                            mainRoute.RemoveAt(mainRoute.Count - 1);
                            mainRoute.RemoveAt(mainRoute.Count - 1);
                        }
                    }
                }
                // OneHopRunner also sets IsVisited on edges, which is why the cleanup that covers
                // edges is used here.
                MyMgr.CleanARGNodesEdges();
            }
            VeraCache.DropHNodeList(sourceList);
            VeraCache.DropHNodeList(harvestList);
            VeraCache.DropHNodeList(targetList);
            return err;
        }

        /// <summary>
        /// Depth-first walk that records BackEdge and BackNode for each node it first reaches. An
        /// IsApiAble node acts as a gate and a path may pass through only one, so reaching a second
        /// gate stops that branch. Each target lowers remain, and an advanced-virtual target ends
        /// its branch with true; that true climbs back up only through calls whose path already
        /// holds a gate. Barrier nodes that are not sources are visited but not expanded, and the
        /// walk stops once remain reaches 0.
        /// </summary>
        private bool OneHopRunner(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node, CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> priorGate, ref int remain)
        {
            bool isVerbose = MyMgr.IsVeryVerbose;                 // Keep, useful for tracking runaway routes

            node.Data.IsVisited = true;
            if (isVerbose) { _DebugLine_("OneHop::Visit Node={0,-30} api={1} tgt={3} gate={2}", CyVeraNodeData.GetLeg(node), node.Data.IsApiAble, priorGate == null ? "null" : CyVeraNodeData.GetLeg(priorGate), node.Data.IsTarget); }

            if (node.Data.IsApiAble)
            {
                if (priorGate != null) { return false; }              // Got to gate, but already have one, bail
                priorGate = node;     // Got to gate with prior stuff queued
            }
            if (node.Data.IsTarget)
            {
                remain = remain-1;
                // We explore the advanced features and inform the call if it touched one.
                if (node.Data.IsAdvancedVirtual) { return true; }
            }

            bool ok = node.Data.IsNotBarrier || node.Data.IsSource;
            if (!ok)
            {
                if (isVerbose) { _DebugLine_("OneHop::NotExpand Node={0,-40} WhyNot={1}", CyVeraNodeData.GetLeg(node), "[NotSource]&&" + node.Data.WhyIsBarrier); }
                return false;
            }

            foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge in node.Edges)
            {
                // Edges are marked visited before the validity check, so an invalid edge is tested
                // only once per walk.
                if(edge.Data.IsVisited) { continue; }

                edge.Data.IsVisited = true;
                if(edge.Data.IsNotValidForRoute)
                {
                    if (isVerbose) { _DebugLine_("OneHop::EdgeNotValid Edge={0,-40} WhyNot={1}", CyVeraEdgeData.GetLeg(edge), edge.Data.NotValidForRouteReason); }
                    continue;
                }

                foreach(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> that in edge.Nodes)
                {
                    if(that.Data.IsVisited) { continue; }
                    that.Data.BackEdge = edge;
                    that.Data.BackNode = node;
                    // The child's back links point here before recursing, so GatherBestPath can
                    // later walk from any target to the source.
                    bool resultB = OneHopRunner(that, priorGate, ref remain);
                    if(resultB && priorGate != null) { return true; }
                    if(remain == 0) { return false; }
                }
            }

            return false;
        }
        #endregion

        #region advanced

        /// <summary>
        /// Walks back from the anchor and stores it as NoseAnchor on the nearest node that
        /// IsApiAble and whose parent IsMuxable; nodes farther back are left as they are.
        /// AdjustAnchor follows these links later.
        /// </summary>
        private static void SetNoseAnchor(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> anchor)
        {
            CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node = anchor;
            for (; node != null; node = node.Data.BackNode)
            {
                if (node.Data.IsApiAble && node.Data.Parent.IsMuxable)
                {
                    node.Data.NoseAnchor = anchor;
                    return;
                }
            }
        }


        /// <summary>
        /// The opportunity for pin placement to utilize the advanced routing strategy
        /// exists where either one or zero pins are undiscovered. If only one pin
        /// remains, there is no opportunity to cache actual pin placement, because
        /// that would create a conflict in pin lock.
        ///
        /// If more pins are undiscovered, then this net is a poor cadidate for
        /// this method, which explores exhaustively and exapands past "usual"
        /// barriers. This exploration will likely just be discarded as cached
        /// identification of a later pin causes wire conflict.
        /// </summary>
        /// <param name="net"></param>
        private void PinPrepareToRoute(CyVeraNet net)
        {
            // With selective lock on, the count is left at whatever value it already had.
            if(MyMgr.SelectiveLock) { return; }
            // A net with no signal but a supernet has no pins to count, so the count is zeroed.
            if(net.Signal == null && net.SuperNet != null)
            {
                m_undiscoveredPins = 0;
                return;
            }
            CyPkDesignMapped design = MyMgr.Design;

            // Subset the ones that will be guts to an analog mux
            m_undiscoveredPins = net.Signal.Targets.FindAll((CyPort port) => { return port.PortDef == design.CompDefIOCell.AnalogTerminal; }).Count;

            // Account for user locked pins among the other targets
            foreach (CyPort port in net.Signal.Targets)
            {
                if ((port.PortDef != design.CompDefIOCell.AnalogTerminal)
                    && (port.Comp != null)
                    && (port.Comp.Carrier is CyPkIOBox))
                {
                    CyPkIOBoxLocation location = port.Comp.Carrier.Location as CyPkIOBoxLocation;
                    if ((location != null) && MyMgr.UserLockedPins.ContainsKey(location)) { m_undiscoveredPins++; }
                }
            }
        }

        /// <summary>
        /// Sums, over all the mux's target nets, their signal ports that are the analog terminal.
        /// </summary>
        private void PinPrepareToRoute(CyVeraMux mux)
        {
            m_undiscoveredPins = 0;
            CyPkDesignMapped design = MyMgr.Design;

            // Subset the ones that will be guts to an analog mux
            mux.Targets.ForEach(
                delegate (CyVeraNet net)
                {
                    m_undiscoveredPins += net.Signal.Targets.FindAll((CyPort port) => { return port.PortDef == design.CompDefIOCell.AnalogTerminal; }).Count;
                }
            );
        }

        /// <summary>
        /// Counts subnets whose nodes are a single advanced-virtual node.
        /// </summary>
        private void PinPrepareToRouteSuper(CyVeraSuperNet super)
        {
            m_undiscoveredPins = 0;

            // Search for the pin nets which have targets that are undiscovered,
            // which are encoded as sub net locks that are virtual nodes and not
            // encodings of the physical wire system.
            foreach(CyVeraNet net in super.SubNets)
            {
                if(net.Nodes != null && net.IsSoleNode && net.SoleNode.Data.IsAdvancedVirtual)
                {
                    ++m_undiscoveredPins;
                }
            }
        }

        private void PinDecrementUndiscovered() { --m_undiscoveredPins; }
        private int PinRemainingUndiscovered { get { return m_undiscoveredPins; } }

        /// <summary>
        /// Cost-ordered search over a heap that FindBestPaths has already seeded. Each extracted
        /// target not yet in seen becomes the anchor, gets IsBasicAnchor and a nose anchor, and
        /// lowers remain. The search returns Ok when remain hits 0, with the last target as anchor,
        /// and a routing error when the heap runs dry. Advanced-virtual nodes are reached but never
        /// expanded, and the rules below stop one real node from claiming more than one virtual
        /// target.
        /// </summary>
        CyErr FindBestPathsOriginal<SiteList>(CyVeraPhase phase, CyVeraRoute mainRoute, CyVeraRoute sideRoute, CyVeraHeap heap, SiteList sources, SiteList targets, int remain, bool[] seen, out CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> anchor) where SiteList : ICyVeraSiteList
        {
            anchor = null;
            bool readyForPlanA = false;

            CySet<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>> prevMainSet = new CySet<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>>();
            CySet<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>> prevTargetUsed = new CySet<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>>();
            CySet<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>> claimedTargets = new CySet<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>>();

            // Side-route items run node, edge, node, so the item two before a virtual node is the
            // real node that entered it; from those nodes the search does not step to a virtual
            // node again.
            if (sideRoute != null)
            {
                for (int i = 0; i < sideRoute.Items.Count; ++i)
                {
                    if (sideRoute.Items[i] is CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> && ((CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>)sideRoute.Items[i]).Data.IsAdvancedVirtual)
                    {
                        prevMainSet.Add(sideRoute.Items[i - 2] as CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>);
                    }
                }
            }
            
            // Pop best from empty heap produces an error in the fit log
            while (!readyForPlanA)
            {
                CyVeraHeapNode node = heap.MyExtractMin();
                if (node == null)
                {
                    // Root cause of error
                    return GenerateRoutingError<SiteList>("No route possible for some target(s).", sources, targets, mainRoute);
                }
                double cost = node.Key;
                CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> possibleSource = node.Data.Node;
                heap.RecycleNode(node);

                // Found our target
                if (possibleSource.Data.IsTarget)
                {
                    // When two virtual targets are reached from the same back node in one search,
                    // the second is detached, its cost is set to 10000000000.0, and it is skipped.
                    if (possibleSource.Data.IsAdvancedVirtual)
                    {
                        CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> junk = possibleSource.Data.BackNode;
                        if (prevTargetUsed.Contains(junk))
                        {
                            possibleSource.Data.BackNode = null;
                            possibleSource.Data.BackEdge = null;
                            possibleSource.Data.Cost = 10000000000.0;
                            continue;
                        }
                        prevTargetUsed.Add(junk);
                    }

                    // seen is indexed by BrandId, so a target extracted again counts only once.
                    if (!seen[possibleSource.Data.BrandId])
                    {
                        possibleSource.Data.IsBasicAnchor = true;
                        anchor = possibleSource;
                        seen[possibleSource.Data.BrandId] = true;
                        --remain;

                        SetNoseAnchor(anchor);
                        if (remain == 0) { return CyErr.Ok; }
                    }
                }

                // Barrier nodes are expanded only when they are sources.
                bool expandable = possibleSource.Data.IsNotBarrier || possibleSource.Data.IsSource;
                if (expandable && !possibleSource.Data.IsAdvancedVirtual)
                {
                    bool claimed = false;
                    foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge in possibleSource.Edges)
                    {
                        // Unusable and invalid edges are skipped; advanced-virtual ones that pass
                        // are remembered for UpdateOverUseHistory.
                        if (UnusableVirtualEdges.Contains(edge) || !edge.Data.IsValidForRoute) continue;
                        if (edge.Data.IsAdvancedVirtual)
                        {
                            if (!PreviouslyUsedVirtualEdges.Contains(edge))
                                PreviouslyUsedVirtualEdges.Add(edge);
                        }
                        foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> possibleTarget in edge.Nodes)
                        {
                            // Three guards against virtual targets: a node entered from a virtual
                            // node, a node already in the main route, or a node that entered a
                            // virtual node in the side route may not step to a virtual node.
                            bool backIsVirtual = possibleSource.Data.BackNode != null && possibleSource.Data.BackNode.Data.IsAdvancedVirtual;
                            if (backIsVirtual && possibleTarget.Data.IsAdvancedVirtual) { continue; }
                            if (possibleTarget.Data.IsAdvancedVirtual && mainRoute.Contains(possibleSource)) { continue; }
                            if (prevMainSet.Contains(possibleSource) && possibleTarget.Data.IsAdvancedVirtual) { continue; }

                            // Relaxation: a strictly cheaper cost replaces the node's cost and
                            // back links, so a node at cost 5 over an edge costing 2 replaces a
                            // stored 9 with 7. A new node is added to the heap, and a queued one
                            // has its key lowered.
                            double costTwo = cost + edge.Data.Cost(phase);
                            if (costTwo < possibleTarget.Data.Cost)
                            {
                                possibleTarget.Data.Cost = costTwo;
                                possibleTarget.Data.BackEdge = edge;
                                possibleTarget.Data.BackNode = possibleSource;
                                // Each expanding node claims at most one virtual target, and no
                                // virtual target is claimed twice in one search.
                                if (possibleTarget.Data.IsAdvancedVirtual && possibleTarget.Data.IsTarget && !claimed && !claimedTargets.Contains(possibleTarget))
                                {
                                    claimedTargets.Add(possibleTarget);
                                    claimed = true;
                                }
                                if (possibleTarget.Data.HeapNode == null)
                                {
                                    heap.MyAddNode(costTwo, null, possibleTarget);
                                }
                                else
                                {
                                    heap.DecreaseKey(possibleTarget.Data.HeapNode, costTwo);
                                }
                            }
                            else if (costTwo == possibleTarget.Data.Cost && possibleTarget.Data.IsAdvancedVirtual && possibleTarget.Data.IsTarget && !claimed && !claimedTargets.Contains(possibleTarget))
                            {
                                // An equal cost also wins for a virtual target not yet claimed, so
                                // the expanding node can take over that target and claim it.
                                possibleTarget.Data.Cost = costTwo;
                                possibleTarget.Data.BackEdge = edge;
                                possibleTarget.Data.BackNode = possibleSource;
                                claimedTargets.Add(possibleTarget);
                                claimed = true;
                                if (possibleTarget.Data.HeapNode == null)
                                {
                                    heap.MyAddNode(costTwo, null, possibleTarget);
                                }
                                else
                                {
                                    heap.DecreaseKey(possibleTarget.Data.HeapNode, costTwo);
                                }
                            }
                        }
                    }
                }
            }
            return CyErr.Ok;
        }

        /// <summary>
        /// Before a search, closes off virtual nodes already assigned in the side route. For each
        /// virtual side-route node that is also a source or target, one side-route edge goes into
        /// PreviouslyUsedVirtualEdges and all its other edges into UnusableVirtualEdges, so the
        /// search can reach it only that way. In advanced mode the side route is read as node,
        /// edge, node triples from index 0, the kept edge is the one after the node, and only nodes
        /// in OverusedVirtualNodes are closed. Otherwise every virtual node is checked, and the
        /// edge just before it is kept.
        /// </summary>
        public void UpdateUnusableVirtualEdges<SiteList>(SiteList sources, SiteList targets, CyVeraRoute sideRoute, bool isAdvanced) where SiteList : ICyVeraSiteList
        {
            CySet<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>> sourceSet = new CySet<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>>();
            foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> sourceNode in sources)
            {
                sourceSet.Add(sourceNode);
            }
            foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> targetNode in targets)
            {
                sourceSet.Add(targetNode);
            }
            if (sideRoute != null)
            {
                if (isAdvanced)
                {
                    for (int i = 0; i < sideRoute.Items.Count; i = i + 3)
                    {
                        if (sideRoute.Items[i] is CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> && ((CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>)sideRoute.Items[i]).Data.IsAdvancedVirtual)
                        {

                            CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> tempEdge = (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData>)sideRoute.Items[i + 1];
                            CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> tempNode = sideRoute.Items[i] as CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>;
                            CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> tempNode2 = sideRoute.Items[i + 2] as CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>;
                            if (sourceSet.Contains(tempNode))
                            {
                                if (OverusedVirtualNodes.Contains(tempNode))
                                {
                                    foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> tempEdge2 in tempNode.Edges)
                                    {
                                        if (tempEdge2 == tempEdge)
                                        {
                                            PreviouslyUsedVirtualEdges.Add(tempEdge2);
                                        }
                                        else
                                        {
                                            UnusableVirtualEdges.Add(tempEdge2);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < sideRoute.Items.Count; ++i)
                    {
                        if (sideRoute.Items[i] is CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> && ((CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>)sideRoute.Items[i]).Data.IsAdvancedVirtual)
                        {
                            CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> tempNode = sideRoute.Items[i] as CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>;
                            CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> tempNode2 = sideRoute.Items[i - 2] as CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>;
                            CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> tempEdge = sideRoute.Items[i - 1] as CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData>;
                            if (sourceSet.Contains(tempNode))
                            {

                                foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> tempEdge2 in tempNode.Edges)
                                {
                                    if (tempEdge2 == tempEdge)
                                    {
                                        PreviouslyUsedVirtualEdges.Add(tempEdge2);
                                    }
                                    else
                                    {
                                        UnusableVirtualEdges.Add(tempEdge2);
                                    }
                                }

                            }
                        }
                    }
                }
            }
        }

        //+++ mainRoute=route array, route=seed
        CyErr FindBestPaths<SiteList>(CyVeraPhase phase, CyVeraRoute mainRoute, CyVeraRoute sideRoute, SiteList sources, SiteList harvest, SiteList targets, out CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> anchor) where SiteList : ICyVeraSiteList
        {
            // Shared setup for both search variants. Sources and targets are coloured, dead
            // targets go to harvest, and remain is the number still to reach; zero means success
            // with no search. The heap starts with each source, any source-coloured neighbour
            // across its edges, and every node of mainRoute, all at cost 0, so a search grows from
            // the whole tree built so far. The advanced search is used only in router phases with
            // the advanced pin placer, when the first source is advanced-virtual and the heap
            // holds just that one entry.
            anchor = null;

            int cntBefore = harvest.Count + targets.Count;

            sources.ColorAsSources();
            targets.ColorAsTargets(mainRoute, sideRoute, harvest, this);
            targets.BringOutYourDead(harvest); // Remove all unneeded objects
            // Example: 2 harvested and 3 targets before, and 3 harvested after BringOutYourDead,
            // leave remain 2.
            int remain = cntBefore - harvest.Count;
            if (remain <= 0) { return CyErr.Ok; }

            CyVeraHeap myHeap = VeraCache.GrabHeap();

            foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> source in sources)
            {
                myHeap.MyAddNode(0.0, null, source);
                foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> wire in source.Edges)
                {
                    foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node2 in wire.Nodes)
                    {
                        if (node2.Data.IsSource && node2.Data.HeapNode == null)
                        {
                            myHeap.MyAddNode(0.0, null, node2);
                        }
                    }
                }
            }

            foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node2 in mainRoute.Nodes)
            {
                myHeap.MyAddNode(0.0, null, node2);
            }

            bool[] seen = new bool[targets.Count];

            // Mark as reached all the items we can find without looking
            for (int i = 0; i < seen.Length; ++i)
            {
                // Null target slots count as reached already, so the searches never wait for them.
                if (!targets.IsNotNull(i)) { seen[i] = true; }
            }

            IEnumerator<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>> sit = sources.GetEnumerator();
            bool hasFirst = sit.MoveNext();

            CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> first = hasFirst ? sit.Current : null;
            CyErr err = CyErr.Ok;
            if (phase == CyVeraPhase.ROUTER_INITIAL || phase == CyVeraPhase.ROUTER_IMPROVE)
            {
                if (first != null && first.Data.IsAdvancedVirtual && MyMgr.UseAdvancedPinPlacer && myHeap.Count == 1)
                {
                    UnusableVirtualEdges.Clear();   // This thing is shared between iterations, lets zero
                    PreviouslyUsedVirtualEdges.Clear();
                    UpdateUnusableVirtualEdges<SiteList>(sources, targets, sideRoute, true);
                    err = FindBestPathsAdvanced<SiteList>(phase, mainRoute, myHeap, sources, targets, remain, seen, out anchor);
                    UnusableVirtualEdges.Clear();
                    VeraCache.DropHeap(myHeap);
                    return err;
                }
            }
            UnusableVirtualEdges.Clear();   // This thing is shared between iterations, lets zero
            PreviouslyUsedVirtualEdges.Clear();
            UpdateUnusableVirtualEdges<SiteList>(sources, targets, sideRoute, false);
            err = FindBestPathsOriginal<SiteList>(phase, mainRoute, sideRoute, myHeap, sources, targets, remain, seen, out anchor);
            // PreviouslyUsedVirtualEdges is not cleared afterwards, so UpdateOverUseHistory can
            // still read what this search expanded.
            UnusableVirtualEdges.Clear();

            VeraCache.DropHeap(myHeap);
            return err;
        }

        /// <summary>
        /// Search variant that keeps a separate cost, back edge, back node and heap entry per node
        /// for each search key, the key being the heap entry's Color. Leaving a virtual node
        /// without a key starts a new labelled search, keyed by the neighbour it steps to. When the
        /// last target is settled, the labels for its key are copied into the plain BackEdge,
        /// BackNode and Cost fields all the way back to the source and the extra labels are
        /// cleaned, so GatherBestPath can walk ordinary links.
        /// </summary>
        CyErr FindBestPathsAdvanced<SiteList>(CyVeraPhase phase, CyVeraRoute mainRoute, CyVeraHeap heap, SiteList sources, SiteList targets, int remain, bool[] seen, out CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> anchor) where SiteList : ICyVeraSiteList
        {
            anchor = null;
            bool readyForPlanA = false;

            while (!readyForPlanA)
            {
                CyVeraHeapNode node = heap.MyExtractMin();
                if (node == null)
                {
                    // Root cause of error
                    return GenerateRoutingError<SiteList>("No route possible for some target(s).", sources, targets, mainRoute);
                }
                double cost = node.Key;
                CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> possibleSource = node.Data.Node;
                CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> previousNode = node.Data.Color;
                heap.RecycleNode(node);
                node = null;
                // Found some possible routes...
                if (possibleSource.Data.IsSource && previousNode != null) { }
                else
                {
                    // A source reached again under some key is neither checked as a target nor
                    // expanded.
                    if (possibleSource.Data.IsTarget)
                    {
                        if (!seen[possibleSource.Data.BrandId])
                        {
                            possibleSource.Data.IsBasicAnchor = true;
                            anchor = possibleSource;
                            seen[possibleSource.Data.BrandId] = true;
                            --remain;

                            SetNoseAnchor(anchor);
                            if (remain == 0)
                            {
                                // The walk back uses, at every step, the key that the final target
                                // was reached under.
                                CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> searchKey = previousNode;
                                CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> currentObject = anchor;
                                for (; !currentObject.Data.IsSource; currentObject = currentObject.Data.BackNode)
                                {
                                    currentObject.Data.BackEdge = currentObject.Data.GetBackEdgeSearch(searchKey);
                                    currentObject.Data.BackNode = currentObject.Data.GetBackNodeSearch(searchKey);
                                    currentObject.Data.Cost = currentObject.Data.GetCostSearch(searchKey);
                                    currentObject.Data.BonusClean();
                                }
                                currentObject.Data.BackEdge = null;
                                currentObject.Data.BackNode = null;
                                currentObject.Data.BonusClean();
                                return CyErr.Ok;
                            }
                        }
                    }

                    if (possibleSource.Data.IsNotBarrier || possibleSource.Data.IsSource)
                    {
                        foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge in possibleSource.Edges)
                        {
                            if (UnusableVirtualEdges.Contains(edge) || edge.Data.IsNotValidForRoute) continue;
                            if (edge.Data.IsAdvancedVirtual)
                            {
                                if (!PreviouslyUsedVirtualEdges.Contains(edge))
                                    PreviouslyUsedVirtualEdges.Add(edge);
                            }
                            foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> possibleTarget in edge.Nodes)
                            {
                                // Never steps back into itself or into a source.
                                if (possibleTarget != possibleSource && !possibleTarget.Data.IsSource)
                                {
                                    CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> usefulCost = previousNode;
                                    if (possibleSource.Data.IsAdvancedVirtual && usefulCost == null)
                                    {
                                        usefulCost = possibleTarget;
                                    }
                                    // A node entered from a virtual node may not step to another
                                    // virtual node, and a virtual node entered from a real node
                                    // may step only to a virtual node.
                                    if ((possibleSource.Data.GetBackNodeSearch(usefulCost) == null || possibleSource.Data.IsAdvancedVirtual || !possibleSource.Data.GetBackNodeSearch(usefulCost).Data.IsAdvancedVirtual || !possibleTarget.Data.IsAdvancedVirtual) && (!possibleSource.Data.IsAdvancedVirtual || possibleSource.Data.GetBackNodeSearch(usefulCost) == null || possibleSource.Data.GetBackNodeSearch(usefulCost).Data.IsAdvancedVirtual || possibleTarget.Data.IsAdvancedVirtual))
                                    {
                                        double costTwo = cost + edge.Data.Cost(phase);
                                        if (costTwo < possibleTarget.Data.GetCostSearch(usefulCost))
                                        {
                                            possibleTarget.Data.SetCostSearch(usefulCost, costTwo);
                                            possibleTarget.Data.SetBackEdgeSearch(usefulCost, edge);
                                            possibleTarget.Data.SetBackNodeSearch(usefulCost, possibleSource);
                                            if (possibleTarget.Data.GetHeapNodeSearch(usefulCost) == null)
                                            {
                                                heap.MyAddNode(costTwo, usefulCost, possibleTarget);
                                            }
                                            else
                                            {
                                                heap.DecreaseKey(possibleTarget.Data.GetHeapNodeSearch(usefulCost), costTwo);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
            }
            return CyErr.Ok;
        }

        #endregion

        #region Generate Errors
        /// <summary>
        /// Builds error code 1 with a report listing every source, every target, the targets never
        /// reached and, if given, the seed route's legs.
        /// </summary>
        private static CyErr GenerateRoutingError<SiteList>(string reason, SiteList sources, SiteList targets, CyVeraRoute seedRoute) where SiteList : ICyVeraSiteList
        {
            // Emit failure of some targets/branches with a diagnostic dump
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(reason);

            sb.Append("        Sources:");
            foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node in sources)
            {
                sb.Append(" ");
                sb.Append(CyVeraNodeData.GetLeg(node));
            }

            sb.AppendLine();
            sb.Append("        Targets:");
            foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node in targets)
            {
                sb.Append(" ");
                sb.Append(CyVeraNodeData.GetLeg(node));
            }

            sb.AppendLine();
            sb.Append("        Missing:");
            foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node in targets)
            {
                if (!node.Data.IsReached)
                {
                    sb.Append(" ");
                    sb.Append(CyVeraNodeData.GetLeg(node));
                }
            }

            if (seedRoute != null) { sb.AppendLine(); sb.Append("        Origins: "); sb.Append(seedRoute.GetLegsAsGroup()); }

            return new CyErr(1, true, sb.ToString());
        }
        #endregion

        #region route generation

        ///<summary> MarkIsGathered
        /// <para/>Walk a route, and mark all the nodes to indicate this nodes has been gathered already
        ///</summary>
        /// <param name="route">The route to walk</param>
        private static void MarkIsGathered(CyVeraRoute route)
        {
            // GatherBestPath calls this on the main route before each new path is added.
            foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node in route.Nodes)
            {
                node.Data.IsGathered = true;
            }
        }

        ///<summary>AdjustAnchor
        /// <para/>Follow nose anchors back along the path; this calls itself to cover long branches.
        ///</summary>
        private CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> AdjustAnchor(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> anchor)
        {
            // Follows the first NoseAnchor on the chain that points to a different anchor and
            // repeats from there; the anchor itself comes back when no node on its chain points
            // elsewhere. Example: if T2's chain passes a gate whose NoseAnchor is T1, and T1's
            // chain points nowhere else, T1 is returned.
            for (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node = anchor; node != null; node = node.Data.BackNode)
            {
                if (node.Data.NoseAnchor != null && node.Data.NoseAnchor != anchor)
                {
                    return AdjustAnchor(node.Data.NoseAnchor);
                }
            }
            return anchor;
        }

        /// <summary>
        /// Appends the path to one anchor and moves that target into harvest. With a side route,
        /// AdjustAnchor may replace the anchor first, and an IsApiAble anchor forces the path onto
        /// the main route. A virtual anchor reached over an edge records its pin placement and
        /// counts a pin as found, locking wires when none remain. The anchor itself is added last:
        /// to the main route when there is no side route, otherwise to the side route and, if
        /// IsApiAble, to the main route as well.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "anchorChange")]
        private void GatherBestPath<SiteList>(CyVeraRoute mainRoute, CyVeraRoute sideRoute, SiteList harvest, SiteList targets, CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> anchor, AnchorChange anchorChange, bool lockVirtualNodes) where SiteList : ICyVeraSiteList
        {
            if (anchor != null)
            {
                if (sideRoute != null)
                {
                    CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> adjustedAnchor = AdjustAnchor(anchor);
                    anchor = adjustedAnchor;
                }
                MarkIsGathered(mainRoute);

                bool isUseSide = true;
                if (sideRoute == null) { isUseSide = false; }

                //+++ We check here for nodes that are back marked as API. These nodes must be terminating
                //+++ the route at either an input (and have targets) or terminate the route so that they
                //+++ can be connected to the eye in the mux guts case.
                if (anchor.Data.IsApiAble) { isUseSide = false; }

                // An anchor with no back edge is itself a start node, so only the anchor is added.
                if (anchor.Data.BackEdge != null)
                {
                    if (anchor.Data.IsAdvancedVirtual)
                    {
                        MyMgr.PinRecordPlacement(anchor, anchor.Data.BackNode);
                        PinDecrementUndiscovered();
                        if (PinRemainingUndiscovered <= 0) { MyMgr.PinLockAllWires(); }
                        CyDebug.SuppressUnused(lockVirtualNodes);
                    }

                    GatherPath<SiteList>(isUseSide, mainRoute, sideRoute, harvest, targets, anchor.Data.BackEdge, anchor.Data.BackNode);
                }

                if (sideRoute == null)
                {
                    mainRoute.Add(anchor);
                }
                else
                {
                    if (anchor.Data.IsApiAble) { mainRoute.Add(anchor); }
                    sideRoute.Add(anchor);
                }
                _DebugEmitIfExtended_(anchor);

                harvest.AcquireAt(targets, anchor.Data.BrandId);
            }
        }

        // You should know the bit below (IsTarget && BrandId>=0) only works because of the only
        // place where BrandId is set (AlignExtendedNets).
        private void GatherPath<SiteList>(bool myIsOnSide, CyVeraRoute mainRoute, CyVeraRoute sideRoute, SiteList harvest, SiteList targets, CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge, CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node) where SiteList : ICyVeraSiteList
        {
            // Recurses first to the node where targets.IsBackStop holds, then appends on the way
            // out, so items go in start-to-anchor order as a node followed by the edge toward the
            // anchor; recursion depth equals path length. Side use switches off for everything
            // nearer the start than the first IsApiAble node with a muxable parent, and that node
            // goes to the side route and also to the main route. Targets met on the path move to
            // harvest, and a virtual back-stop node has its pin placement recorded.
            bool isUseSide = myIsOnSide;

            if ((node.Data.IsApiAble) && node.Data.Parent.IsMuxable) { isUseSide = false; }

            //+++ Recursive stuff HERE
            if (!targets.IsBackStop(node))
            {
                if (node.Data.IsTarget && targets.IsNotNull(node.Data.BrandId))
                {
                    // This node is no longer a target
                    harvest.AcquireAt(targets, node.Data.BrandId);
                }

                CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> toNode = node.Data.BackNode;

                if (targets.IsBackStop(toNode) && toNode.Data.IsAdvancedVirtual)
                {
                    MyMgr.PinRecordPlacement(toNode, node);
                }

                GatherPath<SiteList>(isUseSide, mainRoute, sideRoute, harvest, targets, node.Data.BackEdge, node.Data.BackNode);
            }
            else
            {
                _DebugEmitIfExtended_(node);
            }

            if (myIsOnSide)
            {
                sideRoute.Add(node);
                sideRoute.Add(edge);

                // And if it broke side route, give it the main route to
                if (node.Data.IsApiAble && !isUseSide) { mainRoute.Add(node); }
            }
            else
            {
                mainRoute.Add(node);
                mainRoute.Add(edge);
            }
        }

        enum AnchorChange { NO = 0, OK = 1 }
        #endregion

        #region 20140707 Port of V4 Router routines

        /// <summary>
        /// Runs the whole routing job: initial routes, then improvement passes while any wire is
        /// overused, up to 600 passes on iteration 0 and 150 otherwise. Returns false if initial
        /// routing or any pass fails, or if overuse remains after the last pass; on success each
        /// mux computes its target switches. The default phase returns true without routing.
        /// </summary>
        public bool DoRoutes(CyVeraPhase phase, int iteration)
        {
            if (phase == default(CyVeraPhase)) { return true; }

            // Initial
            CyErr err = DoInitialRoutes();
            if (err.IsNotOk) { return false; }

            // Improve

            // The local cluster count should somehow track the density of the net graph. We know the number
            // of crossbars used, but not the density closeness.

            // The local count is intended to take advantage that that routes initially try to expand outwards
            // in a circle around their terminal(s). With proximity driven clusters and high scale route counts
            // the route expand past the cluster and into another before they meet. At no point will their expand
            // actually meet, and the terminating condition of 0 only occurs exactly as they meet.
            //
            // The local improve causes the terminating condition to be reached (i.e. the routes expand
            // back towards converging at the cluster centers). When this condition is reached, we don't try
            // local improves anymore, and only everything.

            int improvementMax = iteration == 0 ? 600 : IMPROVE_COUNT_LIMIT;
            int improvementCnt = 0;
            while (OverUseCount > 0 && improvementCnt < improvementMax)
            {
                ++improvementCnt;
                // The overused-wire report is written from the second pass on.
                if (improvementCnt > 1)
                {
                    PrintOverusedEdges(Report);
                    Report.Flush();
                }
                if (IsVerbose) { apr.RouterImprove(MsgMgr, ExecName, improvementCnt, OverUseCount); }

                // True means overused nets only; passes 100, 200 and so on give false and reroute
                // the wider MostNets list.
                err = DoImproveRoutes(((improvementCnt % IMPROVE_COUNT_LOCAL) != 0));
                if (err.IsNotOk) { return false; }
            }
            if (OverUseCount > 0)
            {
                PrintOverusedEdges(Report);
                Report.Flush();
                return false;
            }

            foreach (CyVeraMux net in NetMgr.Muxes)
            {
                bool dynamic = net.IsDynamicSwitching;
                net.ComputeTargetSwitches(dynamic);
            }
            return true;
        }

        /// <summary>
        /// Resets OverUseCount and the route data on every net, edge and node; preserveHistoryCost
        /// is passed to the edges only.
        /// </summary>
        public void PrepareForInitialRouting(bool preserveHistoryCost)
        {
            // Blanket reset the route information
            OverUseCount = 0;
            foreach (CyVeraNet net in NetMgr.AllNets) { net.ClearRouteInfo(); }
            foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge in MyARG.Edges) { edge.Data.ClearRouteInfo(preserveHistoryCost); }
            foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node in MyARG.Nodes) { node.Data.ClearRouteInfo(); }
        }

        private CyErr DoInitialRoutes()
        {
            // Initial routing passes false, so the edges are not asked to keep their history
            // costs.
            PrepareForInitialRouting(false);
            CyErr err = CyErr.Ok;
            // Signal nets are routed in order, and the first failure is logged and stops the loop.
            foreach (CyVeraNet net in NetMgr.SignalNets)
            {
                err = MakeBestRoute(CyVeraPhase.ROUTER_INITIAL, net);
                if (err.IsNotOk)
                {
                    ReportRouteFailure(err, net);   // Parent logs
                    break;
                }
            }
            return err;
        }

        /// <summary>
        /// Logs a routing failure with the context at hand. For mux-guts nets, the mouth route of
        /// each mux whose eye or nose is this net goes into the output text, and the target routes
        /// are added only when every target is routed. For other nets, each signal target's name
        /// goes into the input text, followed by its graph leg when the carrier is an analog box
        /// with a node of that name, and the net's node legs form the extra text.
        /// </summary>
        public void ReportRouteFailure(CyErr err, CyVeraNet net)
        {
            StringBuilder inputSB = new StringBuilder();
            StringBuilder outputSB = new StringBuilder();
            StringBuilder ss = new StringBuilder();
            if (net.IsMuxGuts)
            {
                foreach (CyVeraMux mux in net.VeraMuxes)
                {
                    if (mux.Eye == net || mux.Nose == net)
                    {
                        if (mux.Mouth.Route != null)
                        {
                            CyVeraNetList targetNets = mux.Targets;
                            CyVeraRouteList targetRoutes = VeraCache.GrabRouteList();
                            bool targetDone = true;
                            foreach (CyVeraNet target in targetNets)
                            {
                                if (target.Route == null) { targetDone = false; break; }
                                targetRoutes.Add(target.Route);
                            }

                            outputSB.Append(FormatRoute(mux.Mouth.Route));
                            if (targetDone)
                            {
                                foreach (CyVeraRoute route in targetRoutes)
                                {
                                    ss.AppendLine().Append("             " + FormatRoute(route));
                                }
                            }
                            VeraCache.DropRouteList(targetRoutes);
                        }
                    }
                }
            }
            else
            {
                foreach (CyPort target in net.Signal.Targets)
                {
                    inputSB.AppendLine().Append("             " + target.QualifiedName);
                    ICyAnalogBox box = target.Comp.Carrier as ICyAnalogBox;
                    if (box != null)
                    {
                        CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> vNode = box.GetVeraNode(target.Name);
                        if (vNode != null)
                        {
                            inputSB.Append(" => " + CyVeraNodeData.GetLeg(vNode));
                        }
                    }
                }
                if (net.Nodes != null) { ss.Append(net.Nodes.GetLegs()); }
            }

            {
                CyApp myApp = CyApp.GetCurrentApp();
                apr.RouteFailed(CyFitter.DsFitMsgMgr, myApp.ExecutableName, net.Name, err.ToString(), inputSB.ToString(), outputSB.ToString(), ss.ToString());
            }
        }

        /// <summary>
        /// One improvement pass: reroutes either the overused nets or NetMgr.MostNets in list
        /// order, then raises history costs. A failure returns at once, before history costs are
        /// updated.
        /// </summary>
        private CyErr DoImproveRoutes(bool isDoOverUsedOnly)
        {
            bool doSort = false;
            CyErr err = CyErr.Ok;
            CyVeraNetList mostUsed = VeraCache.GrabBigNetList();
            if (isDoOverUsedOnly)
            {
                mostUsed.AddRange(NetMgr.GetOverUsedNets());
            }
            else
            {
                NetMgr.GetOverUsedNets(); // Log some stats
                mostUsed.AddRange(NetMgr.MostNets);
            }

            if (doSort) { mostUsed.SortByRouteCost(CyVeraPhase.ROUTER_IMPROVE); }

            foreach (CyVeraNet net in mostUsed)
            {
                err = MakeBestRoute(CyVeraPhase.ROUTER_IMPROVE, net);
                if (err.IsNotOk)
                {
                    ReportRouteFailure(err, net);   // Parent logs
                    return err;
                }
            }
            // measure after all routing, before reoverage computation
            UpdateOverUseHistory(true);
            return err;
        }

        /// <summary>
        /// When isDoUpdate is set, raises the history cost of every edge used more than once; it
        /// then tracks virtual nodes on overused virtual edges. Each such node's counter in
        /// OverusedIterCnt goes up at most once per call. Past 10 the node joins
        /// OverusedVirtualNodes, and each of its edges that the last search expanded across gets
        /// 20.0 added to its WireCost. Example: a node counted in eleven calls joins the set on the
        /// eleventh.
        /// </summary>
        private void UpdateOverUseHistory(bool isDoUpdate)
        {
            OverusedVirtualNodes.Clear();
            Hashtable iterConsideredHash = new Hashtable();

            // Update Wire Costs
            foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge in MyARG.Edges)
            {
                if (edge.Data.UseCount > 1)
                {
                    if (isDoUpdate)
                    {
                        edge.Data.UpdateHistoryCost(CyVeraPhase.ROUTER_IMPROVE);
                        _DebugLine_("update history cost: {0} {1}", CyVeraEdgeData.GetLeg(edge), edge.Data.Info());
                    }
                }
                if (edge.Data.IsAdvancedVirtual && edge.Data.IsOverUsed)
                {
                    foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node2 in edge.Nodes)
                    {
                        if (node2.Data.IsAdvancedVirtual)
                        {
                            if (iterConsideredHash.ContainsKey(node2))
                            {
                                // A node already counted in this call ends the loop over this
                                // edge's endpoints, so later endpoints of the same edge are not
                                // counted for it.
                                break;
                            }
                            if (!OverusedIterCnt.ContainsKey(node2))
                            {

                                OverusedIterCnt[node2] = 1;
                                iterConsideredHash[node2] = true;
                            }
                            else
                            {
                                int cnt = (int)OverusedIterCnt[node2];
                                OverusedIterCnt[node2] = ++cnt;
                                iterConsideredHash[node2] = true;
                            }
                            if ((int)OverusedIterCnt[node2] > 10)
                            {
                                OverusedVirtualNodes.Add(node2);
                            }
                        }
                    }

                }
            }

            foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node in OverusedVirtualNodes)
            {
                foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> nextEdge in node.Edges)
                {
                    if (PreviouslyUsedVirtualEdges.Contains(nextEdge))
                    {
                        nextEdge.Data.WireCost += 20.0;
                    }
                }
            }


        }

        #endregion 20140707 Port of V4 Router routines
    }
}
