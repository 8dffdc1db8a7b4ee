/*
 * Finds which candidate devices a project fits, on a background thread. It works from the client's
 * candidate devices grouped by container. First it elaborates the project once per family on that
 * family's default device and prunes devices with too few fixed-function resources. Then it runs
 * an external fitter process per remaining device, pruning the tested device and any others whose
 * resource compatibility ties them to it, and finally reports whatever is left as OK.
 * CyAutoDevSelInfo holds the state shared across stages, and Prune, ErrorAll and ErrorFamily each
 * report a result to the client and remove devices from that shared dictionary, so each stage sees
 * only what earlier stages left. Start sets STARTING and launches the thread, AutoSelect moves it
 * through RUNNING and FINISHING, and Cancel moves it to CANCELING and later STOPPED, raising
 * AutoSelectStateStopped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Toolchains;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Common.ProjMgmt.Library;
using System.Diagnostics;
using System.Threading;
using System.IO;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// Bundles what the background thread needs: the client, its message manager, a fresh notice
    /// set, and a private copy of the candidate lists. The copy means pruning removes entries from
    /// these new lists rather than from the client's own collections.
    /// </summary>
    internal class CyAutoDevSelInfo
    {
        public readonly ICyAutoDevSelClient Client;
        public readonly CyStsMsgMgr MsgMgr;
        public readonly CyStsMsgNoticeSet NoticeSet;
        /// <summary>
        /// Keyed by container; Prune removes devices and drops containers whose list becomes empty,
        /// so stages iterate over a snapshot of the keys.
        /// </summary>
        public readonly Dictionary<ICyDcContainer, List<ICyDcDevice>> CandidateDevs;

        public CyAutoDevSelInfo(ICyAutoDevSelClient client)
        {
            Client = client;

            MsgMgr = client.MessageManager;
            // Notices left from an earlier run under the auto-selector reason are retracted before
            // the new notice set is created.
            MsgMgr.NoticeMgr.RetractAll(CyStsMsgNoticeReason.AUTO_DEVICE_SELECTOR);
            MsgMgr.NoticeMgr.Display(CyStsMsgNoticeReason.AUTO_DEVICE_SELECTOR, false);
            NoticeSet = new CyStsMsgNoticeSet(MsgMgr);

            CandidateDevs = new Dictionary<ICyDcContainer, List<ICyDcDevice>>();
            // Each container gets a new list filled element by element, so later Remove calls
            // cannot affect client.CandidateDevices.
            foreach (ICyDcContainer cont in client.CandidateDevices.Keys)
            {
                CandidateDevs.Add(cont, new List<ICyDcDevice>());
                CandidateDevs[cont].AddRange(client.CandidateDevices[cont]);
            }
        }

        /// <summary>
        /// Called after every background stage and on cancel, so notices collected so far are
        /// published under SIMPLE_MSGS and the auto-selector notices are redisplayed incrementally.
        /// </summary>
        public void PublishNotices()
        {
            NoticeSet.Publish(CyStsMsgNoticeReason.SIMPLE_MSGS);
            MsgMgr.NoticeMgr.Display(CyStsMsgNoticeReason.AUTO_DEVICE_SELECTOR, false);
        }
    }

    /// <summary>
    /// Holds one family's elaboration result for its default device, plus how many design instances
    /// need each fixed-function resource; filled and read only inside PruneUsingElabDesign.
    /// </summary>
    internal class CyDeviceResults
    {
        public CyFullDesign m_design;
        public Dictionary<CyDevCatRscs,int> m_fixedUseCounts = new Dictionary<CyDevCatRscs,int>();
    }

    /// <summary>
    /// One instance drives one selection run; m_state is the handshake between the foreground
    /// caller, the background thread and the pool task that finishes a cancel.
    /// </summary>
    public class CyAutoDevSel : ICyAutoDevSelector
    {
        #region Constants

        /// <summary>
        /// Parameter to the --autodevsel command
        /// </summary>
        public const string FULL = "full";

        /// <summary>
        /// Full argument to the --autodevsel command
        /// </summary>
        public const string ARG_FULL = "-.fasautosel=" + FULL;

        /// <summary>
        /// A tmp directory that we use, based off main project
        /// </summary>
        private const string m_autoSelTmpDirShort = "autoseltemp";
        #endregion

        #region Members
        /// <summary>
        /// Guards the protected members in the class.
        /// </summary>
        private readonly object m_lock = new object();

        /// <summary>
        /// The autoselect state of this selector
        /// </summary>
        private CyAutoSelectState m_state;

        /// <summary>
        /// Callers that care about when the slector is stopped can hook this.
        /// </summary>
        public event EventHandler AutoSelectStateStopped;
        #endregion

        #region Background Members
        /// <summary>
        /// Information needed by the background thread.
        /// </summary>
        private CyAutoDevSelInfo m_bgInfo;

        /// <summary>
        /// The background thread that dose all the work.
        /// </summary>
        private System.Threading.Thread m_bgThread;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructs the selector.
        /// </summary>
        public CyAutoDevSel()
        {
        }
        #endregion

        #region ICyAutoDevSelector Members
        /// <summary>
        /// The foreground thread that started the selector.
        /// </summary>
        private Thread m_fgThread;
        /// <summary>
        /// Builds a list of devices that should be checked with the fitter.
        /// </summary>
        /// <param name="client">The client requesting autoDeviceSelection</param>
        public void Start(ICyAutoDevSelClient client)
        {
            // The state is set to STARTING under the lock; the check below then launches the
            // worker only if the state still reads STARTING after the lock is released.
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter( m_lock, ref lockTaken );
                m_state = CyAutoSelectState.STARTING;
            }
            finally
            {
                if ( lockTaken ) System.Threading.Monitor.Exit( m_lock );
            }
            if ( m_state == CyAutoSelectState.STARTING )
            {
                m_fgThread = System.Threading.Thread.CurrentThread;
                // m_bgInfo must be assigned before the thread starts, because AutoSelect reads it
                // immediately; building it also retracts old notices and copies the candidates.
                m_bgInfo = new CyAutoDevSelInfo( client );
                m_bgThread = CyBasic.CreateThreadWithInvariantCulture( new System.Threading.ThreadStart( AutoSelect ) );
                m_bgThread.Name = "Auto Device Selector";
                m_bgThread.Start();
            }
        }
        /// <summary>
        /// Called by the foreground thread to stop the background thread from running.
        /// </summary>
        public void Cancel()
        {
            bool lockTaken;
            lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter( m_lock, ref lockTaken );
                // Only a STARTING or RUNNING run can be canceled; in any other state the return
                // still passes through finally, so the lock is released and nothing else happens.
                if ( m_state == CyAutoSelectState.RUNNING || m_state == CyAutoSelectState.STARTING )
                {
                    m_state = CyAutoSelectState.CANCELING;
                    // With the state at CANCELING this call raises nothing, since
                    // OnStateAutoSelectChanged fires only for STOPPED.
                    OnStateAutoSelectChanged( EventArgs.Empty );

                }
                else
                {
                    return;
                }
            }
            finally
            {
                if ( lockTaken ) System.Threading.Monitor.Exit( m_lock );
            }
            if ( m_state == CyAutoSelectState.CANCELING )
            {

                try
                {
                    // Abort raises a ThreadAbortException inside AutoSelect at whatever stage it
                    // is in; any exception thrown by the Abort call itself is swallowed.
                    m_bgThread.Abort();
                }
                catch ( Exception )
                {
                }
                // Notices gathered by the stages before the abort are published right away, on the
                // calling thread.
                m_bgInfo.PublishNotices();

                // Waiting for the aborted thread happens on a pool thread, so Cancel returns
                // without blocking; only after Join does the state become STOPPED and the stopped
                // event fire.
                System.Threading.ThreadPool.QueueUserWorkItem(
                    obj =>
                    {
                        m_bgThread.Join();
                        m_state = CyAutoSelectState.STOPPED;
                        OnStateAutoSelectChanged( EventArgs.Empty );
                    }
                );
            }
        }
        /// <summary>
        /// Raises AutoSelectStateStopped only when the state is STOPPED, and invokes the handlers
        /// while m_lock is held, so handlers run serialized with state changes made under the lock.
        /// </summary>
        protected virtual void OnStateAutoSelectChanged( System.EventArgs e )
        {
            EventHandler eh;
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter( m_lock, ref lockTaken );
                if ( m_state == CyAutoSelectState.STOPPED )
                {
                    eh = this.AutoSelectStateStopped;
                    if ( eh != null )
                    {
                        CyBasic.RaiseEvent( eh, this, e );
                    }
                }
            }
            finally
            {
                if ( lockTaken ) System.Threading.Monitor.Exit( m_lock );
            }
   

        }
        #endregion

        #region Background Functions
        /// <summary>
        /// An entry point for the background thread
        /// </summary>
        private void AutoSelect()
        {
            bool lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter( m_lock, ref lockTaken );
                // STARTING becomes RUNNING; a run already in CANCELING does not return here and
                // proceeds to the stages, while any other state ends the thread at once.
                if ( m_state == CyAutoSelectState.STARTING )
                {
                    m_state = CyAutoSelectState.RUNNING;
                }
                else if ( m_state != CyAutoSelectState.CANCELING )
                {
                    return;
                }
            }
            finally
            {
                if ( lockTaken ) System.Threading.Monitor.Exit( m_lock );
            }
            // The elaboration check runs first because it prunes whole groups cheaply, shrinking
            // the list before one fitter process is launched per device.
            PruneUsingElabDesign();
            m_bgInfo.PublishNotices();
            PruneWithFitter();
            m_bgInfo.PublishNotices();
            // Runs last, so only devices that neither stage pruned are reported OK here.
            PublishRemainingDevices();
            m_bgInfo.PublishNotices();
            lockTaken = false;
            try
            {
                System.Threading.Monitor.Enter( m_lock, ref lockTaken );
                // Only a RUNNING run becomes FINISHING; a run moved to CANCELING meanwhile skips
                // FinishedAutoSelection.
                if ( m_state == CyAutoSelectState.RUNNING )
                {
                    m_state = CyAutoSelectState.FINISHING;
                }
            }
            finally
            {
                if ( lockTaken ) System.Threading.Monitor.Exit( m_lock );
            }
            if ( m_state == CyAutoSelectState.FINISHING )
            {
                m_bgInfo.Client.FinishedAutoSelection();
            }
        }
        /// <summary>
        /// Gets the master used to elaborate a unmodified version of the project, elaborates
        /// it, and prunes any devices that don't work.  This is faster than having the fitter
        /// fail.
        /// </summary>
        private void PruneUsingElabDesign()
        {
            CyErr err;
            // Alias of the shared dictionary, not a copy; every Prune below changes it.
            Dictionary<ICyDcContainer, List<ICyDcDevice>> DevsByFam = m_bgInfo.CandidateDevs;
            Dictionary<ICyDcDevice, CyDeviceResults> results = new Dictionary<ICyDcDevice, CyDeviceResults>();

            if ( DevsByFam != null )
            {
                string projectFile = m_bgInfo.Client.ProjectFileName;
                LanlaToPrjFactory factory = LanlaToPrjFactory.GetAppPlugin();
                CyRsltOrErr<LanlaToProject> prj = factory.GetProjectInstance(projectFile, false);
                // If the project cannot load, has no top component, or its master lacks a CONFIG
                // representation, the method returns without pruning and the fitter stage still
                // runs on all candidates.
                if ( prj.IsNotOK )
                {
                    return;
                }
                LanlaToProjectPSoCExe exe = prj.Value as LanlaToProjectPSoCExe;
                LanlaToComponent topComp = exe.TopComponent;
                if ( topComp == null )
                {
                    return;
                }
                string selector = topComp.DisplayName;
                CyComponentMaster master = exe.Library.GetComponentMaster(selector, exe.GetSelector(topComp.VirtualName));
                if ( master == null || !master.HasRepresentation( CyComponentRepTypeEnum.CONFIG ) )
                {
                    return;
                }
                string cmsFile = master.GetFileName(CyComponentRepTypeEnum.CONFIG);

                // Keys are snapshotted because pruning a family on an elaboration error removes
                // its container from the dictionary during the loop.
                List<ICyDcContainer> families = new List<ICyDcContainer>( DevsByFam.Keys );
                foreach ( ICyDcContainer cont in families )
                {
                    sdb.AutoDevSelElabForFamily( m_bgInfo.MsgMgr,
                                               cont.Name );
                    // The design is elaborated once per family on the family's default device, and
                    // that single result later stands for every device in the family.
                    ICyDcDevice commonDev = cont.DefaultDevice;
                    CyBGElaborator elaborator = new CyBGElaborator( m_bgInfo.MsgMgr, commonDev );
                    CyFullDesign design = elaborator.DoFullElaboration(exe, cmsFile, true, out err);

                    // Success stores the design; an error prunes the whole family as ERROR. If err
                    // is OK but design is null, neither branch runs, and the family is later
                    // skipped by the resource check.
                    if( err.IsOk && design != null )
                    {
                        results[commonDev] = new CyDeviceResults();
                        results[commonDev].m_design = design;
                    }
                    else if (err.IsNotOK)
                    {
                        CyDocLoc[] dls = new CyDocLoc[] { new CyDocLoc() };
                        sdb.AutoDevSelDesignErrorFamily( m_bgInfo.NoticeSet,
                                                       null,
                                                       null,
                                                       dls,
                                                       cont.Name );
                        // The list is copied because Prune removes each device from the live list
                        // being walked.
                        List<ICyDcDevice> devs = new List<ICyDcDevice>( DevsByFam[cont] );
                        foreach ( ICyDcDevice dev in devs )
                        {
                            Prune(dev, CyAutoDevSelectorResults.ERROR);
                        }
                    }
                }

                // Counts flat instances per resource. Example: a design with two cy_psoc3_timer
                // instances and one cy_psoc3_can yields TIMER=2 and CAN=1; names not mapped by
                // MapCompNameToResource are not counted.
                foreach ( ICyDcDevice dev in results.Keys )
                {
                    foreach ( CyFlatInst inst in results[dev].m_design.FlatDesign.Insts )
                    {
                        CyCompName name = new CyCompName( inst.ElabInst.ComponentName );
                        CyDevCatRscs rsc;
                        bool needsThisRsc = MapCompNameToResource( name, dev, out rsc );
                        if ( needsThisRsc )
                        {
                            if ( !results[dev].m_fixedUseCounts.ContainsKey( rsc ) )
                            {
                                results[dev].m_fixedUseCounts[rsc] = 0;
                            }
                            ++results[dev].m_fixedUseCounts[rsc];
                        }
                    }
                }
                {
                    // Both loops run backward over live lists, because Prune removes the current
                    // device from devs and later indices stay valid.
                    List<ICyDcContainer> remainingFamilies = new List<ICyDcContainer>( DevsByFam.Keys );
                    for ( int famIndex = remainingFamilies.Count - 1; famIndex >= 0; --famIndex )
                    {
                        ICyDcContainer currFam = remainingFamilies[famIndex];
                        ICyDcDevice commonDev = currFam.DefaultDevice;
                        List<ICyDcDevice> devs = DevsByFam[currFam];
                        for ( int devIndex = devs.Count - 1; devIndex >= 0; --devIndex )
                        {
                            ICyDcDevice dev = devs[devIndex];
                            // Devices whose family default has no elaboration result are left for
                            // the fitter stage.
                            if ( results.ContainsKey( commonDev ) )
                            {
                                bool pruned = false;
                                foreach ( CyDevCatRscs rsc in results[commonDev].m_fixedUseCounts.Keys )
                                {
                                    int typeCount = 0;
                                    // A missing resource counts as zero capacity; for DELSIG the
                                    // device's DELSIG_LS count is added. Example: DELSIG=1 and
                                    // DELSIG_LS=1 gives 2, so a design with three cy_psoc3_ds_mod
                                    // instances fails that device.
                                    if ( dev.HasResource( rsc ) )
                                    {
                                        typeCount = dev.GetResource( rsc ).IntValue;
                                    }
                                    if ( rsc == CyDevCatRscs.DELSIG && dev.HasResource( CyDevCatRscs.DELSIG_LS ) )
                                    {
                                        typeCount += dev.GetResource( CyDevCatRscs.DELSIG_LS ).IntValue;
                                    }
                                    int useCount = results[commonDev].m_fixedUseCounts[rsc];
                                    // Every over-used resource produces its own notice, but the
                                    // pruned flag makes sure the device is pruned as FAILED only
                                    // once.
                                    if ( useCount > typeCount )
                                    {
                                        // The notice points at the configuration file used for
                                        // elaboration.
                                        CyDocLoc[] dls = new CyDocLoc[] { new CyDocLoc( cmsFile, null, null, null ) };
                                        CyDcResource fixedRsc = dev.GetResource( rsc );
                                        string fullName = rsc.ToString();
                                        int fixedVal = 0;
                                        // When the device lacks the resource, the notice uses the
                                        // enum name and reports zero available.
                                        if ( fixedRsc != null )
                                        {
                                            fullName = fixedRsc.DisplayName;
                                            fixedVal = fixedRsc.IntValue;
                                        }
                                        sdb.AutoDevSelDeviceDoesNotFit( m_bgInfo.NoticeSet,
                                                                       null,
                                                                       null,
                                                                       dls,
                                                                       dev.PartNumber,
                                                                       fullName,
                                                                       results[commonDev].m_fixedUseCounts[rsc],
                                                                       fixedVal );
                                        if ( !pruned )
                                        {
                                            Prune( dev, CyAutoDevSelectorResults.FAILED );
                                            pruned = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps a component base name to the fixed-function resource it consumes; any other name
        /// leaves rsc as NONE and returns false.
        /// </summary>
        private bool MapCompNameToResource( CyCompName name, ICyDcDevice device, out CyDevCatRscs rsc )
        {
            rsc = CyDevCatRscs.NONE;
            switch ( name.BaseName )
            {
                case "cy_psoc3_ds_mod":
                    rsc = CyDevCatRscs.DELSIG;
                    break;
                case "cy_psoc3_vidac8":
                    rsc = CyDevCatRscs.DAC;
                    break;
                case "cy_psoc3_can":
                    rsc = CyDevCatRscs.CAN;
                    break;
                case "cy_psoc3_i2c":
                    rsc = CyDevCatRscs.I2C;
                    break;
                case "cy_psoc3_timer":
                    rsc = CyDevCatRscs.TIMER;
                    break;
                case "cy_psoc3_dfb":
                    rsc = CyDevCatRscs.DFB;
                    break;
                case "cy_psoc3_sar":
                    rsc = CyDevCatRscs.SAR_ADC;
                    break;
            }
            return rsc != CyDevCatRscs.NONE;
        }

        /// <summary>
        /// For each candidate device:
        /// 1. Send the .cmsgen file to the fitter.
        /// 2. Prune devices that get rejected by the fitter
        /// 3. Prune devices that are incompatable with accepted ones.
        /// </summary>
        private void PruneWithFitter()
        {
            // One empty document location is shared by every notice raised in this stage.
            CyDocLoc[] doc = new CyDocLoc[] { new CyDocLoc() };
            
            CyToolchainMgr tcMgr = CyToolchainMgr.GetAppPlugin();
            // Missing plugins go through ErrorAll, which reports every remaining device as ERROR
            // and empties the dictionary, so PublishRemainingDevices then has nothing to report.
            if ( tcMgr == null )
            {
                m_bgInfo.MsgMgr.WriteLine( "-- Platform Manager Plugin Missing --" );
                ErrorAll();
                return;
            }
            LanlaToPrjFactory prjFactory = LanlaToPrjFactory.GetAppPlugin();
            if ( prjFactory == null )
            {
                m_bgInfo.MsgMgr.WriteLine( "-- Project Factory Plugin Missing --" );
                ErrorAll();
                return;
            }
            string projectFile = m_bgInfo.Client.ProjectFileName;
            var prj = prjFactory.GetProjectInstance(projectFile, false);
            if ( prj.IsNotOK )
            {
                sdb.AutoDevSelCantLoadProject( m_bgInfo.NoticeSet,
                                             null,
                                             null,
                                             doc,
                                             projectFile,
                                             prj.Error.Message);
                ErrorAll();
                return;
            }
            // The fitter's working directory sits under the project's virtual directory and is
            // created only when absent; a creation error ends the stage through ErrorAll.
            string tempDirAbs = Path.Combine(prj.Value.VirtualDirectoryName,
                                            m_autoSelTmpDirShort);
            CyErr err = CyErr.Ok;
            if( !Directory.Exists( tempDirAbs ) )
            {
                err = CyDirectory.CreateDirectory( tempDirAbs );
            }
            if ( err.IsNotOK )
            {
                sdb.AutoDevSelCantCreateTempDir( m_bgInfo.NoticeSet,
                                               null,
                                               null,
                                               doc,
                                               tempDirAbs,
                                               err.Message);
                ErrorAll();
                return;
            }
            // The fitter executable is looked up under the application's install bin folder; if
            // the file does not exist, every remaining device is marked ERROR.
            string fitterExe = Path.Combine(CyApp.GetCurrentApp().InstallLocation,
                                               "bin",
                                               "callalio.exe");
            if( !File.Exists( fitterExe ) )
            {
                m_bgInfo.MsgMgr.WriteLine( "-- Project Factory Plugin Missing --" );
                ErrorAll();
                return;
            }
            // A template reused for every device: zero-based slots 6 and 8, numbered 7 and 9 in
            // the inline comments, are null placeholders overwritten per device with the part
            // number and toolchain name.
            string[] args = new string[]
            {
                // 1
                "-.appdatapath",
                // 2
                CyApp.AppDataPath,
                // 3
                "-w",
                // 4
                prj.Value.Workspace.VirtualName,
                // 5
                "-build",
                // 6
                "-d",
                // 7
                null,// Part Number
                // 8
                "-t",
                // 9
                null, // Toolchain Name
                // 10
                "-p",
                // 11
                prj.Value.DisplayName,
                // 12
                ARG_FULL
            };
            // Keys are snapshotted because ErrorFamily and Prune remove containers while the loop
            // runs.
            List<ICyDcContainer> conts =
                new List<ICyDcContainer>( m_bgInfo.CandidateDevs.Keys );
            List<ICyDcContainer>.Enumerator contE = conts.GetEnumerator();
            while( contE.MoveNext() )
            {
                ICyDcContainer cont = contE.Current;
                // The toolchain is chosen by the processor type of the family default device's
                // hardware die; with none, the whole family is marked ERROR and skipped.
                ICyToolChain plat = tcMgr.GetDefaultToolchainForProcessor( cont.DefaultDevice.HardwareDie.ProcessorType );
                if ( plat == null )
                {
                    ErrorFamily( cont );
                    continue;
                }
                // devs is the live list in the shared dictionary; the loop depends on Prune
                // removing the tested device from it, so it shrinks by at least one per pass.
                IList<ICyDcDevice> devs = m_bgInfo.CandidateDevs[cont];
                while( devs.Count > 0 )
                {
                    ICyDcDevice dev = devs[devs.Count - 1];
                    args[6] = dev.PartNumber;
                    args[8] = plat.Name;
                    // Each argument is escaped and wrapped in double quotes, then separated by a
                    // space, forming a single command-line string.
                    StringBuilder argsBuild = new StringBuilder();
                    foreach ( string arg in args )
                    {
                        argsBuild.Append( "\"" );
                        argsBuild.Append( EscapeArgument( arg ) );
                        argsBuild.Append( "\" " );
                    }
                    // The fitter runs in the temp directory; each non-null standard output line is
                    // written to the message manager, and standard error lines are discarded.
                    err = CyProcess.RunProcess(fitterExe,
                                               argsBuild.ToString(),
                                               tempDirAbs,
                                               ( object sender, DataReceivedEventArgs e ) =>
                                               {
                                                   if (e.Data != null)
                                                   {
                                                       m_bgInfo.MsgMgr.Write(e.Data);
                                                   }
                                               },
                                               ( object sender, DataReceivedEventArgs e ) =>{}
                                              );
                    // Only an ErrorId of zero counts as a pass; any other error marks the tested
                    // device FAILED.
                    CyAutoDevSelectorResults reason = err.ErrorId == 0
                        ? CyAutoDevSelectorResults.OK
                        : CyAutoDevSelectorResults.FAILED;
                    Prune(dev, reason);
                    // The tested device has already left devs, so this compares it with each
                    // device still waiting; walking backward keeps indices valid across Prune.
                    for ( int ii = devs.Count - 1; ii >= 0; --ii )
                    {
                        ICyDcDevice rest = devs[ii];
                        // An ERROR match gives the other device the same result as the tested one.
                        // After a pass, an OVERRIDE match also marks it OK without its own fitter
                        // run. After a failure, the reverse check decides instead: if the other
                        // device reports OVERRIDE against the failed one, it is pruned as FAILED.
                        CyIdMatchType res = dev.CheckResourceCompatability( rest );
                        if (res == CyIdMatchType.ERROR)
                        {
                            Prune(rest, reason);
                        }
                        else if (reason == CyAutoDevSelectorResults.OK
                            && res == CyIdMatchType.OVERRIDE)
                        {
                            Prune(rest, CyAutoDevSelectorResults.OK);
                        }
                        else
                        {
                            if (reason == CyAutoDevSelectorResults.FAILED)
                            {
                                res = rest.CheckResourceCompatability(dev);
                                if (res == CyIdMatchType.OVERRIDE)
                                {
                                    Prune(rest, CyAutoDevSelectorResults.FAILED);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Escapes an argument so that it survives being placed between double quotes
        /// on a process command line.
        /// </summary>
        /// <param name="arg">The raw argument</param>
        /// <returns>The escaped argument</returns>
        private static string EscapeArgument( string arg )
        {
            // Null or empty input is returned as is; after the caller adds quotes it becomes an
            // empty quoted argument.
            if ( string.IsNullOrEmpty( arg ) )
            {
                return arg;
            }
            // Follows the standard Windows command-line parsing rules. Backslashes are counted and
            // held back until the next character is known: before a quote they are doubled plus
            // one so the quote stays literal, before other characters they stay as they are.
            // Example: a"b becomes a\"b.
            StringBuilder escaped = new StringBuilder();
            int backslashes = 0;
            foreach ( char ch in arg )
            {
                if ( ch == '\\' )
                {
                    ++backslashes;
                    continue;
                }
                if ( ch == '"' )
                {
                    escaped.Append( '\\', backslashes * 2 + 1 );
                }
                else
                {
                    escaped.Append( '\\', backslashes );
                }
                backslashes = 0;
                escaped.Append( ch );
            }
            // Trailing backslashes are doubled so the closing quote the caller adds is not
            // escaped. Example: C:\dir\ becomes C:\dir\\.
            escaped.Append( '\\', backslashes * 2 );
            return escaped.ToString();
        }

        /// <summary>
        /// Runs the fitter on the device.
        /// </summary>
        /// <param name="dev">The device to use</param>
        /// <param name="prj">The project</param>
        /// <param name="plat">The platform to generate code for</param>
        /// <returns>True: if fitter succeeded</returns>
        private bool RunFitter( ICyDcDevice dev, LanlaToProject prj, ICyToolChain plat, string tmpDir )
        {
            // Generates code for the given device into tmpDir with the client's current build
            // configuration; the out values are discarded and only a BUILD_OK status counts as
            // success.
            string cfg = m_bgInfo.Client.CurrentBuildConfig;
            CyBuildContext context = new CyBuildContext( prj.CurrentToolchainContext, cfg );
            CyPathDictionary<CyBuildItem> buildItems;
            CyReferencePathDict refPathAbsToRel;
            CyFileDeps deps;
            IEnumerable<string> eWarns;

            CyBuildStatus ret;
            ret = plat.GenerateCode(prj,
                                    context,
                                    true,
                                    m_autoSelTmpDirShort,
                                    tmpDir,
                                    dev,
                                    null,
                                    out buildItems,
                                    out refPathAbsToRel,
                                    out deps,
                                    out eWarns
                                   );
            return ret == CyBuildStatus.BUILD_OK;
        }

        /// <summary>
        /// Mark all the candidates as passable, but that doesn't
        /// mean they are a candiate window... just that the client
        /// is interested in their status.
        /// </summary>
        private void PublishRemainingDevices()
        {
            // Reports every device still in the dictionary as OK; devices pruned earlier were
            // already reported with their own result by Prune.
            foreach ( KeyValuePair<ICyDcContainer, List<ICyDcDevice>> kvp in m_bgInfo.CandidateDevs )
            {
                foreach ( ICyDcDevice dev in kvp.Value )
                {
                    m_bgInfo.Client.UpdateAutoDeviceSelectionResults( dev, CyAutoDevSelectorResults.OK );
                }
            }
        }
        /// <summary>
        /// Mark all the candidates as errorneous.
        /// </summary>
        private void ErrorAll()
        {
            // Clearing after reporting stops any later stage from acting on these devices again.
            foreach ( KeyValuePair<ICyDcContainer, List<ICyDcDevice>> kvp in m_bgInfo.CandidateDevs )
            {
                foreach ( ICyDcDevice dev in kvp.Value )
                {
                    m_bgInfo.Client.UpdateAutoDeviceSelectionResults( dev, CyAutoDevSelectorResults.ERROR );
                }
            }
            m_bgInfo.CandidateDevs.Clear();
        }

        /// <summary>
        /// Mark all the candidates of the family as errorneous.
        /// </summary>
        private void ErrorFamily(ICyDcContainer primaryContainer)
        {
            // Raises a notice naming the family, reports each of its devices as ERROR, then drops
            // the container so later loops skip it.
            CyDocLoc[] dl = new CyDocLoc[] { new CyDocLoc() };
            sdb.AutoDevSelCantFindValidPlatform( m_bgInfo.NoticeSet,
                                               null,
                                               null,
                                               dl,
                                               primaryContainer.Name );
            foreach( ICyDcDevice dev in m_bgInfo.CandidateDevs[primaryContainer] )
            {
                m_bgInfo.Client.UpdateAutoDeviceSelectionResults(dev, CyAutoDevSelectorResults.ERROR);
            }
            m_bgInfo.CandidateDevs.Remove( primaryContainer );
        }
        /// <summary>
        /// Prunes the device by informing the client, and removing it from the list.
        /// </summary>
        /// <param name="dev">the device</param>
        /// <param name="reason">The reason the device was pruned.</param>
        private void Prune( ICyDcDevice dev, CyAutoDevSelectorResults reason )
        {
            // The container is looked up from the device's preferred marketing category, which
            // must match the key the device is stored under in CandidateDevs; an emptied container
            // is removed along with the device.
            ICyDcContainer cont = CyDcUtils.GetPreferredMarketingCategory( dev );
            m_bgInfo.Client.UpdateAutoDeviceSelectionResults( dev, reason );
            m_bgInfo.CandidateDevs[cont].Remove( dev );
            if ( m_bgInfo.CandidateDevs[cont].Count == 0 )
            {
                m_bgInfo.CandidateDevs.Remove( cont );
            }
        }

        #endregion

        /// <summary>
        /// Build the AutoDevSel obj
        /// </summary>
        /// <returns>The AutoDevSel</returns>
        public static ICyAutoDevSelector Create()
        {
            // Each call returns a new selector with its own state, lock and thread.
            return new CyAutoDevSel();
        }
    }
}
