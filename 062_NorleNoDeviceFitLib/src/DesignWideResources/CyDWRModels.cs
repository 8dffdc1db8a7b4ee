// Written from its callers (parts 033 and 022): the design-wide resources plug-in and the bases of the
// system, clock and pin models each device family derives its own from. Only the members the
// callers use.
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Framework;

namespace NorleNo.Device.FitLib.DesignWideResources
{
    /// <summary>The design-wide resources plug-in, kept in the application's data repository under its GUID.</summary>
    public class CyDWRPlugin : ICyPlugin
    {
        private static readonly System.Guid m_guid = new System.Guid("{3E0B7C52-4F8A-4B7D-9C61-8A2F5D1E6B04}");

        public CyDWRPlugin()
        {
            PluginInfo = new CyPluginInfo(typeof(CyDWRPlugin), m_guid, CyPluginInfo.GetAssemblyVersion(typeof(CyDWRPlugin).Assembly),
                "Design-Wide Resources", "Galdenia", "The design-wide resource models and editors");
        }

        /// <summary>The application's plug-in; null when no application runs or none was loaded.</summary>
        public static CyDWRPlugin GetAppPlugin()
        {
            CyApp app = CyApp.GetCurrentApp();
            object plugin = null;
            if (app != null)
            {
                app.DataRepository.TryGetValue(m_guid.ToString(), out plugin);
            }
            return plugin as CyDWRPlugin;
        }

        public CyPluginInfo PluginInfo { get; private set; }
        public void Init(NorleNoFramework framework) { }
        public void PostPluginsLoadedInit() { }
        public CyClosingResult Closing() { return CyClosingResult.CanClose; }
        public void Closed() { }
    }
}

namespace NorleNo.Device.FitLib.DesignWideResources.Systems
{
    /// <summary>The system settings (debug port, voltages); each family's model says which pads they take.</summary>
    public partial class CySystemModel : CyResourceModel
    {
        public CySystemModel(ICyResourceModelMgr dwrMgr, NorleNoFramework framework)
            : base(dwrMgr, framework)
        {
        }

        protected CySystemModel(CySystemModel src)
            : base(src)
        {
        }

        public override CyResourceType ResourceType
        {
            get { return CyResourceType.CY_RESOURCE_TYPE_SYSTEM; }
        }

        /// <summary>Whether a system function (e.g. the debug port) takes the pad; the base model takes none.</summary>
        public virtual bool IsReservedForSystem(CyPad pad, out string sysUse)
        {
            sysUse = null;
            return false;
        }

        /// <summary>Whether the settings leave the debug port on and unprotected, else the setting that blocks it; the base model blocks nothing.</summary>
        public virtual CyErr GetDebugEnabled(out bool debugEnabled, out string settingName)
        {
            debugEnabled = true;
            settingName = string.Empty;
            return CyErr.Ok;
        }
    }
}

namespace NorleNo.Device.FitLib.DesignWideResources.Clocks
{
    /// <summary>
    /// The design-wide clocks by ID; each family's model solves them and says which pads its external clocks
    /// take.
    /// </summary>
    public abstract partial class CyClockModel<T> : CyResourceModel, ICyClockModel where T : CyClockInfo
    {
        protected readonly Dictionary<string, T> m_clocks = new Dictionary<string, T>();

        protected CyClockModel(ICyResourceModelMgr dwrMgr, NorleNoFramework framework)
            : base(dwrMgr, framework)
        {
        }

        /// <summary>The editor's copy: each family's copy adds the clocks it keeps, copied for the editor.</summary>
        protected CyClockModel(CyClockModel<T> src)
            : base(src)
        {
        }

        public override CyResourceType ResourceType
        {
            get { return CyResourceType.CY_RESOURCE_TYPE_DCT_DCLK; }
        }

        public abstract CyClockModel<T> CloneForEditor();

