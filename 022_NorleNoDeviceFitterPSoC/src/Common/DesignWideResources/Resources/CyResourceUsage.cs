/*
 * Builds the rows of a resource-usage report for a mapped design by counting used hardware
 * components, comparing each count with the device's capacity, and adding memory rows for flash,
 * EEPROM and SRAM. CalculateTotalResourceUsage runs the hardware pass first, then passes that
 * pass's mapped-data flag to the memory pass, and joins the two lists. The hardware pass walks
 * each component definition once and sends it to one of several paths. Some kinds are skipped; DAC
 * rows are grouped under one summary; CapSense rows are split into IDAC and comparator rows;
 * interrupt rows are counted per processor; UDB cell tallies are gathered into a single UDB entry
 * at the end. GetMax, GetFriendlyName and GetCategory supply the capacity, label and category for
 * each row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.Models;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Resources.Model;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.Resources
{
    internal static class CyResourceUsage
    {
        /// <summary>
        /// The result lists the hardware rows first, already sorted by category, followed by the
        /// memory rows in flash, EEPROM, SRAM order.
        /// </summary>
        internal static List<CyUsedResourceData> CalculateTotalResourceUsage(CyPkDesignMapped mapped, LanlaToProjectPSoCExe exeProj)
        {
            CyHardwareResourceUsage hardwareUsage = CalculateHardwareResourceUsage(mapped);

            // Memory sizes are read from build output only when the hardware pass reports mapped
            // data; otherwise the flash and SRAM rows show zero usage.
            List<CyUsedResourceData> memoryUsage = CalculateMemoryUsage(exeProj, hardwareUsage.HasMappedData);

            // The list is created with its final size so the two AddRange calls fill it without
            // growing it.
            List<CyUsedResourceData> list = new List<CyUsedResourceData>(hardwareUsage.Usage.Count + memoryUsage.Count);
            list.AddRange(hardwareUsage.Usage);
            list.AddRange(memoryUsage);

            return list;
        }

        /// <summary>
        /// Returns the category-sorted hardware rows, together with a flag taken from
        /// CyPkDesignMappedEmpty.IsEmpty on the same design.
        /// </summary>
        internal static CyHardwareResourceUsage CalculateHardwareResourceUsage(CyPkDesignMapped mapped)
        {
            List<CyUsedResourceData> data = new List<CyUsedResourceData>();

            // With no mapped design the row list stays empty, and only the flag from IsEmpty is
            // computed.
            if (mapped == null)
            {
                return new CyHardwareResourceUsage(!CyPkDesignMappedEmpty.IsEmpty(mapped), data);
            }

            // These three values are read once and used by every branch of the loop below.
            CyPkChipParams @params = mapped.Chip.Params;
            CyCompMgr compMgr = mapped.CompMgr;
            ICyDcDevice dev = mapped.Chip.DeviceNode;

            // Without a clock cell the used count is 0, so a clock row then appears only if the
            // chip parameters give a nonzero clock count.
            AddIfRelevant(data, "Digital Clocks", CyUsedResourceCategory.IO,
                (mapped.ClkCell != null) ? mapped.ClkCell.NumDigitalDividersUsed(@params) : 0,
                @params.NumDigitalClocks, CyStaleFactor.Normal);

            AddIfRelevant(data, "Analog Clocks", CyUsedResourceCategory.IO,
                (mapped.ClkCell != null) ? mapped.ClkCell.NumAnalogDividersUsed(@params) : 0,
                @params.NumAnalogClocks, CyStaleFactor.Normal);

            // DAC-type rows are gathered here rather than in data so that they can be shown as one
            // summary entry after the loop.
            List<CyUsedResourceData> dacList = new List<CyUsedResourceData>();
            // These UDB tallies are assigned, not added to, inside the loop, and they are passed
            // to GetUdbResouceUsage after it.
            int numDPCellsUsed = 0;
            int numMCCellsUsed = 0;
            int statusUsedCnt = 0;
            int statusIUsedCnt = 0;
            int syncUsedCnt = 0;
            int ctrlRegUsedCnt = 0;
            int count7UsedCnt = 0;
            // Each component definition produces at most one kind of output, chosen by an exact,
            // case-sensitive match on its name.
            foreach (CyCompDef compDef in mapped.CompDefMgr)
            {
                string cyCompDefName = compDef.Name;
                // compTally is the number of placed components of this definition, taken from the
                // component manager.
                int compTally = compMgr.GetCompTallyFor(compDef);
                CyPkFFBCompDef pkFFBCompDef = compDef as CyPkFFBCompDef;
                // A definition is dropped only when all three hold: nothing uses it, it is a
                // fixed-function-block definition, and the chip reports it as invalid for its
                // architecture. Unused definitions that are valid for the chip still get a row
                // when they have capacity.
                if (!(compTally == 0 && pkFFBCompDef != null && !mapped.Chip.IsValidFFBCompForArch(pkFFBCompDef)))
                {
                    switch (cyCompDefName)
                    {
                        case "p4rsbcell":
                        case "decimatorcell":
                        case "emifcell":
                        case "statuspicell":
                        case "controlpocell":
                        case "carrycell":
                        case "statusc7cell":
                        case "udbclockencell":
                        case "p4sarmuxcell":
                        case "mxs40_sarmux":
                        case "clockctrlcell":
                        case "logicalport":
                        case "siorefcell":
                        case "connectorcell":
                        case "amuxcell":
                        case "vrefcell":
                        case "clockblockcell":
                        case "m0s8clockblockcell":
                        case "m0s8clockgenblockcell":
                        case "boostcell":
                        case "cachecell":
                        case "spccell":
                        case "pmcell":
                        case "lvdcell":
                        case "tfaultcell":
                        case "capsensecell":
                        case "m0s8srsscell":
                        case "m0s8cpusscell":
                        case "m0s8iosscell":
                        case "m0s8tsscell":
                        case "p4lpcompblockcell":
                        case "p4passblockcell":
                        case "p4wcocell":
                        case "p4excocell":
                        case "analognoconnectcell":
                        case "analoglocationcell":
                        case "terminalreservecell":
                        case "stayawakecell":
                        case "ssccell":
                        case "annotationuniversalcell":
                        case "annotationnoconnectcell":
                        case "p4lnfecell":
                        case "armcell":
                        case "Clock":
                        case "CLK_GEN":
                        case "SRSS":
                        case "CPUSS":
                        case "IOSS":
                        case "PASSBLOCK":
                        case "LPCOMPBLOCK":
                            // Skip these FFB cell.
                            break;
                        // These four DAC kinds go into dacList, which becomes a single summary
                        // entry after the loop.
                        case "vidaccell":
                        case "p4csidac8cell":
                        case "p4csidac7cell":
                        case "p4csidacV2cell":
                            AddIfRelevant(dacList, GetFriendlyName(compDef), GetCategory(compDef), compTally, GetMax(mapped, cyCompDefName), CyStaleFactor.Normal);
                            break;
                        case "iocell":
                        {   
                            // The iocell definition is looked up again by name, and its label and
                            // category are used for the I/O row.
                            CyCompDef iocellCompDef = mapped.CompDefMgr.Locate("iocell");
                            // Burned pins are added to the placed I/O count, so they count as used
                            // even when no component is placed on them.
                            AddIfRelevant(data, GetFriendlyName(iocellCompDef), GetCategory(iocellCompDef), compTally + mapped.Chip.BurnedPins, GetMax(mapped, cyCompDefName), CyStaleFactor.Normal);
                            break;
                        }
                        // CSD blocks provide both CapSense/IDAC use and comparator use, so this
                        // branch produces two rows: one for the CSD definition and one under the
                        // comparatorcell label.
                        case "p4csdcell":
                        case "mxs40_csd":
                        {
                            int cap_sense_count = 0;
                            int compIdac_count = 0;
                            int wdtIdac_count = 0;
                            // Each component of this definition is put in exactly one bucket:
                            // comparator first, then CapSense, and anything else counts as an IDAC
                            // use.
                            foreach (var comp in compMgr)
                            {
                                if (comp.CompDef.Name == cyCompDefName)
                                {
                                    CyHobtoCSDCell cell = (CyHobtoCSDCell)comp;
                                    if (cell.IsComparator)
                                    {
                                        compIdac_count++;
                                    }
                                    else if (cell.IsCapSense)
                                    {
                                        cap_sense_count++;
                                    }
                                    else
                                    {
                                        wdtIdac_count++;
                                    }
                                }
                            }

                            // The CSD version decides which IP block is looked up on M0S8 devices
                            // and which limit applies later in idacsLimit.
                            bool isCsdV1 = compDef is CyP4CompDefCSDv1Cell;

                            // hwBlockCount is the number of CSD hardware blocks; non-M0S8 devices
                            // always use the mxcsdv2 block.
                            int hwBlockCount;
                            if (CyDcUtils.IsM0S8(dev))
                            {
                                hwBlockCount = isCsdV1
                                    ? dev.IpBlocks.GetIPBlockInfo("m0s8csd").HwCount
                                    : dev.IpBlocks.GetIPBlockInfo("m0s8csdv2").HwCount;
                            }
                            else
                            {
                                hwBlockCount = dev.IpBlocks.GetIPBlockInfo("mxcsdv2").HwCount;
                            }

                            // The DeviceCount of the same block is used as the number of IDACs the
                            // device provides.
                            int actualIdacsAvailable;
                            if (CyDcUtils.IsM0S8(dev))
                            {
                                actualIdacsAvailable = isCsdV1
                                    ? dev.IpBlocks.GetIPBlockInfo("m0s8csd").DeviceCount
                                    : dev.IpBlocks.GetIPBlockInfo("m0s8csdv2").DeviceCount;
                            }
                            else
                            {
                                actualIdacsAvailable = dev.IpBlocks.GetIPBlockInfo("mxcsdv2").DeviceCount;
                            }

                            // For CSD v1 the post-processing limit is the IDAC count; for later
                            // versions it is the hardware block count.
                            int idacsLimit = isCsdV1 ? actualIdacsAvailable : hwBlockCount;

                            // Comparator DACs count as present only when the device lists an
                            // HSCompDACs resource, and there can be no more of them than hardware
                            // blocks.
                            int cDACPresentInSILicon = Math.Min(hwBlockCount, dev.HasResource(CyDevCatRsc.HSCompDACs) ? dev.GetResource(CyDevCatRsc.HSCompDACs).IntValue : 0);
                            // Example: with hwBlockCount 1, 2 IDACs and 1 comparator DAC, cDACMax
                            // is min(1, 1+2) = 1.
                            int cDACMax = Math.Min(hwBlockCount, cDACPresentInSILicon + actualIdacsAvailable);

                            // CapSense and other IDAC uses share one count; comparator uses are
                            // counted separately.
                            int idacsWithCapSense = cap_sense_count + wdtIdac_count;
                            int idacsWithComp = compIdac_count;
                            int idacsMax = actualIdacsAvailable;
                            int compMax = cDACPresentInSILicon;

                            // Post process count to accurately display IDAC usage.
                            if (idacsWithCapSense > idacsMax)
                            {
                                // When CapSense plus other IDAC uses exceed the device IDAC count,
                                // the displayed maximum becomes the IDAC count plus the number of
                                // other IDAC uses, capped at idacsLimit.
                                idacsMax = Math.Min(idacsLimit, actualIdacsAvailable + wdtIdac_count);
                            }

                            // This branch applies only when IDACs and comparator DACs both exist,
                            // both kinds are used, and their total exceeds cDACMax.
                            if (idacsMax > 0 && cDACPresentInSILicon > 0 &&
                                idacsWithCapSense > 0 &&
                                compIdac_count > 0 && idacsWithCapSense + compIdac_count > cDACMax)
                            {
                                // Example: 1 CapSense, 1 comparator and cDACMax 1 gives both rows
                                // a used count of 2 and a maximum of 1.
                                idacsWithCapSense = idacsWithComp = idacsWithCapSense + compIdac_count;
                                idacsMax = compMax = cDACMax;
                            }
                            else if (actualIdacsAvailable == cDACPresentInSILicon)
                            {
                                // When the IDAC count equals the comparator DAC count, both rows
                                // show the combined total, and their maximums are kept.
                                idacsWithCapSense = idacsWithComp = idacsWithCapSense + compIdac_count;
                            }

                            // The row for the CSD definition reports IDAC and CapSense usage
                            // against idacsMax.
                            AddIfRelevant(data, GetFriendlyName(compDef), GetCategory(compDef), idacsWithCapSense, idacsMax, CyStaleFactor.Normal);

                            // The comparator row is looked up by the name comparatorcell, so its
                            // label and category come from that definition.
                            CyCompDef compDefComp = mapped.CompDefMgr.Locate("comparatorcell");
                            AddIfRelevant(data, GetFriendlyName(compDefComp), GetCategory(compDefComp), idacsWithComp, compMax, CyStaleFactor.Normal);
                            break; 
                        }
                        // The UDB cell kinds below only record their tallies here; their rows are
                        // built together in GetUdbResouceUsage.
                        case "macrocell":
                            numMCCellsUsed = compTally;
                            break;
                        case "datapathcell":
                            numDPCellsUsed = compTally;
                            break;
                        case "statuscell":
                            statusUsedCnt = compTally;
                            break;
                        case "statusicell":
                            statusIUsedCnt = compTally;
                            break;
                        case "synccell":
                            syncUsedCnt = compTally;
                            break;
                        case "controlcell":
                            ctrlRegUsedCnt = compTally;
                            break;
                        case "count7cell":
                            count7UsedCnt = compTally;
                            break;
                        // Interrupt rows come from the interrupt resource model rather than from
                        // compTally.
                        case "interrupt":
                            AddInterruptUsage(dev, data, mapped, compDef);
                            break;
                        // Any other definition gets a row from its tally and GetMax, and
                        // AddIfRelevant leaves it out when both are zero.
                        default:
                        {
                            AddIfRelevant(data, GetFriendlyName(compDef), GetCategory(compDef), compTally, GetMax(mapped, cyCompDefName), CyStaleFactor.Normal);
                            break;
                        }
                    }
                }
            }
         
            // The DAC summary is added only when at least one DAC row was collected.
            if (dacList.Count > 0)
            {
                data.Add(CyUsedResourceData.CreateSummary(CyDcResourceDisplayNames.NAME_DAC, CyUsedResourceCategory.AnalogMacro, dacList));
            }

            // All UDB rows are wrapped in one UDB entry, which is added only if GetUdbResouceUsage
            // produced any rows.
            List<CyUsedResourceData> udbData = GetUdbResouceUsage(mapped, numDPCellsUsed, numMCCellsUsed, statusUsedCnt, statusIUsedCnt, syncUsedCnt, ctrlRegUsedCnt, count7UsedCnt);
            if (udbData.Count > 0)
            {
                data.Add(CyUsedResourceData.CreateUdb(mapped.Chip.DeviceNode, udbData));
            }

            // Give this list data a pretty order.
            CyBasic.MergeSort(data, delegate(CyUsedResourceData d1, CyUsedResourceData d2)
            {
                // Rows are ordered by category alone; rows in the same category are not compared
                // further.
                return d1.Category.CompareTo(d2.Category);
            });

            return new CyHardwareResourceUsage(!CyPkDesignMappedEmpty.IsEmpty(mapped), data);
        }

        /// <summary>
        /// Adds interrupt rows from the design's interrupt model, and adds nothing if that model is
        /// missing or does not provide usage.
        /// </summary>
        private static void AddInterruptUsage(ICyDcDevice dev, List<CyUsedResourceData> data, CyPkDesignMapped mapped, CyCompDef compDef)
        {
            string typeDisplayName = GetFriendlyName(compDef);
            ICyInterruptModel interruptModel = mapped.DB.DWRMgr.GetResourceModel<ICyInterruptModel>(CyResourceType.INTERRUPT);
            if (interruptModel == null)
            {
                return;
            }
            ICyInterruptUsageProvider provider = interruptModel as ICyInterruptUsageProvider;
            if (provider == null)
            {
                return;
            }

            // A device with one usable processor gets a single row with the plain label, whether
            // or not any vectors are in use.
            if (dev.UsableProcessors.Count == 1)
            {
                // The two values of the returned pair are passed to AddIfRelevant as used and max,
                // in that order.
                var vectorData = provider.GetNumVectorsAndUsed(dev.UsableProcessors[0]);
                AddIfRelevant(data, typeDisplayName, GetCategory(compDef), vectorData.Item1, vectorData.Item2, CyStaleFactor.Normal);
            }
            else
            {
                // With several processors, each one gets its own row, labelled with its short type
                // string in brackets after the base name.
                foreach (var proc in dev.UsableProcessors)
                {
                    var vectorData = provider.GetNumVectorsAndUsed(proc);
                    // Processors whose second value is zero are left out.
                    if (vectorData.Item2 != 0)
                    {
                        AddIfRelevant(data, string.Format("{0} [{1}]", typeDisplayName, proc.Type.ToShortString(false)), GetCategory(compDef), vectorData.Item1, vectorData.Item2, CyStaleFactor.Normal);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the memory rows, each holding a used-to-maximum ratio rather than separate
        /// counts.
        /// </summary>
        internal static List<CyUsedResourceData> CalculateMemoryUsage(LanlaToProjectPSoCExe exeProj, bool buildFilesValid)
        {
            var data = new List<CyUsedResourceData>();

            // Memory rows are produced only for a project whose die has exactly one processor;
            // otherwise the list is empty.
            if (exeProj != null && (exeProj.SelectedDevice.HardwareDie.AllProcessors.Count == 1))
            {
                // When the build files are not valid, an error result is used instead of reading
                // sizes, so the flash and SRAM used values fall back to 0.
                var usedMemResult = (buildFilesValid ? CyMemoryUsageData.CollectSizeData(exeProj) : new CyRsltOrErr<CyPair<long, long>>(new CyErr("Build files are not valid.")));
                var dev = exeProj.SelectedDevice;
                if (dev.HasResource(CyDevCatRsc.FlashSize))
                {
                    // Flash size is given in KB and converted to bytes; the first value of the
                    // size pair is the flash bytes used.
                    long max = dev.GetResource(CyDevCatRsc.FlashSize).IntValue * 1024L;
                    long used = usedMemResult.IsOk ? usedMemResult.Value.First : 0;
                    data.Add(new CyUsedResourceData("Flash", CyUsedResourceCategory.Memory, (double)used / (double)max, CyStaleFactor.Important));
                }
                if (dev.HasResource(CyDevCatRsc.EepromSize))
                {
                    // The EEPROM size is a double in KB, converted to bytes and truncated to a
                    // long.
                    long max = (long)(dev.GetResource(CyDevCatRsc.EepromSize).DoubleValue * 1024.0);
                    var eepromMod = exeProj.DWRMgr.GetResourceModel<ICyEepromModel>(CyResourceType.EEPROM);
                    // EEPROM counts as fully used when its contents are stored in the hex file,
                    // and as unused otherwise; the usage is never partial.
                    long used = eepromMod.StoreInHexFile ? max : 0;
                    data.Add(new CyUsedResourceData("EEPROM", CyUsedResourceCategory.Memory, (double)used / (double)max, CyStaleFactor.None));
                }
                if (dev.HasResource(CyDevCatRsc.SramSizeKB))
                {
                    // SRAM is also converted from KB to bytes, and its used value is the second
                    // value of the size pair.
                    long max = dev.GetResource(CyDevCatRsc.SramSizeKB).IntValue * 1024L;
                    long used = usedMemResult.IsOk ? usedMemResult.Value.Second : 0L;
                    data.Add(new CyUsedResourceData("SRAM", CyUsedResourceCategory.Memory, (double)used / (double)max, CyStaleFactor.Important));
                }
            }

            return data;
        }

        /// <summary>
        /// Builds the UDB rows (macrocells, P-terms, datapath, status and control) from the tallies
        /// the caller collected and from a fresh walk over the components.
        /// </summary>
        private static List<CyUsedResourceData> GetUdbResouceUsage(CyPkDesignMapped mapped, int usedDataPathCnt, int usedMacroCellCnt, int usedStatusCnt, int usedStatusICnt, int usedSyncCnt, int usedControlRegCnt, int usedCount7Cnt)
        {
            List<CyUsedResourceData> data = new List<CyUsedResourceData>();

            // totalCapableCells comes from the chop dimensions, while the available cells and
            // resources come from the wound dimensions.
            int totalCapableCells = mapped.Chip.Params.UDBColumnsInChop * mapped.Chip.Params.UDBRowsInChop;
            int numUDBCellsAvailable = mapped.Chip.Params.UDBRowsInWound * mapped.Chip.Params.UDBColumnsInWound;
            // Each available UDB position counts as 2*4 = 8 macrocell resources; for example, 2
            // rows by 3 columns gives 48.
            int numUDBResourcesAvailable = mapped.Chip.Params.UDBRowsInWound * mapped.Chip.Params.UDBColumnsInWound * 2 * 4;

            // If we're using a macrocell, don't count it the first time
            int macroCellUsedCnt = usedMacroCellCnt;
            // This case needs all four conditions: exactly one macrocell, a chip with UDB cells in
            // its chop, none available in its wound, and a source on the constant-one signal.
            bool macrocellUsedOnlyForOne = (macroCellUsedCnt == 1) && (totalCapableCells > 0) && (numUDBCellsAvailable == 0) && (mapped.SigMgr.One.Source != null);
            if (macrocellUsedOnlyForOne)
            {
                macroCellUsedCnt = 0;
            }

            AddIfRelevant(data, "Macrocells", CyUsedResourceCategory.Lab, macroCellUsedCnt, numUDBResourcesAvailable, CyStaleFactor.Normal);

            // Count P-terms used
            var ptermsUsed = new CyDictionary<CyPterm, byte>();
            // ptermsUsed works as a set of distinct P-terms, while totalPterms adds each main
            // equation's full P-term count, duplicates included.
            int totalPterms = 0;
            foreach(CyComp comp in mapped.CompMgr)
            {
                CyPkMacroCell macrocell = comp as CyPkMacroCell;
                if (macrocell != null)
                {
                    CyEqn mainEqn = macrocell.GetMainEqn();
                    if (mainEqn != null)
                    {
                        foreach(CyPterm pterm in mainEqn.Pterms)
                        {
                            // A P-term shared by several equations is stored only once, so it adds
                            // one to the unique count.
                            if (!ptermsUsed.ContainsKey(pterm))
                            {
                                ptermsUsed.Add(pterm, 1);
                            }
                        }
                        totalPterms += mainEqn.PtermCount;
                    }
                }
            }
            // In the lone-macrocell case, a single P-term is also left out, so both P-term counts
            // drop to zero.
            if (macrocellUsedOnlyForOne && 1 == totalPterms)
            {
                totalPterms = 0;
                ptermsUsed.Clear();
            }
            // There are two unique P-terms per macrocell resource; for example, 48 resources give
            // 96.
            int uniquePtermsAvailable = numUDBResourcesAvailable * 2;

            AddIfRelevant(data, "Unique P-terms", CyUsedResourceCategory.Lab, ptermsUsed.Count, uniquePtermsAvailable, CyStaleFactor.Normal);
            // The total P-term row has no maximum, so it is added only when some P-term is used or
            // the device has UDB capacity.
            if (ptermsUsed.Count > 0 || uniquePtermsAvailable > 0)
            {
                data.Add(new CyUsedResourceData("Total P-terms", CyUsedResourceCategory.Route, totalPterms, CyStaleFactor.Normal));
            }

            AddIfRelevant(data, "Datapath Cells", CyUsedResourceCategory.Lab, usedDataPathCnt, numUDBCellsAvailable, CyStaleFactor.Normal);

            int count7AndRouteUsedCount = 0;
            int dpRoutedParallelInUsed = 0;
            int countRoutedParallelOutUsed = 0;
            // This component walk is skipped when no count7 or datapath cells are in use.
            if (usedCount7Cnt > 0 || usedDataPathCnt > 0)
            {
                foreach (CyComp comp in mapped.CompMgr)
                {
                    CyPkCell cell = comp as CyPkCell;
                    // The cell's definition is compared by reference with the design's count7 and
                    // datapath definitions.
                    if (cell.CompDef == mapped.CompDefCount7Cell)
                    {
                        CyPkCount7Cell cell7 = cell as CyPkCount7Cell;
                        // A count7 cell counts as routed when it has an enable or load connection;
                        // these counts go to the status cells, not the control cells.
                        if (cell7.Enable != null || cell7.Load != null)
                        {
                            ++count7AndRouteUsedCount;
                        }
                    }
                    if (cell.CompDef == mapped.CompDefDPCell)
                    {
                        CyPkDatapathCell dp = cell as CyPkDatapathCell;
                        // Parallel-in datapaths use status resources and parallel-out datapaths
                        // use control resources.
                        if (dp.PinPoutMode == CyPkDatapathCell.PinPoutModes.PIN_USED)
                        {
                            ++dpRoutedParallelInUsed;
                        }
                        if (dp.PinPoutMode == CyPkDatapathCell.PinPoutModes.POUT_USED)
                        {
                            ++countRoutedParallelOutUsed;
                        }
                    }
                }
            }

            // Four sync cells share one status resource, so the count is rounded up; for example,
            // 5 sync cells use 5/4 + 1 = 2 resources.
            int usedSyncResourceCnt = usedSyncCnt/4 + (usedSyncCnt%4 > 0 ? 1 : 0); // Sync is 4 to 1
            // Handle Status and Control Sub-Breakdowns
            int totalStatusResourcesUsed = usedStatusCnt + usedStatusICnt + usedSyncResourceCnt + dpRoutedParallelInUsed + count7AndRouteUsedCount;
            // Sub-rows are added only for nonzero counts, and the status total adds these counts
            // together.
            List<CyUsedResourceData> statusSubdata = new List<CyUsedResourceData>();
            if (usedStatusCnt > 0)
            {
                statusSubdata.Add(new CyUsedResourceData("Status Registers", CyUsedResourceCategory.Route, usedStatusCnt, CyStaleFactor.Normal));
            }
            if (usedStatusICnt > 0)
            {
                statusSubdata.Add(new CyUsedResourceData("StatusI Registers", CyUsedResourceCategory.Route, usedStatusICnt, CyStaleFactor.Normal));
            }
            if (usedSyncCnt > 0)
            {
                // The label shows the number of sync cells, such as "Sync Cells (x5)", while the
                // used value is the rounded-up resource count.
                statusSubdata.Add(new CyUsedResourceData(string.Format("{0} (x{1})", "Sync Cells", usedSyncCnt), CyUsedResourceCategory.Route, usedSyncResourceCnt, CyStaleFactor.Normal));
            }
            if (count7AndRouteUsedCount > 0)
            {
                statusSubdata.Add(new CyUsedResourceData("Routed Count7 Load/Enable", CyUsedResourceCategory.Route, count7AndRouteUsedCount, CyStaleFactor.Normal));
            }
            if (dpRoutedParallelInUsed > 0)
            {
                statusSubdata.Add(new CyUsedResourceData("Datapath Parallel In", CyUsedResourceCategory.Route, dpRoutedParallelInUsed, CyStaleFactor.Normal));
            }

            // The status and control rows are both measured against the number of available UDB
            // cells.
            if (totalStatusResourcesUsed > 0 || numUDBCellsAvailable > 0)
            {
                data.Add(new CyUsedResourceData("Status Cells", CyUsedResourceCategory.Lab, totalStatusResourcesUsed, numUDBCellsAvailable, statusSubdata, CyStaleFactor.Normal));
            }

            // Control resources are used by control registers, all count7 cells, and parallel-out
            // datapaths.
            List<CyUsedResourceData> controlSubdata = new List<CyUsedResourceData>();
            if (usedControlRegCnt > 0)
            {
                controlSubdata.Add(new CyUsedResourceData("Control Registers", CyUsedResourceCategory.Route, usedControlRegCnt, CyStaleFactor.Normal));
            }
            if (usedCount7Cnt > 0)
            {
                controlSubdata.Add(new CyUsedResourceData("Count7 Cells", CyUsedResourceCategory.Route, usedCount7Cnt, CyStaleFactor.Normal));
            }
            if (countRoutedParallelOutUsed > 0)
            {
                controlSubdata.Add(new CyUsedResourceData("Datapath Parallel Out", CyUsedResourceCategory.Route, countRoutedParallelOutUsed, CyStaleFactor.Normal));
            }
            int totalControlResourcesUsed = usedControlRegCnt + usedCount7Cnt + countRoutedParallelOutUsed;
            if (totalControlResourcesUsed > 0 || numUDBCellsAvailable > 0)
            {
                data.Add(new CyUsedResourceData("Control Cells", CyUsedResourceCategory.Lab, totalControlResourcesUsed, numUDBCellsAvailable, controlSubdata, CyStaleFactor.Normal));
            }

            return data;
        }

        /// <summary>
        /// Adds a row unless both used and max are zero or less; for example, used 3 with max 0 is
        /// kept, and 0 with 0 is left out.
        /// </summary>
        private static void AddIfRelevant(List<CyUsedResourceData> data, string displayName, CyUsedResourceCategory category, int used, int max, CyStaleFactor factor)
        {
            if (max > 0 || used > 0)
            {
                data.Add(new CyUsedResourceData(displayName, category, used, max, factor));
            }
        }

        /// <summary>
        /// Returns the display label for a component definition.
        /// </summary>
        public static string GetFriendlyName(CyCompDef cDef)
        {
            // A definition that implements the resource-meter helper supplies its own label, and
            // the name table below is not consulted.
            ICyResourceMeterHelper rmh = cDef as ICyResourceMeterHelper;
            if (rmh != null)
            {
                return rmh.FriendlyName;
            }
            // Several definition names can map to the same label, so those rows are shown under
            // one common name.
            switch (cDef.Name)
            {
                case "interrupt":
                case "mxs40_isr":
                    return "Interrupts";
                case "drqcell":                 return CyDcResourceDisplayNames.NAME_DMA_CHANNELS;
                case "dsmodcell":               return "Delta-Sigma ADC";
                case "vidaccell":               return "VIDAC";
                case "p4csidac8cell":           return "8-bit IDAC";
                case "p4csidac7cell":
                case "p4csidacV2cell":
                case "CSIDAC7":                 return "7-bit IDAC";
                case "sccell":                  return CyDcResourceDisplayNames.NAME_SC_CT_BLOCK;
                case "comparatorcell":          return CyDcResourceDisplayNames.NAME_COMPARATOR;
                case "abufcell":                return CyDcResourceDisplayNames.NAME_OPAMP;
                case "cancell":                 return CyDcResourceDisplayNames.NAME_CAN;
                case "p4abufcell":
                case "mxs40_opamp":             return CyDcResourceDisplayNames.NAME_OPAMP_COMPARATOR;
                case "decimatorcell":
                case "p4decimatorcell":         return "Decimator";
                case "i2ccell":                 return CyDcResourceDisplayNames.NAME_I2C;
                case "timercell":               return "Timer";
                case "m0s8tcpwmcell":
                case "TCPWM":                   return CyDcResourceDisplayNames.NAME_TCPWM;
                case "dfbcell":                 return CyDcResourceDisplayNames.NAME_DFB;
                case "usbcell":
                case "p4usbcell":
                case "USB":                     return CyDcResourceDisplayNames.NAME_USB;
                case "emifcell":                return CyDcResourceDisplayNames.NAME_EMIF;
                case "lpfcell":                 return CyDcResourceDisplayNames.NAME_LPF;
                case "sarcell":
                case "p4sarcell":
                case "SARADC":                  return "SAR ADC";
                case "p4csdcell":
                case "mxs40_csd":               return CyDcResourceDisplayNames.NAME_CAPSENSE;
                case "csabufcell":              return "CapSense Buffers";
                case "p4halfuabcell":           return "UAB Channels";
                case "p4prefcell":              return "Voltage References";
                case "p4lpcompcell":
                case "LPCOMP":                  return CyDcResourceDisplayNames.NAME_LPCOMP;
                case "p4tempcell":
                case "TEMP":                    return "Die Temp";
                case "m0s8scbcell":
                case "SCB":                     return "Serial Communication (SCB)";
                case "lcdctrlcell":
                case "m0s8lcdcell":
                case "LCD":                     return "Segment LCD";
                case "p4blecell":
                case "BLE":                     return "BLE";
                case "p4usbpdcell":             return "USB Power Delivery";
                case "amuxcell":                return "Analog Muxes";
                case "p4sarmuxcell":
                case "mxs40_sarmux":            return "SAR Muxes";
                case "iocell":
                case "mxs40_gpio":              return CyDcResourceDisplayNames.NAME_IO;
                case "p4smartiocell":
                case "SmartIO":                 return "Smart IO Ports";
                case "p4cryptocell":            return "Crypto";
                // Unknown definitions are shown under their raw definition name.
                default:                    return cDef.Name;
            }
        }

        /// <summary>
        /// Returns the capacity for a definition name: I/O, interrupt and DMA come from device
        /// data; IDACs and fixed-function blocks come from counting chip FFB boxes; anything else
        /// gives 0.
        /// </summary>
        private static int GetMax(CyPkDesignMapped mapped, string compDefName)
        {
            ICyDcDevice dev = mapped.Chip.DeviceNode;
            switch (compDefName)
            {
                case "iocell":
                {
                    // The I/O maximum is the catalog IO count, or 0 without it, plus the package's
                    // internal pins when the device supports internal I/O.
                    int ans = dev.HasResource(CyDevCatRsc.IOCount) ? dev.GetResource(CyDevCatRsc.IOCount).IntValue : 0;
                    if (dev.HasResource(CyDevCatRsc.InternalIOSupported) && dev.GetResource(CyDevCatRsc.InternalIOSupported).BoolValue)
                    {
                        var pkg = ((CyModulePackage) dev.PinPackage);
                        ans += pkg.InternalPins.Count;
                    }
                    return ans;
                }
                case "interrupt":
                    return dev.DeviceParams.NumInterruptVectors;
                case "drqcell":
                    return dev.DeviceParams.NumDmaChannels;
                case "p4csidac7cell":
                case "p4csidacV2cell":
                    // The device counts as CSD v2 when it has at least one m0s8csdv2 hardware
                    // block.
                    bool csd2_device = dev.IpBlocks.GetIPBlockInfo("m0s8csdv2").HwCount > 0;
                    // An IDAC definition whose version does not match the device gets capacity 0;
                    // for example, p4csidac7cell on a CSD v2 device returns 0.
                    if ((compDefName == "p4csidacV2cell") != csd2_device)
                    {
                        return 0;
                    }
                    // A matching IDAC kind gets the number of high-speed comparator FFB boxes on
                    // the chip.
                    return GetMax(mapped.Chip, CyPkFFBLocation.FFBType.HS_COMP);
            }
            // Other names get capacity only when they resolve to a fixed-function-block
            // definition, measured by the number of chip blocks of that type.
            CyPkFFBCompDef ffbCompDef = mapped.CompDefMgr.Locate(compDefName) as CyPkFFBCompDef;
            if (ffbCompDef != null)
            {
                return GetMax(mapped.Chip, ffbCompDef.FFBType);
            }
            return 0;
        }

        /// <summary>
        /// Counts the chip's fixed-function blocks of the given type by enumerating them; this is 0
        /// when there are none.
        /// </summary>
        internal static int GetMax(CyPkChip chip, CyPkFFBLocation.FFBType type)
        {
            int ans = 0;
            foreach (CyPkFixedFunctionBlockBox box in chip.GetFFBsOfType(type))
            {
                ++ans;
            }
            return ans;
        }

        /// <summary>
        /// Returns the report category for a definition, used for grouping and for the final sort.
        /// </summary>
        private static CyUsedResourceCategory GetCategory(CyCompDef compDef)
        {
            // As in GetFriendlyName, a resource-meter helper overrides the name table.
            ICyResourceMeterHelper rmh = compDef as ICyResourceMeterHelper;
            if (rmh != null)
            {
                return rmh.Category;
            }
            switch (compDef.Name)
            {
                case "iocell":
                case "interrupt":
                case "csabufcell":
                case "p4csdcell":
                case "m0s8lcdcell":
                case "lcdctrlcell":
                case "dfbcell":
                case "p4tempcell":
                case "p4usbpdcell":
                    return CyUsedResourceCategory.IO;
                case "p4smartiocell":
                case "drqcell":
                case "m0s8tcpwmcell":
                case "timercell":
                case "datapathcell":
                case "p4decimatorcell":
                case "p4cryptocell":
                    return CyUsedResourceCategory.Lab;
                case "abufcell":
                case "comparatorcell":
                case "p4abufcell":
                case "p4lpcompcell":
                case "vidaccell":
                case "sarcell":
                case "p4sarcell":
                case "dsmodcell":
                case "sccell":
                case "lpfcell":
                case "p4halfuabcell":
                case "p4csidac8cell":
                case "p4csidac7cell":
                case "p4csidacV2cell":
                case "p4prefcell":
                    return CyUsedResourceCategory.AnalogMacro;
                case "m0s8scbcell":
                case "cancell":
                case "i2ccell":
                case "usbcell":
                case "p4usbcell":
                case "p4blecell":
                    return CyUsedResourceCategory.DigitalMacro;
                // Any definition not listed falls into the Route category.
                default:
                    return CyUsedResourceCategory.Route;
            }
        }
    }
}
