/*
 * Watches the Intel hex file named by a bootloadable project's bootloader data and raises
 * BootloaderDataChanged when that file is created or written. On construction the monitor
 * registers with the background elaborator and the RFR manager. Finished elaborations and
 * designer-mode, build-variation or project-settings notifications both reach
 * SetupBtldrFileWatcher, which points a FileSystemWatcher at the current hex file. The static
 * GetBootloaderData reads bootloader data from the latest elaboration results. Dispose removes
 * both registrations and releases the watcher.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.Systems
{
    #region CyBootloaderEventArgs

    /// <summary>
    /// BootloaderData is null whenever IsLoadable is false, because the change handler only looks
    /// up bootloader data for the BOOTLOADABLE variation.
    /// </summary>
    internal class CyBootloaderEventArgs : EventArgs
    {
        public readonly bool IsLoadable;
        public readonly CyBootloaderData BootloaderData;
        
        public CyBootloaderEventArgs(bool isLoadable, CyBootloaderData btldr)
        {
            IsLoadable = isLoadable;
            BootloaderData = btldr;
        }
    }

    #endregion

    internal class CyBootloaderDataMonitor : IDisposable, ICyRfrReceivingClient, ICyBGElabClient
    {
        #region CyBootloaderDataMonitor

        /// <summary>
        /// Registration happens here, so callers must call Dispose to undo it; the finalizer path
        /// unregisters nothing.
        /// </summary>
        public CyBootloaderDataMonitor(LanlaToProjectPSoCExe project)
        {
            m_project = project;

            CyBGElaborator elaborator = CyBGElaborator.GetAppPlugin();
            elaborator.AddClient(this);

            CyApp.GetCurrentApp().RfrMgr.RegisterAsReceivingClient(CyRfrMgrAction.DesignerModeChanged | CyRfrMgrAction.BuildVariationChanged | CyRfrMgrAction.ProjectSettingsChanged, this);
        }

        #endregion

        #region Public Methods

        public static CyBootloaderData GetBootloaderData(LanlaToProjectPSoCExe project)
        {
            string dummy;
            CyDocLoc dummyLoc;
            return GetBootloaderData(project, out dummy, out dummyLoc);
        }

        /// <summary>
        /// Returns null at the first missing link: no elaborator, no elaboration results, no
        /// design, no bootloadable instance, or no build data. The out parameters stay null unless
        /// a bootloadable instance exists and GetBootloadableBuildDataFromInst fills them.
        /// </summary>
        public static CyBootloaderData GetBootloaderData(LanlaToProjectPSoCExe project, out string bootloadableInstName, out CyDocLoc bootloadableDocLoc)
        {
            bootloadableInstName = null;
            bootloadableDocLoc = null;

            CyBootloaderData ret = null;
            CyBootloadableBuildData data = null;

            CyBGElaborator elaborator = CyBGElaborator.GetAppPlugin();
            if (elaborator != null)
            {
                CyElabInfo elabInfo = elaborator.GetElabResultsForProject(project);
                if (elabInfo != null)
                {
                    if (elabInfo.Design != null)
                    {
                        CyInst inst = elabInfo.Design.ElabBootloadableInst;
                        if (inst != null)
                        {
                            CyInstBindContext context = new CyElabInstBindContext(project);
                            data = CyFullDesign.GetBootloadableBuildDataFromInst(inst, context, 0u, ref bootloadableInstName, ref bootloadableDocLoc);
                        }
                    }
                }

                if (data != null)
                {
                    // The bootloader data is resolved against the project's virtual directory
                    // name.
                    ret = data.GetBootloaderData(project.VirtualDirectoryName);
                }
            }

            return ret;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Serves both the Created and Changed events and rereads the data from the elaboration
        /// results instead of the event arguments. FileSystemWatcher raises these events on a
        /// thread-pool thread, so subscribers run off the UI thread.
        /// </summary>
        private void m_btldrWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            bool isLoadable = (m_project.BuildVariation == DralaLixProjectVariation.BOOTLOADABLE);
            CyBootloaderData btldr = (isLoadable) ? GetBootloaderData(m_project) : null;

            // Copying the delegate to a local first means an unsubscribe between the null check
            // and the call cannot leave a null handler to invoke.
            EventHandler<CyBootloaderEventArgs> handler = BootloaderDataChanged;
            if (handler != null)
            {
                handler(this, new CyBootloaderEventArgs(isLoadable, btldr));
            }
        }

        private void CleanupBtldrFileWatcher()
        {
            if (m_btldrWatcher != null)
            {
                m_btldrWatcher.Created -= m_btldrWatcher_Changed;
                m_btldrWatcher.Changed -= m_btldrWatcher_Changed;
                m_btldrWatcher.Dispose();
                m_btldrWatcher = null;
            }
        }

        /// <summary>
        /// A null argument tears the watcher down. Otherwise the hex path is made canonical
        /// relative to AnchorDir, and its error output is ignored. The watcher is rebuilt only when
        /// its directory or filter differs, so repeated notifications for the same hex file keep
        /// the existing watcher and its subscriptions.
        /// </summary>
        private void SetupBtldrFileWatcher(CyBootloaderData btldr)
        {
            if (btldr != null)
            {
                CyErr dummy;
                CyPathUtil pathUtil = CyApp.GetCurrentApp().PathUtil;
                string fullIntelHexPath = pathUtil.CreateCanonical(btldr.HexFile, btldr.AnchorDir, out dummy);

                string intelHexDir = Path.GetDirectoryName(fullIntelHexPath);
                string intelHexFilename = Path.GetFileName(fullIntelHexPath);

                if (m_btldrWatcher == null || m_btldrWatcher.Path != intelHexDir || m_btldrWatcher.Filter != intelHexFilename)
                {
                    CleanupBtldrFileWatcher();

                    // If the constructor throws, for example because the directory does not exist
                    // yet, the exception is swallowed and m_btldrWatcher stays null after the
                    // earlier cleanup, so a later notification can try again.
                    try
                    {
                        m_btldrWatcher = new FileSystemWatcher(intelHexDir, intelHexFilename);
                        m_btldrWatcher.EnableRaisingEvents = true;
                        // Filtering on FileName and LastWrite lets both a rewrite of the hex file
                        // and its deletion and re-creation raise events.
                        m_btldrWatcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.LastWrite;
                        m_btldrWatcher.Changed += m_btldrWatcher_Changed;
                        m_btldrWatcher.Created += m_btldrWatcher_Changed;
                    }
                    catch (Exception exc)
                    {
                        CyDebug.SuppressUnused(exc);
                    }
                }
            }
            else
            {
                CleanupBtldrFileWatcher();
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Implements the pattern for IDisposable.
        /// </summary>
        /// <param name="wasUser">Whether this was called from a user call of Dispose or not.</param>
        protected virtual void Dispose(bool wasUser)
        {
            /*
             * We must check all managed objects for references to this receiver.
             */

            if (wasUser)
            {
                /*
                 * Release the RFR resources if called by the user (i.e. not the finalizer).
                 */
                CyBGElaborator.GetAppPlugin().RemoveClient(this);

                CyApp.GetCurrentApp().RfrMgr.UnRegisterAllActions(this);

                CleanupBtldrFileWatcher();
            }
        }

        /// <summary>
        /// Disposes of the Request For Resource (RFR) resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Passes false, so nothing is unregistered or disposed from the finalizer thread.
        /// </summary>
        ~CyBootloaderDataMonitor()
        {
            Dispose(false);
        }

        #endregion

        #region Events

        internal event EventHandler<CyBootloaderEventArgs> BootloaderDataChanged;
        
        #endregion

        #region Members

        private readonly LanlaToProjectPSoCExe m_project;
        private FileSystemWatcher m_btldrWatcher;
    
        #endregion

        #region ICyRfrReceivingClient Members

        /// <summary>
        /// The tickets are not inspected; any notification for the registered actions recomputes
        /// the watcher from the current build variation.
        /// </summary>
        void ICyRfrReceivingClient.ProcessTkt(List<ICyRfrTkt> rfrInfos)
        {
            if (m_project.BuildVariation == DralaLixProjectVariation.BOOTLOADABLE)
            {
                CyBootloaderData btldr = GetBootloaderData(m_project);
                SetupBtldrFileWatcher(btldr);
            }
            else
            {
                if (m_btldrWatcher != null)
                {
                    // Leaving the BOOTLOADABLE variation drops the watcher, so no further
                    // BootloaderDataChanged events fire for the old hex file.
                    CleanupBtldrFileWatcher();
                }
            }
        }

        #endregion

        #region ICyBGElabClient Members

        /// <summary>
        /// Results for other projects or for non-bootloadable variations are ignored. When build
        /// data is null, the existing watcher is left unchanged rather than cleaned up.
        /// </summary>
        void ICyBGElabClient.Run(CyElabInfo eInfo)
        {
            if (eInfo != null)
            {
                if (eInfo.Design != null && eInfo.Design.ElabRoot != null && eInfo.Design.ElabRoot.Project != null
                    && eInfo.Design.ElabRoot.Project.Project == m_project 
                    && eInfo.Design.ElabVariation == DralaLixProjectVariation.BOOTLOADABLE)
                {
                    CyBootloadableBuildData data = eInfo.Design.ElabBootloadableBuildData;
                    if (data != null)
                    {
                        CyBootloaderData btldr = data.GetBootloaderData(m_project.VirtualDirectoryName);
                        SetupBtldrFileWatcher(btldr);
                    }
                }
            }
        }

        #endregion

        #region IBGElabClient Members

        public bool UnhookOnWkspClose
        {
            get { return true; }
        }

        #endregion
    }
}
