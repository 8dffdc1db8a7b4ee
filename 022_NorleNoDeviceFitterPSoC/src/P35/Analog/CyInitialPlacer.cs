using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.IO;

using NorleNo.Common.Base;
using NorleNo.Common.Db;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Systems;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Placer;
using NorleNo.Device.FitterPSoC.P35.Arch;
using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Device.FitLib.Tools;

namespace NorleNo.Device.FitterPSoC.P35.Analog
{
    /// <summary>
    /// This performs an initial random placement of the analog cells.  It
    /// starts by looking for analog cells which are connected to other analog
    /// cells through Analog Muxes.  It then finds a mapping between Analog
    /// Muxes and the potential FixedFunctionBlocks.  Then it tries to place
    /// components which may be Vref sensistive on a FFB which is satisfied
    /// by the Vref connected to it.  Next it start actually doing the placement
    /// by placing the cells which are connected to fixed IO blocks first.  Then
    /// FFBS which are already fixed.  Then unfixed cells connected to FFblocks
    /// are placed followed by IOs.
    /// 
    /// Once the initial placement is completed, the CyInitialPlacer makes a
    /// determination of the left-right capsense connection and prepares the
    /// analog muxes used in capsense connections crossovering routing so that
    /// left connections use the left connection and right connections use
    /// the right connection.
    /// 
    /// There are a few assumptions that the placer makes.  The first is that
    /// a csabuf's location is either fixed, or not fixed but connected to
    /// a fixed IO on one of its inputs or to Vout on its Vout output.  In other
    /// such cases things may go badly.  Each one of the analog ffb's elements
    /// (vidac, csabuf, opamp, lpf, comparator) are identified by a blktype and
    /// a blkid.  The program assumes that these blktypes and blkids will
    /// not change.
    ///
    /// Lastly, because of the specialized nature of most of the analog blocks,
    /// we assume that the port wide restrictions coming out of s8ioregcontrol
    /// are correct and that if an IO is placed on each port the placement will be
    /// valid.
    /// </summary>
    internal class CyInitialPlacer
    {
        /// <summary>
        /// The number of passes through the analog cells to try to place things
        /// while divying them up into several placment types.
        /// </summary>
        private const int NUMPASSES = 5;
        /// <summary>
        /// Each placement pass is identified by a placement iteration.
        /// </summary>
        private enum PlacementIteration
        {
            // The first pass handle IO cells which are connected to
            // fixed IO blocks
            FixedPinFFBs,
            Capsense,
            // Start placing cells which have paired placement constraints.
            PairedFFBs,
            // Starts placing analog blocks
            RemainingFFBs,
            // Places everything else.
            RemainingIOs
        };

        // This is the random number generator used to provide consistent
        // fitting to a given seed.
        private ICyRandom m_rand;
        // The VeraMgr managers the set of movable and fixed cells which are
        // tryig to be placed.
        private CyVeraMgr m_mgr;
        // Indicates whether capsense signals may cross over between the left
        // and right AMUX connections.  This is only the case when the design
        // has at most a single csabuf.
        public bool CanCrossoverCapsenseIO
        {
            // Zero or one csabuf allows crossover; with two or more, each capsense connection must
            // stay on its own side.
            get { return m_numCsAbufs <= 1; }
        }
        /// <summary>
        /// Caches the design being analyzed and placed
        /// </summary>
        private CyPkDesignMapped m_design;
        /// <summary>
        /// Caches the chip being managed.
        /// </summary>
        private CyP3Chip m_chip;
        /// <summary>
        /// The number of csabuf cells in the design.
        /// </summary>
        private int m_numCsAbufs;
        /// <summary>
        /// Accessors to ease efforts to cache the Pin and System models.
        /// </summary>
        protected CyPkPinModel PinModel { private set; get; }
        protected CySystemModel SystemModel { private set; get; }

        /// <summary>
        /// Returns reference to CyVeraMgr object
        /// </summary>
        protected CyVeraMgr Mgr
        {
            get { return m_mgr; }
            private set { m_mgr = value; }
        }

        /// <summary>
        /// Returns FixedCells list from CyVeraMgr object
        /// </summary>
        protected IList<CyPkCell> FixedCells
        {
            get { return m_mgr.FixedCells; }
        }

