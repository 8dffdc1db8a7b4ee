/*
 * Builds the name-to-value table of generated C header definitions for a fitted PSoC design, and
 * collects the extra source files that special cells produce. GenerateFitterHeader fills a single
 * dictionary. It adds the shared headers first, then the chip-die and revision numbers, then
 * bootloader data when an elaborated design exists, and finally the data of the mapped design:
 * UDBs, special cells, removed components, debug and port-alias entries, components and clocks.
 * Every step uses Dictionary.Add, so the same key coming from two steps throws ArgumentException;
 * only the port-alias step checks first. The finished table is returned wrapped in a
 * CyReadonlyCodeGenDict.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Extensions.Common;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitLib.Models;
using NorleNo.Device.FitLib;
using System.Linq;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    internal static class CyPkHeaderGen
    {
        #region Constants: CyBootloader...
        /// <summary>
        /// Key prefix; each checksum kind is appended to it, giving CYDEV_BOOTLOADER_CHECKSUM_BASIC
        /// and CYDEV_BOOTLOADER_CHECKSUM_CRC.
        /// </summary>
        private const string BootloaderChecksumInfo = "CYDEV_BOOTLOADER_CHECKSUM";
        private const string BootloaderIOCompInfo = "CYDEV_BOOTLOADER_IO_COMP";
        /// <summary>
        /// Each member's number is written as the value of its checksum key, so BASIC gives "0" and
        /// CRC gives "1".
        /// </summary>
        private enum CyBootloaderChecksum { BASIC=0, CRC=1 }
        #endregion

        // ==============================================================================
        //  GenerateFitterHeader
        // ==============================================================================
        public static CyReadonlyCodeGenDict GenerateFitterHeader(LanlaToProjectPSoCExe proj, string fitFile,
            CyPkDesignMapped mappedDesign)
        {
            // Shared by every generator below; keys must be unique across all of them.
            var cgDict = new Dictionary<string, string>();

            CyDcPlugin plugin = CyDcPlugin.GetAppPlugin();
            ICyDcDevice device = plugin.DeviceCatalog.GetDevice( mappedDesign.DB.Options.DeviceName );

            // Common headers go in before the mapped-design data, which fixes which step fails
            // first if a key repeats.
            AddCommonHeaders(proj, device, fitFile, mappedDesign.Chip.DwrModels, cgDict);
            GenerateMappedDesignData(mappedDesign, cgDict);

            return new CyReadonlyCodeGenDict(cgDict);
        }

        public static IEnumerable<Tuple<string,CyBuildItem>> GenerateCustomSource(CyPkDesignMapped mappedDesign)
        {
            var res = new List<Tuple<string, CyBuildItem>>();

            // Only owned items that implement ICyPkCgSpecialCodeCell add files; the other items
            // are skipped.
            foreach (var item in mappedDesign.Chip.Owned)
            {
                ICyPkCgSpecialCodeCell specialItem = item as ICyPkCgSpecialCodeCell;
                if(specialItem != null)
                    res.AddRange(specialItem.GenerateSource());
            }

            return res;
        }

        // ==============================================================================
        //  AddCommonHeaders
        // ==============================================================================
        private static void AddCommonHeaders(LanlaToProjectPSoCExe proj, ICyDcDevice device, string fitFile,
             IEnumerable<ICyResourceModel> models, Dictionary<string, string> cgDict)
        {
            CyHeaderGen.AddCommonHeaders(proj, device, models, cgDict);
            GenerateOldChipInfoHeaders(cgDict);

            // Bootloader data needs elaboration results, so a null project, or results without a
            // design or root schematic, leaves out every bootloader key.
            if(proj != null)
            {
                CyBGElaborator pExe = CyBGElaborator.GetAppPlugin();
                CyElabInfo pInfo = pExe.GetElabResultsForProject(proj);
                if(pInfo != null && pInfo.Design != null && pInfo.Design.ElabRoot != null)
                    GenerateBootloaderData(pInfo.Design, fitFile, cgDict);
            }
        }

        private static void GenerateOldChipInfoHeaders(Dictionary<string, string> cgDict)
        {
            // Counts every die of every architecture in catalog order, starting at 1, with 0 kept
            // for UNKNOWN. It is bumped for dies that emit nothing too, so a die's number is its
            // position in the whole catalog. Example: with arch A holding dies X and Y, followed
            // by P35 holding die Z, Z gets "3u".
            var i = 1;
            cgDict.Add("CYDEV_CHIP_DIE_UNKNOWN", "0u");

            var deviceCatalog = CyDcPlugin.GetAppPlugin().DeviceCatalog;
            foreach (var arch in deviceCatalog.HardwareArchitectures)
            {
                foreach (var die in arch.HardwareDies)
                {
                    if ((arch.Name == "P35") ||
                        (die.Name == "TMA4") ||
                        (die.Name == "PSoC4A"))
                    {
                        cgDict.Add("CYDEV_CHIP_DIE_" + die.Name.ToUpper(), String.Format("{0}u", i));

                        foreach (var rev in die.SiliconRevisions)
                        {
                            // One key per silicon revision, e.g. CYDEV_CHIP_REV_TMA4_<rev>, whose
                            // value is the catalog's mapping number with a "u" suffix.
                            cgDict.Add("CYDEV_CHIP_REV_" + die.Name.ToUpper() + "_" + rev,
                                       String.Format("{0}u", die.GetSiliconRevMapping(rev)));
                        }
                    }
                    ++i;
                }
            }

            // These values are macro names rather than numbers, so in the header each name expands
            // to another macro.
            cgDict.Add("CYDEV_CHIP_DIE_EXPECT",  "CYDEV_CHIP_MEMBER_USED");
            cgDict.Add("CYDEV_CHIP_DIE_ACTUAL",  "CYDEV_CHIP_DIE_EXPECT");
            cgDict.Add("CYDEV_CHIP_REV_EXPECT",  "CYDEV_CHIP_REVISION_USED");
        }

        private static void GenerateMappedDesignData(CyPkDesignMapped mappedDesign, Dictionary<string,string> cgDict)
        {
            CyPkChip chip = mappedDesign.Chip;
            // Add the rows and columns information
            // UDBs in the array
            for(int i = chip.Params.UDBWoundStartRow; i < chip.Params.UDBRowsInWound + chip.Params.UDBWoundStartRow; i++)
            {
                int startCol = chip.Params.UDBWoundStartColumn + chip.Params.UdbDsiGridUdbChopStartColumn;
                for(int j = startCol; j < startCol + chip.Params.UDBColumnsInWound; j++)
                {
                    // Each UDB adds its own entries, and a key repeated across UDBs throws on Add.
                    IDictionary<string,string> addDefs = chip.GetUdbAt(i, j).GenHeader();
                    foreach( KeyValuePair<string,string> kvp in addDefs )
                        cgDict.Add(kvp.Key, kvp.Value);
                }
            }

            foreach (var item in chip.Owned)
            {
                ICyPkCgSpecialCell specialItem = item as ICyPkCgSpecialCell;
                if(specialItem != null)
                    specialItem.GenerateHeader(cgDict);
            }

            // Generate header items for the components that were removed
            GenerateHeadersForRemoved(chip, cgDict);
            // Generate specific debug information for chip
            chip.GenerateChipDebugHeaders(cgDict);
            // Generate chip port alias headers
            GeneratePortAliasHeaders(chip, cgDict);

            foreach (CyComp comp in mappedDesign.CompMgr)
            {
                var pkComp = comp as ICyPkCgSpecialCell;
                // Components placed in a fixed-function block box are skipped here.
                if (pkComp == null || comp.Carrier is CyPkFixedFunctionBlockBox)
                    continue;
                pkComp.GenerateHeader(cgDict);
            }

            // Clock headers are added last, after every component entry.
            chip.GenerateChipClockHeaders(cgDict);
        }

        private static void GenerateHeadersForRemoved(CyPkChip chip, Dictionary<string,string> cgDict)
        {
            foreach(string removedCompRTLPath in chip.OptimizedOutComponents)
            {
                // Null paths are skipped; every other path adds "<hier name>__REMOVED" = "1u".
                if(removedCompRTLPath != null)
                {
                    string headerStr = CyRTLUtils.ConvertRTLNameToHierName(removedCompRTLPath) + "__REMOVED";
                    cgDict.Add(headerStr, "1u");
                }
            }
        }

        private static void GeneratePortAliasHeaders(CyPkChip chip, Dictionary<string, string> cgDict)
        {
            foreach (CyPortAliasGroup group in chip.PortAliasGroups())
            {
                string normalizedGroupName = CyRTLUtils.ConvertRTLNameToHierName(group.Name);
                GarreTecName escapedName;
                CyErr nameErr = CyInst.IsValidUserName(normalizedGroupName, out escapedName);
                // A group whose converted name fails the user-name check is reported and gets no
                // key; the escaped name is not used.
                if (!nameErr.IsOk)
                {
                    CyFitter.DsFitMsgMgr.InvalidPortGroupName(normalizedGroupName, nameErr.Message);
                    continue;
                }

                // Builds a quoted, comma-separated list; ports P0 and P1 give the C string literal
                // "P0,P1".
                var template = new System.Text.StringBuilder("\"");
                for (int i = 0; i < group.Ports.Count; i++)
                {
                    if (i != 0) template.Append(',');
                    template.Append(group.Ports[i]);
                }
                template.Append('"');

                var headerStr = normalizedGroupName + "__PORT_GROUP";
                string defaultValue;
                // If the key already exists, the first value is kept and a "Name in use" message
                // is raised instead of throwing.
                if(!cgDict.TryGetValue(headerStr, out defaultValue))
                    cgDict.Add(headerStr, template.ToString());
                else
                    CyFitter.DsFitMsgMgr.InvalidPortGroupName(headerStr, "Name in use");
            }
        }

        private static void GenerateBootloaderData(CyFullDesign elabRoot, string fitFile, Dictionary<string, string> cgDict)
        {
            // Stays StandardExe unless the fit file supplies a variation.
            DralaLixProjectVariation design_type = DralaLixProjectVariation.StandardExe;
            CySchematic schematic = elabRoot.ElabRoot;
            CyElabInstBindContext bindContext = elabRoot.CreateInstBindContext();
            // Nothing is emitted unless there is a root schematic and the fit file exists on disk.
            if (schematic != null && fitFile != null && File.Exists(fitFile))
            {
                // Try to get from file info
                LanlaToProjectPSoCExe.GetVariationFromFitFile(fitFile, ref design_type);

                // Each project variation is written as its decimal enum number ("D" format), so C
                // code can compare CYDEV_PROJ_TYPE against these names.
                cgDict.Add("CYDEV_PROJ_TYPE_BOOTLOADER", DralaLixProjectVariation.BootloaderExe.ToString("D"));
                cgDict.Add("CYDEV_PROJ_TYPE_MULTIAPPBOOTLOADER", DralaLixProjectVariation.MultiAppBootloaderExe.ToString("D"));
                cgDict.Add("CYDEV_PROJ_TYPE_LOADABLE", DralaLixProjectVariation.LoadableExe.ToString("D"));
                cgDict.Add("CYDEV_PROJ_TYPE_STANDARD", DralaLixProjectVariation.StandardExe.ToString("D"));
                cgDict.Add("CYDEV_PROJ_TYPE_LOADABLEANDBOOTLOADER", DralaLixProjectVariation.LoadableAndBootloaderExe.ToString("D"));
                cgDict.Add("CYDEV_PROJ_TYPE_LAUNCHER", DralaLixProjectVariation.LauncherExe.ToString("D"));
                cgDict.Add("CYDEV_PROJ_TYPE", design_type.ToString("D"));

                if (design_type == DralaLixProjectVariation.BootloaderExe ||
                    design_type == DralaLixProjectVariation.MultiAppBootloaderExe ||
                    design_type == DralaLixProjectVariation.LauncherExe || 
                    design_type == DralaLixProjectVariation.LoadableAndBootloaderExe)
                {
                    String bootloaderAppsKey = "CYDEV_BOOTLOADER_APPLICATIONS";
                    // Multi-app, launcher and loadable-plus-bootloader projects declare 2
                    // applications; a plain bootloader declares 1.
                    int appcount = (design_type == DralaLixProjectVariation.LoadableAndBootloaderExe 
                        || design_type == DralaLixProjectVariation.MultiAppBootloaderExe 
                        || design_type == DralaLixProjectVariation.LauncherExe) ? 2 : 1;
                    string bootloaderAppsValue = String.Format("{0}u", appcount);
                    cgDict.Add(bootloaderAppsKey, bootloaderAppsValue);

                    // Indexes follow list order: the custom interface gets 0, LAUNCHER_ONLY gets
                    // 1, and the schematic instances found by the search get 2, 3 and so on.
                    var i = 0;
                    var comp_names = new List<string>() {cyp3fit.SystemBootloaderIoCustom};
                    comp_names.Add("LAUNCHER_ONLY");
                    GetSchematicIOComps(schematic, bindContext, ref comp_names);
                    foreach (string comp_name in comp_names)
                    {
                        string compName = comp_name;
                        string compNameCustomizer = comp_name;
                        // The custom-IO entry is renamed, giving
                        // CYDEV_BOOTLOADER_IO_COMP_CUSTOM_IO and CyBtldr_Custom_Interface.
                        if (comp_name == cyp3fit.SystemBootloaderIoCustom)
                        {
                            compNameCustomizer = "CUSTOM_IO";
                            compName = "Custom_Interface";
                        }


                        cgDict.Add("CYDEV_BOOTLOADER_IO_COMP_" + compNameCustomizer, i.ToString());
                        cgDict.Add("CyBtldr_" + compName, "CYDEV_BOOTLOADER_IO_COMP_" + compNameCustomizer);
                        ++i;
                    }

                    // The selected communication component comes from the fit file; if that read
                    // fails, CYDEV_BOOTLOADER_IO_COMP is not added.
                    CyRsltOrErr<CyBootloaderBuildData> res = CyPkFitFile.ReadBootloaderData(fitFile);
                    if(res.IsOk && res.Value != null)
                    {
                        var blinfo = res.Value;
                        String commComp = blinfo.CommunicationComponent;
                        cgDict.Add(BootloaderIOCompInfo, "CYDEV_BOOTLOADER_IO_COMP_" + commComp);
                    }

                    // Adds one key per CyBootloaderChecksum member, each set to that member's
                    // number.
                    foreach (CyBootloaderChecksum checksum in Enum.GetValues(typeof(CyBootloaderChecksum)))
                    {
                        bootloaderAppsKey = BootloaderChecksumInfo + "_" + checksum;
                        String checksumStr = ((CyBootloaderChecksum)checksum).ToString("D");

                        cgDict.Add(bootloaderAppsKey, checksumStr);
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first: an instance is listed before the instances inside its child schematic. The
        /// search stops at null child schematics.
        /// </summary>
        private static void GetSchematicIOComps(CySchematic schematic, CyElabInstBindContext bindContext,  ref List<string> ioComponents)
        {
            if (schematic != null)
            {
                
                foreach (CyInst inst in schematic.Insts)
                {
                    CyInstCustomizerProvider customizerProvider = default(CyInstCustomizerProvider);
                    inst.GetCustomizerProvider(bindContext, ref customizerProvider);
                    // Only instances whose customizer provider reports bootloader support are
                    // listed, by hierarchical name.
                    IAlleMexLoaderSupport bootLoaderSupport = customizerProvider.GetBootLoaderSupport();
                    if (bootLoaderSupport != null)
                    {
                        ioComponents.Add(inst.HierName);
                    }
                    GetSchematicIOComps(inst.ChildSchematic, bindContext, ref ioComponents);
                }
            }
        }
    }
}
