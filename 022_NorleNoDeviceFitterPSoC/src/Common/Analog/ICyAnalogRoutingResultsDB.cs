using System;
using System.Collections.Generic;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    interface ICyAnalogRoutingResultsDB
    {
        IEnumerable<String> MuxNames { get; }

        /// <summary>
        /// muxName is an out parameter returned next to the mux info, so implementations must
        /// assign it on every path, including when no mux matches.
        /// </summary>
        CyADVentMuxInfo GetMuxInfoFromSignalName(String muxGuts, out String muxName);
        CyADVentMuxInfo GetMuxInfo(String muxName);

        /// <summary>
        /// Does this name appear as part of one or more routes
        /// </summary>
        Boolean IsUsed(String advName);
        String GetUltraNetName(String advName);
        String GetNetName(String advName);

        /// <summary>
        /// Net Name to Ultra Net Name.
        /// </summary>
        String GetUltraNetNameFromNet(String netName);
        /// <summary>
        /// Given an ultra net, we enumerate the nets for that ultra net
        /// </summary>
        IEnumerable<String> GetNetsFromUltraNet(String ultraNet);
        /// <summary>
        /// Yields the route of a net as CyADVentName values, the same element type AddRoute and
        /// ReplaceMuxArm accept.
        /// </summary>
        IEnumerable<CyADVentName> GetRouteUsed(String netName);
        Boolean IsRouted(String netName);
        Boolean NetHasSubNets(String netName);
        void RipUpRoute(String netName);
        void RipUpMux(String muxName);
        /// <summary>
        /// newRoute is a CyVector of CyADVentName, matching what GetRouteUsed yields for a net.
        /// </summary>
        void AddRoute(String netName, CyVector<CyADVentName> newRoute);
        /// <summary>
        /// arm is an integer index, the same kind of value that GetActiveMuxArms yields for a mux.
        /// </summary>
        void ReplaceMuxArm(String muxName, int arm, CyVector<CyADVentName> newRoute);
        IEnumerable<string> NetNames { get; }
        bool IsSwitchStateKnown(string advName);
        bool IsSwitchDSIControlled(string advName);
        /// <summary>
        /// Arm indexes come back as a sequence, so a mux may report more than one active arm.
        /// </summary>
        IEnumerable<int> GetActiveMuxArms(string muxName);

        IEnumerable<KeyValuePair<string, CyADVentMuxInfo>> GetAllMuxInfo(string rtlName);
        /// <summary>
        /// The locations of that block type a block may be locked to; null when the results know none.
        /// </summary>
        CyPkFFBLocation[] GetValidAnalogFFBLocations(CyPkFFBLocation.FFBType ffbType);
        void PostDeserializeFixup();
    }
}
