/*
 * Builds and maintains the analog routing nets of a P35 design, with one CyVeraNet per analog
 * signal, created on first use by GetNet and cached in m_signalNetMap. Initialize collects
 * routable analog signals and amux cells from the sorted components and creates the muxes and
 * signal nets. DoInitialPlacementSpecialHandling then runs fixed-order passes that add barrier
 * nodes, build nest and join supernets, and decide how vref6 is used. UpdateAfterPlacement
 * regathers each net's nodes, resets and re-annotates edge route validity, and then reapplies the
 * vref6, auto-enable vref and reserved-edge rules on top. The vref fields set by the early passes
 * are read by the later ones and after each placement, so the call order matters.
 */
using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.P35.Arch;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using analogCommon = NorleNo.Device.FitterPSoC.Common.Analog;

namespace NorleNo.Device.FitterPSoC.P35.Analog
{
    /// <summary>
    /// Implements ICyAnalogCgNetMgr through the explicit members at the end, which wrap the typed
    /// StaticNets and Muxes collections.
    /// </summary>
    internal class CyVeraNetMgr : ICyAnalogCgNetMgr
    {
        private CyVeraMgr m_myMgr = null;
        /// <summary>
        /// Pooled list taken from VeraCache; GetOverUsedNets hands the previous one back to the
        /// cache before filling a new one.
        /// </summary>
        private CyVeraNetList m_overUsedNets = null;
        /// <summary>
        /// The only insertion shown is in GetNet, so each analog signal maps to exactly one net for
        /// the life of this manager.
        /// </summary>
        internal CyDictionary<CySignal, CyVeraNet> m_signalNetMap = null;

        /// <summary>
        /// Stays null until Initialize runs, so Muxes and the interface Muxes enumeration need
        /// Initialize first.
        /// </summary>
        private List<CyVeraMux> m_muxes = null;
        private List<CyVeraSuperNet> m_superNets = null;

        /// <summary>
        /// The two Vdda flags are recomputed by DoInitialVref6SpecialHandling; the two Sar flags
        /// are only ever set to true, by GatherSarVddaConnectionInfo.
        /// </summary>
        private bool m_isVddaFullUsed = false;
        private bool m_isVddaHalfUsed = false;
        private bool m_isVddaHalfUsedForSar0 = false;
        private bool m_isVddaHalfUsedForSar1 = false;

        /// <summary>
        /// m_vref6Net is set only when full Vdda is used and half Vdda is not; m_vref6Edge is set
        /// only when neither is used. At most one of them is therefore non-null.
        /// </summary>
        private CyVeraNet m_vref6Net = null;
        private CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> m_vref6Node = null;
        private CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> m_vref6Edge = null;

        /// <summary>
        /// A non-null node means that auto-enable vref was enabled for routing by
        /// EnableVrefForRoute.
        /// </summary>
        private CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> m_vref1024Node = null;
        private CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> m_vref0256Node = null;

        /// <summary>
        /// AE/PO pairs recorded by FormSuperNet; GatherJoinedSubNets uses them to pull each partner
        /// into the same join, because no graph edge links them.
        /// </summary>
        private CySignal m_AE1024vrefSignal = null;
        private CySignal m_PO1024vrefSignal = null;
        private CySignal m_AE0256vrefSignal = null;
        private CySignal m_PO0256vrefSignal = null;

        /// <summary>
        /// Filled through AddReservedEdge and marked RESERVED_RESOURCE at the end of every
        /// UpdateAfterPlacement.
        /// </summary>
        private List<CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData>> m_reservedEdges = null;

        private List<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>> m_emptyNodeList = null;

        /// <summary>
        /// Created once here; each enumerable property returns the same iterator object every time
        /// it is read.
        /// </summary>
        private CyVeraNetMgrItor m_itorSignal = null;
        private CyVeraNetMgrItor m_itorMuxGuts = null;
        private CyVeraNetMgrItor m_itorStatic = null;
        private CyVeraNetMgrItor m_itorMost = null;
        private CyVeraNetMgrItor m_itorAll = null;

        /// <summary>
        /// m_muxes is not created here but in Initialize.
        /// </summary>
        public CyVeraNetMgr( CyVeraMgr myMgr )
        {
            m_myMgr = myMgr;
            m_overUsedNets = null;
            m_signalNetMap = new CyDictionary<CySignal, CyVeraNet>();

            m_superNets = new List<CyVeraSuperNet>();

            m_reservedEdges = new List<CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData>>();

            m_emptyNodeList = new List<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>>();

            m_itorSignal = new CyVeraNetMgrItor( this, CyVeraNetMgrItor.Type.SIGNAL );
            m_itorMuxGuts = new CyVeraNetMgrItor( this, CyVeraNetMgrItor.Type.MUXGUTS );
            m_itorStatic = new CyVeraNetMgrItor( this, CyVeraNetMgrItor.Type.STATIC );
            m_itorMost = new CyVeraNetMgrItor( this, CyVeraNetMgrItor.Type.MOST );
            m_itorAll = new CyVeraNetMgrItor( this, CyVeraNetMgrItor.Type.ALL );
        }

