/*
 * Places FFB and IO cells with a backtracking placer and splits the placements it finds into
 * required and suggested maps. Place builds the inputs: FFB/IO rules, chip and design views, and
 * the already-fixed IO and FFB cell locations keyed by name. Before any search, it checks that
 * each IO cell with a forced FFB port location is locked to an IO pin location. After the search,
 * FFB placements count as required only when the rules prefer them. IO placements count as
 * required when a pin connects to an FFB port that neither the FFB's capabilities nor a chip
 * FFB-DSI connection can serve.
 */
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.Tools.Placer;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;



namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    internal static class CyFFBIOPlacer
    {
        /// <summary>
        /// Same object as the backtracking placer's timeout error, so a timed-out result from Place
        /// can be matched by comparing against this field.
        /// </summary>
        public static readonly CyErr TIMEOUT_ERROR = CyBacktrackingPlacer.TIMEOUT_ERROR;
        /// <summary>
        /// Default search limit passed on as maxBacktracks.
        /// </summary>
        public const long MAX_BACKTRACKS = 2000;

        /// <summary>
        /// If the forced-port check fails, both out maps are null. If the placer fails, both are
        /// empty dictionaries and the placer's error is returned.
        /// </summary>
        public static CyErr Place(CyPkAnalogMgr mgr, out IDictionary<CyPkCell, CyPkLocation> requiredPlacements,
                                  out IDictionary<CyPkCell, CyPkLocation> suggestedPlacements, long maxBacktracks = MAX_BACKTRACKS)
        {
            CyPkFFBIORules rules = new CyPkFFBIORules(mgr);
            CyBacktrackingPlacerChip placerChip = new CyBacktrackingPlacerChip(mgr.MappedDesign.Chip);
            CyBacktrackingPlacerDesign placerDesign = new CyBacktrackingPlacerDesign(mgr.MappedDesign);
            Dictionary<string, object> fixedPlacements = GatherFixedPlacements(mgr.MappedDesign);
            CyBacktrackingPlacementInput input = new CyBacktrackingPlacementInput(rules, placerChip, placerDesign,
                                                                                  fixedPlacements);

            // Runs before the placer, and the first offending IO cell found ends the call.
            CyErr err = CheckIOForcedPortConstraints(mgr.MappedDesign);
            if (err.IsNotOk)
            {
                requiredPlacements = null;
                suggestedPlacements = null;
                return err;
            }
            CyRsltOrErr<CyPlacementData> placement = CyBacktrackingPlacer.Place(input, mgr.RptOutput, maxBacktracks, mgr.VerboseLogging);
            return ExtractRelevantPlacementResults(placement, rules, out requiredPlacements, out suggestedPlacements);
        }

        /// <summary>
        /// Returns an error for the first IO cell whose forced FFB port location is set but whose
        /// own location is not an IO box location, for example when it is unset. Non-IO cells and
        /// cells without a forced port are skipped.
        /// </summary>
        private static CyErr CheckIOForcedPortConstraints(CyPkDesignMapped mapped)
        {
            foreach (CyComp comp in mapped.CompMgr)
            {
                CyPkIOCell ioCell = comp as CyPkIOCell;
                if (ioCell == null)
                    continue;

                CyPkFFBLocation ffbLoc = ioCell.ForcedPortLocation;
                if (ffbLoc == null)
                    continue;

                CyPkIOBoxLocation ioPinLoc = ioCell.Location as CyPkIOBoxLocation;
                if (ioPinLoc == null)
                {
                    return new CyErr(string.Format(cyp3fit.PlacementForcedPortPinNotLocked, ioCell.DisplayName, ffbLoc.BlkId));
                }
            }
            return CyErr.Ok;
        }

        private static Dictionary<string, object> GatherFixedPlacements(CyPkDesignMapped mapped)
        {
            Dictionary<string, object> fixedPlacements = new Dictionary<string, object>();
            foreach (CyPkCell cell in mapped.CompMgr)
            {
                // Only cells marked fixed that already have a location become placer constraints.
                if (cell.IsFixed == false || cell.Location == null)
                    continue;
                if (! (cell is CyPkIOCell || cell is CyPkFFBCell))
                    continue;
                // Analog mux cells are excluded even when they also pass the IO/FFB test above.
                if (cell is ICyPkAnalogMuxCell)
                    continue;
                fixedPlacements[cell.Name] = cell.Location;
            }
            return fixedPlacements;
        }

        private static CyErr ExtractRelevantPlacementResults(CyRsltOrErr<CyPlacementData> placement, CyPkFFBIORules rules, 
                                                             out IDictionary<CyPkCell, CyPkLocation> requiredPlacements, 
                                                             out IDictionary<CyPkCell, CyPkLocation> suggestedPlacements)
        {
            requiredPlacements = new Dictionary<CyPkCell, CyPkLocation>();
            suggestedPlacements = new Dictionary<CyPkCell, CyPkLocation>();
            if (placement.IsNotOk)
                return placement.Error;

            foreach (var kvp in placement.Value.CellPlacements)
            {
                // The cast requires every key in the placer result to be a CyPkPlcCell wrapper.
                CyPkPlcCell placerCell = (CyPkPlcCell) kvp.Key;
                CyPkCell cell = placerCell.InnerCell;
                CyPkIOCell ioCell = cell as CyPkIOCell;
                CyPkFFBLocation ffbLoc = kvp.Value.Location as CyPkFFBLocation;
                ICyPkAnalogRoutingInfo analogRoutingInfo = cell as ICyPkAnalogRoutingInfo;
                bool preferredPlacement;
                if (ffbLoc != null)
                {
                    // The short-circuit consults the rules only for cells that carry analog
                    // routing info and are valid for analog place and route. Every other FFB
                    // placement becomes only a suggestion.
                    preferredPlacement = analogRoutingInfo != null && analogRoutingInfo.IsValidForAnalogPlaceAndRoute && rules.IsPreferredPlacement(placerCell, placement.Value.CellPlacements);
                    if (preferredPlacement)
                        requiredPlacements.Add(cell, ffbLoc);
                    else
                        suggestedPlacements.Add(cell, ffbLoc);
                    // FFB locations are fully handled here, so the IO check below sees only
                    // non-FFB locations.
                    continue;
                }
                // Non-IO cells placed at non-FFB locations are left out of both maps.
                if (ioCell == null)
                    continue;
                if (ContainsNonRoutableConnection(ioCell))
                    requiredPlacements.Add(cell, (CyPkLocation) kvp.Value.Location);
                else
                    suggestedPlacements.Add(cell, (CyPkLocation) kvp.Value.Location);
            }
            return CyErr.Ok;
        }

        /// <summary>
        /// Scans the Input, FB and Oe ports for connected FFB cells. It returns true at the first
        /// one whose type is not enforced by capabilities and for which the chip reports no FFB-DSI
        /// connection for that port name.
        /// </summary>
        private static bool ContainsNonRoutableConnection(CyPkIOCell ioCell)
        {
            CyPkCompDefIOCell compDef = ioCell.MyCompDef;
            CyPkChip chip = (CyPkChip) ioCell.DB.MappedDesign.Chip;
            foreach (CyPortDef portDef in new[] { compDef.Input, compDef.FB, compDef.Oe })
            {
                CyPort port = ioCell.GetPort(portDef);
                foreach (CyPort otherSide in CyGuidedPinPlacer.AllConnections(port))
                {
                    CyPkFFBCell comp = otherSide.Comp as CyPkFFBCell;
                    if (comp == null)
                        continue;
                    if (!CyGuidedPinPlacer.IsFFBConnectionEnforcedByCapabilities(comp.FFBType)
                        && !chip.FFBDSIConnectionExists(comp.FFBType.ToString(), otherSide.PortDef.Name, -1) 
                        )
                            return true;
                }
            }
            return false;
        }
    }
}
