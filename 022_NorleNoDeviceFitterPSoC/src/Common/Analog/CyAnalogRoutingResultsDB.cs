/*
 * Keeps the analog router's results as three linked maps: each net's list of route items, each
 * item name's owning net, and each net's ultranet, plus a table of mux descriptions keyed by mux
 * name. Routing edits keep the maps in step: AddRoute first rips up the net's old route so stale
 * item ownership is cleared before the new items are claimed, and mux edits update both the arm
 * paths held in CyADVentMuxInfo and the route stored under the mux's guts net. Ultranets tie these
 * together, since ripping up a sub-net also rips up its ultranet and adding an ultranet's route
 * merges in its sub-nets' items.
 */
using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using System.Runtime.InteropServices;
using System.IO;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    [CyTypeMapper]
    [Guid("F67F1302-F013-4187-8709-E06328647CDC")]
    [CySerializable]
    abstract class CyAnalogRoutingResultsDB : ICyAnalogRoutingResultsDB
    {
        protected CyAnalogRoutingResultsDB(CyArchiver ar)
        {
            // Only the net-to-ultranet map is created here; the other maps and VERSION are not
            // assigned in this constructor.
            CyDebug.SuppressUnused(ar);

            m_mapNetToUltraNet      = new CyDictionary<string, string>();
        }

        internal CyAnalogRoutingResultsDB(CyDictionary<string, CyVector<CyADVentName>> routingInfo, 
                                          CyDictionary<string, string> mapNameToNet,
                                          CyDictionary<string, string> mapNetToUltraNet,
                                          CyDictionary<string, CyADVentMuxInfo> muxInfo)
        {
            // The dictionaries are kept by reference, so later edits through this object also
            // change the caller's instances.
            m_routingInfo           = routingInfo;
            m_mapNameToNet          = mapNameToNet;
            m_mapNetToUltraNet      = mapNetToUltraNet;
            m_muxInfo               = muxInfo;

            VERSION = 1;
        }

        public IEnumerable<string> NetNames { get { return m_routingInfo.Keys; } }

        public bool IsSwitchStateKnown(string advName)
        {
            return true;
        }

        public bool IsSwitchDSIControlled(string advName)
        {
            // Old results DB doesn't know about DSI controls.
            return false;
        }

        public bool IsUsed(string advName)
        {
            // An item counts as used exactly while it has an owning net in the name map, whether
            // or not it still appears in some route list.
            return m_mapNameToNet.ContainsKey(advName);
        }

        public void Release(string advName)
        {
            if (m_mapNameToNet.ContainsKey(advName))
            {
                // Only ownership is dropped; any route list that holds the item is left unchanged.
                m_mapNameToNet.Remove(advName);
            }
        }

        public void RipUpRoute(string netName)
        {
            if (m_routingInfo.ContainsKey(netName))
            {
                CyVector<CyADVentName> items = m_routingInfo[netName];
                foreach (CyADVentName item in items)
                {
                    // An item is released only if this net owns it, so items another net has since
                    // claimed keep their owner.
                    if (m_mapNameToNet.ContainsKey(item.Name) && (m_mapNameToNet[item.Name] == netName))
                    {
                        m_mapNameToNet.Remove(item.Name);
                    }
                }
                // The net keeps an empty entry rather than being removed, so NetNames still lists
                // it but IsRouted reports false.
                m_routingInfo[netName] = new CyVector<CyADVentName>();
            }

            // If this is an UltraNet, then we need to also release all of the nets
            // that are in the ultranet.
            string ultraNetName = GetUltraNetNameFromNet(netName);
            // GetUltraNetNameFromNet returns the name itself when it has no ultranet, which ends
            // the recursion; for net "a" in ultranet "u", the call rips up "a", then "u", then
            // stops because "u" maps to itself.
            if (ultraNetName != netName)
            {
                RipUpRoute(ultraNetName);
            }
        }

        public void AddRoute(string netName, CyVector<CyADVentName> newRoute)
        {
            RipUpRoute(netName);

            // Remove any item that is a block.
            CyVector<CyADVentName> routeUsed = new CyVector<CyADVentName>();
            foreach (CyADVentName item in newRoute)
            {
                // Block items are neither claimed in the name map nor stored in the route.
                if (item.Type != CyADVentNameType.Block)
                {
                    m_mapNameToNet[item.Name] = netName;
                    routeUsed.Add(item);
                }
            }

            // If this is an ultranet, we need to check to see if it contains any nets, and if so,
            // then we need to add everything that they had to the set on the ultranet.
            if (NetHasSubNets(netName))
            {
                // Sub-net items are merged into the ultranet's list but stay owned by their
                // sub-nets in the name map; Contains compares by name and type, so an item already
                // present is not added twice.
                foreach (string subNet in GetNetsFromUltraNet(netName))
                {
                    if (m_routingInfo.ContainsKey(subNet))
                    {
                        CyVector<CyADVentName> subRoute = m_routingInfo[subNet];
                        foreach (CyADVentName subItem in subRoute)
                        {
                            if (! routeUsed.Contains(subItem))
                            {
                                routeUsed.Add(subItem);
                            }
                        }
                    }
                }
            }

            // Store the complete info for the route for the net
            m_routingInfo.AddOrReplace(netName, routeUsed);
        }

        public void RipUpMux(string muxName)
        {
            CyADVentMuxInfo muxInfo = GetMuxInfo(muxName);
            if (muxInfo != null)
            {
                for (int ii = 0; ii < muxInfo.ArmCount; ++ii)
                {
                    foreach (CyADVentName item in muxInfo.GetArmInfo(ii).PathUsed)
                    {
                        // Each item on an arm path is released whatever net owns it, then the arm
                        // path is cleared.
                        Release(item.Name);
                    }
                    muxInfo.GetArmInfo(ii).ReRoute(new CyVector<CyADVentName>());
                }
                // The guts net's route is emptied as well, since ReplaceMuxArm stores the union of
                // arm items there.
                m_routingInfo[muxInfo.GutsName] = new CyVector<CyADVentName>();
            }
        }

        public void ReplaceMuxArm(string muxName, int arm, CyVector<CyADVentName> newRoute)
        {
            CyADVentMuxInfo muxInfo = GetMuxInfo(muxName);
            // An old item is dropped from the guts route only when no other arm shares it,
            // compared by name and type; for an old path {s1, w1} where another arm also has w1,
            // s1 is removed and w1 stays.
            foreach (CyADVentName advMux in muxInfo.GetArmInfo(arm).PathUsed)
            {
                bool foundInOtherArm = false;
                for (int otherArm = 0; otherArm < muxInfo.ArmCount && !foundInOtherArm; ++otherArm)
                {
                    if (otherArm == arm)
                    {
                        continue;
                    }

                    foreach (CyADVentName advMux2 in muxInfo.GetArmInfo(otherArm).PathUsed)
                    {
                        if (advMux2.Equals(advMux))
                        {
                            foundInOtherArm = true;
                            break;
                        }
                    }
                }

                if (! foundInOtherArm)
                {
                    string net;
                    if (m_mapNameToNet.TryGetValue(advMux.Name, out net))
                    {
                        // Ownership is released only if the guts net holds it, so an item claimed
                        // by a different net keeps that owner.
                        if (net == muxInfo.GutsName)
                        {
                            Release(advMux.Name);
                        }
                    }
                    m_routingInfo[muxInfo.GutsName].Remove(advMux);
                }
            }

            // New items go into the guts route without duplicates and are all claimed by the guts
            // net; running this after removal means an item in both old and new paths is removed
            // and then put back.
            foreach (CyADVentName advMux in newRoute)
            {
                if (!m_routingInfo[muxInfo.GutsName].Contains(advMux))
                {
                    m_routingInfo[muxInfo.GutsName].Add(advMux);
                }
                m_mapNameToNet.AddOrReplace(advMux.Name, muxInfo.GutsName);
            }

            // The arm keeps its own copy of newRoute, made by ReRoute.
            muxInfo.GetArmInfo(arm).ReRoute(newRoute);
        }

        public string GetUltraNetName(string advName)
        {
            if (m_mapNameToNet.ContainsKey(advName))
            {
                // Resolves item to net, then net to ultranet; returns null when the item has no
                // owner.
                return GetUltraNetNameFromNet(m_mapNameToNet[advName]);
            }
            return null;
        }

        public string GetNetName(string advName)
        {
            return m_mapNameToNet[advName];
        }

        public string GetUltraNetNameFromNet(string netName)
        {
            if (m_mapNetToUltraNet.ContainsKey(netName))
            {
                return m_mapNetToUltraNet[netName];
            }
            return netName;
        }

        public IEnumerable<string> GetNetsFromUltraNet(string ultraNet)
        {
            // Set once any sub-net matches; if none do, the ultranet name itself is yielded so
            // callers always get at least one net.
            bool yieldedUltraNetItself = false;
            foreach (KeyValuePair<string, string> kvp in m_mapNetToUltraNet)
            {
                string subNetName   = kvp.Key;
                string ultraNetName = kvp.Value;
                if (ultraNetName == ultraNet)
                {
                    yieldedUltraNetItself = true;

                    yield return subNetName;
                }
            }

            if (! yieldedUltraNetItself)
            {
                yield return ultraNet;
            }
        }

        public bool NetHasSubNets(string netName)
        {
            foreach (KeyValuePair<string, string> kvp in m_mapNetToUltraNet)
            {
                string ultraNetName = kvp.Value;
                if (ultraNetName == netName)
                {
                    // True when at least one net lists this name as its ultranet.
                    return true;
                }
            }
            return false;
        }

        public IEnumerable<CyADVentName> GetRouteUsed(string netName)
        {
            if (m_routingInfo.ContainsKey(netName))
            {
                return m_routingInfo[netName];
            }
            // Unknown nets get one shared empty array rather than null.
            return m_emptyRouteList;
        }

        public bool IsRouted(string netName)
        {
            // A net with an empty list, as left by RipUpRoute or RipUpMux, counts as unrouted.
            return m_routingInfo.ContainsKey(netName) && (m_routingInfo[netName].Count > 0);
        }

        public CyADVentMuxInfo GetMuxInfo(string muxName)
        {
            if (m_muxInfo.ContainsKey(muxName))
            {
                return m_muxInfo[muxName];
            }
            return null;
        }

        public IEnumerable<KeyValuePair<string, CyADVentMuxInfo>> GetAllMuxInfo(string rtlName)
        {
            foreach (KeyValuePair<string, CyADVentMuxInfo> kvp in m_muxInfo)
            {
                // Compares the full RtlName exactly, so several mux entries with the same RtlName
                // can all be returned.
                if (kvp.Value.RtlName == rtlName)
                {
                    yield return kvp;
                }
            }
        }

        IEnumerable<int> ICyAnalogRoutingResultsDB.GetActiveMuxArms(string muxName)
        {
            CyADVentMuxInfo muxInfo = GetMuxInfo(muxName);
            for (int ii = 0; ii < muxInfo.ArmCount; ++ii)
            {
                // Every arm index from 0 to ArmCount - 1 is reported as active.
                yield return ii;
            }
        }

        public int MuxCount { get { return m_muxInfo.Count; } }

        public IEnumerable<string> MuxNames { get { return m_muxInfo.Keys; } }

        public CyADVentMuxInfo GetMuxInfoFromSignalName(string muxGuts, out string muxName)
        {
            foreach (var kvp in m_muxInfo)
            {
                // Returns the first mux, in dictionary order, whose guts name matches; when none
                // matches both the result and muxName are null.
                if (kvp.Value.GutsName == muxGuts)
                {
                    muxName = kvp.Key;
                    return kvp.Value;
                }
            }
            muxName = null;
            return null;
        }

        public virtual void Print(TextWriter dst)
        {
            // Writes three sections in order: each net's route items, each item's owning net, then
            // each mux with its arms.
            dst.WriteLine("Dump of CyAnalogRoutingResultsDB");
            dst.WriteLine("Map of net to items {");
            foreach (var kvp in m_routingInfo)
            {
                dst.WriteLine("  Net: {0} {{", kvp.Key);
                CyVector<CyADVentName> items = kvp.Value;
                foreach (CyADVentName item in items)
                {
                    dst.WriteLine("    {0}", item.Name);
                }
                dst.WriteLine("  }");
            }
            dst.WriteLine("}");

            dst.WriteLine("Map of item to net {");
            foreach (var kvp in m_mapNameToNet)
            {
                dst.WriteLine("  {0,-48} -> {1}", kvp.Key, kvp.Value);
            }
            dst.WriteLine("}");

            dst.WriteLine("Mux Info {");
            foreach (var kvp in m_muxInfo)
            {
                dst.WriteLine("  Mux: {0} {{", kvp.Key);
                kvp.Value.Print(dst, "    ");
                dst.WriteLine("  }");
            }
            dst.WriteLine("}");
        }

        /// <summary>
        /// The router records no placement candidates with its routes, so the results of a design
        /// offer none (the editor then lists no location to lock a block to).
        /// </summary>
        public virtual CyPkFFBLocation[] GetValidAnalogFFBLocations(CyPkFFBLocation.FFBType ffbType)
        {
            return null;
        }

        public virtual void PostDeserializeFixup()
        {
            // Name fix-ups run only when VERSION is below 1; the internal constructor sets it to
            // 1, so objects built there skip this.
            if (VERSION < 1)
            {
                // Versions older than V1 had some signal names that didn't agree with the current
                // naming.  The following code fixes those signal names.
                CyDictionary<string, CyVector<CyADVentName>> fixedUpRoutingInformation = new CyDictionary<string,CyVector<CyADVentName>>();
                foreach (KeyValuePair<string, CyVector<CyADVentName>> outerItem in m_routingInfo)
                {
                    CyVector<CyADVentName> newEntries = new CyVector<CyADVentName>(outerItem.Value.Count);
                    foreach (CyADVentName innerItem in outerItem.Value)
                    {
                        // Every list is rebuilt with the same count and order, with only the
                        // renamed items replaced.
                        newEntries.Add(GetFixedUpName(innerItem));
                    }
                    fixedUpRoutingInformation.Add(outerItem.Key, newEntries);
                }
                m_routingInfo = fixedUpRoutingInformation;
            }
        }

        private CyADVentName GetFixedUpName(CyADVentName oldName)
        {
            // Four legacy signal names gain a "common_" prefix and keep their type; any other name
            // returns the same instance.
            switch (oldName.Name)
            {
                case "Vdda":
                    return new CyADVentName("common_Vdda", oldName.Type);
                case "Vdda/2":
                    return new CyADVentName("common_Vdda/2", oldName.Type);
                case "sar_vref_vdda":
                    return new CyADVentName("common_sar_vref_vdda", oldName.Type);
                case "sar_vref_vdda/2":
                    return new CyADVentName("common_sar_vref_vdda/2", oldName.Type);
                default:
                    break;
            }
            return oldName;
        }

        [CyNonSerializable]
        private readonly CyADVentName[] m_emptyRouteList      = new CyADVentName[] {};

        /// <summary>
        /// Net name to the items on its route; for a mux this key is the guts name.
        /// </summary>
        private CyDictionary<string, CyVector<CyADVentName>> m_routingInfo;
        /// <summary>
        /// Item name to the one net that owns it.
        /// </summary>
        private CyDictionary<string, string>                 m_mapNameToNet;
        /// <summary>
        /// Sub-net name to its ultranet name; nets missing from it are their own ultranet.
        /// </summary>
        private CyDictionary<string, string>                 m_mapNetToUltraNet;
        /// <summary>
        /// Mux name to its description, including per-arm paths.
        /// </summary>
        private CyDictionary<string, CyADVentMuxInfo>        m_muxInfo;
        private readonly int                                 VERSION;
    }
}
