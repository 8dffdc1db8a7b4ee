/*
 * Checks a P3 chip's bitstream by building one DMA controller for each P3_DMA device and wiring
 * the DSI pins to them when the chip is constructed. ProcessBitstream makes two passes over the
 * sections, first the non-constant ones and then the constant ones. Each section goes by its type
 * and location to the matching UDB, DSI, IO port, fixed-function block, DMA controller or
 * interrupt controller. A failure stops the whole call, and a full success logs the resources in
 * use. MapJacks, PropagateSignals and VerifySignals run the base step first and then do the same
 * work for each DMA controller. CreateFFBAt builds the P3 analog block types and hands each of
 * them the mapped clock cell.
 */
#region Using Directives

using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.BitStreamVerifier;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.P35.Mapped;

#endregion

namespace NorleNo.Device.FitterPSoC.P35.BitStreamVerifier
{
    internal class CyP3BVChip : CyPkBVChip
    {
        #region Constructor
        /// <summary>
        /// The DMAC array must be filled before ConnectDsiPins runs, because the override indexes
        /// m_dmacs to connect the DMAC pins.
        /// </summary>
        public CyP3BVChip( int udbPairRows, int udbPairCols, CyPkChip chip, CyPkBVLog log ) :
            base( udbPairRows, udbPairCols, chip, log )
        {
            // create all of the dmacs
            var dmaInfo = chip.DeviceNode.IpBlocks.GetIPBlockInfo("P3_DMA");
            // The array length is the device count for P3_DMA, so a count of 1 gives a single
            // controller named "dmac_0".
            m_dmacs = new CyP3BVDmac[dmaInfo.DeviceCount];

            // init each dma controller
            for (int i = 0; i < dmaInfo.DeviceCount; i++)
            {
                // The loop index becomes the DRQ/HOD id, and GetDmacAt later uses that id to index
                // m_dmacs directly.
                var dmacLocation = new CyPkDrqHodLocation(0, (byte) i);
                m_dmacs[i] = new CyP3BVDmac(dmacLocation, chip.Params, "dmac_" + i, log);
            }

            ConnectDsiPins();
        }
        #endregion

        #region Private Methods

        protected override CyPkBVIOPort CreateIOPort(CyLocation location, string name, CyPkBVLog log)
        {
            // Each IO port is sized by the device's number of IO boxes per port.
            return new CyP3BVIOPort( location, name, m_chip.DeviceNode.DeviceParams.NumIoBoxesPerPort, log );
        }
        #endregion