        public CyVeraMgr MyMgr
        {
            get { return m_myMgr; }
        }

        public bool IsVddaFullUsed
        {
            get { return m_isVddaFullUsed; }
        }
        public bool IsVddaHalfUsed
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

        public bool IsVerbose
        {
            get { return MyMgr.IsVerbose; }
        }
        private void _DebugLine_( string fmtMsg, params object[] args )
        {
            MyMgr._DebugLine_( "VeraNetMgr", fmtMsg, args );
        }
        public CyVeraCache VeraCache
        {
            get { return MyMgr.VeraCache; }
        }
         
        /// <summary>
        /// Signals go into a set, so a signal reported by several components still gets one net.
        /// Mux creation is checked separately from the routing-info branch, so every amux cell gets
        /// a CyVeraMux.
        /// </summary>
        public void Initialize()
        {
            m_muxes = new List<CyVeraMux>();
            CySet<CySignal> signals = new CySet<CySignal>();

            foreach ( CyComp comp in AnalogPlacerCells.GetSortedComps( MyMgr.Design.CompMgr ) )
            {
                ICyPkAnalogRoutingInfo aroughly = comp as ICyPkAnalogRoutingInfo;
                if ( aroughly != null &&  aroughly.IsValidForAnalogPlaceAndRoute )
                {
                    aroughly.GatherRoutableAnalogSignals( signals, signals );
                }
                else if ( comp is CyPkConnectorCell )
                {
                    CyPkConnectorCell cell = comp as CyPkConnectorCell;
                    cell.GatherRoutableAnalogSignals( signals );
                }

                CyPkAmuxCell amux = comp as CyPkAmuxCell;
                if ( amux != null )
                {
                    CyVeraMux mux = new CyVeraMux( amux, this );
                    Muxes.Add( mux );
                }
            }

            // Force creation of signal nets...
            foreach ( CySignal sign in signals )
            {
                // A signal with fewer than two targets is reported as unconnected but still gets a
                // net, so later passes can look it up.
                if ( sign.Targets.Count < 2 )
                {
                    analogCommon.apr.UnconnectedAnalogWire( CyVeraMgr.MsgMgr, CyVeraMgr.ExecName, sign.Name );
                }
                GetNet( sign );
            }
        }

        /// <summary>
        /// Does nothing unless DoInitialVref6SpecialHandling stored the edge. It runs again in
        /// UpdateAfterPlacement because UpdateIsValidForRoute first resets every edge to None.
        /// </summary>
        internal void DisableVref6IfNeeded()
        {
            if ( m_vref6Edge != null )
            {
                m_vref6Edge.Data.SetIsNotValidForRoute( CyVeraNotValidForRouteReason.VDDA_VDDA2_UNUSED );
            }
        }

        /// <summary>
        /// UpdateAfterPlacement calls this after GatherNodes rebuilds the node list, which would
        /// otherwise lose the added vref6 node.
        /// </summary>
        private void ExpandToVref6IfNeeded( CyVeraNet net )
        {
            if ( net == m_vref6Net )
            {
                net.Nodes.Add( m_vref6Node );
            }
        }

