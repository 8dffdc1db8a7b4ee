using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Extensions.Common;
using NorleNo.Framework;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    internal abstract partial class CyAnalogDeviceModel
    {
        private delegate void CyDebugStateChangedDel(CyDebugStateEventArgs e);

        private delegate void CyEventRaiser(EventArgs e);

        private delegate T CyFFBDel<T>(string ffbType, int index);

        private delegate T CyPinDel<T>(string padNum);

        public enum CyRouteEditingTransactionType
        {
            EditingNet = 0,
            EditingMux = 1,
            EditingUltraNet = 2,
        }

        private delegate void CyUpdateModeDel(CyDebugStateEventArgs e);

        private delegate bool OneHopRunnerDelegate(string s);
    }

    internal class CyADVMuxInfo
    {
        private string m_name;
        private CyADVentMuxInfo m_info;

        public CyAMuxSide Side { get; private set; }

        public CyADVMuxInfo(string name, CyADVentMuxInfo info)
        {
            m_name = name;
            m_info = info;
            Side = info.Side;
            RtlName = info.RtlName;
            InstName = info.InstName;
        }

        public string Name
        {
            get { return m_name; }
        }

        public string RtlName { get; private set; }
        public string InstName { get; private set; }

        public int ArmCount
        {
            get { return m_info.ArmCount; }
        }

        public bool ArmsMutuallyExclusive
        {
            get { return m_info.IsAtMostOneSwitch; }
        }

        public string TypeAsString
        {
            get
            {
                // Single is tested before static, so a mux flagged as both reports "Single". A mux
                // with neither flag gives an empty string.
                if (m_info.IsSingleSwitching)
                {
                    return "Single";
                }
                
                if (m_info.IsStaticSwitching)
                {
                    return "Static";
                }

                return String.Empty;
            }
        }

        public string GetAttachedNetName(int armIndex)
        {
            CyADVentMuxArmInfo info = m_info.GetArmInfo(armIndex);
            return info.NetName;
        }

        public IEnumerable<CyADVentName> GetUsedRoute(int armIndex)
        {
            CyADVentMuxArmInfo info = m_info.GetArmInfo(armIndex);
            return info.PathUsed;
        }

        public IEnumerable<CyADVentName> GetActiveRoute(CyAnalogDeviceModel resModel, int armIndex)
        {
            // Whether an arm is active is decided by the model, not by this object, so the same
            // arm can give different results under different models.
            if (resModel.IsActive(Name, armIndex))
            {
                CyADVentMuxArmInfo info = m_info.GetArmInfo(armIndex);
                return info.PathUsed;
            }

            // An inactive arm yields an empty array rather than null, so callers can always
            // enumerate the result.
            return new CyADVentName[0];
        }

        public IEnumerable<string> GetUsedFsNames(CyAnalogDeviceModel model)
        {
            List<string> rtn = new List<string>();

            // Names are kept in first-seen order across arms, and duplicates are skipped. The
            // List.Contains check makes this quadratic in the number of names.
            for (int i = 0; i < ArmCount; ++i)
            {
                foreach (CyADVentName adv in GetUsedRoute(i))
                {
                    string fsNetName = model.AdvNameToUltraNetName(adv.Name);
                    if (!rtn.Contains(fsNetName))
                    {
                        rtn.Add(fsNetName);
                    }
                }
            }

            return rtn;
        }

        public bool IsConnectedTo(string fsName, out string sigName)
        {
            // A match on the mouth, or on any arm's net, maps to the same guts signal name.
            // sigName is null only when the method returns false.
            if (fsName == m_info.MouthName)
            {
                sigName = m_info.GutsName;
                return true;
            }

            for (int i = 0; i < m_info.ArmCount; ++i)
            {
                CyADVentMuxArmInfo armInfo = m_info.GetArmInfo(i);
                if (armInfo.NetName == fsName)
                {
                    sigName = m_info.GutsName;
                    return true;                    
                }
            }

            sigName = null;
            return false;
        }

        public bool Contains(String advName, out IEnumerable<int> armIndexes)
        {
            List<int> rtn = new List<int>();

            for (int i = 0; i < m_info.ArmCount; ++i)
            {
                CyADVentMuxArmInfo armInfo = m_info.GetArmInfo(i);
                // An arm is reported if the name lies anywhere on its path, so one name can return
                // several arms. The out list is empty, never null, when nothing matches.
                if (armInfo.IsOnPath(advName))
                {
                    rtn.Add(i);
                }
            }

            armIndexes = rtn;
            return rtn.Count > 0;
        }

        public string Arm(int i)
        {
            return m_info.GetArmInfo(i).NetName;
        }

        public string Mouth()
        {
            return m_info.MouthName;
        }

        public string Guts()
        {
            return m_info.GutsName;
        }

        public bool IsHardwareControl()
        {
            return m_info.IsHardwareControl;
        }

        /// <summary>The id of an arm of this mux (on the mux's side).</summary>
        public string GetArmId(int arm)
        {
            return GetArmId(arm, Side);
        }

        public static string GetArmId(int arm, CyAMuxSide side)
        {
            string rtn = arm.ToString();
            if (side != CyAMuxSide.NA)
            {
                // The side enum value is cast to a char. For example, arm 2 becomes "2, " followed
                // by that character. Sides of NA give just the arm number.
                rtn += ", " + ((char)side).ToString();
            }
            return rtn;
        }
    }

    internal class CyADVSwitchRegisterInfo
    {
        public readonly uint RegWidth; 

        public readonly string StatusName;
        public readonly uint StatusAddress;
        public readonly uint StatusMask;
        public readonly uint StatusCode;

        public readonly string SetName;
        public readonly uint SetAddress;
        public readonly uint SetCode;

        public readonly string UnsetName;
        public readonly uint UnsetAddress;
        public readonly uint UnsetCode;

        public readonly string HwName;
        public readonly uint HwAddress;
        public readonly uint HwCode;

        public readonly bool IsSimpleSwitch;

        /// <summary>
        /// Special ctor for simple static switches (status, set and unset use the same register)
        /// </summary>
        /// <param name="regWidth">Width of the register (controls size of codes and masks)</param>
        /// <param name="isSimpleSwitch">Does this represents a simple (i.e. not multi-arm mux) switch</param>
        public CyADVSwitchRegisterInfo(string name, uint address, uint setCode, uint mask, uint unsetCode, uint regWidth, bool isSimpleSwitch)
            : this(name, address, mask, setCode,
                   name, address, setCode,
                   name, address, unsetCode,
                   "Unknown", 0, 0, regWidth, isSimpleSwitch)
        {
        }

        public CyADVSwitchRegisterInfo(string name, uint address, uint mask, uint statusCode,
                                       string setName, uint setAddr, uint setCode, 
                                       string unsetName, uint unsetAddr, uint unsetCode, 
                                       string hwName, uint hwAddr, uint hwCode,
                                       uint regWidth, bool isSimpleSwitch)
        {
            StatusName = name;
            StatusAddress = address;
            StatusMask = mask;
            StatusCode = statusCode;

            SetName = setName;
            SetAddress = setAddr;
            SetCode = setCode;

            UnsetName = unsetName;
            UnsetAddress = unsetAddr;
            UnsetCode = unsetCode;

            HwName = hwName;
            HwAddress = hwAddr;
            HwCode = hwCode;

            RegWidth = regWidth;
            IsSimpleSwitch = isSimpleSwitch;
        }


        public bool AreSetAndUnsetTheSame
        {
            // Only the addresses are compared. Identical addresses with different codes still
            // count as the same.
            get { return SetAddress == UnsetAddress; }
        }

        public bool IsOn(uint registerValue)
        {
            // Only the masked bits are compared. For example, mask 0x3 and code 0x1 make a
            // register value of 0x5 read as on, since 0x5 & 0x3 = 0x1.
            return ((registerValue & StatusMask) == StatusCode);
        }

        internal byte[] GetStatusMaskByteArray()
        {
            // BitConverter gives 4 bytes for a uint, lowest byte first on little-endian machines.
            // The result keeps only the bytes the register is wide enough to hold.
            return PruneByteArray(BitConverter.GetBytes(StatusMask), RegWidth);
        }

        internal byte[] GetSetCodeByteArray()
        {
            return PruneByteArray(BitConverter.GetBytes(SetCode), RegWidth);
        }

        internal byte[] GetUnsetCodeByteArray()
        {
            return PruneByteArray(BitConverter.GetBytes(UnsetCode), RegWidth);
        }

        private static byte[] PruneByteArray(byte[] arr, uint width)
        {
            //prune from little endian (starting with LSB)
            uint widthBytes = width / 8; // keep in mind when checking result bits
            byte[] prunedArr = new byte[widthBytes];
            for (int i = 0; i < widthBytes; ++i)
            {
                prunedArr[i] = arr[i];
            }
            for (uint j = widthBytes; j < arr.Length; ++j)
            {
                // Any byte beyond the register width is expected to be zero. This is checked only
                // in debug builds; release builds drop such bytes silently.
                Debug.Assert(arr[j]==0);
            }

            return prunedArr;
        }
    }

    /// <summary>
    /// Provides a means to support an edit transaction.  This will
    /// include all routing nets, which includes fabric switches...
    /// </summary>
    internal class CyRouteEditTransaction
    {
        /// <summary>
        /// Route ids use -1 for a blocked vertex and 0 for an open one, so only positive values
        /// name actual routing progress; the checks below rely on "&gt; 0" meaning routed.
        /// </summary>
        private const short RouteBlockage = -1;
        private const short RouteOpen = 0;

        private readonly CyAdvRRGraph m_graph;
        private readonly string m_transactionNetName;
        private readonly CyAnalogDeviceModel.CyRouteEditingTransactionType m_transactionType;
        private readonly CyBitSet m_visited;
        private readonly int[] m_routeId;
        private readonly ISet<CyAdvRRVertex> m_route;
        private readonly ISet<CyAdvRRSwitch> m_routePossibleSwitches;
        private readonly List<CyAdvRRVertex> m_endPoints;
        private readonly CyDictionary<string, int> m_muxGroupUsage;
        private readonly CyADVMuxInfo m_mux;
        private readonly int m_muxArm; 

        private CyRouteEditTransaction(CyAdvRRGraph graph, string transactionNetName, CyADVMuxInfo mux, int muxArm,  CyAnalogDeviceModel.CyRouteEditingTransactionType transactionType)
        {
            m_graph = graph;

            m_transactionNetName = transactionNetName;
            m_transactionType = transactionType;

            m_mux = mux;
            m_muxArm = muxArm;

            // Both per-vertex tables are indexed by VertexId, so every vertex passed in must have
            // an id below the graph's VertexCount at construction time.
            m_visited = new CyBitSet(m_graph.VertexCount);
            m_routeId = new int[m_graph.VertexCount];
            
            m_routePossibleSwitches = new HashSet<CyAdvRRSwitch>();
            m_route = new HashSet<CyAdvRRVertex>();
            m_endPoints = new List<CyAdvRRVertex>();

            m_muxGroupUsage = new CyDictionary<string, int>();
        }


        internal static CyRouteEditTransaction NewNetRouteEdit(CyAdvRRGraph graph, string netName)
        {
            // Net edits have no mux, so the arm is set to RouteBlockage (-1) to stand for "no
            // arm".
            CyRouteEditTransaction t = 
                new CyRouteEditTransaction(graph, netName, null, RouteBlockage, CyAnalogDeviceModel.CyRouteEditingTransactionType.EditingNet);
            return t;
        }
        
        internal static CyRouteEditTransaction NewMuxRouteEdit(CyAdvRRGraph graph, CyADVMuxInfo muxInfo, int arm)
        {
            CyRouteEditTransaction t = 
                new CyRouteEditTransaction(graph, muxInfo.Name, muxInfo, arm, CyAnalogDeviceModel.CyRouteEditingTransactionType.EditingMux);
            return t;
        }

        internal static CyRouteEditTransaction NewUltraNetRouteEdit(CyAdvRRGraph graph, string ultraNetName)
        {
            // Like a net edit, this has no mux and no arm (-1); only the transaction type differs.
            CyRouteEditTransaction t = 
                new CyRouteEditTransaction(graph, ultraNetName, null, RouteBlockage, CyAnalogDeviceModel.CyRouteEditingTransactionType.EditingUltraNet);
            return t;
        }


        public string Name
        {
            get { return m_transactionNetName; }
        }

        internal CyADVMuxInfo MuxInfo 
        {
            get { return m_mux; }
        }

        public int RoutingMuxArm
        {
            get { return m_muxArm; }
        }

        public bool IsVisited(CyAdvRRVertex vertex)
        {
            return m_visited[vertex.VertexId];
        }

        public void SetIsVisited(CyAdvRRVertex vertex, bool value)
        {
            m_visited[vertex.VertexId] = value;
        }

        public void MarkVertexAsBlocked(CyAdvRRVertex vertex)
        {
            m_routeId[vertex.VertexId] = RouteBlockage;
        }

        public void MarkVertexAsOpen(CyAdvRRVertex vertex)
        {
            m_routeId[vertex.VertexId] = RouteOpen;
        }

        public int GetRouteId(CyAdvRRVertex vertex)
        {
            return m_routeId[vertex.VertexId];
        }

        public void SetRouteId(CyAdvRRVertex vertex, int value)
        {
            m_routeId[vertex.VertexId] = value;
        }

        public bool IsVertexBlocked(CyAdvRRVertex vertex)
        {
            return (m_routeId[vertex.VertexId] == RouteBlockage);
        }

        public bool IsVertexOpen(CyAdvRRVertex vertex)
        {
            return (m_routeId[vertex.VertexId] == RouteOpen);
        }

        public CyAnalogDeviceModel.CyRouteEditingTransactionType TransactionType
        {
            get { return m_transactionType; }
        }

        public int NumberOfEndpoints
        {
            get { return m_endPoints.Count; }
        }

        public IEnumerable<CyAdvRRVertex> Endpoints
        {
            // The read-only wrapper still views the same list, so AddEndpoint and ClearEndpoints
            // show through to earlier callers.
            get { return m_endPoints.AsReadOnly(); }
        }

        public void AddEndpoint(CyAdvRRVertex vertex)
        {
            m_endPoints.Add(vertex);
        }

        public void ClearEndpoints()
        {
            m_endPoints.Clear();
        }

        /// <summary>
        /// Gets the count of routing Muxs in a group starting from if this route has been visited
        /// </summary>
        /// <param name="sw">The switch</param>
        /// <returns>Count of routing Muxs in a group starting from if this route has been visited</returns>
        public int MuxGroupUsageCount(CyAdvRRSwitch sw)
        {
            // * A mux group is going to be unique to mux groups that allow only one port to be connected at a given point in time.
            // *
            // * Most groups will have two routing muxs with the same ids (for instance a fixed function block group
            // *  Case B, uses two analog muxs each of two arms with the same muxGroup id because we only want one, but
            // *  there could be other cases where this is not the case.
            // **

            if (!sw.IsInMuxGroup)
            {
                // Switches outside any mux group report -1 rather than 0. Callers that test "< 1"
                // therefore treat them the same as an unused group.
                return RouteBlockage;
            }

            return GetOrInitializeMuxGroupUsageCount(sw.MuxGroup);
        }

        /// <summary>
        /// Called when visiting a switch node and giving a mux arm permission to route.
        /// </summary>
        public int IncrementMuxGroupUsageForSwitch(CyAdvRRSwitch sw)
        {
            // * A mux group is going to be unique to mux groups that allow only one port to be connected at a given point in time.
            // *
            // * Most groups will have two routing muxs with the same ids (for instance a fixed function block group
            // *  Case B, uses two analog muxs each of two arms with the same muxGroup id because we only want one, but
            // *  there could be other cases where this is not the case.
            // *
            // *  So, when we increment, we first check to see if that other mux has had any usages.
            // * If it has no usages then it is free to use this route as it has not promised anything
            // *  to anyone.
            // **

            if (!sw.IsInMuxGroup)
            {
                return RouteBlockage;
            }

            // The first lookup for a group seeds the count from the switches already visited. The
            // increment then adds to that seed, so a group with one visited switch goes from 1 to
            // 2 here.
            int usageCount = GetOrInitializeMuxGroupUsageCount(sw.MuxGroup) + 1; //first increment

            m_muxGroupUsage[sw.MuxGroup] = usageCount; // implies re-increments

            return usageCount;
        }

        /// <summary>
        /// Called when backtracking on a switch that had been visited by a mux arm.
        /// </summary>
        public int DecrementMuxGroupUsageForSwitch(CyAdvRRSwitch sw)
        {
            if (!sw.IsInMuxGroup)
            {
                return RouteBlockage;
            }

            // This mirrors the increment. The seeded value is counted too, so backtracking must
            // pair with an earlier increment on the same group to return the count to its starting
            // value.
            int usageCount = GetOrInitializeMuxGroupUsageCount(sw.MuxGroup) - 1; //first decrement

            m_muxGroupUsage[sw.MuxGroup] = usageCount;

            return usageCount;
        }

        /// <summary>
        /// Adds a vertex to be part of the route (e.g. a wire that has been closed)...
        /// </summary>
        /// <param name="vertex"></param>
        /// <returns>true if the route has changed, false otherwise</returns>
        public bool AddToRoute(CyAdvRRVertex vertex)
        {
            // HashSet.Add returns false for a vertex already present, which is how a caller learns
            // the route did not change.
            return m_route.Add(vertex);
        }

        /// <summary>
        /// Removes a vertex from the route.
        /// </summary>
        /// <param name="vertex">vertex to remove</param>
        /// <returns>true if the route has changed, false otherwise</returns>
        public bool RemoveFromRoute(CyAdvRRVertex vertex)
        {
            return m_route.Remove(vertex);
        }

        public bool RouteContains(CyAdvRRVertex vertex)
        {
            return m_route.Contains(vertex);
        }

        public bool IsPossibleSwitch(CyAdvRRSwitch sw)
        {
            return m_routePossibleSwitches.Contains(sw);
        }

        /// <summary>
        /// Looks at all vertices to see if they can now become new possible switches.  
        /// This will run in O(E) time.
        /// </summary>
        public void UpdateRoutePossibleSwitches()
        {
            // The set is rebuilt from scratch on every call. A caller still enumerating
            // RoutePossibleSwitches when this runs would hit the HashSet's
            // modified-during-enumeration exception.
            m_routePossibleSwitches.Clear();
            foreach (CyAdvRRSwitch sw in m_graph.GetAllVertices<CyAdvRRSwitch>())
            {
                // A switch qualifies only if it already has a positive route id, is not yet
                // visited, and its group is unused (0) or it has no group (-1).
                if (GetRouteId(sw) > 0 && !IsVisited(sw) && MuxGroupUsageCount(sw) < 1)
                {
                    bool areNeighborsVisited = true;
                    foreach (CyAdvRRWire wire in sw.Neighbors)
                    {
                        // make sure it is not visited; Note Since neighbors are bidirectional and 
                        //  thus connected both directions, we have to check, ~and~ unvisited wires
                        //  do not count in this pond.
                        areNeighborsVisited &= ((!IsVisited(wire)) || (GetRouteId(wire) > 0));
                    }

                    if (areNeighborsVisited)
                    {
                        m_routePossibleSwitches.Add(sw);
                    }
                }
            }
        }

        public IEnumerable<CyAdvRRSwitch> RoutePossibleSwitches
        {
            get
            {
                // Iteration is lazy over the live set, so results reflect the most recent
                // UpdateRoutePossibleSwitches call made before enumeration starts.
                foreach (CyAdvRRSwitch sw in m_routePossibleSwitches)
                {
                    yield return sw;
                }
            }
        }

        private int GetOrInitializeMuxGroupUsageCount(string muxGroup)
        {
            if (String.IsNullOrEmpty(muxGroup))
            {
                // A null or empty group name yields -1 and is never cached.
                return RouteBlockage;
            }

            int usageCount;
            // The count is computed once per group and then cached. Later SetIsVisited calls do
            // not change it; only the increment and decrement methods move it afterwards.
            if (!m_muxGroupUsage.TryGetValue(muxGroup, out usageCount))
            {
                // when the group has no entry yet, count the switches of the group
                // that have already been visited
                foreach (CyAdvRRSwitch otherSw in m_graph.GetSwitchesForMuxGroup(muxGroup))
                {
                    if (m_visited[otherSw.VertexId])
                    {
                        ++usageCount;
                    }
                }

                m_muxGroupUsage.Add(muxGroup, usageCount);
            }

            return usageCount;
        }

        public void ClearRoute()
        {
            m_route.Clear();
        }

        public bool IsReRouteComplete()
        {
            //a mux has completed a valid route when every endpoint has the same
            //  value as the number of endpoints (easy way to count).
            foreach (CyAdvRRVertex endpoint in Endpoints)
            {
                // Each endpoint's route id must equal the endpoint count. For example, with 3
                // endpoints all three must hold id 3. With no endpoints at all, the route counts
                // as complete.
                if (GetRouteId(endpoint) != NumberOfEndpoints)
                {
                    return false;
                }
            }

            return true;
        }

        public IEnumerable<CyAdvRRVertex> GetRoute()
        {
            // This returns the live set, not a copy, so later AddToRoute, RemoveFromRoute or
            // ClearRoute calls show through to the caller.
            return m_route;
        }

    }
}
