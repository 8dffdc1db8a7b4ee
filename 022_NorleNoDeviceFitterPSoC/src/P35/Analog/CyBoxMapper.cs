/*
 * Tracks, for each placement cell the mapper handles, the chip boxes (IO pins, SIO pairs,
 * fixed-function blocks) that cell could still occupy, and narrows those sets as constraints
 * apply. CreateInitialMapping fills one entry per movable cell through PopulatePossibleBoxes, then
 * culls by analog place constraints and by the boxes fixed cells hold; RemapComponent rebuilds a
 * single cell's entry and reapplies the culls that touch it. A cell whose set shrinks to one box
 * while it is unplaced and unfixed is queued as restricted, and callers read that queue through
 * HasRestrictedCells and EnumerateRestrictedCells. EnumerateBoxes lists the candidates in stored
 * or shuffled order, optionally dropping burned boxes and boxes that fail post-placement checks
 * for the cell's kind.
 */
using System;
using System.Collections.Generic;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.P35.Arch;

namespace NorleNo.Device.FitterPSoC.P35.Analog
{
    /// <summary>
    /// Its state is m_entries plus m_restrictedCells, and every cull method changes both, so each
    /// query reflects whichever culls have run so far.
    /// </summary>
    class CyBoxMapper
    {
        /// <summary>
        /// Linear yields boxes in the order the candidate set stores them; Random shuffles a copy
        /// step by step as enumeration proceeds.
        /// </summary>
        public enum Order
        {
            Linear, Random
        }

        /// <summary>
        /// None yields every candidate; Basic skips burned boxes and runs the per-kind
        /// post-placement checks; Extra also rejects IO boxes whose location has a special function
        /// for the cell and SIO boxes whose current occupants are fixed.
        /// </summary>
        public enum Filter
        {
            None,  
            Basic,
            Extra
        }

        private CyVeraMgr m_manager;
        /// <summary>
        /// Used only by EnumerateBoxes for Order.Random shuffling.
        /// </summary>
        private ICyRandom m_random;
        /// <summary>
        /// Holds one entry per populated cell; CullBoxesByFixedConstraint removes the entry of each
        /// fixed cell it processes.
        /// </summary>
        private IDictionary<CyPkCell, MapperEntry> m_entries;
        /// <summary>
        /// A set, so queuing the same cell twice keeps one copy; a cell leaves it only when it is
        /// itself culled as a fixed cell.
        /// </summary>
        private CySet<CyPkCell> m_restrictedCells;

        public CyBoxMapper(CyVeraMgr manager)
        {
            m_manager = manager;
            m_random = m_manager.CreateCyRandom(7865184);
            m_entries = new CyDictionary<CyPkCell, MapperEntry>();
            m_restrictedCells = new CySet<CyPkCell>();
        }

        /// <summary>
        /// Returns null when the cell has no entry, because TryGetValue leaves the out value at its
        /// default; every caller except GetEntryRemapOrDie requires the cell to have been populated
        /// first.
        /// </summary>
        private MapperEntry GetEntry( CyPkCell cell )
        {
            MapperEntry entry;
            m_entries.TryGetValue( cell, out entry );
            return entry;
        }

        /// <summary>
        /// Checks the raw candidate set, without the burn or post-placement filtering that
        /// PossibleBoxes applies.
        /// </summary>
        public bool IsBoxPossible( CyPkCell cell, CyBox box )
        {
            MapperEntry entry = GetEntry( cell );
            return entry.PossibleBoxes.Contains( box );
        }

        /// <summary>
        /// Counts raw candidates, so the result can exceed the length of the Extra-filtered
        /// PossibleBoxes vector.
        /// </summary>
        public int GetPossibleCount(CyPkCell cell)
        {
            MapperEntry entry = GetEntry(cell);
            return entry.PossibleBoxes.Count;
        }

        /// <summary>
        /// Materializes the Extra-filtered enumeration in linear order.
        /// </summary>
        public CyVector<CyBox> PossibleBoxes( CyPkCell cell )
        {
            CyVector<CyBox> vector = new CyVector<CyBox>(
                EnumerateBoxes(cell, Order.Linear, Filter.Extra) );
            return vector;
        }

