/*
 * Implements route editing and lock persistence for an analog device model. ReRouteMux opens a
 * route-edit transaction for one mux arm: it marks each routing-graph vertex as blocked or open
 * according to the net that uses it, seeds the route with wires already on the arm and mouth nets,
 * adds endpoints and propagates route ids. CompleteEditingAction writes the transaction's route
 * back, locks it and pushes the data to the DWR manager, while CancelEditingAction discards it.
 * The shared field m_routeEditTransaction is null whenever no edit is in progress, and
 * EditingRouteContains and IsReRouteComplete read it. The nested CyAnalogDWRData stores placement
 * locks, net, mux and ultra net route locks, and rip-up timestamps in named sub-dictionaries, and
 * stores routes as comma-joined vertex names.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using NorleNo.Device.FitterPSoC.Common.Analog;
using System.Text;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using CySignal = NorleNo.Common.Db.DeviceDb.Arch.CySignal;

#endregion

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    internal abstract partial class CyAnalogDeviceModel : CyResourceModel
    {
        #region Route Editing

        /// <summary>
        /// Finds the routing wire of an analog location cell on the arm net and restricts it to
        /// uses by the arm or mouth net. It does nothing when the arm net has no signal or when no
        /// target cell qualifies.
        /// </summary>
        internal void ApplyMuxMARSConstraintIfAny(string armNet, string mouth)
        {
            CySignal signal = MappedDesign.SigMgr.Locate(armNet);
            if (signal == null)
            {
                return;
            }

            CyAdvRRWire constraintWire = null;
            foreach (CyPort port in signal.Targets)
            {
                CyPkAnalogLocationCell cell = port.Comp as CyPkAnalogLocationCell;
                if (cell != null)
                {
                    // A cell qualifies when it is a mux constraint or is not always static. Each
                    // qualifying cell overwrites constraintWire, so when several targets qualify,
                    // the last one in Targets order decides the wire.
                    if (cell.IsMuxConstraint || !cell.IsAlwaysStatic)
                    {
                        constraintWire = GetWireForConstraint(cell);
                    }
                }
            }

            if (constraintWire != null)
            {
                // The predicate given to the one-hop constraint accepts a use only when the using
                // net is the arm net or the mouth net.
                ApplyOneHopConstraint(constraintWire,
                    new OneHopRunnerDelegate(usedBy => usedBy == armNet || usedBy == mouth));
            }
        }

        /// <summary>
        /// Starts a mux-arm reroute and leaves the transaction open for CompleteEditingAction or
        /// CancelEditingAction. It returns false, with the edit already cancelled, when fewer than
        /// two endpoints are found. Otherwise it returns true.
        /// </summary>
        internal bool ReRouteMux(CyADVMuxInfo muxInfo, int arm, CyVector<CyADVentName> changed)
        {
            // The assignment replaces any transaction already in progress, and no model-changed
            // event is raised for the replaced one.
            m_routeEditTransaction = CyRouteEditTransaction.NewMuxRouteEdit(AdvRRGraph, muxInfo, arm);

            string mouthNet = muxInfo.Mouth();
            string armNet = muxInfo.Arm(arm);

            foreach (CyAdvRRVertex vertex in AdvRRGraph.GetAllVertices<CyAdvRRVertex>())
            {
                if (RoutingResults.IsUsed(vertex.ADVentName))
                {
                    string netName = RoutingResults.GetNetName(vertex.ADVentName);
                    // A used vertex counts as visited unless its net is the mux's Guts net, so
                    // vertices held by the Guts net fall through to the open branch below.
                    m_routeEditTransaction.SetIsVisited(vertex, netName != muxInfo.Guts());

                    // Trace: a vertex used by net "X" (not the arm, mouth or Guts net) is visited
                    // and blocked. A vertex used by the Guts net is not visited and is opened. A
                    // vertex used by the arm net is visited but opened, and if it is a wire it is
                    // also added to the route.
                    if (m_routeEditTransaction.IsVisited(vertex) && netName != mouthNet && netName != armNet)
                    {
                        // Used by some other net, so it cannot be part of the new route
                        m_routeEditTransaction.MarkVertexAsBlocked(vertex);
                    }
                    else
                    {
                        // Only wire vertices are added as route edges. Other used vertices of the
                        // arm or mouth net are merely opened.
                        if (vertex.Type == CyADVentNameType.Wire)
                        {
                            if (netName == mouthNet || netName == armNet)
                            {
                                AddEdgeToRoute(m_routeEditTransaction, vertex as CyAdvRRWire, changed);
                            }
                        }

                        m_routeEditTransaction.MarkVertexAsOpen(vertex);
                    }
                }
                else
                {
                    // Vertices no net uses are free for the new route.
                    m_routeEditTransaction.SetIsVisited(vertex, false);
                    m_routeEditTransaction.MarkVertexAsOpen(vertex);
                }
            }

            // The two calls together must produce at least two endpoints. With fewer there is
            // nothing to connect, and the check below cancels the edit.
            AddEndpointForNet(armNet, m_routeEditTransaction);
            AddEndpointForNet(mouthNet, m_routeEditTransaction);

            if (m_routeEditTransaction.NumberOfEndpoints < 2)
            {
                // The transaction is non-null here, so this clears it and raises OnModelChanged.
                CancelEditingAction();
                return false;
            }

            // Every wire adjacent to an endpoint joins the route, so the route starts from each
            // endpoint's immediate neighbours.
            foreach (CyAdvRRVertex endpoint in m_routeEditTransaction.Endpoints)
            {
                foreach (CyAdvRRWire wire in endpoint.Neighbors)
                {
                    AddEdgeToRoute(m_routeEditTransaction, wire, changed);
                }
            }

            // Hardware-controlled muxes need extra preparation before the constraint and route ids
            // are applied.
            if (muxInfo.IsHardwareControl())
            {
                PrepareHwMuxReroute(m_routeEditTransaction);
            }

            // The one-hop constraint is applied after the endpoints and their neighbour wires are
            // in place and before route ids spread.
            ApplyMuxMARSConstraintIfAny(armNet, mouthNet);

            // Because routeId is pre-incremented, the first endpoint gets 1, the second gets 2,
            // and so on. The value 0 is never handed out.
            int routeId = 0;
            foreach (CyAdvRRVertex endpoint in m_routeEditTransaction.Endpoints)
            {
                PropagateRouteId(m_routeEditTransaction, endpoint, ++routeId, changed);
            }

            // The route is cleared, then the possible switches are recomputed. The value returned
            // by IsReRouteComplete is not used here; callers ask for it through the model's
            // IsReRouteComplete.
            m_routeEditTransaction.ClearRoute();
            m_routeEditTransaction.UpdateRoutePossibleSwitches();
            m_routeEditTransaction.IsReRouteComplete();

            return true;
        }

        /// <summary>
        /// Commits the open transaction, which must be non-null because it is dereferenced without
        /// a check. Its route names are collected in GetRoute order, and then the route or mux arm
        /// is replaced and locked according to the transaction type. A type matching no case still
        /// clears the transaction and pushes the data. Unlike CancelEditingAction, this method
        /// raises no model-changed event.
        /// </summary>
        internal void CompleteEditingAction()
        {
            // The Begin/End pair brackets the replace, lock and SetDataInDWRMgr changes so that
            // they are grouped as one set of data changes.
            DWRMgr.BeginGroupingDataSets();

            var route = new CyVector<CyADVentName>();
            foreach (CyAdvRRVertex vertex in m_routeEditTransaction.GetRoute())
            {
                route.Add(vertex.CyAdventName);
            }

            switch (m_routeEditTransaction.TransactionType)
            {
                case CyRouteEditingTransactionType.EditingNet:
                    ReplaceRoute(m_routeEditTransaction.Name, route);
                    _lockRoute(m_routeEditTransaction.Name);
                    break;

                case CyRouteEditingTransactionType.EditingMux:
                    ReplaceMuxArm(m_routeEditTransaction.Name, m_routeEditTransaction.RoutingMuxArm, route);
                    _lockMuxArm(m_routeEditTransaction.MuxInfo, m_routeEditTransaction.RoutingMuxArm);
                    break;

                case CyRouteEditingTransactionType.EditingUltraNet:
                    ReplaceRoute(m_routeEditTransaction.Name, route);
                    _lockUltraNetRoute(m_routeEditTransaction.Name);
                    break;
            }

            // The transaction is cleared before the DWR data is pushed, so the editing state
            // already reads as idle when the push runs.
            m_routeEditTransaction = null;

            // Pushes the whole DWR dictionary under the routing-and-placement key.
            SetDataInDWRMgr(CyAnalogDWRData.DWRKey, DWRData.Dict, GetAllInstGuidsToHierNames(), false);
            DWRMgr.EndGroupingDataSets();
        }

        /// <summary>
        /// Returns false when no edit is open or when advName names no vertex in the routing graph.
        /// Otherwise it asks the transaction whether its route holds that vertex.
        /// </summary>
        internal bool EditingRouteContains(string advName)
        {
            if (m_routeEditTransaction == null)
            {
                return false;
            }

            CyAdvRRVertex vertex = AdvRRGraph.GetVertex<CyAdvRRVertex>(advName);
            if (vertex == null)
            {
                return false;
            }

            return m_routeEditTransaction.RouteContains(vertex);
        }

        /// <summary>
        /// With no edit open, this reports the reroute as complete (true).
        /// </summary>
        internal bool IsReRouteComplete()
        {
            if (m_routeEditTransaction == null)
            {
                return true;
            }

            return m_routeEditTransaction.IsReRouteComplete();
        }

        /// <summary>
        /// OnModelChanged is raised only when a transaction existed, so a second call in a row
        /// raises nothing.
        /// </summary>
        internal void CancelEditingAction()
        {
            if (m_routeEditTransaction != null)
            {
                m_routeEditTransaction = null;
                OnModelChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Returns null when comp or its Carrier is null, or when the carrier's Location is not a
        /// CyPkLocation (the "as" cast yields null).
        /// </summary>
        protected internal virtual CyPkLocation GetCompLocation(CyComp comp)
        {
            CyPkLocation location = (comp != null && comp.Carrier != null)
                ? comp.Carrier.Location as CyPkLocation
                : null;

            return location;
        }

        #endregion

        #region DWR data for Analog Editors

        /// <summary>
        /// This is the data stored in the DWR.
        /// </summary>
        protected partial class CyAnalogDWRData : CyResourceDictionary
        {
            #region DWR File Format Constants

            /// <summary>
            /// This key is passed to the base constructor and used by SetDataInDWRMgr when the
            /// model stores this data.
            /// </summary>
            public const CyResourceDWRKey DWRKey = CyResourceDWRKey.ROUTING_AND_PLACEMENT;

            /// <summary>
            /// These names select sub-dictionaries of the DWR data. The placement and rip-up keys
            /// are private to this class, and the routing keys are public.
            /// </summary>
            private const string PLACEMENT_KEY = "PLACEMENT";
            public const string NET_ROUTING_KEY = "NET_ROUTING";
            public const string MUX_ROUTING_KEY = "MUX_ROUTING";
            public const string ULTRA_NET_ROUTING_KEY = "ULTRA_NET_ROUTING";
            private const string RIPUP_KEY = "RIPUP_ROUTE";
            private const string RIPUP_MUX_KEY = "RIPUP_MUX";

            #endregion

            #region Member Data

            /// <summary>
            /// Maps each locked rtl name to its FFB location. It is the reverse view of the
            /// PLACEMENT dictionary, which is keyed by location key, and Set/Unlock keep both in
            /// step.
            /// </summary>
            private readonly Dictionary<string, CyPkFFBLocation> m_lockedRtlNames = new Dictionary<string, CyPkFFBLocation>();
            /// <summary>
            /// Maps each mux rtl name to its locked mux route object, so SetLockedMuxRoute can add
            /// arms to an existing lock rather than replace the whole lock.
            /// </summary>
            private readonly Dictionary<string, CyLockedMuxRoute> m_lockedMuxRoutes = new Dictionary<string, CyLockedMuxRoute>();

            #endregion

            #region Constructors

            /// <summary>
            /// When the model has no ElabInfoDB, both lookup maps start empty. If two stored
            /// entries produce the same rtl name, the later one overwrites the earlier.
            /// </summary>
            public CyAnalogDWRData(CyAnalogDeviceModel model)
                : base(DWRKey, model)
            {
                // Build a dictionary mapping rtl names to locations for quick lookup by consumers in the flow.
                if (model.ElabInfoDB != null)
                {
                    // Locations
                    foreach (CyLockedFFBLocation location in GetAllLockedLocations())
                    {
                        // The rtl name is derived from the elaboration database, the instance guid
                        // path and the suffix, so the same stored entry can map to a different
                        // name under a different database.
                        string rtlName = CreateRtlName(model.ElabInfoDB, location.InstGuidPath, location.RtlNameSuffix);
                        m_lockedRtlNames[rtlName] = location.Location;
                    }

                    // Muxes
                    foreach (CyLockedMuxRoute locked in GetAllLockedMuxes())
                    {
                        string rtlName = CreateRtlName(model.ElabInfoDB, locked.InstGuidPath, locked.RtlNameSuffix);
                        m_lockedMuxRoutes[rtlName] = locked;
                    }
                }
            }

            #endregion

            #region Placement Data

            /// <summary>
            /// Empties both lookup maps and replaces every sub-dictionary with an empty one,
            /// including the rip-up timestamps, so the rip-up history is lost as well.
            /// </summary>
            public void ClearLockingData()
            {
                // Clear out the map of locations we are locking
                m_lockedRtlNames.Clear();
                m_lockedMuxRoutes.Clear();

                // Clear the locked placement mapping from the DWR
                SetDictionary(new CyDictionary<string, CyResourceEntry>(), PLACEMENT_KEY);

                // Clear the locked routing mapping from the DWR
                SetDictionary(new CyDictionary<string, CyResourceEntry>(), NET_ROUTING_KEY);
                SetDictionary(new CyDictionary<string, CyResourceEntry>(), MUX_ROUTING_KEY);
                SetDictionary(new CyDictionary<string, CyResourceEntry>(), ULTRA_NET_ROUTING_KEY);

                // Clear the rip-up info mapping from the DWR
                SetDictionary(new CyDictionary<string, CyResourceEntry>(), RIPUP_KEY);
                SetDictionary(new CyDictionary<string, CyResourceEntry>(), RIPUP_MUX_KEY);
            }

            /// <summary>
            /// Lazily yields the placement entries that import successfully and skips entries for
            /// which ImportFrom returns null. A missing placement dictionary yields nothing.
            /// </summary>
            public IEnumerable<CyLockedFFBLocation> GetAllLockedLocations()
            {
                var dict = GetDictionary(PLACEMENT_KEY);
                if (dict != null)
                {
                    foreach (KeyValuePair<string, CyResourceEntry> entry in dict)
                    {
                        CyLockedFFBLocation location = CyLockedFFBLocation.ImportFrom(entry.Key, entry.Value);
                        if (location != null)
                        {
                            yield return location;
                        }
                    }
                }

                yield break;
            }

            public bool HasLockedLocations()
            {
                CyDictionary<string, CyResourceEntry> dict = GetDictionary(PLACEMENT_KEY);

                return dict != null && dict.Count > 0;
            }

            /// <summary>
            /// Locks one rtl name to one location and keeps the two-way mapping consistent.
            /// Example: A is locked at L1 and B at L2. Locking A at L2 removes the L1 key, finds B
            /// at L2 and drops B from the map, exports A at L2, and maps A to L2.
            /// </summary>
            public void SetLockedLocation(CyElabInfoDB db, CyPkFFBLocation location, string instGuidPath, string rtlNameSuffix)
            {
                CyDictionary<string, CyResourceEntry> dict = GetDictionary(PLACEMENT_KEY);
                if (dict == null)
                {
                    dict = new CyDictionary<string, CyResourceEntry>();
                    SetDictionary(dict, PLACEMENT_KEY);
                }

                string rtlName = CreateRtlName(db, instGuidPath, rtlNameSuffix);
                CyPkFFBLocation oldLocation;
                if (m_lockedRtlNames.TryGetValue(rtlName, out oldLocation))
                {
                    // The comp is already locked, so we must be replacing it.  Remove the old location.
                    string oldKey = CyLockedFFBLocation.GetKey(oldLocation);
                    dict.Remove(oldKey);
                }

                // See if we have a previous location locked that we are overwriting.
                CyLockedFFBLocation oldLocked = GetLockedLocation(location);
                if (oldLocked != null)
                {
                    // Whoever was originally in the location we are locking is now unlocked.
                    string oldRtlName = CreateRtlName(db, oldLocked.InstGuidPath, oldLocked.RtlNameSuffix);
                    m_lockedRtlNames.Remove(oldRtlName);
                }

                var locked = new CyLockedFFBLocation(location, instGuidPath, rtlNameSuffix);
                locked.ExportTo(dict);

                // Track that the current FFB is locked and is being used by another comp.
                m_lockedRtlNames[rtlName] = location;
            }

            /// <summary>
            /// Unlocks by rtl name. It does nothing when the placement dictionary is missing or the
            /// name is not in the map.
            /// </summary>
            public void UnlockLocation(CyElabInfoDB db, string instGuidPath, string rtlNameSuffix)
            {
                CyDictionary<string, CyResourceEntry> dict = GetDictionary(PLACEMENT_KEY);
                if (dict != null)
                {
                    string rtlName = CreateRtlName(db, instGuidPath, rtlNameSuffix);
                    CyPkFFBLocation location;
                    if (m_lockedRtlNames.TryGetValue(rtlName, out location))
                    {
                        m_lockedRtlNames.Remove(rtlName);

                        string key = CyLockedFFBLocation.GetKey(location);
                        dict.Remove(key);
                    }
                }
            }

            /// <summary>
            /// Unlocks by location. It finds the occupant through the stored entry, then removes
            /// that occupant's name from the map and the location key from the dictionary.
            /// </summary>
            public void UnlockLocation(CyElabInfoDB db, CyPkFFBLocation location)
            {
                CyDictionary<string, CyResourceEntry> dict = GetDictionary(PLACEMENT_KEY);
                if (dict != null)
                {
                    CyLockedFFBLocation lockedLocation = GetLockedLocation(location);
                    if (lockedLocation != null)
                    {
                        string rtlName = CreateRtlName(db, lockedLocation.InstGuidPath, lockedLocation.RtlNameSuffix);
                        m_lockedRtlNames.Remove(rtlName);

                        string key = CyLockedFFBLocation.GetKey(location);
                        dict.Remove(key);
                    }
                }
            }

            /// <summary>
            /// Returns the rtl name locked at the location, rebuilt with the given database, or
            /// null when no entry exists or the import fails.
            /// </summary>
            public string GetRtlNameAt(CyPkFFBLocation location, CyElabInfoDB elab)
            {
                string key = CyLockedFFBLocation.GetKey(location);

                CyDictionary<string, CyResourceEntry> entry = GetDictionary(PLACEMENT_KEY, key);
                if (entry != null)
                {
                    CyLockedFFBLocation lockedLocation = CyLockedFFBLocation.ImportFrom(key, entry);
                    if (lockedLocation != null)
                    {
                        string rtlName = CreateRtlName(elab, lockedLocation.InstGuidPath, lockedLocation.RtlNameSuffix);
                        return rtlName;
                    }
                }

                return null;
            }

            /// <summary>
            /// Returns the raw import result for the location key, which is null when nothing is
            /// stored there or the import fails.
            /// </summary>
            private CyLockedFFBLocation GetLockedLocation(CyPkFFBLocation location)
            {
                string key = CyLockedFFBLocation.GetKey(location);

                CyDictionary<string, CyResourceEntry> entry = GetDictionary(PLACEMENT_KEY, key);
                if (entry != null)
                {
                    CyLockedFFBLocation lockedLocation = CyLockedFFBLocation.ImportFrom(key, entry);

                    return lockedLocation;
                }

                return null;
            }

            /// <summary>
            /// Reads only the in-memory map, so it reflects the constructor plus the Set/Unlock
            /// calls made on this instance. It returns null for unknown names.
            /// </summary>
            public CyPkFFBLocation GetLockedLocation(string rtlName)
            {
                CyPkFFBLocation location;
                m_lockedRtlNames.TryGetValue(rtlName, out location);

                return location;
            }

            public bool ContainsLockedInfoFor(string rtlName)
            {
                return m_lockedRtlNames.ContainsKey(rtlName);
            }

            #endregion

            #region Net Routing Data

            /// <summary>
            /// Splits on commas without trimming or dropping empties. For example, "a,b,c" gives
            /// [a, b, c], and an empty string gives one empty element. Calling Split on a null
            /// route throws.
            /// </summary>
            public static CyVector<string> ParseRoute(string route)
            {
                string[] chunks = route.Split(',');

                var legend = new CyVector<string>();
                foreach (string chunk in chunks)
                {
                    legend.Add(chunk);
                }

                return legend;
            }

            /// <summary>
            /// Yields each net name with its raw comma-joined route string, unparsed.
            /// </summary>
            public IEnumerable<KeyValuePair<string, string>> GetAllLockedNetRoutes()
            {
                var dict = GetDictionary(NET_ROUTING_KEY);
                if (dict != null)
                {
                    foreach (KeyValuePair<string, CyResourceEntry> kvp in dict)
                    {
                        yield return new KeyValuePair<string, string>(kvp.Key, kvp.Value.GetValueAs<string>());
                    }
                }
            }

            public bool HasLockedNetRoutes()
            {
                CyDictionary<string, CyResourceEntry> dict = GetDictionary(NET_ROUTING_KEY);

                return dict != null && dict.Count > 0;
            }

            /// <summary>
            /// Joins the vertex names with commas and replaces any existing entry for the net. An
            /// empty route is stored as an empty string.
            /// </summary>
            public void SetLockedNetRoute(string netName, IEnumerable<CyADVentName> route)
            {
                CyDictionary<string, CyResourceEntry> dict = GetDictionary(NET_ROUTING_KEY);
                if (dict == null)
                {
                    dict = new CyDictionary<string, CyResourceEntry>();
                    SetDictionary(dict, NET_ROUTING_KEY);
                }

                var builder = new StringBuilder();

                bool first = true;
                foreach (CyADVentName name in route)
                {
                    if (!first)
                    {
                        builder.Append(",");
                    }

                    builder.Append(name.Name);
                    first = false;
                }

                var entry = new CyResourceEntry(builder.ToString());
                dict[netName] = entry;
            }

            public void UnlockNetRoute(string netName)
            {
                CyDictionary<string, CyResourceEntry> dict = GetDictionary(NET_ROUTING_KEY);
                if (dict != null && dict.ContainsKey(netName))
                {
                    dict.Remove(netName);
                }
            }

            public bool IsLockedNet(string netName)
            {
                CyDictionary<string, CyResourceEntry> dict = GetDictionary(NET_ROUTING_KEY);
                if ((dict != null) && (dict.ContainsKey(netName)))
                {
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Returns null when the net has no locked route.
            /// </summary>
            public CyVector<string> GetLockedNetRoute(string netName)
            {
                CyDictionary<string, CyResourceEntry> dict = GetDictionary(NET_ROUTING_KEY);
                CyResourceEntry entry;
                if (dict != null && dict.TryGetValue(netName, out entry))
                {
                    return ParseRoute(entry.GetValueAs<string>());
                }

                return null;
            }

            /// <summary>
            /// Returns the nets whose rip-up timestamp parses as a file time later than buildTime.
            /// Entries that fail to parse, or that fall at or before buildTime, are deleted.
            /// Entries whose value is not a string are neither returned nor deleted. Example: a
            /// rip-up at 10:05 with a build at 10:00 is returned, but with a build at 10:10 it is
            /// removed.
            /// </summary>
            public IEnumerable<string> GetAllRippedupNets(DateTime buildTime)
            {
                CyVector<string> usedNets = new CyVector<string>();
                CyVector<string> notUsedNets = new CyVector<string>();
                CyDictionary<string, CyResourceEntry> dict = GetDictionary(RIPUP_KEY);
                if (dict != null)
                {
                    foreach (KeyValuePair<string, CyResourceEntry> kvp in dict)
                    {
                        if (kvp.Value.IsType<string>())
                        {
                            string str = kvp.Value.GetValueAs<string>();
                            long value;
                            // DateTime comparison uses ticks and ignores Kind, so buildTime is
                            // compared as though it were UTC.
                            if (long.TryParse(str, out value) && (DateTime.FromFileTimeUtc(value) > buildTime))
                            {
                                // Timestamp is valid and the rip-up was recorded after the build time
                                usedNets.Add(kvp.Key);
                            }
                            else
                            {
                                notUsedNets.Add(kvp.Key);
                            }
                        }
                    }
                    // Removal waits until enumeration ends, because changing the dictionary while
                    // iterating it would throw.
                    foreach (string netName in notUsedNets)
                    {
                        if (dict.ContainsKey(netName))
                        {
                            dict.Remove(netName);
                        }
                    }
                }

                return usedNets;
            }

            /// <summary>
            /// Records the current UTC time as a file-time string and drops the net's net and ultra
            /// net route locks. Mux route locks are left unchanged.
            /// </summary>
            public void RipupNet(string netName)
            {
                CyDictionary<string, CyResourceEntry> dict = GetDictionary(RIPUP_KEY);
                if (dict == null)
                {
                    dict = new CyDictionary<string, CyResourceEntry>();
                    SetDictionary(dict, RIPUP_KEY);
                }

                dict[netName] = new CyResourceEntry(DateTime.UtcNow.ToFileTimeUtc().ToString());

                CyDictionary<string, CyResourceEntry> lockedDict = GetDictionary(NET_ROUTING_KEY);
                if (lockedDict != null && lockedDict.ContainsKey(netName))
                {
                    lockedDict.Remove(netName);
                }
                lockedDict = GetDictionary(ULTRA_NET_ROUTING_KEY);
                if (lockedDict != null && lockedDict.ContainsKey(netName))
                {
                    lockedDict.Remove(netName);
                }
            }

            #region Ultra Net

            public IEnumerable<KeyValuePair<string, string>> GetAllLockedUltraNetRoutes()
            {
                var dict = GetDictionary(ULTRA_NET_ROUTING_KEY);
                if (dict != null)
                {
                    foreach (KeyValuePair<string, CyResourceEntry> kvp in dict)
                    {
                        yield return new KeyValuePair<string, string>(kvp.Key, kvp.Value.GetValueAs<string>());
                    }
                }
            }

            /// <summary>
            /// Stores one route for a group of subnets under a single key. The entries of every
            /// subnet are removed first, and the route is then stored under subNets[0] after Sort.
            /// Example: subnets {"b", "a"} are stored under "a".
            /// </summary>
            public void SetLockedUltraNetRoute(CyVector<string> subNets, IEnumerable<CyADVentName> route)
            {
                CyDictionary<string, CyResourceEntry> dict = GetDictionary(ULTRA_NET_ROUTING_KEY);
                if (dict == null)
                {
                    dict = new CyDictionary<string, CyResourceEntry>();
                    SetDictionary(dict, ULTRA_NET_ROUTING_KEY);
                }

                var builder = new StringBuilder();

                bool first = true;
                foreach (CyADVentName name in route)
                {
                    if (!first)
                    {
                        builder.Append(",");
                    }

                    builder.Append(name.Name);
                    first = false;
                }

                var entry = new CyResourceEntry(builder.ToString());
                foreach (string netName in subNets)
                {
                    if (dict.ContainsKey(netName))
                    {
                        dict.Remove(netName);
                    }
                }
                subNets.Sort();
                dict[subNets[0]] = entry;
            }

            /// <summary>
            /// Removes the entry of each listed subnet that has one. A missing dictionary is a
            /// no-op.
            /// </summary>
            public void UnlockUltraNetRoute(CyVector<string> subNets)
            {
                CyDictionary<string, CyResourceEntry> dict = GetDictionary(ULTRA_NET_ROUTING_KEY);
                if (dict == null)
                {
                    return;
                }

                foreach (string netName in subNets)
                {
                    if (dict.ContainsKey(netName))
                    {
                        dict.Remove(netName);
                    }
                }
            }

            public void UnlockUltraNetRoute(string fsName)
            {
                CyDictionary<string, CyResourceEntry> dict = GetDictionary(ULTRA_NET_ROUTING_KEY);
                if (dict != null && dict.ContainsKey(fsName))
                {
                    dict.Remove(fsName);
                }
            }

            /// <summary>
            /// Checks only the first subnet after Sort, matching the key that
            /// SetLockedUltraNetRoute writes. An entry stored under any other subnet is not found
            /// here.
            /// </summary>
            public bool IsLockedUltraNet(CyVector<string> subNets)
            {
                CyDictionary<string, CyResourceEntry> dict = GetDictionary(ULTRA_NET_ROUTING_KEY);
                subNets.Sort();
                if ((dict != null) && (dict.ContainsKey(subNets[0])))
                {
                    return true;
                }

                return false;
            }

            public bool IsLockedUltraNet(string fsName)
            {
                CyDictionary<string, CyResourceEntry> dict = GetDictionary(ULTRA_NET_ROUTING_KEY);
                if ((dict != null) && (dict.ContainsKey(fsName)))
                {
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Scans the subnets in sorted order and parses the first entry found. It returns null
            /// when none exists.
            /// </summary>
            public CyVector<string> GetLockedUltraNetRoute(CyVector<string> subNets)
            {
                subNets.Sort();
                CyDictionary<string, CyResourceEntry> dict = GetDictionary(ULTRA_NET_ROUTING_KEY);
                CyResourceEntry entry;
                CyVector<string> result = null;
                if (dict != null)
                {
                    foreach (string netName in subNets)
                    {
                        if (dict.TryGetValue(netName, out entry))
                        {
                            result = ParseRoute(entry.GetValueAs<string>());
                            break;
                        }
                    }
                }

                return result;
            }

            #endregion
            #endregion

            #region Mux Routing Data

            /// <summary>
            /// Yields only the entries whose value is a nested dictionary and whose import is
            /// non-null. Other entries are skipped.
            /// </summary>
            public IEnumerable<CyLockedMuxRoute> GetAllLockedMuxes()
            {
                var dict = GetDictionary(MUX_ROUTING_KEY);
                if (dict != null)
                {
                    foreach (KeyValuePair<string, CyResourceEntry> kvp in dict)
                    {
                        if (kvp.Value.IsType<CyDictionary<string, CyResourceEntry>>())
                        {
                            var muxRoute = kvp.Value.GetValueAs<CyDictionary<string, CyResourceEntry>>();
                            CyLockedMuxRoute muxInfo = CyLockedMuxRoute.ImportFrom(muxRoute);
                            if (muxInfo != null)
                            {
                                yield return muxInfo;
                            }
                        }
                    }
                }

                yield break;
            }

            /// <summary>
            /// Returns null when the dictionary or entry is missing or the entry is not a nested
            /// dictionary. ImportFrom may itself return null.
            /// </summary>
            public CyLockedMuxRoute GetLockMuxInfo(string muxRtlName)
            {
                CyDictionary<string, CyResourceEntry> dict = GetDictionary(MUX_ROUTING_KEY);
                CyResourceEntry armEntry;
                if (dict != null && dict.TryGetValue(muxRtlName, out armEntry) && 
                    armEntry.IsType<CyDictionary<string, CyResourceEntry>>())
                {
                    var armDict = armEntry.GetValueAs<CyDictionary<string, CyResourceEntry>>();
                    CyLockedMuxRoute muxInfo = CyLockedMuxRoute.ImportFrom(armDict);

                    return muxInfo;
                }

                return null;
            }

            /// <summary>
            /// Locks one arm's used route on a mux. An existing lock object is reused, so arms
            /// locked earlier are kept. Its dictionary entry is removed and then re-exported, and a
            /// mux not yet locked gets a new object that is recorded in m_lockedMuxRoutes.
            /// </summary>
            public void SetLockedMuxRoute(CyElabInfoDB db, string instGuidPath, string rtlNameSuffix, int arm, CyADVMuxInfo muxInfo)
            {
                CyDictionary<string, CyResourceEntry> dict = GetDictionary(MUX_ROUTING_KEY);
                if (dict == null)
                {
                    dict = new CyDictionary<string, CyResourceEntry>();
                    SetDictionary(dict, MUX_ROUTING_KEY);
                }

                string muxRtlName = CreateRtlName(db, instGuidPath, rtlNameSuffix);
                CyLockedMuxRoute lockedMux;
                if (m_lockedMuxRoutes.TryGetValue(muxRtlName, out lockedMux))
                {
                    // The mux is locked, so we must be replacing it
                    dict.Remove(muxRtlName);
                }
                else
                {
                    lockedMux = new CyLockedMuxRoute(instGuidPath, rtlNameSuffix);

                    m_lockedMuxRoutes[muxRtlName] = lockedMux;
                }
 
                var builder = new StringBuilder();

                bool first = true;
                // The arm's route comes from muxInfo and is joined with commas in the same format
                // as the net routes.
                IEnumerable<CyADVentName> route = muxInfo.GetUsedRoute(arm);
                foreach (CyADVentName name in route)
                {
                    if (!first)
                    {
                        builder.Append(",");
                    }

                    builder.Append(name.Name);
                    first = false;
                }

                // Store the specific route for the arm
                string armId = CyADVMuxInfo.GetArmId(arm, muxInfo.Side);
                // The arm id combines the arm index with the mux side, so each arm of each side
                // keeps its own stored route.
                lockedMux.LockArm(armId, builder.ToString());

                // Export the locking information to the DB
                lockedMux.ExportTo(db, dict);
            }
            #endregion
        }
        #endregion
    }
}