        #region CyPkBVChip Interface
        /// <summary>
        /// Non-constant sections are processed in the first loop and constant (initial value)
        /// sections in the second, so constant sections are applied after every other section. A
        /// failure in the first pass returns before any constant section is seen.
        /// </summary>
        public override CyErr ProcessBitstream( CyConfigBits bitstream )
        {
            var retVal = CyErr.Ok;

            // first pass -- append all values
            foreach ( var section in bitstream )
            {
                // skip over constant sections
                if (section.InitializationType == CyConfigBitsSection.InitType.CONST)
                    continue;
                // The section type chooses the case, and the location is cast with "as" to the
                // type that case expects. A section whose block is not found at that location is
                // skipped and leaves retVal unchanged.
                var bsType = GetBitSectionType( section );
                var location = GetLocation( section, bsType );

                switch ( bsType )
                {
                    case CyPkBVBitSectionType.HC:
                        var hcLocation = location as CyPkBVUdbPairLocation;
                        var hc         = GetUdbHCAt( hcLocation );
                        if (hc != null)
                            retVal = hc.ProcessBitstream( section );
                        break;
                    // An HV section feeds both the HV switch and the UDB pair's PI processing,
                    // which gets 64 as its second argument. Both read the same section.
                    case CyPkBVBitSectionType.HV:
                        var hvLocation = location as CyPkBVUdbPairLocation;
                        var hv         = GetUdbHVAt( hvLocation );
                        if (hv != null)
                            retVal = hv.ProcessBitstream( section );

                        var pi         = GetUdbPairAt( hvLocation );
                        if (pi != null)
                            retVal = pi.ProcessPiBitstream( section, 64 );
                        break;
                    case CyPkBVBitSectionType.Udb:
                        var udbLocation = location as CyPkUdbLocation;
                        var udb         = GetUdbAt( udbLocation );
                        if (udb != null)
                            retVal      = udb.ProcessBitstream( section );
                        break;
                    case CyPkBVBitSectionType.DsiHC:
                        var dsiHCLocation = location as CyPkDsiSwitchLocation;
                        var dsiHC         = GetDsiHCAt( dsiHCLocation );
                        if (dsiHC != null)
                            retVal        = dsiHC.ProcessBitstream( section );
                        break;
                    // A DSI HV section, like a UDB HV section, goes both to the DSI HV switch and
                    // to the DSI channel's PI processing with 64.
                    case CyPkBVBitSectionType.DsiHV:
                        var dsiHVLocation = location as CyPkDsiSwitchLocation;
                        var dsiHV         = GetDsiHVAt( dsiHVLocation );
                        if (dsiHV != null)
                            retVal        = dsiHV.ProcessBitstream( section );
                        var dsiCh         = GetDsiChannelAt( dsiHVLocation );
                        if (dsiCh != null)
                            retVal        = dsiCh.ProcessPiBitstream( section, 64 );
                        break;
                    case CyPkBVBitSectionType.IOPort:
                        var ioPortLocation = location as CyPkIOPortLocation;
                        var ioPort         = GetIOPortAt( ioPortLocation );
                        if (ioPort != null)
                            retVal         = ioPort.ProcessBitstream( section );
                        break;
                    // Pin configuration sections go to the same IO port object as IOPort sections,
                    // but through ProcessConfigBitstream.
                    case CyPkBVBitSectionType.IOPinsConfig:
                        var ioPortConfigLocation = location as CyPkIOPortLocation;
                        var ioPortConfig         = GetIOPortAt( ioPortConfigLocation );
                        if ( ioPortConfig != null )
                            retVal               = ioPortConfig.ProcessConfigBitstream( section );
                        break;
                    case CyPkBVBitSectionType.FixedFunctionBlock:
                        var ffbLocation = location as CyPkFFBLocation;
                        var ffb         = GetFixedFunctionBlockAt( ffbLocation );
                        if (ffb != null)
                            retVal      = ffb.ProcessBitstream( section );
                        break;
                    // DMAC sections and DMA configuration-space sections both resolve to the same
                    // controller by DrqHodId. They differ only in which processing method is
                    // called.
                    case CyPkBVBitSectionType.DMAC:
                        var drqHodLocation = location as CyPkDrqHodLocation;
                        var dmac           = GetDmacAt( drqHodLocation );
                        if (dmac != null)
                            retVal         = dmac.ProcessBitstream( section );
                        break;
                    case CyPkBVBitSectionType.DMA: //DMA Configuration Space
                        var drqHodLocationForDMAConfig = location as CyPkDrqHodLocation;
                        var dmaForDMAConfig = GetDmacAt(drqHodLocationForDMAConfig);
                        if (dmaForDMAConfig != null)
                            retVal = dmaForDMAConfig.DmaProcessBitStream(section);
                        break;
                    // The interrupt controller's id from the location is passed along with the
                    // section.
                    case CyPkBVBitSectionType.InterruptController:
                        var driqControllerLocation = location as CyPkIntrHodLocation;
                        var driqController         = GetIntrControllerAt( driqControllerLocation );
                        if (driqController != null)
                            retVal = driqController.ProcessBitstream( section, driqControllerLocation.IntrHodId );
                        break;
                    // Unknown and ignored sections leave retVal as it was, so they cannot fail the
                    // pass.
                    case CyPkBVBitSectionType.Unknown:
                    case CyPkBVBitSectionType.Ignored:
                        break;
                }

                // check if we failed and return
                if ( retVal.IsNotOk )
                    return retVal;
            }

            // handle initial values
            foreach ( var section in bitstream )
            {
                // skip over non-constant sections
                if (section.InitializationType != CyConfigBitsSection.InitType.CONST)
                    continue;

                // This second pass dispatches the same way as the first and differs only in which
                // sections it keeps.
                var bsType = GetBitSectionType( section );
                var location = GetLocation( section, bsType );

                switch ( bsType )
                {
                    case CyPkBVBitSectionType.HC:
                        var hcLocation = location as CyPkBVUdbPairLocation;
                        var hc = GetUdbHCAt( hcLocation );
                        if (hc != null)
                            retVal = hc.ProcessBitstream( section );
                        break;
                    case CyPkBVBitSectionType.HV:
                        var hvLocation = location as CyPkBVUdbPairLocation;
                        var hv = GetUdbHVAt( hvLocation );
                        if (hv != null)
                            retVal = hv.ProcessBitstream( section );

                        var pi         = GetUdbPairAt( hvLocation );
                        if (pi != null)
                            retVal = pi.ProcessPiBitstream( section, 64 );
                        break;
                    case CyPkBVBitSectionType.Udb:
                        var udbLocation = location as CyPkUdbLocation;
                        var udb = GetUdbAt( udbLocation );
                        if (udb != null)
                            retVal = udb.ProcessBitstream( section );
                        break;
                    case CyPkBVBitSectionType.DsiHC:
                        var dsiHCLocation = location as CyPkDsiSwitchLocation;
                        var dsiHC = GetDsiHCAt( dsiHCLocation );
                        if (dsiHC != null)
                            retVal = dsiHC.ProcessBitstream( section );
                        break;
                    case CyPkBVBitSectionType.DsiHV:
                        var dsiHVLocation = location as CyPkDsiSwitchLocation;
                        var dsiHV = GetDsiHVAt( dsiHVLocation );
                        if (dsiHV != null)
                            retVal = dsiHV.ProcessBitstream( section );
                        var dsiCh = GetDsiChannelAt( dsiHVLocation );
                        if (dsiCh != null)
                            retVal = dsiCh.ProcessPiBitstream( section, 64 );
                        break;
                    case CyPkBVBitSectionType.IOPort:
                        var ioPortLocation = location as CyPkIOPortLocation;
                        var ioPort = GetIOPortAt( ioPortLocation );
                        if (ioPort != null)
                            retVal = ioPort.ProcessBitstream( section );
                        break;
                    case CyPkBVBitSectionType.IOPinsConfig:
                        var ioPortConfigLocation = location as CyPkIOPortLocation;
                        var ioPortConfig = GetIOPortAt( ioPortConfigLocation );
                        if ( ioPortConfig != null )
                            retVal = ioPortConfig.ProcessConfigBitstream( section );
                        break;
                    case CyPkBVBitSectionType.FixedFunctionBlock:
                        var ffbLocation = location as CyPkFFBLocation;
                        var ffb = GetFixedFunctionBlockAt( ffbLocation );
                        if (ffb != null)
                            retVal = ffb.ProcessBitstream( section );
                        break;
                    case CyPkBVBitSectionType.DMAC:
                        var drqHodLocation = location as CyPkDrqHodLocation;
                        var dmac           = GetDmacAt( drqHodLocation );
                        if (dmac != null)
                            retVal         = dmac.ProcessBitstream( section );
                        break;
                    case CyPkBVBitSectionType.DMA: //DMA Configuration Space
                        var drqHodLocationForDMAConfig = location as CyPkDrqHodLocation;
                        var dmaForDMAConfig = GetDmacAt(drqHodLocationForDMAConfig);
                        if (dmaForDMAConfig != null)
                            retVal = dmaForDMAConfig.DmaProcessBitStream(section);
                        break;
                    case CyPkBVBitSectionType.InterruptController:
                        var driqControllerLocation = location as CyPkIntrHodLocation;
                        var driqController = GetIntrControllerAt( driqControllerLocation );
                        if (driqController != null)
                            retVal = driqController.ProcessBitstream( section, driqControllerLocation.IntrHodId );
                        break;
                    case CyPkBVBitSectionType.Unknown:
                    case CyPkBVBitSectionType.Ignored:
                        break;
                }

                // check if we failed and return
                if ( retVal.IsNotOk )
                    return retVal;
            }

            // The resource summary is written only when both passes finish without error.
            var resList = FindUtilizedResources();
            Log.WriteUtilizedResources( resList );
            return retVal;
        }

