/*
 * Decides whether a design cell may sit on a chip block during backtracking placement.
 * CreateStartData gives every cell all chip blocks of its block type as candidates, then applies
 * fixed placements. CanPlaceAt runs the base rules first, then splits on whether the block type is
 * IO. IO cells are checked against the pad under their block. Peripheral cells are checked on a
 * copy of the placement with the cell set on the block: each connected terminal must be able to
 * reach some bonded pad, and every IO cell already placed and wired to it must still pass the IO
 * check. The IO check follows each terminal to the peripheral side and asks the pad for the
 * required function, and for flagged terminals also compares alternate IDs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NorleNo.Common.Base;
using NorleNo.Device.FitLib.Tools.Placer;
using NorleNo.Common.Db.DeviceDb.Catalog;
using System.Linq;

namespace NorleNo.Device.FitterFM
{
    // home grown CPSoC placement rules
    internal class CyFmPlacementRules : CyBacktrackingPlacementRulesBase
    {
        /// <summary>
        /// Source of block types, blocks, pads and the IO test used by every check below.
        /// </summary>
        protected readonly CyFmChip Chip;
        private Dictionary<Tuple<CyFmCell, CyFmBlock>, CyErr> m_validateCache;

        public CyFmPlacementRules(CyFmChip chip)
        {
            Chip = chip;
            m_validateCache = new Dictionary<Tuple<CyFmCell, CyFmBlock>, CyErr>();
        }

        public override bool IsBlockTypePlaceable(ICyBacktrackingPlacerCell cell)
        {
            // Every cell type is accepted here; the real limits come from CanPlaceAt.
            return true;
        }

        public override CyRsltOrErr<CyPlacementData> CreateStartData(ICyPlacerInputData inputData, TextWriter rptFile, bool verboseLogging)
        {
            // Maps each design cell to the chip blocks it may occupy; Dictionary.Add throws if the
            // design returns the same cell under two block types.
            Dictionary<ICyBacktrackingPlacerCell, IList<ICyBacktrackingBlock>> placementCandidates = new Dictionary<ICyBacktrackingPlacerCell, IList<ICyBacktrackingBlock>>();
            {
                var blockTypes = Chip.GetBlockTypes();
                foreach (var type in blockTypes)
                {
                    var blocks = Chip.GetBlocks(type);
                    var cells = inputData.Design.GetCells(type);
                    foreach (var cell in cells)
                    {
                        // Each cell gets its own copy of the block list, so changing one cell's
                        // candidates leaves the others with the same type untouched.
                        placementCandidates.Add(cell, new List<ICyBacktrackingBlock>(blocks));
                    }
                }
            }
            var data = new CyPlacementData(placementCandidates, inputData.Rules, null, 0);
            data.UpdatePlacementAvailability(null);

            // The result of applying fixed placements is returned as is, so an error there becomes
            // the start-data error.
            var fixedRslt = ApplyFixedPlacements(data, inputData, rptFile, verboseLogging);
            return fixedRslt;
        }

        public override CyErr CanPlaceAt(ICyBacktrackingPlacerCell cell, ICyBacktrackingBlock block, ICyBacktrackingPlacementQuery placement)
        {
            // A failure from the base rules stops here, before any chip-specific check.
            CyErr err = base.CanPlaceAt(cell, block, placement);
            if (err.IsNotOk)
                return err;

            // The casts expect the placer to pass only Fm cells and blocks; any other type throws
            // InvalidCastException.
            CyFmCell fmCell = (CyFmCell)cell;
            CyFmBlock fmBlock = (CyFmBlock)block;

            if (Chip.IsIo(block.BlockType))
            {
                err = CheckIo(fmCell, fmBlock, placement);
            }
            else
            {
                err = CheckPeripheral(fmCell, fmBlock, placement);
            }

            return err;
        }

        private CyErr CheckPeripheral(CyFmCell cell, CyFmBlock block, ICyBacktrackingPlacementQuery origPlacement)
        {
            // create candidate placement to avoid polluting the actual placement
            CyBacktrackingModifiablePlacement tmpPlacement = new CyBacktrackingModifiablePlacement(origPlacement);
            // SetLocation's return value is the placement used from here on, so it is reassigned.
            tmpPlacement = tmpPlacement.SetLocation(cell, block);

            CyErr err = ValidateBlock(cell, block, tmpPlacement);
            if (err.IsNotOk)
                return err;

            foreach (var fromTerm in cell.Terminals)
            {
                // follow terminal
                var toTerm = CyFmTerminal.FollowTerminal(fromTerm);
                // Terminals with nothing on the far side have no IO to check.
                if (toTerm == null)
                    continue;

                if (Chip.IsIo(toTerm.Cell.BlockType))
                {
                    // check IO
                    var ioBlock = (CyFmBlock)tmpPlacement.GetLocation(toTerm.Cell);
                    // An IO cell not yet placed is skipped; it is checked when it is placed
                    // itself, against this peripheral's location.
                    if (ioBlock != null)
                    {
                        err = CheckIo(toTerm.Cell, ioBlock, tmpPlacement);
                        if (err.IsNotOk)
                        {
                            // Wraps the IO error with this cell's name and the tried block
                            // location, keeping the inner message.
                            return new CyErr(cyfitter_fm.CyFmPlacementRules_CannotPlace, cell.Name, block.Location, err.Message);
                        }
                    }
                }
            }

            return CyErr.Ok;
        }


        /// <summary>
        /// Fails when the block's instance has no pad or the pad is not GPIO; otherwise checks each
        /// terminal in turn and returns the first failure.
        /// </summary>
        private CyErr CheckIo(CyFmCell cell, CyFmBlock block, ICyBacktrackingPlacementQuery placement)
        {
            var package = Chip.Device.PinPackage;
            var pad = Chip.GetPad(block.Instance);
            if (pad == null)
            {
                return new CyErr(cyfitter_fm.CyFmPlacementRules_PinNotFound, block.Location);
            }

            if (pad.IsGPIO == false)
            {
                return new CyErr(cyfitter_fm.CyFmPlacementRules_NotGpioPin, block.Location);
            }

            foreach (var term in cell.Terminals)
            {
                var err = CheckIoTerm(term, block, placement);
                if (err.IsNotOk)
                    return err;
            }

            return CyErr.Ok;
        }

        private CyErr CheckIoTerm(CyFmTerminal term, CyFmBlock block, ICyBacktrackingPlacementQuery placement)
        {
            var package = Chip.Device.PinPackage;
            var pad = Chip.GetPad(block.Instance);
            var termTo = CyFmTerminal.FollowTerminal(term);
            if (termTo == null)
                return CyErr.Ok;

            var periphCell = termTo.Cell;
            var periphBlock = (CyFmBlock)placement.GetLocation(periphCell);

            // An unplaced peripheral is queried with instance -1 and its cell's block type; a
            // placed one uses its block's instance and type.
            int instance = periphBlock != null ? periphBlock.Instance : -1;
            string blockType = periphBlock != null ? periphBlock.BlockType : periphCell.BlockType;

            // The no-connection error is the default result and is replaced only when the pad
            // offers the required function.
            CyErr err = new CyErr(cyfitter_fm.CyFmPlacementRules_NoIoTermConnection,
                                    periphCell.Name, termTo, pad.Name);

            var basename = CyFmTerminal.GetBaseName(termTo.Name);
            if (basename.IsNotOk)
                return basename.Error;

            string basenameStr = basename.Value;
            if (pad.HasRequiredFunctions(blockType, basenameStr, instance, termTo.Index, termTo.IsPermutable, false))
            {
                // Only terminals flagged for alternate-ID matching get the extra check; the others
                // pass once the function is found.
                err = termTo.PerformAltIDMatch ? PerformAltIDCheck(termTo, instance, pad, placement) : CyErr.Ok;
            }

            return err;
        }

        /// <summary>
        /// For each terminal of the peripheral that is flagged for matching and whose far cell is
        /// placed, compares the AltID of the function block on that cell's pad with the one on the
        /// given pad; the first mismatch is an error.
        /// </summary>
        private CyErr PerformAltIDCheck(CyFmTerminal periphTerm, int periphInstance, CyPad pad, ICyBacktrackingPlacementQuery placement)
        {
            var fromCell = periphTerm.Cell;
            foreach (var fromTerm in fromCell.Terminals)
            {
                var toTerm = CyFmTerminal.FollowTerminal(fromTerm);
                CyFmBlock toTermLoc = null;
                if (toTerm != null)
                    toTermLoc = (CyFmBlock)placement.GetLocation(toTerm.Cell);

                if (toTermLoc != null && fromTerm.PerformAltIDMatch)
                {
                    var toPad = Chip.GetPad(toTermLoc.Instance);
                    var toFFB = toPad.GetFFBFromPad(fromCell.BlockType, fromTerm.Name, false, periphInstance);
                    // Both lookups use the same peripheral instance, which is -1 when the
                    // peripheral is unplaced.
                    var fromFFB = pad.GetFFBFromPad(fromCell.BlockType, periphTerm.Name, false, periphInstance);
                    if (fromFFB.AltID != toFFB.AltID)
                    {
                        return new CyErr("Locations the terminals {0} and {1} are assigned to do not belong to the same port group", periphTerm.Name, fromTerm.Name);
                    }
                }
            }

            return CyErr.Ok;
        }

        /// <summary>
        /// For each terminal that carries a signal, at least one bonded pad must offer the function
        /// for this block and instance, and its fm_gpio block must be empty or already hold the
        /// very cell this terminal connects to.
        /// </summary>
        private CyErr ValidateBlock(CyFmCell cell, CyFmBlock block, ICyBacktrackingPlacementQuery placement)
        {
            var package = Chip.Device.PinPackage;

            //foreach terminal that has a signal connected
            foreach (var term in cell.Terminals)
            {
                if (term.Signal == null)
                    continue;

                var baseRes = CyFmTerminal.GetBaseName(term.Name);
                if (baseRes.IsNotOk)
                    return baseRes.Error;
                var basename = baseRes.Value;

                // check if that signal can be connected to ANY pad
                bool validIoFound = false;
                foreach (var pad in package.BondedPads)
                {
                    if (pad.HasRequiredFunctions(block.BlockType, basename, block.Instance, term.Index, term.IsPermutable, false))
                    {
                        //check if any blocks have ties placed where we could route it:
                        CyFmCell existingCell = null;
                        // A pad with no fm_gpio block leaves existingCell null and counts as free.
                        var fmGpioBlock = Chip.GetBlock("fm_gpio", Chip.GetInstance(pad), true);
                        if (fmGpioBlock != null)
                        {
                            existingCell = (CyFmCell)placement.GetCellAt(Chip.GetBlock("fm_gpio", Chip.GetInstance(pad), true));
                        }

                        if (existingCell == null || existingCell == CyFmTerminal.FollowTerminal(term).Cell)
                        {
                            validIoFound = true;
                        }
                    }
                }

                // A single terminal with no usable pad fails the whole block.
                if (validIoFound == false)
                {
                    var invalidPinRes = new CyErr(String.Format("Not all terminal available on {0}{1}", block.BlockType, block.Instance));
                    return invalidPinRes;
                }
            }
            
            return CyErr.Ok;
        }
    }
}
