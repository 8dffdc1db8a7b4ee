/*
 * Checks an elaborated design for bootloader rule violations and reports them as DRC notices.
 * ReloadDesignInfo must run first: it caches the design, its root schematic and its PSoC
 * executable project, and walks the schematic tree to collect each leaf instance whose customizer
 * offers a bootloader or bootloadable provider. UpdateErrors then uses those lists to flag
 * duplicates, to inspect a lone bootloadable's referenced bootloader image (start address, device
 * match, single-app layout), and to reject a launcher or multi-app bootloader paired with a
 * bootloadable. Separately, it checks that the project's debug target is one the design's build
 * variation offers.
 */
using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.DRC;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using CyDRCNotices = NorleNo.Device.FitterPSoC.pft;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DRC
{
    public class CyBootloaderValidator : ICyDRCGenerator
    {
        #region Members

        private CyFullDesign m_fullDesign;
        private CySchematic m_schematic;
        /// <summary>
        /// Null when the root schematic's project is not a LanlaToProjectPSoCExe, which in turn
        /// disables the debug-target check in UpdateErrors.
        /// </summary>
        private LanlaToProjectPSoCExe m_project;

        // Need to track both the project type(bootloader, bootloadable) and the inst.
        // Need to verify there is only 1 bootloader and 1 bootloadable in the chip
        private List <CyInst> m_bootloaderList;
        /// <summary>
        /// Both lists are rebuilt on every ReloadDesignInfo; one instance can appear in both if its
        /// customizer offers both providers.
        /// </summary>
        private List <CyInst> m_bootloadableList;

        #endregion

        #region Construction

        public CyBootloaderValidator()
        {

        }

        #endregion

        #region Methods

        // Go through the instanced tree to find Bootloader and/or Bootloadable components.
        // It's assumed that if a component is a bootloader or bootloadable and can be instanced
        // multiple times, then we have more than one selected to create an error presented to the user.
        private void FindBtldComponent(CySchematic schematic, CyElabInstBindContext bindContext)
        {
            // A null schematic, as from a null design, adds nothing to either list.
            if (schematic != null)
            {
                foreach (var inst in schematic.Insts)
                {
                    // Hierarchical instances are only descended into and their own customizer is
                    // never queried, so only leaf instances are collected.
                    if (inst.ChildSchematic != null)
                    {
                        FindBtldComponent(inst.ChildSchematic, bindContext);
                    }
                    else
                    {
                        CyInstCustomizerProvider customizerPrv = default(CyInstCustomizerProvider);
                        // Instances whose customizer lookup fails or that have no customizer are
                        // skipped without any notice.
                        CyErr err = inst.GetCustomizerProvider(bindContext, ref customizerPrv);
                        if (err.IsOk && customizerPrv.HasCustomizer)
                        {
                            // See if this inst is a Bootloadable...
                            ICyBootloadableProvider_v1 bootloadableProvider = customizerPrv.GetBootloadableProvider_v1();
                            if (bootloadableProvider != null)
                            {
                                m_bootloadableList.Add(inst);
                            }

                            // See if this inst is a Bootloader...
                            ICyBootloaderProvider_v1 bootloaderProvider = customizerPrv.GetBootloaderProvider_v1();
                            if (bootloaderProvider != null)
                            {
                                m_bootloaderList.Add(inst);
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region ICyDRCGenerator Members
        public void ReloadDesignInfo(CyFullDesign design)
        {
            m_fullDesign = design;
            m_schematic = design != null ? design.ElabRoot : null;
            // The as-cast yields null for any project that is not a PSoC executable project.
            m_project = m_schematic != null ? ((ILanlaToItem)m_schematic.Project).Project as LanlaToProjectPSoCExe : null;

            // Fresh lists on each reload keep instances found in an earlier design from being
            // counted again.
            m_bootloaderList = new List<CyInst>();
            m_bootloadableList = new List<CyInst>();

            // Find all the components in the design that are Bootloaders and Bootloadables
            CyElabInstBindContext context = new CyElabInstBindContext(m_project);
            FindBtldComponent(m_schematic, context);
        }

        public void UpdateErrors(ICyResourceModel model)
        {
            // m_schematic is only set by ReloadDesignInfo, so before the first reload no
            // bootloader check runs.
            if (m_schematic != null)
            {
                CheckForBtldrErrors(model);
            }
            if (m_fullDesign != null && m_project != null)
            {
                CheckDebugTargetMatch(model);
            }
        }
        #endregion

        #region Checks

        /// <summary>
        /// Raises a notice for each broken rule and returns false if any rule broke; every check
        /// runs even after an earlier one fails, so all problems are reported in one pass.
        /// </summary>
        private bool CheckForBtldrErrors(ICyResourceModel model)
        {
            bool passes = true;
            IEnumerable<CyDocLoc> docLocs;
            string summaryString;

            // Too many found cannot be valid
            if (m_bootloaderList.Count > 1)
            {
                passes = false;
                // All duplicate bootloaders go into one notice, and docLocs points at each of
                // them.
                summaryString = CyDRCModel.CreateInstanceNames(m_bootloaderList, out docLocs);
                CyDRCNotices.ErrorTooManyBtldrComponents(model.NoticeSet
                    , CyResourceModel.GetProjectId(model)
                    , model
                    , docLocs
                    , cyp3fit.ProjType_Bootloader
                    , summaryString
                );
            }
            // Same rule for bootloadables, with the bootloadable project type named in the notice.
            if (m_bootloadableList.Count > 1)
            {
                passes = false;
                summaryString = CyDRCModel.CreateInstanceNames(m_bootloadableList, out docLocs);
                CyDRCNotices.ErrorTooManyBtldrComponents(model.NoticeSet
                    , CyResourceModel.GetProjectId(model)
                    , model
                    , docLocs
                    , cyp3fit.ProjType_Bootloadable
                    , summaryString
                );
            }

            // With exactly one bootloadable, its referenced bootloader image is inspected; the
            // in-design bootloader instance is passed only when exactly one exists, otherwise
            // null, which turns off the single-app check in CreateLoadableErrors.
            if (m_bootloadableList.Count == 1)
            {
                var bootloaderInst = m_bootloaderList.Count == 1 ? m_bootloaderList[0] : null;
                passes &= CreateLoadableErrors(model, m_project, m_bootloadableList[0], bootloaderInst);
            }

            if (m_bootloaderList.Count == 1)
            {
                CyBootloaderBuildData buildData;
                CyElabInstBindContext context = new CyElabInstBindContext(m_project);

                // The build data filled in here tells whether the bootloader is a launcher or
                // multi-app.
                CyFullDesign.IsInstABootloader(m_bootloaderList[0], context, out buildData);
                // A launcher or multi-app bootloader alongside exactly one bootloadable is an
                // error; with several bootloadables only the duplicate error above fires.
                if (buildData.IsLauncher || buildData.IsMultiApp)
                {
                    if (m_bootloadableList.Count == 1)
                    {
                        passes = false;
                        // Only the doc locations are needed for this notice, so the returned name
                        // summary is not kept.
                        CyDRCModel.CreateInstanceNames(new List<CyInst>() { m_bootloaderList[0], m_bootloadableList[0] }, out docLocs);
                        CyDRCNotices.BootloadableAndMultiAppBootloader(model.NoticeSet
                            , CyResourceModel.GetProjectId(model)
                            , model
                            , docLocs
                        );
                    }
                }
            }

            return passes;
        }

        /// <summary>
        /// Loads the bootloadable customizer's data for loadableInst and checks the bootloader
        /// image that data references. Returns false only when the data cannot be obtained; notices
        /// about the image itself leave the result true.
        /// </summary>
        private static bool CreateLoadableErrors(ICyResourceModel model, LanlaToProjectPSoCExe proj, CyInst loadableInst, CyInst bootloaderInst)
        {
            bool valid = true;
            
            CyInstCustomizerProvider customizerPrv = default(CyInstCustomizerProvider);
            var bindContext = new CyElabInstBindContext(proj);
            loadableInst.GetCustomizerProvider(bindContext, ref customizerPrv);

            ICyBootloadableProvider_v1 bootloadablePrv = customizerPrv.GetBootloadableProvider_v1();
            CyBootloadableData_v1 bootloadableData = null;
            // The instance manager is disposed at the end of this block, after every use of the
            // query it provides.
            using (CyInstMgr instMgr = new CyInstMgr(loadableInst, bindContext))
            {
                var instQuery = instMgr.GetInstQueryV1();
                var args = new CyLoaderLoadableArgs(instQuery);

                CyCustErr err;
                try
                {
                    err = bootloadablePrv.GetBootloadableData(args, ref bootloadableData);
                }
                catch (Exception ex)
                {
                    // An exception from the customizer becomes an error result with a generated
                    // message, so a failing customizer is reported through InstDRCError below
                    // instead of ending the DRC pass.
                    var warnMsg = CyInst.GenerateCustomizerExceptionMsg(
                          loadableInst
                        , ex
                        , "ICyBootloadableProvider_v1.GetBootloadableData"
                        , false);
                    err = new CyCustErr(ex, warnMsg);
                }

                IEnumerable<CyDocLoc> docLocs = new[] { loadableInst.CreateDocLoc() };

                if (err.IsOk)
                {
                    // Make sure the hex filepath is a absolute file path
                    CyErr errNotUsed;
                    string projectDir = proj.VirtualDirectoryName;
                    string appHexFilePath = string.Empty;
                    string appElfFilePath = string.Empty;
                    CyPathUtil pathUtil = CyApp.GetCurrentApp().PathUtil;
                    // Both paths are made canonical relative to the project's virtual directory,
                    // so relative entries in the customizer data resolve against the project.
                    appHexFilePath = pathUtil.CreateCanonical(bootloadableData.BootloaderHexFilePath, projectDir, out errNotUsed);
                    appElfFilePath = pathUtil.CreateCanonical(bootloadableData.BootloaderElfFilePath, projectDir, out errNotUsed);

                    // When the ELF file does not exist, no image check runs and no notice is
                    // raised.
                    if (CyFile.Exists(appElfFilePath, out errNotUsed))
                    {
                        CyBootloaderData btldr = new CyBootloaderData(proj.VirtualDirectoryName, appHexFilePath, appElfFilePath);

                        if (btldr.IsValid)
                        {
                            // Check that the bootloader doesn't just happen to be too small
                            if (!bootloadableData.UseDefaultStartAddress)
                            {
                                // A custom start address inside the bootloader image is an error;
                                // e.g. a 0x3000-byte bootloader with start 0x2000 reports 0x2000
                                // and the minimum from GetMinBootloadableStart, both as uppercase
                                // hex with a 0x prefix. A start equal to the size passes.
                                if (btldr.Size > bootloadableData.CustomStartAddress)
                                {
                                    uint minStart =
                                        LanlaToProjectPSoCExe.GetMinBootloadableStart(model.DWRMgr.SelectedDevice, btldr.Size);
                                    CyDRCNotices.ErrorInvalidBootloadableStartAddress(model.NoticeSet
                                        , LanlaToProject.GetProjectId(proj)
                                        , model
                                        , docLocs
                                        , "0x" + bootloadableData.CustomStartAddress.ToString("X")
                                        , "0x" + minStart.ToString("X")
                                        , loadableInst.HierName
                                    );
                                }
                            }

                            // Check that the bootloader was built for a compatible device
                            CreateSettingsMismatchErrors(model, btldr);
                        }

                        // When the image has one application slot and no copier and a bootloader
                        // instance is also in this design, both instances are flagged together;
                        // docLocs is replaced to point at both. This test runs whether or not the
                        // image data was valid.
                        if (btldr.ApplicationImages == 1 && !btldr.CopierEnabled && null != bootloaderInst)
                        {
                            CyDRCModel.CreateInstanceNames(new List<CyInst>() { bootloaderInst, loadableInst }, out docLocs);
                            CyDRCNotices.BootloadableAndSingleAppBootloader(model.NoticeSet
                                , CyResourceModel.GetProjectId(model)
                                , model
                                , docLocs
                            );
                        }
                    }
                }
                else
                {
                    // Only this branch makes the result false; the customizer's error message is
                    // passed through in the notice.
                    valid = false;
                    sdb.InstDRCError(model.NoticeSet
                        , LanlaToProject.GetProjectId(proj)
                        , model
                        , docLocs
                        , loadableInst.HierName
                        , err.Message
                    );
                }
            }
            return valid;
        }

        /// <summary>
        /// Resolves the device the bootloader image was built for and raises a mismatch notice
        /// unless the selected device's compatibility check against it gives EXACT; the returned
        /// flag reports the same outcome.
        /// </summary>
        private static bool CreateSettingsMismatchErrors(ICyResourceModel model, CyBootloaderData btldr)
        {
            bool valid = true;

            ICyResourceModelMgr mgr = model.DWRMgr;
            if (btldr.IsValid)
            {
                ICyDcCatalog dev_catalog = CyDcPlugin.GetAppPlugin().DeviceCatalog;
                ICyDcDevice dev = dev_catalog.GetDevice(btldr.SelectedDeviceID);
                // The first lookup only supplies the hardware die, whose reverse mapping turns the
                // revision stored in the image into the argument of the second, revision-specific
                // lookup.
                dev = dev_catalog.GetDevice(btldr.SelectedDeviceID, dev.HardwareDie.GetReverseSiliconRevMapping((int)btldr.SelectedDeviceRev));

                // Any match type other than EXACT counts as a mismatch; the notice carries no
                // document locations and shows both part numbers.
                if (mgr.SelectedDevice.CheckResourceCompatability(dev) != CyIdMatchType.EXACT)
                {
                    CyDRCNotices.BtldrDeviceMisMatch(model.NoticeSet
                        , CyResourceModel.GetProjectId(model)
                        , model
                        , new CyDocLoc[] { }
                        , dev.PartNumber
                        , mgr.SelectedDevice.PartNumber
                    );
                    valid = false;
                }
            }

            return valid;
        }

        /// <summary>
        /// Checks the project's current debug target against AvailableDebugTargets with exact,
        /// case-sensitive string equality, and raises a notice naming the current target when it is
        /// absent.
        /// </summary>
        private bool CheckDebugTargetMatch(ICyResourceModel model)
        {
            string currentDebugTarget = m_project.DebugTargetString;
            bool isValidTarget = AvailableDebugTargets().Contains(currentDebugTarget);
            if (!isValidTarget)
            {
                CyDRCNotices.InvalidDebugTargetForProjectType(model.NoticeSet
                    , CyResourceModel.GetProjectId(model)
                    , model
                    , new CyDocLoc[] { }
                    , currentDebugTarget
                );
            }
            return isValidTarget;
        }

        /// <summary>
        /// Builds the debug targets the design's variation permits: the application target always,
        /// a bootloader target for bootloadable variations, and a second application target when
        /// the referenced bootloader has two application images.
        /// </summary>
        private ICollection<string> AvailableDebugTargets()
        {
            var targets = new List<string>();
            targets.Add("Application Code and Data");
            if (m_fullDesign != null && m_fullDesign.ElabVariation == DralaLixProjectVariation.BOOTLOADABLE
                || m_fullDesign.ElabVariation == DralaLixProjectVariation.BOOTLOADABLE_ARM)
            {
                targets.Add("Bootloader");
                var elabBootloadableData = m_fullDesign.ElabBootloadableBuildData;
                if (elabBootloadableData != null)
                {
                    // The bootloader data is resolved relative to the project's virtual directory.
                    var bootloaderData = elabBootloadableData.GetBootloaderData(m_project.VirtualDirectoryName);
                    if (bootloaderData.ApplicationImages == 2)
                    {
                        targets.Add("Application Code and Data 2");
                    }
                }
            }
            return targets;
        }
        #endregion
    }
}