        /// <summary>
        /// P3 analog blocks receive m_clockCell cast to CyP3ClockBlockCell. That is null if
        /// MapClockCell found no clock cell or if the cell is of another type. Timers use the
        /// common timer class, and every other block type falls back to the base class.
        /// </summary>
        public override CyPkBVFixedFunctionBlock CreateFFBAt( CyPkFFBLocation location, string ffbName )
        {
            var ffb = null as CyPkBVFixedFunctionBlock;
            switch ( location.BlkType )
            {
                case CyPkFFBLocation.FFBType.Comparator:
                    ffb = new CyP3BVComparator( location, ffbName, m_clockCell as CyP3ClockBlockCell, Log );
                    break;
                case CyPkFFBLocation.FFBType.DSM:
                    ffb = new CyP3BVDsm( location, ffbName, m_clockCell as CyP3ClockBlockCell, Log );
                    break;
                case CyPkFFBLocation.FFBType.SC:
                    ffb = new CyP3BVSwitchedCap( location, ffbName, m_clockCell as CyP3ClockBlockCell, Log );
                    break;
                case CyPkFFBLocation.FFBType.VIDAC:
                    ffb = new CyP3BVVidac( location, ffbName, m_clockCell as CyP3ClockBlockCell, Log );
                    break;
                case CyPkFFBLocation.FFBType.Timer:
                    ffb = new CyPkBVTimer(location, ffbName, Log);
                    break;
                case CyPkFFBLocation.FFBType.SAR:
                    ffb = new CyP3BVSar( location, ffbName, m_clockCell as CyP3ClockBlockCell, Log );
                    break;
                default:
                    ffb = base.CreateFFBAt( location, ffbName );
                    break;
            }

            return ffb;
        }