        /// <summary>
        /// Solves every clock after the clock it runs from, so that each clock's solution (the family's solver:
        /// divider, period, accuracy) starts from its source's. A clock whose source the model lacks, and the clocks
        /// whose sources lead back to themselves, get an error instead of a solution. Then the design rules are checked:
        /// each clock's that solved without an error, then the model's (CheckDRCs), their messages replacing the last solve's.
        /// </summary>
        public virtual void SolveClocks()
        {
            NoticeSet.Purge();
            var graph = new CyGraph<T, string>(true);
            var nodes = new Dictionary<string, CyGraphNode<T, string>>();
            foreach (T clk in m_clocks.Values)
            {
                nodes[clk.Id] = graph.AddNode(clk);
            }
            var unsolvable = new HashSet<string>();
            foreach (T clk in m_clocks.Values)
            {
                CyGraphNode<T, string> src;
                if (!clk.HasSrcClk)
                {
                    continue;
                }
                if (nodes.TryGetValue(clk.SrcClkID, out src))
                {
                    graph.AddEdge(src, nodes[clk.Id]);
                }
                else if (clk.Enabled)
                {
                    clk.SetSolveError(this, string.Format("The source clock '{0}' of '{1}' was not found.", clk.SrcClkName, clk.DisplayName));
                    unsolvable.Add(clk.Id);
                }
            }

            List<List<CyGraphNode<T, string>>> cycles;
            LinkedList<CyGraphNode<T, string>> order = new CyGraphTopologicalSort<T, string>(graph).TopologicalSort(out cycles);
            foreach (List<CyGraphNode<T, string>> cycle in cycles)
            {
                var names = new List<string>();
                foreach (CyGraphNode<T, string> node in cycle)
                {
                    names.Add(node.Data.DisplayName);
                }
                names.Add(names[0]);
                string msg = string.Format("The clocks depend on each other in a cycle [{0}].", string.Join(" => ", names.ToArray()));
                foreach (CyGraphNode<T, string> node in cycle)
                {
                    node.Data.SetSolveError(this, msg);
                }
            }
            foreach (CyGraphNode<T, string> node in order)
            {
                if (!unsolvable.Contains(node.Data.Id))
                {
                    node.Data.Solve(this);
                }
            }

            CyElabInfo info = GetElabInfo();
            foreach (CyGraphNode<T, string> node in order)
            {
                if (!unsolvable.Contains(node.Data.Id) && !ContainsError(node.Data.Id))
                {
                    node.Data.CheckDRCs(this, info);
                }
            }
            CheckDRCs(info);
        }

        /// <summary>
        /// Takes the clocks as the editor's copy has them (the user's changes): solved again, handed on to those that
        /// show or store them, and announced.
        /// </summary>
        public void ImportFromEditor(CyClockModel<T> editor)
        {
            m_clocks.Clear();
            foreach (KeyValuePair<string, T> clk in editor.m_clocks)
            {
                m_clocks.Add(clk.Key, (T)clk.Value.CloneForEditor());
            }
            SolveClocks();
            PublishDwrClockInfo();
            OnModelChanged(System.EventArgs.Empty);
        }

        /// <summary>Hands the solved clocks to those that show or use them (the family's model says which).</summary>
        public virtual void PublishDwrClockInfo()
        {
        }

        public IEnumerable<string> ClockIDs
        {
            get { return m_clocks.Keys; }
        }

        public bool IsKnownClockID(string clkID)
        {
            return clkID != null && m_clocks.ContainsKey(clkID);
        }

        /// <summary>The clock of the ID; null when the model has none.</summary>
        public T pvt_GetClockById(string clkID)
        {
            T clk;
            return clkID != null && m_clocks.TryGetValue(clkID, out clk) ? clk : null;
        }

        public ICyClockInfoQuery GetClockInfoQueryByID(string clkID)
        {
            return pvt_GetClockById(clkID);
        }

        public bool GetClockEnabled(string clkID)
        {
            T clk = pvt_GetClockById(clkID);
            return clk != null && clk.Enabled;
        }

