/*
 * Placement rules for a backtracking placer that decide where IO cells and fixed-function blocks
 * (FFBs) may go, on top of the base-class checks. The constructor builds a guided pin placer over
 * every IO cell and caches the mode requirements of each component that declares them.
 * CreateStartData gathers candidate blocks for every cell without a partial placement, then
 * applies fixed placements. During search, SetIntermediatePlacements pushes the current placements
 * into the pin guidance as overrides, CanPlaceAt sends each cell to the IO or FFB check, and
 * GetUpdatedPlacements recomputes candidates against the partial placement. FFB candidates are
 * ordered and marked preferred according to the blocks implied by pin guidance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Pins;
using NorleNo.Device.FitLib.Tools.Placer;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    /// <summary>
    /// Keeps one guided pin placer for its whole life; overrides installed on it change what every
    /// later guidance query returns until they are disposed.
    /// </summary>
    internal class CyPkFFBIORules : CyBacktrackingPlacementRulesBase
    {
        private readonly CyPkChip m_chip;
        private readonly CyGuidedPinPlacer m_pinGuidance;
        private readonly CyPkDesignMapped m_mapped;

        /// <summary>
        /// Keyed by component, holding each required mode type with its value; only components
        /// implementing ICyPkAnalogModeRequired get an entry. Built once in the constructor and
        /// read by SettingsAreCompatible to compare FFBs that share a group.
        /// </summary>
        private readonly Dictionary<CyComp, Dictionary<CyPkPlcModeType, CyPkPlcModeValue>> m_cellModesRequired;

        public CyPkFFBIORules(CyPkAnalogMgr mgr)
        {
            m_mapped = mgr.MappedDesign;
            m_chip = m_mapped.Chip;

            CyPkPinModel pinRes = m_mapped.DB.DWRMgr.GetResourceModel<CyPkPinModel>(CyResourceType.Pins);
            // Every IO cell in the design is handed to the guided placer, so guidance for one pad
            // can take all other IO cells into account.
            CyPkIOCell[] allIo = mgr.MappedDesign.CompMgr.Where(cell => cell is CyPkIOCell).Cast<CyPkIOCell>().ToArray();
            m_pinGuidance = new CyGuidedPinPlacer(mgr.MappedDesign, pinRes, mgr, allIo, null);

            m_cellModesRequired = PopulateCellModes(mgr.MappedDesign.CompMgr);
        }

        /// <summary>
        /// A component listing the same mode type twice keeps the later value, because the indexer
        /// overwrites. A component that implements the interface but lists no modes still gets an
        /// entry, holding an empty dictionary.
        /// </summary>
        private Dictionary<CyComp, Dictionary<CyPkPlcModeType, CyPkPlcModeValue>> PopulateCellModes(IEnumerable<CyComp> comps)
        {
            Dictionary<CyComp, Dictionary<CyPkPlcModeType, CyPkPlcModeValue>> toReturn = new Dictionary<CyComp, Dictionary<CyPkPlcModeType, CyPkPlcModeValue>>();

            foreach (CyComp comp in comps)
            {
                ICyPkAnalogModeRequired modReq = comp as ICyPkAnalogModeRequired;

                if (modReq != null)
                {
                    Dictionary<CyPkPlcModeType, CyPkPlcModeValue> modes = new Dictionary<CyPkPlcModeType, CyPkPlcModeValue>();

                    foreach (CyPkPartitionWideMode mode in modReq.PlacementModes)
                    {
                        modes[mode.ModeType] = mode.Value;
                    }

                    toReturn[comp] = modes;
                }
            }

            return toReturn;
        }

        public override CyErr CanPlaceAt(ICyBacktrackingPlacerCell cell, ICyBacktrackingBlock block,
            ICyBacktrackingPlacementQuery placement)
        {
            // Base rules run first and their error is returned unchanged; the IO and FFB checks
            // only run when they pass.
            CyErr err = base.CanPlaceAt(cell, block, placement);

            if ( err.IsNotOk )
            {
                return err;
            }

            CyPkPlcCell plcCell = (CyPkPlcCell)cell;

            CyPkIOCell io = plcCell.InnerCell as CyPkIOCell;
            CyPkFFBCell ffb = plcCell.InnerCell as CyPkFFBCell;

            CyPkIOBoxLocation ioLoc = block.Location as CyPkIOBoxLocation;
            CyPkFFBLocation ffbLoc = block.Location as CyPkFFBLocation;

            // Any cell that is not an IO cell goes to the FFB check.
            if (io != null)
            {
                err = CheckIo(io, ioLoc);
            }
            else
            {
                err = CheckFFB(ffb, ffbLoc, placement);
            }

            return err;
        }

        /// <summary>
        /// Looks up the pad at the location's port and IO id and asks the guidance for that pad and
        /// cell. Only the Okay and Preferred states are accepted; any other state becomes an error
        /// carrying the guidance's own details.
        /// </summary>
        public CyErr CheckIo(CyPkIOCell io, CyPkIOBoxLocation ioLoc)
        {
            CyPad chosenPad = m_chip.Params.Device.PinPackage.GetPad(ioLoc.RealPortId, ioLoc.IoId);

            CyGuidedPinData guidanceForPad = m_pinGuidance.GetGuidanceForPad(chosenPad, io);

            if (guidanceForPad.State != CyGuidedPinState.Okay && guidanceForPad.State != CyGuidedPinState.Preferred)
            {
                return new CyErr(guidanceForPad.Details);
            }
            
            return CyErr.Ok;
        }

        /// <summary>
        /// Rebuilds the whole valid list for the FFB against the current placement and accepts the
        /// location only if one of those blocks has it, so it applies the same filters as candidate
        /// gathering.
        /// </summary>
        public CyErr CheckFFB(CyPkFFBCell ffb, CyPkFFBLocation loc, ICyBacktrackingPlacementQuery placement)
        {
            IList<ICyBacktrackingBlock> validPlacements, preferredPlacements;

            GetFFBPlacements(ffb, placement, out validPlacements, out preferredPlacements);

            if (!validPlacements.Any(block => block.Location == loc))
            {
                return new CyErr("Cannot place " + ffb.Name + " at " + loc.LocationForName + " because of another pin assignment");
            }

            return CyErr.Ok;
        }

        /// <summary>
        /// Turns placer cell/block pairs into inner cell to location pairs for the pin guidance.
        /// With userFixedOnly set, only cells fixed by the user are kept. Dictionary.Add throws on
        /// a repeated key, so each inner cell may appear only once in the input.
        /// </summary>
        private IDictionary<CyPkCell, CyLocation> GetPlacementOverrides(
            IEnumerable<KeyValuePair<ICyBacktrackingPlacerCell, ICyBacktrackingBlock>> placement,
            bool userFixedOnly = false)
        {
            Dictionary<CyPkCell, CyLocation> toReturn = new Dictionary<CyPkCell, CyLocation>();

            foreach (KeyValuePair<ICyBacktrackingPlacerCell, ICyBacktrackingBlock> place in placement)
            {
                CyPkCell cell = ((CyPkPlcCell)place.Key).InnerCell;
                CyLocation loc = (CyLocation)place.Value.Location;
                if (!userFixedOnly || cell.FixedByUser)
                {
                    toReturn.Add(cell, loc);
                }
            }

            return toReturn;
        }

        /// <summary>
        /// All current placements, not only user-fixed ones, become overrides; the caller owns the
        /// returned disposable.
        /// </summary>
        public override IDisposable SetIntermediatePlacements(ICyBacktrackingPlacementQuery placements)
        {
            return m_pinGuidance.SetLocationOverrides(GetPlacementOverrides(placements.CurrentPlacements));
        }

        public override CyRsltOrErr<CyPlacementData> CreateStartData(ICyPlacerInputData inputData, TextWriter rptFile,
            bool verboseLogging)
        {
            Dictionary<ICyBacktrackingPlacerCell, IList<ICyBacktrackingBlock>> placements, preferredPlacements;

            GatherPossiblePlacements(out placements, out preferredPlacements);

            // Candidates come from GatherPossiblePlacements with no placement query; fixed
            // placements are then applied by the base class.
            CyRsltOrErr<CyPlacementData> start = ApplyFixedPlacements(new CyPlacementData(placements, this, preferredPlacements),
                    inputData, rptFile, verboseLogging);

            return start;
        }

        /// <summary>
        /// Each cell from a new placer design gets an entry in placements, even an empty one, while
        /// preferredPlacements only holds cells with at least one preferred block. No prior options
        /// and no placement query are passed, so the bonded-pin check and the shared-mode check are
        /// skipped here, but the dedicated-pin check still runs for FFBs.
        /// </summary>
        public void GatherPossiblePlacements(
            out Dictionary<ICyBacktrackingPlacerCell, IList<ICyBacktrackingBlock>> placements,
            out Dictionary<ICyBacktrackingPlacerCell, IList<ICyBacktrackingBlock>> preferredPlacements)
        {
            placements = new Dictionary<ICyBacktrackingPlacerCell, IList<ICyBacktrackingBlock>>();
            preferredPlacements = new Dictionary<ICyBacktrackingPlacerCell, IList<ICyBacktrackingBlock>>();

            CyBacktrackingPlacerDesign design = new CyBacktrackingPlacerDesign(m_mapped);

            foreach (CyPkPlcCell plcCell in design.GetCells())
            {
                IList<ICyBacktrackingBlock> place, pref;

                GatherPossiblePlacements(plcCell.InnerCell, null, null, out place, out pref);

                placements[plcCell] = place;

                if (pref.Count > 0)
                {
                    preferredPlacements[plcCell] = pref;
                }
            }
        }

        /// <summary>
        /// The second predicate matches every cell, so every cell is covered by some filter, with
        /// analog FFBs singled out by the first.
        /// </summary>
        public override IEnumerable<Predicate<ICyBacktrackingPlacerCell>> GetCellPriorityFilters(ICyBacktrackingBlockProvider chip)
        {
            return new Predicate<ICyBacktrackingPlacerCell>[]
            {
                IsAnalogFFB,
                cell => true
            };
        }

        /// <summary>
        /// True only for FFB cells whose inner cell also carries routing info marked valid for
        /// analog place and route.
        /// </summary>
        private bool IsAnalogFFB(ICyBacktrackingPlacerCell cell)
        {
            CyPkPlcCell plcCell = (CyPkPlcCell)cell;

            ICyPkAnalogRoutingInfo routingInfo = plcCell.InnerCell as ICyPkAnalogRoutingInfo;

            return plcCell.InnerCell is CyPkFFBCell && (routingInfo != null && routingInfo.IsValidForAnalogPlaceAndRoute);
        }

        /// <summary>
        /// Sends IO and FFB cells to their own gatherers. prevOptions is only used for IO cells.
        /// Other cell types get no candidates.
        /// </summary>
        private void GatherPossiblePlacements(CyPkCell cell, IEnumerable<CyLocation> prevOptions,
            ICyBacktrackingPlacementQuery placement,
            out IList<ICyBacktrackingBlock> valid, out IList<ICyBacktrackingBlock> preferred)
        {
            CyPkIOCell io = cell as CyPkIOCell;
            CyPkFFBCell ffb = cell as CyPkFFBCell;

            if (io != null)
            {
                GetIoPlacements(io, placement, prevOptions, out valid, out preferred);
            }
            else if (ffb != null)
            {
                GetFFBPlacements(ffb, placement, out valid, out preferred);
            }
            else
            {
                // Both outputs share one empty array; since valid is empty, GetUpdatedPlacements
                // never calls Remove on it.
                valid = preferred = new ICyBacktrackingBlock[0];
            }
        }

        /// <summary>
        /// Recomputes candidates with IO guidance narrowed to the locations the cell already had,
        /// then drops each block the base rules reject from both lists.
        /// </summary>
        public override void GetUpdatedPlacements(ICyBacktrackingPlacerCell cell, IList<ICyBacktrackingBlock> existingPlacements,
            ICyBacktrackingPlacementQuery placement,
            out IList<ICyBacktrackingBlock> valid, out IList<ICyBacktrackingBlock> preferred)
        {
            CyPkPlcCell plcCell = (CyPkPlcCell) cell;
            IEnumerable<CyLocation> prev = existingPlacements.Select(plc => (CyLocation)plc.Location);

            GatherPossiblePlacements(plcCell.InnerCell, prev, placement, out valid, out preferred);
            
            // Rejected blocks are collected first because removing from valid while iterating it
            // would break the foreach.
            List<ICyBacktrackingBlock> toRemove = new List<ICyBacktrackingBlock>();

            foreach (ICyBacktrackingBlock block in valid)
            {
                if ( base.CanPlaceAt(cell, block, placement).IsNotOk)
                {
                    toRemove.Add(block);
                }
            }

            foreach (ICyBacktrackingBlock block in toRemove)
            {
                valid.Remove(block);
                // Preferred blocks are the same instances added to valid, so Remove finds them by
                // reference.
                preferred.Remove(block);
            }
        }

        /// <summary>
        /// Walks the guidance sorted by port and keeps only Preferred or Okay entries, using the
        /// first pad of each entry. A block is preferred when the entry's data says IsPreferred,
        /// which follows that flag rather than the switch state.
        /// </summary>
        private void GetIoPlacements(CyPkIOCell io, ICyBacktrackingPlacementQuery placement,
            IEnumerable<CyLocation> prevOptions,
            out IList<ICyBacktrackingBlock> valid, out IList<ICyBacktrackingBlock> preferred)
        {
            valid = new List<ICyBacktrackingBlock>();
            preferred = new List<ICyBacktrackingBlock>();

            // A null prevOptions means the first gathering; otherwise guidance is limited to the
            // earlier locations, which must all be IO box locations for the cast to succeed.
            CyPinGuidanceCollection guidance = prevOptions == null ? m_pinGuidance.GetGuidance(io) :
                m_pinGuidance.GetGuidance(io, prevOptions.Cast<CyPkIOBoxLocation>());

            foreach (CyPinGuidance guide in guidance.GuidanceSortedByPort)
            {
                switch (guide.Data.State)
                {
                    case CyGuidedPinState.Preferred:
                    case CyGuidedPinState.Okay:
                        {
                            CyPad chosenPad = guide.Pins[0];

                            if ( IsViablePlacement(io, chosenPad, placement).IsOk)
                            {
                                CyPkIOBox box = m_chip.GetPortAt(chosenPad.Port).GetIo(chosenPad.PortPin);
                                CyBacktrackingPlacerBlock blk = new CyBacktrackingPlacerBlock(box);
                                valid.Add(blk);

                                if (guide.Data.IsPreferred)
                                {
                                    preferred.Add(blk);
                                }
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Builds an ordered list of block indices, then keeps those that exist on the chip and
        /// pass the viability checks. Blocks implied by pin guidance are marked preferred.
        /// </summary>
        private void GetFFBPlacements(CyPkFFBCell ffb, ICyBacktrackingPlacementQuery placement,
            out IList<ICyBacktrackingBlock> valid, out IList<ICyBacktrackingBlock> preferred)
        {
            valid = new List<ICyBacktrackingBlock>();
            preferred = new List<ICyBacktrackingBlock>();

            // A fixed FFB gets its own block as the only candidate, with no viability check and no
            // preferred entry.
            if (ffb.IsFixed)
            {
                // Shouldn't be needed as the base CanPlaceAt rule blocked it, but just in case
                CyPkFFBLocation loc = (CyPkFFBLocation) ffb.Location;
                valid.Add(new CyBacktrackingPlacerBlock(m_chip.GetFFBAt(loc.BlkType, loc.BlkId)));
                return;
            }

            // Each tuple holds a block index, whether that placement satisfies guidance, and the
            // IO cell behind it; ToList enumerates the guidance once for the two sets below.
            IList<Tuple<int, bool, CyPkIOCell>> implied = m_pinGuidance.GetImpliedPlacements(ffb).ToList();

            HashSet<int> satisfied = new HashSet<int>(implied.Where(tuple => tuple.Item2).Select(tuple => tuple.Item1));
            HashSet<int> fallback = new HashSet<int>(implied.Where(tuple => !tuple.Item2).Select(tuple => tuple.Item1));

            List<int> blocks = new List<int>();
            // If we're satisfying any pin guidance, only those will be possible
            // There should't be a way to satisfy guidance with both internal and external io, so don't worry about comparing
            if (satisfied.Count > 0)
            {
                // Example: implied (2, true) and (5, false) gives satisfied {2}, so block 2 is the
                // only candidate and block 5 is ignored.
                blocks.AddRange(satisfied);
            }
            else
            {
                // First add the blocks that have to come out
                blocks.AddRange(fallback);
                // Then the rest
                for (int i = 0; i <= m_chip.GetMaxFFBIndex(ffb.FFBType); ++i)
                {
                    if (!fallback.Contains(i))
                    {
                        blocks.Add(i);
                    }
                }
            }

            
            foreach (int fallBlockId in blocks)
            {
                CyPkFixedFunctionBlockBox fallBlock = m_chip.GetFFBAt(ffb.FFBType, fallBlockId);
                // Indices with no block on this chip are skipped.
                if (fallBlock != null && IsViablePlacement(ffb, fallBlockId, placement).IsOk)
                {
                    CyBacktrackingPlacerBlock blk = new CyBacktrackingPlacerBlock(fallBlock);
                    valid.Add(blk);

                    // In either branch the block index came from the implied tuples, so each
                    // guidance-implied block is preferred.
                    if (fallback.Contains(fallBlockId) || satisfied.Contains(fallBlockId))
                    {
                        preferred.Add(blk);
                    }
                }
            }
        }
        
        /// <summary>
        /// With a placement query, gathers every pad bonded to the same package pin as the chosen
        /// pad and fails if another port pad among them holds a different cell. The same cell at a
        /// bonded pad is allowed. Without a query it always returns Ok.
        /// </summary>
        private CyErr IsViablePlacement(CyPkIOCell io, CyPad chosenPad, ICyBacktrackingPlacementQuery placement)
        {
            if (placement != null)
            {
                CyPkPinModel pinRes = m_mapped.DB.DWRMgr.GetResourceModel<CyPkPinModel>(CyResourceType.Pins);
                IList<CyPad> bondedPins = pinRes.PinPackage.GetPins(chosenPad).SelectMany(compPin => compPin.Pads).ToList();
                
                foreach (CyPad bondedPin in bondedPins)
                {
                    if (bondedPin != chosenPad && bondedPin.IsPortPin)
                    {
                        CyPkIOBox box = m_mapped.Chip.GetBoxForIO(bondedPin.Port, bondedPin.PortPin);

                        if (box != null)
                        {
                            CyBacktrackingPlacerBlock blk = new CyBacktrackingPlacerBlock(box);

                            CyPkPlcCell placed = placement.GetCellAt(blk) as CyPkPlcCell;

                            if (placed != null && placed.InnerCell != io)
                            {
                                return new CyErr("Cannot place {0} at {1} because {2} is placed at {3} which is bonded to the same pin", 
                                    io.Name, 
                                    chosenPad.Name,
                                    placed.Name,
                                    bondedPin.Name);
                            }
                        }
                    }
                }
            }
            return CyErr.Ok;
        }

        /// <summary>
        /// Dedicated pins are checked first; the shared-mode check only runs when they pass, and
        /// the first error is returned.
        /// </summary>
        private CyErr IsViablePlacement(CyPkFFBCell ffb, int ffbIdx, ICyBacktrackingPlacementQuery placement)
        {
            CyErr err = DedicatedPinsAreAvailble(ffb, ffbIdx);

            if (err.IsOk)
            {
                err = SettingsAreCompatible(ffb, ffbIdx, placement);
            }

            return err;
        }

        /// <summary>
        /// FFBs of a type come in groups of QuantityPerHod; the candidate index is mapped to its
        /// group and slot, and each other slot in that group is checked. A conflict exists only
        /// when a placed neighbour requires the same mode type with a different value; mode types
        /// required by only one side never conflict.
        /// </summary>
        private CyErr SettingsAreCompatible(CyPkFFBCell ffb, int ffbIdx, ICyBacktrackingPlacementQuery placement)
        {
            if (placement != null)
            {
                Dictionary<CyPkPlcModeType, CyPkPlcModeValue> required;

                // Check for viability taking into account mode facitors that are shared between FFB's
                if (m_cellModesRequired.TryGetValue(ffb, out required))
                {
                    // We check the modes requirements of the neighbouring blocks, to find reasons to fail

                    int nusePerGlob = CyHierarchicalFFBLocation.QuantityPerHod(ffb.FFBType);

                    // With one block per group there are no neighbours to compare, so the
                    // candidate passes.
                    if (nusePerGlob > 1)
                    {
                        CyHierarchicalFFBLocation globLoc =
                            CyHierarchicalFFBLocation.CreateFromFFBLoc(0, ffb.FFBType, ffbIdx);
                        int globId = globLoc.HodId;
                        int idInGlob = globLoc.IdInHod;

                        for (int cursor = 0; cursor < nusePerGlob; ++cursor)
                        {
                            if (cursor != idInGlob)
                            {
                                int otherFFBId = CyHierarchicalFFBLocation.GetFFBId(globId, ffb.FFBType, cursor);

                                CyPkFixedFunctionBlockBox otherFFBBox = m_mapped.Chip.GetFFBAt(ffb.FFBType, otherFFBId);

                                if (otherFFBBox != null)
                                {
                                    CyBacktrackingPlacerBlock otherFFB = new CyBacktrackingPlacerBlock(otherFFBBox);

                                    // Empty neighbour blocks cannot conflict; only cells already
                                    // placed in the query are compared.
                                    CyPkPlcCell placed = placement.GetCellAt(otherFFB) as CyPkPlcCell;

                                    if (placed != null)
                                    {
                                        Dictionary<CyPkPlcModeType, CyPkPlcModeValue> placedModes;

                                        // Neighbours without a mode entry in the cache impose
                                        // nothing.
                                        if (m_cellModesRequired.TryGetValue(placed.InnerCell as CyComp, out placedModes))
                                        {
                                            foreach (KeyValuePair<CyPkPlcModeType, CyPkPlcModeValue> req in required)
                                            {
                                                CyPkPlcModeType reqType = req.Key;
                                                CyPkPlcModeValue reqVal = req.Value;

                                                CyPkPlcModeValue placedVal;

                                                if (placedModes.TryGetValue(reqType, out placedVal))
                                                {
                                                    if (reqVal != placedVal)
                                                    {
                                                        return new CyErr(
                                                            "Cells {0} and {1} require incompatible values for {2}",
                                                            ffb.Name, placed.Name, reqType);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return CyErr.Ok;
        }

        /// <summary>
        /// Temporarily places an unfixed FFB at the candidate index, marked as fixed by initial
        /// analog place and route, so guidance queries see it there. Each port needing a Dedicated
        /// or Preferred pin has every connected IO cell checked, and the first failure ends both
        /// loops. The temporary location and flag are then cleared.
        /// </summary>
        private CyErr DedicatedPinsAreAvailble(CyPkFFBCell ffb, int ffbIdx)
        {
            ICyDedicatedPinUser dedicated = ffb as ICyDedicatedPinUser;

            if (dedicated == null)
            {
                return CyErr.Ok;
            }

            // Remembered so an already fixed FFB keeps its own location and flag untouched.
            bool wasFixed = ffb.IsFixed;

            if (!wasFixed)
            {
                ffb.Location = new CyPkFFBLocation(0, ffb.FFBType, ffbIdx);
                ffb.FixedByInitialAnalogPR = true;
            }

            CyErr err = CyErr.Ok;

            foreach (CyPort port in ffb.Ports)
            {
                CyDedicatedPinNeed need = dedicated.NeedsDedicatedPin(port.PortDef);

                if (need == CyDedicatedPinNeed.Dedicated || need == CyDedicatedPinNeed.Preferred)
                {
                    // Only a Dedicated need makes the pin mandatory; a Preferred need can be met
                    // without a dedicated pin.
                    bool pinRequired = need == CyDedicatedPinNeed.Dedicated;

                    foreach (CyPort connection in CyGuidedPinPlacer.AllConnections(port))
                    {
                        CyPkIOCell attachedIO = connection.Comp as CyPkIOCell;

                        if ( attachedIO != null && !DedicatedPinIsAvailable(attachedIO, pinRequired))
                        {
                            err = new CyErr("No pin available for " + ffb.Name + " + port " + port.Name);
                            break;
                        }
                    }
                }

                if (err.IsNotOk)
                {
                    break;
                }
            }

            if (!wasFixed)
            {
                ffb.FixedByInitialAnalogPR = false;
                ffb.Location = null;
            }

            return err;
        }

        /// <summary>
        /// Looks only at preferred guidance entries: an Okay one sets globalGuide and a
        /// PreferredDedicated one sets dedicatedGuide. The scan stops once both are found, since
        /// the result can no longer change.
        /// </summary>
        private bool DedicatedPinIsAvailable(CyPkIOCell attachedIO, bool pinRequired)
        {
            IEnumerable<CyPinGuidance> guidances = m_pinGuidance.GetGuidance(attachedIO).UnsortedGuidance;

            bool globalGuide = false;
            bool dedicatedGuide = false;

            foreach (CyPinGuidance guidance in guidances)
            {
                if (guidance.Data.IsPreferred)
                {
                    if (guidance.Data.State == CyGuidedPinState.Okay)
                    {
                        globalGuide = true;
                    }
                    else if (guidance.Data.State == CyGuidedPinState.PreferredDedicated)
                    {
                        dedicatedGuide = true;
                    }
                }

                if (globalGuide && dedicatedGuide)
                {
                    break;
                }
            }

            // Example: a required pin with only PreferredDedicated entries gives false; a
            // preferred need with no preferred entries gives true; a preferred need with only
            // PreferredDedicated entries gives false; any Okay preferred entry gives true.
            return globalGuide || (!pinRequired && !dedicatedGuide);
        }

        /// <summary>
        /// The FFB cell must be a key in placement or the indexer throws. Only user-fixed cells
        /// become guidance overrides, and the result is true when any implied block index matches,
        /// whether or not that tuple satisfies guidance. The using block removes the overrides
        /// before the result is returned.
        /// </summary>
        internal bool IsPreferredPlacement(CyPkPlcCell ffbCell, 
            IDictionary<ICyBacktrackingPlacerCell, ICyBacktrackingBlock> placement)
        {
            CyPkFFBLocation loc = (CyPkFFBLocation) placement[ffbCell].Location;

            using ( var unregister = m_pinGuidance.SetLocationOverrides(GetPlacementOverrides(placement, true)))
            {
                IEnumerable<Tuple<int, bool, CyPkIOCell>> implied = m_pinGuidance.GetImpliedPlacements((CyPkFFBCell)ffbCell.InnerCell);

                return implied.Any(implied1 => implied1.Item1 == loc.BlkId);
            }
        }
    }
}