        public override CyErr MapJacks()
        {
            // DMA jacks are mapped only when the base mapping succeeded, so a base failure is
            // returned unchanged.
            var retVal = base.MapJacks();

            // if we haven't failed yet, then map the dma jacks
            if ( retVal.IsOk )
                retVal = MapDmaJacks();

            return retVal;
        }

        public override CyErr PropagateSignals()
        {
            // The DMA controllers propagate in array order after the base, and the first
            // controller that fails ends the loop with its error.
            var retVal = base.PropagateSignals();

            // propagate the dmac jacks also
            foreach ( var dmac in m_dmacs )
            {
                retVal = dmac.PropagateSignals();

                // if we failed, don't bother continuing
                if ( retVal.IsNotOk )
                    return retVal;
            }

            return retVal;
        }
        #endregion

        #region CyPkBVChip Overrides
        /// <summary>
        /// Looks up the clock block at fixed-function index 0. If there is no carrier, or it
        /// carries no cell, m_clockCell is left as it was. The explicit cast throws if the carried
        /// cell is not a CyPkClockBlockCell.
        /// </summary>
        protected override void MapClockCell()
        {
            // find the clock block
            var clockCarrier = m_chip.GetFFBAt( CyPkFFBLocation.FFBType.Clock, 0 );
            if ( clockCarrier == null )
                return;
            if ( clockCarrier.IsCarryingCell == false )
                return;

            m_clockCell = (CyPkClockBlockCell) clockCarrier.CarriedAsCell;
        }

        /// <summary>
        /// The DMA controllers are verified in array order after the base, and the first failure is
        /// returned at once.
        /// </summary>
        public override CyErr VerifySignals()
        {
            var retVal = base.VerifySignals();

            foreach ( var dmac in m_dmacs )
            {
                retVal = dmac.VerifySignals();
                if ( retVal.IsNotOk )
                    return retVal;
            }

            return retVal;
        }