        public string GetClockDisplayName(string clkID)
        {
            T clk = pvt_GetClockById(clkID);
            return clk != null ? clk.DisplayName : string.Empty;
        }

        public string GetSourceClockId(string clkID)
        {
            T clk = pvt_GetClockById(clkID);
            return clk != null ? clk.SrcClkID : string.Empty;
        }

        public CyClockScope GetClockScope(string clkID)
        {
            return pvt_GetClockById(clkID).Scope;
        }

        /// <summary>The values the clock's API templates take, as the clock gives them; null when the model has no such clock.</summary>
        public Dictionary<string, string> GetAPIParamDict(string clkID)
        {
            T clk = pvt_GetClockById(clkID);
            return clk != null ? clk.GetAPIParamDict(this) : null;
        }

        /// <summary>The clock of the ID as the family's clock type; null when the model has none of that type.</summary>
        public TInfo GetClockInfo<TInfo>(string clkID) where TInfo : class
        {
            return pvt_GetClockById(clkID) as TInfo;
        }

        public double GetClockPlusAccuracyPercent(string clkID)
        {
            return pvt_GetClockById(clkID).PlusAccuracyPercent;
        }

        public double GetClockMinusAccuracyPercent(string clkID)
        {
            return pvt_GetClockById(clkID).MinusAccuracyPercent;
        }

        /// <summary>The period of the clock's solution (femtoseconds); 0 while it is unsolved.</summary>
        public double GetClockActualPeriod(string clkID)
        {
            return pvt_GetClockById(clkID).ActualPeriod;
        }

        /// <summary>The frequency the user asked for.</summary>
        public CyFrequency GetClockDesiredFreq(string clkID)
        {
            T clk = pvt_GetClockById(clkID);
            return clk.DesiredPeriod != 0 ? CyFrequency.PeriodToFreq(clk.DesiredPeriod) : CyFrequency.UndefinedFreq;
        }

        public uint GetClockDivider(string clkID)
        {
            return pvt_GetClockById(clkID).Divider;
        }

        public bool GetStartedOnReset(string clkID)
        {
            return pvt_GetClockById(clkID).StartOnReset;
        }

        /// <summary>A note on the clock that is neither an error nor a warning; none by default.</summary>
        public virtual string GetInfoMsg(string clkID)
        {
            return string.Empty;
        }

        /// <summary>The frequency the clock's solution gives; undefined while it is unsolved.</summary>
        public CyFrequency GetClockActualFreq(string clkID)
        {
            T clk = pvt_GetClockById(clkID);
            return clk != null && clk.ActualPeriod != 0 ? CyFrequency.PeriodToFreq(clk.ActualPeriod) : CyFrequency.UndefinedFreq;
        }

        /// <summary>The frequency the clock runs at as its number and its unit (a power of ten, CyFrequency.MHZ_UNIT ...).</summary>
        public void GetClockActualFreq(string clkID, out double freq, out byte unit)
        {
            CyFrequency actual = GetClockActualFreq(clkID);
            freq = actual.FreqValue;
            unit = actual.Unit;
        }

        /// <summary>The clock's error message; empty when it has none (the family's clocks keep their errors).</summary>
        public override string GetErrorMsg(string clkID)
        {
            return string.Empty;
        }

        public virtual string GetWarningMsg(string clkID)
        {
            return string.Empty;
        }

        public bool ContainsError(string clkID)
        {
            return !string.IsNullOrEmpty(GetErrorMsg(clkID));
        }

        public CyErr GetClockError(string clkID)
        {
            string msg = GetErrorMsg(clkID);
            return string.IsNullOrEmpty(msg) ? CyErr.Ok : new CyErr(msg);
        }

        /// <summary>An error of one clock: a message of the model's whose agent is the clock's ID (shown on the clock).</summary>
        public void AddClockLevelError(ICyClockInfoQuery clk, string msg)
        {
            AddClockLevelMsg(clk, msg, CyStsMsgType.ERROR);
        }

