/*
 * Exposes an analog device view of a built design by lazily loading fitter results (elaboration
 * info, analog and pin RTL names, analog routing) from the database path given to
 * FitterDataChanged. Each cached result sits behind a shared lock and is cleared whenever that
 * path changes. Switch lookups walk the routing graph supplied by the subclass to gather register
 * info and connected wires. Debugger events move the model between Design and Debug mode. In Debug
 * mode routing results come from a debug database initialized against debugger memory, and
 * switches are toggled by a read-modify-write of their registers, while load failures are recorded
 * and reported through UpdateErrors.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using NorleNo.Common.Base;
using NorleNo.Common.Db;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Parasitics;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.Models;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Chip;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Framework;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitLib.DesignWideResources.Directives;

using pki = NorleNo.Device.FitterPSoC.Common.Mapped.CyPkIOCell;
using CydsErrCodes = NorleNo.Device.FitterPSoC.pft;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    #region CyAnalogDeviceModel Partial Class

    internal abstract partial class CyAnalogDeviceModel : CyResourceModel, ICyResourceDocLocGenerator, ICyControlFileGenerator, ICyAnalogDeviceModel
    {
        #region Private Constants
        private const string FILE_ERROR_KEY = "FILE";
        /// <summary>
        /// Step used by GetRoundedResistanceOhms; resistances are snapped to the nearest multiple
        /// of this value.
        /// </summary>
        private const int RESISTANCE_PRECISION_OHMS = 50;
        private const string RTL_NAME_DOC_LOC_KEY = "RTLNAME-";
        #endregion

        #region Private Fields

        // Optimization: Delay loading the analog DWR.
        private CyAnalogDWRData m_dwrData = null;  // delayed load

        // This is the model for the fitter's elaboration information
        private CyElabInfoDB m_elabInfoDB = null;
        /// <summary>
        /// Guards the lazily loaded fitter caches and the mapped-design lookup; taken with
        /// Monitor.Enter/Exit, which is reentrant, so RoutingResults can read MappedDesign and call
        /// the loaders while already holding it.
        /// </summary>
        private readonly object m_dataLock = new object();

        // This is the model for analog comps and their analog nets
        private CyVector<string> m_analogRtlNames = null;
        // This is the RTL names for pins
        private CyDictionary<string, bool> m_pinRtlNames = null;
        // This contains the ADVent names for each switch
        private Dictionary<CyShape, string> m_ratsNestMapping = new Dictionary<CyShape, string>();

        // This keeps track of muxes that have a selection made.
        private Dictionary<string, List<int>> m_activeMuxArms = new Dictionary<string, List<int>>();

        // This keeps track of the pin names in order to allow measurement of pins to be shorted to some instance.
        private List<CyPkPinModel.CyPinData> m_pinData = null;

        /// <summary>
        /// Cached routing results; null means not yet loaded, or dropped by a mode change, a
        /// debugger memory change or new fitter data.
        /// </summary>
        private ICyAnalogRoutingResultsDB m_routingDB = null;
        private CyFullDesign m_bgeElabDesign;

        /// <summary>
        /// Database path set by FitterDataChanged; every GetFitterResults read uses it.
        /// </summary>
        private string m_fitterDBPath = string.Empty;
        /// <summary>
        /// Filled as an out value by the chip model each time MappedDesign is read, and exposed as
        /// PkDBLastWriteTime.
        /// </summary>
        private DateTime m_fitterDBLastWriteTimeUtc = DateTime.MinValue;

        private string m_devPath = String.Empty;
        /// <summary>
        /// Split from the device parameters in InitializeDeviceInfo and null until then, so
        /// IsSwitch and GetAllSwitchRegisterInfos need that call first.
        /// </summary>
        private string[] m_switchCompNames = null;

        private ICyDcDevice m_device = null;
        /// <summary>
        /// Set after a failed fitter read so later GetFitterResults calls return null without
        /// retrying; FitterDataChanged clears it.
        /// </summary>
        private bool m_fitterDataMissing;
        /// <summary>
        /// Error of the last failed fitter read, reported by TestDataLoadedCorrectly.
        /// </summary>
        private CyErr m_loadingFitterDBError = null;

        private CyRCGraph m_rcGraph = null;
        private ICyDebuggerProvider m_debuggerProvider = null;
        /// <summary>
        /// Changed only through the Mode setter, which drops routing results whenever the value
        /// actually changes.
        /// </summary>
        private CyAnalogDeviceMode m_currentMode;
        #endregion

        #region Protected Fields
        protected internal abstract CyAnalogDeviceAdaptor.GetInstLocation GetInstLocation { get; }
        #endregion

        #region Protected Internal Methods
        protected internal abstract string GetAccessName(CyInst inst, string termName);
        #endregion

        #region Protected Abstract Methods
        protected abstract CyAdvRRGraph BuildAdvRRGraph();

        protected abstract string GetAdventName(CyPkLocation location, string portName);

        protected abstract string GetAdventName(CyComp comp, string portName);

        protected abstract CyAdvRRWire GetWireForConstraint(CyPkAnalogLocationCell cyPkAnalogLocationCell);

        protected abstract void PrepareHwMuxReroute(CyRouteEditTransaction editTransaction);

        protected abstract CyPkAnalogLocationCell GetMarsConstraintForNet(string netName);

        protected abstract ICyAnalogRoutingResultsDB CreateAnalogDebugRoutingResultsDB(ICyAnalogRoutingResultsDB designResults);
        #endregion

        #region non-serialized fields
        /// <summary>
        /// Routing graph cache, excluded from serialization and cleared with the other fitter
        /// caches in FitterDataChanged.
        /// </summary>
        [CyNonSerializable]
        private CyAdvRRGraph m_advRRGraph;

        /// <summary>
        /// Pending route edit transaction; FitterDataChanged discards it.
        /// </summary>
        [CyNonSerializable]
        private CyRouteEditTransaction m_routeEditTransaction;
        #endregion

        #region Constructors
        /// <summary>
        /// Subscribes to debugger state and memory events only when an app plugin with a debugger
        /// provider exists; without one no mode changes arrive.
        /// </summary>
        public CyAnalogDeviceModel(ICyResourceModelMgr dwrMgr) : base(dwrMgr)
        {
            var plugin = CallaLio.GetAppPlugin();

            if (plugin != null)
            {
                m_debuggerProvider = plugin.DebuggerProvider;

                if (m_debuggerProvider != null)
                {
                    m_debuggerProvider.DebugStateChanged += m_debuggerProvider_DebugStateChanged;
                    m_debuggerProvider.MemoryChanged += m_debuggerProvider_MemoryChanged;
                }
            }
        }
        #endregion

        #region IDispose
        /// <summary>
        /// Unsubscribes the debugger handlers only on explicit disposal, so the provider no longer
        /// holds this model through its events.
        /// </summary>
        protected override void Dispose(bool wasUser)
        {
            if (wasUser && m_debuggerProvider != null)
            {
                m_debuggerProvider.DebugStateChanged -= m_debuggerProvider_DebugStateChanged;
                m_debuggerProvider.MemoryChanged -= m_debuggerProvider_MemoryChanged;
            }
            base.Dispose(wasUser);
        }
        #endregion

        /// <summary>
        /// PostDeserializeFixup runs only on a successful read; null is returned when the database
        /// is missing or the read failed.
        /// </summary>
        private ICyAnalogRoutingResultsDB LoadAnalogResultsDB()
        {
            ICyAnalogRoutingResultsDB resultsDB = GetFitterResults(CyPkFitFile.ReadAnalogRouting);
            if (resultsDB != null)
            {
                resultsDB.PostDeserializeFixup();
            }
            return resultsDB;
        }

        private IEnumerable<string> SwitchComponentNames
        {
            get { return m_switchCompNames; }
        }

        /// <summary>
        /// Ordinal, case-sensitive match against the configured names, e.g. with names "a,b" the
        /// name "A" is not a switch.
        /// </summary>
        public bool IsSwitch(string blockName)
        {
            foreach (string switchComponentName in SwitchComponentNames)
            {
                if (string.Equals(blockName, switchComponentName, StringComparison.Ordinal))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns null when the routing graph has no switch vertex of that name.
        /// </summary>
        public CyADVSwitchRegisterInfo GetSwitchRegisterInfo(string switchName)
        {
            CyAdvRRSwitch advRRSwitch = AdvRRGraph.GetVertex<CyAdvRRSwitch>(switchName);

            if (advRRSwitch == null)
            {
                return null;
            }

            return advRRSwitch.SwitchRegisterInfo;
        }

        // Returns a CySwitchData object for a switch component that is defined in the DWR. 
        // This function does not obtain status information about these switches.
        public CySwitchData GetSwitchData(string switchAdvName)
        {
            CyADVSwitchRegisterInfo switchRegInfo = GetSwitchRegisterInfo(switchAdvName);
            if (switchRegInfo != null)
            {
                int gpioPortNum;
                byte gpioPinNum;
                // Switches wired to a GPIO pin get its port and pin numbers in their data; others
                // use the shorter constructor.
                bool isExternal = IsConnectedToPin(switchAdvName, out gpioPortNum, out gpioPinNum);

                CySwitchData switchData;
                if (isExternal)
                {
                    switchData =
                        new CySwitchData(switchAdvName, switchRegInfo, GetSwitchConnectedWireAdvNames(switchAdvName),
                                         gpioPortNum,
                                         gpioPinNum);
                }
                else
                {
                    switchData =
                        new CySwitchData(switchAdvName, switchRegInfo, GetSwitchConnectedWireAdvNames(switchAdvName));
                }
                return switchData;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Breadth-first walk from the switch that yields the ADVent name of each wire reached,
        /// passing through wires and other non-switch vertices but not beyond any other switch.
        /// Being an iterator, it runs only as the caller enumerates.
        /// </summary>
        private IEnumerable<string> GetSwitchConnectedWireAdvNames(string switchAdvName)
        {
            var exploredVertices = new HashSet<CyAdvRRVertex>();
            var queue = new Queue<CyAdvRRVertex>();
            var switchVertex = AdvRRGraph.GetVertex<CyAdvRRVertex>(switchAdvName);

            queue.Enqueue(switchVertex);
            while (queue.Count > 0)
            {
                var curVertex = queue.Dequeue();
                // A vertex can be queued more than once before it is visited, so repeats are
                // skipped here.
                if (exploredVertices.Contains(curVertex))
                {
                    continue;
                }

                exploredVertices.Add(curVertex);

                var wireVertex = curVertex as CyAdvRRWire;
                if (wireVertex != null)
                {
                    yield return wireVertex.ADVentName;
                }

                // Explore neighbors of this vertex
                var curVertexCopy = curVertex;
                // The starting switch is expanded; any other switch is marked visited but its
                // neighbours are not queued.
                if (!(curVertexCopy is CyAdvRRSwitch)
                    || curVertex == switchVertex)
                {
                    var neighbors = curVertex.Neighbors;
                    foreach (var neighbor in neighbors)
                    {
                        if (exploredVertices.Contains(neighbor))
                        {
                            continue;
                        }
                        queue.Enqueue(neighbor);
                    }
                }
            }
        }

        /// <summary>
        /// Names that have no switch vertex in the graph are skipped.
        /// </summary>
        public IEnumerable<CyADVSwitchRegisterInfo> GetAllSwitchRegisterInfos()
        {
            foreach (string switchName in SwitchComponentNames)
            {
                CyADVSwitchRegisterInfo switchRegInfo = GetSwitchRegisterInfo(switchName);
                if (switchRegInfo != null)
                {
                    yield return switchRegInfo;
                }
            }
        }

        #region Properties

        /// <summary>
        /// Caches the device, its editor file path and switch list, and loads the parasitic RC
        /// graph only when a file is named.
        /// </summary>
        protected override void InitializeDeviceInfo(ICyDcDevice device)
        {
            m_device = device;

            m_devPath = m_device.DeviceParams.AnalogDeviceEditorFile;

            String switchCompsStr = m_device.DeviceParams.AnalogDeviceEditorSwitches;
            // Comma-separated with empty entries dropped, e.g. "sw1,,sw2," gives two names;
            // surrounding spaces are kept.
            m_switchCompNames = switchCompsStr.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            String parasiticFileName = m_device.DeviceParams.AnalogParasitics;

            if (!string.IsNullOrEmpty(parasiticFileName))
            {
                CyErr err;
                m_rcGraph = new CyRCGraph(parasiticFileName, out err);
                UpdateToADventNames(m_rcGraph);
            }
        }

        /// <summary>
        /// Hook for subclasses to rename RC graph nodes; the base does nothing.
        /// </summary>
        protected virtual void UpdateToADventNames(CyRCGraph rcGraph)
        { }

        // Gets name of the Analog Device Data file
        protected internal string DevPath
        {
            get { return m_devPath; }
            protected set { m_devPath = value; }
        }

        internal ICyDcDevice Device
        {
            get { return m_device; }
        }

        internal CyRCGraph RcGraph
        {
            get { return m_rcGraph; }
        }

        internal CyPkDesignMapped MappedDesign
        {
            // Fetched from the chip model on every read under the lock; the call also refreshes
            // the stored database write time.
            get
            {
                CyPkChipModel chipModel;
                try
                {
                    Monitor.Enter(m_dataLock);
                    chipModel = DWRMgr.GetResourceModel<CyPkChipModel>(CyResourceType.CHIP);
                    return chipModel.GetMappedDesign(out m_fitterDBLastWriteTimeUtc);
                }
                finally
                {
                    Monitor.Exit(m_dataLock);
                }
            }
        }

        /// <summary>
        /// Returns null without loading when build results are absent; otherwise loads once per
        /// invalidation from the source that matches the current mode.
        /// </summary>
        internal ICyAnalogRoutingResultsDB RoutingResults
        {
            get
            {
                try
                {
                    Monitor.Enter(m_dataLock);
                    if (!HasBuildResults)
                    {
                        return null;
                    }
                    if (m_routingDB == null)
                    {
                        switch (Mode)
                        {
                            case CyAnalogDeviceMode.Design:
                                // Design mode uses the compiled results directly and merges the
                                // DWR data into them.
                                m_routingDB = LoadAnalogResultsDB();
                                if (m_routingDB != null)
                                {
                                    MergeDWRDataToModel();
                                }

                                break;
                            case CyAnalogDeviceMode.Debug:
                                {
                                    // Debug mode wraps the compiled results in a debug database
                                    // that is initialized through the debugger and signals
                                    // completion through the callback, possibly from another
                                    // thread.
                                    var compiledDB = LoadAnalogResultsDB();
                                    var lockObj = new object();

                                    //Sync GUI and Debugger Memory
                                    lock (lockObj)
                                    {
                                        m_routingDB = CreateAnalogDebugRoutingResultsDB(compiledDB);
                                        bool done = false;
                                        ((ICyAnalogDebugRoutingResultDB)m_routingDB).InitDB(m_debuggerProvider, MappedDesign.Chip.DeviceNode.RegisterMap,
                                                            GetAllSwitches(),
                                                            MappedDesign,
                                                           new MethodInvoker(() =>
                                                               {
                                                                   lock (lockObj)
                                                                   {
                                                                       done = true;
                                                                       Monitor.PulseAll(lockObj);
                                                                   }
                                                               }));

                                        // The callback may already have run synchronously;
                                        // otherwise this waits up to 30 seconds for its pulse,
                                        // releasing the lock so the callback can enter it.
                                        if (!done)
                                        {
                                            Monitor.Wait(lockObj, 30000);
                                        }

                                        // On timeout the database is dropped, so the next read
                                        // starts the load again.
                                        if (!done)
                                        {
                                            //Did not complete
                                            m_routingDB = null;
                                        }
                                    }
                                    break;
                                }
                        }
                    }
                    return m_routingDB;
                }
                finally
                {
                    Monitor.Exit(m_dataLock);
                }
            }
        }

        // utilities
        private CyAnalogDWRData DWRData
        {
            // Created on first use; FitterDataChanged discards it so it is rebuilt against new
            // data.
            get
            {
                if (m_dwrData == null)
                {
                    m_dwrData = new CyAnalogDWRData(this);
                }

                return m_dwrData;
            }
        }

        internal CyElabInfoDB ElabInfoDB
        {
            get
            {
                try
                {
                    Monitor.Enter(m_dataLock);
                    if (m_elabInfoDB == null)
                    {
                        // A failed read leaves the field null, so each later access calls
                        // GetFitterResults again, which returns null at once while the missing
                        // flag is set.
                        m_elabInfoDB = GetFitterResults(CyFitFile.ReadElabInfo);
                    }
                    return m_elabInfoDB;
                }
                finally
                {
                    Monitor.Exit(m_dataLock);
                }
            }
        }

        private IEnumerable<string> AnalogFFBRtlNames
        {
            get
            {
                try
                {
                    Monitor.Enter(m_dataLock);
                    if (m_analogRtlNames == null)
                    {
                        m_analogRtlNames = GetFitterResults(CyPkFitFile.ReadAnalogRtl);
                    }
                    // Returns an empty vector rather than null when nothing was loaded.
                    return m_analogRtlNames ?? new CyVector<string>();
                }
                finally
                {
                    Monitor.Exit(m_dataLock);
                }
            }
        }

        private IEnumerable<string> PinRtlNames
        {
            get
            {
                try
                {
                    Monitor.Enter(m_dataLock);
                    if (m_pinRtlNames == null)
                    {
                        m_pinRtlNames = GetFitterResults(CyPkFitFile.ReadPinRtl);
                    }
                    // Only the dictionary keys are exposed; the bool values are not used here.
                    return m_pinRtlNames == null ? new CyVector<string>() : (IEnumerable<string>)m_pinRtlNames.Keys;
                }
                finally
                {
                    Monitor.Exit(m_dataLock);
                }
            }
        }

        private List<CyPkPinModel.CyPinData> PinData
        {
            get
            {
                // Built once from the pin names: each name's elaboration path is resolved, and its
                // last element supplies the instance GUID path stored with the name and the
                // fNetVertex from the same call.
                if (m_pinData == null)
                {
                    m_pinData = new List<CyPkPinModel.CyPinData>();
                    foreach (var rtlName in PinRtlNames)
                    {
                        int fNetVertex;
                        List<CyElabInfoDB.CyElabPathInfo> pathInfo =
                            ElabInfoDB.CreateElabPathInfo(rtlName, true, out fNetVertex);
                        var elabPath = pathInfo[pathInfo.Count - 1];
                        m_pinData.Add(new CyPkPinModel.CyPinData(elabPath.InstGuidPath, rtlName, fNetVertex));
                    }
                }
                return m_pinData ?? new List<CyPkPinModel.CyPinData>();
            }
        }

        /// <summary>
        /// Loads the pin name set on demand, as PinRtlNames does; false when it cannot be loaded.
        /// </summary>
        internal bool GetIsPin(string rtlName)
        {
            try
            {
                Monitor.Enter(m_dataLock);
                if (m_pinRtlNames == null)
                {
                    m_pinRtlNames = GetFitterResults(CyPkFitFile.ReadPinRtl);
                }
                return m_pinRtlNames != null && m_pinRtlNames.ContainsKey(rtlName);
            }
            finally
            {
                Monitor.Exit(m_dataLock);
            }
        }

        /// <summary>
        /// Pins count as digital unless the mapped design holds a component of that name that
        /// reports itself valid for analog place and route; with no mapped design every pin counts
        /// as digital.
        /// </summary>
        internal bool GetPinIsDigital(string pinRtlName)
        {
            if (MappedDesign != null)
            {
                CyComp comp = ((DralaLix)MappedDesign).CompMgr.Locate(pinRtlName);
                var pkComp = comp as ICyPkCellDevViewerHelper;
                if (pkComp != null && pkComp.IsValidForAnalogPlaceAndRoute)
                {
                    return false;
                }
            }
            return true;
        }

        //Gets drive mode from netlist
        internal string GetPinDriveMode(string pinRtlName)
        {
            if (MappedDesign != null)
            {
                CyComp comp = ((DralaLix)MappedDesign).CompMgr.Locate(pinRtlName);
                CyPkIOCell iocell = comp as CyPkIOCell;
                if (iocell != null)
                {
                    return pki.UserFriendlyName(iocell.DriveMode);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Runs the reader on the current path only if the file exists and no earlier read failed.
        /// A failure records its error and sets the missing flag, so all further reads return null
        /// until FitterDataChanged resets it, while a missing file returns null without recording
        /// any error.
        /// </summary>
        private T GetFitterResults<T>(Func<string, CyRsltOrErr<T>> func) where T : class
        {
            T results = default(T);
            if (!m_fitterDataMissing && CyFile.Exists(m_fitterDBPath))
            {
                // Clears the previous error so a successful read is not reported as a failure.
                m_loadingFitterDBError = null;
                CyRsltOrErr<T> rslt = func(m_fitterDBPath);
                if (rslt.IsOk)
                {
                    results = rslt.Value;
                }
                else
                {
                    results = default(T);
                    m_loadingFitterDBError = rslt.Error;
                    m_fitterDataMissing = true;
                }
            }

            return results;
        }

        internal DateTime PkDBLastWriteTime
        {
            get { return m_fitterDBLastWriteTimeUtc; }
        }

        internal void PostInitFitterDbData()
        {
            PublishErrors();
        }

        internal bool HasBuildResults
        {
            get
            {
                // Reading this loads the mapped design and elaboration info if needed; corrupt
                // elaboration data counts as having no build results.
                bool hasData = (MappedDesign != null)
                               && (ElabInfoDB != null)
                               && !ElabInfoDB.IsCorrupt;
                return hasData;
            }
        }
        /// <summary>
        /// Resets the failure flag and points at the new database, then clears every cache so each
        /// property reloads from the new file on next access. Lock-guarded caches are cleared
        /// inside the lock and the others outside it, after which listeners are notified, errors
        /// published and the base called.
        /// </summary>
        public override void FitterDataChanged(string fitterDBPath)
        {
            m_fitterDataMissing = false;
            m_fitterDBPath = fitterDBPath;
            try
            {
                Monitor.Enter(m_dataLock);
                m_elabInfoDB = null;
                m_routingDB = null;
                m_advRRGraph = null;
                m_analogRtlNames = null;
                m_pinRtlNames = null;
            }
            finally
            {
                Monitor.Exit(m_dataLock);
            }

            m_routeEditTransaction = null;
            m_dwrData = null;
            m_pinData = null;
            m_activeMuxArms.Clear();

            OnModelChanged(new EventArgs());
            PublishErrors();
            base.FitterDataChanged(fitterDBPath);
        }
        /// <summary>
        /// Set only by ReloadDesignInfo.
        /// </summary>
        internal CyFullDesign BGEElabDesign
        {
            get
            {
                return m_bgeElabDesign;
            }
        }

        protected override void ReloadDesignInfo(CyFullDesign design)
        {
            m_bgeElabDesign = design;
        }
        #endregion

        /// <summary>
        /// Rounds to the nearest 50-ohm step, e.g. 1234 / 50 = 24.68 rounds to 25, giving 1250.
        /// Math.Round rounds halves to even, so 75 gives 1.5 to 2, i.e. 100, and 125 gives 2.5 to
        /// 2, also 100.
        /// </summary>
        public static int GetRoundedResistanceOhms(double resistanceOhms)
        {
            return (RESISTANCE_PRECISION_OHMS * (int)Math.Round(resistanceOhms / RESISTANCE_PRECISION_OHMS));
        }

        /// <summary>
        /// Covers every switch vertex in the graph, not only the configured names; vertices without
        /// register info are left out.
        /// </summary>
        public List<CySwitchData> GetAllSwitches()
        {
            var switchList = new List<CySwitchData>();
            foreach (var advRRSwitch in AdvRRGraph.GetAllVertices<CyAdvRRSwitch>())
            {
                var switchData = GetSwitchData(advRRSwitch.ADVentName);
                if (switchData != null)
                    switchList.Add(switchData);
            }

            return switchList;
        }

        #region ICyAnalogDeviceModel Methods
        public CyAnalogDeviceMode Mode
        {
            get { return m_currentMode; }
            // Changing mode drops routing results so they are reloaded from the matching source;
            // setting the same mode does nothing.
            private set
            {
                if (m_currentMode != value)
                {
                    m_currentMode = value;
                    InvalidateRoutingResults();
                }
            }
        }

        /// <summary>
        /// Overload whose callback ignores any error.
        /// </summary>
        public void SetSwitchState(string advName, bool open)
        {
            SetSwitchState(advName, open, err => { });
        }

        public void SetSwitchState(string advName, bool open, Action<CyErr> callback)
        {
            // Only Debug mode allows toggling; otherwise the callback gets an error at once. After
            // a toggle the debugger's cache memory is cleared before the caller's callback runs,
            // so later reads see the new register value.
            if (IsSwitchTogglingSupported)
            {
                ToggleSwitchState(this, m_debuggerProvider, advName, open, (err) =>
                    {
                        //Clear the Cache Memory
                        m_debuggerProvider.ClearCacheMemory();

                        callback(err);
                    });
            }
            else
            {
                callback(
                    new CyErr(
                        "The switch state cannot be set. Toggling the switch state is not currently supported."));
            }

        }

        /// <summary>
        /// Toggle the state of the switch to open or close
        /// </summary>
        private static void ToggleSwitchState(CyAnalogDeviceModel resModel, ICyDebuggerProvider debuggerProvider, string switchAdvName, bool open, Action<CyErr> callback)
        {

            // Opening uses the unset address and closing the set address; the register width in
            // bits gives the byte count, e.g. 32 bits reads 4 bytes.
            CyADVSwitchRegisterInfo info = resModel.GetSwitchRegisterInfo(switchAdvName);
            uint addr;
            if (open)
            {
                addr = info.UnsetAddress;
            }
            else
            {
                addr = info.SetAddress;
            }

            uint nBytes = info.RegWidth / 8;

            debuggerProvider.ReadMemory(addr, nBytes,
                (err, address, readData) => _toggleSwitchStateReadCallBack(debuggerProvider, info, open, err, address, readData, callback)
                );
        }

        /// <summary>
        /// On a read error the failure is reported and passed to the callback with no write;
        /// otherwise each read byte is combined with the matching byte of the code in BitConverter
        /// order.
        /// </summary>
        private static void _toggleSwitchStateReadCallBack(ICyDebuggerProvider debuggerProvider, CyADVSwitchRegisterInfo info, bool open, CyErr err, uint address, byte[] readData, Action<CyErr> callback)
        {
            if (err.IsNotOk)
            {
                CydsErrCodes.SwitchToggleFailedRead(CyApp.CurrentMsgMgr, address.ToString("x"), err.Message);
                callback(err);
                return;
            }

            byte[] writeData = new byte[readData.Length];
            var setBytes = BitConverter.GetBytes(info.SetCode);
            var unsetBytes = BitConverter.GetBytes(info.UnsetCode);
            for (uint i = 0; i < readData.Length; i++)
            {
                if (open)
                {
                    // Opening ANDs each byte with the unset code, clearing the bits that are zero
                    // in it, e.g. read 0x0F with unset byte 0xFD gives 0x0D.
                    writeData[i] = (byte)(readData[i] & unsetBytes[i]);  //Set the Mask to turn off the bit(s) 
                }
                else
                {
                    // Closing clears the set-code bits and ORs them back, leaving the read byte
                    // with those bits set, e.g. read 0x0D with set byte 0x02 gives 0x0F.
                    writeData[i] = (byte)((readData[i] & ~setBytes[i]) | setBytes[i]);  //Set the Mask to turn on the bit(s) 
                }
            }

            // Writes back to the address that was read; the callback receives the write result
            // whether or not it failed.
            debuggerProvider.WriteMemory(address, writeData,
                                         writeErr =>
                                             {
                                                 if (writeErr.IsNotOk)
                                                 {
                                                     CydsErrCodes.SwitchToggleFailedWrite(CyApp.CurrentMsgMgr, info.StatusAddress.ToString("x"), "1 byte", writeErr.Message);
                                                 }
                                                 callback(writeErr);
                                             });
        }

        public bool IsSwitchTogglingSupported
        {
            get { return Mode == CyAnalogDeviceMode.Debug; }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Drops routing results under the lock, then notifies listeners so views read them again.
        /// </summary>
        private void InvalidateRoutingResults()
        {
            try
            {
                Monitor.Enter(m_dataLock);
                m_routingDB = null;
            }
            finally
            {
                Monitor.Exit(m_dataLock);
            }
            OnModelChanged(new EventArgs());
        }

        /// <summary>
        /// True when the current workspace's current project owns this model; debugger events for
        /// other projects are ignored.
        /// </summary>
        private bool IsProjectActive
        {
            get
            {
                var thisProject = DWRMgr.GetOwningProject<LanlaToProjectPSoCExe>();
                var plugin = CallaLio.GetAppPlugin();
                return (plugin.CurrentWrkspc != null && plugin.CurrentWrkspc.CurrentProject == thisProject);
            }
        }

        /// <summary>
        /// Mode updates run on the UI thread, marshalled with BeginInvoke when the event arrives on
        /// another thread.
        /// </summary>
        private void m_debuggerProvider_DebugStateChanged(object sender, CyDebugStateEventArgs e)
        {
            if (IsProjectActive)
            {
                var app = CyApp.GetCurrentApp();
                if (app.InvokeRequired)
                {
                    app.BeginInvoke(new CyDebugStateChangedDel(UpdateMode), e);
                }
                else
                {
                    UpdateMode(e);
                }
            }
        }

        /// <summary>
        /// Memory changes invalidate routing results on the UI thread, since debug results mirror
        /// device registers.
        /// </summary>
        private void m_debuggerProvider_MemoryChanged(object sender, EventArgs e)
        {
            if (IsProjectActive)
            {
                var app = CyApp.GetCurrentApp();
                if (app.InvokeRequired)
                {
                    app.BeginInvoke(new MethodInvoker(InvalidateRoutingResults));
                }
                else
                {
                    InvalidateRoutingResults();
                }
            }
        }
        /// <summary>
        /// Stop, power and reset-end states return to Design mode; a break enters Debug mode and
        /// always invalidates routing results, because registers may have changed even when already
        /// in Debug mode. Other states leave the mode unchanged.
        /// </summary>
        private void UpdateMode(CyDebugStateEventArgs e)
        {
            switch (e.State)
            {
                case CyDebugState.Stopped:
                case CyDebugState.PowerOff:
                case CyDebugState.PowerOn:
                case CyDebugState.ResetEnd:
                    Mode = CyAnalogDeviceMode.Design;
                    break;
                case CyDebugState.BreakHitCaused:
                    if (Mode != CyAnalogDeviceMode.Debug)
                    {
                        Mode = CyAnalogDeviceMode.Debug;
                    }
                    InvalidateRoutingResults();
                    break;
            }
        }

        /// <summary>
        /// Purges this model's notices before rerunning each check, so errors that no longer apply
        /// disappear.
        /// </summary>
        protected override void UpdateErrors()
        {
            NoticeSet.Purge(null, this);

            TestLockedLocationsExist();
            TestDataLoadedCorrectly();
            TestLockedRoutes();
        }

        private void TestDataLoadedCorrectly()
        {
            // When no doc location can be created, the error is reported with an empty location
            // list.
            CyDocLoc docLoc = DWRMgr.CreateDocLoc(ResourceLocalizedName, string.Empty, string.Empty);
            IEnumerable<CyDocLoc> docLocs = docLoc == null ?
                Enumerable.Empty<CyDocLoc>() :
                new[] { docLoc };

            // Reports only when the last fitter read failed.
            if (null != m_loadingFitterDBError)
            {

                CydsErrCodes.ADVFitterDBLoadFailure(NoticeSet,
                    CyResourceModel.GetProjectId(DWRMgr), this, docLocs);
            }
        }

        #endregion
    }
    #endregion
}
