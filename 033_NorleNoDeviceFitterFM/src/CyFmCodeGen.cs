/*
 * Generates the fitter output for an FM device: a table of C macro defines built from the final
 * placement of cells on blocks, from GPIO fixed-function routing and from design-wide interrupt
 * priorities, plus an edited pdl_user.h, edited copies of system_*.h headers and a cymetadata.c
 * file. The static Generate entry point joins three lazily yielded define sequences, wraps them in
 * a read-only dictionary and hands it, with the placement, to a new instance. RunAPIGen writes
 * pdl_user.h and cymetadata.c before the base generator runs. The AddPdlFile override edits system
 * headers through ReplaceMacros, the same macro rewriter used for pdl_user.h. The files written
 * here go to the current directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.Models;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitterFM.DesignWideResources.Clocks;
using NorleNo.Device.FitterFM.DesignWideResources.Interrupts;

namespace NorleNo.Device.FitterFM
{
    class CyFmCodeGen : CyApiGenerator
    {
        /// <summary>
        /// PDL_ON is the value written into pdl_user.h for every enable macro this generator
        /// collects.
        /// </summary>
        internal const String PDL_ON = "PDL_ON";
        internal const String PDL_OFF = "PDL_OFF";

        private const String PDL_HEADER_FILENAME = "pdl.h";
        private const String PDL_USER_HEADER_FILENAME = "pdl_user.h";
        /// <summary>
        /// The final placement from Generate, mapping each fitted cell to the hardware block it
        /// landed on. AddPlacementPdlEnableDefines and IsWDTEnabled read its Value.
        /// </summary>
        private readonly CyRsltOrErr<IDictionary<CyFmCell, CyFmBlock>> m_placement;

        #region Public Methods
        public static CyErr Generate(CyFullDesign design, CyRsltOrErr<IDictionary<CyFmCell, CyFmBlock>> finalPlacement, CyFitterOptions options, CyFmChip chip, CyReportFile rptFile, IEnumerable<String> usedResourceTypes, out CyPathDictionary<CyBuildItem> buildItems, out CyReferencePathDict referenceItems, out IEnumerable<String> additionalElabDeps)
        {
            // Create out parameters
            buildItems = new CyPathDictionary<CyBuildItem>(Environment.CurrentDirectory, new CyBuildItemConverter());
            referenceItems = new CyReferencePathDict();

            // The define table is the placement defines, then the IO pin-function defines, then
            // the interrupt priority defines, in that order. All three are iterator methods, so no
            // define is built until the dictionary constructor enumerates the joined sequence.
            IEnumerable<KeyValuePair<String, String>> cgData = GeneratePlacementDefines(options.SelectedDevice, finalPlacement, chip).Concat(GenerateIODefines(options.SelectedDevice, finalPlacement, chip))
                .Concat(GenerateInterruptDefines(options.SelectedDevice, options.TopProject));
            CyReadonlyCodeGenDict cgDict = new CyReadonlyCodeGenDict(cgData);
            CyFmCodeGen fmGenerator = new CyFmCodeGen(design, options, finalPlacement, cgDict, buildItems, referenceItems, rptFile, usedResourceTypes);

            // Construction and generation are split so the static entry point can create the out
            // parameters before any instance exists.
            return fmGenerator.RunAPIGen(out additionalElabDeps);
        }

        protected CyFmCodeGen(CyFullDesign design, CyFitterOptions options, CyRsltOrErr<IDictionary<CyFmCell, CyFmBlock>> placement, CyReadonlyCodeGenDict cgDict, CyPathDictionary<CyBuildItem> buildItems, CyReferencePathDict referenceItems, CyReportFile rptFile, IEnumerable<String> usedResourceTypes)
            : base(design, options, cgDict, buildItems, referenceItems, rptFile, usedResourceTypes, CyApp.CurrentMsgMgr)
        {
            m_placement = placement;
        }

        /// <summary>
        /// Runs three steps in a fixed order: pdl_user.h, then cymetadata.c, then the base
        /// generator. Each step runs only if every earlier one succeeded, so the first error is the
        /// one returned.
        /// </summary>
        protected override CyErr RunAPIGen(out IEnumerable<String> additionalElabDeps)
        {
            // FM device doesn't have any elab control checkboxes.
            additionalElabDeps = new String[0];

            CyErr err = GeneratePdlUserFile();
            if (err.IsOk)
            {
                err = GenerateMetadataFile();
            }
            if (err.IsOk)
            {
                // The out parameter was already set to an empty array above, so it is assigned
                // even when an earlier step fails and the base is skipped.
                err = base.RunAPIGen(out additionalElabDeps);
            }
            return err;
        }

        /// <summary>
        /// The device argument is ignored; every generated header includes pdl.h for the device.
        /// </summary>
        protected override void GenerateHeaderDeviceInclude(ICyDcDevice device, TextWriter dst, CyIncludeFileType type)
        {
            GenerateHeaderInclude(dst, type, PDL_HEADER_FILENAME);
        }

        /// <summary>
        /// Builds pdl_user.h from the device's default user PDL file by setting every collected
        /// enable macro to PDL_ON. Macros not collected keep their default values.
        /// </summary>
        CyErr GeneratePdlUserFile()
        {
            String pdlUserContents;
            try
            {
                pdlUserContents = File.ReadAllText(m_options.SelectedDevice.DeviceParams.FmData.DefaultUserPdlFile);
            }
            catch (Exception e)
            {
                // The full exception, including its stack trace, goes to the log file, while the
                // returned error carries only the file name and message.
                CyApp.CurrentLogFileMsgMgr.WriteLine(e.ToString());
                return new CyErr("Failed to load " + m_options.SelectedDevice.DeviceParams.FmData.DefaultUserPdlFile + ". " + e.Message);
            }

            // Enables
            HashSet<String> enables = GenerateDwrPdlEnableDefines(m_options.TopProject);
            // Enables requested by design-wide resources and enables implied by placed blocks are
            // merged in one set, so a name requested by both is written once.
            enables.UnionWith(AddPlacementPdlEnableDefines());
            String newPdlUserContent = ReplaceMacros(pdlUserContents, enables.ToDictionary(m => m, m => PDL_ON));
            try
            {
                CyBuildItem buildItem = new CyBuildItem(CyBuildType.NONE, String.Empty, false);
                // The relative file name places pdl_user.h in the current directory. It is
                // registered with build type NONE, so it is tracked as an output but not compiled.
                m_buildItems.Add(PDL_USER_HEADER_FILENAME, buildItem);

                File.WriteAllText(PDL_USER_HEADER_FILENAME, newPdlUserContent);
            }
            catch (Exception e)
            {
                bse.UnableToOpenFileForWrite(m_messageManager, PDL_USER_HEADER_FILENAME, e.Message);
                return new CyErr(e);
            }

            return CyErr.Ok;
        }

        /// <summary>
        /// Rewrites the value of each #define line whose macro name is a key in newValues, keeping
        /// the indentation, the whitespace around the name and any trailing comment. For example, "
        /// #define FOO 0  // bar" with FOO mapped to "1" becomes "  #define FOO 1  // bar". Lines
        /// whose names are not keys are returned unchanged, and keys with no matching line are
        /// ignored.
        /// </summary>
        private static String ReplaceMacros(String defaultText, IDictionary<String, String> newValues)
        {
            return Regex.Replace(defaultText,
@"^
(?<indent>\s*)
\#define
(?<ws1>\s+)
(?<macroName>[A-Za-z_][A-Za-z0-9_]*)
(?<ws2>\s+)
(?<macroValue>.*?) #discarded
(?<theRest>(?:\s*//.*|\s*/\*.*|\s*))  # optional trailing whitespace and/or comment
$", match =>
                                   {
                                       // The old value is dropped. Because the value group is
                                       // lazy, it stops where a trailing comment or trailing
                                       // whitespace can take the rest of the line.
                                       String name = match.Groups["macroName"].Value;
                                       String newValue;
                                       return newValues.TryGetValue(name, out newValue)
                                              ? String.Format("{0}#define{1}{2}{3}{4}{5}",
                                                              match.Groups["indent"].Value,
                                                              match.Groups["ws1"].Value,
                                                              name,
                                                              match.Groups["ws2"].Value,
                                                              newValue,
                                                              match.Groups["theRest"].Value)
                                              : match.Value;
                                   }, RegexOptions.Multiline | RegexOptions.IgnorePatternWhitespace);
        }

        /// <summary>
        /// Lets each design-wide resource model that also provides an API add its own enable names
        /// to a shared set. If the project has no design-wide resource manager, the set stays
        /// empty.
        /// </summary>
        private static HashSet<String> GenerateDwrPdlEnableDefines(LanlaToProjectPSoCExe proj)
        {
            HashSet<String> result = new HashSet<String>();
            if (proj.DWRMgr != null)
            {
                foreach (ICyResourceModel drwModel in proj.DWRMgr.AllModels)
                {
                    ICyDwrApiProvider apiProvider = drwModel as ICyDwrApiProvider;
                    if (apiProvider != null)
                    {
                        apiProvider.EnableDefinesInPdlUserFile(result);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Collects the enable macros implied by the placement. Each block whose definition names a
        /// per-block PDL enable is grouped under that name, and each cell's own defines have
        /// {hw_idx} replaced by the block instance. For example, a cell define "FOO_{hw_idx}" on
        /// instance 3 becomes "FOO_3".
        /// </summary>
        IEnumerable<String> AddPlacementPdlEnableDefines()
        {
            HashSet<String> defines = new HashSet<String>();
            Dictionary<String, List<int>> perBlockPdlEnables = new Dictionary<String, List<int>>();
            foreach (KeyValuePair<CyFmCell, CyFmBlock> kvp in m_placement.Value)
            {
                CyFmCell cell = kvp.Key;
                CyFmBlock block = kvp.Value;

                // The block definition is looked up from the placed block's type.
                CyPrimitiveBlockDef blockDef = m_options.SelectedDevice.DeviceParams.GetBlock(block.BlockType);

                // If the block is a per-block PDL enable, make sure the PDL knows this block has been used.
                if (!String.IsNullOrEmpty(blockDef.PdlEnable))
                {
                    // Instances are grouped under their enable name so that both the general
                    // enable and one enable per used instance can be emitted below.
                    perBlockPdlEnables.AddToList(blockDef.PdlEnable, block.Instance);
                }

                foreach (String define in cell.Defines)
                {
                    // Apply parameters (i.e., {hw_idx})
                    defines.Add(define.Contains("{hw_idx}") ? define.Replace("{hw_idx}", block.Instance.ToString()) : define);
                }
            }

            // For an enable name "EN_" used by instances 0 and 2, this adds "EN_", "EN_0" and
            // "EN_2". The set drops duplicates when several cells share a block type.
            foreach (KeyValuePair<String, List<int>> kvp in perBlockPdlEnables)
            {
                defines.Add(kvp.Key);
                foreach (int instance in kvp.Value)
                {
                    defines.Add(String.Format("{0}{1}", kvp.Key, instance));
                }
            }

            return defines;
        }

        /// <summary>
        /// Rewrites a copied system header in place. Clock macros come from the design-wide clock
        /// model, and HWWD_DISABLE is set to "0" when a hardware watchdog block was placed and "1"
        /// otherwise.
        /// </summary>
        CyErr EditSystemHeader(String systemHeader)
        {
            String header;
            try
            {
                header = File.ReadAllText(systemHeader);
            }
            catch (Exception e)
            {
                CyApp.CurrentLogFileMsgMgr.WriteLine(e.ToString());
                return new CyErr("Failed to load " + systemHeader + ". " + e.Message);
            }

            CyFmClockModel clkModel = m_options.TopProject.DWRMgr.GetResourceModel<CyFmClockModel>(CyResourceType.Clock);
            Dictionary<String, String> newValues = clkModel.GetHeaders().ToDictionary(x => x.Key, x => x.Value);
            // The HWWD_DISABLE entry is set after the clock headers, so it overrides any clock
            // entry with the same name.
            newValues["HWWD_DISABLE"] = IsWDTEnabled() ? "0" : "1";
            String newContents = ReplaceMacros(header, newValues);

            try
            {
                File.WriteAllText(systemHeader, newContents);
            }
            catch (Exception e)
            {
                bse.UnableToOpenFileForWrite(m_messageManager, systemHeader, e.Message);
                return new CyErr(e);
            }

            return CyErr.Ok;
        }

        /// <summary>
        /// Reports a watchdog as enabled when any placed block has the block type fm_hwwdg.
        /// </summary>
        bool IsWDTEnabled()
        {
            foreach (CyFmBlock block in m_placement.Value.Values)
            {
                if (block.BlockType == "fm_hwwdg")
                {
                    return true;
                }
            }
            return false;
        }
        #endregion Public Methods

        /// <summary>
        /// Yields defines that name the hardware each placed cell uses. For a cell "C" whose block
        /// definition lists the address name ("A", "P") and that is placed on instance 2, it yields
        /// C_A_HW = P2 and C_A_HW_IDX = 2. GPIO cells also get the pad name, pin number and port
        /// number.
        /// </summary>
        static IEnumerable<KeyValuePair<String, String>> GeneratePlacementDefines(ICyDcDevice device, CyRsltOrErr<IDictionary<CyFmCell, CyFmBlock>> finalPlacement, CyFmChip chip)
        {
            foreach (KeyValuePair<CyFmCell, CyFmBlock> placement in finalPlacement.Value)
            {
                CyFmCell cell = placement.Key;
                CyFmBlock block = placement.Value;
                // Here the block definition is looked up from the cell's block type, not from the
                // placed block's type.
                CyPrimitiveBlockDef blockDef = device.DeviceParams.GetBlock(cell.BlockType);
                if (null != blockDef.PdlAddressNames && 0 < blockDef.PdlAddressNames.Count())
                {
                    foreach (Tuple<String, String> nameAddress in blockDef.PdlAddressNames)
                    {
                        String hwKey = String.Format("{0}_{1}_HW", cell.Name, nameAddress.Item1);
                        String hwValue = String.Format("{0}{1}", nameAddress.Item2, block.Instance.ToString());
                        yield return new KeyValuePair<String, String>(hwKey, hwValue);

                        String idxKey = String.Format("{0}_{1}_HW_IDX", cell.Name, nameAddress.Item1);
                        String idxValue = block.Instance.ToString();
                        yield return new KeyValuePair<String, String>(idxKey, idxValue);
                    }
                }

                if (CySystemComponents.IsValidSystemComponent(blockDef.Name.ComponentName, CySystemComponents.Set.FM_DESIGNWIDERESOURCE_GPIO))
                {
                    // The block instance of a GPIO cell is the pad index. A cell whose pad is not
                    // found gets no pin defines.
                    CyPad pad = chip.GetPad(block.Instance);
                    if (null != pad)
                    {
                        String key = String.Format("{0}_GPIO_PIN_NAME", cell.Name);
                        String value = String.Format("GPIO1PIN_{0}", pad.Name);
                        yield return new KeyValuePair<String, String>(key, value);

                        String pinNumKey = String.Format("{0}_GPIO_PIN_NUM", cell.Name);
                        // The u suffix makes the pin and port numbers unsigned C literals, for
                        // example 5u.
                        String pinNumValue = String.Format("{0}u", pad.PortPin.ToString());
                        yield return new KeyValuePair<String, String>(pinNumKey, pinNumValue);

                        String portNumKey = String.Format("{0}_GPIO_PORT_NUM", cell.Name);
                        String portNumValue = String.Format("{0}u", pad.Port.ToString());
                        yield return new KeyValuePair<String, String>(portNumKey, portNumValue);
                    }
                }
            }
        }
        /// <summary>
        /// The priority of each interrupt request line of the mode the design-wide resources chose (the user's, else
        /// the device's default), named as the other fitters name it in cyfitter.h: MFS0TX__INTC_PRIOR_NUM 3u.
        /// </summary>
        static IEnumerable<KeyValuePair<String, String>> GenerateInterruptDefines(ICyDcDevice device, LanlaToProjectPSoCExe proj)
        {
            // If there is no project, no design-wide resource manager or no interrupt model, the
            // sequence is empty.
            CyFmInterruptModel interrupts = proj == null || proj.DWRMgr == null ? null
                : proj.DWRMgr.GetResourceModel<CyFmInterruptModel>(CyResourceType.Interrupt);
            if (interrupts == null)
            {
                yield break;
            }
            // Priorities are read for the first usable processor only.
            CyDcProcessor processor = device.UsableProcessors.First();
            // The lines of the stored mode (the model lists the default mode's until the user sets one).
            IList<String> lines = device.DeviceParams.FmData.GetIrqsForMode(interrupts.GetMode());
            // The interrupt data is keyed by the line's position in the mode's list, as a string,
            // so the order of the lines decides which priority each name gets.
            for (int i = 0; i < lines.Count; i++)
            {
                yield return new KeyValuePair<String, String>(lines[i] + "__INTC_PRIOR_NUM",
                    String.Format("{0}u", interrupts.GetInterruptData(processor, i.ToString()).Priority.Priority));
            }
        }

        /// <summary>
        /// For each GPIO cell, follows every terminal's signal to the terminal at its other end and
        /// finds the fixed function that the pad provides for that block, signal and instance. For
        /// each one found, it yields CYDEV_SetPinFunc__&lt;other cell&gt;__&lt;GPIO cell&gt; with
        /// the PDL pin-function name as its value. Permutable terminals also get a __PIN_MAP
        /// define. Each fm_vbat block gets fixed X0A and X1A pin-function defines.
        /// </summary>
        static IEnumerable<KeyValuePair<String, String>> GenerateIODefines(ICyDcDevice device, CyRsltOrErr<IDictionary<CyFmCell, CyFmBlock>> finalPlacement, CyFmChip chip)
        {
            HashSet<Tuple<String, String>> fixedFunctionsWithAlt = GetFixedFunctionsWithAlt(device.PinPackage);
            IDictionary<Tuple<String, String>, int> fixedFunctionSignalCounts = GetFixedFunctionSignalCounts(device.PinPackage);

            foreach (KeyValuePair<CyFmCell, CyFmBlock> placement in finalPlacement.Value)
            {
                CyFmBlock block = placement.Value;
                CyFmCell cell = placement.Key;
                CyPrimitiveBlockDef blockDef = device.DeviceParams.GetBlock(cell.BlockType);
                if (CySystemComponents.IsValidSystemComponent(blockDef.Name.ComponentName, CySystemComponents.Set.FM_DESIGNWIDERESOURCE_GPIO))
                {
                    CyPad pad = chip.GetPad(block.Instance);
                    foreach (CyFmTerminal term in cell.Terminals.Where(term => null != term.Signal))
                    {
                        // A signal links one source and one sink, and one of them is this
                        // terminal, so only the far end is processed.
                        foreach (CyFmTerminal otherTerm in new[] { term.Signal.Source, term.Signal.Sink })
                        {
                            if (otherTerm == term)
                            {
                                continue;
                            }

                            CyFmBlock destBlock;
                            finalPlacement.Value.TryGetValue(otherTerm.Cell, out destBlock);

                            GarreTecName name = new GarreTecName(otherTerm.Name);
                            CyPrimitiveBlockDef otherBlockDef = device.DeviceParams.GetBlock(otherTerm.Cell.BlockType);
                            // Terminals that the pad cannot reach through a fixed function produce
                            // no define.
                            CyFixedFunction ffb = pad.GetFFBFromPad(destBlock.BlockType, name.BaseName, false, destBlock.Instance);
                            if (null == ffb)
                            {
                                continue;
                            }

                            const String API_PREFIX = "CYDEV_";
                            String macroName = String.Format("{0}SetPinFunc__{1}__{2}", API_PREFIX, otherTerm.Cell.Name, cell.Name);
                            Tuple<String, String> key = new Tuple<String, String>(ffb.FFB, ffb.Signal);
                            // signalCount is the highest Wire value seen for this fixed function
                            // and signal across all bonded pads. It is -1 when every wire recorded
                            // is -1.
                            fixedFunctionSignalCounts.TryGetValue(key, out int signalCount);

                            // Inst represents a "path" out of the chip. It must be included for primitives with common hard-wired FFBs 
                            // or if the block is specifically signaled to always generate a Inst (e.g. Crystal block)
                            int instPadding = -1;
                            int wirePadding = 0;
                            // The padding width of the instance number is chosen in priority
                            // order: an explicit minimum width on the terminal, else the digit
                            // count of the resource count. The second case applies when the chip
                            // has several instances of the fixed function and it has no wires, or
                            // when the terminal always wants an instance. For example, a resource
                            // count of 16 gives floor(log10 16 + 1) = 2, so instance 3 is written
                            // as "03".
                            if (otherTerm.MinPaddingWidth >= 0)
                            {
                                instPadding = otherTerm.MinPaddingWidth;
                            }
                            else if (((chip.FFBInstMap[key.Item1].Count > 1) && (signalCount == -1)) || otherTerm.AlwaysGenerateInst)
                            {
                                instPadding = (int)Math.Floor(Math.Log10(device.DeviceParams.FmData.GetResourceCount(ffb.FFB)) + 1);
                            }

                            // Wire represents an input into a hard-wired block. This field is not used unless 
                            // the hard-wired block can be connected to multiple signals
                            if (signalCount != -1 && !otherTerm.NeverPad)
                            {
                                // The width is the digit count of the highest wire number. A
                                // highest wire of 12 gives 2, so wire 5 is written as "05".
                                wirePadding = (int)Math.Floor(Math.Log10(signalCount) + 1);
                            }

                            String inst = String.Empty;
                            if (instPadding >= 0)
                            {
                                inst = ffb.Inst.ToString(String.Format("D{0}", instPadding));
                            }

                            // Functions without wires get no wire part at all, not a zero-padded
                            // one.
                            String wire = (-1 == signalCount) ? String.Empty : ffb.Wire.ToString(String.Format("D{0}", wirePadding));

                            String pdlName = otherTerm.PdlName;
                            if (String.IsNullOrEmpty(pdlName))
                            {
                                pdlName = ffb.Signal;
                            }
                            String value = String.Format(" SetPinFunc_{0}{1}{2}{3}", otherBlockDef.ApiPrefix, pdlName, inst, wire);
                            // Functions that carry an alternate ID on any pad get the suffix, for
                            // example "_1".
                            if (fixedFunctionsWithAlt.Contains(key))
                            {
                                value = value + "_" + ffb.AltID;
                            }

                            yield return new KeyValuePair<String, String>(macroName, value);

                            if (otherTerm.IsPermutable)
                            {
                                String pinMapKey = String.Format("{0}__{1}__PIN_MAP", otherTerm.Cell.Name, cell.Name);
                                // The pin map is the instance when the function has no wires, and
                                // the wire number otherwise. The lookup here reassigns
                                // signalCount.
                                String pinMapValue = (!fixedFunctionSignalCounts.TryGetValue(key, out signalCount) || signalCount == -1)
                                                     ? ffb.Inst.ToString()
                                                     : ffb.Wire.ToString();
                                yield return new KeyValuePair<String, String>(pinMapKey, pinMapValue);
                            }
                        }
                    }
                }

                // The two VBAT pins are always emitted for each placed fm_vbat block, whether or
                // not anything is connected to them.
                if ("fm_vbat" == blockDef.Name.BaseName)
                {
                    String[] ios = new[] { "X0A", "X1A" };
                    foreach (String io in ios)
                    {
                        String macroName = String.Format("{0}SetPinFunc__{1}__{2}", "CYDEV_", cell.Name, io);
                        String value = String.Format(" SetPinFunc_{0}", io);
                        yield return new KeyValuePair<String, String>(macroName, value);
                    }
                }
            }
        }

        /// <summary>
        /// Collects every (fixed function, signal) pair that has an AltID above zero on at least
        /// one bonded pad. GenerateIODefines uses this set to decide whether to append the
        /// "_&lt;AltID&gt;" suffix.
        /// </summary>
        static HashSet<Tuple<String, String>> GetFixedFunctionsWithAlt(CyPinPackage package)
        {
            HashSet<Tuple<String, String>> fixedFunctionsWithAlt = new HashSet<Tuple<String, String>>();
            foreach (CyPad pad in package.BondedPads)
            {
                foreach (CyFixedFunction ffb in pad.FixedFunctions)
                {
                    if (ffb.AltID > 0)
                    {
                        fixedFunctionsWithAlt.Add(Tuple.Create(ffb.FFB, ffb.Signal));
                    }
                }
            }
            return fixedFunctionsWithAlt;
        }

        /// <summary>
        /// Records, for each (fixed function, signal) pair on the bonded pads, the largest Wire
        /// value seen, starting from -1. Pairs on pads A and B with wires 0 and 3 end with 3, and a
        /// pair whose wires are all -1 keeps -1.
        /// </summary>
        static IDictionary<Tuple<String, String>, int> GetFixedFunctionSignalCounts(CyPinPackage package)
        {
            Dictionary<Tuple<String, String>, int> fixedFunctionSignalCounts = new Dictionary<Tuple<string, string>, int>();
            foreach (CyPad pad in package.BondedPads)
            {
                foreach (CyFixedFunction ffb in pad.FixedFunctions)
                {
                    Tuple<String, String> key = new Tuple<String, String>(ffb.FFB, ffb.Signal);
                    int last = fixedFunctionSignalCounts.GetOrCreateEntry(key, () => -1);
                    fixedFunctionSignalCounts[key] = Math.Max(last, ffb.Wire);
                }
            }
            return fixedFunctionSignalCounts;
        }

        /// <summary>
        /// Copies each PDL system_*.h header into the current directory and edits it there. It
        /// registers the copy as a reference item that stands for the same file under the "pdl"
        /// folder beside the PDL path. All other PDL files are handled by the base generator.
        /// </summary>
        protected override CyErr AddPdlFile(Tuple<string, CyBuildType, bool> file)
        {
            String path = Path.Combine(m_options.PdlPath, file.Item1);

            String fileName = Path.GetFileName(path);
            if (fileName.StartsWith("system_") && (Path.GetExtension(file.Item1) == ".h"))
            {
                try
                {
                    String destPath = Path.Combine(Environment.CurrentDirectory, Path.GetFileName(file.Item1));
                    File.Copy(path, destPath, true);
                    FileInfo fi = new FileInfo(destPath);
                    // The copy can keep the source's read-only attribute, which would make the
                    // later write in EditSystemHeader fail.
                    fi.IsReadOnly = false;

                    CyErr err = EditSystemHeader(destPath);
                    if (err.IsNotOk)
                    {
                        return err;
                    }

                    // The reference target is built from the parent of the PDL path plus "pdl" and
                    // the file's relative path, and it is made relative to that same parent.
                    String referencePath = Path.Combine(Path.GetDirectoryName(m_options.PdlPath), "pdl", file.Item1);
                    CyRsltOrErr<CyAbsPath> fromPathOrErr = CyAbsPath.Convert(destPath);
                    CyRsltOrErr<CyAbsPath> toPathOrErr = CyAbsPath.Convert(referencePath);
                    CyRsltOrErr<CyAbsPath> relativeToPathOrErr = CyAbsPath.Convert(Path.GetDirectoryName(m_options.PdlPath));

                    // The first of the three path conversions that fails decides the error.
                    if (fromPathOrErr.IsNotOk)
                    {
                        err = fromPathOrErr.Error;
                    }
                    else if (toPathOrErr.IsNotOk)
                    {
                        err = toPathOrErr.Error;
                    }
                    else if (relativeToPathOrErr.IsNotOk)
                    {
                        err = relativeToPathOrErr.Error;
                    }
                    else
                    {
                        err = m_referenceItems.AddFile(fromPathOrErr.Value, toPathOrErr.Value, file.Item2, true, relativeToPathOrErr.Value, false);
                    }
                }
                catch (Exception e)
                {
                    return new CyErr(e);
                }
            }
            else
            {
                base.AddPdlFile(file);
            }

            return CyErr.Ok;
        }

        /// <summary>
        /// Writes cymetadata.c to the current directory: a comment header, an include of stdint.h
        /// and the metadata section produced from the device and the design-wide resources. It then
        /// registers the file as a C source.
        /// </summary>
        CyErr GenerateMetadataFile()
        {
            ICyDcDevice device = m_options.SelectedDevice;
            CyErr err = CyErr.Ok;

            using (TextWriter cymetadataWriter = new StreamWriter("cymetadata.c"))
            {
                cymetadataWriter.WriteLine(CyBasic.GetFileCommentC("cymetadata.c", String.Empty, "This file defines all extra memory spaces that need to be included."));
                cymetadataWriter.WriteLine();
                cymetadataWriter.WriteLine("#include \"stdint.h\"");

                err = CyFitter.WriteMetaDataSection(device, cymetadataWriter, m_options.TopProject.DWRMgr);
            }

            // Registration happens after the writer is disposed and whether or not the metadata
            // section succeeded. The section's error is still returned.
            m_buildItems.Add("cymetadata.c", new CyBuildItem(CyBuildType.SOURCE_C, String.Empty, false));
            return err;
        }
    }
}
