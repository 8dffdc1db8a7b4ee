/*
 * Generates the fitter's API output for a design, which includes the per-toolchain fitter include
 * files, the design-wide clock APIs, the datasheet info, the base generator's output and the
 * code-sharing archive files. The constructor scans the design's instances once to find whether
 * any of them imports or exports shared code. It keeps the two resulting flags as template entries
 * and wraps the fit dictionary with them. The same entries are appended to the design-wide
 * template dictionary. RunAPIGen runs the stages in a fixed order and stops at the first error.
 * Code-sharing archives are written last.
 */
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Systems;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Device.FitLib.Models;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Common.Db.GarreTec.Udb;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.ProjMgmt.Toolchains;
using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Common;


namespace NorleNo.Device.FitterPSoC
{
    /// <summary>
    /// Specialises CyApiGenerator by overriding its hooks for the API list, the design-wide
    /// template dictionary, the device includes and the block constants, and by adding the clock
    /// and code-sharing stages around the base run.
    /// </summary>
    public class SellaNia_ApiGen : CyApiGenerator
    {
        /// <summary>
        /// Flash start address given by the caller, emitted in decimal as PROJ_FIRST_FLS_BYTE.
        /// </summary>
        private readonly uint m_flsStartAddr;
        /// <summary>
        /// Flash start address given by the caller, emitted in decimal as USER_REQUEST_FLS_START.
        /// </summary>
        private readonly uint m_usrRequestFlsStartAddr;
        private CyDsOptions m_options;
        /// <summary>
        /// Holds exactly two entries, CYDEV_IS_EXPORTING_CODE and CYDEV_IS_IMPORTING_CODE, each "1"
        /// or "0". It is computed once in the constructor and reused by the wrapped fit dictionary
        /// and by GenerateDWCompTemplateApiDict.
        /// </summary>
        private readonly IEnumerable<KeyValuePair<string, string>> m_codeSharingEntries;

        public SellaNia_ApiGen(CyFullDesign fullDesign, CyDsOptions options,
            CyReadonlyCodeGenDict fitDict, CyPathDictionary<CyBuildItem> buildItems,
            CyReferencePathDict referenceItems, CyReportFile rptFile,
            ICollection<string> usedComps, UInt32 flsStartAddr, UInt32 usrRequestFlsStartAddr)
            : base(fullDesign, options, fitDict, buildItems, referenceItems, rptFile, usedComps,
            CyFitter.DsFitMsgMgr)
        {
            m_options = options;
            m_flsStartAddr = flsStartAddr;
            m_usrRequestFlsStartAddr = usrRequestFlsStartAddr;
            // Runs after the base constructor body and after m_options is set, because
            // GetCodeSharingEntries reads m_options.TopProject and walks the elaborated design.
            m_codeSharingEntries = GetCodeSharingEntries();
            // Replaces the fit dictionary the base constructor received with a wrapper built from
            // it and the code-sharing entries, so later lookups through m_fitDict see both.
            m_fitDict = new CyReadonlyCodeGenDict(fitDict, m_codeSharingEntries);
        }

        /// <summary>
        /// Static entry point that builds a generator from the caller's inputs and returns the
        /// result of its RunAPIGen, passing back the extra elaboration dependencies.
        /// </summary>
        internal static CyErr InvokeAPIGen(CyFullDesign fullDesign,
            CyDsOptions options,
            CyReadonlyCodeGenDict fitDict, CyPathDictionary<CyBuildItem> buildItems,
            CyReferencePathDict referenceItems, CyReportFile rptFile,
            ICollection<string> usedComps, UInt32 flsStartAddr, UInt32 usrRequestFlsStartAddr,
            out IEnumerable<string> additionalElabDeps)
        {
            var apiGen = new SellaNia_ApiGen(fullDesign, options, fitDict, buildItems,
                referenceItems, rptFile, usedComps, flsStartAddr, usrRequestFlsStartAddr);

            return apiGen.RunAPIGen(out additionalElabDeps);
        }

