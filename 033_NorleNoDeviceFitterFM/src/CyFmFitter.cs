/*
 * Runs the fitter for a device family as one fixed pipeline. It parses the options, opens a report
 * file and then runs these stages in order: elaboration, reload of the design-wide resource
 * models, technology mapping, resource allocation, placement, code generation, datasheet
 * generation and dependency generation. It finishes by writing the pin locations to the fitter
 * data file. Each stage runs only while the shared CyErr is still OK, so the first failure skips
 * every later stage and becomes the return value. Before placement, resources are counted against
 * the chip, and placement directives are collected from three sources: locked pins, the
 * design-wide resources editor, and black-box control files. Earlier sources take precedence when
 * two sources name the same cell.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Directives;
using NorleNo.Device.FitLib.DesignWideResources.Pins;
using NorleNo.Device.FitLib.Models;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitLib.Tools.Placer;
using NorleNo.Device.FitterFM.DesignWideResources.Chip;

namespace NorleNo.Device.FitterFM
{
    internal class CyFmFitter: CyFitter
    {
        /// <summary>
        /// Returns CyErr.Ok only when every stage succeeds. Otherwise it returns the first error
        /// met; the report file is still closed by the using block.
        /// </summary>
        public static CyErr Run(IList<string> args, TimeSpan loadTime)
        {
            CyFitterOptions options;
            // An option parse failure returns at once, before any report file or fitter data file
            // is touched.
            if (!CyFitterOptions.Create(Console.Out, args, out options))
            {
                return new CyErr("Error parsing options");
            }

            // Setup the report file
            CyErr checkError;
            IEnumerable<string> additionalElabDeps = new string[0];
            ICollection<string> usedResourceTypes = null;
            CyErr ret = CyErr.Ok;
            ICyDcDevice device = null;
            // The data file is removed up front because pins are written to it only after every
            // stage succeeds. A failed run therefore cannot leave stale pin data from an earlier
            // run.
            if (File.Exists(options.FitterDataFile))
            {
                File.Delete(options.FitterDataFile);
            }

            using (CyReportFile rptFile = new CyReportFile(options.ReportFile))
            {
                // If reporting fails to start, checkError is already not OK, so every stage below
                // is skipped and that error is returned.
                checkError = rptFile.StartReporting(false);
                CyPrintStyle printStyle = new CyPrintStyle();

                if (checkError.IsOk)
                {
                    CyFitter.PrintTime(rptFile, loadTime, "Loading plugins");
                }

                // The full argument list is echoed into the report whether or not reporting
                // started cleanly.
                rptFile.ReportFileStream.Write("cyfmfitter arguments:");
                foreach (string arg in options.AllArguments)
                {
                    rptFile.ReportFileStream.Write(" {0}", arg);
                }
                rptFile.ReportFileStream.WriteLine();

                CyHdlOptions hdlOpts = null;
                CyFmChip chip = null;

                // Construct Chip
                if (options.ProcessProject())
                {
                    // HDL options, the selected device and the chip built from the project's DWR
                    // manager are all shared by the later stages. Those stages must not run if
                    // project processing failed.
                    hdlOpts = CreateHdlOptions(options);
                    device = options.SelectedDevice;
                    chip = CyFmChip.Create(device, options.TopProject.DWRMgr);
                }
                else
                {
                    checkError = new CyErr("Error parsing options");
                }

                CyRsltOrErr<CyFullDesign> elabRslt = null;
                CyRsltOrErr<CyFmMappedDesign> mapRslt = null;
                CyRsltOrErr<Tuple<CyBacktrackingPlacementInput, List<string>>> rscRslt = null;
                CyRsltOrErr<CyPlacementData> finalPlacement = null;
                CyPathDictionary<CyBuildItem> buildItems = null;
                CyReferencePathDict referenceItems = null;

                if (checkError.IsOk)
                {
                    Console.WriteLine(CyFitterFrontEnd.PHASE_ELABORATION.Name);
                    // Time wraps each stage so its duration is printed to the report right after
                    // it returns.
                    elabRslt = Time(rptFile, "Elaboration", () => CyHdlGenerator.ElaborateDesign(hdlOpts));
                    checkError = elabRslt.Error;
                }

                if (checkError.IsOk)
                {
                    // The project's design-wide resource models read the design the build elaborated: the placement
                    // takes the pins the user locked from the pin model.
                    foreach (CyResourceModel model in options.TopProject.DWRMgr.AllModels.OfType<CyResourceModel>())
                    {
                        model.ReloadDesign(elabRslt.Value);
                    }
                }

                if (checkError.IsOk)
                {
                    Console.WriteLine(CyFitterFrontEnd.PHASE_TECH_MAPPING.Name);

                    // Mapping works on the flattened design from elaboration, so it depends on
                    // elabRslt being OK.
                    mapRslt = Time(rptFile, "Mapping", () => CyFmMapper.Map(device, elabRslt.Value.FlatDesign));
                    checkError = mapRslt.Error;
                }

                if (checkError.IsOk)
                {
                    // Item1 of the result is the placer input; Item2 is the list of driver group
                    // names collected while counting resources.
                    rscRslt = Time(rptFile, "Allocation", () => VerifyResourceAllocation(device, elabRslt.Value.FlatDesign, mapRslt.Value, chip, options.TopProject.DWRMgr, options.FitterDataFile, rptFile));
                    checkError = rscRslt.Error;
                }

                if (checkError.IsOk)
                {
                    Console.WriteLine(CyFitterFrontEnd.PHASE_DIGITAL_PLACEMENT.Name);
                    // Placement uses the constraints and rules built during allocation and writes
                    // its log into the report stream.
                    finalPlacement = Time(rptFile, "Placement", () => Place(rscRslt.Value.Item1, rptFile.ReportFileStream));
                    checkError = finalPlacement.Error;
                }


                if (checkError.IsOk)
                {
                    // The driver group names from allocation tell code generation which resource
                    // types the design uses.
                    usedResourceTypes = rscRslt.Value.Item2;
                    Console.WriteLine(CyFitterFrontEnd.PHASE_API_GENERATION.Name);
                    // Code generation fills buildItems, referenceItems and additionalElabDeps.
                    // Dependency generation below needs all three, which is why it runs after this
                    // stage.
                    checkError = Time(rptFile, "Code Generation",
                                () => CyFmCodeGen.Generate(elabRslt.Value, ConvertPlacerResults(finalPlacement), options, chip, rptFile, usedResourceTypes, out buildItems, out referenceItems, out additionalElabDeps));
                }

                if (checkError.IsOk)
                {
                    checkError = Time(rptFile, "Datasheet Generation", () => CyDatasheetGen.GenerateDatasheetInfo(elabRslt.Value, options));
                }

                if (checkError.IsOk)
                {
                    Console.WriteLine(CyFitterFrontEnd.PHASE_DEP_GENERATION.Name);
                    checkError = Time(rptFile, "Dependency Generation",
                                () =>
                                    {
                                        // Elaboration dependencies combine the HDL options, the
                                        // elaborated design, the DWR manager and the extra
                                        // dependencies reported by code generation.
                                        var elabDeps = CyHdlGenerator.GetElabDeps(hdlOpts, elabRslt.Value,
                                                                                 options.TopProject.DWRMgr,
                                                                                 additionalElabDeps);
                                        return
                                            CyFitter.InvokeDepGen(options, elabDeps,
                                                             buildItems, referenceItems);
                                    });
                }

                if (checkError.IsOk)
                {
                    // Only GPIO placements are written, keyed by instance GUID path (see
                    // GetPinResults).
                    CyFitFile.WritePins(options.FitterDataFile, GetPinResults(finalPlacement.Value.CellPlacements, elabRslt.Value.FlatDesign, chip));
                }

                rptFile.StopReporting();
                ret = checkError;
            }
            return ret;
        }

        /// <summary>
        /// Narrows the placer's generic cell-to-block map to the fitter's concrete CyFmCell and
        /// CyFmBlock types. An incoming error is passed through unchanged.
        /// </summary>
        internal static CyRsltOrErr<IDictionary<CyFmCell, CyFmBlock>> ConvertPlacerResults(CyRsltOrErr<CyPlacementData> dict)
        {
            if (dict.IsNotOk)
            {
                return new CyRsltOrErr<IDictionary<CyFmCell, CyFmBlock>>(dict.Error);
            }

            CyRsltOrErr<IDictionary<CyFmCell, CyFmBlock>> ret;
            try
            {
                var finalDict = new Dictionary<CyFmCell, CyFmBlock>();
                foreach (var pair in dict.Value.CellPlacements)
                {
                    // A key or value of another type makes the cast throw; that exception is
                    // caught below and returned as an error result instead of escaping.
                    finalDict.Add((CyFmCell) pair.Key, (CyFmBlock) pair.Value);
                }
                ret = new CyRsltOrErr<IDictionary<CyFmCell, CyFmBlock>>(finalDict);
            }
            catch (Exception e)
            {
                ret = new CyRsltOrErr<IDictionary<CyFmCell, CyFmBlock>>(e);
            }

            return ret;
        }

        /// <summary>
        /// Counts the resources the mapped design needs and records them in the fitter data file
        /// and the report, then builds the placer input. Overuse is checked only after usage has
        /// been written, so the file and report still show the counts when the result is an error.
        /// </summary>
        internal static CyRsltOrErr<Tuple<CyBacktrackingPlacementInput, List<string>>> VerifyResourceAllocation(ICyDcDevice device, CyFlatDesign flatDesign, CyFmMappedDesign mappedDesign, CyFmChip chip, CyDWRMgr dwrmgr, string fitFile, CyReportFile rptFile)
        {
            List<string> driversNames;
            string overusedResource;
            CyDictionary<string, uint> resources;
            CalculateResourceUsage(device, mappedDesign, chip, out driversNames, out overusedResource, out resources);

            // Resource counts go to the fitter data file even when a resource is overused.
            CyErr checkError = CyFmFitFile.WriteResourceUsage(fitFile, resources);

            IEnumerable<KeyValuePair<string, object>> userConstraints = null;
            CyFmPlacementRules placementRules = null;

            if (checkError.IsOk)
            {
                // Print the hardware resource usage section of the report file
                PrintReportFileResourceUsage(resources, device, rptFile);

                // Rules and constraints are built only when the usage write succeeded; if it
                // failed, the error return below is reached before they are used.
                placementRules = new CyFmPlacementRules(chip);
                userConstraints = GetPlacementDirectives(mappedDesign, chip, flatDesign, dwrmgr);
            }

            // Overuse takes priority over a write error. The message names only the last overused
            // type found; each overused type was already reported by CalculateResourceUsage.
            if (!string.IsNullOrEmpty(overusedResource))
            {
                checkError = new CyErr(valreza.CyFmFitter_ResourceOverused, overusedResource);
                return new CyRsltOrErr<Tuple<CyBacktrackingPlacementInput, List<string>>>(checkError);
            }

            if (checkError.IsNotOk)
            {
                return new CyRsltOrErr<Tuple<CyBacktrackingPlacementInput, List<string>>>(checkError);
            }

            var placementInput = new CyBacktrackingPlacementInput(placementRules, chip, mappedDesign, userConstraints);
            return new CyRsltOrErr<Tuple<CyBacktrackingPlacementInput, List<string>>>(new Tuple<CyBacktrackingPlacementInput, List<string>>(placementInput, driversNames));
        }

        /// <summary>
        /// Calls the backtracking placer with the fixed value 30000 and the verbose flag, and
        /// reports a failure through the fitter message manager. The result is returned either way.
        /// </summary>
        internal static CyRsltOrErr<CyPlacementData> Place(ICyPlacerInputData inputData, TextWriter rptFile, bool verboseLogging = false)
        {
            var rslt = CyBacktrackingPlacer.Place(inputData, rptFile, 30000, verboseLogging);
            if (rslt.IsNotOk)
            {
                fit.PlacerFailed(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, rslt.Error.Message);
            }

            return rslt;
        }

        /// <summary>
        /// Builds a map of resource type to needed count, the name of an overused type (empty when
        /// none), and the distinct driver group names of cells whose block type is counted.
        /// </summary>
        private static void CalculateResourceUsage(ICyDcDevice device, CyFmMappedDesign mappedDesign,
            CyFmChip chip, out List<string> driversNames, out string overusedResource,
            out CyDictionary<string, uint> resources)
        {
            driversNames = new List<string>();
            overusedResource = string.Empty;
            resources = new CyDictionary<string, uint>();

            // FFBInstMap gives, for each resource type, the set of instance numbers the chip has;
            // the set size is the available count.
            foreach (KeyValuePair<string, SortedSet<int>> kvp in chip.FFBInstMap)
            {
                string resourceType = kvp.Key;

                var resourceTypeCount = kvp.Value.Count;
                var neededCount = (uint) mappedDesign.GetCells(resourceType).Count;
                if (resourceType == "fm_gpio")
                {
                    // Reserved IO is counted as used GPIO. Example: 10 GPIO instances, 8 GPIO
                    // cells and 3 reserved gives 11 needed, which is more than 10, so fm_gpio is
                    // reported as overused.
                    neededCount += chip.ReservedIOCount;
                }

                resources.Add(resourceType, neededCount);

                // Each overused type raises its own message. overusedResource is overwritten each
                // time, so it ends up holding the last type found.
                if (neededCount > resourceTypeCount)
                {
                    overusedResource = resourceType;
                    fmf.ResourceOverUseError(CyApp.GetCurrentApp().MessageManager,
                        CyApp.GetCurrentApp().ExecutableName, (int) neededCount, resourceTypeCount,
                        resourceType);
                }
            }

            // Device resource counts fill in types the chip map does not cover; a type that is
            // already counted keeps its chip-based entry.
            foreach (var kvp in device.DeviceParams.FmData.ResourceCounts)
            {
                if (resources.ContainsKey(kvp.Key))
                {
                    continue;
                }
                var resourceType = kvp.Key;
                var resourceTypeCount = kvp.Value;
                var neededCount = (uint) mappedDesign.GetCells(resourceType).Count;
                resources.Add(resourceType, neededCount);
                if (neededCount > resourceTypeCount)
                {
                    overusedResource = resourceType;
                    fmf.ResourceOverUseError(CyApp.GetCurrentApp().MessageManager,
                        CyApp.GetCurrentApp().ExecutableName, (int) neededCount, (int) resourceTypeCount,
                        resourceType);
                }
            }

            // A cell whose block type appears in neither source raises a not-present message once
            // per such cell, each time with that type's full cell count. Its driver group is not
            // recorded.
            foreach (var cell in mappedDesign.GetCells())
            {
                if (!resources.ContainsKey(cell.BlockType))
                {
                    fmf.ResourceNotPresent(CyApp.GetCurrentApp().MessageManager,
                        CyApp.GetCurrentApp().ExecutableName,
                        mappedDesign.GetCells(cell.BlockType).Count, cell.BlockType);
                }
                else if (!driversNames.Contains(cell.PdscGroup))
                {
                    // Group names are kept once each, in the order their first cell is seen.
                    driversNames.Add(cell.PdscGroup);
                }
            }
        }

        /// <summary>
        /// Merges directives in a fixed precedence: locked pins first, then DWR editor directives,
        /// then control file directives. A later source cannot override a cell already placed by an
        /// earlier one; it only gets a duplicate warning.
        /// </summary>
        private static IEnumerable<KeyValuePair<string, object>> GetPlacementDirectives(
            CyFmMappedDesign mappedDesign, CyFmChip chip, CyFlatDesign flatDesign, CyDWRMgr dwrMgr)
        {
            CyStsMsgMgr msgMgr = DsFitMsgMgr;

            // pin directives from PinModel
            IDictionary<string, CyFmBlockLocation> pinDirectives = GetPinPlacementDirectives(mappedDesign, chip, flatDesign, dwrMgr);

            // from placement directives set in Design Wide Resources Editor
            IDictionary<string, CyFmBlockLocation> dwrDirectives = GetDWRDirectives(mappedDesign, chip, msgMgr, dwrMgr);
            MergeDirectives(pinDirectives, dwrDirectives, msgMgr);

            // from directives in .v and control files
            IDictionary<string, CyFmBlockLocation> controlFileDirectives = GetControlFileDirectives(mappedDesign,
                chip, msgMgr, flatDesign);
            MergeDirectives(pinDirectives, controlFileDirectives, msgMgr);

            // Locations are boxed as object because the placer input takes untyped constraint
            // values.
            return pinDirectives.Select(kvp => new KeyValuePair<string, object>(kvp.Key, kvp.Value));
        }

        /// <summary>
        /// Turns each locked pin assignment into a directive. The flattened instance of the segment
        /// is found, then its mapped cell, and the cell is pinned to the chip instance of the first
        /// assigned pad.
        /// </summary>
        private static IDictionary<string, CyFmBlockLocation> GetPinPlacementDirectives(CyFmMappedDesign mappedDesign, CyFmChip chip, CyFlatDesign flatDesign, CyDWRMgr dwrMgr)
        {
            Dictionary<string, CyFmBlockLocation> dict = new Dictionary<string, CyFmBlockLocation>();

            // pin directives from PinModel
            CyPinModel dwrModel = dwrMgr.GetResourceModel<CyPinModel>(CyResourceType.Pins);
            foreach (CyContiguousLogicalSegment segment in dwrModel.ContiguousLogicalSegments)
            {
                // Unlocked pin assignments are left for the placer to choose.
                if (!segment.AssignmentIsLocked)
                {
                    continue;
                }
                CyPad pad = segment.Assignment.Pads [0];
                if (pad != null)
                {
                    // The key is the mapped cell's name and the block type is taken from that
                    // cell. Dictionary.Add throws if two locked segments resolve to the same cell.
                    dict.Add(mappedDesign.GetCell(flatDesign.GetInstByElabInst(segment.Inst).Name).Name,
                             new CyFmBlockLocation(mappedDesign.GetCell(flatDesign.GetInstByElabInst(segment.Inst).Name).BlockType,
                                                    chip.GetInstance(pad)));
                }
            }

            return dict;
        }

        /// <summary>
        /// Reads the continuous placement directives from the DWR model. Bad entries are reported
        /// as non-retracting notices and skipped, so one bad directive does not stop the others.
        /// </summary>
        internal static IDictionary<string, CyFmBlockLocation> GetDWRDirectives(CyFmMappedDesign mappedDesign, CyFmChip chip, CyStsMsgMgr msgMgr, CyDWRMgr dwrMgr)
        {
            IDictionary<string, CyFmBlockLocation> dict = new Dictionary<string, CyFmBlockLocation>();

            string directiveGeneratorName = CyApp.Current.ExecutableName;

            CyPlaceDirModel dwrModel = dwrMgr.GetResourceModel<CyPlaceDirModel>(CyResourceType.ContinuousPlacementDirectives);
            var stsMsgErrors = new CyStsMsgNonRetractingNoticeSet(msgMgr);
            foreach (CyPlaceDirective directive in dwrModel.Directives)
            {
                var docLocation = dwrModel.CreateDocLoc();
                // Only Normal directives are supported; any other type is reported as invalid.
                if (directive.Type == CyPlaceDirectiveType.Normal)
                {
                    var placementDirective = CreateDirectiveDict(directive.Name, directive.Value, mappedDesign, chip);
                    if (placementDirective.IsOk)
                    {
                        // When two directives resolve to the same cell, the first one read wins
                        // and the later one is dropped without a message.
                        if (!dict.ContainsKey(placementDirective.Value.Key))
                        {
                            dict.Add(placementDirective.Value);
                        }
                    }
                    else
                    {
                        fit.PlacerDirectiveError(stsMsgErrors, null, null, docLocation, directiveGeneratorName, directive.Name, placementDirective.Error.Message);
                    }
                }
                else
                {
                    fit.PlacerDirectiveError(stsMsgErrors, null, null, docLocation, directiveGeneratorName, directive.Name,
                        string.Format(valreza.CyFmPlacmentDirective_InvalidDirectiveType,
                        directive.Name));
                }
            }

            return dict;
        }

        /// <summary>
        /// Collects control file directives from the top design's component master and from the
        /// master of each instance in ElabRoot.Insts. Every master is resolved with the root's
        /// component selector.
        /// </summary>
        private static IDictionary<string, CyFmBlockLocation> GetControlFileDirectives(CyFmMappedDesign mappedDesign, CyFmChip chip, CyStsMsgMgr msgMgr, CyFlatDesign flatDesign)
        {
            var directives = new Dictionary<string, CyFmBlockLocation>();

            string topDesignName = flatDesign.ElabRoot.CompName;
            CyComponentMaster topMaster = flatDesign.ElabRoot.Project.Library.GetComponentMaster(topDesignName, flatDesign.ElabRoot.ComponentSelector);

            AddControlDirective(directives, mappedDesign, chip, msgMgr, topMaster);

            // add placement constraints for sub instances
            foreach (CyInst inst in flatDesign.ElabRoot.Insts)
            {
                string designName = inst.ComponentName;
                CyComponentMaster componentMaster = flatDesign.ElabRoot.Project.Library.GetComponentMaster(designName, flatDesign.ElabRoot.ComponentSelector);
                AddControlDirective(directives, mappedDesign, chip, msgMgr, componentMaster);
            }

            return directives;
        }

        /// <summary>
        /// Reads directives only from a master that has a black-box representation. The file named
        /// by that representation is read line by line, and problems are reported against that
        /// file's location.
        /// </summary>
        private static void AddControlDirective(IDictionary<string, CyFmBlockLocation> directives, CyFmMappedDesign mappedDesign, CyFmChip chip, CyStsMsgMgr msgMgr, CyComponentMaster master)
        {
            if (master.HasRepresentation(CyComponentRepTypeEnums.BlackBox))
            {
                string path = master.GetFileName(CyComponentRepTypeEnums.BlackBox);
                // add report doc location
                var docLocation = new CyDocLoc[] {new CyDocLoc(path)};

                var stsMsgErrors = new CyStsMsgNonRetractingNoticeSet(msgMgr);

                string directiveGeneratorName = CyApp.Current.ExecutableName;
                // An empty path skips the file read, so no directives come from this master.
                if (!string.IsNullOrEmpty(path))
                {
                    string[] controlFileLines = File.ReadAllLines(path);
                    foreach (var line in controlFileLines)
                    {
                        if (string.IsNullOrEmpty(line))
                        {
                            continue;
                        }

                        bool isIo = false;
                        var parsedDirective = ParseControlDirective(line);
                        // we want to add both placement_force and port_locations, fift will check for port_force location issues
                        if (parsedDirective.IsOk)
                        {
                            // The || short-circuits: isIo becomes true only when the kind is not
                            // placement_force but is port_location. That sends the location
                            // through the port and pin parsing path.
                            if (parsedDirective.Value.Item1 == "placement_force" || (isIo = parsedDirective.Value.Item1 == "port_location"))
                            {
                                var directive = CreateDirectiveDict(parsedDirective.Value.Item2, parsedDirective.Value.Item3, mappedDesign, chip, isIo);
                                if (directive.IsOk)
                                {
                                    // The first directive for a cell across all control files is
                                    // kept; later ones for the same cell are dropped without a
                                    // message.
                                    if (!directives.ContainsKey(directive.Value.Key))
                                    {
                                        directives.Add(directive.Value);
                                    }
                                }
                                else
                                {
                                    fit.PlacerDirectiveError(stsMsgErrors, null, null, docLocation, directiveGeneratorName, parsedDirective.Value.Item2, directive.Error.Message);
                                }
                            }
                            else
                            {
                                // Lines that parse but name any other directive kind are reported
                                // as an invalid directive type.
                                fit.PlacerDirectiveError(stsMsgErrors, null, null, docLocation, directiveGeneratorName, parsedDirective.Value.Item2,
                                    string.Format(valreza.CyFmPlacmentDirective_InvalidDirectiveType, parsedDirective.Value.Item1));
                            }
                        }
                        else
                        {
                            fit.PlacerDirectiveError(stsMsgErrors, null, null, docLocation, directiveGeneratorName, string.Empty, parsedDirective.Error.Message);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resolves an instance name to a mapped cell and a location string to a block. It succeeds
        /// only when both exist, and the result is keyed by the cell's own name. Two spellings that
        /// find the same cell therefore collide in the callers' duplicate checks.
        /// </summary>
        private static CyRsltOrErr<KeyValuePair<string, CyFmBlockLocation>> CreateDirectiveDict(string instName, string placement, CyFmMappedDesign mappedDesign, CyFmChip chip, bool isIo = false)
        {
            // Backslashes are trimmed from both ends only; interior backslashes are kept.
            string fixedInstName = instName.Trim(new[] {'\\'});

            // Lookup by partial fitter name is tried first; the exact cell name is the fallback.
            CyFmCell cell = mappedDesign.GetCellByPartialFitterName(fixedInstName) ?? mappedDesign.GetCell(fixedInstName);
            if (cell != null)
            {
                var block = ParseBlockLocation(placement, chip, isIo);
                // A location that parses is still rejected unless the chip has a block of that
                // type and instance.
                if (block.IsOk && chip.GetBlock(block.Value.Item1, block.Value.Item2) != null)
                {
                    return new CyRsltOrErr<KeyValuePair<string, CyFmBlockLocation>>(new KeyValuePair<string, CyFmBlockLocation>(cell.Name, new CyFmBlockLocation(block.Value.Item1, block.Value.Item2)));
                }
                return block.IsNotOk ?
                    new CyRsltOrErr<KeyValuePair<string, CyFmBlockLocation>>(block.Error):
                    new CyRsltOrErr<KeyValuePair<string, CyFmBlockLocation>>(new CyErr(string.Format(
                        valreza.CyFmPlacmentDirective_InvalidBlock, block.Value.Item1, block.Value.Item2, instName)));
            }
            return new CyRsltOrErr<KeyValuePair<string, CyFmBlockLocation>>(new CyErr(string.Format(cyfitlib.PlacementRules_CellNotFound, instName)));
        }

        /// <summary>
        /// Returns the FM block name and instance
        /// </summary>
        private static CyRsltOrErr<Tuple<string, int>> ParseBlockLocation(string directive, CyFmChip chip, bool isIo)
        {
            // The text inside the first pair of parentheses becomes elements[1], and its first two
            // comma-separated fields are used. Example: "x(blk,2)" yields the block name "blk" and
            // instance 2.
            string[] elements = directive.Trim().Split(new[] { '(', ')' });
            if (elements.Length >= 2)
            {
                string[] locElems = elements[1].Split(new[] {','});
                if (locElems.Length >= 2)
                {
                    if (isIo)
                    {
                        int port, portPin;
                        // For IO, both fields are parsed as hexadecimal with no sign or
                        // surrounding spaces allowed. Example: "(A,1)" gives port 10, pin 1, which
                        // the chip maps to a GPIO instance number.
                        if (!int.TryParse(locElems[0], NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out port)
                            || !int.TryParse(locElems[1], NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out portPin))
                        {
                            return new CyRsltOrErr<Tuple<string, int>>(new CyErr("Error parsing the directive"));
                        }
                        return new CyRsltOrErr<Tuple<string, int>>(new Tuple<string, int>("fm_gpio", chip.GetInstance(port, portPin)));
                    }
                    else
                    {
                        int inst;
                        // For non-IO, the instance is read as a decimal integer with the current
                        // culture's default number style, and the block name is used as written.
                        if (!int.TryParse(locElems[1], out inst))
                        {
                            return new CyRsltOrErr<Tuple<string, int>>(new CyErr("Error parsing the directive"));
                        }
                        return new CyRsltOrErr<Tuple<string, int>>(new Tuple<string, int>(locElems[0], inst));
                    }
                }

            }

            // Text without parentheses, or with fewer than two comma-separated fields inside them,
            // gets the incorrect-format error.
            return new CyRsltOrErr<Tuple<string, int>>(new CyErr(string.Format(valreza.CyFmPlacmentDirective_IncorrectFormat, directive)));
        }

        private static CyRsltOrErr<Tuple<string, string, string>> ParseControlDirective(string directive)
        {
            // Attribute directive example:
            // attribute placement_force of "\PinTest:ioPort2(1)\:pin_3/io" is "P3[2]";
            string[] directiveElems = directive.Split(new[] { ' ' });
            // placement_force directive
            string[] placement = directive.Split(new[] { '"' });
            // A line needs at least four space-separated tokens and at least one quote mark;
            // anything shorter is an incorrect-format error.
            if (directiveElems.Length >= 4 && placement.Length >= 2)
            {
                return new CyRsltOrErr<Tuple<string, string, string>>(Tuple.Create(directiveElems[1], directiveElems[3], placement[1]));
            }

            return new CyRsltOrErr<Tuple<string, string, string>>(new CyErr(string.Format(valreza.CyFmPlacmentDirective_IncorrectFormat, directive)));
        }

        /// <summary>
        /// Adds to pinDirectives every entry of otherDirectives whose cell has no directive yet,
        /// and warns for the rest. An empty otherDirectives changes nothing and creates no notice
        /// set.
        /// </summary>
        private static void MergeDirectives(IDictionary<string, CyFmBlockLocation> pinDirectives, IDictionary<string, CyFmBlockLocation> otherDirectives, CyStsMsgMgr msgMgr)
        {
            if (otherDirectives.Count > 0)
            {
                IEnumerable<CyDocLoc> docLocation= new CyDocLoc[]{};
                var stsMsgErrors = new CyStsMsgNonRetractingNoticeSet(msgMgr);
                // The key check runs against a snapshot taken before any entries are added, so the
                // warnings reflect only directives from earlier sources.
                var inuseDict = pinDirectives.ToDictionary(k => k.Key, v => v.Value);
                string directiveGeneratorName = CyApp.Current.ExecutableName;
                foreach (var directive in otherDirectives)
                {
                    if (!inuseDict.ContainsKey(directive.Key))
                    {
                        pinDirectives.Add(directive);
                    }
                    else
                    {
                        fit.PlacerDirectiveWarning(stsMsgErrors, null, null, docLocation, directiveGeneratorName,
                                directive.Key,
                                string.Format(valreza.CyFmPlacmentDirective_DuplicateDirective, directive.Key));
                    }
                }
            }
        }

        /// <summary>
        /// Builds the pin result map: instance GUID path to a map of pin name to (port, pin). Only
        /// cells placed on fm_gpio blocks are included.
        /// </summary>
        private static CyDictionary<string, CyDictionary<string, CyPair<int, int>>> GetPinResults(IDictionary<ICyBacktrackingPlacerCell, ICyBacktrackingBlock> placementOutput, CyFlatDesign design, CyFmChip chip)
        {
            var dict = new CyDictionary<string, CyDictionary<string, CyPair<int, int>>>();
            foreach (var pair in placementOutput)
            {
                if (pair.Key.BlockType == "fm_gpio")
                {
                    var inst = design.GetInstByName(pair.Key.Name);
                    var nameAndPortLoc = new CyDictionary<string, CyPair<int, int>>();
                    // FM Pin has no name, always added with 0 as key in tdp
                    var pad = chip.GetPad((pair.Value as CyFmBlock).Instance);
                    nameAndPortLoc.Add("0", new CyPair<int, int>(pad.Port, pad.PortPin));
                    // Add throws if two placed GPIO cells share the same GUID path.
                    dict.Add(inst.ElabInst.InstGuidPath, nameAndPortLoc);
                }
            }
            return dict;
        }

        /// <summary>
        /// Runs the action and then prints its elapsed time under the label. If the action throws,
        /// no time is printed and the exception propagates.
        /// </summary>
        private static T Time<T>(CyReportFile rptFile, string label, Func<T> action)
        {
            var timer = Stopwatch.StartNew();
            var result = action.Invoke();
            timer.Stop();
            CyFitter.PrintTime(rptFile, timer.Elapsed, label);
            return result;
        }

        private static void PrintReportFileResourceUsage(CyDictionary<string, uint> resources, ICyDcDevice device, CyReportFile rpt)
        {
            // With no report file, nothing is printed.
            if (rpt != null)
            {
                CyPrintStyle printStyle = new CyPrintStyle();
                // The chip model turns the raw per-type counts into a usage summary for the
                // device, which is printed under the technology mapping header.
                CyHardwareResourceUsage usage = CyFmChipModel.CalculateHardwareResourceUsage(resources, device);
                CyPrintStyle.PrintHeader(rpt.ReportFileStream, printStyle, "Technology mapping summary");
                CyFitter.PrintTallies(rpt.ReportFileStream, printStyle, usage.Usage);
                rpt.ReportFileStream.WriteLine();
            }
        }
    }
}
