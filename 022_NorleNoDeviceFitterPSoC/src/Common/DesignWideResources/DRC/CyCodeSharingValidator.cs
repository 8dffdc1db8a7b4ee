/*
 * Finds components that share code between a loader and a loadable application, and reports
 * sharing that the device or project type cannot support. ReloadDesignInfo caches the design, its
 * root schematic and its PSoC executable project, and walks the whole instance tree, sorting
 * instances whose customizer reports an exporting or importing mode into two lists. UpdateErrors
 * reads those lists, so it relies on a prior ReloadDesignInfo. On a PSoC 3 device any sharing is
 * an error; otherwise the allowed direction depends on the design's build variation.
 */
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
    public class CyCodeSharingValidator : ICyDRCGenerator
    {
        #region Members

        /// <summary>
        /// Rebuilt on each ReloadDesignInfo; an instance lands in at most one of the two lists,
        /// since its customizer reports a single mode.
        /// </summary>
        private List<CyInst> m_importingComponents;
        private List<CyInst> m_exportingComponents;
        private CyFullDesign m_fullDesign;
        private CySchematic m_schematic;
        private LanlaToProjectPSoCExe m_project;

        #endregion

        #region ICyDRCGenerator Members

        public CyCodeSharingValidator()
        {
        }

        public void ReloadDesignInfo(CyFullDesign design)
        {
            m_fullDesign = design;
            m_schematic = design != null ? design.ElabRoot : null;
            m_project = m_schematic != null ? ((ILanlaToItem)m_schematic.Project).Project as LanlaToProjectPSoCExe : null;
            m_importingComponents = new List<CyInst>();
            m_exportingComponents = new List<CyInst>();

            var bindContext = new CyElabInstBindContext(m_project);
            PopulateSharingComponents(m_schematic, bindContext);
        }

        /// <summary>
        /// Unlike the bootloader scan, every instance is queried, hierarchical ones included, after
        /// its child schematic has been searched; the recursive call on a null child returns at
        /// once.
        /// </summary>
        private void PopulateSharingComponents(CySchematic schematic, CyElabInstBindContext bindContext)
        {
            if (schematic != null)
            {
                foreach (var inst in schematic.Insts)
                {
                    PopulateSharingComponents(inst.ChildSchematic, bindContext);

                    CyInstCustomizerProvider customizerPrv = default(CyInstCustomizerProvider);
                    CyErr err = inst.GetCustomizerProvider(bindContext, ref customizerPrv);
                    if (err.IsOk && customizerPrv.HasCustomizer)
                    {
                        var shareProvider = customizerPrv.GetSharedCodeCustomize_v1();

                        if (shareProvider != null)
                        {
                            // The instance manager is disposed once the mode has been read.
                            using (var instMgr = new CyInstMgr(inst, bindContext))
                            {
                                try
                                {
                                    CyCustErr cce = shareProvider.GetCodeSharingMode(instMgr.GetInstQueryV1(), out CyCodeSharingMode_v1 mode);
                                    if (cce.IsOk)
                                    {
                                        // Modes other than Exporting and Importing add the
                                        // instance to neither list.
                                        switch (mode)
                                        {
                                            case CyCodeSharingMode_v1.Exporting:
                                                m_exportingComponents.Add(inst);
                                                break;
                                            case CyCodeSharingMode_v1.Importing:
                                                m_importingComponents.Add(inst);
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        // A failed query, like a thrown exception below, is
                                        // reported to the application's message manager as a
                                        // customizer bug; that instance is left out and the scan
                                        // continues with the rest.
                                        sdb.CustomizerBug(CyApp.Current.MessageManager, inst.ComponentName, "GetCodeSharingMode", cce.Message);
                                    }
                                }
                                catch (System.Exception ex)
                                {
                                    sdb.CustomizerBug(CyApp.Current.MessageManager, inst.ComponentName, "GetCodeSharingMode", ex.ToString());
                                }
                            }
                        }
                    }
                }
            }
        }

        public void UpdateErrors(ICyResourceModel model)
        {
            // Summaries and locations for both lists are built up front; docLocsAll holds the
            // exporting locations first, then the importing ones.
            string summaryStringImporting = CyDRCModel.CreateInstanceNames(m_importingComponents, out IEnumerable<CyDocLoc> docLocsImporting);
            string summaryStringExporting = CyDRCModel.CreateInstanceNames(m_exportingComponents, out IEnumerable<CyDocLoc> docLocsExporting);
            var docLocsAll = new List<CyDocLoc>(docLocsExporting);
            docLocsAll.AddRange(docLocsImporting);

            // On a PSoC 3 device any code sharing is rejected, and the variation rules below are
            // then not checked.
            if (m_project != null
                && CyDcUtils.IsPSoC3(m_project.SelectedDevice))
            {
                if (m_importingComponents.Count > 0 || m_exportingComponents.Count > 0)
                {
                    CyDRCNotices.ErrorCodeSharingToolchainUnsupported(model.NoticeSet
                        , CyResourceModel.GetProjectId(model)
                        , model
                        , docLocsAll);
                }
            }
            else if (m_fullDesign != null)
            {
                // Variations without a case here raise no code-sharing notice.
                switch (m_fullDesign.ElabVariation)
                {
                    // Bootloader and launcher designs may export but not import.
                    case DralaLixProjectVariation.BOOTLOADER:
                    case DralaLixProjectVariation.BOOTLOADER_ARM:
                    case DralaLixProjectVariation.LAUNCHER:
                        if (m_importingComponents.Count > 0)
                        {
                            CyDRCNotices.ErrorCodeSharingImportInNonLoadable(model.NoticeSet
                                , CyResourceModel.GetProjectId(model)
                                , model
                                , docLocsImporting
                                , summaryStringImporting);
                        }
                        break;
                    // A BOOTLOADABLE design may import but not export.
                    case DralaLixProjectVariation.BOOTLOADABLE:
                        if (m_exportingComponents.Count > 0)
                        {
                            CyDRCNotices.ErrorCodeSharingExportInNonLoader(model.NoticeSet
                                , CyResourceModel.GetProjectId(model)
                                , model
                                , docLocsExporting
                                , summaryStringExporting);
                        }
                        break;
                    // A standard design may neither import nor export.
                    case DralaLixProjectVariation.STANDARD:
                        if (m_importingComponents.Count > 0)
                        {
                            CyDRCNotices.ErrorCodeSharingImportInNonLoadable(model.NoticeSet
                                , CyResourceModel.GetProjectId(model)
                                , model
                                , docLocsImporting
                                , summaryStringImporting);
                        }
                        if (m_exportingComponents.Count > 0)
                        {
                            CyDRCNotices.ErrorCodeSharingExportInNonLoader(model.NoticeSet
                                , CyResourceModel.GetProjectId(model)
                                , model
                                , docLocsExporting
                                , summaryStringExporting);
                        }
                        break;
                    // A BOOTLOADABLE_ARM design may import or export, but not both; e.g. one
                    // importing and no exporting instance passes, while one of each raises a
                    // single notice covering all of them.
                    case DralaLixProjectVariation.BOOTLOADABLE_ARM:
                        if (m_exportingComponents.Count > 0 && m_importingComponents.Count > 0)
                        {
                            CyDRCNotices.ErrorCodeSharingImportAndExport(model.NoticeSet
                                , CyResourceModel.GetProjectId(model)
                                , model, docLocsAll
                                , summaryStringImporting
                                , summaryStringExporting);
                        }
                        break;
                }
            }
        }
        #endregion
    }
}