        /// <summary>An error of one clock that also shows at the places given (e.g. the pins it takes).</summary>
        public void AddClockLevelError(ICyClockInfoQuery clk, string msg, IEnumerable<CyDocLoc> docLocs)
        {
            AddClockLevelMsg(clk, msg, CyStsMsgType.ERROR, docLocs);
        }

        public void AddClockLevelWarning(ICyClockInfoQuery clk, string msg)
        {
            AddClockLevelMsg(clk, msg, CyStsMsgType.WARNING);
        }

        public void AddClockLevelInfo(ICyClockInfoQuery clk, string msg)
        {
            AddClockLevelMsg(clk, msg, CyStsMsgType.INFORMATIONAL);
        }

        /// <summary>Where a message about the clock shows: its row in the clock tab.</summary>
        public IEnumerable<CyDocLoc> CreateDocLoc(ICyClockInfoQuery clk)
        {
            return new[] { new CyDocLoc(null, "Clocks", clk.Id, clk.DisplayName) };
        }

        /// <summary>Where a message about the clock of that ID shows; none when the model lacks it.</summary>
        public IEnumerable<CyDocLoc> CreateDocLoc(string clkID)
        {
            T clk = pvt_GetClockById(clkID);
            return clk != null ? CreateDocLoc(clk) : new CyDocLoc[0];
        }

        private void AddClockLevelMsg(ICyClockInfoQuery clk, string msg, CyStsMsgType type)
        {
            AddClockLevelMsg(clk, msg, type, CreateDocLoc(clk));
        }

        private void AddClockLevelMsg(ICyClockInfoQuery clk, string msg, CyStsMsgType type, IEnumerable<CyDocLoc> docLocs)
        {
            var notice = new CyStsMsg("DWR", "Clock", msg, msg, string.Empty, CyStsMsgLevel.LEVEL_0, type, CyStsMsgResult.OK,
                docLocs);
            notice.Agent = clk.Id;
            notice.ProjectID = GetProjectId(DWRMgr);
            NoticeSet.Insert(notice);
        }

        /// <summary>The clock the fitter's dividers are fed from.</summary>
        public abstract string DividerSourceClockId { get; }

        public bool GetFractDividerUsed(string clkID)
        {
            T clk = pvt_GetClockById(clkID);
            return clk != null && clk.FractDividerInUse;
        }

        public uint GetFractDividerNumerator(string clkID)
        {
            T clk = pvt_GetClockById(clkID);
            return clk != null ? clk.FractDividerNumerator : 0;
        }

        public uint GetFractDividerDenominator(string clkID)
        {
            T clk = pvt_GetClockById(clkID);
            return clk != null ? clk.FractDividerDenominator : 0;
        }

        /// <summary>Whether the clock starts when the device resets; the clock's setting is stored.</summary>
        public void SetStartOnReset(string clkID, bool startOnReset)
        {
            T clk = pvt_GetClockById(clkID);
            if (clk != null && clk.StartOnReset != startOnReset)
            {
                clk.StartOnReset = startOnReset;
                PublishDwrClockInfo();
            }
        }

        /// <summary>The name the editor shows for the clock's source.</summary>
        public string GetSourceDisplayName(string clkID)
        {
            T clk = pvt_GetClockById(clkID);
            return clk != null ? clk.GetSrcDisplayName(this) : string.Empty;
        }

        /// <summary>Removes the clock, then solves and stores the clocks left (the family's model says which clocks may go).</summary>
        public virtual CyErr RemoveClock(string clkID)
        {
            if (clkID == null || !m_clocks.Remove(clkID))
            {
                return new CyErr("The clock '{0}' was not found.", clkID);
            }
            SolveClocks();
            PublishDwrClockInfo();
            OnModelChanged(System.EventArgs.Empty);
            return CyErr.Ok;
        }

