/*
 * Serves routing results for a single net given as a flat list of switch names. Every query is
 * answered by testing membership in that list or by returning that one net. There are no muxes, no
 * ultra-net grouping and no FFB locations. Route-editing calls do nothing, so the results never
 * change after construction. Location lookups use the same conversion as CyPkAnalogResultsDB.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    // ReSharper disable PossibleMultipleEnumeration    
    [CySerializable]
    [CyTypeMapper]
    [Guid("B83503CC-82AE-4687-BBBB-A817F75FA9C0")]
    internal class CyPkSwitchOverlayRoutingResultsDB : ICyPkAnalogRoutingResultsDB
    {
        private readonly string m_netName;
        private readonly CyDictionary<string, CyPkLocation> m_nodeToLoc;
        private readonly CyDictionary<CyPkLocation, string> m_locToNode;
        private readonly CyVector<string> m_switchOverlay;

        /// <summary>
        /// The archive constructor leaves every field null.
        /// </summary>
        public CyPkSwitchOverlayRoutingResultsDB(CyArchiver ar)
        {
            CyDebug.SuppressUnused(ar);
        }

        public CyPkSwitchOverlayRoutingResultsDB(string netName, CyVector<string> switchOverlay, CyDictionary<string, CyPkLocation> nodeToLoc, CyDictionary<CyPkLocation, string> locToNode)
        {
            m_netName = netName;
            m_switchOverlay = switchOverlay;
            m_nodeToLoc = nodeToLoc;
            m_locToNode = locToNode;
        }

        public virtual void PostDeserializeFixup()
        {
        }

        public CyPkLocation NodeToLocation(string rrgName)
        {
            CyPkLocation loc;
            m_nodeToLoc.TryGetValue(rrgName, out loc);
            return loc;
        }

        public string LocationToAdventName(CyPkLocation location)
        {
            string node;
            m_locToNode.TryGetValue(location, out node);
            if (node != null)
            {
                node = CyPkAnalogResultsDB.ConvertName(node);
            }
            return node;
        }

        /// <summary>
        /// Yields an empty sequence.
        /// </summary>
        public IEnumerable<string> MuxNames { get { yield break; } }

        public CyADVentMuxInfo GetMuxInfoFromSignalName(string muxGuts, out string muxName)
        {
            muxName = "";
            // There are no muxes, so the result is always null and muxName is set to "".
            return null;
        }

        public CyADVentMuxInfo GetMuxInfo(string muxName)
        {
            return null;
        }

        public IEnumerable<KeyValuePair<string, CyADVentMuxInfo>> GetAllMuxInfo(string rtlName)
        {
            // Returns null, not an empty sequence.
            return null;
        }

        /// <summary>One net's switches hold no placement candidates.</summary>
        public CyPkFFBLocation[] GetValidAnalogFFBLocations(CyPkFFBLocation.FFBType ffbType)
        {
            return null;
        }

        public bool IsUsed(string advName)
        {
            // A switch counts as used only if it appears in the overlay list.
            return m_switchOverlay.Contains(advName);
        }

        public string GetUltraNetName(string advName)
        {
            // There is no grouping, so the ultra-net name is the net name.
            return GetNetName(advName);
        }

        public string GetNetName(string advName)
        {
            // Switches that are not in the overlay map to an empty string.
            return m_switchOverlay.Contains(advName) ? m_netName : string.Empty;
        }

        public string GetUltraNetNameFromNet(string netName)
        {
            // The argument is ignored, and the single net name comes back for any input.
            return m_netName;
        }

        public IEnumerable<string> GetNetsFromUltraNet(string ultraNet)
        {
            // Each net is its own only member.
            yield return ultraNet;
        }

        public IEnumerable<CyADVentName> GetRouteUsed(string netName)
        {
            // Any other net name yields nothing. Each overlay entry is reported as a Switch.
            if (netName == m_netName)
            {
                foreach (var route in m_switchOverlay)
                {
                    yield return new CyADVentName(route, CyADVentNameType.Switch);
                }
            }
        }

        public bool IsRouted(string netName)
        {
            // Returns false even for the overlay's own net.
            return false;
        }

        public bool NetHasSubNets(string netName)
        {
            return false;
        }

        /// <summary>
        /// Does nothing, as with the other editing methods below, so the switch list stays fixed.
        /// </summary>
        public void RipUpRoute(string netName)
        {
        }

        public void RipUpMux(string muxName)
        {
        }

        public void AddRoute(string netName, CyVector<CyADVentName> newRoute)
        {
        }

        public void ReplaceMuxArm(string muxName, int arm, CyVector<CyADVentName> newRoute)
        {
        }

        /// <summary>
        /// Yields exactly one name.
        /// </summary>
        public IEnumerable<string> NetNames { get { yield return m_netName; } }

        public bool IsSwitchStateKnown(string advName)
        {
            // Every switch counts as known, and none counts as DSI-controlled.
            return true;
        }

        public bool IsSwitchDSIControlled(string advName)
        {
            return false;
        }

        public IEnumerable<int> GetActiveMuxArms(string muxName)
        {
            // There are no muxes, so no arms are active.
            yield break;
        }
    }
}
