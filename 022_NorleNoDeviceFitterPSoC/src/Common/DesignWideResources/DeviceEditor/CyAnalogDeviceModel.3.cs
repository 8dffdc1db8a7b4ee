/*
 * Answers routing and locking queries for an analog device view of a fitted design. It maps route
 * element and net names to ultra-net names through RoutingResults, lists the route elements a
 * signal uses or currently activates, and checks whether routing results still match required
 * placements or whether a net or mux arm could be rerouted completely. Locking queries combine
 * locks recorded in DWRData, pin settings, cell helpers' FixedByUser flags and the constraint from
 * GetMarsConstraintForNet, and report both a lock state and its source. Shape-based entry points
 * hand a shape to CyAnalogDeviceAdaptor.CallMethod, which dispatches to an instance overload or a
 * route-element overload here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Device.FitLib.DesignWideResources.Directives;
using CySignal = NorleNo.Common.Db.DeviceDb.Arch.CySignal;


namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    internal abstract partial class CyAnalogDeviceModel : CyResourceModel,
                                                  ICyResourceDocLocGenerator,
                                                  ICyControlFileGenerator,
                                                  ICyAnalogDeviceModel
    {
        #region  Methods

        //this is slow, use sparingly
        internal string AdvNameToUltraNetName(string advName)
        {
            // Gives the ultra-net name only when the element is used and routing info is valid for
            // that ultra-net, and an empty string otherwise. The validity check gathers signals
            // recursively, which is the costly part. Callers such as GetUsedRouteByWireOrSwitch
            // rely on the empty string to reach their empty-result branch.
            if (RoutingResults != null && RoutingResults.IsUsed(advName))
            {
                string ultraNetName = RoutingResults.GetUltraNetName(advName);
                if (IsRoutingInfoValidFor(ultraNetName))
                {
                    return ultraNetName;
                }
            }
            return string.Empty;
        }

        internal string NetNameToUltraNetName(string netName)
        {
            // Without routing results the net name comes back unchanged, so callers always get a
            // name they can use.
            if (RoutingResults != null)
            {
                return RoutingResults.GetUltraNetNameFromNet(netName);
            }
            return netName;
        }

        internal bool NetHasSubNets(string netName)
        {
            // Reports false when there are no routing results at all.
            return RoutingResults != null ? RoutingResults.NetHasSubNets(netName) : false;
        }

        internal IEnumerable<CyADVentName> GetUsedRouteByWireOrSwitch(string advName)
        {
            // An unused element or invalid routing yields an empty name, which
            // GetUsedRouteByFitterSignal turns into an empty array.
            string ultraNetName = AdvNameToUltraNetName(advName);
            return GetUsedRouteByFitterSignal(ultraNetName);
        }

        internal IEnumerable<CyADVentName> GetUsedRouteByFitterSignal(string fsName)
        {
            // All three checks must pass; otherwise a zero-length array is returned rather than
            // null, so callers can enumerate the result directly.
            if (RoutingResults != null && !string.IsNullOrEmpty(fsName) && IsRoutingInfoValidFor(fsName))
            {
                return RoutingResults.GetRouteUsed(fsName);
            }
            return new CyADVentName[0];
        }

        internal IEnumerable<string> GetNetsFromUltraNet(string ultraNet)
        {
            if (RoutingResults != null)
            {
                return RoutingResults.GetNetsFromUltraNet(ultraNet);
            }
            // Unlike most lookups here, this returns null rather than an empty sequence when there
            // are no routing results, so callers must test before enumerating.
            return null;
        }

        internal IEnumerable<CyADVentName> GetActiveRouteByFitterSignal(string fsName)
        {
            if (RoutingResults != null && !string.IsNullOrEmpty(fsName) && IsRoutingInfoValidFor(fsName))
            {
                string netName;
                // A non-null result marks a mux signal; the out name is what GetActiveArms takes
                // to report which arms are active.
                CyADVentMuxInfo muxInfo = RoutingResults.GetMuxInfoFromSignalName(fsName, out netName);
                if (muxInfo != null)
                {
                    List<CyADVentName> route = new List<CyADVentName>();
                    // Concatenates the PathUsed of every active arm in the order GetActiveArms
                    // yields them; with arms 0 and 2 active, arm 0's elements come first, then arm
                    // 2's.
                    foreach (int i in GetActiveArms(netName))
                    {
                        route.AddRange(muxInfo.GetArmInfo(i).PathUsed);
                    }
                    if (route.Count == 0)
                    {
                        // disconnected muxArm, route is always on
                        route.AddRange(GetAlwaysActiveMuxPath(muxInfo));
                    }
                    return route;
                }
                // A signal that is not part of a mux falls back to its full used route, as
                // GetUsedRouteByFitterSignal returns it.
                return RoutingResults.GetRouteUsed(fsName);
            }
            return new CyADVentName[0];
        }

        /// <summary>
        /// Expands an ultra-net into mapped-design signals and appends them to the caller's list.
        /// Each member net found by SigMgr is added directly. A member not found but known as a mux
        /// signal is replaced by recursion into the mux mouth and every arm net. Members that are
        /// neither are dropped, duplicates are not filtered, and nothing is added when MappedDesign
        /// or RoutingResults is null.
        /// </summary>
        private void GatherSignals(string fsName, List<CySignal> signals)
        {
            if (MappedDesign != null && RoutingResults != null)
            {
                foreach (string netName in RoutingResults.GetNetsFromUltraNet(fsName))
                {
                    CySignal net = MappedDesign.SigMgr.Locate(netName);
                    if (net == null)
                    {
                        string muxName;
                        CyADVentMuxInfo muxInfo = RoutingResults.GetMuxInfoFromSignalName(netName, out muxName);
                        if (muxInfo != null)
                        {
                            GatherSignals(muxInfo.MouthName, signals);
                            for (int i = 0; i < muxInfo.ArmCount; ++i)
                            {
                                GatherSignals(muxInfo.GetArmInfo(i).NetName, signals);
                            }
                        }
                    }
                    else
                    {
                        signals.Add(net);
                    }
                }
            }
        }

        /// <summary>
        /// Routing info counts as valid unless some analog target cell of the net currently sits
        /// somewhere other than the location GetLocation reports for it. Debug mode and any
        /// internal lock short-circuit to true, and a net with no gathered signals is valid.
        /// </summary>
        public bool IsRoutingInfoValidFor(string netName)
        {
            if (Mode == CyAnalogDeviceMode.Debug)
            {
                return true;
            }
            // Partial locks also pass here, since only NotLocked falls through to the location
            // comparison.
            if (NetLockedInternally(netName) != CyAnalogDeviceAdaptor.CyLockedState.NotLocked)
            {
                return true;
            }
            List<CySignal> mappedNetSignals = new List<CySignal>();
            GatherSignals(netName, mappedNetSignals);
            foreach (CySignal signal in mappedNetSignals)
            {
                foreach (CyPort port in signal.Targets.NonNull)
                {
                    if (port.IsAnalog)
                    {
                        // The port's component is treated as a packed cell, and its name keys the
                        // required-location lookup.
                        CyPkCell child = port.Comp as CyPkCell;
                        string rtlName = (string)child.Name;
                        CyPkLocation reqLoc = GetLocation(rtlName);
                        // A null required location means none was requested, so that target never
                        // makes the routing invalid.
                        if (reqLoc != null && reqLoc.CompareTo(child.Location) != 0)
                        {
                            // not equal, different locations
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// True as soon as any analog target of the gathered signals has a location from
        /// GetLocation; false when there are no signals or no analog targets. Unlike
        /// IsRoutingInfoValidFor it ignores mode and locks and does not compare against the cell's
        /// current location.
        /// </summary>
        public bool HasConcreteLocation(string netName)
        {
            List<CySignal> mappedNetSignals = new List<CySignal>();
            GatherSignals(netName, mappedNetSignals);
            foreach (CySignal signal in mappedNetSignals)
            {
                foreach (CyPort port in signal.Targets.NonNull)
                {
                    if (port.IsAnalog)
                    {
                        CyPkCell child = port.Comp as CyPkCell;
                        string rtlName = (string)child.Name;
                        CyPkLocation loc = GetLocation(rtlName);
                        if (loc != null)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Builds a reroute transaction for one mux arm over the whole routing graph: every vertex
        /// is marked open or blocked and visited or not, the mouth and arm nets supply endpoints,
        /// each endpoint's adjacent wires seed the route, endpoints are numbered, and the
        /// transaction decides whether the arm can be routed completely.
        /// </summary>
        public virtual bool IsRoutingInfoCompleteForMuxArm(CyADVentMuxInfo muxInfo, int arm)
        {
            if (Mode == CyAnalogDeviceMode.Debug)
            {
                return true;
            }
            CyRouteEditTransaction transaction  = CyRouteEditTransaction.NewMuxRouteEdit(AdvRRGraph, new CyADVMuxInfo("mux", muxInfo), arm);
            string mouthName = muxInfo.MouthName;
            CyADVentMuxArmInfo armInfo = muxInfo.GetArmInfo(arm);
            string armName = armInfo.NetName;
            string gutsName = muxInfo.GutsName;
            CyVector<CyADVentName> route = new CyVector<CyADVentName>();
            foreach (CyAdvRRVertex vertex in AdvRRGraph.GetAllVertices<CyAdvRRVertex>())
            {
                if (RoutingResults.IsUsed(vertex.ADVentName))
                {
                    string netName = RoutingResults.GetNetName(vertex.ADVentName);
                    // Guts vertices stay open whatever their state; only those on this arm's path
                    // count as visited, so other arms' guts elements remain available.
                    if (netName == gutsName)
                    {
                        if (armInfo.IsOnPath(vertex.ADVentName))
                        {
                            transaction.SetIsVisited(vertex, true);
                        }
                        else
                        {
                            transaction.SetIsVisited(vertex, false);
                        }
                        transaction.MarkVertexAsOpen(vertex);
                    }
                    else
                    {
                        // Vertices used by any other net are visited; those belonging to the mouth
                        // or this arm stay open, while every other net's vertices are blocked.
                        transaction.SetIsVisited(vertex, true);
                        if (netName == mouthName || netName == armName)
                        {
                            transaction.MarkVertexAsOpen(vertex);
                        }
                        else
                        {
                            transaction.MarkVertexAsBlocked(vertex);
                        }
                    }
                }
                else
                {
                    // Unused vertices are free: open and not yet visited.
                    transaction.SetIsVisited(vertex, false);
                    transaction.MarkVertexAsOpen(vertex);
                }
            }

            AddEndpointForNet(mouthName, transaction);
            AddEndpointForNet(armName, transaction);
            // With fewer than two endpoints there is no pair of ends to connect, so the arm is
            // reported complete.
            if (transaction.NumberOfEndpoints < 2)
            {
                //nothing to do
                return true;
            }
            // Seeds the route with every wire adjacent to an endpoint, through AddEdgeToRoute.
            foreach (CyAdvRRVertex v in transaction.Endpoints)
            {
                foreach (CyAdvRRWire edge in v.Neighbors)
                {
                    AddEdgeToRoute(transaction, edge, route);
                }
            }

            // Pre-increment numbers the endpoints from 1: the first endpoint propagates id 1, the
            // second id 2, and so on.
            int routeId = 0;
            foreach (CyAdvRRVertex endpoint in transaction.Endpoints)
            {
                PropagateRouteId(transaction, endpoint, ++routeId, route);
            }
            return transaction.IsReRouteComplete();
        }

        /// <summary>
        /// Mux signals are checked arm by arm and need every arm complete; a mux with zero arms
        /// counts as complete. Other nets get a net reroute transaction in which vertices of the
        /// net or its member nets are open, vertices of other nets blocked, and target ports of
        /// placed components become endpoints.
        /// </summary>
        public virtual bool IsRoutingInfoCompleteFor(string netName)
        {
            if (Mode == CyAnalogDeviceMode.Debug)
            {
                return true;
            }
            string muxName;
            CyADVentMuxInfo muxInfo = RoutingResults.GetMuxInfoFromSignalName(netName, out muxName);
            if (muxInfo != null)
            {
                for (int i = 0; i < muxInfo.ArmCount; ++i)
                {
                    if (!IsRoutingInfoCompleteForMuxArm(muxInfo, i))
                    {
                        return false;
                    }
                }
                return true;
            }

            CyRouteEditTransaction transaction = CyRouteEditTransaction.NewNetRouteEdit(AdvRRGraph, netName);
            // The set holds the net and, for an ultra-net, every member net, so vertices used by
            // any member count as this net's own; the HashSet drops repeated names.
            HashSet<string> signalNames = new HashSet<string>();
            CyVector<CyADVentName> route = new CyVector<CyADVentName>();
            signalNames.Add(netName);

            if (NetHasSubNets(netName))
            {
                foreach (string n in GetNetsFromUltraNet(netName))
                {
                    signalNames.Add(n);
                }
            }

            foreach (CyAdvRRVertex vertex in AdvRRGraph.GetAllVertices<CyAdvRRVertex>())
            {
                if (RoutingResults.IsUsed(vertex.ADVentName))
                {
                    string n = RoutingResults.GetNetName(vertex.ADVentName);
                    // Used vertices are visited either way; only their owner decides open or
                    // blocked.
                    if (signalNames.Contains(n))
                    {
                        transaction.MarkVertexAsOpen(vertex);
                    }
                    else
                    {
                        transaction.MarkVertexAsBlocked(vertex);
                    }
                    transaction.SetIsVisited(vertex, true);
                }
                else
                {
                    transaction.MarkVertexAsOpen(vertex);
                    transaction.SetIsVisited(vertex, false);
                }
            }

            // Names that SigMgr cannot find contribute no endpoints; for found signals only
            // targets whose component has a carrier yield a vertex, which starts out visited.
            foreach (string signalName in signalNames)
            {
                CySignal net = MappedDesign.SigMgr.Locate(signalName);
                if (net != null)
                {
                    foreach (CyPort port in net.Targets)
                    {
                        if (port.Comp.Carrier != null)
                        {
                            CyAdvRRVertex vertex = GetVertexForPort(port);
                            transaction.AddEndpoint(vertex);
                            transaction.SetIsVisited(vertex, true);
                        }
                    }
                }
            }

            foreach (CyAdvRRVertex v in transaction.Endpoints)
            {
                foreach (CyAdvRRWire edge in v.Neighbors)
                {
                    AddEdgeToRoute(transaction, edge, route);
                }
            }

            // Same numbering as in the mux case: ids start at 1 in endpoint order.
            int routeId = 0;
            foreach (CyAdvRRVertex endpoint in transaction.Endpoints)
            {
                PropagateRouteId(transaction, endpoint, ++routeId, route);
            }

            return transaction.IsReRouteComplete();
        }

        /// <summary>
        /// False when there are no routing results or the name is null or empty; otherwise
        /// RoutingResults decides.
        /// </summary>
        internal bool IsRouted(string fsName)
        {
            return RoutingResults != null && !string.IsNullOrEmpty(fsName) ? RoutingResults.IsRouted(fsName) : false;
        }

        /// <summary>
        /// Instances go to the IsDigital(CyInst) overload and route elements to IsDigital(string,
        /// bool); the net-name delegate always answers false.
        /// </summary>
        internal bool IsDigital(CyShape shape)
        {
            return CyAnalogDeviceAdaptor.CallMethod<bool>(this, shape,
                                                  IsDigital,
                                                  IsDigital,
                                                  delegate(string netName) { return false; },
                                                  false);
        }

        /// <summary>
        /// For an IO box the instance is digital if any pin reported by UsedBy is digital, and
        /// false if there are none. For a fixed-function block it is digital when the carried cell
        /// helper says it is not valid for analog place and route. Anything else is not digital.
        /// </summary>
        private bool IsDigital(CyInst inst)
        {
            CyPkIOBoxLocation ioBoxLoc = GetIOBoxLocation(inst);
            if (ioBoxLoc != null)
            {
                foreach (string pinName in UsedBy(inst))
                {
                    if (GetPinIsDigital(pinName))
                    {
                        return true;
                    }
                }
                return false;
            }
            CyPkFixedFunctionBlockBox box = GetFFBBox(inst);
            // A missing box, or one carrying something that is not a helper, leaves the helper
            // null and falls through to false.
            ICyPkCellDevViewerHelper helper = box?.Carrying as ICyPkCellDevViewerHelper;
            if (helper != null)
            {
                return !helper.IsValidForAnalogPlaceAndRoute;
            }
            return false;
        }

        /// <summary>
        /// Wires and switches are never treated as digital; both arguments are ignored.
        /// </summary>
        private bool IsDigital(string advName, bool isSwitch)
        {
            return false;
        }

        #region  Locking

        /// <summary>
        /// Builds the arm id from index and side and compares it with the keys of the arms locked
        /// for this mux's RTL name. A match gives FullyLocked, anything else NotLocked; this method
        /// never reports PartiallyLocked.
        /// </summary>
        public CyAnalogDeviceAdaptor.CyLockedState MuxArmLockedInternally(CyADVMuxInfo muxInfo, int armIndex)
        {
            CyLockedMuxRoute route = DWRData.GetLockMuxInfo(muxInfo.RtlName);

            if (route != null)
            {
                string arm = CyADVMuxInfo.GetArmId(armIndex, muxInfo.Side);
                foreach (KeyValuePair<string, string> kvp in route.GetAllLockedArms())
                {
                    string key = kvp.Key;
                    if (key == arm)
                    {
                        return CyAnalogDeviceAdaptor.CyLockedState.FullyLocked;
                    }
                }
            }
            return CyAnalogDeviceAdaptor.CyLockedState.NotLocked;
        }

        /// <summary>
        /// Handles three cases in turn: a signal belonging to a mux, an ultra-net with member nets,
        /// and a plain net. Only the mux case needs RoutingResults to be recognised; without it the
        /// name goes straight to the plain-net lookups.
        /// </summary>
        public CyAnalogDeviceAdaptor.CyLockedState NetLockedInternally(string fsName)
        {
            CyADVentMuxInfo muxInfo = null;
            string netName;
            if (RoutingResults != null)
            {
                muxInfo = RoutingResults.GetMuxInfoFromSignalName(fsName, out netName);
            }
            if (muxInfo != null)
            {
                CyLockedMuxRoute route = DWRData.GetLockMuxInfo(muxInfo.RtlName);
                if (route != null)
                {
                    int lockedCount;
                    // A mux with side NA counts every locked arm; otherwise only keys ending in
                    // the side's character are counted, so locks held by the other side of the
                    // same mux are left out.
                    if (muxInfo.Side == CyAMuxSide.NA)
                    {
                        lockedCount = route.LockedArmCount;
                    }
                    else
                    {
                        lockedCount = 0;
                        string end = ((char)muxInfo.Side).ToString();
                        foreach (KeyValuePair<string, string> kvp in route.GetAllLockedArms())
                        {
                            string key = kvp.Key;
                            if (key.EndsWith(end))
                            {
                                ++lockedCount;
                            }
                        }
                    }

                    // With 4 arms: 4 locked gives FullyLocked, 0 gives NotLocked, and 1 to 3 give
                    // PartiallyLocked. A count that differs from ArmCount and is not zero,
                    // including one above it, is also PartiallyLocked.
                    if (lockedCount == muxInfo.ArmCount)
                    {
                        return CyAnalogDeviceAdaptor.CyLockedState.FullyLocked;
                    }
                    else if (lockedCount == 0)
                    {
                        return CyAnalogDeviceAdaptor.CyLockedState.NotLocked;
                    }
                    return CyAnalogDeviceAdaptor.CyLockedState.PartiallyLocked;
                }
                return CyAnalogDeviceAdaptor.CyLockedState.NotLocked;
            }
            else
            {
                // Member nets are copied into a vector because the DWRData ultra-net lookups take
                // the whole set of nets.
                if (RoutingResults != null && RoutingResults.NetHasSubNets(fsName))
                {
                    CyVector<string> nets = new CyVector<string>();
                    foreach (string net in RoutingResults.GetNetsFromUltraNet(fsName))
                    {
                        nets.Add(net);
                    }
                    if (DWRData.IsLockedUltraNet(nets))
                    {
                        CyVector<string> route = DWRData.GetLockedUltraNetRoute(nets);
                        // Fully locked only when every element of the currently used route appears
                        // in the locked route; one element outside it gives PartiallyLocked. Extra
                        // locked elements are ignored, and an empty used route counts as fully
                        // locked.
                        foreach (CyADVentName name in RoutingResults.GetRouteUsed(fsName))
                        {
                            if (!route.Contains(name.Name))
                            {
                                return CyAnalogDeviceAdaptor.CyLockedState.PartiallyLocked;
                            }
                        }
                        return CyAnalogDeviceAdaptor.CyLockedState.FullyLocked;
                    }
                    return CyAnalogDeviceAdaptor.CyLockedState.NotLocked;
                }
                // A plain net follows the same rule, against the route DWRData holds for the net
                // itself.
                if (DWRData.IsLockedNet(fsName))
                {
                    CyVector<string> route = DWRData.GetLockedNetRoute(fsName);
                    foreach (CyADVentName name in RoutingResults.GetRouteUsed(fsName))
                    {
                        if (!route.Contains(name.Name))
                        {
                            return CyAnalogDeviceAdaptor.CyLockedState.PartiallyLocked;
                        }
                    }
                    return CyAnalogDeviceAdaptor.CyLockedState.FullyLocked;
                }
                return CyAnalogDeviceAdaptor.CyLockedState.NotLocked;
            }
        }

        /// <summary>
        /// True whenever GetInternallyLockedLocation yields any location.
        /// </summary>
        public bool LockedInternally(string rtlName)
        {
            CyPkLocation loc = GetInternallyLockedLocation(rtlName);
            return !(loc is null);
        }

        /// <summary>
        /// For a pin, its location counts as an internal lock only when the pin is external and not
        /// pinned; a pin failing either test or lacking a location gives null. For anything else
        /// the location DWRData holds as locked is returned as is.
        /// </summary>
        public CyPkLocation GetInternallyLockedLocation(string rtlName)
        {
            if (GetIsPin(rtlName))
            {
                bool isExternal;
                bool isPinned;
                CyPkIOBoxLocation loc = GetPinLocation(rtlName, out isExternal, out isPinned);
                if (loc != null)
                {
                    if (isExternal && !isPinned)
                    {
                        return loc;
                    }
                }
                return null;
            }
            else
            {
                CyPkLocation loc = DWRData.GetLockedLocation(rtlName);
                return loc;
            }
        }

        /// <summary>
        /// Same dispatch as IsDigital(CyShape): instances and route elements go to their Locked
        /// overloads, and net names are never locked here.
        /// </summary>
        internal bool Locked(CyShape shape)
        {
            return CyAnalogDeviceAdaptor.CallMethod<bool>(this, shape,
                                                  Locked,
                                                  Locked,
                                                  delegate(string netName) { return false; },
                                                  false);
        }

        private bool Locked(CyInst inst)
        {
            CyAnalogDeviceAdaptor.CyLockedSource source;
            return Locked(inst, out source);
        }

        /// <summary>
        /// A fixed-function block's location takes precedence; otherwise the IO box location is
        /// used, which may be null, in which case Locked(loc, out source) reports not locked with
        /// an External source.
        /// </summary>
        private bool Locked(CyInst inst, out CyAnalogDeviceAdaptor.CyLockedSource source)
        {
            CyPkLocation loc;
            CyPkFixedFunctionBlockBox box = GetFFBBox(inst);
            if (box != null)
            {
                loc = box.Location;
            }
            else
            {
                loc = GetIOBoxLocation(inst);
            }
            return Locked(loc, out source);
        }

        private bool Locked(CyPkLocation loc)
        {
            CyAnalogDeviceAdaptor.CyLockedSource source;
            return Locked(loc, out source);
        }

        /// <summary>
        /// For an IO box: an external pin is locked with source Internal, a pinned pin follows its
        /// helper's FixedByUser with source External, and anything else is not locked. For a
        /// fixed-function block: locked with source Internal when DWRData names a mapped component
        /// at its location, else the helper's FixedByUser when DWRData holds no lock info for that
        /// cell.
        /// </summary>
        internal bool Locked(CyPkLocation loc, out CyAnalogDeviceAdaptor.CyLockedSource source)
        {
            CyPkIOBoxLocation ioBoxLoc = loc as CyPkIOBoxLocation;
            if (ioBoxLoc != null)
            {
                string pinName = GetPinAt(ioBoxLoc);
                if (!String.IsNullOrEmpty(pinName))
                {
                    bool isExternal;
                    bool isPinned;
                    // Only the two flags matter here; the returned location is discarded.
                    GetPinLocation(pinName, out isExternal, out isPinned);
                    if (isExternal)
                    {
                        source = CyAnalogDeviceAdaptor.CyLockedSource.Internal;
                        return true;
                    }
                    else if (isPinned)
                    {
                        CyPkIOBox box = GetIOBox(ioBoxLoc);
                        if (box != null)
                        {
                            ICyPkCellDevViewerHelper helper = box.Carrying as ICyPkCellDevViewerHelper;
                            if (helper != null)
                            {
                                source = CyAnalogDeviceAdaptor.CyLockedSource.External;
                                return helper.FixedByUser;
                            }
                        }
                    }
                }
                source = CyAnalogDeviceAdaptor.CyLockedSource.External;
                return false;
            }
            CyPkFFBLocation ffbLoc = loc as CyPkFFBLocation;
            CyPkFixedFunctionBlockBox ffb = null;
            if (ffbLoc != null)
            {
                ffb = MappedDesign.Chip.GetFFBAt(ffbLoc.BlkType, ffbLoc.BlkId);
                if (ffb != null && LockedByDWRData(ffb.Location, ElabInfoDB))
                {
                    source = CyAnalogDeviceAdaptor.CyLockedSource.Internal;
                    return true;
                }
            }
            // When DWRData does hold lock info for the cell but LockedByDWRData failed, the user's
            // fixed flag is not consulted and the result is false.
            ICyPkCellDevViewerHelper helper0 = ffb?.Carrying as ICyPkCellDevViewerHelper;
            if (helper0 != null && !DWRData.ContainsLockedInfoFor((string)helper0.Name))
            {
                source = CyAnalogDeviceAdaptor.CyLockedSource.External;
                return helper0.FixedByUser;
            }
            source = CyAnalogDeviceAdaptor.CyLockedSource.External;
            return false;
        }


        /// <summary>
        /// A DWRData lock counts only if the RTL name recorded at that location still exists in the
        /// mapped design's component manager; a null or empty name, or an unmapped one, gives
        /// false.
        /// </summary>
        private bool LockedByDWRData(CyPkFFBLocation location, CyElabInfoDB elab)
        {
            string rtlName = DWRData.GetRtlNameAt(location, elab);
            if (!String.IsNullOrEmpty(rtlName))
            {
                bool isMapped = MappedDesign.CompMgr.Locate(rtlName) != null;
                return isMapped;
            }
            return false;
        }

        private bool Locked(string advName, bool isSwitch)
        {
            CyAnalogDeviceAdaptor.CyLockedSource source;
            return Locked(advName, isSwitch, out source);
        }

        /// <summary>
        /// For a mux element, a DWRData lock on the mux that includes this element is an internal
        /// lock; otherwise it is locked externally only when some arm fully constrained by
        /// GetMarsConstraintForNet has this element on its path. Other elements are checked against
        /// the locked ultra-net or net route, then fall back to the full constraint on the net.
        /// </summary>
        private bool Locked(string advName, bool isSwitch, out CyAnalogDeviceAdaptor.CyLockedSource source)
        {
            CyDebug.SuppressUnused(isSwitch);
            string ultraNetName = AdvNameToUltraNetName(advName);
            if (RoutingResults != null)
            {
                string netName;
                CyADVentMuxInfo muxInfo = RoutingResults.GetMuxInfoFromSignalName(ultraNetName, out netName);
                if (muxInfo != null)
                {
                    CyLockedMuxRoute info = DWRData.GetLockMuxInfo(netName);
                    if (info != null && info.IsLockedTo(advName))
                    {
                        source = CyAnalogDeviceAdaptor.CyLockedSource.Internal;
                        return true;
                    }
                    source = CyAnalogDeviceAdaptor.CyLockedSource.External;
                    for (int i = 0; i < muxInfo.ArmCount; ++i)
                    {
                        CyADVentMuxArmInfo arm = muxInfo.GetArmInfo(i);
                        {
                            if (IsArmFullyLockedByMars(arm.NetName)
                                && arm.IsOnPath(advName))
                            {
                                return true;
                            }
                        }
                    }
                    return false;
                }
            }

            CyVector<string> route = null;
            // The ultra-net route is looked up first; if the name is also locked as a plain net,
            // that route replaces it, because the second assignment wins.
            if (RoutingResults != null && RoutingResults.NetHasSubNets(ultraNetName))
            {
                CyVector<string> nets = new CyVector<string>();
                foreach (string net in RoutingResults.GetNetsFromUltraNet(ultraNetName))
                {
                    nets.Add(net);
                }
                if (DWRData.IsLockedUltraNet(nets))
                {
                    route = DWRData.GetLockedUltraNetRoute(nets);
                }
            }
            if (DWRData.IsLockedNet(ultraNetName))
            {
                route = DWRData.GetLockedNetRoute(ultraNetName);
            }

            // An element inside the locked route is locked internally; otherwise the result
            // depends only on a full constraint on the ultra-net name, which is empty when
            // AdvNameToUltraNetName found no valid net.
            if (route != null && route.Contains(advName))
            {
                source = CyAnalogDeviceAdaptor.CyLockedSource.Internal;
                return true;
            }
            source = CyAnalogDeviceAdaptor.CyLockedSource.External;
            return IsFullyLockedByMars(ultraNetName);
        }

        /// <summary>
        /// Only FullyLocked counts as an internal lock; a partial internal lock is not enough, so
        /// both it and NotLocked fall back to the full-constraint check with source External.
        /// </summary>
        internal bool IsFullyLocked(string fsName, out CyAnalogDeviceAdaptor.CyLockedSource source)
        {
            CyAnalogDeviceAdaptor.CyLockedState internalLock = NetLockedInternally(fsName);
            switch(internalLock)
            {
                case CyAnalogDeviceAdaptor.CyLockedState.FullyLocked:
                    source = CyAnalogDeviceAdaptor.CyLockedSource.Internal;
                    return true;
                case CyAnalogDeviceAdaptor.CyLockedState.NotLocked:
                case CyAnalogDeviceAdaptor.CyLockedState.PartiallyLocked:
                    {
                        source = CyAnalogDeviceAdaptor.CyLockedSource.External;
                        return IsFullyLockedByMars(fsName);
                    }
            }
            source = CyAnalogDeviceAdaptor.CyLockedSource.External;
            return false;
        }

        /// <summary>
        /// A constraint that is not a mux constraint locks the whole net; no constraint means not
        /// locked.
        /// </summary>
        internal bool IsFullyLockedByMars(string fsName)
        {
            CyPkAnalogLocationCell marsConstraint = GetMarsConstraintForNet(fsName);
            return marsConstraint != null && !marsConstraint.IsMuxConstraint;
        }

        /// <summary>
        /// The opposite test: only a mux constraint counts as locking the arm's net; no constraint
        /// means not locked.
        /// </summary>
        internal bool IsArmFullyLockedByMars(string fsName)
        {
            CyPkAnalogLocationCell marsConstraint = GetMarsConstraintForNet(fsName);
            return marsConstraint != null && marsConstraint.IsMuxConstraint;
        }

        #endregion

        /// <summary>
        /// Uses the single-name DWRData overload; ultra-net member names are not expanded here.
        /// </summary>
        internal bool NetHasUltraNetLockedRoute(string fsName)
        {
            return DWRData.IsLockedUltraNet(fsName);
        }

        /// <summary>
        /// Builds display info for a component: lock state and source, the names using its
        /// location, and a block name from the last entry of its elaborated path list. Returns null
        /// when the component has no location, or when it is not an IO box and GetFFBLocation finds
        /// no block.
        /// </summary>
        internal CyADVFFBItemInfo GetInfo(string rtlName)
        {
            CyPkLocation loc = GetLocation(rtlName);
            if (loc != null)
            {
                CyAnalogDeviceAdaptor.CyLockedSource source;
                bool locked = Locked(loc, out source);
                IEnumerable<string> usedBy = UsedBy(loc);
                CyPkIOBoxLocation ioBoxLoc = loc as CyPkIOBoxLocation;
                if (ioBoxLoc != null)
                {
                    int x;
                    List<CyElabInfoDB.CyElabPathInfo> list = ElabInfoDB.CreateElabPathInfo(rtlName, true, out x);
                    CyElabInfoDB.CyElabPathInfo elabPathInfo = list[list.Count - 1];
                    string drivemode = GetPinDriveMode(rtlName);
                    return new CyADVIOItemInfo(ioBoxLoc, drivemode, locked, source, usedBy, elabPathInfo.BlockName);
                }
                CyPkFFBLocation ffbLoc = GetFFBLocation(rtlName);
                if (ffbLoc != null)
                {
                    List<CyElabInfoDB.CyElabPathInfo> list = ElabInfoDB.CreateElabPathInfo(rtlName);
                    CyElabInfoDB.CyElabPathInfo elabPathInfo = list[list.Count - 1];
                    return new CyADVFFBItemInfo(ffbLoc, locked, source, usedBy, elabPathInfo.BlockName);
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// Wraps the full-lock result and its source with a one-element net list holding only the
        /// given name.
        /// </summary>
        internal CyADVSignalInfo GetInfoFromNet(string fsName)
        {
            CyAnalogDeviceAdaptor.CyLockedSource source;
            bool locked = IsFullyLocked(fsName, out source);
            IEnumerable<string> nets = new string[] { fsName };
            CyADVSignalInfo info = new CyADVSignalInfo(locked, source, nets);
            return info;
        }
        #endregion
    }
}