        /// <summary>
        /// Returns MovableCells list from CyVeraMgr object
        /// </summary>
        protected IList<CyPkCell> MovableCells
        {
            get { return m_mgr.MovableCells; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="manager">the manager containing the elements on which
        /// we are applying the initial placement algorythm</param>
        public CyInitialPlacer( CyVeraMgr manager )
        {
            Mgr = manager;
            Initialize( manager.Design );
        }

        /// <summary>
        /// Initialize the internal data structures this requires.
        /// </summary>
        private void Initialize( CyPkDesignMapped design )
        {
            m_design = design;
            m_chip = (CyP3Chip)m_design.Chip;

            // The seed is a constant, so the same design always gets the same random choices and
            // the same placement.
            m_rand = Mgr.CreateCyRandom( 3201983 );
            // This count is taken once at construction, so CanCrossoverCapsenseIO reflects the
            // csabufs present at that moment.
            m_numCsAbufs = CountComponents<CyPkCsAbufCell>();

            this.PinModel = this.m_design.DB.DWRMgr.GetResourceModel<CyPkPinModel>( CyResourceType.Pin );
            this.SystemModel = this.m_design.DB.DWRMgr.GetResourceModel<CySystemModel>( CyResourceType.System );
        }

        /// <summary>
        /// Performs an initial placement of CyV3AnalogCell derivatives.
        /// </summary>
        /// <param name="rpt">The location to place the resulting report.</param>
        /// <returns>A bool value indicating success</returns>
        public bool RunInitialPlacer( TextWriter rpt )
        {
            // Each stage runs only if every earlier one succeeded; the order matters because USB
            // and abuf preprocessing reserve pins and fix cells that the later placement steps
            // read.
            bool ret = PreprocessUsbCells() && PreprocessAbufCells() && PreprocessPairedComponents() &&
                PlaceFixedCells() && PlaceInferredCells() && PlaceCsAbufCells() && PlaceUnfixedCells();

                // Capsense amux wiring preferences are set only after a complete placement, since
                // they read the side of each placed csabuf.
                if ( ret )
                {
                    // At this stage the casbuf elements should have been placed
                    // according to their connections and available fixed
                    // IO for their Vout.
                    PrepareCapsenseAmuxes();
                }

            // The placement dump is written even when a stage failed, so the report shows how far
            // placement got.
            rpt.WriteLine( "Initial Analog Placement Results:" );
            CyVeraPlacer.DumpPlacement( rpt, MovableCells, FixedCells );

            // The consistency check runs only when placement succeeded, because the && stops at
            // the first false.
            return ret && CyP3PlaceUtils.CheckCellConsistency( this.m_design.CompMgr );
        }

        /// <summary>
        /// Preprocesses the USB cells among the fixed and the movable cells.
        /// </summary>
        /// <returns>A bool value indicating success</returns>
        private bool PreprocessUsbCells()
        {
            foreach( CyPkCell cell in FixedCells )
            {
                CyPkUsbCell usbCell=cell as CyPkUsbCell;
                if(usbCell != null)
                    if ( !PreprocessUsbCell(usbCell) )
                        return false;
            }

            foreach( CyPkCell cell in MovableCells )
            {
                CyPkUsbCell usbCell=cell as CyPkUsbCell;
                if(usbCell != null)
                    if ( !PreprocessUsbCell(usbCell) )
                        return false;
            }

            return true;
        }

        private bool PreprocessAbufCells()
        {
            // Handle Fixed Abufs
            for ( int i = FixedCells.Count - 1; i >= 0; i-- )
            {
                CyPkAbufCell abuf = FixedCells[ i ] as CyPkAbufCell;
                if ( abuf != null &&
                    ! PreprocessFixedAbuf( abuf ) )
                {
                    return false;
                }
            }

            // Movable Cells
            for ( int i = MovableCells.Count - 1; i >= 0; i-- )
            {
                CyPkAbufCell abuf = MovableCells[ i ] as CyPkAbufCell;
                if ( abuf != null &&
                    ! PreprocessMovableAbuf( abuf ) )
                {
                    return false;
                }
            }

            return true;
        }

        private CyPort GetVoutFromAbuf( CyPkAbufCell cell )
        {
            foreach ( CyPort port in cell.Ports )
            {
                if ( port.PortDef == m_design.CompDefAbufCell.Vout )
                {
                    return port;
                }
            }

            return null;
        }

        /// <summary>
        /// Splits the IO cells on the Vout signal of an abuf into the movable ones
        /// and the fixed ones whose location is one of the consistent locations.
        /// A terminal reserve cell on a two-target Vout signal is removed first.
        /// </summary>
        /// <param name="cell">The abuf cell whose Vout is examined</param>
        /// <param name="consistentLocations">The IO locations consistent with the abuf</param>
        /// <param name="movableIOs">The IO cells which are not fixed</param>
        /// <param name="consistentIOs">The fixed IO cells at a consistent location</param>
        private void DivvyAndWinnowAbufVout( CyPkAbufCell cell, CyVector<CyPkIOBoxLocation> consistentLocations,
            out CyVector<CyPkIOCell> movableIOs, out CyVector<CyPkIOCell> consistentIOs )
        {
            consistentIOs = new CyVector<CyPkIOCell>();
            movableIOs = new CyVector<CyPkIOCell>();

            CyPort vout = GetVoutFromAbuf( cell );
            // A reserve cell is removed only when the Vout signal has exactly two targets, so the
            // IO on the other end is left alone.
            if ( vout.Signal.Targets.Count == 2 )
            {
                if ( vout.Signal.Targets[ 0 ].PortDef == m_design.CompDefTerminalReserveCell.Connect )
                {
                    CyComp.Destroy( vout.Signal.Targets[ 0 ].Comp );
                }
                else if ( vout.Signal.Targets[ 1 ].PortDef == m_design.CompDefTerminalReserveCell.Connect )
                {
                    CyComp.Destroy( vout.Signal.Targets[ 1 ].Comp );
                }
            }

            // Fixed IOs at a location not in consistentLocations are dropped from both lists.
            foreach ( CyPort port in vout.Signal.Targets )
            {
                if ( port.PortDef == m_design.CompDefIOCell.AnalogTerminal )
                {
                    CyPkIOCell io = (CyPkIOCell)port.Comp;
                    if ( io.IsFixed )
                    {
                        CyPkIOBoxLocation loc = (CyPkIOBoxLocation)io.Location;
                        if ( consistentLocations.Contains( loc ) )
                        {
                            consistentIOs.Add( io );
                        }
                    }
                    else
                    {
                        movableIOs.Add( io );
                    }
                }
            }
        }

        /// <summary>
        /// Places the Vout signal of an ABUF such that it is consistent
        /// with an IO.  if there are any IO cells connected to the Vout signal with a
        /// legal IO placement, the first one (on the assumption that there is only one)
        /// is restricted to that place.  Any IO cells that are already fixed, whose
        /// restrictions are cosistent with the Abuf's fixed IO will actually be removed
        /// from the Vout signal as the only purpose for them (analysis prior to this
        /// step would have determining the side need of the opamp during routing) was
        /// to verify/determine an IO for fixing the abuf.  the result of this step is
        /// that the abuf Vout will have either:
        /// 
        /// a) any movable IOs from no IOs connected to it which can be sufficiently
        /// restricted to the ABUF's fixed IO.
        /// b) no movable IOs connected to it, but a dedicated GPIO is added which
        /// is constrained and placed to the same IO as the abuf.
        /// c) it depends on both CanCrossoverCapsenseIO as well as the number of
        /// IOs available on each amux.  if crossover capsense is unavailable
        /// (or csabufs >= 2) then account for IOs on that side.
        /// 
        /// In general, every ABUF must have some valid IO consistency.
        /// </summary>
        /// <param name="cell">The abuf cell to handle.</param>
        /// <returns>true</returns>
        private bool PreprocessFixedAbuf( CyPkAbufCell cell )
        {
            int portId, ioId;

            CyVector<CyPkIOBoxLocation> consistentLocations = new CyVector<CyPkIOBoxLocation>();
            CyPkFFBLocation abufLoc = (CyPkFFBLocation)cell.Location;

            // Determine the consistent locations and signals from which Vout may come
            m_chip.GetFixedIoForAbufVout( abufLoc.BlkId, out portId, out ioId );
            CyPkIOBoxLocation consistentLoc = m_chip.GetPortAt( portId ).GetIo( ioId ).Location;
            consistentLocations.Add( consistentLoc );

            CyVector<CyPkIOCell> movableIOs, consistentIOs;
            DivvyAndWinnowAbufVout( cell, consistentLocations, out movableIOs, out consistentIOs );

            // When a fixed IO already sits at the required location, nothing needs to change.
            if ( consistentIOs.Count <= 0 )
            {
                if ( movableIOs.Count > 0 )
                {
                    // One movable IO is picked at random and pinned to the single pad this opamp
                    // can drive.
                    CyPkCell movable = movableIOs[ m_rand.Next( 0, movableIOs.Count ) ];
                    movable.Location = consistentLoc;
                    movable.Fixed = CyPkCell.FixedBys.INITIALANALOGPR;
                    MovableCells.Remove( movable );
                    FixedCells.Add( movable );
                    m_mgr.BoxMapper.CullBoxesByFixedConstraint( movable );
                }
                else
                {
                    // With no IO on Vout at all, a new analog pin is created so that the abuf's
                    // Vout pad is claimed.
                    CyPkIOCell dedicated;
                    GenerateAbufVoutDedicated( cell, out dedicated );

                    dedicated.Location = consistentLoc;
                    dedicated.Fixed = CyPkCell.FixedBys.INITIALANALOGPR;

                    // The dedicated cell is created already fixed, so it is added only to
                    // FixedCells and never to MovableCells.
                    FixedCells.Add( dedicated );
                    m_mgr.BoxMapper.CullBoxesByFixedConstraint( dedicated );
                }
            }

            return true;
        }

        /// <summary>
        /// When an ABUF needs a dedicated GPIO, such as if the Vout port is
        /// unconnected or it can be placed with only dedicated GPIOs, this
        /// method is how this instance is created.
        /// </summary>
        /// <param name="cell">The CyPkAbufCell whose Vout will be allocated
        /// the GPIO cells which must be presently fixed.</param>
        /// <param name="dedicated">The newly created dedicated GPIO.</param>
        private void GenerateAbufVoutDedicated( CyPkAbufCell cell, out CyPkIOCell dedicated )
        {
            CyName newName = m_design.NameMgr.GetUniqueName( "Dedicated_Output" );
            CySignal vout = GetVoutFromAbuf( cell ).Signal;
            dedicated = new CyPkIOCell( m_design, newName, CySignalType.SIGNAL, null );
            dedicated.PinMode = CyPkLogicalPort.PortMode.ANALOG;
            dedicated.RequiredCapabilities |= CyIOCapability.ANALOG;

            dedicated.AnalogTerminal = vout;
            // The pin takes the properties of the Vout signal so that it behaves like a
            // user-placed analog pin on that net.
            dedicated.MergePropSet( vout, false );
            dedicated.ApplyPropSet();
        }

        /// <summary>
        /// This creates an AbufVoutGpioConstraint, which ensures that a GPIO
        /// and an ABUF cell are equal in placement.  It also is capable of
        /// setting the constrained placement constraint on the cells themselves.
        /// </summary>
        /// <param name="abuf">The abuf to constrain with the GPIO</param>
        /// <param name="gpio">The gpio to constrain against the ABUF</param>
        private void GenerateAbufGpioConstraint( CyPkAbufCell abuf, CyPkIOCell gpio )
        {
            CyPkDesignMapped design = m_chip.Design as CyPkDesignMapped;

            CyAbufVoutGpioConstraint constraint = new CyAbufVoutGpioConstraint( m_design );
            constraint.MatchPort( design.CompDefAbufCell.Vout.Name, abuf );
            constraint.MatchPort( design.CompDefIOCell.AnalogTerminal.Name, gpio );
            constraint.SetConstraintsOnCells();
        }

        /// <summary>
        /// Performs additional processing on a movable abuf.  In effect, it finds
        /// any IOs coupled to the Vout which are fixed, if any and then a constrained
        /// subset of IOs in the same order as the fixed IOs.  If there aren't any fixed
        /// IOs, but there are movable ones, then it picks a random movable one and constraints
        /// based on it.  If there are no movable or fixed IOs but the AnalogTerminal is
        /// non-empty, then it creates a dedicated CyPkIOCell, locates it and constrains it
        /// accordingly.  In all cases, Vout will be non-empty.
        /// </summary>
        /// <param name="cell">the CyPkAbufCell on which we're operating</param>
        /// <returns>true</returns>
        private bool PreprocessMovableAbuf( CyPkAbufCell cell )
        {
            CyVector<CyPkIOBoxLocation> consistentLocations = new CyVector<CyPkIOBoxLocation>();

            // Search through all abufs to find those with a fixed path to an IO
            foreach ( CyBox box in m_chip.GetBoxes( m_design.CompDefAbufCell, true ) )
            {
                CyPkFFBLocation abufLoc = (CyPkFFBLocation)box.Location;

                // Determine the consistent locations and signals from which Vout may come
                int portId, ioId;
                m_chip.GetFixedIoForAbufVout( abufLoc.BlkId, out portId, out ioId );
                consistentLocations.Add( m_chip.GetPortAt( portId ).GetIo( ioId ).Location );
            }

            CyVector<CyPkIOCell> movableIOs, consistentIOs;
            DivvyAndWinnowAbufVout( cell, consistentLocations, out movableIOs, out consistentIOs );

            if ( consistentIOs.Count > 0 )
            {
                // A fixed consistent IO decides the opamp: the abuf is moved to the one block
                // whose Vout reaches that pad.
                CyPkCell fixedCell = consistentIOs[ m_rand.Next( 0, consistentIOs.Count ) ];

                CyPkIOBoxLocation fixedLoc = CyPkIOBoxLocation.Get( fixedCell.Location );
                int blkId;
                m_chip.GetFixedAbufForIo( out blkId, fixedLoc.PortId, fixedLoc.IoId );

                CyPkFixedFunctionBlockBox ffb = m_chip.GetFFBAt( CyPkFFBLocation.FFBType.OpAmp, blkId );
                CyPkFFBLocation loc = ffb.Location;
                cell.Location = loc;
                cell.Fixed = CyPkCell.FixedBys.INITIALANALOGPR;

                MovableCells.Remove( cell );
                FixedCells.Add( cell );
                m_mgr.BoxMapper.CullBoxesByFixedConstraint( cell );
            }
            else if ( movableIOs.Count > 0 )
            {
                // With no fixed IO, a random movable IO is paired to the abuf by a constraint, so
                // that both move together.
                CyPkIOCell movable = movableIOs[ m_rand.Next( 0, movableIOs.Count ) ];
                GenerateAbufGpioConstraint( cell, movable );
                m_mgr.BoxMapper.RemapComponent( movable );
            }
            else
            {
                CyPkIOCell dedicated;
                GenerateAbufVoutDedicated( cell, out dedicated );
                GenerateAbufGpioConstraint( cell, dedicated );

                // A dedicated pin made for a movable abuf stays movable and is placed through its
                // paired constraint.
                MovableCells.Add( dedicated );

                m_mgr.BoxMapper.RemapComponent( dedicated );
            }

            return true;
        }

        private bool PreprocessPairedComponents()
        {
            bool fixedConstraintError = false;

            // Every constraint is matched against every signal net, so the cost is nets times
            // constraints times targets.
            foreach ( CyVeraNet net in Mgr.NetMgr.SignalNets )
            {
                foreach ( CyPkPairedPlacementConstraint constraint in Mgr.NewPairedPlacementConstraintsItor() )
                {
                    foreach ( CyPort port in net.Signal.Targets )
                    {
                        // We don't care if this fails (mixed paired components sets) as
                        // all paired compononents must be the same
                        constraint.MatchPort( port.Name, port.Comp as CyPkCell );
                    }

                    // If only one cell is connected to this metware constraint,
                    // it's quite uninteresting from a paired placement point
                    // of view.
                    if ( constraint.IsMatch )
                    {
                        constraint.SetConstraintsOnCells();

                        if ( constraint.AreBothCellsFixed )
                        {
                            CyErr result = constraint.VerifyFixedPlacements();
                            if ( !result.IsOk )
                            {
                                CyApp app = CyApp.GetCurrentApp();
                                apr.PairedPlacementFixedFailure( CyFitter.DsFitMsgMgr, app.ExecutableName, constraint.CellOne.Name, constraint.CellTwo.Name );
                                fixedConstraintError = true;
                            }
                        }
                        // Candidate boxes are pruned for every matched constraint, even one that
                        // has just reported a fixed-placement error.
                        m_mgr.BoxMapper.CullBoxesByPairedConstraint( constraint );
                    }
                }
            }

            // All constraint errors are reported before returning, so the user sees every conflict
            // in one run.
            if ( fixedConstraintError )
            {
                return false;
            }

            // For example, if an SC block is fixed at 1,0,2,1 and it is paired with a VIDAC, the VIDAC
            // has to come along.  Make sure that is the case
            HashSet<CyPkCell> fixedCellSet = new HashSet<CyPkCell>( FixedCells );
            // The set starts with the fixed cells; walking their constraints adds every cell
            // paired with them, directly or through a chain.
            foreach ( CyPkCell cell in FixedCells )
            {
                FindMovableCellsPairedWithFixedCells( cell, fixedCellSet );
            }
            // After the set difference, only the movable cells pulled in by pairing remain.
            fixedCellSet.ExceptWith( FixedCells );

            foreach ( CyPkCell cell in fixedCellSet )
            {
                MovableCells.Remove( cell );
                FixedCells.Add( cell );
            }

            return true;
        }

        private void FindMovableCellsPairedWithFixedCells( CyPkCell cell, ICollection<CyPkCell> fixedCellSet )
        {
            foreach ( CyPkPairedPlacementConstraint constraint in cell.PairedPlacementConstraints )
            {
                foreach ( CyPkCell othercell in constraint.AllCells )
                {
                    // The contains check keeps the recursion from looping on cycles of paired
                    // cells.
                    if ( ! fixedCellSet.Contains( othercell ) )
                    {
                        fixedCellSet.Add( othercell );
                        FindMovableCellsPairedWithFixedCells( othercell, fixedCellSet );
                    }
                }
            }
        }

        /// <summary>
        /// Validates a given usb cell, checking that its DP and DM connections
        /// to IO pins are sane.  If everything checks out, the IO cells connected
        /// to DP and DM are marked as requiring the USB DP and DM capabilities
        /// instead of the analog capability.
        /// </summary>
        /// <param name="usbCell">The usb cell to test/work with.</param>
        /// <returns>A bool indicating success</returns>
        private bool PreprocessUsbCell( CyPkUsbCell usbCell )
        {
            CyPkIOCell dp, dm;
            if(!CheckUsbSanity(usbCell))
            {
                CyApp app = CyApp.GetCurrentApp();
                apr.BadUsbConnection( CyFitter.DsFitMsgMgr, app.ExecutableName, usbCell.Name );
                return false;
            }

            GetUsbIOCells( usbCell, out dp, out dm );
            if(dp != null)
            {
                // USB pins require the USB capability in place of the generic analog one.
                dp.RequiredCapabilities &= ~CyIOCapability.ANALOG;
                dp.RequiredCapabilities |= CyIOCapability.USB_DP;
            }
            if(dm != null)
            {
                dm.RequiredCapabilities &= ~CyIOCapability.ANALOG;
                dm.RequiredCapabilities |= CyIOCapability.USB_DM;
            }

            return true;
        }

        private bool PlaceInferredCells()
        {
            while ( m_mgr.BoxMapper.HasRestrictedCells )
            {
                // Note: restricted cells is shrinking
                foreach ( CyPkCell cell in m_mgr.BoxMapper.EnumerateRestrictedCells() )
                {
                    // A cell the placer has already fixed only needs its box checked again and its
                    // neighbours pruned.
                    if ( cell.Fixed == CyPkCell.FixedBys.ANALOGPR )
                    {
                        CyBox box = cell.Carrier as CyBox;
                        if ( MovableCells.Contains( cell ) )
                        {
                            MovableCells.Remove( cell );
                        }
                        if ( !FixedCells.Contains( cell ) )
                        {
                            FixedCells.Add( cell );
                        }

                        if ( !m_mgr.BoxMapper.IsBoxPossible( cell, box ) )
                        {
                            return false;
                        }
                        m_mgr.BoxMapper.CullBoxesByFixedConstraint( cell );
                        continue;
                    }

                    // A cell restricted to few boxes is placed at once on its best free box, which
                    // may restrict other cells in turn.
                    CyBox bestBox = m_mgr.BoxMapper.ChooseBestUnoccupied( cell );
                    if ( bestBox == null )
                    {
                        CyApp app = CyApp.GetCurrentApp();
                        apr.NotEnoughBoxes( CyFitter.DsFitMsgMgr, app.ExecutableName, cell.Name );
                        return false;
                    }

                    MovableCells.Remove( cell );
                    FixedCells.Add( cell );
                    cell.Fixed = CyPkCell.FixedBys.ANALOGPR;
                    cell.Location = (CyPkLocation)bestBox.Location;

                    if ( !PlaceFixedCell( cell ) )
                    {
                        return false;
                    }

                    m_mgr.BoxMapper.CullBoxesByFixedConstraint( cell );
                }
            }

            return true;
        }

        private bool PlaceFixedCell( CyPkCell cell )
        {
            CyApp app = CyApp.GetCurrentApp();
            if ( UseConstrainedPlacement( cell ) )
            {
                if ( ! PlaceCellConstrained( cell ) )
                {
                    return false;
                }
            }
            else if ( cell is CyPkIOCell )
            {
                CyPkIOCell io = (CyPkIOCell)cell;
                // SIO pins are placed through their SIORef cell and are skipped here.
                if ( io.IsSIO ) // sios are special cased below
                {
                    return true;
                }

                CyPkIOBoxLocation curLocation = CyPkIOBoxLocation.Get( cell.Location );
                if ( curLocation == null )
                {
                    apr.BadFixedLocation( CyFitter.DsFitMsgMgr, app.ExecutableName, Convert.ToString( cell.Location ), cell.Name, "Must be an IO location" );
                    return false;
                }

                CyPkIOBox curBox = m_chip.GetPortAt( curLocation.PortId ).GetIo( curLocation.IoId );
                // A box that already holds a cell is reported as double-stuffed and not placed
                // over.
                if ( curBox.IsCarryingCell )
                {
                    apr.DoubleStuffed( CyFitter.DsFitMsgMgr, app.ExecutableName, io.Name, curBox.Name, curBox.CarriedAsCell.Name );
                    return false;
                }

                if ( !CheckIOCellCompatible( io, curLocation, true ) )
                {
                    return false;
                }

                if ( !CheckIOBurn( io, curBox ) )
                {
                    apr.LocationReserved( CyFitter.DsFitMsgMgr, app.ExecutableName, cell.Name, curLocation.ToString(), GetBurnReason( curBox ) );
                    return false;
                }

                // If there is no conflict, place the cell on the board.
                cell.Carrier = curBox;
                cell.Location = CyPkLocation.Get( cell.Carrier.Location );
            }
            else if ( cell is CyPkFFBCell )
            {
                CyPkFFBLocation curLocation = cell.Location as CyPkFFBLocation;
                if ( curLocation == null )
                {
                    apr.BadFixedLocation( CyFitter.DsFitMsgMgr, app.ExecutableName, Convert.ToString( cell.Location ), cell.Name, "Must be a fixed-function block location" );
                    return false;
                }

                CyPkFixedFunctionBlockBox curBox = m_chip.GetFFBAt( curLocation.BlkType, curLocation.BlkId );
                if ( curBox == null || curBox.IsDisabled )
                {
                    apr.BadFixedLocation( CyFitter.DsFitMsgMgr, app.ExecutableName, Convert.ToString( cell.Location ), cell.Name, "Specified location does not exist" );
                    return false;
                }

                if ( curBox.IsCarryingCell )
                {
                    apr.DoubleStuffed( CyFitter.DsFitMsgMgr, app.ExecutableName, cell.Name, curBox.Name, curBox.CarriedAsCell.Name );
                    return false;
                }

                CyPkFFBCell ffbCell = cell as CyPkFFBCell;
                CyPkFFBCompDef cd = ffbCell.CompDef as CyPkFFBCompDef;
                // The FFB type in the location must match the cell's own type; the OpAmp type is
                // reported under the name "OpAmp".
                if ( curLocation.BlkType != cd.FFBType )
                {
                    string ffbType = cd.FFBType.ToString();
                    if ( cd.FFBType == CyPkFFBLocation.FFBType.OpAmp )
                    {
                        ffbType = "OpAmp";
                    }
                    apr.BadLocationType( CyFitter.DsFitMsgMgr, app.ExecutableName, curLocation.ToString(), cell.Name, string.Format( "F({0},i)", ffbType ) );
                    return false;
                }

                if ( !IsVrefSatisfied( ffbCell, curLocation ) )
                {
                    apr.VrefUnavailable( CyFitter.DsFitMsgMgr, app.ExecutableName, cell.Name, curLocation.ToString() );
                    return false;
                }

                if ( cell is CyPkAbufCell )
                {
                    if ( !CheckAbufIoConnection( (CyPkAbufCell)cell, curBox, true ) )
                    {
                        return false;
                    }

                    // Placing an abuf claims its Vout pad, so only an IO on the abuf's own Vout
                    // net can use that pad later.
                    GetIoBoxForAbufVout( curLocation.BlkId ).Burned = CyPkIOBox.BurnReason.AnalogAbuf;
                }
                else if ( cell is CyPkUsbCell )
                {
                    CyPkUsbCell curUsb = (CyPkUsbCell)cell;
                    if ( !CheckUSBLocation( curUsb, curBox.Location.BlkId, true ) )
                    {
                        return false;
                    }

                    CyPkIOBox dp, dm;
                    if ( ! GetUsbIOBoxes( curLocation.BlkId, out dp, out dm ) )
                    {
                        pft.InternalError( CyFitter.DsFitMsgMgr, app.ExecutableName, "Unable to find USB pins for " + curLocation.ToString() );
                        return false;
                    }
                    // A fixed USB block claims both of its pins.
                    dp.Burned = CyPkIOBox.BurnReason.UsbEnabled;
                    dm.Burned = CyPkIOBox.BurnReason.UsbEnabled;
                }
                else if ( cell is CyPkDsModCell )
                {
                    CyPkDsModCell dsm = (CyPkDsModCell)cell;
                    if ( ! PlaceDsMod( dsm, curLocation ) )
                    {
                        apr.BadFixedLocation( CyFitter.DsFitMsgMgr, app.ExecutableName, Convert.ToString( curLocation ), dsm.Name, "Unable to place DSM as the specified index does not exist on this chip." );
                        return false;
                    }
                }
                else if ( cell is CyPkCsAbufCell )
                {
                    // csabufs are dealt with elsewhere.
                    return true;
                }

                // If there is no conflict, place the cell on the board.
                cell.Carrier = curBox;
                cell.Location = CyPkLocation.Get( cell.Carrier.Location );
            }
            else if ( cell is CyPkSIORef )
            {
                CyPkSIORef sio = (CyPkSIORef)cell;
                CyPkIOCell io0, io1;
                GetSIOCells( sio, out io0, out io1 );

                // If there is no conflict, place the cell on the board.
                CyPkIOBoxLocation curLocation = CyPkIOBoxLocation.Get( sio.Location );

                CyPkIOBox box0, box1;
                if ( ! CheckSIOLocation( sio, curLocation, true /*report errors*/, out box0, out box1 ) )
                {
                    return false;
                }

                // If there is no second cell, there is no conflict
                if ( io1 == null )
                {
                    if ( !CheckSIOCombine( io0, box0, true /*report errors*/ ) )
                    {
                        return false;
                    }
                }

                cell.Carrier = box0;
                cell.Location = CyPkLocation.Get( cell.Carrier.Location );

                // deal with the paired cell.
                if ( io1 != null )
                {
                    io1.Carrier = box1;
                    io1.Location = CyPkLocation.Get( io1.Carrier.Location );
                }
            }

            // Remove any no longer valid combination of IO box and cells.
            m_mgr.BoxMapper.CullBoxesByFixedConstraint( cell );

            return true;
        }

        private bool PlaceFixedCells()
        {
            // Locked pins are collected before the port alias check and before any fixed cell is
            // placed.
            m_mgr.CollectLockedPins();

            bool success = true;

            if ( !IOCheckPortAliasGroups() )
            {
                return false;
            }

            // The loop does not stop on failure, so every bad fixed cell is reported before false
            // is returned.
            foreach ( CyPkCell cell in FixedCells )
            {
                success &= PlaceFixedCell( cell );
            }

            return success;
        }

        private bool PlaceCsAbufCells()
        {
            CyApp app = CyApp.GetCurrentApp();

            foreach ( CyPkCell cell in MovableCells )
            {
                // Csabufs with a user location but no carrier are placed here, ahead of the
                // unfixed passes.
                if ( cell is CyPkCsAbufCell && cell.Location != null )
                {
                    CyPkCsAbufCell csabuf = (CyPkCsAbufCell)cell;
                    CyPkFFBLocation loc = (CyPkFFBLocation)csabuf.Location;

                    if ( loc == null || loc.BlkType != CyPkFFBLocation.FFBType.CsAbuf )
                    {
                        apr.BadLocationType( CyFitter.DsFitMsgMgr, app.ExecutableName, Convert.ToString( loc ), csabuf.Name,
                            string.Format( "F({0},i)", CyPkFFBLocation.FFBType.CsAbuf.ToString() ) );
                        return false;
                    }

                    bool isFixed;
                    CyAnalogSide side;
                    if ( ! GetFixedCsAbufSide( csabuf, out isFixed, out side ) )
                    {
                        return false;
                    }

                    if ( ! TryPlaceCsAbuf( csabuf, GetCsAbufIdx(side), true ) )
                    {
                        apr.UnableToPlaceCsAbuf( CyFitter.DsFitMsgMgr, app.ExecutableName, csabuf.Name );
                        return false;
                    }
                }
            }

            return true;
        }

        private bool PlaceUnfixedCells()
        {
            // The passes run in enum declaration order; the order sets placement priority, because
            // cells placed earlier take boxes from later ones.
            foreach ( PlacementIteration iteration in Enum.GetValues( typeof( PlacementIteration ) ) )
            {
                // Handle capsense placement options, and skip the rest of the loop thereafter
                if ( iteration == PlacementIteration.Capsense )
                {
                    // Csabuf placement runs once per call, not once per cell.
                    if ( ! DoCsAbufPlacement() )
                    {
                        return false;
                    }
                    continue;
                }

                // A cell that already has a carrier is skipped, so each cell is placed in the
                // first pass that accepts it.
                for ( int i = 0; i < MovableCells.Count; i++ )
                {
                    CyPkCell cell = MovableCells[ i ];
                    if ( cell.Carrier != null )
                    {
                        continue;
                    }

                    switch ( iteration )
                    {
                        // This case is handled separately from the loop.
                        case PlacementIteration.Capsense:
                            continue;
                        // The first pass takes only blocks tied to fixed pins (abuf, USB, DSM), so
                        // their pads are claimed before ordinary IOs can take them.
                        case PlacementIteration.FixedPinFFBs:
                            if ( !( cell is CyPkAbufCell ) &&
                                 !( cell is CyPkUsbCell ) &&
                                 !( cell is CyPkDsModCell ) )
                            {
                                continue;
                            }
                            break;
                        case PlacementIteration.PairedFFBs:
                            if ( !cell.HasPairedPlacementConstraints )
                            {
                                continue;
                            }
                            break;
                        case PlacementIteration.RemainingFFBs:
                            if ( !( cell is CyPkFFBCell ) )
                            {
                                continue;
                            }
                            break;
                        case PlacementIteration.RemainingIOs:
                            break;
                    }

                    // Cells with paired placement constraints are placed together
                    // with the cells they are paired with.
                    if ( UseConstrainedPlacement( cell ) )
                    {
                        if ( ! PlaceCellConstrained( cell ) )
                        {
                            return false;
                        }
                        continue;
                    }

                    if ( ! PlaceCell( cell, iteration ) )
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        private static bool UseConstrainedPlacement( CyPkCell cell )
        {
            // SAR and VIDAC cells go through the constrained path even when they have no paired
            // constraints.
            return cell.HasPairedPlacementConstraints ||
            // Sar and Vidac need custom handling
            cell is CyPkSarCell || cell is CyPkVidacCell;
        }

        private bool PlaceCellConstrained( CyPkCell cell )
        {
            // Note this doesn't actually handle wires, which should be constrained
            // and those with more than 2 components.
            IDictionary<CyPkCell, CyBox> assignments;
            // The cells in the assignment are placed together or not at all, so a failed search
            // leaves no cell half placed.
            if ( FindPairedAssignments( cell, out assignments ) )
            {
                foreach ( KeyValuePair<CyPkCell, CyBox> pair in assignments )
                {
                    SetCellCarrier( pair.Key, pair.Value );
                }
            }
            else
            {
                apr.NotEnoughBoxes( CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, cell.Name );
                return false;
            }

            return true;
        }

        private bool PlaceCell( CyPkCell curCell, PlacementIteration iteration )
        {
            // Amux cells are never given a box here.
            if ( curCell is CyPkAmuxCell )
            {
                // don't placem amuxes
                return true;
            }

            // Place the Abuf cells that need to go to an IO block
            // Do this early since they can potentially "slip" to a HW opamp
            // If later cells require it.
            if ( curCell is CyPkAbufCell )
            {
                CyPkAbufCell abuf = (CyPkAbufCell)curCell;
                CyPkFixedFunctionBlockBox bestFit = null;

                // The starting score is 0 and the test is strict, so a box scoring 0 or less is
                // never chosen; the abuf then falls through to the general box choice.
                int bestScore = 0;
                // This logic is intended to favor the HW Opamp closer to the IO
                // Favor the one physically closest to the Vinx input pin.
                foreach ( CyBox box in Mgr.BoxMapper.EnumerateBoxes( curCell, CyBoxMapper.Order.Linear, CyBoxMapper.Filter.Basic ) )
                {
                    CyPkFixedFunctionBlockBox ffb = box as CyPkFixedFunctionBlockBox;
                    if ( !ffb.IsCarryingCell &&
                         !Mgr.IsBurned( box ) &&
                         IsVrefSatisfied( abuf, ffb.Location ) )
                    {
                        int curScore = ScoreAbuf( abuf, ffb );
                        if ( curScore > bestScore )
                        {
                            bestFit = ffb;
                            bestScore = curScore;
                        }
                    }
                }

                // abufs might not be constrained
                if ( bestFit != null )
                {
                    SetCellCarrier( abuf, bestFit );

                    CyPkIOBox abufVout = GetIoBoxForAbufVout( bestFit.Location.BlkId );
                    abufVout.Burned = CyPkIOBox.BurnReason.AnalogAbuf;
                }
            }
            // Place the USB blocks that are restricted to IO Pins early
            else if ( curCell is CyPkUsbCell )
            {
                CyPkUsbCell usb = (CyPkUsbCell)curCell;

                CyPkIOCell dp, dm;
                GetUsbIOCells( usb, out dp, out dm );

                // Find a USB to match against
                if ( dp != null && dp.FixedByUser )
                {
                    CyPkFixedFunctionBlockBox usbBox;
                    CyPkIOBox dpBox, dmBox;
                    if ( CanPlaceUSBByIO( usb, dp.Location as CyPkIOBoxLocation, out usbBox ) &&
                         GetUsbIOBoxes( usbBox.Location.BlkId, out dpBox, out dmBox ) )
                    {
                        SetCellCarrier( usb, usbBox );

                        dpBox.Burned = CyPkIOBox.BurnReason.UsbEnabled;
                        dmBox.Burned = CyPkIOBox.BurnReason.UsbEnabled;
                    }
                    else
                    {
                        return false;
                    }
                }
                else if ( dm != null && dm.FixedByUser )
                {
                    CyPkFixedFunctionBlockBox usbBox;
                    CyPkIOBox dpBox, dmBox;
                    if ( CanPlaceUSBByIO( usb, dm.Location as CyPkIOBoxLocation, out usbBox ) &&
                         GetUsbIOBoxes( usbBox.Location.BlkId, out dpBox, out dmBox ) )
                    {
                        SetCellCarrier( usb, usbBox );

                        dpBox.Burned = CyPkIOBox.BurnReason.UsbEnabled;
                        dmBox.Burned = CyPkIOBox.BurnReason.UsbEnabled;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else if ( curCell is CyPkDsModCell )
            {
                CyPkDsModCell dsm = (CyPkDsModCell)curCell;
                if ( ! PlaceDsMod( dsm, null ) )
                {
                    CyApp app = CyApp.GetCurrentApp();
                    apr.UnableToPlaceDsm( CyFitter.DsFitMsgMgr, app.ExecutableName );
                    return false;
                }
            }
            else if ( curCell is CyPkIOCell )
            {
                CyPkIOCell io = (CyPkIOCell)curCell;

                // Pins needing the SIO external Vref capability are left to other handling.
                if ( ( io.RequiredCapabilities & CyIOCapability.SIOEXVREF ) == CyIOCapability.SIOEXVREF )
                {
                    return true;
                }

                CySignal signal = io.AnalogTerminal;

                if ( signal != null )
                {
                    foreach ( CyPort port in signal.Targets )
                    {
                        CyPkAbufCell abufCell = port.Comp as CyPkAbufCell;
                        if ( abufCell != null )
                        {
                            CyPkFixedFunctionBlockBox abuf = abufCell.Carrier as CyPkFixedFunctionBlockBox;
                            if ( abuf != null )
                            {
                                CyPkIOBox indirectbox = null;

                                // The signal handled at this iteration step
                                // 'signal' should match abuf.Vout, or abuf.Vplus or abuf.Vminus
                                // Since we want which is on IO to place first
                                if ( signal == abufCell.Vout )
                                {
                                    indirectbox = GetIoBoxForAbufVout( abuf.Location.BlkId );
                                }
                                else if ( signal == abufCell.Vplus )
                                {
                                    indirectbox = GetIoBoxForAbufVpos( abuf.Location.BlkId );
                                }
                                else if ( signal == abufCell.Vminus )
                                {
                                    indirectbox = GetIoBoxForAbufVneg( abuf.Location.BlkId );
                                }

                                // The box from the signal match below is used without a null
                                // check, so the IO's analog signal is expected to be this abuf's
                                // Vout, Vplus or Vminus.
                                if ( !indirectbox.IsCarryingCell )
                                {
                                    // An abuf-burned pad is still preferred, because this IO is on
                                    // that abuf's net.
                                    if ( ( indirectbox.Burned == CyPkIOBox.BurnReason.NotBurned ) ||
                                         ( indirectbox.Burned == CyPkIOBox.BurnReason.AnalogAbuf ) )
                                    {
                                        Mgr.BoxMapper.SetPreferredBox( curCell, indirectbox );
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if ( curCell.Carrier != null )
            {
                return true;
            }

            // The first pass places only what is tied to pins and leaves everything else for the
            // later passes.
            if ( iteration == PlacementIteration.FixedPinFFBs )
            {
                return true;
            }

            CyBox curBox = Mgr.BoxMapper.ChooseBestUnoccupied( curCell );
            if ( curBox == null )
            {
                CyApp app = CyApp.GetCurrentApp();
                apr.NotEnoughBoxes( CyFitter.DsFitMsgMgr, app.ExecutableName, curCell.Name );
                return false;
            }

            SetCellCarrier( curCell, curBox );

            if ( curCell is CyPkAbufCell )
            {
                CyPkFFBLocation loc = CyPkFFBLocation.Get( curBox.Location );
                CyPkIOBox abufVout = GetIoBoxForAbufVout( loc.BlkId );
                abufVout.Burned = CyPkIOBox.BurnReason.AnalogAbuf;
            }
            else if ( curCell is CyPkUsbCell )
            {
                CyPkFFBLocation loc = CyPkFFBLocation.Get( curBox.Location );
                CyPkIOBox dp, dm;
                GetUsbIOBoxes( loc.BlkId, out dp, out dm );
                dp.Burned = CyPkIOBox.BurnReason.UsbEnabled;
                dm.Burned = CyPkIOBox.BurnReason.UsbEnabled;
            }
            else if ( curCell is CyPkDsModCell )
            {
                CyPkDsModCell dsm = curCell as CyPkDsModCell;
                if ( ! PlaceDsMod( dsm, null ) )
                {
                    CyApp app = CyApp.GetCurrentApp();
                    apr.UnableToPlaceDsm( CyFitter.DsFitMsgMgr, app.ExecutableName );
                    return false;
                }
            }
            else if ( curCell is CyPkSIORef )
            {
                CyPkIOCell io0, io1;
                GetSIOCells( curCell as CyPkSIORef, out io0, out io1 );
                if ( io1 != null )
                {
                    CyPkIOBoxLocation loc0 = CyPkIOBoxLocation.Get( curBox.Location );
                    // The second SIO cell always goes to the next pad on the same port.
                    CyPkIOBox box1 = m_chip.GetPortAt( loc0.PortId ).GetIo( loc0.IoId + 1 );
                    SetCellCarrier( io1, box1 );
                }
            }

            return true;
        }

        private bool FindPairedAssignments
            ( CyPkCell cell, out IDictionary<CyPkCell, CyBox> assignments )
        {
            assignments = new Dictionary<CyPkCell, CyBox>();

            HashSet<CyBox> foundBoxes = new HashSet<CyBox>();
            CyDictionary<CyPkPairedPlacementConstraint, List<string>> violations = new CyDictionary<CyPkPairedPlacementConstraint, List<string>>();

            // take into account various options
            if ( cell.Location != null )
            {
                CyBox box = Mgr.BoxMapper.GetBoxFromLocation( cell.Location );
                // A fixed cell whose box holds a different cell cannot be placed, and the caller
                // reports it.
                if ( box.IsCarryingCell && box.CarriedAsCell == cell )
                {
                    // this fixed cell is already placed, so we're done.
                    return true;
                }
                else if ( box.IsCarryingCell && box.CarriedAsCell != cell )
                {
                    // have to backtrack
                    return false;
                }

                // place!
                foundBoxes.Add( box );
                assignments.Add( cell, box );

                if ( FindBoxesForPairedCells( cell, box, assignments, foundBoxes, violations ) )
                {
                    return true;
                }
            }
            else
            {
                // Candidate boxes are tried in random order; after each failure the partial
                // assignment is cleared before the next box.
                foreach ( CyBox box in Mgr.BoxMapper.EnumerateBoxes( cell, CyBoxMapper.Order.Random, CyBoxMapper.Filter.Basic ) )
                {
                    if ( box.IsCarryingCell && box.CarriedAsCell == cell )
                    {
                        // this unfixed cell is already in the list--because it is in
                        // our set of candidate placements.
                        return true;
                    }
                    else if ( !box.IsCarryingCell ||
                        box.CarriedAsCell == cell )
                    {
                        // don't backtrack
                        foundBoxes.Add( box );
                        assignments.Add( cell, box );

                        if ( FindBoxesForPairedCells( cell, box, assignments, foundBoxes, violations ) )
                        {
                            return true;
                        }

                        foundBoxes.Clear();
                        assignments.Clear();
                    }
                }
            }

            // Violations are reported only when every candidate failed, and they are gathered from
            // all candidates tried.
            CyApp app = CyApp.GetCurrentApp();
            foreach ( CyPkPairedPlacementConstraint constraint in violations.Keys )
            {
                constraint.DisplayDRCMessage();
                foreach ( string message in violations[ constraint ] )
                {
                    apr.PlacementConstraintNotSatisfied( CyFitter.DsFitMsgMgr, app.ExecutableName, message );
                }
            }
            return false;
        }

        private void RecordViolation(
            CyPkCell cell, CyBox box,
            string message,
            CyPkPairedPlacementConstraint constraint,
            CyDictionary<CyPkPairedPlacementConstraint, List<string>> violations )
        {
            string formattedMessage = FormatConstraintViolationMessage( cell, box, message );
            if ( !violations.ContainsKey( constraint ) )
            {
                violations.Add( constraint, new List<string>() );
            }
            violations[ constraint ].Add( formattedMessage );
        }

        private bool FindBoxesForPairedCells(
            CyPkCell cell, CyBox candidateBox,
            IDictionary<CyPkCell, CyBox> cellToBoxMap,
            ISet<CyBox> alreadyFoundBoxes,
            CyDictionary<CyPkPairedPlacementConstraint, List<string>> violations )
        {
            // Find the paired cells from this cell.
            foreach ( CyPkPairedPlacementConstraint constraint in cell.PairedPlacementConstraints )
            {
                CyBox pairBox = constraint.FindPairedBoxForCandidatePlacement
                    ( cell, candidateBox );

                CyPkCell otherCell = constraint.GetOtherCell( cell );

                if ( pairBox == null )
                {
                    string message = string.Format(
                    cyp3fit.PairedCellConstraintNoBoxes,
                        otherCell.Name, cell.Name, candidateBox.Name );
                    // The pair box is null here, so the formatted message carries only the given
                    // text and no location prefix.
                    RecordViolation( otherCell, pairBox, message, constraint, violations );
                    return false;
                }

                // A paired cell with its own location must land exactly on the box the constraint
                // derives.
                if ( ( otherCell.Location != null && !otherCell.Location.Equals( ( pairBox.Location ) ) ) )
                {
                    string message = string.Format( cyp3fit.PlacementInconsistentFixedLocation, otherCell.Location );
                    RecordViolation( otherCell, pairBox, message, constraint, violations );
                    return false;
                }

                if ( Mgr.IsBurned( pairBox ) )
                {
                    string message = string.Format( cyp3fit.PlacementCannotPlaceCell, pairBox.CarriedAsCell.Name );
                    RecordViolation( otherCell, pairBox, message, constraint, violations );
                    return false;
                }

                if ( otherCell.Carrier != null &&
                     otherCell.Carrier is CyBox )
                {
                    CyBox heldBox = (CyBox)otherCell.Carrier;
                    if ( heldBox == pairBox )
                    {
                        continue;
                    }

                    string message = string.Format( cyp3fit.PlacementCellAlreadyPlaced, heldBox.Name );
                    RecordViolation( otherCell, pairBox, message, constraint, violations );
                    return false;
                }

                if ( pairBox.IsCarryingCell )
                {
                    string message = string.Format( cyp3fit.PlacementBoxAlreadyTaken, pairBox.CarriedAsCell.Name );
                    RecordViolation( otherCell, pairBox, message, constraint, violations );
                    return false;
                }

                CyBox otherBox;
                if ( cellToBoxMap.TryGetValue( otherCell, out otherBox ) )
                {
                    if ( otherBox == pairBox )
                    {
                        continue;
                    }

                    string message = string.Format( cyp3fit.PlacementCellConflictingConstraints, otherBox.Name );
                    RecordViolation( otherCell, pairBox, message, constraint, violations );
                    return false;
                }

                // A box already promised to another cell in this search means two constraints are
                // asking for the same box.
                if ( alreadyFoundBoxes.Contains( pairBox ) )
                {
                    CyPkCell conflictingCell = null;
                    foreach ( KeyValuePair<CyPkCell, CyBox> pair in cellToBoxMap )
                    {
                        if ( pair.Value == pairBox )
                        {
                            conflictingCell = pair.Key;
                        }
                    }

                    string message = string.Format( cyp3fit.PlacementBoxConflictingConstraints, conflictingCell.Name );
                    RecordViolation( otherCell, pairBox, message, constraint, violations );
                    return false;
                }

                cellToBoxMap.Add( otherCell, pairBox );
                alreadyFoundBoxes.Add( pairBox );

                // The search follows paired cells depth first; the first failure unwinds the whole
                // chain.
                if ( !FindBoxesForPairedCells
                    ( otherCell, pairBox, cellToBoxMap, alreadyFoundBoxes, violations ) )
                {
                    string message = cyp3fit.PlacementConstraintsNotSatisfiable;
                    RecordViolation( otherCell, pairBox, message, constraint, violations );
                    return false;
                }
            }

            return true;
        }

        private static string FormatConstraintViolationMessage(
            CyPkCell cell, CyBox box,
            string message)
        {
            StringBuilder sb = new StringBuilder();

            if ( cell != null && box != null )
            {
                CyLocation loc = box.Location;
                sb.Append( string.Format( cyp3fit.PlacementCannotPlaceCell, cell.Name, loc.LocationForName ) );
                sb.Append( ". " );
            }

            if ( !string.IsNullOrEmpty( message ) )
            {
                sb.Append( message );
                sb.Append( "." );
            }

            return sb.ToString();
        }

        public static bool CheckVrefLocation( CyPkVrefCell vrefCell, CyPkFixedFunctionBlockBox vrefBox )
        {
            CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> vrefData = vrefBox.GetVeraNode( vrefCell.MyCompDef.Out.Name );
            // The box's graph node must name a vrefcell, have a non-empty Guid, and carry this
            // cell's Guid.
            return vrefData != null &&
                vrefData.Data.AspNodeData.CompdefName == "vrefcell" &&
                vrefData.Data.AspNodeData.Guid.Guid != Guid.Empty &&
                vrefData.Data.AspNodeData.Guid.Guid == vrefCell.Id.Guid;
        }

        private static void SetCellCarrier( CyPkCell curCell, CyCarrier curCarrier )
        {
            curCell.Carrier = curCarrier;
            curCell.Location = (CyPkLocation)curCell.Carrier.Location;
            // Marks the cell as placed by the initial placer, not by the user.
            curCell.FixedByAnalogPR = true; // identifies elements placed by the initial placer
        }

        /// <summary>
        /// This contains valuations, or weighs the pros and cons of
        /// a given connection of an abuf cell to an opamp block
        /// </summary>
        private int ScoreAbuf( CyPkAbufCell abufCell, CyPkFixedFunctionBlockBox box )
        {
            int score = 0;
            bool vminusUsed = false;

            CyPkIOCell voutIO = GetIoCell( GetIoBoxForAbufVout( box.Location.BlkId ) );
            CyPkIOCell vposIO = GetIoCell( GetIoBoxForAbufVpos( box.Location.BlkId ) );
            CyPkIOCell vnegIO = GetIoCell( GetIoBoxForAbufVneg( box.Location.BlkId ) );

            if ( abufCell.Vout != null )
            {
                if ( voutIO != null )
                {
                    if ( abufCell.Vout == voutIO.AnalogTerminal )
                    {
                        // For example, Vout matching its pad scores +3 and Vplus matching its pad
                        // scores +2, for 5 in all. A pad held by another net scores -5 for Vout
                        // and -1 for the inputs.
                        score += 3;
                    }
                    else
                    {
                        score += -5;
                    }
                }

                // When Vminus is tied to Vout, the Vminus pad is not scored.
                if ( abufCell.Vminus != null && abufCell.Vminus == abufCell.Vout )
                {
                    vminusUsed = true;
                }
            }
            else if ( voutIO != null )
            {
                score += -5;
            }

            if ( abufCell.Vplus != null )
            {
                if ( vposIO != null )
                {
                    if ( abufCell.Vplus == vposIO.AnalogTerminal )
                    {
                        score += 2;
                    }
                    else
                    {
                        score += -1;
                    }
                }
            }

            // The Vminus pad is scored only when Vplus is connected; its test compares Vminus
            // itself.
            if ( !vminusUsed && abufCell.Vplus != null )
            {
                if ( vnegIO != null )
                {
                    if ( abufCell.Vminus == vnegIO.AnalogTerminal )
                    {
                        score += 2;
                    }
                    else
                    {
                        score += -1;
                    }
                }
            }

            return score;
        }

        private static CyPkIOCell GetIoCell( CyPkIOBox box )
        {
            if ( box != null )
            {
                return ( box.Carrying as CyPkIOCell );
            }

            return null;
        }

        /// <summary>
        /// Given the ABUF blkid, this returns the referenced IO object
        /// containing the Vout.
        /// </summary>
        public CyPkIOBox GetIoBoxForAbufVout( int abufIdx )
        {
            int portId, ioId;
            if ( !m_chip.GetFixedIoForAbufVout( abufIdx, out portId, out ioId ) )
            {
                return null;
            }

            return m_chip.GetPortAt( portId ).GetIo( ioId );
        }

        /// <summary>
        /// Given the ABUF blkid, this returns the referenced IO object
        /// containing the Vplus.
        /// </summary>
        public CyPkIOBox GetIoBoxForAbufVpos( int abufIdx )
        {
            int portId, ioId;
            if ( !m_chip.GetFixedIoForAbufVpos( abufIdx, out portId, out ioId ) )
            {
                return null;
            }

            return m_chip.GetPortAt( portId ).GetIo( ioId );
        }

        /// <summary>
        /// Given the ABUF blkid, this returns the referenced IO object
        /// containing the Vminus.
        /// </summary>
        public CyPkIOBox GetIoBoxForAbufVneg( int abufIdx )
        {
            int portId, ioId;
            if ( !m_chip.GetFixedIoForAbufVneg( abufIdx, out portId, out ioId ) )
            {
                return null;
            }

            return m_chip.GetPortAt( portId ).GetIo( ioId );
        }

        /// <summary>
        /// This mechanism returns a boolean status indicatiing if an abuf
        /// and an IO box are assignable, that is bound together.  This
        /// mechanism prints when reportError is true the nature of the
        /// error.
        /// </summary>
        /// <param name="abufCell">The abuf cell to be bound/checked</param>
        /// <param name="box">The FFB box containing the abuf</param>
        /// <param name="reportError">A bool indicating if the error is to
        /// be displayed in the fitter console.  This is mostly useful
        /// in the initial placement phase.</param>
        /// <returns>A bool indicating success</returns>
        public bool CheckAbufIoConnection( CyPkAbufCell abufCell, CyPkFixedFunctionBlockBox box, bool reportError )
        {
            CyApp app = CyApp.GetCurrentApp();

            CyPkIOBox io = GetIoBoxForAbufVout( box.Location.BlkId );
            if ( io == null )
            {
                return false;
            }

            // An empty Vout pad is accepted; an occupied one must hold an IO on this abuf's Vout
            // net.
            if ( io.Carrying != null && !CheckAbufConnectedToIo( abufCell, io.Carrying as CyPkIOCell ) )
            {
                if ( reportError )
                {
                    apr.PairedPlacementFixedOpampGPIOFailure(
                        CyFitter.DsFitMsgMgr, app.ExecutableName,
                        abufCell.Name, box.Location.ToString(), io.CarriedAsCell.Name );
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// This routine checks weither an abuf is connected to an io or not.  This
        /// can include dedicated GPIO cells, hence the signature of IO Cell rather
        /// than checking the capabilities of the IO.
        /// </summary>
        /// <param name="abuf">The Abuf cell to check</param>
        /// <param name="io">The IO cell to check</param>
        private static bool CheckAbufConnectedToIo( CyPkAbufCell abuf, CyPkIOCell io )
        {
            return abuf.Vout != null && abuf.Vout == io.AnalogTerminal;
        }

        /// <summary>
        /// This method is responsible for consistency checking
        /// the USB cell, including whether or not it has connections
        /// to the same IO and they are to only one user.  DP must
        /// have IO cells and all things must check out.
        /// </summary>
        /// <param name="usb">The USB to check</param>
        private bool CheckUsbSanity( CyPkUsbCell usb )
        {
            CyPkIOCell dpIO = null;
            CyPkIOCell dmIO = null;

            if ( usb.DP != null && !CheckUsbSignalSanity( usb, usb.DP, out dpIO ) )
            {
                return false;
            }

            if ( usb.DM != null && !CheckUsbSignalSanity( usb, usb.DM, out dmIO ) )
            {
                return false;
            }

            // DP and DM may not end on the same IO unless neither has one.
            return dpIO != dmIO || dpIO == null;
        }

        private static bool CheckUsbSignalSanity( CyPkUsbCell usb, CySignal signal, out CyPkIOCell io )
        {
            io = null;
            // A USB signal may reach only the USB cell and at most one IO.
            if ( signal.Targets.Count > 2 )
            {
                return false;
            }

            foreach ( CyPort port in signal.Targets )
            {
                if ( port.Comp is CyPkIOCell )
                {
                    if ( io != null )
                    {
                        return false;
                    }
                    io = (CyPkIOCell)port.Comp;
                }
                else if ( port.Comp != usb )
                {
                    return false;
                }
            }

            // A signal with two targets must reach an IO.
            if ( signal.Targets.Count >= 2 )
            {
                return ( io != null );
            }
            return true;
        }

        private static bool CheckUsbConnectedToIo( CyPkUsbCell usb, CyPkIOCell io )
        {
            // The IO counts as connected to USB only when DP or DM is a two-target net that is
            // this IO's analog signal.
            return ( usb.DP != null && usb.DP.Targets.Count == 2 &&
                usb.DP == io.AnalogTerminal ) ||
                ( usb.DM != null && usb.DM.Targets.Count == 2 &&
                usb.DM == io.AnalogTerminal );
        }

        /// <summary>
        /// This static routine connects the IO cells connected
        /// to the USB signal terminals to the USB object.
        /// </summary>
        /// <param name="usb">the usb object</param>
        /// <param name="dp">the io cell for the USB.dp port cell</param>
        /// <param name="dm">the io cell for the USB.dm port cell</param>
        public static void GetUsbIOCells( CyPkUsbCell usb, out CyPkIOCell dp, out CyPkIOCell dm )
        {
            dp = null;
            dm = null;

            if ( usb.DP != null )
            {
                foreach ( CyPort port in usb.DP.Targets )
                {
                    CyPkIOCell io = port.Comp as CyPkIOCell;
                    if ( io != null )
                    {
                        // If several IOs are on the net, the last one found is used.
                        dp = io;
                    }
                }
            }
            if ( usb.DM != null )
            {
                foreach ( CyPort port in usb.DM.Targets )
                {
                    CyPkIOCell io = port.Comp as CyPkIOCell;
                    if ( io != null )
                    {
                        dm = io;
                    }
                }
            }
        }

        /// <summary>
        /// This method checks to make sure that a given usb object is a suitable match
        /// for a given usb block cell location.  It makes sure it is properly assigned and
        /// configured and that if IO Cells are locked/fixed to it, that those pins are configured
        /// as USB (that the IO connected (if any) to DP actually is connected to DP as well.
        /// </summary>
        /// <returns>A bool indicating success.</returns>
        public bool CheckUSBLocation( CyPkUsbCell usb, int blkId, bool reportError )
        {
            CyApp app = CyApp.GetCurrentApp();

            CyPkFixedFunctionBlockBox box = m_chip.GetFFBAt( CyPkFFBLocation.FFBType.Usb, blkId );
            if ( box == null )
            {
                if ( reportError )
                {
                    apr.InvalidDesign( CyFitter.DsFitMsgMgr, app.ExecutableName );
                }
                return false;
            }

            if ( box.IsCarryingCell )
            {
                if ( reportError )
                {
                    apr.DoubleStuffed( CyFitter.DsFitMsgMgr, app.ExecutableName, usb.Name, box.Name, box.CarriedAsCell.Name );
                }
                return false;
            }

            CyPkIOBox dpBox, dmBox;
            if ( !GetUsbIOBoxes( blkId, out dpBox, out dmBox ) )
            {
                return false;
            }

            if ( dpBox.Carrying is CyPkIOCell && !CheckUsbConnectedToIo( usb, (CyPkIOCell)dpBox.Carrying ) )
            {
                if ( reportError )
                {
                    apr.LocationReserved( CyFitter.DsFitMsgMgr, app.ExecutableName, usb.Name, box.Name, dpBox.CarriedAsCell.Name );
                }
                return false;
            }

            if ( dmBox.Carrying is CyPkIOCell && !CheckUsbConnectedToIo( usb, (CyPkIOCell)dmBox.Carrying ) )
            {
                if ( reportError )
                {
                    apr.LocationReserved( CyFitter.DsFitMsgMgr, app.ExecutableName, usb.Name, box.Name, dmBox.CarriedAsCell.Name );
                }
                return false;
            }

            return true;
        }

        private bool CanPlaceUSBByIO( CyPkUsbCell usb, CyPkIOBoxLocation ioLoc, out CyPkFixedFunctionBlockBox usbBox )
        {
            usbBox = null;

            int usbId;
            if ( !m_chip.GetFixedUsbForIo( ioLoc.PortId, ioLoc.IoId, out usbId ) )
            {
                CyApp app = CyApp.GetCurrentApp();
                apr.BadFixedLocation( CyFitter.DsFitMsgMgr, app.ExecutableName, Convert.ToString( ioLoc ), usb.Name, "Incorrect USB pin assignment" );
                return false;
            }

            usbBox = m_chip.GetFFBAt( CyPkFFBLocation.FFBType.Usb, usbId );
            if ( !CheckUSBLocation( usb, usbId, true ) )
            {
                return false;
            }

            return true;
        }

        private bool GetUsbIOBoxes( int usbId, out CyPkIOBox dp, out CyPkIOBox dm )
        {
            dp = null;
            dm = null;

            CyPkIOBoxLocation dpLoc, dmLoc;
            if ( !m_chip.GetFixedIosForUsb( usbId, out dpLoc, out dmLoc ) )
            {
                return false;
            }

            dp = m_chip.GetPortAt( dpLoc.PortId ).GetIo( dpLoc.IoId );
            dm = m_chip.GetPortAt( dmLoc.PortId ).GetIo( dmLoc.IoId );

            return true;
        }

        public bool CheckSIOLocation( CyPkSIORef sioRef, CyPkIOBoxLocation loc0, bool printErrs, out CyPkIOBox box0, out CyPkIOBox box1 )
        {
            box0 = null;
            box1 = null;

            CyPkIOCell io0, io1;
            GetSIOCells( sioRef, out io0, out io1 );

            // An odd pad for a two-cell SIO is reported, but the check goes on rather than
            // failing.
            if ( sioRef.SIOCount % 2 == 0 && loc0.IoId % 2 != 0 )
            {
                if ( printErrs )
                {
                    apr.GivenSIOLocationInvalid( CyFitter.DsFitMsgMgr, CyApp.GetCurrentApp().ExecutableName, io0.Name, loc0.ToString() );
                }
            }

            box0 = m_chip.GetPortAt( loc0.PortId ).GetIo( loc0.IoId );
            if ( !CheckSioBoxValid( io0, loc0, printErrs ) )
            {
                return false;
            }

            if ( io1 != null )
            {
                CyPkIOBoxLocation loc1;
                loc1 = new CyPkIOBoxLocation( loc0.ChipId, loc0.PortId, loc0.RealPortId, (byte)( loc0.IoId + 1 ) );
                // A second pad past the end of the port is left null, and CheckSioBoxValid then
                // rejects it.
                if ( loc1.IoId < m_chip.Params.NumIoBoxesPerPort )   // verify this is a valid IO
                {
                    box1 = m_chip.GetPortAt( loc1.PortId ).GetIo( loc1.IoId );
                }

                if ( !CheckSioBoxValid( io1, loc1, printErrs ) )
                {
                    return false;
                }
            }

            return true;
        }

        private bool CheckSioBoxValid( CyPkIOCell io, CyPkIOBoxLocation loc, bool printErrors )
        {
            CyPkIOPort port = m_chip.GetPortAt( loc.PortId );
            CyPkIOBox box = port != null && loc.IoId < m_chip.Params.NumIoBoxesPerPort ? port.GetIo( loc.IoId ) : null;
            if ( box == null )
            {
                if ( printErrors )
                {
                    apr.IoPlacementIsInvalid( CyFitter.DsFitMsgMgr, CyApp.GetCurrentApp().ExecutableName, io.Name, loc.RealPortId, loc.IoId );
                }
            }
            else if ( box.IsCarryingCell )
            {
                if ( printErrors )
                {
                    apr.SIOLocationConflict( CyFitter.DsFitMsgMgr, CyApp.GetCurrentApp().ExecutableName, box.Location.ToString(), io.Name, box.CarriedAsCell.Name );
                }
            }
            else if ( CheckIOCellCompatible( io, box.Location, printErrors ) )
            {
                if ( !CheckIOBurn( io, box ) )
                {
                    if ( printErrors )
                    {
                        apr.SIOLocationBurnConflict( CyFitter.DsFitMsgMgr, CyApp.GetCurrentApp().ExecutableName, box.Location.ToString(), io.Name );
                    }
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        public static bool CheckSIOPairable( CyPkIOCell io1, CyPkIOCell io2 )
        {
            return CyPkPortWideConstraint.AreIOsPairableinSIO( io1, io2, -1 ).IsOk;
        }

        public bool CheckSIOCombine( CyPkIOCell io, CyPkIOBox destination, bool reportError )
        {
            CyPkIOBox pairedBox = GetPairedSIO( destination );
            if ( pairedBox.Carrying is CyPkSIORef )
            {
                CyPkSIORef pairedSio = pairedBox.Carrying as CyPkSIORef;
                CyPkIOCell pairedIo = pairedSio.GetIO( 0 );
                if ( pairedIo == null )
                {
                    pairedIo = pairedSio.GetIO( 1 );
                }
                if ( !CheckSIOPairable( io, pairedIo ) )
                {
                    if ( reportError )
                    {
                        CyApp app = CyApp.GetCurrentApp();
                        apr.IOConflict( CyFitter.DsFitMsgMgr, app.ExecutableName, io.Name, pairedIo.Name );
                    }
                    return false;
                }
            }

            return true;
        }

        public static CyPkIOBox GetPairedSIO( CyPkIOBox io )
        {
            CyPkIOPort port = io.Owner as CyPkIOPort;
            // SIO pads come in pairs whose ids differ only in bit 0, for example 4 and 5.
            return port.GetIo( io.Location.IoId ^ 1 );
        }

        public static void GetSIOCells( CyPkSIORef sio, out CyPkIOCell io0, out CyPkIOCell io1 )
        {
            io0 = sio.GetIO( 0 );
            io1 = sio.GetIO( 1 );

            if ( io0 == null )
            {
                // When only slot 1 is filled, that cell is returned as io0, so io0 is null only
                // when the SIO has no cells.
                io0 = io1;
                io1 = null;
            }
        }

        public static CyPkIOCell GetSIOCellForBox( CyPkIOBox box )
        {
            if ( box.Carrying == null )
            {
                return null;
            }

            CyPkIOCell io = box.Carrying as CyPkIOCell;
            if ( io != null )
            {
                return io;
            }

            CyPkSIORef sio = box.Carrying as CyPkSIORef;
            if ( sio != null )
            {
                CyPkIOCell io1;
                GetSIOCells( sio, out io, out io1 );
                return io;
            }

            return null;
        }

        /// <summary>
        /// This checks weither an IO Cell can be placed in a given IO
        /// box without crashing into a CyPkIOBox.Burned=1 condition.  It's more
        /// specific than Mgr.IsBurned.
        /// </summary>
        /// <param name="ioCell">The IO Cell to place in the box</param>
        /// <param name="curBox">The IO Box to place the cell in</param>
        /// <returns>A bool indicating success or failure of placement</returns>
        public bool CheckIOBurn( CyPkIOCell ioCell, CyPkIOBox curBox )
        {
            CyPkIOBoxLocation loc = curBox.Location;
            if ( curBox.Burned != CyPkIOBox.BurnReason.NotBurned )
            {
                // An abuf-burned pad accepts only an IO on the Vout net of the opamp that burned
                // it.
                if ( curBox.Burned == CyPkIOBox.BurnReason.AnalogAbuf )
                {
                    // IO cells fixed with respect to an unused abuf?
                    int blkId;
                    if ( !m_chip.GetFixedAbufForIo( out blkId, loc.PortId, loc.IoId ) )
                    {
                        CyApp app = CyApp.GetCurrentApp();
                        pft.InternalError( CyFitter.DsFitMsgMgr, app.ExecutableName, "Found burned CyPkIOBox but no Opamp" );
                        return false;
                    }

                    CyPkFixedFunctionBlockBox fixedBy = m_chip.GetFFBAt( CyPkFFBLocation.FFBType.OpAmp, blkId );
                    if ( fixedBy == null )
                    {
                        CyApp app = CyApp.GetCurrentApp();
                        pft.InternalError( CyFitter.DsFitMsgMgr, app.ExecutableName, "Found IO was burned by non-existent Opamp" );
                        return false;
                    }

                    CyPkAbufCell fixedCell = fixedBy.Carrying as CyPkAbufCell;
                    if ( !CheckAbufConnectedToIo( fixedCell, ioCell ) )
                    {
                        return false;
                    }
                }
                else if ( curBox.Burned == CyPkIOBox.BurnReason.UsbEnabled )
                {
                    // IO cells fixed with respect to a usb block
                    int usbId;
                    if ( !m_chip.GetFixedUsbForIo( curBox.Location.PortId, curBox.Location.IoId, out usbId ) )
                    {
                        CyApp app = CyApp.GetCurrentApp();
                        pft.InternalError(CyFitter.DsFitMsgMgr, app.ExecutableName, "Found burned CyPkIOBox but no USB");
                        return false;
                    }

                    CyBox fixedBy = m_chip.GetFFBAt(CyPkFFBLocation.FFBType.Usb, usbId);
                    if ( fixedBy == null)
                    {
                        CyApp app = CyApp.GetCurrentApp();
                        pft.InternalError( CyFitter.DsFitMsgMgr, app.ExecutableName, "Found IO was burned by non-existent USB" );
                        return false;
                    }

                    CyPkUsbCell fixedCell = fixedBy.Carrying as CyPkUsbCell;
                    if ( !CheckUsbConnectedToIo( fixedCell, ioCell ) )
                    {
                        return false;
                    }
                }
                else
                {
                    // Any other burn reason always rejects the pad.
                    return false;
                }
            }
            return true;
        }

        public string GetBurnReason( CyPkIOBox box )
        {
            int blkId;
            string burnReason = CyPkIOBox.GetBurnReasonName( box.Burned );
            switch ( box.Burned )
            {
                case CyPkIOBox.BurnReason.AnalogAbuf:
                    if ( box.IsCarryingCell )
                    {
                        return box.CarriedAsCell.Name;
                    }
                    else if ( m_chip.GetFixedAbufForIo( out blkId, box.Location.PortId, box.Location.IoId ) )
                    {
                        CyPkFixedFunctionBlockBox fixedBy = m_chip.GetFFBAt( CyPkFFBLocation.FFBType.OpAmp, blkId );
                        if ( fixedBy == null )
                        {
                            return "Unknown";
                        }

                        CyCell fixedCell = fixedBy.Carrying as CyCell;
                        if ( fixedCell != null )
                        {
                            return fixedCell.Name;
                        }
                        return fixedBy.Name;
                    }
                    return burnReason;
                case CyPkIOBox.BurnReason.UsbEnabled:
                    if ( box.IsCarryingCell )
                    {
                        return box.CarriedAsCell.Name;
                    }
                    else if ( m_chip.GetFixedUsbForIo( box.Location.PortId, box.Location.IoId, out blkId ) )
                    {
                        CyPkFixedFunctionBlockBox fixedBy = m_chip.GetFFBAt( CyPkFFBLocation.FFBType.Usb, blkId );
                        if ( fixedBy == null )
                        {
                            return "Unknown";
                        }

                        CyCell fixedCell = fixedBy.Carrying as CyCell;
                        if ( fixedCell != null )
                        {
                            return fixedCell.Name;
                        }
                        return fixedBy.Name;
                    }
                    return "USB";
            }
            return burnReason;
        }

        public static bool HasPortWideConstraints( CyPkIOCell ioCell )
        {
            if ( ioCell.VTrip != CyPkIOCell.VTripSetting.EITHER )
            {
                return true;
            }
            if ( ioCell.PORState != CyPkIOCell.PORModes.ANY )
            {
                return true;
            }
            if ( ioCell.InLogicalPort && ioCell.LogicalPort.Interrupt != null )
            {
                return true;
            }
            if ( ioCell.PortAliasRequired )
            {
                return true;
            }
            bool pinMode;
            CySignal oe = ioCell.GetOE( out pinMode );
            if ( oe != null )
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// checks weither an IO cell would later complain about being in the same
        /// port as is being considered in the placement.
        /// </summary>
        /// <param name="io">The IO cell to port</param>
        /// <param name="placements">A list of box/cell pairs assigned</param>
        /// <param name="portId">The port in question</param>
        /// <returns>A bool indicating success.</returns>
        public static bool PortHasSameRestrictions(
            CyPkIOCell io,
            Dictionary<CyPkIOBox, CyPkIOCell> placements,
            int portId )
        {
            // there are several possibilities which are good.
            // to rule them out, we can mark each one, and the
            // port workds if markers for all 5 conditions are set.
            bool fVTrip = false;
            bool fPORState = false;
            bool fLogicalPort = false;
            bool fPortAliasGroup = false;
            bool fOe = false;
            bool pinMode;
            // Each flag is set when at least one pin already on the port agrees with io on that
            // setting; all five must be set.
            foreach ( KeyValuePair<CyPkIOBox, CyPkIOCell> pair in placements )
            {
                if ( pair.Key.Location.PortId == portId )
                {
                    if ( io.VTrip == pair.Value.VTrip )
                    {
                        fVTrip = true;
                    }
                    if ( io.PORState == pair.Value.PORState ||
                         io.PORState == CyPkIOCell.PORModes.ANY ||
                         pair.Value.PORState == CyPkIOCell.PORModes.ANY )
                    {
                        fPORState = true;
                    }
                    if ( io.InLogicalPort == pair.Value.InLogicalPort ||
                         io.LogicalPort != null && pair.Value.LogicalPort != null &&
                         io.LogicalPort.Interrupt == pair.Value.LogicalPort.Interrupt )
                    {
                        fLogicalPort = true;
                    }
                    if ( io.PortAliasRequired == pair.Value.PortAliasRequired ||
                         io.LogicalPort != null && pair.Value.LogicalPort != null &&
                         io.LogicalPort.PortAliasGroup != pair.Value.LogicalPort.PortAliasGroup)
                    {
                        fPortAliasGroup = true;
                    }
                    CySignal ioOE = io.GetOE( out pinMode );
                    CySignal pairOE = pair.Value.GetOE( out pinMode );
                    if ( ioOE == pairOE )
                    {
                        fOe = true;
                    }
                }
            }
            return ( fVTrip && fPORState && fLogicalPort && fPortAliasGroup && fOe );
        }

        /// <summary>
        /// This method checks weither or not a given IO Cell can fit in an IO Bin.  Checks
        /// include PackagePinModel or not, IO capabilities compatability, supply voltage,
        /// VTrip, PORState, IRQ, OE and port alias group.  If any fail and reportError is true,
        /// it will print an appropriate error.
        /// </summary>
        public bool CheckIOCellCompatible(CyPkIOCell ioCell, CyPkIOBoxLocation loc, bool reportError)
        {

            CyPad curPad = PinModel.GetPadFromPackageOrFitter( m_chip.GetRealPortId( loc.PortId ), loc.IoId );

            // The checks run in order and stop at the first failure, so only one error is
            // reported; the pad check must come first because the later checks use the pad.
            return  IOCheckPinModel( ioCell, loc, reportError, curPad ) &&
                    IOCheckCap( ioCell, loc, reportError, curPad ) &&
                    IOCheckSupplyVoltage( ioCell, loc, reportError, curPad ) &&
                    IOMatchesVTrip( ioCell, loc, reportError ) &&
                    IOMatchesPOR( ioCell, loc, reportError ) &&
                    IOCheckIRQ( ioCell, loc, reportError ) &&
                    IOCheckOE( ioCell, loc, reportError ) &&
                    IOCheckPortAliasGroup( ioCell, loc );
        }

        private bool IOCheckPinModel( CyPkIOCell ioCell, CyPkIOBoxLocation loc, bool reportError, CyPad curPad )
        {
            if ( curPad == null )
            {
                if ( reportError )
                {
                    CyApp app = CyApp.GetCurrentApp();
                    apr.IoPlacementIsInvalid( CyFitter.DsFitMsgMgr, app.ExecutableName, ioCell.Name, m_chip.GetRealPortId( loc.PortId ), loc.IoId );
                }
                return false;
            }
            return true;
        }

        private bool IOCheckCap( CyPkIOCell ioCell, CyPkIOBoxLocation loc, bool reportError, CyPad curPad )
        {
            if ( ( curPad.IOCapabilities & ioCell.RequiredCapabilities ) != ioCell.RequiredCapabilities )
            {
                if ( reportError )
                {
                    CyIOCapability caps = ioCell.RequiredCapabilities & ~curPad.IOCapabilities;
                    string sep = CultureInfo.CurrentCulture.TextInfo.ListSeparator + " ";
                    CyApp app = CyApp.GetCurrentApp();
                    apr.IoCapMisMatch( CyFitter.DsFitMsgMgr, app.ExecutableName, ioCell.Name, m_chip.GetRealPortId( loc.PortId ), loc.IoId, string.Join( sep, CyPin.GetPrettyCapabilityNames( caps ) ) );
                }
                return false;
            }
            return true;
        }

        private bool IOCheckSupplyVoltage( CyPkIOCell ioCell, CyPkIOBoxLocation loc, bool reportError, CyPad curPad )
        {
            // check supply voltages (we may have already been checking supply against some cell so
            // now see if the new voltages mismatch
            string supply = this.SystemModel.PinSupplyVoltage( curPad );
            // An empty supply string means no supply constraint; otherwise the pin fails only when
            // its voltage is above the port supply.
            if ( supply != string.Empty &&
                CyBasic.CompareFloats( ioCell.IOVoltage, float.Parse( supply ) ) == 1 )
            {
                if ( reportError )
                {
                    CyApp app = CyApp.GetCurrentApp();
                    apr.IoSupplyMisMatch( CyFitter.DsFitMsgMgr, app.ExecutableName, ioCell.Name, m_chip.GetRealPortId( loc.PortId ), loc.IoId );
                }
                return false;
            }
            return true;
        }

        private bool IOMatchesVTrip( CyPkIOCell ioCell, CyPkIOBoxLocation loc, bool reportError )
        {
            CyApp app = CyApp.GetCurrentApp();

            if ( ioCell.VTrip == CyPkIOCell.VTripSetting.EITHER )
            {
                return true;
            }

            CyPkIOPort port = m_chip.GetPortAt( loc.PortId );
            if ( port == null )
            {
                if ( reportError )
                {
                    apr.IoPlacementIsInvalid( CyFitter.DsFitMsgMgr, app.ExecutableName, ioCell.Name, loc.RealPortId, loc.IoId );
                }
                return false;
            }

            CyPkPinModel pinModel = m_design.DB.DWRMgr.GetResourceModel<CyPkPinModel>( CyResourceType.Pin );
            if ( pinModel.GetPadFromPackageOrFitter( m_chip.GetRealPortId( loc.PortId ), loc.IoId ).IsSIO )
            {
                CyPkIOBox thisIO = port.GetIo( loc.IoId );
                if ( thisIO == null )
                {
                    if ( reportError )
                    {
                        apr.IoPlacementIsInvalid( CyFitter.DsFitMsgMgr, app.ExecutableName, ioCell.Name, loc.RealPortId, loc.IoId );
                    }
                    return false;
                }
                CyPkIOBox pairingIO = GetPairedSIO( thisIO );
                CyPkIOCell io0, io1;
                CyPkSIORef sioRef;
                CyPkIOBoxLocation probe1, probe2;
                if ( ( sioRef = thisIO.Carrying as CyPkSIORef ) != null || ( sioRef = pairingIO.Carrying as CyPkSIORef ) != null )
                {
                    GetSIOCells( sioRef, out io0, out io1 );
                    if ( loc.PortId % 2 == 0 )
                    {
                        io0 = ioCell;
                        probe1 = loc;
                        probe2 = pairingIO.Location;
                    }
                    else
                    {
                        io1 = ioCell;
                        probe1 = pairingIO.Location;
                        probe2 = loc;
                    }
                }
                else
                {
                    io0 = ioCell;
                    io1 = pairingIO.Carrying as CyPkIOCell;
                    probe1 = loc;
                    probe2 = pairingIO.Location;
                }
                if ( !CheckSIOPairable( io0, io1 ) )
                {
                    if ( reportError )
                    {
                        apr.SIOLocationInvalid( CyFitter.DsFitMsgMgr, app.ExecutableName, io0.Name, io1.Name, probe1.ToString(), probe2.ToString() );
                    }
                    return false;
                }
            }

            // Check this pin's mate, don't assume this means a single bit port
            for ( int ioId = 0; ioId < m_chip.Params.NumIoBoxesPerPort; ioId++ )
            {
                CyPkIOBox neighborBox = port.GetIo( ioId );
                if ( neighborBox.IsCarryingCell )
                {
                    CyPkIOCell neighborIO = neighborBox.CarriedAsCell as CyPkIOCell;
                    if ( neighborIO != null )
                    {
                        if ( neighborIO.VTrip != CyPkIOCell.VTripSetting.EITHER )
                        {
                            if ( neighborIO.VTrip != ioCell.VTrip )
                            {
                                if ( reportError )
                                {
                                    apr.IoVTripMisMatch( CyFitter.DsFitMsgMgr, app.ExecutableName, ioCell.Name, m_chip.GetRealPortId( loc.PortId ), loc.IoId );
                                }
                                return false;
                            }
                            else
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return true;
        }

        private bool IOMatchesPOR( CyPkIOCell ioCell, CyPkIOBoxLocation loc, bool reportError )
        {
            if ( ioCell.PORState == CyPkIOCell.PORModes.ANY )
            {
                return true;
            }

            CyPkIOPort port = m_chip.GetPortAt( loc.PortId );

            // Check this pin's mate, don't assume this means a single bit port
            for ( int ioId = 0; ioId < m_chip.Params.NumIoBoxesPerPort; ioId++ )
            {
                CyPkIOBox neighborBox = port.GetIo( ioId );
                if ( neighborBox.IsCarryingCell )
                {
                    CyPkIOCell neighborIO = neighborBox.CarriedAsCell as CyPkIOCell;
                    if ( neighborIO != null )
                    {
                        if ( neighborIO.PORState != CyPkIOCell.PORModes.ANY )
                        {
                            if ( neighborIO.PORState != ioCell.PORState )
                            {
                                if ( neighborIO.PORState != CyPkIOCell.PORModes.ANY )
                                {
                                    if ( reportError )
                                    {
                                        CyApp app = CyApp.GetCurrentApp();
                                        apr.IoPorMisMatch( CyFitter.DsFitMsgMgr, app.ExecutableName, ioCell.Name, m_chip.GetRealPortId( loc.PortId ), loc.IoId );
                                    }
                                    return false;
                                }
                            }
                            else
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return true;
        }

        private bool IOCheckIRQ( CyPkIOCell ioCell, CyPkIOBoxLocation loc, bool reportError )
        {
            if ( !ioCell.InLogicalPort || ioCell.LogicalPort.Interrupt == null )
            {
                return true;
            }

            // Check this pin's mate, don't assume this means a single bit port
            for ( int ioId = 0; ioId < m_chip.Params.NumIoBoxesPerPort; ioId++ )
            {
                CyPkIOBox box = m_chip.GetPortAt( loc.PortId ).GetIo( ioId );
                if ( box.IsCarryingCell )
                {
                    CyPkIOCell io = box.CarriedAsCell as CyPkIOCell;
                    // A port may hold interrupt pins from only one logical port.
                    if ( io != null && io.InLogicalPort && io.LogicalPort != ioCell.LogicalPort )
                    {
                        if ( io.LogicalPort.Interrupt != null )
                        {
                            if ( reportError )
                            {
                                CyApp app = CyApp.GetCurrentApp();
                                apr.IoIrqMisMatch( CyFitter.DsFitMsgMgr, app.ExecutableName, ioCell.Name, m_chip.GetRealPortId( loc.PortId ), loc.IoId );
                            }
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        private bool IOCheckOE( CyPkIOCell ioCell, CyPkIOBoxLocation loc, bool reportError )
        {
            CyDictionary<CySignal, int> oeSignals = new CyDictionary<CySignal, int>();

            bool pinMode;
            CySignal oe = ioCell.GetOE( out pinMode );
            if ( oe == null )
            {
                return true;
            }
            // The keys are the distinct OE signals, so more than four distinct signals across the
            // port fail the check.
            oeSignals.Add( oe, 0 );

            // Check this pin's mate, don't assume this means a single bit port
            for ( int ioId = 0; ioId < m_chip.Params.NumIoBoxesPerPort; ioId++ )
            {
                CyPkIOBox box = m_chip.GetPortAt( loc.PortId ).GetIo( ioId );
                if ( box.IsCarryingCell )
                {
                    CyPkIOCell io = box.CarriedAsCell as CyPkIOCell;
                    if ( io != null )
                    {
                        oe = io.GetOE( out pinMode );
                        if ( oe != null )
                        {
                            oeSignals.AddOrReplace( oe, 1 );
                        }
                    }
                }
            }

            if ( oeSignals.Count > 4 )
            {
                if ( reportError )
                {
                    CyApp app = CyApp.GetCurrentApp();
                    apr.IoOeMisMatch( CyFitter.DsFitMsgMgr, app.ExecutableName, ioCell.Name, m_chip.GetRealPortId( loc.PortId ), loc.IoId );
                }
                return false;
            }

            return true;
        }

        private bool IOCheckPortAliasGroup( CyPkIOCell ioCell, CyPkIOBoxLocation loc )
        {
            bool ret = true;

            if ( ioCell.PortAliasRequired )
            {
                string ioPortAliasGroup = ioCell.PortAliasGroup;

                // Check this pin's mate, don't assume this means a single bit port
                CyPkIOPort port = m_chip.GetPortAt( loc.PortId );
                for ( int ioId = 0; ioId < m_chip.Params.NumIoBoxesPerPort; ioId++ )
                {
                    CyPkIOBox box = port.GetIo( ioId );
                    CyPkIOCell io = box.Carrying as CyPkIOCell;
                    if ( io != null && io.PortAliasRequired )
                    {
                        // Every alias-required pin on the port must have the same non-null alias
                        // group.
                        if ( ioPortAliasGroup == null || ioPortAliasGroup != io.PortAliasGroup )
                        {
                            ret = false;
                        }
                    }
                }
            }

            return ret;
        }

        private bool IOCheckPortAliasGroups()
        {
            bool ret = true;

            List<List<string>> portaliasgroups = new List<List<string>>( m_chip.Params.NumPorts );
            foreach ( CyComp comp in AnalogPlacerCells.GetSortedComps( this.m_design.CompMgr ) )
            {
                CyPkIOCell io = comp as CyPkIOCell;
                if ( io != null && io.Location != null && io.PortAliasRequired )
                {
                    int realPortId = ( (CyPkIOBoxLocation)io.Location ).PortId;
                    // The list grows only as far as the highest port used, and never past
                    // NumPorts.
                    while ( portaliasgroups.Count <= realPortId &&
                            portaliasgroups.Count < m_chip.Params.NumPorts )
                    {
                        portaliasgroups.Add( new List<string>() );
                    }
                    List<string> curpag = portaliasgroups[ realPortId ];

                    string pagName = io.PortAliasGroup;
                    if ( ! curpag.Contains( pagName ) )
                    {
                        curpag.Add( pagName );
                    }
                }
            }

            for ( int i = 0; i < portaliasgroups.Count; i++ )
            {
                List<string> groupset = portaliasgroups[ i ];
                // A port whose pins use more than one alias group is reported; the group names are
                // sorted so the message is the same each run.
                if ( groupset.Count > 1 )
                {
                    ret = false;

                    groupset.Sort();
                    StringBuilder sb = new StringBuilder();
                    for ( int j = 0; j < groupset.Count; j++ )
                    {
                        if ( j != 0 )
                        {
                            sb.Append( ", " );
                        }
                        sb.Append( '"' ).Append( groupset[ j ] ).Append( '"' );
                    }

                    pft.SharedPortAlias( CyFitter.DsFitMsgMgr, m_chip.GetRealPortId( i ).ToString(), sb.ToString() );
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns a bit vector showing what special functions this block can support.
        /// </summary>
        /// <param name="loc">port/io identifier for this block</param>
        /// <param name="ioCell">IO block on the net.  Can be NULL</param>
        public static CyIOCapability IoBlocksSpecialFunction( CyPkIOBoxLocation loc, CyPkIOCell ioCell )
        {
            if ( ioCell == null )
            {
                return 0;
            }
            CyPkDesignMapped design = (CyPkDesignMapped)ioCell.Design;
            CyPkChip chip = design.Chip;
            CyPkPinModel pinModel = design.DB.DWRMgr.GetResourceModel<CyPkPinModel>( CyResourceType.Pin );

            // this is the analog fitter (an AMUX connected to it) and the SIO vref checking.

            int portid = loc.PortId;
            int realportid = chip.GetRealPortId( portid );
            int ioId = loc.IoId;
            CyPad curpad = pinModel.GetPadFromPackageOrFitter( realportid, ioId );
            // Get the current io capability bitmask
            CyIOCapability curCap = curpad.IOCapabilities;

            // What remains is what the pad offers, minus what is in use, already required, or
            // unusable in this design.
            curCap &= ~IoSpecialFunctionsInUse( loc, ioCell );
            curCap &= ~ioCell.RequiredCapabilities;
            curCap &= ~UnusableCapabilities( design, loc );

            // UDB capabilities not checked since they are not allowed in analog nets by DRC 
            curCap &= ~( CyIOCapability.HSIO | CyIOCapability.UDBLOW | CyIOCapability.UDBMED
                            | CyIOCapability.UDBHIGH | CyIOCapability.LCDSEG | CyIOCapability.LCDCOM );

            return curCap;
        }

        /// <summary>
        /// Computes capabilities of an IO Block that are already set.  it effectively
        /// returns the mask of what's in use.  The io param is optional and needed to find it
        /// valid for continuity checking.
        /// </summary>
        /// <param name="loc">port/io identifier for this block</param>
        /// <param name="ioCell">IO block on the net.  Can be NULL</param>
        public static CyIOCapability IoSpecialFunctionsInUse( CyPkIOBoxLocation loc, CyPkIOCell ioCell )
        {
            if ( ioCell == null )
            {
                return 0;
            }
            CyPkDesignMapped design = (CyPkDesignMapped)ioCell.Design;
            CyPkChip chip = design.Chip;
            CyPkPinModel pinModel = design.DB.DWRMgr.GetResourceModel<CyPkPinModel>( CyResourceType.Pin );

            int portid = loc.PortId;
            int realportid = chip.GetRealPortId( portid );
            int ioId = loc.IoId;
            CyPad curpad = pinModel.GetPadFromPackageOrFitter( realportid, ioId );
            // Get the current io capability bitmask
            CyIOCapability curCap = curpad.IOCapabilities;
            CyIOCapability inUseCap = 0;

            CyVector<CyPort> analogPorts = null;
            if ( ioCell.AnalogTerminal != null )
            {
                analogPorts = FindThroughNetJoinAndMux( ioCell );
            }

            // check if we will have an A bus memory violation with abuf connections
            if ( ( curCap & CyIOCapability.VOUTCONNECT ) == CyIOCapability.VOUTCONNECT )
            {
                CyPortDef pdVout = design.CompDefAbufCell.Vout;
                if ( analogPorts != null && analogPorts.Exists( port => port.PortDef == pdVout ) )
                {
                    inUseCap |= CyIOCapability.VOUTCONNECT;
                }
            }
            if ( ( curCap & CyIOCapability.VMINUSCONNECT ) == CyIOCapability.VMINUSCONNECT )
            {
                CyPortDef pdVminus = design.CompDefAbufCell.Vminus;
                if ( analogPorts != null && analogPorts.Exists( port => port.PortDef == pdVminus ) )
                {
                    inUseCap |= CyIOCapability.VMINUSCONNECT;
                }
            }
            if ( ( curCap & CyIOCapability.VPLUSCONNECT ) == CyIOCapability.VPLUSCONNECT )
            {
                CyPortDef pdVplus = design.CompDefAbufCell.Vplus;
                if ( analogPorts != null && analogPorts.Exists( port => port.PortDef == pdVplus ) )
                {
                    inUseCap |= CyIOCapability.VPLUSCONNECT;
                }
            }
            if ( ( curCap & CyIOCapability.I2CSCL ) == CyIOCapability.I2CSCL )
            {
                CyPortDef i2cSCL = design.CompDefI2cCell.SclOut;
                if ( ioCell.Input != null &&
                     ioCell.Input.Targets.Exists( port => port.Signal.Source.PortDef == i2cSCL ) )
                {
                    inUseCap |= CyIOCapability.I2CSCL;
                }
            }
            if ( ( curCap & CyIOCapability.I2CSDA ) == CyIOCapability.I2CSDA )
            {
                CyPortDef i2cSDA = design.CompDefI2cCell.SdaOut;
                if ( ioCell.Input != null &&
                     ioCell.Input.Targets.Exists( port => port.Signal.Source.PortDef == i2cSDA ) )
                {
                    inUseCap |= CyIOCapability.I2CSDA;
                }
            }
            if ( ( curCap & CyIOCapability.DSM_EXTREF ) == CyIOCapability.DSM_EXTREF )
            {
                CyPortDef extVref1 = design.CompDefDsModCell.Ext_Pin_1;
                CyPortDef extVref2 = design.CompDefDsModCell.Ext_Pin_2;
                if ( ( analogPorts != null && analogPorts.Exists( port => port.PortDef == extVref1 ) ) ||
                    ( analogPorts != null && analogPorts.Exists( port => port.PortDef == extVref2 ) ) )
                {
                    inUseCap |= CyIOCapability.DSM_EXTREF;
                }
            }
            if ( ( curCap & CyIOCapability.VDACOUT ) == CyIOCapability.VDACOUT )
            {
                CyPortDef pdIout = design.CompDefVidacCell.Iout;
                if ( analogPorts != null && analogPorts.Exists( port => port.PortDef == pdIout ) )
                {
                    inUseCap |= CyIOCapability.VDACOUT;
                }
            }
            return inUseCap;
        }

        /// <summary>
        /// This routine computes what on a port, given a single IO Cell, does not
        /// support and thus must not be marked as being able to support according
        /// to the Package.Chip.Layout.*.io blocks claim.
        /// </summary>
        /// <param name="design">The currently mapped design</param>
        /// <param name="loc">The port/io identifier to consider</param>
        /// <returns>A CyIOCapability bit vector indicating which features it
        /// is unable to carry</returns>
        private static CyIOCapability UnusableCapabilities( CyPkDesignMapped design, CyPkIOBoxLocation loc )
        {
            CyPkChip chip = design.Chip;
            CyPkPinModel pinModel = design.DB.DWRMgr.GetResourceModel<CyPkPinModel>( CyResourceType.Pin );

            CyPad curPad = pinModel.PinPackage.GetPad( loc.RealPortId, loc.IoId );
            CyIOCapability iocaps = curPad.IOCapabilities;

            CyIOCapability uncap = 0;

            CyIOCapability abufCaps = CyIOCapability.VPLUSCONNECT | CyIOCapability.VOUTCONNECT | CyIOCapability.VMINUSCONNECT;
            if ( 0 != ( iocaps & abufCaps ) )
            {
                // An opamp instance of -1 means the pad is not tied to any opamp, so all abuf
                // capabilities are unusable.
                int opampId = curPad.GetFFBFromPad( CyPkFFBLocation.FFBType.OpAmp.ToString() ).Inst;
                if ( opampId == -1 )
                {
                    uncap |= iocaps & abufCaps;
                }
                else
                {
                    CyPkFixedFunctionBlockBox opamp = chip.GetFFBAt( CyPkFFBLocation.FFBType.OpAmp, opampId );
                    if ( opamp == null || opamp.IsDisabled ||
                        !DesignContainsInstanceOf( design, design.CompDefAbufCell ) )
                    {
                        uncap |= iocaps & abufCaps;
                    }
                }
            }

            if ( 0 != ( iocaps & CyIOCapability.DSM_EXTREF ) )
            {
                int dsmId = curPad.GetFFBFromPad( CyPkFFBLocation.FFBType.DSM.ToString() ).Inst;
                if ( dsmId == -1 )
                {
                    uncap |= CyIOCapability.DSM_EXTREF;
                }
                else
                {
                    // The DSM block checked is always index 0, not the instance found from the
                    // pad.
                    CyPkFixedFunctionBlockBox dsm = chip.GetFFBAt( CyPkFFBLocation.FFBType.DSM, 0 );
                    if ( dsm == null || dsm.IsDisabled ||
                        !DesignContainsInstanceOf( design, design.CompDefDsModCell ) )
                    {
                        uncap |= CyIOCapability.DSM_EXTREF;
                    }
                }
            }

            if ( 0 != ( iocaps & ( CyIOCapability.I2CSCL | CyIOCapability.I2CSDA ) ) )
            {
                int i2cId = curPad.GetFFBFromPad( CyPkFFBLocation.FFBType.I2C.ToString() ).Inst;
                if ( i2cId == -1 )
                {
                    uncap |= iocaps & ( CyIOCapability.I2CSCL | CyIOCapability.I2CSDA );
                }
                else
                {
                    CyPkFixedFunctionBlockBox i2c = chip.GetFFBAt( CyPkFFBLocation.FFBType.I2C, i2cId );
                    if ( i2c == null || i2c.IsDisabled ||
                        !DesignContainsInstanceOf( design, design.CompDefI2cCell ) )
                    {
                        uncap |= iocaps & ( CyIOCapability.I2CSCL | CyIOCapability.I2CSDA );
                    }
                }
            }

            if ( 0 != ( iocaps & CyIOCapability.VDACOUT ) )
            {
                int vidacId = curPad.GetFFBFromPad( CyPkFFBLocation.FFBType.VIDAC.ToString() ).Inst;
                if ( vidacId == -1 )
                {
                    uncap |= CyIOCapability.VDACOUT;
                }
                else
                {
                    // The VIDAC block checked is always index 0, not the instance found from the
                    // pad.
                    CyPkFixedFunctionBlockBox vidac = chip.GetFFBAt( CyPkFFBLocation.FFBType.VIDAC, 0 );
                    if ( vidac == null || vidac.IsDisabled ||
                        !DesignContainsInstanceOf( design, design.CompDefVidacCell ) )
                    {
                        uncap |= CyIOCapability.VDACOUT;
                    }
                }
            }
            return uncap;
        }


        /// <summary>
        /// Does a linear search for the given definition.  This isn't very meaningful
        /// as the way the IO Cells are implemented/allocated is by way of an export, which
        /// means that circuit loads is a part-time thing.
        /// </summary>
        /// <param name="design">The DralaLix to search thought</param>
        /// <param name="compDef">The compdef to search for</param>
        /// <returns>true if an instance of the IO Cell is found</returns>
        private static Boolean DesignContainsInstanceOf( DralaLix design, CyCompDef compDef )
        {
            foreach ( CyComp comp in AnalogPlacerCells.GetSortedComps( design.CompMgr ) )
            {
                if ( comp.CompDef == compDef )
                {
                    return true;
                }
            }

            return false;
        }

        private bool DoCsAbufPlacement()
        {
            CyApp app = CyApp.GetCurrentApp();
            List<CyPkCsAbufCell> csabufs = new List<CyPkCsAbufCell>();
            foreach ( CyComp comp in AnalogPlacerCells.GetSortedComps( m_design.CompMgr ) )
            {
                CyPkCsAbufCell csabuf = comp as CyPkCsAbufCell;
                if ( csabuf != null )
                {
                    csabufs.Add( csabuf );
                }
            }

            if ( csabufs.Count == 0 )
            {
                return true;
            }

            ICyHardwareIPBlock ipBlockInfo = this.m_chip.DeviceNode.IpBlocks.GetIPBlockInfo( "P3_CAPSENSE" );
            // There may be no more csabufs than the device has capsense blocks.
            if ( csabufs.Count > ipBlockInfo.DeviceCount )
            {
                apr.NotEnoughBoxes( CyFitter.DsFitMsgMgr, app.ExecutableName, csabufs[ 0 ].Name );
                return false;
            }

            CyPkCsAbufCell cell0 = csabufs[ 0 ];
            CyPkCsAbufCell cell1 = ( csabufs.Count >= 2 ) ? csabufs[ 1 ] : null;

            bool isFixed0 = false, isFixed1 = false;
            CyAnalogSide side0 = CyAnalogSide.LEFT, side1 = CyAnalogSide.LEFT;

            if ( !GetFixedCsAbufSide( cell0, out isFixed0, out side0 ) )
            {
                return false;
            }

            if ( cell1 != null )
            {
                if ( !GetFixedCsAbufSide( cell1, out isFixed1, out side1 ) )
                {
                    return false;
                }

                // When only the second csabuf is fixed, it is placed first, so that the first
                // cannot take its block.
                if ( isFixed1 && !isFixed0 )
                {
                    if ( !DoPlaceCsAbuf( cell1, isFixed1, side1 ) )
                    {
                        return false;
                    }
                }
            }

            if ( !DoPlaceCsAbuf( cell0, isFixed0, side0 ) )
            {
                return false;
            }
            if ( !DoPlaceCsAbuf( cell1, isFixed1, side1 ) )
            {
                return false;
            }

            return true;
        }

        private bool DoPlaceCsAbuf( CyPkCsAbufCell csabuf, bool isFixed, CyAnalogSide fixedSide )
        {
            if ( csabuf == null || csabuf.Carrier != null )
            {
                return true;
            }

            CyApp app = CyApp.GetCurrentApp();
            if ( isFixed )
            {
                if ( ! TryPlaceCsAbuf( csabuf, GetCsAbufIdx( fixedSide ), true ) )
                {
                    apr.UnableToPlaceCsAbuf( CyFitter.DsFitMsgMgr, app.ExecutableName, csabuf.Name );
                    return false;
                }

                return true;
            }
            int fixedIdx = GetCsAbufIdx( fixedSide );
            // An unfixed csabuf tries its preferred index first, then every other index without
            // reporting errors.
            if ( TryPlaceCsAbuf( csabuf, fixedIdx, false ) )
            {
                return true;
            }

            foreach ( int idx in GetCsAbufLocations() )
            {
                if ( idx == fixedIdx )
                {
                    continue;
                }
                if ( TryPlaceCsAbuf( csabuf, idx, false ) )
                {
                    return true;
                }
            }

            // This last pass only repeats the attempts with errors on, so the user sees why each
            // location failed.
            foreach ( int idx in GetCsAbufLocations() )
            {
                TryPlaceCsAbuf( csabuf, idx, true );
            }
            apr.UnableToPlaceCsAbuf( CyFitter.DsFitMsgMgr, app.ExecutableName, csabuf.Name );
            return false;
        }

        private IEnumerable<int> GetCsAbufLocations()
        {
            foreach ( CyPkFixedFunctionBlockBox box in m_chip.GetFFBsOfType( CyPkFFBLocation.FFBType.CsAbuf ) )
            {
                yield return box.Location.BlkId;
            }
        }

        private static void FindThroughAmux<T>( CySignal signal, ICollection<T> comps, IsDirectOnly isDirectOnly ) where T : CyComp
        {
            Dictionary<CySignal, bool> visited = new Dictionary<CySignal, bool>();
            Dictionary<CyComp, bool> results = new Dictionary<CyComp, bool>();
            FindThroughAmux( signal, visited, results, isDirectOnly );

            // Sort by name so that the results are always in the same order
            List<CyComp> comparisonList = new List<CyComp>( results.Keys );
            // The results are sorted by name so the order does not depend on dictionary order.
            comparisonList.Sort( ( a, b ) => a.Name.CompareTo( b.Name ) );
            foreach ( CyComp comp in comparisonList )
            {
                T castComp = comp as T;
                if ( castComp != null )
                {
                    comps.Add( castComp );
                }
            }
        }

        private static ICollection<CySignal> FindSignalsThroughAmux( CySignal source, IsDirectOnly isDirectOnly )
        {
            Dictionary<CySignal, bool> visited = new Dictionary<CySignal, bool>();
            Dictionary<CyComp, bool> comps = new Dictionary<CyComp, bool>();
            FindThroughAmux( source, visited, comps, isDirectOnly );

            // Sort by name so that the results are always in the same order
            List<CySignal> comparisonList = new List<CySignal>( visited.Keys );
            comparisonList.Sort( ( a, b ) => a.Name.CompareTo( b.Name ) );
            return comparisonList;
        }

        /// <summary>
        /// Takes a given signal, and prepends preceeding terminals and nets to that
        /// signal connecting to autonet or netjoin elements to form a tree of
        /// all possible elements connected to this signal.
        /// </summary>
        /// <param name="ioCell">the ioCell with the autotarget signal to begin with</param>
        /// <returns>a vector where ioCell.AnalogTerminal is vector[0]</returns>
        private static CyVector<CyPort> FindThroughNetJoinAndMux( CyPkIOCell ioCell )
        {
            CyVector<CyPort> signalTargets = new CyVector<CyPort>();

            foreach ( CyPort port in ioCell.AnalogTerminal.Targets )
            {
                signalTargets.Add( port );
            }

            // The list grows while it is walked, so ports reached through amuxes and netjoins are
            // expanded too, until no new ports appear.
            for ( int i = 0; i < signalTargets.Count; i++ )
            {
                // Add the targets of the port's signal
                ICollection<CySignal> signals = FindSignalsThroughAmux( signalTargets[ i ].Signal, IsDirectOnly.NoWay );
                foreach ( CySignal signal in signals )
                {
                    foreach ( CyPort port in signal.Targets )
                    {
                        if ( !signalTargets.Contains( port ) )
                        {
                            signalTargets.Add( port );
                        }
                    }
                }

                // Add all the targets of all the signals' of a NetJoin if the comp
                // was a NetJoin
                CyPkConnectorCell connector = signalTargets[ i ].Comp as CyPkConnectorCell;
                if ( connector != null && connector.IsNetJoin )
                {
                    foreach ( CyPort port in connector.Ports )
                    {
                        if ( port.Signal != null )
                        {
                            foreach ( CyPort otheport in port.Signal.Targets )
                            {
                                if ( !signalTargets.Contains( otheport ) )
                                {
                                    signalTargets.Add( otheport );
                                }
                            }
                        }
                    }
                }
            }

            return signalTargets;
        }

        private static bool IsConnectedToVref( CySignal signal )
        {
            foreach ( CyPort port in signal.Targets )
            {
                if ( port.Comp is CyPkVrefCell )
                {
                    return true;
                }
            }

            return false;
        }

        private enum IsDirectOnly { NoWay, ForSure };

        private static void FindThroughAmux( CySignal signal,
            IDictionary<CySignal, bool> visited,
            IDictionary<CyComp, bool> comps,
            IsDirectOnly isDirectOnly )
        {
            // The visited set stops cycles through amux muxins and Vout.
            if ( visited.ContainsKey( signal ) )
            {
                return;
            }
            visited[ signal ] = true;

            // In direct mode the walk stops at a signal that reaches a Vref cell and never goes
            // through an amux.
            if ( isDirectOnly == IsDirectOnly.ForSure && IsConnectedToVref( signal ) )
            {
                return;
            }

            foreach ( CyPort port in signal.Targets )
            {
                if ( !comps.ContainsKey( port.Comp ) )
                {
                    comps[ port.Comp ] = true;
                    CyPkAmuxCell amux = port.Comp as CyPkAmuxCell;
                    if ( amux != null && isDirectOnly != IsDirectOnly.ForSure )
                    {
                        if ( amux.Vout != null )
                        {
                            FindThroughAmux( amux.Vout, visited, comps, isDirectOnly );
                        }
                        for ( int i = 0; i < amux.MuxinWidth; i++ )
                        {
                            CySignal muxin = amux.GetMuxin( i );
                            if ( muxin != null )
                            {
                                FindThroughAmux( muxin, visited, comps, isDirectOnly );
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This procedure attempts to figure out the side of a csabuf if
        /// possible.  Absent fixed locations or fixed connected IOs, it
        /// picks a capsense side to prefer.
        /// </summary>
        /// <param name="csabuf">the CyPkCsAbufCell to find the location for.</param>
        /// <param name="isFixed">A bool indicating if this is 100% certain</param>
        /// <param name="side">The side to take</param>
        /// <returns>A bool value indicating success</returns>
        private bool GetFixedCsAbufSide( CyPkCsAbufCell csabuf, out bool isFixed, out CyAnalogSide side )
        {
            CyApp app = CyApp.GetCurrentApp();
            isFixed = false;
            side = CyAnalogSide.RIGHT;

            // A located csabuf with a carrier is done; one without a carrier still has its
            // connections checked.
            if ( csabuf.Location is CyPkFFBLocation )
            {
                isFixed = true;
                side = GetCsAbufSide( ( (CyPkFFBLocation)csabuf.Location ).BlkId );
                if ( side == CyAnalogSide.UNKNOWN )
                {
                    pft.InternalError( CyFitter.DsFitMsgMgr, app.ExecutableName, "Invalid csabuf location: " + Convert.ToString( csabuf.Location ) );
                    return false;
                }

                if ( csabuf.Carrier != null )
                {
                    return true;
                }
            }

            IDictionary<CyPkCell, bool> rightComps = new Dictionary<CyPkCell, bool>();
            IDictionary<CyPkCell, bool> leftComps = new Dictionary<CyPkCell, bool>();
            IDictionary<CyPkCell, bool> rightIOs = new Dictionary<CyPkCell, bool>();
            IDictionary<CyPkCell, bool> leftIOs = new Dictionary<CyPkCell, bool>();

            GetFixedCsAbufComps( csabuf.Vout, rightComps, leftComps, rightIOs, leftIOs, IsDirectOnly.NoWay );
            GetFixedCsAbufComps( csabuf.Vchan, rightComps, leftComps, rightIOs, leftIOs, IsDirectOnly.NoWay );

            // reference excludes the possibility that Vref is absent (then it can go anywhere) rather
            // than assuming it must be connected to another capbuf (null at GetCsAbufSide)
            GetFixedCsAbufComps( csabuf.Vref, rightComps, leftComps, rightIOs, leftIOs, IsDirectOnly.ForSure );

            if ( !isFixed )
            {
                // fixed components decide the side first, then fixed IOs.
                if ( leftComps.Count != 0 )
                {
                    isFixed = true;
                    side = CyAnalogSide.LEFT;
                }
                else if ( rightComps.Count != 0 )
                {
                    isFixed = true;
                    side = CyAnalogSide.RIGHT;
                }
                else if ( !CanCrossoverCapsenseIO )
                {
                    if ( leftIOs.Count != 0 )
                    {
                        isFixed = true;
                        side = CyAnalogSide.LEFT;
                    }
                    else if ( rightIOs.Count != 0 )
                    {
                        isFixed = true;
                        side = CyAnalogSide.RIGHT;
                    }
                }
            }

            // When nothing fixes the side, any IO still sets the preferred side, and RIGHT is the
            // default.
            if ( !isFixed )
            {
                if ( leftIOs.Count != 0 )
                {
                    side = CyAnalogSide.LEFT;
                }
                else if ( rightIOs.Count != 0 )
                {
                    side = CyAnalogSide.RIGHT;
                }
            }

            // If there is a Vref, the Vref must be on the same block as the csabuf
            // so we can check Vout consistency (right or left side)
            if ( isFixed )
            {
                if ( !CheckCsabufVidac( csabuf, GetCsAbufIdx( side ), true ) )
                {
                    return false;
                }

                // Without crossover, a fixed side must not meet a fixed component or IO on the
                // other side.
                if ( side == CyAnalogSide.LEFT )
                {
                    // If capsense connections can't cross over, then
                    // the Vout cannot take a fixed IO on the right
                    if ( !CanCrossoverCapsenseIO && ( rightIOs.Count != 0 || rightComps.Count != 0 ) )
                    {
                        ReportInvalidFixedCsabuf( csabuf, leftComps.Keys, leftIOs.Keys, rightComps.Keys, rightIOs.Keys );
                        return false;
                    }
                }
                else
                {
                    if ( !CanCrossoverCapsenseIO )
                    {
                        if ( leftIOs.Count != 0 || leftComps.Count != 0 )
                        {
                            ReportInvalidFixedCsabuf( csabuf, leftComps.Keys, leftIOs.Keys, rightComps.Keys, rightIOs.Keys );
                            return false;
                        }
                    }
                }

            }

            return true;
        }

        private void GetFixedCsAbufComps(
            CySignal signal,
            IDictionary<CyPkCell, bool> rightComps,
            IDictionary<CyPkCell, bool> leftComps,
            IDictionary<CyPkCell, bool> rightIOs,
            IDictionary<CyPkCell, bool> leftIOs,
            IsDirectOnly isDirectOnly)
        {
            if ( signal == null )
            {
                return;
            }

            List<CyPkCell> comps = new List<CyPkCell>();
            FindThroughAmux( signal, comps, isDirectOnly );
            foreach ( CyPkCell comp in comps )
            {
                if ( comp.Location != null )
                {
                    CyAnalogSide side = GetSide( comp.Location );
                    if ( side != CyAnalogSide.UNKNOWN )
                    {
                        ( ( side == CyAnalogSide.LEFT ) ? ( comp is CyPkIOCell ? leftIOs : leftComps ) : ( comp is CyPkIOCell ? rightIOs : rightComps ) )[ comp ] = true;
                    }
                }
            }
        }

        private void ReportInvalidFixedCsabuf( CyPkCsAbufCell csabuf, params IEnumerable<CyPkCell>[] compLists )
        {
            StringBuilder sb = new StringBuilder();
            IDictionary<CyPkCell, bool> visited = new Dictionary<CyPkCell, bool>();
            foreach ( IEnumerable<CyPkCell> compList in compLists )
            {
                foreach ( CyPkCell comp in compList )
                {
                    if ( !visited.ContainsKey( comp ) )
                    {
                        visited[ comp ] = true;
                        if ( comp.Location != null )
                        {
                            sb.AppendFormat( "{0} @ {1} {2}", comp.Name, comp.Location, GetSide( comp.Location ).ToString() );
                            sb.AppendLine();
                        }
                    }
                }
            }
            CyApp app = CyApp.GetCurrentApp();
            apr.InvalidCsAbufLocation( CyFitter.DsFitMsgMgr, app.ExecutableName, csabuf.Name, sb.ToString() );
        }

        private static bool CheckCsabufVidac( CyPkCsAbufCell csabuf, int csabufIdx, bool reportErrors )
        {
            CyApp app = CyApp.GetCurrentApp();

            List<CyPkVidacCell> vidacs = new List<CyPkVidacCell>();
            if ( csabuf.Vref != null )
            {
                FindThroughAmux( csabuf.Vref, vidacs, IsDirectOnly.ForSure );
            }
            if ( vidacs.Count == 0 )
            {
                return true;
            }

            if ( vidacs.Count > 1 )
            {
                if ( reportErrors )
                {
                    apr.InvalidCapSenseVDAC( CyFitter.DsFitMsgMgr, app.ExecutableName, csabuf.Name, csabufIdx, vidacs[ 0 ].Name, vidacs[ 1 ].Name );
                }
                return false;
            }

            int fixedVidac;
            if ( !CyPkChip.GetFixedVidacForCsAbuf( csabufIdx, out fixedVidac ) )
            {
                if ( reportErrors )
                {
                    pft.InternalError( CyFitter.DsFitMsgMgr, app.ExecutableName, "No VIDAC found for csabuf " + csabufIdx );
                }
                return false;
            }

            foreach ( CyPkVidacCell vidac in vidacs )
            {
                CyPkFFBLocation vidacLoc = vidac.Location as CyPkFFBLocation;
                if ( vidacLoc != null && vidacLoc.BlkId != fixedVidac )
                {
                    if ( reportErrors )
                    {
                        apr.BadCapsensePlacement( CyFitter.DsFitMsgMgr, app.ExecutableName, vidac.Name, vidacLoc.ToString(), csabuf.Name );
                    }
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// This method places a csabuf in a specific species of place.   This
        /// includes a set of all the constrained VIDACS involved with VREF and AMUX
        /// connections, constrained csabufs (AMUX), IO cells (AMUX) and other
        /// AMUX componnts (left or right) for the purpose of enforcing Vout
        /// accessability to an IO.
        /// </summary>
        /// <param name="csabuf">The csabuf to place</param>
        /// <param name="idx">The fflocation to target</param>
        /// <param name="reportErrors">a boolean value indicating if it should report
        /// errors.  No backtracking/placement phases report errors.</param>
        /// <returns>A bool indicating success</returns>
        private bool TryPlaceCsAbuf( CyPkCsAbufCell csabuf, int idx, bool reportErrors )
        {
            IDictionary<CyPkCell, CyCarrier> assignments = new Dictionary<CyPkCell, CyCarrier>();
            IDictionary<CyPkFFBLocation.FFBType, CyBitSet> consumedDict = new Dictionary<CyPkFFBLocation.FFBType, CyBitSet>();

            CyApp app = CyApp.GetCurrentApp();
            CyAnalogSide side = GetCsAbufSide( idx );

            CyPkFixedFunctionBlockBox curCsAbuf = m_chip.GetFFBAt( CyPkFFBLocation.FFBType.CsAbuf, idx );
            if ( curCsAbuf == null )
            {
                return false;
            }
            // A block holding this same csabuf is accepted and is not assigned again.
            if ( !curCsAbuf.IsCarryingCell )
            {
                assignments.Add( csabuf, curCsAbuf );
                // The cell is marked before the attempt is known to succeed, and the mark stays if
                // a later check fails.
                csabuf.FixedByInitialAnalogPR = true;
            }
            else if ( curCsAbuf.Carrying != csabuf )
            {
                if ( reportErrors )
                {
                    apr.DoubleStuffed( CyFitter.DsFitMsgMgr, app.ExecutableName, csabuf.Name, curCsAbuf.Name, curCsAbuf.CarriedAsCell.Name );
                }
                return false;
            }

            List<CyPkVidacCell> vidacs = new List<CyPkVidacCell>();
            if ( csabuf.Vref != null )
            {
                FindThroughAmux( csabuf.Vref, vidacs, IsDirectOnly.ForSure );
            }
            if ( vidacs.Count > 1 )
            {
                if ( reportErrors )
                {
                    apr.InvalidCapSenseVDAC( CyFitter.DsFitMsgMgr, app.ExecutableName, csabuf.Name, idx, vidacs[ 0 ].Name, vidacs[ 1 ].Name );
                }
                return false;
            }
            int vidacIdx;
            CyPkFixedFunctionBlockBox curVidac;
            CyBitSet consumed;
            // A Vref VIDAC must sit on the VIDAC that pairs with this csabuf index, whether it is
            // already placed or chosen now.
            if ( vidacs.Count == 1 )
            {
                if ( !CyPkChip.GetFixedVidacForCsAbuf( idx, out vidacIdx ) )
                {
                    return false;
                }
                curVidac = m_chip.GetFFBAt( CyPkFFBLocation.FFBType.VIDAC, vidacIdx );
                if ( curVidac == null )
                {
                    return false;
                }
                else if ( curVidac.IsCarryingCell )
                {
                    if ( curVidac.Carrying != vidacs[ 0 ] )
                    {
                        return false;
                    }
                }
                else if ( vidacs[ 0 ].Location == null )
                {
                    if ( ! consumedDict.TryGetValue( CyPkFFBLocation.FFBType.VIDAC, out consumed ) )
                    {
                        consumed = new CyBitSet( m_chip.GetMaxFFBIndex( CyPkFFBLocation.FFBType.VIDAC ) );
                        consumedDict.Add( CyPkFFBLocation.FFBType.VIDAC, consumed );
                    }
                    if ( consumed[ curVidac.Location.BlkId ] )
                    {
                        return false;
                    }
                    consumed[ curVidac.Location.BlkId ] = true;

                    assignments.Add( vidacs[ 0 ], curVidac );
                    vidacs[ 0 ].FixedByInitialAnalogPR = true;
                }
                else if ( ( (CyPkFFBLocation)vidacs[ 0 ].Location ).BlkId != vidacIdx )
                {
                    return false;
                }
            }

            // Without crossover, unplaced LPF, comparator and VIDAC cells on Vout or Vchan are
            // pulled onto the csabuf's side.
            if ( !CanCrossoverCapsenseIO )
            {
                // place anything with all vout/vchan connections to GPIO on the same side
                // If we can't crossover capsense.
                List<CyPkFFBCell> ffbcells = new List<CyPkFFBCell>();
                if ( csabuf.Vout != null )
                {
                    FindThroughAmux( csabuf.Vout, ffbcells, IsDirectOnly.NoWay );
                }
                if ( csabuf.Vchan != null )
                {
                    FindThroughAmux( csabuf.Vchan, ffbcells, IsDirectOnly.NoWay );
                }

                foreach ( CyPkFFBCell ffbcell in ffbcells )
                {
                    if ( ffbcell.Location == null && !assignments.ContainsKey( ffbcell ) )
                    {
                        CyPkFFBLocation loc = null;
                        if ( ffbcell is CyPkLpfCell )
                        {
                            if ( !PlaceCellOnSide( ffbcell, side, CyPkFFBLocation.FFBType.LPF, consumedDict, csabuf, out loc ) )
                            {
                                return false;
                            }
                        }
                        else if ( ffbcell is CyPkComparatorCell )
                        {
                            if ( !PlaceCellOnSide( ffbcell, side, CyPkFFBLocation.FFBType.Comparator, consumedDict, csabuf, out loc ) )
                            {
                                return false;
                            }
                        }
                        else if ( ffbcell is CyPkVidacCell )
                        {
                            if ( !PlaceCellOnSide( ffbcell, side, CyPkFFBLocation.FFBType.VIDAC, consumedDict, csabuf, out loc ) )
                            {
                                return false;
                            }
                        }

                        if ( loc != null )
                        {
                            CyBox box = m_chip.GetFFBAt( loc.BlkType, loc.BlkId );
                            assignments.Add( ffbcell, box );
                            ffbcell.FixedByInitialAnalogPR = true;
                        }
                    }
                }
            }

            // Find unfixed analog GPIOs the csabuf Vchan connects to and constrain them
            // to an AG0 IO on the csabuf's side.
            {
                HashSet<CyPkIOBox> alreadyFoundIoBoxes = new HashSet<CyPkIOBox>();
                // Vchan is used without a null check, so every csabuf here is expected to have a
                // Vchan signal.
                foreach ( CyPort port in csabuf.Vchan.Targets )
                {
                    CyPkIOCell io = port.Comp as CyPkIOCell;
                    if ( io != null && io.Carrier == null )
                    {
                        IEnumerable<CyBox> iobins = m_chip.GetBoxes( m_design.CompDefIOCell, true );
                        bool found = false;
                        foreach ( CyBox bin in iobins )
                        {
                            CyP3IOBox ioBox = bin as CyP3IOBox;
                            // An AG0 pad on this side taken by an IO on another analog net sets
                            // found, and then no pad is picked for this IO.
                            if ( ioBox != null && ioBox.Side == side && ioBox.IsAG0 && ioBox.IsCarryingCell )
                            {
                                CyPkIOCell otherIo = ioBox.Carrying as CyPkIOCell;
                                if ( otherIo != null )
                                {
                                    if ( otherIo.AnalogTerminal == null ||
                                         otherIo.AnalogTerminal == csabuf.Vchan )
                                    {
                                        continue;
                                    }
                                }
                                found = true;
                                break;
                            }
                        }

                        if ( !found )
                        {
                            foreach ( CyBox bin in iobins )
                            {
                                CyP3IOBox ioBox = bin as CyP3IOBox;
                                if ( ioBox != null )
                                {
                                    CyPkIOBoxLocation loc = ioBox.Location;
                                    if ( ioBox.Side == side && ioBox.IsAG0 && !ioBox.IsCarryingCell &&
                                         ! alreadyFoundIoBoxes.Contains( ioBox ) &&
                                         CheckIOCellCompatible( io, loc, false ) && CheckIOBurn( io, ioBox ) )
                                    {
                                        assignments.Add( io, ioBox );
                                        alreadyFoundIoBoxes.Add( ioBox );
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // All assignments are applied only after every check has passed, so a failed attempt
            // places nothing.
            foreach ( KeyValuePair<CyPkCell, CyCarrier> pair in assignments )
            {
                CyPkCell curCell = pair.Key;
                CyCarrier curCarrier = pair.Value;
                SetCellCarrier( curCell, curCarrier );
            }

            return true;
        }

        private bool PlaceCellOnSide( CyPkFFBCell cell, CyAnalogSide side, CyPkFFBLocation.FFBType blkType,
            IDictionary<CyPkFFBLocation.FFBType, CyBitSet> consumedDict,
            CyPkCsAbufCell csabuf, out CyPkFFBLocation location )
        {
            location = null;
            if ( cell.Carrier != null )
            {
                return true;
            }

            CyBitSet consumed;
            if ( !consumedDict.TryGetValue( blkType, out consumed ) )
            {
                consumed = new CyBitSet( m_chip.GetMaxFFBIndex( blkType ) );
                consumedDict.Add( blkType, consumed );
            }

            foreach ( CyPkFixedFunctionBlockBox box in m_chip.GetBoxes( cell.CompDef, true ) )
            {
                // The first free block on the side that is not yet taken in this attempt and meets
                // the cell's Vref is used.
                if ( GetSide( box.Location ) == side && !box.IsCarryingCell && !consumed[ box.Location.BlkId ] &&
                    IsVrefSatisfied( cell, box.Location ) )
                {
                    location = box.Location;
                    consumed[ location.BlkId ] = true;
                    break;
                }
            }

            if ( location == null )
            {
                string sideStr = Enum.GetName( typeof( CyAnalogSide ), side );
                string type = Enum.GetName( typeof( CyPkFFBLocation.FFBType ), blkType );
                apr.LackResourceToPlaceCsAbuf( CyFitter.DsFitMsgMgr, CyApp.GetCurrentApp().ExecutableName, cell.Name, csabuf.Name, sideStr, type );
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the side type of a CyPkIOCell is the CyPkIOCell has
        /// connections to a CyPkCsAbufCell.
        /// </summary>
        public bool GetIOCapsenseSide( CyPkIOCell io, out CyAnalogSide side )
        {
            side = CyAnalogSide.LEFT;
            if ( io.AnalogTerminal != null )
            {
                List<CyPkCsAbufCell> csabufs = new List<CyPkCsAbufCell>();
                FindThroughAmux( io.AnalogTerminal, csabufs, IsDirectOnly.NoWay );
                if ( csabufs.Count > 0 )
                {
                    side = GetSide( csabufs[ 0 ].Location );
                    return true;
                }
                else
                {
                    // handle csabuf.Vchan connections
                    foreach ( CyPort port in io.AnalogTerminal.Targets )
                    {
                        if ( port.PortDef == m_design.CompDefCsAbufCell.Vchan )
                        {
                            side = GetSide( ( (CyPkCell)port.Comp ).Location );
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// In the case of non-existent, left-side or dual-side capsense designs, this routine is solely
        /// responsible for telling the cypkbus to favor the right connection over the left connection,
        /// or visa-versa.  There are shortcomings with how bus routing and the initial placer work
        /// such that the initial placer is responsible for this behavior.
        /// </summary>
        private void PrepareCapsenseAmuxes()
        {
            CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> amuxbusL = null;
            CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> amuxbusR = null;
            // The search stops once both bus edges are found.
            foreach ( CyHGraphEdge<CyVeraNodeData, CyVeraEdgeData> edge in Mgr.MyARG.Edges )
            {
                if ( edge.Data.Name == "amuxbusL" )
                {
                    amuxbusL = edge;
                    if ( amuxbusR != null )
                    {
                        break;
                    }
                }
                else if ( edge.Data.Name == "amuxbusR" )
                {
                    amuxbusR = edge;
                    if ( amuxbusL != null )
                    {
                        break;
                    }
                }
            }

            CyPkCompDefCsAbufCell cdCsAbuf = m_design.CompDefMgr.Locate( "csabufcell" ) as CyPkCompDefCsAbufCell;
            foreach ( CyVeraMux mux in Mgr.NetMgr.Muxes )
            {
                CyPkAmuxCell amux = mux.AmuxCell;
                CyPort port = null;
                if ( amux != null && amux.Vout != null )
                {
                    port = amux.Vout.Targets.Find( delegate( CyPort p ) { return p.PortDef == cdCsAbuf.Vout; } );
                    if ( port != null )
                    {
                        CyPkCsAbufCell csabuf = port.Comp as CyPkCsAbufCell;
                        CyPkFFBLocation loc = csabuf.Location as CyPkFFBLocation;
                        CyAnalogSide side = GetCsAbufSide( loc.BlkId );

                        // With crossover either bus may be used; otherwise only the bus on the
                        // csabuf's side is preferred.
                        if ( CanCrossoverCapsenseIO )
                        {
                            mux.AddPreferredWire( amuxbusL );
                            mux.AddPreferredWire( amuxbusR );
                        }
                        else if ( side == CyAnalogSide.LEFT )
                        {
                            mux.AddPreferredWire( amuxbusL );
                        }
                        else if ( side == CyAnalogSide.RIGHT )
                        {
                            mux.AddPreferredWire( amuxbusR );
                        }

                        // Set the mux switch type for capsense.
                        mux.AmuxCell.MuxSwitchType = CyPkAmuxCell.SwitchType.SINGLE;
                    }
                }
            }
        }

        public CyPort GetVchanFromIO( CyPkIOCell io )
        {
            if ( io.AnalogTerminal == null )
            {
                return null;
            }

            foreach ( CyPort port in io.AnalogTerminal.Targets )
            {
                if ( port.PortDef == m_design.CompDefCsAbufCell.Vchan )
                {
                    return port;
                }
            }
            return null;
        }

        /// <summary>
        /// This returns the analog side of a given CyPkLocation, or UNKNOWN
        /// if it has none.
        /// </summary>
        public CyAnalogSide GetSide( CyPkLocation location )
        {
            if ( location == null )
            {
                return CyAnalogSide.UNKNOWN;
            }

            if ( location is CyPkIOBoxLocation )
            {
                CyPkIOBoxLocation ioLoc = (CyPkIOBoxLocation)location;
                CyP3IOBox io = m_chip.GetPortAt( ioLoc.PortId ).GetIo( ioLoc.IoId ) as CyP3IOBox;
                if ( io != null )
                {
                    return io.Side;
                }

                return CyAnalogSide.UNKNOWN;
            }

            if ( location is CyPkFFBLocation )
            {
                CyPkFFBLocation ffbLoc = (CyPkFFBLocation)location;
                switch ( ffbLoc.BlkType )
                {
                    default:
                        return CyAnalogSide.UNKNOWN;
                    case CyPkFFBLocation.FFBType.CapSense:
                    case CyPkFFBLocation.FFBType.Comparator:
                    case CyPkFFBLocation.FFBType.DSM:
                    case CyPkFFBLocation.FFBType.SC:
                    case CyPkFFBLocation.FFBType.Timer:
                    case CyPkFFBLocation.FFBType.VIDAC:
                    case CyPkFFBLocation.FFBType.OpAmp:
                    case CyPkFFBLocation.FFBType.CsAbuf:
                    case CyPkFFBLocation.FFBType.LPF:
                        // For these block types the side follows the block id: even ids are LEFT
                        // and odd ids are RIGHT, for example id 3 is RIGHT.
                        return ( ffbLoc.BlkId % 2 != 0 ) ? CyAnalogSide.RIGHT : CyAnalogSide.LEFT;
                }
            }
            return CyAnalogSide.UNKNOWN;
        }

        /// <summary>
        /// This converts a csabuf block index to the side of the
        /// ffb it refers to.
        /// </summary>
        /// <param name="idx">the csabuf block index</param>
        /// <returns>The side, or UNKNOWN if an invalid index is given</returns>
        public static CyAnalogSide GetCsAbufSide( int idx )
        {
            switch ( idx )
            {
                default:
                    return CyAnalogSide.UNKNOWN;
                case 0:
                    return CyAnalogSide.LEFT;
                case 1:
                    return CyAnalogSide.RIGHT;
            }
        }

        /// <summary>
        /// This converts internal CyAnalogSide enum values to blktype indexes to
        /// the left and right ffb types.
        /// </summary>
        /// <param name="side">left or right</param>
        /// <returns>An index or -1 if an invalid value is given</returns>
        public static int GetCsAbufIdx( CyAnalogSide side )
        {
            switch ( side )
            {
                default:
                    return -1;
                case CyAnalogSide.LEFT:
                    return 0;
                case CyAnalogSide.RIGHT:
                    return 1;
            }
        }

        /// <summary>
        /// This method counts the number of components of a given type.  It's
        /// somewhat slower since it bases its counts by size of the cell list
        /// rather than the types table, but is less fragile to the rebinding
        /// process.
        /// </summary>
        /// <typeparam name="T">The CyPkCell derived type to count</typeparam>
        /// <returns>the number of components of the given type</returns>
        private int CountComponents<T>()
        {
            int result = 0;
            foreach ( CyComp comp in AnalogPlacerCells.GetSortedComps( m_design.CompMgr ) )
            {
                if ( comp is T )
                {
                    result++;
                }
            }
            return result;
        }

        public static bool HasVrefRestriction( CyPkFFBCell cell )
        {
            ICyPkVrefUser vrefUser = cell as ICyPkVrefUser;
            if ( vrefUser == null )
            {
                return false;
            }
            return vrefUser.HasRestrictedVref();
        }

        public static bool IsVrefSatisfied( CyPkFFBCell cell, CyPkFFBLocation location )
        {
            ICyPkVrefUser vrefUser = cell as ICyPkVrefUser;
            return vrefUser == null || vrefUser.IsValidForVref( location );
        }

        private bool PlaceDsMod( CyPkDsModCell dsm, CyPkFFBLocation loc )
        {
            CyApp app = CyApp.GetCurrentApp();

            // A null location means DSM block 0.
            int blkId = ( loc == null ) ? 0 : loc.BlkId;
            CyPkFixedFunctionBlockBox box = m_chip.GetFFBAt( CyPkFFBLocation.FFBType.DSM, blkId );
            if ( box == null )
            {
                return false;
            }

            SetCellCarrier( dsm, box );
            dsm.FixedByInitialAnalogPR = true;

            CyPkIOCell vref1, vref2;
            GetDsmExtVrefIOCells( dsm, out vref1, out vref2 );
            CyPkIOBox vrefIO1, vref2IO;
            GetDSMExtVrefIOBoxes( out vrefIO1, out vref2IO );

            if ( vref1 != null && vref1.Carrier == null )
            {
                if ( vref1.Location != null )
                {
                    // The result is not used, so a user location that differs from the required
                    // pad is not rejected here.
                    CheckFixedVrefLocation( vref1, vrefIO1 );
                }
                // The external Vref pins always go to the chip's fixed pads, and an occupied pad
                // fails the placement.
                if ( vrefIO1.IsCarryingCell )
                {
                    apr.DoubleStuffed( CyFitter.DsFitMsgMgr, app.ExecutableName, vref1.Name, vrefIO1.Name, vrefIO1.CarriedAsCell.Name );
                    return false;
                }
                SetCellCarrier( vref1, vrefIO1 );
                vref1.FixedByInitialAnalogPR = true;
            }

            if ( vref2 != null && vref2.Carrier == null )
            {
                if ( vref2.Location != null )
                {
                    CheckFixedVrefLocation( vref2, vref2IO );
                }
                if ( vref2IO.IsCarryingCell )
                {
                    apr.DoubleStuffed( CyFitter.DsFitMsgMgr, app.ExecutableName, vref2.Name, vref2IO.Name, vref2IO.CarriedAsCell.Name );
                    return false;
                }
                SetCellCarrier( vref2, vref2IO );
                vref2.FixedByInitialAnalogPR = true;
            }

            return true;
        }

        private static void GetDsmExtVrefIOCells( CyPkDsModCell dsm, out CyPkIOCell vref1Cell, out CyPkIOCell vref2Cell )
        {
            vref1Cell = null;
            vref2Cell = null;

            if ( dsm.Ext_Pin_1 != null )
            {
                foreach ( CyPort port in dsm.Ext_Pin_1.Targets )
                {
                    CyPkIOCell io = port.Comp as CyPkIOCell;
                    if ( io != null )
                    {
                        vref1Cell = io;
                    }
                }
            }

            if ( dsm.Ext_Pin_2 != null )
            {
                foreach ( CyPort port in dsm.Ext_Pin_2.Targets )
                {
                    CyPkIOCell io = port.Comp as CyPkIOCell;
                    if ( io != null )
                    {
                        vref2Cell = io;
                    }
                }
            }
        }

        private bool GetDSMExtVrefIOBoxes( out CyPkIOBox ioBox1, out CyPkIOBox ioBox2 )
        {
            ioBox1 = null;
            ioBox2 = null;

            int portId, ioId;
            if ( !m_chip.GetPreferedFixedIoForDsmExvref( out portId, out ioId ) )
            {
                return false;
            }

            ioBox1 = m_chip.GetPortAt( portId ).GetIo( ioId );

            if ( m_chip.GetAlterFixedIoForDsmExvref( out portId, out ioId ) )
            {
                ioBox2 = m_chip.GetPortAt( portId ).GetIo( ioId );
            }
            return true;
        }

        private static bool CheckFixedVrefLocation( CyPkIOCell vrefCell, CyPkIOBox vrefBox )
        {
            CyPkIOBoxLocation vrefLoc = (CyPkIOBoxLocation)vrefCell.Location;
            return vrefBox.Location.PortId == vrefLoc.PortId &&
                vrefBox.Location.IoId == vrefLoc.IoId;
        }
    }
}
