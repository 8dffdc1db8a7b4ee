/*
 * Builds analog routing results from a set of routed nets. Create walks every net's static route
 * and records switch and wire nodes as named route entries. For mux nets it also collects each
 * arm's segments under a separate "AMuxNet::"-prefixed net name. Each name is mapped back to the
 * one net that first claimed it. The base class receives the routes, the name-to-net map, the
 * net-to-ultra-net map and the mux info. This class keeps the two maps between router node names
 * and locations and converts node names to the same naming form on lookup.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    [CyTypeMapper]
    [CySerializable]
    [Guid("47044129-F13E-48e5-9B87-7F2C613B66D0")]
    internal class CyPkAnalogResultsDB : CyAnalogRoutingResultsDB, ICyPkAnalogRoutingResultsDB
    {
        /// <summary>
        /// These map router node names to locations and back. The caller supplies them, and nothing
        /// here changes them.
        /// </summary>
        private readonly CyDictionary<string, CyPkLocation> m_nodeToLoc;
        private readonly CyDictionary<CyPkLocation, string> m_locToNode;

        protected CyPkAnalogResultsDB(CyArchiver ar)
            : base(ar)
        { }

        public CyPkAnalogResultsDB(CyDictionary<string, CyVector<CyADVentName>> routingInfo,
            CyDictionary<string, string> mapNameToNet, CyDictionary<string, string> mapNetToUltraNet,
            CyDictionary<string, CyADVentMuxInfo> muxInfo, CyDictionary<string, CyPkLocation> nodeToLoc,
            CyDictionary<CyPkLocation, string> locToNode)
            : base(routingInfo, mapNameToNet, mapNetToUltraNet, muxInfo)
        {
            m_nodeToLoc = nodeToLoc;
            m_locToNode = locToNode;
        }

        public static CyPkAnalogResultsDB Create(CyVector<CyPkADVNet> routing,
            CyDictionary<string, CyPkLocation> nodeToLoc, CyDictionary<CyPkLocation, string> locToNode,
            CyDictionary<string, string> mapNetToUltraNet)
        {
            // The three dictionaries start empty and are filled in place by GatherRoutesAndMuxes.
            CyDictionary<string, CyVector<CyADVentName>> routingInfo = new CyDictionary<string, CyVector<CyADVentName>>();
            CyDictionary<string, string> mapNameToNet  = new CyDictionary<string, string>();
            CyDictionary<string, CyADVentMuxInfo> muxInfo = new CyDictionary<string, CyADVentMuxInfo>();

            GatherRoutesAndMuxes(routing, muxInfo, routingInfo, mapNameToNet);

            return new CyPkAnalogResultsDB(routingInfo, mapNameToNet, mapNetToUltraNet, muxInfo, nodeToLoc, locToNode);
        }

        private static void GatherRoutesAndMuxes(IEnumerable<CyPkADVNet> routing,
            CyDictionary<string, CyADVentMuxInfo> muxInfo, CyDictionary<string, CyVector<CyADVentName>> routingInfo,
            CyDictionary<string, string> mapNameToNet)
        {
            foreach (CyPkADVNet route in routing)
            {
                CyVector<CyADVentName> names;
                // Nets that share a name append to the same vector.
                if (!routingInfo.TryGetValue(route.Name, out names))
                {
                    names = new CyVector<CyADVentName>();
                    routingInfo.Add(route.Name, names);
                }

                foreach (var node in route.StaticRoute)
                {
                    // Nodes other than switches and wires give null and are skipped.
                    CyADVentName advName = GetADVName(node);
                    // The first net to claim a converted name keeps it. Later nets that pass
                    // through the same node do not list it in their own route.
                    if (advName != null && !mapNameToNet.ContainsKey(advName.Name))
                    {
                        names.Add(advName);
                        mapNameToNet[advName.Name] = route.Name;
                    }
                }

                var muxNet = route as CyPkADVMuxNet;
                if (muxNet != null)
                {
                    // Mux information is keyed by mux name.
                    muxInfo.Add(muxNet.MuxName, new CyADVentMuxInfo(muxNet));

                    // The arms are stored under a separate guts name, so they stay apart from the
                    // mux net's own static route.
                    string muxGutsName = GetMuxGutsName(muxNet.MuxName);
                    if (!routingInfo.TryGetValue(muxGutsName, out names))
                    {
                        names = new CyVector<CyADVentName>();
                        routingInfo.Add(muxGutsName, names);
                    }

                    foreach (var arm in muxNet.MuxedRoute)
                    {
                        foreach (var segment in arm)
                        {
                            CyADVentName advName = GetADVName(segment);
                            if (advName != null && !mapNameToNet.ContainsKey(advName.Name))
                            {
                                names.Add(advName);
                                // Add is safe here because the ContainsKey check above excludes
                                // duplicates.
                                mapNameToNet.Add(advName.Name, muxGutsName);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// "GPIO P1[2]" becomes "GPIO_P1_2". For a "Pin" name, the character at index 4 becomes the
        /// port and the one at index 3 the pin, so "Pin23" becomes "GPIO_P3_2". Names shorter than
        /// five characters there throw. Any other name has its dots replaced by underscores.
        /// </summary>
        public static string ConvertName(string name)
        {
            return name.StartsWith("GPIO")
                    ? name.Replace(" ", "_").Replace("[", "_").Replace("]", "")
                    : name.StartsWith("Pin")
                        ? "GPIO_P" + name.Substring(4, 1) + "_" + name.Substring(3, 1)
                        : name.Replace('.', '_');
        }

        public static string GetMuxGutsName(string muxName)
        {
            return "AMuxNet::" + muxName;
        }

        /// <summary>
        /// Only SWITCH and WIRE nodes produce a name, typed to match. Every other node type returns
        /// null.
        /// </summary>
        public static CyADVentName GetADVName(CyPkADVNode node)
        {
            CyADVentNameType type;
            switch (node.Type)
            {
                case CyPkRtrNodeType.SWITCH:
                    type = CyADVentNameType.Switch;
                    break;
                case CyPkRtrNodeType.WIRE:
                    type = CyADVentNameType.Wire;
                    break;
                default:
                    return null;
            }
            return new CyADVentName(ConvertName(node.Name), type);
        }

        /// <summary>
        /// Returns null when the node name is unknown.
        /// </summary>
        public CyPkLocation NodeToLocation(string rrgName)
        {
            CyPkLocation loc;
            m_nodeToLoc.TryGetValue(rrgName, out loc);
            return loc;
        }

        /// <summary>
        /// The stored node name is converted with ConvertName, so it matches the names used in the
        /// routes. An unknown location returns null.
        /// </summary>
        public string LocationToAdventName(CyPkLocation location)
        {
            string node;
            m_locToNode.TryGetValue(location, out node);
            if (node != null)
            {
                node = ConvertName(node);
            }
            return node;
        }
    }
}