        /// <summary>
        /// Any arm with a place marks its mux as placed. That arm must then be a sole node, and the
        /// mux mouth must be a sole node or placed; each breach is reported and flags the design
        /// invalid, and the scan goes on.
        /// </summary>
        private void DoInitialPlacedMuxHandling( )
        {
            foreach ( CyVeraMux mux in Muxes )
            {
                foreach ( CyVeraNet arm in mux.Targets )
                {
                    if ( arm.HasPlaceForMux )
                    {
                        mux.IsPlaced = true;
                        if ( !arm.IsSoleNode )
                        {
                            analogCommon.apr.PlacedMuxArmNotSoleNode( CyVeraMgr.MsgMgr, CyVeraMgr.ExecName,
                                mux.AmuxCell.Name, arm.Name, arm.Nodes.GetLegs() );
                            MyMgr.IsDesignInvalid = true;
                        }
                        if ( !mux.Mouth.IsJustSoleNodeOrPlaced )
                        {
                            analogCommon.apr.PlacedMuxMouthNotSoleNode( CyVeraMgr.MsgMgr, CyVeraMgr.ExecName,
                                mux.AmuxCell.Name, mux.Mouth.Name, mux.Mouth.Nodes.GetLegs() );
                            MyMgr.IsDesignInvalid = true;
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Depth-first walk over connector cells. The seen list stops the walk from revisiting
        /// nets, since each connector links its two signals both ways. Each net's top nested net is
        /// added to the supernet unless it is already a member.
        /// </summary>
        private void GatherJoinedSubNets( CyVeraNetList seen, CyVeraSuperNet super, CySignal signal )
        {
            CyVeraNet net = GetNet( signal );
            if ( seen.Contains( net ) ) return;

            seen.Add( net );

            CyVeraNet top = net.TopNestedNet;
            if ( top.SuperNet != super )
            {
                super.AddSubNet( top, "net-join subnet" );
            }

            foreach ( CyPort target in signal.Targets )
            {
                CyPkConnectorCell connect = target.Comp as CyPkConnectorCell;
                if ( connect != null )
                {
                    // Index 0 only; one of these two signals is usually the current one, which
                    // returns at once through the seen check.
                    CySignal connectsign1 = connect.GetSignal1( 0 );                    
                    CySignal connectsign2 = connect.GetSignal2( 0 );

                    GatherJoinedSubNets( seen, super, connectsign1 );
                    GatherJoinedSubNets( seen, super, connectsign2 );
                }
            }

            // Add in magic no-edge-between vrefs...
            if ( signal == m_AE1024vrefSignal ) GatherJoinedSubNets( seen, super, m_PO1024vrefSignal );
            if ( signal == m_PO1024vrefSignal ) GatherJoinedSubNets( seen, super, m_AE1024vrefSignal );
            if ( signal == m_AE0256vrefSignal ) GatherJoinedSubNets( seen, super, m_PO0256vrefSignal );
            if ( signal == m_PO0256vrefSignal ) GatherJoinedSubNets( seen, super, m_AE0256vrefSignal );
        }

        /// <summary>
        /// The index is the number of supernets at creation time; for example, with three existing
        /// supernets a join becomes "__net_join__3". The flag changes only the name prefix.
        /// </summary>
        private void CreateJoinedSuperNet( CySignal signal, bool fromNetJoin )
        {
            string name;
            if ( fromNetJoin )
            {
                name = string.Format( "__net_join__{0}", SuperNets.Count );
            }
            else 
            {
                name = string.Format( "__net_tie__{0}", SuperNets.Count );
            }
            CyVeraSuperNet super = new CyVeraSuperNet( this, name, CyVeraSuperNet.SuperNetType.JOIN );

            CyVeraNetList seen = new CyVeraNetList();
            GatherJoinedSubNets( seen, super, signal );
        }

        private void EmitNetJoinNoNodes( CyPkConnectorCell cell, CyVeraNet net )
        {
            analogCommon.apr.NetJoinNoNodes( CyVeraMgr.MsgMgr, CyVeraMgr.ExecName, cell.Name, net.Name );
            MyMgr.IsDesignInvalid = true;
        }

        /// <summary>
        /// For each net-join connector, an endpoint net with no nodes and no place is an error. A
        /// join is created only when top1 is not yet joined, so later connectors reached by an
        /// earlier walk reuse that join.
        /// </summary>
        private void DoInitialNetJoinHandling( )
        {
            foreach ( CyComp comp in AnalogPlacerCells.GetSortedComps( MyMgr.Design.CompMgr ) )
            {
                CyPkConnectorCell connect = comp as CyPkConnectorCell;
                if ( connect != null && connect.IsNetJoin )
                {
                    CySignal signal1 = connect.GetSignal1( 0 );
                    CySignal signal2 = connect.GetSignal2( 0 );
                    CyVeraNet net1 = GetNet( signal1 );
                    CyVeraNet net2 = GetNet( signal2 );
                    bool net1Empty = net1.Nodes == null || net1.Nodes.IsEmpty;
                    bool net2Empty = net2.Nodes == null || net2.Nodes.IsEmpty;
                    if ( net1Empty && !net1.HasPlaceForNet ) EmitNetJoinNoNodes( connect, net1 );
                    if ( net2Empty && !net2.HasPlaceForNet ) EmitNetJoinNoNodes( connect, net2 );

                    // CAREFUL: These may be the same or different...
                    CyVeraNet top1 = net1.TopNestedNet;
                    CyVeraNet top2 = net2.TopNestedNet;

                    if ( !top1.IsJoined )
                    {
                        // The name prefix decides only whether the supernet is named as a net join
                        // or a net tie.
                        CreateJoinedSuperNet( signal1, connect.Name.ToString().StartsWith( "Net_Join" ) );
                    }

                    // The report names top1's ultra net, which after CreateJoinedSuperNet is the
                    // join the signals now belong to.
                    analogCommon.apr.NetsJoined( CyVeraMgr.MsgMgr, CyVeraMgr.ExecName,
                        connect.Name, signal1.Name, signal2.Name, top1.UltraNet.Name );
                }
            }
        }

        /// <summary>
        /// Auto-enable vref handling must come before net-join handling, because
        /// GatherJoinedSubNets reads the AE/PO signals it sets. Vref6 handling runs after the
        /// joins, so the routability checks it makes, which follow supernets, take the joins into
        /// account.
        /// </summary>
        internal void DoInitialPlacementSpecialHandling( )
        {
            DoAllInitialAutoEnableVrefSpecialHandling();
            DoInitialStayAwakeSpecialHandling();
            DoInitialPlacedMuxHandling();
            DoInitialNetJoinHandling();
            DoInitialVref6SpecialHandling();
            DoInitialAmuxHwSpecialHandling();
        }

        /// <summary>
        /// Nets whose signal is not routable are ignored. If half Vdda is used nothing else
        /// happens, and both vref6 fields stay null. If only full Vdda is used, the last matching
        /// net becomes the vref6 net and gains the vref6 node; otherwise the sole vref6 edge is
        /// disabled.
        /// </summary>
        private void DoInitialVref6SpecialHandling( )
        {
            CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> vddaNode = MyMgr.LocMgr.PlaceToNode( CyVeraPlace.Vdda );
            CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> vddaHalfNode = MyMgr.LocMgr.PlaceToNode( CyVeraPlace.VddaHalf );
            m_vref6Node = MyMgr.LocMgr.PlaceToNode( CyVeraPlace.vref6 );
            
            CyVeraNet realVddaNet = null;

            m_isVddaFullUsed = false;
            m_isVddaHalfUsed = false;

            foreach ( CyVeraNet net in SignalNets )
            {
                foreach ( CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node in net.NodeList )
                {
                    if ( node == vddaNode )
                    {
                        // This continue skips the half-Vdda test for the same node as well, and
                        // goes to the next node.
                        if ( IsNotRoutableSignal( net.Signal ) ) continue;
                        realVddaNet = net;
                        m_isVddaFullUsed = true;
                    }
                    if ( node == vddaHalfNode )
                    {
                        if ( IsNotRoutableSignal( net.Signal ) ) continue;
                        m_isVddaHalfUsed = true;
                    }
                }
            }
            
            if ( m_isVddaHalfUsed ) return;

            if ( m_isVddaFullUsed )
            {
                m_vref6Net = realVddaNet;
                ExpandToVref6IfNeeded( m_vref6Net );
            }
            else
            {
                // Just disable the edge...
                m_vref6Edge = CyVeraMgr.SoleEdge( m_vref6Node );
                DisableVref6IfNeeded();
            }
        }


        /// <summary>
        /// Sets the reason on the local edges of each enabled vref node back to None. It runs again
        /// after chip annotation in UpdateAfterPlacement so that these edges end up routable.
        /// </summary>
        internal void EnableAutoEnableVrefIfNeeded( )
        {
            if ( m_vref1024Node != null )
            {
                CyVeraNodeData.InvalidateLocalEdges( m_vref1024Node, CyVeraNotValidForRouteReason.None );
            }
            if ( m_vref0256Node != null )
            {
                CyVeraNodeData.InvalidateLocalEdges( m_vref0256Node, CyVeraNotValidForRouteReason.None );
            }
        }

        /// <summary>
        /// Only Vref0256 and Vref1024 are stored; any other place just re-applies the already
        /// stored nodes.
        /// </summary>
        private void EnableVrefForRoute( CyVeraPlace place )
        {
            CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node = MyMgr.LocMgr.PlaceToNode( place );
            switch ( place )
            {
                case CyVeraPlace.Vref0256: m_vref0256Node = node; break;
                case CyVeraPlace.Vref1024: m_vref1024Node = node; break;
            }
            EnableAutoEnableVrefIfNeeded();
        }

        /// <summary>
        /// Only for Vref1024 does the auto net get barriers, found from the carrier box's vout
        /// node. With cross checks on, every non-barrier node found must already be in the net. All
        /// barriers are then added so the restricted net cannot route past them.
        /// </summary>
        private CyVeraNet PrepareAutoNet( CyPkVrefCell autoVref, CyVeraPlace place )
        {
            CyVeraNet autoNet = GetNet( autoVref.GetSignal( MyMgr.Design.NameMgr.FindName( "vout" ) ) );
            if ( place == CyVeraPlace.Vref1024 )
            {
                // Bleech...
                CyPkFixedFunctionBlockBox box = autoVref.Carrier as CyPkFixedFunctionBlockBox;
                CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> veranode = box.GetVeraNode( "vout" );
                List<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>> allBarriers;
                List<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>> good = CyVeraLocMgr.FindBarrierNodes( veranode, CyVeraLocMgr.AsNonBarrier_AutoEnableVref, out allBarriers );
                if ( MyMgr.IsRunCrossChecks )
                {
                    foreach ( CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> goodnode in good )
                    {
                        System.Diagnostics.Debug.Assert( autoNet.Nodes.Contains( goodnode ), "Uh oh" );
                    }
                }
                autoNet.AddBarrierNodes( allBarriers );
            }

            return autoNet;
        }

        /// <summary>
        /// Builds a NEST supernet with the auto net as the restricted member and the real vref net
        /// as the expanded one, then records both signals for join gathering. Any place other than
        /// the two vrefs would get an empty name and record no signals.
        /// </summary>
        private void FormSuperNet( CyPkVrefCell vref, CyVeraNet autoNet, CyVeraPlace place )
        {
            CyVeraNet actualNet = GetNet( vref.GetSignal( MyMgr.Design.NameMgr.FindName( "vout" ) ) );

            string superName = string.Empty;
            switch ( place )
            {
                case CyVeraPlace.Vref1024: superName = "__vref_1024_master__"; break;
                case CyVeraPlace.Vref0256: superName = "__vref_0256_master__"; break;
            }
            CyVeraSuperNet super = new CyVeraSuperNet( this, superName, CyVeraSuperNet.SuperNetType.NEST );
            super.AddSubNet( autoNet, "AutoEnable Vref as restricted" );
            super.AddSubNet( actualNet, "AutoEnable Vref as expanded" );

            switch ( place )
            {
                case CyVeraPlace.Vref1024:
                    m_AE1024vrefSignal = autoNet.Signal;
                    m_PO1024vrefSignal = actualNet.Signal;
                    break;
                case CyVeraPlace.Vref0256:
                    m_AE0256vrefSignal = autoNet.Signal;
                    m_PO0256vrefSignal = actualNet.Signal;
                    break;
            }
        }

        /// <summary>
        /// Returns early unless at least one vout signal is routable. Example: a routable vref with
        /// no auto cell only enables the vref node. An auto cell with no vref gets its
        /// barrier-limited net but no supernet.
        /// </summary>
        private void DoInitialAutoEnableVrefSpecialHandling( CyPkVrefCell vref, CyPkVrefCell autovref, CyVeraPlace place )
        {
            if ( vref == null && autovref == null ) return;

            CySignal vrefSignal = null;
            if ( vref != null ) vrefSignal = vref.GetSignal( MyMgr.Design.NameMgr.FindName( "vout" ) );
            CySignal autoVrefSignal = null;
            if ( autovref != null ) autoVrefSignal = autovref.GetSignal( MyMgr.Design.NameMgr.FindName( "vout" ) );

            if ( vrefSignal == null || !IsRoutableSignal( vrefSignal ) )
            {
                if ( autoVrefSignal == null || !IsRoutableSignal( autoVrefSignal ) ) return;
            }

            EnableVrefForRoute( place );

            if ( autovref == null ) return;

            CyVeraNet autoNet = PrepareAutoNet( autovref, place );

            if ( vref != null )
            {
                FormSuperNet( vref, autoNet, place );
            }
        }

        /// <summary>
        /// Cells are identified by GUID; if several components match the same GUID, the last one in
        /// sorted order wins.
        /// </summary>
        private void DoAllInitialAutoEnableVrefSpecialHandling()
        {
            CyPkVrefCell vref1024 = null;
            CyPkVrefCell autovref1024 = null;
            CyPkVrefCell vref0256 = null;
            CyPkVrefCell autovref0256 = null;
            
            foreach ( CyComp comp in AnalogPlacerCells.GetSortedComps( MyMgr.Design.CompMgr ) )
            {
                CyPkVrefCell vref = comp as CyPkVrefCell;
                if ( vref != null )
                {
                    if ( NorleNo.Device.FitterPSoC.Common.Mapped.CyPkVrefCell.VREF_1024.Guid == vref.Id.Guid ) vref1024 = vref;
                    if ( NorleNo.Device.FitterPSoC.Common.Mapped.CyPkVrefCell.VREF_1024_AUTO.Guid == vref.Id.Guid ) autovref1024 = vref;
                    if ( NorleNo.Device.FitterPSoC.Common.Mapped.CyPkVrefCell.VREF_0256.Guid == vref.Id.Guid ) vref0256 = vref;
                    if ( NorleNo.Device.FitterPSoC.Common.Mapped.CyPkVrefCell.VREF_0256_AUTO.Guid == vref.Id.Guid ) autovref0256 = vref;
                }
            }

            DoInitialAutoEnableVrefSpecialHandling( vref1024, autovref1024, CyVeraPlace.Vref1024 );
            DoInitialAutoEnableVrefSpecialHandling( vref0256, autovref0256, CyVeraPlace.Vref0256 );
        }

        /// <summary>
        /// Depth-first search that stops at barriers, at visited nodes and at the first API-able
        /// node on each path. It sets IsVisited, which the caller must clear afterwards.
        /// </summary>
        private void FindNearApiAbleNodes( CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node, CyVeraHNodeList result )
        {
            if ( node.Data.IsBarrier ) return;
            if ( node.Data.IsVisited ) return;
            node.Data.IsVisited = true;

            if ( node.Data.IsApiAble )
            {
                result.Add( node );
            }
            else
            {
                foreach ( CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge in node.Edges )
                {
                    foreach ( CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> fring in edge.Nodes )
                    {
                        FindNearApiAbleNodes( fring, result );
                    }
                }
            }
        }

        /// <summary>
        /// True only for nodes whose box is a fixed-function block of type SC.
        /// </summary>
        internal static bool IsNodeVerboten( CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node )
        {
            CyPkFixedFunctionBlockBox ffbox = node.Data.Box as CyPkFixedFunctionBlockBox;
            if ( ffbox != null )
            {
                CyPkFFBLocation.FFBType blktype = ffbox.Location.BlkType;
                if ( CyPkFFBLocation.FFBType.SC == blktype ) return true;
            }
            return false;
        }

        /// <summary>
        /// Marks every SC node as stay-awake verboten and collects the API-able nodes nearest to
        /// them. Visited flags are shared across all starting nodes until CleanARGNodes, so a node
        /// is collected at most once. The list comes from the cache, and the caller must return it.
        /// </summary>
        private CyVeraHNodeList GrabStayAwakeVerboten()
        {
            CyVeraHNodeList result = VeraCache.GrabHNodeList();

            foreach ( CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node in MyMgr.MyARG.Nodes )
            {
                bool isverboten = IsNodeVerboten( node );
                if ( isverboten )
                {
                    node.Data.IsStayAwakeVerboten = true;
                    FindNearApiAbleNodes( node, result );
                }
            }
            MyMgr.CleanARGNodes();

            return result;
        }

        /// <summary>
        /// Every stay-awake net gets the same barrier list. Nodes already in the net that are
        /// marked verboten are reported as invalid connections. The list goes back to the cache
        /// only after all cells are handled.
        /// </summary>
        private void DoInitialStayAwakeSpecialHandling()
        {
            CyVeraHNodeList verboten = GrabStayAwakeVerboten();

            foreach ( CyComp comp in AnalogPlacerCells.GetSortedComps( MyMgr.Design.CompMgr ) )
            {
                CyPkStayAwakeCell staywake = comp as CyPkStayAwakeCell;
                if ( staywake != null )
                {
                    CyVeraNet net = GetNet( staywake.Connect );
                    net.AddBarrierNodes( verboten );
                    analogCommon.apr.StayAwakeNet( CyVeraMgr.MsgMgr, CyVeraMgr.ExecName, net.Name );

                    foreach ( CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node in net.NodeList )
                    {
                        if ( node.Data.IsStayAwakeVerboten )
                        {
                            analogCommon.apr.StayAwakeInvalidConn( CyVeraMgr.MsgMgr, CyVeraMgr.ExecName, net.Name, staywake.Name, node.Data.Name );
                        }
                    }
                }
            }

            VeraCache.DropHNodeList( verboten );
        }

        /// <summary>
        /// For a hardware-controlled amux, every mux input net gets all IDAC and opamp nodes as
        /// barriers; a new finder is built for each such amux.
        /// </summary>
        private void DoInitialAmuxHwSpecialHandling()
        {
            foreach ( CyComp comp in AnalogPlacerCells.GetSortedComps( MyMgr.Design.CompMgr ) )
            {
                CyPkAmuxCell amux = comp as CyPkAmuxCell;
                if ( amux != null && amux.IsHardwareControl )
                {
                    CyVeraNodeFinder finder = new CyVeraNodeFinder( MyMgr.MyARG );
                    int wid = amux.MuxinWidth;
                    for ( int i=0; i<wid; ++i )
                    {
                        CyVeraNet net = GetNet( amux.GetMuxin( i ) );
                        net.AddBarrierNodes( finder.IdacNodes );
                        net.AddBarrierNodes( finder.OpampNodes );
                    }
                }
            }
        }

        private void DisablePlacesAsNeeded()
        {
            foreach ( CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge in ReservedEdges )
            {
                edge.Data.SetIsNotValidForRoute( CyVeraNotValidForRouteReason.RESERVED_RESOURCE );
            }
        }

        /// <summary>
        /// Clears every edge to None first, so only the chip's annotation and the later calls in
        /// UpdateAfterPlacement decide validity. It assumes the design's chip is a CyP3Chip.
        /// </summary>
        public void UpdateIsValidForRoute()
        {
            foreach ( CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge in MyMgr.MyARG.Edges )
            {
                edge.Data.SetIsNotValidForRoute( CyVeraNotValidForRouteReason.None );
            }

            CyP3Chip chip = MyMgr.Design.Chip as CyP3Chip;
            chip.AnnotateAnalogEdges( MyMgr );
        }

        /// <summary>
        /// Mux-guts nets keep their nodes. The old node list is returned to the cache before
        /// regathering.
        /// </summary>
        public void UpdateAfterPlacement( IEnumerable<CyVeraNet> nets )
        {
            foreach ( CyVeraNet net in nets )
            {
                if ( net.IsMuxGuts ) continue;

                if ( net.Nodes != null )
                {
                    VeraCache.DropHNodeList( net.Nodes );
                }
                net.Nodes = CyVeraHNodeList.GatherNodes( net.Signal, VeraCache );
                ExpandToVref6IfNeeded( net );

                // A signal net on a mux with no nodes and no place is an error when it is that
                // mux's mouth, or when it has more than one target; otherwise it passes silently.
                if ( net.VeraMuxes.Count != 0 && net.IsSignal && net.Nodes.IsEmpty && !net.HasPlaceForNet )
                {
                    CyVeraMux culprit = null;
                    foreach ( CyVeraMux mux in net.VeraMuxes )
                    {
                        if ( mux.Mouth == net )
                        {
                            culprit = mux;
                            break;
                        }
                    }

                    if ( culprit != null ) // maybe is hard ctl...
                    {
                        analogCommon.apr.MuxHasNoMouth( CyVeraMgr.MsgMgr, CyVeraMgr.ExecName, culprit.AmuxCell.Name );
                        MyMgr.IsDesignInvalid = true;
                    }
                    else if ( net.Signal.Targets.Count > 1 ) // else must be hard coded...
                    {
                        analogCommon.apr.MuxNoConcrete( CyVeraMgr.MsgMgr, CyVeraMgr.ExecName, net.Signal.Name );
                        MyMgr.IsDesignInvalid = true;
                    }
                }
            }

            // Order matters: the reset and annotation come first, then vref6 is disabled, auto
            // vref edges are re-enabled, and reserved edges are marked last so reservations
            // override the rest.
            UpdateIsValidForRoute();
            DisableVref6IfNeeded();
            EnableAutoEnableVrefIfNeeded();
            DisablePlacesAsNeeded();
        }

        public void UpdateAfterPlacement()
        {
            UpdateAfterPlacement( SignalNets );
        }

        /// <summary>
        /// Returns null for non-analog signals; otherwise returns the cached net or creates and
        /// caches one, so repeated calls give the same object.
        /// </summary>
        public CyVeraNet GetNet( CySignal signal )
        {
            if ( !signal.IsAnalog ) return null;

            CyVeraNet net;
            if ( m_signalNetMap.TryGetValue( signal, out net ) )
            {
                return net;
            }

            net = new CyVeraNet(this, signal);
            m_signalNetMap.Add( signal, net );
            return net;
        }

        /// <summary>
        /// The list returned by an earlier call goes back to the cache here, so callers must not
        /// keep it across calls. Over-used nets from MostNets are logged with their legs.
        /// </summary>
        public CyVeraNetList GetOverUsedNets()
        {
            if ( m_overUsedNets != null )
            {
                VeraCache.DropBigNetList( m_overUsedNets );
            }
            m_overUsedNets = VeraCache.GrabBigNetList();

            foreach ( CyVeraNet net in MostNets )
            {
                if ( net.IsOverUsed )
                {
                    m_overUsedNets.Add( net );
                    _DebugLine_( "IsOverUsed Net={0} Route={1}", net.Name, net.Route.GetLegs() );
                    _DebugLine_( "  OverUsed: {0}", net.Route.GetOverUsedLegs() );
                }
            }
            return m_overUsedNets;
        }

        internal List<CyVeraMux> Muxes
        {
            get { return m_muxes; }
        }

        internal List<CyVeraSuperNet> SuperNets
        {
            get { return m_superNets; }
        }

        internal void AddSuperNet( CyVeraSuperNet super )
        {
            m_superNets.Add( super );
        }

        private List<CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData>> ReservedEdges
        {
            get { return m_reservedEdges; }
        }

        internal void AddReservedEdge( CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge )
        {
            m_reservedEdges.Add( edge );
        }

        internal List<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>> EmptyNodeList
        {
            get { return m_emptyNodeList; }
        }


        public IEnumerable<CyVeraNet> SignalNets
        {
            get { return m_itorSignal; }
        }
        public IEnumerable<CyVeraNet> MuxGutsNets
        {
            get { return m_itorMuxGuts; }
        }
        public IEnumerable<CyVeraNet> StaticNets
        {
            get { return m_itorStatic; }
        }
        public IEnumerable<CyVeraNet> MostNets
        {
            get { return m_itorMost; }
        }
        public IEnumerable<CyVeraNet> AllNets
        {
            get { return m_itorAll; }
        }

        /// <summary>
        /// Negation of IsRoutableSignal, so a null signal counts as not routable.
        /// </summary>
        public bool IsNotRoutableSignal( CySignal signal )
        {
            return !IsRoutableSignal( signal );
        }
        /// <summary>
        /// Not routable if the signal is null, has fewer than two targets or has no nodes; routable
        /// with two or more nodes. Exactly one node means searching related nets for a second one;
        /// for example, a single-node net that has a place returns true.
        /// </summary>
        public bool IsRoutableSignal( CySignal signal )
        {
            if ( signal == null ) return false;
            if ( signal.Targets.Count < 2 ) return false;
            
            CyVeraNet net = GetNet( signal );
            if ( net.Nodes.IsEmpty ) return false;
            if ( net.Nodes.Count >= 2 ) return true;


            Dictionary<CyVeraNet, bool> seen = new Dictionary<CyVeraNet, bool>();
            return AreTwoOrMoreGathered( net, net.SoleNode, seen );
        }

        /// <summary>
        /// The seen dictionary stops cycles. A place, or any node other than the one already held,
        /// gives true. Otherwise the search recurses through every mux arm and mouth, then the
        /// ultra net if it differs, or else the subnets of a supernet. Example: a sole-node arm
        /// whose mux mouth holds another node gives true.
        /// </summary>
        private bool AreTwoOrMoreGathered( CyVeraNet net, CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> have, Dictionary<CyVeraNet, bool> seen )
        {
            bool result = false;
            if ( seen.ContainsKey( net ) ) return result;
            seen[net] = true;

            // If it has a place for net, than count is always two...
            if ( net.HasPlaceForNet ) return true;

            foreach ( CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node in net.NodeList )
            {
                if ( node != have ) return true;
            }

            foreach ( CyVeraMux mux in net.VeraMuxes )
            {
                foreach ( CyVeraNet arm in mux.Targets )
                {
                    result = AreTwoOrMoreGathered( arm, have, seen );
                    if ( result ) return result;
                }
                result = AreTwoOrMoreGathered( mux.Mouth, have, seen );
                if ( result ) return result;
            }

            CyVeraNet ultra = net.UltraNet;
            if ( net != ultra )
            {
                result = AreTwoOrMoreGathered( ultra, have, seen );
                if ( result ) return result;
            }
            else 
            {
                CyVeraSuperNet superNet = net.AsSuperNet;
                if ( superNet != null )
                {
                    foreach ( CyVeraNet subnet in superNet.SubNets )
                    {
                        result = AreTwoOrMoreGathered( subnet, have, seen );
                        if ( result ) return result;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// For each signal net, a net holding the half SAR Vdda node together with a SAR's vref
        /// node marks that SAR as using half Vdda. The flags are never cleared here.
        /// </summary>
        internal void GatherSarVddaConnectionInfo()
        {
            CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> sarvddaNode = MyMgr.LocMgr.PlaceToNode( CyVeraPlace.SarVdda );

            CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> sarvddaHalfNode = MyMgr.LocMgr.PlaceToNode( CyVeraPlace.SarVddaHalf );
            CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> sar0vrefNode = MyMgr.LocMgr.PlaceToNode( CyVeraPlace.Sar0Vref );
            CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> sar1vrefNode = MyMgr.LocMgr.PlaceToNode( CyVeraPlace.Sar1Vref );

            foreach ( CyVeraNet net in SignalNets )
            {
                bool isSar0 = false;
                bool isSar1 = false;
                bool isHalf = false;

                foreach ( CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node in net.NodeList )
                {
                    if ( node == sarvddaHalfNode )
                    {
                        isHalf = true;
                    }
                    if ( node == sar0vrefNode )
                    {
                        isSar0 = true;
                    }
                    if ( node == sar1vrefNode )
                    {
                        isSar1 = true;
                    }
                }

                if ( isSar0 && isHalf ) m_isVddaHalfUsedForSar0 = true;
                if ( isSar1 && isHalf ) m_isVddaHalfUsedForSar1 = true;
            }
        }

        /// <summary>
        /// Copies the bus and global pump needs computed by LocMgr onto the chip, which is cast to
        /// CyP3Chip.
        /// </summary>
        public void GetPumpSettings()
        {
            bool needBusPump;
            bool needGlobalPump;
            MyMgr.LocMgr.GetNeedPumps( out needBusPump, out needGlobalPump );
            ((CyP3Chip)MyMgr.Design.Chip).IsNeedAnalogMuxBusPump = needBusPump;
            ((CyP3Chip)MyMgr.Design.Chip).IsNeedAnalogGlobalPump = needGlobalPump;
        }

        #region ICyAnalogCgNetMgr Members

        /// <summary>
        /// Lazily wraps the typed StaticNets as interface nets, yielding one at a time.
        /// </summary>
        IEnumerable<ICyAnalogCgNet> ICyAnalogCgNetMgr.StaticNets
        {
            get 
            {
                foreach ( CyVeraNet net in this.StaticNets )
                {
                    ICyAnalogCgNet icyanalognet = net;
                    yield return icyanalognet;
                }
            }
        }

        /// <summary>
        /// Enumerating this before Initialize fails, because m_muxes is still null.
        /// </summary>
        IEnumerable<ICyAnalogCgMux> ICyAnalogCgNetMgr.Muxes
        {
            get 
            {
                foreach ( CyVeraMux mux in this.Muxes )
                {
                    ICyAnalogCgMux icyanalogmux = mux;
                    yield return icyanalogmux;
                }
            }
        }

        #endregion
    }
}