        /// <summary>
        /// Include files depend on the device: a PSoC3 device gets only the Keil file, and a device
        /// without driver-style APIs gets the GNU, RV and IAR files. Devices with driver-style APIs
        /// get none here. Clock APIs, datasheet info, the base run and code sharing then follow in
        /// order.
        /// </summary>
        protected override CyErr RunAPIGen(out IEnumerable<String> additionalElabDeps)
        {
            CyErr err = CyErr.Ok;
            // Gives the out parameter a value, so every early return leaves the caller an empty
            // sequence rather than an unassigned one.
            additionalElabDeps = new string[0];

            if (CyDcUtils.IsPSoC3(m_options.SelectedDevice))
            {
                err = GenerateFitterHeader("cyfitterkeil.inc", CyIncludeFileType.Keil);
            }
            else if (!CyDcUtils.UsesDriverStyleApis(m_options.SelectedDevice))
            {
                err = GenerateFitterHeader("cyfittergnu.inc", CyIncludeFileType.Gnu);
                // Each later include file is generated only if the previous one succeeded, so the
                // first failure is the one that gets reported.
                if (err.IsOk)
                    err = GenerateFitterHeader("cyfitterrv.inc", CyIncludeFileType.Rv);
                if (err.IsOk)
                    err = GenerateFitterHeader("cyfitteriar.inc", CyIncludeFileType.Iar);
            }

            if (err.IsNotOk)
                return err;

            if ((err = GenerateClockAPIs()).IsNotOk)
                return err;

            if ((err = CyDatasheetGen.GenerateDatasheetInfo(m_fullDesign, m_options)).IsNotOk)
                return err;

            // The base generator runs only after the clock and datasheet stages succeed, and only
            // its success lets code-sharing archives be handled.
            if ((err = base.RunAPIGen(out additionalElabDeps)).IsNotOk)
                return err;

            return HandleCodeSharingArchives();
        }

