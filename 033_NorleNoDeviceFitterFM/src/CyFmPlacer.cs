/*
 * Assigns each placeable design cell to a chip block by a constraint-driven search with
 * backtracking. User-fixed placements are applied first. The search then places every cell left
 * with exactly one candidate block; when none remain, it tries one candidate for the cell with the
 * fewest options and repeats, keeping each accepted stage on a stack. A failed choice advances the
 * top stage's counter, and a cell with no options left pops that stage. The result is rechecked by
 * Validate before the cell-to-block map is returned.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using NorleNo.Device.FitLib.Models;
using NorleNo.Common.Base;
using NorleNo.Common.Diagnose;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterFM
{
    internal class CyFmPlacer
    {
        #region CyPlacementStatus enum
        /// <summary>
        /// Outcome of one pass of a placement helper; CouldNotPlaceSomething turns the pass into an
        /// error result.
        /// </summary>
        enum CyPlacementStatus
        {
            NothingToDo,
            AssignedSomething,
            CouldNotPlaceSomething
        }
        #endregion

        /// <summary>
        /// Search time limit in milliseconds (15 seconds), compared with the stopwatch after each
        /// search step.
        /// </summary>
        private const long PLACER_TIMEOUT = 1000 * 15;

        private static string ExeName { get { return CyApp.Current.ExecutableName; } }

        /// <summary>
        /// Runs fixed placements, then the search, then final validation. A failure at any step
        /// returns that step's error. rslt is read only when err is Ok, and that requires the
        /// search to have run and succeeded.
        /// </summary>
        public static CyRsltOrErr<IDictionary<CyFmCell, CyFmBlock>> Place(CyFmPlacementInput inputData, CyReportFile rptFile, bool verboseLogging = false)
        {
            if (verboseLogging)
            {
                rptFile.ReportFileStream.WriteLine();
                rptFile.ReportFileStream.WriteLine(@"Verbose Placement Logging");
            }
            CyErr err = CyErr.Ok;
            CyRsltOrErr<CyFmPlacementData> rslt = null;
            CyFmPlacementData startData = CyFmPlacementData.CreateStartData(inputData.Chip, inputData.Design, inputData.Rules);
            CyRsltOrErr<CyFmPlacementData> fixedPlacement = ApplyFixedPlacements(startData, inputData, rptFile, verboseLogging);
            if (fixedPlacement.IsOk)
            {
                rslt = Place(fixedPlacement.Value, rptFile, inputData.Chip, inputData.MsgMgr, verboseLogging);
                err = rslt.IsOk ? Validate(inputData.Rules, inputData.Design, rslt.Value) : rslt.Error;
            }
            else 
                err = fixedPlacement.Error;
            if (err == CyErr.Ok)
            {
                return new CyRsltOrErr<IDictionary<CyFmCell, CyFmBlock>>(rslt.Value.CellPlacements);
            }
            return new CyRsltOrErr<IDictionary<CyFmCell, CyFmBlock>>(err);
        }

        /// <summary>
        /// Works on a clone, so startData is never changed. An unknown cell name only raises a
        /// warning and is skipped. An unavailable location raises an error, and the first such
        /// error is kept. Each Assign result replaces lastEerror, and a non-Ok lastEerror after the
        /// loop fails the whole step.
        /// </summary>
        private static CyRsltOrErr<CyFmPlacementData> ApplyFixedPlacements(CyFmPlacementData startData, CyFmPlacementInput inputData,
            CyReportFile rptFile, bool verboseLogging)
        {
            CyBookmarkWriter bookmarkWriter = null;
            if (verboseLogging)
            {
                bookmarkWriter = new CyBookmarkWriter(rptFile.ReportFileStream);
                bookmarkWriter.WriteStart(@"User Fixed Placements:");
            }
            CyFmPlacementData rslt = startData.Clone();
            CyErr lastEerror = CyErr.Ok;
            foreach (KeyValuePair<string, CyFmBlockLocation> kvp in inputData.FixedPlacements)
            {
                string cellName = kvp.Key;
                CyFmBlockLocation location = kvp.Value;
                CyFmCell cell = inputData.Design.GetCell(cellName);
                CyFmBlock block = inputData.Chip.GetBlock(location, true);
                if (cell == null)
                {
                    fmf.PlacerDirectiveWarning(inputData.MsgMgr, ExeName, string.Format(cyfitter_fm.CyFmPlacementRules_CellNotFound, cellName));
                }
                else if (block == null)
                {
                    string rslArg = string.Format(cyfitter_fm.CyFmPlacer_LocationNotAvailable, cell.Name, location);
                    if (lastEerror.IsOk)
                        lastEerror = new CyErr(rslArg);
                    fmf.PlacerDirectiveError(inputData.MsgMgr, ExeName, rslArg);
                }
                else
                {
                    // Number of candidates the cell had before this assignment, used only for the
                    // log; -1 when the cell is not among the unplaced cells.
                    int count = rslt.UnplacedCells.ContainsKey(cell) ? rslt.UnplacedCells[cell].Count : -1;
                    lastEerror = rslt.Assign(block, cell);
                    if (lastEerror.IsOk)
                    {
                        if (verboseLogging) LogPlacement(rptFile, inputData.Chip, cell, block, count);
                    }
                    else
                    {
                        fmf.PlacerDirectiveError(inputData.MsgMgr, ExeName, lastEerror.Message);
                    }
                }
            }
            if (verboseLogging)
                bookmarkWriter.WriteEnd();
            if (!lastEerror.IsOk)
            {
                return new CyRsltOrErr<CyFmPlacementData>(lastEerror);
            }
            return new CyRsltOrErr<CyFmPlacementData>(rslt);
        }

        /// <summary>
        /// The stack holds accepted stages. Each stage's backtrack counter is the index of the
        /// candidate to try next for its most constrained cell. attemptOnFailure keeps a partial
        /// placement to print if the search fails. lastError keeps the first error seen since the
        /// last accepted stage.
        /// </summary>
        private static CyRsltOrErr<CyFmPlacementData> Place(CyFmPlacementData startData, CyReportFile rptFile,
                                                        ICyFmBlockProvider chip, CyStsMsgMgr msgMgr,
                                                        bool verboseLogging)
        {
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();
            CyFmPlacementData attemptOnFailure;
            CyErr lastError = CyErr.Ok;
            Stack<CyFmPlacementData> placementStages = new Stack<CyFmPlacementData>();
            // If the forced placements already fail, the stack stays empty, the loop is skipped
            // and the failure path below reports it.
            CyRsltOrErr<CyFmPlacementData> noOptionsPlacement = PlaceAllCellsWithOnlyOneOption(startData.Clone(), rptFile, chip,
                                                                                       verboseLogging, out attemptOnFailure);
            lastError = noOptionsPlacement.Error;
            if (noOptionsPlacement.IsOk)
                placementStages.Push(noOptionsPlacement.Value);
            CyFmPlacementData currentPlacement = placementStages.Count > 0 ? placementStages.Peek() : null;
            // Example: the top stage's chosen cell has candidates [b1, b2, b3] and counter 0. b1
            // leads to a failed propagation, so the counter becomes 1 and b2 is tried next. If all
            // three fail, the counter reaches 3 and the cell is exhausted. The stage is then
            // popped and its parent's counter advances.
            while (currentPlacement != null && currentPlacement.UnplacedCells.Count > 0)
            {
                CyRsltOrErr<CyFmPlacementData> oneConstraintPlacement = PlaceOneMostConstrainedCell(currentPlacement, rptFile, chip,
                                                                                                verboseLogging);
                if (oneConstraintPlacement.IsOK)
                {
                    CyRsltOrErr<CyFmPlacementData> onlyOneOptionPlacement =
                        PlaceAllCellsWithOnlyOneOption(oneConstraintPlacement.Value, rptFile, chip, verboseLogging,
                                                       out attemptOnFailure);
                    if (onlyOneOptionPlacement.IsOk)
                    {
                        // Clone copies the parent's counter into the new stage, so it must be
                        // reset here or the new stage would skip its first candidates.
                        onlyOneOptionPlacement.Value.ResetBacktrackCounter();
                        
                        lastError = CyErr.Ok;
                        placementStages.Push(onlyOneOptionPlacement.Value);
                    }
                    else
                    {
                        if (verboseLogging) rptFile.ReportFileStream.WriteLine(@"Backtracking");
                        if (lastError.IsOk) 
                            lastError = onlyOneOptionPlacement.Error;
                        // The failed trial ran on a clone, so the top stage is unchanged.
                        // Advancing its counter makes the next iteration try its next candidate.
                        if(placementStages.Count > 0)
                            placementStages.Peek().Backtrack();
                    }
                }
                else
                {
                    if (verboseLogging) rptFile.ReportFileStream.WriteLine(@"Backtracking");
                    // Before the top stage is dropped, it is kept as the attempt to report if it
                    // placed more cells than the current one.
                    if(attemptOnFailure != null && placementStages.Peek().CellPlacements.Count > attemptOnFailure.CellPlacements.Count)
                        attemptOnFailure = placementStages.Peek();
                    // The top stage has no candidates left to try, so it is discarded and its
                    // parent moves on to its next candidate.
                    placementStages.Pop();
                    if (placementStages.Count > 0)
                        placementStages.Peek().Backtrack();                    
                    if (lastError.IsOk) 
                        lastError = oneConstraintPlacement.Error;
                }
                currentPlacement = placementStages.Count > 0 ? placementStages.Peek() : null;
                // The timeout is checked only once per iteration, so a single long propagation can
                // run past the limit before it is noticed.
                if (stopWatch.ElapsedMilliseconds > PLACER_TIMEOUT)
                {
                    if(attemptOnFailure != null)
                        PrintFailedPlacementInfo(attemptOnFailure, chip, rptFile);
                    fmf.PlacerFailed(msgMgr, ExeName, cyfitter_fm.CyFmPlacer_PlacementTimeOut);
                    return new CyRsltOrErr<CyFmPlacementData>(new CyErr(cyfitter_fm.CyFmPlacer_PlacementTimeOut));
                }
            }
            // A null stage means either the first propagation failed or every stage was popped
            // after running out of candidates.
            if( currentPlacement == null)
            {
                PrintFailedPlacementInfo(attemptOnFailure, chip, rptFile);
                fmf.PlacerFailed(msgMgr, ExeName, lastError.Message);
                return new CyRsltOrErr<CyFmPlacementData>(lastError);                
            }
            return new CyRsltOrErr<CyFmPlacementData>(currentPlacement);
        }

        /// <summary>
        /// Repeatedly assigns the first unplaced cell that has exactly one candidate. Each
        /// assignment prunes the other cells' candidates, which can leave more single-option cells,
        /// so the loop runs until none is found or an assignment is rejected. Any cell left with
        /// zero candidates also fails the pass. bestAttempt receives the working copy whether or
        /// not the pass succeeded.
        /// </summary>
        private static CyRsltOrErr<CyFmPlacementData> PlaceAllCellsWithOnlyOneOption(CyFmPlacementData startData, CyReportFile rptFile,
                                                                                     ICyFmBlockProvider chip, bool verboseLogging, out CyFmPlacementData bestAttempt)
        {
            CyErr rslt = CyErr.Ok;
            CyBookmarkWriter bookmarkWriter = null;
            if (verboseLogging)
            {
                bookmarkWriter = new CyBookmarkWriter(rptFile.ReportFileStream);
                bookmarkWriter.WriteStart(@"Single option placements");
            }
            CyFmPlacementData currentPlacement = startData.Clone();
            CyPlacementStatus placementStatus;
            List<string> failedCellNames = new List<string>();
            do
            {
                placementStatus = CyPlacementStatus.NothingToDo;
                KeyValuePair<CyFmCell, IList<CyFmBlock>> nextCell =
                    currentPlacement.UnplacedCells.FirstOrDefault(kvp => kvp.Value.Count == 1);
                // FirstOrDefault yields a default pair with a null key when no cell matches.
                if (nextCell.Key == null)
                {
                    placementStatus = CyPlacementStatus.NothingToDo;
                    break;
                }
                CyFmCell cell = nextCell.Key;
                IList<CyFmBlock> blocks = nextCell.Value;
                // A rejected assignment ends the loop because the status is no longer
                // AssignedSomething; the cell stays unplaced.
                rslt = currentPlacement.Assign(blocks[0], cell);
                if (rslt.IsOk)
                {
                    placementStatus = CyPlacementStatus.AssignedSomething;
                    if (verboseLogging) LogPlacement(rptFile, chip, cell, blocks[0], blocks.Count);
                }
                else
                {
                    failedCellNames.Add(cell.Name);
                    placementStatus = CyPlacementStatus.CouldNotPlaceSomething;
                    if (verboseLogging) rptFile.ReportFileStream.WriteLine(cyfitter_fm.CyFmPlacer_LogCouldNotPlaceCell, cell.Name);
                }
            }
            while (placementStatus == CyPlacementStatus.AssignedSomething);
            // Example: two cells that both had only block b1. Once the first takes b1, pruning
            // leaves the second with zero options.
            foreach (CyFmCell cell in currentPlacement.UnplacedCells.Where(kvp => kvp.Value.Count == 0).Select(kvp => kvp.Key))
            {
                placementStatus = CyPlacementStatus.CouldNotPlaceSomething;
                failedCellNames.Add(cell.Name);
            }
            string namesFailed = string.Join(@",", failedCellNames);
            if (verboseLogging)
            {
                rptFile.ReportFileStream.WriteLine(cyfitter_fm.CyFmPlacer_LogCouldNotPlaceCell, namesFailed);
                bookmarkWriter.WriteEnd();
            }
            


            bestAttempt = currentPlacement;
            if (placementStatus != CyPlacementStatus.CouldNotPlaceSomething)
            {
                return new CyRsltOrErr<CyFmPlacementData>(currentPlacement);
            }
            else
            {
                return new CyRsltOrErr<CyFmPlacementData>(new CyErr(string.Format(cyfitter_fm.CyFmPlacer_PlacementFailed, namesFailed)));
            }
        }

        /// <summary>
        /// Makes one search decision on a clone: it picks the most constrained cell and assigns the
        /// candidate at the index given by startData's backtrack counter. The decision fails when
        /// the cell has no candidates, when the index is past the end of the list, or when the
        /// rules reject the assignment. Each failure names the cell.
        /// </summary>
        private static CyRsltOrErr<CyFmPlacementData> PlaceOneMostConstrainedCell(CyFmPlacementData startData, CyReportFile rptFile, ICyFmBlockProvider chip, bool verboseLogging)
        {
            CyErr rslt = CyErr.Ok;
            CyPlacementStatus placementStatus = CyPlacementStatus.NothingToDo;
            CyFmPlacementData currentPlacement = startData.Clone();
            // Non-IO cells are chosen first, because the true argument excludes IO block types. IO
            // cells are considered only when no other unplaced cell remains.
            CyFmCell mostConstrainedCell = GetMostConstrainedCell(currentPlacement, true) ?? GetMostConstrainedCell(currentPlacement);
            CyFmCell cellFailed = null;

            if (mostConstrainedCell != null)
            {
                IList<CyFmBlock> cell = currentPlacement.UnplacedCells[mostConstrainedCell];
                if (cell.Count == 0)
                {
                    placementStatus = CyPlacementStatus.CouldNotPlaceSomething;
                    cellFailed = mostConstrainedCell;
                    if (verboseLogging) rptFile.ReportFileStream.WriteLine(cyfitter_fm.CyFmPlacer_LogCouldNotPlaceCell, mostConstrainedCell.Name);

                }
                else if (startData.NextPlacementOption < cell.Count)
                {
                    // Example: with counter 2 and three candidates, the third block is tried. With
                    // counter 3, the else branch below reports the cell as exhausted.
                    rslt = currentPlacement.Assign(cell[startData.NextPlacementOption], mostConstrainedCell);
                    if (rslt.IsOk)
                    {
                        placementStatus = CyPlacementStatus.AssignedSomething;
                        if (verboseLogging) LogPlacement(rptFile, chip, mostConstrainedCell, cell[startData.NextPlacementOption], cell.Count);
                    }
                    else
                    {
                        placementStatus = CyPlacementStatus.CouldNotPlaceSomething;
                        cellFailed = mostConstrainedCell;
                        if (verboseLogging) rptFile.ReportFileStream.WriteLine(cyfitter_fm.CyFmPlacer_LogCouldNotPlaceCell, mostConstrainedCell.Name);

                    }
                }
                else
                {
                    placementStatus = CyPlacementStatus.CouldNotPlaceSomething;
                    cellFailed = mostConstrainedCell;
                    if (verboseLogging) rptFile.ReportFileStream.WriteLine(cyfitter_fm.CyFmPlacer_LogExhaustedPlacements, mostConstrainedCell.Name);
                }
            }

            if (placementStatus == CyPlacementStatus.CouldNotPlaceSomething)
            {
                return new CyRsltOrErr<CyFmPlacementData>(new CyErr(string.Format(cyfitter_fm.CyFmPlacer_PlacementFailed, cellFailed.Name)));
            }
            return new CyRsltOrErr<CyFmPlacementData>(currentPlacement);
        }


        /// <summary>
        /// Picks the unplaced cell with the fewest remaining candidates. On a tie, the first one
        /// enumerated wins because the comparison is strict. With isOnlyFFB set, cells of IO block
        /// types are skipped. Returns null when no cell qualifies.
        /// </summary>
        private static CyFmCell GetMostConstrainedCell(CyFmPlacementData data, bool isOnlyFFB = false)
        {
            int min = int.MaxValue;
            CyFmCell rslt = null;
            foreach (KeyValuePair<CyFmCell, IList<CyFmBlock>> kvp in data.UnplacedCells)
            {
                CyFmCell cell = kvp.Key;
                IList<CyFmBlock> blocks = kvp.Value;
                bool besBGSelection = !(isOnlyFFB & CyFmPlacementRules.IsIo(cell.BlockType));
                if (besBGSelection)
                {
                    if (blocks.Count < min)
                    {
                        min = blocks.Count;
                        rslt = cell;
                    }                    
                }
            }
            return rslt;
        }
        /// <summary>
        /// IO blocks are logged by the name of the pad at their instance number, other blocks by
        /// the instance number itself.
        /// </summary>
        private static void LogPlacement(CyReportFile rptFile, ICyFmBlockProvider chip, CyFmCell cell, CyFmBlock placement, int count)
        {
            bool isIO = CyFmPlacementRules.IsIo(placement.BlockType);
            int instOrPin = placement.Instance;
            rptFile.ReportFileStream.WriteLine(@"Cell:{0} is assigned to Block: {1}, {2}:{3} and has Options:{4}",
                cell.Name, placement.BlockType, isIO ? "Pin" : "Instance",
                isIO ? chip.GetPad(instOrPin).Name : instOrPin.ToString(), count);            
        }

        /// <summary>
        /// Every cell the rules mark as placeable must have a location, and that location must pass
        /// CanPlaceAt against the finished placement. Returns the first error found.
        /// </summary>
        internal static CyErr Validate(ICyFmPlacementRules rules, CyFmMappedDesign design, ICyFmPlacementQuery placement)
        {
            foreach (CyFmCell cell in design.GetCells())
            {
                if (rules.IsBlockTypePlaceable(cell))
                {
                    CyFmBlock block = placement.GetLocation(cell);
                    if (block == null)
                    {
                        return new CyErr(@"{0} does not have a location", cell);
                    }
                    CyErr err = rules.CanPlaceAt(cell, block, placement);
                    if (err.IsNotOk)
                    {
                        return err;
                    }
                }
            }
            return CyErr.Ok;
        }

        #region CyFmPlacementData class definition
        /// <summary>
        /// One search stage. UnplacedCells maps each cell still to be placed to its current
        /// candidate blocks. CellPlacements and BlockContents are the two directions of the
        /// placements made so far and are written together only through AddPlacement.
        /// </summary>
        class CyFmPlacementData : ICyFmPlacementQuery
        {
            public readonly IDictionary<CyFmCell, IList<CyFmBlock>> UnplacedCells;
            public readonly IDictionary<CyFmCell, CyFmBlock> CellPlacements;
            private readonly IDictionary<CyFmBlock, CyFmCell> BlockContents;
            public readonly ICyFmPlacementRules Rules;
            private int m_backTrackCounter;

            private CyFmPlacementData(IDictionary<CyFmCell, IList<CyFmBlock>> cells, ICyFmPlacementRules rules, int backTrackCounter = 0)
            {
                UnplacedCells = cells;
                Rules = rules;
                CellPlacements = new Dictionary<CyFmCell, CyFmBlock>();
                BlockContents = new Dictionary<CyFmBlock, CyFmCell>();
                m_backTrackCounter = backTrackCounter;
            }

            /// <summary>
            /// Gives every design cell of each chip block type its own copy of all chip blocks of
            /// that type, then prunes the candidates the rules reject. Dictionary.Add throws if the
            /// same cell is returned for two block types.
            /// </summary>
            public static CyFmPlacementData CreateStartData(ICyFmBlockProvider chip, CyFmMappedDesign design, ICyFmPlacementRules rules)
            {
                Dictionary<CyFmCell, IList<CyFmBlock>> cells = new Dictionary<CyFmCell, IList<CyFmBlock>>();
                foreach (string blockType in chip.GetBlockTypes())
                {
                    IList<CyFmBlock> blocks = chip.GetBlocks(blockType);
                    IList<CyFmCell> originalCells = design.GetCells(blockType);
                    foreach (CyFmCell cell in originalCells)
                    {
                        cells.Add(cell, new List<CyFmBlock>(blocks));
                    }
                }
                CyFmPlacementData rslt = new CyFmPlacementData(cells, rules);
                rslt.UpdatePlacementAvailability(null);
                return rslt;
            }

            public CyFmCell GetCellAt(CyFmBlock block)
            {
                CyFmCell cell;
                BlockContents.TryGetValue(block, out cell);
                return cell;
            }

            public CyFmBlock GetLocation(CyFmCell cell)
            {
                CyFmBlock block;
                CellPlacements.TryGetValue(cell, out block);
                return block;
            }

            /// <summary>
            /// Checks the rules against this stage first. On success it records the placement,
            /// removes the cell from the unplaced set and prunes the remaining candidate lists. On
            /// failure the stage is left unchanged.
            /// </summary>
            public CyErr Assign(CyFmBlock block, CyFmCell cell)
            {
                CyErr err = Rules.CanPlaceAt(cell, block, this);
                if (err.IsOk)
                {
                    AddPlacement(cell, block);
                    UnplacedCells.Remove(cell);
                    UpdatePlacementAvailability(block);
                }
                return err;
            }

            private void AddPlacement(CyFmCell cell, CyFmBlock block)
            {
                CellPlacements.Add(cell, block);
                BlockContents.Add(block, cell);
            }

            /// <summary>
            /// Removes the newly used block from every unplaced cell's list, then re-runs
            /// CanPlaceAt on each remaining candidate. With null, only that recheck runs. The inner
            /// loop walks backwards so a removal does not skip the next entry.
            /// </summary>
            private void UpdatePlacementAvailability(CyFmBlock block)
            {
                foreach (KeyValuePair<CyFmCell, IList<CyFmBlock>> kvp in UnplacedCells)
                {
                    if (block != null)
                    {
                        kvp.Value.Remove(block);
                    }
                    for (int i = kvp.Value.Count - 1; i >= 0; i--)
                    {
                        CyFmBlock blockLookat = kvp.Value[i];
                        if (Rules.CanPlaceAt(kvp.Key, blockLookat, this).IsNotOk)
                        {
                            kvp.Value.Remove(blockLookat);
                        }
                    }
                }
            }

            public void Backtrack()
            {
                m_backTrackCounter++;
            }
            public void ResetBacktrackCounter()
            {
                m_backTrackCounter = 0;
            }

            public int NextPlacementOption { get { return m_backTrackCounter; } }

            /// <summary>
            /// Copies each candidate list into a new list, so pruning in the clone never changes
            /// this stage, which backtracking relies on. The placements are re-added and the
            /// counter is carried over.
            /// </summary>
            public CyFmPlacementData Clone()
            {
                IDictionary<CyFmCell, IList<CyFmBlock>> cells = CloneDictionary(UnplacedCells);
                CyFmPlacementData rslt = new CyFmPlacementData(cells, Rules, m_backTrackCounter);
                foreach (KeyValuePair<CyFmCell, CyFmBlock> kvp in CellPlacements)
                {
                    rslt.AddPlacement(kvp.Key, kvp.Value);
                }
                return rslt;
            }

            private static Dictionary<Tkey, IList<Tvalue>> CloneDictionary<Tkey, Tvalue>(IDictionary<Tkey, IList<Tvalue>> original)
            {
                Dictionary<Tkey, IList<Tvalue>> ret = new Dictionary<Tkey, IList<Tvalue>>(original.Count);
                foreach (KeyValuePair<Tkey, IList<Tvalue>> entry in original)
                {
                    ret.Add(entry.Key, new List<Tvalue>(entry.Value));
                }
                return ret;
            }
        }
        #endregion

        /// <summary>
        /// Writes the partial placement, then the names of the cells still unplaced; does nothing
        /// without a report file.
        /// </summary>
        private static void PrintFailedPlacementInfo(CyFmPlacementData data, ICyFmBlockProvider chip, CyReportFile rptFile)
        {
            if (rptFile == null)return;
            CyFmFitter.PrintReportFilePlacement(data.CellPlacements, chip, rptFile);

            rptFile.ReportFileStream.WriteLine();
            rptFile.ReportFileStream.WriteLine(@"------ Cells not Placed ------");
            foreach (var unPlacedCell in data.UnplacedCells)
            {
                rptFile.ReportFileStream.WriteLine(unPlacedCell.Key.Name);
            }
            rptFile.ReportFileStream.WriteLine();
            rptFile.ReportFileStream.WriteLine(@"-------------------------------");

        }
    }
}