        /// <summary>Where the user wants the clock placed; the fitter chooses unless the family's clocks say otherwise.</summary>
        public virtual CyClockPlacement GetDesiredClockPlacement(string clkID)
        {
            return CyClockPlacement.AUTO;
        }

        /// <summary>Whether the clock's solution is checked against its tolerance.</summary>
        public virtual bool GetClockIsToleranceUsed(string clkID)
        {
            T clk = pvt_GetClockById(clkID);
            return clk != null && clk.CheckTolerance;
        }

        /// <summary>Whether the user chooses if the clock starts at reset: the system clocks'; the others start with their components.</summary>
        public virtual bool GetCanSetStartOnReset(string clkID)
        {
            T clk = pvt_GetClockById(clkID);
            return clk != null && clk.Scope == CyClockScope.System;
        }

        /// <summary>How the clock's frequency is derived from its source.</summary>
        public CyClockDeriveType GetClockDeriveType(string clkID)
        {
            return pvt_GetClockById(clkID).DeriveType;
        }

        /// <summary>The tolerance above the desired frequency the solution may take (percent).</summary>
        public double GetClockPlusTolerancePercent(string clkID)
        {
            return pvt_GetClockById(clkID).PlusTolerancePercent;
        }

        /// <summary>The tolerance below the desired frequency the solution may take (percent).</summary>
        public double GetClockMinusTolerancePercent(string clkID)
        {
            return pvt_GetClockById(clkID).MinusTolerancePercent;
        }

        /// <summary>Whether the user asked for the solution to be checked against the tolerance.</summary>
        public bool GetClockCheckTolerance(string clkID)
        {
            return pvt_GetClockById(clkID).CheckTolerance;
        }

        /// <summary>The period the user asked for (femtoseconds); 0 when the clock asks for none.</summary>
        public double GetClockDesiredPeriod(string clkID)
        {
            return pvt_GetClockById(clkID).DesiredPeriod;
        }

        /// <summary>The prefix of the clock's generated API (its name as a C identifier); empty when the model lacks it.</summary>
        public string GetClockAPIName(string clkID)
        {
            T clk = pvt_GetClockById(clkID);
            return clk != null ? CyClockInfo.CreateClockAPIPrefix(clk.DisplayName, clk.Scope) : string.Empty;
        }

        public bool HasSourceClockID(string clkID)
        {
            T clk = pvt_GetClockById(clkID);
            return clk != null && clk.HasSrcClk;
        }

        /// <summary>
        /// The component whose API the design-wide clocks get (the newest clock component, cy_clock, of the project's
        /// library); empty outside a project or when the library has none.
        /// </summary>
        public virtual string GetDesignWideClockCompName()
        {
            var manager = DWRMgr != null ? DWRMgr.GetOwningProject<NorleNo.Common.ProjMgmt.Model.ICyComponentManager>() : null;
            NorleNo.Common.ProjMgmt.Model.CyCompName latest = null;
            if (manager != null && manager.Library != null)
            {
                foreach (var master in manager.Library.Components)
                {
                    var name = new NorleNo.Common.ProjMgmt.Model.CyCompName(master.Name);
                    if (CyClockModel.IsClock(name.ComponentName) && (latest == null || name.CompareTo(latest) > 0))
                    {
                        latest = name;
                    }
                }
            }
            return latest != null ? latest.ComponentName : string.Empty;
        }

        /// <summary>How the analog pump clock is chosen; a family without one says so.</summary>
        public virtual CyErr GetPumpClockMode(out NorleNo.Extensions.Gde.CyPumpClockMode_v1 clockMode)
        {
            clockMode = NorleNo.Extensions.Gde.CyPumpClockMode_v1.Undefined;
            return new CyErr("The device has no pump clock.");
        }

        public bool IsScBoostPumpClk(string clkID)
        {
            return !string.IsNullOrEmpty(BoostClockId) && clkID == BoostClockId;
        }

        /// <summary>The family's clock solvers; one by default.</summary>
        public virtual uint NumClockSolvers
        {
            get { return 1; }
        }