        /// <summary>
        /// Walks every instance whose customizer provider offers a shared-code customizer and asks
        /// it for the sharing mode. For each instance that is not NONE, it writes an archive file
        /// and records it either as an export or, for imports, against the imported archive's
        /// project-relative path. Both lists then go into the fitter data file, and three empty
        /// linker files are created. Any failure stops the pass and returns the error.
        /// </summary>
        private CyErr HandleCodeSharingArchives()
        {
            // Reused across instances; each IMPORT instance overwrites it through
            // GetImportedCSAFile.
            string impCSAFilePath = null;
            // Local archive file names of instances in EXPORT mode, handed to
            // WriteCodeSharingExport.
            var importFiles = new CyVector<string>();
            // Maps the project-relative path of each imported archive to the local .cycsa file
            // written for that instance, handed to WriteCodeSharingImport.
            var importMapping = new CyDictionary<string, string>();

            foreach (var inst in CyHdlGenerator.InstEnumerator(m_fullDesign.ElabRoot, m_bindContext))
            {
                CyRsltOrErr<CyInstCustomizerProvider> provRes = GetInstCustProvider(inst);

                if (provRes.IsOk)
                {
                    var custProvider = provRes.Value;

                    var sharedCodeCustomizer = custProvider.GetSharedCodeCustomize_v1();
                    if (sharedCodeCustomizer != null)
                    {
                        var instName = inst.ComponentName;
                        CyComponentMaster blk = m_options.TopProject.Library.GetComponentMaster(instName, m_bindContext.ComponentSelector);

                        // The instance manager lives only for the duration of the query. A
                        // continue or return inside this block still disposes it.
                        using (var mgr = new CyInstMgr(inst, m_bindContext, null))
                        {
                            ICyInstQuery_v1 query;

                            query = mgr.GetInstEditV1();

                            CyCodeSharingMode_v1 mode;
                            CyCustErr err;
                            // A customizer that throws is reported as a customizer bug, and the
                            // whole pass ends with that exception as the error.
                            try
                            {
                                err = sharedCodeCustomizer.GetCodeSharingMode(query, out mode);
                            }
                            catch (Exception ex)
                            {
                                sdb.CustomizerBug(CyFitter.DsFitMsgMgr, inst.ComponentName, "GetCodeSharingMode", ex.ToString());
                                return new CyErr(ex);
                            }

                            if (err.IsNotOk)
                            {
                                sdb.CustomizerBug(CyFitter.DsFitMsgMgr, inst.ComponentName, "GetCodeSharingMode", err.Message);
                                return new CyErr(err.Message);
                            }

                            // Instances that neither import nor export are skipped, and no archive
                            // or mapping is produced for them.
                            if (mode == CyCodeSharingMode_v1.NONE)
                                continue;
                            // else - subsequent code is executed for both export and import 
                            //        The exact different actions are later (see below)

                            string fullIdPrefix = string.Empty;

                            // Without a shared master the prefix stays empty. If the Doc.APIPrefix
                            // value is not a string, the as-cast makes the prefix null.
                            if (inst.SharedMaster != null)
                            {
                                ICyDocProp prefix_DocProp = inst.SharedMaster.DocProps.Lookup("Doc.APIPrefix");
                                fullIdPrefix = prefix_DocProp.Value as string;
                            }

                            CyRsltOrErr<CyCodeSharingArchive> create = CyCodeSharingArchive.Create(inst.HierName, blk, fullIdPrefix, sharedCodeCustomizer, query);
                            if (create.IsOk)
                            {
                                var csa = create.Value;
                                // The name has no directory, so the archive is written relative to
                                // the current working directory, for example an instance named
                                // "Top_A" gives "Top_A.cycsa".
                                string filename = csa.InstHierName + ".cycsa";

                                try
                                {
                                    var settings = new XmlWriterSettings();
                                    settings.Indent = true;
                                    // The archive is written before the mode is examined, so
                                    // exporting and importing instances both leave a local .cycsa
                                    // file registered as a build item.
                                    using (var writer = XmlWriter.Create(filename, settings))
                                    {
                                        csa.WriteXml(writer);

                                        m_buildItems.Add(filename, new CyBuildItem(CyBuildType.NONE, string.Empty, false));
                                    }

                                    if (mode == CyCodeSharingMode_v1.EXPORT)
                                        importFiles.Add(filename);
                                    else if (mode == CyCodeSharingMode_v1.IMPORT)
                                    {
                                        err = sharedCodeCustomizer.GetImportedCSAFile(query, out impCSAFilePath);
                                        // create.IsOk is already true inside this branch, so only
                                        // the customizer's result decides the outcome here.
                                        if (err.IsOk && create.IsOk)
                                        {
                                            // A path that is not absolute is taken relative to the
                                            // project directory. Either way it is then converted
                                            // back to a path relative to that directory, so the
                                            // mapping key does not depend on how the customizer
                                            // wrote it.
                                            var abs = CyAbsPath.Convert(impCSAFilePath);
                                            if (abs.IsNotOk)
                                                abs = m_options.TopProject.DirectoryName.Append(impCSAFilePath);

                                            if (abs.IsOk)
                                            {
                                                string rel = CyPerPath.Convert(abs.Value, m_options.TopProject.DirectoryName).Value.ToString();
                                                importMapping.Add(rel, filename);
                                            }
                                            else
                                            {
                                                bse.InvalidFileName(CyFitter.DsFitMsgMgr, impCSAFilePath, abs.Error.ToString());
                                                return abs.Error;
                                            }
                                        }
                                        else
                                        {
                                            sdb.CustomizerBug(CyFitter.DsFitMsgMgr, inst.ComponentName, "GetImportedCSAFile", err.Message);
                                            return new CyErr(err.Message);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    bse.UnableToOpenFileForWrite(CyFitter.DsFitMsgMgr, filename, ex.Message);
                                    return new CyErr(ex);
                                }
                            }
                            else
                            {
                                // A failed archive creation is reported as a customizer bug, also
                                // echoed to the report file, and ends the pass.
                                sdb.CustomizerBug(CyFitter.DsFitMsgMgr, inst.ComponentName, "GetCodeSharing", create.Error.Message);
                                m_rptFile.ReportFileStream.WriteLine(create.Error.Message);
                                return new CyErr(create.Error.Message);
                            }
                        }
                    }
                }
            }

            // The export list is written first; the import mapping is written only if that
            // succeeded, and either failure is echoed to the report file.
            CyErr result;
            if ((result = CyPkFitFile.WriteCodeSharingExport(m_options.FitterDataFile, importFiles)).IsOk)
                result = CyPkFitFile.WriteCodeSharingImport(m_options.FitterDataFile, importMapping);

            if (result.IsNotOk)
            {
                m_rptFile.ReportFileStream.WriteLine(result.Message);
                return result;
            }

            // These files are created even when no instance shares code, so the build always finds
            // them.
            var customLds = new List<string>
                {
                    "cycodeshareimport.ld",
                    "cycodeshareexport.ld",
                    "cycodeshareimport.scat",
                };

            foreach (var customLd in customLds)
            {
                try
                {
                    // Opening with append set to false creates the file or truncates an existing
                    // one; the empty using block leaves it empty and closes it at once.
                    using (var writer = new StreamWriter(customLd.ToString(), false)) { }

                    m_buildItems.Add(customLd, new CyBuildItem(CyBuildType.NONE, string.Empty, false));
                }
                catch (Exception ex)
                {
                    bse.UnableToOpenFileForWrite(CyFitter.DsFitMsgMgr, customLd.ToString(), ex.Message);
                    return new CyErr(ex);
                }
            }

            return CyErr.Ok;
        }

        /// <summary>
        /// Adds one generated header to the base API list when the component master has a UDB
        /// representation. Base errors pass through unchanged.
        /// </summary>
        protected override CyRsltOrErr<IEnumerable<CyAPICustomizer>> GetAPIList(string blockName,
            string instName, CySymbol master, CyTemplateAPIDict buildTypeDict,
            bool isBootComponent, CyComponentMaster blk)
        {
            var rslt = base.GetAPIList(blockName, instName, master, buildTypeDict, isBootComponent, blk);
            if (rslt.IsNotOk)
                return rslt;

            // A new list is built from the base result with the UDB header appended last, so the
            // base's own entries keep their order.
            if (blk.HasRepresentation(CyComponentRepTypeEnums.Udb))
                rslt = new CyRsltOrErr<IEnumerable<CyAPICustomizer>>(new List<CyAPICustomizer>(rslt.Value)
                  {
                      GenerateUdbEditorHeader(blk, instName) 
                  });

            return rslt;
        }

        /// <summary>
        /// Builds "&lt;instName&gt;_defs.h" in memory: a C file comment, an include-guard start,
        /// the UDB model's header contents for the instance, and the matching guard end. The text
        /// is returned as an API customizer with no template substitutions.
        /// </summary>
        private CyAPICustomizer GenerateUdbEditorHeader(CyComponentMaster blk, string instName)
        {
            CalroLiaModel udbModel = CyHdlGenerator.LoadUdbModelFromMst(blk);

            string filename = instName + "_defs.h";
            CyIncludeFileType type = CyIncludeFileType.C;

            var result = new StringBuilder();

            using (IndentedTextWriter sw = new IndentedTextWriter(new StringWriter(result)))
            {
                sw.WriteLine(CyBasic.GetFileCommentC(filename, "", "It contains defines for UDB editor content and should not be modified."));
                // The same identifier, derived from the file name, opens and closes the guard, so
                // the start and end calls must receive the same value.
                var identName = GenIdentNameFromPath(filename);
                // add the comment guard
                GenerateHeaderGuardStart(sw, identName, type);
                udbModel.GenerateHeaderFileContents(instName, sw);
                // add the comment guard
                GenerateHeaderIncludeGuardEnd(sw, identName, type);
            }

            // UTF8Encoding(false) writes the header without a byte-order mark.
            return new CyAPICustomizer(string.Empty, filename, result.ToString(), new UTF8Encoding(false),
                new Dictionary<string, string>());
        }

        /// <summary>
        /// Generates one design-wide clock's APIs. It builds the API list through this class's
        /// GetAPIList, so UDB headers are included, and runs the customizer when one exists. The
        /// templates are then processed with a clock-chain expression context built from the
        /// parameter values.
        /// </summary>
        private CyErr GenerateDesignWideClockAPI(string blockName, Dictionary<string, string> paramValues,
            CySymbol master, CyTemplateAPIDict buildTypeDict, CyInstCustomizerProvider custProvider)
        {
            // Get the instance name from the parameter values
            string instName = paramValues["INSTANCE_NAME"];

            CyLibrary library = m_options.TopProject.Library;
            CyComponentMaster blk = library.GetComponentMaster(blockName, m_options.Selector);

            // The clock is never treated as a boot component here.
            CyRsltOrErr<IEnumerable<CyAPICustomizer>> buildListRslt = GetAPIList(
                blockName, instName, master, buildTypeDict, false, blk);

            if (buildListRslt.IsNotOk)
                return buildListRslt.Error;

            if (custProvider.HasCustomizer)
            {
                var customizeRslt = DoAPICustomization(blockName, custProvider, null, buildListRslt.Value);

                if (customizeRslt.IsNotOk)
                    return customizeRslt.Error;
            }

            // The clock chain supplies the values that template expressions resolve against for
            // this clock instance.
            ICyExprContext clkChain = new DralaLixWideClkChain(instName, master, m_options.TopProject, paramValues);
            CyErr err = base.ProcessTemplateFiles(instName, buildListRslt.Value, clkChain);

            return err;
        }

        /// <summary>
        /// Extends the base design-wide template dictionary with entries for project type,
        /// bootloader role, DMA, heap and stack, flash addresses, bootloader images and ECC/EEPROM.
        /// It also adds PSoC 4 linker sections and code sharing. Dictionary.Add throws if the base
        /// already holds any of these keys.
        /// </summary>
        protected override Dictionary<string, string> GenerateDWCompTemplateApiDict(ICyDcDevice device,
            LanlaToProjectPSoCExe proj, CySystemModel sysModel)
        {
            Dictionary<String, string> APIDict = base.GenerateDWCompTemplateApiDict(device, proj, sysModel);
            String projectVariation = m_fullDesign.ElabVariation.ToString();
            APIDict.Add("CYDEV_PROJ_TYPE", projectVariation);

            // "1" for BootloadableApp and BootloadableApp_Traditional_Bootloader only; the latter
            // also sets CYDEV_IS_BOOTLOADER to "1".
            APIDict.Add("CYDEV_IS_BOOTLOADABLE", ((m_fullDesign.ElabVariation == DralaLixProjectVariation.BootloadableApp) ||
                                                  (m_fullDesign.ElabVariation == DralaLixProjectVariation.BootloadableApp_Traditional_Bootloader)) ?
                                                "1" : "0");
            // Same four variations that set CYDEV_BOOTLOADER_ENABLE in GenerateAllBlockConstants.
            APIDict.Add("CYDEV_IS_BOOTLOADER", ((m_fullDesign.ElabVariation == DralaLixProjectVariation.Bootloader) ||
                                                   (m_fullDesign.ElabVariation == DralaLixProjectVariation.Bootloader_Traditional_Apps) ||
                                                   (m_fullDesign.ElabVariation == DralaLixProjectVariation.Bootloadable_Traditional_Bootloader_Traditional_Apps) ||
                                                   (m_fullDesign.ElabVariation == DralaLixProjectVariation.BootloadableApp_Traditional_Bootloader)) ?
                                                "1" : "0");

            // The cast throws InvalidCastException if the system model does not implement
            // IAlleMexConfigurationQuery.
            var configurationDmaEnabled = ((IAlleMexConfigurationQuery)sysModel).DmaEnabled;
            APIDict.Add("CYDEV_CONFIGURATION_DMA", configurationDmaEnabled ? "1" : "0");
            // The two RV scatter entries exist only when configuration DMA is enabled. Templates
            // that reference them get no key otherwise.
            if (configurationDmaEnabled == true)
            {
                APIDict.Add("CY_RV_DMA_INIT_SECTION", "* (.dma_init, +FIRST)");
                APIDict.Add("CY_RV_DMA_INIT_SEC_DESC",
                    Environment.NewLine +
                    "    DMA_INIT +0" + Environment.NewLine +
                    "    {" + Environment.NewLine +
                    "        * (.dma_init)" + Environment.NewLine +
                    "    }" + Environment.NewLine +
                    "    ScatterAssert(ImageLimit(DMA_INIT) < 0x10000) ;DMA Init must be within the first 64k of flash" + Environment.NewLine);
            }
            
            String fitterDataFilename = m_options.WarpFitOptions.FitterDataFileName;

            // Heap and stack sizes are emitted only for PSoC5 and M0S8 devices, and each only when
            // the system model has a value for it.
            if (CyDcUtils.IsPSoC5(device) || CyDcUtils.IsM0S8(device))
            {
                CySystemDataInfo systemDataInfo = sysModel.GetSystemData("CYDEV_HEAP_SIZE");
                if (systemDataInfo != null)
                {
                    APIDict.Add("CYDEV_HEAP_SIZE", systemDataInfo.Value);
                }

                systemDataInfo = sysModel.GetSystemData("CYDEV_STACK_SIZE");
                if (systemDataInfo != null)
                {
                    APIDict.Add("CYDEV_STACK_SIZE", systemDataInfo.Value);
                }
            }

            // Written in decimal, for example a start address of 0x100 becomes "256".
            APIDict.Add("PROJ_FIRST_FLS_BYTE", m_flsStartAddr.ToString());

            // Get and output bootloader info
            int applicationImages = 1;
            bool eepromInBootloader = false;
            uint checksumExcludeSize = 0;
            int firstAvailableMetaRow = 0;
            if (m_fullDesign.ElabVariation == DralaLixProjectVariation.BootloadableApp ||
                m_fullDesign.ElabVariation == DralaLixProjectVariation.BootloadableApp_Traditional_Bootloader)
            {
                // A read failure is not reported. The defaults are kept, and checksumExcludeSize
                // stays 0.
                var blData = CyPkFitFile.ReadBootloadableData(fitterDataFilename);

                CyBootloaderData bootloaderData = null;
                if (blData.IsOk)
                {
                    // Bootloader data is looked up under the project's virtual directory name; a
                    // null result leaves the defaults in place.
                    bootloaderData = blData.Value.GetBootloaderData(proj.VirtualDirectoryName);
                }

                if (bootloaderData != null)
                {
                    eepromInBootloader = bootloaderData.HasEeprom;
                    // If we have multiple applications generate what we need
                    if (bootloaderData.ApplicationImages > 1)
                    {
                        applicationImages = bootloaderData.ApplicationImages;
                        for (int i = 1; i <= applicationImages; ++i)
                        {
                            uint lowAddress, highAddress;
                            proj.GetIndexedLoadableApplicationFlashMemoryRange(blData.Value,
                                i - 1, out lowAddress, out highAddress);
                            APIDict.Add(string.Format("APP_IMAGE_{0}_START", i), lowAddress.ToString());
                        }
                    }
                    // Row 1 once bootloader data is found. Row 2 only when the copier is enabled,
                    // there is a single image, and the variation is plain BootloadableApp.
                    firstAvailableMetaRow = 1;
                    if (bootloaderData.CopierEnabled 
                        && applicationImages == 1
                        && m_fullDesign.ElabVariation == DralaLixProjectVariation.BootloadableApp)
                    {
                        firstAvailableMetaRow = 2;
                    }
                }

                // Added for these families even when the bootloader data could not be read.
                if (CyDcUtils.IsM0S8(device) || CyDcUtils.IsPSoC5(device))
                {
                    // the linker must ensure that this ICF is used (and not toolchain default)
                    APIDict.Add("CYDEV_BTLDR_ICF", string.Format("include \"{0}\";", "cybootloader.icf"));
                }
                
                if (blData.IsOk)
                    checksumExcludeSize = blData.Value.ChecksumExcludeSize;
            }

            // Both entries are always added, with their defaults when no bootloader data applies.
            APIDict.Add("FIRST_AVAILABLE_META_ROW", firstAvailableMetaRow.ToString());

            APIDict.Add("CYDEV_CHECKSUM_EXCLUDE_SIZE", checksumExcludeSize.ToString());

            if (CyDcUtils.IsP35(device))
            {
                UInt32 rowSizeInBytes = device.DeviceParams.FlashRowSizeBytes;
                // Integer division by 8, for example a 256-byte flash row gives "32".
                APIDict.Add("CYDEV_ECC_ROW_SIZE", (rowSizeInBytes / 8).ToString());

                UInt32 eeSize = CyDcUtils.GetMemSizeInBytes(device, CyDevCatRsc.EEPROM);
                APIDict.Add("CYDEV_EE_SIZE", eeSize.ToString());

                if (m_fullDesign.ElabVariation == DralaLixProjectVariation.BootloadableApp)
                {
                    // Only plain BootloadableApp gets this entry; other variations leave it out.
                    APIDict.Add("CYDEV_EE_IN_BTLDR", eepromInBootloader ? "1" : "0");
                }
            }

            APIDict.Add("USER_REQUEST_FLS_START", m_usrRequestFlsStartAddr.ToString());
            APIDict.Add("CYDEV_APPLICATION_IMAGES", applicationImages.ToString());

            // M0S8 devices get the data offset and the RV and GCC bootloader-run sections. A null
            // project is treated like SingleApp: offset "0" and empty sections.
            if ((CyDcUtils.IsM0S8(device)))
            {
                if (proj != null)
                {
                    // Every variation other than SingleApp, including a bootloader, uses offset
                    // "1".
                    if (m_fullDesign.ElabVariation != DralaLixProjectVariation.SingleApp)
                    {
                        APIDict.Add("CY_PSOC4_DATA_OFFSET", "1");
                    }
                    else
                    {
                        APIDict.Add("CY_PSOC4_DATA_OFFSET", "0");
                    }
                    if (m_fullDesign.ElabVariation == DralaLixProjectVariation.SingleApp)
                    {
                        APIDict.Add("CY_RV_BTLDR_RUN_SECTION", string.Empty);
                        APIDict.Add("CY_GCC_BTLDR_RUN_SECTION", string.Empty);
                    }
                    else
                    {
                        // These text blocks are inserted verbatim into the linker templates.
                        APIDict.Add("CY_RV_BTLDR_RUN_SECTION",
                            Environment.NewLine +
                            "    BTLDR_RUN +0 UNINIT" + Environment.NewLine +
                            "    {" + Environment.NewLine +
                            "        * (.bootloaderruntype)" + Environment.NewLine +
                            "    }" + Environment.NewLine);
                        APIDict.Add("CY_GCC_BTLDR_RUN_SECTION",
                            Environment.NewLine +
                            "    .btldr_run (NOLOAD) : ALIGN(8)" + Environment.NewLine +
                            "    {" + Environment.NewLine +
                            "        KEEP(*(.bootloaderruntype))" + Environment.NewLine +
                            "    }" + Environment.NewLine);
                    }
                }
                else
                {
                    APIDict.Add("CY_PSOC4_DATA_OFFSET", "0");
                    APIDict.Add("CY_RV_BTLDR_RUN_SECTION", string.Empty);
                    APIDict.Add("CY_GCC_BTLDR_RUN_SECTION", string.Empty);
                }
            }

            // Adds the two code-sharing flags computed in the constructor last, so templates see
            // them alongside the device entries.
            foreach (var kvp in m_codeSharingEntries)
                APIDict.Add(kvp.Key, kvp.Value);

            return APIDict;
        }

        /// <summary>
        /// Devices with driver-style APIs get the single cy_device_headers.h include for every file
        /// type. Other devices get a _trm include for the file's toolchain, preceded by the base
        /// device include on P35 devices. File types not listed in the switch get no device
        /// include.
        /// </summary>
        protected override void GenerateHeaderDeviceInclude(ICyDcDevice device, TextWriter dst, CyIncludeFileType type)
        {
            bool isPsocOrPsocLp = CyDcUtils.IsP35(device);

            if (CyDcUtils.UsesDriverStyleApis(device) == false)
            {
                switch (type)
                {
                    case CyIncludeFileType.C:
                        if (isPsocOrPsocLp)
                            GenerateHeaderInclude(dst, type, "cydevice.h");
                        GenerateHeaderInclude(dst, type, "cydevice_trm.h");
                        break;
                    case CyIncludeFileType.Keil:
                        if (isPsocOrPsocLp)
                            GenerateHeaderInclude(dst, type, "cydevicekeil.inc");
                        GenerateHeaderInclude(dst, type, "cydevicekeil_trm.inc");
                        break;
                    case CyIncludeFileType.Gnu:
                        if (isPsocOrPsocLp)
                            GenerateHeaderInclude(dst, type, "cydevicegnu.inc");
                        GenerateHeaderInclude(dst, type, "cydevicegnu_trm.inc");
                        break;
                    case CyIncludeFileType.Rv:
                        if (isPsocOrPsocLp)
                            GenerateHeaderInclude(dst, type, "cydevicerv.inc");
                        GenerateHeaderInclude(dst, type, "cydevicerv_trm.inc");
                        break;
                    case CyIncludeFileType.Iar:
                        if (isPsocOrPsocLp)
                            GenerateHeaderInclude(dst, type, "cydeviceiar.inc");
                        GenerateHeaderInclude(dst, type, "cydeviceiar_trm.inc");
                        break;
                }
            }
            else
            {
                GenerateHeaderInclude(dst, type, "cy_device_headers.h");
            }
        }

        /// <summary>
        /// Emits the base block constants, then CYDEV_BOOTLOADER_ENABLE. The value is "1" for the
        /// same four bootloader variations as CYDEV_IS_BOOTLOADER, and "0" when there is no top
        /// project.
        /// </summary>
        protected override void GenerateAllBlockConstants(TextWriter dst, CyIncludeFileType type,
            ICollection<CySystemComponents.Set> whiteList = null, ICollection<CySystemComponents.Set> blackList = null)
        {
            base.GenerateAllBlockConstants(dst, type, whiteList, blackList);
            var bootloaderEnable = false;

            if (m_options.TopProject != null)
            {
                bootloaderEnable = (
                    m_fullDesign.ElabVariation == DralaLixProjectVariation.Bootloader
                    || m_fullDesign.ElabVariation == DralaLixProjectVariation.Bootloader_Traditional_Apps
                    || m_fullDesign.ElabVariation == DralaLixProjectVariation.Bootloadable_Traditional_Bootloader_Traditional_Apps
                    || m_fullDesign.ElabVariation == DralaLixProjectVariation.BootloadableApp_Traditional_Bootloader
                    );
            }

            // Create global variable CYDEV_BOOTLOADER_ENABLE
            // only if there is no white list, this is because this define is not exclusive
            // to systems and can be defined by other components.
            if (whiteList == null)
            {
                GenerateHeaderDefine(dst, "CYDEV_BOOTLOADER_ENABLE", (bootloaderEnable) ? "1" : "0", type);
            }
        }

        /// <summary>
        /// Looks up the design-wide clock model and its component master; if either is missing, no
        /// clock API is generated and Ok is returned. The clock symbol is acquired once and is null
        /// if that fails. A clock with System scope, a non-direct connection and a parameter
        /// dictionary gets its APIs generated, but only when its component has a customizer.
        /// </summary>
        private CyErr GenerateClockAPIs()
        {
            // Get the system clock model from the project
            var clockMgrObj = m_options.TopProject.DWRMgr.GetResourceModel<ICyClockModel>(CyResourceType.Clock);
            if (clockMgrObj != null)
            {
                // Find the component name to use to generate the clock
                string clockCompName = clockMgrObj.GetDesignWideClockCompName();
                CyComponentMaster clockMaster = m_bindContext.Library.GetComponentMaster(clockCompName,
                                                                                         m_bindContext.
                                                                                             ComponentSelector);

                if (clockMaster == null)
                    return CyErr.Ok;

                string clockSymbolPath = clockMaster.GetFileName(CyComponentRepTypeEnums.Sym);
                CySymbolCache cache = GarreTecFactory.GetAppPlugin().SymbolFactory;
                var clockSymbolRslt = cache.AcquireSharedModel(clockSymbolPath);
                CySymbol clockSymbol = clockSymbolRslt.IsNotOk ? null : clockSymbolRslt.Value;

                // Shared across loop iterations; each GetCustomizerProvider call overwrites it
                // through the out parameter.
                CyInstCustomizerProvider customProvider = default(CyInstCustomizerProvider);

                // Find the set of clocks that need to be generated and have a user load
                foreach (var clockId in clockMgrObj.ConfigurableClockIDs)
                {
                    CyClockScope clockScope = clockMgrObj.GetClockScope(clockId);
                    // Only System-scope clocks are handled; any other scope falls through the
                    // switch and is skipped.
                    switch (clockScope)
                    {
                        case CyClockScope.System:
                            {
                                if (!clockMgrObj.GetClockIsDirectConnect(clockId))
                                {
                                    var paramValues = clockMgrObj.GetAPIParamDict(clockId);

                                    if (paramValues != null)
                                    {
                                        var dict = new CyTemplateAPIDict(paramValues);

                                        // The parameter dictionary must contain CY_COMPONENT_NAME,
                                        // or the indexer throws KeyNotFoundException.
                                        var compName = paramValues["CY_COMPONENT_NAME"];
                                        var compName2 = new CyCompName(compName);
                                        // get the (all instances) customizer provider
                                        CyInst.GetCustomizerProvider(compName2, m_bindContext, out customProvider);
                                        if (customProvider.HasCustomizer)
                                            GenerateDesignWideClockAPI(compName, paramValues, clockSymbol, dict, customProvider);
                                    }
                                }
                                break;
                            }
                    }
                }
            }
            return CyErr.Ok;
        }

        /// <summary>
        /// Scans the same instances as HandleCodeSharingArchives but only ORs together whether any
        /// instance imports or exports. A customizer failure is reported and ends the scan with the
        /// flags gathered so far. Once both flags are set, the rest of the instances are not
        /// checked.
        /// </summary>
        private IEnumerable<KeyValuePair<string, string>> GetCodeSharingEntries()
        {
            bool importing = false, exporting = false;
            foreach (var inst in CyHdlGenerator.InstEnumerator(m_fullDesign.ElabRoot, m_bindContext))
            {
                CyRsltOrErr<CyInstCustomizerProvider> provRes = GetInstCustProvider(inst);

                if (provRes.IsOk)
                {
                    var custProvider = provRes.Value;

                    var sharedCodeCustomizer = custProvider.GetSharedCodeCustomize_v1();
                    if (sharedCodeCustomizer != null)
                    {
                        var instName = inst.ComponentName;
                        CyComponentMaster blk = m_options.TopProject.Library.GetComponentMaster(instName, m_bindContext.ComponentSelector);

                        using (var mgr = new CyInstMgr(inst, m_bindContext, null))
                        {
                            ICyInstQuery_v1 query;

                            query = mgr.GetInstEditV1();

                            CyCodeSharingMode_v1 mode;
                            CyCustErr err;
                            try
                            {
                                err = sharedCodeCustomizer.GetCodeSharingMode(query, out mode);
                            }
                            catch (Exception ex)
                            {
                                sdb.CustomizerBug(m_messageManager, inst.ComponentName, "GetCodeSharingMode", ex.ToString());
                                // This break leaves the whole instance loop, not just this
                                // instance, so later instances are never queried.
                                break;     
                            }

                            if (err.IsNotOk)
                            {
                                sdb.CustomizerBug(m_messageManager, inst.ComponentName, "GetCodeSharingMode", err.Message);
                                break;
                            }

                            importing |= (mode == CyCodeSharingMode_v1.IMPORT);
                            exporting |= (mode == CyCodeSharingMode_v1.EXPORT);

                            if (importing && exporting)
                                break;
                        }
                    }
                }
            }
            // Returned in fixed order, exporting first. For example, one IMPORT instance and no
            // EXPORT instance gives "0" and "1".
            return new[]{
                new KeyValuePair<string, string>("CYDEV_IS_EXPORTING_CODE", (exporting) ? "1" : "0"),
                new KeyValuePair<string, string>("CYDEV_IS_IMPORTING_CODE", (importing) ? "1" : "0"),
            };
        }
    }
}
