namespace NorleNo.Device.FitterPSoC.P35.Analog
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Runtime.InteropServices;
    using NorleNo.Common.Base;
    using NorleNo.Common.Db.DeviceDb.Arch;
    using NorleNo.Device.FitterPSoC.Common.Analog;

    /// <summary>
    /// Results store for analog routing that also records whether the half-VDDA reference is used
    /// for the comparator and for each SAR.
    /// </summary>
    [CyTypeMapper]
    [CySerializable]
    [Guid("C51B35ED-5817-4878-8CB3-A9742CA035CB")]
    internal class CyP35AnalogRoutingResultsDB : CyAnalogRoutingResultsDB, ICyP35AnalogRoutingResultsDB
    {
        #region Constructors/Init

        internal CyP35AnalogRoutingResultsDB(
            CyDictionary<string, CyVector<CyADVentName>> routingInfo,
            CyDictionary<string, string> mapNameToNet,
            CyDictionary<string, string> mapNetToUltraNet,
            bool isVddaHalfUsed,
            bool isVddaHalfUsedForSar0,
            bool isVddaHalfUsedForSar1,
            CyDictionary<string, CyADVentMuxInfo> muxInfo)
            : base(routingInfo, mapNameToNet, mapNetToUltraNet, muxInfo)
        {
            m_isVddaHalfUsed = isVddaHalfUsed;
            m_isVddaHalfUsedForSar0 = isVddaHalfUsedForSar0;
            m_isVddaHalfUsedForSar1 = isVddaHalfUsedForSar1;
        }

        protected CyP35AnalogRoutingResultsDB(CyArchiver ar)
            : base(ar)
        {
        }

        /// <summary>
        /// Builds the store from the net manager's final state. Static nets are gathered first,
        /// then mux nets, then mux info, so the mux steps can look up the entries that the static
        /// pass has already made.
        /// </summary>
        internal static CyP35AnalogRoutingResultsDB Create(CyVeraNetMgr netMgr, bool fitterFailed)
        {
            var routingInfo = new CyDictionary<string, CyVector<CyADVentName>>();
            var mapNameToNet = new CyDictionary<string, string>();
            var mapNetToUltraNet = new CyDictionary<string, string>();
            GatherNets(netMgr, routingInfo, mapNameToNet, mapNetToUltraNet, fitterFailed);

            var muxInfo = new CyDictionary<string, CyADVentMuxInfo>();
            GatherMuxInfo(netMgr, muxInfo);

            bool isVddaHalfUsed = netMgr.IsVddaHalfUsed;
            bool isVddaHalfUsedForSar0 = netMgr.IsVddaHalfUsedForSar0;
            bool isVddaHalfUsedForSar1 = netMgr.IsVddaHalfUsedForSar1;

            return new CyP35AnalogRoutingResultsDB(
                routingInfo,
                mapNameToNet,
                mapNetToUltraNet,
                isVddaHalfUsed,
                isVddaHalfUsedForSar0,
                isVddaHalfUsedForSar1,
                muxInfo);
        }

        private static void GatherNets(CyVeraNetMgr netMgr,
                                       CyDictionary<string, CyVector<CyADVentName>> routingInfo,
                                       CyDictionary<string, string> mapNameToNet,
                                       CyDictionary<string, string> mapNetToUltraNet,
                                       bool fitterFailed)
        {
            // Every static net gets a routingInfo entry here, even an empty one, which is what the
            // empty-entry checks in AugmentEmptyMuxMouthAndArmNets rely on.
            GatherNetsPass(netMgr.StaticNets, routingInfo, mapNameToNet, mapNetToUltraNet, fitterFailed);

            // The *Nets* above have any routing (in the formal, 'Veragraph' sense).
            // As it happens, their ADVent names have already been established.
            // This fact makes this gather job relatively simpler.
            //
            // OTOH, Muxes do not have any routing because it doesn't 'exist'.
            // In order to fix this, we have to construct a (fake) routing for each net.
            // For straight Nets, this is no trouble at all because we already know
            // their sole ultra-net, and we only need their ADVent name.
            // The muxes ends (the 'mouth' and 'arms'), however, don't have an ultra-net in hand.
            // We need to get the name from the mux itself and just use the mouth and first arm as
            // the canonical ends of the connection.

            AugmentEmptyMuxMouthAndArmNets(netMgr, routingInfo, mapNameToNet);
            // This must come after the static pass, because both add to routingInfo and a mux net
            // name that is already present would make Add throw.
            GatherMuxNets(netMgr, routingInfo, mapNameToNet, fitterFailed);
        }

        private static void GatherMuxNets(CyVeraNetMgr netMgr,
                                          CyDictionary<string, CyVector<CyADVentName>> routingInfo,
                                          CyDictionary<string, string> mapNameToNet,
                                          bool fitterFailed)
        {
            // An amux is always 'connected' (via a fake connection) between its mouth and its first arm.
            // This connection is arbitrary, but defined nonetheless.
            // (1) Get the net names for these two net ends, 'mouthName' and 'armName'.
            // (2) Construct a fake, composite net from the mouth and first arm which has both ends conneted with no route,
            //     because it is by design.
            // (3) 'Gather' this net and add the net into dictionaries so it 'exists' interms of netName/net mapping.

            foreach (CyVeraMux mux in netMgr.Muxes)
            {
                // The key comes from MuxNetName, so the routing entry uses the same name that
                // CyADVentMuxInfo stores for the mux.
                string netName = CyP3ADVentMuxInfo.MuxNetName(mux);
                var vector = new CyVector<CyADVentName>();
                // Eye and Nose names go into one vector, so the composite mux net lists both ends
                // under a single name. Gather skips names the vector already holds.
                Gather(mux.Eye, vector, mapNameToNet, netName, fitterFailed);
                Gather(mux.Nose, vector, mapNameToNet, netName, fitterFailed);
                routingInfo.Add(netName, vector);
            }
        }

        /// <summary>
        /// Brings together the three tasks of (1) obtaining advent names,
        /// (2) mapping these to nets and ultra nets
        /// and (3) constructing and populating structures for the API's.
        /// </summary>
        /// <param name="nets">Nets, multinets or ultranets.</param>
        /// <param name="routingInfo">The routing results being constructed.</param>
        /// <param name="mapNameToNet">Mapping of adventnames back to netname.</param>
        /// <param name="mapNetToUltraNet">Mapping of net names to ultra net name, but only when they differ.</param>
        /// <param name="fitterFailed">Whether fitter failed.</param>
        private static void GatherNetsPass(IEnumerable<CyVeraNet> nets,
                                           CyDictionary<string, CyVector<CyADVentName>> routingInfo,
                                           CyDictionary<string, string> mapNameToNet,
                                           CyDictionary<string, string> mapNetToUltraNet,
                                           bool fitterFailed)
        {
            foreach (CyVeraNet net in nets)
            {
                var vector = new CyVector<CyADVentName>();

                // (1) Obtain and store the ADVent name strings for this net.

                Gather(net, vector, mapNameToNet, net.Name, fitterFailed);

                // (2.a) Store the constructed vector into the routingInfo dictionary.

                routingInfo.Add(net.Name, vector);

                // (2.b) Obtain the ultra net, and compare it against the mynet:
                //       if different, insert netname -> ultranet

                CyVeraNet ultraNet = net.UltraNet;
                // Reference comparison: a net counts as its own ultra-net only when it is the same
                // object, so only nets that differ are mapped.
                if (!ReferenceEquals(net, ultraNet))
                {
                    // Add throws on a duplicate net name, so each net in the sequence must have a
                    // unique name.
                    mapNetToUltraNet.Add(net.Name, ultraNet.Name);
                }
            }
        }

        /// <summary>
        /// Gives a routed net with no recorded names its single wire name. This covers a route that
        /// is only one node, where Gather found no API-able node and no named edge.
        /// </summary>
        private static void AugmentEmptyNet(
            CyVeraNet net,
            CyDictionary<string, CyVector<CyADVentName>> routingInfo,
            CyDictionary<string, string> mapNameToNet)
        {
            // A net without nodes is not connected at all.

            if ((net.Nodes == null) || (net.Nodes.Count == 0))
            {
                return;
            }

            // Unrouted net or one that isn't entirely valid have nothing to offer.

            if ((net.Route == null) || (net.IsOverUsed) || (net.Route.Count == 0))
            {
                // An over-used net, or one that is unrouted or has an empty route, adds nothing,
                // matching what Gather skips.
                return;
            }

            // Extract the sole edge on the single, soled, solitary node.  (Many synonyms.)

            CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node = net.Route.SoleNode;
            // The indexer throws if the net has no entry. Callers only reach this after a
            // successful TryGetValue.
            CyVector<CyADVentName> names = routingInfo[net.Name];
            // Only the first edge of the sole node is read, and it is always tagged as a wire,
            // never a switch.
            var advent = new CyADVentName(node.Edges[0].Data.ADVentName, CyADVentNameType.Wire);

            names.Add(advent);
            // The first net to claim a name keeps it, so a name shared by several nets maps back
            // to whichever was gathered earliest.
            if (!mapNameToNet.ContainsKey(advent.Name))
            {
                mapNameToNet[advent.Name] = net.Name;
            }
        }

        private static void AugmentEmptyMuxMouthAndArmNets(
            CyVeraNetMgr netMgr,
            CyDictionary<string, CyVector<CyADVentName>> routingInfo,
            CyDictionary<string, string> mapNameToNet)
        {
            foreach (CyVeraMux mux in netMgr.Muxes)
            {
                string mouthName = mux.Mouth.Name;
                CyVector<CyADVentName> mouthNames;
                // A mouth or arm is augmented only if it already has an entry and that entry is
                // empty. Nets with names, or with no entry at all, are left alone.
                if (routingInfo.TryGetValue(mouthName, out mouthNames) && (mouthNames.Count == 0))
                {
                    AugmentEmptyNet(mux.Mouth, routingInfo, mapNameToNet);
                }

                for (int i = 0; i < mux.Arms.Count; i++)
                {
                    string armName = mux.Arms[i].Name;
                    CyVector<CyADVentName> armNames;
                    if (routingInfo.TryGetValue(armName, out armNames) && (armNames.Count == 0))
                    {
                        AugmentEmptyNet(mux.Arms[i], routingInfo, mapNameToNet);
                    }
                }
            }
        }

        /// <summary>
        /// Scan through the given net and note each join point in the route, i.e. the node and edge, respectively.
        /// </summary>
        /// <param name="net">The net being explored.</param>
        /// <param name="names">Where to store the discovered ADVent names.</param>
        /// <param name="mapAdvNameToNet">Where ADVent names are mapped to the Net name they originate from.</param>
        /// <param name="netName">Name of the net being processed.</param>
        /// <param name="fitterFailed">Whether fitter failed, and this parameter is not used (though it is of a list that did not make the final cut).</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "fitterFailed")]
        private static void Gather(CyVeraNet net, CyVector<CyADVentName> names, CyDictionary<string, string> mapAdvNameToNet, string netName, bool fitterFailed)
        {
            // The fitterFailed flag plays no part here; only a missing route or over-use stops
            // gathering.
            if (net.Route == null || net.IsOverUsed)
            {
                return;
            }

            foreach (CyGraphComponent component in net.Route.Items)
            {
                // Exterior edges are marked with '__open__' - We want to ignore those for the purpose of these names.

                CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node = component as CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>;
                // A node adds a switch name only when it is API-able. Other nodes on the route add
                // nothing.
                if (node != null && node.Data.IsApiAble)
                {
                    string advName = node.Data.ADVentName;

                    var advent = new CyADVentName(advName, CyADVentNameType.Switch);
                    // Contains guards against repeats, since a route can visit the same node or
                    // wire name more than once.
                    if (names.Contains(advent) == false)
                    {
                        names.Add(advent);
                        if (!mapAdvNameToNet.ContainsKey(advName))
                        {
                            mapAdvNameToNet[advName] = netName;
                        }
                    }

                    // Discovered a critical piece of information: there need not be even one non '__open__' edge
                    // in a route.  It seems the *nodes* need to be tagged, not the edges.  This is big.
                }

                CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge = component as CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData>;
                if (edge != null)
                {
                    string advName = edge.Data.ADVentName;
                    // Edges still carrying the open placeholder are left out of the wire list.
                    if (!CyADVentName.IsOpen(advName))
                    {
                        var advent = new CyADVentName(advName, CyADVentNameType.Wire);
                        if (!names.Contains(advent))
                        {
                            names.Add(advent);
                            if (!mapAdvNameToNet.ContainsKey(advName))
                            {
                                mapAdvNameToNet[advName] = netName;
                            }
                        }
                    }
                }
            }
        }

        private static void GatherMuxInfo(CyVeraNetMgr netMgr, CyDictionary<string, CyADVentMuxInfo> muxInfos)
        {
            foreach (CyVeraMux mux in netMgr.Muxes)
            {
                CyADVentMuxInfo muxInfo = CyP3ADVentMuxInfo.Create(mux, mux.AmuxCellName);
                // AmuxCellName is the key, so two muxes with the same cell name would make Add
                // throw.
                muxInfos.Add(mux.AmuxCellName, muxInfo);
            }
        }

        #region CyP3ADVentMuxInfo

        private static class CyP3ADVentMuxInfo
        {
            internal static CyADVentMuxInfo Create(CyVeraMux mux, string rtlName)
            {
                var muxInfo = new CyADVentMuxInfo(
                    mux.Mouth.Name,
                    mux.Eye.Name,
                    mux.Nose.Name,
                    MuxNetName(mux),
                    rtlName,
                    mux.IsSingleSwitching,
                    mux.IsStaticSwitching,
                    mux.IsAtMostOneSwitch,
                    mux.AmuxCell.IsHardwareControl,
                    mux.Arms.Count);

                CyVeraNetList arms = mux.Arms;
                // Loops up to ArmCount, which was set from mux.Arms.Count above, so arms[iArm]
                // stays within range.
                for (int iArm = 0; iArm < muxInfo.ArmCount; iArm++)
                {
                    CyVeraNet arm = arms[iArm];

                    CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> outer = null;
                    CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> inner = null;
                    try
                    {
                        outer = mux.GetArmSwitch(CyMuxSwitchLocation.OUTER, iArm);
                        inner = mux.GetArmSwitch(CyMuxSwitchLocation.INNER, iArm);
                    }
                    catch
                    {
                        /* Ignore failures connecting FIXED_MUXes in 221. */
                    }

                    // If a switch lookup threw or found nothing, the arm records the open
                    // placeholder in place of a switch name.
                    string muxArmOuterSwitchAdventName = outer == null ? "__open__" : outer.Data.ADVentName;
                    string muxArmInnerSwitchAdventName = inner == null ? "__open__" : inner.Data.ADVentName;
                    var armInfo = new CyADVentMuxArmInfo(
                        arm.Name,
                        muxArmOuterSwitchAdventName,
                        muxArmInnerSwitchAdventName);
                    muxInfo.AddArmInfo(armInfo);
                }

                GatherArmRoutes(mux, muxInfo);

                return muxInfo;
            }

            public static string MuxNetName(CyVeraMux mux)
            {
                return "AmuxNet::" + mux.AmuxCell.Name;
            }

            private static void GatherArmRoutes(CyVeraMux mux, CyADVentMuxInfo muxInfo)
            {
                // With no route on the Eye, no arm paths are built, so the mux info is left
                // without path data.
                if (mux.Eye.Route == null)
                {
                    // The rouge net is unrouted.

                    return;
                }

                // This adds links to the shared graph that the back-node walk below depends on.
                // CleanARGNodes at the end removes them.
                mux.EstablishMuxRouteInGraph();

                for (int iArm = 0; iArm < muxInfo.ArmCount; iArm++)
                {
                    CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> endpt = null;
                    try
                    {
                        endpt = mux.GetArmSwitch(CyMuxSwitchLocation.ENDPT, iArm);
                    }
                    catch
                    {
                        /* Ignore failures connecting FIXED_MUXes in 221. */
                    }

                    // Walks from the arm's end switch back along BackNode links toward the mux.
                    // Each step adds the node's switch name, if it is API-able, and its back-edge
                    // wire, so the path is recorded from the arm end inward. A null endpoint means
                    // no steps are taken.
                    for (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node = endpt; node != null; node = node.Data.BackNode)
                    {
                        if (node.Data.IsApiAble)
                        {
                            muxInfo.AddSwitchToPath(iArm, node.Data.ADVentName);
                        }

                        if (node.Data.BackEdge != null)
                        {
                            muxInfo.AddWireToPath(iArm, node.Data.BackEdge.Data.ADVentName);
                        }
                    }
                }

                // Remove links added in - important to leave a clean ARG state behind.

                mux.MyMgr.CleanARGNodes();
            }
        }

        #endregion

        #endregion

        #region Properties

        public bool IsVddaHalfUsedForComp
        {
            get { return m_isVddaHalfUsed; }
        }

        public bool IsVddaHalfUsedForSar0
        {
            get { return m_isVddaHalfUsedForSar0; }
        }

        public bool IsVddaHalfUsedForSar1
        {
            get { return m_isVddaHalfUsedForSar1; }
        }

        #endregion

        #region Members

        private readonly bool m_isVddaHalfUsed;
        private readonly bool m_isVddaHalfUsedForSar0;
        private readonly bool m_isVddaHalfUsedForSar1;

        #endregion

        #region Methods
        public override void Print(TextWriter dst)
        {
            base.Print(dst);
            dst.WriteLine("Dump of CyP35AnalogRoutingResultsDB");
            dst.WriteLine("IsVddaHalfUsedForComp = {0}", IsVddaHalfUsedForComp);
            dst.WriteLine("IsVddaHalfUsedForSar0 = {0}", IsVddaHalfUsedForSar0);
            dst.WriteLine("IsVddaHalfUsedForSar1 = {0}", IsVddaHalfUsedForSar1);
        }
        #endregion
    }
}