        public IEnumerable<CyPkCell> EnumerateRestrictedCells()
        {
            // The copy is taken when enumeration starts, so cells queued or removed afterwards do
            // not change the sequence already being walked.
            List<CyPkCell> restricted = new List<CyPkCell>( m_restrictedCells );
            foreach ( CyPkCell cell in restricted )
            {
                yield return cell;
            }
        }

        /// <summary>
        /// This is a lazy iterator: filtering and shuffling run only as the caller pulls boxes, and
        /// a caller that stops early has shuffled only the prefix it read.
        /// </summary>
        public IEnumerable<CyBox> EnumerateBoxes( CyPkCell cell, Order order, Filter filter  )
        {
            MapperEntry entry = GetEntry( cell );

            CyVector<CyBox> boxes;
            if (order == Order.Random)
            {
                // Random shuffles a new vector built from the set, so the entry's stored order
                // stays untouched.
                boxes = new CyVector<CyBox>( entry.PossibleBoxes );
            }
            else
            {
                boxes = entry.PossibleBoxes.GetInternalVectorRepresentation();
            }

            for ( int i = 0; i < boxes.Count; ++i )
            {
                if ( order == Order.Random )
                {
                    // Swapping slot i with a slot drawn from the not-yet-yielded tail before
                    // reading boxes[i] is an incremental Fisher–Yates shuffle: with three boxes,
                    // i=0 draws from all three, i=1 from the last two, and i=2 keeps the last.
                    int j = m_random.Next(i, boxes.Count);
                    boxes.SwapAt(i, j);
                }

                CyBox box = boxes[i];
                if (filter == Filter.Basic || filter == Filter.Extra)
                {
                    // Burned boxes are skipped under both Basic and Extra.
                    if (m_manager.IsBurned(box) == true)
                    {
                        continue;
                    }

                    // Each check runs only for its own cell kind; a failing check skips this box,
                    // and the loop moves on to the next index.
                    if (cell is CyPkIOCell
                        && !IsPossiblePostPlacement(
                        cell as CyPkIOCell, box as CyP3IOBox, filter))
                    {
                        continue;
                    }

                    if (cell is CyPkSIORef
                        && !IsPossiblePostPlacement(
                        cell as CyPkSIORef, box as CyP3IOBox, filter))
                    {
                        continue;
                    }

                    if (cell is CyPkFFBCell
                        && !IsPossiblePostPlacement(
                        cell as CyPkFFBCell, box as CyPkFixedFunctionBlockBox))
                    {
                        continue;
                    }
                }

                yield return box;
            }
        }

        /// <summary>
        /// Under Extra, rejects a box whose location reports a nonzero special function for this
        /// cell. For a capsense input, the box must be on the side GetIOCapsenseSide reported
        /// unless the placer allows capsense crossover.
        /// </summary>
        private bool IsPossiblePostPlacement( CyPkIOCell cell, CyP3IOBox box, Filter filter )
        {
            CyAnalogSide side = CyAnalogSide.LEFT;
            bool isCapsInput = m_manager.InitialPlacer.GetIOCapsenseSide( cell, out side );

            if (filter == Filter.Extra && CyInitialPlacer.IoBlocksSpecialFunction(box.Location, cell) != 0)
            {
                return false;
            }

            if (isCapsInput)
            {
                if (!m_manager.InitialPlacer.CanCrossoverCapsenseIO
                    && side != box.Side)
                {
                    return false;
                }
            }

            return true;
        }

