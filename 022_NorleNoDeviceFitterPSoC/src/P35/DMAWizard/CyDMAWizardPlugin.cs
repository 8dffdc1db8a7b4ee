/*
 * Adds a DMA Wizard entry to the Tools menu and, when the entry is clicked, opens the wizard as a
 * modal dialog filled from background elaboration results. Init merges the menu command into the
 * Tools menu and registers DMAWizardCommandClicked as its handler, and IsValid enables the command
 * only while a workspace is open. The click handler creates the wizard, asks the background
 * elaborator to call ElabInfoReady, and then blocks in ShowDialog. ElabInfoReady moves the results
 * onto the UI thread. OpenDMAWizard then collects the PSoC projects whose elaborated designs hold
 * DMA instances the wizard understands, and either starts the wizard with them or shows its
 * not-valid page.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;
using NorleNo.Framework;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.DMA;
using CyCustErr = NorleNo.Device.FitterPSoC.pft;

namespace NorleNo.Device.FitterPSoC.P35.DMAWizard
{
    class CyDMAWizardPlugin : ICyPlugin, ICyCommandTarget
    {
        CyPluginInfo m_info;
        NorleNoFramework m_framework;
        CyStsMsgNoticeSet m_noticeSet;
        /// <summary>
        /// Set only from the wizard's creation until its dialog ends in DMAWizardCommandClicked; it
        /// is the only link between the open dialog and the elaboration callback.
        /// </summary>
        CyDMAWizard m_wizard;

        public CyPluginInfo PluginInfo
        {
            get { return m_info; }
        }

        /// <summary>
        /// One id shared by the menu button, the handler registration and the check in IsValid.
        /// </summary>
        readonly static CyCommandID m_dmaWizardID = CyCommandID.ObtainID("Tools", "DMA Wizard");
       
        public CyDMAWizardPlugin()
        {
            m_info = new CyPluginInfo(typeof(CyDMAWizardPlugin), m_guid, CyPluginInfo.GetAssemblyVersion(Assembly.GetAssembly(GetType())), cyp3fit.DMAWizard_PluginName, "Galdenia Semiconductor", cyp3fit.DMAWizard_PluginDescription);
        }

        public void Init(NorleNoFramework framework)
        {
            m_framework = framework;
            
            m_noticeSet = new CyStsMsgNoticeSet(CyApp.CurrentMsgMgr);

            CyMenuBar wizardMenu = new CyMenuBar("DMA Wizard Menu");
            var wizardButton = CyButtonCommand.Obtain(m_framework, m_dmaWizardID, "DMA &Wizard...");

            CyPopupButtonCommand toolsMenu = (CyPopupButtonCommand) framework.GetCommand(NorleNoFramework.MenuToolsId);
            ActiproSoftware.UIStudio.Bar.BarPopupButtonLink toolsLink = new ActiproSoftware.UIStudio.Bar.BarPopupButtonLink(toolsMenu);
            // The button goes into the Tools popup ahead of the Tools Options command, and the
            // popup link is wrapped in its own menu bar so the framework can merge it into the
            // main menu.
            toolsLink.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[]{
                 wizardButton.CreateCommandLink(false, CyCommandIDs.ToolsOptions, ActiproSoftware.UIStudio.Bar.BarMergeAction.InsertBefore)
                 });
                    
            wizardMenu.CommandLinks.AddRange(new ActiproSoftware.UIStudio.Bar.BarCommandLink[]{
                toolsLink
                });

            framework.RequestMenuMerge(wizardMenu);

            m_framework.RegisterCommandHandler(m_dmaWizardID, this, DMAWizardCommandClicked);
        }

        public void PostPluginsLoadedInit()
        {
        }

        public CyClosingResult Closing()
        {
            return CyClosingResult.CanClose;
        }

        public void Closed()
        {

        }

        readonly static Guid m_guid = new Guid("{C1BF9E0D-437A-4741-9005-FBF7313A318A}");

        /// <summary>
        /// Looks the plugin up in the application's data repository under the string form of
        /// m_guid, and returns null when there is no current app, no entry, or an entry of another
        /// type.
        /// </summary>
        public static CyDMAWizardPlugin GetAppPlugin()
        {
            object plugin;
            var app = CyApp.GetCurrentApp();
            if (app != null)
            {
                if (app.DataRepository.TryGetValue(m_guid.ToString(), out plugin))
                {
                    return plugin as CyDMAWizardPlugin;
                }
            }
            return null;
        }

        private void DMAWizardCommandClicked(object sender, CyCommandClickedEventArgs e)
        {
            CyApp.CurrentMsgMgr.NoticeMgr.Display(CyStsMsgNoticeReasons.EditComponent, false);
            CyBGElaborator elaborater = CyBGElaborator.GetAppPlugin();
            // The callback is registered before ShowDialog because ShowDialog blocks until the
            // dialog closes, and the results have to reach the wizard while it is still open.
            using (m_wizard = new CyDMAWizard(m_noticeSet, this))
            {
                elaborater.NotifyWhenElabResultsReady(ElabInfoReady);
                m_wizard.ShowDialog(m_framework.Form);
            }
            // With the field cleared, a late elaboration callback does nothing, because
            // OpenDMAWizard checks for null.
            m_wizard = null;

            m_noticeSet.Publish(CyStsMsgNoticeReasons.EditComponent);
            CyApp.CurrentMsgMgr.NoticeMgr.Display(CyStsMsgNoticeReasons.EditComponent, false);
        }

        private void ElabInfoReady(IEnumerable<CyElabInfo> elabInfo)
        {
            CyApp app = CyApp.GetCurrentApp();
            // Results may arrive on another thread. BeginInvoke runs OpenDMAWizard on the UI
            // thread and EndInvoke waits for it to finish, and the dialog's modal loop keeps the
            // UI thread processing such posted calls.
            if (app.InvokeRequired)
            {
                IAsyncResult res = app.BeginInvoke(new CyBGElaborator.CyNotifyWhenElabResultsReady(OpenDMAWizard), new object[] { elabInfo });
                app.EndInvoke(res);
            }
            else
            {
                OpenDMAWizard(elabInfo);
            }
        }

        private void OpenDMAWizard(IEnumerable<CyElabInfo> elabInfo)
        {
            try
            {
                // Does nothing once the dialog has closed or been disposed.
                if (m_wizard != null && !m_wizard.IsDisposed)
                {
                    CallaLio prjMgr = CallaLio.GetAppPlugin();
                    m_noticeSet.Purge(null, this);
                    m_noticeSet.Publish(CyStsMsgNoticeReasons.EditComponent);

                    var infoLookup = new Dictionary<LanlaToProjectPSoCExe, CyElabInfo>();
                    foreach (var info in elabInfo)
                    {
                        // Dictionary.Add throws on a second entry for the same project, and that
                        // exception goes to the catch below, where it is reported as a wizard
                        // crash.
                        infoLookup.Add(info.Project, info);
                    }

                    var prjsWithDmas = GetPrjsWithDMA(prjMgr.CurrentWrkspc, infoLookup);
                    if (prjsWithDmas.Count > 0)
                    {
                        if (m_wizard != null)
                        {
                            m_wizard.StartWizard(prjsWithDmas, infoLookup);
                        }
                    }
                    else
                    {
                        if (m_wizard != null)
                        {
                            m_wizard.GoToWizardNotValidPage();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Reports the short message and then the full exception text through the message
                // manager, so the failure does not propagate out of the callback.
                CyCustErr.DMAWizardCrashed(CyApp.CurrentMsgMgr, ex.Message);
                CyApp.CurrentMsgMgr.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Keeps only the PSoC executable projects in the workspace that have at least one
        /// supported DMA instance; a null workspace gives an empty map, which sends the wizard to
        /// its not-valid page.
        /// </summary>
        private Dictionary<LanlaToProjectPSoCExe, List<CyInst>> GetPrjsWithDMA(LanlaToWrkspc wksp, Dictionary<LanlaToProjectPSoCExe, CyElabInfo> infos)
        {
            var prjWithDma = new Dictionary<LanlaToProjectPSoCExe, List<CyInst>>();
            if (wksp != null)
            {
                foreach (var prj in wksp.AllProjects)
                {
                    LanlaToProjectPSoCExe psoc = prj as LanlaToProjectPSoCExe;
                    if (psoc != null)
                    {
                        var dmaInst = GetDMAInsts(psoc, infos);
                        if (dmaInst.Count > 0)
                        {
                            prjWithDma.Add(psoc, dmaInst);
                        }
                    }
                }
            }
            return prjWithDma;
        }

        private static List<CyInst> GetDMAInsts(LanlaToProjectPSoCExe prj, Dictionary<LanlaToProjectPSoCExe, CyElabInfo> infos)
        {
            // A project with no elaboration entry, or whose entry has no design, counts as having
            // no DMA instances.
            var info = infos.ContainsKey(prj) ? infos[prj] : null;
            if (info != null && info.Design != null)
            {
                return CyResourceModel.GetAllInstancesOfComp(info.Design, CyDMAModel.IsDMAUnderstoodByDMAWizard);
            }
            return new List<CyInst>();
        }

        #region ICyCommandTarget Members

        /// <summary>
        /// Runs the registered handler directly, with no extra checks.
        /// </summary>
        public void Execute(EventHandler<NorleNo.Framework.CyCommandClickedEventArgs> handler, object sender, NorleNo.Framework.CyCommandClickedEventArgs e)
        {
            handler(sender, e);
        }

        /// <summary>
        /// The wizard command is valid only when the project manager plugin exists and has a
        /// current workspace; every other id is reported invalid.
        /// </summary>
        public bool IsValid(CyCommandID commandId)
        {
            if (commandId == m_dmaWizardID)
            {
                CallaLio prjMgr = CallaLio.GetAppPlugin();
                if (prjMgr != null)
                {
                    return prjMgr.CurrentWrkspc != null;
                }
            }

            return false;
        }
        #endregion
    }
}
