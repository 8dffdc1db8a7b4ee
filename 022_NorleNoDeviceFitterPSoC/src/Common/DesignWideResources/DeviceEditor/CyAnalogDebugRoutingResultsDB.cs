/*
 * Builds a read-only analog routing results database from the live state of switch registers read
 * through a debugger. InitDB merges the switches' register addresses into ranges (GetAddrMap) and
 * starts one asynchronous read per range. Each successful read goes through _finishInit, which
 * sorts the switches into unknown, DSI-controlled, closed or open. It then groups the closed ones
 * into nets (GenerateWires) and merges them into m_routes. The caller's callback runs once every
 * read has completed, whether it failed or not. The query members answer from the dictionaries
 * filled here and pass mux and location metadata through to the design-time results; the editing
 * members throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Framework;
using CyReadFailedForm = NorleNo.Device.FitterPSoC.pft;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    /// <summary>
    /// Subclasses supply the device-specific rules: DSI control detection, unknown status
    /// detection, opamp handling and any extra register ranges to read.
    /// </summary>
    internal abstract class CyAnalogDebugRoutingResultsDB : ICyAnalogRoutingResultsDB, ICyAnalogDebugRoutingResultDB
    {
        #region Members

        /// <summary>
        /// Maps a net name, either a design ultra net name or a generated "_unknown_net__N" name,
        /// to the wires and switches seen connected on the hardware.
        /// </summary>
        private Dictionary<string, HashSet<CyADVentName>> m_routes = new Dictionary<string, HashSet<CyADVentName>>();
        /// <summary>
        /// Maps each wire or switch name found in a generated route to the key it was grouped under
        /// in m_routes.
        /// </summary>
        protected Dictionary<String, String> m_advNameToNetName = new Dictionary<String, String>();
        
        /// <summary>
        /// Filled from the design results in GenerateWires: each sub-net name points to its ultra
        /// net, and each ultra net lists its sub-nets.
        /// </summary>
        protected readonly Dictionary<String, String> m_netNameToUltraNetName = new Dictionary<String, String>();
        protected readonly Dictionary<String, IEnumerable<String>> m_ultraNetNameToNetNames = new Dictionary<String, IEnumerable<String>>();
        /// <summary>
        /// Switches whose hardware state could not be determined: SetCode 0, or DSI-controlled with
        /// a status that IsStatusUnknown reports as unknown.
        /// </summary>
        private readonly HashSet<String> m_unknownStateSwitches = new HashSet<String>();
        
        /// <summary> Stores the active switch names after the routes are created. The preroute
        /// electrical port doesn't have this information until after the routes are generted. </summary>
        protected readonly HashSet<String> m_enabledSwitches = new HashSet<String>();
        protected readonly HashSet<String> m_dsiControlledSwitches = new HashSet<String>();
        /// <summary>
        /// Design-time routing results, used for net names, ultra net lookups and mux metadata.
        /// </summary>
        protected readonly ICyAnalogRoutingResultsDB m_designResults;
        /// <summary>
        /// Counter for generated unknown net names; reset by InitDB so names stay unique across all
        /// reads of one initialization.
        /// </summary>
        protected int m_nextUnknownNetNum;

        #endregion

        #region Constructors

        /// <summary>
        /// Keeps the design results; the routing dictionaries stay empty until InitDB's reads
        /// complete.
        /// </summary>
        protected CyAnalogDebugRoutingResultsDB(ICyAnalogRoutingResultsDB designResults)
        {
            m_designResults = designResults;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Empty hook that subclasses may override.
        /// </summary>
        public virtual void PostDeserializeFixup()
        {
            
        }

        /// <summary>
        /// Generates possible wires from the given closed switches data.
        /// </summary>
        public void InitDB(ICyDebuggerProvider debuggerProvider, CyBlockRegMap regMap, List<CySwitchData> switches,
                           CyPkDesignMapped mappedDesign, MethodInvoker callback)
        {
            // Each entry is an inclusive (start, end) address range, so the read length below is
            // end - start + 1.
            IList<Tuple<uint, uint>> addrMapping = GetAddrMap(switches, regMap);

            int expectCount = addrMapping.Count;
            int count = 0;
            int errorDisplayed = 0;
            m_nextUnknownNetNum = 0;
            foreach (Tuple<uint, uint> tuple in addrMapping)
            {
                debuggerProvider.ReadMemory(tuple.Item1, tuple.Item2 - tuple.Item1 + 1, (err, address, data) =>
                                                                       {
                                                                           if (err.IsNotOk)
                                                                           {
                                                                               // Reads can complete concurrently, so Interlocked
                                                                               // lets only the first failed read show the error
                                                                               // dialog.
                                                                               int orig = Interlocked.Exchange(ref errorDisplayed, 1);
                                                                               if (orig == 0)
                                                                               {
                                                                                   CyReadFailedForm.ReadFailed(
                                                                                       CyApp.CurrentMsgMgr,
                                                                                       address.ToString("x"),
                                                                                       err.Message);
                                                                               }
                                                                           }
                                                                           else
                                                                           {
                                                                               // The results from each successful range are merged
                                                                               // into m_routes, so the routes are built up one read
                                                                               // at a time.
                                                                               _finishInit(switches, m_designResults,
                                                                                           mappedDesign, regMap,
                                                                                           address, data);
                                                                           }
                                                                           // Failed reads are counted too, so the callback
                                                                           // still runs once after the last outstanding read
                                                                           // has completed.
                                                                           int nowCount = Interlocked.Increment(ref count);
                                                                           if (nowCount == expectCount)
                                                                           {
                                                                               callback();
                                                                           }
                                                                       });
            }
        }

        /// <summary>
        /// Runs once per completed read, and each call checks every switch against that read's
        /// data. Switches whose status register falls outside the range are skipped by the length
        /// test, unless SetCode or DSI control decides them first. The first matching rule wins,
        /// and only switches added to the local closed set reach wire generation.
        /// </summary>
        protected virtual void _finishInit(List<CySwitchData> switches, ICyAnalogRoutingResultsDB designResults,
            CyPkDesignMapped mappedDesign, CyBlockRegMap regMap, uint address, byte[] data)
        {
            HashSet<CySwitchData> os = new HashSet<CySwitchData>();
            foreach (CySwitchData info in switches)
            {
                // If the pre-route db sets the control to gnd, we can't tell
                // what the switch is.
                if (info.RegInfo.SetCode == 0)
                {
                    m_unknownStateSwitches.Add(info.AdvName);
                }
                else if (IsDSIControlled(info, data, address, designResults, mappedDesign, regMap))
                {
                    m_dsiControlledSwitches.Add(info.AdvName);
                    // A DSI-controlled switch with unknown status is counted as enabled, so its
                    // possible connections appear in the routes while it is still reported as
                    // unknown.
                    if (IsStatusUnknown(info, data, address))
                    {
                        m_unknownStateSwitches.Add(info.AdvName);
                        m_enabledSwitches.Add(info.AdvName);
                        os.Add(info);
                    }
                }
                else if (data.Length > info.RegInfo.StatusAddress - address)
                {
                    uint fvalue = ReadRegisterValue(info, address, data);
                    if (info.RegInfo.IsOn(fvalue))
                    {
                        os.Add(info);
                        m_enabledSwitches.Add(info.AdvName);
                    }
                }
            }
            GenerateWiresAndVerify(designResults, mappedDesign, os);
        }

        /// <summary>
        /// The first call takes the new routes as they are. Later calls union each net's element
        /// set into the existing entry or add new nets, so routes found in several reads
        /// accumulate.
        /// </summary>
        private void GenerateWiresAndVerify(ICyAnalogRoutingResultsDB designResults, CyPkDesignMapped mappedDesign, IEnumerable<CySwitchData> closedSwitches)
        {
            Dictionary<String, HashSet<CyADVentName>> newRoutes = GenerateWires(designResults, closedSwitches, mappedDesign);
            if (m_routes.Count == 0)
            {
                m_routes = newRoutes;
                return;
            }

            // We have already initialized it and are trying to figure out if any additional muxes that we could not determine
            // the value of are actually enabled
            foreach (var kvp in newRoutes)
            {
                if (m_routes.ContainsKey(kvp.Key))
                {
                    var wires = m_routes[kvp.Key];
                    wires.UnionWith(kvp.Value);
                }
                else
                {
                    m_routes.Add(kvp.Key, kvp.Value);
                }
            }
        }

        /// <summary>
        /// Called on the raw switch-grouped wires before they are renamed to design net names;
        /// implementations may change the dictionary in place.
        /// </summary>
        protected abstract void SpecialHandleOpamps(CyPkDesignMapped mappedDesign, Dictionary<string, HashSet<CyADVentName>> routes);

        protected abstract bool IsDSIControlled(CySwitchData info, byte[] data, uint start,
                                                ICyAnalogRoutingResultsDB designResults,
                                                CyPkDesignMapped mappedDesign, CyBlockRegMap regMap);
        
        /// <summary>
        /// Assembles the status register least-significant byte first, starting at its offset
        /// within data. For example, a 16-bit register at 0x101 read from a range starting at
        /// 0x100, with data bytes 0x34 and 0x12 at offsets 1 and 2, gives 0x34 + (0x12 &lt;&lt; 8)
        /// = 0x1234. Bytes past the end of data count as zero.
        /// </summary>
        protected uint ReadRegisterValue(CySwitchData info, uint address, byte[] data)
        {
            // magic to make this byte order independent
            uint regSize = info.RegInfo.RegWidth / 8;
            uint regData = 0;
            for (int i = 0; i < regSize; ++i)
            {
                long offset = info.RegInfo.StatusAddress - address + i;
                if (data.Length > offset)
                {
                    regData += (uint) (data[offset] << (8*i));
                }
            }
            return regData;
        }

        // The net number that is output from this function should match the order in which the nets are
        // declared in the CY_WIRE_ARRAYs in the code that is generated by the fitter
        private Dictionary<String, HashSet<CyADVentName>> GenerateWires(ICyAnalogRoutingResultsDB designResults, 
            IEnumerable<CySwitchData> closedSwitches, CyPkDesignMapped mappedDesign)
        {
            // Raw grouping under generated unknown net names; the loop below moves each element
            // under the design's ultra net name when it has one.
            Dictionary<String, HashSet<CyADVentName>> ws = CreateWiresFromSwitches(closedSwitches);
            Dictionary<String, HashSet<CyADVentName>> goodWs = new Dictionary<String, HashSet<CyADVentName>>();

            // Process the routing that the muxes look like they should be connected irrespective of
            // of how they are actually connected.
            SpecialHandleOpamps(mappedDesign, ws);

            // propertly order our wires such that they are the same order as the wires are when the user
            // runs a CY_CONFIGURE_* macro
            foreach (var kvp in ws)
            {
                string tempName = kvp.Key;
                var routes = kvp.Value;
                foreach (CyADVentName advvx in routes)
                {
                    // Elements in one raw group can end up under different keys here, because each
                    // element is looked up on its own and only falls back to the group's temporary
                    // name when the design knows no ultra net for it.
                    string actualNetName = designResults.GetUltraNetName(advvx.Name);
                    actualNetName = string.IsNullOrEmpty(actualNetName) ? tempName : actualNetName;
                    goodWs.AddToList(actualNetName, advvx);
                }
            }

            // Records the design's net and ultra net relationships so the interface lookups below
            // can translate between them.
            foreach (string netName in designResults.NetNames)
            {
                if (!ws.ContainsKey(netName))
                {
                    ws.Add(netName, new HashSet<CyADVentName>());
                }

                IEnumerable<string> nets = designResults.GetNetsFromUltraNet(netName);
                m_ultraNetNameToNetNames[netName] = nets;
                foreach (string net in nets)
                {
                    m_netNameToUltraNetName[net] = netName;
                }
            }


            foreach (var kvp in goodWs)
            {
                string tempName = kvp.Key;
                var routes = kvp.Value;
                foreach (CyADVentName advvx in routes)
                {
                    // The recorded name is the final key, the design ultra net or the unknown
                    // name, so IsUsed and GetNetName reflect only elements in the generated
                    // routes.
                    m_advNameToNetName[advvx.Name] = tempName;
                }
            }

            return goodWs;
        }

        /// <summary>
        /// Groups closed switches into nets by shared wires. A switch joins the net of the first of
        /// its wires already assigned; otherwise it starts a new unknown net. For example, switch
        /// S1 on wires a and b creates _unknown_net__0 = {a, b, S1}. S2 on wires b and c then finds
        /// b and adds c and S2 to _unknown_net__0. The result depends on the order of the switches.
        /// </summary>
        private Dictionary<String, HashSet<CyADVentName>> CreateWiresFromSwitches(
            IEnumerable<CySwitchData> closedSwitches)
        {
            Dictionary<String, HashSet<CyADVentName>> ws = new Dictionary<String, HashSet<CyADVentName>>();
            Dictionary<string, string> wireToNetMap = new Dictionary<string, string>();

            foreach (CySwitchData info in closedSwitches)
            {
                bool matched = false;
                foreach (string wireName in info.ConnectedWireAdvNames)
                {
                    // We have previously processed this wire
                    if (wireToNetMap.ContainsKey(wireName))
                    {
                        string tempWireName = wireToNetMap[wireName];
                        foreach (string switchWireName in info.ConnectedWireAdvNames)
                        {
                            // Every wire of this switch is remapped to the matched net, so later
                            // switches touching any of them join it as well.
                            wireToNetMap[switchWireName] = tempWireName;
                            var wire = new CyADVentName(switchWireName, CyADVentNameType.Wire);
                            ws[tempWireName].Add(wire);
                        }
                        wireToNetMap[info.AdvName] = tempWireName;
                        CyADVentName sw = new CyADVentName(info.AdvName, CyADVentNameType.Switch);
                        ws[tempWireName].Add(sw);
                        matched = true;
                    }

                    if (matched)
                    {
                        break;
                    }
                }


                if (!matched)
                {
                    // Uses the shared counter rather than a local one, so names from different
                    // reads in one InitDB do not collide when GenerateWiresAndVerify merges them
                    // by key.
                    string tempWireName = GenerateUnknownWireName(m_nextUnknownNetNum);
                    m_nextUnknownNetNum++;

                    // this is the first switch that has been associated with this net name
                    HashSet<CyADVentName> temp = new HashSet<CyADVentName>();
                    foreach (String switchWireName in info.ConnectedWireAdvNames)
                    {
                        wireToNetMap[switchWireName] = tempWireName;
                        temp.Add(new CyADVentName(switchWireName, CyADVentNameType.Wire));
                    }
                    wireToNetMap[info.AdvName] = tempWireName;
                    temp.Add(new CyADVentName(info.AdvName, CyADVentNameType.Switch));
                    ws.Add(tempWireName, temp);
                }
            }
            return ws;
        }

        /// <summary>
        /// For example, netNum 3 gives "_unknown_net__3".
        /// </summary>
        protected static String GenerateUnknownWireName(int netNum)
        {
            return "_unknown_net__" + netNum;
        }

        /// <summary>
        /// True only for a pin switch whose IO box carries a cell that reports itself valid for
        /// analog place and route; false for non-pin switches, for an empty IO, or when the carried
        /// object is not that helper type.
        /// </summary>
        protected static bool IsAnalog(CySwitchData info, CyPkDesignMapped mappedDesign)
        {
            if (info.IsPinSwitch)
            {
                CyPkIOPort port = mappedDesign.Chip.GetPortAt(mappedDesign.Chip.GetInternalPortId(info.PinPort));
                CyPkIOBox io = port.GetIo(info.PinIndex);
                ICyPkCellDevViewerHelper device = io == null ? null : io.Carrying as ICyPkCellDevViewerHelper;
                if (device != null)
                {
                    return device.IsValidForAnalogPlaceAndRoute;
                }
            }
            return false;
        }

        /// <summary>
        /// Only consulted for switches that IsDSIControlled has already accepted.
        /// </summary>
        protected abstract bool IsStatusUnknown(CySwitchData switchInfo, byte[] data, uint address);

        /// <summary>
        /// Returns true for any name never marked unknown, including names this database has never
        /// seen.
        /// </summary>
        public bool IsSwitchStateKnown(string advName)
        {
            return !m_unknownStateSwitches.Contains(advName);
        }

        public bool IsSwitchDSIControlled(string advName)
        {
            return m_dsiControlledSwitches.Contains(advName);
        }

        /// <summary>
        /// Names with no recorded ultra net map to themselves.
        /// </summary>
        string ICyAnalogRoutingResultsDB.GetUltraNetNameFromNet(string netName)
        {
            if (m_netNameToUltraNetName.ContainsKey(netName))
            {
                return m_netNameToUltraNetName[netName];
            }
            return netName;
        }

        /// <summary>
        /// An unknown ultra net is treated as a net with itself as its only member.
        /// </summary>
        IEnumerable<string> ICyAnalogRoutingResultsDB.GetNetsFromUltraNet(string ultraNet)
        {
            if (m_ultraNetNameToNetNames.ContainsKey(ultraNet))
            {
                return m_ultraNetNameToNetNames[ultraNet];
            }
            return new[] { ultraNet };
        }

        /// <summary>
        /// An element counts as used only if it appears in a route generated from the hardware
        /// reads.
        /// </summary>
        bool ICyAnalogRoutingResultsDB.IsUsed(string advName)
        {
            return m_advNameToNetName.ContainsKey(advName);
        }

        bool ICyAnalogRoutingResultsDB.NetHasSubNets(string netName)
        {
            return m_netNameToUltraNetName.ContainsKey(netName);
        }

        string ICyAnalogRoutingResultsDB.GetNetName(string advName)
        {
            if (m_advNameToNetName.ContainsKey(advName))
            {
                return m_advNameToNetName[advName];
            }
            return null;
        }

        string ICyAnalogRoutingResultsDB.GetUltraNetName(string advName)
        {
            if (m_advNameToNetName.ContainsKey(advName))
            {
                string netName = m_advNameToNetName[advName];
                if (m_netNameToUltraNetName.ContainsKey(netName))
                {
                    return m_netNameToUltraNetName[netName];
                }
                return netName;
            }
            return null;
        }

        /// <summary>
        /// Nets with no observed route return an empty sequence instead of null.
        /// </summary>
        IEnumerable<CyADVentName> ICyAnalogRoutingResultsDB.GetRouteUsed(string netName)
        {
            HashSet<CyADVentName> vNames;
            if (!m_routes.TryGetValue(netName, out vNames))
            {
                return new CyADVentName[0];
            }
            return vNames;
        }

        bool ICyAnalogRoutingResultsDB.IsRouted(string netName)
        {
            return m_routes.ContainsKey(netName);
        }

        /// <summary>
        /// Includes the generated unknown nets as well as design nets that have observed routes.
        /// </summary>
        public IEnumerable<string> NetNames
        {
            get { return m_routes.Keys; }
        }

        IEnumerable<string> ICyAnalogRoutingResultsDB.MuxNames
        {
            get { return m_designResults.MuxNames; }
        }

        protected ICyAnalogRoutingResultsDB DesignResults { get { return m_designResults; } }

        /// <summary>
        /// Wraps the design's mux info with the elements observed on hardware under the mux guts
        /// name, or with none if nothing was observed there; returns null when the design does not
        /// know the signal.
        /// </summary>
        CyADVentMuxInfo ICyAnalogRoutingResultsDB.GetMuxInfoFromSignalName(string muxGuts, out string muxName)
        {
            CyADVentMuxInfo muxInfo = m_designResults.GetMuxInfoFromSignalName(muxGuts, out muxName);
            if (muxInfo != null)
            {
                HashSet<CyADVentName> vNames;
                if (!m_routes.TryGetValue(muxInfo.GutsName, out vNames))
                {
                    return new CyADVentMuxInfo(muxInfo, new CyADVentName[0]);
                }
                return new CyADVentMuxInfo(muxInfo, vNames);
            }
            return null;
        }

        public CyADVentMuxInfo GetMuxInfo(string muxName)
        {
            CyADVentMuxInfo muxInfo = m_designResults.GetMuxInfo(muxName);
            if (muxInfo != null)
            {
                HashSet<CyADVentName> vNames;
                if (!m_routes.TryGetValue(muxInfo.GutsName, out vNames))
                {
                    return new CyADVentMuxInfo(muxInfo, new CyADVentName[0]);
                }
                return new CyADVentMuxInfo(muxInfo, vNames);
            }
            return null;
        }

        public IEnumerable<KeyValuePair<string, CyADVentMuxInfo>> GetAllMuxInfo(string rtlName)
        {
            return m_designResults.GetAllMuxInfo(rtlName);
        }

        public CyPkFFBLocation[] GetValidAnalogFFBLocations(CyPkFFBLocation.FFBType ffbType)
        {
            return m_designResults.GetValidAnalogFFBLocations(ffbType);
        }

        /// <summary>
        /// An arm is yielded when every switch on its design path is used in the hardware routes.
        /// Wires on the path are not checked, so an arm whose path has no switches is always
        /// yielded. Evaluation is lazy and reads the current routes when enumerated.
        /// </summary>
        IEnumerable<int> ICyAnalogRoutingResultsDB.GetActiveMuxArms(string muxName)
        {
            CyADVentMuxInfo info = m_designResults.GetMuxInfo(muxName);
            if (info != null)
            {
                for (int i = 0; i < info.ArmCount; i++)
                {
                    CyADVentMuxArmInfo arm = info.GetArmInfo(i);
                    bool usedArm = true;
                    foreach (CyADVentName advName in arm.PathUsed)
                    {
                        if (advName.Type == CyADVentNameType.Switch && !((ICyAnalogRoutingResultsDB)this).IsUsed(advName.Name))
                        {
                            usedArm = false;
                            break;
                        }
                    }
                    if (usedArm)
                    {
                        yield return i;
                    }
                }
            }
        }

        /// <summary>
        /// This database only reflects hardware state read back, so all four route-editing
        /// operations throw.
        /// </summary>
        void ICyAnalogRoutingResultsDB.RipUpRoute(string netName)
        {
            throw new NotSupportedException();
        }

        void ICyAnalogRoutingResultsDB.AddRoute(string netName, CyVector<CyADVentName> newRoute)
        {
            throw new NotSupportedException();
        }

        void ICyAnalogRoutingResultsDB.ReplaceMuxArm(string muxName, int arm, CyVector<CyADVentName> newRoute)
        {
            throw new NotSupportedException();
        }

        void ICyAnalogRoutingResultsDB.RipUpMux(string netName)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Input tuples are (start address, byte count); output tuples are inclusive (start, end)
        /// ranges with adjacent or overlapping regions merged. For example, (0x100, 1), (0x101, 2)
        /// and (0x200, 1) sort to the same order. 0x100's end + 1 equals 0x101, so the first two
        /// join. 0x102 + 1 &lt; 0x200 closes (0x100, 0x102), and the tail gives (0x200, 0x200).
        /// </summary>
        protected virtual IList<Tuple<uint, uint>> GetAddrMap(IEnumerable<CySwitchData> switches, CyBlockRegMap regMap)
        {
            // Determine the union of all the individual configs
            List<Tuple<uint, uint>> unsortedTuples = new List<Tuple<uint, uint>>();

            foreach (CySwitchData info in switches)
            {
                Tuple<uint, uint> tuple = Tuple.Create(info.RegInfo.StatusAddress, info.RegInfo.RegWidth / 8);
                unsortedTuples.Add(tuple);
                unsortedTuples.AddRange(GetAdditionalAddresses(info, regMap));
            }
            // Sort regions of config memory
            unsortedTuples.Sort((a, b) => a.Item1.CompareTo(b.Item1));

            // Attempt to minimize the number of native calls that are needed so take 
            // advantage of possibly consquetive reads
            List<Tuple<uint, uint>> resultTuples = new List<Tuple<uint, uint>>();

            int startIndex = 0;
            while (startIndex < unsortedTuples.Count)
            {
                for (int i = startIndex; i + 1 < unsortedTuples.Count; i++)
                {
                    Tuple<uint, uint> tuple = unsortedTuples[i];
                    Tuple<uint, uint> nextTuple = unsortedTuples[i + 1];
                    uint endAddress = tuple.Item1 + tuple.Item2 - 1;
                    // A gap of at least one byte ends the current run; contiguous regions keep
                    // extending it so they are read in one call.
                    if (endAddress + 1 < nextTuple.Item1)
                    {
                        Tuple<uint, uint> resultTuple = Tuple.Create(unsortedTuples[startIndex].Item1, endAddress);
                        resultTuples.Add(resultTuple);
                        startIndex = i + 1;
                    }
                }
                int lastIndex = unsortedTuples.Count - 1;
                if (startIndex <= lastIndex)
                {
                    // The final run always ends at the last sorted tuple's end, and the loop ends
                    // here after it is added.
                    resultTuples.Add(Tuple.Create(unsortedTuples[startIndex].Item1, unsortedTuples[lastIndex].Item1 + unsortedTuples[lastIndex].Item2 - 1));
                    break;
                }
            }
            return resultTuples;
        }

        /// <summary>
        /// By default no extra ranges are read; overrides return (start address, byte count) pairs
        /// in the same form as the status register tuples.
        /// </summary>
        protected virtual IEnumerable<Tuple<uint, uint>> GetAdditionalAddresses(CySwitchData info, CyBlockRegMap regMap)
        {
            yield break;
        }

        #endregion
    }
}