        private bool IsPossiblePostPlacement(CyPkSIORef cell, CyPkIOBox box, Filter filter)
        {
            CyPkIOCell ignored1, ignored2;
            // secondhalf is the box paired with the candidate; its occupant is inspected in the
            // Extra check below.
            CyPkIOBox secondhalf = CyInitialPlacer.GetPairedSIO(box);
            CyInitialPlacer.GetSIOCells(cell, out ignored1, out ignored2);
            // The SIO is combined when GetSIOCells yields a second IO cell.
            bool combined = (ignored2 != null);

            // A two-cell SIO must start on an even IoId: IoId 4 passes and IoId 5 is rejected.
            if (combined && (box.Location.IoId % 2 != 0))
            {
                return false;
            }

            // An SIO whose own IO cells are fixed is never a candidate for relocation here.
            if (ignored1.IsFixed || (combined && ignored2.IsFixed))
            {
                return false;
            }

            // A single-IO SIO must also pass CheckSIOCombine against this box.
            if (!combined)
            {
                if (!m_manager.InitialPlacer.CheckSIOCombine(ignored1, box, false))
                {
                    return false;
                }
            }

            if (filter == Filter.Extra)
            {
                bool spoken = false;
                CyPkSIORef sio = null;
                CyPkCell carried = box.Carrying as CyPkCell;
                CyPkCell carriedPair = secondhalf.Carrying as CyPkCell;

                // spoken becomes true when either the box or its pair carries an SIO reference
                // that uses both IOs.
                spoken |= (((sio = carried as CyPkSIORef) != null) && sio.GetIO(0) != null && sio.GetIO(1) != null);
                spoken |= (((sio = carriedPair as CyPkSIORef) != null) && sio.GetIO(0) != null && sio.GetIO(1) != null);

                // Rejects the box when its occupant is fixed, or when the pair matters (this SIO
                // is combined, or an occupant spans both halves) and the pair's occupant is fixed.
                // Example: a single-IO SIO, an empty candidate box and a fixed plain IO cell in
                // the pair give combined=false and spoken=false, so the box is allowed.
                if ((carried != null && carried.IsFixed)
                    || ((combined || spoken)
                    && (carriedPair != null && carriedPair.IsFixed)))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Every fixed-function cell must satisfy the Vref check; Abuf, USB and Vref cells then
        /// each face one extra check for their kind.
        /// </summary>
        private bool IsPossiblePostPlacement( CyPkFFBCell cell, CyPkFixedFunctionBlockBox box )
        {
            if (!CyInitialPlacer.IsVrefSatisfied(cell, box.Location))
            {
                return false;
            }

            if (cell is CyPkAbufCell
                && !m_manager.InitialPlacer.CheckAbufIoConnection(
                cell as CyPkAbufCell, box, false))
            {
                return false;
            }

            if (cell is CyPkUsbCell
                && !m_manager.InitialPlacer.CheckUSBLocation(
                cell as CyPkUsbCell, box.Location.BlkId, false))
            {
                return false;
            }

            if (cell is CyPkVrefCell
                && !CyInitialPlacer.CheckVrefLocation(
                cell as CyPkVrefCell, box))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The preferred box wins only while it is still in the raw candidate set, and on that path
        /// neither occupancy nor burn state is checked. Otherwise it takes the first Basic-filtered
        /// box in random order that carries no cell, and returns null when none qualifies.
        /// </summary>
        public CyBox ChooseBestUnoccupied( CyPkCell cell )
        {
            MapperEntry megazordEntry = GetEntry( cell );
            if ( megazordEntry.IsPreferredBoxPossible() )
            {
                return megazordEntry.PreferredBox;
            }
            else
            {
                foreach ( CyBox box in EnumerateBoxes( cell, Order.Random, Filter.Basic ) )
                {
                    if ( !box.IsCarryingCell )
                    {
                        return box;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The box does not need to be a current candidate; ChooseBestUnoccupied ignores it until
        /// it is one.
        /// </summary>
        public void SetPreferredBox( CyPkCell cell, CyBox box )
        {
            MapperEntry entry = GetEntry( cell );
            entry.PreferredBox = box;
        }

        /// <summary>
        /// Entries must all exist before any cull, because the culls read and replace entry sets.
        /// Place culls run before fixed culls, and each fixed cull removes the fixed cell's entry
        /// along with its box.
        /// </summary>
        public void CreateInitialMapping()
        {
            // For each movable cell, create a placeholder entry 
            // containing the possible boxes it can go     
            foreach ( CyPkCell cell in m_manager.MovableCells )
            {
                PopulatePossibleBoxes( cell );
            }

            // Now cull boxes based upon AMuxPlace and LocationPlace constraints
            foreach ( CyPkAnalogLocationCell cell in FindAnalogConstraintCells() )
            {
                CullBoxesByPlaceConstraint( cell );
            }

            // Now cull boxes based upon fixed constraints
            foreach ( CyPkCell cell in m_manager.FixedCells )
            {
                CullBoxesByFixedConstraint( cell );
            }
        }

        /// <summary>
        /// Rebuilds the entry from the full chip box list, discarding earlier narrowing for this
        /// cell, then reapplies the place constraints of adjacent analog location cells, the cell's
        /// paired constraints and every fixed cell's box. A cell that DoWeCareAboutYou rejects ends
        /// up with no entry.
        /// </summary>
        public void RemapComponent( CyPkCell cell )
        {
            if ( m_entries.ContainsKey( cell ) == true )
            {
                m_entries.Remove( cell );
            }
            PopulatePossibleBoxes( cell );

            foreach ( CyPkAnalogLocationCell otherCell in GetAdjacentCells<CyPkAnalogLocationCell>( cell ))
            {
                CullBoxesByPlaceConstraint( otherCell );
            }

            foreach ( CyPkPairedPlacementConstraint constraint in cell.PairedPlacementConstraints )
            {
                CullBoxesByPairedConstraint( constraint );
            }
            foreach ( CyPkCell otherCell in m_manager.FixedCells )
            {
                CullBoxesByFixedConstraint( otherCell );
            }
        }

        /// <summary>
        /// Collects each component of type T that shares a signal with one of the cell's ports,
        /// other than that port itself. A component reached through several connections is added
        /// once per connection.
        /// </summary>
        public static List<CyPkCell> GetAdjacentCells<T>( CyPkCell cell ) where T : CyComp
        {
            List<CyPkCell> deps = new List<CyPkCell>();
            foreach (CyPort port in cell.Ports)
            {
                if (port.Signal != null)
                {
                    foreach (CyPort conn in port.Signal.Targets)
                    {
                        if ((conn != port) && conn.Comp is T prospective)
                        {
                            deps.Add( (CyPkCell)conn.Comp );
                        }
                    }
                }
            }
            return deps;
        }

        /// <summary>
        /// Returns a set, so a location cell found on many nets appears once. Only
        /// analog-constraint cells whose place is not Auto qualify.
        /// </summary>
        private CySet<CyPkAnalogLocationCell> FindAnalogConstraintCells()
        {
            CySet<CyPkAnalogLocationCell> located = new CySet<CyPkAnalogLocationCell>();
            foreach ( CyVeraNet net in m_manager.NetMgr.SignalNets )
            {
                foreach ( CyPort port in net.Signal.Targets )
                {

                    if ( ( ( port.Comp is CyPkAnalogLocationCell cell ) && cell.IsAnalogConstraint )
                        && m_manager.LocMgr.GuidToPlace( cell.Guid ) != CyVeraPlace.Auto )
                    {
                        located.Add(cell);
                    }
                }
            }
            return located;
        }

        /// <summary>
        /// Requires exactly one candidate, no location and no fixing; a cell left with zero
        /// candidates is not queued.
        /// </summary>
        private bool IsRestrictedCell( CyPkCell cell )
        {
            MapperEntry entry = GetEntry( cell );
            return ( entry.PossibleBoxes.Count == 1 
                && cell.Location == null
                && !cell.IsFixed );
        }

        private void QueueRestrictedCell( CyPkCell cell )
        {
            m_restrictedCells.Add( cell );
        }

        public bool HasRestrictedCells
        {
            get
            {
                return ( 0 < m_restrictedCells.Count );
            }
        }
        
        /// <summary>
        /// IO locations resolve through the port and then the IO index, and FFB locations through
        /// block type and id. Any other location kind, including a null location, returns null
        /// because the type patterns fail.
        /// </summary>
        public CyBox GetBoxFromLocation( CyLocation location )
        {
            CyPkChip chip = m_manager.Design.Chip;
            if ( location is CyPkIOBoxLocation ioLoc)
            {
                return chip.GetPortAt( ioLoc.PortId ).GetIo( ioLoc.IoId );
            }
            if ( location is CyPkFFBLocation fxLoc )
            {
                return chip.GetFFBAt( fxLoc.BlkType, fxLoc.BlkId );
            }
            return null;
        }

        /// <summary>
        /// Example: two IO cells share a CompDef; if one is fixed on box A and the other had {A,
        /// B}, the other drops to {B} and is queued when it is unplaced and unfixed. Only entries
        /// with the same CompDef are touched, and the fixed cell's own entry and queue slot are
        /// dropped.
        /// </summary>
        public void CullBoxesByFixedConstraint( CyPkCell cell )
        {
            if ( !DoWeCareAboutYou( cell ) )
            {
                return;
            }

            CyBox box = GetBoxFromLocation( cell.Location );

            // We don't want entries for fixed cells
            if ( m_entries.ContainsKey( cell ) == true )
            {
                m_entries.Remove( cell );
            }

            if ( m_restrictedCells.Contains( cell ) == true )
            {
                m_restrictedCells.Remove( cell );
            }

            // The loop changes only entry sets, never the dictionary, so enumerating its keys
            // stays valid.
            foreach ( CyPkCell otherCell in m_entries.Keys )
            {
                if ( otherCell.CompDef == cell.CompDef )
                {
                    MapperEntry entry;
                    m_entries.TryGetValue( otherCell, out entry );
                    entry.PossibleBoxes.Remove( box );
                    if ( IsRestrictedCell( otherCell ) == true )
                    {
                        QueueRestrictedCell( otherCell );
                    }
                }
            }
        }

        /// <summary>
        /// AMux cells are checked first, so they are excluded even when they carry analog routing
        /// info. Otherwise a cell qualifies when it is valid for analog place and route or is an IO
        /// cell.
        /// </summary>
        private static bool DoWeCareAboutYou( CyPkCell cell )
        {
            if ( cell is CyPkAmuxCell )
            {
                return false;
            }

            ICyPkAnalogRoutingInfo roInfo = cell as ICyPkAnalogRoutingInfo;
            if ( roInfo != null && roInfo.IsValidForAnalogPlaceAndRoute == true )
            {
                return true;
            }

            if ( cell is CyPkIOCell )
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// When the entry is missing, rebuilds it through RemapComponent. For a cell that
        /// DoWeCareAboutYou rejects, no entry is created and the result stays null.
        /// </summary>
        private MapperEntry GetEntryRemapOrDie( CyPkCell cell )
        {
            MapperEntry entry = GetEntry( cell );
            if ( entry == null )
            {
                RemapComponent( cell );
                entry = GetEntry( cell );
            }
            return entry;
        }


        // You have a fixed cell that constrains what I can do.
        private void CullBoxesByPairedConstraint( CyPkPairedPlacementConstraint constraint, CyPkCell fixedCell, CyPkCell movableCell )
        {
            // The movable cell's candidates become exactly the box the constraint pairs with the
            // fixed cell's box, and the cell is queued without consulting IsRestrictedCell.
            CyBox fixedBox = GetBoxFromLocation( fixedCell.Location );
            MapperEntry entry = GetEntryRemapOrDie( movableCell );
            CyBox possibleBox = constraint.FindPairedBoxForCandidatePlacement( fixedCell, fixedBox );
            entry.PossibleBoxes.Clear();
            entry.PossibleBoxes.Add( possibleBox );
            QueueRestrictedCell( movableCell );

        }

        // Constrain the movement of these two movable cells based upon
        // what each can do.
        public void CullBoxesByPairedConstraint( CyPkPairedPlacementConstraint constraint )
        {
            CyPkCell c1 = constraint.CellOne;
            CyPkCell c2 = constraint.CellTwo;

            // If they are both fixed, do nothing
            if ( c1.IsFixed && c2.IsFixed )
            {
                return;
            }

            // If only one is fixed, operate off of it
            if ( c1.IsFixed && !c2.IsFixed )
            {
                CullBoxesByPairedConstraint( constraint, c1, c2 );
                return;
            }

            if ( c2.IsFixed && !c1.IsFixed )
            {
                CullBoxesByPairedConstraint( constraint, c2, c1 );
                return;
            }

            // OK. We have two movable cells.  The new candidate
            // boxes for each cell relies upon the candidate boxes
            // for the other cell.
            // Keep each candidate box of the first cell that has a paired box.
            // Now, look at all the candidate boxes for the second cell. If any are
            // on the partner list of a candidate box of the first cell,
            // keep it.

            MapperEntry entry1 = GetEntryRemapOrDie( c1 );
            MapperEntry entry2 = GetEntryRemapOrDie( c2 );
            CySet<CyBox> targetBoxes2 = new CySet<CyBox>();

            // Intersection 1
            CySet<CyBox> possibleBoxes = new CySet<CyBox>();

            // Intersection 2
            CySet<CyBox> possibleBoxes2 = new CySet<CyBox>();
            // Example: c1 has {A, B, C} with pairs A→X, B→none and C→Y, and c2 has {X, Z}; c1
            // becomes {A, C} and c2 becomes {X}.
            foreach ( CyBox candidateBox in entry1.PossibleBoxes )
            {
                CyBox crossBox = constraint.FindPairedBoxForCandidatePlacement( c1, candidateBox );
                // The first cell says it can go in this Paired box
                if ( crossBox != null )
                {
                    possibleBoxes.Add( candidateBox );
                    possibleBoxes2.Add( crossBox );
                }
            }

            foreach (CyBox candidateBox in entry2.PossibleBoxes)
            {
                if (possibleBoxes2.Contains(candidateBox))
                {
                    targetBoxes2.Add(candidateBox);
                }
            }

            // Both sets are replaced by new objects, so a reference taken earlier to an old set no
            // longer tracks the entry.
            entry1.PossibleBoxes = possibleBoxes;
            entry2.PossibleBoxes = targetBoxes2;

            if ( IsRestrictedCell( c1 ) == true )
            {
                QueueRestrictedCell( c1 );
            }
            if ( IsRestrictedCell( c2 ) == true )
            {
                QueueRestrictedCell( c2 );
            }
        }

        /// <summary>
        /// Keeps only candidates whose graph node for this port name is among the probable
        /// neighbors; the foreach casts each candidate to ICyAnalogBox. Fixed cells and cells
        /// DoWeCareAboutYou rejects are left as they are, and the result can be empty.
        /// </summary>
        private void DoCullBoxesByPlaceConstraint( CyPort port, CySet<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>> probable )
        {
            CyPkCell cell = (CyPkCell)port.Comp;
            if ( !DoWeCareAboutYou( cell ) )
            {
                return;
            }

            if ( cell.IsFixed == true )
            {
                return;
            }

            MapperEntry entry = GetEntry( cell );
            CySet<CyBox> matchingBoxes = new CySet<CyBox>();
            foreach ( ICyAnalogBox box in entry.PossibleBoxes )
            {
                if ( probable.Contains( box.GetVeraNode( (string)port.Name ) ) )
                {
                    matchingBoxes.Add( box.GetAsBox() );
                }
            }
            entry.PossibleBoxes = matchingBoxes;

            if ( IsRestrictedCell( cell ) == true )
            {
                QueueRestrictedCell( cell );
            }
        }

        // Blocks NOT swallowed by an AMUX just need to check everything that is coming into it
        // to see if it restricts where they can go.
        // Block swallowed by AMUX need to go out to the Amux and see where should go based upon where port is hooked up to.
        private void CullBoxesByPlaceConstraint( CyPkAnalogLocationCell location )
        {
            CyPkDesignMapped design = m_manager.Design;
            CyVeraPlace place = m_manager.LocMgr.GuidToPlace(location.Guid);
            CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node = m_manager.LocMgr.PlaceToNode(place);
            CySet<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>> blockOrAmuxNeighbors = new CySet<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>>();

            // The neighbor set is computed once per location cell and shared by every port handled
            // below.
            CyVeraLocMgr.ZeroHop zeroHop = CyVeraLocMgr.ZeroHop.Exclude;
            foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> neighbor in m_manager.LocMgr.FindOneHopElements<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>>(node, zeroHop, n => n.Data.IsBlock))
            {
                blockOrAmuxNeighbors.Add(neighbor);
            }

            foreach (CyPort port in location.Connect.Targets)
            {
                // An always-static location skips the AMux hop and culls the AMux port's own
                // component directly.
                if (port.Comp.CompDef == design.CompDefAmuxCell
                    && !location.IsAlwaysStatic)
                {
                    CyPkAmuxCell amuxCell = (CyPkAmuxCell)port.Comp;
                    foreach ( CyPort amuxTargetPort in amuxCell.Vout.Targets )
                    {
                        DoCullBoxesByPlaceConstraint( amuxTargetPort, blockOrAmuxNeighbors );
                    }
                    continue;
                }

                DoCullBoxesByPlaceConstraint( port, blockOrAmuxNeighbors );
            }
        }

        
        /// <summary>
        /// Example: a cell fixed only by analog place and route counts as movable, while one fixed
        /// any other way does not.
        /// </summary>
        public static bool IsCellMovable(CyPkCell cell)
        {
            return ( cell.IsFixed == false || cell.FixedByAnalogPR );
        }

        /// <summary>
        /// A cell that passes DoWeCareAboutYou but is not an IO, SIO or FFB cell gets no entry.
        /// </summary>
        private void PopulatePossibleBoxes( CyPkCell cell )
        {
            if ( !DoWeCareAboutYou( cell ) )
            {
                return;
            }

            if ( cell is CyPkIOCell IO )
            {
                PopulatePossibleIOBoxes( IO );
            }
            else if (cell is CyPkSIORef SIO)
            {
                PopulatePossibleSIOBoxes(SIO);
            }
            else if (cell is CyPkFFBCell FFB)
            {
                PopulatePossibleFFBBoxes(FFB);
            }
        }

        /// <summary>
        /// Assigning through the indexer replaces any earlier entry, then adds every chip box for
        /// the cell's CompDef.
        /// </summary>
        private void PopulatePossibleFFBBoxes( CyPkFFBCell cell )
        {
            CyPkChip chip = m_manager.Design.Chip;
            MapperEntry entry = m_entries[cell] = new MapperEntry();
            foreach ( CyPkFixedFunctionBlockBox box in chip.GetBoxes( cell.CompDef, true ) )
            {
                entry.PossibleBoxes.Add( box );
            }
        }

        /// <summary>
        /// Keeps the boxes CheckSIOLocation accepts; the sio0 and sio1 outputs are discarded.
        /// </summary>
        private void PopulatePossibleSIOBoxes( CyPkSIORef cell )
        {
            CyPkChip chip = m_manager.Design.Chip;
            MapperEntry entry = m_entries[cell] = new MapperEntry();
            foreach ( CyPkIOBox box in chip.GetBoxes( cell.CompDef, true ) )
            {
                CyPkIOBoxLocation boxLoc = box.Location;
                CyPkIOBox sio0;
                CyPkIOBox sio1;
                if ( m_manager.InitialPlacer.CheckSIOLocation( cell, boxLoc, false, out sio0, out sio1 ) )
                {
                    entry.PossibleBoxes.Add( box );
                }
            }
        }

        /// <summary>
        /// Keeps compatible boxes that pass CheckIOBurn; a capsense cell is further limited to
        /// IsAG0 boxes. Example: a capsense cell whose only compatible boxes are not IsAG0 gets an
        /// empty set.
        /// </summary>
        private void PopulatePossibleIOBoxes( CyPkIOCell cell )
        {
            CyPkChip chip = m_manager.Design.Chip;
            MapperEntry entry = m_entries[cell] = new MapperEntry();
            bool cellIsCapsense = ( GetVchanFromIO( cell ) != null );

            foreach ( CyPkIOBox box in chip.GetBoxes( cell.CompDef, true ) )
            {
                if ( m_manager.InitialPlacer.CheckIOCellCompatible( cell, box.Location, false ) 
                    && m_manager.InitialPlacer.CheckIOBurn( cell, box ) )
                {                    
                    if (!cellIsCapsense  || box.IsAG0)
                    {
                        entry.PossibleBoxes.Add( box );
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first target on the analog terminal whose port definition is the CsAbuf
        /// Vchan, or null when the cell has no terminal or no such target; a non-null result marks
        /// the cell as capsense.
        /// </summary>
        private CyPort GetVchanFromIO( CyPkIOCell cell )
        {
            CyPkDesignMapped design = m_manager.Design;
            if ( cell.AnalogTerminal == null )
            {
                return null;
            }

            foreach ( CyPort port in cell.AnalogTerminal.Targets )
            {
                if ( port.PortDef == design.CompDefCsAbufCell.Vchan )
                {
                    return port;
                }
            }
            return null;
        }

        /// <summary>
        /// A mutable pair of candidate set and preferred box; culls replace or edit the set in
        /// place.
        /// </summary>
        private class MapperEntry
        {
            private CySet<CyBox> m_possibleBoxes;
            private CyBox m_preferredBox;

            public MapperEntry()
            {
                m_possibleBoxes = new CySet<CyBox>();
                m_preferredBox = null;
            }

            public CySet<CyBox> PossibleBoxes
            {
                get
                {
                    return m_possibleBoxes;
                }
                set
                {
                    m_possibleBoxes = value;
                }
            }

            public CyBox PreferredBox
            {
                get
                {
                    return m_preferredBox;
                }
                set
                {
                    m_preferredBox = value;
                }
            }

            /// <summary>
            /// A preferred box counts only while it is still a member of the current candidate set.
            /// </summary>
            public bool IsPreferredBoxPossible()
            {
                return ( m_preferredBox != null && m_possibleBoxes.Contains( m_preferredBox ) );
            }
        }
    }
}