        /// <summary>
        /// Only entries whose parsed name is the DMAC resource are handled here. The parsed index
        /// picks the controller, the type picks the mux, and the type index picks the position in
        /// that mux. After that come, in order, the base DSI wiring, the fixed-function DRQ wiring
        /// and the link from DMA terminal outputs to the interrupt mux.
        /// </summary>
        protected override void ConnectDsiPins()
        {
            var deviceParams = m_chip.DeviceNode.DeviceParams;

            // process each entry in the DSI map for the chip -- if its a DMA connect it, else pass it to base
            foreach ( var dsiLocation in deviceParams.DsiLocationMap.Keys )
            {
                var connectionList = deviceParams.DsiLocationMap[dsiLocation];
                foreach ( var connection in connectionList )
                {
                    // Default (null key and value) pairs in a connection list are skipped before
                    // GetDsiInfo parses them.
                    if (connection.Equals(default(KeyValuePair<string, string>)))
                        continue;

                    string name;
                    int index;
                    string type;
                    int typeIndex;
                    CyPkDsi.GetDsiInfo( connection, out name, out index, out type, out typeIndex );
                    if (name != CyPkBVResource.DMAC)
                        continue;

                    // connect the dmac pin
                    ConnectDMACPin(dsiLocation, index, type, typeIndex);
                }
            }

            base.ConnectDsiPins();
            ConnectFixedFunctionDrqs();
            ConnectDmaOutToInterruptMux();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// DMA controller i is paired with the chip's DRQ i, and a pair is skipped if either side
        /// is null. An exception is turned into a CyErr, and the remaining controllers are then
        /// left unmapped.
        /// </summary>
        private CyErr MapDmaJacks()
        {
            var retVal = CyErr.Ok;
            try
            {
                for ( int dmacIdx = 0; dmacIdx < m_dmacs.Length; dmacIdx++ )
                {
                    var dmac = m_dmacs[dmacIdx];
                    var drq = m_chip.GetDrqAt( dmacIdx );
                    if ( dmac != null &&
                        drq != null )
                    {
                        dmac.MapJacks( drq );
                    }
                }
            }
            catch ( System.Exception ex )
            {
                retVal = new CyErr( ex );
            }

            return retVal;
        }

        /// <summary>
        /// Only DMA controller 0 and interrupt controller 0 are wired together. The first half of
        /// the interrupt positions take the Termout0 muxes, and the rest take the Termout1 muxes,
        /// with the mux counter starting again at 0 for each half. With 32 interrupts, positions
        /// 0–15 use Termout0 0–15 and positions 16–31 use Termout1 0–15. With 33, integer division
        /// gives the first half 16 positions and the second half 17 (Termout1 0–16).
        /// </summary>
        private void ConnectDmaOutToInterruptMux()
        {
            const int dmacIdx  = 0;
            const int driqCtrl = 0;
            int dmaIdx;

            // connect the dmac and the interrupt controller together
            CyPkBVIntrController driqController = GetIntrControllerAt( driqCtrl );
            CyP3BVDmac           dmac          = GetDmacAt( dmacIdx );

            // connect the first set of controllers
            int driqIdx = 0;
            for ( dmaIdx = 0;
                  dmaIdx < ( m_chip.DeviceNode.DeviceParams.NumInterruptsPerController / 2 );
                  dmaIdx++ )
            {
                driqController.ConnectDmaMuxOutToIrqMux( dmac.Termout0Muxes, dmaIdx, driqIdx );
                driqIdx++;
            }

            // connect the second set
            driqIdx = 0;
            for ( ;
                  dmaIdx < m_chip.DeviceNode.DeviceParams.NumInterruptsPerController;
                  dmaIdx++ )
            {
                driqController.ConnectDmaMuxOutToIrqMux( dmac.Termout1Muxes, dmaIdx, driqIdx );
                driqIdx++;
            }
        }

        /// <summary>
        ///     This will look for any connection to a fixed function block.
        /// </summary>
        private void ConnectFixedFunctionDrqs()
        {
            // A null P3_DMA entry skips all wiring. For each controller, DRQ index i reads the DSI
            // wire at DmaToDsiLocation(i), which does not depend on the controller index, so every
            // controller gets the same signals. A location without a wire is skipped.
            var deviceParams = m_chip.DeviceNode.DeviceParams;
            var dmaInfo = m_chip.DeviceNode.IpBlocks.GetIPBlockInfo("P3_DMA");

            // process each dma controller
            for (var dmaIdx = 0; dmaInfo != null && dmaIdx < dmaInfo.DeviceCount; dmaIdx++)
            {
                for (var drqIdx = 0; drqIdx < deviceParams.NumDrqsPerController; drqIdx++)
                {
                    var dsiLocation = deviceParams.DmaToDsiLocation(drqIdx);
                    var signal = GetDsiWire(dsiLocation);
                    if (signal != null)
                        m_dmacs[dmaIdx].ConnectFFBToDrqMux( signal, drqIdx );
                }
            }
        }

        /// <summary>
        ///     This will connect the dsi signal to the requested dmac's drq.
        /// </summary>
        private void ConnectDMACPin( CyDSILocation dsiLocation, int dmacIdx, string type, int idx )
        {
            // Nothing is connected when the DSI location has no wire, and any type other than the
            // four handled here is ignored.
            var signal = GetDsiWire( dsiLocation );
            if (signal != null)
            {
                switch (type)
                {
                    case "dmareq":
                        m_dmacs[dmacIdx].ConnectUdbToDrqMux(signal, idx);
                        break;
                    case "termin":
                        // For "termin", the index parsed from the DSI entry is replaced by the
                        // position the device parameters give for this DSI location.
                        idx = m_chip.DeviceNode.DeviceParams.LocateFFBinTermin(dsiLocation);
                        m_dmacs[dmacIdx].ConnectToTerminMux(signal, idx);
                        break;
                    case "termout0":
                        m_dmacs[dmacIdx].ConnectToTermOut0Mux(signal, idx);
                        break;
                    case "termout1":
                        m_dmacs[dmacIdx].ConnectToTermOut1Mux(signal, idx);
                        break;
                }
            }
        }
        #endregion

        #region Indexers
        /// <summary>
        /// The DRQ/HOD id indexes the array directly, so an id outside the array throws
        /// IndexOutOfRangeException.
        /// </summary>
        private CyP3BVDmac GetDmacAt( CyPkDrqHodLocation location )
        {
            return Dmacs[location.DrqHodId];
        }
        #endregion

        #region Properties
        public CyP3BVDmac GetDmacAt( int idx )
        {
            return m_dmacs[idx];
        }

        protected CyP3BVDmac[] Dmacs
        {
            get { return m_dmacs; }
        }
        #endregion

        #region Private Members
        private CyP3BVDmac[] m_dmacs;
        #endregion
    }
}