        /// <summary>The solver the fitter runs; the first by default, which a family may keep whatever is set.</summary>
        public virtual int ActiveClockSolver
        {
            get { return 0; }
            set { }
        }

        /// <summary>Whether a new local clock may be divided from the clock.</summary>
        public virtual bool IsValidNewLocalReference(string clkID)
        {
            T clk = pvt_GetClockById(clkID);
            return clk != null && clk.IsValidNewDividedLocalClkSrc;
        }

        /// <summary>Where a message about the clock shows; with includeSource, its source clock's row too.</summary>
        public IEnumerable<CyDocLoc> CreateDocLoc(ICyClockInfoQuery clk, bool includeSource)
        {
            var locs = new List<CyDocLoc>(CreateDocLoc(clk));
            if (includeSource && clk.HasSrcClk)
            {
                locs.AddRange(CreateDocLoc(clk.SrcClkID));
            }
            return locs;
        }

        /// <summary>Where a line of the control file about the clock points: its row (by the id when the model lacks it).</summary>
        protected CyDocLoc GetDWRDocLoc(ICyClockInfoQuery clk, string clkID)
        {
            return clk != null ? System.Linq.Enumerable.First(CreateDocLoc(clk)) : new CyDocLoc(null, "Clocks", clkID, clkID);
        }

        /// <summary>The clock of the analog boost pump; none by default.</summary>
        protected virtual string BoostClockId
        {
            get { return string.Empty; }
        }

        /// <summary>Whether the analog pump clock starts on reset.</summary>
        protected virtual bool VddaPumpClkStartOnReset
        {
            get { return true; }
        }

        /// <summary>Whether a clock (e.g. a crystal) takes the pad; the base model takes none.</summary>
        public virtual bool ReservedForClockUse(CyPad pad, out string clkName)
        {
            clkName = null;
            return false;
        }

        /// <summary>Writes each clock (name, frequency, source) to the log.</summary>
        protected virtual void LogClocks()
        {
            LogClocks(CyApp.CurrentMsgMgr);
        }

        protected void LogClocks(CyStsMsgMgr msgMgr)
        {
            if (msgMgr == null)
            {
                return;
            }
            foreach (T clk in m_clocks.Values)
            {
                msgMgr.WriteLine(clk.ToString());
            }
        }
    }
}

namespace NorleNo.Device.FitLib.DesignWideResources.Clocks
{
    /// <summary>What the clock models share whatever their family's clock type.</summary>
    public static class CyClockModel
    {
        /// <summary>Whether the component (name_vM_N) is the clock component (cy_clock).</summary>
        public static bool IsClock(string componentName)
        {
            return NorleNo.Common.ProjMgmt.Library.CySystemComponents.IsValidSystemComponent(componentName,
                NorleNo.Common.ProjMgmt.Library.CySystemComponents.Set.CLOCK);
        }

        /// <summary>The ID of a new design-wide clock (a GUID, as the clocks' IDs are).</summary>
        public static string GenerateNewClkID()
        {
            return System.Guid.NewGuid().ToString();
        }
    }
}

namespace NorleNo.Device.FitLib.DesignWideResources.Pins
{
    /// <summary>The design's pins as the design-wide resources editor shows them.</summary>
    public partial class CyPinModel : CyResourceModel
    {
        public CyPinModel(ICyResourceModelMgr dwrMgr, NorleNoFramework framework)
            : base(dwrMgr, framework)
        {
        }

        protected CyPinModel(CyPinModel src)
            : base(src)
        {
        }

        public override CyResourceType ResourceType
        {
            get { return CyResourceType.CY_RESOURCE_TYPE_IO; }
        }

        /// <summary>Where the pin is shown: its row in the Pins view.</summary>
        public List<CyDocLoc> CreateDocLocFor(string name)
        {
            return new List<CyDocLoc> { new CyDocLoc(null, "Pins", name, name) };
        }
    }
}
