/*
 * Holds routes as routing site lists and spreads brand ids from each route's nodes to the graph
 * around it. All coloring calls go through ColorAsNeeded: sources get -1, un-coloring writes -2,
 * and target coloring brands each route with its own index. During target coloring, a route that
 * touches a source node is moved into harvest and leaves a null hole. BringOutYourDead does the
 * same for empty routes, and Burp then compacts the holes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Extensions.Common;
using NorleNo.Device.FitterPSoC.Common;
using NorleNo.Device.FitterPSoC.Common.Analog;

namespace NorleNo.Device.FitterPSoC.P35.Analog
{
    [CLSCompliant(false)]
    internal class CyVeraRouteList : List<CyVeraRoute>, ICyVeraSiteList, IEnumerable<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>>, ICyCacheable<CyVeraRouteList>
    {
        private const int INIT_SIZE = 7;

        public CyVeraRouteList() : base(INIT_SIZE) { }

        #region ICyCacheable Members

        public void RecycleClean(CyVeraCache cache)
        {
            Clear();
        }

        CyVeraRouteList m_next = null;
        public CyVeraRouteList RecycleNext 
        {
            get { return m_next; }
            set { m_next = value; }
        }
        #endregion


        #region ICyVeraSiteList Members

        public bool IsEmpty { get { return (Count == 0); } }

        public List<CyVeraRoute> Items { get { return this; } }

        /// <summary>
        /// Flattens all routes into their graph nodes. It skips null route entries and any route
        /// item that is not a graph node.
        /// </summary>
        IEnumerator<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>> IEnumerable<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>>.GetEnumerator()
        {
            foreach (CyVeraRoute route in Items)
            {
                if (route == null) continue;

                foreach (CyGraphComponent component in route.Items)
                {
                    CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node = component as CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>;
                    if (node == null) continue;

                    yield return node;
                }
            }
        }

        /// <summary>
        /// provider must be a CyVeraRouteList. The null left behind keeps indexes valid for loops
        /// still running over the provider, such as BringOutYourDead and ColorAsNeeded.
        /// </summary>
        public void AcquireAt(ICyVeraSiteList _provider, int index)
        {
            CyVeraRouteList provider = _provider as CyVeraRouteList;
            this.Add(provider[index]);
            provider[index] = null;
        }

        public bool IsNotNull(int index)
        {
            return (this[index] != null);
        }

        public bool IsBackStop(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node)
        {
            if (node.Data.IsSource  ) return true;
            if (node.Data.IsGathered) return true;
            return false;
        }

        public void Burp()
        {
            for (int index = Count - 1; index >= 0; index--)
            {
                if (this[index] == null) this.RemoveAt(index);
            }
        }

        /// <summary>
        /// Moves each empty route into harvest. The null left in its place keeps index pointing at
        /// the next entry, so call Burp afterward to drop the holes.
        /// </summary>
        public void BringOutYourDead(ICyVeraSiteList harvest)
        {
            for (int index = 0; index < Count; index++)
            {
                if ((this[index] != null) && (this[index].IsEmpty))
                {
                    harvest.AcquireAt(this, index);
                }
            }
        }
        #endregion

        /// <summary>
        /// Entries must be non-null. The null bluebirds, harvest and router passed by the source
        /// and un-color calls are never reached. The harvest and source branches need a brand of 0
        /// or more, and only target coloring, with brandIdToTry 0, produces one.
        /// </summary>
        private void ColorAsNeeded(int brandIdToTry,
                                   bool isExtend, CyVeraRoute mainBluebird, 
                                   CyVeraRoute sideBluebird, ICyVeraSiteList _harvest,
                                   CyVeraRouter router)
        {
            CyVeraRouteList harvest = _harvest as CyVeraRouteList;
            bool equalForce = (brandIdToTry == 0);
            
            for (int routeIndex = 0; routeIndex < Count; routeIndex++)
            {
                CyVeraRoute route = this[routeIndex];
                int brandId = (equalForce) ? routeIndex : brandIdToTry;
                bool isBridged = true;

                // With index branding, a source node in the route keeps its brand and stops the
                // route from extending. The first such node moves the route to harvest, since
                // brandId equals routeIndex. IsNotNull prevents a second move.
                foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node in route.Nodes)
	            {            
                    if (node.Data.IsSource && equalForce)
                    {
                        isBridged = false;
                        if (IsNotNull(brandId))
                        {
                            harvest.AcquireAt(this, brandId);
                        }
                    }
                    else node.Data.BrandId = brandId;
	            }
                    
                if (isExtend)
                {
                    if (isBridged)
                    {                        
                        // Visits both ends of each usable edge of the route and decides the brand
                        // of the neighbor; barrier nodes are left alone.
                        foreach (CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge in route.Edges)
                        {
                            if (edge.Data.IsNotValidForRoute) continue;

                            foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node in edge.Nodes)
                            {
                      
                                if (node.Data.IsBarrier) continue;

                                // Un-coloring records no edge back to the route.
                                CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> fPen =
                                    (brandIdToTry == -2) ? null : edge;

                                int fromBrand = brandId;
                                int toBrand = node.Data.BrandId;
                               
                                // HACK - This is done to match NET collisions after the first attached source is found .
                                if (node.Data.IsSource && fromBrand >= 0 && IsNotNull(fromBrand))
                                {
                                    // An extended edge reached a source while this route is still
                                    // listed. Without a sideBluebird, the node goes to
                                    // mainBluebird. With one, it goes to sideBluebird and also to
                                    // mainBluebird when IsApiAble. The route then moves to
                                    // harvest, and break skips the edge's other end.
                                    if (sideBluebird != null)
                                    {
                                        if (node.Data.IsApiAble)  mainBluebird.Add(node);
                                        sideBluebird.Add(node);
                                    }
                                    else
                                    {
                                        mainBluebird.Add(node);
                                    }

                                    // woops, we've hit a source node -- double collision!!
                                    harvest.AcquireAt(this, fromBrand); // Correct! Let this route have the blood of the fallen.
                                    router._DebugEmitIfExtended_(node);
                                    break;
                                }

                                // Take route brand 0. A neighbor branded 1 or -1 becomes a -2 stop
                                // marker with no ExtendFrom, unless IsNotCorona. A neighbor
                                // already at -2 is claimed as 0, with ExtendFrom set to this edge.
                                // A neighbor already at 0 is left unchanged. When un-coloring,
                                // every neighbor not at -2 turns to -2 and loses its ExtendFrom.
                                bool doStringStop = !(fromBrand == -2) && !(toBrand == -2) && (toBrand != fromBrand);
                                if (doStringStop)
                                {
                                    if (!node.Data.IsNotCorona)
                                    {
                                        node.Data.BrandId = -2;     // String stop markers
                                        node.Data.ExtendFrom = null;
                                    }
                                }
                                else if (toBrand != fromBrand)
                                {
                                    node.Data.BrandId = brandId;
                                    node.Data.ExtendFrom = fPen;
                                }
                            }
                        }
                    }
                }
            }
        }

        public void ColorAsSources()
        {
            ColorAsNeeded(-1, true, null, null, null, null);
        }

        public void UnColorAsSources()
        {
            ColorAsNeeded(-2, true, null, null, null, null);
        }

        public void ColorAsTargets(CyVeraRoute mainRoute, CyVeraRoute sideRoute, ICyVeraSiteList harvest, CyVeraRouter router)
        {
            // This is the only call that can harvest routes. So harvest must be a CyVeraRouteList,
            // and mainRoute must be non-null if any route can reach a source.
            ColorAsNeeded(0, true, mainRoute, sideRoute, harvest, router);
        }

        public void UnColorAsTargets()
        {
            ColorAsNeeded(-2, true, null, null, null, null);
        }
    }
}
